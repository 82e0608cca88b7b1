/*
 * Builds the actual-settlement report data. Rows come from a DAL query or from a stored-procedure
 * command string. They are mapped into a single ActualSettlementReportParam, whose two totals are
 * computed here, and Compressor.Execute packs that object into a clsZipFile. Saving hands a
 * caller-built parameter object straight to the DAL and returns its error text. Every DAL object
 * is created with the user held in CurrUserObj, which the constructor sets.
 */
using DAL;
using Model;
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace BLL
{
    public class BLLActualsettlementReport : BllDisposable
    {
        #region Constructor
        /// <summary>
        /// Stores the user that every DAL object created by this class receives.
        /// </summary>
        public BLLActualsettlementReport(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        #endregion

        #region Properties
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser m_CurrUserObj;

        public Model.modUser CurrUserObj
        {
            get { return m_CurrUserObj; }
            set { m_CurrUserObj = value; }
        }
        #endregion

        #region Public Methods


        /// <summary>
        /// Reads the settlement data for the given transaction and market dates. The empty
        /// DataTable and parameter object created first are replaced before use. When the DAL
        /// returns no rows, the mapper yields null, and null is what gets compressed.
        /// </summary>
        public Model.clsZipFile getActualsettlementofclfund(DateTime dTransactionDate, DateTime dMarketDate)
        {
            System.Data.DataTable objOutPut = new System.Data.DataTable();
            Model.ActualSettlementReportParam objclsOutPut = new Model.ActualSettlementReportParam();
            objOutPut = new DAL.DALActualsettlementReport(CurrUserObj).getActualsettlementofclfund(dTransactionDate, dMarketDate);
            objclsOutPut = Fillgetsettlementsreportactualfund(objOutPut);
            return Compressor.Execute<Model.ActualSettlementReportParam>(objclsOutPut, true, false, "");
        }

        /// <summary>
        /// pError starts empty but is overwritten with whatever text the DAL save returns.
        /// </summary>
        public string SaveUpdateActualsettlementofclFund(Model.ActualSettlementReportParam mdataParam)
        {
            string pError = string.Empty;
            pError = new DAL.DALActualsettlementReport(CurrUserObj).SaveUpdateActualsettlementofclFund(mdataParam);
            return pError;
        }

        public Model.clsZipFile getDateforFundAndSecurity(DateTime dTransactionDate)
        {
            string lcQryStr = string.Empty;
            System.Data.DataTable objOutput = new System.Data.DataTable();
            Model.ActualSettlementReportParam objclsOutPut = new Model.ActualSettlementReportParam();
            // The transaction date is formatted as yyyy-MM-dd and placed inside single quotes as
            // the one argument of the exec command.
            lcQryStr = @"exec sp_accbill_GET_TRANS_DTL '"+ Convert.ToDateTime(dTransactionDate).ToString("yyyy-MM-dd") + "'";
            objOutput = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQryStr, true);
            // Only a result of exactly one row is mapped. With zero or several rows, the empty
            // ActualSettlementReportParam built above is compressed unchanged.
            if (objOutput.Rows.Count == 1) objclsOutPut = Fillgetsettlementsreportactualfund(objOutput);


            return Compressor.Execute<Model.ActualSettlementReportParam>(objclsOutPut, true, false, "");
        }


        #endregion

        #region Private Method

        /// <summary>
        /// Maps the first row of pData to a parameter object and returns null for an empty table.
        /// FirstOrDefault means any rows after the first are ignored.
        /// </summary>
        private ActualSettlementReportParam Fillgetsettlementsreportactualfund(System.Data.DataTable pData)
        {
            Model.ActualSettlementReportParam arrActualsettlement = null;

            if (pData.Rows.Count != 0)
            {
                arrActualsettlement =
                    (from DataRow dr in pData.Rows
                     select new Model.ActualSettlementReportParam()
                     {
                         // Each amount is read with BLLConverter.TryGetdouble. NTOTAL1 adds client
                         // bank balance, settlement bank balance and ben value. NTOTAL2 adds total
                         // creditors and ben value, so creditors 100 and ben value 40 give NTOTAL2
                         // = 140.
                         NTEMPDEPOSITEEXCHANGE = BLLConverter.TryGetdouble(dr, DalConstants.m_ca_NTEMPDEPOSITEEXCHANGE),
                         NTEMPDEPOSITEFUND = BLLConverter.TryGetdouble(dr, DalConstants.m_ca_NTEMPDEPOSITEFUND),
                         NCLRCLIENTBANKBAL = BLLConverter.TryGetdouble(dr, DalConstants.m_ca_NCLRCLIENTBANKBAL),
                         NTOTALCREDITOR = BLLConverter.TryGetdouble(dr, DalConstants.m_ca_NTOTCREDITORS),
                         NBENVALUE = BLLConverter.TryGetdouble(dr, DalConstants.m_ca_NBENVALUE),
                         NCLRSETTLEBANKBAL = BLLConverter.TryGetdouble(dr, DalConstants.m_ca_NCLRSETTLEBANKBAL),
                         NTOTAL1= BLLConverter.TryGetdouble(dr, DalConstants.m_ca_NCLRCLIENTBANKBAL)+ BLLConverter.TryGetdouble(dr, DalConstants.m_ca_NCLRSETTLEBANKBAL) + BLLConverter.TryGetdouble(dr, DalConstants.m_ca_NBENVALUE),
                         NTOTAL2= BLLConverter.TryGetdouble(dr, DalConstants.m_ca_NTOTCREDITORS)+ BLLConverter.TryGetdouble(dr, DalConstants.m_ca_NBENVALUE)
                     }
                ).FirstOrDefault();
                return arrActualsettlement;
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
