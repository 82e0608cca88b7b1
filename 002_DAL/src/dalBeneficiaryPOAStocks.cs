/*
 * Fetches beneficiary POA stock report data for one user. The constructor stores the user, creates
 * a shared ldclasslibrary, resolves the database and initializes a connection through
 * DBConnection. getCompanies runs rppl_company as SQL text on that database and returns its first
 * table. getStockAcrossBenefit records option history, then either loads a cached XML file or
 * delegates to stkacross, and in its finally block it kills the shared library's connection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Diagnostics;
using Model;
using Ldcommon;
using Stockacrosscategories;
using static DAL.DBConnection;
using static DAL.DALHelper;

namespace DAL
{
    public class dalBeneficiaryPOAStocks : DalDispose
    {
        /// <summary>
        /// Enterprise Library database resolved from the current user in the constructor;
        /// getCompanies builds and executes its command on it.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database db;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _CurrentUser;
        /// <summary>
        /// Library shared by the constructor's connection setup and the stkacross call; its
        /// gcErrormessage is read after the report and its connection is killed afterwards.
        /// </summary>
        private Ldcommon.ldclasslibrary oAldeRia_dal = null;

        //============================================================
        // Class		: dalBeneficiaryPOAStocks
        // Method		: public dalBeneficiaryPOAStocks
        // Purpose		: Class Constructor 
        // Parameters   : Model.modUser
        // Returns		: 
        //============================================================
        public dalBeneficiaryPOAStocks(modUser vCurrUserObj)
        {
            // The user must be stored before GetDatabase and Initconnection read it, and the
            // library must exist before Initconnection receives it.
            _CurrentUser = vCurrUserObj;
            oAldeRia_dal = new Ldcommon.ldclasslibrary();
            db = DBHelper.GetDatabase(_CurrentUser);
            // The returned status is kept only in a local variable; the constructor does not
            // inspect it.
            string gcResult = DBConnection.Initconnection(_CurrentUser, oAldeRia_dal, "");
        }

        //============================================================
        // Method		: getCompanies
        // Purpose		: to get Company Details for the Logged In User
        // Parameters 	: none
        // Returns 		: DataTable
        //============================================================
        public DataTable getCompanies()
        {
            DataSet ds = new DataSet();

            DbCommand dbCmd = null;
            StringBuilder strInserSql = new StringBuilder();
            string sqlquery = string.Empty;

            // Builds a text call of the form rppl_company 'user', 'year','ALL', doubling each
            // single quote in the user name and year so it stays inside its literal; for example
            // O'Neil becomes 'O''Neil'.
            try
            {
                // Stored Procedure //
                string StageSpName = "rppl_company";
                // Stored Procedure //

                StageSpName = StageSpName + " '" + Convert.ToString(_CurrentUser.UserName).Replace("'", "''") + "', '" + Convert.ToString(_CurrentUser.FinancialYear).Replace("'", "''") + "','ALL'";            
                StringBuilder append = strInserSql.Append(StageSpName);

                dbCmd = db.GetSqlStringCommand(strInserSql.ToString());

                // The tnCursor cursor is attached through DBHelper before ExecuteDataSet runs the
                // command.
                DBHelper.AddCursor(ref dbCmd, "tnCursor");
                ds = db.ExecuteDataSet(dbCmd);
            }
            finally
            {
                // Disposes the command whether or not execution threw; dbCmd is still null if the
                // failure came before GetSqlStringCommand.
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            // Only the first table of the returned set reaches the caller.
            return ds.Tables[0];
        }

        //============================================================
        // Method		: getStockAcrossBenefit
        // Purpose		: get Accross Benefit Stocks
        // Parameters 	: string tcExchangecode
        //              : string tcBendpcode
        //              : string tcBendpid
        //              : DateTime tdStartdate
        //              : DateTime tdEnddate
        //              : DateTime tdPoadate
        //              : DateTime tdMarketdate
        //              : string tcStartcode
        //              : string tcEndcode
        //              : string tcBackend
        //              : int tnAngleselection
        //              : int tnDatasessionid
        //              : string tcDbfalias
        //              : string tcMainstring
        //              : string tcSubstring
        //              : int tnEntireexchange
        //              : int tnEntiredp
        //              : int tnEntiredate
        //              : int tnEntireclients
        //              : int tnLasclients
        //              : int tnLastvaluation
        //              : int tnIlliquidpickup
        //              : DateTime tdIlliquiddate
        //              : string tcPerPoastring
        //              : int tnEntirescrips
        //              : string tcStartscripcode
        //              : string tcEndscripcode
        //              : int tnEntireproduct
        //              : string tcProductcode
        //              : int tnSebimtfclients
        // Returns 		: DataTable
        //============================================================
        public DataTable getStockAcrossBenefit(string tcExchangecode, string tcBendpcode, string tcBendpid, DateTime tdStartdate, DateTime tdEnddate, DateTime tdPoadate, DateTime tdMarketdate, string tcStartcode,
        string tcEndcode, string tcBackend, int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, int tnEntireexchange, int tnEntiredp, int tnEntiredate, int tnEntireclients,
        int tnLasclients, int tnLastvaluation, int tnIlliquidpickup, System.DateTime tdIlliquiddate, string tcPerPoastring, int tnEntirescrips, string tcStartscripcode, string tcEndscripcode, int tnEntireproduct, string tcProductcode, int tnSebimtfclients)
        {
            // Starts empty and is filled either from the XML file or from stkacross.
            DataTable dtResult = new DataTable();
            // The report object and the two new library instances live only for this call; the
            // stored oAldeRia_dal is passed to stkacross alongside them.
            stkacross oStkAcross = new stkacross();
            Ldcommon.ldclasslibrary oAldeRiaLib = new Ldcommon.ldclasslibrary();
            Ldcommon.ldclasslibrary oldmasterlib = new Ldcommon.ldclasslibrary();
            try
            {
                // Logs this run in option history under Beneficiary_poa_stocks with category 1695
                // and option ALL before any data is fetched.
                int rptcategory = 1695;
                string optionName = "ALL";
                dalLDClassLibrary objCommon = new dalLDClassLibrary(_CurrentUser);
                objCommon.OptionHistory("Beneficiary_poa_stocks", optionName, rptcategory, "nbfc_exe", "", "");
                // When DataSizeBasedOnPop.xml exists in the download path, its contents become the
                // result and stkacross is not called.
                if (File.Exists(bllBase.getDownloadPath() + "DataSizeBasedOnPop.xml"))
                {
                    dtResult.ReadXml(bllBase.getDownloadPath() + "DataSizeBasedOnPop.xml");
                }
                else
                {
                    dtResult = oStkAcross.getStockacrosscategories(tcExchangecode, tcBendpcode, tcBendpid, tdStartdate, tdEnddate, tdPoadate, tdMarketdate, tcStartcode, tcEndcode,
                        tcBackend, tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tnEntireexchange, tnEntiredp, tnEntiredate, tnEntireclients, tnLasclients, tnLastvaluation,
                        tnIlliquidpickup, tdIlliquiddate, tcPerPoastring, oAldeRia_dal, oAldeRiaLib, oldmasterlib, tnEntirescrips, tcStartscripcode, tcEndscripcode, tnEntireproduct, tcProductcode, tnSebimtfclients);
                }
                // Errors are detected through the shared library's gcErrormessage; when
                // ErrorHelper.HasError reports one, it is thrown as a plain Exception carrying
                // that text.
                string gcResult = oAldeRia_dal.gcErrormessage;
                if (ErrorHelper.HasError(gcResult))
                    throw new Exception(gcResult);
            }
            finally
            {
                // Runs even after an exception: the shared library's connection is killed, then
                // stkacross is disposed through IDisposable.
                DBConnection.Kill(oAldeRia_dal);
                if (oStkAcross != null)
                {
                    ((IDisposable)oStkAcross).Dispose();
                    oStkAcross = null;
                }
            }
            return dtResult;
        }
    }
}
