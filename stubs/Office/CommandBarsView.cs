// Stand-in for the way PowerPoint shows Office command bars: the menu bar as a WinForms MenuStrip and every visible
// toolbar as a ToolStrip. Clicking an item runs the button's Click handlers, choosing a combo item raises Change.
// Button faces (FaceId) are not available here: buttons show their caption (and Picture when it can be converted).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Stubs.Office
{
    public class CommandBarsView
    {
        private readonly StubCommandBars m_Bars;
        private readonly Form m_Form;
        private readonly ToolStripItem[] m_HostMenus;
        private readonly Dictionary<StubControl, ToolStripItem> m_Items = new Dictionary<StubControl, ToolStripItem>();
        private bool m_bRebuildPending;
        private bool m_bUpdating;

        public CommandBarsView(StubCommandBars bars, Form form, params ToolStripItem[] hostMenus)
        {
            m_Bars = bars;
            m_Form = form;
            m_HostMenus = hostMenus;
            MenuStrip = new MenuStrip { Dock = DockStyle.Top };
            ToolBars = new Panel { Dock = DockStyle.Top, Height = 0 };
            ToolBars.SizeChanged += (s, e) => LayoutBars();
            form.Controls.Add(ToolBars);
            form.Controls.Add(MenuStrip);
            form.MainMenuStrip = MenuStrip;
            bars.Changed += OnChanged;
            Rebuild();
        }

        public MenuStrip MenuStrip { get; }
        // The tool bars, one row each, in the order the bars were added.
        public Panel ToolBars { get; }

        private void OnChanged(StubControl control)
        {
            if (m_Form.IsDisposed || m_Form.Disposing)
                return;
            if (m_Form.IsHandleCreated && m_Form.InvokeRequired)
            {
                m_Form.BeginInvoke(new Action<StubControl>(OnChanged), control);
                return;
            }
            ToolStripItem item;
            if (control != null && control.Visible && m_Items.TryGetValue(control, out item) && item.Available)
            {
                Update(control, item);
                return;
            }
            if (m_bRebuildPending)
                return;
            m_bRebuildPending = true;
            if (m_Form.IsHandleCreated)
                m_Form.BeginInvoke(new Action(Rebuild));
            else
                Rebuild();
        }

        private void Rebuild()
        {
            m_bRebuildPending = false;
            if (m_Form.IsDisposed)
                return;
            m_Items.Clear();
            MenuStrip.Items.Clear();
            MenuStrip.Items.AddRange(m_HostMenus);
            AddItems(MenuStrip.Items, m_Bars.MenuBar.ControlList, true);
            foreach (ToolStrip old in ToolBars.Controls.OfType<ToolStrip>().ToList())
            {
                ToolBars.Controls.Remove(old);
                old.Dispose();
            }
            // Every visible bar other than the menu bar becomes a row at the top, whatever its
            // Position. Office docks msoBarLeft, msoBarRight and msoBarBottom bars on those sides
            // and lets msoBarFloating bars float.
            foreach (StubCommandBar bar in m_Bars.Bars.Where(b => b != m_Bars.MenuBar && b.Visible))
            {
                // Placed by LayoutBars (Mono overlaps docked strips in a panel) and wrapped (Mono shows no overflow).
                ToolStrip strip = new ToolStrip { Text = bar.Name, Name = bar.Name, Dock = DockStyle.None, AutoSize = false, LayoutStyle = ToolStripLayoutStyle.Flow };
                AddItems(strip.Items, bar.ControlList, false);
                ToolBars.Controls.Add(strip);
            }
            LayoutBars();
        }

        // One row per bar, each as high as its wrapped items need at the panel's width.
        private void LayoutBars()
        {
            int nHeight = 0;
            int nWidth = ToolBars.ClientSize.Width;
            foreach (ToolStrip strip in ToolBars.Controls.OfType<ToolStrip>())
            {
                strip.SetBounds(0, nHeight, nWidth, strip.GetPreferredSize(new Size(nWidth, 0)).Height);
                nHeight += strip.Height;
            }
            ToolBars.Height = nHeight;
        }

        private void AddItems(ToolStripItemCollection items, StubControls controls, bool bMenu)
        {
            foreach (StubControl control in controls.List.Where(c => c.Visible))
            {
                if (control.BeginGroup && items.Count > 0)
                    items.Add(new ToolStripSeparator());
                ToolStripItem item;
                if (control is StubButton button)
                {
                    item = bMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
                    item.Image = ToImage(button.Picture);
                    item.DisplayStyle = item.Image != null && button.Style == MsoButtonStyle.msoButtonIcon ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
                    item.Click += (s, e) => button.PerformClick();
                }
                else if (control is StubPopup popup)
                {
                    ToolStripDropDownItem drop = bMenu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton();
                    AddItems(drop.DropDownItems, popup.ControlList, true);
                    item = drop;
                }
                else
                {
                    StubComboBox combo = (StubComboBox)control;
                    if (combo.Style == MsoComboStyle.msoComboLabel)
                        items.Add(new ToolStripLabel(combo.Caption));
                    ToolStripComboBox box = new ToolStripComboBox();
                    // An msoControlEdit control gets an editable list box here, and only picking a
                    // list entry calls Choose. In Office an edit control is a plain text box, and
                    // text a user types and confirms in it, or in a combo box, also raises Change.
                    box.DropDownStyle = combo.Type == MsoControlType.msoControlDropdown ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
                    box.Items.AddRange(combo.Items.ToArray());
                    box.SelectedIndexChanged += (s, e) =>
                    {
                        if (!m_bUpdating)
                            combo.Choose(box.SelectedIndex + 1);
                    };
                    item = box;
                }
                m_Items[control] = item;
                Update(control, item);
                items.Add(item);
            }
        }

        private void Update(StubControl control, ToolStripItem item)
        {
            m_bUpdating = true;
            try
            {
                if (!(item is ToolStripComboBox))
                    item.Text = control.Caption;
                item.ToolTipText = control.TooltipText != "" ? control.TooltipText : control.Caption.Replace("&", "");
                item.Enabled = control.Enabled;
                if (control is StubComboBox combo && item is ToolStripComboBox box)
                {
                    box.SelectedIndex = combo.ListIndex - 1;
                    if (combo.ListIndex == 0 && box.DropDownStyle != ComboBoxStyle.DropDownList)
                        box.Text = combo.Text;
                }
            }
            finally
            {
                m_bUpdating = false;
            }
        }

        // stdole picture to image through AxHost; Mono may not support it, and then the caption alone is shown.
        private static Image ToImage(stdole.IPictureDisp picture)
        {
            if (picture == null)
                return null;
            try
            {
                return PictureHost.ToImage(picture);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private class PictureHost : AxHost
        {
            private PictureHost() : base("00000000-0000-0000-0000-000000000000")
            {
            }

            public static Image ToImage(object picture)
            {
                return GetPictureFromIPicture(picture);
            }
        }
    }
}
