/*
 * Lists dormant client accounts and saves a dormant marking from a file, sharing the connection
 * object opened in the constructor. The "Mark Dormant" path writes its result to XML and returns
 * the file name, which UpdateDormantAcc later resolves under the download folder and hands to the
 * save routine. Both methods pass the connection object to DBConnection.Kill in finally, so a
 * failure still reaches that call.
 */
using System;
using System.Data;
using System.IO;
using Model;

using dalvezo;
using genericfunctions;

namespace DAL
{
    public partial class DALDormantAcc
    {
        Model.modUser _CurrUserObj;
        Ldcommon.ldclasslibrary lcLdclass = null;


        private string lcErrorMessage = string.Empty;

        public DALDormantAcc(Model.modUser CurrUser)
        {
            CurrUserObj = CurrUser;
            lcLdclass = new Ldcommon.ldclasslibrary();
            string serverName = DBConnection.Initconnection(CurrUserObj, lcLdclass);
        }

        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        public DataTable getDormantaccountdetails(DateTime ldTranDate, int tnTotaldays,
            int tnIncludepreviousyear, string OptionType,out string tcDormantAccfile, bool tldormant)
        {

            DataTable lcTable = new DataTable();
            tcDormantAccfile = string.Empty;

            try
            {
                // Only the exact, case-sensitive text "Mark Dormant" takes this branch; any other
                // value, including null, runs the report branch.
                if (OptionType == "Mark Dormant")
                {
                    dalvezo.rel objrel = new dalvezo.rel();
                    lcTable = objrel.Clientmarkdormant(ldTranDate, lcLdclass, tnTotaldays, tldormant);
                    lcErrorMessage = lcLdclass.gcErrormessage;

                    // The out overload hands back the message to throw, so the exception carries
                    // whatever text ErrorHelper yields.
                    if (ErrorHelper.HasError(lcErrorMessage, out lcErrorMessage))
                        throw new Exception(lcErrorMessage);

                    tcDormantAccfile = bllBase.getFileName();

                    XmlFileWriter.DataTableToXml(lcTable, tcDormantAccfile, true);
                }
                else
                {
                    int lnlevel = 1;

                    string lcOptionHistoryparams = "Include Previous Year Activity :";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("MIS/Dormat Account/Client", lcOptionHistoryparams, 1543, "F");

                    var objGenericAcctClient = new genericfunctions.genfunction();
                    // Passes level 1 and the value 1 with an empty string for each of the three
                    // following flag and filter pairs, then the caller's day count and
                    // previous-year switch.
                    lcTable = objGenericAcctClient.getDormantaccountdetails(ldTranDate, lnlevel, lcLdclass, 1, "", 1, "", 1, "", tnTotaldays, tnIncludepreviousyear);
                    lcErrorMessage = lcLdclass.gcErrormessage;

                    if (ErrorHelper.HasError(lcErrorMessage, out lcErrorMessage))
                        throw new Exception(lcErrorMessage);
                }
            }
            finally
            {
                DBConnection.Kill(lcLdclass);
            }
            return lcTable;
        }

        public string UpdateDormantAcc(string tcDormantAccfile,bool tldormant)
        {
            string lcRetVal = string.Empty;

            try
            {
                string lcDownloadPath = bllBase.getDownloadPath();
                string lcFilePath = lcDownloadPath + tcDormantAccfile + ".xml";
                // Example: with download path C:\dl\ and name abc the file is C:\dl\abc.xml and
                // passes; a name of ..\abc resolves to C:\abc.xml, falls outside the folder and is
                // rejected, as is an empty or null name.
                if (string.IsNullOrEmpty(tcDormantAccfile) || !IsInsideFolder(lcDownloadPath, lcFilePath))
                    throw new Exception("Invalid file name");

                dalvezo.rel objrel = new dalvezo.rel();
                lcRetVal = objrel.Clientmarkdormantsave(lcFilePath, lcLdclass,tldormant);

                string lcErrorMessage = lcLdclass.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new Exception(lcErrorMessage);
            }
            finally
            {
                DBConnection.Kill(lcLdclass);
            }
            return lcRetVal;
        }

        /// <summary>
        /// Both paths are made absolute, which collapses . and .. segments, then the file path must
        /// begin with the base, ignoring case; an empty base stands for the current directory.
        /// </summary>
        private static bool IsInsideFolder(string tcBasePath, string tcFilePath)
        {
            string lcBase = string.IsNullOrEmpty(tcBasePath) ? "." + Path.DirectorySeparatorChar : tcBasePath;
            string lcBaseFull = Path.GetFullPath(lcBase);
            return Path.GetFullPath(tcFilePath).StartsWith(lcBaseFull, StringComparison.OrdinalIgnoreCase);
        }

    }
}
