/*
 * Reads the add-in's options from the registry into public fields, then checks that the media
 * folder and the player can be found. One trailing backslash is removed from each folder path so
 * later code can append sub-folder names, and the temp folder is created if it is missing. The int
 * result tells the caller what is missing: 1 for the media location, 2 for the player, and 0 when
 * both are found.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows.Forms;

namespace PPAudio
{
	internal class AddInSettings
	{
		public string m_strTempFolder;

		public bool m_bLogErrors;

		public string m_strLogPath;

		public string m_strMediaLocation;

		public string m_strPlayerPath;

		public bool m_bUIAdvancedMode;

		public AddInSettings()
		{
			this.m_strTempFolder = "";
			this.m_bLogErrors = false;
			this.m_strLogPath = "";
			this.m_strMediaLocation = "";
			this.m_strPlayerPath = "";
			this.m_bUIAdvancedMode = false;
		}

		public int ReadAddInSettings()
		{
			// Registry.GetValue returns null when the key itself is absent and returns the default
			// when only the value is absent, so the ?? covers both cases. bool.Parse accepts
			// "true" or "false" in any letter case and throws FormatException on anything else.
			this.m_bLogErrors = bool.Parse((string)Registry.GetValue(Properties.Resources.strRegKey, "LogErrors", "false") ?? "false");
			this.m_strLogPath = (string)Registry.GetValue(Properties.Resources.strRegKey, "LogPath", "") ?? "";
			// Only one trailing backslash is removed: "D:\Media\" becomes "D:\Media", so a later
			// join such as + "\\Music" has a single separator.
			if (this.m_strLogPath.EndsWith("\\"))
			{
				this.m_strLogPath = this.m_strLogPath.Substring(0, this.m_strLogPath.Length - 1);
			}
			this.m_strMediaLocation = (string)Registry.GetValue(Properties.Resources.strRegKey, "MediaLocation", "") ?? "";
			if (this.m_strMediaLocation.EndsWith("\\"))
			{
				this.m_strMediaLocation = this.m_strMediaLocation.Substring(0, this.m_strMediaLocation.Length - 1);
			}
			this.m_strTempFolder = (string)Registry.GetValue(Properties.Resources.strRegKey, "TempFolder", "C:\\Temp") ?? "C:\\Temp";
			if (this.m_strTempFolder.EndsWith("\\"))
			{
				this.m_strTempFolder = this.m_strTempFolder.Substring(0, this.m_strTempFolder.Length - 1);
			}
			if (this.m_strTempFolder != null && !Directory.Exists(this.m_strTempFolder))
			{
				Directory.CreateDirectory(this.m_strTempFolder);
			}
			// The player path comes from its own key and has no ?? fallback, so it can be null.
			// The check below treats null the same as empty.
			this.m_strPlayerPath = (string)Registry.GetValue(Properties.Resources.strPlayerRegKey, "Path", "");
			this.m_bUIAdvancedMode = bool.Parse((string)Registry.GetValue(Properties.Resources.strRegKey, "UIAdvancedMode", "false") ?? "false");
			// The media location is checked before the player, so the result is 1 when both are
			// missing. The media root must contain both a Music and a SoundFX sub-folder.
			if (this.m_strMediaLocation == null || this.m_strMediaLocation == "" || !Directory.Exists(this.m_strMediaLocation + "\\Music") || !Directory.Exists(this.m_strMediaLocation + "\\SoundFX"))
			{
				return 1;
			}
			if (this.m_strPlayerPath == null || this.m_strPlayerPath == "" || !File.Exists(this.m_strPlayerPath))
			{
				return 2;
			}
			return 0;
		}
	}
}
