/*
 * Reads and writes family master records in an Oracle database for one user's firm. The class
 * takes the user from its constructor, which picks the Database through DBHelper and creates a
 * shared library object. Read methods build SQL text, filtered by the firm number and the operator
 * filter that the library supplies, and run it through the Database or through dalLDClassLibrary.
 * SetFamilyDetails first logs a history entry and then calls one stored procedure, chosen by the
 * export option and the user action. Every read opens its connection with
 * DBConnection.Initconnection and releases it in a finally block with DBConnection.Kill.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace DAL
{
    /// <summary>
    /// Data access for FAMILYMASTER and FAMILY, always scoped to the firm number of the user passed
    /// to the constructor. It inherits its disposal behaviour from DalDispose.
    /// </summary>
    public class dalFamilyMaster : DalDispose
    {
        /// <summary>
        /// Set once in the constructor from the current user, then used to build and run every
        /// command in this class.
        /// </summary>
        private  Database oDb;
/// <summary>
/// Backing field for CurrUserObj; its FirmNumber is put into every query and into every
/// dalLDClassLibrary instance created here.
/// </summary>
private  modUser VcurrUserObj;
/// <summary>
/// Holds the last error text read from the library's gcErrormessage, so a caller on the same
/// instance can still see it after a throw.
/// </summary>
private  string Errmsg;
   /// <summary>
   /// Shared library instance created in the constructor. getfamily reads error text from it, and
   /// GetBlankFamilySegmentActivation releases it in its finally block. The private CurrUserObj
   /// property on the same line only wraps VcurrUserObj.
   /// </summary>
   Ldcommon.ldclasslibrary lobjldclasslibrary = null;        private modUser CurrUserObj
        {
            get { return VcurrUserObj; }
            set { VcurrUserObj = value; }
        }
        /// <summary>
        /// The Database is chosen per user, so an instance should not be shared between users.
        /// </summary>
        public dalFamilyMaster(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            this.oDb = DBHelper.GetDatabase(this.CurrUserObj);
           // Created here so that methods reading gcErrormessage or calling Kill on the field
           // never find it null.
           lobjldclasslibrary = new Ldcommon.ldclasslibrary();        }


        /// <summary>
        /// Returns family master rows in one of three shapes: an XML row per family when
        /// tcOptionType is "Export", every column when AllRecords is true, or only record id,
        /// account and name otherwise. Count is always 0 when the method returns.
        /// </summary>
        public DataSet GetFamilyMaster(int? vRecordnumber, bool AllRecords, out int Count, String tcOptionType)
        {
            DataSet oDs = new DataSet();
            DbCommand dbCmd = null;
            string sql = string.Empty;
            String tcOption;
            // This local instance hides the field. The connection opened here is the one released
            // by Kill in the finally block.
            Ldcommon.ldclasslibrary lobjldclasslibrary = new Ldcommon.ldclasslibrary();            string PsConenct = DBConnection.Initconnection(CurrUserObj, lobjldclasslibrary, "");

            try
            {
                Count = 0;

                if (tcOptionType == "Export")
                {
                    // Each FAMILYMASTER row becomes a single XML ROW element, with readable
                    // element names that map to the source columns and pass through FCXMLIN.
                    sql = "SELECT ";
                    sql += "FCXMLIN(XMLELEMENT(\"ROW\",";
                    sql += "XMLELEMENT(\"Company_Code\", COOWNCODE),";
                    sql += "XMLELEMENT(\"FIB_Account\", CFIBSACCT),";
                    sql += "XMLELEMENT(\"Address_1\", CADDRESS1),";
                    sql += "XMLELEMENT(\"Address_2\", CADDRESS2),";
                    sql += "XMLELEMENT(\"Address_3\", CADDRESS3),";
                    sql += "XMLELEMENT(\"City\", CCITY),";
                    sql += "XMLELEMENT(\"Pincode\", CPINCODE),";
                    sql += "XMLELEMENT(\"State\", CSTATE),";
                    sql += "XMLELEMENT(\"Country\", CCOUNTRY),";
                    // The firm number is written as literal text into the Account_Allowing element
                    // rather than read from a column.
                    sql = sql + "XMLELEMENT(\"Account_Allowing\", \"" + CurrUserObj.FirmNumber + "";
                    sql += "XMLELEMENT(\"Change_Flag\", CCHANGEFLAG)))";
                    sql += " FROM FAMILYMASTER  ";
                    // A null vRecordnumber compares as false here, so null and values of 0 or less
                    // both export every row. For example, 120 adds "WHERE NRECORDID >120".
                    if (vRecordnumber > 0)
                    {
                        sql += " WHERE  NRECORDID >" + vRecordnumber + "";
                    }
                }
                else
                {
                    if (AllRecords)
                    {
                        // Timestamps come back as text in 'dd-mm-yy hh:mi:ss' form, so callers get
                        // strings for NTMSTAMP and DUPDDATE rather than dates.
                        sql = " SELECT   NRECORDID ,CFIRMNUMBER ,CFINANCIALYEAR ,COOWNCODE ,CFIBSACCT ,CSTDNAME ,NLDACCT ,NSDACCT ,NSLACCT ,NCMACCT ,NFMACCT ,NCURACCT ,NADDCASHACCT ,NAGREEGAIN ,NINTCALCOPT ,COMGACRY ,COMGCTM ,NACTIVE ,CACTIVE ,CADDRESS1 ,CADDRESS2 ,CADDRESS3 ,CCITY ,CPINCODE ,CSTATE ,CCOUNTRY ,NHOLDERCATEGORY ,NHOLDERNATIONALITY ,CFACTAGREENO ,DFACTAGREEDATE ,CPANNO ,DKYCEXDATE ,CBORNON ,CDOMICILE ,CINCOMERANGE ,CNETWEALTH ,CNETWEALTHRANGE ,CROCESSCODE ,CSETTACCTNO ,CRTGSCODE ,CRTGSSEQNO ,CNEFTCODE ,CNEFTSEQNO ,CCHEQUENO ,COLDCHEQUENO ,CCHEQUEDATE ,CSWIFTCODE ,CWIRECODE ,CCREDITOR ,CCREDITORTYPE ,CINTAC ,CATLASID ,NTRANSACTIONACCT ,NINVESTMENTACCT ,NADVANCEACCT ,CCREDITCARDACCT ,DDATEOFBIRTH ,CNEXTTOKINFOTYPE ,CNEXTTOKINFONAME ,CNEXTTOKINFOID ,CSIGNATORY1 ,CSIGNATORY1TYPE ,CFAMILYNAME ,CCUSTOMERNAME ,CGENDER ,CMARITALSTATUS ,CRESIDENTALSTATUSCODE ,CINITIALS ,CMIDDLENAME ,CTITLE ,CLOCATION ,CCHANGEFLAG ,CEXEMPTIONTYPE ,CREFEREDBY ,CREFERREDFROM ,CSTATEMENTMODE ,CONLINEACCESSALLOWED ,COPENALLOWED ,CEXCHGTRANSALLOWED ,COFFTRANSALLOWED ,CCMORNMFTRANSALLOWED ,CPROPTRANSALLOWED ,CSIPREGALLOWED ,CSIPTRANSALLOWED ,CRESIDENTADDRESS ,CPERMANANTADDRESS ,CMOBILE ,CEMAILID ,CFAX ,CDIVCHQPRINTINGMODE ,NBROKERPAID ,CBROKPAIDACCT ,CFUNDEPOSITACCT ,NSHAREDEPOSIT ,CSHAREDEPOSITACCT ,CSUBREGID ,CBROKID ,CBRANCHCODE ,CREPID ,DENTRYDATE ,CPWD ,CAUTHUSER ,MSIGNATURE ,CPRINTALLOWEDLEVEL ,CCHQACC ,CNOMINEE ,CNOMINEERELATION ,CCHQNAME ,CBANKACCTYPE ,CIFSCCODE ,CBANKNAME ,CBANKADDRESSLINE1 ,NBANKADDRESSLINE2 ,CBANKCITY ,NPINCODE ,CPAYOUTMODE ,CUCC ,CMASTERFRANCHISE,CCHCKDIGT,to_char(NTMSTAMP,'dd-mm-yy hh:mi:ss') NTMSTAMP, NBLKFMLY ,CUPDUSERID,to_char(DUPDDATE,'dd-mm-yy hh:mi:ss') DUPDDATE,NMAKERCHECKER,CAPPLYCHANGES,NMKRCHKID ";
                        sql += "  ,CGSTNO,CSTKHOLDERTYPE,CREMARKS,DOPENINGDATE,DCLOSEDATE,NCHECKEDSIGN ,NALLOWINTSETACCT ,CSEGMENTACTIVATION  ";
                        sql += " FROM FAMILYMASTER WHERE Firm_Number =" + CurrUserObj.FirmNumber + "";
                        // The operator filter on COOWNCODE is appended straight after the firm
                        // condition. The same filter is repeated in the second query so both
                        // result sets cover the same companies.
                        sql += lobjldclasslibrary.Loginoperatorfilter("COOWNCODE", "L", 1, true);
                        sql += " ORDER BY  cFIBSACCT ";
                        // QueryCreator merges the main query with a row-count query on FAMILY into
                        // a single command text.
                        sql = DBHelper.QueryCreator(new string[] { sql, " select rows_fetched fetched,COOWNCODE from family  WHERE Firm_Number =" + CurrUserObj.FirmNumber + "" + lobjldclasslibrary.Loginoperatorfilter("COOWNCODE", "L", 1, true) });

                    }
                    else
                    {
                        sql = " SELECT     NRECORDID ,CFIBSACCT ,CSTDNAME  ";
                        // With no record number, the condition after NRECORDID is completed by the
                        // appended text and QueryCreator. With a record number, only rows with
                        // larger ids are returned, which lets callers page forward from the last
                        // id they saw.
                        if (vRecordnumber == null)
                        {
                            sql = sql + " FROM FAMILYMASTER WHERE Firm_Number =" + CurrUserObj.FirmNumber + "" + lobjldclasslibrary.Loginoperatorfilter("COOWNCODE", "L", 1, true) + " AND NRECORDID >";
                            if (!AllRecords) sql += " AND CFIBSACCT NOT LIKE '%P%'";
                            sql = DBHelper.QueryCreator(new string[] { sql, " select rows_fetched fetched,COOWNCODE from family  WHERE Firm_Number =" + CurrUserObj.FirmNumber + "" + lobjldclasslibrary.Loginoperatorfilter("COOWNCODE", "L", 1, true) });
                        }
                        else sql = sql + " FROM FAMILYMASTER WHERE Firm_Number =" + CurrUserObj.FirmNumber + "" + lobjldclasslibrary.Loginoperatorfilter("COOWNCODE", "L", 1, true) + " AND   NRECORDID  >" + vRecordnumber.ToString();
                    }
                }
                dbCmd = oDb.GetSqlStringCommand(sql);
                // Any option type other than "Normal", including "Export", is logged as "Export".
                if (tcOptionType == "Normal") tcOption = "History";
                else tcOption = "Export";
                // The history entry is written before the query runs, so it is recorded even if
                // execution fails. The code passes 9999 for "Normal" and 2010 for every other
                // option type.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("FamilyMaster", tcOption,
                    tcOptionType == "Normal" ? 9999 : 2010, "", "", "", 0,
                    true, 1);

                // Two cursor outputs named curAvailable and curAssigned are attached to the
                // command before it is executed.
                DBHelper.AddCursor(ref dbCmd, "curAvailable");
                DBHelper.AddCursor(ref dbCmd, "curAssigned");
                oDs = oDb.ExecuteDataSet(dbCmd);
            }
            finally
            {
                // Runs on success and on failure, so the command and the connection opened above
                // are always released. Exceptions still reach the caller.
                if (dbCmd != null) dbCmd.Dispose();
                DBConnection.Kill(lobjldclasslibrary);
            }
            return oDs;
        }

        /// <summary>
        /// Returns NRECORDID values from FAMILY for the firm and operator filter, narrowed by
        /// tcMainString. The caller must pass a complete SQL condition, because it is appended
        /// straight after " AND ".
        /// </summary>
        public DataTable getfamily(string tcMainString, int tnAngleSelection)
        {
            string sql = string.Empty;
            DataTable pFamilyDT = new DataTable();
            Ldcommon.ldclasslibrary lobjldclasslibrary = new Ldcommon.ldclasslibrary();
            try
            {
                string PsConenct = DBConnection.Initconnection(CurrUserObj, lobjldclasslibrary, "");

                sql = "SELECT NRECORDID ";
                sql += "FROM FAMILY ";
                sql += "WHERE Firm_Number =" + CurrUserObj.FirmNumber + "";
                // The order matters: the firm filter, then the operator filter, then the caller's
                // condition. Together they form a single WHERE clause joined by AND.
                sql += lobjldclasslibrary.Loginoperatorfilter("COOWNCODE", "L", 1, true) + " AND ";
                sql = sql + tcMainString + "";
                pFamilyDT = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sql, true);
                // The error text is read from the field instance, not from the local instance used
                // for the connection above.
                Errmsg = this.lobjldclasslibrary.gcErrormessage;
                // Both sides of the single | are always evaluated. The branch is entered when the
                // table is empty or when error text is present.
                if (pFamilyDT.Rows.Count <= 0 | !string.IsNullOrWhiteSpace(Errmsg))

                {   if (!string.IsNullOrWhiteSpace(Errmsg))
                    {
                        // Error text that ErrorHelper does not treat as an error is let through,
                        // and the table is returned unchanged.
                        if (ErrorHelper.HasError(Errmsg))  throw new Exception(Errmsg);
                     }
                    else
                    {
                        // Empty results are turned into an exception, so callers never get an
                        // empty table back from this method without an error text being set.
                        Errmsg = ("No records found to perform action.");
                        throw new Exception(("No records found to perform action."));
                    }
                }
            }
            finally
            {
                DBConnection.Kill(lobjldclasslibrary);
            }
            return pFamilyDT;
        }

        /// <summary>
        /// Returns a table with the segment activation layout: ten numeric segment flags set to 0
        /// and a CSEGMENTDETAILS text column. Callers can use it as a blank template for a new
        /// family.
        /// </summary>
        public DataTable GetBlankFamilySegmentActivation()
        {
            DataTable dt = new DataTable();
            string strError = string.Empty;
            try
            {
                string sqlStr = string.Empty;
                sqlStr = " SELECT   ";
                sqlStr += " 0 AS NCASHSEGMENT,";
                sqlStr += " 0 AS NFNOSEGMENT,";
                sqlStr += " 0 AS NCURRSEGMENT,";
                sqlStr += " 0 AS NCOMMSEGMENT,";
                sqlStr += " 0 AS NIPOSEGMENT,";
                sqlStr += " 0 AS NFLRSEGMENT,";
                sqlStr += " 0 AS NPMSEGMENT,";
                sqlStr += " 0 AS NEFOGSECSEGMENT,";
                sqlStr += " 0 AS NMTSEGMENT,";
                sqlStr += " 0 AS NRENTALSEGMENT,";
                // SUBSTR with -340 keeps the last 340 characters of the function result, and
                // REPLACE turns each '!~!' separator into a comma. For example, 'A!~!B' becomes
                // 'A,B'.
                sqlStr += " REPLACE(SUBSTR(MINI_GET_BLANK_FAMILY_ASPECTS('Y'," + CurrUserObj.FirmNumber + "),-340),'!~!',',') CSEGMENTDETAILS ";
                sqlStr += " FROM dual";
                sqlStr += " WHERE";
                // This condition is never true, so the query returns the column layout with no
                // rows.
                sqlStr += " 0='1'";
                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sqlStr, true);
                Errmsg = lobjldclasslibrary.gcErrormessage;
                // A real error is thrown only to be caught just below, so it never reaches the
                // caller.
                if (ErrorHelper.HasError(Errmsg))
                {
                    throw new Exception(Errmsg);
                }
                return dt;
            }
            catch (Exception ex)
            {
                // The message is kept only in a local variable. Callers get the table as it stood
                // and cannot tell a failure apart from success.
                strError = ex.Message;
                return dt;
            }
            finally
            {
                DBConnection.Kill(lobjldclasslibrary);
            }
        }

        /// <summary>
        /// Logs a history entry and then runs one stored procedure chosen by cTcoption and
        /// UserAction. It returns a status string instead of throwing: "Family &lt;UserAction&gt;
        /// Completed" on success, or the exception message on failure.
        /// </summary>
        public String SetFamilyDetails(Model.FullFamilyMaster vFamilyParam, String UserAction)
        {
            String vErr = null;
            DbCommand dbCmd = null;
            try
            {
                // Export mode writes global family detail values through FF_ or PD_ procedures.
                // Every other option uses SPD_ or DD_ procedures.
                if (vFamilyParam.cTcoption == "Export")
                {
                    //2897
                    String vHistDescription = "Family - Company Code: " + vFamilyParam.COOWNCODE +
                        ", FIB Account: " + vFamilyParam.CFIBSACCT + ((UserAction == "INSERT") ? " - ADDED" : " - DELETED");
                    // In export mode, "INSERT" is described as ADDED and any other action,
                    // including "UPDATE", as DELETED. Every export action is logged under 2897.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("FamilyMaster", vHistDescription, 2897,
                        "", "", "", 0, true, 1);

                    // "INSERT" and "PUC_INSERT" share the same procedure. They differ only in the
                    // CNEWALLOWED flag passed below.
                    if (UserAction == "INSERT" || UserAction == "PUC_INSERT")
                    {
                        dbCmd = oDb.GetStoredProcCommand("FF_SETGBLFAMDTLVALUE");

                        oDb.AddInParameter(dbCmd, "@C_FIRM_NUMBER", DbType.String, vFamilyParam.CFIRMNUMBER);
                        oDb.AddInParameter(dbCmd, "@C_FINANCIALYEAR", DbType.String, vFamilyParam.CFINANCIALYEAR);
                        oDb.AddInParameter(dbCmd, "@COOWNCODE", DbType.String, vFamilyParam.COOWNCODE);
                        oDb.AddInParameter(dbCmd, "@C_FIBSACCT", DbType.String, vFamilyParam.CFIBSACCT);
                        oDb.AddInParameter(dbCmd, "@CADDRESS1", DbType.String, vFamilyParam.CADDRESS1);
                        oDb.AddInParameter(dbCmd, "@CADDRESS2", DbType.String, vFamilyParam.CADDRESS2);
                        oDb.AddInParameter(dbCmd, "@CADDRESS3", DbType.String, vFamilyParam.CADDRESS3);
                        oDb.AddInParameter(dbCmd, "@CCITY", DbType.String, vFamilyParam.CCITY);
                        oDb.AddInParameter(dbCmd, "@CPINCODE", DbType.String, vFamilyParam.CPINCODE);
                        oDb.AddInParameter(dbCmd, "@CSTATE", DbType.String, vFamilyParam.CSTATE);
                        oDb.AddInParameter(dbCmd, "@CCOUNTRY", DbType.String, vFamilyParam.CCOUNTRY);
                        // The first letter of the action is passed as the flag: "INSERT" gives "I"
                        // and "PUC_INSERT" gives "P".
                        oDb.AddInParameter(dbCmd, "@CNEWALLOWED", DbType.String, UserAction.Substring(0, 1));
                        oDb.AddInParameter(dbCmd, "@NALLOWACC", DbType.Int32, vFamilyParam.NALLOWACC);
                    }
                    else if (UserAction == "UPDATE")
                    {
                        // The export update passes only the firm, financial year and company code,
                        // so the procedure identifies the row by those three keys.
                        dbCmd = oDb.GetStoredProcCommand("PD_SETGBLFAMDTLVALUE");

                        oDb.AddInParameter(dbCmd, "@C_FIRM_NUMBER", DbType.String, vFamilyParam.CFIRMNUMBER);
                        oDb.AddInParameter(dbCmd, "@C_FINANCIALYEAR", DbType.String, vFamilyParam.CFINANCIALYEAR);
                        oDb.AddInParameter(dbCmd, "@COOWNCODE", DbType.String, vFamilyParam.COOWNCODE);
                    }
                }
                else
                {
                    // Non-export inserts send the full set of family fields. Branch code, segment
                    // details, dates and PAN are sent only on this path.
                    if (UserAction == "INSERT" || UserAction == "PUC_INSERT")
                    {
                        //2010
                        String vHistDescription = "Family - Company Code: " + vFamilyParam.COOWNCODE +
                            ", FIB Account: " + vFamilyParam.CFIBSACCT + ((UserAction == "INSERT") ? " - ADDED" : " - DELETED");
                        // Logged under 2010 before the procedure runs, so the history entry exists
                        // even if the insert then fails. "PUC_INSERT" is described as DELETED
                        // here.
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("FamilyMaster", vHistDescription, 2010,
                            "", "", "", 0, true, 1);

                        dbCmd = oDb.GetStoredProcCommand("SPD_SETGBLFAMDTLVALUE");

                        oDb.AddInParameter(dbCmd, "@C_FIRM_NUMBER", DbType.String, vFamilyParam.CFIRMNUMBER);
                        oDb.AddInParameter(dbCmd, "@C_FINANCIALYEAR", DbType.String, vFamilyParam.CFINANCIALYEAR);
                        oDb.AddInParameter(dbCmd, "@COOWNCODE", DbType.String, vFamilyParam.COOWNCODE);
                        oDb.AddInParameter(dbCmd, "@C_FIBSACCT", DbType.String, vFamilyParam.CFIBSACCT);
                        oDb.AddInParameter(dbCmd, "@C_FAM_BRCODE", DbType.String, vFamilyParam.CBRCODE);
                        oDb.AddInParameter(dbCmd, "@CADDRESS1", DbType.String, vFamilyParam.CADDRESS1);
                        oDb.AddInParameter(dbCmd, "@CADDRESS2", DbType.String, vFamilyParam.CADDRESS2);
                        oDb.AddInParameter(dbCmd, "@CADDRESS3", DbType.String, vFamilyParam.CADDRESS3);
                        oDb.AddInParameter(dbCmd, "@CCITY", DbType.String, vFamilyParam.CCITY);
                        oDb.AddInParameter(dbCmd, "@CPINCODE", DbType.String, vFamilyParam.CPINCODE);
                        oDb.AddInParameter(dbCmd, "@CSTATE", DbType.String, vFamilyParam.CSTATE);
                        oDb.AddInParameter(dbCmd, "@CCOUNTRY", DbType.String, vFamilyParam.CCOUNTRY);
                        oDb.AddInParameter(dbCmd, "@CINTAC", DbType.String, vFamilyParam.CINTAC);
                        // As in export mode, this gives "I" for "INSERT" and "P" for "PUC_INSERT".
                        oDb.AddInParameter(dbCmd, "@CNEWALLOWED", DbType.String, UserAction.Substring(0, 1));
                        // NAPPLYCHANGES is sent as a string parameter named CAPPLYCHANGES.
                        oDb.AddInParameter(dbCmd, "@CAPPLYCHANGES", DbType.String, vFamilyParam.NAPPLYCHANGES);
                        oDb.AddInParameter(dbCmd, "@COMGACRY", DbType.String, vFamilyParam.COMGACRY);
                        oDb.AddInParameter(dbCmd, "@CINSTITUTE", DbType.String, vFamilyParam.CINSTITUTE);
                        oDb.AddInParameter(dbCmd, "@CMOBILE", DbType.String, vFamilyParam.CMOBILE);
                        oDb.AddInParameter(dbCmd, "@CSEGMENTDETAILS", DbType.String, vFamilyParam.CSEGMENTDETAILS);
                        oDb.AddInParameter(dbCmd, "@C_BLKFMLY", DbType.String, vFamilyParam.CBLKFMLY);
                        oDb.AddInParameter(dbCmd, "@COMGCTM", DbType.String, vFamilyParam.COMGCTM);
                        oDb.AddInParameter(dbCmd, "@C_ATLAS", DbType.String, vFamilyParam.CATLASID);
                        oDb.AddInParameter(dbCmd, "@C_DOMICILE", DbType.String, vFamilyParam.CDOMICILE);
                        oDb.AddInParameter(dbCmd, "@COPTFLG", DbType.String, vFamilyParam.COPTFLG);
                        oDb.AddInParameter(dbCmd, "@CEMAILID", DbType.String, vFamilyParam.CEMAILID);
                        oDb.AddInParameter(dbCmd, "@CFAX", DbType.String, vFamilyParam.CFAX);
                        oDb.AddInParameter(dbCmd, "@NACTIVE", DbType.Int32, vFamilyParam.NACTIVE);
                        oDb.AddInParameter(dbCmd, "@CSTATUSTYPE", DbType.String, vFamilyParam.CSTATUSTYPE);
                        oDb.AddInParameter(dbCmd, "@CBROKPAIDACCT", DbType.String, vFamilyParam.CBROKPAIDACCT);
                        oDb.AddInParameter(dbCmd, "@CFUNDEPOSITACCT", DbType.String, vFamilyParam.CFUNDEPOSITACCT);
                        oDb.AddInParameter(dbCmd, "@CSHAREDEPOSITACCT", DbType.String, vFamilyParam.CSHAREDEPOSITACCT);
                        oDb.AddInParameter(dbCmd, "@CMASTERFRANCHISE", DbType.String, vFamilyParam.CMASTERFRANCHISE);
                        oDb.AddInParameter(dbCmd, "@CGSTNO", DbType.String, vFamilyParam.CGSTNO);
                        oDb.AddInParameter(dbCmd, "@CREMARKS", DbType.String, vFamilyParam.CREMARKS);
                        // The opening and close dates are passed as DateTime, and DbType.DateTime
                        // sets the parameter type.
                        oDb.AddInParameter(dbCmd, "@DOPENINGDATE", DbType.DateTime, vFamilyParam.DOPENINGDATE);
                        oDb.AddInParameter(dbCmd, "@DCLOSEDATE", DbType.DateTime, vFamilyParam.DCLOSEDATE);
                        oDb.AddInParameter(dbCmd, "@CPANNO", DbType.String, vFamilyParam.CPANNO);
                    }
                    else if (UserAction == "UPDATE")
                    {
                        //2010
                        String vHistDescription = "Family - Company Code: " + vFamilyParam.COOWNCODE +
                            ", FIB Account: " + vFamilyParam.CFIBSACCT + " - UPDATED";
                        // A non-export "UPDATE" writes an UPDATED history entry and then calls
                        // DD_DELGBLFAMDTLVALUE with the three key fields only.
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("FamilyMaster", vHistDescription, 2010,
                            "", "", "", 0, true, 1);

                        dbCmd = oDb.GetStoredProcCommand("DD_DELGBLFAMDTLVALUE");
                        oDb.AddInParameter(dbCmd, "@C_FIRM_NUMBER", DbType.String, vFamilyParam.CFIRMNUMBER);
                        oDb.AddInParameter(dbCmd, "@C_FINANCIALYEAR", DbType.String, vFamilyParam.CFINANCIALYEAR);
                        oDb.AddInParameter(dbCmd, "@COOWNCODE", DbType.String, vFamilyParam.COOWNCODE);
                    }
                }

                // The row count is not checked. Any call that does not throw reports the action as
                // completed.
                Int32 rowsAffected = oDb.ExecuteNonQuery(dbCmd);
                vErr = "Family " + UserAction + " Completed";
            }
            catch (Exception ex)
            {
                // Every failure, including one from the history call, comes back as a message
                // string rather than an exception.
                vErr = ex.Message;
            }
            finally
            {
                // Only the command is disposed here. This method opens no connection through
                // DBConnection, so nothing needs to be killed.
                if (dbCmd != null) dbCmd.Dispose();
            }

            return vErr;
        }
    }
}
