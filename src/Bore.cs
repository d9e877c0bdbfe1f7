/*
 * Slides this object sideways while it is 2.5 to 4 units above camera y, and plays a sound and
 * spawns particle only once.
 */
using UnityEngine;

public class Bore : MonoBehaviour {
	public GameObject particle;
	bool isstart;
	// Use this for initialization
	void Start () {
	
	}
	
	void Update () {
		if(this.transform.position.y<=MainCamera.posCamera.y+4){
			if(this.transform.position.y>=MainCamera.posCamera.y+2.5f){
				// Local x runs from 0.8 at 4 above the camera to -0.7 at 2.5 above.
				this.transform.localPosition=new Vector3(0.8f+(this.transform.position.y-MainCamera.posCamera.y-4),this.transform.localPosition.y);
				if(isstart==false){
					SoundManager.instance.obs3.PlayClip();
					isstart=true;
					Instantiate(particle,transform.position,Quaternion.identity);
				}
			}
		}
	}
}
