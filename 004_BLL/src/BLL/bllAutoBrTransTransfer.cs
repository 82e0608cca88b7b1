/*
 * Moves client trades between branches or clients. It fetches trade, client and scrip lists
 * through DAL objects, maps the DataTable rows to model lists, and packs them with
 * Compressor.Execute into a clsZipFile. Edited lists come back as file names containing
 * "Compressed". Each update method swaps that for "ToBeCompressed", reads the file from the
 * download path, uncompresses and deserializes it, then writes the rows as XML for a DAL update
 * call. A final rate written as "rate@x" marks a trade row as edited, and every DAL object is
 * built with the user given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using dal = DAL;
using model = Model;


namespace BLL
{
    /// <summary>
    /// Business object for the automatic brokerage and branch transfer screens; every public method
    /// builds its own DAL instances from CurrUserObj.
    /// </summary>
    public class bllAutoBrTransTransfer : BllDisposable
    {
        /// <summary>
        /// The user handed to every DAL constructor in this class, so it must be set before any
        /// method runs.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        public bllAutoBrTransTransfer(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Returns either client rows or scrip rows, chosen by CalledFrom. "Brokeragetrf" returns a
        /// client list, optionally stamped with a net rate. Any other value returns a scrip list,
        /// taken from the company list when tcOption is "Transactiondate" and otherwise from the
        /// client list table. Either way exactly one ListContainer is built, and the whole list is
        /// packed into a clsZipFile.
        /// </summary>
        public model.clsZipFile getBrTrnClientlisttable(string tcCashstring, string tcFostring, string CalledFrom, string tcOption, DateTime tdTransactiondate, string lcFilter = "", int tnRecalculatzalrifenage = 0, model.ModAutoBrTransTransfer loRow = null)
        {
            // Marker passed to the client-list query in the Brokeragetrf branch; it stays 1 unless
            // tcOption is "Tools".
            short lnInstmarker = 1;
            short lnToolsOption = 2;
            int lnRowno = 0;
            string lcCategory = "BRTRANSFER";
            string lcFilterhappen = "FILTERHAPPEN";
            string lcNotificationrequired = "NOTIFICATIONREQUIRED";
            lcCategory = "FILTERHAPPEN";
            string lcFilterwithspec = string.Empty;
            string lcFilterwithparticipant = string.Empty;
            string lcCondition = string.Empty;
            List<model.ListContainer> llist = new List<model.ListContainer>();
            System.Data.DataSet loDataSet = new DataSet();
            System.Data.DataTable loTable = new DataTable();
            if (CalledFrom == "Brokeragetrf")
            {
                // The filter gets a table alias chosen by the column it mentions: V for
                // V.CSCRIPCODE, then S for S.CSCRIPCODE, else T. A closing parenthesis is
                // appended, so the caller's filter text leaves one open. For example, "CSCRIPCODE
                // IN ('A'" becomes " AND T.CSCRIPCODE IN ('A')". A blank filter leaves lcCondition
                // empty.
                if (!string.IsNullOrWhiteSpace(lcFilter) && lcFilter.Contains("V.CSCRIPCODE"))
                    lcCondition = " AND V." + lcFilter + ")";
                else if (!string.IsNullOrWhiteSpace(lcFilter) && lcFilter.Contains("S.CSCRIPCODE"))
                    lcCondition = " AND S." + lcFilter + ")";
                else if (!string.IsNullOrWhiteSpace(lcFilter) && lcFilter != "")
                    lcCondition = " AND T." + lcFilter + ")";
                if (tcOption == "Tools")
                {
                    lnInstmarker = 6;
                }
                // The DAL is disposed as soon as the table is read; only the converted Clientlist
                // objects are used afterwards.
                dal.dalTransactionDeletion loDal = new DAL.dalTransactionDeletion(CurrUserObj);
                loTable = loDal.getClientlisttable(lnInstmarker, lnRowno, lcCategory, lcNotificationrequired, tcCashstring, tcFostring, lcFilterhappen, lcCondition);
                loDal.Dispose();
                loDal = null;
                List<model.Clientlist> loStt = BLL.bllCommon.fnClientlist(loTable);
                // The net rate is filled in only when a trade row is supplied and the query
                // matched exactly one client. With zero or several clients the list is returned
                // without a rate.
                if (loRow != null && loStt.Count == 1)
                {
                    // Net rate for the supplied trade is looked up from its exchange, book type,
                    // scrip, side, market rate, quantity and product, on the transaction date.
                    // lcFilter is passed through unchanged as the third argument.
                    DataTable dtNetRatedDt = (new DAL.dalInstitutionalsummary(CurrUserObj)).GetInstNetRate(loRow.CEXCHCODE,
                        loRow.CBOOKTYPECODE,lcFilter, loRow.CSCRIPCODE,
                        loRow.CBUYSELL, Convert.ToDouble(loRow.NMARKETRATE), Convert.ToInt32(loRow.NQUANTITY), tdTransactiondate, loRow.NPRODUCTCODE);
                    // Reads the first row of the net-rate result, so an empty result table throws
                    // here instead of returning a list.
                    double ltlNetrate = Convert.ToDouble(dtNetRatedDt.Rows[0][BrokerageTransferConstants.C_NNETRATE]);
                    loStt[0].nNetrate = ltlNetrate;
                }
                // The client list is serialized to bytes with Compressor.ExeByte and wrapped as
                // the single container item.
                llist.Add(new model.ListContainer { ListItem = Compressor.ExeByte(loStt) });

            }
            else
            {
                List<model.Scriplistcheck> loList;
                if (tcOption == "Transactiondate")
                {
                    loTable = (new dal.dalPOAPayin(CurrUserObj)).getCompanylist(1, tdTransactiondate, "ONLYCLIENTCOMPANY", "");
                }
                else
                {
                    dal.dalTransactionDeletion loDal = new DAL.dalTransactionDeletion(CurrUserObj);
                    // Unlike the Brokeragetrf branch, this passes lcFilter as given, with no alias
                    // prefix or closing parenthesis.
                    loTable = loDal.getClientlisttable(lnToolsOption, lnRowno, lcCategory, lcNotificationrequired, tcCashstring, tcFostring, lcFilterhappen, lcFilter);
                    loDal.Dispose();
                    loDal = null;
                }

                // Whichever table was loaded must expose CSCRIPCODE and CSCRIPNAME columns,
                // because fnScriplist reads both by name.
                loList = fnScriplist(loTable);
                llist.Add(new model.ListContainer { ListItem = Compressor.ExeByte(loList) });
            }
            return Compressor.Execute<List<model.ListContainer>>(llist);
        }
        /// <summary>
        /// Maps each row to a Scriplistcheck in table order. The scrip code is read with
        /// StringWithoutTrim and the name with bllBase.String; an empty table yields an empty list.
        /// </summary>
        public static List<model.Scriplistcheck> fnScriplist(DataTable vDataTable)
        {
            List<model.Scriplistcheck> loStt = new List<model.Scriplistcheck>();
            loStt = vDataTable.Rows.Cast<DataRow>().Select(row => new model.Scriplistcheck
            {
                CSCRIPCODE = bllBase.StringWithoutTrim(row["CSCRIPCODE"]),
                CSCRIPNAME = bllBase.String(row["CSCRIPNAME"])
            }).ToList();
            return loStt;
        }

        /// <summary>
        /// Checks each comma-separated client code in turn and throws on the first bad one. A code
        /// with no CLMASTER row in the user's firm is reported as invalid. An ISACTIVE value of "N"
        /// is reported as inactive. A blank or any other ISACTIVE value passes. The marker string
        /// is returned only when every code passes. Codes are not trimmed, so "A, B" looks up " B".
        /// </summary>
        public string CheckActiveInactiveClients(string Clientcode, string Calledfrom)
        {
            DataTable dt = new DataTable();
            var sb = new System.Text.StringBuilder();
            foreach (var item in Clientcode.Split(','))
            {
                sb = new System.Text.StringBuilder();
                sb.Append("SELECT C.ISACTIVE");
                sb.Append(" FROM");
                sb.Append(" CLMASTER C");
                // Single quotes in the code are doubled before it is placed inside the quoted
                // literal.
                sb.AppendFormat(" WHERE C.CCLIENTCODE = '{0}' ", item.Replace("'", "''"));
                sb.AppendFormat(" AND C.nFirmNo = {0} ", CurrUserObj.FirmNumber);
                string lcsql = sb.ToString();
                dt = (new dal.dalLDClassLibrary(CurrUserObj)).LD_DataTable(lcsql,true);
                if (dt != null && dt.Rows.Count > 0)
                {
                    if (!string.IsNullOrWhiteSpace(dt.Rows[0].ItemArray[0].ToString()))
                        if (Convert.ToString(dt.Rows[0].ItemArray[0]) == "N")
                        {
                            // Only the wording of the inactive message depends on Calledfrom;
                            // every caller gets an exception.
                            if (Calledfrom == "Activestatus")
                                throw new Exception(string.Format("Client: {0} is Inactive", item));
                            throw new Exception(string.Format("Client: {0} is Inactive so cannot be processed", item));
                        }
                }
                else
                    throw new Exception(string.Format("Client: {0} is Invalid", item));
            }
            return "SUCESS";
        }

        /// <summary>
        /// Runs in two steps: first every exchange in the lock-status text is checked for a date
        /// lock, then trades are fetched. Any locked exchange aborts with an exception before
        /// trades are read. When tcTrfClientcode is blank, the client trades are fetched plainly.
        /// Otherwise they are fetched with net rates for that transfer client, transaction date and
        /// product choice. The rows are converted and sorted by ConvertDT.
        /// </summary>
        public model.clsZipFile getTransactionDataforBrTransfer(string tcCashsettlementfilter, string tcFosettlementfilter,
            DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcScripfilter, string tcTerminalfilter,
            int tnInstitutionalmarker, string tcProductfilter, string tcTransactiontype, string tcTerminalcodefilter, string tchecklockstatus,
            string tcTradenumber, string tcTradesource, string tcCpCode, string tcTrfClientcode, DateTime tdTransactiondate, bool lbProductchange, int tnProductcode)
        {
            int tag = 0;
            string[] checklockstatuslst = null;
            // Rewrites the lock-status filter text into separator-delimited triples. The leading
            // "(((" is dropped, each "(" becomes C_INPUTFIELD and each ")" becomes C_COMMA. Then "
            // OR ", " and ", spaces and quotes are removed. Splitting on C_COMMA gives one entry
            // per exchange, and splitting each entry on C_INPUTFIELD gives three parts.
            tchecklockstatus = tchecklockstatus.Replace("(((", "");
            tchecklockstatus = tchecklockstatus.Replace("(", bllCommon.C_INPUTFIELD);
            tchecklockstatus = tchecklockstatus.Replace(")", bllCommon.C_COMMA);
            tchecklockstatus = tchecklockstatus.Replace(" OR ", "");
            tchecklockstatus = tchecklockstatus.Replace(" and ", "");
            tchecklockstatus = tchecklockstatus.Replace(" ", "");
            tchecklockstatus = tchecklockstatus.Replace("'", "");
            checklockstatuslst = tchecklockstatus.Split(new string[] { bllCommon.C_COMMA }, StringSplitOptions.None);
            foreach (var item in checklockstatuslst)
            {
                string[] checklockstatus = item.Split(new string[] { bllCommon.C_INPUTFIELD }, StringSplitOptions.None);
                // The first two parts go in as strings and the third must parse as an integer, or
                // Convert.ToInt32 throws. A returned tag of 0 means the date lock is in place.
                tag = (new dal.dalLDClassLibrary(CurrUserObj)).checklockstatus(SettlementConstants.C_MASTERRECONCILIATIONEXCHANGE, checklockstatus[0], checklockstatus[1], Convert.ToInt32(checklockstatus[2]), BrokerageTransferConstants.C_DAILYTRANSACTION, DateTime.MinValue, false);

                if (tag == 0)
                {
                    throw new Exception(checklockstatus[0].Trim() + bllCommon.C_COMMA + checklockstatus[1].Trim() + bllCommon.C_COMMA + Convert.ToInt32(checklockstatus[2]).ToString() + " : Exchange Date lock has been done.  Transactions cannot be brought in exchange date of the exchanges that have been locked.");
                }
            }

            DataTable loforigTrantable = new DataTable();
            string flag = bllCommon.C_BLANK;
            int option = 1;

            // option 1 and a blank flag are fixed for both DAL calls here; the two calls differ
            // only in the transfer-client arguments.
            if(string.IsNullOrWhiteSpace(tcTrfClientcode))
            {
                loforigTrantable = new dal.dalAutoBrTransTransfer(CurrUserObj).Clienttradesforbranchtransfer(option, tcCashsettlementfilter, tcFosettlementfilter, flag,
                                                    tdStartdate, tdEnddate, tcClientfilter, tcScripfilter, tcTerminalfilter, tnInstitutionalmarker, tcProductfilter,
                                                    tcTransactiontype, tcTerminalcodefilter, tcTradenumber, tcTradesource, tcCpCode);
            }
            else
            {
                loforigTrantable = new dal.dalAutoBrTransTransfer(CurrUserObj).Netrateforbranchtransfer(option, tcCashsettlementfilter, tcFosettlementfilter, flag,
                                                    tdStartdate, tdEnddate, tcClientfilter, tcScripfilter, tcTerminalfilter, tnInstitutionalmarker, tcProductfilter,
                                                    tcTransactiontype, tcTerminalcodefilter, tcTradenumber, tcTradesource, tcCpCode, tcTrfClientcode,tdTransactiondate, lbProductchange, tnProductcode);
            }
            
            
            List<model.ModAutoBrTransTransfer> lds = ConvertDT(loforigTrantable);
            return Compressor.Execute(lds);
        }
        /// <summary>
        /// Maps each trade row to ModAutoBrTransTransfer, then sorts by client name and then scrip
        /// name. Most columns are read by name with Convert, so a missing column throws. CNET4 and
        /// LNSTMARKER are optional and fall back to "" and 0.
        /// </summary>
        private List<model.ModAutoBrTransTransfer> ConvertDT(System.Data.DataTable table)
        {
            List<model.ModAutoBrTransTransfer> data = new List<model.ModAutoBrTransTransfer>();
            data = (from System.Data.DataRow row in table.Rows
                    select new model.ModAutoBrTransTransfer
                    {
                        DSAUDADATE = bllBase.DateTime(row["DSAUDADATE"]),
                        CEXCHCODE = Convert.ToString(row["CEXCHCODE"]),
                        CBOOKTYPECODE = Convert.ToString(row["CBOOKTYPECODE"]),
                        CBOOKTYPE = Convert.ToString(row["CBOOKTYPE"]),
                        NSETTLEMENT = Convert.ToInt32(row["NSETTLEMENT"]),
                        COPERATION = Convert.ToString(row["COPERATION"]),
                        CSEGMENTPERMITTED = BLLConverter.GetString(row, "CSEGMENTPERMITTED"),
                        CORDERNUMBER = Convert.ToString(row["CORDERNUMBER"]).Trim(),
                        CORDERTIME = Convert.ToString(row["CORDERTIME"]),
                        CTRADENUMBER = Convert.ToString(row["CTRADENUMBER"]).Trim(),
                        CTRADETIME = Convert.ToString(row["CTRADETIME"]),
                        COLDCLIENTID = Convert.ToString(row["COLDCLIENTID"]),
                        CORIGNALTERMINAL = Convert.ToString(row["CORIGNALTERMINAL"]),
                        CSCRIPCODE = Convert.ToString(row["CSCRIPCODE"]),
                        CSCRIPNAME = Convert.ToString(row["CSCRIPNAME"]),
                        CINSTRUTYP = Convert.ToString(row["CINSTRUTYP"]),
                        NBASEUNIT = Convert.ToInt32(row["NBASEUNIT"]),
                        CUNITOFTRADING = Convert.ToString(row["CUNITOFTRADING"]),
                        CUNITOFMEASUREMENT = Convert.ToString(row["CUNITOFMEASUREMT"]),
                        NGENERALNUMERATOR = Convert.ToInt32(row["NGENERALNUMERATOR"]),
                        NGENERALDENOMINATOR = Convert.ToInt32(row["NGENERALDENOMINATOR"]),
                        NPRICENUMERATOR = Convert.ToInt32(row["NPRICENUMERATOR"]),
                        NPRICEDENOMINATOR = Convert.ToInt32(row["NPRICEDENOMINATOR"]),
                        NTRADEABLELOT = Convert.ToInt32(row["NTRADEABLELOT"]),
                        NMULTIPLIER = Convert.ToInt32(row["NMULTIPLIER"]),
                        NQUANTITY = Convert.ToDouble(row["NQUANTITY"]),
                        NMARKETRATE = Convert.ToDouble(row["NMARKETRATE"]),
                        NFINAL_RAT1 = (row["NFINALRATE"].ToString().IndexOf("@") <= 0) ? Convert.ToDouble(row["NFINALRATE"]) : Convert.ToDouble(row["NFINALRATE"].ToString().Substring(0, row["NFINALRATE"].ToString().IndexOf("@"))),
                        ORIGNALNFINAL_RAT1 = row["NFINALRATE"].ToString().IndexOf("@") > 0 ? Convert.ToDouble(row["NFINALRATE"].ToString().Substring(0, row["NFINALRATE"].ToString().IndexOf("@"))) : Convert.ToDouble(row["NFINALRATE"]),
                        NTRANSACTION = Convert.ToInt64(row["NTRANSACTION"]),
                        NSUBTRANSACTION = Convert.ToInt64(row["NSUBTRANSACTION"]),
                        CBUYSELL = Convert.ToString(row["CBUYSELL"]),
                        CCLIENTCODE = Convert.ToString(row["CCLIENTCODE"]),
                        CCLIENTNAME = Convert.ToString(row["CCLIENTNAME"]),
                        CFAMILYCODE = Convert.ToString(row["CFAMILYCODE"]),
                        CBRANCHCODE = Convert.ToString(row["CBRANCHCODE"]),
                        CTERMCODE = Convert.ToString(row["CTERMCODE"]),
                        CDEALERCODE = Convert.ToString(row["CDEALERCODE"]),
                        CTEAMLEADER = Convert.ToString(row["CTEAMLEADER"]),
                        CINTRODUCERCODE = Convert.ToString(row["CINTRODUCERCODE"]),
                        CRELATIONSHIPCODE = Convert.ToString(row["CRELATIONSHIPCODE"]),
                        CSUBFAMILY = Convert.ToString(row["CSUBFAMILY"]),
                        NSTRIKEPRICE = Convert.ToDouble(row["NSTRIKEPRICE"]),
                        COPTIONTYPE = Convert.ToString(row["COPTIONTYPE"]),
                        NBROKPERCONTRACT = Convert.ToDouble(row["NBROKPERCONTRACT"]),
                        NVALUZALRIFENAGE = BLLConverter.GetDouble(row, "NVALUZALRIFENAGE"),
                        NPRODUCTCODE = Convert.ToInt32(row["NPRODUCTCODE"]),
                        CPRODUCTDESCRIPTION = Convert.ToString(row["CDESCRIPTION"]),
                        CREPLACECODE = Convert.ToString(row["CREPLACECODE"]),
                        InternalCode = Convert.ToString(row["INTERNALCODE"]),
                        CREPLACEBRCODE = Convert.ToString(row["CREPLACEBRCODE"]),
                        NREPLACEPRODCODE = Convert.ToInt32(row["NREPLACEPRODCODE"]),
                        cParent = Convert.ToString(row["CPARENT"]),
                        CNET4 = (table.Columns.Contains("CNET4")) ? bllBase.String(row["CNET4"]) : "",
                        cSourcetype = Convert.ToString(row["CSOURCETYPE"]),
                        _RowState = (row["NFINALRATE"].ToString().IndexOf("@") > 0) ? "Edited" : "NotEdited",
                        nRowNo = table.Rows.IndexOf(row),
                        cClearexchcode = Convert.ToString(row["CLEAREXCHCODE"]),
                        cClearbooktypecode = Convert.ToString(row["CLEARBOOKTYPECODE"]),
                        nClearvallan = Convert.ToInt32(row["NCLEARVALLAN"]),
                        nLotQuantity = Convert.ToDouble(row["NLOTQTY"]),
                        cInstcpcode = Convert.ToString(row["CINSTCPCODE"]),
                        lnstmarker = (table.Columns.Contains("LNSTMARKER")) ? bllBase.Int32(row["LNSTMARKER"]) : 0,
                        cSpecialind = BLLConverter.GetString(row, "CSPECIALIND"),
                    }).ToList();
            // Sorting happens after projection, so callers receive rows ordered by client name,
            // then scrip name.
            return data.OrderBy(item => item.CCLIENTNAME)
                .ThenBy(item => item.CSCRIPNAME).ToList();

        }
        /// <summary>
        /// Recomputes final rate and brokerage per contract for a stored trade list and returns it
        /// repacked. OptionName picks which rows change. If "Edited" appears after its first
        /// character and "NotEdited" does not, every row is recomputed. If "NotEdited" appears
        /// after the first character, only rows whose client differs from the current replacement
        /// client are recomputed. Other rows keep their values.
        /// </summary>
        public model.clsZipFile fngetclientnetrate(string cllistForNetRate, string cReplaceClientCode, int nReplaceProductCode, string OptionName)
        {
            string lcExchcode = string.Empty;
            string lcOperation = string.Empty;
            string lcBooktypeCode = string.Empty;
            int lnProductCode = 0;
            string lcClientcode = string.Empty;
            string lcInstCode = string.Empty;
            string lcScripcode = string.Empty;
            DateTime ldAudadate = System.DateTime.Today;
            string lcBuysell = string.Empty;
            double lnMarketRate = 0.00;
            double lnStrikePrice = 0.00;
            string lcInstrutype = string.Empty;
            double lnQuantity = 0.00;
            string lcReplacecode = string.Empty;
            // The caller passes the packed file name. The uncompressed payload sits beside it
            // under the name with "Compressed" replaced by "ToBeCompressed".
            byte[] bytes = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("") + cllistForNetRate.Replace("Compressed", "ToBeCompressed"));
            byte[] bytesAfterCompress = Compressor.getUncompressByteArray(bytes);
            bytes = null;
            List<model.ModAutoBrTransTransfer> loStt = Serialization.Server.Deserialize(bytesAfterCompress) as List<model.ModAutoBrTransTransfer>;
            bytesAfterCompress = null;
            // Keeps the caller's replacement client, because cReplaceClientCode is reassigned
            // inside the loop for Instwise options.
            string lcOrigReplaceClientCode = cReplaceClientCode;
            foreach (model.ModAutoBrTransTransfer trn in loStt)
            {
                if (OptionName.IndexOf("Edited") > 0 && OptionName.IndexOf("NotEdited") < 0)
                {
                    if (OptionName.Contains("Instwise"))
                    {
                        // For Instwise with no replacement client given, each trade is re-rated
                        // for its own client and product; otherwise the given client and product
                        // are used for all rows.
                        cReplaceClientCode = string.IsNullOrEmpty(lcOrigReplaceClientCode) ? trn.CCLIENTCODE : lcOrigReplaceClientCode;
                        nReplaceProductCode = string.IsNullOrEmpty(lcOrigReplaceClientCode) ? trn.NPRODUCTCODE : nReplaceProductCode;
                    }
                    lcReplacecode = cReplaceClientCode;
                    lcExchcode = trn.CEXCHCODE;
                    lcOperation = trn.COPERATION;
                    lnProductCode = nReplaceProductCode;
                    lcScripcode = trn.CSCRIPCODE;
                    ldAudadate = trn.DSAUDADATE;
                    lcBuysell = trn.CBUYSELL;
                    lnMarketRate = trn.NMARKETRATE;
                    lnStrikePrice = trn.NSTRIKEPRICE;
                    lcInstrutype = trn.CINSTRUTYP;
                    lnQuantity = trn.NQUANTITY;
                    lcBooktypeCode = trn.CBOOKTYPECODE;
                    System.Data.DataTable dtClientkeycode = new DataTable();
                    string lcReplaceclientcode = string.Empty;
                    string lcReplacebrcode = string.Empty;
                    if (!string.IsNullOrWhiteSpace(OptionName))
                    {
                        // Looks up the replacement client to get its key client code, which
                        // becomes the institution code for the rate query. An unknown client stops
                        // the whole run with "Client not available".
                        dtClientkeycode = (new dal.dalLDClassLibrary(CurrUserObj)).getClientlisttable(17, 0, "", "", " AND T.CCLIENTCODE='" + (cReplaceClientCode ?? "").Replace("'", "''") + "'", "", bllCommon.C_BLANK, "");
                        if (dtClientkeycode != null && dtClientkeycode.Rows.Count > 0)
                        {
                            lcInstCode = dtClientkeycode.Rows[0]["CKEYCLIENTCODE"].ToString();
                            lcReplaceclientcode = dtClientkeycode.Rows[0]["INTERNALCODE"].ToString();
                            lcReplacebrcode = dtClientkeycode.Rows[0]["CBRANCHCODE"].ToString();
                        }
                        else
                            throw new Exception("Client not available");
                    }
                    else
                        lcInstCode = trn.InternalCode;

                    // The first column of the result is read as "rate@brokerage". The part before
                    // '@' becomes NFINAL_RAT1 and the part after becomes NBROKPERCONTRACT. If the
                    // result has no rows, the trade keeps its current values.
                    dtClientkeycode = (new dal.dalLDClassLibrary(CurrUserObj)).GetClientNetRate(lcExchcode, lcOperation, lcBooktypeCode, lnProductCode, lcReplacecode, lcInstCode, lcScripcode, ldAudadate, lcBuysell
                                        , lnMarketRate, lnStrikePrice, lcInstrutype, lnQuantity);
                    if (dtClientkeycode != null && dtClientkeycode.Rows.Count > 0)
                    {
                        // lcInstrutype is reused here to hold the returned "rate@brokerage" text.
                        lcInstrutype = dtClientkeycode.Rows[0][0].ToString();
                        String[] strlist = lcInstrutype.Split(new String[] { "@" }, StringSplitOptions.None);
                        trn.NFINAL_RAT1 = Convert.ToDouble(strlist[0]);
                        trn.NBROKPERCONTRACT = Convert.ToDouble(strlist[1]);

                    }
                }
                else if (OptionName.IndexOf("NotEdited") > 0)
                {
                    // The comparison trims the trade's client code but not cReplaceClientCode.
                    if (cReplaceClientCode != trn.CCLIENTCODE.Trim())
                    {
                        if (OptionName.Contains("Instwise"))
                        {
                            // For Instwise, cReplaceClientCode becomes this trade's client and
                            // stays so for later rows. A following row of the same client then
                            // matches the test above and keeps its rates.
                            cReplaceClientCode = string.IsNullOrEmpty(trn.CCLIENTCODE) ? cReplaceClientCode : trn.CCLIENTCODE;
                            nReplaceProductCode = string.IsNullOrEmpty(trn.CCLIENTCODE) ? nReplaceProductCode : trn.NPRODUCTCODE;
                        }
                        lcReplacecode = cReplaceClientCode;
                        lcExchcode = trn.CEXCHCODE;
                        lcOperation = trn.COPERATION;
                        lnProductCode = nReplaceProductCode;
                        lcScripcode = trn.CSCRIPCODE;
                        ldAudadate = trn.DSAUDADATE;
                        lcBuysell = trn.CBUYSELL;
                        lnMarketRate = trn.NMARKETRATE;
                        lnStrikePrice = trn.NSTRIKEPRICE;
                        lcInstrutype = trn.CINSTRUTYP;
                        lnQuantity = trn.NQUANTITY;
                        lcBooktypeCode = trn.CBOOKTYPECODE;
                        System.Data.DataTable dtClientkeycode = new DataTable();
                        string lcReplaceclientcode = string.Empty;
                        string lcReplacebrcode = string.Empty;
                        if (!string.IsNullOrWhiteSpace(OptionName))
                        {
                            dtClientkeycode = (new dal.dalLDClassLibrary(CurrUserObj)).getClientlisttable(17, 0, "", "", " AND T.CCLIENTCODE='" + (cReplaceClientCode ?? "").Replace("'", "''") + "'", "", bllCommon.C_BLANK, "");
                            if (dtClientkeycode != null && dtClientkeycode.Rows.Count > 0)
                            {
                                lcInstCode = dtClientkeycode.Rows[0]["CKEYCLIENTCODE"].ToString();
                                lcReplaceclientcode = dtClientkeycode.Rows[0]["INTERNALCODE"].ToString();
                                lcReplacebrcode = dtClientkeycode.Rows[0]["CBRANCHCODE"].ToString();
                            }
                            else
                                throw new Exception("Client not available");
                        }
                        else
                            lcInstCode = trn.InternalCode;

                        dtClientkeycode = (new dal.dalLDClassLibrary(CurrUserObj)).GetClientNetRate(lcExchcode, lcOperation, lcBooktypeCode, lnProductCode, lcReplacecode, lcInstCode, lcScripcode, ldAudadate, lcBuysell
                                            , lnMarketRate, lnStrikePrice, lcInstrutype, lnQuantity);
                        if (dtClientkeycode != null && dtClientkeycode.Rows.Count > 0)
                        {
                            lcInstrutype = dtClientkeycode.Rows[0][0].ToString();
                            String[] strlist = lcInstrutype.Split(new String[] { "@" }, StringSplitOptions.None);
                            trn.NFINAL_RAT1 = Convert.ToDouble(strlist[0]);
                            trn.NBROKPERCONTRACT = Convert.ToDouble(strlist[1]);

                        }
                    }
                    else
                    {
                        // Rows already under the replacement client keep their current rate and
                        // brokerage.
                        trn.NFINAL_RAT1 = trn.NFINAL_RAT1;
                        trn.NBROKPERCONTRACT = trn.NBROKPERCONTRACT;
                    }
                }
            }
            // Every row is returned, changed or not, in the order it was read.
            return Compressor.Execute<List<model.ModAutoBrTransTransfer>>(loStt);
        }
        /// <summary>
        /// Saves branch-transfer updates. The uploaded ModBrUpdate list is written as XML, and the
        /// DAL is given the file name with "Compressortb" replaced by "Compressed". A DAL reply of
        /// "SUCCESS" counts as no error. Any other reply is checked by ErrorHelper.HasError and
        /// thrown as an exception when it reports an error.
        /// </summary>
        public string setClienttradesforbrtrf(string clTrdbrTrf, int tnInstmarker = 0)
        {
            byte[] bytes = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("") + clTrdbrTrf.Replace("Compressed", "ToBeCompressed"));
            byte[] bytesAfterCompress = Compressor.getUncompressByteArray(bytes);
            bytes = null;
            string errMsg = string.Empty;
            List<model.ModBrUpdate> data = Serialization.Server.Deserialize(bytesAfterCompress) as List<model.ModBrUpdate>;
            bytesAfterCompress = null;
            // The XML target is the given file name without its last extension, so a name with no
            // '.' makes Remove throw.
            string path = clTrdbrTrf.Remove(clTrdbrTrf.LastIndexOf('.'));
            XmlFileWriter.ListToXml(data, path);
            var bpath = clTrdbrTrf.Replace("Compressortb", "Compressed");

            dal.dalAutoBrTransTransfer dlBrtranTransfer = new DAL.dalAutoBrTransTransfer(CurrUserObj);
            string retServer = dlBrtranTransfer.setClienttradesforbrtrf(bpath, tnInstmarker);
            dlBrtranTransfer.Dispose();
            dlBrtranTransfer = null;
            string ret = retServer.Equals("SUCCESS") ? bllCommon.C_BLANK : retServer;
            bool retBool = ((DAL.ErrorHelper.HasError(ret, out errMsg)));
            if (retBool)
            {
                throw new Exception(errMsg);
            }
            // The raw DAL reply is returned, not the blanked value used for the error check.
            return retServer;
        }
        /// <summary>
        /// Collects OFS transaction details for each settlement in mList and converts the combined
        /// rows. The first Merge into the empty table takes the incoming schema. An empty mList
        /// gives an empty result.
        /// </summary>
        public model.clsZipFile getOFSTrntrfdet(List<model.getSettlementMaster> mList, DateTime tdTransactiondate, string tcClientcode, string tcScripcode,string tcBuysell, string tcAllocationmethod)
        {

            DataTable loForigtable = new DataTable();
            foreach (var item in mList)
            {
                loForigtable.Merge(new dal.dalAutoBrTransTransfer(CurrUserObj).getOFSTrandet(item.EXCHCODE,
                                    item.GROUPCODE,
                                    item.VALLAN,
                                    tdTransactiondate,
                                    tcClientcode,
                                    tcScripcode,
                                    tcBuysell,
                                    tcAllocationmethod));
            }
            List<model.ModOFSTransTransfer> loStt = ConvertDToFs(loForigtable);
            return Compressor.Execute<List<model.ModOFSTransTransfer>>(loStt);
        }
        /// <summary>
        /// Every OFS row starts as NotEdited; CTrfBRANCHCODE is read from the CTRFBRANCH column.
        /// </summary>
        private List<model.ModOFSTransTransfer> ConvertDToFs(System.Data.DataTable table)
        {
            List<model.ModOFSTransTransfer> loStt = new List<model.ModOFSTransTransfer>();
            loStt = table.Rows.Cast<System.Data.DataRow>().Select(row => new model.ModOFSTransTransfer
            {
                CCLIENTCODE = Convert.ToString(row["CCLIENTCODE"]),
                CCLIENTNAME = Convert.ToString(row["CCLIENTNAME"]),
                CSCRIPCODE = Convert.ToString(row["CSCRIPCODE"]),
                CSCRIPNAME = Convert.ToString(row["CSCRIPNAME"]),
                DSAUDADATE = bllBase.DateTime(row["DSAUDADATE"]),
                DDTOFTRAN = bllBase.DateTime(row["DDTOFTRAN"]),
                CEXCHCODE = Convert.ToString(row["CEXCHCODE"]),
                CGROUPCODE = Convert.ToString(row["CGROUPCODE"]),
                CDPCODE = Convert.ToString(row["CDPCODE"]),
                CDPID = Convert.ToString(row["CDPID"]),
                NVALLAN = Convert.ToInt32(row["NVALLAN"]),
                NQUANTITY = Convert.ToDouble(row["NQUANTITY"]),
                NMARKET = Convert.ToDouble(row["NMARKET"]),
                NNETRATE = Convert.ToDouble(row["NNETRATE"]),
                NACCEPTEDQTY = Convert.ToDouble(row["NACCEPTEDQTY"]),
                NRUNQTY = Convert.ToInt64(row["NRUNQTY"]),
                NSUMQTY = Convert.ToInt64(row["NSUMQTY"]),
                CKEYCLIENTCODE = Convert.ToString(row["CKEYCLIENTCODE"]),
                CFAMILYCODE = Convert.ToString(row["CFAMILYCODE"]),
                CBRANCHCODE = Convert.ToString(row["CBRANCHCODE"]),
                CTERMCODE = Convert.ToString(row["CTERMCODE"]),
                CDEALERCODE = Convert.ToString(row["CDEALERCODE"]),
                CTEAMLEADER = Convert.ToString(row["CTEAMLEADER"]),
                CINTRODUCERCODE = Convert.ToString(row["CINTRODUCERCODE"]),
                CRELATIONSHIPCODE = Convert.ToString(row["CRELATIONSHIPCODE"]),
                CSUBFAMILY = Convert.ToString(row["CSUBFAMILY"]),
                CTrfBRANCHCODE = Convert.ToString(row["CTRFBRANCH"]),
                cClearexchcode = Convert.ToString(row["CLEAREXCHCODE"]),
                cClearbooktypecode = Convert.ToString(row["CLEARBOOKTYPECODE"]),
                nClearvallan = Convert.ToInt32(row["NCLEARVALLAN"]),
                _RowState = "NotEdited",
            }).ToList();
            return loStt;
        }

        /// <summary>
        /// Writes the edited OFS rows once to a uniquely named XML file with schema, then runs the
        /// DAL update for each settlement in mList against that same file. The first error reply
        /// stops the loop with an exception, so later settlements are not updated.
        /// </summary>
        public string UpdateOfsTrftran(List<model.getSettlementMaster> mList,string tcXmlfile, string tcClientcode, string tcScripcode,DateTime tdTrandate)
        {
            string errMsg = string.Empty;
            string retServer = string.Empty;
            byte[] bytes = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("") + tcXmlfile.Replace("Compressed", "ToBeCompressed"));
            byte[] bytesAfterCompress = Compressor.getUncompressByteArray(bytes);
            bytes = null;
            List<model.ModOFSTransTransfer> data = Serialization.Server.Deserialize(bytesAfterCompress) as List<model.ModOFSTransTransfer>;
            DataTable dtofstrantransfer = XmlFileWriter.ListToDataTable(data);
            // The table name becomes the element name in the written XML.
            dtofstrantransfer.TableName = "OFSTRANDET";
            // A new Guid in the file name keeps concurrent calls from overwriting each other's
            // XML.
            string cptnFile = bllBase.getDownloadPath("") + "OFSTrantransfer" + Guid.NewGuid().ToString();
            dtofstrantransfer.WriteXml(cptnFile, XmlWriteMode.WriteSchema);
            foreach (var m in mList)
            {

                retServer = new dal.dalAutoBrTransTransfer(CurrUserObj).UpdateOfsTrftran(cptnFile,
                                    tcClientcode,
                                    tcScripcode,
                                    m.EXCHCODE,
                                    m.VALLAN,
                                    m.GROUPCODE,
                                    tdTrandate);
                if (DAL.ErrorHelper.HasError(retServer, out errMsg))
                    throw new Exception(errMsg);
            }

            bool retBool = ((DAL.ErrorHelper.HasError(retServer, out errMsg)));
            if (retBool)
            {
                throw new Exception(errMsg);
            }
            return retServer;
        }

        /// <summary>
        /// Saves daily trade edits through one of two paths, chosen by whether tcExchcode contains
        /// "RoundOff". The round-off path reads RoundOffClientTrade rows and calls
        /// SetRoundOffBrokerage. It uses only an intraday flag, true when the book type equals
        /// "INTRADAY" in any case, and ignores the settlement arguments. Otherwise
        /// ModAutoBrTransTransfer rows are written and all the settlement arguments go to
        /// UpdateClDailytranedit.
        /// </summary>
        public string UpdateClDailytranedit(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcXmlfile,
            string tcTrantype, string tcClearexchcode, string tcClearbooktypecode, int tnClearsettlement)
        {

            string errMsg = string.Empty;
            string retServer = string.Empty;
            byte[] bytes = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("") + tcXmlfile.Replace("Compressed", "ToBeCompressed"));
            byte[] bytesAfterCompress = Compressor.getUncompressByteArray(bytes);
            bytes = null;
            if (tcExchcode.Contains("RoundOff"))
            {
                // The uploaded payload must match the chosen path's type; "RoundOff" in the
                // exchange code means it holds round-off trades.
                List<model.RoundOffClientTrade> data = Serialization.Server.Deserialize(bytesAfterCompress) as List<model.RoundOffClientTrade>;
                DataTable dtclienttrades = XmlFileWriter.ListToDataTable(data);
                dtclienttrades.TableName = "ROUNDOFFCLIENTTRADES";
                string cptnFile = bllBase.getDownloadPath("") + "Roundoffclienttrades" + Guid.NewGuid().ToString();
                dtclienttrades.WriteXml(cptnFile, XmlWriteMode.WriteSchema);

                retServer = new dal.dalAutoBrTransTransfer(CurrUserObj).SetRoundOffBrokerage(cptnFile, (tcBooktypecode.ToUpper() == "INTRADAY") ? true : false
               );
            }
            else
            {
                List<model.ModAutoBrTransTransfer> data = Serialization.Server.Deserialize(bytesAfterCompress) as List<model.ModAutoBrTransTransfer>;
                DataTable dtclienttrades = XmlFileWriter.ListToDataTable(data);
                dtclienttrades.TableName = "CLDAILYTRANEDIT";
                string cptnFile = bllBase.getDownloadPath("") + "CLDAILYTRANEDIT" + Guid.NewGuid().ToString();
                dtclienttrades.WriteXml(cptnFile, XmlWriteMode.WriteSchema);

                retServer = new dal.dalAutoBrTransTransfer(CurrUserObj).UpdateClDailytranedit(tcExchcode,
                                             tcBooktypecode, tnSettlement, cptnFile, tcTrantype, tcClearexchcode, tcClearbooktypecode,
                                              tnClearsettlement);
            }
            // Both paths share this error check; an error reply becomes an exception.
            bool retBool = ((DAL.ErrorHelper.HasError(retServer, out errMsg)));
            if (retBool)
            {
                throw new Exception(errMsg);
            }
            // Returns the message filled in by HasError, not the DAL reply.
            return errMsg;
        }
    }
}
