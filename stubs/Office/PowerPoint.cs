// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint, the PIA):
// the interfaces, enums and event delegates the add-ins call. The working model is in Model*.cs.
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public delegate void EApplication_WindowActivateEventHandler(Presentation Pres, DocumentWindow Wn);
    public delegate void EApplication_PresentationCloseEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationBeforeSaveEventHandler(Presentation Pres, ref bool Cancel);
    public delegate void EApplication_SlideSelectionChangedEventHandler(SlideRange SldRange);

    // The application event interface; only its IID is used (IConnectionPointContainer.FindConnectionPoint).
    [Guid("914934C2-5A91-11CF-8700-00AA0060263B")]
    public interface EApplication
    {
    }

    public interface EApplication_Event
    {
        event EApplication_WindowActivateEventHandler WindowActivate;
        event EApplication_PresentationCloseEventHandler PresentationClose;
        event EApplication_PresentationBeforeSaveEventHandler PresentationBeforeSave;
        event EApplication_SlideSelectionChangedEventHandler SlideSelectionChanged;
    }

    /// <summary>
    /// Only the few members the add-ins use are declared here and on the interfaces below;
    /// PowerPoint's own interfaces have many more.
    /// </summary>
    public interface Application : EApplication_Event
    {
        string Version { get; }
        CommandBars CommandBars { get; }
        Presentations Presentations { get; }
        DocumentWindow ActiveWindow { get; }
        Presentation ActivePresentation { get; }
        float Left { get; }
        float Top { get; }
        float Width { get; }
        float Height { get; }
    }

    public interface Presentations : IEnumerable
    {
        int Count { get; }
    }

    public interface DocumentWindow
    {
        Selection Selection { get; }
    }

    public interface Selection
    {
        PpSelectionType Type { get; }
        SlideRange SlideRange { get; }
        ShapeRange ShapeRange { get; }
        void Unselect();
    }

    public interface SlideRange : IEnumerable
    {
        int Count { get; }
        Slide Item(object Index);
        [IndexerName("_Default")]
        Slide this[int Index] { get; }
    }

    public interface ShapeRange : IEnumerable
    {
        int Count { get; }
        Shape Item(object Index);
        [IndexerName("_Default")]
        Shape this[int Index] { get; }
    }

    public interface Presentation
    {
        object CustomDocumentProperties { get; }
        MsoTriState Saved { get; set; }
        Slides Slides { get; }
        string Name { get; }
        PageSetup PageSetup { get; }
        void Save();
        void SaveCopyAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed);
    }

    public interface Slides : IEnumerable
    {
        int Count { get; }
        Slide this[int Index] { get; }
        Slide FindBySlideID(int SlideID);
    }

    public interface _Slide
    {
        int SlideID { get; }
        int SlideIndex { get; }
        Shapes Shapes { get; }
        TimeLine TimeLine { get; }
        SlideShowTransition SlideShowTransition { get; }
        Application Application { get; }
        void Select();
    }

    public interface Slide : _Slide
    {
    }

    public interface Shapes : IEnumerable
    {
        int Count { get; }
    }

    public interface Shape
    {
        int Id { get; }
        string Name { get; }
        string AlternativeText { get; }
        AnimationSettings AnimationSettings { get; }
        void Select(MsoTriState Replace = MsoTriState.msoTrue);
    }

    public interface AnimationSettings
    {
        PpAdvanceMode AdvanceMode { get; }
        PpTextLevelEffect TextLevelEffect { get; }
    }

    public interface TimeLine
    {
        Sequence MainSequence { get; }
    }

    public interface Sequence : IEnumerable
    {
        int Count { get; }
        Effect this[int Index] { get; }
    }

    public interface Effect
    {
        Shape Shape { get; }
        Timing Timing { get; }
        string DisplayName { get; }
    }

    public interface Timing
    {
        /// <summary>
        /// These three Timing properties are read-only here, whereas PowerPoint's Timing lets them
        /// be set too.
        /// </summary>
        MsoAnimTriggerType TriggerType { get; }
        float Duration { get; }
        float TriggerDelayTime { get; }
    }

    public interface SlideShowTransition
    {
        MsoTriState AdvanceOnTime { get; }
        float AdvanceTime { get; }
    }

    public interface PageSetup
    {
        float SlideWidth { get; }
        float SlideHeight { get; }
    }

    // Referenced by the files in Microsoft.Office.Interop.PowerPoint/src only.
    public interface PPControl
    {
    }

    public interface Tags
    {
    }

    public enum PpSelectionType
    {
        ppSelectionNone = 0,
        ppSelectionSlides = 1,
        ppSelectionShapes = 2,
        ppSelectionText = 3
    }

    public enum PpAdvanceMode
    {
        ppAdvanceModeMixed = -2,
        ppAdvanceOnClick = 1,
        ppAdvanceOnTime = 2
    }

    public enum PpTextLevelEffect
    {
        ppAnimateLevelMixed = -2,
        // The code names this ppAnimateByNone (the PIA's ppAnimateLevelNone).
        ppAnimateByNone = 0,
        ppAnimateByFirstLevel = 1,
        ppAnimateBySecondLevel = 2,
        ppAnimateByThirdLevel = 3,
        ppAnimateByFourthLevel = 4,
        ppAnimateByFifthLevel = 5,
        ppAnimateByAllLevels = 16
    }

    /// <summary>
    /// Only two file types are declared here; PowerPoint's PpSaveAsFileType has many more formats.
    /// </summary>
    public enum PpSaveAsFileType
    {
        ppSaveAsPresentation = 1,
        ppSaveAsDefault = 11
    }

    public enum MsoAnimTriggerType
    {
        msoAnimTriggerMixed = -1,
        msoAnimTriggerNone = 0,
        msoAnimTriggerOnPageClick = 1,
        msoAnimTriggerWithPrevious = 2,
        msoAnimTriggerAfterPrevious = 3,
        msoAnimTriggerOnShapeClick = 4
    }
}
