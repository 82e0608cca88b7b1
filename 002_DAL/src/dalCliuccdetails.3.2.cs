using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalCliuccdetails : DalDispose
    {
        #region "AutoComplete"
        /// <summary>
        /// Database session used to build and run the command; it must be set before
        /// GetKRAFatcaMasterDetails is called, or the call fails when the command is created.
        /// </summary>
        Database cSession;

        /*<summary>
        Purpose : GetKRAFatcaMasterDetails
        Return Type : DataSet
        </summary>*/
        public DataSet GetKRAFatcaMasterDetails()
        {
            // This empty set is replaced by the result of ExecuteDataSet, and on any failure the
            // exception propagates, so it is never returned as is.
            DataSet dataSet = new DataSet();
            DbCommand dbCommand = null;
            string cursor;
            // There is no catch: database errors reach the caller, and the finally block still
            // disposes the command.
            try
            {
                cursor = "CURSOR";
                string strINS = "INS";
                string piCLIENTCATEGORY = "piCLIENTCATEGORY";
                string piCLIENTCATEGORYCODE = "piCLIENTCATEGORYCODE";
                string piCLIENTTYPE = "piCLIENTTYPE";
                string piCLIENTTYPECODE = "piCLIENTTYPECODE";
                string piINVTYPECODE = "piINVTYPECODE";
                string piINVTYPE = "piINVTYPE";
                string piINVTYPECATEGORY = "piINVTYPECATEGORY";
                string piINVTYPECATEGORYCODE = "piINVTYPECATEGORYCODE";
                string piINVTYPESUBCATEGORY = "piINVTYPESUBCATEGORY";
                string pvINVTYPESUBCATEGORYCODE = "pvINVTYPESUBCATEGORYCODE";
                string piINVTYPEOPERATIONALINTERFACE = "piINVTYPEOPERATIONALINTERFACE";
                string piINVTYPEOPERATIONALINTERFACECODE = "piINVTYPEOPERATIONALINTERFACECODE";
                string piINVTYPEMAPPINGCAIN = "piINVTYPEMAPPINGCAIN";
                string piINVTYPEMAPPINGCAINCODE = "piINVTYPEMAPPINGCAINCODE";
                string piINVTYPEOPERATIONALINTERFCODE = "piINVTYPEOPERATIONALINTERFACECODE";
                string piQUERYPART18 = "piQUERYPART18";
                string piQUERYPART19 = "piQUERYPART19";
                string piQUERYPART20 = "piQUERYPART20";
                string errorno = "ERROR_NO";
                string errordesc = "ERROR_DESC";

                // Twenty-two names go to the query builder, the same count as the cursor
                // parameters bound below.
                string strQuery = DBHelper.QueryCreator(cursor,
                                                        strINS,
                                                        piCLIENTCATEGORY,
                                                        piCLIENTCATEGORYCODE,
                                                        piCLIENTTYPE,
                                                        piCLIENTTYPECODE,
                                                        piINVTYPECODE,
                                                        piINVTYPE,
                                                        piINVTYPECATEGORY,
                                                        piINVTYPECATEGORYCODE,
                                                        piINVTYPESUBCATEGORY,
                                                        pvINVTYPESUBCATEGORYCODE,
                                                        piINVTYPEOPERATIONALINTERFACE,
                                                        piINVTYPEOPERATIONALINTERFACECODE,
                                                        piINVTYPEMAPPINGCAIN,
                                                        piINVTYPEMAPPINGCAINCODE,
                                                        piINVTYPEOPERATIONALINTERFCODE,
                                                        piQUERYPART18,
                                                        piQUERYPART19,
                                                        piQUERYPART20,
                                                        errorno,
                                                        errordesc);

                // A text command, not a stored-procedure command, so the query string above
                // decides what runs.
                dbCommand = cSession.GetSqlStringCommand(strQuery);
                // Each cursor is bound as its own parameter, twenty-two in all, one per list the
                // query returns.
                DBHelper.AddCursor(ref dbCommand, "CURSOR");
                DBHelper.AddCursor(ref dbCommand, "INS");
                DBHelper.AddCursor(ref dbCommand, "B_CLIENTID");
                DBHelper.AddCursor(ref dbCommand, "B_TABLEID");
                DBHelper.AddCursor(ref dbCommand, "B_CLICAT_AUTOID");
                DBHelper.AddCursor(ref dbCommand, "B_CLICAT_CODE");
                DBHelper.AddCursor(ref dbCommand, "B_CLICAT_NAME");
                DBHelper.AddCursor(ref dbCommand, "B_CLITYPE_AUTOID");
                DBHelper.AddCursor(ref dbCommand, "B_CLITYPE_CODE");
                DBHelper.AddCursor(ref dbCommand, "B_CLITYPE_NAME");
                DBHelper.AddCursor(ref dbCommand, "B_INVTYPE_AUTOID");
                DBHelper.AddCursor(ref dbCommand, "B_INVTYPE_CODE");
                DBHelper.AddCursor(ref dbCommand, "B_INVTYPE_NAME");
                DBHelper.AddCursor(ref dbCommand, "B_INVTYPECAT_AUTOID");
                DBHelper.AddCursor(ref dbCommand, "B_INVTYPECAT_CODE");
                DBHelper.AddCursor(ref dbCommand, "B_INVTYPECAT_NAME");
                DBHelper.AddCursor(ref dbCommand, "B_INVTYPESUBCAT_AUTOID");
                DBHelper.AddCursor(ref dbCommand, "B_INVTYPESUBCAT_CODE");
                DBHelper.AddCursor(ref dbCommand, "B_INVTYPESUBCAT_NAME");
                DBHelper.AddCursor(ref dbCommand, "B_CFINTERFACE_AUTOID");
                DBHelper.AddCursor(ref dbCommand, "B_CFINTERFACE_CODE");
                DBHelper.AddCursor(ref dbCommand, "B_CFINTERFACE_NAME");

                // Each returned result lands in the set as its own table, named Table, Table1 and
                // so on in result order, so that order decides which table holds which list.
                dataSet = cSession.ExecuteDataSet(dbCommand);
            }
            finally
            {
                // The command is null if building the query or the command threw, hence the check.
                if (dbCommand != null) dbCommand.Dispose();
            }
            return dataSet;
        }
        #endregion
    }
}
