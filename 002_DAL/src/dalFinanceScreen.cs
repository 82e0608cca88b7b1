using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data.Common;

namespace DAL
{
    /// <summary>
    /// Data access for the financial statement screens.
    /// </summary>
    public partial class dalFinanceScreen
    {
        #region [Private Property Declaration - Start]
        Microsoft.Practices.EnterpriseLibrary.Data.Database db;

        Model.modUser _CurrentUser1;

        Ldcommon.ldclasslibrary gpobject = null;
        #endregion [Private Property Declaration - Close]

       
        #region [Public Property Declaration - Start]

        /// <summary>
        /// Prop _CurrentUser.
        /// </summary>
        /// <value>Value.</value>
        private Model.modUser _CurrentUser
        {
            get { return _CurrentUser1; }
            set { _CurrentUser1 = value; }
        }
        #endregion [Public Property Declaration - Close]


        #region [ Constructor - Start]
        /// <summary>
        /// Initializes a new instance of the <see cref="dalFinanceScreen"/> class.
        /// </summary>
        /// <param name="currUser">The curr user.</param>
        public dalFinanceScreen(Model.modUser currUser)
        {
            _CurrentUser = currUser;
            db = DBHelper.GetDatabase(_CurrentUser);
            gpobject = new Ldcommon.ldclasslibrary();

            DBConnection.Initconnection(_CurrentUser, gpobject, "");

        }
        #endregion [ Constructor - Close]

        public string getFinStatmntDatFiles(Model.FinanceFilterCriteria objFinanceFilterCriteria, Model.FinancialGridFilter objFinanceGridCriteria, string ReportLocation, int tnPrintacctwithouttran, string DigitalFileName = "")
        {
            financialstatement.financestmt lcfiz = new financialstatement.financestmt();
            AldeRia.ldclasslibrary digilibrary = new AldeRia.ldclasslibrary();
            string cdatfileString = string.Empty;
            int lnisnonzerocl = 0;
            string error;
            int lnsortorder = 0;
            System.Data.DataTable dt = new System.Data.DataTable();

            DateTime dtSrtdt, dtTrndt;
           
            string filepath;
            dtSrtdt = DateTime.ParseExact((objFinanceFilterCriteria.StartDate).ToString("dd/MM/yyyy"), "dd/MM/yyyy", new System.Globalization.CultureInfo("en-GB"));
            dtTrndt = DateTime.ParseExact((objFinanceFilterCriteria.EndDate).ToString("dd/MM/yyyy"), "dd/MM/yyyy", new System.Globalization.CultureInfo("en-GB"));

            dt = lcfiz.Financedigitalclifilter(gpobject, "", objFinanceFilterCriteria.SortingBy == "S" ? 1 : 2, dtSrtdt, dtTrndt, objFinanceFilterCriteria.OnlyClient, 1, "", "", ReportLocation, digilibrary, objFinanceFilterCriteria.tnParticularExchange, objFinanceFilterCriteria.ExchangeName, objFinanceFilterCriteria.IncludeMargin, tnPrintacctwithouttran, objFinanceFilterCriteria.tnIgnoreinactiveclient);

            error = gpobject.gcErrormessage;
            if (ErrorHelper.HasError(error))
                throw new Exception(error);


            filepath = bllBase.getDownloadPath() + @"Files\" + Guid.NewGuid().ToString() + ".dat";

            if(!string.IsNullOrWhiteSpace(DigitalFileName))
              filepath = bllBase.getDownloadPath()+@"Files\" + DigitalFileName + ".dat";

            if (!string.IsNullOrWhiteSpace(ReportLocation))
            {
                if(!Directory.Exists(ReportLocation))
                {
                    DirectoryInfo di = Directory.CreateDirectory(ReportLocation);
                }

                if (_CurrentUser.FirmNumber == "0000000000000042")
                {
                    filepath = ReportLocation + "//" + dtSrtdt.ToString("yyyyMMdd") + dtTrndt.ToString("yyyyMMdd") + ".dat";
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(DigitalFileName))
                        filepath = ReportLocation + "//" + DigitalFileName + ".dat";
                    else
                        filepath = ReportLocation + "//" + Guid.NewGuid().ToString() + ".dat";
                }

            }

            new dalContracts(_CurrentUser).DigitalDatFile(dt, filepath, "", "");

