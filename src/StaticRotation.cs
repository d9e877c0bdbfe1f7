using UnityEngine;

public class StaticRotation : MonoBehaviour {

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {
        // Cancels parent rotation and mirrors the player's facing.
        transform.rotation = Quaternion.identity;
        transform.localScale = new Vector3 (-Player.instance.transform.localScale.x, Player.instance.transform.localScale.y);
    }
}
