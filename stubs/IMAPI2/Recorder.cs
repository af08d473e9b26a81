// Stand-in for Windows' IMAPI2 / IMAPI2FS COM servers (imapi2.dll, imapi2fs.dll) behind the IMAPI2.Interop classes:
// one recorder whose "disc" is a folder on this machine (registry HKLM\SOFTWARE\Lornenor\StandIns, value DiscFolder,
// written by setup). The disc is a rewritable DVD+RW; its table of contents is the file "<DiscFolder>.toc" beside it
// (one line per written session). Register() registers the classes by CLSID with the COM runtime stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using IMAPI2.Interop;
using Microsoft.Win32;
using Stubs.ComRuntime;

namespace Stubs.IMAPI2
{
    public static class StandIn
    {
        public const string RegKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Lornenor\StandIns";
        public const string RegValueDiscFolder = "DiscFolder";

        /// <summary>Registers the IMAPI2 classes with the COM runtime stand-in and serves SHCreateStreamOnFile.</summary>
        public static void Register()
        {
            ComServers.Register(typeof(MsftDiscMaster2Class).GUID, () => new DiscMaster());
            ComServers.Register(typeof(MsftDiscRecorder2Class).GUID, () => new Recorder());
            ComServers.Register(typeof(MsftDiscFormat2DataClass).GUID, () => new DataWriter());
            ComServers.Register(typeof(MsftDiscFormat2EraseClass).GUID, () => new Eraser());
            ComServers.Register(typeof(MsftFileSystemImageClass).GUID, () => new FileSystemImage());
            ShellStreams.Register();
        }

        internal static string DiscFolder()
        {
            string strFolder = Registry.GetValue(RegKey, RegValueDiscFolder, null) as string;
            return String.IsNullOrEmpty(strFolder) ? null : strFolder.TrimEnd('/', '\\');
        }

        internal static COMException Error(string strMessage, int hr)
        {
            return new COMException(strMessage, hr);
        }
    }

    /// <summary>The recorder's disc: the folder's contents and its table of contents.</summary>
    internal static class Disc
    {
        public const int SectorSize = 2048;
        public const int DvdPlusRwSectors = 2295104;
        // What FormCDRecording answers with the erase offer: the disc holds data but no session that can be imported.
        public const int E_MEDIA_NOT_IMPORTABLE = -1062600697;
        public const int E_NO_MEDIA = unchecked((int)0xC0AA0202);
        public const int E_RECORDER_REQUIRED = unchecked((int)0xC0AA0003);
        public const int E_INVALIDARG = unchecked((int)0x80070057);

        public static string TocFile(string strFolder)
        {
            return strFolder + ".toc";
        }

        public static string RequireMedia(IDiscRecorder2 recorder)
        {
            if (recorder == null)
                throw StandIn.Error("No recorder set.", E_RECORDER_REQUIRED);
            string strFolder = recorder.ActiveDiscRecorder;
            if (!Directory.Exists(strFolder))
                throw StandIn.Error("There is no media in the device.", E_NO_MEDIA);
            return strFolder;
        }

        public static bool IsClosed(string strFolder)
        {
            return File.Exists(TocFile(strFolder)) && File.ReadAllText(TocFile(strFolder)).Contains(" closed ");
        }

        public static bool IsBlank(string strFolder)
        {
            return Directory.GetFileSystemEntries(strFolder).Length == 0;
        }

        public static long Sectors(long nBytes)
        {
            return (nBytes + SectorSize - 1) / SectorSize;
        }
    }

    public class DiscMaster : IDiscMaster2
    {
        public IEnumerator GetEnumerator()
        {
            List<string> ids = new List<string>();
            string strFolder = StandIn.DiscFolder();
            if (strFolder != null)
                ids.Add(strFolder);
            return ids.GetEnumerator();
        }

        public bool IsSupportedEnvironment
        {
            // Always true in this stub, whereas IMAPI2 reports whether the machine can use it at
            // all, for example false when there are no optical drives or too few rights.
            get { return true; }
        }
    }

    /// <summary>The recorder's unique ID is its disc folder.</summary>
    public class Recorder : IDiscRecorder2
    {
        private string m_strId;

        /// <summary>Hands out a value of the recorder once InitializeDiscRecorder has chosen it.</summary>
        private string Initialized(string strValue)
        {
            if (m_strId == null)
                throw StandIn.Error("The recorder is not initialized.", Disc.E_RECORDER_REQUIRED);
            return strValue;
        }

        public void InitializeDiscRecorder(string recorderUniqueId)
        {
            if (recorderUniqueId == null || recorderUniqueId != StandIn.DiscFolder())
                throw StandIn.Error("No recorder with the ID " + recorderUniqueId, Disc.E_INVALIDARG);
            m_strId = recorderUniqueId;
        }

