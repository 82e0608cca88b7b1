/*
 * Turns DataTables returned for master and lookup screens into lists of model objects, one object
 * per row in row order. Each method is a LINQ projection over dtbl.AsEnumerable() finished with
 * ToList, so the whole table is read during the call and an empty table gives an empty list. The
 * unqualified String, Int32 and Double calls are bllBase helpers brought in by the using static
 * import, not System types. Columns guarded by Columns.Contains fall back to an empty string or 0
 * when absent. Unguarded columns must exist, because the DataRow indexer throws for an unknown
 * column name.
 */
using DocumentFormat.OpenXml.Drawing;
using AldeRia;
using Model;
using static BLL.bllBase;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using static Model.Cls_UCC;

namespace BLL
{
    public partial class bllCommon : BllDisposable
    {
        /// <summary>
        /// Maps each beneficiary row to one record. Every field except VALUEMEMBER falls back to a
        /// blank or zero when its column is absent.
        /// </summary>
        public List<GetBenMasterSingle> GetBenMaster(DataTable dtbl)
        {
            // VALUEMEMBER reads CBENDPCODE and CBENDPID raw, skipping both the column checks and
            // bllBase.String, and joins them with a tilde: code A1 and id 100 give A1~100. A
            // DBNull cell formats as an empty string, so a null id gives A1~.
            var results = (from r in dtbl.AsEnumerable()
                           select new GetBenMasterSingle
                           {
                               // NPRODUCTCODE and NNBFCAPPROVEDSCRIPS default to 0 through
                               // bllBase.Int32, and the rest default to an empty string. The
                               // column names here are exact literals and must match the names in
                               // the result set.
                               CFIRMNUMBER = dtbl.Columns.Contains("CFIRMNUMBER") == false ? "" : String(r["CFIRMNUMBER"]),
                               CBENDPCODE = dtbl.Columns.Contains("CBENDPCODE") == false ? "" : String(r["CBENDPCODE"]),
                               CBENDPID = dtbl.Columns.Contains("CBENDPID") == false ? "" : String(r["CBENDPID"]),
                               CDESCRIPTION = dtbl.Columns.Contains("CDESCRIPTION") == false ? "" : String(r["CDESCRIPTION"]),
                               CMARGINACCOUNT = dtbl.Columns.Contains("CMARGINACCOUNT") == false ? "" : String(r["CMARGINACCOUNT"]),
                               CSEGMENT = dtbl.Columns.Contains("CSEGMENT") == false ? "" : String(r["CSEGMENT"]),
                               NPRODUCTCODE = dtbl.Columns.Contains("NPRODUCTCODE") == false ? 0 : Int32(r["NPRODUCTCODE"]),
                               NNBFCAPPROVEDSCRIPS = dtbl.Columns.Contains("NNBFCAPPROVEDSCRIPS") == false ? 0 : Int32(r["NNBFCAPPROVEDSCRIPS"]),
                               CMARGINEXCHANGE = dtbl.Columns.Contains("CMARGINEXCHANGE") == false ? "" : String(r["CMARGINEXCHANGE"]),
                               CDEPOSITORY = dtbl.Columns.Contains("CDEPOSITORY") == false ? "" : String(r["CDEPOSITORY"]),

                               VALUEMEMBER = string.Format("{0}~{1}", r["CBENDPCODE"], r["CBENDPID"])
                           }).ToList();
            // The list is already built, so later changes to dtbl do not change it.
            return results;
        }
        /// <summary>
        /// Every column is optional, so a table with none of them still yields one all-blank record
        /// per row. An empty table yields an empty list.
        /// </summary>
        public List<GetRegionMaster> GetRegionMaster(DataTable dtbl)
        {
            var results = (from r in dtbl.AsEnumerable()
                           select new GetRegionMaster
                           {
                               // A region row with only CROCODE and CRONAME present gets an empty
                               // CZOCODE and CZONAME, so a table without zone columns is still
                               // accepted.
                               CROCODE = dtbl.Columns.Contains("CROCODE") == false ? "" : String(r["CROCODE"]),
                               CRONAME = dtbl.Columns.Contains("CRONAME") == false ? "" : String(r["CRONAME"]),
                               CZOCODE = dtbl.Columns.Contains("CZOCODE") == false ? "" : String(r["CZOCODE"]),
                               CZONAME = dtbl.Columns.Contains("CZONAME") == false ? "" : String(r["CZONAME"]),
                           }).ToList();
            return results;
        }

