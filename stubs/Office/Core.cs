// Stand-in for Office's shared object model (Microsoft.Office.Core, office.dll): command bars,
// document properties and the enums the add-ins use. The working model is in Model*.cs.
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);
    public delegate void _CommandBarComboBoxEvents_ChangeEventHandler(CommandBarComboBox Ctrl);

    /// <summary>
    /// Only the members the add-ins use are declared here. The Office interfaces carry many more,
    /// such as FindControl on CommandBars and Execute on a control.
    /// </summary>
    public interface CommandBars : IEnumerable
    {
        CommandBar this[object Index] { get; }
        CommandBar ActiveMenuBar { get; }
        CommandBar Add([Optional] object Name, [Optional] object Position, [Optional] object MenuBar, [Optional] object Temporary);
    }

    public interface CommandBar
    {
        string Name { get; }
        bool Visible { get; set; }
        CommandBarControls Controls { get; }
        void Delete();
    }

    public interface CommandBarControls : IEnumerable
    {
        int Count { get; }
        CommandBarControl this[object Index] { get; }
        CommandBarControl Add([Optional] object Type, [Optional] object Id, [Optional] object Parameter, [Optional] object Before, [Optional] object Temporary);
    }

    public interface CommandBarControl
    {
        string Caption { get; set; }
        string Tag { get; set; }
        bool Visible { get; set; }
        bool Enabled { get; set; }
        bool BeginGroup { get; set; }
        string TooltipText { get; set; }
        MsoControlType Type { get; }
        void Delete([Optional] object Temporary);
    }

    public interface CommandBarButton : CommandBarControl
    {
        MsoButtonStyle Style { get; set; }
        int FaceId { get; set; }
        stdole.IPictureDisp Picture { get; set; }
        stdole.IPictureDisp Mask { get; set; }
        event _CommandBarButtonEvents_ClickEventHandler Click;
    }

    public interface CommandBarPopup : CommandBarControl
    {
        CommandBarControls Controls { get; }
    }

    public interface CommandBarComboBox : CommandBarControl
    {
        void AddItem(string Text, [Optional] object Index);
        int ListIndex { get; set; }
        string Text { get; set; }
        MsoComboStyle Style { get; set; }
        event _CommandBarComboBoxEvents_ChangeEventHandler Change;
    }

    public interface DocumentProperties : IEnumerable
    {
        int Count { get; }
        DocumentProperty this[object Index] { get; }
        DocumentProperty Add(string Name, bool LinkToContent, [Optional] object Type, [Optional] object Value, [Optional] object LinkSource);
    }

    public interface DocumentProperty
    {
        string Name { get; }
        object Value { get; set; }
        MsoDocProperties Type { get; }
        void Delete();
    }

    public enum MsoTriState
    {
        msoTriStateToggle = -3,
        msoTriStateMixed = -2,
        msoTrue = -1,
        msoFalse = 0,
        msoCTrue = 1
    }

    public enum MsoBarPosition
    {
        msoBarLeft = 0,
        msoBarTop = 1,
        msoBarRight = 2,
        msoBarBottom = 3,
        msoBarFloating = 4,
        msoBarPopup = 5,
        msoBarMenuBar = 6
    }

    public enum MsoControlType
    {
        msoControlCustom = 0,
        msoControlButton = 1,
        msoControlEdit = 2,
        msoControlDropdown = 3,
        msoControlComboBox = 4,
        msoControlPopup = 10
    }

    public enum MsoButtonStyle
    {
        msoButtonAutomatic = 0,
        msoButtonIcon = 1,
        msoButtonCaption = 2,
        msoButtonIconAndCaption = 3
    }

    public enum MsoComboStyle
    {
        msoComboNormal = 0,
        msoComboLabel = 1
    }

    public enum MsoDocProperties
    {
        msoPropertyTypeNumber = 1,
        msoPropertyTypeBoolean = 2,
        msoPropertyTypeDate = 3,
        msoPropertyTypeString = 4,
        msoPropertyTypeFloat = 5
    }
}
