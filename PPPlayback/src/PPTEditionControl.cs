/*
 * Decides which edition of the audio and video add-ins is active by comparing a registry "Service"
 * value with activation codes computed from the installation IDs and the installed component's
 * file version. Each code joins three CRC16Small sums of different slices of the ID plus the
 * version, each printed as five digits. The installation ID fields must be filled before the
 * edition methods can return anything but Trial; CheckActivation calls CreateInstallationID when
 * both are empty.
 */
using System;
using System.Diagnostics;
using System.Management;
using Microsoft.Win32;

namespace PPPlayback
{
    /// <summary>
    /// Class to check Add-in Edition and activation conditions
    /// </summary>
    partial class PPTEditionControl
    {
        /// <summary>
        /// Both IDs need at least 29 characters for every code below; a shorter one makes Substring
        /// throw.
        /// </summary>
        public string m_strAudioInstallationID = null;
        public string m_strVideoInstallationID = null;

        public PPTEditionControl()
        {
            m_strVideoInstallationID = "";
            m_strAudioInstallationID = "";
        }

        /// <summary>
        /// Returns Video background installed edition
        /// </summary>
        /// <returns>Edition name</returns>
        public string GetVideoEdition()
        {
            // Any failure, including a short installation ID making Substring throw, falls back to
            // Trial; otherwise the first matching code wins in Deluxe, Standard, Lite order.
            string strEdition="Trial";
            try
            {
                // A missing key gives null and a missing value gives "", and neither equals a
                // computed code, which is always 15 digits.
                string strActivation = (string)Registry.GetValue(Properties.Resources.strVideoRegKey, "Service", "");
                if (strActivation == GetVideoDeluxeActivationCode())
                {
                    strEdition = "Deluxe";
                }
                else if (strActivation == GetVideoStandardActivationCode())
                {
                    strEdition = "Standard";
                }
                else if (strActivation == GetVideoLiteActivationCode())
                {
                    strEdition = "Lite";
                }
            }
            catch (Exception)
            {
                strEdition = "Trial";
            }
            return strEdition;
        }

        /// <summary>
        /// Returns Audio installed edition
        /// </summary>
        /// <returns></returns>
        public string GetAudioEdition()
        {
            // Same decision as GetVideoEdition, made against the audio registry key and the audio
            // codes.
            string strEdition = "Trial";
            try
            {
                string strActivation = (string)Registry.GetValue(Properties.Resources.strAudioRegKey, "Service", "");
                if (strActivation == GetAudioDeluxeActivationCode())
                {
                    strEdition = "Deluxe";
                }
                else if (strActivation == GetAudioStandardActivationCode())
                {
                    strEdition = "Standard";
                }
                else if (strActivation == GetAudioLiteActivationCode())
                {
                    strEdition = "Lite";
                }
            }
            catch (Exception)
            {
                strEdition = "Trial";
            }

            return strEdition;
        }      

        /// <summary>
        /// Check product activation and create Installation ID when required
        /// </summary>
        public void CheckActivation()
        {
            // Only an UnauthorizedAccessException from this step is swallowed; other exceptions
            // reach the caller.
            try
            {
                // Create installation ID when none is present
                if (m_strAudioInstallationID == "" && m_strVideoInstallationID == "")
                {
                    if (!CreateInstallationID())
                        return;
                } 
            }
            catch (System.UnauthorizedAccessException)
            {
            }
        }

        /// <summary>
        /// Returns Audio Deluxe activation code
        /// </summary>
        /// <returns>Activation code</returns>
        public string GetAudioDeluxeActivationCode()
        {
            string strCode = "";
            string strFileVersion = GetFileVersionCode("123PPT.2_PPAudio2003");
            string strID;
            int i;

            // The slice start is i + 4 * i = 5i, so i = 4, 2, 0 reads 4 characters at 20, 10 and
            // 0; each slice gets the version appended, is summed from 0, and each sum is padded to
            // five digits, e.g. 42 becomes 00042.
            for (i = 4; i >= 0; i = i - 2)
            {
                strID = m_strAudioInstallationID.Substring(i + 4 * i, 4);
                strID += strFileVersion;
                strCode += CRC16Small.GetCRC16Small(0, strID).ToString("00000");
            }
    
            return strCode;
        }

