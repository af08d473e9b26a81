using System;
using System.Collections.Generic;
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
        readonly List<Tuple<string, string, object>> m_Saved = new List<Tuple<string, string, object>>();

        public PPPlaybackTests()
        {
            m_strRoot = Path.Combine(Path.GetTempPath(), "pppb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_strRoot, "Media"));
        }

        public void Dispose()
        {
            for (int i = m_Saved.Count - 1; i >= 0; i--)
            {
                if (m_Saved[i].Item3 != null)
                    Registry.SetValue(m_Saved[i].Item1, m_Saved[i].Item2, m_Saved[i].Item3);
                else
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(m_Saved[i].Item1.Substring(@"HKEY_LOCAL_MACHINE\".Length), true))
                        key.DeleteValue(m_Saved[i].Item2, false);
            }
            try { Directory.Delete(m_strRoot, true); }
            catch (IOException) { }
        }

        // What setup and the audio add-in leave in the registry; bID: the audio add-in's installation ID exists.
        // The values found before are put back by Dispose.
        void Settings(bool bID, string strPlayer = null)
        {
            if (strPlayer == null)
            {
                strPlayer = Path.Combine(m_strRoot, "player.exe");
                File.WriteAllText(strPlayer, "");
            }
            Set(strRegKey, "AppPath", m_strRoot);
            Set(strRegKey, "TempFolder", Path.Combine(m_strRoot, "Temp"));
            Set(strAudioRegKey, "MediaLocation", Path.Combine(m_strRoot, "Media"));
            Set(strAudioRegKey, "InstallationID", bID ? strID : "");
            Set(strPlayerRegKey, "Path", strPlayer);
        }

        void Set(string strKey, string strName, string strValue)
        {
            m_Saved.Add(Tuple.Create(strKey, strName, Registry.GetValue(strKey, strName, null)));
            Registry.SetValue(strKey, strName, strValue);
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
