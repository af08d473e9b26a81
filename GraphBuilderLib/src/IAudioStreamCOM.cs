// Interop declaration of the native audio engine's single-track interface (the members the add-ins call).
namespace GraphBuilderLib
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Dual interface of the single-track engine. DispIds are those of AudioStreamCOMClass.
	/// </summary>
	[ComImport]
	[Guid("1AC2BF89-48B4-4F39-94D4-CCECAB6D8674")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[TypeLibType((short)0x10c0)]
	public interface IAudioStreamCOM
	{
		/// <summary>
		/// MethodImpl InternalCall with the Runtime code type marks these as bodyless COM stubs, so
		/// each call goes to the native object. The DispId is used only by late-bound IDispatch
		/// callers.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1)]
		void SetFileName([In][MarshalAs(UnmanagedType.BStr)] string sFileName);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(3)]
		void SetLoop([In] bool bLoop);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(15)]
		void ClearAll();
		/// <summary>
		/// In COM interop, a bool return is marshalled as VARIANT_BOOL by default. After a false
		/// result from Prepare, Play or Stop, GetLastError gives the text to show.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(16)]
		bool Prepare();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(17)]
		void UnPrepare();
		/// <summary>
		/// The marshaller turns the returned BSTR into a managed string and frees the native copy.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(18)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetLastError();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(19)]
		bool Play();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(20)]
		bool Stop();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(25)]
		bool IsPrepared();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(26)]
		bool IsPlayed();
	}
}
