/*
 * Fetches courier and upfront-margin report tables, and searches the courier master for one user.
 * The three report methods hand the shared ldclasslibrary object to an external report class. Each
 * then reads that object's gcErrormessage and raises any error as an exception. Each also passes
 * the object to DBConnection.Kill in finally. The constructor is the only place that object's
 * connection is set up. getCourierMasterSearch runs its SQL through the Enterprise Library
 * Database chosen by DBHelper, which that Kill call does not touch.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;
using System;
using System.Data;
using System.Data.Common;


namespace DAL
{
    public partial class dalCourierRegister
    {
        /// <summary>
        /// Database chosen for the current user; only getCourierMasterSearch executes commands on
        /// it.
        /// </summary>
        private readonly Database _Db;


        /// <summary>
        /// Connection object shared with the report classes; after each report call its
        /// gcErrormessage is the only failure signal checked.
        /// </summary>
        ldclasslibrary vObjldLib = null;
        modUser _currUser = null;

        /// <summary>
        /// _currUser is assigned before GetDatabase and Initconnection because both take it to pick
        /// the connection.
        /// </summary>
        public dalCourierRegister(modUser vCurrUserObj)
        {
            vObjldLib = new ldclasslibrary();
            _currUser = vCurrUserObj;
            _Db = DBHelper.GetDatabase(_currUser);
            string x = DBConnection.Initconnection(_currUser, vObjldLib);
        }

        public DataTable getCourierRegister(int tnAngleSelection, DateTime tdStartdate, DateTime tdEnddate, int tnEntireClient, string tcClientFilter, int tnEntireBranch, string tcBranchFilter, int tnEntireRegion, string tcRegionFilter, int tnEntireZone, string tcZoneFilter)
        {
            DataTable vReturndt = null;            
            try
            { 
                // Records the requested date range, in dd/MM/yyyy form, in the option history
                // text.
                string lcLogMessage = string.Concat("COME HERE;STARTDT:", tdStartdate.ToString("dd/MM/yyyy"), ";ENDDT:", tdEnddate.ToString("dd/MM/yyyy"), ";ANGLESELECTION:");
                string lcOptionName = "Report"; //tagName
               int lnOption = 1548; //tagId
               // The history entry is written before the report runs, so it is logged even when
               // the fetch then fails.
               new dalLDClassLibrary(_currUser).OptionHistory(lcOptionName, lcLogMessage, lnOption, "", "", "", 0,true);

               // This empty table is replaced by the report's result on the next lines.
               vReturndt = new DataTable();
                commonregister.Register dbobj = new commonregister.Register();
               vReturndt = dbobj.getCourierregister(tnAngleSelection, tdStartdate, tdEnddate, vObjldLib, tnEntireClient, tcClientFilter, tnEntireBranch, tcBranchFilter, tnEntireRegion, tcRegionFilter, tnEntireZone, tcZoneFilter);
               
                string errorMessage = vObjldLib.gcErrormessage;
                // A non-empty error text becomes an exception, so the caller never receives a
                // table from a failed run.
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }

                    return vReturndt;   
                       
            }
            finally
            {
                
                // Runs on success and on failure, so the connection object is released after every
                // report call.
                DBConnection.Kill(vObjldLib);
            }

        }
        public DataTable getUpFrontMargin(int tnAngleSelection, DateTime tdStartdate, DateTime tdEnddate, int tnStockTimes, string tcExchangeFilter, string tcClientFilter, string tcStartClientCode, string tcEndClientCode, string tcStartClientName, string tcEndClientName)
        {
            DataTable vReturndt = null;
            try
            {
                int lnStockTimes = 1;

                vReturndt = new DataTable();
                Inspection.Inspectionofbooksofaccounts dbobj = new Inspection.Inspectionofbooksofaccounts();
                // The report receives the local stock-times value of 1 as its first argument,
                // followed by the date range and filters.
                vReturndt = dbobj.getUpfrontmargin(lnStockTimes, tdStartdate, tdEnddate, tcExchangeFilter, vObjldLib, tcClientFilter, tcStartClientCode, tcEndClientCode, tcStartClientName, tcEndClientName);

                string errorMessage = vObjldLib.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }

                return vReturndt;

            }
            finally
            {

                DBConnection.Kill(vObjldLib);
            }

        }
        public DataTable getUpFrontBreakUp(int tnAngleSelection, DateTime tdStartdate, DateTime tdEnddate, int tnStockTimes)
        {
            DataTable vReturndt = null;
            try
            {
                int lnStockTimes = 1;               

                vReturndt = new DataTable();
                Inspection.Inspectionofbooksofaccounts dbobj = new Inspection.Inspectionofbooksofaccounts();
                // The exchange filter goes in as an empty string, and tnStockTimes is passed as
                // the last argument.
                vReturndt = dbobj.getUpfrontstkbreakup(lnStockTimes, tdStartdate, tdEnddate, "", vObjldLib, tnStockTimes);

                string errorMessage = vObjldLib.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }

                return vReturndt;

            }
            finally
            {

                DBConnection.Kill(vObjldLib);
            }

        }

        /// <summary>
        /// For option type "E", returns matching COURIER_MASTER rows. For any other type, it
        /// returns a DUAL row of empty placeholder columns with the same names. Both shapes carry
        /// FIRM_NO from the current user, so callers can bind either one the same way.
        /// </summary>
        public DataSet getCourierMasterSearch(string tcFilterString, string tcOptionType)
        {

            DataSet IDataReader = new DataSet();
            DbCommand vDbCommand = null;
            try
            {
                string lcQuery = string.Empty;
                if (tcOptionType == "E")
                {
                    lcQuery += "SELECT COURIER_ID,	COURIER_NAME,	COURIER_ADD1,	COURIER_ADD2,	COURIER_ADD3,	COURIER_ADD4,	";
                    lcQuery += "COURIER_SHORT_CODE,	COURIER_SEQ_NO,	COURIER_LAST_UPDATEDBY,	COURIER_LAST_UPDATEDATE,	EMAIL_ID,	CC_ID,	FROM_ADD,		";
                    lcQuery += "SMTP_HOST,	SMTP_USERNAME,	SMTP_PASSWORD,	SMTP_EHLO,	SMTP_PORT,	SMTP_CONNECTIONTIMEOUT,	SMTP_USESSL,		";
                    // The firm number is concatenated in as a literal, so every row shows the
                    // current user's firm.
                    lcQuery += "TO_CHAR(SMTP_OUTLOOK_LAST_RUN,'DD/MM/YYYY HH24:MI') SMTP_OUTLOOK_LAST_RUN, " + _currUser.FirmNumber + " FIRM_NO ";
                    lcQuery += "FROM RETAIL.COURIER_MASTER ";

                }
                else
                {
                    lcQuery += "SELECT 0 COURIER_ID,	'' COURIER_NAME,	'' COURIER_ADD1,	'' COURIER_ADD2,	'' COURIER_ADD3,	'' COURIER_ADD4,	";
                    lcQuery += "'' COURIER_SHORT_CODE,	'' COURIER_SEQ_NO,	'' COURIER_LAST_UPDATEDBY,	'' COURIER_LAST_UPDATEDATE,	'' EMAIL_ID,	'' CC_ID,	'' FROM_ADD,		";
                    lcQuery += "'' SMTP_HOST,	'' SMTP_USERNAME,	'' SMTP_PASSWORD,	'' SMTP_EHLO,	'' SMTP_PORT,	'' SMTP_CONNECTIONTIMEOUT,	'' SMTP_USESSL,		";
                    lcQuery += "'' SMTP_OUTLOOK_LAST_RUN, " + _currUser.FirmNumber + " FIRM_NO ";
                    lcQuery += "FROM DUAL ";
                }
                // tcFilterString is appended as-is after WHERE, so it must be a complete SQL
                // condition for the query to parse.
                lcQuery += " where " + tcFilterString;
                vDbCommand = _Db.GetSqlStringCommand(lcQuery);
                // DBHelper adds a cursor parameter to the command before it is executed.
                DBHelper.AddCursor(ref vDbCommand);
                IDataReader = _Db.ExecuteDataSet(vDbCommand);
                


            }
            catch (Exception)
            {
                throw;


            }
            finally
            {
                // The command is disposed whether the query succeeds or throws.
                if (vDbCommand != null) vDbCommand.Dispose();
            }
           
            return IDataReader;

        }

    }
}
