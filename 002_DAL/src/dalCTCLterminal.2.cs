#region Using Directives

using System;
using System.Linq;

using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;


#endregion Using Directives

namespace DAL
{
    /// <summary>
    /// Lists and saves ELTALIO terminal registrations in the CAPITAL segment, writing an audit entry
    /// for each action.
    /// </summary>
    public partial class dalCTCLterminal : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private modUser CurrUserObj { get; set; }
        string gcSqlString;
        Ldcommon.ldclasslibrary loldclasslibrary = null;

        /// <summary>
        /// The Enterprise Library database and the loldclasslibrary connection are both set up from
        /// the same user object.
        /// </summary>
        public dalCTCLterminal(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            loldclasslibrary = new Ldcommon.ldclasslibrary();
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
            DAL.DBConnection.Initconnection(CurrUserObj, loldclasslibrary, "");
        }

        /// <summary>
        /// Only builds the SQL text and does not run it. The audit entry is still written on every
        /// call, whether or not the text is executed.
        /// </summary>
        public string ELTALIOTermQuiry()
        {
            string sql = "";
            // Dates come back as dd/mm/yyyy strings, so sorting on these columns orders them as
            // text, not as dates.
            sql = " select vcmarketsegmentcode,tctclidnumber,to_char(dctclidallotementdate,'dd/mm/yyyy') dctclidallotementdate,";
            sql += "to_char(dctcliddisabledate,'dd/mm/yyyy') dctcliddisabledate,vcfathername,to_char(dtdateofbirth,'dd/mm/yyyy') dtdateofbirth,";
            sql += "vcctcladdress1,vcctcladdress2,vcctcladdress3,vcctclcity,ntctclpincode,vcstate,ncncfmregistration,to_char(dncfmvalidupto,'dd/mm/yyyy') dncfmvalidupto,";
            sql += "vcctclidpurpose,vctelephoneno1,vcfaxnumber,vcemailid,vccontactperson,vcdesignation,vctradingmemberrelation,vcconnectivitymode,";
            sql += "vcapprovedpersonusingctcl,vcctclidstatus,vcnameofsubbroker,vcsubbrokersebiregno,vcauthorisedpersonname,vcresidentialaddress1,";
            sql += "vcresidentialaddress2,vcresidentialaddress3,vcresidentialaddress4,nresidentialpincode,vcpermanentaddress1,vcpermanentaddress2,";
            sql += "vcpermanentaddress3,vcpermanentaddress4,npermanentpincode,vcnatureofpayment,vcemsadddress1,";
            sql += "vcemsadddress2,vcemsadddress3,vcemsadddress4,vcemspincode,vcsignature,vcaddress1,";
            sql += "vcaddress2,vcaddress3,vcaddress4,vcpincode ";
            sql += "from msajag.ELTALIOTerminalMaster  ";
            sql += "where vcmarketsegmentcode = 'CAPITAL' and vcfirmcode = '" + CurrUserObj.FirmNumber + "'";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("Option98", "ELTALIO Terminal Master", 1220, "Q", "", "", 0, true, 1);

            return sql;
        }

