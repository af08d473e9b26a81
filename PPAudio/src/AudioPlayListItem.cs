/*
 * Holds the playback settings of one playlist entry and the audio item it refers to. The
 * parameterless constructor leaves the audio reference null and uses fixed defaults, while the
 * constructor taking a PPTAudioInfo also caps each fade and pan duration by that audio's length.
 * Every effect starts disabled, with one repeat and volume 100.
 */
namespace PPAudio
{
    class AudioPlayListItem
    {
        // used to byte reference audio (AudioInfo) by inner item
        public int PlaylistID;
        // reference to audio file (AudioInfo)
        public PPTAudioInfo ai;

        public int RepeatCounter;
        public int Volume;
        public bool FadeInEnabled;
        public int FadeInDuration;
        public int FadeInLevel;
        public bool FadeOutEnabled;
        public int FadeOutDuration;
        public int FadeOutLevel;
        public bool CrossFadeEnabled;
        public bool PanInEnabled;
        public int PanInDuration;
        /// <summary>
        /// Directions are kept as display text, and every direction starts as "Right to Left".
        /// </summary>
        public string PanInDirection;
        public bool PanOutEnabled;
        public int PanOutDuration;
        public string PanOutDirection;
        public bool PanWholeEnabled;
        public string PanWholeDirection;

        /// <summary>
        /// With no audio to measure, the durations stay at 5 and are never capped.
        /// </summary>
        public AudioPlayListItem()
        {
            PlaylistID = 0;
            ai = null;
            RepeatCounter = 1;
            Volume = 100;
            FadeInEnabled = false;
            FadeInDuration = 5;
            FadeInLevel = 50;
            FadeOutEnabled = false;
            FadeOutDuration = 5;
            FadeOutLevel = 50;
            CrossFadeEnabled = false;
            PanInEnabled = false;
            PanInDuration = 5;
            PanInDirection = "Right to Left";
            PanOutEnabled = false;
            PanOutDuration = 5;
            PanOutDirection = "Right to Left";
            PanWholeEnabled = false;
            PanWholeDirection = "Right to Left";
        }// AudioPlayListItem

        /// <summary>
        /// AudioInfo must not be null, because its m_LengthInSeconds is read for every duration
        /// cap.
        /// </summary>
        public AudioPlayListItem(PPTAudioInfo AudioInfo)
        {
            PlaylistID = 0;
            ai = AudioInfo;
            RepeatCounter = 1;
            Volume = 100;
            FadeInEnabled = false;
            FadeInDuration = 5;
            // The cap is integer half the length: a 7 second track gives 7 / 2 = 3, so the fade-in
            // becomes 3.
            if (FadeInDuration > ai.m_LengthInSeconds / 2)
            {
                FadeInDuration = ai.m_LengthInSeconds / 2;
            }
            // A 1 second track gives 1 / 2 = 0, so this floor lifts the duration back to 1.
            if (FadeInDuration < 1)
            {
                FadeInDuration = 1;
            }
            FadeInLevel = 50;

            FadeOutEnabled = false;
            FadeOutDuration = 5;
            // Fade-out, pan-in and pan-out repeat the same cap-then-floor steps, so each duration
            // ends between 1 and 5.
            if (FadeOutDuration > ai.m_LengthInSeconds / 2) 
            {
                FadeOutDuration = ai.m_LengthInSeconds / 2;
            }
            if (FadeOutDuration < 1)
            {
                FadeOutDuration = 1;
            }
            FadeOutLevel = 50;

            CrossFadeEnabled = false;

            PanInEnabled = false;
            PanInDuration = 5;
            if (PanInDuration > ai.m_LengthInSeconds / 2)
            {
                PanInDuration = ai.m_LengthInSeconds / 2;
            }
            if (PanInDuration < 1)
            {
                PanInDuration = 1;
            }
            PanInDirection = "Right to Left";

            PanOutEnabled = false;
            PanOutDuration = 5;
            if (PanOutDuration > ai.m_LengthInSeconds / 2)
            {
                PanOutDuration = ai.m_LengthInSeconds / 2;
            }
            if (PanOutDuration < 1)
            {
                PanOutDuration = 1;
            }
            PanOutDirection = "Right to Left";

            PanWholeEnabled = false;
            PanWholeDirection = "Right to Left";
        }// AudioPlayListItem
    }
}
