/*
 * Turns report rows fetched through DAL.dalClientOpeningDate into model lists and returns them
 * compressed by Compressor as clsZipFile results. The reports are client opening dates, probable
 * span margins, NAV/BTST/payout data, dormant suspension details and RM client enquiries. Each
 * public method takes the same path: query the DAL with the current user, project every DataRow
 * into a model object with the bllBase or BLLConverter helpers, then serialize and compress the
 * list. The client opening report masks email, PAN and mobile unless checkUnmaskedrole finds a
 * role row. That report and the RM enquiry upload can also send SMS through bllSMS.
 */
using System;
using Model;
using System.Data;
using DAL;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;

namespace BLL
{
   /// <summary>
   /// Every DAL and helper object is created fresh inside each call from the user passed to the
   /// constructor, so one instance can serve several reports in turn.
   /// </summary>
   public class bllClientOpeningDate:BllDisposable
    {
        /// <summary>
        /// The user given at construction; it is passed to every DAL, bllSMS and nested
        /// bllClientOpeningDate object, and its UserCode drives the role lookup.
        /// </summary>
        Model.modUser currentUserObj;      
        /// <summary>
        /// Holds the last table fetched by GetClientOpeningDate or the status branch of
        /// GetRMClientDetails; GetProbablespanDetails uses a local of the same name instead.
        /// </summary>
        DataTable ldatatable = new DataTable();
        /// <summary>
        /// Overwritten by both GetClientList and GetClientOpeningDate, so it always reflects the
        /// most recent client opening mapping on this instance.
        /// </summary>
        List<Model.ClientOpeningDateSC> clientopeningdatelist = new List<Model.ClientOpeningDateSC>();
        public bllClientOpeningDate(Model.modUser vCurrUserobj)
        {
            currentUserObj = vCurrUserobj;
        }

