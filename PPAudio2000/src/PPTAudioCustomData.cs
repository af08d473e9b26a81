using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using System.IO;

namespace PPAudio
{
    /// <summary>
    /// Static helpers that keep audio settings in the active presentation's custom document
    /// properties. Every name starts with "PPTAudioData_" for playlists or "PPTSoundEffect_" for
    /// sound effects, and the text after that prefix carries the slide ID, shape ID and position.
    /// Each call reads ActivePresentation again, so it always acts on whichever presentation is
    /// active at that moment.
    /// </summary>
    partial class PPTAudioCustomData
    {
        /// <summary>
        /// Clear all custom document properties
        /// </summary>
        public static void ClearAllPresentationData()
        {
            string strPreFix = "PPTAudioData";
            string strPreFix2 = "PPTSoundEffect";

            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;
            string strPropName;

            foreach (DocumentProperty clsProp in clsProps.Cast<DocumentProperty>().ToList())
            {
                // The prefix is the text before the first underscore, so
                // "PPTAudioData_Slide_5_Playlist" gives "PPTAudioData". Names with no underscore
                // can't belong to this add-in and are skipped.
                int nSep = clsProp.Name.IndexOf('_');
                if (nSep < 0)
                    continue;
                strPropName = clsProp.Name.Substring(0, nSep);
                if (strPropName == strPreFix || strPropName == strPreFix2)
                {
                    // The foreach walks a copy of the collection, so a delete skips no property.
                    clsProp.Delete();
                }
            }
        }

        //***********************************
        //***********PRESENTATION************
        //***********************************

