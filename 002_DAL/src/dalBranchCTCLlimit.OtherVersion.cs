/*
 * Reads the branch limit list through the Ldcommon library's connection, which the constructor
 * opens and getBranchlimit closes in its finally. Writes limits by calling stored procedures on a
 * Database fetched from DBHelper on each call. Insert and delete send every limit field, while
 * modify sends only firm, financial year, branch and product. The write method writes two history
 * entries before the procedure runs and reports failure by returning the exception's message
 * rather than throwing, or "SUCCESS" otherwise.
 */
using System;
using System.Data;
using System.Data.Common;
using Model;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// Maintains branch ELTALIO debit and credit limits through stored procedures and logs each action
    /// under option code 1846.
    /// </summary>
    public class dalBranchCTCLlimit
    {
        /// <summary>
        /// Assigned afresh on each ExProcBenchCTCLimt call from the current user.
        /// </summary>
        Database lodb;
        /// <summary>
        /// Holds the library's error text after each getBranchlimit call.
        /// </summary>
        string lcResult;
        modUser _currUserObj;

        # region Basic
        /// <summary>
        /// Carries the connection opened in the constructor; getBranchlimit passes it to the reader
        /// and reads its error message afterwards.
        /// </summary>
        Ldcommon.ldclasslibrary llib = null;
        public dalBranchCTCLlimit(modUser vCurrUserObj)
        {
            llib = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            // The return value of Initconnection is not kept, so a failed connection shows up only
            // through the later read.
            DBConnection.Initconnection(CurrUserObj, llib, "");
        }

        modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }
        #endregion

        public DataTable getBranchlimit(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            try
            {
                DataTable retuTable = new DataTable();
                ldclasslibrary lclsLibrary = new ldclasslibrary();
                // The new library object runs the query while llib provides the connection and
                // receives the error text, which is why the error is read from llib and not from
                // lclsLibrary.
                retuTable = lclsLibrary.getBranchlimit(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, llib);
                lcResult = llib.gcErrormessage;
                if (ErrorHelper.HasError(lcResult))
                {
                    throw new Exception(lcResult);
                }

                #region Log History
                // The history entry is written only after a successful read; an error is thrown
                // first, and Kill in the finally still runs.
                string tcOptionfunctionality = "DISPLAY DATA";
                Int16 optioncode = 1846;
                dalLDClassLibrary loDallib = new dalLDClassLibrary(CurrUserObj);
                loDallib.OptionHistory(commonConstants.CONST_LDADMIN, tcOptionfunctionality, optioncode, "V", string.Empty, string.Empty, 0, true);
                #endregion

                return retuTable;
            }
            finally
            {
                DBConnection.Kill(llib);
            }

        }


        public string ExProcBenchCTCLimt(BranchCTCLimitParam vGetProcBranchCTCLimitParam, string UserAction)
        {
            string retMessage = null;
            lodb = DBHelper.GetDatabase(CurrUserObj);
            DbCommand lccbCmd = null;
            try
            {
                #region Log History
                // Branch "B01", product 5 and action "A" give "Branch Code = B01Product = 5 Adding
                // Branch ELTALIO Limit". Any action other than "A", including "D", is logged as
                // Modifying.
                string eltalio = "Branch Code = " + vGetProcBranchCTCLimitParam.icbranchcode + "Product = " +
                                vGetProcBranchCTCLimitParam.inproductcode.ToString().Trim() +
                                (UserAction == "A" ? " Adding Branch ELTALIO Limit" : " Modifying Branch ELTALIO Limit");
                string tcOptionfunctionality = eltalio;
                Int16 optioncode = 1846;
                dalLDClassLibrary loDallib = new dalLDClassLibrary(CurrUserObj);
                loDallib.OptionHistory(commonConstants.CONST_LDADMIN, tcOptionfunctionality, optioncode, "S", string.Empty, string.Empty, 0, true);
                #endregion

                // "D" and "A" send the same eight parameters and differ only in the procedure
                // called.
                if (UserAction == "D" || UserAction == "A")
                {
                    if (UserAction == "D")
                        lccbCmd = lodb.GetStoredProcCommand("Adm_sh_BrELTALIODel");
                    else if (UserAction == "A")
                        lccbCmd = lodb.GetStoredProcCommand("Adm_sh_BrELTALIO_Insert");
                    lodb.AddInParameter(lccbCmd, "@cfirmnumber", DbType.String, vGetProcBranchCTCLimitParam.icfirmnumber);
                    lodb.AddInParameter(lccbCmd, "@cfinancialyear", DbType.String, vGetProcBranchCTCLimitParam.icfinancialyear);
                    lodb.AddInParameter(lccbCmd, "@cbranchcode", DbType.String, vGetProcBranchCTCLimitParam.icbranchcode);
                    // The product code goes as Int32, the upto limits as Int64 and the net
                    // available margins as Decimal.
                    lodb.AddInParameter(lccbCmd, "@nproductcode", DbType.Int32, vGetProcBranchCTCLimitParam.inproductcode);
                    lodb.AddInParameter(lccbCmd, "@ndebitupto", DbType.Int64, vGetProcBranchCTCLimitParam.indebitupto);
                    lodb.AddInParameter(lccbCmd, "@nrnetavailablemargin", DbType.Decimal, vGetProcBranchCTCLimitParam.indrnetavailablemargin);
                    lodb.AddInParameter(lccbCmd, "@ncreditupto", DbType.Int64, vGetProcBranchCTCLimitParam.increditupto);
                    lodb.AddInParameter(lccbCmd, "@ncrnetavailablemargin", DbType.Decimal, vGetProcBranchCTCLimitParam.incrnetavailablemargin);
                }
                else if (UserAction == "M")
                {
                    // Modify passes only the four key fields, leaving the limit and margin fields
                    // of the parameter object unused.
                    lccbCmd = lodb.GetStoredProcCommand("Adm_sh_BrELTALIO_Upda");
                    lodb.AddInParameter(lccbCmd, "@cfirmnumber", DbType.String, vGetProcBranchCTCLimitParam.icfirmnumber);
                    lodb.AddInParameter(lccbCmd, "@cfinancialyear", DbType.String, vGetProcBranchCTCLimitParam.icfinancialyear);
                    lodb.AddInParameter(lccbCmd, "@cbranchcode", DbType.String, vGetProcBranchCTCLimitParam.icbranchcode);
                    lodb.AddInParameter(lccbCmd, "@nproductcode", DbType.Int32, vGetProcBranchCTCLimitParam.inproductcode);
                }
                #region Log History
                dalLDClassLibrary loDAl = new dalLDClassLibrary(CurrUserObj);
                // The type code is the first letter of UserAction; an empty UserAction makes
                // Substring throw, and the catch below returns that message.
                loDAl.OptionHistory(commonConstants.CONST_LDADMIN, "DISPLAY DATA", 1846, UserAction.Substring(0, 1), string.Empty, string.Empty, 0, true);
                #endregion
                int rowsAffected = lodb.ExecuteNonQuery(lccbCmd);
                retMessage = "SUCCESS";
            }
            catch (Exception ex)
            {
                // The raw exception message is returned without going through ErrorHelper, so the
                // caller must compare the result with "SUCCESS".
                retMessage = ex.Message;
            }
            finally
            {
                if (lccbCmd != null) lccbCmd.Dispose();
            }
            return retMessage;
        }

    }
}
