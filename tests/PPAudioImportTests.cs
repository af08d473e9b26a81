/*
 * Drives the add-in's import form and audio converter through their controls against a throwaway
 * media tree under the temp folder, with every source WAV written by WriteWav. The constructor
 * builds the folders, points a fresh add-in at them and reads the three registry values that hold
 * the Lite counters, so Dispose can put them back. Message boxes and file dialogs are modal, so
 * they are answered by WinForms timers that tick only while the code under test pumps messages.
 * That is why each click runs inside AnswerMessageBoxes, together with WaitUntilHidden.
 */
extern alias PPAudio2000;

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using A = PPAudio2000::PPAudio;
using static PPAudioManageTests;

// PPAudio jobs 7 (import professional media) and 8 (import own music), started at the forms, behind the edition gates.
public class PPAudioImportTests : IDisposable
{
    private const string CheckKey = @"SOFTWARE\Lornenor\PPAudio\Check";
    /// <summary>
    /// Unique per test instance, so runs do not share a media tree; Dispose deletes it recursively.
    /// </summary>
    private readonly string m_strRoot = Path.Combine(Path.GetTempPath(), "h8imp-" + Guid.NewGuid().ToString("N"));
    private readonly string m_strMedia;
    private readonly A.ThisAddIn m_AddIn;
    private static readonly string[] LiteValues = { "FileVersion", "AssemblyVersion", "ProductVersion" };
    private readonly object[] m_SavedLite;

    public PPAudioImportTests()
    {
        Stubs.DexterLib.MediaDetServer.Register();
        Stubs.AudioEngine.AudioEngineServer.Register();
        m_strMedia = Path.Combine(m_strRoot, "Media");
        foreach (string strDir in new[] { "Media/Music", "Media/SoundFX", "Media/Playlists", "Source" })
            Directory.CreateDirectory(Path.Combine(m_strRoot, strDir));
        m_AddIn = new A.ThisAddIn();
        m_AddIn.m_clsAddInSettings.m_strMediaLocation = m_strMedia;
        m_AddIn.m_clsEditionControl.m_strInstallationID = "0F6C2A51-8D3E-4B7A-9C21-5E8D7F3A1B90";
        // Read before any test changes them; an absent value comes back as null, which Dispose
        // turns into a delete rather than a write.
        m_SavedLite = LiteValues.Select(v => Registry.GetValue("HKEY_LOCAL_MACHINE\\" + CheckKey, v, null)).ToArray();
    }

