using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Animation curves saved as JSON: one entry per animated property.
/// </summary>
public class SavedAnimationCurve
{
    public class CurveData
    {
        public string path;
        public string type;
        public string property_name;
        public Keyframe[] all_keyframes;
    }

    public List<CurveData> all_curve;
}
