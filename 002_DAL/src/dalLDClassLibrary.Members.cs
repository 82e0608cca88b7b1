/*
 * Runs the session's stored procedures through m_DALInitconnection.Ld_Procedure, passing an array
 * of output parameter names followed by alternating name and value arguments. ProcedureTable
 * returns a detached copy of the first table. ProcedureSet returns the whole DataSet, which
 * members unpack with ldclasslibrary's Ld_Table, Ld_Firstvalue and Ld_Output. Both helpers throw
 * the session's error text and always end the session in finally. Each member therefore makes one
 * procedure call per session and reads its results after the session has closed. Download, mail,
 * direct Oracle queries and certificate signing work outside this path.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;

namespace DAL
{
    /// <summary>
    /// The members of dalLDClassLibrary that DAL and BLL call and no piece holds, written as
    /// their siblings are: each runs on the session's connection, the procedures under the
    /// member's own name through Ld_Procedure with the caller's values as parameters, raises the
    /// session's error text, and closes the session when it ends.
    /// </summary>
    public partial class dalLDClassLibrary
    {
        /// <summary>
        /// Downloads tcFilename from the firm's file server to tcWritefilename (the download
        /// folder, under the same name, when none is given) and returns the transfer's message:
        /// "OK" when the file came, else the error. With tlKillSession the session is closed
        /// afterwards, as LD_DataTable's KillSession.
        /// </summary>
        public string DowenloadDataServer(string tcFilename, string tcWritefilename = "", bool tlKillSession = true)
        {
            try
            {
                // Without a target name, the file lands in the download folder under its own name.
                // Folder and name are joined by plain concatenation, so the folder must end with a
                // separator: D:\dl\ and a.csv give D:\dl\a.csv.
                string lcWritefilename = string.IsNullOrEmpty(tcWritefilename) ? bllBase.getDownloadPath() + tcFilename : tcWritefilename;
                // Source and path are passed empty, so the transfer is addressed by tcFilename
                // alone.
                ftpservertransfer.WebRequestput.Serverfiledownload("", tcFilename, "", lcWritefilename, m_DALInitconnection);
                // The text is returned without an ErrorHelper check, and no exception is raised
                // for a failed transfer; the caller compares the text itself.
                return m_DALInitconnection.gcErrormessage;
            }
            finally
            {
                // Passing false leaves the session open so the caller can make a further call on
                // it.
                if (tlKillSession)
                    DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Hands one mail (its addresses, subject, text, attachment, client, report code and
        /// category) to the database's mail procedure and returns the status it leaves, the send
        /// status the screens write against the client. With tlKillSession the session is closed
        /// afterwards.
        /// </summary>
        public string SendEmail(Model.EmailParameter ep, bool tlKillSession = true)
        {
            try
            {
                // The output array is empty, and parameter names and values alternate. The names
                // must match the procedure's parameters exactly. A null ep throws before the call,
                // and the finally block still ends the session when asked.
                m_DALInitconnection.Ld_Procedure("SendEmail", new string[0],
                    "tcToaddress", ep.ToAddress, "tcCcaddress", ep.CcAddress, "tcBccaddress", ep.BccAddress,
                    "tcSubject", ep.Subject, "tcMessage", ep.Message, "tcAttachmentpath", ep.AttachmentPath,
                    "tcClientcode", ep.ClientCode, "tcReportcode", ep.ReportCode, "tcCategory", ep.Category,
                    "tdTransactiondate", ep.TransactionDate);
                // The status is handed back unchecked, so a failed send does not raise an
                // exception here.
                return m_DALInitconnection.gcErrormessage;
            }
            finally
            {
                if (tlKillSession)
                    DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Records one file imported or exported (its date, type, name, exchange, operation, the
        /// records processed and saved and its size) and returns the status text.
        /// </summary>
        public string setFileimpexpstat(DateTime tdTransactiondate, string tcFiletype, string tcFilename, string tcExchangecode, string tcOperation, int tnValue, long tnProcessedcount, long tnSuccesscount, long tnFilesize, DateTime tdProcessdate)
        {
            try
            {
                // tnValue, the two counts and the size pass as given. The counts and size are
                // long, so values beyond the int range reach the procedure unchanged.
                m_DALInitconnection.Ld_Procedure("setFileimpexpstat", new string[0],
                    "tdTransactiondate", tdTransactiondate, "tcFiletype", tcFiletype, "tcFilename", tcFilename,
                    "tcExchangecode", tcExchangecode, "tcOperation", tcOperation, "tnValue", tnValue,
                    "tnProcessedcount", tnProcessedcount, "tnSuccesscount", tnSuccesscount,
                    "tnFilesize", tnFilesize, "tdProcessdate", tdProcessdate);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                // Unlike in the mail and download members, an error here is thrown; the caller
                // gets back only non-error text.
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return lcErrormessage;
            }
            finally
            {
                // The session is always ended here, because this member has no tlKillSession
                // switch.
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// The firm's CCL posting basis, NCCLPOSTING of its software behaviour (as the software
        /// behaviour screen keeps it); 0 when the firm has none.
        /// </summary>
        public int getCCLPosting()
        {
            try
            {
                // This query bypasses Ld_Procedure and uses the session's Oracle connection gcConn
                // directly. The using block disposes the command.
                using (OracleCommand loCmd = m_DALInitconnection.gcConn.CreateCommand())
                {
                    loCmd.CommandText = "Select NCCLPOSTING from MyFirmSoftwareBehaviour Where FirmNumber = :firm";
                    // BindByName makes the Oracle command match :firm by name rather than by
                    // position.
                    loCmd.BindByName = true;
                    // A null firm number is bound as empty text rather than left unset.
                    loCmd.Parameters.Add("firm", m_CurrUserObj.FirmNumber ?? "");
                    // ExecuteScalar gives the first column of the first row, or null when the firm
                    // has no row.
                    object loValue = loCmd.ExecuteScalar();
                    // No row and a NULL column both give 0. Otherwise the value is converted: a
                    // decimal 2 becomes 2, and a fraction is rounded by Convert.ToInt32, so 2.5
                    // becomes 2.
                    return loValue == null || loValue == DBNull.Value ? 0 : Convert.ToInt32(loValue);
                }
            }
            finally
            {
                // The session is ended even though no procedure ran.
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>The firm's behaviour settings (firm type, user, address, brokerage method, ...).</summary>
        public DataTable GetFirmbehaviour()
        {
            // Only the current user's firm number is passed, and the procedure's first result
            // table is returned as a detached copy.
            return ProcedureTable("GetFirmbehaviour", "tcFirmnumber", m_CurrUserObj.FirmNumber);
        }

        /// <summary>The client groups (GROUPDESC, ...) by the angle, code and conditions given.</summary>
        public DataTable getGroupDetails(int tnAngleselection, int tnDatasessionid, string tcOneandexpression, string tcCode, string tcItem1)
        {
            // The five arguments pass through unchanged, each under its own name.
            return ProcedureTable("getGroupDetails", "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcOneandexpression", tcOneandexpression, "tcCode", tcCode, "tcItem1", tcItem1);
        }

        /// <summary>
        /// The option history of a run over a client and a period: the option text records the
        /// client and the two dates beside the option's name; written as the nine-argument form.
        /// </summary>
        public int OptionHistory(string MainMenu, string MenuName, string ClientCode, string FromDate, string ToDate, int nAspUniqueid, string OperationType)
        {
            // The menu name, client code and the two dates are joined with colons: menu Ledger,
            // client C01 and dates X and Y give Ledger:C01:X:Y. The result goes on to the
            // four-argument overload together with the unique id and operation type.
            return OptionHistory(MainMenu, MenuName + ":" + ClientCode + ":" + FromDate + ":" + ToDate, nAspUniqueid, OperationType);
        }

        /// <summary>The option history of an action run under an option: the option and the action, under no menu number.</summary>
        public int OptionHistory(string MainMenu, string MenuName)
        {
            // Hands on to the three-argument overload with 0 as its third argument.
            return OptionHistory(MainMenu, MenuName, 0);
        }

        /// <summary>The receipt purpose codes.</summary>
        public DataTable getrecpurposecode()
        {
            // The firm number is the only filter passed.
            return ProcedureTable("getrecpurposecode", "tcFirmnumber", m_CurrUserObj.FirmNumber);
        }

        /// <summary>The service tax payable on the charges named, between the two dates.</summary>
        public DataTable getServicetaxPayable(DateTime tdFromdate, DateTime tdTodate, string tcScripcharges, string tcTrxcharge, string tcSebiFees, string tcMultiFirm, string tcFinancialyear)
        {
            // The charge names, the multi-firm flag and the financial year are passed as text for
            // the procedure to read; the two dates pass as DateTime values.
            return ProcedureTable("getServicetaxPayable", "tdFromdate", tdFromdate, "tdTodate", tdTodate,
                "tcScripcharges", tcScripcharges, "tcTrxcharge", tcTrxcharge, "tcSebiFees", tcSebiFees,
                "tcMultiFirm", tcMultiFirm, "tcFinancialyear", tcFinancialyear);
        }

        /// <summary>
        /// The accounts a financial statement prints (code, name, branch, segment ...) for the client
        /// filter, in the sort order given, between the two dates, by the angle, exchange and
        /// print options the screen passes.
        /// </summary>
        public DataTable getClientprintinformation(string tcClientFilter, int tnSortOrder, DateTime tdStartdate, DateTime tdEnddate, int tnOnlyclients, int tnAngleSelection,
            string tcMainstring, int tnParticularexchange, string tcExchangecode, int tnPrintacctwithouttran, int tnEconfirmFlag, int tnOnlyactiveclients)
        {
            // All twelve arguments pass by name, and the first result table comes back detached
            // through ProcedureTable.
            return ProcedureTable("getClientprintinformation", "tcClientFilter", tcClientFilter, "tnSortOrder", tnSortOrder, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnOnlyclients", tnOnlyclients, "tnAngleSelection", tnAngleSelection, "tcMainstring", tcMainstring,
                "tnParticularexchange", tnParticularexchange, "tcExchangecode", tcExchangecode, "tnPrintacctwithouttran", tnPrintacctwithouttran,
                "tnEconfirmFlag", tnEconfirmFlag, "tnOnlyactiveclients", tnOnlyactiveclients);
        }

        /// <summary>
        /// Signs tcSourcefile into a PKCS #7 signature file (.p7s) at tcDestinationfile, with the
        /// certificate of the user's or the machine's personal store whose subject holds
        /// tcCertificatesubject (with none given, the first that has its private key). The
        /// certificate is the host's: where the stores hold none, nothing is written and the reason
        /// is handed back in tcWarning. Returns whether the signature file was written.
        /// </summary>
        public bool CreateP7S(string tcSourcefile, string tcDestinationfile, out string tcWarning, string tcCertificatesubject = "")
        {
            // Cleared first so that a successful signing hands back empty text.
            tcWarning = string.Empty;
            System.Security.Cryptography.X509Certificates.X509Certificate2 loCertificate = null;
            // The user's store is searched before the machine's. Because the null check below
            // keeps the first match, a certificate in CurrentUser wins over one in LocalMachine.
            // Within a store, the first in enumeration order wins.
            foreach (var loLocation in new[] { System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser, System.Security.Cryptography.X509Certificates.StoreLocation.LocalMachine })
            {
                var loStore = new System.Security.Cryptography.X509Certificates.X509Store(System.Security.Cryptography.X509Certificates.StoreName.My, loLocation);
                try
                {
                    // Read-only access is enough to find a certificate and use its private key.
                    loStore.Open(System.Security.Cryptography.X509Certificates.OpenFlags.ReadOnly);
                    // A candidate qualifies when it has a private key and, if a subject was given,
                    // its Subject contains that text in any letter case; signer matches CN=Signer
                    // One.
                    foreach (var loCandidate in loStore.Certificates)
                        if (loCertificate == null && loCandidate.HasPrivateKey
                            && (string.IsNullOrEmpty(tcCertificatesubject) || loCandidate.Subject.IndexOf(tcCertificatesubject, StringComparison.OrdinalIgnoreCase) >= 0))
                            loCertificate = loCandidate;
                }
                catch (System.Security.Cryptography.CryptographicException)
                {
                }
                finally
                {
                    // A store that cannot be opened raises CryptographicException, which is
                    // swallowed so the other store is still tried. Close runs either way.
                    loStore.Close();
                }
            }
            // No qualifying certificate in either store, so nothing is read or written.
            if (loCertificate == null)
            {
                // The warning names the subject searched for; a blank subject leaves the name out
                // of the message.
                tcWarning = "No signing certificate " + tcCertificatesubject + " was found in the certificate stores.";
                return false;
            }
            // The whole source file is read into memory and wrapped as the content. This SignedCms
            // constructor produces an attached signature, so the .p7s carries the file's bytes
            // together with the signature. A missing source file throws here, because no error is
            // caught past the store loop.
            var loSigned = new System.Security.Cryptography.Pkcs.SignedCms(new System.Security.Cryptography.Pkcs.ContentInfo(System.IO.File.ReadAllBytes(tcSourcefile)));
            // Signing uses the certificate's private key; a key that cannot sign throws
            // CryptographicException to the caller.
            loSigned.ComputeSignature(new System.Security.Cryptography.Pkcs.CmsSigner(loCertificate));
            // Encode gives the DER form of the signed message, and an existing destination file is
            // overwritten.
            System.IO.File.WriteAllBytes(tcDestinationfile, loSigned.Encode());
            return true;
        }

        /// <summary>The clients' debit balances between the two dates, with their overdue days.</summary>
        public DataTable getDebitBalance(DateTime tdStartdate, DateTime tdEnddate)
        {
            // Only the two dates are passed; the first result table is returned.
            return ProcedureTable("getDebitBalance", "tdStartdate", tdStartdate, "tdEnddate", tdEnddate);
        }

        /// <summary>The sample file kept for a file type and internal format; null when there is none.</summary>
        public byte[] getSampleFiles(string cFileType, string cInternalFileFormat)
        {
            // The file's bytes are expected in the first column of the first row.
            DataTable loTable = ProcedureTable("getSampleFiles", "cFileType", cFileType, "cInternalFileFormat", cInternalFileFormat);
            // No row, or a NULL in that cell, gives null rather than an exception.
            if (loTable.Rows.Count == 0 || loTable.Rows[0][0] == DBNull.Value)
                return null;
            // A column of any other type makes this cast throw InvalidCastException.
            return (byte[])loTable.Rows[0][0];
        }

        /// <summary>
        /// Shared path for members that return one table. Names and values alternate in
        /// taParameters, and no output parameters are requested.
        /// </summary>
        private DataTable ProcedureTable(string tcProcedure, params object[] taParameters)
        {
            try
            {
                // new string[0] tells Ld_Procedure that there are no output parameters.
                DataSet loResult = m_DALInitconnection.Ld_Procedure(tcProcedure, new string[0], taParameters);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                // A flagged error is thrown before any table is returned.
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                // Copy detaches the first table from its DataSet, so the caller can add it to
                // another DataSet. A result with no table at all gives an empty one instead of an
                // exception.
                return loResult.Tables.Count > 0 ? loResult.Tables[0].Copy() : new DataTable();
            }
            finally
            {
                // Ends the session on success and on error, after the table has been copied.
                DBConnection.Kill(m_DALInitconnection);
            }
        }
    

        /// <summary>The option history's caller: the host name is the machine's own name.</summary>
        public static class OptionHistoryObj
        {
            /// <summary>
            /// Read on each access. It is the name of the machine running this code, not the
            /// caller's.
            /// </summary>
            public static string hostname
            {
                get { return Environment.MachineName; }
            }
        }
    

        /// <summary>
        /// The add, edit and delete rights of one screen: each role is the screen's role id
        /// followed by the action's id, checked as the three-role form checks them.
        /// </summary>
        public string[] RolesCheck(string tcScreenRole, string AddRole, string EditRole, string DeleteRole)
        {
            // The parts are concatenated without a separator: screen role 12 with add role 3 gives
            // 123. The three composed roles go to the three-argument overload.
            return RolesCheck(tcScreenRole + AddRole, tcScreenRole + EditRole, tcScreenRole + DeleteRole);
        }
    

        /// <summary>The add, edit and delete rights, the three roles given in that order.</summary>
        public string[] RolesCheck(string[] tcRoles)
        {
            // Elements 0, 1 and 2 are taken as add, edit and delete. A shorter array throws
            // IndexOutOfRangeException, and extra elements are ignored.
            return RolesCheck(tcRoles[0], tcRoles[1], tcRoles[2]);
        }

        // Members of dalLDClassLibrary that BLL calls and no piece holds, written as their siblings
        // are; the session is closed when each ends.
        /// <summary>
        /// Runs the caller's query on the database the connection string names (not the
        /// session's) and returns its rows.
        /// </summary>
        public DataTable getDataTable(string ConnString, string lcSqlstring)
        {
            try
            {
                DataTable loTable = new DataTable();
                // The adapter opens its own connection from ConnString for Fill and closes it
                // afterwards; the session's connection plays no part.
                using (OracleDataAdapter loAdapter = new OracleDataAdapter(lcSqlstring, ConnString))
                    loAdapter.Fill(loTable);
                // Returned after the using block has disposed the adapter; the filled table stays
                // usable.
                return loTable;
            }
            finally
            {
                // The session is ended even though the query ran on the separate connection.
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        // Members of dalLDClassLibrary that evviLorClassLibrary calls and no piece holds, written as
        // their siblings are: each runs the stored procedure named after it through the session, the
        // caller's values as its parameters. The first table it returns is the member's result (its
        // first value where the member returns a single value), the next ones fill the out tables in
        // their order, and out values come from the procedure's output parameters of the same name.
        public string BranchFilter()
        {
            // No parameters are passed. The member's result is the first value of the procedure's
            // first table.
            DataSet loResult = ProcedureSet("BranchFilter", new string[0]);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// The out tables are not sent to the procedure. The inputs go in signature order, and the
        /// four out tables are filled afterwards from result tables 1 to 4.
        /// </summary>
        public string Prideren_Stockfile(string tcFirmfilter, DateTime tdPoadate, string tcStockfile,
            string tcPoafile, string tcFilepath, int tnVarmargin, string tcVersioncontrol,
            out DataTable tblFilename, out DataTable tblErrorlog, int tnDeducttodayqty, int tnIpaddress,
            out DataTable tblStockdetails, int tnLoginFirm, int tnActiveclients, string tcFirstoperation,
            string tcBtstFile, string tcLedgerFile, string tcHoldingFile, string tcMutualfundfile,
            string tcNselSpotfile, int tnProductcontrol, out DataTable tblFinance,
            string tcHoldwithCollatfile, string tcIsinHoldfile, int tnEntireStockbenefit,
            int tnSeperatePoafile, string tcPoabenFile, bool tlPriderenfile, int tnIgnorePoabenefitflag,
            int tnIgnoresales, int tnIgnoreSebimtfmarginstock, int tnSeperateT1stock, string tcT1Filename,
            int tnNriclearstocks, string tcBsemutualfilename, int tnAboveage, int tnIgnoreofferforbuy,
            int tnIscollateral, int tnOnlydefaultproduct, int tnIgnorenriclients, int tnIgnoreprovider)
        {
            // Every input goes as a name and value pair under its own parameter name. Renaming a
            // C# parameter changes nothing, but changing a name string changes which procedure
            // parameter receives the value.
            DataSet loResult = ProcedureSet("Prideren_Stockfile", new string[0], "tcFirmfilter", tcFirmfilter,
                "tdPoadate", tdPoadate, "tcStockfile", tcStockfile, "tcPoafile", tcPoafile,
                "tcFilepath", tcFilepath, "tnVarmargin", tnVarmargin, "tcVersioncontrol", tcVersioncontrol,
                "tnDeducttodayqty", tnDeducttodayqty, "tnIpaddress", tnIpaddress, "tnLoginFirm", tnLoginFirm,
                "tnActiveclients", tnActiveclients, "tcFirstoperation", tcFirstoperation,
                "tcBtstFile", tcBtstFile, "tcLedgerFile", tcLedgerFile, "tcHoldingFile", tcHoldingFile,
                "tcMutualfundfile", tcMutualfundfile, "tcNselSpotfile", tcNselSpotfile,
                "tnProductcontrol", tnProductcontrol, "tcHoldwithCollatfile", tcHoldwithCollatfile,
                "tcIsinHoldfile", tcIsinHoldfile, "tnEntireStockbenefit", tnEntireStockbenefit,
                "tnSeperatePoafile", tnSeperatePoafile, "tcPoabenFile", tcPoabenFile,
                "tlPriderenfile", tlPriderenfile, "tnIgnorePoabenefitflag", tnIgnorePoabenefitflag,
                "tnIgnoresales", tnIgnoresales, "tnIgnoreSebimtfmarginstock", tnIgnoreSebimtfmarginstock,
                "tnSeperateT1stock", tnSeperateT1stock, "tcT1Filename", tcT1Filename,
                "tnNriclearstocks", tnNriclearstocks, "tcBsemutualfilename", tcBsemutualfilename,
                "tnAboveage", tnAboveage, "tnIgnoreofferforbuy", tnIgnoreofferforbuy,
                "tnIscollateral", tnIscollateral, "tnOnlydefaultproduct", tnOnlydefaultproduct,
                "tnIgnorenriclients", tnIgnorenriclients, "tnIgnoreprovider", tnIgnoreprovider);
            // The positions are fixed: file names at 1, error log at 2, stock details at 3 and
            // finance at 4. A procedure that adds or drops a result set before these shifts every
            // table after it.
            tblFilename = ldclasslibrary.Ld_Table(loResult, 1);
            tblErrorlog = ldclasslibrary.Ld_Table(loResult, 2);
            tblStockdetails = ldclasslibrary.Ld_Table(loResult, 3);
            tblFinance = ldclasslibrary.Ld_Table(loResult, 4);
            // Table 0 carries the status text returned to the caller.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Same shape as the other stock-file members, but with three out tables and no finance
        /// table.
        /// </summary>
        public string Stockfile(string tcDatacriteria, string tcFirmfilter, DateTime tdPoadate,
            string tcStockfile, string tcPoafile, string tcFilepath, string tcExportdatafor,
            int tnPoaSeperateFile, int tnTodelben, int tnIgnoresales, int tnVarmargin,
            double tnCreditforsalehaircut, string tcVersioncontrol, int tnBranchsort, int tnEntirestock,
            out DataTable tblFilename, out DataTable tblErrorlog, int tnExternalpoa, int tnDeducttodayqty,
            int tnStocklogic, int tnCfshaircut, int tnIpaddress, out DataTable tblStockdetails,
            int tnLoginFirm, int tnSoftwareprovider, int tnActiveclients, int tnNricfs, int tnHasindicator,
            int tnNriclearstocks, int tnIgnorePoabenefitflag, int tnIgnoreprovider, int tnPersonalhaircut,
            int tnIncludemarginstock, int tnIscollateral, int tnCostaverageprice,
            int tnIgnoreSebimtfmarginstock, int tnStockbifurcation, string tcOssalesfile,
            int tnGlobalaverageprice, int tnPortfolioprice, int tnPoabankseperatefile,
            double tnPoabankhaircut, int tnClearstocksfornonpoa, int tnAboveage, int tnVaratcfhaircut,
            int tnPledgeinvocation, string tcExchangeoperation, DateTime tdTransactiondate,
            int tnIgnoreofferforbuy, DateTime tdTranminusdate, int tnPledgenosell, int tnIncludenonpoa,
            int tnIgnorecusastocks, double tnSarsforsalehaircut, DateTime tdEndTransactiondate,
            int tnIncludenonpoafreestocks, int tnIgnoreSebimtf, int tnProductbreakup, int tnGlobalnetaverage,
            int tnOnlybencusaccount, int Tplus5stockenabled, int tnFastmethod, int tnOptType,
            string tcPriderenversioncontrol, string tcBrilarixversioncontrol, int tnIgnoreCashapprovedscrip,
            int tnFreePoaseperatefile, string tcGreekversioncontrol, string tcExchangecode,
            double tnCuspaCfshaircut, string tcItmsversioncontrol, string tcHawkeyeversioncontrol,
            int tnCcCollateralbenefit, double tnCcAdditionalhaircut, int tnIncrementalfile,
            string tcCumballaVersion, int tn100Percenthaircut, int tnCollateralaspledge,
            int tnSeperatenonpoafile, int tnCostMarketaverage, string tcSymphonyversioncontrol,
            int tnExportposition)
        {
            // Dates, doubles and ints pass as boxed values. The haircuts stay double, so a
            // fractional percentage such as 12.5 reaches the procedure unrounded.
            DataSet loResult = ProcedureSet("Stockfile", new string[0], "tcDatacriteria", tcDatacriteria,
                "tcFirmfilter", tcFirmfilter, "tdPoadate", tdPoadate, "tcStockfile", tcStockfile,
                "tcPoafile", tcPoafile, "tcFilepath", tcFilepath, "tcExportdatafor", tcExportdatafor,
                "tnPoaSeperateFile", tnPoaSeperateFile, "tnTodelben", tnTodelben,
                "tnIgnoresales", tnIgnoresales, "tnVarmargin", tnVarmargin,
                "tnCreditforsalehaircut", tnCreditforsalehaircut, "tcVersioncontrol", tcVersioncontrol,
                "tnBranchsort", tnBranchsort, "tnEntirestock", tnEntirestock, "tnExternalpoa", tnExternalpoa,
                "tnDeducttodayqty", tnDeducttodayqty, "tnStocklogic", tnStocklogic,
                "tnCfshaircut", tnCfshaircut, "tnIpaddress", tnIpaddress, "tnLoginFirm", tnLoginFirm,
                "tnSoftwareprovider", tnSoftwareprovider, "tnActiveclients", tnActiveclients,
                "tnNricfs", tnNricfs, "tnHasindicator", tnHasindicator, "tnNriclearstocks", tnNriclearstocks,
                "tnIgnorePoabenefitflag", tnIgnorePoabenefitflag, "tnIgnoreprovider", tnIgnoreprovider,
                "tnPersonalhaircut", tnPersonalhaircut, "tnIncludemarginstock", tnIncludemarginstock,
                "tnIscollateral", tnIscollateral, "tnCostaverageprice", tnCostaverageprice,
                "tnIgnoreSebimtfmarginstock", tnIgnoreSebimtfmarginstock,
                "tnStockbifurcation", tnStockbifurcation, "tcOssalesfile", tcOssalesfile,
                "tnGlobalaverageprice", tnGlobalaverageprice, "tnPortfolioprice", tnPortfolioprice,
                "tnPoabankseperatefile", tnPoabankseperatefile, "tnPoabankhaircut", tnPoabankhaircut,
                "tnClearstocksfornonpoa", tnClearstocksfornonpoa, "tnAboveage", tnAboveage,
                "tnVaratcfhaircut", tnVaratcfhaircut, "tnPledgeinvocation", tnPledgeinvocation,
                "tcExchangeoperation", tcExchangeoperation, "tdTransactiondate", tdTransactiondate,
                "tnIgnoreofferforbuy", tnIgnoreofferforbuy, "tdTranminusdate", tdTranminusdate,
                "tnPledgenosell", tnPledgenosell, "tnIncludenonpoa", tnIncludenonpoa,
                "tnIgnorecusastocks", tnIgnorecusastocks, "tnSarsforsalehaircut", tnSarsforsalehaircut,
                "tdEndTransactiondate", tdEndTransactiondate,
                "tnIncludenonpoafreestocks", tnIncludenonpoafreestocks, "tnIgnoreSebimtf", tnIgnoreSebimtf,
                "tnProductbreakup", tnProductbreakup, "tnGlobalnetaverage", tnGlobalnetaverage,
                "tnOnlybencusaccount", tnOnlybencusaccount, "Tplus5stockenabled", Tplus5stockenabled,
                "tnFastmethod", tnFastmethod, "tnOptType", tnOptType,
                "tcPriderenversioncontrol", tcPriderenversioncontrol,
                "tcBrilarixversioncontrol", tcBrilarixversioncontrol,
                "tnIgnoreCashapprovedscrip", tnIgnoreCashapprovedscrip,
                "tnFreePoaseperatefile", tnFreePoaseperatefile, "tcGreekversioncontrol", tcGreekversioncontrol,
                "tcExchangecode", tcExchangecode, "tnCuspaCfshaircut", tnCuspaCfshaircut,
                "tcItmsversioncontrol", tcItmsversioncontrol,
                "tcHawkeyeversioncontrol", tcHawkeyeversioncontrol,
                "tnCcCollateralbenefit", tnCcCollateralbenefit, "tnCcAdditionalhaircut", tnCcAdditionalhaircut,
                "tnIncrementalfile", tnIncrementalfile, "tcCumballaVersion", tcCumballaVersion,
                "tn100Percenthaircut", tn100Percenthaircut, "tnCollateralaspledge", tnCollateralaspledge,
                "tnSeperatenonpoafile", tnSeperatenonpoafile, "tnCostMarketaverage", tnCostMarketaverage,
                "tcSymphonyversioncontrol", tcSymphonyversioncontrol, "tnExportposition", tnExportposition);
            // Result tables 1 to 3 fill the file names, error log and stock details; any fourth
            // table is left unread.
            tblFilename = ldclasslibrary.Ld_Table(loResult, 1);
            tblErrorlog = ldclasslibrary.Ld_Table(loResult, 2);
            tblStockdetails = ldclasslibrary.Ld_Table(loResult, 3);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Stock-file member whose first two out tables are named tcStockOutput and loDataTable.
        /// Whatever their prefixes, both are tables filled from the result set, not text.
        /// </summary>
        public string Melnorio_Stockfile(string tcFirmFilter, DateTime tdPOAdate, string tcFilepath,
            int tnVarmargin, string tcVersioncontrol, out DataTable tcStockOutput, out DataTable loDataTable,
            int tnDeducttodayqty, int tnIpaddress, out DataTable tblStockdetails, int tnLoginFirm,
            int tnActiveclients, string tcFirstoperation, int tnProductcontrol, out DataTable tblFinance,
            string tcIsinHoldfile, int tnEntirestock, int tnSoftwareprovider, DateTime tdTransactiondate,
            string tcTodayfile, int tnIgnoreSebimtf, string tcPledgestockfile, int tnGlobalaverageprice,
            int tnPortfolioprice, int tnCostaverageprice, int tnIgnoreprovider, int tnDeliveryAveragePrice,
            int tnProductbreakup, int tnGlobalnetaverage, int tnIncludenonpoa, int tnSegmentwise,
            int tnUsecommonscripmaster, int tnProductwisefile, int tnIncrementalfile,
            DateTime tdIncrementaldate, DateTime tdEndTransactiondate, int tnIgnoreSuffix, int tnFastmethod,
            int tnCollateralaspledge, int tnMtfSeperatecollateral)
        {
            // tdIncrementaldate and tdEndTransactiondate pass as DateTime values, and the flags
            // pass as ints.
            DataSet loResult = ProcedureSet("Melnorio_Stockfile", new string[0], "tcFirmFilter", tcFirmFilter,
                "tdPOAdate", tdPOAdate, "tcFilepath", tcFilepath, "tnVarmargin", tnVarmargin,
                "tcVersioncontrol", tcVersioncontrol, "tnDeducttodayqty", tnDeducttodayqty,
                "tnIpaddress", tnIpaddress, "tnLoginFirm", tnLoginFirm, "tnActiveclients", tnActiveclients,
                "tcFirstoperation", tcFirstoperation, "tnProductcontrol", tnProductcontrol,
                "tcIsinHoldfile", tcIsinHoldfile, "tnEntirestock", tnEntirestock,
                "tnSoftwareprovider", tnSoftwareprovider, "tdTransactiondate", tdTransactiondate,
                "tcTodayfile", tcTodayfile, "tnIgnoreSebimtf", tnIgnoreSebimtf,
                "tcPledgestockfile", tcPledgestockfile, "tnGlobalaverageprice", tnGlobalaverageprice,
                "tnPortfolioprice", tnPortfolioprice, "tnCostaverageprice", tnCostaverageprice,
                "tnIgnoreprovider", tnIgnoreprovider, "tnDeliveryAveragePrice", tnDeliveryAveragePrice,
                "tnProductbreakup", tnProductbreakup, "tnGlobalnetaverage", tnGlobalnetaverage,
                "tnIncludenonpoa", tnIncludenonpoa, "tnSegmentwise", tnSegmentwise,
                "tnUsecommonscripmaster", tnUsecommonscripmaster, "tnProductwisefile", tnProductwisefile,
                "tnIncrementalfile", tnIncrementalfile, "tdIncrementaldate", tdIncrementaldate,
                "tdEndTransactiondate", tdEndTransactiondate, "tnIgnoreSuffix", tnIgnoreSuffix,
                "tnFastmethod", tnFastmethod, "tnCollateralaspledge", tnCollateralaspledge,
                "tnMtfSeperatecollateral", tnMtfSeperatecollateral);
            // Tables 1 to 4 fill tcStockOutput, loDataTable, tblStockdetails and tblFinance, in
            // that order.
            tcStockOutput = ldclasslibrary.Ld_Table(loResult, 1);
            loDataTable = ldclasslibrary.Ld_Table(loResult, 2);
            tblStockdetails = ldclasslibrary.Ld_Table(loResult, 3);
            tblFinance = ldclasslibrary.Ld_Table(loResult, 4);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Same unpacking as the previous member. Its own inputs include start and end transaction
        /// dates and a pledge invocation flag.
        /// </summary>
        public string Boltonweb_Stockfile(string tcFirmFilter, DateTime tdPOAdate, string tcFilepath,
            int tnVarmargin, string tcVersioncontrol, out DataTable tcStockOutput, out DataTable loDataTable,
            int tnDeducttodayqty, int tnIpaddress, out DataTable tblStockdetails, int tnLoginFirm,
            int tnActiveclients, string tcFirstoperation, int tnProductcontrol, out DataTable tblFinance,
            string tcIsinHoldfile, int tnEntirestock, int tnIgnoreprovider, DateTime tdStarttransactiondate,
            DateTime tdEndtransactiondate, int tnPledgeinvocation, int tnUsecommonscripmaster)
        {
            DataSet loResult = ProcedureSet("Boltonweb_Stockfile", new string[0], "tcFirmFilter", tcFirmFilter,
                "tdPOAdate", tdPOAdate, "tcFilepath", tcFilepath, "tnVarmargin", tnVarmargin,
                "tcVersioncontrol", tcVersioncontrol, "tnDeducttodayqty", tnDeducttodayqty,
                "tnIpaddress", tnIpaddress, "tnLoginFirm", tnLoginFirm, "tnActiveclients", tnActiveclients,
                "tcFirstoperation", tcFirstoperation, "tnProductcontrol", tnProductcontrol,
                "tcIsinHoldfile", tcIsinHoldfile, "tnEntirestock", tnEntirestock,
                "tnIgnoreprovider", tnIgnoreprovider, "tdStarttransactiondate", tdStarttransactiondate,
                "tdEndtransactiondate", tdEndtransactiondate, "tnPledgeinvocation", tnPledgeinvocation,
                "tnUsecommonscripmaster", tnUsecommonscripmaster);
            // Tables 1 to 4 again map in the order the out parameters are declared.
            tcStockOutput = ldclasslibrary.Ld_Table(loResult, 1);
            loDataTable = ldclasslibrary.Ld_Table(loResult, 2);
            tblStockdetails = ldclasslibrary.Ld_Table(loResult, 3);
            tblFinance = ldclasslibrary.Ld_Table(loResult, 4);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Returns its seven generic file names through output parameters rather than result
        /// tables.
        /// </summary>
        public string getClientHolding(DateTime tdPOAdate, string tcExportdatafor, int tnTodelben,
            int tnIgnoresales, int tnVarmargin, string tcVersioncontrol, int tnEntirestock,
            string tcExchOperation, string tcBookType, int tnCfshaircut, int tnProductcontrol,
            string tcGroupcode, string tcExchangeCode, string tcSelectedFirms, int tnIgnoreFirm,
            bool tlMarginacrosscompanies, bool tlPoastockacrosscompanies, bool tlIgnoreprodr,
            out string lcFirstGenericFile, out string lcSecondGenericFile, out string lcThirdGenericFile,
            out string lcFourthGenericFile, out string lcFifthGenericFile, out string lcSixthGenericFile,
            out string lcSeventhGenericFile, int tnProvider)
        {
            // The second argument names the seven output parameters. Each one also appears in the
            // pair list with a null value, holding its place among the inputs. The names must be
            // spelled the same in both places for Ld_Output to find them.
            DataSet loResult = ProcedureSet("getClientHolding", new string[] { "lcFirstGenericFile",
                    "lcSecondGenericFile", "lcThirdGenericFile", "lcFourthGenericFile",
                    "lcFifthGenericFile", "lcSixthGenericFile", "lcSeventhGenericFile" },
                "tdPOAdate", tdPOAdate, "tcExportdatafor", tcExportdatafor, "tnTodelben", tnTodelben,
                "tnIgnoresales", tnIgnoresales, "tnVarmargin", tnVarmargin,
                "tcVersioncontrol", tcVersioncontrol, "tnEntirestock", tnEntirestock,
                "tcExchOperation", tcExchOperation, "tcBookType", tcBookType, "tnCfshaircut", tnCfshaircut,
                "tnProductcontrol", tnProductcontrol, "tcGroupcode", tcGroupcode,
                "tcExchangeCode", tcExchangeCode, "tcSelectedFirms", tcSelectedFirms,
                "tnIgnoreFirm", tnIgnoreFirm, "tlMarginacrosscompanies", tlMarginacrosscompanies,
                "tlPoastockacrosscompanies", tlPoastockacrosscompanies, "tlIgnoreprodr", tlIgnoreprodr,
                "lcFirstGenericFile", null, "lcSecondGenericFile", null, "lcThirdGenericFile", null,
                "lcFourthGenericFile", null, "lcFifthGenericFile", null, "lcSixthGenericFile", null,
                "lcSeventhGenericFile", null, "tnProvider", tnProvider);
            // Each out string is read back by name from the output parameter of the same name.
            lcFirstGenericFile = ldclasslibrary.Ld_Output<string>(loResult, "lcFirstGenericFile");
            lcSecondGenericFile = ldclasslibrary.Ld_Output<string>(loResult, "lcSecondGenericFile");
            lcThirdGenericFile = ldclasslibrary.Ld_Output<string>(loResult, "lcThirdGenericFile");
            lcFourthGenericFile = ldclasslibrary.Ld_Output<string>(loResult, "lcFourthGenericFile");
            lcFifthGenericFile = ldclasslibrary.Ld_Output<string>(loResult, "lcFifthGenericFile");
            lcSixthGenericFile = ldclasslibrary.Ld_Output<string>(loResult, "lcSixthGenericFile");
            lcSeventhGenericFile = ldclasslibrary.Ld_Output<string>(loResult, "lcSeventhGenericFile");
            // The return value still comes from the first result table.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Stock-file member with tcNonIsinHoldfile and tnCostaverageprice among its inputs. Its
        /// four out tables are filled the same way as in the other stock-file members.
        /// </summary>
        public string Intellect_Stockfile(string tcFirmFilter, DateTime tdPOAdate, string tcFilepath,
            int tnVarmargin, string tcVersioncontrol, out DataTable tcStockOutput, out DataTable loDataTable,
            int tnDeducttodayqty, int tnIpaddress, out DataTable tblStockdetails, int tnLoginFirm,
            int tnActiveclients, string tcFirstoperation, int tnProductcontrol, out DataTable tblFinance,
            string tcIsinHoldfile, int tnEntirestock, int tnCostaverageprice, string tcNonIsinHoldfile,
            int tnIgnoreProvider)
        {
            DataSet loResult = ProcedureSet("Intellect_Stockfile", new string[0], "tcFirmFilter", tcFirmFilter,
                "tdPOAdate", tdPOAdate, "tcFilepath", tcFilepath, "tnVarmargin", tnVarmargin,
                "tcVersioncontrol", tcVersioncontrol, "tnDeducttodayqty", tnDeducttodayqty,
                "tnIpaddress", tnIpaddress, "tnLoginFirm", tnLoginFirm, "tnActiveclients", tnActiveclients,
                "tcFirstoperation", tcFirstoperation, "tnProductcontrol", tnProductcontrol,
                "tcIsinHoldfile", tcIsinHoldfile, "tnEntirestock", tnEntirestock,
                "tnCostaverageprice", tnCostaverageprice, "tcNonIsinHoldfile", tcNonIsinHoldfile,
                "tnIgnoreProvider", tnIgnoreProvider);
            // Tables 1 to 4, in declared out-parameter order.
            tcStockOutput = ldclasslibrary.Ld_Table(loResult, 1);
            loDataTable = ldclasslibrary.Ld_Table(loResult, 2);
            tblStockdetails = ldclasslibrary.Ld_Table(loResult, 3);
            tblFinance = ldclasslibrary.Ld_Table(loResult, 4);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Payment request rows. The parameter name tdThirdddate is sent spelled exactly as it
        /// stands, so the procedure has to accept that spelling.
        /// </summary>
        public DataTable Paymentrequest(string tcFirmselection, string tcCodeSelection, DateTime tdFirstdate,
            DateTime tdSeconddate, DateTime tdThirdddate, string tcPaycategory, string tcProducts,
            int tnEntirebranch, string tcBranch, string tcNbfcclient, int tnIntraday, int tnIncludemargin,
            int tnIgnoreSubBroker, int tnClearbalance)
        {
            return ProcedureTable("Paymentrequest", "tcFirmselection", tcFirmselection,
                "tcCodeSelection", tcCodeSelection, "tdFirstdate", tdFirstdate, "tdSeconddate", tdSeconddate,
                "tdThirdddate", tdThirdddate, "tcPaycategory", tcPaycategory, "tcProducts", tcProducts,
                "tnEntirebranch", tnEntirebranch, "tcBranch", tcBranch, "tcNbfcclient", tcNbfcclient,
                "tnIntraday", tnIntraday, "tnIncludemargin", tnIncludemargin,
                "tnIgnoreSubBroker", tnIgnoreSubBroker, "tnClearbalance", tnClearbalance);
        }

        /// <summary>
        /// Brokerage rows for the firm, branch and product filters between the two dates.
        /// OptionType and the file path pass as text.
        /// </summary>
        public DataTable getBrokerageonlineoffline(string tcFirmfilter, DateTime tdStartdate,
            DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, string OptionType,
            string tcFilepath)
        {
            return ProcedureTable("getBrokerageonlineoffline", "tcFirmfilter", tcFirmfilter,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcBranchFilter", tcBranchFilter,
                "tcProductFilter", tcProductFilter, "OptionType", OptionType, "tcFilepath", tcFilepath);
        }

        /// <summary>
        /// Audit rows by branch, between the two dates and for the operator given.
        /// </summary>
        public DataTable AuditBranch(DateTime tdStartdate, DateTime tdEnddate, int tnSelectioncriteria,
            string tcOperator)
        {
            return ProcedureTable("AuditBranch", "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnSelectioncriteria", tnSelectioncriteria, "tcOperator", tcOperator);
        }

        /// <summary>
        /// Inactive clients. tnEntiredate and tnEntirebranch are int flags passed alongside the
        /// dates and the branch code.
        /// </summary>
        public DataTable Clientinactive(int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate,
            int tnEntirebranch, string tcBranchcode, DateTime tdTodaydate, int tnAcrosssegment)
        {
            return ProcedureTable("Clientinactive", "tnEntiredate", tnEntiredate, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnEntirebranch", tnEntirebranch, "tcBranchcode", tcBranchcode,
                "tdTodaydate", tdTodaydate, "tnAcrosssegment", tnAcrosssegment);
        }

        /// <summary>
        /// Trading statistics between the two dates. The session id, backend and main string are
        /// passed as given.
        /// </summary>
        public DataTable TradingStatistics(DateTime tdStartdate, DateTime tdEnddate, int tnDatasessionid,
            string tcBackend, string tcMainstring, int tnAcrosssegment)
        {
            return ProcedureTable("TradingStatistics", "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend, "tcMainstring", tcMainstring,
                "tnAcrosssegment", tnAcrosssegment);
        }

        /// <summary>
        /// Returns its rows as table 0, plus text in the output parameter tcSebiageingdate.
        /// </summary>
        public DataTable Debtcredageing(int tnDatasessionid, DateTime tdTransactiondate,
            string tcDatacriteria, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, string tcDbfalias,
            int tnAngleselection, double tnAmount, string tcBackend, int tnIgnorefirmnumber,
            string tcMainstring, string tcSubstring, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6,
            int tnTotaldays7, int tnTotaldays8, int tnTotaldays9, int tnTotaldays10, int tnTotaldays11,
            int tnTotaldays12, int tnAgeingasperld, string tcFirmfilter, out string tcSebiageingdate,
            int tnIncludepreviousyear)
        {
            // tcSebiageingdate is named as an output and given a null placeholder in the pair list
            // at its position among the inputs.
            DataSet loResult = ProcedureSet("Debtcredageing", new string[] { "tcSebiageingdate" },
                "tnDatasessionid", tnDatasessionid, "tdTransactiondate", tdTransactiondate,
                "tcDatacriteria", tcDatacriteria, "tnTotaldays1", tnTotaldays1, "tnTotaldays2", tnTotaldays2,
                "tnTotaldays3", tnTotaldays3, "tcDbfalias", tcDbfalias, "tnAngleselection", tnAngleselection,
                "tnAmount", tnAmount, "tcBackend", tcBackend, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tnTotaldays4", tnTotaldays4,
                "tnTotaldays5", tnTotaldays5, "tnTotaldays6", tnTotaldays6, "tnTotaldays7", tnTotaldays7,
                "tnTotaldays8", tnTotaldays8, "tnTotaldays9", tnTotaldays9, "tnTotaldays10", tnTotaldays10,
                "tnTotaldays11", tnTotaldays11, "tnTotaldays12", tnTotaldays12,
                "tnAgeingasperld", tnAgeingasperld, "tcFirmfilter", tcFirmfilter, "tcSebiageingdate", null,
                "tnIncludepreviousyear", tnIncludepreviousyear);
            // The output is read back as text by name.
            tcSebiageingdate = ldclasslibrary.Ld_Output<string>(loResult, "tcSebiageingdate");
            // The rows come from table 0 here, unlike the stock-file members, which return a first
            // value.
            return ldclasslibrary.Ld_Table(loResult, 0);
        }

        /// <summary>
        /// Ageing rows across years, with six output strings: tcCashpayindate, tcFopayindate,
        /// tcSebiageingdate and their three Malphodo forms.
        /// </summary>
        public DataTable Ageingacrossyear(int tnDatasessionid, DateTime tdTransactiondate,
            string tcDatacriteria, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, string tcDbfalias,
            int tnAngleselection, double tnAmount, string tcBackend, int tnIgnorefirmnumber,
            string tcMainstring, string tcSubstring, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6,
            DateTime tdMarketdate, DateTime tdPoadate, string tcFirmfilter, int tnTotaldays7,
            int tnTotaldays8, int tnTotaldays9, int tnTotaldays10, int tnTotaldays11, int tnTotaldays12,
            int tnIncludepreviousyear, int tnIgnorebounced, int tnSebiAgeing, int tnExcludeInstitution,
            int tnonlyReconciledentries, int tnTerminalcodejoin, out string tcCashpayindate,
            out string tcFopayindate, int tnIncludesetupaccount, int tnAgeingonTransactiondate,
            string tcClientcode, int tnTplus2days, out string tcSebiageingdate, int tnCreatedate,
            int tnEntirebranch, int tnEntireproduct, string tcBranchcode, string tcProductcode,
            string tcBeneficiarydpid, string tcBeneficiarydpcode, out string tcSebiageingdateMalphodo,
            out string tcCashpayindateMalphodo, out string tcFopayindateMalphodo,
            int tnTransfermodeclearance, int tnAgeinginallbucket, int tnUserdefined1, int tnUserdefined2,
            int tnUserdefined3, int tnUserdefined4)
        {
            // Each of the six output names listed up front reappears in the pair list with null,
            // at the point the procedure expects it. The pairs follow the signature's order.
            DataSet loResult = ProcedureSet("Ageingacrossyear", new string[] { "tcCashpayindate",
                    "tcFopayindate", "tcSebiageingdate", "tcSebiageingdateMalphodo",
                    "tcCashpayindateMalphodo", "tcFopayindateMalphodo" },
                "tnDatasessionid", tnDatasessionid, "tdTransactiondate", tdTransactiondate,
                "tcDatacriteria", tcDatacriteria, "tnTotaldays1", tnTotaldays1, "tnTotaldays2", tnTotaldays2,
                "tnTotaldays3", tnTotaldays3, "tcDbfalias", tcDbfalias, "tnAngleselection", tnAngleselection,
                "tnAmount", tnAmount, "tcBackend", tcBackend, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tnTotaldays4", tnTotaldays4,
                "tnTotaldays5", tnTotaldays5, "tnTotaldays6", tnTotaldays6, "tdMarketdate", tdMarketdate,
                "tdPoadate", tdPoadate, "tcFirmfilter", tcFirmfilter, "tnTotaldays7", tnTotaldays7,
                "tnTotaldays8", tnTotaldays8, "tnTotaldays9", tnTotaldays9, "tnTotaldays10", tnTotaldays10,
                "tnTotaldays11", tnTotaldays11, "tnTotaldays12", tnTotaldays12,
                "tnIncludepreviousyear", tnIncludepreviousyear, "tnIgnorebounced", tnIgnorebounced,
                "tnSebiAgeing", tnSebiAgeing, "tnExcludeInstitution", tnExcludeInstitution,
                "tnonlyReconciledentries", tnonlyReconciledentries, "tnTerminalcodejoin", tnTerminalcodejoin,
                "tcCashpayindate", null, "tcFopayindate", null, "tnIncludesetupaccount", tnIncludesetupaccount,
                "tnAgeingonTransactiondate", tnAgeingonTransactiondate, "tcClientcode", tcClientcode,
                "tnTplus2days", tnTplus2days, "tcSebiageingdate", null, "tnCreatedate", tnCreatedate,
                "tnEntirebranch", tnEntirebranch, "tnEntireproduct", tnEntireproduct,
                "tcBranchcode", tcBranchcode, "tcProductcode", tcProductcode,
                "tcBeneficiarydpid", tcBeneficiarydpid, "tcBeneficiarydpcode", tcBeneficiarydpcode,
                "tcSebiageingdateMalphodo", null, "tcCashpayindateMalphodo", null,
                "tcFopayindateMalphodo", null, "tnTransfermodeclearance", tnTransfermodeclearance,
                "tnAgeinginallbucket", tnAgeinginallbucket, "tnUserdefined1", tnUserdefined1,
                "tnUserdefined2", tnUserdefined2, "tnUserdefined3", tnUserdefined3,
                "tnUserdefined4", tnUserdefined4);
            // Each out string is taken by name, so the order of these reads does not matter.
            tcCashpayindate = ldclasslibrary.Ld_Output<string>(loResult, "tcCashpayindate");
            tcFopayindate = ldclasslibrary.Ld_Output<string>(loResult, "tcFopayindate");
            tcSebiageingdate = ldclasslibrary.Ld_Output<string>(loResult, "tcSebiageingdate");
            tcSebiageingdateMalphodo = ldclasslibrary.Ld_Output<string>(loResult, "tcSebiageingdateMalphodo");
            tcCashpayindateMalphodo = ldclasslibrary.Ld_Output<string>(loResult, "tcCashpayindateMalphodo");
            tcFopayindateMalphodo = ldclasslibrary.Ld_Output<string>(loResult, "tcFopayindateMalphodo");
            // The rows come from table 0.
            return ldclasslibrary.Ld_Table(loResult, 0);
        }

        /// <summary>
        /// Takes the same inputs as Ageingacrossyear up to tnIncludepreviousyear, plus
        /// tlPriderenfile and a download path, and returns blocked and unblocked client lists as
        /// outputs.
        /// </summary>
        public DataTable AgeingBlockTemplate(int tnDatasessionid, DateTime tdTransactiondate,
            string tcDatacriteria, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, string tcDbfalias,
            int tnAngleselection, double tnAmount, string tcBackend, int tnIgnorefirmnumber,
            string tcMainstring, string tcSubstring, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6,
            DateTime tdMarketdate, DateTime tdPoadate, string tcFirmfilter, int tnTotaldays7,
            int tnTotaldays8, int tnTotaldays9, int tnTotaldays10, int tnTotaldays11, int tnTotaldays12,
            int tnIncludepreviousyear, bool tlPriderenfile, out string tcBlockedclients,
            out string tcUnblockedclients, string downloadPath)
        {
            // tcBlockedclients and tcUnblockedclients are outputs with null placeholders, and
            // downloadPath follows them as the last input.
            DataSet loResult = ProcedureSet("AgeingBlockTemplate", new string[] { "tcBlockedclients",
                    "tcUnblockedclients" },
                "tnDatasessionid", tnDatasessionid, "tdTransactiondate", tdTransactiondate,
                "tcDatacriteria", tcDatacriteria, "tnTotaldays1", tnTotaldays1, "tnTotaldays2", tnTotaldays2,
                "tnTotaldays3", tnTotaldays3, "tcDbfalias", tcDbfalias, "tnAngleselection", tnAngleselection,
                "tnAmount", tnAmount, "tcBackend", tcBackend, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tnTotaldays4", tnTotaldays4,
                "tnTotaldays5", tnTotaldays5, "tnTotaldays6", tnTotaldays6, "tdMarketdate", tdMarketdate,
                "tdPoadate", tdPoadate, "tcFirmfilter", tcFirmfilter, "tnTotaldays7", tnTotaldays7,
                "tnTotaldays8", tnTotaldays8, "tnTotaldays9", tnTotaldays9, "tnTotaldays10", tnTotaldays10,
                "tnTotaldays11", tnTotaldays11, "tnTotaldays12", tnTotaldays12,
                "tnIncludepreviousyear", tnIncludepreviousyear, "tlPriderenfile", tlPriderenfile,
                "tcBlockedclients", null, "tcUnblockedclients", null, "downloadPath", downloadPath);
            // Both client lists come back as text from the output parameters of the same names.
            tcBlockedclients = ldclasslibrary.Ld_Output<string>(loResult, "tcBlockedclients");
            tcUnblockedclients = ldclasslibrary.Ld_Output<string>(loResult, "tcUnblockedclients");
            return ldclasslibrary.Ld_Table(loResult, 0);
        }

        /// <summary>
        /// Minimum ageing rows by branch, product and segment, using twelve day limits.
        /// </summary>
        public DataTable debtorminimumageing(int tnEntirebranch, int tnEntireproduct, string tcBranchcode,
            string tcProductcode, DateTime tdFinancialdate, int tnTotaldays1, int tnTotaldays2,
            int tnTotaldays3, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6, string tcSegment,
            string tcDatastring, string tcDatacriteria, int tnTotaldays7, int tnTotaldays8, int tnTotaldays9,
            int tnTotaldays10, int tnTotaldays11, int tnTotaldays12, int tnIgnorebounced,
            int tnIncludepreviousyear)
        {
            return ProcedureTable("debtorminimumageing", "tnEntirebranch", tnEntirebranch,
                "tnEntireproduct", tnEntireproduct, "tcBranchcode", tcBranchcode,
                "tcProductcode", tcProductcode, "tdFinancialdate", tdFinancialdate,
                "tnTotaldays1", tnTotaldays1, "tnTotaldays2", tnTotaldays2, "tnTotaldays3", tnTotaldays3,
                "tnTotaldays4", tnTotaldays4, "tnTotaldays5", tnTotaldays5, "tnTotaldays6", tnTotaldays6,
                "tcSegment", tcSegment, "tcDatastring", tcDatastring, "tcDatacriteria", tcDatacriteria,
                "tnTotaldays7", tnTotaldays7, "tnTotaldays8", tnTotaldays8, "tnTotaldays9", tnTotaldays9,
                "tnTotaldays10", tnTotaldays10, "tnTotaldays11", tnTotaldays11, "tnTotaldays12", tnTotaldays12,
                "tnIgnorebounced", tnIgnorebounced, "tnIncludepreviousyear", tnIncludepreviousyear);
        }

        /// <summary>
        /// dt is replaced with table 0. The table the caller passes in is never sent to the
        /// procedure.
        /// </summary>
        public void Sebiblocknewpurchase(string tcFirmfilter, string lcDownloadSathPath, ref DataTable dt,
            string lcSchemaPath, string lcDatPath, string lcTXTPath, string OptionName, int tnIgnoreprovider,
            DateTime tdFinancedate, string lcFormname)
        {
            // lcDownloadSathPath is sent under that exact name, along with the schema, dat and
            // text paths.
            DataSet loResult = ProcedureSet("Sebiblocknewpurchase", new string[0],
                "tcFirmfilter", tcFirmfilter, "lcDownloadSathPath", lcDownloadSathPath,
                "lcSchemaPath", lcSchemaPath, "lcDatPath", lcDatPath, "lcTXTPath", lcTXTPath,
                "OptionName", OptionName, "tnIgnoreprovider", tnIgnoreprovider, "tdFinancedate", tdFinancedate,
                "lcFormname", lcFormname);
            dt = ldclasslibrary.Ld_Table(loResult, 0);
        }

        /// <summary>
        /// Risk factor rows. Every input passes by name, and the first table is returned detached
        /// through ProcedureTable.
        /// </summary>
        public DataTable MarginFundingriskfactor(string tcBackend, int tnDatasessionid, string tcDbfalias,
            double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage,
            int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate,
            string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan,
            int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter,
            string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin,
            int tnProductgroup, int tnLoginfirm, int tnSortorder, int tnFuturereceipt,
            int tnExcludeSuspendedscrip, DateTime tdSpandate, int tnIgnorePoabenefitflag,
            int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate,
            int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin,
            int tnTransfermodeclearance, int tnIgnoreAdhoc, int tnIgnorecusaaccount, int tnage,
            int tnIgnorePOAValuation, int tnDeducttodayqty, DateTime tdPoadate, int tnIgnoreCashVarmargin,
            int tnFastmethod, int tnIgnoreFundedstocks, int tnIntradaymargin, int tnUserdefined1,
            int tnUserdefined2, int tnUserdefined3, int tnUserdefined4, int tninterestnetmethod,
            int tnInterest5050mtf)
        {
            return ProcedureTable("MarginFundingriskfactor", "tcBackend", tcBackend,
                "tnDatasessionid", tnDatasessionid, "tcDbfalias", tcDbfalias, "tnHaircut", tnHaircut,
                "tdStartdate", tdStartdate, "tnlosspercentage", tnlosspercentage,
                "tnProfitpercentage", tnProfitpercentage, "tnExcludevb", tnExcludevb,
                "tnAngleselection", tnAngleselection, "tdCashpayindate", tdCashpayindate,
                "tdFopayindate", tdFopayindate, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tlCategoryclient", tlCategoryclient, "tnIgnorespan", tnIgnorespan,
                "tnClearbalance", tnClearbalance, "tnOssalesper", tnOssalesper, "tnClearStocks", tnClearStocks,
                "tcFirmFilter", tcFirmFilter, "tcExchangeFilter", tcExchangeFilter,
                "tcDatacriteria", tcDatacriteria, "tcFirmnumber", tcFirmnumber,
                "tnBalancemargin", tnBalancemargin, "tnProductgroup", tnProductgroup,
                "tnLoginfirm", tnLoginfirm, "tnSortorder", tnSortorder, "tnFuturereceipt", tnFuturereceipt,
                "tnExcludeSuspendedscrip", tnExcludeSuspendedscrip, "tdSpandate", tdSpandate,
                "tnIgnorePoabenefitflag", tnIgnorePoabenefitflag, "tnChargeInterest", tnChargeInterest,
                "tnCreditInterest", tnCreditInterest, "tdIntstartdate", tdIntstartdate,
                "tdIntenddate", tdIntenddate, "tnExcludefo", tnExcludefo, "tnSetoff", tnSetoff,
                "tcExchangecode", tcExchangecode, "tnChargeabove", tnChargeabove,
                "tnIncludemargin", tnIncludemargin, "tnTransfermodeclearance", tnTransfermodeclearance,
                "tnIgnoreAdhoc", tnIgnoreAdhoc, "tnIgnorecusaaccount", tnIgnorecusaaccount, "tnage", tnage,
                "tnIgnorePOAValuation", tnIgnorePOAValuation, "tnDeducttodayqty", tnDeducttodayqty,
                "tdPoadate", tdPoadate, "tnIgnoreCashVarmargin", tnIgnoreCashVarmargin,
                "tnFastmethod", tnFastmethod, "tnIgnoreFundedstocks", tnIgnoreFundedstocks,
                "tnIntradaymargin", tnIntradaymargin, "tnUserdefined1", tnUserdefined1,
                "tnUserdefined2", tnUserdefined2, "tnUserdefined3", tnUserdefined3,
                "tnUserdefined4", tnUserdefined4, "tninterestnetmethod", tninterestnetmethod,
                "tnInterest5050mtf", tnInterest5050mtf);
        }

        /// <summary>
        /// Only result table 1 is unpacked, into tblFilename; table 0 supplies the returned text.
        /// </summary>
        public string Priderendirectdeposit(string tcFirmfilter, string tcFilepath,
            out DataTable tblFilename, string tcMarginfile, string tcDirectdepositfile, string tcFormulatype,
            DateTime tdTransactiondate, double tnOssalespercent, string tcOption, double tnRepledgevar,
            string tcDerivativesdepositfile, string tcComDerivativesdepositfile)
        {
            DataSet loResult = ProcedureSet("Priderendirectdeposit", new string[0],
                "tcFirmfilter", tcFirmfilter, "tcFilepath", tcFilepath, "tcMarginfile", tcMarginfile,
                "tcDirectdepositfile", tcDirectdepositfile, "tcFormulatype", tcFormulatype,
                "tdTransactiondate", tdTransactiondate, "tnOssalespercent", tnOssalespercent,
                "tcOption", tcOption, "tnRepledgevar", tnRepledgevar,
                "tcDerivativesdepositfile", tcDerivativesdepositfile,
                "tcComDerivativesdepositfile", tcComDerivativesdepositfile);
            tblFilename = ldclasslibrary.Ld_Table(loResult, 1);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Returns the whole DataSet, so the caller picks its tables by position. The session has
        /// already ended when the caller gets them.
        /// </summary>
        public DataSet MarginFundingbreakup(string tcBackend, int tnDatasessionid, string tcDbfalias,
            double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage,
            int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate,
            string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan,
            int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter,
            string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin,
            int tnProductgroup, string tcClientcode, string tcBranchcode, int tnLoginfirm,
            DateTime tdSpandate, int tnTransfermodeclearance, int tnIgnorecusaaccount, int tnAboveage,
            int tnIgnorePoabenefitflag, DateTime tdPoadate, int tnFastmethod)
        {
            DataSet loResult = ProcedureSet("MarginFundingbreakup", new string[0], "tcBackend", tcBackend,
                "tnDatasessionid", tnDatasessionid, "tcDbfalias", tcDbfalias, "tnHaircut", tnHaircut,
                "tdStartdate", tdStartdate, "tnlosspercentage", tnlosspercentage,
                "tnProfitpercentage", tnProfitpercentage, "tnExcludevb", tnExcludevb,
                "tnAngleselection", tnAngleselection, "tdCashpayindate", tdCashpayindate,
                "tdFopayindate", tdFopayindate, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tlCategoryclient", tlCategoryclient, "tnIgnorespan", tnIgnorespan,
                "tnClearbalance", tnClearbalance, "tnOssalesper", tnOssalesper, "tnClearStocks", tnClearStocks,
                "tcFirmFilter", tcFirmFilter, "tcExchangeFilter", tcExchangeFilter,
                "tcDatacriteria", tcDatacriteria, "tcFirmnumber", tcFirmnumber,
                "tnBalancemargin", tnBalancemargin, "tnProductgroup", tnProductgroup,
                "tcClientcode", tcClientcode, "tcBranchcode", tcBranchcode, "tnLoginfirm", tnLoginfirm,
                "tdSpandate", tdSpandate, "tnTransfermodeclearance", tnTransfermodeclearance,
                "tnIgnorecusaaccount", tnIgnorecusaaccount, "tnAboveage", tnAboveage,
                "tnIgnorePoabenefitflag", tnIgnorePoabenefitflag, "tdPoadate", tdPoadate,
                "tnFastmethod", tnFastmethod);
            return loResult;
        }

        /// <summary>
        /// Two tables come back: table 0 as the return value and table 1 through tblNrifindet.
        /// </summary>
        public DataTable getnricontract(DateTime tdstartdate, DateTime tdenddate, string tcbankcode,
            string tcStartclientcode, string tcEndclientcode, string tcbankaccount, string tcfileformat,
            string tcFinancialyear, int tnUccclientcategory, string tcFilepath, out DataTable tblNrifindet,
            int tnExportTerminalcode, int tnConsolidate, int tnClearing, int tnClubpurchasesales,
            string tcStartFamilyCode, string tcEndFamilyCode, string tcBranchCode, int tnIgnoreNROAccount,
            string tcCrBankAccount)
        {
            DataSet loResult = ProcedureSet("getnricontract", new string[0], "tdstartdate", tdstartdate,
                "tdenddate", tdenddate, "tcbankcode", tcbankcode, "tcStartclientcode", tcStartclientcode,
                "tcEndclientcode", tcEndclientcode, "tcbankaccount", tcbankaccount,
                "tcfileformat", tcfileformat, "tcFinancialyear", tcFinancialyear,
                "tnUccclientcategory", tnUccclientcategory, "tcFilepath", tcFilepath,
                "tnExportTerminalcode", tnExportTerminalcode, "tnConsolidate", tnConsolidate,
                "tnClearing", tnClearing, "tnClubpurchasesales", tnClubpurchasesales,
                "tcStartFamilyCode", tcStartFamilyCode, "tcEndFamilyCode", tcEndFamilyCode,
                "tcBranchCode", tcBranchCode, "tnIgnoreNROAccount", tnIgnoreNROAccount,
                "tcCrBankAccount", tcCrBankAccount);
            tblNrifindet = ldclasslibrary.Ld_Table(loResult, 1);
            return ldclasslibrary.Ld_Table(loResult, 0);
        }

        /// <summary>The exchange the client is active on, the exchange given when the procedure names none.</summary>
        public string getActiveExchange(string tcClientcode, string tcExchangecode)
        {
            string lcExchange = ldclasslibrary.Ld_Firstvalue(ProcedureSet("getActiveExchange", new string[0],
                "tcClientcode", tcClientcode, "tcExchangecode", tcExchangecode));
            // An empty first value falls back to the exchange code passed in: if the procedure
            // names no exchange and X was passed, the result is X.
            return lcExchange == "" ? tcExchangecode : lcExchange;
        }

        public void Logout(string cOperator)
        {
            // The result set is discarded, but a reported error is still thrown by ProcedureSet.
            ProcedureSet("Logout", new string[0], "cOperator", cOperator);
        }

        public string getLoginDateTime(out bool OleClass)
        {
            // OleClass is named as an output with a null placeholder and read back as int.
            DataSet loResult = ProcedureSet("getLoginDateTime", new string[] { "OleClass" }, "OleClass", null);
            // Any non-zero value sets the flag: 1 gives true and 0 gives false.
            OleClass = ldclasslibrary.Ld_Output<int>(loResult, "OleClass") != 0;
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        public void DuplicateChequeNo(string CashBank, string ChequeNo, string VoucherNo)
        {
            // Nothing is returned. The caller learns the outcome from whether ProcedureSet throws
            // the session's error text.
            ProcedureSet("DuplicateChequeNo", new string[0], "CashBank", CashBank, "ChequeNo", ChequeNo,
                "VoucherNo", VoucherNo);
        }

        public void DuplClientChqNo(string CashBank, string ChequeNo, string VoucherNo)
        {
            // Same call shape as DuplicateChequeNo, under its own procedure name.
            ProcedureSet("DuplClientChqNo", new string[0], "CashBank", CashBank, "ChequeNo", ChequeNo,
                "VoucherNo", VoucherNo);
        }

        public DataTable Accruedrealized(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype,
            string tcBooktypecode, int tnStartvallan, int tnEndvallan, DateTime tdStartdate,
            DateTime tdEnddate, string tcDatacriteria, string tcExchangeoperation)
        {
            // tnStartvallan and tnEndvallan pass as ints, beside the exchange and book type flags
            // and their codes.
            return ProcedureTable("Accruedrealized", "tnEntireexchange", tnEntireexchange,
                "tcExchangecode", tcExchangecode, "tnEntirebooktype", tnEntirebooktype,
                "tcBooktypecode", tcBooktypecode, "tnStartvallan", tnStartvallan, "tnEndvallan", tnEndvallan,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcDatacriteria", tcDatacriteria,
                "tcExchangeoperation", tcExchangeoperation);
        }

        public DataTable Auditmenu(DateTime tdStartdate, DateTime tdEnddate, int tnSelectioncriteria,
            string tcOperator)
        {
            // Audit rows by menu, taking the same inputs as AuditBranch.
            return ProcedureTable("Auditmenu", "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnSelectioncriteria", tnSelectioncriteria, "tcOperator", tcOperator);
        }

        public DataTable Auditdatabase(DateTime tdStartdate, DateTime tdEnddate, string tcOperator)
        {
            // Database audit rows for the operator between the two dates.
            return ProcedureTable("Auditdatabase", "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcOperator", tcOperator);
        }

        public DataTable getChequebouncedet(DateTime tdStartdate, DateTime tdEnddate)
        {
            // Only the two dates are passed.
            return ProcedureTable("getChequebouncedet", "tdStartdate", tdStartdate, "tdEnddate", tdEnddate);
        }

        public DataTable getChequeDeposit_Ralletix(DateTime tdStartdate, DateTime tdEnddate)
        {
            // Cheque deposit rows between the two dates.
            return ProcedureTable("getChequeDeposit_Ralletix", "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate);
        }

        public int ZipFileCount(string ZipFileDet)
        {
            DataSet loResult = ProcedureSet("ZipFileCount", new string[0], "ZipFileDet", ZipFileDet);
            string lcCount = ldclasslibrary.Ld_Firstvalue(loResult);
            // An empty first value counts as 0. Any other text must parse as an int, so 7 gives 7;
            // otherwise Convert.ToInt32 throws FormatException.
            return lcCount == "" ? 0 : Convert.ToInt32(lcCount);
        }

        /// <summary>
        /// Shared path for members that unpack several tables or output parameters themselves.
        /// taOutputs names the output parameters, and each of them must also appear in
        /// taParameters.
        /// </summary>
        private DataSet ProcedureSet(string tcProcedure, string[] taOutputs, params object[] taParameters)
        {
            try
            {
                // The names in taOutputs tell Ld_Procedure which of the pairs to treat as outputs.
                DataSet loResult = m_DALInitconnection.Ld_Procedure(tcProcedure, taOutputs, taParameters);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                // A flagged error is thrown before any caller unpacks the set.
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                // The full set is returned, and each member chooses which tables and outputs it
                // reads.
                return loResult;
            }
            finally
            {
                // The session ends before the caller reads the set, so all reads work on the
                // already filled DataSet.
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        // The sample file lookups the import screens call, written as the members beside them in
        // dalLDClassLibrary.Members.cs: the procedure under the member's own name, the caller's value
        // as its parameter.
        /// <summary>The fields of the sample file kept under the name given.</summary>
        public DataTable getSampleFileFields(string tcSamplename)
        {
            // The sample name is the single input.
            return ProcedureTable("getSampleFileFields", "tcSamplename", tcSamplename);
        }

        /// <summary>The sample file types kept for the exchanges given.</summary>
        public DataTable getSampleFileType(string tcExchanges)
        {
            // The exchanges are passed as one text value.
            return ProcedureTable("getSampleFileType", "tcExchanges", tcExchanges);
        }

        // Call forms of dalLDClassLibrary members that BLL callers use and no piece holds; each hands
        // on to the written member.
        /// <summary>
        /// The six-argument form bllMarginStatus calls: no exchange code or operation, as the
        /// eight-argument callers pass when they want every exchange.
        /// </summary>
        public DataTable getExchangeparameter(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, string tcBackend, string tcDbfalias)
        {
            // Empty text is passed for the exchange code and the operation. The eight-argument
            // form keeps its own check that the message begins with OK.
            return getExchangeparameter(tnAngleselection, tnDatasessionid, tcMainstring, tcSubstring, tcBackend, tcDbfalias, "", "");
        }

        /// <summary>
        /// The five-argument form bllFTBrokerageExport calls: the brokerage export of the
        /// four-argument form; it writes one file, so the second file it gives back is none.
        /// </summary>
        public DataTable GetFTBrokerageExport(DateTime tdStartdate, DateTime tdEnddate, out string lcBrokerageOutputFilename, int tnProducttype, out string msFile)
        {
            // msFile always comes back empty. The file name comes from the four-argument form
            // through lcBrokerageOutputFilename.
            msFile = string.Empty;
            return GetFTBrokerageExport(tdStartdate, tdEnddate, out lcBrokerageOutputFilename, tnProducttype);
        }

        /// <summary>
        /// The usage history's encoded form of a query text (dalArbitrage's brokerage slab, the
        /// anti-money-laundering query): no file shows the encoding, so it is written for this
        /// build as the text's UTF-8 bytes in Base64.
        /// </summary>
        public static string User_Enc(string tcText)
        {
            // A null text is treated as empty. For example, ab becomes the bytes 61 62 and then
            // YWI=. Convert.FromBase64String followed by UTF-8 decoding gives the text back.
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(tcText ?? string.Empty));
        }
}
}
