/*
 * Runs NEAT terminal master work for the firm of the user passed to the constructor, which
 * resolves that user's database and initialises the connection before either method runs.
 * NEATrmQuiry builds a delete statement text scoped to the firm number, records an option-history
 * entry under form id "276", and returns the text without executing it. ExProcNeatermMast may
 * first write an audit entry, then calls the stored procedure ProcNEATerminalMaster with five
 * string values taken from the parameter object. It reports the outcome as a string, "Success" or
 * the exception message, instead of throwing.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

using Model;
using Ldcommon;
namespace DAL
{
   public class dalNEATterminal
    {
        /// <summary>
        /// Set in the constructor and fetched again at the start of ExProcNeatermMast, so each call
        /// uses the database for the current user.
        /// </summary>
        Database db;
        string icput;
         modUser _currUserObj;
       private ldclasslibrary ldclass = null;
       public dalNEATterminal(modUser vCurrUserObj)
       {
           CurrUserObj = vCurrUserObj;
           ldclass = new ldclasslibrary();
           db = DBHelper.GetDatabase(CurrUserObj);
           DBConnection.Initconnection(CurrUserObj, ldclass, "");
       }
       private modUser CurrUserObj
       {
           get { return _currUserObj; }
           set { _currUserObj = value; }
       }
       public string NEATrmQuiry()
       {
           string st;
           StringBuilder SelectQry = new StringBuilder("");
           SelectQry.Append("UNREADABLE_TEXT");
           // The firm number is appended without quotes, so firm 101 gives "... where
           // icoffrmnumber = 101".
           SelectQry.Append("Delete from ctsterminal_details where icoffrmnumber = " + CurrUserObj.FirmNumber + "");
           SelectQry.Append(" And ictrmid Not In ");
           st=SelectQry.ToString();
           dalLDClassLibrary dalObj = new dalLDClassLibrary(CurrUserObj);
           // The history entry uses form id "276" with the value 50, the same pair
           // ExProcNeatermMast uses for its audit entry.
           dalObj.OptionHistory("276", "UNREADABLE_TEXT", 50, "UNREADABLE_TEXT", "", "", 0, true);
           return st;
       }

       public string ExProcNeatermMast(NEATerminalParam vGetProcNeatParam, string UserAction)
       {
           string mastMsg = null;
           db = DBHelper.GetDatabase(CurrUserObj);
           DbCommand Command = null;
           try
           {
               // The audit entry is written only for the actions AddNewRecord, CopyRecord
               // and Modify.
               if (UserAction == "AddNewRecord" || UserAction == "CopyRecord" || UserAction == "Modify")
               {
                   // For iccomputer "PC1", AddNewRecord gives "exec ProcNEATerminalMaster PC1 '':"
                   // and CopyRecord or Modify gives "exec ProcNEATerminalMaster PC1 ':".
                   string stk1 = "exec ProcNEATerminalMaster " + vGetProcNeatParam.iccomputer +(UserAction == "AddNewRecord" ? " '':" : " ':");
                   string stkformtype_id = "276";

                   dalLDClassLibrary schema = new dalLDClassLibrary(CurrUserObj);
                   schema.OptionHistory(stkformtype_id, stk1, 50, "UNREADABLE_TEXT", "", "", 0, true);
               }

               // The procedure call sits outside the audit check, so it runs for every UserAction
               // value.
               Command = db.GetStoredProcCommand("ProcNEATerminalMaster");

               //Procedure Parameters
               db.AddInParameter(Command, "ICFIRMNUMBER", DbType.String, vGetProcNeatParam.icfirmnumber);                 
               db.AddInParameter(Command, "ICCOMPUTER", DbType.String, vGetProcNeatParam.iccomputer);
               db.AddInParameter(Command, "ICCASHDERIVATIVES", DbType.String, vGetProcNeatParam.iccashderivatives);
               db.AddInParameter(Command, "ICUSERID", DbType.String, vGetProcNeatParam.icuserid);
               db.AddInParameter(Command, "ICUACT", DbType.String, vGetProcNeatParam.icuact);
               // The row count is not inspected; reaching the next line without an exception is
               // what marks success.
               int rowcountBankMast = db.ExecuteNonQuery(Command); 
               mastMsg = "Success";
           }
           catch (Exception ex)
           {
               // Failures are returned as text, so callers must compare the result with "Success"
               // rather than catch exceptions.
               mastMsg = ex.Message;
           }
           finally
           {
               // Command stays null if GetStoredProcCommand throws, which is why disposal checks
               // for null.
               if (Command != null)
                   Command.Dispose();
           }
           return mastMsg;
       }

    }
}
