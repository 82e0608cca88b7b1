/*
 * Reads and writes investor group records of the RGROUPFUND table for the current user's branch.
 * Every query filters on CGROUPRECORDSRL=1 and on CBRANCHCODE taken from the user's FirmNumber.
 * Reads build SQL text and attach cursor parameters through DBHelper. Saves write an
 * option-history entry and then run the SP_INVESTORGROUP stored procedure. The user object passed
 * to the constructor supplies the database, the branch and the financial year to every later call.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Web;
using Ldcommon;

namespace DAL
{
    /// <summary>
    /// Each instance is bound to one user. The constructor sets both the user and the database
    /// handle, so the user cannot be null when it runs.
    /// </summary>
    public class dabelbeNexorGroupMaster
    {
        #region "DECLARATION"
        /// <summary>
        /// Database handle that DBHelper resolves from the user. Every command in this class is
        /// created and run through it.
        /// </summary>
        Database mDbase = null;
        private modUser _CurrUserObj;
        /// <summary>
        /// Library object that the constructor passes to DBConnection.Initconnection along with the
        /// user.
        /// </summary>
        ldclasslibrary asddsa1 = null;
        #endregion

        #region "CONSTUCTORS"
        public dabelbeNexorGroupMaster(modUser vCurrUserObj)
        {
                CurrUserObj = vCurrUserObj;
                // CurrUserObj must be assigned before this call, because GetDatabase reads it.
                mDbase = DBHelper.GetDatabase(CurrUserObj);
                
                asddsa1 = new ldclasslibrary();
                string strConn = DBConnection.Initconnection(CurrUserObj, asddsa1, "");
        }
        #endregion
        #region "PROPERTY"
        public modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        #endregion
        #region "INVESTOR GROUP"
        /// <summary>
        /// Fetches the branch's investor group rows. Count is set to 0 and is never changed here.
        /// There is no catch block, so a database error reaches the caller after the command has
        /// been disposed.
        /// </summary>
        public DataSet GetInvestorGroup(int? RecordNum, bool AllRecords, out int Count)
        {   
            DataSet dsRecord = new DataSet();
            DbCommand Createcommand = null;
            Count = 0;
            string mCommandString = string.Empty;
            try
            {
                mCommandString = "SELECT AME, CPRIVATECODE, CPHONECODE, CFAXCODE, ";
                mCommandString = mCommandString + "NPINCODE, Ccountry, Cstate, cAddress1, cAddress2, ";
                mCommandString = mCommandString + "CPANNUM, CMOBILENUM, CE_MAIL ";
                mCommandString = mCommandString + "FROM RGROUPFUND WHERE CGROUPRECORDSRL=1 ";
                // AllRecords adds only the branch filter. The main query is then paired with a
                // second query that returns one full RGROUPFUND row, and DBHelper.QueryCreator
                // merges the two into one command text.
                if (AllRecords)
                {
                    mCommandString = mCommandString + "AND CBRANCHCODE=" + CurrUserObj.FirmNumber + " ";
                    string[] str = { mCommandString, " SELECT * FROM " + "RGROUPFUND WHERE CGROUPRECORDSRL=1 AND CBRANCHCODE="   + CurrUserObj.FirmNumber + " AND ROWNUM=1" };
                    mCommandString = DBHelper.QueryCreator(str);
                }
                else
                {
                    if (RecordNum==null )
                    {
                        mCommandString = mCommandString + "AND CBRANCHCODE=" + CurrUserObj.FirmNumber + " ";
                        // AllRecords is always false in this branch, so ROWNUM=1 is always
                        // appended and the main query returns at most one row.
                        if (!AllRecords)
                        {
                            mCommandString = mCommandString + " AND ROWNUM=" + 1;
                        }
                        string[] str = { mCommandString, " SELECT * FROM " + "RGROUPFUND WHERE CGROUPRECORDSRL=1 AND CBRANCHCODE="   + CurrUserObj.FirmNumber + " AND ROWNUM=1" };
                        mCommandString = DBHelper.QueryCreator(str);
                    }
                    else
                    {
                        // The branch code and the record number are appended as bare values. For
                        // example, FirmNumber 01 and RecordNum 5 give "AND CBRANCHCODE=01 AND
                        // nRecordNumber=5". No second query is paired in this case.
                        mCommandString = mCommandString + "AND CBRANCHCODE=" + CurrUserObj.FirmNumber + " ";
                        mCommandString = mCommandString + "AND nRecordNumber=" + RecordNum;
                    }
                    
                }
                Createcommand = mDbase.GetSqlStringCommand(mCommandString);
                // Both cursor parameters are added in every branch, including the record-number
                // case that builds only one query.
                DBHelper.AddCursor(ref Createcommand, "p_Cursor");
                DBHelper.AddCursor(ref Createcommand, "p_Cursor1");
                dsRecord = mDbase.ExecuteDataSet(Createcommand);
            }
            finally
            {
                if (Createcommand != null) { Createcommand.Dispose(); }
            }

            return dsRecord;
        }
        /// <summary>
        /// Returns every investor group row for the branch, with the same columns as
        /// GetInvestorGroup. It builds a single query with no row limit and adds only one cursor
        /// parameter.
        /// </summary>
        public DataSet getInvestorDosFile()
        {
            DataSet dsRecord = new DataSet();
            DbCommand Createcommand = null;
            string mCommandString = string.Empty;
            try
            {
                mCommandString = "SELECT AME, CPRIVATECODE, CPHONECODE, CFAXCODE, ";
                mCommandString = mCommandString + "NPINCODE, Ccountry, Cstate, cAddress1, cAddress2, ";
                mCommandString = mCommandString + "CPANNUM, CMOBILENUM, CE_MAIL ";
                mCommandString = mCommandString + "FROM RGROUPFUND WHERE CGROUPRECORDSRL=1 ";
                mCommandString = mCommandString + "AND CBRANCHCODE=" + CurrUserObj.FirmNumber + " ";
                Createcommand = mDbase.GetSqlStringCommand(mCommandString);
                DBHelper.AddCursor(ref Createcommand, "p_Cursor");
                dsRecord = mDbase.ExecuteDataSet(Createcommand);
            }
            finally
            {
                if (Createcommand != null)
                {
                    Createcommand.Dispose();
                }
            }
            return dsRecord;
        }
        //'Saving of data
        //'The InvestorGroupID will contain value for Modify/Delete, in Add its empty
        public string SetInvestorGroup(string InvestorGroupID, string InvestorGroupName, string Address, string City,
          int Pincode, string State, string Country, string Telephone, string Fax, string EmailID,
          string PanGir, string Mobile, string UserAction)
        {
            string ReturnValue = null;
            DbCommand Createcommand = null;
            try
            {
                // Only these three actions add an option-history entry and build the procedure
                // call.
                if (UserAction == "Add" || UserAction == "Edit" || UserAction == "Delete")
                {
                    // The history entry has the form "INVESTORGROUP|<id>|<action>". For an Add the
                    // id part is empty, so an Add gives "INVESTORGROUP||Add".
                    string OPTION_VALUE_INFO = "INVESTORGROUP|" + InvestorGroupID + "|" +  UserAction;
                    string Function_Name = "Master Add/Edit";
                    int OPTIONID = 2109;
                    dalLDClassLibrary asddsa = new dalLDClassLibrary(CurrUserObj);
                    // The history is written before the procedure runs, so it is recorded even if
                    // the procedure then fails.
                    asddsa.OptionHistory(Function_Name, OPTION_VALUE_INFO, OPTIONID, "0", "", "", 0, true);
                    Createcommand = mDbase.GetStoredProcCommand("SP_INVESTORGROUP");
                    mDbase.AddInParameter(Createcommand, "I_CFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                    // FinancialYear must have at least four characters, or Substring throws. The
                    // exception is caught below and its message is returned.
                    mDbase.AddInParameter(Createcommand, "p_FinancialYear", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                    // The ID and the name are stored in the AME and CPRIVATECODE columns, which
                    // the read methods return.
                    mDbase.AddInParameter(Createcommand, "P_AME", DbType.String, InvestorGroupID);
                    mDbase.AddInParameter(Createcommand, "P_CPRIVATECODE", DbType.String, InvestorGroupName);
                    mDbase.AddInParameter(Createcommand, "P_CADDRESS1", DbType.String, Address);
                    mDbase.AddInParameter(Createcommand, "P_CCITY", DbType.String, City);
                    mDbase.AddInParameter(Createcommand, "P_NPINCODE", DbType.Int32, Pincode);
                    mDbase.AddInParameter(Createcommand, "P_CSTATE", DbType.String, State);
                    mDbase.AddInParameter(Createcommand, "P_CCOUNTRY", DbType.String, Country);
                    mDbase.AddInParameter(Createcommand, "P_CPHONECODE", DbType.String, Telephone);
                    mDbase.AddInParameter(Createcommand, "P_CFAXCODE", DbType.String, Fax);
                    mDbase.AddInParameter(Createcommand, "P_CE_MAIL", DbType.String, EmailID);
                    mDbase.AddInParameter(Createcommand, "P_CPANNUM", DbType.String, PanGir);
                    mDbase.AddInParameter(Createcommand, "P_CMOBILENUM", DbType.String, Mobile);
                    // Only the first letter of the action is sent: "Add" becomes "A", "Edit"
                    // becomes "E" and "Delete" becomes "D".
                    mDbase.AddInParameter(Createcommand, "P_UserAction", DbType.String, UserAction.ToString().Substring(0, 1));
                }
                int i = mDbase.ExecuteNonQuery(Createcommand);
            }
            catch (Exception ex)
            {
                // The method returns null on success and the exception message on failure.
                ReturnValue = ex.Message;
            }
            finally
            {
                if (Createcommand != null) { Createcommand.Dispose(); }
            }
            return ReturnValue;
        }
        #endregion
    }
}
