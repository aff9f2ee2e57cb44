// Stand-in for NGUI's UIEventListener, UIPlayTween, TweenScale (with the UITweener parts it uses)
// and AnimationOrTween.Trigger: only the members the game's scripts call. NGUI's input sends
// OnClick() and OnPress(bool) to the touched object; a host does the same with
// GameObject.SendMessage, and these components answer.
using UnityEngine;

namespace AnimationOrTween
{
    public enum Trigger { OnClick, OnHover, OnPress }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);
    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go)
    {
        var listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }
}

// Plays the target's tweens forward on press and back on release.
public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public AnimationOrTween.Trigger trigger = AnimationOrTween.Trigger.OnClick;

    void OnPress(bool isPressed)
    {
        if (!enabled || trigger != AnimationOrTween.Trigger.OnPress || tweenTarget == null) return;
        foreach (var tween in tweenTarget.GetComponents<TweenScale>()) tween.Play(isPressed);
    }
}

// Moves the scale from `from` (factor 0) to `to` (factor 1) over `duration` seconds, each frame
// by Time.deltaTime, and disables itself at either end.
public class TweenScale : MonoBehaviour
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    public float duration = 1f;
    float mFactor;
    float mDirection = 1f;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    void Update()
    {
        mFactor = Mathf.Clamp01(mFactor + (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection);
        value = from * (1f - mFactor) + to * mFactor;
        if (mFactor == 0f || mFactor == 1f) enabled = false;
    }
}
