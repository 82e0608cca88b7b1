/*
 * Serves the bank reconciliation screens: it loads lookup lists and bank or CMS reconciliation
 * data through the DAL classes and returns them as Compressor-packed container lists whose element
 * order the caller must keep. The upload-driven methods (JvSaveDetails, InsertReconcileRecords,
 * createReceiptImportFile) read a compressed, serialized file from the download folder through
 * DownloadFilePath, turn it back into model lists and then write JV files, XML staging files or
 * receipt and payment import rows. createReceiptImportFile calls getPayoutDate to move voucher
 * dates to a payout date computed by a stored procedure. Every DAL call is built from the same
 * _user, which supplies the firm number and financial year used in the hand-built SQL, where
 * SqlText doubles single quotes in text values.
 */
namespace BLL
{
    using DAL;
    using Model;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Business layer for automatic bank reconciliation; each public method builds fresh DAL
    /// objects per call, so the instance keeps no state other than the user.
    /// </summary>
    public class BllAutoReconciliation : BllDisposable
    {
        /// <summary>
        /// User context passed to every DAL object and used for firm number and year filters; the
        /// default instance is replaced by the constructor argument.
        /// </summary>
        private modUser _user = new modUser();

        /// <summary>
        /// The given user is stored as-is and is not checked for null, so a null user only fails
        /// later when a DAL object or FirmNumber is reached.
        /// </summary>
        public BllAutoReconciliation(modUser usr)
        {
            _user = usr;
        }

