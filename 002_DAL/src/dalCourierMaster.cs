/*
 * Lists courier records for the current user's firm and financial year, and adds, edits or deletes
 * them through stored procedures. The constructor fixes the user and database, and the private
 * user property keeps callers from changing the user afterward. GetCourierMaster builds an SQL
 * string that returns either all rows or, wrapped in a subquery, a limited number. It adds a
 * combined name-and-code column named pkey_ to each row. SetCourierMaster writes an audit entry,
 * chooses a procedure from UserAction, runs it, and returns a message string on both success and
 * failure.
 */
#region "System Defined NameSpace"
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.VisualBasic;
using Ldcommon;
#endregion
#region "User Defined NameSpace"
using Model;
#endregion
namespace DAL
{
    /// <summary>
    /// Purpose: To deal with Courier Master Functions
    /// </summary>
    public partial class dalCourierMaster
    {
        // User Defined Connection String
        private Microsoft.Practices.EnterpriseLibrary.Data.Database dbAldeRia;
        private string CurrConnStr;
        private modUser _CurrUserObj;
        ldclasslibrary objClsLib = null;

        /// <summary>
        /// Purpose: Constructore
        /// </summary>
        /// <param name="vCurrUserObj"></param>
        public dalCourierMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            dbAldeRia = DBHelper.GetDatabase(CurrUserObj);
            objClsLib = new ldclasslibrary();
        }

        /// <summary>
        /// This property has no access modifier, so it is private and only this class can read or
        /// replace the user.
        /// </summary>
        modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Purpose: Get Courier Master
        /// </summary>
        /// <param name="vRecordnumber"></param>
        /// <param name="AllRecords"></param>
        /// <param name="Count"></param>
        /// <returns>Dataset</returns>

        public DataSet GetCourierMaster(int? vRecordnumber, bool AllRecords, out int Count)
        {
            DataSet dsGeneric = new DataSet();
            DbCommand DBCmd = null;
            string strSQLQuery = string.Empty;

            try
            {
                // Count is only ever set to zero.
                Count = 0;
              
                // AllRecords returns the plain list through QueryCreator. Otherwise the same
                // select is wrapped in "SELECT * FROM (...)", so that ROWNUM limits the outer
                // result.
                if (AllRecords)
                {
                    strSQLQuery = "SELECT  ";
                    strSQLQuery = strSQLQuery + "			    CCODE, ";
                    strSQLQuery = strSQLQuery + "			    CNAME, ";
                    strSQLQuery = strSQLQuery + "			    CADDRESS1, ";
                    strSQLQuery = strSQLQuery + "			    CADDRESS2, ";
                    strSQLQuery = strSQLQuery + "			    CADDRESS3, ";
                    strSQLQuery = strSQLQuery + "			    CCITY, ";
                    strSQLQuery = strSQLQuery + "			    NPINCODE, ";
                    strSQLQuery = strSQLQuery + "			    CSTATE, ";
                    // pkey_ joins name, a hyphen and code, so name "Fast" with code "C01" gives
                    // "Fast-C01".
                    strSQLQuery = strSQLQuery + "			    CCOUNTRY ,concat(concat(cname,'-'),CCODE) as pkey_ ";
                    strSQLQuery = strSQLQuery + "			    FROM COURIER_MASTER ";
                    strSQLQuery = strSQLQuery + "               WHERE FIRMNUMBER='" + CurrUserObj.FirmNumber + "'";
                    strSQLQuery = strSQLQuery + "   and cfinancialyear = :cfinancialyear ";
                    string[] strWhereClause = new string[] { strSQLQuery, "  FIRMNUMBER='" + CurrUserObj.FirmNumber + "'" }; ;
                    strSQLQuery = DBHelper.QueryCreator(strWhereClause);
                }
                else
                {
                    // The parenthesis opened here is closed by whichever branch below adds the
                    // ROWNUM limit.
                    strSQLQuery = "SELECT * FROM (SELECT  ";
                    strSQLQuery = strSQLQuery + "			    CCODE, ";
                    strSQLQuery = strSQLQuery + "			    CNAME, ";
                    strSQLQuery = strSQLQuery + "			    CADDRESS1, ";
                    strSQLQuery = strSQLQuery + "			    CADDRESS2, ";
                    strSQLQuery = strSQLQuery + "			    CADDRESS3, ";
                    strSQLQuery = strSQLQuery + "			    CCITY, ";
                    strSQLQuery = strSQLQuery + "			    NPINCODE, ";
                    strSQLQuery = strSQLQuery + "			    CSTATE, ";
                    strSQLQuery = strSQLQuery + "			    CCOUNTRY,concat(concat(cname,'-'),CCODE) as pkey_  ";
                    strSQLQuery = strSQLQuery + "			    FROM COURIER_MASTER ";
                    strSQLQuery = strSQLQuery + "			    WHERE FIRMNUMBER='" + CurrUserObj.FirmNumber + "'";
                    strSQLQuery = strSQLQuery + "     and cfinancialyear = :cfinancialyear ";
                    if (vRecordnumber == null)
                    {

                        // AllRecords is already false here, so the one-row limit is always added.
                        if (!AllRecords)
                        
                        {
                           strSQLQuery = strSQLQuery + "	) where ROWNUM <= 1";
                        }
                        // The first-row query goes through QueryCreator with the firm predicate;
                        // the N-row branch below does not.
                        string[] strWhereClause = new string[] { strSQLQuery, "  FIRMNUMBER='" + CurrUserObj.FirmNumber + "'" }; ;
                        strSQLQuery = DBHelper.QueryCreator(strWhereClause);
                    }
                    else
                    {
                        // vRecordnumber = 20 closes the subquery with ") where ROWNUM <= 20".
                        strSQLQuery = strSQLQuery + " ) where ROWNUM <= " + vRecordnumber + "";
                    }

                }

                DBCmd = dbAldeRia.GetSqlStringCommand(strSQLQuery);
                DBHelper.AddCursor(ref DBCmd, "cFIRMNUMBER");
                DBHelper.AddCursor(ref DBCmd, "cfinancialyear");
                // There is no catch, so the finally disposes the command and then the exception
                // reaches the caller.
                dsGeneric = dbAldeRia.ExecuteDataSet(DBCmd);
            }
            finally
            {
                if (DBCmd != null) DBCmd.Dispose();
            }

            return dsGeneric;
        }

