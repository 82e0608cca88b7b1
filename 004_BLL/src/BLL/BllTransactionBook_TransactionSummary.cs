/*
 * Turns the transaction summary rows returned by the data layer into a list of
 * modTransactionSummary objects for the business layer. The short overload fixes most arguments to
 * constant values and calls the full overload. The full overload hands every filter unchanged to
 * dalTransactionBook.GetTransactionSummary and then maps each DataRow of the returned table,
 * column by column, into one model object. Columns every result carries are read directly. Columns
 * that only some result shapes include are checked first and fall back to zero, an empty string or
 * DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Model;
namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {

        #region Public functions

        /// <summary>
        /// Convenience overload for a summary limited to one exchange and book type over today's
        /// transactions. The bookserial parameter is accepted but is not forwarded anywhere in this
        /// method, so callers cannot filter by it through this overload.
        /// </summary>
        public List<modTransactionSummary> GetTransactionSummary(string exchcode, string booktype, int bookserial, int accessLogId)
        {
            // Traced, a call with exchcode "E" and booktype "B" becomes viewtype 1 and report type
            // "REPORT". All branch, client, family, sub-family and scrip range bounds are empty
            // strings. fromDate and toDate are both DateTime.Today, l_or_d is false, instType is 2
            // and instNature is empty. The same accessLogId is passed through, L2Login is empty,
            // and l_L2 and isinID are 0.
            return GetTransactionSummary(1, "REPORT",  "", "", exchcode, booktype, "", "", "", "", "", "", "", "", DateTime.Today, DateTime.Today, false, 2, "",  accessLogId, "",   0, 0);
        }

        /// <summary>
        /// Full overload: each from/to pair bounds one range filter, and the dates bound the
        /// transaction period. No argument is checked or adjusted here; whatever the caller passes,
        /// including null strings or a fromDate later than toDate, reaches the data layer as is.
        /// </summary>
        public List<modTransactionSummary> GetTransactionSummary(int viewtype, string reportType, string fromBranchCode, string toBranchCode, string exchcode, string booktype, string fromClientCode, string toClientCode, string fromFamilyCode, string toFamilyCode, string fromSubFamilyCode, string toSubFamilyCode, string fromScripCode, string toScripCode, DateTime fromDate, DateTime toDate, bool l_or_d, int instType, string instNature, int accessLogId, string L2Login, Int64 l_L2, int isinID)
        {
            // The try covers both the data call and the row mapping. An exception from either
            // reaches the catch below.
            try
            {
                //added l_or_d to filter data for L2/D2
                DataTable trxsummT = dalTransactionBook.GetTransactionSummary(viewtype, reportType, fromBranchCode, toBranchCode, exchcode, booktype, fromClientCode, toClientCode, fromFamilyCode, toFamilyCode, fromSubFamilyCode, toSubFamilyCode, fromScripCode, toScripCode, fromDate, toDate, l_or_d, instType, instNature, accessLogId, L2Login, l_L2,isinID);
                // Row order from the data table is kept, and an empty table yields an empty list
                // rather than null. Direct lookups such as r["CEXCHCODE"] throw if the column is
                // absent, so those columns must exist in every result set. The later fields are
                // guarded by Columns.Contains and receive a default instead. The ToUpper and
                // ToLower calls do not change which column is matched, because DataTable name
                // lookups ignore case unless two columns differ only by case. CCONTRACT turns a
                // contract value of "0" into an empty string; for example, "0" gives "" and "A12"
                // stays "A12". StringWithoutTrim is used for the code fields, while String is used
                // for names and other text. Several GST columns are read twice, once into
                // NCGST-style fields with a Contains check and again into the matching *TAX fields
                // through BLLConverter.GetDouble. Similarly, "NINCLOTHER" feeds both
                // NINCLUDEOTHERS and NINCLOTHER. ToList runs the whole projection before
                // returning, so any conversion error is raised inside this try block.
                List<Model.modTransactionSummary> trxsumm = trxsummT.AsEnumerable().Select(r => new Model.modTransactionSummary
                {
                    CEXCHCODE = bllBase.String(r["CEXCHCODE".ToUpper()], true),
                    CBOOKTYPECODE = bllBase.String(r["CBOOKTYPECODE".ToUpper()], true),
                    CBOOKTYPE = bllBase.String(r["CBOOKTYPE".ToUpper()], true),
                    NSETTLEMENT = bllBase.Double(r["NSETTLEMENT".ToUpper()]),
                    DTRANSACTIONDATE = bllBase.DateTime(r["DTRANSACTIONDATE".ToUpper()]),
                    NPRODUCTCODE = bllBase.Double(r["NPRODUCTCODE".ToUpper()]),
                    NINSTITUTIONALMARKER = bllBase.Double(r["NINSTITUTIONALMARKER".ToUpper()]),
                    CCLIENTCODE = bllBase.StringWithoutTrim(r["CCLIENTCODE".ToUpper()], true),
                    CCLIENTNAME = bllBase.String(r["CCLIENTNAME".ToUpper()], true),
                    CFAMILYCODE = bllBase.StringWithoutTrim(r["CFAMILYCODE".ToUpper()], true),
                    CBRANCHCODE = bllBase.StringWithoutTrim(r["CBRANCHCODE".ToUpper()], true),
                    CTERMCODE = bllBase.StringWithoutTrim(r["CTERMCODE".ToUpper()], true),
                    CDEALERCODE = bllBase.StringWithoutTrim(r["CDEALERCODE".ToUpper()], true),
                    CTEAMLEADER = bllBase.StringWithoutTrim(r["CTEAMLEADER".ToUpper()], true),
                    CINTRODUCERCODE = bllBase.StringWithoutTrim(r["CINTRODUCERCODE".ToUpper()], true),
                    CRELATIONSHIPCODE = bllBase.String(r["CRELATIONSHIPCODE".ToUpper()], true),
                    CSUBFAMILY = bllBase.String(r["CSUBFAMILY".ToUpper()], true),
                    CCONTRACT = bllBase.String(r["CBROKCONTRABSNO".ToUpper()], true).Equals("0") ? "" : bllBase.String(r["CBROKCONTRABSNO".ToUpper()], true),
                    CSTATE = bllBase.String(r["CSTATE".ToUpper()], true),
                    CCONTRACTNUMBER = bllBase.String(r["CCONTRACTNUMBER".ToUpper()], true),
                    NPURCHQTY = bllBase.Double(r["NPURCHQTY".ToUpper()]),
                    NPURCHVALUE = bllBase.Double(r["NPURCHVALUE".ToUpper()]),
                    NSALESQTY = bllBase.Double(r["NSALESQTY".ToUpper()]),
                    NSALESVALUE = bllBase.Double(r["NSALESVALUE".ToUpper()]),
                    NBROKERAGE = bllBase.Double(r["NBROKERAGE".ToUpper()]),
                    NSTAMPCHARGES = bllBase.Double(r["NSTAMPCHARGES".ToUpper()]),
                    NTURNOVERTAX = bllBase.Double(r["NTURNOVERTAX".ToUpper()]),
                    NSERVICETAX = bllBase.Double(r["NSERVICETAX".ToUpper()]),
                    NOTHERTAX = bllBase.Double(r["NOTHERTAX".ToUpper()]),
                    NOTHERCHARGES = bllBase.Double(r["NOTHERCHARGES".ToUpper()]),
                    NTOTALRECORDS = bllBase.Double(r["NTOTALRECORDS".ToUpper()]),
                    NNETVALUE = bllBase.Double(r["NNETVALUE".ToUpper()]),
                    NCESS = bllBase.Double(r["NCESS".ToUpper()]),
                    NINCLSTAMPTAX = bllBase.Double(r["NINCLSTAMPTAX".ToUpper()]),
                    NINCLTURNTAX = bllBase.Double(r["NINCLTURNTAX".ToUpper()]),
                    NINCLUDESTT= bllBase.Double(r["NINCLUDESTT".ToUpper()]),
                    NINCLCESS = bllBase.Double(r["NINCLCESS".ToUpper()]),
                    NINCLUDESERVICETAX = bllBase.Double(r["NINCLUDESERVICETAX".ToUpper()]),
                    NKKCESS = bllBase.Double(r["NKKCESS".ToUpper()]),
                    NEXBROKTAX = trxsummT.Columns.Contains("NEXBROKTAX".ToLower()) ? bllBase.Double(r["NEXBROKTAX"]) : 0.00,
                    Cfamilyname = trxsummT.Columns.Contains("cFamlixName".ToLower()) ? bllBase.String(r["cFamlixName".ToUpper()], true) : "",
                    Csubfamilyname = trxsummT.Columns.Contains("Csubfamlyname".ToLower()) ? bllBase.String(r["Csubfamlyname".ToUpper()], true) : "",
                    Cdealername = trxsummT.Columns.Contains("cDealerName".ToLower()) ? bllBase.String(r["cDealerName".ToUpper()], true) : "",
                    Cteamleadername = trxsummT.Columns.Contains("cDealerName".ToLower()) ? bllBase.String(r["cDealerName".ToUpper()], true) : "",
                    Cintroducername = trxsummT.Columns.Contains("cIntroName".ToLower()) ? bllBase.String(r["cIntroName".ToUpper()], true) : "",
                    Crelationshipname = trxsummT.Columns.Contains("cRelationName".ToLower()) ? bllBase.String(r["cRelationName".ToUpper()], true) : "",
                    Cnationalheadcode = trxsummT.Columns.Contains("cNatId".ToLower()) ? bllBase.String(r["cNatId".ToUpper()], true) : "",
                    Cnationalheadname = trxsummT.Columns.Contains("cNatName".ToLower()) ? bllBase.String(r["cNatName".ToUpper()], true) : "",
                    Cregionalheadcode = trxsummT.Columns.Contains("cRgnId".ToLower()) ? bllBase.String(r["cRgnId".ToUpper()], true) : "",
                    Cregionalheadname = trxsummT.Columns.Contains("cRgnName".ToLower()) ? bllBase.String(r["cRgnName".ToUpper()], true) : "",
                    Cregionalmanagercode = trxsummT.Columns.Contains("cRmType".ToLower()) ? bllBase.String(r["cRmType".ToUpper()], true) : "",
                    Cregionalmanagername = trxsummT.Columns.Contains("cRmName".ToLower()) ? bllBase.String(r["cRmName".ToUpper()], true) : "",
                    Careamanagercode = trxsummT.Columns.Contains("cAmRgnId".ToLower()) ? bllBase.String(r["cAmRgnId".ToUpper()], true) : "",
                    Careamanagername = trxsummT.Columns.Contains("cAmRgnName".ToLower()) ? bllBase.String(r["cAmRgnName".ToUpper()], true) : "",
                    Cbranchmanagercode = trxsummT.Columns.Contains("cBmId".ToLower()) ? bllBase.String(r["cBmId".ToUpper()], true) : "",
                    Cbranchmanagername = trxsummT.Columns.Contains("cBmName".ToLower()) ? bllBase.String(r["cBmName".ToUpper()], true) : "",
                    Cclusterheadcode = trxsummT.Columns.Contains("cClsrId".ToLower()) ? bllBase.String(r["cClsrId".ToUpper()], true) : "",
                    Cclusterheadname = trxsummT.Columns.Contains("cClsrName") ? bllBase.String(r["cClsrName"], true) : "",
                    Cteammanagercode = trxsummT.Columns.Contains("cTmId") ? bllBase.String(r["cTmId"], true) : "",
                    Cteammanagername = trxsummT.Columns.Contains("cTmName") ? bllBase.String(r["cTmName"], true) : "",
                    CScripCode = trxsummT.Columns.Contains("cTranScripCode") ? bllBase.StringWithoutTrim(r["cTranScripCode"], true) : "",
                    CScripName = trxsummT.Columns.Contains("cScripName") ? bllBase.String(r["cScripName"], true) : "",
                    InstType = trxsummT.Columns.Contains("INSTTYPE") ? bllBase.String(r["INSTTYPE"], true) : "",
                    DExpiryDate = trxsummT.Columns.Contains("DEXPIRYDATE") ? bllBase.DateTime(r["DEXPIRYDATE"]) : DateTime.MinValue,
                    NCGST = trxsummT.Columns.Contains("ncgst") ? bllBase.Double(r["ncgst"]) : 0,
                    NSGST = trxsummT.Columns.Contains("nsgst") ? bllBase.Double(r["nsgst"]) : 0,
                    NIGST = trxsummT.Columns.Contains("nigst") ? bllBase.Double(r["nigst"]) : 0,
                    NUGST = trxsummT.Columns.Contains("nugst") ? bllBase.Double(r["nugst"]) : 0,
                    NINCLCGST = trxsummT.Columns.Contains("ninclcgst") ? bllBase.Double(r["ninclcgst"]) : 0,
                    NINCLSGST = trxsummT.Columns.Contains("ninclsgst") ? bllBase.Double(r["ninclsgst"]) : 0,
                    NINCLIGST = trxsummT.Columns.Contains("nincligst") ? bllBase.Double(r["nincligst"]) : 0,
                    NINCLUGST = trxsummT.Columns.Contains("ninclugst") ? bllBase.Double(r["ninclugst"]) : 0,
                    NCGSTPERCENT = trxsummT.Columns.Contains("ncgstpercent") ? bllBase.Double(r["ncgstpercent"]) : 0,
                    NSGSTPERCENT = trxsummT.Columns.Contains("nsgstpercent") ? bllBase.Double(r["nsgstpercent"]) : 0,
                    NIGSTPERCENT = trxsummT.Columns.Contains("nigstpercent") ? bllBase.Double(r["nigstpercent"]) : 0,
                    NUGSTPERCENT = trxsummT.Columns.Contains("nugstpercent") ? bllBase.Double(r["nugstpercent"]) : 0,
                    NINCLUDEOTHERS = trxsummT.Columns.Contains("NINCLOTHER") ? bllBase.Double(r["NINCLOTHER"]) : 0,
                    CINVOICENUMBER = trxsummT.Columns.Contains("cInvoiceNumber") ? bllBase.StringWithoutTrim(r["cInvoiceNumber"], true) : "",
                    cisincode = trxsummT.Columns.Contains("cIsinCode".ToLower()) ? bllBase.String(r["cIsinCode"], true) : "",
                    CfHCKYCRESPONSEREFNO = BLLConverter.GetString(r, "CfHCKYCRESPONSEREFNO"),
                    COPTIONTYPE = BLLConverter.GetString(r, "COPTIONTYPE"),
                    NSTRIKEPRICE = BLLConverter.GetDouble(r, "STRIKEPRICE"),
                    NINCLOTHER = BLLConverter.GetDouble(r, "NINCLOTHER"),
                    NINCLKKCESS = BLLConverter.GetDouble(r, "NINCLKKCESS"),
                    NCGSTTAX = BLLConverter.GetDouble(r, "ncgst"),
                    NSGSTTAX = BLLConverter.GetDouble(r, "nsgst"),
                    NIGSTTAX = BLLConverter.GetDouble(r, "nigst"),
                    NUGSTTAX = BLLConverter.GetDouble(r, "nugst"),
                    NINCLCGSTTAX = BLLConverter.GetDouble(r, "ninclcgst"),
                    NINCLSGSTTAX = BLLConverter.GetDouble(r, "ninclsgst"),
                    NINCLIGSTTAX = BLLConverter.GetDouble(r, "nincligst"),
                    NINCLUGSTTAX = BLLConverter.GetDouble(r, "ninclugst"),
                    cBsecode =  BLLConverter.GetString(r, "ccbsecode"),
                    cNseSymbol = BLLConverter.GetString(r, "cNsesymbol"),
                    cNseseries = BLLConverter.GetString(r, "cNseseries")

                    }).ToList();

                // Each element corresponds to one row of the data table returned for these
                // filters.
                return trxsumm;
            }
            catch (Exception ex)
            {
                // Any exception from the data call or the mapping is passed back to the caller,
                // without wrapping or logging, and no partial list is returned.
                throw ex;
            }
        }
        #endregion
    }
}
