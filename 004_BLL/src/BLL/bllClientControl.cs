/*
 * Builds client-control report payloads. Each public method queries the data layer with the user
 * given at construction, maps DataTable rows into Model objects, and packs them through Compressor
 * or ServerZip into a clsZipFile. ClientControl and GetDosClientControl run the same
 * dalClientControl query. The first saves the raw table as XML under a fresh GUID name, then
 * either returns the compressed client list or, when IsSMS is set, sends SMS messages and reports
 * a summary in ZipName. GetDosClientControl instead renders a printed ledger text file, or an XML
 * file, and zips it. The other methods return exchange preferences, ten master lists, a
 * three-table breakup, or a client's email addresses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using DAL;
namespace BLL
{
    /// <summary>
    /// Stateless apart from the user object, so one instance can serve several calls in any order;
    /// every DAL and bllSMS object it creates is built fresh per call from CurrUserObj.
    /// </summary>
    public class bllClientControl : BllDisposable
    {
        /// <summary>
        /// User context handed to every data-layer and SMS object this class constructs; it is set
        /// once in the constructor and never reassigned.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Stores the caller's user object; nothing here checks it for null, so a null value
        /// reaches each DAL constructor unchanged.
        /// </summary>
        public bllClientControl(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Runs the main client-control query, writes the result to an XML file and returns it, out
        /// of band, through p_OutputType. In-band, the method returns either the compressed client
        /// list or, in SMS mode, a clsZipFile whose only filled member is ZipName carrying a status
        /// text. The trailing optional flags default to 0 and are forwarded unchanged to the data
        /// layer.
        /// </summary>
        public clsZipFile ClientControl(DateTime tdStartdate, DateTime tdEnddate,
            int tnAngleselection, int tnDatasessionid, string tcBackend,
            string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnorefirmnumber,
            int tnIgnoresubbroker, DateTime tdSpandate, int tnApplycredit,
            int tnIncludebenbalance, DateTime tdPoadate, string tcFirmfilter,
            int tnEntireZone, string tcZoneFilter, int tnEntireRegion,
            string tcRegionfilter, int tnEntirebranch, string tcBranchfilter,
            string tcFamilyfilter, string tcSubgroupfilter, string tcTeamleaderfilter,
            string tcIntroducerfilter, string tcRelmanagerfilter, string tcDealerfilter,
            DateTime tdMarketdate, int tnUptodate, string PreFinancialYear, out string p_OutputType, int tnApprovedscrips,bool IsSMS
            ,int tnIgnoreCuspastocks = 0, int tnIncludecashmargin = 0, int tnCompletemaster=0)
        {
            DataTable dt = null;
            // The DAL signature orders tnApprovedscrips before PreFinancialYear, unlike this
            // method's parameter list, so keep the argument order here matched to the DAL rather
            // than to this signature.
            dt = new DAL.dalClientControl(CurrUserObj).ClientControl(tdStartdate, tdEnddate,
                tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring,
                tcSubstring, tnIgnorefirmnumber, tnIgnoresubbroker, tdSpandate,
                tnApplycredit, tnIncludebenbalance, tdPoadate, tcFirmfilter,
                tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionfilter, tnEntirebranch,
                tcBranchfilter, tcFamilyfilter, tcSubgroupfilter, tcTeamleaderfilter,
                tcIntroducerfilter, tcRelmanagerfilter, tcDealerfilter,
                tdMarketdate, tnUptodate, tnApprovedscrips, PreFinancialYear, tnIgnoreCuspastocks,
                tnIncludecashmargin, tnCompletemaster
             );

            string FileName = "";
            // A new GUID gives each run its own XML file name, so concurrent requests do not
            // overwrite one another's output.
            FileName = Guid.NewGuid().ToString();
            // DefaultView has no filter or sort set at this point, so ToTable hands the writer a
            // full copy of the query result.
            XmlFileWriter.DataTableToXml(dt.DefaultView.ToTable(), FileName, true);
            // The caller learns the generated file name only through this out parameter; it is
            // assigned before the SMS branch so both return paths set it.
            p_OutputType = FileName;

            // Mapping happens once and is shared by both branches: the SMS branch reads the mobile
            // and message columns from it, and the other branch compresses it directly.
            List<Model.ClientControl> ClientList = fill(dt);
            if (IsSMS)
            {
                // Only clients with a non-empty CMOBILE, CSENDSMS equal to exactly "YES"
                // (case-sensitive) and a non-empty CSMSMESSAGE become SMS entries. Each entry
                // starts with CSTATUS empty and NSelect true.
                List<Model.SMSSEND> cmnSMSSENDLst_All = ClientList.Where(x => x.CMOBILE != "" && x.CSENDSMS == "YES" && x.CSMSMESSAGE != "").Select(objcmnSMSSEND => new Model.SMSSEND()
                {
                    CCLIENTCODE = objcmnSMSSEND.ClientCode,
                    CCLIENTNAME = objcmnSMSSEND.ClientName,
                    CMESSAGE = objcmnSMSSEND.CSMSMESSAGE,
                    CMOBILE = objcmnSMSSEND.CMOBILE,
                    CSTATUS = "",
                    NSelect = true
                }).ToList();

                List<Model.SMSSEND> cmnSMSResponse = null;
                string cErrormsg = string.Empty;
                // The send call is made only when at least one client qualified; otherwise
                // cErrormsg is filled from a lookup text so the check below always has a message
                // to inspect.
                if (cmnSMSSENDLst_All != null && cmnSMSSENDLst_All.Count > 0)
                {
                    // The returned id is not used further here; the outcome is read through
                    // cErrormsg and the status fields.
                    string cLastInsertid = new bllSMS(CurrUserObj).bllSMSSENDZIP(1, "", out cmnSMSResponse, out cErrormsg, cmnSMSSENDLst_All);
                }
                else
                    cErrormsg = Validations.fnReadErrorDetails(367584);

                clsZipFile GetZipList = new clsZipFile();
                // The first three characters of the message are compared with a lookup text. A
                // mismatch passes the whole message back as ZipName. A match yields a formatted
                // summary of total, succeeded and not-succeeded counts. For example, 10 entries
                // with 7 whose CSTATUS is "Success" give 10, 7 and 3.
                if (cErrormsg.Substring(0, 3) != Validations.fnReadErrorDetails(14561))
                    GetZipList.ZipName = cErrormsg;
                else
                    GetZipList.ZipName = string.Format(Validations.fnReadErrorDetails(367623), cmnSMSSENDLst_All.Count,
                                                cmnSMSSENDLst_All.Where(z => z.CSTATUS == "Success").Count(),
                                                cmnSMSSENDLst_All.Where(z => z.CSTATUS != "Success").Count());
                // In SMS mode the compressed client list is not returned at all, only this
                // status-carrying object.
                return GetZipList;
            }

            else
                return Compressor.Execute(ClientList, true, false);
        }

        /// <summary>
        /// Turns each query row into a Model.ClientControl, one object per row, in row order. The
        /// core columns, from CCLIENTCODE through NMFNOTIONAL, are read directly, so the query must
        /// always supply them. The hierarchy, manager and SMS columns are guarded by
        /// Columns.Contains and fall back to an empty string when absent. The family, subfamily,
        /// team leader, introducer, relationship and dealer names also turn a null result into an
        /// empty string through ??. The last group is read through BLLConverter by column name.
        /// </summary>
        private List<Model.ClientControl> fill(DataTable _table)
        {
            try
            {
                // The range variable _Table is a DataRow while _table is the whole table; the
                // Columns.Contains checks below use the table, so each check gives the same answer
                // for every row.
                return (from DataRow _Table in _table.Rows
                        select new Model.ClientControl
                        {
                            ClientCode = bllBase.String(_Table["CCLIENTCODE"], true),
                            ClientName = bllBase.String(_Table["CCLIENTNAME"], true),
                            CLASCLIENT = bllBase.String(_Table["CLASCLIENT"], true),
                            NPRODUCTCODE = bllBase.Double(_Table["NPRODUCTCODE"]),
                            TermCode = bllBase.String(_Table["CTERMINCODE"], true),
                            BrCode = bllBase.String(_Table["CBRANCHCODE"], true),
                            Family = bllBase.String(_Table["CCLFAMILYGROUP"], true),
                            SubCode = bllBase.String(_Table["CCLIENTSUBGROUPCODE"], true),
                            SubFamily = bllBase.String(_Table["CCLIENTSUBGROUPNAME"], true),
                            Dealer = bllBase.String(_Table["CCLIENTDEALERNAME"], true),
                            TeamLeader = bllBase.String(_Table["CTEAMLEADERNAME"], true),
                            Introducer = bllBase.String(_Table["CINTRODUCERNAME"], true),
                            Relationship = bllBase.String(_Table["RELATIONSHIPNAME"], true),
                            FirstDrCr = bllBase.Double(_Table["FIRST"]),
                            SecondDrCr = bllBase.Double(_Table["SECOND"]),
                            ThirdDrCr = bllBase.Double(_Table["THIRD"]),
                            FourthDrCr = bllBase.Double(_Table["FOURTH"]),
                            FifthDrCr = bllBase.Double(_Table["FIFTH"]),
                            SixDrCr = bllBase.Double(_Table["SIXTH"]),
                            OtherDrCr = bllBase.Double(_Table["OTHER"]),
                            FinalAmount = bllBase.Double(_Table["FINALAMOUNT"]),
                            UnRealizedAmount = bllBase.Double(_Table["CUNREALISEDAMOUNT"]),
                            MarginBalance = bllBase.Double(_Table["MARGINBALANCE"]),
                            BenAmount = bllBase.Double(_Table["BENAMOUNT"]),
                            BenStkAmount = bllBase.Double(_Table["BENSTKAMOUNT"]),
                            CollateralsAmount = bllBase.Double(_Table["COLLATERALSAMOUNT"]),
                            NettoDelRec = bllBase.Double(_Table["BENSTKAMOUNT"]),
                            ToDeliver = bllBase.Double(_Table["TODELIVER"]),
                            ToReceive = bllBase.Double(_Table["TORECEIVE"]),
                            SpanReq = bllBase.Double(_Table["SPANMARGIN"]),
                            OverallDrCr = bllBase.Double(_Table["OVERALLAMOUNT"]),
                            PoaValue = bllBase.Double(_Table["POAVALUE"]),
                            OverspanDrCr = bllBase.Double(_Table["OVERSPANAMT"]),
                            TillUnreconciled = bllBase.Double(_Table["TILLUNRECONCILED"]),
                            NMFNOTIONAL = bllBase.Double(_Table["NMFNOTIONAL"]),
                            Cfamilyname = _table.Columns.Contains("FAMILYMAST_CFAMILYENAME") ? bllBase.String(_Table["FAMILYMAST_CFAMILYENAME"], true) ?? "" : "",
                            Csubfamilyname = _table.Columns.Contains("SUBFAMILYMAST_CCLIENTSUBGROUPNAME") ? bllBase.String(_Table["SUBFAMILYMAST_CCLIENTSUBGROUPNAME"], true) ?? "" : "",
                            Cteamleadername = _table.Columns.Contains("NAMFORTEAMLEADER") ? bllBase.String(_Table["NAMFORTEAMLEADER"], true) ?? "" : "",
                            Cintroducername = _table.Columns.Contains("NAMFORINTRODUCER") ? bllBase.String(_Table["NAMFORINTRODUCER"], true) ?? "" : "",
                            Crelationshipname = _table.Columns.Contains("RELATIONMANAGERMAST_CRELATIONSHIPMGRNAME") ? bllBase.String(_Table["RELATIONMANAGERMAST_CRELATIONSHIPMGRNAME"], true) ?? "" : "",
                            Cdealername = _table.Columns.Contains("NAMEFORDEALER") ? bllBase.String(_Table["NAMEFORDEALER"], true) ?? "" : "",
                            Cnationalheadcode = (_table.Columns.Contains("HTML_NATIONALHEAD_CCODE") ? bllBase.String(_Table["HTML_NATIONALHEAD_CCODE"], true) : ""),
                            Cnationalheadname = _table.Columns.Contains("NAMFORNATIONALHEAD") ? bllBase.String(_Table["NAMFORNATIONALHEAD"], true) : "",
                            Cregionalheadcode = _table.Columns.Contains("HTML_REGIONALHEAD_CCODE") ? bllBase.String(_Table["HTML_REGIONALHEAD_CCODE"], true) : "",
                            Cregionalheadname = _table.Columns.Contains("NAMFORREGIONALHEAD") ? bllBase.String(_Table["NAMFORREGIONALHEAD"], true) : "",
                            Cregionalmanagercode = _table.Columns.Contains("HTML_REGIONALMANAGER_CCODE") ? bllBase.String(_Table["HTML_REGIONALMANAGER_CCODE"], true) : "",
                            Cregionalmanagername = _table.Columns.Contains("NAMFORREGIONALMANAGER") ? bllBase.String(_Table["NAMFORREGIONALMANAGER"], true) : "",
                            Careamanagercode = _table.Columns.Contains("HTML_AREAMANAGER_CCODE") ? bllBase.String(_Table["HTML_AREAMANAGER_CCODE"], true) : "",
                            Careamanagername = _table.Columns.Contains("NAMFORAREAMANAGER") ? bllBase.String(_Table["NAMFORAREAMANAGER"], true) : "",
                            Cbranchmanagercode = _table.Columns.Contains("HTML_BRANCHMANAGER_CCODE") ? bllBase.String(_Table["HTML_BRANCHMANAGER_CCODE"], true) : "",
                            Cbranchmanagername = _table.Columns.Contains("NAMFORBRANCHMANAGER") ? bllBase.String(_Table["NAMFORBRANCHMANAGER"], true) : "",
                            Cclusterheadcode = _table.Columns.Contains("HTML_CLUSTERHEAD_CCODE") ? bllBase.String(_Table["HTML_CLUSTERHEAD_CCODE"], true) : "",
                            Cclusterheadname = _table.Columns.Contains("NAMFORCLUSTERHEAD") ? bllBase.String(_Table["NAMFORCLUSTERHEAD"], true) : "",
                            Cteammanagercode = _table.Columns.Contains("HTML_TEAMMANAGER_CCODE") ? bllBase.String(_Table["HTML_TEAMMANAGER_CCODE"], true) : "",
                            Cteammanagername = _table.Columns.Contains("NAMFORTEAMMANAGER") ? bllBase.String(_Table["NAMFORTEAMMANAGER"], true) : "",
                            CMOBILE = _table.Columns.Contains("CMOBILE") ? bllBase.String(_Table["CMOBILE"], true) : "",
                            CSENDSMS = _table.Columns.Contains("CSENDSMS") ? bllBase.String(_Table["CSENDSMS"], true) : "",
                            CSMSMESSAGE = _table.Columns.Contains("CSMSMESSAGE") ? bllBase.String(_Table["CSMSMESSAGE"], true) : "",
                            cStatus = BLLConverter.GetString(_Table, "CSTATUS"),
                            cLocationcode= BLLConverter.GetString(_Table, "clocationcode"),
                            nPoabvalue= BLLConverter.GetDouble(_Table, "NPOABVALUE"),
                            nFreePoavalue = BLLConverter.GetDouble(_Table, "NFREEPOAVALUE"),
                            nFreePoabvalue = BLLConverter.GetDouble(_Table, "NFREEPOABVALUE"),
                            nAccruedInterest= BLLConverter.GetDouble(_Table, "NACCRUEDINTEREST"),
                            nFinalamountplusmargin = BLLConverter.GetDouble(_Table, "NFINALAMOUNTPLUSMARGIN"),
                            nMtfFinalamount= BLLConverter.GetDouble(_Table, "NMTFFINALAMOUNT"),
                            nNormalFinalamount = BLLConverter.GetDouble(_Table, "NNORMALFINALMAMOUNT"),
                            nOverallFulldrcr = BLLConverter.GetDouble(_Table, "NOVERALLFULLDRCR"),
                            nOverFullspandrcr = BLLConverter.GetDouble(_Table, "NOVERFULLSPANDRCR"),

                        }).ToList();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Returns the exchange preference list as a compressed single-entry collection. Action 2
        /// and preference 0 are the fixed query arguments, and only the first table of the returned
        /// DataSet is mapped.
        /// </summary>
        public clsZipFile ClientControlExchPref()
        {
            bllCommon blCom = new bllCommon();
            int Action = 2;
            int nExchpref = 0;
            DataSet ds = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(nExchpref, Action);
            List<ExchPreference> _FillExchPref = InItFillExchPref(ds.Tables[0]);
            List<ListContainer> ListCollect = new List<ListContainer>();
            // ExeByte serialises the list and AddCollection wraps it into the ListContainer list
            // that Execute expects; the same two-step pattern is used by the other
            // collection-returning methods.
            ListCollect = Compressor.AddCollection(Compressor.ExeByte(_FillExchPref, ""));
            return Compressor.Execute(ListCollect, true, false);
        }

        /// <summary>
        /// Loads ten master lists one after another into the same dtTable variable, each mapped
        /// right after its query so the next query can reuse the variable. All results are then
        /// packed into one compressed collection. nMastcode and nGroupcode stay 0, and the code and
        /// date strings stay empty throughout.
        /// </summary>
        public clsZipFile ClientControlDetails()
        {
            DataTable dtTable = null;
            bllCommon blCom = new bllCommon();
            int nAction = 2;
            int nMastcode = 0;
            int nGroupcode = 0;
            string NStateCode = string.Empty;
            string cEffectivedate = string.Empty;
            string cCode = string.Empty;

            // Region master is queried with nAction 2.
            dtTable = new DAL.dalLDClassLibrary(CurrUserObj).GetRegionmaster(nAction, nMastcode, cCode,
                      NStateCode, cEffectivedate);
            List<GetRegionMaster> _FillRegionMaster = bllCommon.FillGetRegionMasterSC(dtTable);

            // Zonal master is queried with nAction 1; the resets below put the shared variables
            // back to the same empty values before each further query.
            nAction = 1;
            nMastcode = 0;
            NStateCode = string.Empty;
            cEffectivedate = string.Empty;
            cCode = string.Empty;

            dtTable = new DAL.dalLDClassLibrary(CurrUserObj).GetZonalMaster(nAction, nMastcode, cCode,
                      NStateCode, cEffectivedate);
            List<GetZonalMaster> _FillZonalMaster = bllCommon.FillGetZonalMasterSC(dtTable);

            nAction = 1;
            NStateCode = string.Empty;
            cEffectivedate = string.Empty;
            cCode = string.Empty;
            // The same CTermStyle value is passed to both the branch master query and, later, the
            // family master query.
            string CTermStyle = "X27";
            dtTable = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(nAction, nMastcode, cCode,
                      NStateCode, cEffectivedate, CTermStyle);

            List<GetBranchMaster> _FillBranchMaster = bllCommon.FillGetBranchMasterSC(dtTable);

            // Firm master takes only a single empty-string argument.
            dtTable = new DAL.dalLDClassLibrary(CurrUserObj).GetFirmMaster("");

            List<GetFirmMaster> _FillFirmMaster = bllCommon.FillGetFirmMasterSC(dtTable);

            // Family, subfamily, team leader and introducer masters are all queried with nAction
            // 2.
            nAction = 2;
            dtTable = new DAL.dalLDClassLibrary(CurrUserObj).GetFamilyMaster(nMastcode, nAction, CTermStyle);
            List<GetFamilyMaster> _FillFamilyMaster = bllCommon.FillGetFamilyMasterSC(dtTable);

            nAction = 2;
            dtTable = new DAL.dalLDClassLibrary(CurrUserObj).GetSubfamily(nAction, nMastcode, cCode,
                       NStateCode, cEffectivedate, nGroupcode);
            List<GetSubfamily> _FillSubfamily = bllCommon.FillGetSubfamilySC(dtTable);

            dtTable = new DAL.dalLDClassLibrary(CurrUserObj).GetTeamLeaderMaster(nAction, nMastcode, cCode,
                      NStateCode, cEffectivedate);
            List<GetTeamLeaderMaster> _FillTeamLeaderMaster = bllCommon.FillGetTeamLeaderMasterSC(dtTable);

            dtTable = new DAL.dalLDClassLibrary(CurrUserObj).GetIntroducerMaster(nAction, nMastcode, cCode,
                      NStateCode, cEffectivedate);
            List<GetIntroducerMaster> _FillIntroducerMaster = bllCommon.FillGetIntroducerMasterSC(dtTable);

            // Relationship and dealer masters are queried with nAction 1.
            nAction = 1;
            dtTable = new DAL.dalLDClassLibrary(CurrUserObj).GetRelationshipMaster(nAction, nMastcode, cCode,
                      NStateCode, cEffectivedate);
            List<GetRelationshipMaster> _FillRelationshipMaster = bllCommon.FillGetRelationshipMasterSC(dtTable);

            dtTable = new DAL.dalLDClassLibrary(CurrUserObj).GetDealerMaster(nAction, nMastcode, cCode,
                      NStateCode, cEffectivedate, nGroupcode);
            List<GetDealerMaster> _FillDealerMaster = bllCommon.FillGetDealerMasterSC(dtTable);

            List<ListContainer> ListCollect = new List<ListContainer>();
            // The argument order here fixes each list's position in the collection: region, zonal,
            // branch, firm, family, subfamily, team leader, introducer, relationship, dealer.
            // Reordering the arguments changes the position of every list that follows.
            ListCollect = Compressor.AddCollection(Compressor.ExeByte(_FillRegionMaster, ""),
                Compressor.ExeByte(_FillZonalMaster, ""),
                Compressor.ExeByte(_FillBranchMaster, ""),
                Compressor.ExeByte(_FillFirmMaster, ""),
                Compressor.ExeByte(_FillFamilyMaster, ""),
                Compressor.ExeByte(_FillSubfamily, ""),
                Compressor.ExeByte(_FillTeamLeaderMaster, ""),
                Compressor.ExeByte(_FillIntroducerMaster, ""),
                Compressor.ExeByte(_FillRelationshipMaster, ""),
                Compressor.ExeByte(_FillDealerMaster, "")
            );
            return Compressor.Execute(ListCollect, true, false);
        }
        /// <summary>
        /// Returns the first matching row's three address columns as To, Cc and Bcc. For a null,
        /// empty or whitespace client code, or when no row comes back, the result is a new
        /// EmailParameter with no fields set, including ClientCode. Convert.ToString turns a DBNull
        /// column into an empty string.
        /// </summary>
        public Model.EmailParameter GetClientEmailDetails(string cClientCode)
        {
            Model.EmailParameter objEmailParameter = new Model.EmailParameter();
            if (!string.IsNullOrWhiteSpace(cClientCode))
            {
                DataTable _dt = new DAL.dalClientControl(CurrUserObj).GetClientEmailDetails(cClientCode);
                if (_dt != null && _dt.Rows.Count > 0)
                {
                    objEmailParameter.ClientCode = cClientCode;
                    objEmailParameter.ToAddress = Convert.ToString(_dt.Rows[0]["caddress1"]);
                    objEmailParameter.CcAddress = Convert.ToString(_dt.Rows[0]["caddress2"]);
                    objEmailParameter.BccAddress = Convert.ToString(_dt.Rows[0]["caddress3"]);
                }
            }
            return objEmailParameter;
        }
        /// <summary>
        /// Maps each row's CPRODUCTCODE and NPREFERENCE into an ExchPreference; the list starts as
        /// null only until the query assigns it.
        /// </summary>
        private List<Model.ExchPreference> InItFillExchPref(DataTable _table)
        {
            List<Model.ExchPreference> ClientList = null;
            try
            {
                ClientList = (from DataRow _Table in _table.Rows
                              select new Model.ExchPreference
                              {
                                  CODE = bllBase.String(_Table["CPRODUCTCODE"], true),
                                  NPREFERENCE = bllBase.Double(_Table["NPREFERENCE"]),
                              }).ToList();
            }
            finally
            {
            }
            return ClientList;
        }

        /// <summary>
        /// Fetches a three-table DataSet for one client's control breakup. Table 0 holds the
        /// holdings detail, and tables 1 and 2 share the span layout. The DataSet must therefore
        /// contain at least three tables, or the indexing below throws.
        /// </summary>
        public clsZipFile Clientcontrolbreakup(int tnAngleselection, string tcMainstring, string tcSubstring, string tcFirmFilter, DateTime tdPoadate, int tnProductgroup, string tcClientcode, string tcBranchcode, int tnIgnorecusaaccount, double tnAboveage, DateTime tdMarketdate, DateTime tdSpandate)
        {
            DataSet ds = new DAL.dalClientControl(CurrUserObj).Clientcontrolbreakup(tnAngleselection, tcMainstring, tcSubstring, tcFirmFilter, tdPoadate, tnProductgroup, tcClientcode, tcBranchcode, tnIgnorecusaaccount, tnAboveage, tdMarketdate, tdSpandate);

            // The whole DataSet is written to a fixed XML file path on every call, before any
            // mapping.
            XmlFileWriter.DataSetToXml(ds, "C:\\GITHUB\\TESTING_PELDEREX\\GARREZO\\Output.xml");
            List<ListContainer> ListCollect = new List<ListContainer>();
            // Tables 1 and 2 are both mapped with the span mapper and stay separate entries, so
            // the collection holds three lists in table order.
            ListCollect = Compressor.AddCollection(
                        Compressor.ExeByte(InItFillclCntlBreakup(ds.Tables[0]), ""),
                        Compressor.ExeByte(InItFillclCntrlSpan(ds.Tables[1]), ""),
                        Compressor.ExeByte(InItFillclCntrlSpan(ds.Tables[2]), "")
            );
            return Compressor.Execute(ListCollect, true, false);
        }
        /// <summary>
        /// Maps holdings rows by column name through BLLConverter. The flag columns go through
        /// GetYN, and NBENVALUE and NPOAVALUE take their values from the columns BENAMOUNT and
        /// POAVALUE.
        /// </summary>
        private List<Model.ClCntlBreakup> InItFillclCntlBreakup(DataTable _table)
        {
            List<Model.ClCntlBreakup> clCntlBreakupList = null;
            try
            {
                clCntlBreakupList = (from DataRow _Table in _table.Rows
                                     select new Model.ClCntlBreakup
                                     {
                                         CCLIENTCODE = BLLConverter.GetString(_Table, "cclientcode"),
                                         NMUTUALSCRIP = BLLConverter.GetYN(_Table, "nmutualscrip"),
                                         CSCRIPCODE = BLLConverter.GetString(_Table, "cscripcode"),
                                         CSCRIPNAME = BLLConverter.GetString(_Table, "cscripname"),
                                         NAPPROVED = BLLConverter.GetYN(_Table, "napproved"),
                                         NILLIQUID = BLLConverter.GetYN(_Table, "nilliquid"),
                                         NNETSTOCKS = BLLConverter.GetDouble(_Table, "nnetstocks"),
                                         NMARKETRATE = BLLConverter.GetDouble(_Table, "NMARKETRATE"),
                                         NBENBVALUE = BLLConverter.GetDouble(_Table, "NBENBVALUE"),
                                         NBENVALUE = BLLConverter.GetDouble(_Table, "BENAMOUNT"),
                                         NMAXPOSBHCUTLIMIT = BLLConverter.GetDouble(_Table, "NMAXPOSBHCUTLIMIT"),
                                         NMAXPOSSTOCKLIMIT = BLLConverter.GetDouble(_Table, "NMAXPOSSTOCKLIMIT"),
                                         NPOABVALUE = BLLConverter.GetDouble(_Table, "NPOABVALUE"),
                                         NPOAVALUE = BLLConverter.GetDouble(_Table, "POAVALUE"),
                                         NFREEPOABVALUE = BLLConverter.GetDouble(_Table, "NFREEPOABVALUE"),
                                         NFREEPOAVALUE = BLLConverter.GetDouble(_Table, "NFREEPOAVALUE"),
                                         NCOLLBVALUE = BLLConverter.GetDouble(_Table, "NCOLLBVALUE"),
                                         NCOLLVALUE = BLLConverter.GetDouble(_Table, "NCOLLVALUE"),
                                         NOSSETTLEMENT = BLLConverter.GetDouble(_Table, "NOSSETTLEMENT"),
                                         NOSSALES = BLLConverter.GetDouble(_Table, "NOSSALES"),
                                         NPOAQTY = BLLConverter.GetDouble(_Table, "NPOAQTY"),
                                         NFREEPOAQTY = BLLConverter.GetDouble(_Table, "NFREEPOAQTY"),
                                         NMARGINQTY = BLLConverter.GetDouble(_Table, "NMARGINQTY"),
                                         NVALFACTOR = BLLConverter.GetDouble(_Table, "NVALFACTOR"),
                                     }).ToList();
            }
            finally
            {

            }
            return clCntlBreakupList;
        }
        /// <summary>
        /// Maps span-margin rows (client, exchange, scrip and the four margin amounts) for either
        /// of the two span tables.
        /// </summary>
        private List<Model.ClCntrlSpan> InItFillclCntrlSpan(DataTable _table)
        {
            List<Model.ClCntrlSpan> ClCntrlSpanList = null;
            try
            {
                ClCntrlSpanList = (from DataRow _Table in _table.Rows
                                   select new Model.ClCntrlSpan
                                   {
                                       CCLIENTCODE = BLLConverter.GetString(_Table, "cclientcode"),
                                       CEXCHCODE = BLLConverter.GetString(_Table, "cexchcode"),
                                       CSCRIPCODE = BLLConverter.GetString(_Table, "cscripcode"),
                                       CSCRIPNAME = BLLConverter.GetString(_Table, "cscripname"),
                                       NSPANMARGIN = BLLConverter.GetDouble(_Table, "NSPANMARGIN"),
                                       NMVMMARGIN = BLLConverter.GetDouble(_Table, "NMVMMARGIN"),
                                       NCURRMARGIN = BLLConverter.GetDouble(_Table, "NCURRMARGIN"),
                                       NDELIVERYMARGIN = BLLConverter.GetDouble(_Table, "NDELIVERYMARGIN"),
                                   }).ToList();
            }
            finally
            {

            }
            return ClCntrlSpanList;
        }

        //* For DOS Generation
        public Model.clsZipFile GetDosClientControl(
             DateTime tdStartdate, DateTime tdEnddate,
            int tnAngleselection, int tnDatasessionid, string tcBackend,
            string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnorefirmnumber,
            int tnIgnoresubbroker, DateTime tdSpandate, int tnApplycredit,
            int tnIncludebenbalance, DateTime tdPoadate, string tcFirmfilter,
            int tnEntireZone, string tcZoneFilter, int tnEntireRegion,
            string tcRegionfilter, int tnEntirebranch, string tcBranchfilter,
            string tcFirstExch, string tcSecondExch, string tcThirdExch,
            string tcFourthExch, string tnOrderBy, int tnAscending, string tcFilterBy, string tcfilename, int tncopies , int tnFileType, string tcFirmname,
            string tcFamilyfilter, string tcSubgroupfilter, string tcTeamleaderfilter,
            string tcIntroducerfilter, string tcRelmanagerfilter, string tcDealerfilter,
            DateTime tdMarketdate, int tnUptodate, string PreFinancialYear, out string p_OutputType, int tnApprovedscrips
            ,int tnIgnoreCuspastocks=0,int tnIncludecashmargin=0, int tnCompletemaster =0)
        {
            try
            {
                string cSortOrder = string.Empty;

                DataTable dt = new System.Data.DataTable();
                dt = new DAL.dalClientControl(CurrUserObj).ClientControl(tdStartdate, tdEnddate,
                tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring,
                tcSubstring, tnIgnorefirmnumber, tnIgnoresubbroker, tdSpandate,
                tnApplycredit, tnIncludebenbalance, tdPoadate, tcFirmfilter,
                tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionfilter, tnEntirebranch,
                tcBranchfilter, tcFamilyfilter, tcSubgroupfilter, tcTeamleaderfilter,
                tcIntroducerfilter, tcRelmanagerfilter, tcDealerfilter,
                tdMarketdate, tnUptodate, tnApprovedscrips, PreFinancialYear,tnIgnoreCuspastocks,
                tnIncludecashmargin, tnCompletemaster );

                // File type 3 produces the XML file named by a new GUID and zips it, returning the
                // name through p_OutputType. Every other type goes through the ledger printer
                // below.
                if (tnFileType == 3)
                {
                    // An empty result on either path skips output entirely and falls through to
                    // the null return at the end.
                    if (dt.Rows.Count != 0)
                    {
                        string FileName = "";
                        FileName = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dt.DefaultView.ToTable(), FileName, true);
                        p_OutputType = FileName;

                        return ServerZip.fnZipData(FileName);
                    }
                }
                else
                {                    

                    if (dt.Rows.Count != 0)
                    {

                        // "Sortorder" applies a row filter taken from a lookup text. "License"
                        // builds a CACCODE filter from the trimmed filter text. Any other value
                        // leaves the view unfiltered.
                        if (tcFilterBy.Trim() == "Sortorder") { dt.DefaultView.RowFilter = Validations.fnReadErrorDetails(745787); }
                        else if (tcFilterBy.Trim() == "License") { dt.DefaultView.RowFilter = "CACCODE ='" + tcFilterBy.Trim() + "'"; }                        

                        // A value of 1 sorts descending, and any other value sorts ascending.
                        cSortOrder = (tnAscending == 1) ? " DESC": " ASC";
                        string txt = "";
                        // Only the file name part is kept, so a value like "reports/cc01" becomes
                        // "cc01" and later "cc01.txt".
                        tcfilename = Path.GetFileName(tcfilename);

                        string specialmsg = "EXCHANGE FILTERS:   Ex-Pref1= " + tcFirstExch.Trim() + " Ex-Pref2= " + tcSecondExch.Trim() + " Ex-Pref3= " + tcThirdExch.Trim() + " Ex-Pref4= " + tcFourthExch.Trim();

			            string sDecimalPointTransformationDosForClientControlLedger1 = "";
                        // Reads the first row's CTRFORDOSPARAMLED profile value as the ledger's
                        // decimal-point setting; with no rows the setting stays empty.
                        DataTable dtDecimalPointValue = new dalLDClassLibrary(this.CurrUserObj).getProfileSettingDetails();
                        if (dtDecimalPointValue.Rows.Count > 0 && dtDecimalPointValue != null)
                        {
                            sDecimalPointTransformationDosForClientControlLedger1 = dtDecimalPointValue.Rows[0]["CTRFORDOSPARAMLED"].ToString();
                        }

                       // Report style follows tnFileType: 1 gives DOS_LEDGER, 2 gives PLAIN, 4
                       // gives EXCEL, and anything else gives an empty style. The financial year
                       // falls back to the user's own when PreFinancialYear is null or empty. The
                       // four exchange preferences go into the Ledger's product, region,
                       // settlement and zone fields. The header message spells out the dates as
                       // dd-MM-yyyy and the three flags as YES or NO.
                       ClientControlDosPrint.Ledger Itext = new ClientControlDosPrint.Ledger { tcIgnoreDecimalPoint = sDecimalPointTransformationDosForClientControlLedger1, tcReportselect = (tnFileType == 1) ? "DOS_LEDGER" : (tnFileType == 2) ? "PLAIN": (tnFileType == 4) ? "EXCEL" : "", gcFinancialyear = string.IsNullOrEmpty(PreFinancialYear) ? CurrUserObj.FinancialYear : PreFinancialYear, tcOutputfile = tcfilename + ".txt", tnTotcopies = tncopies, tcFirmCode = tcFirmname, gcSetUpRunDate = true, gcSetUpRunTime = true, tcProductcode = tcFirstExch, tcRegioncode = tcSecondExch, tcSettlementNo = tcThirdExch, tcZonecode = tcFourthExch, tdStartdate = tdStartdate, tdEnddate = tdEnddate, gcFirmname = CurrUserObj.CompanyName ,tcSpecialmessage = specialmsg + Validations.fnReadErrorDetails(290940) + txt + "FILTER-SETTINGS: PO Consider Upto: " + tdPoadate.ToString("dd-MM-yyyy") + "-Span Consider Upto: " + tdSpandate.ToString("dd-MM-yyyy") + "-Group Only Normal:" + ((tnIgnoresubbroker == 1) ? "YES" : "NO") + "-As On Trade Apply NBE: " + ((tnApplycredit == 1) ? "YES" : "NO") + "-OAPL Selection Normal:" + ((tnIncludebenbalance == 1) ? "YES" : "NO")};

                        cSortOrder = (tnAscending == 1) ? " DESC": " ASC";

                        // tnOrderBy must name a column of the result. For example, "CCLIENTCODE"
                        // with tnAscending 0 becomes "CCLIENTCODE ASC".
                        dt.DefaultView.Sort =  tnOrderBy + cSortOrder;
                        // ToTable on the view applies both the row filter and the sort, so the
                        // printer receives only the filtered rows in the chosen order.
                        Itext.PrintBody(dt.DefaultView.ToTable());
                        p_OutputType = "";
                        // The zip is built from the text file name given to the printer, so
                        // PrintBody must have written that file before this call.
                        return ServerZip.fnZipData(Itext.tcOutputfile);

                    }
                }
                // Reached when the query returned no rows; the out parameter still has to be
                // assigned before the null result goes back.
                p_OutputType = "";
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
