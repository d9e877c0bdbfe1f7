using UnityEngine;

public class ClaimQuest : MonoBehaviour {
	public int n;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// n identifies the quest row this button claims. It is set per instance in the inspector.
	/// </summary>
	public void Claim(){
		FindObjectOfType<UpdateQuest>().Claim(n);
	}
}
