/*
 * On enable, builds a legacy animation clip from curves stored as JSON and adds it to the
 * Animation component. Each local-position curve has its last key replaced so the motion ends on
 * the target. The target's world position is turned into the animated transform's local space by
 * briefly moving that transform there, reading localPosition and moving it back. Nothing is built
 * while target is unset.
 */
using System.Reflection;
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class CoinEffectTargetController : MonoBehaviour {

	public Transform target;
	public TextAsset ani_json;
	public Animation anim;

	void OnEnable()
	{
		if(target == null) {
			return;
		}
		anim = GetComponent<Animation>();
		AnimationClip clip = new AnimationClip();

		var data = Newtonsoft.Json.JsonConvert.DeserializeObject<SavedAnimationCurve>(ani_json.text);

		// Component types named in the JSON are looked up by name in this assembly.
		Assembly sys_assembly = Assembly.Load("UnityEngine.CoreModule");

		for (int i = 0; i < data.all_curve.Count; i++) {
			var curve_data = data.all_curve[i];
			AnimationCurve tmp_curve = new AnimationCurve();
			for (int j = 0; j < curve_data.all_keyframes.Length; j++) {
				Keyframe tmp_key_frame = curve_data.all_keyframes[j];
                tmp_curve.AddKey(tmp_key_frame);
            }

			if (curve_data.property_name == "m_LocalPosition.x") {
				Transform local_transform = transform;
				// An empty path means the curve animates this object itself; otherwise the child
				// is found relative to it.
				if (!string.IsNullOrEmpty(curve_data.path)) {
					local_transform = transform.Find(curve_data.path);
				}
				if (local_transform) {
					var tmp_position = local_transform.position;
					local_transform.position = target.position;
					var pos = local_transform.localPosition;
					local_transform.position = tmp_position;
					// Takes the curve's last key, keeps its time and swaps in the target's local
					// x. The old key is removed first, because AddKey adds nothing when a key
					// already exists at that time. The curve must hold at least one key.
					var tmp_key_frame = tmp_curve.keys[tmp_curve.keys.Length - 1];
					tmp_key_frame.value = pos.x;
					tmp_curve.RemoveKey(tmp_curve.keys.Length - 1);
					tmp_curve.AddKey(tmp_key_frame);
				}
			}
			else if (curve_data.property_name == "m_LocalPosition.y") {
				Transform local_transform = transform;
				if (!string.IsNullOrEmpty(curve_data.path)) {
					local_transform = transform.Find(curve_data.path);
				}
				if (local_transform) {
					var tmp_position = local_transform.position;
					local_transform.position = target.position;
					var pos = local_transform.localPosition;
					local_transform.position = tmp_position;
					var tmp_key_frame = tmp_curve.keys[tmp_curve.keys.Length - 1];
					tmp_key_frame.value = pos.y;
					tmp_curve.RemoveKey(tmp_curve.keys.Length - 1);
					tmp_curve.AddKey(tmp_key_frame);
				}
			}
			else if (curve_data.property_name == "m_LocalPosition.z") {
				Transform local_transform = transform;
				if (!string.IsNullOrEmpty(curve_data.path)) {
					local_transform = transform.Find(curve_data.path);
				}
				if (local_transform) {
					var tmp_position = local_transform.position;
					local_transform.position = target.position;
					var pos = local_transform.localPosition;
					local_transform.position = tmp_position;
					var tmp_key_frame = tmp_curve.keys[tmp_curve.keys.Length - 1];
					tmp_key_frame.value = pos.z;
					tmp_curve.RemoveKey(tmp_curve.keys.Length - 1);
					tmp_curve.AddKey(tmp_key_frame);
				}
			}
			clip.legacy = true;
			clip.SetCurve(curve_data.path, sys_assembly.GetType(curve_data.type), curve_data.property_name, tmp_curve);
            // The clip is registered under the object's name followed by "_ani".
            anim.AddClip(clip, this.gameObject.name + "_ani");
        }
	}

	// Update is called once per frame
	void Update () {
		
	}
}
