/*
 * Imports a PowerPoint audio playlist by reading it and creating a new, uniquely named folder for
 * its music under the add-in's media Music folder. Each item is pointed at that folder, and the
 * audio referenced by the items' info files is imported into it. The playlist is then saved into
 * the destination folder. On any failure, the message goes to the error string and the new folder
 * is deleted. IsInsideFolder stops playlist names from escaping either parent folder.
 */
using System;
using System.IO;
using System.Collections.Generic;
using PPAudio.Properties;

namespace PPAudio
{
    ///<summary>
    /// PPT 2007 AddIn for PowerPoint 2007 Audio Music playlist importer class 
    ///</summary>
    class MusicPlaylistImporter
    {
        /// <summary>
        /// The class is used only through its static members.
        /// </summary>
        private MusicPlaylistImporter()
        {

        }

        /// <summary>
        /// Import a PowerPoint playlist
        /// </summary>
        /// <param name="file">PowerPoint playlist file</param>
        /// <param name="destination">Where to save a new PowerPoint playlist file</param>
        /// <param name="error">The error information if failed</param>
        /// <returns>Whether to import successfully</returns>
        internal static bool Import(string file, string destination, ref string error)
        {
            string strLocation = string.Empty;
            bool bSuccess = true;

            try
            {
                AudioPlayList oldPlayList = new AudioPlayList();

                //Read a PowerPoint playlist
                oldPlayList.ReadPlayList(file);

                //Create a folder
                string musicFolder = Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Music\\";
                string rootFolder = musicFolder + oldPlayList.strName + " playlist music";
                // The folder name comes from the playlist's own name, so a name containing ".." or
                // separators could resolve outside the Music folder; that is rejected before
                // anything is created.
                if (!IsInsideFolder(rootFolder, musicFolder))
                    throw new Exception("Invalid playlist name.");
                strLocation = rootFolder;
                int nSuffix = 1;

                // For example, if "Jazz playlist music" exists, "Jazz playlist music1" is tried,
                // then "Jazz playlist music2", until a free name is found.
                while (Directory.Exists(strLocation))
                {
                    strLocation = rootFolder + nSuffix.ToString();
                    nSuffix++;
                }

                Directory.CreateDirectory(strLocation);

                List<string> InfoLst = new List<string>();

                //Get pptml files
                foreach (AudioPlayListItem item in oldPlayList.AudioList)
                {
                    // The info file path is built from the item's old location before the next
                    // line overwrites it, so these two steps must stay in this order.
                    InfoLst.Add(item.ai.m_strLocation + "\\" + item.ai.m_strInfoFile);
                    item.ai.m_strLocation = strLocation;
                }
                
                ThImportAudioData data = new ThImportAudioData(strLocation, InfoLst.ToArray());
                //Import audio files
                PPTAudioInfo.ImportAudioInThread(data);
                // Import failure is read from the data object's flag and turned into an exception
                // so the cleanup below runs.
                if (!data.bSuccess)
                    throw new Exception("Import playlist files failed.");

                //Save the playlist file
                string playListFile = destination + "\\"
                    + oldPlayList.strName + "." + Resources.str123PPTPlaylistExt;
                // The same name is checked again against the destination folder.
                if (!IsInsideFolder(playListFile, destination + "\\"))
                    throw new Exception("Invalid playlist name.");
                oldPlayList.SavePlayList(playListFile);
            }
            catch (Exception ex)
            {
                bSuccess = false;
                error = string.Format("File: {0} Error:{1}",Path.GetFileNameWithoutExtension (file), ex.Message);

                //Clear the folder
                if (strLocation != string.Empty && Directory.Exists(strLocation))
                {
                    try
                    {
                        // Errors while deleting are ignored so the original error message is kept.
                        Directory.Delete(strLocation, true);
                    }
                    catch (Exception)
                    {
                    }

                }
            }

            return bSuccess;
        }

        private static bool IsInsideFolder(string path, string folder)
        {
            // The folder is made absolute with exactly one trailing separator, so "Music" cannot
            // match a sibling such as "Music2".
            string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            // The path must be strictly longer, so the folder itself is rejected; case is ignored.
            return fullPath.Length > fullFolder.Length && fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }



    }
}
