using System;
using System.IO;

namespace PPAudio
{
	internal class PPTErrorLog
	{
		public string m_strLogPath;

		private StreamWriter m_Log;

		private DateTime m_dtOpen;

		public PPTErrorLog(string strLogPath)
		{
			this.m_strLogPath = strLogPath;
			this.m_Log = null;
		}

		public void Create()
		{
			if (this.m_Log == null && Globals.ThisAddIn.m_clsAddInSettings.m_bLogErrors)
			{
				try
				{
					if (!Directory.Exists(this.m_strLogPath))
					{
						Directory.CreateDirectory(this.m_strLogPath);
					}
					string text = string.Concat(new string[]
					{
						this.m_strLogPath,
						"\\",
						DateTime.Today.Day.ToString("00"),
						DateTime.Today.Month.ToString("00"),
						DateTime.Today.Year.ToString(),
						".log"
					});
					if (File.Exists(text))
					{
						this.m_Log = File.AppendText(text);
					}
					else
					{
						this.m_Log = File.CreateText(text);
					}
					this.m_dtOpen = DateTime.Today;
				}
				catch (Exception)
				{
					this.m_Log = null;
				}
			}
		}

		public void Close()
		{
			try
			{
				StreamWriter streamWriter = this.m_Log;
				if (streamWriter != null)
				{
					streamWriter.Flush();
					streamWriter.Close();
					streamWriter.Dispose();
				}
				this.m_Log = null;
			}
			catch (Exception)
			{
			}
		}

		public void LogError(string strFunction, Exception ex)
		{
			try
			{
				if (DateTime.Today > this.m_dtOpen)
				{
					this.Close();
					this.Create();
				}
				if (this.m_Log == null)
				{
					return;
				}
				string[] timeParts = new string[6];
				timeParts[0] = DateTime.Now.Hour.ToString("00");
				timeParts[1] = ":";
				timeParts[2] = DateTime.Now.Minute.ToString("00");
				timeParts[3] = ":";
				timeParts[4] = DateTime.Now.Second.ToString("00");
				timeParts[5] = " ";
				this.m_Log.WriteLine(string.Concat(timeParts));
				this.m_Log.WriteLine("Function: " + strFunction);
				this.m_Log.Write(ex.ToString());
				this.m_Log.WriteLine(" ");
				this.m_Log.Flush();
			}
			catch (Exception)
			{
			}
		}

		public void LogEvent(string strEvent)
		{
			try
			{
				if (DateTime.Today > this.m_dtOpen)
				{
					this.Close();
					this.Create();
				}
				if (this.m_Log == null)
				{
					return;
				}
				string[] timeParts = new string[6];
				timeParts[0] = DateTime.UtcNow.ToLocalTime().Hour.ToString("00");
				timeParts[1] = ":";
				timeParts[2] = DateTime.UtcNow.ToLocalTime().Minute.ToString("00");
				timeParts[3] = ":";
				timeParts[4] = DateTime.UtcNow.ToLocalTime().Second.ToString("00");
				timeParts[5] = " ";
				this.m_Log.WriteLine(string.Concat(timeParts));
				this.m_Log.WriteLine(strEvent);
				this.m_Log.WriteLine(" ");
				this.m_Log.Flush();
			}
			catch (Exception)
			{
			}
		}
	}
}
