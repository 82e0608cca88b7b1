/*
 * Reads brokerage rate settings from ld_account_information for the current firm's accounts,
 * through three read methods that share one shape. Each method prepares the connection and, on the
 * paged first load only, fills a total account count and a maximum brokerage figure. It then
 * builds one Oracle SQL string whose WHERE clause depends on whether a record number was given and
 * on the AllRecords and SearchRecord flags. That statement runs through DB with two cursor
 * parameters. When it returns rows, a second query for the udf_ka columns of the first returned
 * account is appended as another table. EscapeSql doubles quotes in every string spliced into the
 * SQL, and the command is disposed in a finally block.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Security.Cryptography.X509Certificates;
using Model;
using System.Runtime;

namespace DAL
{
    public partial class dalConsolidatedScripBrokerage
    {
        /// <summary>
        /// Exposes the class's cDatabase under a short name. Every DbCommand in this file is
        /// created and executed through it.
        /// </summary>
        Database DB { get { return cDatabase; } }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal; for example,
        /// O'NEIL becomes O''NEIL. Null passes through as null, and C# string concatenation then
        /// inserts nothing for it.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns a DataSet whose first table holds brokerage rate columns for the firm's
        /// accounts, each paired with its client row. A further udf table is added only when the
        /// first table has rows. vCount and vMaxBrok are filled only when vRecordnumber is null and
        /// AllRecords is false; on every other path they stay 0.
        /// </summary>
        public DataSet GetConsolidatedScripBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, out int vCount, out double vMaxBrok)
        {
            Ldcommon.ldclasslibrary ldClassLibrary = new Ldcommon.ldclasslibrary();
            // Prepares the connection for CurrUserObj before any query in this method runs.
            string sealCode = DBConnection.Initconnection(CurrUserObj, ldClassLibrary, "");
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            DataTable dtCount = new DataTable();
            DbCommand dbCmd = null;
            string lcSQL = string.Empty;
            // The firm number is escaped once and reused in every filter as '%'||firm||'%'. The
            // LIKE therefore matches the firm number anywhere inside oown_code; for example, firm
            // 123 matches X123Y.
            string lcFirmNumber = EscapeSql(Convert.ToString(CurrUserObj.FirmNumber));
            // Both out values are set before the try, so every normal return has them assigned,
            // even on paths that skip the count step.
            vMaxBrok = 0;
            vCount = 0;
            try
            {
                // Only the paged first load computes the totals. vCount is the full number of firm
                // accounts, while the page query below returns at most 20 rows.
                if (vRecordnumber == null && !AllRecords)
                {
                    lcSQL = "select count(1) amtrows from ld_account_information t2 where t2.oown_code like '%'||'" + lcFirmNumber + "'||'%' ";
                    dtCount = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSQL, true);
                    // A count query that returns no row leaves vCount at 0.
                    if (dtCount.Rows.Count > 0) vCount = Convert.ToInt32(dtCount.Rows[0][0]);
                    DataSet ds2;
                    ds2 = new dalBrokerageSharing(CurrUserObj).GetBrokerageSharingOtherDetails();
                    // vMaxBrok is the first column of the first row of the first table from
                    // GetBrokerageSharingOtherDetails. With no rows it stays 0.
                    if (ds2.Tables[0].Rows.Count > 0) vMaxBrok = Convert.ToDouble(ds2.Tables[0].Rows[0][0]);
                }

                // Column 0 is t2.oown_code. The udf query below reads it by position, so it must
                // stay first in the select list.
                lcSQL = "select t2.oown_code,t2.buy_amt_per1,t2.buy_amt_per2,t2.buy_amt_per3,t2.buy_per_fix_rs1 ";
                lcSQL += "  ,t2.buy_per_fix_rs2,t2.buy_per_fix_rs3,t2.buy_amt_flat,t2.sell_amt_flat,t2.buy_per_fix_rs ";
                lcSQL += "  ,t2.sell_per_fix_rs,t2.buy_amt1,t2.buy_amt2,t2.buy_amt3 ,t2.sell_amt1,t2.sell_amt2,t2.sell_amt3 ";
                lcSQL += "  ,t2.sell_amt_per1,t2.sell_amt_per2,t2.sell_amt_per3,t2.sell_per_fix_rs1,t2.sell_per_fix_rs2,t2.sell_per_fix_rs3 ";
                // b2 is the same table joined as the child account: its own_oown_code and
                // own_record_number point back at t2. b2.oown_code comes back as client_code,
                // giving one row per t2/b2 pair.
                lcSQL += "   ,b2.oown_code client_code,t2.record_number ";
                lcSQL += "from ld_account_information t2  ";
                lcSQL += " ,ld_account_information b2 ";

                // Without a record number, the statement lists the firm's accounts: every match
                // when AllRecords is set, otherwise a page of at most 20.
                if (vRecordnumber == null)
                {
                    lcSQL = lcSQL + "where t2.oown_code like '%'||'" + lcFirmNumber + "'||'%' ";
                    lcSQL = lcSQL + "      and t2.oown_code = b2.own_oown_code ";
                    lcSQL = lcSQL + "      and t2.record_number = b2.own_record_number ";
                    if (!AllRecords)
                    {
                        // Oracle applies rownum before ORDER BY, so this keeps the first 20
                        // matching rows and then sorts only those by column 1, oown_code.
                        lcSQL = lcSQL + "and rownum <= 20 " + " order by 1";
                    }
                }
                else
                {
                    // When a record number is given, SearchRecord selects by the account code
                    // lcOownCode; otherwise the numeric vRecordnumber selects the row.
                    if (SearchRecord)
                    {
                        lcSQL = lcSQL + " where t2.oown_code like '%'||'" + lcFirmNumber + "'||'%' ";
                        lcSQL = lcSQL + "      and t2.oown_code = b2.own_oown_code ";
                        lcSQL = lcSQL + "      and t2.record_number = b2.own_record_number ";
                        lcSQL = lcSQL + " and t2.oown_code = '" + EscapeSql(lcOownCode) + "' ";
                    }
                    else
                    {
                        lcSQL = lcSQL + " where t2.oown_code like '%'||'" + lcFirmNumber + "'||'%' ";
                        lcSQL = lcSQL + "      and t2.oown_code = b2.own_oown_code ";
                        lcSQL = lcSQL + "      and t2.record_number = b2.own_record_number ";
                        // vRecordnumber is an int, so it is concatenated as digits without quotes;
                        // for example, 42 yields "and t2.record_number = 42".
                        lcSQL = lcSQL + " and t2.record_number = " + vRecordnumber + " ";
                    }
                }
                dbCmd = DB.GetSqlStringCommand(lcSQL);
                // Registers two cursor parameters named CUR1 and CUR2 on the command before it is
                // executed through ExecuteDataSet.
                DBHelper.AddCursor(ref dbCmd, "CUR1");
                DBHelper.AddCursor(ref dbCmd, "CUR2");
                ds = DB.ExecuteDataSet(dbCmd);

                // The udf query runs only when table 0 has rows, so callers must not assume a
                // second table exists.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    lcSQL = "select own_code ";
                    lcSQL = lcSQL + " ,t2.udf_ka1 ";
                    lcSQL = lcSQL + "     ,t2.udf_ka2 ";
                    lcSQL = lcSQL + "     ,t2.udf_ka3 ";
                    lcSQL = lcSQL + "     ,t2.udf_ka4 ";
                    lcSQL = lcSQL + "     ,t2.udf_ka5 ";
                    lcSQL += " from ld_account_information t2 ";
                    lcSQL = lcSQL + "     where t2.oown_code like '%'||'" + lcFirmNumber + "'||'%' " ;
                    // The udf query is keyed on the first row's oown_code only. With several rows
                    // in table 0, the udf table describes the first account alone, capped at 20
                    // rows.
                    lcSQL = lcSQL + "      and t2.oown_code = '" + EscapeSql(Convert.ToString(ds.Tables[0].Rows[0][0])) + "' ";
                    lcSQL = lcSQL + "      and rownum <= 20 ";

                    dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSQL, true);
                    // The udf table is added after whatever tables ExecuteDataSet produced, so its
                    // index follows those tables.
                    ds.Tables.Add(dt);
                }
            }
            finally
            {
                // The command is disposed even when a query throws. dbCmd is still null if the
                // failure came before GetSqlStringCommand.
                if (dbCmd != null) dbCmd.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// Follows the same flow as GetConsolidatedScripBrokerageView but reads the _m and _i
        /// variants of every tiered rate column. It drops the flat and plain per_fix_rs columns,
        /// and in SearchRecord mode it also narrows rows by mob_int and sett_type.
        /// </summary>
        public DataSet GetConsolidatedScripDeviczalriFenageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcMobInt, out int vCount, out double vMaxBrok)
        {
            Ldcommon.ldclasslibrary ldClassLibrary = new Ldcommon.ldclasslibrary();
            string sealCode = DBConnection.Initconnection(CurrUserObj, ldClassLibrary, "");
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            DataTable dtCount = new DataTable();
            DbCommand dbCmd = null;
            string lcSQL = string.Empty;
            string lcFirmNumber = EscapeSql(Convert.ToString(CurrUserObj.FirmNumber));
            vCount = 0;
            vMaxBrok = 0;
            try
            {
                if (vRecordnumber == null && !AllRecords)
                {
                    lcSQL = "select count(1) amtrows from ld_account_information t2 where t2.oown_code like '%'||'" + lcFirmNumber + "'||'%' ";
                    dtCount = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSQL, true);
                    if (dtCount.Rows.Count > 0) vCount = Convert.ToInt32(dtCount.Rows[0][0]);
                    DataSet ds2;
                    ds2 = new dalBrokerageSharing(CurrUserObj).GetBrokerageSharingOtherDetails();
                    if (ds2.Tables[0].Rows.Count > 0) vMaxBrok = Convert.ToDouble(ds2.Tables[0].Rows[0][0]);
                }

                // Each rate appears as a triple of base, _m and _i columns. oown_code stays at
                // column 0, and record_number is read by name in the udf query.
                lcSQL = "select t2.oown_code,t2.buy_amt_per1,t2.buy_amt_per1_m,t2.buy_amt_per1_i ,t2.buy_amt_per2,t2.buy_amt_per2_m,t2.buy_amt_per2_i ";
                lcSQL += "  ,t2.buy_amt_per3,t2.buy_amt_per3_m,t2.buy_amt_per3_i ,t2.buy_per_fix_rs1,t2.buy_per_fix_rs1_m,t2.buy_per_fix_rs1_i ";
                lcSQL += "  ,t2.buy_per_fix_rs2,t2.buy_per_fix_rs2_m,t2.buy_per_fix_rs2_i ,t2.buy_per_fix_rs3,t2.buy_per_fix_rs3_m,t2.buy_per_fix_rs3_i ";
                lcSQL += "  ,t2.buy_amt1,t2.buy_amt1_m,t2.buy_amt1_i ,t2.buy_amt2,t2.buy_amt2_m,t2.buy_amt2_i ,t2.buy_amt3,t2.buy_amt3_m,t2.buy_amt3_i ";
                lcSQL += "  ,t2.sell_amt1,t2.sell_amt1_m,t2.sell_amt1_i ,t2.sell_amt2,t2.sell_amt2_m,t2.sell_amt2_i,t2.sell_amt3,t2.sell_amt3_m,t2.sell_amt3_i ";
                lcSQL += "  ,t2.sell_amt_per1,t2.sell_amt_per1_m,t2.sell_amt_per1_i,t2.sell_amt_per2,t2.sell_amt_per2_m,t2.sell_amt_per2_i,t2.sell_amt_per3 ";
                lcSQL += "  ,t2.sell_amt_per3_m,t2.sell_amt_per3_i,t2.sell_per_fix_rs1,t2.sell_per_fix_rs1_m,t2.sell_per_fix_rs1_i,t2.sell_per_fix_rs2 ";
                lcSQL += "  ,t2.sell_per_fix_rs2_m,t2.sell_per_fix_rs2_i,t2.sell_per_fix_rs3,t2.sell_per_fix_rs3_m,t2.sell_per_fix_rs3_i ";
                lcSQL += "  ,b2.oown_code client_code,t2.record_number ";
                lcSQL += "from ld_account_information t2  ";
                lcSQL += " ,ld_account_information b2 ";
                if (vRecordnumber == null)
                {
                    lcSQL = lcSQL + "where t2.oown_code like '%'||'" + lcFirmNumber + "'||'%' ";
                    lcSQL = lcSQL + "      and t2.oown_code = b2.own_oown_code ";
                    lcSQL = lcSQL + "      and t2.record_number = b2.own_record_number ";
                    if (!AllRecords)
                    {
                        lcSQL = lcSQL + "and rownum <= 20 " + " order by 1";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        lcSQL = lcSQL + " where t2.oown_code like '%'||'" + lcFirmNumber + "'||'%' ";
                        lcSQL = lcSQL + "      and t2.oown_code = b2.own_oown_code ";
                        lcSQL = lcSQL + "      and t2.record_number = b2.own_record_number ";
                        // In this method, SearchRecord requires lcMobInt as well as lcOownCode,
                        // and only rows with sett_type 'L' qualify.
                        lcSQL = lcSQL + " and t2.oown_code = '" + EscapeSql(lcOownCode) + "' ";
                        lcSQL = lcSQL + " and t2.mob_int = '" + EscapeSql(lcMobInt) + "' ";
                        lcSQL = lcSQL + " and t2.sett_type = 'L' ";
                    }
                    else
                    {
                        lcSQL = lcSQL + " where t2.oown_code like '%'||'" + lcFirmNumber + "'||'%' ";
                        lcSQL = lcSQL + "      and t2.oown_code = b2.own_oown_code ";
                        lcSQL = lcSQL + "      and t2.record_number = b2.own_record_number ";
                        lcSQL = lcSQL + " and t2.record_number = " + vRecordnumber + " ";
                    }
                }
                dbCmd = DB.GetSqlStringCommand(lcSQL);
                DBHelper.AddCursor(ref dbCmd, "CUR1");
                DBHelper.AddCursor(ref dbCmd, "CUR2");
                ds = DB.ExecuteDataSet(dbCmd);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    lcSQL = "select own_code ";
                    lcSQL = lcSQL + " ,t2.udf_ka1 ";
                    lcSQL = lcSQL + "     ,t2.udf_ka2 ";
                    lcSQL = lcSQL + "     ,t2.udf_ka3 ";
                    lcSQL = lcSQL + "     ,t2.udf_ka4 ";
                    lcSQL = lcSQL + "     ,t2.udf_ka5 ";
                    lcSQL += " from ld_account_information t2 ";
                    lcSQL = lcSQL + "     where t2.oown_code like '%'||'" + lcFirmNumber + "'||'%' " ;
                    lcSQL = lcSQL + "      and t2.oown_code = '" + EscapeSql(Convert.ToString(ds.Tables[0].Rows[0][0])) + "' ";
                    // The scalar subquery fetches the mob_int of the exact account row returned
                    // first, matched by its oown_code and record_number, so udf rows are limited
                    // to that mob_int. If that pair matched several rows, Oracle would reject the
                    // statement.
                    lcSQL = lcSQL + "     and t2.mob_int = (select m.mob_int from ld_account_information m where m.oown_code = '" + EscapeSql(Convert.ToString(ds.Tables[0].Rows[0][0])) + "' and m.record_number = " + EscapeSql(Convert.ToString(ds.Tables[0].Rows[0]["record_number"])) + ") ";
                    // Unlike the other two methods, this udf query sorts its at most 20 rows by
                    // own_code.
                    lcSQL = lcSQL + "      and rownum <= 20 " + " order by 1 ";

                    dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSQL, true);
                    ds.Tables.Add(dt);
                }
            }
            finally
            {
                if (dbCmd != null) dbCmd.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// Builds the same statements as GetConsolidatedScripBrokerageView, with the same columns,
        /// filters, paging and udf follow-up. A change made to one and not the other makes the two
        /// results diverge.
        /// </summary>
        public DataSet GetConsolidatedScripDeliveryBrokView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, out int vCount, out double vMaxBrok)
        {
            Ldcommon.ldclasslibrary ldClassLibrary = new Ldcommon.ldclasslibrary();
            string sealCode = DBConnection.Initconnection(CurrUserObj, ldClassLibrary, "");
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            DataTable dtCount = new DataTable();
            DbCommand dbCmd = null;
            string lcSQL = string.Empty;
            string lcFirmNumber = EscapeSql(Convert.ToString(CurrUserObj.FirmNumber));
            vMaxBrok = 0;
            vCount = 0;
            try
            {
                if (vRecordnumber == null && !AllRecords)
                {
                    lcSQL = "select count(1) amtrows from ld_account_information t2 where t2.oown_code like '%'||'" + lcFirmNumber + "'||'%' ";
                    dtCount = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSQL, true);
                    if (dtCount.Rows.Count > 0) vCount = Convert.ToInt32(dtCount.Rows[0][0]);
                    DataSet ds2;
                    ds2 = new dalBrokerageSharing(CurrUserObj).GetBrokerageSharingOtherDetails();
                    if (ds2.Tables[0].Rows.Count > 0) vMaxBrok = Convert.ToDouble(ds2.Tables[0].Rows[0][0]);
                }

                lcSQL = "select t2.oown_code,t2.buy_amt_per1,t2.buy_amt_per2,t2.buy_amt_per3,t2.buy_per_fix_rs1 ";
                lcSQL += "  ,t2.buy_per_fix_rs2,t2.buy_per_fix_rs3,t2.buy_amt_flat,t2.sell_amt_flat,t2.buy_per_fix_rs ";
                lcSQL += "  ,t2.sell_per_fix_rs,t2.buy_amt1,t2.buy_amt2,t2.buy_amt3 ,t2.sell_amt1,t2.sell_amt2,t2.sell_amt3 ";
                lcSQL += "  ,t2.sell_amt_per1,t2.sell_amt_per2,t2.sell_amt_per3,t2.sell_per_fix_rs1,t2.sell_per_fix_rs2,t2.sell_per_fix_rs3 ";
                lcSQL += "  ,b2.oown_code client_code,t2.record_number ";
                lcSQL += "from ld_account_information t2  ";
                lcSQL += " ,ld_account_information b2 ";
                if (vRecordnumber == null)
                {
                    lcSQL = lcSQL + "where t2.oown_code like '%'||'" + lcFirmNumber + "'||'%' ";
                    lcSQL = lcSQL + "      and t2.oown_code = b2.own_oown_code ";
                    lcSQL = lcSQL + "      and t2.record_number = b2.own_record_number ";
                    if (!AllRecords)
                    {
                        lcSQL = lcSQL + "and rownum <= 20 " + " order by 1";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        lcSQL = lcSQL + " where t2.oown_code like '%'||'" + lcFirmNumber + "'||'%' ";
                        lcSQL = lcSQL + "      and t2.oown_code = b2.own_oown_code ";
                        lcSQL = lcSQL + "      and t2.record_number = b2.own_record_number ";
                        lcSQL = lcSQL + " and t2.oown_code = '" + EscapeSql(lcOownCode) + "' ";
                    }
                    else
                    {
                        lcSQL = lcSQL + " where t2.oown_code like '%'||'" + lcFirmNumber + "'||'%' ";
                        lcSQL = lcSQL + "      and t2.oown_code = b2.own_oown_code ";
                        lcSQL = lcSQL + "      and t2.record_number = b2.own_record_number ";
                        lcSQL = lcSQL + " and t2.record_number = " + vRecordnumber + " ";
                    }
                }
                dbCmd = DB.GetSqlStringCommand(lcSQL);
                DBHelper.AddCursor(ref dbCmd, "CUR1");
                DBHelper.AddCursor(ref dbCmd, "CUR2");
                ds = DB.ExecuteDataSet(dbCmd);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    lcSQL = "select own_code ";
                    lcSQL = lcSQL + " ,t2.udf_ka1 ";
                    lcSQL = lcSQL + "     ,t2.udf_ka2 ";
                    lcSQL = lcSQL + "     ,t2.udf_ka3 ";
                    lcSQL = lcSQL + "     ,t2.udf_ka4 ";
                    lcSQL = lcSQL + "     ,t2.udf_ka5 ";
                    lcSQL += " from ld_account_information t2 ";
                    lcSQL = lcSQL + "     where t2.oown_code like '%'||'" + lcFirmNumber + "'||'%' " ;
                    lcSQL = lcSQL + "      and t2.oown_code = '" + EscapeSql(Convert.ToString(ds.Tables[0].Rows[0][0])) + "' ";
                    lcSQL = lcSQL + "      and rownum <= 20 ";

                    dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSQL, true);
                    ds.Tables.Add(dt);
                }
            }
            finally
            {
                if (dbCmd != null) dbCmd.Dispose();
            }
            return ds;
        } 
    }
}
