/*
 * Reads and writes turnover brokerage rows of the Lmcbrok table for the current user's firm. The
 * two view methods clear and refill the staging table LAZY_Lmcbrok with one batched script, read
 * the staged rows back through cursor parameters and, when any rows come back, append a further
 * table from a count query that starts at the first staged row. GetTurnOverBrokerageOtherDetails
 * reads the same staging table again, so it only returns what an earlier view call left there. The
 * two browse methods build query text for ldclasslibrary.Ld_Datatable and hand ldLib to
 * DBConnection.Kill when they finish. The update method records an option history entry and then
 * sends the form values to one of two stored procedures.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;

namespace DAL
{
    /// <summary>
    /// Works with two database paths, both set up from the session user in the constructor: _db
    /// runs the Enterprise Library commands for the view, details and update methods, and ldLib
    /// runs the browse queries.
    /// </summary>
    public class dalTurnOverBrokerage : DalDispose
    {
        /// <summary>
        /// Database that DBHelper.GetDatabase picks for the session user; each command built on it
        /// is disposed in a finally block.
        /// </summary>
        Database _db;
        /// <summary>
        /// Created and connected in the constructor; both browse methods pass it to
        /// DBConnection.Kill in their finally blocks.
        /// </summary>
        ldclasslibrary ldLib = null;
        #region Setup the session
        /// <summary>
        /// Keeps the user object out of debugger variable windows; the constructor replaces this
        /// default instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _CurrUserObj = new modUser();
        /// <summary>
        /// CurrUserObj must be set before GetDatabase and Initconnection run, because both read the
        /// user to choose the database and open the library connection.
        /// </summary>
        public dalTurnOverBrokerage(modUser vCurrUserObj)
        {
            ldLib = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            _db = DBHelper.GetDatabase(CurrUserObj);
            string lError = DBConnection.Initconnection(CurrUserObj, ldLib, "");
        }
        /// <summary>
        /// Every query in the class takes its firm filter from FirmNumber on this object.
        /// </summary>
        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        #endregion
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil. A null input stays null, and concatenation then adds nothing between
        /// the quotes.
        /// </summary>
        private static string QuoteEscape(string vValue)
        {
            return vValue == null ? null : vValue.Replace("'", "''");
        }
        /// <summary>
        /// Fills the staging table and returns its rows. With vRecordnumber null it loads the
        /// firm's first page. With a record number and SearchRecord it stages one owncode. With a
        /// record number and no search it adds the next page after the rows already staged. Only
        /// the null-record branch passes its script through QueryCreator with a closing select.
        /// </summary>
        public DataSet GetTurnOverBrokerageView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode)
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            DbCommand cmd = null;
            string lcQuery = string.Empty;
            try
            {
                // C# needs an out parameter assigned before the method returns; nothing later in
                // the method changes this value, so callers receive zero.
                Count = 0;
                //for first fetch the records
                lcQuery = ConstantsGen.DelStatements_del;
                lcQuery += "delete from LAZY_Lmcbrok where ck_billby in ("
                    + ConstantsGen.LDTrades_NotLD
                    + ",'" + ConstantsGen.LDTrades_Direct + "'"
                    + ",'" + ConstantsGen.LDTrades_Scrip + "'"
                    + ",'" + ConstantsGen.LDTrades_Cash + "')";
                // A line holding only "/" ends a statement in this script, the same separator used
                // after the insert below.
                lcQuery += "\n/";

                // A null record number marks the first load. Any value selects the search or
                // next-page branches.
                if (vRecordnumber == null)
                {
                    lcQuery += "insert into LAZY_Lmcbrok select * from Lmcbrok where ic_firmnumber='" + CurrUserObj.FirmNumber + "'";
                    // rownum counts from 1, so "rownum < N" stages at most N-1 rows; with
                    // LDRecord_Count 100 the first page holds 99 rows.
                    if (!AllRecords)
                    {
                        lcQuery += "\nand rownum < " + ConstantsGen.LDRecord_Count;
                    }
                    lcQuery += "\n/";
                    // Joins the delete and insert script with a select of the staged firm rows
                    // into one command text; that select is what the cursor parameters later
                    // return.
                    lcQuery = DBHelper.QueryCreator(new string[] { lcQuery, "select * from LAZY_Lmcbrok where ic_firmnumber='" + CurrUserObj.FirmNumber + "';" });
                }
                else
                {
                    if (SearchRecord)
                    {
                        // Search stages only the rows whose owncode equals the requested code,
                        // quote-escaped.
                        lcQuery += "insert into LAZY_Lmcbrok select * from Lmcbrok where ic_firmnumber='" + CurrUserObj.FirmNumber + "'";
                        lcQuery += " and ic_owncode='" + QuoteEscape(lcOownCode) + "';";
                    }
                    else
                    {
                        lcQuery += "insert into LAZY_Lmcbrok select * from Lmcbrok where ic_firmnumber='" + CurrUserObj.FirmNumber + "'";
                        // Next page: the subquery orders the staged rows by owncode, keeps the
                        // first vRecordnumber of them and takes their largest owncode. Only firm
                        // rows beyond that code are inserted. With 50 staged codes A001 to A050
                        // and vRecordnumber 50, rows from A051 upward are added.
                        lcQuery += " and ic_owncode >(select max(ic_owncode) from (select * from LAZY_Lmcbrok order by ic_owncode)where rownum <="
                             + vRecordnumber + ");";
                    }
                }

                cmd = _db.GetSqlStringCommand(lcQuery);
                // Text for the history entry: "SearchrecordsOwncode='<code>'" for a search with a
                // non-blank code, otherwise "LazyDataAllrecords".
                string lcStrDetail = "LazyData";
                if (SearchRecord && !string.IsNullOrWhiteSpace(lcOownCode))
                    lcStrDetail = "SearchrecordsOwncode='" + lcOownCode + "'";
                else
                    lcStrDetail += "Allrecords";

                // Writes a "CLEAR" history entry before the fetch, with the same fixed arguments
                // the update method passes.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("CLEAR", lcStrDetail, 25, "", "", "", 0, true, 1);

                // Add Cursors for stored procedure call
                DBHelper.AddCursor(ref cmd, "cursor1");
                // Two cursor parameters receive the result sets of the batched script;
                // ExecuteDataSet turns what they return into the tables of ds.
                DBHelper.AddCursor(ref cmd, "cursor2");
                // Fetch the data
                ds = _db.ExecuteDataSet(cmd);
                // For to fetch the total record count
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Runs only when the first result table has rows. It counts the firm's Lmcbrok
                    // rows whose ck_billby is not N, I, Y or X and whose owncode is at or after
                    // the first column of the first returned row. For example, a first value of
                    // B010 counts every matching row from B010 upward.
                    lcQuery = "select count(*) from (";
                    lcQuery += "SELECT /*+  Index(LMCBRCUTOFF LMCBRCUTOFF_I2) */ Lmcbrok.Ic_Bflag, Lmcbrok.Rowid,Lmcbrok.Ic_Owncode,Lmcbrok.Ic_Brokname, ";
                    lcQuery += "Lmcbrok.In_Contractbrok,Lmcbrok.In_Bothif50past,Lmcbrok.Ic_Brokdefault,Lmcbrok.Ck_Zeronetworth, ";
                    lcQuery += "Lmcbrok.In_Freeintradayvolume,Lmcbrok.In_Freedeliveryvolume,Lmcbrok.Ic_Callorder,Lmcbrok.In_Monthlycharges, ";
                    lcQuery += "Lmcbrok.Ic_Chargesinterval,Lmcbrok.In_Deliverylodgmentcharges,Lmcbrok.In_Deliveryholdcharges, ";
                    lcQuery += "Lmcbrok.Ic_Billby,Lmcbrok.Ic_Brokmethod,Lmcbrok.In_Bypassbroklimit,Lmcbrok.Ic_Turnschemetype, ";
                    lcQuery += "Lmcbrok.Ic_Turninterval,Lmcbrok.Ic_Docalcauctionbrok,Lmcbrok.In_Auctionbrokfacevalue, ";
                    lcQuery += "Lmcbrok.In_Auctionbrokscrip,Lmcbrok.In_Creditrating,Lmcbrok.Ic_Docalcbrokfuture,Lmcbrok.Ic_Dobrokcalcrights, ";
                    lcQuery += "Lmcbrok.In_Brokfixedfuture,Lmcbrok.In_Brokfixedopfh,Lmcbrok.In_Brokfixedopfo,Lmcbrok.In_Brokfixedoprh, ";
                    lcQuery += "Lmcbrok.In_Brokfixedopro,Lmcbrok.Ic_Fobasis,Lmcbrok.Ic_Donotcompwithauctionrate,Lmcbrok.Ic_Lodgeinstbasedon, ";
                    lcQuery += "Lmcbrok.Ck_Purofferincludelod,Lmcbrok.In_Borrowrate,Lmcbrok.Ic_Borrowcharge,Lmcbrok.In_Borrowscrabasedon, ";
                    lcQuery += "Lmcbrok.In_Borrowscrapremium,Lmcbrok.In_Borrowscrapremiumonstk,Lmcbrok.In_Borrowscrapremiumonlod, ";
                    lcQuery += "Lmcbrok.In_Lendrate,Lmcbrok.Ic_Lendcharge,Lmcbrok.In_Lendscrabasedon,Lmcbrok.In_Lendscrapremium, ";
                    lcQuery += "Lmcbrok.In_Lendscrapremiumonstk,Lmcbrok.In_Lendscrapremiumonlod,Lmcbrok.Ic_Borlendexceptfinsetup, ";
                    lcQuery += "Lmcbrok.Ic_Brokdetail,Lmcbrok.In_Minimumamount,Lmcbrok.Ck_Calculatebrokindecimal,Lmcbrok.Ic_Noroundoffperrcpt, ";
                    lcQuery += "Lmcbrok.Ic_Minimumonbothside,Lmcbrok.Ic_Noroundoffperbill,Lmcbrok.Ic_Futfixcashentry,Lmcbrok.Ic_Billingon, ";
                    lcQuery += "Lmcbrok.Ck_Billingoff,Lmcbrok.Ik_Servicetaxindicable,Lmcbrok.Ck_Creditlimit,Lmcbrok.In_Crossbrokapply, ";
                    lcQuery += "Lmcbrok.Ik_Brokslabtype,Lmcbrok.Ik_Brokslabname,Lmcbrok.Ic_Brokdevicetype,Lmcbrok.Ic_Origsentto, ";
                    lcQuery += "Lmcbrok.Ic_Where,Lmcbrok.Ik_Futmajtran_Period ";
                    // The inner select, shaped by index hints, picks the matching rows and their
                    // rowids; the outer select joins back to Lmcbrok on those rowids.
                    lcQuery += "FROM   (SELECT /*+ index(Accountcutoff accountcutoff_i1) index(lmcbrok LMCBRCUTOFF_I2) */ Lmcbrok.Ic_Bflag, Lmcbrok.Ic_Brokname, Lmcbrok.In_Contractbrok, Lmcbrok.In_Bothif50past, Lmcbrok.Ic_Brokdefault, Lmcbrok.Ck_Zeronetworth, Lmcbrok.In_Freeintradayvolume, Lmcbrok.In_Freedeliveryvolume, Lmcbrok.Ic_Callorder, Lmcbrok.In_Monthlycharges, Lmcbrok.Ic_Chargesinterval, Lmcbrok.In_Deliverylodgmentcharges, Lmcbrok.In_Deliveryholdcharges, Lmcbrok.Ic_Billby, Lmcbrok.Ic_Brokmethod, Lmcbrok.In_Bypassbroklimit, Lmcbrok.Ic_Turnschemetype, Lmcbrok.Ic_Turninterval, Lmcbrok.Ic_Docalcauctionbrok, Lmcbrok.In_Auctionbrokfacevalue, Lmcbrok.In_Auctionbrokscrip, Lmcbrok.In_Creditrating, Lmcbrok.Ic_Docalcbrokfuture, Lmcbrok.Ic_Dobrokcalcrights, Lmcbrok.In_Brokfixedfuture, Lmcbrok.In_Brokfixedopfh, Lmcbrok.In_Brokfixedopfo, Lmcbrok.In_Brokfixedoprh, Lmcbrok.In_Brokfixedopro, Lmcbrok.Ic_Fobasis, Lmcbrok.Ic_Donotcompwithauctionrate, Lmcbrok.Ic_Lodgeinstbasedon, Lmcbrok.Ck_Purofferincludelod, Lmcbrok.In_Borrowrate, Lmcbrok.Ic_Borrowcharge, Lmcbrok.In_Borrowscrabasedon, Lmcbrok.In_Borrowscrapremium, Lmcbrok.In_Borrowscrapremiumonstk, Lmcbrok.In_Borrowscrapremiumonlod, Lmcbrok.In_Lendrate, Lmcbrok.Ic_Lendcharge, Lmcbrok.In_Lendscrabasedon, Lmcbrok.In_Lendscrapremium, Lmcbrok.In_Lendscrapremiumonstk, Lmcbrok.In_Lendscrapremiumonlod, Lmcbrok.Ic_Borlendexceptfinsetup, Lmcbrok.Ic_Brokdetail, Lmcbrok.In_Minimumamount, Lmcbrok.Ck_Calculatebrokindecimal, Lmcbrok.Ic_Noroundoffperrcpt, Lmcbrok.Ic_Minimumonbothside, Lmcbrok.Ic_Noroundoffperbill, Lmcbrok.Ic_Futfixcashentry, Lmcbrok.Ic_Billingon,Lmcbrok.Ck_Billingoff, ";
                    // Oracle's replace with a NULL replacement deletes every 'P' from the service
                    // tax flag instead of substituting text.
                    lcQuery += "replace(Lmcbrok.Ik_Servicetaxindicable,'P',NULL) IK_Servicetaxindicable,Lmcbrok.Ck_Creditlimit,Lmcbrok.In_Crossbrokapply,Lmcbrok.Ik_Brokslabtype,Lmcbrok.Ik_Brokslabname, ";
                    lcQuery += "Lmcbrok.Ic_Brokdevicetype,Lmcbrok.Ic_Origsentto,Lmcbrok.Ic_Where,Lmcbrok.Ik_Futmajtran_Period,Lmcbrok.Rowid Rid ";
                    lcQuery += "FROM Lmcbrok ";
                    lcQuery += "where ic_firmnumber='" + CurrUserObj.FirmNumber + "' and ck_billby not in ('N','I','Y','X')";

                    // The first column of the first staged row sets the lower bound of the count
                    // and is quote-escaped before it goes into the literal.
                    lcQuery += " and ic_owncode >= '" + QuoteEscape(ds.Tables[0].Rows[0][0]?.ToString()) + "'";
                    lcQuery += ") Detail, Lmcbrok WHERE  Lmcbrok.rowid=Detail.Rid);";

                    // LD_DataTable runs the count through the library layer, and its table is
                    // appended after the cursor tables, so callers find it after the cursor result
                    // tables.
                    dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuery, true);
                    ds.Tables.Add(dt);
                }
            }
            finally
            {
                // The command is disposed whether the fetch succeeds or throws.
                if (cmd != null) cmd.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// Same staging and count flow as GetTurnOverBrokerageView, with three differences: a
        /// search also matches ic_brokdevicetype, the history text is always "LazyData", and the
        /// count query has no ck_billby filter but matches the device type of the first returned
        /// row.
        /// </summary>
        public DataSet GetTurnOverBrokerageDeviceView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode,string lcDevice)
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            DbCommand cmd = null;
            string lcQuery = string.Empty;
            try
            {
                Count = 0;
                //for first fetch the records
                lcQuery = ConstantsGen.DelStatements_del;
                lcQuery += "delete from LAZY_Lmcbrok where ck_billby in ("
                    + ConstantsGen.LDTrades_NotLD
                    + ",'" + ConstantsGen.LDTrades_Direct + "'"
                    + ",'" + ConstantsGen.LDTrades_Scrip + "'"
                    + ",'" + ConstantsGen.LDTrades_Cash + "')";
                lcQuery += "\n/";

                if (vRecordnumber == null)
                {
                    lcQuery += "insert into LAZY_Lmcbrok select * from Lmcbrok where ic_firmnumber='" + CurrUserObj.FirmNumber + "'";
                    if (!AllRecords)
                    {
                        lcQuery += "\nand rownum < " + ConstantsGen.LDRecord_Count;
                    }
                    lcQuery += "\n/";
                    lcQuery = DBHelper.QueryCreator(new string[] { lcQuery, "select * from LAZY_Lmcbrok where ic_firmnumber='" + CurrUserObj.FirmNumber + "';" });
                }
                else
                {
                    if (SearchRecord)
                    {
                        lcQuery += "insert into LAZY_Lmcbrok select * from Lmcbrok where ic_firmnumber='" + CurrUserObj.FirmNumber + "'";
                        lcQuery += " and ic_owncode='" + QuoteEscape(lcOownCode) + "'";
                        // Search narrows the staged rows to one owncode and one device type, both
                        // quote-escaped.
                        lcQuery += " AND ic_brokdevicetype='" + QuoteEscape(lcDevice) + "';";
                    }
                    else
                    {
                        lcQuery += "insert into LAZY_Lmcbrok select * from Lmcbrok where ic_firmnumber='" + CurrUserObj.FirmNumber + "'";
                        lcQuery += " and ic_owncode >(select max(ic_owncode) from (select * from LAZY_Lmcbrok order by ic_owncode)where rownum <="
                             + vRecordnumber + ");";
                    }
                }

                cmd = _db.GetSqlStringCommand(lcQuery);
                string lcStrDetail = "LazyData";
                // Unlike the plain view, the history detail here never includes the searched code.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("CLEAR", lcStrDetail, 25, "", "", "", 0, true, 1);

                // Add Cursors for stored procedure call
                DBHelper.AddCursor(ref cmd, "cursor1");
                DBHelper.AddCursor(ref cmd, "cursor2");
                // Fetch the data
                ds = _db.ExecuteDataSet(cmd);
                // For to fetch the total record count
                if (ds.Tables[0].Rows.Count > 0)
                {
                    lcQuery = "";
                    lcQuery += "select count(*) from (";
                    // "--" turns the hint into a line comment, and the "\n" ends that comment so
                    // the column list after it is still parsed.
                    lcQuery += "SELECT --/*+  Index(LMCBRCUTOFF LMCBRCUTOFF_I2) */\n";
                    lcQuery += "Lmcbrok.Ic_Bflag,Lmcbrok.Rowid,Lmcbrok.Ic_Owncode,Lmcbrok.Ic_Brokname,";
                    lcQuery += "Lmcbrok.In_Contractbrok,Lmcbrok.In_Bothif50past,Lmcbrok.Ic_Brokdefault,Lmcbrok.Ck_Zeronetworth,";
                    lcQuery += "Lmcbrok.In_Freeintradayvolume,Lmcbrok.In_Freedeliveryvolume,Lmcbrok.Ic_Callorder,Lmcbrok.In_Monthlycharges,";
                    lcQuery += "Lmcbrok.Ic_Chargesinterval,Lmcbrok.In_Deliverylodgmentcharges,Lmcbrok.In_Deliveryholdcharges,";
                    lcQuery += "Lmcbrok.Ic_Billby,Lmcbrok.Ic_Brokmethod,Lmcbrok.In_Bypassbroklimit,Lmcbrok.Ic_Turnschemetype,";
                    lcQuery += "Lmcbrok.Ic_Turninterval,Lmcbrok.Ic_Docalcauctionbrok,Lmcbrok.In_Auctionbrokfacevalue,";
                    lcQuery += "Lmcbrok.In_Auctionbrokscrip,Lmcbrok.In_Creditrating,Lmcbrok.Ic_Docalcbrokfuture,Lmcbrok.Ic_Dobrokcalcrights,";
                    lcQuery += "Lmcbrok.In_Brokfixedfuture,Lmcbrok.In_Brokfixedopfh,Lmcbrok.In_Brokfixedopfo,Lmcbrok.In_Brokfixedoprh,";
                    lcQuery += "Lmcbrok.In_Brokfixedopro,Lmcbrok.Ic_Fobasis,Lmcbrok.Ic_Donotcompwithauctionrate,Lmcbrok.Ic_Lodgeinstbasedon,";
                    lcQuery += "Lmcbrok.Ck_Purofferincludelod,Lmcbrok.In_Borrowrate,Lmcbrok.Ic_Borrowcharge,Lmcbrok.In_Borrowscrabasedon,";
                    lcQuery += "Lmcbrok.In_Borrowscrapremium,Lmcbrok.In_Borrowscrapremiumonstk,Lmcbrok.In_Borrowscrapremiumonlod,";
                    lcQuery += "Lmcbrok.In_Lendrate,Lmcbrok.Ic_Lendcharge,Lmcbrok.In_Lendscrabasedon,Lmcbrok.In_Lendscrapremium,";
                    lcQuery += "Lmcbrok.In_Lendscrapremiumonstk,Lmcbrok.In_Lendscrapremiumonlod,Lmcbrok.Ic_Borlendexceptfinsetup,";
                    lcQuery += "Lmcbrok.Ic_Brokdetail,Lmcbrok.In_Minimumamount,Lmcbrok.Ck_Calculatebrokindecimal,Lmcbrok.Ic_Noroundoffperrcpt,";
                    lcQuery += "Lmcbrok.Ic_Minimumonbothside,Lmcbrok.Ic_Noroundoffperbill,Lmcbrok.Ic_Futfixcashentry,Lmcbrok.Ic_Billingon,";
                                lcQuery += "Lmcbrok.Ck_Billingoff,";
                    lcQuery += "Lmcbrok.Ik_Servicetaxindicable,Lmcbrok.Ck_Creditlimit,Lmcbrok.In_Crossbrokapply,";
                    lcQuery += "Lmcbrok.Ik_Brokslabtype,Lmcbrok.Ik_Brokslabname,Lmcbrok.Ic_Brokdevicetype,Lmcbrok.Ic_Origsentto,";
                    lcQuery += "Lmcbrok.Ic_Where,Lmcbrok.Ik_Futmajtran_Period ";
                    // The hints after FROM are commented out the same way, and the newline keeps
                    // the WHERE clause live.
                    lcQuery += "FROM Lmcbrok --/*+ index(Accountcutoff accountcutoff_i1) index(lmcbrok LMCBRCUTOFF_I2) */\n";
                    lcQuery += "where ic_firmnumber='" + CurrUserObj.FirmNumber + "'";

                    lcQuery += " and ic_owncode >= '" + QuoteEscape(ds.Tables[0].Rows[0][0]?.ToString()) + "'";
                    // The third column of the first staged row supplies the device type. Together
                    // with the owncode bound, it restricts the count to that device.
                    lcQuery += " and ic_brokdevicetype = '" + QuoteEscape(ds.Tables[0].Rows[0][2]?.ToString()) + "'";
                    lcQuery += ");";

                    dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuery, true);
                    ds.Tables.Add(dt);
                }
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// Reads back every row for the firm currently in LAZY_Lmcbrok, through the single cursor
        /// parameter cursor2. The staging table is not refilled here, so the result reflects the
        /// most recent view call.
        /// </summary>
        public DataSet GetTurnOverBrokerageOtherDetails()
        {
            DataSet dsDetails = new DataSet();
            DbCommand dbConsolidatedDetails = null;
            string dbQuery = string.Empty;
            string[] strQuery = new string[1];
            try
            {
                // QueryCreator takes an array of statements; this one holds only the select.
                strQuery[0] = "SELECT * FROM LAZY_Lmcbrok where ic_firmnumber='" + CurrUserObj.FirmNumber + "';";
                dbQuery += DBHelper.QueryCreator(strQuery);
                dbConsolidatedDetails = _db.GetSqlStringCommand(dbQuery);
                // Add Cursors for stored procedure call
                DBHelper.AddCursor(ref dbConsolidatedDetails, "cursor2");
                // To Get the staged brokerage records
                dsDetails = _db.ExecuteDataSet(dbConsolidatedDetails);
            }
            finally { if (dbConsolidatedDetails!= null) dbConsolidatedDetails.Dispose(); }
            return dsDetails;
        }
        /// <summary>
        /// Returns the browse list of tilde-joined brokerage keys. tcMainstring carries an optional
        /// "from|to" range, and tcSubString names one of two grouping expressions; each is
        /// rewritten into SQL text and sent as a pipe-delimited segment after the query. Any error
        /// message from ldLib is copied to p_Error and thrown.
        /// </summary>
        public DataTable GetTurnOverBrokerageBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable dtbLimitsetup = null;
            string lcQuery = string.Empty;
            try
            {

                if (tcMainstring.Trim() != string.Empty)
                {
                    String[] lcSplitStr;
                    lcSplitStr = tcMainstring.Split('|');
                    // "&" evaluates both halves. The range applies only when both the from and to
                    // parts are non-blank; otherwise the main condition is emptied.
                    if (lcSplitStr[0].Trim() != string.Empty & lcSplitStr[1].Trim() != string.Empty)
                    {
                        // The range compares the whole tilde-joined key, so "A001|Z999" keeps a
                        // key such as "A005~name~..." because it sorts between 'A001' and 'Z999'.
                        tcMainstring = " b.ic_owncode||'~'||b.ic_brokname||'~'||b.ic_brokdefault||'~'||b.in_contractbrok||'~'||b.ic_Where||'~'||b.ic_billby||'~'||b.in_bypassbroklimit between '" + QuoteEscape(lcSplitStr[0]) + "' and '" + QuoteEscape(lcSplitStr[1]) + "'";
                    }
                    else
                    {
                        tcMainstring = string.Empty;
                    }
                }
                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == ConstantsGen.ValueTypeName)
                    {
                        // Type-name grouping: when owncode~typename contains no '/' the value is
                        // 'F'. Otherwise it is the uppercased first character, or a tab if that
                        // character is '/'. For example, "ab/c~T" gives 'A' and "abc~T" gives 'F'.
                        tcSubString = "decode(instr(b.ic_owncode||'~'||l.ic_broktypename,'/',1),0,'F',upper(substr(replace(b.ic_owncode||'~'||l.ic_broktypename,'/',''||chr(09)),1,1)))";
                    }
                    else if (tcSubString.Trim() == ConstantsGen.ValueCodeName)
                    {
                        // Code-name grouping: the uppercased first letter of ic_brokname, plus the
                        // first letter after its first space when there is one. "sharp rate" gives
                        // "SR" and "flat" gives "F".
                        tcSubString = "decode(instr(b.ic_brokname,' ',1),0,upper(substr(b.ic_brokname,1,1)),upper(substr(b.ic_brokname,1,1))||upper(substr(b.ic_brokname,instr(b.ic_brokname,' ',1)+1,1)))";
                    }
                    else
                    {
                        // Any other sub-string value sends an empty grouping segment.
                        tcSubString = string.Empty;
                    }
                }
                // The first selected column repeats the key built in the range condition, so the
                // displayed key and the range compare the same text.
                lcQuery = "SELECT\n";
                lcQuery += "b.ic_owncode||'~'||b.ic_brokname||'~'||b.ic_brokdefault||'~'||\n";
                lcQuery += "b.in_contractbrok||'~'||b.ic_Where||'~'||b.ic_billby||'~'||b.in_bypassbroklimit,\n";
                lcQuery += "b.ic_owncode\n";
                // The FROM4 segment names the staging source and carries the firm filter.
                lcQuery += "FROM4("+ConstantsGen.LAZ_TRN_Lmcbrok+"|,"+ConstantsTable.FIRM_NUMBER_COLUMN+"='"+CurrUserObj.FirmNumber+"'\n";
                lcQuery += "ORDER BY b.ic_owncode\n@2";
                // The range condition and the grouping expression follow as two pipe-delimited
                // segments, either of which may be empty.
                lcQuery += "|" + tcMainstring + "|";
                lcQuery += "|" + tcSubString + "|";

                dtbLimitsetup = ldLib.Ld_Datatable(lcQuery);
                p_Error = ldLib.gcErrormessage;
                // The query has already run when the error is checked; throwing still reaches the
                // finally block, so Kill runs on both paths.
                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error); 
                return dtbLimitsetup;
            }
            finally { DBConnection.Kill(ldLib); }
        }
        /// <summary>
        /// Device browse: it builds the same range and firm filter as GetTurnOverBrokerageBrowse,
        /// but the rows come back as modc, Y and ic_owncode. The result is ordered by the first
        /// character of modc, descending, and errors are reported and thrown the same way.
        /// </summary>
        public DataTable GetTurnOverDeviczalriFenageBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable dtbLimitsetup = null;
            string lcQuery = string.Empty;
            try
            {

                if (tcMainstring.Trim() != string.Empty)
                {
                    String[] lcSplitStr;
                    lcSplitStr = tcMainstring.Split('|');
                    if (lcSplitStr[0].Trim() != string.Empty & lcSplitStr[1].Trim() != string.Empty)
                    {
                        // The range form collects the distinct tilde keys with listagg, joined by
                        // '~DELIMITER~' in owncode order. It also builds modci as owncode plus the
                        // device type in parentheses: owncode A01 with device X gives "A01(X)",
                        // and with no device just "A01".
                        tcMainstring = "listagg(distinct b.ic_owncode||'~'||b.ic_brokname||'~'||b.ic_brokdefault||'~'||b.in_contractbrok||'~'||b.ic_Where||'~'||b.ic_billby||'~'||b.in_bypassbroklimit,('~DELIMITER~')) within group (order by b.ic_owncode),b.ic_owncode||decode(ic_brokdevicetype,null,null,'('||ic_brokdevicetype||')') modci from 2 where ic_owncode||'~'||ic_brokname||'~'||ic_brokdefault||'~'||in_contractbrok||'~'||ic_Where||'~'||ic_billby||'~'||in_bypassbroklimit between '" + QuoteEscape(lcSplitStr[0]) + "' and '" + QuoteEscape(lcSplitStr[1]) + "'";
                    }
                    else
                    {
                        tcMainstring = string.Empty;
                    }
                }
                if (tcSubString.Trim() != string.Empty)
                {
                    // Both recognised sub-string values produce the same grouping text; any other
                    // value sends an empty segment.
                    if (tcSubString.Trim() == ConstantsGen.ValueTypeName)
                    {
                        tcSubString = "modci modc group by modc";
                    }
                    else if (tcSubString.Trim() == ConstantsGen.ValueCodeName)
                    {
                        tcSubString = "modci modc group by modc";
                    }
                    else
                    {
                        tcSubString = string.Empty;
                    }
                }
                lcQuery = "select modc,Y,ic_owncode from ";
                lcQuery += "(SELECT\n";
                lcQuery += "b.ic_owncode,\n";
                // Y starts with the uppercase initials of ic_brokname, built the same way as the
                // code-name grouping of the plain browse.
                lcQuery += "upper(substr(b.ic_brokname,1,1))||(case when instr(b.ic_brokname,' ',1)=0 then null else upper(substr(b.ic_brokname,instr(b.ic_brokname,' ',1)+1,1)) end)||\n";
                // The second part of Y is null when no '/' appears in any grouped owncode~typename
                // pair. nvl puts a space in place of a missing type name, so the concatenation is
                // still tested.
                lcQuery += "(case when sum(instr(b.ic_owncode||'~'||nvl(l.ic_broktypename,' '),'/',1))=0 then null else substr(replace(newyear,'/',replace('abcdefghijklmnopqrstuvwxyz',substr('abcdefghijklmnopqrstuvwxyz',instr('abcdefghijklmnopqrstuvwxyz',substr(newyear,1,1),1)-1,1+instr('abcdefghijklmnopqrstuvwxyz',substr(newyear,instr(newyear,'/',1)+1,1),1)-instr('abcdefghijklmnopqrstuvwxyz',substr(newyear,1,1),1))||'',''||chr(09)),1,1+instr('abcdefghijklmnopqrstuvwxyz',substr(newyear,instr(newyear,'/',1)+1,1),1)-instr('abcdefghijklmnopqrstuvwxyz',substr(newyear,1,1),1)),1,2) end) Y,\n";
                lcQuery += "b.ic_brokname||'~'||b.ic_brokdefault||'~'||\n";
                lcQuery += "b.in_contractbrok||'~'||b.ic_Where||'~'||b.ic_billby||'~'||b.in_bypassbroklimit\n";
                lcQuery += "FROM4("+ConstantsGen.LAZ_TRN_Lmcbrok+"|,ic_firmnumber='"+CurrUserObj.FirmNumber+"'\n";
                lcQuery += "ORDER BY b.ic_owncode\n@2";
                // This outer ordering comes after the "@2" marker, unlike the plain browse, which
                // ends its text there.
                lcQuery += "\norder by substr(modc,1,1) desc";
                lcQuery += "|" + tcMainstring + "|";
                lcQuery += "|" + tcSubString + "|";

                // Runs through ldLib just like the plain browse.
                dtbLimitsetup = ldLib.Ld_Datatable(lcQuery);
                p_Error = ldLib.gcErrormessage;
                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error); 
                return dtbLimitsetup;
            }
            finally { DBConnection.Kill(ldLib); }
        }
        /// <summary>
        /// Saves a brokerage master row for the ADD, Edit and INSERT modes. The type option goes to
        /// POATOCS, and every other option goes to POATOCAS, which also takes a device name. It
        /// returns ResultOK on success or the message of any caught exception.
        /// </summary>
        public string GetTurnOverBrokerageUpdate(TurnOverBrokerageMasterParam vTurnOverBrokerageMasterParam, string UserAction, string tcOptionType)
        {
            string lctryMsg;
            lctryMsg = null;
            DbCommand dbPOATODT = null;
            try 
            {
                // "|" evaluates all three comparisons; any other UserAction skips the whole block
                // and builds no command.
                if (UserAction == ConstantsGen.MaintenanceModes_ADD | UserAction == ConstantsGen.MaintenanceModes_Edit | UserAction == ConstantsGen.MaintenanceModes_INSERT)
                {
                    if (tcOptionType == ConstantsGen.LMCBROKBrok_TypeType)
                    {
                        // History text such as "ownercode=B01," followed by the Add, ModifyById or
                        // InsertById label for the mode and the LandD suffix; this code is not
                        // trimmed.
                        string lcStrDetail = "ownercode=" + vTurnOverBrokerageMasterParam.icbrokcode + ","
                            + (UserAction == ConstantsGen.MaintenanceModes_ADD ? ConstantsGen.MaintenanceModes_Add :
                                (UserAction == ConstantsGen.MaintenanceModes_Edit ? ConstantsGen.ModifyById :
                                ConstantsGen.MaintenanceModes_InsertById)) + ConstantsGen.LandD;
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(ConstantsGen.LMCBROK, lcStrDetail, 25, "", "", "", 0, true, 1);
                        // Apart from the procedure name, this list matches the other branch
                        // without the device parameter.
                        dbPOATODT = _db.GetStoredProcCommand(ConstantsGen.POATOCS);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.FIRM_NUMBER_COLUMN, DbType.String, vTurnOverBrokerageMasterParam.icfirmnumber);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.FINANCIALYEAR, DbType.String, vTurnOverBrokerageMasterParam.icfinancialyear);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.USERACTION, DbType.String, vTurnOverBrokerageMasterParam.icuseraction);
                        // The owner code is trimmed before it is passed, so padded form input
                        // still matches the stored code.
                        _db.AddInParameter(dbPOATODT, ConstantsTable.OWNER_CODE, DbType.String, vTurnOverBrokerageMasterParam.icbrokcode.Trim());
                        _db.AddInParameter(dbPOATODT, ConstantsTable.OWNNAME_NAME, DbType.String, vTurnOverBrokerageMasterParam.icbrokname);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.CONTRACTBROK, DbType.String, vTurnOverBrokerageMasterParam.incontractbrok);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.SQUAREOFFTABLECHARGES, DbType.String, vTurnOverBrokerageMasterParam.icbrokdefault);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.FREEINTRADAYVOLUME, DbType.String, vTurnOverBrokerageMasterParam.infreeintradayvolume);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.FREEDELIVERYVOLUME, DbType.String, vTurnOverBrokerageMasterParam.infreedeliveryvolume);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.MONTHLYCHARGES, DbType.String, vTurnOverBrokerageMasterParam.inmonthlycharges);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.CHARGESINTERVAL, DbType.String, vTurnOverBrokerageMasterParam.icchargesinterval);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.TURNSCHEMETYPE, DbType.String, vTurnOverBrokerageMasterParam.icturnschemetype);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.TURNINTERVAL, DbType.String, vTurnOverBrokerageMasterParam.icturninterval);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.BROKDETAIL, DbType.String, vTurnOverBrokerageMasterParam.icbrokdetail);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.MINIMUMONBOTHSIDE, DbType.String, vTurnOverBrokerageMasterParam.icminimumonbothside);

                        _db.AddInParameter(dbPOATODT, ConstantsTable.CROSSBROKERAGEAPPLY, DbType.String, vTurnOverBrokerageMasterParam.incrossbrokapply);
                    }
                    else
                    {
                        string lcStrDetail = "ownercode=" + vTurnOverBrokerageMasterParam.icbrokcode + ","
                           + (UserAction == ConstantsGen.MaintenanceModes_ADD ? ConstantsGen.MaintenanceModes_Add :
                                (UserAction == ConstantsGen.MaintenanceModes_Edit ? ConstantsGen.ModifyById :
                                ConstantsGen.MaintenanceModes_InsertById)) + ConstantsGen.LandD;
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(ConstantsGen.LMCBROK, lcStrDetail, 25, "", "", "", 0, true, 1); 
                        // The other option type goes to POATOCAS, which adds DEVICE_NAME after the
                        // name.
                        dbPOATODT = _db.GetStoredProcCommand(ConstantsGen.POATOCAS);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.FIRM_NUMBER_COLUMN, DbType.String, vTurnOverBrokerageMasterParam.icfirmnumber);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.FINANCIALYEAR, DbType.String, vTurnOverBrokerageMasterParam.icfinancialyear);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.USERACTION, DbType.String, vTurnOverBrokerageMasterParam.icuseraction);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.OWNER_CODE, DbType.String, vTurnOverBrokerageMasterParam.icbrokcode.Trim());
                        _db.AddInParameter(dbPOATODT, ConstantsTable.OWNNAME_NAME, DbType.String, vTurnOverBrokerageMasterParam.icbrokname);
                        // The device value goes straight from the form with no trimming.
                        _db.AddInParameter(dbPOATODT, ConstantsTable.DEVICE_NAME, DbType.String, vTurnOverBrokerageMasterParam.icdevice);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.CONTRACTBROK, DbType.String, vTurnOverBrokerageMasterParam.incontractbrok);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.SQUAREOFFTABLECHARGES, DbType.String, vTurnOverBrokerageMasterParam.icbrokdefault);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.FREEINTRADAYVOLUME, DbType.String, vTurnOverBrokerageMasterParam.infreeintradayvolume);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.FREEDELIVERYVOLUME, DbType.String, vTurnOverBrokerageMasterParam.infreedeliveryvolume);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.MONTHLYCHARGES, DbType.String, vTurnOverBrokerageMasterParam.inmonthlycharges);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.CHARGESINTERVAL, DbType.String, vTurnOverBrokerageMasterParam.icchargesinterval);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.TURNSCHEMETYPE, DbType.String, vTurnOverBrokerageMasterParam.icturnschemetype);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.TURNINTERVAL, DbType.String, vTurnOverBrokerageMasterParam.icturninterval);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.BROKDETAIL, DbType.String, vTurnOverBrokerageMasterParam.icbrokdetail);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.MINIMUMONBOTHSIDE, DbType.String, vTurnOverBrokerageMasterParam.icminimumonbothside);
                        _db.AddInParameter(dbPOATODT, ConstantsTable.CROSSBROKERAGEAPPLY, DbType.String, vTurnOverBrokerageMasterParam.incrossbrokapply);
                    }
                }
                // The single execution point for whichever procedure the branch prepared.
                _db.ExecuteNonQuery(dbPOATODT);
                lctryMsg = ConstantsGen.ResultOK;
                return lctryMsg;
            }
            catch (Exception ex)
            {
                // Any failure while building or running the command comes back as its message
                // instead of being thrown to the caller.
                lctryMsg = ex.Message;
            }
            finally { if (dbPOATODT != null) dbPOATODT.Dispose(); }
            // Reached only after a caught exception, so the exception message is returned here.
            return lctryMsg;
        }
    }
}
