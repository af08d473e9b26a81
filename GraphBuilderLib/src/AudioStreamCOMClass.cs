/*
 * Wraps an unmanaged COM audio-stream object so that managed code can drive it with ordinary
 * method calls. Every method is extern with InternalCall, so the runtime forwards each call to the
 * COM object created for the class GUID, and no managed body runs. Strings cross the boundary as
 * BSTRs. Most settings have a matching Set and Get pair. Prepare, UnPrepare, Play, Stop and Pause
 * change the object's playback state, and the Is queries read that state back. The FireStop event
 * lets managed handlers receive the COM object's stop notification through its source interface.
 */
namespace GraphBuilderLib
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	/// <summary>
	/// ComImport with this Guid makes `new AudioStreamCOMClass()` ask COM to create the class
	/// registered under that CLSID, and creation throws if no such class is registered. FCanCreate
	/// marks the class creatable. ClassInterfaceType.None means callers reach members only through
	/// the interfaces listed.
	/// </summary>
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("F2CC7D97-6F1B-4B68-9D14-BDC80AA139D1")]
	[ComSourceInterfaces("GraphBuilderLib._IAudioStreamCOMEvents\0\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class AudioStreamCOMClass : IAudioStreamCOM, AudioStreamCOM, _IAudioStreamCOMEvents_Event
	{
		/// <summary>
		/// The DispId numbers let late-bound IDispatch callers reach each member by number, so
		/// changing one breaks those callers. The file name is marshaled in as a BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern void SetFileName([In][MarshalAs(UnmanagedType.BStr)] string sFileName);
		/// <summary>
		/// The BSTR returned by the COM object is converted to a managed string.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetFileName();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		public virtual extern void SetLoop([In] bool bLoop);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		public virtual extern bool GetLoop();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		public virtual extern void SetMaxVolumeLevel([In] double dMaxVolumeLevel);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		public virtual extern double GetMaxVolumeLevel();
		/// <summary>
		/// The int is passed to the COM object unchanged. This wrapper does no range checking, so
		/// any limits on fade and pan durations are up to the COM side.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		public virtual extern void SetFadeInDuration([In] int nAttenuationStart);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		public virtual extern int GetFadeInDuration();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(9)]
		public virtual extern void SetFadeOutDuration([In] int nAttenuationFinish);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10)]
		public virtual extern int GetFadeOutDuration();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(11)]
		public virtual extern void SetFadeInVolumeStart([In] double dMinVolumeStart);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(12)]
		public virtual extern double GetFadeInVolumeStart();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(13)]
		public virtual extern void SetFadeOutVolumeFinish([In] double dMinVolumeFinish);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(14)]
		public virtual extern double GetFadeOutVolumeFinish();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(15)]
		public virtual extern void ClearAll();
		/// <summary>
		/// A failing HRESULT from the COM side surfaces as a COMException. A false return is simply
		/// passed back to the caller, and the wrapper raises nothing extra for it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(16)]
		public virtual extern bool Prepare();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(17)]
		public virtual extern void UnPrepare();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(18)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetLastError();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(19)]
		public virtual extern bool Play();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(20)]
		public virtual extern bool Stop();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(21)]
		public virtual extern bool Pause();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(22)]
		public virtual extern int GetDuration();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(23)]
		public virtual extern void SetPostion([In] int nPosition);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(24)]
		public virtual extern int GetPosition();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(25)]
		public virtual extern bool IsPrepared();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(26)]
		public virtual extern bool IsPlayed();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(27)]
		public virtual extern bool IsPaused();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(28)]
		public virtual extern bool IsStoped();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(29)]
		public virtual extern void SetRate([In] double dRate);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(30)]
		public virtual extern double GetRate();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(31)]
		public virtual extern void SetCrossFading([In] bool bFate);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(32)]
		public virtual extern bool GetCrossFading();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(33)]
		public virtual extern void SetPanInDuration([In] int nPanStart);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(34)]
		public virtual extern int GetPanInDuration();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(35)]
		public virtual extern void SetPanInDirection([In] bool bPanStartDir);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(36)]
		public virtual extern bool GetPanInDirection();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(37)]
		public virtual extern void SetPanOutDuration([In] int nPanFinish);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(38)]
		public virtual extern int GetPanOutDuration();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(39)]
		public virtual extern void SetPanOutDirection([In] bool bPanFinishDir);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(40)]
		public virtual extern bool GetPanOutDirection();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(41)]
		public virtual extern void SetPanWhole([In] bool bPanWhole);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(42)]
		public virtual extern bool GetPanWhole();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(43)]
		public virtual extern void SetPanWholeDirection([In] bool bPanWholeDir);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(44)]
		public virtual extern bool GetPanWholeDirection();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(45)]
		public virtual extern int GetID();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(46)]
		public virtual extern void SetRepeat([In] int nRepeat);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(47)]
		public virtual extern int GetRepeat();
		/// <summary>
		/// The percentage goes through as a plain int, with no clamping in this wrapper.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(48)]
		public virtual extern void SetVolumeLevelPercent([In] int nVolumeLevelPercent);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(49)]
		public virtual extern int GetVolumeLevelPercent();
		/// <summary>
		/// The event's add and remove accessors are InternalCall too. Subscribing therefore goes
		/// through the runtime's connection-point handling for the source interface named in
		/// ComSourceInterfaces, not through a managed delegate field.
		/// </summary>
		[method: MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern event _IAudioStreamCOMEvents_FireStopEventHandler FireStop;
	}
}
