/*
 * Builds and runs an Oracle query that collects one transaction date's transposed contract records
 * for the firm. It then turns each record into a row describing the contract-note PDF expected for
 * it, including whether that file exists on disk. Branch, sub-branch, client, settlement and
 * contract conditions are built as SQL text fragments, and the bounced, failures, merge and
 * client-name options choose one of several query shapes. A second UNION ALL branch with its own
 * confirmation and contract conditions is always appended. A second query over three file tables
 * fixes the output table's columns, and a loop fills that table. The caller must pass an already
 * open connection inside loLdcommon; every exit after the first check closes it, and any empty
 * result or exception returns null with the reason left in loLdcommon.gcErrormessage.
 */
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace tranpluspos
{
    public partial class tranposplus
    {
        /// <summary>
        /// Returns a new table of output rows, or null in four cases: the connection is not open, a
        /// 32-bit process runs on a 64-bit system, the first query returns no rows, or anything
        /// throws. loLdcommon supplies the connection, firm number, financial year, branch settings
        /// and filter flags. It also receives the error message and the data adapter used.
        /// tcClientfilter, tcCashsettlementfilter, tcFosettlementfilter and tcContractselfilter are
        /// pasted into the SQL text as given, so each must be a valid fragment for its place. Only
        /// tcClientnamefilter is sent as a bind value.
        /// </summary>
        public DataTable Confdigitalclientfilter(DateTime tdTransactiondate, Ldcommon.ldclasslibrary loLdcommon,
            int tnAngleselection, int tnDatasessionid, string tcClientfilter, string tcClientnamefilter,
            string tcDigitalprovider, string tcFilepath, int tnPrintonlybounced,
            int tnPrintonlyFailures, Ldcommon.ldclasslibrary loAldeRia, string tcCashsettlementfilter,
            string tcFosettlementfilter, int tnIgnoreeconfirm,
            int tnIgnoreFamily, int tnMergecontract, int tnEntirecontract, double tnStartcontractno,
            double tnEndcontractno, string tcContractselfilter, int tnIgnoresubbroker)
        {
            // Declared outside the try so the catch block can pass the last SQL text built to the
            // error log, whichever of the two queries was being run.
            string lcSqlcommand = null;
            var loTranpos = new DataTable();
            // Starts empty. Only for a single-branch user does it become an "and c1cliappfd = ..."
            // fragment, appended after the cash settlement filter. The catch block later reuses
            // the same variable to hold the position text taken from the stack trace.
            var lcFilepath = string.Empty;
            string lcclientfilter;
            string lcFilterbyhoholder;
            // Holds the output table; it is set to null on every early return and replaced by a
            // view copy at the end of the success path.
            DataTable loConftransposfile;
            int liLoopcnt;
            string lcFilename;

            DataRow loConftransposfilerow;

            try
            {
                // The method never opens the connection itself, so it must arrive open. This early
                // return leaves the connection as it was, while every later exit closes it.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage =
                        "Connection has not opened successfully, please check with ICT on your connectivity";
                    loConftransposfile = null;
                    return loConftransposfile;
                }

                // Only a 32-bit process on a 64-bit system is refused; on a 32-bit system the
                // check passes. The connection is closed before the null return, so no session is
                // left open for the caller.
                if (Environment.Is64BitOperatingSystem)
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "Please run this process as 64 bit .., unable to proceed...";

                        if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();

                        loConftransposfile = null;
                        return loConftransposfile;
                    }

                // An empty cash settlement filter is replaced with a not-null test, so the
                // fragment appended later always starts with "and". A caller-supplied value must
                // likewise start with " and ", because it is concatenated directly after the
                // previous conditions.
                if (string.IsNullOrEmpty(tcCashsettlementfilter)) tcCashsettlementfilter = " and db_sys.tcash is not null ";
                // The FO settlement filter gets the same kind of default. In the normal mode it is
                // appended after the sub-branch fragments rather than next to the cash filter.
                if (string.IsNullOrEmpty(tcFosettlementfilter)) tcFosettlementfilter = " and db_sys.tfos  is not null ";
                loTranpos = new DataTable();

                // These four fragments are filled only for sub-branch users; for any other branch
                // they stay empty, and appending them later adds only spaces. lcSubbranchcode2 and
                // lcSubbranchho end up with identical text, an OR group of cClientid prefix tests,
                // and both are appended, so that condition appears twice in the WHERE clause.
                var lcSubbranchcode = string.Empty;
                var lcSubbranchho = string.Empty;
                var lcSubbranchcode2 = string.Empty;
                var lcSubbranchcode3 = string.Empty;

                // Applies only when the branch id starts with "6" and is not "6RR1". gcBranchid
                // must hold at least one character: Substring(0, 1) throws on an empty string, and
                // the catch then returns null.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "6" && loLdcommon.gcBranchid != "6RR1")
                {
                    // When gnSubho is 1, prefix tests are built from gaSubbranchho. Any other
                    // value restricts rows to the single branch code in gcBranchcode.
                    if (loLdcommon.gnSubho == 1)
                    {
                        // Each element adds one "cClientid like ...%" test; the first pass opens a
                        // group and later passes join with " or ". The group closes and the loop
                        // stops at the last element, or before the first following element that is
                        // blank after Trim, so trailing blanks are ignored. Example with {"A1",
                        // "B2", ""}: pass 0 gives " and (cClientid like 'A1%' ", and pass 1 sees
                        // the blank next element and produces " and (cClientid like 'A1%'  or
                        // cClientid like 'B2%' )". An empty array leaves all three strings empty.
                        for (var liLoop = 0; liLoop <= loLdcommon.gaSubbranchho.Length - 1; liLoop++)
                        {
                            lcSubbranchcode = lcSubbranchcode + " '" + loLdcommon.gaSubbranchho[liLoop] + "',";
                            lcSubbranchcode2 = lcSubbranchcode2 + (liLoop == 0 ? " and (" : " or ") + "cClientid like '" +
                                               loLdcommon.gaSubbranchho[liLoop] + "%'";
                            lcSubbranchho = lcSubbranchho + (liLoop == 0 ? " and (" : " or ") + "cClientid like '" + loLdcommon.gaSubbranchho[liLoop] +
                                            "%'";
                            // Only the next element is tested for blankness, so a blank element at
                            // index 0 still produces a like test that holds nothing but the
                            // wildcard.
                            if (liLoop + 1 <= loLdcommon.gaSubbranchho.Length - 1 &&
                                loLdcommon.gaSubbranchho[liLoop + 1].Trim() != string.Empty)
                                {
                                    lcSubbranchcode = lcSubbranchcode + ",";
                                    lcSubbranchcode2 = lcSubbranchcode2 + " ";
                                    lcSubbranchho = lcSubbranchho + " ";
                                }
                                else
                                {
                                    lcSubbranchcode = lcSubbranchcode + " ";
                                    lcSubbranchcode2 = lcSubbranchcode2 + " )";
                                    lcSubbranchho = lcSubbranchho + " )";
                                    break;
                                }
                        }


                        // The sub-branch code group is built only when at least one of the eight
                        // relationship filter flags is 1.
                        if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 ||
                            loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 ||
                            loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 ||
                            loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnCrossdealerfilter == 1)
                        {
                            lcSubbranchcode3 = lcSubbranchcode3 + " and (";
                            // Every element tests the same column. That column is chosen by the
                            // first flag equal to 1, in this order: family, sub-family, dealer,
                            // current dealer, cross dealer, team leader, introducer; the final
                            // else covers the relationship flag. Tests are joined with " or " and
                            // closed with " )" under the same stopping rule as the loop above.
                            // Example with the dealer flag and codes {"D1", "D2"}: " and (
                            // cBrokercode like 'D1%' or  cBrokercode like 'D2%' )".
                            for (var liLoop = 0; liLoop <= loLdcommon.gaSubbranchcode.Length - 1; liLoop++)
                            {
                                if (loLdcommon.gnFamilyfilter == 1)
                                {
                                    lcSubbranchcode3 = lcSubbranchcode3 + " c1cliappfd like '" +
                                                       loLdcommon.gaSubbranchcode[liLoop] + "%'";
                                }
                                else if (loLdcommon.gnSubFamilyfilter == 1)
                                {
                                    lcSubbranchcode3 = lcSubbranchcode3 + " c2cliappfd like '" +
                                                       loLdcommon.gaSubbranchcode[liLoop] + "%'";
                                }
                                else if (loLdcommon.gnDealerfilter == 1)
                                {
                                    lcSubbranchcode3 = lcSubbranchcode3 + " cBrokercode like '" +
                                                       loLdcommon.gaSubbranchcode[liLoop] + "%'";
                                }
                                else if (loLdcommon.gnCurDealerfilter == 1)
                                {
                                    lcSubbranchcode3 = lcSubbranchcode3 + " cCurrentdeal like '" +
                                                       loLdcommon.gaSubbranchcode[liLoop] + "%'";
                                }
                                else if (loLdcommon.gnCrossdealerfilter == 1)
                                {
                                    // The cross-dealer case adds two tests per code, one for each
                                    // cross-dealer column. Both sit inside the same OR group, so
                                    // matching either column is enough.
                                    lcSubbranchcode3 = lcSubbranchcode3 + " cCrossdeal1 like '" +
                                                       loLdcommon.gaSubbranchcode[liLoop] + "%' or cCrossdeal2 like '" +
                                                       loLdcommon.gaSubbranchcode[liLoop] + "%'";
                                }
                                else if (loLdcommon.gnTeamleaderfilter == 1)
                                {
                                    lcSubbranchcode3 = lcSubbranchcode3 + " cTeamleader like '" +
                                                       loLdcommon.gaSubbranchcode[liLoop] + "%'";
                                }
                                else if (loLdcommon.gnIntroducerfilter == 1)
                                {
                                    lcSubbranchcode3 = lcSubbranchcode3 + " cIntroducer like '" +
                                                       loLdcommon.gaSubbranchcode[liLoop] + "%'";
                                }
                                else
                                {
                                    lcSubbranchcode3 = lcSubbranchcode3 + " cRelation like '" +
                                                       loLdcommon.gaSubbranchcode[liLoop] + "%'";
                                }


                                if (liLoop + 1 <= loLdcommon.gaSubbranchcode.Length - 1 &&
                                    loLdcommon.gaSubbranchcode[liLoop + 1].Trim() != string.Empty)
                                    {
                                        lcSubbranchcode3 = lcSubbranchcode3 + " or ";
                                    }
                                    else
                                    {
                                        lcSubbranchcode3 = lcSubbranchcode3 + " )";
                                        break;
                                    }
                            }
                        }
                    }
                    else
                    {
                        // A like without a wildcard acts here as an equality test on cClientid,
                        // and lcFilepath adds an exact match on c1cliappfd. lcSubbranchcode and
                        // lcSubbranchcode3 stay empty on this path.
                        lcFilepath = " and c1cliappfd = '" + loLdcommon.gcBranchcode + "'";
                        lcSubbranchcode2 = " and cClientid like '" + loLdcommon.gcBranchcode + "'";
                        lcSubbranchho = " and cClientid like '" + loLdcommon.gcBranchcode + "'";
                    }
                }

                // Both client fragments default to empty, so a missing tcClientfilter adds nothing
                // to any WHERE clause.
                lcclientfilter = string.Empty;
                lcFilterbyhoholder = string.Empty;
                // There are three modes: only-bounced, only-failures and normal.
                // tnPrintonlybounced is tested first, so when both flags are 1 the bounced query
                // is used. The first two modes read btstdata joined to trfdata and ignore the
                // branch, settlement, merge and name filters. The normal mode reads
                // dbfuncw_transposemarketfeed_trnsumm and uses all of them.
                if (tnPrintonlybounced == 1)
                {
                    if (!string.IsNullOrEmpty(tcClientfilter))
                    {
                        // In this mode tcClientfilter must contain the token cClientfilter. That
                        // token is replaced by an expression that prefers the beneficiary id and
                        // falls back to the client code. Example: "cClientfilter = 'C01'" becomes
                        // "and  case when cbenefclid is null then cclientcode else cbenefclid end
                        // = 'C01' ". A filter without the token is appended unchanged after "and".
                        lcclientfilter = "and " +
                                         tcClientfilter.Replace("cClientfilter",
                                             " case when cbenefclid is null then cclientcode else cbenefclid end ") +
                                         " ";
                    }

                    // lcSqlcommand starts as null, and concatenating a string onto null in C#
                    // gives the right-hand string, so this first append starts the text. The outer
                    // select lists 32 columns whose order and types must match the UNION ALL
                    // branch appended at the end.
                    lcSqlcommand = lcSqlcommand + "select cFirmno,";
                    lcSqlcommand = lcSqlcommand + "cFincyear,";
                    lcSqlcommand = lcSqlcommand + "cAccount cAccount,";
                    lcSqlcommand = lcSqlcommand + "cBatchno as cBatchno,";
                    // A scalar subquery gives the firm's next sequence as a seven-character
                    // zero-padded string. A maximum of 41 gives '0000042'; no rows, or a maximum
                    // of 0, gives '0000001'. Every row gets the same value, and the output loop
                    // does not copy it.
                    lcSqlcommand = lcSqlcommand +
                                   "(select case when max(cSequence) >0 then lpad(max(cSequence) + 1,7,'0') else '0000001' end from trnsumm  where cFirmcode = '" +
                                   loLdcommon.gcFirmnumber + "')as cSequence,";
                    // The csearch of the ledger's client record is returned as cLedgercode, which
                    // the loop uses in file names and in cRemark. It is null when the ledger has
                    // no clclient match.
                    lcSqlcommand = lcSqlcommand + "clclient.csearch as cLedgercode,";
                    lcSqlcommand = lcSqlcommand + "dDate as dDate,";
                    lcSqlcommand = lcSqlcommand + "cRefer as cRefer,";
                    lcSqlcommand = lcSqlcommand + "nQtty as nQuantity,";
                    lcSqlcommand = lcSqlcommand + "nRate as nRate,";
                    lcSqlcommand = lcSqlcommand + "cRemark as cRemark,";
                    lcSqlcommand = lcSqlcommand + "cType as cUserflag,";
                    lcSqlcommand = lcSqlcommand + "'' as cSectorcode,";
                    lcSqlcommand = lcSqlcommand + "cOrgtbrokercode,";
                    lcSqlcommand = lcSqlcommand + "trnsumm.cBranchcode as cBranchcode,";
                    // nMethod is returned under the name nExday. A zero in nMethod, nBrokamt or
                    // nContract comes back as null, so those columns reach the output as DBNull
                    // rather than 0.
                    lcSqlcommand = lcSqlcommand + "case when nMethod = 0 then null else nMethod end as nExday,";
                    lcSqlcommand = lcSqlcommand + "case when nbrokamt = 0 then null else nBrokamt end as nBrokamt,";
                    lcSqlcommand = lcSqlcommand + "cHolder,";
                    lcSqlcommand = lcSqlcommand + "cExcode,";
                    lcSqlcommand = lcSqlcommand + "case when nContract = 0 then null else nContract end as nContract,";
                    lcSqlcommand = lcSqlcommand + "contcons.cConsname as cConsname,";
                    // cAllocated is 'T' in the bounced, failures and merge shapes. It is empty in
                    // the non-merge normal shapes and in the UNION ALL branch. Each output row
                    // copies it into cContractsel.
                    lcSqlcommand = lcSqlcommand + "'T' as cAllocated,";
                    lcSqlcommand = lcSqlcommand + "cclilink ,";
                    lcSqlcommand = lcSqlcommand + "cReff1Type,";
                    lcSqlcommand = lcSqlcommand + "cReff1,";
                    lcSqlcommand = lcSqlcommand + "cReff2,";
                    lcSqlcommand = lcSqlcommand + "cReff3,";
                    lcSqlcommand = lcSqlcommand + "cReff4,";
                    lcSqlcommand = lcSqlcommand + "cAuthcode ,";
                    lcSqlcommand = lcSqlcommand + "nContractId,";
                    // Empty client and beneficiary codes are returned as null. They become
                    // cUserflag1 and cRemark1 in the output rows.
                    lcSqlcommand = lcSqlcommand + "case when cclientcode = '' then null else cclientcode end as cClientcode,";
                    lcSqlcommand = lcSqlcommand + "case when cbenefclid = '' then null else cbenefclid end as cCbenefclient";
                    lcSqlcommand = lcSqlcommand + " from ";
                    // The derived table named trnsumm holds the raw rows. Its inner conditions
                    // select the transaction date, ended records, a flag other than '6', and a
                    // holder equal to the firm number.
                    lcSqlcommand = lcSqlcommand + "(select ";
                    // This string ends with "btstdata." and the next line begins with "caccount",
                    // so together they form btstdata.caccount. Any edit to either line must keep
                    // the two pieces together.
                    lcSqlcommand = lcSqlcommand + "cfirmcode,cfincyear,btstdata.";
                    lcSqlcommand = lcSqlcommand + "caccount,cclientcode,cbenefclid,cbatchno,cledger,";
                    lcSqlcommand = lcSqlcommand + "dDate,cRefer,nQtty,nRate,cRemark,cType,cSectorcode,";
                    lcSqlcommand = lcSqlcommand + "cOrgtbrokercode, btstdata.cBranchcode,";
                    lcSqlcommand = lcSqlcommand + "nExday,nBrokamt,cHolder,cExcode,nContract, ";
                    lcSqlcommand = lcSqlcommand + "cReff1Type,cReff1,cReff2,cReff3,cReff4,cAuthcode,nContractId ";
                    lcSqlcommand = lcSqlcommand + "from btstdata ";
                    lcSqlcommand = lcSqlcommand + "left join trfdata on btstdata.cbatchno = trfdata.cbatchno ";
                    lcSqlcommand = lcSqlcommand + "where btstdata.cbatchno is not null ";
                    // to_date is given no format mask, so the "dd-MMM-yyyy" text must match the
                    // session's default date format. The month abbreviation comes from the current
                    // .NET culture.
                    lcSqlcommand = lcSqlcommand + "and dreceived = to_date('" +
                                   tdTransactiondate.ToString("dd-MMM-yyyy") + "') ";
                    lcSqlcommand = lcSqlcommand + "and isended = 'T' ";
                    lcSqlcommand = lcSqlcommand + "and btstdata.cFlag <> '6' ";
                    lcSqlcommand = lcSqlcommand + "and btstdata.cHolder = '" + loLdcommon.gcFirmnumber + "' ";
                    // This ORDER BY sits inside the derived table. The order of the whole result
                    // is set by the ORDER BY appended after the UNION ALL.
                    lcSqlcommand = lcSqlcommand + "order by cbatchno, cReff1) trnsumm ";
                    lcSqlcommand = lcSqlcommand + "left join contcons ";
                    lcSqlcommand = lcSqlcommand + "on trnsumm.cfirmcode=contcons.cfirmcode ";
                    lcSqlcommand = lcSqlcommand + "and trnsumm.cfincyear=contcons.cfincyear ";
                    lcSqlcommand = lcSqlcommand + "and trnsumm.cAccount=contcons.cConsacct ";
                    lcSqlcommand = lcSqlcommand + "and trnsumm.cexcode=contcons.cConsexchg ";
                    lcSqlcommand = lcSqlcommand + "left join clclient ";
                    lcSqlcommand = lcSqlcommand + "on trnsumm.cLedger=clclient.cLluid ";
                    // The outer WHERE keeps rows whose batch number appears in a second scan of
                    // the same source. The client filter is applied only inside this list, so a
                    // batch with at least one matching row keeps all of its rows, including rows
                    // for other clients.
                    lcSqlcommand = lcSqlcommand + "where trnsumm.cbatchno in ( ";
                    lcSqlcommand = lcSqlcommand + "select distinct cbatchno ";
                    lcSqlcommand = lcSqlcommand + "from btstdata ";
                    lcSqlcommand = lcSqlcommand + "left join trfdata ";
                    lcSqlcommand = lcSqlcommand + "on btstdata.cbatchno = trfdata.cbatchno ";
                    lcSqlcommand = lcSqlcommand + "where btstdata.cbatchno is not null ";
                    // This inner scan repeats the derived table's date, status, flag and holder
                    // tests. Changing one set of conditions without the other changes which
                    // batches qualify.
                    lcSqlcommand = lcSqlcommand + "and dreceived = to_date('" +
                                   tdTransactiondate.ToString("dd-MMM-yyyy") + "') ";
                    lcSqlcommand = lcSqlcommand + "and isended = 'T' ";
                    lcSqlcommand = lcSqlcommand + "and btstdata.cFlag <> '6' ";
                    lcSqlcommand = lcSqlcommand + "and btstdata.cHolder = '" + loLdcommon.gcFirmnumber + "' ";
                    lcSqlcommand = lcSqlcommand + lcclientfilter;
                    lcSqlcommand = lcSqlcommand + ") ";
                    // The contract range is appended after the IN list closes, so it filters the
                    // outer rows. Both bounds are written as quoted text from the double values,
                    // and Oracle converts them for the comparison. For example, 100 and 250 give "
                    // and nContract >='100' and nContract <='250'".
                    if (tnEntirecontract == 0)
                    {
                        lcSqlcommand = lcSqlcommand + " and nContract >='" + tnStartcontractno + "'";
                        lcSqlcommand = lcSqlcommand + " and nContract <='" + tnEndcontractno + "'";
                    }
                }
                else if (tnPrintonlyFailures == 1)
                {
                    if (!string.IsNullOrEmpty(tcClientfilter))
                        lcclientfilter = "and " +
                                         tcClientfilter.Replace("cClientfilter",
                                             " case when cbenefclid is null then cclientcode else cbenefclid end ") +
                                         " ";

                    // Same column list and order as the bounced query. Both must stay in step with
                    // the UNION ALL branch appended later.
                    lcSqlcommand = lcSqlcommand + "select cFirmno,";
                    lcSqlcommand = lcSqlcommand + "cFincyear,";
                    lcSqlcommand = lcSqlcommand + "cAccount cAccount,";
                    lcSqlcommand = lcSqlcommand + "cBatchno as cBatchno,";
                    lcSqlcommand = lcSqlcommand +
                                   "(select case when max(cSequence) >0 then lpad(max(cSequence) + 1,7,'0') else '0000001' end from trnsumm  where cFirmcode = '" +
                                   loLdcommon.gcFirmnumber + "')as cSequence,";
                    lcSqlcommand = lcSqlcommand + "clclient.csearch as cLedgercode,";
                    lcSqlcommand = lcSqlcommand + "dDate as dDate,";
                    lcSqlcommand = lcSqlcommand + "cRefer as cRefer,";
                    lcSqlcommand = lcSqlcommand + "nQtty as nQuantity,";
                    lcSqlcommand = lcSqlcommand + "nRate as nRate,";
                    lcSqlcommand = lcSqlcommand + "cRemark as cRemark,";
                    lcSqlcommand = lcSqlcommand + "cType as cUserflag,";
                    lcSqlcommand = lcSqlcommand + "'' as cSectorcode,";
                    lcSqlcommand = lcSqlcommand + "cOrgtbrokercode,";
                    lcSqlcommand = lcSqlcommand + "trnsumm.cBranchcode as cBranchcode,";
                    lcSqlcommand = lcSqlcommand + "case when nMethod = 0 then null else nMethod end as nExday,";
                    lcSqlcommand = lcSqlcommand + "case when nbrokamt = 0 then null else nBrokamt end as nBrokamt,";
                    lcSqlcommand = lcSqlcommand + "cHolder,";
                    lcSqlcommand = lcSqlcommand + "cExcode,";
                    lcSqlcommand = lcSqlcommand + "case when nContract = 0 then null else nContract end as nContract,";
                    lcSqlcommand = lcSqlcommand + "contcons.cConsname as cConsname,";
                    lcSqlcommand = lcSqlcommand + "'T' as cAllocated,";
                    lcSqlcommand = lcSqlcommand + "cclilink,";
                    lcSqlcommand = lcSqlcommand + "cReff1Type,";
                    lcSqlcommand = lcSqlcommand + "cReff1,";
                    lcSqlcommand = lcSqlcommand + "cReff2,";
                    lcSqlcommand = lcSqlcommand + "cReff3,";
                    lcSqlcommand = lcSqlcommand + "cReff4,";
                    lcSqlcommand = lcSqlcommand + "cAuthcode, ";
                    lcSqlcommand = lcSqlcommand + "nContractId ,";
                    lcSqlcommand = lcSqlcommand + "case when cclientcode = '' then null else cclientcode end as cClientcode,";
                    lcSqlcommand = lcSqlcommand + "case when cbenefclid = '' then null else cbenefclid end as cCbenefclient";
                    lcSqlcommand = lcSqlcommand + " from ";
                    lcSqlcommand = lcSqlcommand + "(select ";
                    lcSqlcommand = lcSqlcommand + "cfirmcode,cfincyear,btstdata.";
                    lcSqlcommand = lcSqlcommand + "caccount,cclientcode,cbenefclid,cbatchno,cledger,";
                    lcSqlcommand = lcSqlcommand + "dDate,cRefer,nQtty,nRate,cRemark,cType,cSectorcode,";
                    lcSqlcommand = lcSqlcommand + "cOrgtbrokercode, btstdata.cBranchcode,";
                    lcSqlcommand = lcSqlcommand + "nExday,nBrokamt,cHolder,cExcode,nContract, ";
                    lcSqlcommand = lcSqlcommand + "cReff1Type,cReff1,cReff2,cReff3,cReff4,cAuthcode,nContractId ";
                    lcSqlcommand = lcSqlcommand + "from btstdata ";
                    lcSqlcommand = lcSqlcommand + "left join trfdata on btstdata.cbatchno = trfdata.cbatchno ";
                    lcSqlcommand = lcSqlcommand + "where btstdata.cbatchno is not null ";
                    lcSqlcommand = lcSqlcommand + "and dreceived = to_date('" +
                                   tdTransactiondate.ToString("dd-MMM-yyyy") + "') ";
                    lcSqlcommand = lcSqlcommand + "and isended = 'T' ";
                    lcSqlcommand = lcSqlcommand + "and btstdata.cFlag <> '6' ";
                    lcSqlcommand = lcSqlcommand + "and btstdata.cHolder = '" + loLdcommon.gcFirmnumber + "' ";
                    // This is the only condition that differs from the bounced query; without it
                    // the two modes return the same rows.
                    lcSqlcommand = lcSqlcommand + "and nStatus <> '0' ";
                    lcSqlcommand = lcSqlcommand + "order by cbatchno, cReff1) trnsumm ";
                    lcSqlcommand = lcSqlcommand + "left join contcons ";
                    lcSqlcommand = lcSqlcommand + "on trnsumm.cfirmcode=contcons.cfirmcode ";
                    lcSqlcommand = lcSqlcommand + "and trnsumm.cfincyear=contcons.cfincyear ";
                    lcSqlcommand = lcSqlcommand + "and trnsumm.cAccount=contcons.cConsacct ";
                    lcSqlcommand = lcSqlcommand + "and trnsumm.cexcode=contcons.cConsexchg ";
                    lcSqlcommand = lcSqlcommand + "left join clclient ";
                    lcSqlcommand = lcSqlcommand + "on trnsumm.cLedger=clclient.cLluid ";
                    lcSqlcommand = lcSqlcommand + "where trnsumm.cbatchno in ( ";
                    lcSqlcommand = lcSqlcommand + "select distinct cbatchno ";
                    lcSqlcommand = lcSqlcommand + "from btstdata ";
                    lcSqlcommand = lcSqlcommand + "left join trfdata ";
                    lcSqlcommand = lcSqlcommand + "on btstdata.cbatchno = trfdata.cbatchno ";
                    lcSqlcommand = lcSqlcommand + "where btstdata.cbatchno is not null ";
                    lcSqlcommand = lcSqlcommand + "and dreceived = to_date('" +
                                   tdTransactiondate.ToString("dd-MMM-yyyy") + "') ";
                    lcSqlcommand = lcSqlcommand + "and isended = 'T' ";
                    lcSqlcommand = lcSqlcommand + "and btstdata.cFlag <> '6' ";
                    lcSqlcommand = lcSqlcommand + "and btstdata.cHolder = '" + loLdcommon.gcFirmnumber + "' ";
                    lcSqlcommand = lcSqlcommand + lcclientfilter;
                    lcSqlcommand = lcSqlcommand + ") ";
                    if (tnEntirecontract == 0)
                    {
                        lcSqlcommand = lcSqlcommand + " and nContract >='" + tnStartcontractno + "'";
                        lcSqlcommand = lcSqlcommand + " and nContract <='" + tnEndcontractno + "'";
                    }
                }
                else
                {
                    // In the normal mode tcClientfilter is appended directly after a column name,
                    // so it must begin with an operator, for example " = 'C01'" or " in
                    // ('C01','C02')". The same fragment is also applied to the client code of the
                    // home record found through cli.chomecode. A row therefore passes only when
                    // both its own client code and its home holder's client code match.
                    if (!string.IsNullOrEmpty(tcClientfilter))
                    {
                        lcclientfilter = "and cclientcode" + tcClientfilter + " ";
                        lcFilterbyhoholder =
                            "and (select cclientcode from clclient where clclient.cclicode=cli.chomecode)" +
                            tcClientfilter + " ";
                    }

                    // Four shapes follow, chosen by tnMergecontract and by whether a client-name
                    // filter is given. The name-filter shapes add a join to the newest client
                    // record for each beneficiary and a like test bound to :pcClientname. They do
                    // not append tcContractselfilter.
                    if (tnMergecontract == 0)
                    {
                        string lcCondition;
                        if (tnAngleselection == 2)
                            lcCondition = "";
                        else
                            lcCondition = "";
                        // Reads dbfuncw_transposemarketfeed_trnsumm joined to client_info on firm,
                        // branch and account. The fragments are appended in a fixed order: client,
                        // cash settlement, single branch, home-holder client, the two cClientid
                        // prefix groups, the sub-branch code group, FO settlement,
                        // lcSubbranchcode, then contract selection. Because they are concatenated
                        // directly, each non-empty fragment must start with its own "and".
                        if (string.IsNullOrEmpty(tcClientnamefilter))
                        {
                            lcSqlcommand = lcSqlcommand + "select cFirmno,";
                            lcSqlcommand = lcSqlcommand + "cFincyear,";
                            lcSqlcommand = lcSqlcommand + "cAccount cAccount,";
                            lcSqlcommand = lcSqlcommand + "cBatchno as cBatchno,";
                            lcSqlcommand = lcSqlcommand +
                                           "(select case when max(cSequence) >0 then lpad(max(cSequence) + 1,7,'0') else '0000001' end from trnsumm  where cFirmcode = '" +
                                           loLdcommon.gcFirmnumber + "')as cSequence,";
                            lcSqlcommand = lcSqlcommand + "clclient.csearch as cLedgercode,";
                            lcSqlcommand = lcSqlcommand + "dDate as dDate,";
                            lcSqlcommand = lcSqlcommand + "cRefer as cRefer,";
                            lcSqlcommand = lcSqlcommand + "nQtty as nQuantity,";
                            lcSqlcommand = lcSqlcommand + "nRate as nRate,";
                            lcSqlcommand = lcSqlcommand + "cRemark as cRemark,";
                            lcSqlcommand = lcSqlcommand + "cType as cUserflag,";
                            lcSqlcommand = lcSqlcommand + "'' as cSectorcode,";
                            lcSqlcommand = lcSqlcommand + "cOrgtbrokercode,";
                            lcSqlcommand = lcSqlcommand + "trnsumm.cBranchcode as cBranchcode,";
                            lcSqlcommand = lcSqlcommand +
                                           "case when nMethod = 0 then null else nMethod end as nExday,";
                            lcSqlcommand = lcSqlcommand +
                                           "case when nbrokamt = 0 then null else nBrokamt end as nBrokamt,";
                            lcSqlcommand = lcSqlcommand + "cHolder,";
                            lcSqlcommand = lcSqlcommand + "cExcode,";
                            lcSqlcommand = lcSqlcommand +
                                           "case when nContract = 0 then null else nContract end as nContract,";
                            lcSqlcommand = lcSqlcommand + "contcons.cConsname as cConsname,";
                            lcSqlcommand = lcSqlcommand + "'' as cAllocated,";
                            lcSqlcommand = lcSqlcommand + "cclilink ,";
                            lcSqlcommand = lcSqlcommand + "cReff1Type,";
                            lcSqlcommand = lcSqlcommand + "cReff1,";
                            lcSqlcommand = lcSqlcommand + "cReff2,";
                            lcSqlcommand = lcSqlcommand + "cReff3,";
                            lcSqlcommand = lcSqlcommand + "cReff4,";
                            lcSqlcommand = lcSqlcommand + "cAuthcode, ";
                            lcSqlcommand = lcSqlcommand + "nContractId ,";
                            lcSqlcommand = lcSqlcommand + "case when cclientcode = '' then null else cclientcode end as cClientcode,";
                            lcSqlcommand = lcSqlcommand + "case when cbenefclid = '' then null else cbenefclid end as cCbenefclient";
                            lcSqlcommand = lcSqlcommand + " from ";
                            lcSqlcommand = lcSqlcommand + "(select ";
                            // "trnsumm." on this line and "caccount" on the next combine into one
                            // qualified column name.
                            lcSqlcommand = lcSqlcommand + "cfirmcode,cfincyear,trnsumm.";
                            lcSqlcommand =
                                lcSqlcommand + "caccount,cclientcode,cbenefclid,cbatchno,cledger,dDate,cRefer,";
                            lcSqlcommand = lcSqlcommand + "nQtty,nRate,cRemark,cType,cSectorcode,cOrgtbrokercode,";
                            lcSqlcommand = lcSqlcommand + " trnsumm.cbranchcode,";
                            lcSqlcommand = lcSqlcommand + "nExday,nBrokamt,cHolder,cExcode,nContract,";
                            lcSqlcommand = lcSqlcommand + "cReff1Type,cReff1,cReff2,cReff3,cReff4,cAuthcode,nContractId ";
                            lcSqlcommand = lcSqlcommand + "from dbfuncw_transposemarketfeed_trnsumm ";
                            lcSqlcommand = lcSqlcommand + "left join client_info cli ";
                            lcSqlcommand = lcSqlcommand + "on trnsumm.cfirmcode=cli.cfirmcode ";
                            lcSqlcommand = lcSqlcommand +
                                           "and trnsumm.cbranchcode=cli.cbranchcode ";
                            lcSqlcommand = lcSqlcommand + "and trnsumm.caccount=cli.cclicode ";
                            lcSqlcommand = lcSqlcommand + "where trnsumm.cbatchno is not null ";
                            // Rows are limited to the current firm twice, once by cfirmcode and
                            // once by cHolder.
                            lcSqlcommand = lcSqlcommand + "and trnsumm.cfirmcode = '" + loLdcommon.gcFirmnumber + "' ";
                            lcSqlcommand = lcSqlcommand + " and dreceived =to_date('" +
                                           tdTransactiondate.ToString("dd-MMM-yyyy") + "') ";
                            lcSqlcommand = lcSqlcommand + "and isended = 'T' ";
                            lcSqlcommand = lcSqlcommand + "and cflag <> '6' ";
                            lcSqlcommand = lcSqlcommand + "and cHolder = '" + loLdcommon.gcFirmnumber + "' ";
                            lcSqlcommand = lcSqlcommand + lcclientfilter;
                            lcSqlcommand = lcSqlcommand + tcCashsettlementfilter;
                            lcSqlcommand = lcSqlcommand + lcFilepath;
                            // A space is placed before each of these fragments because several of
                            // them start without one.
                            lcSqlcommand = lcSqlcommand + " " + lcFilterbyhoholder;
                            lcSqlcommand = lcSqlcommand + " " + lcSubbranchcode2;
                            lcSqlcommand = lcSqlcommand + " " + lcSubbranchho;
                            lcSqlcommand = lcSqlcommand + " " + lcSubbranchcode3;
                            lcSqlcommand = lcSqlcommand + " " + tcFosettlementfilter;
                            lcSqlcommand = lcSqlcommand + " " + lcSubbranchcode;
                            lcSqlcommand = lcSqlcommand + " " + tcContractselfilter;
                            // The derived table closes here. contcons is then matched on firm,
                            // year, account and exchange to supply the contract name.
                            lcSqlcommand = lcSqlcommand + " order by cbatchno, cReff1) trnsumm ";
                            lcSqlcommand = lcSqlcommand + "left join contcons ";
                            lcSqlcommand = lcSqlcommand + "on trnsumm.cfirmcode=contcons.cfirmcode ";
                            lcSqlcommand = lcSqlcommand + "and trnsumm.cfincyear=contcons.cfincyear ";
                            lcSqlcommand = lcSqlcommand + "and trnsumm.cAccount=contcons.cConsacct ";
                            lcSqlcommand = lcSqlcommand + "and trnsumm.cexcode=contcons.cConsexchg ";
                            lcSqlcommand = lcSqlcommand + "left join clclient ";
                            lcSqlcommand = lcSqlcommand + "on trnsumm.cLedger=clclient.cLluid";
                            // Excludes rows whose ledger id belongs to a clclient record with one
                            // of the listed idtdoc values. The same list is written out five times
                            // in this method: once in each normal-mode shape and once in the UNION
                            // ALL branch. Changing the list means changing every copy. The first
                            // branch of the bounced and failures queries has no such exclusion.
                            lcSqlcommand = lcSqlcommand + " where trnsumm.cLedger not in ";
                            lcSqlcommand = lcSqlcommand + "(SELECT cLluid  FROM clclient WHERE  clclient.idtdoc IN (20240118105002663,";
                            lcSqlcommand = lcSqlcommand + "20240221152000740,";
                            lcSqlcommand = lcSqlcommand + "20240224133131640,";
                            lcSqlcommand = lcSqlcommand + "20240223171433867,";
                            lcSqlcommand = lcSqlcommand + "20240607122310040,";
                            lcSqlcommand = lcSqlcommand + "20240223170545630,";
                            lcSqlcommand = lcSqlcommand + "20240223170956040,";
                            lcSqlcommand = lcSqlcommand + "20240223171808657,";
                            lcSqlcommand = lcSqlcommand + "20240223172057353,";
                            lcSqlcommand = lcSqlcommand + "20240709143124300,";
                            lcSqlcommand = lcSqlcommand + "20240223172248807,";
                            lcSqlcommand = lcSqlcommand + "20240223172407440,";
                            lcSqlcommand = lcSqlcommand + "20240627132349920,";
                            lcSqlcommand = lcSqlcommand + "20240529112358753,";
                            lcSqlcommand = lcSqlcommand + "20240214172201016,";
                            lcSqlcommand = lcSqlcommand + "20240624160217980,";
                            lcSqlcommand = lcSqlcommand + "20240628155510876,";
                            lcSqlcommand = lcSqlcommand + "20240626112640083,";
                            lcSqlcommand = lcSqlcommand + "20240706164442860,";
                            lcSqlcommand = lcSqlcommand + "20240627155638203,";
                            lcSqlcommand = lcSqlcommand + "20240527131224363,";
                            lcSqlcommand = lcSqlcommand + "20240627154807250))";

                        }
                        else
                        {
                            lcSqlcommand = lcSqlcommand + "select cFirmno,";
                            lcSqlcommand = lcSqlcommand + "cFincyear,";
                            lcSqlcommand = lcSqlcommand + "cAccount cAccount,";
                            lcSqlcommand = lcSqlcommand + "cBatchno as cBatchno,";
                            lcSqlcommand = lcSqlcommand +
                                           "(select case when max(cSequence) >0 then lpad(max(cSequence) + 1,7,'0') else '0000001' end from trnsumm  where cFirmcode = '" +
                                           loLdcommon.gcFirmnumber + "')as cSequence,";
                            lcSqlcommand = lcSqlcommand + "clclient.csearch as cLedgercode,";
                            lcSqlcommand = lcSqlcommand + "dDate as dDate,";
                            lcSqlcommand = lcSqlcommand + "cRefer as cRefer,";
                            lcSqlcommand = lcSqlcommand + "nQtty as nQuantity,";
                            lcSqlcommand = lcSqlcommand + "nRate as nRate,";
                            lcSqlcommand = lcSqlcommand + "cRemark as cRemark,";
                            lcSqlcommand = lcSqlcommand + "cType as cUserflag,";
                            lcSqlcommand = lcSqlcommand + "'' as cSectorcode,";
                            lcSqlcommand = lcSqlcommand + "cOrgtbrokercode,";
                            lcSqlcommand = lcSqlcommand + "trnsumm.cBranchcode as cBranchcode,";
                            lcSqlcommand = lcSqlcommand +
                                           "case when nMethod = 0 then null else nMethod end as nExday,";
                            lcSqlcommand = lcSqlcommand +
                                           "case when nbrokamt = 0 then null else nBrokamt end as nBrokamt,";
                            lcSqlcommand = lcSqlcommand + "cHolder,";
                            lcSqlcommand = lcSqlcommand + "cExcode,";
                            lcSqlcommand = lcSqlcommand +
                                           "case when nContract = 0 then null else nContract end as nContract,";
                            lcSqlcommand = lcSqlcommand + "contcons.cConsname as cConsname,";
                            lcSqlcommand = lcSqlcommand + "'' as cAllocated,";
                            lcSqlcommand = lcSqlcommand + "cclilink ,";
                            lcSqlcommand = lcSqlcommand + "cReff1Type,";
                            lcSqlcommand = lcSqlcommand + "cReff1,";
                            lcSqlcommand = lcSqlcommand + "cReff2,";
                            lcSqlcommand = lcSqlcommand + "cReff3,";
                            lcSqlcommand = lcSqlcommand + "cReff4,";
                            lcSqlcommand = lcSqlcommand + "cAuthcode, ";
                            lcSqlcommand = lcSqlcommand + "nContractId ,";
                            lcSqlcommand = lcSqlcommand + "case when cclientcode = '' then null else cclientcode end as cClientcode,";
                            lcSqlcommand = lcSqlcommand + "case when cbenefclid = '' then null else cbenefclid end as cCbenefclient";
                            lcSqlcommand = lcSqlcommand + " from ";
                            // As in the other shapes, this string is completed by the next line,
                            // here forming cli.caccount.
                            lcSqlcommand = lcSqlcommand + "(select ";
                            lcSqlcommand = lcSqlcommand + "cfirmcode,cfincyear,cli.";
                            lcSqlcommand =
                                lcSqlcommand +
                                "caccount,cclientcode,cbenefclid,trnsumm.cbatchno,cledger,dDate,cRefer,";
                            lcSqlcommand = lcSqlcommand + "nQtty,nRate,cRemark,cType,cSectorcode,cOrgtbrokercode,";
                            lcSqlcommand = lcSqlcommand + "trnsumm.cbranchcode,";
                            lcSqlcommand = lcSqlcommand + "nExday,nBrokamt,cHolder,cExcode,nContract, ";
                            lcSqlcommand = lcSqlcommand +
                                           "cReff1Type,cReff1,cReff2,cReff3,cReff4,cAuthcode,trnsumm.nContractId ";
                            lcSqlcommand = lcSqlcommand + "from dbfuncw_transposemarketfeed_trnsumm ";
                            lcSqlcommand = lcSqlcommand + "left join client_info cli ";
                            lcSqlcommand = lcSqlcommand + "on trnsumm.cfirmcode=cli.cfirmcode ";
                            lcSqlcommand = lcSqlcommand +
                                           "and trnsumm.cbranchcode=cli.cbranchcode ";
                            lcSqlcommand = lcSqlcommand + "and trnsumm.caccount=cli.cclicode ";
                            lcSqlcommand = lcSqlcommand + "where trnsumm.cbatchno is not null ";
                            lcSqlcommand = lcSqlcommand + "and trnsumm.cfirmcode = '" + loLdcommon.gcFirmnumber + "' ";
                            lcSqlcommand = lcSqlcommand + " and dreceived =to_date('" +
                                           tdTransactiondate.ToString("dd-MMM-yyyy") + "') ";
                            lcSqlcommand = lcSqlcommand + "and isended = 'T' ";
                            lcSqlcommand = lcSqlcommand + "and cflag <> '6' ";
                            lcSqlcommand = lcSqlcommand + "and cHolder = '" + loLdcommon.gcFirmnumber + "' ";
                            lcSqlcommand = lcSqlcommand + lcclientfilter;
                            lcSqlcommand = lcSqlcommand + tcCashsettlementfilter;
                            lcSqlcommand = lcSqlcommand + lcFilepath;
                            lcSqlcommand = lcSqlcommand + " " + lcFilterbyhoholder;
                            lcSqlcommand = lcSqlcommand + " " + lcSubbranchcode2;
                            lcSqlcommand = lcSqlcommand + " " + lcSubbranchho;
                            lcSqlcommand = lcSqlcommand + " " + lcSubbranchcode3;
                            lcSqlcommand = lcSqlcommand + " " + tcFosettlementfilter;
                            lcSqlcommand = lcSqlcommand + " " + lcSubbranchcode;
                            // The derived table closes without tcContractselfilter and without an
                            // inner ORDER BY, unlike the shape that has no name filter.
                            lcSqlcommand = lcSqlcommand + " ) trnsumm ";
                            // clc is the client record matching the beneficiary id. It is limited
                            // to the greatest idtdoc for each csearch, so when a beneficiary has
                            // several client records, only the one with the highest idtdoc
                            // supplies cclientname.
                            lcSqlcommand = lcSqlcommand + " left join clclient clc ";
                            lcSqlcommand = lcSqlcommand + " on trnsumm.cbenefclid=clc.csearch ";
                            lcSqlcommand = lcSqlcommand + " and clc.idtdoc in (";
                            lcSqlcommand = lcSqlcommand +
                                           " select max(idtdoc) from clclient where csearch in (select cbenefclid from trnsumm) ";
                            lcSqlcommand = lcSqlcommand + " group by csearch) ";
                            lcSqlcommand = lcSqlcommand + " left join contcons ";
                            lcSqlcommand = lcSqlcommand + " on trnsumm.cfirmcode=contcons.cfirmcode ";
                            lcSqlcommand = lcSqlcommand + " and trnsumm.cfincyear=contcons.cfincyear ";
                            lcSqlcommand = lcSqlcommand + " and trnsumm.cAccount=contcons.cConsacct ";
                            lcSqlcommand = lcSqlcommand + " and trnsumm.cexcode=contcons.cConsexchg ";
                            lcSqlcommand = lcSqlcommand + " left join clclient ";
                            lcSqlcommand = lcSqlcommand + " on trnsumm.cLedger=clclient.cLluid";
                            // The name filter is a bind variable, not pasted text. Its value is
                            // passed as given, so tcClientnamefilter must carry its own wildcards,
                            // such as "ABC%", to match anything but an exact name. Rows with no
                            // beneficiary, or no matching client record, have a null cclientname
                            // and are dropped.
                            lcSqlcommand = lcSqlcommand + " WHERE clc.cclientname like :pcClientname ";
                            // The exclusion here tests clclient.cLluid from the left join. A row
                            // whose ledger has no clclient record carries a null cLluid, and the
                            // NOT IN test removes it as well.
                            lcSqlcommand = lcSqlcommand + " and clclient.cLluid not in";
                            lcSqlcommand = lcSqlcommand + " (SELECT cLluid  FROM clclient WHERE idtdoc in (20240118105002663,";
                            lcSqlcommand = lcSqlcommand + "20240221152000740,";
                            lcSqlcommand = lcSqlcommand + "20240224133131640,";
                            lcSqlcommand = lcSqlcommand + "20240223171433867,";
                            lcSqlcommand = lcSqlcommand + "20240607122310040,";
                            lcSqlcommand = lcSqlcommand + "20240223170545630,";
                            lcSqlcommand = lcSqlcommand + "20240223170956040,";
                            lcSqlcommand = lcSqlcommand + "20240223171808657,";
                            lcSqlcommand = lcSqlcommand + "20240223172057353,";
                            lcSqlcommand = lcSqlcommand + "20240709143124300,";
                            lcSqlcommand = lcSqlcommand + "20240223172248807,";
                            lcSqlcommand = lcSqlcommand + "20240223172407440,";
                            lcSqlcommand = lcSqlcommand + "20240627132349920,";
                            lcSqlcommand = lcSqlcommand + "20240529112358753,";
                            lcSqlcommand = lcSqlcommand + "20240214172201016,";
                            lcSqlcommand = lcSqlcommand + "20240624160217980,";
                            lcSqlcommand = lcSqlcommand + "20240628155510876,";
                            lcSqlcommand = lcSqlcommand + "20240626112640083,";
                            lcSqlcommand = lcSqlcommand + "20240706164442860,";
                            lcSqlcommand = lcSqlcommand + "20240627155638203,";
                            lcSqlcommand = lcSqlcommand + "20240527131224363,";
                            lcSqlcommand = lcSqlcommand + "20240627154807250))";
                        }
                    }
                    else if (string.IsNullOrEmpty(tcClientnamefilter))
                    {
                        lcSqlcommand = lcSqlcommand + "select cFirmno,";
                        lcSqlcommand = lcSqlcommand + "cFincyear,";
                        lcSqlcommand = lcSqlcommand + "cAccount cAccount,";
                        lcSqlcommand = lcSqlcommand + "cBatchno as cBatchno,";
                        lcSqlcommand = lcSqlcommand +
                                       "(select case when max(cSequence) >0 then lpad(max(cSequence) + 1,7,'0') else '0000001' end from trnsumm  where cFirmcode = '" +
                                       loLdcommon.gcFirmnumber + "')as cSequence,";
                        lcSqlcommand = lcSqlcommand + "clclient.csearch as cLedgercode,";
                        lcSqlcommand = lcSqlcommand + "dDate as dDate,";
                        lcSqlcommand = lcSqlcommand + "cRefer as cRefer,";
                        lcSqlcommand = lcSqlcommand + "nQtty as nQuantity,";
                        lcSqlcommand = lcSqlcommand + "nRate as nRate,";
                        lcSqlcommand = lcSqlcommand + "cRemark as cRemark,";
                        lcSqlcommand = lcSqlcommand + "cType as cUserflag,";
                        lcSqlcommand = lcSqlcommand + "'' as cSectorcode,";
                        lcSqlcommand = lcSqlcommand + "cOrgtbrokercode,";
                        lcSqlcommand = lcSqlcommand + "trnsumm.cBranchcode as cBranchcode,";
                        lcSqlcommand = lcSqlcommand + "case when nMethod = 0 then null else nMethod end as nExday,";
                        lcSqlcommand = lcSqlcommand +
                                       "case when nbrokamt = 0 then null else nBrokamt end as nBrokamt,";
                        lcSqlcommand = lcSqlcommand + "cHolder,";
                        lcSqlcommand = lcSqlcommand + "cExcode,";
                        lcSqlcommand = lcSqlcommand +
                                       "case when nContract = 0 then null else nContract end as nContract,";
                        lcSqlcommand = lcSqlcommand + "contcons.cConsname as cConsname,";
                        lcSqlcommand = lcSqlcommand + "'T' as cAllocated,";
                        lcSqlcommand = lcSqlcommand + "cclilink ,";
                        lcSqlcommand = lcSqlcommand + "cReff1Type,";
                        lcSqlcommand = lcSqlcommand + "cReff1,";
                        lcSqlcommand = lcSqlcommand + "cReff2,";
                        lcSqlcommand = lcSqlcommand + "cReff3,";
                        lcSqlcommand = lcSqlcommand + "cReff4,";
                        lcSqlcommand = lcSqlcommand + "cAuthcode ,";
                        lcSqlcommand = lcSqlcommand + "nContractId, ";
                        lcSqlcommand = lcSqlcommand + "case when cclientcode = '' then null else cclientcode end as cClientcode,";
                        lcSqlcommand = lcSqlcommand + "case when cbenefclid = '' then null else cbenefclid end as cCbenefclient";
                        lcSqlcommand = lcSqlcommand + " from ";
                        lcSqlcommand = lcSqlcommand + "(select ";
                        lcSqlcommand = lcSqlcommand + "cfirmcode,cfincyear,trnsumm.caccount,";
                        lcSqlcommand = lcSqlcommand +
                                       "cclientcode,cbenefclid,cbatchno,cledger,dDate,cRefer,";
                        lcSqlcommand = lcSqlcommand + "nQtty,nRate,cRemark,cType,cSectorcode,cOrgtbrokercode,";
                        lcSqlcommand = lcSqlcommand + " trnsumm.cbranchcode,";
                        lcSqlcommand = lcSqlcommand + "nExday,nBrokamt,cHolder,cExcode,nContract,";
                        lcSqlcommand = lcSqlcommand + "cReff1Type,cReff1,cReff2,cReff3,cReff4,cAuthcode,nContractId ";
                        lcSqlcommand = lcSqlcommand + "from dbfuncw_transposemarketfeed_trnsumm ";
                        lcSqlcommand = lcSqlcommand + "left join client_info cli ";
                        lcSqlcommand = lcSqlcommand + "on trnsumm.cfirmcode=cli.cfirmcode ";
                        lcSqlcommand = lcSqlcommand + "and trnsumm.cbranchcode=cli.cbranchcode ";
                        lcSqlcommand = lcSqlcommand + "and trnsumm.caccount=cli.cclicode ";
                        lcSqlcommand = lcSqlcommand + "where trnsumm.cbatchno is not null ";
                        lcSqlcommand = lcSqlcommand + "and trnsumm.cfirmcode = '" + loLdcommon.gcFirmnumber + "' ";
                        lcSqlcommand = lcSqlcommand + " and dreceived =to_date('" +
                                       tdTransactiondate.ToString("dd-MMM-yyyy") + "') ";
                        lcSqlcommand = lcSqlcommand + "and isended = 'T' ";
                        lcSqlcommand = lcSqlcommand + "and cflag <> '6' ";
                        lcSqlcommand = lcSqlcommand + "and cHolder = '" + loLdcommon.gcFirmnumber + "' ";
                        lcSqlcommand = lcSqlcommand + lcclientfilter;
                        lcSqlcommand = lcSqlcommand + tcCashsettlementfilter;
                        lcSqlcommand = lcSqlcommand + lcFilepath;
                        lcSqlcommand = lcSqlcommand + " " + lcFilterbyhoholder;
                        lcSqlcommand = lcSqlcommand + " " + lcSubbranchcode2;
                        lcSqlcommand = lcSqlcommand + " " + lcSubbranchho;
                        lcSqlcommand = lcSqlcommand + " " + lcSubbranchcode3;
                        lcSqlcommand = lcSqlcommand + " " + tcFosettlementfilter;
                        lcSqlcommand = lcSqlcommand + " " + lcSubbranchcode;
                        lcSqlcommand = lcSqlcommand + " " + tcContractselfilter;
                        lcSqlcommand = lcSqlcommand + " ) trnsumm ";
                        lcSqlcommand = lcSqlcommand + "left join contcons ";
                        lcSqlcommand = lcSqlcommand + "on trnsumm.cfirmcode=contcons.cfirmcode ";
                        lcSqlcommand = lcSqlcommand + "and trnsumm.cfincyear=contcons.cfincyear ";
                        lcSqlcommand = lcSqlcommand + "and trnsumm.cAccount=contcons.cConsacct ";
                        lcSqlcommand = lcSqlcommand + "and trnsumm.cexcode=contcons.cConsexchg ";
                        lcSqlcommand = lcSqlcommand + "left join clclient ";
                        lcSqlcommand = lcSqlcommand + "on trnsumm.cLedger=clclient.cLluid ";
                        // As in the name-filter shapes, the exclusion is tested on the joined
                        // clclient id, so unmatched ledgers drop out. The non-merge detail shape
                        // tests trnsumm.cLedger directly instead.
                        lcSqlcommand = lcSqlcommand + "where  clclient.cLluid not in ";
                        lcSqlcommand = lcSqlcommand + "(SELECT cLluid  FROM clclient WHERE idtdoc in (20240118105002663,";
                        lcSqlcommand = lcSqlcommand + "20240221152000740,";
                        lcSqlcommand = lcSqlcommand + "20240224133131640,";
                        lcSqlcommand = lcSqlcommand + "20240223171433867,";
                        lcSqlcommand = lcSqlcommand + "20240607122310040,";
                        lcSqlcommand = lcSqlcommand + "20240223170545630,";
                        lcSqlcommand = lcSqlcommand + "20240223170956040,";
                        lcSqlcommand = lcSqlcommand + "20240223171808657,";
                        lcSqlcommand = lcSqlcommand + "20240223172057353,";
                        lcSqlcommand = lcSqlcommand + "20240709143124300,";
                        lcSqlcommand = lcSqlcommand + "20240223172248807,";
                        lcSqlcommand = lcSqlcommand + "20240223172407440,";
                        lcSqlcommand = lcSqlcommand + "20240627132349920,";
                        lcSqlcommand = lcSqlcommand + "20240529112358753,";
                        lcSqlcommand = lcSqlcommand + "20240214172201016,";
                        lcSqlcommand = lcSqlcommand + "20240624160217980,";
                        lcSqlcommand = lcSqlcommand + "20240628155510876,";
                        lcSqlcommand = lcSqlcommand + "20240626112640083,";
                        lcSqlcommand = lcSqlcommand + "20240706164442860,";
                        lcSqlcommand = lcSqlcommand + "20240627155638203,";
                        lcSqlcommand = lcSqlcommand + "20240527131224363,";
                        lcSqlcommand = lcSqlcommand + "20240627154807250))";
                    }
                    else
                    {
                        lcSqlcommand = lcSqlcommand + "select cFirmno,";
                        lcSqlcommand = lcSqlcommand + "cFincyear,";
                        lcSqlcommand = lcSqlcommand + "cAccount cAccount,";
                        lcSqlcommand = lcSqlcommand + "cBatchno as cBatchno,";
                        lcSqlcommand = lcSqlcommand +
                                       "(select case when max(cSequence) >0 then lpad(max(cSequence) + 1,7,'0') else '0000001' end from trnsumm  where cFirmcode = '" +
                                       loLdcommon.gcFirmnumber + "')as cSequence,";
                        lcSqlcommand = lcSqlcommand + "clclient.csearch as cLedgercode,";
                        lcSqlcommand = lcSqlcommand + "dDate as dDate,";
                        lcSqlcommand = lcSqlcommand + "cRefer as cRefer,";
                        lcSqlcommand = lcSqlcommand + "nQtty as nQuantity,";
                        lcSqlcommand = lcSqlcommand + "nRate as nRate,";
                        lcSqlcommand = lcSqlcommand + "cRemark as cRemark,";
                        lcSqlcommand = lcSqlcommand + "cType as cUserflag,";
                        lcSqlcommand = lcSqlcommand + "'' as cSectorcode,";
                        lcSqlcommand = lcSqlcommand + "cOrgtbrokercode,";
                        lcSqlcommand = lcSqlcommand + "trnsumm.cBranchcode as cBranchcode,";
                        lcSqlcommand = lcSqlcommand + "case when nMethod = 0 then null else nMethod end as nExday,";
                        lcSqlcommand = lcSqlcommand +
                                       "case when nbrokamt = 0 then null else nBrokamt end as nBrokamt,";
                        lcSqlcommand = lcSqlcommand + "cHolder,";
                        lcSqlcommand = lcSqlcommand + "cExcode,";
                        lcSqlcommand = lcSqlcommand +
                                       "case when nContract = 0 then null else nContract end as nContract,";
                        lcSqlcommand = lcSqlcommand + "contcons.cConsname as cConsname,";
                        lcSqlcommand = lcSqlcommand + "'T' as cAllocated,";
                        lcSqlcommand = lcSqlcommand + "cclilink ,";
                        lcSqlcommand = lcSqlcommand + "cReff1Type,";
                        lcSqlcommand = lcSqlcommand + "cReff1,";
                        lcSqlcommand = lcSqlcommand + "cReff2,";
                        lcSqlcommand = lcSqlcommand + "cReff3,";
                        lcSqlcommand = lcSqlcommand + "cReff4, ";
                        lcSqlcommand = lcSqlcommand + "cAuthcode ,";
                        lcSqlcommand = lcSqlcommand + "nContractId ,";
                        lcSqlcommand = lcSqlcommand + "case when cclientcode = '' then null else cclientcode end as cClientcode,";
                        lcSqlcommand = lcSqlcommand + "case when cbenefclid = '' then null else cbenefclid end as cCbenefclient";
                        lcSqlcommand = lcSqlcommand + " from ";
                        lcSqlcommand = lcSqlcommand + "(select ";
                        lcSqlcommand = lcSqlcommand + "cfirmcode,cfincyear,cli.";
                        lcSqlcommand = lcSqlcommand + "caccount,cclientcode,cbenefclid,";
                        lcSqlcommand = lcSqlcommand +
                                       "trnsumm.cbatchno,cledger,dDate,cRefer,";
                        lcSqlcommand = lcSqlcommand + "nQtty,nRate,cRemark,cType,cSectorcode,cOrgtbrokercode,";
                        lcSqlcommand = lcSqlcommand + "trnsumm.cbranchcode,";
                        lcSqlcommand = lcSqlcommand + "nExday,nBrokamt,cHolder,cExcode,nContract, ";
                        lcSqlcommand = lcSqlcommand +
                                       "cReff1Type,cReff1,cReff2,cReff3,cReff4,cAuthcode,trnsumm.nContractId ";
                        lcSqlcommand = lcSqlcommand + "from dbfuncw_transposemarketfeed_trnsumm ";
                        lcSqlcommand = lcSqlcommand + "left join client_info cli ";
                        lcSqlcommand = lcSqlcommand + "on trnsumm.cfirmcode=cli.cfirmcode ";
                        lcSqlcommand = lcSqlcommand + "and trnsumm.cbranchcode=cli.cbranchcode ";
                        lcSqlcommand = lcSqlcommand + "and trnsumm.caccount=cli.cclicode ";
                        lcSqlcommand = lcSqlcommand + "where trnsumm.cbatchno is not null ";
                        lcSqlcommand = lcSqlcommand + "and trnsumm.cfirmcode = '" + loLdcommon.gcFirmnumber + "' ";
                        lcSqlcommand = lcSqlcommand + " and dreceived =to_date('" +
                                       tdTransactiondate.ToString("dd-MMM-yyyy") + "') ";
                        lcSqlcommand = lcSqlcommand + "and isended = 'T' ";
                        lcSqlcommand = lcSqlcommand + "and cflag <> '6' ";
                        lcSqlcommand = lcSqlcommand + "and cHolder = '" + loLdcommon.gcFirmnumber + "' ";
                        lcSqlcommand = lcSqlcommand + lcclientfilter;
                        lcSqlcommand = lcSqlcommand + tcCashsettlementfilter;
                        lcSqlcommand = lcSqlcommand + lcFilepath;
                        lcSqlcommand = lcSqlcommand + " " + lcFilterbyhoholder;
                        lcSqlcommand = lcSqlcommand + " " + lcSubbranchcode2;
                        lcSqlcommand = lcSqlcommand + " " + lcSubbranchho;
                        lcSqlcommand = lcSqlcommand + " " + lcSubbranchcode3;
                        lcSqlcommand = lcSqlcommand + " " + tcFosettlementfilter;
                        lcSqlcommand = lcSqlcommand + " " + lcSubbranchcode;
                        lcSqlcommand = lcSqlcommand + " ) trnsumm ";
                        lcSqlcommand = lcSqlcommand + "left join clclient clc ";
                        lcSqlcommand = lcSqlcommand + "on trnsumm.cbenefclid=clc.csearch ";
                        lcSqlcommand = lcSqlcommand + "and clc.idtdoc in (";
                        lcSqlcommand = lcSqlcommand +
                                       "select max(idtdoc) from clclient where csearch in (select cbenefclid from trnsumm) ";
                        lcSqlcommand = lcSqlcommand + "group by csearch) ";
                        lcSqlcommand = lcSqlcommand + "left join contcons ";
                        lcSqlcommand = lcSqlcommand + "on trnsumm.cfirmcode=contcons.cfirmcode ";
                        lcSqlcommand = lcSqlcommand + "and trnsumm.cfincyear=contcons.cfincyear ";
                        lcSqlcommand = lcSqlcommand + "and trnsumm.cAccount=contcons.cConsacct ";
                        lcSqlcommand = lcSqlcommand + "and trnsumm.cexcode=contcons.cConsexchg ";
                        lcSqlcommand = lcSqlcommand + "left join clclient ";
                        lcSqlcommand = lcSqlcommand + "on trnsumm.cLedger=clclient.cLluid ";
                        lcSqlcommand = lcSqlcommand + "WHERE clc.cclientname like :pcClientname ";
                        lcSqlcommand = lcSqlcommand + "and clclient.cLluid not in ";
                        lcSqlcommand = lcSqlcommand + " (SELECT cLluid  FROM clclient WHERE idtdoc in (20240118105002663,";
                        lcSqlcommand = lcSqlcommand + "20240221152000740,";
                        lcSqlcommand = lcSqlcommand + "20240224133131640,";
                        lcSqlcommand = lcSqlcommand + "20240223171433867,";
                        lcSqlcommand = lcSqlcommand + "20240607122310040,";
                        lcSqlcommand = lcSqlcommand + "20240223170545630,";
                        lcSqlcommand = lcSqlcommand + "20240223170956040,";
                        lcSqlcommand = lcSqlcommand + "20240223171808657,";
                        lcSqlcommand = lcSqlcommand + "20240223172057353,";
                        lcSqlcommand = lcSqlcommand + "20240709143124300,";
                        lcSqlcommand = lcSqlcommand + "20240223172248807,";
                        lcSqlcommand = lcSqlcommand + "20240223172407440,";
                        lcSqlcommand = lcSqlcommand + "20240627132349920,";
                        lcSqlcommand = lcSqlcommand + "20240529112358753,";
                        lcSqlcommand = lcSqlcommand + "20240214172201016,";
                        lcSqlcommand = lcSqlcommand + "20240624160217980,";
                        lcSqlcommand = lcSqlcommand + "20240628155510876,";
                        lcSqlcommand = lcSqlcommand + "20240626112640083,";
                        lcSqlcommand = lcSqlcommand + "20240706164442860,";
                        lcSqlcommand = lcSqlcommand + "20240627155638203,";
                        lcSqlcommand = lcSqlcommand + "20240527131224363,";
                        lcSqlcommand = lcSqlcommand + "20240627154807250))";
                    }

                }

                // Always appended, whichever shape was built above. A UNION ALL takes its column
                // names from the first select, so this branch's 32 columns must stay in the same
                // order with compatible types. The names the loop reads (cLedgercode, nQuantity,
                // cUserflag) come from the first branch, even though this branch writes cLedger,
                // nQtty and cType.
                lcSqlcommand = lcSqlcommand + " UNION ALL";
                lcSqlcommand = lcSqlcommand + " (select  ";
                // DISTINCT removes duplicates within this branch only. UNION ALL keeps every row
                // from both branches, so a record returned by both is kept once for each branch.
                lcSqlcommand = lcSqlcommand + " distinct";
                lcSqlcommand = lcSqlcommand + " trnsumm.cFirmno,";
                lcSqlcommand = lcSqlcommand + " trnsumm.cFincyear,";
                lcSqlcommand = lcSqlcommand + " trnsumm.cAccount,";
                lcSqlcommand = lcSqlcommand + " trnsumm.cBatchno,";
                lcSqlcommand = lcSqlcommand + " (select case when max(cSequence) >0 ";
                lcSqlcommand = lcSqlcommand + "then lpad(max(cSequence) + 1,7,'0') ";
                lcSqlcommand = lcSqlcommand + "else '0000001' end ";
                lcSqlcommand = lcSqlcommand + "from trnsumm ";
                // The sequence subquery is repeated so that this branch supplies the same column
                // in the same position as the first branch.
                lcSqlcommand = lcSqlcommand + "where cFirmcode = '" + loLdcommon.gcFirmnumber + "') as cSequence,";
                lcSqlcommand = lcSqlcommand + " cl.csearch as cLedger,";
                lcSqlcommand = lcSqlcommand + " trnsumm.dDate,";
                lcSqlcommand = lcSqlcommand + " trnsumm.cRefer,";
                lcSqlcommand = lcSqlcommand + " trnsumm.nQtty,";
                lcSqlcommand = lcSqlcommand + " trnsumm.nRate,";
                lcSqlcommand = lcSqlcommand + " trnsumm.cRemark,";
                lcSqlcommand = lcSqlcommand + " trnsumm.cType,";
                lcSqlcommand = lcSqlcommand + " trnsumm.cSectorcode,";
                lcSqlcommand = lcSqlcommand + " trnsumm.cOrgtbrokercode,";
                lcSqlcommand = lcSqlcommand + " trnsumm.cbranchcode,";
                lcSqlcommand = lcSqlcommand + " trnsumm.nExday,";
                lcSqlcommand = lcSqlcommand + " trnsumm.nBrokamt,";
                lcSqlcommand = lcSqlcommand + " trnsumm.cHolder,";
                lcSqlcommand = lcSqlcommand + " trnsumm.cExcode,";
                // Unlike the first branch, this branch does not turn zero contract numbers, broker
                // amounts or exchange days into null.
                lcSqlcommand = lcSqlcommand + " trnsumm.nContract as nContract,";
                lcSqlcommand = lcSqlcommand + " contcons.cConsname as cConsname,";
                lcSqlcommand = lcSqlcommand + " '' as cAllocated,";
                lcSqlcommand = lcSqlcommand + " trnsumm.cclilink ,";
                lcSqlcommand = lcSqlcommand + " trnsumm.cReff1Type,";
                lcSqlcommand = lcSqlcommand + " trnsumm.cReff1,";
                lcSqlcommand = lcSqlcommand + " trnsumm.cReff2,";
                lcSqlcommand = lcSqlcommand + " trnsumm.cReff3,";
                lcSqlcommand = lcSqlcommand + " trnsumm.cReff4,";
                lcSqlcommand = lcSqlcommand + " trnsumm.cAuthcode, ";
                lcSqlcommand = lcSqlcommand + " trnsumm.nContractId  ,";
                lcSqlcommand = lcSqlcommand + " case when trnsumm.cclientcode = '' then null else trnsumm.cclientcode end as cClientcode,";
                lcSqlcommand = lcSqlcommand + " case when trnsumm.cbenefclid = '' then null else trnsumm.cbenefclid end as cCbenefclient";
                // This branch reads the feed directly and applies none of the date, branch,
                // settlement, client or name fragments. Its rows are limited only by cline_code,
                // the exclusion list and the option conditions appended below.
                lcSqlcommand = lcSqlcommand + " from dbfuncw_transposemarketfeed_trnsumm trnsumm";
                lcSqlcommand = lcSqlcommand + " left join client_info cli ";
                lcSqlcommand = lcSqlcommand + " on trnsumm.cfirmcode=cli.cfirmcode ";
                lcSqlcommand = lcSqlcommand + " and trnsumm.cbranchcode=cli.cbranchcode";
                lcSqlcommand = lcSqlcommand + " and trnsumm.cAccount=cli.cclicode";
                // contcons is matched on three things. The first is the exchange. The second is
                // cConscode equal to the firm number, because the CASE yields 'A' only then. The
                // third is the last gnLenPadded characters of cConsacct equalling cli.cbroker;
                // with gnLenPadded = 6, an account 'AB000123' is compared as '000123'. The
                // cli.cfirmcode condition also sits in this ON clause, so failing it leaves the
                // contract columns null instead of removing the row.
                lcSqlcommand = lcSqlcommand + " left join contcons ";
                lcSqlcommand = lcSqlcommand + " on contcons.cConsexchg = trnsumm.cExcode ";
                lcSqlcommand = lcSqlcommand + " and 'A' = CASE when cConscode = '" + loLdcommon.gcFirmnumber +
                               "' then 'A' else 'B' end";
                lcSqlcommand = lcSqlcommand +
                               " and substr(cConsacct,-" + loLdcommon.gnLenPadded + ") = cli.cbroker";
                lcSqlcommand = lcSqlcommand + " and cli.cfirmcode = '" + loLdcommon.gcFirmnumber + "'";
                lcSqlcommand = lcSqlcommand + " left join clclient cl";
                lcSqlcommand = lcSqlcommand + " on trnsumm.cLedger=cl.cLluid";
                // cline_code = 0 is the first condition of this branch; the exclusion list and the
                // option conditions follow, each joined with "and".
                lcSqlcommand = lcSqlcommand + " where cline_code=0 ";
                // cl comes from a left join, so a feed row with no clclient record has a null
                // cl.cLluid and is removed by this NOT IN test.
                lcSqlcommand = lcSqlcommand + " and cl.cLluid not in ";
                lcSqlcommand = lcSqlcommand + " (SELECT cLluid  FROM clclient WHERE idtdoc in (20240118105002663,";
                lcSqlcommand = lcSqlcommand + "20240221152000740,";
                lcSqlcommand = lcSqlcommand + "20240224133131640,";
                lcSqlcommand = lcSqlcommand + "20240223171433867,";
                lcSqlcommand = lcSqlcommand + "20240607122310040,";
                lcSqlcommand = lcSqlcommand + "20240223170545630,";
                lcSqlcommand = lcSqlcommand + "20240223170956040,";
                lcSqlcommand = lcSqlcommand + "20240223171808657,";
                lcSqlcommand = lcSqlcommand + "20240223172057353,";
                lcSqlcommand = lcSqlcommand + "20240709143124300,";
                lcSqlcommand = lcSqlcommand + "20240223172248807,";
                lcSqlcommand = lcSqlcommand + "20240223172407440,";
                lcSqlcommand = lcSqlcommand + "20240627132349920,";
                lcSqlcommand = lcSqlcommand + "20240529112358753,";
                lcSqlcommand = lcSqlcommand + "20240214172201016,";
                lcSqlcommand = lcSqlcommand + "20240624160217980,";
                lcSqlcommand = lcSqlcommand + "20240628155510876,";
                lcSqlcommand = lcSqlcommand + "20240626112640083,";
                lcSqlcommand = lcSqlcommand + "20240706164442860,";
                lcSqlcommand = lcSqlcommand + "20240627155638203,";
                lcSqlcommand = lcSqlcommand + "20240527131224363,";
                lcSqlcommand = lcSqlcommand + "20240627154807250))";
                // The conditions below attach to this branch's WHERE, after the closing of the
                // exclusion list. tnIgnoreeconfirm 1 keeps rows with nAETconf '1', 2 keeps rows
                // with '0', and any other value adds no test.
                if (tnIgnoreeconfirm == 1)
                    lcSqlcommand = lcSqlcommand + "and nAETconf = '1' ";
                if (tnIgnoreeconfirm == 2) lcSqlcommand = lcSqlcommand + "and nAETconf = '0' ";
                // Sub-broker and family rows are dropped only when their flags are 1. cthirdcsv =
                // '0' is applied on every call.
                if (tnIgnoresubbroker == 1) lcSqlcommand = lcSqlcommand + " and nSub = '0' ";
                if (tnIgnoreFamily == 1) lcSqlcommand = lcSqlcommand + "and nFamily = '0' ";
                lcSqlcommand = lcSqlcommand + "and cthirdcsv = '0' ";
                // Applies the numeric contract range to this branch. In the normal mode the first
                // branch never gets this range, so only tcContractselfilter, where it is appended,
                // limits contracts there.
                if (tnEntirecontract == 0)
                {
                    lcSqlcommand = lcSqlcommand + "and nContract >='" + tnStartcontractno + "'";
                    lcSqlcommand = lcSqlcommand + "and nContract <='" + tnEndcontractno + "'";
                }
                // Closes the parenthesis opened before this branch's select.
                lcSqlcommand = lcSqlcommand + ") ";

                if (tnMergecontract == 1) lcSqlcommand = lcSqlcommand + " group by ccontract,ctrantype";
                lcSqlcommand = lcSqlcommand + " order by ccontract";
                // The adapter is stored on loLdcommon, replacing any earlier one, and it is
                // replaced again for the second query. The parameter is added only when the text
                // contains the placeholder, so the number of bind values matches the SQL. With a
                // single parameter, the positional binding that OracleCommand uses by default
                // gives the same result as binding by name.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                if (lcSqlcommand.Contains(":pcClientname"))
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add(
                        new OracleParameter("pcClientname", tcClientnamefilter));
                // Fill leaves an already open connection open, so the connection is still
                // available for the second query below.
                loLdcommon.moDataadapter.Fill(loTranpos);

                var liRecCnt = loTranpos.Rows.Count;
                // An empty result is reported through gcErrormessage and a null return. A failure
                // returns the same null, so callers can tell the two apart only by the message.
                if (liRecCnt == 0)
                {
                    loLdcommon.gcErrormessage = "No Transposing records found...";

                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();

                    loConftransposfile = null;
                    return loConftransposfile;
                }

                // The second query fills loConftransposfile from cliebfile, cliaefile and
                // cliabfile. This fixes the table's columns and also loads any rows those tables
                // already hold, which come before the rows added in the loop. Column names come
                // from the cliebfile select, so the aliases in the later selects do not rename
                // anything.
                loConftransposfile = new DataTable();
                lcSqlcommand = "select cFirmno,";
                lcSqlcommand = lcSqlcommand + "cFincyear,";
                lcSqlcommand = lcSqlcommand + "cAccount,";
                lcSqlcommand = lcSqlcommand + "cBatchno,";
                lcSqlcommand = lcSqlcommand + "cSequence,";
                lcSqlcommand = lcSqlcommand + "cLedgercode,";
                lcSqlcommand = lcSqlcommand + "dDate,";
                lcSqlcommand = lcSqlcommand + "cRefer,";
                lcSqlcommand = lcSqlcommand + "nQuantity,";
                lcSqlcommand = lcSqlcommand + "nRate,";
                lcSqlcommand = lcSqlcommand + "cRemark,";
                lcSqlcommand = lcSqlcommand + "cRemark3,";
                lcSqlcommand = lcSqlcommand + "cRemark4,";
                lcSqlcommand = lcSqlcommand + "cUserflag,";
                // cTransactionyear holds the whole gcFinancialyear for cliebfile and cliabfile
                // rows. For cliaefile rows it holds only the last gnLenYear characters: with
                // "20232024" and gnLenYear 4, that select yields "2024".
                lcSqlcommand =
                    lcSqlcommand + "'" + loLdcommon.gcFinancialyear + "' as cTransactionyear,";
                lcSqlcommand = lcSqlcommand + "cSectorcode,";
                lcSqlcommand = lcSqlcommand + "cOrgtbrokercode,";
                lcSqlcommand = lcSqlcommand + "cBranchcode,";
                lcSqlcommand = lcSqlcommand + "cExcode,";
                // cHolder is always the current firm number, whatever the stored rows contain.
                lcSqlcommand = lcSqlcommand + "'" + loLdcommon.gcFirmnumber + "' as cHolder,";
                lcSqlcommand = lcSqlcommand + "nContract contractnum,";
                lcSqlcommand = lcSqlcommand + "cConsname as contractname,";
                lcSqlcommand = lcSqlcommand + "cAllocated,";
                lcSqlcommand = lcSqlcommand + "cclilink ";
                lcSqlcommand = lcSqlcommand + "from cliebfile ";
                lcSqlcommand = lcSqlcommand + "union all ";
                lcSqlcommand = lcSqlcommand + "select cFirmno,";
                lcSqlcommand = lcSqlcommand + "cFincyear,";
                lcSqlcommand = lcSqlcommand + "cAccount,";
                lcSqlcommand = lcSqlcommand + "cBatchno,";
                lcSqlcommand = lcSqlcommand + "cSequence,";
                lcSqlcommand = lcSqlcommand + "cLedgercode,";
                lcSqlcommand = lcSqlcommand + "dDate,";
                lcSqlcommand = lcSqlcommand + "cRefer,";
                // Only the quantities from cliaefile are rounded to whole numbers.
                lcSqlcommand = lcSqlcommand + "round(nQuantity) as nQuantity,";
                lcSqlcommand = lcSqlcommand + "nRate,";
                lcSqlcommand = lcSqlcommand + "cRemark,";
                lcSqlcommand = lcSqlcommand + "cRemark3 as cReff2,";
                lcSqlcommand = lcSqlcommand + "cRemark4 as cReff3,";
                lcSqlcommand = lcSqlcommand + "0 as cReff4,";
                lcSqlcommand = lcSqlcommand + "cUserflag,";
                lcSqlcommand = lcSqlcommand +
                               "substr('" + loLdcommon.gcFinancialyear +
                               "',-" + loLdcommon.gnLenYear + ") as cTransactionyear,";
                lcSqlcommand = lcSqlcommand + "cSectorcode,";
                lcSqlcommand = lcSqlcommand + "cOrgtbrokercode,";
                lcSqlcommand = lcSqlcommand + "cBranchcode,";
                lcSqlcommand = lcSqlcommand + "cExcode,";
                lcSqlcommand = lcSqlcommand + "'" + loLdcommon.gcFirmnumber + "' as cHolder,";
                lcSqlcommand = lcSqlcommand + "nContract contractnum,";
                lcSqlcommand = lcSqlcommand + "cConsname as contractname,";
                lcSqlcommand = lcSqlcommand + "cAllocated,";
                lcSqlcommand = lcSqlcommand + "cclilink ";
                lcSqlcommand = lcSqlcommand + "from cliaefile ";
                lcSqlcommand = lcSqlcommand + "union all ";
                lcSqlcommand = lcSqlcommand + "select cFirmno,";
                lcSqlcommand = lcSqlcommand + "cFincyear,";
                lcSqlcommand = lcSqlcommand + "cAccount,";
                lcSqlcommand = lcSqlcommand + "cBatchno,";
                lcSqlcommand = lcSqlcommand + "cSequence,";
                lcSqlcommand = lcSqlcommand + "cLedgercode,";
                lcSqlcommand = lcSqlcommand + "dDate,";
                lcSqlcommand = lcSqlcommand + "cRefer,";
                lcSqlcommand = lcSqlcommand + "nQuantity,";
                lcSqlcommand = lcSqlcommand + "nRate,";
                lcSqlcommand = lcSqlcommand + "cRemark,";
                lcSqlcommand = lcSqlcommand + "cRemark3 as cReff2,";
                lcSqlcommand = lcSqlcommand + "cRemark4 as cReff3,";
                lcSqlcommand = lcSqlcommand + "0 as cReff4,";
                lcSqlcommand = lcSqlcommand + "cUserflag,";
                lcSqlcommand =
                    lcSqlcommand + "'" + loLdcommon.gcFinancialyear + "' as cTransactionyear,";
                lcSqlcommand = lcSqlcommand + "cSectorcode,";
                lcSqlcommand = lcSqlcommand + "cOrgtbrokercode,";
                lcSqlcommand = lcSqlcommand + "cBranchcode,";
                lcSqlcommand = lcSqlcommand + "cExcode,";
                lcSqlcommand = lcSqlcommand + "'" + loLdcommon.gcFirmnumber + "' as cHolder,";
                lcSqlcommand = lcSqlcommand + "nContract contractnum,";
                lcSqlcommand = lcSqlcommand + "cConsname as contractname,";
                lcSqlcommand = lcSqlcommand + "cAllocated,";
                lcSqlcommand = lcSqlcommand + "cclilink ";
                lcSqlcommand = lcSqlcommand + "from cliabfile ";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                var liupdate =
                    loLdcommon.moDataadapter.Fill(loConftransposfile);

                // Adds one output row for each fetched row, in the order the first query returned
                // them. Rows already loaded from the three file tables stay ahead of these.
                for (liLoopcnt = 0; liLoopcnt <= loTranpos.Rows.Count - 1; liLoopcnt += 1)
                {
                    // Reset on each pass so a name from the previous row is never reused.
                    lcFilename = string.Empty;

                    // The provider code is trimmed and compared case-sensitively to pick the
                    // file-name pattern; codes not listed fall through to the last pattern. The
                    // else after this chain belongs to the outer tnMergecontract test, so merge
                    // mode uses its own name whatever the provider. DBNull values format as empty
                    // text, so a missing ledger code leaves an empty segment in the name.
                    if (tnMergecontract == 0)
                        if (tcDigitalprovider.Trim() == "0000000566" || tcDigitalprovider.Trim() == "MBMOB" ||
                            tcDigitalprovider.Trim() == "0000000599" || tcDigitalprovider.Trim() == "MBMCT")
                        {
                            // Example: date 5 March 2024, ledger L1, reference R1 and exchange EX
                            // give CONTNOTE_05032024_L1_R1_EX_0.pdf. The trailing 0 is a literal
                            // argument.
                            lcFilename = string.Format("CONTNOTE_{0}_{1}_{2}_{3}_{4}.pdf",
                                tdTransactiondate.ToString("ddMMyyyy"), loTranpos.Rows[liLoopcnt]["cLedgercode"],
                                loTranpos.Rows[liLoopcnt]["cReff1"], loTranpos.Rows[liLoopcnt]["cExcode"], 0);
                        }
                        else if (tcDigitalprovider.Trim() == "MBMCF" || tcDigitalprovider.Trim() == "MBMCNE" ||
                                 tcDigitalprovider.Trim() == "MBMNPTE" || tcDigitalprovider.Trim() == "MBMNPTCF")
                        {
                            // Seven arguments are passed, but only placeholders 0 to 5 exist, so
                            // the final 0 is not used. cFincyear must have at least six
                            // characters; otherwise Substring(4, 2) throws and the whole call
                            // returns null. Example with cFincyear "20232024":
                            // 05032024_L1_CONTNOTE_R1_EX_20_2024.pdf.
                            lcFilename = string.Format("{0}_{1}_CONTNOTE_{2}_{3}_{4}_{5}.pdf",
                                tdTransactiondate.ToString("ddMMyyyy"), loTranpos.Rows[liLoopcnt]["cLedgercode"],
                                loTranpos.Rows[liLoopcnt]["cReff1"], loTranpos.Rows[liLoopcnt]["cExcode"],
                                loTranpos.Rows[liLoopcnt]["cFincyear"].ToString().Substring(4, 2),
                                loTranpos.Rows[liLoopcnt]["cFincyear"].ToString().Trim().Substring(4), 0);
                        }
                        else if (tcDigitalprovider.Trim() == "0000000603" || tcDigitalprovider.Trim() == "MBMAPE" ||
                                 tcDigitalprovider.Trim() == "MBMAPCF")
                        {
                            // Only the first six arguments fill placeholders 0 to 5: date, ledger,
                            // reference, exchange, a literal 0, and characters four and five of
                            // cFincyear. string.Format ignores the later arguments, though they
                            // are still evaluated. Example with "20232024":
                            // 05-Mar-2024_L1_CONTNOTE_R1_EX_0_20.pdf. The month abbreviation
                            // follows the current culture.
                            lcFilename = string.Format("{0}_{1}_CONTNOTE_{2}_{3}_{4}_{5}.pdf",
                                tdTransactiondate.ToString("dd-MMM-yyyy"), loTranpos.Rows[liLoopcnt]["cLedgercode"],
                                loTranpos.Rows[liLoopcnt]["cReff1"], loTranpos.Rows[liLoopcnt]["cExcode"], 0,
                                loTranpos.Rows[liLoopcnt]["cFincyear"].ToString().Substring(4, 2),
                                loTranpos.Rows[liLoopcnt]["cFincyear"].ToString().Trim().Substring(4), 0);
                        }
                        else
                        {
                            // Default pattern. For the same example it gives
                            // CONTNOTE_05-Mar-2024_L1_R1_EX_0_20232024.pdf, using the full
                            // cFincyear. The Substring(4) argument fills no placeholder but is
                            // still evaluated, so a cFincyear shorter than four characters throws.
                            lcFilename = string.Format("CONTNOTE_{0}_{1}_{2}_{3}_{4}_{5}.pdf",
                                tdTransactiondate.ToString("dd-MMM-yyyy"), loTranpos.Rows[liLoopcnt]["cLedgercode"],
                                loTranpos.Rows[liLoopcnt]["cReff1"], loTranpos.Rows[liLoopcnt]["cExcode"], 0,
                                loTranpos.Rows[liLoopcnt]["cFincyear"].ToString(),
                                loTranpos.Rows[liLoopcnt]["cFincyear"].ToString().Trim().Substring(4), 0);
                        }
                    else
                        lcFilename = "CONTNOTE_" + loTranpos.Rows[liLoopcnt]["cFincyear"].ToString().Trim() +
                                     "_" + loTranpos.Rows[liLoopcnt]["cReff1"] +
                                     "_" + loTranpos.Rows[liLoopcnt]["cReff3"];

                    // Columns are set by name, so each one must exist in the schema loaded from
                    // the three file tables. The DataRow indexer throws for an unknown name, and
                    // the catch then returns null.
                    loConftransposfilerow = loConftransposfile.NewRow();
                    // The firm and financial year come from loLdcommon, not from the fetched row.
                    loConftransposfilerow["cFirmno"] = loLdcommon.gcFirmnumber;
                    loConftransposfilerow["cFincyear"] = loLdcommon.gcFinancialyear;
                    loConftransposfilerow["cAccount"] = loTranpos.Rows[liLoopcnt]["cAccount"];
                    loConftransposfilerow["cBatchno"] = loTranpos.Rows[liLoopcnt]["cBatchno"];
                    // The sequence is fixed: "0000001" when tnAngleselection is 1, otherwise
                    // "0000000". The cSequence computed by the query is not copied.
                    if (tnAngleselection == 1)
                        loConftransposfilerow["cSequence"] = "0000001";
                    else
                        loConftransposfilerow["cSequence"] = "0000000";
                    loConftransposfilerow["cLedgercode"] = tdTransactiondate;
                    // Merge mode blanks cRemark and cRemark4 and stores a zero quantity. Detail
                    // mode copies the fetched values.
                    if (tnMergecontract == 1)
                    {
                        loConftransposfilerow["cRemark"] = "";
                        loConftransposfilerow["cRemark4"] = "";
                        loConftransposfilerow["nQuantity"] = 0; // removing the value to 0
                    }
                    else
                    {
                        // In detail mode, cRemark holds the ledger search code, the same value
                        // used in the file name. The fetched remark goes to cRemark2 below.
                        loConftransposfilerow["cRemark"] = loTranpos.Rows[liLoopcnt]["cLedgercode"];
                        loConftransposfilerow["cRemark4"] = loTranpos.Rows[liLoopcnt]["cRemark4"];
                        loConftransposfilerow["nQuantity"] = loTranpos.Rows[liLoopcnt]["nQuantity"];
                    }

                    // cFilepath holds only the file name, not the folder. The folder is
                    // tcFilepath, used only for the existence check.
                    loConftransposfilerow["cFilepath"] = lcFilename;
                    // The workstation columns are always set to empty text, and nUserfield to 0.
                    loConftransposfilerow["cWorkstation"] = "";
                    loConftransposfilerow["cWorkstationname"] = "";
                    // Client and beneficiary codes that the query turned into null are stored as
                    // DBNull.
                    loConftransposfilerow["cUserflag1"] = loTranpos.Rows[liLoopcnt]["cClientcode"];
                    loConftransposfilerow["cRemark1"] = loTranpos.Rows[liLoopcnt]["cCbenefclient"];
                    loConftransposfilerow["cRemark2"] = loTranpos.Rows[liLoopcnt]["cRemark"];
                    loConftransposfilerow["cRemark3"] = loTranpos.Rows[liLoopcnt]["cRemark3"];
                    loConftransposfilerow["nUserfield"] = 0;
                    // cContractno receives nContract, which is DBNull for rows where the first
                    // branch returned zero. cContractsel receives cAllocated, which is 'T' or
                    // empty.
                    loConftransposfilerow["cContractno"] = loTranpos.Rows[liLoopcnt]["nContract"];
                    loConftransposfilerow["cContractname"] = loTranpos.Rows[liLoopcnt]["cConsname"];
                    loConftransposfilerow["cContractsel"] = loTranpos.Rows[liLoopcnt]["cAllocated"];


                    // A null tcFilepath is treated as empty, which makes the check relative to the
                    // current working directory. File.Exists returns false rather than throwing
                    // for a path it cannot check, so such rows are marked "No".
                    if (File.Exists(Path.Combine(tcFilepath ?? string.Empty, lcFilename)))
                        loConftransposfilerow["cFileexist"] = "Yes";
                    else
                        loConftransposfilerow["cFileexist"] = "No";
                    // A row joins the table only after every column is set. An exception at any
                    // point still makes the method return null, even though earlier rows were
                    // added.
                    loConftransposfile.Rows.Add(loConftransposfilerow);
                }

                // Closing here on success means the connection is closed on every exit after the
                // first check. A later call must reopen it, because the method refuses a
                // connection that is not open.
                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();

                // ToTable on the default view copies the rows into a new DataTable, and that copy
                // is what the method returns.
                var loView = loConftransposfile.DefaultView;
                loConftransposfile = loView.ToTable();
            }
            catch (Exception loErr)
            {
                // lcFilepath is reused to hold position text from the stack trace. It stays empty
                // when the trace has no "line" marker or the marker is at its very start.
                lcFilepath = string.Empty;
                // The pattern also matches "line " with no digits after it. When a match is found
                // past position 0, everything from six characters after the first "line" to the
                // end of the trace is taken.
                if (Regex.IsMatch(loErr.StackTrace, @"line [0-9]*"))
                    if (Regex.Match(loErr.StackTrace, @"line [0-9]*").Index > 0)
                        lcFilepath = Convert.ToString(loErr.StackTrace.Substring(
                            loErr.StackTrace.IndexOf(@"line", 0) + 6));

                // The message combines the exception text, this method's name and the extracted
                // part of the trace. This is the text the caller sees in gcErrormessage.
                loLdcommon.gcErrormessage = "ERROR - " + loErr.Message + Environment.NewLine +
                                            " In " + System.Reflection.MethodBase.GetCurrentMethod().Name +
                                            "; Line #. " +
                                            lcFilepath;
                // The log entry includes lcSqlcommand as it stood when the exception occurred. If
                // the failure came after the first fill, that is the second query's text.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, loErr.StackTrace,
                    loLdcommon.gcErrormessage, "", "0", lcSqlcommand);

                // The connection is closed on the failure path too, matching the other exits.
                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();

                // Every failure and the empty-result case return this same null.
                loConftransposfile = null;
            }

            // Reached with the copied table on success, or with null after the catch.
            return loConftransposfile;
        }
    }
}
