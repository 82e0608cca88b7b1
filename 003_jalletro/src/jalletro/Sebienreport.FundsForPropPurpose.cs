/*
 * Builds one Oracle query as text for a funds report chosen by tnAngleselection, runs it on the
 * connection held in loLdcommon, and returns the rows as a DataTable, or null with the reason in
 * gcErrormessage. A branch filter and a client-attribute filter are built first from loLdcommon's
 * branch id, flags and code arrays, then spliced into the query text of the chosen case. Every
 * value, dates and numbers included, enters the query by string concatenation; unlike
 * ExportCommodityclientfunds, no bind parameters are used. After the first connection check, every
 * exit closes the shared connection, so a caller must reopen it before calling either method
 * again.
 */
namespace jalletro
{
    public partial class Sebienreport
    {
        /// <summary>
        /// tnAngleselection picks case 1, 2 or 3 of the query text. tnImportedBankbalance,
        /// tnMg13varfile and tnIncludecashmargin are read only by case 1, tnExcludecustodian by
        /// cases 1 and 3, and tnRecomade, tnExcludepro and tdTransactiondate by all three. Apart
        /// from tnAngleselection, only tnImportedBankbalance and tnMg13varfile are compared with
        /// anything, each with 0. The other ints are written into the SQL as their decimal text.
        /// The result is a new table on each call, or null on any failure.
        /// </summary>
        public System.Data.DataTable FundsforProppurpose(System.DateTime tdTransactiondate, int tnRecomade, Ldcommon.ldclasslibrary loLdcommon, int tnAngleselection, int tnImportedBankbalance, int tnExcludepro, int tnIncludecashmargin, int tnExcludecustodian, int tnMg13varfile)
        {
            // Branch filter: empty, a single condition on gcBranchcode, or a join followed by a
            // chain of OR conditions over gaSubbranchho. It is set below and spliced into all
            // three cases after an 'and' rewrite.
            string lcSpfilterby;
            // Client-attribute filter built from gaSubbranchcode when a family, dealer or similar
            // flag is on. It is appended unchanged right after the rewritten lcSpfilterby.
            string lcSpfilterby1;
            // Query text. It starts empty so each case builds from nothing. It is also passed to
            // the error log, so a failure records the text built up to that point, or nothing if
            // the failure comes before the switch.
            string lcSpselect = string.Empty;
            // Index for both filter loops; the catch block reuses it as the reported line number.
            int lnCnt;
            System.Data.DataTable tlbTable;
            // Row count returned by Fill; the returned table holds the same rows.
            int lnFinalValue = 0;
            try
            {
                // A closed or broken connection returns null at once. The reason is appended to
                // whatever gcErrormessage already holds rather than replacing it, and the
                // connection is left untouched, unlike every later exit.
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = loLdcommon.gcErrormessage + "DATABASE CONNECTION IS LOST";
                    return null;
                }
                // A 32-bit process on a 64-bit system is refused. Here the message replaces
                // gcErrormessage and the connection is closed before null is returned. On a 32-bit
                // system the check is skipped entirely.
                if (System.Environment.Is64BitOperatingSystem)
                {
                    if (!(System.Environment.Is64BitProcess))
                    {
                        loLdcommon.gcErrormessage = "32 BIT APPLICATION RUNNING IN 64 BIT OS";
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }
                // Both filters default to empty, which is what the query receives whenever the
                // branch id does not qualify below.
                lcSpfilterby = string.Empty;
                lcSpfilterby1 = string.Empty;
                // Only a branch id starting with '8' can get a filter; every other id sees all
                // branches. An empty gcBranchid makes Substring(0, 1) throw, and a null one throws
                // as well; either lands in the catch and the method returns null.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "8")
                {
                    // '8888' starts with '8' but is treated like a non-'8' id, so both filters
                    // stay empty for it.
                    if (!(loLdcommon.gcBranchid == "8888"))
                    {
                        // With gnSubho equal to 1 the filters are built from the sub-branch
                        // arrays; any other value uses the single gcBranchcode in the else branch.
                        if (loLdcommon.gnSubho == 1)
                        {
                            lnCnt = 1;
                            // The join text comes first and each branch code is then added as an
                            // OR condition. With an empty gaSubbranchho the loop does not run and
                            // only the join text remains in the filter.
                            lcSpfilterby = lcSpfilterby + " inner join OWNER.BRANCH on branch.BRANCH=conllhomaster.CLIENTBRANCH";
                            // Walks gaSubbranchho up to the first blank entry. Trace for {A, B,
                            // blank}: index 0 adds or branch.BRANCH='A', the next entry is
                            // non-blank so ') and (' follows; index 1 adds or branch.BRANCH='B',
                            // the next entry is blank so ') ' is added and the loop stops. For {A,
                            // B} the chain ends after 'B' with no closing text, because the last
                            // element has no look-ahead.
                            for (lnCnt = 0; lnCnt <= (loLdcommon.gaSubbranchho.Length - 1); lnCnt++)
                            {
                                // Each single quote inside a code is doubled so it stays inside
                                // the SQL literal: a code O'K is written as 'O''K'. A null entry
                                // is written as an empty literal.
                                lcSpfilterby = lcSpfilterby + " or branch.BRANCH='" + (loLdcommon.gaSubbranchho[lnCnt] ?? string.Empty).Replace("'", "''") + "'";
                                // The look-ahead calls Trim directly on the next entry, so a null
                                // there throws and the catch turns it into a null return.
                                if (lnCnt + 1 <= (loLdcommon.gaSubbranchho.Length - 1))
                                {
                                    if (loLdcommon.gaSubbranchho[lnCnt + 1].Trim() != string.Empty)
                                    {
                                        lcSpfilterby = lcSpfilterby + ") and (";
                                    }
                                    else
                                    {
                                        // A blank next entry ends the chain, so blank entries and
                                        // everything after them are ignored, even non-blank codes
                                        // further on.
                                        lcSpfilterby = lcSpfilterby + ") ";
                                        break;
                                    }
                                }
                            }
                            // The client-attribute filter is built only when at least one of these
                            // seven flags equals 1; with none, lcSpfilterby1 stays empty on this
                            // path.
                            if (((loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1) || loLdcommon.gnDealerfilter == 1) || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {
                                lnCnt = 0;
                                // This filter also begins with the same join text. Its conditions
                                // carry no leading ' or', so a two-code array {X, Y} with the
                                // family flag on gives the join text followed by CLIENT3='X') and
                                // ( CLIENT3='Y'.
                                lcSpfilterby1 = lcSpfilterby1 + " inner join OWNER.BRANCH on branch.BRANCH=conllhomaster.CLIENTBRANCH";
                                // Same walk as the branch chain, over gaSubbranchcode, stopping at
                                // the first blank entry.
                                for (lnCnt = 0; lnCnt <= (loLdcommon.gaSubbranchcode.Length - 1); lnCnt++)
                                {
                                    // One column is used for every code, picked by the first flag
                                    // found at 1 in this order: family CLIENT3, sub-family
                                    // CLIENT4, dealer BRANCH.CLIENT1, current dealer cur.CLIENT1,
                                    // team leader client2, introducer CLIENT7, otherwise CLIENT9.
                                    // With both the family and dealer flags at 1, every code is
                                    // compared with CLIENT3. This order differs from the order of
                                    // the condition above, where team leader is tested before
                                    // current dealer.
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcSpfilterby1 = lcSpfilterby1 + " CLIENT3='" + (loLdcommon.gaSubbranchcode[lnCnt] ?? string.Empty).Replace("'", "''") + "'";
                                    }
                                    else
                                    {
                                        if (loLdcommon.gnSubFamilyfilter == 1)
                                        {
                                            lcSpfilterby1 = lcSpfilterby1 + " CLIENT4='" + (loLdcommon.gaSubbranchcode[lnCnt] ?? string.Empty).Replace("'", "''") + "'";
                                        }
                                        else
                                        {
                                            if (loLdcommon.gnDealerfilter == 1)
                                            {
                                                lcSpfilterby1 = lcSpfilterby1 + " BRANCH.CLIENT1='" + (loLdcommon.gaSubbranchcode[lnCnt] ?? string.Empty).Replace("'", "''") + "'";
                                            }
                                            else
                                            {
                                                if (loLdcommon.gnCurDealerfilter == 1)
                                                {
                                                    lcSpfilterby1 = lcSpfilterby1 + " cur.CLIENT1='" + (loLdcommon.gaSubbranchcode[lnCnt] ?? string.Empty).Replace("'", "''") + "'";
                                                }
                                                else
                                                {
                                                    if (loLdcommon.gnTeamleaderfilter == 1)
                                                    {
                                                        lcSpfilterby1 = lcSpfilterby1 + " client2='" + (loLdcommon.gaSubbranchcode[lnCnt] ?? string.Empty).Replace("'", "''") + "'";
                                                    }
                                                    else
                                                    {
                                                        if (loLdcommon.gnIntroducerfilter == 1)
                                                        {
                                                            lcSpfilterby1 = lcSpfilterby1 + " CLIENT7='" + (loLdcommon.gaSubbranchcode[lnCnt] ?? string.Empty).Replace("'", "''") + "'";
                                                        }
                                                        else
                                                        {
                                                            // Reached only when, of the seven flags, the
                                                            // relationship flag is the one set to 1.
                                                            lcSpfilterby1 = lcSpfilterby1 + " CLIENT9='" + (loLdcommon.gaSubbranchcode[lnCnt] ?? string.Empty).Replace("'", "''") + "'";
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Same look-ahead rule as the branch chain: a blank next code
                                    // closes with ') ' and stops, and a null next code throws.
                                    if (lnCnt + 1 <= (loLdcommon.gaSubbranchcode.Length - 1))
                                    {
                                        if (loLdcommon.gaSubbranchcode[lnCnt + 1].Trim() != string.Empty)
                                        {
                                            lcSpfilterby1 = lcSpfilterby1 + ") and (";
                                        }
                                        else
                                        {
                                            lcSpfilterby1 = lcSpfilterby1 + ") ";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without sub-branch handling the filter is one condition on
                            // gcBranchcode, a different field from the gcBranchid tested above,
                            // with its quotes doubled. lcSpfilterby1 stays empty on this path.
                            lcSpfilterby = " and branch.BRANCH='" + (loLdcommon.gcBranchcode ?? string.Empty).Replace("'", "''") + "'";
                        }
                    }
                }
                // Receives the query result. It is returned even when Fill adds no rows, so an
                // empty table means the query ran and matched nothing, while null means it failed.
                tlbTable = new System.Data.DataTable();
                // Sql for getting the register data
                switch (tnAngleselection)
                {
                    // Case 1 builds the register query. A tnAngleselection other than 1, 2 or 3
                    // matches no case, so lcSpselect reaches the adapter still empty.
                    case 1:
                        // Oracle treats a SUBSTR start position of 0 as 1, so substr(CLIENT1,0,3)
                        // gives the first three characters: a CLIENT1 of ABC123 gives clientn ABC.
                        // The same idiom is used for every substr(...,0,n) in all cases. PARTAMT
                        // is selected twice, as amount and amount2.
                        lcSpselect = lcSpselect + " select CONLLHOMASTER.ISIN,CONLLHOMASTER.SCHEMEID ,substr(CONLLHOMASTER.CLIENT1,0,3) as clientn,scheme.SCHEMENAME,scheme.PLANTYPE,scheme.OPTIONTYPE,AMC.AMCDESC, branch.branchname,CONLLHOMASTER.PARTAMT as amount,CONLLHOMASTER.PARTAMT as amount2,CONLLHOMASTER.sebicatcode as sno,";
                        // The transaction-type list repeats CSEPR and CSEPS; repeats in an IN list
                        // do not change which rows match. The same list recurs in all three cases.
                        lcSpselect = lcSpselect + " SUM(CASE WHEN trtype in('CBRDM','CBRDS','CSEPR','CSEPR','CSEPS','CSEPR','CSEPS','08','10','18') and transactiondate<='";
                        // Within this sum, a row with recottype 1 and recopercen3 '1' contributes
                        // UNITSSURR times recopercen1. Otherwise CBRDM and CBRDS add unitssurr and
                        // the other listed types subtract it: a CBRDM row of 50 and a CSEPS row of
                        // 20 give 30.
                        lcSpselect = lcSpselect + "', case when recottype=1 and recopercen3='1'THEN UNITSSURR*recopercen1 ELSE case when trtype in('CBRDM','CBRDS') then 1 ELSE -1 END*unitssurr END, 0)) ";
                        lcSpselect = lcSpselect + " AS UNIT,SUM(CASE WHEN trtype in('CBRDM','CBRDS','CSEPR','CSEPR','CSEPS','CSEPR','CSEPS','08','10','18') and transactiondate<='";
                        // FREEUNIT counts freeunits only for clients whose custcode.client1 starts
                        // with a digit from 1 to 9: a code 5123 counts, while 0123 and A123 add 0.
                        // The same leading-digit rule appears as a filter further down.
                        lcSpselect = lcSpselect + "' and substr(custcode.client1,0,1) in ('1','2','3','4','5','6','7','8','9') THEN case when recottype=1 and recopercen3='1' THEN CONLLHOMASTER.freeunits*recopercen1 Else CONLLHOMASTER.freeunits end else 0 end) AS FREEUNIT ";
                        // Firm numbers are inserted as raw text, without the quote doubling
                        // applied to branch codes, and here each is followed by a literal single
                        // quote.
                        lcSpselect = lcSpselect + " from owner.CONLLHOMASTER,owner.AMC,owner.scheme,owner.custcode,owner.branch where CONLLHOMASTER.SCHEMEID =SCHEME.schemeid and CONLLHOMASTER.firmnumber=" + loLdcommon.gcFirmnumber + "'";
                        lcSpselect = lcSpselect + "（CASE WHEN trtype in('CBRDM','CBRDS','CSEPR','CSEPR','CSEPS','CSEPR','CSEPS','08','10','18') and transactiondate<='";
                        lcSpselect = lcSpselect + "' AND CONLLHOMASTER.amcid = AMC.amcid ";
                        lcSpselect = lcSpselect + "AND CONLLHOMASTER.firmnumber = AMC.firmnumber and AMC.FINANCIALYEAR=";
                        // string.Concat over an object array calls ToString on each element and
                        // treats a null element as empty, so gnFinancialyear goes in as its
                        // decimal text right after 'CUSTCODE.FINANCIALYEAR= ' and before a quote;
                        // a value of 7 reads FINANCIALYEAR= 7 there. The same object-array pattern
                        // is used for every int and year inserted below.
                        object CseteroVar = lcSpselect;
                        object[] CdamteroVar = { CseteroVar, " and CUSTCODE.FINANCIALYEAR= ", loLdcommon.gnFinancialyear, "'" };
                        lcSpselect = string.Concat(CdamteroVar);
                        // Rows whose branch firm number appears as a memberno in owner.brboffice
                        // are excluded, as are clients whose custcode.client1 from the third
                        // character on equals MCD, so a code ABMCD is left out.
                        lcSpselect = lcSpselect + " and custcode.branchcode=branch.branchcode and BRANCH.firmnumber not in( select memberno from owner.brboffice)";
                        lcSpselect = lcSpselect + " and substr(custcode.client1,3)!='MCD' ";
                        // A scheme-13 row is excluded when the first three characters of
                        // conllhomaster.client1 joined to its last five characters form EXCLDEV or
                        // EXCLSTA.
                        lcSpselect = lcSpselect + " and not(substr(conllhomaster.client1,0,3)||substr(conllhomaster.client1,length(conllhomaster.client1)-4,5) in ('EXCLDEV','EXCLSTA') and conllhomaster.schemeid=13)  ";
                        lcSpselect = lcSpselect + " and transactiondate<='";
                        // Clients with a null spdate are compared as if their spdate were a fixed
                        // far-future literal; others pass only when spdate is later than the
                        // transaction date. tdTransactiondate is inserted through
                        // DateTime.ToString, so its text, time part included, follows the current
                        // culture's format.
                        lcSpselect = lcSpselect + "' and case when custcode.spdate is NULL THEN '31-DEC-2099' ELSE custcode.SPDATE END>'" + tdTransactiondate + "' ";
                        lcSpselect = lcSpselect + "AND branch.BRANCH = custcode.BRANCHCODE ";
                        lcSpselect = lcSpselect + "AND branch.FIRMNUMBER = custcode.firmnumber ";
                        // Clients listed in owner.emaster or owner.legalheirs, or whose FAMILY
                        // appears as a PARTY_CODE in BR_BOOK_CLOSURE, are excluded from the
                        // register.
                        lcSpselect = lcSpselect + "and custcode.client1 not in (select client1 from owner.emaster where firmnumber=";
                        lcSpselect = lcSpselect + ")";
                        lcSpselect = lcSpselect + "and custcode.client1 not in (select client1 from owner.legalheirs where firmnumber=";
                        lcSpselect = lcSpselect + ") ";
                        lcSpselect = lcSpselect + "and substr(custcode.client1,0,1) in('1','2','3','4','5','6','7','8','9') ";
                        lcSpselect = lcSpselect + "and custcode.FAMILY not in (SELECT PARTY_CODE FROM BR_BOOK_CLOSURE WHERE MEMBERCODE=";
                        lcSpselect = lcSpselect + ") ";
                        // Only rows with a positive sebicatcode are kept; the same condition
                        // recurs in the UNION parts below.
                        lcSpselect = lcSpselect + " and sebicatcode >0 ";
                        lcSpselect = lcSpselect + " and custcode.firmnumber=" + loLdcommon.gcFirmnumber + "'";
                        // Only custcode rows with fROZENASSETS '0' or '9' and TRANSFERABILITY 1 or
                        // 4 are kept; this pair of conditions recurs in later parts.
                        lcSpselect = lcSpselect + " and CUSTCODE.fROZENASSETS IN ('0','9') AND CUSTCODE.TRANSFERABILITY IN (1,4) and custcode.firmnumber=";
                        lcSpselect = lcSpselect + " and getsebicatgry_c03(conllhomaster.schemeid,custcode.client1,custcode.category,";
                        lcSpselect = lcSpselect + "'";
                        lcSpselect = lcSpselect + " and custcode.branchcode=branch.branchcode and BRANCH.firmnumber not in( select memberno from owner.brboffice)";
                        lcSpselect = lcSpselect + " and substr(custcode.client1,3)!='MCD' ";
                        lcSpselect = lcSpselect + " and not(substr(conllhomaster.client1,0,3)||substr(conllhomaster.client1,length(conllhomaster.client1)-4,5) in ('EXCLDEV','EXCLSTA') and conllhomaster.schemeid=13)  ";
                        lcSpselect = lcSpselect + " and transactiondate<='";
                        lcSpselect = lcSpselect + "";
                        // With tnImportedBankbalance equal to 0 the query gains the master-file
                        // exclusion and the extra UNION ALL parts below; any other value takes the
                        // shorter else branch.
                        if (tnImportedBankbalance == 0)
                        {
                            // A holding is excluded when its trimmed client code joined to its
                            // trimmed scheme id matches a master-file pair built the same way:
                            // client 5001 with scheme 12 becomes 500112 on both sides.
                            lcSpselect = lcSpselect + " and ((trim(conllhomaster.client1) || (trim(conllhomaster.schemeid))) not in (Select (trim(Master_file.client1) || (trim(master_file.schemecode))) from Master_file,scheme where master_file.schemecode=scheme.schemeid ";
                            lcSpselect = lcSpselect + " and scheme.FIRMNUMBER =master_file.firmnumber and MASTER_FILE.firmnumber=";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + " ";
                            // Only master-file rows of type SB with a null TRXN_STAT, in schemes
                            // marked is_rtadta B, take part in that exclusion.
                            lcSpselect = lcSpselect + " and master_file.TRXN_TYPE in ('SB') ";
                            lcSpselect = lcSpselect + " and Master_file.TRXN_STAT is NULL";
                            lcSpselect = lcSpselect + " and scheme.is_rtadta in('B') ";
                            lcSpselect = lcSpselect + " and scheme.TYPE_OF_DOC=IpDpAccountDetailsForm ";
                            lcSpselect = lcSpselect + " and scheme.FIRMNUMBER =";
                            lcSpselect = lcSpselect + " and addtimestamp < '";
                            lcSpselect = lcSpselect + " branch.branchname,CONLLHOMASTER.PARTAMT as amount,CONLLHOMASTER.PARTAMT as amount2,";
                            lcSpselect = lcSpselect + " and Date_of_txn<'";
                            lcSpselect = lcSpselect + ") ";
                            lcSpselect = lcSpselect + " and sebicatcode >0 ";
                            lcSpselect = lcSpselect + "" + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + " and master_file.firmnumber =" + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + " group by Master_file.client1,Master_file.schemecode)";
                            lcSpselect = lcSpselect + " and scheme.FIRMNUMBER =" + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + " and TRANSDATE<='";
                            lcSpselect = lcSpselect + "'";
                            lcSpselect = lcSpselect + " and custcode.branchcode=branch.branchcode and BRANCH.firmnumber not in( select memberno from owner.brboffice)";
                            lcSpselect = lcSpselect + " and substr(custcode.client1,3)!='MCD' ";
                            lcSpselect = lcSpselect + " and not(substr(conllhomaster.client1,0,3)||substr(conllhomaster.client1,length(conllhomaster.client1)-4,5) in ('EXCLDEV','EXCLSTA') and conllhomaster.schemeid=13)  ";
                            lcSpselect = lcSpselect + " and transactiondate<='";
                            lcSpselect = lcSpselect + " and conllhomaster.SCHEMEID=";
                            lcSpselect = lcSpselect + " AND Date_of_txn<'" + tdTransactiondate + "' ";
                            object AleteroVar1 = lcSpselect;
                            // tnRecomade is inserted right after the group-by list as its decimal
                            // text: with 2 the piece ends in schemeid 2 followed by a space.
                            object[] AdamteroVar1 = { AleteroVar1, " group by trim(Master_file.client1),master_file.schemecode,trim(conllhomaster.client1),conllhomaster.schemeid ", tnRecomade, " " };
                            lcSpselect = string.Concat(AdamteroVar1);
                            // This part takes master-file rows whose date_of_txn differs from
                            // DATE_ALLOTM, and the next part takes those where the two are equal.
                            // A row with a null in either column satisfies neither comparison in
                            // Oracle, so it falls in neither part.
                            lcSpselect = lcSpselect + " and date_of_txn!=DATE_ALLOTM ";
                            lcSpselect = lcSpselect + " and MASTER_FILE.add_date<='";
                            lcSpselect = lcSpselect + "' GROUP BY ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.SCHEMEID, ";
                            object CpqteroVar = lcSpselect;
                            object[] CdamteroVar1 = { CpqteroVar, " VENDORCODE ", loLdcommon.gnFinancialyear, "'" };
                            lcSpselect = string.Concat(CdamteroVar1);
                            lcSpselect = lcSpselect + "AND branch.BRANCH = custcode.BRANCHCODE ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.CLIENT1 ";
                            lcSpselect = lcSpselect + "and custcode.client1 not in (select client1 from owner.emaster where firmnumber=";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.SCHEMEID, ";
                            lcSpselect = lcSpselect + " and scheme.FIRMNUMBER =master_file.firmnumber and MASTER_FILE.firmnumber=";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + " ";
                            // UNION ALL keeps duplicate rows, so a holding matched by more than
                            // one part appears once for each part that matches it.
                            lcSpselect = lcSpselect + " UNION ALL ";
                            lcSpselect = lcSpselect + "SELECT /*+ INDEX(CONLLHOMASTER PK_CONLLHOMASTER) */ ";
                            lcSpselect = lcSpselect + " and scheme.is_rtadta in('B') ";
                            lcSpselect = lcSpselect + " and scheme.TYPE_OF_DOC=IpDpAccountDetailsForm ";
                            lcSpselect = lcSpselect + "SUBSTR(CONLLHOMASTER.CLIENT1,0,3) AS CLIENTN, ";
                            lcSpselect = lcSpselect + "SCHEME.SCHEMENAME,SCHEME.PLANTYPE,SCHEME.OPTIONTYPE,AMC.AMCDESC,SCHEME.BANKACNO, BRANCH.BRANCHNAME,CONLLHOMASTER.PARTAMT as amount,CONLLHOMASTER.PARTAMT as amount2, ";
                            lcSpselect = lcSpselect + " branch.branchname,CONLLHOMASTER.PARTAMT as amount,CONLLHOMASTER.PARTAMT as amount2,";
                            lcSpselect = lcSpselect + " and Date_of_txn<'";
                            lcSpselect = lcSpselect + ") ";
                            lcSpselect = lcSpselect + " and sebicatcode >0 ";
                            lcSpselect = lcSpselect + "" + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + " and master_file.firmnumber =" + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + " group by Master_file.client1,Master_file.schemecode)";
                            lcSpselect = lcSpselect + " and scheme.FIRMNUMBER =" + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + " and TRANSDATE<='";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + " and custcode.branchcode=branch.branchcode and BRANCH.firmnumber not in( select memberno from owner.brboffice)";
                            lcSpselect = lcSpselect + " and substr(custcode.client1,3)!='MCD' ";
                            lcSpselect = lcSpselect + " and not(substr(conllhomaster.client1,0,3)||substr(conllhomaster.client1,length(conllhomaster.client1)-4,5) in ('EXCLDEV','EXCLSTA') and conllhomaster.schemeid=13)  ";
                            lcSpselect = lcSpselect + " and transactiondate<='";
                            lcSpselect = lcSpselect + " and conllhomaster.SCHEMEID=";
                            lcSpselect = lcSpselect + " AND Date_of_txn<'" + tdTransactiondate + "' ";
                            object AlfteroVar2 = lcSpselect;
                            object[] AdamteroVar2 = { AlfteroVar2, " group by trim(Master_file.client1),master_file.schemecode,trim(conllhomaster.client1),conllhomaster.schemeid ", tnRecomade, " " };
                            lcSpselect = string.Concat(AdamteroVar2);
                            lcSpselect = lcSpselect + " and date_of_txn=DATE_ALLOTM ";
                            lcSpselect = lcSpselect + " and MASTER_FILE.add_date<='";
                            lcSpselect = lcSpselect + "' GROUP BY ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.SCHEMEID, ";
                            object CqfteroVar1 = lcSpselect;
                            object[] CdamteroVar3 = { CqfteroVar1, " VENDORCODE ", loLdcommon.gnFinancialyear, "'" };
                            lcSpselect = string.Concat(CdamteroVar3);
                            lcSpselect = lcSpselect + "AND branch.BRANCH = custcode.BRANCHCODE ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.CLIENT1 ";
                            lcSpselect = lcSpselect + "and custcode.client1 not in (select client1 from owner.emaster where firmnumber=";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.SCHEMEID, ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.CLIENT1 ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "vendorcode ";
                            lcSpselect = lcSpselect + "UNION ALL SELECT /*+ INDEX(CONLLHOMASTER PK_CONLLHOMASTER) " + tdTransactiondate + "CONLLHOMASTER.ISIN, ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.SCHEMEID , ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + " and scheme.TYPE_OF_DOC=IpDpAccountDetailsForm ";
                            // This part selects fixed amount columns and a constant sno instead of
                            // sebicatcode.
                            lcSpselect = lcSpselect + "CONLLHOMASTER.partamt as amount,CONLLHOMASTER.partamt as amount2,8995 as sno, ";
                            lcSpselect = lcSpselect + " SUM(CASE WHEN trtype in('CBRDM','CBRDS','CSEPR','CSEPR','CSEPS','CSEPR','CSEPS','08','10','18') and ";
                            // Here UNIT sums tri_partamt for the listed types up to the
                            // transaction date, rather than PARTAMT or UNITSSURR.
                            lcSpselect = lcSpselect + " CONLLHOMASTER.TRANSACTIONDATE <= '" + tdTransactiondate + "' THEN tri_partamt ELSE 0 END) AS UNIT, ";
                            lcSpselect = lcSpselect + "SUM(CASE WHEN trtype in('SB','SI','SR') and ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.TRANSACTIONDATE <= '";
                            // This part is limited to two fixed scheme ids and sums PARTAMT of SB,
                            // SI and SR rows up to the transaction date.
                            lcSpselect = lcSpselect + "' THEN CONLLHOMASTER.PARTAMT ELSE 0 END) AS UNIT FROM owner.CONLLHOMASTER,owner.AMC,owner.scheme,owner.custcode WHERE CONLLHOMASTER.SCHEMEID in(9129,9172) ";
                            lcSpselect = lcSpselect + "and CONLLHOMASTER.firmnumber=";
                            lcSpselect = lcSpselect + " and CUSTCODE.FINANCIALYEAR='";
                            lcSpselect = lcSpselect + "vendorcode ";
                            lcSpselect = lcSpselect + " and CONLLHOMASTER.CLIENT1=CUSTCODE.CLIENT1 " + tdTransactiondate + "CONLLHOMASTER.ISIN, ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.SCHEMEID , ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + " and scheme.TYPE_OF_DOC=IpDpAccountDetailsForm ";
                            // Only DPCP scheme types enter this part.
                            lcSpselect = lcSpselect + "AND SCHEME.SCHEMETYPE = 'DPCP' ";
                            lcSpselect = lcSpselect + " SUM(CASE WHEN trtype in('CBRDM','CBRDS','CSEPR','CSEPR','CSEPS','CSEPR','CSEPS','08','10','18') and ";
                            lcSpselect = lcSpselect + "AND Date_of_txn < '" + tdTransactiondate + "' ";
                            // The concern code is matched against con_06, except that a non-null
                            // con_06 on one fixed vendor code is replaced by '0003'.
                            lcSpselect = lcSpselect + "and CONLLHOMASTER.CONCERCODE=IIF( CUSTCODE.con_06 is not null and CUSTCODE.VENDORCODE= 'S34824000',  '0003', CUSTCODE.con_06) ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.TRANSACTIONDATE <= '";
                            lcSpselect = lcSpselect + "' THEN CONLLHOMASTER.PARTAMT ELSE 0 END) AS UNIT FROM owner.CONLLHOMASTER,owner.AMC,owner.scheme,owner.custcode WHERE CONLLHOMASTER.SCHEMEID in(9129,9172) ";
                            lcSpselect = lcSpselect + "and CONLLHOMASTER.firmnumber=";
                            lcSpselect = lcSpselect + "AND BRANCH.FIRMNUMBER =";
                            // Holdings whose application number appears as a TRXN_NO in
                            // MASTER_FILE for the firm are left out of this part.
                            lcSpselect = lcSpselect + " and conllhomaster.applicationno NOT IN (SELECT TRXN_NO FROM MASTER_FILE WHERE FIRMNUMBER=";
                            lcSpselect = lcSpselect + ") ";
                            lcSpselect = lcSpselect + " and sebicatcode >0 ";
                            lcSpselect = lcSpselect + "AND SCHEMECODE=CONLLHOMASTER.SCHEMEID AND TRATYPE IN('CSB','CSI','CLSB','CLSI') -- DF430233 " + loLdcommon.gcFirmnumber + "'";
                            object CrdteroVar = lcSpselect;
                            object[] CdamteroVar4 = { CrdteroVar, " and custcode.FINANCIALYEAR=", loLdcommon.gnFinancialyear, "'" };
                            lcSpselect = string.Concat(CdamteroVar4);
                            lcSpselect = lcSpselect + " and scheme.FIRMNUMBER = ";
                            lcSpselect = lcSpselect + " and scheme.FIRMNUMBER = ";
                            lcSpselect = lcSpselect + "'";
                            lcSpselect = lcSpselect + " and custcode.branchcode=branch.branchcode and BRANCH.firmnumber not in( select memberno from owner.brboffice)";
                            lcSpselect = lcSpselect + " and substr(custcode.client1,3)!='MCD' ";
                            lcSpselect = lcSpselect + " and not(substr(conllhomaster.client1,0,3)||substr(conllhomaster.client1,length(conllhomaster.client1)-4,5) in ('EXCLDEV','EXCLSTA') and conllhomaster.schemeid=13)  ";
                            lcSpselect = lcSpselect + " and transactiondate<='";
                            object CpfteroVar1 = lcSpselect;
                            object[] CdamteroVar5 = { CpfteroVar1, " and conllhomaster.SCHEMEID in(9129,9172)", tnRecomade, " " };
                            lcSpselect = string.Concat(CdamteroVar5);
                            lcSpselect = lcSpselect + " and MASTER_FILE.add_date<='" + tdTransactiondate + "' ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.SCHEMEID, ";
                            lcSpselect = lcSpselect + "AND branch.BRANCH = custcode.BRANCHCODE ";
                            lcSpselect = lcSpselect + "ORDER BY ";
                            lcSpselect = lcSpselect + "and custcode.client1 not in (select client1 from owner.emaster where firmnumber=";
                            lcSpselect = lcSpselect + "VENDORCODE ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.CLIENT1 ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "UNION ALL SELECT /*+ INDEX(CONLLHOMASTER PK_CONLLHOMASTER) ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.ISIN, ";
                            lcSpselect = lcSpselect + " and conllhomaster.applicationno NOT IN (SELECT TRXN_NO FROM MASTER_FILE WHERE FIRMNUMBER=";
                            lcSpselect = lcSpselect + ") ";
                            lcSpselect = lcSpselect + " and sebicatcode >0 ";
                            lcSpselect = lcSpselect + "AND SCHEMECODE=CONLLHOMASTER.SCHEMEID AND TRATYPE IN('CSB','CSI','CLSB','CLSI') -- DF430233 " + loLdcommon.gcFirmnumber + "'";
                            object CpateroVar = lcSpselect;
                            object[] CdamteroVar2 = { CpateroVar, " and custcode.FINANCIALYEAR=", loLdcommon.gnFinancialyear, "'" };
                            lcSpselect = string.Concat(CdamteroVar2);
                            lcSpselect = lcSpselect + " and scheme.FIRMNUMBER = ";
                            lcSpselect = lcSpselect + " and scheme.FIRMNUMBER = ";
                            lcSpselect = lcSpselect + "'";
                            lcSpselect = lcSpselect + " and custcode.branchcode=branch.branchcode and BRANCH.firmnumber not in( select memberno from owner.brboffice)";
                            lcSpselect = lcSpselect + " and substr(custcode.client1,3)!='MCD' ";
                            lcSpselect = lcSpselect + " and not(substr(conllhomaster.client1,0,3)||substr(conllhomaster.client1,length(conllhomaster.client1)-4,5) in ('EXCLDEV','EXCLSTA') and conllhomaster.schemeid=13)  ";
                            lcSpselect = lcSpselect + " and transactiondate<='";
                            lcSpselect = lcSpselect + "" + tdTransactiondate + "' ";
                            object CplteroVar = lcSpselect;
                            object[] CdamteroVar6 = { CplteroVar, " and conllhomaster.SCHEMEID in(9129,9172)", tnRecomade, " " };
                            lcSpselect = string.Concat(CdamteroVar6);
                            // This sum counts SB, SI and SR rows only when tdsflag is '1'.
                            lcSpselect = lcSpselect + "SUM(CASE WHEN trtype in('SB','SI','SR') and tdsflag='1' and ";
                            lcSpselect = lcSpselect + "AND branch.BRANCH = custcode.BRANCHCODE ";
                            lcSpselect = lcSpselect + "ORDER BY ";
                            lcSpselect = lcSpselect + "and custcode.client1 not in (select client1 from owner.emaster where firmnumber=";
                            lcSpselect = lcSpselect + "WHERE ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.SCHEMEID in (9129,9172) ";
                            lcSpselect = lcSpselect + "and CONLLHOMASTER.firmnumber=";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + " and SCHEME.firmnumber=";
                            lcSpselect = lcSpselect + "（CASE WHEN trtype in('CBRDM','CBRDS','CSEPR','CSEPR','CSEPS','CSEPR','CSEPS','08','10','18') and transactiondate<='";
                            lcSpselect = lcSpselect + " and custcode.FINANCIALYEAR='";
                            lcSpselect = lcSpselect + " and CONLLHOMASTER.CLIENT1=CUSTCODE.CLIENT1 ";
                            lcSpselect = lcSpselect + "and '";
                            lcSpselect = lcSpselect + "";
                            // The transaction date must fall between the scheme's scmfromdate and
                            // scmtodate; BETWEEN includes both ends.
                            lcSpselect = lcSpselect + "' between scheme.scmfromdate and scheme.scmtodate ";
                            lcSpselect = lcSpselect + "AND CUSTCODE.fROZENASSETS IN ('0','9') AND CUSTCODE.TRANSFERABILITY IN (1,4) ";
                            // Only EQ and IEQ scheme types are taken here.
                            lcSpselect = lcSpselect + "AND SCHEME.SCHEMETYPE in ('EQ','IEQ') ";
                            lcSpselect = lcSpselect + " and conllhomaster.applicationno NOT IN (SELECT TRXN_NO FROM MASTER_FILE WHERE FIRMNUMBER=";
                            lcSpselect = lcSpselect + "AND ADD_DATE <= '";
                            lcSpselect = lcSpselect + "'";
                            // Master-file links are limited to TRATYPE CSB, CSI, CLSB and CLSI,
                            // matched on scheme code.
                            lcSpselect = lcSpselect + "AND SCHEMECODE=CONLLHOMASTER.SCHEMEID AND TRATYPE IN('CSB','CSI','CLSB','CLSI')";
                            lcSpselect = lcSpselect + "leAND SCHEME.is_rtadta in('B') AND SCHEME.TYPE_OF_DOC=IpDpAccountDetailsForm AND Date_of_txn < '";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + " and custcode.FINANCIALYEAR='";
                            lcSpselect = lcSpselect + " and conllhomaster.SCHEMEID in(9129,9172)";
                            lcSpselect = lcSpselect + " UNION ALL SELECT /*+ INDEX(CONLLHOMASTER PK_CONLLHOMASTER) ";
                            lcSpselect = lcSpselect + "AND SCHEMECODE=CONLLHOMASTER.SCHEMEID AND TRATYPE IN('CSB','CSI','CLSB','CLSI')";
                            lcSpselect = lcSpselect + "leAND SCHEME.is_rtadta in('B') AND SCHEME.TYPE_OF_DOC=IpDpAccountDetailsForm AND Date_of_txn < '";
                            // This part reports every row under the fixed branch name HOMEBRANCH
                            // and a constant sno, so its rows are not split by real branch.
                            lcSpselect = lcSpselect + "'HOMEBRANCH' AS BRANCHNAME,CONLLHOMASTER.partamt as amount,CONLLHOMASTER.partamt as amount2,'8995' as SNO, ";
                            lcSpselect = lcSpselect + "SUM(CASE WHEN trtype in('CBRDM','CBRDS','CSEPR','CSEPR','CSEPS','CSEPR','CSEPS','08','10','18') and ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.TRANSACTIONDATE<='";
                            lcSpselect = lcSpselect + "' THEN CONLLHOMASTER.PARTAMT ELSE 0 END) AS UNIT, ";
                            lcSpselect = lcSpselect + "SUM(CASE WHEN trtype in('CBRDM','CBRDS','CSEPR','CSEPR','CSEPS','CSEPR','CSEPS','08','10','18') and ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.TRANSACTIONDATE<='";
                            lcSpselect = lcSpselect + "' THEN CONLLHOMASTER.PARTAMT ELSE 0 END) AS UNIT ";
                            lcSpselect = lcSpselect + "FROM ";
                            lcSpselect = lcSpselect + "WHERE ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.SCHEMEID =SCHEME.schemeid and ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.firmnumber=";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + " and SCHEME.firmnumber=";
                        }
                        else
                        {
                            // Non-zero tnImportedBankbalance: no master-file pair exclusion and
                            // none of the extra UNION parts, only these conditions before the
                            // common tail.
                            lcSpselect = lcSpselect + "（CASE WHEN trtype in('CBRDM','CBRDS','CSEPR','CSEPR','CSEPS','CSEPR','CSEPS','08','10','18') and transactiondate<='";
                            lcSpselect = lcSpselect + " and custcode.FINANCIALYEAR='";
                            lcSpselect = lcSpselect + " and CONLLHOMASTER.CLIENT1=CUSTCODE.CLIENT1 ";
                            lcSpselect = lcSpselect + "and '";
                            lcSpselect = lcSpselect + "" + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + "' between scheme.scmfromdate and scheme.scmtodate " + tdTransactiondate + "' ";
                            lcSpselect = lcSpselect + "AND CUSTCODE.fROZENASSETS IN ('0','9') AND CUSTCODE.TRANSFERABILITY IN (1,4) ";
                            // Client codes must start with 4 to 9 and pass the four- and
                            // five-character exclusion lists spelled out further down.
                            lcSpselect = lcSpselect + "and substr(trim(conllhomaster.client1),0,1) in('4','5','6','7','8','9') and substr(trim(conllhomaster.client1),0,4) not in ";
                            lcSpselect = lcSpselect + "WHERE ";
                            lcSpselect = lcSpselect + "and substr(trim(conllhomaster.client1),0,5) not in ";
                            lcSpselect = lcSpselect + " and CONLLHOMASTER.CLIENT1=CUSTCODE.CLIENT1 ";
                            lcSpselect = lcSpselect + "and '";
                            lcSpselect = lcSpselect + "";
                            // Concern code 250 is left out.
                            lcSpselect = lcSpselect + " and CUSTCODE.CONCERCODE!='250'";
                            lcSpselect = lcSpselect + " and custcode.client1 not in (select client1 from owner.legalheirs where firmnumber=";
                            lcSpselect = lcSpselect + "";
                        }
                        // From here on the text is common to both tnImportedBankbalance paths.
                        lcSpselect = lcSpselect + ") ";
                        lcSpselect = lcSpselect + " and getsebicatgry_c03(conllhomaster.schemeid,custcode.client1,custcode.category,";
                        lcSpselect = lcSpselect + "'";
                        lcSpselect = lcSpselect + " and MASTER_FILE.add_date<='" + loLdcommon.gcFirmnumber + "'";
                        lcSpselect = lcSpselect + " and conllhomaster.SCHEMEID=";
                        lcSpselect = lcSpselect + " AND Date_of_txn<'";
                        lcSpselect = lcSpselect + " group by Master_file.client1,Master_file.schemecode,conllhomaster.client1,conllhomaster.schemeid ";
                        lcSpselect = lcSpselect + "'";
                        lcSpselect = lcSpselect + " and MASTER_FILE.add_date<='" + loLdcommon.gcFirmnumber + "'";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + " AND Date_of_txn<'";
                        lcSpselect = lcSpselect + " and TRANSDATE<='";
                        lcSpselect = lcSpselect + "'";
                        lcSpselect = lcSpselect + " and MASTER_FILE.add_date<='" + loLdcommon.gcFirmnumber + "'";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + " AND Date_of_txn<'";
                        lcSpselect = lcSpselect + " ";
                        lcSpselect = lcSpselect + " and conllhomaster.SCHEMEID=";
                        lcSpselect = lcSpselect + " and MASTER_FILE.add_date<='" + loLdcommon.gcFirmnumber + "'";
                        lcSpselect = lcSpselect + " group by trim(Master_file.client1),master_file.schemecode,trim(conllhomaster.client1),conllhomaster.schemeid ";
                        lcSpselect = lcSpselect + " and date_of_txn=DATE_ALLOTM ";
                        lcSpselect = lcSpselect + " and MASTER_FILE.add_date<='";
                        lcSpselect = lcSpselect + "' GROUP BY ";
                        lcSpselect = lcSpselect + "CONLLHOMASTER.SCHEMEID, ";
                        lcSpselect = lcSpselect + "VENDORCODE " + loLdcommon.gcFirmnumber + "'";
                        lcSpselect = lcSpselect + "ORDER BY ";
                        lcSpselect = lcSpselect + "CONLLHOMASTER.SCHEMEID, " + tdTransactiondate + "' ";
                        lcSpselect = lcSpselect + " UNION ALL SELECT /*+ INDEX(CONLLHOMASTER PK_CONLLHOMASTER) " + tdTransactiondate + "' ";
                        lcSpselect = lcSpselect + "CONLLHOMASTER.ISIN, ";
                        lcSpselect = lcSpselect + "AND branch.BRANCH = custcode.BRANCHCODE ";
                        lcSpselect = lcSpselect + "SUBSTR(CONLLHOMASTER.CLIENT1,0,3) AS CLIENTN, ";
                        lcSpselect = lcSpselect + "SCHEME.SCHEMENAME,SCHEME.PLANTYPE,'-1' as OPTIONTYPE,AMC.AMCDESC,SCHEME.BANKACNO,'HOMEBRANCH' AS BRANCHNAME,CONLLHOMASTER.partamt as amount,CONLLHOMASTER.partamt as amount2,8995 as sno, ";
                        // UNIT for this part counts CSB, CSI, CSR, CBRDM and CBRDS rows with
                        // flowtype CBRMCO at full PARTAMT; other rows count only when recottype is
                        // 1 and recopercen3 is '1', at PARTAMT times recopercen1, otherwise 0.
                        lcSpselect = lcSpselect + "SUM(CASE WHEN trtype in('CSB','CSI','CSR','CBRDM','CBRDS') and flowtype='CBRMCO' and ";
                        lcSpselect = lcSpselect + "CONLLHOMASTER.TRANSACTIONDATE<='";
                        lcSpselect = lcSpselect + "' THEN CONLLHOMASTER.PARTAMT ELSE case when recottype=1 and recopercen3='1' THEN CONLLHOMASTER.PARTAMT*recopercen1 ELSE 0 END END) AS UNIT, " + loLdcommon.gcFirmnumber + "'";
                        lcSpselect = lcSpselect + "SUM(CASE WHEN trtype in('SB','SI','SR') and ";
                        lcSpselect = lcSpselect + "CONLLHOMASTER.TRANSACTIONDATE<='";
                        lcSpselect = lcSpselect + "' THEN CONLLHOMASTER.PARTAMT ELSE 0 END) AS UNIT " + tdTransactiondate + "' ";
                        // tnExcludecustodian follows con_06 with no space, so a value of 1 makes
                        // the text read con_061 followed by a quote.
                        lcSpselect = lcSpselect + " and con_06" + tnExcludecustodian + "'";
                        lcSpselect = lcSpselect + "en '";
                        lcSpselect = lcSpselect + "' ORDER BY ";
                        lcSpselect = lcSpselect + "CONLLHOMASTER.SCHEMEID, ";
                        // Orders by client, family head, then transaction date newest first.
                        lcSpselect = lcSpselect + "CONLLHOMASTER.CLIENT1 ,FAMILYHEAD,TRANSACTIONDATE DESC" + loLdcommon.gcFirmnumber + "'";
                        lcSpselect = lcSpselect + " UNION ALL SELECT /*+ INDEX(CONLLHOMASTER PK_CONLLHOMASTER) ";
                        lcSpselect = lcSpselect + "CONLLHOMASTER.ISIN, ";
                        lcSpselect = lcSpselect + "CONLLHOMASTER.SCHEMEID , " + tdTransactiondate + "' ";
                        object CgteroVar = lcSpselect;
                        object[] CdamteroVar7 = { CgteroVar, " and con_06", tnExcludecustodian, "'" };
                        lcSpselect = string.Concat(CdamteroVar7);
                        lcSpselect = lcSpselect + "en '";
                        lcSpselect = lcSpselect + "'";
                        lcSpselect = lcSpselect + " ";
                        lcSpselect = lcSpselect + "' THEN CONLLHOMASTER.PARTAMT ELSE case when recottype=1 and recopercen3='1' THEN CONLLHOMASTER.PARTAMT*recopercen1 ELSE 0 END END) AS UNIT, " + loLdcommon.gcFirmnumber + "'";
                        lcSpselect = lcSpselect + "SUM(CASE WHEN trtype in('SB','SI','SR') and ";
                        lcSpselect = lcSpselect + "CONLLHOMASTER.TRANSACTIONDATE<='";
                        lcSpselect = lcSpselect + "' THEN CONLLHOMASTER.PARTAMT ELSE 0 END) AS UNIT " + tdTransactiondate + "' ";
                        object AsveteroVar = lcSpselect;
                        object[] AdamteroVar3 = { AsveteroVar, " and con_06", tnExcludecustodian, "'" };
                        lcSpselect = string.Concat(AdamteroVar3);
                        lcSpselect = lcSpselect + "en '";
                        lcSpselect = lcSpselect + "' ORDER BY ";
                        lcSpselect = lcSpselect + "'";
                        lcSpselect = lcSpselect + "CONLLHOMASTER.CLIENT1 ,FAMILYHEAD,TRANSACTIONDATE DESC" + loLdcommon.gcFirmnumber + "'";
                        lcSpselect = lcSpselect + " UNION ALL SELECT /*+ INDEX(CONLLHOMASTER PK_CONLLHOMASTER) ";
                        lcSpselect = lcSpselect + "CONLLHOMASTER.ISIN, ";
                        lcSpselect = lcSpselect + "CONLLHOMASTER.SCHEMEID , " + tdTransactiondate + "' ";
                        object AgveteroVar = lcSpselect;
                        object[] AdamteroVar4 = { AgveteroVar, " and con_06", tnExcludecustodian, "'" };
                        lcSpselect = string.Concat(AdamteroVar4);
                        lcSpselect = lcSpselect + "en ";
                        // Same concern-code mapping as the earlier UNION part: con_06, or '0003'
                        // for the fixed vendor code.
                        lcSpselect = lcSpselect + "and CONLLHOMASTER.CONCERCODE=IIF( CUSTCODE.con_06 is not null and CUSTCODE.VENDORCODE= 'S34824000',  '0003', CUSTCODE.con_06) ";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "AND CUSTCODE.fROZENASSETS IN ('0','9') AND CUSTCODE.TRANSFERABILITY IN (1,4) ";
                        lcSpselect = lcSpselect + "AND SCHEME.SCHEMETYPE in ('EQ','IEQ') " + loLdcommon.gcFirmnumber + "'";
                        lcSpselect = lcSpselect + " and custcode.FIRMNUMBER =";
                        lcSpselect = lcSpselect + "AND BRANCH.FIRMNUMBER =" + tdTransactiondate + "AND scheme.FIRMNUMBER =";
                        lcSpselect = lcSpselect + " and custcode.FINANCIALYEAR='";
                        lcSpselect = lcSpselect + " and CONLLHOMASTER.CLIENT1=CUSTCODE.CLIENT1 ";
                        lcSpselect = lcSpselect + "and '";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "' between scheme.scmfromdate and scheme.scmtodate ";
                        lcSpselect = lcSpselect + "AND CUSTCODE.fROZENASSETS IN ('0','9') AND CUSTCODE.TRANSFERABILITY IN (1,4) ";
                        // Kept client codes start with 4 to 9, have first four characters outside
                        // the list below and first five outside 89999 and 99999: 45678 stays,
                        // while 80081 and 99999 are dropped. Trimming is applied before each test.
                        lcSpselect = lcSpselect + "and substr(trim(conllhomaster.client1),0,1) in('4','5','6','7','8','9') and substr(trim(conllhomaster.client1),0,4) not in ";
                        lcSpselect = lcSpselect + "('8008','8012','8019','8025','8027','8050','8055','8056','8057','8087','8189','8205','8037','9000','8308','8032') ";
                        lcSpselect = lcSpselect + "and substr(trim(conllhomaster.client1),0,5) not in ";
                        lcSpselect = lcSpselect + "('89999','99999') ";
                        lcSpselect = lcSpselect + " AND CUSTCODE.FINANCIALYEAR=";
                        lcSpselect = lcSpselect + "" + loLdcommon.gcFirmnumber + "'";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + " and CUSTCODE.CONCERCODE!='250'";
                        lcSpselect = lcSpselect + " and custcode.client1 not in (select client1 from owner.legalheirs where firmnumber=";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + " and  getsebicatgry_c03(conllhomaster.schemeid,custcode.client1,custcode.category,";
                        lcSpselect = lcSpselect + "'";
                        lcSpselect = lcSpselect + "";
                        object ApteroVar1 = lcSpselect;
                        object[] AdamteroVar5 = { ApteroVar1, " VENDORCODE ", loLdcommon.gnFinancialyear, "'" };
                        lcSpselect = string.Concat(AdamteroVar5);
                        lcSpselect = lcSpselect + "AND BRANCH.BRANCH != '";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "'";
                        object Ciateroar1 = lcSpselect;
                        // tnExcludepro is written as its decimal text between the BSE branch
                        // condition and a vendor-code NOT LIKE pattern.
                        object[] Ciam1 = { Ciateroar1, " AND BRANCH.BRANCH != 'BSE'", tnExcludepro, "%' and CUSTCODE.vendorcode not like '%" };
                        lcSpselect = string.Concat(Ciam1);
                        object Cieteroar1 = lcSpselect;
                        // Application numbers present as P_CODE in OWNER.MFSALE for the firm are
                        // left out; the CPF branch condition is joined in the same piece.
                        object[] Ciem1 = { Cieteroar1, " AND BRANCH.BRANCH != 'CPF'", tnExcludepro, "%' and trim(conllhomaster.APPLICATIONNO) not in(select P_CODE from OWNER.MFSALE where FIRMNUMBER=" };
                        lcSpselect = string.Concat(Ciem1);
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + " and substr(trim(conllhomaster.client1),0,1) in('4','5','6','7','8','9') and substr(trim(conllhomaster.client1),0,4) not in ";
                        // This repeat of the list holds the same sixteen codes in a different
                        // order; order inside IN does not change matching.
                        lcSpselect = lcSpselect + "('8008','8012','8019','8025','8027','8050','8055','8056','8057','8087','8189','8205','8032','9000','8308','8037') ";
                        lcSpselect = lcSpselect + "and substr(trim(conllhomaster.client1),0,5) not in ";
                        lcSpselect = lcSpselect + "('89999','99999') ";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "" + loLdcommon.gcFirmnumber + "'";
                        lcSpselect = lcSpselect + "" + tdTransactiondate + "' ";
                        lcSpselect = lcSpselect + "";
                        // Replace is case-sensitive and rewrites every lowercase 'and' in the
                        // branch filter, not only the leading one. The single-branch form ' and
                        // branch.BRANCH='X'' becomes ' and a.concercode=b.concercode
                        // branch.BRANCH='X'', and in the chain form each ') and (' gains the same
                        // text. An empty filter stays empty. lcSpfilterby1 is appended untouched.
                        lcSpselect = lcSpselect + "'" + lcSpfilterby.Replace("and", "and a.concercode=b.concercode ") + lcSpfilterby1;
                        lcSpselect = lcSpselect + "";
                        object ApteroVar2 = lcSpselect;
                        // tnRecomade appears again as its decimal text, between this condition and
                        // a code list that also contains -3.
                        object[] AdamteroVar6 = { ApteroVar2, " and substr(trim(conllhomaster.client1),0,5) not in ", tnRecomade, "('89999','99999',-3) " };
                        lcSpselect = string.Concat(AdamteroVar6);
                        object ApteroVar3 = lcSpselect;
                        object[] AdamteroVar7 = { ApteroVar3, "group by trim(Master_file.client1),master_file.schemecode,trim(conllhomaster.client1),conllhomaster.schemeid ", tnRecomade, " " };
                        lcSpselect = string.Concat(AdamteroVar7);
                        // UNIT here sums SB and SI rows whose master_file.transdate is on or
                        // before the transaction date.
                        lcSpselect = lcSpselect + "SUM(CASE WHEN trtype in('SB','SI') and master_file.transdate<='";
                        lcSpselect = lcSpselect + "',";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "UNITSSURR, 0)) AS UNIT, ";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "";
                        // Both tnMg13varfile paths restrict scheme documents and cash-margin
                        // schemes. The non-zero path also adds a WHEN for SR and 08 and one more
                        // BROKCODE column at the end of its inner group-by.
                        if (tnMg13varfile == 0)
                        {
                            lcSpselect = lcSpselect + " AND scheme.TYPE_OF_DOC=IpDpAccountDetailsForm";
                            lcSpselect = lcSpselect + " and scheme.FIRMNUMBER=";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + " and scheme.is_rtadta in('B') " + loLdcommon.gcFirmnumber + "'";
                            object Cjeteroar1 = lcSpselect;
                            // tnIncludecashmargin goes in right after 'SCHEMEID in', as its
                            // decimal text.
                            object[] Cjem1 = { Cjeteroar1, " and conllhomaster.SCHEMEID in", tnIncludecashmargin, "'" };
                            lcSpselect = string.Concat(Cjem1);
                            // This scheme subquery selects schemes whose type_of_doc is not
                            // IpDpAccountDetailsForm; the one a few pieces below selects those
                            // where it is.
                            lcSpselect = lcSpselect + "(select schemeid from OWNER.SCHEME where type_of_doc !='IpDpAccountDetailsForm' and firmnumber= " + tdTransactiondate + " ";
                            lcSpselect = lcSpselect + "and dpscheme_id='";
                            lcSpselect = lcSpselect + "CDSL' THEN ";
                            lcSpselect = lcSpselect + "when dpscheme_id='";
                            lcSpselect = lcSpselect + "NSDL' THEN ";
                            lcSpselect = lcSpselect + "ELSE 0 END)-";
                            lcSpselect = lcSpselect + "SUM(CASE  " + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "where A.conc_code_1=b.concercode ";
                            lcSpselect = lcSpselect + "THEN  (B.VENDORCODE||'-'||B.NAME) ELSE ";
                            lcSpselect = lcSpselect + "end VENDORCODE, ";
                            lcSpselect = lcSpselect + "(SELECT A.Con_code_1 from OWNER.CUSTCODE A " + loLdcommon.gcFirmnumber + "(select schemeid from OWNER.SCHEME where type_of_doc ='IpDpAccountDetailsForm' and firmnumber= ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + " conllhomaster.applicationno not in (select trxn_no from OWNER.MASTER_FILE where schemecode=conllhomaster.schemeid and date_of_txn <='";
                            lcSpselect = lcSpselect + "' ";
                            // FAMILYHEAD is taken from a vendor row of vendortype 26 whose
                            // VENDORCODE matches the client's FAMILY.
                            lcSpselect = lcSpselect + "custcode.FAMILY=hm.VENDORCODE and hm.vendortype=26) as FAMILYHEAD, ";
                            // SNO here is sebicatcode, and CLIENTN the first three characters of
                            // custcode.CLIENT1 rather than conllhomaster.CLIENT1.
                            lcSpselect = lcSpselect + "SubStr(custcode.CLIENT1,0,3) as CLIENTN,sebicatcode as SNO, ";
                            lcSpselect = lcSpselect + "SUM(CASE WHEN trtype in('SB','SI','SR') and ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + " and sebicatcode >0 ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "rtrim";
                            lcSpselect = lcSpselect + "then ";
                            lcSpselect = lcSpselect + " and dpscheme_id='";
                            lcSpselect = lcSpselect + " " + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + " group by trim(Master_file.client1),master_file.schemecode,conllhomaster.client1,conllhomaster.schemeid";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "'group by trim(trxn_no))";
                        }
                        else
                        {
                            lcSpselect = lcSpselect + " AND scheme.TYPE_OF_DOC=IpDpAccountDetailsForm";
                            lcSpselect = lcSpselect + " and scheme.FIRMNUMBER=";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + " and conllhomaster.SCHEMEID in" + loLdcommon.gcFirmnumber + "'";
                            object Cjfteroar3 = lcSpselect;
                            object[] Cjfm3 = { Cjfteroar3, " and conllhomaster.SCHEMEID in", tnIncludecashmargin, "'" };
                            lcSpselect = string.Concat(Cjfm3);
                            lcSpselect = lcSpselect + "(select schemeid from OWNER.SCHEME where type_of_doc !='IpDpAccountDetailsForm' and firmnumber= " + tdTransactiondate + " ";
                            lcSpselect = lcSpselect + "and dpscheme_id='";
                            lcSpselect = lcSpselect + "CDSL' THEN ";
                            lcSpselect = lcSpselect + "when dpscheme_id='";
                            lcSpselect = lcSpselect + "NSDL' THEN ";
                            lcSpselect = lcSpselect + "ELSE 0 END)-";
                            lcSpselect = lcSpselect + "SUM(CASE  " + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + "WHEN trtype in ('SR','08') ";
                            lcSpselect = lcSpselect + "where A.conc_code_1=b.concercode ";
                            lcSpselect = lcSpselect + "THEN  (B.VENDORCODE||'-'||B.NAME) ELSE ";
                            lcSpselect = lcSpselect + "THEN  (B.VENDORCODE||'-'||B.NAME) ELSE ";
                            lcSpselect = lcSpselect + "end VENDORCODE, " + loLdcommon.gcFirmnumber + "(select schemeid from OWNER.SCHEME where type_of_doc ='IpDpAccountDetailsForm' and firmnumber= ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + " conllhomaster.applicationno not in (select trxn_no from OWNER.MASTER_FILE where schemecode=conllhomaster.schemeid and date_of_txn <='";
                            lcSpselect = lcSpselect + "' ";
                            lcSpselect = lcSpselect + "custcode.FAMILY=hm.VENDORCODE and hm.vendortype=26) as FAMILYHEAD, ";
                            lcSpselect = lcSpselect + "SubStr(custcode.CLIENT1,0,3) as CLIENTN,sebicatcode as SNO, ";
                            lcSpselect = lcSpselect + "SUM(CASE WHEN trtype in('SB','SI','SR') and ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + " and sebicatcode >0 ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "rtrim";
                            lcSpselect = lcSpselect + "then ";
                            lcSpselect = lcSpselect + " and dpscheme_id='";
                            lcSpselect = lcSpselect + " " + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + " group by trim(Master_file.client1),master_file.schemecode,conllhomaster.client1,conllhomaster.schemeid";
                            lcSpselect = lcSpselect + ",Master_file.BROKCODE";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                        }
                        lcSpselect = lcSpselect + "'group by trim(trxn_no) ";
                        lcSpselect = lcSpselect + ",Master_file.BROKCODE) and transdate<='";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + " and scheme.firmnumber=";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + " and transactiondate<='";
                        // Recommendation rows from recomasttab are matched by firm and recomid.
                        lcSpselect = lcSpselect + " and recomasttab.firmnumber=";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "and recomid=";
                        lcSpselect = lcSpselect + " ";
                        // A row also qualifies when its transactiondate is on or before its
                        // recomdate.
                        lcSpselect = lcSpselect + "or (transactiondate<=recomdate";
                        lcSpselect = lcSpselect + "' and recomasttab.firmnumber=";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + " and transactiondate <='";
                        // Matching is on application number joined to scheme id, the same
                        // pair-by-concatenation used for the master-file exclusion.
                        lcSpselect = lcSpselect + "and applicationno||schemeid in";
                        lcSpselect = lcSpselect + "') and recomid=";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "and applicationno||schemeid in";
                        lcSpselect = lcSpselect + "' " + loLdcommon.gcFirmnumber + "'";
                        // Recommendation rows are grouped by status, id, folio, scheme, ISIN,
                        // firm, family head, broker and application number.
                        lcSpselect = lcSpselect + " and recomasttab.transactiondate <='" + tdTransactiondate + "tdTransactiondate group by recomasttab.activestatus,recomasttab.recomid,folionumber,recomasttab.schemeid,ISIN,recomasttab.firmnumber,familyhead,broker,applicationno ";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + ")";
                        lcSpselect = lcSpselect + ")";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "";
                        lcSpselect = lcSpselect + "SELECT ";
                        // The outer grouping is by CLIENTN and BRANCHCODE, and rows come back
                        // ordered by CLIENTN then SNO.
                        lcSpselect = lcSpselect + " GROUP BY CLIENTN ,BRANCHCODE";
                        lcSpselect = lcSpselect + " ORDER BY CLIENTN, SNO";
                        lcSpselect = lcSpselect + "SELECT ";
                        break;
                    // Case 2 builds the statement-based query over holdings joined to scheme, AMC,
                    // branch and custcode.
                    case 2:
                        {
                            // Sql for getting statement based - enhanced values
                            lcSpselect = lcSpselect + "SELECT /*+ INDEX(CONLLHOMASTER PK_CONLLHOMASTER) */ ";
                            // (0+schemeid) makes Oracle return the scheme id as a number, so a
                            // stored text 0012 comes back as 12. The key column joins client,
                            // con_06, concern code, branch name, ISIN and scheme id with
                            // underscores and ends with a master-file status text.
                            lcSpselect = lcSpselect + "conllhomaster.ISIN,(0+conllhomaster.schemeid) as schemeid ,SUBSTR(conllhomaster.CLIENT1,0,3) as clientn,scheme.schemename,scheme.plantype,scheme.optiontype,amc.amcdesc,conllhomaster.PARTAMT AS amount, conllhomaster.tri_Partamt AS amount1,conllhomaster.PARTAMT AS amount2, conllhomaster.sebicatcode AS SNO, branch.branchname, conllhomaster.CLIENT1||'_'||custcode.con_06||'_'||custcode.CONCERCODE||'_'||branch.branchname||'_'||conllhomaster.ISIN||'_'||conllhomaster.SCHEMEID||'_'||NVL((SELECT decode('";
                            // DECODE returns RP for a PP transaction type and null for any other,
                            // and Oracle concatenation treats null as empty: a PP row with status
                            // X yields 'RP - X.', any other type yields ' - X.'.
                            lcSpselect = lcSpselect + "' DECODE(A.TRXN_TYPE,'PP','RP') || ' - ' || cast(A .TRXN_STAT as varchar2(100)) || '.' from owner.MASTER_FILE A WHERE A.FIRMNUMBER=";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "" + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + "' AND A.TRXN_NO = CONLLHOMASTER.APPLICATIONNO ";
                            lcSpselect = lcSpselect + " AND Date_of_txn<'";
                            lcSpselect = lcSpselect + "AND SCHEMECODE=CONLLHOMASTER.SCHEMEID AND TRATYPE IN('CSB','CSI','CLSB','CLSI') ";
                            lcSpselect = lcSpselect + "and rownum <=1 order by DATE_OF_TXN desc),'')";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "" + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + " AND Date_of_txn<'";
                            lcSpselect = lcSpselect + "AND SCHEMECODE=CONLLHOMASTER.SCHEMEID AND TRATYPE IN('CSB','CSI','CLSB','CLSI') ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "" + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + " AND Date_of_txn<'";
                            lcSpselect = lcSpselect + "AND SCHEMECODE=CONLLHOMASTER.SCHEMEID AND TRATYPE IN('CSB','CSI','CLSB','CLSI') ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "" + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.SCHEMEID, ";
                            lcSpselect = lcSpselect + "VENDORCODE " + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.CLIENT1 ,FAMILYHEAD,TRANSACTIONDATE DESC" + tdTransactiondate + "' ";
                            lcSpselect = lcSpselect + "" + tdTransactiondate + "' ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.ISIN, ";
                            lcSpselect = lcSpselect + "AND branch.BRANCH = custcode.BRANCHCODE ";
                            lcSpselect = lcSpselect + "WHERE ";
                            // Client and scheme pairs found among master-file SB rows are
                            // excluded; here only the holding's client code is trimmed, the scheme
                            // id is not.
                            lcSpselect = lcSpselect + "(TRIM(conllhomaster.client1) || (conllhomaster.schemeid)) not in (Select (trim(Master_file.client1) || (trim(master_file.schemecode))) from Master_file,scheme where ";
                            lcSpselect = lcSpselect + "master_file.schemecode=scheme.schemeid and scheme.firmnumber=";
                            lcSpselect = lcSpselect + "";
                            // As in case 1, only SB master-file rows with a null TRXN_STAT in
                            // is_rtadta B schemes feed the exclusion.
                            lcSpselect = lcSpselect + "AND MASTER_FILE.TRXN_TYPE in ('SB') ";
                            lcSpselect = lcSpselect + "AND MASTER_FILE.TRXN_STAT is NULL";
                            lcSpselect = lcSpselect + "AND scheme.is_rtadta in('B') ";
                            lcSpselect = lcSpselect + "AND scheme.TYPE_OF_DOC=IpDpAccountDetailsForm ";
                            lcSpselect = lcSpselect + "AND scheme.FIRMNUMBER =";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "'";
                            lcSpselect = lcSpselect + "'";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "AND Date_of_txn<'";
                            lcSpselect = lcSpselect + "'";
                            lcSpselect = lcSpselect + "'";
                            lcSpselect = lcSpselect + "'";
                            lcSpselect = lcSpselect + " and master_file.firmnumber =";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "group by trim(Master_file.client1),Master_file.schemecode)";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "'";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "'";
                            lcSpselect = lcSpselect + "'";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "'";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            // Only tdsflag '1' rows dated strictly before the transaction date
                            // pass this test, unlike the on-or-before comparisons elsewhere.
                            lcSpselect = lcSpselect + "AND conllhomaster.tdsflag='1' ";
                            lcSpselect = lcSpselect + "AND conllhomaster.TRANSACTIONDATE<'";
                            // Holdings are tied to custcode by concern code, with a condition on
                            // custcode.con_06 following.
                            lcSpselect = lcSpselect + "and conllhomaster.CONCERCODE = CUSTCODE.concercode and custcode.con_06";
                            object ciateroar1 = lcSpselect;
                            object[] CIAM1 = { ciateroar1, " VENDORCODE ", loLdcommon.gnFinancialyear, "'" };
                            lcSpselect = string.Concat(CIAM1);
                            lcSpselect = lcSpselect + "AND BRANCH.BRANCH != '";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "'";

                            object cieteroar1 = lcSpselect;
                            // tnExcludepro is inserted as its decimal text, in the same place as
                            // in case 1.
                            object[] CIEM1 = { cieteroar1, " AND BRANCH.BRANCH != 'BSE'", tnExcludepro, "%' and CUSTCODE.vendorcode not like '%" };
                            lcSpselect = string.Concat(CIEM1);

                            object cioteroar1 = lcSpselect;
                            object[] CIOM1 = { cioteroar1, " AND BRANCH.BRANCH != 'CPF'", tnExcludepro, "%' and trim(conllhomaster.APPLICATIONNO) not in(select P_CODE from OWNER.MFSALE where FIRMNUMBER=" };
                            lcSpselect = string.Concat(CIOM1);

                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            // Same leading-digit and four-character exclusions as case 1, applied
                            // to conllhomaster.client1 without trimming.
                            lcSpselect = lcSpselect + "and substr(conllhomaster.client1,0,1) in('4','5','6','7','8','9') and substr(conllhomaster.client1,0,4) not in ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "('8008','8012','8019','8025','8027','8050','8055','8056','8057','8087','8189','8205','8032','9000','8308','8037') ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            // BRANCH is strsale, a dash, then csdcode plus HO when city is blank,
                            // else citycode, a dash and csdcode: strsale S with csdcode C1 gives
                            // S-C1HO for a blank city, or S-CT-C1 with citycode CT.
                            lcSpselect = lcSpselect + "strsale||'-'||CASE WHEN trim(city) is null THEN trim(csdcode)||'HO' ELSE trim(citycode)||'-'||csdcode END AS BRANCH, ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            // The angle column comes from owner.conll rows of the firm whose
                            // branchcode matches the holding's branch.
                            lcSpselect = lcSpselect + "owner.conll.firmnumber=";
                            lcSpselect = lcSpselect + " and owner.conll.branchcode=branch.branchcode) as angle ,";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "" + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + "" + tdTransactiondate + "' ";
                            lcSpselect = lcSpselect + "";
                            // Same case-sensitive 'and' rewrite of the branch filter as in case 1,
                            // followed by the unchanged client-attribute filter.
                            lcSpselect = lcSpselect + "'" + lcSpfilterby.Replace("and", "and a.concercode=b.concercode ") + lcSpfilterby1;
                            lcSpselect = lcSpselect + "";
                            object CeuteroVar = lcSpselect;
                            // tnRecomade is inserted as its decimal text before a code list that
                            // includes -3, as in case 1.
                            object[] CeuMm1 = { CeuteroVar, " and substr(trim(conllhomaster.client1),0,5) not in ", tnRecomade, "('89999','99999',-3) " };
                            lcSpselect = string.Concat(CeuMm1);
                            object CeuteroVar1 = lcSpselect;
                            object[] CeuMm2 = { CeuteroVar1, "group by trim(Master_file.client1),master_file.schemecode,trim(conllhomaster.client1),conllhomaster.schemeid ", tnRecomade, " " };
                            lcSpselect = string.Concat(CeuMm2);
                            lcSpselect = lcSpselect + "";
                            // UNIT adds PARTAMT for CBRDM and CBRDS and subtracts it for the other
                            // listed types, unless recottype is 1 and recopercen3 '1', where
                            // UNITSSURR times recopercen1 is used: CBRDM 100 and CSEPR 30 give 70.
                            lcSpselect = lcSpselect + "SUM(CASE WHEN conllhomaster.trtype in('CBRDM','CBRDS','CSEPR','CSEPR','CSEPS','CSEPR','CSEPS','08','10','18') and conllhomaster.transactiondate<='";
                            lcSpselect = lcSpselect + "' THEN case when recottype=1 and recopercen3='1'THEN UNITSSURR*recopercen1 Else case when conllhomaster.trtype in('CBRDM','CBRDS') then conllhomaster.partamt ELSE -conllhomaster.partamt END END ELSE 0 END) AS UNIT, ";
                            lcSpselect = lcSpselect + "UNITSSURR, 0)) AS UNIT, ";
                            lcSpselect = lcSpselect + "SUM(CASE WHEN conllhomaster.trtype in('CBRDM','CBRDS','CSEPR','CSEPR','CSEPS','CSEPR','CSEPS','08','10','18') and conllhomaster.TRANSACTIONDATE <= '";
                            // FREEUNIT sums freeunits for the same types, scaled by recopercen1
                            // under the same recottype rule.
                            lcSpselect = lcSpselect + "' THEN case when recottype=1 and recopercen3='1' THEN CONLLHOMASTER.freeunits*recopercen1 Else CONLLHOMASTER.freeunits end else 0 end) AS FREEUNIT , ";
                            // Grouping is by scheme id and client, so each client-scheme pair
                            // forms one row.
                            lcSpselect = lcSpselect + "GROUP BY conllhomaster.schemeid, conllhomaster.CLIENT1, id VENDORCODE ";
                            lcSpselect = lcSpselect + "";
                            // Rows come back ordered by CLIENTN, then SNO.
                            lcSpselect = lcSpselect + "ORDER BY CLIENTN,sno ";
                            break;
                        }
                    // Case 3 builds a second statement-based query whose outer columns are read
                    // from an inner row set aliased hm.
                    case 3:
                        {
                            // Sql for getting statement based - enhanced values
                            lcSpselect = lcSpselect + "SELECT ";
                            lcSpselect = lcSpselect + "/*+ INDEX(CONLLHOMASTER PK_CONLLHOMASTER) */ ";
                            // The outer select reads application number, ISIN, scheme id, family
                            // head, bank account and amounts from hm.
                            lcSpselect = lcSpselect + "hm.applicationno,";
                            lcSpselect = lcSpselect + "hm.ISIN," + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + "hm.SCHEMEID," + tdTransactiondate + "hm.FAMILYHEAD,";
                            lcSpselect = lcSpselect + ") ";
                            // Same underscore-joined key column and master-file status text as
                            // case 2.
                            lcSpselect = lcSpselect + "conllhomaster.ISIN,(0+conllhomaster.schemeid) as schemeid ,SUBSTR(conllhomaster.CLIENT1,0,3) as clientn,scheme.schemename,scheme.plantype,scheme.optiontype,amc.amcdesc,conllhomaster.PARTAMT AS amount, conllhomaster.tri_Partamt AS amount1,conllhomaster.PARTAMT AS amount2, conllhomaster.sebicatcode AS SNO, branch.branchname, conllhomaster.CLIENT1||'_'||custcode.con_06||'_'||custcode.CONCERCODE||'_'||branch.branchname||'_'||conllhomaster.ISIN||'_'||conllhomaster.SCHEMEID||'_'||NVL((SELECT decode('";
                            lcSpselect = lcSpselect + "',";
                            lcSpselect = lcSpselect + "'";
                            lcSpselect = lcSpselect + " and MASTER_FILE.add_date<='" + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + "hm.bankacno,";
                            lcSpselect = lcSpselect + " AND Date_of_txn<'";
                            lcSpselect = lcSpselect + "AND SCHEMECODE=CONLLHOMASTER.SCHEMEID AND TRATYPE IN('CSB','CSI','CLSB','CLSI') ";
                            lcSpselect = lcSpselect + "hm.amount,";
                            lcSpselect = lcSpselect + "'";
                            lcSpselect = lcSpselect + "hm.amount2," + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + " AND Date_of_txn<'";
                            lcSpselect = lcSpselect + "AND SCHEMECODE=CONLLHOMASTER.SCHEMEID AND TRATYPE IN('CSB','CSI','CLSB','CLSI') ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "'";
                            lcSpselect = lcSpselect + "hm.amount2," + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + " AND Date_of_txn<'";
                            lcSpselect = lcSpselect + "AND SCHEMECODE=CONLLHOMASTER.SCHEMEID AND TRATYPE IN('CSB','CSI','CLSB','CLSI') ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "'";
                            lcSpselect = lcSpselect + "" + loLdcommon.gcFirmnumber + "'";
                            // Same fixed vendor-code mapping to '0003' as in case 1, written here
                            // as a CASE WHEN.
                            lcSpselect = lcSpselect + "custcode.con_06 is not null and custcode.VENDORCODE= 'S34824000' THEN '0003' WHEN ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.SCHEMEID, ";
                            lcSpselect = lcSpselect + "VENDORCODE " + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.CLIENT1 ,FAMILYHEAD,TRANSACTIONDATE DESC" + tdTransactiondate + "' ";
                            lcSpselect = lcSpselect + "" + tdTransactiondate + "' ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.ISIN, ";
                            lcSpselect = lcSpselect + "AND branch.BRANCH = custcode.BRANCHCODE ";
                            lcSpselect = lcSpselect + "";
                            // This part reports rows under the fixed branch name HOMEBRANCH with
                            // OPTIONTYPE -1 and a constant sno.
                            lcSpselect = lcSpselect + "SCHEME.SCHEMENAME,SCHEME.PLANTYPE,'-1' as OPTIONTYPE,AMC.AMCDESC,SCHEME.BANKACNO,'HOMEBRANCH' AS BRANCHNAME,CONLLHOMASTER.partamt as amount,CONLLHOMASTER.partamt as amount2,8995 as sno, ";
                            lcSpselect = lcSpselect + "SUM(CASE WHEN trtype in('CSB','CSI','CSR','CBRDM','CBRDS') and flowtype='CBRMCO' and ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.TRANSACTIONDATE<='";
                            lcSpselect = lcSpselect + "' THEN CONLLHOMASTER.PARTAMT ELSE case when recottype=1 and recopercen3='1' THEN CONLLHOMASTER.PARTAMT*recopercen1 ELSE 0 END END) AS UNIT, " + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + "SUM(CASE WHEN trtype in('SB','SI','SR') and ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.TRANSACTIONDATE<='";
                            lcSpselect = lcSpselect + "' THEN CONLLHOMASTER.PARTAMT ELSE 0 END) AS UNIT " + tdTransactiondate + "' ";
                            // tnExcludecustodian is inserted as its decimal text right after
                            // con_06, as in case 1.
                            lcSpselect = lcSpselect + " and con_06" + tnExcludecustodian + "'";
                            lcSpselect = lcSpselect + "en '";
                            lcSpselect = lcSpselect + "' ORDER BY ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.SCHEMEID, ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.CLIENT1 ,FAMILYHEAD,TRANSACTIONDATE DESC" + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + " UNION ALL SELECT /*+ INDEX(CONLLHOMASTER PK_CONLLHOMASTER) ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.ISIN, ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.SCHEMEID , " + tdTransactiondate + "' ";
                            object DEEteroVar = lcSpselect;
                            object[] DEEdamteroVar = { DEEteroVar, " and con_06", tnExcludecustodian, "'" };
                            lcSpselect = string.Concat(DEEdamteroVar);
                            lcSpselect = lcSpselect + "en '";
                            lcSpselect = lcSpselect + "'";
                            lcSpselect = lcSpselect + " ";
                            lcSpselect = lcSpselect + "' THEN CONLLHOMASTER.PARTAMT ELSE case when recottype=1 and recopercen3='1' THEN CONLLHOMASTER.PARTAMT*recopercen1 ELSE 0 END END) AS UNIT, " + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + "SUM(CASE WHEN trtype in('SB','SI','SR') and ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.TRANSACTIONDATE<='";
                            lcSpselect = lcSpselect + "' THEN CONLLHOMASTER.PARTAMT ELSE 0 END) AS UNIT " + tdTransactiondate + "' ";
                            object DEieteroVar1 = lcSpselect;
                            object[] DEidamteroVar1 = { DEieteroVar1, " and con_06", tnExcludecustodian, "'" };
                            lcSpselect = string.Concat(DEidamteroVar1);
                            lcSpselect = lcSpselect + "en '";
                            lcSpselect = lcSpselect + "' ORDER BY ";
                            lcSpselect = lcSpselect + "'";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.CLIENT1 ,FAMILYHEAD,TRANSACTIONDATE DESC" + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + " UNION ALL SELECT /*+ INDEX(CONLLHOMASTER PK_CONLLHOMASTER) ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.ISIN, ";
                            lcSpselect = lcSpselect + "CONLLHOMASTER.SCHEMEID , " + tdTransactiondate + "' ";
                            object DEoteroVar1 = lcSpselect;
                            object[] DEodamteroVar1 = { DEoteroVar1, " and con_06", tnExcludecustodian, "'" };
                            lcSpselect = string.Concat(DEodamteroVar1);
                            lcSpselect = lcSpselect + "en ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            // Only tdsflag '1' rows dated strictly before the transaction date
                            // pass, as in case 2.
                            lcSpselect = lcSpselect + "AND conllhomaster.tdsflag='1' ";
                            lcSpselect = lcSpselect + "AND conllhomaster.TRANSACTIONDATE<'";
                            lcSpselect = lcSpselect + "and conllhomaster.CONCERCODE = CUSTCODE.concercode and custcode.con_06";
                            object DDAeteroVar = lcSpselect;
                            object[] DDAdamteroVar = { DDAeteroVar, " VENDORCODE ", loLdcommon.gnFinancialyear, "'" };
                            lcSpselect = string.Concat(DDAdamteroVar);
                            lcSpselect = lcSpselect + "AND BRANCH.BRANCH != '";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "'";
                            object DDceteroVar = lcSpselect;
                            // tnExcludepro is inserted as its decimal text before the vendor-code
                            // NOT LIKE pattern, as in the other cases.
                            object[] DDcdamteroVar = { DDceteroVar, " AND BRANCH.BRANCH != 'BSE'", tnExcludepro, "%' and CUSTCODE.vendorcode not like '%" };
                            lcSpselect = string.Concat(DDcdamteroVar);
                            object DDieteroVar = lcSpselect;
                            object[] DDidamteroVar = { DDieteroVar, " AND BRANCH.BRANCH != 'CPF'", tnExcludepro, "%' and trim(conllhomaster.APPLICATIONNO) not in(select P_CODE from OWNER.MFSALE where FIRMNUMBER=" };
                            lcSpselect = string.Concat(DDidamteroVar);
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            // Same client-code filter as case 2: first character 4 to 9 and first
                            // four characters outside the fixed list.
                            lcSpselect = lcSpselect + "and substr(conllhomaster.client1,0,1) in('4','5','6','7','8','9') and substr(conllhomaster.client1,0,4) not in ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "('8008','8012','8019','8025','8027','8050','8055','8056','8057','8087','8189','8205','8032','9000','8308','8037') ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "" + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + "" + tdTransactiondate + "' ";
                            lcSpselect = lcSpselect + "";
                            // Same branch-filter rewrite and client-attribute filter as cases 1
                            // and 2.
                            lcSpselect = lcSpselect + "'" + lcSpfilterby.Replace("and", "and a.concercode=b.concercode ") + lcSpfilterby1;
                            lcSpselect = lcSpselect + "";
                            object DEpteroVar = lcSpselect;
                            // tnRecomade is inserted as its decimal text, as in cases 1 and 2.
                            object[] DEpDm = { DEpteroVar, " and substr(trim(conllhomaster.client1),0,5) not in ", tnRecomade, "('89999','99999',-3) " };
                            lcSpselect = string.Concat(DEpDm);
                            object DEqteroVar = lcSpselect;
                            object[] DEqDm = { DEqteroVar, "group by trim(Master_file.client1),master_file.schemecode,trim(conllhomaster.client1),conllhomaster.schemeid ", tnRecomade, " " };
                            lcSpselect = string.Concat(DEqDm);
                            lcSpselect = lcSpselect + "";
                            // UNIT and FREEUNIT use the same signed sums as case 2: CBRDM and
                            // CBRDS add, the other listed types subtract.
                            lcSpselect = lcSpselect + "SUM(CASE WHEN conllhomaster.trtype in('CBRDM','CBRDS','CSEPR','CSEPR','CSEPS','CSEPR','CSEPS','08','10','18') and conllhomaster.transactiondate<='";
                            lcSpselect = lcSpselect + "' THEN case when recottype=1 and recopercen3='1'THEN UNITSSURR*recopercen1 Else case when conllhomaster.trtype in('CBRDM','CBRDS') then conllhomaster.partamt ELSE -conllhomaster.partamt END END ELSE 0 END) AS UNIT, ";
                            lcSpselect = lcSpselect + "UNITSSURR, 0)) AS UNIT, ";
                            lcSpselect = lcSpselect + "SUM(CASE WHEN conllhomaster.trtype in('CBRDM','CBRDS','CSEPR','CSEPR','CSEPS','CSEPR','CSEPS','08','10','18') and conllhomaster.TRANSACTIONDATE <= '";
                            lcSpselect = lcSpselect + "' THEN case when recottype=1 and recopercen3='1' THEN CONLLHOMASTER.freeunits*recopercen1 Else CONLLHOMASTER.freeunits end else 0 end) AS FREEUNIT , ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "" + loLdcommon.gcFirmnumber + "'";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            // Same BRANCH derivation as case 2, with HO appended to csdcode when
                            // city is blank.
                            lcSpselect = lcSpselect + "strsale||'-'||CASE WHEN trim(city) is null THEN trim(csdcode)||'HO' ELSE trim(citycode)||'-'||csdcode END AS BRANCH, ";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            // Same angle subquery as case 2, matched by firm and branch code.
                            lcSpselect = lcSpselect + "owner.conll.firmnumber=";
                            lcSpselect = lcSpselect + " and owner.conll.branchcode=branch.branchcode) as angle ,";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            lcSpselect = lcSpselect + "";
                            break;
                        }
                }
                // A new adapter replaces the one kept in loLdcommon.moDataadapter, the same shared
                // field ExportCommodityclientfunds uses, and runs lcSpselect as a plain text
                // command with no parameters.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSpselect, loLdcommon.gcConn);
                // The connection is already open, so Fill leaves it open; any Oracle error in the
                // built text surfaces as an exception and goes to the catch.
                lnFinalValue = loLdcommon.moDataadapter.Fill(tlbTable);
                // The message is overwritten with a fixed success text even when no rows came
                // back, so callers tell success from failure by the null return, not by row count.
                loLdcommon.gcErrormessage = "Data Sent Successfully";
                // The connection is closed on success too, so a later call to either method
                // returns null until the caller reopens it.
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return tlbTable;
            }
            catch (System.Exception lcEx)
            {
                // lnCnt is reset so the reported line number is 0 unless the marker below is
                // found.
                lnCnt = 0;
                // Only a stack trace containing ':alderia.c#:' followed by word characters, at a
                // position after the start of the trace, changes lnCnt.
                if (System.Text.RegularExpressions.Regex.IsMatch(lcEx.StackTrace, @":alderia.c#(:\w{1,})"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(lcEx.StackTrace, @":alderia.c#(:\w{1,})").Index > 0)
                    {
                        lnCnt = System.Convert.ToInt32(lcEx.StackTrace.Substring(lcEx.StackTrace.IndexOf(":alderia.c#", 0) + 6));
                    }
                }
                // The message replaces gcErrormessage: ' Error From ', the exception message, a
                // new line, ' Location Function Name :', the method name FundsforProppurpose, then
                // 'line no:' with lnCnt and no space before it, giving for example
                // FundsforProppurposeline no:0.
                loLdcommon.gcErrormessage = " Error From " + lcEx.Message + System.Environment.NewLine + " Location Function Name :" + System.Reflection.MethodBase.GetCurrentMethod().Name + "line no:" + lnCnt;
                // Closing before logging means the log call runs with the connection already
                // closed.
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The log gets a fixed label, the stack trace, the message, the firm, gcUserid and
                // gcLoginipaddress joined with no separator, and the query text as built so far.
                loLdcommon.WriteToErrorLog("alderia.cs", lcEx.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSpselect);
                // Every failure after the first checks ends here as null; the exception itself is
                // not rethrown to the caller.
                return null;
            }
        }
    }
}
