/*
 * Shows and edits the sound effects stored for one PowerPoint slide in a WinForms tree. These are
 * an optional transition-to-slide sound and, per shape, the sounds tied to its animation effects,
 * all read and written through PPTAudioCustomData. SlideSelectionChanged and ShapeSelectionChanged
 * take the current slide and shape and rebuild or resync the tree with FillEffectsTree, while
 * picking a row selects its shape in PowerPoint. Each row's ImageIndex doubles as its kind, and
 * its Tag holds the Shape or CustomAnimationSound that the Add, Edit and Delete buttons act on.
 * The m_bNotChangeSel flag breaks the loop between tree selection and PowerPoint selection. A
 * one-second timer rebuilds the tree whenever CheckSlideAnumationData reports false for the slide.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

using PPAudio.Properties;
using System.IO;

namespace PPAudio
{
    /// <summary>
    /// The fixed Guid and ProgId give this user control a stable COM identity when it is
    /// registered.
    /// </summary>
    [Guid("C06A3C55-9ED1-325E-9AF2-0CF8200E2506")]
    [ProgId("PPAudio.ctrlEditSlideSoundEffects")]
    public class ctrlEditSlideSoundEffects : UserControl
    {
        private IContainer components;
        private GroupBox gbEffects;
        private ImageList ilIcons;
        private ToolTip toolTip1;
        private TreeView tvSoundEffects;
        private Label label1;
        private Button btnEditEffect;
        private Button btnAddEffect;
        private Button btnDeleteEffect;

        /// <summary>
        /// Slide whose effects are listed. A null value disables the group box through
        /// SlideSelectionChanged, and most handlers dereference it without a check.
        /// </summary>
        public Slide m_SelSlide;
        /// <summary>
        /// Currently selected shape. Delete, Edit and CustomAnimation_Click save under its Id
        /// rather than the row's Tag, so it must be the shape of the selected row.
        /// </summary>
        public Shape m_SelShape;

        /// <summary>
        /// Add permissions, reset and recomputed by isAddBtnEnabled on each timer tick and shape
        /// change, and read by btnAddEffect_Click to choose between the menu and a direct dialog.
        /// </summary>
        private bool m_bCanAddCustom;
        private bool m_bCanAddTransition;

        private Timer m_timerCheck;

        private bool m_bVisisble;
        /// <summary>
        /// Set around programmatic tree selection so tvSoundEffects_AfterSelect returns early.
        /// AfterSelect also sets it before selecting a shape in PowerPoint, so the next
        /// ShapeSelectionChanged call clears it and leaves the tree alone.
        /// </summary>
        private bool m_bNotChangeSel;

        #region Component Designer generated code

        /// <summary>
        /// Disposing components also disposes the image list, tooltip and check timer, since all
        /// three were created into that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The image list's key order fixes the ImageIndex values used as row
        /// kinds: 0 transition, 1 click effect, 2 timed effect, 3 and 4 multi-effect collapsed and
        /// expanded, 5 unset file, 6 file.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlEditSlideSoundEffects));
            this.gbEffects = new System.Windows.Forms.GroupBox();
            this.btnEditEffect = new System.Windows.Forms.Button();
            this.tvSoundEffects = new System.Windows.Forms.TreeView();
            this.ilIcons = new System.Windows.Forms.ImageList(this.components);
            this.btnAddEffect = new System.Windows.Forms.Button();
            this.btnDeleteEffect = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.gbEffects.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbEffects
            // 
            this.gbEffects.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbEffects.Controls.Add(this.btnEditEffect);
            this.gbEffects.Controls.Add(this.tvSoundEffects);
            this.gbEffects.Controls.Add(this.btnAddEffect);
            this.gbEffects.Controls.Add(this.btnDeleteEffect);
            this.gbEffects.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.gbEffects.Location = new System.Drawing.Point(4, 96);
            this.gbEffects.Name = "gbEffects";
            this.gbEffects.Size = new System.Drawing.Size(193, 270);
            this.gbEffects.TabIndex = 2;
            this.gbEffects.TabStop = false;
            this.gbEffects.Text = "SoundFX for slide";
            // 
            // btnEditEffect
            // 
            this.btnEditEffect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEditEffect.Image = global::PPAudio.Properties.Resources.Edit;
            this.btnEditEffect.Location = new System.Drawing.Point(39, 19);
            this.btnEditEffect.Name = "btnEditEffect";
            this.btnEditEffect.Size = new System.Drawing.Size(25, 25);
            this.btnEditEffect.TabIndex = 4;
            this.toolTip1.SetToolTip(this.btnEditEffect, "Edit SoundFX");
            this.btnEditEffect.UseVisualStyleBackColor = true;
            this.btnEditEffect.Click += new System.EventHandler(this.btnEditEffect_Click);
            // 
            // tvSoundEffects
            // 
            this.tvSoundEffects.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvSoundEffects.HideSelection = false;
            this.tvSoundEffects.ImageIndex = 0;
            this.tvSoundEffects.ImageList = this.ilIcons;
            this.tvSoundEffects.Location = new System.Drawing.Point(4, 50);
            this.tvSoundEffects.Name = "tvSoundEffects";
            this.tvSoundEffects.SelectedImageIndex = 0;
            this.tvSoundEffects.ShowLines = false;
            this.tvSoundEffects.ShowPlusMinus = false;
            this.tvSoundEffects.ShowRootLines = false;
            this.tvSoundEffects.Size = new System.Drawing.Size(184, 207);
            this.tvSoundEffects.TabIndex = 0;
            this.tvSoundEffects.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.tvSoundEffects_AfterCollapse);
            this.tvSoundEffects.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSoundEffects_AfterSelect);
            this.tvSoundEffects.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tvSoundEffects_AfterExpand);
            // 
            // ilIcons
            // 
            this.ilIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilIcons.ImageStream")));
            this.ilIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.ilIcons.Images.SetKeyName(0, "ToSlide.ico");
            this.ilIcons.Images.SetKeyName(1, "Mouse.ico");
            this.ilIcons.Images.SetKeyName(2, "Clock.ico");
            this.ilIcons.Images.SetKeyName(3, "Expand.ico");
            this.ilIcons.Images.SetKeyName(4, "Colapse.ico");
            this.ilIcons.Images.SetKeyName(5, "Delete_icon.ico");
            this.ilIcons.Images.SetKeyName(6, "SoundFile.ico");
            // 
            // btnAddEffect
            // 
            this.btnAddEffect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddEffect.Image = global::PPAudio.Properties.Resources.AddFile;
            this.btnAddEffect.Location = new System.Drawing.Point(8, 19);
            this.btnAddEffect.Name = "btnAddEffect";
            this.btnAddEffect.Size = new System.Drawing.Size(25, 25);
            this.btnAddEffect.TabIndex = 3;
            this.toolTip1.SetToolTip(this.btnAddEffect, "Add sound effect");
            this.btnAddEffect.UseVisualStyleBackColor = true;
            this.btnAddEffect.Click += new System.EventHandler(this.btnAddEffect_Click);
            // 
            // btnDeleteEffect
            // 
            this.btnDeleteEffect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteEffect.Image = global::PPAudio.Properties.Resources.RemoveFile;
            this.btnDeleteEffect.Location = new System.Drawing.Point(70, 19);
            this.btnDeleteEffect.Name = "btnDeleteEffect";
            this.btnDeleteEffect.Size = new System.Drawing.Size(25, 25);
            this.btnDeleteEffect.TabIndex = 5;
            this.toolTip1.SetToolTip(this.btnDeleteEffect, "Delete sound effect");
            this.btnDeleteEffect.UseVisualStyleBackColor = true;
            this.btnDeleteEffect.Click += new System.EventHandler(this.btnDeleteEffect_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label1.Location = new System.Drawing.Point(5, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(193, 84);
            this.label1.TabIndex = 1;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // ctrlEditSlideSoundEffects
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.gbEffects);
            this.Name = "ctrlEditSlideSoundEffects";
            this.Size = new System.Drawing.Size(201, 387);
            this.Load += new System.EventHandler(this.ctrlEditSlideSoundEffects_Load);
            this.gbEffects.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public ctrlEditSlideSoundEffects()
        {
            InitializeComponent();

            m_bCanAddCustom = false;
            m_bCanAddTransition = false;
            m_SelSlide = null;
            m_SelShape = null;

            // Created into components so Dispose frees it; it runs only between SetVisible(true)
            // and SetVisible(false).
            m_timerCheck = new Timer(components);
            m_timerCheck.Interval = 1000;
            m_timerCheck.Tick += new EventHandler(m_timerCheck_Tick);

            m_bNotChangeSel = false;
        }

        /// <summary>
        /// Rebuilds the tree from scratch, starting with an optional transition row (image 0, Tag
        /// null) and its file row, then one top-level row per shape with stored sounds. A shape
        /// with exactly one sound gets a timed or click row tagged with the Shape. Any other count
        /// gets a "Multiple effects" row whose effect and file rows are tagged with the
        /// CustomAnimationSound itself. m_SelSlide must be non-null.
        /// </summary>
        public void FillEffectsTree()
        {
            tvSoundEffects.Nodes.Clear();
            String strTransition = PPTAudioCustomData.GetTranstionToSlideData(m_SelSlide.SlideID);
            // An empty string means no transition sound is stored for the slide.
            if (strTransition != "")
            {
                TreeNode tvNodeTrunsition = tvSoundEffects.Nodes.Add("   Transition to slide");
                tvNodeTrunsition.SelectedImageIndex = tvNodeTrunsition.ImageIndex = 0;
                tvNodeTrunsition.Tag = null;
                TreeNode tvNodeTrunsitionFile = tvNodeTrunsition.Nodes.Add(Path.GetFileNameWithoutExtension(strTransition));
                tvNodeTrunsitionFile.SelectedImageIndex = tvNodeTrunsitionFile.ImageIndex = 6;
                tvNodeTrunsitionFile.Tag = null;

                tvNodeTrunsition.Expand();

                // The guard keeps AfterSelect from treating this programmatic selection as a user
                // pick and reselecting shapes in PowerPoint.
                m_bNotChangeSel = true;
                tvSoundEffects.SelectedNode = tvNodeTrunsition;
                m_bNotChangeSel = false;
            }
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shp in m_SelSlide.Shapes)
            {
                List<CustomAnimationSound> arrAnimations = PPTAudioCustomData.GetAnimationSoundData(m_SelSlide.SlideID, shp.Id);
                if (arrAnimations != null)
                {
                    // Any count other than one, including zero, takes the multi-effect layout
                    // below.
                    if (arrAnimations.Count == 1)
                    {
                        // A positive delay marks a timed effect, shown with the clock icon and an
                        // indented name. Otherwise the text leads with m_nMouse, so a value of 2
                        // gives "2 " followed by the effect name.
                        if (arrAnimations[0].m_nDelay > 0)
                        {
                            TreeNode tvNodeShape = tvSoundEffects.Nodes.Add("   " + PPTAudioCustomData.GetNameForEffect(m_SelSlide, shp.Id,arrAnimations[0].m_nPos));
                            tvNodeShape.SelectedImageIndex = tvNodeShape.ImageIndex = 2;
                            tvNodeShape.Tag = shp;
                            TreeNode tvNodeFile = tvNodeShape.Nodes.Add(Path.GetFileNameWithoutExtension(arrAnimations[0].m_strFile));
                            tvNodeFile.SelectedImageIndex = tvNodeFile.ImageIndex = 6;
                            tvNodeFile.Tag = shp;
                            tvNodeShape.Expand();
                        }
                        else
                        {
                            TreeNode tvNodeShape = tvSoundEffects.Nodes.Add(arrAnimations[0].m_nMouse.ToString() + " " + PPTAudioCustomData.GetNameForEffect(m_SelSlide, shp.Id,arrAnimations[0].m_nPos));
                            tvNodeShape.SelectedImageIndex = tvNodeShape.ImageIndex = 1;
                            // Each single click-triggered row is selected as it is added, so the
                            // last such row wins over the transition row.
                            m_bNotChangeSel = true;
                            tvSoundEffects.SelectedNode = tvNodeShape;
                            m_bNotChangeSel = false;
                            tvNodeShape.Tag = shp;
                            TreeNode tvNodeFile = tvNodeShape.Nodes.Add(Path.GetFileNameWithoutExtension(arrAnimations[0].m_strFile));
                            tvNodeFile.SelectedImageIndex = tvNodeFile.ImageIndex = 6;
                            tvNodeFile.Tag = shp;
                            tvNodeShape.Expand();
                        }
                    }
                    else
                    {
                        TreeNode tvNodeMulti = tvSoundEffects.Nodes.Add("Shape" + shp.Id + " Multiple effects");
                        // Image 4 marks an expanded multi-effect row. Edit and Delete test a
                        // parent for it to treat effect rows as targets themselves, and
                        // AfterExpand and AfterCollapse swap it with 3.
                        tvNodeMulti.SelectedImageIndex = tvNodeMulti.ImageIndex = 4;
                        tvNodeMulti.Tag = shp;
                        foreach(CustomAnimationSound eff in arrAnimations)
                        {
                            if (eff.m_nDelay > 0)
                            {
                                TreeNode tvNodeEffect = tvNodeMulti.Nodes.Add("   " + PPTAudioCustomData.GetNameForEffect(m_SelSlide, shp.Id,eff.m_nPos));
                                tvNodeEffect.SelectedImageIndex = tvNodeEffect.ImageIndex = 2;
                                tvNodeEffect.Tag = eff;
                                TreeNode tvNodeFile = tvNodeEffect.Nodes.Add(Path.GetFileNameWithoutExtension(eff.m_strFile));
                                tvNodeFile.SelectedImageIndex = tvNodeFile.ImageIndex = 6;
                                // The sentinel text marks an effect whose sound Delete blanked. It
                                // gets image 5, which disables Delete in AfterSelect.
                                if (eff.m_strFile == "Sound effect not set") tvNodeFile.SelectedImageIndex = tvNodeFile.ImageIndex = 5;
                                tvNodeFile.Tag = eff;
                                tvNodeEffect.Expand();
                            }
                            else
                            {
                                TreeNode tvNodeEffect = tvNodeMulti.Nodes.Add(eff.m_nMouse.ToString() + " " + PPTAudioCustomData.GetNameForEffect(m_SelSlide, shp.Id,eff.m_nPos));
                                tvNodeEffect.SelectedImageIndex = tvNodeEffect.ImageIndex = 1;
                                tvNodeEffect.Tag = eff;
                                TreeNode tvNodeFile = tvNodeEffect.Nodes.Add(Path.GetFileNameWithoutExtension(eff.m_strFile));
                                tvNodeFile.SelectedImageIndex = tvNodeFile.ImageIndex = 6;
                                if (eff.m_strFile == "Sound effect not set") tvNodeFile.SelectedImageIndex = tvNodeFile.ImageIndex = 5;
                                tvNodeFile.Tag = eff;
                                tvNodeEffect.Expand();
                            }
                        }
                        // A multi-effect row is selected only when it belongs to the currently
                        // selected shape.
                        if (m_SelShape != null && shp.Id == m_SelShape.Id)
                        {
                            m_bNotChangeSel = true;
                            tvSoundEffects.SelectedNode = tvNodeMulti;
                            m_bNotChangeSel = false;
                        }
                        tvNodeMulti.Expand();
                    }
                }
            }

        }

        /// <summary>
        /// Showing refreshes the tree and starts the one-second check. Hiding only stops the timer
        /// and leaves the tree as it was.
        /// </summary>
        public void SetVisible(bool bVisisble)
        {
            m_bVisisble = bVisisble;
            if (bVisisble)
            {
                FillEffectsTree();
                m_timerCheck.Start();
            }
            else
            {
                m_timerCheck.Stop();
            }
        }

        /// <summary>
        /// Rebuilds the tree only when CheckSlideAnumationData returns false for the slide, then
        /// refreshes whether Add is enabled. Any exception is swallowed so later ticks still run.
        /// </summary>
        void m_timerCheck_Tick(object sender, EventArgs e)
        {
            try
            {
                if (m_SelSlide != null && !PPTAudioCustomData.CheckSlideAnumationData(m_SelSlide))
                {
                    FillEffectsTree();
                }
                
                btnAddEffect.Enabled = isAddBtnEnabled();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Switching slides forgets the shape and disables Edit and Delete until a row is picked. A
        /// null slide disables the whole group and empties the tree.
        /// </summary>
        public void SlideSelectionChanged(Slide Slide)
        {
            m_SelSlide = Slide;
            m_SelShape = null;
            gbEffects.Enabled = Slide != null;
            btnDeleteEffect.Enabled = btnEditEffect.Enabled = false;
            if (gbEffects.Enabled)
            {
                FillEffectsTree();
                // Passing nulls works because AfterSelect reads only the tree's current selection.
                // This syncs the buttons and the PowerPoint selection to whatever row
                // FillEffectsTree selected.
                tvSoundEffects_AfterSelect(null, null);
            }
            else
            {
                tvSoundEffects.Nodes.Clear();
            }
        }

        /// <summary>
        /// Refreshes Add, then, unless AfterSelect caused the change, selects the shape's top-level
        /// row and rewrites its effect names. nSelId stays 0 when the shape is null or has no
        /// main-sequence effect triggered on page click, on shape click or after previous. In that
        /// case the transition row is selected if one exists.
        /// </summary>
        public void ShapeSelectionChanged(Shape Shape)
        {
            int nSelId = 0;
            m_SelShape = Shape;
            m_bCanAddCustom = false;
            if (Shape != null)
            {
                foreach (Effect effect in m_SelSlide.TimeLine.MainSequence)
                {
                    if (effect.Shape.Id == m_SelShape.Id)
                    {
                        if (effect.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerOnPageClick || effect.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerOnShapeClick
                            || effect.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerAfterPrevious)
                        {
                            m_bCanAddCustom = true;
                            nSelId = Shape.Id;
                        }
                    }
                }
            }
            // Add is refreshed before the early return, so it follows the shape even when the tree
            // is left untouched.
            btnAddEffect.Enabled = isAddBtnEnabled();

            if (m_bNotChangeSel)
            {
                // AfterSelect set the flag just before selecting this shape, so the tree already
                // shows the right row. The flag is consumed here.
                m_bNotChangeSel = false;
                return;
            }

            bool bSel = false;
            foreach (TreeNode tvNode in tvSoundEffects.Nodes)
            {
                if(tvNode.Parent == null)
                {
                    Microsoft.Office.Interop.PowerPoint.Shape shp = (Microsoft.Office.Interop.PowerPoint.Shape)tvNode.Tag;
                    if (shp == null)
                    {
                        // The transition row has a null Tag and is chosen only when nSelId is 0;
                        // otherwise the search passes over it.
                        if (nSelId == 0)
                        {
                            m_bNotChangeSel = true;
                            tvSoundEffects.SelectedNode = tvNode;
                            bSel = true;
                            m_bNotChangeSel = false;
                            break;
                        }
                        continue;
                    }
                    if (nSelId == shp.Id)
                    {
                        m_bNotChangeSel = true;
                        tvSoundEffects.SelectedNode = tvNode;
                        // Row texts are rebuilt in the same formats FillEffectsTree uses, without
                        // rebuilding the tree or its expansion state.
                        if (tvNode.ImageIndex == 3 || tvNode.ImageIndex == 4)
                        {
                            foreach (TreeNode tvNodeEffect in tvNode.Nodes)
                            {
                                CustomAnimationSound eff = (CustomAnimationSound)tvNodeEffect.Tag;
                                if (eff.m_nDelay > 0)
                                {
                                    tvNodeEffect.Text = "   " + PPTAudioCustomData.GetNameForEffect(m_SelSlide, shp.Id, eff.m_nPos);
                                }
                                else
                                {
                                    tvNodeEffect.Text = eff.m_nMouse.ToString() + " " + PPTAudioCustomData.GetNameForEffect(m_SelSlide, shp.Id, eff.m_nPos);
                                }
                            }
                        }
                        else if (tvNode.ImageIndex != 0)
                        {
                            List<CustomAnimationSound> arrAnimations = PPTAudioCustomData.GetAnimationSoundData(m_SelSlide.SlideID, shp.Id);
                            if (arrAnimations == null) continue;
                            if (arrAnimations[0].m_nDelay > 0)
                            {
                                tvNode.Text = "   " + PPTAudioCustomData.GetNameForEffect(m_SelSlide, shp.Id, arrAnimations[0].m_nPos);
                            }
                            else
                            {
                                tvNode.Text = arrAnimations[0].m_nMouse.ToString() + " " + PPTAudioCustomData.GetNameForEffect(m_SelSlide, shp.Id, arrAnimations[0].m_nPos);
                            }
                        }
                        bSel = true;
                        m_bNotChangeSel = false;
                        break;
                    }
                }
            }
            // No row matched, so the selection is cleared and Edit and Delete are disabled below.
            if (!bSel)
            {
                tvSoundEffects.SelectedNode = null;
            }
            btnEditEffect.Enabled = btnDeleteEffect.Enabled = bSel;
        }

        /// <summary>
        /// Transition is allowed only when the slide has no stored transition sound. Custom is
        /// allowed only with a shape selected that CanAddCustom accepts and that has no stored
        /// sounds. Example: a slide that already has a transition sound, plus an accepted shape
        /// without sounds, gives transition false and custom true, so Add opens the custom dialog
        /// directly.
        /// </summary>
        private bool isAddBtnEnabled()
        {
            m_bCanAddTransition = false;
            m_bCanAddCustom = false;

            if (m_SelSlide == null) return false;

            if( PPTAudioCustomData.GetTranstionToSlideData(m_SelSlide.SlideID) == "")
            {
                m_bCanAddTransition = true;
            }

            if( m_SelShape == null)
            {
                return m_bCanAddTransition;
            }

             if( PPTAudioCustomData.CanAddCustom(m_SelSlide,m_SelShape.Id))
             {
                 m_bCanAddCustom = PPTAudioCustomData.GetAnimationSoundData(m_SelSlide.SlideID, m_SelShape.Id) == null;
             }

            return m_bCanAddCustom || m_bCanAddTransition;
        }

        private void ctrlEditSlideSoundEffects_Load(object sender, EventArgs e)
        {
            // Builds Add's drop-down once. Item icons 0 and 1 reuse the tree's transition and
            // click icons.
            btnAddEffect.ContextMenuStrip = new ContextMenuStrip();
            btnAddEffect.ContextMenuStrip.ImageList = ilIcons;
            ToolStripItem AddTransItem = btnAddEffect.ContextMenuStrip.Items.Add("Transition to Slide");
            AddTransItem.ImageIndex = 0;
            AddTransItem.Click += new EventHandler(TransToSlide_Click);
            AddTransItem = btnAddEffect.ContextMenuStrip.Items.Add("Custom Animation");
            AddTransItem.ImageIndex = 1;
            AddTransItem.Click += new EventHandler(CustomAnimation_Click);
        }

        private void btnAddEffect_Click(object sender, EventArgs e)
        {
            // With both kinds allowed, shows the menu 5 pixels above the button's bottom edge, at
            // 20 for the 25-pixel button. With one kind it opens that dialog directly, and with
            // none it does nothing.
            if (m_bCanAddCustom && m_bCanAddTransition)
            {
                btnAddEffect.ContextMenuStrip.Show(btnAddEffect, 0, btnAddEffect.Height - 5);
            }
            else if (m_bCanAddTransition)
            {
                TransToSlide_Click(null, null);
            }
            else if (m_bCanAddCustom)
            {
                CustomAnimation_Click(null, null);
            }
        }

        public void TransToSlide_Click(object sender, EventArgs e)
        {
            frmSelectSound frm = new frmSelectSound();
            // m_ptLocation is set one form width left of the button and one button height above
            // it, then converted to screen coordinates. With the button at (8, 19), 25 high, and a
            // 300-wide form, the group-box point is (-292, -6).
            frm.m_ptLocation = new Point(btnAddEffect.Location.X- frm.Width, btnAddEffect.Location.Y- btnAddEffect.Height);
            frm.m_ptLocation=btnAddEffect.Parent.PointToScreen(frm.m_ptLocation);

            frm.Text = "Slide Transition SoundFX";
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // Stores the chosen file, then rebuilds the tree and resyncs the buttons and shape
                // selection.
                PPTAudioCustomData.SaveTransitionToSlideData(m_SelSlide.SlideID, frm.m_strSelectFile);
                FillEffectsTree();
                tvSoundEffects_AfterSelect(null, null);
            }
        }

        public void CustomAnimation_Click(object sender, EventArgs e)
        {
            frmSelectSound frm = new frmSelectSound();
            frm.m_ptLocation = new Point(btnAddEffect.Location.X - frm.Width, btnAddEffect.Location.Y - btnAddEffect.Height);
            frm.m_ptLocation = btnAddEffect.Parent.PointToScreen(frm.m_ptLocation);
            frm.Text = "Custom Animation SoundFX";
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // Needs m_SelShape to be non-null. A null list leaves stored data unchanged and
                // skips the refresh.
                List<CustomAnimationSound> arrAnimations = PPTAudioCustomData.CreateAnimationListForShape(m_SelSlide, m_SelShape.Id, frm.m_strSelectFile);
                if (arrAnimations == null) return;
                PPTAudioCustomData.SaveAnimationSoundData(m_SelSlide.SlideID, m_SelShape.Id, arrAnimations);
                FillEffectsTree();
                tvSoundEffects_AfterSelect(null,null);
            }
        }

        private void btnDeleteEffect_Click(object sender, EventArgs e)
        {
            if (tvSoundEffects.SelectedNode == null)
            {
                btnEditEffect.Enabled = btnDeleteEffect.Enabled = false;
                return;
            }

            // A file row maps to its parent, and a top-level row or an effect row under an expanded
            // multi-effect row (image 4) to itself, as in Edit. A transition row clears the slide's
            // transition sound, any other top-level row clears all of the shape's sounds, and an
            // effect row or a row under an effect blanks just that effect.
            TreeNode tvNode = tvSoundEffects.SelectedNode.Parent;
            if (tvNode == null || tvNode.ImageIndex == 4)
            {
                tvNode = tvSoundEffects.SelectedNode;
            }

            if (tvNode.ImageIndex == 0)
            {
                PPTAudioCustomData.ClearTranstionToSlideData(m_SelSlide.SlideID);
            }
            else if (tvNode.Parent == null)
            {
                // Clears by m_SelShape rather than by the row's Tag, so m_SelShape must be the
                // shape of the selected row.
                PPTAudioCustomData.ClearAnimationSoundData(m_SelSlide.SlideID, m_SelShape.Id);
            }
            else
            {
                CustomAnimationSound eff = (CustomAnimationSound)tvNode.Tag;
                // The effect itself is kept but blanked with the sentinel text, which
                // FillEffectsTree then shows with image 5.
                eff.m_strFile = "Sound effect not set";
                PPTAudioCustomData.SaveAnimationSoundData(m_SelSlide.SlideID, m_SelShape.Id, eff);
            }
            FillEffectsTree();
            tvSoundEffects_AfterSelect(null, null);
        }

        /// <summary>
        /// Resolves the row the same way Delete does, prefills the dialog with the current file and
        /// saves by kind. The kinds are the transition, the whole shape (rebuilt from the one file
        /// by CreateAnimationListForShape) or a single effect. The tree is rebuilt after the dialog
        /// whether or not it was confirmed.
        /// </summary>
        private void btnEditEffect_Click(object sender, EventArgs e)
        {
            if (tvSoundEffects.SelectedNode == null)
            {
                btnEditEffect.Enabled = btnDeleteEffect.Enabled = false;
                return;
            }

            TreeNode tvNode = tvSoundEffects.SelectedNode.Parent;
            if (tvNode == null || tvNode.ImageIndex == 4 )
            {
                tvNode = tvSoundEffects.SelectedNode;
            }

            frmSelectSound frm = new frmSelectSound();
            frm.m_ptLocation = new Point(btnEditEffect.Location.X - frm.Width, btnEditEffect.Location.Y - btnEditEffect.Height);
            frm.m_ptLocation = btnEditEffect.Parent.PointToScreen(frm.m_ptLocation);
            frm.Text = "Custom Animation Sound";
            if (tvNode.ImageIndex == 0)
            {
                frm.Text = "Transition to Slide Sound";
                frm.m_strSelectFile = PPTAudioCustomData.GetTranstionToSlideData(m_SelSlide.SlideID);
            }
            else if (tvNode.Parent == null)
            {
                List<CustomAnimationSound> Animations = PPTAudioCustomData.GetAnimationSoundData(m_SelSlide.SlideID, m_SelShape.Id);
                // An empty list returns before the dialog is shown and without refreshing the
                // tree.
                if (Animations.Count == 0) return;
                frm.m_strSelectFile = Animations[0].m_strFile;
            }
            else
            {
                CustomAnimationSound eff = (CustomAnimationSound)tvNode.Tag;
               
                // A blanked effect opens the dialog with no file prefilled.
                if(eff.m_strFile != "Sound effect not set")
                {
                    frm.m_strSelectFile = eff.m_strFile;
                }
            }
            if (frm.ShowDialog() == DialogResult.OK)
            {
                if (tvNode.ImageIndex == 0)
                {
                    PPTAudioCustomData.SaveTransitionToSlideData(m_SelSlide.SlideID, frm.m_strSelectFile);
                }
                else if (tvNode.Parent == null)
                {
                    List<CustomAnimationSound> arrAnimations = PPTAudioCustomData.CreateAnimationListForShape(m_SelSlide, m_SelShape.Id, frm.m_strSelectFile);
                    if(arrAnimations != null)PPTAudioCustomData.SaveAnimationSoundData(m_SelSlide.SlideID, m_SelShape.Id, arrAnimations);
                }
                else
                {
                    CustomAnimationSound eff = (CustomAnimationSound)tvNode.Tag;
                    eff.m_strFile = frm.m_strSelectFile;
                    PPTAudioCustomData.SaveAnimationSoundData(m_SelSlide.SlideID, m_SelShape.Id, eff);
                }
            }
            FillEffectsTree();
            tvSoundEffects_AfterSelect(null, null);
        }

        /// <summary>
        /// Enables Edit and Delete for the chosen row and selects its shape in PowerPoint. The
        /// shape is found by depth: file rows under effect rows read it from the grandparent, other
        /// child rows from the parent, and top-level rows from themselves. Transition rows give
        /// null.
        /// </summary>
        private void tvSoundEffects_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (m_bNotChangeSel) return;

            if (tvSoundEffects.SelectedNode == null)
            {
                btnEditEffect.Enabled = btnDeleteEffect.Enabled = false;
                return;
            }

            try
            {
                // Image 5 rows are blanked files. The depth-two branch below also disables Delete
                // on the file row of a blanked effect.
                btnDeleteEffect.Enabled = tvSoundEffects.SelectedNode.ImageIndex != 5;
                btnEditEffect.Enabled = true;

                Shape shp = null;
                
                if( tvSoundEffects.SelectedNode.Parent != null && tvSoundEffects.SelectedNode.Parent.Parent != null)
                {
                  shp = (Shape)tvSoundEffects.SelectedNode.Parent.Parent.Tag;
                  CustomAnimationSound eff = (CustomAnimationSound)tvSoundEffects.SelectedNode.Parent.Tag;
                  btnDeleteEffect.Enabled = eff.m_strFile != "Sound effect not set";
                }
                else if (tvSoundEffects.SelectedNode.Parent != null)
                {
                    shp = (Shape)tvSoundEffects.SelectedNode.Parent.Tag;
                }
                else
                {
                    shp = (Shape)tvSoundEffects.SelectedNode.Tag;
                }
                if (shp != null)
                {
                    if (m_SelShape == null || shp.Id != m_SelShape.Id)
                    {
                        // Setting the flag before Select lets the next ShapeSelectionChanged call
                        // leave the tree alone.
                        m_bNotChangeSel = true;
                        shp.Select(MsoTriState.msoTrue);
                    }
                }
                else if (m_SelSlide != null && m_SelShape != null)
                {
                    // A transition row has no shape, so any selection in PowerPoint's active
                    // window is cleared.
                    m_bNotChangeSel = true;
                    m_SelSlide.Application.ActiveWindow.Selection.Unselect( );
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps images 3 and 4 in step with a multi-effect row's expanded state, which Edit and
        /// Delete test for image 4.
        /// </summary>
        private void tvSoundEffects_AfterExpand(object sender, TreeViewEventArgs e)
        {
            if (e.Node.ImageIndex == 3)
            {
                e.Node.ImageIndex = e.Node.SelectedImageIndex = 4;
            }
        }

        private void tvSoundEffects_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            if (e.Node.ImageIndex == 4)
            {
                e.Node.ImageIndex = e.Node.SelectedImageIndex = 3;
            }
        }
    }
}
