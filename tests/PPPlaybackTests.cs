using System;
using System.IO;
using System.Reflection;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Win32;
using PPPlayback;
using Stubs.Office;
using Xunit;

namespace Tests
{
    // PPPlayback (006): start, toolbar enable rule, Play, Pack, Burn.
    public class PPPlaybackTests : IDisposable
    {
        const string strRegKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Lornenor\PPPlayback";
        const string strAudioRegKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Lornenor\PPAudio";
        const string strPlayerRegKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Lornenor\PPlayer";
        const string strID = "TESTA-12345-67890-ABCDE-FGHIJ-KLMNO";

        readonly string m_strRoot;

        public PPPlaybackTests()
        {
            m_strRoot = Path.Combine(Path.GetTempPath(), "pppb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_strRoot, "Media"));
        }

        public void Dispose()
        {
            try { Directory.Delete(m_strRoot, true); }
            catch (IOException) { }
        }

        // What setup and the audio add-in leave in the registry; bID: the audio add-in's installation ID exists.
        void Settings(bool bID, string strPlayer = null)
        {
            if (strPlayer == null)
            {
                strPlayer = Path.Combine(m_strRoot, "player.exe");
                File.WriteAllText(strPlayer, "");
            }
            Registry.SetValue(strRegKey, "AppPath", m_strRoot);
            Registry.SetValue(strRegKey, "TempFolder", Path.Combine(m_strRoot, "Temp"));
            Registry.SetValue(strAudioRegKey, "MediaLocation", Path.Combine(m_strRoot, "Media"));
            Registry.SetValue(strAudioRegKey, "InstallationID", bID ? strID : "");
            Registry.SetValue(strPlayerRegKey, "Path", strPlayer);
        }

        // The host's start: a new add-in, OnConnection, OnStartupComplete, then the window activation.
        static ThisAddIn Start(StubApplication app)
        {
            typeof(Globals).GetField("_ThisAddIn", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            ThisAddIn addin = new ThisAddIn();
            Array custom = new object[0];
            addin.OnConnection(app, ext_ConnectMode.ext_cm_Startup, new object(), ref custom);
            addin.OnStartupComplete(ref custom);
            app.RaiseWindowActivate();
            return addin;
        }

        static void Tick(ThisAddIn addin)
        {
            typeof(ThisAddIn).GetMethod("ToolbarInvalidateTimer_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(addin, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void StartBuildsToolbarAndMenu()
        {
            Settings(true);
            StubApplication app = new StubApplication("11.0");
            StubPresentation pres = app.NewPresentation(2);
            pres.Properties.Add("PPTAudioData_Playlist", false, MsoDocProperties.msoPropertyTypeString, @"[PlayListsPath]\Party.123Playlist");

            ThisAddIn addin = Start(app);

            Assert.Equal(6, addin.m_PPCommandBar.Controls.Count);
            foreach (string strCaption in new[] { "Play", "Play from current slide", "Pack", "Burn" })
                Assert.True(app.CommandBars.Find(strCaption).Enabled);
            Assert.All(addin.m_menuCommands, c => Assert.True(c.Enabled));
            StubComboBox cmbLoop = (StubComboBox)app.CommandBars.Find("Loop");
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
            Assert.Single(app.CommandBars.Bars);
        }

        [Fact]
        public void ButtonsFollowDataAndRunningPlayer()
        {
            Settings(true);
            StubApplication app = new StubApplication("11.0");
            StubPresentation pres = app.NewPresentation(2);
            ThisAddIn addin = Start(app);
            Assert.False(app.CommandBars.Find("Play").Enabled);

            pres.Properties.Add("PPTSoundEffect_Slide_" + pres.SlideList[1].SlideID + "_TranstionToSlide", false, MsoDocProperties.msoPropertyTypeString, @"[SoundEffectsPath]\Bell.123Sound");
            Tick(addin);
            Assert.True(app.CommandBars.Find("Play").Enabled);

            addin.m_clsPlayback.m_strTempData = Path.Combine(m_strRoot, "Temp", "x");
            Tick(addin);
            Assert.False(app.CommandBars.Find("Burn").Enabled);
        }
    }
}
