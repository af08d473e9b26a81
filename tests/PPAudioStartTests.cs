/*
 * Starts both add-in builds, the 2000 one in a 9.0 host and the 2003 one in an 11.0 host, from the
 * registry state a fresh setup leaves. It checks the toolbar and menu, the refusal of a wrong
 * activation code and the cleanup before a save. The constructor copies both registry trees, with
 * all subkeys, into m_SavedRegistry, clears the settings tree and writes the setup values. Dispose
 * deletes both trees and recreates what was saved. Message boxes are counted and closed by a
 * WinForms timer that ticks only while the action under test pumps messages.
 */
extern alias PPAudio2000;
extern alias PPAudio2003;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Win32;
using Stubs.Office;
using Xunit;
using A = PPAudio2000::PPAudio;
using B = PPAudio2003::PPAudio;

// PPAudio jobs 1 (start), 11 (activation) and 12 (before-save check), from a fresh setup's registry state.
// The machine's own PPAudio/PPlayer registry keys are put back after each test.
public class PPAudioStartTests : IDisposable
{
    private const string RegKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Lornenor\PPAudio";
    /// <summary>
    /// Both keys are saved and restored, but only the first is cleared before a test; the second
    /// only has its Path value overwritten.
    /// </summary>
    private static readonly string[] SavedKeys = { @"SOFTWARE\Lornenor\PPAudio", @"SOFTWARE\Lornenor\PPlayer" };

    private readonly Dictionary<string, Dictionary<string, object>> m_SavedRegistry = new Dictionary<string, Dictionary<string, object>>();
    private readonly string m_strRoot = Path.Combine(Path.GetTempPath(), "h5start-" + Guid.NewGuid().ToString("N"));

    public PPAudioStartTests()
    {
        foreach (string strKey in SavedKeys)
            SaveKey(strKey);
        // With false, no exception is thrown when the key does not exist, as on a machine without
        // the add-in.
        Registry.LocalMachine.DeleteSubKeyTree(SavedKeys[0], false);

        // What setup writes: settings, media folders, player path; no licence value.
        foreach (string strDir in new[] { "Media/Music", "Media/SoundFX", "Media/Playlists", "Temp" })
            Directory.CreateDirectory(Path.Combine(m_strRoot, strDir));
        // An empty file, so the player path written below points at something that exists.
        File.WriteAllText(Path.Combine(m_strRoot, "player"), "");
        Registry.SetValue(RegKey, "MediaLocation", m_strRoot + "\\Media");
        Registry.SetValue(RegKey, "TempFolder", m_strRoot + "\\Temp");
        Registry.SetValue(RegKey, "LogErrors", "False");
        Registry.SetValue(RegKey, "LogPath", "");
        Registry.SetValue(RegKey, "UIAdvancedMode", "False");
        Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Lornenor\PPlayer", "Path", Path.Combine(m_strRoot, "player"));
    }

