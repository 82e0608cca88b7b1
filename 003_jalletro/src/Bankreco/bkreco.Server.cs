using System;
using System.Data;
using System.IO;
using Ldcommon;

namespace Bankreco
{
    public partial class bkreco
    {
        /// <summary>
        /// Copies a bank statement file to the database server's folder and runs on it the bank's
        /// import routine (tcScript, chosen by bank code and file type). The routine gives back the
        /// bank's template (its first table) and the statement's rows (its second), copied out of the
        /// procedure's result so the caller can put them in its own DataSet. False when the
        /// copy or the import failed, the reason then in gcErrormessage.
        /// </summary>
        private bool CopyFiletoServer(string tcLdbankcode, string tcFilename, string tcBankacctnumber, string tcScript,
            ldclasslibrary loLdcommon, out DataTable toTemplatedatatable, out DataTable toFlatfiledatatable, int tnFileformat,
            DateTime tdValuedate, string tcOrignalfilename, string tcOption, string tcIgnoreCMS)
        {
            toTemplatedatatable = new DataTable();
            toFlatfiledatatable = new DataTable();
            if (!loLdcommon.CopyFiletoServer(tcFilename))
                return false;
            DataSet loResult = loLdcommon.Ld_Procedure(tcScript, new string[0],
                "tcLdbankcode", tcLdbankcode, "tcFilename", Path.GetFileName(tcFilename),
                "tcBankacctnumber", tcBankacctnumber, "tnFileformat", tnFileformat, "tdValuedate", tdValuedate,
                "tcOrignalfilename", tcOrignalfilename, "tcOption", tcOption, "tcIgnoreCMS", tcIgnoreCMS);
            if (loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone)
                return false;
            toTemplatedatatable = ldclasslibrary.Ld_Table(loResult, 0).Copy();
            toFlatfiledatatable = ldclasslibrary.Ld_Table(loResult, 1).Copy();
            return true;
        }
    }
}
