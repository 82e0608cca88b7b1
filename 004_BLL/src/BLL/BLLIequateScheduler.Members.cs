using System.IO;

namespace BLL
{
    /// <summary>
    /// The error log and the unzip step the scheduler's pieces call, which no piece declares:
    /// joined to Ldcommon.ldclasslibrary's error log and to SpanSplit's gzip reader.
    /// </summary>
    public partial class BLLIequateScheduler
    {
        private void WriteToErrorLog(string tcMessage, string tcStkTrace, string tcTitle, string tcFirmnumber, string tcClientcode)
        {
            new Ldcommon.ldclasslibrary().WriteToErrorLog(tcMessage, tcStkTrace, tcTitle, tcFirmnumber, tcClientcode);
        }

        private string GunZip(string tcFile)
        {
            return new SpanSplit().GunZip(new FileInfo(tcFile));
        }
    }
}
