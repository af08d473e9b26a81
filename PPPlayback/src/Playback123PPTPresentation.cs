/*
 * Plays a PowerPoint presentation in an external 123PPT player and packs it into a folder,
 * optionally zipped or with the player setup. Both uses go through CreatePlaybackFile, which
 * writes an XML playback file with a CRC16 code beside a saved copy of the presentation. Playback
 * writes into a folder, starts the player process and, in the Exited handler, deletes that folder
 * and turns the Office UI back on; a non-null m_strTempData marks a playback in progress.
 * Packaging runs PrepareToSend, which a thread can enter through PrepareToSendInThread with a
 * ThPackData, records results in a PackLog and runs WinZip, found through the registry.
 */
using System;
using System.Management;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Xml;
using System.Diagnostics;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using System.Threading;
using PPPlayback.Properties;

namespace PPPlayback
{
    /// <summary>
    //	Iterop class for playback of Presentation on  123PPT2003 presentation player
    //  and presentation packaging/burning to files and CD
    /// </summary>
    internal class Playback123PPTPresentation
    {
        //data for playback
        public string m_strTempData;
        /// <summary>
        /// Player process of the current playback; set in StartPlayback and nulled by the Exited
        /// handler.
        /// </summary>
        public Process m_prPlaybackProcess;

        /// <summary>
        /// Opens the ApplyResults form, passing it this instance, the presentation data, the path
        /// and the start slide. A call while m_strTempData is set throws, so one instance runs one
        /// playback at a time.
        /// </summary>
        public void PlaybackPresentation(Presentation Pres, string strPath, int StartSlide)
        {
            if (m_strTempData != null)
            {
                throw new Exception("The 123PPT Presentation Player has already started.");
            }

            PresentationCustomData pcd = new PresentationCustomData(Pres);
            ApplyResults ar = new ApplyResults(this, pcd, strPath, StartSlide);

            //show window from center of add-in window
            Point loc = new Point(Convert.ToInt32(Globals.ThisAddIn.Application.Left), Convert.ToInt32(Globals.ThisAddIn.Application.Top));
            // Centers the form on the PowerPoint window. Example: window Left 100 and Width 1000
            // with a form 400 wide gives X = 100 + (1000 - 400) / 2 = 400.
            loc.X += (Convert.ToInt32(Globals.ThisAddIn.Application.Width) - ar.Size.Width) / 2;
            loc.Y += (Convert.ToInt32(Globals.ThisAddIn.Application.Height) - ar.Size.Height) / 2;
            ar.Location = loc;



            ar.Show();
        }

