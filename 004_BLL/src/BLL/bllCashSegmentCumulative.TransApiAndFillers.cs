/*
 * Serves cash-segment cumulative data to callers in three forms: JSON strings for API calls,
 * DataTables or compressed lists for reports and client lists, and typed model lists built from
 * DataTable rows. The API path first resolves the client code through dalBritevanApi and reads the
 * client's name to build a tilde-separated filter. It then writes its whole argument list to a
 * file under DownloadPath, runs getCashSegmentCumulative and converts the result to JSON. Most
 * methods assign the shared cashSegmentDal field before use, and several release it through
 * ReleaseDal in finally. The Fill methods read columns by name, so each input table must carry
 * every column its mapper reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using Model;
using DAL;

namespace BLL
{
    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {
        /// <summary>
        /// Builds a cumulative cash ledger for one client between two dates and returns it as JSON.
        /// The integer switches count as on only when they equal exactly 1. tlCash chooses the
        /// tnFarovelength value: 1 when true, 32 when false. All other query arguments are fixed
        /// inside the method.
        /// </summary>
        public string getCashPlustTransDetails_Api(string tcClientcode, DateTime tdStartdate, DateTime tdEnddate, bool tlCash, DateTime tdMarketdate, int tnIgnorebroughtforward, int tnIncludecharges)
        {
            // Both DAL objects are created outside the try so that the finally block can dispose
            // them whether the query succeeds or throws.
            DAL.dalBritevanApi objCashSegmentCumulative = new DAL.dalBritevanApi(CurrUserObj);
            DAL.dalService1 objdalService1 = new DAL.dalService1(CurrUserObj);


            try
            {
                string pOutputType;
                string tcHavingFilter = string.Empty;
                string filter = string.Empty;
                // From here on, the value returned by getClientcode replaces the caller's code in
                // both the name lookup and the filter string.
                tcClientcode = objCashSegmentCumulative.getClientcode(tcClientcode);

                // A null code becomes an empty string, and each single quote is doubled to keep it
                // inside the SQL literal. For example, A'01 is written as 'A''01'. The firm number
                // is appended without quotes.
                string sql = "SELECT clientname FROM p_clientmaster WHERE firmnumber=" + CurrUserObj.FirmNumber + " AND clientcode='" + (tcClientcode ?? string.Empty).Replace("'", "''") + "'";

                DataTable dtCS_passbook = objdalService1.LDDataTable(CurrUserObj.UserName, CurrUserObj.Password, CurrUserObj.DataString, sql);
                // The filter is built only when the client row exists, in the form code~name~2,
                // for example A001~Name~2. If no row matches, an empty filter is passed on to the
                // cumulative query.
                if (dtCS_passbook.Rows.Count > 0)
                    filter = tcClientcode + "~" + Convert.ToString(dtCS_passbook.Rows[0]["clientname"]) + "~2";

                // The rows are cleared so the same variable can later hold the result of
                // getCashSegmentCumulative.
                dtCS_passbook.Clear();

                // Only 1 maps to true. Values such as 0, 2 or -1 all give false, so the
                // brought-forward balance is ignored only when the caller passes exactly 1.
                int tnIgnorebroughtforwardOrg = tnIgnorebroughtforward; bool tnIgnorebroughtforward_sp = (tnIgnorebroughtforwardOrg == 1 ? true : false);


                string tcMainstring = string.Empty;
                string tcSubstring = string.Empty;
                string tcBackend = string.Empty;
                string tcFirmFilter = CurrUserObj.FirmNumber;
                string tcClientFilter = string.Empty;
                string tcScripFilter = string.Empty;
                string tcFoTransactiontype = string.Empty;
                string tcCashTransactiontype = string.Empty;
                // A fixed, dot-separated list of transaction type codes, always passed as
                // tcTransactiontype regardless of the caller's arguments.
                string tcTransactiontype = "3000.3003.3004.3005.3006.3007.3008.3009.";
                string tcRemarkFilter = string.Empty;
                // As with brought-forward, only 1 turns charges on. The same flag also decides the
                // column rename after the query.
                bool tnIncludecharges_FO = (tnIncludecharges == 1 ? true : false);
                int tnApplystructureon = 1;
                int tnDatasessionid = 9999999;
                int tnStartsettlement = 1;
                // The cash flag is translated to the integer the DAL expects: true gives 1 and
                // false gives 32.
                int tnFarovelength = tlCash ? 1 : 32;
                int tnAngleselection = 0;
                int tnIgnoreexchange = 0;
                int tnIgnorefirmnumber = 0;
                int tnEndsettlement = 0;
                int tnEntireExchange = 1;
                int tnEntirebooktype = 1;
                // A fresh GUID makes the generated string different on every call.
                string xmlstring = string.Format("<bllCashSegmentCumulative guid={0}>", Guid.NewGuid()) + "<pcBackend>";
                string _outfilename = bllBase.getDownloadPath("", false) + xmlstring;

                // Records every argument in exactly the order getCashSegmentCumulative receives
                // them, separated by DALCommon.XMLCL. DateTime and bool values use their default
                // ToString forms, so dates follow the current culture and flags appear as True or
                // False.
                DAL.DALHelper.FileWrite(DownloadPath, "<pnApplystructureon>" + tnApplystructureon.ToString() + LD.FormattedPublish.DALCommon.XMLCL + tcBackend + LD.FormattedPublish.DALCommon.XMLCL + tnEntireExchange.ToString() + LD.FormattedPublish.DALCommon.XMLCL + tcMainstring + LD.FormattedPublish.DALCommon.XMLCL + tnEntirebooktype.ToString() + LD.FormattedPublish.DALCommon.XMLCL + tnDatasessionid.ToString() + LD.FormattedPublish.DALCommon.XMLCL + tdStartdate.ToString() + LD.FormattedPublish.DALCommon.XMLCL + tdEnddate.ToString() + LD.FormattedPublish.DALCommon.XMLCL + tnIgnoreexchange.ToString() + LD.FormattedPublish.DALCommon.XMLCL + tnFarovelength.ToString() + LD.FormattedPublish.DALCommon.XMLCL + tnAngleselection.ToString() + LD.FormattedPublish.DALCommon.XMLCL + tcRemarkFilter + LD.FormattedPublish.DALCommon.XMLCL + tcScripFilter + LD.FormattedPublish.DALCommon.XMLCL + tcHavingFilter + LD.FormattedPublish.DALCommon.XMLCL + tnStartsettlement.ToString() + LD.FormattedPublish.DALCommon.XMLCL + tcClientFilter + LD.FormattedPublish.DALCommon.XMLCL + tcSubstring + LD.FormattedPublish.DALCommon.XMLCL + tnIgnorebroughtforward_sp.ToString() + LD.FormattedPublish.DALCommon.XMLCL + filter + LD.FormattedPublish.DALCommon.XMLCL + tnIgnorefirmnumber.ToString() + LD.FormattedPublish.DALCommon.XMLCL + tnEndsettlement.ToString() + LD.FormattedPublish.DALCommon.XMLCL + tdMarketdate.ToString() + LD.FormattedPublish.DALCommon.XMLCL + tcFirmFilter + LD.FormattedPublish.DALCommon.XMLCL + tcCashTransactiontype + LD.FormattedPublish.DALCommon.XMLCL + tcFoTransactiontype + LD.FormattedPublish.DALCommon.XMLCL + tcTransactiontype + LD.FormattedPublish.DALCommon.XMLCL + tnIncludecharges_FO.ToString());
                writeProgresFile("Exelcue");
                // Overwrites the shared cashSegmentDal field with a new DAL object for the current
                // user.
                cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);
                // The result replaces the cleared name-lookup table. The trailing 1 and the out
                // parameter are part of the DAL's signature.
                dtCS_passbook = cashSegmentDal.getCashSegmentCumulative(tnApplystructureon, tcBackend, tnEntireExchange, tcMainstring, tnEntirebooktype, tnDatasessionid, tdStartdate, tdEnddate, tnIgnoreexchange, tnFarovelength, tnAngleselection, tcRemarkFilter, tcScripFilter, tcHavingFilter, tnStartsettlement, tcClientFilter, tcSubstring, tnIgnorebroughtforward_sp, filter, tnIgnorefirmnumber, tnEndsettlement, tdMarketdate, tcFirmFilter, tcCashTransactiontype, tcFoTransactiontype, tcTransactiontype, tnIncludecharges_FO, out pOutputType, 1);

                // Renames BillableCharges to ChargesForMTD only when four conditions all hold: the
                // table exists, it has rows, charges were requested and the column is present.
                // With charges off, or with an empty result, the JSON keeps the DAL's original
                // column name.
                if ((dtCS_passbook != null && dtCS_passbook.Rows.Count > 0) && (tnIncludecharges_FO) && dtCS_passbook.Columns.Contains("BillableCharges"))
                {
                    dtCS_passbook.Columns["BillableCharges"].ColumnName = "ChargesForMTD";
                }
                writeProgresFile("Cash" + tlCash.ToString());
                writeProgresFile(dtCS_passbook.Rows.Count.ToString());
                writeProgresFile(tlCash.ToString());
                // Serialises the table through bllCommon.DataTableToJsonObj, so the JSON keys are
                // the table's column names, including any rename above.
                return bllCommon.DataTableToJsonObj(dtCS_passbook);
            }
            catch (Exception ex)
            {
                // The message and stack trace are logged before rethrowing. Callers then receive a
                // plain Exception whose message carries both.
                writeProgresFile(ex.Message + ex.StackTrace);
                throw new Exception(ex.Message + ex.StackTrace);
            }
            finally
            {
                // Runs on success and on failure, so neither DAL object outlives the call.
                objCashSegmentCumulative.Dispose();
                objCashSegmentCumulative = null;

                objdalService1.Dispose();
                objdalService1 = null;
            }
        }
        /// <summary>
        /// Returns one client's master details as JSON. The details are the client's own fields
        /// plus the names of its team, branch, family group and linked employees, all looked up
        /// within the current user's firm.
        /// </summary>
        public string getclientinfo_api(string tcClientcode)
        {
            string tcQuerry = string.Empty;

            DAL.dalLDClassLibrary DALobj = new DAL.dalLDClassLibrary(CurrUserObj);
            try
            {
                // LEFT(clientcode,2) is both selected as clientteam and used as the join key to
                // the team row. A client code AB123, for example, is matched to the team whose
                // SBUCode is AB.
                tcQuerry = tcQuerry + "SELECT LEFT(p_clientmaster.clientcode,2) AS clientteam, p_clientmaster.InvType, ";
                tcQuerry = tcQuerry + "p_clientmaster.CCEmailId, p_clientmaster.BMEmailId, ";
                tcQuerry = tcQuerry + "p_clientmaster.firmnumber,p_clientmaster.SegmentCode AS SegmentCode, p_clientmaster.clientcode AS clientcode, p_clientmaster.clientname AS clientname, p_clientmaster.Pan AS Pan,  ";
                tcQuerry = tcQuerry + "p_clientmaster.branchcode AS branchcode, p_branchmaster.branchname AS branchname, p_clientmaster.SBUCode AS SBU, p_clientmaster.familygrp AS familygrp, p_familygroup.familyname AS familyname,  ";
                tcQuerry = tcQuerry + "p_clientmaster.RMCode AS RM, p_clientmaster.BMCode, Team.SBUName AS teamname,  ";
                tcQuerry = tcQuerry + "BM.EmpName AS BMName, CC.EmpName AS CCName, RM.EmpName AS RMName,  ";
                tcQuerry = tcQuerry + "SBU.EmpName AS SBUNAme, a.EmpName AS OpsName ";
                tcQuerry = tcQuerry + "FROM  p_clientmaster  INNER JOIN ";
                // This join is INNER, so a client whose first two code characters match no
                // p_bpmaster SBUCode in the same firm returns no row at all.
                tcQuerry = tcQuerry + "p_bpmaster Team ON  p_clientmaster.firmnumber = Team.firmnumber and LEFT(p_clientmaster.clientcode,2) = Team.SBUCode  LEFT OUTER JOIN ";
                tcQuerry = tcQuerry + "p_BPMaster ON  p_clientmaster.firmnumber = p_BPMaster.firmnumber and left(p_clientmaster.clientcode,2) = p_BPMaster.SBUCode ";
                tcQuerry = tcQuerry + "LEFT OUTER JOIN ";
                // Each employee alias joins p_bpMaster on a different client column (BMCode,
                // CCCode, RMCode, SBUCode, OpsExec). Because these joins are LEFT OUTER, a missing
                // employee gives a null name instead of dropping the client.
                tcQuerry = tcQuerry + "  p_bpMaster BM ON  p_clientmaster.firmnumber = BM.firmnumber and p_clientmaster.BMCode = BM.EmpCode ";
                tcQuerry = tcQuerry + " LEFT OUTER JOIN ";
                tcQuerry = tcQuerry + "  p_bpMaster CC ON  p_clientmaster.firmnumber = CC.firmnumber and p_clientmaster.CCCode = CC.EmpCode ";
                tcQuerry = tcQuerry + " LEFT OUTER JOIN ";
                tcQuerry = tcQuerry + "  p_bpMaster RM ON  p_clientmaster.firmnumber = RM.firmnumber and p_clientmaster.RMCode = RM.EmpCode ";
                tcQuerry = tcQuerry + " LEFT OUTER JOIN ";
                tcQuerry = tcQuerry + "  p_bpMaster SBU ON  p_clientmaster.firmnumber = SBU.firmnumber and p_clientmaster.SBUCode = SBU.EmpCode ";
                tcQuerry = tcQuerry + " LEFT OUTER JOIN ";
                tcQuerry = tcQuerry + " p_familygroup   ON  p_clientmaster.firmnumber= p_familygroup.firmnumber AND p_clientmaster.familygrp = p_familygroup.familycode ";
                tcQuerry = tcQuerry + " LEFT OUTER JOIN ";
                tcQuerry = tcQuerry + "  p_bpMaster a ON  p_clientmaster.firmnumber = a.firmnumber and p_clientmaster.OpsExec = a.EmpCode ";
                tcQuerry = tcQuerry + " LEFT OUTER JOIN ";
                tcQuerry = tcQuerry + " p_branchmaster  ON p_clientmaster.firmnumber=p_branchmaster.firmnumber AND p_clientmaster.branchcode=p_branchmaster.branchcode ";

                // The client code is quoted with apostrophes doubled, and a null code becomes an
                // empty string. Every join and the filter are also limited to the user's firm
                // number.
                tcQuerry = tcQuerry + "WHERE p_clientmaster.clientcode='" + (tcClientcode ?? string.Empty).Replace("'", "''") + "' AND p_clientmaster.firmnumber=" + CurrUserObj.FirmNumber + "";
                DataTable dtTable = DALobj.LD_DataTable(tcQuerry, true);
                return bllCommon.DataTableToJsonObj(dtTable);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Disposes the DAL object whether the query succeeds or throws.
                DALobj.Dispose();
                DALobj = null;
            }
        }
        /// <summary>
        /// Passes report arguments straight to getCashPlusTransaction and returns its table. The
        /// only changes are to the client and scrip filters, which depend on EntireClients.
        /// nAccessFrom defaults to 1 and is forwarded unchanged.
        /// </summary>
        public DataTable getCashPlustTransReport(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
                                    int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange, string tchavingfilter, string tcCashTransactiontype,
                                    string tcFoTransactiontype, bool tlIgnorebroughtforward, string tcClientfilter, string tcFirmFilter, string tcProductfilter, string tcScripFilter, string OptType, int EntireClients
                                    , int nAccessFrom = 1)
        {
            string clientfilter = string.Empty;
            string scripfilter = string.Empty;
            System.Data.DataTable _dt;
            try
            {

                // EntireClients equal to 1 blanks both filters whatever the caller supplied, so
                // the report covers all clients. Any other value, such as 0, passes tcClientfilter
                // and tcScripFilter through as given.
                if (EntireClients == 1)
                {
                    clientfilter = ""; scripfilter = "";

                }
                else { clientfilter = tcClientfilter; scripfilter = tcScripFilter; }

                cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);
                _dt = cashSegmentDal.getCashPlusTransaction(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate,
                       tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter, tcCashTransactiontype,
                       tcFoTransactiontype, tlIgnorebroughtforward, clientfilter, tcFirmFilter, tcProductfilter, scripfilter, OptType, nAccessFrom);

                return _dt;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // ReleaseDal runs after the table is obtained and also when the DAL call throws.
                ReleaseDal();
            }
        }

        /// <summary>
        /// Returns the client list as a compressed list of account objects. If ClientListFile.xml
        /// exists in the download folder, its rows are used and the four arguments are not applied.
        /// Otherwise the list comes from getClientList.
        /// </summary>
        public Model.clsZipFile getCashSegmentClientList(int _Angleselection, string _Ordercriteria, string _MainString, string _tcFirmFilter)
        {
            try
            {
                System.Data.DataTable dtClientNames = new DataTable();

                cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);
                // The cached file takes priority whenever it exists. Its content must therefore
                // contain the columns that FillAccounts reads.
                if (File.Exists(bllBase.getDownloadPath("", false) + "ClientListFile.xml"))
                    dtClientNames.ReadXml(bllBase.getDownloadPath("", false) + "ClientListFile.xml");
                else
                    dtClientNames = cashSegmentDal.getClientList(_Angleselection, _Ordercriteria, _MainString, _tcFirmFilter);
                // A new instance for the same user performs the row mapping. The columns it needs
                // are clientcode, clientname, pan, InvType, emailid, CCEmailId and BMEmailId.
                List<Model.getClientlisttable> lstgetClientlisttable = new bllCashSegmentCumulative(CurrUserObj).FillAccounts(dtClientNames);
                return Compressor.Execute<List<Model.getClientlisttable>>(lstgetClientlisttable, true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Returns the email status of each listed client for the CASH_SEGMENT_CMP report in
        /// compressed form. The same compressed list is also given through _ClientDet. The raw
        /// client table is saved to a uniquely named XML file in the download folder, and that file
        /// name is returned in p_OutputType.
        /// </summary>
        public Model.clsZipFile getCashSegmentClientPDFList(int _Angleselection, string _Ordercriteria, string _MainString, string _tcFirmFilter, out Model.clsZipFile _ClientDet, out string p_OutputType)
        {
            cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);

            try
            {
                System.Data.DataTable dt = cashSegmentDal.getClientList(_Angleselection, _Ordercriteria, _MainString, _tcFirmFilter);
                List<Model.EmailLogGrid> emailStatus = new List<Model.EmailLogGrid>();
                // fnEmailStatusSC works from the same client table that is saved to the file
                // below, so the status list and the file describe the same clients.
                emailStatus = new bllIntialMarginStatement(CurrUserObj).fnEmailStatusSC(dt, "CASH_SEGMENT_CMP");
                _ClientDet = Compressor.Execute<List<Model.EmailLogGrid>>(emailStatus, true, false, "");

                // The table name becomes the element name for each row in the XML written below.
                dt.TableName = "xxclientlist";

                // The name has the form bllCashSegmentCumulative_<guid>.xml, so concurrent calls
                // write separate files. Only this bare name, without the folder, is returned to
                // the caller.
                string xmlstring = string.Format("bllCashSegmentCumulative_{0}", Guid.NewGuid()) + ".xml";
                string _outfilename = bllBase.getDownloadPath("", false) + xmlstring;

                // Writing the schema with the data keeps column names and types, so the file can
                // be read back into a DataTable as it was.
                dt.WriteXml(_outfilename, XmlWriteMode.WriteSchema);
                p_OutputType = xmlstring;
                // Compresses the status list again, giving the same content that was placed in
                // _ClientDet.
                return Compressor.Execute<List<Model.EmailLogGrid>>(emailStatus, true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDal();
            }
        }

        /// <summary>
        /// Returns the DAL's client table unchanged. Because FillAccounts runs over it first, a
        /// table missing any account column throws before anything is returned.
        /// </summary>
        public DataTable getClientList(int _Angleselection, string _Ordercriteria, string _MainString, string _tcFirmFilter)
        {
            cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);

            try
            {
                System.Data.DataTable dt = cashSegmentDal.getClientList(_Angleselection, _Ordercriteria, _MainString, _tcFirmFilter);

                List<Model.getClientlisttable> lstgetClientlisttable = new bllCashSegmentCumulative(CurrUserObj).FillAccounts(dt);

                return dt;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDal();
            }
        }

        /// <summary>
        /// Picks the display name from the first available column in a fixed order. For
        /// CASH_TRANSFER or OPEN_POSITION the order starts with clientname. For any report type it
        /// then tries party, then name, and finally returns an empty string. For example,
        /// reportType LEDGER with both party and name present yields party.
        /// </summary>
        private string ReadFirstAvailableString(System.Data.DataTable table, System.Data.DataRow row, System.String reportType)
        {

            // clientname is read only for these two report types. Other types skip it even when
            // the column exists.
            if ((((reportType == "CASH_TRANSFER") || (reportType == "OPEN_POSITION")) && table.Columns.Contains("clientname")))
                return bllBase.String((row["clientname"]), true);
            else if ((table.Columns.Contains("party")))
                return bllBase.StringWithoutTrim((row["party"]), true);
            else if ((table.Columns.Contains("name")))
                return bllBase.StringWithoutTrim((row["name"]), true);
            else
                return "";
        }

        /// <summary>
        /// Chooses the address column with the same fallback pattern as the name. address is used
        /// only for CASH_TRANSFER (OPEN_POSITION does not qualify). After that come address1, then
        /// address2, then an empty string.
        /// </summary>
        private string ReadClientString(System.Data.DataTable table, System.Data.DataRow row, System.String reportType)
        {
            if ((reportType == "CASH_TRANSFER" && table.Columns.Contains("address")))
                return bllBase.String((row["address"]), true);
            else if ((table.Columns.Contains("address1")))
                return bllBase.StringWithoutTrim((row["address1"]), true);
            else if ((table.Columns.Contains("address2")))
                return bllBase.StringWithoutTrim((row["address2"]), true);
            else
                return "";
        }

        /// <summary>
        /// Maps each row to a getJobbingDeliverySC that holds only a name and an address, both
        /// chosen by the two readers above. An empty table yields an empty list.
        /// </summary>
        private System.Collections.Generic.List<Model.getJobbingDeliverySC> FillJobbingDeliveries(System.Data.DataTable table, System.String reportType)
        {
            System.Collections.Generic.List<Model.getJobbingDeliverySC> getJobbingDeliverySCsp_srlistClient = new System.Collections.Generic.List<Model.getJobbingDeliverySC>();
            try
            {
                getJobbingDeliverySCsp_srlistClient = table.Rows.Cast<DataRow>().Select(row => new Model.getJobbingDeliverySC()
                {
                    clientname = ReadFirstAvailableString(table, row, reportType),
                    address = ReadClientString(table, row, reportType),

                }).ToList();
            }
            finally
            {
            }
            return getJobbingDeliverySCsp_srlistClient;
        }

        /// <summary>
        /// Maps each row's exchangecode, exchangename and firmname to text. Unlike the other
        /// fillers, this one has no null check, so the table passed in must not be null.
        /// </summary>
        public System.Collections.Generic.List<Model.getExchangemaster> FillgetExchangemasterSC(System.Data.DataTable vDataTable)
        {
            System.Collections.Generic.List<Model.getExchangemaster> getExchangemasterSC = null;
            try
            {
                // ToString on a DBNull cell gives an empty string, so blank database values become
                // empty fields rather than null.
                getExchangemasterSC = vDataTable.Rows.Cast<DataRow>().Select(row => new Model.getExchangemaster()
                {
                    exchangecode = (row["exchangecode"]).ToString(),
                    exchangename = (row["exchangename"]).ToString(),
                    firmname = (row["firmname"]).ToString(),
                }).ToList();
            }
            finally
            {

            }
            return getExchangemasterSC;
        }
        /// <summary>
        /// Converts client rows to account objects. A null table returns null rather than an empty
        /// list, while an empty table returns an empty list.
        /// </summary>
        public System.Collections.Generic.List<Model.getClientlisttable> FillAccounts(System.Data.DataTable vDataTable)
        {
            System.Collections.Generic.List<Model.getClientlisttable> getAccountList = null;
            try
            {
                if (vDataTable != null)
                    getAccountList = vDataTable.Rows.Cast<DataRow>().Select(row => new Model.getClientlisttable
                    {
                        clientcode = (row["clientcode"]).ToString(),
                        clientname = (row["clientname"]).ToString(),
                        pan = (row["pan"]).ToString(),
                        InvType = (row["InvType"]).ToString(),
                        emailid = (row["emailid"]).ToString(),
                        CCEmailId = (row["CCEmailId"]).ToString(),
                        BMEmailId = (row["BMEmailId"]).ToString(),
                    }).ToList();
            }
            finally
            {
            }
            return getAccountList;
        }

        /// <summary>
        /// Maps settlement and payment rows, including bank, address and narration text, to
        /// CashSegmentCumulativeSC objects. A null table returns null.
        /// </summary>
        public System.Collections.Generic.List<Model.CashSegmentCumulativeSC> FillCashSegmentIncl(System.Data.DataTable loDataTable)
        {
            System.Collections.Generic.List<Model.CashSegmentCumulativeSC> getCashSegmentIncl = null;
            try
            {
                if (loDataTable != null)
                    getCashSegmentIncl = loDataTable.Rows.Cast<DataRow>().Select(loData => new Model.CashSegmentCumulativeSC()
                    {
                        settlementdate = bllBase.getDataRow(loData, "settlementdate").isDate() ? Convert.ToDateTime(bllBase.getDataRow(loData, "settlementdate")) : (DateTime?)null,
                        tDate = bllBase.getDataRow(loData, "tDate").isDate() ? Convert.ToDateTime(bllBase.getDataRow(loData, "tDate")) : (DateTime?)null,
                        ChqRefNo = loData["ChqRefNo"].ToString(),
                        calcpage = (int)(loData["calcpage"]),
                        calcline = (int)(loData["calcline"]),
                        printheader = (int)(loData["printheader"]),
                        actualrate = (int)(loData["actualrate"]),
                        settlementRate = (int)(loData["settlementRate"]),
                        headerfootercode = (loData["headerfootercode"]).ToString(),
                        narration1 = (loData["narration1"]).ToString(),
                        narration2 = (loData["narration2"]).ToString(),
                        firmAddress = (loData["firmAddress"]).ToString(),
                        firmName = (loData["firmName"]).ToString(),
                        exchangename = (loData["exchangename"]).ToString(),
                        exchangecode = (loData["exchangecode"]).ToString(),
                        clientname = (loData["clientname"]).ToString(),
                        clientcode = (loData["clientcode"]).ToString(),
                        narration = (loData["narration"]).ToString(),
                        remark1 = (loData["remark1"]).ToString(),
                        remark2 = (loData["remark2"]).ToString(),
                        InFavourOf = (loData["InFavourOf"]).ToString(),
                        addressline1 = (loData["addressline1"]).ToString(),
                        addressline2 = (loData["addressline2"]).ToString(),
                        addressline3 = (loData["addressline3"]).ToString(),
                        bankname = (loData["bankname"]).ToString(),
                        bankbranch = (loData["bankbranch"]).ToString(),
                        bankaccountnumber = (loData["bankaccountnumber"]).ToString(),
                        bankcity = (loData["bankcity"]).ToString(),
                        bankifsc = (loData["bankifsc"]).ToString(),
                        bankmicr = (loData["bankmicr"]).ToString(),
                        emailid = (loData["emailid"]).ToString(),
                        CCEmailId = (loData["CCEmailId"]).ToString(),
                        BMEmailId = (loData["BMEmailId"]).ToString(),
                        PrintBankAccount = (loData["PrintBankAccount"]).ToString(),
                        NumberInWords = (loData["NumberInWords"]).ToString(),
                        TRNAmt = Convert.ToDouble(loData["TRNAmt"]),
                        trnamount = Convert.ToDouble(loData["trnamount"]),
                        Amount = Convert.ToDouble(loData["Amount"]),
                        brokgst = FormatNumber(bllBase.Double(bllBase.getDataRow(loData, "NonAdjGSTMonth")), 2),
                        otherExchangeCharges = FormatNumber(bllBase.Double(bllBase.getDataRow(loData, "otherExchangeCharges")), 2),
                        debitcredit = (loData["debitcredit"]).ToString(),
                        networth = Convert.ToDouble(loData["networth"]),
                    }).ToList();
            }
            finally
            {
            }
            return getCashSegmentIncl;
        }

        /// <summary>
        /// Maps ledger rows to CashSegmentCumulativeSC objects. Amounts go through bllBase.Double,
        /// and several are also passed through FormatNumber. A null table returns null.
        /// </summary>
        public System.Collections.Generic.List<Model.CashSegmentCumulativeSC> FillCashSegment(System.Data.DataTable loDataTable)
        {
            System.Collections.Generic.List<Model.CashSegmentCumulativeSC> getCashSegment = null;
            try
            {
                if (loDataTable != null)
                    getCashSegment = loDataTable.Rows.Cast<DataRow>().Select(loData => new Model.CashSegmentCumulativeSC()
                    {
                        LedgerID = loData["LedgerID"].isInt() ? Convert.ToInt32(loData["LedgerID"]) : 0,
                        settlementdate = bllBase.getDataRow(loData, "settlementdate").isDate() ? Convert.ToDateTime(bllBase.getDataRow(loData, "settlementdate")) : (DateTime?)null,
                        tDate = bllBase.getDataRow(loData, "tDate").isDate() ? Convert.ToDateTime(bllBase.getDataRow(loData, "tDate")) : (DateTime?)null,

                        RepairExclDebit = Convert.ToDouble(FormatNumber(bllBase.Double(bllBase.getDataRow(loData, "RepairExclDebit")), 2)),
                        RepairExclCredit = Convert.ToDouble(FormatNumber(bllBase.Double(bllBase.getDataRow(loData, "RepairExclCredit")), 2)),
                        NetAmountMTD = Convert.ToDouble((FormatNumber(bllBase.Double(bllBase.getDataRow(loData, "NetAmountMTD")), 2)).ToString("f2")),
                        NetdayAmount = (bllBase.Double(bllBase.getDataRow(loData, "NetdayAmount"))),

                        BroughtForward = bllBase.Double(loData["BroughtForward"]),
                        SelfNetAmount = bllBase.Double(loData["SelfNetAmount"]),
                        OtherNetAmount = bllBase.Double(loData["OtherNetAmount"]),
                        BrokerageCharges = bllBase.Double(loData["BrokerageCharges"]),
                        ServiceCharges = bllBase.Double(loData["ServiceCharges"]),
                        gstAmount = bllBase.Double(loData["gstAmount"]),
                        trnamount = bllBase.Double(loData["trnamount"]),
                        TRNAmt = bllBase.Double(loData["TRNAmt"]),
                        purchaserate = bllBase.Double(loData["purchaserate"]),
                        salerate = bllBase.Double(loData["salerate"]),
                        Amount = bllBase.Double(bllBase.getDataRow(loData, "Amount")),
                        ctaamount = (loData["ctaamount"]).ToString(),
                        brandname = (loData["brandname"]).ToString(),
                        entryno = (loData["entryno"]).ToString(),
                        clientcode = (loData["clientcode"]).ToString(),
                        clientname = (loData["clientname"]).ToString(),
                        partticode = (loData["partticode"]).ToString(),
                        exchangecode = (loData["exchangecode"]).ToString(),
                        typecode = (loData["typecode"]).ToString(),
                        instrumenttype = (loData["instrumenttype"]).ToString(),
                        transactiontype = (loData["transactiontype"]).ToString(),
                        firmAddress = (loData["firmAddress"]).ToString(),
                        firmName = (loData["firmName"]).ToString(),
                        firmcode = (loData["firmcode"]).ToString(),
                        exchangename = (loData["exchangename"]).ToString(),
                        debitcredit = (loData["debitcredit"]).ToString(),
                        networth = Convert.ToDouble(loData["networth"]),
                        inflow = bllBase.Double(loData["inflow"]),
                        outflow = bllBase.Double(loData["outflow"]),
                        tQty = bllBase.Double(loData["tQty"]),
                    }).ToList();
            }
            finally
            {
            }
            return getCashSegment;
        }

        /// <summary>
        /// Maps cost-price rows that use lower-case column names. Quantity and withdrawal pass
        /// through FormatNumber with 2, purchase rate and cost price with 4. A null table returns
        /// null.
        /// </summary>
        public System.Collections.Generic.List<Model.CashSegmentCostPriceSC> FillCashSegmentCostPrice(System.Data.DataTable loDataTable)
        {
            System.Collections.Generic.List<Model.CashSegmentCostPriceSC> getCashSegmentCostPrice = null;
            try
            {
                if (loDataTable != null)
                    getCashSegmentCostPrice = loDataTable.Rows.Cast<DataRow>().Select(loData => new Model.CashSegmentCostPriceSC()
                    {
                        marketdate = bllBase.getDataRow(loData, "marketdate").isDate() ? Convert.ToDateTime(bllBase.getDataRow(loData, "marketdate")) : (DateTime?)null,
                        trdqty = Convert.ToDouble(FormatNumber(bllBase.Double(bllBase.getDataRow(loData, "trdqty")), 2)),
                        withdrawl = Convert.ToDouble(FormatNumber(bllBase.Double(bllBase.getDataRow(loData, "withdrawl")), 2)),
                        buysell = (loData["buysell"]).ToString(),
                        clientcode = (loData["clientcode"]).ToString(),
                        clientname = (loData["clientname"]).ToString(),
                        partticode = (loData["partticode"]).ToString(),
                        buyrate = (int)(loData["buyrate"]),
                        salerate = (int)(loData["salerate"]),
                        exchangecode = (loData["exchangecode"]).ToString(),
                        typecode = (loData["typecode"]).ToString(),
                        instrumenttype = (loData["instrumenttype"]).ToString(),
                        purchaserate = Convert.ToDouble(FormatNumber(bllBase.Double(bllBase.getDataRow(loData, "purchaserate")), 4)),
                        costprc = Convert.ToDouble(FormatNumber(bllBase.Double(bllBase.getDataRow(loData, "costprc")), 4)),
                    }).ToList();
            }
            finally
            {
            }
            return getCashSegmentCostPrice;
        }

        /// <summary>
        /// Fills the same model from rows whose columns are camel-cased (marketDate, clientCode and
        /// so on), setting the camel-cased properties instead of the lower-case ones used above. A
        /// null table returns null.
        /// </summary>
        public System.Collections.Generic.List<Model.CashSegmentCostPriceSC> FillCashSegmentCostPrice40(System.Data.DataTable loDataTable)
        {
            System.Collections.Generic.List<Model.CashSegmentCostPriceSC> getCashSegmentCostPrice = null;
            try
            {
                if (loDataTable != null)
                    getCashSegmentCostPrice = loDataTable.Rows.Cast<DataRow>().Select(loData => new Model.CashSegmentCostPriceSC()
                    {
                        marketDate = bllBase.getDataRow(loData, "marketDate").isDate() ? Convert.ToDateTime(bllBase.getDataRow(loData, "marketDate")) : (DateTime?)null,
                        trdqty = Convert.ToDouble(FormatNumber(bllBase.Double(bllBase.getDataRow(loData, "trdqty")), 2)),
                        withdrawl = Convert.ToDouble(FormatNumber(bllBase.Double(bllBase.getDataRow(loData, "withdrawl")), 2)),
                        purchaseRate = (loData["purchaseRate"]).ToString(),
                        transactionType = (loData["transactionType"]).ToString(),
                        instrumentType = (loData["instrumentType"]).ToString(),
                        exchangeCode = (loData["exchangeCode"]).ToString(),
                        clientCode = (loData["clientCode"]).ToString(),
                        clientName = (loData["clientName"]).ToString(),
                        partTiCode = (loData["partTiCode"]).ToString(),
                        typeCode = (loData["typeCode"]).ToString(),
                        saleRate = Convert.ToDouble(FormatNumber(bllBase.Double(bllBase.getDataRow(loData, "saleRate")), 4)),
                        costprc = Convert.ToDouble(FormatNumber(bllBase.Double(bllBase.getDataRow(loData, "costprc")), 4)),
                    }).ToList();
            }
            finally
            {
            }
            return getCashSegmentCostPrice;
        }
    }
}
