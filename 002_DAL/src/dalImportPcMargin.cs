/*
 * Wraps span margin calculation and saving for one user through an ldclasslibrary that the
 * constructor creates and initialises. The class derives from DalDispose. Each method builds an
 * exchangemargin and calls it with that library. A message left in lib.gcErrormessage becomes an
 * exception, and temporary objects are disposed in finally whether the call succeeds or fails.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using spanmargin;

namespace DAL
{
    public class dalImportPcMargin : DalDispose
    {
        private Database _db;
        private string strErrorMessage;
        private Ldcommon.ldclasslibrary lib = null;
        private Model.modUser tUser = null;
        private string strSql = string.Empty;
        private DbCommand cmd = null;

        public dalImportPcMargin(Model.modUser currUser)
        {
            lib = new Ldcommon.ldclasslibrary();
            tUser = currUser;
            _db = DBHelper.GetDatabase(tUser);
            // Both methods use lib after this initialisation, so it must succeed before either is
            // called.
            DBConnection.Initconnection(currUser, lib, "");
        }

        public DataSet Calcspanexchangemargin(string Exchange,
                                              string GroupCode,
                                              int Vallan,
                                              string Operator,
                                              int tnAngleselection,
                                              DateTime tdTransactiondate,
                                              int tnApplyreversemargin)
        {
            exchangemargin _lib = new exchangemargin();
            DataSet tblCalcspanmargin = new DataSet();


            try
            {
                // The fixed arguments 0 and false follow the transaction date, and
                // tnAngleselection comes before Operator.
                tblCalcspanmargin = _lib.Calcspanexchangemargin(lib, Exchange, GroupCode, Vallan, tnAngleselection, Operator, tdTransactiondate, 0, false, tnApplyreversemargin);
                strErrorMessage = lib.gcErrormessage;
                if (ErrorHelper.HasError(strErrorMessage))
                    throw new Exception(strErrorMessage);
                return tblCalcspanmargin;
            }
            catch (Exception ex)
            {
                // Any exception, including the one raised from gcErrormessage, is passed on to the
                // caller.
                throw ex;
            }
            finally
            {
                // The exchangemargin instance is disposed after the return value is produced or
                // after an exception, so the returned DataSet must not depend on it.
                _lib.Dispose();
                _lib = null;
            }
        }

        public bool SaveCalcspammargin(string tcExchange,
                                       string tcBooktypecode,
                                       int tnSettlement,
                                       string tcopretation,
                                       DateTime tdTransactiondate,
                                       string tcClientspanxmlfile,
                                       string tcClientscripspanxmlfile,
                                       double tnExtramargin,
                                       int tnApplyreversemargin,
                                       int tnScripvarmargin,
                                       int tnBenmargincredit,
                                       int tnIncludemtmmargin,
                                       out DataTable tblCollateralused,
                                       out DataTable tblSpantobelevied,
                                       int tnOnlystorespan)
        {
            bool tlresult = false;
            // tnversion fills the slot right after the scrip span XML file and is always 0 here.
            int tnversion = 0;
            Ldcommon.ldclasslibrary _OclLib = new Ldcommon.ldclasslibrary();
            Ldcommon.ldclasslibrary _CmmLib = new Ldcommon.ldclasslibrary();
            // The out tables must be definitely assigned before they can be passed by ref below.
            // Null is the starting value the callee may replace.
            tblCollateralused = null;
            tblSpantobelevied = null;

            exchangemargin _OclLib1 = new exchangemargin();
            try
            {
                // The two helper libraries are passed in the order _CmmLib, then _OclLib.
                tlresult = _OclLib1.SaveCalcspanexchangemargin(lib, tcExchange, tcBooktypecode, tnSettlement, tcopretation, tdTransactiondate, tcClientspanxmlfile, tcClientscripspanxmlfile, tnversion, tnExtramargin, tnApplyreversemargin, tnScripvarmargin, tnBenmargincredit, ref tblCollateralused, ref tblSpantobelevied, _CmmLib, _OclLib, tnIncludemtmmargin, tnOnlystorespan);
                strErrorMessage = lib.gcErrormessage;
                if (ErrorHelper.HasError(strErrorMessage))
                    throw (new Exception(strErrorMessage));
                return tlresult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Both helper libraries are disposed on success and on failure, so nothing
                // returned may rely on them after this method ends.
                _OclLib.Dispose();
                _OclLib = null;
                _CmmLib.Dispose();
                _CmmLib = null;
            }
        }
    }
}
