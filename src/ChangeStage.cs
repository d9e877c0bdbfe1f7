/*
 * Picks one of four stage sprites, one per three levels. SwapStage shows the next group, so level
 * 3 gives sprite 1 instead of 0.
 */
using UnityEngine;
using Spine.Unity;

public class ChangeStage : MonoBehaviour {
	public Sprite[] sprite;
	// Use this for initialization
	void Start () {
		int n=(Gamecontroller.level-1)/3;
		
		n%=4;
		GetComponent<SpriteRenderer>().sprite=sprite[n];
	}
	public void SwapStage(){
		int n=(Gamecontroller.level+2)/3;
		
		n%=4;
		GetComponent<SpriteRenderer>().sprite=sprite[n];
	}
}
