/*
 * Reads and writes branch master rows in isbrmast for the current user's firm, and loads the firm,
 * service, year and client-setting lookups that branch editing draws on. The constructor binds the
 * instance to one user's Database and creates a ldclasslibrary object kept for the
 * segment-activation call. GetBranchMasterView builds an aliased select in list, search or
 * next-page mode. GetBranchMasterDetails runs seven fixed lookup queries as one command.
 * GetBranchMasterUpdate writes option history and a log line, then sends the branch fields to
 * SP_ABRANCHMASTERUPDATE. The two methods that call DBConnection.Initconnection release it with
 * DBConnection.Kill in finally blocks, and commands are disposed the same way.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using Model;
using Ldcommon;
using DAL;

namespace DAL
{
    public class dalBranchMaster : DalDispose
    {
        /// <summary>
        /// Resolved once from the user in the constructor; every command in this class runs through
        /// it.
        /// </summary>
        Database DB;
        modUser mCurrUserObj;
        /// <summary>
        /// Held across calls: GetBranchSegmentActivation connects it, reads its error message and
        /// kills its connection on each call.
        /// </summary>
        Ldcommon.ldclasslibrary objLddl = null;
        /// <summary>
        /// CurrUserObj is assigned first because GetDatabase reads it through the property.
        /// </summary>
        public dalBranchMaster(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            this.DB = DBHelper.GetDatabase(CurrUserObj);
            this.objLddl = new Ldcommon.ldclasslibrary();
        }

        private modUser CurrUserObj
        {
            set { this.mCurrUserObj = value; }
            get { return this.mCurrUserObj; }
        }
        /// <summary>
        /// With vRecordnumber null, this returns the firm's operator-filtered rows ordered by
        /// ROWID, at most 200 unless AllRecords is true, plus a count query. With SearchRecord
        /// true, it returns the row whose ibbranchcode equals lcOownCode. Otherwise it returns the
        /// next 100 rows whose rowid is greater than vRecordnumber; for example, 500 appends "AND
        /// ob.rowid&gt;500 ORDER BY ob.rowid OFFSET 0 ROWS FETCH NEXT 100 ROWS ONLY".
        /// </summary>
        public DataSet GetBranchMasterView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode)
        {
            DataSet ds = new DataSet();
            DbCommand DBC = null;
            Ldcommon.ldclasslibrary objLDD = new Ldcommon.ldclasslibrary();
            // Initconnection opens a connection on objLDD, and the finally block kills it on both
            // success and failure.
            string strLDConnection = DBConnection.Initconnection(this.CurrUserObj, objLDD);
            string strSQLQry = string.Empty;
            try
            {
                // Never changed after this; in list mode the total arrives as the COUNT column of
                // the second query's result.
                Count = 0;
                // Each ib/in column is aliased to the matching BranchMasterParam member name, such
                // as ibbranchcode to icbranchcode. icuseraction is returned as an empty literal,
                // not read from the table.
                strSQLQry += "select ob.ibfirmnumber icfirmnumber,ob.ibfinancialyear icfinancialyear,ob.ibbranchcode icbranchcode,";
                strSQLQry += "ob.ibbranchname icbranchname,ob.ibdefaultcode icdefaultcode,ob.ibemail icemail,ob.ibftpdir icftpdir,";
                strSQLQry += "ob.ibauthsign1 icauthsign1,ob.ibauthsign2 icauthsign2,ob.ibaddress1 icaddress1,";
                strSQLQry += "ob.ibaddress2 icaddress2,ob.ibaddress3 icaddress3,";
                strSQLQry += "ob.ibctclbranchcode icctclbranchcode,ob.ibctcldealercode icctcldealercode,ob.ibrocode icrocode,ob.ibhdfcprintlocation ichdfcprintlocation,ob.ibutiprintlocation icutiprintlocation,";
                strSQLQry += "ob.ibcitiprintlocation iccitiprintlocation,ob.ibbranchactive icbranchactive,ob.ibtelephone1 ictelephone1,";
                strSQLQry += "ob.ibbranchtype icbranchtype,ob.ibcontactperson iccontactperson,ob.ibopendate idopendate,";
                strSQLQry += "ob.ibclosedate idclosedate,ob.ibiciciprintlocation iciciciprintlocation,ob.ibscbprintlocation icscbprintlocation,";
                strSQLQry += "ob.ibidbiprintlocation icidbiprintlocation, ob.ibmobileno icmobileno,ob.ibctclipaddress icctclipaddress,'' icuseraction,ob.IBYESBANKPRINTLOCATION icyesbankprintlocation,";
                strSQLQry += "ob.ibsubbranchtype icsubbranchtype,ob.ibservicebranch icservicebranch,ob.ibfofrontcode icFoFrontCode,ob.ibcurfrontcode icCurFrontCode,";
                strSQLQry += "ob.ibprintbranch icPrintBranch,ob.inoofcopies innoofcopies,ob.inbranchpincode inbranchpincode,";
                strSQLQry += "ob.ibbranchcity icbranchcity,ob.ibbranchstate icbranchstate,ob.ibbranchcountry icbranchcountry,";
                strSQLQry += "ob.ibpannumber icPannumber,ob.ibapregistrationno icApregistrationno,ob.ibsegmentdetails icSegmentdetails,";
                strSQLQry += "ob.IBKOTAKPRINTLOCATION ickotakprintlocation,ob.iblocationcode iclocationcode,ob.inloccode inloccode";
                strSQLQry += " from isbrmast ob";
                if (!vRecordnumber.HasValue)
                {
                    strSQLQry += " WHERE ob.ibfirmnumber='" + CurrUserObj.FirmNumber + "'";
                    // The library's operator filter is applied to IBBRANCHCODE; each branch below
                    // repeats it, so no mode skips the restriction.
                    strSQLQry += objLDD.Loginoperatorfilter("IBBRANCHCODE", "IBBRANCHCODE", 1);
                    strSQLQry += " ORDER BY ob.ROWID";
                    if (!AllRecords)
                        strSQLQry += " OFFSET 0 ROWS FETCH NEXT 200 ROWS ONLY";
                    // The count applies the same firm and operator filter but no paging, so it
                    // reports the full total the list could show.
                    strSQLQry = DBHelper.QueryCreator(strSQLQry, "SELECT COUNT(*) AS COUNT FROM isbrmast ob WHERE ob.ibfirmnumber='" + CurrUserObj.FirmNumber + "'" + objLDD.Loginoperatorfilter("IBBRANCHCODE", "IBBRANCHCODE", 1));
                }
                else
                {
                    if (SearchRecord)
                    {
                        // Quotes in the code are doubled and null becomes empty, so O'K is matched
                        // as the literal 'O''K'.
                        strSQLQry += " WHERE ob.ibfirmnumber='" + CurrUserObj.FirmNumber + "'" + objLDD.Loginoperatorfilter("IBBRANCHCODE", "IBBRANCHCODE", 1) + " AND ob.ibbranchcode='" + (lcOownCode ?? string.Empty).Replace("'", "''") + "'";
                    }
                    else
                    {
                        // The strict greater-than, together with ordering by rowid, starts the
                        // page just after the row passed in, so that row is not repeated.
                        strSQLQry += " WHERE ob.ibfirmnumber='" + CurrUserObj.FirmNumber + "'" + objLDD.Loginoperatorfilter("IBBRANCHCODE", "IBBRANCHCODE", 1) + " AND ob.rowid>" + vRecordnumber + " ORDER BY ob.rowid OFFSET 0 ROWS FETCH NEXT 100 ROWS ONLY";
                    }
                }

                DBC = DB.GetSqlStringCommand(strSQLQry);
                DBHelper.AddCursor(ref DBC, "v_cursor");
                DBHelper.AddCursor(ref DBC, "v_cursor1");
                ds = DB.ExecuteDataSet(DBC);
            }
            finally
            {
                if (DBC != null) DBC.Dispose();
                // Runs even when the query throws, so the connection opened above does not outlive
                // the call.
                DBConnection.Kill(objLDD);
            }
            return ds;
        }
        /// <summary>
        /// Reads branch segment activation through AldeRia. The library reports failure through
        /// gcErrormessage rather than by throwing, so the message is checked and rethrown here.
        /// </summary>
        public DataTable GetBranchSegmentActivation(int tnDatasessionid, int tnAngleselection, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            try
            {
                DataTable dt = new DataTable();
                Ldcommon.ldclasslibrary objLD = new Ldcommon.ldclasslibrary();
                // The connection is opened on the shared objLddl, which is the object passed into
                // getBranchsegactivate and whose gcErrormessage is read afterwards. The session id
                // argument is not forwarded; 0 is passed in its place.
                DBConnection.Initconnection(this.CurrUserObj, objLddl);
                dt = objLD.getBranchsegactivate(0, tnAngleselection, tcBackend, tcDbfalias, tcMainstring, tcSubstring, objLddl);
                string lErr = objLddl.gcErrormessage;
                // ErrorHelper.HasError decides whether the message text counts as an error; if it
                // does, the text becomes the exception message.
                if (ErrorHelper.HasError(lErr))
                    throw new Exception(lErr);
                return dt;
            }
            finally
            {
                // Kill runs after the rethrow as well, releasing the connection opened on objLddl.
                DBConnection.Kill(objLddl);
            }
        }
        /// <summary>
        /// Builds seven independent lookup queries and runs them as one command with cursor
        /// outputs. There is no firm filter, so the results cover every firm or the whole settings
        /// table.
        /// </summary>
        public DataSet GetBranchMasterDetails()
        {
            DataSet ds = new DataSet();
            DbCommand DBC = null;

            string strSQLQry = string.Empty;
            string[] strQueries = new string[7];
            // Firm numbers from CONTROL, with duplicates removed by UNIQUE.
            strQueries[0] = "SELECT UNIQUE FIRMNUMBER ICFIRMNUMBER FROM CONTROL ";
            // Firm name padded to 50 characters, with address, area, state and country joined
            // through FIRMLOCATION and LOCATIONCODE. The MIN(ROWID) subquery keeps one row per
            // firm number.
            strQueries[1] = "SELECT RPAD(A.FIRMNAME,50) ICFIRMNAME,A.FIRMADDRESS1 ICADDRESS1,";
            strQueries[1] += "A.FIRMADDRESS2 ICADDRESS2,A.FIRMADDRESS3 ICADDRESS3,A.FIRMLOCATION ICCITY,";
            strQueries[1] += "AREA.CURRENT ICCURRENT,A.FIRMPIN ICPIN,LOCATION.STATE ICSTATE,";
            strQueries[1] += "LOCATION.COUNTRY ICCOUNTRY FROM FIRM A,AREACODES AREA,";
            strQueries[1] += "LOCATION WHERE A.FIRMLOCATION=AREA.AREACODE ";
            strQueries[1] += "AND AREA.LOCATIONCODE=LOCATION.LOCATIONCODE AND ";
            strQueries[1] += "A.ROWID=(SELECT MIN(ROWID) FROM FIRM WHERE FIRMNUMBER=A.FIRMNUMBER)  ";
            // Active services of type 'LD', with firm number and service code padded to 10 and 25
            // characters. ISPSERVICEACTIVE 1 is shown as 'TRUE', and services with no display
            // order sort last as 999.
            strQueries[2] = "SELECT RPAD(A.FIRMNUMBER,10) ICFIRMNUMBER ,";
            strQueries[2] += "RPAD(A.ISPINTERNALSERVICECODE,25) ICSERVICECODE ,";
            strQueries[2] += "DECODE(A.ISPSERVICEACTIVE,1,'TRUE','FALSE') ICSERVICEACTIVE,";
            strQueries[2] += "A.ROWID,ISPSERVICETAX ICSERTAX FROM ISBSERVICES A,ISGSERVICES B ";
            strQueries[2] += "WHERE ISPINTERNALSERVICECODE = ISGINTERNALSERVICECODE AND ";
            strQueries[2] += "ISGTYPEOFSERVICE = 'LD' AND A.ISPFIRMNUMBER=B.ISGFIRMNUMBER AND ";
            strQueries[2] += "A.ISPSERVICEACTIVE=1 ORDER BY NVL(ISPDISPLAYORDER,999) ";
            // Takes the first ISSACTIVEYRFIN row per firm (MIN(ROWID) grouped by firm) with its
            // year details. ICCURRENTYEAR is 'TRUE' when CURRENTYEARCODE equals that row's
            // YEARCODE.
            strQueries[3] = "SELECT RPAD(A.FIRMNUMBER,10) ICFIRMNUMBER,RPAD(A.YEARCODE,6) ICYEARCODE, ";
            strQueries[3] += "YEARMASTER.DESCRIPTION ICYEARDESCN,YEARMASTER.STARTDATE ICSTARTDATE ,";
            strQueries[3] += "YEARMASTER.ENDDATE ICENDDATE,DECODE(A.CURRENTYEARCODE,A.YEARCODE,'TRUE','FALSE') ICCURRENTYEAR FROM YEARMASTER,";
            strQueries[3] += " ISSACTIVEYRFIN A ,(SELECT MIN(ROWID) RI ,FIRMNUMBER FROM ISSACTIVEYRFIN GROUP BY FIRMNUMBER) B WHERE A.FIRMNUMBER";
            strQueries[3] += "=B.FIRMNUMBER AND A.ROWID=B.RI AND A.YEARCODE=YEARMASTER.YEARCODE ";
            // A null ISGSETTINGTYPE counts as 0 here, so those rows are kept; only type 3 is
            // excluded.
            strQueries[4] = "SELECT RPAD(FIRMNUMBER,10) ICFIRMNUMBER FROM ISGCLIENTSETTINGS ";
            strQueries[4] += "WHERE NVL(ISGSETTINGTYPE,0) <> 3 ";
            strQueries[5] = "SELECT NVL(ISGIAACTIVE,0) ISGIAACTIVE FROM ISGCLIENTSETTINGS ";
            // Own codes are right-padded with spaces to 5 characters, so 'AB' becomes 'AB   '. The
            // values come from the first settings row by ROWID.
            strQueries[6] = "SELECT RPAD(NVL(ISGCAOWNCODE,''),5,' ') ISGCAOWNCODE, ";
            strQueries[6] += "RPAD(NVL(ISGCLOWNCODE,''),5,' ') ISGCLOWNCODE, ";
            strQueries[6] += "ISGCLCATEGORY FROM ISGCLIENTSETTINGS ";
            strQueries[6] += "WHERE ROWID=(SELECT MIN(ROWID) FROM ISGCLIENTSETTINGS )";
            try
            {
                // QueryCreator joins the seven strings into a single command text.
                strSQLQry += DBHelper.QueryCreator(strQueries);

                DBC = DB.GetSqlStringCommand(strSQLQry);
                DBHelper.AddCursor(ref DBC, "v_cur_cntrl");
                DBHelper.AddCursor(ref DBC, "v_cur_firm");
                DBHelper.AddCursor(ref DBC, "v_cur_services");
                DBHelper.AddCursor(ref DBC, "v_cur_year");
                DBHelper.AddCursor(ref DBC, "v_cur6");
                DBHelper.AddCursor(ref DBC, "v_cur7");
                DBHelper.AddCursor(ref DBC, "v_cur8");
                DBHelper.AddCursor(ref DBC, "v_cur9");
                ds = DB.ExecuteDataSet(DBC);
            }
            finally
            {
                if (DBC != null) DBC.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// UserAction is compared with the names of trnAction.Insert, Update and Delete. The method
        /// returns "YES" on success, or the exception message when history, logging or the
        /// procedure throws.
        /// </summary>
        public string GetBranchMasterUpdate(BranchMasterParam vBranchMasterParam, string UserAction)
        {
            string vRetStr = null;
            DbCommand DBC = null;

            try
            {
                if (UserAction == trnAction.Insert.ToString() || UserAction == trnAction.Update.ToString() || UserAction == trnAction.Delete.ToString())
                {
                    // Example: icbranchcode "B01 " with the Update name yields "RECORD MODIFIED AT
                    // BRANCH LEVEL FOR BRANCH CODE = B01 , ACTION = UPDATE". Trim throws on a null
                    // code, and that exception is caught below.
                    string strOpHistoryMain = "RECORD MODIFIED AT BRANCH LEVEL FOR BRANCH CODE = " + vBranchMasterParam.icbranchcode.Trim() + " , ACTION = " + (UserAction == trnAction.Insert.ToString() ? "INSERT" : UserAction == trnAction.Update.ToString() ? "UPDATE" : "DELETE");
                    dalLDClassLibrary ldLibrary = new dalLDClassLibrary(CurrUserObj);
                    // History and the log line are both written before the procedure runs, so they
                    // exist even when the save fails.
                    ldLibrary.OptionHistory("isbrmast", strOpHistoryMain, 1844, "", "", "", 0, true, 1);

                    // The log line lists the branch fields comma-separated, in the same order as
                    // the procedure parameters, with a trailing ", ". The numeric fields are
                    // converted through ToString.
                    bllBase.WriteLog("BranchMaster", vBranchMasterParam.icfirmnumber + ", " + vBranchMasterParam.icfinancialyear + ", " + vBranchMasterParam.icbranchcode +
                        ", " + vBranchMasterParam.icbranchname + ", " + vBranchMasterParam.icdefaultcode +
                        ", " + vBranchMasterParam.icemail + ", " + vBranchMasterParam.icftpdir +
                        ", " + vBranchMasterParam.icauthsign1 + ", " + vBranchMasterParam.icauthsign2 +
                        ", " + vBranchMasterParam.icaddress1 + ", " + vBranchMasterParam.icaddress2 +
                        ", " + vBranchMasterParam.icaddress3 + ", " + vBranchMasterParam.icctclbranchcode +
                        ", " + vBranchMasterParam.icctcldealercode + ", " + vBranchMasterParam.icrocode +
                        ", " + vBranchMasterParam.ichdfcprintlocation + ", " + vBranchMasterParam.icutiprintlocation +
                        ", " + vBranchMasterParam.iccitiprintlocation + ", " + vBranchMasterParam.icbranchactive +
                        ", " + vBranchMasterParam.ictelephone1 + ", " + vBranchMasterParam.icbranchtype +
                        ", " + vBranchMasterParam.iccontactperson + ", " + vBranchMasterParam.idopendate +
                        ", " + vBranchMasterParam.idclosedate + ", " + vBranchMasterParam.iciciciprintlocation +
                        ", " + vBranchMasterParam.icscbprintlocation + ", " + vBranchMasterParam.icidbiprintlocation +
                        ", " + vBranchMasterParam.icmobileno + ", " + vBranchMasterParam.icctclipaddress +
                        ", " + vBranchMasterParam.icuseraction + ", " + vBranchMasterParam.icyesbankprintlocation +
                        ", " + vBranchMasterParam.icsubbranchtype + ", " + vBranchMasterParam.icservicebranch + ", " + vBranchMasterParam.icFoFrontCode + ", " + vBranchMasterParam.icCurFrontCode + ", " + vBranchMasterParam.icPrintBranch + ", " + vBranchMasterParam.innoofcopies.ToString() + ", " + vBranchMasterParam.inbranchpincode.ToString() + ", " + vBranchMasterParam.icbranchcity + ", " + vBranchMasterParam.icbranchstate + ", " + vBranchMasterParam.icbranchcountry + ", " + vBranchMasterParam.icPannumber + ", " + vBranchMasterParam.icApregistrationno + ", " + vBranchMasterParam.icSegmentdetails + ", " + vBranchMasterParam.ickotakprintlocation + ", " + vBranchMasterParam.iclocationcode + ", " + vBranchMasterParam.inloccode.ToString()
                        + ", ", "BranchMasterUpdate");

                    // Parameter names carry the @ prefix and must match those declared by
                    // SP_ABRANCHMASTERUPDATE. Copy count, pincode and location code are sent as
                    // Double, and dates as strings.
                    DBC = DB.GetStoredProcCommand("SP_ABRANCHMASTERUPDATE");
                    DB.AddInParameter(DBC, "@ICFIRMNUMBER", DbType.String, vBranchMasterParam.icfirmnumber);
                    DB.AddInParameter(DBC, "@ICFINANCIALYEAR", DbType.String, vBranchMasterParam.icfinancialyear);
                    DB.AddInParameter(DBC, "@ICBRANCHCODE", DbType.String, vBranchMasterParam.icbranchcode);
                    DB.AddInParameter(DBC, "@ICBRANCHNAME", DbType.String, vBranchMasterParam.icbranchname);
                    DB.AddInParameter(DBC, "@ICDEFAULTCODE", DbType.String, vBranchMasterParam.icdefaultcode);
                    DB.AddInParameter(DBC, "@ICEMAIL", DbType.String, vBranchMasterParam.icemail);
                    DB.AddInParameter(DBC, "@ICFTPDIR", DbType.String, vBranchMasterParam.icftpdir);
                    DB.AddInParameter(DBC, "@ICAUTHSIGN1", DbType.String, vBranchMasterParam.icauthsign1);
                    DB.AddInParameter(DBC, "@ICAUTHSIGN2", DbType.String, vBranchMasterParam.icauthsign2);
                    DB.AddInParameter(DBC, "@ICADDRESS1", DbType.String, vBranchMasterParam.icaddress1);
                    DB.AddInParameter(DBC, "@ICADDRESS2", DbType.String, vBranchMasterParam.icaddress2);
                    DB.AddInParameter(DBC, "@ICADDRESS3", DbType.String, vBranchMasterParam.icaddress3);
                    DB.AddInParameter(DBC, "@ICCTCLBRANCHCODE", DbType.String, vBranchMasterParam.icctclbranchcode);
                    DB.AddInParameter(DBC, "@ICCTCLDEALERCODE", DbType.String, vBranchMasterParam.icctcldealercode);
                    DB.AddInParameter(DBC, "@ICROCODE", DbType.String, vBranchMasterParam.icrocode);
                    DB.AddInParameter(DBC, "@ICHDFCPRINTLOCATION", DbType.String, vBranchMasterParam.ichdfcprintlocation);
                    DB.AddInParameter(DBC, "@ICUTIPRINTLOCATION", DbType.String, vBranchMasterParam.icutiprintlocation);
                    DB.AddInParameter(DBC, "@ICCITIPRINTLOCATION", DbType.String, vBranchMasterParam.iccitiprintlocation);
                    DB.AddInParameter(DBC, "@ICBRANCHACTIVE", DbType.String, vBranchMasterParam.icbranchactive);
                    DB.AddInParameter(DBC, "@ICTELEPHONE1", DbType.String, vBranchMasterParam.ictelephone1);
                    DB.AddInParameter(DBC, "@ICBRANCHTYPE", DbType.String, vBranchMasterParam.icbranchtype);
                    DB.AddInParameter(DBC, "@ICCONTACTPERSON", DbType.String, vBranchMasterParam.iccontactperson);
                    DB.AddInParameter(DBC, "@IDOPENDATE", DbType.String, vBranchMasterParam.idopendate);
                    DB.AddInParameter(DBC, "@IDCLOSEDATE", DbType.String, vBranchMasterParam.idclosedate);
                    DB.AddInParameter(DBC, "@ICICICIPRINTLOCATION", DbType.String, vBranchMasterParam.iciciciprintlocation);
                    DB.AddInParameter(DBC, "@ICSCBPRINTLOCATION", DbType.String, vBranchMasterParam.icscbprintlocation);
                    DB.AddInParameter(DBC, "@ICIDBIPRINTLOCATION", DbType.String, vBranchMasterParam.icidbiprintlocation);
                    DB.AddInParameter(DBC, "@ICMOBILENO", DbType.String, vBranchMasterParam.icmobileno);
                    DB.AddInParameter(DBC, "@ICCTCLIPADDRESS", DbType.String, vBranchMasterParam.icctclipaddress);
                    DB.AddInParameter(DBC, "@ICUSERACTION", DbType.String, vBranchMasterParam.icuseraction);
                    DB.AddInParameter(DBC, "@ICYESBANKPRINTLOCATION", DbType.String, vBranchMasterParam.icyesbankprintlocation);
                    DB.AddInParameter(DBC, "@ICSUBBRANCHTYPE", DbType.String, vBranchMasterParam.icsubbranchtype);
                    DB.AddInParameter(DBC, "@ICSERVICEBRANCH", DbType.String, vBranchMasterParam.icservicebranch);
                    DB.AddInParameter(DBC, "@ICFOFRONTCODE", DbType.String, vBranchMasterParam.icFoFrontCode);
                    DB.AddInParameter(DBC, "@ICCURFRONTCODE", DbType.String, vBranchMasterParam.icCurFrontCode);
                    DB.AddInParameter(DBC, "@ICPRINTBRANCH", DbType.String, vBranchMasterParam.icPrintBranch);
                    DB.AddInParameter(DBC, "@INNOOFCOPIES", DbType.Double, vBranchMasterParam.innoofcopies);
                    DB.AddInParameter(DBC, "@INBRANCHPINCODE", DbType.Double, vBranchMasterParam.inbranchpincode);
                    DB.AddInParameter(DBC, "@ICBRANCHCITY", DbType.String, vBranchMasterParam.icbranchcity);
                    DB.AddInParameter(DBC, "@ICBRANCHSTATE", DbType.String, vBranchMasterParam.icbranchstate);
                    DB.AddInParameter(DBC, "@ICBRANCHCOUNTRY", DbType.String, vBranchMasterParam.icbranchcountry);
                    DB.AddInParameter(DBC, "@ICPANNUMBER", DbType.String, vBranchMasterParam.icPannumber);
                    DB.AddInParameter(DBC, "@ICAPREGISTRATIONNO", DbType.String, vBranchMasterParam.icApregistrationno);
                    DB.AddInParameter(DBC, "@ICSEGMENTDETAILS", DbType.String, vBranchMasterParam.icSegmentdetails);
                    DB.AddInParameter(DBC, "@ICKOTAKPRINTLOCATION", DbType.String, vBranchMasterParam.ickotakprintlocation);
                    DB.AddInParameter(DBC, "@ICLOCATIONCODE", DbType.String, vBranchMasterParam.iclocationcode);
                    DB.AddInParameter(DBC, "@INLOCCODE", DbType.Double, vBranchMasterParam.inloccode);
                }
                // The procedure receives the action through @ICUSERACTION from the parameter
                // object; UserAction only gates the block above.
                DB.ExecuteNonQuery(DBC);

                vRetStr = "YES";
            }
            catch (Exception ex)
            {
                // The message replaces "YES", so callers detect success by comparing the result
                // with that literal.
                vRetStr = ex.Message;
            }
            finally
            {
                if (DBC != null) DBC.Dispose();
            }
            return vRetStr;
        }
    }
}
