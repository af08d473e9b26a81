/*
 * Appends timestamped error and event entries to a daily file named DDMMYYYY.log under
 * m_strLogPath, opened only when settings enable logging. Before each write, a change of day since
 * opening closes the file and opens today's. Every I/O failure is swallowed and just leaves
 * logging off.
 */
using System;
using System.IO;

namespace PPAudio
{
	internal class PPTErrorLog
	{
		public string m_strLogPath;

		private StreamWriter m_Log;

		/// <summary>
		/// Starts at DateTime.MinValue, so the first log call runs Create even if nothing else has.
		/// </summary>
		private DateTime m_dtOpen;

		public PPTErrorLog(string strLogPath)
		{
			this.m_strLogPath = strLogPath;
			this.m_Log = null;
		}

		/// <summary>
		/// Does nothing while a file is open; on any failure m_Log stays null and later writes are
		/// skipped.
		/// </summary>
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
					string strLogFile = this.m_strLogPath + "\\" + DateTime.Today.Day.ToString("00") + DateTime.Today.Month.ToString("00") + DateTime.Today.Year.ToString() + ".log";
					if (File.Exists(strLogFile))
					{
						this.m_Log = File.AppendText(strLogFile);
					}
					else
					{
						this.m_Log = File.CreateText(strLogFile);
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
				if (this.m_Log != null)
				{
					this.m_Log.Flush();
					this.m_Log.Close();
					this.m_Log.Dispose();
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
				// Writes a time line, then the function name and the full exception text, and
				// flushes after each entry.
				this.m_Log.WriteLine(DateTime.Now.Hour.ToString("00") + ":" + DateTime.Now.Minute.ToString("00") + ":" + DateTime.Now.Second.ToString("00") + " ");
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
				this.m_Log.WriteLine(DateTime.UtcNow.ToLocalTime().Hour.ToString("00") + ":" + DateTime.UtcNow.ToLocalTime().Minute.ToString("00") + ":" + DateTime.UtcNow.ToLocalTime().Second.ToString("00") + " ");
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
