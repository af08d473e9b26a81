/*
 * Wraps an unmanaged COM playlist object behind extern InternalCall methods that the runtime
 * forwards to the COM class with this GUID. Methods that add or look up streams hand back the COM
 * stream object as a plain object marshaled from IDispatch, so callers must cast or late-bind to
 * use it. Positions and file names pass straight through to the COM side.
 */
namespace GraphBuilderLib
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[ComImport]
	[ComSourceInterfaces("GraphBuilderLib._ICPlayListCOMEvents\0\0")]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("83308656-A620-45AA-913E-A30DCE8BD572")]
	public class CPlayListCOMClass : ICPlayListCOM, CPlayListCOM, _ICPlayListCOMEvents_Event
	{
		/// <summary>
		/// If the COM object returns no interface pointer, the caller receives null.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		public virtual extern object AddStream([In][MarshalAs(UnmanagedType.BStr)] string sFileName);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		public virtual extern object AddStreamToPos([In][MarshalAs(UnmanagedType.BStr)] string sFileName, [In] int nPos);
		/// <summary>
		/// Both positions go to the COM object unchanged, and the wrapper does not check them
		/// against the list length.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		public virtual extern void ChangePos([In] int nOldPos, [In] int nNewPos);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		public virtual extern object FindStream([In][MarshalAs(UnmanagedType.BStr)] string sFileName);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		public virtual extern object GetStream([In] int nPos);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		public virtual extern void DelStream([In][MarshalAs(UnmanagedType.BStr)] string sFileName);
		/// <summary>
		/// This parameter lacks [In], which for a by-value int changes nothing about how it is
		/// marshaled.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		public virtual extern void DelStreamByPos(int nPos);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		public virtual extern void Shuffle();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(9)]
		public virtual extern void ClearAll();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10)]
		public virtual extern bool Play();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(11)]
		public virtual extern bool Stop();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(12)]
		public virtual extern bool Pause();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(13)]
		public virtual extern bool IsPlayed();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(14)]
		public virtual extern bool IsPaused();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(15)]
		public virtual extern bool IsStopped();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(16)]
		public virtual extern int GetCurrentPos();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(17)]
		public virtual extern void SetCurrentPos(int nPos);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(18)]
		public virtual extern void SetLoop([In] bool bLoop);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(19)]
		public virtual extern bool GetLoop();
	}
}
