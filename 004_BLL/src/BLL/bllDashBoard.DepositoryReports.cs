/*
 * Builds the depository reports for the dashboard: the CDSL closing date, holding, statement and
 * ledger, and the NSDL transaction and ledger reports. Each method asks a fresh DAL.dalDashBoard
 * for data, passing the shared CurrUserObj, and then shapes or checks the result. The holding
 * report first resolves its default dates, normalises the client code, logs its inputs and then
 * fetches the data. It can throw when no data comes back, and it builds note text from the
 * MSG_BROUCHER_RELEASE table. The NSDL methods first settle the user's authorisation flag on
 * CurrUserObj, and a row mapper turns holding rows into report models with masked contact fields.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.AccessControl;
using System.Security.Policy;
using System.Text;

namespace BLL
{
    public partial class bllDashBoard : BllDisposable
    {
        /// <summary>
        /// Returns the closing date as text and also through the out parameter, logging a start and
        /// an end entry around the lookup; with no usable value both carry default(DateTime).
        /// </summary>
        public string GetCDSLClosingDate22(out DateTime vClosingDate)
        {
            XmlFileWriter.FileWrite("GetCDSLClosingDate", "Start");

            vClosingDate = default(DateTime);
            DataTable vClosingDateTable = new DAL.dalDashBoard(CurrUserObj).GetCDSLClosingDate22();
            // The checks run in order: column, then row count, then DBNull, because
            // Field<DateTime> throws on a DBNull cell and Rows[0] throws on an empty table.
            if (vClosingDateTable.Columns.Contains("CLOSING_DATE") && vClosingDateTable.Rows.Count > 0 && !System.DBNull.Value.Equals(vClosingDateTable.Rows[0]["CLOSING_DATE"]))
                vClosingDate = vClosingDateTable.Rows[0].Field<DateTime>("CLOSING_DATE");

            XmlFileWriter.FileWrite("GetCDSLClosingDate", "End " + Convert.ToString(vClosingDate));
            // Convert.ToString formats the date with the current culture, so the text format
            // follows the thread's culture settings.
            return Convert.ToString(vClosingDate);
        }

        /// <summary>
        /// When vConsiderDefaultDate is true, both ref dates are replaced from the database and the
        /// caller sees the new values. Otherwise the caller's dates are used unchanged. vnotes is
        /// filled only when a HOLDING_DETAIL table is returned.
        /// </summary>
        public DataSet GetCDSLHoldingRpt(int vFirmNumber, string vClientCode, ref DateTime vHoldingDate, ref DateTime vClosingDate, string vFinancialYear, bool vConsiderDefaultDate, bool RaiseMessageForkNullData, out string vnotes)
        {
            vnotes = string.Empty;
            // The option history key is built before the code is rewritten below, so slashes are
            // dropped here: "AB/12" gives "CDSLHolding" followed by "AB12".
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("CDSLHolding" + vClientCode.Replace("/", ""), 2775, "");
            DataSet ds;
            if (vConsiderDefaultDate == true)
            {
                DataTable dtholding = new DAL.dalDashBoard(CurrUserObj).GetCDSLHoldingDate(vFirmNumber, vClientCode);
                if (dtholding != null)
                {
                    if (dtholding.Rows.Count > 0)
                    {
                        // If there is no row or the value is null, vHoldingDate keeps whatever the
                        // caller passed in.
                        if (dtholding.Columns.Contains("HOLDING_DATE") && !System.DBNull.Value.Equals(dtholding.Rows[0]["HOLDING_DATE"]))
                            vHoldingDate = dtholding.Rows[0].Field<DateTime>("HOLDING_DATE");
                    }
                }
                DataTable dtClosingdate = new DAL.dalDashBoard(CurrUserObj).GetCDSLClosingDate();
                // With no closing-date row, today's date is used instead.
                if (dtClosingdate != null && dtClosingdate.Rows.Count > 0)
                    vClosingDate = dtClosingdate.Rows[0].Field<DateTime>("CLSINGDATE");
                else
                    vClosingDate = System.DateTime.Today;
            }

            // The DAL and the log receive the code with "/" turned into "-": "AB/12" becomes
            // "AB-12".
            vClientCode = vClientCode.Contains("/") ? vClientCode.Replace("/", "-") : vClientCode;

            bllBase.WriteLog("HOLDING:", "vFirmNumber=" + vFirmNumber.ToString() + ",vClientCode=" + vClientCode + ",HoldingDate=" + vHoldingDate.ToString() + ",ClosingDate=" + vClosingDate.ToString() + ",FinYear=" + vFinancialYear, "bllDashboard", true, true);

            ds = new DAL.dalDashBoard(CurrUserObj).GetCDSLHolding(vFirmNumber, vClientCode, vHoldingDate, vClosingDate, vFinancialYear, "");
            XmlFileWriter.DataSetToXml(ds, "CDSLHoldingRpt");
            // A null dataset throws only when the caller asked for errors on empty data; otherwise
            // null is returned to the caller.
            if (RaiseMessageForkNullData && (ds == null))
                throw new Exception("Any data does not exist for this code.");
            // A dataset that lacks HOLDING_DETAIL, or that has no tables, falls through and is
            // returned with empty notes.
            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables.Contains("HOLDING_DETAIL"))
                {
                    // An empty detail table counts as no data only when RaiseMessageForkNullData
                    // is set.
                    if (RaiseMessageForkNullData && ds.Tables["HOLDING_DETAIL"].Rows.Count == 0)
                        throw new Exception("Any data does not exist for this code.");
                    // The Tables indexer returns null when no MSG_BROUCHER_RELEASE table is
                    // present, and BuildNotesText receives that null.
                    vnotes = BuildNotesText(ds.Tables["MSG_BROUCHER_RELEASE"], true);
                    return ds;
                }
            }
            else if (RaiseMessageForkNullData)
            {
                if (ds == null)
                    throw new Exception("Holding of client code does not exist or closed.");
            }

            return ds;

        }

        /// <summary>
        /// Returns a detached copy of STATEMENT_DETAIL, so callers can change it without touching
        /// the fetched dataset. If the dataset is null or lacks that table, an empty DataTable with
        /// no columns is returned.
        /// </summary>
        public DataTable GetCDSLStatementRpt(int vFirmNumber, string vClientCode, DateTime vFromDate, DateTime vToDate, string vFinancialYear, bool vAllHolding, bool RaiseMessageForkNullData)
        {
            DataSet dataset = new DataSet();
            dataset = new DAL.dalDashBoard(CurrUserObj).GetCDSLTransaction(vFirmNumber, vClientCode, vFromDate, vToDate, vFinancialYear, vAllHolding);
            DataTable dt = new DataTable();
            if (dataset != null && dataset.Tables.Contains("STATEMENT_DETAIL"))
                dt = dataset.Tables["STATEMENT_DETAIL"].Copy();
            return dt;
        }
        /// <summary>
        /// The ledger is the second table (index 1) of the financial statement dataset.
        /// </summary>
        public DataTable GetCDSLLedgerRpt(int vFirmNumber, string vClientCode, DateTime vFromDate, DateTime vToDate, string vFinancialYear)
        {
            DataSet dataset = new DataSet();
            dataset = new DAL.dalDashBoard(CurrUserObj).GetCDSLFinancialStatement(vFirmNumber, vClientCode, vFromDate, vToDate, vFinancialYear);
            return dataset.Tables[1];
        }


        #region NSDL Functions


        /// <summary>
        /// Settles NSDL authorisation, runs the client-wise holding fetch and then the client-wise
        /// transaction fetch. vError is set by both calls, so on return it holds the transaction
        /// call's value.
        /// </summary>
        public DataSet GetNSDLTransStatementRpt(DateTime p_FromTransactionDate, DateTime p_ToTransactionDate, bool p_EntireClient,
    string p_BranchCode,
    string p_FromFamilyCode,
    string p_ToFamilyCode,
    string p_GroupCode,
    string p_UDSClientId,
    string p_FromClientName,
    string p_ToClientName,
    string p_FromClientCode,
    string p_ToClientCode,
    int p_SortOrder,
    string p_FinYear,
    string p_FiredFrom,
    bool p_IsLedgerBalance,
    bool p_UnBilledClient,
    bool p_OmitTransaction,
    string p_ReportOption,
    bool p_IsHoldingClosingDate,
    bool p_HoldingLedgerbal,
    bool p_NoHolding,
    bool p_AllHolding,
    bool p_NSDLFormat,
    string p_IsinCode,
    bool p_IsBounce, DateTime p_BounceDateFrom, DateTime p_BounceDateTo, int vFirmNumber, string vDp_ID, out string vNotes, out string vError)
        {
            // The authorisation lookup runs only while the flag is false. Once it is set to true
            // on the shared CurrUserObj, later calls for any client skip the check.
            if (!CurrUserObj.IsNsdlAuthoriseUser)
                CurrUserObj.IsNsdlAuthoriseUser = GetNsdlAuthention(p_FromClientCode, vDp_ID);

            var transactionData = new List<Model.modGridDataSource>();
            transactionData = FetchNsdlClientWiseHolding(p_FromTransactionDate, p_ToTransactionDate, p_IsHoldingClosingDate, p_EntireClient, p_BranchCode, p_FromFamilyCode, p_ToFamilyCode, p_GroupCode, p_UDSClientId, p_FromClientName, p_ToClientName, p_FromClientCode, p_ToClientCode, p_SortOrder, p_FinYear, p_FiredFrom, p_HoldingLedgerbal, p_NoHolding, vFirmNumber, p_ReportOption, out vError, false);

           

            DataSet dataSet = new DataSet();
            dataSet = new DAL.dalDashBoard(CurrUserObj).NSDLClientWiseTransaction(p_FromTransactionDate, p_ToTransactionDate, p_EntireClient, p_BranchCode, p_FromFamilyCode, p_ToFamilyCode, p_GroupCode, p_UDSClientId,
              p_FromClientName, p_ToClientName,
              p_FromClientCode, p_ToClientCode, p_SortOrder, p_FinYear, p_FiredFrom, p_IsLedgerBalance, p_UnBilledClient,
              p_OmitTransaction, p_ReportOption,
              p_AllHolding, p_NSDLFormat, p_IsinCode, p_IsBounce, p_BounceDateFrom, p_BounceDateTo, vFirmNumber, out vError);
            // The notes come from the MSG_BROUCHER_RELEASE table in the transaction dataset.
            vNotes = BuildNotesText(dataSet.Tables["MSG_BROUCHER_RELEASE"], true);
            return dataSet;
        }

        /// <summary>
        /// Checks authorisation the same way as the transaction report, then returns the DAL's
        /// client-wise ledger dataset unchanged. vError is cleared first and then set again by the
        /// DAL call.
        /// </summary>
        public DataSet NSDLClientWiseLedgerRpt(DateTime p_FromTransactionDate, DateTime p_ToTransactionDate, bool p_EntireClient,
            string p_BranchCode,
            string p_FromFamilyCode,
            string p_ToFamilyCode,
            string p_GroupCode,
            string p_UDSClientId,
            string p_FromClientName,
            string p_ToClientName,
            string p_FromClientCode,
            string p_ToClientCode,
            long p_SortOrder,
            string p_FinancialYear,
            string p_FiredFrom, int vFirmNumber, string vDp_ID, out string vError)
        {
            vError = string.Empty;

            if (!CurrUserObj.IsNsdlAuthoriseUser)
                CurrUserObj.IsNsdlAuthoriseUser = GetNsdlAuthention(p_FromClientCode, vDp_ID);

            return new DAL.dalDashBoard(CurrUserObj).NSDLClientWiseLedger(p_FromTransactionDate, p_ToTransactionDate, p_EntireClient, p_BranchCode, p_FromFamilyCode, p_ToFamilyCode, p_GroupCode, p_UDSClientId, p_FromClientName, p_ToClientName, p_FromClientCode, p_ToClientCode, p_SortOrder, p_FinancialYear, p_FiredFrom, vFirmNumber, out vError);
        }

        /// <summary>
        /// Maps one holding row to a report model. INDEX comes from NextIndexFor applied to
        /// FIELD_INDEX, and CCLIENTBOID also reads FIELD_INDEX. The email, PAN and mobile number
        /// pass through bllBase masking helpers before they reach the model, the PAN with arguments
        /// 2 and 3 and the mobile with 1 and 2. The date of birth stays nullable.
        /// </summary>
        private Model.modHoldingXReport MapToHoldingXReport(DataRow row) => new Model.modHoldingXReport
        {
            INDEX = NextIndexFor(BLLConverter.GetString(row, "FIELD_INDEX")),
            NFIRMNUMBER = BLLConverter.GetInt32(row, "NFIRMNUMBER"),
            CCLIENTBOID = BLLConverter.GetString(row, "FIELD_INDEX"),
            CCLIENTADDRESS1 = BLLConverter.GetString(row, "CCLIENTADDRESS1"),
            CCLIENTADDRESS2 = BLLConverter.GetString(row, "CCLIENTADDRESS2"),
            CCLIENTADDRESS3 = BLLConverter.GetString(row, "CCLIENTADDRESS3"),
            CCLIENTADDRESS4 = BLLConverter.GetString(row, "CCLIENTADDRESS4"),
            CCLIENTPINCODE = BLLConverter.GetString(row, "CCLIENTPINCODE"),
            CCLIENTTELEPHONENO = BLLConverter.GetString(row, "CCLIENTTELEPHONENO"),
            CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
            CBRANCHNAME = BLLConverter.GetString(row, "CBRANCHNAME"),
            CFAMILYNAME = BLLConverter.GetString(row, "CFAMILYNAME"),
            CBRANCHCODE = BLLConverter.GetString(row, "CBRANCHCODE"),
            CFAMILYCODE = BLLConverter.GetString(row, "CFAMILYCODE"),
            CCUSTOMERSTATUS = BLLConverter.GetString(row, "CCUSTOMERSTATUS"),
            CUSTOMERSUBSTATUS = BLLConverter.GetString(row, "CUSTOMERSUBSTATUS"),
            CDPSTATUSDESCRIPTION = BLLConverter.GetString(row, "CDPSTATUSDESCRIPTION"),
            CSECONDHOLDERNAME = BLLConverter.GetString(row, "CSECONDHOLDERNAME"),
            CTHIRDHOLDERNAME = BLLConverter.GetString(row, "CTHIRDHOLDERNAME"),
            CCUSTOMERCATEGORY = BLLConverter.GetString(row, "CCUSTOMERCATEGORY"),
            CEMAILADDRESS = bllBase.MaskEmailId(BLLConverter.GetString(row, "CEMAILADDRESS")),
            CLDCLIENTCODE = BLLConverter.GetString(row, "CLDCLIENTCODE"),
            DDATEOFBIRTH = BLLConverter.GetNullableDateTime(row, "DDATEOFBIRTH"),
            CITPANNUMBER = bllBase.MaskPANNumber(BLLConverter.GetString(row, "CITPANNUMBER"), 2, 3),
            CCLIENTMOBILENO = bllBase.MaskMobileNumber(BLLConverter.GetString(row, "CCLIENTMOBILENO"), 1, 2),
            NBENACCOUNTTYPE = BLLConverter.GetInt32(row, "NBENACCOUNTTYPE"),
            CISINCODE = BLLConverter.GetString(row, "CISINCODE"),
            ISIN = BLLConverter.GetString(row, "ISIN"),
            HOLDINGDES = BLLConverter.GetString(row, "HOLDINGDES"),
            QTY = BLLConverter.GetDouble(row, "QTY"),
            RATE = BLLConverter.GetDouble(row, "RATE"),
            VALUE = BLLConverter.GetDouble(row, "VALUE"),
            BAL = BLLConverter.GetDouble(row, "BAL"),
            CNOMINEENAME = BLLConverter.GetString(row, "CNOMINEENAME"),
            CGUARDIANNAME = BLLConverter.GetString(row, "CGUARDIANNAME"),
            C2ndNOMINEENAME = BLLConverter.GetString(row, "C2NDNOMINEENAME"),
            C2ndGUARDIANNAME = BLLConverter.GetString(row, "C2NDGUARDIANNAME"),
            C3rdNOMINEENAME = BLLConverter.GetString(row, "C3RDNOMINEENAME"),
            C3rdGUARDIANNAME = BLLConverter.GetString(row, "C3RDGARDIANNAME")
        };
        #endregion

    }
}
