/*
 * Runs the direct-payout screens on the server: it loads branch codes, works out payout
 * allocations, sends holding emails to clients, saves allocations and builds export files. Most
 * request methods share one path: read an uploaded compressed file, deserialize it into a list of
 * objects whose positions are fixed, write one or more of those lists to XML files, and pass the
 * XML paths to dalDirectPayout. The DAL then returns DataTables, which are mapped row by row into
 * model lists. Those lists are compressed into the returned clsZipFile in a fixed container order
 * that the caller must read in the same order.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System.Web;
using System.Globalization;
using System.Net.Mail;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Security.Cryptography;

namespace BLL
{
    /// <summary>
    /// Each public method opens its own DAL objects with the stored user, so an instance holds no
    /// state between calls except that user.
    /// </summary>
    public class bllDirectPayout : BllDisposable
    {
        /// <summary>
        /// The user context given to every DAL call. This file also reads its firm number,
        /// financial year and company name to key the SMTP query and fill in the email text.
        /// </summary>
        private Model.modUser CurrUserObj;

        public bllDirectPayout(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Returns every branch code and name as one compressed container holding a
        /// BranchHoldDetails list. The client can send that list back later as item 0 of the
        /// getDirectPayoutddetails upload.
        /// </summary>
        public clsZipFile getBranchCode()
        {
            dalLDClassLibrary vdalLDClassLibrary = new dalLDClassLibrary(CurrUserObj);

            DataTable vresult = vdalLDClassLibrary.GetBranchMaster(1, 0, "", "", "", "Branch Code");

            List<BranchHoldDetails> BranchHoldDetailslist = filldirectpayout(vresult);
            List<ListContainer> DSresult = new List<ListContainer>();

            // Only one container is added here, so the client finds the branch list at container
            // index 0.
            DSresult = Compressor.AddCollection(Compressor.ExeByte(BranchHoldDetailslist, "")); /*add list containers while returning any number of containers supplied*/
            return Compressor.Execute(DSresult, true, false, "");
        }

        /// <summary>
        /// Maps a branch master table to BranchHoldDetails in row order. A null table or an empty
        /// one gives an empty list, not null.
        /// </summary>
        public List<BranchHoldDetails> filldirectpayout(DataTable dt)
        {
            List<BranchHoldDetails> BranchHoldDetailslist = new List<BranchHoldDetails>();

            // Counts up as ToList enumerates the rows one by one, so UGrowhandle numbers the rows
            // 0, 1, 2 and so on in table order; a table of three rows gives handles 0, 1 and 2.
            int MyhNdx = 0;

            if (dt != null && dt.Rows.Count > 0)
                BranchHoldDetailslist = (from DataRow dc in dt.Rows select (new BranchHoldDetails()
                {
                    cBranchcode = BLLConverter.GetString(dc, "BranchCode"),
                    cBranchname = BLLConverter.GetString(dc, "BranchName"),

                    UGrowhandle = MyhNdx++
                })).ToList();

            return BranchHoldDetailslist;
        }

        /// <summary>
        /// Works out payout allocations for the uploaded branches, or sends emails and SMS data
        /// first, depending on param.tnSMSemailsend. The upload must deserialize to a list with the
        /// branch list at 0, the parameters at 1 and, in email mode (2), the AutoBenSms list at 2.
        /// A wrong type at a position gives null through the "as" casts.
        /// </summary>
        public clsZipFile getDirectPayoutddetails(string fileName)
        {
            List<AutoBenSms> AutoBenSmslist = new List<AutoBenSms>();
            List<PayoutAllocdetails> PayoutAllocdetailslist = new List<PayoutAllocdetails>();
            // Remove(LastIndexOf('.')) drops the last extension, so "abc.zip" becomes "abc". A
            // name with no dot gives -1, and Remove throws ArgumentOutOfRangeException.
            byte[] compressedBytes = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath(fileName.Remove(fileName.LastIndexOf('.'))));

            byte[] uncompressedBytes = Compressor.getUncompressByteArray(compressedBytes);
            var DirectPayoutlist = Serialization.Server.Deserialize(uncompressedBytes) as ListContainerObj;  //the list is the collection. there is no need to create individual

            List<BranchHoldDetails> BranchHoldDetailslist = ((List<object>)DirectPayoutlist)[0] as List<BranchHoldDetails>;
            Model.modDirectPayoutparam param = ((List<object>)DirectPayoutlist)[1] as Model.modDirectPayoutparam;

            // Mode 2 sends the holding emails from the client's own AutoBenSms list before any
            // payout query runs. The processed list, now carrying CMAILSTATUS values, is the one
            // returned in container 1.
            if (param.tnSMSemailsend == 2)
            {
                string SmtpId = "", SmtpPasswd = "";
                // cYearCode takes the first four characters of FinancialYear and cCompCode takes
                // characters 5 to 8. The string must therefore be at least nine characters long,
                // or Substring throws.
                var resultBatch = new dalLDClassLibrary(CurrUserObj).LD_DataTable("Select SMTPUSERID,SMTPPASSWD  from SMTP_DETAILS where cfirmNo = " + CurrUserObj.FirmNumber + " and cYearCode = " + CurrUserObj.FinancialYear.Substring(0, 4) + " and cCompCode =" + CurrUserObj.FinancialYear.Substring(5, 4) + " and CSMTPDEFAULT='1' and CMANUALFLAG='A' ");
                if (resultBatch != null && resultBatch.Rows.Count > 0)
                {
                    // Only the first matching row is read, even when several SMTP rows pass the
                    // filter.
                    SmtpId = Convert.ToString(resultBatch.Rows[0][0]);
                    SmtpPasswd = Convert.ToString(resultBatch.Rows[0][1]);
                }
                // Passed as the lcscriptname argument, which ends up appended near the end of each
                // email body.
                var MsgFormat1 = "FOR FAIRVIEW ACCOUNT HOLDER(S) GIVING ADDITIONAL DOC TO YOU";
                AutoBenSmslist = (((List<object>)DirectPayoutlist)[2] as List<AutoBenSms>);
                // Replaces the list with the sorted copy that sendemail returns, so the clients
                // come back ordered by client code.
                AutoBenSmslist = sendemail(AutoBenSmslist, Convert.ToDateTime(param.FromDate), CurrUserObj.FirmNumber, CurrUserObj.CompanyName, CurrUserObj.lcLicVal, MsgFormat1);
            }
            string result = String.Empty;
            // A freshly generated file name keeps concurrent requests from writing over each
            // other's branch XML.
            string fileName2 = bllBase.getFileName();
            string serverFilePath = "\\Files\\" + fileName2;
            // Writes the branch list under the relative Files folder. The DAL then reads it at the
            // download base plus this path plus ".xml".
            XmlFileWriter.ListToXml(BranchHoldDetailslist, serverFilePath);

            // The base download directory, which is joined to the relative XML path before the
            // path goes to the DAL.
            string bsepath = bllBase.getDownloadPath("", false);
            List<ListContainer> dSresult = new List<ListContainer>();

            DataTable dt = new DataTable();
            DataTable dt1 = new DataTable();

            // The call is made only for its effect on the settlement lock before the payout query
            // runs; it gives nothing back.
            new dalLDClassLibrary(CurrUserObj).CheckLockSettlement(param.tcSettlementfilter);

            // dt1 is filled by the DAL as an out parameter, but only dt is mapped below.
            dt = new dalDirectPayout(CurrUserObj).getDirectPayoutddetails(bsepath + serverFilePath + ".xml", param, out dt1);

            // Mode 1 turns the result rows into AutoBenSms records for SMS work. Every other mode,
            // 2 included, maps them to PayoutAllocdetails instead. A null or empty result leaves
            // the matching list empty.
            if (param.tnSMSemailsend == 1)
            {
                if (dt != null && dt.Rows.Count > 0)
                    AutoBenSmslist = GetAutoBenSms(dt);
            }
            else
            {
                if (dt != null && dt.Rows.Count > 0)
                    PayoutAllocdetailslist = filldirectallocpayout(dt);
            }
            // Container 0 is always the allocation list and container 1 the AutoBenSms list.
            // Whichever list a mode does not fill is sent back empty, not left out.
            dSresult = Compressor.AddCollection(Compressor.ExeByte(PayoutAllocdetailslist, ""), Compressor.ExeByte(AutoBenSmslist, "")); /*add list containers while returning any number of containers supplied*/
            return Compressor.Execute(dSresult, true, false, "");
        }

        /// <summary>
        /// Builds one client's email text from the grouped script lines and sends it through the
        /// DAL. When tcclientcode is blank nothing is sent, and the built body text itself is
        /// returned. Otherwise the string from SendEmail is returned, and the caller stores
        /// whichever it gets in CMAILSTATUS.
        /// </summary>
        private string sendemail(EmailParameter ep, string tcclientcode, string vCompanyName, string lcclientcode, string tcclientname, DateTime tnvaliddate, string lcpledgeid, string cEmailBody, int lnvalAllo, string lcscriptname)
        {
            var ls_body = "";
            ls_body += vCompanyName + Environment.NewLine;
            ls_body += "Client Code - " + lcclientcode + Environment.NewLine + Environment.NewLine;
            ls_body += "Dear Client, " + tcclientname + Environment.NewLine;
            ls_body += "This band is valid for " + tnvaliddate.ToString("dd/MM/yyyy") + " " + lnvalAllo.ToString();
            ls_body += "You have a  " + vCompanyName + "holding in your DP account for ";
            ls_body += lcpledgeid + Environment.NewLine;
            ls_body += "Please sell the stock on the date which mentioned above." + Environment.NewLine;
            ls_body += cEmailBody + Environment.NewLine;
            ls_body += "If you do not sell, we would be forcefully selling and the valuation and DP Charges will deducted from your account." + Environment.NewLine;
            ls_body += Environment.NewLine;
            ls_body += "Thank you for your understanding" + Environment.NewLine;
            ls_body += "As our valued client, your opinion matters to us! " + Environment.NewLine;
            ls_body += lcscriptname + Environment.NewLine;
            ls_body += "Regards," + Environment.NewLine;
            ls_body += vCompanyName + Environment.NewLine;

            // The ep object is shared across all groups by the caller. ReportCode, Message,
            // ClientCode and Category are therefore written afresh on each send rather than relied
            // on from earlier calls.
            if (!String.IsNullOrWhiteSpace(tcclientcode))
            {

                ep.ReportCode = "EMAILSENDFORAUTORETENTIONP&D";
                ls_body += System.Environment.NewLine;
                ep.Message = ls_body;
                ep.ClientCode = tcclientcode;
                ep.Category = "Extended GTT";
                ls_body = new dalLDClassLibrary(CurrUserObj).SendEmail(ep, true);
            }
            return ls_body;
        }

        /// <summary>
        /// Groups the AutoBenSms rows by client code and sends one email per client that lists all
        /// of that client's scripts. A null or empty list is returned as it came in. Otherwise a
        /// new list sorted by client code is returned, with CMAILSTATUS set only on the last row of
        /// each client's group.
        /// </summary>
        private List<AutoBenSms> sendemail(List<AutoBenSms> list_AutoBenSms, DateTime tnvaliddate, string tnorderneed, string vCompanyName, string vLicKey, string lcscriptname)
        {
            EmailParameter ep = new EmailParameter();
            ep.ReportCode = "EMAILSENDFORAUTORETENTIONP&D";

            string ls_body = string.Empty;
            string lscriptname = "";
            string lcclientname = "";
            string lUnique_Id = "";
            int lnvalAllo = 0;

            // The running script table for the current client. It is reset to this header after
            // each email so that scripts never carry over to the next client.
            string cEmailBody = ">Script details : " + Environment.NewLine;
            if (list_AutoBenSms == null || list_AutoBenSms.Count == 0)
                return list_AutoBenSms;

            // Sorting puts each client's rows next to each other, which the group-boundary test
            // below depends on. OrderBy is stable, so rows keep their input order within a client.
            list_AutoBenSms = list_AutoBenSms.OrderBy(dc => dc.CCLIENTCODE).ToList();
            // ls_body holds the client code of the group being built, not message text. It starts
            // at the first sorted row's code.
            ls_body = list_AutoBenSms[0].CCLIENTCODE;

            for (int i = 0; i < list_AutoBenSms.Count; i++)
            {
                var Body = list_AutoBenSms[i];

                // With the list sorted, and ls_body moved on at each group boundary, every row's
                // code matches the current group when it reaches this test.
                if (ls_body == Body.CCLIENTCODE)
                {
                    lscriptname = Body.CCLIENTCODE;
                    lcclientname = Body.CCLIENTNAME;
                    // Name, allocation value, unique id and addresses are overwritten on each row,
                    // so the email uses the values from the group's last row. Convert.ToInt32
                    // rounds half to even: 2.5 becomes 2 and 3.5 becomes 4.
                    lnvalAllo = Convert.ToInt32(Body.NVALLAN);
                    lUnique_Id = Body.CPLEDGEEDPID + Body.CPLEDGEEDPCODE;
                    ep.ToAddress = Body.CEMAILADDRESS;
                    // Cc and Bcc are cleared on every row, so a previous client's copy addresses
                    // never stay on the shared ep.
                    ep.CcAddress = "";
                    ep.BccAddress = "";

                    if (!String.IsNullOrWhiteSpace(Body.CEMAILCC))
                        ep.CcAddress = Body.CEMAILCC;

                    if (!String.IsNullOrWhiteSpace(Body.CEMAILBCC))
                        ep.BccAddress = Body.CEMAILBCC;

                    ep.Subject = "Valuation of balance stock";

                    // Each field is padded and then cut to a fixed width so the columns line up. A
                    // CEXCHCODE of "NSE" becomes "NSE" plus three spaces, and a scrip name longer
                    // than 22 characters is cut to 22. A quantity of 1500 is formatted as "1,500"
                    // and left-padded to 12 characters.
                    cEmailBody += "Exchange : " + Body.CEXCHCODE.PadRight(6).Substring(0, 6) + " " + Body.CSCRIPCODE.PadRight(12).Substring(0, 12) + " " + Body.CSCRIPNAME.PadRight(22).Substring(0, 22) + " " + Body.CISINCODE.PadRight(14).Substring(0, 14) + " " + (Convert.ToDouble(Body.NQUANTITY).ToString("N0", CultureInfo.InvariantCulture).Trim()).PadLeft(12).Substring(0, 12) + Environment.NewLine;

                }
                // A group ends at the last row or where the next row's client code differs. For
                // codes A, A, B, the A email is sent at row 1, because row 2 is B, and the B email
                // is sent at row 2, the last row.
                if (i == list_AutoBenSms.Count - 1 || (i + 1 < list_AutoBenSms.Count && ls_body != list_AutoBenSms[i + 1].CCLIENTCODE))
                {
                    // Only this boundary row gets the send result, so the other rows of the same
                    // client keep whatever CMAILSTATUS they arrived with.
                    Body.CMAILSTATUS = sendemail(ep, ls_body, vCompanyName, lscriptname, lcclientname, tnvaliddate, lUnique_Id, cEmailBody, lnvalAllo, lcscriptname);

                    if (i + 1 < list_AutoBenSms.Count)
                        ls_body = list_AutoBenSms[i + 1].CCLIENTCODE;

                    cEmailBody = ">Script details : " + Environment.NewLine;
                }
            }
            return list_AutoBenSms;
        }

        /// <summary>
        /// Maps result rows to AutoBenSms. A null table gives null, while a table with no rows
        /// gives an empty list. The source column QUANTITY fills NQUANTITY and MOBILEPHONE fills
        /// CMOBILE.
        /// </summary>
        public static List<AutoBenSms> GetAutoBenSms(DataTable vDataTable)
        {
            List<AutoBenSms> lc = null;
            try
            {
                if (vDataTable != null)
                {
                    lc = vDataTable.Rows.Cast<DataRow>().Select(dc => new AutoBenSms()
                    {
                        CCLIENTCODE = BLLConverter.GetString(dc, "CCLIENTCODE"),
                        CSCRIPCODE = BLLConverter.GetString(dc, "CSCRIPCODE"),
                        CCLIENTNAME = BLLConverter.GetString(dc, "CCLIENTNAME"),
                        CSCRIPNAME = BLLConverter.GetString(dc, "CSCRIPNAME"),
                        CEXCHCODE = BLLConverter.GetString(dc, "CEXCHCODE"),
                        CBOOKTYPECODE = BLLConverter.GetString(dc, "CBOOKTYPECODE"),
                        CBOOKTYPE = BLLConverter.GetString(dc, "CBOOKTYPE"),
                        NVALLAN = BLLConverter.GetDouble(dc, "NVALLAN"),
                        NQUANTITY = BLLConverter.GetDouble(dc, "QUANTITY"),
                        CMOBILE = BLLConverter.GetString(dc, "MOBILEPHONE"),
                        CSENDSMS = BLLConverter.GetString(dc, "CSENDSMS"),
                        CINDICATOR = BLLConverter.GetString(dc, "CINDICATOR"),
                        NVALUE = BLLConverter.GetDouble(dc, "NVALUE"),
                        CSMSMESSAGE = BLLConverter.GetString(dc, "CSMSMESSAGE"),
                        CEMAILADDRESS = BLLConverter.GetString(dc, "CEMAILADDRESS"),
                        CEMAILCC = BLLConverter.GetString(dc, "CEMAILCC"),
                        CEMAILBCC = BLLConverter.GetString(dc, "CEMAILBCC"),
                        CPLEDGEEDPID = BLLConverter.GetString(dc, "CPLEDGEEDPID"),
                        CPLEDGEEDPCODE = BLLConverter.GetString(dc, "CPLEDGEEDPCODE"),
                        CISINCODE = BLLConverter.GetString(dc, "CISINCODE"),
                        CTERMCODE = BLLConverter.GetString(dc, "CTERMCODE"),
                    }).ToList();
                }
            }
            finally { }
            return lc;
        }

        /// <summary>
        /// Maps payout allocation rows in table order and numbers them 0, 1, 2 and so on through
        /// Ugrowhandle. There is no null check, so callers must pass a table.
        /// getDirectPayoutddetails checks for rows first, while getAutobenformula passes the first
        /// table of the returned DataSet.
        /// </summary>
        public List<PayoutAllocdetails> filldirectallocpayout(DataTable dt)
        {
            List<PayoutAllocdetails> PayoutAllocdetailslist = new List<PayoutAllocdetails>();

            int MyhNdx = 0;

            PayoutAllocdetailslist = (from DataRow dc in dt.Rows select (new PayoutAllocdetails()
            {
                CCLIENTCODE = BLLConverter.GetString(dc, "CCLIENTCODE"),
                CSCRIPCODE = BLLConverter.GetString(dc, "CSCRIPCODE"),
                CEXCHCODE = BLLConverter.GetString(dc, "CEXCHCODE"),
                CEXCHOPERATION = BLLConverter.GetString(dc, "CEXCHOPERATION"),
                CBOOKTYPECODE = BLLConverter.GetString(dc, "CBOOKTYPECODE"),
                CBOOKTYPE = BLLConverter.GetString(dc, "CBOOKTYPE"),
                NSETTLEMENT = BLLConverter.GetInt32(dc, "NSETTLEMENT"),
                NDEL = BLLConverter.GetString(dc, "NDEL"),
                CSCRIPNAME = BLLConverter.GetString(dc, "CSCRIPNAME"),
                CCLIENTNAME = BLLConverter.GetString(dc, "CCLIENTNAME"),
                CBRANCHCODE = BLLConverter.GetString(dc, "CBRANCHCODE"),
                NDELQTY = BLLConverter.GetDouble(dc, "NDELQTY"),
                NDELVALUE = BLLConverter.GetDouble(dc, "NDELVALUE"),
                NHOLD = BLLConverter.GetDouble(dc, "NHOLD"),
                CDEMATGRADE = BLLConverter.GetString(dc, "CDEMATGRADE"),
                NTOBEGIVEN = BLLConverter.GetDouble(dc, "NTOBEGIVEN"),
                NINTERRETENTION = BLLConverter.GetDouble(dc, "NINTERRETENTION"),
                NBENACCT = BLLConverter.GetDouble(dc, "NBENACCT"),
                NFROMEXCHANGE = BLLConverter.GetDouble(dc, "NFROMEXCHANGE"),
                NRUNNINGFROMEXCHANGE = BLLConverter.GetDouble(dc, "NRUNNINGFROMEXCHANGE"),
                NEXDELIVERY = BLLConverter.GetDouble(dc, "NEXDELIVERY"),
                NPICKUP = BLLConverter.GetDouble(dc, "NPICKUP"),
                NPICKUPDED = BLLConverter.GetDouble(dc, "NPICKUPDED"),
                CBENACCTEXIST = BLLConverter.GetString(dc, "CBENACCTEXIST"),
                FINBALANCE = BLLConverter.GetDouble(dc, "FINBALANCE"),
                CPAYOUTSTATUS = BLLConverter.GetString(dc, "CPAYOUTSTATUS"),
                CPOAACCOUNT = BLLConverter.GetString(dc, "CPOAACCOUNT"),
                CISINCODE = BLLConverter.GetString(dc, "CISINCODE"),
                CBENDPCODE = BLLConverter.GetString(dc, "CBENDPCODE"),
                CBENDPID = BLLConverter.GetString(dc, "CBENDPID"),
                CGIVDEPOSITORY = BLLConverter.GetString(dc, "CGIVDEPOSITORY"),
                CCLIENTDPCODE = BLLConverter.GetString(dc, "CCLIENTDPCODE"),
                CCLIENTDPID = BLLConverter.GetString(dc, "CCLIENTDPID"),
                CCLIENTGIVDEPOSITORY = BLLConverter.GetString(dc, "CCLIENTGIVDEPOSITORY"),
                NPRODUCTCODE = BLLConverter.GetInt32(dc, "NPRODUCTCODE"),
                NMARKETRATE = BLLConverter.GetDouble(dc, "NMARKETRATE"),
                NBENTRANSFER = BLLConverter.GetDouble(dc, "NBENTRANSFER"),
                CCDSLPLEDGEEDPID = BLLConverter.GetString(dc, "CCDSLPLEDGEEDPID"),
                CCDSLPLEDGEEDPCODE = BLLConverter.GetString(dc, "CCDSLPLEDGEEDPCODE"),
                CNSDLPLEDGEEDPID = BLLConverter.GetString(dc, "CNSDLPLEDGEEDPID"),
                CNSDLPLEDGEEDPCODE = BLLConverter.GetString(dc, "CNSDLPLEDGEEDPCODE"),
                CCDSLSEBIMTFPLEDGEEDPID = BLLConverter.GetString(dc, "CCDSLSEBIMTFPLEDGEEDPID"),
                CCDSLSEBIMTFPLEDGEEDPCODE = BLLConverter.GetString(dc, "CCDSLSEBIMTFPLEDGEEDPCODE"),
                CNSDLSEBIMTFPLEDGEEDPID = BLLConverter.GetString(dc, "CNSDLSEBIMTFPLEDGEEDPID"),
                CNSDLSEBIMTFPLEDGEEDPCODE = BLLConverter.GetString(dc, "CNSDLSEBIMTFPLEDGEEDPCODE"),
                nTobehold = BLLConverter.GetDouble(dc, "nTobehold"),
                nOtpqty = BLLConverter.GetDouble(dc, "nOtpqty"),
                nReqqty = BLLConverter.GetDouble(dc, "nReqqty"),
                nvalfactor = BLLConverter.GetDouble(dc, "nvalfactor"),
                cProducttype = BLLConverter.GetString(dc, "cProducttype"),
                nRightsscrip = BLLConverter.GetDouble(dc, "nRightsscrip"),
                nMarklot = BLLConverter.GetDouble(dc, "nMarklot"),
                Ugrowhandle = MyhNdx++
            })).ToList();

            return PayoutAllocdetailslist;
        }

        /// <summary>
        /// Maps the second table returned by the auto-ben formula query into AutoBenFormula rows,
        /// one for each DataRow, in order.
        /// </summary>
        private List<AutoBenFormula> createformuladetails(DataTable vDataTable)
        {
            List<AutoBenFormula> lc = new List<AutoBenFormula>();

            lc = vDataTable.Rows.Cast<DataRow>().Select(dc => new AutoBenFormula()
            {
                CCLIENTCODE = BLLConverter.GetString(dc, "CCLIENTCODE"),
                CCLIENTNAME = BLLConverter.GetString(dc, "CCLIENTNAME"),
                CTERMCODE = BLLConverter.GetString(dc, "CTERMCODE"),
                CFAMILY = BLLConverter.GetString(dc, "CFAMILY"),
                CBRANCHCODE = BLLConverter.GetString(dc, "CBRANCHCODE"),
                CSUBFAMILY = BLLConverter.GetString(dc, "CSUBFAMILY"),
                CDEALERCODE = BLLConverter.GetString(dc, "CDEALERCODE"),
                CTEAMLEADER = BLLConverter.GetString(dc, "CTEAMLEADER"),
                CINTRODUCERCODE = BLLConverter.GetString(dc, "CINTRODUCERCODE"),
                CRELATIONSHIPCODE = BLLConverter.GetString(dc, "CRELATIONSHIPCODE"),
                NEFFBALANCE = BLLConverter.GetDouble(dc, "NEFFBALANCE"),
                NFINBALANCE = BLLConverter.GetDouble(dc, "NFINBALANCE"),
                NSTOCKVALUE = BLLConverter.GetDouble(dc, "NSTOCKVALUE"),
                NSTOCKVALUEWITHHC = BLLConverter.GetDouble(dc, "NSTOCKVALUEWITHHC"),
                N1VLOSVAL = BLLConverter.GetDouble(dc, "N1VLOSVAL"),
                N2VLOSVAL = BLLConverter.GetDouble(dc, "N2VLOSVAL"),
                NEFFBALANCEMAR = BLLConverter.GetDouble(dc, "NEFFBALANCEMAR"),
                FINAMTMAR = BLLConverter.GetDouble(dc, "FINAMTMAR"),
                NPOASTOCK = BLLConverter.GetDouble(dc, "NPOASTOCK"),
                NTOTALMARGIN = BLLConverter.GetDouble(dc, "NTOTALMARGIN"),
                NCOLLCASH = BLLConverter.GetDouble(dc, "NCOLLCASH"),
                NRELEASEAMOUNT = BLLConverter.GetDouble(dc, "NRELEASEAMOUNT"),
                CPAYOUTSTATUSQUO = BLLConverter.GetString(dc, "CPAYOUTSTATUSQUO")
            }).ToList();

            return lc;
        }


        /// <summary>
        /// Runs the auto-ben formula over an uploaded allocation list and branch list. The upload
        /// must hold the allocations at 0, the branches at 1 and the parameters at 2. It returns
        /// the formula rows in container 0 and the recalculated allocations in container 1, which
        /// is the reverse of the order getDirectPayoutddetails uses.
        /// </summary>
        public clsZipFile getAutobenformula(string fileName)
        {
            byte[] compressedBytes = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath(fileName.Remove(fileName.LastIndexOf('.'))));
            byte[] uncompressedBytes = Compressor.getUncompressByteArray(compressedBytes);
            var DirectPayoutlist = Serialization.Server.Deserialize(uncompressedBytes) as ListContainerObj;
            List<PayoutAllocdetails> PayoutAllocdetailslist = ((List<object>)DirectPayoutlist)[0] as List<PayoutAllocdetails>;
            List<BranchHoldDetails> BranchHoldDetailslist = ((List<object>)DirectPayoutlist)[1] as List<BranchHoldDetails>;
            Model.modDirectPayoutparam param = ((List<object>)DirectPayoutlist)[2] as Model.modDirectPayoutparam;
            DataSet ds = new DataSet();
            string result = string.Empty;

            string fileName2 = bllBase.getFileName();
            string serverFilePath = "\\Files\\" + fileName2;
            XmlFileWriter.ListToXml(PayoutAllocdetailslist, serverFilePath);

            // A second generated name keeps the branch XML apart from the allocation XML written
            // just above.
            string fileName3 = bllBase.getFileName();
            string serverFilePath1 = "\\Files\\" + fileName3;
            XmlFileWriter.ListToXml(BranchHoldDetailslist, serverFilePath1);

            string bsepath = bllBase.getDownloadPath("", false);
            DataTable dt = new DataTable();
            DataTable dt1 = new DataTable();
            List<AutoBenFormula> AutoBenFormulalist = new List<AutoBenFormula>();

            List<PayoutAllocdetails> tbegani = new List<PayoutAllocdetails>();

            // If the allocation XML is not found, the DAL is not called and ds stays an empty
            // DataSet with no tables. Both lists are then returned empty.
            if (File.Exists(bsepath + serverFilePath + ".xml"))
                ds = new dalDirectPayout(CurrUserObj).getAutobenformula(bsepath + serverFilePath + ".xml", bsepath + serverFilePath1 + ".xml", param);

            // At least two tables are needed: table 0 holds the allocations and table 1 the
            // formula rows. A DataSet with a single table yields nothing.
            if (ds != null && ds.Tables.Count > 1)
            {
                dt = ds.Tables[0];
                dt1 = ds.Tables[1];
                tbegani = filldirectallocpayout(dt);
                AutoBenFormulalist = createformuladetails(dt1);
            }
            List<ListContainer> dSresult = new List<ListContainer>();


            dSresult = Compressor.AddCollection(Compressor.ExeByte(AutoBenFormulalist, ""), Compressor.ExeByte(tbegani, ""));
            return Compressor.Execute(dSresult, true, false, "");
        }


        /// <summary>
        /// Saves an uploaded allocation list, expected at item 0 with the parameters at item 1,
        /// through the DAL using the same XML file handoff.
        /// </summary>
        public string SaveDirectpayout(string fileName)
        {
            byte[] compressedBytes = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath(fileName.Remove(fileName.LastIndexOf('.'))));
            byte[] uncompressedBytes = Compressor.getUncompressByteArray(compressedBytes);
            var DirectPayoutlist = Serialization.Server.Deserialize(uncompressedBytes) as ListContainerObj;
            List<PayoutAllocdetails> PayoutAllocdetailslist = ((List<object>)DirectPayoutlist)[0] as List<PayoutAllocdetails>;
            Model.modDirectPayoutparam param = ((List<object>)DirectPayoutlist)[1] as Model.modDirectPayoutparam;
            string result = String.Empty;
            string sError = String.Empty;

            string fileName2 = bllBase.getFileName();
            string serverFilePath = "\\Files\\" + fileName2;
            XmlFileWriter.ListToXml(PayoutAllocdetailslist, serverFilePath);

            string bsepath = bllBase.getDownloadPath("", false);
            result = new dalDirectPayout(CurrUserObj).SaveDirectpayoutd(bsepath + serverFilePath + ".xml", param);

            // The DAL reports failure inside its result string. When ErrorHelper finds an error
            // there, the extracted message is raised as an exception, so the caller never gets an
            // error string back as a normal result.
            if (ErrorHelper.HasError(result, out sError))
                throw new Exception(sError);

            return result;
        }

        /// <summary>
        /// The DAL writes the export files under the download directory and returns a table listing
        /// them, and the detail rows come back through the out table. Those files are zipped into
        /// container 0 and the mapped detail rows go into container 1.
        /// </summary>
        public clsZipFile ExportDirectpayout(Model.modDirectPayoutparam param)
        {
            List<ListContainer> DSresult = new List<ListContainer>();
            List<DeliveryAlloc> ExportDirectpayoutlist = new List<DeliveryAlloc>();

            DataTable dt;
            DataTable ds = new dalDirectPayout(CurrUserObj).ExportDirectpayout(param, bllBase.getDownloadPath("", false), out dt, param.tnNewformat, Convert.ToDateTime(param.Trasdt));
            // The direct cast to string throws on a DBNull File_Name, so every listed row must
            // carry a file name.
            String[] str = ds.AsEnumerable().Select(S => (string)S["File_Name"]).ToArray();

            ExportDirectpayoutlist = filldirectpayoutexport(dt);

            DSresult = Compressor.AddCollection(Compressor.ExeByte(Compressor.createZip(bllBase.getFileName(), str), ""), Compressor.ExeByte(ExportDirectpayoutlist, ""));

            return Compressor.Execute(DSresult, true, false, "");
        }

        /// <summary>
        /// Maps the export detail rows. The source column DOWNCODE fills CDOWNCODE and QUANTITY
        /// fills NQUANTITY.
        /// </summary>
        private List<DeliveryAlloc> filldirectpayoutexport(DataTable dt)
        {
            List<DeliveryAlloc> PayoutAllocdetailslist = new List<DeliveryAlloc>();

            PayoutAllocdetailslist = (from DataRow dc in dt.Rows
                                      select (new DeliveryAlloc()
                                      {
                                          CEXCHCODE = BLLConverter.GetString(dc, "CEXCHCODE"),
                                          CEXCHOPERATION = BLLConverter.GetString(dc, "CEXCHOPERATION"),
                                          CDOWNCODE = BLLConverter.GetString(dc, "DOWNCODE"),
                                          CBOOKTYPECODE = BLLConverter.GetString(dc, "CBOOKTYPECODE"),
                                          CBOOKTYPE = BLLConverter.GetString(dc, "CBOOKTYPE"),
                                          NSETTLEMENT = BLLConverter.GetInt32(dc, "NSETTLEMENT"),
                                          CMEMBERSHIPCODE = BLLConverter.GetString(dc, "CMEMBERSHIPCODE"),
                                          CCLIENTDPCODE = BLLConverter.GetString(dc, "CCLIENTDPCODE"),
                                          CCLIENTDPID = BLLConverter.GetString(dc, "CCLIENTDPID"),
                                          CGIVDEPOSITORY = BLLConverter.GetString(dc, "CGIVDEPOSITORY"),
                                          CSCRIPCODE = BLLConverter.GetString(dc, "CSCRIPCODE"),
                                          CISINCODE = BLLConverter.GetString(dc, "CISINCODE"),
                                          CSCRIPNAME = BLLConverter.GetString(dc, "CSCRIPNAME"),
                                          CBSECODE = BLLConverter.GetString(dc, "CBSECODE"),
                                          CNSESYMBOL = BLLConverter.GetString(dc, "CNSESYMBOL"),
                                          CNSESERIES = BLLConverter.GetString(dc, "CNSESERIES"),
                                          NTOTALRECORD = BLLConverter.GetDouble(dc, "NTOTALRECORD"),
                                          NTOTALQTY = BLLConverter.GetDouble(dc, "NTOTALQTY"),
                                          NQUANTITY = BLLConverter.GetDouble(dc, "QUANTITY"),
                                          CDEPOSITORYFLAG = BLLConverter.GetString(dc, "CDEPOSITORYFLAG"),
                                      })).ToList();

            return PayoutAllocdetailslist;
        }

        /// <summary>
        /// The tables are the other way round from ExportDirectpayout: here the out table carries
        /// the File_Name list and the returned table carries the detail rows. The result layout is
        /// the same, with the zip in container 0 and the rows in container 1.
        /// </summary>
        public clsZipFile ExportNotionalDemat(Model.modDirectPayoutparam param)
        {
            List<ListContainer> DSresult = new List<ListContainer>();
            List<NotionalDemat> ExportDirectpayoutlist = new List<NotionalDemat>();
            DataTable dt;
            DataTable ds = new dalDirectPayout(CurrUserObj).ExportNotionalDemat(param, bllBase.getDownloadPath("", false), out dt);
            String[] str = dt.AsEnumerable().Select(S => (string)S["File_Name"]).ToArray();
            ExportDirectpayoutlist = filldirectpayoutexport1(ds);

            DSresult = Compressor.AddCollection(Compressor.ExeByte(Compressor.createZip(bllBase.getFileName(), str), ""), Compressor.ExeByte(ExportDirectpayoutlist, ""));

            return Compressor.Execute(DSresult, true, false, "");
        }

        /// <summary>
        /// Reads each column by name through the DataRow indexer, so a missing column throws
        /// ArgumentException and not a default value. The quantity and inward/outward columns are
        /// read as Int32, and only DELVALUE is read as a double.
        /// </summary>
        private List<NotionalDemat> filldirectpayoutexport1(DataTable dt)
        {
            List<NotionalDemat> PayoutAllocdetailslist = new List<NotionalDemat>();

            PayoutAllocdetailslist = (from DataRow dc in dt.Rows
                                      select (new NotionalDemat()
                                      {
                                          CCLIENTCODE = bllBase.String(dc["CCLIENTCODE"], true),
                                          CSCRIPCODE = bllBase.String(dc["CSCRIPCODE"], true),
                                          CEXCHCODE = bllBase.String(dc["CEXCHCODE"], true),
                                          CBOOKTYPE = bllBase.String(dc["CBOOKTYPE"], true),
                                          NSETTLEMENT = bllBase.Int32(dc["NSETTLEMENT"]),
                                          CSCRIPNAME = bllBase.String(dc["CSCRIPNAME"], true),
                                          CISINCODE = bllBase.String(dc["CISINCODE"], true),
                                          CCLIENTNAME = bllBase.String(dc["CCLIENTNAME"], true),
                                          CTERMCODE = bllBase.String(dc["CTERMCODE"], true),
                                          CFAMILY = bllBase.String(dc["CFAMILY"], true),
                                          CBRANCHCODE = bllBase.String(dc["CBRANCHCODE"], true),
                                          CSUBFAMILY = bllBase.String(dc["CSUBFAMILY"], true),
                                          CDEALERCODE = bllBase.String(dc["CDEALERCODE"], true),
                                          CTEAMLEADER = bllBase.String(dc["CTEAMLEADER"], true),
                                          CINTRODUCERCODE = bllBase.String(dc["CINTRODUCERCODE"], true),
                                          CRELATIONSHIPCODE = bllBase.String(dc["CRELATIONSHIPCODE"], true),
                                          CLASCLIENT = bllBase.String(dc["CLASCLIENT"], true),
                                          COPERATION = bllBase.String(dc["COPERATION"], true),
                                          CDPID = bllBase.String(dc["CDPID"], true),
                                          CDPCODE = bllBase.String(dc["CDPCODE"], true),
                                          DELQTY = bllBase.Int32(dc["DELQTY"]),
                                          DELVALUE = bllBase.Double(dc["DELVALUE"]),
                                          BUYSELL = bllBase.String(dc["BUYSELL"], true),
                                          NPRODUCTCODE = bllBase.Int32(dc["NPRODUCTCODE"]),
                                          PINWARD = bllBase.Int32(dc["PINWARD"]),
                                          DINWARD = bllBase.Int32(dc["DINWARD"]),
                                          NACTINWARD = bllBase.Int32(dc["NACTINWARD"]),
                                          TOTALINWARD = bllBase.Int32(dc["TOTALINWARD"]),
                                          POUTWARD = bllBase.Int32(dc["POUTWARD"]),
                                          DOUTWARD = bllBase.Int32(dc["DOUTWARD"]),
                                          NACTOUTWARD = bllBase.Int32(dc["NACTOUTWARD"]),
                                          TOTALOUTWARD = bllBase.Int32(dc["TOTALOUTWARD"]),
                                          NMISMATCH = bllBase.Int32(dc["NMISMATCH"]),
                                      })).ToList();

            return PayoutAllocdetailslist;
        }


        /// <summary>
        /// The three filter arguments go straight to the DAL. The mapped list is passed straight to
        /// Compressor.Execute, without the AddCollection/ExeByte wrapping that the other exports
        /// use.
        /// </summary>
        public clsZipFile EltalioExport(string tcExchange, string tcOperation, int tnchkSuccessflag)
        {
            DataTable dt = new DataTable();
            dt = new dalDirectPayout(CurrUserObj).ExportELTALIO(tcExchange, tcOperation, tnchkSuccessflag);

            List<EltalioExport> EltalioExportlist = new List<EltalioExport>();

            EltalioExportlist = filldirectpayoutexput2(dt);

            return Compressor.Execute(EltalioExportlist, true, false, "");
        }

        /// <summary>
        /// Turns registration rows into EltalioExport records. Pincodes are read as Int64, and the
        /// date columns are kept as strings, exactly as they arrive.
        /// </summary>
        private List<EltalioExport> filldirectpayoutexput2(DataTable dt)
        {
            List<EltalioExport> PayoutAllocdetailslist = new List<EltalioExport>();
            // The column names must match the registration file header exactly, including the
            // asterisks, the double space in "ELTALIO Id  status" and the trailing space in "Fax
            // number ". A missing column throws ArgumentException.
            PayoutAllocdetailslist = dt.Rows.Cast<DataRow>().Select(dc => new EltalioExport()
            {
                cMarketsegment = bllBase.String(dc["Market segment *"], true),
                cVsatleasedlineid = bllBase.String(dc["VSAT/ Leased line ID"], true),
                cUserid = bllBase.String(dc["User id *"], true),
                cCtcladdress1 = bllBase.String(dc["ELTALIO address 1"], true),
                cCtcladdress2 = bllBase.String(dc["ELTALIO address 2"], true),
                cCtcladdress3 = bllBase.String(dc["ELTALIO address 3"], true),
                cCtclcity = bllBase.String(dc["ELTALIO city *"], true),
                nCtclpincode = bllBase.Int64(dc["ELTALIO pincode"]),
                cState = bllBase.String(dc["State"], true),
                cTelephoneno1 = bllBase.String(dc["telephone no. 1"], true),
                cFaxnumber = bllBase.String(dc["Fax number "], true),
                cContactperson = bllBase.String(dc["Contact person *"], true),
                cEmailid = bllBase.String(dc["email id"], true),
                cDesignation = bllBase.String(dc["Designation *"], true),
                cConnectivitymode = bllBase.String(dc["Connectivity mode"], true),
                cApprovedpersonusingctcl = bllBase.String(dc["Approved person using eltalio"], true),
                cFathername = bllBase.String(dc["Father name"], true),
                dDateofbirth = bllBase.String(dc["Date of birth"], true),
                cResidentialaddress1 = bllBase.String(dc["Residential address 1"], true),
                cResidentialaddress2 = bllBase.String(dc["Residential address 2"], true),
                cResidentialaddress3 = bllBase.String(dc["Residential address 3"], true),
                cResidentialaddress4 = bllBase.String(dc["Residential address 4"], true),
                nResidentialpincode = bllBase.Int64(dc["Residential pincode"]),
                cPermanentaddress1 = bllBase.String(dc["Permanent address 1"], true),
                cPermanentaddress2 = bllBase.String(dc["Permanent address 2"], true),
                cPermanentaddress3 = bllBase.String(dc["Permanent address 3"], true),
                cPermanentaddress4 = bllBase.String(dc["Permanent address 4"], true),
                nPermanentpincode = bllBase.Int64(dc["Permanent pincode"]),
                cTradingmemberrelation = bllBase.String(dc["Trading member relation"], true),
                cCtclidnoalloted = bllBase.String(dc["ELTALIO Id no. Alloted *"], true),
                dCtclidallotementdate = bllBase.String(dc["ELTALIO Id allotement date *"], true),
                dCtcliddisabledate = bllBase.String(dc["ELTALIO Id disable date"], true),
                cNatureofpayment = bllBase.String(dc["Nature of payment"], true),
                cCtclidstatus = bllBase.String(dc["ELTALIO Id  status"], true),
                cNcfmregistration = bllBase.String(dc["NCFM registration"], true),
                dNcfmvalidupto = bllBase.String(dc["NCFM valid upto"], true),
                cCtclidPurpose = bllBase.String(dc["ELTALIO ID Purpose"], true),
                cNameofsubbroker = bllBase.String(dc["Name of sub broker"], true),
                cSubbrokersebiregno = bllBase.String(dc["Sub broker SEBI reg. no."], true),
                cAuthorisedpersonname = bllBase.String(dc["Authorised person name"], true),
                cMapindetails = bllBase.String(dc["Mapin details"], true),
            }).ToList();

            return PayoutAllocdetailslist;
        }
    }
}
