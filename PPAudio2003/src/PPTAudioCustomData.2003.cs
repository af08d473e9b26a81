using System.Collections.Generic;

namespace PPAudio
{
    partial class PPTAudioCustomData
    {
        //returns one sound entry for each step that frmEditSlideSound lists for the shape: its click-triggered and
        //after-previous effects of the main sequence, in sequence order
        public static List<CustomAnimationSound> CreateAnimationListForShape(Microsoft.Office.Interop.PowerPoint.Slide slide, int ShapeID, string strFileName)
        {
            // nCount is the click number across the whole slide: the click-triggered effects up to the step.
            List<CustomAnimationSound> clsSoundList = new List<CustomAnimationSound>();
            int nCount = 0;

            foreach (Microsoft.Office.Interop.PowerPoint.Effect clsEffect in slide.TimeLine.MainSequence)
            {
                if (!IsSoundStep(clsEffect))
                    continue;

                if (clsEffect.Timing.TriggerType != Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerAfterPrevious)
                    nCount++;

                if (clsEffect.Shape.Id == ShapeID)
                {
                    CustomAnimationSound clsAudio = new CustomAnimationSound();
                    clsAudio.m_nMouse = nCount;
                    clsAudio.m_nDelay = 0;
                    clsAudio.m_strFile = strFileName;
                    clsAudio.m_nPos = clsSoundList.Count + 1;
                    clsSoundList.Add(clsAudio);
                }
            }

            if (clsSoundList.Count > 0)
                return clsSoundList;
            else
                return null;
        }
    }
}
