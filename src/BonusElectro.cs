/*
 * Moves a bonus orb on an ellipse around the player, with three orbs kept a third of a turn apart
 * by object name. With no enemy it trails its orbit point. Once enemy is set, it flies at the
 * enemy at three times Gamecontroller.speed. Touching an E1 or E2 object destroys that object,
 * hides the orb for one frame and snaps it back to its orbit point.
 */
using UnityEngine;
using System.Collections;

public class BonusElectro : MonoBehaviour {
	public GameObject enemy;
	public float speedRotate=4;
	public float speed=4;
	public float r=1;
	public bool isActive=true;
	float delay;
	// Use this for initialization
	void Start () {
		if(this.gameObject.name=="electro1"){
			delay=0;
		}
		if(this.gameObject.name=="electro2"){
			delay=2*Mathf.PI/3;
		}
		if(this.gameObject.name=="electro3"){
			delay=2*2*Mathf.PI/3;
		}
		GetComponent<SpriteRenderer>().enabled=true;
		GetComponent<BoxCollider2D>().enabled=true;
	}
	void OnEnable(){
		isActive=true;
		GetComponent<SpriteRenderer>().enabled=true;
		GetComponent<BoxCollider2D>().enabled=true;
		transform.position=GetTarget();
	}
	// Update is called once per frame
	void Update () {
		if(enemy==null){
			transform.GetChild(0).gameObject.SetActive(false);
			Vector3 target=GetTarget();
			// Scaling x by 0.95 pulls the target toward world x=0.
			target=new Vector3(target.x*.95f,target.y);
			transform.position=Vector3.MoveTowards(transform.position,target,Time.deltaTime*speed);
		}
		else{
			transform.GetChild(0).gameObject.SetActive(true);
			transform.position=Vector3.MoveTowards(transform.position,enemy.transform.position,Time.deltaTime*Gamecontroller.speed*3);
		}
	}
	Vector3 GetTarget(){
		// The ellipse has half-width 0.5r and half-height 2r, so with r=1 at phase 0 the orb sits
		// 2.3 above the player.
		Vector3 pos=new Vector3(0.5f*r*Mathf.Sin(Time.time*speedRotate+delay),2*r*Mathf.Cos(Time.time*speedRotate+delay),0)+Player.instance.transform.position+Vector3.up*0.3f;
		return pos;
	}
	void OnTriggerEnter2D(Collider2D coll){
		if(coll.tag=="E1"||coll.tag=="E2"){
			Gamecontroller.instance.DestroyObject(coll.gameObject);
			StartCoroutine(IDisable());
		}
	}
	IEnumerator IDisable(){
		GetComponent<SpriteRenderer>().enabled=false;
		GetComponent<BoxCollider2D>().enabled=false;
		isActive=false;
		// Waits one frame before showing the orb again.
		yield return 0;
		isActive=true;
		GetComponent<SpriteRenderer>().enabled=true;
		GetComponent<BoxCollider2D>().enabled=true;
		transform.position=GetTarget();
	}
}
