/*
 * Builds a client turnover comparison report and its filter lists by calling data-access classes,
 * turning their DataTables into model lists, and packing those lists into a compressed clsZipFile.
 * Clientpiecomparision has two paths. With Option "AllCri" it may first rewrite an uploaded
 * pipe-separated client list as XML, then queries twice and packs the two results into one
 * container. With any other Option it queries once and returns a LienFundSC list. getAllCriDetails
 * packs the branch, region and zonal master lists in the same container format, and every data
 * call receives the user given to the constructor.
 */
using System;
using DAL;
using Model;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Data;
using System.Linq;
namespace BLL
{
    /// <summary>
    /// Creates a new DAL object for each query instead of keeping one, so the only state between
    /// calls is the stored user.
    /// </summary>
    public class BLLPercOfBrInRs : BllDisposable
    {
        #region Class Objects

        /// <summary>
        /// Assigned once in the constructor and never changed; every DALPercOfBrInRs and
        /// dalLDClassLibrary instance created here receives it.
        /// </summary>
        Model.modUser CurrUserObj;

        #endregion

        #region Constructor
        /// <summary>
        /// The user is stored without any check, so a null user reaches the data layer unchanged.
        /// </summary>
        public BLLPercOfBrInRs(Model.modUser CurrUser)
        {
            CurrUserObj = CurrUser;

        }

        #endregion

