/*
 * Turns rows from the mutual fund data layer into model lists for dealer verification and for
 * register-of-securities brokerage reports. Each method calls one MutualfundDal query, checks the
 * returned DataSet or DataTable for null (and the DataSet for at least one table), then projects
 * every row into a new model object and returns the list. A null or table-less result gives an
 * empty list rather than null, except in the LiquiZero query, which fills and returns the cached
 * list field CACHE_REGOFSECCLIQUIZERO. Apart from that cache no method keeps state between calls,
 * so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using DAL;
using static BLL.bllBase;
namespace BLL
{
    public partial class bllmutualfundSM : BllDisposable
    {
        /// <summary>
        /// Builds one dealerpsw per row of the first table; for most attributes the row carries the
        /// client's own value, the Ucc value and a "Matched" column, and all three are copied as
        /// strings without being compared here, so the match outcome comes entirely from the query.
        /// </summary>
        public List<Model.dealerpsw> GetDealerMarkedPsw()
        {
            // The list starts empty, so a null DataSet or one with no tables returns zero items
            // instead of null.
            var list = new List<Model.dealerpsw>();
            var ds = MutualfundDal.GetDealerMarkedPsw();
            // Only the first table is read and any further tables are ignored. Each column is
            // fetched through the DataRow string indexer, which throws if the query stops
            // returning a column of that exact name, so one renamed column fails the whole call
            // rather than leaving one field blank.
            if (ds != null && ds.Tables.Count > 0)
                list = ds.Tables[0].AsEnumerable().Select(r => new Model.dealerpsw
                {
                    clientcode = String(r["CLIENTCODE"], true), Csegment = String(r["Csegment"], true), cName = String(r["cName"], true),
                    cUCCPanno = String(r["cUCCPanno"], true), cPannumber = String(r["cPannumber"], true), cPanMatched = String(r["cPanMatched"], true),
                    Ucccategory = String(r["Ucccategory"], true), CUccAddress = String(r["CUccAddress"], true), cAddress = String(r["cAddress"], true),
                    cAddressmatched = String(r["cAddressmatched"], true), nPincode = String(r["nPincode"], true), nUccPincode = String(r["nUccPincode"], true),
                    nPincodeMatched = String(r["nPincodeMatched"], true), CMobile = String(r["CMobile"], true), CUccMobile = String(r["CUccMobile"], true),
                    CMobileMatched = String(r["CMobileMatched"], true),
                    cEmail = String(r["cEmail"], true), cUccEmail = String(r["cUccEmail"], true), cEmailMatched = String(r["cEmailMatched"], true),
                    nGrossRange = String(r["nGrossRange"], true), nUccGrossRange = String(r["nUccGrossRange"], true),
                    nGrossRangeMatched = String(r["nGrossRangeMatched"], true), cClientStatus = String(r["cClientStatus"], true),
                    cUccClientStatus = String(r["cUccClientStatus"], true), cClientStatusMatched = String(r["cClientStatusMatched"], true),
                    nTelIsd = String(r["nTelIsd"], true), nUccTelIsd = String(r["nUccTelIsd"], true), nTelIsdMatched = String(r["nTelIsdMatched"], true),
                    cTelStd = String(r["cTelStd"], true), cUccTelStd = String(r["cUccTelStd"], true), cTelStdMatched = String(r["cTelStdMatched"], true),
                    cTelNo = String(r["cTelNo"], true), cUccTelNo = String(r["cUccTelNo"], true), cTelNoMatched = String(r["cTelNoMatched"], true),
                    nOffcIsd = String(r["nOffcIsd"], true), nUccOffcIsd = String(r["nUccOffcIsd"], true), nOffcIsdMatched = String(r["nOffcIsdMatched"], true),
                    cOffcStd = String(r["cOffcStd"], true), cUccOffcStd = String(r["cUccOffcStd"], true), cOffcStdMatched = String(r["cOffcStdMatched"], true),
                    cTelOfc = String(r["cTelOfc"], true), cUccTelOfc = String(r["cUccTelOfc"], true), cTelOfcMatched = String(r["cTelOfcMatched"], true),
                    dCreateDate = String(r["dCreateDate"], true), dUccCreateDate = String(r["dUccCreateDate"], true),
                    dCreateDateMatched = String(r["dCreateDateMatched"], true), cCpCode = String(r["cCpCode"], true),
                    cCpUccCode = String(r["cCpUccCode"], true), cCpCodeMatched = String(r["cCpCodeMatched"], true), cCpName = String(r["cCpName"], true),
                    cCpUccName = String(r["cCpUccName"], true), cCpNameMatched = String(r["cCpNameMatched"], true), cCpPan = String(r["cCpPan"], true),
                    cCpUccPan = String(r["cCpUccPan"], true), cCpPanMatched = String(r["cCpPanMatched"], true), cCpEmail = String(r["cCpEmail"], true),
                    cCpUccEmail = String(r["cCpUccEmail"], true), cCpEmailMatched = String(r["cCpEmailMatched"], true),
                    cCpisdcode = String(r["cCpisdcode"], true), cCpUccisdcode = String(r["cCpUccisdcode"], true),
                    cCpisdcodeMatched = String(r["cCpisdcodeMatched"], true), cCpStdcode = String(r["cCpStdcode"], true),
                    cCpUccStdcode = String(r["cCpUccStdcode"], true), cCpStdcodeMatched = String(r["cCpStdcodeMatched"], true),
                    cCpMobile = String(r["cCpMobile"], true), cCpUccMobile = String(r["cCpUccMobile"], true),
                    cCpMobileMatched = String(r["cCpMobileMatched"], true), cCpTel1 = String(r["cCpTel1"], true),
                    cCpUccTel1 = String(r["cCpUccTel1"], true), cCpTel1Matched = String(r["cCpTel1Matched"], true), cCpAddress = String(r["cCpAddress"], true),
                    cCpUccAddress = String(r["cCpUccAddress"], true), cCpAddressMatched = String(r["cCpAddressMatched"], true),
                    cCpCity = String(r["cCpCity"], true), cCpUccCity = String(r["cCpUccCity"], true), cCpCityMatched = String(r["cCpCityMatched"], true),
                    cCpSate = String(r["cCpSate"], true), cCpUccSate = String(r["cCpUccSate"], true), cCpSateMatched = String(r["cCpSateMatched"], true),
                    cCpCountry = String(r["cCpCountry"], true), cCpUccCountry = String(r["cCpUccCountry"], true),
                    cCpCountryMatched = String(r["cCpCountryMatched"], true), cCpStateother = String(r["cCpStateother"], true),
                    cCpUccStateother = String(r["cCpUccStateother"], true), cCpStateotherMatched = String(r["cCpStateotherMatched"], true),
                    cComment = String(r["cComment"], true),
                }).ToList();
            return list;
        }

        /// <summary>
        /// Maps transfer-charge rows for the range tdDate to ttDate; both dates go to the data
        /// layer unchanged, so whether the bounds are inclusive is decided there.
        /// </summary>
        public List<Model.regofsec> GetTransferChargeReport(DateTime tdDate, DateTime ttDate)
        {
            var list = new List<Model.regofsec>();
            // This query returns a single DataTable rather than a DataSet, so only a null check is
            // needed; a null table gives an empty list.
            DataTable dt = MutualfundDal.GetTransferChargeReport(tdDate, ttDate);
            if (dt != null)
            {
                var dr = dt.AsEnumerable();
                // Fields are read through BLLConverter by column name instead of the row indexer
                // plus a bllBase helper, and only these eight columns are filled; every other
                // regofsec property keeps its default value.
                list = dr.Select(m => new Model.regofsec
                {
                    DTRADEDATE = BLLConverter.GetDateTime(m, "DTRADEDATE"),
                    CCLIENTNAME = BLLConverter.GetString(m, "CCLIENTNAME"),
                    CCLIENTCODE = BLLConverter.GetString(m, "CCLIENTCODE"),
                    CBRANCHCODE = BLLConverter.GetString(m, "CBRANCHCODE"),
                    CINTERNALCODE = BLLConverter.GetString(m, "CINTERNALCODE"),
                    CFAMILY = BLLConverter.GetString(m, "CFAMILY"),
                    CSUBCODE = BLLConverter.GetString(m, "CSUBCODE"),
                    CGROUPCODE = BLLConverter.GetString(m, "CGROUPCODE"),
                }).ToList();
            }
            return list;
        }

        /// <summary>
        /// Returns the LiquiZero register rows, going to the data layer only while the cache holds
        /// no rows.
        /// </summary>
        public List<Model.regofsec> GetRegOfSecLiquiZero()
        {
            // The query runs only while the cache is empty. A query that yields no rows leaves
            // Count at 0, so the next call queries again; once at least one row is cached, later
            // calls return it without reaching the data layer, and this method only assigns the
            // cache, never clears it.
            if (CACHE_REGOFSECCLIQUIZERO.Count < 1)
            {
                var reconlist = MutualfundDal.GetRegOfSecLiquiZero();
                // If the data layer returns null or no tables, the cache is left as it was and
                // that same list is returned.
                if (reconlist != null && reconlist.Tables.Count > 0)
                {
                    // Only four properties are set per row: CTERMCODE, CCLIENTNAME, CBRANCHCODE
                    // and NOPBROKERAGE, so callers needing other regofsec fields must use another
                    // method.
                    CACHE_REGOFSECCLIQUIZERO = reconlist.Tables[0].AsEnumerable().Select(r => new Model.regofsec
                    {
                        CTERMCODE = String(r["CTERMCODE"], true),
                        CCLIENTNAME = String(r["CCLIENTNAME"], true),
                        CBRANCHCODE = String(r["CBRANCHCODE"], true),
                        NOPBROKERAGE = Double(r["NOPBROKERAGE"])
                    }).ToList();
                }
            }
            // The cached list itself is returned, not a copy, so a caller that adds or removes
            // items changes what every later call returns.
            return CACHE_REGOFSECCLIQUIZERO;
        }

        /// <summary>
        /// Maps brokerage-utilisation rows for the utilised date range; dachtype is only forwarded
        /// to the data layer, which decides how it filters the rows.
        /// </summary>
        public List<Model.regofsec> GetRegOfSecBrokerageUtilisedReport(DateTime UtilisedFromDate, DateTime UtilisedToDate, int dachtype)
        {
            var list = new List<Model.regofsec>();
            DataTable dt = MutualfundDal.GetRegOfSecBrokerageUtilisedReport(UtilisedFromDate, UtilisedToDate, dachtype);
            // A null table gives an empty list.
            if (dt != null)
            {
                var dr = dt.AsEnumerable();
                // The first block of fields goes through the bllBase helpers on the row indexer,
                // while the later totals, GST splits and NREVINVOICENUMBER go through BLLConverter
                // by column name; NREVINVOICENUMBER is the only value read as a 64-bit integer.
                list = dr.Select(m => new Model.regofsec
                {
                    DTRADEDATE = DateTime(m["DTRADEDATE"]),
                    TRANSFERDATE = DateTime(m["TRANSFERDATE"]),
                    CTERMCODE = String(m["CTERMCODE"], true),
                    CCLIENTCODE = String(m["CCLIENTCODE"], true),
                    CCLIENTNAME = String(m["CCLIENTNAME"], true),
                    DEXPDATE = DateTime(m["DEXPDATE"]),
                    CBRANCHCODE = String(m["CBRANCHCODE"], true),
                    CINTERNALCODE = String(m["CINTERNALCODE"], true),
                    CFAMILY = String(m["CFAMILY"], true),
                    CSUBCODE = String(m["CSUBCODE"], true),
                    CGROUPCODE = String(m["CGROUPCODE"], true),
                    CSUBFAMILY = String(m["CSUBFAMILY"], true),
                    NOPBROKERAGE = Double(m["NOPBROKERAGE"]),
                    NCURBROKERAGE = Double(m["NCURBROKERAGE"]),
                    NOPBRKGREFUNDB = Double(m["NOPBRKGREFUNDB"]),
                    NOPGSTREFUND = Double(m["NOPGSTREFUND"]),
                    NUPFRONTBROK = Double(m["NUPFRONTBROK"]),
                    NREFUNDBRKG = Double(m["NREFUNDBRKG"]),
                    NIGST = Double(m["NIGST"]),
                    NCGST = Double(m["NCGST"]),
                    NSGST = Double(m["NSGST"]),
                    NUTILISEDPERCENT = Double(m["NUTILISEDPERCENT"]),
                    NEXPIREDFLAG = String(m["NEXPIREDFLAG"], true),
                    CCLIENTSTATE = String(m["CCLIENTSTATE"], true),
                    CSERVICESTATE = String(m["CSERVICESTATE"], true),
                    NUNUTILIZEDBROK = BLLConverter.GetDouble(m, "NUNUTILIZEDBROK"),
                    NCURRENTTOTAL = BLLConverter.GetDouble(m, "NCURRENTTOTAL"),
                    NUNUTILISEDBROKERAGE = BLLConverter.GetDouble(m, "NUNUTILISEDBROKERAGE"),
                    NUTILISEDTOTAL = BLLConverter.GetDouble(m, "NUTILISEDTOTAL"),
                    NUNUTILISEDGST = BLLConverter.GetDouble(m, "NUNUTILISEDGST"),
                    NUNUTILISEDTOTAL = BLLConverter.GetDouble(m, "NUNUTILISEDTOTAL"),
                    NUTILISEDBROKERAGE = BLLConverter.GetDouble(m, "NUTILISEDBROKERAGE"),
                    NUTILISEDGST = BLLConverter.GetDouble(m, "NUTILISEDGST"),
                    NUPFRONTGST = BLLConverter.GetDouble(m, "NUPFRONTGST"),
                    NGROSSUPFRONT = BLLConverter.GetDouble(m, "NGROSSUPFRONT"),
                    NREVINVOICENUMBER = BLLConverter.GetInt64(m, "NREVINVOICENUMBER")
                }).ToList();
            }
            // Each row yields exactly one model, so the list length equals the table's row count.
            return list;
        }  
    }
}
