#region

using System;
using System.Data;
using System.Data.Common;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

#endregion

namespace DAL
{
    public partial class dalCourierRegister : DalDispose
    {
        private Database _database;
        private ldclasslibrary _mLdLib = null;
        private modUser _mCurrUser = null;

        public dalCourierRegister(modUser vCurrUserObj)
        {
            _mLdLib = new ldclasslibrary();
            _mCurrUser = vCurrUserObj;
            _database = DBHelper.GetDatabase(_mCurrUser);

            string connection = DBConnection.Initconnection(_mCurrUser, _mLdLib, "");
        }

        public DataTable getCourierRegister(int tnAngleSelection, DateTime tdStartdate, DateTime tdEnddate,
            int tnEntireClient, string tcClientFilter,
            int tnEntireBranch, string tcBranchFilter,
            int tnEntireRegion, string tcRegionFilter,
            int tnEntireZone, string tcZoneFilter)
        {
            DataTable dt = null;

            try
            {
                string lcError;

                if (tcClientFilter != "%")
                {
                    string lcLogString = @"Client Filter : " + tdStartdate.ToString(@"dd/MM/yyyy") + @" to " +
                                         tdEnddate.ToString(@"dd/MM/yyyy") + @".";
                    string lcAction = @"Client Margin Check Report";
                    int lnId = 1548;
                    dalLDClassLibrary objDb = new dalLDClassLibrary(_mCurrUser);
                    objDb.OptionHistory(lcAction, lcLogString, lnId, "", "", "", 0, true, 1);
                }
                dt = new DataTable();
                if (tcClientFilter == @"123")
                {
                    var pledgereport = new Peltevia.Pledgereport();
                    dt = pledgereport.Pledge5050report(tdStartdate, _mLdLib, 0);
                    pledgereport.Dispose();
                    pledgereport = null;
                }
                else
                {
                    var objCommon = new commonregister.Register();
                    dt = objCommon.getCourierregister(tnAngleSelection, tdStartdate, tdEnddate, _mLdLib,
                        tnEntireClient, tcClientFilter, tnEntireBranch,
                        tcBranchFilter, tnEntireRegion, tcRegionFilter, tnEntireZone, tcZoneFilter);
                    objCommon.Dispose();
                    objCommon = null;
                }


                lcError = _mLdLib.gcErrormessage;

                if (ErrorHelper.HasError(lcError))
                {
                    throw new Exception(lcError);
                }

                return dt;
            }
            finally
            {
                // Close the connection and kill the object explicitly
                DBConnection.Kill(_mLdLib);
            }
        }

        public DataTable getUpFrontMargin(int tnAngleSelection, DateTime tdStartdate, DateTime tdEnddate,
            int tnStockTimes, string tcExchangeFilter,
            string tcClientFilter, string tcStartClientCode, string tcEndClientCode,
            string tcStartClientName,
            string tcEndClientName)
        {
            DataTable dt = null;
            var run = new Inspection.Inspectionofbooksofaccounts();
            try
            {
                int lnTransactionOption = 1;
                string lcError;
                dt = new DataTable();
                dt = run.getUpfrontmargin(lnTransactionOption, tdStartdate, tdEnddate, tcExchangeFilter,
                    _mLdLib, tcClientFilter, tcStartClientCode, tcEndClientCode, tcStartClientName,
                    tcEndClientName);


                lcError = _mLdLib.gcErrormessage;
                if (ErrorHelper.HasError(lcError))
                {
                    throw new Exception(lcError);
                }

                return dt;
            }
            finally
            {
                // Close the connection and kill the object explicitly
                DBConnection.Kill(_mLdLib);
                run.Dispose();
                run = null;
            }
        }

        public DataTable getUpFrontBreakUp(int tnAngleSelection, DateTime tdStartdate, DateTime tdEnddate,
            int tnStockTimes)
        {
            DataTable dt = null;
            var run = new Inspection.Inspectionofbooksofaccounts();
            try
            {
                int lnTransactionOption = 1;
                string lcError;
                dt = new DataTable();
                dt = run.getUpfrontstkbreakup(lnTransactionOption, tdStartdate, tdEnddate, @"", _mLdLib,
                    tnStockTimes);


                lcError = _mLdLib.gcErrormessage;
                if (ErrorHelper.HasError(lcError))
                {
                    throw new Exception(lcError);
                }

                return dt;
            }
            finally
            {
                // Close the connection and kill the object explicitly
                DBConnection.Kill(_mLdLib);
                run.Dispose();
                run = null;
            }
        }

        public DataSet getCourierMasterSearch(string tcFilterString, string tcOptionType)
        {
            DataSet pobjDs = new DataSet();
            DbCommand objCmd = null;
            try
            {
                string lcString = string.Empty;
                if (tcOptionType != @"Client")
                {
                    lcString += @"SELECT DISTINCT  A.SCID  CODE, 
                                                            A.SCName NAME 
                                                            FROM   ";
                    lcString += @"SBCMAS A ";
                    lcString += @"INNER JOIN SBROUT ON  A.FIRMNO=SBROUT.FIRMNO AND A.SCID= SBROUT.SCID ";
                    lcString += @"INNER JOIN SCROUT ON  A.FIRMNO=SCROUT.FIRMNO AND A.SCID= SCROUT.SCID ";
                    lcString += @"WHERE DTIN IS NOT NULL ";
                    lcString += @"AND  A.FIRMNO = " + _mCurrUser.FirmNumber + @" ";
                }
                else
                {
                    lcString +=
                        @" SELECT DISTINCT  A.SCCD CODE,A.SCNAME1||'  '|| A.SCNAME2 || '  ' ||A.SCNAME3 NAME ";
                    lcString += @"FROM   SCMAS A ";
                    lcString += @"INNER JOIN SBROUT ON  A.FIRMNO=SBROUT.FIRMNO AND A.SCIN= SBROUT.SCID ";
                    lcString += @"INNER JOIN SCROUT ON  A.FIRMNO=SCROUT.FIRMNO AND A.SCIN= SCROUT.SCID ";
                    lcString += @"WHERE DTIN IS NOT NULL ";                    
                    lcString += @"AND  A.FIRMNO = " + _mCurrUser.FirmNumber + @" ";
                }

                lcString += @"AND   " + tcFilterString;
                objCmd = _database.GetSqlStringCommand(lcString);
                DBHelper.AddCursor(ref objCmd, @"foundmatch");
                pobjDs = _database.ExecuteDataSet(objCmd);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (objCmd != null) objCmd.Dispose();
            }

            return pobjDs;
        }
    }
}