        /// <summary>
        /// Option is compared by exact, case-sensitive equality with "AllCri", so null or "allcri"
        /// takes the single-query branch. The two branches return differently shaped payloads: a
        /// container of two serialized ModSebiFlushoutInspec lists, or one LienFundSC list.
        /// </summary>
        public clsZipFile Clientpiecomparision(DateTime tdStartdate, DateTime tdEnddate, int tnOnlypremium, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, DateTime tdStartSettledate, DateTime tdEndSettledate, string Option, int tnTopclients, string tcClientfile)
        {
            DataTable dt = new DataTable();
            DataTable dt2 = new DataTable();
            List<ListContainer> ListCompress = new List<ListContainer>();
            if (Option == "AllCri")
            {
                // The file name is appended directly to the download path with no separator added.
                // If the name is blank or no such file exists, tcClientfile reaches the DAL
                // unchanged.
                if (!string.IsNullOrWhiteSpace(tcClientfile) && System.IO.File.Exists(bllBase.getDownloadPath("") + tcClientfile))
                {
                    string ccont;
                    string[] Cconts;

                    ccont = System.IO.File.ReadAllText(bllBase.getDownloadPath("") + tcClientfile);

                    // Entries that are empty or whitespace-only are skipped, but the others are
                    // not trimmed. For example, "A1|B2||" gives rows A1 and B2, while "A1|B2\r\n"
                    // keeps "B2\r\n" as one code.
                    Cconts = ccont.Split('|');
                    // A single-column table named cclientcode, with one row per kept code;
                    // duplicate codes are kept as separate rows.
                    DataTable dtup = new DataTable();
                    DataColumn cliencode = new DataColumn("cclientcode", typeof(string));
                    dtup.Columns.Add(cliencode);
                    foreach (var dtrow in Cconts)
                    {
                        if (!string.IsNullOrWhiteSpace(dtrow))
                        {
                            DataRow ndr = dtup.NewRow();
                            ndr["cclientcode"] = dtrow;
                            dtup.Rows.Add(ndr);
                        }
                    }
                    
                    // Reduces the name to its bare form, for example "clients.txt" becomes
                    // "clients", which is the name handed to XmlFileWriter.
                    tcClientfile = System.IO.Path.GetFileNameWithoutExtension(bllBase.getDownloadPath("") + tcClientfile);
                    XmlFileWriter.DataTableToXml(dtup, tcClientfile);
                    // From here the DAL receives the download path plus that bare name plus ".xml"
                    // rather than the original text file, so the XML must be written to that
                    // location for the lookup to find it.
                    tcClientfile = bllBase.getDownloadPath("") + tcClientfile + ".xml";

                }


                // The mode argument is 1 here and 2 in the next call. The mode-1 table goes
                // through ConvertTopDTToDBLL and the mode-2 table through ConvertDTToLBLL, so each
                // mapper must match the columns its mode returns.
                dt = new DALPercOfBrInRs(CurrUserObj).Clientpiecomparision(tdStartdate, tdEnddate, tnOnlypremium, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tdStartSettledate, tdEndSettledate, Option
                                                                          , 1, tnTopclients, tcClientfile);

                dt2 = new DALPercOfBrInRs(CurrUserObj).Clientpiecomparision(tdStartdate, tdEnddate, tnOnlypremium, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tdStartSettledate, tdEndSettledate, Option
                                                                         , 2, tnTopclients, tcClientfile);
                // Position in this array is the only thing that tells the two lists apart for the
                // reader: index 0 holds the mode-1 rows and index 1 holds the mode-2 rows.
                // Reordering these lines swaps them.
                ListCompress = Compressor.AddCollection(new byte[][]{
                                            Compressor.ExeByte<List<Model.ModSebiFlushoutInspec>>(ConvertTopDTToDBLL(dt), ""),
                                            Compressor.ExeByte<List<Model.ModSebiFlushoutInspec>>(ConvertDTToLBLL(dt2), "")
                                          });
                return Compressor.Execute<List<Model.ListContainer>>(ListCompress,true,false,"");
            }
            else
            {
                // Mode 0 with a top-client count forced to 0. tcClientfile is passed as the caller
                // gave it, because the text-to-XML conversion only runs on the "AllCri" branch.
                dt = new DALPercOfBrInRs(CurrUserObj).Clientpiecomparision(tdStartdate, tdEnddate, tnOnlypremium, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tdStartSettledate, tdEndSettledate, Option
                                                                         , 0, 0, tcClientfile);

                // Unlike the "AllCri" branch, the list is compressed directly without a
                // ListContainer wrapper.
                return Compressor.Execute<List<Model.LienFundSC>>(ConvertDTToLendBorrow(dt),true,false,"");
            }

        }
        /// <summary>
        /// Maps every row of the mode-1 table to a ModSebiFlushoutInspec. Every column named here
        /// must exist in the table, or the DataRow indexer throws ArgumentException. Several
        /// properties read columns with other names: PLEDGE fills CAUTHORIZATIONTYPE, LEDGERBALANCE
        /// fills NT1LEDGERBALANCE, NNSESPAN fills NSPANMARGIN, and "ZONE NAME", with its space,
        /// fills CZONALNAME. NPLEDGEVALUE alone is read through BLLConverter.GetDouble, taking the
        /// row and the column name. An empty table yields an empty list, and the list created on
        /// the first line is replaced by the LINQ result.
        /// </summary>
        private List<ModSebiFlushoutInspec> ConvertTopDTToDBLL(DataTable dt2)
        {
            List<ModSebiFlushoutInspec> lbllist = new List<ModSebiFlushoutInspec>();
            lbllist = dt2.Rows.Cast<DataRow>().Select(R => new ModSebiFlushoutInspec()

            {
                NSRNO = bllBase.Int32(R["NSRNO"]),
                NQUARTER = bllBase.Int32(R["NQUARTER"]),
                CCLIENTNAME = bllBase.String(R["CCLIENTNAME"]),
                CTERMINALCODE = bllBase.String(R["CTERMINALCODE"]),
                CAUTHORIZATIONTYPE = bllBase.String(R["PLEDGE"]),
                NT1LEDGERBALANCE = bllBase.Double(R["LEDGERBALANCE"]),
                NT1SECBALANCE = bllBase.Double(R["NT1SECBALANCE"]),
                NT1PREVTOTAL = bllBase.Double(R["NT1PREVTOTAL"]),
                NT1CASHBALANCE = bllBase.Double(R["NT1CASHBALANCE"]),
                NT1CASHCURRBALANCE = bllBase.Double(R["NT1CASHCURRBALANCE"]),
                NT1FOCURRBALANCE = bllBase.Double(R["NT1FOCURRBALANCE"]),
                NCASHTURNOVER = bllBase.Double(R["NCASHTURNOVER"]),
                NSPANMARGIN = bllBase.Double(R["NNSESPAN"]),
                NFUNDSSETTLE = bllBase.Double(R["NFUNDSSETTLE"]),
                NSECURITIESSETTLE = bllBase.Double(R["NSECURITIESSETTLE"]),
                NTOTALSETTLE = bllBase.Double(R["NTOTALSETTLE"]),
                DTRANSACTIONDATE = bllBase.DateTime(R["DTRANSACTIONDATE"]),
                DSENDDATE = bllBase.DateTime(R["DSENDDATE"]),
                CCLIENTCODE = bllBase.String(R["CCLIENTCODE"]),
                CBRANCHCODE = bllBase.String(R["CBRANCHCODE"]),
                CFAMILYCODE = bllBase.String(R["CFAMILYCODE"]),
                CDEALERCODE = bllBase.String(R["CDEALERCODE"]),
                CINTRODUCERCODE = bllBase.String(R["CINTRODUCERCODE"]),
                CTERMCODE = bllBase.String(R["CTERMCODE"]),
                CSUBFAMILY = bllBase.String(R["CSUBFAMILY"]),
                CRELATIONSHIPCODE = bllBase.String(R["CRELATIONSHIPCODE"]),
                CREGIONCODE = bllBase.String(R["REGIONCODE"]),
                CREGIONNAME = bllBase.String(R["REGION"]),
                CZONALCODE = bllBase.String(R["ZONE"]),
                CZONALNAME = bllBase.String(R["ZONE NAME"]),
                CBRANCHNAME = bllBase.String(R["CBRANCHNAME"]),
                CFAMILYNAME = bllBase.String(R["CFAMILYNAME"]),
                CSUBFAMILYNAME = bllBase.String(R["SUBFAMILYNAME"]),
                CDEALERNAME = bllBase.String(R["DEALERNAME"]),
                CTEAMLEADERNAME = bllBase.String(R["TEAMLEADERNAME"]),
                CINTRODUCERNAME = bllBase.String(R["INTRODUCERNAME"]),
                CRELATIONSHIPNAME = bllBase.String(R["RELATIONSHIPNAME"]),
                CNATIONALHEADCODE = bllBase.String(R["NATIONALHEADCODE"]),
                CNATIONALHEADNAME = bllBase.String(R["NATIONALHEADNAME"]),
                CREGIONALHEADCODE = bllBase.String(R["REGIONALHEADCODE"]),
                CREGIONALHEADNAME = bllBase.String(R["REGIONALHEADNAME"]),
                CREGIONALMANAGERCODE = bllBase.String(R["REGIONALMANAGERCODE"]),
                CREGIONALMANAGERNAME = bllBase.String(R["REGIONALMANAGERNAME"]),
                CAREAMANAGERCODE = bllBase.String(R["AREAMANAGERCODE"]),
                CAREAMANAGERNAME = bllBase.String(R["AREAMANAGERNAME"]),
                CBRANCHMANAGERCODE = bllBase.String(R["BRANCHMANAGERCODE"]),
                CBRANCHMANAGERNAME = bllBase.String(R["BRANCHMANAGERNAME"]),
                CCLUSTERHEADCODE = bllBase.String(R["CLUSTERHEADCODE"]),
                CCLUSTERHEADNAME = bllBase.String(R["CLUSTERHEADNAME"]),
                CTEAMMANAGERCODE = bllBase.String(R["TEAMMANAGERCODE"]),
                CTEAMMANAGERNAME = bllBase.String(R["TEAMMANAGERNAME"]),
                CPANGIR = bllBase.String(R["PANGIR"]),
                NFINANCIALBALANCE = bllBase.Double(R["NFINANCIALBALANCE"]),
                NCOLLATERAL = bllBase.Double(R["NCOLLATERAL"]),
                NSECURITYBALANCE = bllBase.Double(R["NSECURITYBALANCE"]),
                NTOTALBALANCE = bllBase.Double(R["NTOTALBALANCE"]),
                NDEMATMARGIN = bllBase.Double(R["NDEMATMARGIN"]),
                NOSBALANCE = bllBase.Double(R["NOSBALANCE"]),
                NSTOCKPAYIN = bllBase.Double(R["NSTOCKPAYIN"]),
                NFUNDRETENTION = bllBase.Double(R["NFUNDRETENTION"]),
                NFUNDSETTLE = bllBase.Double(R["NFUNDSETTLE"]),
                NINTERESTAMOUNT = bllBase.Double(R["NINTERESTAMOUNT"]),
                NCURFINBALANCE = bllBase.Double(R["NCURFINBALANCE"]),
                CBOUNCESTATUS = bllBase.String(R["CBOUNCESTATUS"]),
                NBATCHNUMBER = bllBase.Int32(R["NBATCHNUMBER"]),
                CREMARKS = bllBase.String(R["CREMARKS"]),
                CFILENAME = bllBase.String(R["CFILENAME"]),
                nPledgevalue = BLLConverter.GetDouble(R, "NPLEDGEVALUE")
            }).ToList();
            return lbllist;
        }

