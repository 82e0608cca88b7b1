/*
 * Reads and saves introducer records for the current user's branch. Reads join Lmanro, rmanro and
 * lClassification, pick one column whose name depends on the financial year, and merge queries
 * through DBHelper. Saves first log an option-history entry. They then call SP_INTRODUCERSET for
 * Add or Edit, or SP_INTRODUCERDELETE for Delete. The outcome is reported as a string: a small XML
 * fragment on success or the exception message on failure.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Web;

namespace DAL
{
    public class dalIntroducerMaster
    {
        #region "DECLARATION"
        Database mDbase = null;
        private string mMsgString = null;
        private modUser _CurrUserObj;
        /// <summary>
        /// The user is set first, because DBHelper.GetDatabase reads it through CurrUserObj.
        /// </summary>
        public dalIntroducerMaster(modUser vCurrUserObj)
	{
                CurrUserObj = vCurrUserObj;
                mDbase = DBHelper.GetDatabase(CurrUserObj);
	}
        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        #endregion

        #region "INTRODUCER MASTER"
        /// <summary>
        /// Chooses between a count query (AllRecords), the first row of the branch (no record
        /// number) and one record by number. Count is set to 0 and is never changed here. Errors
        /// propagate after the command is disposed.
        /// </summary>
        public DataSet GetIntroducerMaster(int? vRecordnumber, bool AllRecords, out int Count)
        {
            DataSet dsRecord = new DataSet();
            DbCommand Createcommand = null;
            string mCommandString = string.Empty;
                try
                {
                    Count = 0;
                    if (AllRecords)
                    {
                        // The count column is aliased with the first four characters of
                        // FinancialYear followed by "ame".
                        mCommandString = "SELECT count(*) " + CurrUserObj.FinancialYear.Substring(0, 4) + "ame "; 
                        mCommandString = mCommandString + "FROM Lmanro lma, ";
                        mCommandString = mCommandString + " rmanro rma, ";
                        mCommandString = mCommandString + "lClassification where rma.ccode =  ";
                        // The join keeps only rows where rma.ccode equals lma.cinvesclass and the
                        // classification code shares its first character with lma.CINVESCLASS.
                        mCommandString = mCommandString + "lma.cinvesclass and SUBSTR(lClassification.ccode,1,1) =  SUBSTR( lma.CINVESCLASS,1,1)   and lma.cbranchcode = "
                            + CurrUserObj.FirmNumber + " ";
                        // The result is paired with a query for one rmanro row of the branch.
                        // DBHelper.QueryCreator merges the two.
                        string[] str = { mCommandString, " SELECT * FROM rmanro WHERE cbranchcode = " + CurrUserObj.FirmNumber + " AND ROWNUM=1 " };
                        mCommandString = DBHelper.QueryCreator(str);
                    }
                    else
                    {
                        // No space separates the year prefix from "AME". A FinancialYear starting
                        // with ABCD selects a column named ABCDAME.
                        mCommandString = "SELECT  rma.ccode AS Code, rma.cName As Name, " + CurrUserObj.FinancialYear.Substring(0, 4) 
                            + "AME, CPRIVATECODE, cAddress1, cAddress2, cAddress3, CCITY, NPINCODE, CSTATE, CCOUNTRY ";
                        mCommandString = mCommandString + "FROM Lmanro lma, ";
                        mCommandString = mCommandString + " rmanro rma, ";
                        mCommandString = mCommandString + "lClassification where rma.ccode = lma.cinvesclass and SUBSTR(lClassification.ccode,1,1) =  SUBSTR( lma.CINVESCLASS,1,1) ";
                        if (!vRecordnumber.HasValue)
                        {
                            mCommandString = mCommandString + string.Format("and lma.cbranchcode = {0} ", CurrUserObj.FirmNumber);
                            // AllRecords is always false in this branch, so ROWNUM=1 is always
                            // appended.
                            if (!AllRecords)
                            {
                                mCommandString = mCommandString + " AND ROWNUM=1";
                            }
                            string[] str = { mCommandString, " SELECT * FROM rmanro WHERE cbranchcode = " + CurrUserObj.FirmNumber + " AND ROWNUM=1 " };
                            mCommandString = DBHelper.QueryCreator(str);
                        }
                        else
                        {
                            mCommandString = mCommandString + string.Format("AND lma.cbranchcode = {0} ", CurrUserObj.FirmNumber);
                            // The record-number branch builds a single query with no paired query,
                            // yet both cursors are still added below.
                            mCommandString = mCommandString + string.Format("AND lma.nRecordNumber = {0}", vRecordnumber);
                        }
                    }

                    Createcommand = mDbase.GetSqlStringCommand(mCommandString);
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
        /// Saves an introducer according to UserAction. The financial year and the firm number come
        /// from the parameter object, not from the current user.
        /// </summary>
        public string SetIntroducerMaster(FullIntroducerMaster vIntroducerParam, string UserAction)
        {
            string ReturnValue = null;
            DbCommand Createcommand = null;
            try
            {
                // The history entry has the form "INTRODUCER|<code>|<name>|<action>". It is
                // written before any action check, so any action value is logged.
                string UAction = "INTRODUCER|" + vIntroducerParam.CCODE + "|" + vIntroducerParam.CNAME + "|" + UserAction;
                dalLDClassLibrary asddsa = new dalLDClassLibrary(CurrUserObj);
                string Function_Name = "Master Add/Edit";
                String OPTION_VALUE = UAction;
                int OPTIONID = 1539;
                asddsa.OptionHistory(Function_Name, OPTION_VALUE, OPTIONID, "0", "", "", 0, true);

                // Add and Edit share a single procedure, which tells them apart by the action's
                // first letter, "A" or "E".
                if (UserAction == "Add" || UserAction == "Edit")
                {
                    Createcommand = mDbase.GetStoredProcCommand("SP_INTRODUCERSET");
                    mDbase.AddInParameter(Createcommand, "I_CFIRMNUMBER", DbType.String, vIntroducerParam.CFIRMNUMBER);
                    mDbase.AddInParameter(Createcommand, "I_CFINANCIALYEAR", DbType.String, vIntroducerParam.CFINANCIALYEAR);
                    mDbase.AddInParameter(Createcommand, "I_CCODE", DbType.String, vIntroducerParam.CCODE);
                    mDbase.AddInParameter(Createcommand, "I_CNAME", DbType.String, vIntroducerParam.CNAME);
                    mDbase.AddInParameter(Createcommand, "I_CADDRESS1", DbType.String, vIntroducerParam.CADDRESS1);
                    mDbase.AddInParameter(Createcommand, "I_CADDRESS2", DbType.String, vIntroducerParam.CADDRESS2);
                    mDbase.AddInParameter(Createcommand, "I_CADDRESS3", DbType.String, vIntroducerParam.CADDRESS3);
                    mDbase.AddInParameter(Createcommand, "I_CCITY", DbType.String, vIntroducerParam.CCITY);
                    // The pincode is passed as a string here.
                    mDbase.AddInParameter(Createcommand, "I_NPINCODE", DbType.String, vIntroducerParam.NPINCODE);
                    mDbase.AddInParameter(Createcommand, "I_CSTATE", DbType.String, vIntroducerParam.CSTATE);
                    mDbase.AddInParameter(Createcommand, "I_CCOUNTRY", DbType.String, vIntroducerParam.CCOUNTRY);
                    mDbase.AddInParameter(Createcommand, "p_UserAction", DbType.String, UserAction.Substring(0, 1));
                }
                else if (UserAction == "Delete")
                {
                    // A delete needs only the firm, the year and the code.
                    Createcommand = mDbase.GetStoredProcCommand("SP_INTRODUCERDELETE");
                    mDbase.AddInParameter(Createcommand, "I_CFIRMNUMBER", DbType.String, vIntroducerParam.CFIRMNUMBER);
                    mDbase.AddInParameter(Createcommand, "I_CFINANCIALYEAR", DbType.String, vIntroducerParam.CFINANCIALYEAR);
                    mDbase.AddInParameter(Createcommand, "I_CCODE", DbType.String, vIntroducerParam.CCODE);
                }
                int i = mDbase.ExecuteNonQuery(Createcommand);
                // On success the returned string wraps the action name, for example
                // "<Table><Column1>Edit</Column1></Table>".
                ReturnValue = "<Table><Column1>" + UserAction + "</Column1></Table>";


            }
            catch (Exception ex)
            {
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
