/*
 * Builds the data behind an SMS detail report screen: lookup lists for its filters, a client list,
 * and the report rows themselves. Each public method creates a fresh DAL object with the stored
 * user, reads a DataTable, maps rows to model objects and returns them packed in a clsZipFile
 * through Compressor or ServerZip. The report methods throw when the query returns no rows.
 * DosSMSDetails either writes the raw table as XML or sends mapped rows to a report printer, then
 * zips the file that step produced.
 */
using DAL;
using Model;
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    public class bllSMSDetailReport : BllDisposable
    {
        /// <summary>
        /// The user passed here goes to every DAL object and to the report printer, and
        /// DosSMSDetails reads its FinancialYear and CompanyName.
        /// </summary>
        public bllSMSDetailReport(modUser vCurrUserObj) { CurrUserObj = vCurrUserObj; }
        private modUser CurrUserObj { get; set; }

        /// <summary>
        /// Branch, zonal and region lists are loaded on every call; "Messagelog" adds message types
        /// and firms, and "Auto" adds families and subfamilies. Any other CalledFrom value takes
        /// the else packing below, so its family and subfamily slots hold empty lists.
        /// </summary>
        public clsZipFile getBranchCode(string CalledFrom)
        {
            List<ListContainer> list = new List<ListContainer>();

            // nCnt is 1 for the branch and zonal calls and is set to 2 before the region call;
            // cString stays empty for all three.
            int nCnt = 1;
            string cString = string.Empty;
            string tdDate = string.Empty;

            List<modMSgFill> getmslseg = new List<modMSgFill>();
            List<GetFirmMaster> getentity = new List<GetFirmMaster>();
            List<GetFamilyMaster> getfamily = new List<GetFamilyMaster>();
            List<GetSubfamily> getsubfamily = new List<GetSubfamily>();
            List<GetBranchMaster> getBranches = bllCommon.FillGetBranchMasterSC(new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(nCnt, 0, cString, "", "", "00000"));
            List<GetZonalMaster> getZonals = bllCommon.FillGetZonalMasterSC(new DAL.dalLDClassLibrary(CurrUserObj).GetZonalMaster(nCnt, 0, cString, "", ""));
            nCnt = 2;
            List<GetRegionMaster> getRegions = bllCommon.FillGetRegionMasterSC(new DAL.dalLDClassLibrary(CurrUserObj).GetRegionmaster(nCnt, 0, cString, "", ""));
            if (CalledFrom == "Messagelog")
            {
                getmslseg = FillMessagesggs(new DAL.dalSMSDetailReport(CurrUserObj).getMsgDetails());
                getentity = bllCommon.FillGetFirmMasterSC(new DAL.dalLDClassLibrary(CurrUserObj).GetFirmMaster(""));
            }
           
            if (CalledFrom == "Auto")
            {
                // nCnt is already 2 from the region call, so both family lookups receive 2.
                nCnt = 2;
                getfamily = bllCommon.FillGetFamilyMasterSC(new DAL.dalLDClassLibrary(CurrUserObj).GetFamilyMaster(0, nCnt, "00000"));
                getsubfamily = bllCommon.FillGetSubfamilySC(new DAL.dalLDClassLibrary(CurrUserObj).GetSubfamily(nCnt, 0, "", "", "", 1));
            }
            // The lists are packed in a fixed order that differs per case: branches, messages,
            // zonals, regions, firms for Messagelog; otherwise branches, zonals, regions,
            // families, subfamilies. A reader of the result has to match positions to the
            // CalledFrom value used.
            if (CalledFrom == "Messagelog")
                list = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(getBranches), Compressor.ExeByte(getmslseg), Compressor.ExeByte(getZonals), Compressor.ExeByte(getRegions), Compressor.ExeByte(getentity) });
            else
                list = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(getBranches), Compressor.ExeByte(getZonals), Compressor.ExeByte(getRegions), Compressor.ExeByte(getfamily), Compressor.ExeByte(getsubfamily) });
            return Compressor.Execute(list, false);
        }
        /// <summary>
        /// Maps each row's cMessageCode and cMessageName to MsgCode and MsgType, then sorts by
        /// MsgType with the default string comparer.
        /// </summary>
        List<modMSgFill> FillMessagesggs(DataTable dt)
        {

            List<modMSgFill> lstmsgfill = null;
            lstmsgfill = dt.Rows.Cast<DataRow>().Select(s => new modMSgFill
            {
                MsgCode = s["cMessageCode"].String(),
                MsgType = s["cMessageName"].String()
            }).OrderBy(a => a.MsgType).ToList();
            return lstmsgfill;
        }


        /// <summary>
        /// Both arguments go straight to the DAL query. A null or empty table throws "Records Not
        /// found."; otherwise the rows are mapped by bllSubBrokVariation's client mapper and packed
        /// as the single entry of the collection.
        /// </summary>
        public clsZipFile getclientlist(int tnAngleselection, string tcMainstring)
        {
            List<getClientlisttable> getClientlist_Gets = new List<getClientlisttable>();
            List<ListContainer> list = new List<ListContainer>();

            DataTable getClientlist = new DAL.dalSMSDetailReport(CurrUserObj).getclientlist(tnAngleselection, tcMainstring);

            if (getClientlist== null || getClientlist.Rows.Count == 0) throw new Exception("Records Not found.");


            getClientlist_Gets = bllSubBrokVariation.FillgetClientListSC(getClientlist);
            list = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(getClientlist_Gets) });
            return Compressor.Execute(list, false);


        }

        /// <summary>
        /// Unlike the lookup methods, the mapped list is compressed directly rather than wrapped in
        /// AddCollection first. No rows raises "Transactions Not found."
        /// </summary>
        public clsZipFile getSMSDetails(modSMSDetailReportparam vmodSMSDetailReportparam)
        {           
            DataTable dataTable = new DAL.dalSMSDetailReport(CurrUserObj).getSMSDetails(vmodSMSDetailReportparam);
            if (dataTable == null || dataTable.Rows.Count == 0) throw new Exception("Transactions Not found.");
            List<modSMSDetailReport> SMSDetailReportGets = new List<modSMSDetailReport>();
            SMSDetailReportGets = FillgetSMSDetailReport(dataTable);
            return Compressor.Execute(SMSDetailReportGets, false);           
        }
        private List<modSMSDetailReport> FillgetSMSDetailReport(DataTable dt)
        {
            List<modSMSDetailReport> templist = new List<modSMSDetailReport>();
            // The fixed columns are read without a check, so the query must return each of them;
            // the optional columns are tested with Columns.Contains and become empty strings when
            // absent. The region, zone and name group also turns a null String() result into an
            // empty string, while the head and manager group keeps whatever String() returns. A
            // non-null dSMSDATE is parsed by Convert.ToDateTime under the current culture and
            // reformatted, so a value parsed as 5 March 2024 becomes "05/03/2024".
            templist = dt.Rows.Cast<DataRow>().Select(s => new modSMSDetailReport()
            {
                DSMSDATE = s["dSMSDATE"].String()==null? string.Empty: Convert.ToDateTime(s["dSMSDATE"].String()).ToString("dd/MM/yyyy"),
                CCLIENTCODE= s["cClientCode"].String(),
                CCLIENTNAME = s["cClientName"].String(),
                CMOBILENO = s["cMobileno"].String(),
                CSMSSTATUS = s["cSMSstatus"].String(),
                CTERMCODE = s["cTermCode"].String(),
                CBRCODE = s["cBrCode"].String(),
                CFAMILY = s["cFamily"].String(),
                CSUBCODE = s["cSubCode"].String(),
                CSUBFAMILY = s["cSubFamily"].String(),
                CDEALERCODE = s["cDealerCode"].String(),
                CTEAMLEADER = s["cTeamleader"].String(),
                CINTRODUCERCODE = s["cIntroducerCode"].String(),
                CRELATIONSHIPCODE = s["cRelationshipCode"].String(),
                CMESSAGEDESC = s["cMessageDesc"].String(),               
                CREPORTNAME = s["cReportName"].String(),
                NMESSAGETYPE= (s["nMessageType"]).Int64(),
                CSENDBYUSER= s["cSendByUser"].String(),

                Cregioncode = dt.Columns.Contains("cRegionCode")
              ? s["cRegionCode"].String() ?? string.Empty
              : string.Empty,
                Czonalcode = dt.Columns.Contains("cZonalCode")
              ? s["cZonalCode"].String() ?? string.Empty
              : string.Empty,
                Cregionname = dt.Columns.Contains("cRegionName")
            ? s["cRegionName"].String() ?? string.Empty
            : string.Empty,
                Czonalname = dt.Columns.Contains("cZonalName")
            ? s["cZonalName"].String() ?? string.Empty
            : string.Empty,

                Cbranchname = dt.Columns.Contains("cBranchName") ? s["cBranchName"].String() ?? string.Empty : string.Empty,
                Cfamilyname = dt.Columns.Contains("cFamilyName") ? s["cFamilyName"].String() ?? string.Empty : string.Empty,
                Csubfamilyname = dt.Columns.Contains("cSubFamilyName") ? s["cSubFamilyName"].String() ?? string.Empty : string.Empty,
                Cteamleadername = dt.Columns.Contains("cTeamLeaderName") ? s["cTeamLeaderName"].String() ?? string.Empty : string.Empty,
                Cintroducername = dt.Columns.Contains("cIntroducerName") ? s["cIntroducerName"].String() ?? string.Empty : string.Empty,
                Crelationshipname = dt.Columns.Contains("cRelationshipName") ? s["cRelationshipName"].String() ?? string.Empty : string.Empty,
                Cdealername = dt.Columns.Contains("cDealerName") ? s["cDealerName"].String() ?? string.Empty : string.Empty,

                Cnationalheadcode  = dt.Columns.Contains("cNationalHeadCode") ? s["cNationalHeadCode"].String() : "",
                Cnationalheadname  =  dt.Columns.Contains("cNationalHeadName") ? s["cNationalHeadName"].String() : "",
                Cregionalheadcode  = dt.Columns.Contains("cRegionalHeadCode") ? s["cRegionalHeadCode"].String() : "",
                Cregionalheadname  = dt.Columns.Contains("cRegionalHeadName") ? s["cRegionalHeadName"].String() : "",
                Cregionalmanagercode = dt.Columns.Contains("cRegionalManagerCode") ? s["cRegionalManagerCode"].String() : "",
                Cregionalmanagername = dt.Columns.Contains("cRegionalManagerName") ? s["cRegionalManagerName"].String() : "",
                Careamanagercode = dt.Columns.Contains("cAreaManagerCode") ? s["cAreaManagerCode"].String() : "",
                Careamanagername = dt.Columns.Contains("cAreaManagerName") ? s["cAreaManagerName"].String() : "",
                Cbranchmanagercode = dt.Columns.Contains("cBranchManagerCode") ? s["cBranchManagerCode"].String() : "",
                Cbranchmanagername = dt.Columns.Contains("cBranchManagerName") ? s["cBranchManagerName"].String() : "",
                Cclusterheadcode = dt.Columns.Contains("cClusterHeadCode") ? s["cClusterHeadCode"].String() : "",
                Cclusterheadname = dt.Columns.Contains("cClusterHeadName") ? s["cClusterHeadName"].String() : "",
                Cteammanagercode = dt.Columns.Contains("cTeamManagerCode") ? s["cTeamManagerCode"].String() : "",
                Cteammanagername = dt.Columns.Contains("cTeamManagerName") ? s["cTeamManagerName"].String() : "",
            }).ToList();
            return templist;
        }
        /// <summary>
        /// Runs the same query as getSMSDetails and throws "Transactions Not found." on a null or
        /// empty table. OptOption 2 writes the table as XML under a new GUID name and returns that
        /// name through p_OutputType; every other option prints a report and leaves p_OutputType
        /// empty.
        /// </summary>
        public Model.clsZipFile DosSMSDetails(modSMSDetailReportparam param, out string p_OutputType)
        {
            DataTable dataTable = new DAL.dalSMSDetailReport(CurrUserObj).getSMSDetails(param);
            if (dataTable == null || dataTable.Rows.Count == 0)
                throw new Exception("Transactions Not found.");

            if (param.OptOption == 2)
            {
                string tcguidfilename = string.Empty;
                tcguidfilename = Guid.NewGuid().ToString();
                // DefaultView.ToTable() copies the table through its default view, so any sort or
                // filter set on that view shapes the XML; the GUID keeps the file name unique per
                // call, and the same name is then given to fnZipData.
                XmlFileWriter.DataTableToXml(dataTable.DefaultView.ToTable(), tcguidfilename, true);

                p_OutputType = tcguidfilename;
                return ServerZip.fnZipData(tcguidfilename);
            }
            else
            {
                if (dataTable.Rows.Count > 0)
                {
                    List<modSMSDetailReport> SMSDetailReportGets = new List<modSMSDetailReport>();
                    SMSDetailReportGets = FillgetSMSDetailReport(dataTable);
                    // OptOption 0 selects EXCEL, 1 PDF and 3 TEXT; any other value besides 2
                    // leaves tcReportselect empty. An empty cFileName gets a generated unique
                    // name, otherwise cFileName is kept and a unique suffix from
                    // cGetUniqueFileName(false) is appended. Start and end dates come from the
                    // request, and the year and firm name come from the stored user.
                    var RptSetup = new Reports.SmsDetailReportPrinter(CurrUserObj)
                    {
                        tcReportselect = (param.OptOption == 0 ? "EXCEL" : (param.OptOption == 1 ? "PDF" : (param.OptOption == 3 ? "TEXT" : string.Empty))),
                        gcFinancialyear = CurrUserObj.FinancialYear,
                        tdStartdate = param.FromDate,
                        tnTotcopies = 1,
                        tdEnddate = param.ToDate,
                        gcFirmname = CurrUserObj.CompanyName,
                        tcOutputfile = param.cFileName == string.Empty ? StringUtil.cGetUniqueFileName(true) : param.cFileName + StringUtil.cGetUniqueFileName(false),
                    };

                    // GenerateReport has to run first because fnZipData zips the file named by
                    // tcOutputfile, which this call writes.
                    RptSetup.GenerateReport(SMSDetailReportGets);
                    p_OutputType = string.Empty;
                    return ServerZip.fnZipData(RptSetup.tcOutputfile);
                }
                else
                {
                    List<ListContainer> list = new List<ListContainer>();
                    p_OutputType = string.Empty;
                    return Compressor.Execute(list, false);
                }
            }
        }

    }
}
