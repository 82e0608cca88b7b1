/*
 * Serves delivery shortage queries for one user. The constructor creates a shared ldclasslibrary,
 * passes it with the user to DBConnection.Initconnection, and then fetches the user's Database.
 * getClientList and getDelShareDematDtls hand their arguments to a new Shortdelivery together with
 * that shared library, then read its gcErrormessage and throw if it holds an error. Both end by
 * disposing their own objects and passing the shared library to DBConnection.Kill. getSettleDate
 * builds SQL text itself and runs it through the Database.
 */
using System;
using System.Diagnostics;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using Shortage;

namespace DAL
{
    public class dalGlobalDeliveryShares : DalDispose
    {
        #region Common Declaration
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _CurrentUser;
        Database gDatabase;
        Ldcommon.ldclasslibrary ObjCommonClasslibrary = null;
        #endregion

        #region Constructor
        public dalGlobalDeliveryShares(Model.modUser vCurrUserObj)
        {
            _CurrentUser = vCurrUserObj;
            // This one instance is shared by every method of the object, and Shortdelivery reports
            // its failures on it through gcErrormessage.
            ObjCommonClasslibrary = new Ldcommon.ldclasslibrary();

            string lcBackenderr = DBConnection.Initconnection(_CurrentUser, ObjCommonClasslibrary);

            gDatabase = DBHelper.GetDatabase(_CurrentUser);
        }
        #endregion

        #region Functions
        public DataTable getClientList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, DateTime tdPoadate)
        {

            DataTable rsTempshortshare = null;
            Shortdelivery objshorts = new Shortdelivery();

            try
            {
                // Only the angle, order criteria, cash and FO strings and the date come from the
                // caller; the second, third and seventh arguments are fixed at 0, "V" and a single
                // space.
                rsTempshortshare = objshorts.getClientlisttable(_Angleselection, 0, "V", _Ordercriteria, _Cashstring, _Fostring, " ", ObjCommonClasslibrary, tdPoadate);

                // Failures arrive as text on the shared library rather than as exceptions, so this
                // check must follow the call; any message HasError accepts discards the table and
                // becomes an Exception carrying that text.
                string lcErrorMessage = ObjCommonClasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }

                return rsTempshortshare;
            }
            finally
            {
                objshorts.Dispose();
                objshorts = null;
                // Runs after success and after the throw above alike, so the shared library goes
                // to Kill at the end of every call.
                DBConnection.Kill(ObjCommonClasslibrary);
            }
        }

        public DataTable getDelShareDematDtls(int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnOnlymismatch, string tcShortagecriteria, string tcExchangecode,
                                           string tcBooktypecode, int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter,
                                           string tcSettlementfilter, string tcClientfilter, string tcScripfilter, string tcFirmfilter, string tcProductfilter, DateTime tdMarketdate)
        {
            DataTable rsdematcursor = null;

            Ldcommon.ldclasslibrary alderia = new Ldcommon.ldclasslibrary();
            Shortdelivery objGlobalshort = new Shortdelivery();

            try
            {
                // alderia is created for each call and passed in. It is disposed in finally
                // alongside objGlobalshort.
                rsdematcursor = objGlobalshort.Shortagedeliveries(tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tnOnlymismatch, tcShortagecriteria, tcExchangecode, tcBooktypecode, tnStartsettlement, tcNodelfilter, tcPhysicalfilter, tcDematfilter, ObjCommonClasslibrary, tcSettlementfilter, tcClientfilter, alderia, tcScripfilter, tcFirmfilter, tcProductfilter, tdMarketdate);

                string lcErrorMessage = ObjCommonClasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }

                return rsdematcursor;
            }
            finally
            {
                objGlobalshort.Dispose();
                objGlobalshort = null;
                alderia.Dispose();
                alderia = null;
                DBConnection.Kill(ObjCommonClasslibrary);
            }
        }

        public DataSet getSettleDate(string tcExchange, string tcBooktype, int tnSettlement)
        {
            DataSet rsSettleDate = new DataSet();
            DbCommand objCmd = null;

            try
            {
                
                string lcQry = string.Empty;
                // Returns sett_No, marketdate and nxtmarketdate for the user's firm, the given
                // exchange, book type and settlement number.
                lcQry = "           SELECT sett_No, marketdate, nxtmarketdate ";
                lcQry = lcQry + "           FROM SETTMASTERALIAS A";
                lcQry = lcQry + "           WHERE A.Firmno='" + _CurrentUser.FirmNumber + "'";
                // A null exchange becomes an empty string and single quotes are doubled, so O'X is
                // written as 'O''X' and stays one literal.
                lcQry = lcQry + "           AND Exchange='" + (tcExchange ?? string.Empty).Replace("'", "''") + "'";
                lcQry = lcQry + "           AND booktype='" + (tcBooktype ?? string.Empty).Replace("'", "''") + "'";
                // The settlement is an int and goes in unquoted, so 12 gives Sett_No=12.
                lcQry = lcQry + "           AND Sett_No=" + tnSettlement.ToString();

                string lcScript = DBHelper.QueryCreator(lcQry);

                objCmd = gDatabase.GetSqlStringCommand(lcScript);

                // The command is passed by reference, so AddCursor can replace it; the disposal
                // below acts on objCmd as it stands after this call.
                DBHelper.AddCursor(ref objCmd, "CURSOR1");

                rsSettleDate = gDatabase.ExecuteDataSet(objCmd);


                return rsSettleDate;
            }
            finally
            {
                // The null check covers a failure before the command exists, such as QueryCreator
                // throwing.
                if (objCmd != null) objCmd.Dispose();

            }
        }
        #endregion
    }
}
