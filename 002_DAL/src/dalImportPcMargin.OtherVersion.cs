/*
 * Wraps the span margin library's calculate and save calls for one user. Both calls go through a
 * single ldclasslibrary that the constructor creates and initialises. Each method calls
 * exchangemargin, reads that library's gcErrormessage, and throws it as an exception when HasError
 * flags it, so the caller gets either a result or an exception.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;

namespace DAL
{
    public class dalImportPcMargin
    {
        private Database lDatabase;
        private string lcErrormsg = null;
        private Ldcommon.ldclasslibrary lcLibrary = null;
        private modUser lduserObj = null;
        string lcResult = string.Empty;
        DbCommand ldCmd = null;

        /// <summary>
        /// The connection on lcLibrary is initialised here, and both methods rely on it.
        /// </summary>
        public dalImportPcMargin(modUser currUser)
        {
            lcLibrary = new Ldcommon.ldclasslibrary();
            lduserObj = currUser;
            lDatabase = DBHelper.GetDatabase(lduserObj);           
            DBConnection.Initconnection(currUser, lcLibrary, "");
        }
        public DataSet Calcspanexchangemargin(string Exchange, string GroupCode, int Vallan, string Operator, int tnAngleselection,DateTime tdTransactiondate,int tnApplyreversemargin)
        {
            spanmargin.exchangemargin excmargin = new spanmargin.exchangemargin();
            DataSet dsResult = new DataSet();
            // The fixed arguments 0 and false are passed, and tnAngleselection comes before
            // Operator in the callee's order.
            dsResult = excmargin.Calcspanexchangemargin(lcLibrary, Exchange, GroupCode, Vallan, tnAngleselection, Operator, tdTransactiondate, 0, false, tnApplyreversemargin);
            lcErrormsg = lcLibrary.gcErrormessage;
            if (ErrorHelper.HasError(lcErrormsg))
                throw new Exception(lcErrormsg);
            return dsResult;
        }
        public bool SaveCalcspammargin(string tcExchange, string tcBooktypecode, int tnSettlement, string tcopretation, DateTime tdTransactiondate, string tcClientspanxmlfile,
            string tcClientscripspanxmlfile, double tnExtramargin, int tnApplyreversemargin, int tnScripvarmargin, int tnBenmargincredit, int tnIncludemtmmargin, out DataTable tblCollateralused, out DataTable tblSpantobelevied, int tnOnlystorespan)
        {
            bool  lReturnvalue = false;
            // The added VaR margin argument is always 0 from this method.
            int tnAddvarmargin = 0;
            Ldcommon.ldclasslibrary Ldmasterlib= new Ldcommon.ldclasslibrary();
            Ldcommon.ldclasslibrary Alderialib = new Ldcommon.ldclasslibrary();
            tblCollateralused = null;
            tblSpantobelevied = null;
            spanmargin.exchangemargin excmargin = new spanmargin.exchangemargin();
           
            // The callee assigns both out tables. The two fresh libraries are passed in the order
            // Alderialib, then Ldmasterlib.
            lReturnvalue = excmargin.SaveCalcspanexchangemargin(lcLibrary, tcExchange, tcBooktypecode, tnSettlement, tcopretation, tdTransactiondate, tcClientspanxmlfile,tcClientscripspanxmlfile,
                tnAddvarmargin, tnExtramargin, tnApplyreversemargin, tnScripvarmargin, tnBenmargincredit, out tblCollateralused, out tblSpantobelevied, Alderialib, Ldmasterlib, tnIncludemtmmargin, tnOnlystorespan);
            lcErrormsg = lcLibrary.gcErrormessage;
            if (ErrorHelper.HasError(lcErrormsg))
                throw new Exception(lcErrormsg);
            return lReturnvalue;
        }
       
    }
}
