// Stand-in for PowerPoint's main window: the add-ins' command bars, the slide list of the active presentation,
// File > Save and File > Close. Selecting slides raises SlideSelectionChanged, activating the window raises
// WindowActivate, closing a presentation raises PresentationClose, closing the window also disconnects the add-ins.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Stubs.Office;

namespace Stubs.Host
{
    public class HostForm : Form
    {
        private readonly StubApplication m_App;
        private readonly ListBox m_lbSlides;
        private bool m_bSyncing;
        private bool m_bAppActive;

        public HostForm(StubApplication app)
        {
            m_App = app;
            Width = 800;
            Height = 600;
            m_lbSlides = new ListBox { Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false };
            m_lbSlides.SelectedIndexChanged += lbSlides_SelectedIndexChanged;
            Controls.Add(m_lbSlides);

            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add(new ToolStripMenuItem("&Save", null, (s, e) => Save()) { ShortcutKeys = Keys.Control | Keys.S });
            file.DropDownItems.Add(new ToolStripMenuItem("&Close", null, (s, e) => { if (m_App.Active != null && ClosePresentation(m_App.Active)) ShowPresentation(); }));
            file.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, (s, e) => Close()));
            new CommandBarsView(app.CommandBars, this, file);

            app.SlideSelectionChanged += App_SlideSelectionChanged;
            Shown += (s, e) => { m_bAppActive = true; m_App.RaiseWindowActivate(); };
            Activated += HostForm_Activated;
            Deactivate += (s, e) =>
            {
                if (IsHandleCreated && !IsDisposed)
                    BeginInvoke(new Action(() => { if (Form.ActiveForm == null) m_bAppActive = false; }));
            };
            Move += (s, e) => Bounds_();
            Resize += (s, e) => Bounds_();
            FormClosing += HostForm_FormClosing;
            System.Windows.Forms.Application.Idle += Application_Idle;
            ShowPresentation();
        }

        public List<AddIn> AddIns { get; set; } = new List<AddIn>();

        private void ShowPresentation()
        {
            StubPresentation pres = m_App.Active;
            Text = "PowerPoint " + m_App.Version + " (stand-in)" + (pres != null ? " - " + pres.Name : "");
            m_bSyncing = true;
            m_lbSlides.Items.Clear();
            if (pres != null)
                foreach (StubSlide slide in pres.SlideList)
                    m_lbSlides.Items.Add("Slide " + slide.SlideIndex + "  (ID " + slide.SlideID + ", " + slide.ShapeList.Count + " shapes, "
                        + slide.TimeLine.MainSequence.Count + " effects)");
            m_bSyncing = false;
        }

        // Coming back from another program activates the window; returning from one of our own dialogs does not.
        private void HostForm_Activated(object sender, EventArgs e)
        {
            if (m_bAppActive)
                return;
            m_bAppActive = true;
            m_App.RaiseWindowActivate();
        }

        private void Bounds_()
        {
            // Pixels to points at 96 dpi.
            m_App.Left = Left * 0.75f;
            m_App.Top = Top * 0.75f;
            m_App.Width = Width * 0.75f;
            m_App.Height = Height * 0.75f;
        }

        private void lbSlides_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bSyncing || m_App.Active == null)
                return;
            m_bSyncing = true;
            m_App.SelectSlides(m_lbSlides.SelectedIndices.Cast<int>().Select(i => i + 1).ToArray());
            m_bSyncing = false;
        }

        // Selections made by the add-ins (Slide.Select) show in the list.
        private void App_SlideSelectionChanged(Microsoft.Office.Interop.PowerPoint.SlideRange range)
        {
            if (m_bSyncing)
                return;
            m_bSyncing = true;
            m_lbSlides.ClearSelected();
            foreach (Slide slide in range)
                m_lbSlides.SetSelected(slide.SlideIndex - 1, true);
            m_bSyncing = false;
        }

        private bool Save()
        {
            if (m_App.Active == null)
                return false;
            bool bSaved = m_App.SavePresentation(m_App.Active);
            ShowPresentation();
            return bSaved;
        }

        // Asks to save a changed presentation, then closes it; false when the user cancels or the save fails.
        private bool ClosePresentation(StubPresentation pres)
        {
            if (pres.Saved != MsoTriState.msoTrue)
            {
                DialogResult res = MessageBox.Show(this, "Do you want to save the changes you made to " + pres.Name + "?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (res == DialogResult.Cancel || (res == DialogResult.Yes && !m_App.SavePresentation(pres)))
                    return false;
            }
            m_App.ClosePresentation(pres);
            return true;
        }

        private void HostForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (StubPresentation pres in m_App.OpenPresentations.ToList())
            {
                if (!ClosePresentation(pres))
                {
                    e.Cancel = true;
                    return;
                }
            }
            System.Windows.Forms.Application.Idle -= Application_Idle;
            foreach (AddIn addIn in AddIns)
                addIn.Disconnect();
        }

        // Mono leaves the window disabled when an add-in's modal dialog ends itself with Hide() and no DialogResult;
        // as on Windows, it is usable again once no modal dialog is open.
        private void Application_Idle(object sender, EventArgs e)
        {
            if (!Enabled && !System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.Modal && f.Visible))
                Enabled = true;
        }
    }
}
