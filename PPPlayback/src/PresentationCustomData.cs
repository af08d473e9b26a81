using System;
using System.Collections.Generic;
using System.Management;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using DexterLib;
using System.Drawing.Imaging;
using System.Drawing;
using System.IO;
using System.Xml;

namespace PPPlayback
{
	/// <summary>
	/// Video Background custom data class
	/// </summary>
	class VideoBRGDData
	{
		// Filed
		public string strVideoFile;
		public double PlayBackSpeed;
		public bool KeepProportions;
		public bool UseBackdrop;
		public Color Backdrop;
		public int Transparency;
		public BackdropMargins BackdropMargin;

		/// <summary>
		/// Class Constructor
		/// </summary>
		public VideoBRGDData()
		{
			// default values
			
			// video keep proportion property is "on"
			KeepProportions = true;

			// default backdrop values
			BackdropMargin = new BackdropMargins(5, 5, 5, 5);
			strVideoFile = null;
			PlayBackSpeed = 1.0;
			UseBackdrop = true;
			Backdrop = Color.FromArgb(0xbd, 0xb7, 0x6b);
			Transparency = 50;
		}

		/// <summary>
		/// Gets video information for this video file
		/// </summary>
		/// <param name="strInfoFile"></param>
		public void ReadInfoFile(string strInfoFile)
		{
			ushort nCode;
			long nStreamLength;
			int nStreamCount;
			int nFrameRate;
			long nFileLength;
			ushort nChecker = 0;

			// current folder
			string strInfoFileDir;

			// video file info
			strInfoFileDir = Path.GetDirectoryName(strInfoFile);

			// open the xml 
			XmlDocument xdoc = new XmlDocument();
			// A null resolver stops the loader from fetching external DTDs or entities named in
			// the file.
			xdoc.XmlResolver = null;
			xdoc.Load(strInfoFile);

			// Exactly one element is required; zero or duplicates are treated as corruption.
			XmlNodeList nodeList = xdoc.GetElementsByTagName("VideoBackground");
			if (nodeList.Count != 1)
				throw new System.Exception("Video clip information file corrupted.");

			XmlNode videoBGNode = nodeList.Item(0);

			XmlAttribute nodeAttr = videoBGNode.Attributes["Code"];
			if (nodeAttr == null)
				throw new System.Exception("Video clip information file corrupted.");
			// The stored Code is a 16-bit value, so a value above 65535 or a non-number makes
			// ushort.Parse throw before any other check runs.
			nCode = ushort.Parse(nodeAttr.Value);

			nodeAttr = videoBGNode.Attributes["Name"];
			if (nodeAttr == null)
				throw new System.Exception("Video clip information file corrupted.");
			// Every checked attribute is folded into nChecker in a fixed order: VideoBackground
			// Name, InstallationID, Videofile Name, Length, Streams, StreamLength, FrameRate,
			// FrameImage Name. Reordering or adding a step changes the result, and it must still
			// equal the stored Code.
			nChecker = CRC16Small.GetCRC16Small(nChecker, nodeAttr.Value);

			nodeList = xdoc.GetElementsByTagName("AddInInfo");
			if (nodeList.Count != 1)
				throw new System.Exception("Video clip information file corrupted.");

			videoBGNode = nodeList.Item(0);
			nodeAttr = videoBGNode.Attributes["InstallationID"];
			if (nodeAttr == null)
				throw new System.Exception("Video clip information file corrupted.");
			nChecker = CRC16Small.GetCRC16Small(nChecker, nodeAttr.Value);

			// "BuildIn" is accepted for any installation; every other ID must match the one held
			// by the edition control for video.
			if (nodeAttr.Value != Globals.ThisAddIn.m_clsEditionControl.m_strVideoInstallationID && nodeAttr.Value != "BuildIn")
				throw new System.Exception("This video clip is protected and managed under copyright. © 2008 LORNENOR.example. To purchase and include this video in your presentation please visit http://www.lornenor.example");
			
			// video file name

			// search for the file node
			nodeList = xdoc.GetElementsByTagName("Videofile");
			if (nodeList.Count != 1)
				throw new System.Exception("Video clip information file corrupted.");

			// Get the Info file node
			videoBGNode = nodeList.Item(0);
			nodeAttr = videoBGNode.Attributes["Name"];
			if (nodeAttr == null)
				throw new System.Exception("Video clip information file corrupted.");

			// calculate 
			nChecker = CRC16Small.GetCRC16Small(nChecker, nodeAttr.Value);

			// retrieve full video path
			strVideoFile = strInfoFileDir + "\\" + nodeAttr.Value;

			// check if file exists
			if (!File.Exists(strVideoFile))
				throw new System.Exception("Video file missed.");

			// video file info
			FileInfo videoFileInfo = new FileInfo(strVideoFile);

			// get file length
			nFileLength = videoFileInfo.Length;

			// video file internal data
			DexterLib.MediaDet midMediaDet = new DexterLib.MediaDet();
			
			midMediaDet.Filename = strVideoFile;
			nStreamCount = midMediaDet.OutputStreams;

			// Stream type compared against each output stream to pick the video stream. If none
			// matches, the loop ends on the last stream and its length and rate are read instead.
			Guid guidStreamType = new Guid("73646976-0000-0010-8000-00AA00389B71");
			for (int n = 0; n < nStreamCount; ++n )
			{
				// select stream
				midMediaDet.CurrentStream = n;
				
				Guid guidCurrentStreamType = midMediaDet.StreamType;
				
				// video stream?
				if (guidStreamType == guidCurrentStreamType)
					break;
			}

			// convert double seconds to milliseconds
			// inaccurate readings for some movies comparing to windows media player, but OK
			nStreamLength = (int)(midMediaDet.StreamLength * 1000);
			try
			{
				// Some formats throw when asked for a frame rate, so 0 is used. The info file must
				// then also store FrameRate 0 to pass the check below.
				nFrameRate = (int)midMediaDet.FrameRate;
			}
			catch (System.Exception)
			{
				// Work around for append formats
				nFrameRate = 0;
			}

			// reclaim video file 
			midMediaDet = null;

			// parsing video file size
			// get video file size
			nodeAttr = videoBGNode.Attributes["Length"];
			if (nodeAttr == null)
				throw new System.Exception("Video clip information file corrupted.");

			nChecker = CRC16Small.GetCRC16Small(nChecker, nodeAttr.Value);

			// check for size 
			if (long.Parse(nodeAttr.Value) != nFileLength)
				throw new System.Exception("Video clip not authorized to be used with current installation of Video Backgrounds Add-In");

			// parsing number of video streams
			// video stream count
			nodeAttr = videoBGNode.Attributes["Streams"];
			if (nodeAttr == null)
				throw new System.Exception("Video clip information file corrupted.");

			nChecker = CRC16Small.GetCRC16Small(nChecker, nodeAttr.Value);

			// check for stream count
			if (int.Parse(nodeAttr.Value) != nStreamCount)
				throw new System.Exception("Video clip not authorized to be used with current installation of Video Backgrounds Add-In");

			// Parsing Video file duraction
			// video duraction
			nodeAttr = videoBGNode.Attributes["StreamLength"];
			if (nodeAttr == null)
				throw new System.Exception("Video clip information file corrupted.");

			nChecker = CRC16Small.GetCRC16Small(nChecker, nodeAttr.Value);

			// check for duration
			if (long.Parse(nodeAttr.Value) != nStreamLength)
				throw new System.Exception("Video clip not authorized to be used with current installation of Video Backgrounds Add-In");

			// check for FrameRate
			nodeAttr = videoBGNode.Attributes["FrameRate"];
			if (nodeAttr == null)
				throw new System.Exception("Video clip information file corrupted.");

			nChecker = CRC16Small.GetCRC16Small(nChecker, nodeAttr.Value);

			// check for frame rate
			if (int.Parse(nodeAttr.Value) != nFrameRate)
				throw new System.Exception("Video clip not authorized to be used with current installation of Video Backgrounds Add-In");

			// Parsing Image file
			//search for image node
			nodeList = xdoc.GetElementsByTagName("FrameImage");
			if (nodeList.Count != 1)
				throw new System.Exception("Video clip information file corrupted.");
			
			videoBGNode = nodeList.Item(0);

			// check for Name
			// Get image name attirbute
			if (nodeAttr == null)
				throw new System.Exception("Video clip information file corrupted.");
			nodeAttr = videoBGNode.Attributes["Name"];
			if (nodeAttr == null)
				throw new System.Exception("Video clip information file corrupted.");
			nChecker = CRC16Small.GetCRC16Small(nChecker, nodeAttr.Value);

			// Validate security code
			if (nCode!= nChecker)
				throw new System.Exception("Video clip information file corrupted.");

		}

