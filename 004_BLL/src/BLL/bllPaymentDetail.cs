/*
 * Backs the payment-request screens. Each public method builds a dalPaymentDetail for the stored
 * user, makes one database call, maps the returned DataTable rows onto model objects through the
 * bllBase converters, and returns them packed by Compressor.Execute. Replies with several parts
 * (GetClientDebarred, GetPaymentrelease) pack each part with Compressor.ExeByte into a
 * ListContainer, so a part is known by its position in the list. Uploads flow the other way: a
 * caller's file name is resolved inside the download folder by GetDownloadFilePath, read,
 * uncompressed and deserialized, then rewritten under UploadedDocs for the database step. The only
 * shared state is the user object passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using DAL;

namespace BLL
{
    /// <summary>
    /// Holds no data between calls apart from the current user; every method creates its own DAL
    /// objects, so calls can come in any order.
    /// </summary>
    public class bllPaymentDetail : BllDisposable
    {
        /// <summary>
        /// The user object is passed to every dalPaymentDetail and dalLDClassLibrary created here,
        /// and LoadPayReqCliBank also reads its FinancialYear.
        /// </summary>
        public bllPaymentDetail(modUser currUserObj)
        {
            CurrUserObj = currUserObj;
        }

        modUser CurrUserObj
        {
            get;
            set;
        }

        /// <summary>
        /// Returns one packed entry per table in the DataSet, in table order, and sets ReplyMessage
        /// to false when the third table is empty, so it expects at least three tables.
        /// </summary>
        public clsZipFile GetClientDebarred(string tcClientcode ,out bool ReplyMessage)
        {
            DataSet loDS = new DataSet();
            // Starts at true, so the only way the caller sees false is an empty third table.
            ReplyMessage = true;
            List<ListContainer> loresult = new List<ListContainer>();
            loDS = new dalPaymentDetail(CurrUserObj).GetAllRecord(tcClientcode);
            
                // Every table adds an entry, even an empty one, because
                // LoadPayReqClientStatusCheck returns a default object rather than null.
                for (int i = 0; i < loDS.Tables.Count; i++)
                {
                    var vResult = LoadPayReqClientStatusCheck(loDS.Tables[i]);                                   
                    { loresult.Add(new ListContainer() { ListItem = Compressor.ExeByte(vResult, "") }); }
                }              
            // Only the third table decides the flag; rows in the other tables have no effect on
            // ReplyMessage.
            if (loDS.Tables[2].Rows.Count==0)
                ReplyMessage = false;
            return Compressor.Execute((loresult), true);
        }

        /// <summary>
        /// Maps only the first row of the table; any column the table lacks becomes an empty
        /// string, so one mapper serves tables with different column sets.
        /// </summary>
        PayReqClientStatusCheck LoadPayReqClientStatusCheck(DataTable dt)
        {
            PayReqClientStatusCheck modResult = new PayReqClientStatusCheck();
            // With no rows the new default object from above is returned, not null.
            if (dt.Rows.Count > 0)                
            {               
                // Select is lazy and FirstOrDefault stops after the first row, so later rows are
                // never converted.
                modResult = dt.Rows.Cast<DataRow>().Select(dr =>

                  new PayReqClientStatusCheck()
                      {

                          ClDetailActive = dt.Columns.Contains("ClDetailActive") ? bllBase.String(dr["ClDetailActive"], true) : "",
                          AcctgencStatus = dt.Columns.Contains("AcctgencStatus") ? bllBase.String(dr["AcctgencStatus"], true) : "",                          
                          DebarredUser18 = dt.Columns.Contains("DebarredUser18") ? bllBase.String(dr["DebarredUser18"], true) : "",
                          AccountdetailsPan = dt.Columns.Contains("AccountdetailsPan") ? bllBase.String(dr["AccountdetailsPan"], true) : "",
                          PayReqCSTATUS = dt.Columns.Contains("CSTATUS") ? bllBase.String(dr["CSTATUS"], true) : "",                                                    
                          PayReqENTRYDONEAT = dt.Columns.Contains("ENTRYDONEAT") ? bllBase.String(dr["ENTRYDONEAT"], true) : "",                          
                      }

            ).FirstOrDefault();
            }                        

            return modResult;
        }
        /// <summary>
        /// Builds a three-part reply in a fixed order: the client master record, the client's bank
        /// accounts, and at most ten previous payment requests.
        /// </summary>
        public clsZipFile GetPaymentrelease(string tcClientcode,string tcPannumber, string tcFormstatus)
        {
            DataSet loDS = new dalPaymentDetail(CurrUserObj).GetPaymentrelease(tcClientcode, tcPannumber);
            List<ListContainer> loresult = new List<ListContainer>();           

            // Table 0 gives the master record; the PAN comes from the argument, not the table, and
            // the result is null when the table has no rows.
            var loMaster = LoadPaymentRequestEntity(loDS.Tables[0], tcPannumber);
            { loresult.Add(new ListContainer() { ListItem = Compressor.ExeByte(loMaster, "") }); }
            { loresult.Add(new ListContainer() { ListItem = Compressor.ExeByte(LoadClientBankDetails(loDS.Tables[1]), "") }); }

            // The previous requests come from a separate DAL call filtered by form status, not
            // from the first DataSet.
            DataTable loPrevDT = new dalPaymentDetail(CurrUserObj).GetPreviousPayDetails(tcClientcode, tcFormstatus);
            int tnCurrRec = loPrevDT.Rows.Count;
            // Caps the count so that, for example, 25 previous rows send only the first 10, in the
            // order the DAL returned them.
            if (tnCurrRec > 10)
                tnCurrRec = 10;

            // An empty previous-request table still yields a list of one blank entry, so this part
            // is never empty.
            var loPrevbase = LoadPayReqCliBank(loPrevDT, tnCurrRec, tcPannumber);
            { loresult.Add(new ListContainer() { ListItem = Compressor.ExeByte(loPrevbase, "") }); }
            return Compressor.Execute((loresult), true);
        }
        /// <summary>
        /// Returns null, not an empty list, when there are no rows; otherwise one entry per row.
        /// </summary>
        List<PayClientBank> LoadClientBankDetails(DataTable dt)
        {
            List<PayClientBank> list = new List<PayClientBank>();
            // The null return means the second part of GetPaymentrelease carries whatever ExeByte
            // makes of null when the client has no bank rows.
            if (dt.Rows.Count == 0)
                return null;
            else
            {
                // BankAccNumberName joins the account number and bank name with a hyphen, e.g.
                // account 1234 at bank X gives "1234-X".
                list = dt.Rows.Cast<DataRow>().Select(dr =>
                      new PayClientBank()
                      {
                          ClientCode = bllBase.String(dr["CClientCode"], true),
                          BankCode = bllBase.String(dr["CBankCode"], true),
                          BankName = bllBase.String(dr["CBankName"], true),
                          PaymentMode = bllBase.String(dr["CPaymentMode"], true),
                          BankAccountNumber = bllBase.String(dr["CBankAccountNumber"], true),
                          IFSCCode = bllBase.String(dr["CIFSCCode"], true),
                          BankAccNumberName = bllBase.String(dr["CBankAccountNumber"], true) + "-" + bllBase.String(dr["CBankName"], true),
                      }
                      ).ToList();
                return list;
            }

        }

        /// <summary>
        /// Returns null for an empty table, otherwise only the first row; Token, MaxPayout,
        /// LedgerBal and ClearBalance default to 0 when their column is absent.
        /// </summary>
        PaymentRequestEntity LoadPaymentRequestEntity(DataTable dt, string tcPannumber)
        {
            PaymentRequestEntity base64encoder = new PaymentRequestEntity();
            if (dt.Rows.Count == 0)
                return null;
            else
            {
                // LedgerBal is read from the FloatBal column and ClearBalance from ClearBal.
                base64encoder = dt.Rows.Cast<DataRow>().Select(dr =>

                new PaymentRequestEntity()
                {
                    Token = dt.Columns.Contains("Token") ? bllBase.Int32(dr["Token"]) : 0,
                    Clientcode = bllBase.String(dr["CClientCode"], true),
                    ClientName = bllBase.String(dr["CClientName"], true),
                    MaxPayout = dt.Columns.Contains("Maxpayout") ? bllBase.Double(dr["Maxpayout"]) : 0,
                    LedgerBal = dt.Columns.Contains("FloatBal") ? bllBase.Double(dr["FloatBal"]) : 0,
                    ClearBalance = dt.Columns.Contains("ClearBal") ? bllBase.Double(dr["ClearBal"]) : 0,
                    PanNumber = tcPannumber
                }
                ).FirstOrDefault();
                return base64encoder;
            }

        }           

        /// <summary>
        /// Deserialises the uploaded request list and rewrites it as XML under a per-call name such
        /// as "UploadedDocs/Pay2025_" followed by a GUID, so saves in the same year do not share a
        /// file before the database step reads it.
        /// </summary>
        public string PaymentReq_Save(string _XmlDocument, string tcEntryDoneAt, string tcRequestedBy, string UserAction, string OptionCalled)
        {
            // string.Replace changes every ".enc" in the name, and GetDownloadFilePath throws
            // ArgumentException if the result would resolve outside the download folder.
            byte[] bytearr = Compressor.ConvertFileToByteArr(GetDownloadFilePath(_XmlDocument.Replace(".enc", ".excelxml")));
            byte[] loByte = (Compressor.getUncompressByteArray(bytearr));
            bytearr = null;
            // The "as" cast gives null instead of throwing when the payload is some other type.
            List<PaymentRequestEntity> ModList = Serialization.Server.Deserialize(loByte) as List<PaymentRequestEntity>;
            string lcYear;
            DateTime dt = System.DateTime.Now; lcYear = dt.ToString("yyyy");
            string lcPath = "UploadedDocs/Pay" + lcYear + "_" + Guid.NewGuid().ToString("N");            
            XmlFileWriter.ListToXml <PaymentRequestEntity>((ModList), lcPath);
          // The DAL is given the XML path with ".xml" appended, and its boolean result is turned
          // into the text "OK" or "ERROR".
          string lcResult = new dalPaymentDetail(CurrUserObj).paysave(lcPath + ".xml", tcEntryDoneAt, tcRequestedBy, UserAction, OptionCalled) ? "OK" : "ERROR";                                   
            return lcResult;
        }

        /// <summary>
        /// Returns a single request record for the client, or whatever Compressor.Execute makes of
        /// null when the query returns no rows.
        /// </summary>
        public clsZipFile UpdateQuery(string tcClientCode)
        {
            DataTable dtResult = new dalPaymentDetail(CurrUserObj).UpdateQuery(tcClientCode);            
            PayReqCliBank vResult = LoadUpdateQuery(dtResult);
            return Compressor.Execute(vResult, true);
        }

        /// <summary>
        /// Maps only the first row; both AcceptedMode and PaymentMode come from the same
        /// CPaymentMode column.
        /// </summary>
        PayReqCliBank LoadUpdateQuery(DataTable dt)
        {
            PayReqCliBank modResult = new PayReqCliBank();
            // Returns null on no rows, unlike LoadPayReqClientStatusCheck, which returns a default
            // object.
            if (dt.Rows.Count == 0)
                return null;
            else
            {
                modResult = dt.Rows.Cast<DataRow>().Select(dr =>

                  new PayReqCliBank()
                  {
                      AcceptedMode = bllBase.String(dr["CPaymentMode"], true),
                      Clientcode = bllBase.String(dr["CClientCode"], true),
                      ClientName = bllBase.String(dr["CClientName"], true),
                      FinYear = bllBase.Int32(dr["iFinYear"]),
                      ReceivedAmt = bllBase.Double(dr["nReceivedAmt"]),
                      Remark = bllBase.String(dr["CRemark"], true),
                      RequestedDate = bllBase.DateTime(dr["dRequestedOn"]),
                      Status = bllBase.String(dr["CSTATUS"], true),
                      Token = bllBase.Int32(dr["iToken"]),
                      UserID = bllBase.String(dr["cuserid"], true),
                      PaymentMode = bllBase.String(dr["CPaymentMode"], true),
                      BankAccountNumber = bllBase.String(dr["CBankAccountNumber"], true),
                      IFSCCode = bllBase.String(dr["CIFSCCode"], true),
                  }
                ).FirstOrDefault();
            }

            return modResult;
        }



        /// <summary>
        /// Loads grid rows for the filters given, turns each row's image bytes into a data URI, and
        /// returns the list; ExcelFileName is not passed to the DAL.
        /// </summary>
        public clsZipFile getGridData(DateTime FrmDate, DateTime ToDate, string PendingStatus, string tcMainString, string ExcelFileName, int tnEntirerefno, string tcReferencenumber, string tcClientcode)
        {
            DataTable loDT = new dalPaymentDetail(CurrUserObj).GridLoad(FrmDate, ToDate, PendingStatus, tcMainString, tnEntirerefno, tcReferencenumber, tcClientcode);

            List<PayReqCliBank> loPrevbase = new List<PayReqCliBank>();
            int tnCurrRec = 0;

            // A null table leaves the list empty, so the caller gets an empty list packed rather
            // than an error.
            if (loDT!=null)
            {

            if(loDT.Rows.Count>0)
                tnCurrRec=loDT.Rows.Count;
            // When the table has no rows tnCurrRec stays 0, but LoadPayReqCliBank still returns
            // its one blank placeholder entry because it checks for no rows before Take.
            loPrevbase = LoadPayReqCliBank(loDT, tnCurrRec);
            foreach (var el in loPrevbase)
            {
                // Non-empty bytes become a base64 data URI, empty arrays get the blank image, and
                // a null array keeps the blank image the mapper already set.
                if (el.bImage != null)
                {
                    if (el.bImage.Length > 0)
                    {
                        el.cImage = "data:image;base64," + Convert.ToBase64String(el.bImage);
                    }
                    else
                    {
                        el.cImage = BLLLocal._blank_img;
                    }
                }
            }
            }   
            return Compressor.Execute(loPrevbase, true);            
        }       

        /// <summary>
        /// Maps at most tnRecords rows; an empty table yields one placeholder entry with zero
        /// balance and null date, so callers always get at least one element.
        /// </summary>
        List<PayReqCliBank> LoadPayReqCliBank(DataTable dt, int tnRecords,string tcPannumber="")
        {
            List<PayReqCliBank> list = new List<PayReqCliBank>();
            DateTime? ldReqDate = null;
            // ldReqDate is never assigned, so every use of it below means null.
            if (dt.Rows.Count == 0)
            {
                list.Add(new PayReqCliBank()
                {                  
                    ClearBalance = 0,
                    RequestedDate = ldReqDate
                });
                return list;
            }
            else
            {
                    // Take sits after the lazy Select, so only the first tnRecords rows are
                    // converted. FinYear falls back to the first four characters of the user's
                    // FinancialYear when iFinYear is absent, which throws if those are not digits.
                    // A MinValue date becomes null, the literal text "null" in voucher or user
                    // action becomes an empty string, and cSource and FirmBank are optional
                    // columns.
                    list = dt.Rows.Cast<DataRow>().Select(dr =>
                     new PayReqCliBank()
                     {
                         AcceptedMode = bllBase.String(dr["CPaymentMode"], true),
                         Clientcode = bllBase.String(dr["CClientCode"], true),
                         ClientName = bllBase.String(dr["CClientName"], true),
                         FinYear = !(dt.Columns.Contains("iFinYear")) ? Convert.ToInt32(CurrUserObj.FinancialYear.Substring(0, 4)) : bllBase.Int32(dr["iFinYear"]),
                         ReceivedAmt = bllBase.Double(dr["nReceivedAmt"]),
                         Remark = bllBase.String(dr["CRemark"], true),
                          RequestedDate = (bllBase.DateTime(dr["dRequestedOn"]) != DateTime.MinValue ? bllBase.DateTime(dr["dRequestedOn"]) : ldReqDate),
                         Status = bllBase.String(dr["CSTATUS"], true),
                         Token = bllBase.Int32(dr["iToken"]),
                         UserID = bllBase.String(dr["cuserid"], true),
                         BankCode = bllBase.String(dr["CBankCode"], true),
                         BankName = bllBase.String(dr["CBankName"], true),
                         PaymentMode = bllBase.String(dr["CPaymentMode"], true),
                         BankAccountNumber = bllBase.String(dr["CBankAccountNumber"], true),
                         IFSCCode = bllBase.String(dr["CIFSCCode"], true),

                          PanNumber = tcPannumber,
                          VoucherNumber = bllBase.String(dr["CVoucherno"], true) == "null" ? "" : bllBase.String(dr["CVoucherno"], true),
                          RealizationStatus = bllBase.String(dr["CRealizationstatus"], true),
                          Entrydoneat = bllBase.String(dr["CEntrydoneat"], true),
                          UserAction = bllBase.String(dr["Cuseraction"], true) == "null" ? "" : bllBase.String(dr["Cuseraction"], true),
                          ApprovedBy = bllBase.String(dr["Capprovedby"], true),
                         ApprovedDate = bllBase.DateTime(dr["Dapproveddatetime"]) != DateTime.MinValue ? bllBase.DateTime(dr["Dapproveddatetime"]) : ldReqDate,
                          BranchCode = bllBase.String(dr["cBranchCode"], true),
                          cSource = dt.Columns.Contains("cSource")? bllBase.String(dr["cSource"], true):"",
                          FirmBank = dt.Columns.Contains("cFirmBankName")? bllBase.String(dr["cFirmBankName"], true):"",
                         Cmobilenumber = BLLConverter.GetString(dr,"Cmobilenumber"),
                         Cemailaddress = BLLConverter.GetString(dr,"Cemailaddress"),
                         bImage = BLLConverter.GetByte(dr, "image"),
                         cImage = BLLLocal._blank_img,
                     }
                     ).Take(tnRecords).ToList();
                return list;
            }

        }

        /// <summary>
        /// Returns the DAL's result text unchanged; there is no mapping or packing here.
        /// </summary>
        public string SavePendingtoInProcess()
        {
            string lcResult= new dalPaymentDetail(CurrUserObj).PaymentRequest_Save(); 
           return lcResult;
        }
        /// <summary>
        /// Reads an uploaded file, uncompresses and deserializes it as a list of PayReqCliBank, and
        /// packs the same list straight back without touching the database.
        /// </summary>
        public clsZipFile Import(string FileName)
        {
            string lcResult = string.Empty;
            byte[] loByte = Compressor.ConvertFileToByteArr(GetDownloadFilePath(FileName.Replace(".enc", ".excelxml")));
                byte[] loByte1 = Compressor.getUncompressByteArray(loByte);
                List<PayReqCliBank> list = (List<PayReqCliBank>)Serialization.Server.Deserialize(loByte1);
           
                return Compressor.Execute(list, true);
        }

        /// <summary>
        /// Reads an uploaded list of status changes, writes it as pipe-delimited text, has the
        /// database apply it, and returns the same list with each item's outcome filled in by
        /// token.
        /// </summary>
        public 	clsZipFile UpdateChangePay(string ChangePayReqFileName)
        {
            string lcResult = string.Empty;
            DataTable dt = new DataTable();
            List<ModResponeImport> loResponse = new List<ModResponeImport>();
                     string lcMainstring = "'Mod Pay','Line No : 393','Error = unused local var \\'loPrevbase'";
                     string lcprevstring = string.Empty;
            int tnSubopt = 2196;            
            // An option-history entry is written with fixed text and sub-option number before any
            // file work, so it is recorded even if a later step throws.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(lcprevstring, lcMainstring, tnSubopt, "Web", "", "", 0, true, 1);

            byte[] loByte = Compressor.ConvertFileToByteArr(GetDownloadFilePath(ChangePayReqFileName.Replace(".enc", ".excelxml")));
            byte[] loByte1 = Compressor.getUncompressByteArray(loByte);
            List<ModModifyPayDetails> list = (List<ModModifyPayDetails>)Serialization.Server.Deserialize(loByte1);
            // Dropping both arrays lets the buffers be collected before the text file and database
            // steps run.
            loByte = null;
            loByte1 = null;            
            // A new GUID per call gives each upload its own text file under UploadedDocs.
            string filepath = Guid.NewGuid().ToString() + ".txt";
            string loCopyServerPath = "UploadedDocs/" + filepath;
            bool vResult = CreateFileChangePay(list, loCopyServerPath);
            if (vResult)
            {                
             // CopytoServer returns one row per processed token, which LoadReportData maps to
             // status and reason.
             dt = new dalPaymentDetail(CurrUserObj).CopytoServer(loCopyServerPath, bllCommon.filedirectory(CurrUserObj), out lcResult);
             loResponse = LoadReportData(dt);
             // Matching is by token across every pair; if two response rows share a token the
             // later one wins, and items with no match keep their earlier Response and status.
             foreach (ModModifyPayDetails listItem in list)
                {
                    foreach (ModResponeImport importResponse in loResponse)
                    {
                        if (listItem.Token == importResponse.Token)
                        {
                            listItem.Response = importResponse.StatusDesc;
                            listItem.FailureSuccessStatus = importResponse.cStatus;
                        }
                    }
                }
            }
            return Compressor.Execute((list), true);
        }

        /// <summary>
        /// Maps every row; cStatus is "Success" only when the Updated column reads exactly "TRUE",
        /// so any other text, including lower case, gives "Failed".
        /// </summary>
        List<ModResponeImport> LoadReportData(DataTable dt)
        {
            List<ModResponeImport> ModImpst = null;
            int tnPaymode = 0;
            ModImpst = dt.Rows.Cast<DataRow>().Select(dr =>
            new ModResponeImport()
            {
                Token = bllBase.Int32(dr["Token"]),                
                cStatus = (bllBase.String(dr["Updated"], true) == "TRUE") ? "Success" : "Failed",
                StatusDesc = bllBase.String(dr["cFailureReason"], true),
            }).ToList();

            return ModImpst;
        }

        /// <summary>
        /// Returns the path joined to the download folder, after checking that its fully resolved
        /// form stays inside that folder; otherwise throws ArgumentException.
        /// </summary>
        private static string GetDownloadFilePath(string tcFileName)
        {
            string lcBase = bllBase.getDownloadPath("", false);
            string lcPath = lcBase + tcFileName;
            // Appending "x" and taking its directory gives the folder itself in normalized form,
            // whether or not the base ends with a separator.
            string lcRoot = Path.GetDirectoryName(Path.GetFullPath(lcBase + "x"));
            // The trailing separator stops a sibling folder with a longer name, such as "down2"
            // beside "down", from passing the prefix test.
            if (!lcRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                lcRoot += Path.DirectorySeparatorChar;
            string lcFull = Path.GetFullPath(lcPath);
            // A name such as "..\\other.enc" resolves above the folder and is rejected; the
            // comparison ignores case.
            if (!lcFull.StartsWith(lcRoot, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", "tcFileName");
            // The unnormalized joined path is returned, not lcFull, so the caller's path keeps the
            // name as given.
            return lcPath;
        }

        /// <summary>
        /// Writes one line per item with a non-zero token to the file in the download folder and
        /// returns true whatever the list holds.
        /// </summary>
        bool CreateFileChangePay(List<ModModifyPayDetails> Forfullparameter, string FileName)
        {
            FileStream lofile = null;
            StreamWriter loWriter = null;
            string loStr = string.Empty;
            // An empty list creates no file at all.
            if (Forfullparameter.Count > 0)
            {
                loStr = string.Empty;
                lofile = new FileStream(bllBase.getDownloadPath("", false) +FileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                loWriter = new StreamWriter(lofile);

                // Each line is
                // Token|ClientCode|CurrentStatus|NewStatus|Remark|VoucherNumber|AcceptedMode|AcceptedAmount|
                // with a trailing pipe, e.g. token 15 with mode " CHQ " and amount 500 gives
                // "15|C1|P|A|ok|V9|CHQ|500|"; AcceptedMode must not be null because it is trimmed.
                loStr = string.Join(Environment.NewLine, Forfullparameter.Where(e => e.Token != 0).Select(e => e.Token.ToString() + "|" + e.ClientCode + "|" + e.CurrentStatus + "|" + e.NewStatus + "|" + e.Remark + "|" + e.VoucherNumber + "|" + e.AcceptedMode.Trim() + "|" + e.AcceptedAmount.ToString() + "|").ToArray());

                loWriter.WriteLine(loStr);
                loWriter.Close();
                lofile.Close();               
            }
            return true;
        }

        /// <summary>
        /// Writes an option-history entry, then fetches the table and returns it mapped to
        /// MutFuNotionalRegSC objects.
        /// </summary>
        public clsZipFile getMutFundNotRegister()
        {
            DataTable dt = new DataTable();

            string lcMainstring = "'getMutFundNotRegister','Line No : 536','Error= unused local var \\'dt'";
            string lcprevstring = "";
            int tnSubopt = 2532;
            // The history entry is written before the query, so it is logged even when the query
            // fails.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(lcprevstring, lcMainstring, tnSubopt, "Web", "", "", 0, true, 1);


            dt = new dalPaymentDetail(CurrUserObj).getMutFundNotRegister();

            return Compressor.Execute((LoadDatatoMutFundRegister(dt)), true);
        }

        /// <summary>
        /// Maps every row; each column is optional, so a missing text column gives "" and a missing
        /// numeric column gives 0.
        /// </summary>
        List<MutFuNotionalRegSC> LoadDatatoMutFundRegister(DataTable dt)
        {
            List<MutFuNotionalRegSC> ModMutRegs = null;

                try
                {
                    // NVALLAN and NTOTALAMOUNT are read as Int32, and for the region, zonal,
                    // branch, family, team leader, introducer, relationship and dealer fields "??
                    // \"\"" turns a null string from bllBase.String into an empty string.
                    ModMutRegs = dt.Rows.Cast<DataRow>().Select(dr =>

                                  new MutFuNotionalRegSC()
                                  {
                                      CEXCHCODE = dt.Columns.Contains("CEXCHCODE") ? bllBase.String(dr["CEXCHCODE"], true) : "",
                                      CBOOKTYPECODE = dt.Columns.Contains("CBOOKTYPECODE") ? bllBase.String(dr["CBOOKTYPECODE"], true) : "",//==added check condition for datacolumn
                                      CBOOKTYPE = dt.Columns.Contains("CBOOKTYPE") ? bllBase.String(dr["CBOOKTYPE"], true) : "",

                                      NVALLAN = dt.Columns.Contains("NVALLAN") ? bllBase.Int32(dr["NVALLAN"]) : 0,
                                      CCLIENTCODE = dt.Columns.Contains("CCLIENTCODE") ? bllBase.String(dr["CCLIENTCODE"], true) : "",
                                      CCLIENTNAME = dt.Columns.Contains("CCLIENTNAME") ? bllBase.String(dr["CCLIENTNAME"], true) : "",
                                      
                                      CTERMCODE = dt.Columns.Contains("CTERMCODE") ? bllBase.String(dr["CTERMCODE"], true) : "",
                                      CFAMILY = dt.Columns.Contains("CFAMILY") ? bllBase.String(dr["CFAMILY"], true) : "",
                                      CSUBCODE = dt.Columns.Contains("CSUBCODE") ? bllBase.String(dr["CSUBCODE"], true) : "",

                                      CBRANCHCODE = dt.Columns.Contains("CBRANCHCODE") ? bllBase.String(dr["CBRANCHCODE"], true) : "",
                                      CSUBFAMILY = dt.Columns.Contains("CSUBFAMILY") ? bllBase.String(dr["CSUBFAMILY"], true) : "",
                                      CDEALERCODE = dt.Columns.Contains("CDEALERCODE") ? bllBase.String(dr["CDEALERCODE"], true) : "",
                                    
                                      CTEAMLEADER = dt.Columns.Contains("CTEAMLEADER") ? bllBase.String(dr["CTEAMLEADER"], true) : "",
                                      CINTRODUCERCODE = dt.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(dr["CINTRODUCERCODE"], true) : "",
                                      CRELATIONSHIPCODE = dt.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(dr["CRELATIONSHIPCODE"], true) : "",
                                      CSCRIPCODE = dt.Columns.Contains("CSCRIPCODE") ? bllBase.String(dr["CSCRIPCODE"], true) : "",
                                      CSCRIPNAME = dt.Columns.Contains("CSCRIPNAME") ? bllBase.String(dr["CSCRIPNAME"], true) : "",
                                      
                                      NTOTALAMOUNT = dt.Columns.Contains("NTOTALAMOUNT") ? bllBase.Int32(dr["NTOTALAMOUNT"]) : 0,
                                      CORDERNUMBER = dt.Columns.Contains("CORDERNUMBER") ? bllBase.String(dr["CORDERNUMBER"], true) : "",

                                      Cregioncode = dt.Columns.Contains("CREGIONCODE") ? bllBase.String(dr["CREGIONCODE"], true) ?? "" : "",
                                      Czonalcode = dt.Columns.Contains("CZONALCODE") ? bllBase.String(dr["CZONALCODE"], true) ?? "" : "",
                                      Cregionname = dt.Columns.Contains("CREGIONNAME") ? bllBase.String(dr["CREGIONNAME"], true) ?? "" : "",
                                      Czonalname = dt.Columns.Contains("CZONALNAME") ? bllBase.String(dr["CZONALNAME"], true) ?? "" : "",
                                      Cbranchname = dt.Columns.Contains("CBRANCHNAME") ? bllBase.String(dr["CBRANCHNAME"], true) ?? "" : "",
                                      Cfamilyname = dt.Columns.Contains("CFAMILYNAME") ? bllBase.String(dr["CFAMILYNAME"], true) ?? "" : "",
                                      Csubfamilyname = dt.Columns.Contains("CSUBFAMILYNAME") ? bllBase.String(dr["CSUBFAMILYNAME"], true) ?? "" : "",
                                      Cteamleadername = dt.Columns.Contains("CTEAMLEADERNAME") ? bllBase.String(dr["CTEAMLEADERNAME"], true) ?? "" : "",
                                      Cintroducername = dt.Columns.Contains("CINTRODUCERNAME") ? bllBase.String(dr["CINTRODUCERNAME"], true) ?? "" : "",
                                      Crelationshipname = dt.Columns.Contains("CRELATIONSHIPNAME") ? bllBase.String(dr["CRELATIONSHIPNAME"], true) ?? "" : "",
                                      Cdealername = dt.Columns.Contains("CDEALERNAME") ? bllBase.String(dr["CDEALERNAME"], true) ?? "" : "",
                                      Cnationalheadcode = dt.Columns.Contains("CNATIONALHEADCODE") ? bllBase.String(dr["CNATIONALHEADCODE"], true) : "",
                                      Cnationalheadname = dt.Columns.Contains("CNATIONALHEADNAME") ? bllBase.String(dr["CNATIONALHEADNAME"], true) : "",
                                      Cregionalheadcode = dt.Columns.Contains("CREGIONALHEADCODE") ? bllBase.String(dr["CREGIONALHEADCODE"], true) : "",
                                      Cregionalheadname = dt.Columns.Contains("CREGIONALHEADNAME") ? bllBase.String(dr["CREGIONALHEADNAME"], true) : "",
                                      Cregionalmanagercode = dt.Columns.Contains("CREGIONALMANAGERCODE") ? bllBase.String(dr["CREGIONALMANAGERCODE"], true) : "",
                                      Cregionalmanagername = dt.Columns.Contains("CREGIONALMANAGERNAME") ? bllBase.String(dr["CREGIONALMANAGERNAME"], true) : "",
                                      Careamanagercode = dt.Columns.Contains("CAREAMANAGERCODE") ? bllBase.String(dr["CAREAMANAGERCODE"], true) : "",
                                      Careamanagername = dt.Columns.Contains("CAREAMANAGERNAME") ? bllBase.String(dr["CAREAMANAGERNAME"], true) : "",
                                      Cbranchmanagercode = dt.Columns.Contains("CBRANCHMANAGERCODE") ? bllBase.String(dr["CBRANCHMANAGERCODE"], true) : "",
                                      Cbranchmanagername = dt.Columns.Contains("CBRANCHMANAGERNAME") ? bllBase.String(dr["CBRANCHMANAGERNAME"], true) : "",
                                      Cclusterheadcode = dt.Columns.Contains("CCLUSTERHEADCODE") ? bllBase.String(dr["CCLUSTERHEADCODE"], true) : "",
                                      Cclusterheadname = dt.Columns.Contains("CCLUSTERHEADNAME") ? bllBase.String(dr["CCLUSTERHEADNAME"], true) : "",
                                      Cteammanagercode = dt.Columns.Contains("CTEAMMANAGERCODE") ? bllBase.String(dr["CTEAMMANAGERCODE"], true) : "",
                                      Cteammanagername = dt.Columns.Contains("CTEAMMANAGERNAME") ? bllBase.String(dr["CTEAMMANAGERNAME"], true) : ""
                                  }
                    ).ToList();
                }
                finally
                {
                }
            return ModMutRegs;
        }
    }
}
