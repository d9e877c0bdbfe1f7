using UnityEngine;
using Spine.Unity;

public class ChangeSkin : MonoBehaviour
{
    [SpineSlot]
    public string slot;
    [SpineSkin]
    public string skin;

    public Sprite sprite;

    // Use this for initialization
    void Start()
    {
        // Adds the sprite to the skin first, so SetAttachment can find it by sprite.name in that
        // slot.
        GetComponent<SkeletonRenderer>().skeleton.data.AddUnitySprite(slot, sprite, skin);
        GetComponent<SkeletonRenderer>().skeleton.SetAttachment(slot, sprite.name);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
