/*
 * Reads, writes and checks the XML side files that go with each audio track or sound effect, and
 * reads and writes playlists that reference those side files. Both formats fold each significant
 * attribute value, in a fixed order, into a running ushort with CRC16Small.GetCRC16Small and store
 * the result in a Code attribute. On reading, the same values are folded in the same order and
 * compared with Code, so any reorder on one side must be mirrored on the other. Both formats also
 * carry the current installation ID, and reading rejects files whose ID does not match. Two static
 * worker methods take a boxed ThConvertData or ThImportAudioData and report counts and errors back
 * through that object.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Xml.XPath;
using System.Windows.Forms;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using PPAudio;

namespace PPAudio
{
    /// <summary>
    /// Describes one media clip: the side XML file (m_strInfoFile) in folder m_strLocation and the
    /// audio file it names (m_strAudioFile), both resolved relative to that folder.
    /// </summary>
    class PPTAudioInfo
    {
        /// <summary>
        /// Display name; ReadAudioXML fills it from the root element's Name attribute and
        /// CreateAudioXML writes it there.
        /// </summary>
        public string m_strName;
        public string m_strLocation;
        public string m_strInfoFile;
        /// <summary>
        /// Bare file name with no directory part; ReadAudioXML rejects values that contain one.
        /// </summary>
        public string m_strAudioFile;
        /// <summary>
        /// Whole seconds, truncated from the detected stream length and raised to at least 1 by
        /// ReadAudioXML.
        /// </summary>
        public int m_LengthInSeconds;
        /// <summary>
        /// Selects the element and type names: AudioTrack / "Audio Track" when true, SoundEffect /
        /// "Sound effect" when false.
        /// </summary>
        public bool m_bIsAudio;
        public bool m_bIsValid;
        /// <summary>
        /// Set by ReadAudioXML when it fails, so callers can show why a clip was rejected.
        /// </summary>
        public string m_strInvalidDescription;

        /// <summary>
        /// Leaves location and info file empty, so ReadAudioXML will throw "Class is not
        /// initialized." until both are assigned.
        /// </summary>
        public PPTAudioInfo()
        {
            m_strName = "";
            m_strLocation = "";
            m_strInfoFile = "";
            m_strAudioFile = "";
            m_bIsValid = false;
            m_bIsAudio = true;
            m_strInvalidDescription = "Not initialized.";
        }

        /// <summary>
        /// Starts as audio or sound effect with its folder and side file set; the name and audio
        /// file stay empty until ReadAudioXML fills them.
        /// </summary>
        public PPTAudioInfo(string strLocation, string strInfoFile, bool bIsAudio)
        {
            m_strName = "";
            m_strLocation = strLocation;
            m_strInfoFile = strInfoFile;
            m_strAudioFile = "";
            m_bIsValid = false;
            m_bIsAudio = bIsAudio;
            m_strInvalidDescription = "Not initialized.";
        }

        /// <summary>
        /// Formats m_LengthInSeconds as HH:MM:SS with two-digit fields, e.g. 3725 gives 1 hour,
        /// remainder 125, 2 minutes, 5 seconds, so "01:02:05".
        /// </summary>
        public string GetDurationString()
        {
            int nHours, nMinutes, nSeconds;

            nHours = m_LengthInSeconds / 3600;
            nMinutes = (m_LengthInSeconds % 3600) / 60;
            // The extra % 3600 has no effect on the result, since x % 3600 % 60 equals x % 60.
            nSeconds = m_LengthInSeconds % 3600 % 60;

            return nHours.ToString("00") + ":" + nMinutes.ToString("00") + ":" + nSeconds.ToString("00");
        }

        /// <summary>
        /// Lowercases the extension and checks whether the formats resource contains it; callers
        /// pass the text after the last dot, without the dot.
        /// </summary>
        public static bool isFormatSupported(string strFormat)
        {
            return Properties.Resources.strFormats.Contains(strFormat.ToLower());
        }

        /// <summary>
        /// Loads and checks the side file, returns true only when every check passes, and on
        /// failure stores a message in m_strInvalidDescription and returns false instead of
        /// throwing. Checks run in file order: root type, installation ID, audio file name and
        /// presence, format, then the file size, stream count and stream length measured now
        /// against the stored values, and finally the Code value. The fold order of values must
        /// match CreateAudioXML exactly.
        /// </summary>
        public bool ReadAudioXML()
        {
            try
            {
                ushort crc16Xml;
                ushort crc16 = 0;
                
                Int64 nAudioFileSize;
                Int64 nAudioFileStreamLength;

                // Default names for a music track; replaced below for sound effects so error
                // messages and expected element names match the clip kind.
                string INFO_TYPE = "Audio Track";
                string INFO_HEADER = "AudioTrack";

                if (!m_bIsAudio)
                {
                    INFO_TYPE = "Sound effect";
                    INFO_HEADER = "SoundEffect";
                }
                // Both parts are needed to build the path; this is the one failure reported
                // through the generic catch as "Unhandled exception." because it is not a
                // MediaClipException.
                if (m_strLocation == "" || m_strInfoFile == "")
                {
                    throw new Exception("Class is not initialized.");
                }
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, loading does not fetch external resources such as DTDs
                // referenced by the file.
                xmlDoc.XmlResolver = null;
                try
                {
                    xmlDoc.Load(m_strLocation + "\\" + m_strInfoFile);
                }
                catch (Exception)
                {
                    throw new MediaClipException(INFO_TYPE + " information file not found or corrupted.");
                }
                // GetElementsByTagName searches the whole document, so exactly one element with
                // this name must appear anywhere in it.
                XmlNodeList nl = xmlDoc.GetElementsByTagName(INFO_HEADER);
                if (nl.Count != 1)
                {
                    throw new MediaClipException(INFO_TYPE + " information file corrupted.");
                }
                XmlNode xmlRoot = nl.Item(0);
                XmlAttribute xmlAttr = xmlRoot.Attributes["Code"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException(INFO_TYPE + " information file corrupted.");
                }
                // Stored value to compare at the end; a non-numeric Code throws a FormatException
                // and ends in the generic catch.
                crc16Xml = ushort.Parse(xmlAttr.Value);
                xmlAttr = xmlRoot.Attributes["Name"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException(INFO_TYPE + " information file corrupted.");
                }
                // Fold starts from 0 with the root Name, then Type, InstallationID, AudioFile
                // Name, Length, Streams, StreamLength, the same order CreateAudioXML uses.
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                m_strName = xmlAttr.Value;
                
                xmlAttr = xmlRoot.Attributes["Type"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException(INFO_TYPE + " information file corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                if (xmlAttr.Value != INFO_TYPE)
                {
                    throw new MediaClipException(INFO_TYPE + " information file corrupted.");
                }
                nl = xmlDoc.GetElementsByTagName("AddInInfo");
                if (nl.Count != 1)
                {
                    throw new MediaClipException(INFO_TYPE + " information file corrupted.");
                }
                xmlRoot = nl.Item(0);
                xmlAttr = xmlRoot.Attributes["InstallationID"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException(INFO_TYPE + " information file corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                if (xmlAttr.Value != Globals.ThisAddIn.m_clsEditionControl.m_strInstallationID && xmlAttr.Value != "BuildIn")
                {
                    throw new MediaClipException("This music or soundFX file is protected and managed under copyright. © 2008 Example Media.\r\nTo purchase and include this media in your presentation please visit http://www.media-vendor.example");
                }
                nl = xmlDoc.GetElementsByTagName("AudioFile");
                if (nl.Count != 1)
                {
                    throw new MediaClipException(INFO_TYPE + " information file corrupted.");
                }
                xmlRoot = nl.Item(0);
                xmlAttr = xmlRoot.Attributes["Name"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException(INFO_TYPE + " information file corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                // Path.GetFileName returns the value unchanged only when it has no directory part,
                // so the audio file must sit directly in m_strLocation.
                if (Path.GetFileName(xmlAttr.Value) != xmlAttr.Value)
                {
                    throw new MediaClipException(INFO_TYPE + " information file corrupted.");
                }
                m_strAudioFile = xmlAttr.Value;
                if (!File.Exists(m_strLocation + "\\" + m_strAudioFile))
                {
                    throw new MediaClipException(INFO_TYPE + " file is missed.");
                }
                // Extension is the text after the last dot, e.g. "Track.MP3" gives "MP3", which
                // isFormatSupported lowercases before checking.
                if (!isFormatSupported(m_strAudioFile.Substring(m_strAudioFile.LastIndexOf('.')+1)))
                {
                    throw new MediaClipException(INFO_TYPE + " is not supported.");
                }

                FileInfo fi = new FileInfo(m_strLocation + "\\" + m_strAudioFile);
                nAudioFileSize = fi.Length;

                // Opens the audio file with the DexterLib media detector to read the stream count
                // and length that must match the stored values.
                DexterLib.MediaDet md = new DexterLib.MediaDetClass();
                md.Filename = m_strLocation + "\\" + m_strAudioFile;
                int nOutputStreams = md.OutputStreams;

                // StreamLength is in seconds, so this is milliseconds truncated, e.g. 12.3456 s
                // gives 12345; it must equal the stored StreamLength attribute.
                nAudioFileStreamLength = (int)(md.StreamLength * 1000);
                // Truncates to whole seconds; a clip of 0.4 s gives 0 and is then raised to 1.
                m_LengthInSeconds = (int)md.StreamLength;
                if (m_LengthInSeconds < 1)
                {
                    m_LengthInSeconds = 1;
                }
                // Releases the COM object right away rather than waiting for garbage collection.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(md);
                md = null;

                xmlAttr = xmlRoot.Attributes["Length"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException(INFO_TYPE + " information file corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                // Stored size in bytes must equal the current file size; any change to the audio
                // file fails here.
                if (Int64.Parse(xmlAttr.Value) != nAudioFileSize)
                {
                    throw new MediaClipException(INFO_TYPE + " not authorized to be used with current installation of LORNENOR Music & SoundFX Studio");
                }
                xmlAttr = xmlRoot.Attributes["Streams"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException(INFO_TYPE + " information file corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                if (int.Parse(xmlAttr.Value) != nOutputStreams)
                {
                    throw new MediaClipException(INFO_TYPE + " not authorized to be used with current installation of LORNENOR Music & SoundFX Studio");
                }
                xmlAttr = xmlRoot.Attributes["StreamLength"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException(INFO_TYPE + " information file corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                if (Int64.Parse(xmlAttr.Value) != nAudioFileStreamLength)
                {
                    throw new MediaClipException(INFO_TYPE + " not authorized to be used with current installation of LORNENOR Music & SoundFX Studio");
                }
                // Compared only after every field is folded, so a mismatch here means a stored
                // value differs from what CreateAudioXML folded.
                if (crc16Xml != crc16)
                {
                   throw new MediaClipException(INFO_TYPE + " information file corrupted.");
                }
                return true;
            }
            catch (MediaClipException mcEx)
            {
                m_bIsValid = false;
                m_strInvalidDescription = mcEx.Message;
                // Turns "Audio Track ..." messages into "Music Track ..."; sound effect messages
                // contain no "Audio" and stay unchanged.
                m_strInvalidDescription = m_strInvalidDescription.Replace("Audio", "Music");
                return false;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a parse error or a media detector error, is logged
                // only when error logging is enabled in the add-in settings.
                if (Globals.ThisAddIn.m_clsAddInSettings.m_bLogErrors)
                {
                    Globals.ThisAddIn.m_ErrorLog.LogError("PPTAudioInfoReadAudioXML(" + m_strLocation + "," + m_strInfoFile + ").", ex);
                }
                m_bIsValid = false;
                m_strInvalidDescription = "Unhandled exception.";
                return false;
            }
        }

        /// <summary>
        /// Writes the side file for m_strAudioFile, which must already be in m_strLocation, along
        /// with m_strName and m_strInfoFile. It measures size, stream count and stream length in
        /// milliseconds, folds each value in the order ReadAudioXML checks them, and writes the
        /// result as Code. Exceptions are not caught here and go to the caller.
        /// </summary>
        public void CreateAudioXML()
        {
            Int64 nAudioFileSize;
            Int64 nAudioFileStreamLength;
            ushort crc16 = 0;
            string INFO_TYPE = "Audio Track";
            string INFO_HEADER = "AudioTrack";
            
            if(!m_bIsAudio)
            {
                INFO_TYPE = "Sound effect";
                INFO_HEADER = "SoundEffect";
            }
            // FileInfo.Length is the byte count that ReadAudioXML later compares with the current
            // file.
            FileInfo fi = new FileInfo(m_strLocation + "\\" + m_strAudioFile);
            nAudioFileSize = fi.Length;

            DexterLib.MediaDet md = new DexterLib.MediaDetClass();
            md.Filename = m_strLocation + "\\" + m_strAudioFile;
            int nOutputStreams = md.OutputStreams;

            // Same milliseconds value as in ReadAudioXML: seconds times 1000, truncated.
            nAudioFileStreamLength = (long)(md.StreamLength * 1000);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(md);
            md = null;
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlASoundTrack = xmlDoc.CreateElement(INFO_HEADER);
            xmlASoundTrack.SetAttribute("Name", m_strName);
            // Values are folded in the same order the attributes are written: Name, Type,
            // InstallationID, AudioFile Name, Length, Streams, StreamLength.
            crc16 = CRC16Small.GetCRC16Small(crc16, m_strName);
            xmlASoundTrack.SetAttribute("Type", INFO_TYPE);
            crc16 = CRC16Small.GetCRC16Small(crc16, INFO_TYPE);
            xmlDoc.AppendChild(xmlASoundTrack);

            XmlElement xmlAddInInfo = xmlDoc.CreateElement("AddInInfo");
            xmlAddInInfo.SetAttribute("InstallationID", Globals.ThisAddIn.m_clsEditionControl.m_strInstallationID);
            crc16 = CRC16Small.GetCRC16Small(crc16, Globals.ThisAddIn.m_clsEditionControl.m_strInstallationID);
            xmlASoundTrack.AppendChild(xmlAddInInfo);

            XmlElement XmlAudioFileInfo = xmlDoc.CreateElement("AudioFile");
            XmlAudioFileInfo.SetAttribute("Name", m_strAudioFile);
            crc16 = CRC16Small.GetCRC16Small(crc16, m_strAudioFile);
            XmlAudioFileInfo.SetAttribute("Length", nAudioFileSize.ToString());
            crc16 = CRC16Small.GetCRC16Small(crc16, nAudioFileSize.ToString());
            XmlAudioFileInfo.SetAttribute("Streams", nOutputStreams.ToString());
            crc16 = CRC16Small.GetCRC16Small(crc16, nOutputStreams.ToString());
            XmlAudioFileInfo.SetAttribute("StreamLength", nAudioFileStreamLength.ToString());
            crc16 = CRC16Small.GetCRC16Small(crc16, nAudioFileStreamLength.ToString());

            xmlASoundTrack.AppendChild(XmlAudioFileInfo);

            // Code is set last because it covers every value folded above; it is an attribute of
            // the root, so its place among the attributes does not matter to the reader.
            xmlASoundTrack.SetAttribute("Code", crc16.ToString());
            // Adds the XML declaration ahead of the root element.
            xmlDoc.InsertBefore(xmlDoc.CreateXmlDeclaration("1.0", null, null), xmlASoundTrack);
            // Any existing side file is removed first, so the new one fully replaces it.
            if (File.Exists(m_strLocation + "\\" + m_strInfoFile))
            {
                File.Delete(m_strLocation + "\\" + m_strInfoFile);
            }
            xmlDoc.Save(m_strLocation + "\\" + m_strInfoFile);
        }

        /// <summary>
        /// Copies strSource into m_strLocation under its own file name, overwriting any file of
        /// that name, then writes the side file for it; m_strLocation, m_strInfoFile and m_strName
        /// must be set first.
        /// </summary>
        public void ConvertAudioTo123ppt(string strSource)
        {
            m_strAudioFile = Path.GetFileName(strSource);
            File.Copy(strSource, m_strLocation + "\\" + m_strAudioFile, true);
            CreateAudioXML();
        }

        /// <summary>
        /// Thread entry point: data must be a ThConvertData. Each file is converted on its own, so
        /// one failure does not stop the rest; successes raise nActConverted and failures set
        /// bErrors and append the file path plus CRLF to strErrorsDescription.
        /// </summary>
        public static void ConvertAudioTo123pptInThread(object data)
        {
            foreach(string strFile in ((ThConvertData)data).saFiles)
            {
                try
                {
                    PPTAudioInfo clsAi = new PPTAudioInfo();
                    clsAi.m_strLocation = ((ThConvertData)data).strPath;
                    clsAi.m_bIsAudio = ((ThConvertData)data).bToAudio;
                    // Side file name is the source name without extension plus the audio or sound
                    // resource extension, e.g. "Intro.mp3" becomes "Intro." followed by that
                    // extension; the same base name is used as the display name.
                    clsAi.m_strInfoFile = Path.GetFileNameWithoutExtension(strFile);
                    clsAi.m_strName = clsAi.m_strInfoFile;
                    if (clsAi.m_bIsAudio)
                    {
                        clsAi.m_strInfoFile = clsAi.m_strInfoFile + "." + Properties.Resources.str123PPTAudioExt;
                    }
                    else
                    {
                        clsAi.m_strInfoFile = clsAi.m_strInfoFile + "." + Properties.Resources.str123PPTSoundExt;
                    }
                    // Any exception from copying, measuring or saving lands in the catch below and
                    // marks this file as an error.
                    clsAi.ConvertAudioTo123ppt(strFile);
                    ((ThConvertData)data).nActConverted++;
                }
                catch (Exception)
                {
                    ((ThConvertData)data).bErrors = true;
                    ((ThConvertData)data).strErrorsDescription = ((ThConvertData)data).strErrorsDescription + strFile + "\r\n";
                }
            }
        }

        /// <summary>
        /// Thread entry point: data must be a ThImportAudioData. Each listed side file is validated
        /// with ReadAudioXML and, if valid, copied with its audio file into strDestination.
        /// bSuccess starts true and is cleared by any failure; messages build up in ErrorMessage
        /// and successes raise nActualImported.
        /// </summary>
        public static void ImportAudioInThread(object data)
        {
            ((ThImportAudioData)data).bSuccess = true;

            foreach (string strFileName in ((ThImportAudioData)data).saFileNames)
            {
                try
                {
                    string strSource;
                    string strInfoFile;
                    // Extension comparison is exact, so anything other than "." plus the audio
                    // resource extension is treated as a sound effect.
                    bool bAudio = (Path.GetExtension(strFileName) == "." + Properties.Resources.str123PPTAudioExt);
                    strInfoFile = Path.GetFileName(strFileName);
                    // Strips the file name and one separator to get the folder, e.g. "C:\a\b.x" (8
                    // chars) minus "b.x" (3) minus 1 gives "C:\a"; a path with no folder gives a
                    // negative length, and Substring throws into the copy-error catch.
                    strSource = strFileName.Substring(0, strFileName.Length - strInfoFile.Length - 1);
                    PPTAudioInfo clsAi = new PPTAudioInfo(strSource, strInfoFile, bAudio);
                    // A rejected clip is reported with ReadAudioXML's message and skipped without
                    // copying anything.
                    if (!clsAi.ReadAudioXML())
                    {
                        ((ThImportAudioData) data).bSuccess = false;
                        ((ThImportAudioData)data).ErrorMessage = ((ThImportAudioData)data).ErrorMessage + "\r\nFile " + strFileName + " - " + clsAi.m_strInvalidDescription;
                        continue;
                    }
                    // The side file is copied before the audio file, and both overwrite files of
                    // the same name in the destination.
                    File.Copy(strFileName, ((ThImportAudioData)data).strDestination + "\\" + strInfoFile, true);
                    File.Copy(strSource + "\\" + clsAi.m_strAudioFile, ((ThImportAudioData)data).strDestination + "\\" + clsAi.m_strAudioFile, true);
                    ((ThImportAudioData)data).nActualImported++;
                }
                catch (Exception excImportFile)
                {
                    ((ThImportAudioData)data).bSuccess = false;
                    ((ThImportAudioData)data).ErrorMessage = ((ThImportAudioData)data).ErrorMessage +
                         "\r\nFile copy error! " + excImportFile.Message;
                }
            }
        }

    }


    /// <summary>
    /// Ordered list of tracks with loop and shuffle flags, saved to and read from a playlist XML
    /// file protected by a Code value and tied to the current installation ID.
    /// </summary>
    class AudioPlayList
    {
        public bool Loop;   // True if playlist should be looped
        public bool Shuffle;    // True if playlist should be shuffled
        public List<AudioPlayListItem> AudioList;   // List of the audio in playlist
        public string strName;  // Name of the playlist
        public bool bLoadingErrors; // true if there were errors during playlist reading
        public string strErrDescriptions;   // errors while reading playlist description
        public List<string> slMissedFiles;  // list of files in playlist that were not found or corrupted

        /// <summary>
        /// Starts empty with loop and shuffle off; strName and the error fields stay unset until a
        /// read.
        /// </summary>
        public AudioPlayList()
        {
            Loop = false;
            Shuffle = false;
            AudioList = new List<AudioPlayListItem>();
            slMissedFiles = new List<string>();
            m_strFile = string.Empty;
        }

        /// <summary>
        /// Path of the playlist file last passed to ReadPlayList; it is used to find tracks whose
        /// stored path has no folder.
        /// </summary>
        string m_strFile;

        /// <summary>
        /// Reads a full playlist file, throwing MediaClipException on any structural problem, a
        /// foreign installation ID or a Code mismatch. Fold order is Version, InstallationID,
        /// Edition, then everything the XmlDocument overload folds. Tracks that fail to load do not
        /// throw; they are reported through bLoadingErrors, strErrDescriptions and slMissedFiles.
        /// </summary>
        public void ReadPlayList(string strFileName)
        {
            m_strFile = strFileName;
            ushort crc16Xml;
            ushort crc16 = 0;

            bLoadingErrors = false;
            strErrDescriptions = "";
            slMissedFiles.Clear();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            // Only XmlException is converted to the playlist message; other load errors, such as a
            // missing file, reach the caller unchanged.
            try
            {
                xmlDoc.Load(strFileName);
            }
            catch (XmlException)
            {
                throw new MediaClipException("Playlist file is not found or corrupted.");
            }
            XmlNodeList nl = xmlDoc.GetElementsByTagName("Document");
            if (nl.Count != 1)
            {
                throw new MediaClipException("Playlist file is corrupted.");
            }
            XmlNode xmlRoot = nl.Item(0);
            XmlAttribute xmlAttr = xmlRoot.Attributes["Version"];
            if (xmlAttr == null)
            {
                throw new MediaClipException("Playlist file is corrupted.");
            }
            crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
            xmlAttr = xmlRoot.Attributes["Code"];
            if (xmlAttr == null)
            {
                throw new MediaClipException("Playlist file is corrupted.");
            }
            // Stored value to compare after all other values are folded; Code itself is not
            // folded.
            crc16Xml = ushort.Parse(xmlAttr.Value);
            nl = xmlDoc.GetElementsByTagName("AddInInfo");
            if (nl.Count != 1)
            {
                throw new MediaClipException("Playlist file is corrupted.");
            }
            xmlRoot = nl.Item(0);
            xmlAttr = xmlRoot.Attributes["InstallationID"];
            if (xmlAttr == null)
            {
                throw new MediaClipException("Playlist file is corrupted.");
            }
            string strInstallationID = xmlAttr.Value;
            crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
            xmlAttr = xmlRoot.Attributes["Edition"];
            if (xmlAttr == null)
            {
                throw new MediaClipException("Playlist file is corrupted.");
            }
            crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
            // Checked after Edition is folded; unlike audio side files, playlists have no
            // "BuildIn" exception.
            if (strInstallationID != Globals.ThisAddIn.m_clsEditionControl.m_strInstallationID)
            {
                throw new MediaClipException("Playlist created on another computer and can not be used.");
            }

            // The overload folds the playlist values into the same crc16 and also resets the error
            // fields.
            ReadPlayList(xmlDoc, ref crc16);

            if (crc16Xml != crc16)
            {
                throw new MediaClipException("Playlist file is corrupted.");
            }
        }

        /// <summary>
        /// Reads the single AudioPlaylist element from any document, folding Name, Files, Loop,
        /// Shuffle and then each track's attributes into crc16. Files must equal the number of
        /// AudioFile elements and be non-zero. Every track's attributes are read and folded even
        /// when its audio fails to load, so the check value still matches the file; only loaded
        /// tracks are added to AudioList.
        /// </summary>
        public void ReadPlayList(XmlDocument xmlDoc, ref ushort crc16)
        {
            bLoadingErrors = false;
            strErrDescriptions = "";
            slMissedFiles.Clear();

            XmlNodeList nl = xmlDoc.GetElementsByTagName("AudioPlaylist");
            if (nl.Count != 1)
            {
                throw new MediaClipException("Playlist file is corrupted.");
            }
            XmlNode xmlRoot = nl.Item(0);
            XmlAttribute xmlAttr = xmlRoot.Attributes["Name"];
            if (xmlAttr == null)
            {
                throw new MediaClipException("Playlist file is corrupted.");
            }
            strName = xmlAttr.Value;
            crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
            xmlAttr = xmlRoot.Attributes["Files"];
            if (xmlAttr == null)
            {
                throw new MediaClipException("Playlist file is corrupted.");
            }
            // Declared track count; compared below with the number of AudioFile elements found.
            int nAudioFilesInPlaylist = int.Parse(xmlAttr.Value);
            crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
            xmlAttr = xmlRoot.Attributes["Loop"];
            if (xmlAttr == null)
            {
                throw new MediaClipException("Playlist file is corrupted.");
            }
            crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
            Loop = bool.Parse(xmlAttr.Value);
            xmlAttr = xmlRoot.Attributes["Shuffle"];
            if (xmlAttr == null)
            {
                throw new MediaClipException("Playlist file is corrupted.");
            }
            crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
            Shuffle = bool.Parse(xmlAttr.Value);

            nl = xmlDoc.GetElementsByTagName("AudioFile");
            // Counts every AudioFile element in the document, so no other element of that name may
            // appear alongside the playlist.
            if (nl.Count == 0 || nl.Count != nAudioFilesInPlaylist)
            {
                throw new MediaClipException("Playlist file is corrupted. Music tracks list is empty.");
            }
            // Number of tracks skipped so far; used to shift later Index positions down.
            int nErrors = 0;
            for (int i = 0; i < nl.Count; i++ )
            {
                string strFile;
                bool bIfToAdd = true;
                XmlNode xmlNd = nl[i];
                xmlAttr = xmlNd.Attributes["Index"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                int pos = int.Parse(xmlAttr.Value);
                xmlAttr = xmlNd.Attributes["File"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                // The resource path placeholder in the stored path is replaced with the configured
                // media location plus "\Music", giving a real file path.
                strFile = xmlAttr.Value.Replace(Properties.Resources.strAudioPath, Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Music");
                AudioPlayListItem ple = new AudioPlayListItem();
                ple.ai = new PPTAudioInfo(Path.GetDirectoryName(strFile), Path.GetFileName(strFile), true);
                // A stored path with no folder gives an empty directory name, so the track is
                // looked up next to the playlist file.
                if (ple.ai.m_strLocation == string.Empty)
                {
                    ple.ai.m_strLocation = Path.GetDirectoryName(m_strFile);
                }
                // ReadAudioXML returns false instead of throwing, so a bad track is recorded and
                // skipped while reading continues.
                if (!ple.ai.ReadAudioXML())
                {
                    bIfToAdd = false;
                    nErrors++;
                    bLoadingErrors = true;
                    // Turns the media location back into the placeholder so messages and
                    // slMissedFiles show paths in the stored form.
                    strFile = ple.ai.m_strLocation.Replace(Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Music", Properties.Resources.strAudioPath);
                    strErrDescriptions = strErrDescriptions + "\r\n Can not load " + strFile + "\\" + ple.ai.m_strInfoFile + ". File skipped.";
                    slMissedFiles.Add(strFile + "\\" + ple.ai.m_strInfoFile);
                }
                
                xmlAttr = xmlNd.Attributes["Repeat"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                ple.RepeatCounter = int.Parse(xmlAttr.Value);
                // Volume is optional and folded only when present, so a file without it still
                // passes the Code check.
                xmlAttr = xmlNd.Attributes["Volume"];
                if (xmlAttr != null)
                {
                    crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                    ple.Volume = int.Parse(xmlAttr.Value);
                }
                xmlAttr = xmlNd.Attributes["FadeInEnabled"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                ple.FadeInEnabled = bool.Parse(xmlAttr.Value);
                xmlAttr = xmlNd.Attributes["FadeInDuration"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                ple.FadeInDuration = int.Parse(xmlAttr.Value);
                xmlAttr = xmlNd.Attributes["FadeInStartLevel"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                ple.FadeInLevel = int.Parse(xmlAttr.Value);
                xmlAttr = xmlNd.Attributes["FadeOutEnabled"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                ple.FadeOutEnabled = bool.Parse(xmlAttr.Value);
                xmlAttr = xmlNd.Attributes["FadeOutDuration"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                ple.FadeOutDuration = int.Parse(xmlAttr.Value);
                xmlAttr = xmlNd.Attributes["FadeOutEndLevel"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                ple.FadeOutLevel = int.Parse(xmlAttr.Value);
                xmlAttr = xmlNd.Attributes["CrossFade"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                ple.CrossFadeEnabled = bool.Parse(xmlAttr.Value);

                xmlAttr = xmlNd.Attributes["PanInEnabled"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                ple.PanInEnabled = bool.Parse(xmlAttr.Value);
                xmlAttr = xmlNd.Attributes["PanInDuration"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                ple.PanInDuration = int.Parse(xmlAttr.Value);
                xmlAttr = xmlNd.Attributes["PanInDirection"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                ple.PanInDirection = xmlAttr.Value;

                xmlAttr = xmlNd.Attributes["PanOutEnabled"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                ple.PanOutEnabled = bool.Parse(xmlAttr.Value);
                xmlAttr = xmlNd.Attributes["PanOutDuration"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                ple.PanOutDuration = int.Parse(xmlAttr.Value);
                xmlAttr = xmlNd.Attributes["PanOutDirection"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                ple.PanOutDirection = xmlAttr.Value;

                xmlAttr = xmlNd.Attributes["PanWholeEnabled"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                ple.PanWholeEnabled = bool.Parse(xmlAttr.Value);
                xmlAttr = xmlNd.Attributes["PanWholeDirection"];
                if (xmlAttr == null)
                {
                    throw new MediaClipException("Playlist file is corrupted.");
                }
                crc16 = CRC16Small.GetCRC16Small(crc16, xmlAttr.Value);
                ple.PanWholeDirection = xmlAttr.Value;

                if (bIfToAdd)
                {
                    // Index is 1-based, as SavePlayList writes it; with Index 1, 2, 3 and track 2
                    // skipped, track 3 gives 3 - 1 = 2, which is at least the count of 1, so it is
                    // appended. Insert is used only when the shifted Index is below the current
                    // count.
                    if ((pos - nErrors >= AudioList.Count))
                    {
                        AudioList.Add(ple);
                    }
                    else
                    {
                        AudioList.Insert(pos - nErrors, ple);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the whole playlist to strFileName with the current installation ID and edition,
        /// replacing any existing file. Returns true on success; on any exception returns false
        /// with the message in strErrDescriptions.
        /// </summary>
        public bool SavePlayList(string strFileName)
        {
            try
            {
                ushort crc16 = 0;
                XmlDocument xmlDoc = new XmlDocument();

                // Fold order here is Version, InstallationID, Edition, then the playlist values,
                // matching ReadPlayList(string).
                XmlElement xmlDocument = xmlDoc.CreateElement("Document");
                xmlDocument.SetAttribute("Version", "1.0");
                crc16 = CRC16Small.GetCRC16Small(crc16, "1.0");
                XmlElement xmlAddInInfo = xmlDoc.CreateElement("AddInInfo");
                xmlAddInInfo.SetAttribute("InstallationID", Globals.ThisAddIn.m_clsEditionControl.m_strInstallationID);
                crc16 = CRC16Small.GetCRC16Small(crc16, Globals.ThisAddIn.m_clsEditionControl.m_strInstallationID);
                xmlAddInInfo.SetAttribute("Edition", Globals.ThisAddIn.m_clsEditionControl.m_strEdition);
                crc16 = CRC16Small.GetCRC16Small(crc16, Globals.ThisAddIn.m_clsEditionControl.m_strEdition);
                xmlDocument.AppendChild(xmlAddInInfo);

                // Adds the AudioPlaylist element under Document and continues folding into the
                // same crc16.
                SavePlayList(xmlDoc, xmlDocument, ref crc16);

                // Set only after all values are folded so it covers the whole playlist.
                xmlDocument.SetAttribute("Code", crc16.ToString());

                xmlDoc.AppendChild(xmlDocument);
                xmlDoc.InsertBefore(xmlDoc.CreateXmlDeclaration("1.0", null, null), xmlDocument);
                // Existing file is deleted so the save fully replaces it.
                if (File.Exists(strFileName))
                {
                    File.Delete(strFileName);
                }
                xmlDoc.Save(strFileName);
                return true;
            }
            catch (Exception exSave)
            {
                strErrDescriptions = "Error during saving playlist.\r\n" + exSave.Message;
                return false;
            }

        }

        /// <summary>
        /// Appends an AudioPlaylist element under xmlRoot, folding each written value into crc16 in
        /// the same order the XmlDocument overload of ReadPlayList reads them. Volume is always
        /// written here, although the reader treats it as optional.
        /// </summary>
        public void SavePlayList(XmlDocument xmlDoc, XmlElement xmlRoot, ref ushort crc16)
        {   
            XmlElement xmlAPL = xmlDoc.CreateElement("AudioPlaylist");
            xmlAPL.SetAttribute("Name", strName);
            crc16 = CRC16Small.GetCRC16Small(crc16, strName);
            // Files holds the track count that the reader compares with the number of AudioFile
            // elements.
            xmlAPL.SetAttribute("Files", AudioList.Count.ToString());
            crc16 = CRC16Small.GetCRC16Small(crc16, AudioList.Count.ToString());
            // bool.ToString gives "True" or "False", which bool.Parse reads back; the strings
            // themselves are folded, so their exact text matters.
            xmlAPL.SetAttribute("Loop", Loop.ToString());
            crc16 = CRC16Small.GetCRC16Small(crc16, Loop.ToString());
            xmlAPL.SetAttribute("Shuffle", Shuffle.ToString());
            crc16 = CRC16Small.GetCRC16Small(crc16, Shuffle.ToString());

            for(int i=0; i < AudioList.Count; i++)
            {
                AudioPlayListItem ple = AudioList[i];
                XmlElement xmlAF = xmlDoc.CreateElement("AudioFile");
                // Indexes are written 1-based in list order, which the reader uses to place
                // tracks.
                int nIndex = i+1;
                xmlAF.SetAttribute("Index", nIndex.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, nIndex.ToString());
                // The configured media location plus "\Music" is replaced with the placeholder, so
                // the stored path does not depend on where media is installed; ReadPlayList
                // reverses this replacement.
                string strxmlAf = ple.ai.m_strLocation.Replace(Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Music", Properties.Resources.strAudioPath) + "\\" + ple.ai.m_strInfoFile;
                xmlAF.SetAttribute("File", strxmlAf);
                crc16 = CRC16Small.GetCRC16Small(crc16, strxmlAf);
                xmlAF.SetAttribute("Repeat", ple.RepeatCounter.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, ple.RepeatCounter.ToString());
                xmlAF.SetAttribute("Volume", ple.Volume.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, ple.Volume.ToString());
                xmlAF.SetAttribute("FadeInEnabled", ple.FadeInEnabled.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, ple.FadeInEnabled.ToString());
                xmlAF.SetAttribute("FadeInDuration", ple.FadeInDuration.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, ple.FadeInDuration.ToString());
                xmlAF.SetAttribute("FadeInStartLevel", ple.FadeInLevel.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, ple.FadeInLevel.ToString());
                xmlAF.SetAttribute("FadeOutEnabled", ple.FadeOutEnabled.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, ple.FadeOutEnabled.ToString());
                xmlAF.SetAttribute("FadeOutDuration", ple.FadeOutDuration.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, ple.FadeOutDuration.ToString());
                xmlAF.SetAttribute("FadeOutEndLevel", ple.FadeOutLevel.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, ple.FadeOutLevel.ToString());
                xmlAF.SetAttribute("CrossFade", ple.CrossFadeEnabled.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, ple.CrossFadeEnabled.ToString());

                xmlAF.SetAttribute("PanInEnabled", ple.PanInEnabled.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, ple.PanInEnabled.ToString());
                xmlAF.SetAttribute("PanInDuration", ple.PanInDuration.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, ple.PanInDuration.ToString());
                xmlAF.SetAttribute("PanInDirection", ple.PanInDirection);
                crc16 = CRC16Small.GetCRC16Small(crc16, ple.PanInDirection);

                xmlAF.SetAttribute("PanOutEnabled", ple.PanOutEnabled.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, ple.PanOutEnabled.ToString());
                xmlAF.SetAttribute("PanOutDuration", ple.PanOutDuration.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, ple.PanOutDuration.ToString());
                xmlAF.SetAttribute("PanOutDirection", ple.PanOutDirection);
                crc16 = CRC16Small.GetCRC16Small(crc16, ple.PanOutDirection);

                xmlAF.SetAttribute("PanWholeEnabled", ple.PanWholeEnabled.ToString());
                crc16 = CRC16Small.GetCRC16Small(crc16, ple.PanWholeEnabled.ToString());
                xmlAF.SetAttribute("PanWholeDirection", ple.PanWholeDirection);
                crc16 = CRC16Small.GetCRC16Small(crc16, ple.PanWholeDirection);

                xmlAPL.AppendChild(xmlAF);
            }
            xmlRoot.AppendChild(xmlAPL);
        }        
     
    }

}
