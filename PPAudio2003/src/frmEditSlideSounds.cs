/*
 * Lets the user attach sounds from a library folder tree (tvSound) to a slide's transition and to
 * its animation steps (tvSoundEffects), preview a library sound, and write the assignments back
 * through PPTAudioCustomData. Load first builds the library tree recursively from the SoundFX
 * folder, then builds the effects tree from the slide's main sequence and the stored sound data.
 * Each node's ImageIndex marks its kind: 0 slide root, 1 transition, 2 click step, 3
 * after-previous step, 4 folder, 5 sound, 6 unreadable sound. Tags carry folder paths,
 * PPTAudioInfo objects, shapes or sound file paths, depending on kind. Edits stay in the tree
 * until btnOK_Click saves them, and drag state is shared through two fields.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using GraphBuilderLib;
using Microsoft.Office.Core;

namespace PPAudio {
    public partial class frmEditSlideSound : Form {
        /// <summary>
        /// Only builds the controls; m_SelSlide and aStream are set by the slide constructor below,
        /// which Load and playback rely on.
        /// </summary>
        public frmEditSlideSound() {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to this() so the controls exist before the stream's stop event is wired to reset
        /// the play toggle.
        /// </summary>
        public frmEditSlideSound(PowerPoint.Slide SelSlide) : this() {
            m_SelSlide = SelSlide;
            aStream = new AudioStreamCOMClass();
            aStream.FireStop += new _IAudioStreamCOMEvents_FireStopEventHandler(aStream_FireStop);
        }

        private AudioStreamCOM aStream = null;

        /// <summary>
        /// The stop event may arrive off the UI thread, so the reset is marshalled through Invoke
        /// to PlayStopped. Clearing Checked runs btnPlay_CheckedChanged's else branch, which
        /// unprepares and stops the stream. Any exception raised here is discarded.
        /// </summary>
        public void aStream_FireStop() {
            try {
                if (this.InvokeRequired)
                    this.Invoke(new MethodInvoker(PlayStopped));
                else 
                    btnPlay.Checked = false; 
            }
            catch (Exception) {
            }
        }

        public void PlayStopped() {
            btnPlay.Checked = false;
        }

        /// <summary>
        /// Recursive and depth-first: each folder's subfolders are added (and filled) before its
        /// sound files, so folders list first at every level. Folder nodes get image 4 and their
        /// full path as Tag.
        /// </summary>
        void FillSoundTree(TreeNode root, string strPath) {
            string[] strDirs = Directory.GetDirectories(strPath);

            foreach (string strDir in strDirs) {
                string strTitle = Path.GetFileName(strDir);
                TreeNode newNode = root.Nodes.Add(strTitle);
                newNode.ImageIndex = 4;
                newNode.Tag = strDir;
                newNode.SelectedImageIndex = 4;

                FillSoundTree(newNode, strDir);
            }

            string[] strFiles = Directory.GetFiles(strPath, "*." + Properties.Resources.str123PPTSoundExt);

            foreach (string strFile in strFiles) {
                string strFileName = Path.GetFileName(strFile);

                // A file whose XML can't be read gets image 6, its invalid description as tooltip
                // and no Tag, so it can't be played or added. Readable files get image 5 and the
                // PPTAudioInfo as Tag, which play, add and drag-drop cast without checking.
                PPTAudioInfo newAudio = new PPTAudioInfo(strPath, strFileName, false);
                if (!newAudio.ReadAudioXML()) {
                    TreeNode newNode = root.Nodes.Add(Path.GetFileNameWithoutExtension(strFile));
                    newNode.ImageIndex = 6;
                    newNode.SelectedImageIndex = 6;
                    newNode.ToolTipText = newAudio.m_strInvalidDescription;
                }
                else {
                    TreeNode newNode = root.Nodes.Add(newAudio.m_strName);
                    newNode.Tag = newAudio;
                    newNode.ImageIndex = 5;
                    newNode.SelectedImageIndex = 5;
                }
            }
        }

        PowerPoint.Slide m_SelSlide = null;

        /// <summary>
        /// Rebuilds the effects tree from scratch: root, one transition node, then one node per
        /// click or after-previous step in sequence order. Step nodes keep their Shape in Tag,
        /// which btnOK_Click uses to group steps per shape.
        /// </summary>
        public void FillEffectsTree() {
            tvSoundEffects.Nodes.Clear();

            TreeNode root = tvSoundEffects.Nodes.Add("Slide#" + m_SelSlide.SlideIndex.ToString());
            root.SelectedImageIndex = root.ImageIndex = 0;
            root.Tag = null;

            TreeNode newNode = root.Nodes.Add("Transition to slide");
            newNode.SelectedImageIndex = newNode.ImageIndex = 1;
            newNode.Tag = null;

            // An empty string means no transition sound is stored, so the transition node is left
            // without a child.
            string strFile = PPTAudioCustomData.GetTranstionToSlideData(m_SelSlide.SlideID);

            if (strFile != "") {
                TreeNode newSubNode = newNode.Nodes.Add(Path.GetFileNameWithoutExtension(strFile));
                newSubNode.SelectedImageIndex = newSubNode.ImageIndex = 5;
                newSubNode.Tag = strFile;
            }

            int i = 0, iDelay = 0, iDuration = 0, iIterations = 0, shapeId = 0;
            Dictionary<int, int> oShapeSteps = new Dictionary<int, int>();

            // iIterations is the 1-based position of a listed step among its shape's listed steps
            // across the whole sequence, as PPTAudioCustomData.CreateAnimationListForShape and
            // btnOK_Click number them. For listed steps on shapes A, A, B, A the values are 1, 2, 1, 3.
            foreach (PowerPoint.Effect anim in m_SelSlide.TimeLine.MainSequence) {
                shapeId = anim.Shape.Id;
                // TryGetValue yields 0 for a shape not seen yet.
                oShapeSteps.TryGetValue(shapeId, out iIterations);
                // A step advances its shape's count only when IsSoundStep accepts it; otherwise
                // iIterations keeps the shape's last value and the lookup below uses that.
                if (PPTAudioCustomData.IsSoundStep(anim))
                    oShapeSteps[shapeId] = ++iIterations;

                // Only click-triggered steps get a number. After-previous steps are listed
                // unnumbered, and other trigger types are not listed and don't advance
                // iIterations.
                if (anim.Timing.TriggerType == PowerPoint.MsoAnimTriggerType.msoAnimTriggerOnPageClick
                    || anim.Timing.TriggerType == PowerPoint.MsoAnimTriggerType.msoAnimTriggerOnShapeClick) {
                    // i numbers click steps slide-wide for the node text only, separately from the
                    // per-shape iIterations; click steps on shapes A, B, A read 1, 2, 3.
                    i++;
                    iDelay = 0;
                    iDuration = (int)(anim.Timing.Duration * 1000);

                    newNode = root.Nodes.Add(i.ToString() + " " + anim.DisplayName);
                    newNode.SelectedImageIndex = newNode.ImageIndex = 2;
                    newNode.Tag = anim.Shape;

                    //Get all the sounds for the animation
                    CustomAnimationSound csAnimSound = PPTAudioCustomData.GetAnimationSoundData(m_SelSlide.SlideID, shapeId, iIterations);
                    // The placeholder text is what btnOK_Click passes to
                    // CreateAnimationListForShape for steps without a sound, so it is filtered out
                    // here rather than shown as a file.
                    if (csAnimSound != null && csAnimSound.m_strFile != "Sound effect not set") {
                        TreeNode newSubNode = newNode.Nodes.Add(Path.GetFileNameWithoutExtension(csAnimSound.m_strFile));
                        newSubNode.SelectedImageIndex = newSubNode.ImageIndex = 5;
                        newSubNode.Tag = csAnimSound.m_strFile;
                    }
                }
                else if (anim.Timing.TriggerType == PowerPoint.MsoAnimTriggerType.msoAnimTriggerAfterPrevious) {
                    iDelay += iDuration;
                    // After-previous steps get image 3 and no number, but are still valid targets
                    // for a sound.
                    newNode = root.Nodes.Add(anim.DisplayName);
                    newNode.SelectedImageIndex = newNode.ImageIndex = 3;
                    newNode.Tag = anim.Shape;

                    //Get all the sounds for the animation
                    CustomAnimationSound csAnimSound = PPTAudioCustomData.GetAnimationSoundData(m_SelSlide.SlideID, shapeId, iIterations);
                    if (csAnimSound != null && csAnimSound.m_strFile != "Sound effect not set") {
                        TreeNode newSubNode = newNode.Nodes.Add(Path.GetFileNameWithoutExtension(csAnimSound.m_strFile));
                        newSubNode.SelectedImageIndex = newSubNode.ImageIndex = 5;
                        newSubNode.Tag = csAnimSound.m_strFile;
                    }
                }
            }
            root.ExpandAll();
            // Selecting the root (image 0) runs tvSoundEffects_AfterSelect, which disables Add and
            // Delete until a step or sound is chosen.
            tvSoundEffects.SelectedNode = root;
        }

        /// <summary>
        /// The library root uses the folder image and holds the SoundFX path in Tag like any folder
        /// node.
        /// </summary>
        private void frmEditSlideSound_Load(object sender, EventArgs e) {
            tvSound.Nodes.Clear();

            TreeNode root = tvSound.Nodes.Add("Sound effects");
            root.ImageIndex = root.SelectedImageIndex = 4;
            root.Tag = Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + @"\SoundFX";

            FillSoundTree(root, Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + @"\SoundFX");

            root.Expand();

            FillEffectsTree();
        }

        /// <summary>
        /// Enabled only while a sound node (image 5) is selected, so this removes one assignment
        /// and leaves its step empty; btnOK_Click then stores the placeholder or clears the data.
        /// </summary>
        private void btnDeleteEffect_Click(object sender, EventArgs e) {
            tvSoundEffects.SelectedNode.Remove();
        }

        /// <summary>
        /// Only a readable sound can be played. Add also needs a transition or step node (image 1
        /// to 3) that has no sound yet, which keeps at most one sound per step.
        /// </summary>
        private void tvSound_AfterSelect(object sender, TreeViewEventArgs e) {
            if (tvSound.SelectedNode == null) {
                btnPlay.Enabled = false;
                btnAdd.Enabled = false;
                return;
            }

            btnPlay.Enabled = tvSound.SelectedNode.ImageIndex == 5;
            btnAdd.Enabled = (tvSoundEffects.SelectedNode != null
                && tvSoundEffects.SelectedNode.ImageIndex > 0
                && tvSoundEffects.SelectedNode.ImageIndex < 4
                && tvSoundEffects.SelectedNode.Nodes.Count == 0
                && tvSound.SelectedNode.ImageIndex == 5);
        }

        /// <summary>
        /// Checking the toggle with a readable sound selected plays that file once (no loop); any
        /// other change swaps the icon back and unprepares and stops the stream.
        /// </summary>
        private void btnPlay_CheckedChanged(object sender, EventArgs e) {
            if (btnPlay.Checked && tvSound.SelectedNode.ImageIndex == 5) {
                PPTAudioInfo pptInfo = (PPTAudioInfo)tvSound.SelectedNode.Tag;
                btnPlay.Image = Properties.Resources.StopButton;
                toolTip1.SetToolTip(this.btnPlay, "Stop playing");

                // Preview plays m_strAudioFile, while an assignment stores the path of
                // m_strInfoFile (see btnAdd_Click).
                aStream.SetFileName(pptInfo.m_strLocation + "\\" + pptInfo.m_strAudioFile);
                aStream.SetLoop(false);
                aStream.Prepare();
                aStream.Play();
            }
            else {
                btnPlay.Image = Properties.Resources.PlayButton;
                toolTip1.SetToolTip(this.btnPlay, "Play selected file");

                if (aStream.IsPrepared()) {
                    aStream.UnPrepare();
                }
                aStream.Stop();
            }
        }

        /// <summary>
        /// Mirrors tvSound_AfterSelect from the other side, with a null check on the library
        /// selection since this tree can be selected first.
        /// </summary>
        private void tvSoundEffects_AfterSelect(object sender, TreeViewEventArgs e) {
            if (tvSoundEffects.SelectedNode == null) {
                btnAdd.Enabled = false;
                btnDeleteEffect.Enabled = false;
                return;
            }

            btnAdd.Enabled = (tvSoundEffects.SelectedNode.ImageIndex > 0
                && tvSoundEffects.SelectedNode.ImageIndex < 4
                && tvSoundEffects.SelectedNode.Nodes.Count == 0
                && tvSound.SelectedNode != null && tvSound.SelectedNode.ImageIndex == 5);

            btnDeleteEffect.Enabled = tvSoundEffects.SelectedNode.ImageIndex == 5;
        }

        /// <summary>
        /// Repeats the enable checks and returns quietly if any fails, then adds the sound under
        /// the selected step and selects it, which enables Delete.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e) {
            if (tvSound.SelectedNode == null || tvSound.SelectedNode.ImageIndex != 5 ||
                tvSoundEffects.SelectedNode == null || tvSoundEffects.SelectedNode.ImageIndex < 1
                || tvSoundEffects.SelectedNode.ImageIndex > 3
                || tvSoundEffects.SelectedNode.Nodes.Count > 0)
                return;

            TreeNode newNode = tvSoundEffects.SelectedNode.Nodes.Add(tvSound.SelectedNode.Text);
            newNode.ImageIndex = newNode.SelectedImageIndex = 5;
            PPTAudioInfo pptInfo = (PPTAudioInfo)tvSound.SelectedNode.Tag;
            newNode.Tag = pptInfo.m_strLocation + "\\" + pptInfo.m_strInfoFile;
            tvSoundEffects.SelectedNode = newNode;
        }

        /// <summary>
        /// Walks the root's direct children in order: the transition node is saved or cleared, and
        /// step nodes are gathered per shape. Only the first child of a node is read, which matches
        /// the one-sound-per-step rule kept by Add and drag-drop.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {
            int i = 0;
            PowerPoint.Shape oShape = null;
            List<CustomAnimationSound> oAnimSoundList = null;
            Dictionary<int, List<CustomAnimationSound>> oShapeLists = new Dictionary<int, List<CustomAnimationSound>>();
            Dictionary<int, int> oShapeSteps = new Dictionary<int, int>();

            foreach (TreeNode oTreeNode in tvSoundEffects.Nodes[0].Nodes) {
                //Slide Sound and Transition found
                if (oTreeNode.ImageIndex == 1) {
                    if (oTreeNode.Nodes.Count > 0) {
                        PPTAudioCustomData.SaveTransitionToSlideData(m_SelSlide.SlideID, (string)oTreeNode.Nodes[0].Tag);
                    }
                    else {
                        PPTAudioCustomData.ClearTranstionToSlideData(m_SelSlide.SlideID);
                    }
                }
                else if (oTreeNode.ImageIndex > 1 && oTreeNode.ImageIndex < 4) {
                    //we have a sound, check if its another shape then the last settings
                    PowerPoint.Shape thisShape = (PowerPoint.Shape)oTreeNode.Tag;
                    // All step nodes for the same shape fill one list, also when other shapes' steps
                    // come between them. A change of shape saves the previous shape's list so far if
                    // it has entries, or clears it if it is empty.
                    if (thisShape != oShape) {
                        //New shape found, save the last one found (if any)
                        if (oShape != null) {
                            if (oAnimSoundList.Count > 0) {
                                PPTAudioCustomData.SaveAnimationSoundData(m_SelSlide.SlideID, oShape.Id, oAnimSoundList);
                            }
                            else {
                                PPTAudioCustomData.ClearAnimationSoundData(m_SelSlide.SlideID, oShape.Id);
                            }
                        }
                        // The list comes pre-filled with placeholder entries, and i indexes it by
                        // the step's position among the shape's listed steps across the sequence,
                        // as FillEffectsTree reads them. A shape met again gets back its list and
                        // count. Steps without a sound keep the placeholder.
                        if (!oShapeLists.TryGetValue(thisShape.Id, out oAnimSoundList))
                            oShapeLists[thisShape.Id] = oAnimSoundList = PPTAudioCustomData.CreateAnimationListForShape(m_SelSlide, thisShape.Id, "Sound effect not set");
                        oShapeSteps.TryGetValue(thisShape.Id, out i);
                        oShape = thisShape;
                    }
                    if (oTreeNode.Nodes.Count > 0) {
                        // Example: steps on shapes A, B, A with a sound on the last one. A gets i
                        // = 0, B gets i = 0, and on the return to A i is restored to 1, so entry 1
                        // of A's list gets the file.
                        oAnimSoundList[i].m_strFile = (string)oTreeNode.Nodes[0].Tag;
                    }
                    oShapeSteps[thisShape.Id] = ++i;
                }
            }
            // Saves only happen on a change of shape inside the loop, so the last shape seen is
            // saved here.
            if (oShape != null) {
                if (oAnimSoundList.Count > 0) {
                    PPTAudioCustomData.SaveAnimationSoundData(m_SelSlide.SlideID, oShape.Id, oAnimSoundList);
                }
                else {
                    PPTAudioCustomData.ClearAnimationSoundData(m_SelSlide.SlideID, oShape.Id);
                }
            }
            // Only this path writes data; the caller reads DialogResult.
            this.DialogResult = DialogResult.OK;
            this.Hide();
        }

        /// <summary>
        /// Leaves all stored data as it was; tree edits are dropped.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
            this.Hide();
        }

        /// <summary>
        /// DragSoundNode is a library sound being copied into a step. DragEffectNode is an already assigned
        /// sound being moved or removed.
        /// </summary>
        private TreeNode DragSoundNode;
        /// <summary>
        /// Both are set only on MouseDown over an image-5 node, and both are cleared when the mouse
        /// moves without the left button.
        /// </summary>
        private TreeNode DragEffectNode;

        /// <summary>
        /// Dropping an assigned sound back onto the library unassigns it; a library sound dropped
        /// here changes nothing.
        /// </summary>
        private void tvSound_DragDrop(object sender, DragEventArgs e) {
            if (DragEffectNode != null) {
                DragEffectNode.Parent.Nodes.Remove(DragEffectNode);
            }
        }

        private void tvSound_MouseDown(object sender, MouseEventArgs e) {
            TreeNode hitNode = tvSound.GetNodeAt(e.X, e.Y);
            if (hitNode != null && hitNode.ImageIndex == 5)
                DragSoundNode = hitNode;
        }

        /// <summary>
        /// While the left button is held, starts a drag with whichever node was picked. Releasing
        /// resets both fields on the next move.
        /// </summary>
        private void tvSound_MouseMove(object sender, MouseEventArgs e) {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left) {
                if (DragSoundNode != null) {
                    tvSound.DoDragDrop(DragSoundNode, DragDropEffects.Move);
                }
                if (DragEffectNode != null) {
                    tvSound.DoDragDrop(DragEffectNode, DragDropEffects.Move);
                }
            }
            else {
                DragSoundNode = null;
                DragEffectNode = null;
            }
        }

        /// <summary>
        /// Any point in the library tree accepts a drag, since a drop there can only remove an
        /// assignment.
        /// </summary>
        private void tvSound_DragOver(object sender, DragEventArgs e) {
            if (DragSoundNode != null || DragEffectNode != null) {
                e.Effect = DragDropEffects.Move;
            }
        }

        private void tvSoundEffects_MouseDown(object sender, MouseEventArgs e) {
            TreeNode hitNode = tvSoundEffects.GetNodeAt(e.X, e.Y);
            if (hitNode != null && hitNode.ImageIndex == 5)
                DragEffectNode = hitNode;
        }

        private void tvSoundEffects_MouseMove(object sender, MouseEventArgs e) {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left) {
                if (DragSoundNode != null) {
                    tvSoundEffects.DoDragDrop(DragSoundNode, DragDropEffects.Move);
                }
                if (DragEffectNode != null) {
                    tvSoundEffects.DoDragDrop(DragEffectNode, DragDropEffects.Move);
                }
            }
            else {
                DragSoundNode = null;
                DragEffectNode = null;
            }
        }

        /// <summary>
        /// DragEventArgs gives screen coordinates, hence PointToClient. Only a transition or step
        /// node without a sound accepts the drop, the same rule as Add.
        /// </summary>
        private void tvSoundEffects_DragOver(object sender, DragEventArgs e) {
            TreeNode hitNode = tvSoundEffects.GetNodeAt(tvSoundEffects.PointToClient(new System.Drawing.Point(e.X, e.Y)));
            e.Effect = DragDropEffects.None;

            if (hitNode != null) {
                if ((DragSoundNode != null || DragEffectNode != null)
                    && hitNode.ImageIndex > 0 && hitNode.ImageIndex < 4
                    && hitNode.Nodes.Count == 0)
                    e.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// An assigned sound is moved from its old step to the target; a library sound is copied in
        /// the same way as btnAdd_Click, storing the info file path.
        /// </summary>
        private void tvSoundEffects_DragDrop(object sender, DragEventArgs e) {
            TreeNode hitNode = tvSoundEffects.GetNodeAt(tvSoundEffects.PointToClient(new System.Drawing.Point(e.X, e.Y)));
            if (hitNode != null && DragEffectNode != null) {
                DragEffectNode.Parent.Nodes.Remove(DragEffectNode);
                hitNode.Nodes.Add(DragEffectNode);
                tvSoundEffects.SelectedNode = DragEffectNode;
            }
            else if (hitNode != null && DragSoundNode != null) {
                TreeNode newNode = hitNode.Nodes.Add(DragSoundNode.Text);
                newNode.ImageIndex = newNode.SelectedImageIndex = 5;
                PPTAudioInfo pptInfo = (PPTAudioInfo)DragSoundNode.Tag;
                newNode.Tag = pptInfo.m_strLocation + "\\" + pptInfo.m_strInfoFile;
                tvSoundEffects.SelectedNode = newNode;
            }

            // Expands the target so the added sound node shows.
            hitNode.Expand();
        }
    }
}
