/*
 * Gathers the current firm's brokerage and delivery settings into one DataSet by running many
 * SELECT queries against ALDERIASETTINGS and stitching their results together. Queries run two
 * ways: cDatabase.ExecuteDataSet on a DbCommand, and dalLDClassLibrary.LD_DataTable on a plain SQL
 * string, with each result table added to a working DataSet. The first result, the CHECKDPID row
 * in dsEqSumData.Tables[0], supplies the RECORDNO for most later queries when no own code is
 * given, so it must be fetched before anything else. The work repeats in three passes (base, Own
 * and Cbp) that build the same shapes of query under different table names, and the finished
 * working sets are copied four tables apiece into the returned DataSet. Count and MaxBrok are
 * filled only for the default listing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Globalization;

namespace DAL
{
    public partial class dalConsolidatedScripBrokerage
    {
        /// <summary>
        /// Returns 24 tables in a fixed order: four from the summary set, four from the
        /// detail-summary set, then four and four for the Own pass and for the Cbp pass.
        /// vRecordnumber picks the filtering mode. When it is null the queries filter by firm, plus
        /// the stored CHECKDPID unless AllRecords is true. When it has a value, SearchRecord
        /// chooses whether RECORDNO comes from lcOownCode or from vRecordnumber. The method has no
        /// catch block, so a query or indexing error reaches the caller unchanged. Count and
        /// MaxBrok come back as 0 unless their block runs.
        /// </summary>
        public DataSet GetConsolidatedBrokAllView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, out int Count, out double MaxBrok)
        {
            
            // Each pass keeps four DataSets: a summary, a detail that is merged into the summary,
            // a detail-summary, and a combined set that is merged into the detail-summary. These
            // names are the base pass, and the Own and Cbp variables below repeat the same roles.
            DataSet dsEqSumData = new DataSet();
            DataSet dsEqDetailData = new DataSet();
            DataSet dsDetailSummaryData = new DataSet();
            DataSet dsCombindData = new DataSet();
            DataSet dsEqSumDataOwn = new DataSet();
            DataSet dsEqDetailDataOwn = new DataSet();
            DataSet dsDetailSummaryDataOwn = new DataSet();
            DataSet dsCombindDataOwn = new DataSet();
            DataSet dsEqSumDataCbp = new DataSet();
            DataSet dsEqDetailDataCbp = new DataSet();
            DataSet dsDetailSummaryDataCbp = new DataSet();
            DataSet dsCombindDataCbp = new DataSet();
            DataSet dsFinalData = new DataSet();
            // dtResult is reused for every LD_DataTable result. Each one is added to a DataSet
            // right away, so the next assignment does not disturb the table already stored.
            DataTable dtResult = new DataTable();
            DataTable dtBrok = new DataTable();
            // sqlComm is reassigned for every ExecuteDataSet query. Only the command it holds when
            // the method exits is the one disposed in the finally block.
            DbCommand sqlComm = null;
            string QuerySelect = string.Empty;
            // The out parameters must be set on every path. Starting them at 0 means callers see 0
            // whenever the count and maximum block below is skipped.
            Count = 0;
            MaxBrok = 0;

            try
            {
                // lcOownCode is later pasted straight into SQL text as a RECORDNO value. Parsing
                // it as an invariant-culture number here throws FormatException for non-numeric
                // text such as "12a", before any query runs. The parsed value is thrown away, and
                // an empty, whitespace-only or null code skips the check.
                if (!string.IsNullOrWhiteSpace(lcOownCode))
                    decimal.Parse(lcOownCode, NumberStyles.Float, CultureInfo.InvariantCulture);

                #region Submit Order - Count & MAX
                // This block runs only for the default listing, when there is no record number and
                // AllRecords is false. Any other call returns Count = 0 and MaxBrok = 0.
                if (!vRecordnumber.HasValue && !AllRecords)
                {
                    // Counts this firm's BORDEROMASTER rows that have ORDTMADE = 1. The firm
                    // number is concatenated into the query text.
                    QuerySelect = "SELECT COUNT(*) FROM BORDEROMASTER WHERE FIRMNO=" + CurrUserObj.FirmNumber + " AND ORDTMADE = 1";
                    dtBrok = new dalLDClassLibrary(CurrUserObj).LD_DataTable(QuerySelect, true);
                    // COUNT(*) always yields one row, so the row check is only a guard. Count
                    // takes the value of the single cell.
                    if (dtBrok.Rows.Count > 0) Count = Convert.ToInt32(dtBrok.Rows[0][0]);

                    DataSet dsAuto = new dalBrokerageSharing(CurrUserObj).GetBrokerageSharingOtherDetails();
                    // MaxBrok is read from the first cell of the first row of the first table
                    // returned by GetBrokerageSharingOtherDetails. If that table has no rows,
                    // MaxBrok stays 0.
                    if (dsAuto.Tables[0].Rows.Count > 0) MaxBrok = Convert.ToDouble(dsAuto.Tables[0].Rows[0][0]);
                }
                #endregion

                #region EQDELIVERY SUMMARY & Broker detail

                QuerySelect = "";
                // This query fetches CHECKDPID, with NULL turned into 0. The aliased value is read
                // back later by position ([0][0]) and by the name "CHECKDPID" to build RECORDNO
                // filters, so the alias has to stay.
                QuerySelect = "SELECT ISNULL(CHECKDPID,0) CHECKDPID FROM ALDERIASETTINGS";

                // Three filter modes are possible. With no record number, the query filters by
                // firm, and also by PARTICULAR='BROKAGESETTING' unless AllRecords is set. With a
                // record number and SearchRecord, RECORDNO comes from lcOownCode; otherwise it
                // comes from vRecordnumber. For example, firm 7 with vRecordnumber 12 and
                // SearchRecord false gives "... WHERE FIRMNO = 7 AND RECORDNO=12".
                if (!vRecordnumber.HasValue)
                {
                    QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + "";
                    if (!AllRecords) QuerySelect = QuerySelect + " AND PARTICULAR='BROKAGESETTING'";
                }
                else
                {
                    if (SearchRecord) QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND RECORDNO=" + lcOownCode + "";
                    else QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND RECORDNO=" + vRecordnumber + "";
                }

                sqlComm = cDatabase.GetSqlStringCommand(QuerySelect);
                // The current method's name and fixed arguments are passed to OptionHistory before
                // the first settings query runs.
                string lcMethod = MethodInfo.GetCurrentMethod().Name;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(ProductList.enumVersion.AldeRia, lcMethod, 15, ProductList.enumEvents.Execute, "", "", 0, true, 1);

                // Every ExecuteDataSet command in this method gets the same two AddCursor calls,
                // Cur0 then Cur1, before it runs.
                DBHelper.AddCursor(ref sqlComm, "Cur0");
                DBHelper.AddCursor(ref sqlComm, "Cur1");


                // Table 0 of dsEqSumData holds the CHECKDPID row(s). Later queries that need a
                // RECORDNO with no own code read its first row.
                dsEqSumData = cDatabase.ExecuteDataSet(sqlComm);

                // Both branches build the same DELIVERYSETTING query, so the row count does not
                // change what runs. RECORDNO is lcOownCode when one is given, and otherwise the
                // first CHECKDPID value from table 0.
                if (dsEqSumData.Tables[0].Rows.Count > 0)
                {
                    QuerySelect = "";
                    QuerySelect = "SELECT ISNULL(DETAILEDONECOMBIND,0) DETAILEDONECOMBIND,EQDETAILEDDPID,EQDETAILEDCLID,ISNULL(DELIVERYPELARJ,0) DELIVERYPELARJ,";
                    QuerySelect = QuerySelect + "EQDETAILEDARJDPID,EQDETAILEDARJCLID,ISNULL(NODESCCP,0) NODESCCP FROM ALDERIASETTINGS   WHERE FIRMNO = "
                    + CurrUserObj.FirmNumber + " AND PARTICULAR ='DELIVERYSETTING'";
                    if (!string.IsNullOrEmpty(lcOownCode)) QuerySelect = QuerySelect + " AND RECORDNO=" + lcOownCode + "";
                    else QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0][0]).Trim() + "";

                    dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(QuerySelect, true);
                    // The delivery settings become table 1 of dsEqSumData, next to the CHECKDPID
                    // table at index 0.
                    dsEqSumData.Tables.Add(dtResult);
                }
                else
                {
                    // This branch repeats the query of the branch above, including the read of the
                    // first row of table 0 when lcOownCode is empty.
                    QuerySelect = "";
                    QuerySelect = "SELECT ISNULL(DETAILEDONECOMBIND,0) DETAILEDONECOMBIND,EQDETAILEDDPID,EQDETAILEDCLID,ISNULL(DELIVERYPELARJ,0) DELIVERYPELARJ,";
                    QuerySelect = QuerySelect + "EQDETAILEDARJDPID,EQDETAILEDARJCLID,ISNULL(NODESCCP,0) NODESCCP FROM ALDERIASETTINGS   WHERE FIRMNO = "
                    + CurrUserObj.FirmNumber + " AND PARTICULAR ='DELIVERYSETTING'";
                    if (!string.IsNullOrEmpty(lcOownCode)) QuerySelect = QuerySelect + " AND RECORDNO=" + lcOownCode + "";
                    else QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0][0]).Trim() + "";

                    dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(QuerySelect, true);
                    dsEqSumData.Tables.Add(dtResult);
                }

                //-----------------DETAIL--------------------
                QuerySelect = "";
                // This detail query uses the same filter modes as the first query, with two
                // differences. With no record number it always adds PARTICULAR='BROKAGESETTING',
                // whatever AllRecords is. Its column has no alias, so its table's column name
                // differs from the CHECKDPID column above.
                QuerySelect = "SELECT ISNULL(CHECKDPID,0) FROM ALDERIASETTINGS";
                if (!vRecordnumber.HasValue)
                {
                    QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + "";
                    QuerySelect = QuerySelect + " AND PARTICULAR='BROKAGESETTING'";
                }
                else
                {
                    if (SearchRecord) QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND RECORDNO=" + lcOownCode + "";
                    else QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND RECORDNO=" + vRecordnumber + "";
                }

                sqlComm = cDatabase.GetSqlStringCommand(QuerySelect);
                DBHelper.AddCursor(ref sqlComm, "Cur0");
                DBHelper.AddCursor(ref sqlComm, "Cur1");

                dsEqDetailData = cDatabase.ExecuteDataSet(sqlComm);

                // The RECORDNO fallback reads CHECKDPID by name from dsEqSumData's first table,
                // not from this detail result. CHECKDPID is that table's only column, so this is
                // the same value that the [0][0] reads use elsewhere.
                if (dsEqDetailData.Tables[0].Rows.Count > 0)
                {
                    QuerySelect = "";
                    QuerySelect = "SELECT ISNULL(DETAILEDONECOMBIND,0) DETAILEDONECOMBIND,EQDETAILEDDPID,EQDETAILEDCLID,ISNULL(DELIVERYPELARJ,0) DELIVERYPELARJ,";
                    QuerySelect = QuerySelect + "EQDETAILEDARJDPID,EQDETAILEDARJCLID,ISNULL(NODESCCP,0) NODESCCP FROM ALDERIASETTINGS   WHERE FIRMNO = "
                    + CurrUserObj.FirmNumber + " AND PARTICULAR ='DELIVERYSETTING'";
                    if (!string.IsNullOrEmpty(lcOownCode)) QuerySelect = QuerySelect + " AND RECORDNO=" + lcOownCode + "";
                    else QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0]["CHECKDPID"]).Trim() + "";

                    dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(QuerySelect, true);
                    dsEqDetailData.Tables.Add(dtResult);
                }
                else
                {
                    QuerySelect = "";
                    QuerySelect = "SELECT ISNULL(DETAILEDONECOMBIND,0) DETAILEDONECOMBIND,EQDETAILEDDPID,EQDETAILEDCLID,ISNULL(DELIVERYPELARJ,0) DELIVERYPELARJ,";
                    QuerySelect = QuerySelect + "EQDETAILEDARJDPID,EQDETAILEDARJCLID,ISNULL(NODESCCP,0) NODESCCP FROM ALDERIASETTINGS   WHERE FIRMNO = "
                    + CurrUserObj.FirmNumber + " AND PARTICULAR ='DELIVERYSETTING'";
                    if (!string.IsNullOrEmpty(lcOownCode)) QuerySelect = QuerySelect + " AND RECORDNO=" + lcOownCode + "";
                    else QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0]["CHECKDPID"]).Trim() + "";

                    dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(QuerySelect, true);
                    dsEqDetailData.Tables.Add(dtResult);
                }

                // After dtResult is added, the detail set has its ExecuteDataSet table plus the
                // delivery table. Renaming them to Sumond and Detailond gives names that do not
                // clash when the tables are later gathered into one DataSet, which rejects two
                // tables with the same name.
                if (dsEqDetailData != null && dsEqDetailData.Tables.Count >= 2)
                {
                    dsEqDetailData.Tables[0].TableName = "Sumond";
                    dsEqDetailData.Tables[1].TableName = "Detailond";

                    // Copy brings both schema and rows; a DataTable can belong to only one
                    // DataSet, so the tables cannot be moved across directly. These become tables
                    // 2 and 3 of dsEqSumData, which the final assembly reads by index.
                    dsEqSumData.Tables.Add(dsEqDetailData.Tables[0].Copy());
                    dsEqSumData.Tables.Add(dsEqDetailData.Tables[1].Copy());

                }
                else
                {
                    if (dsEqDetailData != null)
                    {
                        dsEqDetailData.Tables[0].TableName = "Sumond";
                        dsEqDetailData.Tables[1].TableName = "Detailond";

                        // Clone copies only the schema, so this branch would add two empty tables
                        // with the same columns, keeping dsEqSumData at four tables.
                        dsEqSumData.Tables.Add(dsEqDetailData.Tables[0].Clone());
                        dsEqSumData.Tables.Add(dsEqDetailData.Tables[1].Clone());
                    }
                }
                #endregion

                // The clearer query reads CLEARERDPID, CLEARERCBPID and CLEARERCLID. With no
                // record number and AllRecords false, it narrows to the stored CHECKDPID record
                // and drops rows whose CLEARERDPID is empty or NULL. With AllRecords true, every
                // row for the firm comes back.
                QuerySelect = "SELECT CLEARERDPID,CLEARERCBPID,CLEARERCLID FROM ALDERIASETTINGS";
                if (!vRecordnumber.HasValue)
                {
                    QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + "";
                    if (!AllRecords)
                    {
                        QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0][0]).Trim() + "";
                        QuerySelect = QuerySelect + " AND (CLEARERDPID<>'' AND CLEARERDPID IS NOT NULL)";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        // In search mode, lcOownCode is trimmed before it goes into the SQL text.
                        // It throws NullReferenceException if the caller passes SearchRecord with
                        // a record number and a null code.
                        QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND RECORDNO=" + lcOownCode.Trim() + "";
                        QuerySelect = QuerySelect + " AND (CLEARERDPID<>'' AND CLEARERDPID IS NOT NULL)";
                    }
                    else QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND RECORDNO=" + vRecordnumber + "";
                }
                sqlComm = cDatabase.GetSqlStringCommand(QuerySelect);
                DBHelper.AddCursor(ref sqlComm, "Cur0");
                DBHelper.AddCursor(ref sqlComm, "Cur1");
                dsDetailSummaryData = cDatabase.ExecuteDataSet(sqlComm);
                // Table 0 of the detail-summary set is named DetSum. The delivery table added next
                // becomes DetSumDel, so this set begins with the same two-table shape as
                // dsEqSumData.
                dsDetailSummaryData.Tables[0].TableName = "DetSum";

                QuerySelect = "";
                QuerySelect = "SELECT ISNULL(DETAILEDONECOMBIND,0) DETAILEDONECOMBIND,EQDETAILEDDPID,EQDETAILEDCLID,ISNULL(DELIVERYPELARJ,0) DELIVERYPELARJ,";
                QuerySelect = QuerySelect + "EQDETAILEDARJDPID,EQDETAILEDARJCLID,ISNULL(NODESCCP,0) NODESCCP FROM ALDERIASETTINGS   WHERE FIRMNO = "
                + CurrUserObj.FirmNumber + " AND PARTICULAR ='DELIVERYSETTING'";
                if (!string.IsNullOrEmpty(lcOownCode)) QuerySelect = QuerySelect + " AND RECORDNO=" + lcOownCode + "";
                else QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0][0]).Trim() + "";

                dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(QuerySelect, true);
                dsDetailSummaryData.Tables.Add(dtResult);
                dsDetailSummaryData.Tables[1].TableName = "DetSumDel";

                // Besides the combined and form flags, this query returns EQ_AMT as the sum of
                // three amounts, each with NULL counted as 0. For example, EQ_AMT 100, BROKAGE_AMT
                // NULL and DP_AMT 25 give 125. Without ISNULL, one NULL would make the whole sum
                // NULL.
                QuerySelect = "SELECT ISNULL(DELCOMBINED,0)DELCOMBINED,SUMEQDPID,SUMEQCLID,ISNULL(ARJCOMBINED,0) ARJCOMBINED,ARJEQDPID,ARJEQCLID,ISNULL(BROKAGE_FORM,0) BROKAGE_FORM,ISNULL(DP_FORM,0) DP_FORM,(ISNULL(EQ_AMT,0)+ISNULL(BROKAGE_AMT,0)+ISNULL(DP_AMT,0))EQ_AMT FROM ALDERIASETTINGS";
                // With no record number, the filter combines the stored CHECKDPID as RECORDNO, a
                // non-empty CLEARERDPID and PARTICULAR='DELIVERYSETTING'. With a record number,
                // only firm, DELIVERYSETTING and RECORDNO apply, with no clearer condition.
                if (!vRecordnumber.HasValue)
                {
                    QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + "";
                    QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0]["CHECKDPID"]).Trim() + "";
                    QuerySelect = QuerySelect + " AND (CLEARERDPID<>'' AND CLEARERDPID IS NOT NULL)";
                    QuerySelect = QuerySelect + " AND PARTICULAR='DELIVERYSETTING'";
                }
                else
                {
                    if (SearchRecord) QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND PARTICULAR='DELIVERYSETTING' AND RECORDNO=" + lcOownCode.Trim() + "";
                    else QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND PARTICULAR='DELIVERYSETTING' AND RECORDNO=" + vRecordnumber + "";
                }

                sqlComm = cDatabase.GetSqlStringCommand(QuerySelect);
                DBHelper.AddCursor(ref sqlComm, "Cur0");
                DBHelper.AddCursor(ref sqlComm, "Cur1");
                dsCombindData = cDatabase.ExecuteDataSet(sqlComm);

                QuerySelect = "";
                QuerySelect = "SELECT ISNULL(DETAILEDONECOMBIND,0) DETAILEDONECOMBIND,EQDETAILEDDPID,EQDETAILEDCLID,ISNULL(DELIVERYPELARJ,0) DELIVERYPELARJ,";
                QuerySelect = QuerySelect + "EQDETAILEDARJDPID,EQDETAILEDARJCLID,ISNULL(NODESCCP,0) NODESCCP FROM ALDERIASETTINGS   WHERE FIRMNO = "
                + CurrUserObj.FirmNumber + " AND PARTICULAR ='DELIVERYSETTING'";
                if (!string.IsNullOrEmpty(lcOownCode)) QuerySelect = QuerySelect + " AND RECORDNO=" + lcOownCode.Trim() + "";
                else QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0]["CHECKDPID"]).Trim() + "";

                dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(QuerySelect, true);
                dsCombindData.Tables.Add(dtResult);

                // The combined set's two tables are renamed DetSumond and DetDetailond and copied
                // in as tables 2 and 3 of dsDetailSummaryData. This completes the four tables the
                // final assembly expects from that set.
                if (dsCombindData != null && dsCombindData.Tables.Count >= 2)
                {
                    dsCombindData.Tables[0].TableName = "DetSumond";
                    dsCombindData.Tables[1].TableName = "DetDetailond";

                    dsDetailSummaryData.Tables.Add(dsCombindData.Tables[0].Copy());
                    dsDetailSummaryData.Tables.Add(dsCombindData.Tables[1].Copy());
                }
                else
                {
                    if (dsCombindData != null)
                    {
                        dsCombindData.Tables[0].TableName = "DetSumond";
                        dsCombindData.Tables[1].TableName = "DetDetailond";

                        dsDetailSummaryData.Tables.Add(dsCombindData.Tables[0].Clone());
                        dsDetailSummaryData.Tables.Add(dsCombindData.Tables[1].Clone());
                    }
                }

                // This opens the Own pass. Its clearer query differs from the base one: with no
                // record number it filters on RECORDNO and a non-empty CLEARERDPID even when
                // AllRecords is true. When AllRecords is false, the same two conditions are
                // appended a second time, which leaves the result unchanged.
                QuerySelect = "SELECT CLEARERDPID,CLEARERCBPID,CLEARERCLID FROM ALDERIASETTINGS";
                if (!vRecordnumber.HasValue)
                {
                    QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + "";
                    QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0][0]).Trim() + "";
                    QuerySelect = QuerySelect + " AND (CLEARERDPID<> '' AND CLEARERDPID IS NOT NULL)";
                    if (!AllRecords)
                    {
                        QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0][0]).Trim() + "";
                        QuerySelect = QuerySelect + " AND (CLEARERDPID<> '' AND CLEARERDPID IS NOT NULL)";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND RECORDNO=" + lcOownCode.Trim() + "";
                        QuerySelect = QuerySelect + " AND (CLEARERDPID<> '' AND CLEARERDPID IS NOT NULL)";
                    }
                    else QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND RECORDNO=" + vRecordnumber + "";
                }
                sqlComm = cDatabase.GetSqlStringCommand(QuerySelect);
                DBHelper.AddCursor(ref sqlComm, "Cur0");
                DBHelper.AddCursor(ref sqlComm, "Cur1");
                dsEqSumDataOwn = cDatabase.ExecuteDataSet(sqlComm);
                // Own summary tables are named OwnSum and, after the delivery table is added,
                // OwnSumDel. This mirrors the base pass so the final copy order holds.
                dsEqSumDataOwn.Tables[0].TableName = "OwnSum";

                QuerySelect = "";
                QuerySelect = "SELECT ISNULL(DETAILEDONECOMBIND,0) DETAILEDONECOMBIND,EQDETAILEDDPID,EQDETAILEDCLID,ISNULL(DELIVERYPELARJ,0) DELIVERYPELARJ,";
                QuerySelect = QuerySelect + "EQDETAILEDARJDPID,EQDETAILEDARJCLID,ISNULL(NODESCCP,0) NODESCCP FROM ALDERIASETTINGS   WHERE FIRMNO = "
                + CurrUserObj.FirmNumber + " AND PARTICULAR ='DELIVERYSETTING'";
                if (!string.IsNullOrEmpty(lcOownCode)) QuerySelect = QuerySelect + " AND RECORDNO=" + lcOownCode + "";
                else QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0][0]).Trim() + "";

                dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(QuerySelect, true);
                dsEqSumDataOwn.Tables.Add(dtResult);
                dsEqSumDataOwn.Tables[1].TableName = "OwnSumDel";

                QuerySelect = "SELECT ISNULL(DELCOMBINED,0)DELCOMBINED,SUMEQDPID,SUMEQCLID,ISNULL(ARJCOMBINED,0) ARJCOMBINED,ARJEQDPID,ARJEQCLID,ISNULL(BROKAGE_FORM,0) BROKAGE_FORM,ISNULL(DP_FORM,0) DP_FORM,(ISNULL(EQ_AMT,0)+ISNULL(BROKAGE_AMT,0)+ISNULL(DP_AMT,0))EQ_AMT FROM ALDERIASETTINGS";
                // With no record number, RECORDNO comes from lcOownCode when one is given, and
                // otherwise from the stored CHECKDPID. The non-empty CLEARERDPID condition and
                // PARTICULAR='DELIVERYSETTING' are then appended in both cases.
                if (!vRecordnumber.HasValue)
                {
                    QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + "";
                    if (!string.IsNullOrEmpty(lcOownCode))
                    {
                        QuerySelect = QuerySelect + " AND RECORDNO=" + lcOownCode.Trim() + "";
                        QuerySelect = QuerySelect + " AND (CLEARERDPID<> '' AND CLEARERDPID IS NOT NULL)";
                    }
                    else
                    {
                        QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0]["CHECKDPID"]).Trim() + "";
                    }
                    QuerySelect = QuerySelect + " AND (CLEARERDPID<> '' AND CLEARERDPID IS NOT NULL)";
                    QuerySelect = QuerySelect + " AND PARTICULAR='DELIVERYSETTING'";
                }
                else
                {
                    if (SearchRecord) QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND PARTICULAR='DELIVERYSETTING' AND RECORDNO=" + lcOownCode.Trim() + "";
                    else QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND PARTICULAR='DELIVERYSETTING' AND RECORDNO=" + vRecordnumber + "";
                }

                sqlComm = cDatabase.GetSqlStringCommand(QuerySelect);
                DBHelper.AddCursor(ref sqlComm, "Cur0");
                DBHelper.AddCursor(ref sqlComm, "Cur1");
                dsEqDetailDataOwn = cDatabase.ExecuteDataSet(sqlComm);

                QuerySelect = "";
                QuerySelect = "SELECT ISNULL(DETAILEDONECOMBIND,0) DETAILEDONECOMBIND,EQDETAILEDDPID,EQDETAILEDCLID,ISNULL(DELIVERYPELARJ,0) DELIVERYPELARJ,";
                QuerySelect = QuerySelect + "EQDETAILEDARJDPID,EQDETAILEDARJCLID,ISNULL(NODESCCP,0) NODESCCP FROM ALDERIASETTINGS   WHERE FIRMNO = "
                + CurrUserObj.FirmNumber + " AND PARTICULAR ='DELIVERYSETTING'";
                if (!string.IsNullOrEmpty(lcOownCode)) QuerySelect = QuerySelect + " AND RECORDNO=" + lcOownCode.Trim() + "";
                else QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0]["CHECKDPID"]).Trim() + "";

                dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(QuerySelect, true);
                dsEqDetailDataOwn.Tables.Add(dtResult);

                // The Own detail tables become OwnSumond and OwnDetailond and are copied in as
                // tables 2 and 3 of dsEqSumDataOwn.
                if (dsEqDetailDataOwn != null && dsEqDetailDataOwn.Tables.Count >= 2)
                {
                    dsEqDetailDataOwn.Tables[0].TableName = "OwnSumond";
                    dsEqDetailDataOwn.Tables[1].TableName = "OwnDetailond";

                    dsEqSumDataOwn.Tables.Add(dsEqDetailDataOwn.Tables[0].Copy());
                    dsEqSumDataOwn.Tables.Add(dsEqDetailDataOwn.Tables[1].Copy());
                }
                else
                {
                    // This branch renames the Own detail tables, but takes its empty schemas from
                    // the base combined set, dsCombindData, rather than from dsEqDetailDataOwn.
                    if (dsEqDetailDataOwn != null)
                    {
                        dsEqDetailDataOwn.Tables[0].TableName = "OwnSumond";
                        dsEqDetailDataOwn.Tables[1].TableName = "OwnDetailond";

                        dsEqSumDataOwn.Tables.Add(dsCombindData.Tables[0].Clone());
                        dsEqSumDataOwn.Tables.Add(dsCombindData.Tables[1].Clone());
                    }
                }

                // The Own detail-summary clearer query uses the same filters as the base clearer
                // query. The only differences are the bracketing of the CLEARERDPID conditions and
                // the OwnDetSum table name.
                QuerySelect = "SELECT CLEARERDPID,CLEARERCBPID,CLEARERCLID FROM ALDERIASETTINGS";
                if (!vRecordnumber.HasValue)
                {
                    QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + "";
                    if (!AllRecords)
                    {
                        QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0][0]).Trim() + "";
                        QuerySelect = QuerySelect + " AND (CLEARERDPID<> '') AND (CLEARERDPID IS NOT NULL)";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND RECORDNO=" + lcOownCode.Trim() + "";
                        QuerySelect = QuerySelect + " AND (CLEARERDPID<> '') AND (CLEARERDPID IS NOT NULL)";
                    }
                    else QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND RECORDNO=" + vRecordnumber + "";
                }
                sqlComm = cDatabase.GetSqlStringCommand(QuerySelect);
                DBHelper.AddCursor(ref sqlComm, "Cur0");
                DBHelper.AddCursor(ref sqlComm, "Cur1");
                dsDetailSummaryDataOwn = cDatabase.ExecuteDataSet(sqlComm);
                dsDetailSummaryDataOwn.Tables[0].TableName = "OwnDetSum";

                QuerySelect = "";
                QuerySelect = "SELECT ISNULL(DETAILEDONECOMBIND,0) DETAILEDONECOMBIND,EQDETAILEDDPID,EQDETAILEDCLID,ISNULL(DELIVERYPELARJ,0) DELIVERYPELARJ,";
                QuerySelect = QuerySelect + "EQDETAILEDARJDPID,EQDETAILEDARJCLID,ISNULL(NODESCCP,0) NODESCCP FROM ALDERIASETTINGS   WHERE FIRMNO = "
                + CurrUserObj.FirmNumber + " AND PARTICULAR ='DELIVERYSETTING'";
                if (!string.IsNullOrEmpty(lcOownCode)) QuerySelect = QuerySelect + " AND RECORDNO=" + lcOownCode + "";
                else QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0][0]).Trim() + "";

                dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(QuerySelect, true);
                dsDetailSummaryDataOwn.Tables.Add(dtResult);
                // The second table of the Own detail-summary set is named OwnDetSumDel, matching
                // DetSumDel in the base pass.
                dsDetailSummaryDataOwn.Tables[1].TableName = "OwnDetSumDel";

                QuerySelect = "SELECT ISNULL(DELCOMBINED,0)DELCOMBINED,SUMEQDPID,SUMEQCLID,ISNULL(ARJCOMBINED,0) ARJCOMBINED,ARJEQDPID,ARJEQCLID,ISNULL(BROKAGE_FORM,0) BROKAGE_FORM,ISNULL(DP_FORM,0) DP_FORM,(ISNULL(EQ_AMT,0)+ISNULL(BROKAGE_AMT,0)+ISNULL(DP_AMT,0))EQ_AMT FROM ALDERIASETTINGS";
                if (!vRecordnumber.HasValue)
                {
                    QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + "";
                    QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0]["CHECKDPID"]).Trim() + "";
                    QuerySelect = QuerySelect + " AND (CLEARERDPID<> '') AND (CLEARERDPID IS NOT NULL)";
                    QuerySelect = QuerySelect + " AND PARTICULAR='DELIVERYSETTING'";
                }
                else
                {
                    if (SearchRecord) QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND PARTICULAR='DELIVERYSETTING' AND RECORDNO=" + lcOownCode.Trim() + "";
                    else QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND PARTICULAR='DELIVERYSETTING' AND RECORDNO=" + vRecordnumber + "";
                }

                sqlComm = cDatabase.GetSqlStringCommand(QuerySelect);
                DBHelper.AddCursor(ref sqlComm, "Cur0");
                DBHelper.AddCursor(ref sqlComm, "Cur1");
                dsCombindDataOwn = cDatabase.ExecuteDataSet(sqlComm);

                QuerySelect = "";
                QuerySelect = "SELECT ISNULL(DETAILEDONECOMBIND,0) DETAILEDONECOMBIND,EQDETAILEDDPID,EQDETAILEDCLID,ISNULL(DELIVERYPELARJ,0) DELIVERYPELARJ,";
                QuerySelect = QuerySelect + "EQDETAILEDARJDPID,EQDETAILEDARJCLID,ISNULL(NODESCCP,0) NODESCCP FROM ALDERIASETTINGS   WHERE FIRMNO = "
                + CurrUserObj.FirmNumber + " AND PARTICULAR ='DELIVERYSETTING'";
                if (!string.IsNullOrEmpty(lcOownCode)) QuerySelect = QuerySelect + " AND RECORDNO=" + lcOownCode.Trim() + "";
                else QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0]["CHECKDPID"]).Trim() + "";

                dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(QuerySelect, true);
                dsCombindDataOwn.Tables.Add(dtResult);

                // The Own combined tables become OwnDetSumond and OwnDetDetailond and fill
                // positions 2 and 3 of dsDetailSummaryDataOwn.
                if (dsCombindDataOwn != null && dsCombindDataOwn.Tables.Count >= 2)
                {
                    dsCombindDataOwn.Tables[0].TableName = "OwnDetSumond";
                    dsCombindDataOwn.Tables[1].TableName = "OwnDetDetailond";

                    dsDetailSummaryDataOwn.Tables.Add(dsCombindDataOwn.Tables[0].Copy());
                    dsDetailSummaryDataOwn.Tables.Add(dsCombindDataOwn.Tables[1].Copy());
                }
                else
                {
                    if (dsCombindDataOwn != null)
                    {
                        dsCombindDataOwn.Tables[0].TableName = "OwnDetSumond";
                        dsCombindDataOwn.Tables[1].TableName = "OwnDetDetailond";

                        dsDetailSummaryDataOwn.Tables.Add(dsCombindDataOwn.Tables[0].Clone());
                        dsDetailSummaryDataOwn.Tables.Add(dsCombindDataOwn.Tables[1].Clone());
                    }
                }

                // This opens the Cbp pass, which repeats the base pass's query shapes and filters
                // under Cbp-prefixed table names.
                QuerySelect = "SELECT CLEARERDPID,CLEARERCBPID,CLEARERCLID FROM ALDERIASETTINGS";
                if (!vRecordnumber.HasValue)
                {
                    QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + "";
                    if (!AllRecords)
                    {
                        QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0][0]).Trim() + "";
                        QuerySelect = QuerySelect + " AND (CLEARERDPID<>'' AND CLEARERDPID IS NOT NULL)";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND RECORDNO=" + lcOownCode.Trim() + "";
                        QuerySelect = QuerySelect + " AND (CLEARERDPID<>'' AND CLEARERDPID IS NOT NULL)";
                    }
                    else QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND RECORDNO=" + vRecordnumber + "";
                }
                sqlComm = cDatabase.GetSqlStringCommand(QuerySelect);
                DBHelper.AddCursor(ref sqlComm, "Cur0");
                DBHelper.AddCursor(ref sqlComm, "Cur1");
                dsEqSumDataCbp = cDatabase.ExecuteDataSet(sqlComm);
                // Cbp summary tables are named CbpSum and, after the delivery table is added,
                // CbpSumDel.
                dsEqSumDataCbp.Tables[0].TableName = "CbpSum";

                QuerySelect = "";
                QuerySelect = "SELECT ISNULL(DETAILEDONECOMBIND,0) DETAILEDONECOMBIND,EQDETAILEDDPID,EQDETAILEDCLID,ISNULL(DELIVERYPELARJ,0) DELIVERYPELARJ,";
                QuerySelect = QuerySelect + "EQDETAILEDARJDPID,EQDETAILEDARJCLID,ISNULL(NODESCCP,0) NODESCCP FROM ALDERIASETTINGS   WHERE FIRMNO = "
                + CurrUserObj.FirmNumber + " AND PARTICULAR ='DELIVERYSETTING'";
                if (!string.IsNullOrEmpty(lcOownCode)) QuerySelect = QuerySelect + " AND RECORDNO=" + lcOownCode + "";
                else QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0][0]).Trim() + "";

                dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(QuerySelect, true);
                dsEqSumDataCbp.Tables.Add(dtResult);
                dsEqSumDataCbp.Tables[1].TableName = "CbpSumDel";

                QuerySelect = "SELECT ISNULL(DELCOMBINED,0)DELCOMBINED,SUMEQDPID,SUMEQCLID,ISNULL(ARJCOMBINED,0) ARJCOMBINED,ARJEQDPID,ARJEQCLID,ISNULL(BROKAGE_FORM,0) BROKAGE_FORM,ISNULL(DP_FORM,0) DP_FORM,(ISNULL(EQ_AMT,0)+ISNULL(BROKAGE_AMT,0)+ISNULL(DP_AMT,0))EQ_AMT FROM ALDERIASETTINGS";
                if (!vRecordnumber.HasValue)
                {
                    QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + "";
                    QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0]["CHECKDPID"]).Trim() + "";
                    QuerySelect = QuerySelect + " AND (CLEARERDPID<>'' AND CLEARERDPID IS NOT NULL)";
                    QuerySelect = QuerySelect + " AND PARTICULAR='DELIVERYSETTING'";
                }
                else
                {
                    if (SearchRecord) QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND PARTICULAR='DELIVERYSETTING' AND RECORDNO=" + lcOownCode.Trim() + "";
                    else QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND PARTICULAR='DELIVERYSETTING' AND RECORDNO=" + vRecordnumber + "";
                }

                sqlComm = cDatabase.GetSqlStringCommand(QuerySelect);
                DBHelper.AddCursor(ref sqlComm, "Cur0");
                DBHelper.AddCursor(ref sqlComm, "Cur1");
                dsEqDetailDataCbp = cDatabase.ExecuteDataSet(sqlComm);

                QuerySelect = "";
                QuerySelect = "SELECT ISNULL(DETAILEDONECOMBIND,0) DETAILEDONECOMBIND,EQDETAILEDDPID,EQDETAILEDCLID,ISNULL(DELIVERYPELARJ,0) DELIVERYPELARJ,";
                QuerySelect = QuerySelect + "EQDETAILEDARJDPID,EQDETAILEDARJCLID,ISNULL(NODESCCP,0) NODESCCP FROM ALDERIASETTINGS   WHERE FIRMNO = "
                + CurrUserObj.FirmNumber + " AND PARTICULAR ='DELIVERYSETTING'";
                if (!string.IsNullOrEmpty(lcOownCode)) QuerySelect = QuerySelect + " AND RECORDNO=" + lcOownCode.Trim() + "";
                else QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0]["CHECKDPID"]).Trim() + "";

                dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(QuerySelect, true);
                dsEqDetailDataCbp.Tables.Add(dtResult);

                // The Cbp detail tables become CbpSumond and CbpDetailond and are copied in as
                // tables 2 and 3 of dsEqSumDataCbp.
                if (dsEqDetailDataCbp != null && dsEqDetailDataCbp.Tables.Count >= 2)
                {
                    dsEqDetailDataCbp.Tables[0].TableName = "CbpSumond";
                    dsEqDetailDataCbp.Tables[1].TableName = "CbpDetailond";

                    dsEqSumDataCbp.Tables.Add(dsEqDetailDataCbp.Tables[0].Copy());
                    dsEqSumDataCbp.Tables.Add(dsEqDetailDataCbp.Tables[1].Copy());
                }
                else
                {
                    if (dsEqDetailDataCbp != null)
                    {
                        dsEqDetailDataCbp.Tables[0].TableName = "CbpSumond";
                        dsEqDetailDataCbp.Tables[1].TableName = "CbpDetailond";

                        dsEqSumDataCbp.Tables.Add(dsEqDetailDataCbp.Tables[0].Clone());
                        dsEqSumDataCbp.Tables.Add(dsEqDetailDataCbp.Tables[1].Clone());
                    }
                }

                QuerySelect = "SELECT CLEARERDPID,CLEARERCBPID,CLEARERCLID FROM ALDERIASETTINGS";
                if (!vRecordnumber.HasValue)
                {
                    QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + "";
                    if (!AllRecords)
                    {
                        QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0][0]).Trim() + "";
                        QuerySelect = QuerySelect + " AND (CLEARERDPID<> '') AND (CLEARERDPID IS NOT NULL)";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND RECORDNO=" + lcOownCode.Trim() + "";
                        QuerySelect = QuerySelect + " AND (CLEARERDPID<> '') AND (CLEARERDPID IS NOT NULL)";
                    }
                    else QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND RECORDNO=" + vRecordnumber + "";
                }
                sqlComm = cDatabase.GetSqlStringCommand(QuerySelect);
                DBHelper.AddCursor(ref sqlComm, "Cur0");
                DBHelper.AddCursor(ref sqlComm, "Cur1");
                dsDetailSummaryDataCbp = cDatabase.ExecuteDataSet(sqlComm);
                // The Cbp detail-summary set starts as CbpDetSum, then gains CbpDetSumDel from the
                // delivery query.
                dsDetailSummaryDataCbp.Tables[0].TableName = "CbpDetSum";

                QuerySelect = "";
                QuerySelect = "SELECT ISNULL(DETAILEDONECOMBIND,0) DETAILEDONECOMBIND,EQDETAILEDDPID,EQDETAILEDCLID,ISNULL(DELIVERYPELARJ,0) DELIVERYPELARJ,";
                QuerySelect = QuerySelect + "EQDETAILEDARJDPID,EQDETAILEDARJCLID,ISNULL(NODESCCP,0) NODESCCP FROM ALDERIASETTINGS   WHERE FIRMNO = "
                + CurrUserObj.FirmNumber + " AND PARTICULAR ='DELIVERYSETTING'";
                if (!string.IsNullOrEmpty(lcOownCode)) QuerySelect = QuerySelect + " AND RECORDNO=" + lcOownCode + "";
                else QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0][0]).Trim() + "";

                dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(QuerySelect, true);
                dsDetailSummaryDataCbp.Tables.Add(dtResult);
                dsDetailSummaryDataCbp.Tables[1].TableName = "CbpDetSumDel";

                QuerySelect = "SELECT ISNULL(DELCOMBINED,0)DELCOMBINED,SUMEQDPID,SUMEQCLID,ISNULL(ARJCOMBINED,0) ARJCOMBINED,ARJEQDPID,ARJEQCLID,ISNULL(BROKAGE_FORM,0) BROKAGE_FORM,ISNULL(DP_FORM,0) DP_FORM,(ISNULL(EQ_AMT,0)+ISNULL(BROKAGE_AMT,0)+ISNULL(DP_AMT,0))EQ_AMT FROM ALDERIASETTINGS";
                if (!vRecordnumber.HasValue)
                {
                    QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + "";
                    QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0]["CHECKDPID"]).Trim() + "";
                    QuerySelect = QuerySelect + " AND (CLEARERDPID<> '') AND (CLEARERDPID IS NOT NULL)";
                    QuerySelect = QuerySelect + " AND PARTICULAR='DELIVERYSETTING'";
                }
                else
                {
                    if (SearchRecord) QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND PARTICULAR='DELIVERYSETTING' AND RECORDNO=" + lcOownCode.Trim() + "";
                    else QuerySelect = QuerySelect + " WHERE FIRMNO = " + CurrUserObj.FirmNumber + " AND PARTICULAR='DELIVERYSETTING' AND RECORDNO=" + vRecordnumber + "";
                }

                sqlComm = cDatabase.GetSqlStringCommand(QuerySelect);
                DBHelper.AddCursor(ref sqlComm, "Cur0");
                DBHelper.AddCursor(ref sqlComm, "Cur1");
                dsCombindDataCbp = cDatabase.ExecuteDataSet(sqlComm);

                QuerySelect = "";
                QuerySelect = "SELECT ISNULL(DETAILEDONECOMBIND,0) DETAILEDONECOMBIND,EQDETAILEDDPID,EQDETAILEDCLID,ISNULL(DELIVERYPELARJ,0) DELIVERYPELARJ,";
                QuerySelect = QuerySelect + "EQDETAILEDARJDPID,EQDETAILEDARJCLID,ISNULL(NODESCCP,0) NODESCCP FROM ALDERIASETTINGS   WHERE FIRMNO = "
                + CurrUserObj.FirmNumber + " AND PARTICULAR ='DELIVERYSETTING'";
                if (!string.IsNullOrEmpty(lcOownCode)) QuerySelect = QuerySelect + " AND RECORDNO=" + lcOownCode.Trim() + "";
                else QuerySelect = QuerySelect + " AND RECORDNO=" + Convert.ToString(dsEqSumData.Tables[0].Rows[0]["CHECKDPID"]).Trim() + "";

                dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(QuerySelect, true);
                dsCombindDataCbp.Tables.Add(dtResult);

                // The Cbp combined tables become CbpDetSumond and CbpDetDetailond and fill
                // positions 2 and 3 of dsDetailSummaryDataCbp.
                if (dsCombindDataCbp != null && dsCombindDataCbp.Tables.Count >= 2)
                {
                    dsCombindDataCbp.Tables[0].TableName = "CbpDetSumond";
                    dsCombindDataCbp.Tables[1].TableName = "CbpDetDetailond";

                    dsDetailSummaryDataCbp.Tables.Add(dsCombindDataCbp.Tables[0].Copy());
                    dsDetailSummaryDataCbp.Tables.Add(dsCombindDataCbp.Tables[1].Copy());
                }
                else
                {
                    // This fallback checks dsEqDetailDataCbp but renames and clones the tables of
                    // dsCombindDataCbp.
                    if (dsEqDetailDataCbp != null)
                    {
                        dsCombindDataCbp.Tables[0].TableName = "CbpDetSumond";
                        dsCombindDataCbp.Tables[1].TableName = "CbpDetDetailond";

                        dsDetailSummaryDataCbp.Tables.Add(dsCombindDataCbp.Tables[0].Clone());
                        dsDetailSummaryDataCbp.Tables.Add(dsCombindDataCbp.Tables[1].Clone());
                    }
                }

                #region Results to Return..

                // The final set is filled strictly by index: the six working sets in order
                // (summary, detail-summary, Own summary, Own detail-summary, Cbp summary, Cbp
                // detail-summary), four tables each. A working set with fewer than four tables
                // throws IndexOutOfRangeException here. Copy keeps the working sets' tables intact
                // while dsFinalData gets its own instances.
                dsFinalData.Tables.Add(dsEqSumData.Tables[0].Copy());
                dsFinalData.Tables.Add(dsEqSumData.Tables[1].Copy());
                dsFinalData.Tables.Add(dsEqSumData.Tables[2].Copy());
                dsFinalData.Tables.Add(dsEqSumData.Tables[3].Copy());

                dsFinalData.Tables.Add(dsDetailSummaryData.Tables[0].Copy());
                dsFinalData.Tables.Add(dsDetailSummaryData.Tables[1].Copy());
                dsFinalData.Tables.Add(dsDetailSummaryData.Tables[2].Copy());
                dsFinalData.Tables.Add(dsDetailSummaryData.Tables[3].Copy());

                dsFinalData.Tables.Add(dsEqSumDataOwn.Tables[0].Copy());
                dsFinalData.Tables.Add(dsEqSumDataOwn.Tables[1].Copy());
                dsFinalData.Tables.Add(dsEqSumDataOwn.Tables[2].Copy());
                dsFinalData.Tables.Add(dsEqSumDataOwn.Tables[3].Copy());

                dsFinalData.Tables.Add(dsDetailSummaryDataOwn.Tables[0].Copy());
                dsFinalData.Tables.Add(dsDetailSummaryDataOwn.Tables[1].Copy());
                dsFinalData.Tables.Add(dsDetailSummaryDataOwn.Tables[2].Copy());
                dsFinalData.Tables.Add(dsDetailSummaryDataOwn.Tables[3].Copy());

                dsFinalData.Tables.Add(dsEqSumDataCbp.Tables[0].Copy());
                dsFinalData.Tables.Add(dsEqSumDataCbp.Tables[1].Copy());
                dsFinalData.Tables.Add(dsEqSumDataCbp.Tables[2].Copy());
                dsFinalData.Tables.Add(dsEqSumDataCbp.Tables[3].Copy());

                dsFinalData.Tables.Add(dsDetailSummaryDataCbp.Tables[0].Copy());
                dsFinalData.Tables.Add(dsDetailSummaryDataCbp.Tables[1].Copy());
                dsFinalData.Tables.Add(dsDetailSummaryDataCbp.Tables[2].Copy());
                dsFinalData.Tables.Add(dsDetailSummaryDataCbp.Tables[3].Copy());

                // In search mode, a code other than "0" counts as a real lookup. If none of the 24
                // tables has a row, the call fails with "No Records Found!" instead of returning
                // empty tables. A null code also passes the != "0" test.
                if (SearchRecord && lcOownCode != "0")
                {
                    // Row counts are summed over every table, so one row anywhere is enough to
                    // return normally. For example, a single clearer row plus 23 empty tables
                    // gives a sum of 1, and no exception is thrown.
                    if (dsFinalData.Tables.Cast<DataTable>().Sum(t => t.Rows.Count) == 0)
                        throw new Exception("No Records Found!");
                }
                #endregion
            }
            finally
            {
                // This runs on both success and exception, and disposes only the command last
                // assigned to sqlComm. It is null only if an exception happens before the first
                // command is built.
                if (sqlComm != null)
                    sqlComm.Dispose();
            }
            // Reached only when no exception was thrown. The caller always receives dsFinalData
            // with its 24 tables in the order built above.
            return dsFinalData;
        }
    }
}
