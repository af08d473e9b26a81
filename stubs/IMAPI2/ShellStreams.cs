// Stand-in for the file streams of Windows' shlwapi.dll SHCreateStreamOnFile (native entry point in
// stubs/Shlwapi/shlwapi.c, libshlwapi.so) and for the image stream of IMAPI2FS: a COM IStream over a file.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Stubs.IMAPI2
{
    internal static class ShellStreams
    {
        private const int STGM_WRITE = 0x1, STGM_READWRITE = 0x2, STGM_SHARE_DENY_WRITE = 0x20;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int StreamOpener(IntPtr pszFile, uint grfMode, out IntPtr ppstm);

        [DllImport("shlwapi", CallingConvention = CallingConvention.Cdecl)]
        private static extern void Shlwapi_SetStreamOpener(StreamOpener pfnOpener);

        private static StreamOpener s_pfnOpener;

        public static void Register()
        {
            lock (typeof(ShellStreams))
            {
                if (s_pfnOpener != null)
                    return;
                s_pfnOpener = Open;
                Shlwapi_SetStreamOpener(s_pfnOpener);
            }
        }

        private static int Open(IntPtr pszFile, uint grfMode, out IntPtr ppstm)
        {
            ppstm = IntPtr.Zero;
            try
            {
                string strFile = Marshal.PtrToStringUni(pszFile);
                // Only read access is served here, whereas SHCreateStreamOnFile also opens files
                // for writing and creation.
                if ((grfMode & (STGM_WRITE | STGM_READWRITE)) != 0)
                    throw new NotSupportedException("Only read streams are served: " + strFile);
                FileShare share = (grfMode & STGM_SHARE_DENY_WRITE) != 0 ? FileShare.Read : FileShare.ReadWrite;
                FileIStream stream = new FileIStream(strFile, new FileStream(strFile, FileMode.Open, FileAccess.Read, share));
                ppstm = Marshal.GetComInterfaceForObject(stream, typeof(IStream));
                return 0;
            }
            catch (Exception ex)
            {
                return Marshal.GetHRForException(ex);
            }
        }

        /// <summary>Reads a COM stream from its current position to its end.</summary>
        public static void CopyTo(IStream source, Stream target)
        {
            byte[] buffer = new byte[65536];
            IntPtr pcbRead = Marshal.AllocHGlobal(4);
            try
            {
                while (true)
                {
                    source.Read(buffer, buffer.Length, pcbRead);
                    int cb = Marshal.ReadInt32(pcbRead);
                    if (cb <= 0)
                        break;
                    target.Write(buffer, 0, cb);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(pcbRead);
            }
        }
    }

    internal class FileIStream : IStream
    {
        private readonly string m_strName;
        private readonly Stream m_stream;

        public FileIStream(string strName, Stream stream)
        {
            m_strName = strName;
            m_stream = stream;
        }

        ~FileIStream()
        {
            m_stream.Dispose();
        }

        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int n = m_stream.Read(pv, 0, cb);
            if (pcbRead != IntPtr.Zero)
                Marshal.WriteInt32(pcbRead, n);
        }

        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            long n = m_stream.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
                Marshal.WriteInt64(plibNewPosition, n);
        }

        public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag)
        {
            pstatstg = new System.Runtime.InteropServices.ComTypes.STATSTG();
            pstatstg.type = 2; // STGTY_STREAM
            pstatstg.cbSize = m_stream.Length;
            if ((grfStatFlag & 1) == 0) // STATFLAG_NONAME
                pstatstg.pwcsName = Path.GetFileName(m_strName);
        }

        /// <summary>
        /// The streams are read-only here: writing, sizing, locking, cloning and transactions all
        /// throw, unlike a stream from SHCreateStreamOnFile.
        /// </summary>
        public void Write(byte[] pv, int cb, IntPtr pcbWritten) { throw new NotSupportedException(); }
        public void SetSize(long libNewSize) { throw new NotSupportedException(); }
        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) { throw new NotSupportedException(); }
        public void Commit(int grfCommitFlags) { throw new NotSupportedException(); }
        public void Revert() { throw new NotSupportedException(); }
        public void LockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
        public void UnlockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
        public void Clone(out IStream ppstm) { throw new NotSupportedException(); }
    }
}
