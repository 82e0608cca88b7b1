/*
 * Reads and writes turnovermaster rows for the current user's firm. The two paged view methods
 * build SQL text that takes a page-size count of rows from ldrecordpage, skip earlier rows with a
 * NOT IN subquery, log an option-history entry, run the command and, when the page has rows,
 * append a _RecordCount table. The two browse methods turn a caller's filter text and sort label
 * into WHERE and ORDER BY text, run it through the shared ldclasslibrary instance and turn its
 * error message into an exception. The update method picks one of two stored procedures by option
 * type and returns either a success string or the exception message. Every quoted value passes
 * through EscapeSql, and the firm number from CurrUserObj is concatenated into each read this
 * class runs.
 */
#region Using Directives
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
#endregion

namespace DAL
{
    /// <summary>
    /// An instance is bound to one user: the constructor fixes the database object, the user and
    /// the ldclasslibrary instance, and every method reads them without reassigning them.
    /// </summary>
    public class dalTurnOverBrokerage
    {
        #region **************************** Variable Declaration ****************************

        Database db;
        /// <summary>
        /// Supplies FirmNumber, which is concatenated unquoted into every firm filter, and is
        /// passed to DBHelper and to each new dalLDClassLibrary so that those calls work for the
        /// same user.
        /// </summary>
        private Model.modUser CurrUserObj;
        #endregion

        /// <summary>
        /// Used only by the constructor and the two browse methods. DBConnection.Initconnection
        /// receives it first. The browse methods then run SQL through Ld_Datatable, read
        /// gcErrormessage, and hand it to DBConnection.Kill in their finally blocks.
        /// </summary>
        Ldcommon.ldclasslibrary ObjLdclsLib = null;
        #region **************************** Constructor ****************************

        public dalTurnOverBrokerage(Model.modUser vCurrUserObj)
        {
            // Created before Initconnection because that call takes this instance as an argument.
            ObjLdclsLib = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            
            // The view, other-details and update methods build their commands on this object,
            // which is obtained from DBHelper for this user. The browse methods go through
            // ObjLdclsLib instead.
            db = DBHelper.GetDatabase(CurrUserObj);
            string lcErrormessage = DBConnection.Initconnection(CurrUserObj, ObjLdclsLib, "");

        }

        #endregion

        #region  **************************** User Defined Function ****************************

