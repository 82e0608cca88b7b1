using System;
using System.Data;
using System.IO;
using Model;

namespace DAL
{
    /// <summary>
    /// Data access of the transaction deletion screen, written as its siblings are: the client list
    /// comes from the demat library's client list, as dalAutoDematModification's does; the trades
    /// to delete and the deletion run the procedures under the member's own name through the
    /// session (Ld_Procedure) with the caller's values as parameters. The status is left in
    /// gcErrormessage; an error text is raised.
    /// </summary>
    public partial class dalTransactionDeletion
    {
        private modUser currUserObj;
        Ldcommon.ldclasslibrary oLdClassPitch = null;

        public dalTransactionDeletion(modUser vCurrUserObj)
        {
            oLdClassPitch = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string tcMessage = "";
            tcMessage = DBConnection.Initconnection(CurrUserObj, oLdClassPitch, tcMessage);
        }

        private modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }

        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcCashstring, string tcFostring, string tcBackend, string tcMainString = "")
        {
            Manualdemat.dematdetails ManDemat = new Manualdemat.dematdetails();
            DataTable clientlistdt = ManDemat.getClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcCashstring,
                        tcFostring, tcBackend, oLdClassPitch, tcMainString);
            string tcErrMsg = oLdClassPitch.gcErrormessage;
            if (ErrorHelper.HasError(tcErrMsg)) throw new Exception(tcErrMsg);
            return clientlistdt;
        }

        /// <summary>
        /// The trades of the cash or F&amp;O settlements in the filters, traded between the two
        /// dates, of the clients and scrips given, that can be deleted.
        /// </summary>
        public DataTable getClienttradesfordelete(int tnCashorfo, string tcCashsettlementfilter, string tcFosettlementfilter, string tcUsertype, DateTime tdStartdate, DateTime tdEnddate,
            string tcClientfilter, string tcScripfilter, string tcFilter, int tnInstitutionalmarker, string tcBackend, string tcTransactiontype,
            string tcExcashsettlementfilter, string tcExfosettlementfilter, string tcTradesource)
        {
            try
            {
                DataSet loResult = oLdClassPitch.Ld_Procedure("getClienttradesfordelete", new string[0], "tnCashorfo", tnCashorfo,
                    "tcCashsettlementfilter", tcCashsettlementfilter, "tcFosettlementfilter", tcFosettlementfilter, "tcUsertype", tcUsertype,
                    "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcClientfilter", tcClientfilter, "tcScripfilter", tcScripfilter,
                    "tcFilter", tcFilter, "tnInstitutionalmarker", tnInstitutionalmarker, "tcBackend", tcBackend, "tcTransactiontype", tcTransactiontype,
                    "tcExcashsettlementfilter", tcExcashsettlementfilter, "tcExfosettlementfilter", tcExfosettlementfilter, "tcTradesource", tcTradesource);
                string tcErrMsg = oLdClassPitch.gcErrormessage;
                if (ErrorHelper.HasError(tcErrMsg)) throw new Exception(tcErrMsg);
                return loResult.Tables.Count > 0 ? loResult.Tables[0] : new DataTable();
            }
            finally
            {
                DBConnection.Kill(oLdClassPitch);
            }
        }

        /// <summary>
        /// Deletes the trades of the file the screen wrote in the download folder and returns the
        /// session's status text; when there is no such file, the status says so.
        /// </summary>
        public string setClienttradesfordelete(string tcTradexmlfile)
        {
            try
            {
                string lcXmlfile = bllBase.getDownloadPath() + tcTradexmlfile;
                if (File.Exists(lcXmlfile))
                    oLdClassPitch.Ld_Procedure("setClienttradesfordelete", new string[0], "tcTradexmlfile", File.ReadAllText(lcXmlfile));
                else
                    oLdClassPitch.gcErrormessage = "File: '" + lcXmlfile + "' not found";
                return oLdClassPitch.gcErrormessage;
            }
            finally
            {
                DBConnection.Kill(oLdClassPitch);
            }
        }
    }
}