        /// <summary>
        /// Maps zonal office rows, reading up to three address lines plus CZOCODE and CZONAME. Each
        /// of the five columns is optional and falls back to an empty string, so, as with
        /// GetRegionMaster, every row yields a record.
        /// </summary>
        public List<GetZonalMaster> GetZonalMaster(DataTable dtbl)
        {
            var results = (from r in dtbl.AsEnumerable()
                           select new GetZonalMaster
                           {
                               CADDRESS1 = dtbl.Columns.Contains("CADDRESS1") == false ? "" : String(r["CADDRESS1"]),
                               CADDRESS2 = dtbl.Columns.Contains("CADDRESS2") == false ? "" : String(r["CADDRESS2"]),
                               CADDRESS3 = dtbl.Columns.Contains("CADDRESS3") == false ? "" : String(r["CADDRESS3"]),
                               CZOCODE = dtbl.Columns.Contains("CZOCODE") == false ? "" : String(r["CZOCODE"]),
                               CZONAME = dtbl.Columns.Contains("CZONAME") == false ? "" : String(r["CZONAME"]),

                           }).ToList();
            return results;
        }

        /// <summary>
        /// FAYEAR and CSERVICENAME are read without a column check and must be present. Only
        /// CFIRMNAME may be missing.
        /// </summary>
        public List<LoginFirmSeleSC> GetLoginFirmSele(DataTable dtbl)
        {
            var results = (from r in dtbl.AsEnumerable()
                           select new LoginFirmSeleSC()
                           {
                               // fayearService joins FAYEAR and CSERVICENAME with no separator, so
                               // F1 and EQ give F1EQ. fayear and cservicename also hold the same
                               // two values separately.
                               fayear = String(r["FAYEAR"]),
                               cfirmname = dtbl.Columns.Contains("CFIRMNAME") == false ? "" : String(r["CFIRMNAME"]),
                               cservicename = String(r["CSERVICENAME"]),
                               fayearService = String(r["FAYEAR"]) + String(r["CSERVICENAME"])
                           }).ToList();
            // Rows keep their source order, so any ordering of years must come from the query that
            // filled dtbl.
            return results;
        }
        /// <summary>
        /// Every column except CCODE is required. A result set without CCODE gets an empty Ccode
        /// instead of failing.
        /// </summary>
        public List<Search> SearchAccountCode(DataTable dtbl)
        {
            var results = (from r in dtbl.AsEnumerable()
                           select new Search
                           {
                               // Source column names differ from the property names here, for
                               // example CBRANCHCODE maps to BranchCode and CGROUPCODE to
                               // Groupcode. A missing required column throws from the indexer, and
                               // the whole call fails because ToList runs inside this method.
                               AccountCode = String(r["AccountCode"]),
                               AccountName = String(r["AccountName"]),
                               BranchCode = String(r["CBRANCHCODE"]),
                               TerminalCode = String(r["CTERMINALCODE"]),
                               Family = String(r["CFAMILY"]),
                               SubFamily = String(r["CSUBFAMILY"]),
                               DealerCode = String(r["CDEALERCODE"]),
                               SubCode = String(r["CSUBCODE"]),
                               Groupcode = String(r["CGROUPCODE"]),
                               Ccode = dtbl.Columns.Contains("CCODE") == false ? string.Empty : String(r["CCODE"])
                           }).ToList();
            return results;
        }



        /// <summary>
        /// FAYEAR, FACLBALANCE and FADRAMOUNT must exist. Only FASERVICECODE is optional.
        /// </summary>
        public List<PersonalBalGrid> PersonalBalGridText(DataTable dtbl)
        {
            var results = (from r in dtbl.AsEnumerable()
                           select new PersonalBalGrid
                           {
                               // Str1 holds FAYEAR, Str2 FASERVICECODE, Dbl1 FACLBALANCE and Dbl2
                               // FADRAMOUNT. The positional names carry meaning only through this
                               // mapping, so anything reading the grid depends on this order.
                               Str1 = String(r["FAYEAR"]),
                               Str2 = dtbl.Columns.Contains("FASERVICECODE") == false ? "" : String(r["FASERVICECODE"]),
                               Dbl1 = Double(r["FACLBALANCE"]),
                               Dbl2 = Double(r["FADRAMOUNT"])
                           }).ToList();
            return results;
        }

