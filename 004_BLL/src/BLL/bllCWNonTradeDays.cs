/*
 * Builds client non-trading-day, monthly trading volume, franchisee turnover and branch reports
 * for the current user and returns each as a clsZipFile. Each report method creates a new
 * data-access object with CurrUserObj and fetches a DataTable. It then maps the rows into model
 * objects with one of the static mappers below, and either compresses the list or writes a file
 * and zips it. GetNonTradeDays, GetMonthlyTradingVolume and GetFranchiseeTurnover store their
 * table in the shared dtNonTradeDays field, so each call replaces the previous result. The public
 * methods need no particular call order.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// Holds the user given at construction and uses it for every data-access call this class
    /// makes.
    /// </summary>
    public class bllCWNonTradeDays : BllDisposable
    {
        /// <summary>
        /// Passed to every dalNonTRDays and dalLDClassLibrary instance, and supplies the financial
        /// year printed by GetMonthVolDosFile.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        /// <summary>
        /// Shared by three report methods and overwritten on each of their calls;
        /// GetMonthVolDosFile uses a local table instead, so it leaves this field unchanged.
        /// </summary>
        private DataTable dtNonTradeDays = new DataTable();
        public bllCWNonTradeDays(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Fetches the branch master with fixed arguments and maps it through
        /// bllCommon.FillGetBranchMasterSC. It serializes the list into one byte array, wraps that
        /// in a container collection and compresses it, unlike the other methods, which hand the
        /// list straight to Compressor.Execute.
        /// </summary>
        public clsZipFile getBranchCodeDetails()
        {
            DataTable dt = null;
            bllCommon bllcommon = new bllCommon();
            int TnBranchOrTeamOrPOA = 0;
            dt = new dalLDClassLibrary(CurrUserObj).GetBranchMaster(1, TnBranchOrTeamOrPOA, string.Empty, string.Empty, string.Empty, "0");
            List<GetBranchMaster> oListGetBranchMaster = bllCommon.FillGetBranchMasterSC(dt);
            List<ListContainer> lstContainer = new List<ListContainer>();
            // ExeByte is given an empty second argument, and the resulting payload is the only
            // element of the array passed to AddCollection.
            lstContainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(oListGetBranchMaster, "") });
            return Compressor.Execute(lstContainer);
        }
        /// <summary>
        /// Forwards every filter unchanged to the data layer, then maps the rows with
        /// GetListnonTRDays and compresses the list.
        /// </summary>
        public clsZipFile GetNonTradeDays(int lnEntiredate, DateTime ldStartdate, DateTime ldEnddate, int lnEntirebranch, string lcBranchcode, DateTime ldTodaydate, int tnAcrosssegment)
        {
            dtNonTradeDays = new dalNonTRDays(CurrUserObj).GetNonTradeDays(lnEntiredate, ldStartdate, ldEnddate, lnEntirebranch, lcBranchcode, ldTodaydate, tnAcrosssegment);
            List<ClientInactiveDaysSC> oListClientInactiveDaysSC = GetListnonTRDays(dtNonTradeDays);
            return Compressor.Execute(oListClientInactiveDaysSC);
        }
        public clsZipFile GetMonthlyTradingVolume(int lnEntiredate, DateTime ldStartdate, DateTime ldEnddate, string tcExchangefilter)
        {
            // The "Monthly*" marker selects the output format. For example, "ABCMonthly*" splits
            // into "ABC" and an empty string, giving two parts, so "ABC" becomes the filter and
            // the XML path runs. A filter without the marker stays one part and takes the list
            // path.
            string[] lstExchg = tcExchangefilter.Split(new string[] { "Monthly*" }, StringSplitOptions.None);
            string TcExchFilter = string.Empty;
            // Only the text before the first marker is used as the exchange filter; anything after
            // it is ignored.
            if (lstExchg != null && lstExchg.Length > 1)
            {
                TcExchFilter = lstExchg[0];
                dtNonTradeDays = new dalNonTRDays(CurrUserObj).GetMonthlyTradingVolume(lnEntiredate, ldStartdate, ldEnddate, TcExchFilter);
                string FilePath = "";
                // A new GUID string names the XML file, so each call writes to its own path.
                FilePath = System.Guid.NewGuid().ToString();
                // DefaultView.ToTable produces a new table from the default view, and that table
                // is what gets written as XML.
                XmlFileWriter.DataTableToXml(dtNonTradeDays.DefaultView.ToTable(), FilePath, true);
                // The zip is built from the XML file just written, not from an in-memory list.
                return ServerZip.fnZipData(FilePath);
            }
            else
            {
                // With no marker present, the whole filter string is passed to the data layer as
                // given.
                TcExchFilter = tcExchangefilter;
                dtNonTradeDays = new dalNonTRDays(CurrUserObj).GetMonthlyTradingVolume(lnEntiredate, ldStartdate, ldEnddate, TcExchFilter);
                List<MonthVolumeSC> oMonthVolumeSC = GetListMonthVolume(dtNonTradeDays);
                return Compressor.Execute(oMonthVolumeSC);
            }
        }
        /// <summary>
        /// Static mapper from a non-trading-days table to ClientInactiveDaysSC, one object per row;
        /// an empty table yields an empty list. Fixed columns are read through BLLConverter.
        /// Optional columns are checked with Columns.Contains first, so a table without them still
        /// maps. Missing name columns (family, subfamily, team leader, introducer, relationship,
        /// dealer) fall back to CommonStrings.CYES, as does a null from bllBase.String. Missing
        /// hierarchy and active-client columns fall back to an empty string.
        /// </summary>
        public static List<ClientInactiveDaysSC> GetListnonTRDays(DataTable vDataTable)
        {
            List<ClientInactiveDaysSC> _ClientInactiveDaysSC = new List<ClientInactiveDaysSC>();
            try
            {
                // ToList runs the projection here, so any conversion error is raised inside this
                // method rather than later when the caller enumerates.
                _ClientInactiveDaysSC = vDataTable.Rows.Cast<DataRow>().Select(dr => new ClientInactiveDaysSC
                {
                    CCLIENTCODE = BLLConverter.GetString(dr, CommonStrings.col_CCLIENTCODE),
                    CCLIENTNAME = BLLConverter.GetString(dr, CommonStrings.col_CCLIENTNAME),
                    CBRANCHCODE = BLLConverter.GetString(dr, CommonStrings.col_CBRANCHCODE),
                    CTERMINALCODE = BLLConverter.GetString(dr, CommonStrings.col_CTERMINALCODE),
                    DDATEOFJOIN = BLLConverter.GetNullableDateTime(dr, CommonStrings.col_DDATEOFJOIN),
                    DLASTTRADEDATE = BLLConverter.GetNullableDateTime(dr, CommonStrings.col_DLASTTRADEDATE),
                    NNOOFNONTDAYS = BLLConverter.GetInt32(dr, CommonStrings.col_NNOOFNONTDAYS),
                    CBRANCHNAME = BLLConverter.GetString(dr, CommonStrings.col_CBRANCHNAME),
                    CDEALERCODE = BLLConverter.GetString(dr, CommonStrings.col_CDEALERCODE),
                    CFAMILYCODE = BLLConverter.GetString(dr, CommonStrings.col_CFAMILYCODE),
                    CINTRODUCERCODE = BLLConverter.GetString(dr, CommonStrings.col_CINTRODUCERCODE),
                    CRELATIONSHIPCODE = BLLConverter.GetString(dr, CommonStrings.col_CRELATIONSHIPCODE),
                    CROCODE = BLLConverter.GetString(dr, CommonStrings.col_CROCODE),
                    CRONAME = BLLConverter.GetString(dr, CommonStrings.col_CRONAME),
                    CSEGMENT = BLLConverter.GetString(dr, CommonStrings.col_CSEGMENT),
                    CSUBFAMILY = BLLConverter.GetString(dr, CommonStrings.col_CSUBFAMILY),
                    CTEAMLEADER = BLLConverter.GetString(dr, CommonStrings.col_CTEAMLEADER),
                    CZOCODE = BLLConverter.GetString(dr, CommonStrings.col_CZOCODE),
                    CZONAME = BLLConverter.GetString(dr, CommonStrings.col_CZONAME),
                    CEMAIL = BLLConverter.GetString(dr, CommonStrings.col_EMAIL),
                    CMOBILENO = BLLConverter.GetString(dr, CommonStrings.col_CMOBILENO),
                    Cfamilyname = vDataTable.Columns.Contains(CommonStrings.col_cfamilyname) == true ? bllBase.String(dr[CommonStrings.col_cfamilyname], true) ?? CommonStrings.CYES : CommonStrings.CYES,
                    Csubfamilyname = vDataTable.Columns.Contains(CommonStrings.col_csubfamilyname) == true ? bllBase.String(dr[CommonStrings.col_csubfamilyname], true) ?? CommonStrings.CYES : CommonStrings.CYES,
                    Cteamleadername = vDataTable.Columns.Contains(CommonStrings.col_cteamleadername) == true ? bllBase.String(dr[CommonStrings.col_cteamleadername], true) ?? CommonStrings.CYES : CommonStrings.CYES,
                    Cintroducername = vDataTable.Columns.Contains(CommonStrings.col_cintroducername) == true ? bllBase.String(dr[CommonStrings.col_cintroducername], true) ?? CommonStrings.CYES : CommonStrings.CYES,
                    Crelationshipname = vDataTable.Columns.Contains(CommonStrings.col_crelationshipname) == true ? bllBase.String(dr[CommonStrings.col_crelationshipname], true) ?? CommonStrings.CYES : CommonStrings.CYES,
                    Cdealername = vDataTable.Columns.Contains(CommonStrings.col_cdealername) == true ? bllBase.String(dr[CommonStrings.col_cdealername], true) ?? CommonStrings.CYES : CommonStrings.CYES,
                    Cnationalheadcode = vDataTable.Columns.Contains(CommonStrings.col_Cnationalheadcode) == true ?
                                       bllBase.String(dr[CommonStrings.col_Cnationalheadcode], true) : "",
                    Cnationalheadname = vDataTable.Columns.Contains(CommonStrings.col_Cnationalheadname) == true ?
                                         bllBase.String(dr[CommonStrings.col_Cnationalheadname], true) : "",
                    Cregionalheadcode = vDataTable.Columns.Contains(CommonStrings.col_Cregionalheadcode) == true ?
                                        bllBase.String(dr[CommonStrings.col_Cregionalheadcode], true) : "",
                    Cregionalheadname = vDataTable.Columns.Contains(CommonStrings.col_Cregionalheadname) == true ?
                                        bllBase.String(dr[CommonStrings.col_Cregionalheadname], true) : "",
                    Cregionalmanagercode = vDataTable.Columns.Contains(CommonStrings.col_Cregionalmanagercode) == true ?
                                       bllBase.String(dr[CommonStrings.col_Cregionalmanagercode], true) : "",
                    Cregionalmanagername = vDataTable.Columns.Contains(CommonStrings.col_Cregionalmanagername) == true ?
                                        bllBase.String(dr[CommonStrings.col_Cregionalmanagername], true) : "",
                    Careamanagercode = vDataTable.Columns.Contains(CommonStrings.col_Careamanagercode) == true ?
                                       bllBase.String(dr[CommonStrings.col_Careamanagercode], true) : "",
                    Careamanagername = vDataTable.Columns.Contains(CommonStrings.col_Careamanagername) == true ?
                                        bllBase.String(dr[CommonStrings.col_Careamanagername], true) : "",
                    Cbranchmanagercode = vDataTable.Columns.Contains(CommonStrings.col_Cbranchmanagercode) == true ?
                                        bllBase.String(dr[CommonStrings.col_Cbranchmanagercode], true) : "",
                    Cbranchmanagername = vDataTable.Columns.Contains(CommonStrings.col_Cbranchmanagername) == true ?
                                         bllBase.String(dr[CommonStrings.col_Cbranchmanagername], true) : "",
                    Cclusterheadcode = vDataTable.Columns.Contains(CommonStrings.col_Cclusterheadcode) == true ?
                                        bllBase.String(dr[CommonStrings.col_Cclusterheadcode], true) : "",
                    Cclusterheadname = vDataTable.Columns.Contains(CommonStrings.col_Cclusterheadname) == true ?
                                         bllBase.String(dr[CommonStrings.col_Cclusterheadname], true) : "",
                    Cteammanagercode = vDataTable.Columns.Contains(CommonStrings.col_Cteammanagercode) == true ?
                                       bllBase.String(dr[CommonStrings.col_Cteammanagercode], true) : "",
                    Cteammanagername = vDataTable.Columns.Contains(CommonStrings.col_Cteammanagername) == true ?
                                        bllBase.String(dr[CommonStrings.col_Cteammanagername], true) : "",
                    CACTIVECLIENT = vDataTable.Columns.Contains(CommonStrings.col_Cactiveclient) == true ?
                                         bllBase.String(dr[CommonStrings.col_Cactiveclient], true) : "",
                }).ToList();
            }
            finally
            {
            }
            return _ClientInactiveDaysSC;
        }

        /// <summary>
        /// Static mapper for monthly volume rows. CMONTH, CYEAR and NTOTALTURN are read by column
        /// name with no Contains check, so a table lacking any of them makes the DataRow indexer
        /// throw ArgumentException.
        /// </summary>
        public static List<MonthVolumeSC> GetListMonthVolume(DataTable vDataTable)
        {
            List<MonthVolumeSC> _MonthVolumeSC = new List<MonthVolumeSC>();
            try
            {
                _MonthVolumeSC = vDataTable.Rows.Cast<DataRow>().Select(dr => new MonthVolumeSC
                {
                    CMONTH = bllBase.String(dr[CommonStrings.col_CMONTH], true),
                    CYEAR = bllBase.String(dr[CommonStrings.col_CYEAR], true),
                    NTOTALTURN = bllBase.Double(dr[CommonStrings.col_NTOTALTURN])
                }).ToList();
            }
            finally
            {
            }
            return _MonthVolumeSC;
        }
        /// <summary>
        /// Produces the monthly volume report as a printed .prn file rather than data. Here the
        /// exchange filter goes to the data layer as given, with no "Monthly*" splitting. The rows
        /// are mapped with GetListMonthVolume, formatted by DosMonthVolume, and the written file is
        /// zipped.
        /// </summary>
        public clsZipFile GetMonthVolDosFile(int lnEntiredate, DateTime ldStartdate, DateTime ldEnddate, string tcExchangeFilter, string RunDateTime, int tnNoofCopies, string Companyname, string FileName, string UserState)
        {
            DataTable MonthLstDt = new DataTable();
            MonthLstDt = new dalNonTRDays(CurrUserObj).GetMonthlyTradingVolume(lnEntiredate, ldStartdate, ldEnddate, tcExchangeFilter);
            List<MonthVolumeSC> oList = new List<MonthVolumeSC>();
            oList = GetListMonthVolume(MonthLstDt);
            // RunDateTime must contain a '|'. The part before it and the part after it are passed
            // to PrintBody separately, and a string without '|' leaves runDate with one element,
            // so runDate[1] throws IndexOutOfRangeException.
            var runDate = RunDateTime.Split('|');
            // The caller's FileName is used only when it is not blank and contains none of
            // Path.GetInvalidFileNameChars. For example, "rep/1" contains '/', so
            // bllBase.getFileName() supplies the name instead, and ".prn" is appended below either
            // way.
            string lcOutputName = (!string.IsNullOrWhiteSpace(FileName) && FileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0) ? FileName : bllBase.getFileName();

            // The report object's properties must all be set before PrintBody is called, since
            // PrintBody receives only the rows and the date strings.
            DosMonthVolume obj = new DosMonthVolume(CurrUserObj);
            obj.tcReportselect = UserState;
            obj.tcOutputfile = lcOutputName + ".prn";
            obj.tnTotcopies = tnNoofCopies;
            // The entire-exchange flag is always 0 here, whatever filter was used for the query.
            obj.tnEntireexchange = 0;
            obj.gcFinancialyear = CurrUserObj.FinancialYear;
            obj.gcFirmname = Companyname;
            // The period bounds are formatted as day, abbreviated month name and four-digit year,
            // and month names follow the current culture.
            string frmDt = ldStartdate.ToString("dd-MMM-yyyy");
            string tDT = ldEnddate.ToString("dd-MMM-yyyy");
            obj.tcOutputfile = lcOutputName + ".prn";
            obj.PrintBody(oList, runDate[0], runDate[1], frmDt, tDT);
            // Zips the file named by tcOutputfile, the same name PrintBody was given through the
            // object, so the printed output and the archive refer to one path.
            return ServerZip.fnZipData(obj.tcOutputfile);
        }
        /// <summary>
        /// Forwards the filters and the previous-year flag to the data layer, maps the rows with
        /// GetFranchiseeturnoverDet and compresses the list.
        /// </summary>
        public clsZipFile GetFranchiseeTurnover(int lnEntiredate, DateTime ldStartdate, DateTime ldEnddate, string lcExchangefilter, int lnIncludePrevYear)
        {
            dtNonTradeDays = new dalNonTRDays(CurrUserObj).GetFranchiseeTurnover(lnEntiredate, ldStartdate, ldEnddate, lcExchangefilter, lnIncludePrevYear);
            List<FranchiseeTurnoverSC> oListFranchiseeTurnoverSC = GetFranchiseeturnoverDet(dtNonTradeDays);
            return Compressor.Execute(oListFranchiseeTurnoverSC);
        }
        /// <summary>
        /// Static mapper for franchisee turnover rows, with no try block, so conversion errors go
        /// straight to the caller. Only CSEBIREGNO, the PAN column and CTRADENAME are optional and
        /// fall back to CommonStrings.CYES when absent. Every other column, including all the
        /// volume, client and terminal counts read through bllBase.Int64, must exist, or the
        /// DataRow indexer throws ArgumentException.
        /// </summary>
        public static List<FranchiseeTurnoverSC> GetFranchiseeturnoverDet(DataTable vDataTable)
        {
            List<FranchiseeTurnoverSC> _FranchiseeTurnoverSC = new List<FranchiseeTurnoverSC>();
            _FranchiseeTurnoverSC = vDataTable.Rows.Cast<DataRow>().Select(dr => new FranchiseeTurnoverSC
            {
                NSERIALNO = bllBase.Int64(dr[CommonStrings.col_NSERIALNO]),
                CSEGMENTPERMITTED = bllBase.String(dr[CommonStrings.col_CSEGMENTPERMITTED], true),
                CEXCHCODE = bllBase.String(dr[CommonStrings.col_CEXCHCODE], true),
                CFAMILYCODE = bllBase.String(dr[CommonStrings.col_CFAMILYCODE], true),
                CFAMILYNAME = bllBase.String(dr[CommonStrings.col_CFAMILYNAME], true),
                CMOBILENO = bllBase.String(dr[CommonStrings.col_CMOBILENO], true),
                CADDRESS = bllBase.String(dr[CommonStrings.col_CADDRESS], true),
                CSEBIREGNO = vDataTable.Columns.Contains(CommonStrings.col_CSEBIREGNO) == true ? bllBase.String(dr[CommonStrings.col_CSEBIREGNO], true) : CommonStrings.CYES,
                CPANNUMBER = vDataTable.Columns.Contains(CommonStrings.col_cpannumber) == true ? bllBase.String(dr[CommonStrings.col_cpannumber], true) : CommonStrings.CYES,
                NCURRTOTALVOL = bllBase.Int64(dr[CommonStrings.col_Ncurrtotalvol]),
                NCURRTOTALCLIENTS = bllBase.Int64(dr[CommonStrings.col_Ncurrtotalclients]),
                NCURRTOTALTERMINALS = bllBase.Int64(dr[CommonStrings.col_Ncurrtotalterm]),
                NDERTOTALVOL = bllBase.Int64(dr[CommonStrings.col_NDERTOTALVOL]),
                NDERTOTALCLIENTS = bllBase.Int64(dr[CommonStrings.col_NDERTOTALCLIENTS]),
                NDERTOTALTERMINALS = bllBase.Int64(dr[CommonStrings.col_NDERTOTALTERMINALS]),
                NCASHTOTALVOL = bllBase.Int64(dr[CommonStrings.col_NCASHTOTALVOL]),
                NCASHTOTALCLIENTS = bllBase.Int64(dr[CommonStrings.col_NCASHTOTALCLIENTS]),
                NCASHTOTALTERMINALS = bllBase.Int64(dr[CommonStrings.col_NCASHTOTALTERMINALS]),
                CTRADENAME = vDataTable.Columns.Contains(CommonStrings.col_CTRADENAME) == true ? bllBase.String(dr[CommonStrings.col_CTRADENAME], true) : CommonStrings.CYES

            }).ToList();
            return _FranchiseeTurnoverSC;
        }
    }
}
