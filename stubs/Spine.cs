// Stand-in for the Spine runtime (not Spine's code): skeleton data, skins whose attachments come
// from sprites, animation names and tracks; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class SkeletonData
    {
        internal Dictionary<(string skin, string slot, string name), Sprite> attachments = new Dictionary<(string, string, string), Sprite>();
        public void AddUnitySprite(string slot, Sprite sprite, string skin) => attachments[(skin, slot, sprite.name)] = sprite;
    }

    public class Skeleton
    {
        public SkeletonData data;
        public string skin;
        public Color color = Color.white;
        public Dictionary<string, Sprite> slots = new Dictionary<string, Sprite>();
        public void SetColor(Color c) => color = c;
        public void SetAttachment(string slot, string name)
        {
            foreach (var a in data.attachments)
                if (a.Key.slot == slot && a.Key.name == name && a.Key.skin == skin) { slots[slot] = a.Value; return; }
            throw new Exception($"Attachment not found: {name}, for slot: {slot}");
        }
    }

    public class AnimationState
    {
        public float TimeScale = 1;
        public Dictionary<int, string> tracks = new Dictionary<int, string>();
        public void SetAnimation(int track, string name, bool loop) => tracks[track] = name;
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : UnityEngine.Object
    {
        public SkeletonData data = new SkeletonData();
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName = "default";
        public Skeleton skeleton;
        void Awake() => Reset();
        /// <summary>Rebuilds the skeleton from the data asset and skin.</summary>
        public virtual void Reset() => skeleton = new Skeleton { data = skeletonDataAsset?.data ?? new SkeletonData(), skin = initialSkinName };
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public string AnimationName;
        public float timeScale = 1;
        public bool loop = true;
        public AnimationState state;
        public override void Reset() { base.Reset(); state = new AnimationState(); }
    }

    public class SkeletonGhost : MonoBehaviour { }

    [AttributeUsage(AttributeTargets.Field)] public class SpineSlot : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SpineSkin : Attribute { }
}
