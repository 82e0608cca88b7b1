using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;
using DAL;
using Oracle.ManagedDataAccess.Client;
using Model.DayToDay.Demat_Stock_Transfer;

namespace DAL.DayToDay.Demat_Stock_Transfer
{
    /// <summary>
    /// Each public method closes the shared connection in finally. Methods that do not reopen it
    /// rely on it still being open from the constructor.
    /// </summary>
    public partial class dalCustodialTradesPOARequest : DalDispose
    {
        Database _database;
        Model.modUser currUserObj;
        string _errormsg;
        ldclasslibrary ldclassLibraryObj = null;

        /// <summary>
        /// Opens the connection once here; later calls reopen it only where they check the state.
        /// </summary>
        public dalCustodialTradesPOARequest(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            _database = DBHelper.GetDatabase(CurrUserObj);
            ldclassLibraryObj = new ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, ldclassLibraryObj, "");
        }

        public modUser CurrUserObj
        {
            get
            {
                return this.currUserObj;
            }
            set
            {
                this.currUserObj = value;
            }
        }
        // To Get List of Companies
        public DataTable getCompanyList(int tnAngleselection, string tcMainstring, string tcSubstring, DateTime tdTransactiondate)
        {
            DataTable dtResult = new DataTable();
            try
            {
                poainstructions objPoainstructions = new poainstructions();
                dtResult = objPoainstructions.getCompanyListtable(tnAngleselection, 0, tcMainstring, tcSubstring, ldclassLibraryObj, tdTransactiondate);

                // The library reports failures through gcErrormessage rather than by throwing, so
                // each call turns a set message into an exception.
                _errormsg = ldclassLibraryObj.gcErrormessage;

                if (ErrorHelper.HasError(_errormsg))
                {
                    throw new Exception(_errormsg);
                }
            }
            finally
            {
                DBConnection.Kill(ldclassLibraryObj);
            }
            return dtResult;
        }

