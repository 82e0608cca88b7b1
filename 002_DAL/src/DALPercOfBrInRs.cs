/*
 * Chooses between the SEBI quarterly inspection report and the client turnover comparison based on
 * Option, and returns the result as a DataTable. The constructor opens a connection on a new
 * ldclasslibrary. Clientpiecomparision records an option-history entry, runs the chosen report on
 * that connection and converts a gcErrormessage into an exception. Its finally block calls Kill on
 * the connection and disposes both report helpers.
 */
using System;
using System.Data;
using System.Diagnostics;
using fundssecuritiesflush;
using genericfunctions;
using Ldcommon;
using Model;
using System.Diagnostics.CodeAnalysis;

namespace DAL
{
    public class DALPercOfBrInRs : DalDispose
    {
        /// <summary>
        /// DebuggerBrowsable(Never) hides this field from debugger variable windows.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser CurrUserObj;
        private ldclasslibrary gobjldclasslib = null;
        private string gcErrormsg = string.Empty;

        public DALPercOfBrInRs(modUser CurrUser)
        {
            CurrUserObj = CurrUser;
            this.gobjldclasslib = new ldclasslibrary();


            string lcerrormessage = DBConnection.Initconnection(this.CurrUserObj, gobjldclasslib, "");
        }

        /// <summary>
        /// tcClientfile reaches only the SEBI report. As in the comparison branch, the branch,
        /// region and zone filters are used only when Option is not the SEBI value.
        /// </summary>
        public DataTable Clientpiecomparision(DateTime tdStartdate, DateTime tdEnddate, int tnOnlypremium, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, DateTime tdStartSettledate, DateTime tdEndSettledate, string Option, int _tnAngleSelection, int tnTopclients,string tcClientfile)
        {
            DataTable dt = new DataTable();
            int tnEntirebranchfilter;
            // Both helpers are created before the try block, so the finally block can dispose each
            // of them even though only one is used.
            var objfundssec = new fundssecurities();
            var objgenfunction = new genfunction();
            try
            {
                // The match is exact, so any other Option value, null included, runs the turnover
                // comparison.
                if (Option == "SEBIINSP(QTR)")
                {
                    var objLDClassLib = new dalLDClassLibrary(this.CurrUserObj);
                    // The history description writes the range as dd MMM yyyy dates joined by " to
                    // ".
                    objLDClassLib.OptionHistory("Cash Market: GENERAL BUSINESS INFORMATION SEBI inspection",
                                                "SEBI inspection from " + tdStartdate.ToString("dd MMM yyyy") + " to " + tdEnddate.ToString("dd MMM yyyy"), 2800, "Nov 27 2015");
                    dt = objfundssec.SebiInspectionqtrReport(gobjldclasslib, tdStartdate, tdEnddate, tdStartSettledate, tdEndSettledate, _tnAngleSelection, tnTopclients, tcClientfile);
                }
                else 
                {
                    var objLDClassLib = new dalLDClassLibrary(CurrUserObj);
                    objLDClassLib.OptionHistory( "Cash Market: GENERAL BUSINESS INFORMATION Client turnover comparison", "Client turnover comparison from " + tdStartdate.ToString("dd MMM yyyy") + " to " + tdEnddate.ToString("dd MMM yyyy"), 986, "Nov 27 2015");
                    // A fixed 1 is passed here whatever the caller sends.
                    tnEntirebranchfilter = 1;
                    dt = objgenfunction.Clientpiecomparision(tdStartdate, tdEnddate, tnEntirebranchfilter, gobjldclasslib, tnOnlypremium,
                                                             tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter);
                }

                
                gcErrormsg = gobjldclasslib.gcErrormessage;
                // HasError replaces gcErrormsg, through its out parameter, with the message that
                // is thrown.
                if (ErrorHelper.HasError(gcErrormsg,out gcErrormsg))
                {
                    throw new Exception(gcErrormsg);
                }
            }
            finally
            {
                // The connection is released first and then both helpers are disposed. This runs
                // whether the report succeeded or threw.
                DBConnection.Kill(this.gobjldclasslib);
                objgenfunction.Dispose();
                objgenfunction = null;
                objfundssec.Dispose();
                objfundssec = null;
            } 

            return dt;
        }
    }
}