        public bool checkUnmaskedrole()
        {
            // Single quotes in the user code are doubled so the value stays inside its SQL
            // literal, and a null code becomes an empty string. string.Format writes the bool true
            // as "True", so the decrypted status is compared with that text. The system code
            // 'CLP1' and function code "DCO" are fixed.
            string roleQurey = string.Format("select * from TCUSTOMUSERDEN with(nolock) where CUSERCODE='{0}' AND CSYSTEMCODE='CLP1' and dbo.Decrypt(CSTATUS)='{1}' and dbo.Decrypt(CFUNCTIONCODE)='{2}'", (currentUserObj.UserCode ?? "").Replace("'", "''"), true, "DCO");
            // The second argument to LD_DataTable is passed as true; the returned table is used
            // only for its row count.
            DataTable careerdeviceIdList = new DAL.dalLDClassLibrary(currentUserObj).LD_DataTable(roleQurey, true);
            // Any matching row at all grants unmasked output; zero rows means email, PAN and
            // mobile are masked by GetClientList.
            if (careerdeviceIdList.Rows.Count > 0)
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Returns either the compressed client list or, when IsSMS is true, a clsZipFile whose
        /// ZipName carries a send summary or an error text instead of a file name.
        /// </summary>
        public Model.clsZipFile GetClientOpeningDate(DateTime ldStartDate, DateTime ldEndDate, string lcStatus,bool IsSMS=false)
        {
            // The DAL query is filtered by the date range and status string passed in unchanged.
            ldatatable = new DAL.dalClientOpeningDate(currentUserObj).GetClientOpeningDate(ldStartDate, ldEndDate, lcStatus);
            // The role check runs on every call, so the masking decision always follows the
            // current role table.
            bool IsUnmask = checkUnmaskedrole();
            // A second instance built with the same user does the row mapping; its result is
            // stored in this instance's field as well.
            clientopeningdatelist = new bllClientOpeningDate(currentUserObj).GetClientList(ldatatable, IsUnmask);
            if (IsSMS)
            {
                // A client is messaged only when all three hold: mobile is non-empty, CSENDSMS is
                // exactly "Y", and a message text exists. For example, a row with CSENDSMS "N" is
                // skipped even with a message present. CSTATUS starts blank and NSelect true on
                // each entry.
                List<SMSSEND> lstSMS = clientopeningdatelist.Where(p => p.CMOBILE != "" && p.CSENDSMS == "Y" && p.CSMSMESSAGE != "").Select(p => new SMSSEND
                {
                    CCLIENTCODE = p.CCLIENTCODE,
                    CCLIENTNAME = p.CCLIENTNAME,
                    CMESSAGE = p.CSMSMESSAGE,
                    CMOBILE = p.CMOBILE,
                    CSTATUS = "",
                    NSelect = true,

                }).ToList();

                List<Model.SMSSEND> lstSendSMS = null;
                string errorMsg = string.Empty;

                // With no qualifying clients, bllSMS is never called and the fixed error text goes
                // straight into the result.
                if (lstSMS != null && lstSMS.Count > 0)
                    new bllSMS(currentUserObj).bllSMSSENDZIP(1, string.Empty, out lstSendSMS, out errorMsg, lstSMS);
                else
                    errorMsg = "No Client Selected to Send SMS.!!!";

                Model.clsZipFile zipSMS = new Model.clsZipFile();
                // Only a message beginning with "SUC" counts as success; any other text is
                // returned as is in ZipName.
                if (errorMsg.Substring(0, 3) != "SUC")
                    zipSMS.ZipName = errorMsg;
                else
                    zipSMS.ZipName = string.Format("SMS Send Count:{0}-->Success Count:{1}-->Failure Count:{2})", lstSMS.Count, lstSMS.Where(p => p.CSTATUS == "Success").Count(), lstSMS.Where(p => p.CSTATUS != "Success").Count());

                return zipSMS;
            }
            else
                return Compressor.Execute(clientopeningdatelist, true, false, "");
        }

        /// <summary>
        /// Maps every row to a ClientOpeningDateSC and also stores the list in
        /// clientopeningdatelist. An empty table gives an empty list.
        /// </summary>
        public List<Model.ClientOpeningDateSC> GetClientList(DataTable vDatatable, bool lbUnmask)
        {
            try
            {
                // Every named column must exist in the table, because the DataRow indexer throws
                // for an unknown column name. Note that "Value" and "indicator" are read with
                // exactly that casing.
                clientopeningdatelist = (from DataRow row in vDatatable.Rows
                                         select new Model.ClientOpeningDateSC
                                         {
                                             CCLIENTCODE = bllBase.String(row["CCLIENTCODE"], true),
                                             CCLIENTNAME = bllBase.String(row["CCLIENTNAME"], true),
                                             CBRANCHCODE = bllBase.String(row["CBRANCHCODE"], true),
                                             CTERMINALCODE = bllBase.String(row["CTERMINALCODE"], true),
                                             CSTATUS = bllBase.String(row["CSTATUS"], true),
                                             CDPCODE = bllBase.String(row["CDPCODE"], true),
                                             CDPID = bllBase.String(row["CDPID"], true),
                                             CCLIENTEMAILID = lbUnmask ? bllBase.String(row["CCLIENTEMAILID"], true) : bllBase.MaskEmailId(bllBase.String(row["CCLIENTEMAILID"], true)),
                                             CPAN = lbUnmask ? bllBase.String(row["CPAN"], true) : bllBase.MaskPANNumber(bllBase.String(row["CPAN"], true), 2, 3),
                                             DOPENINGDATE = bllBase.DateTime(row["DOPENINGDATE"]),
                                             CDEALERCODE = bllBase.String(row["CDEALERCODE"], true),
                                             CFAMILYCODE = bllBase.String(row["CFAMILYCODE"], true),
                                             CINTRODUCERCODE = bllBase.String(row["CINTRODUCERCODE"], true),
                                             CRELATIONSHIPCODE = bllBase.String(row["CRELATIONSHIPCODE"], true),
                                             CSUBCODE = bllBase.String(row["CSUBCODE"], true),
                                             CSUBFAMILY = bllBase.String(row["CSUBFAMILY"], true),
                                             CTEAMLEADER = bllBase.String(row["CTEAMLEADER"], true),
                                             CBRANCHNAME = bllBase.String(row["CBRANCHNAME"], true),
                                             CROCODE = bllBase.String(row["CROCODE"], true),
                                             CRONAME = bllBase.String(row["CRONAME"], true),
                                             CZOCODE = bllBase.String(row["CZOCODE"], true),
                                             CZONAME = bllBase.String(row["CZONAME"], true),
                                             CMOBILE = lbUnmask ? bllBase.String(row["CMOBILE"], true) : bllBase.MaskMobileNumber(bllBase.String(row["CMOBILE"], true), 1, 2),
                                             CSENDSMS = bllBase.String(row["CSENDSMS"], true),
                                             CSMSMESSAGE = bllBase.String(row["CSMSMESSAGE"], true),
                                             NVALUE = bllBase.Double(row["Value"]),
                                             CINDICATOR = bllBase.String(row["indicator"], true),
                                             DDATEOFBIRTH= bllBase.DateTime(row["DDATEOFBIRTH"]),
                                             Cfamilyname= bllBase.String(row["Cfamilyname"], true),
                                             Csubfamilyname= bllBase.String(row["Csubfamilyname"],true),
                                             Cdealername= bllBase.String(row["Cdealername"], true),
                                             Cteamleadername= bllBase.String(row["Cteamleadername"], true),
                                             Cintroducername= bllBase.String(row["Cintroducername"], true),
                                             Crelationshipname= bllBase.String(row["Crelationshipname"], true),
                                             Cnationalheadcode= bllBase.String(row["Cnationalheadcode"], true),
                                             Cnationalheadname= bllBase.String(row["Cnationalheadname"], true),
                                             Cregionalheadcode= bllBase.String(row["Cregionalheadcode"], true),
                                             Cregionalheadname= bllBase.String(row["Cregionalheadname"], true),
                                             Cregionalmanagercode= bllBase.String(row["Cregionalmanagercode"], true),
                                             Cregionalmanagername= bllBase.String(row["Cregionalmanagername"], true),
                                             Careamanagercode= bllBase.String(row["Careamanagercode"], true),
                                             Careamanagername= bllBase.String(row["Careamanagername"], true),
                                             Cbranchmanagercode= bllBase.String(row["Cbranchmanagercode"], true),
                                             Cbranchmanagername= bllBase.String(row["Cbranchmanagername"], true),
                                             Cclusterheadcode= bllBase.String(row["Cclusterheadcode"], true),
                                             Cclusterheadname= bllBase.String(row["Cclusterheadname"], true),
                                             Cteammanagercode= bllBase.String(row["Cteammanagercode"], true),
                                             Cteammanagername= bllBase.String(row["Cteammanagername"], true)
                                         }).ToList();
                return clientopeningdatelist;
            }
            finally
            {

            }
        }


        /// <summary>
        /// Fetches probable span rows for the date range, maps them with GetProbableSpan and
        /// returns the compressed list.
        /// </summary>
        public Model.clsZipFile GetProbablespanDetails(DateTime tdStartDate, DateTime tdEndDate)
        {

            List<Model.ProbableSpanMarSC> getDatalist = new List<Model.ProbableSpanMarSC>();
            // The new DataTable is replaced at once by the DAL result; this local shadows the
            // instance field, which stays untouched.
            DataTable ldatatable= new DataTable();
            ldatatable = new DAL.dalClientOpeningDate(currentUserObj).GetProbablespanDetails(tdStartDate, tdEndDate);
            getDatalist = GetProbableSpan(ldatatable);
            return Compressor.Execute(getDatalist, true, false, "");
        }

        private List<ProbableSpanMarSC> GetProbableSpan(DataTable tDataTable)
        {
            List<Model.ProbableSpanMarSC> lDataList = new List<Model.ProbableSpanMarSC>();         
            // Strike price and both margins are read as Int64 and DDTOFTRAN as a string, so the
            // transaction date is passed on unparsed.
            lDataList = (from DataRow row in tDataTable.Rows select new Model.ProbableSpanMarSC {
                CEXCHCODE = bllBase.String(row["CEXCHCODE"], true),
                NSTRIKEPRICE = bllBase.Int64(row["NSTRIKEPRICE"]),
                COPTIONTYPE = bllBase.String(row["COPTIONTYPE"], true),
                DDTOFTRAN = bllBase.String(row["DDTOFTRAN"], true),
                NSPANMARGIN = bllBase.Int64(row["NSPANMARGIN"]),
                NMVMMARGIN = bllBase.Int64(row["NMVMMARGIN"]),
                CSYMBOL = bllBase.String(row["CSYMBOL"], true),

            }).ToList();
            return lDataList;
        }

        /// <summary>
        /// OptionName chooses how the fetched rows are read: "BTST", "PAYOUT" and "CHEQUERETURN"
        /// have their own branches, and any other value is treated as NAV rates. tnOnlyTdaybalance
        /// only reaches the DAL.
        /// </summary>
        public Model.clsZipFile GetNavDetails(DateTime tdStartDate, DateTime tdEndDate, int tnOnlyTdaybalance, string OptionName)
        {
            DataTable dataTable = null;
            // All three lists start empty so the packed result always has three entries, even when
            // the table is null or has no rows.
            List<Model.NAVRateUpdateSC> getDatalist = new List<Model.NAVRateUpdateSC>();
            List<Model.BTSTInfoSC> getBtstlist = new List<Model.BTSTInfoSC>();
            List<Model.PAYOUTREGISTER> getPayoutlist = new List<Model.PAYOUTREGISTER>();
            dataTable = new DAL.dalClientOpeningDate(currentUserObj).GetNavDetails(tdStartDate, tdEndDate, tnOnlyTdaybalance, OptionName);
            // A null or empty table skips every branch, including CHEQUERETURN, which then returns
            // the three empty lists instead of a zip of mobiles.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                if (OptionName == "BTST")
                {
                    getBtstlist = GetBtstInfoDetails(dataTable);
                }
                else if(OptionName == "PAYOUT")
                {
                    getPayoutlist = GetPayoutRegisterInfoDetails(dataTable);
                }
                else if (OptionName == "CHEQUERETURN")
                {
                    // The cheque return branch returns early. It zips only the CMOBILE column,
                    // read with a direct string cast, under a name from bllBase.getFileName, and
                    // skips the list container below.
                    return Compressor.createZip(bllBase.getFileName(), dataTable.AsEnumerable().Select(b => (string)b["CMOBILE"]).ToArray());
                }
                else
                {
                    getDatalist = GetNavRate(dataTable);
                }
            }

            List<Model.ListContainer> containerList = new List<Model.ListContainer>();
            List<Model.ListContainer> containerList1 = new List<Model.ListContainer>();
            // The serialized lists are packed in a fixed order: NAV rates, BTST, payout. A caller
            // reading the container depends on that position, and only the list for the chosen
            // option holds rows.
            containerList1 = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.NAVRateUpdateSC>>(getDatalist, ""),
                              Compressor.ExeByte<List<Model.BTSTInfoSC>>(getBtstlist, ""),
                              Compressor.ExeByte<List<Model.PAYOUTREGISTER>>(getPayoutlist, "")
                              });
            // The container list is compressed as one object, with the same flags as the other
            // reports.
            return Compressor.Execute(containerList1, true, false, "");
        }

        /// <summary>
        /// Fetches dormant or suspended clients for the filter object passed to the DAL and returns
        /// them in a one-entry container.
        /// </summary>
        public Model.clsZipFile getDormantSuspensionDetail(Model.DormantSuspensionDetail DormantSuspensionDetailParam)
        {
            DataTable dataTable = null;
            List<Model.DormantSuspensionDetail> getDatalist = new List<Model.DormantSuspensionDetail>();
            dataTable = new DAL.dalClientOpeningDate(currentUserObj).getDormantSuspensionDetail(DormantSuspensionDetailParam);
            // A null or empty table leaves getDatalist empty, so a container with an empty list is
            // still returned.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                getDatalist = getDormantSuspensionData(dataTable);
            }

            List<Model.ListContainer> containerList = new List<Model.ListContainer>();
            List<Model.ListContainer> containerList1 = new List<Model.ListContainer>();
            // The single serialized list is wrapped by AddCollection so this report has the same
            // container shape as GetNavDetails.
            containerList1 = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.DormantSuspensionDetail>>(getDatalist, "") });
            return Compressor.Execute(containerList1, true, false, "");
        }

        private List<DormantSuspensionDetail> getDormantSuspensionData(DataTable tDataTable)
        {
            
            List<Model.DormantSuspensionDetail> lDataList = null;
            try
            {
                // Reads columns by name through BLLConverter, with four dates (status, last trade,
                // last transaction, opening) read as DateTime.
                lDataList = (from DataRow row in tDataTable.Rows
                             select new Model.DormantSuspensionDetail
                             {
                                 CCLIENTCODE = BLLConverter.GetString(row, "CCLIENTCODE"),
                                 CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
                                 CMOBILENO = BLLConverter.GetString(row, "CMOBILENO"),
                                 CEMAILID = BLLConverter.GetString(row, "CEMAILID"),
                                 CCLIENTSTATUS = BLLConverter.GetString(row, "CCLIENTSTATUS"),
                                 CCLSTATUSREMARK = BLLConverter.GetString(row, "CCLSTATUSREMARK"),
                                 CACTIVEFLAG = BLLConverter.GetString(row, "CACTIVEFLAG"),
                                 DCLSTATUS = BLLConverter.GetDateTime(row, "DCLSTATUS"),
                                 DLASTTRADEDT = BLLConverter.GetDateTime(row, "DLASTTRADEDT"),
                                 DLASTTRANSDT = BLLConverter.GetDateTime(row,"DLASTTRANSDT"),
                                 DOPENING = BLLConverter.GetDateTime(row, "DOPENING"),
                             }).ToList();
            }
            finally
            { }
            return lDataList;
        }

        private List<BTSTInfoSC> GetBtstInfoDetails(DataTable tDataTable)
        {
            List<Model.BTSTInfoSC> lDataList = null;
            try
            {
                // BTST rows carry client hierarchy codes, buy and sell quantities read as Int32,
                // and value and profit/loss read as Double.
                lDataList = (from DataRow row in tDataTable.Rows
                             select new Model.BTSTInfoSC
                             {
                                 CCLIENTCODE = BLLConverter.GetString(row, "CCLIENTCODE"),
                                 CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
                                 CSCRIPCODE = BLLConverter.GetString(row, "CSCRIPCODE"),
                                 CSCRIPNAME = BLLConverter.GetString(row, "CSCRIPNAME"),
                                 CFAMILYCODE = BLLConverter.GetString(row, "CFAMILYCODE"),
                                 CSUBCODE = BLLConverter.GetString(row,"CSUBCODE"),
                                 CSUBFAMILY = BLLConverter.GetString(row,"CSUBFAMILY"),
                                 CDEALERCODE = BLLConverter.GetString(row, "CDEALERCODE"),
                                 CTEAMLEADER = BLLConverter.GetString(row, "CTEAMLEADER"),
                                 CINTRODUCERCODE = BLLConverter.GetString(row, "CINTRODUCERCODE"),
                                 CBRANCHCODE = BLLConverter.GetString(row, "CBRANCHCODE"),
                                 CTERMINALCODE = BLLConverter.GetString(row, "CTERMINALCODE"),
                                 NBUYQTY = BLLConverter.GetInt32(row,"NBUYQTY"),
                                 NSELLQTY = BLLConverter.GetInt32(row,"NSELLQTY"),
                                 NTDAYVALUE = BLLConverter.GetDouble(row, "NTDAYVALUE"),
                                 NTDAYSELLVALUE = BLLConverter.GetDouble(row,"NTDAYSELLVALUE"),
                                 NPROFITLOSS = BLLConverter.GetDouble(row, "NPROFITLOSS")
                             }).ToList();

            }
            finally
            { }

            return lDataList;
           
        }

        private List<PAYOUTREGISTER> GetPayoutRegisterInfoDetails(DataTable tDataTable)
        {
            List<Model.PAYOUTREGISTER> lDataList = null;
            try
            {
                // Settlement and product code are read as Int32, while every quantity column,
                // including NCUSPARECORD, is read as Double.
                lDataList = (from DataRow row in tDataTable.Rows
                             select new Model.PAYOUTREGISTER
                             {
                                 CCLIENTCODE = BLLConverter.GetString(row, "CCLIENTCODE"),
                                 CTERMINALCODE = BLLConverter.GetString(row, "CTERMINALCODE"),
                                 CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
                                 CBRANCHCODE = BLLConverter.GetString(row, "CBRANCHCODE"),
                                 CSCRIPCODE = BLLConverter.GetString(row, "CSCRIPCODE"),
                                 CSCRIPNAME = BLLConverter.GetString(row, "CSCRIPNAME"),
                                 CISINCODE = BLLConverter.GetString(row, "CISINCODE"),
                                 CEXCHCODE = BLLConverter.GetString(row, "CEXCHCODE"),
                                 CBOOKTYPE = BLLConverter.GetString(row, "CBOOKTYPE"),
                                 NSETTLEMENT = BLLConverter.GetInt32(row, "NSETTLEMENT"),
                                 NPRODUCTCODE = BLLConverter.GetInt32(row, "NPRODUCTCODE"),
                                 NDELIVERQTY = BLLConverter.GetDouble(row, "NDELIVERQTY"),
                                 NCUSAQTY = BLLConverter.GetDouble(row, "NCUSAQTY"),
                                 NINTERNALQTY = BLLConverter.GetDouble(row, "NINTERNALQTY"),
                                 NPOAQTY = BLLConverter.GetDouble(row, "NPOAQTY"),
                                 NNONPOAQTY = BLLConverter.GetDouble(row, "NNONPOAQTY"),
                                 NFINALSHORTQTY = BLLConverter.GetDouble(row, "NFINALSHORTQTY"),
                                 CPAYOUTSTATUS = BLLConverter.GetString(row, "CPAYOUTSTATUS"),
                                 NCUSPARECORD = BLLConverter.GetDouble(row, "NCUSPARECORD")


                             }).ToList();

            }
            finally
            { }
            return lDataList;
        }

        private List<NAVRateUpdateSC> GetNavRate(DataTable tDataTable)
        {
            
            List<Model.NAVRateUpdateSC> lDataList = null;
            try
            {
                // Apart from DNAVDATE, each column is read only if the table has it; a missing
                // text column becomes "" and a missing NNAVVALUE becomes 0. A null from
                // bllBase.String is also turned into "".
                lDataList = (from DataRow row in tDataTable.Rows
                             select new Model.NAVRateUpdateSC
                             {
                                 CFIRMNUMBER = tDataTable.Columns.Contains("CFIRMNUMBER") == true ? (bllBase.String(row["CFIRMNUMBER"], true) ?? "") : "",
                                 CEXCHCODE = tDataTable.Columns.Contains("CEXCHCODE") == true ? (bllBase.String(row["CEXCHCODE"], true) ?? "") : "",
                                 DNAVDATE = bllBase.DateTime(row["DNAVDATE"]),
                                 CSTKCODE = tDataTable.Columns.Contains("CSTKCODE") == true ? (bllBase.String(row["CSTKCODE"], true) ?? "") : "",
                                 CSYMBOL = tDataTable.Columns.Contains("CSYMBOL") == true ? (bllBase.String(row["CSYMBOL"], true) ?? "") : "",
                                 CSERIES = tDataTable.Columns.Contains("CSERIES") == true ? (bllBase.String(row["CSERIES"], true) ?? "") : "",
                                 CISINCODE = tDataTable.Columns.Contains("CISINCODE") == true ? (bllBase.String(row["CISINCODE"], true) ?? "") : "",
                                 NNAVVALUE = tDataTable.Columns.Contains("NNAVVALUE") == true ? (bllBase.Double(row["NNAVVALUE"])) : 0,
                             }).ToList();

            }
            finally
            {

            }

            return lDataList;
        }

        /// <summary>
        /// Passes the NAV list straight to the DAL and returns its string result unchanged.
        /// </summary>
        public string InsertNavDetails(List<NAVRateUpdateSC> lstNav)
        {
            return new DAL.dalClientOpeningDate(currentUserObj).InsertNavDetails(lstNav);
        }

        /// <summary>
        /// Has two modes. With a file name, it reads an uploaded serialized list of RM enquiries,
        /// updates each one in the database and can text the relationship mobiles. Without one, it
        /// queries enquiries by tcStatus. In both cases the compressed list is returned.
        /// </summary>
        public Model.clsZipFile GetRMClientDetails(string tcStatus,string fileName)
        {
            List<Model.RMClientResponse> getDatalist = new List<Model.RMClientResponse>();
            List<Model.RMClientResponse> getNewDatalist = new List<Model.RMClientResponse>();
            List<Model.SMSSEND> lstSMS = new List<Model.SMSSEND>();
            string lcstatus = string.Empty;
            if (!string.IsNullOrWhiteSpace(tcStatus))
            {
                // tcStatus is expected as comma-separated text with the action in the second
                // field; for example "X,SENDSMS" gives lcstatus "SENDSMS".
                string[] statusSplit = tcStatus.Split(',');
                lcstatus = statusSplit[1];
            }
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                string lcFinalPath = bllBase.getDownloadPath();
                // The file name is resolved under the download folder by ResolveDownloadFile,
                // which throws before any read if the path lands outside it. The bytes are then
                // decompressed with an empty key.
                byte[] uploadFileReadArr = Compressor.ConvertFileToByteArr(ResolveDownloadFile(lcFinalPath, fileName));
                byte[] getBytes = Compressor.getUncompressByteArray(uploadFileReadArr, "");
                // The "as" cast leaves getNewDatalist null if the payload is not a List of
                // RMClientResponse.
                getNewDatalist = Serialization.Server.Deserialize(getBytes) as List<Model.RMClientResponse>;
                if (lcstatus == "SENDSMS")
                {
                    // Only entries with a non-empty relationship mobile get a message, and the
                    // enquiry's token number is placed in the text. The list is ordered by client
                    // name before sending.
                    lstSMS = getNewDatalist.Where(p => p.CRELATIONMOBILENO != "" ).Select(p => new SMSSEND
                    {
                        CCLIENTCODE = p.CCLIENTCODE,
                        CCLIENTNAME = p.CCLIENTNAME,
                        CMOBILE = p.CRELATIONMOBILENO,
                        CMESSAGE = "Dear sir, new enquiry is raised. Enquiry No "+Convert.ToString(p.NTOKENNUMBER) +", Please check CLP Mobile App for more details.",
                        CSTATUS = "",
                        NSelect = true
                    }).OrderBy(p => p.CCLIENTNAME).ToList();
                }
                RMClientResponse result = null;
                // Each uploaded record is written through its own DAL call and then added to the
                // list that is returned. The list therefore echoes the uploaded entries, not rows
                // read back from the database.
                foreach (var clientResponse in getNewDatalist)
                {
                    result = new DAL.dalClientOpeningDate(currentUserObj).UpdateRecord(clientResponse);
                    getDatalist.Add(clientResponse);
                }
                List<Model.SMSSEND> lstSendSMS = new List<Model.SMSSEND>();
                string errorMsg = string.Empty;
                // bllSMS is called on every upload, with 957 as its first argument. When lcstatus
                // is not "SENDSMS", lstSMS is still the empty list created at the top.
                string smsResult = new bllSMS(currentUserObj).bllSMSSENDZIP(957,"", out lstSendSMS, out errorMsg, lstSMS);

            }
            else
            { 
                // In query mode the whole tcStatus string, commas included, goes to the DAL, and
                // the table is kept in the instance field.
                ldatatable = new DAL.dalClientOpeningDate(currentUserObj).GetRMClientDetails(tcStatus);
                getDatalist = GetRMClientDetails(ldatatable);
            }
           
            return Compressor.Execute(getDatalist, true, false, "");
        }
        /// <summary>
        /// Returns the full path of fileName inside basePath, or throws ArgumentException when the
        /// resolved path is not under the base folder.
        /// </summary>
        private static string ResolveDownloadFile(string basePath, string fileName)
        {
            string lcBase = basePath ?? string.Empty;
            // An empty base resolves to the current directory.
            string lcBaseFull = Path.GetFullPath(lcBase.Length == 0 ? "." : lcBase);
            // A trailing separator is added so a sibling folder whose name only begins with the
            // base name, such as "C:\dl2\x" against "C:\dl", does not pass the prefix test.
            if (!lcBaseFull.EndsWith(Path.DirectorySeparatorChar.ToString()) && !lcBaseFull.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                lcBaseFull += Path.DirectorySeparatorChar;
            // The path is built by plain concatenation, so fileName is joined to the base exactly
            // as given. Relative segments are then collapsed by GetFullPath before the check.
            string lcFileFull = Path.GetFullPath(lcBase + fileName);
            // The comparison ignores case. For example, base "C:\dl\" with fileName "..\x.bin"
            // resolves to "C:\x.bin", which does not start with "C:\dl\", so the method throws.
            if (!lcFileFull.StartsWith(lcBaseFull, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", "fileName");
            return lcFileFull;
        }

        private List<RMClientResponse> GetRMClientDetails(DataTable tDataTable)
        {
            List<Model.RMClientResponse> lDataList = new List<Model.RMClientResponse>();

            try
            {
                lDataList = (from DataRow row in tDataTable.Rows
                             select new Model.RMClientResponse
                             {
                                 // Both image columns are read through bllBase.Byte, and pending
                                 // days and token numbers through bllBase.Int32.
                                 CCLIENTCODE = bllBase.String(row["CCLIENTCODE"], true),
                                 CCLIENTNAME = bllBase.String(row["CCLIENTNAME"], true),
                                 CBRANCHCODE = bllBase.String(row["CBRANCHCODE"], true),
                                 CSTATUS = bllBase.String(row["CSTATUS"], true),
                                 CRELATIONSHIPCODE = bllBase.String(row["CRELATIONSHIPCODE"], true),
                                 CRELATIONSHIPNAME = bllBase.String(row["CRELATIONSHIPNAME"], true),
                                 CBRANCHNAME = bllBase.String(row["CBRANCHNAME"], true),
                                 CRELATIONMOBILENO = bllBase.String(row["CRELATIONMOBILENO"], true),
                                 NTOKENNUMBER = bllBase.Int32(row["NTOKENNUMBER"]),
                                 NPARENTTOKENNUMBER = bllBase.Int32(row["NPARENTTOKENNUMBER"]),
                                 CSENDERMESSAGE = bllBase.String(row["CSENDERMESSAGE"], true),
                                 PSENDERIMAGE = bllBase.Byte(row["PSENDERIMAGE"]),
                                 DDATEOFRECEIPT= bllBase.DateTime(row["DDATEOFRECEIPT"]),
                                 CRETURNMESSAGE= bllBase.String(row["CRETURNMESSAGE"],true),
                                 DRETURNDATE = bllBase.DateTime(row["DRETURNDATE"]),
                                 PRETURNIMAGE= bllBase.Byte(row["PRETURNIMAGE"]),
                                 NPENDINGDAYS= bllBase.Int32(row["NPENDINGDAYS"]),
                                 VFEdit = (bllBase.String(row["CSTATUS"], true).ToUpper()=="PENDING") ? true : false
                             }).ToList();

            }
            finally
            { }
            return lDataList;
        }
    }
}
