/*
 * Runs the NBFC scrip exposure query for one user as a DalDispose subclass. The constructor opens
 * the connection into a per-instance library object. stocklimitviolation logs history, passes the
 * current time to Nbfc.Nbfcscripexposure, and throws on the backend error text or on an empty
 * table. The connection is killed in finally.
 */
using System;
using System.Data;
using System.Diagnostics;
using Model;
using Ldcommon;
using System.Globalization;
using Nbfccontrolsheet;

namespace DAL
{
    public class dalstocklimitviolation : DalDispose
    {
        /// <summary>
        /// Hides the user field from debugger variable windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser CurrUserObj;
        private string gcResult;
        private Ldcommon.ldclasslibrary oldcommon_dal = null;
        public dalstocklimitviolation(modUser vCurrUserObj)
        {
            oldcommon_dal = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string gcResult = DBConnection.Initconnection(CurrUserObj, oldcommon_dal, "");
        }
        public DataTable stocklimitviolation(string tcfirmnumber, DateTime tdPOAdate, int tnIgnorefirm, string ctxtNBFCfirmnumber)
        {
            DataTable dataTable = null;
            try
            {
                int rptid = 1718;
                // The history text is "OPTION" followed immediately, with no separator, by the POA
                // date as day-month abbreviation-year in the current culture.
                string name = "OPTION" + tdPOAdate.ToString("dd-MMM-yyyy") + "";
                dalLDClassLibrary objCommon = new dalLDClassLibrary(CurrUserObj);
                objCommon.OptionHistory("Nbfc Scrip Exposure", name, rptid, "nbfc_exe", string.Empty, string.Empty);

                DateTime gdSysdate = System.DateTime.Now;
                dataTable = new DataTable();

                DateTime dTempPOADate = DateTime.ParseExact(tdPOAdate.ToString("dd-MMM-yyyy"), "dd-MMM-yyyy", new CultureInfo("en-US"));
                DateTime dTempSysdate = DateTime.ParseExact(gdSysdate.ToString("dd-MMM-yyyy"), "dd-MMM-yyyy", new CultureInfo("en-US"));

                Nbfc nbfc = new Nbfc();
                // gdSysdate, with its time of day, is the cycle date passed to the backend.
                dataTable = nbfc.Nbfcscripexposure(tcfirmnumber, tdPOAdate, tnIgnorefirm, ctxtNBFCfirmnumber, gdSysdate, oldcommon_dal);
                gcResult = oldcommon_dal.gcErrormessage;
                // Backend error text is checked before the row count, so it takes precedence over
                // the no-data message.
                if (ErrorHelper.HasError(gcResult))
                    throw new Exception(gcResult);
                // An empty result throws with the literal "No data generated" message rather than
                // a shared constant.
                if (dataTable.Rows.Count <= 0)
                    throw new Exception("No data generated");
                return dataTable;
            }
            finally
            {
                // Closes the connection after success or after any throw.
                DBConnection.Kill(oldcommon_dal);
            }
        }
    }
}