		/// <summary>
		/// Save video background data to XML 
		/// </summary>
		/// <param name="xmlDoc"></param>
		/// <param name="xmlRoot"></param>
		public void SaveToXML(XmlDocument xmlDoc, XmlElement xmlRoot, ref ushort crc16)
		{
			// video background element
			XmlElement RGBD = xmlDoc.CreateElement("Videobackground");

			// video file path
			RGBD.SetAttribute("VideoFile", strVideoFile);
			// The caller's crc16 runs through every written value in attribute order, so the
			// reader must hash in the same order to match.
			crc16 = CRC16Small.GetCRC16Small(crc16, strVideoFile);

			// video playback speed custom value 
			int nPlaybackSpeed = (int)(PlayBackSpeed * 100);
			RGBD.SetAttribute("PlaybackSpeed", nPlaybackSpeed.ToString());
			crc16 = CRC16Small.GetCRC16Small(crc16, nPlaybackSpeed.ToString());

			// keep proportions 
			RGBD.SetAttribute("KeepProportions", KeepProportions.ToString());
			crc16 = CRC16Small.GetCRC16Small(crc16, KeepProportions.ToString());

			// use background data
			RGBD.SetAttribute("UseBackdrop", UseBackdrop.ToString());
			crc16 = CRC16Small.GetCRC16Small(crc16, UseBackdrop.ToString());

			// Colour, transparency and margins are written and hashed only when a backdrop is
			// used, so the hash input depends on UseBackdrop.
			if (UseBackdrop)
			{
				// Backdrop Red color
				Color c = GetNearestBackdropColor(Transparency, Backdrop);

				// The stored colour is the transparency-scaled one, not Backdrop itself.
				RGBD.SetAttribute("BDRed", c.R.ToString());
				crc16 = CRC16Small.GetCRC16Small(crc16, c.R.ToString());
				
				// Backdrop Green color
				RGBD.SetAttribute("BDGreen", c.G.ToString());
				crc16 = CRC16Small.GetCRC16Small(crc16, c.G.ToString());

				// Backdrop Blue color
				RGBD.SetAttribute("BDBlue", c.B.ToString());
				crc16 = CRC16Small.GetCRC16Small(crc16, c.B.ToString());

				// Transparency
				RGBD.SetAttribute("BDTransparency", Transparency.ToString());
				crc16 = CRC16Small.GetCRC16Small(crc16, Transparency.ToString());

				//Backdrop margins
				RGBD.SetAttribute("LMargin", BackdropMargin.Left.ToString());
				crc16 = CRC16Small.GetCRC16Small(crc16, BackdropMargin.Left.ToString());

				RGBD.SetAttribute("TMargin", BackdropMargin.Top.ToString());
				crc16 = CRC16Small.GetCRC16Small(crc16, BackdropMargin.Top.ToString());

				RGBD.SetAttribute("RMargin", BackdropMargin.Right.ToString());
				crc16 = CRC16Small.GetCRC16Small(crc16, BackdropMargin.Right.ToString());

				RGBD.SetAttribute("BMargin", BackdropMargin.Bottom.ToString());
				crc16 = CRC16Small.GetCRC16Small(crc16, BackdropMargin.Bottom.ToString());
			}

			// append to XML root
			xmlRoot.AppendChild(RGBD);

		}

