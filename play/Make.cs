// Builders for what Unity would load from the game's scenes and prefabs: objects, components
// and the Inspector values that the scripts read. Art is blank.
using System;
using UnityEngine;

namespace Play
{
    public static class Make
    {
        /// <summary>An object under parent (or a root when parent is null).</summary>
        public static GameObject Obj(string name, Transform parent)
        {
            GameObject g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent, false);
            return g;
        }

        public static GameObject Obj(string name, Component parent) { return Obj(name, parent == null ? null : parent.transform); }

        public static GameObject Obj(string name, GameObject parent) { return Obj(name, parent == null ? null : parent.transform); }

        /// <summary>An object under parent holding one component of type T.</summary>
        public static T Add<T>(string name, Component parent) where T : Component { return Obj(name, parent).AddComponent<T>(); }

        public static T Add<T>(string name, GameObject parent) where T : Component { return Obj(name, parent).AddComponent<T>(); }

        /// <summary>A text, shown by the host's look.</summary>
        public static SpriteText Text(string name, Component parent, string text = "")
        {
            SpriteText t = Add<SpriteText>(name, parent);
            t.Text = text;
            return t;
        }

        /// <summary>A button whose tap calls method on target, with its label in a child text.</summary>
        public static T Button<T>(string name, Component parent, MonoBehaviour target, string method, string label = null) where T : AutoSpriteControlBase
        {
            T b = Add<T>(name, parent);
            b.scriptWithMethodToInvoke = target;
            b.methodToInvoke = method ?? "";
            if (label != null)
            {
                b.spriteText = Text("Label", b, label);
                b.Text = label;
            }
            return b;
        }

        public static UIButton Button(string name, Component parent, MonoBehaviour target, string method, string label = null)
        {
            return Button<UIButton>(name, parent, target, method, label);
        }

        /// <summary>A sprite with animations, each frames at 15 frames a second.</summary>
        public static PackedSprite Sprite(string name, Component parent, params string[] anims)
        {
            PackedSprite s = Add<PackedSprite>(name, parent);
            Anims(s, anims);
            return s;
        }

        /// <summary>Gives a sprite animations "name" or "name:seconds" (default 1 s), played once.</summary>
        public static void Anims(SpriteBase s, params string[] anims)
        {
            s.animations = Array.ConvertAll(anims, a =>
            {
                string[] p = a.Split(':');
                float seconds = p.Length > 1 ? float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture) : 1f;
                return new UVAnimation(p[0], Math.Max(1, (int)Math.Round(seconds * 15f)), 15f);
            });
        }

        /// <summary>A panel; dismissing it deactivates it, as the game's windows expect.</summary>
        public static UIPanel Panel(string name, Component parent, bool deactivateOnDismiss = false)
        {
            UIPanel p = Add<UIPanel>(name, parent);
            p.deactivateAllOnDismiss = deactivateOnDismiss;
            return p;
        }

        /// <summary>A silent clip of that length.</summary>
        public static AudioClip Clip(string name, float seconds = 0.2f) { return AudioClip.Silent(name, seconds); }

        public static AudioClip[] Clips(string name, int count, float seconds = 0.2f)
        {
            AudioClip[] clips = new AudioClip[count];
            for (int i = 0; i < count; i++) clips[i] = Clip(name + i, seconds);
            return clips;
        }

        /// <summary>An animation clip of that length whose events call the named methods at their times.</summary>
        public static AnimationClip AnimClip(string name, float length, params (float time, string method)[] events)
        {
            AnimationClip c = new AnimationClip { name = name, length = length };
            foreach (var e in events) c.AddEvent(new AnimationEvent { time = e.time, functionName = e.method });
            return c;
        }

        public static Camera Camera(string name, Component parent, string tag = "Untagged")
        {
            Camera c = Add<Camera>(name, parent);
            c.gameObject.tag = tag;
            return c;
        }
    }
}
