// Stand-in for the Windows Media Player ActiveX control wrapper (AxWMPLib.AxWindowsMediaPlayer, made by AxImp from wmp.dll).
// No ActiveX control exists here: the wrapper keeps a media collection whose items read their tags from the file itself.
using System;
using System.Reflection.Emit;
using System.Windows.Forms;

namespace AxWMPLib
{
	public class AxWindowsMediaPlayer : AxHost
	{
		// Mono's AxHost.SetVisibleCore throws NotImplementedException and AxHost.CreateHandle throws off Windows;
		// the stand-in gives both their plain Control behaviour (a blank window where the player would be).
		private static readonly Action<Control, bool> s_SetVisibleCore = NonVirtual<Action<Control, bool>>("SetVisibleCore", typeof(bool));
		private static readonly Action<Control> s_CreateHandle = NonVirtual<Action<Control>>("CreateHandle");

		private readonly WMPLib.IWMPMediaCollection m_MediaCollection = new WMPLib.MediaCollection();

		public AxWindowsMediaPlayer() : base("6bf52a52-394a-11d3-b153-00c04f79faa6")
		{
		}

		public virtual WMPLib.IWMPMediaCollection mediaCollection
		{
			get { return m_MediaCollection; }
		}

		protected override void SetVisibleCore(bool value)
		{
			s_SetVisibleCore(this, value);
		}

		protected override void CreateHandle()
		{
			s_CreateHandle(this);
		}

		// Calls Control's own implementation of a method that AxHost overrides.
		private static T NonVirtual<T>(string strName, params Type[] aParams) where T : class
		{
			var mi = typeof(Control).GetMethod(strName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, aParams, null);
			var aArgs = new Type[aParams.Length + 1];
			aArgs[0] = typeof(Control);
			aParams.CopyTo(aArgs, 1);
			var dm = new DynamicMethod("Control_" + strName, null, aArgs, typeof(AxWindowsMediaPlayer), true);
			var il = dm.GetILGenerator();
			for (int i = 0; i < aArgs.Length; i++)
				il.Emit(OpCodes.Ldarg, i);
			il.Emit(OpCodes.Call, mi);
			il.Emit(OpCodes.Ret);
			return dm.CreateDelegate(typeof(T)) as T;
		}
	}
}
