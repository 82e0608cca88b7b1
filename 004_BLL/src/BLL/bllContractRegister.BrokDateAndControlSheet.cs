/*
 * Builds two report outputs from data-layer query results and converts ledger rows into square-off
 * models. Each public method fetches a DataTable through a dalContractRegister, disposes that
 * object, and sorts the table's default view by the OrderBy flag. It then either writes the sorted
 * rows to an XML file named by a new GUID, or maps them to a typed list that a report object
 * prints. The resulting file is zipped for the caller. When the query returns no rows, the method
 * returns null and the out parameter is an empty string.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;

namespace BLL
{
    public partial class bllContractRegister: BllDisposable
    {
        /// <summary>
        /// Compares brokerage for the current period (tdStartdate to tdEnddate) with a previous
        /// period (tdPrevstartdate to tdPrevenddate). tnFileType picks the output: 2 gives XML, and
        /// any other value goes through DosPrevTodayComp. Only the first twenty-one arguments reach
        /// the data layer; the rest shape the output.
        /// </summary>
        public clsZipFile getdosbrokdatecompare(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement,
            int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, DateTime tdPrevstartdate, DateTime tdPrevenddate, int tnIgnorefirmnumber, int tnAngleselection
            , int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcSaudatype, string tcMethodofdisplay, int tnDeductSubbrokerage
            , int tnPreviousyear, string tcFirmFilter, int tnFileType, int tncopies, string tcfilename, int OrderBy, out string p_OutputType)
        {
            DataTable loresult = new DataTable();
            dalContractRegister loDalReport = new dalContractRegister(CurrUserObj);
            loresult = loDalReport.getbrokdatecompare(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement,
            tnEndsettlement, tdStartdate, tdEnddate, tdPrevstartdate, tdPrevenddate, tnIgnorefirmnumber, tnAngleselection
            , tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tcSaudatype, tcMethodofdisplay, tnDeductSubbrokerage
            , tnPreviousyear, tcFirmFilter);
            // The data object is disposed as soon as the table is loaded, so everything below
            // works only on the in-memory DataTable.
            loDalReport.Dispose(); loDalReport = null;
            // OrderBy 1 sorts by branch and then scrip, and any other value sorts by scrip alone.
            // Only the view is sorted, so each later step reads it through DefaultView.ToTable()
            // to get rows in that order.
            if (OrderBy == 1)
                loresult.DefaultView.Sort = "cbrcode, cscrifull";
            else
                loresult.DefaultView.Sort = "cscrifull";

            // An empty result returns null without creating a file, but p_OutputType is still set
            // because an out parameter must be assigned on every path.
            if (loresult.Rows.Count > 0)
            {
                if (tnFileType == 2)
                {
                    string xmlfilename = string.Empty;
                    xmlfilename = Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(loresult.DefaultView.ToTable(), xmlfilename, true);
                    // On the XML path the caller gets back the generated GUID name, which is the
                    // name passed to both the XML writer and the zipper.
                    p_OutputType = xmlfilename;
                    clsZipFile zfile = ServerZip.fnZipData(xmlfilename);
                    return zfile;
                }
                else
                {
                    List<ModbrokdatecompareSC> BrokerageLedgerList = ToBrokerDateCompareList(loresult.DefaultView.ToTable());
                    DosPrevTodayComp report = new DosPrevTodayComp(CurrUserObj);
                    // File types 0, 1 and 3 become "EXCEL", "PDF" and "TEXT". Any other value that
                    // reaches this branch leaves an empty selection string.
                    report.tcReportselect = tnFileType == 0 ? "EXCEL" : tnFileType == 1 ? "PDF" : tnFileType == 3 ? "TEXT" : string.Empty;
                    report.gcFinancialyear = CurrUserObj.FinancialYear;
                    // An empty tcfilename uses the fixed name "BrokeragePrevdate" with no
                    // extension. Otherwise ".pdf" is appended whatever the type, so "Comp" becomes
                    // "Comp.pdf". The zip step reads this same property.
                    report.tcOutputfile = tcfilename == string.Empty ? "BrokeragePrevdate" : tcfilename + ".pdf";
                    report.tnTotcopies = tncopies;
                    report.gcFirmname = CurrUserObj.CompanyName;
                    report.tdStartdate = tdStartdate;
                    report.tdEnddate = tdEnddate;
                    // The previous-period dates are passed to the report through ldPagedate and
                    // tdMarketdate.
                    report.ldPagedate = tdPrevstartdate;
                    report.tdMarketdate = tdPrevenddate;
                    report.tcExchangecode = tcExchangecode;
                    report.tcBooktypecode = tcBooktypecode;
                    report.tnSettleFrom = tnStartsettlement;
                    report.tnSettleTo = tnEndsettlement;
                    // PrintBody has to run before zipping, because fnZipData reads the file named
                    // by tcOutputfile.
                    report.PrintBody(BrokerageLedgerList);
                    p_OutputType = string.Empty;
                    clsZipFile zfile = ServerZip.fnZipData(report.tcOutputfile);
                    return zfile;
                }                
            }
            else
            {
                p_OutputType = string.Empty;
                return null;
            }
        }

        /// <summary>
        /// Builds the NBFC control sheet using the same XML-or-report flow. The last parameter,
        /// tnTransfermodeclearance, is passed only to the data-layer query.
        /// </summary>
        public clsZipFile GetNbfcControlSheet(int tnClearbalance, int tnClearstocks, string tcFirmFilter, string tcPoaFirmnumber, DateTime tdPoadate, DateTime tdFinancedate
            , DateTime tdMarketdate, int tnFileType, int tncopies, string tcfilename, int OrderBy, out string p_OutputType,int tnTransfermodeclearance)
        {
            DataTable loresult = new DataTable();
            dalContractRegister loDalReport = new dalContractRegister(CurrUserObj);
            loresult = loDalReport.Nbfcctrl(tnClearbalance, tnClearstocks, tcFirmFilter, tcPoaFirmnumber, tdPoadate, tdFinancedate, tdMarketdate, tnTransfermodeclearance);
            loDalReport.Dispose(); loDalReport = null;
            if (OrderBy == 1)
                loresult.DefaultView.Sort = "CUSTOMERNAME ASC, CSCRIPNAME ASC";
            else
                loresult.DefaultView.Sort = "CSCRIPNAME ASC";//Script Name

            if (loresult.Rows.Count > 0)
            {
                if (tnFileType == 2)
                {
                    string xmlfilename = string.Empty;
                    xmlfilename = Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(loresult.DefaultView.ToTable(), xmlfilename, true);
                    p_OutputType = xmlfilename;
                    clsZipFile zfile = ServerZip.fnZipData(xmlfilename);
                    return zfile;
                }
                else
                {
                    List<ModNBFCControlSheetSC> BrokerageLedgerList = FillNBFCControlSC(loresult.DefaultView.ToTable());
                    DosNBFCControl report = new DosNBFCControl(CurrUserObj);
                    report.tcReportselect = tnFileType == 0 ? "EXCEL" : tnFileType == 1 ? "PDF" : tnFileType == 3 ? "TEXT" : string.Empty;
                    report.gcFinancialyear = CurrUserObj.FinancialYear;
                    report.tcOutputfile = tcfilename == string.Empty ? "NBFCControl" : tcfilename + ".pdf";
                    report.tnTotcopies = tncopies;
                    report.gcFirmname = CurrUserObj.CompanyName;
                    // The report's generic fields carry this sheet's values: the finance date goes
                    // in as the start date, the POA date as the end date, and the POA firm number
                    // as the product code.
                    report.tdStartdate = tdFinancedate;
                    report.tdEnddate = tdPoadate;
                    report.tdMarketdate = tdMarketdate;
                    report.tcProductcode = tcPoaFirmnumber;
                    // Flag value 1 becomes "Y" and any other value becomes "N". For example,
                    // tnClearstocks 0 with tnClearbalance 1 gives region "N" and settlement "Y".
                    report.tcRegioncode = tnClearstocks == 1 ? "Y" : "N";
                    report.tcSettlementNo = tnClearbalance == 1 ? "Y" : "N";
                    report.PrintBody(BrokerageLedgerList);
                    p_OutputType = string.Empty;
                    clsZipFile zfile = ServerZip.fnZipData(report.tcOutputfile);
                    return zfile;
                }
            }
            else
            {
                p_OutputType = string.Empty;
                return null;
            }
        }


        /// <summary>
        /// Maps each row of a ledger table to a modSebiMtfSqrOff, converting columns through the
        /// bllBase helpers. Every row is marked selected (1), special JV "Y" and status "A",
        /// whatever the row holds.
        /// </summary>
        private List<modSebiMtfSqrOff> ToSebiMtfSquareOffList(DataTable ldDt)
        {
            List<modSebiMtfSqrOff> loDetails = null;
            if (ldDt.Rows.Count == 0)
            {
                // An empty table gives null rather than an empty list, so callers must check for
                // null before iterating.
                return null;
            }
            else
            {
                // Use LINQ to convert DataTable to List<modSebiMtfSqrOff>
                loDetails = ldDt.Rows.Cast<DataRow>().Select(row => new modSebiMtfSqrOff{
                    inSelected = 1,
                    idvoucherdate = bllBase.DateTime(row["voucher_date"]),
                    icexchange = bllBase.String(row["EXCHCODE"], true),
                    insettlement = bllBase.Int32(row["nsettlement"]),
                    icBookTypecode = bllBase.String(row["CBOOKTYPECODE"], true),
                    icbranchcode = bllBase.String(row["CBRCODE"], true),
                    icspecialjv = "Y",
                    icclientcode = bllBase.String(row["CCLIENTCODE"], true),
                    inamount = bllBase.Double(row["namount"]),
                    icdrcrindicator = bllBase.String(row["CDRCR"], true),
                    icnarration1 = bllBase.String(row["CNARRATION1"], true),
                    icnarration2 = bllBase.String(row["CNARRATION2"], true),
                    icnarration3 = bllBase.String(row["CNARRATION3"], true),
                    icnarration4 = bllBase.String(row["CNARRATION4"], true),
                    inentryindicator = bllBase.Int32(row["CENTRYINDICATOR"]),
                    inproductcode = bllBase.Int32(row["NPRODUCTCODE"]),
                    insubproductcode = bllBase.Int32(row["NSUBPRODUCTCODE"]),
                    icMakerChecker = BLLConverter.GetString(row, "CMKCHK"),
                    icstatus = "A"
                }).ToList();
            }
            // The list keeps the rows in the table's order, one model per row.
            return loDetails;
        }
    }
}