        /// <summary>
        ///  to get POA instructions based on date
        /// </summary>
        /// <param name="dPOADate"></param>
        /// <returns></returns>
        public DataTable getCustodialTradesPOARequest(DateTime dPOADate, String cScripfilter, DateTime tdFinancedate, string cCutOffTime, string OptionName, DateTime? dEndDate, string vExchangeCode = " ", int tnIncludePledgestocks = 0)
        {
            if (OptionName == Option.CstlPOAReq) new dalLDClassLibrary(CurrUserObj).OptionHistory(Option.DayToDay_StockTransfer, Option.CstlPOAReq, 2710, Option.CstlPOAReqNFLabel);
            if (OptionName == Option.CstlNonPOAReq) new dalLDClassLibrary(CurrUserObj).OptionHistory(Option.DayToDay_StockTransfer, Option.CstlNonPOAReq, 2752, Option.CstlPOAReqNFLabel);

            if (OptionName == Option.OfferForSaleInstructions) new dalLDClassLibrary(CurrUserObj).OptionHistory(Option.DayToDay_StockTransfer, Option.OfferForSaleInstructions, 2726, Option.CstlPOAReqNFLabel);

            // Only POA requests and offer-for-sale instructions are time-gated; a blank cut-off or
            // "12:00 AM" means no cut-off at all.
            if ((OptionName == Option.OfferForSaleInstructions || OptionName == Option.CstlPOAReq) && !string.IsNullOrWhiteSpace(cCutOffTime) && cCutOffTime != "12:00 AM")
            {
                TimeSpan tServerCurrentTime;
                // TryParse results are not checked, so a string that does not parse leaves the
                // value at TimeSpan.Zero and the comparison runs on that.
                var boolServerCurrentTime = TimeSpan.TryParse(GetServerTime(false), out tServerCurrentTime);
                TimeSpan tCutOffTime;
                var boolCutOffTime = TimeSpan.TryParse(cCutOffTime, out tCutOffTime);

                // With an end date, POA requests are blocked only when the server date is on or
                // after that date and the server time is past the cut-off. On the day before the
                // end date, entry is allowed at any hour.
                if (OptionName == Option.CstlPOAReq && dEndDate != null)
                {
                    DateTime dtCutOffTime;
                    DateTime dtradesIndateTime;
                    // Both sides are cut to a date in dd/MM/yyyy, so the comparison ignores time
                    // of day.
                    dtCutOffTime = DateTime.ParseExact(Convert.ToDateTime(dEndDate).ToString("dd/MM/yyyy"), "dd/MM/yyyy", new CultureInfo("en-US"));
                    // GetServerTime(true) formats the date with the current culture, so this parse
                    // only succeeds when that culture renders it as dd/MM/yyyy.
                    dtradesIndateTime = DateTime.ParseExact(GetServerTime(true), "dd/MM/yyyy", new CultureInfo("en-US"));

                    if (dtradesIndateTime >= dtCutOffTime && tServerCurrentTime > tCutOffTime)
                        throw new System.Exception("Entry for Script " + cScripfilter + " has been blocked");
                }
                else if (tServerCurrentTime > tCutOffTime)
                    throw new System.Exception("Entry for Script " + cScripfilter + " has been blocked");
            }

            // GetServerTime kills the connection in its finally block, so it must be reopened here
            // before the instruction query.
            if (ldclassLibraryObj.gcConn.State == ConnectionState.Closed)
                DBConnection.Initconnection(CurrUserObj, ldclassLibraryObj, "");

            DataTable dtInstructions = new DataTable();
            try
            {
                poainstructions objPoainstructions = new poainstructions();
                // Only CstlPOAReq goes to the buy query, with pledge stocks; every other option
                // goes to the sell query, with the exchange code.
                if (OptionName == Option.CstlPOAReq)
                    dtInstructions = objPoainstructions.Offerforbuymarketinstruction(dPOADate, cScripfilter, ldclassLibraryObj, tdFinancedate, tnIncludePledgestocks);
                else
                    dtInstructions = objPoainstructions.Offerforsellmarketinstruction(dPOADate, cScripfilter, ldclassLibraryObj, vExchangeCode);

                _errormsg = ldclassLibraryObj.gcErrormessage;

                if (ErrorHelper.HasError(_errormsg))
                {
                    throw new Exception(_errormsg);
                }
            }
            finally
            {
                DBConnection.Kill(ldclassLibraryObj);
            }

            return dtInstructions;
        }

        ///  to Get Non-POA Instructions based on Date
        public DataTable getCustodialTradesNonPOARequest(DateTime dPOADate, String cClientFilter, String cScripFilter, DateTime tdFinanceDate, string OptionName, string vExchangeCode = " ")
        {
            if (ldclassLibraryObj.gcConn.State == ConnectionState.Closed)
                DBConnection.Initconnection(CurrUserObj, ldclassLibraryObj, "");

            // The non-POA flag is set only for the CstlNonPOAReq option.
            bool bInPOANo = (OptionName == Option.CstlNonPOAReq) ? true : false;

            DataTable dtInstructions = new DataTable();
            try
            {
                poainstructions objPoainstructions = new poainstructions();
                // The same dPOADate is passed for both date arguments.
                dtInstructions = objPoainstructions.Offerforbuynonpoamarketinstruction(dPOADate, dPOADate, cScripFilter, ldclassLibraryObj, tdFinanceDate, cClientFilter, bInPOANo);

                _errormsg = ldclassLibraryObj.gcErrormessage;
                if (ErrorHelper.HasError(_errormsg))
                {
                    throw new Exception(_errormsg);
                }
            }
            finally
            {
                DBConnection.Kill(ldclassLibraryObj);
            }
            return dtInstructions;
        }

