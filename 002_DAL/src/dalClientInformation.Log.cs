using System.IO;

namespace DAL
{
    /// <summary>
    /// The import pieces' progress log and last error: each line is appended to the local log
    /// file in the download folder, as LogMsg does for the PAN verification.
    /// </summary>
    public partial class dalClientInformation
    {
        private string mcErrormessage;

        private void SaveToLocalLogFile(string vMsg)
        {
            using (StreamWriter sw = new StreamWriter(bllBase.getDownloadPath() + "Log.txt", true))
                sw.WriteLine(vMsg);
        }

        private void CreateLogFile(string vMsg)
        {
            SaveToLocalLogFile(vMsg);
        }
    }
}
