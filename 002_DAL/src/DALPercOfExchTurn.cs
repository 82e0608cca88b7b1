/*
 * Returns a turnover-comparison DataTable for a date range. The constructor creates an
 * ldclasslibrary connection and initialises it for the user. getPercOfExchTurn writes an
 * option-history entry and calls Clientjobdelvolcomparision with that connection and a flag taken
 * from the option name. It throws if the connection reports an error. The finally block kills the
 * connection and disposes the genfunction helper, so the connection is prepared for one query per
 * instance.
 */
using System;
using System.Data;
using System.Diagnostics;
using genericfunctions;
using Inspection;
using Ldcommon;
using Model;
using System.Diagnostics.CodeAnalysis;

namespace DAL
{
    public class DALPercOfExchTurn : DalDispose
    {
        /// <summary>
        /// The attributes hide this field from debugger views and suppress analyzer rule CA1823 for
        /// it.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser CurrUserObj;
        private ldclasslibrary gobjldclasslib = null;
        private string gcErrormsg = string.Empty;

        public DALPercOfExchTurn(modUser CurrUser)
        {
            CurrUserObj = CurrUser;
            this.gobjldclasslib = new ldclasslibrary();
            string lcerrormessage = DBConnection.Initconnection(this.CurrUserObj, gobjldclasslib, "");
        } 

        public DataTable getPercOfExchTurn(DateTime ldStartDate, DateTime ldEndDate, string OptionName)
        {
            DataTable dt = new DataTable();
            var objgenfunc = new genfunction();
            try
            {
                string Filter = string.Empty;
                string Option = "Cash Market: GENERAL BUSINESS INFORMATION Nationwide turnover";
                int Subopt = 981;
                // Only "PercentOfExchTurnNationwide" keeps Subopt 981 and the nationwide filter
                // text; any other value, null included, gets the trade-turnover text and 984.
                if (OptionName == "PercentOfExchTurnNationwide")
                {
                    Filter = @"View % Of Exch Turn Nationwide Trading as on " + ldStartDate.ToString("dd MMM yyyy") + " to " + ldEndDate.ToString("dd MMM yyyy");
                }
                else
                {
                    Filter = @"Turnover of TRADE (All Companies) as on " + ldStartDate.ToString("dd MMM yyyy") + " to " + ldEndDate.ToString("dd MMM yyyy");
                    Subopt = 984;
                }
                var objLDClassLib = new dalLDClassLibrary(this.CurrUserObj);
                objLDClassLib.OptionHistory(Option, Filter, Subopt, "Nov 27 2015");
                int tenant;
                // tenant repeats the same test: 1 for the nationwide option, 2 otherwise, and is
                // passed to the query as its flag.
                if (OptionName == "PercentOfExchTurnNationwide")
                    tenant = 1;
                else
                    tenant = 2;
                dt = objgenfunc.Clientjobdelvolcomparision(ldStartDate, ldEndDate, tenant,
                                                              gobjldclasslib);



                gcErrormsg = gobjldclasslib.gcErrormessage;
                // HasError reports whether the message holds an error and outputs the text that is
                // thrown.
                if (ErrorHelper.HasError(gcErrormsg,out gcErrormsg))
                {
                    throw new Exception(gcErrormsg);
                }
            }
            finally
            {
                // Cleanup runs on success and on throw. The connection is killed before the helper
                // is disposed and cleared.
                DBConnection.Kill(this.gobjldclasslib);
                objgenfunc.Dispose();
                objgenfunc = null;
            } 

            return dt;
        }


    }
}
