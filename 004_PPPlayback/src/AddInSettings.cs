using System;
using System.IO;
using Microsoft.Win32;

namespace PPPlayback
{
    class AddInSettings
    {
        #region Data members

        public string m_strAudioAddInMedia;
        public string m_strVideoLocation;
        public string m_strPlayerPath;
        public string m_strTempFolder;
        public string m_strAppFolder;

        #endregion


        #region Constructor

        public AddInSettings()
        {
            m_strAudioAddInMedia = "";
            m_strVideoLocation = "";
            m_strPlayerPath = "";
            m_strTempFolder = "";
            m_strAppFolder = "";
        }
        #endregion

      
        #region Read settings from registry

        /// <summary>
        /// Returns 0 when every setting is usable and 1 when neither audio media nor video location
        /// is set. Returns 2 when the player path is empty or its file is missing, and 3 when the
        /// key holding AppPath or TempFolder is absent.
        /// </summary>
        public int ReadAddInSettings()
        {
            // Registry.GetValue returns null when the key itself is absent, and the given default
            // when only the value is missing.
            m_strAppFolder = (string)Registry.GetValue(Properties.Resources.strRegKey, "AppPath", "");
            
            if (m_strAppFolder == null)
                return 3;

            // Only one trailing backslash is dropped, so callers can append "\\" plus a name.
            if (m_strAppFolder.EndsWith("\\"))
                m_strAppFolder = m_strAppFolder.Substring(0, m_strAppFolder.Length - 1);

            m_strAudioAddInMedia = (string)Registry.GetValue(Properties.Resources.strAudioRegKey, "MediaLocation", "");

            if (m_strAudioAddInMedia == null)
                m_strAudioAddInMedia = "";

            if (m_strAudioAddInMedia.EndsWith("\\"))
                m_strAudioAddInMedia = m_strAudioAddInMedia.Substring(0, m_strAudioAddInMedia.Length - 1);

            m_strVideoLocation = (string)Registry.GetValue(Properties.Resources.strVideoRegKey, "VideoLocation", "");

            if (m_strVideoLocation == null)
                m_strVideoLocation = "";

            if (m_strVideoLocation.EndsWith("\\"))
                m_strVideoLocation = m_strVideoLocation.Substring(0, m_strVideoLocation.Length - 1);

			m_strTempFolder = (string)Registry.GetValue(Properties.Resources.strRegKey, "TempFolder", @"C:\Temp");

            if (m_strTempFolder == null)
                return 3;

            if (m_strTempFolder.EndsWith("\\"))
                m_strTempFolder = m_strTempFolder.Substring(0, m_strTempFolder.Length - 1);

            // The temp folder is created before the checks for codes 1 and 2, so it exists even
            // when those are returned.
            if(m_strTempFolder != null)
                if (!(Directory.Exists(m_strTempFolder)))
                    Directory.CreateDirectory(m_strTempFolder);

            m_strPlayerPath = (string)Registry.GetValue(Properties.Resources.strPlayerRegKey, "Path", "");

            if (m_strPlayerPath == null)
                m_strPlayerPath = "";

            if ((m_strAudioAddInMedia == "") && 
                (m_strVideoLocation == ""))
                return 1;

            if ((m_strPlayerPath == "") || (!File.Exists(m_strPlayerPath)))
                return 2;

            return 0;
        }

        #endregion
    
    }
}
