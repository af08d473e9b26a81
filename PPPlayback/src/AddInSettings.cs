/*
 * Loads the add-in's folder and player paths from the registry into public string fields and
 * reports the first blocking problem as a numeric code. ReadAddInSettings must run before the
 * fields are used, since the constructor only sets them all to empty strings. Other code reads
 * m_strAudioAddInMedia to map playlist path placeholders to real files.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace PPPlayback
{
    /// <summary>
    /// Class to read add-in setting from Registry. Returns Add-in's settings or error cod.
    /// </summary>
    class AddInSettings
    {
        public string m_strAudioAddInMedia = null; // Add-in Audio Media folder
        public string m_strVideoLocation = null; // Add-in Video location
        public string m_strPlayerPath = null; // Audio Player path
        public string m_strTempFolder = null; // Add-in Temp Folder
        public string m_strAppFolder = null; // Add-in Application path

        public AddInSettings()
        {
            m_strAudioAddInMedia = "";
            m_strVideoLocation = "";
            m_strPlayerPath = "";
            m_strTempFolder = "";
            m_strAppFolder = "";
        }

        /// <summary>
        /// Read add-in settings from Registry.
        /// </summary>
        /// <returns> 0 - no errors; 1 - both Audio Media and Video folders not found;
        /// 2 - Playlist Player or media player not found; 3 - can't read application folder</returns>
        public int ReadAddInSettings()
        {
            // Registry.GetValue returns null when the key itself is missing and the "" default
            // when only the value is missing, so code 3 means the application key is absent.
            m_strAppFolder = (string)Registry.GetValue(Properties.Resources.strRegKey, "AppPath", "");
            if (m_strAppFolder == null)
                return 3;

            // Only one trailing backslash is removed, so "C:\App\" becomes "C:\App" and later code
            // can append "\" plus a name.
            if (m_strAppFolder.EndsWith(@"\"))
            {
                m_strAppFolder = m_strAppFolder.Substring(0, m_strAppFolder.Length - 1);
            }

            // A missing audio key or value leaves an empty string, which is not an error by
            // itself.
            m_strAudioAddInMedia = (string)Registry.GetValue(Properties.Resources.strAudioRegKey, "MediaLocation", "");
            if (m_strAudioAddInMedia == null)
                m_strAudioAddInMedia = "";         
           
            if (m_strAudioAddInMedia.EndsWith(@"\"))
            {
                m_strAudioAddInMedia = m_strAudioAddInMedia.Substring(0, m_strAudioAddInMedia.Length - 1);
            }

            m_strVideoLocation = (string)Registry.GetValue(Properties.Resources.strVideoRegKey, "VideoLocation", "");
            if (m_strVideoLocation == null)
                m_strVideoLocation = "";

            if (m_strVideoLocation.EndsWith(@"\"))
            {
                m_strVideoLocation = m_strVideoLocation.Substring(0, m_strVideoLocation.Length - 1);
            }

            // With no TempFolder value the folder falls back to C:\Temp, and the folder is created
            // on disk before any later return code is decided.
            m_strTempFolder = (string)Registry.GetValue(Properties.Resources.strRegKey, "TempFolder", @"C:\Temp");
            if (m_strTempFolder == null)
                return 3;
            if (m_strTempFolder.EndsWith(@"\"))
            {
                m_strTempFolder = m_strTempFolder.Substring(0, m_strTempFolder.Length - 1);
            }
            if (m_strTempFolder != null && !Directory.Exists(m_strTempFolder))
            {
                Directory.CreateDirectory(m_strTempFolder);
            }

            m_strPlayerPath = (string)Registry.GetValue(Properties.Resources.strPlayerRegKey, "Path", "");
            if (m_strPlayerPath == null)
                m_strPlayerPath = "";

            // Code 1 is checked before code 2, so a missing media folder is reported even when the
            // player is also missing; either media location alone is enough.
            if (m_strAudioAddInMedia=="" && m_strVideoLocation=="")
                return 1;

            // The player must be an existing file, not just a registry entry.
            if (m_strPlayerPath == "" || !File.Exists(m_strPlayerPath))
                return 2;

            return 0;
        }
    }
}
