/*
 * Reads and writes risk profile codes for the current user's firm. The constructor resolves a
 * Database from the user and runs DBConnection.Initconnection, and all three methods then share
 * that Database and user. The readers query ALDERIA.riskprofilecodes for code, description, start
 * and end dates and return the filled DataSet. SetRiskProfile passes haircut values to
 * SP_SETRISKCODES and turns any exception into a returned message. Where a method logs, the
 * OptionHistory text is an exec statement describing the call, and every command is disposed in a
 * finally block.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public class dalRiskProfileMaster : DalDispose
    {
        //declaring an instance of the db
        private Database mDatabase;
        //declaring the model object 
        private modUser mUserObj;
        /// <summary>
        /// Passed to DBConnection.Initconnection in the constructor and not used by the methods
        /// below.
        /// </summary>
        private Ldcommon.ldclasslibrary oLDLib = null;

        public dalRiskProfileMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            //instantiate the global db
            mDatabase = DBHelper.GetDatabase(CurrUserObj);
            oLDLib = new Ldcommon.ldclasslibrary();
            // The returned message is held in a local and not examined.
            string lcErrormessage = DBConnection.Initconnection(CurrUserObj, oLDLib, "");


        }
        public modUser CurrUserObj
        {
            get { return mUserObj; }
            set { mUserObj = value; }
        }
        /// <summary>
        /// Returns risk profile codes for the firm: all rows ordered by code when AllRecords is
        /// true, one row when AllRecords is false and RecordNum is null, or the rows matching
        /// RecordNum otherwise. Count is always 0 on return, and database exceptions pass to the
        /// caller after the command is disposed.
        /// </summary>
        public DataSet GetRiskProfile(int? RecordNum, bool AllRecords, string tcCalledFor, out int Count)
        {
            DataSet ds = new DataSet();
            DbCommand dbCmd = null;
            Count = 0;
            string vQuery = string.Empty;
            try
            {
                // Only the D and DI callers are logged; for DI the logged text is "exec
                // getriskprofileparams 'DI'".
                if ((tcCalledFor == @"D") || (tcCalledFor == @"DI"))
                {
                    string uquery = "exec getriskprofileparams '" + tcCalledFor + "'";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Risk Profile", uquery, 1467, "", "", "", 0, true, 1);
                }
                #region Query

                vQuery = "    SELECT RISKPROFILECODE AS RISKPROFILECODE,RISKPROFILEDESC     AS RISKPROFILEDESC,c.STARTDATE    AS STARTDATE, ";
                vQuery += "     c.ENDDATE AS ENDDATE ";
                vQuery += "   FROM ALDERIA.riskprofilecodes c";

                #endregion
                #region AllRecords/RecordNum

                if (AllRecords)
                {
                    // The firm number goes into the SQL text without quotes here, unlike the
                    // quoted filter in the Add/Edit style readers.
                    vQuery = vQuery + "  WHERE c.FIRMNUMBER = " + CurrUserObj.FirmNumber + " ";
                    vQuery = DBHelper.QueryCreator(vQuery, (" ORDER BY c.RISKPROFILECODE "));

                }
                else if (!RecordNum.HasValue)
                {
                    vQuery = vQuery + " WHERE c.FIRMNUMBER = " + CurrUserObj.FirmNumber + " ";
                    // Inside this branch AllRecords is false, so the check always passes and the
                    // rownum = 1 condition limits the result to one row.
                    if (!AllRecords)
                        vQuery += @" AND rownum = " + (1).ToString();
                    vQuery = DBHelper.QueryCreator(vQuery, (" ORDER BY c.RISKPROFILECODE "));

                }
                else
                {
                    // For RecordNum 7 the clause ends "and c.RISKPROFILECODE = 7", with no ORDER
                    // BY.
                    vQuery +=
                          @"  WHERE c.FIRMNUMBER = " + CurrUserObj.FirmNumber + @" and c.RISKPROFILECODE = " + @"" + RecordNum + "";

                }

                #region CursorDevelopers

                dbCmd = mDatabase.GetSqlStringCommand(vQuery);
                // The cursor names match the column aliases given in the SELECT.
                DBHelper.AddCursor(ref dbCmd, "RISKPROFILECODE");
                DBHelper.AddCursor(ref dbCmd, "RISKPROFILEDESC");

                ds = mDatabase.ExecuteDataSet(dbCmd);
                #endregion
                #endregion
            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return ds;

        }
        public DataSet getRisKProfileDOSDetails()
        {
            DataSet ds = new DataSet();
            DbCommand dbCmd = null;
            string vQuery = string.Empty;
            try
            {
                // This reader always logs, with a fixed exec statement as history text; the
                // returned data comes from the SELECT built below.
                string uquery = "exec getriskcode_pronames_spd";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Risk Profile", uquery, 1467, "", "", "", 0, true, 1);

                              
                vQuery = "    SELECT RISKPROFILECODE AS RISKPROFILECODE,RISKPROFILEDESC     AS RISKPROFILEDESC,c.STARTDATE    AS STARTDATE, ";
                vQuery += "     c.ENDDATE AS ENDDATE ";
                vQuery += "   FROM ALDERIA.riskprofilecodes c";
                // Firm filter only: no ordering and a single cursor, unlike GetRiskProfile.
                vQuery = vQuery + "  WHERE c.FIRMNUMBER = " + CurrUserObj.FirmNumber + " ";
                dbCmd = mDatabase.GetSqlStringCommand(vQuery);
                DBHelper.AddCursor(ref dbCmd, "RISKPROFILECODE");
                ds = mDatabase.ExecuteDataSet(dbCmd);
            }
            finally
            {
                if (dbCmd != null)
                {
                    dbCmd.Dispose();
                }
            }
            return ds;

        }

        /// <summary>
        /// Passes one profile's haircut values with the firm number and financial year to
        /// SP_SETRISKCODES. Returns null after a successful run and the exception message on any
        /// failure; nothing is thrown to the caller.
        /// </summary>
        public string SetRiskProfile(int RiskProfileCode, double BHairCutlevel1, double BHairCutlevel2, double BHairCutlevel3, double AHairCutlevel1, double AHairCutlevel2, double AHairCutlevel3, string UserAction)
        {
            string result = null; string sResult = string.Empty;
            DbCommand dbCmd = null;
            DataSet ds = new DataSet();
            try
            {

            // Save, Delete and Edit are the accepted actions; only these build the command and the
            // history entry.
            if ((UserAction == "Save") || (UserAction == "Delete") || (UserAction == "Edit"))
                {
                    // For code 5 and Save, user1 is " '5','Save'", making the history text "exec
                    // SP_SETRISKCODES  '5','Save'".
                    string user1 = " '" + Convert.ToString(RiskProfileCode) + "','" + UserAction.ToString() + "'";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Risk Profile", "exec SP_SETRISKCODES " + user1 + "", 1467, "", "", "", 0, true, 1);

                    dbCmd = mDatabase.GetStoredProcCommand("SP_SETRISKCODES");

                    mDatabase.AddInParameter(dbCmd, "PFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                    mDatabase.AddInParameter(dbCmd, "PFINYEAR", DbType.String, CurrUserObj.FinancialYear);
                    mDatabase.AddInParameter(dbCmd, "PRISKPROFILECODE", DbType.Int32, RiskProfileCode);
                    mDatabase.AddInParameter(dbCmd, "PBHAIRCUTLEVEL1", DbType.Double, BHairCutlevel1);
                    mDatabase.AddInParameter(dbCmd, "PBHAIRCUTLEVEL2", DbType.Double, BHairCutlevel2);
                    mDatabase.AddInParameter(dbCmd, "PBHAIRCUTLEVEL3", DbType.Double, BHairCutlevel3);
                    mDatabase.AddInParameter(dbCmd, "PAHAIRCUTLEVEL1", DbType.Double, AHairCutlevel1);
                    mDatabase.AddInParameter(dbCmd, "PAHAIRCUTLEVEL2", DbType.Double, AHairCutlevel2);
                    mDatabase.AddInParameter(dbCmd, "PAHAIRCUTLEVEL3", DbType.Double, AHairCutlevel3);
                    // The procedure gets only the action's first letter: S, D or E.
                    mDatabase.AddInParameter(dbCmd, "PCACTION", DbType.String, UserAction.Substring(0, 1));

                }
                    // The row count returned by ExecuteNonQuery is discarded.
                    mDatabase.ExecuteNonQuery(dbCmd);
                

            }


            catch (Exception ex)
            {
                result = ex.Message;
            }
            finally
            {
                if (dbCmd != null)
                {
                    dbCmd.Dispose();
                }
            }
            return result;
        }
        
    }    
  }
