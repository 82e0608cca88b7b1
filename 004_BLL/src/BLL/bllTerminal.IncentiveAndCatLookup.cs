/*
 * Turns table rows into lists of rmscatlookup objects for incentive and category lookups. Each
 * method reads either a supplied DataTable or the first table of the class's shared dSet, which
 * must already be filled when it is read. Most text and number fields are guarded by a
 * column-presence check and fall back to a default when the column is missing. Date fields are
 * read without a guard, so their columns must exist. getIncentive and getIncentiveHst choose their
 * source by whether dt is null, while both cat-lookup methods always read dSet and pick one of two
 * field shapes from the cwhprd code.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static BLL.bllBase;

namespace BLL
{
    public partial class bllTerminal : BllDisposable
    {
        #region Category Fund/Cash Cordination/Agreement
        /// <summary>
        /// Maps every row of dt, or of dSet.Tables[0] when dt is null, to a new rmscatlookup,
        /// giving one object per row in row order. CPRODUCTDESCRIPTION and cCommodity are both
        /// filled from the single cCommodity column, so they always hold the same text. An empty
        /// source table gives an empty list.
        /// </summary>
        public List<rmscatlookup> getIncentive(DataTable dt)
        {
            // The two branches map the same fields in the same way and differ only in the table
            // they read, so a change to one mapping has to be made in the other as well.
            return dt == null
                ? (from DataRow dr in dSet.Tables[0].Rows
                   select new rmscatlookup
                   {
                       // A guarded column missing from the table gives "" on every row; for
                       // example, a table without CEMAIL yields CEMAIL "" on all objects.
                       // dlastdate has no guard, so a table without that column throws as soon as
                       // its first row is mapped.
                       cClientCode = dSet.Tables[0].Columns.Contains("cClientCode") ? String(dr["cClientCode"]) : "",
                       cclientname = dSet.Tables[0].Columns.Contains("cclientname") ? String(dr["cclientname"]) : "",
                       cTermcode = dSet.Tables[0].Columns.Contains("cTermcode") ? String(dr["cTermcode"]) : "",
                       CACTIVE = dSet.Tables[0].Columns.Contains("CACTIVE") ? String(dr["CACTIVE"]) : "",
                       cContractSpec = dSet.Tables[0].Columns.Contains("cContractSpec") ? String(dr["cContractSpec"]) : "",
                       CPRODUCTDESCRIPTION = dSet.Tables[0].Columns.Contains("cCommodity") ? String(dr["cCommodity"]) : "",
                       cCommodity = dSet.Tables[0].Columns.Contains("cCommodity") ? String(dr["cCommodity"]) : "",
                       CPANGIR = dSet.Tables[0].Columns.Contains("CPANGIR") ? String(dr["CPANGIR"]) : "",
                       CMOBILE = dSet.Tables[0].Columns.Contains("CMOBILE") ? String(dr["CMOBILE"]) : "",
                       CEMAIL = dSet.Tables[0].Columns.Contains("CEMAIL") ? String(dr["CEMAIL"]) : "",
                       CBANKACCOUNTNUMBER = dSet.Tables[0].Columns.Contains("CBANKACCOUNTNUMBER") ? String(dr["CBANKACCOUNTNUMBER"]) : "",
                       DPID = dSet.Tables[0].Columns.Contains("DPID") ? String(dr["DPID"]) : "",
                       DPCODE = dSet.Tables[0].Columns.Contains("DPCODE") ? String(dr["DPCODE"]) : "",
                       dlastdate = DateTime(dr["dlastdate"])
                   }).ToList()
                : (from DataRow dr in dt.Rows
                   select new rmscatlookup
                   {
                       cClientCode = dt.Columns.Contains("cClientCode") ? String(dr["cClientCode"]) : "",
                       cclientname = dt.Columns.Contains("cclientname") ? String(dr["cclientname"]) : "",
                       cTermcode = dt.Columns.Contains("cTermcode") ? String(dr["cTermcode"]) : "",
                       CACTIVE = dt.Columns.Contains("CACTIVE") ? String(dr["CACTIVE"]) : "",
                       cContractSpec = dt.Columns.Contains("cContractSpec") ? String(dr["cContractSpec"]) : "",
                       CPRODUCTDESCRIPTION = dt.Columns.Contains("cCommodity") ? String(dr["cCommodity"]) : "",
                       cCommodity = dt.Columns.Contains("cCommodity") ? String(dr["cCommodity"]) : "",
                       CPANGIR = dt.Columns.Contains("CPANGIR") ? String(dr["CPANGIR"]) : "",
                       CMOBILE = dt.Columns.Contains("CMOBILE") ? String(dr["CMOBILE"]) : "",
                       CEMAIL = dt.Columns.Contains("CEMAIL") ? String(dr["CEMAIL"]) : "",
                       CBANKACCOUNTNUMBER = dt.Columns.Contains("CBANKACCOUNTNUMBER") ? String(dr["CBANKACCOUNTNUMBER"]) : "",
                       DPID = dt.Columns.Contains("DPID") ? String(dr["DPID"]) : "",
                       DPCODE = dt.Columns.Contains("DPCODE") ? String(dr["DPCODE"]) : "",
                       dlastdate = DateTime(dr["dlastdate"])
                   }).ToList();
        }


        /// <summary>
        /// History variant that maps only the client, terminal, commodity and contract fields plus
        /// three dates. The date columns depend on the source: from dSet, dTradeDate comes from
        /// dlastdate and dsettledate from esquedate; from dt, they come from TradeDate and
        /// ESquDate. lastdate feeds dlastdate in both branches.
        /// </summary>
        public List<rmscatlookup> getIncentiveHst(DataTable dt)
        {
            return dt == null
                ? (from DataRow dr in dSet.Tables[0].Rows
                   select new rmscatlookup
                   {
                       // The three date reads are unguarded, so dSet's first table must contain
                       // dlastdate, lastdate and esquedate, or mapping the first row throws.
                       cClientCode = dSet.Tables[0].Columns.Contains("cClientCode") ? String(dr["cClientCode"]) : "",
                       cclientname = dSet.Tables[0].Columns.Contains("cclientname") ? String(dr["cclientname"]) : "",
                       cTermcode = dSet.Tables[0].Columns.Contains("cTermcode") ? String(dr["cTermcode"]) : "",
                       dTradeDate = DateTime(dr["dlastdate"]),
                       cCommodity = dSet.Tables[0].Columns.Contains("cCommodity") ? String(dr["cCommodity"]) : "",
                       dlastdate = DateTime(dr["lastdate"]),
                       dsettledate = DateTime(dr["esquedate"]),
                       cContractSpec = dSet.Tables[0].Columns.Contains("cContractSpec") ? String(dr["cContractSpec"]) : "",
                   }).ToList()
                : (from DataRow dr in dt.Rows
                   select new rmscatlookup
                   {
                       // Here dt must contain TradeDate, lastdate and ESquDate, because these
                       // reads are not checked against dt.Columns.
                       cClientCode = dt.Columns.Contains("cClientCode") ? String(dr["cClientCode"]) : "",
                       cclientname = dt.Columns.Contains("cclientname") ? String(dr["cclientname"]) : "",
                       cTermcode = dt.Columns.Contains("cTermcode") ? String(dr["cTermcode"]) : "",
                       dTradeDate = DateTime(dr["TradeDate"]),
                       cCommodity = dt.Columns.Contains("cCommodity") ? String(dr["cCommodity"]) : "",
                       dlastdate = DateTime(dr["lastdate"]),
                       dsettledate = DateTime(dr["ESquDate"]),
                       cContractSpec = dt.Columns.Contains("cContractSpec") ? String(dr["cContractSpec"]) : "",
                   }).ToList();
        }

        /// <summary>
        /// Always enumerates the rows of dSet.Tables[0]. dt only supplies the column list for the
        /// Contains checks, so a column that exists in dSet but not in dt leaves its field at the
        /// default. dt must be non-null whenever dSet's first table has rows, because dt.Columns is
        /// read for each row.
        /// </summary>
        public List<rmscatlookup> getCatLookup(string cwhprd, DataTable dt)
        {
            List<rmscatlookup> lstcatLookup;
            // The string comparison is ordinal and case-sensitive. "WH", "WHC" and "PRD" take the
            // client/date mapping in the else branch. "wh", "", null or any other code take the
            // category and limit mapping.
            if (cwhprd != "WH" && cwhprd != "WHC" && cwhprd != "PRD")
            {
                lstcatLookup = (from DataRow dr in dSet.Tables[0].Rows
                                select new rmscatlookup()
                                {
                                    // Category and limit shape: category codes, product code, the
                                    // exposure, turnover and combined limits, incentive type with
                                    // its STARTS/ENDRS range, the rate, account-open counts and
                                    // userstate. A missing text column gives "" and a missing
                                    // number gives 0. The two account-open counts go through Int32
                                    // and the other numbers through Double.
                                    CALLLEVELCATEGORY = dt.Columns.Contains("CALLLEVELCATEGORY") ? String(dr["CALLLEVELCATEGORY"]) : "",
                                    NPRODUCTCODE = dt.Columns.Contains("NPRODUCTCODE") ? Double(dr["NPRODUCTCODE"]) : 0,
                                    CUSERLEVELCATEGORY = dt.Columns.Contains("CUSERLEVELCATEGORY") ? String(dr["CUSERLEVELCATEGORY"]) : "",
                                    CUCCCATEGORY = dt.Columns.Contains("CUCCCATEGORY") ? String(dr["CUCCCATEGORY"]) : "",
                                    NEXPOSURELIMIT = dt.Columns.Contains("NEXPOSURELIMIT") ? Double(dr["NEXPOSURELIMIT"]) : 0,
                                    NTURNOVERLIMIT = dt.Columns.Contains("NTURNOVERLIMIT") ? Double(dr["NTURNOVERLIMIT"]) : 0,
                                    NGROSSEXPOSUREDERLIMIT = dt.Columns.Contains("NGROSSEXPOSUREDERLIMIT") ? Double(dr["NGROSSEXPOSUREDERLIMIT"]) : 0,
                                    NCOMBINEDLIMIT = dt.Columns.Contains("NCOMBINEDLIMIT") ? Double(dr["NCOMBINEDLIMIT"]) : 0,
                                    CPRODUCTDESCRIPTION = dt.Columns.Contains("CPRODUCTDESCRIPTION") ? String(dr["CPRODUCTDESCRIPTION"]) : "",
                                    tcoldchequeno = dt.Columns.Contains("tcoldchequeno") ? String(dr["tcoldchequeno"]) : "",
                                    tcreceiptno = dt.Columns.Contains("tcreceiptno") ? String(dr["tcreceiptno"]) : "",
                                    Cincentivetype = dt.Columns.Contains("Cincentivetype") ? String(dr["Cincentivetype"]) : "",
                                    STARTS = dt.Columns.Contains("STARTS") ? Double(dr["STARTS"]) : 0,
                                    ENDRS = dt.Columns.Contains("ENDRS") ? Double(dr["ENDRS"]) : 0,
                                    Cfirmnumber = dt.Columns.Contains("Cfirmnumber") ? String(dr["Cfirmnumber"]) : "",
                                    Nincentiverate = dt.Columns.Contains("Nincentiverate") ? Double(dr["Nincentiverate"]) : 0,
                                    Naccountopen = dt.Columns.Contains("Naccountopen") ? Int32(dr["Naccountopen"]) : 0,
                                    Naccountopencross = dt.Columns.Contains("Naccountopencross") ? Int32(dr["Naccountopencross"]) : 0,
                                    userstate = dt.Columns.Contains("userstate") ? String(dr["userstate"]) : "",
                                }).ToList();
            }
            else
            {
                lstcatLookup = (from DataRow dr in dSet.Tables[0].Rows
                                select new rmscatlookup()
                                {
                                    // Client/date shape: dTradeDate and dlastdate both read the
                                    // lastdate column, so every object carries the same value in
                                    // both. dsettledate comes from ESquDate. Neither date column
                                    // is guarded, so both must be present in dSet's first table.
                                    cClientCode = dt.Columns.Contains("cClientCode") ? String(dr["cClientCode"]) : "",
                                    cclientname = dt.Columns.Contains("cclientname") ? String(dr["cclientname"]) : "",
                                    cTermcode = dt.Columns.Contains("cTermcode") ? String(dr["cTermcode"]) : "",
                                    dTradeDate = DateTime(dr["lastdate"]),
                                    cCommodity = dt.Columns.Contains("cCommodity") ? String(dr["cCommodity"]) : "",
                                    dlastdate = DateTime(dr["lastdate"]),
                                    dsettledate = DateTime(dr["ESquDate"]),
                                    cContractSpec = dt.Columns.Contains("cContractSpec") ? String(dr["cContractSpec"]) : "",

                                }).ToList();
            }
           
            // The list is built eagerly by ToList inside the branch that ran, and it is empty when
            // dSet's first table has no rows.
            return lstcatLookup;
        }

        /// <summary>
        /// Uses the same branch rule and the same row source as getCatLookup: rows come from
        /// dSet.Tables[0] and dt only decides which columns are read. Missing text columns here
        /// default to "N" instead of "", while missing numbers still default to 0.
        /// </summary>
        public List<rmscatlookup> getCatLookupHst(string cwhprd, DataTable dt)
        {
            return cwhprd != "WH" && cwhprd != "WHC" && cwhprd != "PRD"
                ? (from DataRow dr in dSet.Tables[0].Rows
                   select new rmscatlookup()
                   {
                       // userstate is set to "N" on every object in this branch, even when a
                       // userstate column exists. For example, a dt without CUCCCATEGORY gives
                       // CUCCCATEGORY "N" here, where getCatLookup would give "".
                       CALLLEVELCATEGORY = dt.Columns.Contains("CALLLEVELCATEGORY") ? String(dr["CALLLEVELCATEGORY"]) : "N",
                       NPRODUCTCODE = dt.Columns.Contains("NPRODUCTCODE") ? Double(dr["NPRODUCTCODE"]) : 0,
                       CUSERLEVELCATEGORY = dt.Columns.Contains("CUSERLEVELCATEGORY") ? String(dr["CUSERLEVELCATEGORY"]) : "N",
                       CUCCCATEGORY = dt.Columns.Contains("CUCCCATEGORY") ? String(dr["CUCCCATEGORY"]) : "N",
                       NEXPOSURELIMIT = dt.Columns.Contains("NEXPOSURELIMIT") ? Double(dr["NEXPOSURELIMIT"]) : 0,
                       NTURNOVERLIMIT = dt.Columns.Contains("NTURNOVERLIMIT") ? Double(dr["NTURNOVERLIMIT"]) : 0,
                       NGROSSEXPOSUREDERLIMIT = dt.Columns.Contains("NGROSSEXPOSUREDERLIMIT") ? Double(dr["NGROSSEXPOSUREDERLIMIT"]) : 0,
                       NCOMBINEDLIMIT = dt.Columns.Contains("NCOMBINEDLIMIT") ? Double(dr["NCOMBINEDLIMIT"]) : 0,
                       CPRODUCTDESCRIPTION = dt.Columns.Contains("CPRODUCTDESCRIPTION") ? String(dr["CPRODUCTDESCRIPTION"]) : "N",
                       tcoldchequeno = dt.Columns.Contains("tcoldchequeno") ? String(dr["tcoldchequeno"]) : "N",
                       tcreceiptno = dt.Columns.Contains("tcreceiptno") ? String(dr["tcreceiptno"]) : "N",
                       Cincentivetype = dt.Columns.Contains("Cincentivetype") ? String(dr["Cincentivetype"]) : "N",
                       STARTS = dt.Columns.Contains("STARTS") ? Double(dr["STARTS"]) : 0,
                       ENDRS = dt.Columns.Contains("ENDRS") ? Double(dr["ENDRS"]) : 0,
                       Cfirmnumber = dt.Columns.Contains("Cfirmnumber") ? String(dr["Cfirmnumber"]) : "N",
                       Nincentiverate = dt.Columns.Contains("Nincentiverate") ? Double(dr["Nincentiverate"]) : 0,
                       Naccountopen = dt.Columns.Contains("Naccountopen") ? Int32(dr["Naccountopen"]) : 0,
                       Naccountopencross = dt.Columns.Contains("Naccountopencross") ? Int32(dr["Naccountopencross"]) : 0,
                       userstate = "N",
                   }).ToList()
                : (from DataRow dr in dSet.Tables[0].Rows
                   select new rmscatlookup()
                   {
                       // Matches getCatLookup's client/date shape except for the "N" text
                       // defaults. The lastdate and ESquDate reads are still unguarded and must
                       // find those columns in dSet's first table.
                       cClientCode = dt.Columns.Contains("cClientCode") ? String(dr["cClientCode"]) : "N",
                       cclientname = dt.Columns.Contains("cclientname") ? String(dr["cclientname"]) : "N",
                       cTermcode = dt.Columns.Contains("cTermcode") ? String(dr["cTermcode"]) : "N",
                       dTradeDate = DateTime(dr["lastdate"]),
                       cCommodity = dt.Columns.Contains("cCommodity") ? String(dr["cCommodity"]) : "N",
                       dlastdate = DateTime(dr["lastdate"]),
                       dsettledate = DateTime(dr["ESquDate"]),
                       cContractSpec = dt.Columns.Contains("cContractSpec") ? String(dr["cContractSpec"]) : "N",

                   }).ToList();
        }
        #endregion
    }
}
