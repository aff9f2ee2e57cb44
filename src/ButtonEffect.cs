/*
 * Gives a UI object press feedback. Pressing shrinks it and its particle-system children with a
 * short scale tween and brightens its widgets, and releasing reverses both. Awake rescales the
 * particle children and records that scale, and Start builds each child's tween from the recorded
 * scale, so Awake must run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonEffect : MonoBehaviour {
	UIPlayTween play_tween;
	TweenScale tween_scale;
	/// <summary>
	/// Only x is used for the particle children, whose tween target is their start scale times x.
	/// </summary>
	public Vector3 scale = new Vector3(0.95f, 0.95f, 0.95f);

	private List<ScaleData> scaleDatas;
	private class ScaleData {
		public Transform transform;
		public Vector3 beginScale = Vector3.one;
	}

	private UIRoot mRoot { get { return GUIManager.Instance().ui_root_componet_; } }

	void Awake()
	{
		float factor = 1;
		if (mRoot) {
			// Brings particle scales in line with a 1080-pixel-high layout: an active height of
			// 720 gives factor 1.5, so a local scale of 1 becomes 1.5. Without a root the factor
			// stays 1.
			factor = 1080f / mRoot.activeHeight;
		}
		scaleDatas = new List<ScaleData>();
		// Passing true also collects particle systems on inactive children.
		var ps = transform.GetComponentsInChildren<ParticleSystem>(true);
		foreach (var i in ps) {
			scaleDatas.Add(new ScaleData {
				transform = i.transform,
				beginScale = i.transform.localScale * factor
			});
			i.transform.localScale = i.transform.localScale * factor;
		}
	}
	// Use this for initialization
	void Start () {
		play_tween = gameObject.GetOrAddComponent<UIPlayTween>();
		tween_scale = gameObject.GetOrAddComponent<TweenScale>();

		play_tween.trigger = AnimationOrTween.Trigger.OnPress;
		play_tween.tweenTarget = this.gameObject;
		tween_scale.from = Vector3.one;
		tween_scale.to = scale;
		tween_scale.duration = 0.1f;
		tween_scale.enabled = false;

		for (int i = 0; i < scaleDatas.Count; i++) {
			play_tween = scaleDatas[i].transform.gameObject.GetOrAddComponent<UIPlayTween>();
			tween_scale = scaleDatas[i].transform.gameObject.GetOrAddComponent<TweenScale>();
			play_tween.trigger = AnimationOrTween.Trigger.OnPress;
			play_tween.tweenTarget = scaleDatas[i].transform.gameObject;
			tween_scale.from = scaleDatas[i].beginScale;
			tween_scale.to = scaleDatas[i].beginScale * scale.x;
			tween_scale.duration = 0.1f;
			tween_scale.enabled = false;
			scaleDatas[i].transform.localScale = scaleDatas[i].beginScale;
		}
		// Forwards OnPress to each particle child so its own UIPlayTween runs, then sets every
		// widget's colour multiplier to 1.3 while pressed and back to 1.0 on release.
		UIEventListener.Get(this.gameObject).onPress = delegate(GameObject go, bool pressed) {
			for (int i = 0; i < scaleDatas.Count; i++) {
				scaleDatas[i].transform.gameObject.SendMessage("OnPress", pressed,SendMessageOptions.DontRequireReceiver);
			}
			UIWidget widget = go.GetComponent<UIWidget>();
			if (widget) {
				widget.ColorMultiply = pressed ? 1.3f : 1.0f;
			}
			UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
			for (int i = 0; i < widgets.Length; i++) {
				widgets[i].ColorMultiply = pressed ? 1.3f : 1.0f;
			}
		};
	}
}