        /// <summary>
        /// Calls all three master lookups with indicator 1, type 0 and blank filter strings. Each
        /// lookup uses its own dalLDClassLibrary instance, and each table is converted by the
        /// matching bllCommon filler.
        /// </summary>
        public clsZipFile getAllCriDetails()
        {
            int indicator = 1;
            int ntype = 0;
            DataTable dtBranch = new DataTable();


            dtBranch = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(indicator, ntype, "", "", "", "");
            List<GetBranchMaster> BMaster = bllCommon.FillGetBranchMasterSC(dtBranch);

            DataTable dtRegion = new DataTable();
            dtRegion = new DAL.dalLDClassLibrary(CurrUserObj).GetRegionmaster(indicator, ntype, "", "", "");
            List<GetRegionMaster> RMaster = bllCommon.FillGetRegionMasterSC(dtRegion);

            DataTable dtZonal = new DataTable();
            dtZonal = new DAL.dalLDClassLibrary(CurrUserObj).GetZonalMaster(indicator, ntype, "", "", "");
            List<GetZonalMaster> ZMaster = bllCommon.FillGetZonalMasterSC(dtZonal);


            List<ListContainer> ListCompress = new List<ListContainer>();
            // Container order is branch, region, zonal, and the reader tells the three lists apart
            // only by this position.
            ListCompress = Compressor.AddCollection(new byte[][]{
                                            Compressor.ExeByte<List<Model.GetBranchMaster>>(BMaster, ""),
                                            Compressor.ExeByte<List<Model.GetRegionMaster>>(RMaster, ""),
                                            Compressor.ExeByte<List<Model.GetZonalMaster>>(ZMaster, "")
                                          });
            return Compressor.Execute<List<Model.ListContainer>>(ListCompress,true,false,"");
        }
        /// <summary>
        /// Maps the mode-2 table. NRNO fills NRANK, and every column listed is required. DataTable
        /// looks up column names without regard to case when there is no exact match, so
        /// "nsectimes" finds a column such as NSECTIMES. The preallocated list is discarded in the
        /// same way as in ConvertTopDTToDBLL.
        /// </summary>
        private List<ModSebiFlushoutInspec> ConvertDTToLBLL(DataTable dt)
        {
            List<ModSebiFlushoutInspec> lbllist = new List<ModSebiFlushoutInspec>();
            lbllist = dt.Rows.Cast<DataRow>().Select(R => new ModSebiFlushoutInspec()
            {

                CCLIENTNAME = bllBase.String(R["CCLIENTNAME"]),
                CTERMINALCODE = bllBase.String(R["CTERMINALCODE"]),
                CCLIENTCODE = bllBase.String(R["CCLIENTCODE"]),
                CBRANCHCODE = bllBase.String(R["CBRANCHCODE"]),
                NT1LEDGERBALANCE = bllBase.Double(R["NT1LEDGERBALANCE"]),
                NRANK = bllBase.Int32(R["NRNO"]),
                cSecsettle = bllBase.String(R["cSecsettle"]),
                cFundssettle = bllBase.String(R["cFundssettle"]),
                dMinSecsettledate = bllBase.DateTime(R["dMinSecSettledate"]),
                dMaxsecsettledate = bllBase.DateTime(R["dMaxsecsettledate"]),
                dMinFundssettledate = bllBase.DateTime(R["dMinFundssettledate"]),
                dMaxFundssettledate = bllBase.DateTime(R["dMaxFundssettledate"]),
                nSectimes = bllBase.Int32(R["nsectimes"]),
                nFundtimes = bllBase.Int32(R["nfundtimes"])



            }).ToList();

            return lbllist;
        }

