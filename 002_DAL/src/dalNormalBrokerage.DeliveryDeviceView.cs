/*
 * Loads the device-level brokerage setup for the current user's firm as one DataSet of eighteen
 * tables, built from a fixed sequence of SQL text queries. A main query on MaNormalBrok joined to
 * MAccount runs first, and later queries read its first row to pick the owner code whenever no
 * code is passed in. Each group then pairs a database result with a helper table from
 * dalLDClassLibrary.LD_DataTable. The groups are the main list, the device values, and four
 * OthGenBrok-based device groups (NBD, ETF, ODA, EXNBD, OTH). At the end every table is copied
 * into one result in a fixed order. The single command variable is reused by every query and
 * disposed in the finally block.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;



using DAL;

namespace DAL
{
    public partial class dalNormalBrokerage : DalDispose
    {
        /// <summary>
        /// Returns the eighteen-table brokerage view and sets Count and MaxBrok. The shape of every
        /// query is chosen by two inputs. When vRecordnumber is null, the first page is read, or
        /// the whole firm when AllRecords is true. When SearchRecord is true, rows from lcOownCode
        /// upward are read. Otherwise rows after the given row number are read. lcOownCode must be
        /// non-null whenever vRecordnumber has a value and SearchRecord is true, because it is
        /// trimmed directly there. When it is empty, the owner code comes from the first main row.
        /// </summary>
        public DataSet GetNormalDeliveryBrokerageDeviceView(Nullable<int> vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, out int Count, out Double MaxBrok)
        {
            // Dscompany collects the NBD group: the outside list, the layalldisplay details, the
            // setup rows and the settlement count.
            DataSet Dscompany = new DataSet();
            // DsFetch holds the main brokerage list first; the script count and the two device
            // tables are appended to it in that order.
            DataSet DsFetch = new DataSet();
            // DsFetchCNT holds the MADEVICE values plus the settlement count until both are copied
            // into DsFetch.
            DataSet DsFetchCNT = new DataSet();
            // DsOthFetchCNT holds the NBD setup rows and their default-group count before they are
            // copied into Dscompany.
            DataSet DsOthFetchCNT = new DataSet();
            // DsOth collects the ETF group, in the same four-table layout as Dscompany.
            DataSet DsOth = new DataSet();
            // DsOthCNT holds the ETF setup rows and their count before they move into DsOth.
            DataSet DsOthCNT = new DataSet();
            // dsOtherDetails, dsExtraDetails and dsMoreDetails each hold two tables, for the ODA,
            // EXNBD and OTH devices respectively.
            DataSet dsOtherDetails = new DataSet();
            DataSet dsExtraDetails = new DataSet();
            DataSet dsMoreDetails = new DataSet();
            // DsFinal receives copies of all the collected tables and is the only DataSet
            // returned.
            DataSet DsFinal = new DataSet();

            // Scratch slot for each LD_DataTable result. Each new result is assigned here and then
            // added to a DataSet, so reassigning it later does not affect tables already added.
            DataTable dtDataDealing = new DataTable();

            DataTable dt4 = new DataTable();

            // Holds whichever database command is current; it is replaced before each
            // ExecuteDataSet and disposed in the finally block.
            DbCommand cmd = null;

            string commandString = String.Empty;

            // Out parameters must be set on every path. These defaults stand unless the first-page
            // branch below runs, so paging and search calls always report Count 0 and MaxBrok 0.0.
            Count = 0;
            MaxBrok = 0.0;

            // Doubles single quotes so the caller's code can sit inside a SQL string literal, e.g.
            // AB'C becomes AB''C; a null code stays null. Later code uses this escaped copy
            // wherever lcOownCode is embedded.
            string lcOwnCodeSql = lcOownCode == null ? null : lcOownCode.Replace("'", "''");

            try
            {
                // Runs only when the first page is requested without AllRecords. It computes the
                // total row count for paging and the maximum brokerage value.
                if ((vRecordnumber == null && AllRecords != true))
                {
                    // Counts the firm's accounts that have a MANORMALBROK row. This join has no
                    // device filter, so the count can include rows that the main query below
                    // excludes.
                    commandString = "Select Count(CUSTCODE) lcCount from maccount inner join MANORMALBROK on mnb_oawcode = acnt_custcode where acnt_firmno = '" + CurrUserObj.FirmNumber + "'";

                    dt4 = new dalLDClassLibrary(CurrUserObj).LD_DataTable(commandString, true);

                    // Count takes the first cell of the single aggregate row; it stays 0 if the
                    // helper returns no rows.
                    if (dt4.Rows.Count > 0) { Count = Convert.ToInt32(dt4.Rows[0][0]); }

                    // MaxBrok is the first cell of the first row of the first table from
                    // GetNormalBrokerageOtherDetails, read through a fresh instance for the same
                    // user. It stays 0.0 when that table is empty.
                    DataSet dsAccounting = new dalNormalBrokerage(CurrUserObj).GetNormalBrokerageOtherDetails();
                    if (dsAccounting.Tables[0].Rows.Count > 0)
                        MaxBrok = Convert.ToDouble(dsAccounting.Tables[0].Rows[0][0]);
                }

                // The column aliases set here are the names later code reads. For example,
                // lcOweCode supplies the owner code for the MADEVICE, setup and count queries
                // below.
                commandString = "Select Mnb_Device lcDevice,AcCust.acnt_custname lcOwName, Mnb_Oawcode lcOweCode,Mnb_Entrydate ldEntryDate,";
                commandString = commandString + " Mnb_Exclusion lcExclusion,Mnb_Defaultgroup lcDefaultscriptgroup, ";
                commandString = commandString + " Mnb_Modifieddate ldModifiedDate";
                // RowNum numbers rows by owner code ascending. The paging branch filters on it, so
                // a row's number depends on this ordering.
                commandString = commandString + " ,ROW_NUMBER()OVER(ORDER BY mnb_oawcode Asc) AS RowNum";

                commandString = commandString + ",mnb_allowedit as lcOpen";
                commandString = commandString + ",mnb_grr as lnRate";
                commandString = commandString + ",mnb_grrtype as lcType";
                commandString = commandString + ",mnb_oupsbrokdisplay as lnDisplayVal";
                commandString = commandString + ",mnb_ouplsbrokcal as lnCalVal";
                commandString = commandString + ",mnb_oupsbrokdisplaytype as LcDisType";
                commandString = commandString + ",mnb_ouplsbrokcaltype as lcCalType";
                commandString = commandString + ",mnb_itrbrokdisplay as lnInDisResult";
                commandString = commandString + ",mnb_itrbrokcal as lnInCalResult";
                commandString = commandString + ",mnb_itrbrokdisplaytype as lcInDisVal";
                commandString = commandString + ",mnb_itrbrokcaltype as lcInCalVal";

                commandString = commandString + " From";
                // The inner select lists the raw MaNormalBrok columns that the outer select
                // renames with its aliases.
                commandString = commandString + " (Select Mnb_Firmno, Mnb_Device,Mnb_Oawcode,Mnb_Entrydate,Mnb_Modifieddate,";
                commandString = commandString + " Mnb_Exclusion,Mnb_Defaultgroup ";
                commandString = commandString + " ,mnb_allowedit,mnb_grr,mnb_grrtype,mnb_oupsbrokdisplay,mnb_ouplsbrokcal,mnb_oupsbrokdisplaytype";
                commandString = commandString + " ,mnb_ouplsbrokcaltype,mnb_itrbrokdisplay,mnb_itrbrokcal,mnb_itrbrokdisplaytype,mnb_itrbrokcaltype";

                commandString = commandString + " From MaNormalBrok join MAccount ";

                // Matching on both the owner code and the firm number keeps each brokerage row
                // paired only with the account of the same firm.
                commandString = commandString + " on Mnb_Oawcode = Acnt_CustCode";
                commandString = commandString + " And Acnt_FirmNo = Mnb_FirmNo";

                // This branch chooses the query shape. No record number means the firm-wide list.
                // A record number with SearchRecord means a code-range search. Any other record
                // number means paging by RowNum.
                if ((vRecordnumber == null))
                {
                    commandString = commandString + " Where Mnb_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                    // EXNBD device rows are excluded from the main list. They appear instead in
                    // their own OthGenBrok-based group further down.
                    commandString = commandString + " and mnb_device <> 'EXNBD' ";
                    if (AllRecords != true)
                    {
                        // The ordering is added only for the first page. With AllRecords the
                        // firm-wide rows come back without an explicit ORDER BY.
                        commandString = commandString + " order by mnb_oawcode asc";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        commandString = commandString + " Where Mnb_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                        // The >= comparison returns the searched code and every code after it in
                        // ascending order. The first returned row is therefore the exact match or
                        // the next code after it.
                        commandString = commandString + " And mnb_oawcode >= '" + lcOwnCodeSql.Trim() + "' order by mnb_oawcode asc";
                    }
                    else
                    {
                        commandString = commandString + " Where Mnb_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                        // The nullable int is concatenated as text; for example, vRecordnumber 40
                        // produces "And RowNum >40", which selects rows 41 onward.
                        commandString = commandString + " And RowNum >" + vRecordnumber + "";
                    }
                }

                cmd = objLDDB.GetSqlStringCommand(commandString);

                string moduleno = "2880536";

                // Calls OptionHistory with a VIEW action through a fresh dalLDClassLibrary for the
                // current user, before the main query executes.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("5QLEBR", moduleno, 15, "VIEW", "", "", 0, true, 1);

                // Every command in this method gets the same two cursor parameters, CUS_CURSOR and
                // ERR_MSG, before it is executed.
                DBHelper.AddCursor(ref cmd, "CUS_CURSOR");
                DBHelper.AddCursor(ref cmd, "ERR_MSG");
                // Table 0 of DsFetch is the main brokerage list; it becomes table 0 of the
                // returned DataSet.
                DsFetch = objLDDB.ExecuteDataSet(cmd);

                // Both branches build the same script-count query and append its result as DsFetch
                // table 1. The count covers Cash rows of layalldisplay whose Value is a
                // CashScriptGroup of the firm's MaEtfBrok row for the owner code.
                if (DsFetch.Tables[0].Rows.Count > 0)
                {
                    commandString = "";
                    commandString = commandString + " Select Count(Script) 'LcCountScript' ";
                    commandString = commandString + " from layalldisplay ";
                    commandString = commandString + " Where DisplayType In ('Cash') ";
                    commandString = commandString + " And Value in (select CashScriptGroup from MaEtfBrok";
                    commandString = commandString + " where met_firmno = '" + CurrUserObj.FirmNumber + "' ";
                    // A supplied owner code takes priority. Otherwise the first cell of the first
                    // main row is used, so that row must exist when lcOownCode is empty.
                    if (!string.IsNullOrEmpty(lcOownCode))
                    {
                        commandString = commandString + " and met_oawcode = '" + lcOwnCodeSql + "')";
                    }
                    else
                    {
                        commandString = commandString + " and met_oawcode = '" + EscapeSqlLiteral(Convert.ToString(DsFetch.Tables[0].Rows[0][0]).Trim()) + "')";
                    }

                    dtDataDealing = new dalLDClassLibrary(CurrUserObj).LD_DataTable(commandString, true);
                    // Added as DsFetch.Tables[1]; the final copy step depends on this position.
                    DsFetch.Tables.Add(dtDataDealing);
                }
                else
                {
                    // This branch builds the same query as the branch above and appends the result
                    // in the same position.
                    commandString = "";
                    commandString = commandString + " Select Count(Script) 'LcCountScript' ";
                    commandString = commandString + " from layalldisplay ";
                    commandString = commandString + " Where DisplayType In ('Cash') ";
                    commandString = commandString + " And Value in (select CashScriptGroup from MaEtfBrok";
                    commandString = commandString + " where met_firmno = '" + CurrUserObj.FirmNumber + "' ";
                    if (!string.IsNullOrEmpty(lcOownCode))
                    {
                        commandString = commandString + " and met_oawcode = '" + lcOwnCodeSql + "')";
                    }
                    else
                    {
                        commandString = commandString + " and met_oawcode = '" + EscapeSqlLiteral(Convert.ToString(DsFetch.Tables[0].Rows[0][0]).Trim()) + "')";
                    }

                    dtDataDealing = new dalLDClassLibrary(CurrUserObj).LD_DataTable(commandString, true);
                    DsFetch.Tables.Add(dtDataDealing);
                }

                // Reads the display and calculation values from MADEVICE for the firm. The WHERE
                // shape follows the same three cases as the main query.
                commandString = "SELECT ";
                commandString = commandString + " METM_DISPLAYVALUE 'METM_DISPLAYVAL',";
                commandString = commandString + " METM_CALCVALUE 'METM_CALCVAL'";
                commandString = commandString + " FROM MADEVICE";
                if ((vRecordnumber == null))
                {
                    // On the first page the exchange code is the lcOweCode of the first main row,
                    // and lcOownCode is not consulted. GROUP BY on both columns collapses
                    // duplicate display/calc pairs into one row each.
                    commandString = commandString + " Where METM_FIRMNO = '" + CurrUserObj.FirmNumber + "' ";
                    commandString = commandString + " And METM_EXCHANGECODE = '" + EscapeSqlLiteral(Convert.ToString(DsFetch.Tables[0].Rows[0]["lcOweCode"]).Trim()) + "'";
                    commandString = commandString + "  GROUP BY METM_DISPLAYVALUE, METM_CALCVALUE";
                }
                else
                {
                    if (SearchRecord)
                    {
                        commandString = commandString + " Where METM_FIRMNO = '" + CurrUserObj.FirmNumber + "' ";
                        // A search matches exchange codes at or above the trimmed search code, in
                        // the same way as the main list.
                        commandString = commandString + " And METM_EXCHANGECODE >= '" + lcOwnCodeSql.Trim() + "'";
                    }
                    else
                    {
                        commandString = commandString + " Where METM_FIRMNO = '" + CurrUserObj.FirmNumber + "' ";
                        commandString = commandString + " And RowNum >" + vRecordnumber + "";
                    }
                }

                cmd = objLDDB.GetSqlStringCommand(commandString);

                DBHelper.AddCursor(ref cmd, "CUS_CURSOR");
                DBHelper.AddCursor(ref cmd, "ERR_MSG");
                // DsFetchCNT table 0 is the MADEVICE result; the settlement count is appended as
                // its table 1.
                DsFetchCNT = objLDDB.ExecuteDataSet(cmd);

                // Both branches count CashSettlementNewScripts rows with settlement 'S' whose
                // Script is one of the owner's CashScriptGroup values in MaEtfBrok. A supplied
                // code takes priority over the lcOweCode of the first main row.
                if (DsFetchCNT.Tables[0].Rows.Count > 0)
                {
                    commandString = "";
                    commandString = commandString + " Select Count(CeS.Script) 'LcCountScript' ";
                    commandString = commandString + " from CashSettlementNewScripts CeS ";
                    commandString = commandString + " Where CeS.Settlement in ('S') And CeS.Script In (select CashScriptGroup from MaEtfBrok where met_firmno = '" + CurrUserObj.FirmNumber + "'";
                    if (!string.IsNullOrEmpty(lcOownCode))
                    {
                        commandString = commandString + " and met_oawcode = '" + lcOwnCodeSql + "'";
                    }
                    else
                    {
                        commandString = commandString + " and met_oawcode = '" + EscapeSqlLiteral(Convert.ToString(DsFetch.Tables[0].Rows[0]["lcOweCode"]).Trim()) + "'";
                    }
                    // Closes the IN subquery opened in the WHERE clause above. Both branches leave
                    // it open until this point.
                    commandString = commandString + ")";

                    dtDataDealing = new dalLDClassLibrary(CurrUserObj).LD_DataTable(commandString, true);
                    DsFetchCNT.Tables.Add(dtDataDealing);
                }
                else
                {
                    // This branch builds the same settlement-count query as above, except that the
                    // supplied code is trimmed before use.
                    commandString = "";
                    commandString = commandString + " Select Count(CeS.Script) 'LcCountScript' ";
                    commandString = commandString + " from CashSettlementNewScripts CeS ";
                    commandString = commandString + " Where CeS.Settlement in ('S') And CeS.Script In (select CashScriptGroup from MaEtfBrok where met_firmno = '" + CurrUserObj.FirmNumber + "'";
                    if (!string.IsNullOrEmpty(lcOownCode))
                    {
                        commandString = commandString + " and met_oawcode = '" + lcOwnCodeSql.Trim() + "'";
                    }
                    else
                    {
                        commandString = commandString + " and met_oawcode = '" + EscapeSqlLiteral(Convert.ToString(DsFetch.Tables[0].Rows[0]["lcOweCode"]).Trim()) + "'";
                    }
                    commandString = commandString + ")";

                    dtDataDealing = new dalLDClassLibrary(CurrUserObj).LD_DataTable(commandString, true);
                    DsFetchCNT.Tables.Add(dtDataDealing);
                }

                // Renames both tables and copies them into DsFetch as tables 2 and 3. A copy is
                // needed because a DataTable can belong to only one DataSet, and Tables.Add throws
                // if it already has one.
                if (DsFetchCNT != null && DsFetchCNT.Tables.Count >= 2)
                {
                    DsFetchCNT.Tables[0].TableName = "GET_ALL_DETAILS_DEVICE_BROKERAGENORMAL";
                    DsFetchCNT.Tables[1].TableName = "GET_ALL_DETAILS_DEVICE_BROKERAGEMADEVICE";
                    DsFetch.Tables.Add(DsFetchCNT.Tables[0].Copy());
                    DsFetch.Tables.Add(DsFetchCNT.Tables[1].Copy());
                }
                else
                {
                    // This branch adds schema-only clones, so DsFetch still gets two tables with
                    // the right columns but no rows.
                    if (DsFetchCNT != null)
                    {
                        DsFetchCNT.Tables[0].TableName = "GET_ALL_DETAILS_DEVICE_BROKERAGENORMAL";
                        DsFetchCNT.Tables[1].TableName = "GET_ALL_DETAILS_DEVICE_BROKERAGEMADEVICE";
                        DsFetch.Tables.Add(DsFetchCNT.Tables[0].Clone());
                        DsFetch.Tables.Add(DsFetchCNT.Tables[1].Clone());
                    }
                }

                // Lists OthGenBrok rows joined to their MaEtfBrok setup and account name. Rows
                // must match on both owner code and firm in each join.
                commandString = "Select OthMet_FirmNo, Met_Device 'Device', OthMet_Oawcode 'OwaCode', Acnt_CustName, OthMet_MainDevice 'MainDevice'";
                commandString = commandString + " From OthGenBrok";
                commandString = commandString + " Join MaEtfBrok";
                commandString = commandString + " On OthMet_Oawcode = Met_Oawcode";
                commandString = commandString + " And OthMet_FirmNo = Met_FirmNo";
                commandString = commandString + " Join MaAccount";
                commandString = commandString + " On OthMet_Oawcode = Acnt_CustCode";
                commandString = commandString + " And OthMet_FirmNo = Acnt_FirmNo";
                if ((vRecordnumber == null))
                {
                    // On the first page only rows with a main device are kept. Without AllRecords,
                    // this is narrowed to the first main row's code and the NBD device. With
                    // AllRecords, every device is returned.
                    commandString = commandString + " Where OthMet_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                    commandString = commandString + " And OthMet_MainDevice Is Not Null";
                    if (AllRecords != true)
                    {
                        commandString = commandString + " And OthMet_Oawcode = '" + EscapeSqlLiteral(Convert.ToString(DsFetch.Tables[0].Rows[0][0]).Trim()) + "' ";
                        commandString = commandString + " And Met_Device = 'NBD'";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        commandString = commandString + " Where OthMet_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                        commandString = commandString + " And OthMet_Oawcode >= '" + lcOwnCodeSql.Trim() + "'";
                        commandString = commandString + " And Met_Device = 'NBD'";
                    }
                    else
                    {
                        commandString = commandString + " Where OthMet_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                        commandString = commandString + " And RowNum >" + vRecordnumber + "";
                    }
                }

                cmd = objLDDB.GetSqlStringCommand(commandString);

                DBHelper.AddCursor(ref cmd, "CUS_CURSOR");
                DBHelper.AddCursor(ref cmd, "ERR_MSG");
                Dscompany = objLDDB.ExecuteDataSet(cmd);
                // The outside-NBD list becomes Dscompany table 0.
                Dscompany.Tables[0].TableName = "GET_ALL_DETAILS_DEVICE_BROKERAGE_OUTSIDE_NBD";

                // Returns the full layalldisplay Cash rows, not a count, whose Value matches the
                // owner's NBD CashScriptGroup. The result becomes Dscompany table 1.
                commandString = "";
                commandString = commandString + " Select Met_FirmNo, LayAllGroup, LayAllDisplay, Script, DisplayType";
                commandString = commandString + " from layalldisplay";
                commandString = commandString + " Where DisplayType In ('Cash')";
                commandString = commandString + " And Value in (select CashScriptGroup from MaEtfBrok";
                commandString = commandString + " where met_firmno = '" + CurrUserObj.FirmNumber + "' ";
                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    // The supplied-code branch closes the subquery on the same line; the fallback
                    // branch closes it separately below. Both produce the same condition.
                    commandString = commandString + " and met_oawcode = '" + lcOwnCodeSql + "' And Met_Device = 'NBD')";
                }
                else
                {
                    commandString = commandString + " and met_oawcode = '" + EscapeSqlLiteral(Convert.ToString(DsFetch.Tables[0].Rows[0][0]).Trim()) + "' ";
                    commandString = commandString + " And Met_Device = 'NBD'";
                    commandString = commandString + ")";
                }

                dtDataDealing = new dalLDClassLibrary(CurrUserObj).LD_DataTable(commandString, true);
                Dscompany.Tables.Add(dtDataDealing);
                Dscompany.Tables[1].TableName = "GET_ALL_DETAILS_DEVICE_COUNT_NBD";

                // Reads the firm's NBD setup rows: default group, exclusion and cash script group,
                // joined to MaCompany by firm number.
                commandString = "Select Met_FirmNo, Met_Oawcode 'OwaCode', Met_Defaultgroup, Met_Exclusion, CashScriptGroup";
                commandString = commandString + " From MaEtfBrok";
                commandString = commandString + " Join MaCompany On Comp_Firmno = Met_Firmno";
                if ((vRecordnumber == null))
                {
                    commandString = commandString + " Where Met_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                    // On the first page this uses the first main row's lcOweCode even when
                    // lcOownCode was supplied. The ETF query below prefers the supplied code
                    // instead.
                    commandString = commandString + " And Met_Oawcode = '" + EscapeSqlLiteral(Convert.ToString(DsFetch.Tables[0].Rows[0]["lcOweCode"]).Trim()) + "'";
                    commandString = commandString + " And Met_Device = 'NBD'";
                    commandString = commandString + " Order By Met_Device, Met_Oawcode";
                }
                else
                {
                    if (SearchRecord)
                    {
                        commandString = commandString + " Where Met_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                        commandString = commandString + " And Met_Oawcode >= '" + lcOwnCodeSql.Trim() + "' And Met_Device = 'NBD' Order By Met_Device, Met_Oawcode";
                    }
                    else
                    {
                        commandString = commandString + " Where Met_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                        commandString = commandString + " And RowNum >" + vRecordnumber + "";
                    }
                }

                cmd = objLDDB.GetSqlStringCommand(commandString);

                DBHelper.AddCursor(ref cmd, "CUS_CURSOR");
                DBHelper.AddCursor(ref cmd, "ERR_MSG");
                DsOthFetchCNT = objLDDB.ExecuteDataSet(cmd);

                // Counts settlement scripts equal to the owner's NBD default group. The comma join
                // is narrowed by the WHERE conditions, and GROUP BY Met_Oawcode yields one count
                // row per owner code, or no row when nothing matches.
                commandString = "";
                commandString = commandString + " Select Count(CeS.Script) 'LcCountScript' ";
                commandString = commandString + " from CashSettlementNewScripts CeS, MaEtfBrok ";
                commandString = commandString + " Where met_firmno = '" + CurrUserObj.FirmNumber + "'";
                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    commandString = commandString + " and met_oawcode = '" + lcOwnCodeSql.Trim() + "'";
                }
                else
                {
                    commandString = commandString + " and met_oawcode = '" + EscapeSqlLiteral(Convert.ToString(DsFetch.Tables[0].Rows[0]["lcOweCode"]).Trim()) + "'";
                }
                commandString = commandString + " And Met_Device = 'NBD'";
                commandString = commandString + " and CeS.Script = met_Defaultgroup GROUP BY Met_Oawcode";

                dtDataDealing = new dalLDClassLibrary(CurrUserObj).LD_DataTable(commandString, true);
                DsOthFetchCNT.Tables.Add(dtDataDealing);

                // The NBD setup rows and their count become Dscompany tables 2 and 3, giving
                // Dscompany its four-table layout.
                if (DsOthFetchCNT != null && DsOthFetchCNT.Tables.Count >= 2)
                {
                    DsOthFetchCNT.Tables[0].TableName = "GET_ALL_DETAILS_DEVICE_BROKERAGE_SHOW_NBD";
                    DsOthFetchCNT.Tables[1].TableName = "GET_ALL_DETAILS_DEVICE_SHOW_COUNT_NBD";
                    Dscompany.Tables.Add(DsOthFetchCNT.Tables[0].Copy());
                    Dscompany.Tables.Add(DsOthFetchCNT.Tables[1].Copy());
                }
                else
                {
                    if (DsOthFetchCNT != null)
                    {
                        DsOthFetchCNT.Tables[0].TableName = "GET_ALL_DETAILS_DEVICE_BROKERAGE_SHOW_NBD";
                        DsOthFetchCNT.Tables[1].TableName = "GET_ALL_DETAILS_DEVICE_SHOW_COUNT_NBD";
                        Dscompany.Tables.Add(DsOthFetchCNT.Tables[0].Clone());
                        Dscompany.Tables.Add(DsOthFetchCNT.Tables[1].Clone());
                    }
                }

                // This query has the same shape as the outside-NBD query, but selects the ETF
                // device. Its result becomes DsOth table 0.
                commandString = "Select OthMet_FirmNo, Met_Device 'Device', OthMet_Oawcode 'OwaCode', Acnt_CustName, OthMet_MainDevice 'MainDevice'";
                commandString = commandString + " From OthGenBrok";
                commandString = commandString + " Join MaEtfBrok";
                commandString = commandString + " On OthMet_Oawcode = Met_Oawcode";
                commandString = commandString + " And OthMet_FirmNo = Met_FirmNo";
                commandString = commandString + " Join MaAccount";
                commandString = commandString + " On OthMet_Oawcode = Acnt_CustCode";
                commandString = commandString + " And OthMet_FirmNo = Acnt_FirmNo";
                if ((vRecordnumber == null))
                {
                    commandString = commandString + " Where OthMet_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                    commandString = commandString + " And OthMet_MainDevice Is Not Null";
                    if (AllRecords != true)
                    {
                        commandString = commandString + " And OthMet_Oawcode = '" + EscapeSqlLiteral(Convert.ToString(DsFetch.Tables[0].Rows[0][0]).Trim()) + "' ";
                        commandString = commandString + " And Met_Device = 'ETF'";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        commandString = commandString + " Where OthMet_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                        commandString = commandString + " And OthMet_Oawcode >= '" + lcOwnCodeSql.Trim() + "'";
                        commandString = commandString + " And Met_Device = 'ETF'";
                    }
                    else
                    {
                        commandString = commandString + " Where OthMet_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                        commandString = commandString + " And RowNum >" + vRecordnumber + "";
                    }
                }

                cmd = objLDDB.GetSqlStringCommand(commandString);

                DBHelper.AddCursor(ref cmd, "CUS_CURSOR");
                DBHelper.AddCursor(ref cmd, "ERR_MSG");
                DsOth = objLDDB.ExecuteDataSet(cmd);
                DsOth.Tables[0].TableName = "GET_ALL_DETAILS_DEVICE_BROKERAGE_OUTSIDE_ETF";

                // Returns the layalldisplay Cash rows tied to the owner's ETF CashScriptGroup. The
                // result becomes DsOth table 1.
                commandString = "";
                commandString = commandString + " Select Met_FirmNo, LayAllGroup, LayAllDisplay, Script, DisplayType";
                commandString = commandString + " from layalldisplay";
                commandString = commandString + " Where DisplayType In ('Cash')";
                commandString = commandString + " And Value in (select CashScriptGroup from MaEtfBrok";
                commandString = commandString + " where met_firmno = '" + CurrUserObj.FirmNumber + "' ";
                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    commandString = commandString + " and met_oawcode = '" + lcOwnCodeSql + "' And Met_Device = 'ETF')";
                }
                else
                {
                    commandString = commandString + " and met_oawcode = '" + EscapeSqlLiteral(Convert.ToString(DsFetch.Tables[0].Rows[0][0]).Trim()) + "' ";
                    commandString = commandString + " And Met_Device = 'ETF'";
                    commandString = commandString + ")";
                }

                dtDataDealing = new dalLDClassLibrary(CurrUserObj).LD_DataTable(commandString, true);
                DsOth.Tables.Add(dtDataDealing);
                DsOth.Tables[1].TableName = "GET_ALL_DETAILS_DEVICE_COUNT_ETF";

                // Reads the firm's ETF setup rows. Unlike the NBD version, the first-page branch
                // uses lcOownCode when it is supplied and falls back to the first main row's
                // lcOweCode otherwise.
                commandString = "Select Met_FirmNo, Met_Oawcode 'OwaCode', Met_Defaultgroup, Met_Exclusion, CashScriptGroup";
                commandString = commandString + " From MaEtfBrok";
                commandString = commandString + " Join MaCompany On Comp_Firmno = Met_Firmno";
                if ((vRecordnumber == null))
                {
                    commandString = commandString + " Where Met_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                    if (!string.IsNullOrEmpty(lcOownCode))
                    {
                        commandString = commandString + " And Met_Oawcode = '" + lcOwnCodeSql.Trim() + "'";
                    }
                    else
                    {
                        commandString = commandString + " And Met_Oawcode = '" + EscapeSqlLiteral(Convert.ToString(DsFetch.Tables[0].Rows[0]["lcOweCode"]).Trim()) + "'";
                    }
                    commandString = commandString + " And Met_Device = 'ETF'";
                    commandString = commandString + " Order By Met_Device, Met_Oawcode";
                }
                else
                {
                    if (SearchRecord)
                    {
                        commandString = commandString + " Where Met_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                        commandString = commandString + " And Met_Oawcode >= '" + lcOwnCodeSql.Trim() + "' And Met_Device = 'ETF' Order By Met_Device, Met_Oawcode";
                    }
                    else
                    {
                        commandString = commandString + " Where Met_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                        commandString = commandString + " And RowNum >" + vRecordnumber + "";
                    }
                }

                cmd = objLDDB.GetSqlStringCommand(commandString);

                DBHelper.AddCursor(ref cmd, "CUS_CURSOR");
                DBHelper.AddCursor(ref cmd, "ERR_MSG");
                DsOthCNT = objLDDB.ExecuteDataSet(cmd);

                // Counts settlement scripts matching the ETF default group, giving one row per
                // owner code through the GROUP BY.
                commandString = "";
                commandString = commandString + " Select Count(CeS.Script) 'LcCountScript' ";
                commandString = commandString + " from CashSettlementNewScripts CeS, MaEtfBrok ";
                commandString = commandString + " Where met_firmno = '" + CurrUserObj.FirmNumber + "'";
                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    commandString = commandString + " and met_oawcode = '" + lcOwnCodeSql.Trim() + "'";
                }
                else
                {
                    commandString = commandString + " and met_oawcode = '" + EscapeSqlLiteral(Convert.ToString(DsFetch.Tables[0].Rows[0]["lcOweCode"]).Trim()) + "'";
                }
                commandString = commandString + " And Met_Device = 'ETF'";
                commandString = commandString + " and CeS.Script = met_Defaultgroup GROUP BY Met_Oawcode";

                dtDataDealing = new dalLDClassLibrary(CurrUserObj).LD_DataTable(commandString, true);
                DsOthCNT.Tables.Add(dtDataDealing);

                // The ETF setup rows and their count become DsOth tables 2 and 3.
                if (DsOthCNT != null && DsOthCNT.Tables.Count >= 2)
                {
                    DsOthCNT.Tables[0].TableName = "GET_ALL_DETAILS_DEVICE_BROKERAGE_SHOW_ETF";
                    DsOthCNT.Tables[1].TableName = "GET_ALL_DETAILS_DEVICE_BROKERAGE_SHOW_VAL";
                    DsOth.Tables.Add(DsOthCNT.Tables[0].Copy());
                    DsOth.Tables.Add(DsOthCNT.Tables[1].Copy());
                }
                else
                {
                    if (DsOthCNT != null)
                    {
                        DsOthCNT.Tables[0].TableName = "GET_ALL_DETAILS_DEVICE_BROKERAGE_SHOW_ETF";
                        DsOthCNT.Tables[1].TableName = "GET_ALL_DETAILS_DEVICE_BROKERAGE_SHOW_VAL";
                        DsOth.Tables.Add(DsOthFetchCNT.Tables[0].Clone());
                        DsOth.Tables.Add(DsOthFetchCNT.Tables[1].Clone());
                    }
                }

                // This query has the same shape again, for the ODA device. Its result becomes
                // dsOtherDetails table 0.
                commandString = "Select OthMet_FirmNo, Met_Device 'Device', OthMet_Oawcode 'OwaCode', Acnt_CustName, OthMet_MainDevice 'MainDevice'";
                commandString = commandString + " From OthGenBrok";
                commandString = commandString + " Join MaEtfBrok";
                commandString = commandString + " On OthMet_Oawcode = Met_Oawcode";
                commandString = commandString + " And OthMet_FirmNo = Met_FirmNo";
                commandString = commandString + " Join MaAccount";
                commandString = commandString + " On OthMet_Oawcode = Acnt_CustCode";
                commandString = commandString + " And OthMet_FirmNo = Acnt_FirmNo";
                if ((vRecordnumber == null))
                {
                    commandString = commandString + " Where OthMet_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                    commandString = commandString + " And OthMet_MainDevice Is Not Null";
                    if (AllRecords != true)
                    {
                        commandString = commandString + " And OthMet_Oawcode = '" + EscapeSqlLiteral(Convert.ToString(DsFetch.Tables[0].Rows[0][0]).Trim()) + "' ";
                        commandString = commandString + " And Met_Device = 'ODA'";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        commandString = commandString + " Where OthMet_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                        commandString = commandString + " And OthMet_Oawcode >= '" + lcOwnCodeSql.Trim() + "'";
                        commandString = commandString + " And Met_Device = 'ODA'";
                    }
                    else
                    {
                        commandString = commandString + " Where OthMet_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                        commandString = commandString + " And RowNum >" + vRecordnumber + "";
                    }
                }

                cmd = objLDDB.GetSqlStringCommand(commandString);

                DBHelper.AddCursor(ref cmd, "CUS_CURSOR");
                DBHelper.AddCursor(ref cmd, "ERR_MSG");
                dsOtherDetails = objLDDB.ExecuteDataSet(cmd);
                dsOtherDetails.Tables[0].TableName = "GET_ALL_DETAILS_DEVICE_BROKERAGE_ODA";

                // The ODA layalldisplay rows become dsOtherDetails table 1. The ODA group has no
                // setup or count tables.
                commandString = "";
                commandString = commandString + " Select Met_FirmNo, LayAllGroup, LayAllDisplay, Script, DisplayType";
                commandString = commandString + " from layalldisplay";
                commandString = commandString + " Where DisplayType In ('Cash')";
                commandString = commandString + " And Value in (select CashScriptGroup from MaEtfBrok";
                commandString = commandString + " where met_firmno = '" + CurrUserObj.FirmNumber + "' ";
                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    commandString = commandString + " and met_oawcode = '" + lcOwnCodeSql + "' And Met_Device = 'ODA')";
                }
                else
                {
                    commandString = commandString + " and met_oawcode = '" + EscapeSqlLiteral(Convert.ToString(DsFetch.Tables[0].Rows[0][0]).Trim()) + "' ";
                    commandString = commandString + " And Met_Device = 'ODA'";
                    commandString = commandString + ")";
                }

                dtDataDealing = new dalLDClassLibrary(CurrUserObj).LD_DataTable(commandString, true);
                dsOtherDetails.Tables.Add(dtDataDealing);
                dsOtherDetails.Tables[1].TableName = "GET_ALL_DETAILS_DEVICE_COUNT_ODA";

                // This query has the same shape for the EXNBD device, the one excluded from the
                // main list. Its result becomes dsExtraDetails table 0.
                commandString = "Select OthMet_FirmNo, Met_Device 'Device', OthMet_Oawcode 'OwaCode', Acnt_CustName, OthMet_MainDevice 'MainDevice'";
                commandString = commandString + " From OthGenBrok";
                commandString = commandString + " Join MaEtfBrok";
                commandString = commandString + " On OthMet_Oawcode = Met_Oawcode";
                commandString = commandString + " And OthMet_FirmNo = Met_FirmNo";
                commandString = commandString + " Join MaAccount";
                commandString = commandString + " On OthMet_Oawcode = Acnt_CustCode";
                commandString = commandString + " And OthMet_FirmNo = Acnt_FirmNo";
                if ((vRecordnumber == null))
                {
                    commandString = commandString + " Where OthMet_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                    commandString = commandString + " And OthMet_MainDevice Is Not Null";
                    if (AllRecords != true)
                    {
                        commandString = commandString + " And OthMet_Oawcode = '" + EscapeSqlLiteral(Convert.ToString(DsFetch.Tables[0].Rows[0][0]).Trim()) + "' ";
                        commandString = commandString + " And Met_Device = 'EXNBD'";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        commandString = commandString + " Where OthMet_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                        commandString = commandString + " And OthMet_Oawcode >= '" + lcOwnCodeSql.Trim() + "'";
                        commandString = commandString + " And Met_Device = 'EXNBD'";
                    }
                    else
                    {
                        commandString = commandString + " Where OthMet_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                        commandString = commandString + " And RowNum >" + vRecordnumber + "";
                    }
                }

                cmd = objLDDB.GetSqlStringCommand(commandString);

                DBHelper.AddCursor(ref cmd, "CUS_CURSOR");
                DBHelper.AddCursor(ref cmd, "ERR_MSG");
                dsExtraDetails = objLDDB.ExecuteDataSet(cmd);
                dsExtraDetails.Tables[0].TableName = "GET_ALL_DETAILS_DEVICE_BROKERAGE_EXNBD";

                // The EXNBD layalldisplay rows become dsExtraDetails table 1.
                commandString = "";
                commandString = commandString + " Select Met_FirmNo, LayAllGroup, LayAllDisplay, Script, DisplayType";
                commandString = commandString + " from layalldisplay";
                commandString = commandString + " Where DisplayType In ('Cash')";
                commandString = commandString + " And Value in (select CashScriptGroup from MaEtfBrok";
                commandString = commandString + " where met_firmno = '" + CurrUserObj.FirmNumber + "' ";
                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    commandString = commandString + " and met_oawcode = '" + lcOwnCodeSql + "' And Met_Device = 'EXNBD')";
                }
                else
                {
                    commandString = commandString + " and met_oawcode = '" + EscapeSqlLiteral(Convert.ToString(DsFetch.Tables[0].Rows[0][0]).Trim()) + "' ";
                    commandString = commandString + " And Met_Device = 'EXNBD'";
                    commandString = commandString + ")";
                }

                dtDataDealing = new dalLDClassLibrary(CurrUserObj).LD_DataTable(commandString, true);
                dsExtraDetails.Tables.Add(dtDataDealing);
                dsExtraDetails.Tables[1].TableName = "GET_ALL_DETAILS_DEVICE_COUNT_EXNBD";

                // This query has the same shape for the OTH device. Its result becomes
                // dsMoreDetails table 0.
                commandString = "Select OthMet_FirmNo, Met_Device 'Device', OthMet_Oawcode 'OwaCode', Acnt_CustName, OthMet_MainDevice 'MainDevice'";
                commandString = commandString + " From OthGenBrok";
                commandString = commandString + " Join MaEtfBrok";
                commandString = commandString + " On OthMet_Oawcode = Met_Oawcode";
                commandString = commandString + " And OthMet_FirmNo = Met_FirmNo";
                commandString = commandString + " Join MaAccount";
                commandString = commandString + " On OthMet_Oawcode = Acnt_CustCode";
                commandString = commandString + " And OthMet_FirmNo = Acnt_FirmNo";
                if ((vRecordnumber == null))
                {
                    commandString = commandString + " Where OthMet_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                    commandString = commandString + " And OthMet_MainDevice Is Not Null";
                    if (AllRecords != true)
                    {
                        commandString = commandString + " And OthMet_Oawcode = '" + EscapeSqlLiteral(Convert.ToString(DsFetch.Tables[0].Rows[0][0]).Trim()) + "' ";
                        commandString = commandString + " And Met_Device = 'OTH'";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        commandString = commandString + " Where OthMet_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                        commandString = commandString + " And OthMet_Oawcode >= '" + lcOwnCodeSql.Trim() + "'";
                        commandString = commandString + " And Met_Device = 'OTH'";
                    }
                    else
                    {
                        commandString = commandString + " Where OthMet_FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                        commandString = commandString + " And RowNum >" + vRecordnumber + "";
                    }
                }

                cmd = objLDDB.GetSqlStringCommand(commandString);

                DBHelper.AddCursor(ref cmd, "CUS_CURSOR");
                DBHelper.AddCursor(ref cmd, "ERR_MSG");
                dsMoreDetails = objLDDB.ExecuteDataSet(cmd);
                dsMoreDetails.Tables[0].TableName = "GET_ALL_OTHER_DETAILS_DEVICE";

                // The OTH layalldisplay rows become dsMoreDetails table 1.
                commandString = "";
                commandString = commandString + " Select Met_FirmNo, LayAllGroup, LayAllDisplay, Script, DisplayType";
                commandString = commandString + " from layalldisplay";
                commandString = commandString + " Where DisplayType In ('Cash')";
                commandString = commandString + " And Value in (select CashScriptGroup from MaEtfBrok";
                commandString = commandString + " where met_firmno = '" + CurrUserObj.FirmNumber + "' ";
                if (!string.IsNullOrEmpty(lcOownCode))
                {
                    commandString = commandString + " and met_oawcode = '" + lcOwnCodeSql + "' And Met_Device = 'OTH')";
                }
                else
                {
                    commandString = commandString + " and met_oawcode = '" + EscapeSqlLiteral(Convert.ToString(DsFetch.Tables[0].Rows[0][0]).Trim()) + "' ";
                    commandString = commandString + " And Met_Device = 'OTH'";
                    commandString = commandString + ")";
                }

                dtDataDealing = new dalLDClassLibrary(CurrUserObj).LD_DataTable(commandString, true);
                dsMoreDetails.Tables.Add(dtDataDealing);
                dsMoreDetails.Tables[1].TableName = "GET_ALL_OTHER_DETAILS_DEVICE_COUNT";

                // The final layout is fixed by this order. Indexes 0–3 come from the main group,
                // 4–7 from NBD, 8–11 from ETF, 12–13 from ODA, 14–15 from EXNBD and 16–17 from
                // OTH. Inserting or moving an Add shifts every later index.
                DsFinal.Tables.Add(DsFetch.Tables[0].Copy());
                DsFinal.Tables.Add(DsFetch.Tables[1].Copy());
                DsFinal.Tables.Add(DsFetch.Tables[2].Copy());
                DsFinal.Tables.Add(DsFetch.Tables[3].Copy());
                DsFinal.Tables.Add(Dscompany.Tables[0].Copy());
                DsFinal.Tables.Add(Dscompany.Tables[1].Copy());
                DsFinal.Tables.Add(Dscompany.Tables[2].Copy());
                DsFinal.Tables.Add(Dscompany.Tables[3].Copy());
                DsFinal.Tables.Add(DsOth.Tables[0].Copy());
                DsFinal.Tables.Add(DsOth.Tables[1].Copy());
                DsFinal.Tables.Add(DsOth.Tables[2].Copy());
                DsFinal.Tables.Add(DsOth.Tables[3].Copy());
                DsFinal.Tables.Add(dsOtherDetails.Tables[0].Copy());
                DsFinal.Tables.Add(dsOtherDetails.Tables[1].Copy());
                DsFinal.Tables.Add(dsExtraDetails.Tables[0].Copy());
                DsFinal.Tables.Add(dsExtraDetails.Tables[1].Copy());
                DsFinal.Tables.Add(dsMoreDetails.Tables[0].Copy());
                DsFinal.Tables.Add(dsMoreDetails.Tables[1].Copy());

                // A search that finds nothing in any of the eighteen tables ends with an exception
                // instead of an empty result, except for the literal code tested here. For
                // example, table row counts of 0, 1 and 0 sum to 1, so no exception is thrown.
                if (SearchRecord && lcOownCode != "00000000")
                {
                    // Sums the row counts of every table in DsFinal, so a single row anywhere
                    // counts as a result.
                    var RCount = (from UDtTable in DsFinal.Tables.Cast<DataTable>() select UDtTable.Rows.Count).Sum();
                    if (RCount == 0)
                        throw new Exception("No More Records");
                }
            }
            finally
            {
                // Disposes the command held at the end, whether the method returns normally or a
                // query or the search check throws.
                if (cmd != null) cmd.Dispose();
            }


            return DsFinal;
        }

        /// <summary>
        /// Doubles single quotes in values taken from returned rows before they are embedded in SQL
        /// literals; a null value is returned as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
