/*
 * Fetches client ageing data for an accounting year, maps it into model objects and stores them
 * through the data layer. GetAgeingAcrossYear returns a DataSet whose first table supplies every
 * value. Each row yields one AgeingAcrossYearSC and one ChargeLabelPair, built in two passes over
 * the same rows. When at least one row exists, the data layer's delete runs for the iID read from
 * the first row, then its insert receives both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web.Security;

namespace BLL
{
    public partial class evviLorClassLibrary : BllDisposable
    {
        /// <summary>
        /// ASONDATE is not used for the fetch and only reaches the insert call; the other
        /// parameters drive both.
        /// </summary>
        public bool InsertAgeingAcrossYear(Int32 lngAcYear, string sClntList, DateTime sToDate, Int32 lngExCode, string strCardx, DateTime ASONDATE)
        {
            DataSet ds = new DataSet();
            // Starts as true, so an empty result set counts as success without touching the data
            // layer.
            bool returnvalue = true;
            Int32 intuid;
            // The final argument is a fixed 0 on this path, and the returned DataSet replaces the
            // one created above.
            ds = GetAgeingAcrossYear(lngAcYear, sClntList, sToDate, lngExCode, strCardx, 0);
            // Reads iID from the first row when there is one; an empty first table maps nothing.
            // Every row is assumed to carry the same iID.
            intuid = ds.Tables[0].Rows.Count > 0 ? Convert.ToInt32(ds.Tables[0].Rows[0]["iID"]) : 0;

            List<Model.AgeingAcrossYearSC> accounts = new List<Model.AgeingAcrossYearSC>();
            // Rows are mapped in table order, one account per row, with no filtering or
            // de-duplication.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Columns tested with Columns.Contains are optional and fall back to "" or 0.
                // Every other column must be present, or the row indexer throws. Netfinaldrcr1
                // through Netfinaldrcr4 read netfinaldrcr0AS, netfinaldrcr1, netfinaldrcr2 and
                // netfinaldrcr3, so each property number is one above its column number.
                Model.AgeingAcrossYearSC account = new Model.AgeingAcrossYearSC()
                {
                    ClientCode = bllBase.String(row["VCLTCODE"], true),
                    ClientName = bllBase.String(row["VCLTNAME"], true),
                    CISINCODE = BLLConverter.GetString(row, "CISINCODE"),
                    Family = bllBase.String(row["VFAMILYCD"], true),
                    BranchCode = bllBase.String(row["VBRANCHCD"], true),
                    SubCode = bllBase.String(row["SUBCODE"], true),
                    SubFamily = bllBase.String(row["VSUBFAMILYCD"], true),
                    DealerCode = bllBase.String(row["vDlrCode"], true),
                    TeamLeader = bllBase.String(row["vTmCode"], true),
                    IntroducerCode = bllBase.String(row["vIntCode"], true),
                    RelationshipCode = bllBase.String(row["VRELCD"], true),
                    CSCRIPCODE = bllBase.String(row["CSCRIPCODE"], true),
                    CSCRIPNAME = bllBase.String(row["CSCRIPNAME"], true),
                    CSTKCODE = bllBase.String(row["CSTKCODE"], true),
                    CSYMBOL = bllBase.String(row["CSYMBOL"], true),
                    CSERIES = bllBase.String(row["CSERIES"], true),
                    CSMSCODE = BLLConverter.GetString(row, "CSMSCODE"),
                    TermCode = bllBase.String(row["vTermCode"], true),

                    Netfinaldrcr1 = bllBase.Double(row["netfinaldrcr0AS"]),

                    Netfinaldrcr2 = bllBase.Double(row["netfinaldrcr1"]),
                    Netfinaldrcr3 = bllBase.Double(row["netfinaldrcr2"]),
                    Netfinaldrcr4 = bllBase.Double(row["netfinaldrcr3"]),
                    EXCHCODE = ds.Tables[0].Columns.Contains("iExchcode") ? bllBase.String(row["iExchcode"], true) : "",
                    CBOOKTYPE= ds.Tables[0].Columns.Contains("CBOOKTYPE") ? bllBase.String(row["CBOOKTYPE"], true) : "",
                    NSETTLEMENT = ds.Tables[0].Columns.Contains("NSETTLEMENT") ? bllBase.Double(row["NSETTLEMENT"]) : 0,
                    Mobile = ds.Tables[0].Columns.Contains("Mobile") ? bllBase.String(row["Mobile"], true) : "",
                    SMSMessage = ds.Tables[0].Columns.Contains("SMSMessage") ? bllBase.String(row["SMSMessage"], true) : "",
                    SendSMS = ds.Tables[0].Columns.Contains("SendSMS") ? bllBase.String(row["SendSMS"], true) : ""
                };
                accounts.Add(account);
            }
            // With zero rows, both data-layer calls are skipped and intuid, still 0, is never
            // used.
            if (accounts.Count > 0)
            {

                // Projects the same rows again into label pairs, parallel to accounts by position.
                // For example, row 3 gives accounts[2] and tblld[2]. Str7 is filled only when
                // DESIGNATION exists.
                List<Model.ChargeLabelPair> tblld = ds.Tables[0].AsEnumerable().Select(row =>
                new Model.ChargeLabelPair
                {
                    Str1 = bllBase.String(row["VDESCRIPTION"], true),
                    Str2 = bllBase.String(row["VMODE"], true),
                    Str3 = bllBase.String(row["VVALTYPE"], true),
                    Str4 = bllBase.String(row["vAddress1"], true),
                    Str7= ds.Tables[0].Columns.Contains("DESIGNATION") ? bllBase.String(row["DESIGNATION"], true) : "",
                }

                ).ToList();
                // The delete's result is ignored; only the insert below sets returnvalue.
                dalLDClassLibrary.DELAgeingAcrossYear(intuid);
                // Receives both lists together with the caller's year, date, exchange and card
                // arguments.
                returnvalue = dalLDClassLibrary.InsertAgeingAcrossYear(accounts, tblld, intuid, lngAcYear, sToDate, lngExCode, strCardx, ASONDATE);


            }


            // Returns true when no rows were mapped; otherwise returnvalue from the insert is
            // passed back to the caller.
            return returnvalue;

        }
    }
}
