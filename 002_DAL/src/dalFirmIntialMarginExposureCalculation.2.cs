using System;
using System.Data;
using System.Data.Common;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using DAL.DBConnection;
using Derposprofitloss;

namespace DAL
{
    /// <summary>
    /// Derivative margin summary and risk-limit file generation. Both methods log under report
    /// option 299 using the shared description text.
    /// </summary>
    public partial class dalFirmIntialMarginExposureCalculation : DalDispose
    {
        private Database db;
        private string gcResult;
        private ldclasslibrary oldcommon_dal = null;
        private Model.modUser _CurrUserObj = null;
        private String gcSqlStateMent = String.Empty;
        private DbCommand dbCommand = null;
        public dalFirmIntialMarginExposureCalculation(Model.modUser currUser)
        {
            oldcommon_dal = new ldclasslibrary();
            _CurrUserObj = currUser;
            string gcResult = DAL.DBConnection.DBConnection.Initconnection(currUser, oldcommon_dal, "");
        }
        public DataTable derpossummary(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnVallan, DateTime tdTransactiondate, string tcDbfalias, int tnAngleselection, string tcBackend,
            int tnOnlyfofa, DateTime tdFinancedate, int tnExcludebillspan, bool tlFamily, int tnOnlyviolation, double tnViolationamount, string tcOrderdataby, int tnIgnoresubbroker, int tnClienttrades, int tnFoStocks,
            int tnMarginstock, string tcSettlementfilter, int tnIlliquidpickup, System.DateTime tdIlliquiddate, int tnAllSms, int tnCorporateCollateralfactor, int tnPickupltp, DateTime tdMarketdate)
        {

            // The suffix "- FYB" distinguishes this summary in the option history, for example
            // "OPTION05-Jun-2024- FYB".
            string name = "OPTION" + tdTransactiondate.ToString("dd-MMM-yyyy") + "- FYB";
            int rptoption = 299;
            dalLDClassLibrary objCommon = new dalLDClassLibrary(_CurrUserObj);
            // Logging happens outside the try block. If it throws, the finally block does not run,
            // and the connection opened in the constructor stays open.
            objCommon.OptionHistory(DALHelper.DALHelper.DescMsg().Trim(), name, rptoption, "nbfc_exe", String.Empty, String.Empty);
            derivatives derivative = new derivatives();
            AldeRia.ldclasslibrary oAldeRiaLib = new AldeRia.ldclasslibrary();
            try
            {
                DataTable dtResult = derivative.derpossummary(tnDatasessionid, tcExchangecode, tcBooktypecode, tnVallan, tdTransactiondate, tcDbfalias, tnAngleselection, tcBackend,
                    tnOnlyfofa, tdFinancedate, tnExcludebillspan, tlFamily, tnOnlyviolation, tnViolationamount, tcOrderdataby, tnIgnoresubbroker, tnClienttrades, tnFoStocks, tnMarginstock,
                    oldcommon_dal, tcSettlementfilter, oAldeRiaLib, tnIlliquidpickup, tdIlliquiddate, tnAllSms, tnCorporateCollateralfactor, tnPickupltp, tdMarketdate);
                // Errors from the derivatives library arrive only through gcErrormessage, so the
                // message is checked after the call.
                gcResult = oldcommon_dal.gcErrormessage;
                if (ErrorHelper.HasError(gcResult))
                    throw new Exception(gcResult);

                return dtResult;
            }
            finally
            {
                // Kill runs first, then both library objects are disposed through BllDisposable.
                // Each object is set to null so it is not disposed twice.
                DBConnection.Kill(oldcommon_dal);
                if (derivative != null)
                {
                    ((BllDisposable)derivative).Dispose();
                    derivative = null;
                }
                if (oAldeRiaLib != null)
                {
                    ((BllDisposable)oAldeRiaLib).Dispose();
                    oAldeRiaLib = null;
                }
            }
        }

        public DataTable OmnenowRisklimitfile(string tcFilepath, string tcDeposxmlfile, string tcVersionnumber, bool tlPriderenfile, string tcExchangeoperation, int tnIgnoreProvider, out string tcRiskfile)
        {
            string name = "OPTION FOR RALTALIO";
            int rptoption = 299;
            dalLDClassLibrary objCommon = new dalLDClassLibrary(_CurrUserObj);
            objCommon.OptionHistory(DALHelper.DALHelper.DescMsg().Trim(), name, rptoption, "nbfc_exe", String.Empty, String.Empty);
            derivatives derivative = new derivatives();
            AldeRia.ldclasslibrary oAldeRiaLib = new AldeRia.ldclasslibrary();
            try
            {
                DataTable dtResult = new DataTable();
                // The generated file path is returned through tcRiskfile. The caller receives an
                // empty table, and the result converted to a Boolean is not consulted.
                Boolean lResult = Convert.ToBoolean(derivative.OmnenowRisklimitfile(tcFilepath, oldcommon_dal, tcDeposxmlfile, tcVersionnumber, tlPriderenfile, tcExchangeoperation, tnIgnoreProvider, out tcRiskfile));
                gcResult = oldcommon_dal.gcErrormessage;
                if (ErrorHelper.HasError(gcResult))
                    throw new Exception(gcResult);

                return dtResult;
            }
            finally
            {
                DBConnection.Kill(oldcommon_dal);
                if (derivative != null)
                {
                    ((BllDisposable)derivative).Dispose();
                    derivative = null;
                }
                if (oAldeRiaLib != null)
                {
                    ((BllDisposable)oAldeRiaLib).Dispose();
                    oAldeRiaLib = null;
                }
            }
        }
    }
}
