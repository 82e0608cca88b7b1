/*
 * Turns data-access result tables into typed model lists for the client dashboard, and for most
 * screens packs those lists into a compressed result. GetClientInformation records the view in the
 * option history, loads a multi-table dataset and maps each table by its position to a list, then
 * compresses the lists in a fixed order and bundles them. Personal fields are masked unless the
 * unmask role check returns true. IVRLogDetails uses the same compress-and-bundle path for two
 * tables. Every mapper reads columns by name, so a renamed or missing column makes the DataRow
 * indexer throw.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL;
namespace BLL
{
    public partial class bllDashBoard : BllDisposable
    {
        /// <summary>
        /// Optype chooses which columns are read and how Parameter and Value are built. A null or
        /// empty table gives an empty list. "DPAM" fills only status and date. "ADVPMS" sets
        /// Parameter to the billing date and Value to the flat fee. "PMSAL", "PMSTF" and any other
        /// Optype take the same final shape, where BillingPeriod "A" and BillingStatus "B" give
        /// Parameter "A to B" and Value is the billing date.
        /// </summary>
        private List<MISCDetails> LoadMiscDetails(DataTable dt, string Optype)
        {
            List<MISCDetails> CustActiveDate = new List<MISCDetails>();
            if (dt != null && dt.Rows.Count > 0)
            {
                if (Optype == "DPAM")
                {
                    CustActiveDate = dt.Rows.Cast<DataRow>().Select(dr => new MISCDetails
                    {
                        BillingStatus = bllBase.String(dr["BillingStatus"]),
                        BillingDate = bllBase.String(dr["BillingDate"])
                    }).ToList();
                }
                else if (Optype == "PMSAL" || Optype == "PMSTF")
                {
                    // "billingstatus" is written in lower case. The DataTable column lookup still
                    // finds BillingStatus, as long as no second column differs from it only by
                    // case.
                    CustActiveDate = dt.Rows.Cast<DataRow>().Select(dr => new MISCDetails
                    {
                        BillingPeriod = bllBase.String(dr["BillingPeriod"]),
                        BillingStatus = bllBase.String(dr["BillingStatus"]),
                        BillingDate = bllBase.String(dr["BillingDate"]),
                        Parameter = bllBase.String(dr["BillingPeriod"]) + " to " + bllBase.String(dr["billingstatus"]),
                        Value = bllBase.String(dr["BillingDate"])
                    }).ToList();
                }

                else if (Optype == "ADVPMS")
                {
                    CustActiveDate = dt.Rows.Cast<DataRow>().Select(dr => new MISCDetails
                    {
                        BillingPeriod = bllBase.String(dr["BillingPeriod"]),
                        BillingStatus = bllBase.String(dr["BillingStatus"]),
                        BillingDate = bllBase.String(dr["BillingDate"]),
                        FlatFeeAmount = bllBase.String(dr["FlatFeeAmount"]),
                        Parameter = bllBase.String(dr["BillingDate"]),
                        Value = bllBase.String(dr["FlatFeeAmount"])
                    }).ToList();
                }
                else
                {
                    CustActiveDate = dt.Rows.Cast<DataRow>().Select(dr => new MISCDetails
                    {
                        BillingPeriod = bllBase.String(dr["BillingPeriod"]),
                        BillingStatus = bllBase.String(dr["BillingStatus"]),
                        BillingDate = bllBase.String(dr["BillingDate"]),
                        Parameter = bllBase.String(dr["BillingPeriod"]) + " to " + bllBase.String(dr["billingstatus"]),
                        Value = bllBase.String(dr["BillingDate"])
                    }).ToList();
                }
            }

            return CustActiveDate;
        }

        /// <summary>
        /// dtDailyHits must not be null, because Rows is read before any check. An empty table returns an
        /// empty list.
        /// </summary>
        private List<modDailyHitView> ToDailyHitViews(DataTable dtDailyHits)
        {
            List<modDailyHitView> listHistory = new List<modDailyHitView>();
            if (dtDailyHits.Rows.Count > 0)
            {
                listHistory = dtDailyHits.Rows.Cast<DataRow>().Select(dr => new modDailyHitView
                {
                    UserName = bllBase.String(dr["UserName"]),
                    IpAddress = bllBase.String(dr["IpAddress"]),
                    ApplicationName = bllBase.String(dr["ApplicationName"]),
                    LoginType = bllBase.String(dr["LoginType"]),
                    LoginTime = bllBase.String(dr["LoginTime"])
                }).ToList();
            }

            return listHistory;
        }
        #region Client Information
        /// <summary>
        /// Below Method(GetClientInformation) is used to get the details from database in the form of dataset and is opened for the view in the form of 
        /// list as listContainer
        /// </summary>
        /// <param name="vClientCode">Client Code</param>
        /// <returns>list</returns>
        public clsZipFile GetClientInformation(string vClientCode, string Optype)
        {
            List<ListContainer> list = new List<ListContainer>();
            // The role is checked once, before any mapping. The same flag is then passed both to
            // ToClientInfos and to the Central KYC mapper.
            bool unmaskedrole = new bllClientInformation(CurrUserObj).checkUnmaskedrole();
            DataTable dtInformation = new DataTable();
            DataTable dtFatca = new DataTable();
            DataTable dtClientbank = new DataTable();
            DataTable dtClientDemat = new DataTable();
            DataTable dtClientBroker = new DataTable();
            DataTable dtClientSegment = new DataTable();
            DataTable dtClientExtraNominee = new DataTable();

            // The lists start as null rather than empty. If the dataset is null or has no tables,
            // all twelve stay null and are still compressed and sent.
            List<modDashClInfo> infoList = null;
            List<modDashfatca> fatcaList = null;
            List<modDashClBnk> modBnkList = null;
            List<modDashclDp> modDpList = null;
            List<modDashClibrok> modBrokList = null;
            List<modDashCliSeg> modSegList = null;
            List<modDashCliExtra> modExtraList = null;
            List<KraClientDetailsSC> objKycDetails = null;
            List<CentralKycDetailsSC> CentralKycDetails = null;
            List<lstCliConsBrok> lstCliConsBrok = null;
            List<lstCliBrokBook> lstCliBrokBook = null;
            List<lstCliScripBrok> lstCliScripBrok = null;


            // The view is logged before the data is fetched. For Optype "help" and code "C1" the
            // text is "Client Information -  - help:ViewClient:C1". For any other Optype it is
            // "Client Information - :ViewClient:C1".
            new dalLDClassLibrary(CurrUserObj).OptionHistory("CLIENT", "Client Information" + " - " + (Optype == "help" ? " - help" : "") + ":" + "ViewClient:" + vClientCode, 2775, "", "", "", 0, true);


            DataSet dsClientInformation = new dalDashBoard(CurrUserObj).GetClientInformation(vClientCode, Optype);
            // The guard only checks for at least one table, but the block below reads Tables[0]
            // through Tables[11]. A dataset with fewer than twelve tables makes the Tables indexer
            // throw.
            if (dsClientInformation != null && dsClientInformation.Tables.Count > 0)
            {
                // The raw dataset is handed to XmlFileWriter under the name "ClientInformation"
                // before any mapping or masking is done.
                XmlFileWriter.DataSetToXml(dsClientInformation, "ClientInformation");
                // Each table index is bound to one mapper. If the data layer reorders or inserts a
                // table, rows go to the wrong mapper, which usually throws on a missing column.
                infoList = ToClientInfos(dsClientInformation.Tables[0], unmaskedrole);
                fatcaList = ToFatcaDetails(dsClientInformation.Tables[1]);
                modBnkList = ToClientBanks(dsClientInformation.Tables[2]);
                modDpList = ToClientDepositories(dsClientInformation.Tables[3]);
                modBrokList = ToClientBrokers(dsClientInformation.Tables[4]);
                modSegList = ToClientSegments(dsClientInformation.Tables[5]);
                modExtraList = ToClientExtras(dsClientInformation.Tables[6]);
                lstCliConsBrok = ToConsolidatedBrokers(dsClientInformation.Tables[7]);
                lstCliBrokBook = ToBrokerBooks(dsClientInformation.Tables[8]);
                lstCliScripBrok = ToScripBrokers(dsClientInformation.Tables[9]);



                // Tables 10 and 11 are mapped by bllClientInformation helpers, not by the mappers
                // in this class. Only the Central KYC mapper receives the unmask flag.
                objKycDetails = new bllClientInformation(CurrUserObj).FillKRADetailsISC(dsClientInformation.Tables[10]);

                CentralKycDetails = new bllClientInformation(CurrUserObj).FillCentralKycDetailsSC(dsClientInformation.Tables[11], unmaskedrole);

            }
            // The compressed order differs from the table order. The two KYC lists sit at slots 7
            // and 8, ahead of the consolidated, book and scrip brokerage lists at 9 to 11. A
            // consumer reading by position must follow this array, not the dataset.
            byte[][] array = new byte[][] {
                Compressor.ExeByte(infoList,""),
                Compressor.ExeByte(fatcaList,""),
                Compressor.ExeByte(modBnkList,""),
                Compressor.ExeByte(modDpList,""),
                Compressor.ExeByte(modBrokList,""),
                Compressor.ExeByte(modSegList,""),
                Compressor.ExeByte(modExtraList,""),
                Compressor.ExeByte(objKycDetails,""),
                Compressor.ExeByte(CentralKycDetails,""),
                Compressor.ExeByte(lstCliConsBrok,""),
                Compressor.ExeByte(lstCliBrokBook,""),
                Compressor.ExeByte(lstCliScripBrok,"")
            };
            list = Compressor.AddCollection(array);
            return Compressor.Execute(list, true, false);
        }
        /// <summary>
        /// A null table gives an empty list. Each row becomes a nominee entry with its name and
        /// auth option.
        /// </summary>
        private List<modDashCliExtra> ToClientExtras(DataTable dt)
        {
            List<modDashCliExtra> NomineeList = new List<modDashCliExtra>();
            if (dt != null)
                NomineeList = dt.Rows.Cast<DataRow>().Select(dr => new modDashCliExtra
                {
                    NomineeName = bllBase.String(dr["NOMINEE_NAME"]),
                    NomineeAuthOption = bllBase.String(dr["NOMINEE_AUTH_OPTION"]),
                }).ToList();
            return NomineeList;
        }
        /// <summary>
        /// Produces one segment and sub-segment pair per row. A null table gives an empty list.
        /// </summary>
        private List<modDashCliSeg> ToClientSegments(DataTable dtSegment)
        {
            List<modDashCliSeg> Seglist = new List<modDashCliSeg>();
            if (dtSegment != null)
                Seglist = dtSegment.Rows.Cast<DataRow>().Select(dr => new modDashCliSeg
                {
                    Segment = bllBase.String(dr["SEGMENT"]),
                    SubSegment = bllBase.String(dr["SUB_SEGMENT"])
                }).ToList();
            return Seglist;
        }
        /// <summary>
        /// Copies the exchange, the brokerage scheme with its code and effective date, and ten UDF
        /// client columns as strings. A null table gives an empty list.
        /// </summary>
        private List<modDashClibrok> ToClientBrokers(DataTable dtBroker)
        {
            List<modDashClibrok> brolist = new List<modDashClibrok>();
            if (dtBroker != null)
                brolist = dtBroker.Rows.Cast<DataRow>().Select(dr => new modDashClibrok
                {
                    ExchangeCode = bllBase.String(dr["EXCHANGE_Code"]),
                    BrokerageScheme = bllBase.String(dr["BROKERAGE_SCHEME"]),
                    BrokerageSchemeCode = bllBase.String(dr["BROKERAGE_SCHEME_CODE"]),
                    SchemeEffectiveDate = bllBase.String(dr["SCHEME_EFFECTIVE_DATE"]),
                    UDFClient1 = bllBase.String(dr["UDF_CLIENT_1"]),
                    UDFClient2 = bllBase.String(dr["UDF_CLIENT_2"]),
                    UDFClient3 = bllBase.String(dr["UDF_CLIENT_3"]),
                    UDFClient4 = bllBase.String(dr["UDF_CLIENT_4"]),
                    UDFClient5 = bllBase.String(dr["UDF_CLIENT_5"]),
                    UDFClient6 = bllBase.String(dr["UDF_CLIENT_6"]),
                    UDFClient7 = bllBase.String(dr["UDF_CLIENT_7"]),
                    UDFClient8 = bllBase.String(dr["UDF_CLIENT_8"]),
                    UDFClient9 = bllBase.String(dr["UDF_CLIENT_9"]),
                    UDFClient10 = bllBase.String(dr["UDF_CLIENT_10"])
                }).ToList();
            return brolist;
        }
        /// <summary>
        /// Takes the same scheme columns as ToClientBrokers, but only the first three UDF columns,
        /// into Cons-prefixed properties. Its exchange column is read as "exchange_code".
        /// </summary>
        private List<lstCliConsBrok> ToConsolidatedBrokers(DataTable dtConsBrok)
        {
            List<lstCliConsBrok> brolist = new List<lstCliConsBrok>();
            if (dtConsBrok != null)
                brolist = dtConsBrok.Rows.Cast<DataRow>().Select(dr => new lstCliConsBrok
                {
                    ExchangeCode = bllBase.String(dr["exchange_code"]),
                    ConsBrokerageScheme = bllBase.String(dr["BROKERAGE_SCHEME"]),
                    ConsBrokerageSchemeCode = bllBase.String(dr["BROKERAGE_SCHEME_CODE"]),
                    ConsSchemeEffectiveDate = bllBase.String(dr["SCHEME_EFFECTIVE_DATE"]),
                    ConsUDFClient1 = bllBase.String(dr["UDF_CLIENT_1"]),
                    ConsUDFClient2 = bllBase.String(dr["UDF_CLIENT_2"]),
                    ConsUDFClient3 = bllBase.String(dr["UDF_CLIENT_3"])
                }).ToList();
            return brolist;
        }
        /// <summary>
        /// Produces one entry per row with the exchange, segment, scheme code, effective date and
        /// scheme name. A null table gives an empty list.
        /// </summary>
        private List<lstCliBrokBook> ToBrokerBooks(DataTable dtBrokBook)
        {
            List<lstCliBrokBook> brolist = new List<lstCliBrokBook>();
            if (dtBrokBook != null)
            {
                brolist = dtBrokBook.Rows.Cast<DataRow>().Select(dr => new lstCliBrokBook
                {
                    ExchangeCode = bllBase.String(dr["exchange_code"]),
                    Segment = bllBase.String(dr["segment"]),
                    BrokerageSchCode = bllBase.String(dr["brokerage_sch_code"]),
                    EffectiveDate = bllBase.String(dr["effective_date"]),
                    BrokerageSchemeName = bllBase.String(dr["brokerage_scheme"]),

                }).ToList();
            }


            return brolist;
        }
        /// <summary>
        /// Produces one entry per row with the exchange, schedule type, common and scrip codes,
        /// effective date and brokerage slab value, all kept as strings.
        /// </summary>
        private List<lstCliScripBrok> ToScripBrokers(DataTable dtScripBrok)
        {
            List<lstCliScripBrok> brolist = new List<lstCliScripBrok>();
            if (dtScripBrok != null)
                brolist = dtScripBrok.Rows.Cast<DataRow>().Select(dr => new lstCliScripBrok
                {
                    ExchangeCode = bllBase.String(dr["exchange_code"]),
                    ScheduleType = bllBase.String(dr["scheduletype"]),
                    CommonCode = bllBase.String(dr["commoncode"]),
                    ScripCode = bllBase.String(dr["scripcode"]),
                    EffectiveDate = bllBase.String(dr["effective_date"]),
                    BrokerageSlabPerCr = bllBase.String(dr["brokerageslabpercr"])
                }).ToList();
            return brolist;
        }
        /// <summary>
        /// Produces one entry per depository row, with the UCC code, DP name, type, code, DP client
        /// id and statement frequency. A null table gives an empty list.
        /// </summary>
        private List<modDashclDp> ToClientDepositories(DataTable dtDemat)
        {
            List<modDashclDp> deplist = new List<modDashclDp>();
            if (dtDemat != null)
            {
                deplist = dtDemat.Rows.Cast<DataRow>().Select(dr => new modDashclDp
                {
                    UCCCode = bllBase.String(dr["UCC_CODE"]),
                    DpName = bllBase.String(dr["DP_NAME"]),
                    DpType = bllBase.String(dr["DP_TYPE"]),
                    DpCode = bllBase.String(dr["DP_CODE"]),
                    DpClientId = bllBase.String(dr["DP_CLIENT_ID"]),
                    StatementFrequency = bllBase.String(dr["STATEMENT_FREQUENCY"])

                }).ToList();
            }

            return deplist;
        }


        /// <summary>
        /// Produces one entry per bank row, with the UCC code, bank name, account number and type,
        /// IFS code and MICR code. A null table gives an empty list.
        /// </summary>
        private List<modDashClBnk> ToClientBanks(DataTable dtClientbank)
        {
            List<modDashClBnk> bnklist = new List<modDashClBnk>();
            if (dtClientbank != null)
                bnklist = dtClientbank.Rows.Cast<DataRow>().Select(dr => new modDashClBnk
                {
                    UCCCode = bllBase.String(dr["UCC_Code"]),
                    BankName = bllBase.String(dr["BANK_NAME"]),
                    BankAccount = bllBase.String(dr["ACCOUNT_NO"]),
                    BankAccountType = bllBase.String(dr["ACCOUNT_TYPE"]),
                    BankIfscCode = bllBase.String(dr["IFS_CODE"]),
                    BankMicr = bllBase.String(dr["MICR_CODE"])
                }).ToList();
            return bnklist;
        }
        /// <summary>
        /// A column-by-column copy of the FATCA table. The first-holder name parts come from the
        /// FH_ columns, and gross annual income comes from TXT_ANNUAL_INCOME.
        /// </summary>
        private List<modDashfatca> ToFatcaDetails(DataTable dtFatca)
        {
            List<modDashfatca> fatcaList = new List<modDashfatca>();
            if (dtFatca != null)
            {
                fatcaList = dtFatca.Rows.Cast<DataRow>().Select(dr => new modDashfatca
                {
                    PanNo = bllBase.String(dr["PAN_GIRNO"]),
                    FirstName = bllBase.String(dr["FH_FIRST_NAME"]),
                    MiddleName = bllBase.String(dr["FH_MIDDLE_NAME"]),
                    SurName = bllBase.String(dr["FH_LAST_NAME"]),
                    DateOfBirth = bllBase.String(dr["DATE_OF_BIRTH"]),
                    Flag01 = bllBase.String(dr["FLAG_01"]),
                    Flag02 = bllBase.String(dr["FLAG_02"]),
                    Flag03 = bllBase.String(dr["FLAG_03"]),
                    Flag04 = bllBase.String(dr["FLAG_04"]),
                    Flag05 = bllBase.String(dr["FLAG_05"]),
                    Flag06 = bllBase.String(dr["FLAG_06"]),
                    Flag07 = bllBase.String(dr["FLAG_07"]),
                    Flag08 = bllBase.String(dr["FLAG_08"]),
                    Flag09 = bllBase.String(dr["FLAG_09"]),
                    Flag10 = bllBase.String(dr["FLAG_10"]),
                    Flag11 = bllBase.String(dr["FLAG_11"]),
                    Flag12 = bllBase.String(dr["FLAG_12"]),
                    Flag13 = bllBase.String(dr["FLAG_13"]),
                    Txt13 = bllBase.String(dr["TXT_13"]),
                    Flag14 = bllBase.String(dr["FLAG_14"]),
                    Txt14 = bllBase.String(dr["TXT_14"]),
                    Txt15 = bllBase.String(dr["TXT_15"]),
                    Flag16 = bllBase.String(dr["FLAG_16"]),
                    DateOfOpening = bllBase.String(dr["DATE_OF_OPENING"]),
                    PhoneNo = bllBase.String(dr["PHONE_NO"]),
                    TxtMobile = bllBase.String(dr["TXT_MOBILE"]),
                    Email = bllBase.String(dr["TXT_EMAIL"]),
                    GrossAnnIncome = bllBase.String(dr["TXT_ANNUAL_INCOME"]),
                    IdentificationType = bllBase.String(dr["IDENTIFICATION_TYPE"]),
                    InputBy = bllBase.String(dr["INPUT_BY"]),
                    InputDatetime = bllBase.String(dr["INPUT_DATETIME"]),
                    ModifiedBy = bllBase.String(dr["MODIFIED_BY"]),
                    ModifiedDatetime = bllBase.String(dr["MODIFIED_DATETIME"]),
                    ApprovedBy = bllBase.String(dr["APPROVED_BY"]),
                    ApproveDatetime = bllBase.String(dr["APPROVE_DATETIME"]),
                    MappinID = bllBase.String(dr["MAPPIN_ID"])
                }).ToList();
            }

            return fatcaList;
        }
        /// <summary>
        /// In the below method(ToClientInfos) we build the client information collection
        /// </summary>
        /// <param name="dt">client information table</param>
        /// <returns>infoList</returns>
        private List<modDashClInfo> ToClientInfos(DataTable dt, Boolean unmaskedrole)
        {
            List<modDashClInfo> infoList = new List<modDashClInfo>();
            if (dt != null)
                infoList = dt.Rows.Cast<DataRow>().Select(dr => new modDashClInfo
                {
                    ClientName = bllBase.String(dr["CLIENT_NAME"]),
                    ClientAdd1 = bllBase.String(dr["CLIENT_ADDRESS_1"]),
                    ClientAdd2 = bllBase.String(dr["CLIENT_ADDRESS_2"]),
                    ClientAdd3 = bllBase.String(dr["CLIENT_ADDRESS_3"]),
                    ClientCity = bllBase.String(dr["CLIENT_CITY"]),
                    ClientState = bllBase.String(dr["CLIENT_STATE"]),
                    ClientCountry = bllBase.String(dr["CLIENT_COUNTRY"]),
                    ClientPin = bllBase.String(dr["CLIENT_PIN"]),
                    ClientPan = unmaskedrole ? bllBase.String(dr["CLIENT_PAN"]) : MaskLeading(bllBase.String(dr["CLIENT_PAN"]), 5),
                    RelationshipManager = bllBase.String(dr["RELATIONSHIPMANAGER"]),
                    ClientEmailId = unmaskedrole ? bllBase.String(dr["CLIENT_EMAIL_ID"]) : MaskEmail(bllBase.String(dr["CLIENT_EMAIL_ID"])),
                    ClientMobNo = unmaskedrole ? bllBase.String(dr["CLIENT_MOBILE_NO"]) : MaskLeading(bllBase.String(dr["CLIENT_MOBILE_NO"]), 2),
                    ClientDpType = bllBase.String(dr["CLIENT_DP_TYPE"]),
                    ClientFaName = bllBase.String(dr["CLIENT_FIRST_HOLDER"]),
                    ClientFaPanNo = unmaskedrole ? bllBase.String(dr["CLIENT_FIRST_HOLDER_PAN"]) : MaskLeading(bllBase.String(dr["CLIENT_FIRST_HOLDER_PAN"]), 4),
                    ClientFaDateOfBirth = bllBase.String(dr["CLIENT_FIRST_HOLDER_DOB"]),
                    ClientSaName = bllBase.String(dr["CLIENT_SECOND_HOLDER"]),
                    ClientSaPanNo = unmaskedrole ? bllBase.String(dr["CLIENT_SECOND_HOLDER_PAN"]) : MaskLeading(bllBase.String(dr["CLIENT_SECOND_HOLDER_PAN"]), 4),
                    ClientSaDateOfBirth = bllBase.String(dr["CLIENT_FIRST_HOLDER_DOB"]),
                    CLIENT_CODE = bllBase.String(dr["CLIENT_CODE"]),
                    SUB_BROKER = bllBase.String(dr["SUB_BROKER"]),
                    EXCHANGE = bllBase.String(dr["EXCHANGE"]),
                    SEGMENT = bllBase.String(dr["SEGMENT"]),
                    SHORT_NAME = bllBase.String(dr["SHORT_NAME"]),
                    CLIENT_CONSENT = bllBase.String(dr["CLIENT_CONSENT"]),
                    SettlementMode = bllBase.String(dr["SETTLEMENT_MODE"]),
                    ClientFirstHolderAadhaar = bllBase.String(dr["FIRST_AADHAAR_VIEW"]),
                    ClientSecondHolderAadhaar = bllBase.String(dr["SECOND_AADHAAR_VIEW"]),
                    ClientLangProName = bllBase.String(dr["CLIENT_LANGUAGE_PREFERENCE"]),
                    ClientStatus = bllBase.String(dr["CLIENT_STATUS"]),
                    BranchCode = bllBase.String(dr["BRANCH_CODE"])
                }).ToList();
            return infoList;
        }
        /// <summary>
        /// Returns true only for the exact values "Yes", "YES" or "Y". A value such as "yes" or "y"
        /// gives false. A column absent from the table also gives false instead of throwing.
        /// </summary>
        private bool HasFlagValue(string columnName, DataTable dtPreferences, DataRow drPreferences)
        {
            // The column is checked on dtPreferences, but the value is read from drPreferences.
            // The row is expected to belong to that table.
            if (dtPreferences.Columns.Contains(columnName))
            {
                if (bllBase.String(drPreferences[columnName]) == "Yes" || bllBase.String(drPreferences[columnName]) == "YES" || bllBase.String(drPreferences[columnName]) == "Y")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Keeps the last maskness characters and left-pads them with '*' back to the original
        /// length. For "ABCDE1234F" with 5 it returns "*****1234F". Null or whitespace input gives
        /// "". Text shorter than maskness makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        private string MaskLeading(string text, int maskness)
        {
            if (string.IsNullOrWhiteSpace(text)) { return ""; }
            else return text.Substring(text.Length - maskness).PadLeft(text.Length, '*');
        }



        private string MaskEmail(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return "";
            }
            else
            {
                return string.Format("{0}***{1}", text[0], text.Substring(text.IndexOf('@') - 1));
            }
        }
        #endregion

        /// <summary>
        /// Returns true when the query returns at least one row, and false when it returns none.
        /// The query takes no user or client argument.
        /// </summary>
        public bool checkUnmaskedrole()
        {
            string query = string.Format(@"SELECT * from CRM.client_unmask_brol nolock");
            DataTable unmaskedtable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(query);
            if (unmaskedtable.Rows.Count > 0)
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// The dataset is used without a null check and must hold at least two tables. The first is
        /// mapped as log rows and the second as per-segment counts, then both lists are compressed
        /// in that order and bundled.
        /// </summary>
        public clsZipFile IVRLogDetails(DateTime tdStartDate, DateTime tdEndDate, string LDClientCode, string CDSLCode, string NSDLCode)
        {
            DataSet ds = new dalDashBoard(CurrUserObj).IVRLogDetails(tdStartDate, tdEndDate, LDClientCode, CDSLCode, NSDLCode);
            List<ListContainer> list = new List<ListContainer>();
            byte[][] array = new byte[][]{
                Compressor.ExeByte(ToIvrLogs(ds.Tables[0]),""),
                Compressor.ExeByte(ToIvrLogsAlt(ds.Tables[1]),"")
            };
            list = Compressor.AddCollection(array);
            return Compressor.Execute(list, true, false);
        }
        /// <summary>
        /// Produces one IVR log entry per row, with the client id, source, type, mobile number,
        /// request time, status and input user, all as strings.
        /// </summary>
        private List<modDashIvr> ToIvrLogs(DataTable dtinfo)
        {
            List<modDashIvr> infoivr = new List<modDashIvr>();
            if (dtinfo != null)
                infoivr = dtinfo.Rows.Cast<DataRow>().Select(dr => new modDashIvr
                {
                    ClientId = bllBase.String(dr["ClientId"]),
                    SourceName = bllBase.String(dr["SourceName"]),
                    TypeName = bllBase.String(dr["TypeName"]),
                    MobileNo = bllBase.String(dr["MobileNo"]),
                    ReqDateTime = bllBase.String(dr["ReqDateTime"]),
                    StatusName = bllBase.String(dr["StatusName"]),
                    InputBy = bllBase.String(dr["InputBy"])
                }).ToList();
            return infoivr;
        }
        /// <summary>
        /// Reuses modDashIvr for summary rows. Segment goes into Parameter and Status goes into
        /// SourceName. The cnt column is parsed with int.Parse, so a value that does not form a
        /// whole number throws FormatException.
        /// </summary>
        private List<modDashIvr> ToIvrLogsAlt(DataTable dtinfo)
        {
            List<modDashIvr> infoivr = new List<modDashIvr>();
            if (dtinfo != null)
                infoivr = dtinfo.Rows.Cast<DataRow>().Select(dr => new modDashIvr
                {
                    Parameter = bllBase.String(dr["Segment"]),
                    SourceName = bllBase.String(dr["Status"]),
                    Count = int.Parse(bllBase.String(dr["cnt"]))
                }).ToList();
            return infoivr;
        }
    }
}