		/// <summary>
		/// Get PowerPoint closest backdrop color according to the requested color and transparency
		/// </summary>
		/// <param name="Transparency">requested transprency</param>
		/// <param name="RGB">Requeted color</param>
		/// <returns></returns>
		public Color GetNearestBackdropColor(int Transparency, Color RGB)
		{
			// Transparency is a percentage. Colour channels are scaled by what remains. For
			// example, 50 gives a factor of 128/256, so (189,183,107) becomes (94,91,53). 0 keeps
			// the colour and 100 gives black.
			float fStep = (float)((100 - Transparency)/ 100.0);
			int nFactor = (int)(256 * fStep);

			return Color.FromArgb(RGB.R * nFactor/256, RGB.G * nFactor/256, RGB.B * nFactor/256);
		}

		public void FromXMLProperty(string strXML)
		{
			string strFolder = "";
			string strInfoFile = "";
			XmlAttribute xmlNodeAttr;

			// Load XML
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			
			xmlDoc.LoadXml(strXML);

			//search for Video node
			XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("VideoData");
			XmlNode videoDataNode = xmlNodeList.Item(0);


			// Backward compatibility
			// get path to video
			xmlNodeAttr = videoDataNode.Attributes["Path"];
			if (xmlNodeAttr == null)
			{
				xmlNodeAttr = videoDataNode.Attributes["Location"];
			}
			
			// The stored folder prefix from resources is replaced with this installation's video
			// location, so a document moved between machines still resolves.
			strFolder = xmlNodeAttr.Value.Replace(Properties.Resources.strVideoPath, Globals.ThisAddIn.m_clsAddInSettings.m_strVideoLocation);
			
			// get information file name
			xmlNodeAttr = videoDataNode.Attributes["IF"];
			if (xmlNodeAttr == null)
			{
				xmlNodeAttr = videoDataNode.Attributes["InfoFile"];
			}

			strInfoFile = xmlNodeAttr.Value;

			
			// get playback speed
			xmlNodeAttr = videoDataNode.Attributes["Speed"];
			if (xmlNodeAttr == null)
			{
				xmlNodeAttr = videoDataNode.Attributes["PlaySpeed"];
			}

			PlayBackSpeed = double.Parse(xmlNodeAttr.Value);

			// get proportions
			xmlNodeAttr = videoDataNode.Attributes["Prop"];
			// Prop is the only optional setting; when it is absent, proportions are kept.
			if (xmlNodeAttr != null)
				KeepProportions = bool.Parse(xmlNodeAttr.Value);
			else
				KeepProportions = true;

			// get Use Backdrop
			xmlNodeAttr = videoDataNode.Attributes["BD"];
			if (xmlNodeAttr == null)
			{
				xmlNodeAttr = videoDataNode.Attributes["UseBackdrop"];
			}
			UseBackdrop = bool.Parse(xmlNodeAttr.Value);

			// get Transprency
			xmlNodeAttr = videoDataNode.Attributes["Transp"];
			if (xmlNodeAttr == null)
			{
				xmlNodeAttr = videoDataNode.Attributes["Transparency"];
			}

			Transparency = int.Parse(xmlNodeAttr.Value);


			// get Backdrop color
			xmlNodeAttr = videoDataNode.Attributes["BDColor"];
			if (xmlNodeAttr == null)
			{
				xmlNodeAttr = videoDataNode.Attributes["BackdropColor"];
			}

			// The colour is one packed ARGB integer, unlike the separate channels written by
			// SaveToXML.
			Backdrop = Color.FromArgb(int.Parse(xmlNodeAttr.Value));


			// get backdrop margins
			xmlNodeAttr = videoDataNode.Attributes["BDLeft"];
			if (xmlNodeAttr == null)
			{
				xmlNodeAttr = videoDataNode.Attributes["BackdropLeft"];
			}

			BackdropMargin.Left = int.Parse(xmlNodeAttr.Value);

			xmlNodeAttr = videoDataNode.Attributes["BDTop"];
			if (xmlNodeAttr == null)
			{
				xmlNodeAttr = videoDataNode.Attributes["BackdropTop"];
			}
			BackdropMargin.Top = int.Parse(xmlNodeAttr.Value);

			xmlNodeAttr = videoDataNode.Attributes["BDRight"];
			if (xmlNodeAttr == null)
			{
				xmlNodeAttr = videoDataNode.Attributes["BackdropRight"];
			}

			BackdropMargin.Right = int.Parse(xmlNodeAttr.Value);

			xmlNodeAttr = videoDataNode.Attributes["BDBottom"];
			if (xmlNodeAttr == null)
			{
				xmlNodeAttr = videoDataNode.Attributes["BackdropBottom"];
			}

			BackdropMargin.Bottom = int.Parse(xmlNodeAttr.Value);

			// read info file data
			string strInfoPath = strFolder + "\\" + strInfoFile;
			// The combined path must resolve under the configured video folder before the info
			// file is opened, so names containing ".." cannot reach other folders.
			if (!IsInsideFolder(strInfoPath, Globals.ThisAddIn.m_clsAddInSettings.m_strVideoLocation))
				throw new System.Exception("Video clip information file not found.");

			ReadInfoFile(strInfoPath);
		}