        #region GetDetailsForView
        /// <summary>
        /// Returns one page of ican, icbrokcode and icbrokname in one of three modes. If
        /// vRecordnumber is null, one page-size block is skipped. If a record number is given with
        /// SearchRecord, a prefix search on icbrokname runs. Otherwise the first vRecordnumber rows
        /// are skipped. Count is assigned 0 to satisfy the out rule and is not changed afterwards.
        /// The count this method computes comes back in the appended _RecordCount table.
        /// </summary>
        public DataSet GetTurnOverBrokerageView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode)
        {
            DataSet ds = new DataSet();
            DataTable dtChild = new DataTable();
            DbCommand cmd = null;
            string SQLStr = string.Empty;
            try
            {
                Count = 0;
                // The page size is read inside the SQL from ldrecordpage for the form name
                // TurnOverBrokerage. If that setting is 20, the statement becomes TOP (20) over
                // the listed columns.
                SQLStr = "SELECT  TOP ";
                SQLStr += "(";
                SQLStr += "SELECT  PageSize FROM ldrecordpage WHERE [Form_Name]='TurnOverBrokerage'";
                SQLStr += ")";
                SQLStr += "ican,icbrokcode,icbrokname FROM   TURNOVERMASTER ";
                SQLStr += " (NOLOCK) ";
                // With no record number, the subquery excludes exactly one page. With a page size
                // of 20, it removes the first 20 ican values by icbrokname, so the outer TOP 20
                // draws only from the remaining rows.
                if (vRecordnumber == null)
                {
                    SQLStr += " WHERE icfirmnumber=" + CurrUserObj.FirmNumber + "";

                    SQLStr += @" AND ican NOT IN       
(
    SELECT  TOP ";
                    SQLStr += "(";
                    SQLStr += "SELECT  PageSize FROM ldrecordpage WHERE [Form_Name]='TurnOverBrokerage'";
                    SQLStr += ")";


                    SQLStr += @"ican FROM TURNOVERMASTER(NOLOCK) WHERE 1=1";
                    // AllRecords is only consulted in this branch. The isactive filter sits inside
                    // the NOT IN subquery, so it decides which rows form the skipped first page,
                    // not which rows the outer query returns.
                    if (!AllRecords)
                    {
                        SQLStr += " AND isactive=1 ";
                    }

                    // The tail text carries the subquery's ORDER BY, the parenthesis that closes
                    // NOT IN and the outer firm filter. These three pieces must stay in this order
                    // for the finished statement to parse.
                    SQLStr = DBHelper.QueryCreator(SQLStr, "ORDER BY icbrokname) AND icfirmnumber=" + CurrUserObj.FirmNumber +" ");

                }
                else
                {
                    // SearchRecord is only consulted when a record number was given. The match is
                    // a prefix LIKE on icbrokname with quotes doubled by EscapeSql; for example,
                    // the code ab gives LIKE 'ab%'.
                    if (SearchRecord)
                    {
                        SQLStr += " WHERE icfirmnumber=" + CurrUserObj.FirmNumber + "";
                        SQLStr += " AND icbrokname LIKE '" + EscapeSql(lcOownCode) + "%'";
                    }
                    else
                    {
                        SQLStr += " WHERE icfirmnumber=" + CurrUserObj.FirmNumber + "";
                        // vRecordnumber is formatted into the text as a plain number. For 40, the
                        // outer query takes its page from rows whose ican is not among the first
                        // 40 by icbrokname.
                        SQLStr += " AND ican NOT IN (SELECT TOP " + vRecordnumber + " ican from TURNOVERMASTER(NOLOCK) ORDER BY icbrokname)";
                    }
                }
                cmd = db.GetSqlStringCommand(SQLStr);

                // This text is not executed here; it only goes to OptionHistory. It carries the
                // same prefix filter only when searching with a non-blank code, and is otherwise
                // the unfiltered table.
                string query = "select * from TURNOVERMASTER";
                if (SearchRecord && !string.IsNullOrWhiteSpace(lcOownCode))
                    query = "select * from TURNOVERMASTER where icbrokname like '" + EscapeSql(lcOownCode) + "%'";
                else query += "";


                ///Adding option history for print option updation.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("TurnOverBrokerage", query, 25, "", "", "", 0, true);


                // Both cursor parameters are added to the same command after its SQL text is set
                // and before it runs. The command is passed by ref, so cmd may refer to a
                // different object after each call.
                DBHelper.AddCursor(ref cmd, "p_cursor1");
                DBHelper.AddCursor(ref cmd, "p_cursor2");

                // The DataSet returned here replaces the empty one created at the top. Its first
                // table is the page that the count step below reads.
                ds = db.ExecuteDataSet(cmd);

                // The count table is only added when the page has rows. An empty page therefore
                // returns only the tables ExecuteDataSet produced, and callers must not assume an
                // extra table.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Counts the firm's rows that fall outside the first page, with the page size
                    // read again from ldrecordpage and the skipped set ordered by icbrokname as in
                    // the page query.
                    SQLStr = "SELECT COUNT(1) AS _RecordCount FROM TURNOVERMASTER ";

                    SQLStr += @" WHERE ican NOT IN
(
 SELECT TOP ";
                    SQLStr += "(";
                    SQLStr += "SELECT  PageSize FROM ldrecordpage WHERE [Form_Name]='TurnOverBrokerage'";
                    SQLStr += ")";
                    SQLStr += " ican ";


                    SQLStr += " from TURNOVERMASTER";

                    SQLStr += @" ORDER BY icbrokname
) ";

                    SQLStr += " AND icfirmnumber=" + CurrUserObj.FirmNumber + "";

                    // The filter value is the first column of the page's first row, converted to
                    // text and quote-escaped before it is embedded.
                    SQLStr += " and icbrokcode='" + EscapeSql(ds.Tables[0].Rows[0][0]) + "'";
                    SQLStr += "";
                    // The count runs through a new dalLDClassLibrary rather than the command
                    // above. Its table is appended after the tables that ExecuteDataSet returned.
                    dtChild = new dalLDClassLibrary(CurrUserObj).LD_DataTable(SQLStr, true);
                    ds.Tables.Add(dtChild);
                }
            }
            finally
            {
                // Only the command is disposed here. Exceptions from any step are not caught in
                // this method and reach the caller once this block has run.
                if (cmd != null)
                    cmd.Dispose();
            }
            return ds;
        }
        #endregion