        /// <summary>
        /// Returns the fixed text "Total No of Records : " on success and the exception message on
        /// failure. No row count is included in either case.
        /// </summary>
        public string ExProcCTCLterminal(CTCLterminalParam vGetProcCTCLtermParam, string UserAction)
        {
            string sReturnMessage = null;
            // The database object is fetched again on every call, not only in the constructor.
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbCtxGetExELTALIOTermCmd = null;
            try
            {
                // Add maps to Save, Modify maps to Update, and any other value, including null, is
                // logged as Delete.
                string sparams = "icmarketsegment:=" + vGetProcCTCLtermParam.icmarketsegment + ",icvsatleasedlineid:=" + vGetProcCTCLtermParam.icvsatleasedlineid +
                                         ",icuserid:=" + vGetProcCTCLtermParam.icuserid + ",UserAction:=" + (UserAction == "Add" ? "Save" :
                                         (UserAction == "Modify" ? "Update" : "Delete")) + "";
                // This entry is written before the procedure runs, so it stays even when the call
                // fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Option98", sparams, 1220, "Q", "", "", 0, true, 1);

                dbCtxGetExELTALIOTermCmd = moDatabase.GetStoredProcCommand("msajag.ExCTCLterminal");

                // The firm number comes from the parameter object, whereas the listing query
                // filters on the user's firm.
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icfirmnumber", DbType.String, vGetProcCTCLtermParam.icfirmnumber);
                // The procedure receives icuseraction from the parameter object; UserAction only
                // labels the audit entries.
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icuseraction", DbType.String, vGetProcCTCLtermParam.icuseraction);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icexchcode", DbType.String, vGetProcCTCLtermParam.icexchcode);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icmarketsegment", DbType.String, vGetProcCTCLtermParam.icmarketsegment);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icvsatleasedlineid", DbType.String, vGetProcCTCLtermParam.icvsatleasedlineid);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icuserid", DbType.String, vGetProcCTCLtermParam.icuserid);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icctcladdress1", DbType.String, vGetProcCTCLtermParam.icctcladdress1);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icctcladdress2", DbType.String, vGetProcCTCLtermParam.icctcladdress2);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icctcladdress3", DbType.String, vGetProcCTCLtermParam.icctcladdress3);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icctclcity", DbType.String, vGetProcCTCLtermParam.icctclcity);
                // Pincodes go as Int64.
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "inctclpincode", DbType.Int64, vGetProcCTCLtermParam.inctclpincode);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icstate", DbType.String, vGetProcCTCLtermParam.icstate);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "ictelephoneno1", DbType.String, vGetProcCTCLtermParam.ictelephoneno1);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icfaxnumber", DbType.String, vGetProcCTCLtermParam.icfaxnumber);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icemailid", DbType.String, vGetProcCTCLtermParam.icemailid);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "iccontactperson", DbType.String, vGetProcCTCLtermParam.iccontactperson);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icdesignation", DbType.String, vGetProcCTCLtermParam.icdesignation);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icconnectivitymode", DbType.String, vGetProcCTCLtermParam.icconnectivitymode);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icapprovedpersonusingctcl", DbType.String, vGetProcCTCLtermParam.icapprovedpersonusingctcl);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icfathername", DbType.String, vGetProcCTCLtermParam.icfathername);
                // Date fields are passed as DbType.String, so their text format must be one the
                // procedure accepts.
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "iddateofbirth", DbType.String, vGetProcCTCLtermParam.iddateofbirth);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icresidentialaddress1", DbType.String, vGetProcCTCLtermParam.icresidentialaddress1);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icresidentialaddress2", DbType.String, vGetProcCTCLtermParam.icresidentialaddress2);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icresidentialaddress3", DbType.String, vGetProcCTCLtermParam.icresidentialaddress3);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icresidentialaddress4", DbType.String, vGetProcCTCLtermParam.icresidentialaddress4);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "inresidentialpincode", DbType.Int64, vGetProcCTCLtermParam.inresidentialpincode);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icpermanentaddress1", DbType.String, vGetProcCTCLtermParam.icpermanentaddress1);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icpermanentaddress2", DbType.String, vGetProcCTCLtermParam.icpermanentaddress2);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icpermanentaddress3", DbType.String, vGetProcCTCLtermParam.icpermanentaddress3);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icpermanentaddress4", DbType.String, vGetProcCTCLtermParam.icpermanentaddress4);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "inpermanentpincode", DbType.Int64, vGetProcCTCLtermParam.inpermanentpincode);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "ictradingmemberrelation", DbType.String, vGetProcCTCLtermParam.ictradingmemberrelation);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icctclidnoalloted", DbType.String, vGetProcCTCLtermParam.icctclidnoalloted);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "idctclidallotementdate", DbType.String, vGetProcCTCLtermParam.idctclidallotementdate);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "idctcliddisabledate", DbType.String, vGetProcCTCLtermParam.idctcliddisabledate);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icnatureofpayment", DbType.String, vGetProcCTCLtermParam.icnatureofpayment);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icctclidstatus", DbType.String, vGetProcCTCLtermParam.icctclidstatus);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icncfmregistration", DbType.String, vGetProcCTCLtermParam.icncfmregistration);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "idncfmvalidupto", DbType.String, vGetProcCTCLtermParam.idncfmvalidupto);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icctclidpurpose", DbType.String, vGetProcCTCLtermParam.icctclidpurpose);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icnameofsubbroker", DbType.String, vGetProcCTCLtermParam.icnameofsubbroker);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icsubbrokersebiregno", DbType.String, vGetProcCTCLtermParam.icsubbrokersebiregno);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icauthorisedpersonname", DbType.String, vGetProcCTCLtermParam.icauthorisedpersonname);
                moDatabase.AddInParameter(dbCtxGetExELTALIOTermCmd, "icmapindetails", DbType.String, vGetProcCTCLtermParam.icmapindetails);

                int filled = moDatabase.ExecuteNonQuery(dbCtxGetExELTALIOTermCmd);
                sReturnMessage = "Total No of Records : ";

                // This uses the first letter of UserAction. An empty or null UserAction throws
                // here after the procedure has already run, and its message is returned instead of
                // the success text.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Option98", "ELTALIO Terminal Master",
                        1220, UserAction.Substring(0, 1), "", "", 0, true, 1);
            }
            catch (Exception ex)
            {
                // Failures are reported only through the returned text; nothing is logged here.
                sReturnMessage = ex.Message;
            }
            finally
            {
                // The command is disposed on both the success and the failure path.
                if (dbCtxGetExELTALIOTermCmd != null)
                    dbCtxGetExELTALIOTermCmd.Dispose();
            }
            return sReturnMessage;
        }
    }
}
