/*
 * Turns date-keyed DataTables from DAL.daCommon into typed model lists for clients, segment
 * activations and settlements, as part of the partial bllCommon class. Each method fetches its
 * table, then projects every row into a model object and materialises the result with ToList. A
 * column is read only when the table contains it; otherwise the field gets an empty string, zero
 * or the supplied date. GetClientList can first pass its table through GetExchRefValidation when
 * the administration.IsExchRefLinkingAlert setting is "Y".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Model;
using DAL;
using System.Web;
using System.Data.SqlClient;

namespace BLL
{
    public  partial class bllCommon:BllDisposable
    {
        /// <summary>
        /// Returns the client list for curdate. The rows come either straight from the data layer
        /// or from the exchange-reference validation result, depending on a global setting.
        /// </summary>
        public List<Model.getClientlisttable> GetClientList(DateTime curdate)
        {
            DataTable dt = DAL.daCommon.GetClientList(curdate);
            // The comparison is case-sensitive, so only an exact "Y" turns the validation path on.
            if (administration.IsExchRefLinkingAlert == "Y")
            {
                // The validation receives both the raw table and the date. When it returns rows,
                // those rows are mapped in place of dt, so the raw table is not used on this path.
                DataTable dt2 = GetExchRefValidation(dt, curdate);
                // When the flag is "Y", the method never falls back to dt. It either maps dt2 or
                // takes the else branch.
                if (dt2 != null && dt2.Rows.Count > 0)
                    return dt2.AsEnumerable()
            .Select(conv => new Model.getClientlisttable
            {
                OOWNCODE = dt2.Columns.Contains("oownCode") ? bllBase.StringWithoutTrim(conv["oownCode"], true) : "",
                FIBSACCT = dt2.Columns.Contains("FIBSacct") ? bllBase.String(conv["FIBSacct"], true) : "",
                BRCODE = dt2.Columns.Contains("brCode") ? bllBase.String(conv["brCode"], true) : "",
                CTERMCODE = dt2.Columns.Contains("appId") ? bllBase.String(conv["appId"], true) : "",
                FIBSTYPE = dt2.Columns.Contains("ClientType") ? bllBase.String(conv["ClientType"], true) : "",
                CODE = dt2.Columns.Contains("SegmentId") ? bllBase.String(conv["SegmentId"], true) : "",
                FAMILY = dt2.Columns.Contains("Family") ? bllBase.String(conv["Family"], true) : "",
                SUBCODE = dt2.Columns.Contains("subCode") ? bllBase.String(conv["subCode"], true) : "",
                GROUPCODE = dt2.Columns.Contains("groupCode") ? bllBase.String(conv["groupCode"], true) : "",
                SUBFAMILY = dt2.Columns.Contains("subType") ? bllBase.String(conv["subType"], true) : "",
                DEALERCODE = dt2.Columns.Contains("dealerID") ? bllBase.String(conv["dealerID"], true) : "",
                TEAMLEADER = dt2.Columns.Contains("TeamLeaderCode") ? bllBase.String(conv["TeamLeaderCode"], true) : "",
                CINTRODUCERCODE = dt2.Columns.Contains("introId") ? bllBase.String(conv["introId"], true) : "",
                CRELATIONSHIPCODE = dt2.Columns.Contains("relationshipId") ? bllBase.String(conv["relationshipId"], true) : "",
                TOTALRECORDS = dt2.Columns.Contains("TotalRecords") ? bllBase.Int64(conv["TotalRecords"]) : 0,
                CINTERNALCODE = dt2.Columns.Contains("IntrnlId") ? bllBase.String(conv["IntrnlId"], true) : "",
                CBANKACCOUNTNUMBER = BLLConverter.GetString(conv, "CTradeAccount")

            }).ToList();
                else
                    throw new BussinessException("Validation Failed , Client Ref, Exchange Ref, Dealer Name is not same for Branch " + dt2.Rows[0]["brCode"]);
            }


            // This mapping matches the dt2 projection field for field. oownCode uses
            // StringWithoutTrim while the other text columns use bllBase.String.
            // CBANKACCOUNTNUMBER has no Contains check and relies on BLLConverter.GetString to
            // read the CTradeAccount column. If TotalRecords is absent, TOTALRECORDS is 0.
            return dt.AsEnumerable()
            .Select(conv => new Model.getClientlisttable
            {
                OOWNCODE = dt.Columns.Contains("oownCode") ? bllBase.StringWithoutTrim(conv["oownCode"], true) : "",
                FIBSACCT = dt.Columns.Contains("FIBSacct") ? bllBase.String(conv["FIBSacct"], true) : "",
                BRCODE = dt.Columns.Contains("brCode") ? bllBase.String(conv["brCode"], true) : "",
                CTERMCODE = dt.Columns.Contains("appId") ? bllBase.String(conv["appId"], true) : "",
                FIBSTYPE = dt.Columns.Contains("ClientType") ? bllBase.String(conv["ClientType"], true) : "",
                CODE = dt.Columns.Contains("SegmentId") ? bllBase.String(conv["SegmentId"], true) : "",
                FAMILY = dt.Columns.Contains("Family") ? bllBase.String(conv["Family"], true) : "",
                SUBCODE = dt.Columns.Contains("subCode") ? bllBase.String(conv["subCode"], true) : "",
                GROUPCODE = dt.Columns.Contains("groupCode") ? bllBase.String(conv["groupCode"], true) : "",
                SUBFAMILY = dt.Columns.Contains("subType") ? bllBase.String(conv["subType"], true) : "",
                DEALERCODE = dt.Columns.Contains("dealerID") ? bllBase.String(conv["dealerID"], true) : "",
                TEAMLEADER = dt.Columns.Contains("TeamLeaderCode") ? bllBase.String(conv["TeamLeaderCode"], true) : "",
                CINTRODUCERCODE = dt.Columns.Contains("introId") ? bllBase.String(conv["introId"], true) : "",
                CRELATIONSHIPCODE = dt.Columns.Contains("relationshipId") ? bllBase.String(conv["relationshipId"], true) : "",
                TOTALRECORDS = dt.Columns.Contains("TotalRecords") ? bllBase.Int64(conv["TotalRecords"]) : 0,
                CINTERNALCODE = dt.Columns.Contains("IntrnlId") ? bllBase.String(conv["IntrnlId"], true) : "",
                CBANKACCOUNTNUMBER = BLLConverter.GetString(conv, "CTradeAccount")

            }).ToList();
        }


        /// <summary>
        /// Returns segment activation rows for curdate. Both agreement and closure dates appear
        /// twice, once as a DateTime and once as the column's string form.
        /// </summary>
        public List<Model.getSegmentActivation> GetSegmentList(DateTime curdate)
        {
            DataTable dt = DAL.daCommon.GetSegmentList(curdate);
            // The ?? "" only applies to the String converter's result, so Exchange, Segment and
            // Flag are non-null whenever the converter returns null. If a date column is missing,
            // the DateTime field takes curdate while its string twin takes "". For example, a
            // table without ClsrDate gives ClsrDate = curdate and cClsrDate = "".
            return dt.AsEnumerable()
            .Select(conv => new Model.getSegmentActivation
            {
                Exchange = (dt.Columns.Contains("Exchange") ? bllBase.String(conv["Exchange"], true) : "") ?? "",
                Segment = (dt.Columns.Contains("Segment") ? bllBase.String(conv["Segment"], true) : "") ?? "",
                Flag = (dt.Columns.Contains("Flag") ? bllBase.String(conv["Flag"], true) : "") ?? "",
                AgrmntDate = dt.Columns.Contains("AgrmntDate") ? bllBase.DateTime(conv["AgrmntDate"]) : curdate,
                cAgrmntDate = dt.Columns.Contains("AgrmntDate") ? bllBase.String(conv["AgrmntDate"], true) : "",
                ClsrDate = dt.Columns.Contains("ClsrDate") ? bllBase.DateTime(conv["ClsrDate"]) : curdate,
                cClsrDate = dt.Columns.Contains("ClsrDate") ? bllBase.String(conv["ClsrDate"], true) : "",
                CAPREGISTRATIONNO = BLLConverter.GetString(conv, "CAPRegistrationNo"),
            }).ToList();
        }
 


        #region Settlement

        /// <summary>
        /// Returns settlement master rows for curDate, numbering them in DataTable row order.
        /// </summary>
        public List<Model.getSettlementMaster> GetSettlement(DateTime curDate)
        {
            DataTable dt = DAL.daCommon.GetSettlement(curDate);
            // The counter is local, so every call numbers its rows from 1 again.
            int rowIDCounter = 1;
            // The lambda captures rowIDCounter and post-increments it once per row. ToList
            // enumerates immediately, so the counter is consumed within this call. Three rows get
            // RowId 1, 2 and 3 in table order. The explicit Func<DataRow, getSettlementMaster>
            // cast selects the single-argument Select overload rather than the indexed one.
            // Missing date columns fall back to curDate, and missing VALLAN or Clearvallan fall
            // back to 0. ClearingExchange and ClearingBooktypecode skip the ?? "" step that the
            // other text fields have. cMainmember is read from CMainmemcode through
            // BLLConverter.GetString without a column check.
            return dt.AsEnumerable()
            .Select((Func<DataRow, getSettlementMaster>)((conv) => new Model.getSettlementMaster
            {
                OP_DATE = dt.Columns.Contains("OP_DATE") ? bllBase.DateTime(conv["OP_DATE"]) : curDate,
                CL_DATE = dt.Columns.Contains("CL_DATE") ? bllBase.DateTime(conv["CL_DATE"]) : curDate,
                PAYOUT_DATE_S = dt.Columns.Contains("PAYOUT_DATE_S") ? bllBase.DateTime(conv["PAYOUT_DATE_S"]) : curDate,
                EXCHCODE = (dt.Columns.Contains("EXCHCODE") ? bllBase.String(conv["EXCHCODE"], true) : "") ?? "",
                GROUPCODE = (dt.Columns.Contains("GROUPCODE") ? bllBase.String(conv["GROUPCODE"], true) : "") ?? "",
                GROUPNAME = (dt.Columns.Contains("GROUPNAME") ? bllBase.String(conv["GROUPNAME"], true) : "") ?? "",
                OPERATION = (dt.Columns.Contains("OPERATION") ? bllBase.String(conv["OPERATION"], true) : "") ?? "",
                WAPOPERATION = (dt.Columns.Contains("WAPOPERATION") ? bllBase.String(conv["WAPOPERATION"], true) : "") ?? "",
                SEGMENTPERMITTED = (dt.Columns.Contains("SEGMENTPERMITTED") ? bllBase.String(conv["SEGMENTPERMITTED"], true) : "") ?? "",
                VALLAN = dt.Columns.Contains("VALLAN") ? bllBase.Int32(conv["VALLAN"]) : 0,
                ClearingExchange = dt.Columns.Contains("ClearingExchange") ? bllBase.String(conv["ClearingExchange"], true) : "",
                ClearingBooktypecode = dt.Columns.Contains("ClearingBooktypecode") ? bllBase.String(conv["ClearingBooktypecode"], true) : "",
                Clearvallan = dt.Columns.Contains("Clearvallan") ? bllBase.Int32(conv["Clearvallan"]) : 0,
                RowId = rowIDCounter++,
                cMainmember=BLLConverter.GetString(conv, "CMainmemcode")

            })).ToList();
        }

        #endregion
    }
}
