/*
 * Reads journal (JV) rows for maker-checker clearance through the cashjournal component, and
 * records a clearance decision through the ldmakercheckerinsert stored procedure for the user's
 * firm and year. Both methods share the ldclasslibrary object built in the constructor. Each calls
 * DBConnection.Initconnection on it first and DBConnection.Kill in finally, so every call does its
 * own setup and teardown. Read errors surface as exceptions, while insert errors come back as the
 * returned text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;
using System.Data.Common;
namespace DAL
{
    public class dalMakerCheckerClearance
    {
        /// <summary>
        /// InsertMakerChecker replaces this from DBConnection.GetDatabase on every call, so the
        /// constructor's value is overwritten at the first insert.
        /// </summary>
        private Database moDatabase;
        private modUser goUser;
        ldclasslibrary clsldLibrary = null;
        string gcErrormessage = string.Empty;
        directpayout.directpayout obj = new directpayout.directpayout();
        public dalMakerCheckerClearance(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
            clsldLibrary = new ldclasslibrary();
            string ret = DBConnection.Initconnection(CurrUserObj, clsldLibrary, "");
        }
        public modUser CurrUserObj { get { return goUser; } set { goUser = value; } }


        public DataSet getJVCheckerMakerData(modMakerCheckerClearanceparam param)
        {
            string ret = DBConnection.Initconnection(CurrUserObj, clsldLibrary, "");
            try
            {
            cashandjournal.cashjournal clsopt = new cashandjournal.cashjournal();
            DataSet dsjvData = new DataSet();
            // The literals 1 and 0 and a blank string packed to UserConstants.packStringLength
            // fill fixed arguments. The filters come from param, and clsldLibrary is passed so
            // that any error can be read back from its gcErrormessage.
            dsjvData = clsopt.getJournalcheckermaker(param.tdStartdate, param.tdEnddate, 1, 0, PublicFunctions.gfnGetMyFixLengthString(UserConstants.packStringLength, ""),
           "", "", "", param.tnParticularexchange, param.tcExchangecode, param.tnEntirebranch, param.tcBranchcode, param.tnProductcode,
           Convert.ToString(param.tcProductfilter), clsldLibrary, param.tnOnlySpecialjv, param.tnVoucherfilter, param.tcStartjvnumber, param.tcEndjvnumber, param.tcFiltercriteria);
            gcErrormessage = clsldLibrary.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);

            return dsjvData;
            }
            finally
            {
                DBConnection.Kill(clsldLibrary);
            }
        }
        public string InsertMakerChecker(int indeleteanswer,string icjvdetail)
        {
            string ret = DBConnection.Initconnection(CurrUserObj, clsldLibrary, "");
            DbCommand oDbCommand = null;
            string sSQLSP = null;

            try
            {
                moDatabase = DBConnection.GetDatabase(CurrUserObj);
                oDbCommand = moDatabase.GetStoredProcCommand("ldmakercheckerinsert");
                moDatabase.AddInParameter(oDbCommand, "pcfirmid", DbType.String, CurrUserObj.FirmNumber.Trim());
                // Remove(4) keeps only the first four characters of FinancialYear. A value shorter
                // than four characters makes Remove throw, and the catch below returns that
                // message.
                moDatabase.AddInParameter(oDbCommand, "pcyear", DbType.String, CurrUserObj.FinancialYear.Remove(4));
                moDatabase.AddInParameter(oDbCommand, "pndeleteanswer", DbType.String, indeleteanswer);
                moDatabase.AddInParameter(oDbCommand, "pcjvdetail", DbType.String, icjvdetail);
               
                // The affected-row count is not checked, so any execution that does not throw is
                // reported as a success.
                int a = moDatabase.ExecuteNonQuery(oDbCommand);
                sSQLSP = "Successfully Inserted!";
                return sSQLSP;
            }
            catch (Exception ex)
            {
                // The error is not rethrown. Callers get the exception message in place of the
                // success text and must tell the two apart by content.
                return ex.Message.ToString();

            }
            finally
            {
                // DBConnection.Kill runs and the command is disposed on both the success and the
                // failure path.
                DBConnection.Kill(clsldLibrary);
                if (oDbCommand != null)
                {
                    oDbCommand.Dispose();
                }
            }
        }
    }
}
