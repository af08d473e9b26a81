extern alias PPAudio2000;
extern alias PPAudio2003;

using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using Stubs.Office;
using Xunit;
using A0 = PPAudio2000::PPAudio;
using A3 = PPAudio2003::PPAudio;

// PPAudio job 5 (slide sound effects): both frmEditSlideSound versions and the pane control with frmSelectSound,
// on a slide with three click-animated shapes, one of them with a second click step and one with two paragraphs not
// animated by level; stored properties read back by Shape.Id and kept by the before-save check.
public class PPAudioSoundTests : IDisposable
{
    private const string Beep = "[SoundEffectsPath]\\Beep.123Sound";
    private readonly string m_strRoot = Path.Combine(Path.GetTempPath(), "h7snd-" + Guid.NewGuid().ToString("N"));
    private readonly StubPresentation m_Pres;
    private readonly StubSlide m_Slide;
    private readonly StubShape m_Second;
    private readonly StubShape m_Lines;

    public PPAudioSoundTests()
    {
        Stubs.DexterLib.MediaDetServer.Register();
        Stubs.AudioEngine.AudioEngineServer.Register();
        string strMedia = Path.Combine(m_strRoot, "Media");
        foreach (string strDir in new[] { "Music", "SoundFX", "Playlists" })
            Directory.CreateDirectory(Path.Combine(strMedia, strDir));
        StubApplication app = new StubApplication("11.0");
        m_Pres = app.NewPresentation(1);
        m_Slide = m_Pres.SlideList[0];
        m_Slide.AddEffect(m_Slide.AddShape("Title"), MsoAnimTriggerType.msoAnimTriggerOnPageClick);
        m_Second = m_Slide.AddShape("Picture");
        m_Slide.AddEffect(m_Second, MsoAnimTriggerType.msoAnimTriggerOnPageClick);
        m_Slide.AddEffect(m_Second, MsoAnimTriggerType.msoAnimTriggerOnPageClick, displayName: "Spin");
        m_Lines = m_Slide.AddShape("Lines", "Line A\rLine B");
        m_Slide.AddEffect(m_Lines, MsoAnimTriggerType.msoAnimTriggerOnPageClick);

        A0.ThisAddIn addIn0 = new A0.ThisAddIn { Application = app };
        A3.ThisAddIn addIn3 = new A3.ThisAddIn { Application = app };
        addIn0.m_clsAddInSettings.m_strMediaLocation = addIn3.m_clsAddInSettings.m_strMediaLocation = strMedia;
        addIn0.m_clsEditionControl.m_strInstallationID = addIn3.m_clsEditionControl.m_strInstallationID = "7D0C5E21-4B8A-4F3C-9E6D-2A1B3C4D5E6F";
        PPAudioManageTests.MakeLibraryFile(Path.Combine(strMedia, "SoundFX"), "Beep", false);
    }

    public void Dispose()
    {
        Directory.Delete(m_strRoot, true);
    }

    private object Prop(string strName)
    {
        return m_Pres.Properties["PPTSoundEffect_Slide_" + m_Slide.SlideID + "_" + strName].Value;
    }

