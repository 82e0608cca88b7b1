/*
 * Business-layer access to analyst records and to scrip-analyst assignments, built on
 * dalAnalystMaster and dalLDClassLibrary. Both read methods follow the same steps: log the option
 * access, fetch the role buttons, load a DataSet, take the total count from a second table when
 * one exists, then map the first table to model objects and compress the list with
 * Compressor.Execute. The write methods pass their parameters to the DAL and return its result
 * string. Every call builds fresh DAL objects from the user supplied at construction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using DAL;
using Model;

namespace BLL
{
    public class bllAnalystMaster : BllDisposable
    {
        /// <summary>
        /// Set once in the constructor and passed to every DAL constructor, so logging, role checks
        /// and queries all run for this user.
        /// </summary>
        modUser CurrUserObj { get; set; }
        public bllAnalystMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public string SetAnalystMaster(getAnalystMaster vAnalystParam, string UserAction, out string gMessage)
        {
            string ErrState = string.Empty;
            gMessage = string.Empty;
            string gResult = new dalAnalystMaster(CurrUserObj).SetAnalystMaster(vAnalystParam, UserAction);
            // A result ending exactly with " Sucessfully ! " (spelling and spaces as written)
            // skips ErrorHelper entirely; any other result throws only if HasError reports an
            // error, with ErrState as the exception message. gMessage is always returned empty.
            if (!gResult.EndsWith(" Sucessfully ! ") && ErrorHelper.HasError(gResult, out ErrState))
            {
                throw new Exception(ErrState);
            }
            return gResult;
        }
        /// <summary>
        /// vAnalystCode and tcOptionType only shape the log text and do not reach the query. With
        /// an empty code and tcOptionType "All", the logged caption is "Analyst MasterAll records",
        /// with no space between the parts. Returns null when the DataSet has no tables.
        /// </summary>
        public clsZipFile GetAnalystMaster(int? vRecordnumber, bool AllRecords, string vAnalystCode, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            string lpCaption = "Analyst Master";
            string logComment = !string.IsNullOrWhiteSpace(vAnalystCode) ? "Search" : tcOptionType + " records";
            int Optionid = 1750;

            // Option history is written before the roles are checked and the data is fetched.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("WFMGR", lpCaption + logComment, Optionid, "", "", "", 0, true, 1);
            RoleButton = null;
            // The three role names are sent to RolesCheck, and its result goes back to the caller
            // through the out parameter.
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("ADD", "EDIT", "DELETE");
            vCount = 0;
             
            DataSet gDs = new dalAnalystMaster(CurrUserObj).GetAnalystMaster(vRecordnumber, AllRecords, out vCount);
            if (gDs.Tables.Count>0)
            {
                if (gDs.Tables.Count > 1)
                {
                    // Replaces the count set by the DAL with the first cell of the second table,
                    // so that table must have at least one row.
                    vCount = Convert.ToInt32(gDs.Tables[1].Rows[0][0]);
                }

                    var islstAnalystMaster = PutInFromDataTableToListgetAnalystMaster(gDs.Tables[0]);
                   
                    return Compressor.Execute(islstAnalystMaster,true,false,"");
            }
            return null;
        }

        /// <summary>
        /// Columns missing from the table default to "" or 0, and null strings become "".
        /// NROWNUMBER is the row's position plus one, so the first row gets 1.
        /// </summary>
        List<getAnalystMaster> PutInFromDataTableToListgetAnalystMaster(DataTable dt)
        {
            List<getAnalystMaster> cList = null;
            try
            {
                cList = (from DataRow d in dt.Rows
                         select new getAnalystMaster
                         {
                             
                             CCODE = dt.Columns.Contains("CCODE") ? bllBase.String(d["CCODE"], true)??"" : "",
                             CNAME = dt.Columns.Contains("CNAME") ? bllBase.String(d["CNAME"], true)??"" : "",
                             CADDRESS1 = dt.Columns.Contains("CADDRESS1") ? bllBase.String(d["CADDRESS1"], true)??"" : "",
                             CADDRESS2 = dt.Columns.Contains("CADDRESS2") ? bllBase.String(d["CADDRESS2"], true)??"" : "",
                             CADDRESS3 = dt.Columns.Contains("CADDRESS3") ? bllBase.String(d["CADDRESS3"], true)??"" : "",
                             CCITY = dt.Columns.Contains("CCITY") ? bllBase.String(d["CCITY"], true)??"" : "",
                             NPINCODE= dt.Columns.Contains("NPINCODE") ? bllBase.Int32(d["NPINCODE"]) : 0,
                             CSTATE = dt.Columns.Contains("CSTATE") ? bllBase.String(d["CSTATE"], true)??"" : "",
                             CCOUNTRY = dt.Columns.Contains("CCOUNTRY") ? bllBase.String(d["CCOUNTRY"], true)??"" : "",
                             NROWNUMBER = dt.Rows.IndexOf(d) + 1,
                         }).ToList();
            }
            finally
            { }
            return cList;
        }
        /// <summary>
        /// Same flow as GetAnalystMaster, with option id 2783 and "ADDM" passed for all three role
        /// names.
        /// </summary>
        public clsZipFile GetScripAnalystMaster(int? vRecordnumber, bool AllRecords, string vAnalystCode, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            string lpCaption = "Scrip Analyst Master";
            string logComment = !string.IsNullOrWhiteSpace(vAnalystCode) ? "Search" : tcOptionType + " records";
            int Optionid = 2783;

            new dalLDClassLibrary(CurrUserObj).OptionHistory("WFMGR", lpCaption + logComment, Optionid, "", "", "", 0, true, 1);
            RoleButton = null;
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("ADDM", "ADDM", "ADDM");
            vCount = 0;

            DataSet gDs = new dalAnalystMaster(CurrUserObj).GetScripAnalystMaster(vRecordnumber, AllRecords, out vCount);
            if (gDs.Tables.Count > 0)
            {
                if (gDs.Tables.Count > 1)
                {
                    vCount = Convert.ToInt32(gDs.Tables[1].Rows[0][0]);
                }

                var islstAnalystMaster = PutInFromDataTableToListgetScripAnalystMaster(gDs.Tables[0]);

                return Compressor.Execute(islstAnalystMaster, true, false, "");
            }
            return null;
        }

        /// <summary>
        /// The analyst code and name fields are each filled twice from CCODE and CNAME. The two
        /// date columns are read without a Contains check, so the table must include DSTARTTIME and
        /// DENDTTIME or indexing the row fails.
        /// </summary>
        List<getScripAnalystMaster> PutInFromDataTableToListgetScripAnalystMaster(DataTable dt)
        {
            List<getScripAnalystMaster> cList = null;
            try
            {
                cList = (from DataRow d in dt.Rows
                         select new getScripAnalystMaster
                         {

                             CANALYSTCODE = dt.Columns.Contains("CCODE") ? bllBase.String(d["CCODE"], true) ?? "" : "",
                             CANALYSTNAME = dt.Columns.Contains("CNAME") ? bllBase.String(d["CNAME"], true) ?? "" : "",
                             ANALYSTCODE = dt.Columns.Contains("CCODE") ? bllBase.String(d["CCODE"], true) ?? "" : "",
                             ANALYSTNAME = dt.Columns.Contains("CNAME") ? bllBase.String(d["CNAME"], true) ?? "" : "",
                             CSCRIPCODE = dt.Columns.Contains("CSCRIPCODE") ? bllBase.String(d["CSCRIPCODE"], true) ?? "" : "",
                             CSCRIPNAME = dt.Columns.Contains("CSCRIPNAME") ? bllBase.String(d["CSCRIPNAME"], true) ?? "" : "",
                             CCALLTYPE = dt.Columns.Contains("CCALLTYPE") ? bllBase.String(d["CCALLTYPE"], true) ?? "" : "",
                             CBUYSELL = dt.Columns.Contains("CBUYSELL") ? bllBase.String(d["CBUYSELL"], true) ?? "" : "",
                             NSTOPLOSS = dt.Columns.Contains("NSTOPLOSS") ? bllBase.Double(d["NSTOPLOSS"]) : 0,
                             NTARGETPRICE = dt.Columns.Contains("NTARGETPRICE") ? bllBase.Double(d["NTARGETPRICE"]) : 0,

                             DSTARTTIME= bllBase.DateTime(d["DSTARTTIME"]),
                             DENDTTIME = bllBase.DateTime(d["DENDTTIME"]),

                             NROWNUMBER = dt.Rows.IndexOf(d) + 1,
                         }).ToList();
            }
            finally
            { }
            return cList;
        }

        /// <summary>
        /// Forwards every argument to the DAL and returns its string unchanged, with none of the
        /// error checking that SetAnalystMaster applies.
        /// </summary>
        public string SetScripAnalyst(string tcOptionType, string tcAnalystcode, string tcScripcode, string tcCalltype,
        string tcBuysell, Double tnStoploss, Double tnTargetprice, DateTime tdStarttime, DateTime tdEndttime
            )
        {
            string gResult = string.Empty;
             
                gResult = new dalAnalystMaster(CurrUserObj).SetScripAnalyst(tcOptionType, tcAnalystcode, tcScripcode, tcCalltype,
                    tcBuysell, tnStoploss, tnTargetprice, tdStarttime, tdEndttime);
        
            return gResult;
        }
    }
}
