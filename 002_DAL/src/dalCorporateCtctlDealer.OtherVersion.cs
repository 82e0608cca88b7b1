/*
 * Reads and writes dealer codes linked to schemes and branches for the current user's firm. The
 * constructor picks a database once from the user object. Each read method builds an SQL string
 * filtered on that user's firm number, runs it through DBHelper and returns the rows as a DataSet.
 * The write method first records an audit entry and then calls a stored procedure, returning any
 * failure as a message string. All three methods share dbAldeRia and CurrUserObj, so the user
 * passed to the constructor decides both the database and every firm filter.
 */
#region "System Defined NameSpace"
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.VisualBasic;
#endregion
#region "User Defined NameSpace"
using Model;
#endregion
namespace DAL
{
    /// <summary>
    /// Purpose: To deal with Corporate ELTALIO Dealer Functions
    /// </summary>
    public class dalCorporateCtctlDealer
    {
        // User Defined Connection String
        private  Microsoft.Practices.EnterpriseLibrary.Data.Database dbAldeRia;
        /// <summary>
        /// Supplies FirmNumber to every query and FinancialYear to the stored procedure call.
        /// </summary>
        private  modUser _CurrUserObj;

        /// <summary>
        /// The database is chosen from the user passed here; assigning CurrUserObj later does not
        /// change dbAldeRia.
        /// </summary>
        public dalCorporateCtctlDealer(modUser vCurrUserObj)
        {
            // Assigned before GetDatabase runs because that call reads the user back through the
            // property.
            CurrUserObj = vCurrUserObj;
            dbAldeRia = DBHelper.GetDatabase(CurrUserObj);
        }

        public modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        /// <summary>
        /// Purpose : To Get Corporate ELTALIO Dealer Code
        /// </summary>
        /// <param name="RecordNum">First N Records (optional)</param>
        /// <param name="AllRecords">All Records or Top N Records</param>
        /// <param name="Count">Total Rows</param>
        /// <returns>Dataset</returns>
        public DataSet GetCorporateELTALIODealer(int? RecordNum, bool AllRecords, out int Count)
        {
            DataSet dsGeneric = new DataSet();
            DbCommand DBCmd = null;
            // Count is only ever set to zero here, so callers always receive 0 whatever rows come
            // back.
            Count = 0;
            string strSQLQuery = string.Empty;
            try
            {
                // Joins scheme master to scheme dealer master on firm, financial year and scheme
                // code; the branches below then add the firm filter and a row limit.
                strSQLQuery = " Select sm.debtor_no, sm.bse_eltalio_no, sd.dealer_code, sd.attribute";
                strSQLQuery = strSQLQuery + " From scheme_master_test sm, scheme_dealer_master_test sd";
                strSQLQuery = strSQLQuery + " Where sm.cfirmnumber = sd.cfirmnumber And sm.cfinancialyear = sd.cfinancialyear And sm.scheme_code = sd.scheme_code";

                // Three cases: AllRecords gives every row that has a dealer_code; no RecordNum
                // gives only the first row; RecordNum N gives up to N rows, and in that case there
                // is no dealer_code check.
                if (AllRecords)
                {
                    strSQLQuery = strSQLQuery + " And sm.FIRMNUMBER='" + CurrUserObj.FirmNumber + "'" +
                               " And sm.CFINANCIALYEAR=:CFINANCIALYEAR and sm.dealer_code is not null  ";
                    // The finished query and the bare firm predicate go to QueryCreator as a
                    // two-element array, and its result replaces the query; only this branch
                    // passes through it.
                    string[] strWhereClause = new string[] { strSQLQuery, "  sm.FIRMNUMBER='" + CurrUserObj.FirmNumber + "'" };
                    strSQLQuery = DBHelper.QueryCreator(strWhereClause);
                }
                else
                {
                    if (RecordNum == null)
                    {
                        strSQLQuery = strSQLQuery + " And FIRMNUMBER='" + CurrUserObj.FirmNumber + "'" +
                                     " and sm.CFINANCIALYEAR=:CFINANCIALYEAR and sm.dealer_code is not null ";
                        // Inside this else AllRecords is already false, so this condition always
                        // holds and the one-row limit is always added.
                        if (!AllRecords)
                        {
                            strSQLQuery = strSQLQuery + " And ROWNUM <= " + 1;
                        }
                    }
                    else
                    {
                        // RecordNum is appended as a number, so RecordNum = 10 ends the query with
                        // "ROWNUM <= 10".
                        strSQLQuery = strSQLQuery + " And FIRMNUMBER='" + CurrUserObj.FirmNumber + "'" +
                                   " and sm.CFINANCIALYEAR=:CFINANCIALYEAR And ROWNUM <= " + RecordNum;
                    }
                }

                // Two named entries are added through DBHelper.AddCursor before ExecuteDataSet
                // runs the final string.
                DBCmd = dbAldeRia.GetSqlStringCommand(strSQLQuery);
                DBHelper.AddCursor(ref DBCmd, "cFIRMNUMBER");
                DBHelper.AddCursor(ref DBCmd, "cFinancialYear");
                dsGeneric = dbAldeRia.ExecuteDataSet(DBCmd);
            }
            finally
            {
                // There is no catch, so a failed query still disposes the command and then passes
                // the exception to the caller.
                if (DBCmd != null) DBCmd.Dispose();
            }

            return dsGeneric;
        }