        #region GetDetailsForView
        /// <summary>
        /// Uses the same paging scheme as GetTurnOverBrokerageView but returns the full column set,
        /// including every slab column. The skipped set is ordered by icdevice, and search mode
        /// also requires an exact icdevice match. Count is likewise always returned as 0.
        /// </summary>
        public DataSet GetTurnOverBrokerageDeviceView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode, string lcDevice)
        {
            DataSet ds = new DataSet();
            DataTable dtChild = new DataTable();
            DbCommand cmd = null;
            string SQLStr = string.Empty;
            try
            {
                Count = 0;
                SQLStr = @"SELECT  TOP ";
                SQLStr += "(";
                SQLStr += "SELECT  PageSize FROM ldrecordpage WHERE [Form_Name]='TurnOverBrokerage'";
                SQLStr += ")";
                // The column list ends at incrossbrokapply and is followed directly by FROM. A
                // column added here must keep its leading comma and stay ahead of FROM.
                SQLStr += @"[ican],[icbrokcode], [icbrokname],[icdevice]
      , [incontractbrok]
      ,[isactive],[icbrokdefault]
      ,[infreeintradayvolume]
      ,[infreedeliveryvolume]
      ,[infreemarginoption] 
      ,[infreemarginfutures]
      ,[innoofusers]
      ,[inmonthlycharges]
      ,[icchargesinterval]
      ,[icturnschemetype]
      ,[icturninterval]
      ,[inmarginopt]
      ,[inmarginfut]
      ,[intransopt]
      ,[intransequ]
      ,[intransfut]
      ,[incurropt]
      ,[incurrcurr]
      ,[incurrfut] 
      ,[icbrokdetail]
      ,[icaddress]
      ,[icaddress1]
      ,[icfirmnumber]
      ,[icfinancialyear]
      ,[inslab1equzerounits]
      ,[inslab2equzerounits]
      ,[inslab3equzerounits] 
      ,[inslab4equzerounits]
      ,[inslab5equzerounits]
      ,[inslab6equzerounits]
      ,[inslab7equzerounits]
      ,[inslab8equzerounits]
      ,[inslabexceed8equzerounits]
      ,[inslab1equoneunit]
      ,[inslab2equoneunit]
      ,[inslab3equoneunit]
      ,[inslab4equoneunit]
      ,[inslab5equoneunit]
      ,[inslab6equoneunit]
      ,[inslab7equoneunit]
      ,[inslab8equoneunit]
      ,[inslabexceed8equoneunit]
      ,[inslab1equtwounits], [inslab2equtwounits], [inslab3equtwounits], [inslab4equtwounits]
      ,[inslab5equtwounits]
      ,[inslab6equtwounits]
      ,[inslab7equtwounits]
      ,[inslab8equtwounits]
      ,[inslabexceed8equtwounits]
      ,[inslab1equthreeunits]
      ,[inslab2equthreeunits]
      ,[inslab3equthreeunits]
      ,[inslab4equthreeunits]
      ,[inslab5equthreeunits]
      ,[inslab6equthreeunits]
      ,[inslab7equthreeunits]
      ,[inslab8equthreeunits]
      ,[inslabexceed8equthreeunits]
      ,[inslab1equfourunits]
      ,[inslab2equfourunits]
      ,[inslab3equfourunits]
      ,[inslab4equfourunits]
      ,[inslab5equfourunits]
      ,[inslab6equfourunits]
      ,[inslab7equfourunits]
      ,[inslab8equfourunits]
      ,[inslabexceed8equfourunits]
      ,[inslab1equfiveunits]
      ,[inslab2equfiveunits]
      ,[inslab3equfiveunits]
      ,[inslab4equfiveunits]
      ,[inslab5equfiveunits]
      ,[inslab6equfiveunits]
      ,[inslab7equfiveunits]
      ,[inslab8equfiveunits]
      ,[inslabexceed8equfiveunits]
      ,[inslab1equsixunits]
      ,[inslab2equsixunits]
      ,[inslab3equsixunits]
      ,[inslab4equsixunits]
      ,[inslab5equsixunits]
      ,[inslab6equsixunits]
      ,[inslab7equsixunits]
      ,[inslab8equsixunits]
      ,[inslabexceed8equsixunits]
      ,[inslab1equsevenunits]
      ,[inslab2equsevenunits]
      ,[inslab3equsevenunits]
      ,[inslab4equsevenunits]
      ,[inslab5equsevenunits]
      ,[inslab6equsevenunits]
      ,[inslab7equsevenunits]
      ,[inslab8equsevenunits]
      ,[inslabexceed8equsevenunits]
      ,[inslab1equeightunits]
      ,[inslab2equeightunits]
      ,[inslab3equeightunits]
      ,[inslab4equeightunits]
      ,[inslab5equeightunits]
      ,[inslab6equeightunits]
      ,[inslab7equeightunits]
      ,[inslab8equeightunits]
      ,[inslabexceed8equeightunits]
      ,[inslab1equfiveoruptounits]
      ,[inslab2equfiveoruptounits]
      ,[inslab3equfiveoruptounits]
      ,[inslab4equfiveoruptounits]
      ,[inslab5equfiveoruptounits]
      ,[inslab6equfiveoruptounits]
      ,[inslab7equfiveoruptounits]
      ,[inslab8equfiveoruptounits]
      ,[inslabexceed8equfiveoruptounits]
        ,[icminimumonbothside]    
		,[incrossbrokapply] 
	FROM turnovermaster (NOLOCK) ";
                // With no record number, one page ordered by icdevice is skipped. As in the other
                // view method, AllRecords only narrows the rows inside the skipped subquery.
                if (vRecordnumber == null)
                {
                    SQLStr += " WHERE icfirmnumber=" + CurrUserObj.FirmNumber + "";

                    SQLStr += @" AND ican NOT IN       
(
    SELECT  TOP ";
                    SQLStr += "(";
                    SQLStr += "SELECT  PageSize FROM ldrecordpage WHERE [Form_Name]='TurnOverBrokerage'";
                    SQLStr += ")";


                    SQLStr += @"ican FROM turnovermaster WITH (NOLOCK) WHERE 1=1";

                    if (!AllRecords)
                    {
                        SQLStr += " AND isactive=1 ";
                    }

                    // The tail supplies ORDER BY icdevice, the closing parenthesis of NOT IN and
                    // the outer firm filter, in that order.
                    SQLStr = DBHelper.QueryCreator(SQLStr, "ORDER BY icdevice) AND icfirmnumber=" + CurrUserObj.FirmNumber + " ");

                }
                else
                {
                    // Search mode combines a prefix match on icbrokname with an exact,
                    // quote-escaped match on lcDevice. For example, ab and X give LIKE 'ab%' and
                    // icdevice='X'.
                    if (SearchRecord)
                    {
                        SQLStr += " WHERE icfirmnumber=" + CurrUserObj.FirmNumber + "";
                        SQLStr += " AND icbrokname LIKE '" + EscapeSql(lcOownCode) + "%'";
                        SQLStr += " and icdevice='" + EscapeSql(lcDevice) + "'";
                    }
                    else
                    {
                        SQLStr += " WHERE icfirmnumber=" + CurrUserObj.FirmNumber + "";
                        // Skips the first vRecordnumber rows by icdevice. A value of 40 leaves
                        // rows 41 onward as the pool for the page.
                        SQLStr += " AND ican NOT IN (SELECT TOP " + vRecordnumber + " ican from turnovermaster WITH (NOLOCK) ORDER BY icdevice)";
                    }

                }
                cmd = db.GetSqlStringCommand(SQLStr);

                string query;
                // The option-history text here is always the whole table, with no search filter,
                // unlike the search-aware text in GetTurnOverBrokerageView.
                query = "select * from turnovermaster";


                ///Adding option history for print option updation.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("TurnOverBrokerage", query, 25, "", "", "", 0, true);


                DBHelper.AddCursor(ref cmd, "p_cursor1");
                DBHelper.AddCursor(ref cmd, "p_cursor2");

                ds = db.ExecuteDataSet(cmd);

                // As in the other view method, the count table is appended only when the page has
                // at least one row.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    SQLStr = "";
                    SQLStr += @"SELECT COUNT(1) AS _RecordCount FROM turnovermaster where ican NOT IN";
                    SQLStr += @"
 (
 SELECT TOP ";
                    SQLStr += "(";
                    SQLStr += @"SELECT  PageSize FROM ldrecordpage WHERE [Form_Name]='TurnOverBrokerage'";
                    SQLStr += ")";
                    SQLStr += " ican ";


                    SQLStr += " from turnovermaster";

                    SQLStr += @" ORDER BY icdevice
)";
                    SQLStr += @" and icfirmnumber=" + CurrUserObj.FirmNumber + "";
                    // The count is narrowed by the first page row's values at positions 0 and 2.
                    // Both are read by index, so reordering the selected columns above changes
                    // which values are used.
                    SQLStr += " and icbrokcode='" + EscapeSql(ds.Tables[0].Rows[0][0]) + "'";
                    SQLStr += " and icdevice='" + EscapeSql(ds.Tables[0].Rows[0][2]) + "'";

                    SQLStr += "";
                    dtChild = new dalLDClassLibrary(CurrUserObj).LD_DataTable(SQLStr, true);
                    ds.Tables.Add(dtChild);
                }
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return ds;
        }
        #endregion

        #region GetDetailsForBrowse
        /// <summary>
        /// Returns every turnovermaster column for the firm with no paging. The SQL goes through
        /// the single-argument DBHelper.QueryCreator, and a single cursor parameter named ldcode is
        /// added before execution.
        /// </summary>
        public DataSet GetTurnOverBrokerageOtherDetails()
        {
            DataSet ds = new DataSet();
            DbCommand cmd = null;
            string SQLStr = string.Empty;
            try
            {
                SQLStr += DBHelper.QueryCreator("select * from turnovermaster WITH(NOLOCK) where icfirmnumber=" + CurrUserObj.FirmNumber + "");
                cmd = db.GetSqlStringCommand(SQLStr);
                DBHelper.AddCursor(ref cmd, "ldcode");
                ds = db.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return ds;
        }
        #endregion

        #region GetBrowseFields
        /// <summary>
        /// Builds a browse query whose column aliases become the column names of the returned
        /// table. tcMainstring is either a range or raw condition text, and tcSubString is either a
        /// sort label or a raw SQL tail. Both must be non-null, because Trim is called on them
        /// directly and a null string throws NullReferenceException.
        /// </summary>
        public DataTable GetTurnOverBrokerageBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable dtBrowseFieldsCollection = null;
            string SQLStr = string.Empty;
            try
            {

                if (tcMainstring.Trim() != String.Empty)
                {

                    // Splits on the exact, case-sensitive text " And ". For example, "A And B"
                    // gives two pieces, while "A and B" stays a single piece and is used
                    // unchanged.
                    string[] lcArrayDatetime = tcMainstring.Split(new string[] { " And " }, StringSplitOptions.None);

                    // The filter is rewritten to a BETWEEN on icexeontrolentryid only when the
                    // first two pieces are both non-blank. Any third piece is dropped, and any
                    // other input is appended verbatim after " and ".
                    if (lcArrayDatetime.Length > 1 && lcArrayDatetime[0].Trim() != String.Empty && lcArrayDatetime[1].Trim() != String.Empty)
                    {
                        tcMainstring = "icexeontrolentryid between '" + EscapeSql(lcArrayDatetime[0]) + "' And '" + EscapeSql(lcArrayDatetime[1]) + "'";
                    }
                }


                if (tcSubString.Trim() != String.Empty)
                {
                    // Two labels are mapped to ORDER BY clauses. Any other non-blank text is
                    // appended to the query as written, and a blank value adds only spaces.
                    if (tcSubString.Trim() == "For Accounts")
                    {
                        tcSubString = " ORDER BY icbrokname";
                    }
                    else if (tcSubString.Trim() == "Entry Number")
                    {
                        tcSubString = " ORDER BY ican";
                    }

                }

                SQLStr = "SELECT ican Code";
                SQLStr += ",icbrokcode  BrokerCode";
                SQLStr += ",icbrokname  BrokerName";
                SQLStr += ",icdevice Device";
                SQLStr += ",icbrokdefault  [Default]";
                SQLStr += ",incontractbrok  Contract";
                SQLStr += ",isactive Active";
                SQLStr += ",icbrokdetail  Detail";
                SQLStr += ",icaddress Address";
                SQLStr += ",icaddress1  Address1";
                SQLStr += ",icfinancialyear Year";
                SQLStr += ",infreeintradayvolume FreeIntradayVolume";
                SQLStr += ",infreedeliveryvolume FreeDeliveryVolume ";
                SQLStr += ",infreemarginoption  FreeMarginOption";
                SQLStr += ",infreemarginfutures FreeMarginFutures";
                SQLStr += ",innoofusers  NoOfUsers";
                SQLStr += ",inmonthlycharges  MonthlyCharges";
                SQLStr += ",icchargesinterval ChargesInterval";
                SQLStr += ",icturnschemetype TurnSchemeType";
                SQLStr += ",icturninterval TurnInterval";
                SQLStr += ",inmarginopt  MarginOpt";
                SQLStr += ",inmarginfut MarginFut";
                SQLStr += ",intransopt TransOpt";
                SQLStr += ",intransequ TransEqu";
                SQLStr += ",intransfut TransFut";
                SQLStr += ",incurropt CurrOpt";
                SQLStr += ",incurrcurr CurrCurr";
                SQLStr += ",icaddress Address";
                SQLStr += ",incurrfut CurrFut";
                SQLStr += " FROM turnovermaster (NOLOCK) where icfirmnumber=" + CurrUserObj.FirmNumber + "";
                // Pieces join in this order: the firm filter, then " and " plus the filter if it
                // is non-blank, then the sort text. For example, firm 3 with "A And B" and "Entry
                // Number" ends in icfirmnumber=3 and icexeontrolentryid between 'A' And 'B'  ORDER
                // BY ican.
                SQLStr += (tcMainstring.Trim() != String.Empty ? " and " + tcMainstring : "") + " " + tcSubString + " ";

                // Runs through ObjLdclsLib rather than the database object, and the error text is
                // read from gcErrormessage immediately after.
                dtBrowseFieldsCollection = ObjLdclsLib.Ld_Datatable(SQLStr);
                // p_Error is a ref parameter assigned before the check, so the caller sees the
                // message even when the method throws.
                p_Error = ObjLdclsLib.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                    throw new Exception(p_Error);
                return dtBrowseFieldsCollection;
            }
            finally
            {
                // Kill runs after both success and failure. On success it runs after the return
                // value has already been computed.
                DBConnection.Kill(ObjLdclsLib);
            }
        }

        /// <summary>
        /// Handles filter and sort text the same way as GetTurnOverBrokerageBrowse, but selects the
        /// full column set, including the slab columns, icminimumonbothside and incrossbrokapply.
        /// </summary>
        public DataTable GetTurnOverDeviczalriFenageBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable dtBrowseFieldsCollection = null;
            string SQLStr = string.Empty;
            try
            {

                if (tcMainstring.Trim() != String.Empty)
                {

                    string[] lcArrayDatetime = tcMainstring.Split(new string[] { " And " }, StringSplitOptions.None);

                    if (lcArrayDatetime.Length > 1 && lcArrayDatetime[0].Trim() != String.Empty && lcArrayDatetime[1].Trim() != String.Empty)
                    {
                        tcMainstring = "icexeontrolentryid between '" + EscapeSql(lcArrayDatetime[0]) + "' And '" + EscapeSql(lcArrayDatetime[1]) + "'";
                    }
                }


                if (tcSubString.Trim() != String.Empty)
                {
                    if (tcSubString.Trim() == "For Accounts")
                    {
                        tcSubString = " ORDER BY icbrokname";
                    }
                    else if (tcSubString.Trim() == "Entry Number")
                    {
                        tcSubString = " ORDER BY icbrokname";
                    }

                }

                // Aliases are given only to the leading columns. icfirmnumber, the slab columns
                // and the last two columns keep their table names in the result.
                SQLStr = @"SELECT ican Code,[icbrokcode] BrokerCode, [icbrokname] BrokerName,[icdevice] Device
      , [incontractbrok] Contract
      ,[isactive] Active,[icbrokdefault] [Default]
      ,[infreeintradayvolume] FreeIntradayVolume
      ,[infreedeliveryvolume] FreeDeliveryVolume
      ,[infreemarginoption]  FreeMarginOption
      ,[infreemarginfutures] FreeMarginFutures
      ,[innoofusers]  NoOfUsers
      ,[inmonthlycharges]  MonthlyCharges
      ,[icchargesinterval] ChargesInterval
      ,[icturnschemetype] TurnSchemeType
      ,[icturninterval] TurnInterval
      ,[inmarginopt]  MarginOpt
      ,[inmarginfut] MarginFut
      ,[intransopt] TransOpt
      ,[intransequ] TransEqu
      ,[intransfut] TransFut
      ,[incurropt] CurrOpt
      ,[incurrcurr] CurrCurr
      ,[incurrfut]  CurrFut
      ,[icbrokdetail] Detail
      ,[icaddress] Address
      ,[icaddress1] Address1
      ,[icfirmnumber]
      ,[icfinancialyear] Year
      ,[inslab1equzerounits]
      ,[inslab2equzerounits]
      ,[inslab3equzerounits] 
      ,[inslab4equzerounits]
      ,[inslab5equzerounits]
      ,[inslab6equzerounits]
      ,[inslab7equzerounits]
      ,[inslab8equzerounits]
      ,[inslabexceed8equzerounits]
      ,[inslab1equoneunit]
      ,[inslab2equoneunit]
      ,[inslab3equoneunit]
      ,[inslab4equoneunit]
      ,[inslab5equoneunit]
      ,[inslab6equoneunit]
      ,[inslab7equoneunit]
      ,[inslab8equoneunit]
      ,[inslabexceed8equoneunit]
      ,[inslab1equtwounits], [inslab2equtwounits], [inslab3equtwounits], [inslab4equtwounits]
      ,[inslab5equtwounits]
      ,[inslab6equtwounits]
      ,[inslab7equtwounits]
      ,[inslab8equtwounits]
      ,[inslabexceed8equtwounits]
      ,[inslab1equthreeunits]
      ,[inslab2equthreeunits]
      ,[inslab3equthreeunits]
      ,[inslab4equthreeunits]
      ,[inslab5equthreeunits]
      ,[inslab6equthreeunits]
      ,[inslab7equthreeunits]
      ,[inslab8equthreeunits]
      ,[inslabexceed8equthreeunits]
      ,[inslab1equfourunits]
      ,[inslab2equfourunits]
      ,[inslab3equfourunits]
      ,[inslab4equfourunits]
      ,[inslab5equfourunits]
      ,[inslab6equfourunits]
      ,[inslab7equfourunits]
      ,[inslab8equfourunits]
      ,[inslabexceed8equfourunits]
      ,[inslab1equfiveunits]
      ,[inslab2equfiveunits]
      ,[inslab3equfiveunits]
      ,[inslab4equfiveunits]
      ,[inslab5equfiveunits]
      ,[inslab6equfiveunits]
      ,[inslab7equfiveunits]
      ,[inslab8equfiveunits]
      ,[inslabexceed8equfiveunits]
      ,[inslab1equsixunits]
      ,[inslab2equsixunits]
      ,[inslab3equsixunits]
      ,[inslab4equsixunits]
      ,[inslab5equsixunits]
      ,[inslab6equsixunits]
      ,[inslab7equsixunits]
      ,[inslab8equsixunits]
      ,[inslabexceed8equsixunits]
      ,[inslab1equsevenunits]
      ,[inslab2equsevenunits]
      ,[inslab3equsevenunits]
      ,[inslab4equsevenunits]
      ,[inslab5equsevenunits]
      ,[inslab6equsevenunits]
      ,[inslab7equsevenunits]
      ,[inslab8equsevenunits]
      ,[inslabexceed8equsevenunits]
      ,[inslab1equeightunits]
      ,[inslab2equeightunits]
      ,[inslab3equeightunits]
      ,[inslab4equeightunits]
      ,[inslab5equeightunits]
      ,[inslab6equeightunits]
      ,[inslab7equeightunits]
      ,[inslab8equeightunits]
        ,[inslabexceed8equeightunits]
      ,[inslab1equfiveoruptounits]
      ,[inslab2equfiveoruptounits]
      ,[inslab3equfiveoruptounits]
      ,[inslab4equfiveoruptounits]
      ,[inslab5equfiveoruptounits]
      ,[inslab6equfiveoruptounits]
      ,[inslab7equfiveoruptounits]
      ,[inslab8equfiveoruptounits]
      ,[inslabexceed8equfiveoruptounits] 
      ,[icminimumonbothside] 
      ,[incrossbrokapply]
	FROM turnovermaster (NOLOCK) ";
                SQLStr += " where icfirmnumber=" + CurrUserObj.FirmNumber + "";
                // Applies the same joining order as the other browse method: firm filter, then the
                // optional " and " condition, then the sort text.
                SQLStr += (tcMainstring.Trim() != String.Empty ? " and " + tcMainstring : "") + " " + tcSubString + " ";

                dtBrowseFieldsCollection = ObjLdclsLib.Ld_Datatable(SQLStr);
                p_Error = ObjLdclsLib.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                    throw new Exception(p_Error);
                return dtBrowseFieldsCollection;
            }
            finally
            {
                // As in the other browse method, the shared ldclasslibrary instance is handed to
                // Kill on every exit path.
                DBConnection.Kill(ObjLdclsLib);
            }
        }
        #endregion

        #region UpdateTurnOverBrokerageDetail
        public string GetTurnOverBrokerageUpdate(Model.TurnOverBrokerageMasterParam vTurnOverBrokerageMasterParam, String UserAction, string tcOptionType)
        {
            string vReturn = null;
            DbCommand cmd = null;

            try
            {
                if (UserAction == "Add" || UserAction == "Edit" || UserAction == "Delete")
                {

                    if (tcOptionType == "Device")
                    {
                        // Adding option history


                        string query = "select * from turnovermaster where icbrokcode='" + EscapeSql(vTurnOverBrokerageMasterParam.icbrokcode) + "' and icdevice" +
                            "='" + (UserAction == "Add" ? "" : (UserAction == "Edit" ? "" : "")) + "'";

                        string fileName = "TurnOverBrokerage";
                        int type = 25;
                        // The history entry is written before the procedure runs, so it is
                        // recorded even if the update itself later fails.
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(fileName, query, type, "", "", "", 0, true);

                        cmd = db.GetStoredProcCommand("LD_USP_TurnOverBrokerageUpdate_Device");

                        db.AddInParameter(cmd, "@icfirmnumber", DbType.String, vTurnOverBrokerageMasterParam.icfirmnumber);

                        db.AddInParameter(cmd, "@icfinancialyear", DbType.String, vTurnOverBrokerageMasterParam.icfinancialyear);
                        db.AddInParameter(cmd, "@icuseraction", DbType.String, vTurnOverBrokerageMasterParam.icuseraction);
                        db.AddInParameter(cmd, "@icbrokcode", DbType.String, vTurnOverBrokerageMasterParam.icbrokcode);
                        db.AddInParameter(cmd, "@icbrokname", DbType.String, vTurnOverBrokerageMasterParam.icbrokname);
                        db.AddInParameter(cmd, "@incontractbrok", DbType.String, vTurnOverBrokerageMasterParam.incontractbrok);
                        db.AddInParameter(cmd, "@icbrokdefault", DbType.String, vTurnOverBrokerageMasterParam.icbrokdefault);
                        db.AddInParameter(cmd, "@infreeintradayvolume", DbType.String, vTurnOverBrokerageMasterParam.infreeintradayvolume);
                        db.AddInParameter(cmd, "@infreedeliveryvolume", DbType.String, vTurnOverBrokerageMasterParam.infreedeliveryvolume);
                        db.AddInParameter(cmd, "@inmonthlycharges", DbType.String, vTurnOverBrokerageMasterParam.inmonthlycharges);
                        db.AddInParameter(cmd, "@icchargesinterval", DbType.String, vTurnOverBrokerageMasterParam.icchargesinterval);
                        db.AddInParameter(cmd, "@icturnschemetype", DbType.String, vTurnOverBrokerageMasterParam.icturnschemetype);
                        db.AddInParameter(cmd, "@icturninterval", DbType.String, vTurnOverBrokerageMasterParam.icturninterval);
                        db.AddInParameter(cmd, "@icbrokdetail", DbType.String, vTurnOverBrokerageMasterParam.icbrokdetail);
                        db.AddInParameter(cmd, "@icminimumonbothside", DbType.String, vTurnOverBrokerageMasterParam.icminimumonbothside);
                        db.AddInParameter(cmd, "@incrossbrokapply", DbType.String, vTurnOverBrokerageMasterParam.incrossbrokapply);
 
                    }
                    else
                    {
                        // Adding option history


                        string query = "select * from turnovermaster where icbrokcode='" + EscapeSql(vTurnOverBrokerageMasterParam.icbrokcode) + "' and icdevice" +
                            "='" + (UserAction == "Add" ? "" : (UserAction == "Edit" ? "" : "")) + "'";

                        string fileName = "TurnOverBrokerage";
                        int type = 25;
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(fileName, query, type, "", "", "", 0, true);

                        cmd = db.GetStoredProcCommand("LD_USP_TurnOverBrokerageUpdate");

                        db.AddInParameter(cmd, "@icfirmnumber", DbType.String, vTurnOverBrokerageMasterParam.icfirmnumber);

                        db.AddInParameter(cmd, "@icfinancialyear", DbType.String, vTurnOverBrokerageMasterParam.icfinancialyear);
                        db.AddInParameter(cmd, "@icuseraction", DbType.String, vTurnOverBrokerageMasterParam.icuseraction);
                        db.AddInParameter(cmd, "@icbrokcode", DbType.String, vTurnOverBrokerageMasterParam.icbrokcode);
                        db.AddInParameter(cmd, "@icbrokname", DbType.String, vTurnOverBrokerageMasterParam.icbrokname);
                        db.AddInParameter(cmd, "@icdevice", DbType.String, vTurnOverBrokerageMasterParam.icdevice);
                        db.AddInParameter(cmd, "@incontractbrok", DbType.String, vTurnOverBrokerageMasterParam.incontractbrok);
                        db.AddInParameter(cmd, "@icbrokdefault", DbType.String, vTurnOverBrokerageMasterParam.icbrokdefault);
                        db.AddInParameter(cmd, "@infreeintradayvolume", DbType.String, vTurnOverBrokerageMasterParam.infreeintradayvolume);
                        db.AddInParameter(cmd, "@infreedeliveryvolume", DbType.String, vTurnOverBrokerageMasterParam.infreedeliveryvolume);
                        db.AddInParameter(cmd, "@inmonthlycharges", DbType.String, vTurnOverBrokerageMasterParam.inmonthlycharges);
                        db.AddInParameter(cmd, "@icchargesinterval", DbType.String, vTurnOverBrokerageMasterParam.icchargesinterval);
                        db.AddInParameter(cmd, "@icturnschemetype", DbType.String, vTurnOverBrokerageMasterParam.icturnschemetype);
                        db.AddInParameter(cmd, "@icturninterval", DbType.String, vTurnOverBrokerageMasterParam.icturninterval);
                        db.AddInParameter(cmd, "@icbrokdetail", DbType.String, vTurnOverBrokerageMasterParam.icbrokdetail);
                        db.AddInParameter(cmd, "@icminimumonbothside", DbType.String, vTurnOverBrokerageMasterParam.icminimumonbothside);
                        db.AddInParameter(cmd, "@incrossbrokapply", DbType.String, vTurnOverBrokerageMasterParam.incrossbrokapply);




                    }
                }

                // Executes whichever command was built. No result set or output parameter is read
                // back, so success means only that no exception was raised.
                db.ExecuteNonQuery(cmd);
                vReturn = "Completed Sucessfully...";
                return vReturn;
            }
            catch (System.Exception ex)
            {
                // Any exception from the history write, the parameter setup or the procedure
                // becomes the return string. Callers must compare the result with the success text
                // to tell the outcomes apart.
                vReturn = ex.Message;
            }
            finally
            {
                // The command is disposed on both paths, and the method then returns either the
                // success text or the exception message.
                if (cmd != null)
                    cmd.Dispose();
            }

            return vReturn;
        }
        #endregion

        #region EscapeSql
        /// <summary>
        /// Doubles each single quote so a value can sit inside a SQL string literal; for example,
        /// ab'c becomes ab''c. It takes object so DataRow cells can be passed directly, and
        /// Convert.ToString turns a null reference into an empty string instead of throwing.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
        #endregion

        #endregion
    }
}
