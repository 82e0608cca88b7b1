/*
 * Builds one DataSet of eighteen tables for viewing a delivery-brokerage record. The tables are
 * the record itself, its effective date, and five code and text list groups drawn from
 * COMMONPARAMETER for the record's firm, number and category. Each query is a SQL string built by
 * concatenation and run through either Database.ExecuteDataSet or dalLDClassLibrary.LD_DataTable.
 * The main record query must run first, because most later queries read RECORDNUMBER and
 * DELIVERYBROKRAGECATEGORY from row 0 of its table, while the rest use the number and category
 * parsed from lcOownCode. Each group is assembled in its own temporary DataSet, its tables are
 * named, and copies are gathered into dsFinal in a fixed order.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Linq;

namespace DAL
{
    public partial class dalNormalBrokerage : DalDispose
    {
        /// <summary>
        /// Builds the data set for the delivery-brokerage view screen: the selected record, its
        /// effective date, and for each parameter group a code list led by 'ALL' plus the matching
        /// text list. Count and MaxBrok are filled only when vRecordnumber is null and AllRecords
        /// is false; every other call leaves them at zero.
        /// </summary>
        public DataSet GetSourceNormalDeliveryBrokerageDeviceView(Nullable<int> vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, out int Count, out double MaxBrok)
        {
            // ds collects the main record table, then the effective-date table, then copies of the
            // CounstrainType pair. Each dsTempN gathers one parameter group before its tables are
            // copied on. dsFinal is the only set returned.
            var ds = new DataSet();
            var dsTemp = new DataSet();
            var dsTemp1 = new DataSet();
            var dsTemp2 = new DataSet();
            var dsTemp3 = new DataSet();
            var dsTemp4 = new DataSet();
            var dsTemp5 = new DataSet();
            var dsTemp6 = new DataSet();
            var dsTemp7 = new DataSet();
            var dsFinal = new DataSet();
            // TP1 is reassigned from each LD_DataTable call and added straight to a DataSet, so
            // every text, date and count table reaches its group through this one variable.
            var TP1 = new DataTable();
            var dtCount = new DataTable();
            // vcmd is reassigned for each ExecuteDataSet query, and declaring it outside the try
            // block lets the finally block reach whichever command was built last.
            DbCommand vcmd = null;
            string vSql = string.Empty;
            // dNrmlBrok carries the record number parsed from lcOownCode into the search, text and
            // count queries. It is a double, so it enters the SQL through ToString; for example 12
            // becomes "12".
            Double dNrmlBrok = 0.0;
            // Both out values are set before anything else, because C# requires them to be
            // assigned on every normal return. Only the count branch below changes them.
            Count = 0;
            MaxBrok = 0;

            try
            {
                string lgsStrSql;
                // lcOownCode must not be null, because Trim runs before any check. An empty or
                // blank value skips the split, so dNrmlBrok stays 0.0 for every query that uses
                // it.
                if (lcOownCode.Trim() != string.Empty)
                {
                    var myStrings = lcOownCode.Split(new string[] { "-" }, StringSplitOptions.None);
                    if (myStrings != null && myStrings.Length >= 2)
                    {
                        dNrmlBrok = Convert.ToDouble(myStrings[0]);
                        lcOownCode = Convert.ToString(myStrings[1]);
                    }
                    // Doubling single quotes lets the category sit inside the quoted SQL literals
                    // built below, for example O'NEIL becomes O''NEIL. Every later use depends on
                    // this having been done once, here, and not again.
                    lcOownCode = lcOownCode.Replace("'", "''");
                }

                DataSet dsTemp12;
                // Count and MaxBrok are needed only when the screen opens on the firm's first
                // record. A specific record, a search, or a request for all records skips both
                // queries.
                if (vRecordnumber == null && AllRecords==false)
                {
                    vSql = "SELECT Count(*) ";
                    vSql += "FROM NORMALDELIVERYBROKERAGEDEVICE DB ";
                    // The current user's FirmNumber limits this query and every later one to one
                    // firm. It is placed inside quotes as a string literal.
                    vSql += "where DB.FIRMNUMBER = '"  + CurrUserObj.FirmNumber + "'";
                    dtCount = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(vSql, true);
                    // The count covers every record of the firm, not just the one row the main
                    // query returns.
                    if (dtCount.Rows.Count > 0)  Count = Convert.ToInt32(dtCount.Rows[0][0]);

                    dsTemp12 = (new dalNormalBrokerage(CurrUserObj)).GetNormalBrokerageOtherDetails();
                    // MaxBrok is read from column 0 of the first row that
                    // GetNormalBrokerageOtherDetails returns.
                    if (dsTemp12.Tables[0].Rows.Count > 0) MaxBrok = Convert.ToDouble(dsTemp12.Tables[0].Rows[0][0]);
                }

                // Each column after the category comes twice: first the raw value under its own
                // alias, then a display copy where NVL turns a null into '--' and LPAD pads on the
                // left to a fixed width. For example, PAYINCASH 5 shows as "  5" and a null shows
                // as " --". A value longer than the width is cut to that width. RECORDNUMBER and
                // DELIVERYBROKRAGECATEGORY must stay at positions 0 and 1, since later code reads
                // row 0 both by position and by these names.
                vSql = "SELECT DB.RECORDNUMBER RECORDNUMBER, ";
                vSql += "DB.DELIVERYBROKRAGECATEGORY DELIVERYBROKRAGECATEGORY,LPAD(NVL(DB.CHARGECATEGORY,'--'),2,' '), ";
                vSql += "DB.PAYINCASH PAYINCASH,LPAD(NVL(DB.PAYINCASH,'--'),3,' '),";
                vSql += "DB.PAYOUTCASH PAYOUTCASH,LPAD(NVL(DB.PAYOUTCASH,'--'),3,' '),";
                vSql += "DB.INTERESTBEARINGDAYS INTERESTBEARINGDAYS,LPAD(NVL(DB.INTERESTBEARINGDAYS,'--'),3,' '),";
                vSql += "DB.NONINTERESTBEARINGDAYS NONINTERESTBEARINGDAYS,LPAD(NVL(DB.NONINTERESTBEARINGDAYS,'--'),3,' '),";
                vSql += "DB.NODELIVERYSTMTDAY NODELIVERYSTMTDAY,LPAD(NVL(DB.NODELIVERYSTMTDAY,'--'),2,' '),";
                vSql += "DB.NODELIVERYPERIOD NODELIVERYPERIOD,LPAD(NVL(DB.NODELIVERYPERIOD,'--'),3,' ') ";
                // Three modes pick the record. A null number reads the firm's first record, or all
                // of its records when AllRecords is true. SearchRecord matches the parsed number
                // and category. Otherwise vRecordnumber is matched directly. When vRecordnumber is
                // null, SearchRecord does not change this query, though it still governs the throw
                // below.
                if (vRecordnumber == null)
                {
                    vSql = vSql + "FROM NORMALDELIVERYBROKERAGEDEVICE DB WHERE DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    vSql += " AND DB.RECORDNUMBER IS NOT NULL";
                    if (!AllRecords)
                    {
                        // ROWNUM = 1 keeps a single row without ORDER BY, so which record appears
                        // first depends on how Oracle returns the rows.
                        vSql += " AND ROWNUM = 1";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        vSql = vSql + "FROM NORMALDELIVERYBROKERAGEDEVICE DB WHERE DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        vSql += " AND DB.DELIVERYBROKRAGECATEGORY IS NOT NULL";
                        // In search mode the record is matched on the number and category parsed
                        // from lcOownCode, not on vRecordnumber itself. vRecordnumber only has to
                        // be non-null to reach this branch.
                        vSql = vSql + " AND DB.RECORDNUMBER = " + dNrmlBrok.ToString();
                        vSql = vSql + " AND DB.DELIVERYBROKRAGECATEGORY = '" + lcOownCode.Trim() + "' ";
                    }
                    else
                    {
                        vSql = vSql + "FROM NORMALDELIVERYBROKERAGEDEVICE DB WHERE DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        // A non-null int? joins the string as its digits; for example 7 gives "AND
                        // DB.RECORDNUMBER = 7 ". This branch adds no category filter, so every
                        // category row with that number can come back.
                        vSql = vSql + " AND DB.RECORDNUMBER = " + vRecordnumber + " ";
                    }
                }

                // GetSqlStringCommand wraps the finished text as a command on the class's
                // Database. The same pattern of text, then cursors, then ExecuteDataSet repeats
                // for each code list below.
                vcmd = Database.GetSqlStringCommand(vSql);
                // lgsStrSql serves only as a name passed to OptionHistory; the query that actually
                // runs is the text in vSql.
                lgsStrSql = "SP_NORMALDELIVERYBROKERAGEDEVICE";
                // This logs use of the option before the main query runs, so it is logged even
                // when the query later fails or finds nothing.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("UNSPECIFIED", lgsStrSql, 15,"CF_NORMALDELIVERYBROKERAGEDEVICE","","",0,true,1);
                // Both cursor parameters are added before every call to ExecuteDataSet in this
                // method, even for plain SELECT text.
                DBHelper.AddCursor(ref vcmd, "Cur_BillID");
                DBHelper.AddCursor(ref vcmd, "Cur_Cursor");
                // Table 0 of this result is the record table whose row 0 later queries read.
                ds = Database.ExecuteDataSet(vcmd);
                // A search that finds nothing is reported by throwing rather than by returning
                // empty tables. Only the record table counts, because every code list read below
                // holds an 'ALL' row. A search for the "ALL" category never throws.
                if (SearchRecord && lcOownCode != "ALL" && ds.Tables[0].Rows.Count == 0)
                    throw new Exception("No Records Returned for the Search Criteria");

                // The two branches differ in which columns of row 0 they read when lcOownCode is
                // empty: column 0 holds RECORDNUMBER and column 1 holds
                // DELIVERYBROKRAGECATEGORY. When the first table has no rows, the empty-code path
                // reads row 0 of that empty table and throws an IndexOutOfRangeException.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    vSql = "";
                    // The effective date comes from the WEF that has the most rows for this record
                    // and category, and ROWNUM = 1 keeps only that top group. When two groups tie,
                    // which one is kept depends on the order Oracle returns them in. The date is
                    // formatted dd-Mon-yy, for example 05-Jan-24.
                    vSql += "SELECT countRecord, WEF ";
                    vSql += "FROM(SELECT COUNT(*) countRecord, ";
                    vSql += "to_char(WEF,'dd-Mon-yy') WEF ";
                    vSql += "FROM NORMALDELIVERYBROKERAGEDEVICE ";
                    vSql = vSql + "WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    // With an empty code the record number and category come from row 0 of the
                    // main result.
                    if (!string.IsNullOrEmpty(lcOownCode))
                    {
                        // With a code but no dash, dNrmlBrok is still 0, so this filter becomes
                        // RECORDNUMBER = 0 with the category taken from the code.
                        vSql = vSql + " AND RECORDNUMBER = " + dNrmlBrok.ToString();
                        vSql = vSql + " AND DELIVERYBROKRAGECATEGORY = '" + lcOownCode + "' GROUP BY WEF ORDER BY countRecord DESC) WHERE rownum = 1";
                    }
                    else
                    {
                        vSql = vSql + " AND RECORDNUMBER = " + System.Convert.ToDouble(ds.Tables[0].Rows[0][0]).ToString();
                        vSql = vSql + " AND DELIVERYBROKRAGECATEGORY = '" + QuoteText(ds.Tables[0].Rows[0][1]) + "' GROUP BY WEF ORDER BY countRecord DESC) WHERE rownum = 1";
                    }
                    TP1 = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(vSql, true);
                    // Whichever branch runs, the date table becomes ds.Tables[1], right after the
                    // record table. An empty date table means no WEF was found for that record and
                    // category.
                    ds.Tables.Add(TP1);
                }
                else
                {
                    vSql = "";
                    vSql += "SELECT countRecord, WEF ";
                    vSql += "FROM(SELECT COUNT(*) countRecord, ";
                    vSql += "to_char(WEF,'dd-Mon-yy') WEF ";
                    vSql += "FROM NORMALDELIVERYBROKERAGEDEVICE ";
                    vSql = vSql + "WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    if (!string.IsNullOrEmpty(lcOownCode))
                    {
                        // This is the same date query, built for an empty main result, but here
                        // the record number always comes from dNrmlBrok.
                        vSql = vSql + " AND RECORDNUMBER = " + dNrmlBrok.ToString() + " AND DELIVERYBROKRAGECATEGORY = '" + lcOownCode + "' GROUP BY WEF ORDER BY countRecord DESC) WHERE rownum = 1";
                    }
                    else
                    {
                        vSql = vSql + " AND RECORDNUMBER = " + dNrmlBrok.ToString() + " AND DELIVERYBROKRAGECATEGORY = '" + QuoteText(ds.Tables[0].Rows[0][1]) + "' GROUP BY WEF ORDER BY countRecord DESC) WHERE rownum = 1";
                    }
                    TP1 = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(vSql, true);
                    ds.Tables.Add(TP1);
                }

                // Each code list starts with a literal 'ALL' row from dual, so the list always has
                // at least one row and 'ALL' is always first. The UNION ALL part has no join
                // condition between CP and DB; DB only limits the parameter rows to firms and
                // records that exist.
                vSql = "SELECT  'ALL' ";
                vSql += "FROM dual";
                vSql += " UNION ALL SELECT CP.COMMONREFERENCE ";
                // This first code list uses type code 1001 and becomes the CounstrainType table.
                if (vRecordnumber == null)
                {
                    // Because CP and DB are joined without a condition, each parameter reference
                    // appears once for every DB row that passes the filters. For example, two
                    // matching DB rows give each reference twice.
                    vSql = vSql + "FROM COMMONPARAMETER CP, NORMALDELIVERYBROKERAGEDEVICE DB WHERE CP.TYPECODE = 1001 AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    // With vRecordnumber null this reads row 0 of the main result. When that
                    // result is empty it throws an IndexOutOfRangeException, before any catch,
                    // because the method has only a finally block.
                    vSql = vSql + " AND DB.RECORDNUMBER = " + System.Convert.ToDouble(ds.Tables[0].Rows[0]["RECORDNUMBER"]).ToString();
                    vSql = vSql + " AND DB.DELIVERYBROKRAGECATEGORY = '" + QuoteText(ds.Tables[0].Rows[0]["DELIVERYBROKRAGECATEGORY"]) + "' ";
                    vSql += "AND CP.TYPE = 'U' ORDER BY CP.COMMONREFERENCE";
                }
                else
                {
                    // The search and by-number branches end without ORDER BY, so their codes come
                    // in whatever order Oracle returns.
                    if (SearchRecord)
                    {
                        vSql = vSql + "FROM COMMONPARAMETER CP, NORMALDELIVERYBROKERAGEDEVICE DB WHERE CP.TYPECODE = 1001 AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        vSql += " AND CP.TYPE = 'U'";
                        vSql = vSql + " AND DB.RECORDNUMBER = " + dNrmlBrok.ToString();
                        vSql = vSql + " AND DB.DELIVERYBROKRAGECATEGORY = '" + lcOownCode.Trim() + "' ";
                    }
                    else
                    {
                        vSql = vSql + "FROM COMMONPARAMETER CP, NORMALDELIVERYBROKERAGEDEVICE DB WHERE CP.TYPECODE = 1001 AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        // Only the record number limits DB here; no category filter is applied.
                        vSql = vSql + " AND CP.TYPE = 'U' AND DB.RECORDNUMBER = " + vRecordnumber + " ";
                    }
                }
                vcmd = Database.GetSqlStringCommand(vSql);
                DBHelper.AddCursor(ref vcmd, "Cur_BillID");
                DBHelper.AddCursor(ref vcmd, "Cur_Cursor");
                dsTemp = Database.ExecuteDataSet(vcmd);
                // The text list is built to sit beside the code list. Both branches take the
                // record from row 0 of ds or from the parsed code, and the result is added to
                // dsTemp as its second table.
                if (dsTemp.Tables[0].Rows.Count > 0)
                {
                    vSql = "";
                    // A record whose category is 'ALL' shows 'UNASSIGNED' in place of the
                    // parameter text. The other texts are padded to 22 characters, for example
                    // "Cash" becomes "Cash" followed by 18 spaces, so the columns line up on
                    // screen.
                    vSql += "SELECT CASE WHEN DB.DELIVERYBROKRAGECATEGORY = 'ALL' THEN 'UNASSIGNED' ";
                    // RPAD also cuts a text longer than 22 characters down to its first 22.
                    vSql += "ELSE RPAD(CP.COMMONTEXT, 22, ' ') END COMMONTEXT FROM COMMONPARAMETER CP, NORMALDELIVERYBROKERAGEDEVICE DB ";
                    vSql = vSql + "WHERE CP.TYPECODE = 1001 AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "' ";
                    if (!string.IsNullOrEmpty(lcOownCode))
                    {
                        // With a non-empty code, the record number still comes from row 0 of the
                        // main result, while the category comes from the parsed code.
                        vSql = vSql + "AND DB.RECORDNUMBER = " + System.Convert.ToDouble(ds.Tables[0].Rows[0]["RECORDNUMBER"]).ToString();
                        vSql = vSql + " AND DB.DELIVERYBROKRAGECATEGORY = '" + lcOownCode + "' ";
                    }
                    else
                    {
                        vSql = vSql + "AND DB.RECORDNUMBER = " + System.Convert.ToDouble(ds.Tables[0].Rows[0]["RECORDNUMBER"]).ToString();
                        vSql = vSql + " AND DB.DELIVERYBROKRAGECATEGORY = '" + QuoteText(ds.Tables[0].Rows[0]["DELIVERYBROKRAGECATEGORY"]) + "' ";
                    }
                    // Unlike the code list, this text query has no 'ALL' row from dual, so it
                    // returns only parameter texts.
                    vSql += "AND CP.TYPE = 'U' ORDER BY CP.COMMONREFERENCE";
                    TP1 = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(vSql, true);
                    dsTemp.Tables.Add(TP1);
                }
                else
                {
                    vSql = "";
                    vSql += "SELECT CASE WHEN DB.DELIVERYBROKRAGECATEGORY = 'ALL' THEN 'UNASSIGNED' ";
                    vSql += "ELSE RPAD(CP.COMMONTEXT, 22, ' ') END COMMONTEXT FROM COMMONPARAMETER CP, NORMALDELIVERYBROKERAGEDEVICE DB ";
                    vSql = vSql + "WHERE CP.TYPECODE = 1001 AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "' ";
                    if (!string.IsNullOrEmpty(lcOownCode))
                    {
                        vSql = vSql + "AND DB.RECORDNUMBER = " + dNrmlBrok.ToString();
                        vSql = vSql + " AND DB.DELIVERYBROKRAGECATEGORY = '" + lcOownCode.Trim() + "' ";
                    }
                    else
                    {
                        vSql = vSql + "AND DB.RECORDNUMBER = " + System.Convert.ToDouble(ds.Tables[0].Rows[0]["RECORDNUMBER"]).ToString();
                        vSql = vSql + " AND DB.DELIVERYBROKRAGECATEGORY = '" + QuoteText(ds.Tables[0].Rows[0]["DELIVERYBROKRAGECATEGORY"]) + "' ";
                    }
                    vSql += "AND CP.TYPE = 'U' ORDER BY CP.COMMONREFERENCE";
                    TP1 = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(vSql, true);
                    dsTemp.Tables.Add(TP1);
                }
                // The second table always exists here because it was added on the line just above,
                // so the Copy branch is the one that runs.
                if (dsTemp != null && dsTemp.Tables.Count >= 2)
                {
                    // Names are set on dsTemp before copying, and Copy keeps them, so the caller
                    // sees CounstrainType and CounstrainTypeText. Distinct names also matter,
                    // because a DataSet refuses a second table with a name it already holds.
                    dsTemp.Tables[0].TableName = "CounstrainType";
                    dsTemp.Tables[1].TableName = "CounstrainTypeText";
                    // Copy is needed because a DataTable can belong to only one DataSet at a time.
                    // Adding dsTemp's own table to ds would throw.
                    ds.Tables.Add(dsTemp.Tables[0].Copy());
                    ds.Tables.Add(dsTemp.Tables[1].Copy());
                }
                else if (dsTemp != null)
                {
                    dsTemp.Tables[0].TableName = "CounstrainType";
                    dsTemp.Tables[1].TableName = "CounstrainTypeText";
                    // Clone copies only the columns, so this branch would add the two tables with
                    // no rows.
                    ds.Tables.Add(dsTemp.Tables[0].Clone());
                    ds.Tables.Add(dsTemp.Tables[1].Clone());
                }

                // The trigger group is built in dsTemp1 from type code 1008 parameters that have
                // both a reference and a text.
                vSql = "SELECT  'ALL' ";
                vSql += "FROM dual";
                vSql += " UNION ALL SELECT CP.COMMONREFERENCE ";
                vSql += "FROM COMMONPARAMETER CP, ";
                vSql += "NORMALDELIVERYBROKERAGEDEVICE DB ";
                vSql += "WHERE CP.TYPE = 'U' ";
                vSql += "AND CP.COMMONREFERENCE IS NOT NULL ";
                vSql += "AND CP.COMMONTEXT IS NOT NULL ";
                if (vRecordnumber == null)
                {
                    // Here the firm filter sits inside the mode branches, unlike in the
                    // CounstrainType list, so each branch must add it itself.
                    vSql = vSql + " AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    vSql += " AND DB.RECORDNUMBER IS NOT NULL";
                    if (!AllRecords)
                    {
                        // When AllRecords is true the record, category and TYPECODE filters are
                        // left out. The list then takes COMMONPARAMETER rows of every type code,
                        // not only 1008.
                        vSql = vSql + " AND DB.RECORDNUMBER = " + System.Convert.ToDouble(ds.Tables[0].Rows[0][0]).ToString() + " ";
                        vSql = vSql + " AND DB.DELIVERYBROKRAGECATEGORY = '" + QuoteText(ds.Tables[0].Rows[0][1]) + "'";
                        vSql += " AND CP.TYPECODE = 1008";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        vSql = vSql + " AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        vSql += " AND DB.RECORDNUMBER IS NOT NULL";
                        vSql = vSql + " AND DB.RECORDNUMBER = " + dNrmlBrok.ToString();
                        vSql = vSql + " AND DB.DELIVERYBROKRAGECATEGORY = '" + lcOownCode.Trim() + "' ";
                        vSql += " AND CP.TYPECODE = 1008";
                    }
                    else
                    {
                        vSql = vSql + " AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        // When a record number is given without search mode, no TYPECODE filter is
                        // applied, so this list also takes every parameter type.
                        vSql = vSql + " AND DB.RECORDNUMBER = " + vRecordnumber + " ";
                    }
                }
                vcmd = Database.GetSqlStringCommand(vSql);
                DBHelper.AddCursor(ref vcmd, "Cur_BillID");
                DBHelper.AddCursor(ref vcmd, "Cur_Cursor");
                // Table 0 of this result is the trigger code list, which is named TriggerType
                // next.
                dsTemp1 = Database.ExecuteDataSet(vcmd);
                // These names are set before further tables are added. Later code and the caller
                // use both the names and the positions.
                dsTemp1.Tables[0].TableName = "TriggerType";
                // The trigger text list is filtered on type code 1008 in both branches, whichever
                // mode chose the code list.
                vSql = "";
                vSql += "SELECT CASE WHEN DB.DELIVERYBROKRAGECATEGORY = 'ALL' THEN 'UNASSIGNED' ";
                vSql += "ELSE RPAD(CP.COMMONTEXT, 22, ' ') END COMMONTEXT ";
                vSql += "FROM COMMONPARAMETER CP, NORMALDELIVERYBROKERAGEDEVICE DB ";
                vSql += "WHERE CP.TYPE = 'U' ";
                vSql = vSql + "AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    vSql = vSql + " AND DB.RECORDNUMBER = " + dNrmlBrok.ToString() + " AND DB.DELIVERYBROKRAGECATEGORY = '" + lcOownCode + "' AND CP.TYPECODE = 1008 ORDER BY CP.COMMONREFERENCE";
                }
                else
                {
                    vSql = vSql + " AND DB.RECORDNUMBER = " + System.Convert.ToDouble(ds.Tables[0].Rows[0][0]).ToString();
                    vSql = vSql + " AND DB.DELIVERYBROKRAGECATEGORY = '" + QuoteText(ds.Tables[0].Rows[0][1]) + "'";
                    vSql += " AND CP.TYPECODE = 1008";
                    vSql += " ORDER BY CP.COMMONREFERENCE";
                }
                TP1 = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(vSql, true);
                dsTemp1.Tables.Add(TP1);
                // Index 1 is the table just added, given that the code-list query gave dsTemp1 a
                // single table.
                dsTemp1.Tables[1].TableName = "TriggerTypeText";

                // This second trigger list, TriggerCounstrain, does not require a text. A type
                // 1008 parameter with a reference but a null text therefore appears here and not
                // in TriggerType.
                vSql = "SELECT  'ALL' FROM dual ";
                vSql += " UNION ALL SELECT CP.COMMONREFERENCE FROM COMMONPARAMETER CP, ";
                vSql += "NORMALDELIVERYBROKERAGEDEVICE DB WHERE CP.TYPE = 'U' ";
                if (vRecordnumber == null)
                {
                    vSql = vSql + "AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    vSql = vSql + " AND DB.RECORDNUMBER = " + System.Convert.ToDouble(ds.Tables[0].Rows[0]["RECORDNUMBER"]).ToString();
                    vSql = vSql + " AND DB.DELIVERYBROKRAGECATEGORY = '" + QuoteText(ds.Tables[0].Rows[0]["DELIVERYBROKRAGECATEGORY"]) + "' ";
                    vSql += " AND CP.TYPECODE = 1008";
                    // Only the null-number branch excludes null references; the search and
                    // by-number branches add no such filter.
                    vSql += " AND CP.COMMONREFERENCE IS NOT NULL";
                }
                else
                {
                    if (SearchRecord)
                    {
                        vSql = vSql + "AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        vSql = vSql + " AND DB.RECORDNUMBER = " + dNrmlBrok.ToString() + " AND DB.DELIVERYBROKRAGECATEGORY = '" + lcOownCode.Trim() + "' AND CP.TYPECODE = 1008";
                    }
                    else
                    {
                        vSql = vSql + "AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        vSql = vSql + " AND DB.RECORDNUMBER = " + vRecordnumber + " ";
                    }
                }
                vcmd = Database.GetSqlStringCommand(vSql);
                DBHelper.AddCursor(ref vcmd, "Cur_BillID");
                DBHelper.AddCursor(ref vcmd, "Cur_Cursor");
                dsTemp2 = Database.ExecuteDataSet(vcmd);
                vSql = "";
                // COUNTRECORD counts joined CP and DB rows, so it equals the matching type 1008
                // parameters times the matching DB rows. For example, three parameters and one DB
                // row give 3.
                vSql += "SELECT COUNT(*) COUNTRECORD FROM COMMONPARAMETER CP, ";
                vSql += "NORMALDELIVERYBROKERAGEDEVICE DB WHERE CP.TYPE = 'U' ";
                vSql = vSql + "AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "' ";
                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    // Here the category is trimmed before use, whereas the trigger text query
                    // above uses the code as parsed.
                    vSql = vSql + "AND DB.RECORDNUMBER = " + dNrmlBrok.ToString() + " AND DB.DELIVERYBROKRAGECATEGORY = '" + lcOownCode.Trim() + "' ";
                }
                else
                {
                    vSql = vSql + "AND DB.RECORDNUMBER = " + System.Convert.ToDouble(ds.Tables[0].Rows[0]["RECORDNUMBER"]).ToString() + " AND DB.DELIVERYBROKRAGECATEGORY = '" + QuoteText(ds.Tables[0].Rows[0]["DELIVERYBROKRAGECATEGORY"]) + "' ";
                }
                vSql += "AND CP.TYPECODE = 1008";
                vSql += " AND CP.COMMONREFERENCE IS NOT NULL";
                TP1 = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(vSql, true);
                dsTemp2.Tables.Add(TP1);
                if (dsTemp2 != null && dsTemp2.Tables.Count >= 2)
                {
                    dsTemp2.Tables[0].TableName = "TriggerCounstrain";
                    dsTemp2.Tables[1].TableName = "TriggerCount";
                    // The constraint list and its count become dsTemp1 tables 2 and 3, after
                    // TriggerType and TriggerTypeText. dsFinal takes them in that order.
                    dsTemp1.Tables.Add(dsTemp2.Tables[0].Copy());
                    dsTemp1.Tables.Add(dsTemp2.Tables[1].Copy());
                }
                else if (dsTemp2 != null)
                {
                    dsTemp2.Tables[0].TableName = "TriggerCounstrain";
                    dsTemp2.Tables[1].TableName = "TriggerCount";
                    dsTemp1.Tables.Add(dsTemp2.Tables[0].Clone());
                    dsTemp1.Tables.Add(dsTemp2.Tables[1].Clone());
                }

                // The billing-period group is built in dsTemp3 from type code 1006 and follows the
                // trigger group's four-table layout.
                vSql = "SELECT  'ALL' ";
                vSql += "FROM dual";
                vSql += " UNION ALL SELECT CP.COMMONREFERENCE ";
                vSql += "FROM COMMONPARAMETER CP, ";
                vSql += "NORMALDELIVERYBROKERAGEDEVICE DB ";
                vSql += "WHERE CP.TYPE = 'U' ";
                vSql += "AND CP.COMMONREFERENCE IS NOT NULL ";
                vSql += "AND CP.COMMONTEXT IS NOT NULL ";
                if (vRecordnumber == null)
                {
                    vSql = vSql + " AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    vSql += " AND DB.RECORDNUMBER IS NOT NULL";
                    if (!AllRecords)
                    {
                        vSql = vSql + " AND DB.RECORDNUMBER = " + System.Convert.ToDouble(ds.Tables[0].Rows[0][0]).ToString();
                        vSql = vSql + " AND DB.DELIVERYBROKRAGECATEGORY = '" + QuoteText(ds.Tables[0].Rows[0][1]) + "'";
                        vSql += " AND CP.TYPECODE = 1006";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        vSql = vSql + " AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        vSql = vSql + " AND DB.RECORDNUMBER = " + dNrmlBrok.ToString() + " AND DB.DELIVERYBROKRAGECATEGORY = '" + lcOownCode.Trim() + "' ";
                        vSql += " AND CP.TYPECODE = 1006";
                    }
                    else
                    {
                        vSql = vSql + " AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        vSql = vSql + " AND DB.RECORDNUMBER = " + vRecordnumber + " ";
                    }
                }
                vcmd = Database.GetSqlStringCommand(vSql);
                DBHelper.AddCursor(ref vcmd, "Cur_BillID");
                DBHelper.AddCursor(ref vcmd, "Cur_Cursor");
                dsTemp3 = Database.ExecuteDataSet(vcmd);
                dsTemp3.Tables[0].TableName = "BillingPeriod";
                vSql = "";
                vSql += "SELECT CASE WHEN DB.DELIVERYBROKRAGECATEGORY = 'ALL' THEN 'UNASSIGNED' ";
                vSql += "ELSE RPAD(CP.COMMONTEXT, 22, ' ') END COMMONTEXT ";
                vSql += "FROM COMMONPARAMETER CP, NORMALDELIVERYBROKERAGEDEVICE DB ";
                vSql += "WHERE CP.TYPE = 'U' ";
                vSql = vSql + "AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    vSql = vSql + " AND DB.RECORDNUMBER = " + dNrmlBrok.ToString() + " AND DB.DELIVERYBROKRAGECATEGORY = '" + lcOownCode + "' AND CP.TYPECODE = 1006 ORDER BY CP.COMMONREFERENCE";
                }
                else
                {
                    vSql = vSql + " AND DB.RECORDNUMBER = " + System.Convert.ToString(ds.Tables[0].Rows[0][0]);
                    vSql = vSql + " AND DB.DELIVERYBROKRAGECATEGORY = '" + QuoteText(ds.Tables[0].Rows[0][1]) + "'";
                    vSql += " AND CP.TYPECODE = 1006";
                    vSql += " ORDER BY CP.COMMONREFERENCE";
                }
                TP1 = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(vSql, true);
                dsTemp3.Tables.Add(TP1);
                dsTemp3.Tables[1].TableName = "BillingPeriodText";

                // BillingPeriodData repeats the TriggerCounstrain pattern with type code 1006,
                // without the text filters.
                vSql = "SELECT  'ALL' FROM dual ";
                vSql += " UNION ALL SELECT CP.COMMONREFERENCE FROM COMMONPARAMETER CP, ";
                vSql += "NORMALDELIVERYBROKERAGEDEVICE DB WHERE CP.TYPE = 'U' ";
                if (vRecordnumber == null)
                {
                    vSql = vSql + "AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    // In the null-number branch, this list uses the parsed number and category
                    // when a code was given. The other null-number lists always read row 0 of the
                    // main result.
                    if (!string.IsNullOrEmpty(lcOownCode))
                    {
                        vSql = vSql + " AND DB.RECORDNUMBER = " + dNrmlBrok.ToString() + " AND DB.DELIVERYBROKRAGECATEGORY = '" + lcOownCode.Trim() + "' ";
                    }
                    else
                    {
                        vSql = vSql + " AND DB.RECORDNUMBER = " + System.Convert.ToDouble(ds.Tables[0].Rows[0]["RECORDNUMBER"]).ToString() + " AND DB.DELIVERYBROKRAGECATEGORY = '" + QuoteText(ds.Tables[0].Rows[0]["DELIVERYBROKRAGECATEGORY"]) + "' ";
                    }
                    vSql += " AND CP.TYPECODE = 1006";
                    vSql += " AND CP.COMMONREFERENCE IS NOT NULL";
                }
                else
                {
                    if (SearchRecord)
                    {
                        vSql = vSql + "AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        vSql = vSql + " AND DB.RECORDNUMBER = " + dNrmlBrok.ToString() + " AND DB.DELIVERYBROKRAGECATEGORY = '" + lcOownCode.Trim() + "' AND CP.TYPECODE = 1006";
                    }
                    else
                    {
                        vSql = vSql + "AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        vSql = vSql + " AND DB.RECORDNUMBER = " + vRecordnumber + " ";
                    }
                }
                vcmd = Database.GetSqlStringCommand(vSql);
                DBHelper.AddCursor(ref vcmd, "Cur_BillID");
                DBHelper.AddCursor(ref vcmd, "Cur_Cursor");
                dsTemp4 = Database.ExecuteDataSet(vcmd);
                vSql = "";
                // BillingPeriodCount counts joined type 1006 rows that have a reference, in the
                // same way as TriggerCount.
                vSql += "SELECT COUNT(*) COUNTRECORD FROM COMMONPARAMETER CP, ";
                vSql += "NORMALDELIVERYBROKERAGEDEVICE DB WHERE CP.TYPE = 'U' ";
                vSql = vSql + "AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "' ";
                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    vSql = vSql + "AND DB.RECORDNUMBER = " + dNrmlBrok.ToString() + " AND DB.DELIVERYBROKRAGECATEGORY = '" + lcOownCode.Trim() + "' ";
                }
                else
                {
                    vSql = vSql + "AND DB.RECORDNUMBER = " + System.Convert.ToDouble(ds.Tables[0].Rows[0]["RECORDNUMBER"]).ToString() + " AND DB.DELIVERYBROKRAGECATEGORY = '" + QuoteText(ds.Tables[0].Rows[0]["DELIVERYBROKRAGECATEGORY"]) + "' ";
                }
                vSql += "AND CP.TYPECODE = 1006";
                vSql += " AND CP.COMMONREFERENCE IS NOT NULL";
                TP1 = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(vSql, true);
                dsTemp4.Tables.Add(TP1);
                if (dsTemp4 != null && dsTemp4.Tables.Count >= 2)
                {
                    dsTemp4.Tables[0].TableName = "BillingPeriodData";
                    dsTemp4.Tables[1].TableName = "BillingPeriodCount";
                    // These become dsTemp3 tables 2 and 3, behind BillingPeriod and
                    // BillingPeriodText.
                    dsTemp3.Tables.Add(dsTemp4.Tables[0].Copy());
                    dsTemp3.Tables.Add(dsTemp4.Tables[1].Copy());
                }
                else if (dsTemp4 != null)
                {
                    dsTemp4.Tables[0].TableName = "BillingPeriodData";
                    dsTemp4.Tables[1].TableName = "BillingPeriodCount";
                    // This branch clones tables from dsTemp2 rather than dsTemp4.
                    dsTemp3.Tables.Add(dsTemp2.Tables[0].Clone());
                    dsTemp3.Tables.Add(dsTemp2.Tables[1].Clone());
                }

                // The customer-type group uses type code 1009. Unlike the trigger and billing
                // groups, it has no constraint or count tables, so it adds two tables to dsFinal
                // instead of four.
                vSql = "SELECT  'ALL' ";
                vSql += "FROM dual";
                vSql += " UNION ALL SELECT CP.COMMONREFERENCE ";
                vSql += "FROM COMMONPARAMETER CP, ";
                vSql += "NORMALDELIVERYBROKERAGEDEVICE DB ";
                vSql += "WHERE CP.TYPE = 'U' ";
                vSql += "AND CP.COMMONREFERENCE IS NOT NULL ";
                // Customer types also drop texts that are a single space, because NVL turns a null
                // into a space and the test excludes it. The other lists only drop nulls.
                vSql += "AND NVL(CP.COMMONTEXT, ' ') <> ' ' ";
                if (vRecordnumber == null)
                {
                    vSql = vSql + " AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    vSql += " AND DB.RECORDNUMBER IS NOT NULL";
                    // With AllRecords true, customer types take parameters of every type code
                    // whose text is not blank.
                    if (!AllRecords)
                    {
                        vSql = vSql + " AND DB.RECORDNUMBER = " + System.Convert.ToDouble(ds.Tables[0].Rows[0][0]).ToString() + " AND DB.DELIVERYBROKRAGECATEGORY = '" + QuoteText(ds.Tables[0].Rows[0][1]) + "'";
                        vSql += " AND CP.TYPECODE = 1009";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        vSql = vSql + " AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        vSql = vSql + " AND DB.RECORDNUMBER = " + dNrmlBrok.ToString() + " AND DB.DELIVERYBROKRAGECATEGORY = '" + lcOownCode.Trim() + "' ";
                        vSql += " AND CP.TYPECODE = 1009";
                    }
                    else
                    {
                        vSql = vSql + " AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        vSql = vSql + " AND DB.RECORDNUMBER = " + vRecordnumber + " ";
                    }
                }
                vcmd = Database.GetSqlStringCommand(vSql);
                DBHelper.AddCursor(ref vcmd, "Cur_BillID");
                DBHelper.AddCursor(ref vcmd, "Cur_Cursor");
                dsTemp5 = Database.ExecuteDataSet(vcmd);
                dsTemp5.Tables[0].TableName = "CustomerType";
                vSql = "";
                vSql += "SELECT CASE WHEN DB.DELIVERYBROKRAGECATEGORY = 'ALL' THEN 'UNASSIGNED' ";
                vSql += "ELSE RPAD(CP.COMMONTEXT, 22, ' ') END COMMONTEXT ";
                vSql += "FROM COMMONPARAMETER CP, NORMALDELIVERYBROKERAGEDEVICE DB ";
                vSql += "WHERE CP.TYPE = 'U' ";
                vSql = vSql + "AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    vSql = vSql + " AND DB.RECORDNUMBER = " + dNrmlBrok.ToString();
                    vSql = vSql + " AND DB.DELIVERYBROKRAGECATEGORY = '" + lcOownCode + "' AND CP.TYPECODE = 1009 ORDER BY CP.COMMONREFERENCE";
                }
                else
                {
                    vSql = vSql + " AND DB.RECORDNUMBER = " + System.Convert.ToDouble(ds.Tables[0].Rows[0][0]).ToString();
                    vSql = vSql + " AND DB.DELIVERYBROKRAGECATEGORY = '" + QuoteText(ds.Tables[0].Rows[0][1]) + "'";
                    vSql += " AND CP.TYPECODE = 1009";
                    vSql += " ORDER BY CP.COMMONREFERENCE";
                }
                TP1 = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(vSql, true);
                dsTemp5.Tables.Add(TP1);
                dsTemp5.Tables[1].TableName = "CustomerTypeText";

                // The country group follows the customer-type pattern with type code 196, stored
                // as the country and countryText tables.
                vSql = "SELECT  'ALL' ";
                vSql += "FROM dual";
                vSql += " UNION ALL SELECT CP.COMMONREFERENCE ";
                vSql += "FROM COMMONPARAMETER CP, ";
                vSql += "NORMALDELIVERYBROKERAGEDEVICE DB ";
                vSql += "WHERE CP.TYPE = 'U' ";
                vSql += "AND CP.COMMONREFERENCE IS NOT NULL ";
                vSql += "AND CP.COMMONTEXT IS NOT NULL ";
                if (vRecordnumber == null)
                {
                    vSql = vSql + " AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    vSql += " AND DB.RECORDNUMBER IS NOT NULL";
                    if (!AllRecords)
                    {
                        vSql = vSql + " AND DB.RECORDNUMBER = " + System.Convert.ToDouble(ds.Tables[0].Rows[0][0]).ToString();
                        vSql = vSql + " AND DB.DELIVERYBROKRAGECATEGORY = '" + QuoteText(ds.Tables[0].Rows[0][1]) + "'";
                        vSql += " AND CP.TYPECODE = 196";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        vSql = vSql + " AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        vSql = vSql + " AND DB.RECORDNUMBER = " + dNrmlBrok.ToString() + " AND DB.DELIVERYBROKRAGECATEGORY = '" + lcOownCode.Trim() + "' ";
                        vSql += " AND CP.TYPECODE = 196";
                    }
                    else
                    {
                        vSql = vSql + " AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        vSql = vSql + " AND DB.RECORDNUMBER = " + vRecordnumber + " ";
                    }
                }
                vcmd = Database.GetSqlStringCommand(vSql);
                DBHelper.AddCursor(ref vcmd, "Cur_BillID");
                DBHelper.AddCursor(ref vcmd, "Cur_Cursor");
                dsTemp6 = Database.ExecuteDataSet(vcmd);
                dsTemp6.Tables[0].TableName = "country";
                vSql = "";
                vSql += "SELECT CASE WHEN DB.DELIVERYBROKRAGECATEGORY = 'ALL' THEN 'UNASSIGNED' ";
                vSql += "ELSE RPAD(CP.COMMONTEXT, 22, ' ') END COMMONTEXT ";
                vSql += "FROM COMMONPARAMETER CP, NORMALDELIVERYBROKERAGEDEVICE DB ";
                vSql += "WHERE CP.TYPE = 'U' ";
                vSql = vSql + "AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    vSql = vSql + " AND DB.RECORDNUMBER = " + dNrmlBrok.ToString() + " AND DB.DELIVERYBROKRAGECATEGORY = '" + lcOownCode + "' AND CP.TYPECODE = 196 ORDER BY CP.COMMONREFERENCE";
                }
                else
                {
                    vSql = vSql + " AND DB.RECORDNUMBER = " + System.Convert.ToDouble(ds.Tables[0].Rows[0][0]).ToString();
                    vSql = vSql + " AND DB.DELIVERYBROKRAGECATEGORY = '" + QuoteText(ds.Tables[0].Rows[0][1]) + "'";
                    vSql += " AND CP.TYPECODE = 196";
                    // The country text list is sorted by text in this branch and by reference in
                    // the other.
                    vSql += " ORDER BY COMMONTEXT";
                }
                TP1 = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(vSql, true);
                dsTemp6.Tables.Add(TP1);
                dsTemp6.Tables[1].TableName = "countryText";

                // The gstType group uses type code 1007 and is the last pair built before dsFinal
                // is filled.
                vSql = "SELECT  'ALL' ";
                vSql += "FROM dual";
                vSql += " UNION ALL SELECT CP.COMMONREFERENCE ";
                vSql += "FROM COMMONPARAMETER CP, ";
                vSql += "NORMALDELIVERYBROKERAGEDEVICE DB ";
                vSql += "WHERE CP.TYPE = 'U' ";
                vSql += "AND CP.COMMONREFERENCE IS NOT NULL ";
                vSql += "AND CP.COMMONTEXT IS NOT NULL ";
                if (vRecordnumber == null)
                {
                    vSql = vSql + " AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    vSql += " AND DB.RECORDNUMBER IS NOT NULL";
                    if (!AllRecords)
                    {
                        vSql = vSql + " AND DB.RECORDNUMBER = " + System.Convert.ToDouble(ds.Tables[0].Rows[0][0]).ToString();
                        vSql = vSql + " AND DB.DELIVERYBROKRAGECATEGORY = '" + QuoteText(ds.Tables[0].Rows[0][1]) + "'";
                        vSql += " AND CP.TYPECODE = 1007";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        vSql = vSql + " AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        vSql = vSql + " AND DB.RECORDNUMBER = " + dNrmlBrok.ToString() + " AND DB.DELIVERYBROKRAGECATEGORY = '" + lcOownCode.Trim() + "' ";
                        vSql += " AND CP.TYPECODE = 1007";
                    }
                    else
                    {
                        vSql = vSql + " AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        vSql = vSql + " AND DB.RECORDNUMBER = " + vRecordnumber + " ";
                    }
                }
                vcmd = Database.GetSqlStringCommand(vSql);
                DBHelper.AddCursor(ref vcmd, "Cur_BillID");
                DBHelper.AddCursor(ref vcmd, "Cur_Cursor");
                dsTemp7 = Database.ExecuteDataSet(vcmd);
                dsTemp7.Tables[0].TableName = "gstType";
                vSql = "";
                vSql += "SELECT CASE WHEN DB.DELIVERYBROKRAGECATEGORY = 'ALL' THEN 'UNASSIGNED' ";
                vSql += "ELSE RPAD(CP.COMMONTEXT, 22, ' ') END COMMONTEXT ";
                vSql += "FROM COMMONPARAMETER CP, NORMALDELIVERYBROKERAGEDEVICE DB ";
                vSql += "WHERE CP.TYPE = 'U' ";
                vSql = vSql + "AND DB.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    vSql = vSql + " AND DB.RECORDNUMBER = " + dNrmlBrok.ToString() + " AND DB.DELIVERYBROKRAGECATEGORY = '" + lcOownCode + "' AND CP.TYPECODE = 1007 ORDER BY CP.COMMONREFERENCE";
                }
                else
                {
                    vSql = vSql + " AND DB.RECORDNUMBER = " + System.Convert.ToDouble(ds.Tables[0].Rows[0][0]).ToString();
                    vSql = vSql + " AND DB.DELIVERYBROKRAGECATEGORY = '" + QuoteText(ds.Tables[0].Rows[0][1]) + "'";
                    vSql += " AND CP.TYPECODE = 1007";
                    vSql += " ORDER BY CP.COMMONREFERENCE";
                }
                TP1 = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(vSql, true);
                dsTemp7.Tables.Add(TP1);
                dsTemp7.Tables[1].TableName = "gstTypeText";

                // The caller reads tables by position, so this order is a contract: 0 record, 1
                // WEF, 2 and 3 CounstrainType and its text, 4 to 7 trigger tables, 8 to 11
                // billing-period tables, 12 and 13 customer type, 14 and 15 country, 16 and 17
                // gstType. Adding, dropping or moving a table shifts every later index.
                dsFinal.Tables.Add(ds.Tables[0].Copy());
                dsFinal.Tables.Add(ds.Tables[1].Copy());
                dsFinal.Tables.Add(ds.Tables[2].Copy());
                dsFinal.Tables.Add(ds.Tables[3].Copy());
                dsFinal.Tables.Add(dsTemp1.Tables[0].Copy());
                dsFinal.Tables.Add(dsTemp1.Tables[1].Copy());
                dsFinal.Tables.Add(dsTemp1.Tables[2].Copy());
                dsFinal.Tables.Add(dsTemp1.Tables[3].Copy());
                dsFinal.Tables.Add(dsTemp3.Tables[0].Copy());
                dsFinal.Tables.Add(dsTemp3.Tables[1].Copy());
                dsFinal.Tables.Add(dsTemp3.Tables[2].Copy());
                dsFinal.Tables.Add(dsTemp3.Tables[3].Copy());
                dsFinal.Tables.Add(dsTemp5.Tables[0].Copy());
                dsFinal.Tables.Add(dsTemp5.Tables[1].Copy());
                dsFinal.Tables.Add(dsTemp6.Tables[0].Copy());
                dsFinal.Tables.Add(dsTemp6.Tables[1].Copy());
                dsFinal.Tables.Add(dsTemp7.Tables[0].Copy());
                dsFinal.Tables.Add(dsTemp7.Tables[1].Copy());
            }
            finally
            {
                // Only the last command built is disposed here; the earlier commands from this
                // method are not disposed in this block.
                if (vcmd != null) vcmd.Dispose();
            }

            // Reaching this return means no query threw; any exception passes out through the
            // finally block instead.
            return dsFinal;
        }

        /// <summary>
        /// Turns a column value into a trimmed SQL string literal body with single quotes doubled.
        /// A null or DBNull becomes an empty string, so the filter then compares against ''.
        /// </summary>
        private static string QuoteText(object value)
        {
            // For " O'NEIL ", Trim gives "O'NEIL" and Replace then gives "O''NEIL".
            // Convert.ToString returns an empty string for null or DBNull.Value, so a null column
            // reaches Trim without throwing.
            return Convert.ToString(value).Trim().Replace("'", "''");
        }
    }
}
