/*
 * Carries a file-conversion job: its file list, path, direction flag, converted count and error
 * state; saFiles stays null until set.
 */
namespace PPAudio
{
    class ThConvertData
    {
        public string [] saFiles;
        public string strPath;
        public bool bToAudio;
        public bool bErrors;
        public string strErrorsDescription;
        public int nActConverted;

        public ThConvertData() {
            strPath = "";
            nActConverted = 0;
            bToAudio = false;
            bErrors = false;
            // The heading ends with a CRLF line break.
            strErrorsDescription = "Error during converting files:\r\n";
        }// ThConvertData
    }// ThConvertData
}
