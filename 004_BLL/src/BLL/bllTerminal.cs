/*
 * Serves terminal master data to callers by reading through DAL.Masters.dalTerminal, mapping the
 * returned rows into model lists and packing them with Compressor.Execute into a clsZipFile. Every
 * method builds a fresh DAL object from CurrUserObj, which the constructor sets and which is the
 * only state the methods share, so calls can come in any order. The write methods pass the DAL's
 * status text to DAL.ErrorHelper.HasError and turn a reported error into an exception. Some reads
 * also ask dalLDClassLibrary.RolesCheck for the caller's button rights and hand them back through
 * an out parameter, and some record an option-history entry. Report requests write a file, either
 * XML or a listing, and return it zipped.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Data;
namespace BLL
{
    public partial class bllTerminal : BllDisposable  
    {
        #region variable declaration
        /// <summary>
        /// User context handed to every DAL, role-check and report object built here; FirmNumber,
        /// FinancialYear and CompanyName are also read from it directly.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        #endregion

        #region constructor
        /// <summary>
        /// Only stores the user; no null check is made here, so a null user shows up only when a
        /// later method uses it.
        /// </summary>
        public bllTerminal(Model.modUser _modUser)
        {
            CurrUserObj = _modUser;
        }
        #endregion

        #region InsertTerminal
        /// <summary>
        /// Success is the exact text "Executed Successfully", which is returned unchanged; any
        /// other text goes to HasError, and if that reports an error its message is thrown,
        /// otherwise the DAL text itself is returned.
        /// </summary>
        public string InsertTerminal(Model.TerminalEntity o)
        {
            string errLog1 = new DAL.Masters.dalTerminal(CurrUserObj).InsertTerminal(o);
            string errLog2 = string.Empty;
            if (errLog1 != "Executed Successfully" && DAL.ErrorHelper.HasError(errLog1, out errLog2))
                throw new Exception(errLog2);
            return errLog1;
        }
        #endregion

        #region UpdateTerminal
        /// <summary>
        /// Unlike insert, an empty DAL result means success and the return value is errLog2, not
        /// the DAL text, so a successful update returns an empty string; a non-empty result is
        /// thrown when HasError flags it, else HasError's output text is returned.
        /// </summary>
        public string UpdateTerminal(Model.TerminalEntity o)
        {
            string errLog1 = new DAL.Masters.dalTerminal(CurrUserObj).UpdateTerminal(o);
            string errLog2 = string.Empty;
            if (errLog1 != "" && DAL.ErrorHelper.HasError(errLog1, out errLog2))
                throw new Exception(errLog2);
            return errLog2;
        }
        #endregion

        #region DeleteTerminal
        /// <summary>
        /// Same status handling as UpdateTerminal: empty DAL text returns an empty string, and
        /// flagged text is thrown as an Exception carrying HasError's message.
        /// </summary>
        public string DeleteTerminal(Model.TerminalEntity o)
        {
            string errLog1 = new DAL.Masters.dalTerminal(CurrUserObj).DeleteTerminal(o);
            string errLog2 = string.Empty;
            if (errLog1 != "" && DAL.ErrorHelper.HasError(errLog1, out errLog2))
                throw new Exception(errLog2);
            return errLog2;
        }
        #endregion

        #region getTerminalDetails
        /// <summary>
        /// Builds a single entity from the first cell of tables 0, 1 and 2 (ClientName,
        /// ProClientName, DeliveryClientName). Once any table exists all three are indexed, so the
        /// DataSet must then hold at least three tables; an empty table leaves its name unset. A
        /// DataSet with no tables yields an empty list.
        /// </summary>
        private List<Model.TerminalEntity> FillgetClientNameS(DataSet ds)
        {
            List<Model.TerminalEntity> lst = new List<Model.TerminalEntity>();
            if (ds.Tables.Count > 0)
            {
                Model.TerminalEntity v = new Model.TerminalEntity();
                if (ds.Tables[0].Rows.Count > 0)
                    v.ClientName = Convert.ToString(ds.Tables[0].Rows[0][0]);
                if (ds.Tables[1].Rows.Count > 0)
                    v.ProClientName = Convert.ToString(ds.Tables[1].Rows[0][0]);
                if (ds.Tables[2].Rows.Count > 0)
                    v.DeliveryClientName = Convert.ToString(ds.Tables[2].Rows[0][0]);
                lst.Add(v);
            }
            return lst;
        }
        /// <summary>
        /// onload
        /// Show all the Terminal Details
        /// </summary>
        public Model.clsZipFile getTerminalDetails()
        {
            // Maps through GettrmDataFromTable, which uses the column mapper, rather than the
            // positional GettrmData used by the other terminal reads.
            DataTable dt = new DAL.Masters.dalTerminal(CurrUserObj).getTerminalDetails();
            return Compressor.Execute(GettrmDataFromTable(dt), true);
        }

        /// <summary>
        /// Same DAL query as getTerminalDetails(), but the raw table is returned for printing, with
        /// no mapping or compression.
        /// </summary>
        public DataTable getTerminalDetailsForPrinting()
        {
            DataTable dt = new DAL.Masters.dalTerminal(CurrUserObj).getTerminalDetails();
            return dt;
        }

        /// <summary>
        /// The DAL returns a DataSet for the exchange filter and only its first table is passed
        /// back, so that table must exist.
        /// </summary>
        public DataTable getTerminalDetailsForPrinting(string Exchange)
        {
          DataSet ds =   new DAL.Masters.dalTerminal(CurrUserObj).getTerminalDetails(Exchange);
            return ds.Tables[0];
        }

        /// <summary>
        /// In-place form of the list builder above: writes the three names into the caller's entity
        /// and leaves fields unchanged where a table is empty; it needs the same three tables.
        /// </summary>
        private void FillgetClientNameS(DataSet ds, Model.TerminalEntity o)
        {
            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                    o.ClientName = Convert.ToString(ds.Tables[0].Rows[0][0]);
                if (ds.Tables[1].Rows.Count > 0)
                    o.ProClientName = Convert.ToString(ds.Tables[1].Rows[0][0]);
                if (ds.Tables[2].Rows.Count > 0)
                    o.DeliveryClientName = Convert.ToString(ds.Tables[2].Rows[0][0]);
            }
        }
        /// <summary>
        /// Fetches the three name tables for the given entity and returns them as a one-element
        /// list, or an empty list when the DataSet has no tables.
        /// </summary>
        public Model.clsZipFile getClientNames(Model.TerminalEntity o)
        {
            Model.TerminalEntity list = new Model.TerminalEntity();
            DataSet dt = new DAL.Masters.dalTerminal(CurrUserObj).getClientNames(o);
            return Compressor.Execute(FillgetClientNameS(dt), true);
        }
        /// <summary>
        /// RoleButton is computed only when no record number is given (the first load) and stays
        /// null on later paging calls. The third RolesCheck argument is an expression string with a
        /// {0} placeholder, passed as is.
        /// </summary>
        public Model.clsZipFile getTerminalDetails(int? vRecordnumber, bool AllRecords, out int vCount, out string[] RoleButton)
        {
            RoleButton = null;
            if (vRecordnumber == null)
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck(ObjGlobal.OptSuperadmin, "Option Name", "(TERMINAL_CODE.PRG,TERM_INFORM.PRG,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt,noy.txt) OR (SELECT USERROLES FROM HAUDITUSER WHERE USERID={0}) ILIKE '%Admin%'");
            // The DAL fills vCount through its out parameter; that value is replaced just below
            // when the DataSet carries a second table.
            DataSet ds = new DAL.Masters.dalTerminal(CurrUserObj).getTerminalDetails(vRecordnumber, AllRecords, out vCount);
            if (ds.Tables.Count > 1)
            {
                // The count comes from the first cell of table 1, which must then have at least
                // one row.
                vCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }
            // Maps by column position, so table 0 must follow GettrmData's column layout.
            List<Model.TerminalEntity> TermList = GettrmData(ds.Tables[0]);
            
            // Client names are looked up only for the first terminal and only when one exists,
            // which costs one extra DAL round trip; the rest of the list keeps empty name fields.
            if (TermList.Count > 0)
            {
                DataSet ds1 = new DAL.Masters.dalTerminal(CurrUserObj).getClientNames(TermList[0]);
                FillgetClientNameS(ds1, TermList[0]);
            }
            return Compressor.Execute(TermList, true);
        }

        /// <summary>
        /// Maps each row by ordinal, so the query's column order must match these positions
        /// exactly. Convert.ToString turns DBNull into an empty string, but Convert.ToBoolean
        /// throws on DBNull, so the flag columns from 82 on must hold values. The finally block is
        /// empty, so any conversion error reaches the caller.
        /// </summary>
        private List<Model.TerminalEntity> GettrmData(DataTable dt)
        {
            List<Model.TerminalEntity> TermList = null;
            try
            {
               
                // Ordinals 0 to 81 are text fields; from 82 on most are flags read as booleans,
                // with LnRecordNumber (95) and Cts1 (112) read as text.
                TermList = dt.Rows.Cast<DataRow>().Select(row => new Model.TerminalEntity
                {
                    Ctrmnalcode = Convert.ToString(row[0]),
                    CcoperatorName = Convert.ToString(row[1]),
                    Cchannelno = Convert.ToString(row[2]),
                    Ctrmnaldealer = Convert.ToString(row[3]),
                    Ctrmnallocation = Convert.ToString(row[4]),
                    Ctrmnaladdress = Convert.ToString(row[5]),
                    Cterminalsalesman = Convert.ToString(row[6]),
                    Ctrmnalsbu = Convert.ToString(row[7]),
                    CchannelnoSBU = Convert.ToString(row[8]),
                    Cjurisdiction = Convert.ToString(row[9]),
                    Ctrmnalkeyfield = Convert.ToString(row[10]),
                    CkeyfieldContactName = Convert.ToString(row[11]),
                    CcontactDetails = Convert.ToString(row[12]),
                    CtrmnalcommsNumber = Convert.ToString(row[13]),
                    CcommsSerialnumber = Convert.ToString(row[14]),
                    Cterminalowner = Convert.ToString(row[15]),
                    CtypeofTerminal = Convert.ToString(row[16]),
                    CmanufacturerName = Convert.ToString(row[17]),
                    CserialNumber = Convert.ToString(row[18]),
                    Ccontact = Convert.ToString(row[19]),
                    Ccommsprefix = Convert.ToString(row[20]),
                    CcommsprivatePhone = Convert.ToString(row[21]),
                    Cbroker = Convert.ToString(row[22]),
                    Ctrmnalfax = Convert.ToString(row[23]),
                    CmonitorSize = Convert.ToString(row[24]),
                    Ctrmnalsize = Convert.ToString(row[25]),
                    CipaddressCode = Convert.ToString(row[26]),
                    CipcommAddrs = Convert.ToString(row[27]),
                    CserverportCode = Convert.ToString(row[28]),
                    CserverPort = Convert.ToString(row[29]),
                    CportWindow = Convert.ToString(row[30]),
                    CbrokerToId = Convert.ToString(row[31]),
                    CnseConnect = Convert.ToString(row[32]),
                    Ctrmnal = Convert.ToString(row[33]),
                    CbseConnect = Convert.ToString(row[34]),
                    HBSE = Convert.ToString(row[35]),
                    Clineconnect = Convert.ToString(row[36]),
                    CconnectionStatus = Convert.ToString(row[37]),
                    CconnectionStatus1 = Convert.ToString(row[38]),
                    CconnectionStatus2 = Convert.ToString(row[39]),
                    Coperatortype = Convert.ToString(row[40]),
                    CclientTrm = Convert.ToString(row[41]),
                    Ctrmfreeze = Convert.ToString(row[42]),
                    Ctrmpasswd = Convert.ToString(row[43]),
                    Ctrmcluster = Convert.ToString(row[44]),
                    CfirmNumber = Convert.ToString(row[45]),
                    Ccncl_status = Convert.ToString(row[46]),
                    CconnectionErrorCode = Convert.ToString(row[47]),
                    CrejectCount = Convert.ToString(row[48]),
                    CrevUser = Convert.ToString(row[49]),
                    CrevPwd = Convert.ToString(row[50]),
                    Caketaccess = Convert.ToString(row[51]),
                    Cremarks = Convert.ToString(row[52]),
                    Coperator = Convert.ToString(row[53]),
                    Cterminalgroup = Convert.ToString(row[54]),
                    Ctradinflg = Convert.ToString(row[55]),
                    CservicePassword = Convert.ToString(row[56]),
                    CbseServCond = Convert.ToString(row[57]),
                    Cocboundry = Convert.ToString(row[58]),
                    Ctipadd = Convert.ToString(row[59]),
                    Ctport = Convert.ToString(row[60]),
                    Ccloseoutflag = Convert.ToString(row[61]),
                    Cts = Convert.ToString(row[62]),
                    Tretime = Convert.ToString(row[63]),
                    Hcalltime = Convert.ToString(row[64]),
                    CipaddressCode2 = Convert.ToString(row[65]),
                    CcommAddrs2 = Convert.ToString(row[66]),
                    CserverportCode1 = Convert.ToString(row[67]),
                    CserverPort1 = Convert.ToString(row[68]),
                    CportWindow2 = Convert.ToString(row[69]),
                    CtrmnallogicalIp = Convert.ToString(row[70]),
                    CgwcallType = Convert.ToString(row[71]),
                    CterminalIp = Convert.ToString(row[72]),
                    CsubBroker = Convert.ToString(row[73]),
                    Ctrmlogonpin = Convert.ToString(row[74]),
                    Cprogram = Convert.ToString(row[75]),
                    Hepiototal1 = Convert.ToString(row[76]),
                    Hepioday = Convert.ToString(row[77]),
                    HepioAlloc = Convert.ToString(row[78]),
                    Cepiototal = Convert.ToString(row[79]),
                    Cterm_imei_no = Convert.ToString(row[80]),
                    Cparticipant = Convert.ToString(row[81]),
                    Lholidaytrade = Convert.ToBoolean(row[82]),
                    Ltrmnalstatus = Convert.ToBoolean(row[83]),
                    Brightcorner = Convert.ToBoolean(row[84]),
                    LperfIndi = Convert.ToBoolean(row[85]),
                    LFreezeStatus = Convert.ToBoolean(row[86]),
                    Lexchgtwotwo = Convert.ToBoolean(row[87]),
                    LASBA = Convert.ToBoolean(row[88]),
                    Lflag = Convert.ToBoolean(row[90]),
                    Lholtrade = Convert.ToBoolean(row[91]),
                    Lupstatus = Convert.ToBoolean(row[92]),
                    Lloggedstatus = Convert.ToBoolean(row[93]),
                    Lexchgflag = Convert.ToBoolean(row[94]),
                    LnRecordNumber = Convert.ToString(row[95]),
                    Lnoorder = Convert.ToBoolean(row[96]),
                    Llock = Convert.ToBoolean(row[97]),
                    LupdPortflag = Convert.ToBoolean(row[98]),
                    Ignoreerror = Convert.ToBoolean(row[99]),
                    Lretail = Convert.ToBoolean(row[100]),
                    Llive = Convert.ToBoolean(row[101]),
                    Lspdtr = Convert.ToBoolean(row[102]),
                    LbseActTrm = Convert.ToBoolean(row[103]),
                    LassignQp = Convert.ToBoolean(row[104]),
                    HIGNBRKNAM = Convert.ToBoolean(row[105]),
                    Lnseactive = Convert.ToBoolean(row[106]),
                    LbseActiveTrm = Convert.ToBoolean(row[107]),
                    Debugflag = Convert.ToBoolean(row[108]),
                    LaddOnTrm = Convert.ToBoolean(row[109]),
                    ValidBranch = Convert.ToBoolean(row[110]),
                    lcNseConnect = Convert.ToBoolean(row[111]),
                    Cts1 = Convert.ToString(row[112]),
                }).ToList();
            }
            finally
            {

            }
            // An empty table gives an empty list, not null.
            return TermList;
        }

        /// <summary>
        /// The mapper gets the table through SourceTable before the rows are enumerated; the Select
        /// reads rows from mapper.SourceTable, so that assignment must come first.
        /// </summary>
        private List<Model.TerminalEntity> GettrmDataFromTable(DataTable dt)
        {
            TerminalEntityMapper mapper = new TerminalEntityMapper();
            mapper.SourceTable = dt;
            List<Model.TerminalEntity> TermList = null;
            try
            {
                // Each row goes through MapTerminal on the mapper instance that holds the table.
                TermList = mapper.SourceTable.Rows.Cast<DataRow>().Select(mapper.MapTerminal).ToList();
            }
            finally
            {
            }
            return TermList;
        }

        /// <summary>
        /// The criteria string goes to the DAL, and table 0 is mapped by position, so whatever the
        /// criteria selects must return GettrmData's column layout.
        /// </summary>
        public Model.clsZipFile getTerminalAccCriteria(string strCriteria)
        {
            DataSet ds = new DAL.Masters.dalTerminal(CurrUserObj).getTerminalAccCriteria(strCriteria);
            return Compressor.Execute(GettrmData(ds.Tables[0]), true);
        }

        /// <summary>
        /// Maps by column name, so a missing column such as CEXCHNAME throws instead of yielding
        /// empty text; an empty table gives an empty list.
        /// </summary>
        public static List<Model.ExchangeMaster> FillgetExchangemasterSC(DataTable vDataTable)
        {
            
            List<Model.ExchangeMaster> lstPanMaster = null;
            try
            {
                lstPanMaster = vDataTable.Rows.Cast<DataRow>().Select(row => new Model.ExchangeMaster
                {
                    Cexchange = Convert.ToString(row["CEXCHANGE"]),
                    Cprod = Convert.ToString(row["CPROD"]),
                    Cinstname = Convert.ToString(row["CINSTNAME"]),
                    Clegend = Convert.ToString(row["CLEGEND"]),
                    Cexchname = Convert.ToString(row["CEXCHNAME"])
                }).ToList();
            }
            finally
            {
            }
            return lstPanMaster;

        }
        /// <summary>
        /// Passes record number 0 and the value 2 as the all-records switch to the DAL; only table
        /// 0 of the result is mapped.
        /// </summary>
        public Model.clsZipFile getExchangeDetails()
        {
            int pan_record_number = 0;
            int vnAllrecords = 2;
            Model.ListContainer lList = new Model.ListContainer();
            DataSet ds = new DAL.Masters.dalTerminal(CurrUserObj).GetExchangeBookTypeDetails(pan_record_number, vnAllrecords);
            List<Model.ExchangeMaster> _PanMaster = FillgetExchangemasterSC(ds.Tables[0]);

            return Compressor.Execute(_PanMaster, true);
        }

      

        /// <summary>
        /// Reads CPRODUCT and CPRODDESC by name; any other columns in the table are ignored.
        /// </summary>
        public static List<Model.ProductMaster> FillProductMaster(DataTable dt)
        {
            List<Model.ProductMaster> lstPanMaster = null;
            try
            {

                lstPanMaster = dt.Rows.Cast<DataRow>().Select(row => new Model.ProductMaster
                {
                    Cproduct = Convert.ToString(row["CPRODUCT"]),
                    Cproddesc = Convert.ToString(row["CPRODDESC"])
                }).ToList();
            }
            finally
            {
            }
            return lstPanMaster;
        }



        /// <summary>
        /// Product list straight from the DAL table, mapped and compressed.
        /// </summary>
        public Model.clsZipFile getProductMaster()
        {
            int pan_record_number = 0;
            int vnAllrecords = 2;
            
            DataTable dt = new DAL.Masters.dalTerminal(CurrUserObj).getProductMaster();
            List<Model.ProductMaster> _PanMaster = FillProductMaster(dt);
            return Compressor.Execute(_PanMaster, true);
            
        }


        /// <summary>
        /// Fills only client name, contact and contact details on each TerminalEntity; every other
        /// field keeps its default.
        /// </summary>
        public static List<Model.TerminalEntity> FillClientDetalis(DataTable dt)
        {
            List<Model.TerminalEntity> lstPanMaster = null;
            try
            {


                lstPanMaster = dt.Rows.Cast<DataRow>().Select(row => new Model.TerminalEntity
                {
                    CclientName = Convert.ToString(row["CLIENT_NAME"]),
                    Ccontact = Convert.ToString(row["CCONTACT"]),
                    CcontactDetails = Convert.ToString(row["CCONTDETS"])
                }).ToList();
            }
            finally
            {
            }
            return lstPanMaster;
        }
        /// <summary>
        /// Looks up clients by code and firm, and for the budget option adds the budget limit to
        /// the first match before compressing.
        /// </summary>
        public Model.clsZipFile getMatchingClientNames(string ClientCode, string FirmNumber, string lcOptionName)
        {
            DataSet ds = new DAL.Masters.dalTerminal(CurrUserObj).getClientDetails(ClientCode, FirmNumber);
            List<Model.TerminalEntity> v = FillClientDetalis(ds.Tables[0]);
            // The budget path needs the exact option text, at least one match and a non-blank
            // code. The blank check also makes sure ClientCode is not null before Replace is
            // called below.
            bool isBudget = lcOptionName == "Budgeted Trading Limit" && v.Count > 0 && !string.IsNullOrWhiteSpace(ClientCode);
            if (isBudget)
            {
                // The schema name is "LDAD_" plus the user's firm number, and single quotes in the
                // code are doubled inside the literal, e.g. O'K becomes O''K.
                DataTable dt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable("SELECT BUDGET_TRD_LIMIT,CM_CD_USER_ID from LDAD_" + CurrUserObj.FirmNumber + ".cim_cmt where CM_NSE_CM_ID = '" + ClientCode.Replace("'", "''") + "'", true);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // The budget limit goes into coperator and the user id into CFIRMNUMBER, on
                    // the first match only; when the budget query returns no rows the list is left
                    // as fetched.
                    v[0].coperator = Convert.ToString(dt.Rows[0][0]);
                    v[0].CFIRMNUMBER = Convert.ToString(dt.Rows[0][1]);
                }
            }
            return Compressor.Execute(v, true);
        }
        /// <summary>
        /// Chooses between two row shapes by name: the search shape reads 14 columns, including
        /// firm number and the access fields, while the deletion shape reads only 8, so the
        /// deletion query need not return the others.
        /// </summary>
        public static List<Model.ClientDetailsForSearch> FillSearchWindow(DataTable dt, bool IsForDeletion)
        {
            List<Model.ClientDetailsForSearch> lstClientDetails = null;
            try
            {
                if (!IsForDeletion)
                {
                    lstClientDetails = dt.Rows.Cast<DataRow>().Select(row => new Model.ClientDetailsForSearch
                    {
                        FIRM_NUMBER = Convert.ToString(row["FIRM_NUMBER"]),
                        CL_TRD_ACCOUNT = Convert.ToString(row["CL_TRD_ACCOUNT"]),
                        CLIENT_NAME = Convert.ToString(row["CLIENT_NAME"]),
                        PAN_NO = Convert.ToString(row["PAN_NO"]),
                        TRD_ACCOUNT_TYPE = Convert.ToString(row["TRD_ACCOUNT_TYPE"]),
                        CO_LOCATION = Convert.ToString(row["CO_LOCATION"]),
                        DEALER = Convert.ToString(row["DEALER"]),
                        UPLOADING_USER = Convert.ToString(row["UPLOADING_USER"]),
                        CRE_DATE = Convert.ToString(row["CRE_DATE"]),
                        LD_GRP_ACCESS = Convert.ToString(row["LD_GRP_ACCESS"]),
                        LD_ENQ_ACCESS = Convert.ToString(row["LD_ENQ_ACCESS"]),
                        LD_ORD_ACCESS = Convert.ToString(row["LD_ORD_ACCESS"]),
                        LDOROW = Convert.ToString(row["LDOROW"]),
                        LDEROW = Convert.ToString(row["LDEROW"])
                    }).ToList();
                }
                else
                {
                    lstClientDetails = dt.Rows.Cast<DataRow>().Select(row => new Model.ClientDetailsForSearch
                    {
                        CL_TRD_ACCOUNT = Convert.ToString(row["CL_TRD_ACCOUNT"]),
                        CLIENT_NAME = Convert.ToString(row["CLIENT_NAME"]),
                        PAN_NO = Convert.ToString(row["PAN_NO"]),
                        TRD_ACCOUNT_TYPE = Convert.ToString(row["TRD_ACCOUNT_TYPE"]),
                        CO_LOCATION = Convert.ToString(row["CO_LOCATION"]),
                        DEALER = Convert.ToString(row["DEALER"]),
                        UPLOADING_USER = Convert.ToString(row["UPLOADING_USER"]),
                        CRE_DATE = Convert.ToString(row["CRE_DATE"]),
                    }).ToList();
                }
            }
            finally
            {
            }
            return lstClientDetails;
        }
        /// <summary>
        /// Fetches search rows, then records an option-history entry under the Client Info menu
        /// path with shortcut 1218 before returning the compressed list.
        /// </summary>
        public Model.clsZipFile getSearchWindow(string strFilterCriteria)
        {
            DataTable dt = new DAL.Masters.dalTerminal(CurrUserObj).getClientDataForSearch(strFilterCriteria);
            var lstClientDetails = FillSearchWindow(dt, false);
            string vcoption = "Client Info";
            string menuname = "Secondary Mkt.::Enquiries::Client Info.";
            int intMnuShct = 1218;
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(menuname, vcoption, intMnuShct, "", "", "", 0, true, 1);
            return Compressor.Execute(lstClientDetails, true);
        }
        /// <summary>
        /// Records option history first, with the output type in the text (for "X" it is "Grp/ Eqty
        /// Terminal Info. / Output type :X."), then loads all terminals and writes them either as
        /// XML or as a listing report file.
        /// </summary>
        public Model.clsZipFile getTerminalDosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName, string strExchange)
        {
            string vnFiltercote = "Grp/ Eqty Terminal Info. / Output type :" + p_OutputType + ".";

            string menuname = "Secondary Mkt.::Enquiries::Client Info.";
            int intMnuShct = 1218;
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(menuname, vnFiltercote, intMnuShct, "", "", "", 0, true, 1);

            DataTable vDataTable = new DataTable();
            vDataTable = new DAL.Masters.dalTerminal(CurrUserObj).getTerminalDetails();

            // strExchange must not be null because Trim is called on it. A non-blank value filters
            // on CEXCHANGE with its quotes doubled for the Select expression; no match leaves an
            // empty clone, so later steps still see the column schema.
            if (strExchange.Trim() != string.Empty)
            {
                string exchangeFilter = strExchange.Replace("'", "''");
                DataRow[] termExchanges = vDataTable.Select($"CEXCHANGE ='{exchangeFilter}'");
                if (termExchanges.Length > 0)
                    vDataTable = termExchanges.CopyToDataTable();
                else
                    vDataTable = vDataTable.Clone();
            }

            // "X" writes the table as XML under a new GUID file name and zips that file; an empty
            // table returns null instead of a file.
            if (p_OutputType == "X")
            {
                if (vDataTable != null && vDataTable.Rows.Count != 0)
                {
                    string Newfilename = "";
                    Newfilename = Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(vDataTable.DefaultView.ToTable(), Newfilename, true);
                    p_OutputType = Newfilename;
                    return ServerZip.fnZipData(Newfilename);
                }
                else
                    return null;
            }
            else
            {
                // Any output type other than "X" prints a listing: "REPORT" is passed through, and
                // every other value selects "D".
                Reports.ListingReports.ListingPrinter fTerminal = new Reports.ListingReports.ListingPrinter(CurrUserObj);
                if (p_OutputType == "REPORT")
                    fTerminal.tcReportselect = p_OutputType;
                else
                    fTerminal.tcReportselect = "D";

                // The output file is the given name plus ".DOS", e.g. "TERM" becomes "TERM.DOS";
                // this same path is zipped below.
                fTerminal.tcOutputfile = ctxtFilename + ".DOS";
                fTerminal.tnTotcopies = tnCopies;
                fTerminal.tnEntireexchange = 0;
                fTerminal.gcFinancialyear = CurrUserObj.FinancialYear;
                fTerminal.gcFirmname = CurrUserObj.CompanyName;
                fTerminal.PrintReport(vDataTable);

                return ServerZip.fnZipData(fTerminal.tcOutputfile);
            }
        }
        /// <summary>
        /// Uses the 8-column deletion shape of FillSearchWindow.
        /// </summary>
        public Model.clsZipFile getClientsForDeletion()
        {
            DataTable dt = new DAL.Masters.dalTerminal(CurrUserObj).getClientForDeletion();
            var lstClientDetails = FillSearchWindow(dt, true);
            return Compressor.Execute(lstClientDetails, true);
        }
        /// <summary>
        /// Dispatches on tcoptname: picks a role check, runs one DAL query, maps it into the list
        /// that option owns and returns all seven lists packed together. "NSEmkt+shft" gets no role
        /// check, so RoleButton stays null for it.
        /// </summary>
        public Model.clsZipFile getTerm(string tcterminalcode, double lnRecNo, string tcCalledFor, out string[] RoleButton, string tcoptname)
        {
            RoleButton = null;

            // The initial empty table is replaced by the DAL result below.
            DataTable ds = new DataTable();
            if (tcoptname == "TERMINAL_CODE")
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck(ObjGlobal.OptSuperadmin, ObjGlobal.OptSuperadmin, ObjGlobal.OptSuperadmin);
            else if (tcoptname == "BROKER INFO")
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck(ObjGlobal.OptSuperadmin, "", ObjGlobal.OptSuperadmin);
            else if (tcoptname != "NSEmkt+shft")
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck(ObjGlobal.OptAdmin, ObjGlobal.OptClyterminal, ObjCoreEqt.Access_TerminalSave);

            ds = new DAL.Masters.dalTerminal(CurrUserObj).getTerm(tcterminalcode, lnRecNo, tcoptname);

            // All seven lists start empty, not null, so the packed collection always has seven
            // serialisable entries whatever the option.
            var lList = new List<Model.ListContainer>();
            var _fileslst = new List<Model.filedirectory>();
            List<Model.TerminalEntity> _Terrlst = new List<Model.TerminalEntity>();
            var _splitalLgo = new List<Model.generalsplitmodify>();
            var _splitalLgoAll = new List<Model.generalsplitmodify>();
            List<Model.TerminalEntity> _BrokerInfo = new List<Model.TerminalEntity>();
            List<Model.LoginMessageMaster> _broadcast = new List<Model.LoginMessageMaster>();
            List<Model.SearchPAN> _searchPAN = new List<Model.SearchPAN>();

            // Exactly one branch fills its list, except TERMINAL_CODE, which fills two; the string
            // comparisons are exact and case-sensitive.
            if (tcoptname == "BSE-GENERAL SPLIT ALGO MODIFY")
            {
                _splitalLgo = ConvertRowsToSplitModifiesAlt(ds);
            }
            else if (tcoptname == "BSE-GENERAL SPLIT ALGO SEARCH")
            {
                _splitalLgoAll = ConvertRowsToSplitModifies(ds);
            }
            else if (tcoptname == "FILEDIRECTORY")
            {
                _fileslst = ConvertRowsToFileDirectories(ds);
            }
            else if (tcoptname == "BROKER INFO")
            {
                _BrokerInfo = FillgetBrokerInfo(ds);
            }
            else if (tcoptname == "TERMINAL_CODE")
            {
                // Terminal codes go into the broker-info slot, and the BSE_ENTITY rows read next
                // fill the file-directory slot.
                _BrokerInfo = FillTerminalCode(ds);
                var dt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable("SELECT EXCHANGE, SEGMENT, PRODUCT, ENTITY from BSE_ENTITY", true);
                _fileslst = ConvertRowsToFileDirectoriesAlt(dt);
            }
            else if (tcoptname == "BSE MESSAGE BROADCAST")
            {
                _broadcast = Fillgetbse_broadcast(ds);
            }
            else if (tcoptname == "NSEmkt+shft")
            {
                _searchPAN = FillgetgenSplitAlgo(ds);
            }
            else
            {
                // Any option not named above falls through to plain terminal entities.
                _Terrlst = ConvertRowsToTerminalEntities(ds);

            }

            // Order is fixed, and readers rely on it: 0 terminals, 1 split-modify, 2 split-search,
            // 3 file directories, 4 broker info or terminal codes, 5 broadcast messages, 6 PAN
            // search. Each list becomes bytes through ExeByte, and the combined collection is
            // compressed again.
            lList = Compressor.AddCollection(new byte[][]
            {
                Compressor.ExeByte(_Terrlst,""),
                 Compressor.ExeByte(_splitalLgo,""),
                 Compressor.ExeByte(_splitalLgoAll,""),
                 Compressor.ExeByte(_fileslst,""),
                 Compressor.ExeByte(_BrokerInfo,""),
                 Compressor.ExeByte(_broadcast,""),
                 Compressor.ExeByte(_searchPAN,"")
            });
            return Compressor.Execute(lList, true);
        }

        /// <summary>
        /// Per-row mapping is done by MapTerminalClient on the shared RowMapperCache instance.
        /// </summary>
        private List<Model.TerminalEntity> FillgetBrokerInfo(DataTable dt)
        {
            List<Model.TerminalEntity> lstBrokerInfo = null;
            try
            {
                lstBrokerInfo = dt.Rows.Cast<DataRow>().Select(RowMapperCache.Instance.MapTerminalClient).ToList();
            }
            finally
            {
            }
            return lstBrokerInfo;
        }

        /// <summary>
        /// NTMKT and SHFT go through Convert.ToInt32, which throws on DBNull or on text that is not
        /// numeric, so those columns must hold integers.
        /// </summary>
        private List<Model.SearchPAN> FillgetgenSplitAlgo(DataTable dt)
        {
            List<Model.SearchPAN> lstPanMaster = null;
            try
            {
                lstPanMaster = dt.Rows.Cast<DataRow>().Select(row => new Model.SearchPAN
                {
                    XPAN = Convert.ToString(row["XPAN"]),
                    NTMKT = Convert.ToInt32(row["NTMKT"]),
                    SHFT = Convert.ToInt32(row["SHFT"])
                }).ToList();
            }
            finally
            {
            }
            return lstPanMaster;
        }

        /// <summary>
        /// Per-row mapping is done by MapTerminalCode on the shared RowMapperCache instance.
        /// </summary>
        private List<Model.TerminalEntity> FillTerminalCode(DataTable dt)
        {
            List<Model.TerminalEntity> terminalCodes = null;
            try
            {
                terminalCodes = dt.Rows.Cast<DataRow>().Select(RowMapperCache.Instance.MapTerminalCode).ToList();
            }
            finally
            {
            }
            return terminalCodes;
        }

        /// <summary>
        /// Maps the broadcast rows by column name; a missing LOGINNAME, LOGNTYPEMSG, TYPEOFMSG,
        /// EXCHANGE or CATEGORY column throws.
        /// </summary>
        private List<Model.LoginMessageMaster> Fillgetbse_broadcast(DataTable ds)
        {
            List<Model.LoginMessageMaster> lstbse_broadcast = null;
            try
            {
                lstbse_broadcast = ds.Rows.Cast<DataRow>().Select(row => new Model.LoginMessageMaster
                {
                    Lognname = Convert.ToString(row["LOGINNAME"]),
                    Logntypemsg = Convert.ToString(row["LOGNTYPEMSG"]),
                    TypeOfMsg = Convert.ToString(row["TYPEOFMSG"]),
                    Exchange = Convert.ToString(row["EXCHANGE"]),
                    Category = Convert.ToString(row["CATEGORY"])
                }).ToList();
            }
            finally
            {
            }
            return lstbse_broadcast;
        }

        #endregion
    }
}//namespace BLL
