using System;
using System.IO;

namespace fundssecuritiesflush
{
    public partial class fundssecurities
    {
        /// <summary>
        /// Copies the finance, stock and margin files of a flush to the database server's folder.
        /// True when at least one was there and all that were there were copied; false when none
        /// was written (no data) or a copy failed, the reason then in gcErrormessage.
        /// </summary>
        public bool CopyFiletoServer(DateTime tdVoucherdate, string tcFinfilename, string tcStkfilename, string tcMarFilename,
            Ldcommon.ldclasslibrary loLdcommon, DateTime tdTodaydate, int tnBatchnumber)
        {
            bool llCopied = false;
            foreach (string lcFile in new[] { tcFinfilename, tcStkfilename, tcMarFilename })
            {
                if (string.IsNullOrWhiteSpace(lcFile) || !File.Exists(lcFile))
                    continue;
                if (!loLdcommon.CopyFiletoServer(lcFile))
                    return false;
                llCopied = true;
            }
            return llCopied;
        }
    }
}
