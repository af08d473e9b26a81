/*
 * Decides which edition the add-in runs as and keeps trial and usage state in the registry.
 * CheckActivation reads the activation value, which is stored under two keys, and makes the two
 * copies agree. It compares the value with three codes, each built from CRC-16 checksums of slices
 * of m_strInstallationID plus the file's major.minor version, and treats any other value as a
 * trial start time. CheckVersion clears the stored value when a newer version is installed. Lite
 * usage counters are kept as version-like strings.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Reflection;

namespace PPAudio
{
	internal partial class PPTAudioEditionControl
	{
		/// <summary>
		/// Once set, this must hold at least 29 characters, because the code getters take
		/// substrings that reach index 28. While it is empty, every caller tries
		/// CreateInstallationID first.
		/// </summary>
		public string m_strInstallationID;

		/// <summary>
		/// Starts as "Trial"; only CheckActivation changes it, to Deluxe, Standard or Lite.
		/// </summary>
		public string m_strEdition;

		/// <summary>
		/// Remaining Lite allowance; ReadLiteCounters loads it and UpdateLiteCounters persists it.
		/// </summary>
		public int m_nLiteMusicCounter;

		public int m_nLiteSoundFXCounter;

		public int m_nLitePlaylistCounter;

		public PPTAudioEditionControl()
		{
			this.m_strInstallationID = "";
			this.m_strEdition = "Trial";
			this.m_nLiteMusicCounter = 0;
			this.m_nLiteSoundFXCounter = 0;
			this.m_nLitePlaylistCounter = 0;
		}

		/// <summary>
		/// Each counter is the two digits at positions 4-5 of a nine-character string, minus an
		/// offset. A missing or malformed string is replaced by its default, so the defaults give
		/// 22-19, 54-51 and 43-40, which is 3 each.
		/// </summary>
		public void ReadLiteCounters()
		{
			checked
			{
				string str = (string)Registry.GetValue(Properties.Resources.strCheckRegKey, "FileVersion", "");
				if (str == null || str.Length != 9)
				{
					str = "096.22.15";
					Registry.SetValue(Properties.Resources.strCheckRegKey, "FileVersion", str, RegistryValueKind.String);
				}
				str = str.Substring(4, 2);
				this.m_nLiteMusicCounter = int.Parse(str) - 19;
				str = (string)Registry.GetValue(Properties.Resources.strCheckRegKey, "AssemblyVersion", "");
				if (str == null || str.Length != 9)
				{
					str = "013.54.12";
					Registry.SetValue(Properties.Resources.strCheckRegKey, "AssemblyVersion", str, RegistryValueKind.String);
				}
				str = str.Substring(4, 2);
				this.m_nLiteSoundFXCounter = int.Parse(str) - 51;
				str = (string)Registry.GetValue(Properties.Resources.strCheckRegKey, "ProductVersion", "");
				if (str == null || str.Length != 9)
				{
					str = "001.43.96";
					Registry.SetValue(Properties.Resources.strCheckRegKey, "ProductVersion", str, RegistryValueKind.String);
				}
				str = str.Substring(4, 2);
				this.m_nLitePlaylistCounter = int.Parse(str) - 40;
			}
		}

		/// <summary>
		/// Does the reverse of ReadLiteCounters: the middle part is the counter plus the same
		/// offset. It must stay two digits, which for music means a counter from -9 to 80, for the
		/// next read to accept the nine-character string.
		/// </summary>
		public void UpdateLiteCounters()
		{
			int value = checked(this.m_nLiteMusicCounter + 19);
			string value2 = "096." + value.ToString() + ".15";
			Registry.SetValue(Properties.Resources.strCheckRegKey, "FileVersion", value2, RegistryValueKind.String);
			value = checked(this.m_nLiteSoundFXCounter + 51);
			value2 = "013." + value.ToString() + ".12";
			Registry.SetValue(Properties.Resources.strCheckRegKey, "AssemblyVersion", value2, RegistryValueKind.String);
			value = checked(this.m_nLitePlaylistCounter + 40);
			value2 = "001." + value.ToString() + ".96";
			Registry.SetValue(Properties.Resources.strCheckRegKey, "ProductVersion", value2, RegistryValueKind.String);
		}

		/// <summary>
		/// The stored Version must be exactly three characters, such as "1.2". If it is missing or
		/// malformed, or if the installed major or minor part is higher (stored "1.2", file "1.3"),
		/// the edition is reset to trial and the file's code is stored.
		/// </summary>
		public void CheckVersion()
		{
			string fileVersionCode = PPTAudioEditionControl.GetFileVersionCode();
			string text = (string)Registry.GetValue(Properties.Resources.strRegKey, "Version", "");
			if (text == null || text.Length != 3)
			{
				this.ResetToTrial();
				Registry.SetValue(Properties.Resources.strRegKey, "Version", fileVersionCode);
				return;
			}
			string[] array = fileVersionCode.Split(new char[]
			{
				'.'
			});
			string[] array2 = text.Split(new char[]
			{
				'.'
			});
			checked
			{
				if (int.Parse(array[0]) > int.Parse(array2[0]))
				{
					this.ResetToTrial();
					Registry.SetValue(Properties.Resources.strRegKey, "Version", fileVersionCode);
				}
				else if (int.Parse(array[1]) > int.Parse(array2[1]))
				{
					this.ResetToTrial();
					Registry.SetValue(Properties.Resources.strRegKey, "Version", fileVersionCode);
				}
			}
		}

		/// <summary>
		/// Clearing both copies makes the next CheckActivation start a fresh trial timestamp.
		/// </summary>
		internal void ResetToTrial()
		{
			Registry.SetValue(Properties.Resources.strRegKey, "Service", "");
			Registry.SetValue(Properties.Resources.strCheckRegKey, "ID", "");
		}

		/// <summary>
		/// Returns 0 for a recognized code or an unexpired trial. Returns 1 when no installation ID
		/// can be made, the key is absent or the value is not a number; 2 when the 14-day trial is
		/// over; and 3 when registry access is denied.
		/// </summary>
		public int CheckActivation()
		{
			int result;
			try
			{
				if (this.m_strInstallationID == "" && !this.CreateInstallationID())
				{
					result = 1;
				}
				else
				{
					// Service is the main copy and ID is the backup. Registry.GetValue returns
					// null when the key itself is missing and the "" default when only the value
					// is missing.
					string text = (string)Registry.GetValue(Properties.Resources.strRegKey, "Service", "");
					string text2 = (string)Registry.GetValue(Properties.Resources.strCheckRegKey, "ID", "");
					if (text == null)
					{
						result = 1;
					}
					else
					{
						// With no main value, an existing backup is used; otherwise the current
						// time as a file-time number becomes a new trial start in both places.
						if (text == "")
						{
							text = DateTime.Now.ToFileTime().ToString();
							if (text2 != null && !(text2 == ""))
							{
								text = text2;
								if (Globals.ThisAddIn.m_ErrorLog != null)
								{
									Globals.ThisAddIn.m_ErrorLog.LogEvent("Activation code check was corrupted");
								}
							}
							else
							{
								text2 = text;
								Registry.SetValue(Properties.Resources.strCheckRegKey, "ID", text, RegistryValueKind.String);
							}
							Registry.SetValue(Properties.Resources.strRegKey, "Service", text, RegistryValueKind.String);
						}
						if (text2 == null || text2 == "")
						{
							text2 = text;
							Registry.SetValue(Properties.Resources.strCheckRegKey, "ID", text, RegistryValueKind.String);
						}
						// When the two copies differ, the backup in ID wins and is written back
						// over Service.
						if (text != text2)
						{
							Registry.SetValue(Properties.Resources.strRegKey, "Service", text2, RegistryValueKind.String);
							text = text2;
							if (Globals.ThisAddIn.m_ErrorLog != null)
							{
								Globals.ThisAddIn.m_ErrorLog.LogEvent("Activation code restored from extra check");
							}
						}
						if (text == this.GetDeluxeActivationCode())
						{
							this.m_strEdition = "Deluxe";
						}
						else if (text == this.GetStandardActivationCode())
						{
							this.m_strEdition = "Standard";
						}
						else if (text == this.GetLiteActivationCode())
						{
							this.m_strEdition = "Lite";
							this.ReadLiteCounters();
						}
						else
						{
							// The value matches no code, so it is read as the trial start in
							// file-time ticks.
							try
							{
								DateTime t = new DateTime(2007, 12, 31);
								DateTime dateTime = DateTime.FromFileTime(long.Parse(text));
								dateTime = dateTime.AddDays(14.0);
								// A start whose 14-day end falls before the fixed date restarts
								// the trial from now in both copies.
								if (dateTime < t)
								{
									Registry.SetValue(Properties.Resources.strCheckRegKey, "ID", DateTime.Now.ToFileTime().ToString(), RegistryValueKind.String);
									Registry.SetValue(Properties.Resources.strRegKey, "Service", DateTime.Now.ToFileTime().ToString(), RegistryValueKind.String);
									result = 0;
									return result;
								}
								// Example: a start on the 1st at 10:00 ends on the 15th at 10:00,
								// so the 15th still passes and from the 16th on the result is 2.
								if (DateTime.Compare(dateTime, DateTime.Today) < 0)
								{
									result = 2;
									return result;
								}
							}
							catch (FormatException ex)
							{
								if (Globals.ThisAddIn.m_ErrorLog != null)
								{
									Globals.ThisAddIn.m_ErrorLog.LogError("CheckActivation", ex);
								}
								result = 1;
								return result;
							}
						}
						result = 0;
					}
				}
			}
			catch (UnauthorizedAccessException)
			{
				result = 3;
			}
			return result;
		}

		/// <summary>
		/// Takes the four-character slices at 20, 10 and 0 (i = 4, 2, 0; start 5*i), appends the
		/// version code to each, and joins their five-digit CRCs into a 15-digit code.
		/// </summary>
		public string GetDeluxeActivationCode()
		{
			checked
			{
				string result;
				if (this.m_strInstallationID == "" && !this.CreateInstallationID())
				{
					result = "";
				}
				else
				{
					string text = "";
					string fileVersionCode = PPTAudioEditionControl.GetFileVersionCode();
					for (int i = 4; i >= 0; i += -2)
					{
						string strValue = this.m_strInstallationID.Substring(i + 4 * i, 4) + fileVersionCode;
						text += CRC16Small.GetCRC16Small(0, strValue).ToString("00000");
					}
					result = text;
				}
				return result;
			}
		}

		/// <summary>
		/// Works like the Deluxe code but with slices at 25, 15 and 5, so the ID needs at least 29
		/// characters.
		/// </summary>
		public string GetStandardActivationCode()
		{
			checked
			{
				string result;
				if (this.m_strInstallationID == "" && !this.CreateInstallationID())
				{
					result = "";
				}
				else
				{
					string text = "";
					string fileVersionCode = PPTAudioEditionControl.GetFileVersionCode();
					for (int i = 5; i >= 0; i += -2)
					{
						string strValue = this.m_strInstallationID.Substring(i + 4 * i, 4) + fileVersionCode;
						text += CRC16Small.GetCRC16Small(0, strValue).ToString("00000");
					}
					result = text;
				}
				return result;
			}
		}

		/// <summary>
		/// Uses nine-character slices at 0, 10 and 20 (start 10*num), which also needs 29
		/// characters.
		/// </summary>
		public string GetLiteActivationCode()
		{
			checked
			{
				string result;
				if (this.m_strInstallationID == "" && !this.CreateInstallationID())
				{
					result = "";
				}
				else
				{
					string text = "";
					string fileVersionCode = PPTAudioEditionControl.GetFileVersionCode();
					int num = 0;
					do
					{
						string strValue = this.m_strInstallationID.Substring(num + 9 * num, 9) + fileVersionCode;
						text += CRC16Small.GetCRC16Small(0, strValue).ToString("00000");
						num++;
					}
					while (num <= 2);
					result = text;
				}
				return result;
			}
		}

		public static string GetFileVersionCode()
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(executingAssembly.Location);
			return string.Format("{0}.{1}", versionInfo.FileMajorPart.ToString(), versionInfo.FileMinorPart.ToString());
		}
	}
}
