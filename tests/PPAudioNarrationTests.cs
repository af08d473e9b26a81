/*
 * Drives the narration form through its controls against a temp media tree holding Music and
 * SoundFX\Narration, with a Deluxe add-in whose media location points there. Recording time comes
 * from Pump, which keeps the message loop running so the form's timers and callbacks can act. Each
 * test then checks the WAV's length and its .123Sound info file through PPTAudioInfo. Modal
 * windows, the folder picker and message boxes, are answered by a WinForms timer or
 * PPAudioManageTests.WhileOpen while the click that opens them runs.
 */
extern alias PPAudio2000;

using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using A = PPAudio2000::PPAudio;

// PPAudio job 10 (narrate), started at the form behind the Deluxe gate; recording goes through the winmm stand-in.
public class PPAudioNarrationTests : IDisposable
{
    private readonly string m_strMedia = Path.Combine(Path.GetTempPath(), "h8nar-" + Guid.NewGuid().ToString("N"));

    public PPAudioNarrationTests()
    {
        Stubs.DexterLib.MediaDetServer.Register();
        Directory.CreateDirectory(Path.Combine(m_strMedia, "Music"));
        Directory.CreateDirectory(Path.Combine(m_strMedia, "SoundFX", "Narration"));
        A.ThisAddIn addIn = new A.ThisAddIn();
        addIn.m_clsAddInSettings.m_strMediaLocation = m_strMedia;
        addIn.m_clsEditionControl.m_strInstallationID = "0F6C2A51-8D3E-4B7A-9C21-5E8D7F3A1B90";
        addIn.m_clsEditionControl.m_strEdition = "Deluxe";
    }

    public void Dispose()
    {
        Directory.Delete(m_strMedia, true);
    }

    private static T Find<T>(Form form, string strName) where T : Control
    {
        // Searches nested controls too; Single fails the test if the name is missing or found more
        // than once.
        return (T)form.Controls.Find(strName, true).Single();
    }

    private static void Pump(int nMilliseconds)
    {
        // Waits by wall clock and processes messages every 20 ms, so timers and callbacks on the
        // UI thread keep running during the wait.
        DateTime end = DateTime.Now.AddMilliseconds(nMilliseconds);
        while (DateTime.Now < end)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(20);
        }
    }

    [Fact]
    public void RecordAndStopWriteTheWavAndItsSoundEffectInfoFile()
    {
        string strRootText = null;
        using (A.frmNarration form = new A.frmNarration())
        {
            form.Show();

            // Browse: pick SoundFX\Narration in the folder picker.
            using (Timer timer = new Timer { Interval = 100 })
            {
                // The picker is modal, so this tick runs inside its message loop. The timer stops
                // at the first tick that finds the picker, so the node is picked only once.
                timer.Tick += (s, e) =>
                {
                    Form picker = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is A.frmLocation && f.Visible);
                    if (picker == null)
                        return;
                    timer.Stop();
                    TreeView tv = Find<TreeView>(picker, "tvFolders");
                    // The tree's root is the SoundFX folder, checked below, and Narration is one
                    // of its direct children.
                    strRootText = tv.Nodes[0].Text;
                    tv.SelectedNode = tv.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Narration");
                    Find<Button>(picker, "btnOK").PerformClick();
                };
                timer.Start();
                Find<Button>(form, "btnBrowse").PerformClick();
            }
            Assert.Equal("SoundFX", strRootText);
            Assert.Equal("[SoundEffectsPath]\\Narration", Find<TextBox>(form, "txtAudioLocation").Text);

            // Quotes can't be in the MCI command: the WAV, its info file and the track are named without them.
            Find<TextBox>(form, "txtFileName").Text = "Say \"hi\"";
            // The quotes are dropped from the name, so every file below is named Say hi.
            Button btnRecord = Find<Button>(form, "btnRecord");
            btnRecord.PerformClick();
            // The same button toggles: its caption reads Stop while recording and Record again
            // once stopped.
            Assert.Equal("Stop", btnRecord.Text);
            Pump(1200);
            btnRecord.PerformClick();
            Assert.Equal("Record", btnRecord.Text);
        }

        string strFolder = Path.Combine(m_strMedia, "SoundFX", "Narration");
        long nLength = new FileInfo(Path.Combine(strFolder, "Say hi.wav")).Length;
        // A 44-byte header plus 11025 bytes per second of recording. About 1.2 s is pumped, so the
        // test allows one to three seconds of data: 11069 to 33119 bytes.
        Assert.InRange(nLength, 44 + 11025, 44 + 11025 * 3);
        A.PPTAudioInfo ai = new A.PPTAudioInfo(m_strMedia + "\\SoundFX\\Narration", "Say hi.123Sound", false);
        Assert.True(ai.ReadAudioXML(), ai.m_strInvalidDescription);
        Assert.Equal("Say hi", ai.m_strName);
        Assert.Equal("Say hi.wav", ai.m_strAudioFile);
    }

    // Closed after a second of recording: the device is let go, so the next form records anew.
    [Fact]
    public void CloseWhileRecordingLetsTheNextFormRecord()
    {
        using (A.frmNarration form = new A.frmNarration())
        {
            form.Show();
            Find<TextBox>(form, "txtFileName").Text = "First";
            Find<Button>(form, "btnRecord").PerformClick();
            Pump(1000);
            // Cancel is pressed while recording, without Stop; the second form below relies on
            // this releasing the device.
            Find<Button>(form, "btnCancel").PerformClick();
        }
        using (A.frmNarration form = new A.frmNarration())
        {
            form.Show();
            Find<TextBox>(form, "txtFileName").Text = "Second";
            Button btnRecord = Find<Button>(form, "btnRecord");
            // Any message box shown while recording starts is closed; the Stop caption then shows
            // that recording began.
            PPAudioManageTests.WhileOpen(f => f.GetType().Name == "MessageBoxForm", f => f.Close(), () => btnRecord.PerformClick());
            Assert.Equal("Stop", btnRecord.Text);
            btnRecord.PerformClick();
        }
        // No location was chosen, so the files land directly in SoundFX, not in Narration.
        Assert.True(File.Exists(Path.Combine(m_strMedia, "SoundFX", "Second.123Sound")));
        // Stopped right after starting, so at most half a second at 11025 bytes per second: 44 to
        // 5556 bytes.
        Assert.InRange(new FileInfo(Path.Combine(m_strMedia, "SoundFX", "Second.wav")).Length, 44, 44 + 11025 / 2);
    }

    // The WAV can't be saved (its folder is gone): an error is shown, not an exception from making the info file.
    [Fact]
    public void UnsavedRecordingShowsAnError()
    {
        // Deleting SoundFX also removes Narration, so the form's save folder no longer exists.
        Directory.Delete(Path.Combine(m_strMedia, "SoundFX"), true);
        bool bShown = false;
        using (A.frmNarration form = new A.frmNarration())
        {
            form.Show();
            Find<TextBox>(form, "txtFileName").Text = "Lost";
            Button btnRecord = Find<Button>(form, "btnRecord");
            btnRecord.PerformClick();
            // Stop is clicked while watching for a message box, and bShown records that one
            // appeared.
            PPAudioManageTests.WhileOpen(f => f.GetType().Name == "MessageBoxForm", f => { bShown = true; f.Close(); }, () => btnRecord.PerformClick());
        }
        Assert.True(bShown);
    }
}
