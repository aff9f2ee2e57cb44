/*
 * Returns an empty Action<IntPtr> list; the class carries LuaBinder value 2.
 */
namespace SLua{
    using System;
	[LuaBinder(2)]
	public class BindUnityAds{
		public BindUnityAds(){
		}
		public static Action<IntPtr>[] GetBindList(){
			Action<IntPtr>[] list= {
			};
			return list;
		}
	}
}
