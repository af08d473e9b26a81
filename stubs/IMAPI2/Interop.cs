// Stand-in for IMAPI2.Interop, the interop of Windows' imapi2.dll and imapi2fs.dll type libraries (CD/DVD burning):
// the COM interfaces, tlbimp-style creatable *Class coclasses (real CLSIDs and IIDs) and event interfaces that
// PPPlayback/src/FormCDRecording.cs and IMAPI2/Interop/DFileSystemImage_EventProvider.cs use.
// The classes are served by the stand-ins in Recorder.cs through the COM runtime stand-in (stubs/ComRuntime).
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace IMAPI2.Interop
{
    /// <summary>
    /// Only UNKNOWN and DVDPLUSRW are named here. IMAPI2's enum also names CD, DVD-ROM, DVD-RAM,
    /// DVD+R, double-layer, HD DVD and Blu-ray types, which this stub can only carry as unnamed
    /// numbers.
    /// </summary>
    public enum IMAPI_MEDIA_PHYSICAL_TYPE
    {
        IMAPI_MEDIA_TYPE_UNKNOWN = 0,
        IMAPI_MEDIA_TYPE_DVDPLUSRW = 7,
    }

    /// <summary>
    /// IMAPI2 also defines IMAPI_BURN_VERIFICATION_FULL with value 2, which is not declared here.
    /// </summary>
    public enum IMAPI_BURN_VERIFICATION_LEVEL
    {
        IMAPI_BURN_VERIFICATION_NONE = 0,
        IMAPI_BURN_VERIFICATION_QUICK = 1,
    }

    /// <summary>
    /// IMAPI2FS also defines FsiFileSystemUDF (4) and FsiFileSystemUnknown, which are not declared
    /// here.
    /// </summary>
    [Flags]
    public enum FsiFileSystems
    {
        FsiFileSystemNone = 0,
        FsiFileSystemISO9660 = 1,
        FsiFileSystemJoliet = 2,
    }

    // ---- IMAPI2: disc master ----

    [ComImport, Guid("27354130-7F64-5B0F-8F00-5D77AFBE261E"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDiscMaster2
    {
        /// <summary>
        /// Only the enumerator and IsSupportedEnvironment are declared. IMAPI2's IDiscMaster2 also
        /// has Item and Count between them, so the slot order differs.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ObjectMarshaler))]
        IEnumerator GetEnumerator();
        bool IsSupportedEnvironment { get; }
    }

    [ComImport, Guid("27354130-7F64-5B0F-8F00-5D77AFBE261E"), CoClass(typeof(MsftDiscMaster2Class))]
    public interface MsftDiscMaster2 : IDiscMaster2
    {
    }

    [ComImport, Guid("2735412E-7F64-5B0F-8F00-5D77AFBE261E"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class MsftDiscMaster2Class : MsftDiscMaster2
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ObjectMarshaler))]
        public virtual extern IEnumerator GetEnumerator();
        public virtual extern bool IsSupportedEnvironment { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
    }

    // ---- IMAPI2: recorder ----

    [ComImport, Guid("27354133-7F64-5B0F-8F00-5D77AFBE261E"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDiscRecorder2
    {
        /// <summary>
        /// IMAPI2's IDiscRecorder2 also has CloseTray, exclusive-access and
        /// media-change-notification methods before InitializeDiscRecorder, and VolumeName and
        /// further device properties around VolumePathNames. None of these is declared here.
        /// </summary>
        void EjectMedia();
        void InitializeDiscRecorder([MarshalAs(UnmanagedType.BStr)] string recorderUniqueId);
        string ActiveDiscRecorder { [return: MarshalAs(UnmanagedType.BStr)] get; }
        string VendorId { [return: MarshalAs(UnmanagedType.BStr)] get; }
        string ProductId { [return: MarshalAs(UnmanagedType.BStr)] get; }
        string ProductRevision { [return: MarshalAs(UnmanagedType.BStr)] get; }
        object[] VolumePathNames { [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ObjectMarshaler))] get; }
    }

    [ComImport, Guid("27354133-7F64-5B0F-8F00-5D77AFBE261E"), CoClass(typeof(MsftDiscRecorder2Class))]
    public interface MsftDiscRecorder2 : IDiscRecorder2
    {
    }

    [ComImport, Guid("2735412D-7F64-5B0F-8F00-5D77AFBE261E"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class MsftDiscRecorder2Class : MsftDiscRecorder2
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void EjectMedia();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void InitializeDiscRecorder([MarshalAs(UnmanagedType.BStr)] string recorderUniqueId);
        public virtual extern string ActiveDiscRecorder { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern string VendorId { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern string ProductId { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern string ProductRevision { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern object[] VolumePathNames { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ObjectMarshaler))] get; }
    }

    // ---- IMAPI2: data writer ----

    [ComImport, Guid("D2FFD834-958B-426D-8470-2A13879C6A91"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBurnVerification
    {
        /// <summary>
        /// Only a setter is declared here, while IMAPI2's IBurnVerification also has a getter for
        /// this property.
        /// </summary>
        IMAPI_BURN_VERIFICATION_LEVEL BurnVerificationLevel { set; }
    }

    [ComImport, Guid("27354153-7F64-5B0F-8F00-5D77AFBE261E"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDiscFormat2Data
    {
        /// <summary>
        /// IMAPI2's IDiscFormat2Data has many more members than the eight declared here, such as
        /// write speeds, free sectors and CancelWrite, so its slots are laid out differently.
        /// </summary>
        bool IsCurrentMediaSupported([MarshalAs(UnmanagedType.Interface)] IDiscRecorder2 recorder);
        bool MediaHeuristicallyBlank { get; }
        IDiscRecorder2 Recorder { [param: MarshalAs(UnmanagedType.Interface)] set; }
        bool ForceMediaToBeClosed { set; }
        string ClientName { [param: MarshalAs(UnmanagedType.BStr)] set; }
        IMAPI_MEDIA_PHYSICAL_TYPE CurrentPhysicalMediaType { get; }
        object[] MultisessionInterfaces { [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ObjectMarshaler))] get; }
        void Write([MarshalAs(UnmanagedType.Interface)] IStream data);
    }

    [ComImport, Guid("27354153-7F64-5B0F-8F00-5D77AFBE261E"), CoClass(typeof(MsftDiscFormat2DataClass))]
    public interface MsftDiscFormat2Data : IDiscFormat2Data
    {
    }

    [ComImport, Guid("2735412A-7F64-5B0F-8F00-5D77AFBE261E"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class MsftDiscFormat2DataClass : MsftDiscFormat2Data, IBurnVerification
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool IsCurrentMediaSupported([MarshalAs(UnmanagedType.Interface)] IDiscRecorder2 recorder);
        public virtual extern bool MediaHeuristicallyBlank { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
        public virtual extern IDiscRecorder2 Recorder { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: MarshalAs(UnmanagedType.Interface)] set; }
        public virtual extern bool ForceMediaToBeClosed { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        public virtual extern string ClientName { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: MarshalAs(UnmanagedType.BStr)] set; }
        public virtual extern IMAPI_MEDIA_PHYSICAL_TYPE CurrentPhysicalMediaType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
        public virtual extern object[] MultisessionInterfaces { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ObjectMarshaler))] get; }
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Write([MarshalAs(UnmanagedType.Interface)] IStream data);
        public virtual extern IMAPI_BURN_VERIFICATION_LEVEL BurnVerificationLevel { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
    }

    // ---- IMAPI2: erase ----

    [ComImport, Guid("27354156-8F64-5B0F-8F00-5D77AFBE261E"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDiscFormat2Erase
    {
        /// <summary>
        /// IMAPI2's IDiscFormat2Erase also has getters for Recorder, FullErase and ClientName and a
        /// CurrentPhysicalMediaType property, which are not declared here.
        /// </summary>
        IDiscRecorder2 Recorder { [param: MarshalAs(UnmanagedType.Interface)] set; }
        bool FullErase { set; }
        string ClientName { [param: MarshalAs(UnmanagedType.BStr)] set; }
        void EraseMedia();
    }

    [ComImport, Guid("27354156-8F64-5B0F-8F00-5D77AFBE261E"), CoClass(typeof(MsftDiscFormat2EraseClass))]
    public interface MsftDiscFormat2Erase : IDiscFormat2Erase
    {
    }

    [ComImport, Guid("2735412B-7F64-5B0F-8F00-5D77AFBE261E"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class MsftDiscFormat2EraseClass : MsftDiscFormat2Erase
    {
        public virtual extern IDiscRecorder2 Recorder { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: MarshalAs(UnmanagedType.Interface)] set; }
        public virtual extern bool FullErase { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        public virtual extern string ClientName { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: MarshalAs(UnmanagedType.BStr)] set; }
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void EraseMedia();
    }

    // ---- IMAPI2FS: file system image ----

    [ComImport, Guid("2C941FD9-975B-59BE-A960-9A2A262853A5"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFsiItem
    {
    }

    /// <summary>
    /// IFsiItem is empty here, although IMAPI2FS gives it Name, FullPath and time properties. This
    /// interface likewise declares only Add and AddFile, not its enumeration, AddDirectory, AddTree
    /// and Remove members.
    /// </summary>
    [ComImport, Guid("2C941FDC-975B-59BE-A960-9A2A262853A5"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFsiDirectoryItem : IFsiItem
    {
        void Add([MarshalAs(UnmanagedType.Interface)] IFsiItem item);
        void AddFile([MarshalAs(UnmanagedType.BStr)] string path, [MarshalAs(UnmanagedType.Interface)] IStream fileData);
    }

    [ComImport, Guid("2C941FD8-975B-59BE-A960-9A2A262853A5"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFileSystemImageResult
    {
        IStream ImageStream { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("2C941FE1-975B-59BE-A960-9A2A262853A5"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFileSystemImage
    {
        IFsiDirectoryItem Root { [return: MarshalAs(UnmanagedType.Interface)] get; }
        string VolumeName { [param: MarshalAs(UnmanagedType.BStr)] set; }
        FsiFileSystems FileSystemsToCreate { set; }
        int FreeMediaBlocks { get; }
        void ChooseImageDefaults([MarshalAs(UnmanagedType.Interface)] IDiscRecorder2 discRecorder);
        void ChooseImageDefaultsForMediaType(IMAPI_MEDIA_PHYSICAL_TYPE value);
        [return: MarshalAs(UnmanagedType.Interface)]
        IFileSystemImageResult CreateResultImage();
        [return: MarshalAs(UnmanagedType.Interface)]
        IFsiDirectoryItem CreateDirectoryItem([MarshalAs(UnmanagedType.BStr)] string name);
        FsiFileSystems ImportFileSystem();
        // object, not object[]: Mono cannot build the stand-in's side of a custom-marshalled parameter (it aborts), and a
        // plain object (VARIANT) carries the array from MultisessionInterfaces' getter unchanged.
        object MultisessionInterfaces { set; }
    }

    [ComImport, Guid("2C941FE1-975B-59BE-A960-9A2A262853A5"), CoClass(typeof(MsftFileSystemImageClass))]
    public interface MsftFileSystemImage : IFileSystemImage
    {
    }

    [ComImport, Guid("2C941FC5-975B-59BE-A960-9A2A262853A5"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class MsftFileSystemImageClass : MsftFileSystemImage
    {
        public virtual extern IFsiDirectoryItem Root { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        public virtual extern string VolumeName { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: MarshalAs(UnmanagedType.BStr)] set; }
        public virtual extern FsiFileSystems FileSystemsToCreate { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        public virtual extern int FreeMediaBlocks { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void ChooseImageDefaults([MarshalAs(UnmanagedType.Interface)] IDiscRecorder2 discRecorder);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void ChooseImageDefaultsForMediaType(IMAPI_MEDIA_PHYSICAL_TYPE value);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IFileSystemImageResult CreateResultImage();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IFsiDirectoryItem CreateDirectoryItem([MarshalAs(UnmanagedType.BStr)] string name);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern FsiFileSystems ImportFileSystem();
        public virtual extern object MultisessionInterfaces { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
    }

    // ---- Event interfaces and delegates (DFileSystemImage_EventProvider.cs) ----

    public delegate void DFileSystemImage_EventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object sender, [In, MarshalAs(UnmanagedType.BStr)] string currentFile, [In] int copiedSectors, [In] int totalSectors);

    [ComImport, Guid("2C941FDF-975B-59BE-A960-9A2A262853A5"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DFileSystemImageEvents
    {
        [DispId(0x100)]
        void Update([In, MarshalAs(UnmanagedType.IDispatch)] object sender, [In, MarshalAs(UnmanagedType.BStr)] string currentFile, [In] int copiedSectors, [In] int totalSectors);
    }

    public interface DFileSystemImage_Event
    {
        event DFileSystemImage_EventHandler Update;
    }

    public delegate void DiscFormat2Erase_EventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object sender, [In] int elapsedSeconds, [In] int estimatedTotalSeconds);

    [ComImport, Guid("2735413A-7F64-5B0F-8F00-5D77AFBE261E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DDiscFormat2EraseEvents
    {
        [DispId(0x200)]
        void Update([In, MarshalAs(UnmanagedType.IDispatch)] object sender, [In] int elapsedSeconds, [In] int estimatedTotalSeconds);
    }

    public interface DiscFormat2Erase_Event
    {
        event DiscFormat2Erase_EventHandler Update;
    }

    public delegate void DiscFormat2Data_EventsHandler([In, MarshalAs(UnmanagedType.IDispatch)] object sender, [In, MarshalAs(UnmanagedType.IDispatch)] object args);

    [ComImport, Guid("2735413C-7F64-5B0F-8F00-5D77AFBE261E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DDiscFormat2DataEvents
    {
        [DispId(0x200)]
        void Update([In, MarshalAs(UnmanagedType.IDispatch)] object sender, [In, MarshalAs(UnmanagedType.IDispatch)] object args);
    }
}
