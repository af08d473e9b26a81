/*
 * Loads and saves audio playlists as XML files protected by a 16-bit checksum. Every attribute
 * value written is fed in document order into CRC16Small, and the final value is stored in the
 * Document element's Code attribute; reading repeats the same chain and rejects the file if the
 * sums differ. The file-level methods handle the Document and AddInInfo wrapper and delegate the
 * AudioPlaylist element to the overloads taking an XmlDocument. Audio paths under the add-in's
 * Music folder are swapped for a placeholder on save and back on load.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace PPPlayback
{
    /// <summary>
    /// Class to load/save audio play lists
    /// </summary>
    class AudioPlayList
    {
        /// <summary>
        /// Loop and Shuffle are stored as "True"/"False" by bool.ToString and read back with
        /// bool.Parse.
        /// </summary>
        public bool m_bLoop;                // Loop flag
        public bool m_bShuffle;             // Shuffle flag
        /// <summary>
        /// Items are kept in play order; on save, position i is written as Index i + 1.
        /// </summary>
        public List<AudioPlayListItem> m_AudioList;   // Audio list container
        public string m_strName;            // Playlist's name

        /// <summary>
        /// Both fields are reset at the start of each read and filled when items are skipped;
        /// strErrDescriptions also receives the message when saving fails.
        /// </summary>
        public bool bLoadingErrors;         // true during loading playlist file if missed some files
        public string strErrDescriptions;   // Error description during loading playlist file

        public AudioPlayList()
        {
            m_bLoop = false;
            m_bShuffle = false;
            m_AudioList = new List<AudioPlayListItem>();
        }


        /// <summary>
        /// Read Play list from file
        /// </summary>
        /// <param name="strFileName">FileName</param>
        public void ReadPlayList(string strFileName)
        {
            // iCode1 accumulates the checksum from zero while iCode2 holds the value stored in the
            // Code attribute.
            ushort iCode2, iCode1 = 0;
            bLoadingErrors = false;
            strErrDescriptions = "";
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external entities or DTDs referenced by the file are not fetched.
            xmlDoc.XmlResolver = null;
            string strID;
            try
            {                
                xmlDoc.Load(strFileName);
            }
            catch (XmlException)
            {
                // Malformed XML is reported with this message; exceptions of other types from Load
                // reach the caller as they are.
                throw new Exception("Playlist file is not found or corrupted.");
            }
            
            // Check file version
            XmlNodeList xmlList = xmlDoc.GetElementsByTagName("Document");
            if (xmlList.Count != 1)
            {
                throw new Exception("Playlist file is corrupted.");
            }

            XmlNode xmlNode = xmlList.Item(0);
            XmlAttribute xmlAttr;

            xmlAttr = xmlNode.Attributes["Version"];
            if (xmlAttr == null)
            {
                throw new Exception("Playlist file is corrupted.");
            }
            // The chain order is Version, InstallationID, Edition, then the AudioPlaylist
            // attributes; SavePlayList hashes in exactly this order, so reordering either side
            // makes every existing file fail the check.
            iCode1 = CRC16Small.GetCRC16Small(iCode1, xmlAttr.Value);
            xmlAttr = xmlNode.Attributes["Code"];
            if (xmlAttr == null)
            {
                throw new Exception("Playlist file is corrupted.");
            }
            
            // Code must be a decimal number from 0 to 65535, otherwise ushort.Parse throws.
            iCode2 = ushort.Parse(xmlAttr.Value);
            
            xmlList = xmlDoc.GetElementsByTagName("AddInInfo");
            if (xmlList.Count != 1)
            {
                throw new Exception("Playlist file is corrupted.");
            }

            xmlNode = xmlList.Item(0);
            xmlAttr = xmlNode.Attributes["InstallationID"];
            if (xmlAttr == null)
            {
                throw new Exception("Playlist file is corrupted.");
            }
            strID = xmlAttr.Value;
            // The ID and Edition are hashed before the edition check, but the check itself does
            // not depend on the sum.
            iCode1 = CRC16Small.GetCRC16Small(iCode1, xmlAttr.Value);
            xmlAttr = xmlNode.Attributes["Edition"];
            if (xmlAttr == null)
            {
                throw new Exception("Playlist file is corrupted.");
            }
            iCode1 = CRC16Small.GetCRC16Small(iCode1, xmlAttr.Value);

            // A Deluxe playlist loads anywhere; any other edition loads only when its
            // InstallationID equals this machine's audio installation ID.
            if (xmlAttr.Value != "Deluxe" && strID != Globals.ThisAddIn.m_clsEditionControl.m_strAudioInstallationID)
            {
                throw new Exception("Playlist created by version other than Deluxe can not be used on another computer.");
            }

            // The checksum is compared only after the whole playlist is parsed, so a file with a
            // wrong Code may already have added items to m_AudioList when the exception is thrown.
            ReadPlayList(xmlDoc, ref iCode1);

            if (iCode2 != iCode1)
            {
                throw new Exception("Playlist file is corrupted.");
            }
        }

        /// <summary>
        /// Read Play List from XML format
        /// </summary>
        /// <param name="xmlDoc"></param>
        public void ReadPlayList(XmlDocument xmlDoc, ref ushort crc16)
        {
            // Parses the single AudioPlaylist element and its AudioFile children, extending crc16
            // with each attribute value as it is read; comparing with the stored sum is left to
            // the caller. Items are added to whatever m_AudioList already holds.
            bLoadingErrors = false;
            strErrDescriptions = "";

            // GetElementsByTagName searches the whole document, so exactly one AudioPlaylist
            // element must exist anywhere in it.
            XmlNodeList xmlList = xmlDoc.GetElementsByTagName("AudioPlaylist");
            if (xmlList.Count != 1)
            {
                throw new Exception("Playlist file is corrupted.");
            }

            XmlNode xmlNode = xmlList.Item(0);
            XmlAttribute xmlAttr;
            int iNumbFiles;

            xmlAttr = xmlNode.Attributes["Name"];
            if (xmlAttr == null)
            {
                throw new Exception("Playlist file is corrupted.");
            }
            m_strName = xmlAttr.Value;
            crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
            xmlAttr = xmlNode.Attributes["Files"];
            if (xmlAttr == null)
            {
                throw new Exception("Playlist file is corrupted.");
            }
            // Files is the item count written at save time and is cross-checked against the actual
            // number of AudioFile elements below.
            iNumbFiles = int.Parse(xmlAttr.Value);
            crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
            xmlAttr = xmlNode.Attributes["Loop"];
            if (xmlAttr == null)
            {
                throw new Exception("Playlist file is corrupted.");
            }
            // Loop and Shuffle are hashed before parsing while Name and Files are hashed after
            // being read; only the order among attributes affects the sum.
            crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
            m_bLoop = bool.Parse(xmlAttr.Value);
            xmlAttr = xmlNode.Attributes["Shuffle"];
            if (xmlAttr == null)
            {
                throw new Exception("Playlist file is corrupted.");
            }
            crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
            m_bShuffle = bool.Parse(xmlAttr.Value);

            xmlList =xmlDoc.GetElementsByTagName("AudioFile");
            // An empty list is rejected even when Files says 0, and any count mismatch also
            // rejects the file.
            if (xmlList.Count == 0 || xmlList.Count != iNumbFiles)
            {
                throw new Exception("Playlist file is corrupted. Music or SoundFX files list is empty.");
            }
            // iLostCounter counts skipped items so that later Index values can be shifted down to
            // positions in the shorter list.
            int iLostCounter = 0;
            for (int i = 0; i < xmlList.Count;i++)
            {
                string strFilePath;
                bool bToAdd = true;
                int iIndex;
                AudioPlayListItem pli = new AudioPlayListItem();
                xmlNode = xmlList[i];
                xmlAttr = xmlNode.Attributes["Index"];
                if (xmlAttr == null)
                {
                    throw new Exception("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                // Index is 1-based, as written by SavePlayList.
                iIndex = int.Parse(xmlAttr.Value);

                xmlAttr = xmlNode.Attributes["File"];
                if (xmlAttr == null)
                {
                    throw new Exception("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);

                // The stored path holds the Resources.strAudioPath placeholder in place of the
                // media folder's Music subfolder; replacing it rebuilds an absolute path for this
                // machine.
                strFilePath = xmlAttr.Value.Replace(Properties.Resources.strAudioPath,
                    Globals.ThisAddIn.m_clsAddInSettings.m_strAudioAddInMedia + "\\Music");

                pli.ai = new PPTAudioInfo(Path.GetDirectoryName(strFilePath), Path.GetFileName(strFilePath), true);

                // An item whose audio info cannot be read is still parsed to the end so its
                // attributes keep the checksum in step, but it is not added to the list.
                if (!pli.ai.ReadAudioXML())
                {
                    bToAdd = false;
                    iLostCounter++;
                    bLoadingErrors = true;
                    strErrDescriptions += "\r\n Can not load "
                        + pli.ai.m_strLocation + "\\" + pli.ai.m_strInfoFile + ". File skipped.";
                }

                xmlAttr = xmlNode.Attributes["Repeat"];
                if (xmlAttr == null)
                {
                    throw new Exception("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                pli.RepeatCounter = int.Parse(xmlAttr.Value);

                // For backward compatibility if Volume not found
                xmlAttr = xmlNode.Attributes["Volume"];
                // When Volume is absent the item keeps its default of 100 and nothing is added to
                // the sum for it.
                if (xmlAttr != null)
                {
                    crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                    pli.Volume = int.Parse(xmlAttr.Value);
                }

                xmlAttr = xmlNode.Attributes["FadeInEnabled"];
                if (xmlAttr == null)
                {
                    throw new Exception("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                pli.FadeInEnabled=bool.Parse(xmlAttr.Value);

                xmlAttr = xmlNode.Attributes["FadeInDuration"];
                if (xmlAttr == null)
                {
                    throw new Exception("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                pli.FadeInDuration = int.Parse(xmlAttr.Value);

                xmlAttr = xmlNode.Attributes["FadeInStartLevel"];
                if (xmlAttr == null)
                {
                    throw new Exception("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                pli.FadeInLevel = int.Parse(xmlAttr.Value);

                xmlAttr = xmlNode.Attributes["FadeOutEnabled"];
                if (xmlAttr == null)
                {
                    throw new Exception("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                pli.FadeOutEnabled = bool.Parse(xmlAttr.Value);

                xmlAttr = xmlNode.Attributes["FadeOutDuration"];
                if (xmlAttr == null)
                {
                    throw new Exception("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                pli.FadeOutDuration = int.Parse(xmlAttr.Value);

                xmlAttr = xmlNode.Attributes["FadeOutEndLevel"];
                if (xmlAttr == null)
                {
                    throw new Exception("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                pli.FadeOutLevel = int.Parse(xmlAttr.Value);

                xmlAttr = xmlNode.Attributes["CrossFade"];
                if (xmlAttr == null)
                {
                    throw new Exception("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                pli.CrossFadeEnabled= bool.Parse(xmlAttr.Value);

                xmlAttr = xmlNode.Attributes["PanInEnabled"];
                if (xmlAttr == null)
                {
                    throw new Exception("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                pli.PanInEnabled= bool.Parse(xmlAttr.Value);

                xmlAttr = xmlNode.Attributes["PanInDuration"];
                if (xmlAttr == null)
                {
                    throw new Exception("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                pli.PanInDuration = int.Parse(xmlAttr.Value);

                xmlAttr = xmlNode.Attributes["PanInDirection"];
                if (xmlAttr == null)
                {
                    throw new Exception("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                // Direction values are kept as free text and are not validated here.
                pli.PanInDirection=xmlAttr.Value;

                xmlAttr = xmlNode.Attributes["PanOutEnabled"];
                if (xmlAttr == null)
                {
                    throw new Exception("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                pli.PanOutEnabled = bool.Parse(xmlAttr.Value);

                xmlAttr = xmlNode.Attributes["PanOutDuration"];
                if (xmlAttr == null)
                {
                    throw new Exception("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                pli.PanOutDuration = int.Parse(xmlAttr.Value);

                xmlAttr = xmlNode.Attributes["PanOutDirection"];
                if (xmlAttr == null)
                {
                    throw new Exception("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                pli.PanOutDirection = xmlAttr.Value;

                xmlAttr = xmlNode.Attributes["PanWholeEnabled"];
                if (xmlAttr == null)
                {
                    throw new Exception("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                pli.PanWholeEnabled = bool.Parse(xmlAttr.Value);

                xmlAttr = xmlNode.Attributes["PanWholeDirection"];
                if (xmlAttr == null)
                {
                    throw new Exception("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                pli.PanWholeDirection=xmlAttr.Value;

                if (bToAdd)
                {
                    // The target position is Index minus skipped items: with indices 1, 2, 3 and
                    // item 2 unreadable, item 1 gives 1 - 0 = 1 >= 0 and is appended, item 3 gives
                    // 3 - 1 = 2 >= 1 and is appended, so order is kept. A value below the current
                    // count inserts at that position instead.
                    if (iIndex - iLostCounter >= m_AudioList.Count)
                    {
                        m_AudioList.Add(pli);
                    }
                    else
                    {
                        m_AudioList.Insert(iIndex - iLostCounter, pli);
                    }
                }
            }
        }

        /// <summary>
        /// Save play list in XML format
        /// </summary>
        /// <param name="strFileName"></param>
        public bool SavePlayList(string strFileName)
        {
            // Builds the whole document in memory and writes it only at the end; any exception is
            // caught, described in strErrDescriptions and reported as false.
            try
            {
                XmlDocument xmlDoc;
                XmlElement xmlRoot;
                ushort iCode1 = 0;
                xmlDoc = new XmlDocument();
                xmlRoot = xmlDoc.CreateElement("Document");
                xmlRoot.SetAttribute("Version", "1.0");
                // The version string is hashed first, matching the first value the reader hashes.
                iCode1 = CRC16Small.GetCRC16Small(iCode1, "1.0");

                XmlElement xmlAddIn;

                xmlAddIn = xmlDoc.CreateElement("AddInInfo");
                xmlAddIn.SetAttribute("InstallationID", Globals.ThisAddIn.m_clsEditionControl.m_strAudioInstallationID);
                iCode1 = CRC16Small.GetCRC16Small(iCode1,  Globals.ThisAddIn.m_clsEditionControl.m_strAudioInstallationID);
                // GetAudioEdition reads the registry on each call; it is called once for the
                // attribute and once for the sum.
                xmlAddIn.SetAttribute("Edition", Globals.ThisAddIn.m_clsEditionControl.GetAudioEdition());
                iCode1 = CRC16Small.GetCRC16Small(iCode1, Globals.ThisAddIn.m_clsEditionControl.GetAudioEdition());
                xmlRoot.AppendChild(xmlAddIn);

                // Files written by this method always have the Music path replaced by the
                // placeholder.
                SavePlayList(xmlDoc, xmlRoot, ref iCode1, true);

                // Code is set last because the sum must cover every value hashed so far, including
                // all items; the Code attribute itself is not part of the sum.
                xmlRoot.SetAttribute("Code", iCode1.ToString());

                xmlDoc.AppendChild(xmlRoot);
                // The declaration can only be inserted before the root once the root has been
                // appended.
                xmlDoc.InsertBefore(xmlDoc.CreateXmlDeclaration("1.0", null, null), xmlRoot);
                if (File.Exists(strFileName))
                {
                    // An existing file is deleted before Save writes the new one.
                    File.Delete(strFileName);
                }

                xmlDoc.Save(strFileName);
                return true;
            }
            catch (Exception exc)
            {
                strErrDescriptions = "Error during saving playlist.\r\n" + exc.Message;
                return false;
            }

        }

        /// <summary>
        /// Save Playlist without file names control
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlRoot"></param>
        /// <param name="crc16"></param>
        public void SavePlayList(XmlDocument xmlDoc, XmlElement xmlRoot, ref ushort crc16, bool bReplacePath)
        {
            // Writes the AudioPlaylist element under xmlRoot and extends crc16 in the same
            // attribute order that ReadPlayList(XmlDocument, ref ushort) reads, so a new attribute
            // must be added to both at the same point. With bReplacePath false the absolute file
            // paths are written as they are.
            XmlElement xmlPlst;

            xmlPlst = xmlDoc.CreateElement("AudioPlaylist");
            xmlPlst.SetAttribute("Name", m_strName);
            // m_strName is not set by the constructor and must be assigned before saving, since
            // hashing a null string throws.
            crc16 = CRC16Small.GetCRC16Small(crc16, m_strName);
            xmlPlst.SetAttribute("Files", m_AudioList.Count.ToString());
            crc16 = CRC16Small.GetCRC16Small(crc16, m_AudioList.Count.ToString());
            xmlPlst.SetAttribute("Loop", m_bLoop.ToString());
            crc16 = CRC16Small.GetCRC16Small(crc16, m_bLoop.ToString());
            xmlPlst.SetAttribute("Shuffle", m_bShuffle.ToString());
            crc16 = CRC16Small.GetCRC16Small(crc16, m_bShuffle.ToString());
            XmlElement xmlAudio;                    
            String strFilePath;
            int iIndex;
            AudioPlayListItem pli;

            for (int i = 0; i < m_AudioList.Count; i++)
            {
                pli = m_AudioList[i];
                xmlAudio = xmlDoc.CreateElement("AudioFile");
                // Index is written 1-based, so a three-item list gets 1, 2 and 3.
                iIndex = i + 1;
                xmlAudio.SetAttribute("Index", iIndex.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, iIndex.ToString());

                strFilePath = pli.ai.m_strLocation + "\\" + pli.ai.m_strAudioFile;
                if (bReplacePath)
                {
                    // Only the media folder's Music prefix is replaced; files outside it keep
                    // their full path, which the reader then uses as is.
                    strFilePath = strFilePath.Replace(
                        Globals.ThisAddIn.m_clsAddInSettings.m_strAudioAddInMedia + "\\Music",
                        Properties.Resources.strAudioPath);
                }
                
                xmlAudio.SetAttribute("File", strFilePath);
                crc16 = CRC16Small.GetCRC16Small(crc16, strFilePath);
                
                xmlAudio.SetAttribute("Repeat", pli.RepeatCounter.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, pli.RepeatCounter.ToString());
                // Volume is always written, so files saved here always carry it.
                xmlAudio.SetAttribute("Volume", pli.Volume.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, pli.Volume.ToString());
                xmlAudio.SetAttribute("FadeInEnabled", pli.FadeInEnabled.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, pli.FadeInEnabled.ToString());
                xmlAudio.SetAttribute("FadeInDuration", pli.FadeInDuration.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, pli.FadeInDuration.ToString());
                xmlAudio.SetAttribute("FadeInStartLevel", pli.FadeInLevel.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, pli.FadeInLevel.ToString());
                xmlAudio.SetAttribute("FadeOutEnabled", pli.FadeOutEnabled.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, pli.FadeOutEnabled.ToString());
                xmlAudio.SetAttribute("FadeOutDuration", pli.FadeOutDuration.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, pli.FadeOutDuration.ToString());
                xmlAudio.SetAttribute("FadeOutEndLevel", pli.FadeOutLevel.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, pli.FadeOutLevel.ToString());
                xmlAudio.SetAttribute("CrossFade", pli.CrossFadeEnabled.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, pli.CrossFadeEnabled.ToString());
                xmlAudio.SetAttribute("PanInEnabled", pli.PanInEnabled.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, pli.PanInEnabled.ToString());
                xmlAudio.SetAttribute("PanInDuration", pli.PanInDuration.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, pli.PanInDuration.ToString());
                xmlAudio.SetAttribute("PanInDirection", pli.PanInDirection);
                crc16 = CRC16Small.GetCRC16Small(crc16, pli.PanInDirection);
                xmlAudio.SetAttribute("PanOutEnabled", pli.PanOutEnabled.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, pli.PanOutEnabled.ToString());
                xmlAudio.SetAttribute("PanOutDuration", pli.PanOutDuration.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, pli.PanOutDuration.ToString());
                xmlAudio.SetAttribute("PanOutDirection", pli.PanOutDirection);
                crc16 = CRC16Small.GetCRC16Small(crc16, pli.PanOutDirection);
                xmlAudio.SetAttribute("PanWholeEnabled", pli.PanWholeEnabled.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, pli.PanWholeEnabled.ToString());
                xmlAudio.SetAttribute("PanWholeDirection", pli.PanWholeDirection);
                crc16 = CRC16Small.GetCRC16Small(crc16, pli.PanWholeDirection);
                xmlPlst.AppendChild(xmlAudio);
            }

            xmlRoot.AppendChild(xmlPlst);
        }


        /// <summary>
        /// Copy Music files to user folder, and check if such files already exists
        /// </summary>
        /// <param name="strCopyTo">User folder</param>
        /// <param name="strNewLocation">User Folder</param>
        public void CopyAudioFiles(string strCopyTo, string strNewLocation)
        {
            // Creates the destination folder if needed, then copies each item's audio file into it
            // by file name.
            if (!Directory.Exists(strCopyTo))
            {
                Directory.CreateDirectory(strCopyTo);
            }
            string strDestination;
            foreach (AudioPlayListItem pli in m_AudioList)
            {
                strDestination = strCopyTo + "\\" + Path.GetFileName(pli.ai.m_strAudioFile);
                // An existing file of the same name is kept and not copied over, so two items with
                // equal file names from different folders end up sharing one copy.
                if (!File.Exists(strDestination))
                {
                    File.Copy(pli.ai.m_strLocation + "\\" + pli.ai.m_strAudioFile, strDestination, true);
                }
                // Every item's location is switched to strNewLocation whether or not a copy was
                // made; strNewLocation is not checked against strCopyTo.
                pli.ai.m_strLocation = strNewLocation;
            }
        }
    }
}