		/// <summary>
		/// Checks that the given path resolves to a location inside the given folder
		/// </summary>
		private static bool IsInsideFolder(string strPath, string strFolder)
		{
			// An empty folder setting means the current directory. A trailing separator is added
			// so "C:\Video" does not also match "C:\Videos\x".
			string strBase = Path.GetFullPath(String.IsNullOrEmpty(strFolder) ? "." : strFolder);
			if (!strBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
				strBase += Path.DirectorySeparatorChar;

			// Comparison ignores case, as Windows paths do.
			return Path.GetFullPath(strPath).StartsWith(strBase, StringComparison.OrdinalIgnoreCase);
		}
	}

	class BackdropMargins
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;

		public BackdropMargins(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}
	}

	/// <summary>
	/// PPT Audio Information Class
	/// </summary>
	class PPTAudioInfo
	{
		// the name of the audio track
		public string m_strName;

		// the location of the audio source
		public string m_strLocation;

		// the name of the audio information file
		public string m_strInfoFile;

		// the name of this audio source
		public string m_strAudioFile;

		// ensures the audio source is valid
		public bool m_bIsValid;

		// audio or sound effect?
		public bool m_bIsAudio;

		// invalid description
		public string m_strInvalidDescription;


		/// <summary>
		/// Class Constructor
		/// </summary>
		public PPTAudioInfo()
		{
			m_strName = "";
			m_strLocation = "";
			m_strInfoFile = "";
			m_strAudioFile = "";
			m_bIsValid = false;
			m_bIsAudio = true;
			m_strInvalidDescription = "Not initialized.";
		}

		/// <summary>
		/// Class Constructor
		/// </summary>
		/// <param name="strLocation"></param>
		/// <param name="strInfoFile"></param>
		public PPTAudioInfo(string strLocation, string strInfoFile, bool bIsAudio)
		{
			m_strName = "";								// no name
			m_strLocation = strLocation;				// audio source location
			m_strInfoFile = strInfoFile;				// audio information file name
			m_strAudioFile = "";						// no name
			m_bIsValid = false;							// validity flag
			m_bIsAudio = bIsAudio;						// audio or sound effect
			m_strInvalidDescription = "Not initialized.";
		}

