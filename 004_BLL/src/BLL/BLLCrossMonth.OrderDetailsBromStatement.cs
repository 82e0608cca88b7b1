/*
 * Loads a charges statement for one order-detail query and turns the first row it returns into a
 * getExtraLevies object. The one method here, on the partial class BLLCrossMonth, hands every
 * filter straight to DALOrderBook.GetOrderDetailsBromStatement, reads the first table of the
 * returned DataSet and maps its columns by name onto the object's properties. Each mapped column
 * is optional: a column absent from the result leaves its property at an empty string or zero
 * instead of throwing. No state is kept between calls, and only the first row is ever used, so a
 * call needs a result with at least one row.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Model;
using DAL;

namespace BLL
{ 
    public partial class BLLCrossMonth : BllDisposable
    {
        /// <summary>
        /// Returns one getExtraLevies built from the first row of the statement query. None of the
        /// thirteen arguments is checked, trimmed or defaulted here: null or empty codes, an
        /// InsType of zero and a frmDate later than toDate all reach the data layer exactly as
        /// given, so whatever filtering they imply is decided there. The result is never null,
        /// because an empty result throws before the return rather than yielding a default. Callers
        /// that need every row, or totals across rows, cannot get them from this method, since
        /// later rows are dropped unseen.
        /// </summary>
        public getExtraLevies getOrderDetailsBromStatement(string UserName, string CYYYYMM, string CCLIENTCODE, int InsType, string CPAYIN, DateTime frmDate, DateTime toDate, string CFamilyCode, string CCLUSTERCODE, string CAREACODE, string CREGIONCODE, string CNATIONALCODE, string CBRANCHCODE)
        {

            // All thirteen arguments are forwarded by position in the order they arrive, and most
            // are strings, so swapping two of them, such as CFamilyCode and CCLUSTERCODE, would
            // still compile yet query with the wrong filter; keep this call's order matched to the
            // data-layer signature when adding or removing a parameter. This method has no try
            // block, so any exception raised while the query runs passes to the caller unchanged
            // and no partial object is returned.
            DataSet OrderDs = DALOrderBook.GetOrderDetailsBromStatement(UserName, CYYYYMM, CCLIENTCODE, InsType, CPAYIN, frmDate, toDate, CFamilyCode, CCLUSTERCODE, CAREACODE, CREGIONCODE, CNATIONALCODE, CBRANCHCODE);
            // Only the first table of the DataSet is read, and any further result sets the query
            // returns are ignored. If the DataSet holds no table at all, this index throws before
            // any mapping starts. The column set of this table is not assumed to be fixed: every
            // property below checks for its own column, so the query can return a narrower or
            // wider set of columns without this mapping breaking, and extra columns are simply
            // never read.
            DataTable CrossMonthTable = OrderDs.Tables[0];
            // Maps columns onto properties by name, each guarded by Columns.Contains so a missing
            // column yields "" for text and 0 for the Double and Int64 fields instead of an
            // indexer exception; a table holding only OOWNCODE and NSTAX fills those two and
            // leaves NTTAX at 0 and CBRANCHCODE at "". The first four text columns go through
            // StringWithoutTrim, the rest through String; the head, manager, cBSECode, CNSESeries
            // and CNSESymbol fields skip the ?? "" fallback. Cfamilyname, Csubfamilyname,
            // Cteamleadername, Cintroducername, Crelationshipname and Cdealername reread their
            // upper-case twins' columns. cIsincode uses BLLConverter.GetString without a Contains
            // check.
            getExtraLevies objgetExtraLevies = CrossMonthTable.AsEnumerable().Select(row => new getExtraLevies
            {
                OOWNCODE = CrossMonthTable.Columns.Contains("OOWNCODE") ? bllBase.StringWithoutTrim(row["OOWNCODE"], true) ?? "" : "",
                CLIENTNAME = CrossMonthTable.Columns.Contains("CLIENTNAME") ? bllBase.StringWithoutTrim(row["CLIENTNAME"], true) ?? "" : "",
                CSCRIPCODE = CrossMonthTable.Columns.Contains("CSCRIPCODE") ? bllBase.StringWithoutTrim(row["CSCRIPCODE"], true) ?? "" : "",
                CSCRIPNAME = CrossMonthTable.Columns.Contains("CSCRIPNAME") ? bllBase.StringWithoutTrim(row["CSCRIPNAME"], true) ?? "" : "",
                CBRANCHCODE = CrossMonthTable.Columns.Contains("CBRANCHCODE") ? bllBase.String(row["CBRANCHCODE"], true) ?? "" : "",
                CFAMILYCODE = CrossMonthTable.Columns.Contains("CFAMILYCODE") ? bllBase.String(row["CFAMILYCODE"], true) ?? "" : "",
                CEXCHLEVEL = CrossMonthTable.Columns.Contains("CEXCHLEVEL") ? bllBase.String(row["CEXCHLEVEL"], true) ?? "" : "",
                CSUBGROUPCODE = CrossMonthTable.Columns.Contains("CSUBGROUPCODE") ? bllBase.String(row["CSUBGROUPCODE"], true) ?? "" : "",
                CTERMINALCODE = CrossMonthTable.Columns.Contains("CTERMINALCODE") ? bllBase.String(row["CTERMINALCODE"], true) ?? "" : "",
                CSUBFAMILY = CrossMonthTable.Columns.Contains("CSUBFAMILY") ? bllBase.String(row["CSUBFAMILY"], true) ?? "" : "",
                CDEALERCODE = CrossMonthTable.Columns.Contains("CDEALERCODE") ? bllBase.String(row["CDEALERCODE"], true) ?? "" : "",
                CTEAMLEADERCODE = CrossMonthTable.Columns.Contains("CTEAMLEADERCODE") ? bllBase.String(row["CTEAMLEADERCODE"], true) ?? "" : "",
                CINTRODUCERCODE = CrossMonthTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(row["CINTRODUCERCODE"], true) ?? "" : "",
                CRELATIONSHIPCODE = CrossMonthTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(row["CRELATIONSHIPCODE"], true) ?? "" : "",
                CSTATE = CrossMonthTable.Columns.Contains("CSTATE") ? bllBase.String(row["CSTATE"], true) ?? "" : "",
                NSTAX = CrossMonthTable.Columns.Contains("NSTAX") ? bllBase.Double(row["NSTAX"]) : 0,
                NTTAX = CrossMonthTable.Columns.Contains("NTTAX") ? bllBase.Double(row["NTTAX"]) : 0,
                NSTAMP = CrossMonthTable.Columns.Contains("NSTAMP") ? bllBase.Double(row["NSTAMP"]) : 0,
                NOTHER = CrossMonthTable.Columns.Contains("NOTHER") ? bllBase.Double(row["NOTHER"]) : 0,
                NEXONBROK = CrossMonthTable.Columns.Contains("NEXONBROK") ? bllBase.Double(row["NEXONBROK"]) : 0,
                NDELIVTOCHARGES = CrossMonthTable.Columns.Contains("NDELIVTOCHARGES") ? bllBase.Double(row["NDELIVTOCHARGES"]) : 0,
                NDELIVTOCHARGES1 = CrossMonthTable.Columns.Contains("NDELIVTOCHARGES1") ? bllBase.Double(row["NDELIVTOCHARGES1"]) : 0,
                NCASHTURNSELL = CrossMonthTable.Columns.Contains("NCASHTURNSELL") ? bllBase.Double(row["NCASHTURNSELL"]) : 0,
                NFUTURESTURNCHARGES = CrossMonthTable.Columns.Contains("NFUTURESTURNCHARGES") ? bllBase.Double(row["NFUTURESTURNCHARGES"]) : 0,
                NOPTTURNCHG = CrossMonthTable.Columns.Contains("NOPTTURNCHG") ? bllBase.Double(row["NOPTTURNCHG"]) : 0,
                NSTTFUTURES = CrossMonthTable.Columns.Contains("NSTTFUTURES") ? bllBase.Double(row["NSTTFUTURES"]) : 0,
                NSTTEXCHARGES = CrossMonthTable.Columns.Contains("NSTTEXCHARGES") ? bllBase.Double(row["NSTTEXCHARGES"]) : 0,
                NCASHJOBTURN = CrossMonthTable.Columns.Contains("NCASHJOBTURN") ? bllBase.Double(row["NCASHJOBTURN"]) : 0,
                NDERTURNCHG = CrossMonthTable.Columns.Contains("NDERTURNCHG") ? bllBase.Double(row["NDERTURNCHG"]) : 0,
                NFUTTURNSELL = CrossMonthTable.Columns.Contains("NFUTTURNSELL") ? bllBase.Double(row["NFUTTURNSELL"]) : 0,
                NOPTTURNSELL = CrossMonthTable.Columns.Contains("NOPTTURNSELL") ? bllBase.Double(row["NOPTTURNSELL"]) : 0,
                NSTTTRDCASH = CrossMonthTable.Columns.Contains("NSTTTRDCASH") ? bllBase.Double(row["NSTTTRDCASH"]) : 0,
                NSTTTRDCASHEQORIENT = CrossMonthTable.Columns.Contains("NSTTTRDCASHEQORIENT") ? bllBase.Double(row["NSTTTRDCASHEQORIENT"]) : 0,
                NSTTTRDDER = CrossMonthTable.Columns.Contains("NSTTTRDDER") ? bllBase.Double(row["NSTTTRDDER"]) : 0,
                NDEMCHGPUR = CrossMonthTable.Columns.Contains("NDEMCHGPUR") ? bllBase.Double(row["NDEMCHGPUR"]) : 0,
                NCASHTURNCHG = CrossMonthTable.Columns.Contains("NCASHTURNCHG") ? bllBase.Double(row["NCASHTURNCHG"]) : 0,
                NCASHTURNBUYORSELL = CrossMonthTable.Columns.Contains("NCASHTURNBUYORSELL") ? bllBase.Double(row["NCASHTURNBUYORSELL"]) : 0,
                NOPTTURNSTKPRICE = CrossMonthTable.Columns.Contains("NOPTTURNSTKPRICE") ? bllBase.Double(row["NOPTTURNSTKPRICE"]) : 0,
                NCESSONSTAX = CrossMonthTable.Columns.Contains("NCESSONSTAX") ? bllBase.Double(row["NCESSONSTAX"]) : 0,
                NCASHTURNBUYPOS = CrossMonthTable.Columns.Contains("NCASHTURNBUYPOS") ? bllBase.Double(row["NCASHTURNBUYPOS"]) : 0,
                NDEMCHGSALESPERSCRIP = CrossMonthTable.Columns.Contains("NDEMCHGSALESPERSCRIP") ? bllBase.Double(row["NDEMCHGSALESPERSCRIP"]) : 0,
                NDERTURNPREM = CrossMonthTable.Columns.Contains("NDERTURNPREM") ? bllBase.Double(row["NDERTURNPREM"]) : 0,
                NOPTBUYSTRKPLUSPREM = CrossMonthTable.Columns.Contains("NOPTBUYSTRKPLUSPREM") ? bllBase.Double(row["NOPTBUYSTRKPLUSPREM"]) : 0,
                NOPTSELLSTRKCHG = CrossMonthTable.Columns.Contains("NOPTSELLSTRKCHG") ? bllBase.Double(row["NOPTSELLSTRKCHG"]) : 0,
                NOPTTURNPREMCHG = CrossMonthTable.Columns.Contains("NOPTTURNPREMCHG") ? bllBase.Double(row["NOPTTURNPREMCHG"]) : 0,
                NSTTTRDOPT = CrossMonthTable.Columns.Contains("NSTTTRDOPT") ? bllBase.Double(row["NSTTTRDOPT"]) : 0,
                NOPTBUYTURNSTRKPRICE = CrossMonthTable.Columns.Contains("NOPTBUYTURNSTRKPRICE") ? bllBase.Double(row["NOPTBUYTURNSTRKPRICE"]) : 0,
                NFUTTURNBUYPOS = CrossMonthTable.Columns.Contains("NFUTTURNBUYPOS") ? bllBase.Double(row["NFUTTURNBUYPOS"]) : 0,
                NOPTBUYTURNPREM = CrossMonthTable.Columns.Contains("NOPTBUYTURNPREM") ? bllBase.Double(row["NOPTBUYTURNPREM"]) : 0,
                NOPTSELLTURNPREM = CrossMonthTable.Columns.Contains("NOPTSELLTURNPREM") ? bllBase.Double(row["NOPTSELLTURNPREM"]) : 0,
                NDELFROMCHG = CrossMonthTable.Columns.Contains("NDELFROMCHG") ? bllBase.Double(row["NDELFROMCHG"]) : 0,
                NDELFROMCHG1 = CrossMonthTable.Columns.Contains("NDELFROMCHG1") ? bllBase.Double(row["NDELFROMCHG1"]) : 0,
                NSTTDELCASHCHG = CrossMonthTable.Columns.Contains("NSTTDELCASHCHG") ? bllBase.Double(row["NSTTDELCASHCHG"]) : 0,
                NFLATCHG = CrossMonthTable.Columns.Contains("NFLATCHG") ? bllBase.Double(row["NFLATCHG"]) : 0,
                NSMSCHARGES = CrossMonthTable.Columns.Contains("NSMSCHARGES") ? bllBase.Double(row["NSMSCHARGES"]) : 0,
                NCASHTURN2 = CrossMonthTable.Columns.Contains("NCASHTURN2") ? bllBase.Double(row["NCASHTURN2"]) : 0,
                NDEMATCHGSALES2 = CrossMonthTable.Columns.Contains("NDEMATCHGSALES2") ? bllBase.Double(row["NDEMATCHGSALES2"]) : 0,
                NFUTTURN2 = CrossMonthTable.Columns.Contains("NFUTTURN2") ? bllBase.Double(row["NFUTTURN2"]) : 0,
                NOPTTURNPREM2 = CrossMonthTable.Columns.Contains("NOPTTURNPREM2") ? bllBase.Double(row["NOPTTURNPREM2"]) : 0,
                NOPTTURNPREM21 = CrossMonthTable.Columns.Contains("NOPTTURNPREM21") ? bllBase.Double(row["NOPTTURNPREM21"]) : 0,
                NDERTURNPREM2 = CrossMonthTable.Columns.Contains("NDERTURNPREM2") ? bllBase.Double(row["NDERTURNPREM2"]) : 0,
                NDERTURNSTKPLUSPREM2 = CrossMonthTable.Columns.Contains("NDERTURNSTKPLUSPREM2") ? bllBase.Double(row["NDERTURNSTKPLUSPREM2"]) : 0,
                NCASHTURNACTIVE = CrossMonthTable.Columns.Contains("NCASHTURNACTIVE") ? bllBase.Double(row["NCASHTURNACTIVE"]) : 0,
                NCASHTURNPASSIVE = CrossMonthTable.Columns.Contains("NCASHTURNPASSIVE") ? bllBase.Double(row["NCASHTURNPASSIVE"]) : 0,
                NVATCHARGES = CrossMonthTable.Columns.Contains("NVATCHARGES") ? bllBase.Double(row["NVATCHARGES"]) : 0,
                NCERTCHARGES = CrossMonthTable.Columns.Contains("NCERTCHARGES") ? bllBase.Double(row["NCERTCHARGES"]) : 0,
                NCNFCHARGES = CrossMonthTable.Columns.Contains("NCNFCHARGES") ? bllBase.Double(row["NCNFCHARGES"]) : 0,
                NORDERCHARGES = CrossMonthTable.Columns.Contains("NORDERCHARGES") ? bllBase.Double(row["NORDERCHARGES"]) : 0,
                NINCLSERV = CrossMonthTable.Columns.Contains("NINCLSERV") ? bllBase.Double(row["NINCLSERV"]) : 0,
                NINCLTURN = CrossMonthTable.Columns.Contains("NINCLTURN") ? bllBase.Double(row["NINCLTURN"]) : 0,
                NINCLSTAMP = CrossMonthTable.Columns.Contains("NINCLSTAMP") ? bllBase.Double(row["NINCLSTAMP"]) : 0,
                NINCLSTT = CrossMonthTable.Columns.Contains("NINCLSTT") ? bllBase.Double(row["NINCLSTT"]) : 0,
                NINCLOTHERS = CrossMonthTable.Columns.Contains("NINCLOTHERS") ? bllBase.Double(row["NINCLOTHERS"]) : 0,
                NCASHTURN3 = CrossMonthTable.Columns.Contains("NCASHTURN3") ? bllBase.Double(row["NCASHTURN3"]) : 0,
                NCASHTURNCHG1 = CrossMonthTable.Columns.Contains("NCASHTURNCHG1") ? bllBase.Double(row["NCASHTURNCHG1"]) : 0,
                NDELFROMCHG2 = CrossMonthTable.Columns.Contains("NDELFROMCHG2") ? bllBase.Double(row["NDELFROMCHG2"]) : 0,
                NDELFROMCHG3 = CrossMonthTable.Columns.Contains("NDELFROMCHG3") ? bllBase.Double(row["NDELFROMCHG3"]) : 0,
                NDELIVTOCHARGES2 = CrossMonthTable.Columns.Contains("NDELIVTOCHARGES2") ? bllBase.Double(row["NDELIVTOCHARGES2"]) : 0,
                NDELIVTOCHARGES3 = CrossMonthTable.Columns.Contains("NDELIVTOCHARGES3") ? bllBase.Double(row["NDELIVTOCHARGES3"]) : 0,
                NFUTTURN3 = CrossMonthTable.Columns.Contains("NFUTTURN3") ? bllBase.Double(row["NFUTTURN3"]) : 0,
                NOPTTURNPREM3 = CrossMonthTable.Columns.Contains("NOPTTURNPREM3") ? bllBase.Double(row["NOPTTURNPREM3"]) : 0,
                NOPTTURNPREM4 = CrossMonthTable.Columns.Contains("NOPTTURNPREM4") ? bllBase.Double(row["NOPTTURNPREM4"]) : 0,
                NAGRIFUTURESTURNCHARGES = CrossMonthTable.Columns.Contains("NAGRIFUTURESTURNCHARGES") ? bllBase.Double(row["NAGRIFUTURESTURNCHARGES"]) : 0,
                NNONAGRIFUTURESTURNCHARGES = CrossMonthTable.Columns.Contains("NNONAGRIFUTURESTURNCHARGES") ? bllBase.Double(row["NNONAGRIFUTURESTURNCHARGES"]) : 0,
                NTOTALCHARGES = CrossMonthTable.Columns.Contains("NTOTALCHARGES") ? bllBase.Double(row["NTOTALCHARGES"]) : 0,
                NRMSCHARGES = CrossMonthTable.Columns.Contains("NRMSCHARGES") ? bllBase.Double(row["NRMSCHARGES"]) : 0,
                CBRANCHNAME = CrossMonthTable.Columns.Contains("CBRANCHNAME") ? bllBase.String(row["CBRANCHNAME"], true) ?? "" : "",
                CROCODE = CrossMonthTable.Columns.Contains("CROCODE") ? bllBase.String(row["CROCODE"], true) ?? "" : "",
                CZOCODE = CrossMonthTable.Columns.Contains("CZOCODE") ? bllBase.String(row["CZOCODE"], true) ?? "" : "",
                CRONAME = CrossMonthTable.Columns.Contains("CRONAME") ? bllBase.String(row["CRONAME"], true) ?? "" : "",
                CZONAME = CrossMonthTable.Columns.Contains("CZONAME") ? bllBase.String(row["CZONAME"], true) ?? "" : "",
                NKKCESSONSTAX = CrossMonthTable.Columns.Contains("NKKCESSONSTAX") ? bllBase.Double(row["NKKCESSONSTAX"]) : 0,
                NPROCESSFEE = CrossMonthTable.Columns.Contains("NPROCESSFEE") ? bllBase.Double(row["NPROCESSFEE"]) : 0,
                CFAMILYNAME = CrossMonthTable.Columns.Contains("CFAMILYNAME") ? bllBase.String(row["CFAMILYNAME"], true) ?? "" : "",
                CSUBFAMILYNAME = CrossMonthTable.Columns.Contains("CSUBFAMILYNAME") ? bllBase.String(row["CSUBFAMILYNAME"], true) ?? "" : "",
                CDEALERNAME = CrossMonthTable.Columns.Contains("CDEALERNAME") ? bllBase.String(row["CDEALERNAME"], true) ?? "" : "",
                CTEAMLEADERNAME = CrossMonthTable.Columns.Contains("CTEAMLEADERNAME") ? bllBase.String(row["CTEAMLEADERNAME"], true) ?? "" : "",
                CINTRODUCERNAME = CrossMonthTable.Columns.Contains("CINTRODUCERNAME") ? bllBase.String(row["CINTRODUCERNAME"], true) ?? "" : "",
                CRELATIONSHIPNAME = CrossMonthTable.Columns.Contains("CRELATIONSHIPNAME") ? bllBase.String(row["CRELATIONSHIPNAME"], true) ?? "" : "",
                Cfamilyname = CrossMonthTable.Columns.Contains("CFAMILYNAME") ? bllBase.String(row["CFAMILYNAME"], true) ?? "" : "",
                Csubfamilyname = CrossMonthTable.Columns.Contains("CSUBFAMILYNAME") ? bllBase.String(row["CSUBFAMILYNAME"], true) ?? "" : "",
                Cteamleadername = CrossMonthTable.Columns.Contains("CTEAMLEADERNAME") ? bllBase.String(row["CTEAMLEADERNAME"], true) ?? "" : "",
                Cintroducername = CrossMonthTable.Columns.Contains("CINTRODUCERNAME") ? bllBase.String(row["CINTRODUCERNAME"], true) ?? "" : "",
                Crelationshipname = CrossMonthTable.Columns.Contains("CRELATIONSHIPNAME") ? bllBase.String(row["CRELATIONSHIPNAME"], true) ?? "" : "",
                Cdealername = CrossMonthTable.Columns.Contains("CDEALERNAME") ? bllBase.String(row["CDEALERNAME"], true) ?? "" : "",
                Cnationalheadcode = CrossMonthTable.Columns.Contains("CNATIONALHEADCODE") ? bllBase.String(row["CNATIONALHEADCODE"], true) : "",
                Cnationalheadname = CrossMonthTable.Columns.Contains("CNATIONALHEADNAME") ? bllBase.String(row["CNATIONALHEADNAME"], true) : "",
                Cregionalheadcode = CrossMonthTable.Columns.Contains("CREGIONALHEADCODE") ? bllBase.String(row["CREGIONALHEADCODE"], true) : "",
                Cregionalheadname = CrossMonthTable.Columns.Contains("CREGIONALHEADNAME") ? bllBase.String(row["CREGIONALHEADNAME"], true) : "",
                Cregionalmanagercode = CrossMonthTable.Columns.Contains("CREGIONALMANAGERCODE") ? bllBase.String(row["CREGIONALMANAGERCODE"], true) : "",
                Cregionalmanagername = CrossMonthTable.Columns.Contains("CREGIONALMANAGERNAME") ? bllBase.String(row["CREGIONALMANAGERNAME"], true) : "",
                Careamanagercode = CrossMonthTable.Columns.Contains("CAREAMANAGERCODE") ? bllBase.String(row["CAREAMANAGERCODE"], true) : "",
                Careamanagername = CrossMonthTable.Columns.Contains("CAREAMANAGERNAME") ? bllBase.String(row["CAREAMANAGERNAME"], true) : "",
                Cbranchmanagercode = CrossMonthTable.Columns.Contains("CBRANCHMANAGERCODE") ? bllBase.String(row["CBRANCHMANAGERCODE"], true) : "",
                Cbranchmanagername = CrossMonthTable.Columns.Contains("CBRANCHMANAGERNAME") ? bllBase.String(row["CBRANCHMANAGERNAME"], true) : "",
                Cclusterheadcode = CrossMonthTable.Columns.Contains("CCLUSTERHEADCODE") ? bllBase.String(row["CCLUSTERHEADCODE"], true) : "",
                Cclusterheadname = CrossMonthTable.Columns.Contains("CCLUSTERHEADNAME") ? bllBase.String(row["CCLUSTERHEADNAME"], true) : "",
                Cteammanagercode = CrossMonthTable.Columns.Contains("CTEAMMANAGERCODE") ? bllBase.String(row["CTEAMMANAGERCODE"], true) : "",
                Cteammanagername = CrossMonthTable.Columns.Contains("CTEAMMANAGERNAME") ? bllBase.String(row["CTEAMMANAGERNAME"], true) : "",
                NTRDTURNCHG = CrossMonthTable.Columns.Contains("NTRDTURNCHG") ? bllBase.Double(row["NTRDTURNCHG"]) : 0,
                NCLRTURNCHG = CrossMonthTable.Columns.Contains("NCLRTURNCHG") ? bllBase.Double(row["NCLRTURNCHG"]) : 0,
                NINCLCESS = CrossMonthTable.Columns.Contains("NINCLCESS") ? bllBase.Double(row["NINCLCESS"]) : 0,
                NINCLKKCESS = CrossMonthTable.Columns.Contains("NINCLKKCESS") ? bllBase.Double(row["NINCLKKCESS"]) : 0,
                NCGST = CrossMonthTable.Columns.Contains("NCGST") ? bllBase.Double(row["NCGST"]) : 0,
                NSGST = CrossMonthTable.Columns.Contains("NSGST") ? bllBase.Double(row["NSGST"]) : 0,
                NIGST = CrossMonthTable.Columns.Contains("NIGST") ? bllBase.Double(row["NIGST"]) : 0,
                NUGST = CrossMonthTable.Columns.Contains("NUGST") ? bllBase.Double(row["NUGST"]) : 0,
                NINCLCGST = CrossMonthTable.Columns.Contains("NINCLCGST") ? bllBase.Double(row["NINCLCGST"]) : 0,
                NINCLSGST = CrossMonthTable.Columns.Contains("NINCLSGST") ? bllBase.Double(row["NINCLSGST"]) : 0,
                NINCLIGST = CrossMonthTable.Columns.Contains("NINCLIGST") ? bllBase.Double(row["NINCLIGST"]) : 0,
                NINCLUGST = CrossMonthTable.Columns.Contains("NINCLUGST") ? bllBase.Double(row["NINCLUGST"]) : 0,
                NCGSTONTAX = CrossMonthTable.Columns.Contains("NCGSTONTAX") ? bllBase.Double(row["NCGSTONTAX"]) : 0,
                NSGSTONTAX = CrossMonthTable.Columns.Contains("NSGSTONTAX") ? bllBase.Double(row["NSGSTONTAX"]) : 0,
                NIGSTONTAX = CrossMonthTable.Columns.Contains("NIGSTONTAX") ? bllBase.Double(row["NIGSTONTAX"]) : 0,
                NUGSTONTAX = CrossMonthTable.Columns.Contains("NUGSTONTAX") ? bllBase.Double(row["NUGSTONTAX"]) : 0,
                nExcludestt = CrossMonthTable.Columns.Contains("nExcludestt") ? bllBase.Int64(row["nExcludestt"]) : 0,
                nEtfscrip = CrossMonthTable.Columns.Contains("nEtfscrip") ? bllBase.Int64(row["nEtfscrip"]) : 0,
                nWarrantscrip = CrossMonthTable.Columns.Contains("nWarrantscrip") ? bllBase.Int64(row["nWarrantscrip"]) : 0,
                nRightsScrip = CrossMonthTable.Columns.Contains("nRightsScrip") ? bllBase.Int64(row["nRightsScrip"]) : 0,
                nGiltscrip = CrossMonthTable.Columns.Contains("nGiltscrip") ? bllBase.Int64(row["nGiltscrip"]) : 0,
                nExclude = CrossMonthTable.Columns.Contains("nExclude") ? bllBase.Int64(row["nExclude"]) : 0,
                nBondstampscrip = CrossMonthTable.Columns.Contains("nBondstampscrip") ? bllBase.Int64(row["nBondstampscrip"]) : 0,
                cBSECode = CrossMonthTable.Columns.Contains("cBSECode") ? bllBase.String(row["cBSECode"], true) : "",
                CNSESeries = CrossMonthTable.Columns.Contains("CNSESeries") ? bllBase.String(row["CNSESeries"], true) : "",
                CNSESymbol = CrossMonthTable.Columns.Contains("CNSESymbol") ? bllBase.String(row["CNSESymbol"], true) : "",
                cIsincode = BLLConverter.GetString(row, "cIsincode"),


            }).First();

            // Select is deferred, so First projects just the first row and never builds objects
            // for the rest; a table with five rows yields the values of row zero, and the other
            // four are neither read nor merged. With zero rows First throws
            // InvalidOperationException, so reaching this return means an object was built. The
            // object is a new instance created by this call and shared with nothing else here, so
            // a caller may change its fields without affecting later calls.
            return objgetExtraLevies;
        }
    }
}
