/*
 * Reads client span and MVM margin data, client lists and settlement details through the
 * data-layer classes, maps the returned DataTables into model lists, and hands those lists to
 * Compressor.Execute or ServerZip for transport. Most public methods follow the same path: one DAL
 * call, one Fill mapper, then compression. The raw-table methods skip the mapping step. Every DAL
 * and helper object is built with the CurrUserObj captured at construction, so all queries run
 * under that one user context. getSpanMarginDosFile adds a printing step: it fetches margins and
 * accounts, configures a Ledger printer, prints, and zips the printed file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Data;
using System.Collections.Generic;
using Model;
using DAL;
using System.Web;
using System.Web.Management;


namespace BLL
{
    /// <summary>
    /// Business-layer entry point for span margin screens and reports; it holds only the user
    /// object, so one instance can serve repeated calls for the same user.
    /// </summary>
    public class bllClientSpanMargin: BllDisposable
    {

        /// <summary>
        /// The user object is stored as given, with no null check, and is later passed to every
        /// data-layer object this class creates.
        /// </summary>
        public bllClientSpanMargin(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// User context shared by every method; PDF logging and the ledger printer also read its
        /// name, branch, OleClass, financial year and company name.
        /// </summary>
        Model.modUser CurrUserObj;




        /// <summary>
        /// Runs the span margin query, maps each row through FillClientSpanMargin and returns the
        /// compressed entity list. A null table yields a null list, which is handed to
        /// Compressor.Execute as is.
        /// </summary>
        public Model.clsZipFile getClientSpanMargin(DateTime Transactiondate, Int32 Angleselection, string Clientfilter, string Scripfilter, string Mainstring, DateTime Previousdate, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname , bool tlBrowsedata)
        {
            DataTable dt = new dalClientSpanMargin(CurrUserObj).getClientSpanMargin(Transactiondate, Angleselection, Clientfilter, Scripfilter, Mainstring, Previousdate, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tlBrowsedata);
            List<Model.ClientSpanMarginEntity> ClientSpanMarginEntityList = FillClientSpanMargin(dt);
            return Compressor.Execute(ClientSpanMarginEntityList);
        }

        /// <summary>
        /// Returns the same query result as getClientSpanMargin as a raw DataTable, without mapping
        /// or compression, for callers that need the table itself.
        /// </summary>
        public DataTable getWASpanMarginBreakUp(DateTime Transactiondate, Int32 Angleselection, string Clientfilter, string Scripfilter, string Mainstring, DateTime Previousdate, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname , bool tlBrowsedata)
        {
            return new dalClientSpanMargin(CurrUserObj).getClientSpanMargin(Transactiondate, Angleselection, Clientfilter, Scripfilter, Mainstring, Previousdate, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tlBrowsedata);
        }

        /// <summary>
        /// Maps one ClientSpanMarginEntity per row. Each field is guarded by Columns.Contains, so a
        /// result set lacking a column still maps: text fields become empty and numeric fields
        /// become 0.
        /// </summary>
        public List<Model.ClientSpanMarginEntity> FillClientSpanMargin(DataTable dt)
        {
            #region GetMappedValues

            // Starts as null rather than an empty list, so a null table returns null to the
            // caller.
            List<Model.ClientSpanMarginEntity> ClientSpanMarginEntityList = null;
            if (dt != null)
            {
                ClientSpanMarginEntityList = (from DataRow row in dt.Rows
                                              select new Model.ClientSpanMarginEntity()
                                              {
                                                  // Column lookups in a DataTable ignore case unless
                                                  // two columns differ only by case. Cfamilyname
                                                  // ("Familyname") and Family ("familyname") therefore
                                                  // read the same column in an ordinary result set.
                                                  ClientCode = (dt.Columns.Contains("Clientcode") ? bllBase.StringWithoutTrim(row["Clientcode"],true) : string.Empty),
                                                  ClientName = (dt.Columns.Contains("Accountname") ? BLLConverter.GetString(row, "Accountname") : string.Empty),
                                                  ScripCode = (dt.Columns.Contains("scripcode") ? BLLConverter.GetString(row, "scripcode") : string.Empty),
                                                  ScripName = (dt.Columns.Contains("Scripname") ? BLLConverter.GetString(row, "Scripname") : string.Empty),
                                                  ExchangeName = (dt.Columns.Contains("Exchangename") ? BLLConverter.GetString(row, "Exchangename") : string.Empty),
                                                  SpanMargin = (dt.Columns.Contains("SPANMargin") ? BLLConverter.GetDouble(row, "SPANMargin") : 0d),
                                                  MVMMargin = (dt.Columns.Contains("MVMMargin") ? BLLConverter.GetDouble(row, "MVMMargin") : 0d),
                                                  PrevSpan = (dt.Columns.Contains("prev_SPANMargin") ? BLLConverter.GetDouble(row, "prev_SPANMargin") : 0d),
                                                  PrevMVM = (dt.Columns.Contains("prev_MVMMargin") ? BLLConverter.GetDouble(row, "prev_MVMMargin") : 0d),
                                                  TotalMargin = (dt.Columns.Contains("Totalmargin") ? BLLConverter.GetDouble(row, "Totalmargin") : 0d),
                                                  PrevTotal = (dt.Columns.Contains("prev_TotalMargin") ? BLLConverter.GetDouble(row, "prev_TotalMargin") : 0d),
                                                  SpanDiff = (dt.Columns.Contains("SpanDiff") ? BLLConverter.GetDouble(row, "SpanDiff") : 0d),
                                                  TotalDiff = (dt.Columns.Contains("Totalmarginmargindiff") ? BLLConverter.GetDouble(row, "Totalmarginmargindiff") : 0d),
                                                  MVMDiff = (dt.Columns.Contains("MVMDiff") ? BLLConverter.GetDouble(row, "MVMDiff") : 0d),
                                                  Cbranchname = (dt.Columns.Contains("Branchname") ? bllBase.String(row["Branchname"],true) : ""),
                                                  Crocode = (dt.Columns.Contains("Rocode") ? bllBase.String(row["Rocode"],true) : ""),
                                                  Croname = (dt.Columns.Contains("Roname") ? bllBase.String(row["Roname"],true) : ""),
                                                  Czocode = (dt.Columns.Contains("Zocode") ? bllBase.String(row["Zocode"],true) : ""),
                                                  Czoname = (dt.Columns.Contains("Zoname") ? bllBase.String(row["Zoname"],true) : ""),
                                                  Cfamilyname = (dt.Columns.Contains("Familyname") ? bllBase.String(row["Familyname"],true) : ""),
                                                  Csubfamilyname = (dt.Columns.Contains("SubBrokerName") ? bllBase.String(row["SubBrokerName"],true) : ""),
                                                  Cdealername = (dt.Columns.Contains("Dealername") ? bllBase.String(row["Dealername"],true) : ""),
                                                  Cteamleadername = (dt.Columns.Contains("Teamleadername") ? bllBase.String(row["Teamleadername"],true) : ""),
                                                  Cintroducername = (dt.Columns.Contains("Introducername") ? bllBase.String(row["Introducername"],true) : ""),
                                                  Crelationshipname = (dt.Columns.Contains("Relationshipname") ? bllBase.String(row["Relationshipname"],true) : ""),
                                                  Cnationalheadcode = (dt.Columns.Contains("Nationalheadcode") ? bllBase.String(row["Nationalheadcode"],true) : ""),
                                                  Cnationalheadname = (dt.Columns.Contains("Nationalheadname") ? bllBase.String(row["Nationalheadname"],true) : ""),
                                                  Cregionalheadcode = (dt.Columns.Contains("Regionalheadcode") ? bllBase.String(row["Regionalheadcode"],true) : ""),
                                                  Cregionalheadname = (dt.Columns.Contains("Regionalheadname") ? bllBase.String(row["Regionalheadname"],true) : ""),
                                                  Cregionalmanagercode = (dt.Columns.Contains("Regionalmanagercode") ? bllBase.String(row["Regionalmanagercode"],true) : ""),
                                                  Cregionalmanagername = (dt.Columns.Contains("Regionalmanagername") ? bllBase.String(row["Regionalmanagername"],true) : ""),
                                                  Careamanagercode = (dt.Columns.Contains("Areamanagercode") ? bllBase.String(row["Areamanagercode"],true) : ""),
                                                  Careamanagername = (dt.Columns.Contains("Areamanagername") ? bllBase.String(row["Areamanagername"],true) : ""),
                                                  Cbranchmanagercode = (dt.Columns.Contains("Branchmanagercode") ? bllBase.String(row["Branchmanagercode"],true) : ""),
                                                  Cbranchmanagername = (dt.Columns.Contains("Branchmanagername") ? bllBase.String(row["Branchmanagername"],true) : ""),
                                                  Cclusterheadcode = (dt.Columns.Contains("Clusterheadcode") ? bllBase.String(row["Clusterheadcode"],true) : ""),
                                                  Cclusterheadname = (dt.Columns.Contains("Clusterheadname") ? bllBase.String(row["Clusterheadname"],true) : ""),
                                                  Cteammanagercode = (dt.Columns.Contains("Teammanagercode") ? bllBase.String(row["Teammanagercode"],true) : ""),
                                                  Cteammanagername = (dt.Columns.Contains("Teammanagername") ? bllBase.String(row["Teammanagername"],true) : ""),
                                                  TermCode = (dt.Columns.Contains("termcode") ? bllBase.String(row["termcode"],true) : ""),
                                                  Family = (dt.Columns.Contains("familyname") ? bllBase.String(row["familyname"],true) : ""),
                                                  BrCode = (dt.Columns.Contains("brcode") ? bllBase.String(row["brcode"],true) : ""),
                                                  SubFamily = (dt.Columns.Contains("Subbroker") ? bllBase.String(row["Subbroker"],true) : ""),
                                                  DealerCode = (dt.Columns.Contains("Dealercode") ? bllBase.String(row["Dealercode"],true) : ""),
                                                  TeamLeader = (dt.Columns.Contains("Teamleadcode") ? bllBase.String(row["Teamleadcode"],true) : ""),
                                                  IntroCode = (dt.Columns.Contains("Introducecode") ? bllBase.String(row["Introducecode"],true) : ""),
                                                  RelationCode = (dt.Columns.Contains("Relationshipcode") ? bllBase.String(row["Relationshipcode"],true) : ""),
                                                  SubCode = (dt.Columns.Contains("SubBrokerCode") ? bllBase.String(row["SubBrokerCode"],true) : "")

                                              }).ToList<Model.ClientSpanMarginEntity>();

            }
            #endregion  //GetMappedValues 

            // Holds a list with one entity per row when a table was supplied, otherwise null.
            return ClientSpanMarginEntityList;
        }

        /// <summary>
        /// Loads a fixed client list (selector 1, all other filters empty). Without the ledger flag
        /// it returns that list mapped by FillOFSClientlist. With the flag it checks the balance of
        /// the first listed client only. Any failure surfaces as a thrown Exception with a short
        /// message rather than as an empty result.
        /// </summary>
        private Model.clsZipFile FillOnlineClientDetail(string tcMainString, string tcExchange, bool tlCheckLedgerBalance = false)
        {
            #region GetOnLineClientList
            // Neither tcMainString nor any other argument filters this call; every filter value
            // passed here is fixed.
            DataTable dtList = new dalLDClassLibrary(CurrUserObj).getClientlisttable(1, 0, "", "", "", "", "", "");
            // Rows.Count > 0 is checked before Rows[0] is read in the ledger branch, so an empty
            // table falls through to "Client not found." on both flag values.
            if (dtList != null && dtList.Rows.Count > 0 && tlCheckLedgerBalance == false)
            {
                List<getClientlisttable> OnlineClientList = FillOFSClientlist(dtList);
                return Compressor.Execute(OnlineClientList);
            }
            else if (dtList != null && dtList.Rows.Count > 0 && tlCheckLedgerBalance == true)
            {
                #region MyRegion
                // The key string is built from the first client's code. For example, code "A01"
                // gives "BalanceClientA01CD". Both date arguments are DateTime.Now. The result is
                // used only to confirm that some balance row exists.
                DataTable objLedgerBalEoD = new dalFinanceScreen(CurrUserObj).getclientsegactivate(5, 0, "", "BalanceClient" + dtList.Rows[0]["clientcode"].ToString() + "CD", "", "", DateTime.Now, DateTime.Now, 0, tcExchange, 0, 0, 1);

                if (objLedgerBalEoD == null || objLedgerBalEoD.Rows.Count == 0)
                {
                    // An empty or null end-of-day result stops the method before the personal
                    // balance is queried.
                    throw new Exception("Balance not found");
                }

                DataTable objPersonalBalance = (new dalLDClassLibrary(CurrUserObj).Personalbalance(dtList.Rows[0]["clientcode"].ToString(), 2));

                // Keeps only the balance rows whose Str2 is blank or whitespace; Str2 is later
                // overwritten on these same rows.
                List<PersonalBalGrid> objLedgerBalance = bllCommon.FillFirmPersonalBalSC(objPersonalBalance).Where(f => string.IsNullOrWhiteSpace(f.Str2)).ToList();

                // The method proceeds only when the first kept row has a negative Dbl2. For
                // example, Dbl2 = -500 continues, while 0 or 250 throws "Balance not available".
                // Later rows are not checked.
                if (objLedgerBalance == null || objLedgerBalance.Count == 0 || objLedgerBalance[0].Dbl2 >= 0)
                {
                    throw new Exception("Balance not available");
                }

                // Stamps every kept row with the first client's trading code and first name, so
                // all rows in the returned list carry that one client's identity.
                foreach (var item in objLedgerBalance)
                {
                    item.Str2 = dtList.Rows[0]["TRADINGCODE"].ToString();
                    item.Str3 = dtList.Rows[0]["FIRSTNAME"].ToString();
                }

                return Compressor.Execute(objLedgerBalance);
                #endregion
            }
            else
            {
                // Reached when the client list is null or empty, whatever the ledger flag is.
                throw new Exception("Client not found.");
            }
            #endregion
        }

        /// <summary>
        /// _ClientCode doubles as a mode switch. An exact, case-sensitive "Online" delegates to
        /// FillOnlineClientDetail and ignores the angle and scrip arguments. "NotOnline" queries
        /// the general client list by main string. Any other value, including empty, is passed to
        /// dalClientSpanMargin.getClientList as the client filter.
        /// </summary>
        public Model.clsZipFile getClientSpanClientList(Int32 _Angleselection, string _MainString, string _ClientCode, string _ScripCode,string tcExchange, bool _CheckLedgerBalance = false)
        {

            DataTable dt = new DataTable();
            List<Model.getClientlisttable> lstClientlist = new List<Model.getClientlisttable>();
            if (_ClientCode == "Online")
            {
                return FillOnlineClientDetail(_MainString,tcExchange,_CheckLedgerBalance);
            }
            else if (_ClientCode == "NotOnline")
            {
                // The "Clientcode" argument and _MainString are the only filters here. The rows go
                // through the same FillAccounts mapper as the default branch, so both branches
                // return the same list type.
                dt = new dalLDClassLibrary(CurrUserObj).getClientlisttable(_Angleselection, 0, "Clientcode", "", _MainString, "", "", "");
                lstClientlist = new bllNotionalProfitLossDer(CurrUserObj).FillAccounts(dt);
            }
            else
            {
                dt = new dalClientSpanMargin(CurrUserObj).getClientList(_Angleselection, _MainString, _ClientCode, _ScripCode);
                lstClientlist = new bllNotionalProfitLossDer(CurrUserObj).FillAccounts(dt);
            }
            // The empty list created above is returned compressed only if a branch left it
            // unchanged; both non-online branches replace it.
            return Compressor.Execute(lstClientlist);
        }

        /// <summary>
        /// Builds a printed span margin report. It fetches margin rows and the account list,
        /// enriches the rows with account data for client reports, configures a Ledger printer from
        /// the criteria and the user, prints by client or by scrip, and returns the zipped output
        /// file.
        /// </summary>
        public Model.clsZipFile getSpanMarginDosFile(string ClientCode, Model.ClientSpanMarginCriteria objClientSpanMarginCriteria, bool tlBrowseData)
        {
            BLL.DosReports.QweryData.ClientWiseDetails.SpanMarginDOSPrint.Ledger objSpanMarginLedger = null;
            List<Model.ClientSpanMarginEntity> ClientSpanMarginEntityList = new List<ClientSpanMarginEntity>();
            List<Model.getClientlisttable> lstClientlist = new List<Model.getClientlisttable>();
            DataTable dt = new DataTable();
            string _ClientCode = string.Empty, _ScripCode = string.Empty;
            // Client forms query with angle 1 and all other form types with angle 2. The single
            // ClientCode argument becomes the client filter for Client forms or the scrip filter
            // for Scrip forms. For any other form type both filters stay empty.
            int Angleselection = (objClientSpanMarginCriteria.FormType == Model.FormTypeName.Client) ? 1 : 2;
            if (objClientSpanMarginCriteria.FormType == Model.FormTypeName.Client)
                _ClientCode = ClientCode;
            else if (objClientSpanMarginCriteria.FormType == Model.FormTypeName.Scrip)
                _ScripCode = ClientCode;


            // Each call appends one line with the user name, branch and OleClass to
            // ForSpanMarginPDF.txt under the download path. The file is never truncated here, and
            // the method stops if the append throws.
            File.AppendAllText(bllBase.getDownloadPath("") + "ForSpanMarginPDF.txt", Environment.NewLine + "Param: UserID>" + CurrUserObj.UserName + "> Branch>" + CurrUserObj.BranchID + "> OLE>" + CurrUserObj.OleClass.ToString());

            // The main string is empty and the previous date is always DateTime.Now for this
            // report, whatever the criteria hold.
            dt = new dalClientSpanMargin(CurrUserObj).getClientSpanMargin(objClientSpanMarginCriteria.TransactionDate, Angleselection, _ClientCode, _ScripCode, string.Empty, DateTime.Now, objClientSpanMarginCriteria.tcStartclientcode, objClientSpanMarginCriteria.tcEndclientcode, objClientSpanMarginCriteria.tcStartclientname, objClientSpanMarginCriteria.tcEndclientname, tlBrowseData);
            ClientSpanMarginEntityList = FillClientSpanMargin(dt);

            // The account list uses the criteria's ClientAngleSelection rather than the angle
            // computed above. It is queried for every form type, but only the Client branch below
            // uses it.
            dt = new dalClientSpanMargin(CurrUserObj).getClientList(objClientSpanMarginCriteria.ClientAngleSelection, string.Empty, _ClientCode, _ScripCode);
            lstClientlist = new bllNotionalProfitLossDer(CurrUserObj).FillAccounts(dt);

            if (objClientSpanMarginCriteria.FormType == Model.FormTypeName.Client)
            {
                // For each margin row, the first account whose OOWNCODE equals ClientCode exactly
                // (case-sensitive) replaces the name, branch code and term code. First() throws
                // InvalidOperationException when a margin row's client is missing from the account
                // list.
                ClientSpanMarginEntityList.ForEach(f =>
                {
                    var accounts = lstClientlist.Where(r => r.OOWNCODE.Equals(f.ClientCode)).First();
                    f.ClientName = accounts.FIBSACCT;
                    f.BrCode = accounts.BRCODE;
                    f.TermCode = accounts.CTERMCODE;
                });
            }
            objSpanMarginLedger = new BLL.DosReports.QweryData.ClientWiseDetails.SpanMarginDOSPrint.Ledger(CurrUserObj);
            // Path.GetFileName drops any directory part, and a null FileName becomes an empty
            // name. For example, "out/span01" gives "span01.txt" and null gives ".txt".
            objSpanMarginLedger.tcOutputfile = Path.GetFileName(objClientSpanMarginCriteria.FileName ?? string.Empty) + ".txt"; 
            objSpanMarginLedger.tnTotcopies = objClientSpanMarginCriteria.NoOfCopies;
            objSpanMarginLedger.gcFinancialyear = CurrUserObj.FinancialYear;
            objSpanMarginLedger.gcFirmname = CurrUserObj.CompanyName;
            // Only an exact "PDF" is passed through; every other report type, including "pdf" or
            // null, prints as "TEXT".
            objSpanMarginLedger.tcReportselect = (objClientSpanMarginCriteria.ReportType == "PDF") ? objClientSpanMarginCriteria.ReportType : "TEXT";

            // Form types other than Client and Scrip print nothing, but the output file name is
            // still zipped below.
            if (objClientSpanMarginCriteria.FormType == Model.FormTypeName.Client)
            {
                objSpanMarginLedger.PrintBodyByClient(ClientSpanMarginEntityList, objClientSpanMarginCriteria, ClientCode);
            }
            else if (objClientSpanMarginCriteria.FormType == Model.FormTypeName.Scrip)
            {
                objSpanMarginLedger.PrintBodyByScrip(ClientSpanMarginEntityList, objClientSpanMarginCriteria, ClientCode);
            }
            // Zips whatever file name the printer holds in tcOutputfile after printing.
            return ServerZip.fnZipData(objSpanMarginLedger.tcOutputfile);
        }

        /// <summary>
        /// Unmapped pass-through of the span margin query; the arguments go to the data layer
        /// unchanged.
        /// </summary>
        public DataTable getClientSpanMarginDt(DateTime Transactiondate, Int32 Angleselection, string Clientfilter, string Scripfilter, string Mainstring, DateTime Previousdate, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, bool tlBrowseData)
        {
            DataTable dt = new dalClientSpanMargin(CurrUserObj).getClientSpanMargin(Transactiondate, Angleselection, Clientfilter, Scripfilter, Mainstring, Previousdate, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tlBrowseData);
            return dt;
        }

        /// <summary>
        /// Unmapped pass-through of the span client list query; unlike getClientSpanClientList, the
        /// "Online" and "NotOnline" values get no special handling here.
        /// </summary>
        public DataTable getClientSpanClientListDt(Int32 _Angleselection, string _MainString, string _ClientCode, string _ScripCode)
        {
            DataTable dt = new dalClientSpanMargin(CurrUserObj).getClientList(_Angleselection, _MainString, _ClientCode, _ScripCode);
            return dt;
        }

        /// <summary>
        /// Fetches the settlements for one exchange and date, maps them to SettleDtsSC and
        /// compresses the list.
        /// </summary>
        public Model.clsZipFile getSettleDtls(string tcExchange, DateTime tdTransactionDate)
        {
            DataTable dt = new DataTable();

            dt = new dalClientSpanMargin(CurrUserObj).getSettleDtls(tcExchange, tdTransactionDate);
            return Compressor.Execute(FillSettleDtls(dt));
        }
        /// <summary>
        /// Builds one SettleDtsSC per row, carrying only the settlement number. A table without a
        /// "settlement" column still yields one entry per row, each with Settlement 0. A null table
        /// is not guarded against here.
        /// </summary>
        private static List<SettleDtsSC> FillSettleDtls(DataTable dt)
        {
            List<SettleDtsSC> SettleDtsSCList = null;

            SettleDtsSCList = (from DataRow row in dt.Rows
                               select new SettleDtsSC()
                               {
                                   Settlement = (dt.Columns.Contains("settlement") ? bllBase.Int32(row["settlement"]) : 0),
                               }).ToList<SettleDtsSC>();

            return SettleDtsSCList;
        }

        /// <summary>
        /// Maps a trading client table onto getClientlisttable. TRADINGCODE, FIRSTNAME and CBRANCH
        /// fill OOWNCODE, FIBSACCT and BRCODE; every other property keeps its default. This is the
        /// shape the online branch returns in place of the FillAccounts output.
        /// </summary>
        public static List<getClientlisttable> FillOFSClientlist(DataTable vDataTable)
        {
            #region GetMappedValues
            List<getClientlisttable> vlst = new List<getClientlisttable>();
            vlst = vDataTable.Rows.Cast<DataRow>().Select(row => new getClientlisttable()
            {
                OOWNCODE = BLLConverter.GetString(row, "TRADINGCODE"),
                FIBSACCT = BLLConverter.GetString(row, "FIRSTNAME"),
                BRCODE = BLLConverter.GetString(row, "CBRANCH"),

            }).ToList();

            return vlst;

            #endregion
        }
    }
}
