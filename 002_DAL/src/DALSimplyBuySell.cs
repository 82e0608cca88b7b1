/*
 * Serves a SimplyBuySell request on a shared ldclasslibrary connection by branching on Option.
 * Both Excel options run tranposplus.updatelottransaction for the date range; export also writes
 * the result to an XML file and passes that file to savelottransaction. Any other option downloads
 * trades through Simplybuysell. Errors reported in gcErrormessage are rethrown as exceptions, and
 * the finally block releases the connection and both helpers.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using genericfunctions;
using Ldcommon;
using tranpluspos;
using Model;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public class DALSimplyBuySell : DalDispose
    {
        [SuppressMessage("Microsoft.Performance", "CA1823")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser CurrUserObj;
        private Database gobjDatabase;
        private DbCommand gobjDbCommand = null;
        /// <summary>
        /// Created and connected in the constructor; getBuySell reads its gcErrormessage and
        /// finally passes it to DBConnection.Kill.
        /// </summary>
        private ldclasslibrary gobjldclasslib = null;

        public DALSimplyBuySell(modUser currUser)
        {
            CurrUserObj = currUser;
            gobjDatabase = DBHelper.GetDatabase(CurrUserObj);
            this.gobjldclasslib = new ldclasslibrary();
            string lcerrormessage = DBConnection.Initconnection(this.CurrUserObj, gobjldclasslib, "");
        }

        /// <summary>
        /// "Import Excel" and "Export Excel" run the same update, and only export saves its result.
        /// Any other value, including null, runs the download.
        /// </summary>
        public DataTable getBuySell(DateTime tdStartdate, DateTime tdEnddate, DateTime tdLedgerdate,string Option)
        {
            gobjDbCommand = null;
            DataTable dt = new DataTable();
            string gcErrormsg = string.Empty;
            string loc_message = string.Empty;
            // Created before the try block so the finally block can dispose both on every path.
            var objTranPlus1 = new tranposplus();
            var objGenFuncs = new genericfunctions.genfunction();
            try
            {
                if (Option == "Import Excel")
                {
                    var objLdlib = new dalLDClassLibrary(CurrUserObj);
                    objLdlib.OptionHistory("Lot transactions", "Import lot transactions from excel", 32804, "Nov 27 2015");
                    dt = objTranPlus1.updatelottransaction(1, gobjldclasslib, tdStartdate, tdEnddate);
                }
                else if (Option == "Export Excel")
                {
                    var objLdlib = new dalLDClassLibrary(CurrUserObj);
                    objLdlib.OptionHistory("Lot transactions", "Export lot transactions for excel", 32804, "Nov 27 2015");
                   dt = objTranPlus1.updatelottransaction(1, gobjldclasslib, tdStartdate, tdEnddate);
                    // Export stops before writing any file if the update reported an error.
                    gcErrormsg = gobjldclasslib.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormsg))
                    {
                        throw new Exception(gcErrormsg);
                    }
                    string flname = bllBase.getFileName();
                    XmlFileWriter.DataTableToXml(dt, flname, true);
                    // The connection is initialised again before the save. savelottransaction
                    // receives the download path plus the file name with an .XML suffix.
                    string lcErrormessage = DBConnection.Initconnection(this.CurrUserObj, gobjldclasslib, "");
                    DataTable dt1 = objTranPlus1.savelottransaction(1, gobjldclasslib, bllBase.getDownloadPath() + flname + ".XML");
                    gcErrormsg = gobjldclasslib.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormsg))
                    {
                        throw new Exception(gcErrormsg);
                    }
                }
                else
                {
                    var objLdlib = new dalLDClassLibrary(CurrUserObj);
                    objLdlib.OptionHistory("Cash Market: GENERAL BUSINESS INFORMATION Simply buy and sell",
                                           "Simply buy and sell between " + tdStartdate.ToString("dd MMM yyyy") +
                                           " And " + tdEnddate.ToString("dd MMM yyyy"), 1360, "Nov 27 2015");
                    dt = objGenFuncs.Simplybuysell(tdStartdate, tdEnddate, tdLedgerdate, gobjldclasslib, loc_message);
                }
                // Common check after every branch, so an error left by any path becomes an
                // exception.
                gcErrormsg = gobjldclasslib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormsg))
                {
                    throw new Exception(gcErrormsg);
                }
            }
            finally
            {
                // Runs after success and after an exception alike, so the library connection is
                // released at the end of every getBuySell call.
                DBConnection.Kill(this.gobjldclasslib);
                objTranPlus1.Dispose();
                objTranPlus1 = null;
                objGenFuncs.Dispose();
                objGenFuncs = null;
            } 

            return dt;
        }
    }
}