        /// <summary>
        /// Returns Audio Standard activation code
        /// </summary>
        /// <returns>Activation code</returns>
        public string GetAudioStandardActivationCode()
        {
            string strCode = "";
            string strFileVersion = GetFileVersionCode("123PPT.2_PPAudio2003");
            string strID;
            int i;
          
            // i = 5, 3, 1 gives starts 25, 15 and 5, so the ID needs at least 29 characters.
            for (i = 5; i >= 0; i = i - 2)
            {
                strID = m_strAudioInstallationID.Substring(i + 4 * i, 4);
                strID += strFileVersion;
                strCode += CRC16Small.GetCRC16Small(0, strID).ToString("00000");
            }
    
            return strCode;
        }


        /// <summary>
        /// Returns Audio Lite activation code
        /// </summary>
        /// <returns>Activation code</returns>
        public string GetAudioLiteActivationCode()
        {
            string strCode = "";
            string strFileVersion = GetFileVersionCode("123PPT.2_PPAudio2003");
            string strID;
            int i;

            // Here the start is i + 9 * i = 10i with 9-character slices, giving starts 0, 10 and
            // 20.
            for (i = 0; i < 3; i++)
            {
                strID = m_strAudioInstallationID.Substring(i + 9 * i, 9);
                strID += strFileVersion;
                strCode += CRC16Small.GetCRC16Small(0, strID).ToString("00000");
            }

            return strCode;
        }     

        /// <summary>
        /// Returns Video Background Deluxe activation code
        /// </summary>
        /// <returns></returns>
        public string GetVideoDeluxeActivationCode()
        {
            string strCode = "";
            string strFileVersion = GetFileVersionCode("123PPT.1_PPVideoBackgrounds2003");
            string strID;
            int i;

            // Starts are 0, 10 and 20 for i = 0, 2, 4, the same slices as the audio Deluxe code in
            // reverse order.
            for (i = 0; i < 6; i = i + 2)
            {
                strID = m_strVideoInstallationID.Substring(i + 4 * i, 4);
                strID += strFileVersion;
                strCode += CRC16Small.GetCRC16Small(0, strID).ToString("00000");
            }

            return strCode;
        }

        /// <summary>
        /// Returns Video Background Standard activation code
        /// </summary>
        /// <returns></returns>
        public string GetVideoStandardActivationCode()
        {
            string strCode = "";
            string strFileVersion = GetFileVersionCode("123PPT.1_PPVideoBackgrounds2003");
            string strID;
            int i;

            // Starts are 5, 15 and 25 for i = 1, 3, 5.
            for (i = 1; i < 6; i = i + 2)
            {
                strID = m_strVideoInstallationID.Substring(i + 4 * i, 4);
                strID += strFileVersion;
                strCode += CRC16Small.GetCRC16Small(0, strID).ToString("00000");
            }

            return strCode;
        }

        /// <summary>
        /// Returns Video Background Lite activation code
        /// </summary>
        /// <returns></returns>
        public string GetVideoLiteActivationCode()
        {
            string strCode = "";
            string strFileVersion = GetFileVersionCode("123PPT.1_PPVideoBackgrounds2003");
            string strID;
            int i;

            // Counting down, i = 3, 2, 1 gives starts 15, 10 and 5.
            for (i = 3; i > 0; i--)
            {
                strID = m_strVideoInstallationID.Substring(i + 4 * i, 4);
                strID += strFileVersion;
                strCode += CRC16Small.GetCRC16Small(0, strID).ToString("00000");
            }

            return strCode;
        }

        /// <summary>
        /// Get File Version Code by Progb ID
        /// </summary>
        /// <param name="strProgID">Prog ID</param>
        /// <returns>File version code </returns>
        public static string GetFileVersionCode(string strProgID)
        {
            // Looks up the COM type registered under the ProgID and formats its assembly's file
            // version as major.minor, for example "2.1"; any failure, such as an unregistered
            // ProgID, yields "" and the codes are then computed without a version part.
            try
            {
                string strFileName = Type.GetTypeFromProgID(strProgID).Assembly.Location;
                FileVersionInfo fv = FileVersionInfo.GetVersionInfo(strFileName);
                return (String.Format("{0}.{1}", fv.FileMajorPart.ToString(), fv.FileMinorPart.ToString()));
            }
            catch (Exception)
            {
                return ("");
            }
        }       
    }
}
