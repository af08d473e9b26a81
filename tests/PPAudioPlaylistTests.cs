/*
 * Runs the playlist forms against a temp media tree with Music, SoundFX and Playlists, and a
 * 3-slide presentation in a version 11.0 application. Each form is opened, operated through its
 * named controls and disposed before its saved results are read back. AddPlaylist prepares a
 * one-track playlist file for the wizard and slide-audio tests to pick from their tvPlaylists
 * trees. Results are checked through the playlist file itself, AudioPlayList.ReadPlayList, and the
 * presentation's custom properties.
 */
extern alias PPAudio2003;

using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Stubs.Office;
using Xunit;
using A = PPAudio2003::PPAudio;
using static PPAudioManageTests;

// Jobs 2-4 of PPAudio: playlist editor, beginners' wizard (its presentation playlist replaces the slides' ones), slide
// audio; each driven through its form's controls.
public class PPAudioPlaylistTests : IDisposable
{
    private readonly string m_strMedia;
    private readonly StubApplication m_App;

    public PPAudioPlaylistTests()
    {
        Stubs.DexterLib.MediaDetServer.Register();
        m_strMedia = Path.Combine(Path.GetTempPath(), "h6pl-" + Guid.NewGuid().ToString("N"));
        foreach (string strDir in new[] { "Music", "SoundFX", "Playlists" })
            Directory.CreateDirectory(Path.Combine(m_strMedia, strDir));
        m_App = new StubApplication("11.0");
        m_App.NewPresentation(3);
        A.ThisAddIn addIn = new A.ThisAddIn();
        addIn.Application = m_App;
        addIn.m_clsAddInSettings.m_strMediaLocation = m_strMedia;
        addIn.m_clsEditionControl.m_strInstallationID = "0F6C2A51-8D3E-4B7A-9C21-5E8D7F3A1B90";
    }

    public void Dispose()
    {
        Directory.Delete(m_strMedia, true);
    }

    private void AddPlaylist(string strName)
    {
        A.AudioPlayList pl = new A.AudioPlayList();
        pl.strName = strName;
        // The track's library file is made before PPTAudioInfo is built on it and before the
        // playlist is saved.
        MakeLibraryFile(m_strMedia + "\\Music", "t1", true);
        pl.AudioList.Add(new A.AudioPlayListItem { ai = new A.PPTAudioInfo(m_strMedia + "\\Music", "t1.123Audio", true) });
        // Saved as Playlists\<name>.123Playlist; a failed save fails the test here rather than
        // later in a form.
        Assert.True(pl.SavePlayList(m_strMedia + "\\Playlists\\" + strName + ".123Playlist"));
    }

    [Fact]
    public void PlaylistEditorSavesAPlaylistThatReadPlayListAccepts()
    {
        MakeLibraryFile(m_strMedia + "\\Music", "t1", true);
        MakeLibraryFile(m_strMedia + "\\Music", "t2", true);
        using (A.frmPlaylistEditor form = new A.frmPlaylistEditor())
        {
            form.Show();
            TreeView tv = Find<TreeView>(form, "tvMusic");
            foreach (string strTrack in new[] { "t1", "t2" })
            {
                // Track nodes sit directly under the first root. Selecting a track and clicking
                // Add appends it, so the list order is t1, t2.
                tv.SelectedNode = tv.Nodes[0].Nodes.Cast<TreeNode>().Single(node => node.Text == strTrack);
                Find<Button>(form, "btnAdd").PerformClick();
            }
            // These are set after the second add, so repeat and fade-in are expected on the last
            // item, AudioList[1], as asserted below.
            Find<NumericUpDown>(form, "nudRepeat").Value = 3;
            Find<CheckBox>(form, "chkFadeIn").Checked = true;
            Find<TextBox>(form, "txtName").Text = "Party";
            Find<CheckBox>(form, "chkLoop").Checked = true;
            Find<Button>(form, "btnSave").PerformClick();
        }

        A.AudioPlayList pl = new A.AudioPlayList();
        pl.ReadPlayList(m_strMedia + "\\Playlists\\Party.123Playlist");
        Assert.Equal("Party", pl.strName);
        Assert.True(pl.Loop);
        Assert.Equal(new[] { "t1", "t2" }, pl.AudioList.Select(ple => ple.ai.m_strName));
        Assert.Equal(3, pl.AudioList[1].RepeatCounter);
        Assert.True(pl.AudioList[1].FadeInEnabled);
        // The file keeps the track as an [AudioPath] token path, not the absolute temp path.
        Assert.Contains("File=\"[AudioPath]\\t2.123Audio\"", File.ReadAllText(m_strMedia + "/Playlists/Party.123Playlist"));
    }

    [Fact]
    public void BeginnersWizardAttachesAPlaylistToThePresentation()
    {
        AddPlaylist("Party");
        // Every slide first gets its own playlist entry. The single property left after attaching
        // therefore shows that those entries were removed.
        foreach (StubSlide slide in m_App.Active.SlideList)
            A.PPTAudioCustomData.SaveAudioDataForSlide(slide.SlideID, m_strMedia + "\\Playlists\\Party.123Playlist");
        using (A.frmWizarForBegginers form = new A.frmWizarForBegginers())
        {
            form.Show();
            TreeView tv = Find<TreeView>(form, "tvPlaylists");
            // The first playlist under the first root, which is Party, the only one saved.
            tv.SelectedNode = tv.Nodes[0].Nodes[0];
            Find<Button>(form, "btnAttach").PerformClick();
        }

        Assert.Equal("[PlayListsPath]\\Party.123Playlist", m_App.Active.Properties["PPTAudioData_Playlist"].Value);
        Assert.Equal(1, m_App.Active.Properties.Count);
    }

    [Fact]
    public void EditSlideAudioStoresAndClearsTheSlidePlaylist()
    {
        AddPlaylist("Party");
        int nSlideID = m_App.Active.SlideList[1].SlideID;
        using (A.frmEditSlideAudio form = new A.frmEditSlideAudio(nSlideID))
        {
            form.Show();
            TreeView tv = Find<TreeView>(form, "tvPlaylists");
            tv.SelectedNode = tv.Nodes[0].Nodes[0];
            Find<Button>(form, "btnOK").PerformClick();
        }
        Assert.Equal("[PlayListsPath]\\Party.123Playlist", m_App.Active.Properties["PPTAudioData_Slide_" + nSlideID + "_Playlist"].Value);

        using (A.frmEditSlideAudio form = new A.frmEditSlideAudio(nSlideID))
        {
            form.Show();
            // Reopening the form shows the stored value, so the form reads the property back.
            Assert.Equal("[PlayListsPath]\\Party.123Playlist", Find<TextBox>(form, "txtPlaylist").Text);
            // Clear empties the field; after OK, GetAudioDataForSlide gives an empty string.
            Find<Button>(form, "btnClear").PerformClick();
            Find<Button>(form, "btnOK").PerformClick();
        }
        Assert.Equal("", A.PPTAudioCustomData.GetAudioDataForSlide(nSlideID));
    }
}