            return filepath;
        }
        /// <summary>
        /// Gets the clientlisttable.
        /// </summary>
        /// <param name="tnAngleselection">The tn angleselection.</param>
        /// <param name="tnDatasessionid">The tn datasessionid.</param>
        /// <param name="tcDbfalias">The TC dbfalias.</param>
        /// <param name="OrderCriteria">The order criteria.</param>
        /// <param name="tcMainstring">The TC mainstring.</param>
        /// <param name="tcSubstring">The TC substring.</param>
        /// <param name="tcBackend">The TC backend.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, String tcDbfalias, String OrderCriteria, String tcMainstring, String tcSubstring, String tcBackend)
        {
            financialstatement.financestmt Fobject = new financialstatement.financestmt();
            DataTable dt = Fobject.getClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, OrderCriteria, tcMainstring, tcSubstring, tcBackend, gpobject);
            string strerr = gpobject.gcErrormessage;

            if (ErrorHelper.HasError(strerr))
                throw new Exception(strerr);
            return dt;
        }
        /// <summary>
        /// Gets the financialstatement.
        /// </summary>
        /// <param name="tdStartdate">The td startdate.</param>
        /// <param name="tdEnddate">The td enddate.</param>
        /// <param name="tnIgnorefirmnumber">The tn ignorefirmnumber.</param>
        /// <param name="tnAngleselection">The tn angleselection.</param>
        /// <param name="tnDatasessionid">The tn datasessionid.</param>
        /// <param name="tcBackend">The TC backend.</param>
        /// <param name="tcDbfalias">The TC dbfalias.</param>
        /// <param name="tcMainstring">The TC mainstring.</param>
        /// <param name="tcSubstring">The TC substring.</param>
        /// <param name="tnIgnorestartdate">The tn ignorestartdate.</param>
        /// <param name="tnIgnoreExchange">The tn ignore exchange.</param>
        /// <param name="tnParticularexchange">The tn particularexchange.</param>
        /// <param name="tcExchangecode">The TC exchangecode.</param>
        /// <param name="tnParticularbranch">The tn particularbranch.</param>
        /// <param name="tcBranchcode">The TC branchcode.</param>
        public DataSet GetFinancialstatement(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
                                        int tnAngleselection, int tnDatasessionid, String tcBackend, String tcDbfalias,
                                        String tcMainstring, String tcSubstring, int tnIgnorestartdate, int tnIgnoreExchange,
                                         int tnParticularexchange, String tcExchangecode, int tnParticularbranch,
                                         String tcBranchcode, string tcFirmFilter, int tnEconfirmFlag, int tnPrintacctwithouttran, string tcPreFinYear="",int tnShowLedgerDetails=0)
        {



            try
            {
                DataSet ds = new DataSet();
                string strerr = string.Empty;
                string lcoldfinyear = _CurrentUser.FinancialYear;
                if (!string.IsNullOrWhiteSpace(tcPreFinYear) && tcPreFinYear != _CurrentUser.FinancialYear)
                {
                    string ldstring = _CurrentUser.DataString;
                    _CurrentUser.FinancialYear = tcPreFinYear;
                    DBConnection.Initconnection(_CurrentUser, gpobject, "");
                }

                if (tnAngleselection == 13)
                {
                    tcMainstring = tcMainstring.Replace("AND S.ExchangeCode != 'CC'", "AND S.StkCategoryCode = '00-000-0012'");
                    tcSubstring = "";
                }
                
                financialstatement.financestmt FObject = new financialstatement.financestmt();
                ds = FObject.getFinancialstatement(tdStartdate, tdEnddate, tnIgnorefirmnumber,
                                          tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias,
                                          tcMainstring, tcSubstring, tnIgnorestartdate, tnIgnoreExchange,
                                           tnParticularexchange, tcExchangecode, tnParticularbranch,
                                           tcBranchcode, tcFirmFilter, gpobject, tnEconfirmFlag, tnPrintacctwithouttran,tnShowLedgerDetails);


                gpobject.gcFinancialyear = lcoldfinyear;
                _CurrentUser.FinancialYear = lcoldfinyear;
                strerr = gpobject.gcErrormessage;

                if (ErrorHelper.HasError(strerr))
                    throw new Exception(strerr);

                return ds;
            }
            finally
            {
                DBConnection.Kill(gpobject);
            }
        }

        /// <summary>
        /// Gets the accounts.
        /// </summary>
        /// <param name="strFilterCriteria">The str filter criteria.</param>
        /// <returns></returns>
        public DataTable getAccounts(string strFilterCriteria)
        {
            DataTable dt = null;
            
            try
            {

                financialstatement.financestmt objFinance = new financialstatement.financestmt();
                dt = objFinance.getClientlisttable(50, 0, "wclient", "upper(m.cl_name)", strFilterCriteria, "", "", gpobject);

                if (ErrorHelper.HasError(gpobject.gcErrormessage))
                    throw new Exception(gpobject.gcErrormessage);

                return dt;
            }
            finally
            {
                DBConnection.Kill(gpobject);
            }

        }

        public DataSet getAccountsAccCriteria(string strQuery)
        {
            DataSet ds = new DataSet();
            DbCommand cmdMgramt = null;
            try
            {
                cmdMgramt = db.GetSqlStringCommand(strQuery);
                DBHelper.AddCursor(ref cmdMgramt, "CURSOR");
                ds = db.ExecuteDataSet(cmdMgramt);
            }
            finally
            {
                if (cmdMgramt != null)
                    cmdMgramt.Dispose();
            }

            return ds;
        }
        /// <summary>
        /// Gets the client sub information.
        /// </summary>
        /// <param name="tnAngleselection">The tn angleselection.</param>
        /// <param name="tnDatasessionid">The tn datasessionid.</param>
        /// <param name="tcDbfalias">The TC dbfalias.</param>
        /// <param name="tcMainstring">The TC mainstring.</param>
        /// <param name="tcSubstring">The TC substring.</param>
        /// <param name="tcBackend">The TC backend.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public DataTable getClientSubInfo(int tnAngleselection, int tnDatasessionid, String tcDbfalias, String tcMainstring, String tcSubstring, String tcBackend)
        {
            try
            {


                DataTable dt = new DataTable();

                financialstatement.financestmt Fobject = new financialstatement.financestmt();
                dt = Fobject.getClientsubInformation(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, gpobject);
                string strerr = gpobject.gcErrormessage;

                if (ErrorHelper.HasError(strerr))
                    throw new Exception(strerr);
                return dt;
            }
            finally
            {
                DBConnection.Kill(gpobject);
            }
        }


        public DataSet getFirmNumbers(string ClientCode)
        {
            DataSet ds = new DataSet();
            DbCommand cmdMgramt = null;
            StringBuilder sb = new StringBuilder();

            try
            {
                sb = sb.Append(string.Format(@"SELECT FIRM_NUMBER, UC_NAME  FROM SBA.UCMASTER WHERE UC_CODE = '{0}' GROUP BY FIRM_NUMBER, UC_NAME", (ClientCode ?? string.Empty).Replace("'", "''")));
                cmdMgramt = db.GetSqlStringCommand(Convert.ToString(sb));
                DBHelper.AddCursor(ref cmdMgramt, "CURSOR");
                ds = db.ExecuteDataSet(cmdMgramt);
            }
            finally
            {
                if (cmdMgramt != null) cmdMgramt.Dispose();
            }

            return ds;
        }

        public DataSet getFinalSumAccCriteria(string strQuery)
        {
            DataSet ds = new DataSet();
            DbCommand cmdMgramt = null;
            try
            {
                cmdMgramt = db.GetSqlStringCommand(strQuery);
                DBHelper.AddCursor(ref cmdMgramt, "CURSOR");
                ds = db.ExecuteDataSet(cmdMgramt);

            }
            finally
            {
                if (cmdMgramt != null)
                    cmdMgramt.Dispose();
            }

            return ds;
        }


        public DataSet getFirmWithoutCurrent()
        {
            DataSet ds = new DataSet();
            DbCommand cmdMgramt = null;
            StringBuilder sb = new StringBuilder();

            try
            {
                sb = sb.Append(string.Format(@"SELECT FIRM_NUMBER, UC_NAME FROM SBA.UCMASTER WHERE FIRM_NUMBER <> '{0}' AND CATEGORY_TYPE = 2 GROUP BY FIRM_NUMBER, UC_NAME", (_CurrentUser.FirmNumber ?? string.Empty).Replace("'", "''")));
                cmdMgramt = db.GetSqlStringCommand(Convert.ToString(sb));
                DBHelper.AddCursor(ref cmdMgramt, "CURSOR");
                ds = db.ExecuteDataSet(cmdMgramt);

            }
            finally
            {
                if (cmdMgramt != null)
                    cmdMgramt.Dispose();
            }

            return ds;


        }


        public DataTable getclientsegactivate(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend, DateTime tdStartdate, DateTime tdEnddate, int tnParticularExchange, string tcExchange, int tnEconfirmFlag, int tnPrintacctwithouttran, int tnOnlyactiveclients)
        {
            try
            {
                DataTable dt = new DataTable();

                financialstatement.financestmt lcfiz = new financialstatement.financestmt();
                dt = lcfiz.getClientsegactivate(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tcBackend, gpobject, bllBase.ConvetDateSeperator(tdStartdate), bllBase.ConvetDateSeperator(tdEnddate),
                    tnParticularExchange, tcExchange, tnEconfirmFlag, tnPrintacctwithouttran, tnOnlyactiveclients);

                string strerr = gpobject.gcErrormessage;

                if (ErrorHelper.HasError(strerr))
                    throw new Exception(strerr);

                return dt;
            }
            finally
            {
                DBConnection.Kill(gpobject);
            }
        }

        public DataTable getSubFinClientlisttable(DateTime tdStartDate, DateTime tdEndDate, string tcClientCode, string tcClientcodefilter, string PreFinancialYear,string tcProductfilter)
        {
            string lcoldfinyear = _CurrentUser.FinancialYear;
            if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != _CurrentUser.FinancialYear)
            {
                string ldstring = _CurrentUser.DataString;
                _CurrentUser.FinancialYear = PreFinancialYear;
                string msg = DBConnection.Initconnection(_CurrentUser, gpobject, "");
            }

            Inspection.Inspectionofbooksofaccounts objInspection = new Inspection.Inspectionofbooksofaccounts();
            DataTable dt = objInspection.getInspectionledger(gpobject, tdStartDate, tdEndDate, tcClientCode, tcClientcodefilter, tcProductfilter);


            gpobject.gcFinancialyear = lcoldfinyear;
            _CurrentUser.FinancialYear = lcoldfinyear;

            string error = gpobject.gcErrormessage;

            if (ErrorHelper.HasError(error))
                throw new Exception(error);

            return dt;
        }

        public System.Data.DataTable getNSDLVoucherDetails(string tcNSDL_CDSL, string tcFinYear, string tcVoucherNo, string tcClientCode, int tnFees, DateTime tdStartDt, DateTime tdEndDt, out System.Data.DataTable tcGridDtl)
        {
            System.Data.DataTable NSDLdt = null;
            try
            {
                tcGridDtl = new System.Data.DataTable();
                if (tcNSDL_CDSL == "D")
                {
                    long vchno = Convert.ToInt32(tcVoucherNo);
                    nsdlcdsl.externaldpdetails objNSDLlibrary = new nsdlcdsl.externaldpdetails();
                    NSDLdt = objNSDLlibrary.getNSDLBillDetails(vchno, tnFees, tcClientCode, tdStartDt, tdEndDt, gpobject);
                }
                else if (tcNSDL_CDSL == "C")
                {
                    long vchno = Convert.ToInt32(tcVoucherNo);
                    nsdlcdsl.externaldpdetails objNSDLlibrary = new nsdlcdsl.externaldpdetails();
                    NSDLdt = objNSDLlibrary.getCDSLBillDetails(vchno, tnFees, tcClientCode, tdStartDt, tdEndDt, gpobject);

                }
                else if (tcNSDL_CDSL == "N")
                {

                    nsdlcdsl.externaldpdetails objNSDLlibrary = new nsdlcdsl.externaldpdetails();
                    NSDLdt = objNSDLlibrary.getNSDLVoucherDetails(tcFinYear, tcVoucherNo, tcClientCode, gpobject, ref tcGridDtl);
                }
                else
                {

                    nsdlcdsl.externaldpdetails objNSDLlibrary = new nsdlcdsl.externaldpdetails();
                    NSDLdt = objNSDLlibrary.getCDSLVoucherDetails(tcFinYear, tcVoucherNo, tcClientCode, gpobject, ref tcGridDtl);
                }


                if (ErrorHelper.HasError(gpobject.gcErrormessage))
                    throw new Exception(gpobject.gcErrormessage);
                return NSDLdt;
            }

            finally
            {
                DBConnection.Kill(gpobject);
            }
        }
    }
}
