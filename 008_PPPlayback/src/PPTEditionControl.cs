using System;
using System.Text;
using Microsoft.Win32;
using Microsoft.Office.Interop.PowerPoint;
using System.Diagnostics;
using System.Management;
using System.Windows.Forms;

namespace PPPlayback
{
    partial class PPTEditionControl
    {
        public string m_strAudioInstallationID;
        public string m_strVideoInstallationID;

        public PPTEditionControl()
        {
            m_strVideoInstallationID = "";
            m_strAudioInstallationID = "";
        }
        public string GetVideoEdition()
        {
            string strEdition = "Trial";

            try
            {
                // Get and Check the Video Activation Key
                //
                string strKey = (string)Microsoft.Win32.Registry.GetValue(Properties.Resources.strVideoRegKey, "Service", "");

                // Check if Valid Activation Key. otherwise it is a Trial
                //
                if (strKey == GetVideoDeluxeActivationCode()) strEdition = "Deluxe";
                else if (strKey == GetVideoStandardActivationCode()) strEdition = "Standard";
                else if (strKey == GetVideoLiteActivationCode()) strEdition = "Lite";
            }
            catch (Exception)
            {
                strEdition = "Trial";
            }
            return strEdition;
        }
        public string GetAudioEdition()
        {
            string strEdition = "Trial";

            try
            {
                // Get and Check the Audio Activation Key
                //
                string strKey = (string)Microsoft.Win32.Registry.GetValue(Properties.Resources.strAudioRegKey, "Service", "");

            // Check if Valid Activation Key. otherwise it is a Trial
            //
            if (strKey == GetAudioDeluxeActivationCode()) strEdition = "Deluxe";
            else if (strKey == GetAudioStandardActivationCode()) strEdition = "Standard";
            else if (strKey == GetAudioLiteActivationCode()) strEdition = "Lite";
            }
            catch (Exception)
            {
                strEdition = "Trial";
            }
            return strEdition;
        }
        public void CheckActivation()
        {
            try
            {

                if (m_strAudioInstallationID == "" && m_strVideoInstallationID == "")
                {
                    if (!CreateInstallationID())
                    {
                        return;
                    }
                }
            } catch (UnauthorizedAccessException)
            {

            }
        }

        public string GetAudioDeluxeActivationCode()
        {
            string strRetString = "";
            string strEncoderVersion = GetFileVersionCode("LORNENOR.2_PPAudio2007");

            // Split Serial Number in 3 Parts
            // and add Encoder Version No
            //

            for (int i = 4; i > -1; i -= 2)
            {
                string strTempString = m_strAudioInstallationID.Substring((i * 5), 4) + strEncoderVersion;

                strRetString += CRC16Small.GetCRC16Small(0, strTempString).ToString("00000");
            }

            return strRetString;
        }

        public string GetAudioStandardActivationCode()
        {
            string strRetString = "";
            string strEncoderVersion = GetFileVersionCode("LORNENOR.2_PPAudio2007");

            // Split Serial Number in 3 Parts
            // and add Encoder Version No
            //

            for (int i = 5; i > -1; i -= 2)
            {
                string strTempString = m_strAudioInstallationID.Substring((i * 5), 4) + strEncoderVersion;

                strRetString += CRC16Small.GetCRC16Small(0, strTempString).ToString("00000");
            }

            return strRetString;
        }

        public string GetAudioLiteActivationCode()
        {
            string strRetString = "";
            string strEncoderVersion = GetFileVersionCode("LORNENOR.2_PPAudio2007");

            // Split Serial Number in 3 Parts
            // and add Encoder Version No
            //

            for (int i = 0; i < 3; i ++)
            {
                string strTempString = m_strAudioInstallationID.Substring((i * 10), 9) + strEncoderVersion;

                strRetString += CRC16Small.GetCRC16Small(0, strTempString).ToString("00000");
            }
            return strRetString;
        }

        public string GetVideoDeluxeActivationCode()
        {
            string strRetString= "";
            string strEncoderVersion = GetFileVersionCode("LORNENOR.1_PPVideoBackgrounds2007");

            // Split Serial Number in 3 Parts
            // and add Encoder Version No
            //

            for( int i = 0; i < 6; i += 2 )
            { 
                string strTempString = m_strVideoInstallationID.Substring((i * 5), 4) + strEncoderVersion;

                strRetString += CRC16Small.GetCRC16Small(0, strTempString).ToString("00000");
            }
            
            return strRetString;
        }
        public string GetVideoStandardActivationCode()
        {
            string strRetString = "";
            string strEncoderVersion = GetFileVersionCode("LORNENOR.1_PPVideoBackgrounds2007");

            // Split Serial Number in 3 Parts
            // and add Encoder Version No
            //
            for (int i = 1; i < 6; i += 2)
            {
                string strTempString = m_strVideoInstallationID.Substring((i * 5), 4) + strEncoderVersion;

                strRetString += CRC16Small.GetCRC16Small(0, strTempString).ToString("00000");
            }

            return strRetString;
        }

        public string GetVideoLiteActivationCode()
        {
            string strRetString = "";
            string strEncoderVersion = GetFileVersionCode("LORNENOR.1_PPVideoBackgrounds2007");

            // Split Serial Number in 3 Parts
            // and add Encoder Version No
            //

            for (int i = 3; i > 0; i--)
            {
                string strTempString = m_strVideoInstallationID.Substring((i * 5), 4) + strEncoderVersion;

                strRetString += CRC16Small.GetCRC16Small(0, strTempString).ToString("00000");
            }
            return strRetString;
        }
        public static string GetFileVersionCode(string strProgID)
        {
            string strRetString = "";

            try
            {
                Type MyType;
                MyType = Type.GetTypeFromProgID(strProgID);
                string strFilePath = MyType.Assembly.Location;
                FileVersionInfo MyFileVersionObject = FileVersionInfo.GetVersionInfo(strFilePath);
                strRetString = String.Format("{0}.{1}", MyFileVersionObject.FileMajorPart.ToString(), MyFileVersionObject.FileMinorPart.ToString());
            }
            catch (System.Exception)
            {
                strRetString = "";
            }
            return strRetString;
        }
        
    }
}
