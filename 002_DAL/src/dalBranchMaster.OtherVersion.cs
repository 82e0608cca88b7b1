/*
 * Reads and writes branch master rows in cdsl_branchmaster for the current user's firm. The
 * constructor stores the user and resolves a Database from it through DBHelper, and each method
 * runs its command through that Database. GetBranchMasterView builds a firm-filtered select,
 * optionally paged and paired with a count query. GetBranchMasterDetails returns the column layout
 * with no rows, along with further cursor outputs. GetBranchMasterUpdate records an option-history
 * entry and then passes the branch fields of a BranchMasterParam to a stored procedure. Commands
 * are disposed in finally blocks whether execution succeeds or throws.
 */
#region USING DIRECTIVES

using System;
using System.Data;
using Model;
using System.Data.Common;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;

#endregion

namespace DAL
{
    public class dalBranchMaster
    {
        #region DECLARATION
        /// <summary>
        /// Resolved once in the constructor from the current user, so an instance stays bound to
        /// that user's database for all of its calls.
        /// </summary>
        Database objDB;
        Model.modUser objUser;

        /// <summary>
        /// The user must be assigned before GetDatabase runs, because the CurrUserObj getter is
        /// what it receives; swapping the two lines would pass null.
        /// </summary>
        public dalBranchMaster(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            objDB = DBHelper.GetDatabase(CurrUserObj);
        }
        private modUser CurrUserObj
        {
            set { objUser = value; }
            get { return objUser; }
        }
        #endregion

        #region SELECT METHODS

        /// <summary>
        /// A null vRecordnumber selects list mode: the firm's rows that pass the operator filter,
        /// ordered by record number, paged unless AllRecords is true, and followed by a count
        /// query. A non-null value selects lookup mode. With SearchRecord true, rows are narrowed
        /// to cf_owncode equal to lcOownCode; otherwise they are narrowed to record numbers at or
        /// above vRecordnumber.
        /// </summary>
        public DataSet GetBranchMasterView(int? vRecordnumber, bool AllRecords,
                      out int Count, bool SearchRecord, string lcOownCode)
        {
            DataSet resultDS = new DataSet();
            DbCommand objDbCmd = null;
            // The library object supplies the operator filter text used in both the row query and
            // the count query.
            Ldcommon.ldclasslibrary objldclasslibrary = new Ldcommon.ldclasslibrary();
            string OperatorBranchLimit = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
            string sql = String.Empty;
            try
            {
                // C# requires the out parameter to be assigned before a normal return. It stays 0
                // here; in list mode the total comes back instead as the count query's result
                // inside the DataSet.
                Count = 0;
                // cf_useraction falls back to 'INSERT' through Nvl when the column is null. The
                // two date columns are formatted as DD/MM/YYYY strings and carry no alias. Several
                // columns, such as cf_branchactive, cf_email, cf_branchcode and CF_branchname, are
                // selected twice.
                sql = "SELECT cf_branchcode, CF_BRANCHNAME,cf_defaultcode, "
                + "CF_EMAIL, CF_FTPDIR, CF_AUTHSIGN1, CF_AUTHSIGN2, "
                + "CF_ADDRESS1, CF_ADDRESS2, CF_ADDRESS3, "
                + "cf_ctclbranchcode, cf_ctcldealercode, cf_robranchcode, cf_hdfcprintlocation, "
                + "cf_utiprintlocation,cf_citiprintlocation, cf_branchactive, cf_telephone1, "
                + "cf_branchtype, cf_contactperson,To_Char(CF_OPENDATE,'DD/MM/YYYY'), "
                + "To_Char(CF_CLOSEDATE,'DD/MM/YYYY'),cf_iciciciprintlocation, "
                + "cf_scbbankprintlocation, cf_idbibankprintlocation, "
                + "cf_mobileno, cf_ctclipaddress, Nvl(cf_useraction,'INSERT') cf_useraction, cf_yesbankprintlocation, "
                + "Cf_Sub_Branch_Type, Cf_Service_Branch, Cf_FO_front_office_code,cf_cur_front_office_code,Cf_print_Branch,cf_noofcopies, "
                + "cf_branchpincode, cf_branchcity, cf_branchstate, cf_branchcountry, cf_branchactive, cf_email, cf_branchcode, CF_branchname, "
                + "cf_panno, cf_apregistrationno "
                + "FROM cdsl_branchmaster "
                + "WHERE cf_firmnumber=";

				// The firm number is placed inside a quoted literal. Loginoperatorfilter then
				// appends the library's operator condition over cf_branchcode and cf_owncode, and
				// the count query below repeats the same call.
				sql += "'"+ CurrUserObj.FirmNumber+"'" + objldclasslibrary.Loginoperatorfilter("cf_branchcode", "cf_owncode", 1, true);

                if (vRecordnumber == null)
                {
                    sql += "ORDER BY CF_RECORDNUMBER";
                    if (!AllRecords)
                    {
                        // PaginateData appends the paging clause, so list mode returns one page
                        // unless AllRecords is true.
                        sql += DBConnection.PaginateData();
                    }
                    // The count uses the same firm and operator filter as the row query, so the
                    // total matches the unpaged list. QueryCreator combines the two parts into one
                    // command text.
                    string[] vQueryParts = { sql, "\nSELECT count(rowid) FROM cdsl_branchmaster WHERE cf_firmnumber='" + CurrUserObj.FirmNumber + "'" + objldclasslibrary.Loginoperatorfilter("cf_branchcode", "cf_owncode", 1, true) };
                    sql = DBHelper.QueryCreator(vQueryParts);
                }
                else
                {
                    if (SearchRecord)
                    {
                        // Single quotes are doubled so that a code such as O'K stays inside the
                        // literal; a null lcOownCode becomes an empty string.
                        sql += "AND cf_owncode='" + (lcOownCode ?? string.Empty).Replace("'", "''") + "'";
                    }
                    else
                    {
                        // vRecordnumber is an int, so it is appended unquoted; for example, 250
                        // gives "AND CF_RECORDNUMBER>=250 ".
                        sql += "AND CF_RECORDNUMBER>=" + vRecordnumber + " ";
                    }
                }

                objDbCmd = objDB.GetSqlStringCommand(sql);
                // Named cursor outputs are attached to the command before execution, and
                // ExecuteDataSet collects the results into resultDS.
                DBHelper.AddCursor(ref objDbCmd, "V_REC");
                DBHelper.AddCursor(ref objDbCmd, "V_RESULT");
                resultDS = objDB.ExecuteDataSet(objDbCmd);
            }
            finally
            {
                if (objDbCmd != null)
                    objDbCmd.Dispose();
            }
            return resultDS;
        }



