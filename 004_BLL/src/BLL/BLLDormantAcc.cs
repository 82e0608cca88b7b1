/*
 * Builds dormant-client reports for the signed-in user and writes changes to those clients back
 * through the data layer. getDormantaccountdetails fetches the rows from DALDormantAcc and,
 * depending on OptionType, returns them as zipped XML, as a client list for Excel or sending, as
 * chunked serialized DormantAcSc data, or sends SMS and returns only a summary text.
 * UpdateDormantAcc reads a compressed DormantAcSc list from the download folder, rewrites it as an
 * XML table and passes that file's path to the DAL. getDormantDosFile renders a print file and
 * zips it. The modUser given to the constructor is shared by every DAL and helper call the class
 * makes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Model;
using DAL;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Windows.Forms;

namespace BLL
{
    /// <summary>
    /// Business-layer entry point for dormant accounts; it holds no state other than the current
    /// user, so one instance can serve several calls in a row.
    /// </summary>
    public class BLLDormantAcc : BllDisposable
    {

        /// <summary>
        /// Stores the caller's user object; every DAL, SMS and print helper created later receives
        /// this same instance, so it must be set before any method runs.
        /// </summary>
        public BLLDormantAcc(modUser CurrUser)
        {
            CurrUserObj = CurrUser;
        }
        private modUser CurrUserObj { get; set; }
        /// <summary>
        /// Returns a clsZipFile for the dormant-client rows selected by date, day count and flags;
        /// OptionType picks the output shape, and tcDormantAccfile carries back whatever file name
        /// the DAL reports. IsSMS is only honoured on the EXCEL and SEND branches.
        /// </summary>
        public clsZipFile getDormantaccountdetails(DateTime ldTranDate, int tnTotaldays, int tnIncludepreviousyear, string OptionType, out string tcDormantAccfile, bool tldormant, int tnIncludeInstclient, bool IsSMS = false)
        {
            // A comma in OptionType marks a multi-option request; for example "EXCEL,SEND" gives
            // two parts and takes the XML branch, while "EXCEL" gives one part and falls through
            // to the single-option checks.
            string[] optionParts = OptionType.Split(new string[] { "," }, StringSplitOptions.None);
            tcDormantAccfile = string.Empty;
            // The DAL assigns the out parameter, replacing the empty string set just above.
            var dt = new DALDormantAcc(CurrUserObj).getDormantaccountdetails(ldTranDate, tnTotaldays, tnIncludepreviousyear, OptionType, out tcDormantAccfile, tldormant, tnIncludeInstclient);
            // An empty result is reported as an exception rather than an empty file; a null table
            // is not caught by this check.
            if (dt != null && dt.Rows.Count == 0) throw new Exception("Not able to find dormant client's detail");
            if (optionParts != null && optionParts.Length > 1)
            {
                string fileName = "";
                // A fresh GUID gives each call its own file name, so simultaneous requests do not
                // write over one another's XML.
                fileName = Guid.NewGuid().ToString();
                // DefaultView.ToTable copies the rows as the view presents them before they are
                // written out as XML and zipped.
                XmlFileWriter.DataTableToXml(dt.DefaultView.ToTable(), fileName, true);
                return ServerZip.fnZipData(fileName);
            }
            else
            {
                // Both lists start empty so that every branch below has a non-null list, even
                // though only one of them gets filled.
                List<LienFundSC> lienFundSCList = new List<LienFundSC>();
                List<DormantAcSc> list = new List<DormantAcSc>();
                if (OptionType == "EXCEL")
                {
                    // Excel output uses the unmasked mapping, which also carries SMS flags and
                    // message text.
                    lienFundSCList = this.ConvertDataTableToClientList(dt);
                }
                else if (OptionType == "SEND")
                {
                    // The role lookup runs only for SEND, because that is the only mapping that
                    // masks phone numbers and PAN.
                    var Elevate = checkUnmaskedrole();
                    lienFundSCList = this.CastDormantList(dt, Elevate);
                }
                else
                {
                    // Every other single option becomes a DormantAcSc list, which is the same type
                    // UpdateDormantAcc later reads back.
                    list = this.ConvertDataTableToDormantList(dt);
                    // The list is handed to the compressor with a size of 50000, and the chunks
                    // are serialized under the name "DormantFiles".
                    var chunks = Compressor.SplitIntoChunks(list, 50000);
                    var clsZip = Compressor.SerializeLargeData(ref chunks, "DormantFiles", true);
                    // This branch returns at once, so the IsSMS handling below never applies to
                    // it.
                    return Compressor.Execute(clsZip, true);
                }
                if (IsSMS)
                {
                    // A row is kept only when it has a mobile number, its send flag is exactly
                    // "YES" (case-sensitive) and it has a non-empty message; each kept row starts
                    // with a blank status and is marked as selected.
                    List<SMSSEND> smsList = lienFundSCList.Where(x => x.CMOBILE != "" && x.CSENDSMS == "YES" && x.CMESSAGE != "").Select(x => new SMSSEND
                    {
                        CCLIENTCODE = x.CLIENTCODE,
                        CCLIENTNAME = x.CLIENTNAME,
                        CMESSAGE = x.CMESSAGE,
                        CMOBILE = x.CMOBILE,
                        CSTATUS = "",
                        NSelect = true
                    }).ToList();
                    List<SMSSEND> smssendlist = null;
                    string errmsg = string.Empty;
                    // The SMS helper is called only when at least one client qualifies; otherwise
                    // errmsg is set to a fixed text so the summary below always has a message to
                    // test.
                    if (smsList != null && smsList.Count > 0)
                    {
                        var tcZipfile = new bllSMS(CurrUserObj).bllSMSSENDZIP(1, string.Empty, out smssendlist, out errmsg, smsList);
                    }
                    else
                        errmsg = "No Any Client found to sent SMS";
                    // The returned object carries no file in this path; ZipName is reused to hold
                    // the message shown to the user.
                    clsZipFile zip = new clsZipFile();
                    // The first three characters of errmsg decide the text. For example "No Any
                    // Client found to sent SMS" starts with "No ", which is not "Not", so that
                    // message is returned as it is; a message starting with "Not" is replaced by
                    // counts of total, SUCCESS and non-SUCCESS statuses in smsList.
                    if (errmsg.Substring(0, 3) != "Not")
                        zip.ZipName = errmsg;
                    else
                        zip.ZipName = string.Format("Total No of msg - {0} \r\n Success - {1} \r\n Fail - {2}", smsList.Count, smsList.Where(x => x.CSTATUS == "SUCCESS").Count(), smsList.Where(x => x.CSTATUS != "SUCCESS").Count());
                    return zip;
                }
                else
                    return Compressor.Execute(lienFundSCList, true);
            }
        }
        /// <summary>
        /// Returns true when the current user, in the current firm, has a role row for form 'Dprt'
        /// whose rights contain the letter N and whose delete flag is 0 or null; the SEND mapping
        /// treats true as leave-contact-details-unmasked.
        /// </summary>
        public bool checkUnmaskedrole()
        {
            // The firm number goes into the SQL text as it is, while single quotes in the user
            // name are doubled so the name stays inside its quoted literal.
            string qry = String.Format("select A.cusercode from LMUSERROLE a left join LMRIGHTROLE b (NOLOCK) ON A.cusercode=B.cusercode and a.ccompanyid = b.ccompanyid and a.cdefaultcyear = b.cfinyear where isnull(A.CDELFLG,0)=0 AND B.CFORM ='Dprt' and b.crights like '%N%' and a.ccompanyid = '{0}' and  a.cusercode IN ({1})", CurrUserObj.FirmNumber, "'" + CurrUserObj.UserName.Replace("'", "''") + "'");
            var dtRole = new dalLDClassLibrary(CurrUserObj).LD_DataTable(qry, true);
            // Any matching row is enough; how many rows match makes no difference.
            if (dtRole.Rows.Count > 0)
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Maps each row to a LienFundSC for sending, using the CCLIENTCODE and CCLIENTNAME style
        /// properties; every listed column must exist in the table or the row indexer throws.
        /// </summary>
        List<LienFundSC> CastDormantList(DataTable dt, bool Elevate)
        {
            List<LienFundSC> lienFundSCList = new List<LienFundSC>();
            // When Elevate is false, the three telephones and the mobile go through
            // MaskMobileNumber with 1 and 2, and PAN goes through MaskPANNumber with 2 and 3; when
            // true the raw strings are copied.
            return lienFundSCList = dt.Rows.Cast<DataRow>().Select(row => new LienFundSC
            {

                CCLIENTCODE = bllBase.String(row["CLIENTCODE"], true),
                CCLIENTNAME = bllBase.String(row["CLIENTNAME"], true),
                CFAMILYCODE = bllBase.String(row["CFAMILYCODE"], true),
                CDEALERCODE = bllBase.String(row["CDEALERCODE"], true),
                CTEAMLEADER = bllBase.String(row["CTEAMLEADER"], true),
                CINTRODUCERCODE = bllBase.String(row["CINTRODUCERCODE"], true),
                CRELATIONSHIPCODE = bllBase.String(row["CRELATIONSHIPCODE"], true),
                CSUBFAMILY = bllBase.String(row["CSUBFAMILY"], true),
                CTERMINALCODE = bllBase.String(row["CTERMCODE"], true),
                CBRANCHCODE = bllBase.String(row["BANKBRANCH"], true),
                CBRANCHNAME = bllBase.String(row["BRANCHNAME"], true),
                CROCODE = bllBase.String(row["CROCODE"], true),
                CRONAME = bllBase.String(row["CRONAME"], true),
                CZOCODE = bllBase.String(row["CZOCODE"], true),
                CZONAME = bllBase.String(row["CZONAME"], true),
                CFAMILYNAME = bllBase.String(row["CFAMILYNAME"], true),
                CSUBFAMILYNAME = bllBase.String(row["CSUBFAMILYNAME"], true),
                CDEALERNAME = bllBase.String(row["CDEALERNAME"], true),
                CTEAMLEADERNAME = bllBase.String(row["CTEAMLEADERNAME"], true),
                CINTRODUCERNAME = bllBase.String(row["CINTRODUCERNAME"], true),
                CRELATIONSHIPNAME = bllBase.String(row["CRELATIONSHIPNAME"], true),
                CNATIONALHEADCODE = bllBase.String(row["CNATIONALHEADCODE"], true),
                CNATIONALHEADNAME = bllBase.String(row["CNATIONALHEADNAME"], true),
                CREGIONALHEADCODE = bllBase.String(row["CREGIONALHEADCODE"], true),
                CREGIONALHEADNAME = bllBase.String(row["CREGIONALHEADNAME"], true),
                CREGIONALMANAGERCODE = bllBase.String(row["CREGIONALMANAGERCODE"], true),
                CREGIONALMANAGERNAME = bllBase.String(row["CREGIONALMANAGERNAME"], true),
                CAREAMANAGERCODE = bllBase.String(row["CAREAMANAGERCODE"], true),
                CAREAMANAGERNAME = bllBase.String(row["CAREAMANAGERNAME"], true),
                CBRANCHMANAGERCODE = bllBase.String(row["CBRANCHMANAGERCODE"], true),
                CBRANCHMANAGERNAME = bllBase.String(row["CBRANCHMANAGERNAME"], true),
                CCLUSTERHEADCODE = bllBase.String(row["CCLUSTERHEADCODE"], true),
                CCLUSTERHEADNAME = bllBase.String(row["CCLUSTERHEADNAME"], true),
                CTEAMMANAGERCODE = bllBase.String(row["CTEAMMANAGERCODE"], true),
                CTEAMMANAGERNAME = bllBase.String(row["CTEAMMANAGERNAME"], true),
                CACTIVECLIENT = bllBase.String(row["CACTIVECLIENT"], true),
                DCASHLASTDATEINCOME = bllBase.DateTime(row["DCASHLASTDATEINCOME"]),
                NCASHTOTALVALUE = bllBase.Double(row["NCASHTOTALVALUE"]),
                DFUTURESLASTDATED = bllBase.DateTime(row["DFUTURESLASTDATED"]),
                NFUTURESTOTALVALUE = bllBase.Int32(row["NFUTURESTOTALVALUE"]),
                CUCCCLIENTCATEGORY = bllBase.String(row["CUCCCLIENTCATEGORY"], true),

                CCORRADDRESS1 = bllBase.String(row["CCORRADDRESS1"], true),
                CCORRADDRESS2 = bllBase.String(row["CCORRADDRESS2"], true),
                CCORRADDRESS3 = bllBase.String(row["CCORRADDRESS3"], true),
                CCORRCITY = bllBase.String(row["CCORRCITY"], true),
                NCORRPINCODE = bllBase.Int32(row["NCORRPINCODE"]),
                CCORRSTATE = bllBase.String(row["CCORRSTATE"], true),
                CCORRCOUNTRY = bllBase.String(row["CCORRCOUNTRY"], true),
                CADDRESSLINE1 = bllBase.String(row["CADDRESSLINE1"], true),
                CADDRESSLINE2 = bllBase.String(row["CADDRESSLINE2"], true),
                CADDRESSLINE3 = bllBase.String(row["CADDRESSLINE3"], true),
                CCITY = bllBase.String(row["CCITY"], true),
                NPINCODE = bllBase.Int32(row["NPINCODE"]),
                CSTATE = bllBase.String(row["CSTATE"], true),
                CCOUNTRY = bllBase.String(row["CCOUNTRY"], true),

                CTELEPHONE1 = !Elevate ? bllBase.MaskMobileNumber(bllBase.String(row["CTELEPHONE1"], true), 1, 2) : bllBase.String(row["CTELEPHONE1"], true),
                CTELEPHONE2 = !Elevate ? bllBase.MaskMobileNumber(bllBase.String(row["CTELEPHONE2"], true), 1, 2) : bllBase.String(row["CTELEPHONE2"], true),
                CTELEPHONE3 = !Elevate ? bllBase.MaskMobileNumber(bllBase.String(row["CTELEPHONE3"], true), 1, 2) : bllBase.String(row["CTELEPHONE3"], true),
                CMOBILE = !Elevate ? bllBase.MaskMobileNumber(bllBase.String(row["CMOBILE"], true), 1, 2) : bllBase.String(row["CMOBILE"], true),
                CPANGIR = !Elevate ? bllBase.MaskPANNumber(bllBase.String(row["CPANGIR"], true), 2, 3) : bllBase.String(row["CPANGIR"], true),

                NINCOME = bllBase.Double(row["NINCOME"]),
                NNETWORTH = bllBase.Double(row["NNETWORTH"]),
                DNETWORTHDATE = bllBase.DateTime(row["DNETWORTHDATE"]),
                CSTATUS = bllBase.String(row["CSTATUS"], true),
            }).ToList();
        }

        /// <summary>
        /// Maps rows for Excel output; the core columns are required, while hierarchy names, dates
        /// and non-trade days are read only when the column exists and otherwise get "", 01/01/1990
        /// or 0.
        /// </summary>
        List<LienFundSC> ConvertDataTableToClientList(DataTable dt)
        {
            List<LienFundSC> lienFundSCList = new List<LienFundSC>();
            // The two last-activity dates are turned into dd/MM/yyyy text; a blank value stays
            // blank instead of being parsed, and a non-blank value is parsed under the current
            // culture by Convert.ToDateTime.
            return lienFundSCList = dt.Rows.Cast<DataRow>().Select(row => new LienFundSC
            {
                CLIENTCODE = bllBase.String(row["CLIENTCODE"], true),
                CLIENTNAME = bllBase.String(row["CLIENTNAME"], true),
                BANKBRANCH = bllBase.String(row["BANKBRANCH"], true),
                BRANCHNAME = bllBase.String(row["BRANCHNAME"], true),
                CFAMILYCODE = bllBase.String(row["CFAMILYCODE"], true),
                CSUBFAMILY = bllBase.String(row["CSUBFAMILY"], true),
                CTEAMLEADER = bllBase.String(row["CTEAMLEADER"], true),
                CINTRODUCERCODE = bllBase.String(row["CINTRODUCERCODE"], true),
                CRELATIONSHIPCODE = bllBase.String(row["CRELATIONSHIPCODE"], true),
                CDEALERCODE = bllBase.String(row["CDEALERCODE"], true),

                CTERMCODE = bllBase.String(row["CTERMCODE"], true),
                CROCODE = bllBase.String(row["CROCODE"], true),
                CRONAME = bllBase.String(row["CRONAME"], true),
                CZOCODE = bllBase.String(row["CZOCODE"], true),
                CZONAME = bllBase.String(row["CZONAME"], true),
                DCASHLASTDATE = !String.IsNullOrEmpty(bllBase.String(row["DCASHLASTDATEINCOME"], true)) ? Convert.ToDateTime(bllBase.String(row["DCASHLASTDATEINCOME"], true)).ToString("dd/MM/yyyy") : bllBase.String(row["DCASHLASTDATEINCOME"], true),
                NCASHTOTALVALUE = bllBase.Double(row["NCASHTOTALVALUE"]),
                DFUTURESLASTDATE = !String.IsNullOrEmpty(bllBase.String(row["DFUTURESLASTDATED"], true)) ? Convert.ToDateTime(bllBase.String(row["DFUTURESLASTDATED"], true)).ToString("dd/MM/yyyy") : bllBase.String(row["DFUTURESLASTDATED"], true),
                NFUTURESTOTALVALUE = bllBase.Double(row["NFUTURESTOTALVALUE"]),
                CMOBILE = bllBase.String(row["CMOBILE"], true),
                CSENDSMS = bllBase.String(row["CSENDSMS"], true),
                CMESSAGE = bllBase.String(row["CMESSAGE"], true),
                CSTATUS = bllBase.String(row["CSTATUS"], true),
                CEMAIL = bllBase.String(row["CEMAIL"], true),
                NVALUE = bllBase.Double(row["NVALUE"]),
                CACTIVECLIENT = bllBase.String(row["CACTIVECLIENT"], true),
                CFAMILY = dt.Columns.Contains("CFAMILYNAME") ? bllBase.String(row["CFAMILYNAME"], true) : "",
                CSUBFAMILYNAME = dt.Columns.Contains("CSUBFAMILYNAME") ? bllBase.String(row["CSUBFAMILYNAME"], true) : "",
                CDEALERNAME = dt.Columns.Contains("CDEALERNAME") ? bllBase.String(row["CDEALERNAME"], true) : "",
                CTEAMLEADERNAME = dt.Columns.Contains("CTEAMLEADERNAME") ? bllBase.String(row["CTEAMLEADERNAME"], true) : "",
                CINTRODUCERNAME = dt.Columns.Contains("CINTRODUCERNAME") ? bllBase.String(row["CINTRODUCERNAME"], true) : "",
                CRELATIONSHIPNAME = dt.Columns.Contains("CRELATIONSHIPNAME") ? bllBase.String(row["CRELATIONSHIPNAME"], true) : "",
                Cnationalheadcode = dt.Columns.Contains("CNATIONALHEADCODE") ? bllBase.String(row["CNATIONALHEADCODE"], true) : "",
                Cnationalheadname = dt.Columns.Contains("CNATIONALHEADNAME") ? bllBase.String(row["CNATIONALHEADNAME"], true) : "",
                Cregionalheadcode = dt.Columns.Contains("CREGIONALHEADCODE") ? bllBase.String(row["CREGIONALHEADCODE"], true) : "",
                Cregionalheadname = dt.Columns.Contains("CREGIONALHEADNAME") ? bllBase.String(row["CREGIONALHEADNAME"], true) : "",
                Cregionalmanagercode = dt.Columns.Contains("CREGIONALMANAGERCODE") ? bllBase.String(row["CREGIONALMANAGERCODE"], true) : "",
                Cregionalmanagername = dt.Columns.Contains("CREGIONALMANAGERNAME") ? bllBase.String(row["CREGIONALMANAGERNAME"], true) : "",
                Careamanagercode = dt.Columns.Contains("CAREAMANAGERCODE") ? bllBase.String(row["CAREAMANAGERCODE"], true) : "",
                Careamanagername = dt.Columns.Contains("CAREAMANAGERNAME") ? bllBase.String(row["CAREAMANAGERNAME"], true) : "",
                Cbranchmanagercode = dt.Columns.Contains("CBRANCHMANAGERCODE") ? bllBase.String(row["CBRANCHMANAGERCODE"], true) : "",
                Cbranchmanagername = dt.Columns.Contains("CBRANCHMANAGERNAME") ? bllBase.String(row["CBRANCHMANAGERNAME"], true) : "",
                Cclusterheadcode = dt.Columns.Contains("CCLUSTERHEADCODE") ? bllBase.String(row["CCLUSTERHEADCODE"], true) : "",
                Cclusterheadname = dt.Columns.Contains("CCLUSTERHEADNAME") ? bllBase.String(row["CCLUSTERHEADNAME"], true) : "",
                Cteammanagercode = dt.Columns.Contains("CTEAMMANAGERCODE") ? bllBase.String(row["CTEAMMANAGERCODE"], true) : "",
                Cteammanagername = dt.Columns.Contains("CTEAMMANAGERNAME") ? bllBase.String(row["CTEAMMANAGERNAME"], true) : "",
                DOPENINGDATE = dt.Columns.Contains("DOPENINGDATE") ? bllBase.DateTime(row["DOPENINGDATE"]) : Convert.ToDateTime("01/01/1990"),
                DLASTCASHTRADEDATE = dt.Columns.Contains("DLASTCASHTRADEDATE") ? bllBase.DateTime(row["DLASTCASHTRADEDATE"]) : Convert.ToDateTime("01/01/1990"),
                DLASTDRVTRADEDATE = dt.Columns.Contains("DLASTDRVTRADEDATE") ? bllBase.DateTime(row["DLASTDRVTRADEDATE"]) : Convert.ToDateTime("01/01/1990"),
                DGREATESTDATE = dt.Columns.Contains("DGREATESTDATE") ? bllBase.DateTime(row["DGREATESTDATE"]) : Convert.ToDateTime("01/01/1990"),
                NNONTRADEDAYS = dt.Columns.Contains("NNONTRADEDAYS") ? bllBase.Int32(row["NNONTRADEDAYS"]) : 0,
                DREACTIVATIONDATE = BLLConverter.GetDateTime(row, "DREACTIVATION_DTAE")
            }).ToList();
        }


        /// <summary>
        /// Maps rows to DormantAcSc items for the serialized-file branch; unlike the Excel mapping,
        /// the four date columns here are required, and mobile, CC, BCC and message are read
        /// through BLLConverter.GetString.
        /// </summary>
        List<DormantAcSc> ConvertDataTableToDormantList(DataTable dt)
        {
            List<DormantAcSc> list = new List<DormantAcSc>();
            // PLINQ spreads the mapping over several threads, and AsOrdered keeps the output in
            // the same order as the table rows, so item n still matches row n.
            list = dt.Rows.AsParallel().AsOrdered().Cast<DataRow>().Select(row => new DormantAcSc
            {
                CLIENTCODE = bllBase.String(row["CLIENTCODE"], true),
                CLIENTNAME = bllBase.String(row["CLIENTNAME"], true),
                BANKBRANCH = bllBase.String(row["BANKBRANCH"], true),
                BRANCHNAME = bllBase.String(row["BRANCHNAME"], true),
                CFAMILYCODE = bllBase.String(row["CFAMILYCODE"], true),
                CSUBFAMILY = bllBase.String(row["CSUBFAMILY"], true),
                CTEAMLEADER = bllBase.String(row["CTEAMLEADER"], true),
                CINTRODUCERCODE = bllBase.String(row["CINTRODUCERCODE"], true),
                CRELATIONSHIPCODE = bllBase.String(row["CRELATIONSHIPCODE"], true),
                CDEALERCODE = bllBase.String(row["CDEALERCODE"], true),
                CTERMCODE = bllBase.String(row["CTERMCODE"], true),
                CROCODE = bllBase.String(row["CROCODE"], true),
                CRONAME = bllBase.String(row["CRONAME"], true),
                CZOCODE = bllBase.String(row["CZOCODE"], true),
                CZONAME = bllBase.String(row["CZONAME"], true),
                CFAMILY = dt.Columns.Contains("CFAMILYNAME") ? bllBase.String(row["CFAMILYNAME"], true) : "",
                CSUBFAMILYNAME = dt.Columns.Contains("CSUBFAMILYNAME") ? bllBase.String(row["CSUBFAMILYNAME"], true) : "",
                CDEALERNAME = dt.Columns.Contains("CDEALERNAME") ? bllBase.String(row["CDEALERNAME"], true) : "",
                CTEAMLEADERNAME = dt.Columns.Contains("CTEAMLEADERNAME") ? bllBase.String(row["CTEAMLEADERNAME"], true) : "",
                CINTRODUCERNAME = dt.Columns.Contains("CINTRODUCERNAME") ? bllBase.String(row["CINTRODUCERNAME"], true) : "",
                CRELATIONSHIPNAME = dt.Columns.Contains("CRELATIONSHIPNAME") ? bllBase.String(row["CRELATIONSHIPNAME"], true) : "",
                Cnationalheadcode = dt.Columns.Contains("CNATIONALHEADCODE") ? bllBase.String(row["CNATIONALHEADCODE"], true) : "",
                Cnationalheadname = dt.Columns.Contains("CNATIONALHEADNAME") ? bllBase.String(row["CNATIONALHEADNAME"], true) : "",
                Cregionalheadcode = dt.Columns.Contains("CREGIONALHEADCODE") ? bllBase.String(row["CREGIONALHEADCODE"], true) : "",
                Cregionalheadname = dt.Columns.Contains("CREGIONALHEADNAME") ? bllBase.String(row["CREGIONALHEADNAME"], true) : "",
                Cregionalmanagercode = dt.Columns.Contains("CREGIONALMANAGERCODE") ? bllBase.String(row["CREGIONALMANAGERCODE"], true) : "",
                Cregionalmanagername = dt.Columns.Contains("CREGIONALMANAGERNAME") ? bllBase.String(row["CREGIONALMANAGERNAME"], true) : "",
                Careamanagercode = dt.Columns.Contains("CAREAMANAGERCODE") ? bllBase.String(row["CAREAMANAGERCODE"], true) : "",
                Careamanagername = dt.Columns.Contains("CAREAMANAGERNAME") ? bllBase.String(row["CAREAMANAGERNAME"], true) : "",
                Cbranchmanagercode = dt.Columns.Contains("CBRANCHMANAGERCODE") ? bllBase.String(row["CBRANCHMANAGERCODE"], true) : "",
                Cbranchmanagername = dt.Columns.Contains("CBRANCHMANAGERNAME") ? bllBase.String(row["CBRANCHMANAGERNAME"], true) : "",
                Cclusterheadcode = dt.Columns.Contains("CCLUSTERHEADCODE") ? bllBase.String(row["CCLUSTERHEADCODE"], true) : "",
                Cclusterheadname = dt.Columns.Contains("CCLUSTERHEADNAME") ? bllBase.String(row["CCLUSTERHEADNAME"], true) : "",
                Cteammanagercode = dt.Columns.Contains("CTEAMMANAGERCODE") ? bllBase.String(row["CTEAMMANAGERCODE"], true) : "",
                Cteammanagername = dt.Columns.Contains("CTEAMMANAGERNAME") ? bllBase.String(row["CTEAMMANAGERNAME"], true) : "",
                CMOBILE = BLLConverter.GetString(row, "CMOBILE"),
                CEMAIL = bllBase.String(row["CEMAIL"], true),
                CEMAILBCC = BLLConverter.GetString(row, "CEMAILBCC"),
                CEMAILCC = BLLConverter.GetString(row, "CEMAILCC"),
                CSMSMESSAGE = BLLConverter.GetString(row, "CMESSAGE"),
                CACTIVECLIENT = bllBase.String(row["CACTIVECLIENT"], true),
                DOPENINGDATE = bllBase.DateTime(row["DOPENINGDATE"]),
                DLASTCASHTRADEDATE = bllBase.DateTime(row["DLASTCASHTRADEDATE"]),
                DLASTDRVTRADEDATE = bllBase.DateTime(row["DLASTDRVTRADEDATE"]),
                DGREATESTDATE = bllBase.DateTime(row["DGREATESTDATE"]),
                NNONTRADEDAYS = dt.Columns.Contains("NNONTRADEDAYS") ? bllBase.Int32(row["NNONTRADEDAYS"]) : 0,
                RowState = "N"

            }).ToList();
            return list;
        }

        /// <summary>
        /// Produces a print-style report of dormant accounts and returns it zipped; the output name
        /// is the caller's name or a generated one, always with ".lsp" added.
        /// </summary>
        public Model.clsZipFile getDormantDosFile(string TransactionDate, string NoOfDays, string FileName, string cOutputFileName, bool RunDate, bool RunTime, int tnNoOfCopies, string tcCompnayName, string tcAction)
        {

            DOSLienFundTr _DosLienFundTr = new DOSLienFundTr(CurrUserObj);
            // These fields are set on the printer object before PrintBodyDormant runs; firm name
            // and financial year come from the current user rather than from the parameters.
            _DosLienFundTr.tcReportselect = tcAction;
            _DosLienFundTr.lcDateFrom = TransactionDate;
            _DosLienFundTr.tnTotcopies = tnNoOfCopies;
            _DosLienFundTr.gcFirmname = CurrUserObj.CompanyName;
            _DosLienFundTr.gcFinancialyear = CurrUserObj.FinancialYear;
            // A blank or whitespace name falls back to bllBase.getFileName(); for example "DORM"
            // becomes "DORM.lsp".
            _DosLienFundTr.tcOutputfile = (string.IsNullOrWhiteSpace(cOutputFileName) ? bllBase.getFileName() : cOutputFileName) + ".lsp";
            _DosLienFundTr.PrintBodyDormant(FileName, TransactionDate, NoOfDays, "", RunDate, RunTime, CurrUserObj.CompanyName, CurrUserObj.FinancialYear);
            // The zip is built from the same tcOutputfile value that was set before printing, so
            // both steps refer to one file name.
            return ServerZip.fnZipData(_DosLienFundTr.tcOutputfile);
        }

        /// <summary>
        /// Applies dormant-status changes from a previously downloaded file and returns the DAL's
        /// result string unchanged.
        /// </summary>
        public string UpdateDormantAcc(string tcDormantAccfile, bool tldormant, string tcRemark)
        {
            string _error = string.Empty;
            string errMsg = string.Empty;
            // The file name is resolved inside the download folder first; a name that resolves
            // outside it throws before any file is read.
            byte[] bdata = Compressor.ConvertFileToByteArr(ResolveDownloadFile(bllBase.getDownloadPath("", false), tcDormantAccfile));
            byte[] unZipByteArr = Compressor.getUncompressByteArray(bdata, "");
            // The "as" cast yields null when the payload is not a List<DormantAcSc>, so the file
            // must hold exactly that type.
            List<DormantAcSc> dormantAccList = Serialization.Server.Deserialize(unZipByteArr) as List<DormantAcSc>;

            DataTable dtZipData = XmlFileWriter.ListToDataTable(dormantAccList);
            // The model property RowState is renamed ROWSTATE so the XML column carries the name
            // the DAL update reads.
            dtZipData.Columns["RowState"].ColumnName = "ROWSTATE";
            dtZipData.TableName = "TBLCLIENTS";
            // The XML goes to the download folder under INSTCLIENTINFO plus a new GUID, with no
            // extension, so every call writes a separate file.
            string path = bllBase.getDownloadPath("", false) + "INSTCLIENTINFO" + System.Guid.NewGuid().ToString();
            // WriteSchema puts the column types into the file next to the data, so a reader can
            // rebuild the table without a separate schema.
            dtZipData.WriteXml(path, XmlWriteMode.WriteSchema);

            _error = new DALDormantAcc(CurrUserObj).UpdateDormantAcc(path, tldormant, tcRemark);
            return _error;
        }

        /// <summary>
        /// Joins the download folder and the file name into an absolute path, and throws unless
        /// that path lies under the folder.
        /// </summary>
        private static string ResolveDownloadFile(string downloadPath, string fileName)
        {
            // The root is normalised to end in exactly one separator, so a folder such as C:\dl
            // does not also match a sibling like C:\dl2; an empty folder means the current
            // directory.
            string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(downloadPath) ? "." : downloadPath)
                .TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            // The name is appended straight to the folder string, so the folder value is expected
            // to end with a separator. For example C:\dl\ plus x.zip resolves to C:\dl\x.zip and
            // passes, while C:\dl\ plus ..\x.zip resolves to C:\x.zip and is rejected.
            string fullPath = System.IO.Path.GetFullPath((downloadPath ?? string.Empty) + fileName);
            // The prefix check ignores case, which fits file systems that treat paths without
            // regard to case.
            if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new Exception("Invalid dormant account file name");
            return fullPath;
        }
    }
}
