using UnityEngine;
using Spine.Unity;

public class ChangeSkinPlayer : MonoBehaviour {
	public TrailRenderer trail;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void ChangeSkin(SkeletonDataAsset asset,Material mat){
		GetComponent<SkeletonAnimation>().skeletonDataAsset=asset;
		// The skin name is set before Reset so the rebuilt skeleton opens with the hero's current
		// skin.
		GetComponent<SkeletonAnimation>().initialSkinName=Player.hero.GetSkin().skinName;
		GetComponent<SkeletonAnimation>().Reset();
		trail.material=mat;
	}
}