    public void Dispose()
    {
        // UpdateLiteCounters writes all three counters: put back what was there.
        using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(CheckKey))
            for (int i = 0; i < LiteValues.Length; i++)
            {
                if (m_SavedLite[i] == null)
                    rk.DeleteValue(LiteValues[i], false);
                else
                    rk.SetValue(LiteValues[i], m_SavedLite[i]);
            }
        Directory.Delete(m_strRoot, true);
    }

    // A 1-second 8 kHz mono WAV; strArtist goes into a RIFF INFO IART chunk.
    private static void WriteWav(string strPath, string strArtist)
    {
        // The LIST body is the INFO type followed by one IART sub-chunk: its id, a 4-byte
        // little-endian size of the artist text plus its terminating zero, then the text. For a
        // 15-character artist the size is 16 and info is 4 + 4 + 4 + 16 = 28 bytes.
        byte[] info = strArtist == null ? new byte[0] : Encoding.ASCII.GetBytes("INFOIART").Concat(BitConverter.GetBytes(strArtist.Length + 1))
            .Concat(Encoding.ASCII.GetBytes(strArtist + "\0")).ToArray();
        using (BinaryWriter bw = new BinaryWriter(File.Create(strPath)))
        {
            // The RIFF size counts everything after its own 8 bytes: 4 for WAVE, 24 for the fmt
            // chunk, 8 for the data header, the 8000 samples, and the LIST header and body when
            // present. With the 28-byte info above that is 36 + 8000 + 36 = 8072.
            bw.Write("RIFF".ToCharArray()); bw.Write(36 + 8000 + (info.Length > 0 ? 8 + info.Length : 0)); bw.Write("WAVEfmt ".ToCharArray());
            // The fmt body is PCM (1), mono, 8000 samples/s, 8000 bytes/s, block align 1 and 8
            // bits, so the 8000-byte data chunk is exactly one second.
            bw.Write(16); bw.Write((short)1); bw.Write((short)1); bw.Write(8000); bw.Write(8000); bw.Write((short)1); bw.Write((short)8);
            bw.Write("data".ToCharArray()); bw.Write(8000); bw.Write(new byte[8000]);
            if (info.Length > 0)
            {
                // The LIST chunk comes after the data chunk, so a reader must walk past data to
                // find the tag; its size is the info length, with no pad byte written.
                bw.Write("LIST".ToCharArray()); bw.Write(info.Length); bw.Write(info);
            }
        }
    }

    // Runs the action while answering every message box (Yes where offered, else OK); returns their count.
    internal static int AnswerMessageBoxes(Action action)
    {
        int nBoxes = 0;
        // A WinForms timer ticks on the UI thread, so boxes are answered only while action pumps
        // messages, for instance inside a modal box's own loop or in WaitUntilHidden.
        using (Timer timer = new Timer { Interval = 100 })
        {
            timer.Tick += (s, e) =>
            {
                // ToList copies the open forms before answering them. Only visible boxes are
                // matched, by type name, and a box that is still visible at a later tick is
                // counted again.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList())
                {
                    nBoxes++;
                    // The ampersand is stripped so that a mnemonic caption such as &Yes still
                    // matches.
                    bool bYes = form.Controls.Cast<Control>().Any(c => c is Button && c.Text.Replace("&", "") == "Yes");
                    form.DialogResult = bYes ? DialogResult.Yes : DialogResult.OK;
                }
            };
            timer.Start();
            action();
        }
        return nBoxes;
    }

    // Pumps messages until the form hides itself, as it does when its import has finished.
    private static void WaitUntilHidden(Form form)
    {
        Stopwatch sw = Stopwatch.StartNew();
        // The 30-second cap turns a stuck import into a failed assertion rather than a hung test
        // run.
        while (form.Visible && sw.Elapsed < TimeSpan.FromSeconds(30))
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(20);
        }
        Assert.False(form.Visible);
    }

    [Fact]
    public void FormImportCopiesProfessionalSoundEffectsAndCountsThemForLite()
    {
        // A professional effect: its info file carries "BuildIn" instead of an installation ID.
        string strSource = Path.Combine(m_strRoot, "Source");
        WriteWav(Path.Combine(strSource, "Door.wav"), null);
        A.PPTAudioInfo pro = new A.PPTAudioInfo(strSource, "Door.123Sound", false);
        pro.m_strAudioFile = "Door.wav";
        pro.m_strName = "Door slam";
        string strID = m_AddIn.m_clsEditionControl.m_strInstallationID;
        // The ID is swapped only around CreateAudioXML, so the info file is written with BuildIn;
        // it is then restored so the import runs under the normal installation ID.
        m_AddIn.m_clsEditionControl.m_strInstallationID = "BuildIn";
        pro.CreateAudioXML();
        m_AddIn.m_clsEditionControl.m_strInstallationID = strID;
        m_AddIn.m_clsEditionControl.m_strEdition = "Lite";
        // Starting at 3, importing this one professional effect is expected to bring the Lite
        // counter down to 2, which is checked after the form closes.
        m_AddIn.m_clsEditionControl.m_nLiteSoundFXCounter = 3;

        using (A.FormImport form = new A.FormImport("SoundFX"))
        {
            form.Show();
            // Setting the source folder fills lstMedia from the info files found there; the item
            // shows the effect's name, not its file name.
            Find<TextBox>(form, "txtSource").Text = strSource;
            Assert.Equal("Door slam", Find<ListView>(form, "lstMedia").Items.Cast<ListViewItem>().Single().Text);
            // The import is expected to show exactly two message boxes, each answered Yes where
            // that button is offered.
            Assert.Equal(2, AnswerMessageBoxes(() =>
            {
                Find<Button>(form, "btnImport").PerformClick();
                WaitUntilHidden(form);
            }));
        }

        // Reads the copied info file back from the library's SoundFX folder, using the backslash
        // separator that the add-in's paths use.
        A.PPTAudioInfo ai = new A.PPTAudioInfo(m_strMedia + "\\SoundFX", "Door.123Sound", false);
        Assert.True(ai.ReadAudioXML(), ai.m_strInvalidDescription);
        Assert.Equal("Door slam", ai.m_strName);
        Assert.Equal(2, m_AddIn.m_clsEditionControl.m_nLiteSoundFXCounter);
        // The stored AssemblyVersion value is checked as the exact text the counter update writes;
        // Dispose restores the machine's own value afterwards.
        Assert.Equal("013.53.12", Registry.GetValue("HKEY_LOCAL_MACHINE\\" + CheckKey, "AssemblyVersion", null));
    }

    [Fact]
    public void ConverterMakesAMusicTrackAndRefusesAFileTaggedLornenor()
    {
        string strOwn = Path.Combine(m_strRoot, "Source", "My song.wav");
        string strTagged = Path.Combine(m_strRoot, "Source", "Theirs.wav");
        WriteWav(strOwn, null);
        // Only the second file carries an artist tag, and the converter is expected to refuse it.
        WriteWav(strTagged, "LORNENOR Studio");
        m_AddIn.m_clsEditionControl.m_strEdition = "Deluxe";

        using (A.frmAudioConverter form = new A.frmAudioConverter(true))
        {
            form.Show();
            Assert.Equal("[AudioPath]", Find<TextBox>(form, "txtAudioLocation").Text);

            // Answers the file dialog the way a user types both names into it.
            OpenFileDialog ofd = (OpenFileDialog)typeof(A.frmAudioConverter).GetField("OFDialog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // Both names go in one quoted, space-separated string, the way a multi-select dialog
            // returns them.
            Assert.Equal(1, AnswerFileDialog(ofd, Path.Combine(m_strRoot, "Source"), "\"" + strOwn + "\" \"" + strTagged + "\"",
                () => Find<Button>(form, "btnAddFile").PerformClick()));
            // Only the untagged file reaches the list, so the tagged one is dropped when files are
            // added, before any conversion.
            Assert.Equal(new[] { "My song.wav" }, Find<ListView>(form, "lstAudio").Items.Cast<ListViewItem>().Select(li => li.Text));

            // Conversion is expected to show exactly one message box.
            Assert.Equal(1, AnswerMessageBoxes(() =>
            {
                Find<Button>(form, "btnConvert").PerformClick();
                WaitUntilHidden(form);
            }));
        }

        A.PPTAudioInfo ai = new A.PPTAudioInfo(m_strMedia + "\\Music", "My song.123Audio", true);
        Assert.True(ai.ReadAudioXML(), ai.m_strInvalidDescription);
        // One second, which matches the 8000 data bytes at 8000 bytes per second that WriteWav
        // writes.
        Assert.Equal(1, ai.m_LengthInSeconds);
        Assert.False(File.Exists(Path.Combine(m_strMedia, "Music", "Theirs.wav")));
    }
}
