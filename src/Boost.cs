/*
 * Runs a shop of six pre-run boosts, slots 0 to 5 under this object, each tied to a static Player
 * flag. Start draws every slot from its flag. Each purchase method checks the Data balance,
 * deducts the price, sets the flag, redraws the slot and shows a negative gem or coin effect, or
 * else calls NotEnoughGC. Double coin costs 3 gems, extra life costs 2 gems, and the other four
 * cost 500 coins.
 */
using UnityEngine;

public class Boost : MonoBehaviour 
{
	void Start () {
		LoadObject(transform.GetChild(0),Player.doubleCoin);
		LoadObject(transform.GetChild(1),Player.life);
		LoadObject(transform.GetChild(2),Player.boost);
		LoadObject(transform.GetChild(3),Player.power);
		LoadObject(transform.GetChild(4),Player.magnet);
		LoadObject(transform.GetChild(5),Player.shield);
	}
	
	
	void Update () {
	
	}
	/// <summary>
	/// Inside a slot, child 4 is shown when the boost is not owned and child 5 when it is, so the
	/// two are always opposite.
	/// </summary>
	void LoadObject(Transform obj,bool status){
		if(status==true){	
			obj.GetChild(4).gameObject.SetActive(false);
			obj.GetChild(5).gameObject.SetActive(true);
		}
		else{
			obj.GetChild(4).gameObject.SetActive(true);
			obj.GetChild(5).gameObject.SetActive(false);
		}
	}
	public void DoubleCoin(){
		// The check uses >=, so exactly 3 gems buys the boost and leaves 0.
		if(Data.GetValue("gem")>=3){
			Data.AddValue("gem",-3);
			Player.doubleCoin=true;
			LoadObject(transform.GetChild(0),true);
			// The effect is placed at child 4, which LoadObject has just hidden.
			UIStart.instance.CreateEffGem(-3,transform.GetChild(0).GetChild(4).position);
		}
		else{
			FindObjectOfType<UIStart>().NotEnoughGC();
		}
	}
	public void MoreLife(){
		if(Data.GetValue("gem")>=2){
			Data.AddValue("gem",-2);
			Player.life=true;
			LoadObject(transform.GetChild(1),true);
			UIStart.instance.CreateEffGem(-2,transform.GetChild(1).GetChild(4).position);
		}
		else{
			FindObjectOfType<UIStart>().NotEnoughGC();
		}
	}
	public void BoostStart(){
		if(Data.GetValue("coin")>=500){
			Data.AddValue("coin",-500);
			Player.boost=true;
			LoadObject(transform.GetChild(2),true);
			UIStart.instance.CreateEffCoin(-500,transform.GetChild(2).GetChild(4).position);
		}
		else{
			FindObjectOfType<UIStart>().NotEnoughGC();
		}
	}
	public void VenomPower(){
		if(Data.GetValue("coin")>=500){
			Data.AddValue("coin",-500);
			Player.power=true;
			LoadObject(transform.GetChild(3),true);
			UIStart.instance.CreateEffCoin(-500,transform.GetChild(3).GetChild(4).position);
		}
		else{
			FindObjectOfType<UIStart>().NotEnoughGC();
		}
	}
	public void Magnet(){
		if(Data.GetValue("coin")>=500){
			Data.AddValue("coin",-500);
			Player.magnet=true;
			LoadObject(transform.GetChild(4),true);
			UIStart.instance.CreateEffCoin(-500,transform.GetChild(4).GetChild(4).position);
		}
		else{
			FindObjectOfType<UIStart>().NotEnoughGC();
		}
	}
	public void Shield(){
		if(Data.GetValue("coin")>=500){
			Data.AddValue("coin",-500);
			Player.shield=true;
			LoadObject(transform.GetChild(5),true);
			UIStart.instance.CreateEffCoin(-500,transform.GetChild(5).GetChild(4).position);
		}
		else{
			FindObjectOfType<UIStart>().NotEnoughGC();
		}
	}
}
