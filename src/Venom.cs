using UnityEngine;

/// <summary>Sways side to side around its start by r.</summary>
public class Venom : MonoBehaviour
{
    public float r;
    Vector3 start;

    void Start()
    {
        start = transform.localPosition;
    }

    void Update()
    {
        transform.localPosition = start + Vector3.right * Mathf.Sin(Time.time * 2) * r;
    }
}
