/*
 * Carries an import's destination folder and file list in, and its success flag, error text and
 * imported count out; it starts as failed with zero imported.
 */
namespace PPAudio
{
	internal class ThImportAudioData
	{
		public string strDestination;

		public string[] saFileNames;

		public bool bSuccess;

		public string ErrorMessage;

		public int nActualImported;

		public ThImportAudioData(string Destination, string[] FileNames)
		{
			this.strDestination = Destination;
			this.saFileNames = FileNames;
			this.bSuccess = false;
			this.ErrorMessage = "Error during importing files:";
			this.nActualImported = 0;
		}
	}
}