        public DataTable GetExchangeList(string mFilterString, string vOptionType)
        {
            DataTable dtExchangeList = new DataTable();
            try
            {
                StringBuilder buildSQL = new StringBuilder();
                buildSQL.Append("SELECT ");
                // The firm number is written straight into the SQL text, so only the current
                // user's firm's markets are listed.
                buildSQL.AppendFormat(" Mkbr_mkt_code, nvl(mkbr_mkt_name, mkbr_mkt_code) mkbr_mkt_name FROM sett_mst WHERE sett_firm_no = {0} ", CurrUserObj.FirmNumber);
                dtExchangeList = ldclassLibraryObj.Ld_Datatable(buildSQL.ToString());
                _errormsg = ldclassLibraryObj.gcErrormessage;
                if (ErrorHelper.HasError(_errormsg))
                {
                    throw new Exception(_errormsg);
                }
            }
            finally
            {
                DBConnection.Kill(ldclassLibraryObj);
            }
            return dtExchangeList;
        }

        public DataTable OfferForSellExport(DateTime dPOADate, string cScripfilter, string vExchangeCode, string vExchangeOperation, string vFilePath, out string vOutPutFile)
        {
            DataTable dtInstructions = new DataTable();
            try
            {
                poainstructions objPoainstructions = new poainstructions();
                // vOutPutFile is whatever the export routine assigns; this layer only passes it
                // back.
                dtInstructions = objPoainstructions.Offerforsellexport(dPOADate, cScripfilter, ldclassLibraryObj, vExchangeCode, vExchangeOperation, vFilePath, out vOutPutFile);
                _errormsg = ldclassLibraryObj.gcErrormessage;
                if (ErrorHelper.HasError(_errormsg))
                {
                    throw new Exception(_errormsg);
                }
            }
            finally
            {
                DBConnection.Kill(ldclassLibraryObj);
            }
            return dtInstructions;
        }

        /// <summary>
        /// To set POA and Non-POA Trades
        /// </summary>
        /// <param name="tcPoaxmlfile"></param>
        /// <param name="tdPoadate"></param>
        /// <param name="IsNonPOA"></param>
        /// <param name="dEndDate"></param>
        /// <param name="cCutOffTime"></param>
        /// <param name="vError"></param>
        /// <returns></returns>
        public string setCustodialTradesPOARequest(String tcPoaxmlfile, DateTime tdPoadate,
                                                   bool IsNonPOA, DateTime? dEndDate, string cCutOffTime, out string vError)
        {
            if (IsNonPOA) new dalLDClassLibrary(CurrUserObj).OptionHistory(Option.DayToDay_StockTransfer, Option.CstlPOAReqNF, 2752, Option.CstlPOAReqNFLabel);
            else new dalLDClassLibrary(CurrUserObj).OptionHistory(Option.DayToDay_StockTransfer, Option.CstlPOAReq, 2710, Option.CstlPOAReqNFLabel);

            poainstructions objPoainstructions = new poainstructions();
            string newTradescripts = string.Empty;

            try
            {

                // Unlike the read path, the upload path is blocked only when an end date is given;
                // with no end date, the cut-off time is ignored.
                if (!string.IsNullOrWhiteSpace(cCutOffTime) && cCutOffTime != "12:00 AM")
                {
                    TimeSpan tServerCurrentTime;
                    var boolServerCurrentTime = TimeSpan.TryParse(GetServerTime(false), out tServerCurrentTime);
                    TimeSpan tCutOffTime;
                    var boolCutOffTime = TimeSpan.TryParse(cCutOffTime, out tCutOffTime);

                    if (dEndDate != null)
                    {
                        DateTime dtCutOffTime;
                        DateTime dtradesIndateTime;
                        dtCutOffTime = DateTime.ParseExact(Convert.ToDateTime(dEndDate).ToString("dd/MM/yyyy"), "dd/MM/yyyy", new CultureInfo("en-US"));
                        dtradesIndateTime = DateTime.ParseExact(GetServerTime(true), "dd/MM/yyyy", new CultureInfo("en-US"));

                        if (dtradesIndateTime >= dtCutOffTime && tServerCurrentTime > tCutOffTime)
                            throw new System.Exception("Trades can't be uploaded, cut off time has been expired.");
                    }
                }

                // The cut-off check above calls GetServerTime, which closes the connection, so
                // this reopen has to come after it.
                if (ldclassLibraryObj.gcConn.State == ConnectionState.Closed)
                    DBConnection.Initconnection(CurrUserObj, ldclassLibraryObj, "");

                bool tpoasetresult = objPoainstructions.setOfferforbuyupdate(tcPoaxmlfile, ldclassLibraryObj, tdPoadate, IsNonPOA);
                vError = ldclassLibraryObj.gcErrormessage;

                if (ErrorHelper.HasError(vError))
                {
                    throw new Exception(vError);
                }

                // Reaching this line means HasError did not treat vError as an error, yet it can
                // still carry a duplicate notice. That notice becomes the returned message instead
                // of an exception.
                if (tpoasetresult && vError.Contains("Duplicate"))
                    newTradescripts = "Trades already exits.";

            }
            finally
            {
                DBConnection.Kill(ldclassLibraryObj);
            }

            return newTradescripts;
        }

