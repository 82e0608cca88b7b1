/*
 * Computes pay-to-release amounts and the payment rows that go with them. It first checks the
 * bank-voucher, payment-authorise and transfer XML formats against the cheque book master. It then
 * loads payment authorisations from Oracle and rewrites the AUTH_PAY_POA_BUSINESS_PARTY rows for
 * those AMCs inside one transaction. Next it runs one of two margin-funding risk calculations and
 * works out payable, refund and move-out amounts for each row it returns. All shared state lives
 * on loLdcommon: its open connection, its data adapter and gcErrormessage, which must begin with
 * "OK" for success. The connection is closed before every return once it has been found open; on
 * failure the method returns null and the reason is left in gcErrormessage.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using Ldcommon;
using System.Linq;

namespace riskdetails
{
    public partial class riskinfo
    {
        /// <summary>
        /// Returns a DataSet with three tables in this order: the computed risk rows, the
        /// CUSSUBSETPARAMVALUE setup table with one payment row appended per paid entry, and the
        /// bank-voucher format table. It returns null when validation, a callee status or an
        /// exception fails. Parameters read directly here include the three XML file paths,
        /// tnOnlyIntraday, tnIgnoreNriclient, tnProductgroup, tdStartdate, tnOssalesper,
        /// tnIgnoremaxlogic, tnRtgsgeneratechequeno and tcRtgsseries. Most of the others are only
        /// passed on to the risk calculation.
        /// </summary>
        public DataSet Paytoreleasenormal(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage,
                                         double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance,
                                         double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup,
                                         Ldcommon.ldclasslibrary loLdcommon, int tnLoginfirm, string tcSeries, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate,
                                         int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, DateTime tdCommoditydate, string tcComFirmnumber, double tnSchemeper, int tnDelayedpaycharges, int tnDpcharges, DateTime tdDpstartdate, DateTime tdDpenddate, double tnBentopoolcharge,
                                         double tnIntercharge, double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int tnIgnoremaxlogic, int tnRtgsgeneratechequeno, string tcBankvouchxmlfile, string tcRtgsseries, int tnExcludepoa, Ldcommon.ldclasslibrary loAldeRia, Ldcommon.ldclasslibrary loLdmasters, string tcPayxmlfile,
                                         string tcPaytrfxmlfile, int tnOnlyIntraday, int tnSpanchargecode, int tnFuturereceipt, int tnExcludesuspendedscrip, DateTime tdSpandate, int tnIgnorePoabenefitflag,
                                         int tnTransfermodeclearance, int tnIgnoreAdhoc, int tnIgnorecusaaccount, int tnAboveage, int tnIgnoreNriclient, int tnIgnorePoavaluation, int tnDeducttodayqty, DateTime tdPoadate)
        {
            // lcSelectsql always holds the SQL text built most recently. The catch block writes it
            // to the error log, so a failure can be traced to the statement being prepared or run
            // at that moment.
            string lcSelectsql = string.Empty;
            DataTable loDatatable = new DataTable();
            DataSet loDs = new DataSet();
            DataTable loBankvouchtable = new DataTable();
            // Declared outside the try block so the catch block can roll back a transaction that
            // was started but never committed.
            OracleTransaction loTrans = null;
            try
            {
                // The caller must have opened gcConn already; this method never opens it. In this
                // single case it returns without touching the connection.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection is not open for backend process";
                    return null;
                }
                // A 32-bit process on a 64-bit operating system is rejected here, and the
                // connection is closed before returning.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "Please run the application in x64 mode";

                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return null;
                    }
                }

                // Single quotes are doubled so the firm number can be placed inside the SQL string
                // literals below; a null firm number becomes an empty string. For example, A'B
                // becomes A''B.
                string lcFirmnumber = (loLdcommon.gcFirmnumber ?? string.Empty).Replace("'", "''");
                // These settings are shared by all three XML reads. DTDs are ignored and no
                // external resources are resolved while the files are loaded.
                XmlReaderSettings loXmlsettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };

                // The cheque book master reports its status through loLdcommon.gcErrormessage, so
                // the status check that follows reads that shared field rather than a return
                // value.
                DataTable loChqbook = loLdmasters.getChqbook(1, 1, "BANK", "", "", loLdcommon);

                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                // The voucher-format table takes its columns from the XML file itself. The code
                // below expects formtype, tomaxamt and todisvalue columns to be present.
                using (XmlReader loXmlreader = XmlReader.Create(tcBankvouchxmlfile, loXmlsettings))
                {
                    loBankvouchtable.ReadXml(loXmlreader);
                }

                // Each voucher-format row must pass three checks. Its formtype must not be blank.
                // Its tomaxamt must not be zero. A non-zero tomaxamt must lie within the frmaxamt
                // to toamt range of at least one selected cheque book row with the same formtype.
                // Example: tomaxamt 50000 passes against a row with range 10000 to 100000, but
                // fails if the only row of that formtype covers 60000 to 100000.
                for (int i = 0; i <= loBankvouchtable.Rows.Count - 1; i++)
                {
                    if (string.IsNullOrEmpty(Convert.ToString(loBankvouchtable.Rows[i]["formtype"])))
                    {
                        loLdcommon.gcErrormessage = "Bank Voucher Format is Blank.";

                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return null;
                    }
                    else if (Convert.ToInt64(loBankvouchtable.Rows[i]["tomaxamt"]) != 0)
                    {
                        // llValidate starts as true, meaning no covering range has been found yet.
                        // The first cheque book range that contains tomaxamt clears it and ends
                        // the search.
                        bool llValidate = true;
                        // The formtype is placed directly inside the DataTable filter expression;
                        // only selected cheque book rows with that formtype are considered.
                        DataRow[] loChqbookrow = loChqbook.Select("selected = 1 AND formtype = '" + loBankvouchtable.Rows[i]["FORMTYPE"] + "'");

                        for (int j = 0; j <= loChqbookrow.Length - 1; j++)
                        {
                            if (Convert.ToDouble(loBankvouchtable.Rows[i]["tomaxamt"]) >= Convert.ToDouble(loChqbookrow[j]["frmaxamt"]))
                            {
                                if (Convert.ToDouble(loBankvouchtable.Rows[i]["tomaxamt"]) <= Convert.ToDouble(loChqbookrow[j]["toamt"]))
                                {
                                    llValidate = false;
                                    break;
                                }
                            }
                        }

                        if (llValidate)
                        {
                            loLdcommon.gcErrormessage = "Please Check Your Cheque Book Master Form Format And Bank Voucher Format to max Amount";

                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }

                            return null;
                        }
                    }
                    else if (Convert.ToInt64(loBankvouchtable.Rows[i]["tomaxamt"]) == 0)
                    {
                        loLdcommon.gcErrormessage = "To Max Amount Is Blank.";

                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return null;
                    }
                    // Reached only for a row that passed every check, and only if all earlier rows
                    // passed too, because any failure returns at once. todisvalue starts equal to
                    // tomaxamt.
                    loBankvouchtable.Rows[i]["todisvalue"] = loBankvouchtable.Rows[i]["tomaxamt"];
                }

                // Keying on FORMTYPE lets a voucher format be found later by the authorisation's
                // ttype. If the XML contains two rows with the same formtype, this assignment
                // throws and control goes to the catch block.
                loBankvouchtable.PrimaryKey = new[] { loBankvouchtable.Columns["FORMTYPE"] };

                DataTable loPayxml = new DataTable();
                using (XmlReader loXmlreader = XmlReader.Create(tcPayxmlfile, loXmlsettings))
                {
                    loPayxml.ReadXml(loXmlreader);
                }

                // Exactly two rows are required because the format choice later reads them by
                // position. Row 0 is used for NEFT and RTGS, row 1 for any other transfer type.
                if (loPayxml.Rows.Count != 2)
                {
                    loLdcommon.gcErrormessage = "Please Check Your Payment Authorise From Format In Bank Voucher Format. With Count " + Convert.ToString(loPayxml.Rows.Count);

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                // The transfer-format table is used in two ways. Its selected rows supply fraucode
                // for a formtype, and a formtype match against any of its rows turns a payment
                // into IMPS.
                DataTable loPaytrfxml = new DataTable();
                using (XmlReader loXmlreader = XmlReader.Create(tcPaytrfxmlfile, loXmlsettings))
                {
                    loPaytrfxml.ReadXml(loXmlreader);
                }

                DataTable loBankformattable = new DataTable();

                // Builds one row per AMC and formtype, with a DPMODE label taken from
                // APPBANK.aptype: B gives CHQVOUCH, E gives NEFT, R gives RTGS, U gives UPI. Any
                // other code gives LEGACY, including the NVL default BLANKT used when the right
                // outer join finds no APPBANK row.
                lcSelectsql = lcSelectsql + "SELECT r.AMC AS AMC, r.FORMTYPE AS FORMTYPE, ";
                lcSelectsql = lcSelectsql + "(CASE WHEN r.aptype = 'B' THEN 'CHQVOUCH' WHEN r.aptype = 'E' THEN 'NEFT' WHEN r.aptype = 'R' THEN 'RTGS' WHEN r.aptype = 'U' THEN 'UPI' ELSE 'LEGACY' END) AS DPMODE ";
                lcSelectsql = lcSelectsql + "FROM (SELECT b.amc, NVL(a.aptype,'BLANKT') AS aptype, mul.formtype FROM APPBANK a RIGHT OUTER JOIN auth_bill_mst b ON (b.autho_no = a.aautho_no) ";
                lcSelectsql = lcSelectsql + "INNER JOIN multibankmst mul ON (mul.amc = b.amc ";
                lcSelectsql = lcSelectsql + "AND mul.firmnumber = '" + lcFirmnumber + "') ";
                // Only authorisations that still have open RD/AUTH credit entries for the firm are
                // kept. Their master authorisation must also carry an RBM entry.
                lcSelectsql = lcSelectsql + "WHERE b.autho_no IN (SELECT DISTINCT autho_no FROM accountcr WHERE otrantyp = 'RD' AND acccode = 'AUTH' AND instno = 'AUTH' ";
                lcSelectsql = lcSelectsql + "AND firmnumber = '" + lcFirmnumber + "' AND accountcr_cldate IS NULL) ";
                lcSelectsql = lcSelectsql + "AND b.mauth_no IN (SELECT autho_no FROM accountcr WHERE acccode = 'AUTH' AND instno = 'AUTH' AND mcode = 'RBM' ";
                lcSelectsql = lcSelectsql + "AND firmnumber = '" + lcFirmnumber + "') ";

                // When only intraday is requested, an intraday = 1 condition is added to the outer
                // WHERE clause, after the RBM subquery.
                if (tnOnlyIntraday == 1)
                {
                    lcSelectsql = lcSelectsql + "and intraday = 1 ";
                }

                // Any AMC that already appears as an ACCOUNTCR_CODE on RD/AUTH entries for the
                // firm is left out.
                lcSelectsql = lcSelectsql + "AND b.amc NOT IN (SELECT DISTINCT ACCOUNTCR_CODE FROM ACCOUNTCR WHERE OTRANTYP = 'RD' AND ACCCODE = 'AUTH' AND INSTNO = 'AUTH' ";
                lcSelectsql = lcSelectsql + "AND firmnumber = '" + lcFirmnumber + "')) r";

                // The data adapter is stored on loLdcommon and replaced for each query, so it
                // always refers to the latest fill.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSelectsql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loBankformattable);

                DataTable loCusaSetup = new DataTable();

                // Reads the CAUTP setup values for usermst. An accesscode shorter than 7
                // characters gives a blank ACCOUNTCR_CODE; one shorter than 8 gives an empty
                // USER_CODE. Otherwise the trimmed value is left-padded to 8. Example: a
                // 7-character accesscode gets ACCOUNTCR_CODE from LPAD of cussubsetnumber and an
                // empty USER_CODE.
                lcSelectsql = "SELECT DISTINCT (CASE WHEN TRIM(accesscode) IS NULL THEN '       ' ELSE TRIM(accesscode) END) AS DATASET_CODE , (CASE WHEN length(accesscode) < 7 THEN ' ' ELSE LPAD(TRIM(cussubsetnumber), 8) END) ACCOUNTCR_CODE, (CASE WHEN TRIM(cussubsetnumber) IS NULL THEN '       ' ELSE TRIM(cussubsetnumber) END) AS CUSSUBSETNUMBER, (CASE WHEN LENGTH(accesscode)<8 THEN '' ELSE LPAD(TRIM(accesscode),8) END) AS USER_CODE, (LENGTH(accesscode)) as len FROM CUSSUBSETPARAMVALUE ";
                lcSelectsql = lcSelectsql + "WHERE tablename = 'usermst' AND fieldname IN ('CAUTP')";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSelectsql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loCusaSetup);

                // The table is renamed because it goes into the returned DataSet. It also serves
                // as the schema for the payment rows built in the loop below.
                loCusaSetup.TableName = "CUSSUBSETPARAMVALUE";

                DataTable loPoavaluation = new DataTable();

                // Loads POA valuation per scrip from MARKETMAKINGMST rows of type POA-CASH that
                // have no date or a date on or before tdStartdate. ITEM_POA_VALUE sums
                // SCRIP_POA_VALUE across the five item keys. Example: an item with two scrips
                // valued 10 and 15 shows 25 on both rows. With product grouping, product types 0
                // and 1 are dropped, and only scrips matching the listed SPANDATAFEED scrip names
                // are kept.
                if (tnProductgroup == 1)
                {
                    lcSelectsql = "SELECT DAT.DOCISITEM AS ORIGINAL_ITEM, DAT.CUSTYPEUSD AS ORIGINAL_CUSTYPEUSD, DAT.PRODTYPEUSD AS ORIGINAL_PRODTYPEUSD, DAT.BDRCODEUSD AS ORIGINAL_BDRCODEUSD, DAT.CLICATUSD AS ORIGINAL_CLICATUSD, DAT.SCRIP_CODE, ";
                    lcSelectsql = lcSelectsql + "DAT.X AS SCRIP_POA_VALUE, DAT.POALOT AS SCRIP_POA_LOT, (SUM(DAT.X) OVER (PARTITION BY DAT.DOCISITEM,DAT.CUSTYPEUSD,DAT.PRODTYPEUSD,DAT.BDRCODEUSD,DAT.CLICATUSD)) AS ITEM_POA_VALUE, DAT.POALOT AS ITEM_POA_LOT FROM (";
                    lcSelectsql = lcSelectsql + "SELECT C.DOCISITEM, C.CUSTYPEUSD, D.PRODTYPEUSD, D.BDRCODEUSD, C.CLICATUSD, CAST(E.SCRIP_CODE AS CHAR(17)) AS SCRIP_CODE, F.SPANMARKETPER AS X, F.SPANLOT AS POALOT FROM CUSMST C INNER JOIN ARTICLE D ON (C.DOCISITEM = D.DOCISITEM AND D.PRODTYPEUSD NOT IN ('0','1')) ";
                    lcSelectsql = lcSelectsql + "INNER JOIN BDSCRIPMST E ON (E.DOCISITEM = C.DOCISITEM) INNER JOIN MARKETMAKINGMST F ON (E.BDRCODEUSD = F.BDRCODEUSD AND E.SCRIP_CODE = F.SCRIP_CODE AND E.FIRMNUMBER = F.FIRMNUMBER) ";
                    lcSelectsql = lcSelectsql + "WHERE E.FIRMNUMBER = '" + lcFirmnumber + "' ";
                    lcSelectsql = lcSelectsql + "AND F.TYPE = 'POA-CASH' AND (F.TRANSACTION_DATE IS NULL OR TO_DATE(F.TRANSACTION_DATE,'DD/MM/YYYY') <= TO_DATE('" + tdStartdate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')";
                    lcSelectsql = lcSelectsql + ")";
                    lcSelectsql = lcSelectsql + ") DAT INNER JOIN (SELECT DISTINCT (CAST(SPANDATAFEED.SPAN_FILE_NO AS CHAR(17))) PROD_SCRIP_CODE_SPAN FROM SPANDATAFEED WHERE UPPER(SCRIP_NAME) IN ('NIF50','BNF50','NIF500')) MST ";
                    lcSelectsql = lcSelectsql + "ON DAT.SCRIP_CODE = MST.PROD_SCRIP_CODE_SPAN ORDER BY ORIGINAL_ITEM";
                }
                else
                {
                    lcSelectsql = "SELECT DAT.DOCISITEM AS ORIGINAL_ITEM, DAT.CUSTYPEUSD AS ORIGINAL_CUSTYPEUSD, DAT.PRODTYPEUSD AS ORIGINAL_PRODTYPEUSD, DAT.BDRCODEUSD AS ORIGINAL_BDRCODEUSD, DAT.CLICATUSD AS ORIGINAL_CLICATUSD, DAT.SCRIP_CODE, ";
                    lcSelectsql = lcSelectsql + "DAT.X AS SCRIP_POA_VALUE, DAT.POALOT AS SCRIP_POA_LOT, (SUM(DAT.X) OVER (PARTITION BY DAT.DOCISITEM,DAT.CUSTYPEUSD,DAT.PRODTYPEUSD,DAT.BDRCODEUSD,DAT.CLICATUSD)) AS ITEM_POA_VALUE, DAT.POALOT AS ITEM_POA_LOT FROM (";
                    lcSelectsql = lcSelectsql + "SELECT C.DOCISITEM, C.CUSTYPEUSD, D.PRODTYPEUSD, D.BDRCODEUSD, C.CLICATUSD, CAST(E.SCRIP_CODE AS CHAR(17)) AS SCRIP_CODE, F.SPANMARKETPER AS X, F.SPANLOT AS POALOT FROM CUSMST C INNER JOIN ARTICLE D ON (C.DOCISITEM = D.DOCISITEM) ";
                    lcSelectsql = lcSelectsql + "INNER JOIN BDSCRIPMST E ON (E.DOCISITEM = C.DOCISITEM) INNER JOIN MARKETMAKINGMST F ON (E.BDRCODEUSD = F.BDRCODEUSD AND E.SCRIP_CODE = F.SCRIP_CODE AND E.FIRMNUMBER = F.FIRMNUMBER) ";
                    lcSelectsql = lcSelectsql + "WHERE E.FIRMNUMBER = '" + lcFirmnumber + "' ";
                    lcSelectsql = lcSelectsql + "AND F.TYPE = 'POA-CASH' AND (F.TRANSACTION_DATE IS NULL OR TO_DATE(F.TRANSACTION_DATE,'DD/MM/YYYY') <= TO_DATE('" + tdStartdate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')";
                    lcSelectsql = lcSelectsql + ")";
                    lcSelectsql = lcSelectsql + ") DAT ORDER BY ORIGINAL_ITEM";
                }
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSelectsql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loPoavaluation);

                // The key is set so that each computed row can be looked up by its amc and item in
                // the loop below.
                loPoavaluation.PrimaryKey = new[] { loPoavaluation.Columns["amc"], loPoavaluation.Columns["item"] };

                DataTable loOrignalpaybusinesspartytable = new DataTable();

                // Builds one authorisation row per autp from AUTH credit entries joined to
                // multibankmst. Each autho_no, autp, amc and ztran_val group gives auth_amount as
                // the sum of rounded ztran_val and datef as the earliest credate. The email
                // tran_mode code maps to a transfer type, and REPT_TYPE becomes B for cheque, NEFT
                // or RTGS, U for UPI, and E otherwise.
                lcSelectsql = "SELECT a.* , c.csgst, c.csgst_txn, c.csgst_val, c.cigst, c.cigst_txn, c.cigst_val FROM(";
                lcSelectsql = lcSelectsql + "SELECT mst.AMC AS AUTH_PAY_MST_BUSINESS_NAME, mst.auth_amount, mst.autp AS AUTH_PAY_MST_USER_NO, mst.dpmode AS DPMODE,";
                lcSelectsql = lcSelectsql + "(CASE WHEN mst.TRF_TYPEUSD IN('CHQGNFT', 'CHQVOUCH', 'NEFT','RTGS') THEN 'B'";
                lcSelectsql = lcSelectsql + "WHEN mst.TRF_TYPEUSD in('UPI') THEN 'U'";
                lcSelectsql = lcSelectsql + "ELSE 'E' END) AS REPT_TYPE,mst.TRF_TYPEUSD AS REPT_TRFMODE,mst.datef AS AUTH_PAY_MST_DATEF,mst.amc AS AUTH_PAY_MST_AMC,mst.zero_brok from(";
                lcSelectsql = lcSelectsql + "SELECT d.amc, d.auth_amount, d.autp,a.dpmode AS DPMODE,e.tran_mode, (CASE WHEN e.tran_mode = 'B' THEN 'CHQVOUCH' WHEN e.tran_mode = 'E' THEN 'NEFT' WHEN e.tran_mode = 'R' THEN 'RTGS' WHEN e.tran_mode = 'U' THEN 'UPI' ELSE 'LEGACY' END) AS TRF_TYPEUSD, d.datef, d.ztrans_val,d.zero_brok,";
                // rn = 1 keeps a single row for each autp. The ordering used names only the
                // partition column itself.
                lcSelectsql = lcSelectsql + "ROW_NUMBER() OVER(PARTITION BY d.autp ORDER BY d.autp ASC) AS rn FROM (";
                lcSelectsql = lcSelectsql + "SELECT autho_no, MIN(credate) AS datef, MIN(imptranf) ztrans_val, SUM(ROUND(ztran_val, 2)) auth_amount, autp, amc,ztran_val zero_brok FROM (";
                lcSelectsql = lcSelectsql + "SELECT a.autho_no, a.credate, TO_NUMBER(a.imptran) AS imptranf, b.amc, b.autp, a.ztran_val FROM accountcr a ";
                lcSelectsql = lcSelectsql + "INNER JOIN multibankmst b ON (a.otran = b.trans AND a.amc = b.amc";
                lcSelectsql = lcSelectsql + " AND a.accountcr_firmnumber = b.multibankmst_firmnumber)";
                lcSelectsql = lcSelectsql + "WHERE a.acccode = 'AUTH' AND a.instno = 'AUTH'";
                lcSelectsql = lcSelectsql + " AND a.accountcr_firmnumber = '" + lcFirmnumber + "'";

                lcSelectsql = lcSelectsql + ") GROUP BY autho_no, autp, amc, ztran_val ) d ";
                lcSelectsql = lcSelectsql + "INNER JOIN usermst a ON(a.autp = d.autp) INNER JOIN username z ON (z.autp = d.autp) ";
                lcSelectsql = lcSelectsql + "INNER JOIN email e ON (e.autho_no = d.autho_no) ) mst ";
                lcSelectsql = lcSelectsql + "WHERE mst.rn = 1 ) a";

                // GST totals come from RD and PD extchrgtran rows. Calculation types 1, 3 and 7 go
                // into the CSGST columns and type 2 into the CIGST columns. The totals are
                // left-joined, so an authorisation without GST rows keeps null GST values.
                lcSelectsql = lcSelectsql + "LEFT OUTER JOIN( SELECT GST.TTYPE, SUM(GST.CSGST) CSGST, SUM(GST.TCSGST) CSGST_TXN, SUM(GST.VCSGST) CSGST_VAL, SUM(GST.CIGST) CIGST, SUM(GST.TCIGST) CIGST_TXN,";
                lcSelectsql = lcSelectsql + "SUM(GST.VCIGST) CIGST_VAL FROM (SELECT 'GST' AS TTYPE , (CASE";
                lcSelectsql = lcSelectsql + "WHEN caltypeusd IN (1, 3, 7) THEN charges END) AS CSGST , (CASE WHEN caltypeusd IN (1, 3, 7) THEN txnamount END) AS TCSGST, (CASE WHEN caltypeusd IN (1, 3, 7) THEN totamount END) AS VCSGST ,";
                lcSelectsql = lcSelectsql + "(CASE WHEN caltypeusd = 2 THEN charges END) AS CIGST , (CASE WHEN caltypeusd = 2 THEN txnamount END) AS TCIGST,(CASE WHEN caltypeusd = 2 THEN totamount END) AS VCIGST ";
                lcSelectsql = lcSelectsql + "FROM extchrgtran WHERE autho_no <> '      ' ";
                lcSelectsql = lcSelectsql + "AND otrantyp IN ('RD','PD') ) GST group by gst.TTYPE ) GST ON a.TTYPE = GST.TTYPE";
                lcSelectsql = lcSelectsql + ") c WHERE c.ztransval <> 0";

                // Optionally removes authorisations whose user is an NRI client type in the same
                // firm.
                if (tnIgnoreNriclient == 1)
                {
                    lcSelectsql = lcSelectsql + " AND c.AUTH_PAY_MST_USER_NO NOT IN (SELECT autp FROM usermst WHERE clitypeusd = 'NRI' ";
                    lcSelectsql = lcSelectsql + "AND firmnumber = '" + lcFirmnumber + "')";
                }

                // Keeps only AMCs listed in multibankmst for the firm, also limited to intraday
                // entries when tnOnlyIntraday is 1.
                lcSelectsql = lcSelectsql + " AND c.AUTH_PAY_MST_AMC IN (SELECT amc FROM multibankmst WHERE firmnumber = '" + lcFirmnumber + "' ";

                if (tnOnlyIntraday == 1)
                {
                    lcSelectsql = lcSelectsql + "and intraday = 1 ";
                }

                lcSelectsql = lcSelectsql + ")";
                lcSelectsql = lcSelectsql + " ORDER BY AUTH_PAY_MST_AMC";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSelectsql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loOrignalpaybusinesspartytable);

                // Three parallel lists hold amc, AUTP and datef for each authorisation row. They
                // must stay the same length because they become the array-bound parameters of the
                // delete below. A fourth list collects each distinct amc.
                List<string> lcAuthnolist = new List<string>();
                List<long> loInstamountlist = new List<long>();
                List<DateTime> tdPayoutdatelist = new List<DateTime>();
                List<string> loPoaauthnolist = new List<string>();

                loOrignalpaybusinesspartytable.PrimaryKey = new[] { loOrignalpaybusinesspartytable.Columns["auth_pay_mst_amc"], loOrignalpaybusinesspartytable.Columns["item"] };

                for (int i = 0; i <= loOrignalpaybusinesspartytable.Rows.Count - 1; i++)
                {
                    lcAuthnolist.Add(Convert.ToString(loOrignalpaybusinesspartytable.Rows[i]["auth_pay_mst_amc"]));
                    loInstamountlist.Add(Convert.ToInt64(loOrignalpaybusinesspartytable.Rows[i]["AUTP"]));
                    tdPayoutdatelist.Add(Convert.ToDateTime(loOrignalpaybusinesspartytable.Rows[i]["auth_pay_mst_datef"]));

                    // Before adding an amc, IndexOf checks for it, so loPoaauthnolist keeps each
                    // amc once, in the order it first appears.
                    int llAddamc = loPoaauthnolist.IndexOf(Convert.ToString(loOrignalpaybusinesspartytable.Rows[i]["auth_pay_mst_amc"]));

                    if (llAddamc < 0)
                    {
                        loPoaauthnolist.Add(Convert.ToString(loOrignalpaybusinesspartytable.Rows[i]["auth_pay_mst_amc"]));
                    }
                }

                // With no authorisation rows there is nothing to rebuild or pay, so the method
                // stops before any transaction is started.
                if (loPoaauthnolist.LongCount() == 0)
                {
                    loLdcommon.gcErrormessage = "No Records Found For Consideration With POA.";

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                // One command object is reused for the delete, insert and update, and all three
                // run inside the same transaction.
                OracleCommand loOraclecommand = loLdcommon.gcConn.CreateCommand();

                loOraclecommand.CommandType = CommandType.Text;

                // Everything from here up to Commit runs in this transaction; if anything throws,
                // the catch block rolls it back.
                loTrans = loLdcommon.gcConn.BeginTransaction();
                loOraclecommand.Transaction = loTrans;

                lcSelectsql = "DELETE FROM AUTH_PAY_POA_BUSINESS_PARTY WHERE FIRMNUMBER = '" + lcFirmnumber + "'";

                // The DELETE uses array binding. ODP.NET runs it once for each element, matching
                // each element of the :amc, :autp and :iby arrays by index.
                lcSelectsql = lcSelectsql + " AND ACCOUNTCR_CODE IN (SELECT AMC FROM MULTIBANKMST WHERE autp = :autp AND amc = :amc AND  INTRADAY = :iby )";

                loOraclecommand.CommandText = lcSelectsql;
                loOraclecommand.CommandType = CommandType.Text;
                // BindByName matches parameters by their names in the SQL text rather than by the
                // order in which they are added.
                loOraclecommand.BindByName = true;
                loOraclecommand.ArrayBindCount = Convert.ToInt32(lcAuthnolist.Count());

                // The variable names do not match the bound names. odbValueautp binds :amc to the
                // amc strings, odbValueacccode binds :autp to the AUTP numbers, and
                // odbValuecurrentdate binds :iby to the datef values.
                OracleParameter odbValueautp = new OracleParameter("amc", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter odbValueacccode = new OracleParameter("autp", OracleDbType.Double, 1, ParameterDirection.Input);
                OracleParameter odbValuecurrentdate = new OracleParameter("iby", OracleDbType.Date);

                odbValueautp.Value = lcAuthnolist.ToArray();
                odbValueacccode.Value = loInstamountlist.ToArray();
                odbValuecurrentdate.Value = tdPayoutdatelist.ToArray();

                // Clearing first makes sure no parameter from an earlier use of this command is
                // still attached.
                loOraclecommand.Parameters.Clear();

                var loParams = loOraclecommand.Parameters.Add(odbValueautp);
                loOraclecommand.Parameters.Add(odbValueacccode);
                loOraclecommand.Parameters.Add(odbValuecurrentdate);

                int lnResult = loOraclecommand.ExecuteNonQuery();

                // loPoaauthnolist cannot be empty at this point because of the earlier check, so
                // this block runs on every path that reaches it.
                if (loPoaauthnolist.Count != 0)
                {
                    OracleParameter odbValueacccode2 = new OracleParameter("amc", OracleDbType.Char, 10, ParameterDirection.Input);

                    // Inserts the party rows for each distinct AMC, copying autp and firmnumber
                    // from multibankmst. The payment date is SYSDATE and INSTNO_SCRIP is BILLING.
                    // DATASET_CODE and USER_CODE start blank for the update that follows to fill
                    // in. Each array element inserts as many rows as multibankmst holds for that
                    // amc.
                    lcSelectsql = "INSERT INTO AUTH_PAY_POA_BUSINESS_PARTY (ORIGINAL_AUTP,ORIGINAL_BUSINESS_PARTY,ORIGINAL_PAYMENT_DATE,DATASET_CODE,ACCOUNTCR_CODE,INSTNO_SCRIP,FIRMNUMBER,USER_CODE)";
                    lcSelectsql = lcSelectsql + "SELECT autp,amc,SYSDATE,' ',amc,'BILLING',firmnumber,' ' FROM multibankmst WHERE amc = :amc";

                    loOraclecommand.CommandText = lcSelectsql;
                    loOraclecommand.CommandType = CommandType.Text;
                    loOraclecommand.BindByName = true;
                    loOraclecommand.ArrayBindCount = Convert.ToInt32(loPoaauthnolist.Count());

                    odbValueacccode2.Value = loPoaauthnolist.ToArray();

                    loOraclecommand.Parameters.Clear();
                    var loParams1 = loOraclecommand.Parameters.Add(odbValueacccode2);

                    int lnResult2 = loOraclecommand.ExecuteNonQuery();

                    // This statement sets user_code on the party rows whose accountcr_code equals
                    // a CAUTP dataset code. It uses the matching usermst autp when one is
                    // non-blank, and the setup accesscode otherwise.
                    lcSelectsql = "update auth_pay_poa_business_party set user_code = (case when LENGTH(trim(usernumber))>0 then usernumber else zz.accesscode end) from (";
                    lcSelectsql = lcSelectsql + "select aa.*,b.usernumber  from (SELECT distinct(case when trim(accesscode) is null then '       ' else trim(accesscode) end) as dataset_code , ";
                    lcSelectsql = lcSelectsql + "(case when length(accesscode)<7 then '' else lpad(trim(cussubsetnumber),8) end) accountcr_code ,(case when trim(cussubsetnumber) is null";
                    lcSelectsql = lcSelectsql + "then '       ' else trim(cussubsetnumber) end) as cussubsetnumber ,(case when length(accesscode)<8 then '' else lpad(trim(accesscode),8) end) as user_code,";
                    lcSelectsql = lcSelectsql + "(length(accesscode)) as len,firmnumber FROM CUSSUBSETPARAMVALUE  WHERE tablename = 'usermst' and fieldname in ('CAUTP'))  a left outer join ";
                    lcSelectsql = lcSelectsql + "(select autp as usernumber,firmnumber from usermst where autp in (select autp from auth_pay_poa_business_party))  b ";
                    lcSelectsql = lcSelectsql + "on  (a.firmnumber = b.firmnumber and a.dataset_code <> ' ') where rtrim(a.user_code) = usernumber ) z where auth_pay_poa_business_party.accountcr_code = dataset_code  ";

                    loOraclecommand.CommandText = lcSelectsql;
                    // Parameters are cleared and ArrayBindCount is reset to 0 so the update runs
                    // once as a plain statement. Otherwise it would keep the array binding left
                    // from the insert.
                    loOraclecommand.Parameters.Clear();
                    loOraclecommand.ArrayBindCount = 0;
                    loOraclecommand.CommandType = CommandType.Text;
                    loOraclecommand.ExecuteNonQuery();

                    // Commit happens only after the delete, insert and update have all succeeded.
                    // Once committed, the catch block's rollback check no longer applies.
                    loTrans.Commit();
                }

                // Chooses the risk calculation. MarginFundingriskfactor receives most arguments as
                // passed, plus a few fixed values. RelMarginFundingriskfactor receives a fixed
                // backend name, session 0, a fixed table alias, angle 1 and the firm number from
                // loLdcommon. Both report their status in gcErrormessage.
                if (tnIgnoremaxlogic == 1)
                {
                    loDatatable = MarginFundingriskfactor(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, tnlosspercentage,
                                                             tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate, tcMainstring, tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance,
                                                             tnOssalesper, tnClearStocks, tcFirmFilter, tcExchangeFilter, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup,
                                                             loLdcommon, tnLoginfirm, 0, tnFuturereceipt, tnExcludesuspendedscrip, tdSpandate, tnIgnorePoabenefitflag,
                                                             tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate,
                                                             tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tnTransfermodeclearance, true, tnIgnoreAdhoc, 0, false, "", tnIgnorecusaaccount, tnAboveage, tnIgnorePoavaluation, tnDeducttodayqty, tdPoadate);
                }
                else
                {
                    loDatatable = RelMarginFundingriskfactor("MARGINFUNDING", 0, "Margin_Funding_Summary_2018", tnHaircut, tdStartdate, tnlosspercentage,
                                                                                                tnProfitpercentage, tnExcludevb, 1, tdCashpayindate, tdFopayindate, "", tcMainstring, false, tnIgnorespan, tnClearbalance,
                                                                                                tnOssalesper, tnClearStocks, tcFirmFilter, "", "", loLdcommon.gcFirmnumber, tnBalancemargin, tnProductgroup,
                                                                                                tnClitypeusd, tnProdtypeusd, tnBdrcodeusd, tnClicatusd, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate,
                                                                                                tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tdCommoditydate, tcComFirmnumber, tnSchemeper,
                                                                                                 loLdcommon, tnDelayedpaycharges, tnDpcharges, tdDpstartdate, tdDpenddate, tnBentopoolcharge, tnIntercharge, tnOffmarket, tdMarketdate, tnInpercentage, tnBothside,
                                                                                                 tnPerscriponlyonce, tcDematfilter, tnExcludepoa, 0, tnLoginfirm, true, tnSpanchargecode, tnFuturereceipt, tdSpandate, "", tnIgnorecusaaccount, tnIgnorePoabenefitflag, tnAboveage, tnDeducttodayqty, tdPoadate);
                }

                // The connection is closed before the callee's status is checked. Everything after
                // this point works only on in-memory tables.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // The risk calculation must leave a status starting with OK; any other status is
                // returned to the caller unchanged, together with null.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    return null;
                }
                else
                {
                    // Adds the output columns that the per-row loop fills in, before any row is
                    // read.
                    DataColumn loColpayamt = loDatatable.Columns.Add("PAYABLE_AMOUNT", typeof(double));
                    DataColumn loColdpmode = loDatatable.Columns.Add("DPMODE", typeof(string));
                    DataColumn loColautp = loDatatable.Columns.Add("AUTP", typeof(long));
                    DataColumn loColotype = loDatatable.Columns.Add("OTYPE", typeof(string));
                    DataColumn loColTranstyp = loDatatable.Columns.Add("TRANSTYPE", typeof(string));
                    DataColumn loColpaymode = loDatatable.Columns.Add("PAYMODE", typeof(string));
                    loDatatable.Columns.Add("auth_pay_mst_datef", typeof(string));

                    // The loop runs backwards because rows with a zero AUTH_AMOUNT are deleted. A
                    // deleted Added row is removed at once, which would shift later indexes in a
                    // forward loop.
                    for (int i = loDatatable.Rows.Count - 1; i >= 0; i--)
                    {
                        // The POA valuation row for the same amc and item, when found, supplies
                        // dpmode.
                        DataRow loPoavalrow = loPoavaluation.Rows.Find(new object[] { loDatatable.Rows[i]["amc"], loDatatable.Rows[i]["item"] });

                        if (loPoavalrow != null)
                        {
                            loDatatable.Rows[i]["dpmode"] = loPoavalrow["dpmode"];
                        }

                        // The matching authorisation row supplies the amount, pay mode, date and
                        // transfer type. When it is null, the fields below fall back to empty
                        // strings or 0.
                        DataRow loBankvouchrow = loOrignalpaybusinesspartytable.Rows.Find(new object[] { loDatatable.Rows[i]["amc"], loDatatable.Rows[i]["item"] });

                        if (loBankvouchrow != null)
                        {
                            loDatatable.Rows[i]["AUTH_AMOUNT"] = loBankvouchrow["auth_amount"];
                            loDatatable.Rows[i]["PAYMODE"] = loBankvouchrow["PAYMODE"];
                            loDatatable.Rows[i]["auth_pay_mst_datef"] = loBankvouchrow["auth_pay_mst_datef"];
                        }

                        // lnPaydate is the other charges grossed up by tnOssalesper percent.
                        // PAYABLE_AMOUNT is the equity margin minus that figure minus the span
                        // net-day loss. Example: charges 1000 at 18 gives 1180; with equity margin
                        // 5000 and span loss 300, the payable amount is 3520.
                        double lnPaydate = Convert.ToDouble(loDatatable.Rows[i]["zother_charges"]) + (Convert.ToDouble(loDatatable.Rows[i]["zother_charges"]) * tnOssalesper) / 100;

                        loDatatable.Rows[i]["PAYABLE_AMOUNT"] = Convert.ToDouble(loDatatable.Rows[i]["zequity_margin"]) - lnPaydate - Convert.ToDouble(loDatatable.Rows[i]["span_netdayloss"]);

                        // Only when both PnL and the payable amount are negative does lnNetLoss
                        // start as the less negative of the two. Example: PnL -800 and payable
                        // -500 give -500; in every other case it starts at 0.
                        double lnNetLoss = 0.0;

                        if (Convert.ToDouble(loDatatable.Rows[i]["ztotal_pnl"]) < 0)
                        {
                            if (Convert.ToDouble(loDatatable.Rows[i]["PAYABLE_AMOUNT"]) < 0)
                            {
                                lnNetLoss = Convert.ToDouble(loDatatable.Rows[i]["ztotal_pnl"]) < Convert.ToDouble(loDatatable.Rows[i]["PAYABLE_AMOUNT"]) ? Convert.ToDouble(loDatatable.Rows[i]["PAYABLE_AMOUNT"]) : Convert.ToDouble(loDatatable.Rows[i]["ztotal_pnl"]);
                            }
                        }

                        // When the absolute value of payable plus PnL is at most
                        // ztotal_clear_value, the clear value is added to lnNetLoss; otherwise
                        // nothing is added. Example: payable -500 and PnL -800 give 1300; with a
                        // clear value of 2000, lnNetLoss becomes -500 + 2000 = 1500.
                        double lnPnlvalue = Math.Abs(Convert.ToDouble(loDatatable.Rows[i]["PAYABLE_AMOUNT"]) + Convert.ToDouble(loDatatable.Rows[i]["ztotal_pnl"]));

                        if (lnPnlvalue <= Convert.ToDouble(loDatatable.Rows[i]["ztotal_clear_value"]))
                        {
                            lnNetLoss = lnNetLoss + Convert.ToDouble(loDatatable.Rows[i]["ztotal_clear_value"]);
                        }
                        else if (lnPnlvalue >= Convert.ToDouble(loDatatable.Rows[i]["ztotal_clear_value"]))
                        {
                            lnNetLoss = lnNetLoss + 0;
                        }
                        else
                        {
                            lnNetLoss = lnNetLoss + Convert.ToDouble(loDatatable.Rows[i]["dpmode"]);
                        }

                        // Only a negative result overwrites ZMARGIN_SHORTFALL, using its absolute
                        // value. Otherwise the column keeps the value set by the risk calculation.
                        if (lnNetLoss < 0)
                        {
                            loDatatable.Rows[i]["ZMARGIN_SHORTFALL"] = Math.Abs(lnNetLoss);
                        }

                        // lnNetLoss is replaced by the smaller of AUTH_AMOUNT and
                        // ZMARGIN_SHORTFALL, so the authorised amount caps the shortfall. Example:
                        // authorised 1000 and shortfall 700 give 700.
                        lnNetLoss = Convert.ToDouble(loDatatable.Rows[i]["AUTH_AMOUNT"]) < Convert.ToDouble(loDatatable.Rows[i]["ZMARGIN_SHORTFALL"]) ? Convert.ToDouble(loDatatable.Rows[i]["AUTH_AMOUNT"]) : Convert.ToDouble(loDatatable.Rows[i]["ZMARGIN_SHORTFALL"]);

                        // The balance margin is the blocked refund margin times the refund
                        // percentage. With a positive tnOssalesper, the charges times the same
                        // percentage are taken off. Example: 10000 at 50 gives 5000; charges of
                        // 1000 bring it down to 4500.
                        double lnBalanceMargin = Convert.ToDouble(loDatatable.Rows[i]["ZBLOCKED_REF_MARGIN"]) * Convert.ToDouble(loDatatable.Rows[i]["ZREFUND_PERCENT"]) / 100;

                        if (tnOssalesper > 0)
                        {
                            lnBalanceMargin = lnBalanceMargin + -(Convert.ToDouble(loDatatable.Rows[i]["zother_charges"]) * Convert.ToDouble(loDatatable.Rows[i]["ZREFUND_PERCENT"]) / 100);
                        }

                        // zPaymoveout starts from the capped amount before the span limit is
                        // applied, so the move-out check below works on the uncapped figure.
                        double zPaymoveout = lnNetLoss;

                        // The refund is reduced so that ZSPAN minus the refund does not fall below
                        // the balance margin. It becomes ZSPAN minus the balance when that is
                        // positive, or 0 otherwise. Example: ZSPAN 5000, balance 4500 and amount
                        // 700 give 4300 < 4500, so the refund is 500.
                        if (Convert.ToDouble(loDatatable.Rows[i]["ZSPAN"]) - lnNetLoss < lnBalanceMargin)
                        {
                            if (Convert.ToDouble(loDatatable.Rows[i]["ZSPAN"]) > lnBalanceMargin)
                            {
                                lnNetLoss = Convert.ToDouble(loDatatable.Rows[i]["ZSPAN"]) - lnBalanceMargin;
                            }
                            else
                            {
                                lnNetLoss = 0;
                            }
                        }

                        loDatatable.Rows[i]["ZREFUND_AMOUNT"] = lnNetLoss;

                        // The same limit is applied with the POA benefit added to ZSPAN. If the
                        // limit is not reached, a non-negative move-out gains the POA benefit and
                        // a negative one becomes 0. Example: ZSPAN 5000, benefit 1000 and amount
                        // 700 give 5300 >= 4500, so the move-out is 700 + 1000 = 1700.
                        if (Convert.ToDouble(loDatatable.Rows[i]["ZSPAN"]) + Convert.ToDouble(loDatatable.Rows[i]["zpoa_benefit"]) - zPaymoveout < lnBalanceMargin)
                        {
                            if (Convert.ToDouble(loDatatable.Rows[i]["ZSPAN"]) + Convert.ToDouble(loDatatable.Rows[i]["zpoa_benefit"]) > lnBalanceMargin)
                            {
                                zPaymoveout = Convert.ToDouble(loDatatable.Rows[i]["ZSPAN"]) + Convert.ToDouble(loDatatable.Rows[i]["zpoa_benefit"]) - lnBalanceMargin;
                            }
                            else
                            {
                                zPaymoveout = 0;
                            }
                        }
                        else
                        {
                            zPaymoveout = zPaymoveout >= 0 ? zPaymoveout + Convert.ToDouble(loDatatable.Rows[i]["zpoa_benefit"]) : 0;
                        }

                        loDatatable.Rows[i]["PAYMOVEOUT"] = zPaymoveout;

                        if (loBankvouchrow != null)
                        {
                            loDatatable.Rows[i]["rept_trfmode"] = loBankvouchrow["TRF_TYPEUSD"];
                        }

                        // Only rows with a non-zero authorised amount produce a payment row. Rows
                        // with a zero amount are deleted in the else branch.
                        if (Convert.ToDouble(loDatatable.Rows[i]["AUTH_AMOUNT"]) != 0)
                        {
                            string tempformat = string.Empty;
                            string bankvouchformat = string.Empty;
                            string tempfrmcode = string.Empty;

                            if (loBankvouchrow != null)
                            {
                                // A cheque voucher gets a voucher format here. So does an NEFT,
                                // RTGS or IMPS payment when cheque numbers are requested and the
                                // refund is non-zero. For electronic modes tcRtgsseries is used
                                // when it is set; otherwise the first voucher-format row is used.
                                // Every other payment looks up its voucher format by ttype.
                                if (Convert.ToString(loBankvouchrow["rept_trfmode"]).Trim() == "CHQVOUCH" || ((Convert.ToString(loBankvouchrow["rept_trfmode"]).Trim() == "IMPS" || Convert.ToString(loBankvouchrow["rept_trfmode"]).Trim() == "RTGS" || Convert.ToString(loBankvouchrow["rept_trfmode"]).Trim() == "NEFT") && tnRtgsgeneratechequeno == 1 && Convert.ToDouble(loDatatable.Rows[i]["ZREFUND_AMOUNT"]) != 0))
                                {
                                    if ((Convert.ToString(loBankvouchrow["rept_trfmode"]).Trim() == "RTGS" || Convert.ToString(loBankvouchrow["rept_trfmode"]).Trim() == "NEFT" || Convert.ToString(loBankvouchrow["rept_trfmode"]).Trim() == "IMPS") && !string.IsNullOrEmpty(tcRtgsseries))
                                    {
                                        bankvouchformat = tcRtgsseries;
                                    }
                                    else if (loBankvouchtable.Rows.Count != 0)
                                    {
                                        bankvouchformat = Convert.ToString(loBankvouchtable.Rows[0]["formtype"]);
                                    }
                                    else
                                    {
                                        bankvouchformat = "";
                                    }
                                }
                                else
                                {
                                    DataRow loBankvouchmst = loBankvouchtable.Rows.Find(new object[] { loBankvouchrow["ttype"] });

                                    if (loBankvouchmst != null)
                                    {
                                        bankvouchformat = Convert.ToString(loBankvouchmst["formtype"]);
                                    }
                                }

                                // When ttype is blank, the format is chosen again and the choice
                                // above is overwritten. NEFT, RTGS or a missing amc and
                                // transfer-type match take fraucode from payment-authorise row 0
                                // or 1. A match instead takes its formtype, and fraucode from the
                                // selected transfer-format row with that formtype. Example: UPI
                                // with no match uses row 1.
                                if (string.IsNullOrEmpty(Convert.ToString(loBankvouchrow["ttype"])) || string.IsNullOrWhiteSpace(Convert.ToString(loBankvouchrow["ttype"])))
                                {
                                    DataRow[] loBankvouchlistrow = loBankformattable.Select("amc = '" + Convert.ToString(loDatatable.Rows[i]["amc"]) + "' AND dpmode = '" + Convert.ToString(loDatatable.Rows[i]["TRF_TYPEUSD"]) + "'");

                                    if (loBankvouchlistrow.Length == 0 || (Convert.ToString(loDatatable.Rows[i]["TRF_TYPEUSD"]).Trim() == "NEFT" || Convert.ToString(loDatatable.Rows[i]["TRF_TYPEUSD"]).Trim() == "RTGS"))
                                    {
                                        if (Convert.ToString(loDatatable.Rows[i]["TRF_TYPEUSD"]).Trim() == "NEFT" || Convert.ToString(loDatatable.Rows[i]["TRF_TYPEUSD"]).Trim() == "RTGS")
                                        {
                                            tempfrmcode = Convert.ToString(loPayxml.Rows[0]["FORMTYPE"]);
                                            bankvouchformat = Convert.ToString(loPayxml.Rows[0]["fraucode"]);
                                        }
                                        else
                                        {
                                            tempfrmcode = Convert.ToString(loPayxml.Rows[1]["FORMTYPE"]);
                                            bankvouchformat = Convert.ToString(loPayxml.Rows[1]["fraucode"]);
                                        }
                                    }
                                    else
                                    {
                                        tempfrmcode = Convert.ToString(loBankvouchlistrow[0]["FORMTYPE"]);
                                        DataRow[] lodtrow = loPaytrfxml.Select("selected = 1 AND formtype = '" + Convert.ToString(loBankvouchlistrow[0]["FORMTYPE"]) + "'");

                                        if (lodtrow.Length != 0)
                                        {
                                            bankvouchformat = Convert.ToString(lodtrow[0]["fraucode"]);
                                        }
                                    }
                                }
                            }

                            // The transfer type starts as the authorisation's REPT_TRFMODE. It
                            // becomes IMPS when the authorisation's formtype matches any
                            // transfer-format row, whatever that row's selected flag.
                            string lcTranstype = string.Empty;

                            if (loBankvouchrow != null)
                            {
                                lcTranstype = Convert.ToString(loBankvouchrow["REPT_TRFMODE"]);

                                for (int j = 0; j <= loPaytrfxml.Rows.Count - 1; j++)
                                {
                                    if (Convert.ToString(loBankvouchrow["FORMTYPE"]).Trim() == Convert.ToString(loPaytrfxml.Rows[j]["FORMTYPE"]).Trim())
                                    {
                                        loDatatable.Rows[i]["rept_trfmode"] = "IMPS";
                                        lcTranstype = "IMPS";
                                        break;
                                    }
                                }
                            }

                            // Each payment row is created from the setup table's schema and
                            // appended to it. payable_amount is taken from lnNetLoss, which by
                            // this point holds the final refund amount.
                            DataRow loNewRow = loCusaSetup.NewRow();
                            loNewRow["amc"] = loDatatable.Rows[i]["amc"];
                            loNewRow["business_date"] = loDatatable.Rows[i]["business_date"];
                            loNewRow["payable_amount"] = lnNetLoss;

                            // A non-blank ttype gives the pay mode with PAYMODE_FLAG 1. Otherwise
                            // the pay mode is the formtype chosen above, with flag 0.
                            if (loBankvouchrow != null && !string.IsNullOrEmpty(Convert.ToString(loBankvouchrow["ttype"])) && !string.IsNullOrWhiteSpace(Convert.ToString(loBankvouchrow["ttype"])))
                            {
                                loNewRow["paymode"] = loBankvouchrow["ttype"];
                                loNewRow["PAYMODE_FLAG"] = 1;
                            }
                            else
                            {
                                loNewRow["paymode"] = tempfrmcode;
                                loNewRow["PAYMODE_FLAG"] = 0;
                            }

                            // An NEFT payment above 200000 is sent as RTGS. Example: 250000
                            // switches to RTGS, while exactly 200000 stays NEFT.
                            if (lcTranstype.Trim() == "NEFT" && lnNetLoss > 200000)
                            {
                                lcTranstype = "RTGS";
                            }

                            loNewRow["ORIGINAL_TRFMODE"] = loBankvouchrow != null ? loBankvouchrow["REPT_TRFMODE"] : "";
                            loNewRow["TRANSTYPE"] = lcTranstype;
                            loNewRow["formtype"] = bankvouchformat;
                            loNewRow["OTYPE"] = tempformat;
                            loNewRow["ORIGINAL_FORMTYPE"] = loBankvouchrow != null ? loBankvouchrow["FORMTYPE"] : "";
                            loNewRow["USERNAME"] = loBankvouchrow != null ? loBankvouchrow["auth_pay_mst_user_name"] : "";
                            loNewRow["AUTP"] = loBankvouchrow != null ? loBankvouchrow["AUTP"] : 0;
                            loNewRow["DPMODE"] = loBankvouchrow != null ? loBankvouchrow["DPMODE"] : "";
                            // DPMODE, AUTP and OTYPE are copied onto the computed row as well, so
                            // it carries the same values as its payment row.
                            loDatatable.Rows[i]["DPMODE"] = loBankvouchrow != null ? loBankvouchrow["DPMODE"] : "";
                            loDatatable.Rows[i]["AUTP"] = loBankvouchrow != null ? loBankvouchrow["AUTP"] : 0;
                            loDatatable.Rows[i]["OTYPE"] = string.IsNullOrEmpty(tempformat) ? "" : tempformat;
                            loNewRow["ZERO_BROK"] = loBankvouchrow != null ? loBankvouchrow["ZERO_BROK"] : "";
                            loNewRow["item"] = loDatatable.Rows[i]["item"];
                            loNewRow["PAYMENT_DATE"] = loBankvouchrow != null ? loBankvouchrow["auth_pay_mst_datef"] : "";

                            loCusaSetup.Rows.Add(loNewRow);
                        }
                        else
                        {
                            loDatatable.Rows[i].Delete();
                        }
                    }

                    // AcceptChanges removes every row marked Deleted, so the returned table and
                    // the count in the status message include only rows with a non-zero authorised
                    // amount.
                    loDatatable.AcceptChanges();

                    // Callers find the tables in this order: computed rows first, then setup and
                    // payment rows, then voucher formats.
                    loDs.Tables.Add(loDatatable);
                    loDs.Tables.Add(loCusaSetup);
                    loDs.Tables.Add(loBankvouchtable);
                }

                // On success the status begins with OK and ends with the number of remaining rows.
                // For example, 12 rows give "OK With Transaction Calculation 12".
                loLdcommon.gcErrormessage = "OK With Transaction Calculation " + loDatatable.Rows.Count.ToString();

            }
            catch (Exception lo_Err)
            {
                // The reported method location is the stack trace from the first "at riskdetails."
                // frame onwards, with its first six characters removed. It is only taken when an
                // "at " match is found after the start of the trace.
                string methodname = string.Empty;

                if (Regex.IsMatch(lo_Err.StackTrace, @"at .+"))
                {

                    if (Regex.Match(lo_Err.StackTrace, @"at .+").Index > 0)
                    {
                        methodname = Convert.ToString(lo_Err.StackTrace.Substring(lo_Err.StackTrace.IndexOf("at riskdetails.", 0) + 6));
                    }
                }
                loLdcommon.gcErrormessage = "Error Occered In Execution Exact Erorr : " + lo_Err.Message + Environment.NewLine + "Method Name : " + System.Reflection.MethodBase.GetCurrentMethod().Name + "Error occures in" + methodname;

                // The log entry carries lcSelectsql, so the SQL being built or run when the error
                // happened is recorded with the stack trace.
                loLdcommon.WriteToErrorLog("lossvaluecalculation", lo_Err.StackTrace, loLdcommon.gcErrormessage, tcFirmnumber, "", lcSelectsql);

                // Rollback runs only when a transaction exists and still has a connection. After
                // Commit the transaction's Connection is null, so committed work is not rolled
                // back.
                if (loTrans != null && loTrans.Connection != null)
                {
                    loTrans.Rollback();
                }

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // Every exception ends here with null; the caller must read gcErrormessage for the
                // cause.
                return null;

            }
            // loDs is empty if the status check returned early. It is returned only on the success
            // path, with its three tables filled.
            return loDs;
        }
    }
}