        /// <summary>
        /// Writes the playback file without copying media, so the XML keeps the original media
        /// paths. It then starts the player on that file.
        /// </summary>
        public void StartPlayback(PresentationCustomData pcd, string strPath, int StartSlide)
        {
            //now create temporary file and start it
            CreatePlaybackFile(pcd, strPath, false, false);

            // Example: strPath C:\Temp, name Demo and StartSlide 3 give the argument
            // "C:\Temp\Demo\Demo.<ext>" /N3, with the path in quotes.
            m_prPlaybackProcess = Process.Start(
                Globals.ThisAddIn.m_clsAddInSettings.m_strPlayerPath,
                "\"" + strPath + "\\" + pcd.m_strPresentationName + "\\" + pcd.m_strPresentationName + "." + Properties.Resources.str123PPTPlaybackExt + "\" /N" + StartSlide.ToString());


            // Process.Start returns null when no new process is started. The folder just written
            // is then deleted and no playback is recorded.
            if (m_prPlaybackProcess == null)
            {
                MessageBox.Show("Can not start presentation player. Please re-install application to fix problem.",
                    Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Directory.Delete(strPath + "\\" + pcd.m_strPresentationName, true);
                m_strTempData = null;

                return;
            }


            // Set only after a successful start. PlaybackPresentation treats it as the in-progress
            // flag and the Exited handler deletes this folder.
            m_strTempData = strPath + "\\" + pcd.m_strPresentationName;
            m_prPlaybackProcess.Exited += new EventHandler(m_prPlaybackProcess_Exited);
            // Exited is raised only after EnableRaisingEvents is true.
            m_prPlaybackProcess.EnableRaisingEvents = true;


            // The Office UI stays disabled until the Exited handler enables it again.
            Globals.ThisAddIn.EnableOfficeUI(false);


        }

        #region Playback file creation

        /// <summary>
        /// Writes &lt;strPath&gt;\&lt;name&gt;\&lt;name&gt;.&lt;ext&gt; and a copy of the
        /// presentation. With bCopyFiles, media are copied under Music, Video and Sound effects,
        /// and paths become relative to the folder. Any exception deletes the whole
        /// &lt;strPath&gt;\&lt;name&gt; folder, unless it was there before, and is rethrown.
        /// </summary>
        public void CreatePlaybackFile(PresentationCustomData pcd, string strPath, bool bCopyFiles, bool bPackWithPlayer)
        {
            // Taken before CreateDirectory so that the catch knows whether this call made the
            // folder.
            bool bNewFolder = !Directory.Exists(strPath + "\\" + pcd.m_strPresentationName);
            try
            {
                // Becomes true once any playlist, video, transition sound or custom-animation
                // sound list is written. Without it no file is saved and the method throws.
                bool bAddInData = false;
                // Running CRC16 over every attribute value in the order written. A new, dropped or
                // reordered SetAttribute changes the final Code unless the matching GetCRC16Small
                // call moves with it.
                UInt16 nChecksum = 0;

                //create xml  file
                XmlDocument xmlPlayback = new XmlDocument();

                Directory.CreateDirectory(strPath + "\\" + pcd.m_strPresentationName);


                XmlElement xmlElement;
                XmlElement xmlRoot = xmlPlayback.CreateElement("Document");
                xmlRoot.SetAttribute("Version", "2.0");
                nChecksum = CRC16Small.GetCRC16Small(nChecksum, "2.0");
                xmlPlayback.AppendChild(xmlRoot);
                // Puts the XML declaration ahead of the root element.
                xmlPlayback.InsertBefore(xmlPlayback.CreateXmlDeclaration("1.0", null, null), xmlRoot);


                //Background Video node - add info abot edition
                xmlElement = xmlPlayback.CreateElement("Videobackground_AddIn");
                // The video and audio edition strings are written and hashed in this fixed order.
                xmlElement.SetAttribute("Edition", Globals.ThisAddIn.m_clsEditionControl.GetVideoEdition());
                nChecksum = CRC16Small.GetCRC16Small(nChecksum, Globals.ThisAddIn.m_clsEditionControl.GetVideoEdition());
                xmlRoot.AppendChild(xmlElement);

                //Background Audio node - add info abot edition
                xmlElement = xmlPlayback.CreateElement("Audio_AddIn");
                xmlElement.SetAttribute("Edition", Globals.ThisAddIn.m_clsEditionControl.GetAudioEdition());
                nChecksum = CRC16Small.GetCRC16Small(nChecksum, Globals.ThisAddIn.m_clsEditionControl.GetAudioEdition());
                xmlRoot.AppendChild(xmlElement);





                //presentation node
                xmlElement = xmlPlayback.CreateElement("Presentation");
                xmlElement.SetAttribute("Name", pcd.m_strPresentationName);
                nChecksum = CRC16Small.GetCRC16Small(nChecksum, pcd.m_strPresentationName);
                // Names the presentation copy that SaveCopyAs writes later into the same folder.
                xmlElement.SetAttribute("File", pcd.m_strPresentationName + ".ppt");
                nChecksum = CRC16Small.GetCRC16Small(nChecksum, pcd.m_strPresentationName + ".ppt");
                xmlElement.SetAttribute("SlidesCount", pcd.m_nSlideCount.ToString());
                nChecksum = CRC16Small.GetCRC16Small(nChecksum, pcd.m_nSlideCount.ToString());

                // Example: a page 720 by 540 gives "720:540".
                xmlElement.SetAttribute("AspectRatio", pcd.m_nPageWidth + ":" + pcd.m_nPageHeight);
                nChecksum = CRC16Small.GetCRC16Small(nChecksum, pcd.m_nPageWidth + ":" + pcd.m_nPageHeight);

                xmlElement.SetAttribute("LoopPresentation", Globals.LoopPresentation.ToString());
                nChecksum = CRC16Small.GetCRC16Small(nChecksum, Globals.LoopPresentation.ToString());

                xmlElement.SetAttribute("FirstAnimationTime", pcd.m_nFirstAnimationTime.ToString());
                nChecksum = CRC16Small.GetCRC16Small(nChecksum, pcd.m_nFirstAnimationTime.ToString());


                xmlElement.SetAttribute("FirstSlideExitTime", pcd.m_nSlideExitTime.ToString());
                nChecksum = CRC16Small.GetCRC16Small(nChecksum, pcd.m_nSlideExitTime.ToString());

                // An empty string means there is no presentation playlist; if there is one, it is
                // stored under the Presentation element.
                if (pcd.m_strPresentionAudioPlaylist != "")
                {
                    //add presentation audio playlist
                    AudioPlayList apl = new AudioPlayList();
                    apl.ReadPlayList(pcd.m_strPresentionAudioPlaylist);

                    //copy files
                    if (bCopyFiles)
                    {
                        // Only packaging copies audio into the Music subfolder; playback leaves
                        // the files where they are.
                        apl.CopyAudioFiles(strPath + "\\" + pcd.m_strPresentationName + "\\Music", "Music");
                    }
                    //save playlist
                    apl.SavePlayList(xmlPlayback, xmlElement, ref nChecksum, false);

                    bAddInData = true;
                }



                //add slides info
                foreach (Slide123PPTData pcdSlide in pcd.m_SlideDataList)
                {
                    //create slide node
                    XmlElement xmlSlide = xmlPlayback.CreateElement("Slide");
                    xmlSlide.SetAttribute("Index", pcdSlide.m_SlideIndex.ToString());
                    nChecksum = CRC16Small.GetCRC16Small(nChecksum, pcdSlide.m_SlideIndex.ToString());

                    bool isCAOnStartSlide=false;
                    // GetSlideMouseClicks also sets isCAOnStartSlide through its ref parameter;
                    // both values are written and hashed.
                    int nMouseClicks=pcd.GetSlideMouseClicks(pcdSlide.m_SlideID,ref isCAOnStartSlide);
                    xmlSlide.SetAttribute("MouseClicks", nMouseClicks.ToString());
                    nChecksum = CRC16Small.GetCRC16Small(nChecksum, nMouseClicks.ToString());

                    xmlSlide.SetAttribute("CAOnStartSlide", isCAOnStartSlide.ToString());                                            
                    nChecksum = CRC16Small.GetCRC16Small(nChecksum, isCAOnStartSlide.ToString());

                    //check for playlist
                    if (pcdSlide.m_strAudioPlaylist != "")
                    {
                        //add slide audio playlist
                        AudioPlayList apl = new AudioPlayList();
                        apl.ReadPlayList(pcdSlide.m_strAudioPlaylist);
                        //copy files
                        if (bCopyFiles)
                        {
                            apl.CopyAudioFiles(strPath + "\\" + pcd.m_strPresentationName + "\\Music", "Music");
                        }

                        //save playlist
                        apl.SavePlayList(xmlPlayback, xmlSlide, ref nChecksum, false);


                        bAddInData = true;
                    }

                    //check for video background
                    if (pcdSlide.m_vbdVideoBackground != null)
                    {
                        //copy video to package folder
                        if (bCopyFiles)
                        {
                            // The Video subfolder is made on first need. A file of the same name
                            // already there is kept, so slides sharing a video copy it once.
                            string strVideoPath = strPath + "\\" + pcd.m_strPresentationName + "\\Video";
                            if (!Directory.Exists(strVideoPath))
                            {
                                Directory.CreateDirectory(strVideoPath);
                            }
                            strVideoPath += "\\" + Path.GetFileName(pcdSlide.m_vbdVideoBackground.strVideoFile);
                            if (!File.Exists(strVideoPath))
                            {
                                File.Copy(pcdSlide.m_vbdVideoBackground.strVideoFile, strVideoPath, true);
                            }
                            pcdSlide.m_vbdVideoBackground.strVideoFile = "Video\\" + Path.GetFileName(pcdSlide.m_vbdVideoBackground.strVideoFile);
                        }



                        //save video info
                        pcdSlide.m_vbdVideoBackground.SaveToXML(xmlPlayback, xmlSlide, ref nChecksum);


                        bAddInData = true;
                    }

                    //check for Slide transition sound
                    if (pcdSlide.m_strTransToSlideSound != "")
                    {
                        //get sound info
                        PPTAudioInfo pai = new PPTAudioInfo(Path.GetDirectoryName(pcdSlide.m_strTransToSlideSound),
                            Path.GetFileName(pcdSlide.m_strTransToSlideSound), false);
                        // A sound whose XML cannot be read stops the whole file with an exception;
                        // the catch then removes a folder this call created.
                        if (!pai.ReadAudioXML())
                        {
                            throw new Exception("Sound effect file " + pcdSlide.m_strTransToSlideSound + " is missed or corrupted.");
                        }

                        //do we need to copy sound effect
                        if (bCopyFiles)
                        {
                            string strSoundEffectPath = strPath + "\\" + pcd.m_strPresentationName + "\\Sound effects";
                            //do we need to create folder for sound effect

                            if (!Directory.Exists(strSoundEffectPath))
                            {
                                Directory.CreateDirectory(strSoundEffectPath);
                            }


                            // Example: audio file beep.wav becomes <folder>\Sound
                            // effects\beep.wav. An existing file there is not overwritten.
                            strSoundEffectPath += "\\" + pai.m_strAudioFile;

                            if (!File.Exists(strSoundEffectPath))
                            {
                                File.Copy(pai.m_strLocation + "\\" + pai.m_strAudioFile, strSoundEffectPath, true);
                            }

                            //change position in pai
                            pai.m_strLocation = "Sound effects";

                        }

                        //create playlist
                        XmlElement xmlTTSSound = xmlPlayback.CreateElement("TransitionToSlideSound");
                        xmlTTSSound.SetAttribute("File", pai.m_strLocation + "\\" + pai.m_strAudioFile);
                        nChecksum = CRC16Small.GetCRC16Small(nChecksum, pai.m_strLocation + "\\" + pai.m_strAudioFile);
                        xmlSlide.AppendChild(xmlTTSSound);

                        bAddInData = true;
                    }


                    //check for Custom animation sounds
                    if (pcdSlide.m_SoundEffectList != null)
                    {
                        //xml node
                        XmlElement xmlCASounds = xmlPlayback.CreateElement("CustomAnimationSounds");

                        foreach (SlideCustiomAnimSound csa in pcdSlide.m_SoundEffectList)
                        {
                            // Entries holding exactly this text are skipped, with nothing hashed.
                            if (csa.m_strSoundEffectFile == "Sound effect not set")
                            {
                                continue;
                            }



                            //get sound info
                            PPTAudioInfo pai = new PPTAudioInfo(Path.GetDirectoryName(csa.m_strSoundEffectFile),
                                Path.GetFileName(csa.m_strSoundEffectFile), false);
                            if (!pai.ReadAudioXML())
                            {
                                throw new Exception("Sound effect file " + csa.m_strSoundEffectFile + " is missed or corrupted.");
                            }

                            //do we need to copy sound effect
                            if (bCopyFiles)
                            {
                                string strSoundEffectPath = strPath + "\\" + pcd.m_strPresentationName + "\\Sound effects";
                                //do we need to create folder for sound effect

                                if (!Directory.Exists(strSoundEffectPath))
                                {
                                    Directory.CreateDirectory(strSoundEffectPath);
                                }

                                strSoundEffectPath += "\\" + pai.m_strAudioFile;

                                if (!File.Exists(strSoundEffectPath))
                                {
                                    File.Copy(pai.m_strLocation + "\\" + pai.m_strAudioFile, strSoundEffectPath, true);
                                }


                                //change position in pai
                                pai.m_strLocation = "Sound effects";

                            }

                            //create sound node
                            XmlElement xmlCASound = xmlPlayback.CreateElement("Sound");
                            // The MouseClick, Delay and File values are hashed in that order,
                            // right after each is written.
                            xmlCASound.SetAttribute("MouseClick", csa.m_nMouseClickNum.ToString());
                            nChecksum = CRC16Small.GetCRC16Small(nChecksum, csa.m_nMouseClickNum.ToString());
                            xmlCASound.SetAttribute("Delay", csa.m_nDelay.ToString());
                            nChecksum = CRC16Small.GetCRC16Small(nChecksum, csa.m_nDelay.ToString());
                            xmlCASound.SetAttribute("File", pai.m_strLocation + "\\" + pai.m_strAudioFile);
                            nChecksum = CRC16Small.GetCRC16Small(nChecksum, pai.m_strLocation + "\\" + pai.m_strAudioFile);
                            xmlCASounds.AppendChild(xmlCASound);

                        }
                        xmlSlide.AppendChild(xmlCASounds);

                        bAddInData = true;
                    }



                    //add Slide node
                    if (xmlSlide.ChildNodes.Count > 0)
                    {
                        xmlElement.AppendChild(xmlSlide);
                    }
                }

                //add presentation node to document
                xmlRoot.AppendChild(xmlElement);


                // Set last, after every value has been hashed.
                xmlRoot.SetAttribute("Code", nChecksum.ToString());


                //save playaback file and presentation only if add-in has any data

                if (bAddInData)
                {
                    //save playback file
                    xmlPlayback.Save(strPath + "\\" + pcd.m_strPresentationName + "\\" + pcd.m_strPresentationName + "." +
                        PPPlayback.Properties.Resources.str123PPTPlaybackExt);

                    //save and copy presentation file
                    pcd.m_Presentation.SaveCopyAs(
                        strPath + "\\" + pcd.m_strPresentationName + "\\" + pcd.m_strPresentationName,
                        PpSaveAsFileType.ppSaveAsPresentation, MsoTriState.msoTrue);
                }
                else
                {
                    // Throwing here goes to the catch, which deletes the folder if this call
                    // created it.
                    throw new Exception("Presentation does not contain any 123PPT data.");
                }


                //add player setup if needed
                if (bPackWithPlayer)
                {
                    // The player folder is made even when setup.exe is missing, so it can stay
                    // empty.
                    string strPlayerFolder = strPath + "\\" + pcd.m_strPresentationName + "\\" + "123PPT Presentations Player";
                    if (!Directory.Exists(strPlayerFolder))
                    {
                        Directory.CreateDirectory(strPlayerFolder);
                    }
                    string strPlayerSetup = Globals.ThisAddIn.m_clsAddInSettings.m_strAppFolder + @"\123PPT Presentations Player\" + "setup.exe";
                    // A missing setup.exe is skipped without any error.
                    if (File.Exists(strPlayerSetup))
                    {
                        File.Copy(strPlayerSetup, strPlayerFolder + @"\" + "setup.exe", true);
                    }
                }

            }
            catch (Exception ex)
            {
                // Deletes the folder and everything in it, only if this call created it; a folder
                // that was there before may hold the user's own files.
                if (bNewFolder)
                    Directory.Delete(strPath + "\\" + pcd.m_strPresentationName, true);
                throw ex;
            }
        }

        #endregion

        /// <summary>
        /// Releases the player process, deletes the folder and enables the Office UI again. If any
        /// step throws, m_strTempData is still cleared and the UI enabled, so PlaybackPresentation
        /// can start a new playback.
        /// </summary>
        public void m_prPlaybackProcess_Exited(object sender, EventArgs e)
        {
            try
            {
                m_prPlaybackProcess.EnableRaisingEvents = false;
                m_prPlaybackProcess.Close();
                m_prPlaybackProcess.Dispose();
                m_prPlaybackProcess = null;
                Directory.Delete(m_strTempData, true);
                m_strTempData = null;


                //enable image, audio backgrounds
                Globals.ThisAddIn.EnableOfficeUI(true);

            }
            catch (Exception)
            {
                m_strTempData = null;
                Globals.ThisAddIn.EnableOfficeUI(true);
            }

        }
    }



    /// <summary>
    /// Data object, which contain filename and log for packaging and burning 
    /// </summary>
    internal class ThPackData
    {
        //data for packaging and burning presentation
        public string m_strPackTo;
        /// <summary>
        /// Filled by PrepareToSend with results and error texts.
        /// </summary>
        public PackLog m_PackLog;
        public PresentationCustomData m_pcdData;
        /// <summary>
        /// True only when WinZip is found and the data is not meant for CD recording.
        /// </summary>
        public bool m_bZipPresentation;
        public bool m_bIsCDRecording;


        /// <summary>
        /// constructor for file packaging
        /// </summary>
        /// <param name="Pres"></param>
        /// <param name="strPackTo"></param>
        public ThPackData(Presentation Pres, string strPackTo)
        {
            m_pcdData = new PresentationCustomData(Pres);
            m_strPackTo = strPackTo;
            // FindWinZip returns an empty string when nothing is found, so zipping is on whenever
            // it returns any path.
            m_bZipPresentation = Prepare123PPTPresentation.FindWinZip().Length > 0;
            m_PackLog = new PackLog(m_bZipPresentation);
            m_bIsCDRecording = false;
        }

        /// <summary>
        /// constructor for packagig and burning
        /// </summary>
        /// <param name="Pres"></param>
        /// <param name="strPackTo"></param>
        /// <param name="bIsCDRecording"></param>
        public ThPackData(Presentation Pres, string strPackTo, bool bIsCDRecording)
        {
            m_pcdData = new PresentationCustomData(Pres);
            m_strPackTo = strPackTo;
            m_bIsCDRecording = bIsCDRecording;

            //for CD recording zip is alwayes off
            m_bZipPresentation = false;

            //check for zip only if not burning
            if (!m_bIsCDRecording)
            {
                // Only packaging to files looks for WinZip; for CD recording zipping stays off.
                m_bZipPresentation = Prepare123PPTPresentation.FindWinZip().Length > 0;
            }

            m_PackLog = new PackLog(m_bZipPresentation);

        }
    }


    /// <summary>
    /// log for file packaging
    /// </summary>
    internal class PackLog
    {
        public string PresentationName;
        public bool bFolderSucess;
        public bool bZipSuccess;
        public bool bUseZip;
        public bool bSelfSuccess;
        /// <summary>
        /// Starts empty, so Length is 0 and AddErrorString grows it from there.
        /// </summary>
        public string[] saErrors = new string[0];

        public PackLog(bool UseZip)
        {
            bFolderSucess = false;
            bZipSuccess = false;
            bSelfSuccess = false;
            bUseZip = UseZip;
        }

        /// <summary>
        /// Add simple error string to log
        /// </summary>
        /// <param name="strErr"></param>
        public void AddErrorString(string strErr)
        {
            // Grows the array by one and writes the text into the new last slot. Example: with 2
            // errors the size becomes 3 and the text goes to index 2.
            Array.Resize<string>(ref saErrors, saErrors.Length + 1);
            saErrors.SetValue(strErr, saErrors.Length - 1);
        }
    }


    /// <summary>
    /// Function for presentation packaging
    /// </summary>
    internal class Prepare123PPTPresentation
    {
        /// <summary>
        /// Thred procedure for presentation packaging
        /// </summary>
        /// <param name="data"></param>
        public static void PrepareToSendInThread(object data)
        {
            // Takes object so it fits a thread start with one argument. Anything other than a
            // ThPackData throws InvalidCastException here.
            ThPackData MainData = (ThPackData)data;

            PrepareToSend(MainData.m_pcdData, MainData.m_strPackTo, MainData.m_PackLog, MainData.m_bZipPresentation);
        }



        /// <summary>
        /// Function for presentation packaging
        /// </summary>
        /// <param name="pcd"></param>
        /// <param name="strPackTo"></param>
        /// <param name="PLog"></param>
        /// <param name="bZipFiles"></param>
        public static void PrepareToSend(PresentationCustomData pcd, string strPackTo, PackLog PLog, bool bZipFiles)
        {
            // Errors are recorded in PLog, not thrown, so a worker thread ends normally. The
            // package folder is deleted on failure, unless it was there before.
            bool bNewFolder = !Directory.Exists(strPackTo + "\\" + pcd.m_strPresentationName);
            try
            {
                // Packaging copies media (bCopyFiles is true) and adds the player setup when
                // Globals.PackWithPlayer is set.
                Playback123PPTPresentation playpres = new Playback123PPTPresentation();
                playpres.CreatePlaybackFile(pcd, strPackTo, true, Globals.PackWithPlayer);
                // Set once the folder is complete. A zip failure after this leaves it true and is
                // logged in PLog instead.
                PLog.bFolderSucess = true;

                //zip if needed
                if (bZipFiles)
                {
                    // ZipFolder logs its own errors and sets bZipSuccess; its return value is not
                    // used here.
                    ZipFolder(strPackTo, pcd.m_strPresentationName, PLog);
                }
            }
            catch (Exception ex)
            {
                //remove package folder
                try { if (bNewFolder) Directory.Delete(strPackTo + "\\" + pcd.m_strPresentationName, true); }
                catch (Exception) { }
                // ex.ToString() includes the exception type and stack trace in the log text.
                PLog.AddErrorString("Error preparing presentaion.\r\n" + ex.ToString());
            }
        }

        /// <summary>
        /// Search for installed WinZip
        /// </summary>
        /// <returns></returns>
        public static string FindWinZip()
        {
            // Example: InstallLocation C:\Program Files\WinZip gives C:\Program
            // Files\WinZip\winzip32.exe. A missing key yields null and a missing value yields the
            // "" default, and in both cases the result is just \winzip32.exe.
            string strRes = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\WinZip", "InstallLocation", "") + "\\winzip32.exe";
            if (strRes == null || strRes == "\\winzip32.exe")
            {
                // Falls back to the default value of the App Paths key; if that key is missing,
                // the result is null.
                strRes = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\winzip32.exe", "", "");
            }

            // Null becomes "", which callers read as WinZip not installed.
            if (strRes == null)
            {
                strRes = "";
            }

            return strRes;
        }

        /// <summary>
        /// Create zip package without self-extraction
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="strName"></param>
        /// <param name="PLog"></param>
        /// <returns></returns>
        public static bool ZipFolder(string strPath, string strName, PackLog PLog)
        {
            try
            {

                //find winzip
                string strWin = "\"" + FindWinZip() + "\"";
                // An empty FindWinZip result becomes two quote characters after quoting.
                if (strWin == "\"\"")
                {
                    PLog.AddErrorString("WinZip is not installed.");
                    PLog.bZipSuccess = false;

                    return false;
                }

                
               

                // Example: strPath C:\Out and strName Demo make WinZip archive the folder
                // C:\Out\Demo into C:\Out\Demo.zip.
                string strParams = "-min -a -ex -r \"" + strPath + "\\" + strName + ".zip\" \"" + strPath + "\\" + strName + "\"";

                //create arhive
                Process proc = null;
                try
                {
                    // Process.Start gets the path without the quotes added above.
                    proc = Process.Start(strWin.Trim('"'), strParams);
                }
                catch (Exception)
                {
                    proc = null;
                }

                if (proc == null)
                {
                    PLog.AddErrorString("WinZip archiving failed.");
                    PLog.bZipSuccess = false;
                    return false;
                }

                // Blocks the calling thread, checking once a second until WinZip ends, with no
                // timeout.
                while (!proc.HasExited)
                {
                    Thread.Sleep(1000);
                }
                proc.Dispose();

                // Once WinZip ends, the packed folder is deleted so that only the zip remains.
                Directory.Delete(strPath + "\\" + strName, true);

                PLog.bZipSuccess = true;

                return true;
            }
            catch
            {
                // Any exception, including one from the delete, is logged and reported as false.
                PLog.AddErrorString("Archiving error.");
                PLog.bZipSuccess = false;
            }

            return false;
        }


        /// <summary>
        /// Create self-extracting package
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="pLog"></param>
        /// <returns></returns>
        public static bool ZipToExe(string strPath, PackLog pLog)
        {

            // Starts WZSEPE32.EXE from the WinZip folder with strPath in quotes as its only
            // argument, waits for it to end and records the outcome in pLog.bSelfSuccess.
            try
            {
                //find winzip
                string strWin = "\"" + FindWinZip();
                //remove file name
                strWin = strWin.Remove(strWin.LastIndexOf('\\') + 1);
                // Example: C:\WZ\winzip32.exe becomes C:\WZ\WZSEPE32.EXE. With no WinZip found,
                // LastIndexOf gives -1, Remove(0) empties the string and only the bare name
                // WZSEPE32.EXE is started.
                strWin += "WZSEPE32.EXE\"";


                //create arhive
                Process proc = null;
                try
                {
                    proc = Process.Start(strWin.Trim('"'), "\"" + strPath + "\"");
                }
                catch (Exception)
                {
                    proc = null;
                }

                if (proc == null)
                {
                    pLog.AddErrorString("Creating self-extracting archive failed");
                    pLog.bSelfSuccess = false;
                    return false;
                }

                // Blocks the caller, checking once a second, with no timeout.
                while (!proc.HasExited)
                {
                    Thread.Sleep(1000);
                }
                proc.Dispose();

                // True means only that the process started and ended; its exit code is not read.
                pLog.bSelfSuccess = true;

                return true;
            }
            catch
            {
                pLog.AddErrorString("Creating self-extracting archive failed");
                pLog.bSelfSuccess = false;
            }

            return false;
        }

    }



    /// <summary>
    /// class for counting folder size
    /// </summary>
    internal class ShowDirSize
    {
        /// <summary>
        /// The private constructor allows no instances; only the static methods are used.
        /// </summary>
        private ShowDirSize()
        {
        }

        /// <summary>
        /// Count folder size
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        internal static long DirSize(string strPath)
        {

            // Returns 0 for a path that does not exist. An existing path sums the sizes of all
            // files below it, at any depth.
            DirectoryInfo d = new DirectoryInfo(strPath);
            long Size = 0;

            if (d.Exists)
            {
                // Add file sizes.
                FileInfo[] fis = d.GetFiles();
                foreach (FileInfo fi in fis)
                {
                    Size += fi.Length;
                }
                // Add subdirectory sizes.
                DirectoryInfo[] dis = d.GetDirectories();
                foreach (DirectoryInfo di in dis)
                {
                    // Subfolders go through the DirectoryInfo overload, which recurses the same
                    // way.
                    Size += DirSize(di);
                }
            }
            return (Size);
        }


        /// <summary>
        /// Does not check Exists, so a folder that has disappeared makes GetFiles throw
        /// DirectoryNotFoundException. Example: files of 10 and 20 bytes plus a subfolder holding 5
        /// bytes give 35.
        /// </summary>
        internal static long DirSize(DirectoryInfo d)
        {
            long Size = 0;
            // Add file sizes.
            FileInfo[] fis = d.GetFiles();
            foreach (FileInfo fi in fis)
            {
                Size += fi.Length;
            }
            // Add subdirectory sizes.
            DirectoryInfo[] dis = d.GetDirectories();
            foreach (DirectoryInfo di in dis)
            {
                Size += DirSize(di);
            }
            return (Size);
        }
    }
}
