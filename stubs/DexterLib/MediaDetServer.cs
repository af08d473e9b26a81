// Stand-in for qedit.dll's MediaDet object (the COM object behind DexterLib.MediaDetClass): stream count, stream type,
// length and frame rate read from the file's own RIFF headers (WAVE: one audio stream; AVI: the streams of its
// header list). A file of any other format shows no streams. Registered for MediaDetClass's CLSID by Register().
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using DexterLib;
using Stubs.ComRuntime;

namespace Stubs.DexterLib
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class MediaDetServer : IMediaDet
	{
		private static readonly Guid MEDIATYPE_Audio = new Guid("73647561-0000-0010-8000-00AA00389B71");
		private static readonly Guid MEDIATYPE_Video = new Guid("73646976-0000-0010-8000-00AA00389B71");
		private const int VFW_E_INVALIDMEDIATYPE = unchecked((int)0x80040200);

		public static void Register()
		{
			ComServers.Register(typeof(MediaDetClass).GUID, () => new MediaDetServer());
		}

		private class Stream
		{
			public Guid m_guidType;
			public double m_dLength;
			public double m_dFrameRate;
		}

		private string m_strFilename;
		private List<Stream> m_lstStreams = new List<Stream>();
		private int m_nCurrentStream;

		public string Filename
		{
			get { return m_strFilename; }
			set
			{
				var lstStreams = ReadStreams(value);
				m_strFilename = value;
				m_lstStreams = lstStreams;
				m_nCurrentStream = 0;
			}
		}

		public int OutputStreams
		{
			get { return m_lstStreams.Count; }
		}

		public int CurrentStream
		{
			get { return m_nCurrentStream; }
			set
			{
				if (value < 0 || value >= m_lstStreams.Count)
					throw new ArgumentOutOfRangeException("CurrentStream");
				m_nCurrentStream = value;
			}
		}

		public Guid StreamType
		{
			get { return Current.m_guidType; }
		}

		public double StreamLength
		{
			get { return Current.m_dLength; }
		}

		public double FrameRate
		{
			get
			{
				if (Current.m_guidType != MEDIATYPE_Video)
					throw new COMException("The stream is not a video stream.", VFW_E_INVALIDMEDIATYPE);
				return Current.m_dFrameRate;
			}
		}

		private Stream Current
		{
			get
			{
				if (m_nCurrentStream >= m_lstStreams.Count)
					throw new InvalidOperationException("The file has no stream.");
				return m_lstStreams[m_nCurrentStream];
			}
		}

		// Walks the RIFF chunks (descending into LIST chunks other than the AVI 'movi' data): WAVE 'fmt '/'data'
		// give one audio stream, each AVI 'strh' gives a stream with its type, rate and length.
		private static List<Stream> ReadStreams(string strPath)
		{
			var lstStreams = new List<Stream>();
			using (var br = new BinaryReader(File.OpenRead(strPath)))
			{
				long nLength = br.BaseStream.Length;
				if (nLength < 12 || Encoding.ASCII.GetString(br.ReadBytes(4)) != "RIFF")
					return lstStreams;
				br.ReadUInt32();
				string strForm = Encoding.ASCII.GetString(br.ReadBytes(4));
				uint nBytesPerSec = 0;
				while (br.BaseStream.Position + 8 <= nLength)
				{
					string strId = Encoding.ASCII.GetString(br.ReadBytes(4));
					long nSize = br.ReadUInt32();
					long nNext = br.BaseStream.Position + nSize + (nSize & 1);
					if (strId == "LIST" && nSize >= 4 && Encoding.ASCII.GetString(br.ReadBytes(4)) != "movi")
						continue;
					if (strForm == "WAVE" && strId == "fmt " && nSize >= 12)
					{
						br.ReadBytes(8);
						nBytesPerSec = br.ReadUInt32();
					}
					else if (strForm == "WAVE" && strId == "data" && nBytesPerSec > 0)
						lstStreams.Add(new Stream { m_guidType = MEDIATYPE_Audio, m_dLength = Math.Min(nSize, nLength - br.BaseStream.Position) / (double)nBytesPerSec });
					else if (strForm == "AVI " && strId == "strh" && nSize >= 36)
					{
						string strType = Encoding.ASCII.GetString(br.ReadBytes(4));
						br.ReadBytes(16);
						uint nScale = br.ReadUInt32(), nRate = br.ReadUInt32();
						br.ReadUInt32();
						uint nFrames = br.ReadUInt32();
						var stream = new Stream { m_guidType = strType == "vids" ? MEDIATYPE_Video : strType == "auds" ? MEDIATYPE_Audio : Guid.Empty };
						if (nScale > 0 && nRate > 0)
						{
							stream.m_dLength = nFrames * (double)nScale / nRate;
							stream.m_dFrameRate = nRate / (double)nScale;
						}
						lstStreams.Add(stream);
					}
					br.BaseStream.Position = nNext;
				}
			}
			return lstStreams;
		}
	}
}