        /// <summary>
        /// Purpose : Update/Insert Courier Master
        /// </summary>
        /// <param name="vCourierParam"></param>
        /// <param name="UserAction"></param>
        /// <returns>string</returns>
        public string SetCourierMaster(getCourierMaster vCourierParam, string UserAction)
        {
            string appErrorMessage = null;
            DbCommand DBCmd = null;

            try
            {
                // For code C01 the audit text is "CODE:C01," followed by UserAction.
                string strAudit = "CODE:" + vCourierParam.CCODE + "," + UserAction;
                string strUserId = GLOBLE.USERID; int Action = 1546;
                dalLDClassLibrary objLdDal = new dalLDClassLibrary(this.CurrUserObj);
                objLdDal.OptionHistory(strUserId, strAudit, Action, "", "", "", 0, true);

                // Add and edit share one procedure, and cMODE carries the first character of
                // UserAction to tell them apart; an empty UserAction makes Substring throw into
                // the catch.
                if (UserAction == GLOBLE.cSTRADD || UserAction == GLOBLE.cSTREDIT)
                {
                    DBCmd = dbAldeRia.GetStoredProcCommand("SP_COURIER_MASTER_Add_Update");
                    dbAldeRia.AddInParameter(DBCmd, "cFIRMNUMBER", DbType.String, vCourierParam.CFIRMNUMBER);
                    dbAldeRia.AddInParameter(DBCmd, "cFINANCIALYEAR", DbType.String, vCourierParam.CFINANCIALYEAR);
                    dbAldeRia.AddInParameter(DBCmd, "cCODE", DbType.String, vCourierParam.CCODE);
                    dbAldeRia.AddInParameter(DBCmd, "cNAME", DbType.String, vCourierParam.CNAME);
                    dbAldeRia.AddInParameter(DBCmd, "cADDRESS1", DbType.String, vCourierParam.CADDRESS1);
                    dbAldeRia.AddInParameter(DBCmd, "cADDRESS2", DbType.String, vCourierParam.CADDRESS2);
                    dbAldeRia.AddInParameter(DBCmd, "cADDRESS3", DbType.String, vCourierParam.CADDRESS3);
                    dbAldeRia.AddInParameter(DBCmd, "cCITY", DbType.String, vCourierParam.CCITY);
                    // The pin code is sent as a string parameter named cPINCODE.
                    dbAldeRia.AddInParameter(DBCmd, "cPINCODE", DbType.String, vCourierParam.NPINCODE);
                    dbAldeRia.AddInParameter(DBCmd, "cSTATE", DbType.String, vCourierParam.CSTATE);
                    dbAldeRia.AddInParameter(DBCmd, "cCOUNTRY", DbType.String, vCourierParam.CCOUNTRY);
                    dbAldeRia.AddInParameter(DBCmd, "cMODE", DbType.String, UserAction.Substring(0, 1));
                }
                else if (UserAction == GLOBLE.cSTRDELETE)
                {
                    // A delete needs only firm, financial year and code.
                    DBCmd = dbAldeRia.GetStoredProcCommand("SP_COURIER_MASTER_Del");
                    dbAldeRia.AddInParameter(DBCmd, "cFIRMNUMBER", DbType.String, vCourierParam.CFIRMNUMBER);
                    dbAldeRia.AddInParameter(DBCmd, "cFINANCIALYEAR", DbType.String, vCourierParam.CFINANCIALYEAR);
                    dbAldeRia.AddInParameter(DBCmd, "cCODE", DbType.String, vCourierParam.CCODE);
                }
                // Any UserAction other than add, edit or delete leaves DBCmd null when it reaches
                // this call.
                int intRowAffected = dbAldeRia.ExecuteNonQuery(DBCmd);
                // Success also returns text, built from UserAction with a space on each side, so a
                // non-null result does not by itself mean failure.
                appErrorMessage = " Record Successfully " + UserAction + " ";
            }
            catch (Exception e)
            {
                // On failure the exception message replaces the success text.
                appErrorMessage = e.Message;

            }
            finally
            {
                if (DBCmd != null) DBCmd.Dispose();
            }

            return appErrorMessage;

        }
    }

}