        /// <summary>
        /// Collects five lookup lists for the reconciliation screen and packs them in a fixed
        /// order: bank or client list, receipt series, narrations, exchanges, purpose codes. The
        /// caller must unpack them by that position.
        /// </summary>
        public clsZipFile getBankCodeDetails(string bankRecoType)
        {
            DataTable dt = null;
            List<getClientlisttable> lstgetClientlisttable = new List<getClientlisttable>();
            // For CMS the bank list comes from the first table of the setup account query instead
            // of the client list table; any other value, including null, takes the else branch.
            if (bankRecoType == "CMS")
            {
                DataSet dtSetup = new dalReceiptRequest(this._user).GetSetupAccount();
                lstgetClientlisttable = bllCommon.FillgetClientListTableSC(dtSetup.Tables[0]);
            }
            else
            {
                dt = new dalLDClassLibrary(this._user).getClientlisttable(0x59, 0, "", "BNK", "All", "", "CL", "");
                lstgetClientlisttable = bllCommon.FillgetClientListTableSC(dt);
            }

            // dt is reused for each lookup; each result is converted into its model list before dt
            // is overwritten, so the order of these steps does not matter.
            dt = new dalLDClassLibrary(_user).getSeriesmaster(2, 0, string.Empty, "RS", string.Empty, "CL");
            List<getSeriesmaster> lstReceiptSeries = bllCommon.FillgetSeriesmasterSC(dt);

            dt = new dalLDClassLibrary(_user).GetNarrationDetails(1, 0, "", "", "", "CL");
            List<getNarrationmaster> lstgetNarrationmaster = bllCommon.FillgetNarrationmasterSC(dt);

            // Only the first table of the exchange dataset is converted; further tables, if any,
            // are dropped.
            DataSet ds = new dalLDClassLibrary(_user).GetExchangeDetails(0, 2);
            List<getExchangemaster> lstgetExchangemasterSC = bllCommon.FillgetExchangemasterSC(ds.Tables[0]);

            dt = new dalLDClassLibrary(_user).getrecpurposecode();
            List<Purposecode> lstPurpose = bllCommon.FillPurposecode(dt);

            // Each list is serialized to bytes separately and then wrapped, so changing this array
            // order changes the positions the client reads.
            List<ListContainer> lstFinal = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstgetClientlisttable), Compressor.ExeByte(lstReceiptSeries), Compressor.ExeByte(lstgetNarrationmaster), Compressor.ExeByte(lstgetExchangemasterSC), Compressor.ExeByte(lstPurpose) });
            return Compressor.Execute<List<ListContainer>>(lstFinal);

        }
        /// <summary>
        /// Method is used to Get Bank Reconciliation details
        /// </summary>
        /// <returns>clsZipFile</returns>
        public clsZipFile GetBankRecoDetails(AutoBankRecoParam autoBankParam, string bankRecoType)
        {
            // dtFastMethod stays an empty DataSet unless the non-CMS DAL call fills it through the
            // ref parameter, so the CMS path and the cached-file path return empty fast-method
            // lists.
            DataSet dtBanks = new DataSet();
            DataSet dtFastMethod = new DataSet();
            DALAutoReconciliation dalautorec = new DALAutoReconciliation(_user);
            // When Expot.xml is present in the download folder it is read instead of querying the
            // database, and nothing new is written or backed up in that case.
            if (File.Exists(bllBase.getDownloadPath() + "Expot.xml"))
            {
                dtBanks.ReadXml(bllBase.getDownloadPath() + "Expot.xml");
            }
            else
            {
                // CMS and non-CMS data come from different DAL methods; only the non-CMS call also
                // returns the fast-method payment and receipt tables.
                if (bankRecoType == "CMS")
                    dtBanks = dalautorec.GetCMSBankRecoDetails(autoBankParam);
                else
                    dtBanks = dalautorec.GetBankRecoDetails(autoBankParam, ref dtFastMethod);

                // A GUID in the name keeps each export unique; WriteSchema stores column types
                // with the data so a later ReadXml restores them.
                string FileName = "Export" + Guid.NewGuid().ToString() + ".xml";
                dtBanks.WriteXml(bllBase.getDownloadPath() + FileName, XmlWriteMode.WriteSchema);
                bllBase.getBackUp(bllBase.getDownloadPath() + FileName);
            }
            List<AutoBankReconcilation> lstAutoBankStatement = new List<AutoBankReconcilation>();
            List<AutoBankStatement> autoBankStaLst = new List<AutoBankStatement>();
            List<modFastmethodpayment> paymentList = new List<modFastmethodpayment>();
            List<modFastmethodreceipt> receiptList = new List<modFastmethodreceipt>();
            // Table 0 holds payments and table 1 receipts; an empty table leaves the matching list
            // empty rather than null, so the packed result always has all four lists.
            if (dtFastMethod != null && dtFastMethod.Tables.Count > 0)
            {
                if (dtFastMethod.Tables[0] != null && dtFastMethod.Tables[0].Rows.Count > 0)
                    paymentList = FillFastMethodpayment(dtFastMethod.Tables[0]);
                if (dtFastMethod.Tables[1] != null && dtFastMethod.Tables[1].Rows.Count > 0)
                    receiptList = FillFastMethodreceipt(dtFastMethod.Tables[1]);
            }


            // At least two tables are required: table 0 becomes reconciliation rows and table 1
            // bank statement rows; with fewer, both lists are sent empty.
            if (dtBanks != null && dtBanks.Tables.Count > 1)
            {
                if (dtBanks.Tables[0] != null && dtBanks.Tables[0].Rows.Count > 0)
                    lstAutoBankStatement = FillAutoBankReco(dtBanks.Tables[0]);

                if (dtBanks.Tables[1] != null && dtBanks.Tables[1].Rows.Count > 0)
                    autoBankStaLst = FillAutoBankStatement(dtBanks.Tables[1], autoBankParam.cashBankCode, autoBankParam.BankName);

                int selectedRecord = lstAutoBankStatement.Where(stmt => stmt.cStatus == "85").Count();

                // Only for credit-side requests, rows whose cStatus is "85" are sent to
                // UpdateTblRecReq as "85" to "11"; InsertReconcileRecords later passes "11" to
                // "85" for the selected rows.
                if (!autoBankParam.isDebit)
                {
                    // The three lists are built from the same filter in the same order, so index i
                    // of each refers to the same row; UpdateTblRecReq receives them as parallel
                    // lists.
                    List<string> receiptNos = lstAutoBankStatement.Where(a => a.cStatus == "85").Select(stmt => stmt.cVouchernumber).ToList();
                    List<string> clientCodes = lstAutoBankStatement.Where(a => a.cStatus == "85").Select(stmt => stmt.accountCode).ToList();
                    List<DateTime> rejectedDates = lstAutoBankStatement.Where(a => a.cStatus == "85").Select(stmt => stmt.transactionDate).ToList();
                    if (receiptNos.Count > 0)
                    {
                        DALAutoReconciliation dalautoreco = new DALAutoReconciliation(_user);
                        dalautoreco.UpdateTblRecReq("85", "11", receiptNos, clientCodes, rejectedDates);
                    }
                }             
            }

            // Packed order is reconciliation rows, statement rows, fast-method payments,
            // fast-method receipts.
            List<ListContainer> lstFinal = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstAutoBankStatement), Compressor.ExeByte(autoBankStaLst), Compressor.ExeByte(paymentList), Compressor.ExeByte(receiptList) });
            return Compressor.Execute<List<ListContainer>>(lstFinal);
        }
        /// <summary>
        /// Maps every row of the fast-method payment table to a model through BLLConverter column
        /// readers; an empty table yields an empty list.
        /// </summary>
        private List<modFastmethodpayment> FillFastMethodpayment(DataTable dt)
        {
            List<modFastmethodpayment> lstBnkDetail = null;
            IEnumerable<DataRow> r = dt.Rows.Cast<DataRow>();
            lstBnkDetail = r.Select(row => new modFastmethodpayment
            {
                dTransactiondate = BLLConverter.GetDateTime(row, "dTransactiondate"),
                cVouchernumber = BLLConverter.GetString(row, "cVouchernumber"),
                cClientcode = BLLConverter.GetString(row, "cClientcode"),
                cClientname = BLLConverter.GetString(row, "cClientname"),
                nReceiptAmount = BLLConverter.GetDouble(row, "nReceiptAmount"),
                nPaymentamount = BLLConverter.GetDouble(row, "nPaymentamount"),
                cChequenumber = BLLConverter.GetString(row, "cChequenumber"),
                cUtrnumber = BLLConverter.GetString(row, "cUtrnumber"),
                nBankEntrynumber = BLLConverter.GetDouble(row, "nBankEntrynumber"),
                dBanktransactiondate = BLLConverter.GetDateTime(row, "dBanktransactiondate"),
                cBankRecotime = BLLConverter.GetString(row, "cBankRecotime"),
                cDesc1 = BLLConverter.GetString(row, "cDesc1"),
                cTermcode = BLLConverter.GetString(row, "cTermcode"),
                cFamily = BLLConverter.GetString(row, "cFamily"),
                cSubcode = BLLConverter.GetString(row, "cSubcode"),
                cBranchcode = BLLConverter.GetString(row, "cBranchcode"),
                cSubfamily = BLLConverter.GetString(row, "cSubfamily"),
                cDealercode = BLLConverter.GetString(row, "cDealercode"),
                cTeamleader = BLLConverter.GetString(row, "cTeamleader"),
                cIntroducercode = BLLConverter.GetString(row, "cIntroducercode"),
                cRelationshipcode = BLLConverter.GetString(row, "cRelationshipcode"),
                nCashbanktype = BLLConverter.GetInt16(row, "nCashbanktype"),
                nBankreco = BLLConverter.GetDouble(row, "nBankreco"),
                cBankrecotim = BLLConverter.GetString(row, "cBankrecotim"),
                nBankdebitamount = BLLConverter.GetDouble(row, "nBankdebitamount"),
                nBankcreditamount = BLLConverter.GetDouble(row, "nBankcreditamount")
            }).ToList();
            return lstBnkDetail;
        }
        /// <summary>
        /// Same column mapping as FillFastMethodpayment, applied to the receipt table; the two
        /// differ only in the model type they create.
        /// </summary>
        private List<modFastmethodreceipt> FillFastMethodreceipt(DataTable dt)
        {
            List<modFastmethodreceipt> lstBnkDetail = null;
            IEnumerable<DataRow> r = dt.Rows.Cast<DataRow>();
            lstBnkDetail = r.Select(row => new modFastmethodreceipt
            {
                dTransactiondate = BLLConverter.GetDateTime(row, "dTransactiondate"),
                cVouchernumber = BLLConverter.GetString(row, "cVouchernumber"),
                cClientcode = BLLConverter.GetString(row, "cClientcode"),
                cClientname = BLLConverter.GetString(row, "cClientname"),
                nReceiptAmount = BLLConverter.GetDouble(row, "nReceiptAmount"),
                nPaymentamount = BLLConverter.GetDouble(row, "nPaymentamount"),
                cChequenumber = BLLConverter.GetString(row, "cChequenumber"),
                cUtrnumber = BLLConverter.GetString(row, "cUtrnumber"),
                nBankEntrynumber = BLLConverter.GetDouble(row, "nBankEntrynumber"),
                dBanktransactiondate = BLLConverter.GetDateTime(row, "dBanktransactiondate"),
                cBankRecotime = BLLConverter.GetString(row, "cBankRecotime"),
                cDesc1 = BLLConverter.GetString(row, "cDesc1"),
                cTermcode = BLLConverter.GetString(row, "cTermcode"),
                cFamily = BLLConverter.GetString(row, "cFamily"),
                cSubcode = BLLConverter.GetString(row, "cSubcode"),
                cBranchcode = BLLConverter.GetString(row, "cBranchcode"),
                cSubfamily = BLLConverter.GetString(row, "cSubfamily"),
                cDealercode = BLLConverter.GetString(row, "cDealercode"),
                cTeamleader = BLLConverter.GetString(row, "cTeamleader"),
                cIntroducercode = BLLConverter.GetString(row, "cIntroducercode"),
                cRelationshipcode = BLLConverter.GetString(row, "cRelationshipcode"),
                nCashbanktype = BLLConverter.GetInt16(row, "nCashbanktype"),
                nBankreco = BLLConverter.GetDouble(row, "nBankreco"),
                cBankrecotim = BLLConverter.GetString(row, "cBankrecotim"),
                nBankdebitamount = BLLConverter.GetDouble(row, "nBankdebitamount"),
                nBankcreditamount = BLLConverter.GetDouble(row, "nBankcreditamount")
            }).ToList();
            return lstBnkDetail;
        }

        /// <summary>
        /// Returns the JV series and the exchange list, in that order, for the JV upload screen.
        /// </summary>
        public clsZipFile getJvDetails()
        {
            DataTable dt = new dalLDClassLibrary(_user).getSeriesmaster(1, 0, "", "", "", "CL");
            List<getSeriesmaster> lstgetSeriesmaster = bllCommon.FillgetSeriesmasterSC(dt);
            // SERIESTAG is compared with a case-sensitive Equals, so a tag of "jv" or with padding
            // is left out; a null SERIESTAG would throw here.
            List<getSeriesmaster> lstJv = lstgetSeriesmaster.Where(a => a.SERIESTAG.Equals("JV")).ToList();

            // Exchange details are asked for with second argument 1 here and 2 in
            // getBankCodeDetails; both use only the first table.
            DataSet ds = new dalLDClassLibrary(_user).GetExchangeDetails(0, 1);
            List<getExchangemaster> lstgetExchangemasterSC = bllCommon.FillgetExchangemasterSC(ds.Tables[0]);
            List<ListContainer> lstFinal = new List<ListContainer>();
            lstFinal = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstJv), Compressor.ExeByte(lstgetExchangemasterSC) });
            return Compressor.Execute<List<ListContainer>>(lstFinal);            
        }

        /// <summary>
        /// Turns an uploaded list of payments into a two-leg JV per payment, reserves voucher
        /// numbers in ldmaster, uploads the generated JV file and returns the payments with their
        /// server status and voucher number filled in.
        /// </summary>
        public clsZipFile JvSaveDetails(string FileName, string JvSeries, DateTime JvDate, string JvNumber, string JvExchange)
        {
            List<SCRptstatus> lstStatus;

            int uniqueid = 0;
            // DownloadFilePath throws ArgumentException when the file name resolves outside the
            // download folder, before any file is read.
            byte[] fileContent = Compressor.ConvertFileToByteArr(DownloadFilePath(FileName));
            byte[] uncompressedData = Compressor.getUncompressByteArray(fileContent);
            // A direct cast is used, so a payload that is not a List<SCPaymentImport> raises
            // InvalidCastException instead of giving null.
            List<SCPaymentImport> jvpaylist = (List<SCPaymentImport>)Serialization.Server.Deserialize(uncompressedData);
            List<ScJvImport> fulllist = new List<ScJvImport>();
            // The stored counter moves past the whole batch: with JvNumber "100" and three
            // payments tmp is 104, while the loop below uses 101, 102 and 103.
            int tmp = Convert.ToInt32(JvNumber) + 1 + jvpaylist.Count;
            string strvourchback = string.Format("update ldmaster set ninvnumber={0}", tmp);
            strvourchback += string.Format(" where firmnumber={0}", _user.FirmNumber);
            // yearcode is the first four characters of FinancialYear, so the financial year string
            // must be at least four characters long.
            strvourchback += string.Format(" and yearcode={0}", _user.FinancialYear.Substring(0, 4));
            strvourchback += " and ninvnumber is not null";
            strvourchback += string.Format(" and series='{0}'", SqlText(JvSeries));


            // The counter is updated before any voucher is written, so the numbers stay reserved
            // even if a later step fails.
            new dalLDClassLibrary(_user).LD_DataTable(strvourchback, true);

            // Reset to the starting number; the loop pre-increments, so the first voucher is
            // JvNumber + 1.
            tmp = Convert.ToInt32(JvNumber);

            foreach (SCPaymentImport pay in jvpaylist)
            {
                tmp = tmp + 1;
                // Series is trimmed and right-padded to five characters and the number left-padded
                // to seven digits: series "JV" with 101 gives "JV   /0000101".
                string vouchernumber = string.Format("{0}/{1}", JvSeries.Trim().PadRight(5, ' '), tmp.ToString().PadLeft(7, '0'));
                ScJvImport jvm;
                ScJvImport jvc;
                // The voucher number is written back onto the payment so the server status rows
                // can be matched to it after upload.
                pay.icvoucherno = vouchernumber;
                // Debit leg: the client in icclientcode is debited with Charges.
                jvm = new ScJvImport() { inSelected = 1, icvoucherno = vouchernumber, idvoucherdate = pay.idvoucherdate, icexchange = JvExchange, insettlement = 0, icBookTypecode = "", icbranchcode = pay.icbranchcode, icspecialjv = " ", icclientcode = pay.icclientcode, inamount = pay.Charges, icdrcrindicator = "D", icnarration1 = pay.icnarration1, icnarration2 = pay.icnarration2, icnarration3 = pay.icnarration3, icnarration4 = pay.icnarration4, inentryindicator = 0, inproductcode = 0, insubproductcode = 0, inPrintChrg1 = 0, inPrintChrg2 = 0, inPrintChrg3 = 0 };
                // Credit leg: same voucher, date and amount, but the account is taken from
                // iccFiller4, so each voucher balances.
                jvc = new ScJvImport() { inSelected = 1, icvoucherno = vouchernumber, idvoucherdate = pay.idvoucherdate, icexchange = JvExchange, insettlement = 0, icBookTypecode = "", icbranchcode = pay.icbranchcode, icspecialjv = " ", icclientcode = pay.iccFiller4, inamount = pay.Charges, icdrcrindicator = "C", icnarration1 = pay.icnarration1, icnarration2 = pay.icnarration2, icnarration3 = pay.icnarration3, icnarration4 = pay.icnarration4, inentryindicator = 0, inproductcode = 0, insubproductcode = 0, inPrintChrg1 = 0, inPrintChrg2 = 0, inPrintChrg3 = 0 };
                fulllist.Add(jvm);
                fulllist.Add(jvc);
                // Payments flagged with incFiller6 = 1 also update the client's chqmaster row for
                // the current year and append a note to chqtran rows with lcrecord = 0.
                if (pay.incFiller6 == 1)
                {
                    string chquemasexist = string.Format("select * from chqmaster where firmnumber={0}  and cclientcode ='{1}' ", _user.FirmNumber, SqlText(pay.icclientcode));
                    new dalLDClassLibrary(_user).LD_DataTable(chquemasexist, true);
                    string chqeminact = string.Format("update chqmaster set ndeactive =0,crays='Court Case Over :' where firmnumber={0} and yearcode={1} and cclientcode ='{2}' ", _user.FirmNumber, _user.FinancialYear.Substring(0, 4), SqlText(pay.icclientcode));
                    DataTable dtmast = new dalLDClassLibrary(_user).LD_DataTable(chqeminact, true);
                    string chqeminactt = string.Format("update chqtran set lcrays= concat(lcrays,' Payment Uploaded-Court Case Over :'),ecrays = concat(ecrays,' Payment Uploaded-Court Case Over :')  where firmnumber={0} and yearcode={1} and lcclientcode ='{2}' and lcrecord=0", _user.FirmNumber, _user.FinancialYear.Substring(0, 4), SqlText(pay.icclientcode));
                    DataTable dtchq = new dalLDClassLibrary(_user).LD_DataTable(chqeminactt, true);
                }
            }
            // GenerateJVDAT writes both legs of every voucher into one file, which CopytoServer
            // uploads and which yields a status table together with an upload id in uniqueid.
            string filepath = new BLLPaymentImport(_user).GenerateJVDAT(fulllist);
            DataTable dtup = new DALPaymentImport(_user).CopytoServer(filepath, bllCommon.filedirectory(_user), "c:\\\\clpulse_upload_old", out uniqueid, bllBase.getDownloadPath() + filepath, null);
            lstStatus = new BLLPaymentImport(_user).FillPaymentStatus(dtup);
            // Each payment takes the first status row whose trimmed voucher number equals its own,
            // and its status description and voucher number are copied from that row.
            jvpaylist.ForEach(pay =>
            {
                List<SCRptstatus> getStatus = lstStatus.Where(a => a.CVOUCHERNUMBER.Trim() == pay.icvoucherno.Trim()).Select(c => c).ToList();
                SCRptstatus curstatus = getStatus.FirstOrDefault();
                pay.icstatus = curstatus.CDESCRIPTION;
                pay.icvoucherno = curstatus.CVOUCHERNUMBER;
            });

            return Compressor.Execute<List<SCPaymentImport>>(jvpaylist);

        }

        /// <summary>
        /// Runs one chqmaster query per account code with quotes in the code doubled; duplicate
        /// codes cause repeated queries.
        /// </summary>
        private void CheckChequeMaster(List<string> clientCodes)
        {
            foreach (string c in clientCodes)
            {
                string strsql1 = string.Format("select * from chqmaster where firmnumber={0}  and cclientcode ='{1}' ", this._user.FirmNumber, SqlText(c));
                new dalLDClassLibrary(this._user).LD_DataTable(strsql1, true);
            }
        }

        /// <summary>
        /// Stores a user-confirmed reconciliation: it unpacks the uploaded lists, moves any
        /// selected request rows back to status "85", writes statement and reconciliation lists to
        /// XML files and passes their paths to the DAL insert that matches bankRecoType.
        /// </summary>
        public string InsertReconcileRecords(string fileName, string bankCode, string bankRecoType, int tnIgnorecheck, int naspuniqueid)
        {
            byte[] fileContent = Compressor.ConvertFileToByteArr(DownloadFilePath(fileName));


            byte[] uncompressedData = Compressor.getUncompressByteArray(fileContent);
            // connectionid makes the staging XML names unique per call.
            string connectionid = bllBase.getFileName();
            // The buffers are cleared once decoded so the large byte arrays are no longer
            // referenced.
            fileContent = null;
            ListContainerObj lstReconciliation = Serialization.Server.Deserialize(uncompressedData) as ListContainerObj;
            uncompressedData = null;


            List<AutoBankStatement> autoBankLst;
            List<AutoBankReconcilation> autoRecoLst, selectedList;
            // A two-item container holds only statements and reconciliation rows; any other count
            // must carry a third list of selected rows.
            if (lstReconciliation.Count == 2)
            {
                autoBankLst= lstReconciliation[0] as List<AutoBankStatement>;
                autoRecoLst = lstReconciliation[1] as List<AutoBankReconcilation>;
            }
            else
            {
                // Positions are fixed: 0 statements, 1 reconciliation rows, 2 selected rows; a
                // missing item makes the cast give null.
                autoBankLst = lstReconciliation[0] as List<AutoBankStatement>;
                autoRecoLst = lstReconciliation[1] as List<AutoBankReconcilation>;
                selectedList = lstReconciliation[2] as List<AutoBankReconcilation>;
                List<string> receiptNos = selectedList.Select(s => s.cVouchernumber).ToList();
                List<string> clientCodes = selectedList.Select(s => s.accountCode).ToList();
                List<DateTime> rejectedDates = selectedList.Select(s => s.transactionDate).ToList();

                if (receiptNos.Count > 0)
                {
                    DALAutoReconciliation dalautoreco = new DALAutoReconciliation(_user);
                    // Selected rows move from "11" to "85", which undoes the change
                    // GetBankRecoDetails made for credit-side rows.
                    dalautoreco.UpdateTblRecReq("11", "85", receiptNos, clientCodes, rejectedDates);
                }
            }
            // Account codes of rows with DefaultMark 1 go to CheckChequeMaster; an empty list
            // skips it.
            List<string> markedAccountCodes = autoRecoLst.Where(stmt => stmt.DefaultMark == 1).Select(stmt => stmt.accountCode).ToList();
            if (markedAccountCodes != null && markedAccountCodes.Count > 0)
                CheckChequeMaster(markedAccountCodes);
            // Both staging names share connectionid, so each pair of statement and request files
            // belongs to one call.
            string tmpfileName = "scBankreco" + connectionid;
            string tmpfileName2 = "tblRecReq" + connectionid;

            // The XML is written by name only; the backups and the existence check below look for
            // these names with ".xml" in the download folder.
            XmlFileWriter.ListToXml(autoBankLst, tmpfileName);
            XmlFileWriter.ListToXml(autoRecoLst, tmpfileName2);

            bllBase.getBackUp(bllBase.getDownloadPath() + tmpfileName + ".xml");
            bllBase.getBackUp(bllBase.getDownloadPath() + tmpfileName2 + ".xml");


            // Appends one line per call to AutoRecoMaker.txt, opening it in append mode so earlier
            // entries are kept.
            string file = bllBase.getDownloadPath() + "AutoRecoMaker.txt";
            using (StreamWriter b = new StreamWriter(file, true))
            {
                b.WriteLine(string.Format("File;Date;Path1;Path2; {0};{1};{2}", fileName, tmpfileName, tmpfileName2));
            }
            string result = string.Empty;
            DALAutoReconciliation dalautorec = new DALAutoReconciliation(_user);
            // CMS and Reversal go to the CMS insert; every other type uses the standard insert.
            if (bankRecoType == "CMS" || bankRecoType == "Reversal")
            {
                // The flag is false only for "Reversal", so the CMS path runs in reversal mode for
                // it and in CMS mode otherwise.
                bool isCMSReco = bankRecoType == "Reversal" ? false : true;
                result = dalautorec.InsertCmsAutoRecoDetails(string.Format("{0}{1}", bllBase.getDownloadPath(), tmpfileName2), string.Format("{0}{1}", bllBase.getDownloadPath(), tmpfileName), bankCode, isCMSReco, naspuniqueid);
            }
            else
            {
                // The existence check adds ".xml", while the DAL receives the paths without the
                // extension; if either file is missing the result is the text "No XML Files" and
                // nothing is inserted.
                if (File.Exists(bllBase.getDownloadPath() + tmpfileName2 + ".xml") && File.Exists(bllBase.getDownloadPath() + tmpfileName + ".xml"))
                    result = dalautorec.InsertAutoRecoDetails(string.Format("{0}{1}", bllBase.getDownloadPath(), tmpfileName2), string.Format("{0}{1}", bllBase.getDownloadPath(), tmpfileName), bankCode, tnIgnorecheck);
                else
                    result = "No XML Files";
            }

            return result;
        }
        /// <summary>
        /// Builds receipt import rows and payment import rows from an uploaded container of
        /// statements, reconciliation rows and a template receipt, numbering the selected rows from
        /// the template voucher number and packing getTransaction, the updated reconciliation rows
        /// and the payment rows, in that order.
        /// </summary>
        public clsZipFile createReceiptImportFile(string fileName, string bankCode, string bankRecoType, DateTime shortDate, DateTime workingDate, int tnPurpose)
        {
            byte[] fileContent = Compressor.ConvertFileToByteArr(DownloadFilePath(fileName));
            byte[] uncompressedData = Compressor.getUncompressByteArray(fileContent);
            fileContent = null;
         
            ListContainerObj lstTransaction = Serialization.Server.Deserialize(uncompressedData) as ListContainerObj;
            uncompressedData = null;

            List<AutoBankStatement> autoBankStatementLst = lstTransaction[0] as List<AutoBankStatement>;
            List<AutoBankReconcilation> autoBankRecoLst = lstTransaction[1] as List<AutoBankReconcilation>;

            // isGenCMS is true for every type but "Reversal" and is ORed with each row's CMSMode
            // when setting isCms.
            bool isGenCMS = bankRecoType == "Reversal" ? false : true;
            
            // actshortdate comes from the first ldmaster row with no closing date; with no such
            // row it falls back to the current time, and it is passed to getPayoutDate as its
            // working date.
            string Selqur = "Select fshortdate from ldmaster where dclosingdate is null";
            DataTable dv = new dalLDClassLibrary(_user).LD_DataTable(Selqur, true);
            DateTime actshortdate = System.DateTime.Now;
            if (dv != null && dv.Rows.Count>0)
            {
                actshortdate = Convert.ToDateTime(dv.Rows[0][0]);
            }
            
          
            // The third item is a single template receipt, not a list; its voucher number and
            // exchange drive the numbering and exchange lookup below.
            ScReciptImport autoMakerRecRow = lstTransaction[2] as ScReciptImport;
   
            // The first seven characters are the series and the rest the last number used:
            // "ABCDEFG0000100" gives series "ABCDEFG" and 100.
            int vouchernumber = Convert.ToInt32(autoMakerRecRow.icVoucherNo.Substring(7));
            string selectedSeries = autoMakerRecRow.icVoucherNo.Substring(0, 7);

            // This pass changes the reconciliation rows in place, so the narrations and receipt
            // numbers also reach the packed autoBankRecoLst.
            autoBankRecoLst.ForEach(row =>
            {
                // narration1 holds up to four parts joined by '~': "a~b~c" gives narration1 "a",
                // narration2 "b", narration3 "c", narration4 "".
                string[] arrStringNarr = row.narration1.Split('~');
                row.narration2 = arrStringNarr.Count() > 1 ? arrStringNarr[1] : "";
                row.narration3 = arrStringNarr.Count() > 2 ? arrStringNarr[2] : "";
                row.narration4 = arrStringNarr.Count() > 3 ? arrStringNarr[3] : "";
                // narration1 is overwritten last because the split above reads it first.
                row.narration1 = arrStringNarr.Count() > 0 ? arrStringNarr[0] : "";
                // Only selected rows take a number, in list order: after 100 the selected rows get
                // 101, 102 and so on, and unselected rows get an empty receipt number.
                if(row.isSelected)
                    row.receiptNo = string.Format("{0}{1}", selectedSeries, (++vouchernumber).ToString().PadLeft(7, '0'));
                else
                    row.receiptNo = "";
            });

            List<ScReciptImport> getTransaction = new List<ScReciptImport>();
            // The first row's OptionType decides the mode for the whole list, so the list must not
            // be empty.
            if(autoBankRecoLst[0].OptionType == "CALC")
            {
                // CALC mode builds one receipt per selected row with the row's realize date and
                // does not read the statements; getActiveExchange makes one DAL call per row.
                getTransaction = autoBankRecoLst.Where(a => a.isSelected).Select(row => new ScReciptImport
                {
                    icAccountNumber = row.bankAccountNumber,
                    icBankCode = row.bankCode,
                    icBranchCode = row.branchCode,
                    icclientcode = row.accountCode,
                    icContraEntry = row.contraFlag,
                    iccrdrindicator = row.drCr,
                    icExchange = new dalLDClassLibrary(this._user).getActiveExchange(row.accountCode,autoMakerRecRow.icExchange),
                    icFiller = "",
                    icFiller2 = " ",
                    icFiller3 = "",
                    icnarration1 = row.narration1,
                    icnarration2 = row.narration2,
                    icnarration3 = row.narration3,
                    icnarration4 = row.narration4,
                    icReChqNum = row.chequeNumber,
                    icStatus = "",
                    icVoucherNo = row.receiptNo,
                    idVoucherDate = row.realizeDate,
                    inAmount = row.nCreditamt,
                    inBankReco = 0,
                    inChqBounStatus = 0,
                    inDepositamount = row.nCreditamt,
                    inEntryIndicator = row.entryPassed == "Y" ? 1 : 0,
                    inEntryUID = 0,
                    inFiller4 = 0,
                    inProdCode = 0,
                    inSelected = 1,
                    nEntryNumber = row.nEntrynumber.Value,
                    lcAcBkCode = row.clientBankCode,
                    icdrcrindicator = "D",
                    isCms = row.CMSMode == "CMS" || isGenCMS,
                    nPurposecode = tnPurpose
                }).ToList();
            }
            else
            {
                // Other modes join each selected row to statement lines with the same entry number
                // and trimmed bank code and a positive credit; a row matching several lines yields
                // several receipts.
                getTransaction = (from reco in autoBankRecoLst
                                  from stmt in autoBankStatementLst
                                  where reco.isSelected && reco.nEntrynumber == stmt.nEntrynumber && reco.bankCode.Trim() == stmt.bankCode.Trim() && stmt.nCreditamount > 0
                                  select new ScReciptImport
                                  {
                                      icAccountNumber = reco.bankAccountNumber,
                                      icBankCode = reco.bankCode,
                                      icBranchCode = reco.branchCode,
                                      icclientcode = reco.accountCode,
                                      icContraEntry = reco.contraFlag,
                                      iccrdrindicator = reco.drCr,
                                      icExchange = new dalLDClassLibrary(this._user).getActiveExchange(reco.accountCode, autoMakerRecRow.icExchange),
                                      icFiller = "",
                                      icFiller2 = " ",
                                      icFiller3 = "",
                                      icnarration1 = reco.narration1,
                                      icnarration2 = reco.narration2,
                                      icnarration3 = reco.narration3,
                                      icnarration4 = reco.narration4,
                                      icReChqNum = reco.chequeNumber,
                                      icStatus = "",
                                      icVoucherNo = reco.receiptNo,
                                      idVoucherDate = stmt.transactionDate,
                                      inAmount = reco.nCreditamt,
                                      inBankReco = 0,
                                      inChqBounStatus = 0,
                                      inDepositamount = reco.nCreditamt,
                                      inEntryIndicator = reco.entryPassed == "Y" ? 1 : 0,
                                      inEntryUID = 0,
                                      inFiller4 = 0,
                                      inProdCode = 0,
                                      inSelected = 1,
                                      nEntryNumber = stmt.nEntrynumber,
                                      lcAcBkCode = reco.clientBankCode,
                                      icdrcrindicator = "D",
                                      isCms = reco.CMSMode == "CMS" || isGenCMS,
                                      nPurposecode = tnPurpose
                                  }).ToList();

                // Dates taken from the statement are replaced one by one with the payout date from
                // the stored procedure, one database call per receipt.
                foreach (ScReciptImport receipt in getTransaction)
                {
                    receipt.idVoucherDate = getPayoutDate(shortDate, actshortdate, receipt.idVoucherDate, autoMakerRecRow.icExchange, receipt.icclientcode);
                }
            }

            List<SCPaymentImport> paymentImportLst = new List<SCPaymentImport>();
            
            // PAYM mode builds one payment per selected row directly; the receipt number's "RC"
            // becomes "JV", so an unselected row would get an empty voucher.
            if(autoBankRecoLst[0].OptionType == "PAYM")
            {
                paymentImportLst = autoBankRecoLst.Where(a => a.isSelected).Select(row => new SCPaymentImport
               {
                    icbankcode = row.bankCode,
                    icbranchcode = row.branchCode,
                    icclientcode = row.accountCode,
                    iccontraentry = row.contraFlag,
                    iccrdrindicator = "D",
                    icexchange = new dalLDClassLibrary(this._user).getActiveExchange(row.accountCode,autoMakerRecRow.icExchange),
                    BankDesc = row.bankDesc,
                    iccFiller = " ",
                    iccFiller1 = "",
                    iccFiller2 = "",
                    iccFiller3 = row.cVoucher,
                    iccFiller4 = "",
                    icnarration1 = row.narration1,
                    icnarration2 = row.narration2,
                    icnarration3 = row.narration3,
                    icnarration4 = row.narration4,
                    icbounce = 1,
                    icvoucherno = row.receiptNo.Replace("RC", "JV"),
                    idvoucherdate = row.realizeDate,
                    inamount= row.nCreditamt,
                    icbankreco = 0,
                    icchequeno = "BNK "+row.chequeNumber,
                    icentryindicator = row.entryPassed == "Y" ? 1 : 0,
                    icproductindicator = 0,
                    icstatus = "",
                    infundamount = row.nCreditamt,
                    icdrcrindicator = row.drCr,
                    inSelected = 1,
                    BankName = row.bankName,
                    BankAcNo = row.bankAccountNumber,
                    TokenNo = row.cVouchernumber,
                    nPurposecode = 12
                }).ToList();
            }
            else
            {
                // Otherwise payments come from selected rows joined to debit statement lines;
                // unlike the receipt join, bank codes are compared here without trimming.
                paymentImportLst = (from reco in autoBankRecoLst
                                    from stmt in autoBankStatementLst
                                    where reco.isSelected && reco.nEntrynumber == stmt.nEntrynumber && reco.bankCode == stmt.bankCode && stmt.nDebitamount > 0
                                    select new SCPaymentImport
                                    {
                                        // BankDesc and the cheque number come from the statement
                                        // line here, whereas PAYM mode uses the row's own bank
                                        // description and cheque number.
                                        icbankcode = reco.bankCode,
                                        icbranchcode = reco.branchCode,
                                        icclientcode = reco.accountCode,
                                        iccontraentry = reco.contraFlag,
                                        iccrdrindicator = "D",
                                        icexchange = new dalLDClassLibrary(this._user).getActiveExchange(reco.accountCode, autoMakerRecRow.icExchange),
                                        BankDesc = stmt.particulars,
                                        iccFiller = " ",
                                        iccFiller1 = "",
                                        iccFiller2 = "",
                                        iccFiller3 = reco.cVoucher,
                                        iccFiller4 = "",
                                        icnarration1 = reco.narration1,
                                        icnarration2 = reco.narration2,
                                        icnarration3 = reco.narration3,
                                        icnarration4 = reco.narration4,
                                        icbounce = 1,
                                        icvoucherno = reco.receiptNo.Replace("RC", "JV"),
                                        idvoucherdate = getPayoutDate(shortDate, actshortdate, stmt.transactionDate, autoMakerRecRow.icExchange, reco.accountCode),
                                        inamount = reco.nCreditamt,
                                        icbankreco = 0,
                                        icchequeno = "BNK " + stmt.cChequeno,
                                        icentryindicator = reco.entryPassed == "Y" ? 1 : 0,
                                        icproductindicator = 0,
                                        icstatus = "",
                                        infundamount = reco.nCreditamt,
                                        icdrcrindicator = reco.drCr,
                                        inSelected = 1,
                                        BankName = reco.bankName,
                                        BankAcNo = reco.bankAccountNumber,
                                        TokenNo = reco.cVouchernumber,
                                        nPurposecode = 12
                                    }).ToList();
            }
            // Outside PAYM mode, a payment carrying a voucher series in iccFiller3 takes its date
            // from ldtran and the field is then cleared.
            if (autoBankRecoLst[0].OptionType != "PAYM")
            {
                
                foreach (var itemimpexp in paymentImportLst.Where(a => !string.IsNullOrWhiteSpace(a.iccFiller3)))
                {
                    // Finds the credit entry date of the highest invoice number in that series for
                    // the user's firm and year, with the series' quotes doubled.
                    string sqlclint = string.Format("select dvoucherdate from ldtran where firmnumber={0} and cseries = '{1}' and yearcode ={2}  and cdrcrindicator='C' and " +
                      "ninvnumber =(select MAX(ninvnumber) from ldtran where firmnumber={0} and cseries ='{1}' and yearcode ={2})", _user.FirmNumber, SqlText(itemimpexp.iccFiller3), _user.FinancialYear.Substring(0, 4)); DataTable dtchqcredit = new dalLDClassLibrary(_user).LD_DataTable(sqlclint, true); if (dtchqcredit != null && dtchqcredit.Rows.Count > 0)
                    {
                        // The stored date is parsed with the fixed "dd/MMM/yyyy" pattern and en-GB
                        // culture; text in another form makes ParseExact throw.
                        itemimpexp.idvoucherdate = DateTime.ParseExact(dtchqcredit.Rows[0][0].ToString(), "dd/MMM/yyyy", new System.Globalization.CultureInfo("en-GB"));
                    }
                    // Cleared even when no ldtran row was found, so iccFiller3 never reaches the
                    // caller with a series in it.
                    itemimpexp.iccFiller3 = "";
                }
            }

            List<ListContainer> lstFinal = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(getTransaction), Compressor.ExeByte(autoBankRecoLst), Compressor.ExeByte(paymentImportLst) });
            return Compressor.Execute<List<ListContainer>>(lstFinal);
        }

        /// <summary>
        /// Converts the reconciliation query table into models, reading optional columns only when
        /// present and giving each a default otherwise.
        /// </summary>
        private List<AutoBankReconcilation> FillAutoBankReco(DataTable dt)
        {
            // These locals are assigned in the object initializer before narration1 is built, and
            // initializers run in order, so the placeholders take the current row's values.
            string cVouchernumber = string.Empty;
            string bankAccountNumber = string.Empty;
            string bankName = string.Empty;
            string clientcode = string.Empty;
            List<AutoBankReconcilation> lstBnkDetail = null;
            IEnumerable<DataRow> r = dt.Rows.Cast<DataRow>();
            // isSelected is true and status "Rejected" when nBankreco is non-zero; a zero
            // nBankreco gives unselected rows with status "85".
            lstBnkDetail = r.Select(row => new AutoBankReconcilation
            {
                transactionDate = bllBase.DateTime(row["card1"]),
                cVouchernumber = cVouchernumber = bllBase.String(row["cVouchernumber"]),
                chequeNumber = bllBase.String(row["cChequeno"]),
                nCreditamt = bllBase.Double(row["nCreditamt"]),
                nDebitamt = bllBase.Double(row["nDebitamt"]),
                drCr = bllBase.String(row["cDrcrindicator"]),
                contraFlag = bllBase.String(row["cContraIndication"]),
                nBankreco = bllBase.Double(row["nBankreco"]),
                firmNumber = bllBase.String(row["nFirmNo"]),
                cRecpay = bllBase.String(row["crecpay"]),
                accountName = bllBase.String(row["cAccountName"]),
                termCode = bllBase.String(row["cTermcode"]),
                family = bllBase.String(row["cFamily"]),
                subCode = bllBase.String(row["cSubcode"]),
                branchCode = bllBase.String(row["cBranchcode"]),
                subFamily = bllBase.String(row["cSubfamily"]),
                dealerCode = bllBase.String(row["cDealercode"]),
                teamLeader = bllBase.String(row["cTeamleader"]),
                introducerCode = bllBase.String(row["cIntroducercode"]),
                relationShip = bllBase.String(row["cRelationshipcode"]),
                accountCode = bllBase.String(row["cAccountcode"]),
                Requesttype = row.Table.Columns.Contains("Requesttype") ? bllBase.String(row["Requesttype"]) : "",
                desc1 = row.Table.Columns.Contains("desc1") ? bllBase.String(row["desc1"]) : string.Empty,
                cashBankType = row.Table.Columns.Contains("cashbanktype") ? bllBase.Double(row["cashbanktype"]) : 00,
                nEntrynumber = bllBase.Double(row["nEntrynumber"]),
                makerChecker = row.Table.Columns.Contains("makerChecker") ? bllBase.String(row["makerChecker"]) : string.Empty,
                entryPassed = row.Table.Columns.Contains("entryPassed") ? bllBase.String(row["entryPassed"]) : string.Empty,
                realizeDate = row.Table.Columns.Contains("realizedate") ? bllBase.DateTime(row["realizedate"]) : DateTime.MinValue,
                rowData = "S",
                isSelected = bllBase.Double(row["nBankreco"]) == 0 ? false : true,
                rowStatus = "S",
                bankAccountNumber = bankAccountNumber = row.Table.Columns.Contains("cBank") ? bllBase.String(row["cBank"]) : string.Empty,
                bankCode = row.Table.Columns.Contains("bankCode") ? bllBase.String(row["bankCode"]) : string.Empty,
                bankName = bankName = row.Table.Columns.Contains("cBankName") ? bllBase.String(row["cBankName"]) : string.Empty,
                chequeImage = row.Table.Columns.Contains("cheque_image_request") ? row["cheque_image_request"] as byte[] : null,
                confirmLaterImage = row.Table.Columns.Contains("confirm_later_image") ? row["confirm_later_image"] as byte[] : null,
                documentImage = row.Table.Columns.Contains("document_image") ? row["document_image"] as byte[] : null,
                remark = row.Table.Columns.Contains("remarks") ? bllBase.String(row["remarks"]) : string.Empty,
                status = bllBase.Double(row["nBankreco"]) != 0 ? "Rejected" : "85",
                cStatus = row.Table.Columns.Contains("cstatus") ? bllBase.String(row["cstatus"]) : string.Empty,
                cRejectReason = row.Table.Columns.Contains("crejectreason") ? bllBase.String(row["crejectreason"]) : string.Empty,
                clientCode = row.Table.Columns.Contains("clientcode") ? bllBase.String(row["clientcode"]) : string.Empty,
                pifNo = row.Table.Columns.Contains("pifno") ? bllBase.String(row["pifno"]) : string.Empty,
                nTokenNumber = row.Table.Columns.Contains("ntokenno") ? bllBase.Double(row["ntokenno"]) : 00,
                clientBankCode = clientcode = row.Table.Columns.Contains("clientbankcode") ? bllBase.String(row["clientbankcode"]) : string.Empty,
                cVoucher = row.Table.Columns.Contains("cVoucher") ? bllBase.String(row["cVoucher"]) : string.Empty,
                narration1 = row.Table.Columns.Contains("narration1") ? bllBase.String(row["narration1"]).Replace("[CHEQUENO]", bllBase.String(row["cChequeno"])).Replace("[ACCCODE]", bllBase.String(row["cAccountcode"])).Replace("[BANKDESC]", bankName).Replace("[BANKACCNO]", bankAccountNumber).Replace("[CLIENTCODE]", clientcode).Replace("[VOUCHERNO]", cVouchernumber) : string.Empty,
                nOldBankreco = row.Table.Columns.Contains("noldbankreco") ? bllBase.Double(row["noldbankreco"]) : 00,
                nOldentrynumber = row.Table.Columns.Contains("noldentrynumber") ? bllBase.Double(row["noldentrynumber"]) : 00,
                NAUTOVOUCHERNUMBER = row.Table.Columns.Contains("NAUTOVOUCHERNUMBER") ? bllBase.Int64(row["NAUTOVOUCHERNUMBER"]) : 0,
                cUtrNumber = row.Table.Columns.Contains("cUtrNumber") ? bllBase.String(row["cUtrNumber"]) : "",
                cBankRecotime = BLLConverter.GetString(row, "cBankRecotime"),
                cReferenceNo = row.Table.Columns.Contains("cReferenceNo") ? bllBase.String(row["cReferenceNo"]) : ""
            }).ToList();
            
            return lstBnkDetail;
        }

        /// <summary>
        /// Converts the bank statement table into models; bankCode falls back to cashBankcode when
        /// the column is absent, and every row gets cBankName as BankName.
        /// </summary>
        private List<AutoBankStatement> FillAutoBankStatement(DataTable dt, string cashBankcode, string cBankName)
        {
            List<AutoBankStatement> lstBnkDetail = null;
            IEnumerable<DataRow> r = dt.Rows.Cast<DataRow>();
            // rowData is "NR" and isSelected true when nBankreco is non-zero, otherwise "S" and
            // false; rowStatus is always "S".
            lstBnkDetail = r.Select(row => new AutoBankStatement
            {
                transactionDate = bllBase.DateTime(row["transaction_date"]),
                nEntrynumber = bllBase.Double(row["nEntrynumber"]),
                cChequeno = bllBase.String(row["cchequeno"]),
                particulars = bllBase.String(row["particulars"]),
                nDebitamount = bllBase.Double(row["nDebitamount"]),
                nCreditamount = bllBase.Double(row["nCreditamount"]),
                cVouchernumber = row.Table.Columns.Contains("cvouchernumber") ? bllBase.String(row["cvouchernumber"]) : string.Empty,
                depositBranch = bllBase.String(row["depositbranch"]),
                nBankreco = bllBase.Double(row["nBankreco"]),
                coldCheque = bllBase.String(row["coldCheque"]),
                rowData = bllBase.Double(row["nBankreco"]) != 0 ? "NR" : "S",
                isSelected = bllBase.Double(row["nBankreco"]) == 0 ? false : true,
                rowStatus = "S",
                bankName = row.Table.Columns.Contains("cbankname") ? bllBase.String(row["cbankname"]) : string.Empty,
                clientCode = row.Table.Columns.Contains("ccode") ? bllBase.String(row["ccode"]) : string.Empty,
                location = row.Table.Columns.Contains("location") ? bllBase.String(row["location"]) : string.Empty,
                pifNo = row.Table.Columns.Contains("pifno") ? bllBase.String(row["pifno"]) : string.Empty,
                remark1 = row.Table.Columns.Contains("crecd") ? bllBase.String(row["crecd"]) : string.Empty,
                remark2 = row.Table.Columns.Contains("cremarks") ? bllBase.String(row["cremarks"]) : string.Empty,
                bankCode = row.Table.Columns.Contains("bankCode") ? bllBase.String(row["bankCode"]) : cashBankcode,
                nOldBankreco = row.Table.Columns.Contains("noldbankreco") ? bllBase.Double(row["noldbankreco"]) : 00,
                cUtrNumber = row.Table.Columns.Contains("cUtrNumber") ? bllBase.String(row["cUtrNumber"]) : "",
                cReferenceNo = row.Table.Columns.Contains("cReferenceNo") ? bllBase.String(row["cReferenceNo"]) : "",
                cBankRecotime = BLLConverter.GetString(row, "cBankRecotime"),
                BankName = cBankName
            }).ToList();
            return lstBnkDetail;
        }

        /// <summary>
        /// Calls PROC_GETPAYDATE_NEW with the short, working and deposit dates for one client and
        /// returns PAYOUT_DATE from the first row.
        /// </summary>
        public DateTime getPayoutDate(DateTime shortDate, DateTime workingDate, DateTime depositDate, string exchangeCode, string ClientCode)
        {
            // If the procedure returns no rows the current date and time is returned.
            DateTime payoutDate = System.DateTime.Now;
            
            DataTable dtfirmMaster = new dalLDClassLibrary(this._user).GetFirmMaster("(CFIRMNUMBER=2 or CFIRMNUMBER=" + this._user.FirmNumber + ") and CFIRMTYPE='L' ");
            int inBackPayoutDay = 0;
            if (dtfirmMaster != null && dtfirmMaster.Rows.Count > 0)
                inBackPayoutDay = Convert.ToInt16(dtfirmMaster.Rows[0][2]);

            // The call text is built by concatenation: dates are written as dd/MMM/yyyy and the
            // client code has its quotes doubled, while the firm number is inserted as is.
            string strsql = "exec PROC_GETPAYDATE_NEW '" + this._user.FirmNumber + "','Y','0','','0','PROC_GETPAYDATE'," +
                "'" + shortDate.ToString("dd/MMM/yyyy") + "','" + workingDate.ToString("dd/MMM/yyyy") + "','" + shortDate.ToString("dd/MMM/yyyy") + "'," +
                "'" + shortDate.ToString("dd/MMM/yyyy") + "','" + shortDate.ToString("dd/MMM/yyyy") + "','" + workingDate.ToString("dd/MMM/yyyy") + "'," +
                "'" + workingDate.ToString("dd/MMM/yyyy") + "','" + depositDate.ToString("dd/MMM/yyyy") + "'," +
                "'" + depositDate.ToString("dd/MMM/yyyy") + "','1', " +
                "'" + this._user.FirmNumber + "','" + SqlText(ClientCode) + "'," +
                "'" + shortDate.ToString("dd/MMM/yyyy") + "','" + workingDate.ToString("dd/MMM/yyyy") + "','" + SqlText(ClientCode) + "'";

            // Each successful lookup appends a header line and a line with the first two result
            // columns and the SQL to Paytest.text.
            string pathfile = bllBase.getDownloadPath() + "Paytest.text";

            DataTable dtpayout = new dalLDClassLibrary(_user).LD_DataTable(strsql, true);
            if (dtpayout != null && dtpayout.Rows.Count > 0)
            {
                // PAYOUT_DATE must be convertible with Convert.ToDateTime; a DBNull value throws.
                payoutDate = Convert.ToDateTime(dtpayout.Rows[0]["PAYOUT_DATE"]);
                using (StreamWriter b = new StreamWriter(pathfile, true))
                {
                    b.WriteLine("Code|PayoutDate|SQL");
                    b.WriteLine(Convert.ToString(dtpayout.Rows[0][0]) + "|" + Convert.ToString(dtpayout.Rows[0][1]) + "|" + strsql);
                }
            }
            return payoutDate;
        }

        /// <summary>
        /// Returns owner dates from the owner and exchange tables for the user's firm; exchangeCode
        /// does not enter the query.
        /// </summary>
        public List<DateTime> getPayoutDateLimit(string exchangeCode)
        {
            string strsql = "select o.dsqldate,c.dsqltodate   from owner o inner join owner_comexg c    on o.firmnumber = c.firmnumber and o.cownercode = c.cownercode and o.firmnumber= " + _user.FirmNumber + " inner join exchange e on c.cExchgseg=e.cExchgSeg";

            List<DateTime> details = new List<DateTime>();

            DataTable dtpayout = new dalLDClassLibrary(_user).LD_DataTable(strsql, true);
            if (dtpayout != null && dtpayout.Rows.Count > 0)
            {
                int i = 0;
                foreach (DataRow tmp in dtpayout.Rows)
                {
                    // Only the second and third rows are kept: with four rows, rows 1 and 2 give
                    // two dates, and a single row gives an empty list.
                    if (i > 0 && i < 3)
                    {
                        DateTime currentDate = Convert.ToDateTime(tmp["dSqlDate"]);
                        details.Add(currentDate);
                    }
                    i++;
                }
            }

            return details;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal: "O'Neil" becomes
        /// "O''Neil"; null stays null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds a path in the download folder and rejects names that resolve outside it, such as
        /// those climbing out with "..".
        /// </summary>
        private static string DownloadFilePath(string fileName)
        {
            string basePath = bllBase.getDownloadPath() ?? string.Empty;
            // An empty or null base path is treated as the current directory; a separator is added
            // so a sibling folder that shares the prefix is not accepted.
            string baseDir = Path.GetFullPath(basePath.Length == 0 ? "." : basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Resolving the full path turns ".." segments into a real location before the prefix
            // check.
            string fullPath = Path.GetFullPath(basePath + fileName);
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", "fileName");
            // The joined path is returned, not the resolved one, so callers get the same form they
            // would get by joining the path themselves.
            return basePath + fileName;
        }
    }
}