		/// <summary>
		/// Reads audio track information file
		/// </summary>
		/// <returns>False if corrupted or missed file</returns>
		public bool ReadAudioXML()
		{
			// Every failure inside becomes a false return, with its message in
			// m_strInvalidDescription; nothing is thrown to the caller.
			try
			{
				// calculation variables
				ushort nCode;
				long nFileLength;
				ushort nChecker = 0;

				// build up type strings
				string strType = "Audio Track";
				// The element name and the required Type text differ between music tracks and
				// sound effects, so a sound effect info file is refused where a track is expected.
				string strTypeNoSpaces = "AudioTrack";
				
				// check for type
				if (!m_bIsAudio)
				{
					strType = "Sound effect";
					strTypeNoSpaces = "SoundEffect";
				}


			  
				// check if file was initialized
				if (m_strLocation == "" || m_strInfoFile == "")
				{
					throw new System.Exception("Class is not initialized.");
				}

				// open the xml 
				XmlDocument xdoc = new XmlDocument();
				xdoc.XmlResolver = null;
				// Only XML errors get the friendlier message. A missing file raises other I/O
				// exceptions, which the outer catch records with their own text.
				try
				{
					xdoc.Load(m_strLocation + @"\" + m_strInfoFile);
				}
				catch (System.Xml.XmlException)
				{
					// something wrong with xml file
					throw new System.Exception(strType + " information file not found or corrupted.");
				}
				// AudioTrack Info Tag
				XmlNodeList nodeList = xdoc.GetElementsByTagName(strTypeNoSpaces);
				if (nodeList.Count != 1)
					throw new System.Exception(strType + " information file corrupted.");

				// Obtain audio file data and calculate security code
				XmlNode audioTrackNode = nodeList.Item(0);

				// get track creation code
				XmlAttribute nodeAttr = audioTrackNode.Attributes["Code"];
				if (nodeAttr == null)
					throw new System.Exception(strType + " information file corrupted.");
				nCode = ushort.Parse(nodeAttr.Value);

				// get track name
				nodeAttr = audioTrackNode.Attributes["Name"];
				if (nodeAttr == null)
					throw new System.Exception(strType + " information file corrupted.");
				// The hash order is Name, Type, InstallationID, AudioFile Name, Length, Streams,
				// StreamLength; it must match how Code was produced.
				nChecker = CRC16Small.GetCRC16Small(nChecker, nodeAttr.Value);
				m_strName = nodeAttr.Value;

				// audio\sound?
				nodeAttr = audioTrackNode.Attributes["Type"];
				if (nodeAttr == null)
					throw new System.Exception(strType + " information file corrupted.");
				nChecker = CRC16Small.GetCRC16Small(nChecker, nodeAttr.Value);

				// check for validity
				if (nodeAttr.Value != strType)
					throw new System.Exception(strType + " information file corrupted.");

				// validtae installation GUID
				nodeList = xdoc.GetElementsByTagName("AddInInfo");
				if (nodeList.Count != 1)
					throw new System.Exception(strType + " information file corrupted.");

				audioTrackNode = nodeList.Item(0);
				nodeAttr = audioTrackNode.Attributes["InstallationID"];
				if (nodeAttr == null)
					throw new System.Exception(strType + " information file corrupted.");
				nChecker = CRC16Small.GetCRC16Small(nChecker, nodeAttr.Value);

				// AddIn GUID check
				if (nodeAttr.Value != Globals.ThisAddIn.m_clsEditionControl.m_strAudioInstallationID && nodeAttr.Value != "BuildIn")
					throw new System.Exception("This Music or SoundFX track is protected and managed under copyright. © 2008 LORNENOR.example.\r\nTo purchase and include this media in your presentation please visit http://www.lornenor.example");

				// Audio file details
				// search for audio file node
				nodeList = xdoc.GetElementsByTagName("AudioFile");
				if (nodeList.Count != 1)
					throw new System.Exception(strType + " information file corrupted.");

				// Get the Info file node
				audioTrackNode = nodeList.Item(0);

				// check for Name
				// Get audio file name attribute
				nodeAttr = audioTrackNode.Attributes["Name"];
				if (nodeAttr == null)
					throw new System.Exception(strType + " information file corrupted.");

				// calculate 
				nChecker = CRC16Small.GetCRC16Small(nChecker, nodeAttr.Value);

				// save audio file name
				m_strAudioFile = nodeAttr.Value;

				// check if file exists
				if (!File.Exists(m_strLocation + @"\" + m_strAudioFile))
					throw new System.Exception(strType + " file is missed.");

				// check field
				FileInfo fi = new FileInfo(m_strLocation + @"\" + m_strAudioFile);

				// get length
				nFileLength = fi.Length;

				// get audio file size
				nodeAttr = audioTrackNode.Attributes["Length"];
				if (nodeAttr == null)
					throw new System.Exception(strType + " information file corrupted.");
				nChecker = CRC16Small.GetCRC16Small(nChecker, nodeAttr.Value);

				// check for file size
				if (long.Parse(nodeAttr.Value) != nFileLength)
					throw new System.Exception(strType + " not authorized to be used with current installation.");

				// check for stream count
				nodeAttr = audioTrackNode.Attributes["Streams"];
				// Streams and StreamLength are hashed but, unlike video, not compared with the
				// file itself.
				if (nodeAttr == null)
					throw new System.Exception(strType + " information file corrupted.");
				nChecker = CRC16Small.GetCRC16Small(nChecker, nodeAttr.Value);

				// check for duration
				nodeAttr = audioTrackNode.Attributes["StreamLength"];
				if (nodeAttr == null)
					throw new System.Exception(strType + " information file corrupted.");
				nChecker = CRC16Small.GetCRC16Small(nChecker, nodeAttr.Value);

				// Validate Security
				if (nCode != nChecker)
					throw new System.Exception(strType + " information file corrupted.");

				// OK, it's valid Audio data
				return true;
			}
			catch (System.Exception oex)
			{
				// something wrong
				m_bIsValid = false;
				// The user-facing text says "Music" wherever the message said "Audio".
				m_strInvalidDescription = oex.Message.Replace("Audio", "Music");
				
				return false;
			}

		}
	}

	/// <summary>
	/// PPT Slide custom animation sound effect
	/// </summary>
	class SlideCustiomAnimSound
	{
		public int m_nMouseClickNum;
		public string m_strSoundEffectFile;
		public int m_nDelay;

		public SlideCustiomAnimSound()
		{
			// set up values
			m_nMouseClickNum = 0;
			m_strSoundEffectFile = "";
			m_nDelay = 0;
		}

		public SlideCustiomAnimSound(int nMouse, int nDealy, string strFile)
		{
			// set up values
			m_nMouseClickNum = nMouse;
			m_nDelay = nDealy;
			m_strSoundEffectFile = strFile;
		}
	}

	/// <summary>
	/// Presentation Slide data class which conatins information regarding
	/// slide custom audio and video features.
	/// </summary>
	class Slide123PPTData
	{
		// Slide index
		public int m_SlideIndex;
		public int m_SlideID;
		public string m_strAudioPlaylist;
		public VideoBRGDData m_vbdVideoBackground;
		public string m_strTransToSlideSound;
		public List<SlideCustiomAnimSound> m_SoundEffectList;

		public Slide123PPTData(int nIndex, int nSlideID)
		{
			// set up slide values
			m_SlideIndex = nIndex;
			m_SlideID = nSlideID;

			// other fields
			m_strAudioPlaylist = "";
			m_vbdVideoBackground = null;
			m_SoundEffectList = null;
		}

		/// <summary>
		/// A slide counts as having data if any one of the four kinds is set.
		/// </summary>
		public bool isSlideHasAnyData()
		{
			if (m_strAudioPlaylist != "" || m_vbdVideoBackground != null ||
					m_strTransToSlideSound != "" || m_SoundEffectList != null )
				return true;
			else
				return false;
		}
	}

	/// <summary>
	/// Presentation custom data class which contains information regaring current presentation
	/// special features
	/// </summary>
	class PresentationCustomData
	{
		// PowerPoint Presentaiton reference
		public Presentation m_Presentation;

		// Presentation name
		public string m_strPresentationName;

		// Page width 
		public int m_nPageWidth;

		// Page height
		public int m_nPageHeight;

		// Slide count
		public int m_nSlideCount;

		// First Animation Time
		// Default -1
		// 0 = On mouse click
		// Other = on custom timings
		public int m_nFirstAnimationTime;

		// Slide exit 
		// Default -1
		// Advance on mouse click
		// Other = on custom timings
		public int m_nSlideExitTime;

		// Presentation audio playlist
		public string m_strPresentionAudioPlaylist;
		
		// Slide custom data list
		public List<Slide123PPTData> m_SlideDataList;

		public PresentationCustomData(Presentation pres)
		{
			// set up fields
			m_Presentation = pres;
			m_strPresentationName = System.IO.Path.GetFileNameWithoutExtension(pres.Name);

			// get slides count
			m_nSlideCount = pres.Slides.Count;

			// set aside list
			m_SlideDataList = new List<Slide123PPTData>(pres.Slides.Count);

			// check for first animation type
			m_nFirstAnimationTime = -1;
			m_nSlideExitTime = -1;
			m_nPageWidth = Convert.ToInt32(pres.PageSetup.SlideWidth);
			m_nPageHeight = Convert.ToInt32(pres.PageSetup.SlideHeight);

			// is there any slides?
			if (pres.Slides.Count > 0)
			{
				// get first slide
				Slide sld = pres.Slides[1];

				// Only the first slide is inspected. The main sequence is 1-based. A first effect
				// "after previous" records its delay in ms, e.g. 1.5 s gives 1500. "With previous"
				// gives 0, and any click trigger leaves -1.
				if (sld.TimeLine.MainSequence.Count > 0)
				{
					if (sld.TimeLine.MainSequence[1].Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerAfterPrevious)
					{
						// animation on custom time interval
						m_nFirstAnimationTime = (int)(sld.TimeLine.MainSequence[1].Timing.TriggerDelayTime * 1000);
						return;
					}
					else if (sld.TimeLine.MainSequence[1].Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerWithPrevious)
					{
						// animation with slide start
						m_nFirstAnimationTime = 0;
						return;
					}
				}
				else
				{
					// no animation
					if (sld.SlideShowTransition.AdvanceOnTime == MsoTriState.msoTrue)
					{
						m_nSlideExitTime = (int)(sld.SlideShowTransition.AdvanceTime * 1000);
					}
				}
			}
		}

		/// <summary>
		/// Gets customized data for this presentation (slide special features)
		/// </summary>
		/// 
		public void GetPresentationData()
		{
			// get presentation audio playlist data
			m_strPresentionAudioPlaylist = GetPresentationAudioData();

			// run through the slides
			foreach (Slide sld in m_Presentation.Slides)
			{
				// fill slide data
				Slide123PPTData s123Data = GetSlideData(sld);

				// add to the list if there is any custom data
				if (s123Data.isSlideHasAnyData())
					m_SlideDataList.Add(s123Data);
			}
		}

		/// <summary>
		/// Gets presentation customized data for given slide
		/// </summary>
		/// <param name="slide">Slide reference</param>
		/// <returns></returns>
		public Slide123PPTData GetSlideData(Slide slide)
		{
			// Data is keyed by SlideID, not index, so entries stay with their slide when slides
			// are reordered.
			Slide123PPTData sData = new Slide123PPTData(slide.SlideIndex, slide.SlideID);

			// video
			sData.m_vbdVideoBackground = GetSlideVideoData(slide.SlideID);

			// playlist 
			sData.m_strAudioPlaylist = GetSlideAudioData(slide.SlideID);

			// transition to slide sound effect
			sData.m_strTransToSlideSound = GetTransToSlideSound(slide.SlideID);

			// custom animation sounds
			sData.m_SoundEffectList = GetSlideCustomAnimSounds(slide);

			return sData;
		}

		/// <summary>
		/// Gets PowerPoint Presentaiton audio playlist stored in PPT custom properties
		/// </summary>
		/// <returns>Playlist file (.asx) name or String.Empty</returns>
		public string GetPresentationAudioData()
		{
			string strRefName = "PPTAudioData_Playlist";
			// get Presentaion custom properties
			DocumentProperties CustomProps = (DocumentProperties)m_Presentation.CustomDocumentProperties;
			try
			{
				// A missing property throws on lookup, and that is how "no data" is detected. The
				// catch turns it into an empty string.
				string strPlaylist = (string)CustomProps[strRefName].Value;
				
				// backward compatibility
				return strPlaylist.Replace(Properties.Resources.strPlayListsPath, Globals.ThisAddIn.m_clsAddInSettings.m_strAudioAddInMedia + "\\Playlists");
			}
			catch (System.Exception)
			{
				return String.Empty;
			}
		}

		/// <summary>
		/// Gets PowerPoint Presentation for this slide audio playlists stored in PPT custom properties
		/// </summary>
		/// <param name="SlideID"></param>
		/// <returns>Playlist file (.asx) name or empty string</returns>
		public string GetSlideAudioData(int SlideID)
		{
			// generate reference name
			string strRefName = "PPTAudioData_Slide_" + SlideID + "_Playlist";

			// get Presentation custom properties
			DocumentProperties CustomProps = (DocumentProperties)m_Presentation.CustomDocumentProperties;

			try
			{
				// geeting data
				string strPlaylist = (string)CustomProps[strRefName].Value;

				// backward compatibility
				return strPlaylist.Replace(Properties.Resources.strPlayListsPath, Globals.ThisAddIn.m_clsAddInSettings.m_strAudioAddInMedia + "\\Playlists");
			}
			catch (System.Exception)
			{
				return String.Empty;
			}
		}

		/// <summary>
		/// Gets PowerPoint Presentaion for this slide "Transition to slide" sound
		/// </summary>
		/// <param name="SlideID">PowerPoint indetifier for this slide</param>
		/// <returns>Sound effect file name or String.Empty</returns>
		public string GetTransToSlideSound(int SlideID)
		{
			// generate reference name
			string strRefName = "PPTSoundEffect_Slide_" + SlideID + "_TranstionToSlide";

			// get Presentation custom properties
			DocumentProperties CustomProps = (DocumentProperties)m_Presentation.CustomDocumentProperties;

			try
			{
				// getting data
				string strSoundEffect = (string)CustomProps[strRefName].Value;
				
				// Backward compatibility
				return strSoundEffect.Replace(Properties.Resources.strSoundEffectsPath, Globals.ThisAddIn.m_clsAddInSettings.m_strAudioAddInMedia + "\\SoundFX");
			}
			catch (System.Exception)
			{
				return String.Empty;
			}

		}

		/// <summary>
		/// Gets PowerPoint Presentation custom animation sound effects
		/// </summary>
		/// <param name="slide">Slide reference</param>
		/// <returns>SlideCustomAnimSound list (Mouse click number, delay, file name)</returns>
		public List<SlideCustiomAnimSound> GetSlideCustomAnimSounds(Slide slide)
		{
			// create list
			List<SlideCustiomAnimSound> lSoundList = new List<SlideCustiomAnimSound>();
			
			// run through the slide shape objects
			foreach (Shape shp in slide.Shapes)
			{
				// get shape animation sound effects
				List<SlideCustiomAnimSound> lSingleShapeList = GetSlideCustomAninSoundForShape(slide.SlideID, shp.Id);
				if (lSingleShapeList != null)
				{
					// append list
					foreach (SlideCustiomAnimSound sc in lSingleShapeList)
						lSoundList.Add(sc);
				}

			}

			// check count
			if (lSoundList.Count > 0)
				return lSoundList;
			else
				return null;

		}

		public SlideCustiomAnimSound GetAnimationSoundData(int SlideID, int ShapeID, int nPos)
		{
			// base reference name
			string strBaseRefName = "PPTSoundEffect_Slide_" + SlideID + "_Animation_Shape_" + ShapeID + "_" + nPos + "_";

			// get Presentation custom properties
			DocumentProperties CustomProps = (DocumentProperties)m_Presentation.CustomDocumentProperties;

			// create return object
			SlideCustiomAnimSound sound = new SlideCustiomAnimSound();

			try
			{
				// getting data
				sound.m_strSoundEffectFile = (string)CustomProps[strBaseRefName + "File"].Value;

				// backward compatibility
				sound.m_strSoundEffectFile = sound.m_strSoundEffectFile.Replace(Properties.Resources.strSoundEffectsPath, Globals.ThisAddIn.m_clsAddInSettings.m_strAudioAddInMedia + "\\SoundFX");
				// Mouse and Delay must be stored as integer properties. Any missing or differently
				// typed value drops the whole sound, and null is returned.
				sound.m_nMouseClickNum = (int)CustomProps[strBaseRefName + "Mouse"].Value;
				sound.m_nDelay = (int)CustomProps[strBaseRefName + "Delay"].Value;
			}
			catch (System.Exception)
			{
				sound = null;
			}

			// cleanup
			CustomProps = null;

			return sound;

		}

		private List<SlideCustiomAnimSound> GetSlideCustomAninSoundForShape(int SlideID, int ShapeID)
		{
			// base reference name
			string strSoundCountRefName = "PPTSoundEffect_Slide_" + SlideID + "_Animation_Shape_" + ShapeID + "_Count";

			// get Presentation custom properties
			DocumentProperties CustomProps = (DocumentProperties)m_Presentation.CustomDocumentProperties;

			int nSoundCount = 0;
            try
            {
                // A missing count property means the shape has no sounds.
                nSoundCount = (int)CustomProps[strSoundCountRefName].Value;
            }
            catch (System.Exception)
            {
                nSoundCount = 0;
            } 

			if (nSoundCount == 0)
				return null;

			List<SlideCustiomAnimSound> lSoundList = new List<SlideCustiomAnimSound>(nSoundCount);
			// Positions run 1..count. A missing position is skipped, so the list can be shorter
			// than the count.
			for (int n = 1; n <= nSoundCount; n++)
			{
				SlideCustiomAnimSound sound = GetAnimationSoundData(SlideID, ShapeID, n);
				if (sound != null)
					lSoundList.Add(sound);
			}

			if (lSoundList.Count > 0)
				return lSoundList;
			else
				return null;

		}

		/// <summary>
		/// Gets PowerPoint Presentaion for this slide video background data
		/// </summary>
		/// <param name="SlideID">PowerPoint slide unique ID</param>
		/// <returns>VideoBRGDData or null</returns>
		public VideoBRGDData GetSlideVideoData(int SlideID)
		{
			// base reference name
			string strBaseRefName = "LORNENORVideoData_Slide" + SlideID;

			// get Presentation custom properties
			DocumentProperties CustomProps = (DocumentProperties)m_Presentation.CustomDocumentProperties;

			try
			{
				VideoBRGDData VBRGD = new VideoBRGDData();
				// Any parse failure, missing file or licence refusal is swallowed here and
				// reported as no video background.
				VBRGD.FromXMLProperty((string)CustomProps[strBaseRefName].Value);
				return VBRGD;
			}
			catch (System.Exception)
			{
				// doesn:t have such a property
				return null;
			}
		}

		/// <summary>
		/// Gets PowerPoint Persentation slide mouse click events counter, takes into 
		/// consideration slide transitions
		/// </summary>
		/// <param name="SlideID">PowerPoint slide unique ID</param>
		/// <returns></returns>
		public int GetSlideMouseClicks(int SlideID, ref bool bFirstAnimWithSlideStart)
		{
			int nMouseClickCount = 0;
			bFirstAnimWithSlideStart = false;

			try
			{
				// get slide
				Slide slide = m_Presentation.Slides.FindBySlideID(SlideID);

				foreach (Effect eff in slide.TimeLine.MainSequence)
				{
					// Each shape or page click starts a new click step.
					if (eff.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerOnShapeClick ||
						eff.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerOnPageClick)
					{
						nMouseClickCount++;
					}
					else if (eff.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerAfterPrevious ||
						eff.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerWithPrevious)
					{
						// An automatic effect before the first click means animation begins with
						// the slide itself.
						if (nMouseClickCount == 0)
							bFirstAnimWithSlideStart = true;
					}
				}
			}
			catch (System.Exception)
			{
				// An unknown SlideID or timeline error counts as zero clicks.
				return 0;
			}

			return nMouseClickCount;
		}

		/// <summary>
		/// Returns value signifying the presence of any user modifications to this
		/// presentation.
		/// </summary>
		/// <returns></returns>
		public bool isAnyCustomData()
		{
			// audio presentation data?
			if (GetPresentationAudioData() != "")
				return true;

			// loop slides
			foreach (Slide sld in m_Presentation.Slides)
			{
				// audio playlist?
				if (GetSlideAudioData(sld.SlideID) != "")
					return true;

				// This fully loads and validates each video, so a slide with unlicensed video
				// counts as having no data.
				if (GetSlideVideoData(sld.SlideID) != null)
					return true;

				if (GetTransToSlideSound(sld.SlideID) != "")
					return true;

				if (GetSlideCustomAnimSounds(sld) != null)
					return true;
			}

			return false;
		}


	}
}