        /// <summary>
        ///  to set offer for sale instructions
        /// </summary>
        /// <param name="vPOADate"></param>
        /// <param name="vExchangeCode"></param>
        /// <param name="vOfferForSaleData"></param>
        /// <param name="vError"></param>
        public string setOfferForSaleRequest(DateTime vPOADate, string vExchangeCode, modCstdlTrdPOAReq vOfferForSaleData, out string vError)
        {
            new dalLDClassLibrary(CurrUserObj).OptionHistory(Option.DayToDay_StockTransfer, Option.OfferForSaleInstructions, 2726, Option.CstlPOAReqNFLabel);

            string vOutputMsg = string.Empty;
            vError = string.Empty;

            OracleTransaction vTransaction = null;
            StringBuilder qs = new StringBuilder();
            OracleConnection vconnection = null;
            OracleCommand oraCom = null;
            try
            {

                // This method uses the connection without checking its state or closing it, so the
                // connection must be open when it is called.
                vTransaction = ldclassLibraryObj.gcConn.BeginTransaction();
                oraCom = ldclassLibraryObj.gcConn.CreateCommand();
                oraCom.CommandType = CommandType.Text;
                oraCom.Transaction = vTransaction; ;
                // Parameters are bound by name, so their Add order need not follow the placeholder
                // order in each statement.
                oraCom.BindByName = true;

                if (vOfferForSaleData != null)
                {
                    // Delete takes precedence over the existing-record flag; a record flagged both
                    // ways is deleted, not updated.
                    if (vOfferForSaleData.IsDeletedRecord)
                    {
                        qs.Append("Delete From qrytbasical ");
                        qs.Append("Where firm_no = :FirmNo and clm_mtf_cl_code = :ClientCode ");
                        qs.Append("and clm_scrip_cd = :ScripCode and clm_isin_cd = :IsinCode And clt_trans_dt = :TransDate");
                        oraCom.Parameters.Add("FirmNo", CurrUserObj.FirmNumber);
                        oraCom.Parameters.Add("ClientCode", vOfferForSaleData.cClientcode);
                        oraCom.Parameters.Add("ScripCode", vOfferForSaleData.cScripcode);
                        oraCom.Parameters.Add("IsinCode", vOfferForSaleData.cIsincode);
                        // The date is bound as dd/MM/yyyy text, not as a date, so matching
                        // clt_trans_dt depends on Oracle converting this string.
                        oraCom.Parameters.Add("TransDate", vPOADate.ToString("dd/MM/yyyy"));
                    }
                    else if (vOfferForSaleData.IsExitingRecord == false)
                    {
                        qs.Append("Insert Into qrytbasical ( clm_mtf_cl_code, clm_scrip_cd, clm_isin_cd, clt_trans_dt, ");
                        qs.Append("			clm_fof_qty, clm_mkt_offcrqty, clm_category_cd, clt_mold_status )			");
                        qs.Append("Values ( :ClientCode, :ScripCode, :IsinCode, :TransDate, :StkPickup, :BidRate, :Category, :ExchangeCode)");
                        oraCom.Parameters.Add("ClientCode", vOfferForSaleData.cClientcode);
                        oraCom.Parameters.Add("ScripCode", vOfferForSaleData.cScripcode);
                        oraCom.Parameters.Add("IsinCode", vOfferForSaleData.cIsincode);
                        oraCom.Parameters.Add("TransDate", vPOADate.ToString("dd/MM/yyyy"));
                        oraCom.Parameters.Add("StkPickup", vOfferForSaleData.nStkpickup);
                        oraCom.Parameters.Add("BidRate", vOfferForSaleData.nBidRate);
                        oraCom.Parameters.Add("Category", vOfferForSaleData.cCategory);
                        oraCom.Parameters.Add("ExchangeCode", vExchangeCode);
                    }
                    else
                    {
                        qs.Append("Update qrytbasical ");
                        qs.Append("Set clm_fof_qty = :StkPickup, clm_mkt_offcrqty = :BidRate ");
                        qs.Append("Where firm_no = :FirmNo and clm_mtf_cl_code = :ClientCode ");
                        qs.Append("and clm_scrip_cd = :ScripCode and clm_isin_cd = :IsinCode And clt_trans_dt = :TransDate");
                        oraCom.Parameters.Add("StkPickup", vOfferForSaleData.nStkpickup);
                        oraCom.Parameters.Add("BidRate", vOfferForSaleData.nBidRate);
                        oraCom.Parameters.Add("FirmNo", CurrUserObj.FirmNumber);
                        oraCom.Parameters.Add("ClientCode", vOfferForSaleData.cClientcode);
                        oraCom.Parameters.Add("ScripCode", vOfferForSaleData.cScripcode);
                        oraCom.Parameters.Add("IsinCode", vOfferForSaleData.cIsincode);
                        oraCom.Parameters.Add("TransDate", vPOADate.ToString("dd/MM/yyyy"));
                    }
                }
                oraCom.CommandText = qs.ToString();
                oraCom.ExecuteNonQuery();
                vTransaction.Commit();

                // The status word is chosen in the same order as the statement above: deleted,
                // then updated, else inserted.
                string statusText = "inserted";
                if (vOfferForSaleData.IsDeletedRecord) statusText = "deleted";
                else if (vOfferForSaleData.IsExitingRecord) statusText = "updated";

                vOutputMsg = "Offer for sale instructions has been " + statusText + " successfully";

            }
            catch (Exception exp)
            {
                // A failure rolls back the statement and surfaces only the message text to the
                // caller.
                vTransaction.Rollback();
                vOutputMsg = exp.Message;
                throw new Exception(vOutputMsg);
            }
            finally
            {
                oraCom.Dispose();
                oraCom = null;
            }


            return vOutputMsg;
        }