        /// <summary>
        /// Save playlist for current presentation
        /// </summary>
        public static void SaveAudioDataForPresentation(string strPlaylist)
        {
            //clear all presentation audio data
            ClearAllPresentationAudioData();

            string strPreFix = "PPTAudioData";
            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;
            // The media folder prefix is swapped for a resource token before saving, and the Get
            // methods swap it back. That keeps the stored path valid when the media location
            // changes between machines. For example, "<media>\Playlists\a.xml" is stored as the
            // token followed by "\a.xml".
            clsProps.Add(strPreFix + "_Playlist", false, MsoDocProperties.msoPropertyTypeString, strPlaylist.Replace(Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Playlists", PPAudio.Properties.Resources.strPlayListsPath), "");

            //mark presentation as dirty
            try
            {
                // Changing custom properties does not mark the presentation as modified on its
                // own. Without this flag PowerPoint could close the file without asking to save.
                // Failures are ignored because setting the flag is not essential.
                if (Globals.ThisAddIn.Application.ActivePresentation.Saved == MsoTriState.msoTrue)
                {
                    Globals.ThisAddIn.Application.ActivePresentation.Saved = MsoTriState.msoFalse;
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Returns file path for presentation playlist
        /// </summary>
        public static string GetAudioDataForPresentation()
        {
            string strPreFix = "PPTAudioData_Playlist";
            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;

            try
            {
                // Indexing a missing property throws. The catch turns "not set" into an empty
                // string, and callers test for "" to mean no playlist.
                string strPlayList = (string)clsProps[strPreFix].Value;
                return strPlayList.Replace(PPAudio.Properties.Resources.strPlayListsPath, Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Playlists");
            }
            catch (Exception)
            {

            }
            return "";
        }
        //***********************************
        //***********SLIDES******************
        //***********************************
        /// <summary>
        /// Save playlist for slide the current file path
        /// </summary>
        public static void SaveAudioDataForSlide(int SlideID,string strPlaylist)
        {
            string strPreFix = "PPTAudioData_Slide_" + SlideID;
            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;

            // A slide playlist and a presentation playlist are never kept together. Saving one for
            // a slide removes the whole-show playlist, and the line below removes it a second
            // time.
            ClearSlideAudioData(SlideID);
            ClearPresentationAudioData();

            clsProps.Add(strPreFix + "_Playlist", false, MsoDocProperties.msoPropertyTypeString, strPlaylist.Replace(Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Playlists", PPAudio.Properties.Resources.strPlayListsPath),"");


            //mark presentation as dirty
            try
            {
                if (Globals.ThisAddIn.Application.ActivePresentation.Saved == MsoTriState.msoTrue)
                {
                    Globals.ThisAddIn.Application.ActivePresentation.Saved = MsoTriState.msoFalse;
                }
            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// Returns file path for slide playlist
        /// </summary>
        public static string GetAudioDataForSlide(int SlideID)
        {
            string strPreFix = "PPTAudioData_Slide_" + SlideID + "_Playlist";
            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;

            try
            {
                string strPlayList = (string)clsProps[strPreFix].Value;
                return strPlayList.Replace(PPAudio.Properties.Resources.strPlayListsPath, Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Playlists");
            }
            catch (Exception)
            {

            }
            return "";
        }

        public static void ClearSlideAudioData(int SlideID)
        {
            string strPreFix1 = "PPTAudioData_Slide_" + SlideID + "_Playlist";
            // This also removes the presentation playlist. Clearing a slide therefore drops the
            // show-level playlist as well.
            string strPreFix2 = "PPTAudioData_Playlist";

            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;
            try
            {
                clsProps[strPreFix1].Delete();
            }
            catch (Exception)
            {

            }
            try
            {
                clsProps[strPreFix2].Delete();
            }
            catch (Exception)
            {

            }
        }

        //***********************************
        //PRESENTATION & SLIDES COMBINATION**
        //***********************************
        
        /// <summary>
        /// Clears the playlist of the presentation
        /// </summary>
        public static void ClearPresentationAudioData()
        {
            string strPreFix2 = "PPTAudioData_Playlist";

            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;
            try
            {
                clsProps[strPreFix2].Delete();
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// This removes every "PPTAudioData_" property, meaning the show playlist and every slide
        /// playlist. Sound effects are left in place.
        /// </summary>
        public static void ClearAllPresentationAudioData()
        {
            string strPreFix = "PPTAudioData";

            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;
            string strPropName;

            foreach (DocumentProperty clsProp in clsProps.Cast<DocumentProperty>().ToList())
            {
                int nSep = clsProp.Name.IndexOf('_');
                if (nSep < 0)
                    continue;
                strPropName = clsProp.Name.Substring(0, nSep);
                if (strPropName == strPreFix)
                {
                    clsProp.Delete();
                }
            }
        }

        //***********************************
        //***********SOUND*******************
        //***********************************

        //Transition Sound Effects
        public static void SaveTransitionToSlideData(int SlideID, string strSoundFile)
        {
            string strPreFix = "PPTSoundEffect_Slide_" + SlideID;
            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;

            ClearTranstionToSlideData(SlideID);

            // The property is named "_TranstionToSlide", spelled as in the code. The Get and Clear
            // methods must use the same spelling or the value won't be found.
            clsProps.Add(strPreFix + "_TranstionToSlide", false, MsoDocProperties.msoPropertyTypeString, strSoundFile.Replace(Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\SoundFX", PPAudio.Properties.Resources.strSoundEffectsPath),"");

            //mark presentation as dirty
            try
            {
                if (Globals.ThisAddIn.Application.ActivePresentation.Saved == MsoTriState.msoTrue)
                {
                    Globals.ThisAddIn.Application.ActivePresentation.Saved = MsoTriState.msoFalse;
                }
            }
            catch (Exception)
            {

            }
        }

        public static string GetTranstionToSlideData(int SlideID)
        {
            string strPreFix = "PPTSoundEffect_Slide_" + SlideID + "_TranstionToSlide";
            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;

            try
            {
                string strFile = (string)clsProps[strPreFix].Value;
                return strFile.Replace(PPAudio.Properties.Resources.strSoundEffectsPath, Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\SoundFX");
            }
            catch (Exception)
            {

            }
            return "";
        }

        public static void ClearTranstionToSlideData(int SlideID)
        {
            string strPreFix1 = "PPTSoundEffect_Slide_" + SlideID + "_TranstionToSlide";

            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;
            try
            {
                clsProps[strPreFix1].Delete();
            }
            catch (Exception)
            {

            }

        }

        //Animation Sound Effects

        //Single
        public static void SaveAnimationSoundData(int SlideID,int ShapeID,CustomAnimationSound CustomData)
        {
            // The key for one animation sound is
            // "PPTSoundEffect_Slide_<slide>_Animation_Shape_<shape>_<pos>". Three properties hang
            // off it, with suffixes _File, _Mouse and _Delay.
            string strPreFix = "PPTSoundEffect_Slide_" + SlideID + "_Animation_Shape_" + ShapeID + "_" + CustomData.m_nPos.ToString();
            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;

            // Any earlier entry at this position is removed first. Adding a property name that
            // already exists would fail.
            ClearAnimationSoundData(SlideID, ShapeID, CustomData.m_nPos);

            clsProps.Add(strPreFix + "_File", false, MsoDocProperties.msoPropertyTypeString, CustomData.m_strFile.Replace(Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\SoundFX", PPAudio.Properties.Resources.strSoundEffectsPath),"");
            clsProps.Add(strPreFix + "_Mouse", false, MsoDocProperties.msoPropertyTypeNumber, CustomData.m_nMouse,null);
            clsProps.Add(strPreFix + "_Delay", false, MsoDocProperties.msoPropertyTypeNumber, CustomData.m_nDelay,null);

            //mark presentation as dirty
            try
            {
                if (Globals.ThisAddIn.Application.ActivePresentation.Saved == MsoTriState.msoTrue)
                {
                    Globals.ThisAddIn.Application.ActivePresentation.Saved = MsoTriState.msoFalse;
                }
            }
            catch (Exception)
            {

            }
        }
        //Set of
        public static void SaveAnimationSoundData(int SlideID, int ShapeID, List<CustomAnimationSound> CustomData)
        {
            // The list form writes "..._Count" as well as one entry for each item.
            // GetAnimationSoundData reads positions 1 to Count, so the m_nPos values are expected
            // to be 1-based and contiguous.
            string strPreFix = "PPTSoundEffect_Slide_" + SlideID + "_Animation_Shape_" + ShapeID + "_";
            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;

            // This clears every entry for the shape, including the old Count, so entries beyond
            // the new list's length don't survive.
            ClearAnimationSoundData(SlideID, ShapeID);

            clsProps.Add(strPreFix + "Count", false, MsoDocProperties.msoPropertyTypeNumber, CustomData.Count, null);

            for (int i = 0; i < CustomData.Count; i++)
            {
                SaveAnimationSoundData(SlideID, ShapeID, CustomData[i]);
            }

            //mark presentation as dirty
            try
            {
                if (Globals.ThisAddIn.Application.ActivePresentation.Saved == MsoTriState.msoTrue)
                {
                    Globals.ThisAddIn.Application.ActivePresentation.Saved = MsoTriState.msoFalse;
                }
            }
            catch (Exception)
            {

            }
        }
        //Get
        public static CustomAnimationSound GetAnimationSoundData(int SlideID, int ShapeID,int nPos)
        {
            string strPreFix = "PPTSoundEffect_Slide_" + SlideID + "_Animation_Shape_" + ShapeID + "_" + nPos.ToString() + "_";
            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;
            CustomAnimationSound clsAudio = new CustomAnimationSound();

            try
            {
                clsAudio.m_strFile = (string)clsProps[strPreFix + "File"].Value;
                clsAudio.m_strFile = clsAudio.m_strFile.Replace(PPAudio.Properties.Resources.strSoundEffectsPath, Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\SoundFX");
                // Mouse and Delay are saved as number properties and cast back to int here. If any
                // of the three values is missing or has a different type, the catch returns null
                // for the whole entry.
                clsAudio.m_nMouse = (int)clsProps[strPreFix+"Mouse"].Value;
                clsAudio.m_nDelay = (int)clsProps[strPreFix + "Delay"].Value;
                clsAudio.m_nPos = nPos;
            }
            catch (Exception)
            {
                clsAudio = null;
             }
            clsProps = null;

            return clsAudio;
        }
        public static List<CustomAnimationSound> GetAnimationSoundData(int SlideID, int ShapeID)
        {
            int nCount =  GetCountForShape(SlideID, ShapeID);

            if (nCount == 0)
                return null;

            List<CustomAnimationSound> clsList = new List<CustomAnimationSound>(nCount);

            // Positions are read from 1 through Count. Entries that are missing are skipped
            // instead of failing the list, and null comes back when nothing could be read.
            for (int i = 1; i <= nCount; i++)
            {
                CustomAnimationSound clsAnimation = GetAnimationSoundData(SlideID, ShapeID, i);

                if (clsAnimation != null)
                    clsList.Add(clsAnimation);
            }

            if (clsList.Count > 0)
                return clsList;
            return null;
        }

        public static void ClearAnimationSoundData(int SlideID, int ShapeID,int nPos)
        {
            string strPreFix = "PPTSoundEffect_Slide_" + SlideID + "_Animation_Shape_" + ShapeID + "_"+nPos.ToString();
            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;
            string strPropName;

            foreach (DocumentProperty clsProp in clsProps.Cast<DocumentProperty>().ToList())
            {
                // The last underscore separates the field suffix, so "..._Shape_7_2_File" gives
                // "..._Shape_7_2". This matches only position 2 and never position 20, which a
                // plain prefix test would also catch.
                int nSep = clsProp.Name.LastIndexOf('_');
                if (nSep < 0)
                    continue;

                strPropName = clsProp.Name.Substring(0, nSep);

                if (strPropName == strPreFix)
                {
                    clsProp.Delete();

                    //mark presentation as dirty
                    try
                    {
                        if (Globals.ThisAddIn.Application.ActivePresentation.Saved == MsoTriState.msoTrue)
                        {
                            Globals.ThisAddIn.Application.ActivePresentation.Saved = MsoTriState.msoFalse;
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        public static void ClearAnimationSoundData(int SlideID, int ShapeID)
        {
            // The prefix ends with an underscore, so shape 1 does not match the properties of
            // shapes 10, 11 and so on.
            string strPreFix = "PPTSoundEffect_Slide_" + SlideID + "_Animation_Shape_" + ShapeID + "_";
            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;
            string strPropName;

            foreach (DocumentProperty clsProp in clsProps.Cast<DocumentProperty>().ToList())
            {
                if (clsProp.Name.Length >= strPreFix.Length)
                {
                    strPropName = clsProp.Name.Substring(0, strPreFix.Length);

                    if (strPropName == strPreFix)
                    {
                        clsProp.Delete();

                        //mark presentation as dirty
                        Globals.ThisAddIn.Application.ActivePresentation.Saved = MsoTriState.msoFalse;

                    }
                }
            }
        }

#if !PPAUDIO2003
        // PowerPoint 2000 build; the 2003 build has its own in PPAudio2003/src/PPTAudioCustomData.2003.cs.
        //returns one sound entry for each mouse click that animates the shape
        public static List<CustomAnimationSound> CreateAnimationListForShape(Microsoft.Office.Interop.PowerPoint.Slide slide, int ShapeID, string strFileName)
        {
            // nCount is the click number across the whole slide. Every shape that advances on
            // click adds to it, and so does each paragraph of a text shape animated by level.
            List<CustomAnimationSound> clsSoundList = new List<CustomAnimationSound>();
            int nCount = 0;
            string strText;
            int nPos;

            foreach (Microsoft.Office.Interop.PowerPoint.Shape clsShape in slide.Shapes)
            {
                if (clsShape.AnimationSettings.AdvanceMode == Microsoft.Office.Interop.PowerPoint.PpAdvanceMode.ppAdvanceOnClick)
                {
                    // A shape whose alternative text is animated by text level takes one click for
                    // each '\r'-separated paragraph. For example, "a\rb\rc" gives three clicks.
                    if (clsShape.AlternativeText != null && clsShape.AnimationSettings.TextLevelEffect != Microsoft.Office.Interop.PowerPoint.PpTextLevelEffect.ppAnimateByNone)
                    {
                        strText = clsShape.AlternativeText;

                        nPos = -1;
                        do
                        {
                            nPos = strText.IndexOf('\r');

                            if (nPos != -1)
                            {
                                strText.Substring(0, nPos);
                                strText = strText.Substring(nPos + 1);
                            }

                            nCount++;

                            if (clsShape.Id == ShapeID)
                            {
                                CustomAnimationSound clsAudio = new CustomAnimationSound();
                                clsAudio.m_nMouse = nCount;
                                clsAudio.m_nDelay = 0;
                                clsAudio.m_strFile = strFileName;
                                // m_nPos is numbered 1, 2, 3 in order inside the shape. That is
                                // the layout that SaveAnimationSoundData and GetAnimationSoundData
                                // expect.
                                clsAudio.m_nPos = clsSoundList.Count +1;
                                clsSoundList.Add(clsAudio);
                            }
                        } while (nPos != -1);

                    }
                    else
                    {
                        nCount++;
                        if (clsShape.Id == ShapeID)
                        {
                            CustomAnimationSound clsAudio = new CustomAnimationSound();
                            clsAudio.m_nMouse = nCount;
                            clsAudio.m_nDelay = 0;
                            clsAudio.m_strFile = strFileName;
                            clsAudio.m_nPos = clsSoundList.Count + 1;
                            clsSoundList.Add(clsAudio);
                        }
                    }
                }
            }

            if (clsSoundList.Count > 0)
                return clsSoundList;
            else
                return null;
        }
#endif

        /// <summary>
        /// Whether an effect is a step of the 2003 sound-effects editor: click-triggered or after-previous
        /// </summary>
        public static bool IsSoundStep(Microsoft.Office.Interop.PowerPoint.Effect clsEffect)
        {
            Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType nTrigger = clsEffect.Timing.TriggerType;

            return nTrigger == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerOnPageClick
                || nTrigger == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerOnShapeClick
                || nTrigger == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerAfterPrevious;
        }

        /// <summary>
        /// Returns the name of the shape's nPos-th step (1-based, as IsSoundStep counts) in the slide's main sequence
        /// </summary>
        public static string GetNameForEffect(Microsoft.Office.Interop.PowerPoint.Slide slide, int ShapeID, int nPos)
        {
            int nCount = 0;

            foreach (Microsoft.Office.Interop.PowerPoint.Effect clsEffect in slide.TimeLine.MainSequence)
            {
                if (clsEffect.Shape.Id == ShapeID && IsSoundStep(clsEffect))
                {
                    nCount++;
                    if (nCount == nPos)
                        return clsEffect.DisplayName;
                }
            }

            return "Shape" + ShapeID;
        }

        public static int GetCountForShape(int SlideID,int ShapeID)
        {
            string strPreFix = "PPTSoundEffect_Slide_" + SlideID + "_Animation_Shape_" + ShapeID + "_Count";
            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;

            int nCount;

            try
            {
                nCount = (int)clsProps[strPreFix].Value;
            }
            catch (Exception)
            {
                nCount = 0;
            }

            return nCount;
        }

        public static void SaveCountForShape(int SlideID, int ShapeID, int nCount)
        {
            string strPreFix = "PPTSoundEffect_Slide_" + SlideID + "_Animation_Shape_" + ShapeID + "_Count";
            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;

            try
            {
                // Assigning to a property that doesn't exist throws. The catch then creates the
                // property, so this method acts as an upsert.
                clsProps[strPreFix].Value = nCount;
            }
            catch (Exception)
            {
                clsProps.Add(strPreFix, false, MsoDocProperties.msoPropertyTypeNumber, nCount,null);
            }
        }

        /// <summary>
        /// Checks whether a click animation is reached up to the shape
        /// </summary>
        public static bool CanAddCustom(Microsoft.Office.Interop.PowerPoint.Slide slide, int ShapeID)
        {
            int nCount = 0;

            foreach (Microsoft.Office.Interop.PowerPoint.Shape clsShape in slide.Shapes)
            {

                // This returns true once the target shape is reached, provided at least one
                // on-click animation has been counted up to and including it. That click may come
                // from an earlier shape.
                if (clsShape.AnimationSettings.AdvanceMode == Microsoft.Office.Interop.PowerPoint.PpAdvanceMode.ppAdvanceOnClick)
                    nCount++;

                if (clsShape.Id == ShapeID && nCount != 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Checks is Sound data contains only valid animation sound data
        /// </summary>
        public static bool CheckSlideAnumationData(Microsoft.Office.Interop.PowerPoint.Slide slide)
        {
            // The transition sound is checked first. Its result seeds the overall flag, but it
            // never stops the animation checks.
            bool fDataCorrect = CheckTransitonToSlideData(slide.SlideID);

            string strPreFix = "PPTSoundEffect_Slide_" + slide.SlideID + "_Animation_Shape_";
            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;
            List<int> ShapeIDList = new List<int>();
            string strPropName;

            foreach (DocumentProperty clsProp in clsProps.Cast<DocumentProperty>().ToList())
            {
                if (clsProp.Name.Length > strPreFix.Length)
                {
                    strPropName = clsProp.Name.Substring(0, strPreFix.Length);

                    if (strPropName == strPreFix)
                    {
                        // This takes the shape ID between the prefix and the next underscore, so
                        // "..._Shape_42_1_File" gives "42". Names that don't parse are removed as
                        // corrupt.
                        strPropName = clsProp.Name.Substring(strPreFix.Length, clsProp.Name.IndexOf('_',strPreFix.Length) - strPreFix.Length);
                        int nShapeID;
                        if (!int.TryParse(strPropName, out nShapeID))
                        {
                            fDataCorrect = false;
                            clsProp.Delete();
                        }
                        else
                        {
                            // Each shape is validated only once, even though it owns several
                            // properties. Results 1 and 2 are not recorded, so those shapes are
                            // checked again for each of their properties.
                            bool fFound = false;
                            foreach (int ShapeID in ShapeIDList)
                            {
                                if (ShapeID == nShapeID)
                                {
                                    fFound = true;
                                    break;
                                }
                            }

                            if (!fFound)
                            {
                                // Result 2 means the shape's data was cleared or rewritten during
                                // the enumeration, so the scan stops at once. Result 1 deletes
                                // only the current property.
                                int nCheck = CheckShapeAnumationData(slide,nShapeID);
                                if (nCheck == 1)
                                {
                                    fDataCorrect = false;
                                    clsProp.Delete();
                                }
                                else if (nCheck == 2)
                                    return false;
                                else
                                    ShapeIDList.Add(nShapeID);
                            }
                        }
                        
                    }
                }

            }

            return fDataCorrect;
        }

        public static bool CheckTransitonToSlideData(int SlideID)
        {
            string strFile = GetTranstionToSlideData(SlideID);

            if (strFile == "")
                return true;

            // The file is valid when its sibling audio XML can be read. An empty value means no
            // transition sound, which counts as valid.
            PPTAudioInfo clsPPTAudio = new PPTAudioInfo(Path.GetDirectoryName(strFile), Path.GetFileName(strFile), false);

            return clsPPTAudio.ReadAudioXML();
        }

        /// <summary>
        /// Checks animation sound data for specified shape
        /// </summary>
        public static int CheckShapeAnumationData(Microsoft.Office.Interop.PowerPoint.Slide slide, int ShapeID)
        {
            bool fFound = false;

            foreach (Microsoft.Office.Interop.PowerPoint.Shape clsShape in slide.Shapes)
            {
                if (clsShape.Id == ShapeID)
                {
                    fFound = true;
                    break;
                }
            }

            // The shape no longer exists on the slide, so all of its sound data is removed.
            if (!fFound)
            {
                ClearAnimationSoundData(slide.SlideID, ShapeID);
                return 2;
            }

            List<CustomAnimationSound> clsData = GetAnimationSoundData(slide.SlideID, ShapeID);

            // This rebuilds the expected list from the slide's current click animations, using a
            // placeholder file name. Stored files are then copied into it where they still check
            // out.
            List<CustomAnimationSound> clsCompData = CreateAnimationListForShape(slide, ShapeID, "Sound effect not set");

            if (clsCompData == null)
            {
                ClearAnimationSoundData(slide.SlideID, ShapeID);
                return 2;
            }

            if (clsData == null)
                return 1;

            if (clsData.Count == 0 || clsCompData.Count == 0)
                return 1;

            bool fDataContain = clsCompData.Count == clsData.Count;

            for (int i = 0; i < clsCompData.Count; i++)
            {
                if (i >= clsData.Count)
                    break;

                // A stored entry is out of date when its click number or delay differs from the
                // rebuilt one.
                if (clsData[i].m_nDelay != clsCompData[i].m_nDelay || clsData[i].m_nMouse != clsCompData[i].m_nMouse)
                {
                    fDataContain = false;
                }

                if (clsData[i].m_strFile != "Sound effect not set")
                {
                    PPTAudioInfo clsPPTAudio = new PPTAudioInfo(Path.GetDirectoryName(clsData[i].m_strFile), Path.GetFileName(clsData[i].m_strFile), false);

                    if (!clsPPTAudio.ReadAudioXML())
                    {
                        fDataContain = false;
                    }
                    else
                    {
                        clsCompData[i].m_strFile = clsData[i].m_strFile;
                    }
                }
            }

            // A single placeholder entry means the shape has one click with no real sound
            // assigned, so nothing needs storing and the data is cleared.
            if (clsCompData.Count == 1 && clsCompData[0].m_strFile == "Sound effect not set")
            {
                ClearAnimationSoundData(slide.SlideID, ShapeID);
                return 2;
            }

            if (!fDataContain)
            {
                // The rebuilt list keeps the valid stored files and replaces the shape's data, so
                // a later check finds the data consistent.
                SaveAnimationSoundData(slide.SlideID, ShapeID, clsCompData);
            }

            if (fDataContain)
                return 0;
            return 2;
        }

        /// <summary>
        /// Checks playlist data for presentation
        /// </summary>
        public static bool CheckPresentationPlaylist()
        {
            string strPlayList = GetAudioDataForPresentation();

            if (strPlayList != "")
            {
                try
                {
                    AudioPlayList clsPlayList = new AudioPlayList();
                    // ReadPlayList throwing is treated as an invalid playlist. The stored
                    // reference is then dropped.
                    clsPlayList.ReadPlayList(strPlayList);
                }
                catch (Exception)
                {
                    ClearPresentationAudioData();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks playlist data for presentation slides
        /// </summary>
        public static bool CheckSlidesAudioData()
        {
            bool fDataCorrect = true;

            string strPreFix = "PPTAudioData"+"_Slide_";
            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;
            List<int> clsMarkedSlides = new List<int>();
            string strPropName;

            foreach (DocumentProperty clsProp in clsProps.Cast<DocumentProperty>().ToList())
            {
                if (clsProp.Name.Length > strPreFix.Length)
                {
                    strPropName = clsProp.Name.Substring(0, strPreFix.Length);

                    if (strPropName == strPreFix)
                    {
                        // The slide ID is taken from "PPTAudioData_Slide_<id>_...". A property is
                        // deleted when its ID doesn't parse, when FindBySlideID throws because the
                        // slide is gone, or when its playlist can't be read.
                        strPropName = clsProp.Name.Substring(strPreFix.Length, clsProp.Name.IndexOf('_',strPreFix.Length) - strPreFix.Length);
                        int nSlideID;
                        if (!int.TryParse(strPropName, out nSlideID))
                        {
                            fDataCorrect = false;
                            clsProp.Delete();
                        }
                        else
                        {
                            try
                            {
                                Globals.ThisAddIn.Application.ActivePresentation.Slides.FindBySlideID(nSlideID);
                            }
                            catch (Exception)
                            {
                                clsProp.Delete();
                                fDataCorrect = false;
                                continue;
                            }

                            string strPlayList = (string)clsProp.Value;
                            strPlayList = strPlayList.Replace(PPAudio.Properties.Resources.strPlayListsPath, Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Playlists");

                            try
                            {
                                AudioPlayList clsPlayList = new AudioPlayList();
                                clsPlayList.ReadPlayList(strPlayList);
                            }
                            catch (Exception)
                            {
                                clsProp.Delete();
                                fDataCorrect = false;
                            }
                        }
                    }
                }
            }

            return fDataCorrect;
        }

        /// <summary>
        /// Checks sound data for presentation slides
        /// </summary>
        public static bool CheckSlidesSoundData()
        {
            bool fDataCorrect = true;

            string strPreFix = "PPTSoundEffect"+"_Slide_";
            DocumentProperties clsProps = (DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;
            List<int> clsMarkedSlides = new List<int>();
            string strPropName;

            foreach (DocumentProperty clsProp in clsProps.Cast<DocumentProperty>().ToList())
            {
                if (clsProp.Name.Length > strPreFix.Length)
                {
                    strPropName = clsProp.Name.Substring(0, strPreFix.Length);

                    if (strPropName == strPreFix)
                    {
                        strPropName = clsProp.Name.Substring(strPreFix.Length, clsProp.Name.IndexOf('_', strPreFix.Length) - strPreFix.Length);
                        int nSlideID;
                        if (!int.TryParse(strPropName, out nSlideID))
                        {
                            fDataCorrect = false;
                            clsProp.Delete();
                        }
                        else
                        {
                            try
                            {
                                // Only the slide's existence is checked here. The validity of
                                // sound files is checked per slide by CheckSlideAnumationData.
                                Globals.ThisAddIn.Application.ActivePresentation.Slides.FindBySlideID(nSlideID);
                            }
                            catch (Exception)
                            {
                                clsProp.Delete();
                                fDataCorrect = false;
                            }
                        }
                    }
                }
            }
            return fDataCorrect;
        }

        /// <summary>
        /// Checks all presentation audio data
        /// </summary>
        public static bool CheckPresentationData()
        {
           // Every check runs even after one has failed, because each one also removes the bad
           // entries it finds. The result is false if anything was removed or found invalid.
           bool fDataCorrect = CheckPresentationPlaylist();

           if (!CheckSlidesAudioData())
               fDataCorrect = false;

           if (!CheckSlidesSoundData())
               fDataCorrect = false;

           foreach (Microsoft.Office.Interop.PowerPoint.Slide clsSlide in Globals.ThisAddIn.Application.ActivePresentation.Slides)
           {
               if (!CheckSlideAnumationData(clsSlide))
                   fDataCorrect = false;

           }

           return fDataCorrect;
        }
    }
}
