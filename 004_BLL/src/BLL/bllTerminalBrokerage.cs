/*
 * Builds terminal brokerage data for the client screens and packs it into zipped payloads. Each
 * public method except the update and printing ones first logs an option-history entry through the
 * DAL. It then reads rows through the DAL and maps DataTable rows into model lists. Finally it
 * serialises the lists with Compressor. A branch code parsed from a delimited input string selects
 * between two ID keys and descriptions, with "BackOffice" switching to key 3026. The view returns
 * three lists, the browse returns one flattened list, and the DOS export produces either an XML
 * file or a report file and zips it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
namespace BLL
{
    /// <summary>
    /// Keeps the current user and passes it to every DAL and report object it creates.
    /// </summary>
    public class bllTerminalBrokerage : BllDisposable
    {
        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        public bllTerminalBrokerage(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// vCount comes first from the DAL call and can then be overwritten from the result set.
        /// RoleButton carries the button-visibility roles returned by RolesCheck.
        /// </summary>
        public clsZipFile GetTerminalBrokerageView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out string[] RoleButton)
        {

            string tcDescription = "Size :" + tcOptionType + ", FirstLoad : '1'";
            var tcOptionName = "AAA001"; int tnIDKey = 1843;
            string lcBranchCode = string.Empty;
            // In enter mode the branch code is the second "~^|" segment of lcOownCode. For
            // example, "X~^|BackOffice" splits into two parts, so lcBranchCode becomes
            // "BackOffice".
            if (SearchRecord == false) //: Enter Only
            {
                String[] spearator = { "~^|" }; string[] arrdata = lcOownCode.Split(spearator, StringSplitOptions.None); if (arrdata != null && arrdata.Length > 1) lcBranchCode = arrdata[1];
            }
            // In search mode the branch code is the third segment, so fewer than three segments
            // leave lcBranchCode empty.
            if (SearchRecord == true)    //: Search
            {
                String[] spearator = { "~^|" }; string[] arrdata = lcOownCode.Split(spearator, StringSplitOptions.None); if (arrdata != null && arrdata.Length > 2) lcBranchCode = arrdata[2];
            }
            // Only an exact "BackOffice" match switches the logged key from 1843 to 3026 and uses
            // the longer description.
            if (lcBranchCode == "BackOffice")
            {
                tnIDKey = 3026; tcDescription = "Size :" + tcOptionType + ", Normal : '1', SearchClose : 'C2', Search : 'S1'";
            }
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(tcOptionName, tcDescription, tnIDKey, "Browse", "", "", 0, true, 1);

            RoleButton = null;
            // Both branches request the same three button-visibility roles, so RoleButton does not
            // depend on the branch code.
            if (lcBranchCode == "BackOffice") RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("btnNew.Visible,/btnEdit.Visible,/btnDelete.Visible", "", "");
            else RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("btnNew.Visible,/btnEdit.Visible,/btnDelete.Visible", "", "");

            var retDs = new DAL.dalTerminalBrokerage(CurrUserObj).GetTerminalBrokerageView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode);
            // With three tables, table 1 holds the total count in its first cell and the slab
            // details move to table 2.
            if (retDs.Tables.Count == 3)
            {
                vCount = Convert.ToInt32(retDs.Tables[1].Rows[0][0]);
            }
            var ret = getTerminalBrokerage(retDs.Tables[0]);
            List<GetTerminalBrokerageDetails> sb = null;
            // A positive count picks the details table by table count. Otherwise details are read
            // only when the header table has rows, and sb stays null when it is empty.
            if (vCount > 0)
            {
                if (retDs.Tables.Count == 3)
                {
                    sb = getTerminalBrokerageDetails(retDs.Tables[2]);
                }
                else
                {
                    sb = getTerminalBrokerageDetails(retDs.Tables[1]);
                }


            }
            else
            {
                if (retDs.Tables[0].Rows.Count != 0)
                {
                    sb = getTerminalBrokerageDetails(retDs.Tables[1]);
                }
            }
            // The maximum allowed brokerage comes from the first table of a separate DAL query.
            var fD = new DAL.dalTerminalBrokerage(CurrUserObj).GetTerminalBrokerageOtherDetails();
            var fD1 = getTerminalMaxBrokAllowed(fD.Tables[0]);

            List<ListContainer> retListObj = new List<ListContainer>();
            // The three lists are packed in the order headers, details, maximum allowed, so the
            // receiver must unpack them by that position.
            retListObj = Compressor.AddCollection(Compressor.ExeByte<List<GetTerminalBrokerage>>(ret, ""), Compressor.ExeByte<List<GetTerminalBrokerageDetails>>(sb, ""), Compressor.ExeByte<List<GetTerminalMaxBrokAllowed>>(fD1, ""));
            return Compressor.Execute<List<ListContainer>>(retListObj, true);
        }
        /// <summary>
        /// Maps each header row to a GetTerminalBrokerage. NBROKDEFAULT is 1 only when BROKDEFAULT
        /// equals "Default" exactly, so "default" gives 0. ROWNUMBER is read with the row indexer,
        /// so that column must be present.
        /// </summary>
        private List<GetTerminalBrokerage> getTerminalBrokerage(DataTable dt)
        {
            List<GetTerminalBrokerage> res = null;
            try
            {
                res = (from DataRow dr in dt.Rows
                       select new GetTerminalBrokerage
                       {
                           BROKCODE = BLLConverter.GetString(dr, "BROKCODE"),
                           BROKNAME = BLLConverter.GetString(dr, "BROKNAME"),
                           CCTCLTERMINAL = BLLConverter.GetString(dr, "cctclterminal"),
                           BROKDEFAULT = BLLConverter.GetString(dr, "BROKDEFAULT"),
                           NBROKDEFAULT = BLLConverter.GetString(dr, "BROKDEFAULT") == "Default" ? 1 : 0,
                           MINBROK = BLLConverter.GetDouble(dr, "MINBROK"),
                           NCONTRACTBROK = BLLConverter.GetDouble(dr, "ncontractbrok"),
                           CMINBOTHSIDE = BLLConverter.GetString(dr, "cminbothside"),
                           NFARCONTRACTBROK = BLLConverter.GetDouble(dr, "nfarcontractbrok"),
                           NROWNUMBER = bllBase.Int32(dr["ROWNUMBER"])
                       }).ToList();
            }
            finally { }
            return res;
        }
        /// <summary>
        /// Maps each slab row: the STARTS to ENDRS range, its BROKRATE and BROKRS values, and the
        /// row identifier kept as a string.
        /// </summary>
        private List<GetTerminalBrokerageDetails> getTerminalBrokerageDetails(DataTable dt)
        {
            List<GetTerminalBrokerageDetails> res = null;
            try
            {
                res = (from DataRow dr1 in dt.Rows
                       select new GetTerminalBrokerageDetails
                       {
                           BROKCODE = bllBase.String(dr1["BROKCODE"], true),
                           STARTS = bllBase.Double(dr1["STARTS"]),
                           ENDRS = bllBase.Double(dr1["ENDRS"]),
                           BROKRATE = bllBase.Double(dr1["BROKRATE"]),
                           BROKRS = bllBase.String(dr1["BROKRS"], true),
                           ROWID = bllBase.String(dr1["rowid"], true),

                       }).ToList();
            }
            finally { }
            return res;
        }
        /// <summary>
        /// Produces one entry per row, each holding only MAXBROKALLOWED.
        /// </summary>
        private List<GetTerminalMaxBrokAllowed> getTerminalMaxBrokAllowed(DataTable dt)
        {
            List<GetTerminalMaxBrokAllowed> res = null;
            try
            {
                res = (from DataRow dr in dt.Rows
                       select new GetTerminalMaxBrokAllowed
                       {
                           MAXBROKALLOWED = bllBase.Double(dr["MAXBROKALLOWED"])
                       }).ToList();
            }
            finally { }
            return res;
        }


        /// <summary>
        /// The DAL result is checked for an error only when it is non-empty. A detected error is
        /// rethrown with the extracted message, and any other result, including an empty string, is
        /// returned unchanged.
        /// </summary>
        public string GetTerminalBrokerageUpdate(Model.TerminalBrokerageParam vTerminalBrokerageParam, string UserAction)
        {
            var returns = new DAL.dalTerminalBrokerage(CurrUserObj).GetTerminalBrokerageUpdate(vTerminalBrokerageParam, UserAction);
            string errorMsg = string.Empty;
            if (returns != "" && DAL.ErrorHelper.HasError(returns, out errorMsg))
            {
                throw new Exception(errorMsg);
            }
            else return returns;
        }

        /// <summary>
        /// The browse input uses "^&amp;|" as its separator, not the view's "~^|", and takes the
        /// branch code from the second segment. Errors from the DAL come back through p_Error.
        /// </summary>
        public clsZipFile GetTerminalBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            string tcDescription = "Size :" + tcOptionType + ", FirstLoad : '1'";
            var tcOptionName = "AAA001"; int tnIDKey = 1843;

            String[] spearator = { "^&|" }; string[] arrdata = tcMainstring.Split(spearator, StringSplitOptions.None);
            string lcBranchCode = string.Empty;
            if (arrdata != null && arrdata.Length > 1) lcBranchCode = arrdata[1];
            if (lcBranchCode == "BackOffice")
            {
                tnIDKey = 3026; tcDescription = "Size :" + tcOptionType + ", Normal : '1', SearchClose : 'C2', Search : 'S1'";

            }

            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(tcOptionName, tcDescription, tnIDKey, "Browse", "", "", 0, true, 1);

            DataTable retDs = null;
            retDs = new DAL.dalTerminalBrokerage(CurrUserObj).GetTerminalBrokerageBrowse(tcMainstring, tcSubstring, ref p_Error);

            List<GetTerminalBrokerageBrowse> retF = getTerminalBrokerageBrowse(retDs);

            List<ListContainer> retListObj = new List<ListContainer>();
            retListObj = Compressor.AddCollection(Compressor.ExeByte<List<GetTerminalBrokerageBrowse>>(retF, ""));
            return Compressor.Execute<List<ListContainer>>(retListObj, true);
        }
        /// <summary>
        /// Maps browse rows that combine header and slab columns into one flattened record each.
        /// BROKNAME is filled from the CCTCLTERMINAL column, so it carries the same value as
        /// CCTCLTERMINAL.
        /// </summary>
        private List<GetTerminalBrokerageBrowse> getTerminalBrokerageBrowse(DataTable dt)
        {
            List<GetTerminalBrokerageBrowse> res = null;
            try
            {
                res = (from DataRow dr in dt.Rows
                       select new GetTerminalBrokerageBrowse
                       {
                           OOWNCODE = BLLConverter.GetString(dr, "OOWNCODE"),
                           BROKCODE = BLLConverter.GetString(dr, "BROKCODE"),
                           BROKNAME = BLLConverter.GetString(dr, "CCTCLTERMINAL"),
                           CCTCLTERMINAL = BLLConverter.GetString(dr, "CCTCLTERMINAL"),
                           BROKDEFAULT = BLLConverter.GetString(dr, "BROKDEFAULT"),
                           NBROKDEFAULT = BLLConverter.GetString(dr, "BROKDEFAULT") == "Default" ? 1 : 0,
                           MINBROK = BLLConverter.GetDouble(dr, "MINBROK"),
                           NCONTRACTBROK = BLLConverter.GetDouble(dr, "ncontractbrok"),
                           CMINBOTHSIDE = BLLConverter.GetString(dr, "cminbothside"),
                           NFARCONTRACTBROK = BLLConverter.GetDouble(dr, "nfarcontractbrok"),
                           STARTS = BLLConverter.GetDouble(dr, "STARTS"),
                           ENDRS = BLLConverter.GetDouble(dr, "ENDRS"),
                           BROKRATE = BLLConverter.GetDouble(dr, "BROKRATE"),
                           BROKRS = BLLConverter.GetString(dr, "BROKRS"),
                       }).ToList();
            }
            finally { }
            return res;
        }

        /// <summary>
        /// The description adds ",D" only for a non-zero tnFileType. For example, tnFileType 0
        /// gives "Size :N,A, FirstLoad : '3'". tcStartCode is passed as the browse substring, and
        /// the DAL error text is discarded.
        /// </summary>
        public clsZipFile GetDosTerminalBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, out string p_OutputType)
        {
            string tcDescription = "Size :" + "N,A" + (tnFileType == 0 ? "" : ",D")
                               + ", FirstLoad : '3'";
            var tcOptionName = "AAA001"; int tnIDKey = 1843;
            String[] spearator = { "^&|" }; string[] arrdata = tcMainstring.Split(spearator, StringSplitOptions.None);
            string lcBranchCode = string.Empty;
            if (arrdata != null && arrdata.Length > 1) lcBranchCode = arrdata[1];
            if (lcBranchCode == "BackOffice")
            {
                tnIDKey = 3026; tcDescription = "Size :" + "N,A" + (tnFileType == 0 ? "" : ",D")
                           + ", Normal : '1', SearchClose : 'C2', Search : 'S1'";
            }
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(tcOptionName, tcDescription, tnIDKey, "Browse", "", "", 0, true, 1);

            string perror = "";
            DataTable dt = new DataTable();
            dt = new DAL.dalTerminalBrokerage(CurrUserObj).GetTerminalBrokerageBrowse(tcMainstring, tcStartCode, ref perror);

            // File type 2 writes the rows to an XML file named by a new GUID, returns that name
            // through p_OutputType and zips the file.
            if (tnFileType == 2)
            {
                if (dt.Rows.Count != 0)
                {
                    string filepathxml = "";
                    filepathxml = Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(dt, filepathxml, true);
                    p_OutputType = filepathxml;
                    return ServerZip.fnZipData(filepathxml);
                }
            }
            else
            {
                if (dt.Rows.Count != 0)
                {
                    // Any other file type prints a report instead. Type 0 selects CLIENTDAT and
                    // every other type selects DEALERTERMINALBROCK. The output name is the
                    // file-name part of tcfilename plus ".LIS", so a path ending in "brk" yields
                    // "brk.LIS".
                    DosTerminalBrokerageMaster.Ledger Report = new DosTerminalBrokerageMaster.Ledger(CurrUserObj);
                    Report.tcReportselect = (tnFileType == 0 ? "CLIENTDAT" : "DEALERTERMINALBROCK");
                    Report.tcOutputfile = System.IO.Path.GetFileName(tcfilename) + ".LIS";
                    Report.tnTotcopies = tncopies;
                    Report.PrintBody(dt);
                    Report.lcNormalmode = lcBranchCode;
                    p_OutputType = "";
                    return ServerZip.fnZipData(Report.tcOutputfile);
                }
            }
            // An empty result table in either branch ends here with a null payload and an empty
            // output type.
            p_OutputType = "";
            return null;

        }
        /// <summary>
        /// Returns the unmapped browse table for printing. tcOrderBy is passed in the browse
        /// substring position, and any DAL error text is dropped.
        /// </summary>
        public DataTable getTerminalBrokerageForPrinting(String tcFilterString, string tcOrderBy)
        {
            string perror = string.Empty;
            DataTable dt = new DAL.dalTerminalBrokerage(CurrUserObj).GetTerminalBrokerageBrowse(tcFilterString, tcOrderBy, ref perror);
            return dt;
        }


    }
}
