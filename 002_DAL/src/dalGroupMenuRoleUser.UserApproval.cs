/*
 * Applies an approval decision for each user in a list to the Oracle security tables. Every
 * statement runs on one shared command inside one transaction on objclass.gcConn. For each item,
 * CAPPROVED picks a flag that selects pending TMFSECREQ rows to copy into TMFSEC and FW_TMFSEC.
 * Approved items under firm 001 then get their TOPF and FW_MENUROLES rows rebuilt, while items
 * mapped to N get their password, lock state, status message, notification list and access rows
 * updated. SetCommandText rebinds the command before each statement, and MaskSecret hides the
 * decoded password in logged SQL; all items commit or roll back together.
 */
using Model;
using System;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;
using System.Web;
using System.Data;
using System.Xml.Linq;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace DAL
{
    public partial class dalGroupMenuRoleUser
    {
        
        //core table master table
        public String UpdateUserApproval(List<GroupUserDetailSC> _userApru)
        {
            String strReturn = "Error In Transaction";
            string strSql = string.Empty;
            string strUser = CurrUserObj.DataString;
            string strUserName = CurrUserObj.UserName;
            string strUserPwd = CurrUserObj.Password;
            OracleTransaction tans = null;            
            // The transaction begins before the try block, so the catch's Rollback always has a
            // transaction to act on. Every statement in the loop joins it through
            // sqlComm.Transaction.
            tans = objclass.gcConn.BeginTransaction();
            OracleCommand sqlComm = objclass.gcConn.CreateCommand();
            sqlComm.CommandType = CommandType.Text;
            sqlComm.Transaction = tans;
            // Named binding lets one parameter such as :userId fill every place it appears, for
            // example both the SET and the WHERE of the TMFSEC updates below. It also frees
            // SetCommandText from adding parameters in positional order.
            sqlComm.BindByName = true;
            try
            {
                // An empty list runs no statements, still commits and returns SUCCESS.
                foreach (var item in _userApru)
                {
                    // Maps CAPPROVED to the CPSWDEXPIRED flag used to pick request rows: "1" gives
                    // Y, "0" gives N, and anything else, including null, gives X. Items mapped to
                    // X only get the two copy inserts below; Y and N lead to further work.
                    string strTemp = string.Empty;
                    if (item.CAPPROVED == "1")
                    {
                        strTemp = "Y";
                    }
                    else if (item.CAPPROVED == "0")
                    {
                        strTemp = "N";
                    }
                    else
                    {
                        strTemp = "X";
                    }

                    writeProgresFile("Progress SaveUsers Now " + Convert.ToString(DateTime.Now));

                    strSql = string.Empty;
                    // Copies request rows from TMFSECREQ into TMFSEC under the item's user id and
                    // firm code. A row qualifies when its due date is today or earlier, its
                    // CUSERDESC equals the logged-in user's name (not the item's), and its
                    // CPSWDEXPIRED equals strTemp. Rows are not filtered by the item's user id,
                    // and zero matches simply inserts nothing.
                    strSql = strSql + " INSERT INTO TMFSEC (CUSERID,CUSERFIRMCODE,CPROFILE,CMODDATE,CPASSWORD,CDUEDATE,CPSWDEXPIRED, CUSERLOCK,CFAILCT,CUSERDESC,CGROUPID,CWORKFLOWROLEID,CREPORTINGLEVEL,CHOD,CCLERK,CEMPCODE)";
                    strSql = strSql + " SELECT :userId,:userFirmCode,CPROFILE,CMODDATE,CPASSWORD,CDUEDATE,CPSWDEXPIRED,";
                    strSql = strSql + " CUSERLOCK,CFAILCT,CUSERDESC,CGROUPID,";
                    strSql = strSql + " CWORKFLOWROLEID,CREPORTINGLEVEL,CHOD,CCLERK,CEMPCODE";
                    strSql = strSql + " FROM TMFSECREQ";
                    strSql = strSql + " WHERE 1 = 1";
                    // Today's date goes into the text as a dd-MMM-yyyy literal. strTemp is always
                    // Y, N or X at this point.
                    strSql = strSql + " AND CDUEDATE <= '" + DateTime.Today.ToString("dd-MMM-yyyy") + "' AND CUSERDESC = :userDesc AND CPSWDEXPIRED = '" + strTemp + "'";
                    SetCommandText(sqlComm, strSql, "userId", item.CUSERID, "userFirmCode", item.CUSERFIRMCODE, "userDesc", CurrUserObj.UserName);
                    writeProgresFile(strSql);
                    int tmpIns1 = sqlComm.ExecuteNonQuery();
                    writeProgresFile("Progress 1 SaveUsers Now " +Convert.ToString(DateTime.Now));

                    // Flips the flag for the FW_TMFSEC copy: strTemp N gives X, and both Y and X
                    // give N. For example, CAPPROVED "0" gives strTemp N and temp X, so only
                    // request rows with CFWDIRAUTH and CFWUSERSETUP both X are copied.
                    var temp = strTemp == "N" ? "X" : "N";
                    writeProgresFile("Progress 2 SaveUsers Now " + Convert.ToString(DateTime.Now));
                    strSql = string.Empty;
                    // Copies qualifying request rows into FW_TMFSEC and stamps the current user's
                    // trimmed financial year as CFINYEAR. Unlike the TMFSEC copy, this one has no
                    // due-date or CUSERDESC filter, only the two flag columns and four not-null
                    // checks.
                    strSql = strSql + " INSERT INTO FW_TMFSEC (CUSERID,CUSERFIRMCODE,CFINYEAR,CPROFILE,CMODDATE,CPASSWORD,CDUEDATE,CPSWDEXPIRED, CUSERLOCK,CFAILCT,CUSERDESC,CGROUPID,CFWDIRAUTH,CFWFRMSTDAUTH,CFWVIEWRPT,CFWUSERSETUP,CPMISETUP,CCOMPNAME)";
                    strSql = strSql + " SELECT :userId,:userFirmCode,:finYear,CPROFILE,CMODDATE,CPASSWORD,CDUEDATE,CPSWDEXPIRED,";
                    strSql = strSql + " CUSERLOCK,CFAILCT,CUSERDESC,CGROUPID,";
                    strSql = strSql + " CFWDIRAUTH,CFWFRMSTDAUTH,CFWVIEWRPT,CFWUSERSETUP,CPMISETUP,CCOMPNAME";
                    strSql = strSql + " FROM TMFSECREQ";
                    strSql = strSql + " WHERE 1 = 1";
                    strSql = strSql + " AND CFWDIRAUTH = '" + temp + "'";
                    strSql = strSql + " AND CFWFRMSTDAUTH IS NOT NULL";
                    strSql = strSql + " AND CFWVIEWRPT IS NOT NULL";
                    strSql = strSql + " AND CPMISETUP IS NOT NULL";
                    strSql = strSql + " AND CHOD IS NOT NULL";
                    strSql = strSql + " AND CFWUSERSETUP = '" + temp + "'";
                    SetCommandText(sqlComm, strSql, "userId", item.CUSERID, "userFirmCode", item.CUSERFIRMCODE, "finYear", CurrUserObj.FinancialYear.Trim());
                    writeProgresFile(strSql);
                    int tmpIns2 = sqlComm.ExecuteNonQuery();
                    writeProgresFile("Progress 3 SaveUsers Now " + Convert.ToString(DateTime.Now));
                    //Insert into Table - Table On PMis 
                    if (CurrUserObj.FirmNumber == "001" && strTemp == "Y")
                    {
                        // For approved items under firm 001, the user's TOPF rows are cleared,
                        // refilled and stamped with the current firm number. The user's
                        // FW_MENUROLES entry is then rebuilt from TMFSEC.
                        strSql = string.Empty;
                        strSql = strSql + "DELETE FROM TOPF WHERE CUSERID = :userId";
                        SetCommandText(sqlComm, strSql, "userId", item.CUSERID);
                        int delTableaccess = sqlComm.ExecuteNonQuery();
                        strSql = string.Empty;
                        strSql = strSql + "INSERT INTO TOPF (CSCRNFIRMCODE,CPRGROUP,CPRCODE, CACCESS,CUSERFIRMCODE,CUSERID) SELECT :firmNumber,CPRGROUP,CPRCODE, CACCESS,CUSERFIRMCODE,:userId";
                        SetCommandText(sqlComm, strSql, "firmNumber", CurrUserObj.FirmNumber, "userId", item.CUSERID);
                        sqlComm.ExecuteNonQuery();
                        strSql = "UPDATE TOPF SET CSCRNFIRMCODE = :firmNumber WHERE CUSERID = :userId";
                        SetCommandText(sqlComm, strSql, "firmNumber", CurrUserObj.FirmNumber, "userId", item.CUSERID);
                        int drinsTableAccess = sqlComm.ExecuteNonQuery();
                        int oracleSeqCount = 0;
                        strSql = string.Empty;
                        strSql = strSql + " SELECT COUNT(CUSERID) FROM FW_MENUROLES WHERE CUSERID = :userId";
                        SetCommandText(sqlComm, strSql, "userId", item.CUSERID);
                        oracleSeqCount = 0;
                        oracleSeqCount = Convert.ToInt32(sqlComm.ExecuteScalar());
                        // Sets CLOGIN only when exactly one FW_MENUROLES row exists for the user;
                        // two or more rows skip this update.
                        if (oracleSeqCount == 1)
                        {
                            strSql = string.Empty;
                            strSql = strSql + " UPDATE FW_MENUROLES SET CLOGIN = 'Y' WHERE CUSERID= :userId";
                            SetCommandText(sqlComm, strSql, "userId", item.CUSERID);
                            int updmenu = sqlComm.ExecuteNonQuery();
                        }
                        // Counts again after the update, so the rebuild below runs whenever at
                        // least one row exists.
                        strSql = string.Empty;
                        strSql = strSql + " SELECT COUNT(CUSERID) FROM FW_MENUROLES WHERE CUSERID = :userId";
                        SetCommandText(sqlComm, strSql, "userId", item.CUSERID);
                        oracleSeqCount = 0;
                        oracleSeqCount = Convert.ToInt32(sqlComm.ExecuteScalar());
                        if (oracleSeqCount > 0)
                        {
                            strSql = string.Empty;
                            strSql = "SELECT CUSERFIRMCODE FROM FW_MENUROLES WHERE ";
                            strSql = strSql + " CUSERID= :userId";
                            SetCommandText(sqlComm, strSql, "userId", item.CUSERID);
                            OracleDataReader drsp;
                            drsp = sqlComm.ExecuteReader();
                            string sCmdproText = string.Empty;
                            // When there are several rows, only the last row's firm code survives
                            // the loop. It must be read before the delete below removes it, and it
                            // becomes CUSERFIRMCODE of the rows reinserted from TMFSEC.
                            while (drsp.Read())
                            {
                                sCmdproText = Convert.ToString(drsp[0]);

                            }
                            drsp.Close();
                            strSql = "DELETE FROM FW_MENUROLES WHERE ";
                            strSql = strSql + " CUSERID= :userId";
                            SetCommandText(sqlComm, strSql, "userId", item.CUSERID);
                            int deltableaccess1 = sqlComm.ExecuteNonQuery();
                            strSql = string.Empty;
                            // Inserts one row per matching TMFSEC row, copying center code, data
                            // string and login flag. If TMFSEC has no row for the user, the user
                            // is left with no FW_MENUROLES row.
                            strSql = strSql + "INSERT INTO FW_MENUROLES (CUSERFIRMCODE,CUSERID,CCENTERCODE, CDATASTRING,CLOGIN) SELECT :menuFirmCode,CUSERID,CCENTERCODE,";
                            strSql = strSql + " CDATASTRING,CLOGIN FROM TMFSEC  where  CUSERID = :userId";
                            SetCommandText(sqlComm, strSql, "menuFirmCode", sCmdproText, "userId", item.CUSERID);
                            sqlComm.ExecuteNonQuery();
                        }
                    }
                    // Items whose CAPPROVED was "0" take this path. It chooses first activation or
                    // an update of existing flags, depending on whether THM holds requests for the
                    // user, and then sets up TOPF and FW_TOPF access.
                    if (strTemp == "N")
                    {
                        // Chooses the status text from the item's CPSWDEXPIRED and CUSERLOCK pair.
                        // X/X, and any pair not listed, leave it empty, which drops CSTATUSMSG
                        // from the first-activation update; N/N, N/X and X/N each give a pending
                        // message.
                        string strPassExp = string.Empty;
                        if (item.CPSWDEXPIRED == "X" && item.CUSERLOCK == "X")
                        {
                            strPassExp = string.Empty;
                        }
                        else if (item.CPSWDEXPIRED == "N" && item.CUSERLOCK == "N")
                        {
                            strPassExp = "Pending with CLerk for Active User";
                        }
                        else if (item.CPSWDEXPIRED == "N" && item.CUSERLOCK == "X")
                        {
                            strPassExp = "Pending with CLerk for ReActivate Password with Active User";
                        }
                        else if (item.CPSWDEXPIRED == "X" && item.CUSERLOCK == "N")
                        {
                            strPassExp = "Pending with CLerk for ReActivate Password with Locked User";
                        }
                        int oracleSeqCount = 0;
                        strSql = string.Empty;
                        strSql = strSql + " SELECT COUNT(CREQID) FROM THM WHERE CUSERID = :userId";
                        SetCommandText(sqlComm, strSql, "userId", item.CUSERID);
                        oracleSeqCount = 0;
                        oracleSeqCount = Convert.ToInt32(sqlComm.ExecuteScalar());
                        // Computed once and used by both branches. When the result is empty, the
                        // first-activation branch writes "~" as the password, while the other
                        // branch leaves CPASSWORD out of its updates.
                        String decodePwd = DecodeFrom64(item.CPASSWORD);
                        string strEmailId = string.Empty;
                        // No THM request for this user means first activation. TMFSEC is set to
                        // not expired and not locked, with the new password and profile;
                        // notification addresses are then collected, and firm 001 also raises a
                        // reminder.
                        if (oracleSeqCount == 0)
                        {
                            writeProgresFile("Progress NO THM Col Now  " + Convert.ToString(DateTime.Now));
                            strSql = string.Empty;
                            // Setting CUSERID to its own value keeps the SET list non-empty, so
                            // each later clause can start with a comma. :userId is bound once and
                            // fills both places.
                            strSql = strSql + " UPDATE TMFSEC SET CUSERID = :userId";
                            strSql = strSql + ", CPSWDEXPIRED = 'N'";
                            strSql = strSql + ", CUSERLOCK = 'N'";
                            strSql = strSql + ",CPASSWORD = :userPassword";
                            strSql = strSql + ",CPROFILE = :userProfile";
                            // The same test guards both the SQL text and the binding, so
                            // :statusMsg is bound only when it appears in the text.
                            if (!string.IsNullOrEmpty(strPassExp))
                                strSql = strSql + ",CSTATUSMSG = :statusMsg";
                            strSql = strSql + " WHERE CUSERID = :userId";
                            if (!string.IsNullOrEmpty(strPassExp))
                                SetCommandText(sqlComm, strSql, "userId", item.CUSERID, "userPassword", (decodePwd == string.Empty ? "~" : decodePwd), "userProfile", item.CPROFILE, "statusMsg", strPassExp);
                            else
                                SetCommandText(sqlComm, strSql, "userId", item.CUSERID, "userPassword", (decodePwd == string.Empty ? "~" : decodePwd), "userProfile", item.CPROFILE);
                            // MaskSecret replaces any occurrence of the decoded password in the
                            // logged text with asterisks. The password itself is bound as a
                            // parameter, so the text normally holds only :userPassword.
                            writeProgresFile(MaskSecret(strSql, decodePwd));
                            sqlComm.ExecuteNonQuery();
                            writeProgresFile("Progress 1 apru Now " + Convert.ToString(DateTime.Now));
                            strEmailId = string.Empty;
                            writeProgresFile("Progress 1 email Now " + Convert.ToString(DateTime.Now));

                            strSql = string.Empty;
                            // Builds the notification list. It takes the ids of internal HOD users
                            // in the item's reporting group and profile (GNHOD for firms 21 and
                            // 001, HOD otherwise), each prefixed with TO;, followed by every
                            // internal user's CADDEMAILID with the same prefix.
                            strSql = strSql + " SELECT 'TO;'||CUSERID EMAILID FROM TMFSEC ";
                            strSql = strSql + " WHERE CLOCALEXT = '#INTERNAL' AND  ";
                            if (CurrUserObj.FirmNumber == "21" || CurrUserObj.FirmNumber == "001")
                            {
                                strSql = strSql + " CGROUPID = 'GNHOD' AND CREPGRPID = :groupId AND CPROFILE = :userProfile";
                                strSql = strSql + " UNION ALL";
                                strSql = strSql + " SELECT 'TO;'||CADDEMAILID EMAILID FROM TMFSEC WHERE CLOCALEXT = '#INTERNAL'";
                            }
                            else
                            {
                                strSql = strSql + " CGROUPID = 'HOD' AND CREPGRPID = :groupId AND CPROFILE = :userProfile";
                                strSql = strSql + " UNION ALL SELECT 'TO;'||CADDEMAILID EMAILID FROM TMFSEC WHERE CLOCALEXT = '#INTERNAL'";
                            }
                            SetCommandText(sqlComm, strSql, "groupId", item.CGROUPID, "userProfile", item.CPROFILE);
                            writeProgresFile(strSql);
                            int emailQuery = sqlComm.ExecuteNonQuery();
                            writeProgresFile("Progress email query Now " + Convert.ToString(DateTime.Now));
                            OracleDataReader drsp;
                            drsp = sqlComm.ExecuteReader();
                            while (drsp.Read())
                            {
                                // Joins rows with ^, and a leading ^ is added afterwards. For rows
                                // TO;A and TO;B the stored value is ^TO;A^TO;B; with no rows an
                                // empty string is stored.
                                strEmailId = string.IsNullOrEmpty(strEmailId) ? Convert.ToString(drsp[0]) : strEmailId + "^" + Convert.ToString(drsp[0]);

                            }
                            drsp.Close();

                            if (!string.IsNullOrWhiteSpace(strEmailId))
                                strEmailId = "^" + strEmailId;

                            strSql = string.Empty;
                            writeProgresFile("Progress 2 email Now " + Convert.ToString(DateTime.Now));

                            // Stores the list and sets CSTATUSMSG to the approved text, after the
                            // earlier update may already have written a pending message.
                            strSql = strSql + " UPDATE TMFSEC SET CEMAILID = :emailId";
                            strSql = strSql + ",CSTATUSMSG = 'Users to Active Mode Approved' WHERE CUSERID = :userId";
                            SetCommandText(sqlComm, strSql, "emailId", strEmailId.Trim(), "userId", item.CUSERID);
                            writeProgresFile(strSql);
                            sqlComm.ExecuteNonQuery();

                            writeProgresFile("Progress 3 email Now " + CurrUserObj.FirmNumber + Convert.ToString(DateTime.Now));

                            // Firm 001 only: calls sp_AppRemainder with a fixed title and a
                            // message naming the approved user id.
                            if (CurrUserObj.FirmNumber == "001")
                            {
                                string[] saApprovedUsers = item.CUSEREMAILID.Split(new string[] { "^" }, StringSplitOptions.None);

                                strSql = "BEGIN sp_AppRemainder('', 'APPROVED User', :approvedMsg,:userId,'N'); END;";
                                SetCommandText(sqlComm, strSql, "approvedMsg", "Users Approved are " + item.CUSERID, "userId", item.CUSERID);
                                writeProgresFile(strSql);
                                int spAppRemainder = sqlComm.ExecuteNonQuery();
                            }
                        }
                        else
                        {
                            // THM already holds a request, so only the flags the item reports are
                            // changed. CPSWDEXPIRED N becomes X. CUSERLOCK X or N then sets
                            // expired to X with lock X or N respectively, and also writes the
                            // password when one was decoded.
                            if (item.CPSWDEXPIRED == "N")
                            {
                                writeProgresFile("Progress X NOW " + Convert.ToString(DateTime.Now));

                                strSql = string.Empty;
                                strSql = strSql + " UPDATE TMFSEC SET CUSERID = :userId";
                                strSql = strSql + ", CPSWDEXPIRED = 'X'";
                                strSql = strSql + " WHERE CUSERID = :userId";
                                SetCommandText(sqlComm, strSql, "userId", item.CUSERID);
                                writeProgresFile(strSql);
                                int drUpdate5 = sqlComm.ExecuteNonQuery();
                                writeProgresFile("Progress XX NOW " + Convert.ToString(DateTime.Now));
                            }
                            if (item.CUSERLOCK == "X")
                            {
                                writeProgresFile("Progress Y NOW " + Convert.ToString(DateTime.Now));

                                strSql = string.Empty;
                                strSql = strSql + " UPDATE TMFSEC SET CUSERID = :userId";

                                // Text and binding use the same non-empty test, so :userPassword
                                // is never left unbound.
                                if (!string.IsNullOrEmpty(decodePwd))
                                    strSql = strSql + ",CPASSWORD = :userPassword";

                                strSql = strSql + ", CPSWDEXPIRED = 'X', CUSERLOCK = 'X'";
                                strSql = strSql + " WHERE CUSERID = :userId";
                                if (!string.IsNullOrEmpty(decodePwd))
                                    SetCommandText(sqlComm, strSql, "userId", item.CUSERID, "userPassword", decodePwd);
                                else
                                    SetCommandText(sqlComm, strSql, "userId", item.CUSERID);
                                writeProgresFile(MaskSecret(strSql, decodePwd));
                                sqlComm.ExecuteNonQuery();
                                writeProgresFile("Progress YY NOW " + Convert.ToString(DateTime.Now));
                            }
                            if (item.CUSERLOCK == "N")
                            {
                                writeProgresFile("Progress Z NOW " + Convert.ToString(DateTime.Now));

                                strSql = string.Empty;
                                strSql = strSql + " UPDATE TMFSEC SET CUSERID = :userId";

                                if (!string.IsNullOrEmpty(decodePwd))
                                    strSql = strSql + ",CPASSWORD = :userPassword";

                                strSql = strSql + ", CPSWDEXPIRED = 'X', CUSERLOCK = 'N'";
                                strSql = strSql + " WHERE CUSERID = :userId";

                                if (!string.IsNullOrEmpty(decodePwd))
                                    SetCommandText(sqlComm, strSql, "userId", item.CUSERID, "userPassword", decodePwd);
                                else
                                    SetCommandText(sqlComm, strSql, "userId", item.CUSERID);
                                writeProgresFile(MaskSecret(strSql, decodePwd));
                                int drUpdate7 = sqlComm.ExecuteNonQuery();
                                writeProgresFile("Progress ZZ NOW " + Convert.ToString(DateTime.Now));
                            }
                            // Rebuilds FW_MENUROLES the same way as the firm 001 path, but for
                            // every firm. The last stored firm code is read, the rows are deleted,
                            // and one row per TMFSEC match is reinserted.
                            strSql = string.Empty;
                            strSql = strSql + " SELECT COUNT(CUSERID) FROM FW_MENUROLES WHERE CUSERID = :userId";
                            SetCommandText(sqlComm, strSql, "userId", item.CUSERID);
                            oracleSeqCount = 0;
                            oracleSeqCount = Convert.ToInt32(sqlComm.ExecuteScalar());
                            strEmailId = string.Empty;
                            if (oracleSeqCount > 0)
                            {
                                strSql = string.Empty;
                                writeProgresFile("Progress AAA NOW " + Convert.ToString(DateTime.Now));
                                strSql = "SELECT CUSERFIRMCODE FROM FW_MENUROLES WHERE ";
                                strSql = strSql + " CUSERID= :userId ";
                                SetCommandText(sqlComm, strSql, "userId", item.CUSERID);
                                OracleDataReader drs;
                                drs = sqlComm.ExecuteReader();
                                // strEmailId holds the firm code here and is cleared again before
                                // the address list is built.
                                strEmailId = string.Empty;
                                while (drs.Read())
                                {
                                    strEmailId = Convert.ToString(drs[0]);
                                }
                                drs.Close();
                                strSql = "DELETE FROM FW_MENUROLES WHERE ";
                                strSql = strSql + " CUSERID= :userId ";
                                SetCommandText(sqlComm, strSql, "userId", item.CUSERID);
                                writeProgresFile(strSql);
                                sqlComm.ExecuteNonQuery();
                                writeProgresFile("Progress Menu XX " + Convert.ToString(DateTime.Now));
                                strSql = string.Empty;
                                writeProgresFile("Progress BBB NOW " + Convert.ToString(DateTime.Now));
                                strSql = strSql + "INSERT INTO FW_MENUROLES (CUSERFIRMCODE,CUSERID,CCENTERCODE, CDATASTRING,CLOGIN) SELECT :menuFirmCode,CUSERID,CCENTERCODE,";
                                strSql = strSql + " CDATASTRING,CLOGIN FROM TMFSEC  where  CUSERID = :userId";
                                SetCommandText(sqlComm, strSql, "menuFirmCode", strEmailId, "userId", item.CUSERID);
                                writeProgresFile(strSql);
                                int inseractivetable2 = sqlComm.ExecuteNonQuery();
                                writeProgresFile("Progress CCC NOW " + Convert.ToString(DateTime.Now));
                            }
                            // Uses the same address query and format as the first-activation
                            // branch, without the reminder procedure.
                            strEmailId = string.Empty;
                            strSql = string.Empty;
                            strSql = strSql + " SELECT 'TO;'||CUSERID EMAILID FROM TMFSEC ";
                            strSql = strSql + " WHERE CLOCALEXT = '#INTERNAL' AND  ";
                            if (CurrUserObj.FirmNumber == "21" || CurrUserObj.FirmNumber == "001")
                            {
                                strSql = strSql + " CGROUPID = 'GNHOD' AND CREPGRPID = :groupId AND CPROFILE = :userProfile";
                                strSql = strSql + " UNION ALL";
                                strSql = strSql + " SELECT 'TO;'||CADDEMAILID EMAILID FROM TMFSEC WHERE CLOCALEXT = '#INTERNAL'";
                            }
                            else
                            {
                                strSql = strSql + " CGROUPID = 'HOD' AND CREPGRPID = :groupId AND CPROFILE = :userProfile";
                                strSql = strSql + " UNION ALL SELECT 'TO;'||CADDEMAILID EMAILID FROM TMFSEC WHERE CLOCALEXT = '#INTERNAL'";
                            }
                            SetCommandText(sqlComm, strSql, "groupId", item.CGROUPID, "userProfile", item.CPROFILE);
                            int emailQuery = sqlComm.ExecuteNonQuery();
                            OracleDataReader drsEmail;
                            drsEmail = sqlComm.ExecuteReader();
                            while (drsEmail.Read())
                            {
                                strEmailId = string.IsNullOrEmpty(strEmailId) ? Convert.ToString(drsEmail[0]) : strEmailId + "^" + Convert.ToString(drsEmail[0]);
                            }
                            drsEmail.Close();
                            strSql = string.Empty;
                            if (!string.IsNullOrWhiteSpace(strEmailId))
                                strEmailId = "^" + strEmailId;
                            writeProgresFile("Progress DDD NOW " + Convert.ToString(DateTime.Now));
                            strSql = strSql + " UPDATE TMFSEC SET CEMAILID = :emailId";
                            strSql = strSql + ",CSTATUSMSG = 'Users to Active Mode Approved' WHERE CUSERID = :userId";
                            SetCommandText(sqlComm, strSql, "emailId", strEmailId.Trim(), "userId", item.CUSERID);
                            writeProgresFile(strSql);
                            int drUpdate1 = sqlComm.ExecuteNonQuery();
                            writeProgresFile("Progress EEE NOW " + Convert.ToString(DateTime.Now));
                        }
                        // Runs for both branches and makes sure TOPF has a row for the user, firm
                        // code and untrimmed financial year. If none exists, one is inserted with
                        // the company name; otherwise CACCESS is set to 1 on the existing rows.
                        strSql = string.Empty;
                        strSql = strSql + " SELECT COUNT(CUSERID) FROM TOPF WHERE CUSERID = :userId AND ";
                        strSql = strSql + " CUSERFIRMCODE = :userFirmCode AND CFINYEAR = :finYear";
                        SetCommandText(sqlComm, strSql, "userId", item.CUSERID, "userFirmCode", item.CUSERFIRMCODE, "finYear", CurrUserObj.FinancialYear);
                        int drstmptOPFIns = Convert.ToInt32(sqlComm.ExecuteScalar());
                        if (drstmptOPFIns == 0)
                        {
                            strSql = string.Empty;
                            writeProgresFile("Progress 5 Now " + Convert.ToString(DateTime.Now));
                            strSql = strSql + " INSERT INTO TOPF (CUSERFIRMCODE,CUSERID,CCOMPNAME,CFINYEAR) VALUES (:userFirmCode,:userId";
                            strSql = strSql + ", :compName,:finYear)";
                            SetCommandText(sqlComm, strSql, "userFirmCode", item.CUSERFIRMCODE, "userId", item.CUSERID, "compName", CurrUserObj.CompanyName, "finYear", CurrUserObj.FinancialYear);
                            writeProgresFile(strSql);
                            int drinsTableAccess = sqlComm.ExecuteNonQuery();
                            writeProgresFile("Progress 6 Now " + Convert.ToString(DateTime.Now));
                        }
                        else
                        {
                            strSql = string.Empty;
                            writeProgresFile("Progress 5 Now " + Convert.ToString(DateTime.Now));
                            strSql = strSql + " UPDATE TOPF SET CACCESS = 1 WHERE CUSERID = :userId AND ";
                            strSql = strSql + " CUSERFIRMCODE = :userFirmCode AND CFINYEAR = :finYear";
                            SetCommandText(sqlComm, strSql, "userId", item.CUSERID, "userFirmCode", item.CUSERFIRMCODE, "finYear", CurrUserObj.FinancialYear);
                            writeProgresFile(strSql);
                            int drupdTableAccess = sqlComm.ExecuteNonQuery();
                            writeProgresFile("Progress 6 Now " + Convert.ToString(DateTime.Now));
                        }
                        // This condition holds for every firm number except 21, because 001
                        // already differs from 21.
                        if (CurrUserObj.FirmNumber != "21" || CurrUserObj.FirmNumber == "001")
                        {
                            strSql = string.Empty;
                            strSql = strSql + " SELECT COUNT(CUSERID) FROM FW_TOPF WHERE CUSERID = :userId AND CUSERFIRMCODE = :userFirmCode";
                            SetCommandText(sqlComm, strSql, "userId", item.CUSERID, "userFirmCode", item.CUSERFIRMCODE);
                            int Issueupdatecount = Convert.ToInt32(sqlComm.ExecuteScalar());
                            // When the user has no FW_TOPF rows for this firm, the rows in TOPFCNF
                            // are copied as the user's starting access.
                            if (Issueupdatecount == 0)
                            {
                                strSql = string.Empty;
                                writeProgresFile("Progress FW_TOPF Menu XXXX " + Convert.ToString(DateTime.Now));
                                strSql = strSql + " INSERT INTO FW_TOPF (CPRGROUP,CPRCODE,CACCESS, CUSERID,CUSERFIRMCODE)";
                                strSql = strSql + " SELECT CPRGROUP,CPRCODE,CACCESS,";
                                strSql = strSql + ":userId,:userFirmCode FROM TOPFCNF ";
                                SetCommandText(sqlComm, strSql, "userId", item.CUSERID, "userFirmCode", item.CUSERFIRMCODE);
                                writeProgresFile(strSql);
                                sqlComm.ExecuteNonQuery();
                                writeProgresFile("Progress 7 Now " + Convert.ToString(DateTime.Now));
                            }
                            // Firms 002, 003 and 004 count again after the seeding above. If
                            // TOPFCNF supplied any rows, the update path runs and sets CGROUPID on
                            // all of them; the insert happens only when nothing was seeded.
                            if (CurrUserObj.FirmNumber == "002" || CurrUserObj.FirmNumber == "003" || CurrUserObj.FirmNumber == "004")
                            {
                                strSql = string.Empty;
                                strSql = strSql + " SELECT COUNT(CUSERID) FROM FW_TOPF WHERE CUSERID= :userId AND CUSERFIRMCODE = :userFirmCode";
                                SetCommandText(sqlComm, strSql, "userId", item.CUSERID, "userFirmCode", item.CUSERFIRMCODE);
                                int SqlExists = Convert.ToInt32(sqlComm.ExecuteScalar());
                                if (SqlExists == 0)
                                {
                                    strSql = string.Empty;
                                    writeProgresFile("Progress " + Convert.ToString(DateTime.Now));
                                    strSql = strSql + " INSERT INTO FW_TOPF (CUSERID,CGROUPID,CUSERFIRMCODE) VALUES (:userId,:groupId,:userFirmCode)";
                                    SetCommandText(sqlComm, strSql, "userId", item.CUSERID, "groupId", item.CGROUPID, "userFirmCode", item.CUSERFIRMCODE);
                                    writeProgresFile(strSql);
                                    int inseractivetable1 = sqlComm.ExecuteNonQuery();
                                    writeProgresFile("Progress FW_TOPF Now " + Convert.ToString(DateTime.Now));
                                }
                                else
                                {
                                    strSql = string.Empty;
                                    writeProgresFile("Progress " + Convert.ToString(DateTime.Now));
                                    strSql = strSql + " UPDATE FW_TOPF SET CGROUPID = :groupId WHERE CUSERID = :userId AND CUSERFIRMCODE = :userFirmCode";
                                    SetCommandText(sqlComm, strSql, "groupId", item.CGROUPID, "userId", item.CUSERID, "userFirmCode", item.CUSERFIRMCODE);
                                    writeProgresFile(strSql);
                                    int updactivetable1 = sqlComm.ExecuteNonQuery();
                                    writeProgresFile("Progress FW_TOPF Now " + Convert.ToString(DateTime.Now));
                                }
                                strSql = string.Empty;
                                strSql = strSql + " SELECT COUNT(CUSERID) FROM FW_TOPF WHERE CUSERID= :userId AND CUSERFIRMCODE = :userFirmCode";
                                SetCommandText(sqlComm, strSql, "userId", item.CUSERID, "userFirmCode", item.CUSERFIRMCODE);
                                int loginCount = Convert.ToInt32(sqlComm.ExecuteScalar());
                                // CLOGIN on TMFSEC becomes Y only when exactly one FW_TOPF row
                                // exists, for example when the insert above created the only row.
                                // Seeding several rows from TOPFCNF leaves it unchanged.
                                if (loginCount == 1)
                                {
                                    writeProgresFile("Progress FW_TOPF Login Now " + Convert.ToString(DateTime.Now));
                                    strSql = string.Empty;
                                    strSql = strSql + " UPDATE TMFSEC SET CLOGIN = 'Y' WHERE CUSERID = :userId";
                                    SetCommandText(sqlComm, strSql, "userId", item.CUSERID);
                                    writeProgresFile(strSql);
                                    int updlogin = sqlComm.ExecuteNonQuery();
                                    writeProgresFile("Progress FW_TOPF Login Done Now " + Convert.ToString(DateTime.Now));
                                }
                            }
                        }
                    }
                }
                writeProgresFile("Progress XXXXX Now " + Convert.ToString(DateTime.Now));
                // Commit happens only after every item succeeds. An exception in any item rolls
                // back the work for all of them.
                tans.Commit();
                writeProgresFile("Transaction Now " + Convert.ToString(DateTime.Now));
                sqlComm.Dispose();
                sqlComm = null;
                strReturn = "SUCCESS";
            }
            catch (Exception ex)
            {
                tans.Rollback();
                // The error text is the exception message, a tilde, then the stack trace from a
                // fixed offset past the first "frmsmin". If that text is absent, IndexOf returns
                // -1 and the substring starts at index 5.
                strReturn = ex.Message + "~" + Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("frmsmin", 0) + 6));

            }
            finally
            {
                // DBConnection.Kill receives objclass whether the commit or the rollback ran.
                DBConnection.Kill(objclass);
            }
            return strReturn;
        }

        /// <summary>
        /// Returns the text unchanged when either argument is null or empty, which also keeps
        /// string.Replace from being called with an empty search value. Otherwise every occurrence
        /// of the secret becomes five asterisks.
        /// </summary>
        private static string MaskSecret(string text, string secret)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(secret))
                return text;
            return text.Replace(secret, "*****");
        }

        /// <summary>
        /// Prepares sqlComm for the next statement. Old parameters are cleared so none carry over,
        /// and the remaining arguments are read as name/value pairs. Each value is bound as
        /// Varchar2 text through Convert.ToString, and null becomes DBNull. A trailing name without
        /// a value is ignored because the loop needs i + 1 inside the array; for example,
        /// ("userId", "U1", "finYear") binds only :userId.
        /// </summary>
        private static void SetCommandText(OracleCommand cmd, string sql, params object[] namesAndValues)
        {
            cmd.Parameters.Clear();
            cmd.CommandText = sql;
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
            {
                object value = namesAndValues[i + 1];
                cmd.Parameters.Add((string)namesAndValues[i], OracleDbType.Varchar2).Value =
                    value == null ? (object)DBNull.Value : Convert.ToString(value);
            }
        }
    }
}