        /// <summary>
        /// The query ends in "where 1=2", so it returns no rows, only the column layout of the
        /// branch master. Seven cursor outputs are bound alongside it.
        /// </summary>
        public DataSet GetBranchMasterDetails()
        {
            DataSet resultDS = new DataSet();
            DbCommand objDbCmd = null;
            string sql = string.Empty;
            // Unlike the view query, this adds CF_FIRMNUMBER, CF_FINANCIALYEAR, CF_IMPORT_TYPE and
            // CF_RECORDNUMBER, and aliases the formatted dates back to their column names.
            string[] vQueryParts = {	"SELECT CF_FIRMNUMBER, CF_FINANCIALYEAR, CF_BRANCHCODE, "
									+	"CF_BRANCHNAME, CF_DEFAULTCODE, CF_EMAIL, CF_FTPDIR, "
									+	"CF_AUTHSIGN1, CF_AUTHSIGN2, CF_ADDRESS1, CF_ADDRESS2, "
									+	"CF_ADDRESS3, CF_CTCLBRANCHCODE, CF_CTCLDEALERCODE, "
									+	"CF_ROBRANCHCODE, Cf_hdfcprintlocation, Cf_utiprintlocation, "
									+	"cf_citiprintlocation, cf_branchactive, cf_telephone1, cf_branchtype, cf_contactperson, "
									+	"To_Char(CF_OPENDATE,'DD/MM/YYYY') CF_OPENDATE, "
									+	"To_Char(CF_CLOSEDATE,'DD/MM/YYYY') CF_CLOSEDATE, CF_IMPORT_TYPE, CF_RECORDNUMBER, "
									+	"cf_iciciciprintlocation,cf_scbbankprintlocation,cf_idbibankprintlocation, "
									+	"cf_mobileno,cf_ctclipaddress,cf_useraction, cf_yesbankprintlocation, "
									+	"cf_defaultcode,Cf_Sub_Branch_Type,Cf_Service_Branch, "
									+	"Cf_FO_Front_Office_Code,Cf_Cur_Front_Office_Code,Cf_Print_Branch,CF_NOOFCOPIES, "
									+	"cf_branchpincode,cf_branchcity,cf_branchstate,cf_branchcountry, "
									+	"cf_authsign1, cf_authsign2,cf_panno,cf_apregistrationno "
									+	"FROM CDSL_BRANCHMASTER where 1=2" };
            try
            {
                sql += DBHelper.QueryCreator(vQueryParts);
                objDbCmd = objDB.GetSqlStringCommand(sql);
                DBHelper.AddCursor(ref objDbCmd, "V_ROWID");
                DBHelper.AddCursor(ref objDbCmd, "CUR_HELP_MASTER");
                DBHelper.AddCursor(ref objDbCmd, "CUR_HELP_POSTFIX");
                DBHelper.AddCursor(ref objDbCmd, "CUR_HELPFILTER");
                DBHelper.AddCursor(ref objDbCmd, "CUR_CONTROLUI");
                DBHelper.AddCursor(ref objDbCmd, "MAX_RECORD");
                DBHelper.AddCursor(ref objDbCmd, "V_INFO");
                resultDS = objDB.ExecuteDataSet(objDbCmd);
            }
            finally
            {
                if (objDbCmd != null)
                    objDbCmd.Dispose();
            }
            return resultDS;
        }


