// Stand-in for WinZip's winzip32.exe, as PPPlayback's Pack calls it: `winzip32.exe -min -a -ex -r "<zip>" "<folder>"`.
// -a adds the given files and folders to the zip (made if missing, same-named entries replaced); -r takes folders with
// everything under them, each entry keeping the folder's own name in its path ("<folder name>/<sub path>");
// -e0 stores, other -e levels compress; -min (window state) has nothing to do here. Exit code 0 on success.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Stubs.WinZip
{
    static class Program
    {
        static int Main(string[] args)
        {
            bool bAdd = false, bRecurse = false;
            CompressionLevel level = CompressionLevel.Optimal;
            List<string> paths = new List<string>();
            foreach (string strArg in args)
            {
                if (strArg == "-a") bAdd = true;
                else if (strArg == "-r") bRecurse = true;
                else if (strArg == "-e0") level = CompressionLevel.NoCompression;
                else if (strArg.StartsWith("-")) { }
                else paths.Add(Path.DirectorySeparatorChar == '/' ? strArg.Replace('\\', '/') : strArg);
            }
            if (!bAdd || paths.Count < 2)
            {
                Console.Error.WriteLine("usage: winzip32.exe [-min] -a [-r] [-e<level>] <zip> <file or folder>...");
                return 1;
            }
            try
            {
                string strZip = Path.GetFullPath(paths[0]);
                using (ZipArchive zip = ZipFile.Open(strZip, File.Exists(strZip) ? ZipArchiveMode.Update : ZipArchiveMode.Create))
                {
                    for (int i = 1; i < paths.Count; i++)
                    {
                        string strSource = Path.GetFullPath(paths[i].TrimEnd('/', '\\'));
                        if (Directory.Exists(strSource))
                        {
                            string strBase = Path.GetDirectoryName(strSource);
                            SearchOption option = bRecurse ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                            foreach (string strFile in Directory.GetFiles(strSource, "*", option))
                                if (Path.GetFullPath(strFile) != strZip)
                                    Add(zip, strFile, strFile.Substring(strBase.Length + 1), level);
                        }
                        else
                            Add(zip, strSource, Path.GetFileName(strSource), level);
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("winzip32: " + ex.Message);
                return 2;
            }
        }

        static void Add(ZipArchive zip, string strFile, string strName, CompressionLevel level)
        {
            strName = strName.Replace('\\', '/');
            if (zip.Mode == ZipArchiveMode.Update)
            {
                ZipArchiveEntry old = zip.GetEntry(strName);
                if (old != null)
                    old.Delete();
            }
            zip.CreateEntryFromFile(strFile, strName, level);
        }
    }
}
