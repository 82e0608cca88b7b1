/*
 * Builds, without running it, one SQL statement that lists distinct PMR_EODPR_ID and
 * PMR_MENU_ID_AUTOGEN pairs from POS_MENU_ROLE_EODPR for the USERGP role, joined to
 * POS_MENU_ID_MAST and limited to BDS_CODE 'BSE'. UserGroupProfQuiry first calls OptionHistory on
 * a new dalLDClassLibrary made from CurrUserObj. It then appends SELECT branches joined by UNION,
 * most of them pinned to one menu code, and returns the text for its caller to execute.
 * CurrUserObj.FirmNumber decides only whether two extra branches, for LETTERCONF and BSEODCHNG,
 * are included. No ORDER BY is added, so the database may return the rows in any order.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalGroupMenuRoleUser : DalDispose
    {
        /// <summary>
        /// Takes no arguments and reads only CurrUserObj, so the returned text depends on
        /// FirmNumber alone. 13505 adds the LETTERCONF branch, 13504 adds the BSEODCHNG branch, and
        /// any other value adds neither, which gives three possible strings. Every row the
        /// statement can return has PMR_EODPR_ID 'USERGP', because each branch that can be true
        /// tests for it. A null FirmNumber passes the first firm check without error but throws at
        /// the second.
        /// </summary>
        public string UserGroupProfQuiry()
        {
            // These three locals feed only the first three arguments of OptionHistory below.
            // Editing them changes what that call receives and has no effect on the SQL text.
            string step = "noloss";
            string login = "ACP_ONLINE";
            int number = 2157;
            // Runs before any SQL is built, so an exception from the constructor or from
            // OptionHistory leaves the method without returning a statement. The dalLDClassLibrary
            // instance exists only for this call, and any value OptionHistory returns is dropped.
            // All the other arguments are fixed literals, so every call to this method passes the
            // same values apart from CurrUserObj.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(step, login, number, "EOD Report", "", "", 0, true, 1);
            // The statement grows by appending fragments in order. Each fragment ends with a space
            // so that tokens from neighbouring fragments stay apart. If the FROM fragment lost its
            // trailing space, for example, the text would read POS_MENU_ROLE_EODPRINNER JOIN and
            // the database would reject the statement.
            string bstrSQLStmt = string.Empty;
            // First branch: it has no PMR_MENU_ID_AUTOGEN test, so it yields every joined USERGP
            // row whose BDS_CODE is 'BSE'. UNION pairs columns by position, so every later branch
            // has to keep these same two columns in this same order, or the statement fails.
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            // INNER JOIN keeps a role row only when its PMR_MENU_ID_AUTOGEN equals some
            // MM_MENU_AUTOGEN in POS_MENU_ID_MAST. A role row with no matching master row, or with
            // a NULL menu code, is left out of every branch written with this join.
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            // BDS_CODE has no table prefix, so the database must find it in only one of the two
            // joined tables, or the name is ambiguous and the statement fails. A row whose
            // BDS_CODE is NULL or any value other than 'BSE' fails this test and is excluded.
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // UNION, unlike UNION ALL, drops duplicate rows across all branches. If the first
            // branch and the DATE branch both produce (USERGP, DATE), the result holds that pair
            // once, so overlapping branches never multiply rows.
            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // From here on, most branches copy the same FROM, JOIN and WHERE text and add one
            // equality on PMR_MENU_ID_AUTOGEN. Each of them therefore contributes at most the rows
            // for that single menu code.
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'DATE' ";
            bstrSQLStmt += "UNION ";
            // The selected columns are also written without a table prefix. Like BDS_CODE, each
            // name has to be unique across the two joined tables for the branch to run.
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // The quoted code must equal the stored value. Whether letter case or trailing spaces
            // count as a difference is decided by the database's comparison rules, not by this
            // code.
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'AGRD' ";
            ///////////////////  accesability of Agreement Generation Task ////////////////////
            bstrSQLStmt += "UNION ";
            // 'AGRD' and 'AGRD_R' need separate branches because = compares the whole value. The
            // AGRD branch never returns an AGRD_R row, and the reverse holds too.
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // The underscore here is an ordinary character. It would act as a single-character
            // wildcard only under LIKE, and no branch uses LIKE.
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'AGRD_R' ";

            bstrSQLStmt += "UNION ";
            // This column list has no space after the comma, which SQL accepts. The columns and
            // their order still match every other branch.
            bstrSQLStmt += "SELECT PMR_EODPR_ID,PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // The double space left at the end of each WHERE fragment is harmless, because SQL
            // treats any run of spaces as one separator.
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'EXPPRHIGH' ";
            ///////////////////START BSE CASH SUMMARY REPORT///////
            bstrSQLStmt += "UNION ";
            // Each branch repeats the full FROM and JOIN text rather than sharing it. A change to
            // the join condition, or to the BDS_CODE and role filters, has to be made in every
            // copy, including the firm-dependent ones, or the branches will start filtering
            // differently.
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSECSR' ";

            // Only firm 13505 gets the LETTERCONF branch, which reads POS_MENU_ROLE_EODPR alone,
            // with no join and no BDS_CODE test. A LETTERCONF row for USERGP is therefore returned
            // even without a matching master row. Any other firm, including null since == is then
            // false, gets a branch whose WHERE 2<1 is never true, so it adds no rows and its 'X'
            // and 'Y' literals have no effect. The firm value only chooses between these fixed
            // texts and is never copied into the SQL.
            if (CurrUserObj.FirmNumber == "13505")
                bstrSQLStmt += "UNION SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN FROM POS_MENU_ROLE_EODPR WHERE 1=1 AND PMR_EODPR_ID = 'USERGP'  AND PMR_MENU_ID_AUTOGEN = 'LETTERCONF'  ";
            else bstrSQLStmt += "UNION SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN FROM POS_MENU_ROLE_EODPR WHERE 2<1 AND PMR_EODPR_ID = 'X'  AND PMR_MENU_ID_AUTOGEN = 'Y'  ";
            ///////////////////START BSE UCC////////
            bstrSQLStmt += "UNION ";
            // Neither alternative above ends with UNION, so this block opens with its own UNION to
            // stay separate from whichever text was appended.
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // A branch whose code has no USERGP role row, or no master row, simply adds nothing.
            // The statement does not fail on a missing code.
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEUCC' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEDPRN' ";


            // The next few blocks put UNION at their end instead of their start. The layout
            // differs, but the rule is the same: exactly one UNION between every two neighbouring
            // SELECTs.
            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEDPAVP' ";
            // This trailing UNION is the only separator before the next branch, which starts
            // directly with SELECT. Removing a branch from this stretch without moving its UNION
            // leaves either UNION UNION or two SELECTs run together, and the database rejects
            // both.
            bstrSQLStmt += "UNION ";

            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEDM22000' ";
            // Same trailing-UNION layout as above: the SELECT that follows relies on this line for
            // its separator.
            bstrSQLStmt += "UNION ";

            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEDM24000' ";
            // This is the last trailing UNION of the stretch. The BSECHANGEBRCON branch after it
            // begins with SELECT.
            bstrSQLStmt += "UNION ";

            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSECHANGEBRCON' ";

            // The layout switches back here. The branch above ends without UNION, so this block
            // opens with one, as do most of the blocks that follow.
            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSERESTUCC' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // Codes containing digits, such as this one, are quoted strings compared as text,
            // character by character, not as numbers.
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEDM31000' ";

            ///////////////////////START DP CC ID ID/////////////////////

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // The START and END marker lines around these blocks are comments only and append no
            // text. A block can be moved or removed on its own, as long as the UNION separators
            // stay correct.
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEUPDCCID' ";

            /////////////////////END DP CC ID ID////////////
            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEPENDCL' ";

            // To add a menu code for this role, copy one complete block, change only the final
            // literal, and keep one UNION between the new block and each neighbour.
            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEMACUPD' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEROLLBCLS' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEROLLUCC' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // Block order does not change the result. UNION treats all branches as one set, and
            // listing a code in two blocks would still return its pair once.
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEINVST' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSECLDWLD' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEODSUPDT' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSECUNTAKE' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // Every returned row carries PMR_EODPR_ID 'USERGP', and UNION compares both columns.
            // As a result, each menu code appears at most once in the result.
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEDM20000' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEMRSPT' ";
            // This is another trailing UNION. The block after it starts with SELECT, so this line
            // must move with it if either neighbour is removed.
            bstrSQLStmt += "UNION ";

            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // If POS_MENU_ID_MAST held two rows with the same MM_MENU_AUTOGEN, the join would
            // produce the pair twice inside this branch. UNION still reduces that to one row.
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEFCPRN' ";


            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEOSHDPNOT' ";
            // Trailing UNION again; the BSEMARGROL branch below has no leading UNION of its own.
            bstrSQLStmt += "UNION ";

            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEMARGROL' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSESBUPD' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // Not every code starts with BSE: NRIACCNT here, and DATE and AGRD earlier. The
            // BDS_CODE test, not the code text, limits these branches to 'BSE'.
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'NRIACCNT' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEERRLOG' ";
            // Trailing UNION; it alone separates the BSEERRLOG branch above from the BSEPRNEW
            // branch below.
            bstrSQLStmt += "UNION ";

            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEPRNEW' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // Each branch's WHERE applies only to that branch. Nothing carries across a UNION,
            // which is why the role and BDS_CODE tests are repeated in every block.
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEMCRTR' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEPCOTCL' ";
            
            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEAUTOTP' ";

            // Only firm 13504 gets the BSEODCHNG branch. Unlike the earlier == test, calling
            // Equals on FirmNumber throws NullReferenceException when FirmNumber is null, so a
            // null firm gets past the LETTERCONF check and fails here. Because 13505 and 13504
            // differ, no firm receives both optional branches.
            if (CurrUserObj.FirmNumber.Equals("13504"))
            {
                // This UNION sits inside the if. When the firm does not match, nothing is
                // appended, and the branch above is followed directly by the next block's own
                // leading UNION, so the statement is valid either way.
                bstrSQLStmt += "UNION ";
                bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
                bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
                bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
                bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
                bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
                bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEODCHNG' ";
            }

            // Every block from here to the end is appended for every firm; none of them depends on
            // FirmNumber.
            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEDPFAC' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEACTEXP' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSECASHTRF' ";

            ///////////////////END BSE UCC////////
            ///////////////////START BSE RMS////////
            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            ///////////////////END BSE RMS////////
            ///////////////////START BSE OPERATION 
            bstrSQLStmt += "UNION  ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            ///////////////////END BSE OPERATION
            ///////////////////START BSE SETTLEMENT
            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // Each AND filter ends with a space, so the UNION fragment appended next always starts
            // as a separate word.
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEBNKF' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEFNDM' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSESETTLE' ";
            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEFUNDDJ' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEBPTRD' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEOPHDG' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEDISRTINFC' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSERNESFBPP' ";
            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSETRANTRLTT' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEELECSTMT' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEPURFNTMSTP' ";

            bstrSQLStmt += "UNION ";

            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSESTTELDGR' ";
            ///////////////////END BSE SETTLEMENT
           
            ///////////////////START BSE FINANCE


            bstrSQLStmt += "UNION ";
            // The blocks after the finance marker keep the UNION-first layout. Each adds one code,
            // and none is conditional.
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEFDAP' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEDP01300' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSECASHGEN' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEMFUND' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEMFJRNAL' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSERCG08000' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEACTNT' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEBNKAC' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSETUNCB' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSECLNJ' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSECFJ' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEBOTAGUP' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEPENDSTT' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEDPPR' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEPL001' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSECOLCPL' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEDBNKRCN' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEFSLB' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSECRTC' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // 'BSECRTC' above and 'BSECRTC02000' here are distinct codes. Equality matches the
            // whole value, so neither branch returns the other's rows.
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSECRTC02000' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEFCSTL' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSECFSMTDP' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSECOLLEG' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEDPPRSP' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEMSG779' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEAGEJED' ";


            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // The blank lines between blocks are source layout only. They add no spaces or
            // separators to the appended text.
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEDSIUP' ";


            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEFETCHCM' ";


            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEFTDUPLOAD' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSESYSQP' ";


            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEBILLCMP' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEBILLFMT' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // A misspelled code makes its branch return nothing, with no error. The mistake would
            // show up only as a missing menu row for USERGP.
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEHOLDDAFT' ";


            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEBILLARL' ";


            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // 'BSEBILLINV' does not match 'BSEBILLINVOICE' rows, which have their own branch
            // further down. Equality never matches on a prefix.
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEBILLINV' ";



            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSECHGSC' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // Every block in this finance stretch joins to POS_MENU_ID_MAST. Each code here
            // therefore needs a master row to be returned, unlike the LETTERCONF branch earlier.
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEFONETAG' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSE16PAGE' ";

            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEMISCB' ";


            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSEBILLINVOICE' ";
            // The final two blocks sit back to back with no blank line between them; as elsewhere,
            // the second one opens with UNION.
            bstrSQLStmt += "UNION ";
            bstrSQLStmt += "SELECT PMR_EODPR_ID, PMR_MENU_ID_AUTOGEN ";
            bstrSQLStmt += "FROM   POS_MENU_ROLE_EODPR ";
            bstrSQLStmt += "INNER JOIN POS_MENU_ID_MAST ON ";
            bstrSQLStmt += "POS_MENU_ROLE_EODPR.PMR_MENU_ID_AUTOGEN =POS_MENU_ID_MAST.MM_MENU_AUTOGEN ";
            bstrSQLStmt += "WHERE BDS_CODE='BSE' AND PMR_EODPR_ID = 'USERGP'  ";
            // Last branch: nothing is appended after it, so the statement ends on this equality
            // with no trailing UNION. A branch added below it must start with its own UNION.
            bstrSQLStmt += "AND PMR_MENU_ID_AUTOGEN = 'BSECBILLCHARGE' ";
            ///////////////////END BSE FINANCE

            return bstrSQLStmt;
        }
    }
}
