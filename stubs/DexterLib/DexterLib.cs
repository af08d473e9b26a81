// Stand-in for the DexterLib interop (qedit.dll, DirectShow Editing Services): the MediaDet members the add-ins call,
// declared as tlbimp declares them. The object behind them is served by MediaDetServer (this folder).
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DexterLib
{
	[ComImport]
	[Guid("65BD0710-24D2-4FF7-9324-ED2E5D3ABAFA")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMediaDet
	{
		/// <summary>
		/// Only these six members are declared. DirectShow's IMediaDet also has Filter,
		/// StreamTypeB, GetBitmapBits, WriteBitmapBits, StreamMediaType, GetSampleGrabber and
		/// EnterBitmapGrabMode, with Filter first, so the slots here are not in the real
		/// interface's order.
		/// </summary>
		int OutputStreams { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
		int CurrentStream { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
		Guid StreamType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
		double StreamLength { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
		string Filename { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		double FrameRate { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
	}

	[ComImport]
	[Guid("65BD0710-24D2-4FF7-9324-ED2E5D3ABAFA")]
	[CoClass(typeof(MediaDetClass))]
	public interface MediaDet : IMediaDet
	{
	}

	[ComImport]
	[Guid("65BD0711-24D2-4FF7-9324-ED2E5D3ABAFA")]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class MediaDetClass : IMediaDet, MediaDet
	{
		public virtual extern int OutputStreams { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
		public virtual extern int CurrentStream { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
		public virtual extern Guid StreamType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
		public virtual extern double StreamLength { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
		public virtual extern string Filename { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		public virtual extern double FrameRate { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
	}
}
