/*
 * Serves the custodial-trade POA request screens. It lists companies and exchanges, fetches
 * offer-for-sale, buyback and non-POA instruction tables, exports offer-for-sale data and saves
 * requests, mostly by handing off to poainstructions with one shared ldclasslibrary object. The
 * delegated calls report failure through objLD.gcErrormessage instead of throwing, so each method
 * reads that message afterwards and rethrows it. Buyback, offer-for-sale and non-POA saves are
 * gated by a cut-off time compared with the database server's clock from GetServerTime.
 * GetServerTime kills the connection when it finishes, so the methods that call it re-check gcConn
 * and set it up again before delegating.
 */
using System.Linq;
using System.Text;
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml.XPath;
using System.Data.OleDb;
using Model;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using Poatoobligation;

namespace DAL.DayToDay.Demat_Stock_Transfer
{
    public partial class dalCustodialTradesPOARequest
    {
        #region private local variables

        Microsoft.Practices.EnterpriseLibrary.Data.Database objDB;
        string strERRStackTrace;
        /// <summary>
        /// Backing field for CurrUserObj; its FirmNumber is the cdpid used in every SQL statement
        /// here.
        /// </summary>
        Model.modUser objCurrUser;

        #endregion

        #region Constructor
        /// <summary>
        /// The user is stored first because DBHelper.GetDatabase and DBConnection.Initconnection
        /// both take it; Initconnection then prepares the objLD connection that the other methods
        /// use.
        /// </summary>
        public dalCustodialTradesPOARequest(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            objDB = DBHelper.GetDatabase(CurrUserObj);
            objLD = new ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, objLD, "");
        }
        #endregion

        #region Properties

        public Model.modUser CurrUserObj
        {
            get { return objCurrUser; }
            set { objCurrUser = value; }
        }

        #endregion

        #region local variables

        /// <summary>
        /// Shared by all methods: gcConn carries the Oracle connection and transactions, and
        /// gcErrormessage holds the last error left by poainstructions or Ld_Datatable.
        /// </summary>
        ldclasslibrary objLD = null;
        #endregion

        //Method to show CompanyList
        public DataTable getCompanyList(int tnAngleselection, string tcMainstring, string tcSubstring, DateTime tdTransactiondate)
        {
            DataTable resultList = new DataTable();
            poainstructions objpoa = new poainstructions();
            resultList = objpoa.getCompanyListtable(tnAngleselection, 0, tcMainstring, tcSubstring, objLD, tdTransactiondate);
            // poainstructions reports errors only through objLD.gcErrormessage, so the message is
            // checked after the call and raised as an exception.
            strERRStackTrace = objLD.gcErrormessage;
            if (ErrorHelper.HasError(strERRStackTrace))
                throw new Exception(strERRStackTrace);

            return resultList;
        }

