/*
 * Fetches client duplicate-ID records through the data layer for the current user and hands them
 * back in one of three forms: a compressed list of mapped rows, a zipped fixed-width text report,
 * or the raw DataTable. GetBranch supplies the branch and family master lists, compressed the same
 * way. Each public query builds a fresh DAL object from the stored user. GetDuplicateID and
 * GetDuplicateIDDosFile use the same query but diverge afterwards: one maps rows with
 * GetListDuplicateID, the other renders them with the ledger printer and zips the file it writes.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// Holds only the user passed in at construction, so one instance serves one user's requests.
    /// </summary>
    public class bllDuplicateID : BllDisposable
    {
        /// <summary>
        /// Every DAL object here is built from this user, and the text report takes its financial
        /// year from it.
        /// </summary>
        private readonly Model.modUser CurrUserObj;
        public bllDuplicateID(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Matches lcOption without regard to case: "FAMILY" returns family masters, "BRANCHNAME"
        /// returns branch masters, and null, empty or whitespace returns both. Any other value, for
        /// example "ZONE", leaves LstObj as the empty list created below, and that empty list is
        /// still passed to Compressor.Execute.
        /// </summary>
        public Model.clsZipFile GetBranch(string lcOption)
        {
            try
            {
                // These fixed values ask for the entire branch and family lists with no code
                // filters. The two DAL methods take the flag pair in different positions, so keep
                // each call's argument order as written.
                int lnEntireBranch = 1, lnBranchEntireLog = 0;
                string lcBranchCode = string.Empty, lcSubCode = string.Empty, lcTerminalCode = string.Empty;

                List<ListContainer> LstObj = new List<ListContainer>();
                string lcEntireBranchheaderVar = "";
                // Turning null into an empty string keeps ToUpperInvariant from throwing. For
                // example, "branchname" becomes "BRANCHNAME" and matches the second branch.
                string lcOptionUpper = (lcOption ?? string.Empty).ToUpperInvariant();
                if (lcOptionUpper == "FAMILY")
                {
                    var IEFamily = new DAL.dalLDClassLibrary(CurrUserObj).GetFamilyMaster(lnBranchEntireLog, lnEntireBranch, lcEntireBranchheaderVar);
                    List<GetFamilyMaster> objGetFamilyMaster = bllCommon.FillGetFamilyMasterSC(IEFamily);
                    LstObj = Compressor.AddCollection(Compressor.ExeByte(objGetFamilyMaster));
                }
                else if (lcOptionUpper == "BRANCHNAME")
                {
                    var IEBranch = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(lnEntireBranch, lnBranchEntireLog, lcBranchCode, lcSubCode, lcTerminalCode, lcEntireBranchheaderVar);
                    List<GetBranchMaster> objGetBranchMaster = bllCommon.FillGetBranchMasterSC(IEBranch);
                    LstObj = Compressor.AddCollection(Compressor.ExeByte(objGetBranchMaster));
                }
                else if (string.IsNullOrWhiteSpace(lcOption))
                {
                    var IEBranch = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(lnEntireBranch, lnBranchEntireLog, lcBranchCode, lcSubCode, lcTerminalCode, lcEntireBranchheaderVar);
                    List<GetBranchMaster> objGetBranchMaster = bllCommon.FillGetBranchMasterSC(IEBranch);
                    var IEFamily = new DAL.dalLDClassLibrary(CurrUserObj).GetFamilyMaster(lnBranchEntireLog, lnEntireBranch, lcEntireBranchheaderVar);
                    List<GetFamilyMaster> objGetFamilyMaster = bllCommon.FillGetFamilyMasterSC(IEFamily);

                    // Branch data is added before family data, so a consumer of the combined
                    // result can expect that order.
                    LstObj = Compressor.AddCollection(Compressor.ExeByte(objGetBranchMaster),
                                                      Compressor.ExeByte(objGetFamilyMaster));
                }
                return Compressor.Execute(LstObj, true, false);
            }
            finally
            {
            }
        }


        /// <summary>
        /// Runs the duplicate-ID query and copies the report settings onto a ledger printer. The
        /// printer writes a text file, which is then zipped for return. The output name must be a
        /// bare file name.
        /// </summary>
        public clsZipFile GetDuplicateIDDosFile(int lnentireBranch, string lcBranchcode, int lnentireFamily, string lcfamily, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string p_XmlFileName, string ctxtFileName, int tnCopies, string companyname, string p_OutputType)
        {
            // Path.GetFileName keeps only the last path segment, so the values match only when no
            // directory is given. For example, "dup" passes, while "out/dup" yields "dup" and is
            // rejected.
            if (!string.Equals(Path.GetFileName(ctxtFileName), ctxtFileName, StringComparison.Ordinal))
            {
                throw new ArgumentException("The output file name must not contain a directory.", nameof(ctxtFileName));
            }
            DataTable ldt = null;
            ldt = new DAL.dalDuplicateID(CurrUserObj).GetDuplicateID(tnAngleselection, lnentireBranch, lcBranchcode, lnentireFamily, lcfamily, p_OutputType);
            var loDosPrinting = new BLL.DosReports.DuplicateIDDosPrinting.Ledger();

            loDosPrinting.tcReportselect = p_OutputType;
            // The ".txt" suffix is added here, so "dup" becomes "dup.txt". The zip step below
            // reads this same property, keeping the written and zipped paths identical.
            loDosPrinting.tcOutputfile = ctxtFileName + ".txt";
            loDosPrinting.tnTotcopies = tnCopies;
            loDosPrinting.tnEntireexchange = 0;
            loDosPrinting.tcFamilyCode = lcfamily;
            loDosPrinting.tcBranchcode = lcBranchcode;
            // The financial year comes from the stored user, not from a parameter.
            loDosPrinting.gcFinancialyear = CurrUserObj.FinancialYear;
            loDosPrinting.gcFirmname = companyname;

            // All printer settings are assigned above, before the table is rendered into
            // tcOutputfile.
            loDosPrinting.PrintBody(ldt);
            return ServerZip.fnZipData(loDosPrinting.tcOutputfile);
        }

        /// <summary>
        /// Runs the same query as the report method with the same arguments, but returns the rows
        /// as a compressed list of tblDuplicateID objects instead of a printed file.
        /// </summary>
        public Model.clsZipFile GetDuplicateID(int lnentireBranch, string lcBranchcode, int lnentireFamily, string lcfamily, int tnAngleselection, string p_OutputType)
        {
            DataTable ldt = null;
            ldt = new DAL.dalDuplicateID(CurrUserObj).GetDuplicateID(tnAngleselection, lnentireBranch, lcBranchcode, lnentireFamily, lcfamily, p_OutputType);
            List<tblDuplicateID> LobjGod = GetListDuplicateID(ldt);
            return Compressor.Execute(LobjGod, true, false);

        }
        /// <summary>
        /// A null DataTable throws when Rows is read. A table with zero rows gives an empty list.
        /// </summary>
        public static List<tblDuplicateID> GetListDuplicateID(DataTable vDataTable)
        {
            List<tblDuplicateID> lstObluitem = null;

            try
            {
                // Builds one tblDuplicateID for each DataRow, in row order.
                lstObluitem = (from DataRow item in vDataTable.Rows
                               select new Model.tblDuplicateID()
                               {
                                   // The fourteen columns from cCLIENTCODE to dDPCREATEDONTIME are
                                   // read unconditionally, and a missing one throws from the
                                   // DataRow indexer. The later columns are checked with
                                   // Columns.Contains and default to "" when absent. Only the
                                   // group from cROCODE to cDEALERNAME also turns a null result
                                   // from bllBase.String into "". The head and manager fields keep
                                   // whatever bllBase.String returns.
                                   CCLIENTCODE = bllBase.String(item["cCLIENTCODE"]),
                                   CCLIENTNAME = bllBase.String(item["cCLIENTNAME"]),
                                   CBRANCHCODE = bllBase.String(item["cBRANCHCODE"]),
                                   CFAMILYCODE = bllBase.String(item["cFAMILYCODE"]),
                                   CSUBCODE = bllBase.String(item["cSUBCODE"]),
                                   CTERMINALCODE = bllBase.String(item["cTERMINALCODE"]),
                                   CSUBFAMILY = bllBase.String(item["cSUBFAMILY"]),
                                   CDEALERCODE = bllBase.String(item["cDEALERCODE"]),
                                   CTEAMLEADER = bllBase.String(item["cTEAMLEADER"]),
                                   CINTRODUCERCODE = bllBase.String(item["cINTRODUCERCODE"]),
                                   CCLIENTDPCODE = bllBase.String(item["cCLIENTDPCODE"]),
                                   CCLIENTDPID = bllBase.String(item["cCLIENTDPID"]),
                                   CDPIDCREATEDBY = bllBase.String(item["cDPIDCREATEDBY"]),
                                   DDPCREATEDONTIME = bllBase.DateTime(item["dDPCREATEDONTIME"]),
                                   Crocode = vDataTable.Columns.Contains("cROCODE") ? bllBase.String(item["cROCODE"]) ?? "" : "",
                                   Croname = vDataTable.Columns.Contains("cRONAME") ? bllBase.String(item["cRONAME"]) ?? "" : "",
                                   Czocode = vDataTable.Columns.Contains("cZOCODE") ? bllBase.String(item["cZOCODE"]) ?? "" : "",
                                   Czoname = vDataTable.Columns.Contains("cZONAME") ? bllBase.String(item["cZONAME"]) ?? "" : "",
                                   Cbranchname = vDataTable.Columns.Contains("cBRANCHNAME") ? bllBase.String(item["cBRANCHNAME"]) ?? "" : "",
                                   Cfamilyname = vDataTable.Columns.Contains("cFAMILYNAME") ? bllBase.String(item["cFAMILYNAME"]) ?? "" : "",
                                   Csubfamilyname = vDataTable.Columns.Contains("cSUBFAMILYNAME") ? bllBase.String(item["cSUBFAMILYNAME"]) ?? "" : "",
                                   Cteamleadername = vDataTable.Columns.Contains("cTEAMLEADERNAME") ? bllBase.String(item["cTEAMLEADERNAME"]) ?? "" : "",
                                   Cintroducername = vDataTable.Columns.Contains("cINTRODUCERNAME") ? bllBase.String(item["cINTRODUCERNAME"]) ?? "" : "",
                                   Crelationshipname = vDataTable.Columns.Contains("cRELATIONSHIPNAME") ? bllBase.String(item["cRELATIONSHIPNAME"]) ?? "" : "",
                                   Cdealername = vDataTable.Columns.Contains("cDEALERNAME") ? bllBase.String(item["cDEALERNAME"]) ?? "" : "",
                                   Cnationalheadcode = vDataTable.Columns.Contains("cNATIONALHEADCODE") ? bllBase.String(item["cNATIONALHEADCODE"]) : "",
                                   Cnationalheadname = vDataTable.Columns.Contains("cNATIONALHEADNAME") ? bllBase.String(item["cNATIONALHEADNAME"]) : "",
                                   Cregionalheadcode = vDataTable.Columns.Contains("cREGIONALHEADCODE") ? bllBase.String(item["cREGIONALHEADCODE"]) : "",
                                   Cregionalheadname = vDataTable.Columns.Contains("cREGIONALHEADNAME") ? bllBase.String(item["cREGIONALHEADNAME"]) : "",
                                   Cregionalmanagercode = vDataTable.Columns.Contains("cREGIONALMANAGERCODE") ? bllBase.String(item["cREGIONALMANAGERCODE"]) : "",
                                   Cregionalmanagername = vDataTable.Columns.Contains("cREGIONALMANAGERNAME") ? bllBase.String(item["cREGIONALMANAGERNAME"]) : "",
                                   Careamanagercode = vDataTable.Columns.Contains("cAREAMANAGERCODE") ? bllBase.String(item["cAREAMANAGERCODE"]) : "",
                                   Careamanagername = vDataTable.Columns.Contains("cAREAMANAGERNAME") ? bllBase.String(item["cAREAMANAGERNAME"]) : "",
                                   Cbranchmanagercode = vDataTable.Columns.Contains("cBRANCHMANAGERCODE") ? bllBase.String(item["cBRANCHMANAGERCODE"]) : "",
                                   Cbranchmanagername = vDataTable.Columns.Contains("cBRANCHMANAGERNAME") ? bllBase.String(item["cBRANCHMANAGERNAME"]) : "",
                                   Cclusterheadcode = vDataTable.Columns.Contains("cCLUSTERHEADCODE") ? bllBase.String(item["cCLUSTERHEADCODE"]) : "",
                                   Cclusterheadname = vDataTable.Columns.Contains("cCLUSTERHEADNAME") ? bllBase.String(item["cCLUSTERHEADNAME"]) : "",
                                   Cteammanagercode = vDataTable.Columns.Contains("cTEAMMANAGERCODE") ? bllBase.String(item["cTEAMMANAGERCODE"]) : "",
                                   Cteammanagername = vDataTable.Columns.Contains("cTEAMMANAGERNAME") ? bllBase.String(item["cTEAMMANAGERNAME"]) : ""
                               }).ToList<Model.tblDuplicateID>();
            }

            finally
            {
            }
            // Stays null only if the query above throws, and in that case the exception propagates
            // past the empty finally.
            return lstObluitem;
        }

        /// <summary>
        /// Hands the DAL table back unchanged for printing, with no mapping or compression.
        /// </summary>
        public DataTable GetDupliacteIDForprint(int lnentireBranch, string lcBranchcode, int lnentireFamily, string lcfamily, int tnAngleselection, string p_OutputType)
        {
            DataTable ldt = new DAL.dalDuplicateID(CurrUserObj).GetDuplicateID(tnAngleselection, lnentireBranch, lcBranchcode, lnentireFamily, lcfamily, p_OutputType);
            // Both paths give the same outcome: the table when the DAL returns one, otherwise
            // null.
            if (ldt != null)
            {
                return ldt;
            }
            return null;
        }
    }
}
