/*
 * Maps one client row into BillDetailsSC: bill-printing and margin flags, turnover and margin
 * figures, delivery choices, POA and subscription codes, and family mobile and email contacts.
 * MapBillDetails takes only the row. It reads Table, Owner, IsSet and DefaultDate unqualified, so
 * these must hold the intended values before it runs, and it changes none of them. Column-guarded
 * text fields always come back non-null. Numbers use Double2Dig, Double or Int32 depending on the
 * column, and the two masked PAN fields depend on IsSet. RemissierDetailRowContext is a separate
 * holder that pairs a table with a fallback date.
 */
using Model;

using System;
using System.Data;
using static BLL.bllBase;
using System.Linq;
using System.Drawing.Printing;
using System.CodeDom;
using DocumentFormat.OpenXml.Office2010.Excel;


namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        private sealed partial class BillDetailsMapper
        {
            /// <summary>
            /// Maps one row into BillDetailsSC. Every column is optional: a column absent from
            /// Table yields "" for text, 0 for numbers and DefaultDate for the authorisation date,
            /// so rows from narrower queries still map without throwing. Flags go through
            /// HasAcceptableColumnValue.
            /// </summary>
            internal Model.BillDetailsSC MapBillDetails(DataRow dr)
            {
                // cMobileAOP and cEmailAOP read the same columns as cMobileFamilyrelan and
                // cEmailFamilyreln, so each pair always holds equal values. Unlike the other text
                // fields, the four name and PAN fields are read through BLLConverter.GetString
                // instead of a Table.Columns check.
                Model.BillDetailsSC BillDetails = new Model.BillDetailsSC
                {
                    Ccontractdelivery = Table.Columns.Contains("CClientContractDelivery") ? String(dr["CClientContractDelivery"], true) ?? "" : "",
                    Cbilldelivery = Table.Columns.Contains("CClientBillDelivery") ? String(dr["CClientBillDelivery"], true) ?? "" : "",
                    Csharesdelivery = Table.Columns.Contains("CClientSharesDelivery") ? String(dr["CClientSharesDelivery"], true) ?? "" : "",
                    Cprintbill = Owner.HasAcceptableColumnValue("CIsPrintBill", Table, dr),
                    Cscripwisebill = Owner.HasAcceptableColumnValue("CIsScripwiseBill", Table, dr),
                    Cconsolidatebill = Owner.HasAcceptableColumnValue("CIsConsolidateBillPrint", Table, dr),
                    Cchargecfmargininbill = Owner.HasAcceptableColumnValue("CIsChargeCFInBill", Table, dr),
                    Cshowmarginseperately = Owner.HasAcceptableColumnValue("CIsShowMarginSeparately", Table, dr),
                    Cshowbadlaseperately = Owner.HasAcceptableColumnValue("CIsShowBadlaSeparately", Table, dr),
                    Cchargedailymargininbill = Owner.HasAcceptableColumnValue("CIsChargeDailyMarginInBill", Table, dr),
                    Cchargevolmargininbill = Owner.HasAcceptableColumnValue("CIsChargeVolMarginInBill", Table, dr),

                    Ninterexchangeiv = Owner.HasAcceptableColumnValue("CIsMarginIntercExchangeWise", Table, dr),
                    Nconsolidate = Owner.HasAcceptableColumnValue("CIsMarginMemberConsolidated", Table, dr),

                    Ccashmarginac = Table.Columns.Contains("CCashMarginAC") ? String(dr["CCashMarginAC"], true) ?? "" : "",
                    Nvarpercentage = Table.Columns.Contains("NVarPercentage") ? Double2Dig((dr["NVarPercentage"])) : 0,
                    Nturnoverlimit = Table.Columns.Contains("NTurnOverLimit") ? Int32((dr["NTurnOverLimit"])) : 0,
                    Nturnovertimes = Table.Columns.Contains("NTurnOverTimes") ? Int32((dr["NTurnOverTimes"])) : 0,
                    Nturnovermargin = Table.Columns.Contains("NTurnOverMargin") ? Double2Dig((dr["NTurnOverMargin"])) : 0,

                    Nmarktomarket = Table.Columns.Contains("NMarkToMarket") ? Double((dr["NMarkToMarket"])) : 0,
                    Nnetexposure = Table.Columns.Contains("NNetExposure") ? Int32((dr["NNetExposure"])) : 0,
                    Nnetmargin = Table.Columns.Contains("NNetMargin") ? Double2Dig((dr["NNetMargin"])) : 0,
                    Nnetworth = Table.Columns.Contains("NNetWorth") ? Double2Dig((dr["NNetWorth"])) : 0,
                    Cfinancialmargin = Table.Columns.Contains("CFIClientType") ? String(dr["CFIClientType"], true) ?? "" : "",
                    Cauthorizationtype = Table.Columns.Contains("CAuthorisedOrPledged") ? String(dr["CAuthorisedOrPledged"], true) ?? "" : "",
                    Dauthorizationdate = Table.Columns.Contains("DAuthorisedDate") ? (DateTime(dr["DAuthorisedDate"]) != System.DateTime.MinValue ? (DateTime?)DateTime(dr["DAuthorisedDate"]) : DefaultDate) : DefaultDate,

                    Cstatus = Table.Columns.Contains("CSLdemat") ? (StringPropCase(dr["CSLdemat"])) ?? "" : "",
                    CPoacategoryname = Table.Columns.Contains("CPoaCategory") ? String(dr["CPoaCategory"], true) ?? "" : "",
                    CPoacategorycode = Table.Columns.Contains("CPOACategoryCode") ? String(dr["CPOACategoryCode"], true) ?? "" : "",
                    CSubscriptionCode = Table.Columns.Contains("CSubsCategoryCode") ? String(dr["CSubsCategoryCode"], true) ?? "" : "",
                    cMobileFamilyrelan = Table.Columns.Contains("CMobileFamilyrelan") ? String(dr["CMobileFamilyrelan"], true) ?? "" : "",
                    cMobileAOP = Table.Columns.Contains("CMobileFamilyrelan") ? String(dr["CMobileFamilyrelan"], true) ?? "" : "",
                    cEmailFamilyreln = Table.Columns.Contains("CEmailFamilyreln") ? String(dr["CEmailFamilyreln"], true) ?? "" : "",
                    cEmailAOP = Table.Columns.Contains("CEmailFamilyreln") ? String(dr["CEmailFamilyreln"], true) ?? "" : "",
                    cNamemobrel = BLLConverter.GetString(dr, "CFamilyNameMobile"),
                    cNameEmailrel = BLLConverter.GetString(dr, "CEmailName"),
                    cmobrelpan = BLLConverter.GetString(dr, "CFamilyPanMobile"),
                    cemailrelpan = BLLConverter.GetString(dr, "CMemPanNo"),
                    Maskedmobrelpan = Table.Columns.Contains("CFamilyPanMobile") ? (!string.IsNullOrEmpty(String(dr["CFamilyPanMobile"], true)) ? (!IsSet ? MaskPANNumber(String(dr["CFamilyPanMobile"], true), 2, 3) : String(dr["CFamilyPanMobile"], true)) ?? "" : "") : "",
                    Maskedemailrelpan = Table.Columns.Contains("CMemPanNo") ? (!string.IsNullOrEmpty(String(dr["CMemPanNo"], true)) ? (!IsSet ? MaskPANNumber(String(dr["CMemPanNo"], true), 2, 3) : String(dr["CMemPanNo"], true)) ?? "" : "") : "",
                };
                // How the masked PAN fields resolve: when CFamilyPanMobile has a non-empty value
                // and IsSet is false, Maskedmobrelpan holds MaskPANNumber's output. With IsSet
                // true it holds the stored text unchanged. An empty value or a missing column
                // gives "". cmobrelpan is read separately through BLLConverter.GetString and is
                // not masked here. Dauthorizationdate also lands on DefaultDate in two cases, a
                // missing column and a date that converts to DateTime.MinValue, so callers cannot
                // tell these apart from the result.
                return BillDetails;
            }
        }

        private sealed partial class RemissierDetailRowContext
        {
            /// <summary>
            /// Table is checked for each column before dr is indexed, so dr is expected to come
            /// from this Table.
            /// </summary>
            public DataTable Table;
            /// <summary>
            /// Nullable fallback date carried alongside Table. As an instance field, each
            /// RemissierDetailRowContext holds its own value, and a new instance starts with null
            /// until one is assigned.
            /// </summary>
            public DateTime? DefaultDate;
        }
    }
}
