/*
 * Provides NEAT terminal operations for the firm of the user held by the class, which also derives
 * from DalDispose. The constructor stores the user, resolves its database and initialises the
 * connection, and both methods read the firm number from that stored user. NEATrmQuiry builds a
 * script that drops and recreates TEMP_NEATREPORT as a copy of the firm's NEAT_TERMINAL_TABLE
 * rows, logs the call, and returns the script for the caller to run. ExProcNeatermMast prepares
 * BeginNEATProcess with five parameters for the actions A, E and D, and returns "S" on success or
 * the exception message on failure.
 */
using System;
using System.Data;
using System.Data.Common;
using DAL;
using Model;
using Ldcommon;

using Microsoft.Practices.EnterpriseLibrary.Data;

namespace
 DAL
{
    public class dalNEATterminal : DalDispose
        {
            /// <summary>
            /// Reassigned at the start of ExProcNeatermMast, so each call fetches the database for
            /// the stored user.
            /// </summary>
            private Database database;
            private Model.modUser CurrUserObj { get; set; }
        private string strConn;
        Ldcommon.ldclasslibrary ldclasslibrary1 = null;
        public dalNEATterminal(Model.modUser vCurrUserObj)
            {
                this.CurrUserObj = vCurrUserObj;
                ldclasslibrary1 = new Ldcommon.ldclasslibrary();
                database = DBHelper.GetDatabase(this.CurrUserObj);
                var vInittStr = DBConnection.Initconnection(this.CurrUserObj, ldclasslibrary1);
            }
            public string NEATrmQuiry()
            {
            string strMsg = "";
            strMsg = "Drop table if exists TEMP_NEATREPORT;";
             // The firm number is quoted, so FIRMNO is compared as text; firm 101 gives "WHERE
             // FIRMNO='101'".
             strMsg = strMsg + "CREATE TABLE TEMP_NEATREPORT AS SELECT * FROM NEAT_TERMINAL_TABLE WHERE FIRMNO='" + this.CurrUserObj.FirmNumber + "';";
            // Statements are joined by semicolons and the script ends with "Commit", so the table
            // copy is committed when the caller runs it.
            strMsg += "Commit";
            
            // Records the method name under "ADDON_DLL" with the value 50, the same pair
            // ExProcNeatermMast logs under.
            var NEATtermRep = new DAL.dalLDClassLibrary(this.CurrUserObj).OptionHistory("ADDON_DLL", "NEATrmQuiry()", 50);
            return strMsg;
        }
        public string ExProcNeatermMast(NEATerminalParam vGetProcNeatParam, string UserAction)
            {
                string vBrokProcessRtnVal = null;
            database = DBHelper.GetDatabase(this.CurrUserObj);
            DbCommand StoreProcCmd = null;
                try
                {
                try
                {

                    if (UserAction == "A" || UserAction == "E" || UserAction == "D")
                    {
                        // For iccomputer "PC1", action A logs "BeginNEATProcess() --PC1START",
                        // while E or D log "BeginNEATProcess() --PC1".
                        var tp21 = "BeginNEATProcess() --" + vGetProcNeatParam.iccomputer + (UserAction == "A" ? "START" : "");
                        new DAL.dalLDClassLibrary(this.CurrUserObj).OptionHistory("ADDON_DLL", tp21, 50);

                        // The command and its parameters are created only inside this branch.
                        StoreProcCmd = database.GetStoredProcCommand("BeginNEATProcess");
                        database.AddInParameter(StoreProcCmd, "icfirmnumber", DbType.String, vGetProcNeatParam.icfirmnumber);
                        database.AddInParameter(StoreProcCmd, "iccomputer", DbType.String, vGetProcNeatParam.iccomputer);
                        database.AddInParameter(StoreProcCmd, "iccashderivatives", DbType.String, vGetProcNeatParam.iccashderivatives);
                        database.AddInParameter(StoreProcCmd, "icuserid", DbType.String, vGetProcNeatParam.icuserid);
                        database.AddInParameter(StoreProcCmd, "icuact", DbType.String, vGetProcNeatParam.icuact);
                    }

                    database.ExecuteNonQuery(StoreProcCmd);
                // "S" is the success marker callers test for.
                vBrokProcessRtnVal = "S";

            }
            catch (Exception ex)
                {
                    // The inner catch turns any failure into the returned message; the outer try
                    // exists only so the finally block can dispose the command.
                    vBrokProcessRtnVal = ex.Message;
                }
                }
                finally
                {
                    // StoreProcCmd is still null when the action branch is skipped, hence the
                    // check.
                    if (StoreProcCmd != null)
                        StoreProcCmd.Dispose();
                }
                return vBrokProcessRtnVal;
            }
    }

}
