// Stand-in for the 123PPT Presentations Player, started by PPPlayback as `Player.exe "<file>" /N<slide>`:
// reads the playback file (Playback123PPTPresentation.CreatePlaybackFile), checks its Code the way the writer computes
// it (CRC16 over every attribute value in document order, Document@Code left out), writes what it would play to the
// log $PPADDINS_PLAYER_LOG (default $PPADDINS_HOME/Logs/player.log, PPADDINS_HOME default $HOME/PPAddIns), and exits
// (0 played, 1 bad arguments or unreadable file, 2 Code mismatch).
using System;
using System.IO;
using System.Xml;
using PPPlayback;

namespace Stubs.Player
{
    static class Program
    {
        static StreamWriter s_log;
        static string s_strFolder;

        static int Main(string[] args)
        {
            string strHome = Environment.GetEnvironmentVariable("PPADDINS_HOME");
            if (String.IsNullOrEmpty(strHome))
                strHome = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PPAddIns");
            string strLog = Environment.GetEnvironmentVariable("PPADDINS_PLAYER_LOG");
            if (String.IsNullOrEmpty(strLog))
                strLog = Path.Combine(Path.Combine(strHome, "Logs"), "player.log");
            Directory.CreateDirectory(Path.GetDirectoryName(strLog));

            using (s_log = new StreamWriter(strLog, true))
            {
                s_log.WriteLine("{0:s} Player {1}", DateTime.Now, String.Join(" ", args));
                string strFile = null;
                int nStartSlide = 1;
                foreach (string strArg in args)
                {
                    if (strArg.StartsWith("/N", StringComparison.OrdinalIgnoreCase) && Int32.TryParse(strArg.Substring(2), out nStartSlide))
                        continue;
                    strFile = LocalPath(strArg);
                }
                if (strFile == null)
                {
                    s_log.WriteLine("  no playback file given");
                    return 1;
                }

                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(strFile);
                }
                catch (Exception ex)
                {
                    s_log.WriteLine("  can not read {0}: {1}", strFile, ex.Message);
                    return 1;
                }
                s_strFolder = Path.GetDirectoryName(strFile);

                XmlElement root = doc.DocumentElement;
                ushort nCode = Checksum(root, 0);
                if (root.GetAttribute("Code") != nCode.ToString())
                {
                    s_log.WriteLine("  Code {0} does not match the file's contents ({1}): file is corrupted, nothing played",
                        root.GetAttribute("Code"), nCode);
                    return 2;
                }
                s_log.WriteLine("  Code {0} OK; version {1}; video add-in {2}; audio add-in {3}", nCode, root.GetAttribute("Version"),
                    Attr(root, "Videobackground_AddIn", "Edition"), Attr(root, "Audio_AddIn", "Edition"));

                XmlElement pres = (XmlElement)root.SelectSingleNode("Presentation");
                s_log.WriteLine("  Presentation {0}: {1}; {2} slides; aspect ratio {3}; start slide {4}; loop {5}; first animation time {6}; first slide exit time {7}",
                    pres.GetAttribute("Name"), FileState(pres.GetAttribute("File")), pres.GetAttribute("SlidesCount"),
                    pres.GetAttribute("AspectRatio"), nStartSlide, pres.GetAttribute("LoopPresentation"),
                    pres.GetAttribute("FirstAnimationTime"), pres.GetAttribute("FirstSlideExitTime"));
                LogPlaylist(pres, "  ");

                foreach (XmlElement slide in pres.SelectNodes("Slide"))
                {
                    s_log.WriteLine("  Slide {0}: mouse clicks {1}; animation on slide start {2}",
                        slide.GetAttribute("Index"), slide.GetAttribute("MouseClicks"), slide.GetAttribute("CAOnStartSlide"));
                    LogPlaylist(slide, "    ");
                    foreach (XmlElement video in slide.SelectNodes("Videobackground"))
                        s_log.WriteLine("    Video background {0}; speed {1}%; keep proportions {2}; backdrop {3}{4}",
                            FileState(video.GetAttribute("VideoFile")), video.GetAttribute("PlaybackSpeed"),
                            video.GetAttribute("KeepProportions"), video.GetAttribute("UseBackdrop"),
                            video.GetAttribute("UseBackdrop") == "True" ? String.Format(" RGB({0},{1},{2}) transparency {3} margins {4},{5},{6},{7}",
                                video.GetAttribute("BDRed"), video.GetAttribute("BDGreen"), video.GetAttribute("BDBlue"),
                                video.GetAttribute("BDTransparency"), video.GetAttribute("LMargin"), video.GetAttribute("TMargin"),
                                video.GetAttribute("RMargin"), video.GetAttribute("BMargin")) : "");
                    foreach (XmlElement sound in slide.SelectNodes("TransitionToSlideSound"))
                        s_log.WriteLine("    Transition sound {0}", FileState(sound.GetAttribute("File")));
                    foreach (XmlElement sound in slide.SelectNodes("CustomAnimationSounds/Sound"))
                        s_log.WriteLine("    Click sound at click {0} after {1} ms: {2}", sound.GetAttribute("MouseClick"),
                            sound.GetAttribute("Delay"), FileState(sound.GetAttribute("File")));
                }
                s_log.WriteLine("  done");
            }
            return 0;
        }

        static ushort Checksum(XmlElement element, ushort nCrc)
        {
            foreach (XmlAttribute attr in element.Attributes)
                if (!(element == element.OwnerDocument.DocumentElement && attr.Name == "Code"))
                    nCrc = CRC16Small.GetCRC16Small(nCrc, attr.Value);
            foreach (XmlNode child in element.ChildNodes)
                if (child is XmlElement)
                    nCrc = Checksum((XmlElement)child, nCrc);
            return nCrc;
        }

        static void LogPlaylist(XmlElement parent, string strIndent)
        {
            foreach (XmlElement playlist in parent.SelectNodes("AudioPlaylist"))
            {
                s_log.WriteLine("{0}Playlist {1}: {2} files; loop {3}; shuffle {4}", strIndent, playlist.GetAttribute("Name"),
                    playlist.GetAttribute("Files"), playlist.GetAttribute("Loop"), playlist.GetAttribute("Shuffle"));
                foreach (XmlElement file in playlist.SelectNodes("AudioFile"))
                    s_log.WriteLine("{0}  {1}. {2}; repeat {3}; volume {4}", strIndent, file.GetAttribute("Index"),
                        FileState(file.GetAttribute("File")), file.GetAttribute("Repeat"), file.GetAttribute("Volume"));
            }
        }

        static string Attr(XmlElement root, string strElement, string strAttr)
        {
            XmlElement element = root.SelectSingleNode(strElement) as XmlElement;
            return element == null ? "(none)" : element.GetAttribute(strAttr);
        }

        /// <summary>A path of the playback file: absolute (Play) or relative to its folder (Pack, Burn).</summary>
        static string FileState(string strPath)
        {
            string strLocal = LocalPath(strPath);
            if (!Path.IsPathRooted(strLocal))
                strLocal = Path.Combine(s_strFolder, strLocal);
            return strPath + (File.Exists(strLocal) ? " (exists)" : " (MISSING)");
        }

        static string LocalPath(string strPath)
        {
            return Path.DirectorySeparatorChar == '/' ? strPath.Replace('\\', '/') : strPath;
        }
    }
}
