/*
 * Builds the finance-screen client lists, statement totals and financial statement datasets, and
 * turns them into a zipped DOS-style ledger PDF, compressed lists, a schema-bearing XML file or a
 * flat report list. Each public method fetches client rows through getClientprintinformation (or
 * the DAL directly) and statement rows through getFinstatementWindow, then joins the two on the
 * account code. Several methods change the filter objects they are given (strSub, strMain,
 * AngleSelectionClient), so a caller that reuses those objects sees the changed values. SQL
 * fragments are built by string concatenation, with single quotes in codes doubled.
 */
namespace BLL
{
    using Reports;
    using DAL;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    public partial class bllFinanceScreen : BllDisposable
    {
        /// <summary>
        /// Produces a zipped ledger print: it fetches client rows, renames their key columns, loads
        /// the firm's compliance contact onto the current user, maps the rows to client-list models
        /// and has the DOS ledger printer write a PDF, which is then zipped. The order matters: the
        /// compliance fields are set on CurrUserObj before that object is handed to the Ledger.
        /// </summary>
        public Model.clsZipFile getClientListDOS(string tcMainstring, Model.FileDetailsFinStatement objFileDetailsFinStatement, Model.FinancialGridFilter objFinancialGridFilter, Model.FinanceFilterCriteria objFinanceFilterCriteria)
        {
            DataTable resultDt = new DataTable();
            List<Model.getClientlisttable> objgetClientlisttableList = new List<Model.getClientlisttable>();
            // The filter string arrives with the token FobillsumDB, which is rewritten to
            // fobillsum before the string reaches the DAL query and PrintBody.
            tcMainstring = tcMainstring.Replace("FobillsumDB", "fobillsum");
            // The first two characters of InternalCode decide the angle here; an InternalCode that
            // starts with IA or IE, or is null, falls to the else branch and gets 3.
            if (objFinanceFilterCriteria.IncludeMargin == 1 && objFinanceFilterCriteria.InternalCode != null && objFinanceFilterCriteria.InternalCode.Substring(0, 2) != "IA" && objFinanceFilterCriteria.InternalCode.Substring(0, 2) != "IE")
            {
                objFinanceFilterCriteria.AngleSelectionClient = 13;
            }
            else
            {
                objFinanceFilterCriteria.AngleSelectionClient = 3;
            }

            // This check runs after the if/else, so whenever IncludeMargin is 1 the angle ends as
            // 3 whatever was chosen above; 13 survives only when IncludeMargin is 1 and this block
            // is not reached.
            if (objFinanceFilterCriteria.IncludeMargin == 1)
            {
                objFinanceFilterCriteria.AngleSelectionClient = 3;
            }

            // The sort flag is 1 for "Account Name" and 0 for anything else, and the empty string
            // goes in the main-filter slot of the DAL call.
            resultDt = new dalLDClassLibrary(this.CurrUserObj).getClientprintinformation(tcMainstring, objFinanceFilterCriteria.SortingBy == "Account Name" ? 1 : 0, objFinancialGridFilter.StartDate, objFinancialGridFilter.EndDate, objFinanceFilterCriteria.OnlyClient, objFinanceFilterCriteria.AngleSelectionClient, "", objFinanceFilterCriteria.tnParticularExchange, objFinanceFilterCriteria.ExchangeName, objFinanceFilterCriteria.PrintWithoutTxn, objFinancialGridFilter.tnEconfirmFlag, objFinancialGridFilter.tnOnlyactiveclients);
            // Each rename is guarded, so a result set that lacks AccountCode or AccountName passes
            // through unchanged instead of failing on a missing column; the table handed to
            // FillDOSAccounts and PrintBody carries UserClientCode and ClientName where the source
            // columns existed.
            if (resultDt.Columns.Contains("AccountCode"))
            {
                resultDt.Columns["AccountCode"].ColumnName = "UserClientCode";
            }

            if (resultDt.Columns.Contains("AccountName"))
            {
                resultDt.Columns["AccountName"].ColumnName = "ClientName";
            }

            // Only the first firm row is read; when the firm master returns no rows, the
            // compliance officer, e-mail and phone already on CurrUserObj are left as they were.
            DataTable result = new evviLorClassLibrary(this.CurrUserObj).getFirmCreationMaster();
            if (result != null && result.Rows.Count > 0)
            {
                {
                    this.CurrUserObj.ComplianceOfficer = Convert.ToString(result.Rows[0]["complianceOfficer"]);
                    this.CurrUserObj.ComplianceEmail = Convert.ToString(result.Rows[0]["complianceMailId"]);
                    this.CurrUserObj.CompliancePhone = Convert.ToString(result.Rows[0]["complianceTelephoneNumber"]).Trim();
                }
            }

            // The ledger gets both the mapped list and, through PrintBody, the raw renamed
            // DataTable together with the rewritten filter string.
            objgetClientlisttableList = FillDOSAccounts(resultDt);
            var objLedger = new DosReports.FinancialStatementDOSPrint.Ledger(objgetClientlisttableList, objFinancialGridFilter, this.CurrUserObj, objFinanceFilterCriteria);
            objLedger.tcReportselect = objFinanceFilterCriteria.tcFileType;
            // PrintBody writes to tcOutputfile, the file name with ".pdf" added, and that same
            // path is then given to ServerZip.fnZipData, so both must use the same value.
            objLedger.tcOutputfile = objFileDetailsFinStatement.FileName + ".pdf";
            objLedger.tnTotcopies = objFileDetailsFinStatement.NoOfCopies;
            objLedger.gcFinancialyear = objFinancialGridFilter.PreFinancialYear;
            objLedger.gcFirmname = this.CurrUserObj.CompanyName;
            objLedger.PrintBody(resultDt, tcMainstring);
            return ServerZip.fnZipData(objLedger.tcOutputfile);
        }

        /// <summary>
        /// Runs the caller's query text through the DAL, maps the first table to totals models with
        /// FillFinalTotal and returns them compressed.
        /// </summary>
        public Model.clsZipFile getFinalSumAccCriteria(string strQuery)
        {
            DataSet ds = new dalFinanceScreen(this.CurrUserObj).getFinalSumAccCriteria(strQuery);
            List<Model.FinancialStatementTotals> objgetFinalSumAccCriteriaList = FillFinalTotal(ds.Tables[0]);
            return Compressor.Execute(objgetFinalSumAccCriteriaList, true, false, "");
        }

        /// <summary>
        /// FillFinalTotal Method is used to fill the final totals list.
        /// </summary>
        /// <param name="vDataTable">DataTable Object is the parameter input for getting our DataTable .</param>
        /// <returns>It returns a List Object.</returns>
        public static List<Model.FinancialStatementTotals> FillFinalTotal(DataTable vDataTable)
        {
            // The try/finally has an empty finally, so any conversion exception propagates to the
            // caller and no partial list is returned.
            List<Model.FinancialStatementTotals> objgetFinalSumAccCriteria = null;
            try
            {
                // CGROP becomes string.Empty when the cell is empty or DBNull (DBNull.ToString()
                // gives an empty string), otherwise the trimmed text; Convert.ToDecimal throws on
                // a DBNull OpeningBalance or DTDClosingBalance, so those columns must hold values.
                objgetFinalSumAccCriteria = vDataTable.Rows.Cast<DataRow>().Select(ri => new Model.FinancialStatementTotals()
                {
                    CGROP = string.IsNullOrEmpty(ri["CGROP"].ToString()) ? string.Empty : Convert.ToString(ri["CGROP"].ToString()).Trim(),
                    DOPENING = Convert.ToDecimal(ri["OpeningBalance"]),
                    DTDCLOSE = Convert.ToDecimal(ri["DTDClosingBalance"]),

                }).ToList();
            }
            finally
            {
            }
            return objgetFinalSumAccCriteria;
        }

        /// <summary>
        /// Returns the firm list from the DAL, mapped by the FillCompanies method of
        /// bllBeneficiaryPOAStock and compressed for the client.
        /// </summary>
        public Model.clsZipFile getFirmWithoutCurrent()
        {
            DataSet ds = new dalFinanceScreen(this.CurrUserObj).getFirmWithoutCurrent();
            List<Model.AllCompanies> objgetFirmWithoutCurrentList = new bllBeneficiaryPOAStock(this.CurrUserObj).FillCompanies(ds.Tables[0]);
            return Compressor.Execute(objgetFirmWithoutCurrentList, true, false, "");
        }
        #region  GetFinancialstatement

        /// <summary>
        /// Gets the financial statement data.
        /// </summary>
        /// <param name="tdStartdate">tdStartdate parameter is used to retrieve Start date purpose</param>
        /// <param name="tdEnddate">tdEnddate parameter is used to retrieve Enddate date purpose</param>
        /// <param name="tnIgnorefirmnumber">tnIgnorefirmnumber parameter is used to retrieve tnIgnorefirmnumber purpose</param>
        /// <param name="tnAngleselection">tnAngleselection is used to retrieve tnAngleselection purpose</param> 
        /// <param name="tnDatasessionid">tnDatasessionid is used to retrieve s tnDatasessionid purpose</param> 
        /// <param name="tcBackend">tcBackend is used to retrieve tcBackend purpose</param> 
        /// <param name="tcDbfalias">tcDbfalias is used to retrieve tcDbfalias purpose</param>
        /// <param name="tcMainstring">tcMainstring is used to retrieve tcMainstring purpose</param>
        /// <param name="tcSubstring">tcSubstring is used to retrieve tcSubstring purpose</param>
        /// <param name="tnIgnorestartdate">tnIgnorestartdate is used to retrieve tnIgnorestartdate purpose</param>
        /// <param name="tnIgnoreExchange">tnIgnoreExchange is used to retrieve tnIgnoreExchange purpose</param> 
        /// <param name="tnParticularexchange">tnParticularexchange is used to retrieve tnParticularexchange purpose</param>
        /// <param name="tcExchangecode">tcExchangecode is used to retrieve tcExchangecode purpose</param> 
        /// <param name="tnParticularbranch">tnParticularbranch is used to retrieve tnParticularbranch purpose</param> 
        /// <param name="tcBranchcode">tcBranchcode is used to retrieve tcBranchcode purpose</param> 
        /// <param name="tcFirmFilter">tcFirmFilter is used to retrieve tcFirmFilter purpose</param> 
        /// <param name="tnEconfirmFlag">tnEconfirmFlag is used to retrieve tnEconfirmFlag purpose</param> 
        /// <param name="tnPrintacctwithouttran">tnPrintacctwithouttran is used to retrieve tnPrintacctwithouttran purpose</param> 
        /// <param name="tcPreFinYear">tcPreFinYear is used to retrieve tcPreFinYear purpose</param> 
        /// <param name="tnShowLedgerDetails">tnShowLedgerDetails is used to retrieve tnShowLedgerDetails purpose</param> 
        /// <returns></returns>
        public DataSet getFinstatementWindow(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnorestartdate, int tnIgnoreExchange, int tnParticularexchange, String tcExchangecode, int tnParticularbranch, String tcBranchcode, string tcFirmFilter, int tnEconfirmFlag, int tnPrintacctwithouttran, String tcPreFinYear, int tnShowLedgerDetails = 0)
        {
            DataSet ds = new DataSet();
            // The new DAL object is stored in the financeScreenDal field rather than a local
            // variable, so that DisposeDataAccess in the finally block acts on the instance this
            // call created.
            this.financeScreenDal = new dalFinanceScreen(this.CurrUserObj);
            try
            {
                ds = this.financeScreenDal.GetFinancialstatement(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnorestartdate, tnIgnoreExchange, tnParticularexchange, tcExchangecode, tnParticularbranch, tcBranchcode, tcFirmFilter, tnEconfirmFlag, tnPrintacctwithouttran, tcPreFinYear, tnShowLedgerDetails);
                return ds;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Runs whether GetFinancialstatement returns or throws, after the DataSet to
                // return has been obtained.
                this.DisposeDataAccess();
            }
        }
        #endregion

        /// <summary>
        /// Pass-through to the DAL for client-segment activation rows; the parameters go through in
        /// the same order.
        /// </summary>
        public DataTable getclientsegactivate(Int32 tnAngleselection, Int32 tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring
       , string tcBackend, DateTime tdStartdate, DateTime tdEnddate, Int32 tnParticularexchange, String tcExchangecode, Int32 tnEconfirmFlag, Int32 tnPrintacctwithouttran, Int32 tnOnlyactiveclients)
        {
            DataTable ds = new DataTable();
            ds = new dalFinanceScreen(this.CurrUserObj).getclientsegactivate(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring
                        , tcBackend, tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tnEconfirmFlag, tnPrintacctwithouttran, tnOnlyactiveclients);
            return ds;
        }

        #region GetFinancialReportNameBll
        /// <summary>
        /// Writes the financial report data to an XML file and returns its name.
        /// </summary>
        /// <param name="objFinanceFilterCriteria">objFinanceFilterCriteria parameter is used to retrieve is FinanceFilterCriteria object purpose</param>
        /// <param name="objFinanceGridCriteria">objFinanceGridCriteria is used to retrieve is FinancialGridFilter object purpose</param>
        /// <returns></returns>
        public string GetFinancialReportNameBll(Model.FinanceFilterCriteria objFinanceFilterCriteria, Model.FinancialGridFilter objFinanceGridCriteria)
        {
            // The "N" format gives 32 hex digits with no hyphens; this string is both the XML file
            // name and the value returned to the caller.
            string fileGuid = Guid.NewGuid().ToString("N");
            DataTable dtClient = new DataTable();
            DataTable dtResult = new DataTable();
            DataSet dsExecuteData = new DataSet();
            DataSet dsBaseData = new DataSet();
            DataTable dtClientSegment = new DataTable();
            string sSetClientCodes = "";
            // strSub is trimmed on the caller's filter object itself, so the trimmed value is
            // visible after the call.
            objFinanceGridCriteria.strSub = objFinanceGridCriteria.strSub.Trim();
            // Sort flag is 1 for "Account Name" and 2 otherwise, unlike getClientListDOS, which
            // uses 0.
            dtClient = new bllFinanceScreen(this.CurrUserObj).getClientprintinformation(objFinanceGridCriteria.strSub, objFinanceFilterCriteria.SortingBy == "Account Name" ? 1 : 2, objFinanceFilterCriteria.StartDate, objFinanceFilterCriteria.EndDate, objFinanceFilterCriteria.OnlyClient, objFinanceFilterCriteria.AngleSelectionClient, objFinanceFilterCriteria.EntireExchange, objFinanceFilterCriteria.ExchangeName, "", objFinanceFilterCriteria.PrintWithoutTxn, objFinanceGridCriteria.tnEconfirmFlag, objFinanceGridCriteria.tnOnlyactiveclients);
            // With no client rows the DataSet stays empty, but it is still written as an XML file
            // and its name returned.
            if (dtClient.Rows.Count > 0)
            {
                if (objFinanceFilterCriteria.EntireAccounts == 1)
                {
                    // EntireAccounts clears the main filter so the statement query is not
                    // restricted to listed codes.
                    objFinanceGridCriteria.strMain = "";
                }
                else if (objFinanceFilterCriteria.EntireRange == 1 || objFinanceFilterCriteria.EntireAlphabeticalSelect == 1)
                {
                    string sClientCodes = string.Empty;
                    foreach (DataRow dr in dtClient.Rows)
                    {
                        sClientCodes += string.Format("'{0}',", Convert.ToString(dr["AccountCode"]).Trim().Replace("'", "''"));
                    }

                    if (sClientCodes.Length > 0)
                        sClientCodes = string.Format("( {0} )", sClientCodes.Remove(sClientCodes.Length - 1, 1));
                    objFinanceGridCriteria.strMain += sClientCodes;
                }

                // The substring argument is empty and the ledger-details flag is 0, so only the
                // main filter built above narrows the statement.
                dsExecuteData = new bllFinanceScreen(this.CurrUserObj).getFinstatementWindow(objFinanceGridCriteria.StartDate, objFinanceGridCriteria.EndDate, objFinanceGridCriteria.IgnoreFirmNumber, objFinanceGridCriteria.AngleSelection
                                                           , objFinanceGridCriteria.DataSessionID, objFinanceGridCriteria.strBackEnd, objFinanceGridCriteria.strDbFalias, objFinanceGridCriteria.strMain, ""
                                                            , objFinanceGridCriteria.IgnoreStartDate, objFinanceGridCriteria.IgnoreExchange, objFinanceGridCriteria.PerticularExchange, objFinanceGridCriteria.ExchangeName, objFinanceGridCriteria.PerticularBranch, objFinanceGridCriteria.BranchCode, objFinanceGridCriteria.FirmCodes, objFinanceGridCriteria.tnEconfirmFlag, objFinanceFilterCriteria.PrintWithoutTxn, objFinanceGridCriteria.PreFinancialYear, 0);

                // Copy is needed because Tables[0] already belongs to dsExecuteData, and a
                // DataTable cannot be added to a second DataSet.
                dtResult = dsExecuteData.Tables[0].Copy();
                dsBaseData.Tables.Add(dtClient);
                dsBaseData.Tables[0].TableName = "getclientlisttable";
                dsBaseData.Tables.Add(dtResult);
                dsBaseData.Tables[1].TableName = "FinancialStatement";
                var column1 = new DataColumn[1];
                // AccountCode becomes the primary key of the client table, so the fetched account
                // codes must be unique or setting the key fails.
                column1[0] = dsBaseData.Tables[0].Columns["AccountCode"];
                dsBaseData.Tables[0].PrimaryKey = column1;
                DataRelation objRelations1;
                // The relation is created with createConstraints false, so statement rows whose
                // AccountCode has no client row are still accepted; the relation name ClientInfo
                // and the table names are written into the XML schema.
                objRelations1 = new DataRelation("ClientInfo", dsBaseData.Tables[0].Columns["AccountCode"], dsBaseData.Tables[1].Columns["AccountCode"], false);
                dsBaseData.Relations.Add(objRelations1);

                // Confirmation mode adds a third table, Clientsegment, related to the client table
                // on AccountCode in the same way; the filter given to it has glMstcode renamed to
                // AccountCode.
                if (Convert.ToInt16(objFinanceFilterCriteria.FinConfirmation) == 1)
                {
                    string sClientsegment11 = "";
                    if (sSetClientCodes.Length > 0)
                        sClientsegment11 = objFinanceGridCriteria.strMain.Replace(sSetClientCodes, "");
                    else
                        sClientsegment11 = objFinanceGridCriteria.strMain;
                    sClientsegment11 = sClientsegment11.Replace("glMstcode", "AccountCode");
                    // Angle 2, backend "ldmast" and an empty alias are fixed here; only the dates,
                    // exchange and flags come from the caller's criteria.
                    dtClientSegment = new bllFinanceScreen(this.CurrUserObj).getclientsegactivate(2, 0, "", sClientsegment11, "", "ldmast", objFinanceFilterCriteria.StartDate, objFinanceFilterCriteria.EndDate, objFinanceFilterCriteria.EntireExchange, objFinanceFilterCriteria.ExchangeName, objFinanceGridCriteria.tnEconfirmFlag, objFinanceFilterCriteria.PrintWithoutTxn, objFinanceGridCriteria.tnOnlyactiveclients);
                    dsBaseData.Tables.Add(dtClientSegment);
                    dsBaseData.Tables[2].TableName = "Clientsegment";
                    DataRelation objRelations3;
                    objRelations3 = new DataRelation("ClientSegMent", dsBaseData.Tables[0].Columns["AccountCode"], dsBaseData.Tables[2].Columns["AccountCode"], false);
                    dsBaseData.Relations.Add(objRelations3);
                }
            }

            // The file is written under the Reports folder of the application base directory with
            // WriteSchema, so the table names, key and relations travel with the data.
            string pathString = string.Format(@"{0}\Reports\", AppDomain.CurrentDomain.BaseDirectory);
            dsBaseData.WriteXml(bllBase.PathCombine(pathString, fileGuid + ".xml"), XmlWriteMode.WriteSchema);
            return fileGuid;
        }
        #endregion

        #region GetFinancialGrid

        /// <summary>
        /// Gets the client print information.
        /// </summary>
        /// <returns></returns>
        public DataTable getClientprintinformation(string tcClientFilter, Int32 _SortOrder, DateTime tdStartdate, DateTime tdEnddate, Int32 tnOnlyclients, Int32 tnAngleSelection, int tnParticularexchange, String tcExchangecode, string tcMainstring, Int32 tnPrintacctwithouttran, Int32 tnEconfirmFlag, Int32 tnOnlyactiveclients)
        {
            // The DAL takes the main string before the exchange arguments, unlike this method's
            // parameter order.
            DataTable ds = new dalLDClassLibrary(this.CurrUserObj).getClientprintinformation(tcClientFilter, _SortOrder, tdStartdate, tdEnddate, tnOnlyclients, tnAngleSelection, tcMainstring, tnParticularexchange, tcExchangecode, tnPrintacctwithouttran, tnEconfirmFlag, tnOnlyactiveclients);
            return ds;
        }
        #endregion

        /// <summary>
        /// Returns opening balances from a UNION ALL query: the GLTRAN1 row for the start date and
        /// firm, plus FinalSum DOPENING rows for every group other than the given client and, when
        /// margin is included and a margin account exists, other than that account too.
        /// </summary>
        public DataTable getOpeningBalance(string tcMainstring,Int32 _isIncludeMargin,string _ClientCode, string _AdditionalFilter, DateTime _StartDate)
        {
            DataSet objDTget = new DataSet();
            DataTable objDT = new DataTable();
            List<Model.ClientSubInfo> ObjSubinfo = new List<Model.ClientSubInfo>();
            string sqlSelect = string.Empty;
            // A null client code becomes empty, and single quotes are doubled so the code stays
            // inside its quoted SQL literal.
            string clientCode = (_ClientCode ?? string.Empty).Replace("'", "''");
            try
            {
                sqlSelect = " SELECT PRVAMT-PRVBALANCE AS OPENING ";
                // The date is inlined as an unquoted eight-digit yyyyMMdd number, so TRNDATE is
                // compared as a number in that form.
                sqlSelect += string.Format(" FROM GLTRAN1 WHERE TRNDATE={0}", _StartDate.ToString("yyyyMMdd"));
                // The first four characters of the user's FinancialYear are used as the database
                // name whose GLFAMLY supplies the company code.
                sqlSelect += string.Format(" AND COMPANYCODE=(SELECT TOP 1 COMPANYCODE FROM {0}..GLFAMLY)", CurrUserObj.FinancialYear.Substring(0, 4));
                // _AdditionalFilter is appended verbatim after the firm number, so it must start
                // with its own connector such as AND.
                sqlSelect += string.Format(" AND FIRMNO={0} {1}", CurrUserObj.FirmNumber, _AdditionalFilter);
                if (_isIncludeMargin == 1)
                {
                    // Sub-account info is read only for the margin case; only the first row's
                    // ClientFOMarac is used, and an empty value or no rows falls back to excluding
                    // just the client.
                    objDT = new dalFinanceScreen(this.CurrUserObj).getClientSubInfo(6, 1, "", tcMainstring, "", "ldmast");
                    ObjSubinfo = FillSubAccounts(objDT);
                    if (ObjSubinfo.Count > 0)
                    {
                        if (ObjSubinfo[0].ClientFOMarac != string.Empty)
                        {
                            sqlSelect += string.Format(" union All SELECT DOPENING AS OPENING FROM FinalSum  WHERE CGROP<>'{0}' AND CGROP<>'{1}'", clientCode, (ObjSubinfo[0].ClientFOMarac ?? string.Empty).Replace("'", "''"));
                            objDTget = new dalFinanceScreen(this.CurrUserObj).getFinalSumAccCriteria(sqlSelect);
                        }
                        else
                        {
                            sqlSelect += string.Format(" union All SELECT DOPENING AS OPENING FROM  FinalSum  WHERE CGROP<>'{0}'", clientCode);
                            objDTget = new dalFinanceScreen(this.CurrUserObj).getFinalSumAccCriteria(sqlSelect);
                        }
                    }
                    else
                    {
                        sqlSelect += string.Format(" union All SELECT DOPENING AS OPENING FROM  FinalSum  WHERE CGROP<>'{0}'", clientCode);
                        objDTget = new dalFinanceScreen(this.CurrUserObj).getFinalSumAccCriteria(sqlSelect);
                    }
                }
                else
                {
                    sqlSelect += string.Format(" union All SELECT DOPENING AS OPENING FROM  FinalSum  WHERE CGROP<>'{0}'", clientCode);
                    objDTget = new dalFinanceScreen(this.CurrUserObj).getFinalSumAccCriteria(sqlSelect);
                }
            }
            finally
            {
            }
            // Only the first table of the query result is returned.
            return objDTget.Tables[0];
        }

        /// <summary>
        /// Builds the flat financial report list: client rows and statement rows are fetched with
        /// the same filter handling as GetFinancialReportNameBll, then each statement row is turned
        /// into a report entity enriched from the matching client.
        /// </summary>
        public List<Model.FinancialReportEntity> getReportWithoutConfirm(Model.FinancialGridFilter objFinancialGridFilter, Model.FinanceFilterCriteria objFinanceFilterCriteria)
        {
            List<Model.FinancialReportEntity> lstBalanceSelect = new List<Model.FinancialReportEntity>();
            objFinancialGridFilter.strSub = objFinancialGridFilter.strSub.Trim();
            var resultDt = this.getClientprintinformation(objFinancialGridFilter.strSub, (objFinanceFilterCriteria.SortingBy == "Account Name" ? 1 : 2), objFinanceFilterCriteria.StartDate, objFinanceFilterCriteria.EndDate, objFinanceFilterCriteria.OnlyClient, objFinanceFilterCriteria.AngleSelectionClient, objFinanceFilterCriteria.tnParticularExchange, objFinanceFilterCriteria.ExchangeName, "", objFinanceFilterCriteria.PrintWithoutTxn, objFinancialGridFilter.tnEconfirmFlag, objFinancialGridFilter.tnOnlyactiveclients);
            // The client list is mapped before the row check, so it exists even when no rows came
            // back; with no rows the method returns an empty list.
            var objgetClientlisttableList = bllCommon.FillgetClientListTablePrint(resultDt);
            if (resultDt.Rows.Count > 0)
            {
                if (objFinanceFilterCriteria.EntireAccounts == 1)
                {
                    objFinancialGridFilter.strMain = "";
                }
                else if (objFinanceFilterCriteria.EntireRange == 1 || objFinanceFilterCriteria.EntireAlphabeticalSelect == 1)
                {
                    string sClientCodes = String.Empty;
                    foreach (DataRow dr in resultDt.Rows)
                    {
                        sClientCodes += string.Format("'{0}',", Convert.ToString(dr["AccountCode"]).Trim().Replace("'", "''"));
                    }

                    if (sClientCodes.Length > 0)
                        sClientCodes = string.Format("( {0} )", sClientCodes.Remove(sClientCodes.Length - 1, 1));
                    objFinancialGridFilter.strMain += sClientCodes;
                }

                var dsExecuteData = this.getFinstatementWindow(objFinancialGridFilter.StartDate, objFinancialGridFilter.EndDate, objFinancialGridFilter.IgnoreFirmNumber, objFinancialGridFilter.AngleSelection
                                                           , objFinancialGridFilter.DataSessionID, objFinancialGridFilter.strBackEnd, objFinancialGridFilter.strDbFalias, objFinancialGridFilter.strMain, ""
                                                            , objFinancialGridFilter.IgnoreStartDate, objFinancialGridFilter.IgnoreExchange, objFinancialGridFilter.PerticularExchange, objFinancialGridFilter.ExchangeName, objFinancialGridFilter.PerticularBranch, objFinancialGridFilter.BranchCode, objFinancialGridFilter.FirmCodes, objFinancialGridFilter.tnEconfirmFlag, objFinanceFilterCriteria.PrintWithoutTxn, objFinancialGridFilter.PreFinancialYear, 0);

                // Distinct CSGROP keys are taken in order of first appearance, and each group's
                // rows are emitted together in their original order, so the output is grouped by
                // CSGROP.
                var objFinancialStatement = FillFinancialGrid(dsExecuteData.Tables[0]);
                var gp1 = objFinancialStatement.GroupBy(bi => bi.CSGROP).Select(a => a.Key);
                gp1.ToList().ForEach(d =>
                  {
                      var groupChilds = objFinancialStatement.Where(dj => dj.CSGROP == d).ToList();
                      groupChilds.ForEach(gp =>
                       {
                           // Each lookup matches AccountCode to CGROP; with no match the segment
                           // reads "---NO SEGMENT ASSOCIATED---", the name becomes the trimmed
                           // code followed by " - " and nothing, and Approval is 0; Approval is 1
                           // only when the matching client's iApproval is true.
                           lstBalanceSelect.Add(new Model.FinancialReportEntity
                           {
                               CSGROP = gp.CSGROP,
                               SegmentName = string.IsNullOrEmpty(objgetClientlisttableList.Find(x => x.AccountCode == gp.CGROP)?.Segment) ? "---NO SEGMENT ASSOCIATED---" : objgetClientlisttableList.Find(x => x.AccountCode == gp.CGROP).Segment,
                               AccountName = string.IsNullOrEmpty(gp.CGROP) ? string.Empty : gp.CGROP.Trim() + " - " + objgetClientlisttableList.Find(x => x.AccountCode == gp.CGROP)?.AccountName,
                               OpeningBalance = gp.DOPENING,
                               DRAmount = gp.DTDMDR,
                               CRAmount = gp.DTDMCR,
                               CloseBalance = gp.DTDCLOSE,
                               Approval = objgetClientlisttableList.Find(x => x.AccountCode == gp.CGROP)?.iApproval == true ? 1 : 0,
                           });

                       });

                  });
            }
            return lstBalanceSelect;
        }
    }
}
