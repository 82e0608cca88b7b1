/*
 * Runs one span-penalty journal step against Oracle, chosen by strOptionName. For the calculation
 * and charge-posting options it first uploads the request's file over FTP. It then picks a stored
 * procedure from the option and a sub-code on the request, binds a parameter list built for that
 * option, and runs it inside a transaction that is committed right away. For charge posting and
 * calculation it then reads result rows back into the returned DataTable. Any failure, including
 * errors reported through the library object's gcErrormessage, rolls back a transaction that is
 * still open and returns null with the message in mResult.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    public class dalSpanPenaltyJV
    {
        /// <summary>
        /// oLDGlobal holds what the calls below share: gcConn for the connection, moDataadapter for
        /// the read-back queries and gcErrormessage for errors reported by helpers. muser supplies
        /// the firm number and financial year that start every procedure's parameter list. oCmd is
        /// created during each call and cleared in the finally block.
        /// </summary>
        private Ldcommon.ldclasslibrary oLDGlobal = null; private Model.modUser muser = null; private OracleCommand oCmd = null;

        /// <summary>
        /// Stores the user and passes oLDGlobal to DBConnection.Initconnection; UpdateSpanPenaltyJV
        /// later takes its connection from oLDGlobal.gcConn, so the constructor must run before any
        /// call.
        /// </summary>
        public dalSpanPenaltyJV(Model.modUser currUser)
        {
            oLDGlobal = new Ldcommon.ldclasslibrary();
            muser = currUser;
            DBConnection.Initconnection(currUser, oLDGlobal, "");
        }

        /// <summary>
        /// Returns the rows read after the procedure for sChargePosting and scalculation, an empty
        /// table for sJvDelete and sroundoff, and null on any failure. mResult reports the outcome
        /// in every case, so callers should check it together with the null return.
        /// </summary>
        public DataTable UpdateSpanPenaltyJV(Model.SpanPenaltyJVRequestSC objSpanPenaltyJVRequest, DateTime dtTransDate, string strOptionName, out string mResult, Model.GetDirPath tcOutputlocation)
        {
            // Preset so that a run reaching the return reports success; only the catch block
            // overwrites it.
            mResult = "successful";
            string lcSpName = string.Empty;
            string lcOutputFilePath = string.Empty;
            DataTable dtTransDetails = new DataTable();
            // Declared outside the try so the catch can tell whether a transaction was begun; it
            // is still null if the upload fails, so no rollback is attempted in that case.
            OracleTransaction tran = null;
            string lcFileName = string.Empty;
            string lcFilenameWithPath = string.Empty;
            string lcupdfilename = string.Empty;
            string lcErr = string.Empty;
            try
            {
                lcFileName = objSpanPenaltyJVRequest.cFileName;
                // Only these two options move a file, and the upload runs before any transaction
                // begins, so an upload failure ends the call without touching the database.
                if (strOptionName == "scalculation" || strOptionName == "sChargePosting")
                {
                    lcFilenameWithPath = bllBase.getDownloadPath();
                    // Sends the file found at the download path plus lcFileName. The outcome is
                    // read from oLDGlobal.gcErrormessage on the next line, and a reported error is
                    // thrown so the catch turns it into mResult.
                    ftpservertransfer.WebRequestput.Serverfileupload("", lcFilenameWithPath + lcFileName, lcFileName, oLDGlobal);
                    lcErr = oLDGlobal.gcErrormessage;
                    if (ErrorHelper.HasError(lcErr)) throw new Exception(lcErr);
                    lcOutputFilePath = tcOutputlocation.DirPath;
                    // A fresh GUID in its default hyphenated 36-character form. It is bound only
                    // for scalculation, where it is passed as :CURRUCODE.
                    lcupdfilename = string.Format("{0}", Guid.NewGuid());
                }

                // Option names are compared exactly and case-sensitively. An option or sub-code
                // that matches no branch leaves lcSpName empty, and in that case only the firm and
                // year parameters are bound.
                if (strOptionName == "sJvDelete")
                {
                    // cChangeCriteria selects one of five procedures; all five receive the same
                    // three parameters that are bound further down for sJvDelete.
                    switch (objSpanPenaltyJVRequest.cChangeCriteria)
                    {
                        case "Edit":
                            lcSpName = "usp_edit_SpanPenaltyJV_ChargePosting";
                            break;
                        case "ReCalculate":
                            lcSpName = "usp_delete_SpanPenaltyJV";
                            break;
                        case "Reset":
                            lcSpName = "usp_delete_SpanPenaltyJV_CNDN";
                            break;
                        case "ReJVUpdate":
                            lcSpName = "usp_update_SpanPenaltyJV_ChargePosting";
                            break;
                        case "BillPrefixAndPosting":
                            lcSpName = "usp_update_SpanPenaltyJV_BillPrefixing";
                            break;
                    }
                }
                else if (strOptionName == "sChargePosting")
                {
                    // Three operation codes share the save procedure. Only that procedure gets the
                    // two fixed extra parameters added further down, so it receives eleven
                    // parameters, while the delete-all and the CN/DN procedures receive nine.
                    switch (objSpanPenaltyJVRequest.cOperation)
                    {
                        case "deleteall":
                            lcSpName = "usp_delete_SpanPenaltyJV_All";
                            break;
                        case "deleteJv":
                        case "N":
                        case "deleteCM":
                            lcSpName = "usp_save_SpanPenaltyJV_ChargePosting";
                            break;
                        case "deleteCN":
                        case "deleteDN":
                            lcSpName = "usp_delete_SpanPenaltyJV_SE";
                            break;
                    }
                }
                else if (strOptionName == "scalculation")
                {
                    lcSpName = "usp_Calc_SpanPenaltyJVDetails";
                }
                else if (strOptionName == "sroundoff")
                {
                    // An exact match of cBookTypeCode on "132388" selects its own procedure. Every
                    // other code, null included, falls through to the default round-off procedure.
                    switch (objSpanPenaltyJVRequest.cBookTypeCode)
                    {
                        case "132388":
                            lcSpName = "usp_Calc_SpanPenaltyJV_2nd_Collection";
                            break;
                        default:
                            lcSpName = "usp_RoundOff_SpanPenaltyJV";
                            break;
                    }
                }
                // The command is created for each call, and the finally block disposes it and sets
                // the field back to null.
                oCmd = oLDGlobal.gcConn.CreateCommand();
                oCmd.CommandText = lcSpName;
                oCmd.CommandType = CommandType.StoredProcedure;
                oCmd.Connection = oLDGlobal.gcConn;
                // The transaction covers only the single procedure call; the queries further down
                // run after Commit.
                tran = oLDGlobal.gcConn.BeginTransaction();
                oCmd.Transaction = tran;
                // OracleCommand binds parameters by position unless BindByName is set, and it is
                // not set here. The order of the Add calls below must therefore match the
                // procedure's parameter order, and every option starts with firm number and then
                // financial year.
                oCmd.Parameters.Add(new OracleParameter(":FIRMNO", OracleDbType.Varchar2, muser.FirmNumber, ParameterDirection.Input));
                oCmd.Parameters.Add(new OracleParameter(":FINYEAR", OracleDbType.Varchar2, muser.FinancialYear, ParameterDirection.Input));
                // Exchange, book type, book-type code and settlement number fill positions three
                // to six for every option except sJvDelete.
                if (strOptionName == "scalculation" || strOptionName == "sroundoff" || strOptionName == "sChargePosting")
                {
                    oCmd.Parameters.Add(new OracleParameter(":EXCHANGE", OracleDbType.Varchar2, objSpanPenaltyJVRequest.cExchange, ParameterDirection.Input));
                    oCmd.Parameters.Add(new OracleParameter(":BOOKTYPE", OracleDbType.Varchar2, objSpanPenaltyJVRequest.cBookType, ParameterDirection.Input));
                    oCmd.Parameters.Add(new OracleParameter(":BOOKTYPECODE", OracleDbType.Varchar2, objSpanPenaltyJVRequest.cBookTypeCode, ParameterDirection.Input));
                    oCmd.Parameters.Add(new OracleParameter(":NSTANO", OracleDbType.Int32, objSpanPenaltyJVRequest.nSettlementNo, ParameterDirection.Input));
                }

                // For scalculation the full list has 23 parameters: the six above, these eight,
                // the file name, the GUID, the output path and the six tax and main-file values.
                if (strOptionName == "scalculation")
                {
                    oCmd.Parameters.Add(new OracleParameter(":CMB2", OracleDbType.Date, objSpanPenaltyJVRequest.DTSPANJV, ParameterDirection.Input));
                    oCmd.Parameters.Add(new OracleParameter(":SERIESCODE", OracleDbType.Varchar2, objSpanPenaltyJVRequest.SERIESCODE, ParameterDirection.Input));
                    oCmd.Parameters.Add(new OracleParameter(":CACCCODE", OracleDbType.Varchar2, objSpanPenaltyJVRequest.cAccountCode, ParameterDirection.Input));
                    oCmd.Parameters.Add(new OracleParameter(":NPRODUCTCODE", OracleDbType.Int32, objSpanPenaltyJVRequest.NPRODUCTCODE, ParameterDirection.Input));
                    oCmd.Parameters.Add(new OracleParameter(":CNARRATION1", OracleDbType.Varchar2, objSpanPenaltyJVRequest.cNarration1, ParameterDirection.Input));
                    oCmd.Parameters.Add(new OracleParameter(":CNARRATION2", OracleDbType.Varchar2, objSpanPenaltyJVRequest.cNarration2, ParameterDirection.Input));
                    oCmd.Parameters.Add(new OracleParameter(":CNARRATION3", OracleDbType.Varchar2, objSpanPenaltyJVRequest.cNarration3, ParameterDirection.Input));
                    oCmd.Parameters.Add(new OracleParameter(":CNARRATION4", OracleDbType.Varchar2, objSpanPenaltyJVRequest.cNarration4, ParameterDirection.Input));
                }

                if (strOptionName == "scalculation" || strOptionName == "sChargePosting")
                {
                    // The file name is the same one uploaded above, so the procedure can find the
                    // file under that name.
                    oCmd.Parameters.Add(new OracleParameter(":FILENAME", OracleDbType.Varchar2, lcFileName, ParameterDirection.Input));
                }
                if (strOptionName == "scalculation")
                {
                    oCmd.Parameters.Add(new OracleParameter(":CURRUCODE", OracleDbType.Varchar2, lcupdfilename, ParameterDirection.Input));
                }
                if (strOptionName == "scalculation" || strOptionName == "sChargePosting")
                {
                    // With positional binding, only this parameter's place in the list matters,
                    // whatever name it is given.
                    oCmd.Parameters.Add(new OracleParameter("cOutputPath", OracleDbType.Varchar2, tcOutputlocation.DirPath, ParameterDirection.Input));
                    if (strOptionName == "scalculation")
                    {
                        oCmd.Parameters.Add(new OracleParameter(":CGST", OracleDbType.Varchar2, objSpanPenaltyJVRequest.ccgst, ParameterDirection.Input));
                        oCmd.Parameters.Add(new OracleParameter(":SGST", OracleDbType.Varchar2, objSpanPenaltyJVRequest.csgst, ParameterDirection.Input));
                        oCmd.Parameters.Add(new OracleParameter(":IGST", OracleDbType.Varchar2, objSpanPenaltyJVRequest.cigst, ParameterDirection.Input));
                        oCmd.Parameters.Add(new OracleParameter(":UGST", OracleDbType.Varchar2, objSpanPenaltyJVRequest.cugst, ParameterDirection.Input));
                        oCmd.Parameters.Add(new OracleParameter(":NAPPLYGST", OracleDbType.Int32, objSpanPenaltyJVRequest.napplygst, ParameterDirection.Input));
                        oCmd.Parameters.Add(new OracleParameter(":MAINFILENAME", OracleDbType.Varchar2, objSpanPenaltyJVRequest.lcMainFileName, ParameterDirection.Input));
                    }
                }
                if (strOptionName == "sChargePosting")
                {
                    oCmd.Parameters.Add(new OracleParameter(":CACCODE", OracleDbType.Varchar2, objSpanPenaltyJVRequest.cAccountCode, ParameterDirection.Input));
                    // This comparison uses the name chosen in the switch above, so the two
                    // literals must stay identical or these two parameters are dropped.
                    if (lcSpName == "usp_save_SpanPenaltyJV_ChargePosting")
                    {
                        // Fixed values: charges "PENALTY" and service-tax status "N", both passed
                        // only to the save procedure.
                        oCmd.Parameters.Add(new OracleParameter(":CCHARGES", OracleDbType.Varchar2, "PENALTY", ParameterDirection.Input));
                        oCmd.Parameters.Add(new OracleParameter(":CSERVICETAXSTATUS", OracleDbType.Varchar2, "N", ParameterDirection.Input));
                    }
                }

                // sJvDelete binds just the old and new account codes and a criteria flag after
                // firm and year, whichever of its five procedures was chosen.
                if (strOptionName == "sJvDelete")
                {
                    oCmd.Parameters.Add(new OracleParameter(":CACCODE", OracleDbType.Varchar2, objSpanPenaltyJVRequest.cAccountCode, ParameterDirection.Input));
                    oCmd.Parameters.Add(new OracleParameter(":CNEWACCODE", OracleDbType.Varchar2, objSpanPenaltyJVRequest.cNewAccountCode, ParameterDirection.Input));
                    // Criteria "CM" maps to 2, and any other value, null included, maps to 1.
                    oCmd.Parameters.Add(new OracleParameter(":NCRITERIA", OracleDbType.Int32, objSpanPenaltyJVRequest.Criteria == "CM" ? 2 : 1, ParameterDirection.Input));
                }

                // Round-off adds the bill prefix and the debit and credit posting dates, for nine
                // parameters in all.
                if (strOptionName == "sroundoff")
                {
                    oCmd.Parameters.Add(new OracleParameter(":CBILLPREFIX", OracleDbType.Varchar2, objSpanPenaltyJVRequest.cBillPrefix, ParameterDirection.Input));
                    oCmd.Parameters.Add(new OracleParameter(":DTBILLDRPOSTING", OracleDbType.Date, objSpanPenaltyJVRequest.dtBillDrPosting, ParameterDirection.Input));
                    oCmd.Parameters.Add(new OracleParameter(":DTBILLCRPOSTING", OracleDbType.Date, objSpanPenaltyJVRequest.dtBillCrPosting, ParameterDirection.Input));
                }

                // Commit follows immediately, so a failure in the read-back queries below cannot
                // undo the posted change.
                oCmd.ExecuteNonQuery();
                tran.Commit();
                // Joins the transaction rows to the client master on CTMCODE = CCODE. It keeps
                // rows with NSLAB below zero and NTRANSTYPE 1 for the request's exchange, which is
                // bound as :CEXCHANGE.
                if (strOptionName == "sChargePosting")
                {
                    StringBuilder strQuery = new StringBuilder();
                    strQuery.Append("SELECT A.*,B.CPAN,B.CNAME,B.CSTATE ");
                    strQuery.Append("FROM ALDERIA.SPANPENALTYJVTRANS A ,LD_CLIENTMASTER B ");
                    strQuery.Append("WHERE A.CTMCODE = B.CCODE ");
                    strQuery.Append("AND A.NSLAB< 0 ");
                    strQuery.Append("AND A.NTRANSTYPE = 1 ");
                    strQuery.Append("AND A.CEXCHANGE = :CEXCHANGE");
                    // The adapter is stored on oLDGlobal and replaced for each query.
                    oLDGlobal.moDataadapter = new OracleDataAdapter(strQuery.ToString(), oLDGlobal.gcConn);
                    oLDGlobal.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter(":CEXCHANGE", OracleDbType.Varchar2, objSpanPenaltyJVRequest.cExchange, ParameterDirection.Input));
                    oLDGlobal.moDataadapter.Fill(dtTransDetails);
                    // Fill throws its own errors; this check also throws when gcErrormessage
                    // reports an error.
                    lcErr = oLDGlobal.gcErrormessage;
                    if (ErrorHelper.HasError(lcErr)) throw new Exception(lcErr);

                    // Reads the PENALTY rows of the CM transaction table into a local table; only
                    // dtTransDetails is returned to the caller.
                    DataTable dtCMTransDetails = new DataTable();
                    strQuery = new StringBuilder(@"SELECT * FROM ALDERIA.SPANPENALTYJVCMTRANS WHERE CCHARGES = 'PENALTY'");
                    oLDGlobal.moDataadapter = new OracleDataAdapter(strQuery.ToString(), oLDGlobal.gcConn);
                    oLDGlobal.moDataadapter.Fill(dtCMTransDetails);
                    lcErr = oLDGlobal.gcErrormessage;
                    if (ErrorHelper.HasError(lcErr)) throw new Exception(lcErr);
                }

                // Uses the same join as charge posting, but filters on CCHARGES = 'PENALTY'
                // instead of the exchange, so no parameter is bound.
                if (strOptionName == "scalculation")
                {
                    StringBuilder strQuery = new StringBuilder();
                    strQuery.Append("SELECT A.*,B.CPAN,B.CNAME,B.CSTATE ");
                    strQuery.Append("FROM ALDERIA.SPANPENALTYJVTRANS A ,LD_CLIENTMASTER B ");
                    strQuery.Append("WHERE A.CTMCODE = B.CCODE ");
                    strQuery.Append("AND A.NSLAB< 0 ");
                    strQuery.Append("AND A.NTRANSTYPE = 1 ");
                    strQuery.Append("AND A.CCHARGES = 'PENALTY'");
                    oLDGlobal.moDataadapter = new OracleDataAdapter(strQuery.ToString(), oLDGlobal.gcConn);
                    oLDGlobal.moDataadapter.Fill(dtTransDetails);
                    lcErr = oLDGlobal.gcErrormessage;
                    if (ErrorHelper.HasError(lcErr)) throw new Exception(lcErr);

                    DataTable dtCMTransDetails = new DataTable();
                    strQuery = new StringBuilder(@"SELECT * FROM ALDERIA.SPANPENALTYJVCMTRANS WHERE ccharges = 'PENALTY'");
                    oLDGlobal.moDataadapter = new OracleDataAdapter(strQuery.ToString(), oLDGlobal.gcConn);
                    oLDGlobal.moDataadapter.Fill(dtCMTransDetails);
                    lcErr = oLDGlobal.gcErrormessage;
                    if (ErrorHelper.HasError(lcErr)) throw new Exception(lcErr);
                }

                // This is an empty table for options that ran no query.
                return dtTransDetails;
            }
            catch (Exception ex)
            {
                // An ADO.NET transaction reports a null Connection once it has been committed or
                // rolled back. This check therefore rolls back only a transaction that is still
                // open, for example when the procedure call itself threw.
                if (tran != null && tran.Connection != null)
                    tran.Rollback();
                // The message goes back through mResult, and the null return signals that mResult
                // holds an error.
                mResult = ex.Message;
                return null;
            }
            finally
            {
                // Runs on success and on failure alike: the command is disposed and cleared, and
                // then oLDGlobal is passed to DBConnection.Kill.
                if (oCmd != null)
                {
                    oCmd.Dispose(); oCmd = null;
                }
                DBConnection.Kill(oLDGlobal);
            }
        }
    }
}
