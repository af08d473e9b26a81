using Microsoft.Win32;
using System;

namespace PPAudio
{
	internal partial class PPTAudioEditionControl
	{
		/// <summary>
		/// Sets m_strInstallationID to this machine's installation ID. The ID is created once and
		/// kept under strRegKey, value InstallationID (PPPlayback reads it there); later calls
		/// read it back. The activation codes take slices up to character 29 of it. Returns false
		/// when the stored value is too short to be an ID. A registry write without the rights
		/// for it throws UnauthorizedAccessException, which CheckActivation reports as 3.
		/// </summary>
		private bool CreateInstallationID()
		{
			string text = (string)Registry.GetValue(Properties.Resources.strRegKey, "InstallationID", "");
			if (text == null || text == "")
			{
				text = Guid.NewGuid().ToString("D").ToUpperInvariant();
				Registry.SetValue(Properties.Resources.strRegKey, "InstallationID", text, RegistryValueKind.String);
			}
			if (text.Length < 29)
			{
				return false;
			}
			this.m_strInstallationID = text;
			return true;
		}
	}
}