        /// <summary>
        /// Source columns are renamed onto relationship fields here, for example OFFICECODE to
        /// OOWNCODE and CNAME to CRELATIONSHIPADDRESS1. Changing a mapping changes what the
        /// consuming screen shows.
        /// </summary>
        public List<GetRelationshipMaster> GetRelationshipMaster(DataTable dtbl)
        {
            // NROWNUMBER is 1-based and taken from the row's position in dtbl.Rows, so the third
            // row gets 3. Rows.IndexOf searches the collection once for each row. NFSHAREPERCENT
            // and NSSHAREPERCENT come from CPENALTY and NCOMMISSION and default to 0. The two
            // dates go through BLLConverter.GetDateTime with no column check of their own here.
            var results = (from r in dtbl.AsEnumerable()
                           select new GetRelationshipMaster
                           {
                               // The ?? operator binds tighter than ?:, so " " applies only to the
                               // result of String(...). A missing column still gives "" and never
                               // " ".
                               OOWNCODE = dtbl.Columns.Contains("OFFICECODE") == false ? "" : String(r["OFFICECODE"]) ?? " ",
                               FIBSACCT = dtbl.Columns.Contains("CACCOUNTCODE") == false ? "" : String(r["CACCOUNTCODE"]) ?? " ",
                               CRELATIONSHIPADDRESS1 = dtbl.Columns.Contains("CNAME") == false ? "" : String(r["CNAME"]) ?? " ",
                               CRELATIONSHIPADDRESS2 = dtbl.Columns.Contains("CADDRESS1") == false ? "" : String(r["CADDRESS1"]) ?? " ",
                               CRELATIONSHIPADDRESS3 = dtbl.Columns.Contains("CADDRESS2") == false ? "" : String(r["CADDRESS2"]) ?? " ",
                               CRELATIONSHIPCITY = dtbl.Columns.Contains("CADDRESS3") == false ? "" : String(r["CADDRESS3"]) ?? " ",
                               NRELATIONSHIPPINCODE = dtbl.Columns.Contains("NPIN") == false ? 0 : Double(r["NPIN"]),
                               CRELATIONSHIPCOUNTRY = dtbl.Columns.Contains("CCOUNTRYNAME") == false ? "" : String(r["CCOUNTRYNAME"]) ?? " ",
                               CRELATIONSHIPSTATE = dtbl.Columns.Contains("CSTATE") == false ? "" : String(r["CSTATE"]) ?? " ",
                               CTELEPHONE1 = dtbl.Columns.Contains("CPHONE") == false ? "" : String(r["CPHONE"]) ?? " ",
                               CMOBILENO = dtbl.Columns.Contains("CMOBILENO") == false ? "" : String(r["CMOBILENO"]) ?? " ",
                               NFSHAREPERCENT = dtbl.Columns.Contains("CPENALTY") == false ? 0 : Double(r["CPENALTY"]),
                               NSSHAREPERCENT = dtbl.Columns.Contains("NCOMMISSION") == false ? 0 : Double(r["NCOMMISSION"]),
                               CTEAMMANAGERCODE = dtbl.Columns.Contains("INSARYCODE") == false ? "" : String(r["INSARYCODE"]) ?? " ",
                               insalary = dtbl.Columns.Contains("INSALARY") == false ? 0 : Double(r["INSALARY"]),
                               icdateofjoining = BLLConverter.GetDateTime(r, "DTJOIN"),
                               icdateofresignation  = BLLConverter.GetDateTime(r, "DTRETIRE"),
                               Cincentivetype  = dtbl.Columns.Contains("CINCENTIVETYPE") == false ? "" : String(r["CINCENTIVETYPE"]) ?? " ",
                               NROWNUMBER = dtbl.Rows.IndexOf(r) + 1
                           }).ToList();
            return results;
        }
    }
}
