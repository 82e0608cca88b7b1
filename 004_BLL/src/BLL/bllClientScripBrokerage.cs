/*
 * Serves client-scrip brokerage data to callers, in a general form and a per-device form. Each
 * public method records an option-history entry or checks roles where needed, then asks the data
 * layer for a DataSet or DataTable. It maps the rows into Model lists through the private to…
 * helpers and packs those lists into a compressed clsZipFile with Compressor. The print path
 * writes either an XML file or a formatted ledger file and zips that file instead. Updates go
 * straight to the data layer, and an error reply is turned into an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DAL;
using System.Data;
using System.IO;
using Model;
using AldeRia.bll;

namespace BLL
{
    public class bllClientScripBrokerage : BllDisposable
    {
        /// <summary>
        /// Set once by the constructor. Every DAL object created here gets this user, and the firm
        /// number, financial year and company name are read from it for queries and report headers.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        public bllClientScripBrokerage(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// The role check and history call run before any data is read. The device string picks
        /// both the role codes and the data-layer query, where "GEN" means the general brokerage.
        /// On return, RoleButton holds the add/edit/delete role results, and vCount and vMaxBrok
        /// come from the data layer.
        /// </summary>
        public clsZipFile GetClientScripView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcScripCode, string lcDevice, string tcOptionType, out int vCount, out double vMaxBrok, out string[] RoleButton)
        {
            // The task code includes the option type, so a value of "EQ" gives "LDEQSCRIPBRKVIEW".
            string lcTask = "LD" + tcOptionType + "SCRIPBRKVIEW";

            new dalLDClassLibrary(CurrUserObj).OptionHistory("UserRolesChk", lcTask, 17, "VIEW", "CLIENT", "", 0, true);

            // The out parameters must be assigned on every path. These zeros and the null hold
            // only until the data-layer call below overwrites them.
            vCount = 0;
            vMaxBrok = 0;
            RoleButton = null;

            // added for Device based Brokerage
            if (lcDevice == "GEN")
                RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("LDCLNTSCRIPBRKA", "LDCLNTSCRIPBRKE", "LDCLNTSCRIPBRKD");
            else
                RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("LDCLNTSCRDEVBRKA", "LDCLNTSCRDEVBRKE", "LDCLNTSCRDEVBRKD");



            // Both branches assign ds, so it is never null when the tables are read below.
            DataSet ds = null;
            if (lcDevice == "GEN")
                ds = new dalClientScripBrokerage(CurrUserObj).GetClientScripBrokerageView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcScripCode, out vCount, out vMaxBrok);
            else if (lcDevice != "GEN")
                ds = new dalClientScripBrokerage(CurrUserObj).GetClientScripBrokerageDeviceView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcScripCode, lcDevice, out vCount, out vMaxBrok);

            List<Model.ListContainer> zipCollection = new List<ListContainer>();


            List<Model.GetClientScripBrokerage> getClientScripBrokerage = toGetClientScripBrokerage(ds.Tables[0]);

            // A second table holds the slab details. When the data layer returns only one table,
            // this stays null and a null entry is still compressed. The container therefore always
            // has two entries, in the order brokerage and then details, and callers can rely on
            // that order.
            List<Model.GetClientScripDetails> GetClientScripDetails = null;
            if (ds.Tables.Count == 2)
                GetClientScripDetails = toGetClientScripDetails(ds.Tables[1]);


            // Each list is serialised by ExeByte and gathered into one container collection before
            // the whole collection is compressed.
            zipCollection = Compressor.AddCollection(new[] { Compressor.ExeByte(getClientScripBrokerage), Compressor.ExeByte(GetClientScripDetails) });

            return Compressor.Execute<List<Model.ListContainer>>(zipCollection);
        }

        /// <summary>
        /// Maps one row per client-scrip pair. The OwnCode and OwnName columns become CLIENTCODE
        /// and CLIENTNAME. An empty table gives an empty list, not null.
        /// </summary>
        private List<Model.GetClientScripBrokerage> toGetClientScripBrokerage(DataTable tablename)
        {
            List<Model.GetClientScripBrokerage> getClientScripBrokerage = null;

            try
            { getClientScripBrokerage = tablename.Rows.Cast<DataRow>().Select(x => new Model.GetClientScripBrokerage()
            {
                CLIENTCODE = bllBase.String(x["OwnCode"], true),
                CLIENTNAME= bllBase.String(x["OwnName"], true),
                BRCODE = BLLConverter.GetString(x, "BRCODE"),
                SCRIPCODE = bllBase.String(x["SCRIPCODE"], true),
                SCRIPNAME = bllBase.String(x["SCRIPNAME"], true),
                DESCRIPTION= BLLConverter.GetString(x, "DESCRIPTION"),
                CDEVICE= BLLConverter.GetString(x, "CDEVICE"),
                NROWNUMBER = BLLConverter.GetInt32(x, "NROWNUMBER")
            }).ToList();
            }
            finally
            { }

            return getClientScripBrokerage;
        }

        /// <summary>
        /// Maps the slab rows of the second table. Each row carries a range from STARTS to ENDRS,
        /// rate and amount pairs, and ROWID, which callers can use to identify the row to update.
        /// </summary>
        private List<Model.GetClientScripDetails> toGetClientScripDetails(DataTable tablename)
        {
            List<Model.GetClientScripDetails> getClientScripDetails = null;

            try
            {
                getClientScripDetails = tablename.Rows.Cast<DataRow>().Select(x => new Model.GetClientScripDetails()
                {
                    CLIENTCODE = bllBase.String(x["OwnCode"], true),
                    SCRIPCODE = bllBase.String(x["SCRIPCODE"], true),
                    STARTS = BLLConverter.GetDouble(x, "STARTS"),
                    ENDRS = BLLConverter.GetDouble(x, "ENDRS"),
                    BROKRATE = BLLConverter.GetDouble(x, "BROKRATE"),
                    BROKRS = BLLConverter.GetString(x, "BROKRS"),
                    DBROKRATE = BLLConverter.GetDouble(x, "DBROKRATE"),
                    DBROKRS = BLLConverter.GetString(x, "DBROKRS"),
                    VSQUARE = BLLConverter.GetDouble(x, "VSQUARE"),
                    VSQAURERS = BLLConverter.GetString(x, "VSQAURERS"),
                    OPENPOS = BLLConverter.GetDouble(x, "OPENPOS"),
                    OPPOSRS = BLLConverter.GetString(x, "OPPOSRS"),
                    ROWID = BLLConverter.GetString(x, "ROWID")
                }).ToList();
            }
            finally
            { }

            return getClientScripDetails;
        }

        /// <summary>
        /// Turns each row's MAXBROKALLOWED value into a one-field model.
        /// </summary>
        private List<Model.GetClientScripMaxBrokAllowed> toClientScripBrokerageMaxBrkallwd(DataTable tablename)
        {
            List<Model.GetClientScripMaxBrokAllowed> getClientScripBrokerageMaxBrkallwd = null;

            try
            {
                getClientScripBrokerageMaxBrkallwd = tablename.Rows.Cast<DataRow>().Select(x => new Model.GetClientScripMaxBrokAllowed()
                {
                    MAXBROKALLOWED = bllBase.Double(x["MAXBROKALLOWED"])            
                }).ToList();
            }
            finally
            { }

            return getClientScripBrokerageMaxBrkallwd;
        }

        /// <summary>
        /// The data layer returns "T" on success. Any other reply is passed to ErrorHelper. When it
        /// reports an error, the description is thrown as a plain Exception. When it does not, the
        /// raw reply is returned to the caller unchanged.
        /// </summary>
        public string GetClientScripBrokerageUpdate(Model.ClientScripBrokerageParam vClientScripBrokerageParam, string UserAction, string tcOptionType)
        {
            string lcResult = new dalClientScripBrokerage(CurrUserObj).GetClientScripBrokerageUpdate(vClientScripBrokerageParam, UserAction, tcOptionType);

            string lcErrorDescription = string.Empty;
            if (lcResult != "T" && ErrorHelper.HasError(lcResult, out lcErrorDescription))
            {
                throw new Exception(lcErrorDescription);
            }
            return lcResult;
        }
        /// <summary>
        /// Works like the view method's history step, then browses by filter strings. "GEN" uses
        /// the general browse and any other device name uses the device browse. p_Error is passed
        /// by ref so the data layer's message reaches the caller.
        /// </summary>
        public clsZipFile GetClientScripBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, string lcDeviceNM, ref string p_Error)
        {
            string lcTask = "LD" + tcOptionType + "SCRIPBRKVIEW";
            string lcEventName = "UserRolesChk";
            int lnEventNo = 17;
            new dalLDClassLibrary(CurrUserObj).OptionHistory(lcEventName, lcTask, lnEventNo, "VIEW", "CLIENT", "", 0, true);



            DataTable dt = null;
            if (lcDeviceNM == "GEN")  // Added for Device Based Brokerage
                dt = new dalClientScripBrokerage(CurrUserObj).GetClientScripBrokerageBrowse(tcMainstring, tcSubstring, ref p_Error);
            else
                dt = new dalClientScripBrokerage(CurrUserObj).GetClientScripDeviczalriFenageBrowse(tcMainstring, tcSubstring, ref p_Error);

            // Both browse queries are mapped with the same helper, so they must return the columns
            // it reads.
            List<Model.GetClientScripBrowse> FuturechequeBrowse = toGetClientScripBrowse(dt);


            List<Model.ListContainer> zipCollection = new List<ListContainer>();
            zipCollection = Compressor.AddCollection(new[] { Compressor.ExeByte(FuturechequeBrowse) });
            return Compressor.Execute<List<Model.ListContainer>>(zipCollection);
        }

        /// <summary>
        /// Looks up client or scrip names by search type and code. It returns a single-list
        /// container, and no role or history call is made.
        /// </summary>
        public clsZipFile GetClientScripnName(string tcSearchType, string tcSearchCode)
        {
            DataTable dt = null;
            dt = new dalClientScripBrokerage(CurrUserObj).GetClientScripName(tcSearchType, tcSearchCode);

            List<Model.GetClientScripName> GetClientScripnName = toGetClientScripName(dt);

            List<Model.ListContainer> zipCollection = new List<ListContainer>();
            zipCollection = Compressor.AddCollection(new[] { Compressor.ExeByte(GetClientScripnName) });
            return Compressor.Execute<List<Model.ListContainer>>(zipCollection);
        }

        /// <summary>
        /// Maps the search results, including branch, group, valuation factor, position limit and
        /// status. The status is read from the CLIENTSTATUS column.
        /// </summary>
        private List<Model.GetClientScripName> toGetClientScripName(DataTable tablename)
        {
            List<Model.GetClientScripName> GetClientScripnName = null;

            try
            {
                GetClientScripnName = tablename.Rows.Cast<DataRow>().Select(x => new Model.GetClientScripName()
                {
                    SEARCHCODE = BLLConverter.GetString(x, "SEARCHCODE"),
                    SEARCHNAME = BLLConverter.GetString(x, "SEARCHNAME"),
                    SEARCHBRANCH = BLLConverter.GetString(x, "SEARCHBRANCH"),
                    SEARCHBRANCHNAME = BLLConverter.GetString(x, "SEARCHBRANCHNAME"),
                    ISINCODE = BLLConverter.GetString(x, "COUNTRY"),
                    CGROUPCODE = BLLConverter.GetString(x, "CGROUPCODE"),
                    NVALFACTOR = BLLConverter.GetDouble(x, "NVALFACTOR"),
                    NMAXPOSITIONLIMIT = BLLConverter.GetDouble(x, "NMAXPOSITIONLIMIT"),
                    crealfamilycode = BLLConverter.GetString(x, "crealfamilycode"),
                    clocationcode = BLLConverter.GetString(x, "clocationcode"),
                    cStatus = BLLConverter.GetString(x, "CLIENTSTATUS")
                }).ToList();
            }
            finally
            { }

            return GetClientScripnName;
        }

        /// <summary>
        /// Always uses the general browse, whatever the device, and makes no history call. The
        /// error text stays local, so the caller never sees it.
        /// </summary>
        public clsZipFile SearchClientScripBrokerage(string lcSearchstring, string lcSubString)
        {
            string p_Error=string.Empty;

            DataTable dt = new dalClientScripBrokerage(CurrUserObj).GetClientScripBrokerageBrowse(lcSearchstring, lcSubString, ref p_Error);

            List<Model.GetClientScripBrowse> FuturechequeBrowse = toGetClientScripBrowse(dt);

            List<Model.ListContainer> zipCollection = new List<ListContainer>();
            zipCollection = Compressor.AddCollection(new[] { Compressor.ExeByte(FuturechequeBrowse) });
            return Compressor.Execute<List<Model.ListContainer>>(zipCollection);
        }

        /// <summary>
        /// Each row holds both the client-scrip identity and its brokerage slab, so the browse grid
        /// needs one table rather than the two used by the view.
        /// </summary>
        private List<Model.GetClientScripBrowse> toGetClientScripBrowse(DataTable tablename)
        {
            List<Model.GetClientScripBrowse> FuturechequeBrowse = null;

            try
            {
                FuturechequeBrowse = tablename.Rows.Cast<DataRow>().Select(x => new Model.GetClientScripBrowse()
                {
                    CLIENTCODE = bllBase.String(x["OwnCode"], true),
                    CLIENTNAME = bllBase.String(x["OwnName"], true),
                    SCRIPCODE = bllBase.String(x["SCRIPCODE"], true),
                    SCRIPNAME = bllBase.String(x["SCRIPNAME"], true),
                    DESCRIPTION = BLLConverter.GetString(x, "DESCRIPTION"),
                    CDEVICE = BLLConverter.GetString(x, "CDEVICE"),
                    STARTS = BLLConverter.GetDouble(x, "STARTS"),
                    ENDRS = BLLConverter.GetDouble(x, "ENDRS"),
                    BROKRATE = BLLConverter.GetDouble(x, "BROKRATE"),
                    BROKRS = BLLConverter.GetString(x, "BROKRS"),
                    DBROKRATE = BLLConverter.GetDouble(x, "DBROKRATE"),
                    DBROKRS = BLLConverter.GetString(x, "DBROKRS"),
                    VSQUARE = BLLConverter.GetDouble(x, "VSQUARE"),
                    VSQAURERS = BLLConverter.GetString(x, "VSQAURERS"),
                    OPENPOS = BLLConverter.GetDouble(x, "OPENPOS"),
                    OPPOSRS = BLLConverter.GetString(x, "OPPOSRS")
                }).ToList();
            }
            finally
            { }

            return FuturechequeBrowse;
        }

        /// <summary>
        /// Builds one of three query shapes from the search string and runs it as raw SQL. Single
        /// quotes in the search text are doubled so the text stays inside the LIKE literal. A null
        /// search string throws at ToUpper before any query is built.
        /// </summary>
        public clsZipFile getClientScripCompany(string lcSearchstring, string lcSubString)
        { 
            DataTable dt = null;
            string lcwhere = "";
            // The test is case-insensitive and matches anywhere in the string, so "sd", "SD" and
            // "RSD1" all take the scrip branch.
            if(lcSearchstring.ToUpper().Contains("SD"))
            {
                // A bare "SD" becomes empty, which makes the filter LIKE '%%' and matches every
                // scrip of the firm. "RSD1" stays as it is and gives LIKE '%RSD1%'.
                lcSearchstring = lcSearchstring == "SD" ? "" : lcSearchstring;
                lcwhere += "select scrip_cd 'CLIENTCODE',scrip_cd 'scrip_cd' from " ;
                lcwhere += "scmast_mystar where nvl(serial_number,0) > "+0;  
                lcwhere = lcwhere + " and FIRM_NO = "+CurrUserObj.FirmNumber+" and (exch_code||','||scrip_cd||','||scrip_name||','||short_name ) like '%"; 
                lcwhere = lcwhere + lcSearchstring.Replace("'", "''")+"%'";
            }
            else if (lcSearchstring == "OPTREP_LEDOWN_SEARCH")
            {
                lcwhere += "select '.' 'CLIENTCODE', '.' 'scrip_cd' from dual";
                lcwhere = lcwhere + " union select '*' 'OOWNCODE',trim('-ALL') 'FIBSACCT' from allregistrstn.accountinfo where allregistrstn.accountinfo.firm_no=" + CurrUserObj.FirmNumber;
            }
            else
            {
                // The default branch joins account info, owner information and account type for
                // the current firm. It leaves out the CLEAR and +++ codes, keeps only rows whose
                // exchflg is 'L', and matches the search text anywhere in the owner code.
                lcwhere +=" select allregistrstn.accountinfo.oownschcode oowncode,";
                lcwhere = lcwhere + " allregistrstn.ownerinformation.fibsacct fibsacct";
                lcwhere = lcwhere + " ,accounttype.demat,allregistrstn.ownerinformation.city,allregistrstn.ownerinformation.state";
                lcwhere = lcwhere + " ,allregistrstn.ownerinformation.country,allregistrstn.ownerinformation.category from";
                lcwhere = lcwhere + " allregistrstn.accountinfo,allregistrstn.ownerinformation ,registrars.accounttype";
                lcwhere = lcwhere + " where accountinfo.oownschcode = ownerinformation.fibsacct and accountinfo.fibsacct <> '+++'";
                lcwhere  = lcwhere + " and accounttype.fibsaccttype = allregistrstn.ownerinformation.fibsaccttype AND";
                lcwhere = lcwhere + " allregistrstn.accountinfo.firm_no=" + CurrUserObj.FirmNumber + "";
                lcwhere += " and accountinfo.oownschcode not in ('CLEAR','+++') and allregistrstn.ownerinformation.exchflg='L' and accountinfo.oownschcode like '%";
                lcwhere = lcwhere + lcSearchstring.Replace("'", "''") + "%'";
                // An empty or blank search matches every owner, so rownum caps the result at 25
                // rows. A non-empty search has no cap.
                if(string.IsNullOrWhiteSpace(lcSearchstring))
                {
                    lcwhere += " and rownum <= 25";
                }
            }
            dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcwhere);

            List<Model.GetClientScripCompany> GetClientScripCompany = toGetClientScripCompany(dt);

            List<Model.ListContainer> zipCollection = new List<ListContainer>();
            zipCollection = Compressor.AddCollection(new[] { Compressor.ExeByte(GetClientScripCompany) });
            return Compressor.Execute<List<Model.ListContainer>>(zipCollection);
        }

        /// <summary>
        /// The three query shapes return different columns. Each property is read only when its
        /// column exists and is "" otherwise, so no shape makes the mapper throw on a missing
        /// column.
        /// </summary>
        private List<Model.GetClientScripCompany> toGetClientScripCompany(DataTable tablename)
        {
            List<Model.GetClientScripCompany> GetClientScripCompany = null;

            try
            {
                GetClientScripCompany = tablename.Rows.Cast<DataRow>().Select(x => new Model.GetClientScripCompany()
                {
                    OOWNCODE = tablename.Columns.Contains("OOWNCODE") ? bllBase.String(x["OOWNCODE"], true) : "",
                    FIBSACCT = tablename.Columns.Contains("FIBSACCT") ? bllBase.String(x["FIBSACCT"], true) : "",
                    DEMAT = tablename.Columns.Contains("DEMAT") ? bllBase.String(x["DEMAT"], true) : "",
                    CITY = tablename.Columns.Contains("CITY") ? bllBase.String(x["CITY"], true) : "",
                    STATE = tablename.Columns.Contains("STATE") ? bllBase.String(x["STATE"], true) : "",
                    COUNTRY = tablename.Columns.Contains("COUNTRY") ? bllBase.String(x["COUNTRY"], true) : "",
                    CATEGORY = tablename.Columns.Contains("CATEGORY") ? bllBase.String(x["CATEGORY"], true) : ""
                }).ToList();
            }
            finally
            { }

            return GetClientScripCompany;
        }


        /// <summary>
        /// Produces a print file for the brokerage browse. tnFileType 2 gives an XML file, 0 gives
        /// a .PP report and any other value gives a .TXT report. Null is returned when the query
        /// finds no rows. p_OutputType carries the XML file name and is otherwise "".
        /// </summary>
        public clsZipFile GetDosClientScripBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, string tcOptionType, out string p_OutputType)
        {
            try
            {
                // The task code is built from the full option type before the split below, so a
                // value such as "LD-GEN" still puts the whole string into the default task name.
                string lcTask = "LD" + tcOptionType + "SCRIPBRKVIEW";
                string lcEventName = "UserRolesChk";
                int lnEventNo = 17;

                // Only the part after the first '-' is kept when a dash is present, so "X-GEN"
                // becomes "GEN". A value without a dash is kept as it is.
                string[] lcA = tcOptionType.Split('-');
                if (lcA != null) { if (lcA.Length >= 2) tcOptionType = lcA[1]; }

                // The general option logs under a fixed task and event instead of the per-option
                // ones.
                if (tcOptionType == "GEN")
                {
                    lcTask = "LDSCRIPBRKVIEW";
                    lcEventName = "FilePricePrint";
                    lnEventNo = 3039;
                }

                new dalLDClassLibrary(CurrUserObj).OptionHistory(lcEventName, lcTask, lnEventNo, "PRINT", "BROKERAGE", "", 0, true);

                string lcReport = "";

                DataTable dt = new DataTable();

                // The device query gets the reduced option type as its second filter. lcReport
                // receives any error text but is not read afterwards.
                if (tcOptionType == "GEN")
                    dt = new dalClientScripBrokerage(CurrUserObj).GetClientScripBrokerageBrowse(tcMainstring, "", ref lcReport);
                else
                    dt = new dalClientScripBrokerage(CurrUserObj).GetClientScripDeviczalriFenageBrowse(tcMainstring, tcOptionType, ref lcReport);

                // Type 2 writes the table to XML under a new GUID name and returns that name
                // through p_OutputType, so the caller can find the file inside the zip.
                if (tnFileType == 2)
                {
                    if (dt.Rows.Count != 0)
                    {
                        string lcTempFile = "";
                        lcTempFile = System.Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dt, lcTempFile);
                        p_OutputType = lcTempFile;
                        return ServerZip.fnZipData(lcTempFile);
                    }
                }
                else
                {
                    if (dt.Rows.Count != 0)
                    {
                        // The ledger writer needs the template, the output name, the copy count
                        // and the header values set before PrintBody. Its output file is then the
                        // file that gets zipped.
                        DosClientScripBrokerage.Ledger loLedger = new DosClientScripBrokerage.Ledger(CurrUserObj);

                        loLedger.tcReportselect = (tnFileType == 0 ? "ALL_CLIENT_SCRIP_BROK.PP" : "ALL_CLIENT_SCRIP_BROK.TXT");
                        // Only the file-name part of tcfilename is kept and ".DAT" is added, so
                        // "C:\out\brok" becomes "brok.DAT". A blank name falls back to
                        // bllBase.getFileName().
                        loLedger.tcOutputfile = (string.IsNullOrWhiteSpace(tcfilename) ? bllBase.getFileName() : Path.GetFileName(tcfilename)) + ".DAT";

                        loLedger.tnTotcopies = tncopies; loLedger.tnEntireexchange = 0;
                        loLedger.gcFinancialyear = CurrUserObj.FinancialYear;
                        loLedger.gcFirmname = CurrUserObj.CompanyName;
                        loLedger.PrintBody(dt);

                        p_OutputType = "";
                        return ServerZip.fnZipData(loLedger.tcOutputfile);
                    }
                }
                // This point is reached only when the table has no rows, for any file type.
                p_OutputType = "";
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs the general browse and returns the raw table without compression. tcOrderBy is
        /// passed in the second filter position, and the error text is dropped.
        /// </summary>
        public DataTable getClientScripBrokerageForPrinting(string tcFilterString, string tcOrderBy)
        {
            string p_Error = string.Empty;
            DataTable dt = new dalClientScripBrokerage(CurrUserObj).GetClientScripBrokerageBrowse( tcFilterString,tcOrderBy, ref p_Error);
            return dt;
        }
    }
}
