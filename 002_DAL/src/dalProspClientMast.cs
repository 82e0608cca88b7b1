/*
 * Builds the list query for prospective client records and runs the stored procedures that insert,
 * update or delete one such record. The constructor stores the user object, gets a Database from
 * DBHelper and initialises a connection, so it must run before either method. PrpClientQuiry only
 * returns SQL text for a caller to execute. ExProcProsClientMast picks a procedure from a
 * one-letter action code and reports failure as a returned message rather than an exception. Both
 * methods write an option-history entry under "Masters" with reference 1906 before their main
 * work.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
namespace DAL
{
    /// <summary>
    /// Keeps one user object for the life of the instance, and both methods read firm and
    /// connection details from it.
    /// </summary>
    public class dalProspClientMast : DalDispose
    {
        #region Constructors (1)

        /// <summary>
        /// CurrUserObj Constructor
        /// </summary>
        /// <param name="vCurrUserObj"></param>
        public dalProspClientMast(modUser vCurrUserObj)
        {

            // The user must be assigned first, because GetDatabase and Initconnection both read it
            // through CurrUserObj.
            CurrUserObj = vCurrUserObj;
            objLdclass = new Ldcommon.ldclasslibrary();
            MyDatabase = DBHelper.GetDatabase(CurrUserObj);
            string ConInit = DBConnection.Initconnection(CurrUserObj, objLdclass, "");

        }
        #endregion Constructors
        #region Fields (2)
        /// <summary>
        /// Set here and set again at the start of each ExProcProsClientMast call.
        /// </summary>
        private Database MyDatabase;
        private modUser _CurrUserObj;
        private string _MyQry;
        /// <summary>
        /// In the shown code it is only passed to DBConnection.Initconnection in the constructor.
        /// </summary>
        Ldcommon.ldclasslibrary objLdclass = null;
        #endregion Fields
        #region Properties (2)
        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
       #endregion Properties
        #region Methods (3)
        // Public Methods (3)
        public string PrpClientQuiry()
        {
            #region GUI Query
            // The column list matches the parameters sent to the insert and update procedures,
            // except for firm and financial year.
            string strQryProsClientMast = "";            
                strQryProsClientMast = "SELECT ICPROSPCLIENTCODE ,  ICPROSPCLIENTNAME ,  ICPROSPCLIENTADDRESS1 ,  ICPROSPCLIENTADDRESS2 ,  ICPROSPCLIENTADDRESS3 ,  ICPROSPCLIENTEMAILID ,  ";
                strQryProsClientMast += "ICPROSPCLIENTCITY ,  INPROSPCLIENTPINCODE ,  ICPROSPCLIENTCOUNTRY ,  ICPROSPCLIENTSTATE , ICTELEPHONE1, ICMOBILENO ";
            // The firm number is joined straight into the SQL text. The financial year comes from
            // a subquery on the ldparameters row whose field is 'FINYEAR', so only the current
            // year's rows are listed.
            strQryProsClientMast = strQryProsClientMast + "FROM OCX.LDPROSPCLIENTMAST where nfirmno=" + CurrUserObj.FirmNumber + " AND cFinancialyear = (select cvalue from ldplatform.ldparameters where cparameterfield = 'FINYEAR')";
            // The history entry is written when the query text is built, even though this method
            // never runs the query.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("Masters", "Prospective Client Master List", 1906, "0", "", "", 0, true, 1);
            #endregion
            // The caller runs the returned SQL; this method touches no rows.
            return strQryProsClientMast;
        }
            public string ExProcProsClientMast(ProspClientMastParam vGetProcPrClientParam, string UserAction)
        {
            string strMessage = null;
            // Gets the database again from the stored user, so each call works against whatever
            // DBHelper returns at that moment.
            MyDatabase = DBHelper.GetDatabase(CurrUserObj);
            DbCommand cmdProsClientMast = null;
            try
            {
                // There is no separator between the parts. For example, code "P001" with action
                // "E" gives "Customer code :P001Option :E".
                string strnote = "Customer code :" + vGetProcPrClientParam.icprospclientcode + "Option :" + UserAction;
                string txndate = "Masters";
                int txnrefnumber = 1906;
                // Written before the procedure runs, so an entry is logged even if the execute
                // later fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(txndate, strnote, txnrefnumber, "0", "", "", 0, true, 1);

                // The compare is exact and case-sensitive: only "E", "I" and "D" choose a
                // procedure, and any other value leaves cmdProsClientMast null when it reaches the
                // execute call.
                if (UserAction == "E")
                {
                    cmdProsClientMast = MyDatabase.GetStoredProcCommand("SP_LD_UPDATE_PROSPCLIENTMAST");
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICFIRMNUMBER", DbType.String, vGetProcPrClientParam.icfirmnumber);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICFINANCIALYEAR", DbType.String, vGetProcPrClientParam.icfinancialyear);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICPROSPCLIENTCODE", DbType.String, vGetProcPrClientParam.icprospclientcode);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICPROSPCLIENTNAME", DbType.String, vGetProcPrClientParam.icprospclientname);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICPROSPCLIENTADDRESS1", DbType.String, vGetProcPrClientParam.icprospclientaddress1);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICPROSPCLIENTADDRESS2", DbType.String, vGetProcPrClientParam.icprospclientaddress2);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICPROSPCLIENTADDRESS3", DbType.String, vGetProcPrClientParam.icprospclientaddress3);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICPROSPCLIENTEMAILID", DbType.String, vGetProcPrClientParam.icprospclientemailid);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICPROSPCLIENTCITY", DbType.String, vGetProcPrClientParam.icprospclientcity);
                    // The pincode is the only parameter sent as DbType.Int64; all other fields go
                    // as strings.
                    MyDatabase.AddInParameter(cmdProsClientMast, "INPROSPCLIENTPINCODE", DbType.Int64, vGetProcPrClientParam.inprospclientpincode);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICPROSPCLIENTCOUNTRY", DbType.String, vGetProcPrClientParam.icprospclientcountry);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICPROSPCLIENTSTATE", DbType.String, vGetProcPrClientParam.icprospclientstate);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICTELEPHONE1", DbType.String, vGetProcPrClientParam.ictelephone1);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICMOBILENO", DbType.String, vGetProcPrClientParam.icmobileno);
                }
                else if (UserAction == "I")
                {
                    // Insert sends the same fourteen parameters as update but calls a different
                    // procedure.
                    cmdProsClientMast = MyDatabase.GetStoredProcCommand("SP_LD_PROCESS_PROSPCLIENTMAST");
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICFIRMNUMBER", DbType.String, vGetProcPrClientParam.icfirmnumber);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICFINANCIALYEAR", DbType.String, vGetProcPrClientParam.icfinancialyear);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICPROSPCLIENTCODE", DbType.String, vGetProcPrClientParam.icprospclientcode);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICPROSPCLIENTNAME", DbType.String, vGetProcPrClientParam.icprospclientname);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICPROSPCLIENTADDRESS1", DbType.String, vGetProcPrClientParam.icprospclientaddress1);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICPROSPCLIENTADDRESS2", DbType.String, vGetProcPrClientParam.icprospclientaddress2);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICPROSPCLIENTADDRESS3", DbType.String, vGetProcPrClientParam.icprospclientaddress3);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICPROSPCLIENTEMAILID", DbType.String, vGetProcPrClientParam.icprospclientemailid);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICPROSPCLIENTCITY", DbType.String, vGetProcPrClientParam.icprospclientcity);
                    MyDatabase.AddInParameter(cmdProsClientMast, "INPROSPCLIENTPINCODE", DbType.Int64, vGetProcPrClientParam.inprospclientpincode);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICPROSPCLIENTCOUNTRY", DbType.String, vGetProcPrClientParam.icprospclientcountry);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICPROSPCLIENTSTATE", DbType.String, vGetProcPrClientParam.icprospclientstate);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICTELEPHONE1", DbType.String, vGetProcPrClientParam.ictelephone1);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICMOBILENO", DbType.String, vGetProcPrClientParam.icmobileno);
                }
                else if (UserAction == "D")
                {
                    // Delete sends only firm, financial year and client code, which together
                    // select the row to remove.
                    cmdProsClientMast = MyDatabase.GetStoredProcCommand("SP_LD_DELETE_PROSPCLIENTMAST");
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICFIRMNUMBER", DbType.String, vGetProcPrClientParam.icfirmnumber);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICFINANCIALYEAR", DbType.String, vGetProcPrClientParam.icfinancialyear);
                    MyDatabase.AddInParameter(cmdProsClientMast, "ICPROSPCLIENTCODE", DbType.String, vGetProcPrClientParam.icprospclientcode);
                }

                // The affected-row count in ViStatus is not used for the returned message.
                int ViStatus = MyDatabase.ExecuteNonQuery(cmdProsClientMast);
                // Any run that reaches this line returns this fixed text whatever the procedure
                // did; only an exception replaces it.
                strMessage = "Customer Code is Invalid";
            }
            catch (Exception ex)
            {
                // Errors are not rethrown; the caller receives only the exception's message text.
                strMessage = ex.Message;
            }
            finally
            {
                // The null check covers an exception thrown before a command was created and an
                // action code that matched no branch. The command is disposed on both success and
                // failure.
                if (cmdProsClientMast != null)
                    cmdProsClientMast.Dispose();
            }

            // The result is either the fixed text set after execution or an exception message; it
            // is null only if neither assignment ran.
            return strMessage;
        }
        #endregion Methods
    }
}
