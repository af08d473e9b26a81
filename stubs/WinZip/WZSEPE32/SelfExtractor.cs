// Stand-in for the WinZip Self-Extractor, as PPPlayback's Pack calls it: `WZSEPE32.EXE "<zip>"` writes "<zip without
// .zip>.exe": a copy of this program with the zip and a trailer (zip length, "WZSESFX1") appended. That .exe is itself
// the self-extractor: run (under Mono) it finds the zip behind its own bytes and unzips it into the folder it lies in,
// or into the folder given as its argument. Exit code 0 on success.
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;

namespace Stubs.WinZip
{
    static class Program
    {
        static readonly byte[] s_abMagic = Encoding.ASCII.GetBytes("WZSESFX1");

        static int Main(string[] args)
        {
            try
            {
                string strSelf = Assembly.GetEntryAssembly().Location;
                byte[] abSelf = File.ReadAllBytes(strSelf);
                long nZip = ZipLength(abSelf);
                if (nZip > 0)
                {
                    string strTarget = args.Length > 0 ? Local(args[0]) : Path.GetDirectoryName(Path.GetFullPath(strSelf));
                    using (ZipArchive zip = new ZipArchive(new MemoryStream(abSelf, (int)(abSelf.Length - 16 - nZip), (int)nZip)))
                        foreach (ZipArchiveEntry entry in zip.Entries)
                        {
                            string strFile = Path.Combine(strTarget, entry.FullName);
                            Directory.CreateDirectory(Path.GetDirectoryName(strFile));
                            if (entry.Name.Length > 0)
                                entry.ExtractToFile(strFile, true);
                        }
                    Console.WriteLine("Unzipped to " + strTarget);
                    return 0;
                }

                if (args.Length != 1)
                {
                    Console.Error.WriteLine("usage: WZSEPE32.EXE <zip>");
                    return 1;
                }
                string strZipFile = Path.GetFullPath(Local(args[0]));
                byte[] abZip = File.ReadAllBytes(strZipFile);
                using (ZipArchive check = new ZipArchive(new MemoryStream(abZip))) { }
                string strExe = Path.ChangeExtension(strZipFile, ".exe");
                using (FileStream fs = File.Create(strExe))
                {
                    fs.Write(abSelf, 0, abSelf.Length);
                    fs.Write(abZip, 0, abZip.Length);
                    fs.Write(BitConverter.GetBytes((long)abZip.Length), 0, 8);
                    fs.Write(s_abMagic, 0, s_abMagic.Length);
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("WZSEPE32: " + ex.Message);
                return 2;
            }
        }

        static long ZipLength(byte[] abFile)
        {
            if (abFile.Length < 16)
                return 0;
            for (int i = 0; i < 8; i++)
                if (abFile[abFile.Length - 8 + i] != s_abMagic[i])
                    return 0;
            return BitConverter.ToInt64(abFile, abFile.Length - 16);
        }

        static string Local(string strPath)
        {
            return Path.DirectorySeparatorChar == '/' ? strPath.Replace('\\', '/') : strPath;
        }
    }
}
