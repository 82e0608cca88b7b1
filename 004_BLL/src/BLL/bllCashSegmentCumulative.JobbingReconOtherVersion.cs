/*
 * Business-layer methods for jobbing and delivery reconciliation, cash trade summaries and
 * exchange product lookups. Each public method passes its filters to one of the class's
 * data-access objects, takes the first table of the result and maps each row into a model object,
 * so a row count of zero gives an empty list or a null result. The reconciliation methods replace
 * blank filter strings with "0" before the call, and they check most columns with Columns.Contains
 * so that one mapping serves result sets whose columns differ. Two private helpers choose the
 * branch code and branch name by column precedence and by the database level. Apart from the
 * data-access objects the methods share no state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using DAL;
using Model;

namespace BLL
{
    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {
        /// <summary>
        /// Loads the jobbing/delivery reconciliation rows for a date range and filter tables, and
        /// maps each row to a getJobbingDeliverySC. Text fields from absent columns become empty,
        /// numeric fields become 0 and date fields become the current time. FromBranch, ToBranch
        /// and UCC must be non-null because they are trimmed.
        /// </summary>
        public List<Model.getJobbingDeliverySC> GetJobbingDeliveryReconFilters(DateTime Fromdate, DateTime ToDate, DataTable clients, DataTable Inscrips, DataTable branch, DataTable region, DataTable zone, Int32 Optional, Int32 userId, String FromBranch, String ToBranch, String UCC, bool flgShowAll, String flgBranchBasedReport, String flgExcludeSelfdealing, Int32 Criteria , String flgNonBillableId)
        {
            DataSet getJobbingDeliveryRecon = new DataSet();

            // A blank or whitespace-only branch or UCC value is sent as "0", so " " becomes "0". A
            // non-blank value such as " B01" is sent untrimmed, because Trim is used only for the
            // comparison.
            getJobbingDeliveryRecon = objDALJobbingDelivery.GetJobbingDeliveryReconFilters(Fromdate, ToDate, clients, Inscrips, branch, region, zone, Optional, userId, FromBranch.Trim() == "" ? "0" : FromBranch, ToBranch.Trim() == "" ? "0" : ToBranch, UCC.Trim() == "" ? "0" : UCC, flgShowAll, flgBranchBasedReport, flgExcludeSelfdealing, Criteria, flgNonBillableId);

            // When the database level is "B", BranchFlg is "Y"; any other level gives "N". The
            // helpers use this flag to decide which side of a hyphenated CBRANCH value to return.
            String BranchFlg = clsFunctions.GetDatabaseLevel() == "B" ? "Y" : "N";

            // Only the first table of the DataSet is read, and a result with no tables would throw
            // here.
            DataTable dt = getJobbingDeliveryRecon.Tables[0];

            // Each field first checks that its column exists, so a table without, say, NSPBQty
            // still maps with NSpecBuyQty = 0. DataTable name lookups ignore case when the name is
            // unambiguous, so pairs such as "NBValue"/"NBVAlue" resolve to the same column. The
            // last six fields use the BLLConverter overloads that take the row and a column name
            // instead of a Contains check.
            List<getJobbingDeliverySC> list = dt.AsEnumerable().Select(row => new getJobbingDeliverySC
            {
                CSCRIPCODE = (dt.Columns.Contains("CSCRIPCODE")) ? BLLConverter.GetString(row["CSCRIPCODE"]) : string.Empty,

                CSCRIPNAME = (dt.Columns.Contains("CSCRIPNAME")) ? BLLConverter.GetString(row["CSCRIPNAME"]) : string.Empty,

                CEXCHCODE = (dt.Columns.Contains("CEXCHCODE")) ? BLLConverter.GetString(row["CEXCHCODE"]) : string.Empty,

                CBOOKTYPECODE = (dt.Columns.Contains("CBOOKTYPECODE")) ? BLLConverter.GetString(row["CBOOKTYPECODE"]) : string.Empty,

                CBOOKTYPE = (dt.Columns.Contains("CBOOKTYPE")) ? BLLConverter.GetString(row["CBOOKTYPE"]) : string.Empty,

                NSETTLEMENT = (dt.Columns.Contains("SETTLEMENTNO")) ? BLLConverter.Int32(row["SETTLEMENTNO"]) : 0,

                DTRANSACTIONDATE = (dt.Columns.Contains("DTRANSACTIONDATE")) ? BLLConverter.DateTime(row["dTransactionDate"]) : DateTime.Now,

                CBRANCHCODE = ReadFirstAvailableString(dt, row, BranchFlg),
                CBRANCHNAME = ReadClientString(dt, row, BranchFlg),

                CROCODE = (dt.Columns.Contains("CRO_CODE")) ? BLLConverter.GetString(row["CRO_CODE"]) : (dt.Columns.Contains("CBRANCHCODE")) ? BLLConverter.GetStringWithoutTrim(row["CBRANCHCODE"]) : string.Empty,

                CRONAME = (dt.Columns.Contains("CRONAME")) ? BLLConverter.GetString(row["CRONAME"]) : (dt.Columns.Contains("CBRANCHNAME")) ? BLLConverter.GetStringWithoutTrim(row["CBRANCHNAME"]) : string.Empty,

                CZOCODE = (dt.Columns.Contains("CZO_CODE")) ? BLLConverter.GetString(row["CZO_CODE"]) : "",

                CZONAME = (dt.Columns.Contains("CZONAME")) ? BLLConverter.GetString(row["CZONAME"]) : "",

                NBRANCHCLIENTS = (dt.Columns.Contains("NBRANCHCLIENTS")) ? BLLConverter.Double(row["NBRANCHCLIENTS"]) : 0,

                NDSalesQty = (dt.Columns.Contains("NSQty")) ? BLLConverter.Double(row["NSQty"]) : 0,

                NDSalesValue = (dt.Columns.Contains("NSValue")) ? BLLConverter.Double(row["NSValue"]) : 0,

                NDBuyQty = (dt.Columns.Contains("NBQty")) ? BLLConverter.Double(row["NBQty"]) : 0,
                NDBuyValue = (dt.Columns.Contains("NBValue")) ? BLLConverter.Double(row["NBVAlue"]) : 0,

                NDNetQty = (dt.Columns.Contains("NNetQty")) ? BLLConverter.Double(row["NNetQty"]) : 0,
                NDNetValue = (dt.Columns.Contains("NNetValue")) ? BLLConverter.Double(row["NNetValue"]) : 0,

                Naverage = (dt.Columns.Contains("NAverage")) ? BLLConverter.Double(row["NAverage"]) : 0,

                NSpecBuyQty = (dt.Columns.Contains("NSPBQty")) ? BLLConverter.Double(row["NSPBQty"]) : 0,
                NSpecBuyValue = (dt.Columns.Contains("NSPBValue")) ? BLLConverter.Double(row["NSPBValue"]) : 0,

                NSpecSaleQty = (dt.Columns.Contains("NSPSQty")) ? BLLConverter.Double(row["NSPSQty"]) : 0,
                NSpecSaleValue = (dt.Columns.Contains("NSPSValue")) ? BLLConverter.Double(row["NSPSValue"]) : 0,

                NPROLOSS = (dt.Columns.Contains("NPROLOSS")) ? BLLConverter.Double(row["NPROLOSS"]) : 0,
                NFOBOOKEDPROLOSS = (dt.Columns.Contains("NFOBOOKEDPROLOSS")) ? BLLConverter.Double(row["NFOBOOKEDPROLOSS"]) : 0,
                NUNBOOKEDPROLOSS = (dt.Columns.Contains("NUNBOOKEDPROLOSS")) ? BLLConverter.Double(row["NUNBOOKEDPROLOSS"]) : 0,

                /* Client Master*/
                OOWNCODE = dt.Columns.Contains("CPARTY_CODE") ? BLLConverter.GetString(row["CPARTY_CODE"]) : String.Empty,
                COMPCODE = dt.Columns.Contains("CCOMPCODE") ? BLLConverter.GetString(row["CCOMPCODE"]) : String.Empty,
                CCLIENTNAME = dt.Columns.Contains("CNAME1") ? BLLConverter.GetString(row["CNAME1"]) : String.Empty,
                CTERMCODE = dt.Columns.Contains("cTerm") ? BLLConverter.GetString(row["cTerm"]) : String.Empty,
                CFAMILY = dt.Columns.Contains("CFAMILY") ? BLLConverter.GetString(row["CFAMILY"]) : String.Empty,
                CSUBCODE = dt.Columns.Contains("cSubCode") ? BLLConverter.GetString(row["cSubCode"]) : String.Empty,
                CSUBFAMILY = dt.Columns.Contains("CSUBFAMIY") ? BLLConverter.GetString(row["CSUBFAMIY"]) : String.Empty,
                CDEALERCODE = dt.Columns.Contains("CDEALERCODE") ? BLLConverter.GetString(row["CDEALERCODE"]) : String.Empty,
                CTEAMLEADER = dt.Columns.Contains("CTEAMLEADER") ? BLLConverter.GetString(row["CTEAMLEADER"]) : String.Empty,
                CINTRODUCERCODE = dt.Columns.Contains("CINTRO") ? BLLConverter.GetString(row["CINTRO"]) : String.Empty,
                CRELATIONSHIPCODE = dt.Columns.Contains("CREL") ? BLLConverter.GetString(row["CREL"]) : String.Empty,
                CCASHSEARCHCODE = dt.Columns.Contains("CCASHSERCHCODE") ? BLLConverter.GetString(row["CCASHSERCHCODE"]) : String.Empty,

                STRIKEPRICE = dt.Columns.Contains("STRKPRICE") ? BLLConverter.Double(row["STRKPRICE"]) : 0,

                OPTIONTYPE = dt.Columns.Contains("OPTIONTYPE") ? BLLConverter.GetString(row["OPTIONTYPE"]) : String.Empty,

                CQUANTITY = dt.Columns.Contains("CQTY") ? BLLConverter.Double(row["CQTY"]) : 0,

                CVALUE = dt.Columns.Contains("CVALUE") ? BLLConverter.Double(row["CVALUE"]) : 0,

                DVALUE = dt.Columns.Contains("DVALUE") ? BLLConverter.Double(row["DVALUE"]) : 0,

                DQUANTITY = dt.Columns.Contains("DQTY") ? BLLConverter.Double(row["DQTY"]) : 0,

                SPVALUE = dt.Columns.Contains("SPVALUE") ? BLLConverter.Double(row["SPVALUE"]) : 0,

                SPQTY = dt.Columns.Contains("SPQTY") ? BLLConverter.Double(row["SPQTY"]) : 0,

                SSVALUE = dt.Columns.Contains("SSVALUE") ? BLLConverter.Double(row["SSVALUE"]) : 0,

                SSQTY = dt.Columns.Contains("SSQTY") ? BLLConverter.Double(row["SSQTY"]) : 0,

                EXPIRYDATE = dt.Columns.Contains("dExpiryDate") ? BLLConverter.DateTime(row["dExpiryDate"]) : DateTime.Now,

                CBRCODE = dt.Columns.Contains("CBRCODE") ? BLLConverter.GetString(row["CBRCODE"]) : string.Empty,
                cIsincode = BLLConverter.GetString(row, "CISIN"),
                cBsecode = BLLConverter.GetString(row, "cScripId"),
                cNseSymbol = BLLConverter.GetString(row, "CBRANCH_CODE"),
                cNseseries = BLLConverter.GetString(row, "cSettType"),
                STAND_VALUE = BLLConverter.GetDouble(row, "STAND_VALUE"),
                ABSOLUTE_VALUE = BLLConverter.GetDouble(row, "ABSOLUTE_VALUE"),

            }).ToList();

            // An empty result table yields an empty list, not null.
            return list;

        }
        /// <summary>
        /// Loads daily reconciliation rows, with NSE-related fields, for a date range and filters,
        /// and maps them to getJobbingDeliverySC. Unlike GetJobbingDeliveryReconFilters, several
        /// columns (cName1, cBenAccNo, cDpType, cDpId, nSecurityCost, cISIN, cStructure, dSettdate)
        /// are read without a Contains check, so they must be present in the result. FromBranch,
        /// ToBranch, UCC, FromUcc, ToUcc and Terminalcode must be non-null because they are
        /// trimmed.
        /// </summary>
        public List<getJobbingDeliverySC> GetJobbingDeliveryDailyReconFilterswithNSE(DateTime Fromdate, DateTime ToDate, DataTable clients, DataTable Inscrips, DataTable branch, DataTable region, DataTable zone, Int32 optional, Int32 userId, String FromBranch, String ToBranch, String UCC, bool flgShowAll, String flgBranchBasedReport, String flgExcludeSelfdeal, Int32 Criteria, string Transactiontype, string FromUcc, string ToUcc, string Terminalcode, string Productcode, string flgNonBillableId)
        {
            // Holds the inverted self-dealing flag that is passed to the data layer instead of the
            // caller's value.
            String flgExcludeSelfdealing;
            // Holds the inverted branch-based flag that is passed to the data layer instead of the
            // caller's value.
            String flgBranchbased;


            // The caller's flag is inverted: "N" becomes "Y", and any other value, including "Y"
            // or an empty string, becomes "N".
            flgExcludeSelfdealing = flgExcludeSelfdeal == "N" ? "Y" : "N";
            // Same inversion as above: flgBranchBasedReport "N" gives "Y", and anything else gives
            // "N".
            flgBranchbased = flgBranchBasedReport == "N" ? "Y" : "N";


            // BranchFlg comes from the database level just as in GetJobbingDeliveryReconFilters.
            // It controls which part of CBRANCH the helpers return.
            String BranchFlg = clsFunctions.GetDatabaseLevel() == "B" ? "Y" : "N";

            // Blank branch, UCC, UCC-range and terminal values become "0". Transactiontype,
            // Productcode and flgNonBillableId are passed unchanged, and the two inverted flags
            // replace the original ones.
            DataSet Dssegementsummary = objDALJobbingDelivery.GetJobbingDeliveryDailyReconFilterswithNSE(Fromdate, ToDate, clients, Inscrips, branch, region, zone, optional, userId, FromBranch.Trim() == "" ? "0" : FromBranch, ToBranch.Trim() == "" ? "0" : ToBranch, UCC.Trim() == "" ? "0" : UCC, flgShowAll, flgBranchbased, flgExcludeSelfdealing, Criteria, Transactiontype, FromUcc.Trim() == "" ? "0" : FromUcc, ToUcc.Trim() == "" ? "0" : ToUcc, Terminalcode.Trim() == "" ? "0" : Terminalcode, Productcode, flgNonBillableId);


            // Only the first result table is mapped.
            DataTable dt = Dssegementsummary.Tables[0];

            // Many fields try a report alias first and then the raw column, for example FAMILY
            // before CFAMILY or QUANTITY before CQTY. The fallback reads go through
            // GetStringWithoutTrim rather than GetString. dTransactiondate is converted with
            // Convert.ToDateTime, which throws on DBNull, so that column must hold a value when it
            // exists. A null dSettdate is replaced by a fixed default date, and a present value is
            // converted from its string form.
            List<getJobbingDeliverySC> lstDelivery = dt.AsEnumerable().Select(row1 => new getJobbingDeliverySC
            {
               CSCRIPCODE = (dt.Columns.Contains("cScripCode")) ? BLLConverter.GetString(row1["cScripCode"]) : string.Empty,
               CSCRIPNAME = (dt.Columns.Contains("cScripName")) ? BLLConverter.GetString(row1["cScripName"]) : string.Empty,
               CEXCHCODE = (dt.Columns.Contains("cExchCode")) ? BLLConverter.GetString(row1["cExchCode"]) : string.Empty,
               CBOOKTYPECODE = (dt.Columns.Contains("BookTypeCode")) ? BLLConverter.GetString(row1["BookTypeCode"]) : string.Empty,
               CBOOKTYPE = (dt.Columns.Contains("Booktype")) ? BLLConverter.GetString(row1["Booktype"]) : string.Empty,
               NSETTLEMENT = (dt.Columns.Contains("nSettlement")) ? BLLConverter.Int32(row1["nSettlement"]) : 0,
               DTRANSACTIONDATE = (dt.Columns.Contains("dTransactiondate")) ? Convert.ToDateTime(row1["dTransactiondate"]) : DateTime.Now,

               CBRANCHCODE = ReadFirstAvailableString(dt, row1, BranchFlg),
               CBRANCHNAME = ReadClientString(dt, row1, BranchFlg),

               CROCODE = (dt.Columns.Contains("CRO_CODE")) ? BLLConverter.GetString(row1["CRO_CODE"]) : (dt.Columns.Contains("cBranchCode")) ? BLLConverter.GetStringWithoutTrim(row1["cBranchCode"]) : string.Empty,
               CRONAME = (dt.Columns.Contains("CRONAME")) ? BLLConverter.GetString(row1["CRONAME"]) : (dt.Columns.Contains("CBRANCH")) ? BLLConverter.GetStringWithoutTrim(row1["CBRANCH"]) : string.Empty,
               CZOCODE = (dt.Columns.Contains("CZO_CODE")) ? BLLConverter.GetString(row1["CZO_CODE"]) : "",
               CZONAME = (dt.Columns.Contains("CZONAME")) ? BLLConverter.GetString(row1["CZONAME"]) : "",

               
               // Buy
               CBQTY = (dt.Columns.Contains("CBQTY")) ? BLLConverter.Double(row1["CBQTY"]) : 0,
               CBVALUE = (dt.Columns.Contains("CBVALUE")) ? BLLConverter.Double(row1["CBVALUE"]) : 0,
               CBQUANTITY1 = (dt.Columns.Contains("CBQUANTITY1")) ? BLLConverter.Double(row1["CBQUANTITY1"]) : 0,
               CBVALUE1 = (dt.Columns.Contains("CBVALUE1")) ? BLLConverter.Double(row1["CBVALUE1"]) : 0,

               // Sale
               CSQTY = (dt.Columns.Contains("CSQTY")) ? BLLConverter.Double(row1["CSQTY"]) : 0,
               CSVALUE = (dt.Columns.Contains("CSVALUE")) ? BLLConverter.Double(row1["CSVALUE"]) : 0,
               CSQUANTITY1 = (dt.Columns.Contains("CSQUANTITY1")) ? BLLConverter.Double(row1["CSQUANTITY1"]) : 0,
               CSVALUE1 = (dt.Columns.Contains("CSVALUE1")) ? BLLConverter.Double(row1["CSVALUE1"]) : 0,

               // DP Delivery
               DQUANTITY = (dt.Columns.Contains("DQUANTITY")) ? BLLConverter.Double(row1["DQUANTITY"]) : 0,
               DVALUE = (dt.Columns.Contains("DVALUE")) ? BLLConverter.Double(row1["DVALUE"]) : 0,

               CCLIENTNAME = row1["cName1"] is DBNull ? "" : row1["cName1"].ToString(),

               // Iteam Id
               nItemId = (dt.Columns.Contains("NITEMID")) ? BLLConverter.Int32(row1["NITEMID"]) : 0,

               // Dp a/c no
               cBenAccNo = row1["cBenAccNo"] is DBNull ? "" : row1["cBenAccNo"].ToString(),

               // DP type
               cDpType = row1["cDpType"] is DBNull ? "" : row1["cDpType"].ToString(),

               // DP Id
               cDpId = row1["cDpId"] is DBNull ? "" : row1["cDpId"].ToString(),

               // Sec Cost
               nSecurityCost = row1["nSecurityCost"] is DBNull ? 0 : Convert.ToDouble(row1["nSecurityCost"]),

               // ISIN
               cISINNo = row1["cISIN"] is DBNull ? "" : row1["cISIN"].ToString(),

               // Structure
               cStructure = row1["cStructure"] is DBNull ? "" : row1["cStructure"].ToString(),

               // NSE Series
               cSeriesNSE = (dt.Columns.Contains("cSeriesNSE")) ? BLLConverter.GetString(row1["cSeriesNSE"]) : "",

               // BSE Series
               cSeries = (dt.Columns.Contains("cSeries")) ? BLLConverter.GetString(row1["cSeries"]) : "",

               // DP Opration
               cDPopr = (dt.Columns.Contains("cDPopr")) ? BLLConverter.GetString(row1["cDPopr"]) : "",

               // NSE Symbol 
               cSymbolNSE = (dt.Columns.Contains("cSymbolNSE")) ? BLLConverter.GetString(row1["cSymbolNSE"]) : "",

               //Settlement date
               dSettlementdate = row1["dSettdate"] is DBNull ? Convert.ToDateTime("01/01/1980") : Convert.ToDateTime(row1["dSettDate"].ToString()),

               /* Client Master*/

               OOWNCODE = dt.Columns.Contains("CPARTY_CODE") ? BLLConverter.GetString(row1["CPARTY_CODE"]) : String.Empty,

               PARTY_CODE = dt.Columns.Contains("CPARTY_CODE") ? BLLConverter.GetString(row1["CPARTY_CODE"]) : (dt.Columns.Contains("CPARTY_CODE")) ? BLLConverter.GetStringWithoutTrim(row1["CPARTY_CODE"]) : String.Empty,
               
               SCRIP_CD = dt.Columns.Contains("SCRIP_CD") ? BLLConverter.GetString(row1["SCRIP_CD"]) : (dt.Columns.Contains("CSCRIP_CD")) ? BLLConverter.GetStringWithoutTrim(row1["CSCRIP_CD"]) : String.Empty,
               COMPCODE = dt.Columns.Contains("CCOMPCODE") ? BLLConverter.GetString(row1["CCOMPCODE"]) : String.Empty,
               CLIENTNAME = dt.Columns.Contains("CLIENTNAME") ? BLLConverter.GetString(row1["CLIENTNAME"]) : (dt.Columns.Contains("CNAME1")) ? BLLConverter.GetStringWithoutTrim(row1["CNAME1"]) : String.Empty,
               
               CTERMCODE = dt.Columns.Contains("cTerm") ? BLLConverter.GetString(row1["cTerm"]) : String.Empty,

               FAMILY = dt.Columns.Contains("FAMILY") ? BLLConverter.GetString(row1["FAMILY"]) : (dt.Columns.Contains("CFAMILY")) ? BLLConverter.GetStringWithoutTrim(row1["CFAMILY"]) : String.Empty,
               SUBCODE = dt.Columns.Contains("SUBCODE") ? BLLConverter.GetString(row1["SUBCODE"]) : (dt.Columns.Contains("cSubCode")) ? BLLConverter.GetStringWithoutTrim(row1["cSubCode"]) : String.Empty,
               SUBFAMILY = dt.Columns.Contains("SUBFAMILY") ? BLLConverter.GetString(row1["SUBFAMILY"]) : (dt.Columns.Contains("CSUBFAMILY")) ? BLLConverter.GetStringWithoutTrim(row1["CSUBFAMILY"]) : String.Empty,
               DEALERCODE = dt.Columns.Contains("DEALERCODE") ? BLLConverter.GetString(row1["DEALERCODE"]) : (dt.Columns.Contains("CDEALERCODE")) ? BLLConverter.GetStringWithoutTrim(row1["CDEALERCODE"]) : String.Empty,
               TEAMLEADER = dt.Columns.Contains("TEAMLEADER") ? BLLConverter.GetString(row1["TEAMLEADER"]) : (dt.Columns.Contains("CTEAMLEADER")) ? BLLConverter.GetStringWithoutTrim(row1["CTEAMLEADER"]) : String.Empty,
               INTRODUCERCODE = dt.Columns.Contains("INTRODUCERCODE") ? BLLConverter.GetString(row1["INTRODUCERCODE"]) : (dt.Columns.Contains("CINTRO")) ? BLLConverter.GetStringWithoutTrim(row1["CINTRO"]) : String.Empty,
               RELATIONSHIPCODE = dt.Columns.Contains("RELATIONSHIPCODE") ? BLLConverter.GetString(row1["RELATIONSHIPCODE"]) : (dt.Columns.Contains("CREL")) ? BLLConverter.GetStringWithoutTrim(row1["CREL"]) : String.Empty,
               CASHSEARCHCODE = dt.Columns.Contains("CASHSEARCHCODE") ? BLLConverter.GetString(row1["CASHSEARCHCODE"]) : (dt.Columns.Contains("CCASHSERCHCODE")) ? BLLConverter.GetStringWithoutTrim(row1["CCASHSERCHCODE"]) : String.Empty,

               STRIKEPRICE = dt.Columns.Contains("STRKPRICE") ? BLLConverter.Double(row1["STRKPRICE"]) : 0,

               OPTIONTYPE = dt.Columns.Contains("OPTIONTYPE") ? BLLConverter.GetString(row1["OPTIONTYPE"]) : String.Empty,

               QUANTITY = dt.Columns.Contains("QUANTITY") ? BLLConverter.Double(row1["QUANTITY"]) : (dt.Columns.Contains("CQTY")) ? BLLConverter.Double(row1["CQTY"]) : 0,

               VALUE = dt.Columns.Contains("VALUE") ? BLLConverter.Double(row1["VALUE"]) : (dt.Columns.Contains("CVALUE")) ? BLLConverter.Double(row1["CVALUE"]) : 0,
               SPVALUE = dt.Columns.Contains("SPVALUE") ? BLLConverter.Double(row1["SPVALUE"]) : 0,
               SPQTY = dt.Columns.Contains("SPQTY") ? BLLConverter.Double(row1["SPQTY"]) : 0,
               SSVALUE = dt.Columns.Contains("SSVALUE") ? BLLConverter.Double(row1["SSVALUE"]) : 0,
               SSQTY = dt.Columns.Contains("SSQTY") ? BLLConverter.Double(row1["SSQTY"]) : 0,

               EXPIRYDATE = dt.Columns.Contains("EXPIRYDATE") ? BLLConverter.DateTime(row1["EXPIRYDATE"]) : (dt.Columns.Contains("dExpiryDate")) ? BLLConverter.DateTime(row1["dExpiryDate"]) : DateTime.Now,

               BRCODE = dt.Columns.Contains("BRCODE") ? BLLConverter.GetString(row1["BRCODE"]) : (dt.Columns.Contains("CBRCODE")) ? BLLConverter.GetString(row1["CBRCODE"]) : string.Empty,
               ST_TT = BLLConverter.GetString(row1, "ST_TT"),
               ST_TAXSTATUS = BLLConverter.GetString(row1, "ST_TAXSTATUS"),
               PM_VER = BLLConverter.GetString(row1, "PM_VER"),
               ST_SERVICE = BLLConverter.GetDouble(row1, "ST_SERVICE"),
               ST_SBCESS = BLLConverter.GetDouble(row1, "ST_SBCESS"),
               ST_INTERCESS = BLLConverter.GetDouble(row1, "ST_INTERCESS"),
               ST_INTSBCESS = BLLConverter.GetDouble(row1, "ST_INTSBCESS"),
               ST_HIGHERCESS = BLLConverter.GetDouble(row1, "ST_HIGHERCESS"),
               ST_INTHCESS = BLLConverter.GetDouble(row1, "ST_INTHCESS"),
               ST_OTHERS = BLLConverter.GetDouble(row1, "ST_OTHERS"),
               ST_OTHERSTAND = BLLConverter.GetDouble(row1, "ST_OTHERSTAND"),
               ST_NBBOEXCH = BLLConverter.GetDouble(row1, "ST_NBBOEXCH"),
               ST_NBBOSEBI = BLLConverter.GetDouble(row1, "ST_NBBOSEBI"),
               ST_INDEXFUTR = BLLConverter.GetDouble(row1, "ST_INDEXFUTR"),
               ST_INDEXOPT = BLLConverter.GetDouble(row1, "ST_INDEXOPT"),
               ST_INDEXSP = BLLConverter.GetDouble(row1, "ST_INDEXSP"),
               ST_OTHRFUTR = BLLConverter.GetDouble(row1, "ST_OTHRFUTR"),
               ST_OTHROPT = BLLConverter.GetDouble(row1, "ST_OTHROPT"),
               ST_OTHRSP = BLLConverter.GetDouble(row1, "ST_OTHRSP"),
               ST_CM = BLLConverter.GetDouble(row1, "ST_CM"),
               ST_HO = BLLConverter.GetDouble(row1, "ST_HO"),
               ST_RO = BLLConverter.GetDouble(row1, "ST_RO"),
               ST_BRANCH = BLLConverter.GetDouble(row1, "ST_BRANCH"),
               ST_SB = BLLConverter.GetDouble(row1, "ST_SB"),
               CBRANCHWT = BLLConverter.GetDouble(row1, "CBRANCHWT"),
               dTransactiontime = BLLConverter.GetDateTimeDBNull(row1, "dTransactiontime"),
               cBulkOrSingle = BLLConverter.GetString(row1, "cBulkOrSingle"),
               CompanyName = BLLConverter.GetString(row1, "CompanyName"),
               cSettType = BLLConverter.GetStringWithoutTrim(row1, "cSettType"),
               cBsecode = BLLConverter.GetStringWithoutTrim(row1, "cBsecode"),
               cIsincode = BLLConverter.GetString(row1, "cIsincode"),
               cSeriesBSE = BLLConverter.GetString(row1, "cSeriesBSE"),
               CPARTYTYPE = BLLConverter.GetStringWithoutTrim(row1, "CPARTYTYPE"),
               cNseSymbol = BLLConverter.GetString(row1, "cNseSymbol"),
               cNseseries = BLLConverter.GetString(row1, "cNseseries")

            }).ToList();

            // An empty table gives an empty list.
            return lstDelivery;
        }
        /// <summary>
        /// Chooses the branch name text. The order is CRONAME, then CBRANCHNAME, then CBRANCH, and
        /// the result is an empty string when none of these columns exists. For CBRANCH the value
        /// is split on '-': for "B01-Main", BranchFlg "Y" returns "B01" and "N" returns "Main".
        /// </summary>
        private string ReadClientString(DataTable dt, DataRow row, string BranchFlg)
        {
            // Earlier columns win, so a table that has both CRONAME and CBRANCHNAME uses CRONAME.
            if (dt.Columns.Contains("CRONAME"))
                return BLLConverter.GetString(row["CRONAME"], false);
            else if (dt.Columns.Contains("CBRANCHNAME"))
                return BLLConverter.GetString(row["CBRANCHNAME"], false);
            else if (dt.Columns.Contains("CBRANCH"))
            {
                // With BranchFlg "Y", the text before the first hyphen is returned, or the whole
                // value when there is no hyphen.
                if (BranchFlg == "Y")
                {
                    // Split keeps empty parts, so "-Main" returns an empty string here.
                    return BLLConverter.GetString(row["CBRANCH"], false).Split('-')[0];
                }
                else
                    return BLLConverter.GetString(row["CBRANCH"], false).Split('-')[1];

            }
            else return string.Empty;
        }
        /// <summary>
        /// Chooses the branch code. The order is CRO_CODE, CBRANCHCODE, cBranchCode, then CBRANCH,
        /// and the result is an empty string when none of these columns exists. Both reconciliation
        /// mappings use it for CBRANCHCODE, paired with ReadClientString for CBRANCHNAME.
        /// </summary>
        private string ReadFirstAvailableString(DataTable dt, DataRow row, string BranchFlg)
        {
            // The first column that exists decides the result, even when its value in this row is
            // null or empty.
            if (dt.Columns.Contains("CRO_CODE"))
                return BLLConverter.GetString(row["CRO_CODE"], false);
            else if (dt.Columns.Contains("CBRANCHCODE"))
                return BLLConverter.GetString(row["CBRANCHCODE"], false);
            else if (dt.Columns.Contains("cBranchCode"))
                return BLLConverter.GetString(row["cBranchCode"], false);
            else if (dt.Columns.Contains("CBRANCH"))
            {
                // With BranchFlg "Y", the part before the first hyphen is used, matching
                // ReadClientString.
                if (BranchFlg == "Y")
                {
                    // Index 1 is the text between the first and second hyphens, so for
                    // "B01-Main-East" this path returns "Main". A value with no hyphen has no
                    // index 1, so this path expects at least one hyphen.
                    return BLLConverter.GetString(row["CBRANCH"], false).Split('-')[0];
                }
                else
                    return BLLConverter.GetString(row["CBRANCH"], false).Split('-')[1];

            }
            else return string.Empty;

        }

        /// <summary>
        /// Looks up the product detail for one exchange and product. It returns the first mapped
        /// row, or null when the lookup returns no rows.
        /// </summary>
        public Model.getExchangemaster GetExchangeProductDetailByExchProduct(String exch, String Product)
        {

            DataTable dt = new DataTable();

            // Reads the first table of the exchange-master lookup.
            dt = objDALExchangemaster.GetExchangeProductDetailByExchProduct(exch, Product).Tables[0];

            // CODE is read without a Contains check, so that column must be present. OPERATION and
            // cSegmentPermitted are optional, and ?? turns a null converter result into "".
            List<Model.getExchangemaster> list = dt.AsEnumerable().Select(row => new Model.getExchangemaster
            {

                CODE = bllBase.String(row["CODE"], true),
                OPERATION = dt.Columns.Contains("OPERATION") ? bllBase.String(row["OPERATION"], true) ?? "" : "",
                CSEGMENTPERMITTED = dt.Columns.Contains("cSegmentPermitted") ? bllBase.String(row["cSegmentPermitted"], true) ?? "" : ""
            }).ToList();

            // When more than one row matches, every row is mapped but only the first is returned.
            // FirstOrDefault gives null when there are no rows, so callers must handle null.
            return list.FirstOrDefault();
        }


        /// <summary>
        /// Sends the CM profile parameter table to the data layer and returns its success flag
        /// unchanged.
        /// </summary>
        public bool SaveCMProfileDetailsInBLL(DataTable dtProfileParameters)
        {
            return objDALJobbingDelivery.SaveCMProfileDetailsInDAL(dtProfileParameters);
        }

        /// <summary>
        /// Loads trade-level cash billing summary rows and maps them to CashBillingSummary. Every
        /// column is read directly with Convert and with no Contains check, so each listed column
        /// must exist. Null text columns become "" through Convert.ToString. Null numeric or date
        /// columns make the Convert calls throw.
        /// </summary>
        public List<Model.CashBillingSummary> GetCashTradeSummaryData(DateTime fromDate, DateTime toDate , Int32 OptionId, DataTable inscrips, DataTable clients, DataTable branch, DataTable region, DataTable zone, DataTable alllevelparty, Int32 userId, String FromBranch, String ToBranch, String UCC, String flgShowAll, String flgBranchBasedReport, String flgExcludeSelf, Int32 Criteria, String flgNonBillableId, string Transactiontype, string FromUcc, string ToUcc, string Terminalcode, string Productcode, string BinaryOperator)
        {
            // Blank branch, UCC, UCC-range and terminal values become "0", as in the other
            // reconciliation methods. Here flgShowAll is a string and is passed through unchanged.
            DataTable dt = objDALJobbingDelivery.GetCashTradeSummaryData(fromDate, toDate, OptionId , inscrips, clients, branch, region, zone, alllevelparty, userId, FromBranch.Trim() == "" ? "0" : FromBranch, ToBranch.Trim() == "" ? "0" : ToBranch, UCC.Trim() == "" ? "0" : UCC, flgShowAll, flgBranchBasedReport, flgExcludeSelf, Criteria, flgNonBillableId, Transactiontype, FromUcc.Trim() == "" ? "0" : FromUcc, ToUcc.Trim() == "" ? "0" : ToUcc, Terminalcode.Trim() == "" ? "0" : Terminalcode, Productcode, BinaryOperator).Tables[0];
            
            // Some model fields take a column under a different name, for example QUANTITY from
            // NQTY, SAUDA_DATE from dTransactiondate, CPRODUCT from cTerm and cProduct from
            // cOrderType.
            List<Model.CashBillingSummary> cbs = dt.AsEnumerable()
                .Select(r => new Model.CashBillingSummary()
                {
                    NSETTLEMENTNO = Convert.ToInt32(r["nSettlement"]),
                    CEXCHCODE = Convert.ToString(r["cExchCode"]),
                    NITEMID = Convert.ToInt32(r["NITEMID"]),
                    CPARTY_CODE = Convert.ToString(r["CPARTY_CODE"]),
                    CNAME1 = Convert.ToString(r["CNAME1"]),
                    CPRODUCT = Convert.ToString(r["cTerm"]),
                    CBRANCH = Convert.ToString(r["cBranchCode"]),
                    BRANCH = Convert.ToString(r["CBRANCH"]),
                    FAMILY = Convert.ToString(r["CFAMILY"]),
                    SUBCODE = Convert.ToString(r["cSubCode"]),
                    SUBFAMILY = Convert.ToString(r["CSUBFAMIY"]),
                    DEALERCODE = Convert.ToString(r["CDEALERCODE"]),
                    TEAMLEADER = Convert.ToString(r["CTEAMLEADER"]),
                    INTRODUCERCODE = Convert.ToString(r["CINTRO"]),
                    RELATIONSHIPCODE = Convert.ToString(r["CREL"]),
                    CASHSEARCHCODE = Convert.ToString(r["CCASHSERCHCODE"]),
                    BOOKTYPE = Convert.ToString(r["BookType"]),
                    POSITIONTYPECODE = Convert.ToString(r["cPosType"]),
                    POSITIONTYPE = Convert.ToString(r["cTermin"]),
                    cScripID = Convert.ToString(r["cScripID"]),
                    SCRIPTCODE = Convert.ToString(r["cScripCode"]),
                    SCRIPTNAME = Convert.ToString(r["cScripName"]),
                    cISIN = Convert.ToString(r["cISIN"]),
                    cSymbol = Convert.ToString(r["cSymbol"]),
                    cSeries = Convert.ToString(r["cSeries"]),
                    OPERATION = Convert.ToString(r["cDBCR"]),
                    QUANTITY = Convert.ToDouble(r["NQTY"]),
                    SAUDA_DATE = Convert.ToDateTime(r["dTransactiondate"]),
                    NBROKAPPLIED = Convert.ToDouble(r["NBROKAPPLIED"]),
                    NEXCHSTT = Convert.ToDouble(r["NEXCHSTT"]),
                    NBROKTAX = Convert.ToDouble(r["NBROKTAX"]),
                    NEXCHTRAN = Convert.ToDouble(r["NEXCHTRAN"]),
                    NSEBISEBITURN = Convert.ToDouble(r["NSEBI"]),
                    NSTAMPDUTY = Convert.ToDouble(r["NSTAMPDUTY"]),
                    NIGST = Convert.ToDouble(r["NIGST"]),
                    NCGST = Convert.ToDouble(r["NCGST"]),
                    NSGST = Convert.ToDouble(r["NSGST"]),
                    NOCHRG = Convert.ToDouble(r["NOCHRG"]),
                    NTOTAL = Convert.ToDouble(r["NTOTAL"]),
                    RATE = Convert.ToDouble(r["NRATE"]),
                    CBUSSINESSTYPE = Convert.ToString(r["bussiness_type"]),
                    nEasyId = Convert.ToInt64(r["NEASYID"]),
                    cProduct = Convert.ToString(r["cOrderType"]),
                    CBOOKTYPECODE = Convert.ToString(r["BookTypeCode"]),
                    CBRCODE = Convert.ToString(r["CBRCODE"]),
                    TRADERID = Convert.ToString(r["TRADERID"]),
                    PANGIR = Convert.ToString(r["PANGIR"]),
                    STRIKEPRICE = Convert.ToDouble(r["STRIKEPRICE"]),
                    EXPIRYDATE = Convert.ToDateTime(r["EXPIRYDATE"]),
                    OPTIONTYPE = Convert.ToString(r["OPTIONTYPE"]),
                    TRADETIME = Convert.ToDateTime(r["TRADETIME"]),
                    CCTCLID = Convert.ToString(r["CCTCLID"]),
                    CSETT_TYPE = Convert.ToString(r["CSETT_TYPE"]),
                    NBROKTAXONNETPER = Convert.ToDouble(r["NBROKTAXONNETPER"]),
                    NBROKAPPLIEDONNETPER = Convert.ToDouble(r["NBROKAPPLIEDONNETPER"]),
                    NBROK = Convert.ToDouble(r["NBROK"]),
                    ADDAMT = Convert.ToDouble(r["ADDAMT"]),
                    OTHER = Convert.ToDouble(r["OTHER"])
                })
                .ToList();
            // An empty table gives an empty list.
            return cbs;
        }

        /// <summary>
        /// Passes the two table arguments to the data layer and maps only CBRANCHCODE from each
        /// returned row.
        /// </summary>
        public List<GetNEVMTRADES> GetNEVMTRADES(string clTable,string cuTable)
        {
            // The list starts empty, so the method never returns null.
            List<GetNEVMTRADES> lst = new List<GetNEVMTRADES>();
            // Only the first table of the result is read.
            DataTable dt = objDALJobbingDelivery.GetNEVMTRADES(clTable, cuTable).Tables[0];

            // With no rows, the empty list from above is returned without any mapping.
            if (dt.Rows.Count > 0)
            {
                // Produces one GetNEVMTRADES per row, so duplicate branch codes in the result stay
                // as separate entries.
                lst = (from rows in dt.AsEnumerable()
                       select new GetNEVMTRADES
                       {
                           // A missing column gives an empty string, and a null value also becomes
                           // "" through Convert.ToString.
                           CBRANCHCODE = dt.Columns.Contains("CBRANCHCODE") ? Convert.ToString(rows["CBRANCHCODE"]) : string.Empty
                       }).ToList<GetNEVMTRADES>();

            }
            // Returns either the empty list or one entry per returned row.
            return lst;
        }

        /// <summary>
        /// Loads all exchange product detail rows. Unlike GetExchangeProductDetailByExchProduct, it
        /// requires the CODE, OPERATION and cSegmentPermitted columns, because none is checked with
        /// Contains.
        /// </summary>
        public List<Model.getExchangemaster> GetExchangeProductDetail()
        {

            DataTable dt = new DataTable();

            // Reads the first table of the exchange-master result.
            dt = objDALExchangemaster.GetExchangeProductDetail().Tables[0];

            // A null OPERATION or cSegmentPermitted result is replaced with "", while CODE is kept
            // as the converter returns it.
            List<Model.getExchangemaster> list = dt.AsEnumerable().Select(row => new Model.getExchangemaster
            {
                CODE = BLLConverter.GetString(row["CODE"], true),

                OPERATION = BLLConverter.GetString(row["OPERATION"], true) ?? "",
                CSEGMENTPERMITTED = BLLConverter.GetString(row["cSegmentPermitted"], true) ?? ""
            }).ToList();

            // Returns every row in table order, or an empty list when there are no rows.
            return list;
        }


    }
}
