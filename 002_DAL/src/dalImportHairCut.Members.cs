/*
 * Wraps stored procedures for import, export and file-conversion work behind typed C# methods that
 * all follow one pattern. Each method makes a command for the named procedure, adds the arguments
 * as inputs, reserves 4000 characters for each output, and adds an io_cursor when rows come back.
 * It then runs the command and disposes it in a finally block. Output values are read only after
 * the run and handed back through out parameters or the return value, and most row-returning
 * methods keep only the first table. getMemberShipCode is the exception: it builds SQL text
 * itself, escapes each value with EscapeSqlLiteral, reads rows through vobjldclasslibrary and
 * releases that object on every path.
 */
using System;
using Model;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public partial class dalImportHairCut : DalDispose
    {
        /// <summary>
        /// The exchange groups (book types) of the firm: runs GetExGroupMast with the firm number
        /// as its parameter and returns the rows its cursor gives.
        /// </summary>
        public DataSet GetExGroupMast()
        {
            DbCommand cmd = db.GetStoredProcCommand("GetExGroupMast");
            try
            {
                // The firm number comes from vCurrUser, not from an argument, so the value sent
                // depends on who the current user is when the call is made.
                db.AddInParameter(cmd, "tcFirmnumber", DbType.String, vCurrUser.FirmNumber);
                // Added after every input, as in each row-returning method here; the rows that
                // ExecuteDataSet reads come back through this io_cursor parameter.
                DBHelper.AddCursor(ref cmd, "io_cursor");
                // The whole DataSet is returned, so the caller gets every table the call yields,
                // not only the first as several methods below return.
                return db.ExecuteDataSet(cmd);
            }
            finally
            {
                // Runs on every path, including when adding a parameter or running the call
                // throws; the returned DataSet is already filled and no longer needs the command.
                cmd.Dispose();
            }
        }

        /// <summary>Runs the procedure getReversePayment with the caller's values.</summary>
        public DataTable getReversePayment(string tcPaymentfile)
        {
            DbCommand cmd = db.GetStoredProcCommand("getReversePayment");
            try
            {
                // The file name is passed through unchanged; nothing here checks it for null or
                // empty.
                db.AddInParameter(cmd, "tcPaymentfile", DbType.String, tcPaymentfile);
                DBHelper.AddCursor(ref cmd, "io_cursor");
                DataSet ds = db.ExecuteDataSet(cmd);
                // Only the first table is kept; if the call yields no table, Tables[0] throws an
                // IndexOutOfRangeException, which reaches the caller after the command is
                // disposed.
                return ds.Tables[0];
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>Runs the procedure UpdateReversalpayrequest with the caller's values.</summary>
        public string UpdateReversalpayrequest(string tcPaymentfile)
        {
            DbCommand cmd = db.GetStoredProcCommand("UpdateReversalpayrequest");
            try
            {
                db.AddInParameter(cmd, "tcPaymentfile", DbType.String, tcPaymentfile);
                // Room for 4000 characters is reserved for the message the procedure writes back.
                db.AddOutParameter(cmd, "tcResult", DbType.String, 4000);
                // ExecuteNonQuery is enough because the only result wanted is the tcResult output;
                // no cursor is added.
                db.ExecuteNonQuery(cmd);
                // Read only after ExecuteNonQuery, because output values are filled in once the
                // command has run; Convert.ToString turns a null or DBNull result into an empty
                // string, so callers get "" rather than null.
                return Convert.ToString(db.GetParameterValue(cmd, "tcResult"));
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>Runs the procedure ExportReversepayment with the caller's values.</summary>
        public DataSet ExportReversepayment(string tcPaymentfile, string tcDebitAc, string tcJvseriescode, string tcReceiptseriescode, DateTime tdTransactiondate, DateTime tdJvdate, string tcJvnarrationcode, string tcJvnarration1, string tcJvnarration2, string tcJvnarration3, string tcJvnarration4, DateTime tdRecdate, string tcRecNarrationcode, string tcRecnarration1, string tcRecnarration2, string tcRecnarration3, string tcRecnarration4)
        {
            DbCommand cmd = db.GetStoredProcCommand("ExportReversepayment");
            try
            {
                // Seventeen inputs are passed straight through with no checks; the three DateTime
                // values go as DbType.DateTime, so their time part is sent as well.
                db.AddInParameter(cmd, "tcPaymentfile", DbType.String, tcPaymentfile);
                db.AddInParameter(cmd, "tcDebitAc", DbType.String, tcDebitAc);
                db.AddInParameter(cmd, "tcJvseriescode", DbType.String, tcJvseriescode);
                db.AddInParameter(cmd, "tcReceiptseriescode", DbType.String, tcReceiptseriescode);
                db.AddInParameter(cmd, "tdTransactiondate", DbType.DateTime, tdTransactiondate);
                db.AddInParameter(cmd, "tdJvdate", DbType.DateTime, tdJvdate);
                db.AddInParameter(cmd, "tcJvnarrationcode", DbType.String, tcJvnarrationcode);
                db.AddInParameter(cmd, "tcJvnarration1", DbType.String, tcJvnarration1);
                db.AddInParameter(cmd, "tcJvnarration2", DbType.String, tcJvnarration2);
                db.AddInParameter(cmd, "tcJvnarration3", DbType.String, tcJvnarration3);
                db.AddInParameter(cmd, "tcJvnarration4", DbType.String, tcJvnarration4);
                db.AddInParameter(cmd, "tdRecdate", DbType.DateTime, tdRecdate);
                db.AddInParameter(cmd, "tcRecNarrationcode", DbType.String, tcRecNarrationcode);
                db.AddInParameter(cmd, "tcRecnarration1", DbType.String, tcRecnarration1);
                db.AddInParameter(cmd, "tcRecnarration2", DbType.String, tcRecnarration2);
                db.AddInParameter(cmd, "tcRecnarration3", DbType.String, tcRecnarration3);
                db.AddInParameter(cmd, "tcRecnarration4", DbType.String, tcRecnarration4);
                DBHelper.AddCursor(ref cmd, "io_cursor");
                DataSet ds = db.ExecuteDataSet(cmd);
                // Unlike getReversePayment, the DataSet is returned whole, so callers pick the
                // tables themselves.
                return ds;
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>Runs the procedure Ftodinvar with the caller's values; the outputs come back by name.</summary>
        public void Ftodinvar(string tcFilepath, string tcFilename, string tcOperation, out string tcVarfile, double tnAddpercentage, int tnAddVarToCurrent)
        {
            DbCommand cmd = db.GetStoredProcCommand("Ftodinvar");
            try
            {
                db.AddInParameter(cmd, "tcFilepath", DbType.String, tcFilepath);
                db.AddInParameter(cmd, "tcFilename", DbType.String, tcFilename);
                db.AddInParameter(cmd, "tcOperation", DbType.String, tcOperation);
                // Parameters are added in the order the method lists its arguments, so the output
                // sits between tcOperation and tnAddpercentage.
                db.AddOutParameter(cmd, "tcVarfile", DbType.String, 4000);
                // Sent as DbType.Double, so a value such as 2.5 is passed as given, with no
                // rounding here.
                db.AddInParameter(cmd, "tnAddpercentage", DbType.Double, tnAddpercentage);
                db.AddInParameter(cmd, "tnAddVarToCurrent", DbType.Int32, tnAddVarToCurrent);
                // No cursor is added; the only result wanted is the tcVarfile output.
                db.ExecuteNonQuery(cmd);
                // Assigned only after a successful run; if ExecuteNonQuery throws, the exception
                // leaves the method and tcVarfile is never set.
                tcVarfile = Convert.ToString(db.GetParameterValue(cmd, "tcVarfile"));
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>Runs the procedure getNonPOARegistration with the caller's values; the outputs come back by name.</summary>
        public string getNonPOARegistration(string tcExchange, string tcDpId, string tcPOAId, out string tcSpicePOAFile, GetDirPath tcOutputlocation)
        {
            DbCommand cmd = db.GetStoredProcCommand("getNonPOARegistration");
            try
            {
                db.AddInParameter(cmd, "tcExchange", DbType.String, tcExchange);
                db.AddInParameter(cmd, "tcDpId", DbType.String, tcDpId);
                db.AddInParameter(cmd, "tcPOAId", DbType.String, tcPOAId);
                db.AddOutParameter(cmd, "tcSpicePOAFile", DbType.String, 4000);
                // tcOutputlocation must not be null: its DirPath is read while parameters are
                // added, so a null argument throws a NullReferenceException before the procedure
                // runs, and the finally block still disposes the command.
                db.AddInParameter(cmd, "tcOutputlocation", DbType.String, tcOutputlocation.DirPath);
                // tcResult has no matching argument; it is added here and becomes the return
                // value, while tcSpicePOAFile goes back through the out parameter.
                db.AddOutParameter(cmd, "tcResult", DbType.String, 4000);
                db.ExecuteNonQuery(cmd);
                // Both outputs come from the same single run, and each becomes an empty string if
                // the procedure left it null.
                tcSpicePOAFile = Convert.ToString(db.GetParameterValue(cmd, "tcSpicePOAFile"));
                return Convert.ToString(db.GetParameterValue(cmd, "tcResult"));
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>Runs the procedure getImportEKYC with the caller's values; the outputs come back by name.</summary>
        public System.Data.DataTable getImportEKYC(Model.getEKYCImport vgetEKYCImport, string tcModified, string tcCalledFrom, out string tcResult)
        {
            DbCommand cmd = db.GetStoredProcCommand("getImportEKYC");
            try
            {
                // The first five inputs are read from vgetEKYCImport, so that argument must not be
                // null; icmodified from the model and tcModified from the arguments are sent as
                // two separate parameters.
                db.AddInParameter(cmd, "icxmlfilename", DbType.String, vgetEKYCImport.icxmlfilename);
                db.AddInParameter(cmd, "icxmldirectory", DbType.String, vgetEKYCImport.icxmldirectory);
                db.AddInParameter(cmd, "icreponsefilename", DbType.String, vgetEKYCImport.icreponsefilename);
                db.AddInParameter(cmd, "iccalledfromld", DbType.String, vgetEKYCImport.iccalledfromld);
                db.AddInParameter(cmd, "icmodified", DbType.String, vgetEKYCImport.icmodified);
                db.AddInParameter(cmd, "tcModified", DbType.String, tcModified);
                db.AddInParameter(cmd, "tcCalledFrom", DbType.String, tcCalledFrom);
                db.AddOutParameter(cmd, "tcResult", DbType.String, 4000);
                // The cursor comes after the tcResult output, so this single call yields both rows
                // and a message.
                DBHelper.AddCursor(ref cmd, "io_cursor");
                DataSet ds = db.ExecuteDataSet(cmd);
                // Read after ExecuteDataSet has filled the DataSet and before the first table is
                // taken; an empty string means the procedure set no message.
                tcResult = Convert.ToString(db.GetParameterValue(cmd, "tcResult"));
                return ds.Tables[0];
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>Runs the procedure getRCBDLConversion with the caller's values; the outputs come back by name.</summary>
        public DataTable getRCBDLConversion(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcBooktype, string tcDepository, string tcExchangeOperation, int tnDirectpayoutallocation, string tcNsdlbooktype, string tcCdslbooktype, out string tcFiletoimport, DateTime tdPayoutdate, GetDirPath tcOutputlocation, int tnCommonFormat)
        {
            DbCommand cmd = db.GetStoredProcCommand("getRCBDLConversion");
            try
            {
                // Fifteen arguments map one to one onto procedure parameters of the same names;
                // tcFiletoimport is the only output, and tcOutputlocation is sent as its DirPath
                // string.
                db.AddInParameter(cmd, "tcFilename", DbType.String, tcFilename);
                db.AddInParameter(cmd, "tcExchangecode", DbType.String, tcExchangecode);
                db.AddInParameter(cmd, "tcBooktypecode", DbType.String, tcBooktypecode);
                db.AddInParameter(cmd, "tnSettlement", DbType.Int32, tnSettlement);
                db.AddInParameter(cmd, "tdTransactiondate", DbType.DateTime, tdTransactiondate);
                db.AddInParameter(cmd, "tcBooktype", DbType.String, tcBooktype);
                db.AddInParameter(cmd, "tcDepository", DbType.String, tcDepository);
                db.AddInParameter(cmd, "tcExchangeOperation", DbType.String, tcExchangeOperation);
                db.AddInParameter(cmd, "tnDirectpayoutallocation", DbType.Int32, tnDirectpayoutallocation);
                db.AddInParameter(cmd, "tcNsdlbooktype", DbType.String, tcNsdlbooktype);
                db.AddInParameter(cmd, "tcCdslbooktype", DbType.String, tcCdslbooktype);
                db.AddOutParameter(cmd, "tcFiletoimport", DbType.String, 4000);
                db.AddInParameter(cmd, "tdPayoutdate", DbType.DateTime, tdPayoutdate);
                db.AddInParameter(cmd, "tcOutputlocation", DbType.String, tcOutputlocation.DirPath);
                db.AddInParameter(cmd, "tnCommonFormat", DbType.Int32, tnCommonFormat);
                DBHelper.AddCursor(ref cmd, "io_cursor");
                DataSet ds = db.ExecuteDataSet(cmd);
                // The file path comes from the output parameter and the rows from the first table,
                // and both are filled by the same ExecuteDataSet run.
                tcFiletoimport = Convert.ToString(db.GetParameterValue(cmd, "tcFiletoimport"));
                return ds.Tables[0];
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>Runs the procedure getNSEPrnFile with the caller's values; the outputs come back by name.</summary>
        public DataTable getNSEPrnFile(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, string tcFiletype, int tnDirectpayoutallocation, string tcNsdlbooktype, string tcCdslbooktype, out string tcCdslFiletoimport, out string tcNsdlFiletoImport, DateTime tdPayoutdate, GetDirPath tcOutputlocation)
        {
            DbCommand cmd = db.GetStoredProcCommand("getNSEPrnFile");
            try
            {
                db.AddInParameter(cmd, "tcFilename", DbType.String, tcFilename);
                db.AddInParameter(cmd, "tcExchangecode", DbType.String, tcExchangecode);
                db.AddInParameter(cmd, "tcBooktypecode", DbType.String, tcBooktypecode);
                db.AddInParameter(cmd, "tnSettlement", DbType.Int32, tnSettlement);
                db.AddInParameter(cmd, "tdTransactiondate", DbType.DateTime, tdTransactiondate);
                db.AddInParameter(cmd, "tcBooktype", DbType.String, tcBooktype);
                db.AddInParameter(cmd, "tcExchangeOperation", DbType.String, tcExchangeOperation);
                db.AddInParameter(cmd, "tcFiletype", DbType.String, tcFiletype);
                db.AddInParameter(cmd, "tnDirectpayoutallocation", DbType.Int32, tnDirectpayoutallocation);
                db.AddInParameter(cmd, "tcNsdlbooktype", DbType.String, tcNsdlbooktype);
                db.AddInParameter(cmd, "tcCdslbooktype", DbType.String, tcCdslbooktype);
                // Two outputs are reserved, tcCdslFiletoimport and tcNsdlFiletoImport, each with
                // 4000 characters of room, and each is read back separately after the run.
                db.AddOutParameter(cmd, "tcCdslFiletoimport", DbType.String, 4000);
                db.AddOutParameter(cmd, "tcNsdlFiletoImport", DbType.String, 4000);
                db.AddInParameter(cmd, "tdPayoutdate", DbType.DateTime, tdPayoutdate);
                db.AddInParameter(cmd, "tcOutputlocation", DbType.String, tcOutputlocation.DirPath);
                DBHelper.AddCursor(ref cmd, "io_cursor");
                DataSet ds = db.ExecuteDataSet(cmd);
                // Either output may come back as an empty string when the procedure leaves it
                // null, so an empty value means nothing was set for that output.
                tcCdslFiletoimport = Convert.ToString(db.GetParameterValue(cmd, "tcCdslFiletoimport"));
                tcNsdlFiletoImport = Convert.ToString(db.GetParameterValue(cmd, "tcNsdlFiletoImport"));
                return ds.Tables[0];
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>Runs the procedure getARBDLConversion with the caller's values; the outputs come back by name.</summary>
        public DataTable getARBDLConversion(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcBooktype, string tcDepository, string tcExchangeOperation, int tnDirectpayoutallocation, string tcNsdlbooktype, string tcCdslbooktype, DateTime tdPayoutDate, out string tcFiletoimport, GetDirPath tcOutputlocation)
        {
            DbCommand cmd = db.GetStoredProcCommand("getARBDLConversion");
            try
            {
                // The same parameter set as getRCBDLConversion, except that tnCommonFormat is
                // absent and the payout date, named tdPayoutDate here, comes before the output.
                db.AddInParameter(cmd, "tcFilename", DbType.String, tcFilename);
                db.AddInParameter(cmd, "tcExchangecode", DbType.String, tcExchangecode);
                db.AddInParameter(cmd, "tcBooktypecode", DbType.String, tcBooktypecode);
                db.AddInParameter(cmd, "tnSettlement", DbType.Int32, tnSettlement);
                db.AddInParameter(cmd, "tdTransactiondate", DbType.DateTime, tdTransactiondate);
                db.AddInParameter(cmd, "tcBooktype", DbType.String, tcBooktype);
                db.AddInParameter(cmd, "tcDepository", DbType.String, tcDepository);
                db.AddInParameter(cmd, "tcExchangeOperation", DbType.String, tcExchangeOperation);
                db.AddInParameter(cmd, "tnDirectpayoutallocation", DbType.Int32, tnDirectpayoutallocation);
                db.AddInParameter(cmd, "tcNsdlbooktype", DbType.String, tcNsdlbooktype);
                db.AddInParameter(cmd, "tcCdslbooktype", DbType.String, tcCdslbooktype);
                db.AddInParameter(cmd, "tdPayoutDate", DbType.DateTime, tdPayoutDate);
                db.AddOutParameter(cmd, "tcFiletoimport", DbType.String, 4000);
                db.AddInParameter(cmd, "tcOutputlocation", DbType.String, tcOutputlocation.DirPath);
                DBHelper.AddCursor(ref cmd, "io_cursor");
                DataSet ds = db.ExecuteDataSet(cmd);
                // Read only after the run, then the first table is returned; a call that yields no
                // table throws at Tables[0] after this assignment.
                tcFiletoimport = Convert.ToString(db.GetParameterValue(cmd, "tcFiletoimport"));
                return ds.Tables[0];
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>Runs the procedure OtrFilecomparision with the caller's values.</summary>
        public DataSet OtrFilecomparision(string tcExchangeOtrFile, string tcLdOtrFile)
        {
            DbCommand cmd = db.GetStoredProcCommand("OtrFilecomparision");
            try
            {
                // Both file names are passed through unchanged, and the whole DataSet comes back
                // so the caller can read every table the call yields.
                db.AddInParameter(cmd, "tcExchangeOtrFile", DbType.String, tcExchangeOtrFile);
                db.AddInParameter(cmd, "tcLdOtrFile", DbType.String, tcLdOtrFile);
                DBHelper.AddCursor(ref cmd, "io_cursor");
                DataSet ds = db.ExecuteDataSet(cmd);
                return ds;
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>Runs the procedure getNSESqOffConversion with the caller's values; the outputs come back by name.</summary>
        public DataTable getNSESqOffConversion(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, int tnCreditcloseout, out string tcFiletoimport, int tnIgnoreStt, int tnCommonfileformat, GetDirPath tcOutputlocation)
        {
            DbCommand cmd = db.GetStoredProcCommand("getNSESqOffConversion");
            try
            {
                db.AddInParameter(cmd, "tcFilename", DbType.String, tcFilename);
                db.AddInParameter(cmd, "tcExchangecode", DbType.String, tcExchangecode);
                db.AddInParameter(cmd, "tcBooktypecode", DbType.String, tcBooktypecode);
                db.AddInParameter(cmd, "tnSettlement", DbType.Int32, tnSettlement);
                db.AddInParameter(cmd, "tdTransactiondate", DbType.DateTime, tdTransactiondate);
                db.AddInParameter(cmd, "tcBooktype", DbType.String, tcBooktype);
                db.AddInParameter(cmd, "tcExchangeOperation", DbType.String, tcExchangeOperation);
                // tnCreditcloseout, tnIgnoreStt and tnCommonfileformat are Int32 values passed as
                // given; nothing here limits them to 0 or 1.
                db.AddInParameter(cmd, "tnCreditcloseout", DbType.Int32, tnCreditcloseout);
                db.AddOutParameter(cmd, "tcFiletoimport", DbType.String, 4000);
                db.AddInParameter(cmd, "tnIgnoreStt", DbType.Int32, tnIgnoreStt);
                db.AddInParameter(cmd, "tnCommonfileformat", DbType.Int32, tnCommonfileformat);
                // A null tcOutputlocation throws here, before the procedure runs, and the finally
                // block still disposes the command.
                db.AddInParameter(cmd, "tcOutputlocation", DbType.String, tcOutputlocation.DirPath);
                DBHelper.AddCursor(ref cmd, "io_cursor");
                DataSet ds = db.ExecuteDataSet(cmd);
                tcFiletoimport = Convert.ToString(db.GetParameterValue(cmd, "tcFiletoimport"));
                return ds.Tables[0];
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>Runs the procedure getExtBankFileInterface with the caller's values; the outputs come back by name.</summary>
        public DataTable getExtBankFileInterface(string tcFilename, string tcSeries, string tcBankcode, string tcExchange, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, int tnAngleselection, int tnIgnoreThirdpartychq, string tcFiletype, string tcBanktype, int tnProductcode, out string tcFiletoimport, string tcMainFilename, int tnAccountnumberpluscode, int tnPurpose, GetDirPath tcOutputlocation)
        {
            DbCommand cmd = db.GetStoredProcCommand("getExtBankFileInterface");
            try
            {
                // Eighteen arguments, seventeen of them inputs, are added under their own names,
                // and none is checked here before the call.
                db.AddInParameter(cmd, "tcFilename", DbType.String, tcFilename);
                db.AddInParameter(cmd, "tcSeries", DbType.String, tcSeries);
                db.AddInParameter(cmd, "tcBankcode", DbType.String, tcBankcode);
                db.AddInParameter(cmd, "tcExchange", DbType.String, tcExchange);
                db.AddInParameter(cmd, "tcNarration1", DbType.String, tcNarration1);
                db.AddInParameter(cmd, "tcNarration2", DbType.String, tcNarration2);
                db.AddInParameter(cmd, "tcNarration3", DbType.String, tcNarration3);
                db.AddInParameter(cmd, "tcNarration4", DbType.String, tcNarration4);
                db.AddInParameter(cmd, "tnAngleselection", DbType.Int32, tnAngleselection);
                db.AddInParameter(cmd, "tnIgnoreThirdpartychq", DbType.Int32, tnIgnoreThirdpartychq);
                db.AddInParameter(cmd, "tcFiletype", DbType.String, tcFiletype);
                db.AddInParameter(cmd, "tcBanktype", DbType.String, tcBanktype);
                db.AddInParameter(cmd, "tnProductcode", DbType.Int32, tnProductcode);
                // The output sits between tnProductcode and tcMainFilename, following the order in
                // which the method lists its arguments.
                db.AddOutParameter(cmd, "tcFiletoimport", DbType.String, 4000);
                db.AddInParameter(cmd, "tcMainFilename", DbType.String, tcMainFilename);
                db.AddInParameter(cmd, "tnAccountnumberpluscode", DbType.Int32, tnAccountnumberpluscode);
                db.AddInParameter(cmd, "tnPurpose", DbType.Int32, tnPurpose);
                db.AddInParameter(cmd, "tcOutputlocation", DbType.String, tcOutputlocation.DirPath);
                DBHelper.AddCursor(ref cmd, "io_cursor");
                DataSet ds = db.ExecuteDataSet(cmd);
                // An empty string here means the procedure left tcFiletoimport null; the rows
                // still come from the first table.
                tcFiletoimport = Convert.ToString(db.GetParameterValue(cmd, "tcFiletoimport"));
                return ds.Tables[0];
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>Runs the procedure CopytoServerforUpdateInactScrip with the caller's values.</summary>
        public string CopytoServerforUpdateInactScrip(string tcFilename, string tcExch, GetDirPath tcOutputlocation)
        {
            DbCommand cmd = db.GetStoredProcCommand("CopytoServerforUpdateInactScrip");
            try
            {
                db.AddInParameter(cmd, "tcFilename", DbType.String, tcFilename);
                db.AddInParameter(cmd, "tcExch", DbType.String, tcExch);
                db.AddInParameter(cmd, "tcOutputlocation", DbType.String, tcOutputlocation.DirPath);
                // No cursor is added, because the call gives back only the message in tcResult;
                // that is why ExecuteNonQuery is used instead of ExecuteDataSet.
                db.AddOutParameter(cmd, "tcResult", DbType.String, 4000);
                db.ExecuteNonQuery(cmd);
                return Convert.ToString(db.GetParameterValue(cmd, "tcResult"));
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>Runs the procedure getBenInformation with the caller's values; the outputs come back by name.</summary>
        public DataTable getBenInformation(DateTime tdBenStkDate, int tnAngleSelection, int tnBenexchange, string tcFirmfilter, string vOptionType, string tcExchange, out string tcBenStkfile, GetDirPath tcOutputlocation)
        {
            DbCommand cmd = db.GetStoredProcCommand("getBenInformation");
            try
            {
                // The date goes as DbType.DateTime with its time part, and tnAngleSelection and
                // tnBenexchange go as Int32 values passed as given.
                db.AddInParameter(cmd, "tdBenStkDate", DbType.DateTime, tdBenStkDate);
                db.AddInParameter(cmd, "tnAngleSelection", DbType.Int32, tnAngleSelection);
                db.AddInParameter(cmd, "tnBenexchange", DbType.Int32, tnBenexchange);
                db.AddInParameter(cmd, "tcFirmfilter", DbType.String, tcFirmfilter);
                db.AddInParameter(cmd, "vOptionType", DbType.String, vOptionType);
                db.AddInParameter(cmd, "tcExchange", DbType.String, tcExchange);
                db.AddOutParameter(cmd, "tcBenStkfile", DbType.String, 4000);
                db.AddInParameter(cmd, "tcOutputlocation", DbType.String, tcOutputlocation.DirPath);
                DBHelper.AddCursor(ref cmd, "io_cursor");
                DataSet ds = db.ExecuteDataSet(cmd);
                // tcBenStkfile is read after the run and becomes an empty string if the procedure
                // set nothing; the rows come from the first table.
                tcBenStkfile = Convert.ToString(db.GetParameterValue(cmd, "tcBenStkfile"));
                return ds.Tables[0];
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>Runs the procedure getArbitrageClients with the caller's values.</summary>
        public DataSet getArbitrageClients(int tnAngleSelection, DateTime tdCloseoutdate, string tcFohavingfilter, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnOnlyAbitrageclients)
        {
            DbCommand cmd = db.GetStoredProcCommand("getArbitrageClients");
            try
            {
                db.AddInParameter(cmd, "tnAngleSelection", DbType.Int32, tnAngleSelection);
                db.AddInParameter(cmd, "tdCloseoutdate", DbType.DateTime, tdCloseoutdate);
                db.AddInParameter(cmd, "tcFohavingfilter", DbType.String, tcFohavingfilter);
                db.AddInParameter(cmd, "tcExchangecode", DbType.String, tcExchangecode);
                db.AddInParameter(cmd, "tcBooktypecode", DbType.String, tcBooktypecode);
                db.AddInParameter(cmd, "tnSettlement", DbType.Int32, tnSettlement);
                // Sent under the spelling tnOnlyAbitrageclients; the parameter name is a string,
                // so renaming the C# argument does not change what the procedure receives.
                db.AddInParameter(cmd, "tnOnlyAbitrageclients", DbType.Int32, tnOnlyAbitrageclients);
                DBHelper.AddCursor(ref cmd, "io_cursor");
                DataSet ds = db.ExecuteDataSet(cmd);
                // The whole DataSet is returned, not only its first table.
                return ds;
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>Runs the procedure Haircut with the caller's values.</summary>
        public DataSet Haircut(string tcFilename, string tcFirmfilter)
        {
            DbCommand cmd = db.GetStoredProcCommand("Haircut");
            try
            {
                // Both strings are passed through unchanged, and the full DataSet goes back to the
                // caller.
                db.AddInParameter(cmd, "tcFilename", DbType.String, tcFilename);
                db.AddInParameter(cmd, "tcFirmfilter", DbType.String, tcFirmfilter);
                DBHelper.AddCursor(ref cmd, "io_cursor");
                DataSet ds = db.ExecuteDataSet(cmd);
                return ds;
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>Runs the procedure getClearingMembers with the caller's values.</summary>
        public DataSet getClearingMembers(int tnSimplymergefile, DateTime tdCloseoutdate, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcPs03file, string tcPs04file, Model.GetDirPath tcOutputlocation)
        {
            DbCommand cmd = db.GetStoredProcCommand("getClearingMembers");
            try
            {
                db.AddInParameter(cmd, "tnSimplymergefile", DbType.Int32, tnSimplymergefile);
                db.AddInParameter(cmd, "tdCloseoutdate", DbType.DateTime, tdCloseoutdate);
                db.AddInParameter(cmd, "tcExchangecode", DbType.String, tcExchangecode);
                db.AddInParameter(cmd, "tcBooktypecode", DbType.String, tcBooktypecode);
                db.AddInParameter(cmd, "tnSettlement", DbType.Int32, tnSettlement);
                db.AddInParameter(cmd, "tcPs03file", DbType.String, tcPs03file);
                db.AddInParameter(cmd, "tcPs04file", DbType.String, tcPs04file);
                // DirPath is read while parameters are added, so a null location throws before the
                // procedure runs.
                db.AddInParameter(cmd, "tcOutputlocation", DbType.String, tcOutputlocation.DirPath);
                DBHelper.AddCursor(ref cmd, "io_cursor");
                DataSet ds = db.ExecuteDataSet(cmd);
                return ds;
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>Runs the procedure getFOBanScripExport with the caller's values; the outputs come back by name.</summary>
        public DataTable getFOBanScripExport(string tcMarketfile, string tcBannedfile, string tcOperation, DateTime tdTransactiondate, out string tcBannedscrips, out string tcUnbannedscrips)
        {
            DbCommand cmd = db.GetStoredProcCommand("getFOBanScripExport");
            try
            {
                // Unlike Omnenowderivativesbanned, no file path, flag or exchange code is sent
                // here, only the two file names, the operation and the date.
                db.AddInParameter(cmd, "tcMarketfile", DbType.String, tcMarketfile);
                db.AddInParameter(cmd, "tcBannedfile", DbType.String, tcBannedfile);
                db.AddInParameter(cmd, "tcOperation", DbType.String, tcOperation);
                db.AddInParameter(cmd, "tdTransactiondate", DbType.DateTime, tdTransactiondate);
                db.AddOutParameter(cmd, "tcBannedscrips", DbType.String, 4000);
                db.AddOutParameter(cmd, "tcUnbannedscrips", DbType.String, 4000);
                DBHelper.AddCursor(ref cmd, "io_cursor");
                DataSet ds = db.ExecuteDataSet(cmd);
                // Both outputs are read after ExecuteDataSet, each with 4000 characters of room,
                // and each becomes an empty string if the procedure left it null.
                tcBannedscrips = Convert.ToString(db.GetParameterValue(cmd, "tcBannedscrips"));
                tcUnbannedscrips = Convert.ToString(db.GetParameterValue(cmd, "tcUnbannedscrips"));
                return ds.Tables[0];
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>Runs the procedure Omnenowderivativesbanned with the caller's values; the outputs come back by name.</summary>
        public DataTable Omnenowderivativesbanned(string tcFilepath, string tcMarketfile, string tcBannedfile, string tcOperation, out string tcBannedscrips, DateTime tdTransactiondate, out string tcUnbannedscrips, bool tlPriderenfile, string tcExchangecode)
        {
            DbCommand cmd = db.GetStoredProcCommand("Omnenowderivativesbanned");
            try
            {
                db.AddInParameter(cmd, "tcFilepath", DbType.String, tcFilepath);
                db.AddInParameter(cmd, "tcMarketfile", DbType.String, tcMarketfile);
                db.AddInParameter(cmd, "tcBannedfile", DbType.String, tcBannedfile);
                db.AddInParameter(cmd, "tcOperation", DbType.String, tcOperation);
                db.AddOutParameter(cmd, "tcBannedscrips", DbType.String, 4000);
                db.AddInParameter(cmd, "tdTransactiondate", DbType.DateTime, tdTransactiondate);
                db.AddOutParameter(cmd, "tcUnbannedscrips", DbType.String, 4000);
                // The bool is sent as an Int32, 1 for true and 0 for false, so the procedure
                // receives a number rather than a boolean.
                db.AddInParameter(cmd, "tlPriderenfile", DbType.Int32, tlPriderenfile ? 1 : 0);
                db.AddInParameter(cmd, "tcExchangecode", DbType.String, tcExchangecode);
                DBHelper.AddCursor(ref cmd, "io_cursor");
                DataSet ds = db.ExecuteDataSet(cmd);
                // Read only after the run; the two outputs and the first table all come from that
                // one ExecuteDataSet call.
                tcBannedscrips = Convert.ToString(db.GetParameterValue(cmd, "tcBannedscrips"));
                tcUnbannedscrips = Convert.ToString(db.GetParameterValue(cmd, "tcUnbannedscrips"));
                return ds.Tables[0];
            }
            finally
            {
                cmd.Dispose();
            }
        }

        // getMemberShipCode and EscapeSqlLiteral of dalImportHairCut.FileConversionsOtherVersion.cs (out: a library no file holds),
        // copied with that piece's session fields (gcUser, gcServer) named as this class's fields are.
        public DataTable getMemberShipCode(string tcExchange, ref string p_Error)
        {
            // Starts as null and is assigned only from Ld_Datatable, so the method returns
            // whatever table that call gives.
            DataTable loDtable = null;
            string lcquery = string.Empty;
            try
            {


                // Escaped because tcExchange is placed inside a literal in the text saved to
                // option history.
                string query = "select 'X' from dual where '" + EscapeSqlLiteral(tcExchange) + "'='NSE'";
                // A new dalLDClassLibrary is made for the current user on every call, and the
                // query text is passed to OptionHistory together with fixed values as they stand;
                // this method does not run that text itself.
                dalLDClassLibrary dalsave = new dalLDClassLibrary(vCurrUser);
                // Runs before the lookup, so if OptionHistory throws, the lookup never runs but
                // the finally block still does.
                dalsave.OptionHistory("OnlinetickExchange", query, 1704, "X", "", "", 0, true, 1);


                // Reads the default value stored under group MOD_BGRPIMPEXP and code
                // MEMBER_SHIP_CODE, returned in a column named mem_shipcode.
                lcquery = "SELECT defaultvalue as mem_shipcode FROM truendsedefaults ";
                lcquery += "WHERE defaultgroup = 'MOD_BGRPIMPEXP' ";
                lcquery += "AND defaultcode = 'MEMBER_SHIP_CODE' ";
                // UPPER makes both 'y' and 'Y' count as active.
                lcquery += "AND UPPER (activeyn) = 'Y' ";
                // The IS NULL branch is needed because in SQL the test NULL <> 9999 is not true,
                // so rows with no sequence number would otherwise be dropped; only rows numbered
                // exactly 9999 are left out.
                lcquery += "AND (sequencenumber <> 9999 OR sequencenumber IS NULL) ";
                // Each value placed in the text goes through EscapeSqlLiteral, so a quote inside
                // it is doubled and stays within the literal; a null value escapes to null, and C#
                // concatenation then turns it into the empty literal ''.
                lcquery = lcquery + "AND firmnumber = '" + EscapeSqlLiteral(vCurrUser.FirmNumber) + "' ";
                // The caller's tcExchange is matched against the firm number and exchange joined
                // and upper-cased. For firm "F1" and exchange "NSE" it must be "F1NSE".
                lcquery = lcquery + "AND UPPER(firmnumber || exchange) = '" + EscapeSqlLiteral(tcExchange) + "' ";
                // The financial year also comes from vCurrUser, so the lookup always uses the
                // current user's firm and year and never a caller-supplied one.
                lcquery = lcquery + "AND financialyear = '" + EscapeSqlLiteral(vCurrUser.FinancialYear) + "' ";


                // The SQL text is handed whole to Ld_Datatable, which fills loDtable; any error
                // message is read from vobjldclasslibrary on the next line, not thrown here.
                loDtable = vobjldclasslibrary.Ld_Datatable(lcquery);
                // p_Error is always overwritten with the server's message, which may be empty when
                // the query succeeds.
                p_Error = vobjldclasslibrary.gcErrormessage;

                // When ErrorHelper.HasError reports an error, the message is thrown as an
                // Exception; because p_Error is passed by ref, the caller's variable already holds
                // that message even though no table is returned.
                if (ErrorHelper.HasError(p_Error))
                {
                    throw new Exception(p_Error);
                }

                // Reached only when HasError found no error, so the table returned went through
                // that check.
                return loDtable;
            }
            finally
            {
                // Runs after the return value is taken or after an exception, so
                // vobjldclasslibrary goes through DBConnection.Kill on every path, while loDtable
                // was filled beforehand and is still returned.
                DBConnection.Kill(vobjldclasslibrary);
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a SQL string literal; for example
        /// A'B becomes A''B, which the literal reads back as A'B.
        /// </summary>
        private static string EscapeSqlLiteral(string tcValue)
        {
            // Null passes through as null rather than becoming a string; any other value comes
            // back with only its quotes changed.
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
