/*
 * Business-layer members of the terminal class that move terminal, file-directory,
 * split-permission and lookup data between the data-access classes and the client. Public methods
 * build a data-access object bound to CurrUserObj, fetch a DataTable, turn its rows into model
 * lists through private converters or mapper objects, and pack the lists into a clsZipFile with
 * Compressor. setTerm and insertfiledirect only forward to the data layer. getrmscatlookup picks
 * both the data source and the converter from the tcoptname string, and the POA paths also write
 * their tables to XML files in the working directory. Most converters read columns by name with
 * DataRow.Field, so the column names and types of the returned tables are a hard contract.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.IO;

namespace BLL
{
    public partial class bllTerminal: BllDisposable
    {
        #region Insert and update Terminal Masters
        /// <summary>
        /// converts file directory rows
        /// </summary>
        List<filedirectory> ConvertRowsToFileDirectories(DataTable dt)
        {
            // Each row becomes a filedirectory, read by column name. ToList runs the projection at
            // once, so a missing column (ArgumentException) or a DBNull in a double or bool column
            // (InvalidCastException) surfaces here and the method never returns. DBNull in a
            // string column just gives null. On success the list is never null, and an empty table
            // gives an empty list.
            List<filedirectory> lfd = null;
            try
            {

                lfd = dt.Rows.Cast<DataRow>().Select(R =>
                    new filedirectory
                    {
                        FMaster = R.Field<double>("FMaster"),
                        FMODIFY = R.Field<bool>("FMODIFY"),
                        Fadd = R.Field<bool>("Fadd"),
                        Fdelete = R.Field<bool>("Fdelete"),
                        Firm_name = R.Field<String>("Firm_name"),
                        FileDesc = R.Field<String>("FileDesc"),
                        Filename = R.Field<String>("Filename"),
                        Filepath = R.Field<String>("Filepath"),
                        Filetype = R.Field<String>("Filetype"),
                        FLchng = R.Field<bool>("FLchng"),
                        FREADONLY = R.Field<bool>("FREADONLY"),
                        Fview = R.Field<bool>("Fview"),
                        Login = R.Field<String>("Login"),
                        Price = R.Field<String>("Price"),
                        Show_Id = R.Field<bool>("Show_Id"),
                        UserPwd = R.Field<String>("UserPwd")
                    }).ToList();
            }
            finally
            {
                ;
            }

            return lfd;
        }
        List<generalsplitmodify> ConvertRowsToSplitModifies(DataTable dt)
        {
            // Maps split-permission rows that use mixed-case column names. LoginDate is read as a
            // non-nullable DateTime, so a row with a null login date throws InvalidCastException
            // at ToList. LoginTime is kept as a string.
            List<generalsplitmodify> lfd = null;
            try
            {

                lfd = dt.Rows.Cast<DataRow>().Select(R =>
                    new generalsplitmodify
                    {
                        SplitId = R.Field<double>("SplitId"),
                        UserId = R.Field<double>("UserId"),
                        LoginDate = R.Field<DateTime>("LoginDate"),
                        LoginTime = R.Field<String>("LoginTime"),
                        Meglobal = R.Field<bool>("Meglobal"),
                        Meaccess = R.Field<bool>("Meaccess"),
                        Memaster = R.Field<bool>("Memaster"),
                        MeTallycredits = R.Field<bool>("MeTallyCredits"),
                        MeRepconnect = R.Field<bool>("MeRepconnect"),
                        MeCurrmovt = R.Field<bool>("MeCurrmovt"),
                        MeMonitor = R.Field<bool>("MeMonitor"),
                        MeJV = R.Field<bool>("MeJV"),
                        MeHoldings = R.Field<bool>("MeHoldings"),
                        MeCrmovt = R.Field<bool>("MeCrmovt"),
                        MeBillselc = R.Field<bool>("MeBillselc"),
                        MeBackoffrep = R.Field<bool>("MeBackoffrep"),
                        LoginMode = R.Field<String>("LoginMode"),
                        EmpSplitPath = R.Field<String>("EmpSplitPath")
                    }).ToList();
            }
            finally
            {
                ;
            }

            return lfd;
        }
        List<generalsplitmodify> ConvertRowsToSplitModifiesAlt(DataTable dt)
        {
            // Same target type as ConvertRowsToSplitModifies, but for tables whose columns use
            // upper-case ME_ names. Only the permission flags are set here, so SplitId, UserId,
            // the login date and time, LoginMode and EmpSplitPath are not filled from the row.
            List<generalsplitmodify> lfd = null;
            try
            {

                lfd = dt.Rows.Cast<DataRow>().Select(R =>
                    new generalsplitmodify
                    {
                        Meglobal = R.Field<bool>("ME_GLOBAL"),
                        Meaccess = R.Field<bool>("ME_ACCESS"),
                        Memaster = R.Field<bool>("ME_MASTER"),
                        MeTallyCredits = R.Field<bool>("ME_TALLY"),
                        MeRepconnect = R.Field<bool>("ME_REPCON"),
                        MeCurrmovt = R.Field<bool>("ME_CURRMVNT"),
                        MeMonitor = R.Field<bool>("ME_Monitor"),
                        MeJV = R.Field<bool>("ME_JV"),
                        MeHoldings = R.Field<bool>("ME_HOLD"),
                        MeCrmovt = R.Field<bool>("ME_CURRMVNT"),
                        MeBillselc = R.Field<bool>("ME_BILLSEL"),
                        MeBackoffrep = R.Field<bool>("ME_BACKOFFREP")
                    }).ToList();
            }
            finally
            {
                ;
            }

            return lfd;
        }

        List<TerminalEntity> ConvertRowsToTerminalEntities(DataTable dt)
        {
            // Turns terminal user rows into TerminalEntity objects. All numeric IDs come back as
            // non-nullable double, so the user, maker, checker and deletor IDs and their password
            // counterparts must be non-null in every row, or the projection throws.
            List<TerminalEntity> lfd = null;
            try
            {

                // The three entry dates are read as DateTime. A null inactive date is mapped to
                // the default DateTime value.
                lfd = dt.Rows.Cast<DataRow>().Select(R =>
                    new TerminalEntity
                    {
                        UserId = R.Field<double>("UserID"),
                        Firm_no =(Int32) R.Field<double>("FIRMNO"),
                        Srno = R.Field<double>("SRNO"),
                        CompuNo = R.Field<double>("COMPUNO"),
                        Username = R.Field<String>("USERNAME"),
                        UPWD = R.Field<String>("UPWD"),
                        UASSSRNO= R.Field<double>("USR_ASS_PER_SRNO"),
                        Usection = R.Field<String>("USECTION"),
                        UGROUP = R.Field<double>("UGROUP"),
                        SESSION_NAME= R.Field<String>("SESSION_GROUP"),
                        Login_Name = R.Field<String>("LOGIN_NAME"),
                        Employee_Id = R.Field<String>("EMPLOYEE_ID"),
                        Designation = R.Field<String>("DESIGNATION"),
                        Userstatus= R.Field<bool>("USERSTATUS"),
                        MakerId = R.Field<double>("MAKER_ID"),
                        CheckerId = R.Field<double>("CHECKER_ID"),
                        DeletorId = R.Field<double>("DELETOR_ID"),
                        Password_Maker = R.Field<double>("PWD_MAKER_ID"),
                        Password_Checker = R.Field<double>("PWD_CHECKER_ID"),
                        Password_Deletor= R.Field<double>("PWD_DELETOR_ID"),
                        Entdt = R.Field<DateTime>("ENT_DT"),
                        ENT_ACTIVE_DT = R.Field<DateTime>("ENT_ACTIVE_DT"),
                        ENT_INACTIVE_DT = R.Field<DateTime?>("ENT_INACTIVE_DT") ?? default(DateTime)
                    }).ToList();
            }
            finally
            {
                ;
            }

            return lfd;
        }

        List<filedirectory> ConvertRowsToFileDirectoriesAlt(DataTable dt)
        {
            // The projection is MapFileDirectoryUser on the shared RowMapperCache.Instance, so the
            // column rules live in that object rather than here. The list is still built eagerly
            // by ToList.
            List<filedirectory> lfd = null;
            try
            {

                lfd = dt.Rows.Cast<DataRow>().Select(RowMapperCache.Instance.MapFileDirectoryUser).ToList();
            }
            finally
            {
                ;
            }

            return lfd;
        }
        /// <summary>
        /// Insert/Modify operation calling function 
        /// </summary>
       public string setTerm(Model.TerminalEntity o,string tcUseraction, string tcoptname, Model.generalsplitmodify splitmodify, Model.LoginMessageMaster _LoginMessageMaster)
        {
            string tReturn = string.Empty;
            // A fresh dalTerminal for the current user is built on every call, and its result
            // string is returned unchanged. tcUseraction and tcoptname are passed through to
            // select the operation, and the split-permission and login-message objects travel in
            // the same call as the terminal entity.
            tReturn = new DAL.Masters.dalTerminal(CurrUserObj).setTerm(o, tcUseraction, tcoptname, splitmodify, _LoginMessageMaster);
            return tReturn;
        }
        #endregion

        /// <summary>
        /// file upload directory fetch data
        /// </summary>
        public Model.clsZipFile insertfilefetch(double lnRecNo, string tcCalledFor, out string[] RoleButton,string CurrCRUDState)
        {
            // Captures the current local time once; only the Added-Record branch uses it, as the
            // entry date for the exchange file-name query.
            DataTable dt = new DataTable();
            DateTime ldtentrydt = System.DateTime.Now;
            DataTable dt1 = new DataTable();
            List<filedirectory> lfiledir = null;
            // A freshly constructed filedirectory; only its cFiletype is read, as the file-type
            // argument of the Added-Record query.
            filedirectory filedetail = new filedirectory();

            RoleButton = null;
            // The role check runs before any data is fetched, and its result reaches the caller
            // through RoleButton whichever branch below fills the table.
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("Insert/Update", "Modification", "Delete");
            // The CRUD state picks the source. Blank or whitespace loads the stored directory rows
            // for lnRecNo, and "Added-Record" asks the margin-money layer for exchange file names.
            // Any other value leaves dt as the empty table created above, which yields an empty
            // list.
            if (string.IsNullOrWhiteSpace(CurrCRUDState))
                dt =new DAL.Masters.dalTerminal(CurrUserObj).insertfilefetch(lnRecNo);
            if (CurrCRUDState == "Added-Record")
                dt = new DAL.dalMarginMoney(CurrUserObj).getExchfilename("", ldtentrydt, filedetail.cFiletype, "", "", "", 0);
            // dt must be non-null here, because the converter reads dt.Rows directly.
            lfiledir = ConvertRowsToFileDirectoryItems(dt);

            List<ListContainer> objListContainer = new List<ListContainer>();
            // The single list is serialized with ExeByte and wrapped in a container before Execute
            // builds the returned zip object.
            objListContainer = Compressor.AddCollection(new byte[][]
                      {
                                Compressor.ExeByte(lfiledir, ""),
                      });

            return Compressor.Execute(objListContainer, true, false, "");
        }

        private List<filedirectory> ConvertRowsToFileDirectoryItems(DataTable dt)
        {
            // The mapper receives the whole source table through SourceTable before any row is
            // projected, so that property must be set first. Each row then goes through
            // MapFileDirectory.
            FileDirectoryMapper mapper = new FileDirectoryMapper { SourceTable = dt };
            List<filedirectory> lfd = null;
            try
            {
                lfd = dt.Rows.Cast<DataRow>().Select(mapper.MapFileDirectory).ToList();
            }
            finally
            {
                ;
            }

            return lfd;
        }

        /// <summary>
        /// file upload directory insert and modify
        /// </summary>
        public string insertfiledirect(Model.filedirectory filedirec, string UserAction)
        {
            List<ListContainer> objListContainer = null;

            // Forwards straight to the terminal data layer, passing UserAction through to choose
            // the operation, and returns its string as is.
            return new DAL.Masters.dalTerminal(CurrUserObj).insertfiledirect(filedirec, UserAction);
        }
        #region Show POA/Nonpoa Section
        public Model.clsZipFile getPoatoNonPoa(List<Model.CLDetMasterSC> listpoatononpoa, DateTime tdtransactiondate)
        {
            // Starts with no columns and accumulates the rows returned for every client in the
            // list.
            DataTable dtpoatonon = new DataTable();
            DataTable dt1poatonon = new DataTable();
            string lccr_or_dr = string.Empty;
            Model.rmscatlookup rms = new Model.rmscatlookup();
           
            List<poanonpoaflag> lPoanonpoa = new List<poanonpoaflag>();
            #region Convert POA/Non POA
            // listpoatononpoa must not be null, since Count is read directly. An empty list skips
            // both the lookups and the XML export, and an empty flag list is returned.
            if (listpoatononpoa.Count > 0)
            {
                foreach (Model.CLDetMasterSC item in listpoatononpoa)
                {
                        // One data-layer call is made per client, keyed by client code, DP ID, DP
                        // code and POA flag, all for the same transaction date.
                        dtpoatonon = new DAL.Masters.dalTerminal(CurrUserObj).getPoatoNonPoa(item.Clientcode, item.DPID, item.DPCode, item.cPOA, tdtransactiondate, 0);
                    // Null results are skipped. Merging into the column-less accumulator takes the
                    // schema from the first table and appends the rows of each later one, so
                    // clients returning 2, 0 and 5 rows give 7 rows, unless the tables define
                    // primary keys that make rows combine.
                    if (dtpoatonon != null)
                        dt1poatonon.Merge(dtpoatonon);
             
                }
                // The accumulated table is written to Poa2NonPoaFile.xml before its rows are
                // converted for the reply. The path is relative to the process's current
                // directory.
                if (dt1poatonon != null)
                    XmlFileWriter.DataTableToXml(dt1poatonon, "Poa2NonPoaFile.xml", true);
            }
            #endregion
            // When no client produced rows, the accumulator has no columns; with zero rows the
            // converter never reads a column, so an empty list comes back.
            lPoanonpoa = ConvertRowsToPoaNonPoaFlags(dt1poatonon);
            // Unlike the other fetch methods, the flag list goes straight to Execute rather than
            // through ExeByte and AddCollection.
            return Compressor.Execute(lPoanonpoa, true, false, "");
        }
        #endregion
        /// <summary>
        /// To Get rms cat values for import and display
        /// </summary>
        public Model.clsZipFile getrmscatlookup(Model.rmscatlookup rmscat, out string[] RoleButton)
        {
            // RoleButton is set only for the two BOD order feeding options below. For every other
            // option, including the early pledgee return, the caller receives null.
            RoleButton = null;
            List<rmscatlookup> lrms = new List<rmscatlookup>();
            List<rmscatlookup> lrmsCap = new List<rmscatlookup>();
            DataTable dt = new DataTable();

            List<poanonpoaflag> lPoanonpoa = new List<poanonpoaflag>();
            List<regofsec> lregsec = new List<regofsec>();
            List<ListContainer> objListContainer = new List<ListContainer>();
            List<ProxyLookup> lProxyLookup = new List<ProxyLookup>();
            List<TcsTradeTransmit> lTradeTransmit = new List<TcsTradeTransmit>();
            // Option names are compared with ==, an ordinal, case-sensitive comparison, so
            // spelling and casing must match exactly.
            if (rmscat.tcoptname == "imapledgeedata")
            {
                // The pledgee query filters on vsegment equal to the current user's firm number,
                // which is inserted into the SQL text. The method returns at once with only the
                // pledgee list, skipping every later branch.
                DataTable dtPledgee = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable("select * from depository_pledgees where vsegment=" + CurrUserObj.FirmNumber +"", true);
                return Compressor.Execute(ToPledgeeList(dtPledgee), true, false, "");
            }
            #region Role Check
            if (rmscat.tcoptname == "BOD_order_feeding_rms_Type")
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("BOD_Order_Feeding_TYPE_INSERT", "BOD_Order_Feeding_TYPE_INSERT", "BOD_Order_Feeding_TYPE_INSERT");
            else if (rmscat.tcoptname == "BOD_order_feeding_setloss_Type")
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("BOD_Order_Feeding_TYPE_INSERT", "Modification", "Delete");
            #endregion

            dt = new DataTable();
            // TcsTrademaster reads from the mutual-fund data layer. Every other option, named
            // below or not, goes to dalTerminal.getrmscatlookup.
            if(rmscat.tcoptname=="TcsTrademaster")
            dt = new DAL.dalmutualfundSM(CurrUserObj).updateTCSTrade(rmscat);
                else dt = new DAL.Masters.dalTerminal(CurrUserObj).getrmscatlookup(rmscat);
            if (rmscat.tcoptname == "bankDetails")
            {
                if (dt != null && dt.Rows.Count > 1)
                {
                double damt = System.Convert.ToDouble(dt.Rows[0]["damt"]) - System.Convert.ToDouble(dt.Rows[1]["damt"]);
                double exchdamt = System.Convert.ToDouble(dt.Rows[0]["exchdamt"]) - System.Convert.ToDouble(dt.Rows[1]["exchdamt"]);
                double cramt = System.Convert.ToDouble(dt.Rows[0]["cramt"]) - System.Convert.ToDouble(dt.Rows[1]["cramt"]);
                double exchcramt = System.Convert.ToDouble(dt.Rows[0]["exchcramt"]) - System.Convert.ToDouble(dt.Rows[1]["exchcramt"]);
                double exscramt = System.Convert.ToDouble(dt.Rows[0]["exscramt"]) - System.Convert.ToDouble(dt.Rows[1]["exscramt"]);

                // NewRow only creates a row with the table's schema. Rows.Add makes it part of dt,
                // so the converter below sees it as the last row.
                DataRow drr = dt.NewRow();
                drr["gl_uniqueid"] = "BRANCH_OPENING_BALANCE";
                drr["damt"] = damt;
                drr["exchdamt"] = exchdamt;
                drr["cramt"] = cramt;
                drr["exchcramt"] = exchcramt;
                drr["exscramt"] = exscramt;
                dt.Rows.Add(drr);
                }
            }
            // Exactly one converter fills one of the six lists, chosen by the option. bankDetails
            // and getGnupayDataQry share the limit mapper, and any option not named here falls
            // through to ConvertRowsToRmsCatLookupsE.
            if (rmscat.tcoptname == "IC_US_STPLY_RTRN_temp" || rmscat.tcoptname == "getQuerychanges")
                lrmsCap = ToRmsCatLookupList(dt);
            else if (rmscat.tcoptname == "DP_YEAR_DATASET")
                lrmsCap = ConvertRowsToRmsCatLookupsD(dt);
            else if (rmscat.tcoptname == "MFDetailsImport_Type")
                lrmsCap = ConvertRowsToRmsCatLookupsC(dt);
            else if (rmscat.tcoptname == "MFDetailsImport_byOptions_Type")
                lrmsCap = ConvertRowsToRmsCatLookupsB(dt);
            else if(rmscat.tcoptname == "bankDetails" || rmscat.tcoptname == "getGnupayDataQry")
                lrmsCap = ConvertRowsToRmsCatLookups(dt);
            else if (rmscat.tcoptname == "poanonpoaflag")
            {
                // Any existing file is deleted first, so the XML written next holds only this
                // call's table. The path is relative to the current directory.
                if (System.IO.File.Exists("PoaNonpoaFlagFile.xml"))
                    File.Delete("PoaNonpoaFlagFile.xml");
                XmlFileWriter.DataTableToXml(dt, "PoaNonpoaFlagFile.xml", true);
                // The same table just written to XML is converted into the flag list.
                lPoanonpoa = ConvertRowsToPoaNonPoaFlags(dt);
            }
            else if (rmscat.tcoptname == "RegOfSec")
            {
                // Within RegOfSec, a receipt number of exactly "TOKEN" switches the result to
                // proxy lookup rows; any other value maps register-of-securities rows.
                if(rmscat.tcreceiptno=="TOKEN")
                lProxyLookup = ConvertRowsToProxyLookups(dt);
                else lregsec = ConvertRowsToRegOfSecs(dt);
            }
                else if (rmscat.tcoptname == "TcsTrademaster")
            {
                lTradeTransmit = ConvertRowsToTcsTradeTransmits(dt);
            }
            else
            lrms = ConvertRowsToRmsCatLookupsE(dt);
            // All six lists are serialized in this fixed order on every call, empty ones included,
            // and the lists not chosen above stay empty. Keep the order in step when a list is
            // added or removed.
            objListContainer = Compressor.AddCollection(new byte[][]
                       {
                                Compressor.ExeByte(lrms, ""),
                                Compressor.ExeByte(lrmsCap, ""),
                           Compressor.ExeByte(lPoanonpoa, ""),
                           Compressor.ExeByte(lregsec, ""),           
                                Compressor.ExeByte(lProxyLookup, ""),
                                Compressor.ExeByte(lTradeTransmit, ""),
                       });

            return Compressor.Execute(objListContainer, true, false, "");
        }
        

        private List<ProxyLookup> ConvertRowsToProxyLookups(System.Data.DataTable dt)
        {
            // Builds the TOKEN-branch rows from client, address, DP and PAN columns. RECFROMCPTIID
            // and BF_ID are read as non-nullable double, so a null in either throws at ToList,
            // while null strings pass through as null.
            List<ProxyLookup> lProxyLookup = new List<ProxyLookup>();

            lProxyLookup = dt.Rows.Cast<DataRow>().Select(R =>
            new ProxyLookup
            {
                receFromCPTIID = R.Field<double>("RECFROMCPTIID"),
                clientcode = R.Field<String>("CLIENT_CODE"),
                clntName = R.Field<String>("CLIENT_NAME"),
                add1 = R.Field<String>("ADD1"),
                add2 = R.Field<String>("ADD2"),
                add3 = R.Field<String>("ADD3"),
                city = R.Field<String>("CITY"),
                tcdpId = R.Field<String>("DP_ID"),
                tcdppId = R.Field<String>("DPPI_D"),
                tcdpType = R.Field<String>("DP_TYPE"),
                tcBenfLedger = R.Field<double>("BF_ID"),
                tcSubType = R.Field<String>("SUB_TYPE"),
                tcPan = R.Field<String>("PANGIR_NO"),
                tcUniqueId10 = R.Field<String>("UNIQUEIDENT")
            }).ToList();

            return lProxyLookup;
        }
        private List<rmscatlookup> ConvertRowsToRmsCatLookups(DataTable dt)
        {
            // Serves the bankDetails and getGnupayDataQry options. The mapper receives the table
            // through Table before projection and supplies MapCatLookupLimit for each row.
            CatLookupLimitMapper mapper = new CatLookupLimitMapper { Table = dt };
            List<rmscatlookup> lfd = null;
            try
            {
                lfd = dt.Rows.Cast<DataRow>().Select(mapper.MapCatLookupLimit).ToList();
            }
            finally
            {
                ;
            }

            return lfd;
        }
        private List<rmscatlookup> ConvertRowsToRmsCatLookupsB(DataTable dt)
        {
            // Serves MFDetailsImport_byOptions_Type. Table is set before the rows go through
            // MapTradeCatLookup.
            RmsCatLookupRowMapperB mapper = new RmsCatLookupRowMapperB { Table = dt };
            List<rmscatlookup> lfd = null;
            try
            {
                lfd = dt.Rows.Cast<DataRow>().Select(mapper.MapTradeCatLookup).ToList();
            }
            finally
            {
                ;
            }

            return lfd;
        }
        private List<rmscatlookup> ConvertRowsToRmsCatLookupsC(DataTable dt)
        {
            // Serves MFDetailsImport_Type. Table is set before the rows go through MapLookup.
            LookupRowMapper mapper = new LookupRowMapper { Table = dt };
            List<rmscatlookup> lfd = null;
            try
            {
                lfd = dt.Rows.Cast<DataRow>().Select(mapper.MapLookup).ToList();
            }
            finally
            {
                ;
            }

            return lfd;
        }
        private List<rmscatlookup> ConvertRowsToRmsCatLookupsD(DataTable dt)
        {
            // Serves DP_YEAR_DATASET. Table is set before the rows go through MapTradeRow.
            RmsCatLookupRowMapperD mapper = new RmsCatLookupRowMapperD { Table = dt };
            List<rmscatlookup> lfd = null;
            try
            {
                lfd = dt.Rows.Cast<DataRow>().Select(mapper.MapTradeRow).ToList();
            }
            finally
            {
                ;
            }

            return lfd;
        }
        private List<rmscatlookup> ConvertRowsToRmsCatLookupsE(DataTable dt)
        {
            // Fallback for every option without its own branch, so the table must carry all of
            // these columns, whatever query produced it, or ArgumentException is thrown. Several
            // are renamed on the way, such as EXCHANGE to EXCHCD, DESCRIPTION to EXCHANGENAME and
            // CM_CD to CUST_CODE. TMID and DSMID must be non-null doubles, and BROKERNOTE and
            // ENT_BY must be non-null values stored exactly as Int32, since Field does not convert
            // a long or decimal.
            List<rmscatlookup> lfd = null;
            try
            {

                lfd = dt.Rows.Cast<DataRow>().Select(R =>
                    new rmscatlookup
                    {
                        compcode = R.Field<String>("COMPANY"),
                        compname = R.Field<String>("COMP_NAME"),
                        branchcd = R.Field<String>("BRANCH_CD"),
                        branchname = R.Field<String>("BRANCHNAME"),
                        partytype = R.Field<String>("ACTYPE"),
                        partyname = R.Field<String>("LONGNAME"),
                        CLIENT_NAME = R.Field<String>("CLIENT_NAME"),
                        CMPARTY = R.Field<String>("CMPARTY"),
                        CMTRADER = R.Field<String>("CMTRADER"),
                        CMFIRM = R.Field<String>("CMFIRM"),
                        Uniqueid = R.Field<String>("UNIQUEID"),
                        TMID = R.Field<Double>("TMID"),
                        DSMID = R.Field<Double>("DSMID"),
                        EXCHCD = R.Field<String>("EXCHANGE"),
                        EXCHANGENAME = R.Field<String>("DESCRIPTION"),
                        SEGMENTCD = R.Field<String>("SEGMENTCD"),
                        SEGMENTNAME = R.Field<String>("SEGMENTNAME"),
                        CUST_CODE = R.Field<String>("CM_CD"),
                        CUST_NAME = R.Field<String>("CM_NAME"),
                        CMTM = R.Field<String>("CMTM"),
                        TMCODE = R.Field<String>("TMCODE"),
                        TMNAME = R.Field<String>("TMNAME"),
                        PARTY_CODE = R.Field<String>("PARTY_CODE"),
                        VTYPE = R.Field<String>("VTYPE"),
                        VTYPE_DESC = R.Field<String>("VTYPE_DESC"),
                        INSTTYPE = R.Field<String>("INSTTYPE"),
                        INSTTYPE_DESC = R.Field<String>("INSTTYPE_DESC"),
                        SERIESCD = R.Field<String>("SERIESCD"),
                        SERIESNAME = R.Field<String>("SERIESNAME"),
                        ADDRUSERS = R.Field<String>("ADDRUSERS"),
                        EDITUSERS = R.Field<String>("EDITUSERS"),
                        CANUSERS = R.Field<String>("CANUSERS"),
                        BROKERNOTEUSERS = R.Field<String>("BROKERNOTEUSERS"),
                        BANKDETAILSUSERS = R.Field<String>("BANKDETAILSUSERS"),
                        SETTLEMENTOPTION = R.Field<String>("SETTLEMENTOPTION"),
                        DELIVERYMODE = R.Field<String>("DELIVERYMODE"),
                        ACCEPTDELIVERY = R.Field<String>("ACCEPTDELIVERY"),
                        RECEIVEDELIVERY = R.Field<String>("RECEIVEDELIVERY"),
                        GIVEDELIVERY = R.Field<String>("GIVEDELIVERY"),
                        STTFLAT = R.Field<String>("STTFLAT"),
                        SUBBROKERCODE = R.Field<String>("SUBBROKERCODE"),
                        SUBBROKERIDENTIFIER = R.Field<String>("SUBBROKERIDENTIFIER"),
                        TURNOVERTAXFLAG = R.Field<String>("TURNOVERTAXFLAG"),
                        INTERNALSTTFLAG = R.Field<String>("INTERNALSTTFLAG"),
                        DPTYPE = R.Field<String>("DPTYPE"),
                        DPID = R.Field<String>("DPID"),
                        DPCLID = R.Field<String>("DPCLID"),
                        EXPSETTLDATE = R.Field<String>("EXPSETTLDATE"),
                        RECSETTLEMENTDATE = R.Field<String>("RECSETTLEMENTDATE"),
                        REMINDERDATE = R.Field<String>("REMINDERDATE"),
                        REMINDERTIME = R.Field<String>("REMINDERTIME"),
                        TRXNOENDOFDAY = R.Field<String>("TRXNOENDOFDAY"),
                        LASTTRXNO = R.Field<String>("LASTTRXNO"),
                        TMACTFLAG = R.Field<String>("TMACTFLAG"),
                        DEFAULTBSIDE = R.Field<String>("DEFAULTBSIDE"),
                        TERMID = R.Field<String>("TERMID"),
                        STATUS = R.Field<String>("STATUS"),
                        STTLRNO = R.Field<String>("STTLRNO"),
                        EXCHGTYPE = R.Field<String>("EXCHGTYPE"),
                        EXCHGOPERATIONBY = R.Field<String>("EXCHGOPERATIONBY"),
                        BROKERNOTE = R.Field<Int32>("BROKERNOTE"),
                        TRXNSTATUS = R.Field<String>("TRXNSTATUS"),
                        TERMINALID = R.Field<String>("TERMINALID"),
                        AUCTIONFLAG = R.Field<String>("AUCTIONFLAG"),
                        AUCTIONSETTLEMENTNO = R.Field<String>("AUCTIONSETTLEMENTNO"),
                        AP = R.Field<String>("AP"),
                        ENT_BY = R.Field<Int32>("ENT_BY"),
                        DOC_NO = R.Field<String>("DOC_NO"),
                        PARTY_CURRENCY = R.Field<String>("PARTY_CURRENCY"),
                        Fld1 = R.Field<String>("FLD1"),
                        Fld2 = R.Field<String>("FLD2"),
                        Fld3 = R.Field<String>("FLD3"),
                        Fld4 = R.Field<String>("FLD4"),
                        Fld5 = R.Field<String>("FLD5"),
                        Col1 = R.Field<String>("COL1"),
                        Col2 = R.Field<String>("COL2"),
                        Col3 = R.Field<String>("COL3"),
                        Col4 = R.Field<String>("COL4"),
                        Col5 = R.Field<String>("COL5"),
                        Col6 = R.Field<String>("COL6"),
                        Col7 = R.Field<String>("COL7"),
                        Col8 = R.Field<String>("COL8"),
                        Col9 = R.Field<String>("COL9"),
                        Col10 = R.Field<String>("COL10"),
                        Col11 = R.Field<String>("COL11"),
                        Col12 = R.Field<String>("COL12"),
                        DB_CR = R.Field<String>("DB_CR"),
                        AccountType = R.Field<String>("ACCOUNT_TYPE"),
                        taxstateCode = R.Field<String>("STATE_CODE")
                    }).ToList();
            }
            finally
            {
                ;
            }

            return lfd;
        }

        private List<poanonpoaflag> ConvertRowsToPoaNonPoaFlags(DataTable dt)
        {
            // Used by both POA paths. Gst_compliant and Brokerage must be stored as non-null
            // doubles, while null string columns map to null.
            List<poanonpoaflag> lfd = new List<poanonpoaflag>();
            lfd = dt.Rows.Cast<DataRow>().Select(R =>
                new poanonpoaflag
                {
                    Partycd = R.Field<String>("Party_code"),
                    Longname = R.Field<String>("Long_name"),
                    Accode = R.Field<String>("Ac_code"),
                    Add1 = R.Field<String>("Add1"),
                    Add2 = R.Field<String>("Add2"),
                    Add3 = R.Field<String>("Add3"),
                    Email = R.Field<String>("Email"),
                    Gst_compliant = R.Field<Double>("Gst_compliant"),
                    Dp_id = R.Field<String>("Dp_id"),
                    Client_code = R.Field<String>("Client_code"),
                    CP_Flag = R.Field<String>("CP_Flag"),
                    Branch_name = R.Field<String>("Branch_name"),
                    Brokerage = R.Field<Double>("Brokerage"),
                    Client_Name = R.Field<String>("Client_Name"),
                    Branch_Code = R.Field<String>("Branch_Code"),
                }).ToList();

            return lfd;
        }

        private List<Model.regofsec> ConvertRowsToRegOfSecs(System.Data.DataTable dt)
        {
            // Descp becomes secname and Code becomes sectype. The five asset-class columns must
            // hold non-null Int32 values.
            List<Model.regofsec> lPartytype = new List<Model.regofsec>();
            lPartytype = dt.Rows.Cast<DataRow>().Select(R =>
                     new Model.regofsec
                     {
                         secname = R.Field<string>("Descp"),
                         sectype = R.Field<string>("Code"),
                         Equities = R.Field<Int32>("EQUITIES"),
                         Bond = R.Field<Int32>("BOND"),
                         Gold = R.Field<Int32>("GOLD"),
                         Silver = R.Field<Int32>("SILVER"),
                         Others = R.Field<Int32>("OTHERS"),
                     }).ToList();

            return lPartytype;
        }
        private List<TcsTradeTransmit> ConvertRowsToTcsTradeTransmits(System.Data.DataTable dt)
        {
            // Receiptno is read as a non-null Int32. The FTP URL, port, user name, password and
            // paths are all carried as strings, Port included.
            List<TcsTradeTransmit> lPartytype = new List<TcsTradeTransmit>();
            lPartytype = dt.Rows.Cast<DataRow>().Select(R =>
                     new TcsTradeTransmit
                     {
                         receiptno = R.Field<Int32>("Receiptno"),
                         FilePath = R.Field<string>("FilePath"),
                         FtpUrl = R.Field<string>("FtpUrl"),
                         Port = R.Field<string>("Port"),
                         UserName = R.Field<string>("UserName"),
                         Password = R.Field<string>("Password"),
                         RootPath = R.Field<string>("RootPath"),
                     }).ToList();

            return lPartytype;
        }
    }
}
