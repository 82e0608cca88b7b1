/*
 * Business-layer methods behind the finance screen. Each public get method creates a DAL object
 * with CurrUserObj and runs a query. It turns the resulting DataTable into model lists with the
 * static Fill helpers and returns the list packed by Compressor.Execute as a clsZipFile.
 * getOpeningBalance assembles the text of an SQL SUM query from the filter criteria, doubling
 * quotes through EscapeSqlLiteral. It can then rerun the query once per other firm and add those
 * totals. getClientListDOS chooses an angle selection, loads client print data, renames two
 * columns, hands the rows to a Ledger printer and zips the file it writes.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using DAL;

namespace BLL
{
    public partial class bllFinanceScreen : BllDisposable
    {
        /// <summary>
        /// Gathers three lookup lists in sequence (product master for "ProdType4", exchange
        /// parameters for "personal", and the company list) and returns them together in one
        /// compressed container.
        /// </summary>
        public Model.clsZipFile getSelectionDetailsForPrint()
        {
            DataTable tblCompanies = null;
            int AngleSelection = 2;
            int DatasessionID = 0;
            string DBFAlias = string.Empty;
            string MainString = string.Empty;
            string SubString = string.Empty;

            // Both DAL calls read the same AngleSelection variable, so the product-master call
            // gets 1 and the exchange call gets 2 only because the reassignment sits between them.
            AngleSelection = 1;
            DBFAlias = "";
            MainString = "";
            SubString = "";

            tblCompanies = new DAL.dalLDClassLibrary(CurrUserObj).GetProductMaster(AngleSelection, DatasessionID, "ProdType4", "", "");

            List<Model.ProductMaster> ProductList = BLL.bllCommon.FillProductMaster(tblCompanies);

            AngleSelection = 2;
            tblCompanies = new DAL.dalLDClassLibrary(CurrUserObj).getExchangeparameter(AngleSelection, DatasessionID, "", "", "", "personal", "", "");

            List<Model.getExchangemaster> ExchangeList = FillExchangemaster(tblCompanies);

            tblCompanies = new DAL.dalBeneficiaryPOAStocks(CurrUserObj).getCompanies();

            List<Model.AllCompanies> listCompany = new BLL.bllBeneficiaryPOAStock(CurrUserObj).FillCompanies(tblCompanies);

            List<Model.ListContainer> list = new List<Model.ListContainer>();

            // Each list is serialised to bytes by Compressor.ExeByte, and AddCollection combines
            // the byte arrays. The array order (products, exchanges, companies) fixes the order of
            // the entries in the container.
            list = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte<List<Model.ProductMaster>>(ProductList, ""), Compressor.ExeByte<List<Model.getExchangemaster>>(ExchangeList, ""), Compressor.ExeByte<List<Model.AllCompanies>>(listCompany, "") });

            // Packs the combined list into the clsZipFile handed back to the caller.
            return Compressor.Execute<List<Model.ListContainer>>(list, true);
        }


        #region Fill Functions

        /// <summary>
        /// Maps each row's GROUPDESC into GroupName. Field&lt;string&gt; gives null for a DBNull
        /// value. A null dt throws, and the empty try/finally adds no handling, so any exception
        /// reaches the caller unchanged.
        /// </summary>
        public static List<Model.GroupMaster> FillGroupDetalis(DataTable dt)
        {
            List<Model.GroupMaster> lstGroupMaster = null;
            try
            {

                lstGroupMaster = dt.Rows.Cast<DataRow>()
                               .Select(p => new Model.GroupMaster()
                               {
                                   GroupName = p.Field<string>("GROUPDESC")
                               }).ToList();

            }
            finally
            {
            }

            return lstGroupMaster;

        }


        /// <summary>
        /// Maps ABOUT and EXCHANGE for each row. An empty table gives an empty list, and a table
        /// without one of these columns makes Field throw ArgumentException.
        /// </summary>
        public static List<Model.getExchangemaster> FillExchangemaster(DataTable vDataTable)
        {
            List<Model.getExchangemaster> objgetExchangemaster = null;

            try
            {
                objgetExchangemaster = vDataTable.Rows.Cast<DataRow>()
                               .Select(p => new Model.getExchangemaster()
                               {
                                   About = p.Field<string>("ABOUT"),
                                   EXCHANGE = p.Field<string>("EXCHANGE")
                               }).ToList();
            }
            finally
            {
            }
            return objgetExchangemaster;
        }

        /// <summary>
        /// Returns null for a null table and an empty list for a table with no rows. The lookup of
        /// "partY_CODE" works because DataRow column lookup falls back to a case-insensitive match.
        /// cType is read as int and turned into a string, so a DBNull cType throws
        /// InvalidCastException and no list is returned.
        /// </summary>
        public static List<Model.getClientlisttable> FillAccounts(DataTable vDataTable)
        {
            List<Model.getClientlisttable> objlstgetClientlisttable = null;

            try
            {
                if (!(vDataTable == null))
                    objlstgetClientlisttable = vDataTable.Rows.Cast<DataRow>()
                                   .Select(p => new Model.getClientlisttable()
                                   {
                                       PARTY_CODE = p.Field<string>("partY_CODE"),
                                       Long_name = p.Field<string>("Long_name"),
                                       DISPNAME = p.Field<string>("DISPNAME"),
                                       EXCHANGE = p.Field<string>("EXCHANGE"),
                                       BRANCH_CODE = p.Field<string>("BRANCH_CODE"),
                                       Settm = p.Field<string>("Settm"),
                                       CDDTL = p.Field<string>("CDDTL"),
                                       cType = p.Field<int>("cType").ToString()
                                   }).ToList();
            }
            finally
            {
            }

            return objlstgetClientlisttable;

        }

        /// <summary>
        /// Same mapping as FillAccounts, except that a null CDDTL becomes "Cash" instead of staying
        /// null.
        /// </summary>
        public static List<Model.getClientlisttable> FillWeeklyAccounts(DataTable vDataTable)
        {

            List<Model.getClientlisttable> objlstgetClientlisttable = null;

            try
            {
                if (!(vDataTable == null))
                {
                    objlstgetClientlisttable = vDataTable.Rows.Cast<DataRow>()
                                   .Select(p => new Model.getClientlisttable()
                                   {
                                       PARTY_CODE = p.Field<string>("partY_CODE"),
                                       Long_name = p.Field<string>("Long_name"),
                                       DISPNAME = p.Field<string>("DISPNAME"),
                                       EXCHANGE = p.Field<string>("EXCHANGE"),
                                       BRANCH_CODE = p.Field<string>("BRANCH_CODE"),
                                       Settm = p.Field<string>("Settm"),
                                       CDDTL = p.Field<string>("CDDTL") == null ? "Cash" : p.Field<string>("CDDTL"),
                                       cType = p.Field<int>("cType").ToString()
                                   }).ToList();
                }
            }
            finally
            {
            }

            return objlstgetClientlisttable;

        }
        /// <summary>
        /// Every string column is turned from null into string.Empty and a DBNull cType into "0",
        /// so no field of the result is null. Unlike the other account mappers, this one also reads
        /// USERDIRPATH, so the table must have that column or Field throws.
        /// </summary>
        public static List<Model.getClientlisttable> FillDOSAccounts(DataTable vDataTable)
        {

            List<Model.getClientlisttable> objlstgetClientlisttable = null;

            try
            {
                if (!(vDataTable == null))
                {
                    objlstgetClientlisttable = vDataTable.Rows.Cast<DataRow>()
                                   .Select(p => new Model.getClientlisttable()
                                   {
                                       PARTY_CODE = p.Field<string>("PARTY_CODE") == null ? string.Empty : p.Field<string>("PARTY_CODE"),
                                       Long_name = p.Field<string>("Long_name") == null ? string.Empty : p.Field<string>("Long_name"),
                                       DISPNAME = p.Field<string>("DISPNAME") == null ? string.Empty : p.Field<string>("DISPNAME"),
                                       EXCHANGE = p.Field<string>("EXCHANGE") == null ? string.Empty : p.Field<string>("EXCHANGE"),
                                       BRANCH_CODE = p.Field<string>("BRANCH_CODE") == null ? string.Empty : p.Field<string>("BRANCH_CODE"),
                                       Settm = p.Field<string>("Settm") == null ? string.Empty : p.Field<string>("Settm"),
                                       CDDTL = p.Field<string>("CDDTL") == null ? string.Empty : p.Field<string>("CDDTL"),
                                       cType = (p.IsNull("cType") ? 0 : p.Field<int>("cType")).ToString(),
                                       userdirpath = p.Field<string>("USERDIRPATH") == null ? string.Empty : p.Field<string>("USERDIRPATH")
                                   }).ToList();
                }
            }
            finally
            {
            }

            return objlstgetClientlisttable;

        }

        #endregion

        #region The below lines of code is for FinancialStatement

        /// <summary>
        /// Passes empty criteria to the DAL and compresses the mapped list. FillAccounts yields
        /// null here if the DAL returns no table.
        /// </summary>
        public Model.clsZipFile getAccounts()
        {
            DataTable dt = new DAL.dalFinanceScreen(CurrUserObj).getAccounts("");

            List<Model.getClientlisttable> listClients = BLL.bllFinanceScreen.FillAccounts(dt);
            return Compressor.Execute<List<Model.getClientlisttable>>(listClients, true);
        }

        /// <summary>
        /// strQuery is passed to the DAL unchanged. Only the first table of the returned DataSet is
        /// mapped, and a DataSet with no tables makes Tables[0] throw IndexOutOfRangeException.
        /// </summary>
        public Model.clsZipFile getAccountsAccCriteria(string strQuery)
        {
            DataSet dt = new DAL.dalFinanceScreen(CurrUserObj).getAccountsAccCriteria(strQuery);

            List<Model.getClientlisttable> listClients = BLL.bllFinanceScreen.FillAccounts(dt.Tables[0]);
            return Compressor.Execute<List<Model.getClientlisttable>>(listClients, true);
        }

        /// <summary>
        /// The DAL object is stored in the financeScreenDal field so that DisposeDataAccess in the
        /// finally block can release it. That block runs whether the method returns or throws.
        /// </summary>
        public Model.clsZipFile getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string OrderCriteria, string tcMainstring, string tcSubstring, string tcBackend)
        {
            financeScreenDal = new DAL.dalFinanceScreen(CurrUserObj);
            try
            {
                DataTable dt = financeScreenDal.getClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, OrderCriteria, tcMainstring, tcSubstring, tcBackend);

                List<Model.getClientlisttable> listClients = BLL.bllFinanceScreen.FillAccounts(dt);

                Model.clsZipFile objContainer = Compressor.Execute<List<Model.getClientlisttable>>(listClients, true);


                // Compression has already copied the data into objContainer, so the table and list
                // can be released before returning without affecting the result.
                DisposeDataTable(ref dt);
                listClients.Clear();
                listClients = null;


                return objContainer;
            }
            catch (Exception)
            {
                throw;
            }
            finally { DisposeDataAccess(); }
        }


        /// <summary>
        /// Returns the raw DataTable with the backend fixed to "personal". The finally block calls
        /// DisposeDataAccess after the return value is taken, so the caller receives the table
        /// after the DAL object has been released.
        /// </summary>
        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string OrderCriteria, string tcMainstring, string tcSubstring)
        {

            financeScreenDal = new DAL.dalFinanceScreen(CurrUserObj);
            try
            {
                return financeScreenDal.getClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, OrderCriteria, tcMainstring, tcSubstring, "personal");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally { DisposeDataAccess(); }
        }

        /// <summary>
        /// Same flow as getAccounts, but the rows go through the instance method FillSubAccounts.
        /// </summary>
        public Model.clsZipFile getClientSubInfo(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend)
        {
            DataTable dt = new DAL.dalFinanceScreen(CurrUserObj).getClientSubInfo(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tcBackend);

            List<Model.ClientSubInfo> listClientSubinfo = FillSubAccounts(dt);
            return Compressor.Execute<List<Model.ClientSubInfo>>(listClientSubinfo, true);

        }

        /// <summary>
        /// Computes an opening-balance total for one client as a compressed list of
        /// FinancialStatementTotals. The list holds the first query's rows, with the other firms'
        /// totals added to row 0 when IgnoreFirmNumber is 1. It is empty when IncludeMargin is 1
        /// and no sub-info row exists for the client.
        /// </summary>
        public Model.clsZipFile getOpeningBalance(int tnAngleselection, Model.FinanceFilterCriteria objFinanceFilterCriteria, string _ClientCode, System.Collections.Generic.List<Model.AllCompanies> listFirmsWithoutCurrent, DateTime _StartDate)
        {
            DataSet dt = new DataSet();
            DataTable dtClientSubInfo = new DataTable();
            List<Model.ClientSubInfo> listClientInfo = new List<Model.ClientSubInfo>();
            List<Model.FinancialStatementTotals> listInLieuOfOB_DiffOB = new List<Model.FinancialStatementTotals>();
            List<Model.FinancialStatementTotals> listInLieuOfOB_DiffOB_Separate = new List<Model.FinancialStatementTotals>();
            string strFinalSumQuery = string.Empty;



            try
            {
                string CriteriaExchangeAndBranch = string.Empty;

                // Each filter adds an AND clause only when its flag asks for it: EntireExchange 0,
                // EntireBranch 0 or ProductSelection 1. Values pass through EscapeSqlLiteral, so
                // an ExchangeName of "a'b" becomes "AND A.EXCHANGE = 'a''b'".
                if (objFinanceFilterCriteria.EntireExchange == 0)
                {
                    CriteriaExchangeAndBranch = string.Format("AND A.EXCHANGE = '{0}'", EscapeSqlLiteral(objFinanceFilterCriteria.ExchangeName));
                }

                if (objFinanceFilterCriteria.EntireBranch == 0)
                    CriteriaExchangeAndBranch += string.Format(" AND A.BRANCH_CODE = '{0}'", EscapeSqlLiteral(objFinanceFilterCriteria.BranchCode));

                if (objFinanceFilterCriteria.ProductSelection == 1)
                    CriteriaExchangeAndBranch += string.Format(" AND A.PRODUCT = '{0}'", EscapeSqlLiteral(objFinanceFilterCriteria.ProductCode));

                // A null SegmentName throws NullReferenceException. A value other than "CASH" or
                // "F_O", compared in upper case, adds no series clause.
                if (objFinanceFilterCriteria.SegmentName.ToUpperInvariant() == "CASH")
                    CriteriaExchangeAndBranch += " AND (A.SERIES = 'NORMAL' OR A.Q_FLAG = 2)";
                else if (objFinanceFilterCriteria.SegmentName.ToUpperInvariant() == "F_O")
                    CriteriaExchangeAndBranch += " and (A.SERIES = 'FUTURE' OR A.SERIES = 'OPTION')";

                // Used only as the main-string argument of the margin sub-info lookup below.
                string CriteriaClientCode = string.Format(" AND A.PARTY_CODE = '{0}' ", EscapeSqlLiteral(_ClientCode));

                // The base query is a parenthesised SELECT summing COL1 and COL9 for cash rows
                // dated before _StartDate, with the date written as dd/MM/yyyy text.
                strFinalSumQuery = " (SELECT SUM(I.COL1) AS DIRTYACT, SUM(I.COL9) AS SOD_NET ";
                strFinalSumQuery += string.Format(" FROM TEMPCUSTT_2015 I, TTERM J WHERE I.COL2=J.TERMINAL AND I.EXCHNAGETEMP='CASH' AND I.VDT < '{0}' ", _StartDate.ToString("dd/MM/yyyy"));
                // Substring(0, 4) takes the first four characters of FinancialYear and throws
                // ArgumentOutOfRangeException if it is shorter. The exact text " AND
                // J.TERMYEAR='…' " is matched again later to insert per-firm clauses, so its
                // spacing must not change.
                strFinalSumQuery += string.Format(" AND J.TERMYEAR='{0}' ", CurrUserObj.FinancialYear.Substring(0, 4));
                // The exact text " AND J.FIRM='…' " is rebuilt later from the same unescaped
                // FirmNumber and removed with Replace. Any change to its spacing or quoting here
                // stops that removal from matching.
                strFinalSumQuery += string.Format(" AND J.FIRM='{0}' {1}) ", CurrUserObj.FirmNumber, CriteriaExchangeAndBranch);

                // With margin included, the client's sub-info is loaded first. If no row comes
                // back, no sum query runs at all and listInLieuOfOB_DiffOB stays empty.
                if (objFinanceFilterCriteria.IncludeMargin == 1)
                {
                    dtClientSubInfo = new DAL.dalFinanceScreen(CurrUserObj).getClientSubInfo(tnAngleselection, 1, "", CriteriaClientCode, "", "");

                    listClientInfo = FillSubAccounts(dtClientSubInfo);

                    if (listClientInfo.Count > 0)
                    {
                        // A null ClientFOMarac also passes this test. EscapeSqlLiteral then turns
                        // it into an empty string, giving I.CL_CODE=''. With a non-empty value,
                        // the UNION branch also filters on CL_CODE, and the else branch appends
                        // the same UNION without that filter. UNION drops duplicate rows, so
                        // identical sums from both parts collapse into one row.
                        if (listClientInfo[0].ClientFOMarac != string.Empty)
                        {
                            strFinalSumQuery += string.Format(" UNION (SELECT SUM(I.COL1) AS DIRTYACT, SUM(I.COL9) AS SOD_NET FROM TEMPCUSTT_2015 I, TTERM J WHERE I.COL2=J.TERMINAL AND I.EXCHNAGETEMP='{0}' AND I.CL_CODE ='{1}') ", EscapeSqlLiteral(_ClientCode), EscapeSqlLiteral(listClientInfo[0].ClientFOMarac));

                            dt = new DAL.dalFinanceScreen(CurrUserObj).getFinalSumAccCriteria(strFinalSumQuery);

                            listInLieuOfOB_DiffOB = FillFinalTotal(dt.Tables[0]);

                        }
                        else
                        {
                            strFinalSumQuery += string.Format(" UNION (SELECT SUM(I.COL1) AS DIRTYACT, SUM(I.COL9) AS SOD_NET FROM TEMPCUSTT_2015 I, TTERM J WHERE I.COL2=J.TERMINAL AND I.EXCHNAGETEMP='{0}') ", EscapeSqlLiteral(_ClientCode));
                            dt = new DAL.dalFinanceScreen(CurrUserObj).getFinalSumAccCriteria(strFinalSumQuery);
                            listInLieuOfOB_DiffOB = FillFinalTotal(dt.Tables[0]);
                        }
                    }
                }
                else
                {
                    // Without margin, the second branch is always appended and the query always
                    // runs.
                    strFinalSumQuery += string.Format(" UNION (SELECT SUM(I.COL1) AS DIRTYACT, SUM(I.COL9) AS SOD_NET FROM TEMPCUSTT_2015 I, TTERM J WHERE I.COL2=J.TERMINAL AND I.EXCHNAGETEMP='{0}') ", EscapeSqlLiteral(_ClientCode));

                    dt = new DAL.dalFinanceScreen(CurrUserObj).getFinalSumAccCriteria(strFinalSumQuery);

                    listInLieuOfOB_DiffOB = FillFinalTotal(dt.Tables[0]);
                }

                // Drops the current firm's clause and then sums each other firm in turn, adding
                // its first-row FinalTotal into the main first row. For example, a main total of
                // 100 with firms giving 20 and 30 ends as 150.
                if (objFinanceFilterCriteria.IgnoreFirmNumber == 1)
                {

                    string OldTerminalQuery = string.Format(" AND J.FIRM='{0}' ", CurrUserObj.FirmNumber);

                    // Replace removes every occurrence, but only the first SELECT carries the firm
                    // clause, since the UNION branches were built without it.
                    strFinalSumQuery = strFinalSumQuery.Replace(OldTerminalQuery, "");

                    if (listFirmsWithoutCurrent.Count > 0)
                    {
                        foreach (Model.AllCompanies firmNo in listFirmsWithoutCurrent)
                        {
                            // The firm clause is inserted right after the TERMYEAR clause, which
                            // appears only in the first SELECT, and is removed again after the
                            // query. The next firm therefore starts from the same text with no
                            // clause left over from the previous one.
                            string FirmCriteria = string.Format(" AND J.FIRM='{0}' ", EscapeSqlLiteral(firmNo.Firmnumber));

                            string TermYearCriteria = string.Format(" AND J.TERMYEAR='{0}' ", CurrUserObj.FinancialYear.Substring(0, 4));
                            strFinalSumQuery = strFinalSumQuery.Replace(TermYearCriteria, TermYearCriteria + FirmCriteria);

                            dt = new DAL.dalFinanceScreen(CurrUserObj).getFinalSumAccCriteria(strFinalSumQuery);

                            listInLieuOfOB_DiffOB_Separate = FillFinalTotal(dt.Tables[0]);

                            strFinalSumQuery = strFinalSumQuery.Replace(FirmCriteria, "");

                            // Additions happen only when both lists have a row. A firm whose query
                            // returns no rows adds nothing, and an empty main list takes no
                            // additions.
                            if (listInLieuOfOB_DiffOB_Separate.Count > 0 & listInLieuOfOB_DiffOB.Count > 0)
                                listInLieuOfOB_DiffOB[0].FinalTotal += listInLieuOfOB_DiffOB_Separate[0].FinalTotal;

                        }
                    }
                }

            }
            finally
            {
            }

            // Returns the totals list, which may be empty, packed as a clsZipFile.
            return Compressor.Execute<List<Model.FinancialStatementTotals>>(listInLieuOfOB_DiffOB, true);

        }

        /// <summary>
        /// Doubles each single quote, so "a'b" becomes "a''b". Convert.ToString of a null object
        /// gives an empty string, so null input produces ''.
        /// </summary>
        private static string EscapeSqlLiteral(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Maps the "Exchanged" column into Exchangevalue and NAME4 into ClientFOMarac, which
        /// getOpeningBalance reads to choose its UNION branch. A null table throws.
        /// </summary>
        public List<Model.ClientSubInfo> FillSubAccounts(DataTable vDataTable)
        {

            List<Model.ClientSubInfo> objListClientSubInfo = null;

            try
            {
                objListClientSubInfo = vDataTable.Rows.Cast<DataRow>()
                                .Select(p => new Model.ClientSubInfo()
                                {
                                    primaryloginname = p.Field<string>("primaryloginname"),
                                    Exchangedesc = p.Field<string>("Exchange"),
                                    Exchangevalue = p.Field<string>("Exchanged"),
                                    ClientFOMarac = p.Field<string>("NAME4")
                                }).ToList();
            }
            finally
            {
            }

            return objListClientSubInfo;

        }

        /// <summary>
        /// Maps only the first table of the DataSet into company models through
        /// bllBeneficiaryPOAStock.FillCompanies before compressing.
        /// </summary>
        public Model.clsZipFile getFirmNumbers(string ClientCode)
        {
            DataSet dataset = new DAL.dalFinanceScreen(CurrUserObj).getFirmNumbers(ClientCode);

            System.Collections.Generic.List<Model.AllCompanies> allcompany = new bllBeneficiaryPOAStock(CurrUserObj).FillCompanies(dataset.Tables[0]);
            return Compressor.Execute<List<Model.AllCompanies>>(allcompany, true);
        }

        /// <summary>
        /// Accepts several table shapes by checking optional columns with Columns.Contains. DATE
        /// and VDT each fall back to the other, LCODE defaults to "Cr", and coldeciamt and
        /// colamount fall back to AMOUNT. Other missing numeric columns give 0 and missing text
        /// columns give string.Empty. SEQ, VNO, PARTICULAR, AMOUNT, BALANCE, AVLQTY, DETAMT and
        /// V_TYPE are always required.
        /// </summary>
        public static List<Model.FinancialStatementEntity> FillFinancialGrid(DataTable dt)
        {

            List<Model.FinancialStatementEntity> listFinStatementWithData = null;

            DateTime? TxnDate = null;
            int? printdrcr = null;
            try
            {

                // Negative AMOUNT and BALANCE lose their minus sign and get a "(-)" suffix, so
                // -1234.5 becomes "1,234.50(-)" with current-culture separators. V_TYPE keeps only
                // the six listed codes and maps any other value to "ANY". Expirydate shows "" for
                // null or the 1970-01-01 sentinel, and nmdifrec equal to 1 shows "DIFF BRANCH".
                listFinStatementWithData = dt.Rows.Cast<DataRow>()
                                .Select(p => new Model.FinancialStatementEntity()
                                {
                                    SEQ = p.Field<int>("SEQ"),
                                    VNO = p.Field<int>("VNO"),
                                    DATE = p.Table.Columns.Contains("DATE") == true ? p.Field<DateTime>("DATE").ToString("dd/MM/yyyy") : p.Field<DateTime>("VDT").ToString("dd/MM/yyyy"),
                                    VDT = p.Table.Columns.Contains("VDT") == true ? p.Field<DateTime>("VDT").ToString("dd/MM/yyyy") : p.Field<DateTime>("DATE").ToString("dd/MM/yyyy"),
                                    PARTICULAR = p.Field<string>("PARTICULAR"),
                                    DOC_NO = p.Field<string>("DOC_NO"),
                                    DOCNUM = p.Field<string>("DOCNUM"),
                                    SCRIP_CD = p.Field<string>("SCRIP_CD"),
                                    AMOUNT = !(p.Field<decimal>("AMOUNT") < 0) ? p.Field<decimal>("AMOUNT").ToString("#,##0.00") : (p.Field<decimal>("AMOUNT")).ToString("#,##0.00").Replace("-", "") + "(-)",
                                    BALANCE = !(p.Field<decimal>("BALANCE") < 0) ? p.Field<decimal>("BALANCE").ToString("#,##0.00") : (p.Field<decimal>("BALANCE")).ToString("#,##0.00").Replace("-", "") + "(-)",
                                    CHQNO = p.Field<string>("CHQNO"),
                                    CHQDT = p.Field<string>("CHQDT"),
                                    BANKDESC = p.Field<string>("BANKDESC"),
                                    TRANSTYPE = p.Field<string>("TRANSTYPE"),
                                    AVLQTY = p.Field<decimal>("AVLQTY").ToString("#,##0.00"),
                                    LCODE = p.Table.Columns.Contains("LCODE") == true ? p.Field<string>("LCODE") : "Cr",
                                    CDORD = p.Field<string>("CDORD"),
                                    DETAMT = p.Field<decimal>("DETAMT"),
                                    V_TYPE = (p.Field<string>("V_TYPE") == "CPF" || p.Field<string>("V_TYPE") == "CPV" || p.Field<string>("V_TYPE") == "CPC" || p.Field<string>("V_TYPE") == "BPV" || p.Field<string>("V_TYPE") == "BPF" || p.Field<string>("V_TYPE") == "BPC") ? p.Field<string>("V_TYPE") : "ANY",
                                    coldeciamt = p.Table.Columns.Contains("coldeciamt") == true ? p.Field<Decimal>("coldeciamt") : p.Field<Decimal>("AMOUNT"),
                                    colcreditamt = p.Table.Columns.Contains("colcreditamt") == true ? p.Field<decimal>("colcreditamt") : 0,
                                    colamount = p.Table.Columns.Contains("colamount") == true ? p.Field<decimal>("colamount") : p.Field<decimal>("amount"),
                                    tnSalebuyvalue = p.Table.Columns.Contains("TNSALEBUYVALUE") == true ? p.Field<int>("TNSALEBUYVALUE") : 0,
                                    CLOBAL = p.Table.Columns.Contains("CLOBAL") == true ? p.Field<decimal>("CLOBAL") : 0,
                                    ingDebitamt = p.Table.Columns.Contains("ingDebitamt") == true ? p.Field<decimal>("ingDebitamt") : 0,
                                    ingCreditamt = p.Table.Columns.Contains("ingCreditamt") == true ? p.Field<decimal>("ingCreditamt") : 0,
                                    ingXdebitamt = p.Table.Columns.Contains("ingXdebitamt") == true ? p.Field<decimal>("ingXdebitamt") : 0,

                                    cAngledesc = p.Table.Columns.Contains("cAngledesc") == true ? p.Field<string>("cAngledesc") : string.Empty,
                                    ingXcreditamt = p.Table.Columns.Contains("ingXcreditamt") == true ? p.Field<decimal>("ingXcreditamt") : 0,
                                    ingXbalamt = p.Table.Columns.Contains("ingXbalamt") == true ? p.Field<decimal>("ingXbalamt") : 0,

                                    etot = p.Table.Columns.Contains("etot") == true ? p.Field<decimal>("etot") : 0,
                                    compname = p.Table.Columns.Contains("Compname") == true ? p.Field<string>("Compname") : string.Empty,
                                    Firmnumber = p.Table.Columns.Contains("Firmnumber") == true ? p.Field<string>("Firmnumber").ToString() : string.Empty,
                                    Premcurr = p.Table.Columns.Contains("Premcurr") == true ? p.Field<string>("Premcurr") : string.Empty,
                                    DLR_NAME = p.Table.Columns.Contains("DLR_NAME") == true ? p.Field<string>("DLR_NAME") : string.Empty,
                                    dlr_serial_no = p.Table.Columns.Contains("dlr_serial_no") == true ? p.Field<string>("dlr_serial_no") : string.Empty,
                                    dlr_serial_amt = p.Table.Columns.Contains("dlr_serial_amt") == true ? p.Field<string>("dlr_serial_amt") : string.Empty,
                                    dlr_status = p.Table.Columns.Contains("dlr_status") == true ? p.Field<string>("dlr_status") : string.Empty,
                                    dlr_code = p.Table.Columns.Contains("dlr_code") == true ? p.Field<string>("dlr_code") : string.Empty,
                                    Expirydate = p.Table.Columns.Contains("expirydate") == true ? (((p.Field<DateTime?>("expirydate") ?? new DateTime(1970, 1, 1)) == new DateTime(1970, 1, 1)) ? "" : p.Field<DateTime?>("expirydate").GetValueOrDefault().ToString("dd/MM/yyyy")) : string.Empty,
                                    TICKER = p.Table.Columns.Contains("TICKER") == true ? p.Field<string>("TICKER") : string.Empty,
                                    PinCode = p.Table.Columns.Contains("PINCODE") == true ? p.Field<string>("PINCODE") : string.Empty,
                                    EmailId = p.Table.Columns.Contains("EMAILID") == true ? p.Field<string>("EMAILID") : string.Empty,
                                    FlatNo = p.Table.Columns.Contains("FlatNo") == true ? p.Field<string>("FlatNo") : string.Empty,
                                    AddCont = p.Table.Columns.Contains("comment") == true ? p.Field<string>("comment") : string.Empty,
                                    DateForDoc = p.Table.Columns.Contains("docdate") == true ? p.Field<string>("docdate") : string.Empty,
                                    OtherBranchLogin = p.Table.Columns.Contains("nmdifrec") == true ? ((Convert.ToInt32(p.Field<int>("nmdifrec")) == 1) ? "DIFF BRANCH" : "") : string.Empty
                                }).ToList();
            }
            finally
            {
            }

            return listFinStatementWithData;

        }


        /// <summary>
        /// Expects a fixed table layout. COLAMOUNT, COLCREDIT, CLOBAL, INGDEBITAMT, INGCREDITAMT,
        /// INGQTY, VDT and LCODE must all exist, since they are read without a Contains check. Only
        /// CANGLEDESC, ETOT, Compname, Firmnumber, Premcurr and nmdifrec are optional.
        /// </summary>
        public static List<Model.FinancialStatementEntityAcczoom> FillFinancialGridAcczoom(DataTable dt)
        {
            List<Model.FinancialStatementEntityAcczoom> listFinancialStatementEntityAcczoom = null;
            DateTime? TxnDate = null;
            int? printdrcr = null;
            try
            {
                // AMOUNT is taken from COLAMOUNT, not AMOUNT, with the same "(-)" suffix for
                // negatives, for example -50 becomes "50.00(-)". ingXdebitamt takes INGQTY. The
                // dealer, contact and expiry fields are always empty strings here.
                listFinancialStatementEntityAcczoom = dt.Rows.Cast<DataRow>()
                               .Select(p => new Model.FinancialStatementEntityAcczoom()
                               {
                                   SEQ = p.Field<int>("SEQ"),
                                   VNO = p.Field<int>("VNO"),
                                   DATE = p.Table.Columns.Contains("DATE") == true ? p.Field<DateTime>("DATE").ToString("dd/MM/yyyy") : p.Field<DateTime>("VDT").ToString("dd/MM/yyyy"),
                                   VDT = p.Field<DateTime>("VDT").ToString("dd/MM/yyyy"),
                                   PARTICULAR = p.Field<string>("PARTICULAR"),
                                   DOC_NO = p.Field<string>("DOC_NO"),
                                   DOCNUM = p.Field<string>("DOCNUM"),
                                   SCRIP_CD = p.Field<string>("SCRIP_CD"),
                                   AMOUNT = (p.Field<decimal>("COLAMOUNT") >= 0) ? p.Field<decimal>("COLAMOUNT").ToString("#,##0.00") : (p.Field<decimal>("COLAMOUNT")).ToString("#,##0.00").Replace("-", "") + "(-)",
                                   BALANCE = !(p.Field<decimal>("BALANCE") < 0) ? p.Field<decimal>("BALANCE").ToString("#,##0.00") : (p.Field<decimal>("BALANCE")).ToString("#,##0.00").Replace("-", "") + "(-)",
                                   CHQNO = p.Field<string>("CHQNO"),
                                   CHQDT = p.Field<string>("CHQDT"),
                                   BANKDESC = p.Field<string>("BANKDESC"),
                                   TRANSTYPE = p.Field<string>("TRANSTYPE"),
                                   AVLQTY = p.Field<decimal>("AVLQTY").ToString("#,##0.00"),
                                   LCODE = p.Field<string>("LCODE"),
                                   CDORD = p.Field<string>("CDORD"),
                                   DETAMT = p.Field<decimal>("DETAMT"),
                                   V_TYPE = (p.Field<string>("V_TYPE") == "CPF" || p.Field<string>("V_TYPE") == "CPV" || p.Field<string>("V_TYPE") == "CPC" || p.Field<string>("V_TYPE") == "BPV" || p.Field<string>("V_TYPE") == "BPF" || p.Field<string>("V_TYPE") == "BPC") ? p.Field<string>("V_TYPE") : "ANY",
                                   coldeciamt = p.Field<Decimal>("COLAMOUNT"),
                                   colcreditamt = p.Field<decimal>("COLCREDIT"),
                                   colamount = p.Field<decimal>("COLAMOUNT"),
                                   tnSalebuyvalue = 0,
                                   CLOBAL = p.Field<decimal>("CLOBAL"),
                                   ingDebitamt = p.Field<decimal>("INGDEBITAMT"),
                                   ingCreditamt = p.Field<decimal>("INGCREDITAMT"),
                                   ingXdebitamt = p.Field<decimal>("INGQTY"),
                                   cAngledesc = p.Table.Columns.Contains("CANGLEDESC") == true ? p.Field<string>("CANGLEDESC") : string.Empty,
                                   ingXcreditamt = 0,
                                   ingXbalamt = 0,
                                   etot = p.Table.Columns.Contains("ETOT") == true ? p.Field<decimal>("ETOT") : 0,
                                   compname = p.Table.Columns.Contains("Compname") == true ? p.Field<string>("Compname") : string.Empty,
                                   Firmnumber = p.Table.Columns.Contains("Firmnumber") == true ? p.Field<string>("Firmnumber") : string.Empty,
                                   Premcurr = p.Table.Columns.Contains("Premcurr") == true ? p.Field<string>("Premcurr") : string.Empty,
                                   DLR_NAME = string.Empty,
                                   dlr_serial_no = string.Empty,
                                   dlr_serial_amt = string.Empty,
                                   dlr_status = string.Empty,
                                   dlr_code = string.Empty,
                                   Expirydate = string.Empty,
                                   TICKER = string.Empty,
                                   PinCode = string.Empty,
                                   EmailId = string.Empty,
                                   FlatNo = string.Empty,
                                   AddCont = string.Empty,
                                   DateForDoc = string.Empty,
                                   OtherBranchLogin = p.Table.Columns.Contains("nmdifrec") == true ? ((Convert.ToInt32(p.Field<int>("nmdifrec")) == 1) ? "DIFF BRANCH" : "") : string.Empty
                               }).ToList();
            }
            finally
            {
            }
            return listFinancialStatementEntityAcczoom;
        }

        #endregion


        #region "FinanceStatement - DOS"

        /// <summary>
        /// Loads client print data for the chosen angle, prints it through the Ledger printer into
        /// a .lst file and returns that file zipped.
        /// </summary>
        public Model.clsZipFile getClientListDOS(int tnAngleselection, string tcMainstring,
        Model.FileDetailsFinStatement objFileDetailsFinStatement, Model.FinancialGridFilter objFinancialGridFilter,
        Model.FinanceFilterCriteria objFinanceFilterCriteria)
        {
            DataTable dtFinStatement;
            List<Model.getClientlisttable> finanicalstatementlist;
            BLL.DosReports.FinancialStatementDOSPrint.Ledger pdfDosPrint;

            // Records an option-history entry only when tnFinanceDematDos is 1. A blank SendOuput
            // is written as "Not specified", otherwise the value gets a trailing period.
            if (objFinancialGridFilter.tnFinanceDematDos == 1)
            {
                string lcoutput = string.IsNullOrWhiteSpace(objFinancialGridFilter.SendOuput) ? "Not specified" : objFinancialGridFilter.SendOuput + ".";  //Output selection

                string lctaskdetail = "App Name - Financial Statement" + "|" +
                                      " Period - " + objFinancialGridFilter.StartDate.ToString("dd/MM/yyyy") +
                                      " To " + objFinancialGridFilter.EndDate.ToString("dd/MM/yyyy") + "|" +
                                      " Output - " + lcoutput;

                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(NSE_API.GlobalConstant.LDOptions, lctaskdetail,
                                                                    (int)NSE_API.EnumClasses.EnumDesclpetion.Financial_Statement,
                                                                    "Opening", "", "", 0, true, 1);
            }

            dtFinStatement = new DataTable();
            finanicalstatementlist = new List<Model.getClientlisttable>();

            // The caller's criteria object is changed here and later passed to Ledger, so the
            // caller sees the new AngleSelectionClient. For "LedgerAccount", the value changes
            // only when IncludeMargin is 1. In the other branch, the reset that follows makes the
            // result 3 in every case. InternalCode is only read when IncludeMargin is 1 and it is
            // non-null, and a code shorter than two characters throws there.
            if (objFinancialGridFilter.OptionType == "LedgerAccount")
            {
                if (objFinanceFilterCriteria.IncludeMargin == 1)
                    objFinanceFilterCriteria.AngleSelectionClient = 3;
            }
            else
            {
                if (objFinanceFilterCriteria.IncludeMargin == 1 &&
                    objFinanceFilterCriteria.InternalCode !=null && objFinanceFilterCriteria.InternalCode.Substring(0, 2) != "RC"
                    && objFinanceFilterCriteria.InternalCode.Substring(0, 2) != "RD")
                    objFinanceFilterCriteria.AngleSelectionClient = 13;
                else
                    objFinanceFilterCriteria.AngleSelectionClient = 3;

                if (objFinanceFilterCriteria.IncludeMargin == 1)
                    objFinanceFilterCriteria.AngleSelectionClient = 3;
            }

            // SortingBy "AccountNumberWise" is sent as 1 and any other value as 0.
            dtFinStatement = new DAL.dalLDClassLibrary(CurrUserObj).getClientprintinformation(
                                                        tcMainstring,
                                                        objFinanceFilterCriteria.SortingBy == "AccountNumberWise" ? 1 : 0,
                                                        objFinancialGridFilter.StartDate,
                                                        objFinancialGridFilter.EndDate,
                                                        objFinanceFilterCriteria.OnlyClient,
                                                        objFinanceFilterCriteria.AngleSelectionClient,
                                                        "",
                                                        objFinanceFilterCriteria.tnParticularExchange,
                                                        objFinanceFilterCriteria.ExchangeName,
                                                        objFinanceFilterCriteria.PrintWithoutTxn,
                                                         objFinancialGridFilter.tnEconfirmFlag,
                                                         objFinancialGridFilter.tnOnlyactiveclients);

            // Contains matches case-insensitively. The renames give these columns the exact names
            // BRANCH_CODE and MAILINGCODE in the table that is both mapped by FillDOSAccounts and
            // passed to PrintBody.
            if (dtFinStatement.Columns.Contains("Branch_code"))
            {
                dtFinStatement.Columns["Branch_code"].ColumnName = "BRANCH_CODE";
            }
            if (dtFinStatement.Columns.Contains("mailing_code"))
            {
                dtFinStatement.Columns["mailing_code"].ColumnName = "MAILINGCODE";
            }

            finanicalstatementlist = BLL.bllFinanceScreen.FillDOSAccounts(dtFinStatement);

            // Output file name, copies, financial year and firm name are set on the printer before
            // PrintBody, which runs with the same table the account list came from.
            pdfDosPrint = new BLL.DosReports.FinancialStatementDOSPrint.Ledger(finanicalstatementlist, objFinancialGridFilter, CurrUserObj, objFinanceFilterCriteria);             // Object creation for Account Print .prg

            pdfDosPrint.tcReportselect = objFinanceFilterCriteria.tcFileType;
            pdfDosPrint.tcOutputfile = objFileDetailsFinStatement.FileName + ".lst";
            pdfDosPrint.tnTotcopies = objFileDetailsFinStatement.NoOfCopies;

            pdfDosPrint.gcFinancialyear = objFinancialGridFilter.PreFinancialYear;

            pdfDosPrint.gcFirmname = CurrUserObj.CompanyName;


            pdfDosPrint.PrintBody(dtFinStatement, tcMainstring);
            // The path zipped is the tcOutputfile set above, FileName plus ".lst".
            return BLL.ServerZip.fnZipData(pdfDosPrint.tcOutputfile);
        }
        #endregion
    }
}
