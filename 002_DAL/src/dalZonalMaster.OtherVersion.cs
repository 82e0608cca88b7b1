/*
 * Reads and writes zone records for the current user's firm through an Enterprise Library database
 * chosen from that user. GetZonal builds an Oracle SELECT text, attaches the cursor and
 * record-count output parameters, and returns the result as a DataSet; its exceptions reach the
 * caller. GetZoneDetails first records a history entry through dalLDClassLibrary, then runs an
 * insert/update or delete stored procedure, and returns either the success constant or an
 * exception message. Both methods dispose their command in finally, while the database object
 * lasts as long as the instance.
 */
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public class dalZonalMaster : DalDispose
    {
        Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;  //Declaring Enterprise Library Database component
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _CurrUserObj;

        /// <summary>
        /// The user object is stored before GetDatabase is called because that call reads the same
        /// user to choose the database.
        /// </summary>
        public dalZonalMaster(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            this.moDatabase = DAL.DBHelper.GetDatabase(this.CurrUserObj);
        }

        private modUser CurrUserObj { get => _CurrUserObj; set => _CurrUserObj = value; }

        /// <summary>
        /// With AllRecords the raw columns, including firm and financial year, come back. Otherwise
        /// ZonalName is the code left-padded with dashes to 30 characters, then a space and the
        /// name; for example, code 7 gives 29 dashes, then 7, a space and the name. Count is set to
        /// 0 and never changed.
        /// </summary>
        public DataSet GetZonal(int? vRecordnumber, bool AllRecords, out int Count)
        {
            DataSet zonalDs = new DataSet();
            System.Data.Common.DbCommand zonalCmd = null;
            string selStrZonal = string.Empty;
            try
            {
                Count = 0;
                if (AllRecords)
                {
                    selStrZonal = " SELECT ZONE__IZONALCODE,ZONE__VZONALNAME,";
                    selStrZonal += " ZONE__VZONALADDRESS1,ZONE__VZONALADDRESS2,";
                    selStrZonal += " ZONE__VZONALADDRESS3,ZONE__CFIRMNUMBER,ZONE__CFINANCIALYEAR";
                    selStrZonal += " FROM ZONE WHERE ZONE__CFIRMNUMBER = " + this.CurrUserObj.FirmNumber + " AND ";
                    // QueryCreator receives text ending in " AND " plus a second condition and
                    // ordering, and its result replaces the whole query text.
                    selStrZonal = DBHelper.QueryCreator(selStrZonal, " ZONE__CFIRMNUMBER = " + this.CurrUserObj.FirmNumber + " ORDER BY ZONE__IZONALCODE ");
                }
                else
                {
                    selStrZonal = " SELECT ZONE__IZONALCODE,LPAD(TO_CHAR(ZONE__IZONALCODE) ";
                    selStrZonal += " ,30,'-')||' '||ZONE__VZONALNAME AS ZonalName,";
                    selStrZonal += " ZONE__VZONALADDRESS1,ZONE__VZONALADDRESS2,";
                    selStrZonal += " ZONE__VZONALADDRESS3 FROM ZONE";
                    // With no record number, the firm-wide list is passed through QueryCreator.
                    // With a number, the query is limited to that single zonal code and has no
                    // ORDER BY.
                    if (!vRecordnumber.HasValue)
                    {
                        selStrZonal += " WHERE ZONE__CFIRMNUMBER = " + this.CurrUserObj.FirmNumber + " AND ";
                        if (!AllRecords)
                        {
                            selStrZonal += " ZONE__CFINANCIALYEAR = ";
                        }
                        selStrZonal = DBHelper.QueryCreator(selStrZonal, " ZONE__CFIRMNUMBER = " + this.CurrUserObj.FirmNumber + " ORDER BY ZONE__IZONALCODE ");
                    }
                    else
                    {
                        selStrZonal = selStrZonal + " WHERE ZONE__CFIRMNUMBER = " + this.CurrUserObj.FirmNumber + " AND" + " ZONE__IZONALCODE =" + vRecordnumber;
                    }
                }
                //create command object using the query text
                zonalCmd = this.moDatabase.GetSqlStringCommand(selStrZonal);

                //Create and Add out parameter for reading cursor
                DAL.DBHelper.AddCursor(ref zonalCmd, CommonConst.CURSOR);

                //Create and Add out parameter for reading total record count for Paging (where optional)
                DAL.DBHelper.AddCursor(ref zonalCmd, CommonConst.RECORD_COUNT_PARAM);

                //Finally Execute the dataset
                zonalDs = this.moDatabase.ExecuteDataSet(zonalCmd);
            }
            finally
            {
                if ((zonalCmd != null))
                    zonalCmd.Dispose();
            }
            return zonalDs;
        }

        /// <summary>
        /// UserAction picks the procedure: UPDATE or INSERT sends all zone fields plus the user
        /// action, and DELETE sends only firm, financial year and zonal code. Errors come back as
        /// the returned string instead of being thrown.
        /// </summary>
        public string GetZoneDetails(ZonalParam vZonalParam,string UserAction)
        {
            string EnteredValue = null;
            DbCommand cmd = null;
            try
            {
                // The history text carries the zonal code and MODUPD for an update, or DELETE for
                // any other action, including insert.
                string prevvalues = " exec update_zone@lddblink('" + vZonalParam.iczonalcode + "'," 
                    + (UserAction == CommonConst.UPDATE ? CommonConst.MODUPD : CommonConst.DELETE ) + ")";
                dalLDClassLibrary objHistory = new dalLDClassLibrary(CurrUserObj);
                // The history call is made before the write. If it throws, the catch below returns
                // its message and no procedure is run.
                objHistory.OptionHistory(CommonConst.ZONE_TABLECODE, prevvalues, CommonConst.ZONE_MENUCODE, CommonConst.VERSION_NO, "", "", 0, true);



                if ((UserAction == CommonConst.UPDATE | UserAction == CommonConst.INSERT))
                {
                    cmd = this.moDatabase.GetStoredProcCommand(CommonConst.usp_InsertUpdateZone);
                    this.moDatabase.AddInParameter(cmd, CommonConst.FIRM_NUMBER, DbType.String, vZonalParam.icfirmnumber);
                    this.moDatabase.AddInParameter(cmd, CommonConst.FINANCIAL_YEAR, DbType.String, vZonalParam.icfinancialyear);
                    this.moDatabase.AddInParameter(cmd, CommonConst.ZONAL_CODE, DbType.String, vZonalParam.iczonalcode);
                    this.moDatabase.AddInParameter(cmd, CommonConst.ZONAL_NAME, DbType.String, vZonalParam.iczonalname);
                    this.moDatabase.AddInParameter(cmd, CommonConst.ZONAL_ADDRESS_1, DbType.String, vZonalParam.iczonaladdress1);
                    this.moDatabase.AddInParameter(cmd, CommonConst.ZONAL_ADDRESS_2, DbType.String, vZonalParam.iczonaladdress2);
                    this.moDatabase.AddInParameter(cmd, CommonConst.ZONAL_ADDRESS_3, DbType.String, vZonalParam.iczonaladdress3);
                    this.moDatabase.AddInParameter(cmd, CommonConst.USER_ACTION, DbType.String, vZonalParam.icuseraction);
                }
                else if (UserAction == CommonConst.DELETE)
                {
                    cmd = this.moDatabase.GetStoredProcCommand(CommonConst.DEL_ZONE);
                    this.moDatabase.AddInParameter(cmd, CommonConst.FIRM_NUMBER, DbType.String, vZonalParam.icfirmnumber);
                    this.moDatabase.AddInParameter(cmd, CommonConst.FINANCIAL_YEAR, DbType.String, vZonalParam.icfinancialyear);
                    this.moDatabase.AddInParameter(cmd, CommonConst.ZONAL_CODE, DbType.String, vZonalParam.iczonalcode);

                }
                // Any run that throws no exception counts as success, whatever row count
                // ExecuteNonQuery returns.
                int RESULT = this.moDatabase.ExecuteNonQuery(cmd);

                EnteredValue = CommonConst.SUCCESS_RESULT;

            }
            catch (Exception Ex)
            {
                // Callers must compare the returned string with SUCCESS_RESULT to tell success
                // from failure.
                EnteredValue = Ex.Message;
            }
            finally
            {
                if ((cmd != null))
                    cmd.Dispose();
            }
            return EnteredValue;
        }

        
    }
}
