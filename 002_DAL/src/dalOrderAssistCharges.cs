/*
 * Creates a new dalvezo.rel engine for each call and fetches the order-assist charges. It logs the
 * date range first and uses the connection the constructor opened on objLDCommon. Failures
 * reported through objLDCommon.gcErrormessage become exceptions. The finally block kills the
 * connection and disposes the engine.
 */
using System;
using Model;
using Ldcommon;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using MSP = Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// Serves order-assist charges through the dalvezo engine. It follows the same connect, check
    /// and kill lifecycle as the introducer reports.
    /// </summary>
    public class dalOrderAssistCharges : DalDispose
    {
        ldclasslibrary objLDCommon = null;
        modUser currUser = null;

        public dalOrderAssistCharges(modUser currUser)
        {
            objLDCommon = new ldclasslibrary();

            this.currUser = currUser;
            string Error = DBConnection.Initconnection(currUser, objLDCommon, "");
        }

        public DataTable getOrderAssistcharges(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            dalvezo.rel LOobjcharges = new dalvezo.rel();
            try
            {
                // History is recorded before the query, with both dates formatted day-month-year
                // in the message.
                new dalLDClassLibrary(currUser).OptionHistory(
                "12vb34f7si45byko",
                "Calling getOrderAssistcharges with param startdate:" + tdStartdate.ToString("dd-MM-yyyy") + " end date:" + tdEnddate.ToString("dd-MM-yyyy"),
                2085, "5viw56ovdfkg56ih", "", "", 0, true, 1);

                DataTable dt = new DataTable();
                dt = LOobjcharges.getOrderAssistcharges(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, objLDCommon, tnInclstkprice);
                string err = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(err))
                    throw new Exception(err);

                return dt;
            }
            finally
            {
                // Runs on success and failure alike. On success it runs after the table reference
                // has been captured for return.
                DBConnection.Kill(objLDCommon);
                LOobjcharges.Dispose();
                LOobjcharges = null;
            }

        }
    }
}
