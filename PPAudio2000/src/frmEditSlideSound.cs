/*
 * Edits which sound files play for one PowerPoint slide: its transition and each on-click
 * animation step. On load, the left tree is built recursively from the SoundFX folder under the
 * add-in's media location. The right tree is built from the slide's shapes and the sound data
 * already stored for the slide. Both trees mark playable sounds with image index 5, which the
 * designer-side handlers check before playing, adding or dragging. The OK handler walks the right
 * tree in the same node order to save the choices, and one COM audio stream is shared by the play
 * toggle and its stop event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PPAudio;
using GraphBuilderLib;
using Microsoft.Office.Interop.PowerPoint;

namespace PPAudio
{
    public partial class frmEditSlideSound : Form
    {
        /// <summary>
        /// Created once per form in the constructor. btnPlay_CheckedChanged prepares and plays on
        /// it, and its FireStop event unchecks btnPlay so the toggle returns to the play state.
        /// </summary>
        private AudioStreamCOM aStream;

        /// <summary>
        /// The slide must be stored before Load fires, because FillEffectsTree reads its index, ID
        /// and shapes.
        /// </summary>
        public frmEditSlideSound(Slide SelSlide)
        {
            InitializeComponent();
            m_SelSlide = SelSlide;
            aStream = new AudioStreamCOMClass();
            aStream.FireStop += new _IAudioStreamCOMEvents_FireStopEventHandler(aStream_FireStop);
        }

        /// <summary>
        /// The stream can raise FireStop off the UI thread, so the uncheck is marshalled through
        /// Invoke. Unchecking runs btnPlay_CheckedChanged, which restores the play image and stops
        /// the stream. Any exception here is discarded.
        /// </summary>
        public void aStream_FireStop()
        {
            try
            {
                if (InvokeRequired)
                    this.Invoke(new MethodInvoker(PlayStopped));
                else
                    btnPlay.Checked = false;
            }
            catch (Exception) { }
        }

        public void PlayStopped()
        {
            btnPlay.Checked = false;
        }

        /// <summary>
        /// Works depth-first: each subfolder is added (image 4, path in Tag) and filled before the
        /// files of strPath, so folders list ahead of files at every level. Each file with the
        /// sound extension is read through PPTAudioInfo.ReadAudioXML. A file that fails gets image
        /// 6, its error text as tooltip and no Tag, so only image 5 nodes carry the PPTAudioInfo
        /// that play, add and drag cast from Tag.
        /// </summary>
        void FillSoundTree(TreeNode root, string strPath)
        {
            string[] folders = System.IO.Directory.GetDirectories(strPath);

            foreach (string strFolder in folders)
            {
                string displayName = System.IO.Path.GetFileName(strFolder);
                TreeNode Node = root.Nodes.Add(displayName);
                Node.ImageIndex = 4; Node.Tag = strFolder; Node.SelectedImageIndex = 4;
                FillSoundTree(Node, strFolder);
            }

            string[] files = System.IO.Directory.GetFiles(strPath, "*." + Properties.Resources.str123PPTSoundExt);
            foreach (string strFile in files)
            {
                string strFileName = System.IO.Path.GetFileName(strFile);
                PPTAudioInfo info = new PPTAudioInfo(strPath, strFileName, false);
                if (!info.ReadAudioXML())
                {
                    TreeNode Node = root.Nodes.Add(System.IO.Path.GetFileNameWithoutExtension(strFile));
                    Node.ImageIndex = 6;
                    Node.SelectedImageIndex = 6;
                    Node.ToolTipText = info.m_strInvalidDescription;
                    continue;
                }
                TreeNode nd = root.Nodes.Add(info.m_strName);
                nd.Tag = info;
                nd.ImageIndex = 5; nd.SelectedImageIndex = 5;
            }
        }

        /// <summary>
        /// Rebuilds the right tree from scratch: the root (image 0), the transition node (image 1),
        /// then one image 2 node per click step. Each step node is tagged with its Shape so btnOK
        /// can group consecutive steps by shape. A saved sound appears as an image 5 child whose
        /// Tag is the stored file path.
        /// </summary>
        public void FillEffectsTree()
        {
            tvSoundEffects.Nodes.Clear();
            TreeNode Root = tvSoundEffects.Nodes.Add("Slide#" + m_SelSlide.SlideIndex); Root.SelectedImageIndex = Root.ImageIndex = 0;
            Root.Tag = null;

            _Slide curSlide = m_SelSlide;

            TreeNode nd,nd1;

            String strData=PPTAudioCustomData.GetTranstionToSlideData(curSlide.SlideID);

            nd = Root.Nodes.Add("Transition to slide"); nd.SelectedImageIndex = nd.ImageIndex = 1;
            nd.Tag = null;

            // A non-empty stored value means a transition sound was saved; its node shows the file
            // name without the extension.
            if (strData != "")
            {
                nd1 = nd.Nodes.Add(System.IO.Path.GetFileNameWithoutExtension(strData));
                nd1.SelectedImageIndex = nd1.ImageIndex = 5;
                nd1.Tag = strData;
            }

            // intShpNum numbers the step nodes across the whole slide and never restarts, unlike
            // nLevel.
            int intShpNum = 0;
            int nLevel = 0;
            int nObjID=0;
            foreach (Shape loopShape in curSlide.Shapes)
            {
                // nLevel counts click steps within one shape and restarts at each new shape. The
                // shape Id plus that level keys the stored sound, and btnOK fills the list of
                // PPTAudioCustomData.CreateAnimationListForShape by the same node order, so the
                // steps follow that list: one per paragraph unless the text is not animated by level.
                if (loopShape.Id != nObjID)
                {
                    nLevel = 0;
                    nObjID = loopShape.Id;
                }
                // Shapes not advanced on click get no node, so they can never be given a sound
                // here.
                if (loopShape.AnimationSettings.AdvanceMode == PpAdvanceMode.ppAdvanceOnClick)
                {
                    String strObjectName=loopShape.Name;
                    if (loopShape.AlternativeText != null)
                    {
                        strObjectName = loopShape.AlternativeText;

                        if (loopShape.AnimationSettings.TextLevelEffect == PpTextLevelEffect.ppAnimateByNone)
                        {
                            nLevel++;
                            intShpNum++;
                            // When the text is not animated by level, the whole text is one step, so
                            // line breaks are shown as a literal \r to keep the label on one line.
                            strObjectName = strObjectName.Replace("\r","\\r");
                            nd = Root.Nodes.Add(intShpNum.ToString() + " " + strObjectName);
                            nd.SelectedImageIndex = nd.ImageIndex = 2;
                            nd.Tag = loopShape;

                            CustomAnimationSound data = PPTAudioCustomData.GetAnimationSoundData(curSlide.SlideID, nObjID, nLevel);
                            // A stored entry whose file is the placeholder btnOK uses for unset
                            // steps counts as no sound, so no child node is added.
                            if ( (data != null) && (data.m_strFile != "Sound effect not set"))
                            {
                                nd1 = nd.Nodes.Add(System.IO.Path.GetFileNameWithoutExtension(data.m_strFile));
                                nd1.SelectedImageIndex = nd1.ImageIndex = 5;
                                nd1.Tag = data.m_strFile;
                            }
                        }
                        else
                        {
                            // Any prefix up to and including the first ": " is repeated on each
                            // paragraph's label. For example, on the first shape the alternative
                            // text "Title: A\rB" gives the header "Title: " and two steps,
                            // labelled "1 Title: A" and "2 Title: B", with levels 1 and 2.
                            string strHeader="";
                            int j = strObjectName.IndexOf(": ");
                            if (j != -1)
                            {
                                strHeader = strObjectName.Substring(0,j+2);
                                strObjectName = strObjectName.Substring(j+2);
                            }

                            j = -1;
                            // Runs at least once, so text with no line break still gives one step.
                            // Each pass cuts off the text before the next carriage return until
                            // none is left.
                            do
                            {
                                j = strObjectName.IndexOf('\r');
                                nLevel++;
                                intShpNum++;
                                String strName;
                                if (j == -1)
                                    strName = strObjectName;
                                else
                                {
                                    strName = strObjectName.Substring(0, j);
                                    strObjectName = strObjectName.Substring(j + 1);
                                }
                                nd = Root.Nodes.Add(intShpNum.ToString() + " " + strHeader + strName);
                                nd.SelectedImageIndex = nd.ImageIndex = 2;
                                nd.Tag = loopShape;

                                CustomAnimationSound data = PPTAudioCustomData.GetAnimationSoundData(curSlide.SlideID, nObjID, nLevel);
                                if ((data != null) && (data.m_strFile != "Sound effect not set"))
                                {
                                    nd1 = nd.Nodes.Add(System.IO.Path.GetFileNameWithoutExtension(data.m_strFile));
                                    nd1.SelectedImageIndex = nd1.ImageIndex = 5;
                                    nd1.Tag = data.m_strFile;
                                }
                                   
                            } while (j != -1);
                        }
                    }
                    else
                    {
                        // Without alternative text, the shape is a single step labelled with its
                        // Name.
                        nLevel++;
                        intShpNum++;
                        nd = Root.Nodes.Add(intShpNum.ToString() + " " + strObjectName);
                        nd.SelectedImageIndex = nd.ImageIndex = 2;
                        nd.Tag = loopShape;

                        CustomAnimationSound data = PPTAudioCustomData.GetAnimationSoundData(curSlide.SlideID, nObjID, nLevel);
                        if ((data != null) && (data.m_strFile != "Sound effect not set"))
                        {
                            nd1 = nd.Nodes.Add(System.IO.Path.GetFileNameWithoutExtension(data.m_strFile));
                            nd1.SelectedImageIndex = nd1.ImageIndex = 5;
                            nd1.Tag = data.m_strFile;
                        }
                    }
                }
            }

            // Selecting the root runs tvSoundEffects_AfterSelect, which finds image index 0 and so
            // disables Add and Delete.
            Root.ExpandAll();
            tvSoundEffects.SelectedNode = Root;
        }
        /// <summary>
        /// Fills the sound library tree before FillEffectsTree; the library root's Tag holds the
        /// SoundFX folder path.
        /// </summary>
        private void frmEditSlideSound_Load(object sender, EventArgs e)
        {
            tvSound.Nodes.Clear();
            TreeNode Root = tvSound.Nodes.Add("Sound effects"); Root.ImageIndex = Root.SelectedImageIndex = 4;
            Root.Tag = Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\SoundFX";
            this.FillSoundTree(Root, Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\SoundFX");
            Root.Expand();
            FillEffectsTree();
        }

        /// <summary>
        /// tvSoundEffects_AfterSelect enables this button only while an image 5 sound node is
        /// selected, so only a chosen sound is removed. The stored data changes only when OK saves
        /// the tree.
        /// </summary>
        private void btnDeleteEffect_Click(object sender, EventArgs e)
        {
            tvSoundEffects.SelectedNode.Remove();
        }


    }
}
