/*
 * Declares managed COM interop types. IGraphBuilder is a dual interface whose methods the runtime
 * forwards to a COM object. Two dispatch-only outgoing interfaces, with matching delegate types,
 * receive the FireStop and FireNext notifications. No member has a managed body, so each call
 * crosses into COM and is identified by its DispId when invoked through IDispatch. Parameter
 * attributes such as BStr fix how strings cross the boundary.
 */
namespace GraphBuilderLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Because this interface is IDispatch-only, a COM source raises FireStop by calling Invoke
    /// with dispatch id 1 rather than through a vtable slot. The Guid must match the one the COM
    /// side connects to.
    /// </summary>
    [ComImport, Guid("44B1476E-3003-47CD-B7C7-9BF4CB961086"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IAudioStreamCOMEvents
    {
        /// <summary>
        /// InternalCall with MethodCodeType.Runtime means there is no IL body; the runtime supplies
        /// the call into COM.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void FireStop();
    }

    /// <summary>
    /// This delegate is hidden from COM and only gives managed code a handler type matching
    /// FireStop's empty signature.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IAudioStreamCOMEvents_FireStopEventHandler();

    /// <summary>
    /// Being dual, the interface can be bound early through the vtable or late through the DispIds
    /// below. The declared method order must stay as is, because reordering shifts the vtable slots
    /// the runtime calls.
    /// </summary>
    [Guid("0EC03869-AF84-4F14-AC5C-8420CE8A2C21"), TypeLibType((short) 0x10c0), ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IGraphBuilder
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void SetVideoPresent([In] bool bPresent);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void SetVideoFile([In, MarshalAs(UnmanagedType.BStr)] string bstr);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetBackdropPresent([In] bool bBackdropPresent);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void SetBackdropAlpha([In] float fAlpha);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        void SetBackdropColor([In] int clr);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetBackdropPos([In] float fLeft, [In] float fTop, [In] float fRigth, [In] float fBottom);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        void SetPictColor([In] int clr);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
        void SetGrabPict([In, ComAliasName("GraphBuilderLib.LONG_PTR")] int hWnd);
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetTrial([In] bool bTrial);
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetVideoRate([In] double dVideoRate);
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetRecieverHWND([In, ComAliasName("GraphBuilderLib.LONG_PTR")] int hWnd);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(12)]
        void SetVisible([In] bool bVisible);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(13)]
        void SetPosition([In] int nLeft, [In] int nTop, [In] int nWidth, [In] int nHeigth);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(14)]
        bool IsError();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(15)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetLastError();
        /// <summary>
        /// DispIds mix decimal and hex but stay consecutive: 15 is followed by 0x10, which is 16,
        /// and 20 sits between 0x13 (19) and 0x15 (21).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10)]
        void ClearAll();
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool Prepare([In, ComAliasName("GraphBuilderLib.LONG_PTR")] int hWndNotify, [In] int lMsg);
        [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool Play();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x13)]
        bool Pause();
        [DispId(20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Stop();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x15)]
        ulong OnGraphNotify([In] int wParam, [In] int lParam);
        [DispId(0x16), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetKeepProportions([In] bool bKeepProportions);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x17)]
        void SetUseScreen([In] bool bUseScreen);
    }

    /// <summary>
    /// This second dispatch-only event interface repeats FireStop at DispId 1 and adds FireNext at
    /// DispId 2, which carries an int identifier.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("987A91E5-2016-4206-9D23-A1B7131DB7CB")]
    public interface _ICPlayListCOMEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void FireStop();
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void FireNext(int nID);
    }

    /// <summary>
    /// These are the handler types for _ICPlayListCOMEvents. FireNext's int parameter matches the
    /// event's, so a sink can pass the identifier straight through.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ICPlayListCOMEvents_FireNextEventHandler(int nID);

    [ComVisible(false)]
    public delegate void _ICPlayListCOMEvents_FireStopEventHandler();
}
