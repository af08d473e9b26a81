using Microsoft.Win32;

namespace PPPlayback
{
    partial class PPTEditionControl
    {
        /// <summary>
        /// Takes the installation IDs that the audio and video add-ins created on this machine.
        /// Writes nothing.
        /// </summary>
        /// <returns>false when neither add-in has an ID</returns>
        private bool CreateInstallationID()
        {
            m_strAudioInstallationID = ReadInstallationID(Properties.Resources.strAudioRegKey);
            m_strVideoInstallationID = ReadInstallationID(Properties.Resources.strVideoRegKey);

            return (m_strAudioInstallationID != "" || m_strVideoInstallationID != "");
        }

        private static string ReadInstallationID(string strRegKey)
        {
            // A missing key gives null, a missing value "".
            string strID = Registry.GetValue(strRegKey, "InstallationID", "") as string;
            if (strID == null)
                return "";
            return strID;
        }
    }
}
