// Stand-in for the add-ins' installer: writes the registry values the add-ins read (Mono keeps HKLM in its own
// store), creates the data folders, and points the player path, WinZip keys and application path at the stand-ins
// in this program's folder. Idempotent; user choices (LogErrors, UIAdvancedMode) are kept once written.
// It writes no licence, activation or installation-ID value. Usage: Setup.exe <data root>
using System;
using System.IO;
using Microsoft.Win32;

namespace Stubs.Setup
{
    public static class Program
    {
        private const string PPAudioKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Lornenor\PPAudio";
        private const string PlayerKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Lornenor\PPlayer";
        private const string PPPlaybackKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Lornenor\PPPlayback";
        private const string PPVideoKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Lornenor\PPVideo";
        private const string StandInsKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Lornenor\StandIns";
        private const string WinZipUninstallKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\WinZip";
        private const string WinZipAppPathKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\winzip32.exe";

        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Setup.exe <data root>");
                return 2;
            }
            string strRoot = Path.GetFullPath(args[0]);
            string strBin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            string strMedia = Path.Combine(strRoot, "Media");
            string strTemp = Path.Combine(strRoot, "Temp");
            string strLogs = Path.Combine(strRoot, "Logs");
            string strVideo = Path.Combine(strRoot, "Video");

            foreach (string strDir in new[] { Path.Combine(strMedia, "Music"), Path.Combine(strMedia, "SoundFX"), Path.Combine(strMedia, "Playlists"),
                strVideo, strTemp, strLogs, Path.Combine(strRoot, "Disc") })
                Directory.CreateDirectory(strDir);

            Registry.SetValue(PPAudioKey, "MediaLocation", strMedia);
            Registry.SetValue(PPAudioKey, "TempFolder", strTemp);
            Registry.SetValue(PPAudioKey, "LogPath", strLogs);
            Registry.SetValue(PPAudioKey, "AppPath", strBin);
            SetIfMissing(PPAudioKey, "LogErrors", "False");
            SetIfMissing(PPAudioKey, "UIAdvancedMode", "False");

            Registry.SetValue(PlayerKey, "Path", Path.Combine(strBin, "Player.exe"));
            // The player's installer, which "Pack with player" puts into a package: here the player stand-in itself.
            string strPlayerSetup = Path.Combine(strBin, "123PPT Presentations Player");
            if (File.Exists(Path.Combine(strBin, "Player.exe")))
            {
                Directory.CreateDirectory(strPlayerSetup);
                File.Copy(Path.Combine(strBin, "Player.exe"), Path.Combine(strPlayerSetup, "setup.exe"), true);
            }

            Registry.SetValue(PPPlaybackKey, "AppPath", strBin);
            Registry.SetValue(PPPlaybackKey, "TempFolder", strTemp);
            Registry.SetValue(PPVideoKey, "VideoLocation", strVideo);

            Registry.SetValue(StandInsKey, "DiscFolder", Path.Combine(strRoot, "Disc"));
            Registry.SetValue(WinZipUninstallKey, "InstallLocation", strBin);
            Registry.SetValue(WinZipAppPathKey, "", Path.Combine(strBin, "winzip32.exe"));

            Console.WriteLine("Setup done: data in " + strRoot + ", programs in " + strBin);
            return 0;
        }

        private static void SetIfMissing(string strKey, string strName, string strValue)
        {
            if (Registry.GetValue(strKey, strName, null) == null)
                Registry.SetValue(strKey, strName, strValue);
        }
    }
}
