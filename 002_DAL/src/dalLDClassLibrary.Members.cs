using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;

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
                string lcWritefilename = string.IsNullOrEmpty(tcWritefilename) ? bllBase.getDownloadPath() + tcFilename : tcWritefilename;
                ftpservertransfer.WebRequestput.Serverfiledownload("", tcFilename, "", lcWritefilename, cb4c2e49d99991bd941af79c0ce3d649d);
                return cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
            }
            finally
            {
                if (tlKillSession)
                    DBConnection.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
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
                cb4c2e49d99991bd941af79c0ce3d649d.Ld_Procedure("SendEmail", new string[0],
                    "tcToaddress", ep.ToAddress, "tcCcaddress", ep.CcAddress, "tcBccaddress", ep.BccAddress,
                    "tcSubject", ep.Subject, "tcMessage", ep.Message, "tcAttachmentpath", ep.AttachmentPath,
                    "tcClientcode", ep.ClientCode, "tcReportcode", ep.ReportCode, "tcCategory", ep.Category,
                    "tdTransactiondate", ep.TransactionDate);
                return cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
            }
            finally
            {
                if (tlKillSession)
                    DBConnection.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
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
                cb4c2e49d99991bd941af79c0ce3d649d.Ld_Procedure("setFileimpexpstat", new string[0],
                    "tdTransactiondate", tdTransactiondate, "tcFiletype", tcFiletype, "tcFilename", tcFilename,
                    "tcExchangecode", tcExchangecode, "tcOperation", tcOperation, "tnValue", tnValue,
                    "tnProcessedcount", tnProcessedcount, "tnSuccesscount", tnSuccesscount,
                    "tnFilesize", tnFilesize, "tdProcessdate", tdProcessdate);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasError(c4c6654ee609396e2b18ba649fc1f5a48))
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                return c4c6654ee609396e2b18ba649fc1f5a48;
            }
            finally
            {
                DBConnection.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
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
                using (OracleCommand loCmd = cb4c2e49d99991bd941af79c0ce3d649d.gcConn.CreateCommand())
                {
                    loCmd.CommandText = "Select NCCLPOSTING from MyFirmSoftwareBehaviour Where FirmNumber = :firm";
                    loCmd.BindByName = true;
                    loCmd.Parameters.Add("firm", c8d82dc5e96f52d45aaaf5c7a133f39ac.FirmNumber ?? "");
                    object loValue = loCmd.ExecuteScalar();
                    return loValue == null || loValue == DBNull.Value ? 0 : Convert.ToInt32(loValue);
                }
            }
            finally
            {
                DBConnection.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }

        /// <summary>The firm's behaviour settings (firm type, user, address, brokerage method, ...).</summary>
        public DataTable GetFirmbehaviour()
        {
            return ProcedureTable("GetFirmbehaviour", "tcFirmnumber", c8d82dc5e96f52d45aaaf5c7a133f39ac.FirmNumber);
        }

        /// <summary>The receipt purpose codes.</summary>
        public DataTable getrecpurposecode()
        {
            return ProcedureTable("getrecpurposecode", "tcFirmnumber", c8d82dc5e96f52d45aaaf5c7a133f39ac.FirmNumber);
        }

        /// <summary>The service tax payable on the charges named, between the two dates.</summary>
        public DataTable getServicetaxPayable(DateTime tdFromdate, DateTime tdTodate, string tcScripcharges, string tcTrxcharge, string tcSebiFees, string tcMultiFirm, string tcFinancialyear)
        {
            return ProcedureTable("getServicetaxPayable", "tdFromdate", tdFromdate, "tdTodate", tdTodate,
                "tcScripcharges", tcScripcharges, "tcTrxcharge", tcTrxcharge, "tcSebiFees", tcSebiFees,
                "tcMultiFirm", tcMultiFirm, "tcFinancialyear", tcFinancialyear);
        }

        /// <summary>The clients' debit balances between the two dates, with their overdue days.</summary>
        public DataTable getDebitBalance(DateTime tdStartdate, DateTime tdEnddate)
        {
            return ProcedureTable("getDebitBalance", "tdStartdate", tdStartdate, "tdEnddate", tdEnddate);
        }

        /// <summary>The sample file kept for a file type and internal format; null when there is none.</summary>
        public byte[] getSampleFiles(string cFileType, string cInternalFileFormat)
        {
            DataTable loTable = ProcedureTable("getSampleFiles", "cFileType", cFileType, "cInternalFileFormat", cInternalFileFormat);
            if (loTable.Rows.Count == 0 || loTable.Rows[0][0] == DBNull.Value)
                return null;
            return (byte[])loTable.Rows[0][0];
        }

        private DataTable ProcedureTable(string tcProcedure, params object[] taParameters)
        {
            try
            {
                DataSet loResult = cb4c2e49d99991bd941af79c0ce3d649d.Ld_Procedure(tcProcedure, new string[0], taParameters);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasError(c4c6654ee609396e2b18ba649fc1f5a48))
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                return loResult.Tables.Count > 0 ? loResult.Tables[0] : new DataTable();
            }
            finally
            {
                DBConnection.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
    

        /// <summary>The option history's caller: the host name is the machine's own name.</summary>
        public static class OptionHistoryObj
        {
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
            return RolesCheck(tcScreenRole + AddRole, tcScreenRole + EditRole, tcScreenRole + DeleteRole);
        }
    

        /// <summary>The add, edit and delete rights, the three roles given in that order.</summary>
        public string[] RolesCheck(string[] tcRoles)
        {
            return RolesCheck(tcRoles[0], tcRoles[1], tcRoles[2]);
        }
    }
}