    private static TreeNode Node(TreeView tv, string strStart)
    {
        return tv.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).First(n => n.Text.StartsWith(strStart));
    }

    // Picks Beep in the library, adds it to the transition and to strStep (the shape's nPos-th step, click 3), scrolls
    // the tree down to that step, OK;
    // a new editor shows both again and the before-save check leaves them.
    private void SaveReadBackAndCheck(Func<Form> create, Action check, StubShape shape, string strStep, int nPos)
    {
        using (Form form = create())
        {
            TreeView tvEffects = AddBeeps(form, "Transition to slide", strStep);
            tvEffects.Height = 40;
            tvEffects.TopNode = Node(tvEffects, strStep);
            PPAudioManageTests.Find<Button>(form, "btnOK").PerformClick();
        }
        Assert.Equal(Beep, Prop("TranstionToSlide"));
        Assert.Equal(Beep, Prop("Animation_Shape_" + shape.Id + "_" + nPos + "_File"));
        Assert.Equal(3, Prop("Animation_Shape_" + shape.Id + "_" + nPos + "_Mouse"));

        check();
        using (Form form = create())
        {
            TreeView tvEffects = AddBeeps(form);
            Assert.Equal("Beep", Node(tvEffects, "Transition to slide").Nodes[0].Text);
            Assert.Equal("Beep", Node(tvEffects, strStep).Nodes[0].Text);
            Assert.Equal(0, Node(tvEffects, "1 Title").Nodes.Count);
        }
    }

    // Shows form and adds Beep from the library to each of strSteps; returns the steps tree.
    private static TreeView AddBeeps(Form form, params string[] strSteps)
    {
        form.Show();
        TreeView tvSound = PPAudioManageTests.Find<TreeView>(form, "tvSound");
        TreeView tvEffects = PPAudioManageTests.Find<TreeView>(form, "tvSoundEffects");
        foreach (string strNode in strSteps)
        {
            tvSound.SelectedNode = Node(tvSound, "Beep");
            tvEffects.SelectedNode = Node(tvEffects, strNode);
            PPAudioManageTests.Find<Button>(form, "btnAdd").PerformClick();
        }
        return tvEffects;
    }

    // Picture's steps come in two runs (Lines and a with-previous Glow between them): the 2003 editor numbers a shape's
    // listed steps across the main sequence, so the sound of its third step (click 5) is stored and read back there.
    [Fact]
    public void Editor2003NumbersAShapesStepsAcrossRuns()
    {
        m_Slide.AddEffect(m_Second, MsoAnimTriggerType.msoAnimTriggerWithPrevious, displayName: "Glow");
        m_Slide.AddEffect(m_Second, MsoAnimTriggerType.msoAnimTriggerOnPageClick, displayName: "Zoom");
        using (Form form = new A3.frmEditSlideSound(m_Slide))
        {
            AddBeeps(form, "2 Picture", "5 Zoom");
            PPAudioManageTests.Find<Button>(form, "btnOK").PerformClick();
        }
        Assert.Equal(new object[] { Beep, "Sound effect not set", Beep, 5 },
            new[] { "1_File", "2_File", "3_File", "3_Mouse" }.Select(s => Prop("Animation_Shape_" + m_Second.Id + "_" + s)));
        using (Form form = new A3.frmEditSlideSound(m_Slide))
        {
            TreeView tvEffects = AddBeeps(form);
            Assert.Equal(new[] { 1, 0, 1 }, new[] { "2 Picture", "3 Spin", "5 Zoom" }.Select(s => Node(tvEffects, s).Nodes.Count));
        }
    }

    // The 2003 editor lists each step of the main sequence: Picture's second step is click 3.
    [Fact]
    public void Editor2003SavesSoundsByShapeId()
    {
        SaveReadBackAndCheck(() => new A3.frmEditSlideSound(m_Slide), () => A3.PPTAudioCustomData.CheckPresentationData(), m_Second, "3 Spin", 2);
    }

    // The 2000 editor gives a shape one step per click: text not animated by level is one step, click 3.
    [Fact]
    public void Editor2000SavesSoundsByShapeId()
    {
        SaveReadBackAndCheck(() => new A0.frmEditSlideSound(m_Slide), () => A0.PPTAudioCustomData.CheckPresentationData(), m_Lines, "3 Line A\\rLine B", 1);
    }

    [Fact]
    public void PaneControlAddsTransitionSoundThroughSelectSound()
    {
        using (Form host = new Form())
        {
            A3.ctrlEditSlideSoundEffects ctrl = new A3.ctrlEditSlideSoundEffects();
            host.Controls.Add(ctrl);
            host.Show();
            ctrl.SlideSelectionChanged(m_Slide);
            ctrl.ShapeSelectionChanged(null);
            PPAudioManageTests.WhileOpen(f => f is A3.frmSelectSound, f =>
            {
                TreeView tv = PPAudioManageTests.Find<TreeView>(f, "tvSound");
                tv.SelectedNode = Node(tv, "Beep");
                ((Button)f.AcceptButton).PerformClick();
            }, () => PPAudioManageTests.Find<Button>(ctrl, "btnAddEffect").PerformClick());

            Assert.Equal(Beep, Prop("TranstionToSlide"));
            TreeView tvEffects = PPAudioManageTests.Find<TreeView>(ctrl, "tvSoundEffects");
            Assert.Equal("Beep", tvEffects.Nodes[0].Nodes[0].Text);
        }
    }

    // Delete on one effect row of a shape with two sounds blanks just that effect.
    [Fact]
    public void PaneControlDeletesOnlyTheSelectedEffect()
    {
        A3.PPTAudioCustomData.SaveAnimationSoundData(m_Slide.SlideID, m_Second.Id, A3.PPTAudioCustomData.CreateAnimationListForShape(m_Slide, m_Second.Id, Beep));
        using (Form host = new Form())
        {
            A3.ctrlEditSlideSoundEffects ctrl = new A3.ctrlEditSlideSoundEffects();
            host.Controls.Add(ctrl);
            host.Show();
            ctrl.SlideSelectionChanged(m_Slide);
            ctrl.ShapeSelectionChanged(m_Second);
            TreeView tvEffects = PPAudioManageTests.Find<TreeView>(ctrl, "tvSoundEffects");
            tvEffects.SelectedNode = Node(tvEffects, "3 Spin");
            PPAudioManageTests.Find<Button>(ctrl, "btnDeleteEffect").PerformClick();
        }
        Assert.Equal(Beep, Prop("Animation_Shape_" + m_Second.Id + "_1_File"));
        Assert.Equal("Sound effect not set", Prop("Animation_Shape_" + m_Second.Id + "_2_File"));
    }
}
