// Stand-in for the native audio engine (the COM object behind GraphBuilderLib.AudioStreamCOMClass, used for preview).
// There is no sound output here: it keeps the state the interface reports and "plays" for the file's length, read from
// its RIFF/WAV header (a file with no readable length plays 0 s); FireStop is raised at the end or on Stop.
// Registered for AudioStreamCOMClass's CLSID with the COM runtime stand-in by Register().
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using GraphBuilderLib;
using Stubs.ComRuntime;

namespace Stubs.AudioEngine
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class AudioEngineServer : IAudioStreamCOM, _IAudioStreamCOMEvents_Event
	{
		public static void Register()
		{
			ComServers.Register(typeof(AudioStreamCOMClass).GUID, () => new AudioEngineServer());
		}

		private readonly object m_Lock = new object();
		private string m_strFileName;
		private bool m_bLoop;
		private bool m_bPrepared;
		private bool m_bPlayed;
		private double m_dLength;
		private string m_strLastError = "";
		private Timer m_tmEnd;

		public event _IAudioStreamCOMEvents_FireStopEventHandler FireStop;

		public void SetFileName(string sFileName)
		{
			m_strFileName = sFileName;
		}

		public void SetLoop(bool bLoop)
		{
			m_bLoop = bLoop;
		}

		public void ClearAll()
		{
			Stop();
			UnPrepare();
			m_strFileName = null;
			m_bLoop = false;
			m_strLastError = "";
		}

		public bool Prepare()
		{
			if (m_strFileName == null || !File.Exists(m_strFileName))
			{
				m_strLastError = "Cannot open the file '" + m_strFileName + "'.";
				return false;
			}
			m_dLength = ReadLength(m_strFileName);
			m_bPrepared = true;
			return true;
		}

		public void UnPrepare()
		{
			m_bPrepared = false;
		}

		public string GetLastError()
		{
			return m_strLastError;
		}

		public bool Play()
		{
			if (!m_bPrepared)
			{
				m_strLastError = "The stream is not prepared.";
				return false;
			}
			lock (m_Lock)
			{
				m_bPlayed = true;
				if (m_tmEnd != null)
					m_tmEnd.Dispose();
				m_tmEnd = new Timer(OnEnd, null, (long)(m_dLength * 1000), Timeout.Infinite);
			}
			return true;
		}

		public bool Stop()
		{
			lock (m_Lock)
			{
				if (!m_bPlayed)
					return true;
				m_bPlayed = false;
				m_tmEnd.Dispose();
				m_tmEnd = null;
			}
			OnFireStop();
			return true;
		}

		public bool IsPrepared()
		{
			return m_bPrepared;
		}

		public bool IsPlayed()
		{
			return m_bPlayed;
		}

		private void OnEnd(object state)
		{
			lock (m_Lock)
			{
				if (!m_bPlayed || m_tmEnd == null)
					return;
				if (m_bLoop && m_dLength > 0)
				{
					m_tmEnd.Change((long)(m_dLength * 1000), Timeout.Infinite);
					return;
				}
				m_bPlayed = false;
			}
			OnFireStop();
		}

		private void OnFireStop()
		{
			var handler = FireStop;
			if (handler != null)
				handler();
		}

		// Seconds of sound in a RIFF WAVE file (data chunk size / average bytes per second); 0 for anything else.
		private static double ReadLength(string strPath)
		{
			using (var br = new BinaryReader(File.OpenRead(strPath)))
			{
				long nLength = br.BaseStream.Length;
				if (nLength < 12 || Encoding.ASCII.GetString(br.ReadBytes(4)) != "RIFF")
					return 0;
				br.ReadUInt32();
				if (Encoding.ASCII.GetString(br.ReadBytes(4)) != "WAVE")
					return 0;
				uint nBytesPerSec = 0;
				while (br.BaseStream.Position + 8 <= nLength)
				{
					string strId = Encoding.ASCII.GetString(br.ReadBytes(4));
					long nSize = br.ReadUInt32();
					long nNext = br.BaseStream.Position + nSize + (nSize & 1);
					if (strId == "fmt " && nSize >= 12)
					{
						br.ReadBytes(8);
						nBytesPerSec = br.ReadUInt32();
					}
					else if (strId == "data" && nBytesPerSec > 0)
						return Math.Min(nSize, nLength - br.BaseStream.Position) / (double)nBytesPerSec;
					br.BaseStream.Position = nNext;
				}
				return 0;
			}
		}
	}
}
