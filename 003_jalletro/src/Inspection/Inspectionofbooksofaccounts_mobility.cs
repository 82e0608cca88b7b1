/*
 * Builds and runs, inside the partial Inspectionofbooksofaccounts class, one long Oracle query
 * that lists each level-3 account whose type begins with 109 for the current firm and financial
 * year, with its latest active bank file details and net balances split into five voucher-number
 * ranges. The single method reads its connection, firm number and financial year from the shared
 * Ldcommon.ldclasslibrary object, and it stores the data adapter it creates back on that object.
 * The caller must open gcConn first, because the method never opens it. On success it returns the
 * filled DataTable and leaves the connection open. On failure it returns null and puts the reason
 * in gcErrormessage; every failure path after the first check also closes the connection.
 */
using System;
using System.Data;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Reflection;




namespace Inspection
{
    public partial class Inspectionofbooksofaccounts
    {
        /// <summary>
        /// Takes the shared library object and an end date, and returns the result rows or null.
        /// There are three null outcomes: a connection message when gcConn is not open, a version
        /// message when a 32-bit process runs on a 64-bit system, and an exception message when
        /// running the query throws. Otherwise it returns the filled table, which has no rows only
        /// when the firm and year have no 109 level-3 accounts, since those accounts drive every
        /// branch.
        /// </summary>
        public DataTable bankbalancesummary(Ldcommon.ldclasslibrary loLdcommon, DateTime tdEnddate)
        {

            // Declared before the try block so the catch handler can pass the SQL text to the
            // error log.
            String lcsqlstatement = string.Empty;

            // The table gets no schema here; the data adapter creates its columns from the query's
            // result set during Fill.
            DataTable loBankbalancesummary = new DataTable();

            // The try covers the checks, the query build and the Fill, so any exception, including
            // an Oracle error raised by Fill, ends in the catch below with a logged message and a
            // null result.
            try
            {

                // Only the state is checked, and the method never opens the connection, so callers
                // must open gcConn first. Returning here leaves gcConn as it is, unlike the later
                // failure paths, which close it.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    // The reason goes into the shared gcErrormessage field because the return
                    // value is only null; callers read that field to learn what went wrong.
                    loLdcommon.gcErrormessage = "وجود مشكلة في الاتصال بقاعدة البيانات";

                    return null;
                }

               // The bitness test runs only on a 64-bit operating system. On a 32-bit system the
               // inner test is skipped and the query goes ahead.
               if (Environment.Is64BitOperatingSystem == true)
                {
                    // A 32-bit process on a 64-bit system is turned away before any SQL is built
                    // or sent.
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "الرجاء التأكد من استخدام الإصدار المناسب للجهاز";
                        // Unlike the first check, this path closes an open connection before
                        // returning, so a caller that retries must reopen gcConn.
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }

               
                // Six consecutive days ending on tdEnddate: ldEndcur is five days earlier and
                // ldEndpre4 is tdEnddate itself. AddDays crosses month and year ends, so a
                // tdEnddate on the 2nd of a month gives an ldEndcur in the previous month.
                DateTime ldEndcur = tdEnddate.AddDays(-5);
                DateTime ldEndpre = tdEnddate.AddDays(-4);
                DateTime ldEndpre1 = tdEnddate.AddDays(-3);
                DateTime ldEndpre2 = tdEnddate.AddDays(-2);
                DateTime ldEndpre3 = tdEnddate.AddDays(-1);
                DateTime ldEndpre4 = tdEnddate;
                // Each day becomes an eight-digit integer equal to year*10000 + month*100 + day
                // through the yyyyMMdd pattern, so a later day always compares larger. ToString
                // uses the current culture's calendar, so the digits follow that calendar. Of
                // these integers, only liBndc is bound to the query, as :enddate.
                int liBndc = Convert.ToInt32(ldEndcur.ToString("yyyyMMdd"));
                int liBndp = Convert.ToInt32(ldEndpre.ToString("yyyyMMdd"));
                int liBndp1 = Convert.ToInt32(ldEndpre1.ToString("yyyyMMdd"));
                int liBndp2 = Convert.ToInt32(ldEndpre2.ToString("yyyyMMdd"));
                int liBndp3 = Convert.ToInt32(ldEndpre3.ToString("yyyyMMdd"));
                int liBndp4 = Convert.ToInt32(ldEndpre4.ToString("yyyyMMdd"));

                // The statement is built by appending pieces; seven SELECT branches are joined
                // with UNION ALL, and each branch repeats the same outer shape with different join
                // and filter rules.
                lcsqlstatement = string.Empty;
                 // Branch one: each output row pairs an account from U with the bank,
                 // mobility-type and balance columns from t. When the LEFT JOIN finds no t row,
                 // every t column comes back null while the account columns still come from U.
                 lcsqlstatement += "SELECT  u.cacc_accname AS cAccname, u.cTypedesc AS cTypedesc,t.cBeneficiaryname as cBeneficiaryname,  t.cbranchname as cbranchname, t.cBanknumber as cBanknumber, "; 
                lcsqlstatement += "t.cApptypename as cApptypename, t.cMobility_id as cMobility_id  , t.batch_anceis as batch_anceis , t.batch_3 as batch_3 , "; 
                  lcsqlstatement += "t.batch_2 as batch_2 , t.batch_1 as batch_1 ,t.batch_cur as batch_cur , t.nTotal, ("; 
                  // cBalance_type is a scalar subquery: the name of the level-1 account of the
                  // same firm and year whose first type character equals u.cacc_acctype. With no
                  // match it yields null, and Oracle raises an error if more than one row matches,
                  // so at most one level-1 account may satisfy it.
                  lcsqlstatement += "SELECT  acc2.cacc_accname FROM atmacc acc2 WHERE acc2.cacc_firmnumber = :firmnumber AND acc2.nacc_year = :financialyear "; 
                  lcsqlstatement += "AND acc2.nacc_level = 1 AND SUBSTR(acc2.cacc_acctype,1,1) = u.cacc_acctype) AS cBalance_type FROM";
                  // U is the driving set: every level-3 account of the firm and year whose type
                  // begins with the text 109 (LIKE '109%', so both '1091' and '109001' qualify).
                  // Because U is on the left of the LEFT JOIN, such an account is listed even when
                  // it has no bank file or entries.
                  lcsqlstatement += "(SELECT   acc.cacc_acctype, acc.cacc_accname, acc.cacc_parentacctype FROM atmacc acc "; 
                  lcsqlstatement += "WHERE acc.cacc_firmnumber = :firmnumber AND acc.nacc_year = :financialyear "; 
                  lcsqlstatement += "AND acc.nacc_level = 3 AND acc.cacc_acctype LIKE '109%') U LEFT JOIN (";
                  // t produces one row per grouped bank account: account type, mobility id,
                  // beneficiary, bank name and number, branch name, and the mobility type's name
                  // and order from atmmobilitytype.
                  lcsqlstatement += "SELECT  acc.cacc_acctype AS acctype,ms.cMobility_id AS cMobility_id, bk.cbk_beneficiaryname AS cBeneficiaryname, bk.cbank_name AS cbankname, bk.cbank_banknumber AS cBanknumber, bk.cbk_branchname as cbranchname, acc.cacc_accname AS cAccname, "; 
                  lcsqlstatement += "acc.cacc_acctype AS cAcctype, acc.nacc_level AS nAccLevel, typ.cMobilitytype_type AS cApptypename,typ.mobilitytype_order AS cApptypeorder, ";
                  // batch_cur through batch_anceis are correlated subqueries. For each account
                  // they take the sum of nent_cur minus the sum of nent_pre over all entries of
                  // the firm and year whose first six type characters equal the account type,
                  // limited to one ccdc_number range. NVL turns an empty range into 0 instead of
                  // null.
                  lcsqlstatement += "    nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '00001' AND '09999'),0) AS batch_cur,";
                  // ccdc_number is compared as text, so the zero-padded five-character form
                  // matters: '12345' falls in batch_1, while '10000', '20000', '30000' and '40000'
                  // lie between two ranges and count in none. These subqueries apply no end-date
                  // or division filter, unlike the joined entries further down.
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '10001' AND '19999'),0) AS batch_1, ";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '20001' AND '29999'),0) AS batch_2, ";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '30001' AND '39999'),0) AS batch_3, ";
                  // The range '40001' to '49999' gives batch_anceis. Every branch repeats these
                  // same five subqueries unchanged.
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '40001' AND '49999'),0) AS batch_anceis, ";
                  // nTotal is summed over every row the joins below leave in the group, so the
                  // condition, bank and entry rows joined to an account all take part in it.
                  lcsqlstatement += "SUM(ac.nacc_cur) - SUM(ac.nacc_pre) AS nTotal FROM atmcondetail cond INNER JOIN atmacc acc ON cond.cacc_firmnumber = acc.cacc_firmnumber AND cond.nacc_year = acc.nacc_year ";
                  // A condition row attaches to an account when the first six characters of
                  // cacn_acctype equal its type, so a longer condition type such as '1090011'
                  // matches account '109001'.
                  lcsqlstatement += "    AND SUBSTR(cond.cacn_acctype,1,6) = acc.cacc_acctype ";
                  // In this branch ac is the same account row again, matched on equal type. Other
                  // branches match ac by the first six characters, which also brings in longer
                  // sub-account types.
                  lcsqlstatement += "INNER JOIN atmacc ac ON acc.cacc_firmnumber = ac.cacc_firmnumber AND acc.nacc_year = ac.nacc_year and ac.cacc_acctype = acc.cacc_acctype ";
                  // coun is a second read of atmcondetail for the same account type and
                  // ccdc_number, limited to the field named NBK_ACCOUNT. Its CACD_VALUE must equal
                  // cond.cbk_accountnumber in the bank join, so a condition row is kept only when
                  // its stored account number matches.
                  lcsqlstatement += "INNER JOIN atmcondetail coun on cond.cacc_firmnumber = coun.cacc_firmnumber and cond.nacc_year = coun.nacc_year and cond.cacn_acctype = coun.cacn_acctype ";
                  lcsqlstatement += "    AND cond.ccdc_number = coun.ccdc_number AND coun.ccdc_fieldname = 'NBK_ACCOUNT' ";
                  // Bank files must be active ('Y'), belong to the condition's firm, and share its
                  // bank code and branch code.
                  lcsqlstatement += "JOIN banking.atmbankfiles bk ON bk.cbank_code = cond.cbk_bankcode and cond.cacc_firmnumber = bk.cbk_firmnumber AND bk.cbk_isactive = 'Y' ";
                  lcsqlstatement += "    and cond.cbk_branchcode = bk.cbk_branchcode and cond.cbk_accountnumber = coun.CACD_VALUE ";
                  // The row-value comparison keeps only the bank file whose number equals the
                  // largest file number and whose year equals the largest year among active files
                  // for that bank, branch and account, with each maximum taken on its own. If the
                  // two maxima come from different rows, no bank file passes and the condition row
                  // drops out.
                  lcsqlstatement += "    and (bk.cbk_bankfileno,bk.cbk_bankyear) = (select max(b.cbk_bankfileno) as cbk_bankfileno, max(b.cbk_bankyear) AS cbk_bankyear from banking.atmbankfiles b where b.cbank_code = cond.cbk_bankcode and cond.cacc_firmnumber = b.cbk_firmnumber AND b.cbk_isactive = 'Y' and cond.cbk_branchcode = b.cbk_branchcode and cond.cbk_accountnumber = b.cbk_accountnumber) ";
                  // Entries join by firm and year and are limited to division '1'. In this branch
                  // an entry belongs to the account when its first six type characters equal the
                  // account type.
                  lcsqlstatement += "INNER JOIN atmentry ent ON acc.cacc_firmnumber = ent.cent_firmnumber AND acc.nacc_year = ent.nent_year ";
                  // The voucher date is rebuilt from ccdc_dateofvoucher as a start date parsed
                  // with the 'YYYY-DDD' mask, plus the value of its last three characters minus
                  // one as days, so '032' adds 31. The right side reads :enddate, bound as the
                  // yyyyMMdd integer, through the '0000-00-00' mask and parses it as 'YYYY-MM-DD'.
                  // Entries that come out later than that day are excluded.
                  lcsqlstatement += "AND ent.cdiv_division = '1' AND SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND (TO_DATE(TO_CHAR(ent.ccdc_dateofvoucher,'000'||'-01-01'),'YYYY-DDD') + LPAD(SUBSTR(ent.ccdc_dateofvoucher,-3,3) - 1,3,'0')) <= TO_DATE(TO_CHAR(:enddate,'0000-00-00'),'YYYY-MM-DD') ";
                  // The inner join to atmenttypedetail drops any entry whose cent_type has no
                  // detail row for the same firm and year.
                  lcsqlstatement += "INNER JOIN atmenttypedetail ty ON ent.cent_firmnumber = ty.cent_firmnumber ANd ent.nent_year = ty.nent_year AND ent.cent_type = ty.cent_type ";
                  // Mobility type is an outer join, so a bank file whose CBK_MOBILITY_ID finds no
                  // type keeps its row, with null cApptypename and cApptypeorder.
                  lcsqlstatement += "LEFT OUTER JOIN atmmobilitytype typ on bk.CBK_MOBILITY_ID = typ.cmobilitytyp_id ";
                  // H pairs each firm with its atmhrefiles row through cfir_firmherenumber.
                  // Because it is an inner join, accounts whose firm has no such row are removed.
                  // This branch does not limit atmhrefiles by year, unlike branches two, three,
                  // five and six.
                  lcsqlstatement += "INNER JOIN (SELECT f.cfir_firmnumber, f.cfir_firmname, f.cfir_firmherenumber, hr.chr_hrename ";
                  lcsqlstatement += "    FROM atmfirms f INNER JOIN atmhrefiles hr ON f.cfir_firmherenumber = hr.chr_herenumber) H ON ac.cacc_firmnumber = h.cfir_firmnumber ";
                  // Final filters for branch one: firm and year, posting type 1, active condition
                  // rows, level-3 accounts, service key 10 and postype 1.
                  lcsqlstatement += "WHERE ac.cacc_firmnumber = :firmnumber AND ac.nacc_year = :financialyear AND ac.nacc_postingtype = 1 AND cond.nacc_isactive = 1 ";
                  lcsqlstatement += "    AND acc.nacc_level = 3 AND ms.cmobilityservice_servicekey = 10 AND ac.nacc_postype = 1 ";
                  // A bank row is kept only when its account type, bank, branch, account number,
                  // file number and year, joined into one string with NVL turning a missing file
                  // number or year into 0, equal the string built from the largest file number and
                  // year per account in atmbankfiles. Example: type 109001, bank 12, branch 3,
                  // account 456, file 7 and year 5 give '10900112345675'.
                  lcsqlstatement += "    AND acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber||NVL(bk.cbk_bankfileno,0)||NVL(bk.cbk_bankyear,0) IN ";
                  lcsqlstatement += "    (SELECT  acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber||max(NVL(bk.cbk_bankfileno,0))||max(NVL(bk.cbk_bankyear,0))  ";
                  lcsqlstatement += "    FROM atmbankfiles bk WHERE   bk.cbk_firmnumber = acc.cacc_firmnumber AND bk.cbk_isactive = 'Y' Group By acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber) ";
                  // Grouping is per firm, bank, branch, account number, account type and name,
                  // mobility type, file number, year and beneficiary, so one account with two
                  // active bank accounts yields two t rows and therefore two output rows.
                  lcsqlstatement += "GROUP BY bk.cbk_firmnumber,bk.cbank_code,bk.cbk_branchcode,bk.cbk_accountnumber, acc.cacc_acctype, acc.cacc_accname,typ.cmobilitytype_type ";
                  lcsqlstatement += "    , typ.mobilitytype_order , acc.nacc_level, bk.cbk_bankfileno, bk.cbk_bankyear, H.cfir_firmherenumber,bk.cbk_beneficiaryname,ms.cMobility_id,bk.cbank_name ) t ";
                  // U matches t only when account name, type and parent type are all equal. A null
                  // in any of them on either side leaves the U row with null t columns.
                  lcsqlstatement += "    ON (U.cacc_accname = T.cacc_accname AND U.cacc_acctype = T.cacc_acctype AND U.cacc_parentacctype = T.cacc_parentacctype) ";
                  // UNION ALL keeps duplicates, so an account that matches nothing in several
                  // branches appears once per branch, each time with null bank and balance
                  // columns.
                  lcsqlstatement += "union all ";
                  // Branch two repeats the projection of branch one. Here ac matches by the first
                  // six type characters, the bank file is joined straight on
                  // cond.cbk_accountnumber without the NBK_ACCOUNT lookup, entries must carry
                  // exactly the account type, atmhrefiles is limited to the financial year, and
                  // accide must be 1.
                  lcsqlstatement += "SELECT u.cAccname , u.cTypedesc AS cTypedesc, t.cBeneficiaryname as cBeneficiaryname, t.cbranchname as cbranchname, t.cBanknumber as cBanknumber,t.cApptypename as cApptypename, t.cMobility_id as cMobility_id, t.batch_anceis as batch_anceis , t.batch_3 as batch_3 , ";
                  lcsqlstatement += "    t.batch_2 as batch_2 , t.batch_1 as batch_1 , t.batch_cur as batch_cur,t.nTotal,";
                  lcsqlstatement += "    (SELECT  acc2.cacc_accname FROM atmacc acc2 WHERE acc2.cacc_firmnumber = :firmnumber AND acc2.nacc_year = :financialyear ";
                  lcsqlstatement += "AND acc2.nacc_level = 1 AND SUBSTR(acc2.cacc_acctype,1,1) = u.cacc_acctype) AS cBalance_type FROM ";
                  lcsqlstatement += "(SELECT  acc.cacc_acctype, acc.cacc_accname,acc.cacc_parentacctype FROM atmacc acc WHERE acc.cacc_firmnumber = :firmnumber ";
                  lcsqlstatement += "AND acc.nacc_year = :financialyear AND acc.nacc_level = 3 AND acc.cacc_acctype LIKE '109%') U ";
                  lcsqlstatement += "LEFT JOIN (SELECT acc.cacc_acctype as acctype,ms.cMobility_id as cMobility_id, bk.cbk_beneficiaryname AS cBeneficiaryname, bk.cbank_name AS cbankname, bk.cbank_banknumber AS cBanknumber, bk.cbk_branchname as cbranchname, acc.cacc_accname AS cAccname,";
                  lcsqlstatement += "acc.cacc_acctype AS cAcctype, acc.nacc_level AS nAccLevel, typ.cMobilitytype_type AS cApptypename,typ.mobilitytype_order AS cApptypeorder, ";
                  lcsqlstatement += "    nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '00001' AND '09999'),0) AS batch_cur,";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '10001' AND '19999'),0) AS batch_1, ";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '20001' AND '29999'),0) AS batch_2, ";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '30001' AND '39999'),0) AS batch_3, ";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '40001' AND '49999'),0) AS batch_anceis, ";
                  lcsqlstatement += "sum(ac.nacc_cur) - sum(ac.nacc_pre) as nTotal ";
                  lcsqlstatement += "    FROM atmcondetail cond INNER JOIN atmacc acc ON cond.cacc_firmnumber = acc.cacc_firmnumber ";
                  lcsqlstatement += "    AND cond.nacc_year = acc.nacc_year AND SUBSTR(cond.cacn_acctype,1,6) = acc.cacc_acctype ";
                  lcsqlstatement += "INNER JOIN atmacc ac ON acc.cacc_firmnumber = ac.cacc_firmnumber ";
                  // The six-character prefix lets ac take in sub-accounts under the level-3 type,
                  // for example '1090015' under '109001', so nTotal here covers them too.
                  lcsqlstatement += "    AND acc.nacc_year = ac.nacc_year and substr(ac.cacc_acctype,1,6) = acc.cacc_acctype ";
                  // With no coun lookup in this branch, the bank file's own account number must
                  // equal the condition's cbk_accountnumber.
                  lcsqlstatement += "INNER JOIN banking.atmbankfiles bk ON bk.cbank_code = cond.cbk_bankcode AND cond.cacc_firmnumber = bk.cbk_firmnumber AND bk.cbk_isactive = 'Y' ";
                  lcsqlstatement += "    AND bk.cbk_accountnumber = cond.cbk_accountnumber and bk.cbk_branchcode = cond.cbk_branchcode ";
                  lcsqlstatement += "    and (bk.cbk_bankfileno,bk.cbk_bankyear) = (select max(b.cbk_bankfileno) as cbk_bankfileno, max(b.cbk_bankyear) AS cbk_bankyear from banking.atmbankfiles b where b.cbank_code = cond.cbk_bankcode and cond.cacc_firmnumber = b.cbk_firmnumber AND b.cbk_isactive = 'Y' and cond.cbk_branchcode = b.cbk_branchcode and cond.cbk_accountnumber = b.cbk_accountnumber) ";
                   lcsqlstatement += "INNER JOIN atmentry ent ON acc.cacc_firmnumber = ent.cent_firmnumber AND acc.nacc_year = ent.nent_year ";
                   // Entries here must carry exactly the account type, not merely a longer type
                   // sharing its first six characters.
                   lcsqlstatement += "AND ent.cdiv_division = '1' AND acc.cacc_acctype = ent.cent_acctype AND (TO_DATE(TO_CHAR(ent.ccdc_dateofvoucher,'000'||'-01-01'),'YYYY-DDD') + LPAD(SUBSTR(ent.ccdc_dateofvoucher,-3,3) - 1,3,'0')) <= TO_DATE(TO_CHAR(:enddate,'0000-00-00'),'YYYY-MM-DD') ";
                   lcsqlstatement += "INNER JOIN atmenttypedetail ty ON ent.cent_firmnumber = ty.cent_firmnumber ANd ent.nent_year = ty.nent_year AND ent.cent_type = ty.cent_type ";
                   lcsqlstatement += "LEFT OUTER JOIN atmmobilitytype typ on bk.CBK_MOBILITY_ID = typ.cmobilitytyp_id ";
                   lcsqlstatement += "INNER JOIN(SELECT f.cfir_firmnumber, f.cfir_firmname, f.cfir_firmherenumber, hr.chr_hrename ";
                   lcsqlstatement += "FROM atmfirms f INNER JOIN atmhrefiles hr ON f.cfir_firmherenumber = hr.chr_herenumber ";
                   // In this branch atmhrefiles is limited to the financial year before it joins
                   // the firm.
                   lcsqlstatement += "    AND hr.nhr_year = :financialyear) H ON ac.cacc_firmnumber = h.cfir_firmnumber ";
                   // accide and nacc_postingtype carry no alias, so Oracle takes each from the one
                   // joined table that has a column of that name.
                   lcsqlstatement += "WHERE ac.cacc_firmnumber = :firmnumber AND ac.nacc_year = :financialyear AND accide = 1 ";
                   lcsqlstatement += "     AND nacc_postingtype = 1 AND cond.nacc_isactive = 1 AND acc.nacc_level = 3 AND ms.cmobilityservice_servicekey = 10 AND ac.nacc_postype = 1 ";
                   lcsqlstatement += "AND acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber||NVL(bk.cbk_bankfileno,0)||NVL(bk.cbk_bankyear,0) IN ";
                   lcsqlstatement += "(SELECT  acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber||max(NVL(bk.cbk_bankfileno,0))||max(NVL(bk.cbk_bankyear,0))  ";
                   lcsqlstatement += "FROM atmbankfiles bk WHERE   bk.cbk_firmnumber = acc.cacc_firmnumber AND bk.cbk_isactive = 'Y' Group By acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber) ";
                   lcsqlstatement += "GROUP BY bk.cbk_firmnumber,bk.cbank_code,bk.cbk_branchcode,bk.cbk_accountnumber,acc.cacc_acctype, acc.cacc_accname,typ.cmobilitytype_type,typ.mobilitytype_order ";
                  lcsqlstatement += ",acc.nacc_level, bk.cbk_bankfileno, bk.cbk_bankyear, H.cfir_firmherenumber,bk.cbk_beneficiaryname,bk.cbank_name,ms.cMobility_id ) t ";
                  lcsqlstatement += "    ON (U.cacc_accname = T.cacc_accname AND U.cacc_acctype = T.cacc_acctype AND U.cacc_parentacctype = T.cacc_parentacctype) ";
                  lcsqlstatement += "union all ";
                  // Branch three places :firmnumber and :financialyear directly in the join
                  // conditions of the condition, account, bank and firm sources, and bank files
                  // must also match cbk_financialyear.
                  lcsqlstatement += "SELECT u.cAccname, u.cTypedesc AS cTypedesc,t.cbeneficiaryname as cBeneficiaryname, t.cbranchname as cbranchname, t.cBanknumber as cBanknumber, t.cApptypename as cApptypename, t.cMobility_id as cMobility_id,  t.cApptypeorder, t.batch_anceis as batch_anceis , t.batch_3 as batch_3 , ";
                  lcsqlstatement += "t.batch_2 as batch_2 , t.batch_1 as batch_1 , t.batch_cur as batch_cur,t.nTotal,";
                  lcsqlstatement += "(SELECT  acc2.cacc_accname FROM atmacc acc2 WHERE acc2.cacc_firmnumber = :firmnumber AND acc2.nacc_year = :financialyear ";
                  lcsqlstatement += "AND acc2.nacc_level = 1 AND SUBSTR(acc2.cacc_acctype,1,1) = u.cacc_acctype) AS cBalance_type FROM ";
                  lcsqlstatement += "(SELECT  acc.cacc_acctype, acc.cacc_accname,acc.cacc_parentacctype FROM atmacc acc WHERE acc.cacc_firmnumber = :firmnumber ";
                  lcsqlstatement += " AND acc.nacc_year = :financialyear AND acc.nacc_level = 3 AND acc.cacc_acctype LIKE '109%') U ";
                  lcsqlstatement += "LEFT JOIN(SELECT acc.cacc_acctype as acctype,ms.cMobility_id as cMobility_id, bk.cbk_beneficiaryname AS cBeneficiaryname, bk.cbank_name AS cbankname, bk.cbank_banknumber AS cBanknumber, bk.cbk_branchname as cbranchname, acc.cacc_accname AS cAccname, ";
                  lcsqlstatement += "acc.cacc_acctype AS cAcctype, acc.nacc_level AS nAccLevel, typ.cMobilitytype_type AS cApptypename,typ.mobilitytype_order AS cApptypeorder, ";
                  lcsqlstatement += "    nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '00001' AND '09999'),0) AS batch_cur,";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '10001' AND '19999'),0) AS batch_1, ";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '20001' AND '29999'),0) AS batch_2, ";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '30001' AND '39999'),0) AS batch_3, ";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '40001' AND '49999'),0) AS batch_anceis, ";
                  lcsqlstatement += "sum(ac.nacc_cur) - sum(ac.nacc_pre) as nTotal ";
                  lcsqlstatement += "    FROM atmcondetail cond ";
                  lcsqlstatement += "    INNER JOIN atmacc acc ON cond.cacc_firmnumber = acc.cacc_firmnumber AND cond.nacc_year = acc.nacc_year ";
                  // Limiting cond to the firm and year in the ON clause narrows rows before the
                  // later joins. With inner joins the result is the same as filtering in WHERE.
                  lcsqlstatement += "    AND cond.cacc_firmnumber = :firmnumber AND cond.nacc_year = :financialyear ";
                  lcsqlstatement += "    AND SUBSTR(cond.cacn_acctype,1,6) = acc.cacc_acctype ";
                  lcsqlstatement += "INNER JOIN atmacc ac ON acc.cacc_firmnumber = ac.cacc_firmnumber ";
                  lcsqlstatement += "    AND acc.nacc_year = ac.nacc_year AND substr(ac.cacc_acctype,1,6) = acc.cacc_acctype ";
                  lcsqlstatement += "    AND ac.cacc_firmnumber = :firmnumber AND ac.nacc_year = :financialyear ";
                  lcsqlstatement += "INNER JOIN banking.atmbankfiles bk ON bk.cbank_code = cond.cbk_bankcode ";
                  lcsqlstatement += "    AND cond.cacc_firmnumber = bk.cbk_firmnumber AND bk.cbk_isactive = 'Y' ";
                  // Only bank files recorded for the current financial year pass here, while the
                  // max-file subquery below still looks across all years of active files.
                  lcsqlstatement += "    AND bk.cbk_firmnumber = :firmnumber AND bk.cbk_financialyear = :financialyear ";
                  lcsqlstatement += "    AND bk.cbk_accountnumber = cond.cbk_accountnumber AND bk.cbk_branchcode = cond.cbk_branchcode ";
                  lcsqlstatement += "    AND (bk.cbk_bankfileno,bk.cbk_bankyear) = ";
                  lcsqlstatement += "    (SELECT max(b.cbk_bankfileno) AS cbk_bankfileno, max(b.cbk_bankyear) AS cbk_bankyear ";
                  lcsqlstatement += "            FROM banking.atmbankfiles b WHERE b.cbank_code = cond.cbk_bankcode AND cond.cacc_firmnumber = b.cbk_firmnumber ";
                  lcsqlstatement += "                AND b.cbk_isactive = 'Y' AND cond.cbk_branchcode = b.cbk_branchcode AND cond.cbk_accountnumber = b.cbk_accountnumber) ";
                  lcsqlstatement += "INNER JOIN atmentry ent ON acc.cacc_firmnumber = ent.cent_firmnumber AND acc.nacc_year = ent.nent_year ";
                  lcsqlstatement += "    AND ent.cdiv_division = '1' AND acc.cacc_acctype = ent.cent_acctype AND (TO_DATE(TO_CHAR(ent.ccdc_dateofvoucher,'000'||'-01-01'),'YYYY-DDD') + LPAD(SUBSTR(ent.ccdc_dateofvoucher,-3,3) - 1,3,'0')) <= TO_DATE(TO_CHAR(:enddate,'0000-00-00'),'YYYY-MM-DD') ";
                  lcsqlstatement += "INNER JOIN atmenttypedetail ty ON ent.cent_firmnumber = ty.cent_firmnumber ";
                  lcsqlstatement += "    AND ent.nent_year = ty.nent_year AND ent.cent_type = ty.cent_type ";
                  lcsqlstatement += "LEFT OUTER JOIN atmmobilitytype typ on bk.CBK_MOBILITY_ID = typ.cmobilitytyp_id ";
                  lcsqlstatement += "INNER JOIN(SELECT f.cfir_firmnumber, f.cfir_firmname, f.cfir_firmherenumber, hr.chr_hrename ";
                  lcsqlstatement += "FROM atmfirms f ";
                  lcsqlstatement += "    INNER JOIN atmhrefiles hr ON f.cfir_firmherenumber = hr.chr_herenumber ";
                  // H is limited to the current firm and year inside the subquery, before it joins
                  // the accounts.
                  lcsqlstatement += "    WHERE f.cfir_firmnumber = :firmnumber AND hr.nhr_year = :financialyear) H ON ac.cacc_firmnumber = h.cfir_firmnumber ";
                  lcsqlstatement += "WHERE ac.cacc_firmnumber = :firmnumber AND ac.nacc_year = :financialyear ";
                  // The next piece starts with spaces, which keeps '1' and AND apart once the
                  // strings are joined. The pieces depend on leading or trailing spaces like this
                  // to stay valid SQL.
                  lcsqlstatement += "         AND nacc_postingtype = 1 AND cond.nacc_isactive = 1 AND acc.nacc_level = 3 AND ms.cmobilityservice_servicekey = 10 AND ac.nacc_postype = 1";
                  lcsqlstatement += "         AND acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber||NVL(bk.cbk_bankfileno,0)||NVL(bk.cbk_bankyear,0) IN ";
                  lcsqlstatement += "(SELECT  acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber||max(NVL(bk.cbk_bankfileno,0))||max(NVL(bk.cbk_bankyear,0))  ";
                  lcsqlstatement += "FROM atmbankfiles bk WHERE   bk.cbk_firmnumber = acc.cacc_firmnumber AND bk.cbk_isactive = 'Y' Group By acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber) ";
                  lcsqlstatement += "     GROUP BY bk.cbk_firmnumber,bk.cbank_code,bk.cbk_branchcode,bk.cbk_accountnumber,acc.cacc_acctype, acc.cacc_accname,typ.cmobilitytype_type,typ.mobilitytype_order ";
                  // This branch groups by H.cfir_firmnumber, where the others group by
                  // H.cfir_firmherenumber; both come from the H subquery.
                  lcsqlstatement += ",  acc.nacc_level, bk.cbk_bankfileno, bk.cbk_bankyear, H.cfir_firmnumber,bk.cbk_beneficiaryname,bk.cbank_name,ms.cMobility_id ) t ";
                  lcsqlstatement += "   ON(U.cacc_accname= T.cacc_accname AND U.cacc_acctype = T.cacc_acctype AND  U.cacc_parentacctype = T.cacc_parentacctype)";
                  lcsqlstatement += "UNION ALL ";
                  // Branch four mirrors branch one, with the extra rule that the condition row
                  // must have cacc_accgather equal to 5.
                  lcsqlstatement += "SELECT u.cAccname , u.cTypedesc AS cTypedesc,t.cBeneficiaryname as cBeneficiaryname, t.cbranchname as cbranchname, t.cBanknumber as cBanknumber, t.cApptypename as cApptypename,t.cMobility_id as cMobility_id, t.batch_anceis as batch_anceis , t.batch_3 as batch_3 , ";
                  lcsqlstatement += "t.batch_2 as batch_2 , t.batch_1 as batch_1 , t.batch_cur as batch_cur,t.nTotal,";
                  lcsqlstatement += "(SELECT  acc2.cacc_accname FROM atmacc acc2 WHERE acc2.cacc_firmnumber = :firmnumber AND acc2.nacc_year = :financialyear ";
                  lcsqlstatement += "AND acc2.nacc_level = 1 AND SUBSTR(acc2.cacc_acctype,1,1) = u.cacc_acctype) AS cBalance_type FROM";
                  lcsqlstatement += "(SELECT  acc.cacc_acctype, acc.cacc_accname, acc.cacc_parentacctype FROM atmacc acc ";
                  lcsqlstatement += "WHERE acc.cacc_firmnumber = :firmnumber AND acc.nacc_year = :financialyear ";
                  lcsqlstatement += "AND acc.nacc_level = 3 AND acc.cacc_acctype LIKE '109%') U LEFT JOIN( ";
                  lcsqlstatement += "SELECT acc.cacc_acctype AS acctype,ms.cMobility_id AS cMobility_id,bk.cbk_beneficiaryname AS cBeneficiaryname, bk.cbank_name AS cbankname, bk.cbank_banknumber AS cBanknumber, bk.cbk_branchname as cbranchname, acc.cacc_accname AS cAccname, ";
                  lcsqlstatement += "acc.cacc_acctype AS cAcctype, acc.nacc_level AS nAccLevel, typ.cMobilitytype_type AS cApptypename,typ.mobilitytype_order AS cApptypeorder, ";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '00001' AND '09999'),0) AS batch_cur,";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '10001' AND '19999'),0) AS batch_1, ";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '20001' AND '29999'),0) AS batch_2, ";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '30001' AND '39999'),0) AS batch_3, ";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '40001' AND '49999'),0) AS batch_anceis, ";
                  lcsqlstatement += "SUM(ac.nacc_cur) - SUM(ac.nacc_pre) AS nTotal ";
                   lcsqlstatement += "FROM atmcondetail cond INNER JOIN atmacc acc ON cond.cacc_firmnumber = acc.cacc_firmnumber AND cond.nacc_year = acc.nacc_year AND SUBSTR(cond.cacn_acctype,1,6) = acc.cacc_acctype ";
 
                  lcsqlstatement += "INNER JOIN atmacc ac ON acc.cacc_firmnumber = ac.cacc_firmnumber AND acc.nacc_year = ac.nacc_year ";
                       // As in branch one, ac is matched on the exact account type rather than a
                       // six-character prefix.
                       lcsqlstatement += "and   ac.cacc_acctype = acc.cacc_acctype ";
                 
                  lcsqlstatement += "INNER JOIN atmcondetail coun ON cond.cacc_firmnumber = coun.cacc_firmnumber AND cond.nacc_year = coun.nacc_year AND cond.cacn_acctype = coun.cacn_acctype ";
                   // cacc_accgather = 5 sits in the coun join, so conditions with any other gather
                   // value find no NBK_ACCOUNT row and drop out of this branch.
                   lcsqlstatement += "AND cond.ccdc_number = coun.ccdc_number AND coun.ccdc_fieldname = 'NBK_ACCOUNT' and cond.cacc_accgather = 5 ";
                  lcsqlstatement += "INNER JOIN banking.atmbankfiles bk ON bk.cbank_code = cond.cbk_bankcode AND cond.cacc_firmnumber = bk.cbk_firmnumber AND bk.cbk_isactive = 'Y' ";
                  lcsqlstatement += "    AND cond.cbk_branchcode = bk.cbk_branchcode AND cond.cbk_accountnumber = coun.CACD_VALUE ";
                  lcsqlstatement += "    and (bk.cbk_bankfileno,bk.cbk_bankyear) = (select max(b.cbk_bankfileno) as cbk_bankfileno, max(b.cbk_bankyear) AS cbk_bankyear from banking.atmbankfiles b where b.cbank_code = cond.cbk_bankcode and cond.cacc_firmnumber = b.cbk_firmnumber AND b.cbk_isactive = 'Y' and cond.cbk_branchcode = b.cbk_branchcode and cond.cbk_accountnumber = b.cbk_accountnumber) ";
                   lcsqlstatement += "INNER JOIN atmentry ent ON acc.cacc_firmnumber = ent.cent_firmnumber AND acc.nacc_year = ent.nent_year AND ent.cdiv_division = '1' ";
                        // The voucher-date rebuild and end-date test are the same as in the other
                        // branches; here the six-character entry-type match comes after them.
                        lcsqlstatement += "and (TO_DATE(TO_CHAR(ent.ccdc_dateofvoucher,'000'||'-01-01'),'YYYY-DDD') + LPAD(SUBSTR(ent.ccdc_dateofvoucher,-3,3) - 1,3,'0')) ";
                  lcsqlstatement += " <= TO_DATE(TO_CHAR(:enddate,'0000-00-00'),'YYYY-MM-DD') AND SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype ";
                   lcsqlstatement += "INNER JOIN atmenttypedetail ty ON ent.cent_firmnumber = ty.cent_firmnumber ANd ent.nent_year = ty.nent_year AND ent.cent_type = ty.cent_type ";
                   lcsqlstatement += "LEFT OUTER JOIN atmmobilitytype typ on bk.CBK_MOBILITY_ID = typ.cmobilitytyp_id ";
                  lcsqlstatement += "INNER JOIN(SELECT f.cfir_firmnumber, f.cfir_firmname, f.cfir_firmherenumber, hr.chr_hrename ";
                   lcsqlstatement += "FROM atmfirms f INNER JOIN atmhrefiles hr ON f.cfir_firmherenumber = hr.chr_herenumber) H ON ac.cacc_firmnumber = h.cfir_firmnumber WHERE ac.cacc_firmnumber = :firmnumber ";
                 lcsqlstatement += "AND ac.nacc_year = :financialyear AND ac.nacc_postingtype = 1 AND cond.nacc_isactive = 1 AND acc.nacc_level = 3 AND ms.cmobilityservice_servicekey = 10 and ac.nacc_postype = 1 ";
                  lcsqlstatement += "AND acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber||NVL(bk.cbk_bankfileno,0)||NVL(bk.cbk_bankyear,0) IN  (SELECT  acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber||max(NVL(bk.cbk_bankfileno,0))||max(NVL(bk.cbk_bankyear,0))   ";
                  lcsqlstatement += "FROM atmbankfiles bk WHERE   bk.cbk_firmnumber = acc.cacc_firmnumber AND bk.cbk_isactive = 'Y' Group By acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber) ";
                 lcsqlstatement += "GROUP BY bk.cbk_firmnumber,bk.cbank_code,bk.cbk_branchcode,bk.cbk_accountnumber,acc.cacc_acctype, acc.cacc_accname,typ.cmobilitytype_type,typ.mobilitytype_order ";
                  lcsqlstatement += ", acc.nacc_level, bk.cbk_bankfileno, bk.cbk_bankyear, H.cfir_firmherenumber,bk.cbk_beneficiaryname,bk.cbank_name,ms.cMobility_id ) t ";
                  lcsqlstatement += "ON (U.cacc_accname = T.cacc_accname AND U.cacc_acctype = T.cacc_acctype AND  U.cacc_parentacctype = T.cacc_parentacctype)";
                  lcsqlstatement += "UNION ALL ";
                  // Branch five requires cbk_benfpos = 1 on bank files and poa_account = 1 on
                  // entries, matches ac and entries on the exact account type, and limits bank
                  // files to the financial year.
                  lcsqlstatement += "SELECT u.cAccname,u.ctypedesc as ctypedesc,t.cBeneficiaryname as cBeneficiaryname, t.cbranchname as cbranchname,t.cBanknumber as cBanknumber , t.cApptypename as cApptypename, t.cMobility_id as cMobility_id, t.batch_anceis as batch_anceis , t.batch_3 as batch_3 , ";
                  lcsqlstatement += "t.batch_2 as batch_2 , t.batch_1 as batch_1 , t.batch_cur as batch_cur,t.nTotal,";
                  lcsqlstatement += "(SELECT  acc2.cacc_accname FROM atmacc acc2 WHERE acc2.cacc_firmnumber = :firmnumber AND acc2.nacc_year = :financialyear ";
                  lcsqlstatement += "AND acc2.nacc_level = 1 AND SUBSTR(acc2.cacc_acctype,1,1) = u.cacc_acctype) AS cBalance_type FROM ";
                   lcsqlstatement += "(SELECT  acc.cacc_acctype,acc.cacc_accname,acc.cacc_parentacctype FROM atmacc acc WHERE acc.cacc_firmnumber = :firmnumber ";
                 lcsqlstatement += "AND acc.nacc_year = :financialyear AND acc.nacc_level = 3 AND acc.cacc_acctype LIKE '109%')U ";
                  lcsqlstatement += "LEFT JOIN(SELECT acc.cacc_acctype as acctype,ms.cMobility_id as cMobility_id, bk.cbk_beneficiaryname AS cBeneficiaryname, bk.cbank_name AS cbankname, bk.cbank_banknumber AS cBanknumber, bk.cbk_branchname as cbranchname, acc.cacc_accname AS cAccname, ";
                 lcsqlstatement += "acc.cacc_acctype AS cAcctype, acc.nacc_level AS nAccLevel, typ.cMobilitytype_type AS cApptypename,typ.mobilitytype_order AS cApptypeorder, ";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '00001' AND '09999'),0) AS batch_cur,";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '10001' AND '19999'),0) AS batch_1, ";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '20001' AND '29999'),0) AS batch_2, ";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '30001' AND '39999'),0) AS batch_3, ";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '40001' AND '49999'),0) AS batch_anceis, ";
                  lcsqlstatement += "SUM(ac.nacc_cur) - SUM(ac.nacc_pre) AS nTotal FROM atmcondetail cond ";
                  lcsqlstatement += "INNER JOIN atmacc acc ON cond.cacc_firmnumber = acc.cacc_firmnumber AND cond.nacc_year = acc.nacc_year ";
                  lcsqlstatement += "AND cond.cacc_firmnumber = :firmnumber AND cond.nacc_year = :financialyear ";
                  lcsqlstatement += "AND SUBSTR(cond.cacn_acctype,1,6) = acc.cacc_acctype INNER JOIN atmacc ac ON acc.cacc_firmnumber = ac.cacc_firmnumber ";
                  lcsqlstatement += "AND acc.nacc_year = ac.nacc_year  and ac.cacc_acctype = acc.cacc_acctype ";
                  lcsqlstatement += "INNER JOIN banking.atmbankfiles bk ON bk.cbank_code = cond.cbk_bankcode AND cond.cacc_firmnumber = bk.cbk_firmnumber AND bk.cbk_isactive = 'Y' ";
                  lcsqlstatement += "AND bk.cbk_firmnumber = :firmnumber AND bk.cbk_financialyear = :financialyear ";
                 lcsqlstatement += "AND bk.cbk_accountnumber = cond.cbk_accountnumber AND bk.cbk_branchcode = cond.cbk_branchcode ";
                   lcsqlstatement += "AND (bk.cbk_bankfileno,bk.cbk_bankyear) = ";
                 lcsqlstatement += "(SELECT max(b.cbk_bankfileno) AS cbk_bankfileno, max(b.cbk_bankyear) AS cbk_bankyear ";
                    lcsqlstatement += "FROM banking.atmbankfiles b WHERE b.cbank_code = cond.cbk_bankcode AND b.cbk_isactive = 'Y' AND cond.cacc_firmnumber = b.cbk_firmnumber  ";
                  lcsqlstatement += "AND cond.cbk_branchcode = b.cbk_branchcode AND cond.cbk_accountnumber = b.cbk_accountnumber) ";
                 lcsqlstatement += "INNER JOIN atmentry ent ON acc.cacc_firmnumber = ent.cent_firmnumber AND acc.nacc_year = ent.nent_year AND ent.cdiv_division = '1' ";
                  // poa_account carries no alias, so Oracle takes it from the one joined table
                  // holding such a column.
                  lcsqlstatement += "and poa_account = 1 AND acc.cacc_acctype = ent.cent_acctype AND (TO_DATE(TO_CHAR(ent.ccdc_dateofvoucher,'000'||'-01-01'),'YYYY-DDD') + LPAD(SUBSTR(ent.ccdc_dateofvoucher,-3,3) - 1,3,'0')) <= TO_DATE(TO_CHAR(:enddate,'0000-00-00'),'YYYY-MM-DD') ";
                 lcsqlstatement += "INNER JOIN atmenttypedetail ty ON ent.cent_firmnumber = ty.cent_firmnumber ";
                  lcsqlstatement += "AND ent.nent_year = ty.nent_year AND ent.cent_type = ty.cent_type ";
                   lcsqlstatement += "LEFT OUTER JOIN atmmobilitytype typ on bk.CBK_MOBILITY_ID = typ.cmobilitytyp_id ";
                  lcsqlstatement += "INNER JOIN(SELECT f.cfir_firmnumber, f.cfir_firmname, f.cfir_firmherenumber, hr.chr_hrename ";
                  lcsqlstatement += "FROM atmfirms f INNER JOIN atmhrefiles hr ON f.cfir_firmherenumber = hr.chr_herenumber ";
                  lcsqlstatement += "AND hr.nhr_year = :financialyear) H ON ac.cacc_firmnumber = h.cfir_firmnumber ";
                   lcsqlstatement += "WHERE ac.cacc_firmnumber = :firmnumber AND ac.nacc_year = :financialyear AND ac.nacc_postingtype = 1 AND cond.nacc_isactive = 1  and ac.nacc_postype = 1 ";
                  // cbk_benfpos = 1 limits this branch to bank files with that flag set, on top of
                  // the shared filters.
                  lcsqlstatement += "AND acc.nacc_level = 3 AND ms.cmobilityservice_servicekey = 10 AND bk.cbk_benfpos = 1 AND acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber||NVL(bk.cbk_bankfileno,0)||NVL(bk.cbk_bankyear,0) IN ";
                  lcsqlstatement += "(SELECT  acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber||max(NVL(bk.cbk_bankfileno,0))||max(NVL(bk.cbk_bankyear,0))  ";
                  lcsqlstatement += "FROM atmbankfiles bk WHERE   bk.cbk_firmnumber = acc.cacc_firmnumber AND bk.cbk_isactive = 'Y' Group By acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber) ";
                 lcsqlstatement += "GROUP BY bk.cbk_firmnumber,bk.cbank_code,bk.cbk_branchcode,bk.cbk_accountnumber,acc.cacc_acctype, acc.cacc_accname,typ.cmobilitytype_type,typ.mobilitytype_order ";
                   lcsqlstatement += ", acc.nacc_level, bk.cbk_bankfileno, bk.cbk_bankyear, H.cfir_firmherenumber,bk.cbk_beneficiaryname,bk.cbank_name,ms.cMobility_id ) t ";
                 lcsqlstatement += "ON (U.cacc_accname = T.cacc_accname AND U.cacc_acctype = T.cacc_acctype AND  U.cacc_parentacctype = T.cacc_parentacctype)";
                  lcsqlstatement += "UNION ALL ";
                  // Branch six combines the sub-account match for ac, an entry match through
                  // ent.cacc_acctype, the poa_account, accide and cbk_benfpos flags, and year
                  // limits on bank files and atmhrefiles.
                  lcsqlstatement += "SELECT u.cAccname , u.cTypedesc AS cTypedesc,t.cBeneficiaryname as cBeneficiaryname, t.cbranchname as cbranchname, t.cBanknumber as cBanknumber, t.cApptypename as cApptypename, t.cMobility_id as cMobility_id, t.batch_anceis as batch_anceis , t.batch_3 as batch_3 , ";
                 lcsqlstatement += "t.batch_2 as batch_2 , t.batch_1 as batch_1 , t.batch_cur as batch_cur, t.nTotal,";
                  lcsqlstatement += "(SELECT  acc2.cacc_accname FROM atmacc acc2 WHERE acc2.cacc_firmnumber = :firmnumber AND acc2.nacc_year = :financialyear ";
                   lcsqlstatement += "AND acc2.nacc_level = 1 AND SUBSTR(acc2.cacc_acctype,1,1) = u.cacc_acctype) AS cBalance_type FROM ";
                 lcsqlstatement += "(SELECT  acc.cacc_acctype, acc.cacc_accname,acc.cacc_parentacctype  FROM atmacc acc WHERE acc.cacc_firmnumber = :firmnumber ";
                   lcsqlstatement += "AND acc.nacc_year = :financialyear AND acc.nacc_level = 3 AND acc.cacc_acctype LIKE '109%') U ";
                  lcsqlstatement += "LEFT JOIN( ";
                  lcsqlstatement += "SELECT acc.cacc_acctype as acctype,ms.cMobility_id as cMobility_id, bk.cbk_beneficiaryname AS cBeneficiaryname, bk.cbank_name AS cbankname, bk.cbank_banknumber AS cBanknumber, bk.cbk_branchname as cbranchname, acc.cacc_accname AS cAccname, ";
                  lcsqlstatement += "acc.cacc_acctype AS cAcctype, acc.nacc_level AS nAccLevel, typ.cMobilitytype_type AS cApptypename,typ.mobilitytype_order AS cApptypeorder, ";
                  lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '00001' AND '09999'),0) AS batch_cur,";
                 lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '10001' AND '19999'),0) AS batch_1, ";
                   lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '20001' AND '29999'),0) AS batch_2, ";
                   lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '30001' AND '39999'),0) AS batch_3, ";
                   lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '40001' AND '49999'),0) AS batch_anceis, ";
                 lcsqlstatement += "SUM(ac.nacc_cur) - SUM(ac.nacc_pre) AS nTotal FROM atmcondetail cond ";
                  lcsqlstatement += "INNER JOIN atmacc acc ON cond.cacc_firmnumber = acc.cacc_firmnumber AND SUBSTR(cond.cacn_acctype,1,6) = acc.cacc_acctype AND cond.nacc_year = acc.nacc_year ";
                  lcsqlstatement += "AND cond.cacc_firmnumber = :firmnumber AND cond.nacc_year = :financialyear ";
                  // ac again spans sub-accounts through the first six characters, and it is
                  // limited to the firm and year inside its join.
                  lcsqlstatement += "INNER JOIN atmacc ac ON acc.cacc_firmnumber = ac.cacc_firmnumber AND acc.nacc_year = ac.nacc_year and substr(ac.cacc_acctype,1,6) = acc.cacc_acctype ";
                  lcsqlstatement += "AND ac.cacc_firmnumber = :firmnumber AND ac.nacc_year = :financialyear ";
                  lcsqlstatement += "INNER JOIN banking.atmbankfiles bk ON bk.cbank_code = cond.cbk_bankcode AND cond.cacc_firmnumber = bk.cbk_firmnumber ";
                  lcsqlstatement += "AND bk.cbk_isactive = 'Y' AND bk.cbk_firmnumber = :firmnumber AND bk.cbk_financialyear = :financialyear ";
                  lcsqlstatement += "AND bk.cbk_accountnumber = cond.cbk_accountnumber AND bk.cbk_branchcode = cond.cbk_branchcode ";
                  lcsqlstatement += "AND (bk.cbk_bankfileno,bk.cbk_bankyear) = ";
                  lcsqlstatement += "(SELECT max(b.cbk_bankfileno) AS cbk_bankfileno, max(b.cbk_bankyear) AS cbk_bankyear ";
                   lcsqlstatement += "FROM banking.atmbankfiles b WHERE b.cbank_code = cond.cbk_bankcode AND b.cbk_isactive = 'Y' AND cond.cacc_firmnumber = b.cbk_firmnumber ";
                   lcsqlstatement += "AND cond.cbk_branchcode = b.cbk_branchcode AND cond.cbk_accountnumber = b.cbk_accountnumber) ";
                  // Entries here match on ent.cacc_acctype instead of the ent.cent_acctype used in
                  // the other branches.
                  lcsqlstatement += "INNER JOIN atmentry ent ON acc.cacc_firmnumber = ent.cent_firmnumber AND acc.nacc_year = ent.nent_year  and ent.cacc_acctype = acc.cacc_acctype AND ent.cdiv_division = '1' ";
                  lcsqlstatement += "and poa_account = 1 AND (TO_DATE(TO_CHAR(ent.ccdc_dateofvoucher,'000'||'-01-01'),'YYYY-DDD') + LPAD(SUBSTR(ent.ccdc_dateofvoucher,-3,3) - 1,3,'0')) <= TO_DATE(TO_CHAR(:enddate,'0000-00-00'),'YYYY-MM-DD') ";
                 lcsqlstatement += "INNER JOIN atmenttypedetail ty ON ent.cent_firmnumber = ty.cent_firmnumber AND ent.nent_year = ty.nent_year AND ent.cent_type = ty.cent_type ";
                   lcsqlstatement += "LEFT OUTER JOIN atmmobilitytype typ on bk.CBK_MOBILITY_ID = typ.cmobilitytyp_id ";
                 lcsqlstatement += "INNER JOIN (SELECT f.cfir_firmnumber, f.cfir_firmname, f.cfir_firmherenumber, hr.chr_hrename ";
                  lcsqlstatement += "FROM atmfirms f INNER JOIN atmhrefiles hr ON f.cfir_firmherenumber = hr.chr_herenumber ";
                  lcsqlstatement += "AND hr.nhr_year = :financialyear) H ON ac.cacc_firmnumber = h.cfir_firmnumber ";
                  lcsqlstatement += "WHERE ac.cacc_firmnumber = :firmnumber AND ac.nacc_year = :financialyear AND accide = 1 AND nacc_postingtype = 1  ";
                   lcsqlstatement += "AND cond.nacc_isactive = 1 AND acc.nacc_level = 3 AND ms.cmobilityservice_servicekey = 10 AND bk.cbk_benfpos = 1  and ac.nacc_postype = 1 ";
                  lcsqlstatement += "AND acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber||NVL(bk.cbk_bankfileno,0)||NVL(bk.cbk_bankyear,0) ";
                 lcsqlstatement += "IN ";
                  lcsqlstatement += "(SELECT  acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber||max(NVL(bk.cbk_bankfileno,0))||max(NVL(bk.cbk_bankyear,0))  ";
                  lcsqlstatement += "FROM atmbankfiles bk WHERE   bk.cbk_firmnumber = acc.cacc_firmnumber AND bk.cbk_isactive = 'Y' Group By acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber) ";
                  lcsqlstatement += "GROUP BY bk.cbk_firmnumber,bk.cbank_code,bk.cbk_branchcode,bk.cbk_accountnumber,acc.cacc_acctype, acc.cacc_accname,typ.cmobilitytype_type,typ.mobilitytype_order ";
                   lcsqlstatement += ", acc.nacc_level, bk.cbk_bankfileno, bk.cbk_bankyear, H.cfir_firmherenumber,bk.cbk_beneficiaryname,bk.cbank_name,ms.cMobility_id) t ";
                 lcsqlstatement += "ON (U.cacc_accname = T.cacc_accname AND U.cacc_acctype = T.cacc_acctype AND  U.cacc_parentacctype = T.cacc_parentacctype)";
                  lcsqlstatement += "UNION ALL ";
                  // Branch seven uses the NBK_ACCOUNT lookup of branches one and four together
                  // with the sub-account match for ac and the poa_account, cbk_benfpos and accide
                  // flags. atmhrefiles is not limited by year here.
                  lcsqlstatement += "SELECT u.cAccname, u.cTypedesc AS cTypedesc, t.cbeneficiaryname as cBeneficiaryname, t.cbranchname as cbranchname, t.cBanknumber as cBanknumber, t.cApptypename as cApptypename,t.cMobility_id as cMobility_id, t.batch_anceis as batch_anceis , t.batch_3 as batch_3 , ";
                   lcsqlstatement += "t.batch_2 as batch_2 , t.batch_1 as batch_1 , t.batch_cur as batch_cur, t.nTotal,";
                  lcsqlstatement += "(SELECT  acc2.cacc_accname FROM atmacc acc2 WHERE acc2.cacc_firmnumber = :firmnumber AND acc2.nacc_year = :financialyear ";
                  lcsqlstatement += "AND acc2.nacc_level = 1 AND SUBSTR(acc2.cacc_acctype,1,1) = u.cacc_acctype) AS cBalance_type";
                 lcsqlstatement += " FROM (SELECT  acc.cacc_acctype,acc.cacc_accname,acc.cacc_parentacctype FROM atmacc acc ";
                  lcsqlstatement += "WHERE acc.cacc_firmnumber = :firmnumber AND acc.nacc_year = :financialyear ";
                  lcsqlstatement += "AND acc.nacc_level = 3 AND acc.cacc_acctype LIKE '109%') U   LEFT JOIN(SELECT acc.cacc_acctype as acctype,ms.cMobility_id as cMobility_id, bk.cbk_beneficiaryname AS cBeneficiaryname, bk.cbank_name AS cbankname, bk.cbank_banknumber AS cBanknumber, bk.cbk_branchname as cbranchname, acc.cacc_accname AS cAccname,";
                 lcsqlstatement += "acc.cacc_acctype AS cAcctype, acc.nacc_level AS nAccLevel, typ.cMobilitytype_type AS cApptypename,typ.mobilitytype_order AS cApptypeorder, ";
                 lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '00001' AND '09999'),0) AS batch_cur,";
                 lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '10001' AND '19999'),0) AS batch_1, ";
                   lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '20001' AND '29999'),0) AS batch_2, ";
                   lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '30001' AND '39999'),0) AS batch_3, ";
                   lcsqlstatement += "nvl((select sum(ent.nent_cur) - sum(ent.nent_pre) from atmentry ent where SUBSTR(ent.cent_acctype,1,6) = acc.cacc_acctype AND  ent.cent_firmnumber =:firmnumber AND ent.nent_year = :financialyear AND ent.ccdc_number BETWEEN '40001' AND '49999'),0) AS batch_anceis, ";
                 lcsqlstatement += "sum(ac.nacc_cur) - sum(ac.nacc_pre) as nTotal FROM atmcondetail cond ";
                   lcsqlstatement += "INNER JOIN atmacc acc ON cond.cacc_firmnumber = acc.cacc_firmnumber AND SUBSTR(cond.cacn_acctype,1,6) = acc.cacc_acctype AND cond.nacc_year = acc.nacc_year ";
                 lcsqlstatement += "INNER JOIN atmacc ac ON acc.cacc_firmnumber = ac.cacc_firmnumber AND acc.nacc_year = ac.nacc_year and substr(ac.cacc_acctype,1,6) = acc.cacc_acctype ";
                  // Unlike branch six, the bank join here goes through coun, so the account number
                  // must also be stored as an NBK_ACCOUNT field value on the same voucher.
                  lcsqlstatement += "INNER JOIN atmcondetail coun ON cond.cacc_firmnumber = coun.cacc_firmnumber AND cond.nacc_year = coun.nacc_year AND cond.cacn_acctype = coun.cacn_acctype ";
                   lcsqlstatement += "AND cond.ccdc_number = coun.ccdc_number AND coun.ccdc_fieldname = 'NBK_ACCOUNT' ";
                   lcsqlstatement += "INNER JOIN banking.atmbankfiles bk ON bk.cbank_code = cond.cbk_bankcode " ;
                 lcsqlstatement += "AND cond.cacc_firmnumber = bk.cbk_firmnumber AND bk.cbk_isactive = 'Y' ";
                  lcsqlstatement += "AND cond.cbk_branchcode = bk.cbk_branchcode AND cond.cbk_accountnumber = coun.CACD_VALUE ";
                  lcsqlstatement += "AND (bk.cbk_bankfileno,bk.cbk_bankyear) = ";
                  lcsqlstatement += "(SELECT max(b.cbk_bankfileno) AS cbk_bankfileno, max(b.cbk_bankyear) AS cbk_bankyear ";
                 lcsqlstatement += "FROM banking.atmbankfiles b WHERE b.cbank_code = cond.cbk_bankcode AND b.cbk_isactive = 'Y' AND cond.cacc_firmnumber = b.cbk_firmnumber  ";
                  lcsqlstatement += "AND cond.cbk_branchcode = b.cbk_branchcode AND cond.cbk_accountnumber = b.cbk_accountnumber) ";
                   // Entries must carry exactly the account type and division '1', and poa_account
                   // is qualified with its alias here.
                   lcsqlstatement += "INNER JOIN atmentry ent ON acc.cacc_firmnumber = ent.cent_firmnumber AND acc.nacc_year = ent.nent_year and acc.cacc_acctype = ent.cent_acctype AND ent.cdiv_division = '1' ";
                  lcsqlstatement += "and ent.poa_account = 1 AND (TO_DATE(TO_CHAR(ent.ccdc_dateofvoucher,'000'||'-01-01'),'YYYY-DDD') + LPAD(SUBSTR(ent.ccdc_dateofvoucher,-3,3) - 1,3,'0')) ";
                  lcsqlstatement += "<= TO_DATE(TO_CHAR(:enddate,'0000-00-00'),'YYYY-MM-DD') ";
                 lcsqlstatement += "INNER JOIN atmenttypedetail ty ON ent.cent_firmnumber = ty.cent_firmnumber AND ent.nent_year = ty.nent_year AND ent.cent_type = ty.cent_type ";
                   lcsqlstatement += "LEFT OUTER JOIN atmmobilitytype typ on bk.CBK_MOBILITY_ID = typ.cmobilitytyp_id ";
                   lcsqlstatement += "INNER JOIN(SELECT f.cfir_firmnumber, f.cfir_firmname, f.cfir_firmherenumber, hr.chr_hrename ";
                  lcsqlstatement += "FROM atmfirms f INNER JOIN atmhrefiles hr ON f.cfir_firmherenumber = hr.chr_herenumber) H ON ac.cacc_firmnumber = h.cfir_firmnumber ";
                  lcsqlstatement += "WHERE ac.cacc_firmnumber = :firmnumber AND ac.nacc_year = :financialyear AND nacc_postingtype = 1 AND cond.nacc_isactive = 1 AND acc.nacc_level = 3 AND ms.cmobilityservice_servicekey = 10 ";
                  lcsqlstatement += "AND bk.cbk_benfpos = 1 and ac.nacc_postype = 1 and accide = 1 ";
                 lcsqlstatement += "AND acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber||NVL(bk.cbk_bankfileno,0)||NVL(bk.cbk_bankyear,0) ";
                  lcsqlstatement += "IN ";
                  lcsqlstatement += "(SELECT  acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber||max(NVL(bk.cbk_bankfileno,0))||max(NVL(bk.cbk_bankyear,0))  ";
                  lcsqlstatement += "FROM atmbankfiles bk WHERE   bk.cbk_firmnumber = acc.cacc_firmnumber AND bk.cbk_isactive = 'Y' Group By acc.cacc_acctype||bk.cbank_code||bk.cbk_branchcode||bk.cbk_accountnumber) ";
                 // This grouping ends the last branch. The statement has no ORDER BY, so rows come
                 // back in whatever order Oracle returns them.
                 lcsqlstatement += "GROUP BY bk.cbk_firmnumber,bk.cbank_code,bk.cbk_branchcode,bk.cbk_accountnumber,acc.cacc_acctype, acc.cacc_accname,typ.cmobilitytype_type,typ.mobilitytype_order ";
                   lcsqlstatement += ", acc.nacc_level, bk.cbk_bankfileno, bk.cbk_bankyear, H.cfir_firmherenumber,bk.cbk_beneficiaryname,bk.cbank_name,ms.cMobility_id ) t ";
                 lcsqlstatement += "  ON (U.cacc_accname = T.cacc_accname AND U.cacc_acctype = T.cacc_acctype AND  U.cacc_parentacctype = T.cacc_parentacctype)";

                // The command runs on the shared gcConn. Nothing here opens it, so the state check
                // at the start is what ensures it is open.
                OracleCommand loCommand = new OracleCommand(lcsqlstatement, loLdcommon.gcConn);
                // BindByName matters because :firmnumber, :financialyear and :enddate each occur
                // many times. Bound by name, one parameter fills every occurrence, whereas
                // ODP.NET's default positional binding would need a value for each placeholder in
                // order.
                loCommand.BindByName = true;
                // Firm number and financial year come from the shared object, so the query always
                // uses the firm and year currently set there.
                loCommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                loCommand.Parameters.Add("financialyear", loLdcommon.gnFinancialyear);
                // :enddate receives liBndc, the day five days before tdEnddate, as an integer.
                // With a tdEnddate on the 20th of a month the cutoff is the 15th, and vouchers
                // after that day are left out of the joined entries.
                loCommand.Parameters.Add("enddate", liBndc);
                // The adapter is stored on the shared object, which replaces any adapter an
                // earlier call left there.
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
                
                // Fill sends the statement and loads every row. Because gcConn is already open,
                // Fill leaves it open afterwards. liRowcount receives the number of rows added.
                int liRowcount = loLdcommon.moDataadapter.Fill(loBankbalancesummary);

                // Success leaves gcConn open for the caller, while every failure path after the
                // connection check closes it.
                return loBankbalancesummary;
            }
            catch (Exception exp)
            {
                // lcStacktrace stays empty unless the stack trace text contains the marker
                // lnerrorline somewhere after its first character.
                string lcStacktrace = string.Empty;
                if(Regex.IsMatch(exp.StackTrace, "lnerrorline"))
                {
                    // Index > 0 skips a marker at the very start of the trace; the IsMatch test
                    // above already ensures that a match exists.
                    if(Regex.Match(exp.StackTrace, "lnerrorline").Index >0)
                    {
                        // The text taken starts six characters after the marker begins, which
                        // drops 'lnerro' and keeps everything after it. With the marker at index
                        // 40, Substring starts at 46.
                        lcStacktrace = Convert.ToString(exp.StackTrace.Substring(exp.StackTrace.IndexOf("lnerrorline",0)+6));
                    }
                }

                // The message joins the exception text, the method name obtained through
                // reflection and the extracted trace text. It overwrites any earlier value in
                // gcErrormessage.
                loLdcommon.gcErrormessage = "حدث خطأ أثناء تحميل الملخص :" + exp.Message + Environment.NewLine + "أسم الدالة: " + System.Reflection.MethodBase.GetCurrentMethod().Name + " رقم السطر: " +  lcStacktrace;
                // The log receives the method name, the full stack trace, the message, the firm
                // number, an empty string and the whole SQL text, so the logged entry holds the
                // statement that was running.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, exp.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "", lcsqlstatement); //تسجيل الخطأ في الملف    

                // After this close, the next call's state check returns null until the caller
                // reopens gcConn.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // Callers must treat null as failure and read gcErrormessage for the reason.
                return null;
            }

        }
    }
}
