using UnityEngine;

public class TailSpider : MonoBehaviour {

    private Vector3 offset;


    // Use this for initialization
    void Start () {
        this.offset = transform.localPosition;

    }

    // Update is called once per frame
    void Update () {
        // Bobs 0.03 units around the start position, about 2.9 cycles per second (18 rad/s).
        this.transform.localPosition = this.offset + (Vector3.up * Mathf.Sin(Time.time * 18f) * 0.03f);
    }
}