        /// <summary>
        /// Method to return Custodial Trades POA Request
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable getCustodialTradesPOARequest(DateTime dPOADate, string cScripfilter, DateTime tdFinancedate, string cCutOffTime, string OptionName, DateTime? dEndDate, string vExchangeCode = " ")
        {
            // The cut-off applies only to these two options, and only when a non-empty,
            // non-midnight time is given; every other option, including the non-POA ones, goes
            // straight to the fetch.
            if ((OptionName == "Offer For Sale" || OptionName == "Buyback") && !string.IsNullOrWhiteSpace(cCutOffTime) && cCutOffTime != "00:00:00")
            {
                TimeSpan cServertime;
                // If the server time can't be parsed, cServertime stays zero, which is never later
                // than any cut-off, so the request is let through.
                TimeSpan.TryParse(GetServerTime(false), out cServertime);
                // The cut-off comes as 24-hour or 12-hour text ("15:30:00", "03:30 PM"); one
                // that can't be read, or midnight, sets no limit.
                TimeSpan cCuttime = DateTime.TryParse(cCutOffTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dCutOff) && dCutOff.TimeOfDay > TimeSpan.Zero ? dCutOff.TimeOfDay : TimeSpan.MaxValue;
                // A buyback with an end date is blocked only on or after that date, and only once
                // the server time passes the cut-off; a buyback without an end date falls to the
                // plain time check below.
                if (OptionName == "Buyback" && dEndDate != null)
                {
                    DateTime setMaturityDate = Convert.ToDateTime(dEndDate);
                    // Formatting and reparsing the end date drops its time of day, so an end date
                    // carrying 14:00 compares as midnight and matches the server date on that same
                    // day.
                    DateTime? MergeDate = DateTime.ParseExact(setMaturityDate.ToString("dd/MMM/yyyy"), "dd/MMM/yyyy", new CultureInfo("en-IN"));
                    // GetServerTime(true) returns the DD/MM/YYYY text built by TO_CHAR, hence this
                    // pattern; an empty result would throw FormatException here.
                    DateTime dtsysDate = DateTime.ParseExact(GetServerTime(true), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    if (dtsysDate >= MergeDate && cServertime > cCuttime)
                        throw new Exception(@"Selected company " + cScripfilter + " no longer eligible for POA Processing.  Kindly contact back office team for further processing.");
                }
                else
                {
                    // Example: a server time of 15:45:10 against a cut-off of "03:30 PM" (15:30)
                    // throws; against a 16:00 cut-off it passes.
                    if (cServertime > cCuttime)
                        throw new Exception(@"Selected company " + cScripfilter + " no longer eligible for POA Processing.  Kindly contact back office team for further processing.");
                }
            }
            // GetServerTime ends with DBConnection.Kill, so after the cut-off check the connection
            // may need setting up again before poainstructions uses it.
            if (objLD.gcConn.State == ConnectionState.Closed)
                DBConnection.Initconnection(CurrUserObj, objLD, "");

            DataTable resultList = new DataTable();
            poainstructions objpoa = new poainstructions();
            // Only "Buyback" takes the buy path with the finance date; every other option, Offer
            // For Sale included, takes the sell path filtered by exchange code, whose default is a
            // single space.
            if (OptionName == "Buyback")
                resultList = objpoa.Offerforbuymarketinstruction(dPOADate, cScripfilter, objLD, tdFinancedate);
            else
                resultList = objpoa.Offerforsellmarketinstruction(dPOADate, cScripfilter, objLD, vExchangeCode);

            strERRStackTrace = objLD.gcErrormessage;
            if (ErrorHelper.HasError(strERRStackTrace))
                throw new Exception(strERRStackTrace);

            return resultList;
        }

        /// <summary>
        /// Method to return Custodial Trades Non POA Request
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable getCustodialTradesNonPOARequest(DateTime dPOADate, string cClientFilter, string cScripFilter, DateTime tdFinanceDate, string OptionName, string vExchangeCode = " ")
        {
            if (objLD.gcConn.State == ConnectionState.Closed)
            {
                string ExeReturnValues = DBConnection.Initconnection(CurrUserObj, objLD, "");
            }
            // Only the exact text "Non-POA Buyback" sets the non-POA flag; any other option is
            // fetched with it false.
            bool bIsNonPoa = OptionName == "Non-POA Buyback" ? true : false;
            DataTable resultList = new DataTable();
            poainstructions objpoa = new poainstructions();
            // dPOADate fills both of the first two date arguments.
            resultList = objpoa.Offerforbuynonpoamarketinstruction(dPOADate, dPOADate, cScripFilter, objLD, tdFinanceDate, cClientFilter, bIsNonPoa);

            strERRStackTrace = objLD.gcErrormessage;
            if (ErrorHelper.HasError(strERRStackTrace))
                throw new Exception(strERRStackTrace);

            return resultList;
        }

        public DataTable GetExchangeList(string mFilterString, string vOptionType)
        {
            DataTable oDt = new DataTable();
            StringBuilder sbDisplayData = new StringBuilder();
            // nvl falls back to the description when an exchange has no code, and to '0' when
            // lid_updated.cval is null.
            sbDisplayData.Append("SELECT nvl(cExchCode,cDesc) as cDesc, nvl(lid_updated.cval,'0') as bEligible from dps8_pc1, lid_updated where cReserve1(+) = lid_updated.nlid and cdpid = '");
            // FirmNumber is spliced into the literal after SqlText doubles any single quote, so a
            // quote in it stays part of the string.
            sbDisplayData.AppendFormat("{0}' ", SqlText(CurrUserObj.FirmNumber));

            oDt = objLD.Ld_Datatable(sbDisplayData.ToString());
            strERRStackTrace = objLD.gcErrormessage;
            if (ErrorHelper.HasError(strERRStackTrace))
                throw new Exception(strERRStackTrace);
            return oDt;
        }

        public DataTable OfferForSellExport(DateTime dPOADate, string cScripfilter, string vExchangeCode, string vExchangeOperation, string vFilePath, out string vOutPutFile)
        {
            DataTable resultList = new DataTable();
            poainstructions objpoa = new poainstructions();
            // The output file name comes back through Offerforsellexport's out argument and is
            // handed to the caller unchanged.
            resultList = objpoa.Offerforsellexport(dPOADate, cScripfilter, objLD, vExchangeCode, vExchangeOperation, vFilePath, out vOutPutFile);
            strERRStackTrace = objLD.gcErrormessage;
            if (ErrorHelper.HasError(strERRStackTrace))
                throw new Exception(strERRStackTrace);
            return resultList;
        }

        /// <summary>
        /// Method to Update Custodial Trades POA Request
        /// </summary>
        /// <returns>string</returns>
        public string setCustodialTradesPOARequest(string tcPoaxmlfile, DateTime tdPoadate, bool IsNonPOA, DateTime? dEndDate, string cCutOffTime, out string vError)
        {
            poainstructions objpoa = new poainstructions();
            string tcResultval = string.Empty; //NC2021-4
            // Unlike the fetch, this check ignores the option and runs for any non-empty,
            // non-midnight cut-off, but it blocks only when an end date is given; without one the
            // save goes ahead at any time.
            if (!string.IsNullOrWhiteSpace(cCutOffTime) && cCutOffTime != "00:00:00")
            {
                TimeSpan cServertime;
                TimeSpan.TryParse(GetServerTime(false), out cServertime);
                // The cut-off comes as 24-hour or 12-hour text ("15:30:00", "03:30 PM"); one
                // that can't be read, or midnight, sets no limit.
                TimeSpan cCuttime = DateTime.TryParse(cCutOffTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dCutOff) && dCutOff.TimeOfDay > TimeSpan.Zero ? dCutOff.TimeOfDay : TimeSpan.MaxValue;
                if (dEndDate != null)
                {
                    DateTime setMaturityDate = Convert.ToDateTime(dEndDate);
                    DateTime? MergeDate = DateTime.ParseExact(setMaturityDate.ToString("dd/MMM/yyyy"), "dd/MMM/yyyy", new CultureInfo("en-IN"));
                    DateTime dtsysDate = DateTime.ParseExact(GetServerTime(true), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    if (dtsysDate >= MergeDate && cServertime > cCuttime)
                        throw new Exception("Selected company no longer eligible for NON POA Processing.  Kindly contact back office team for further processing.");
                }
            }
            if (objLD.gcConn.State == ConnectionState.Closed)
            {
                string ExeReturnValues = DBConnection.Initconnection(CurrUserObj, objLD, "");
            }
            bool result = objpoa.setOfferforbuyupdate(tcPoaxmlfile, objLD, tdPoadate, IsNonPOA);
            // vError carries objLD's message to the caller. A real error throws; when HasError
            // does not flag it but a successful update left DM_INFO in it, the notice that no
            // client qualified is returned; otherwise the result is an empty string.
            vError = objLD.gcErrormessage;
            if (ErrorHelper.HasError(vError))
                throw new Exception(vError);
            else if (result && vError.Contains("DM_INFO"))
                tcResultval = "No POA Request awarded to entire selection as none of the client's meet the criteria of ready buy orders after the trade impact was computed.";//NC2021-4

            return tcResultval;
        }

        //Method to Insert/Update/Delete data
        public string setOfferForSaleRequest(DateTime vPOADate, string vExchangeCode, modCstdlTrdPOAReq vOfferForSaleData, out string vError)
        {
            string strMsg = string.Empty;
            vError = string.Empty;
            // Declared outside the try so that the catch and finally blocks can reach them.
            OracleTransaction objTrans = null;
            StringBuilder str = new StringBuilder();
            OracleConnection conn = null;
            OracleCommand cmd = null;
            try
            {
                // The transaction is opened on objLD's shared connection, which must already be
                // open, because this method never calls Initconnection itself.
                objTrans = objLD.gcConn.BeginTransaction();
                cmd = objLD.gcConn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = objTrans;
                // Binding by name lets :nstkpickup appear twice in one statement with a single
                // parameter, and lets parameters be added in any order regardless of where the SQL
                // names them.
                cmd.BindByName = true;

                if (vOfferForSaleData != null)
                {
                    // Deletion is soft: NMSTATUS is set to 1 and the row stays in the table.
                    if (vOfferForSaleData.IsDeletedRecord)//Delete
                    {
                        str.Append("UPDATE DPOAMPLEDGE_POADET ");
                        str.Append("SET NMSTATUS = 1 WHERE cdpid = :cdpid AND cbenefAccno = :cbenefaccno ");
                        str.Append("AND cscripcode = :cscripcode AND cisincode = :cisincode AND DPREFERENCEDATE = :dpreferencedate ");
                    }
                    else
                    {
                        // A new record is written with MERGE, so saving a key that already exists,
                        // such as a soft-deleted row, updates that row instead of inserting a
                        // second one.
                        if (!vOfferForSaleData.IsExitingRecord)
                        {
                            str.Append("MERGE INTO  DPOAMPLEDGE_POADET a USING (SELECT 1 FROM dual) ");
                            // A row with any status, including a soft-deleted one, counts as
                            // matched, and its NMSTATUS goes back to the column default. The ON
                            // clause leaves NMSTATUS out, as Oracle updates no column it names.
                            str.Append(" ON (a.cdpid = :cdpid AND a.cbenefAccno = :cbenefaccno AND a.cscripcode = :cscripcode AND a.cisincode = :cisincode AND DPREFERENCEDATE = :dpreferencedate)");
                            str.Append(" WHEN MATCHED THEN UPDATE SET cqtyreq = :nstkpickup, cqtypoaoffered = :nstkpickup, nBidrate = :nbidrate, ccategory = :ccategory, cdefaultexchange = :cdefaultexchange, NMSTATUS = DEFAULT ");
                            str.Append(" WHEN NOT MATCHED THEN INSERT (cDpId, cBenefAccno, cScripcode, cIsincode, DPREFERENCEDATE, cqtyreq,cqtypoaoffered, nBidrate, ccategory, cdefaultexchange) ");
                            str.Append(" VALUES (:cdpid, :cbenefaccno, :cscripcode, :cisincode, :dpreferencedate, :nstkpickup, :nstkpickup, :nbidrate, :ccategory, :cdefaultexchange)");
                        }
                        else  //Edit
                        {
                            // Editing changes only quantity and bid rate; category and default
                            // exchange keep their first-saved values, which is why those two
                            // parameters are added only for new records.
                            str.Append("UPDATE DPOAMPLEDGE_POADET ");
                            str.Append("SET cqtyreq = :nstkpickup , cqtypoaoffered = :nstkpickup, nBidrate = :nbidrate ");
                            str.Append("WHERE cdpid = :cdpid AND cbenefAccno = :cbenefaccno ");
                            str.Append("AND cscripcode = :cscripcode AND cisincode = :cisincode AND DPREFERENCEDATE = :dpreferencedate ");
                        }
                    }

                    // The five key parameters are bound in every case, because each of the three
                    // statements filters or merges on them.
                    AddParameter(cmd, "cdpid", CurrUserObj.FirmNumber);
                    AddParameter(cmd, "cbenefaccno", vOfferForSaleData.cClientcode);
                    AddParameter(cmd, "cscripcode", vOfferForSaleData.cScripcode);
                    AddParameter(cmd, "cisincode", vOfferForSaleData.cIsincode);
                    // The reference date is bound as dd/MMM/yyyy text, leaving its conversion to a
                    // DATE to Oracle.
                    AddParameter(cmd, "dpreferencedate", vPOADate.ToString("dd/MMM/yyyy"));
                    if (!vOfferForSaleData.IsDeletedRecord)
                    {
                        AddParameter(cmd, "nstkpickup", vOfferForSaleData.nStkpickup);
                        AddParameter(cmd, "nbidrate", vOfferForSaleData.nBidRate);
                        if (!vOfferForSaleData.IsExitingRecord)
                        {
                            AddParameter(cmd, "ccategory", vOfferForSaleData.cCategory);
                            AddParameter(cmd, "cdefaultexchange", vExchangeCode);
                        }
                    }
                }
                cmd.CommandText = str.ToString();
                cmd.ExecuteNonQuery();

                // The message follows the same three cases: Deleted, Updated for an edit, and
                // Saved for a new record, for example "Record(s) Saved successfully !!! ".
                objTrans.Commit();
                string strMessage = "Saved";
                if (vOfferForSaleData.IsDeletedRecord)
                    strMessage = "Deleted";
                else
                {
                    if (vOfferForSaleData.IsExitingRecord)
                        strMessage = "Updated";
                }
                strMsg = "Record(s) " + strMessage + " successfully !!! ";
            }
            catch (Exception exp)
            {
                // Any failure rolls the statement back and is rethrown with only its message, so
                // the caller sees a plain Exception.
                objTrans.Rollback();
                strMsg = exp.Message;
                throw new Exception(strMsg);
            }
            finally
            {
                cmd.Dispose();
                cmd = null;
            }
            return strMsg;
        }

        //Method to return Server Time

        public string GetServerTime(bool IsDate)
        {
            DataTable resultList = new DataTable();
            string cCurrentTime = string.Empty; //NC2021-4
            StringBuilder str = new StringBuilder();
            try
            {
                // The connection is set up on every call and killed in finally, so callers that go
                // on to use objLD must set it up again.
                string ExeReturnValues = DBConnection.Initconnection(CurrUserObj, objLD, "");

                // The clock is read from the database server, so cut-offs follow the database's
                // time; IsDate picks a DD/MM/YYYY date or a 24-hour HH24:MI:SS time.
                if (IsDate)
                    str.Append("SELECT TO_CHAR(SYSDATE,'DD/MM/YYYY') FROM DUAL");
                else
                    str.Append("SELECT TO_CHAR(SYSDATE,'HH24:MI:SS') FROM DUAL");

                resultList = objLD.Ld_Datatable(str.ToString());
                strERRStackTrace = objLD.gcErrormessage;
                if (ErrorHelper.HasError(strERRStackTrace))
                    throw new Exception(strERRStackTrace);

                // With no row, the empty string is returned.
                if (resultList != null && resultList.Rows.Count > 0) //NC2021-6
                {
                    // Callers parse the date form with dd/MM/yyyy and the time form with
                    // TimeSpan.TryParse.
                    if (IsDate)
                        cCurrentTime = string.Format("{0:dd/MMM/yyyy}", resultList.Rows[0][0]);
                    else
                        cCurrentTime = Convert.ToString(resultList.Rows[0][0]);
                }
            }
            finally
            {
                DBConnection.Kill(objLD);
            }
            return cCurrentTime;
        }

        private static void AddParameter(OracleCommand cmd, string name, object value)
        {
            // A null value becomes DBNull.Value, so Oracle receives SQL NULL.
            cmd.Parameters.Add(new OracleParameter(name, value ?? DBNull.Value));
        }

        private static string SqlText(object value)
        {
            // Doubles single quotes for use inside a quoted SQL literal; null becomes an empty
            // string through Convert.ToString.
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
