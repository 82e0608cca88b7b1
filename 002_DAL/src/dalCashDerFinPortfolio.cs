using System;
using System.Data;
using Model;
using Ldcommon;
using System.IO;


namespace DAL
{
    /// <summary>
    /// Builds client lists and the cash and derivative financial portfolio through globaldetails,
    /// sharing one connection object opened in the constructor.
    /// </summary>
    public partial class dalCashDerFinPortfolio
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database db;
        Ldcommon.ldclasslibrary objAldeRia = null;
        private modUser _CurrentUser;
        public dalCashDerFinPortfolio(modUser currUser)
        {
            _CurrentUser = currUser;
            db = DBHelper.GetDatabase(_CurrentUser);
            objAldeRia = new Ldcommon.ldclasslibrary();
            string Err = DBConnection.Initconnection(_CurrentUser, objAldeRia, "");

        }

        /// <summary>
        /// Unlike GetCashDerFinPortfolio, this method never passes objAldeRia to DBConnection.Kill,
        /// so it can run before the portfolio report on the same instance.
        /// </summary>
        public DataTable GetClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string OrderCriteria, string tcMainstring, string tcSubstring, string tcBackend ,string tcFirmFilter)
        {
            globaldetails objGetClientDetails = new globaldetails();
            DataTable dtClientlist = objGetClientDetails.getClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, OrderCriteria, tcMainstring, tcSubstring, tcBackend, objAldeRia, tcFirmFilter);
            string errorMessage = objAldeRia.gcErrormessage;
            if (ErrorHelper.HasError(errorMessage))
                throw new Exception(errorMessage);



            return dtClientlist;
        }


        #region Get Cash Der FinancialPortfolio
        public DataSet GetCashDerFinPortfolio(DateTime tdStartdate, DateTime tdEnddate, DateTime tdPoadate, DateTime tdFinancialstartdate, int tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring, string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname)
        {
            try
            {
                DataSet dsCashDerFinPortfolio = new DataSet();
                string Err = string.Empty;

                globaldetails objParameter = new globaldetails();
                dsCashDerFinPortfolio = objParameter.getglobalportfolio(tdStartdate, tdEnddate, tdPoadate, tdFinancialstartdate, tnAngleselection, tcBackend, tcMainstring, tcSubstring, tcClientfilter, objAldeRia, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname);

                string str11 = tdStartdate.ToString();
                string str22 = tdEnddate.ToString();
                string str33 = tdPoadate.ToString();
                string str44 = tdFinancialstartdate.ToString();
                // Every string argument must be non-null. Otherwise ToString throws here, after
                // the report has already been built.
                string str55 = tcMainstring.ToString();
                string str66 = tcSubstring.ToString();
                string str77 = tcClientfilter.ToString();
                string str88 = tcStartclientcode.ToString();
                string str99 = tcEndclientcode.ToString();
                string str100 = tcStartclientname.ToString();
                string str111 = tcEndclientname.ToString();

                // Each call appends one line to Log.txt under the download path. The values are
                // joined with no separators, and the dates use the current culture's format.
                string log = bllBase.getDownloadPath() + @"\Log.txt";
                File.AppendAllText(log, str11 + str22 + str33 + str44 + str55 + str66 + str77 + str88 + str99 + str100 + str111);

                // The error check comes after logging, so a failed report still appends its line.
                Err = objAldeRia.gcErrormessage;
                if (ErrorHelper.HasError(Err))
                    throw new Exception(Err);

                return dsCashDerFinPortfolio;
            }
            finally
            {
                // Runs on success and on failure, so objAldeRia is always passed to Kill once the
                // report call ends.
                DBConnection.Kill(objAldeRia);
            }
        }
        #endregion
    }
}
