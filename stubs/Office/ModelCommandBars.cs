// Stand-in for Office command bars (CommandBars, CommandBar, CommandBarControls, CommandBarButton, CommandBarPopup,
// CommandBarComboBox of office.dll): the model the add-ins build their toolbars and menus in. CommandBarsView shows it
// in a window; PerformClick()/Choose() do what a user's click / choice does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Stubs.Office
{
    public class StubCommandBars : CommandBars
    {
        public StubCommandBars()
        {
            MenuBar = new StubCommandBar(this, "Menu Bar", MsoBarPosition.msoBarMenuBar) { Visible = true };
            Bars.Add(MenuBar);
        }

        public List<StubCommandBar> Bars { get; } = new List<StubCommandBar>();
        public StubCommandBar MenuBar { get; }
        public CommandBar ActiveMenuBar => MenuBar;

        // Raised on every change: structural (a bar or control added or deleted) or a control's property.
        public event Action<StubControl> Changed;

        internal void OnChanged(StubControl control)
        {
            Changed?.Invoke(control);
        }

        // By name (a missing one throws ArgumentException) or 1-based index.
        public CommandBar this[object Index]
        {
            get
            {
                StubCommandBar bar = Index is string name
                    ? Bars.FirstOrDefault(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase))
                    : Bars.ElementAtOrDefault(Convert.ToInt32(Index) - 1);
                if (bar == null)
                    throw new ArgumentException("Value does not fall within the expected range.");
                return bar;
            }
        }

        // New bars are hidden until Visible is set, as in Office. A name already in use throws.
        public CommandBar Add([Optional] object Name, [Optional] object Position, [Optional] object MenuBar, [Optional] object Temporary)
        {
            // MenuBar and Temporary are ignored here. In Office, MenuBar true makes the new bar
            // replace the active menu bar, and Temporary true deletes the bar when the application
            // closes.
            string strName = Name as string ?? "Custom " + Bars.Count;
            if (Bars.Any(b => string.Equals(b.Name, strName, StringComparison.OrdinalIgnoreCase)))
                throw new ArgumentException("Invalid procedure call or argument");
            MsoBarPosition position = Position is Missing || Position == null ? MsoBarPosition.msoBarTop : (MsoBarPosition)Convert.ToInt32(Position);
            StubCommandBar bar = new StubCommandBar(this, strName, position);
            Bars.Add(bar);
            OnChanged(null);
            return bar;
        }

        // Finds the first control (depth first through bars and popups) with that caption ('&' ignored) or Tag.
        public StubControl Find(string caption)
        {
            return Bars.SelectMany(b => b.ControlList.All())
                .FirstOrDefault(c => StubControl.Plain(c.Caption) == StubControl.Plain(caption) || (c.Tag != "" && c.Tag == caption));
        }

        // Clicks the first button with that caption (or Tag). Returns false (and runs nothing) when it is disabled or hidden.
        public bool ClickButton(string caption)
        {
            StubButton button = Find(caption) as StubButton;
            if (button == null)
                throw new ArgumentException("No command bar button with caption " + caption);
            return button.PerformClick();
        }

        public IEnumerator GetEnumerator()
        {
            return Bars.ToList().GetEnumerator();
        }
    }

    public class StubCommandBar : CommandBar
    {
        private bool m_bVisible;

        internal StubCommandBar(StubCommandBars owner, string name, MsoBarPosition position)
        {
            Owner = owner;
            Name = name;
            Position = position;
            ControlList = new StubControls(owner);
        }

        internal StubCommandBars Owner { get; }
        public string Name { get; }
        public MsoBarPosition Position { get; }
        public StubControls ControlList { get; }
        public CommandBarControls Controls => ControlList;

        public bool Visible
        {
            get { return m_bVisible; }
            set { if (m_bVisible != value) { m_bVisible = value; Owner.OnChanged(null); } }
        }

        public void Delete()
        {
            // Any bar, the menu bar included, is dropped from Bars here without a check. Office
            // raises an error when a built-in bar is deleted.
            Owner.Bars.Remove(this);
            Owner.OnChanged(null);
        }
    }

    public class StubControls : CommandBarControls
    {
        private readonly StubCommandBars m_Owner;

        internal StubControls(StubCommandBars owner)
        {
            m_Owner = owner;
        }

        public List<StubControl> List { get; } = new List<StubControl>();
        public int Count => List.Count;

        // By caption or 1-based index; a missing one throws ArgumentException.
        public CommandBarControl this[object Index]
        {
            get
            {
                StubControl control = Index is string caption
                    ? List.FirstOrDefault(c => StubControl.Plain(c.Caption) == StubControl.Plain(caption))
                    : List.ElementAtOrDefault(Convert.ToInt32(Index) - 1);
                if (control == null)
                    throw new ArgumentException("Value does not fall within the expected range.");
                return control;
            }
        }

        // Type defaults to a button; Before is the 1-based position to insert at. Id, Parameter and Temporary are kept
        // by nothing (the stand-in has no built-in controls and keeps no bars between sessions).
        public CommandBarControl Add([Optional] object Type, [Optional] object Id, [Optional] object Parameter, [Optional] object Before, [Optional] object Temporary)
        {
            MsoControlType type = Type is Missing || Type == null ? MsoControlType.msoControlButton : (MsoControlType)Convert.ToInt32(Type);
            StubControl control;
            switch (type)
            {
                case MsoControlType.msoControlButton: control = new StubButton(m_Owner, this); break;
                case MsoControlType.msoControlPopup: control = new StubPopup(m_Owner, this); break;
                case MsoControlType.msoControlComboBox:
                case MsoControlType.msoControlDropdown:
                case MsoControlType.msoControlEdit: control = new StubComboBox(m_Owner, this, type); break;
                default: throw new ArgumentException("Invalid procedure call or argument");
            }
            int nBefore = Before is Missing || Before == null ? List.Count + 1 : Convert.ToInt32(Before);
            List.Insert(Math.Max(0, Math.Min(nBefore - 1, List.Count)), control);
            m_Owner.OnChanged(null);
            return control;
        }

        internal IEnumerable<StubControl> All()
        {
            foreach (StubControl control in List)
            {
                yield return control;
                if (control is StubPopup popup)
                    foreach (StubControl inner in popup.ControlList.All())
                        yield return inner;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return List.ToList().GetEnumerator();
        }
    }

    public abstract class StubControl : CommandBarControl
    {
        private string m_strCaption = "";
        private bool m_bVisible = true;
        private bool m_bEnabled = true;
        private bool m_bBeginGroup;
        private string m_strTooltipText = "";

        internal StubControl(StubCommandBars owner, StubControls parent, MsoControlType type)
        {
            Owner = owner;
            Parent = parent;
            Type = type;
        }

        internal StubCommandBars Owner { get; }
        internal StubControls Parent { get; }
        public MsoControlType Type { get; }
        public string Tag { get; set; } = "";

        public string Caption { get => m_strCaption; set => Set(ref m_strCaption, value ?? ""); }
        public bool Visible { get => m_bVisible; set => Set(ref m_bVisible, value); }
        public bool Enabled { get => m_bEnabled; set => Set(ref m_bEnabled, value); }
        public bool BeginGroup { get => m_bBeginGroup; set => Set(ref m_bBeginGroup, value); }
        public string TooltipText { get => m_strTooltipText; set => Set(ref m_strTooltipText, value ?? ""); }

        protected void Set<T>(ref T field, T value)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                Owner.OnChanged(this);
            }
        }

        public void Delete([Optional] object Temporary)
        {
            Parent.List.Remove(this);
            Owner.OnChanged(null);
        }

        internal static string Plain(string caption)
        {
            return (caption ?? "").Replace("&", "");
        }
    }

    public class StubButton : StubControl, CommandBarButton
    {
        private MsoButtonStyle m_Style = MsoButtonStyle.msoButtonAutomatic;
        private stdole.IPictureDisp m_Picture;

        internal StubButton(StubCommandBars owner, StubControls parent) : base(owner, parent, MsoControlType.msoControlButton)
        {
        }

        public MsoButtonStyle Style { get => m_Style; set => Set(ref m_Style, value); }
        /// <summary>
        /// FaceId is kept, but nothing draws it. In Office it picks the built-in icon shown on the
        /// button.
        /// </summary>
        public int FaceId { get; set; }
        public stdole.IPictureDisp Picture { get => m_Picture; set => Set(ref m_Picture, value); }
        /// <summary>
        /// Mask is stored, but the view builds the button image from Picture alone. In Office the
        /// mask marks which parts of Picture are transparent.
        /// </summary>
        public stdole.IPictureDisp Mask { get; set; }

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        // What a user's click does: runs the Click handlers unless the button is disabled or hidden.
        public bool PerformClick()
        {
            if (!Enabled || !Visible)
                return false;
            // CancelDefault is handed to each handler, but nothing reads it afterwards, since
            // these buttons have no built-in action. In Office, true skips the built-in control's
            // own action.
            bool bCancelDefault = false;
            foreach (_CommandBarButtonEvents_ClickEventHandler handler in StubApplication.Handlers(Click))
                StubApplication.Report(() => handler(this, ref bCancelDefault));
            return true;
        }
    }

    public class StubPopup : StubControl, CommandBarPopup
    {
        internal StubPopup(StubCommandBars owner, StubControls parent) : base(owner, parent, MsoControlType.msoControlPopup)
        {
            ControlList = new StubControls(owner);
        }

        public StubControls ControlList { get; }
        public CommandBarControls Controls => ControlList;
    }

    public class StubComboBox : StubControl, CommandBarComboBox
    {
        private int m_nListIndex;
        private string m_strText = "";
        private MsoComboStyle m_Style;

        internal StubComboBox(StubCommandBars owner, StubControls parent, MsoControlType type) : base(owner, parent, type)
        {
        }

        public List<string> Items { get; } = new List<string>();

        public void AddItem(string Text, [Optional] object Index)
        {
            int nIndex = Index is Missing || Index == null ? Items.Count + 1 : Convert.ToInt32(Index);
            Items.Insert(Math.Max(0, Math.Min(nIndex - 1, Items.Count)), Text);
            Owner.OnChanged(null);
        }

        // 1-based; 0 when nothing is chosen. Setting it does not raise Change (only a user's choice does).
        public int ListIndex
        {
            get { return m_nListIndex; }
            set
            {
                if (value < 0 || value > Items.Count)
                    throw new ArgumentException("Invalid procedure call or argument");
                m_strText = value == 0 ? "" : Items[value - 1];
                Set(ref m_nListIndex, value);
            }
        }

        public string Text
        {
            get { return m_strText; }
            set
            {
                int nIndex = Items.IndexOf(value) + 1;
                m_strText = value ?? "";
                Set(ref m_nListIndex, nIndex);
            }
        }

        public MsoComboStyle Style { get => m_Style; set => Set(ref m_Style, value); }

        public event _CommandBarComboBoxEvents_ChangeEventHandler Change;

        // What a user's choice of an item (1-based) does: sets ListIndex and raises Change. False when disabled or hidden.
        public bool Choose(int index)
        {
            if (!Enabled || !Visible)
                return false;
            ListIndex = index;
            foreach (_CommandBarComboBoxEvents_ChangeEventHandler handler in StubApplication.Handlers(Change))
                StubApplication.Report(() => handler(this));
            return true;
        }
    }
}
