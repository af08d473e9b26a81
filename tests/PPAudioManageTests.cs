extern alias PPAudio2003;

using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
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
        Pump(() => !play.Checked);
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
        // Pasted into the folder it sits in, it stays.
        m_tv.SelectedNode = m_tv.Nodes[0];
        WhileOpen(f => f.GetType().Name == "MessageBoxForm", f => f.Close(), () => Find<Button>(m_Form, "btnPaste").PerformClick());
        Assert.True(File.Exists(Path.Combine(m_strMusic, "Good.wav")));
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
        // Scrolled so that the track, not the root, is the first node in view.
        m_tv.Height = 40;
        m_tv.TopNode = Node("Good");
        WhileOpen(f => f.GetType().Name == "MessageBoxForm", f => f.DialogResult = DialogResult.Yes,
            () => Find<Button>(m_Form, "btnDelete").PerformClick());

        Assert.False(File.Exists(Path.Combine(m_strMusic, "Good.wav")));
        Assert.False(File.Exists(Path.Combine(m_strMusic, "Good.123Audio")));
        Assert.DoesNotContain(m_tv.Nodes[0].Nodes.Cast<TreeNode>(), n => n.Text == "Good");
    }

    private static void Pump(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(5);
        while (!done() && DateTime.Now < end)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(20);
        }
    }

    // A form of the Deluxe edition, whose Import is open, on tab nTab.
    private static A.frmManageAudio DeluxeForm(int nTab)
    {
        A.Globals.ThisAddIn.m_clsEditionControl.m_strEdition = "Deluxe";
        A.frmManageAudio form = new A.frmManageAudio();
        form.Show();
        Find<TabControl>(form, "tabManage").SelectedIndex = nTab;
        return form;
    }

    // Runs click, which opens ofd, and answers the dialog: it starts in strFolder (not in Mono's remembered last folder, which
    // may be gone), strText is typed into its name box and Open pressed; then each message box is answered Yes (or OK).
    // Returns the count of message boxes.
    internal static int AnswerFileDialog(FileDialog ofd, string strFolder, string strText, Action click)
    {
        ofd.InitialDirectory = strFolder;
        using (Timer timer = new Timer { Interval = 100 })
        {
            timer.Tick += (s, e) =>
            {
                ComboBox cbName = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ofd);
                if (cbName == null || !cbName.Visible || cbName.Text == strText)
                    return;
                cbName.Text = strText;
                typeof(FileDialog).GetMethod("OnClickOpenSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ofd, new object[] { null, EventArgs.Empty });
                timer.Stop();
            };
            timer.Start();
            return PPAudioImportTests.AnswerMessageBoxes(click);
        }
    }

    // Clicks Import: types strFile into the file dialog and opens it, answers each message box Yes (or OK); returns their count.
    private static int Import(A.frmManageAudio form, string strFile)
    {
        OpenFileDialog ofd = (OpenFileDialog)typeof(A.frmManageAudio).GetField("OFDialog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        return AnswerFileDialog(ofd, Path.GetDirectoryName(strFile), strFile, () => Find<Button>(form, "btnImport").PerformClick());
    }

    // The selection moves to a track while the import thread runs: the import's folder gets the new track when it ends.
    [Fact]
    public void ImportFillsItsOwnFolderWhenTheSelectionMoved()
    {
        string strInfo = MakeLibraryFile(Directory.CreateDirectory(Path.Combine(m_strRoot, "Source")).FullName, "New", true);
        using (A.frmManageAudio form = DeluxeForm(1))
        {
            TreeView tv = Find<TreeView>(form, "tvAudio");
            Assert.Equal(0, Import(form, strInfo));
            tv.SelectedNode = tv.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Good");
            Pump(() => Find<Button>(form, "btnClose").Enabled);
            Assert.Contains(tv.Nodes[0].Nodes.Cast<TreeNode>(), n => n.Text == "New");
        }
    }

    private void SavePlaylist(string strPath, string strTrack)
    {
        A.AudioPlayList pl = new A.AudioPlayList { strName = "List" };
        pl.AudioList.Add(new A.AudioPlayListItem { ai = new A.PPTAudioInfo(Path.Combine(m_strRoot, "Media") + "\\Music", strTrack + ".123Audio", true) });
        Assert.True(pl.SavePlayList(strPath));
    }

    // A playlist cut, then dragged, onto a folder holding a same-named file: an error each time, both files kept.
    [Fact]
    public void PlaylistMovedOntoASameNamedFileStays()
    {
        string strList = Path.Combine(m_strRoot, "Media", "Playlists", "List.123Playlist");
        string strOther = Path.Combine(Directory.CreateDirectory(Path.Combine(m_strRoot, "Media", "Playlists", "Sub")).FullName, "List.123Playlist");
        SavePlaylist(strList, "Good");
        File.WriteAllText(strOther, "other");
        Find<TabControl>(m_Form, "tabManage").SelectedIndex = 0;
        TreeNode list = Node("List"), sub = Node("Sub");
        m_tv.SelectedNode = list;
        Find<Button>(m_Form, "btnCut").PerformClick();
        m_tv.SelectedNode = sub;
        WhileOpen(f => f.GetType().Name == "MessageBoxForm", f => f.Close(), () => Find<Button>(m_Form, "btnPaste").PerformClick());

        Point pt = m_tv.PointToScreen(sub.Bounds.Location);
        WhileOpen(f => f.GetType().Name == "MessageBoxForm", f => f.Close(), () =>
        {
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_tv, new object[] { new MouseEventArgs(MouseButtons.Left, 1, list.Bounds.X + 1, list.Bounds.Y + 1, 0) });
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_tv, new object[] { new DragEventArgs(null, 1, pt.X + 1, pt.Y + 1, DragDropEffects.Move, DragDropEffects.Move) });
        });
        Assert.Same(m_tv.Nodes[0], list.Parent);
        Assert.True(File.Exists(strList));
        Assert.Equal("other", File.ReadAllText(strOther));
    }

    // Importing a same-named playlist whose track is missing is refused after Yes to overwrite: the old one stays.
    [Fact]
    public void RefusedPlaylistImportKeepsTheSameNamedOne()
    {
        string strList = Path.Combine(m_strRoot, "Media", "Playlists", "List.123Playlist");
        string strSource = Path.Combine(Directory.CreateDirectory(Path.Combine(m_strRoot, "Source")).FullName, "List.123Playlist");
        SavePlaylist(strList, "Good");
        string strGone = MakeLibraryFile(m_strMusic, "Gone", true);
        SavePlaylist(strSource, "Gone");
        File.Delete(strGone);
        using (A.frmManageAudio form = DeluxeForm(0))
            Assert.Equal(2, Import(form, strSource));
        A.AudioPlayList pl = new A.AudioPlayList();
        pl.ReadPlayList(strList);
        Assert.Equal("Good", pl.AudioList.Single().ai.m_strName);
    }
}
