/*
 * Builds Oracle SQL for menu-level security screens and writes user, menu, tile-image and
 * mobile-login settings. UserQuiry, RoleQuiry, ProfileQuiry and OPmenurights only return SQL text
 * for a caller to run. ExProcMenuLvlSec and the Update methods execute their statements directly
 * on oErrorlog.gcConn, the one connection object the instance shares. Each instance is tied to one
 * modUser, whose FirmNumber and UserName are written into several statements. Menu writes use
 * Oracle array binding, so one execution covers every element of a set of parallel arrays, and
 * they commit once at the end. Text values pass through SqlText before they are placed between
 * quotes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// Data-access class for one user. The constructor fixes the user and the oErrorlog helper for
    /// the life of the instance, so a different user needs a new instance. UpdateInsertMenus,
    /// UpdateTilesThm, UpdateMenusTiles and UpdateInsertOperatorWiseMenus call DBConnection.Kill on
    /// oErrorlog in their finally blocks, whatever the outcome. ExProcMenuLvlSec and
    /// updatemobilelogin do not call it.
    /// </summary>
    public class dalMenuLvlSecurity
    {
        /// <summary>
        /// Enterprise Library Database obtained from DBHelper for CurrUserObj in the constructor.
        /// The commands in this class are built on oErrorlog.gcConn.
        /// </summary>
        private Database oCompanyDB;
        /// <summary>
        /// Receives oErrorlog.gcErrormessage right after the file upload in ExProcMenuLvlSec. If
        /// ErrorHelper.HasError accepts it, that method throws before it touches the database.
        /// </summary>
        private string strErrorMess;
        /// <summary>
        /// User the instance acts for. Its FirmNumber selects the second count row in RoleQuiry and
        /// scopes the non-administrator SQL in OPmenurights, the psoperator upsert and
        /// UpdateMenusTiles. Its UserName is written into UpdateTilesThm and UpdateMenusTiles.
        /// </summary>
        private modUser CurrUserObj;

        /// <summary>
        /// Shared helper object. Its gcConn is the Oracle connection every executing method uses
        /// for commands and transactions, and its gcErrormessage carries error text out of the
        /// upload and into the log. Its WriteToErrorLog records database failures in
        /// ExProcMenuLvlSec.
        /// </summary>
        Ldcommon.ldclasslibrary oErrorlog = null;

        /// <summary>
        /// The steps depend on each other's order: the user is stored first because GetDatabase and
        /// Initconnection read CurrUserObj, and oErrorlog is created before it is handed to
        /// Initconnection. Nothing here checks vCurrUserObj for null.
        /// </summary>
        public dalMenuLvlSecurity(modUser vCurrUserObj)
        {

            this.CurrUserObj = vCurrUserObj;
            // A fresh helper per instance, so two instances do not share gcConn or gcErrormessage
            // through this field.
            oErrorlog = new Ldcommon.ldclasslibrary();

            // Resolves the Enterprise Library database for this user and keeps it in oCompanyDB.
            oCompanyDB = DBHelper.GetDatabase(CurrUserObj);
            // Initconnection receives oErrorlog, the object whose gcConn all later commands are
            // created from. The constructor is the only place in this class that makes this call.
            // The returned string is kept only in a local.
            string lcInitconnect = DBConnection.Initconnection(CurrUserObj, oErrorlog, "");
        }

        /// <summary>
        /// Escapes text for a SQL string literal by doubling every single quote, so O'Neil becomes
        /// O''Neil and stays one literal inside the quotes the callers add. Null comes back as
        /// null, and C# concatenation then puts nothing between those quotes. Only quotes are
        /// touched; numeric values such as mobnum, allowclient or regloginno are concatenated
        /// without passing through here.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        //--------------------------USER------------------
        public string UserQuiry()
        {
            string strResult = string.Empty;

            // Only returns the SQL. Each user name serves as both the value and the label of a
            // list item, and the rows are ordered by firm number rather than by name.
            strResult = " SELECT username VALUE, username item_label FROM acc_users ORDER BY firmnumber ";

            return strResult;
        }
        //-----------------------ROLE------------------


        public string RoleQuiry(string lcRole)
        {
            // Builds a two-row count query for the comma-separated roles in lcRole without running
            // it. The same text is passed to writeProgresFile and then returned.
            string strResult = string.Empty;
            // The first part counts modmainmenu rows under the restrict filters below. Rows whose
            // caspopt is ASP Menu or Deletemenu are left out.
            strResult = " SELECT COUNT(*) n FROM modmainmenu A  WHERE A.restrict IS NULL ";
            strResult += " AND A.caspopt NOT IN ('ASP Menu','Deletemenu') ";
            // Splits lcRole into one row per comma-separated piece using regexp_substr over
            // CONNECT BY LEVEL, trimming and upper-casing each piece. For example, ' hr,Cpa '
            // yields HR and CPA. The role text is escaped by SqlText and embedded as a literal
            // from dual, so a quote inside a role name stays part of the name.
            strResult = strResult + " AND UPPER(A.restrict) in (select trim(upper(regexp_substr(t.roles, '[^,]+', 1, LEVEL))) n from (select '" + SqlText(lcRole) + "' roles from dual) t connect by regexp_substr(t.roles, '[^,]+', 1, LEVEL) is not null) ";
            // The second row counts menu_id 0 rows for role ESSOUT when FirmNumber is exactly
            // "PDT" (a case-sensitive C# comparison), and FIRMOUT otherwise. UNION ALL keeps both
            // rows even when the counts are equal, so the caller always reads two rows.
            if (CurrUserObj.FirmNumber == "PDT")
                strResult += "UNION ALL SELECT COUNT(*) n FROM modmainmenu WHERE menu_id = 0 AND ROLE = 'ESSOUT'";
            else
                strResult += "UNION ALL SELECT COUNT(*) n FROM modmainmenu WHERE menu_id = 0 AND ROLE = 'FIRMOUT'";

            strResult += "";

            // A new dalGroupMenuRoleUser for the same user receives the finished SQL before it is
            // returned. An exception there stops the method and no SQL is returned.
            new dalGroupMenuRoleUser(CurrUserObj).writeProgresFile(strResult);

            return strResult;
        }
        //-----------------------PROFILE------------------
        public string ProfileQuiry()
        {
            string strResult = string.Empty;
            // Returns SQL that lists each ACC_GLOBALS description once, as both value and label. A
            // description that reads MYPROFILE after trimming and upper-casing is dropped, so '
            // myProfile ' is excluded as well.
            strResult += "SELECT DISTINCT DESCRIPTION item_value, DESCRIPTION item_label FROM (SELECT DESCRIPTION DESCRIPTION FROM ACC_GLOBALS ORDER BY SEQUENCE) WHERE UPPER(TRIM(DESCRIPTION)) <> 'MYPROFILE' ";

            return strResult;
        }
        //-----------------------USER VERIFY------------------
        public string OPmenurights(string lcOperator, string OpType)
        {
            // Returns the SQL for an operator's menu rights with a pending-work count per entry.
            // OpType chooses one of two forms. 'Administrator' gives text with :lcOperator bind
            // placeholders, and any other value gives text with the operator and the current firm
            // embedded as literals. Every row has three columns: role, flag and n. flag N marks
            // restrict values taken from modmainmenu, and flag Y marks roles the operator holds in
            // upf_role_users.
            string strResult = string.Empty;


            // Exact, case-sensitive comparison, so 'administrator' takes the literal branch. In
            // this branch the lcOperator argument is never written into the text; the caller must
            // bind :lcOperator when running it.
            if (OpType == "Administrator")
            {
                // Records option history for acc_users.username under the ProcOperator2 screen id.
                // This runs each time the administrator form is requested, before the SQL is built
                // and whether or not the SQL is later executed.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("acc_users", "username", (int)Customized.Screenid.ProcOperator2, "", "", "", 0, true);
                // First block: one row per distinct restrict value on the menus, flagged N, with
                // the count chosen by the menu's I31LEVEL.
                strResult += "SELECT distinct restrict role, 'N' flag, \n";
                // I31LEVEL selects the count. Levels 1 and 2 count New or Sent Back
                // admacclprocessnheader items the operator submitted to or is in charge of. Level
                // 3 counts New or Pending admlt_edit_hdr rows for the operator's firms. Level 4
                // counts active accounts without a released document, plus released unsigned
                // documents. Level 5 counts Verify admannualtaxdetails where the operator holds a
                // role specific to the form. Level 6 counts submitted recruitment forms, and level
                // 7 counts admccrtaxdetail reviewer items. Levels 8 to 10 count Verify rows in
                // three tax tables, and level 11 counts New or Sent Back admmyrprocessnheader
                // rows. Any other level gives 0.
                strResult += "CASE I31LEVEL WHEN 1 THEN  (NVL((SELECT COUNT (m.trxid) FROM admacclprocessnheader m WHERE ( m.submittedto = :lcOperator OR m.incharge = :lcOperator ) AND m.status IN ( 'New','Sent Back' ) ),0) )  WHEN 2 THEN  (NVL((SELECT COUNT (m.trxid) FROM admacclprocessnheader m WHERE ( m.submittedto = :lcOperator OR m.incharge = :lcOperator ) AND m.status IN ( 'New','Sent Back' ) ),0) )  WHEN 3 THEN  (select count(*) from admlt_edit_hdr where firmnumber in (select firmnumber from acc_users_firms where username = :lcOperator ) and STATUS in ('New','Pending') )  WHEN 4 THEN  (SELECT COUNT (a.accno) FROM admprepacchdr a , upf_registered_users r WHERE r.user_id = :lcOperator AND r.firmnumber = a.firmnumber AND a.REVOKESTATUS = 'A' AND a.ACCNO NOT IN ( SELECT d.accno FROM admprepacchdr d , admrta_doc_hdr h WHERE d.firmnumber = h.firmnumber AND d.accno = h.application_no AND d.REVOKESTATUS = 'A' AND h.status = 'Released' ) UNION ALL SELECT COUNT (a.doc_no) FROM admrta_doc_hdr a WHERE a.status = 'Released' AND a.signed_up_flag = 'P' AND a.firmnumber IN (SELECT firmnumber FROM upf_registered_users WHERE user_id = :lcOperator))  WHEN 5 THEN (select count(*) from admannualtaxdetails a where 	a.firmnumber = (select firmnumber from acc_users_firms where username=:lcOperator) 	AND postingexternalflag2 = 'Y' AND STATUS = 'Verify' AND ( (responsible_name IN (select user_switch_id from acc_users where username = :lcOperator OR user_switch_id = '') and form='109' and q_s_y_flag='2') OR (form = '109' AND q_s_y_flag NOT IN ('2') AND (chairperson = (select user_switch_id from acc_users where username = :lcOperator OR user_switch_id = '')	OR secretary = (select user_switch_id from acc_users where username = :lcOperator OR user_switch_id = ''))	OR (responsible_name = (select user_switch_id from acc_users where username = :lcOperator OR user_switch_id = ''))) OR (form = '3CA-CD' AND q_s_y_flag NOT IN ('2') AND (employeepartner = (select user_switch_id from acc_users where username = :lcOperator OR user_switch_id = '')))	OR (form = '3CA-CD' AND q_s_y_flag NOT IN ('2') AND engagementpartner = (select user_switch_id from acc_users where username = :lcOperator OR user_switch_id = '')) OR (form = '3CB-CD' AND q_s_y_flag NOT IN ('2') AND (audit_farm_name = (select user_switch_id from acc_users where username = :lcOperator OR user_switch_id = '')))	OR (form = '3CB-CD' AND q_s_y_flag NOT IN ('2')	AND engagementpartner = (select user_switch_id from acc_users where username = :lcOperator OR user_switch_id = '')	AND hascompletedaudit = 'N')) ) WHEN 6 THEN  (select count (*)  from admemp_recruit_hdr  where firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator)  and form_statustype in  ( 'Submitted')) WHEN 7 THEN (select COUNT (*) from admccrtaxdetail a where (	(a.status = 'Verify' and a.approval = 'N' and nvl(a.returnflag,'N') = 'N' and (a.hodandreviwer = (select user_switch_id from acc_users where username = :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator)) or nvl(a.assign_to,'XXX') = (select user_switch_id from acc_users where username = :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator)) or nvl(a.noting,'XXX') = (select user_switch_id from acc_users where username = :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator)) or general_administration.checkemployementstatus(a.firmnumber, 'FIRMTERMINATIONDATE', (select user_switch_id from acc_users where username = :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator)))	= 'T') and a.industrytype in (select industrytype from admreviwers where qsystem = 'N' and loginid = (select user_switch_id from acc_users where username = :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator) ))) or ( sendback_reviwer = (select user_switch_id	from acc_users 	where username = :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator))	and approval = 'N' and a.returnflag = 'Y' and approval = 'N' and 	general_administration.checkemployementstatus(a.firmnumber,'FIRMTERMINATIONDATE',(select user_switch_id from acc_users where username = :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator))) = 'T')) and  (a.firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator))) WHEN 8 THEN (Select count(*) from admpoannualtaxdetails where firmnumber = (select firmnumber from acc_users_firms where username=:lcOperator) and status = 'Verify') WHEN 9 THEN (Select count(*) from admnitannualtaxdetails where firmnumber = (select firmnumber from acc_users_firms where username=:lcOperator) and status = 'Verify') WHEN 10 THEN (Select count(*) from admgstannualtaxdetails where firmnumber = (select firmnumber from acc_users_firms where username=:lcOperator) and status = 'Verify')  WHEN 11 THEN (select count(*) from admmyrprocessnheader where firmnumber in (select firmnumber from acc_users_firms where username=:lcOperator) and status in ('New', 'Sent Back')) ELSE 0 END N FROM modmainmenu LEFT JOIN acc_users_firms a ON a.username = :lcOperator left join admrtaprocessnheader b ON b.firmnumber = a.firmnumber where restrict IS NOT NULL AND caspopt NOT IN ('ASP Menu','Deletemenu') AND level_name IN ( 'varMenus','varLight','varDark','varHighContrast' ) ORDER BY menu_order";
                strResult += " ";
                // Second block: every role the operator holds in upf_role_users within the firm
                // linked to that operator, flagged Y with a null count.
                strResult += "UNION ALL SELECT DISTINCT role, 'Y' flag, null n FROM upf_role_users WHERE firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator) AND user_id = :lcOperator ";
                // Third block: the same roles again, flagged Y, with the count chosen by role
                // name. CPA and OCPA use the level 1 count, LOPC level 3, LODC level 4,
                // AUDEmployee level 5 and HR level 6. DCITRA and OCITRA use level 7 variants that
                // also accept a null status or Sent Back. POITRA, NITITRA and GSTTRA use levels 8
                // to 10, and HeadTRA uses level 11. HODRTA counts New or Sent Back
                // admrtaprocessnheader rows, and any other role gives 0. Each held role therefore
                // appears twice in this form.
                strResult += "UNION ALL SELECT DISTINCT role, 'Y' flag,CASE role WHEN 'CPA' THEN   (NVL((SELECT  COUNT (m.trxid) FROM admacclprocessnheader m WHERE ( m.submittedto = :lcOperator OR m.incharge = :lcOperator ) AND m.status IN ( 'New','Sent Back' ) ),0) ) WHEN 'OCPA' THEN   (NVL((SELECT  COUNT (m.trxid) FROM admacclprocessnheader m WHERE ( m.submittedto = :lcOperator OR m.incharge = :lcOperator ) AND m.status IN ( 'New','Sent Back' ) ),0) )WHEN 'DCITRA' THEN   (select COUNT (*) from admccrtaxdetail a where (((a.status = 'Verify' or a.status is null) and a.approval = 'N' and nvl(a.returnflag,'N') = 'N' and (a.hodandreviwer = (select user_switch_id from acc_users where username = :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator)) or nvl(a.noting,'XXX') = (select user_switch_id from acc_users where username = :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator)) or nvl(a.assign_to,'XXX') = (select user_switch_id from acc_users where username = :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator)) or general_administration.checkemployementstatus(a.firmnumber, 'FIRMTERMINATIONDATE', (select user_switch_id from acc_users where username = :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator)))	 = 'T') and a.industrytype in (select industrytype from admreviwers where qsystem = 'N' and loginid = (select user_switch_id from acc_users where username =  :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator) ))) or (sendback_reviwer = (select user_switch_id from acc_users where username = :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator)) and approval = 'N' and (a.status = 'Sent Back' or a.returnflag = 'Y' ) and general_administration.checkemployementstatus(a.firmnumber, 'FIRMTERMINATIONDATE', (select user_switch_id from acc_users where username = :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator)))	 = 'T')) and (a.firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator))) WHEN 'HODRTA' THEN (select count(*) from admrtaprocessnheader where firmnumber in (select firmnumber from acc_users_firms where username=:lcOperator) and status in ('New','Sent Back'))  WHEN 'LOPC' THEN   (select count(*) from admlt_edit_hdr where firmnumber in (select firmnumber from acc_users_firms where username = :lcOperator ) and STATUS in ('New','Pending') ) WHEN 'LODC' THEN  (SELECT COUNT (a.accno) FROM admprepacchdr a, upf_registered_users r WHERE r.user_id = :lcOperator AND r.firmnumber = a.firmnumber AND a.REVOKESTATUS = 'A' AND a.ACCNO NOT IN ( SELECT d.accno FROM admprepacchdr d, admrta_doc_hdr h WHERE d.firmnumber = h.firmnumber AND d.accno = h.application_no AND d.REVOKESTATUS = 'A' AND h.status = 'Released') UNION ALL SELECT COUNT (a.doc_no) FROM admrta_doc_hdr a WHERE a.status = 'Released' AND a.signed_up_flag = 'P' AND a.firmnumber IN(  SELECT firmnumber  FROM upf_registered_users WHERE user_id = :lcOperator ))  WHEN 'AUDEmployee' THEN (select count(*) from admannualtaxdetails a where 	a.firmnumber = (select firmnumber from acc_users_firms where username=:lcOperator) 	AND postingexternalflag2 = 'Y' AND STATUS = 'Verify' AND ( (responsible_name IN (select user_switch_id from acc_users where username = :lcOperator OR user_switch_id = '') and form='109' and q_s_y_flag='2') OR (form = '109' AND q_s_y_flag NOT IN ('2') AND (chairperson = (select user_switch_id from acc_users where username = :lcOperator OR user_switch_id = '')	OR secretary = (select user_switch_id from acc_users where username = :lcOperator OR user_switch_id = ''))	OR (responsible_name = (select user_switch_id from acc_users where username = :lcOperator OR user_switch_id = ''))) OR (form = '3CA-CD' AND q_s_y_flag NOT IN ('2') AND (employeepartner = (select user_switch_id from acc_users where username = :lcOperator OR user_switch_id = '')))	OR (form = '3CA-CD' AND q_s_y_flag NOT IN ('2') AND engagementpartner = (select user_switch_id from acc_users where username = :lcOperator OR user_switch_id = '')) OR (form = '3CB-CD' AND q_s_y_flag NOT IN ('2') AND (audit_farm_name = (select user_switch_id from acc_users where username = :lcOperator OR user_switch_id = '')))	OR (form = '3CB-CD' AND q_s_y_flag NOT IN ('2')	AND engagementpartner = (select user_switch_id from acc_users where username = :lcOperator OR user_switch_id = '')	AND hascompletedaudit = 'N')) ) WHEN 'HR' THEN  (select count (*)  from admemp_recruit_hdr  where firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator)  and form_statustype in  ( 'Submitted')) WHEN 'OCITRA' THEN   (select COUNT (*) from admccrtaxdetail a where (((a.status = 'Verify' or a.status is null) and a.approval = 'N' and nvl(a.returnflag,'N') = 'N' and (a.hodandreviwer = (select user_switch_id from acc_users where username = :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator)) or nvl(a.noting,'XXX') = (select user_switch_id from acc_users where username = :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator)) or nvl(a.assign_to,'XXX') = (select user_switch_id from acc_users where username = :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator)) or general_administration.checkemployementstatus(a.firmnumber, 'FIRMTERMINATIONDATE', (select user_switch_id from acc_users where username = :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator)))	 = 'T') and a.industrytype in (select industrytype from admreviwers where qsystem = 'N' and loginid = (select user_switch_id from acc_users where username =  :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator) ))) or (sendback_reviwer = (select user_switch_id from acc_users where username = :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator)) and approval = 'N' and ((a.status = 'Sent Back' ) or (  a.returnflag = 'Y' and sendback_reviwer = (SELECT user_switch_id FROM ACC_USERS WHERE username = :lcOperator AND firmnumber = (SELECT firmnumber from acc_users_firms where username = :lcOperator))))	and general_administration.checkemployementstatus(a.firmnumber, 'FIRMTERMINATIONDATE', (select user_switch_id from acc_users where username = :lcOperator and firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator)))	= 'T')) and (a.firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator))) WHEN 'POITRA' THEN (Select count(*) from admpoannualtaxdetails where firmnumber = (select firmnumber from acc_users_firms where username=:lcOperator) and status = 'Verify') WHEN 'NITITRA' THEN (Select count(*) from admnitannualtaxdetails where firmnumber = (select firmnumber from acc_users_firms where username=:lcOperator) and status = 'Verify') WHEN 'GSTTRA' THEN (Select count(*) from admgstannualtaxdetails where firmnumber = (select firmnumber from acc_users_firms where username=:lcOperator) and status = 'Verify') WHEN 'HeadTRA' THEN (select count(*) from admmyrprocessnheader where firmnumber in (select firmnumber from acc_users_firms where username=:lcOperator) and status in ('New', 'Sent Back')) ELSE 0 END n FROM upf_role_users  LEFT JOIN acc_users_firms a ON a.username = :lcOperator left join admrtaprocessnheader b ON b.firmnumber = a.firmnumber WHERE firmnumber = (select firmnumber from acc_users_firms where username = :lcOperator) AND user_id = :lcOperator \n";
            }
            else
            {
                // Literal form of the menu block, with the same I31LEVEL counts. Every subquery
                // refers to uf.username, where uf is the acc_users_firms row joined on the current
                // FirmNumber and lcOperator, both escaped by SqlText. If no such row exists, the
                // left join still returns the menu rows, but uf.username is null and every count
                // is taken against a null user.
                strResult = strResult + "SELECT DISTINCT restrict role, 'N' flag, \n" +
                            " CASE I31LEVEL " +
                            "  WHEN 1 THEN \n" +
                            "  (NVL((SELECT COUNT (m.trxid) " +
                            "     FROM admacclprocessnheader m " +
                            "  WHERE     ( m.submittedto = uf.username OR m.incharge = uf.username ) " +
                            "  AND m.status IN ('New','Sent Back') )," +
                            "   0) )" +
                            "  WHEN 2 THEN\n" +
                            "  (NVL((SELECT    COUNT (m.trxid) " +
                            "   FROM admacclprocessnheader m " +
                            "  WHERE     ( m.submittedto = uf.username OR m.incharge = uf.username ) " +
                            "       AND m.status IN ('New','Sent Back') )," +
                            "   0) )\n" +
                            "  WHEN 3 THEN  (select count(*) from admlt_edit_hdr where firmnumber in (select firmnumber from acc_users_firms where username = uf.username) and STATUS in ('New','Pending') )\n" +
                            "  WHEN 4 THEN \n" +
                            "(  SELECT COUNT (a.accno)\n" +
                            "     FROM admprepacchdr a, upf_registered_users r\n" +
                            "    WHERE     r.user_id = uf.username\n" +
                            "          AND r.firmnumber = a.firmnumber\n" +
                            "          AND a.REVOKESTATUS = 'A'\n" +
                            "          AND a.ACCNO NOT IN (SELECT d.accno\n" +
                            "                                FROM admprepacchdr d,\n" +
                            "                                     admrta_doc_hdr h\n" +
                            "                               WHERE     d.firmnumber =\n" +
                            "                                            h.firmnumber\n" +
                            "                                     AND d.accno =\n" +
                            "                                            h.application_no\n" +
                            "                                     AND d.REVOKESTATUS =\n" +
                            "                                            'A'\n" +
                            "                                     AND h.status =\n" +
                            "                                            'Released')\n" +
                            "   UNION ALL\n" +
                            "   SELECT COUNT (a.doc_no)\n" +
                            "     FROM admrta_doc_hdr a\n" +
                            "    WHERE     a.status = 'Released'\n" +
                            "          AND a.signed_up_flag = 'P'\n" +
                            "          AND a.firmnumber IN\n" +
                            "                 (SELECT firmnumber\n" +
                            "                    FROM upf_registered_users\n" +
                            "                   WHERE user_id = uf.username) )\n" +
                            "   WHEN 5 THEN \n" +
                            "(select count(*) from admannualtaxdetails a where  a.firmnumber = (select firmnumber from acc_users_firms where username=uf.username)  AND postingexternalflag2 = 'Y' AND STATUS = 'Verify' \n" +
                            "AND ( (responsible_name IN (select user_switch_id from acc_users where username = uf.username OR user_switch_id = '') and form='109' and q_s_y_flag='2') \n" +
                            "OR (form = '109' AND q_s_y_flag NOT IN ('2') AND (chairperson = (select user_switch_id from acc_users where username = uf.username OR user_switch_id = '')\n" +
                            " OR secretary = (select user_switch_id from acc_users where username = uf.username OR user_switch_id = '')) OR (responsible_name = (select user_switch_id from acc_users where username = uf.username OR user_switch_id = '')))\n" +
                            " OR (form = '3CA-CD' AND q_s_y_flag NOT IN ('2') AND (employeepartner = (select user_switch_id from acc_users where username = uf.username OR user_switch_id = '')))\n" +
                            " OR (form = '3CA-CD' AND q_s_y_flag NOT IN ('2') AND engagementpartner = (select user_switch_id from acc_users where username = uf.username OR user_switch_id = ''))\n" +
                            "  OR (form = '3CB-CD' AND q_s_y_flag NOT IN ('2') AND (audit_farm_name = (select user_switch_id from acc_users where username = uf.username OR user_switch_id = '')))\n" +
                            " OR (form = '3CB-CD' AND q_s_y_flag NOT IN ('2') AND engagementpartner = (select user_switch_id from acc_users where username = uf.username OR user_switch_id = '')\n" +
                            " AND hascompletedaudit = 'N'))  )\n" +
                            "   WHEN 6 THEN \n" +
                            "  (select count (*) " +
                            "   from admemp_recruit_hdr " +
                            "  where firmnumber = (select firmnumber from acc_users_firms where username = uf.username) " +
                            "  and form_statustype in  ( 'Submitted')) \n" +
                            "  WHEN 7 THEN \n" +
                            "(select COUNT (*) from admccrtaxdetail a where ((a.status = 'Verify' and a.approval = 'N' and nvl(a.returnflag,'N') = 'N' \n" +
                            "and (a.hodandreviwer = (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username)) \n" +
                            "or nvl(a.assign_to,'XXX') = (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username)) \n" +
                            "or nvl(a.noting,'XXX') = (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username)) \n" +
                            "or general_administration.checkemployementstatus(a.firmnumber, 'FIRMTERMINATIONDATE', (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username))) = 'T') \n" +
                            "and a.industrytype in (select industrytype from admreviwers where qsystem = 'N' and loginid = (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username) ))) \n" +
                            "or ( sendback_reviwer = (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username)) and approval = 'N' \n" +
                            "and a.returnflag = 'Y' and approval = 'N' and general_administration.checkemployementstatus(a.firmnumber,'FIRMTERMINATIONDATE',(select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username))) = 'T')) \n" +
                            "and  (a.firmnumber = (select firmnumber from acc_users_firms where username = uf.username))) \n" +
                            "  WHEN 8 THEN (Select count(*) from admpoannualtaxdetails where firmnumber = (select firmnumber from acc_users_firms where username=uf.username) and status = 'Verify')" +
                            "  WHEN 9 THEN (Select count(*) from admnitannualtaxdetails where firmnumber = (select firmnumber from acc_users_firms where username=uf.username) and status = 'Verify')" +
                            "  WHEN 10 THEN (Select count(*) from admgstannualtaxdetails where firmnumber = (select firmnumber from acc_users_firms where username=uf.username) and status = 'Verify') \n" +
                            "  WHEN 11 THEN (select count(*) from admmyrprocessnheader where firmnumber in (select firmnumber from acc_users_firms where username=uf.username) and status in ('New', 'Sent Back'))" +
                            "  ELSE 0   END N \n" +
                            "  FROM modmainmenu " +
                            " left join acc_users_firms uf ON uf.firmnumber = '" + SqlText(CurrUserObj.FirmNumber) + "' AND uf.username = '" + SqlText(lcOperator) + "'" +
                            " left join admrtaprocessnheader b ON b.firmnumber = uf.firmnumber" +
                            " where restrict IS NOT NULL AND caspopt NOT IN ('ASP Menu','Deletemenu') AND level_name IN ( 'varMenus','varLight','varDark','varHighContrast' ) ORDER BY menu_order \n";

                // Literal form of the role block: roles from upf_role_users for the current firm
                // and lcOperator, flagged Y, with the same role-name counts keyed on uf.username.
                // This form has no separate block with a null count, so each role appears once. uf
                // is joined through upf_role_users.user_id rather than through the firm.
                strResult = strResult + "UNION ALL SELECT DISTINCT role, 'Y' flag, \n" +
                            "  CASE role  \n" +
                            "       WHEN 'CPA' THEN   (NVL((SELECT  COUNT (m.trxid) FROM admacclprocessnheader m WHERE ( m.submittedto = uf.username OR m.incharge = uf.username ) AND m.status IN ('New','Sent Back')),0) ) " +
                            "    WHEN 'OCPA' THEN \n" +
                            "   (NVL((SELECT  COUNT (m.trxid) FROM admacclprocessnheader m WHERE ( m.submittedto = uf.username OR m.incharge = uf.username ) AND m.status IN ('New','Sent Back')),0) ) \n" +
                            "   WHEN 'DCITRA' THEN \n" +
                            "   (select COUNT (*) \n" +
                            "    from admccrtaxdetail a where (((a.status = 'Verify' or a.status is null) and a.approval = 'N' and nvl(a.returnflag,'N') = 'N' \n" +
                            "    and (a.hodandreviwer = (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username)) \n" +
                            "    or nvl(a.noting,'XXX') = (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username)) \n" +
                            "    or nvl(a.assign_to,'XXX') = (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username)) \n" +
                            "    or general_administration.checkemployementstatus(a.firmnumber, 'FIRMTERMINATIONDATE', (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username)))  = 'T') \n" +
                            "    and a.industrytype in (select industrytype from admreviwers where qsystem = 'N' and loginid = (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username) ))) or (sendback_reviwer = (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username)) and approval = 'N' \n" +
                            "    and (a.status = 'Sent Back' or a.returnflag = 'Y' ) \n" +
                            "    and general_administration.checkemployementstatus(a.firmnumber, 'FIRMTERMINATIONDATE', (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username)) )  = 'T') ) \n" +
                            " and (a.firmnumber = (select firmnumber from acc_users_firms where username = uf.username))) WHEN 'HODRTA' THEN \n" +
                            "(select count(*) from admrtaprocessnheader where firmnumber in (select firmnumber from acc_users_firms where username=uf.username) and status in ('New','Sent Back'))  \n" +
                            "WHEN 'LOPC' THEN  (select count(*) from admlt_edit_hdr where firmnumber in (select firmnumber from acc_users_firms where username = uf.username) and STATUS in ('New','Pending') ) \n" +
                            "WHEN 'LODC' THEN  \n" +
                            "(SELECT COUNT (a.accno)\n" +
                            "     FROM admprepacchdr a, upf_registered_users r\n" +
                            "    WHERE     r.user_id = uf.username\n" +
                            "          AND r.firmnumber = a.firmnumber\n" +
                            "          AND a.REVOKESTATUS = 'A'\n" +
                            "          AND a.ACCNO NOT IN (SELECT d.accno\n" +
                            "                                FROM admprepacchdr d,\n" +
                            "                                     admrta_doc_hdr h\n" +
                            "                               WHERE     d.firmnumber =\n" +
                            "                                            h.firmnumber\n" +
                            "                                     AND d.accno =\n" +
                            "                                            h.application_no\n" +
                            "                                     AND d.REVOKESTATUS =\n" +
                            "                                            'A'\n" +
                            "                                     AND h.status =\n" +
                            "                                            'Released')\n" +
                            "   UNION ALL\n" +
                            "   SELECT COUNT (a.doc_no)\n" +
                            "     FROM admrta_doc_hdr a\n" +
                            "    WHERE     a.status = 'Released'\n" +
                            "          AND a.signed_up_flag = 'P'\n" +
                            "          AND a.firmnumber IN\n" +
                            "                 (  SELECT firmnumber\n" +
                            "                    FROM upf_registered_users\n" +
                            "                   WHERE user_id = uf.username ))\n" +
                            "   WHEN 'AUDEmployee' THEN \n" +
                            "(select count(*) from admannualtaxdetails a where  a.firmnumber = (select firmnumber from acc_users_firms where username=uf.username)  AND postingexternalflag2 = 'Y' AND STATUS = 'Verify' AND ( (responsible_name IN (select user_switch_id from acc_users where username = uf.username OR user_switch_id = '') and form='109' and q_s_y_flag='2') OR (form = '109' AND q_s_y_flag NOT IN ('2') AND (chairperson = (select user_switch_id from acc_users where username = uf.username OR user_switch_id = '') OR secretary = (select user_switch_id from acc_users where username = uf.username OR user_switch_id = '')) OR (responsible_name = (select user_switch_id from acc_users where username = uf.username OR user_switch_id = ''))) OR (form = '3CA-CD' AND q_s_y_flag NOT IN ('2') AND (employeepartner = (select user_switch_id from acc_users where username = uf.username OR user_switch_id = ''))) OR (form = '3CA-CD' AND q_s_y_flag NOT IN ('2') AND engagementpartner = (select user_switch_id from acc_users where username = uf.username OR user_switch_id = '')) OR (form = '3CB-CD' AND q_s_y_flag NOT IN ('2') AND (audit_farm_name = (select user_switch_id from acc_users where username = uf.username OR user_switch_id = ''))) OR (form = '3CB-CD' AND q_s_y_flag NOT IN ('2') AND engagementpartner = (select user_switch_id from acc_users where username = uf.username OR user_switch_id = '') AND hascompletedaudit = 'N')) )" +
                            "   WHEN 'HR' THEN \n" +
                            "  (select count (*) " +
                            "   from admemp_recruit_hdr " +
                            "  where firmnumber = (select firmnumber from acc_users_firms where username = uf.username) " +
                            "  and form_statustype in  ( 'Submitted'))  WHEN 'OCITRA' THEN \n" +
                            "(select COUNT (*) from admccrtaxdetail a where (((a.status = 'Verify' or a.status is null) and a.approval = 'N' and nvl(a.returnflag,'N') = 'N' \n" +
                            "and (a.hodandreviwer = (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username)) \n" +
                            "or nvl(a.noting,'XXX') = (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username)) \n" +
                            "or nvl(a.assign_to,'XXX') = (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username)) \n" +
                            "or general_administration.checkemployementstatus(a.firmnumber, 'FIRMTERMINATIONDATE', (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username)))  = 'T') and a.industrytype in (select industrytype from admreviwers where qsystem = 'N' and loginid = (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username) ))) or (sendback_reviwer = (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username)) and approval = 'N' and ((a.status = 'Sent Back' ) or (  a.returnflag = 'Y' and sendback_reviwer = (SELECT user_switch_id FROM ACC_USERS WHERE username = uf.username AND firmnumber = (SELECT firmnumber from acc_users_firms where username = uf.username)))) \n" +
                            " and general_administration.checkemployementstatus(a.firmnumber, 'FIRMTERMINATIONDATE', (select user_switch_id from acc_users where username = uf.username and firmnumber = (select firmnumber from acc_users_firms where username = uf.username))) = 'T')) and  (a.firmnumber = (select firmnumber from acc_users_firms where username = uf.username))) \n" +
                            "WHEN 'POITRA' THEN (Select count(*) from admpoannualtaxdetails where firmnumber = (select firmnumber from acc_users_firms where username=uf.username) and status = 'Verify') WHEN 'NITITRA' THEN (Select count(*) from admnitannualtaxdetails where firmnumber = (select firmnumber from acc_users_firms where username=uf.username) and status = 'Verify') WHEN 'GSTTRA' THEN (Select count(*) from admgstannualtaxdetails where firmnumber = (select firmnumber from acc_users_firms where username=uf.username) and status = 'Verify') WHEN 'HeadTRA' THEN (select count(*) from admmyrprocessnheader where firmnumber in (select firmnumber from acc_users_firms where username=uf.username) and status in ('New', 'Sent Back')) \n" +
                            "ELSE 0   END n \n" +
                            " FROM upf_role_users " +
                            " left join acc_users_firms uf ON uf.username = upf_role_users.user_id" +
                            " left join admrtaprocessnheader b ON b.firmnumber = uf.firmnumber " +
                            "WHERE upf_role_users.firmnumber = '" + SqlText(CurrUserObj.FirmNumber) + "' AND upf_role_users.user_id = '" + SqlText(lcOperator) + "' \n";

            }


            // The text is returned without being executed. For the administrator form, every
            // :lcOperator occurrence refers to the same value, so the caller binds it once by
            // name.
            return strResult;
        }
        //--------------DAL---to call-Procedure/Function for Trigger Process---------------------
        public string ExProcMenuLvlSec(UserCreateParam vGetUserCreateParam, string UserAction)
        {
            // Returns an empty string on success or the exception message when the database work
            // fails. Only an upload failure is thrown instead of returned.
            string lsresult = null;
            // The local import file path is the download folder from bllBase followed directly by
            // icimportfile. Any separator between them has to come from the folder value.
            string strGetFilepath = bllBase.getDownloadPath() + vGetUserCreateParam.icimportfile;
            // The upload happens before any user change, so a failed upload leaves the database
            // untouched. Its outcome is reported only through oErrorlog.gcErrormessage, which is
            // read next.
            ftpservertransfer.WebRequestput.Serverfileupload("", strGetFilepath, vGetUserCreateParam.icimportfile, oErrorlog);
            strErrorMess = oErrorlog.gcErrormessage;
            // This check sits outside the try block, so its exception reaches the caller directly.
            // Database errors, by contrast, are logged and returned as text.
            if (ErrorHelper.HasError(strErrorMess))
            {
                throw new Exception(strErrorMess);
            }

            // The command is created on the shared connection before the try. The finally block
            // disposes it whichever action ran.
            OracleCommand cmd = oErrorlog.gcConn.CreateCommand();

            try
            {
                string pwdorginal = string.Empty, connpwdor = string.Empty;

                // Passwords arrive Base64-encoded, and only Add and Edit decode them. A null value
                // or text that is not valid Base64 throws inside the try, and the catch returns
                // that message.
                if (UserAction == "Add" || UserAction == "Edit")
                {
                    pwdorginal = DecodeFrom64(vGetUserCreateParam.icpassword);
                    connpwdor = DecodeFrom64(vGetUserCreateParam.icconfirmpassword);
                }



                // UserAction chooses the stored procedure. Add and Edit send the full user record
                // with the decoded passwords, Delete sends only the user name, and any other value
                // sets no procedure.
                if (UserAction == "Add")
                {
                    cmd.CommandText = "sp_saveuser_acguser";
                    cmd.CommandType = CommandType.StoredProcedure;

                    // Parameters are added in the procedure's argument order. BindByName is not
                    // set on this command, so position, not the parameter name, decides which
                    // argument each value fills.
                    cmd.Parameters.Add(new OracleParameter("p_icusername", OracleDbType.Char)).Value = vGetUserCreateParam.icusername;
                    cmd.Parameters.Add(new OracleParameter("p_icpassword", OracleDbType.Char)).Value = pwdorginal;
                    cmd.Parameters.Add(new OracleParameter("p_icconfirmpassword", OracleDbType.Char)).Value = connpwdor;
                    cmd.Parameters.Add(new OracleParameter("p_icprofile", OracleDbType.Char)).Value = vGetUserCreateParam.icprofile;
                    cmd.Parameters.Add(new OracleParameter("p_iclocked", OracleDbType.Char)).Value = vGetUserCreateParam.iclocked;
                    cmd.Parameters.Add(new OracleParameter("p_icpasswordexpire", OracleDbType.Char)).Value = vGetUserCreateParam.icpasswordexpire;
                    cmd.Parameters.Add(new OracleParameter("p_icadmin", OracleDbType.Char)).Value = vGetUserCreateParam.icadmin;
                    cmd.Parameters.Add(new OracleParameter("p_icimportfile", OracleDbType.Char)).Value = vGetUserCreateParam.icimportfile;
                    cmd.Parameters.Add(new OracleParameter("p_icfiledirectory", OracleDbType.Char)).Value = vGetUserCreateParam.icfiledirectory;

                }
                else if (UserAction == "Edit")
                {

                    cmd.CommandText = "sp_editsaveuser_acguser";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new OracleParameter("p_icusername", OracleDbType.Char)).Value = vGetUserCreateParam.icusername;
                    cmd.Parameters.Add(new OracleParameter("p_icpassword", OracleDbType.Char)).Value = pwdorginal;
                    cmd.Parameters.Add(new OracleParameter("p_icconfirmpassword", OracleDbType.Char)).Value = connpwdor;
                    cmd.Parameters.Add(new OracleParameter("p_icprofile", OracleDbType.Char)).Value = vGetUserCreateParam.icprofile;
                    cmd.Parameters.Add(new OracleParameter("p_iclocked", OracleDbType.Char)).Value = vGetUserCreateParam.iclocked;
                    cmd.Parameters.Add(new OracleParameter("p_icpasswordexpire", OracleDbType.Char)).Value = vGetUserCreateParam.icpasswordexpire;
                    cmd.Parameters.Add(new OracleParameter("p_icadmin", OracleDbType.Char)).Value = vGetUserCreateParam.icadmin;
                    cmd.Parameters.Add(new OracleParameter("p_icimportfile", OracleDbType.Char)).Value = vGetUserCreateParam.icimportfile;
                    cmd.Parameters.Add(new OracleParameter("p_icfiledirectory", OracleDbType.Char)).Value = vGetUserCreateParam.icfiledirectory;
                    // Edit is the only action that passes icresetpass, as its tenth parameter.
                    cmd.Parameters.Add(new OracleParameter("p_icresetpass", OracleDbType.Char)).Value = vGetUserCreateParam.icresetpass;


                }
                else if (UserAction == "Delete")
                {
                    cmd.CommandText = "sp_deleteuser_acguser";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new OracleParameter("p_icusername", OracleDbType.Char)).Value = vGetUserCreateParam.icusername;
                }

                // Runs the chosen procedure. The psoperator step below runs only if this call
                // returns without an exception.
                cmd.ExecuteNonQuery();
                // After Add or Edit, the same user is also upserted into psadmin.psoperator on the
                // same connection.
                if (UserAction == "Add" || UserAction == "Edit")
                {

                    var username = vGetUserCreateParam.icusername;
                    string lcfirmnumber = CurrUserObj.FirmNumber;
                    // The psoperator password is icpassword exactly as received, without the
                    // Base64 decoding applied above. When icpassword is blank, the user name is
                    // used instead.
                    String lcroleps = string.IsNullOrWhiteSpace(vGetUserCreateParam.icpassword) ? username : vGetUserCreateParam.icpassword;
                    // The mobile number is parsed as a double, with blank meaning 0. Non-numeric
                    // text throws FormatException after the stored procedure has already run, and
                    // the catch returns that message.
                    double mobnum = !string.IsNullOrWhiteSpace(vGetUserCreateParam.icmobile) ? Convert.ToDouble(vGetUserCreateParam.icmobile) : 0;
                    // A blank e-mail becomes an empty string, which is still lower-cased and
                    // quoted into the MERGE.
                    string emid = !string.IsNullOrWhiteSpace(vGetUserCreateParam.icemailid) ? vGetUserCreateParam.icemailid : "";


                    // A second command on the shared connection, used for the psoperator MERGE.
                    OracleCommand comm = oErrorlog.gcConn.CreateCommand();
                    var qrpsst = string.Empty;

                    // Upserts by upper-cased alternate user id. An existing row only gets the new
                    // mobile number and e-mail, while firm, description and password are written
                    // only when the row is new. For user Ann, the row is matched on ANN and a new
                    // row gets the description ann.
                    qrpsst = "MERGE INTO psadmin.psoperator t ";
                    qrpsst = qrpsst + "USING (SELECT '" + SqlText(lcfirmnumber) + "' firmnumber, upper('" + SqlText(username) + "') alternateuserid, lower('" + SqlText(username) + "') description, '" + SqlText(lcroleps) + "' password, " + mobnum + " mobileno, lower('" + SqlText(emid) + "') emailaddress FROM dual) s ";
                    qrpsst += "ON (upper(t.alternateuserid) = s.alternateuserid) ";
                    qrpsst += "WHEN MATCHED THEN ";
                    qrpsst += "UPDATE SET ";
                    qrpsst = qrpsst + "t.mobileno = " + mobnum + ", t.emailaddress = lower('" + SqlText(emid) + "') ";
                    qrpsst += "WHEN NOT MATCHED THEN ";
                    qrpsst += "INSERT (";
                    qrpsst += "firmnumber, alternateuserid, description, password, mobileno, emailaddress";
                    qrpsst += ") ";
                    qrpsst = qrpsst + "VALUES ('" + SqlText(lcfirmnumber) + "', upper('" + SqlText(username) + "'), lower('" + SqlText(username) + "'), '" + SqlText(lcroleps) + "', " + mobnum + ", lower('" + SqlText(emid) + "'))";
                    comm.CommandText = qrpsst;
                    int lnRows = comm.ExecuteNonQuery();
                }


                // An empty string tells the caller that every step succeeded.
                lsresult = "";
            }
            catch (Exception vException)
            {
                // A database failure is returned as text rather than thrown, and the same message
                // is written to the error log below.
                lsresult = vException.Message;
                // vNum is reported in the log as the error line. It starts at 0 and changes only
                // when both regex tests on the stack trace text pass.
                Int32 vNum = 0;
                if (Regex.IsMatch(vException.StackTrace, "^[0-9]+$"))
                {
                    if (Regex.Match(vException.StackTrace, "^[0-9]+$").Index > 0)
                    {
                        vNum = Convert.ToInt32(vException.StackTrace.Substring(vException.StackTrace.IndexOf("LDTEST", 0) + 6));
                    }
                }

                // Overwrites oErrorlog.gcErrormessage with the exception message, the current
                // method's name (obtained through reflection) and vNum. This text is then handed
                // to the log.
                oErrorlog.gcErrormessage = "Error : " + vException.Message + System.Environment.NewLine + "When Calling the Method Of Class " + MethodBase.GetCurrentMethod().Name + " The Error Line :" + vNum;

                // Logs under the category GeneralLedger, with the firm number held by oErrorlog
                // and the literal text lcusername in the user slot.
                oErrorlog.WriteToErrorLog("GeneralLedger", vException.StackTrace, oErrorlog.gcErrormessage, oErrorlog.gcFirmnumber, "lcusername", "");
            }
            finally
            {
                // Disposes the procedure command on every path, success or failure.
                if (cmd != null)
                    cmd.Dispose();
            }
            return lsresult;
        }
        /// <summary>
        /// Turns Base64 text into a string by decoding the bytes as UTF-8; for example, QQ== gives
        /// A. Null input or text that is not valid Base64 throws. Bytes that are not valid UTF-8
        /// become replacement characters instead of raising an error.
        /// </summary>
        public string DecodeFrom64(string encodedData)
        {
            System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
            System.Text.Decoder utf8Decode = encoder.GetDecoder();

            byte[] todecode_byte = Convert.FromBase64String(encodedData);
            // Counts the characters first so the array is sized exactly before GetChars fills it.
            int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
            char[] decoded_char = new char[charCount];
            utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
            return new String(decoded_char);
        }
        //----------------USED FOR INSERT UPDATE MENUS MASTER----------------
        public string UpdateInsertMenus(string[] lcRestrict, string[] lcmenuprompt, int[] lnitemmenu, string[] lclevelname, int[] lnmenuorderno, int[] lnasluniqueid, string[] lcaspopt, string lcoperator, string lcFirm)
        {
            // The method either sets the success text or throws, so this starting value never
            // reaches a caller.
            string strResultMsg = "Error while calling UpdateInsertMenus";
            OracleTransaction dbTrans = null;
            try
            {
                // lcFirm is a comma-separated list, and each piece is trimmed. 'F1, F2' gives F1
                // and F2, while an empty string gives a single empty firm.
                string[] lcFirmArray = lcFirm.Split(',').Select(c => c.Trim()).ToArray();
                string strInsert = string.Empty;

                // One transaction covers every firm. Either the deletes and merges for all firms
                // are committed together, or the catch rolls them all back.
                dbTrans = oErrorlog.gcConn.BeginTransaction();

                OracleCommand cmdinsert = oErrorlog.gcConn.CreateCommand();
                cmdinsert.Transaction = dbTrans;
                // Placeholders are matched to parameters by name rather than by position.
                cmdinsert.BindByName = true;
                cmdinsert.CommandType = CommandType.Text;
                foreach (var item in lcFirmArray)
                {
                    strInsert = string.Empty;
                    // Counts the firm's existing menu rows whose restrict equals lcoperator,
                    // ignoring case and surrounding spaces in lcoperator. Both values are escaped
                    // and embedded.
                    string psQuery = @"SELECT COUNT(*) FROM modmainmenu WHERE firmnumber = '" + SqlText(item.ToString()) + "' AND UPPER(restrict) = UPPER('" + SqlText(lcoperator.Trim()) + "') ";
                    cmdinsert.CommandText = psQuery;
                    int ncount = Convert.ToInt32(cmdinsert.ExecuteScalar());

                    // Removes the operator's existing rows for this firm so that the MERGE below
                    // writes the new set. ArrayBindCount is set to 1 so the DELETE runs a single
                    // time.
                    if (ncount > 0)
                    {
                        strInsert = string.Empty;
                        string psDelete = @"DELETE FROM modmainmenu WHERE firmnumber = '" + SqlText(item.ToString()) + "' AND UPPER(restrict) = UPPER('" + SqlText(lcoperator.Trim()) + "') ";
                        cmdinsert.CommandText = psDelete;
                        cmdinsert.ArrayBindCount = 1;
                        int lnRows = cmdinsert.ExecuteNonQuery();
                    }

                    strInsert = string.Empty;
                    string psQuery1 = @"SELECT COUNT(*) FROM modmainmenu WHERE firmnumber = '" + SqlText(item.ToString()) + "' AND UPPER(restrict) = UPPER('" + SqlText(lcoperator.Trim()) + "') ";
                    cmdinsert.CommandText = psQuery1;
                    int ncount1 = Convert.ToInt32(cmdinsert.ExecuteScalar());

                    strInsert = string.Empty;
                    // The MERGE is keyed on firm, restrict, menu_id and level_name, and restrict
                    // is always the trimmed lcoperator here. The lcRestrict array feeds
                    // related_module in both the update and the insert branch.
                    strInsert += "MERGE INTO modmainmenu t ";
                    strInsert = strInsert + "USING (SELECT '" + SqlText(item.ToString().Trim()) + "' firmnumber, '" + SqlText(lcoperator.Trim()) + "' restrict, :t_StateList menu_id, :t_docturn level_name FROM dual) s ";
                    strInsert += "ON (";
                    strInsert += "t.firmnumber = s.firmnumber AND t.restrict = s.restrict AND t.menu_id = s.menu_id AND t.level_name = s.level_name) ";
                    strInsert += "WHEN MATCHED THEN ";
                    strInsert += "UPDATE SET ";
                    strInsert += "t.related_module = :t_headerrfi ";
                    strInsert += "WHEN NOT MATCHED THEN ";
                    strInsert += "INSERT (";
                    strInsert += "firmnumber, restrict, related_module, menu_prompt, menu_id, level_name, menuorder_no, asl_unique_id, caspopt";
                    strInsert += ") ";
                    strInsert = strInsert + "VALUES ('" + SqlText(item.ToString().Trim()) + "', '" + SqlText(lcoperator.Trim()) + "', :t_pagefield, :t_descreps, :t_ntrxno, :t_clevelname, :t_nmenuorderno, :T_casptype, :t_crdtccde)";

                    cmdinsert.CommandText = strInsert;
                    // With array binding, the statement runs once per element, lcRestrict.Count()
                    // times, taking element i of every bound array each time. All seven arrays
                    // need at least that many elements and must be index-aligned. With 3 menus,
                    // lnitemmenu[0], lclevelname[0], lcmenuprompt[0] and so on make up the first
                    // row.
                    cmdinsert.ArrayBindCount = Convert.ToInt32(lcRestrict.Count());//Add bind parameters Count no rows we are inserting
                    // Declared sizes are per element: Char 1 for the related_module and caspopt
                    // values, 10 for level names, 50 for the menu prompt, and Int32 for menu_id,
                    // order number and asl_unique_id.
                    OracleParameter aryReporCat = new OracleParameter("t_StateList", OracleDbType.Int32, 3, ParameterDirection.Input);
                    OracleParameter arymenuprompt = new OracleParameter("t_docturn", OracleDbType.Char, 10, ParameterDirection.Input);
                    OracleParameter arylevelName = new OracleParameter("t_headerrfi", OracleDbType.Char, 1, ParameterDirection.Input);
                    OracleParameter arymenuOrderNo = new OracleParameter("t_pagefield", OracleDbType.Char, 1, ParameterDirection.Input);
                    OracleParameter aryRelatedModule = new OracleParameter("t_descreps", OracleDbType.Char, 50, ParameterDirection.Input);
                    OracleParameter aryItemNo = new OracleParameter("t_ntrxno", OracleDbType.Int32, 3, ParameterDirection.Input);
                    OracleParameter aryitemlevel = new OracleParameter("t_clevelname", OracleDbType.Char, 10, ParameterDirection.Input);
                    OracleParameter arymenuorder_no = new OracleParameter("t_nmenuorderno", OracleDbType.Int32, 4, ParameterDirection.Input);
                    OracleParameter aryasl_unique_id = new OracleParameter("T_casptype", OracleDbType.Int32, 9, ParameterDirection.Input);
                    OracleParameter arycaspopt = new OracleParameter("t_crdtccde", OracleDbType.Char, 1, ParameterDirection.Input);

                    // C# variable names do not match the placeholders; arylevelName, for example,
                    // binds t_headerrfi. t_StateList and t_ntrxno take lnitemmenu, and t_docturn
                    // and t_clevelname take lclevelname, so the match key and the inserted values
                    // agree. t_headerrfi and t_pagefield take lcRestrict, and t_descreps takes
                    // lcmenuprompt. t_nmenuorderno takes lnmenuorderno, T_casptype takes
                    // lnasluniqueid, and t_crdtccde takes lcaspopt.
                    aryReporCat.Value = lnitemmenu;
                    arymenuprompt.Value = lclevelname;
                    arylevelName.Value = lcRestrict;
                    arymenuOrderNo.Value = lcRestrict;
                    aryRelatedModule.Value = lcmenuprompt;
                    aryItemNo.Value = lnitemmenu;
                    aryitemlevel.Value = lclevelname;
                    arymenuorder_no.Value = lnmenuorderno;
                    aryasl_unique_id.Value = lnasluniqueid;
                    arycaspopt.Value = lcaspopt;

                    cmdinsert.Parameters.Add(aryReporCat);
                    cmdinsert.Parameters.Add(arymenuprompt);
                    cmdinsert.Parameters.Add(arylevelName);
                    cmdinsert.Parameters.Add(arymenuOrderNo);
                    cmdinsert.Parameters.Add(aryRelatedModule);
                    cmdinsert.Parameters.Add(aryItemNo);
                    cmdinsert.Parameters.Add(aryitemlevel);
                    cmdinsert.Parameters.Add(arymenuorder_no);
                    cmdinsert.Parameters.Add(aryasl_unique_id);
                    cmdinsert.Parameters.Add(arycaspopt);
                    // One call executes the MERGE for every array row of this firm.
                    cmdinsert.ExecuteNonQuery();
                }
                // The commit is reached only after every firm's delete and MERGE has succeeded.
                dbTrans.Commit();
                cmdinsert.Dispose();
                cmdinsert = null;
                dbTrans = null;
                strResultMsg = "Transaction Sucessfully";
            }
            catch (Exception ex)
            {
                // Rollback        
                dbTrans.Rollback();
                // Any failure rolls back all firms. The message is then rethrown as a new
                // exception that carries only the text.
                strResultMsg = "Transaction Rollback Error " + ex.Message;
                // A message that begins with REVERTINGBACK is replaced by a fixed text about
                // operator-wise rights. Every other message is kept as it is.
                if (ex.Message.StartsWith("REVERTINGBACK"))
                    throw new Exception("Insert Operatorwise Rights Successfully Please Do Localization. Now Rights Not Places in Conventional ");
                else
                    throw new Exception(ex.Message);
            }
            finally
            {
                // Kill runs with oErrorlog whether the transaction committed or rolled back.
                DBConnection.Kill(oErrorlog);
            }
            return strResultMsg;
        }


        //----------------USED FOR tiles theeme----------------
        public string UpdateTilesThm(Dictionary<string, byte[]> Param)
        {
            // Stores each dictionary entry in upf_image_master: the key is image_type and the
            // value is the image bytes, with one PL/SQL block executed per entry.
            string resultSelect = string.Empty;
            OracleCommand cmd = oErrorlog.gcConn.CreateCommand();
            OracleParameter param = null;
            try
            {
                // An empty dictionary runs nothing and still returns the success text.
                foreach (var Valpair in Param)
                {
                    // The insert is tried first. If it breaks a unique index, DUP_VAL_ON_INDEX is
                    // caught and the row with that image_type gets a new blob, updated_on and
                    // updated_by instead. created_by and created_on therefore keep their first
                    // values.
                    resultSelect = @" BEGIN ";
                    // created_by is the current user name, escaped and embedded. The timestamp
                    // comes from custom_functions.get_date_time applied to sysdate.
                    resultSelect = resultSelect + " insert into upf_image_master  (image_type,image_blob ,created_by ,created_on ) values (:p_image_type,:p_image_obj ,'" + SqlText(CurrUserObj.UserName) + "',custom_functions.get_date_time(sysdate)); ";
                    resultSelect = resultSelect + " EXCEPTION ";
                    resultSelect = resultSelect + " WHEN DUP_VAL_ON_INDEX THEN ";
                    resultSelect = resultSelect + " update upf_image_master ";
                    resultSelect = resultSelect + " set image_blob = :p_image_obj ,";
                    resultSelect = resultSelect + " updated_on =custom_functions.get_date_time(sysdate) ,";
                    resultSelect = resultSelect + " updated_by = '" + SqlText(CurrUserObj.UserName) + "' where image_type = :p_image_type; END;";

                    // A new command per entry, with no transaction attached. Entries written
                    // before a failing one remain written.
                    cmd = new OracleCommand(resultSelect, oErrorlog.gcConn);
                    param = new OracleParameter();
                    param.OracleDbType = OracleDbType.Varchar2;
                    param.ParameterName = "p_image_type";
                    // The dictionary key becomes image_type, which is used both for the insert and
                    // for the update's WHERE clause.
                    param.Value = Valpair.Key;
                    cmd.Parameters.Add(param);

                    param = new OracleParameter();
                    param.OracleDbType = OracleDbType.Blob;
                    param.ParameterName = "p_image_obj";
                    // The byte array is sent as a Blob, both for the insert and for the update.
                    param.Value = Valpair.Value;
                    cmd.Parameters.Add(param);

                    int count = cmd.ExecuteNonQuery();

                }

                // Reached only when every entry ran without error.
                return "Transaction Sucessfully";
            }
            catch (Exception Ex)
            {
                // Rethrows with the message only; the original exception type and stack are not
                // carried over.
                throw new Exception(Ex.Message);
            }
            finally
            {
                // Disposes the command and parameter currently held, then calls Kill with
                // oErrorlog.
                if (cmd != null)
                    cmd.Dispose();
                cmd = null;
                if (param != null)
                    param.Dispose();
                param = null;
                resultSelect = null;
                DBConnection.Kill(oErrorlog);
            }
        }

        public string UpdateMenusTiles(string[] TilesClick, int[] Naspuniq, int[] nitemnumber, string[] clevelname)
        {
            string strResultMsg = "Error while calling UpdateInsertMenus";
            OracleTransaction dbTrans = null;
            try
            {
                // Sets caspopt on the current user's own menu rows: firm and restrict come from
                // CurrUserObj, and each array element selects one row by asl_unique_id, menu_id
                // and level_name.
                string strUpdate = string.Empty;
                dbTrans = oErrorlog.gcConn.BeginTransaction();
                OracleCommand cmdupdate = oErrorlog.gcConn.CreateCommand();
                cmdupdate.Transaction = dbTrans;
                cmdupdate.BindByName = true;
                cmdupdate.CommandType = CommandType.Text;
                // For example, with TilesClick {Y, N}, Naspuniq {7, 8}, nitemnumber {1, 2} and
                // clevelname {varMenus, varMenus}, the UPDATE runs twice. It sets caspopt Y on the
                // row for 7 and 1, and N on the row for 8 and 2. A combination with no matching
                // row changes nothing and raises no error.
                strUpdate = "UPDATE MODMAINMENU " +
                            "   SET caspopt = :clickValue " +
                            " WHERE     firmnumber = '" + SqlText(CurrUserObj.FirmNumber) + "' " +
                            "       AND restrict = '" + SqlText(CurrUserObj.UserName) + "' " +
                            "       AND asl_unique_id = :uq " +
                            "       AND menu_id = :itemNo " +
                            "       AND level_name = :itemLevel ";

                cmdupdate.CommandText = strUpdate;
                // TilesClick sets the number of executions. Naspuniq, nitemnumber and clevelname
                // need at least as many elements, in the same order.
                cmdupdate.ArrayBindCount = Convert.ToInt32(TilesClick.Count());//Add bind parameters Count no rows we are inserting
                OracleParameter clickValue = new OracleParameter("clickValue", OracleDbType.Char, 1, ParameterDirection.Input);
                OracleParameter uq = new OracleParameter("uq", OracleDbType.Int32, 9, ParameterDirection.Input);
                OracleParameter itemNo = new OracleParameter("itemNo", OracleDbType.Int32, 3, ParameterDirection.Input);
                OracleParameter itemLevel = new OracleParameter("itemLevel", OracleDbType.Char, 10, ParameterDirection.Input);

                clickValue.Value = TilesClick;
                uq.Value = Naspuniq;
                itemNo.Value = nitemnumber;
                itemLevel.Value = clevelname;

                cmdupdate.Parameters.Add(clickValue);
                cmdupdate.Parameters.Add(uq);
                cmdupdate.Parameters.Add(itemNo);
                cmdupdate.Parameters.Add(itemLevel);
                cmdupdate.ExecuteNonQuery();
                // All rows are committed together after the single array execution.
                dbTrans.Commit();
                cmdupdate.Dispose();
                cmdupdate = null;
                dbTrans = null;
                strResultMsg = "Transaction Sucessfully";
            }
            catch (Exception ex)
            {
                // Rollback        
                dbTrans.Rollback();
                // Rolls back on any failure, then applies the same REVERTINGBACK rewrite and
                // message-only rethrow as UpdateInsertMenus.
                strResultMsg = "Transaction Rollback Error " + ex.Message;
                if (ex.Message.StartsWith("REVERTINGBACK"))
                    throw new Exception("Insert Operatorwise Rights Successfully Please Do Localization. Now Rights Not Places in Conventional ");
                else
                    throw new Exception(ex.Message);
            }
            finally
            {
                // Kill runs with oErrorlog on both paths.
                DBConnection.Kill(oErrorlog);
            }
            return strResultMsg;
        }

        public string UpdateInsertOperatorWiseMenus(string[] lcRestrict, string[] lcmenuprompt, int[] lnitemmenu, string[] lclevelname, int[] lnmenuorderno, int[] lnasluniqueid, string[] lcaspopt, string[] lcoperator, string lcFirm)
        {
            string strResultMsg = "Error while calling UpdateInsertMenus";
            OracleTransaction dbTrans = null;
            try
            {
                // Firms come from a comma-separated list and are trimmed, as in UpdateInsertMenus.
                string[] lcFirmArray = lcFirm.Split(',').Select(c => c.Trim()).ToArray();
                string strInsert = string.Empty;

                // A single transaction spans every firm and operator pair.
                dbTrans = oErrorlog.gcConn.BeginTransaction();

                OracleCommand cmdinsert = oErrorlog.gcConn.CreateCommand();
                cmdinsert.Transaction = dbTrans;
                cmdinsert.BindByName = true;
                cmdinsert.CommandType = CommandType.Text;

                // Same MERGE and array binding as UpdateInsertMenus, but repeated for every firm
                // and every operator, and without deleting existing rows first. Rows that are not
                // in the arrays survive, and matching rows only have related_module updated. Firms
                // 'F1, F2' and operators {A, B} with 5 menus give four MERGE executions of 5 rows
                // each.
                foreach (var item in lcFirmArray)
                {
                    foreach (var items in lcoperator)
                    {
                        strInsert = string.Empty;
                        strInsert += "MERGE INTO modmainmenu t ";
                        // Operator names are escaped but, unlike the firm, not trimmed, so ' A'
                        // and 'A' are different restrict values.
                        strInsert = strInsert + "USING (SELECT '" + SqlText(item.ToString().Trim()) + "' firmnumber, '" + SqlText(items.ToString()) + "' restrict, :t_StateList menu_id, :t_docturn level_name FROM dual) s ";
                        strInsert += "ON (";
                        strInsert += "t.firmnumber = s.firmnumber AND t.restrict = s.restrict AND t.menu_id = s.menu_id AND t.level_name = s.level_name) ";
                        strInsert += "WHEN MATCHED THEN ";
                        strInsert += "UPDATE SET ";
                        strInsert += "t.related_module = :t_headerrfi ";
                        strInsert += "WHEN NOT MATCHED THEN ";
                        strInsert += "INSERT (";
                        strInsert += "firmnumber, restrict, related_module, menu_prompt, menu_id, level_name, menuorder_no, asl_unique_id, caspopt";
                        strInsert += ") ";
                        strInsert = strInsert + "VALUES ('" + SqlText(item.ToString().Trim()) + "', '" + SqlText(items.ToString()) + "', :t_pagefield, :t_descreps, :t_ntrxno, :t_clevelname, :t_nmenuorderno, :T_casptype, :t_crdtccde)";

                        cmdinsert.CommandText = strInsert;
                        // The count comes from lcRestrict. lcmenuprompt, lnitemmenu, lclevelname,
                        // lnmenuorderno, lnasluniqueid and lcaspopt must be at least as long and
                        // index-aligned.
                        cmdinsert.ArrayBindCount = Convert.ToInt32(lcRestrict.Count());//Add bind parameters Count no rows we are inserting
                        OracleParameter aryReporCat = new OracleParameter("t_StateList", OracleDbType.Int32, 3, ParameterDirection.Input);
                        OracleParameter arymenuprompt = new OracleParameter("t_docturn", OracleDbType.Char, 10, ParameterDirection.Input);
                        OracleParameter arylevelName = new OracleParameter("t_headerrfi", OracleDbType.Char, 1, ParameterDirection.Input);
                        OracleParameter arymenuOrderNo = new OracleParameter("t_pagefield", OracleDbType.Char, 1, ParameterDirection.Input);
                        OracleParameter aryRelatedModule = new OracleParameter("t_descreps", OracleDbType.Char, 50, ParameterDirection.Input);
                        OracleParameter aryItemNo = new OracleParameter("t_ntrxno", OracleDbType.Int32, 3, ParameterDirection.Input);
                        OracleParameter aryitemlevel = new OracleParameter("t_clevelname", OracleDbType.Char, 10, ParameterDirection.Input);
                        OracleParameter arymenuorder_no = new OracleParameter("t_nmenuorderno", OracleDbType.Int32, 4, ParameterDirection.Input);
                        OracleParameter aryasl_unique_id = new OracleParameter("T_casptype", OracleDbType.Int32, 9, ParameterDirection.Input);
                        OracleParameter arycaspopt = new OracleParameter("t_crdtccde", OracleDbType.Char, 1, ParameterDirection.Input);

                        aryReporCat.Value = lnitemmenu;
                        arymenuprompt.Value = lclevelname;
                        arylevelName.Value = lcRestrict;
                        arymenuOrderNo.Value = lcRestrict;
                        aryRelatedModule.Value = lcmenuprompt;
                        aryItemNo.Value = lnitemmenu;
                        aryitemlevel.Value = lclevelname;
                        arymenuorder_no.Value = lnmenuorderno;
                        aryasl_unique_id.Value = lnasluniqueid;
                        arycaspopt.Value = lcaspopt;

                        cmdinsert.Parameters.Add(aryReporCat);
                        cmdinsert.Parameters.Add(arymenuprompt);
                        cmdinsert.Parameters.Add(arylevelName);
                        cmdinsert.Parameters.Add(arymenuOrderNo);
                        cmdinsert.Parameters.Add(aryRelatedModule);
                        cmdinsert.Parameters.Add(aryItemNo);
                        cmdinsert.Parameters.Add(aryitemlevel);
                        cmdinsert.Parameters.Add(arymenuorder_no);
                        cmdinsert.Parameters.Add(aryasl_unique_id);
                        cmdinsert.Parameters.Add(arycaspopt);
                        int lnRows = cmdinsert.ExecuteNonQuery();
                    }
                }
                // The commit is reached only after every firm and operator pair has merged without
                // error.
                dbTrans.Commit();
                cmdinsert.Dispose();
                cmdinsert = null;
                dbTrans = null;
                strResultMsg = "Transaction Sucessfully";
            }
            catch (Exception ex)
            {
                // Rollback        
                dbTrans.Rollback();
                // Rolls back all pairs on any failure, then applies the same REVERTINGBACK rewrite
                // and rethrow as the other menu writers.
                strResultMsg = "Transaction Rollback Error " + ex.Message;
                if (ex.Message.StartsWith("REVERTINGBACK"))
                    throw new Exception("Insert Operatorwise Rights Successfully Please Do Localization. Now Rights Not Places in Conventional ");
                else
                    throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(oErrorlog);
            }
            return strResultMsg;
        }

        public string updatemobilelogin(string[] lcoperator, string lcFirm, int allowclient, int allowusr2save, int regloginno, string regedno, string deviceinfo)
        {
            // The transaction and command are set up without a try block, so any exception from
            // here on goes straight to the caller.
            string strResultMsg = "Error while calling UpdateInsertMenus";
            // The same comma-separated firm list handling as the menu writers: pieces are trimmed,
            // and an empty string gives one empty firm.
            string[] lcFirmArray = lcFirm.Split(',').Select(c => c.Trim()).ToArray();
            OracleTransaction dbTrans = null;
            dbTrans = oErrorlog.gcConn.BeginTransaction();

            OracleCommand cmdinsert = oErrorlog.gcConn.CreateCommand();
            cmdinsert.Transaction = dbTrans;
            string lcsqlA = string.Empty;
            cmdinsert.Transaction = dbTrans;
            cmdinsert.BindByName = true;
            cmdinsert.CommandType = CommandType.Text;
            // Runs one MERGE per firm and operator pair, all in the one transaction.
            foreach (var item in lcFirmArray)
            {
                foreach (var items in lcoperator)
                {
                    // Matches acc_users on username only. The firm from the loop is used only for
                    // new rows, so an existing user receives the same update once for each firm
                    // listed.
                    lcsqlA = "MERGE INTO acc_users t ";
                    lcsqlA = lcsqlA + "USING (SELECT '" + SqlText(item.ToString().Trim()) + "' firmnumber, '" + SqlText(items.ToString()) + "' username FROM dual) s ";
                    lcsqlA += "ON (";
                    lcsqlA += "t.username = s.username) ";
                    lcsqlA += "WHEN MATCHED THEN ";
                    lcsqlA += "UPDATE SET ";
                    // Existing users get mobile_login 1 and the three numbers. Each number is
                    // written as quoted text, so regloginno 3 becomes '3'.
                    lcsqlA = lcsqlA + "t.mobile_login = 1, t.allow_client = '" + allowclient + "', t.allow_user_to_save = '" + allowusr2save + "', t.registered_login_attempts = '" + regloginno + "' ";
                    lcsqlA += "WHEN NOT MATCHED THEN ";
                    lcsqlA += "INSERT (";
                    lcsqlA += "firmnumber, username, allow_client, allow_user_to_save, registered_login_attempts, registered, deviceinfo";
                    lcsqlA += ") ";
                    // New users get the firm, the three numbers, regedno in registered, and
                    // deviceinfo. mobile_login is not in the insert column list.
                    lcsqlA = lcsqlA + "VALUES ('" + SqlText(item.ToString().Trim()) + "', '" + SqlText(items.ToString()) + "', '" + allowclient + "', '" + allowusr2save + "', '" + regloginno + "', '" + SqlText(regedno) + "', '" + SqlText(deviceinfo) + "')";
                    cmdinsert.CommandText = lcsqlA;
                    int lnRows = cmdinsert.ExecuteNonQuery();
                }
            }


            // All pairs are committed together, and the return value is always the success text.
            dbTrans.Commit();
            cmdinsert.Dispose();
            cmdinsert = null;
            dbTrans = null;
            strResultMsg = "Transaction Sucessfully";

            return strResultMsg;
        }


    }
}
