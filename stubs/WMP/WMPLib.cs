// Stand-in for the Windows Media Player type library (WMPLib): the media collection and media items the converter calls.
// Tag values come from the file itself: RIFF INFO chunks (WAV) or an ID3v1 tag (MP3); empty when absent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace WMPLib
{
	public interface IWMPMediaCollection
	{
		IWMPMedia add(string bstrURL);
		void remove(IWMPMedia pItem, bool varfDeleteFile);
	}

	public interface IWMPMedia
	{
		string getItemInfo(string bstrItemName);
	}

	internal class MediaCollection : IWMPMediaCollection
	{
		private readonly List<IWMPMedia> m_lstMedia = new List<IWMPMedia>();

		public IWMPMedia add(string bstrURL)
		{
			var media = new Media(bstrURL);
			m_lstMedia.Add(media);
			return media;
		}

		public void remove(IWMPMedia pItem, bool varfDeleteFile)
		{
			m_lstMedia.Remove(pItem);
			if (varfDeleteFile)
				File.Delete(((Media)pItem).m_strPath);
		}
	}

	internal class Media : IWMPMedia
	{
		internal readonly string m_strPath;
		private readonly Dictionary<string, string> m_dicInfo = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		// RIFF INFO ids and ID3v1 fields (offset, length) per attribute name.
		private static readonly string[,] s_aRiff = { { "IART", "Artist" }, { "INAM", "Title" }, { "IPRD", "Album" }, { "IGNR", "Genre" } };
		private static readonly int[,] s_aId3 = { { 33, 30 }, { 3, 30 }, { 63, 30 } };

		public Media(string strPath)
		{
			m_strPath = strPath;
			using (var fs = new FileStream(strPath, FileMode.Open, FileAccess.Read))
			{
				var br = new BinaryReader(fs);
				// Only RIFF INFO and an ID3v1 tag are read here, and Genre only from RIFF. Windows
				// Media Player also reads ID3v2 tags, so an MP3 tagged only that way gives empty
				// values in this stub.
				if (fs.Length >= 12 && Encoding.ASCII.GetString(br.ReadBytes(4)) == "RIFF")
					ReadRiff(br, fs.Length);
				else if (fs.Length >= 128)
				{
					fs.Seek(-128, SeekOrigin.End);
					byte[] aTag = br.ReadBytes(128);
					if (Encoding.ASCII.GetString(aTag, 0, 3) == "TAG")
						for (int i = 0; i < s_aId3.GetLength(0); i++)
							m_dicInfo[s_aRiff[i, 1]] = Encoding.GetEncoding(28591).GetString(aTag, s_aId3[i, 0], s_aId3[i, 1]).TrimEnd('\0', ' ');
				}
			}
			if (m_dicInfo.ContainsKey("Artist"))
				m_dicInfo["Author"] = m_dicInfo["Artist"];
		}

		private void ReadRiff(BinaryReader br, long nLength)
		{
			br.BaseStream.Position = 12;
			while (br.BaseStream.Position + 8 <= nLength)
			{
				string strId = Encoding.ASCII.GetString(br.ReadBytes(4));
				long nSize = br.ReadUInt32();
				long nNext = br.BaseStream.Position + nSize + (nSize & 1);
				if (strId == "LIST" && nSize >= 4 && Encoding.ASCII.GetString(br.ReadBytes(4)) == "INFO")
				{
					while (br.BaseStream.Position + 8 <= Math.Min(nNext, nLength))
					{
						string strSub = Encoding.ASCII.GetString(br.ReadBytes(4));
						int nSub = (int)br.ReadUInt32();
						string strValue = Encoding.GetEncoding(28591).GetString(br.ReadBytes(nSub)).TrimEnd('\0', ' ');
						if ((nSub & 1) == 1 && br.BaseStream.Position < nLength)
							br.ReadByte();
						for (int i = 0; i < s_aRiff.GetLength(0); i++)
							if (s_aRiff[i, 0] == strSub)
								m_dicInfo[s_aRiff[i, 1]] = strValue;
					}
				}
				br.BaseStream.Position = nNext;
			}
		}

		public string getItemInfo(string bstrItemName)
		{
			string strValue;
			return m_dicInfo.TryGetValue(bstrItemName, out strValue) ? strValue : "";
		}
	}
}
