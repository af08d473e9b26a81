/*
 * Drives the PPPlayback add-in end to end against stub Office objects. Each test writes registry
 * values and media, playlist and info files under its own temp root, starts the add-in as the host
 * does, then clicks toolbar buttons. It checks enable states, the player's log, packed folders,
 * archives or disc folders. Set records each earlier registry value in m_Saved so Dispose can
 * restore it, and Dismiss's timer answers modal windows and collects their texts, which the tests
 * poll. Info and Presentation stamp Code attributes computed by Crc over the same values they
 * write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Win32;
using PPPlayback;
using Stubs.Office;
using Xunit;

namespace Tests
{
    // PPPlayback: start, toolbar enable rule, Play, Pack, Burn.
    public class PPPlaybackTests : IDisposable
    {
        /// <summary>
        /// Machine-wide keys the add-in and its player read; every value written to them goes
        /// through Set, so Dispose can put the old value back.
        /// </summary>
        const string strRegKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Lornenor\PPPlayback";
        const string strAudioRegKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Lornenor\PPAudio";
        const string strPlayerRegKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Lornenor\PPlayer";
        /// <summary>
        /// Settings(true) writes this as the audio add-in's InstallationID, and Presentation embeds
        /// the same value in the playlist and its Code, so both sides agree.
        /// </summary>
        const string strID = "TESTA-12345-67890-ABCDE-FGHIJ-KLMNO";

        /// <summary>
        /// A GUID makes the root unique, so leftover folders from earlier runs never collide with
        /// this test's files.
        /// </summary>
        readonly string m_strRoot;
        /// <summary>
        /// Each entry is key, value name and the value found before Set changed it; a null third
        /// item means the value did not exist.
        /// </summary>
        readonly List<Tuple<string, string, object>> m_Saved = new List<Tuple<string, string, object>>();
        /// <summary>
        /// Created by Dismiss; disposing it stops further window answering once the test ends.
        /// </summary>
        Timer m_Watch;

        public PPPlaybackTests()
        {
            m_strRoot = Path.Combine(Path.GetTempPath(), "pppb-" + Guid.NewGuid().ToString("N"));
            // Media exists from the start because MediaLocation points at it and Info and
            // Presentation write below it.
            Directory.CreateDirectory(Path.Combine(m_strRoot, "Media"));
        }

        public void Dispose()
        {
            // Stopped first so no tick runs while the registry and files are being restored.
            if (m_Watch != null)
                m_Watch.Dispose();
            // The log variable is cleared only when it points inside this root, so a value set
            // outside the tests survives.
            if ((Environment.GetEnvironmentVariable("PPADDINS_PLAYER_LOG") ?? "").StartsWith(m_strRoot))
                Environment.SetEnvironmentVariable("PPADDINS_PLAYER_LOG", null);
            // Restored in reverse so that, when one value was Set twice, the first recorded value
            // is written last and wins.
            for (int i = m_Saved.Count - 1; i >= 0; i--)
            {
                if (m_Saved[i].Item3 != null)
                    Registry.SetValue(m_Saved[i].Item1, m_Saved[i].Item2, m_Saved[i].Item3);
                else
                    Delete(m_Saved[i].Item1, m_Saved[i].Item2);
            }
            // An IOException, such as a file still held open, leaves the folder behind instead of
            // failing the test.
            try { Directory.Delete(m_strRoot, true); }
            catch (IOException) { }
        }

        // What setup and the audio add-in leave in the registry; bID: the audio add-in's installation ID exists.
        // The values found before are put back by Dispose.
        void Settings(bool bID, string strPlayer = null)
        {
            if (strPlayer == null)
            {
                // With no player given, an empty file is written so the configured path exists;
                // only PlayStartsPlayerAndCleansUp passes a runnable player.
                strPlayer = Path.Combine(m_strRoot, "player.exe");
                File.WriteAllText(strPlayer, "");
            }
            Set(strRegKey, "AppPath", m_strRoot);
            // Play and Burn tests assert this folder is empty afterwards.
            Set(strRegKey, "TempFolder", Path.Combine(m_strRoot, "Temp"));
            Set(strAudioRegKey, "MediaLocation", Path.Combine(m_strRoot, "Media"));
            // False writes an empty string rather than removing the value;
            // NoInstallationIDNoToolbar expects no toolbar in that case.
            Set(strAudioRegKey, "InstallationID", bID ? strID : "");
            Set(strPlayerRegKey, "Path", strPlayer);
        }

        void Set(string strKey, string strName, string strValue)
        {
            // Registry.GetValue with a null default returns null both for a missing key and a
            // missing value, and both are later undone by deleting.
            m_Saved.Add(Tuple.Create(strKey, strName, Registry.GetValue(strKey, strName, null)));
            // A null strValue means the value must be absent, as Pack does with the App Paths
            // entry.
            if (strValue != null)
                Registry.SetValue(strKey, strName, strValue);
            else
                Delete(strKey, strName);
        }

        static void Delete(string strKey, string strName)
        {
            // OpenSubKey wants a path relative to LocalMachine, so the hive prefix is cut; this
            // only handles HKLM keys. A missing key means nothing to delete, and DeleteValue with
            // false ignores a missing value.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(strKey.Substring(@"HKEY_LOCAL_MACHINE\".Length), true))
                if (key != null)
                    key.DeleteValue(strName, false);
        }

        // The host's start: a new add-in, OnConnection, OnStartupComplete, then the window activation.
        static ThisAddIn Start(StubApplication app)
        {
            // Clears Globals' private static add-in through reflection so an add-in left by an
            // earlier test in the same process is not reused.
            typeof(Globals).GetField("_ThisAddIn", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            ThisAddIn addin = new ThisAddIn();
            // Empty custom array, passed by ref as OnConnection and OnStartupComplete require.
            Array custom = new object[0];
            addin.OnConnection(app, ext_ConnectMode.ext_cm_Startup, new object(), ref custom);
            addin.OnStartupComplete(ref custom);
            app.RaiseWindowActivate();
            return addin;
        }

        static void Tick(ThisAddIn addin)
        {
            // Runs the add-in's private timer handler once, synchronously, so a test sees
            // refreshed button states at once instead of waiting for the timer.
            typeof(ThisAddIn).GetMethod("ToolbarInvalidateTimer_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(addin, new object[] { null, EventArgs.Empty });
        }

        // Answers the modal windows the add-in opens as a user would: the folder dialog gets strFolder and OK; a window with
        // an enabled button named strPress gets that button pressed; the others (its Report, Mono's MessageBoxForm) are read
        // and closed, so a test reads them and a fault fails the test instead of waiting for a user. Dispose stops it.
        List<string> Dismiss(string strFolder = null, string strPress = null)
        {
            // Filled later, on the UI thread, by timer ticks; callers poll it while pumping
            // messages.
            List<string> texts = new List<string>();
            // A Windows Forms timer ticks only while messages are pumped, which the modal windows'
            // own loops and the callers' DoEvents loops do.
            m_Watch = new Timer { Interval = 300 };
            m_Watch.Tick += (s, e) =>
            {
                // ToList takes a snapshot because closing a form changes OpenForms during the
                // loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    // Searching all children finds the button inside nested containers.
                    Control[] press = strPress == null ? new Control[0] : f.Controls.Find(strPress, true);
                    // A form whose type is named DialogForm is treated as the folder browser: its
                    // private owner field yields the FolderBrowserDialog, whose SelectedPath is
                    // set before OK is clicked.
                    if (f.GetType().Name == "DialogForm")
                    {
                        ((FolderBrowserDialog)f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)).SelectedPath = strFolder;
                        f.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                    }
                    else if (press.Length > 0)
                    {
                        // A disabled button or an owned window still open means the form isn't
                        // ready; a later tick tries again.
                        if (press[0].Enabled && f.OwnedForms.Length == 0)
                            ((Button)press[0]).PerformClick();
                    }
                    else
                    {
                        // A private msgbox_text field is read when the form has one; otherwise the
                        // texts of its top-level controls are joined. Each entry is "title: text",
                        // and the tests match substrings.
                        FieldInfo message = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        texts.Add(f.Text + ": " + (message != null ? message.GetValue(f) : string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text))));
                        // Closing the modal form returns from the add-in's ShowDialog call.
                        f.Close();
                    }
                }
            };
            m_Watch.Start();
            return texts;
        }

        /// <summary>
        /// Chains the CRC: each result seeds the next string, so Crc(0, "a", "b") is
        /// GetCRC16Small(GetCRC16Small(0, "a"), "b"); order matters.
        /// </summary>
        static ushort Crc(ushort crc, params string[] values)
        {
            foreach (string strValue in values)
                crc = CRC16Small.GetCRC16Small(crc, strValue);
            return crc;
        }

        // A media file and its info file as the audio add-in makes them, under MediaLocation\<folder>.
        void Info(string strFolder, string strName, string strTag, string strType)
        {
            string strDir = Path.Combine(m_strRoot, "Media", strFolder);
            Directory.CreateDirectory(strDir);
            // 100 zero bytes, matching Length="100" in the info file.
            File.WriteAllBytes(Path.Combine(strDir, strName + ".wav"), new byte[100]);
            // AudioTrack gets the .123Audio extension, any other tag .123Sound. Code runs over
            // Name, Type, InstallationID, file name, Length, Streams and StreamLength, the same
            // values written in the XML.
            File.WriteAllText(Path.Combine(strDir, strName + (strTag == "AudioTrack" ? ".123Audio" : ".123Sound")),
                string.Format("<{0} Name=\"{1}\" Type=\"{2}\" Code=\"{3}\"><AddInInfo InstallationID=\"BuildIn\" /><AudioFile Name=\"{1}.wav\" Length=\"100\" Streams=\"1\" StreamLength=\"1000\" /></{0}>",
                    strTag, strName, strType, Crc(0, strName, strType, "BuildIn", strName + ".wav", "100", "1", "1000")));
        }

        // A presentation whose playlist (Party: Music\Song) and slide 2 transition sound (SoundFX\Bell) the audio add-in stored.
        StubPresentation Presentation(StubApplication app, bool bBell = true)
        {
            Info("Music", "Song", "AudioTrack", "Audio Track");
            if (bBell)
                Info("SoundFX", "Bell", "SoundEffect", "Sound effect");
            // names and values pair by index; values also feed the Code in this order, so both
            // arrays must keep the same length and order.
            string[] names = { "Index", "File", "Repeat", "Volume", "FadeInEnabled", "FadeInDuration", "FadeInStartLevel", "FadeOutEnabled", "FadeOutDuration", "FadeOutEndLevel",
                "CrossFade", "PanInEnabled", "PanInDuration", "PanInDirection", "PanOutEnabled", "PanOutDuration", "PanOutDirection", "PanWholeEnabled", "PanWholeDirection" };
            string[] values = { "1", @"[AudioPath]\Song.123Audio", "1", "100", "False", "0", "0", "False", "0", "0", "False", "False", "0", "Left", "False", "0", "Right", "False", "Center" };
            string strAttrs = "";
            for (int i = 0; i < names.Length; i++)
                strAttrs += " " + names[i] + "=\"" + values[i] + "\"";
            Directory.CreateDirectory(Path.Combine(m_strRoot, "Media", "Playlists"));
            // The inner Crc covers version, installation ID, edition, playlist name, file count,
            // Loop and Shuffle; the outer call continues over the file's attribute values.
            File.WriteAllText(Path.Combine(m_strRoot, "Media", "Playlists", "Party.123Playlist"),
                "<Document Version=\"2.0\" Code=\"" + Crc(Crc(0, "2.0", strID, "Trial", "Party", "1", "False", "False"), values) + "\"><AddInInfo InstallationID=\"" + strID
                + "\" Edition=\"Trial\" /><AudioPlaylist Name=\"Party\" Files=\"1\" Loop=\"False\" Shuffle=\"False\"><AudioFile" + strAttrs + " /></AudioPlaylist></Document>");

            StubPresentation pres = app.NewPresentation(2);
            pres.Properties.Add("PPTAudioData_Playlist", false, MsoDocProperties.msoPropertyTypeString, @"[PlayListsPath]\Party.123Playlist");
            // SlideList[1] is the second of the two slides; its SlideID is part of the property
            // name.
            pres.Properties.Add("PPTSoundEffect_Slide_" + pres.SlideList[1].SlideID + "_TranstionToSlide", false, MsoDocProperties.msoPropertyTypeString, @"[SoundEffectsPath]\Bell.123Sound");
            return pres;
        }

        [Fact]
        public void StartBuildsToolbarAndMenu()
        {
            Settings(true);
            StubApplication app = new StubApplication("11.0");
            StubPresentation pres = app.NewPresentation(2);
            // Only the playlist property is set, and that is enough for all four buttons to be
            // enabled.
            pres.Properties.Add("PPTAudioData_Playlist", false, MsoDocProperties.msoPropertyTypeString, @"[PlayListsPath]\Party.123Playlist");

            ThisAddIn addin = Start(app);

            // The toolbar holds six controls in all.
            Assert.Equal(6, addin.m_PPCommandBar.Controls.Count);
            foreach (string strCaption in new[] { "Play", "Play from current slide", "Pack", "Burn" })
                Assert.True(app.CommandBars.Find(strCaption).Enabled);
            Assert.All(addin.m_menuCommands, c => Assert.True(c.Enabled));
            StubComboBox cmbLoop = (StubComboBox)app.CommandBars.Find("Loop");
            // The Loop combo starts at index 1; choosing 2 must turn Globals.LoopPresentation on.
            Assert.Equal(1, cmbLoop.ListIndex);
            cmbLoop.Choose(2);
            Assert.True(Globals.LoopPresentation);
        }

        [Fact]
        public void NoInstallationIDNoToolbar()
        {
            Settings(false);
            StubApplication app = new StubApplication("11.0");
            app.NewPresentation(1);

            ThisAddIn addin = Start(app);

            Assert.Null(addin.m_PPCommandBar);
            // The single bar is the stub's own, so the add-in added none.
            Assert.Single(app.CommandBars.Bars);
        }

        [Fact]
        public void ButtonsFollowDataAndRunningPlayer()
        {
            Settings(true);
            StubApplication app = new StubApplication("11.0");
            StubPresentation pres = app.NewPresentation(2);
            ThisAddIn addin = Start(app);
            // A presentation without add-in data leaves Play disabled.
            Assert.False(app.CommandBars.Find("Play").Enabled);

            pres.Properties.Add("PPTSoundEffect_Slide_" + pres.SlideList[1].SlideID + "_TranstionToSlide", false, MsoDocProperties.msoPropertyTypeString, @"[SoundEffectsPath]\Bell.123Sound");
            // Tick re-evaluates the buttons once the sound property is present.
            Tick(addin);
            Assert.True(app.CommandBars.Find("Play").Enabled);

            // A non-null m_strTempData marks a player run in progress, during which Burn must be
            // disabled.
            addin.m_clsPlayback.m_strTempData = Path.Combine(m_strRoot, "Temp", "x");
            Tick(addin);
            Assert.False(app.CommandBars.Find("Burn").Enabled);
        }

        // The presentation's own data is played, also when another presentation became active while the Play window waited.
        [Fact]
        public void PlayStartsPlayerAndCleansUp()
        {
            // Player.exe from the test's bin folder is actually run and writes to the file named
            // by PPADDINS_PLAYER_LOG, set before the player starts.
            string strBin = Path.GetDirectoryName(new Uri(typeof(PPPlaybackTests).Assembly.CodeBase).LocalPath);
            string strLog = Path.Combine(m_strRoot, "player.log");
            Environment.SetEnvironmentVariable("PPADDINS_PLAYER_LOG", strLog);
            Settings(true, Path.Combine(strBin, "Player.exe"));
            StubApplication app = new StubApplication("11.0");
            StubPresentation pres = Presentation(app);
            // Property prefix for an animation sound on the first slide's Title shape; Count,
            // File, Mouse and Delay follow.
            string strSound = "PPTSoundEffect_Slide_" + pres.SlideList[0].SlideID + "_Animation_Shape_" + pres.SlideList[0].AddShape("Title").Id + "_";
            pres.Properties.Add(strSound + "Count", false, MsoDocProperties.msoPropertyTypeNumber, 1);
            pres.Properties.Add(strSound + "1_File", false, MsoDocProperties.msoPropertyTypeString, @"[SoundEffectsPath]\Bell.123Sound");
            pres.Properties.Add(strSound + "1_Mouse", false, MsoDocProperties.msoPropertyTypeNumber, 1);
            pres.Properties.Add(strSound + "1_Delay", false, MsoDocProperties.msoPropertyTypeNumber, 0);
            ThisAddIn addin = Start(app);
            // With no arguments every modal window is read and closed, so any message shown makes
            // Assert.Empty fail.
            List<string> messages = Dismiss();

            Assert.True(app.CommandBars.ClickButton("Play"));
            ApplyResults ar = Application.OpenForms.OfType<ApplyResults>().Single();
            // A different presentation becomes active before Play is accepted, so the test checks
            // that the data captured at the click is played.
            app.NewPresentation(1);
            ((Button)ar.AcceptButton).PerformClick();
            // Up to 300 waits of 100 ms (30 s) for m_strTempData to return to null, which marks
            // the end of the run.
            for (int i = 0; i < 300 && addin.m_clsPlayback.m_strTempData != null; i++)
                System.Threading.Thread.Sleep(100);
            Assert.Empty(messages);

            string strPlayed = File.ReadAllText(strLog);
            Assert.Contains(".123Playback /N1", strPlayed);
            Assert.Contains("OK", strPlayed);
            Assert.Contains(@"SoundFX\Bell.wav (exists)", strPlayed);
            Assert.Contains("Playlist Party", strPlayed);
            Assert.Contains("Click sound at click 1", strPlayed);
            // The player's temp data must be removed once it exits.
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(m_strRoot, "Temp")));
            Assert.True(app.CommandBars.Find("Play").Enabled);
        }
    
        [Fact]
        public void MissingSoundEffectStopsPackage()
        {
            Settings(true);
            StubApplication app = new StubApplication("11.0");
            // No Bell files are written, so the transition sound cannot be found.
            StubPresentation pres = Presentation(app, false);
            Start(app);
            PresentationCustomData pcd = new PresentationCustomData(pres);
            pcd.GetPresentationData();

            // Assert.Throws needs the exact type Exception, not a subclass.
            Exception ex = Assert.Throws<Exception>(() => new Playback123PPTPresentation().CreatePlaybackFile(pcd, m_strRoot + @"\Out", false, false));

            Assert.Contains("is missed or corrupted", ex.Message);
            // The failed package leaves no partly built output folder.
            Assert.False(Directory.Exists(Path.Combine(m_strRoot, "Out", pcd.m_strPresentationName)));

            // A folder of that name that was there before holds the user's files and stays.
            string strMine = Path.Combine(m_strRoot, "Out", pcd.m_strPresentationName, "mine.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(strMine));
            File.WriteAllText(strMine, "");
            PackLog log = new PackLog(false);
            // PrepareToSend records the error in the log instead of throwing.
            Prepare123PPTPresentation.PrepareToSend(pcd, m_strRoot + @"\Out", log, false);
            Assert.Contains("is missed or corrupted", Assert.Single(log.saErrors));
            Assert.True(File.Exists(strMine));
        }
    
        // Pack through the toolbar into <root>\Out, with WinZip at strWinZipFolder (null: not installed); returns the Report.
        string Pack(string strWinZipFolder)
        {
            Settings(true);
            // A null InstallLocation deletes the value; the App Paths default is always removed,
            // so the Pack tests differ only in InstallLocation.
            Set(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\WinZip", "InstallLocation", strWinZipFolder);
            Set(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\winzip32.exe", "", null);
            StubApplication app = new StubApplication("11.0");
            Presentation(app);
            Start(app);
            Directory.CreateDirectory(Path.Combine(m_strRoot, "Out"));
            // The folder dialog is answered with Out.
            List<string> texts = Dismiss(Path.Combine(m_strRoot, "Out"));

            Assert.True(app.CommandBars.ClickButton("Pack"));
            // Up to 600 waits of 50 ms, pumping messages so the timer can close the report.
            for (int i = 0; i < 600 && texts.Count == 0; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            // Exactly one window is expected, the report.
            return Assert.Single(texts);
        }

        // A Pack or Burn that fails before its worker starts (the presentation was closed just before the click) leaves the
        // next job free to run.
        [Fact]
        public void FailedStartBlocksNoLaterJob()
        {
            Settings(true);
            StubApplication app = new StubApplication("11.0");
            Presentation(app);
            ThisAddIn addin = Start(app);
            Directory.CreateDirectory(Path.Combine(m_strRoot, "Out"));
            List<string> texts = Dismiss(Path.Combine(m_strRoot, "Out"));

            foreach (string strJob in new[] { "Pack", "Burn" })
            {
                // The active presentation is closed just before the click, so the job fails before
                // its worker starts.
                app.ClosePresentation(app.Active);
                Assert.True(app.CommandBars.ClickButton(strJob));
                Presentation(app);
                // A new presentation plus Tick brings the buttons back for the next round.
                Tick(addin);
            }
            Assert.True(app.CommandBars.ClickButton("Pack"));
            // Waits for three texts: two start failures and the final pack report.
            for (int i = 0; i < 600 && texts.Count < 3; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }

            Assert.Equal(2, texts.Count(t => t.Contains("There is no active presentation.")));
            Assert.Contains("Presentation successfully packed", texts.Last());
        }

        [Fact]
        public void PackToFolder()
        {
            string strReport = Pack(null);

            // One subfolder named after the presentation; the .123Playback inside is named after
            // that folder.
            string strDir = Assert.Single(Directory.GetDirectories(Path.Combine(m_strRoot, "Out")));
            Assert.Contains("Presentation successfully packed to folder.", strReport);
            Assert.True(File.Exists(Path.Combine(strDir, "Music", "Song.wav")));
            Assert.True(File.Exists(Path.Combine(strDir, "Sound effects", "Bell.wav")));
            // The playback file refers to the copied sound by its path inside the package.
            Assert.Contains(@"File=""Sound effects\Bell.wav""", File.ReadAllText(Path.Combine(strDir, Path.GetFileName(strDir) + ".123Playback")));
        }

        [Fact]
        public void PackToSelfExtractingArchive()
        {
            // The bin folder serves as InstallLocation, so an archiver is found there.
            string strReport = Pack(Path.GetDirectoryName(new Uri(typeof(PPPlaybackTests).Assembly.CodeBase).LocalPath));

            Assert.Contains("Presentation successfully packed to self extracting archive.", strReport);
            // The result is a single .exe with no folder beside it.
            string strExe = Assert.Single(Directory.GetFileSystemEntries(Path.Combine(m_strRoot, "Out")));
            Assert.Equal(".exe", Path.GetExtension(strExe));
        }
    
        // Burn through the toolbar onto the stand-in recorder's disc folder (null: no recorder); returns the messages shown.
        List<string> Burn(string strDisc, string strPress)
        {
            Settings(true);
            // A null disc folder deletes the value, which means no recorder.
            Set(Stubs.IMAPI2.StandIn.RegKey, Stubs.IMAPI2.StandIn.RegValueDiscFolder, strDisc);
            Stubs.IMAPI2.StandIn.Register();
            StubApplication app = new StubApplication("11.0");
            Presentation(app);
            ThisAddIn addin = Start(app);
            List<string> texts = Dismiss(null, strPress);

            Assert.True(app.CommandBars.ClickButton("Burn"));
            // Waits, 30 s at most, until a message has appeared and Temp is empty again.
            for (int i = 0; i < 600 && (texts.Count == 0 || Directory.GetFileSystemEntries(Path.Combine(m_strRoot, "Temp")).Length > 0); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(m_strRoot, "Temp")));
            return texts;
        }

        [Fact]
        public void BurnWritesPackageToDisc()
        {
            string strDisc = Path.Combine(m_strRoot, "Disc");
            Directory.CreateDirectory(strDisc);

            // btnBurn is pressed once it is enabled and no owned window is open.
            List<string> texts = Burn(strDisc, "btnBurn");

            Assert.Contains("Burn Process Complete.", string.Join("|", texts));
            Assert.Single(Directory.GetFiles(strDisc, "*.123Playback"));
            Assert.True(File.Exists(Path.Combine(strDisc, "Music", "Song.wav")));
            Assert.True(File.Exists(Path.Combine(strDisc, "Sound effects", "Bell.wav")));
        }

        [Fact]
        public void BurnWithoutRecorderSaysSo()
        {
            // No button is pressed, so every window is read and closed.
            List<string> texts = Burn(null, null);

            Assert.Contains("CD/DVD recorder device is not found.", string.Join("|", texts));
        }
    }
}
