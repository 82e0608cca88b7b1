/*
 * Reads and maintains charge exception records for the current user's firm in an Oracle database.
 * Rows come from TBLCHARGES_MST joined to TBLCHARGES_TRN, and to SECURITY_MST in some modes. Each
 * public method switches on an option string: "SCRIP", "ALL", or anything else for the
 * exchange-wise mode. The listing and search methods build SQL text that numbers rows with
 * ROW_NUMBER so callers can page by record number. The update method either runs a CALL statement
 * in a transaction on the connection held by the shared _LDCommon object, or runs a package stored
 * procedure through the Enterprise Library database, and reports the outcome as a message string.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Model;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Types;
using Oracle.ManagedDataAccess.Client;


namespace DAL
{
    /// <summary>
    /// Data access for the three charge exception screens; every instance is bound to the user
    /// passed to the constructor, and every query filters on that user's FirmNumber.
    /// </summary>
    public class dalScripChargesException : DalDispose
    {
        /// <summary>
        /// Enterprise Library database used for the listing query and for the "ALL" and
        /// exchange-wise stored procedure calls.
        /// </summary>
        private Database _database;

        // The first-rows limit of a listing that is not of all records (the older copy appends the same text).
        private const string Condition = " AND ROWNUM <= 100";

        /// <summary>
        /// Backing field for CurrUserObj; its FirmNumber and Country feed every query built below.
        /// </summary>
        private Model.modUser _CurrUserObj;
        /// <summary>
        /// Shared helper object; the SCRIP update path takes its gcConn for the transaction, and
        /// the search reads its gcErrormessage after running a query.
        /// </summary>
        Ldcommon.ldclasslibrary _LDCommon = null;
        /// <summary>
        /// All setup happens here, so a method can run as soon as the object exists; the user must
        /// be set before the next two calls because both read it.
        /// </summary>
        public dalScripChargesException(Model.modUser vCurrUserObj)
        {
         
            _LDCommon = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;

            // The database is chosen per user, so two instances built for different users may
            // target different databases.
            _database = DBHelper.GetDatabase(CurrUserObj);


            // _LDCommon is passed in so that its connection state is prepared before the SCRIP
            // update path uses _LDCommon.gcConn.
            string lcsettlementdept = DBConnection.Initconnection(CurrUserObj, _LDCommon, "");

            

        }


        /// <summary>
        /// Private, so the bound user can only be changed from inside this class.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        /// <summary>
        /// Builds one of three listing queries, picked by tcOption, and runs it into a DataSet. A
        /// null vRecordnumber gives a first page, capped by Condition unless AllRecords is true. A
        /// value gives either a search (SearchRecord) or the rows from that record number onward.
        /// Count is set to zero and not changed afterwards. Exceptions from the database propagate
        /// after the command is disposed.
        /// </summary>
        public DataSet GetScripChgsException(int? vRecordnumber, Boolean AllRecords, out int Count, Boolean SearchRecord, string lcExchCode, string lcScripCode, DateTime ldStart_date, string tcOption)

        {
            DataSet ds = new DataSet();
            DbCommand cmd =null ;
            string selectQuery = string.Empty;
            // A null Country becomes "ALL". Only the exchange-wise branch uses this, as a LIKE
            // pattern with no wildcard, so it matches a code equal to the text unless the text
            // contains % or _.
            string lccountry = (CurrUserObj.Country == null) ? "ALL" : CurrUserObj.Country;
            try
            {
                // The out parameter has to be assigned before any path can leave the method,
                // including a thrown exception.
                Count = 0;

                if (tcOption == "SCRIP")
                {
                    selectQuery = "SELECT * FROM ";
                    selectQuery += "(SELECT ROW_NUMBER() ";
                    // RecNumber numbers the joined rows in this order; paging below compares
                    // against it, so changing the ORDER BY changes which rows each page holds.
                    selectQuery += "OVER(ORDER BY LC.ICEXCHCODE, LC.ICSCRIPCODE, LC.DSTARTDATE, LC.ICBOOKTYPECODE DESC) As RecNumber,";
                    selectQuery += "LC.ICFIRMNUMBER, LC.ICFINANCIALYEAR, LC.ICEXCHCODE, LC.ICSCRIPCODE, LC.DSTARTDATE, ";
                    selectQuery += "LC.DENDDATE, LCD.ICCHARGECODE, LCD.ICBOOKTYPECODE, LCD.NPURCHASERATE, LCD.NONLYLEDGERCREDIT,";
                    selectQuery += "LCD.NBLOCKPERCENTAGE, LCD.NCUTOFFRATE, LCD.ICCUTOFFTIME, LCD.DRECORDDATE, LCD.NONLYPOACLIENTS ";
                    selectQuery += "FROM TBLCHARGES_MST LC ";
                    selectQuery += "LEFT JOIN TBLCHARGES_TRN LCD ";
                    selectQuery += "ON LC.ICEXCHCODE = LCD.ICEXCHCODE ";
                    selectQuery += "AND LC.ICSCRIPCODE =  LCD.ICSCRIPCODE ";
                    // Both sides go through TO_DATE with the same mask, so master and detail rows
                    // pair on the start date as converted rather than on the raw column values.
                    selectQuery += "AND TO_DATE(LC.DSTARTDATE,'DD-MM-YYYY') = TO_DATE(LCD.DSTARTDATE,'DD-MM-YYYY') ";

                    // No record number means a first-page or full listing, not a page taken from a
                    // given position.
                    if (!vRecordnumber.HasValue)
                    {
                        selectQuery += "WHERE LC.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";

                        // After the LEFT JOIN, this keeps master rows that have no matching detail
                        // row (all LCD columns are null) as well as detail rows whose book type is
                        // null.
                        selectQuery += " AND LCD.ICBOOKTYPECODE is NULL ";

                        // Condition is appended inside the numbered subquery, so it limits the
                        // rows before the outer SELECT sees them.
                        if (!AllRecords)
                            selectQuery += Condition;

                        // The firm filter is handed to DBHelper.QueryCreator as a separate
                        // fragment, and the text that helper returns becomes the whole query.
                        selectQuery = DBHelper.QueryCreator(selectQuery, " AND LC.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'");
                    }

                    else
                    {
                        // In the SCRIP mode, a search only closes the subquery on the firm filter,
                        // so every firm row is returned with its RecNumber and the book type
                        // filter is not applied.
                        if (SearchRecord)
                        {
                            // The closing parenthesis ends the subquery opened by "SELECT * FROM
                            // (", and no outer WHERE follows.
                            selectQuery += "WHERE LC.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "' )";
                        }
                        else
                        {
                            selectQuery += "WHERE LC.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                          
                            selectQuery += " AND LCD.ICBOOKTYPECODE is NULL ";

                            // Paging: with vRecordnumber 101 the outer query returns RecNumber
                            // 101, 102 and so on, up to the end of the numbered set.
                            selectQuery += " ) WHERE RecNumber >=  " + vRecordnumber.ToString();
                        }
                    }
                  
                }
                else if (tcOption == "ALL")
                {
                    // The ALL mode adds SM_SHORT_NAME and orders by the security's scrip and
                    // series codes.
                    selectQuery = "SELECT * FROM ";
                    selectQuery += "(SELECT ROW_NUMBER() ";
                    selectQuery += "OVER(ORDER BY SM.SM_SCRIP_CD,SM.SM_SERIES_CD, LC.DSTARTDATE, LC.ICBOOKTYPECODE DESC) As RecNumber,";
                    selectQuery += "LC.ICFIRMNUMBER, LC.ICFINANCIALYEAR, LC.ICEXCHCODE, LC.ICSCRIPCODE, LC.DSTARTDATE, ";
                    selectQuery += "LC.DENDDATE, LCD.ICCHARGECODE, LCD.ICBOOKTYPECODE, LCD.NPURCHASERATE, LCD.NONLYLEDGERCREDIT,";
                    selectQuery += "LCD.NBLOCKPERCENTAGE, LCD.NCUTOFFRATE, LCD.ICCUTOFFTIME, LCD.DRECORDDATE, LCD.NONLYPOACLIENTS, SM.SM_SHORT_NAME ";
                    selectQuery += "FROM TBLCHARGES_MST LC ";
                    // The INNER JOIN drops charge rows whose exchange and scrip codes have no
                    // SECURITY_MST entry, unlike the LEFT JOIN used by the exchange-wise mode.
                    selectQuery += "INNER JOIN SECURITY_MST SM ON SM.SM_EXCH_CD = LC.ICEXCHCODE AND SM.SM_SCRIP_CD = LC.ICSCRIPCODE ";
                    selectQuery += "LEFT JOIN TBLCHARGES_TRN LCD ";
                    // Here the firm test also sits in the join condition, as well as in the WHERE
                    // clause added below.
                    selectQuery += "ON LC.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "' AND LC.ICEXCHCODE = LCD.ICEXCHCODE ";
                    selectQuery += "AND LC.ICSCRIPCODE =  LCD.ICSCRIPCODE ";
                    selectQuery += "AND TO_DATE(LC.DSTARTDATE,'DD-MM-YYYY') = TO_DATE(LCD.DSTARTDATE,'DD-MM-YYYY') ";

                    // Same three-way split as the SCRIP mode: first page, search, or page from a
                    // record number.
                    if (!vRecordnumber.HasValue)
                    {
                        selectQuery += "WHERE LC.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";


                        selectQuery += " AND LCD.ICBOOKTYPECODE is NULL ";

                        if (!AllRecords)
                            selectQuery += Condition;

                        selectQuery = DBHelper.QueryCreator(selectQuery, " AND LC.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'");
                    }

                    else
                    {
                        // An ALL search filters on scrip code and start date but not on exchange
                        // code.
                        if (SearchRecord)
                        {
                            selectQuery += "WHERE LC.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";

                            selectQuery += " AND LCD.ICBOOKTYPECODE is NULL ";

                            // A leading % makes this match codes that end with the given text. For
                            // example, "BC" matches "ABC", and a null or empty code gives '%',
                            // which matches every code. Quotes are doubled so the text stays one
                            // SQL literal.
                            selectQuery += " AND UPPER(LC.ICSCRIPCODE) LIKE '%" + (lcScripCode ?? string.Empty).Replace("'", "''") + "'";
                            // The date is written in the current culture's short month form and
                            // compared as text to the column, so the match depends on how the
                            // database converts that literal.
                            selectQuery += " AND LC.DSTARTDATE = '" + ldStart_date.ToString("dd-MMM-yyyy") + "' )";

                        }
                        else
                        {
                            // The non-search ALL page: firm and book type filters, then the
                            // RecNumber cut-off outside the subquery.
                            selectQuery += "WHERE LC.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";

                            selectQuery += " AND LCD.ICBOOKTYPECODE is NULL ";

                            selectQuery += " ) WHERE RecNumber >=  " + vRecordnumber.ToString();
                        }
                    }
                  
                }


                else
                {
                    // Every tcOption value other than "SCRIP" and "ALL" falls into this
                    // exchange-wise query.
                    selectQuery = "SELECT * FROM ";
                    selectQuery += "(SELECT ROW_NUMBER() ";
                    // This ORDER BY starts with the security type and asset class codes, which
                    // come from the LEFT JOIN to SECURITY_MST added below; for rows with no
                    // security match those values are null.
                    selectQuery += "OVER(ORDER BY SM.SM_EXCH_SEC_TYP_CD,SM.SM_NSE_ASSET_CLS_CD,SM.SM_SCRIP_CD,SM.SM_SERIES_CD, LC.DSTARTDATE, LC.ICBOOKTYPECODE DESC) As RecNumber,";
                    selectQuery += "LC.ICFIRMNUMBER, LC.ICFINANCIALYEAR, LC.ICEXCHCODE, LC.ICSCRIPCODE, LC.DSTARTDATE, ";
                    selectQuery += "LC.DENDDATE, LCD.ICCHARGECODE, LCD.ICBOOKTYPECODE, LCD.NPURCHASERATE, LCD.NONLYLEDGERCREDIT,";
                    selectQuery += "LCD.NBLOCKPERCENTAGE, LCD.NCUTOFFRATE, LCD.ICCUTOFFTIME, LCD.DRECORDDATE, LCD.NONLYPOACLIENTS ";
                    selectQuery += "FROM TBLCHARGES_MST LC ";
                    selectQuery += "LEFT JOIN TBLCHARGES_TRN LCD ";
                    selectQuery += "ON LC.ICEXCHCODE = LCD.ICEXCHCODE ";
                    selectQuery += "AND LC.ICSCRIPCODE =  LCD.ICSCRIPCODE ";
                    selectQuery += "AND TO_DATE(LC.DSTARTDATE,'DD-MM-YYYY') = TO_DATE(LCD.DSTARTDATE,'DD-MM-YYYY') ";

                    // Unlike the ALL mode, this LEFT JOIN keeps charge rows that have no matching
                    // security.
                    selectQuery += "Left JOIN  SECURITY_MST SM ";
                    selectQuery += "ON   SM.SM_EXCH_CD  = LC.ICEXCHCODE AND SM.SM_SCRIP_CD = LC.ICSCRIPCODE ";
                    // Only security rows whose series effective date equals, or sorts after, the
                    // start date rendered by TO_CHAR can join.
                    selectQuery += "AND (SM.SM_SERIES_EFFEC_DATE = TO_CHAR(LC.DSTARTDATE,'dd-Mon-yyyy') OR   SM.SM_SERIES_EFFEC_DATE  >   TO_CHAR(LC.DSTARTDATE,'dd-Mon-yyyy') )";

                    if (!vRecordnumber.HasValue)
                    {
                        selectQuery += "WHERE LC.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";


                        selectQuery += "AND LCD.ICBOOKTYPECODE is NULL ";

                        if (!AllRecords)
                            selectQuery += Condition;

                        selectQuery = DBHelper.QueryCreator(selectQuery, " AND LC.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'");
                    }

                    else
                    {
                        if (SearchRecord)
                        {
                            selectQuery += "WHERE LC.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";

                            selectQuery += "AND LCD.ICBOOKTYPECODE is NULL ";

                            // The country filter is applied before the exchange and scrip suffix
                            // filters, so all three must hold together.
                            selectQuery += " AND UPPER(LC.ICEXCHCODE) LIKE   '" + lccountry + "'";
                            // A null exchange code is treated as empty, giving '%', so only the
                            // scrip and date filters narrow the result.
                            selectQuery += " AND UPPER(LC.ICEXCHCODE) LIKE '%" + (lcExchCode ?? string.Empty).Replace("'", "''") + "'";
                            selectQuery += " AND UPPER(LC.ICSCRIPCODE) LIKE '%" + (lcScripCode ?? string.Empty).Replace("'", "''") + "'";
                            selectQuery += " AND LC.DSTARTDATE = '" + ldStart_date.ToString("dd-MMM-yyyy") + "' )";

                        }
                        else
                        {
                            selectQuery += "WHERE LC.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";

                            selectQuery += "AND LCD.ICBOOKTYPECODE is NULL ";

                            // The exchange-wise page from a record number still applies the
                            // country filter, unlike the first-page branch above it.
                            selectQuery += " AND UPPER(LC.ICEXCHCODE) LIKE   '" + lccountry + "'";

                            selectQuery += " ) WHERE RecNumber >=  " + vRecordnumber.ToString();
                        }
                    }
                }

                

                // The finished SQL text runs as a plain text command on the Enterprise Library
                // database.
                cmd = _database.GetSqlStringCommand(selectQuery);

                // DBHelper adds two cursor parameters by these names to the command before it
                // runs.
                DBHelper.AddCursor(ref cmd, "ps_cursor");
                DBHelper.AddCursor(ref cmd, "ps_filextype");

                // The DataSet returned by the database replaces the empty one created at the
                // start.
                ds = _database.ExecuteDataSet(cmd);
            }
            finally
            {
                // cmd stays null if query building throws before the command exists, so the check
                // avoids disposing nothing.
                if (cmd != null)
                    cmd.Dispose();
            }

            return ds;
        }


        /// <summary>
        /// Runs a search whose extra filter and starting record come in as text. tcSubString is SQL
        /// appended inside the subquery after the fixed filters. tcMainString is a record number
        /// that closes the subquery and adds the RecNumber cut-off. Each mode logs a "Search" entry
        /// through OptionHistory before the query runs. An empty result raises an exception unless
        /// the helper's error message says otherwise.
        /// </summary>
        public DataTable SearchScripChgsException(string tcMainString, string tcSubString, string tcOption)
        {
            DataTable dt = null;
            // Computed for every mode, but none of the three queries below reads it.
            string lccountry = (CurrUserObj.Country == null) ? "ALL" : CurrUserObj.Country;

            string selectQuery = string.Empty;
            string msg = string.Empty;
            try
            {
                if (tcOption == "SCRIP")
                {
                    // Each mode logs under the same module name with its own menu id, and the
                    // update method uses the same id for the same mode.
                    string tcUserName = "SearchScripChgsException";
                    string tcModulename = "Charges";
                    int tcmenuID = 2958;
                    dalLDClassLibrary dalLDCL = new dalLDClassLibrary(CurrUserObj);
                    // The history entry is written before the query is built or run, so it is
                    // recorded even when the search later throws.
                    dalLDCL.OptionHistory(tcModulename, tcUserName, tcmenuID, "Search", "", "", 0, true, 1);


                    selectQuery = "SELECT * FROM ";
                    selectQuery += "(SELECT ROW_NUMBER() ";
                    selectQuery += "OVER(ORDER BY LC.ICEXCHCODE, LC.ICSCRIPCODE, LC.DSTARTDATE, LC.ICBOOKTYPECODE DESC) As RecNumber,";
                    selectQuery += "LC.ICFIRMNUMBER, LC.ICFINANCIALYEAR, LC.ICEXCHCODE, LC.ICSCRIPCODE, LC.DSTARTDATE, ";
                    selectQuery += "LC.DENDDATE, LCD.ICCHARGECODE, LCD.ICBOOKTYPECODE, LCD.NPURCHASERATE, LCD.NONLYLEDGERCREDIT,";
                    selectQuery += "LCD.NBLOCKPERCENTAGE, LCD.NCUTOFFRATE, LCD.ICCUTOFFTIME, LCD.DRECORDDATE, LCD.NONLYPOACLIENTS ";
                    selectQuery += "FROM TBLCHARGES_MST LC ";
                    selectQuery += "LEFT JOIN TBLCHARGES_TRN LCD ";
                    selectQuery += "ON LC.ICEXCHCODE = LCD.ICEXCHCODE ";
                    selectQuery += "AND LC.ICSCRIPCODE =  LCD.ICSCRIPCODE ";
                    selectQuery += "AND TO_DATE(LC.DSTARTDATE,'DD-MM-YYYY') = TO_DATE(LCD.DSTARTDATE,'DD-MM-YYYY') ";
                    selectQuery += "WHERE LC.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";


                    // No space separates this from the preceding quoted firm number; the resulting
                    // text is "...'AND ...", which Oracle reads as two tokens.
                    selectQuery += "AND LCD.ICBOOKTYPECODE is NULL ";


                    // The fragment is inserted verbatim, so it must be valid SQL that continues
                    // the inner WHERE clause, for example starting with AND.
                    if (!string.IsNullOrEmpty(tcSubString))
                    {
                        selectQuery += " " + tcSubString + " ";
                    }

                    // Without a start record, no closing parenthesis or RecNumber cut-off is added
                    // here.
                    if (!string.IsNullOrEmpty(tcMainString))
                    {
                        // long.Parse after Trim accepts " 101 " as 101, but non-numeric text
                        // throws a FormatException before any query runs.
                        selectQuery += " ) WHERE RecNumber >=" + long.Parse(tcMainString.Trim()) + " ";
                    }

                }
                else if (tcOption == "ALL")
                {
                    string tcUserName = "SearchScripChgsException";
                    string tcModulename = "Charges";
                    // Same menu id as the ALL case of the update method.
                    int tcmenuID = 2712;
                    dalLDClassLibrary dalLDCL = new dalLDClassLibrary(CurrUserObj);
                    dalLDCL.OptionHistory(tcModulename, tcUserName, tcmenuID, "Search", "", "", 0, true, 1);


                    selectQuery = "SELECT * FROM ";
                    selectQuery += "(SELECT ROW_NUMBER() ";
                    selectQuery += "OVER(ORDER BY SM.SM_SCRIP_CD,SM.SM_SERIES_CD, LC.DSTARTDATE, LC.ICBOOKTYPECODE DESC) As RecNumber,";
                    selectQuery += "LC.ICFIRMNUMBER, LC.ICFINANCIALYEAR, LC.ICEXCHCODE, LC.ICSCRIPCODE, LC.DSTARTDATE, ";
                    selectQuery += "LC.DENDDATE, LCD.ICCHARGECODE, LCD.ICBOOKTYPECODE, LCD.NPURCHASERATE, LCD.NONLYLEDGERCREDIT,";
                    selectQuery += "LCD.NBLOCKPERCENTAGE, LCD.NCUTOFFRATE, LCD.ICCUTOFFTIME, LCD.DRECORDDATE, LCD.NONLYPOACLIENTS, SM.SM_SHORT_NAME ";
                    selectQuery += "FROM TBLCHARGES_MST LC ";
                    // As in the listing, the INNER JOIN limits ALL results to charges with a
                    // matching security.
                    selectQuery += "INNER JOIN SECURITY_MST SM ON SM.SM_EXCH_CD = LC.ICEXCHCODE AND SM.SM_SCRIP_CD = LC.ICSCRIPCODE ";
                    selectQuery += "LEFT JOIN TBLCHARGES_TRN LCD ";
                    selectQuery += "ON LC.ICEXCHCODE = LCD.ICEXCHCODE ";
                    selectQuery += "AND LC.ICSCRIPCODE =  LCD.ICSCRIPCODE ";
                    selectQuery += "AND TO_DATE(LC.DSTARTDATE,'DD-MM-YYYY') = TO_DATE(LCD.DSTARTDATE,'DD-MM-YYYY') ";
                    selectQuery += "WHERE LC.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";


                    selectQuery += " AND LCD.ICBOOKTYPECODE is NULL ";


                    if (!string.IsNullOrEmpty(tcSubString))
                    {
                        selectQuery += " " + tcSubString + " ";
                    }

                    if (!string.IsNullOrEmpty(tcMainString))
                    {
                        selectQuery += " ) WHERE RecNumber >=" + long.Parse(tcMainString.Trim()) + " ";
                    }

                }
                else
                {
                    string tcUserName = "SearchScripChgsException";
                    string tcModulename = "Charges";
                    // Same menu id as the exchange-wise default case of the update method.
                    int tcmenuID = 1641;
                    dalLDClassLibrary dalLDCL = new dalLDClassLibrary(CurrUserObj);
                    dalLDCL.OptionHistory(tcModulename, tcUserName, tcmenuID, "Search", "", "", 0, true, 1);


                    selectQuery = "SELECT * FROM ";
                    selectQuery += "(SELECT ROW_NUMBER() ";
                    selectQuery += "OVER(ORDER BY SM.SM_EXCH_SEC_TYP_CD,SM.SM_NSE_ASSET_CLS_CD,SM.SM_SCRIP_CD,SM.SM_SERIES_CD, LC.DSTARTDATE, LC.ICBOOKTYPECODE DESC) As RecNumber,";
                    selectQuery += "LC.ICFIRMNUMBER, LC.ICFINANCIALYEAR, LC.ICEXCHCODE, LC.ICSCRIPCODE, LC.DSTARTDATE, ";
                    selectQuery += "LC.DENDDATE, LCD.ICCHARGECODE, LCD.ICBOOKTYPECODE, LCD.NPURCHASERATE, LCD.NONLYLEDGERCREDIT,";
                    selectQuery += "LCD.NBLOCKPERCENTAGE, LCD.NCUTOFFRATE, LCD.ICCUTOFFTIME, LCD.DRECORDDATE, LCD.NONLYPOACLIENTS ";
                    selectQuery += "FROM TBLCHARGES_MST LC ";
                    selectQuery += "LEFT JOIN TBLCHARGES_TRN LCD ";
                    selectQuery += "ON LC.ICEXCHCODE = LCD.ICEXCHCODE ";
                    selectQuery += "AND LC.ICSCRIPCODE =  LCD.ICSCRIPCODE ";
                    selectQuery += "AND TO_DATE(LC.DSTARTDATE,'DD-MM-YYYY') = TO_DATE(LCD.DSTARTDATE,'DD-MM-YYYY') ";

                    // Same security join as the exchange-wise listing, keeping charges with no
                    // security match.
                    selectQuery += "Left JOIN  SECURITY_MST SM ";
                    selectQuery += "ON   SM.SM_EXCH_CD  = LC.ICEXCHCODE AND SM.SM_SCRIP_CD = LC.ICSCRIPCODE ";
                    selectQuery += "AND (SM.SM_SERIES_EFFEC_DATE = TO_CHAR(LC.DSTARTDATE,'dd-Mon-yyyy') OR   SM.SM_SERIES_EFFEC_DATE  >   TO_CHAR(LC.DSTARTDATE,'dd-Mon-yyyy') )";


                    selectQuery += "WHERE LC.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";


                    selectQuery += "AND LCD.ICBOOKTYPECODE is NULL ";


                    if (!string.IsNullOrEmpty(tcSubString))
                    {
                        selectQuery += " " + tcSubString + " ";
                    }

                    if (!string.IsNullOrEmpty(tcMainString))
                    {
                        selectQuery += " ) WHERE RecNumber >=" + long.Parse(tcMainString.Trim()) + " ";
                    }

                }



                // A new dalLDClassLibrary for the current user runs the finished text into a
                // DataTable.
                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(selectQuery, true);
                // The message is read from this class's own _LDCommon instance right after the
                // query, and that text decides the branches below.
                msg = _LDCommon.gcErrormessage;

                // The single | evaluates both sides; the block is entered when there are no rows
                // or when any non-blank message exists.
                if (dt.Rows.Count <= 0 | !(string.IsNullOrWhiteSpace(msg)))
                {
                    // A message takes priority over the row count: ErrorHelper decides whether it
                    // counts as an error.
                    if (!(string.IsNullOrWhiteSpace(msg)))
                    {
                        // A message that ErrorHelper does not treat as an error returns the table
                        // as is, which may have zero rows.
                        if (ErrorHelper.HasError(msg))
                            throw new Exception("error");
                        else
                            return dt;
                    }
                    // Reached only with zero rows and a blank message, so an empty search result
                    // surfaces to callers as an exception.
                    msg = "error";
                    throw new Exception("error");
                }
            }
            finally
            {
            }

            return dt;
        }


        /// <summary>
        /// Applies an insert, update or delete to one charge exception record and returns a message
        /// instead of throwing. SCRIP uses a CALL statement inside an Oracle transaction on
        /// _LDCommon.gcConn. ALL and the default mode call procedures in PKG_CHARGES_SETTE through
        /// the Enterprise Library database. Each mode first writes a history entry describing the
        /// action.
        /// </summary>
        public string GetScripChgsExceptionUpdate(ScripChgsExceptionParam vScripChgsExceptionParam, string UserAction, string tcOption)
        {
            string returnStr = null;
            DbCommand cmd2 = null;
            try
            {
                // Matching is exact and case-sensitive. Any other action value skips the database
                // work and goes straight to the generic message below.
                if (UserAction == "Insert" | UserAction == "Update" | UserAction == "Delete")
                {

                    // Same option values as the read methods: "SCRIP", "ALL", and the default for
                    // anything else.
                    switch (tcOption)
                    {
                        case "SCRIP":
                            {
                                // The log text is built from icscripcode; the nested conditional
                                // maps Insert, Update and anything else (here only Delete) to the
                                // matching phrase.
                                string lcActionLog = "SCRIP WISE CHARGES MASTER SCRIP CODE : " + vScripChgsExceptionParam.icscripcode + ((UserAction == "Insert") ? "  HAS BEEN INSERTED " : ((UserAction == "Update") ? "  HAS BEEN UPDATED " : "  HAS BEEN DELETED ")) + "FROM THE MASTER";

                                string tcModulename = "Charges";
                                int tcmenuID = 2958;
                                dalLDClassLibrary dalLDCL = new dalLDClassLibrary(CurrUserObj);
                                dalLDCL.OptionHistory(tcModulename, lcActionLog, tcmenuID, "Search", "", "", 0, true, 1);


                                Oracle.ManagedDataAccess.Client.OracleTransaction objOracleTran = null;
                                // The transaction is opened on the connection held by _LDCommon,
                                // so that connection must be open when this runs.
                                objOracleTran = _LDCommon.gcConn.BeginTransaction();

                                Oracle.ManagedDataAccess.Client.OracleCommand cmd = _LDCommon.gcConn.CreateCommand();

                                cmd.CommandType = CommandType.Text;
                                cmd.Transaction = objOracleTran;
                                // Binding by name matters because Update adds the same parameters
                                // in a different order from Insert; each value still reaches the
                                // placeholder with the same name.
                                cmd.BindByName = true;

                                string returnQuery = string.Empty;
                                // Each action builds its own CALL text and parameter set for the
                                // same procedure name.
                                if (UserAction == "Insert")
                                {
                                    returnQuery = "CALL USP_CHARGES_DTL_IN_UP_DEL";
                                    returnQuery = returnQuery + " (:FIRMNO, :EXCHCODE, :SYMBOL, :FUTCHARGES, :OPTCHARGES, :VALIDUPTO)";
                                    cmd.Parameters.Add("FIRMNO", OracleDbType.Varchar2).Value = Convert.ToString(CurrUserObj.FirmNumber);
                                    cmd.Parameters.Add("EXCHCODE", OracleDbType.Varchar2).Value = Convert.ToString(vScripChgsExceptionParam.icexchcode);
                                    cmd.Parameters.Add("SYMBOL", OracleDbType.Varchar2).Value = Convert.ToString(vScripChgsExceptionParam.CSYMBOL);
                                    cmd.Parameters.Add("FUTCHARGES", OracleDbType.Varchar2).Value = Convert.ToString(vScripChgsExceptionParam.NFUTCHARGES);
                                    cmd.Parameters.Add("OPTCHARGES", OracleDbType.Varchar2).Value = Convert.ToString(vScripChgsExceptionParam.NOPTCHARGES);
                                    // Every parameter is sent as a Varchar2 string, so the date is
                                    // formatted in the current culture's short month form, and
                                    // numbers use Convert.ToString.
                                    cmd.Parameters.Add("VALIDUPTO", OracleDbType.Varchar2).Value = vScripChgsExceptionParam.DVALIDUPTO.ToString("dd-MMM-yyyy");

                                }
                                else if (UserAction == "Update")
                                {
                                    // Update lists the two charge placeholders first in the CALL
                                    // text, and the procedure receives its arguments in that
                                    // order.
                                    returnQuery = "CALL USP_CHARGES_DTL_IN_UP_DEL";
                                    returnQuery = returnQuery + " (:FUTCHARGES, :OPTCHARGES, :FIRMNO, :EXCHCODE, :SYMBOL, :VALIDUPTO)";
                                    cmd.Parameters.Add("FUTCHARGES", OracleDbType.Varchar2).Value = Convert.ToString(vScripChgsExceptionParam.NFUTCHARGES);
                                    cmd.Parameters.Add("OPTCHARGES", OracleDbType.Varchar2).Value = Convert.ToString(vScripChgsExceptionParam.NOPTCHARGES);
                                    cmd.Parameters.Add("FIRMNO", OracleDbType.Varchar2).Value = Convert.ToString(CurrUserObj.FirmNumber);
                                    cmd.Parameters.Add("EXCHCODE", OracleDbType.Varchar2).Value = Convert.ToString(vScripChgsExceptionParam.icexchcode);
                                    cmd.Parameters.Add("SYMBOL", OracleDbType.Varchar2).Value = Convert.ToString(vScripChgsExceptionParam.CSYMBOL);
                                    cmd.Parameters.Add("VALIDUPTO", OracleDbType.Varchar2).Value = vScripChgsExceptionParam.DVALIDUPTO.ToString("dd-MMM-yyyy");

                                }
                                else if (UserAction == "Delete")
                                {
                                    // Delete passes only the four key values: firm, exchange,
                                    // symbol and valid-up-to date.
                                    returnQuery = "CALL USP_CHARGES_DTL_IN_UP_DEL(:FIRMNO, :EXCHCODE, :SYMBOL, :VALIDUPTO)";
                                    cmd.Parameters.Add("FIRMNO", OracleDbType.Varchar2).Value = Convert.ToString(CurrUserObj.FirmNumber);
                                    cmd.Parameters.Add("EXCHCODE", OracleDbType.Varchar2).Value = Convert.ToString(vScripChgsExceptionParam.icexchcode);
                                    cmd.Parameters.Add("SYMBOL", OracleDbType.Varchar2).Value = Convert.ToString(vScripChgsExceptionParam.CSYMBOL);
                                    cmd.Parameters.Add("VALIDUPTO", OracleDbType.Varchar2).Value = vScripChgsExceptionParam.DVALIDUPTO.ToString("dd-MMM-yyyy");

                                }

                                // The text is set after the parameters, but with name binding the
                                // order of these steps does not affect the mapping.
                                cmd.CommandText = returnQuery;
                                int IntTmp = cmd.ExecuteNonQuery();
                                // The commit follows a successful execute; if the execute throws,
                                // control jumps to the catch below before the commit.
                                objOracleTran.Commit();

                                // This action-specific text is overwritten by the generic message
                                // after the switch, so callers see the generic text for every
                                // action.
                                returnStr = "Your Record has been " + UserAction + "d Successfully !!!";
                                cmd.Dispose();
                                cmd = null;
                                break;
                            }

                        // The ALL case always sends the full set of detail fields; OPTSELECTED
                        // passes inoptionselected through to the procedure.
                        case "ALL":
                            {
                                string lcActionLog = "ALL WISE CHARGES MASTER SCRIP CODE : " + vScripChgsExceptionParam.icscripcode + ((UserAction == "Insert") ? "  HAS BEEN INSERTED " : ((UserAction == "Update") ? "  HAS BEEN UPDATED " : "  HAS BEEN DELETED ")) + "FROM THE MASTER";

                                string tcModulename = "Charges";
                                int tcmenuID = 2712;
                                dalLDClassLibrary dalLDCL = new dalLDClassLibrary(CurrUserObj);
                                dalLDCL.OptionHistory(tcModulename, lcActionLog, tcmenuID, "Search", "", "", 0, true, 1);


                                // cmd2 is declared outside the try so the finally block can
                                // dispose it.
                                cmd2 = _database.GetStoredProcCommand("PKG_CHARGES_SETTE.USP_CHARGESALL_INSERT_UP_DEL");
                                _database.AddInParameter(cmd2, "PS_FIRMNO", DbType.String, vScripChgsExceptionParam.icfirmnumber);
                                _database.AddInParameter(cmd2, "PS_FINYEAR", DbType.String, vScripChgsExceptionParam.icfinancialyear);
                                _database.AddInParameter(cmd2, "OPTSELECTED", DbType.Int32, vScripChgsExceptionParam.inoptionselected);
                                // The scrip code is padded with spaces to ten characters; for
                                // example "ABC" is sent with seven trailing spaces. Longer codes
                                // are sent unchanged, and a null code throws, which the catch
                                // turns into an error message.
                                _database.AddInParameter(cmd2, "PS_SCRIPCODE", DbType.String, vScripChgsExceptionParam.icscripcode.PadRight(10, ' '));
                                _database.AddInParameter(cmd2, "PD_STARTDATE", DbType.DateTime, vScripChgsExceptionParam.idstartdate);
                                _database.AddInParameter(cmd2, "PD_ENDDATE", DbType.DateTime, vScripChgsExceptionParam.idenddate);
                                // An insert has no earlier start date, so the new one is sent as
                                // the old one; update and delete send idOldstartdate.
                                _database.AddInParameter(cmd2, "OLDDSTARTDATE", DbType.DateTime, (UserAction == "Insert") ? vScripChgsExceptionParam.idstartdate : vScripChgsExceptionParam.idOldstartdate);
                                _database.AddInParameter(cmd2, "PS_BOOKTYPECODE", DbType.String, vScripChgsExceptionParam.icBooktypecode);
                                _database.AddInParameter(cmd2, "PD_RECORDDATE", DbType.DateTime, vScripChgsExceptionParam.idRecorddate);
                                _database.AddInParameter(cmd2, "PN_PURCHASERATE", DbType.Double, vScripChgsExceptionParam.inpurchaserate);
                                _database.AddInParameter(cmd2, "PN_ONLYLEDGERCREDIT", DbType.Double, vScripChgsExceptionParam.inonlyledgercredit);
                                _database.AddInParameter(cmd2, "PN_BLOCKPERCENTAGE", DbType.Double, vScripChgsExceptionParam.inblockpercentage);
                                _database.AddInParameter(cmd2, "PN_CUTOFFRATE", DbType.Double, vScripChgsExceptionParam.inCutoffrate);
                                _database.AddInParameter(cmd2, "PS_CUTOFFTIME", DbType.String, vScripChgsExceptionParam.iccutofftime);
                                _database.AddInParameter(cmd2, "PN_ONLYPOACLIENTS", DbType.Double, vScripChgsExceptionParam.inonlypoaclients);

                                _database.ExecuteNonQuery(cmd2);

                                break;
                            }

                        // The exchange-wise default case covers every tcOption other than "SCRIP"
                        // and "ALL", including null.
                        default:
                            {
                                string lcActionLog = "EXCHANGE WISE CHARGES MASTER EXCHANGE CODE  : " + vScripChgsExceptionParam.icexchcode + " WITH SCRIP CODE : " + vScripChgsExceptionParam.icscripcode + ((UserAction == "Insert") ? "  HAS BEEN INSERTED " : ((UserAction == "Update") ? "  HAS BEEN UPDATED " : "  HAS BEEN DELETED ")) + "FROM THE MASTER";

                                string tcModulename = "Charges";
                                int tcmenuID = 1641;
                                dalLDClassLibrary dalLDCL = new dalLDClassLibrary(CurrUserObj);
                                dalLDCL.OptionHistory(tcModulename, lcActionLog, tcmenuID, "Search", "", "", 0, true, 1);





                                // This procedure takes the charge code and the previous charge
                                // code instead of the rate and cutoff fields used by the ALL case.
                                cmd2 = _database.GetStoredProcCommand("PKG_CHARGES_SETTE.USP_CHARGES_INSERT_UP_DEL");
                                _database.AddInParameter(cmd2, "PS_FIRMNO", DbType.String, vScripChgsExceptionParam.icfirmnumber);
                                _database.AddInParameter(cmd2, "PS_FINYEAR", DbType.String, vScripChgsExceptionParam.icfinancialyear);
                                _database.AddInParameter(cmd2, "PS_EXCHANGECODE", DbType.String, vScripChgsExceptionParam.icexchcode);
                                _database.AddInParameter(cmd2, "PS_SCRIPCODE", DbType.String, vScripChgsExceptionParam.icscripcode);
                                _database.AddInParameter(cmd2, "PD_STARTDATE", DbType.DateTime, vScripChgsExceptionParam.idstartdate);
                                _database.AddInParameter(cmd2, "PD_ENDDATE", DbType.DateTime, vScripChgsExceptionParam.idenddate);
                                _database.AddInParameter(cmd2, "PS_CHARGECODE", DbType.String, vScripChgsExceptionParam.icchargecode);
                                // icOldChargecode is sent for every action, including insert, with
                                // no special case like OLDDSTARTDATE.
                                _database.AddInParameter(cmd2, "OLDCHARGECODE", DbType.String, vScripChgsExceptionParam.icOldChargecode);
                                _database.AddInParameter(cmd2, "OPTSELECTED", DbType.Int32, vScripChgsExceptionParam.inoptionselected);

                                _database.ExecuteNonQuery(cmd2);

                                break;
                            }
                    }
                }

                // Reached after any successful branch, and also when UserAction matched none of
                // the three values.
                returnStr = "Your Record has been Updated Successfully !!!";
                return returnStr;
            }

            catch (Exception ex)
            {
                // Every failure, including a failed CALL, a stored procedure error or a parse
                // error, becomes this text, so callers must check the returned string because
                // nothing is thrown.
                returnStr = "Error is\n" + ex.Message;
            }
            finally
            {
                // Only the ALL and default cases create cmd2; the SCRIP OracleCommand is disposed
                // inside its own case, and only after a successful commit.
                if (cmd2 != null)
                    cmd2.Dispose();
            }



            return returnStr;



        }



    }
}
