extern alias PPAudio2003;

using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using A = PPAudio2003::PPAudio;

// PPAudio job 9 (Manage audio): frmManageAudio driven through its controls; preview through the engine stand-in.
public class PPAudioManageTests : IDisposable
{
    private readonly string m_strRoot = Path.Combine(Path.GetTempPath(), "h7man-" + Guid.NewGuid().ToString("N"));
    private readonly string m_strMusic;
    private readonly A.frmManageAudio m_Form;
    private readonly TreeView m_tv;

    public PPAudioManageTests()
    {
        Stubs.DexterLib.MediaDetServer.Register();
        Stubs.AudioEngine.AudioEngineServer.Register();
        string strMedia = Path.Combine(m_strRoot, "Media");
        foreach (string strDir in new[] { "Music/Sub", "SoundFX", "Playlists" })
            Directory.CreateDirectory(Path.Combine(strMedia, strDir));
        m_strMusic = Path.Combine(strMedia, "Music");
        A.ThisAddIn addIn = new A.ThisAddIn();
        addIn.m_clsAddInSettings.m_strMediaLocation = strMedia;
        addIn.m_clsEditionControl.m_strInstallationID = "7D0C5E21-4B8A-4F3C-9E6D-2A1B3C4D5E6F";
        MakeLibraryFile(m_strMusic, "Good", true);
        string strBad = MakeLibraryFile(m_strMusic, "Bad", true);
        XmlDocument xml = new XmlDocument();
        xml.Load(strBad);
        xml.DocumentElement.SetAttribute("Code", "1");
        xml.Save(strBad);

        m_Form = new A.frmManageAudio();
        m_Form.Show();
        Find<TabControl>(m_Form, "tabManage").SelectedIndex = 1; // Music
        m_tv = Find<TreeView>(m_Form, "tvAudio");
    }

    public void Dispose()
    {
        m_Form.Close();
        m_Form.Dispose();
        Directory.Delete(m_strRoot, true);
    }

    // A WAV of 0.3 s plus its info file made by the add-in's own CreateAudioXML; returns the info file's path.
    internal static string MakeLibraryFile(string strDir, string strName, bool bMusic)
    {
        using (BinaryWriter bw = new BinaryWriter(File.Create(Path.Combine(strDir, strName + ".wav"))))
        {
            bw.Write(Encoding.ASCII.GetBytes("RIFF")); bw.Write(36 + 2400); bw.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            bw.Write(16); bw.Write((short)1); bw.Write((short)1); bw.Write(8000); bw.Write(8000); bw.Write((short)1); bw.Write((short)8);
            bw.Write(Encoding.ASCII.GetBytes("data")); bw.Write(2400); bw.Write(new byte[2400]);
        }
        string strInfo = strName + "." + (bMusic ? A.Properties.Resources.str123PPTAudioExt : A.Properties.Resources.str123PPTSoundExt);
        new A.PPTAudioInfo(strDir, strInfo, bMusic) { m_strName = strName, m_strAudioFile = strName + ".wav" }.CreateAudioXML();
        return Path.Combine(strDir, strInfo);
    }

    internal static T Find<T>(Control parent, string strName) where T : Control
    {
        return (T)parent.Controls.Find(strName, true).Single();
    }

    // Runs run; once a visible form picked by pick opens (the modal dialog run shows), act answers it.
    internal static void WhileOpen(Func<Form, bool> pick, Action<Form> act, Action run)
    {
        using (Timer timer = new Timer { Interval = 50 })
        {
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && pick(f));
                if (form == null)
                    return;
                timer.Stop();
                act(form);
            };
            timer.Start();
            run();
        }
    }

    private TreeNode Node(string strText)
    {
        return m_tv.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == strText);
    }

    [Fact]
    public void TreeListsValidAndInvalidTrackAndPreviewStopsAtEnd()
    {
        Assert.Equal("Music", m_tv.Nodes[0].Text);
        Assert.False(Find<Button>(m_Form, "btnImport").Enabled); // the Trial edition imports no professional media
        Assert.Equal(1, Node("Good").ImageIndex);
        Assert.Equal(4, Node("Bad").ImageIndex);
        Assert.Equal("Music Track information file corrupted.", Node("Bad").ToolTipText);

        m_tv.SelectedNode = Node("Good");
        CheckBox play = Find<CheckBox>(m_Form, "btnPlay");
        Assert.True(play.Enabled);
        play.Checked = true;
        // The engine raises FireStop when the 0.3 s file has played; the form unchecks the button.
        DateTime end = DateTime.Now.AddSeconds(5);
        while (play.Checked && DateTime.Now < end)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(20);
        }
        Assert.False(play.Checked);
    }

    [Fact]
    public void NewFolderTakesNameFromUserInput()
    {
        m_tv.SelectedNode = m_tv.Nodes[0];
        WhileOpen(f => f is A.UserInput, f =>
        {
            f.Controls.OfType<TextBox>().Single().Text = "Rock";
            ((Button)f.AcceptButton).PerformClick();
        }, () => Find<Button>(m_Form, "btnNewFolder").PerformClick());

        Assert.True(Directory.Exists(Path.Combine(m_strMusic, "Rock")));
        Assert.Equal("Rock", m_tv.SelectedNode.Text);
    }

    [Fact]
    public void CutPasteMovesAudioAndInfoFile()
    {
        TreeNode good = Node("Good");
        TreeNode sub = Node("Sub");
        m_tv.SelectedNode = good;
        Find<Button>(m_Form, "btnCut").PerformClick();
        m_tv.SelectedNode = sub;
        Find<Button>(m_Form, "btnPaste").PerformClick();

        Assert.Same(sub, good.Parent);
        Assert.True(File.Exists(Path.Combine(m_strMusic, "Sub", "Good.wav")));
        Assert.True(File.Exists(Path.Combine(m_strMusic, "Sub", "Good.123Audio")));
        Assert.False(File.Exists(Path.Combine(m_strMusic, "Good.wav")));
        Assert.False(File.Exists(Path.Combine(m_strMusic, "Good.123Audio")));
    }

    [Fact]
    public void DeleteRemovesTrackFilesAfterQuestion()
    {
        m_tv.SelectedNode = Node("Good");
        WhileOpen(f => f.GetType().Name == "MessageBoxForm", f => f.DialogResult = DialogResult.Yes,
            () => Find<Button>(m_Form, "btnDelete").PerformClick());

        Assert.False(File.Exists(Path.Combine(m_strMusic, "Good.wav")));
        Assert.False(File.Exists(Path.Combine(m_strMusic, "Good.123Audio")));
        Assert.DoesNotContain(m_tv.Nodes[0].Nodes.Cast<TreeNode>(), n => n.Text == "Good");
    }
}
