/*
 * Holds one playlist entry: the audio file info plus repeat, volume, fade, cross-fade and stereo
 * pan settings, all public fields that AudioPlayList writes and reads attribute by attribute.
 */
using System.Collections.Generic;

namespace PPPlayback
{
    /// <summary>
    /// Class to operate each Play List item
    /// </summary>
    class AudioPlayListItem
    {
        /// <summary>
        /// Stays null until the loader or a caller assigns a PPTAudioInfo; saving reads its
        /// location and file name.
        /// </summary>
        public PPTAudioInfo ai;              // Audio File
        public int RepeatCounter;       // Repeat counter
        public int Volume;              // Volume

        // Audio effects
        public bool FadeInEnabled;      
        public int FadeInDuration;      // msec.
        public int FadeInLevel;         // dB

        public bool FadeOutEnabled;     
        public int FadeOutDuration;     // msec.
        public int FadeOutLevel;        // dB

        public bool CrossFadeEnabled;

        // Streo effects
        public bool PanInEnabled;
        public int PanInDuration;           // msec.
        public string PanInDirection;

        public bool PanOutEnabled;
        public int PanOutDuration;          // msec.
        public string PanOutDirection;

        public bool PanWholeEnabled;
        public string PanWholeDirection;

        /// <summary>
        /// These defaults apply to new items and to Volume when an older file lacks it: play once
        /// at volume 100, all effects off, durations 10 except FadeOutDuration 0, and every
        /// direction "Right to Left".
        /// </summary>
        public AudioPlayListItem()
        {
            ai = null;
            RepeatCounter = 1;
            Volume = 100;
            FadeInEnabled = false;
            FadeInDuration = 10;
            FadeInLevel = 0;

            FadeOutEnabled = false;
            FadeOutDuration = 0;
            FadeOutLevel = 0;

            CrossFadeEnabled = false;

            PanInEnabled = false;
            PanInDuration = 10;
            PanInDirection = "Right to Left";

            PanOutEnabled = false;
            PanOutDuration = 10;
            PanOutDirection = "Right to Left";

            PanWholeEnabled = false;
            PanWholeDirection = "Right to Left";
        }            
    }
}
