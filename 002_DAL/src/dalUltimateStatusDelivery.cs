/*
 * Serves net final delivery and client list queries for one user through a shared ldclasslibrary
 * that the constructor sets up with DBConnection.Initconnection. Both methods pass their arguments
 * to a new Shortdelivery along with that library, and throw if its gcErrormessage holds an error.
 * In finally they dispose their own objects and pass the library to DBConnection.Kill.
 * getNetFinaldelivery also writes a timestamped line to Limitnotification.txt before and after the
 * call.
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
    public class dalUltimateStatusDelivery : DalDispose
    {
        Database gDatabase;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _CurrentUser;
        Ldcommon.ldclasslibrary ObjCommonClasslibrary = null;

        public dalUltimateStatusDelivery(Model.modUser vCurrUserObj)
        {
            _CurrentUser = vCurrUserObj;
            ObjCommonClasslibrary = new Ldcommon.ldclasslibrary();

            string lcBackenderr = DBConnection.Initconnection(_CurrentUser, ObjCommonClasslibrary);
        }
        #region Functions

        public DataTable getNetFinaldelivery(int tnAngleselection, string tcFirmFilter, DateTime tdStartdate, int tnProductgroup, string tcClientfilter, string tcScripfilter, int tnLoginfirm, string _ProductFilter, int tnOnlymismatch)
        {


            DataTable rsdematcursor = null;
            Shortdelivery objShortdelivery = new Shortdelivery();
            Ldcommon.ldclasslibrary objAldeRia = new Ldcommon.ldclasslibrary();
            try
            {

                string lcMainPath = bllBase.getFileName();
                int lnProductgroup = 0;
                // The caller's product group is inverted into a flag: 1 becomes 0, and every other
                // value, such as 0 or 2, becomes 1, which is passed as the fourth argument.
                if (tnProductgroup == 1)
                {
                    lnProductgroup = 0;
                }
                else
                {
                    lnProductgroup = 1;
                }


                // The line holds the current time and the path from bllBase.getFileName; if
                // NetFinaldelivery throws, only this first line is written.
                bllBase.FileWrite("Limitnotification.txt", "  calling child method...@" + System.DateTime.Now.ToString() + " - " + lcMainPath);
                rsdematcursor = objShortdelivery.NetFinaldelivery(tnAngleselection, tcFirmFilter, tdStartdate, lnProductgroup, tcClientfilter, tcScripfilter, ObjCommonClasslibrary, tnLoginfirm, _ProductFilter, objAldeRia, tnOnlymismatch);

                string lcErrorMessage = ObjCommonClasslibrary.gcErrormessage;
                // Written before the error check, so a failed call still logs its message text
                // after "Err: ".
                bllBase.FileWrite("Limitnotification.txt", " child method over...@" + System.DateTime.Now.ToString() + " - " + lcMainPath + " Err: " + lcErrorMessage);
                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }

                return rsdematcursor;
            }
            finally
            {
                // Runs on success and on the throw above, disposing both per-call objects and then
                // handing the shared library to Kill.
                objShortdelivery.Dispose();
                objShortdelivery = null;
                objAldeRia.Dispose();
                objAldeRia = null;
                DBConnection.Kill(ObjCommonClasslibrary);
            }
        }


        public DataTable getClientList(int _Angleselection, string _Ordercriteria, string _MainString, DateTime tdPoadate)
        {

            DataTable rsTempshortshare = null;
            Shortdelivery objshorts = new Shortdelivery();

            try

            {

                // The main string fills the fifth argument and the sixth is always empty; the
                // second, third and seventh are fixed at 0, "V" and a single space.
                rsTempshortshare = objshorts.getClientlisttable(_Angleselection, 0, "V", _Ordercriteria, _MainString, string.Empty, " ", ObjCommonClasslibrary, tdPoadate);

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
                DBConnection.Kill(ObjCommonClasslibrary);
            }
        }
        #endregion
    }
}