    public void Dispose()
    {
        foreach (string strKey in SavedKeys)
            Registry.LocalMachine.DeleteSubKeyTree(strKey, false);
        // Each saved key is recreated even if it held no values, because SaveKey records an entry
        // for every key it opens.
        foreach (KeyValuePair<string, Dictionary<string, object>> key in m_SavedRegistry)
            using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(key.Key))
                foreach (KeyValuePair<string, object> value in key.Value)
                    rk.SetValue(value.Key, value.Value);
        Directory.Delete(m_strRoot, true);
    }

    private void SaveKey(string strKey)
    {
        // OpenSubKey gives null for a missing key, which is then not saved, so Dispose only
        // deletes it.
        using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(strKey))
        {
            if (rk == null)
                return;
            // Values are read while the key is open, and subkeys are saved recursively under their
            // full paths.
            m_SavedRegistry[strKey] = rk.GetValueNames().ToDictionary(n => n, n => rk.GetValue(n));
            foreach (string strSub in rk.GetSubKeyNames())
                SaveKey(strKey + "\\" + strSub);
        }
    }

    // Runs the action and closes every message box it shows; returns how many there were.
    private static int MessageBoxes(Action action)
    {
        int nBoxes = 0;
        using (Timer timer = new Timer { Interval = 100 })
        {
            timer.Tick += (s, e) =>
            {
                // Unlike AnswerMessageBoxes, this closes hidden boxes too and ignores which
                // buttons a box offers.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    nBoxes++;
                    form.Close();
                }
            };
            timer.Start();
            action();
        }
        return nBoxes;
    }

    // As the host does: connect, startup complete, activate the window of a 2-slide presentation.
    private static StubApplication Start(Extensibility.IDTExtensibility2 addIn, string strVersion)
    {
        StubApplication app = new StubApplication(strVersion);
        app.NewPresentation(2);
        // OnConnection and OnStartupComplete take the custom array by ref; an empty one is passed.
        Array custom = new object[0];
        // A clean start shows no message box. The calls follow a host start: connect, startup
        // complete, then window activation.
        Assert.Equal(0, MessageBoxes(() =>
        {
            addIn.OnConnection(app, Extensibility.ext_ConnectMode.ext_cm_Startup, addIn, ref custom);
            addIn.OnStartupComplete(ref custom);
            app.RaiseWindowActivate();
        }));
        return app;
    }

    private static void AssertStartedInTrial(StubApplication app, string strEdition, string strID, CommandBarButton[] toolbar, CommandBarButton[] menu)
    {
        Assert.Equal("Trial", strEdition);
        // The generated ID must be at least 29 characters long and must be the one written to
        // InstallationID.
        Assert.True(strID.Length >= 29);
        Assert.Equal(strID, Registry.GetValue(RegKey, "InstallationID", null));

        // The toolbar is found by its caption and must hold 11 controls, the same count as the
        // popup the add-in appends last to the menu bar.
        StubCommandBar bar = (StubCommandBar)app.CommandBars["LORNENOR Music & SoundFX Studio"];
        Assert.True(bar.Visible);
        Assert.Equal(11, bar.ControlList.Count);
        Assert.Equal(11, ((StubPopup)app.CommandBars.MenuBar.ControlList.List.Last()).ControlList.Count);

        // With no slide selected, toolbar[2] is off. Selecting slide 1 turns on items 2 and 3 on
        // both toolbar and menu, and closing the presentation turns items 1 and 3 off.
        Assert.False(toolbar[2].Enabled);
        app.SelectSlides(1);
        Assert.True(toolbar[2].Enabled && toolbar[3].Enabled && menu[2].Enabled && menu[3].Enabled);
        app.ClosePresentation(app.Active);
        Assert.False(toolbar[1].Enabled || toolbar[3].Enabled || menu[1].Enabled || menu[3].Enabled);
    }

    [Fact]
    public void Start2000_TrialToolbarAndMenu()
    {
        A.ThisAddIn addIn = new A.ThisAddIn();
        StubApplication app = Start(addIn, "9.0");
        AssertStartedInTrial(app, addIn.m_clsEditionControl.m_strEdition, addIn.m_clsEditionControl.m_strInstallationID, addIn.m_baToolbar, addIn.m_menuCommands);
    }

    [Fact]
    public void Start2003_TrialToolbarAndMenu()
    {
        B.ThisAddIn addIn = new B.ThisAddIn();
        StubApplication app = Start(addIn, "11.0");
        AssertStartedInTrial(app, addIn.m_clsEditionControl.m_strEdition, addIn.m_clsEditionControl.m_strInstallationID, addIn.m_baToolbar, addIn.m_menuCommands);
    }

    // Loaded later from the COM Add-ins dialog: slide selection and close come before a window activation builds the UI.
    [Fact]
    public void Start_EventsBeforeToolbarIsBuilt()
    {
        // Standard error is captured, so any output written there during these events fails the
        // check at the end.
        StringWriter err = new StringWriter();
        TextWriter old = Console.Error;
        Console.SetError(err);
        try
        {
            foreach (var start in new[] { Tuple.Create<Extensibility.IDTExtensibility2, string>(new A.ThisAddIn(), "9.0"), Tuple.Create<Extensibility.IDTExtensibility2, string>(new B.ThisAddIn(), "11.0") })
            {
                StubApplication app = new StubApplication(start.Item2);
                app.NewPresentation(2);
                Array custom = new object[0];
                // AfterStartup is used without OnStartupComplete or a window activation, so the
                // selection and close events below arrive before any toolbar exists.
                Assert.Equal(0, MessageBoxes(() => start.Item1.OnConnection(app, Extensibility.ext_ConnectMode.ext_cm_AfterStartup, start.Item1, ref custom)));
                app.SelectSlides(1);
                app.SelectSlides();
                app.ClosePresentation(app.Active);
            }
        }
        finally
        {
            // Restored in finally, so a failing assertion does not leave Console.Error redirected
            // for other tests.
            Console.SetError(old);
        }
        Assert.Equal("", err.ToString());
    }

    [Fact]
    public void Activate_WrongCodeIsRefused()
    {
        A.ThisAddIn addIn = new A.ThisAddIn();
        Start(addIn, "9.0");
        // Whatever Service held after start, possibly null, must be unchanged after the wrong code
        // is refused.
        object service = Registry.GetValue(RegKey, "Service", null);

        using (A.frmActivate frm = new A.frmActivate())
        {
            frm.Show();
            // A 15-digit code expected to be refused: exactly one message box and no OK result.
            frm.Controls.Find("txtCode", true)[0].Text = "123451234512345";
            Assert.Equal(1, MessageBoxes(() => ((Button)frm.Controls.Find("btnOK", true)[0]).PerformClick()));
            Assert.NotEqual(DialogResult.OK, frm.DialogResult);
        }
        Assert.Equal("Trial", addIn.m_clsEditionControl.m_strEdition);
        Assert.Equal(service, Registry.GetValue(RegKey, "Service", null));
    }

    [Fact]
    public void BeforeSave_DropsPlaylistWhoseFileIsGone()
    {
        B.ThisAddIn addIn = new B.ThisAddIn();
        StubApplication app = Start(addIn, "11.0");
        StubPresentation pres = app.Active;
        // An unrelated property that must survive the cleanup.
        pres.Properties.Add("Client", false, MsoDocProperties.msoPropertyTypeString, "Lornenor", "");
        // Points at a playlist file that does not exist in the Playlists folder.
        pres.Properties.Add("PPTAudioData_Slide_" + pres.SlideList[0].SlideID + "_Playlist", false, MsoDocProperties.msoPropertyTypeString, "[PlayListsPath]\\Gone.123Playlist", "");
        // The save must go ahead without any message box, and SavePresentation must return true.
        Assert.Equal(0, MessageBoxes(() => Assert.True(app.SavePresentation(pres))));

        // Only Client is left, so the slide playlist entry for the missing file was removed before
        // saving.
        Assert.Equal(new[] { "Client" }, pres.Properties.Cast<DocumentProperty>().Select(p => p.Name));
    }
}
