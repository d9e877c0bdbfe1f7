/*
 * Hides its notification object once at least four seconds have passed since it was enabled and
 * its Animator is in the closeNewDistance state.
 */
using UnityEngine;

public class distanCeNoti : MonoBehaviour {

    Animator anim;
    float time;
    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();
    }

    private void OnEnable() {
        time = 4f;
    }

    void Update () {
        time -= Time.deltaTime;
        if(anim.GetCurrentAnimatorStateInfo(0).IsName("closeNewDistance") && time < 0)
        {
            gameObject.SetActive(false);
        }
    }
}