        public void EjectMedia()
        {
            // The tray of a folder has nothing to move; the recorder only has to be there.
            Initialized(null);
        }

        public string ActiveDiscRecorder { get { return Initialized(m_strId); } }
        /// <summary>
        /// Vendor, product and revision are fixed strings here, whereas IMAPI2 reports what the
        /// drive itself answers.
        /// </summary>
        public string VendorId { get { return Initialized("StandIn"); } }
        public string ProductId { get { return Initialized("Folder Recorder"); } }
        public string ProductRevision { get { return Initialized("1.0"); } }
        public object[] VolumePathNames { get { return new object[] { Initialized(m_strId) + Path.DirectorySeparatorChar }; } }
    }

    /// <summary>The previous sessions on a disc, handed from the data writer to ImportFileSystem.</summary>
    internal class PreviousSessions
    {
        public readonly string Folder;

        public PreviousSessions(string strFolder)
        {
            Folder = strFolder;
        }
    }

    public class DataWriter : IDiscFormat2Data, IBurnVerification
    {
        private IDiscRecorder2 m_recorder;
        private IMAPI_BURN_VERIFICATION_LEVEL m_verification = IMAPI_BURN_VERIFICATION_LEVEL.IMAPI_BURN_VERIFICATION_QUICK;
        private bool m_bForceClose;
        private string m_strClientName;

        public bool IsCurrentMediaSupported(IDiscRecorder2 recorder)
        {
            return recorder != null && Directory.Exists(recorder.ActiveDiscRecorder);
        }

        public IDiscRecorder2 Recorder { set { m_recorder = value; } }
        public bool ForceMediaToBeClosed { set { m_bForceClose = value; } }
        public string ClientName { set { m_strClientName = value; } }
        public IMAPI_BURN_VERIFICATION_LEVEL BurnVerificationLevel { set { m_verification = value; } }

        public IMAPI_MEDIA_PHYSICAL_TYPE CurrentPhysicalMediaType
        {
            get
            {
                Disc.RequireMedia(m_recorder);
                // Always DVD+RW whenever the folder exists, unlike IMAPI2, which reports the type
                // of the medium actually in the drive.
                return IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSRW;
            }
        }

        public bool MediaHeuristicallyBlank
        {
            get { return Disc.IsBlank(Disc.RequireMedia(m_recorder)); }
        }

        public object[] MultisessionInterfaces
        {
            get
            {
                string strFolder = Disc.RequireMedia(m_recorder);
                if (Disc.IsClosed(strFolder))
                    throw StandIn.Error("The media is closed: no session can be appended.", Disc.E_MEDIA_NOT_IMPORTABLE);
                return new object[] { new PreviousSessions(strFolder) };
            }
        }

