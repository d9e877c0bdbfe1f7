using UnityEngine;

/// <summary>
/// The gameplay camera climbs at the game speed while the player lives; the player is its child,
/// so what spawns above comes down to the player.
/// </summary>
public class MainCamera : MonoBehaviour
{
    public static Vector3 posCamera;

    void Awake()
    {
        posCamera = transform.position;
    }

    void Update()
    {
        if (!Player.instance.isDie)
        {
            transform.position += Vector3.up * Gamecontroller.speed * Time.deltaTime;
        }
        posCamera = transform.position;
    }
}
