namespace Microsoft.Office.Interop.PowerPoint;

/// <summary>
/// PowerPoint's <c>RadioButton</c> object.
/// </summary>
[System.Runtime.InteropServices.ComImport]
[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
[System.Runtime.InteropServices.Guid("914934B8-5A91-11CF-8700-00AA0060263B")]
public interface PPRadioButton : PPControl
{
    /// <remarks>Read-only. Application</remarks>
    [System.Runtime.InteropServices.DispId(1001)]
    Microsoft.Office.Interop.PowerPoint.Application Application { [System.Runtime.InteropServices.DispId(1001)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]get; }

    /// <remarks>Read-only. Parent</remarks>
    [System.Runtime.InteropServices.DispId(1002)]
    object Parent { [System.Runtime.InteropServices.DispId(1002)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]get; }

    /// <remarks>Read/write. msoTriState.</remarks>
    [System.Runtime.InteropServices.DispId(1003)]
    Microsoft.Office.Core.MsoTriState Enable { [System.Runtime.InteropServices.DispId(1003)]get; [System.Runtime.InteropServices.DispId(1003)][param: System.Runtime.InteropServices.In]set; }

    /// <remarks>Read/write. msoTriState.</remarks>
    [System.Runtime.InteropServices.DispId(1004)]
    Microsoft.Office.Core.MsoTriState Visible { [System.Runtime.InteropServices.DispId(1004)]get; [System.Runtime.InteropServices.DispId(1004)][param: System.Runtime.InteropServices.In]set; }

    /// <remarks>Read/write. msoTriState.</remarks>
    [System.Runtime.InteropServices.DispId(1005)]
    Microsoft.Office.Core.MsoTriState Focus { [System.Runtime.InteropServices.DispId(1005)]get; [System.Runtime.InteropServices.DispId(1005)][param: System.Runtime.InteropServices.In]set; }

    /// <remarks>Read/write. String.</remarks>
    [System.Runtime.InteropServices.DispId(1006)]
    string Label { [System.Runtime.InteropServices.DispId(1006)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]get; [System.Runtime.InteropServices.DispId(1006)][param: System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]set; }

    /// <remarks>Read/write. Int32.</remarks>
    [System.Runtime.InteropServices.DispId(1007)]
    int HelpId { [System.Runtime.InteropServices.DispId(1007)]get; [System.Runtime.InteropServices.DispId(1007)][param: System.Runtime.InteropServices.In]set; }

    /// <remarks>Read/write. Single.</remarks>
    [System.Runtime.InteropServices.DispId(1008)]
    float Left { [System.Runtime.InteropServices.DispId(1008)]get; [System.Runtime.InteropServices.DispId(1008)][param: System.Runtime.InteropServices.In]set; }

    /// <remarks>Read/write. Single.</remarks>
    [System.Runtime.InteropServices.DispId(1009)]
    float Top { [System.Runtime.InteropServices.DispId(1009)]get; [System.Runtime.InteropServices.DispId(1009)][param: System.Runtime.InteropServices.In]set; }

    /// <remarks>Read/write. Single.</remarks>
    [System.Runtime.InteropServices.DispId(1010)]
    float Width { [System.Runtime.InteropServices.DispId(1010)]get; [System.Runtime.InteropServices.DispId(1010)][param: System.Runtime.InteropServices.In]set; }

    /// <remarks>Read/write. Single.</remarks>
    [System.Runtime.InteropServices.DispId(1011)]
    float Height { [System.Runtime.InteropServices.DispId(1011)]get; [System.Runtime.InteropServices.DispId(1011)][param: System.Runtime.InteropServices.In]set; }

    /// <remarks>Read-only. Int32.</remarks>
    [System.Runtime.InteropServices.DispId(1012)]
    int HWND { [System.Runtime.InteropServices.DispId(1012), System.Runtime.InteropServices.TypeLibFunc(System.Runtime.InteropServices.TypeLibFuncFlags.FRestricted)]get; }

    /// <remarks>Read/write. String.</remarks>
    [System.Runtime.InteropServices.DispId(1013)]
    string OnSetFocus { [System.Runtime.InteropServices.DispId(1013)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]get; [System.Runtime.InteropServices.DispId(1013)][param: System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]set; }

    /// <remarks>Read/write. String.</remarks>
    [System.Runtime.InteropServices.DispId(1014)]
    string OnKillFocus { [System.Runtime.InteropServices.DispId(1014)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]get; [System.Runtime.InteropServices.DispId(1014)][param: System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]set; }

    /// <remarks>Read-only. Tags.</remarks>
    [System.Runtime.InteropServices.DispId(1015)]
    Microsoft.Office.Interop.PowerPoint.Tags Tags { [System.Runtime.InteropServices.DispId(1015)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]get; }

    /// <remarks>Read/write. String.</remarks>
    [System.Runtime.InteropServices.DispId(1016)]
    string Name { [System.Runtime.InteropServices.DispId(1016)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]get; [System.Runtime.InteropServices.DispId(1016)][param: System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]set; }

    /// <remarks>Read/write. msoTriState.</remarks>
    [System.Runtime.InteropServices.DispId(2001)]
    Microsoft.Office.Core.MsoTriState State { [System.Runtime.InteropServices.DispId(2001)]get; [System.Runtime.InteropServices.DispId(2001)][param: System.Runtime.InteropServices.In]set; }

    /// <returns>An empty result.</returns>
    [System.Runtime.InteropServices.DispId(2002)]
    void Click();

    /// <returns>An empty result.</returns>
    [System.Runtime.InteropServices.DispId(2003)]
    void DoubleClick();

    /// <remarks>Read/write. String.</remarks>
    [System.Runtime.InteropServices.DispId(2004)]
    string OnClick { [System.Runtime.InteropServices.DispId(2004)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]get; [System.Runtime.InteropServices.DispId(2004)][param: System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]set; }

    /// <remarks>Read/write. String.</remarks>
    [System.Runtime.InteropServices.DispId(2005)]
    string OnDoubleClick { [System.Runtime.InteropServices.DispId(2005)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]get; [System.Runtime.InteropServices.DispId(2005)][param: System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]set; }
}