        /// <summary>
        /// Produces the single-query rows. DTRANSACTIONDATE is read as a string, parsed with
        /// Convert.ToDateTime under the current culture, and reformatted as dd/MM/yyyy text. For
        /// example, a value that parses to 5 March 2024 becomes "05/03/2024". A value that cannot
        /// be parsed throws, and that ends the whole conversion.
        /// </summary>
        private List<LienFundSC> ConvertDTToLendBorrow(DataTable dt)
        {
            List<LienFundSC> LBLLClass = new List<LienFundSC>();
            // The columns from DTRANSACTIONDATE through CZONAME are required. The name and
            // hierarchy columns after them are optional: each is checked with Columns.Contains and
            // becomes "" when absent, so the same mapper serves result sets with or without them.
            // CFAMILYNAME fills CFAMILY, and SUBFAMILYNAME fills CSUBFAMILYNAME.
            LBLLClass = dt.Rows.Cast<DataRow>().Select(Row => new LienFundSC()
            {

                DTRANSACTIONDATE = Convert.ToDateTime(bllBase.String(Row["DTRANSACTIONDATE"])).ToString("dd/MM/yyyy"),
                CCLIENTCODE = bllBase.String(Row["CCLIENTCODE"]),
                CCLIENTNAME = bllBase.String(Row["CCLIENTNAME"]),
                CBRANCHCODE = bllBase.String(Row["CBRANCHCODE"]),
                CBRANCHNAME = bllBase.String(Row["CBRANCHNAME"]),
                BRCODE = bllBase.String(Row["BRCODE"]),
                CSEGMENTPERMITTED = bllBase.String(Row["CSEGMENTPERMITTED"]),
                NPIE = bllBase.Double(Row["NPIE"]),
                NTOTALTURNOVER = bllBase.Double(Row["NTOTALTURNOVER"]),
                NFINALTURNOVER = bllBase.Double(Row["NFINALTURNOVER"]),
                NBRANFINTURNOVER = bllBase.Double(Row["NBRANFINTURNOVER"]),
                NBRANPIE = bllBase.Double(Row["NBRANPIE"]),
                NFINALALLTURNOVER = bllBase.Double(Row["NFINALALLTURNOVER"]),
                NCLIDALTOTTURN = bllBase.Double(Row["NCLIDALTOTTURN"]),
                NDALTOTTURN = bllBase.Double(Row["NDALTOTTURN"]),
                NALLPIE = bllBase.Double(Row["NALLPIE"]),
                CFAMILYCODE = bllBase.String(Row["CFAMILYCODE"]),
                CSUBFAMILY=bllBase.String(Row["CSUBFAMILY"]),
                CTEAMLEADER=bllBase.String(Row["CTEAMLEADER"]),
                CINTRODUCERCODE=bllBase.String(Row["CINTRODUCERCODE"]),
                CRELATIONSHIPCODE=bllBase.String(Row["CRELATIONSHIPCODE"]),
                CDEALERCODE=bllBase.String(Row["CDEALERCODE"]),
                CTERMINALCODE=bllBase.String(Row["CTERMINALCODE"]),
                CROCODE=bllBase.String(Row["CROCODE"]),
                CRONAME=bllBase.String(Row["CRONAME"]),
                
                CZOCODE=bllBase.String(Row["CZOCODE"]),
                CZONAME=bllBase.String(Row["CZONAME"]),
                CFAMILY= (dt.Columns.Contains("CFAMILYNAME"))? bllBase.String(Row["CFAMILYNAME"]):"",
                CSUBFAMILYNAME=(dt.Columns.Contains("SUBFAMILYNAME"))?bllBase.String(Row["SUBFAMILYNAME"]):"",
                CDEALERNAME=(dt.Columns.Contains("DEALERNAME"))?bllBase.String(Row["DEALERNAME"]):"",
                CTEAMLEADERNAME=(dt.Columns.Contains("TEAMLEADERNAME"))?bllBase.String(Row["TEAMLEADERNAME"]):"",
                CINTRODUCERNAME=(dt.Columns.Contains("INTRODUCERNAME"))?bllBase.String(Row["INTRODUCERNAME"]):"",
                CRELATIONSHIPNAME=(dt.Columns.Contains("RELATIONSHIPNAME"))?bllBase.String(Row["RELATIONSHIPNAME"]):"",

                Cnationalheadcode=(dt.Columns.Contains("NATIONALHEADCODE"))?bllBase.String(Row["NATIONALHEADCODE"]):"",
                Cnationalheadname=(dt.Columns.Contains("NATIONALHEADNAME"))?bllBase.String(Row["NATIONALHEADNAME"]):"",
                Cregionalheadcode=(dt.Columns.Contains("REGIONALHEADCODE"))?bllBase.String(Row["REGIONALHEADCODE"]):"",
                Cregionalheadname=(dt.Columns.Contains("REGIONALHEADNAME"))?bllBase.String(Row["REGIONALHEADNAME"]):"",
                Cregionalmanagercode=(dt.Columns.Contains("REGIONALMANAGERCODE"))?bllBase.String(Row["REGIONALMANAGERCODE"]):"",
                Cregionalmanagername=(dt.Columns.Contains("REGIONALMANAGERNAME"))?bllBase.String(Row["REGIONALMANAGERNAME"]):"",
                Careamanagercode=(dt.Columns.Contains("AREAMANAGERCODE"))?bllBase.String(Row["AREAMANAGERCODE"]):"",
                Careamanagername=(dt.Columns.Contains("AREAMANAGERNAME"))?bllBase.String(Row["AREAMANAGERNAME"]):"",
                Cbranchmanagercode=(dt.Columns.Contains("BRANCHMANAGERCODE"))?bllBase.String(Row["BRANCHMANAGERCODE"]):"",
                Cbranchmanagername=(dt.Columns.Contains("BRANCHMANAGERNAME"))?bllBase.String(Row["BRANCHMANAGERNAME"]):"",
                Cclusterheadcode=(dt.Columns.Contains("CLUSTERHEADCODE"))?bllBase.String(Row["CLUSTERHEADCODE"]):"",
                Cclusterheadname=(dt.Columns.Contains("CLUSTERHEADNAME"))?bllBase.String(Row["CLUSTERHEADNAME"]):"",
                Cteammanagercode=(dt.Columns.Contains("TEAMMANAGERCODE"))?bllBase.String(Row["TEAMMANAGERCODE"]):"",
                Cteammanagername=(dt.Columns.Contains("TEAMMANAGERNAME"))?bllBase.String(Row["TEAMMANAGERNAME"]):""

            }).ToList();

            return LBLLClass;
        }
    }
}
