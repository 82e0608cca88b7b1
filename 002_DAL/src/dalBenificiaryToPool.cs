/*
 * Wraps an external beneficiary-to-pool component with two operations: one generates instruction
 * data as a DataSet, and the other builds an export table. Both pass the shared clsInitLibrary
 * object into the component. After the call they read its gcErrormessage and throw it as an
 * exception when ErrorHelper reports an error. Both always hand clsInitLibrary to
 * DBConnection.Kill in a finally block. Generation also writes its DataSet to XML and records an
 * option-history entry, while export rejects an empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using System.Runtime.InteropServices;
using System.Data.OleDb;
namespace DAL
{
    public partial class dalBenificiaryToPool
    {
        /// <summary>
        /// Last error text read from clsInitLibrary after a component call; each call overwrites
        /// it.
        /// </summary>
        private string errorMsg;
        private Model.modUser currUserObj;
        private List<Model.GetBeneficiaryToPool> lsBenToPoolList = new List<Model.GetBeneficiaryToPool>();
        /// <summary>
        /// Doubles every single quote so the value can sit inside a SQL string literal, e.g. O'Neil
        /// becomes O''Neil; null stays null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Returns the generated DataSet and, through tblInstruction, the instruction text the
        /// component produced.
        /// </summary>
        public DataSet GetBeneFiciaryToPool(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, DateTime tdHoldingupto, string tcDpid, int tnProductpickup, int tnNotionalentries, string tcDepository,
            string tcFilepath, DateTime tdTransactiondate, string tcTransfercritieria, string tcBackend, DateTime tdExecutiondate, string ClientCategory, out string tblInstruction,
            int tnIgnoreSpanclient, int tnOfferforbuy, string tcScripcode, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnIgnorePledgeqty,
            DateTime tdPledgedate, int tnCusaaccount)
        {
            DataSet tblDataSet = null;
            try
            {

                bentopooltransfer.bentopoolinst oInst = new bentopooltransfer.bentopoolinst();
                Ldcommon.ldclasslibrary lAddon = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary lMaster = new Ldcommon.ldclasslibrary();
                // Only the date parts of the transaction and execution dates are passed, so any
                // time of day is dropped; the firm number comes from the current user.
                tblDataSet = oInst.Bentopoolinstruction(tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter, tcDematsettlementfilter, tdHoldingupto, tcDpid,
                    tnProductpickup, tnNotionalentries, tcDepository, tcFilepath, tdTransactiondate.Date, tcTransfercritieria, CurrUserObj.FirmNumber, tdExecutiondate.Date,
                     clsInitLibrary, ClientCategory, lAddon, lMaster, out tblInstruction, tnIgnoreSpanclient, tnOfferforbuy, tcScripcode, tcExchangecode, tcBooktypecode, tnSettlement,tnIgnorePledgeqty,tdPledgedate, tnCusaaccount);
                // The XML file is written before the error check, so it is produced even when the
                // component reports a failure.
                DALHelper.DataSetToXml(@"\bentopooltransfer\beneficiarypool.xml", tblDataSet);
                // The component reports failure through gcErrormessage rather than by throwing, so
                // this must be read after every call.
                errorMsg = clsInitLibrary.gcErrormessage;
                if (ErrorHelper.HasError(errorMsg))
                {
                    throw new Exception(errorMsg);
                }

                int lnSettlement = 789;

                string ldDate = "Beneficiary Pool-Generate-Transaction Date : " + tdTransactiondate.ToString("dd/MM/yyyy");
                // Reached only after a successful generation; the history text carries the
                // transaction date as dd/MM/yyyy.
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("SETLSTSEARCH", ldDate, lnSettlement);
                return tblDataSet;
            }
            finally
            {
                // Runs whether the method returned or threw, including on the error exceptions
                // above.
                DBConnection.Kill(clsInitLibrary);
            }
        }




        public DataTable GetBenToPoolExport(string tcCertificatesubject, string tcDpcode, int tnDirectexport, int tndatasessionid, string tcFilepath, string tcBseXmlfile, string tcBentopoolXmlfile, DateTime tdExecutiondate,
            string tcOperation, string tcTransfercriteria, int tnEdpmversion, int tnSpeedeexport, int tnPrefixformat, string tcTransferreasoncode, string tcTransferreason, int tnPhysicaltransfer, int tnOfferforbuy, int tnCusaaccount, string tcNseXmlfile, int tnEasiformat)
        {
            try
            {
                bentopooltransfer.bentopoolinst oInst = new bentopooltransfer.bentopoolinst();
                Ldcommon.ldclasslibrary LilRakshak = new Ldcommon.ldclasslibrary();
                DataTable tblBentopoolExport = new DataTable();
                // Only the NSE file name gets the extension appended, so "nse" becomes "nse.xml",
                // while the BSE and pool file names are passed unchanged.
                tcNseXmlfile = tcNseXmlfile + ".xml";
                tblBentopoolExport = oInst.Export(CurrUserObj.FirmNumber, tcCertificatesubject, tcDpcode, tnDirectexport, tndatasessionid, tcFilepath, tcBseXmlfile, tcBentopoolXmlfile,
                    tdExecutiondate.Date, tcOperation, tcTransfercriteria, tnEdpmversion, clsInitLibrary, tnSpeedeexport, LilRakshak, tnPrefixformat, tcTransferreasoncode,
                    tcTransferreason, tnPhysicaltransfer, tnOfferforbuy, tnCusaaccount, tcNseXmlfile, tnEasiformat);
                errorMsg = clsInitLibrary.gcErrormessage;
                if (ErrorHelper.HasError(errorMsg))
                    throw new Exception(errorMsg);
                // A null table or one with zero rows is treated as a failure and raises an
                // exception instead of returning an empty table.
                if (tblBentopoolExport == null || tblBentopoolExport.Rows.Count == 0)
                    throw new Exception("There is no data to be exported");
                return tblBentopoolExport;
            }
            finally
            {
                // Runs even when the empty-result exception is thrown.
                DBConnection.Kill(clsInitLibrary);
            }
        }
        /*End of Delivery Position*/



    }
}
