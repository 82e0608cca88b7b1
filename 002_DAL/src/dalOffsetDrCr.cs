/*
 * Runs a set of stored procedures and one library routine, each on behalf of the user object
 * passed to the constructor. The constructor creates a shared ldclasslibrary instance and
 * initializes the connection with it. Each public method then records a history entry through
 * dalLDClassLibrary.OptionHistory and builds a command on a Database obtained from
 * DBHelper.GetDatabase. The string-returning methods catch every exception and hand back its
 * message, so callers must inspect the returned text. SebiMtfOffsetdrcr instead delegates to
 * cashjournal, returns a DataTable, lets errors propagate and calls DBConnection.Kill on the
 * shared instance when it finishes.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public class dalOffsetDrCr
    {

        /// <summary>
        /// Reassigned from DBHelper.GetDatabase at the start of each string-returning method, so it
        /// always holds the database fetched by the most recent call rather than one fixed at
        /// construction.
        /// </summary>
        private Database DBLDCommon;
        private modUser mdlCurrUserObj;
        /// <summary>
        /// The same instance is passed to Initconnection, handed to cashjournal, read for
        /// gcErrormessage and finally given to DBConnection.Kill.
        /// </summary>
        Ldcommon.ldclasslibrary LDCommon = null;

        /// <summary>
        /// LDCommon must be created before Initconnection runs, because the connection is
        /// initialized with it.
        /// </summary>
        public dalOffsetDrCr(Model.modUser vCurrUserObj)
        {
            LDCommon = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(CurrUserObj, LDCommon);
        }

        /// <summary>
        /// Supplies FirmNumber and FinancialYear to most procedures and is passed to DBHelper and
        /// dalLDClassLibrary on every call.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get
            {
                return mdlCurrUserObj;
            }
            set
            {
                mdlCurrUserObj = value;
            }
        }

        /// <summary>
        /// Returns the procedure's o_errormesg output or, on any exception, the exception message.
        /// The start date comes from IDSECOFFSETDATE and the end date from IDOFFSETDATE, the
        /// opposite pairing to the non-CASH branch of Offsetdrcrexepr.
        /// </summary>
        public string ExecYearSpanreverse(Model.OffDeCrExeParm vGetOffDeCrExeParm, string FilePath, string EXCHCODE, string GROUPNAME, string GROUPCODE, int VALLAN, string FileName)
        {
            string strErrormsg = null;
            DBLDCommon = DBHelper.GetDatabase(CurrUserObj);
            DbCommand DBCmd = null;

            try
            {

                // The history text joins the exchange code and VALLAN, e.g. EXCHCODE "AB" and
                // VALLAN 1 give "...CLIENT =AB_1".
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("F1", "EXECUTING YEARSPANREVERSE FOR CLIENT =" + Convert.ToString(EXCHCODE) + "_" + Convert.ToString(VALLAN), 2429, ".OFD", EXCHCODE, GROUPCODE, VALLAN);

                DBCmd = DBLDCommon.GetStoredProcCommand("SPYEARSPANREVERSE");
                // These parameter names contain trailing spaces and are handed to the provider
                // exactly as written.
                DBLDCommon.AddInParameter(DBCmd, "VC_FIRMNUMBER     ", DbType.String, CurrUserObj.FirmNumber);
                DBLDCommon.AddInParameter(DBCmd, "VC_FINANCIALYEAR  ", DbType.String, CurrUserObj.FinancialYear);
                DBLDCommon.AddInParameter(DBCmd, "VC_EXCHANGECODE   ", DbType.String, EXCHCODE);
                DBLDCommon.AddInParameter(DBCmd, "VC_GROUPNAME      ", DbType.String, GROUPNAME);
                DBLDCommon.AddInParameter(DBCmd, "VC_GROUPCODE      ", DbType.String, GROUPCODE);
                DBLDCommon.AddInParameter(DBCmd, "N_VALLAN          ", DbType.Int32, VALLAN);
                DBLDCommon.AddInParameter(DBCmd, "VC_STARTDATE      ", DbType.String, vGetOffDeCrExeParm.IDSECOFFSETDATE);
                DBLDCommon.AddInParameter(DBCmd, "VC_ENDDATE        ", DbType.String, vGetOffDeCrExeParm.IDOFFSETDATE);
                DBLDCommon.AddInParameter(DBCmd, "VC_SERIES         ", DbType.String, vGetOffDeCrExeParm.ICSERIES);
                DBLDCommon.AddInParameter(DBCmd, "VC_OFFSETACCOUNT  ", DbType.String, vGetOffDeCrExeParm.ICOFFSETACCOUNT);
                DBLDCommon.AddInParameter(DBCmd, "VC_PATHOFFILES    ", DbType.String, FilePath);
                DBLDCommon.AddInParameter(DBCmd, "VC_FILENAME    ", DbType.String, FileName);
                DBLDCommon.AddInParameter(DBCmd, "VC_NARRATIONONE   ", DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE1);
                DBLDCommon.AddInParameter(DBCmd, "VC_NARRATIONTWO   ", DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE2);
                DBLDCommon.AddInParameter(DBCmd, "VC_NARRATIONTHREE ", DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE3);
                DBLDCommon.AddInParameter(DBCmd, "VC_NARRATIONFOUR  ", DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE4);
                // Reserves room for up to 4000 characters of message text, which is read back only
                // after execution completes.
                DBLDCommon.AddOutParameter(DBCmd, "o_errormesg", DbType.String, 4000);
                int retundvalue = DBLDCommon.ExecuteNonQuery(DBCmd);
                // The "as string" cast yields null when the output holds DBNull, so a null return
                // here means the procedure set no message.
                strErrormsg = DBLDCommon.GetParameterValue(DBCmd, "o_errormesg") as string;
            }
            catch (Exception errexp)
            {
                // Errors become the return value instead of being rethrown, which is why callers
                // cannot tell success from failure without parsing the text.
                strErrormsg = errexp.Message;
            }
            finally
            {
                // DBCmd is still null if the failure happened before GetStoredProcCommand
                // returned, so it is checked before disposal.
                if (DBCmd != null)
                {
                    DBCmd.Dispose();
                }
            }
            return strErrormsg;
        }

        /// <summary>
        /// Has no catch block, so library errors and errors reported through LDCommon reach the
        /// caller as exceptions. tcOutputfile is filled only by the cashjournal call.
        /// </summary>
        public DataTable SebiMtfOffsetdrcr(Model.OffDeCrExeParm Param, out string tcOutputfile)
        {
            DataTable ldt = null;
            try
            {

                // History for the procedure.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("F1", "EXECUTING SEBIMTFOFFSETDRCR FOR SERIES =" + Convert.ToString(Param.ICSERIES), 1486, ".OFD", Param.ICFIRSTEXCHANGE, "", 0);
                cashandjournal.cashjournal lobjcashandjournal = new cashandjournal.cashjournal();
                // Passes the shared LDCommon together with a freshly created ldclasslibrary as the
                // last argument, uses the download path from bllBase and hard-codes "CASH".
                ldt = lobjcashandjournal.SebiMtfOffsetdrcr(Param.tdTransactiondate, Param.tdEnddate, LDCommon, 0, bllBase.getDownloadPath(), Param.ICSERIES, Param.ICSERIESTAG, Param.ICFIRSTEXCHANGE, Param.ICNARRATIONLINE1, Param.ICNARRATIONLINE2, Param.ICNARRATIONLINE3, Param.ICNARRATIONLINE4, Param.ICOFFSETACCOUNT, out tcOutputfile, Param.INPRODUCTCODE, Param.TCPRODUCTTYPE, "CASH",new Ldcommon.ldclasslibrary());

                // The library reports failure through LDCommon.gcErrormessage rather than by
                // throwing. Turning it into an exception here means the caller gets no table when
                // ErrorHelper.HasError finds an error.
                string errstring = LDCommon.gcErrormessage;
                if (ErrorHelper.HasError(errstring))
                    throw new Exception(errstring);
                return ldt;
            }
            finally
            {
                // DBConnection.Kill is applied to the same LDCommon the constructor initialized,
                // on both the success path and the exception path.
                DBConnection.Kill(LDCommon);
            }
        }

        /// <summary>
        /// Chooses the procedure by an exact, case-sensitive match of OPTIONTYP against "CASH";
        /// every other value runs Spoffsetdrcrexepr. A null OPTIONTYP throws inside the try, so its
        /// message is returned. On success the fixed text is returned because no output parameter
        /// is read.
        /// </summary>
        public string Offsetdrcrexepr(Model.OffDeCrExeParm vGetOffDeCrExeParm)
        {

            string strErrormsg = null;
            DBLDCommon = DBHelper.GetDatabase(CurrUserObj);
            DbCommand DBCmd = null;

            try
            {
                if (vGetOffDeCrExeParm.OPTIONTYP.Equals("CASH"))
                {
                    // History For Details Only
                    new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("F1", "EXECUTING OFFSETDRCR FOR SERIES =" + Convert.ToString(vGetOffDeCrExeParm.ICOFFSETACCOUNT), 1935, ".OFD", vGetOffDeCrExeParm.ICFIRSTEXCHANGE);
                    // Procedure Execution
                    DBCmd = DBLDCommon.GetStoredProcCommand("SPOFFSETDRCR");
                    // Firm and financial year come from the parameter object here, not from
                    // CurrUserObj as in the other methods.
                    DBLDCommon.AddInParameter(DBCmd, "icfirmnumber", DbType.String, vGetOffDeCrExeParm.icfirmnumber);
                    DBLDCommon.AddInParameter(DBCmd, "ICFINANCIALYEAR", DbType.String, vGetOffDeCrExeParm.ICFINANCIALYEAR);
                    // The CASH branch sends IDOFFSETDATE as both start and end date, so the
                    // procedure gets a single-day range.
                    DBLDCommon.AddInParameter(DBCmd, "IDSTARTDATE", DbType.String, vGetOffDeCrExeParm.IDOFFSETDATE);
                    DBLDCommon.AddInParameter(DBCmd, "IDENDDATE", DbType.String, vGetOffDeCrExeParm.IDOFFSETDATE);
                    DBLDCommon.AddInParameter(DBCmd, "IDTRANSACTIONDATE", DbType.String, vGetOffDeCrExeParm.IDTRANSACTIONDATE);
                    DBLDCommon.AddInParameter(DBCmd, "ICFIRSTEXCHANGE", DbType.String, vGetOffDeCrExeParm.ICFIRSTEXCHANGE);
                    // Right-pads the series to five characters, e.g. "AB" becomes "AB" followed by
                    // three spaces. Longer values pass unchanged, and a null series throws and is
                    // caught below.
                    DBLDCommon.AddInParameter(DBCmd, "ICSERIES", DbType.String, vGetOffDeCrExeParm.ICSERIES.PadRight(5, ' '));
                    DBLDCommon.AddInParameter(DBCmd, "INONESIDECREDIT", DbType.Int32, vGetOffDeCrExeParm.INONESIDECREDIT);
                    DBLDCommon.AddInParameter(DBCmd, "inignorebilltobill", DbType.Int32, vGetOffDeCrExeParm.INIGNOREBILLTOBILL);
                    DBLDCommon.AddInParameter(DBCmd, "ININCLUDEMARGIN", DbType.Int32, vGetOffDeCrExeParm.ININCLUDEMARGIN);
                    DBLDCommon.AddInParameter(DBCmd, "ICOFFSETACCOUNT", DbType.String, vGetOffDeCrExeParm.ICOFFSETACCOUNT);
                    DBLDCommon.AddInParameter(DBCmd, "ICNARRATIONLINE1", DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE1);
                    DBLDCommon.AddInParameter(DBCmd, "ICNARRATIONLINE2", DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE2);
                    DBLDCommon.AddInParameter(DBCmd, "ICNARRATIONLINE3", DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE3);
                    DBLDCommon.AddInParameter(DBCmd, "ICNARRATIONLINE4", DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE4);
                    DBLDCommon.AddInParameter(DBCmd, "INPRODUCTCODE", DbType.Int32, vGetOffDeCrExeParm.INPRODUCTCODE);
                    // Only the CASH branch sends the second product code and the ignore-exchange
                    // flag. The other branch sends the second exchange, the product selection and
                    // the ignore-inactive-client flag instead.
                    DBLDCommon.AddInParameter(DBCmd, "Inproductcode2", DbType.Int32, vGetOffDeCrExeParm.INPRODUCTCODE2);
                    DBLDCommon.AddInParameter(DBCmd, "INIGNOREEXCHANGE", DbType.Int32, vGetOffDeCrExeParm.inignoreexchange);

                    int retundvalue = DBLDCommon.ExecuteNonQuery(DBCmd);
                }
                else
                {
                    // History For Details Only
                    new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("F1", "EXECUTING OFFSETDRCR FOR SERIES =" + Convert.ToString(vGetOffDeCrExeParm.ICOFFSETACCOUNT), 1239, ".OFD", vGetOffDeCrExeParm.ICFIRSTEXCHANGE);
                    // Procedure Execution
                    DBCmd = DBLDCommon.GetStoredProcCommand("Spoffsetdrcrexepr");
                    // The non-CASH branch is logged under label 1239 instead of 1935 and passes
                    // IDOFFSETDATE to IDSTARTDATE and IDSECOFFSETDATE to IDENDDATE, a two-date
                    // range.
                    DBLDCommon.AddInParameter(DBCmd, "icfirmnumber", DbType.String, vGetOffDeCrExeParm.icfirmnumber);
                    DBLDCommon.AddInParameter(DBCmd, "ICFINANCIALYEAR", DbType.String, vGetOffDeCrExeParm.ICFINANCIALYEAR);
                    DBLDCommon.AddInParameter(DBCmd, "IDSTARTDATE", DbType.String, vGetOffDeCrExeParm.IDOFFSETDATE);
                    DBLDCommon.AddInParameter(DBCmd, "IDENDDATE", DbType.String, vGetOffDeCrExeParm.IDSECOFFSETDATE);
                    DBLDCommon.AddInParameter(DBCmd, "IDTRANSACTIONDATE", DbType.String, vGetOffDeCrExeParm.IDTRANSACTIONDATE);
                    DBLDCommon.AddInParameter(DBCmd, "ICFIRSTEXCHANGE", DbType.String, vGetOffDeCrExeParm.ICFIRSTEXCHANGE);
                    DBLDCommon.AddInParameter(DBCmd, "ICSECONDEXCHANGE", DbType.String, vGetOffDeCrExeParm.ICSECONDEXCHANGE);
                    // Unlike the CASH branch, the series is passed without padding.
                    DBLDCommon.AddInParameter(DBCmd, "ICSERIES", DbType.String, vGetOffDeCrExeParm.ICSERIES);
                    DBLDCommon.AddInParameter(DBCmd, "INONESIDECREDIT", DbType.Int32, vGetOffDeCrExeParm.INONESIDECREDIT);
                    DBLDCommon.AddInParameter(DBCmd, "inignorebilltobill", DbType.Int32, vGetOffDeCrExeParm.INIGNOREBILLTOBILL);
                    DBLDCommon.AddInParameter(DBCmd, "ININCLUDEMARGIN", DbType.Int32, vGetOffDeCrExeParm.ININCLUDEMARGIN);
                    DBLDCommon.AddInParameter(DBCmd, "ICOFFSETACCOUNT", DbType.String, vGetOffDeCrExeParm.ICOFFSETACCOUNT);
                    DBLDCommon.AddInParameter(DBCmd, "ICNARRATIONLINE1", DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE1);
                    DBLDCommon.AddInParameter(DBCmd, "ICNARRATIONLINE2", DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE2);
                    DBLDCommon.AddInParameter(DBCmd, "ICNARRATIONLINE3", DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE3);
                    DBLDCommon.AddInParameter(DBCmd, "ICNARRATIONLINE4", DbType.String, vGetOffDeCrExeParm.ICNARRATIONLINE4);
                    DBLDCommon.AddInParameter(DBCmd, "INPRODUCTSELECTION", DbType.Int32, vGetOffDeCrExeParm.INPRODUCTSELECTION);
                    DBLDCommon.AddInParameter(DBCmd, "INPRODUCTCODE", DbType.Int32, vGetOffDeCrExeParm.INPRODUCTCODE);
                    DBLDCommon.AddInParameter(DBCmd, "inignoreinactiveclient", DbType.Int32, vGetOffDeCrExeParm.inignoreinactiveclient);

                    int retundvalue = DBLDCommon.ExecuteNonQuery(DBCmd);
                }
                // Reached only when ExecuteNonQuery returns without throwing, so this fixed text
                // marks that the call completed.
                strErrormsg = "EXECUTED PROCEDURE";
            }
            catch (Exception errexp)
            {
                strErrormsg = errexp.Message;
            }
            finally
            {
                if (DBCmd != null)
                    DBCmd.Dispose();
            }
            return strErrormsg;
        }

        /// <summary>
        /// Option "P" selects SpBulkVouchDelP and "H" selects SpBulkVouchDelH, with identical
        /// voucher-range parameters. The match is case-sensitive.
        /// </summary>
        public string SPBulkVouchDel(string tcStarVou, string tcEndVou, string Option)
        {
            string strErrormsg = null;
            DBLDCommon = DBHelper.GetDatabase(CurrUserObj);
            DbCommand DBCmd = null;
            try
            {
                // The two options log under labels 1632 and 1634, and the "H" history call passes
                // one extra empty argument.
                if (Option == "P")
                {
                    // History
                    new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("F1", "Exeecuting SpBulkVouchDelP", 1632, ".OFD", "");

                    DBCmd = DBLDCommon.GetStoredProcCommand("SpBulkVouchDelP");
                    DBLDCommon.AddInParameter(DBCmd, "icfirmnumber", DbType.String, CurrUserObj.FirmNumber);
                    DBLDCommon.AddInParameter(DBCmd, "ICFINANCIALYEAR", DbType.String, CurrUserObj.FinancialYear);
                    DBLDCommon.AddInParameter(DBCmd, "TCSTARVOU", DbType.String, tcStarVou);
                    DBLDCommon.AddInParameter(DBCmd, "TCENDVOU", DbType.String, tcEndVou);
                }
                else if (Option == "H")
                {
                    // History
                    new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("F1", "Exeecuting SpBulkVouchDelH", 1634, ".OFD", "", "");

                    DBCmd = DBLDCommon.GetStoredProcCommand("SpBulkVouchDelH");
                    DBLDCommon.AddInParameter(DBCmd, "icfirmnumber", DbType.String, CurrUserObj.FirmNumber);
                    DBLDCommon.AddInParameter(DBCmd, "ICFINANCIALYEAR", DbType.String, CurrUserObj.FinancialYear);
                    DBLDCommon.AddInParameter(DBCmd, "TCSTARVOU", DbType.String, tcStarVou);
                    DBLDCommon.AddInParameter(DBCmd, "TCENDVOU", DbType.String, tcEndVou);
                }
                // Shared by both branches; any Option other than "P" or "H" reaches this call with
                // DBCmd still null.
                int retundvalue = DBLDCommon.ExecuteNonQuery(DBCmd);
                strErrormsg = "EXECUTED PROCEDURE";
            }
            catch (Exception errexp)
            {
                strErrormsg = errexp.Message;
            }
            finally
            {
                if (DBCmd != null)
                    DBCmd.Dispose();
            }
            return strErrormsg;
        }

        /// <summary>
        /// The string "0" selects the whole-year procedure, and any other value is treated as a day
        /// count. For example, "30" runs SPSERVICENILBROKERAGEDAYS with NDAYS "30", label 1398 and
        /// history text "...FOR DAYS :30". A null argument throws at Equals inside the try and its
        /// message is returned.
        /// </summary>
        public string NilBrokerage(string NilBrokerage)
        {
            string strErrormsg = null;
            DBLDCommon = DBHelper.GetDatabase(CurrUserObj);
            DbCommand DBCmd = null;

            try
            {
                int Lblid = NilBrokerage.Equals("0") ? 2717 : 1398;
                string tcText = NilBrokerage.Equals("0") ? "EXECUTING NILBROKERAGE FOR YEAR :" + CurrUserObj.FinancialYear : "EXECUTING NILBROKERAGE FOR DAYS :" + Convert.ToString(NilBrokerage);
                // Logged under the "COM" category, whereas the other methods use "F1".
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("COM", tcText, Lblid, ".OFD", "");

                if (NilBrokerage.Equals("0"))
                    DBCmd = DBLDCommon.GetStoredProcCommand("SPSERVICENILBROKERAGEYEAR");
                else
                    DBCmd = DBLDCommon.GetStoredProcCommand("SPSERVICENILBROKERAGEDAYS");
                DBLDCommon.AddInParameter(DBCmd, "ICFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                DBLDCommon.AddInParameter(DBCmd, "ICFINANCIALYEAR", DbType.String, CurrUserObj.FinancialYear);
                // Only the days procedure takes NDAYS, and the day count is sent as a string; the
                // year procedure receives firm and year alone.
                if (!NilBrokerage.Equals("0"))
                {
                    DBLDCommon.AddInParameter(DBCmd, "NDAYS", DbType.String, NilBrokerage);
                }
                DBLDCommon.ExecuteNonQuery(DBCmd);
                strErrormsg = "EXECUTED PROCEDURE";
            }
            catch (Exception errexp)
            {
                strErrormsg = errexp.Message;
            }
            finally
            {
                // Disposes the command whether or not execution succeeded, while DBLDCommon itself
                // is left to be replaced on the next call.
                if (DBCmd != null)
                    DBCmd.Dispose();
            }
            return strErrormsg;
        }


    }
}
