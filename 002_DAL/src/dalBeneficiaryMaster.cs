/*
 * Reads and maintains beneficiary master records for the current user's firm in an Oracle
 * database. The constructor resolves the database from the user object, and both methods use it:
 * GetBeneficiaryMaster builds a SQL select from its flags and returns the result set through two
 * added cursors. GetBeneficiaryDetails first writes a history entry and then calls the insert,
 * update or delete stored procedure that matches the user action. Failures in the write path come
 * back as a message string rather than an exception, and each method disposes the command it
 * created.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web.Security;

namespace DAL
{
    public partial class dalBeneficiaryMaster
    {
        #region Declaration Section
        /// <summary>
        /// Set once in the constructor from the current user and shared by every query and stored
        /// procedure call in this class.
        /// </summary>
        private Database lcDatabaseObj;
        /// <summary>
        /// Supplies the firm number that scopes every select to the user's own firm, and is passed
        /// on to the history helper.
        /// </summary>
        private modUser CurrUserObj;
        #endregion
        #region Constructor Section
        public dalBeneficiaryMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            lcDatabaseObj = DBHelper.GetDatabase(CurrUserObj);
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, for example
        /// O'Neil becomes O''Neil; null is returned unchanged.
        /// </summary>
        private static string EscapeSqlLiteral(string vValue)
        {
            return vValue == null ? null : vValue.Replace("'", "''");
        }

        /// <summary>
        /// Chooses the filter from the arguments: no record number lists the firm's rows,
        /// SearchRecord looks up one code and id pair, and otherwise the record number is matched
        /// against the joined code and id.
        /// </summary>
        public DataSet GetBeneficiaryMaster(Int32? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcBendpid, string lcBendpcode)
        { 
            DataSet lcDataSetObj = new DataSet();
            DbCommand lcDbCommandObj = null;
            string lcStrSql = string.Empty;
                 
            try
            {
                // An out parameter must be assigned before the method can leave, so it is set
                // before any statement that could throw.
                Count = 0;
            lcStrSql = "select NLBendpcode,NLBendpid,VCdescrip,VCholacctno,VClnkcltsegment,NLtospcode,NLapprovedscrips,VCtacorp,NLpshare,NLcmaccount, ";
            lcStrSql = lcStrSql + "VClnkcltcmact,VClnkcltcmexch,VCcopyofboid,VCboacctype,VCchequenobankname,";
            lcStrSql = lcStrSql + "VCreleaseletter,VCcopyofltrmntnnomine,VCpasteclicensecopy,VCcoc,VCpanacknowledgement from BENEFICIARYMASTER";
            // With no record number, the query lists the firm's rows, limited to 50 unless
            // AllRecords is true.
            if (!vRecordnumber.HasValue)
            {
                lcStrSql = lcStrSql + " WHERE FCBENDPCODE = '" + CurrUserObj.FirmNumber + "' ";
                // In Oracle, || treats a null operand as empty, so this condition drops only rows
                // where both code and id are null.
                lcStrSql = lcStrSql + " AND ( NLBENDPCODE ||NLBENDPID ) IS NOT NULL";
                if (AllRecords == false)
                {
                    // Oracle's rownum caps the result at the first 50 rows the database returns,
                    // with no ordering applied.
                    lcStrSql += " and rownum <= 50";
                }
                // The list query and a second select that adds VCthirdpartyid are handed together
                // to QueryCreator, and its result replaces the SQL text that is run.
                string[] args = new string[] { lcStrSql, "SELECT NLBendpcode,NLBendpid,VCdescrip,VCholacctno,VClnkcltsegment,NLtospcode,NLapprovedscrips,VCtacorp,NLpshare,NLcmaccount , VCthirdpartyid FROM BENEFICIARYMASTER WHERE FCBENDPCODE = '" + CurrUserObj.FirmNumber + "'" };
                lcStrSql = DBHelper.QueryCreator(args);
            }
            else
            {
                if (SearchRecord == true)
                {
                    lcStrSql = lcStrSql + " WHERE FCBENDPCODE = '" + CurrUserObj.FirmNumber + "' ";
                    lcStrSql = lcStrSql + " AND ( NLBENDPCODE ||NLBENDPID ) IS NOT NULL";
                    // Both search values are quoted and escaped before they are concatenated; this
                    // branch matches the id against VCBENDPID rather than NLBENDPID.
                    lcStrSql = lcStrSql + " AND NLBENDPCODE = '"+ EscapeSqlLiteral(lcBendpcode) +"' AND VCBENDPID= '"+ EscapeSqlLiteral(lcBendpid) +"' ";
                }
                else
                {
                    lcStrSql = lcStrSql + " WHERE FCBENDPCODE = '" + CurrUserObj.FirmNumber + "' ";
                    lcStrSql = lcStrSql + " AND ( NLBENDPCODE ||NLBENDPID ) IS NOT NULL";
                    // The record number is compared with the code and id joined end to end, so
                    // code 12 with id 345 matches a record number of 12345.
                    lcStrSql = lcStrSql + "  and  (NLBENDPCODE ||NLBENDPID ) = " + vRecordnumber;
                }
            }
            

            lcDbCommandObj = lcDatabaseObj.GetSqlStringCommand(lcStrSql);
            //Getting Cursors
            DBHelper.AddCursor(ref lcDbCommandObj, "RowCntCurr");
            // Cursor names are added in this order, RowCntCurr and then GetCur, so the returned
            // DataSet holds the results that come back through these cursors.
            DBHelper.AddCursor(ref lcDbCommandObj, "GetCur");
            lcDataSetObj = lcDatabaseObj.ExecuteDataSet(lcDbCommandObj);

            }
            finally
            {
                // The command is created inside the try block, so it may still be null here if
                // building the SQL failed.
                if (lcDbCommandObj != null)
                    lcDbCommandObj.Dispose();
            }
            return lcDataSetObj;
        }

        /// <summary>
        /// Returns "Success" when the stored procedure runs, or the exception message if any step
        /// throws; exceptions are never passed on to the caller.
        /// </summary>
        public string GetBeneficiaryDetails(BeneficiaryMasterParam vBeneficiaryMasterParam, string UserAction)
        {
            string result = null;
            DbCommand lcDbCommandObj = null;
            try
            {
                #region Inserting Earliear Values into History Table for BeneficiaryMaster Starts 
                // The history value joins the code, the id and the action with ^ separators, for
                // example code 12, id 345 and Edit give ICEXCHCD12^ACCTNO345^Edit.
                string VCDATAVALUE = "ICEXCHCD" + vBeneficiaryMasterParam.icbendpcode + "^ACCTNO" + vBeneficiaryMasterParam.icbendpid + "^" + UserAction;
                string VCKEY = "BENEFICIARY MASTER";
                int NLOPTNID = 1191;              
                dalLDClassLibrary dalsys = new dalLDClassLibrary(CurrUserObj);
                // The history entry is written before the stored procedure runs, so it is recorded
                // even when the following insert, update or delete fails.
                dalsys.OptionHistory(VCKEY, VCDATAVALUE, NLOPTNID, "V", "", "", 0, true);
                #endregion Inserting Earliear Values into History Table for BeneficiaryMaster Ends

                //for inserting... if UserAction is Add
                if (UserAction == "Add")
                {
                    lcDbCommandObj = lcDatabaseObj.GetStoredProcCommand("PKGBENEFICIARYMASTER.SPBENEFICIARYMASTERINSERT");
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICFIRMNUMBER", DbType.String, vBeneficiaryMasterParam.icfirmnumber);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICFINANCIALYEAR", DbType.String, vBeneficiaryMasterParam.icfinancialyear);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICBENDPCODE", DbType.String, vBeneficiaryMasterParam.icbendpcode);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICBENDPID", DbType.String, vBeneficiaryMasterParam.icbendpid);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICDESCRIPTION", DbType.String, vBeneficiaryMasterParam.icdescription);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICMARGINACCOUNT", DbType.String, vBeneficiaryMasterParam.icmarginaccount);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICSEGMENT", DbType.String, vBeneficiaryMasterParam.icsegment);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "INPRODUCTCODE", DbType.Double, vBeneficiaryMasterParam.inproductcode);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "INNBFCAPPROVEDSCRIPS", DbType.Double, vBeneficiaryMasterParam.innbfcapprovedscrips);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICMARGINEXCHANGECODE", DbType.String, vBeneficiaryMasterParam.icmarginexchangecode);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "INPLEDGEACCOUNT", DbType.Double, vBeneficiaryMasterParam.inpledgeaccount);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "INCMACCOUNT", DbType.Double, vBeneficiaryMasterParam.incmaccount);
                }
                //for updation... if UserAction is Edit
                else if (UserAction == "Edit")
                {
                    // The update sends the same parameters as the insert except INPRODUCTCODE.
                    lcDbCommandObj = lcDatabaseObj.GetStoredProcCommand("PKGBENEFICIARYMASTER.SPBENEFICIARYMASTERUPDATE");
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICFIRMNUMBER", DbType.String, vBeneficiaryMasterParam.icfirmnumber);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICFINANCIALYEAR", DbType.String, vBeneficiaryMasterParam.icfinancialyear);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICBENDPCODE", DbType.String, vBeneficiaryMasterParam.icbendpcode);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICBENDPID", DbType.String, vBeneficiaryMasterParam.icbendpid);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICDESCRIPTION", DbType.String, vBeneficiaryMasterParam.icdescription);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICMARGINACCOUNT", DbType.String, vBeneficiaryMasterParam.icmarginaccount);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICSEGMENT", DbType.String, vBeneficiaryMasterParam.icsegment);                  
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "INNBFCAPPROVEDSCRIPS", DbType.Double, vBeneficiaryMasterParam.innbfcapprovedscrips);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICMARGINEXCHANGECODE", DbType.String, vBeneficiaryMasterParam.icmarginexchangecode);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "INPLEDGEACCOUNT", DbType.Double, vBeneficiaryMasterParam.inpledgeaccount);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "INCMACCOUNT", DbType.Double, vBeneficiaryMasterParam.incmaccount);
                }
                //for deletion... if UserAction is Delete
                else if (UserAction == "Delete")
                {
                    // A delete needs only the firm, financial year, code and id that identify the
                    // row.
                    lcDbCommandObj = lcDatabaseObj.GetStoredProcCommand("PKGBENEFICIARYMASTER.SPBENEFICIARYMASTERDELETE");
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICFIRMNUMBER", DbType.String, vBeneficiaryMasterParam.icfirmnumber);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICFINANCIALYEAR", DbType.String, vBeneficiaryMasterParam.icfinancialyear);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICBENDPCODE", DbType.String, vBeneficiaryMasterParam.icbendpcode);
                    lcDatabaseObj.AddInParameter(lcDbCommandObj, "ICBENDPID", DbType.String, vBeneficiaryMasterParam.icbendpid);
                }

                // The row count is read but not checked, so a call that changes no rows still
                // reports Success.
                int lnRowsaffected = lcDatabaseObj.ExecuteNonQuery(lcDbCommandObj);
                result = "Success";
            }
            catch (Exception ex)
            {
                // Only the message is kept; the exception type and stack trace are lost.
                result = ex.Message;                
            }
            finally
            {
                if (lcDbCommandObj != null)
                    lcDbCommandObj.Dispose();
            }
            return result;
        }

    }
}