        /// <summary>
        /// UserAction must be "ADD", "MODIFY" or "DELETE" for the history entry and parameters to
        /// be built. Returns "Saved" on success or the exception message on failure, so errors
        /// reach callers as a string and not as a throw.
        /// </summary>
        public string GetBranchMasterUpdate(BranchMasterParam vBranchMasterParam, string UserAction)
        {
            string sResult = null;
            DbCommand objDbCmd = null;
            string lcsqlins;
            try
            {
                if ((UserAction == "ADD") || (UserAction == "MODIFY") || (UserAction == "DELETE"))
                {
                    // Example: icbranchcode " B01 " with "MODIFY" yields "Branchmaster
                    // added/modified/deleted,B01,Modify,". The Trim call throws if icbranchcode is
                    // null, which is caught below.
                    lcsqlins = "Branchmaster added/modified/deleted," + vBranchMasterParam.icbranchcode.Trim() + "," + (UserAction == "ADD" ? "Add" : UserAction == "MODIFY" ? "Modify" : "Delete") + ",";
                    // The history entry is written before the procedure runs, so it is recorded
                    // even when the save then fails.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("CDSL_BRANCHMASTER", lcsqlins, 1844, "", "", "", 0, true);
                    objDbCmd = objDB.GetStoredProcCommand("INITCONFIG.PROD_BRANCHMASTER");
                    // Parameter names must match those declared by INITCONFIG.PROD_BRANCHMASTER.
                    // The procedure receives the action from vBranchMasterParam.icuseraction;
                    // UserAction only gates this block and labels the history line.
                    objDB.AddInParameter(objDbCmd, "PRIN_FIRMNUMBER", DbType.String, vBranchMasterParam.icfirmnumber);
                    objDB.AddInParameter(objDbCmd, "PRIN_FINANCIALYEAR", DbType.String, vBranchMasterParam.icfinancialyear);
                    objDB.AddInParameter(objDbCmd, "PRIN_BRANCHCODE", DbType.String, vBranchMasterParam.icbranchcode);
                    objDB.AddInParameter(objDbCmd, "PRIN_BRANCHNAME", DbType.String, vBranchMasterParam.icbranchname);
                    objDB.AddInParameter(objDbCmd, "PRIN_DEFAULTCODE", DbType.String, vBranchMasterParam.icdefaultcode);
                    objDB.AddInParameter(objDbCmd, "PRIN_EMAIL", DbType.String, vBranchMasterParam.icemail);
                    objDB.AddInParameter(objDbCmd, "PRIN_FTPDIR", DbType.String, vBranchMasterParam.icftpdir);
                    objDB.AddInParameter(objDbCmd, "PRIN_AUTHSIGN1", DbType.String, vBranchMasterParam.icauthsign1);
                    objDB.AddInParameter(objDbCmd, "PRIN_AUTHSIGN2", DbType.String, vBranchMasterParam.icauthsign2);
                    objDB.AddInParameter(objDbCmd, "PRIN_ADDRESS1", DbType.String, vBranchMasterParam.icaddress1);
                    objDB.AddInParameter(objDbCmd, "PRIN_ADDRESS2", DbType.String, vBranchMasterParam.icaddress2);
                    objDB.AddInParameter(objDbCmd, "PRIN_ADDRESS3", DbType.String, vBranchMasterParam.icaddress3);
                    objDB.AddInParameter(objDbCmd, "PRIN_CTCLBRANCHCODE", DbType.String, vBranchMasterParam.icctclbranchcode);
                    objDB.AddInParameter(objDbCmd, "PRIN_CTCLDEALERCODE", DbType.String, vBranchMasterParam.icctcldealercode);
                    objDB.AddInParameter(objDbCmd, "PRIN_ROBRANCHCODE", DbType.String, vBranchMasterParam.icrocode);
                    objDB.AddInParameter(objDbCmd, "PRIN_HDFCPRINTLOCATION", DbType.String, vBranchMasterParam.ichdfcprintlocation);
                    objDB.AddInParameter(objDbCmd, "PRIN_UTIPRINTLOCATION", DbType.String, vBranchMasterParam.icutiprintlocation);
                    objDB.AddInParameter(objDbCmd, "PRIN_CITIPRINTLOCATION", DbType.String, vBranchMasterParam.iccitiprintlocation);
                    objDB.AddInParameter(objDbCmd, "PRIN_BRANCHACTIVE", DbType.String, vBranchMasterParam.icbranchactive);
                    objDB.AddInParameter(objDbCmd, "PRIN_TELEPHONE1", DbType.String, vBranchMasterParam.ictelephone1);
                    objDB.AddInParameter(objDbCmd, "PRIN_BRANCHTYPE", DbType.String, vBranchMasterParam.icbranchtype);
                    objDB.AddInParameter(objDbCmd, "PRIN_CONTACTPERSON", DbType.String, vBranchMasterParam.iccontactperson);
                    // Open and close dates are passed as strings, so their format is whatever the
                    // caller put in BranchMasterParam.
                    objDB.AddInParameter(objDbCmd, "PRIN_OPENDATE", DbType.String, vBranchMasterParam.idopendate);
                    objDB.AddInParameter(objDbCmd, "PRIN_CLOSEDATE", DbType.String, vBranchMasterParam.idclosedate);
                    objDB.AddInParameter(objDbCmd, "PRIN_ICICICIPRINTLOCATION", DbType.String, vBranchMasterParam.iciciciprintlocation);
                    objDB.AddInParameter(objDbCmd, "PRIN_SCBBANKPRINTLOCATION", DbType.String, vBranchMasterParam.icscbprintlocation);
                    objDB.AddInParameter(objDbCmd, "PRIN_IDBIBANKPRINTLOCATION", DbType.String, vBranchMasterParam.icidbiprintlocation);
                    objDB.AddInParameter(objDbCmd, "PRIN_MOBILENO", DbType.String, vBranchMasterParam.icmobileno);
                    objDB.AddInParameter(objDbCmd, "PRIN_CTCLIPADDRESS", DbType.String, vBranchMasterParam.icctclipaddress);
                    objDB.AddInParameter(objDbCmd, "PRIN_USERACTION", DbType.String, vBranchMasterParam.icuseraction);
                    objDB.AddInParameter(objDbCmd, "PRIN_YESBANKPRINTLOCATION", DbType.String, vBranchMasterParam.icyesbankprintlocation);
                    objDB.AddInParameter(objDbCmd, "PRIN_SUB_BRANCH_TYPE", DbType.String, vBranchMasterParam.icsubbranchtype);
                    objDB.AddInParameter(objDbCmd, "PRIN_SERVICE_BRANCH", DbType.String, vBranchMasterParam.icservicebranch);
                    objDB.AddInParameter(objDbCmd, "PRIN_FO_FRONT_OFFICE_CODE", DbType.String, vBranchMasterParam.icFoFrontCode);
                    objDB.AddInParameter(objDbCmd, "PRIN_CUR_FRONT_OFFICE_CODE", DbType.String, vBranchMasterParam.icCurFrontCode);
                    objDB.AddInParameter(objDbCmd, "PRIN_PRINT_BRANCH", DbType.String, vBranchMasterParam.icPrintBranch);
                    // Copy count and pincode are the only numeric parameters and are sent as
                    // Double.
                    objDB.AddInParameter(objDbCmd, "PRIN_NOOFCOPIES", DbType.Double, vBranchMasterParam.innoofcopies);
                    objDB.AddInParameter(objDbCmd, "PRIN_BRANCHPINCODE", DbType.Double, vBranchMasterParam.inbranchpincode);
                    objDB.AddInParameter(objDbCmd, "PRIN_BRANCHCITY", DbType.String, vBranchMasterParam.icbranchcity);
                    objDB.AddInParameter(objDbCmd, "PRIN_BRANCHSTATE", DbType.String, vBranchMasterParam.icbranchstate);
                    objDB.AddInParameter(objDbCmd, "PRIN_BRANCHCOUNTRY", DbType.String, vBranchMasterParam.icbranchcountry);
                    objDB.AddInParameter(objDbCmd, "PRIN_PANNUMBER", DbType.String, vBranchMasterParam.icPannumber);
                    objDB.AddInParameter(objDbCmd, "PRIN_APREGISTRATIONNO", DbType.String, vBranchMasterParam.icApregistrationno);
                }
                objDB.ExecuteNonQuery(objDbCmd);
                sResult = "Saved";

            }
            catch (Exception ex)
            {
                // The message replaces "Saved", so callers distinguish success by comparing the
                // result with that literal.
                sResult = ex.Message;
            }
            finally
            {
                if (objDbCmd != null)
                    objDbCmd.Dispose();
            }
            return sResult;
        }


        #endregion




    }
}
