/*
 * Queries turnover rows through the data layer and maps each one to a getTurnOver report entry.
 * GetTurnOverData forwards all seven arguments to dalGetTurnOver, appends dalBase.executeDuration
 * to timerData, then converts the returned table row by row with ConvertAll. Identifier, name and
 * hierarchy columns are read only when the returned table has them. The gross, net, brokerage,
 * refund and per-segment figures are read without a check, so one missing column fails the whole
 * conversion. This mapper reads OOWNCODE from cLongname, while the branch-segment mapper reads it
 * from cBranchstate.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using DAL;
using Model;
using System.Linq;
using System.Text;


namespace BLL
{

    public partial class BLLGetTurnOver : BllDisposable
    {
        /// <summary>
        /// Passes null to the base disposable; this class has no resource of its own to hand over.
        /// </summary>
        public BLLGetTurnOver(): base(null)
        {


        }
        /// <summary>
        /// Passes the filter, script values, user, sort order, condition, include and outstanding
        /// arguments through unchanged to the data layer and maps each returned row to one
        /// getTurnOver, in row order. Returns null when the data layer gives no table.
        /// </summary>
        public List<getTurnOver> GetTurnOverData(string cwhere, DataTable cscriptvalues, string userid, string sortorder, string ccondition, string cinclude, string coutstanding)
        {
            // Only the table returned on the next line reaches the mapper, so the columns the
            // lambda probes are those of the result set. The lambda captures dt, so dt must not be
            // reassigned between the query and the ConvertAll call.
            DataTable dt = new DataTable();
            // The empty table built above is discarded; dt is whatever the data layer returns,
            // which may be null and then yields a null list rather than an empty one.
            dt = dalGetTurnOver.GetTurnOverData(cwhere, cscriptvalues, userid, sortorder, ccondition, cinclude, coutstanding);
            // Logs the data layer's recorded duration into the shared timing log before mapping,
            // so the figure covers only the query, not the row conversion.
            timerData.Append("GetTurnOver:Calldal Completed, Executionduration=" + dalBase.executeDuration + Environment.NewLine);
            // Guarded text fields become "" when the column is absent or when the helper returns
            // null. The hierarchy code and name fields (nhcode through tmname) have no ??
            // fallback, so they carry whatever bllBase.String returns for a present column. The
            // six buy and sell brokerage fields are read as Int64 and default to 0.
            // DataColumnCollection.Contains and the DataRow indexer both fall back to a
            // case-insensitive match, so probing CBRANCHNAME and then reading cBranchname reach
            // the same column. For example, a table without cFamilyName gives CFAMILYNAME "" on
            // every row.
            return dt == null ? null : dt.ConvertAll<getTurnOver>(r => new getTurnOver
            {
                cIsincode = BLLConverter.GetString(r, "cIsincode"),
                cBsecode = BLLConverter.GetString(r, "cBsecode"),
                NseSymbol = BLLConverter.GetString(r, "nseSymbol"),
                cNseseries = BLLConverter.GetString(r, "nseS"),
                OOWNCODE = dt.Columns.Contains("cLongname") ? bllBase.StringWithoutTrim(r["cLongname"], true) ?? "" : "",
                CLIENTNAME = dt.Columns.Contains("CLIENTNAME") ? bllBase.String(r["CLIENTNAME"], true) ?? "" : "",
                CFAMILYCODE = dt.Columns.Contains("cFamilyCode") ? bllBase.String(r["cFamilyCode"], true) ?? "" : "",
                CROCODE = dt.Columns.Contains("cROCode") ? bllBase.String(r["cROCode"], true) ?? "" : "",
                CZOCODE = dt.Columns.Contains("cZOCode") ? bllBase.String(r["cZOCode"], true) ?? "" : "",
                CRONAME = dt.Columns.Contains("cRONAME") ? bllBase.String(r["cRONAME"], true) ?? "" : "",
                CZONAME = dt.Columns.Contains("cZONAME") ? bllBase.String(r["cZONAME"], true) ?? "" : "",
                CBRANCHNAME = dt.Columns.Contains("CBRANCHNAME") ? bllBase.String(r["cBranchname"], true) ?? "" : "",
                CEXCHLEVEL = dt.Columns.Contains("cExchlevel") ? bllBase.String(r["cExchlevel"], true) ?? "" : "",
                CBRANCHCODE = dt.Columns.Contains("CBRANCHCODE") ? bllBase.String(r["cBranchCode"], true) ?? "" : "",
                CSUBGROUPCODE = dt.Columns.Contains("cSubGroupCode") ? bllBase.String(r["cSubGroupCode"], true) ?? "" : "",
                CTERMINALCODE = dt.Columns.Contains("cTerminalCode") ? bllBase.String(r["cTerminalCode"], true) ?? "" : "",
                CSUBFAMILY = dt.Columns.Contains("cSubFamily") ? bllBase.String(r["cSubFamily"], true) ?? "" : "",
                CDEALERCODE = dt.Columns.Contains("cDealerCode") ? bllBase.String(r["cDealerCode"], true) ?? "" : "",
                CTEAMLEADERCODE = dt.Columns.Contains("cTeamleaderCode") ? bllBase.String(r["cTeamleaderCode"], true) ?? "" : "",
                CINTRODUCERCODE = dt.Columns.Contains("cYourIntroducerUCode") ? bllBase.String(r["cYourIntroducerUCode"], true) ?? "" : "",
                CRELATIONSHIPCODE = dt.Columns.Contains("cRelationshipCode") ? bllBase.String(r["cRelationshipCode"], true) ?? "" : "",
                CUCCCLIENTCATEGORY = dt.Columns.Contains("UCCClientCategory") ? bllBase.String(r["UCCClientCategory"], true) ?? "" : "",
                CCLIENTCATEGORY = dt.Columns.Contains("cClientCategory") ? bllBase.String(r["cClientCategory"], true) ?? "" : "",
                CSTATE = dt.Columns.Contains("cState") ? bllBase.String(r["cState"], true) ?? "" : "",
                GROSSPURCH = bllBase.Double(r["grosspurch"]),
                GROSSSALES = bllBase.Double(r["grosssales"]),
                TOTALVOL = bllBase.Double(r["totalvol"]),
                NETPSVALUE = bllBase.Double(r["netpsvalue"]),
                BROKERAGE = bllBase.Double(r["brokerage"]),
                VOLPER = bllBase.Double(r["volPer"]),
                NETBROKERAGE = bllBase.Double(r["netbrokerage"]),
                NETVOLPER = bllBase.Double(r["netvolPer"]),
                NTURNPIE = bllBase.Double(r["NTurnPie"]),
                NGROSSBRKPIE = bllBase.Double(r["NGrossBrkPie"]),
                NNETBRKPIE = bllBase.Double(r["NNetBrkPie"]),
                NINCLBROK = bllBase.Double(r["nInclBrok"]),
                NREFUND = bllBase.Double(r["nrefund"]),
                NCASHBROKERAGE = bllBase.Double(r["nCashBrokerage"]),
                NCASHGROSSPURCH = bllBase.Double(r["nCashGrossPurch"]),
                NCASHGROSSSALES = bllBase.Double(r["nCashGrossSales"]),
                NCASHNETPSVALUE = bllBase.Double(r["nCashNetPsValue"]),
                NCASHTOTALVOL = bllBase.Double(r["nCashTotalVol"]),
                NFOBROKERAGE = bllBase.Double(r["nFOBrokerage"]),
                NFOGROSSPURCH = bllBase.Double(r["nFOGrossPurch"]),
                NFOGROSSSALES = bllBase.Double(r["nFOGrossSales"]),
                NFONETPSVALUE = bllBase.Double(r["nFONetPsValue"]),
                NFOTOTALVOL = bllBase.Double(r["nFOTotalVol"]),
                NCURGROSSPURCH = bllBase.Double(r["nCurGrossPurch"]),
                NDERGROSSPURCH = bllBase.Double(r["nDERGrossPurch"]),
                NCURGROSSSALES = bllBase.Double(r["nCurGrossSales"]),
                NDERGROSSSALES = bllBase.Double(r["nDERGrossSales"]),
                NCURTOTALVOL = bllBase.Double(r["nCurTotalVol"]),
                NDERTOTALVOL = bllBase.Double(r["nDERTotalVol"]),
                NCURNETPSVALUE = bllBase.Double(r["nCurNetPsValue"]),
                NDERNETPSVALUE = bllBase.Double(r["nDERNetPsValue"]),
                NCURRBROKERAGE = bllBase.Double(r["nCurrBrokerage"]),
                NDERBROKERAGE = bllBase.Double(r["nDERBrokerage"]),
                CFAMILYNAME = dt.Columns.Contains("cFamilyName") ? bllBase.String(r["cFamilyName"], true) ?? "" : "",
                NOTHERINCOME = dt.Columns.Contains("NOtherIncome") ? bllBase.Double(r["NOtherIncome"]) : 0,
                CSUBFAMILYNAME = dt.Columns.Contains("cSubFamilyName") ? bllBase.String(r["cSubFamilyName"], true) ?? "" : "",
                CTEAMLEADERNAME = dt.Columns.Contains("cTeamleaderName") ? bllBase.String(r["cTeamleaderName"], true) ?? "" : "",
                CINTRODUCERNAME = dt.Columns.Contains("cYourIntroducerUName") ? bllBase.String(r["cYourIntroducerUName"], true) ?? "" : "",
                CRELATIONSHIPNAME = dt.Columns.Contains("cRelationshipname") ? bllBase.String(r["cRelationshipname"], true) ?? "" : "",
                CDEALERNAME = dt.Columns.Contains("cDealername") ? bllBase.String(r["cDealername"], true) ?? "" : "",
                Cnationalheadcode = dt.Columns.Contains("nhcode") ? bllBase.String(r["nhcode"], true) : "",
                Cnationalheadname = dt.Columns.Contains("nhname") ? bllBase.String(r["nhname"], true) : "",
                Cregionalheadcode = dt.Columns.Contains("rhcode") ? bllBase.String(r["rhcode"], true) : "",
                Cregionalheadname = dt.Columns.Contains("rhname") ? bllBase.String(r["rhname"], true) : "",
                Cregionalmanagercode = dt.Columns.Contains("rmcode") ? bllBase.String(r["rmcode"], true) : "",
                Cregionalmanagername = dt.Columns.Contains("rmname") ? bllBase.String(r["rmname"], true) : "",
                Careamanagercode = dt.Columns.Contains("amcode") ? bllBase.String(r["amcode"], true) : "",
                Careamanagername = dt.Columns.Contains("amname") ? bllBase.String(r["amname"], true) : "",
                Cbranchmanagercode = dt.Columns.Contains("bmcode") ? bllBase.String(r["bmcode"], true) : "",
                Cbranchmanagername = dt.Columns.Contains("bmname") ? bllBase.String(r["bmname"], true) : "",
                Cclusterheadcode = dt.Columns.Contains("chcode") ? bllBase.String(r["chcode"], true) : "",
                Cclusterheadname = dt.Columns.Contains("chname") ? bllBase.String(r["chname"], true) : "",
                Cteammanagercode = dt.Columns.Contains("tmcode") ? bllBase.String(r["tmcode"], true) : "",
                Cteammanagername = dt.Columns.Contains("tmname") ? bllBase.String(r["tmname"], true) : "",
                nCashbuybrokerage = dt.Columns.Contains("Cashbuybrokerage") ? bllBase.Int64(r["Cashbuybrokerage"]) : 0,
                nCashSellbrokerage = dt.Columns.Contains("Cashsellbrokerage") ? bllBase.Int64(r["Cashsellbrokerage"]) : 0,
                nFobuybrokerage = dt.Columns.Contains("Fobuybrokerage") ? bllBase.Int64(r["Fobuybrokerage"]) : 0,
                nFoSellbrokerage = dt.Columns.Contains("Fosellbrokerage") ? bllBase.Int64(r["Fosellbrokerage"]) : 0,
                nTotalbuybrokerage = dt.Columns.Contains("Totalbuybrokerage") ? bllBase.Int64(r["Totalbuybrokerage"]) : 0,
                nTotalsellbrokerage = dt.Columns.Contains("Totalsellbrokerage") ? bllBase.Int64(r["Totalsellbrokerage"]) : 0
            });
        }
    }
}
