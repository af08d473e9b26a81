using PPPlayback.Properties;
using System;
using Microsoft.Win32;
using System.IO;

namespace PPPlayback
{
    class AddInSettings
    {
        public string m_strAudioAddInMedia;
        public string m_strVideoLocation;
        public string m_strPlayerPath;
        public string m_strTempFolder;
        public string m_strAppFolder;

        public AddInSettings()
        {
            m_strAudioAddInMedia = "";
            m_strVideoLocation = "";
            m_strPlayerPath = "";
            m_strTempFolder = "";
            m_strAppFolder = "";
        }

        public int ReadAddInSettings()
        {
            // Get and Validate the App Folder Key
            //
            m_strAppFolder = (string)Registry.GetValue(Properties.Resources.strRegKey, "AppPath", "");
            if( m_strAppFolder == null )
            {
                // App Folder Key Problem
                //
                return 3;
            }
            if( m_strAppFolder.EndsWith( "\\" )) m_strAppFolder = m_strAppFolder.Substring( 0, m_strAppFolder.Length - 1 );

        // Get the Audio Media Location Key and Strip any trailing '\'
            //
            m_strAudioAddInMedia = (string)Microsoft.Win32.Registry.GetValue(Properties.Resources.strAudioRegKey, "MediaLocation", "");
            if (m_strAudioAddInMedia == null) m_strAudioAddInMedia = "";
            if (m_strAudioAddInMedia.EndsWith("\\")) m_strAudioAddInMedia = m_strAudioAddInMedia.Substring(0, m_strAudioAddInMedia.Length - 1);

            // Get the Video Location Key and Strip any trailing "\"
            //
            m_strVideoLocation = (string)Microsoft.Win32.Registry.GetValue(Properties.Resources.strVideoRegKey, "VideoLocation", "");
            if (m_strVideoLocation == null) m_strVideoLocation = "";
            if (m_strVideoLocation.EndsWith("\\")) m_strVideoLocation = m_strVideoLocation.Substring(0, m_strVideoLocation.Length - 1);

            // Get and Validate the Temp Folder Key, Strip any Trailing '\' and Create Directory if it does not exist..
            //
            m_strTempFolder = (string)Registry.GetValue(Properties.Resources.strRegKey, "TempFolder", "C:\\Temp");
            if( m_strTempFolder == null )
            {
                // Temp Folder Key Problem
            //
                return 3;
            }
            if( m_strTempFolder.EndsWith( "\\" )) m_strTempFolder = m_strTempFolder.Substring( 0, m_strTempFolder.Length - 1 );
            if( m_strTempFolder != null && !Directory.Exists( m_strTempFolder )) Directory.CreateDirectory( m_strTempFolder );

            // Get the Player Path
            //
            m_strPlayerPath = (string)Registry.GetValue(Properties.Resources.strPlayerRegKey, "Path", "");
            if (m_strPlayerPath == null) m_strPlayerPath = "";


            // Check to see if both the Audio and Video Keys are missing
            //
            if (m_strAudioAddInMedia == "" && m_strVideoLocation == "")
            {
                return 1;
            }
            if( m_strPlayerPath == "" || !File.Exists( m_strPlayerPath ))
            { 
                return 2;
            }
            // Everything ok
            //

            return 0;
        }
}
}
