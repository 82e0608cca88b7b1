/*
 * Reads and writes zonal master records through the Enterprise Library database chosen for the
 * current user. GetZonal builds select text in one of three shapes, depending on AllRecords and
 * vRecordnumber. It adds RESULT and COUNT cursor parameters and returns the query result as a
 * DataSet. GetZoneDetails writes a log entry and then runs one stored procedure for add or edit,
 * or another for delete. It reports the outcome as a string rather than throwing.
 */
using System;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public class dalZonalMaster
    {
        /// <summary>
        /// Chosen per user by DBHelper.GetDatabase in the constructor.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        public dalZonalMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>
        /// Count is set to 0 and never changed afterwards, so the rows come back only in the
        /// DataSet. There is no catch block, so query errors reach the caller, and the finally
        /// block still disposes the command.
        /// </summary>
        public System.Data.DataSet GetZonal(int? vRecordnumber, bool AllRecords, out int Count)
        {
            System.Data.DataSet rstTemp = new System.Data.DataSet(); DbCommand objdbcommand = null;
            string lcSqlstatement = string.Empty;

            try
            {
                Count = 0;
                if (AllRecords)
                {
                    lcSqlstatement = "SELECT qt.*,ZONALNAME,ZONALADDRESS1,ZONALADDRESS2,ZONALADDRESS3, ";
                    lcSqlstatement += " USERNAME INSERTBY,INSERTDATE,UPDATEBY,UPDATEDATE,QT.INSERTTERMINAL TERMINAL FROM ";
                    // The user's firm number is written into the SQL text twice: as the literal
                    // value of the BRANCHCODE column and in the USERMASTER join condition.
                    lcSqlstatement = lcSqlstatement + " ( SELECT m.FIRMNUMBER, FINANCIALYEAR,  " + CurrUserObj.FirmNumber + " BRANCHCODE,   ZONALCODE, TIMESTAMP, UPDATEBY, UPDATEDATE, SUBBROKER,  INSERTBY, INSERTDATE, INSERTTERMINAL FROM ZONALMASTER ";
                    // The inner query is passed to QueryCreator together with the closing text,
                    // which left-joins USERMASTER on UCC_CODE and firm. This lets the outer select
                    // output USERNAME under the alias INSERTBY.
                    lcSqlstatement = DBHelper.QueryCreator(lcSqlstatement, ") QT LEFT OUTER JOIN USERMASTER USM ON USM.UCC_CODE = QT.INSERTBY AND USM.FIRMNUMBER = " + CurrUserObj.FirmNumber + "");

                }
                else
                {
                    lcSqlstatement = " SELECT QT.*,ZONALNAME,ZONALADDRESS1,ZONALADDRESS2,ZONALADDRESS3,  ";
                    lcSqlstatement += "USERNAME INSERTBY,INSERTDATE,UPDATEBY,UPDATEDATE,QT.INSERTTERMINAL TERMINAL  FROM   ";
                    lcSqlstatement += " ( SELECT m.FIRMNUMBER, FINANCIALYEAR,";

                    if (!vRecordnumber.HasValue)
                    {
                        lcSqlstatement = lcSqlstatement + " " + CurrUserObj.FirmNumber + " BRANCHCODE,   ZONALCODE, TIMESTAMP, UPDATEBY, UPDATEDATE, SUBBROKER, INSERTBY, INSERTDATE, INSERTTERMINAL FROM ZONALMASTER";

                        // Inside the else branch AllRecords is false, so this condition is always
                        // true and only appends a space.
                        if (!AllRecords)
                        {
                            lcSqlstatement = lcSqlstatement + " ";
                        }
                        lcSqlstatement = DBHelper.QueryCreator(lcSqlstatement, ") QT LEFT OUTER JOIN USERMASTER USM ON USM.UCC_CODE = QT.INSERTBY AND USM.FIRMNUMBER = " + CurrUserObj.FirmNumber + "");


                    }
                    else
                    {
                        // When a record number is given, it is appended right after the table
                        // name, and this branch does not call QueryCreator or add the USERMASTER
                        // join text.
                        lcSqlstatement = lcSqlstatement + " " + CurrUserObj.FirmNumber + " BRANCHCODE,  ZONALCODE, TIMESTAMP, UPDATEBY, UPDATEDATE, SUBBROKER, INSERTBY, INSERTDATE, INSERTTERMINAL FROM ZONALMASTER " + vRecordnumber;
                    }
                }
                objdbcommand = moDatabase.GetSqlStringCommand(lcSqlstatement);
                // The two cursor parameters are added by DBHelper before ExecuteDataSet runs the
                // text command.
                DBHelper.AddCursor(ref objdbcommand, "RESULT");
                DBHelper.AddCursor(ref objdbcommand, "COUNT");
                rstTemp = moDatabase.ExecuteDataSet(objdbcommand);
            }
            finally
            {
                if (objdbcommand != null)
                    objdbcommand.Dispose();
            }
            return rstTemp;
        }

        /// <summary>
        /// Returns ConstantValues.Success when the procedure runs, or otherwise the exception
        /// message, so callers compare the returned string instead of catching.
        /// </summary>
        public string GetZoneDetails(Model.ZonalParam vZonalParam, string UserAction)
        {
            string lcResult = null;
            DbCommand objDbCommand = null;
            try
            {
                // Insert log entry

                var lcErrorforlog = "| Zonal Code : " + vZonalParam.iczonalcode + " | " + (UserAction == Commandaction.Add ? "Add" : "Modify");
                // This path is passed as the first argument to OptionHistory, with 1330 as the
                // number.
                string lccPath = "C:\\sv_web\\VB_Client\\LIVE_PUB_NODE\\NodesApplication\\WCFService\\LogHandler.txt";
                int lnErrorNumber = 1330;
                dalLDClassLibrary laLDClasslibrary = new dalLDClassLibrary(CurrUserObj);
                laLDClasslibrary.OptionHistory(lccPath, lcErrorforlog, lnErrorNumber);


                // Add and Edit call the same procedure. ICUSERACTION is taken from
                // vZonalParam.icuseraction, not from the UserAction argument, so the two must
                // agree.
                if (UserAction == Commandaction.Add || UserAction == Commandaction.Edit)
                {
                    objDbCommand = moDatabase.GetStoredProcCommand("USP_IUD_ZONALMASTER_RECORD");
                    moDatabase.AddInParameter(objDbCommand, "ICFIRMNUMBER", System.Data.DbType.String, vZonalParam.icfirmnumber);
                    moDatabase.AddInParameter(objDbCommand, "ICFINANCIALYEAR", System.Data.DbType.String, vZonalParam.icfinancialyear);
                    moDatabase.AddInParameter(objDbCommand, "ICZONALCODE", System.Data.DbType.String, vZonalParam.iczonalcode);
                    moDatabase.AddInParameter(objDbCommand, "ICZONALNAME", System.Data.DbType.String, vZonalParam.iczonalname);
                    moDatabase.AddInParameter(objDbCommand, "ICZONALADDRESS1", System.Data.DbType.String, vZonalParam.iczonaladdress1);
                    moDatabase.AddInParameter(objDbCommand, "ICZONALADDRESS2", System.Data.DbType.String, vZonalParam.iczonaladdress2);
                    moDatabase.AddInParameter(objDbCommand, "ICZONALADDRESS3", System.Data.DbType.String, vZonalParam.iczonaladdress3);
                    moDatabase.AddInParameter(objDbCommand, "ICUSERACTION", System.Data.DbType.String, vZonalParam.icuseraction);
                }
                else if (UserAction == Commandaction.Delete)
                {
                    // Delete sends only the key fields: firm number, financial year and zonal
                    // code.
                    objDbCommand = moDatabase.GetStoredProcCommand("USP_DELETE_ZONALMASTER_RECORD");
                    moDatabase.AddInParameter(objDbCommand, "ICFIRMNUMBER", System.Data.DbType.String, vZonalParam.icfirmnumber);
                    moDatabase.AddInParameter(objDbCommand, "ICFINANCIALYEAR", System.Data.DbType.String, vZonalParam.icfinancialyear);
                    moDatabase.AddInParameter(objDbCommand, "ICZONALCODE", System.Data.DbType.String, vZonalParam.iczonalcode);
                }

                // For a UserAction that is none of Add, Edit or Delete, objDbCommand is still null
                // here, and any exception this raises is returned as text by the catch. Success is
                // returned whatever lnAffectedRecords is, including zero.
                int lnAffectedRecords = moDatabase.ExecuteNonQuery(objDbCommand);
                lcResult = ConstantValues.Success;
            }
            catch (Exception Ex)
            {
                lcResult = Ex.Message;
            }
            finally
            {
                if (objDbCommand != null)
                    objDbCommand.Dispose();
            }
            return lcResult;
        }


    }

    //end of dalZonalMaster

}
