// Stand-in for PowerPoint presentations (Presentation, Slides, Slide, Shapes, Shape, AnimationSettings, TimeLine,
// Sequence, Effect, Timing, SlideShowTransition, PageSetup of the PowerPoint PIA) and for Office's custom document
// properties (DocumentProperties/DocumentProperty of office.dll). A presentation lives in a small XML file of the
// stand-in's own:
//   <Presentation SlideWidth="720" SlideHeight="540">
//     <Slide Id="256" AdvanceOnTime="true" AdvanceTime="5">
//       <Shape Id="2" Name="Title 1" AlternativeText="Hello" [AdvanceMode="OnClick|OnTime"] [TextLevelEffect="None|AllLevels|FirstLevel..."] />
//       <Effect Shape="2" Trigger="OnPageClick|WithPrevious|AfterPrevious|OnShapeClick" Delay="0" Duration="0.5" Name="Fade" />
//     </Slide>
//     <Property Name="x" Type="String|Number|Boolean|Date|Float" Value="..." />
//   </Presentation>
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace Stubs.Office
{
    public class StubPresentation : Presentation
    {
        private static int s_nUntitled;
        private readonly StubApplication m_App;
        private int m_nNextSlideId = 256;

        internal StubPresentation(StubApplication app, string path)
        {
            m_App = app;
            FullName = path;
            Name = path == null ? "Presentation" + (++s_nUntitled) : System.IO.Path.GetFileName(path);
            SlideList = new List<StubSlide>();
            Properties = new StubDocumentProperties();
            PageSetup = new StubPageSetup { SlideWidth = 720, SlideHeight = 540 };
            Saved = MsoTriState.msoTrue;
        }

        public StubApplication Application => m_App;
        public string FullName { get; private set; }
        public string Name { get; private set; }
        public List<StubSlide> SlideList { get; }
        public StubDocumentProperties Properties { get; }
        public StubPageSetup PageSetup { get; }
        Microsoft.Office.Interop.PowerPoint.PageSetup Presentation.PageSetup => PageSetup;
        public object CustomDocumentProperties => Properties;
        public Slides Slides => new StubSlides(this);

        private bool m_bSaved;
        public MsoTriState Saved
        {
            get { return m_bSaved ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
            set { m_bSaved = value == MsoTriState.msoTrue || value == MsoTriState.msoCTrue; }
        }

        public StubSlide AddSlide(int nId = 0)
        {
            StubSlide slide = new StubSlide(this, nId != 0 ? nId : m_nNextSlideId);
            m_nNextSlideId = Math.Max(m_nNextSlideId, slide.SlideID + 1);
            SlideList.Add(slide);
            Saved = MsoTriState.msoFalse;
            return slide;
        }

        // A never-saved presentation is saved under its name in the current folder, as PowerPoint's Save does.
        public void Save()
        {
            if (FullName == null)
            {
                FullName = System.IO.Path.GetFullPath(Name + ".ppt");
                Name = System.IO.Path.GetFileName(FullName);
            }
            Write(FullName);
            Saved = MsoTriState.msoTrue;
        }

        // Writes a copy; the presentation keeps its own file and Saved state. A name without extension gets ".ppt".
        public void SaveCopyAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            // FileFormat and EmbedTrueTypeFonts are ignored, so the copy is always this stub's own
            // XML, whereas PowerPoint writes the file format that is asked for.
            string strPath = LocalPath(FileName);
            if (System.IO.Path.GetExtension(strPath) == "")
                strPath += ".ppt";
            Write(strPath);
        }

        // Paths come in Windows form from the add-ins.
        internal static string LocalPath(string path)
        {
            return System.IO.Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
        }

        public static StubPresentation Load(StubApplication app, string path)
        {
            StubPresentation pres = new StubPresentation(app, System.IO.Path.GetFullPath(LocalPath(path)));
            XElement root = XDocument.Load(pres.FullName).Root;
            pres.PageSetup.SlideWidth = Float(root, "SlideWidth", 720);
            pres.PageSetup.SlideHeight = Float(root, "SlideHeight", 540);
            foreach (XElement xs in root.Elements("Slide"))
            {
                StubSlide slide = pres.AddSlide((int?)xs.Attribute("Id") ?? 0);
                slide.SlideShowTransition.AdvanceOnTime = (bool?)xs.Attribute("AdvanceOnTime") == true ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                slide.SlideShowTransition.AdvanceTime = Float(xs, "AdvanceTime", 0);
                foreach (XElement xh in xs.Elements("Shape"))
                {
                    StubShape shape = slide.AddShape((string)xh.Attribute("Name"), (string)xh.Attribute("AlternativeText"), (int?)xh.Attribute("Id") ?? 0);
                    if (xh.Attribute("AdvanceMode") != null)
                        shape.AnimationSettings.ExplicitAdvanceMode = (PpAdvanceMode)Enum.Parse(typeof(PpAdvanceMode), "ppAdvance" + (string)xh.Attribute("AdvanceMode"));
                    if (xh.Attribute("TextLevelEffect") != null)
                        shape.AnimationSettings.TextLevelEffect = (PpTextLevelEffect)Enum.Parse(typeof(PpTextLevelEffect), "ppAnimateBy" + (string)xh.Attribute("TextLevelEffect"));
                }
                foreach (XElement xe in xs.Elements("Effect"))
                {
                    StubShape shape = slide.ShapeList.First(s => s.Id == (int)xe.Attribute("Shape"));
                    slide.AddEffect(shape, (MsoAnimTriggerType)Enum.Parse(typeof(MsoAnimTriggerType), "msoAnimTrigger" + ((string)xe.Attribute("Trigger") ?? "OnPageClick")),
                        Float(xe, "Delay", 0), Float(xe, "Duration", 0.5f), (string)xe.Attribute("Name"));
                }
            }
            foreach (XElement xp in root.Elements("Property"))
            {
                MsoDocProperties type = (MsoDocProperties)Enum.Parse(typeof(MsoDocProperties), "msoPropertyType" + ((string)xp.Attribute("Type") ?? "String"));
                pres.Properties.Add((string)xp.Attribute("Name"), false, type, StubDocumentProperty.Parse(type, (string)xp.Attribute("Value")), null);
            }
            pres.Saved = MsoTriState.msoTrue;
            return pres;
        }

        private static float Float(XElement x, string name, float def)
        {
            XAttribute a = x.Attribute(name);
            return a == null ? def : float.Parse(a.Value, CultureInfo.InvariantCulture);
        }

        private void Write(string path)
        {
            XElement root = new XElement("Presentation",
                new XAttribute("SlideWidth", PageSetup.SlideWidth), new XAttribute("SlideHeight", PageSetup.SlideHeight),
                SlideList.Select(s => new XElement("Slide", new XAttribute("Id", s.SlideID),
                    new XAttribute("AdvanceOnTime", s.SlideShowTransition.AdvanceOnTime == MsoTriState.msoTrue),
                    new XAttribute("AdvanceTime", s.SlideShowTransition.AdvanceTime),
                    s.ShapeList.Select(h => new XElement("Shape", new XAttribute("Id", h.Id), new XAttribute("Name", h.Name),
                        h.AlternativeText == null ? null : new XAttribute("AlternativeText", h.AlternativeText),
                        h.AnimationSettings.ExplicitAdvanceMode == null ? null : new XAttribute("AdvanceMode", h.AnimationSettings.ExplicitAdvanceMode.ToString().Substring("ppAdvance".Length)),
                        new XAttribute("TextLevelEffect", h.AnimationSettings.TextLevelEffect.ToString().Substring("ppAnimateBy".Length)))),
                    s.TimeLine.MainSequence.EffectList.Select(e => new XElement("Effect", new XAttribute("Shape", e.Shape.Id),
                        new XAttribute("Trigger", e.Timing.TriggerType.ToString().Substring("msoAnimTrigger".Length)),
                        new XAttribute("Delay", e.Timing.TriggerDelayTime), new XAttribute("Duration", e.Timing.Duration),
                        new XAttribute("Name", e.DisplayName))))),
                Properties.List.Select(p => new XElement("Property", new XAttribute("Name", p.Name),
                    new XAttribute("Type", p.Type.ToString().Substring("msoPropertyType".Length)), new XAttribute("Value", StubDocumentProperty.Format(p.Value)))));
            new XDocument(root).Save(path);
        }
    }

    public class StubSlides : Slides
    {
        private readonly StubPresentation m_Pres;

        internal StubSlides(StubPresentation pres)
        {
            m_Pres = pres;
        }

        public int Count => m_Pres.SlideList.Count;

        /// <summary>
        /// This indexer takes only a 1-based number, whereas PowerPoint's Slides.Item also accepts
        /// a slide's name.
        /// </summary>
        public Slide this[int Index]
        {
            get
            {
                if (Index < 1 || Index > Count)
                    throw new ArgumentException("Slides.Item : Integer out of range. " + Index + " is not in the valid range of 1 to " + Count + ".");
                return m_Pres.SlideList[Index - 1];
            }
        }

        public Slide FindBySlideID(int SlideID)
        {
            StubSlide slide = m_Pres.SlideList.FirstOrDefault(s => s.SlideID == SlideID);
            if (slide == null)
                throw new ArgumentException("Slides.FindBySlideID : Invalid request.  The specified slide ID " + SlideID + " was not found.");
            return slide;
        }

        public IEnumerator GetEnumerator()
        {
            return m_Pres.SlideList.ToList().GetEnumerator();
        }
    }

    public class StubSlide : Slide
    {
        private int m_nNextShapeId = 2;

        internal StubSlide(StubPresentation pres, int nId)
        {
            Presentation = pres;
            SlideID = nId;
            ShapeList = new List<StubShape>();
            TimeLine = new StubTimeLine();
            SlideShowTransition = new StubSlideShowTransition();
        }

        public StubPresentation Presentation { get; }
        public int SlideID { get; }
        public int SlideIndex => Presentation.SlideList.IndexOf(this) + 1;
        public List<StubShape> ShapeList { get; }
        public Shapes Shapes => new StubShapes(ShapeList);
        public StubTimeLine TimeLine { get; }
        Microsoft.Office.Interop.PowerPoint.TimeLine _Slide.TimeLine => TimeLine;
        public StubSlideShowTransition SlideShowTransition { get; }
        Microsoft.Office.Interop.PowerPoint.SlideShowTransition _Slide.SlideShowTransition => SlideShowTransition;
        public Microsoft.Office.Interop.PowerPoint.Application Application => Presentation.Application;

        // Makes this the only selected slide and raises SlideSelectionChanged.
        public void Select()
        {
            Presentation.Application.Window.Selection.SetSlides(new[] { this });
            Presentation.Application.RaiseSlideSelectionChanged();
        }

        public StubShape AddShape(string name, string alternativeText = null, int nId = 0)
        {
            StubShape shape = new StubShape(this, nId != 0 ? nId : m_nNextShapeId, name, alternativeText);
            m_nNextShapeId = Math.Max(m_nNextShapeId, shape.Id + 1);
            ShapeList.Add(shape);
            Presentation.Saved = MsoTriState.msoFalse;
            return shape;
        }

        public StubEffect AddEffect(StubShape shape, MsoAnimTriggerType trigger, float delay = 0, float duration = 0.5f, string displayName = null)
        {
            StubEffect effect = new StubEffect(shape, new StubTiming(trigger, delay, duration), displayName ?? shape.Name);
            TimeLine.MainSequence.EffectList.Add(effect);
            Presentation.Saved = MsoTriState.msoFalse;
            return effect;
        }
    }

    public class StubShapes : Shapes
    {
        private readonly List<StubShape> m_List;

        internal StubShapes(List<StubShape> list)
        {
            m_List = list;
        }

        public int Count => m_List.Count;

        public IEnumerator GetEnumerator()
        {
            return m_List.ToList().GetEnumerator();
        }
    }

    // One object per shape for the whole session, so that object identity (and GetHashCode) stays the same.
    public class StubShape : Shape
    {
        internal StubShape(StubSlide slide, int nId, string name, string alternativeText)
        {
            Slide = slide;
            Id = nId;
            Name = name ?? "Shape " + nId;
            AlternativeText = alternativeText;
            AnimationSettings = new StubAnimationSettings(this);
        }

        public StubSlide Slide { get; }
        public int Id { get; }
        public string Name { get; }
        public string AlternativeText { get; }
        public StubAnimationSettings AnimationSettings { get; }
        Microsoft.Office.Interop.PowerPoint.AnimationSettings Shape.AnimationSettings => AnimationSettings;

        public void Select(MsoTriState Replace = MsoTriState.msoTrue)
        {
            Slide.Presentation.Application.Window.Selection.SelectShape(this, Replace != MsoTriState.msoFalse);
        }
    }

    // Without an explicit AdvanceMode, the shape's first main-sequence effect decides: on page click -> ppAdvanceOnClick,
    // any other trigger or no effect -> ppAdvanceOnTime.
    public class StubAnimationSettings : AnimationSettings
    {
        private readonly StubShape m_Shape;

        internal StubAnimationSettings(StubShape shape)
        {
            m_Shape = shape;
        }

        public PpAdvanceMode? ExplicitAdvanceMode { get; set; }
        public PpTextLevelEffect TextLevelEffect { get; set; } = PpTextLevelEffect.ppAnimateByNone;

        public PpAdvanceMode AdvanceMode
        {
            get
            {
                if (ExplicitAdvanceMode != null)
                    return ExplicitAdvanceMode.Value;
                StubEffect first = m_Shape.Slide.TimeLine.MainSequence.EffectList.FirstOrDefault(e => e.Shape == m_Shape);
                return first != null && first.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerOnPageClick
                    ? PpAdvanceMode.ppAdvanceOnClick : PpAdvanceMode.ppAdvanceOnTime;
            }
        }
    }

    public class StubTimeLine : TimeLine
    {
        public StubSequence MainSequence { get; } = new StubSequence();
        Sequence TimeLine.MainSequence => MainSequence;
    }

    public class StubSequence : Sequence
    {
        public List<StubEffect> EffectList { get; } = new List<StubEffect>();

        public int Count => EffectList.Count;

        public Effect this[int Index]
        {
            get
            {
                if (Index < 1 || Index > Count)
                    throw new ArgumentException("Sequence.Item : Integer out of range. " + Index + " is not in the valid range of 1 to " + Count + ".");
                return EffectList[Index - 1];
            }
        }

        public IEnumerator GetEnumerator()
        {
            return EffectList.ToList().GetEnumerator();
        }
    }

    public class StubEffect : Effect
    {
        internal StubEffect(StubShape shape, StubTiming timing, string displayName)
        {
            Shape = shape;
            Timing = timing;
            DisplayName = displayName;
        }

        public StubShape Shape { get; }
        Microsoft.Office.Interop.PowerPoint.Shape Effect.Shape => Shape;
        public StubTiming Timing { get; }
        Microsoft.Office.Interop.PowerPoint.Timing Effect.Timing => Timing;
        public string DisplayName { get; }
    }

    public class StubTiming : Timing
    {
        internal StubTiming(MsoAnimTriggerType trigger, float delay, float duration)
        {
            TriggerType = trigger;
            TriggerDelayTime = delay;
            Duration = duration;
        }

        public MsoAnimTriggerType TriggerType { get; set; }
        public float Duration { get; set; }
        public float TriggerDelayTime { get; set; }
    }

    public class StubSlideShowTransition : SlideShowTransition
    {
        public MsoTriState AdvanceOnTime { get; set; } = MsoTriState.msoFalse;
        public float AdvanceTime { get; set; }
    }

    public class StubPageSetup : Microsoft.Office.Interop.PowerPoint.PageSetup
    {
        public float SlideWidth { get; set; }
        public float SlideHeight { get; set; }
    }

    // Custom document properties. Names are matched without regard to case, as Office does.
    public class StubDocumentProperties : DocumentProperties
    {
        internal List<StubDocumentProperty> List { get; } = new List<StubDocumentProperty>();

        public int Count => List.Count;

        // By name (a missing one throws ArgumentException, as the COM call fails with E_INVALIDARG) or by 1-based index.
        public DocumentProperty this[object Index]
        {
            get
            {
                StubDocumentProperty prop = Index is string name
                    ? List.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
                    : List.ElementAtOrDefault(Convert.ToInt32(Index) - 1);
                if (prop == null)
                    throw new ArgumentException("Value does not fall within the expected range.");
                return prop;
            }
        }

        public DocumentProperty Add(string Name, bool LinkToContent, [Optional] object Type, [Optional] object Value, [Optional] object LinkSource)
        {
            if (string.IsNullOrEmpty(Name) || List.Any(p => string.Equals(p.Name, Name, StringComparison.OrdinalIgnoreCase)))
                throw new ArgumentException("Value does not fall within the expected range.");
            // LinkToContent and LinkSource are ignored, so a property is never linked to content,
            // whereas Office links it to LinkSource when LinkToContent is true.
            MsoDocProperties type = (MsoDocProperties)Convert.ToInt32(Type);
            StubDocumentProperty prop = new StubDocumentProperty(this, Name, type);
            prop.Value = Value;
            List.Add(prop);
            return prop;
        }

        // Enumerates by index over the live list, as Office does: a property deleted inside the foreach moves the next
        // one onto its index, and that one is skipped.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < List.Count; i++)
                yield return List[i];
        }
    }

    public class StubDocumentProperty : DocumentProperty
    {
        private readonly StubDocumentProperties m_Owner;
        private object m_Value;

        internal StubDocumentProperty(StubDocumentProperties owner, string name, MsoDocProperties type)
        {
            m_Owner = owner;
            Name = name;
            Type = type;
        }

        public string Name { get; }
        public MsoDocProperties Type { get; }

        // Stored as the property's type: Number -> int, Float -> double, Boolean -> bool, Date -> DateTime, String -> string.
        public object Value
        {
            get { return m_Value; }
            set
            {
                switch (Type)
                {
                    case MsoDocProperties.msoPropertyTypeNumber: m_Value = Convert.ToInt32(value, CultureInfo.InvariantCulture); break;
                    case MsoDocProperties.msoPropertyTypeFloat: m_Value = Convert.ToDouble(value, CultureInfo.InvariantCulture); break;
                    case MsoDocProperties.msoPropertyTypeBoolean: m_Value = Convert.ToBoolean(value, CultureInfo.InvariantCulture); break;
                    case MsoDocProperties.msoPropertyTypeDate: m_Value = Convert.ToDateTime(value, CultureInfo.InvariantCulture); break;
                    default: m_Value = Convert.ToString(value, CultureInfo.InvariantCulture); break;
                }
            }
        }

        public void Delete()
        {
            m_Owner.List.Remove(this);
        }

        internal static object Parse(MsoDocProperties type, string text)
        {
            return type == MsoDocProperties.msoPropertyTypeDate ? (object)DateTime.Parse(text, CultureInfo.InvariantCulture) : text;
        }

        internal static string Format(object value)
        {
            return value is DateTime d ? d.ToString("o", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
