/*
 * Adapts C# delegate signatures into calls on Lua functions: each static method takes a
 * LuaFunction plus the delegate's arguments, pushes those arguments onto the function's Lua stack,
 * runs it through pcall and, where the delegate has a return type, converts the first result back
 * to C#. Every method follows the same sequence: take the state pointer from ld.L, call pushTry to
 * get a base index top, push the arguments in parameter order, call ld.pcall with the argument
 * count and top, read any result at top+1, then call lua_settop(l, top-1). The helpers pushTry,
 * pushValue and checkType are inherited through LuaObject.
 */
namespace SLua {
	using System;
	using LuaInterface;
	/// <summary>
	/// Derives from LuaObject, whose pushTry, pushValue and checkType the methods call unqualified;
	/// there are no instance fields, and every method is internal static, so code in the same
	/// assembly calls them without an instance.
	/// </summary>
	public class LuaDelegation:LuaObject {
		public LuaDelegation() {
		}
		// delegate with type: AssetBundles.AssetBundleManager.OnInstantiateEnd
		internal static void Lua_AssetBundles_AssetBundleManager_OnInstantiateEnd(LuaFunction ld, UnityEngine.GameObject a1) {
			// All stack operations below use the state held by ld, which is the same handle whose
			// pcall runs the call.
			IntPtr l=ld.L;
		    // The index returned by pushTry is the base for every later step: pcall receives it,
		    // the first result is expected at top+1, and the stack is cut back to top-1 at the
		    // end.
		    int top=pushTry(l);
            pushValue(l,a1);
            // The argument count passed here, 1, must equal the number of values pushed since
            // pushTry.
            ld.pcall(1,top);
			// Truncating to top-1 drops the slot at top and everything pushed after it. For
			// example, if top is 5, the stack is left holding only indices 1 through 4.
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: AssetBundles.AssetBundleManager.OnLoadAssetEnd
		internal static void Lua_AssetBundles_AssetBundleManager_OnLoadAssetEnd(LuaFunction ld, UnityEngine.GameObject a1) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
            // This uses the same single-argument sequence as the method above; only the delegate
            // type it serves differs.
            ld.pcall(1,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: CaptureScreen.OnCaptureEnd
		internal static void Lua_CaptureScreen_OnCaptureEnd(LuaFunction ld, UnityEngine.Texture2D a1) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
            ld.pcall(1,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: EventDelegate.Callback
		internal static void Lua_EventDelegate_Callback(LuaFunction ld) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            // Nothing is pushed between pushTry and pcall, so the argument count is 0.
            ld.pcall(0,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: GridView.AfterAddItem
		internal static void Lua_GridView_AfterAddItem(LuaFunction ld, UnityEngine.GameObject a1, int a2, int a3) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
			pushValue(l,a2);
			pushValue(l,a3);
            // The GameObject and the two ints are pushed in parameter order, so the Lua function
            // receives them as its first, second and third arguments, and the count of 3 matches
            // the three pushes.
            ld.pcall(3,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: GridView.GetItem
		internal static UnityEngine.GameObject Lua_GridView_GetItem(LuaFunction ld, int a1, int a2) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
			pushValue(l,a1);
			pushValue(l,a2);
            ld.pcall(2,top);
			UnityEngine.GameObject ret;
			// The result must be read before lua_settop, because truncating to top-1 would discard
			// it. checkType converts the value at top+1 through the overload for ret's type, here
			// GameObject.
			checkType(l,top+1,out ret);
			LuaDLL.lua_settop(l,top-1);
			return ret;
		}

		// delegate with type: GridView.GetItemCount
		internal static int Lua_GridView_GetItemCount(LuaFunction ld) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            ld.pcall(0,top);
			int ret;
			// Only the first result, at top+1, is read; any further values left on the stack are
			// removed by the lua_settop below. For example, with a top of 5 the count is read from
			// index 6 and then lua_settop(l,4) clears it.
			checkType(l,top+1,out ret);
			LuaDLL.lua_settop(l,top-1);
			return ret;
		}

		// delegate with type: GridView.GetItemHeight
		internal static int Lua_GridView_GetItemHeight(LuaFunction ld, int a1, int a2) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
			pushValue(l,a1);
			pushValue(l,a2);
            ld.pcall(2,top);
			int ret;
			// GridView heights come back as int, unlike the float height of ListView below, so the
			// int overload of checkType converts the value.
			checkType(l,top+1,out ret);
			LuaDLL.lua_settop(l,top-1);
			return ret;
		}

		// delegate with type: GridView.GetItemWidth
		internal static int Lua_GridView_GetItemWidth(LuaFunction ld, int a1, int a2) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
			pushValue(l,a1);
			pushValue(l,a2);
            ld.pcall(2,top);
			int ret;
			// The width is read the same way as the height above: two ints go in and the int at
			// top+1 comes out.
			checkType(l,top+1,out ret);
			LuaDLL.lua_settop(l,top-1);
			return ret;
		}

		// delegate with type: GridView.ReturnItem
		internal static void Lua_GridView_ReturnItem(LuaFunction ld, UnityEngine.GameObject a1, int a2, int a3) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
			pushValue(l,a2);
			pushValue(l,a3);
            ld.pcall(3,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: GridView.UpdateItemData
		internal static void Lua_GridView_UpdateItemData(LuaFunction ld, UnityEngine.GameObject a1, int a2, int a3) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
			pushValue(l,a2);
			pushValue(l,a3);
            // The GameObject and two ints are passed in the same order as ReturnItem and
            // AfterAddItem, and no result is read.
            ld.pcall(3,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: ListView.AfterAddItem
		internal static void Lua_ListView_AfterAddItem(LuaFunction ld, UnityEngine.GameObject a1, int a2) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
			pushValue(l,a2);
            // This ListView variant pushes two values, the GameObject and one int, so pcall
            // receives 2 rather than the 3 used by the GridView versions.
            ld.pcall(2,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: ListView.DragAwayFromStart
		internal static void Lua_ListView_DragAwayFromStart(LuaFunction ld) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            ld.pcall(0,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: ListView.DragToEnd
		internal static void Lua_ListView_DragToEnd(LuaFunction ld) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            ld.pcall(0,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: ListView.DragToStart
		internal static void Lua_ListView_DragToStart(LuaFunction ld) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            ld.pcall(0,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: ListView.GetItem
		internal static UnityEngine.GameObject Lua_ListView_GetItem(LuaFunction ld, int a1) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
			pushValue(l,a1);
            // pcall receives 1 for the single int pushed above, and the GameObject result is then
            // read from top+1.
            ld.pcall(1,top);
			UnityEngine.GameObject ret;
			checkType(l,top+1,out ret);
			LuaDLL.lua_settop(l,top-1);
			return ret;
		}

		// delegate with type: ListView.GetItemAsync
		internal static void Lua_ListView_GetItemAsync(LuaFunction ld, int a1) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
			pushValue(l,a1);
            // Unlike GetItem, this variant reads no result, so whatever the Lua function leaves on
            // the stack is discarded by lua_settop.
            ld.pcall(1,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: ListView.GetItemCount
		internal static int Lua_ListView_GetItemCount(LuaFunction ld) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            ld.pcall(0,top);
			int ret;
			checkType(l,top+1,out ret);
			LuaDLL.lua_settop(l,top-1);
			return ret;
		}

		// delegate with type: ListView.GetItemHeight
		internal static float Lua_ListView_GetItemHeight(LuaFunction ld, int a1) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
			pushValue(l,a1);
            ld.pcall(1,top);
			float ret;
			// The result is converted with the float overload of checkType, so ListView heights
			// arrive as float while the GridView heights above arrive as int.
			checkType(l,top+1,out ret);
			LuaDLL.lua_settop(l,top-1);
			return ret;
		}

		// delegate with type: ListView.onDragEndFromBottom
		internal static void Lua_ListView_onDragEndFromBottom(LuaFunction ld) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            ld.pcall(0,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: ListView.onDragEndFromTop
		internal static void Lua_ListView_onDragEndFromTop(LuaFunction ld) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            ld.pcall(0,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: ListView.ReturnItem
		internal static void Lua_ListView_ReturnItem(LuaFunction ld, UnityEngine.GameObject a1, int a2) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
			pushValue(l,a2);
            ld.pcall(2,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: ListView.UpdateItemData
		internal static void Lua_ListView_UpdateItemData(LuaFunction ld, UnityEngine.GameObject a1, int a2) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
			pushValue(l,a2);
            ld.pcall(2,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: NetworkManager.OnSendOkCallBack
		internal static void Lua_NetworkManager_OnSendOkCallBack(LuaFunction ld) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            ld.pcall(0,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: OnAssetLoadedFailed
		internal static void Lua_OnAssetLoadedFailed(LuaFunction ld, System.String a1) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            // The single string argument goes through the string overload of pushValue and is the
            // only value counted for pcall.
            pushValue(l,a1);
            ld.pcall(1,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: OnAssetLoadedSuccess
		internal static void Lua_OnAssetLoadedSuccess(LuaFunction ld, UnityEngine.GameObject a1) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
            ld.pcall(1,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: System.Action
		internal static void Lua_System_Action(LuaFunction ld) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            // The parameterless System.Action maps to a zero-argument call with no result read.
            ld.pcall(0,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: UIEventListener.BoolDelegate
		internal static void Lua_UIEventListener_BoolDelegate(LuaFunction ld, UnityEngine.GameObject a1, System.Boolean a2) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
			// Each UIEventListener method pushes the GameObject first and the event value second,
			// so Lua handlers see the object as their first parameter and the value as their
			// second.
			pushValue(l,a2);
            ld.pcall(2,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: UIEventListener.FloatDelegate
		internal static void Lua_UIEventListener_FloatDelegate(LuaFunction ld, UnityEngine.GameObject a1, System.Single a2) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
			pushValue(l,a2);
            ld.pcall(2,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: UIEventListener.KeyCodeDelegate
		internal static void Lua_UIEventListener_KeyCodeDelegate(LuaFunction ld, UnityEngine.GameObject a1, UnityEngine.KeyCode a2) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
			// The KeyCode enum is pushed through whichever pushValue overload accepts it, as the
			// second argument.
			pushValue(l,a2);
            ld.pcall(2,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: UIEventListener.ObjectDelegate
		internal static void Lua_UIEventListener_ObjectDelegate(LuaFunction ld, UnityEngine.GameObject a1, UnityEngine.GameObject a2) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
			pushValue(l,a2);
            ld.pcall(2,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: UIEventListener.VectorDelegate
		internal static void Lua_UIEventListener_VectorDelegate(LuaFunction ld, UnityEngine.GameObject a1, UnityEngine.Vector2 a2) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
			// The Vector2 is pushed after the GameObject, making two arguments for pcall.
			pushValue(l,a2);
            ld.pcall(2,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: UIEventListener.VoidDelegate
		internal static void Lua_UIEventListener_VoidDelegate(LuaFunction ld, UnityEngine.GameObject a1) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
            ld.pcall(1,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: UIGrid.OnReposition
		internal static void Lua_UIGrid_OnReposition(LuaFunction ld) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            ld.pcall(0,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: UIInput.OnValidate
		internal static System.Char Lua_UIInput_OnValidate(LuaFunction ld, System.String a1, System.Int32 a2, System.Char a3) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
			// The string, the Int32 and the Char are pushed in that order, and the Lua result is
			// converted back to a Char by checkType before the stack is truncated.
			pushValue(l,a1);
			pushValue(l,a2);
			pushValue(l,a3);
            ld.pcall(3,top);
			System.Char ret;
			checkType(l,top+1,out ret);
			LuaDLL.lua_settop(l,top-1);
			return ret;
		}

		// delegate with type: UIPanel.OnClippingMoved
		internal static void Lua_UIPanel_OnClippingMoved(LuaFunction ld, UIPanel a1) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            // The UIPanel is the only argument, and no result is read.
            pushValue(l,a1);
            ld.pcall(1,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: UIPanel.OnGeometryUpdated
		internal static void Lua_UIPanel_OnGeometryUpdated(LuaFunction ld) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            ld.pcall(0,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: UIProgressBar.OnDragFinished
		internal static void Lua_UIProgressBar_OnDragFinished(LuaFunction ld) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            ld.pcall(0,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: UIScrollView.OnDragNotification
		internal static void Lua_UIScrollView_OnDragNotification(LuaFunction ld) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            ld.pcall(0,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: UIWidget.HitCheck
		internal static bool Lua_UIWidget_HitCheck(LuaFunction ld, UnityEngine.Vector3 a1) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
			pushValue(l,a1);
            ld.pcall(1,top);
			bool ret;
			// The Vector3 is the only argument, and the value at top+1 is converted to bool
			// through the bool overload of checkType.
			checkType(l,top+1,out ret);
			LuaDLL.lua_settop(l,top-1);
			return ret;
		}

		// delegate with type: UIWidget.OnDimensionsChanged
		internal static void Lua_UIWidget_OnDimensionsChanged(LuaFunction ld) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            ld.pcall(0,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: UIWidget.OnPostFillCallback
		internal static void Lua_UIWidget_OnPostFillCallback(LuaFunction ld, UIWidget a1, System.Int32 a2, BetterList<UnityEngine.Vector3> a3, BetterList<UnityEngine.Vector2> a4, BetterList<UnityEngine.Color32> a5) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
			pushValue(l,a2);
			pushValue(l,a3);
			pushValue(l,a4);
			pushValue(l,a5);
            // Five values are pushed, the UIWidget, the Int32 and the three BetterList instances,
            // so pcall receives 5; a count that did not match the pushes would pair the wrong
            // slots with arguments.
            ld.pcall(5,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: UIWrapContent.OnInitializeItem
		internal static void Lua_UIWrapContent_OnInitializeItem(LuaFunction ld, UnityEngine.GameObject a1, System.Int32 a2, System.Int32 a3) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
			pushValue(l,a2);
			pushValue(l,a3);
            // Three values are pushed, the GameObject and two Int32s, for a count of 3; no result
            // is read.
            ld.pcall(3,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: System.Action`1[UnityEngine.GameObject]
		internal static void Lua_System_Action_1_UnityEngine_GameObject(LuaFunction ld, UnityEngine.GameObject a1) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
            // Each generic Action`1 form pushes its one typed argument, passes a count of 1 and
            // reads no result.
            ld.pcall(1,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: System.Action`1[UnityEngine.Object]
		internal static void Lua_System_Action_1_UnityEngine_Object(LuaFunction ld, UnityEngine.Object a1) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
            ld.pcall(1,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: System.Action`1[UnityEngine.Texture2D]
		internal static void Lua_System_Action_1_UnityEngine_Texture2D(LuaFunction ld, UnityEngine.Texture2D a1) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
            ld.pcall(1,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: System.Comparison`1[UnityEngine.Transform]
		internal static System.Int32 Lua_System_Comparison_1_UnityEngine_Transform(LuaFunction ld, UnityEngine.Transform a1, UnityEngine.Transform a2) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
			pushValue(l,a1);
			pushValue(l,a2);
            ld.pcall(2,top);
			System.Int32 ret;
			// Under the System.Comparison contract, the sign of the Int32 read at top+1 orders a1
			// against a2: a negative value places a1 first, zero treats them as equal, and a
			// positive value places a2 first.
			checkType(l,top+1,out ret);
			LuaDLL.lua_settop(l,top-1);
			return ret;
		}

		// delegate with type: UnityEngine.Application.AdvertisingIdentifierCallback
		internal static void Lua_UnityEngine_Application_AdvertisingIdentifierCallback(LuaFunction ld, System.String a1, System.Boolean a2, System.String a3) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
			pushValue(l,a1);
			pushValue(l,a2);
			pushValue(l,a3);
            // The string, bool and string arguments are pushed in parameter order, giving pcall a
            // count of 3.
            ld.pcall(3,top);
			LuaDLL.lua_settop(l,top-1);
		}

		// delegate with type: UnityEngine.Camera.CameraCallback
		internal static void Lua_UnityEngine_Camera_CameraCallback(LuaFunction ld, UnityEngine.Camera a1) {
			IntPtr l=ld.L;
		    int top=pushTry(l);
            pushValue(l,a1);
            // The Camera is the only argument; no result is read, and lua_settop then truncates
            // the stack to top-1.
            ld.pcall(1,top);
			LuaDLL.lua_settop(l,top-1);
		}
	}
}
