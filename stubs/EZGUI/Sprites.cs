// Stand-in for EZ GUI / SpriteManager 2's sprites and texts (SpriteRoot, SpriteBase,
// PackedSprite, SpriteText, EZScreenPlacement): the asset can't be had here. No pixels: a
// sprite keeps its colour and hidden state, and its animations run for their frames at their
// frame rate, then call the completion delegate, as the asset does.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>One sprite animation: frameCount frames at framerate frames a second.</summary>
[Serializable]
public class UVAnimation
{
    public string name;
    public int frameCount = 1;
    public float framerate = 15f;
    public int loopCycles;

    public UVAnimation() { }

    public UVAnimation(string name, int frameCount, float framerate)
    {
        this.name = name;
        this.frameCount = frameCount;
        this.framerate = framerate;
    }

    public float duration { get { return frameCount / framerate; } }
}

public class SpriteRoot : MonoBehaviour
{
    internal bool m_hidden;
    [NonSerialized] private Camera m_renderCamera;

    public Color color = Color.white;

    public Color Color { get { return color; } set { color = value; } }

    public void SetColor(Color c) { color = c; }

    public virtual void Hide(bool tf) { m_hidden = tf; }

    public bool IsHidden() { return m_hidden; }

    public Camera RenderCamera { get { return m_renderCamera; } set { m_renderCamera = value; } }

    public void SetCamera(Camera c) { m_renderCamera = c; }

}

public class SpriteBase : SpriteRoot
{
    public delegate void AnimCompleteDelegate(SpriteBase sprite);
    public delegate void AnimFrameDelegate(SpriteBase sprite, int frame);

    public UVAnimation[] animations = new UVAnimation[0];
    public int defaultAnim = -1;
    public bool playAnimOnStart;

    [NonSerialized] private int m_curAnim = -1;
    [NonSerialized] private float m_animTime;
    [NonSerialized] private int m_frame;
    [NonSerialized] private bool m_animating;
    [NonSerialized] private AnimCompleteDelegate m_animComplete;
    [NonSerialized] private AnimFrameDelegate m_animFrame;

    public int CurAnimIndex { get { return m_curAnim; } }

    public void PlayAnim(int index)
    {
        if (index < 0 || index >= animations.Length) return;
        m_curAnim = index;
        m_animTime = 0f;
        m_frame = 0;
        m_animating = true;
        if (m_animFrame != null) m_animFrame(this, 0);
    }

    public void PlayAnim(string name)
    {
        for (int i = 0; i < animations.Length; i++)
        {
            if (animations[i].name == name)
            {
                PlayAnim(i);
                return;
            }
        }
    }

    public void PlayAnim(UVAnimation anim) { PlayAnim(Array.IndexOf(animations, anim)); }

    public void DoAnim(int index) { if (!m_animating || m_curAnim != index) PlayAnim(index); }

    /// <summary>
    /// DoAnim(string) calls PlayAnim on every call, so in this stub it restarts an animation that
    /// is already playing from frame 0. SM2's DoAnim leaves the current animation running when it
    /// is asked for the one that is already playing, as DoAnim(int) just above does.
    /// </summary>
    public void DoAnim(string name) { PlayAnim(name); }

    public void StopAnim() { m_animating = false; }

    public void SetAnimCompleteDelegate(AnimCompleteDelegate del) { m_animComplete = del; }

    public void AddAnimCompleteDelegate(AnimCompleteDelegate del) { m_animComplete += del; }

    public void RemoveAnimCompleteDelegate(AnimCompleteDelegate del) { m_animComplete -= del; }

    public void SetAnimFrameDelegate(AnimFrameDelegate del) { m_animFrame = del; }

    public void AddAnimFrameDelegate(AnimFrameDelegate del) { m_animFrame += del; }

    public void RemoveAnimFrameDelegate(AnimFrameDelegate del) { m_animFrame -= del; }

    protected virtual void Start()
    {
        if (playAnimOnStart && defaultAnim >= 0) PlayAnim(defaultAnim);
    }

    internal override void Tick(float deltaTime)
    {
        if (!m_animating) return;
        UVAnimation a = animations[m_curAnim];
        m_animTime += deltaTime;
        int frame = (int)(m_animTime * a.framerate);
        int cycles = frame / Math.Max(1, a.frameCount);
        while (m_frame < frame && m_animating)
        {
            m_frame++;
            if (m_animFrame != null) m_animFrame(this, m_frame % Math.Max(1, a.frameCount));
        }
        if (a.loopCycles >= 0 && cycles > a.loopCycles && m_animating)
        {
            m_animating = false;
            if (m_animComplete != null) m_animComplete(this);
        }
    }
}

public class AutoSpriteBase : SpriteBase { }

public class PackedSprite : AutoSpriteBase { }

/// <summary>A text: its string, colour, size and hidden state.</summary>
public class SpriteText : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public float characterSize = 1f;
    public float characterSpacing = 1f;
    internal bool m_hidden;
    [NonSerialized] private Camera m_renderCamera;

    public string Text { get { return text; } set { text = value ?? ""; } }

    public Color Color { get { return color; } set { color = value; } }

    public void SetColor(Color c) { color = c; }

    public void SetCharacterSize(float size) { characterSize = size; }

    /// <summary>
    /// Hiding a text in this stub only sets the flag that IsHidden reports, and nothing stops
    /// drawing. In EZ GUI a hidden SpriteText is no longer rendered.
    /// </summary>
    public void Hide(bool tf) { m_hidden = tf; }

    public bool IsHidden() { return m_hidden; }

    public Camera RenderCamera { get { return m_renderCamera; } set { m_renderCamera = value; } }

    public void SetCamera(Camera c) { m_renderCamera = c; }
}

/// <summary>Keeps an object at a place on the screen of its camera; here only the camera is kept.</summary>
public class EZScreenPlacement : MonoBehaviour
{
    public Camera renderCamera;

    public Camera RenderCamera { get { return renderCamera; } set { renderCamera = value; } }

    public void SetCamera(Camera c) { renderCamera = c; }

}
