/*
 * Pulls tables from the data-access classes, maps each row to a model list and passes the list to
 * Compressor.Execute to build the returned clsZipFile. There are three flows: the client list, the
 * age-violation report and the product-wise ledger balance over a date range. The age-violation
 * flow also writes its table to an XML file and returns that file's name through an out parameter,
 * which getSaveAgeViolation can later hand back to the data layer. Each public method builds a
 * fresh data-access object from the user stored at construction.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static BLL.bllBase;

namespace BLL
{
        /// <summary>
        /// Business object for product-wise ledger balance and related client reports, disposable
        /// through BllDisposable.
        /// </summary>
        public class bllProductwiseledgerbalance : BllDisposable
        {
                /// <summary>
                /// The user given to the constructor and passed to every data-access object this
                /// class creates.
                /// </summary>
                private modUser CurrUserObj { get; set; }
                public bllProductwiseledgerbalance(modUser vCurrUserObj)
                {
                        CurrUserObj = vCurrUserObj;
                }

                public clsZipFile getClientlist()
                {
                        // The fixed arguments 31, 0 and six empty strings go to the data layer as
                        // written; only the client code and account columns of the result are used
                        // below.
                        DataTable zDt = new dalLDClassLibrary(CurrUserObj).getClientlisttable(31, 0, "", "", "", "", "", "");
                        List<getClientlisttable> zLst = getClientlisttable(zDt);
                        return Compressor.Execute(zLst, true);
                }

                private List<getClientlisttable> getClientlisttable(DataTable zDt)
                {
                        List<getClientlisttable> zLst = new List<getClientlisttable>();
                        try
                        {
                       
                        // RECORDNUMBER is the row's zero-based position plus one, so the first row
                        // gets 1 and the third gets 3, following the table's row order.
                        zLst = zDt.Rows.Cast<DataRow>().Select
                              (
                                        oZ => new getClientlisttable
                                        {
                                                OOWNCODE = String(oZ["cClientcode"]),
                                                FIBSACCT = String(oZ["cFibsacct"]),
                                                RECORDNUMBER = zDt.Rows.IndexOf(oZ) + 1

                                        }
                              ).ToList();
                                }
                        finally
                        {

                        }
                        return zLst;
                }

                public clsZipFile getAgeViolation(int tnAgeAbove ,out string tcFileName )
                {
                        // The base name comes from getFileName and has no extension yet; it is
                        // given to the XML writer in this form.
                        tcFileName = getFileName();
                        DataTable zDt = new dalproductwiseLedgerbalance( CurrUserObj).getAgeViolation(tnAgeAbove);
                        // The DP columns are renamed before the XML is written and before
                        // getAgeList runs, so both the file and the mapped list see ORG_CODE and
                        // OTHER_ORG_CODE; getAgeList reads only the renamed names, so these
                        // renames must stay ahead of it.
                        if (zDt.Columns.Contains("cDpCode"))
                        zDt.Columns["cDpCode"].ColumnName = "ORG_CODE";
                        if (zDt.Columns.Contains("cDpId"))
                        zDt.Columns["cDpId"].ColumnName = "OTHER_ORG_CODE";
                        XmlFileWriter.DataTableToXml(zDt, tcFileName, true);
                        // The extension is added only after writing, so the caller receives the
                        // full file name that getSaveAgeViolation later expects.
                        tcFileName = tcFileName + ".xml";
                        List<modAgeViolation> zLst = getAgeList(zDt);
                        return Compressor.Execute(zLst, true);
                }


                /// <summary>
                /// Passes a file name from getAgeViolation to the data layer and returns whatever
                /// message string it reports.
                /// </summary>
                public string getSaveAgeViolation(string tcFileName)
                {
                        string zErrorMsg = new dalproductwiseLedgerbalance(CurrUserObj).getSaveAgeViolation(tcFileName);
                        return zErrorMsg;
                }


                /// <summary>
                /// Maps the age-violation table to modAgeViolation objects; an empty table gives an
                /// empty list.
                /// </summary>
                private List<modAgeViolation> getAgeList(DataTable zDt)
                {
                        List <modAgeViolation> zLst = new List<modAgeViolation>();
                        try
                        {
                                // Every field checks Columns.Contains first, so a missing column
                                // yields an empty string, 0, or the date 2000-01-01 instead of an
                                // exception, letting the same mapping accept tables with differing
                                // column sets.
                                zLst = zDt.Rows.Cast<DataRow>().Select
                                     (
                                               oZ => new modAgeViolation
                                               {
                                                       CCLIENTCODE = zDt.Columns.Contains("cClientcode") ? String(oZ["cClientcode"]) : string.Empty,
                                                       DDATEOFBIRTH = zDt.Columns.Contains("dDateofbirth") ? DateTime(oZ["dDateofbirth"]) : Convert.ToDateTime("2000-01-01"),
                                                       CCLIENTNAME = zDt.Columns.Contains("cClientname") ? String(oZ["cClientname"]) : string.Empty,
                                                       CFIBSTYPE = zDt.Columns.Contains("cFibstype") ? String(oZ["cFibstype"]) : string.Empty,
                                                       CGROUPCODE = zDt.Columns.Contains("cGroupcode") ? String(oZ["cGroupcode"]) : string.Empty,
                                                       CFAMILY = zDt.Columns.Contains("cFamily") ? String(oZ["cFamily"]) : string.Empty,
                                                       CTERMCODE = zDt.Columns.Contains("cTermcode") ? String(oZ["cTermcode"]) : string.Empty,
                                                       CBRCODE = zDt.Columns.Contains("cBrCode") ? String(oZ["cBrCode"]) : string.Empty,
                                                       CSUBCODE = zDt.Columns.Contains("cSubcode") ? String(oZ["cSubcode"]) : string.Empty,
                                                       CSUBFAMILY = zDt.Columns.Contains("cSubfamily") ? String(oZ["cSubfamily"]) : string.Empty,
                                                       CDEALERCODE = zDt.Columns.Contains("cDealercode") ? String(oZ["cDealercode"]) : string.Empty,
                                                       CTEAMLEADER = zDt.Columns.Contains("cTeamleader") ? String(oZ["cTeamleader"]) : string.Empty,
                                                       CINTRODUCERCODE = zDt.Columns.Contains("cIntroducerCode") ? String(oZ["cIntroducerCode"]) : string.Empty,
                                                       CRELATIONSHIPCODE = zDt.Columns.Contains("cRelationshipcode") ? String(oZ["cRelationshipcode"]) : string.Empty,
                                                       CDPCODE = zDt.Columns.Contains("ORG_CODE") ? String(oZ["ORG_CODE"]) : string.Empty,
                                                       CDPID = zDt.Columns.Contains("OTHER_ORG_CODE") ? String(oZ["OTHER_ORG_CODE"]) : string.Empty,
                                                       NPRODUCTCODE = zDt.Columns.Contains("nProductCode") ? Double(oZ["nProductCode"]) : 0,
                                                       CMARGINBENEFIT = zDt.Columns.Contains("cMarginbenefit") ? String(oZ["cMarginbenefit"]) : string.Empty,
                                                       NAGEINYEARS = zDt.Columns.Contains("AgeInYears") ? Double (oZ["AgeInYears"]) : 0
                                               }
                                     ).ToList();
                        }
                        finally
                        {

                        }
                        return zLst;
                }



                /// <summary>
                /// The transaction date, end date and client code go to the data layer unchanged;
                /// any filtering by them happens there.
                /// </summary>
                public clsZipFile getprodwiseledgbalance(DateTime tdTransactionDate , DateTime tdEnddate , string tcClientcode)
                {
                        DataTable zDt = new dalproductwiseLedgerbalance(CurrUserObj).getproductwiseLedgerbalance(tdTransactionDate, tdEnddate, tcClientcode);
                        List < ProductwiseledgbalSc > zLst = getProdled(zDt);
                        return Compressor.Execute(zLst, true);
                }



                /// <summary>
                /// Maps the ledger balance table to ProductwiseledgbalSc objects, one per row, with
                /// opening and closing stock, ledger and total values.
                /// </summary>
                private List<ProductwiseledgbalSc> getProdled(DataTable zDt)
                {
                        List<ProductwiseledgbalSc> zLst = new List<ProductwiseledgbalSc>();
                        try
                        {
                                // Unlike getAgeList, columns are read directly, so a table missing
                                // any of these ten columns makes the DataRow indexer throw and the
                                // whole call fail.
                                zLst = zDt.Rows.Cast<DataRow>().Select
                                     (
                                               oZ => new ProductwiseledgbalSc
                                               {
                                                       cClientcode = String(oZ["cClientcode"]),
                                                       nProductcode = Int32(oZ["nProductcode"]),
                                                       nOpStockvalue = Double (oZ["nOpStockvalue"]),
                                                       nOpLedgBalance = Double(oZ["nOpLedgBalance"]),
                                                       nOpTotalvalue = Double(oZ["nOpTotalvalue"]),
                                                       nOpRealisedPL = Double(oZ["nOpRealisedPL"]),
                                                       nOpUnRealPl = Double(oZ["nOpUnRealPl"]),
                                                       nClStockvalue = Double(oZ["nClStockvalue"]),
                                                       nClLedgBalance = Double(oZ["nClLedgBalance"]),
                                                       nClTotalValue = Double(oZ["nClTotalValue"])

                                               }
                                     ).ToList();
                        }
                        finally
                        {

                        }
                        return zLst;

                }

        }
}