        /// <summary>
        /// Purpose : To Get Branch Code(Dealer Code)
        /// </summary>
        /// <returns>DataSet</returns>

        public DataSet GetBranchDealerCode()
        {
            DataSet dsGeneric = new DataSet();
            DbCommand DBCmd = null;
            string strSQLQuery = string.Empty;

            try
            {

                // Returns each distinct branch code for the user's firm, sorted by branch_cd.
                strSQLQuery = " SELECT  ";
                strSQLQuery = strSQLQuery + "           distinct branch_cd ";
                strSQLQuery = strSQLQuery + " FROM branch_master_test";

                strSQLQuery = strSQLQuery + " Where FIRMNUMBER='" + CurrUserObj.FirmNumber + "' Order By branch_cd";
                string[] strWhereClause = new string[] { strSQLQuery, "  FIRMNUMBER='" + CurrUserObj.FirmNumber + "'" };
                strSQLQuery = DBHelper.QueryCreator(strWhereClause);

                DBCmd = dbAldeRia.GetSqlStringCommand(strSQLQuery);
                DBHelper.AddCursor(ref DBCmd, "cFIRMNUMBER");
                DBHelper.AddCursor(ref DBCmd, "cFinancialYear");
                dsGeneric = dbAldeRia.ExecuteDataSet(DBCmd);
            }
            finally
            {
                if (DBCmd != null)
                {
                    DBCmd.Dispose();
                }

            }

            return dsGeneric;
        }

        /// <summary>
        /// Purpose:  Update or Insert Record Into scheme_dealer_master_test table
        /// </summary>       
        /// <param name="ELTALIOGroupCode"></param>
        /// <param name="ELTALIODealerCode"></param>
        /// <param name="ELTALIOCurrDealerCode"></param>
        /// <param name="UserAction"></param>
        /// <returns></returns>
        public string SetCorporateELTALIODealer(string ELTALIOGroupCode,string ELTALIODealerCode,string ELTALIOCurrDealerCode, string UserAction)
        {
            string appErrorMessage = null;
            string strSqlQuery = string.Empty;
            DbCommand DBCmd = null;
            DataSet dsGeneric = new DataSet();
            try
            {

                // For example, inputs G1, D1, X1 and action A give
                // "SCHEME_CODE=G1,DEALER_CODE=D1,DEBTOR_NO=X1,A".
                string strAudit = "SCHEME_CODE=" + ELTALIOGroupCode + ",DEALER_CODE=" + ELTALIODealerCode + ",DEBTOR_NO=" + ELTALIOCurrDealerCode + "," + UserAction;
                string strUserId = Alderia.GLOBLE.USERID; int Action = 2121;
                dalLDClassLibrary objLdDal = new dalLDClassLibrary(this.CurrUserObj);
                // The audit call comes before the procedure, so it runs even when the procedure
                // later fails; if it throws, the catch returns its message and the procedure is
                // never called.
                objLdDal.OptionHistory(strUserId, strAudit, Action, "", "", "", 0, true);
               
                    DBCmd = dbAldeRia.GetStoredProcCommand("SP_ctc_update_dealeircode");
                    dbAldeRia.AddInParameter(DBCmd, "cFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                    // Only the first four characters of FinancialYear are sent, as an Int32; a
                    // value shorter than four characters makes Substring throw, and the catch
                    // returns that message.
                    dbAldeRia.AddInParameter(DBCmd, "cFINANCIALYEAR", DbType.Int32, CurrUserObj.FinancialYear.Substring(0, 4));

                    // An empty group code on a delete is sent as null rather than as an empty
                    // string.
                    if (ELTALIOGroupCode == "" && UserAction == GLOBLE.cSTRDELETE)
                    {
                        ELTALIOGroupCode = null;
                    }
                    dbAldeRia.AddInParameter(DBCmd, "cSCHEMECODE", DbType.String, ELTALIOGroupCode);
                    dbAldeRia.AddInParameter(DBCmd, "cDEALERCODE", DbType.String, ELTALIODealerCode);
                    dbAldeRia.AddInParameter(DBCmd, "cDEBTORNO", DbType.String, ELTALIOCurrDealerCode);
                    dbAldeRia.AddInParameter(DBCmd, "cACTIONTYPE", DbType.String, UserAction);
                   
                    int intRowAffected = dbAldeRia.ExecuteNonQuery(DBCmd);
                 

            }
            catch (Exception e)
            {
                // Only the message is kept, so the caller gets text and no exception.
                appErrorMessage = e.Message;

            }
            finally
            {
                if (DBCmd != null)
                    DBCmd.Dispose();
            }

            // Null means the procedure ran without error; any other value is an exception message.
            return appErrorMessage;

        }


    }
}
