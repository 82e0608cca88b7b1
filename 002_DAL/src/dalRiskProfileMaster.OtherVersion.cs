/*
 * Reads and writes risk profile rows for the current user's firm, each holding three haircut
 * levels and three after-net-position levels. The constructor resolves a Database from the current
 * user and runs DBConnection.Initconnection, so every later call shares that Database and user.
 * The two readers build plain SELECT text against elmriskprofile, filter it by the user's firm
 * number and return the DataSet from ExecuteDataSet. SetRiskProfile sends all values to a stored
 * procedure and reports failure as a message string. Each method disposes its command in a finally
 * block.
 */
using System;
using System.Linq;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public class dalRiskProfileMaster
    {
        /// <summary>
        /// Resolved once in the constructor from the current user; every query and procedure call
        /// in the class runs through it.
        /// </summary>
        private Database con;
        private modUser _CurrUserObj;

        /// <summary>
        /// Handed to DBConnection.Initconnection during construction; no method below reads it
        /// afterwards.
        /// </summary>
        Ldcommon.ldclasslibrary gar = null;
         public dalRiskProfileMaster(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            con = DBHelper.GetDatabase(CurrUserObj);
            gar = new Ldcommon.ldclasslibrary();
            // The returned string is kept in a local and not examined.
            string Initcdsl = DBConnection.Initconnection(CurrUserObj, gar, ""); 
        }
        
         public modUser CurrUserObj
         {
             get { return _CurrUserObj; }
             set { _CurrUserObj = value; }
         }
      
         /// <summary>
         /// Returns the firm's risk profiles in one of three shapes: all rows ordered by the first
         /// column when AllRecords is true; the same rows when AllRecords is false and RecordNum is
         /// null; or only the rows whose code equals RecordNum, unordered. Count is set to 0 and
         /// never changed. Database exceptions are not caught here; they reach the caller after the
         /// command is disposed.
         /// </summary>
         public DataSet GetRiskProfile(int? RecordNum,bool AllRecords,string tcCalledFor,out int Count)
         {
             DataSet ds = new DataSet();
             DbCommand cmd = null;
             Count = 0;

             string strQuery = string.Empty;

             try
             {
                 // Only the Add and Edit callers leave an OptionHistory entry; any other
                 // tcCalledFor value, null included, goes straight to the query.
                 if (tcCalledFor == "Add" || tcCalledFor == "Edit")
                 {
                     int vnTokenno = 1467;
                     string vcReason = "Called For " + tcCalledFor + " ";
                     dalLDClassLibrary dalldobj = new dalLDClassLibrary(CurrUserObj);
                     dalldobj.OptionHistory("Privalege Token Details", vcReason, vnTokenno, CurrUserObj.UserRole);

                 }
                 strQuery = @"Select ep.intRiskProfileCode, ep.vcrisktype , ep.dbhaircutlevel1 , ep.dbhaircutlevel2 , ep.dbhaircutlevel3 , ep.dbafternetposlevel1 ,";
                 strQuery += @"ep.dbafternetposlevel2 , ep.dbafternetposlevel3  ";
                 strQuery += @"from elmriskprofile ep ";
                 if (AllRecords == true)
                 {
                     // The firm number is placed between single quotes in the SQL text itself.
                     strQuery = strQuery + " where ep.vcFirmNumber = '" + CurrUserObj.FirmNumber + "' ";
                     string[] tcOrderFlds = { strQuery,"order by 1" };
                     // QueryCreator receives the query and the ORDER BY clause as an array and
                     // returns the combined text executed below.
                     strQuery = DBHelper.QueryCreator(tcOrderFlds);
                 }
                 else
                 {
                     if (RecordNum == null)
                     {
                         strQuery = strQuery + " where ep.vcFirmNumber = '" + CurrUserObj.FirmNumber + "' ";
                         // This check sits inside the AllRecords-false branch, so it always
                         // passes, and the appended 1=1 is always true, leaving the same rows as
                         // the AllRecords case.
                         if (AllRecords == false)
                         {
                             strQuery = strQuery + "and 1=" + 1;
                         }
                         string[] tcOrderFlds = { strQuery,"order by 1" };
                         strQuery = DBHelper.QueryCreator(tcOrderFlds);
                     }
                     else
                     {
                         // For RecordNum 4 the text ends in "and ep.intRiskProfileCode = 4", with
                         // no ORDER BY appended.
                         strQuery = strQuery + " where ep.vcFirmNumber = '" + CurrUserObj.FirmNumber + "' and ep.intRiskProfileCode = " + RecordNum;

                     }               
                 }
                 cmd = con.GetSqlStringCommand(strQuery);
                 // Both cursor names are added to the command through DBHelper before
                 // ExecuteDataSet fills ds from it.
                 DBHelper.AddCursor(ref cmd, "IntCodeColumn");
                 DBHelper.AddCursor(ref cmd, "VcDescriptionColumn");
                 ds = con.ExecuteDataSet(cmd);
             }
             finally
             {
                 if (cmd != null) cmd.Dispose();
             }
             return ds;
         }

        /// <summary>
        /// To check Privalege Details
        /// </summary>
        public DataSet getRisKProfileDOSDetails()
        {
            DataSet ds = new DataSet();
            DbCommand cmd = null;
            string strQuery = string.Empty;
            try
            {
                // Unlike GetRiskProfile, this reader always writes the history entry, with the
                // same module name and token number.
                int vnTokenno = 1467;
                string vcReason = "To Check Dosdetails for RISK TYPE";
                dalLDClassLibrary dalldobj = new dalLDClassLibrary(CurrUserObj);
                dalldobj.OptionHistory("Privalege Token Details", vcReason, vnTokenno, CurrUserObj.UserRole);
                strQuery = @"Select ep.intRiskProfileCode, ep.vcrisktype , ep.dbhaircutlevel1 , ep.dbhaircutlevel2 , ep.dbhaircutlevel3 , ep.dbafternetposlevel1 ,";
                strQuery += @"ep.dbafternetposlevel2 , ep.dbafternetposlevel3  ";
                strQuery += @"from elmriskprofile ep ";
                // Same column list as GetRiskProfile but only the firm filter, no ORDER BY and a
                // single AddCursor call.
                strQuery = strQuery + " where ep.vcFirmNumber = '" + CurrUserObj.FirmNumber + "' ";
                cmd = con.GetSqlStringCommand(strQuery);
                DBHelper.AddCursor(ref cmd, "IntCodeColumn");
                ds = con.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
            return ds;
        }
   

        /// <summary>
        /// Sends one risk profile, with the user's firm number and financial year, to
        /// PrcClIUpdRiskProfileMaster. Returns null when the call completes and the exception
        /// message otherwise, so no exception leaves this method.
        /// </summary>
        public string SetRiskProfile(int RiskProfileCode, double BHairCutlevel1,double BHairCutlevel2,double BHairCutlevel3,double AHairCutlevel1,double AHairCutlevel2,double AHairCutlevel3,string UserAction)
        {
            string error = null;
            string label="";
            DbCommand cmd = null;
       
            DataSet ds = new DataSet();
             
            try
            {
             
                // Only Insert, Update and Delete build the command and write the history entry.
                if (UserAction == "Insert" || UserAction == "Update" || UserAction == "Delete")
                {
                    int vnTokenno = 1467;
                    // For code 12 and Update the reason reads "Risk profile code 12 Update ".
                    string vcReason = "Risk profile code" +" "+ Convert.ToString(RiskProfileCode) + " " + UserAction + " ";

                    dalLDClassLibrary dalldobj = new dalLDClassLibrary(CurrUserObj);
                    dalldobj.OptionHistory("Privalege Token Details", vcReason, vnTokenno, CurrUserObj.UserRole);

            
                    cmd = con.GetStoredProcCommand("PrcClIUpdRiskProfileMaster");
                
                    con.AddInParameter(cmd, "inFirmNumber", DbType.String, CurrUserObj.FirmNumber);                                
                    con.AddInParameter(cmd, "inFinancialyear", DbType.String, CurrUserObj.FinancialYear);
                    con.AddInParameter(cmd, "inintRiskProfileCode", DbType.Int32, RiskProfileCode);
                    con.AddInParameter(cmd, "inBHairCutlevel1", DbType.Double, BHairCutlevel1);
                    con.AddInParameter(cmd, "inBHairCutlevel2", DbType.Double, BHairCutlevel2);
                    con.AddInParameter(cmd, "inBHairCutlevel3", DbType.Double, BHairCutlevel3);
                    con.AddInParameter(cmd, "inAHairCutlevel1", DbType.Double, AHairCutlevel1);
                    con.AddInParameter(cmd, "inAHairCutlevel2", DbType.Double, AHairCutlevel2);
                    con.AddInParameter(cmd, "inAHairCutlevel3", DbType.Double, AHairCutlevel3);
                    // Only the first letter of the action is sent: Insert gives "I", Update "U",
                    // Delete "D".
                    con.AddInParameter(cmd, "inUserAction", DbType.String, UserAction.Substring(0,1));

                }
              
                // The affected-row count is stored but not used; success is signalled only by the
                // null return.
                int  RecordsAffected = con.ExecuteNonQuery(cmd);

              
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
            return error;
        }
  
    }
}
