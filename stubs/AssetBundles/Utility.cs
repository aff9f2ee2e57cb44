// Stand-in for the Utility class of Unity's asset-bundle sample (AssetBundles namespace): the
// platform folder name the bundles are built under, from Application.platform.
using UnityEngine;

namespace AssetBundles
{
    public class Utility
    {
        public static string GetPlatformName()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer: return "iOS";
                case RuntimePlatform.WebGLPlayer: return "WebGL";
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor: return "Windows";
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.OSXEditor: return "OSX";
                default: return Application.platform.ToString();
            }
        }
    }
}
