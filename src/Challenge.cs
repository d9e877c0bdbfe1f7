/*
 * Shows a challenge to jump 50,000m within 43200 time units of the stored start countmettime. Info
 * reruns every frame, and New stores a fresh start time with zero progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class Challenge : MonoBehaviour {
	public Text txtPercent;
	public Text txtProgress;
	public Text txtTimeLeft;
	public Text txtChallenge;
	public Image imgProgress;
	public GameObject complete;
	int ts;
	int tc;
	int met;
	void Start () 
	{
		ts=Data.GetValue("countmettime");
		tc=ExtensionMethods.TimeCurrent();
		met=Data.GetValue("countmet");
		Info();
	}
	void Info(){
		if(tc>ts+43200){
			New();
		}
		else if(ts>4320000&&tc<43200){
			New();
		}else{
			// When tc is not after ts, no text is updated this frame.
			if(tc>ts){
				if(met<50000){
					// For example, met 12,500 gives 0.25, which P0 shows as 25%.
					txtPercent.text=(met/50000f).ToString("P0");
					imgProgress.fillAmount=met/50000f;
					txtProgress.text=met.ToString("N0")+"/50,000";
					txtTimeLeft.text="Time left: "+ExtensionMethods.Tostring(43200-tc+ts);
					txtChallenge.text="Jump 50,000m";
					complete.SetActive(true);
				}
				else{
					complete.SetActive(false);
					txtTimeLeft.text="New challenge in "+ExtensionMethods.Tostring(ts+43200-tc);
					txtChallenge.text="Challenge ended!";
				}
			}
		}
	}
	// Update is called once per frame
	void Update () 
	{
		tc=ExtensionMethods.TimeCurrent();
		Info();
	}
	void New(){
		Data.AddNewValue("countmettime",ExtensionMethods.TimeStarmission());
		Data.AddNewValue("countmet",0);
		ts=Data.GetValue("countmettime");
		tc=ExtensionMethods.TimeStarmission();
		met=Data.GetValue("countmet");
		
	}
}
