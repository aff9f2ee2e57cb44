/*
 * Returns an empty Action<IntPtr> list; the class carries LuaBinder value 1.
 */
namespace SLua{
    using System;
	[LuaBinder(1)]
	public class BindUnityUI{
		public BindUnityUI(){
		}
		public static Action<IntPtr>[] GetBindList(){
			Action<IntPtr>[] list= {
			};
			return list;
		}
	}
}
