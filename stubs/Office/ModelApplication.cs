// Stand-in for the PowerPoint application object (the Application coclass of the PowerPoint PIA): the working
// in-memory model the host program and the tests create. Events are raised as delegate events (EApplication_Event)
// and, for sinks given to IConnectionPointContainer/Advise, by calling the sink's [DispId] methods.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace Stubs.Office
{
    public class StubApplication : Microsoft.Office.Interop.PowerPoint.Application, IConnectionPointContainer
    {
        private readonly List<StubPresentation> m_Presentations = new List<StubPresentation>();
        private readonly StubConnectionPoint m_EventPoint;
        private StubPresentation m_Active;

        public StubApplication(string version)
        {
            Version = version;
            CommandBars = new StubCommandBars();
            Window = new StubWindow();
            m_EventPoint = new StubConnectionPoint(this, typeof(EApplication).GUID);
            Width = 800;
            Height = 600;
        }

        public string Version { get; }
        public StubCommandBars CommandBars { get; }
        Microsoft.Office.Core.CommandBars Microsoft.Office.Interop.PowerPoint.Application.CommandBars => CommandBars;
        public StubWindow Window { get; }
        public IReadOnlyList<StubPresentation> OpenPresentations => m_Presentations;
        public Presentations Presentations => new StubPresentations(m_Presentations);

        // Host window position and size in points.
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }

        public DocumentWindow ActiveWindow
        {
            get
            {
                if (m_Active == null)
                    throw new COMException("Application (unknown member) : Invalid request.  There is no currently active document window.", unchecked((int)0x80048240));
                // Every presentation shares this one window and its selection. PowerPoint gives
                // each open presentation its own document window.
                return Window;
            }
        }

        public Presentation ActivePresentation
        {
            get
            {
                if (m_Active == null)
                    throw new COMException("Application (unknown member) : Invalid request.  There is no active presentation.", unchecked((int)0x80048240));
                return m_Active;
            }
        }

        public StubPresentation Active => m_Active;

        // Opens a presentation file of the stand-in's XML format and makes it active.
        public StubPresentation Open(string path)
        {
            return Activate(StubPresentation.Load(this, path));
        }

        // A new, unsaved presentation with the given number of blank slides.
        public StubPresentation NewPresentation(int slides = 1)
        {
            StubPresentation pres = new StubPresentation(this, null);
            for (int i = 0; i < slides; i++)
                pres.AddSlide();
            pres.Saved = MsoTriState.msoTrue;
            return Activate(pres);
        }

        private StubPresentation Activate(StubPresentation pres)
        {
            m_Presentations.Add(pres);
            m_Active = pres;
            Window.Selection.Clear();
            return pres;
        }

        // File > Save: PresentationBeforeSave first; saves unless a handler cancelled. Returns whether it saved.
        public bool SavePresentation(StubPresentation pres)
        {
            bool bCancel = false;
            foreach (EApplication_PresentationBeforeSaveEventHandler handler in Handlers(PresentationBeforeSave))
                Report(() => handler(pres, ref bCancel));
            object[] args = { pres, bCancel };
            m_EventPoint.Fire(2018, args);
            if (bCancel || (bool)args[1])
                return false;
            pres.Save();
            return true;
        }

        // Closing a presentation: PresentationClose is raised while it is still open, then it is removed.
        public void ClosePresentation(StubPresentation pres)
        {
            RaisePresentationClose(pres);
            m_Presentations.Remove(pres);
            if (m_Active == pres)
            {
                m_Active = m_Presentations.LastOrDefault();
                Window.Selection.Clear();
            }
        }

        public void RaiseWindowActivate()
        {
            if (m_Active == null)
                return;
            foreach (EApplication_WindowActivateEventHandler handler in Handlers(WindowActivate))
                Report(() => handler(m_Active, Window));
            m_EventPoint.Fire(2009, m_Active, Window);
        }

        public void RaisePresentationClose(StubPresentation pres)
        {
            foreach (EApplication_PresentationCloseEventHandler handler in Handlers(PresentationClose))
                Report(() => handler(pres));
            m_EventPoint.Fire(2004, pres);
        }

        public void RaiseSlideSelectionChanged()
        {
            StubSlideRange range = Window.Selection.SlideRange;
            foreach (EApplication_SlideSelectionChangedEventHandler handler in Handlers(SlideSelectionChanged))
                Report(() => handler(range));
            m_EventPoint.Fire(2016, range);
        }

        // Selects slides of the active presentation by index (1-based), as clicking them in the slide list does,
        // and raises SlideSelectionChanged. No index clears the selection.
        public void SelectSlides(params int[] indexes)
        {
            Window.Selection.SetSlides(indexes.Select(i => m_Active.SlideList[i - 1]));
            RaiseSlideSelectionChanged();
        }

        public event EApplication_WindowActivateEventHandler WindowActivate;
        public event EApplication_PresentationCloseEventHandler PresentationClose;
        public event EApplication_PresentationBeforeSaveEventHandler PresentationBeforeSave;
        public event EApplication_SlideSelectionChangedEventHandler SlideSelectionChanged;

        internal static Delegate[] Handlers(Delegate d)
        {
            return d == null ? new Delegate[0] : d.GetInvocationList();
        }

        // PowerPoint goes on when an add-in's event handler fails; the stand-in reports it on stderr.
        internal static void Report(Action raise)
        {
            try
            {
                raise();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("PowerPoint stand-in: event handler failed: " + e);
            }
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            // This stub always throws. A COM connection point container returns an enumerator over
            // its connection points here.
            throw new NotImplementedException();
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid != m_EventPoint.Iid)
                throw new COMException("No such connection point", unchecked((int)0x80040200)); // CONNECT_E_NOCONNECTION
            ppCP = m_EventPoint;
        }
    }

    // A connection point that calls each advised sink's public method carrying the event's [DispId].
    internal class StubConnectionPoint : IConnectionPoint
    {
        private readonly IConnectionPointContainer m_Container;
        private readonly Dictionary<int, object> m_Sinks = new Dictionary<int, object>();
        private int m_nNextCookie = 1;

        public StubConnectionPoint(IConnectionPointContainer container, Guid iid)
        {
            m_Container = container;
            Iid = iid;
        }

        public Guid Iid { get; }

        public void Fire(int dispId, params object[] args)
        {
            foreach (object sink in m_Sinks.Values.ToList())
            {
                // Only public methods of the sink's own class that carry DispIdAttribute are
                // found, so a DispId declared only on an interface the sink implements is never
                // reached. PowerPoint calls the sink through IDispatch by DispId.
                MethodInfo method = sink.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m.GetCustomAttribute<DispIdAttribute>()?.Value == dispId);
                if (method != null)
                    StubApplication.Report(() =>
                    {
                        try { method.Invoke(sink, args); }
                        catch (TargetInvocationException e) { throw e.InnerException; }
                    });
            }
        }

        public void GetConnectionInterface(out Guid pIID)
        {
            pIID = Iid;
        }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
        {
            ppCPC = m_Container;
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            pdwCookie = m_nNextCookie++;
            m_Sinks[pdwCookie] = pUnkSink;
        }

        public void Unadvise(int dwCookie)
        {
            if (!m_Sinks.Remove(dwCookie))
                throw new COMException("Not connected", unchecked((int)0x80040200));
        }

        public void EnumConnections(out IEnumConnections ppEnum)
        {
            // This stub always throws. A COM connection point returns an enumerator over its
            // advised sinks and their cookies here.
            throw new NotImplementedException();
        }
    }

    public class StubPresentations : Presentations
    {
        private readonly List<StubPresentation> m_List;

        internal StubPresentations(List<StubPresentation> list)
        {
            m_List = list;
        }

        public int Count => m_List.Count;

        public IEnumerator GetEnumerator()
        {
            return m_List.ToList().GetEnumerator();
        }
    }

    public class StubWindow : DocumentWindow
    {
        public StubSelection Selection { get; } = new StubSelection();
        Microsoft.Office.Interop.PowerPoint.Selection DocumentWindow.Selection => Selection;
    }

    // The window's selection: selected slides (of the active presentation) and selected shapes (of one slide).
    public class StubSelection : Microsoft.Office.Interop.PowerPoint.Selection
    {
        private List<StubSlide> m_Slides = new List<StubSlide>();
        private List<StubShape> m_Shapes = new List<StubShape>();

        public PpSelectionType Type =>
            m_Shapes.Count > 0 ? PpSelectionType.ppSelectionShapes :
            m_Slides.Count > 0 ? PpSelectionType.ppSelectionSlides : PpSelectionType.ppSelectionNone;

        public StubSlideRange SlideRange => new StubSlideRange(m_Slides);
        Microsoft.Office.Interop.PowerPoint.SlideRange Microsoft.Office.Interop.PowerPoint.Selection.SlideRange => SlideRange;

        public ShapeRange ShapeRange
        {
            get
            {
                if (m_Shapes.Count == 0)
                    throw new COMException("Selection (unknown member) : Invalid request.  Nothing appropriate is currently selected.", unchecked((int)0x80048240));
                return new StubShapeRange(m_Shapes);
            }
        }

        public void Unselect()
        {
            if (m_Shapes.Count > 0)
                m_Shapes = new List<StubShape>();
            else
                m_Slides = new List<StubSlide>();
        }

        internal void Clear()
        {
            m_Slides = new List<StubSlide>();
            m_Shapes = new List<StubShape>();
        }

        internal void SetSlides(IEnumerable<StubSlide> slides)
        {
            m_Slides = slides.ToList();
            m_Shapes = new List<StubShape>();
        }

        internal void SelectShape(StubShape shape, bool bReplace)
        {
            if (bReplace || m_Slides.Count != 1 || m_Slides[0] != shape.Slide)
                m_Shapes = new List<StubShape>();
            m_Slides = new List<StubSlide> { shape.Slide };
            if (!m_Shapes.Contains(shape))
                m_Shapes.Add(shape);
        }
    }

    public class StubSlideRange : Microsoft.Office.Interop.PowerPoint.SlideRange
    {
        private readonly List<StubSlide> m_Slides;

        internal StubSlideRange(List<StubSlide> slides)
        {
            m_Slides = slides;
        }

        public int Count => m_Slides.Count;

        public Slide Item(object Index)
        {
            return this[Convert.ToInt32(Index)];
        }

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Slide this[int Index]
        {
            get
            {
                if (Index < 1 || Index > m_Slides.Count)
                    throw new ArgumentException("SlideRange.Item : Integer out of range. " + Index + " is not in the valid range of 1 to " + m_Slides.Count + ".");
                return m_Slides[Index - 1];
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_Slides.GetEnumerator();
        }
    }

    public class StubShapeRange : ShapeRange
    {
        private readonly List<StubShape> m_Shapes;

        internal StubShapeRange(List<StubShape> shapes)
        {
            m_Shapes = shapes;
        }

        public int Count => m_Shapes.Count;

        public Shape Item(object Index)
        {
            return this[Convert.ToInt32(Index)];
        }

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Shape this[int Index]
        {
            get
            {
                if (Index < 1 || Index > m_Shapes.Count)
                    throw new ArgumentException("ShapeRange.Item : Integer out of range. " + Index + " is not in the valid range of 1 to " + m_Shapes.Count + ".");
                return m_Shapes[Index - 1];
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_Shapes.GetEnumerator();
        }
    }
}
