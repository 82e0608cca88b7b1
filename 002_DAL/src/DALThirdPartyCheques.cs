/*
 * Returns third-party cheque details for a date range through genfunction, using a library object
 * whose connection the constructor initializes. The query method logs an option-history entry,
 * runs the query, and throws if the library object's error text holds an error. Its finally block
 * kills the connection and disposes the genfunction instance on every path.
 */
using System;
using System.Data;
using System.Diagnostics;
using genericfunctions;
using Ldcommon;
using Model;
using System.Diagnostics.CodeAnalysis;

namespace DAL
{
    public class DALThirdPartyCheques : DalDispose
    {
        [SuppressMessage("Microsoft.Performance", "CA1823")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser CurrUserObj;
        private ldclasslibrary gobjldclasslib = null;
        private string gcErrormsg = string.Empty;

        public DALThirdPartyCheques(modUser CurrUser)
        {
            CurrUserObj = CurrUser;
            this.gobjldclasslib = new ldclasslibrary();


            string lcerrormessage = DBConnection.Initconnection(this.CurrUserObj, gobjldclasslib, "");
        }

        public DataTable getThirdPartychequedetails(DateTime ldStartDate, DateTime ldEndDate, int lnReversal)
        {
            DataTable ldtbData = new DataTable();
            var objgenfunction = new genfunction();
            try
            {
                var objLDClassLib = new dalLDClassLibrary(this.CurrUserObj);
                // Uses the four-argument OptionHistory overload, with dates formatted as dd MMM
                // yyyy.
                objLDClassLib.OptionHistory("Cash Market: GENERAL BUSINESS INFORMATION", "ThirdPartyCheques from " + ldStartDate.ToString("dd MMM yyyy") + " to " + ldEndDate.ToString("dd MMM yyyy"), 1194, "Nov 27 2015");

                int lnEntire = 1;

                ldtbData = objgenfunction.getThirdPartychequedetails(ldStartDate, ldEndDate, lnEntire, "", "",
                                                                       gobjldclasslib, lnReversal);


                gcErrormsg = gobjldclasslib.gcErrormessage;
                // The out argument replaces gcErrormsg with the text that is thrown.
                if (ErrorHelper.HasError(gcErrormsg,out gcErrormsg))
                {
                    throw new Exception(gcErrormsg);
                }
            }
            finally
            {
                DBConnection.Kill(this.gobjldclasslib);
                // genfunction is created before the try block, so it is always non-null when it is
                // disposed here.
                objgenfunction.Dispose();
                objgenfunction = null;
            } 

            return ldtbData;
        }
    }
}
