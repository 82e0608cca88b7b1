/*
 * Builds the email log register for the current user by fetching rows through the data layer and
 * turning them into a zipped or compressed result. getEmailregister maps every row with
 * FillEmailLog and compresses the list. dosEmailLogReg makes the same data call and then picks an
 * output by OptOption: an XML export zipped under a GUID name, or a PDF report zipped by its
 * output file name. The user passed to the constructor goes to the data layer and the report, and
 * it supplies the financial year and company name printed on the PDF.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using Model;
using static BLL.bllBase;

namespace BLL
{
    public class bllEmailLogReg : BllDisposable
    {
        /// <summary>
        /// Report selection text used only when OptOption is 3; options 0 and 1 take their text
        /// from ApplicationTextConstants.
        /// </summary>
        private const string ReportSelectOption3 = "REPORT_SELECT_OPTION_3";

        /// <summary>
        /// Hidden from debugger variable views; read and written only through the CurrUserObj
        /// property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _CurrUserObj;

        public bllEmailLogReg(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private modUser CurrUserObj
        {
            get
            {
                return _CurrUserObj;
            }
            set
            {
                _CurrUserObj = value;
            }
        }

        /// <summary>
        /// Maps all returned rows and passes the list to Compressor.Execute with true. There is no
        /// empty check here, so a table with no rows gives a compressed empty list rather than an
        /// exception.
        /// </summary>
        public clsZipFile getEmailregister(modSMSDetailReportparam vmodSMSDetailReportparam)
        {
            DataTable Dt = new DataTable();
            Dt = new DAL.dalEmailLogReg(CurrUserObj).getEmailregister(vmodSMSDetailReportparam);
            List<modgetEmailLog> objmodgetEmailLog = new List<modgetEmailLog>();
            objmodgetEmailLog = FillEmailLog(Dt);
            return Compressor.Execute(objmodgetEmailLog, true);
        }
        /// <summary>
        /// Turns each row into a modgetEmailLog using the String and DateTime helpers imported from
        /// bllBase. Every named column must exist in the table, because the DataRow indexer throws
        /// for an unknown column name.
        /// </summary>
        private static List<modgetEmailLog> FillEmailLog(DataTable pDt)
        {
            List<modgetEmailLog> objReturnList = new List<modgetEmailLog>();
            try
            {
                // dMailerdate becomes an empty string when the helper returns null; otherwise it
                // is parsed and rewritten as year-month-day text without a time part. Each Masked
                // field falls back to ApplicationTextConstants.NotApplicable when MaskEmailId
                // returns null.
                objReturnList = pDt.Rows.Cast<DataRow>().Select(row => new modgetEmailLog
                {
                    dMailerdate = (String(row["dMailerdate"]) == null) ? string.Empty : Convert.ToDateTime(String(row["dMailerdate"])).ToString("yyyy-MM-dd"),
                    cClientcode = String(row["cClientcode"]),
                    cClientname = String(row["cClientname"]),
                    cReportcode = String(row["cReportcode"]),
                    cReportname = String(row["cReportname"]),
                    cSender = String(row["cSender"]),
                    dTransactiondate = DateTime(row["dTransactiondate"]),
                    cFilename = String(row["cFilename"]),
                    cCategory = String(row["cCategory"]),
                    cTermcode = String(row["cTermcode"]),
                    cBrcode = String(row["cBrcode"]),
                    cFamily = String(row["cFamily"]),
                    cSubcode = String(row["cSubcode"]),
                    cSubFamily = String(row["cSubFamily"]),
                    cDealercode = String(row["cDealercode"]),
                    cTeamleader = String(row["cTeamleader"]),
                    cIntroducercode = String(row["cIntroducercode"]),
                    cRelationshipcode = String(row["cRelationshipcode"]),
                    cRegionname = String(row["cRegionname"]),
                    cZonalcode = String(row["cZonalcode"]),
                    cZonalname = String(row["cZonalname"]),
                    cBranchname = String(row["cBranchname"]),
                    cFamilyname = String(row["cFamilyname"]),
                    cSubFamilyname = String(row["cSubFamilyname"]),
                    cDealername = String(row["cDealername"]),
                    cTeamleadername = String(row["cTeamleadername"]),
                    cIntroducername = String(row["cIntroducername"]),
                    cRelationshipname = String(row["cRelationshipname"]),
                    cNationalheadcode = String(row["cNationalheadcode"]),
                    cNationalheadname = String(row["cNationalheadname"]),
                    cRegionalheadcode = String(row["cRegionalheadcode"]),
                    cRegionalheadname = String(row["cRegionalheadname"]),
                    cRegionalmanagercode = String(row["cRegionalmanagercode"]),
                    cRegionalmanagername = String(row["cRegionalmanagername"]),
                    cAreamanagercode = String(row["cAreamanagercode"]),
                    cAreamanagername = String(row["cAreamanagername"]),
                    cBranchmanagercode = String(row["cBranchmanagercode"]),
                    cBranchmanagername = String(row["cBranchmanagername"]),
                    cClusterheadcode = String(row["cClusterheadcode"]),
                    cClusterheadname = String(row["cClusterheadname"]),
                    cTeammanagercode = String(row["cTeammanagercode"]),
                    cTeammanagername = String(row["cTeammanagername"]),
                    CEMAIL = String(row["CEMAIL"]),
                    MaskedCEMAIL = (pDt.Columns.Contains("CEMAIL") ? MaskEmailId(String(row["CEMAIL"])) : "NA") ?? (ApplicationTextConstants.NotApplicable),
                    CEMAILBCC = String(row["CEMAILBCC"]),
                    MaskedCEMAILBCC = (pDt.Columns.Contains("CEMAILBCC") ? MaskEmailId(String(row["CEMAILBCC"])) : "NA") ?? (ApplicationTextConstants.NotApplicable),
                    CEMAILCC = String(row["CEMAILCC"]),
                    MaskedCEMAILCC = (pDt.Columns.Contains("CEMAILCC") ? MaskEmailId(String(row["CEMAILCC"])) : "NA") ?? (ApplicationTextConstants.NotApplicable)
                }).ToList();
            }
            finally
            { }
            return objReturnList;
        }

        /// <summary>
        /// p_opType carries the generated XML file name for option 2 and is empty for the PDF path.
        /// The caller needs that name to find the exported file.
        /// </summary>
        public clsZipFile dosEmailLogReg(modSMSDetailReportparam param, out string p_opType)
        {
            DataTable Dt = new DAL.dalEmailLogReg(CurrUserObj).getEmailregister(param);
            // A table that comes back with no rows stops the export here with the no-data message.
            // Later branches can therefore treat a non-null table as holding at least one row.
            if (Dt != null && Dt.Rows.Count == 0) throw new Exception(OtherMassageConstants.Export_NoDataFound_Console);
            // Option 2 skips the object mapping and exports the raw table.
            if (param.OptOption == 2)
            {
                String filename = string.Empty;
                // A new GUID gives each export its own file name, so concurrent requests do not
                // overwrite each other's files.
                filename = Guid.NewGuid().ToString();
                // DefaultView.ToTable builds a new table from the rows the default view exposes,
                // and that copy is what gets written to XML.
                XmlFileWriter.DataTableToXml(Dt.DefaultView.ToTable(), filename, true);
                p_opType = filename;
                return ServerZip.fnZipData(filename);
            }
            else if (Dt.Rows.Count > 0)
            {
                // The PDF path reuses the same row mapping as getEmailregister, so both results
                // use the same date format and masking.
                List<modgetEmailLog> objList = new List<modgetEmailLog>();
                objList = FillEmailLog(Dt);
                Reports.EmailLogReport ObjPdfMaster = new Reports.EmailLogReport(CurrUserObj);
                // Maps the option to report selection text: 0 gives Merginggrouptext, 1 gives
                // Merginggrouptextclient and 3 gives the local constant. Any other value, for
                // example 5, leaves it as an empty string.
                ObjPdfMaster.tcReportselect = param.OptOption == 0 ? ApplicationTextConstants.Merginggrouptext : (param.OptOption == 1 ? ApplicationTextConstants.Merginggrouptextclient : (param.OptOption == 3 ? ReportSelectOption3 : string.Empty));
                ObjPdfMaster.gcFinancialyear = CurrUserObj.FinancialYear;
                ObjPdfMaster.tdStartdate = param.FromDate;
                ObjPdfMaster.tnTotcopies = 1;
                ObjPdfMaster.tdEnddate = param.ToDate;
                ObjPdfMaster.gcFirmname = CurrUserObj.CompanyName;
                // With no file name the fixed constant is used. Otherwise any directory part is
                // removed and ".pdf" is added, so "exports/reg" becomes "reg.pdf".
                ObjPdfMaster.tcOutputfile = param.cFileName == string.Empty ? ApplicationTextConstants.ZipEmailUnSendResport : Path.GetFileName(param.cFileName) + ".pdf";
                // The report has to be printed before zipping, because ServerZip reads the file
                // named by tcOutputfile.
                ObjPdfMaster.PrintEmailLog(objList);
                p_opType = string.Empty;
                return ServerZip.fnZipData(ObjPdfMaster.tcOutputfile);
            }
            else
            {
                List<ListContainer> emptyList = new List<ListContainer>();
                p_opType = string.Empty;
                return Compressor.Execute(emptyList, true);
            }
        }
    }
}