        /// <summary> 
        /// To get server date or time based on the condition
        /// </summary> 
        /// <param name="IsDate">It returns date if it is true else returns server time based on time validation</param>
        /// <returns></returns>
        public string GetServerTime(bool IsDate)
        {
            DataTable dtServerDetials = new DataTable();
            string strServerTime = string.Empty;
            StringBuilder stringBuilder = new StringBuilder();
            try
            {
                // This method opens its own connection and closes it in finally, so every call
                // leaves ldclassLibraryObj closed for the caller.
                string result = DBConnection.Initconnection(CurrUserObj, ldclassLibraryObj, "");
                if (IsDate)
                    stringBuilder.Append(@"SELECT trunc(SYSDATE) FROM DUAL");
                else
                    stringBuilder.Append(@"SELECT TO_CHAR(SYSDATE,'hh:mi AM') FROM DUAL");

                dtServerDetials = ldclassLibraryObj.Ld_Datatable(stringBuilder.ToString());
                _errormsg = ldclassLibraryObj.gcErrormessage;

                if (ErrorHelper.HasError(_errormsg))
                    throw new Exception(_errormsg);

                if (dtServerDetials != null && dtServerDetials.Rows.Count > 0)
                {
                    if (IsDate)
                        strServerTime = string.Format("{0}", dtServerDetials.Rows[0][0]);
                    else
                        strServerTime = Convert.ToString(dtServerDetials.Rows[0][0]);
                }
            }
            finally
            {
                DBConnection.Kill(ldclassLibraryObj);
            }
            // Returns an empty string when the query yields no row.
            return strServerTime;
        }
    }
}
