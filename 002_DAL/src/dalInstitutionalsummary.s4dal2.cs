using System.IO;

namespace DAL
{
    public partial class dalInstitutionalsummary
    {
        // The rate update's start and end times, one line a call, appended to the loaddeventlog
        // file under the download path, as WriteDBErrorLog does for its own file.
        private void loaddeventlog(string tcMessage)
        {
            using (StreamWriter log = new StreamWriter(bllBase.getDownloadPath() + "loaddeventlog", true))
            {
                log.WriteLine(tcMessage);
            }
        }
    }
}
