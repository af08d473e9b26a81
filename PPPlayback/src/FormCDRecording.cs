/*
 * Lets the user burn a presentation folder to a CD or DVD through the IMAPI2 COM interfaces. On
 * load it checks that the IMAPI2 file-system component can be created, then fills the drive combo
 * with recorder objects. Selecting a drive runs media detection, which shows the media type and
 * free space and enables Burn only if the presentation fits. Burn hands a BurnWorkerParams to a
 * BackgroundWorker that builds an ISO9660/Joliet image from the folder tree, appends it to any
 * existing session and writes it. A second worker quick-erases the media when detection hits one
 * specific COM error and the user agrees. Recorder objects live in the combo items until closing,
 * while image, writer and eraser objects are released by the worker that created them.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using IMAPI2.Interop;
using System.Runtime;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Drawing;

namespace PPPlayback
{
    public class FormCDRecording : Form
    {
        /// <summary>
        /// Opens a file as a COM IStream so AddFolderToMedia can hand file contents to the IMAPI2
        /// image without reading them into managed memory.
        /// </summary>
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        static extern int SHCreateStreamOnFile(string pszFile, uint grfMode, out System.Runtime.InteropServices.ComTypes.IStream ppstm);

        // IMAPI comes with a set of defined media types
        private string[] m_saMediaTypes = new string[] { "Unknown", "CD-ROM", "CD-R", "CD-RW", "DVD-ROM", 
                                            "DVD-RAM", "DVD+R", "DVD+RW", "DVD+R Dual", "DVD-R",
                                            "DVD-RW", "DVD-RW Dual", "DISK", "DVD+RW Dual", "HD DVD-ROM", "HD DVD-R",
                                            "HD DVD-RAM", "Blu-ray DVD-ROM", "Blu-ray DVD-R", "Blu-ray DVD-R+" };

        /// <summary>
        /// Volume label for the burned disc, passed to the worker through BurnWorkerParams.
        /// </summary>
        private string m_strPresentationName;
        /// <summary>
        /// Root folder whose whole tree is burned; also the folder measured for
        /// m_nPresentationSize.
        /// </summary>
        private string m_strPresentationPath;
        /// <summary>
        /// Folder size as returned by ShowDirSize.DirSize; formatted as bytes in the constructor
        /// and compared with free megabytes in DetectMediaType.
        /// </summary>
        private long m_nPresentationSize;

        /// <summary>
        /// Set in Load when IMAPI2 or a recorder is unavailable; read in Shown, which hides the
        /// form because Load cannot hide it before it appears.
        /// </summary>
        private bool m_bHide;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbDrive;
        private System.Windows.Forms.ComboBox cmbDrives;
        private System.Windows.Forms.CheckBox chkEject;
        private System.Windows.Forms.Button btnBurn;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox gbDisk;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lbMediaType;
        private System.Windows.Forms.Label lbMediaSize;
        private System.Windows.Forms.Button btnDetectMedia;
        private System.Windows.Forms.GroupBox gbVideo;
        private System.Windows.Forms.Label lbSize;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lbPresName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelRecProgress;
        private System.Windows.Forms.Button btnRecCancel;
        private System.Windows.Forms.Label lbRecStatus;
        private System.ComponentModel.BackgroundWorker bwRecording;
        private System.ComponentModel.BackgroundWorker bwFormat;
        private System.Windows.Forms.ProgressBar pbProgress;
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// The size label uses binary units with strict thresholds: 1,572,864 bytes is above
        /// 1024*1024, so it shows "1.50 MB", while exactly 1024 bytes shows "1024 Bytes".
        /// </summary>
        public FormCDRecording(string strPresentationPath, string strPresentationName)
        {
            InitializeComponent();
            m_strPresentationPath = strPresentationPath;
            m_strPresentationName = strPresentationName;
            // The name label comes from the host's active presentation, not from
            // strPresentationName, which is used only as the volume name.
            lbPresName.Text = Globals.ThisAddIn.Application.ActivePresentation.Name;

            m_nPresentationSize = ShowDirSize.DirSize(m_strPresentationPath);

            if (m_nPresentationSize > 1024 * 1024 * 1024)
                lbSize.Text = String.Format("{0:F2} GB", (double)m_nPresentationSize/(1024 * 1024 * 1024));
            else if (m_nPresentationSize > 1024 * 1024)
                lbSize.Text = String.Format("{0:F2} MB", (double)m_nPresentationSize/(1024 * 1024));
            else if (m_nPresentationSize > 1024)
                lbSize.Text = String.Format("{0:F2} KB", (double)m_nPresentationSize/(1024));
            else
                lbSize.Text = String.Format("{0} Bytes", m_nPresentationSize);
        }
        /// <summary>
        /// Returns false, after an error box, when the environment is unsupported or no recorder
        /// could be initialized; Load turns false into hiding the form.
        /// </summary>
        private bool FillDrivesCombo()
        {
            cmbDrives.Items.Clear();

            MsftDiscMaster2 discMaster = null;

            discMaster = new MsftDiscMaster2Class();

            if (discMaster.IsSupportedEnvironment == false)
            {
                MessageBox.Show("CD/DVD recorder device is not found.", Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Loop over all available recorders and add them to the list.
            foreach (string recorderUniqueId in discMaster)
            {
                // A recorder whose initialization throws is skipped, so the combo holds only
                // initialized MsftDiscRecorder2 objects; FormClosing releases each of them.
                try
                {
                    MsftDiscRecorder2 discRecorder = new MsftDiscRecorder2Class();
                    discRecorder.InitializeDiscRecorder(recorderUniqueId);
                    cmbDrives.Items.Add(discRecorder);
                }
                catch (Exception)
                {
                    // Ignore any errors...
                }
            }
            // Setting SelectedIndex raises SelectedIndexChanged, so media detection for the first
            // drive runs here, before the form is shown.
            if (cmbDrives.Items.Count > 0)
                cmbDrives.SelectedIndex = 0;
            else
            {
                MessageBox.Show("CD/DVD recorder device is not found.", Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        // Function that uses the chosen recorder to determine the type of media in it.
        private void DetectMediaType(MsftDiscRecorder2 recorder)
        {
            // Runs on the UI thread and can block while the drive is queried, so the wait cursor
            // is restored at the end on every path through the method.
            this.Cursor = Cursors.WaitCursor;

            // Assume there is no media in the current recorder.
            int freeMegabytes = 0;

            try
            {
                // Create a data writer object that is associated with the recorder.
                MsftDiscFormat2Data dataWriter = new MsftDiscFormat2DataClass();

                // Check if the media in the recorder is supported. .
                if (dataWriter.IsCurrentMediaSupported(recorder))
                {
                    // If media is supported in the current recorder set it as the recorder.
                    dataWriter.Recorder = recorder;

                    // Display the media type as string.
                    lbMediaType.Text = m_saMediaTypes[(int)dataWriter.CurrentPhysicalMediaType];

                    // Create another data writer that contains information about the existing file system on the media.
                    // This is useful later when adding new data to existing media.
                    MsftFileSystemImage fsi = new MsftFileSystemImageClass();
                    // Prepares the image for the detected media type; the free space below is read
                    // from this image, not from the writer.
                    fsi.ChooseImageDefaultsForMediaType(dataWriter.CurrentPhysicalMediaType);
                    try
                    {
                        // On non-blank media the existing file system is imported, so
                        // FreeMediaBlocks reports what remains after the earlier sessions.
                        if (dataWriter.MediaHeuristicallyBlank == false)
                        {
                            fsi.MultisessionInterfaces = dataWriter.MultisessionInterfaces;
                            fsi.ImportFileSystem();
                        }
                    }
                    catch (COMException ex)
                    {
                        // Only this one COM error code leads to the format prompt; any other
                        // COMException is swallowed, and free space is still read from the image.
                        if (ex.ErrorCode == -1062600697)
                        {
                            DialogResult confirm = MessageBox.Show("Media is not empty.\r\nDo you want to format it?", "Drarirex", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (confirm == DialogResult.Yes)
                            {
                                // Locks the form the same way a burn does, but hides the progress
                                // Cancel button because bwFormat does not support cancellation.
                                btnDetectMedia.Enabled = false;
                                btnBurn.Enabled = false;
                                this.ControlBox = false;
                                btnCancel.Enabled = false;
                                gbDrive.Enabled = false;
                                gbDisk.Enabled = false;
                                gbVideo.Enabled = false;
                                panelRecProgress.Visible = true;
                                btnRecCancel.Visible = false;
                                bwFormat.RunWorkerAsync(new BurnWorkerParams(recorder, m_strPresentationPath, m_strPresentationName, false));
                            }
                            // Thrown whether or not the user agreed, so the outer catch shows "Not
                            // supported" and free space stays 0. After a successful format,
                            // bwFormat_RunWorkerCompleted runs detection again.
                            throw new Exception();
                        }
                    }

                    // Convert the free 2048-byte blocks to megabytes.
                    freeMegabytes = fsi.FreeMediaBlocks / 512;
                }
                else
                    lbMediaType.Text = "Not supported";
            }
            catch (Exception) // Catch any exceptions
            {
                // An out-of-range media type index also lands here, because m_saMediaTypes has 20
                // entries and the cast value is used directly as an index.
                lbMediaType.Text = "Not supported";
            }
            // For example, 1,000,000 free 2048-byte blocks / 512 = 1953 MB, shown as "1.91 GB".
            if (freeMegabytes > 1024)
                lbMediaSize.Text = String.Format("{0:F2} GB", (double)freeMegabytes / 1024);
            else
                lbMediaSize.Text = String.Format("{0} MB", freeMegabytes);
            // Both sides are whole megabytes after integer division: a 5,000,000-byte folder gives
            // 5,000,000/1024/1024 = 4, so 4 free MB is enough to enable Burn.
            btnBurn.Enabled = (freeMegabytes >= m_nPresentationSize / 1024 / 1024);

            this.Cursor = this.DefaultCursor;
        }

        /// <summary>
        /// Creating and releasing a throwaway image only checks that the IMAPI2 file-system
        /// component can be instantiated; if it cannot, the user is offered the download page and
        /// the form is marked to hide.
        /// </summary>
        private void FormCDRecording_Load(object sender, EventArgs e)
        {
            try
            {
                MsftFileSystemImage test = new MsftFileSystemImageClass();
                Marshal.ReleaseComObject(test);
            }
            catch (Exception)
            {
                DialogResult rslt = MessageBox.Show("To record CD/DVD you need to download and install \"Windows Feature Pack for Storage 1.0\"" +
                    "\r\nDo you want to navigate to download web page?", Properties.Resources.strAppName,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (rslt == DialogResult.Yes)
                    Process.Start("http://www.microsoft.com/downloads/details.aspx?FamilyID=63ab51ea-99c9-45c0-980a-c556746fcf05");

                this.m_bHide = true;
                return;
            }
            this.m_bHide = !FillDrivesCombo();
        }

        /// <summary>
        /// Shown fires after Load, so a form that Load marked as unusable appears briefly and then
        /// hides.
        /// </summary>
        private void FormCDRecording_Shown(object sender, EventArgs e)
        {
            if (this.m_bHide) this.Hide();
        }

        /// <summary>
        /// The combo items are the only references to the recorder objects, so they are released
        /// here; the workers release only the objects they create themselves.
        /// </summary>
        private void FormCDRecording_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (MsftDiscRecorder2 mdr in cmbDrives.Items)
                Marshal.ReleaseComObject(mdr);
        }

        /// <summary>
        /// Display text for each recorder item, for example the first volume path followed by
        /// "[vendor productv.revision]". Any COM failure is shown in a message box instead of
        /// breaking the combo.
        /// </summary>
        private void cmbDrives_Format(object sender, ListControlConvertEventArgs e)
        {
            try
            {
                MsftDiscRecorder2 mdr = (MsftDiscRecorder2)e.ListItem;
                e.Value = string.Format("{0}     [{1} {2}v.{3}]", mdr.VolumePathNames.GetValue(0),
                    mdr.VendorId, mdr.ProductId, mdr.ProductRevision);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// A null selection disables both buttons; otherwise every selection change triggers a new
        /// media detection.
        /// </summary>
        private void cmbDrives_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbDrives.SelectedItem == null)
            {
                btnDetectMedia.Enabled = false;
                btnBurn.Enabled = false;
                return;
            }
            btnDetectMedia.Enabled = true;
            MsftDiscRecorder2 mdr = (MsftDiscRecorder2)cmbDrives.SelectedItem;
            DetectMediaType(mdr);
        }

        private void btnDetectMedia_Click(object sender, EventArgs e)
        {
            MsftDiscRecorder2 mdr = (MsftDiscRecorder2)cmbDrives.SelectedItem;
            DetectMediaType(mdr);
        }
        /// <summary>
        /// Read-only carrier for a worker's inputs, passed as the DoWork argument. The format path
        /// passes eject as false and never reads the path or name.
        /// </summary>
        class BurnWorkerParams
        {
            private MsftDiscRecorder2 m_recorder;
            private string m_strPath;
            private string m_strName;
            private bool m_bEjectMedia;

            public MsftDiscRecorder2 Recorder
            {
                get { return m_recorder; }
            }
            public string Path
            {
                get { return m_strPath; }
            }
            public string Name
            {
                get { return m_strName; }
            }
            public bool EjectMedia
            {
                get { return m_bEjectMedia; }
            }
            public BurnWorkerParams(MsftDiscRecorder2 recorder, string Path, string Name, bool eject)
            {
                m_recorder = recorder;
                m_strPath = Path;
                m_strName = Name;
                m_bEjectMedia = eject;
            }
        }

        /// <summary>
        /// The buttons are disabled before the selection check, and the controls stay locked until
        /// the worker finishes and the completion handler hides the form.
        /// </summary>
        private void btnBurn_Click(object sender, EventArgs e)
        {
            btnDetectMedia.Enabled = false;
            btnBurn.Enabled = false;

            if (cmbDrives.SelectedItem == null)
                return;

            this.ControlBox = false;
            btnCancel.Enabled = false;
            gbDrive.Enabled = false;
            gbDisk.Enabled = false;
            gbVideo.Enabled = false;
            panelRecProgress.Visible = true;

            MsftDiscRecorder2 mdr = (MsftDiscRecorder2)cmbDrives.SelectedItem;
            bwRecording.RunWorkerAsync(new BurnWorkerParams(mdr, m_strPresentationPath, m_strPresentationName, chkEject.Checked));
        }
        /// <summary>
        /// Hides rather than closes, so the recorder objects are released only when the form is
        /// actually closed.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Hide();
        }
        /// <summary>
        /// CancelAsync only sets CancellationPending. DoWork checks it after creating the image,
        /// after the import and after adding files, so once Write has started the burn runs to the
        /// end.
        /// </summary>
        private void btnRecCancel_Click(object sender, EventArgs e)
        {
            bwRecording.CancelAsync();
            lbRecStatus.Text = "Cancelling...";
        }
        /// <summary>
        /// Moves the bar in a loop that does not depend on worker progress: at 100 it resets to 0,
        /// then adds 10, so it cycles 10, 20 up to 100 once a second.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (pbProgress.Value == 100)
                pbProgress.Value = 0;
            pbProgress.Value += 10;
        }

        /// <summary>
        /// Depth-first copy of a folder tree into the image: the files of d are added to rootItem
        /// first, then each subfolder gets a new directory item that is attached to its parent
        /// before recursing into it.
        /// </summary>
        private void AddFolderToMedia(DirectoryInfo d, IFsiDirectoryItem rootItem, MsftFileSystemImage imapiFileSystemImage)
        {
            System.IO.FileInfo[] files = d.GetFiles();
            foreach (System.IO.FileInfo fileInfo in files)
            {
                System.Runtime.InteropServices.ComTypes.IStream inputStream = null;
                // A failing HRESULT becomes an exception here, which aborts the whole tree walk
                // and reaches the catch in bwRecording_DoWork.
                Marshal.ThrowExceptionForHR(SHCreateStreamOnFile(fileInfo.FullName, 0x00000020, out inputStream)); //STGM_SHARE_DENY_WRITE
                try
                {
                    rootItem.AddFile(fileInfo.Name, inputStream);
                }
                finally
                {
                    // The managed reference to each stream is released right after AddFile,
                    // whether or not AddFile succeeds.
                    Marshal.ReleaseComObject(inputStream);
                }
            }

            System.IO.DirectoryInfo[] directories = d.GetDirectories();
            foreach (System.IO.DirectoryInfo directoryInfo in directories)
            {
                // Directory items must be created by the same image object that owns rootItem,
                // which is why the image is passed down the recursion.
                IFsiDirectoryItem newItem = imapiFileSystemImage.CreateDirectoryItem(directoryInfo.Name);

                rootItem.Add(newItem);
                AddFolderToMedia(directoryInfo, newItem, imapiFileSystemImage);
            }
        }
        /// <summary>
        /// Runs on a worker thread. Every outcome is reported through the e.Result string, which
        /// bwRecording_RunWorkerCompleted compares with "Burn Process Complete." to pick the
        /// message icon; cancellation and errors are shown as errors.
        /// </summary>
        private void bwRecording_DoWork(object sender, DoWorkEventArgs e)
        {
            MsftDiscFormat2Data _dataWriter = null;
            MsftFileSystemImage fsi = null;
            try
            {
                BurnWorkerParams bwp = (BurnWorkerParams)e.Argument;
                // Create and initialize an IDiscFormat2Data object that will be used for writing onto the media.
                _dataWriter = new MsftDiscFormat2DataClass();

                // The recorder object comes from the combo item and is not released here, since
                // FormClosing owns it.
                _dataWriter.Recorder = bwp.Recorder;
                _dataWriter.ClientName = "LORNENOR";
                // Leaves the media open, so a later burn can append another session that the
                // import step below picks up.
                _dataWriter.ForceMediaToBeClosed = false;

                // Verify the media is the same IMAPI_BURN_VERIFICATION_QUICK or the desired level of verification.
                IBurnVerification verifyMedia = (IBurnVerification)_dataWriter;
                // The writer is cast to IBurnVerification to set quick verification of the written
                // data.
                verifyMedia.BurnVerificationLevel = IMAPI_BURN_VERIFICATION_LEVEL.IMAPI_BURN_VERIFICATION_QUICK;

                // Create a file system and select the ISO9660 file system ( ISO and Joliet) for use creating data disc.
                bwRecording.ReportProgress(10, "Creating file system...");
                fsi = new MsftFileSystemImageClass();
                // Defaults are chosen from the recorder's current media before the file systems
                // and volume name are overridden.
                fsi.ChooseImageDefaults(bwp.Recorder);
                fsi.FileSystemsToCreate = FsiFileSystems.FsiFileSystemISO9660 | FsiFileSystems.FsiFileSystemJoliet;
                fsi.VolumeName = bwp.Name;
                if (bwRecording.CancellationPending)
                {
                    e.Result = "Burn process cancelled";
                    return;
                }
                // If the current media is a multisession disc then setup IMAPI2FS with the multisession parameters so that
                // the newly added data is appended on to the disc as a new session.
                bwRecording.ReportProgress(20, "Importing previous session...");
                if (_dataWriter.MediaHeuristicallyBlank == false)
                {
                    fsi.MultisessionInterfaces = _dataWriter.MultisessionInterfaces;
                    fsi.ImportFileSystem();
                }
                if (bwRecording.CancellationPending)
                {
                    e.Result = "Burn process cancelled";
                    return;
                }
                // Add the presentation files to disk

                bwRecording.ReportProgress(10, "Adding files...");
                IFsiDirectoryItem rootItem = fsi.Root;
                DirectoryInfo d = new DirectoryInfo(bwp.Path);

                AddFolderToMedia(d, rootItem, fsi);

                if (bwRecording.CancellationPending)
                {
                    e.Result = "Burn process cancelled";
                    return;
                }
                // All file to be recorded onto the disc are actually added in IMAPIv2 memory.  ResultingImage.ImageStream represents a 
                // IStream pointer for the entire contents of the disk recorded in full on the hard drive.  
                bwRecording.ReportProgress(20, "Writing disk...");
                // The image is built only at this point, after all files are added; Write blocks
                // until the media is written, with no further cancellation checks.
                _dataWriter.Write(fsi.CreateResultImage().ImageStream);

                e.Result = "Burn Process Complete.";
                bwRecording.ReportProgress(100, "Burn Process Complete.");

                // Ejects only after a successful write; an exception skips straight to the catch.
                if (bwp.EjectMedia)
                {
                    bwp.Recorder.EjectMedia();
                }
            }

            catch (Exception ex)
            {
                // Catches everything, so e.Result is always a string and the completion handler's
                // cast never sees a worker exception.
                e.Result = "Error buring files." + "\r\nDetails: " + ex.Message;
            }
            finally
            {
                // Released in reverse order of creation, whichever step failed; null checks cover
                // a failure before either object was created.
                if (fsi != null) Marshal.ReleaseComObject(fsi);
                if (_dataWriter != null) Marshal.ReleaseComObject(_dataWriter);
            }
        }
        private void bwRecording_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            lbRecStatus.Text = (string)e.UserState;
        }
        /// <summary>
        /// Hides the form after every burn outcome, so one dialog session allows at most one burn.
        /// </summary>
        private void bwRecording_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            panelRecProgress.Visible = false;
            string res = (string)e.Result;
            if (res == "Burn Process Complete.")
                MessageBox.Show(res, Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(res, Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);

            this.Hide();
        }
        /// <summary>
        /// Quick erase (FullErase false) of the selected media; like the burn worker, it returns
        /// only a result string and releases its own COM object.
        /// </summary>
        private void bwFormat_DoWork(object sender, DoWorkEventArgs e)
        {
            MsftDiscFormat2Erase discEraser = null;
            try
            {
                BurnWorkerParams bwp = (BurnWorkerParams)e.Argument;

                discEraser = new MsftDiscFormat2EraseClass();

                discEraser.Recorder = bwp.Recorder;
                discEraser.ClientName = "Drarirex";
                discEraser.FullErase = false;

                bwFormat.ReportProgress(30, "Erasing media...");
                discEraser.EraseMedia();

                e.Result = "Format Complete.";
            }
            catch (Exception ex)
            {
                e.Result = "Format error." + "\r\nDetails:" + ex.Message;
            }
            finally
            {
                if (discEraser != null) Marshal.ReleaseComObject(discEraser);
            }
        }
        private void bwFormat_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            lbRecStatus.Text = (String)e.UserState;
        }
        /// <summary>
        /// On success the locked controls are unlocked, the hidden progress Cancel button is shown
        /// again, and media detection reruns, which can prompt for a format again if the same COM
        /// error still occurs. On failure the form hides.
        /// </summary>
        private void bwFormat_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            panelRecProgress.Visible = false;
            string res = (string)e.Result;
            if (res == "Format Complete.")
                MessageBox.Show(res, Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
            {
                MessageBox.Show(res, Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Hide();
                return;
            }
            btnDetectMedia.Enabled = true;
            btnBurn.Enabled = true;
            this.ControlBox = true;
            btnCancel.Enabled = true;
            gbDrive.Enabled = true;
            gbDisk.Enabled = true;
            gbVideo.Enabled = true;
            btnRecCancel.Visible = true;
            MsftDiscRecorder2 mdr = (MsftDiscRecorder2)cmbDrives.SelectedItem;
            DetectMediaType(mdr);
        }

        /// <summary>
        /// components holds only timer1, so this disposes the timer; the recorder COM objects are
        /// released in FormClosing.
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
        /// Designer layout and event wiring. panelRecProgress sits over the group boxes and starts
        /// hidden until a burn or format starts, and timer1 starts enabled, so the progress bar
        /// cycles from the moment the form is created.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gbDrive = new System.Windows.Forms.GroupBox();
            this.cmbDrives = new System.Windows.Forms.ComboBox();
            this.chkEject = new System.Windows.Forms.CheckBox();
            this.btnBurn = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbDisk = new System.Windows.Forms.GroupBox();
            this.btnDetectMedia = new System.Windows.Forms.Button();
            this.lbMediaSize = new System.Windows.Forms.Label();
            this.lbMediaType = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.gbVideo = new System.Windows.Forms.GroupBox();
            this.lbSize = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lbPresName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panelRecProgress = new System.Windows.Forms.Panel();
            this.btnRecCancel = new System.Windows.Forms.Button();
            this.lbRecStatus = new System.Windows.Forms.Label();
            this.bwRecording = new System.ComponentModel.BackgroundWorker();
            this.bwFormat = new System.ComponentModel.BackgroundWorker();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.gbDrive.SuspendLayout();
            this.gbDisk.SuspendLayout();
            this.gbVideo.SuspendLayout();
            this.panelRecProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbDrive
            // 
            this.gbDrive.Controls.Add(this.cmbDrives);
            this.gbDrive.Location = new System.Drawing.Point(3, 84);
            this.gbDrive.Name = "gbDrive";
            this.gbDrive.Size = new System.Drawing.Size(352, 58);
            this.gbDrive.TabIndex = 0;
            this.gbDrive.TabStop = false;
            this.gbDrive.Text = "Drive";
            // 
            // cmbDrives
            // 
            this.cmbDrives.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbDrives.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDrives.FormattingEnabled = true;
            this.cmbDrives.Location = new System.Drawing.Point(13, 19);
            this.cmbDrives.Name = "cmbDrives";
            this.cmbDrives.Size = new System.Drawing.Size(333, 21);
            this.cmbDrives.TabIndex = 0;
            this.cmbDrives.SelectedIndexChanged += new System.EventHandler(this.cmbDrives_SelectedIndexChanged);
            this.cmbDrives.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.cmbDrives_Format);
            // 
            // chkEject
            // 
            this.chkEject.AutoSize = true;
            this.chkEject.Checked = true;
            this.chkEject.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEject.Location = new System.Drawing.Point(13, 52);
            this.chkEject.Name = "chkEject";
            this.chkEject.Size = new System.Drawing.Size(118, 17);
            this.chkEject.TabIndex = 9;
            this.chkEject.Text = "Eject when finished";
            this.chkEject.UseVisualStyleBackColor = true;
            // 
            // btnBurn
            // 
            this.btnBurn.Location = new System.Drawing.Point(199, 250);
            this.btnBurn.Name = "btnBurn";
            this.btnBurn.Size = new System.Drawing.Size(75, 23);
            this.btnBurn.TabIndex = 10;
            this.btnBurn.Text = "Burn";
            this.btnBurn.UseVisualStyleBackColor = true;
            this.btnBurn.Click += new System.EventHandler(this.btnBurn_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(280, 250);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // gbDisk
            // 
            this.gbDisk.Controls.Add(this.btnDetectMedia);
            this.gbDisk.Controls.Add(this.lbMediaSize);
            this.gbDisk.Controls.Add(this.lbMediaType);
            this.gbDisk.Controls.Add(this.label2);
            this.gbDisk.Controls.Add(this.chkEject);
            this.gbDisk.Controls.Add(this.label3);
            this.gbDisk.Location = new System.Drawing.Point(3, 148);
            this.gbDisk.Name = "gbDisk";
            this.gbDisk.Size = new System.Drawing.Size(352, 84);
            this.gbDisk.TabIndex = 12;
            this.gbDisk.TabStop = false;
            this.gbDisk.Text = "Disk";
            // 
            // btnDetectMedia
            // 
            this.btnDetectMedia.Location = new System.Drawing.Point(262, 52);
            this.btnDetectMedia.Name = "btnDetectMedia";
            this.btnDetectMedia.Size = new System.Drawing.Size(84, 23);
            this.btnDetectMedia.TabIndex = 11;
            this.btnDetectMedia.Text = "Detect Media";
            this.btnDetectMedia.UseVisualStyleBackColor = true;
            this.btnDetectMedia.Click += new System.EventHandler(this.btnDetectMedia_Click);
            // 
            // lbMediaSize
            // 
            this.lbMediaSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbMediaSize.Location = new System.Drawing.Point(269, 21);
            this.lbMediaSize.Name = "lbMediaSize";
            this.lbMediaSize.Size = new System.Drawing.Size(77, 13);
            this.lbMediaSize.TabIndex = 5;
            this.lbMediaSize.Text = "4700";
            this.lbMediaSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbMediaType
            // 
            this.lbMediaType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbMediaType.Location = new System.Drawing.Point(78, 21);
            this.lbMediaType.Name = "lbMediaType";
            this.lbMediaType.Size = new System.Drawing.Size(114, 13);
            this.lbMediaType.TabIndex = 4;
            this.lbMediaType.Text = "Blu-ray DVD-ROM";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(198, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Free Space:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(62, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Media type:";
            // 
            // gbVideo
            // 
            this.gbVideo.Controls.Add(this.lbSize);
            this.gbVideo.Controls.Add(this.label6);
            this.gbVideo.Controls.Add(this.lbPresName);
            this.gbVideo.Controls.Add(this.label1);
            this.gbVideo.Location = new System.Drawing.Point(3, 2);
            this.gbVideo.Name = "gbVideo";
            this.gbVideo.Size = new System.Drawing.Size(352, 76);
            this.gbVideo.TabIndex = 13;
            this.gbVideo.TabStop = false;
            this.gbVideo.Text = "Presentation";
            // 
            // lbSize
            // 
            this.lbSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbSize.Location = new System.Drawing.Point(78, 48);
            this.lbSize.Name = "lbSize";
            this.lbSize.Size = new System.Drawing.Size(166, 13);
            this.lbSize.TabIndex = 7;
            this.lbSize.Text = "Blu-ray DVD-ROM";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 48);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(30, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "Size:";
            // 
            // lbPresName
            // 
            this.lbPresName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbPresName.Location = new System.Drawing.Point(78, 25);
            this.lbPresName.Name = "lbPresName";
            this.lbPresName.Size = new System.Drawing.Size(268, 13);
            this.lbPresName.TabIndex = 5;
            this.lbPresName.Text = "Blu-ray DVD-ROM";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";
            // 
            // panelRecProgress
            // 
            this.panelRecProgress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelRecProgress.Controls.Add(this.pbProgress);
            this.panelRecProgress.Controls.Add(this.btnRecCancel);
            this.panelRecProgress.Controls.Add(this.lbRecStatus);
            this.panelRecProgress.Location = new System.Drawing.Point(19, 69);
            this.panelRecProgress.Name = "panelRecProgress";
            this.panelRecProgress.Size = new System.Drawing.Size(322, 143);
            this.panelRecProgress.TabIndex = 14;
            this.panelRecProgress.Visible = false;
            // 
            // btnRecCancel
            // 
            this.btnRecCancel.Location = new System.Drawing.Point(124, 101);
            this.btnRecCancel.Name = "btnRecCancel";
            this.btnRecCancel.Size = new System.Drawing.Size(75, 23);
            this.btnRecCancel.TabIndex = 2;
            this.btnRecCancel.Text = "Cancel";
            this.btnRecCancel.UseVisualStyleBackColor = true;
            this.btnRecCancel.Click += new System.EventHandler(this.btnRecCancel_Click);
            // 
            // lbRecStatus
            // 
            this.lbRecStatus.Location = new System.Drawing.Point(6, 31);
            this.lbRecStatus.Name = "lbRecStatus";
            this.lbRecStatus.Size = new System.Drawing.Size(309, 14);
            this.lbRecStatus.TabIndex = 0;
            this.lbRecStatus.Text = "Initializing...";
            this.lbRecStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // bwRecording
            // 
            this.bwRecording.WorkerReportsProgress = true;
            this.bwRecording.WorkerSupportsCancellation = true;
            this.bwRecording.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwRecording_DoWork);
            this.bwRecording.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwRecording_RunWorkerCompleted);
            this.bwRecording.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwRecording_ProgressChanged);
            // 
            // bwFormat
            // 
            this.bwFormat.WorkerReportsProgress = true;
            this.bwFormat.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwFormat_DoWork);
            this.bwFormat.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwFormat_RunWorkerCompleted);
            this.bwFormat.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwFormat_ProgressChanged);
            // 
            // pbProgress
            // 
            this.pbProgress.Location = new System.Drawing.Point(33, 59);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(254, 13);
            this.pbProgress.TabIndex = 3;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FormCDRecording
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(361, 280);
            this.Controls.Add(this.panelRecProgress);
            this.Controls.Add(this.gbVideo);
            this.Controls.Add(this.gbDisk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnBurn);
            this.Controls.Add(this.gbDrive);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCDRecording";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Record your presentation to CD or DVD";
            this.Load += new System.EventHandler(this.FormCDRecording_Load);
            this.Shown += new System.EventHandler(this.FormCDRecording_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCDRecording_FormClosing);
            this.gbDrive.ResumeLayout(false);
            this.gbDisk.ResumeLayout(false);
            this.gbDisk.PerformLayout();
            this.gbVideo.ResumeLayout(false);
            this.gbVideo.PerformLayout();
            this.panelRecProgress.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
