/*
 * Builds and runs brokerage report queries against the vwcontrolclient view for the current user's
 * firm, and returns the rows as a DataSet. GetNormalBrokerageView uses lcOptiontype to choose a
 * query family and runs a first query through objLDDB. When that query returns rows, it runs a
 * second, detail query through dalLDClassLibrary, filtered to one cnbrksofrnumber, and appends the
 * result as an extra table. The FIXBROW and default families page their first query in blocks of
 * 500 rows, and on an initial unpaged call they report a total row count and a maximum brokerage
 * value through out parameters. User-supplied codes pass through SafeSqlText before they are
 * placed inside quoted SQL literals.
 */
using System;
using System.Data;
using System.Linq;
using System.Security.Principal;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
using System.Data.Common;
using Model;
using Ldcommon;
using static DAL.ErrorHelper;



namespace DAL
{
    public partial class dalNormalBrokerage : DalDispose 
    {


        /// <summary>
        /// Doubles every single quote so the value can sit between quotes in the SQL text; for
        /// example ab'c becomes ab''c. A null input gives null through the ?. operator, and string
        /// concatenation then adds nothing in its place.
        /// </summary>
        private static string SafeSqlText(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Returns the DataSet for the requested option type. Count and MaxBrok are filled only in
        /// the FIXBROW and default branches, and only when vRecordnumber is null and AllRecords is
        /// false; every other call leaves them at 0. lcOptiontype is compared case-sensitively, so
        /// a null or unrecognised value falls through to the default branch. vRecordnumber,
        /// AllRecords and SearchRecord affect only the FIXBROW and default branches. lcOownCode
        /// either pins the detail query to one cnbrksofrnumber or, in the search paths, is the code
        /// matched by the first query.
        /// </summary>
        public DataSet GetNormalBrokerageView(int? vRecordnumber,bool AllRecords,bool SearchRecord, string lcOownCode, string lcOptiontype,out int Count, out double MaxBrok)
        {
            // Starts empty so the Galvetro branch, which never calls objLDDB, still returns a
            // DataSet. Every other branch replaces this object with the result of ExecuteDataSet.
            DataSet ds = new DataSet();
            DataTable dtrecordcount = new DataTable();
            DataTable dtparent = new DataTable();
            // Declared outside the try so the finally block can dispose whichever command was
            // created; it stays null in the Galvetro branch.
            DbCommand dbCommand = null;
            string QueryString=String.Empty;
            // Out parameters must be assigned on every path, so both start at zero and are
            // overwritten only in the counting paths further down.
            Count = 0;
            MaxBrok = 0.0;

            // There is no catch block. Any database or conversion exception reaches the caller
            // after the finally block has disposed the command.
            try
            {
                // BROKNOW: the first query lists trade and charge columns for the firm's INR
                // derivatives rows. The detail query repeats those trade columns and adds the
                // client hierarchy columns, for a single cnbrksofrnumber.
                if (lcOptiontype == "BROKNOW")
                {
                    QueryString = "";
                    // Every column is wrapped in To_char, so the DataTable receives text. The two
                    // date columns use a day/month/year mask, which means callers get strings
                    // rather than DateTime values.
                    QueryString += " SELECT To_char(t.cnbrksofrnumber) cnbrksofrnumber,";
                    QueryString += " To_char(t.cnbrkmoneysettnumber) cnbrkmoneysettnumber,";
                    QueryString += " To_char(t.cnbrkbrokgroup) cnbrkbrokgroup,";
                    QueryString += " To_char(t.cnbrkcurrencycode) cnbrkcurrencycode,";
                    QueryString += " To_char(t.cnbrkmarketcategoryname) cnbrkmarketcategoryname,";
                    QueryString += " To_char(t.cnbrkdenominationcode) cnbrkdenominationcode,";
                    QueryString += " To_char(t.cnbrkcontractclosedate, 'dd/mm/yyyy') cnbrkcontractclosedate,";
                    QueryString += " To_char(t.cnbrkscripcode) cnbrkscripcode,";
                    QueryString += " To_char(t.cnbrkmemberccm) cnbrkmemberccm,";
                    QueryString += " To_char(t.cnbrkinstrumentfullname) cnbrkinstrumentfullname,";
                    QueryString += " To_char(t.cnbrkexpirydate, 'dd/mm/yyyy') cnbrkexpirydate,";
                    QueryString += " To_char(t.cnbrkstrikerate) cnbrkstrikerate,";
                    QueryString += " To_char(t.cnbrkoptiontype) cnbrkoptiontype,";
                    QueryString += " To_char(t.cnbrkbuyorsell) cnbrkbuyorsell,";
                    QueryString += " To_char(t.cnbrkopencloseflag) cnbrkopencloseflag,";
                    QueryString += " To_char(t.cnbrkinstrumenttype) cnbrkinstrumenttype,";
                    QueryString += " To_char(t.cnbrktradename) cnbrktradename,";
                    QueryString += " To_char(t.cnbrktradequantity) cnbrktradequantity,";
                    QueryString += " To_char(t.cnbrktraderate) cnbrktraderate,";
                    QueryString += " To_char(t.cnbrkmarketrate) cnbrkmarketrate,";
                    QueryString += " To_char(t.cnbrkbrokerage) cnbrkbrokerage, ";
                    QueryString += " To_char(t.cnbrktransactioncharges) cnbrktransactioncharges,";
                    QueryString += " To_char(t.cnbrkroundinglossgain) cnbrkroundinglossgain,";
                    QueryString += " To_char(t.cnbrkstampcharges) cnbrkstampcharges,";
                    QueryString += " To_char(t.cnbrkstt) cnbrkstt,";
                    QueryString += " To_char(t.cnbrkguratentransactioncharge) cnbrkguratentransactioncharge,";
                    QueryString += " To_char(t.cnbrkguratentransactionrate) cnbrkguratentransactionrate,";
                    QueryString += " To_char(t.cnbrkservicetax) cnbrkservicetax, ";
                    QueryString += " To_char(t.cnbrknetbrokerage) cnbrknetbrokerage, ";
                    QueryString += " To_char(t.cnbrkif) cnbrkif,";
                    QueryString += " To_char(t.cnbrksbcess) cnbrksbcess, ";
                    QueryString += " To_char(t.cnbrkeducess) cnbrkeducess ";
                    // Adds a CHARGECOUNT column from a subquery over the whole view, grouped by
                    // cnbrkofrnumber. The detail query supplies a constant under the same name, so
                    // both tables carry the column.
                    QueryString += " ,(Select Count(*) from vwcontrolclient a Group By a.cnbrkofrnumber) as CHARGECOUNT ";
                    QueryString += " FROM vwcontrolclient t";
                    // WHERE 1 = 1 lets every later condition, whether fixed or optional, be
                    // appended beginning with AND.
                    QueryString += " where 1 = 1";
                    // The firm number is concatenated straight into the text, which limits every
                    // query in this method to the rows of CurrUserObj's firm.
                    QueryString += " AND vcnbrkfirmnumber = " + CurrUserObj.FirmNumber + "";
                    // The currency, market category, denomination, scrip and instrument lists are
                    // fixed literals. This branch, FIXBROW and the default branch share the same
                    // INR derivatives set, and each detail query repeats the lists of its first
                    // query.
                    QueryString += " and cnbrkcurrencycode in ('INR')";
                    QueryString += " and cnbrkmarketcategoryname in ('DERIVATIVES','OTC DERIVATIVES')";
                    QueryString += " and cnbrkdenominationcode in ('INR')";
                    QueryString += " and cnbrkscripcode in ('PUTNF','CALNF','PUTBK','CALBK','FUTNF','FUTBK')";
                    QueryString += " and cnbrkinstrumenttype in ('PUTNF','CALNF','PUTBK','CALBK','FUTNF','FUTBK')";
                    // Runs as a plain text command through objLDDB rather than as a stored
                    // procedure.
                    dbCommand = objLDDB.GetSqlStringCommand(QueryString);
                    // Adds cursor entries named result_set_1 and result_set_2 to the command
                    // before it executes; every objLDDB branch adds the same pair.
                    DBHelper.AddCursor(ref dbCommand, "result_set_1");
                    DBHelper.AddCursor(ref dbCommand, "result_set_2");
                    // Replaces the empty DataSet. The next line indexes Tables[0] without checking
                    // how many tables came back.
                    ds = objLDDB.ExecuteDataSet(dbCommand);
                    // When the first query finds nothing, no detail query runs and the caller gets
                    // only the first query's tables.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        QueryString = "";
                        QueryString += " SELECT To_char(t.cnbrkindividualcorporate) cnbrkindividualcorporate,";
                        QueryString += " To_char(t.cnbrksubcorporate) cnbrksubcorporate,";
                        QueryString += " To_char(t.cnbrksubcorporate2) cnbrksubcorporate2,";
                        QueryString += " To_char(t.cnbrkcode) cnbrkcode,";
                        QueryString += " To_char(t.cnbrkfullname) cnbrkfullname,";
                        QueryString += " To_char(t.cnbrkarea) cnbrkarea,";
                        QueryString += " To_char(t.cnbrkzone) cnbrkzone,";
                        QueryString += " To_char(t.cnbrkregion) cnbrkregion,";
                        QueryString += " To_char(t.cnbrkmarketcategoryname) cnbrkmarketcategoryname,";
                        QueryString += " To_char(t.cnbrksofrnumber) cnbrksofrnumber,";
                        QueryString += " To_char(t.cnbrkmoneysettnumber) cnbrkmoneysettnumber,";
                        QueryString += " To_char(t.cnbrkbrokgroup) cnbrkbrokgroup,";
                        QueryString += " To_char(t.cnbrkcurrencycode) cnbrkcurrencycode,";
                        QueryString += " To_char(t.cnbrkdenominationcode) cnbrkdenominationcode,";
                        QueryString += " To_char(t.cnbrkcontractclosedate, 'dd/mm/yyyy') cnbrkcontractclosedate,";
                        QueryString += " To_char(t.cnbrkscripcode) cnbrkscripcode,";
                        QueryString += " To_char(t.cnbrkmemberccm) cnbrkmemberccm,";
                        QueryString += " To_char(t.cnbrkinstrumentshortname) cnbrkinstrumentshortname,";
                        QueryString += " To_char(t.cnbrkexpirydate, 'dd/mm/yyyy') cnbrkexpirydate,";
                        QueryString += " To_char(t.cnbrkstrikerate) cnbrkstrikerate,";
                        QueryString += " To_char(t.cnbrkoptiontype) cnbrkoptiontype,";
                        QueryString += " To_char(t.cnbrkbuyorsell) cnbrkbuyorsell,";
                        QueryString += " To_char(t.cnbrkopencloseflag) cnbrkopencloseflag,";
                        QueryString += " To_char(t.cnbrkinstrumenttype) cnbrkinstrumenttype,";
                        QueryString += " To_char(t.cnbrktradename) cnbrktradename,";
                        QueryString += " To_char(t.cnbrktradequantity) cnbrktradequantity,";
                        QueryString += " To_char(t.cnbrktraderate) cnbrktraderate,";
                        QueryString += " To_char(t.cnbrkmarketrate) cnbrkmarketrate,";
                        QueryString += " To_char(t.cnbrkbrokerage) cnbrkbrokerage, ";
                        QueryString += " To_char(t.cnbrktransactioncharges) cnbrktransactioncharges,";
                        QueryString += " To_char(t.cnbrkroundinglossgain) cnbrkroundinglossgain,";
                        QueryString += " To_char(t.cnbrkstampcharges) cnbrkstampcharges,";
                        QueryString += " To_char(t.cnbrkstt) cnbrkstt,";
                        QueryString += " To_char(t.cnbrkguratentransactioncharge) cnbrkguratentransactioncharge,";
                        QueryString += " To_char(t.cnbrkguratentransactionrate) cnbrkguratentransactionrate,";
                        QueryString += " To_char(t.cnbrkservicetax) cnbrkservicetax, ";
                        QueryString += " To_char(t.cnbrknetbrokerage) cnbrknetbrokerage, ";
                        QueryString += " To_char(t.cnbrkif) cnbrkif,";
                        QueryString += " To_char(t.cnbrksbcess) cnbrksbcess, ";
                        QueryString += " To_char(t.cnbrkeducess) cnbrkeducess ";
                        // The constant 0 keeps a CHARGECOUNT column in the detail table without
                        // running the counting subquery again.
                        QueryString += " ,0 as CHARGECOUNT ";
                        QueryString += " FROM vwcontrolclient t";
                        QueryString += " where 1 = 1";
                        QueryString += " AND vcnbrkfirmnumber = " + CurrUserObj.FirmNumber + "";
                        // With no lcOownCode, the detail query follows the first row of the first
                        // result. For example, if that row's first column (cnbrksofrnumber here)
                        // holds 1234, the filter becomes cnbrksofrnumber = 1234, inserted without
                        // quotes. A supplied lcOownCode is instead escaped and matched as a quoted
                        // text literal.
                        if (String.IsNullOrEmpty(lcOownCode))
                        {
                            QueryString += " and cnbrksofrnumber =  " + ds.Tables[0].Rows[0][0]?.ToString() + "";
                        }
                        else
                        {
                            QueryString += " and cnbrksofrnumber =  '" + SafeSqlText(lcOownCode) + "'";
                        }
                        QueryString += " and cnbrkcurrencycode in ('INR')";
                        QueryString += " and cnbrkmarketcategoryname in ('DERIVATIVES','OTC DERIVATIVES')";
                        QueryString += " and cnbrkdenominationcode in ('INR')";
                        QueryString += " and cnbrkscripcode in ('PUTNF','CALNF','PUTBK','CALBK','FUTNF','FUTBK')";
                        QueryString += " and cnbrkinstrumenttype in ('PUTNF','CALNF','PUTBK','CALBK','FUTNF','FUTBK')";

                        // The detail rows are fetched through a new dalLDClassLibrary for the
                        // current user rather than through objLDDB, so no cursor entries are added
                        // for this query.
                        dtparent = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(QueryString,true);
                        // Appended after the tables returned by ExecuteDataSet, so the detail rows
                        // are always the last table in the set.
                        ds.Tables.Add(dtparent);
                    }
                }
                else if (lcOptiontype == "Galvetro")
                {
                    Galvetro.Kotakaddon oGalvetro = new Galvetro.Kotakaddon();

                    // Galvetro: a single table comes from MasterClientInterest, using the shared
                    // objDBConn and lcOownCode. This branch does no paging, no counting and no
                    // second query.
                    dtparent = MasterClientInterest(objDBConn, lcOownCode);
                    // MasterClientInterest reports failure through objDBConn.gcErrormessage rather
                    // than by throwing, so the message is read straight after the call.
                    string lcErrorMsg = objDBConn.gcErrormessage;
                    // When HasError accepts the message, it is raised as a plain Exception. The
                    // method then leaves through the finally block and returns nothing.
                    if (HasError(lcErrorMsg))
                        throw new Exception(lcErrorMsg);

                    // A null table is skipped, and the empty DataSet created at the start is
                    // returned.
                    if (dtparent != null)
                        ds.Tables.Add(dtparent);
                }
                else if(lcOptiontype== "BROKNECM")
                {
                    // BROKNECM: same two-query shape as BROKNOW, with three differences. It
                    // filters on RUP currency and the F&O and GTN market categories, it is
                    // restricted by the login operator filter, and it has no CHARGECOUNT column.
                    QueryString = "";
                    QueryString += " SELECT To_char(t.cnbrksofrnumber) cnbrksofrnumber,";
                    QueryString += " To_char(t.cnbrkmoneysettnumber) cnbrkmoneysettnumber,";
                    QueryString += " To_char(t.cnbrkbrokgroup) cnbrkbrokgroup,";
                    QueryString += " To_char(t.cnbrkcurrencycode) cnbrkcurrencycode,";
                    QueryString += " To_char(t.cnbrkmarketcategoryname) cnbrkmarketcategoryname,";
                    QueryString += " To_char(t.cnbrkdenominationcode) cnbrkdenominationcode,";
                    QueryString += " To_char(t.cnbrkcontractclosedate, 'dd/mm/yyyy') cnbrkcontractclosedate,";
                    QueryString += " To_char(t.cnbrkscripcode) cnbrkscripcode,";
                    QueryString += " To_char(t.cnbrkmemberccm) cnbrkmemberccm,";
                    QueryString += " To_char(t.cnbrkinstrumentfullname) cnbrkinstrumentfullname,";
                    QueryString += " To_char(t.cnbrkexpirydate, 'dd/mm/yyyy') cnbrkexpirydate,";
                    QueryString += " To_char(t.cnbrkstrikerate) cnbrkstrikerate,";
                    QueryString += " To_char(t.cnbrkoptiontype) cnbrkoptiontype,";
                    QueryString += " To_char(t.cnbrkbuyorsell) cnbrkbuyorsell,";
                    QueryString += " To_char(t.cnbrkopencloseflag) cnbrkopencloseflag,";
                    QueryString += " To_char(t.cnbrkinstrumenttype) cnbrkinstrumenttype,";
                    QueryString += " To_char(t.cnbrktradename) cnbrktradename,";
                    QueryString += " To_char(t.cnbrktradequantity) cnbrktradequantity,";
                    QueryString += " To_char(t.cnbrktraderate) cnbrktraderate,";
                    QueryString += " To_char(t.cnbrkmarketrate) cnbrkmarketrate,";
                    QueryString += " To_char(t.cnbrkbrokerage) cnbrkbrokerage, ";
                    QueryString += " To_char(t.cnbrktransactioncharges) cnbrktransactioncharges,";
                    QueryString += " To_char(t.cnbrkroundinglossgain) cnbrkroundinglossgain,";
                    QueryString += " To_char(t.cnbrkstampcharges) cnbrkstampcharges,";
                    QueryString += " To_char(t.cnbrkstt) cnbrkstt,";
                    QueryString += " To_char(t.cnbrkguratentransactioncharge) cnbrkguratentransactioncharge,";
                    QueryString += " To_char(t.cnbrkguratentransactionrate) cnbrkguratentransactionrate,";
                    QueryString += " To_char(t.cnbrkservicetax) cnbrkservicetax, ";
                    QueryString += " To_char(t.cnbrknetbrokerage) cnbrknetbrokerage, ";
                    QueryString += " To_char(t.cnbrkif) cnbrkif,";
                    QueryString += " To_char(t.cnbrksbcess) cnbrksbcess, ";
                    QueryString += " To_char(t.cnbrkeducess) cnbrkeducess ";
                    QueryString += " FROM vwcontrolclient t";
                    QueryString += " where 1 = 1";
                    // The text returned by Loginoperatorfilter, given the view's whose-code and
                    // operator-code columns, is inserted right after WHERE 1 = 1. The detail query
                    // inserts the same call, so both queries see the same operator restriction.
                    QueryString += objDBConn.Loginoperatorfilter("t.vcnbrkwhosecode", "t.vcnbrkoperatorcode", 1, true);
                    QueryString += " AND vcnbrkfirmnumber = " + CurrUserObj.FirmNumber + "";
                    // Both BROKNECM queries use RUP for currency and denomination and F&O/GTN for
                    // market category. If one list is changed without the matching list in the
                    // detail query, the detail query can miss rows the first query found.
                    QueryString += " and cnbrkcurrencycode in ('RUP')";
                    QueryString += " and cnbrkmarketcategoryname in ('F&O','GTN')";
                    QueryString += " and cnbrkdenominationcode in ('RUP')";
                    QueryString += " and cnbrkscripcode in ('PUTNF','CALNF','PUTBK','CALBK','FUTNF','FUTBK')";
                    QueryString += " and cnbrkinstrumenttype in ('PUTNF','CALNF','PUTBK','CALBK','FUTNF','FUTBK')";
                    dbCommand = objLDDB.GetSqlStringCommand(QueryString);
                    DBHelper.AddCursor(ref dbCommand, "result_set_1");
                    DBHelper.AddCursor(ref dbCommand, "result_set_2");
                    // As in BROKNOW, the result replaces the empty DataSet, and its first table
                    // decides whether the detail query runs.
                    ds = objLDDB.ExecuteDataSet(dbCommand);

                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        QueryString = "";
                        QueryString += " SELECT To_char(t.cnbrkindividualcorporate) cnbrkindividualcorporate,";
                        QueryString += " To_char(t.cnbrksubcorporate) cnbrksubcorporate,";
                        QueryString += " To_char(t.cnbrksubcorporate2) cnbrksubcorporate2,";
                        QueryString += " To_char(t.cnbrkcode) cnbrkcode,";
                        QueryString += " To_char(t.cnbrkfullname) cnbrkfullname,";
                        QueryString += " To_char(t.cnbrkarea) cnbrkarea,";
                        QueryString += " To_char(t.cnbrkzone) cnbrkzone,";
                        QueryString += " To_char(t.cnbrkregion) cnbrkregion,";
                        QueryString += " To_char(t.cnbrkmarketcategoryname) cnbrkmarketcategoryname,";
                        QueryString += " To_char(t.cnbrksofrnumber) cnbrksofrnumber,";
                        QueryString += " To_char(t.cnbrkmoneysettnumber) cnbrkmoneysettnumber,";
                        QueryString += " To_char(t.cnbrkbrokgroup) cnbrkbrokgroup,";
                        QueryString += " To_char(t.cnbrkcurrencycode) cnbrkcurrencycode,";
                        QueryString += " To_char(t.cnbrkdenominationcode) cnbrkdenominationcode,";
                        QueryString += " To_char(t.cnbrkcontractclosedate, 'dd/mm/yyyy') cnbrkcontractclosedate,";
                        QueryString += " To_char(t.cnbrkscripcode) cnbrkscripcode,";
                        QueryString += " To_char(t.cnbrkmemberccm) cnbrkmemberccm,";
                        QueryString += " To_char(t.cnbrkinstrumentshortname) cnbrkinstrumentshortname,";
                        QueryString += " To_char(t.cnbrkexpirydate, 'dd/mm/yyyy') cnbrkexpirydate,";
                        QueryString += " To_char(t.cnbrkstrikerate) cnbrkstrikerate,";
                        QueryString += " To_char(t.cnbrkoptiontype) cnbrkoptiontype,";
                        QueryString += " To_char(t.cnbrkbuyorsell) cnbrkbuyorsell,";
                        QueryString += " To_char(t.cnbrkopencloseflag) cnbrkopencloseflag,";
                        QueryString += " To_char(t.cnbrkinstrumenttype) cnbrkinstrumenttype,";
                        QueryString += " To_char(t.cnbrktradename) cnbrktradename,";
                        QueryString += " To_char(t.cnbrktradequantity) cnbrktradequantity,";
                        QueryString += " To_char(t.cnbrktraderate) cnbrktraderate,";
                        QueryString += " To_char(t.cnbrkmarketrate) cnbrkmarketrate,";
                        QueryString += " To_char(t.cnbrkbrokerage) cnbrkbrokerage, ";
                        QueryString += " To_char(t.cnbrktransactioncharges) cnbrktransactioncharges,";
                        QueryString += " To_char(t.cnbrkroundinglossgain) cnbrkroundinglossgain,";
                        QueryString += " To_char(t.cnbrkstampcharges) cnbrkstampcharges,";
                        QueryString += " To_char(t.cnbrkstt) cnbrkstt,";
                        QueryString += " To_char(t.cnbrkguratentransactioncharge) cnbrkguratentransactioncharge,";
                        QueryString += " To_char(t.cnbrkguratentransactionrate) cnbrkguratentransactionrate,";
                        QueryString += " To_char(t.cnbrkservicetax) cnbrkservicetax, ";
                        QueryString += " To_char(t.cnbrknetbrokerage) cnbrknetbrokerage, ";
                        QueryString += " To_char(t.cnbrkif) cnbrkif,";
                        QueryString += " To_char(t.cnbrksbcess) cnbrksbcess, ";
                        QueryString += " To_char(t.cnbrkeducess) cnbrkeducess ";
                        QueryString += " FROM vwcontrolclient t";
                        QueryString += " where 1 = 1";
                        QueryString += objDBConn.Loginoperatorfilter("t.vcnbrkwhosecode", "t.vcnbrkoperatorcode", 1, true);
                        QueryString += " AND vcnbrkfirmnumber = " + CurrUserObj.FirmNumber + "";
                        // Same choice of cnbrksofrnumber as BROKNOW: the first cell of the first
                        // row when lcOownCode is empty, otherwise the escaped and quoted code.
                        if (String.IsNullOrEmpty(lcOownCode))
                        {
                            QueryString += " and cnbrksofrnumber =  " + ds.Tables[0].Rows[0][0]?.ToString() + "";
                        }
                        else
                        {
                            QueryString += " and cnbrksofrnumber =  '" + SafeSqlText(lcOownCode) + "'";
                        }
                        QueryString += " and cnbrkcurrencycode in ('RUP')";
                        QueryString += " and cnbrkmarketcategoryname in ('F&O','GTN')";
                        QueryString += " and cnbrkdenominationcode in ('RUP')";
                        QueryString += " and cnbrkscripcode in ('PUTNF','CALNF','PUTBK','CALBK','FUTNF','FUTBK')";
                        QueryString += " and cnbrkinstrumenttype in ('PUTNF','CALNF','PUTBK','CALBK','FUTNF','FUTBK')";
                        // The detail table is appended after the tables from ExecuteDataSet.
                        dtparent = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(QueryString,true);
                        ds.Tables.Add(dtparent);
                    }
                }
                else
                {
                    // FIXBROW: the first query pages client columns by recordnumber_out. The
                    // detail query adds expiry-cycle, charge-type, charge-amount and turnover-tax
                    // columns and returns them sorted.
                    if (lcOptiontype == "FIXBROW")
                    {
                        // Totals are fetched only on an initial load, meaning no record number and
                        // not loading everything. Later page or search calls leave Count and
                        // MaxBrok at 0.
                        if (vRecordnumber == null && AllRecords == false)
                        {
                            // Counts every row of the firm in the view, without the currency or
                            // instrument filters used by the detail query. This matches the
                            // firm-only filter that the paging query uses.
                            QueryString = " SELECT COUNT(*) AS TOTAL FROM vwcontrolclient t WHERE vcnbrkfirmnumber= " + CurrUserObj.FirmNumber + "";
                            dtrecordcount = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(QueryString,true);
                            // COUNT(*) yields one row, so this guard only matters if the table
                            // comes back empty.
                            if (dtrecordcount.Rows.Count > 0)
                                Count = Convert.ToInt32(dtrecordcount.Rows[0][0]);
                            DataSet brokMax = new dalNormalBrokerage(this.CurrUserObj).GetNormalBrokerageOtherDetails();
                            if (brokMax.Tables[0].Rows.Count > 0)
                                MaxBrok = Convert.ToDouble(brokMax.Tables[0].Rows[0][0]);
                        }
                        // The selected client columns are the same for every paging case; only the
                        // FROM and WHERE tail below differs.
                        QueryString = " SELECT ";
                        QueryString += "t.cnbrkofrcode,t.cnbrkofrfullname,t.cnbrkofrindividualcorporate,t.cnbrkbicn";
                        QueryString += ",t.cnbrkofrarea,t.cnbrkofrzone,t.cnbrkofrregion,t.cnbrkofrofficeemail,t.cnbrkinstrumentexpirycycle,t.cnbrkinstrumentexpirydate";
                        // Three paging modes. With no record number, rows load from the start.
                        // With SearchRecord set, the query matches one code. Otherwise, it returns
                        // a window of recordnumber_out values starting at vRecordnumber.
                        if (vRecordnumber == null)
                        {
                            QueryString += ",recordnumber_out FROM vwcontrolclient t WHERE vcnbrkfirmnumber= " + CurrUserObj.FirmNumber + "";
                            // ORDER BY 1 sorts on the first selected column, cnbrkofrcode, which
                            // gives the OFFSET/FETCH clause below a defined order.
                            QueryString += " ORDER BY 1";
                            if (AllRecords == false)
                            {
                                // Unless AllRecords is set, only the first 500 rows come back.
                                // With AllRecords set, all the firm's rows are returned in one
                                // call.
                                QueryString += " OFFSET 0 ROWS FETCH NEXT 500 ROWS ONLY";
                            }
                        }
                        else
                        {
                            if (SearchRecord == true)
                            {
                                QueryString += ",recordnumber_out FROM vwcontrolclient t WHERE vcnbrkfirmnumber= " + CurrUserObj.FirmNumber + "";
                                // The search compares cnbrkofrcode with the escaped code; the
                                // numeric value of vRecordnumber is not used in this path. Because
                                // lcOownCode is non-empty here, the same code also pins the detail
                                // query.
                                QueryString += " AND t.cnbrkofrcode='" + SafeSqlText(lcOownCode) + "'";
                            }
                            else
                            {
                                QueryString += ",recordnumber_out FROM vwcontrolclient t WHERE vcnbrkfirmnumber= " + CurrUserObj.FirmNumber + "";
                                // BETWEEN is inclusive. With vRecordnumber 1001 the filter is
                                // recordnumber_out BETWEEN 1001 AND 1001+500, so values 1001
                                // through 1501 qualify. The nullable int is concatenated through
                                // its ToString.
                                QueryString += " AND recordnumber_out BETWEEN " + vRecordnumber + " AND " + vRecordnumber + "+500";
                            }
                        }
                        // The command takes the query text as it stands at this point, so later
                        // reassignments of QueryString do not change it.
                        dbCommand = objLDDB.GetSqlStringCommand(QueryString);
                        string sqlCommand = "BROKERAGEFIX";
                        // An option-history entry named BROKERAGEFIX is recorded before the query
                        // executes, so it is written even if the query then fails.
                        new dalLDClassLibrary(this.CurrUserObj).OptionHistory("Menu to Table Direct Load", sqlCommand, 3133, "Query", "", "", 0, true, 1);
                        DBHelper.AddCursor(ref dbCommand, "result_set_1");
                        DBHelper.AddCursor(ref dbCommand, "result_set_2");
                        ds = objLDDB.ExecuteDataSet(dbCommand);
                        // The detail query runs only when the page or search returned rows. It
                        // compares cnbrksofrnumber with the first cell of the first returned row
                        // (cnbrkofrcode here), so it shows the trades for one key, not for the
                        // whole page.
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            QueryString = "";
                            QueryString += " SELECT To_char(t.cnbrkindividualcorporate) cnbrkindividualcorporate,";
                            QueryString += " To_char(t.cnbrksubcorporate) cnbrksubcorporate,";
                            QueryString += " To_char(t.cnbrksubcorporate2) cnbrksubcorporate2,";
                            QueryString += " To_char(t.cnbrkcode) cnbrkcode,";
                            QueryString += " To_char(t.cnbrkfullname) cnbrkfullname,";
                            QueryString += " To_char(t.cnbrkarea) cnbrkarea,";
                            QueryString += " To_char(t.cnbrkzone) cnbrkzone,";
                            QueryString += " To_char(t.cnbrkregion) cnbrkregion,";
                            QueryString += " To_char(t.cnbrkbicn) cnbrkbicn,";
                            // Expiry cycle and expiry date come from the instrument columns, and
                            // the date uses the same day/month/year text mask as the other dates.
                            QueryString += " TO_CHAR(t.cnbrkinstrumentexpirycycle) as cnbrkinstrumentexpirycycle,";
                            QueryString += " TO_CHAR(t.cnbrkinstrumentexpirydate, 'dd/mm/yyyy') as cnbrkinstrumentexpirydate,";
                            QueryString += " To_char(t.cnbrkmarketcategoryname) cnbrkmarketcategoryname,";
                            QueryString += " To_char(t.cnbrksofrnumber) cnbrksofrnumber,";
                            QueryString += " To_char(t.cnbrkmoneysettnumber) cnbrkmoneysettnumber,";
                            QueryString += " To_char(t.cnbrkbrokgroup) cnbrkbrokgroup,";
                            QueryString += " To_char(t.cnbrkcurrencycode) cnbrkcurrencycode,";
                            QueryString += " To_char(t.cnbrkdenominationcode) cnbrkdenominationcode,";
                            QueryString += " To_char(t.cnbrkcontractclosedate, 'dd/mm/yyyy') cnbrkcontractclosedate,";
                            QueryString += " To_char(t.cnbrkscripcode) cnbrkscripcode,";
                            QueryString += " To_char(t.cnbrkmemberccm) cnbrkmemberccm,";
                            QueryString += " To_char(t.cnbrkinstrumentshortname) cnbrkinstrumentshortname,";
                            QueryString += " To_char(t.cnbrkexpirydate, 'dd/mm/yyyy') cnbrkexpirydate,";
                            QueryString += " To_char(t.cnbrkstrikerate) cnbrkstrikerate,";
                            QueryString += " To_char(t.cnbrkoptiontype) cnbrkoptiontype,";
                            QueryString += " To_char(t.cnbrkbuyorsell) cnbrkbuyorsell,";
                            QueryString += " To_char(t.cnbrkopencloseflag) cnbrkopencloseflag,";
                            QueryString += " To_char(t.cnbrkinstrumenttype) cnbrkinstrumenttype,";
                            QueryString += " To_char(t.cnbrktradename) cnbrktradename,";
                            QueryString += " To_char(t.cnbrktradequantity) cnbrktradequantity,";
                            QueryString += " To_char(t.cnbrktraderate) cnbrktraderate,";
                            QueryString += " To_char(t.cnbrkmarketrate) cnbrkmarketrate,";
                            QueryString += " To_char(t.cnbrkstampcharges) cnbrkstampcharges,";
                            QueryString += " To_char(t.cnbrkstt) cnbrkstt,";
                            QueryString += " To_char(t.cnbrkbrokerage) cnbrkbrokerage,";
                            QueryString += " To_char(t.cnbrkNETBROKERAGE) cnbrkNETBROKERAGE,";
                            QueryString += " To_char(t.cnbrkservicetax) cnbrkservicetax,";
                            QueryString += " To_char(t.cnbrkBBBP) cnbrkBBBP,";
                            QueryString += " To_char(t.cnbrkroundinglossgain) cnbrkroundinglossgain,";
                            QueryString += " To_char(t.cnbrkguratentransactioncharge) cnbrkguratentransactioncharge,";
                            QueryString += " To_char(t.cnbrkguratentransactionrate) cnbrkguratentransactionrate,";
                            QueryString += " To_char(t.cnbrkif) cnbrkif,";
                            QueryString += " To_char(t.cnbrksbcess) cnbrksbcess,";
                            QueryString += " To_char(t.cnbrkeducess) cnbrkeducess,";
                            QueryString += " To_char(t.cnbrktransactioncharge) cnbrktransactioncharge,";
                            QueryString += " To_char(t.cnbrkbrokeragetype) cnbrkbrokeragetype,";
                            // Zero charge amounts become an empty string before conversion, so
                            // callers see a blank instead of 0. Non-zero amounts come through as
                            // text.
                            QueryString += " To_char(CASE WHEN t.cnbrkchargeamount = 0 THEN '' ELSE t.cnbrkchargeamount END) cnbrkchargeamount, ";
                            QueryString += " To_char(t.cnbroksebiturnovertax) cnbroksebiturnovertax ";
                            QueryString += " FROM vwcontrolclient t WHERE 1=1 ";
                            QueryString += " AND vcnbrkfirmnumber = " + CurrUserObj.FirmNumber + "";

                            // Same cnbrksofrnumber choice as the other branches: the first cell of
                            // the first page row when lcOownCode is empty, otherwise the escaped
                            // and quoted code.
                            if (String.IsNullOrEmpty(lcOownCode))
                            {
                                QueryString += " and cnbrksofrnumber =  " + ds.Tables[0].Rows[0][0]?.ToString() + "";
                            }
                            else
                            {
                                QueryString += " and cnbrksofrnumber =  '" + SafeSqlText(lcOownCode) + "'";
                            }
                            QueryString += " and cnbrkcurrencycode in ('INR')";
                            QueryString += " and cnbrkmarketcategoryname in ('DERIVATIVES','OTC DERIVATIVES')";
                            QueryString += " and cnbrkdenominationcode in ('INR')";
                            QueryString += " and cnbrkscripcode in ('PUTNF','CALNF','PUTBK','CALBK','FUTNF','FUTBK')";
                            QueryString += " and cnbrkinstrumenttype in ('PUTNF','CALNF','PUTBK','CALBK','FUTNF','FUTBK')";
                            QueryString += " ORDER BY cnbrkofrcode,cnbrkcontractclosedate,cnbrktradename";
                            // As in the other branches, the detail table is fetched through
                            // dalLDClassLibrary and appended after the paged tables.
                            dtparent = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(QueryString, true);
                            ds.Tables.Add(dtparent);
                        }
                    }
                    else
                    {
                        // Default branch: uses the same counting rule as FIXBROW. Its first query
                        // then returns every view column plus recordnumber_out and CHARGECOUNT,
                        // paged in the same three ways.
                        if (vRecordnumber == null && AllRecords == false)
                        {
                            QueryString = " SELECT COUNT(*) AS TOTAL FROM vwcontrolclient t WHERE vcnbrkfirmnumber= " + CurrUserObj.FirmNumber + "";
                            dtrecordcount = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(QueryString, true);
                            if (dtrecordcount.Rows.Count > 0)
                                Count = Convert.ToInt32(dtrecordcount.Rows[0][0]);
                            DataSet brokMax = new dalNormalBrokerage(this.CurrUserObj).GetNormalBrokerageOtherDetails();
                            if (brokMax.Tables[0].Rows.Count > 0)
                                MaxBrok = Convert.ToDouble(brokMax.Tables[0].Rows[0][0]);
                        }
                        // Selects every view column. As a result, the first cell later used to
                        // filter the detail query is whatever column the view defines first.
                        QueryString = " SELECT t.*, ";
                        QueryString += " recordnumber_out ";
                        // Same CHARGECOUNT subquery as the BROKNOW first query.
                        QueryString += " ,(Select Count(*) from vwcontrolclient a Group By a.cnbrkofrnumber) as CHARGECOUNT";
                        QueryString += " FROM vwcontrolclient t WHERE 1 = 1" +
                            "";
                        QueryString += " AND vcnbrkfirmnumber = " + CurrUserObj.FirmNumber + "";
                        // Without a record number, rows are sorted by recordnumber_out, so the
                        // first 500 have the lowest record numbers. The next page can then be
                        // requested as a BETWEEN window.
                        if (vRecordnumber == null)
                        {
                            QueryString += " ORDER BY recordnumber_out ";
                            if (AllRecords == false)
                            {
                                QueryString += " OFFSET 0 ROWS FETCH NEXT 500 ROWS ONLY";
                            }
                        }
                        else
                        {
                            if (SearchRecord == true)
                            {
                                // The search matches CNBROKCODE against the escaped lcOownCode.
                                // Because that code is non-empty, it also pins the detail query's
                                // cnbrksofrnumber filter.
                                QueryString += " AND t.CNBROKCODE='" + SafeSqlText(lcOownCode) + "' ";
                            }
                            else
                            {
                                // Same inclusive window as FIXBROW: vRecordnumber 1 gives
                                // recordnumber_out values 1 through 501.
                                QueryString += " AND recordnumber_out BETWEEN " + vRecordnumber + " AND " + vRecordnumber + "+500 ";
                            }
                        }
                        dbCommand = objLDDB.GetSqlStringCommand(QueryString);
                        string sqlCommand = "BROKERAGELOADDATA" + "";
                        // Records an option-history entry named BROKERAGELOADDATA before
                        // execution, with its own numeric argument. The appended empty string
                        // leaves the name unchanged.
                        new dalLDClassLibrary(this.CurrUserObj).OptionHistory("Menu to Table Direct Load", sqlCommand, 15, "Query", "", "", 0, true, 1);
                        DBHelper.AddCursor(ref dbCommand, "result_set_1");
                        DBHelper.AddCursor(ref dbCommand, "result_set_2");
                        ds = objLDDB.ExecuteDataSet(dbCommand);
                        // The detail query runs only when the first query returned rows.
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            QueryString = "";
                            QueryString += " SELECT To_char(t.cnbrkindividualcorporate) cnbrkindividualcorporate,";
                            QueryString += " To_char(t.cnbrksubcorporate) cnbrksubcorporate,";
                            QueryString += " To_char(t.cnbrksubcorporate2) cnbrksubcorporate2,";
                            QueryString += " To_char(t.cnbrkcode) cnbrkcode,";
                            QueryString += " To_char(t.cnbrkfullname) cnbrkfullname,";
                            QueryString += " To_char(t.cnbrkarea) cnbrkarea,";
                            QueryString += " To_char(t.cnbrkzone) cnbrkzone,";
                            QueryString += " To_char(t.cnbrkregion) cnbrkregion,";
                            QueryString += " To_char(t.cnbrkmarketcategoryname) cnbrkmarketcategoryname,";
                            QueryString += " To_char(t.cnbrksofrnumber) cnbrksofrnumber,";
                            QueryString += " To_char(t.cnbrkmoneysettnumber) cnbrkmoneysettnumber,";
                            QueryString += " To_char(t.cnbrkbrokgroup) cnbrkbrokgroup,";
                            QueryString += " To_char(t.cnbrkcurrencycode) cnbrkcurrencycode,";
                            QueryString += " To_char(t.cnbrkdenominationcode) cnbrkdenominationcode,";
                            QueryString += " To_char(t.cnbrkcontractclosedate, 'dd/mm/yyyy') cnbrkcontractclosedate,";
                            QueryString += " To_char(t.cnbrkscripcode) cnbrkscripcode,";
                            QueryString += " To_char(t.cnbrkmemberccm) cnbrkmemberccm,";
                            QueryString += " To_char(t.cnbrkinstrumentshortname) cnbrkinstrumentshortname,";
                            QueryString += " To_char(t.cnbrkexpirydate, 'dd/mm/yyyy') cnbrkexpirydate,";
                            QueryString += " To_char(t.cnbrkstrikerate) cnbrkstrikerate,";
                            QueryString += " To_char(t.cnbrkoptiontype) cnbrkoptiontype,";
                            QueryString += " To_char(t.cnbrkbuyorsell) cnbrkbuyorsell,";
                            QueryString += " To_char(t.cnbrkopencloseflag) cnbrkopencloseflag,";
                            QueryString += " To_char(t.cnbrkinstrumenttype) cnbrkinstrumenttype,";
                            QueryString += " To_char(t.cnbrktradename) cnbrktradename,";
                            QueryString += " To_char(t.cnbrktradequantity) cnbrktradequantity,";
                            QueryString += " To_char(t.cnbrktraderate) cnbrktraderate,";
                            QueryString += " To_char(t.cnbrkmarketrate) cnbrkmarketrate,";
                            QueryString += " To_char(t.cnbrkstampcharges) cnbrkstampcharges,";
                            QueryString += " To_char(t.cnbrkstt) cnbrkstt,";
                            QueryString += " To_char(t.cnbrkbrokerage) cnbrkbrokerage,";
                            QueryString += " To_char(t.cnbrkNETBROKERAGE) cnbrkNETBROKERAGE,";
                            QueryString += " To_char(t.cnbrkservicetax) cnbrkservicetax,";
                            QueryString += " To_char(t.cnbrkBBBP) cnbrkBBBP,";
                            QueryString += " To_char(t.cnbrkroundinglossgain) cnbrkroundinglossgain,";
                            QueryString += " To_char(t.cnbrkguratentransactioncharge) cnbrkguratentransactioncharge,";
                            QueryString += " To_char(t.cnbrkguratentransactionrate) cnbrkguratentransactionrate,";
                            QueryString += " To_char(t.cnbrkif) cnbrkif,";
                            QueryString += " To_char(t.cnbrksbcess) cnbrksbcess,";
                            QueryString += " To_char(t.cnbrkeducess) cnbrkeducess,";
                            QueryString += " To_char(t.cnbrktransactioncharge) cnbrktransactioncharge,";
                            QueryString += " To_char(t.cnbrkbrokeragetype) cnbrkbrokeragetype,";
                            QueryString += " To_char(CASE WHEN t.cnbrkchargeamount = 0 THEN '' ELSE t.cnbrkchargeamount END) cnbrkchargeamount ";
                            // Here CHARGECOUNT is read from the view's own column, not from the
                            // subquery used by the first query.
                            QueryString += " ,t.CHARGECOUNT ";
                            QueryString += " FROM vwcontrolclient t WHERE 1=1 ";
                            QueryString += " AND vcnbrkfirmnumber = " + CurrUserObj.FirmNumber + "";

                            // Same cnbrksofrnumber choice as the other branches. Because the first
                            // query selects t.*, the empty-code case takes the value from the
                            // view's first column in the first row.
                            if (String.IsNullOrEmpty(lcOownCode))
                            {
                                QueryString += " and cnbrksofrnumber =  " + ds.Tables[0].Rows[0][0]?.ToString() + "";
                            }
                            else
                            {
                                QueryString += " and cnbrksofrnumber =  '" + SafeSqlText(lcOownCode) + "'";
                            }
                            QueryString += " and cnbrkcurrencycode in ('INR')";
                            QueryString += " and cnbrkmarketcategoryname in ('DERIVATIVES','OTC DERIVATIVES')";
                            QueryString += " and cnbrkdenominationcode in ('INR')";
                            QueryString += " and cnbrkscripcode in ('PUTNF','CALNF','PUTBK','CALBK','FUTNF','FUTBK')";
                            QueryString += " and cnbrkinstrumenttype in ('PUTNF','CALNF','PUTBK','CALBK','FUTNF','FUTBK')";
                            // Detail rows are sorted by client code, contract close date and trade
                            // name, the same order FIXBROW uses.
                            QueryString += " ORDER BY cnbrkofrcode,cnbrkcontractclosedate,cnbrktradename";
                            dtparent = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(QueryString, true);
                            ds.Tables.Add(dtparent);
                        }
                    }
                }

            }
            finally
            {
                // Runs whether the query succeeded or threw. The command is null in the Galvetro
                // branch, where none is built.
                if (dbCommand != null)
                    dbCommand.Dispose();
            }

            // Returns the first query's tables, followed by the detail table when rows were found.
            // Galvetro returns either the MasterClientInterest table alone or an empty DataSet.
            return ds;
        }
    }
}
