using UnityEngine;

public class math : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Moves x between 0 and 1 and back every 2 seconds. The gizmo marks the position.
        transform.position = new Vector3(Mathf.PingPong(Time.time, 1), transform.position.y, transform.position.z);
	}

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position, 0.2f);
    }
}