        /// <summary>Writes a result image (FileSystemImage.CreateResultImage) as a new session onto the disc.</summary>
        public void Write(IStream data)
        {
            string strFolder = Disc.RequireMedia(m_recorder);
            if (Disc.IsClosed(strFolder))
                throw StandIn.Error("The media is closed: no session can be appended.", Disc.E_MEDIA_NOT_IMPORTABLE);
            string strImage = Path.GetTempFileName();
            try
            {
                using (FileStream fs = File.Create(strImage))
                    ShellStreams.CopyTo(data, fs);
                long nUsed = 0;
                foreach (string strFile in Directory.GetFiles(strFolder, "*", SearchOption.AllDirectories))
                    nUsed += Disc.Sectors(new FileInfo(strFile).Length);
                // The written stream is read as a zip archive, so only a result image made by this
                // stub's FileSystemImage can be written; IMAPI2 writes the stream as raw sectors
                // of an ISO9660/Joliet image.
                using (ZipArchive zip = ZipFile.OpenRead(strImage))
                {
                    long nNew = 0;
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        FileInfo old = new FileInfo(Path.Combine(strFolder, entry.FullName));
                        nNew += Disc.Sectors(entry.Length) - (old.Exists ? Disc.Sectors(old.Length) : 0);
                    }
                    if (nUsed + nNew > Disc.DvdPlusRwSectors)
                        throw StandIn.Error("The image does not fit on the media.", Disc.E_INVALIDARG);
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        string strTarget = Path.Combine(strFolder, entry.FullName.Replace('/', Path.DirectorySeparatorChar));
                        if (entry.FullName.EndsWith("/"))
                        {
                            Directory.CreateDirectory(strTarget);
                            continue;
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(strTarget));
                        entry.ExtractToFile(strTarget, true);
                        if (m_verification != IMAPI_BURN_VERIFICATION_LEVEL.IMAPI_BURN_VERIFICATION_NONE
                            && new FileInfo(strTarget).Length != entry.Length)
                            throw StandIn.Error("Verification failed for " + entry.FullName, Disc.E_INVALIDARG);
                    }
                }
                File.AppendAllText(Disc.TocFile(strFolder), String.Format("{0:s} {1} {2}{3}",
                    DateTime.Now, m_bForceClose ? "closed" : "open", m_strClientName, Environment.NewLine));
            }
            finally
            {
                File.Delete(strImage);
            }
        }
    }

    public class Eraser : IDiscFormat2Erase
    {
        private IDiscRecorder2 m_recorder;
        private bool m_bFullErase;
        private string m_strClientName;

        public IDiscRecorder2 Recorder { set { m_recorder = value; } }
        /// <summary>
        /// The flag is stored, but both kinds of erase delete the same contents here, whereas
        /// IMAPI2 overwrites the whole medium only for a full erase.
        /// </summary>
        public bool FullErase { set { m_bFullErase = value; } }
        public string ClientName { set { m_strClientName = value; } }

        public void EraseMedia()
        {
            string strFolder = Disc.RequireMedia(m_recorder);
            foreach (string strDir in Directory.GetDirectories(strFolder))
                Directory.Delete(strDir, true);
            foreach (string strFile in Directory.GetFiles(strFolder))
                File.Delete(strFile);
            File.Delete(Disc.TocFile(strFolder));
        }
    }

    /// <summary>A folder of the image: files staged from the streams given to AddFile, or imported from the disc.</summary>
    public class DirectoryItem : IFsiDirectoryItem
    {
        internal readonly string Name;
        internal readonly FileSystemImage Image;
        internal readonly SortedDictionary<string, string> Files = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        internal readonly SortedDictionary<string, DirectoryItem> Dirs = new SortedDictionary<string, DirectoryItem>(StringComparer.OrdinalIgnoreCase);
        internal readonly HashSet<string> Imported = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        internal bool Attached;

        internal DirectoryItem(FileSystemImage image, string strName)
        {
            Image = image;
            Name = strName;
        }

        private static COMException Exists(string strName)
        {
            return StandIn.Error("The item " + strName + " already exists in the image.", Disc.E_INVALIDARG);
        }

        /// <summary>A file of the new session supersedes a file of the same name imported from a previous one.</summary>
        public void AddFile(string path, IStream fileData)
        {
            if (Dirs.ContainsKey(path) || (Files.ContainsKey(path) && !Imported.Contains(path)))
                throw Exists(path);
            string strStaged = Path.Combine(Image.StagingFolder, Guid.NewGuid().ToString("N"));
            using (FileStream fs = File.Create(strStaged))
                ShellStreams.CopyTo(fileData, fs);
            Imported.Remove(path);
            Files[path] = strStaged;
        }

        /// <summary>A folder of the new session takes over what a previous session's folder of that name held.</summary>
        public void Add(IFsiItem item)
        {
            DirectoryItem dir = item as DirectoryItem;
            if (dir == null || dir.Image != Image || dir.Attached)
                throw StandIn.Error("The item does not belong to this image.", Disc.E_INVALIDARG);
            DirectoryItem old = null;
            if (Files.ContainsKey(dir.Name) || (Dirs.TryGetValue(dir.Name, out old) && !Imported.Contains(dir.Name)))
                throw Exists(dir.Name);
            if (old != null)
                foreach (string strName in old.Imported)
                    if (!dir.Files.ContainsKey(strName) && !dir.Dirs.ContainsKey(strName))
                    {
                        if (old.Files.ContainsKey(strName))
                            dir.Files[strName] = old.Files[strName];
                        else
                            dir.Dirs[strName] = old.Dirs[strName];
                        dir.Imported.Add(strName);
                    }
            Imported.Remove(dir.Name);
            dir.Attached = true;
            Dirs[dir.Name] = dir;
        }

        internal long Sectors()
        {
            long n = 0;
            foreach (string strFile in Files.Values)
                n += Disc.Sectors(new FileInfo(strFile).Length);
            foreach (DirectoryItem dir in Dirs.Values)
                n += dir.Sectors();
            return n;
        }

        internal void Import(string strFolder)
        {
            foreach (string strFile in Directory.GetFiles(strFolder))
            {
                Files[Path.GetFileName(strFile)] = strFile;
                Imported.Add(Path.GetFileName(strFile));
            }
            foreach (string strDir in Directory.GetDirectories(strFolder))
            {
                DirectoryItem dir = new DirectoryItem(Image, Path.GetFileName(strDir));
                dir.Attached = true;
                dir.Import(strDir);
                Dirs[dir.Name] = dir;
                Imported.Add(dir.Name);
            }
        }

        internal void AddToImage(ZipArchive zip, string strPrefix)
        {
            foreach (KeyValuePair<string, string> file in Files)
                if (!Imported.Contains(file.Key))
                    zip.CreateEntryFromFile(file.Value, strPrefix + file.Key, CompressionLevel.NoCompression);
            foreach (DirectoryItem dir in Dirs.Values)
            {
                zip.CreateEntry(strPrefix + dir.Name + "/");
                dir.AddToImage(zip, strPrefix + dir.Name + "/");
            }
        }
    }

    public class ResultImage : IFileSystemImageResult
    {
        private readonly string m_strFile;

        internal ResultImage(string strFile)
        {
            m_strFile = strFile;
        }

        public IStream ImageStream
        {
            get { return new FileIStream(m_strFile, new FileStream(m_strFile, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete)); }
        }
    }

    /// <summary>The image: a tree of DirectoryItems; the result image is a zip of the new session's files.</summary>
    public class FileSystemImage : IFileSystemImage
    {
        private readonly string m_strStaging = Path.Combine(Path.GetTempPath(), "imapi2-standin-" + Guid.NewGuid().ToString("N"));
        private readonly DirectoryItem m_root;
        private long m_nCapacity;
        private object[] m_multisession;
        private string m_strVolumeName;
        private FsiFileSystems m_fileSystems;

        internal string StagingFolder
        {
            get { return Directory.CreateDirectory(m_strStaging).FullName; }
        }

        public FileSystemImage()
        {
            m_root = new DirectoryItem(this, "");
            m_root.Attached = true;
        }

        ~FileSystemImage()
        {
            try { Directory.Delete(m_strStaging, true); } catch (Exception) { }
        }

        public IFsiDirectoryItem Root { get { return m_root; } }
        /// <summary>
        /// The name is stored but never put into the result image, unlike IMAPI2, where it becomes
        /// the volume label.
        /// </summary>
        public string VolumeName { set { m_strVolumeName = value; } }
        public FsiFileSystems FileSystemsToCreate { set { m_fileSystems = value; } }
        public object MultisessionInterfaces { set { m_multisession = value as object[]; } }

        public int FreeMediaBlocks
        {
            get { return (int)Math.Max(0, m_nCapacity - m_root.Sectors()); }
        }

        public void ChooseImageDefaults(IDiscRecorder2 discRecorder)
        {
            Disc.RequireMedia(discRecorder);
            ChooseImageDefaultsForMediaType(IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSRW);
        }

        public void ChooseImageDefaultsForMediaType(IMAPI_MEDIA_PHYSICAL_TYPE value)
        {
            // Any media type other than DVD+RW is refused here, whereas IMAPI2 also sets defaults
            // for CD, DVD and BD types.
            if (value != IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSRW)
                throw StandIn.Error("Unsupported media type " + value, Disc.E_INVALIDARG);
            m_nCapacity = Disc.DvdPlusRwSectors;
            m_fileSystems = FsiFileSystems.FsiFileSystemISO9660 | FsiFileSystems.FsiFileSystemJoliet;
        }

        public FsiFileSystems ImportFileSystem()
        {
            PreviousSessions previous = null;
            if (m_multisession != null)
                foreach (object o in m_multisession)
                    previous = previous ?? o as PreviousSessions;
            if (previous == null)
                throw StandIn.Error("No multisession interfaces set.", Disc.E_INVALIDARG);
            if (!File.Exists(Disc.TocFile(previous.Folder)))
                throw StandIn.Error("The media is not empty and holds no session that can be imported.", Disc.E_MEDIA_NOT_IMPORTABLE);
            m_root.Import(previous.Folder);
            // Always ISO9660 plus Joliet here, unlike IMAPI2, which returns the file systems it
            // actually found in the previous session.
            return FsiFileSystems.FsiFileSystemISO9660 | FsiFileSystems.FsiFileSystemJoliet;
        }

        public IFsiDirectoryItem CreateDirectoryItem(string name)
        {
            return new DirectoryItem(this, name);
        }

        public IFileSystemImageResult CreateResultImage()
        {
            if (m_root.Sectors() > m_nCapacity)
                throw StandIn.Error("The image is larger than the media.", Disc.E_INVALIDARG);
            string strImage = Path.Combine(StagingFolder, "image.zip");
            // The result image is a zip of the new session's files only, not an ISO9660/Joliet
            // sector image as in IMAPI2.
            using (ZipArchive zip = ZipFile.Open(strImage, ZipArchiveMode.Create))
                m_root.AddToImage(zip, "");
            return new ResultImage(strImage);
        }
    }
}
