/*
 * Saves client, bank, SMS, terminal and login-message rows for one firm. The option name tcoptname
 * picks the branch, and in most branches the first letter of tcUseraction picks the statement (A
 * inserts, E deletes, U updates). Every branch except the stored-procedure one runs its SQL
 * through one OracleCommand on the shared connection LDCommon.gcConn, bound to a transaction that
 * is opened first and committed at the end of the branch. Several insert paths first fill a
 * DataTable through the shared adapter LDCommon.moDataadapter. All parameters pass through
 * AddTerminalParameter. Any exception rolls back a transaction still held and is rethrown as a
 * plain Exception.
 */
using System;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Model;

namespace DAL.Masters
{
    public partial class dalTerminal : DalDispose
    {
        /// <summary>
        /// Only some arguments matter in each branch. splitmodify feeds webLogicSplit and
        /// LogicSplit, _LoginMessageMaster feeds only trailMsg, and o feeds the rest. Any option
        /// name not listed falls into the final else, which writes BankMaster. On success the
        /// result is always "Saved Successfully"; failures come back as exceptions, never as a
        /// return value.
        /// </summary>
        public string setTerm(TerminalEntity o, string tcUseraction, string tcoptname, generalsplitmodify splitmodify, LoginMessageMaster _LoginMessageMaster)
        {
            string lcReturn = string.Empty;
            DataTable loDatatable = new DataTable();
            OracleTransaction loTran = null;
            // These lines run before the try, so a failure here, such as on a connection that is
            // not open, escapes without the rollback and rewrapping done in the catch.
            loTran = LDCommon.gcConn.BeginTransaction();
            OracleCommand cmd = LDCommon.gcConn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            System.Data.Common.DbCommand dbCommand = null;
            string tcSplitClient = string.Empty;
            // Joining cmd to loTran means every statement later issued on cmd commits or rolls
            // back together.
            cmd.Transaction = loTran;
            string lcSql = string.Empty;
            try
            {
                // Option names are compared with ==, so the match is exact and case-sensitive:
                // "logicsplit" would fall through to the final else.
                if (tcoptname == "webLogicSplit")
                {

                    // Parameters are added to dbCommand by name for the procedure. This path uses
                    // db rather than cmd.
                    dbCommand = db.GetStoredProcCommand("SP_WEBLOGIN_SPLIT_UPDATE");
                    db.AddInParameter(dbCommand, "pFirmno", DbType.String, _CurrentUser.FirmNumber);
                    // Only the first four characters of FinancialYear are sent. A shorter string
                    // throws ArgumentOutOfRangeException, which the catch rethrows with its
                    // message.
                    db.AddInParameter(dbCommand, "pYear", DbType.String, _CurrentUser.FinancialYear.Substring(0, 4));

                    // A blank or null string goes to the procedure as the four-letter text "NULL",
                    // not as a database null. The same rule applies to every string parameter
                    // below.
                    db.AddInParameter(dbCommand, "pClientCode", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.CLIENTCODE) ? splitmodify.CLIENTCODE : "NULL");
                    db.AddInParameter(dbCommand, "pFatherHusbandName", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.CFATHERHUSBANDNAME) ? splitmodify.CFATHERHUSBANDNAME : "NULL");
                    // The test is on the text form of the value, so only a value whose ToString()
                    // is blank, such as a null nullable number, is replaced by 0.
                    db.AddInParameter(dbCommand, "pIncome", DbType.Int64, !string.IsNullOrWhiteSpace(splitmodify.CINCOME.ToString()) ? splitmodify.CINCOME : 0);
                    db.AddInParameter(dbCommand, "pNetWorth", DbType.Int64, !string.IsNullOrWhiteSpace(splitmodify.NNETWORTH.ToString()) ? splitmodify.NNETWORTH : 0);
                    // Only the first character of CGENDER is sent. A null or empty CGENDER is sent
                    // as "NULL".
                    db.AddInParameter(dbCommand, "pGender", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.CGENDER) && !string.IsNullOrWhiteSpace(splitmodify.CGENDER.Substring(0, 1)) ? splitmodify.CGENDER.Substring(0, 1) : "NULL");
                    // The date of birth is passed as is, with no blank check or substitution.
                    db.AddInParameter(dbCommand, "pDOB", DbType.DateTime, splitmodify.DDATEOFBIRTH);
                    db.AddInParameter(dbCommand, "pNISDNumber", DbType.Int64, !string.IsNullOrWhiteSpace(splitmodify.nisdnumber.ToString()) ? splitmodify.nisdnumber : 0);
                    db.AddInParameter(dbCommand, "pPhone2", DbType.String, !string.IsNullOrWhiteSpace(splitmodify._Telphone1cor) ? splitmodify._Telphone1cor : "NULL");
                    db.AddInParameter(dbCommand, "pucchomzalrifen", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.CUCCSERVICEREQUIRED) ? splitmodify.CUCCSERVICEREQUIRED : "NULL");

                    db.AddInParameter(dbCommand, "piErefid", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.icreferredcode) ? splitmodify.icreferredcode : "NULL");
                    db.AddInParameter(dbCommand, "pUcclientcategory", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.CUCCCLIENTCATEGORY) ? splitmodify.CUCCCLIENTCATEGORY : "NULL");
                    db.AddInParameter(dbCommand, "pOccupation", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.COCCUPATION) ? splitmodify.COCCUPATION : "NULL");
                    db.AddInParameter(dbCommand, "pMaritalStatus", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.CMARITALSTATUS) ? splitmodify.CMARITALSTATUS : "NULL");
                    db.AddInParameter(dbCommand, "pNationality", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.CNATIONALITYCODE) ? splitmodify.CNATIONALITYCODE : "NULL");
                    db.AddInParameter(dbCommand, "pPANGIR", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.PANGIR) ? splitmodify.PANGIR : "NULL");
                    db.AddInParameter(dbCommand, "pUIDNo", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.CUNIQUEIDENTIFICATION) ? splitmodify.CUNIQUEIDENTIFICATION : "NULL");

                    int retVal = db.ExecuteNonQuery(dbCommand);

                    loTran.Commit();
                }


                else if (tcoptname == "LogicSplit")
                {
                    #region Update Into ClientMaster
                    // Three updates run in this order on the same command and transaction:
                    // ClientMaster, BpSafix, then ldclient. An update that matches no row returns
                    // 0 without throwing, so an unknown client code still commits and reports
                    // success.
                    lcSql = "";
                    lcSql = lcSql + "Update ClientMaster SET ";
                    lcSql = lcSql + "Family = :pFamily";
                    lcSql = lcSql + ",SubGroupCode = :pSubGroupCode";
                    lcSql = lcSql + ",DealerCode = :pDealerCode";
                    lcSql = lcSql + ",TeamLeader = :pTeamLeader";
                    lcSql = lcSql + ",IntroducerCode = :pIntroducerCode";
                    lcSql = lcSql + ",RelationShipCode = :pRelationShipCode";
                    lcSql = lcSql + ",InvestorGroup = :pInvestorGroup";
                    lcSql = lcSql + ",CurDealerCode = :pCurDealerCode";
                    lcSql = lcSql + ",RealFamilyCode = :pRealFamilyCode";
                    lcSql = lcSql + " WHERE forgid = :pFirmno";
                    lcSql = lcSql + " AND clicode = :pClientCode";
                    cmd.CommandText = lcSql;
                    AddTerminalParameter(cmd, "pFamily", splitmodify.FAMILY);
                    AddTerminalParameter(cmd, "pSubGroupCode", splitmodify.SUBGROPCODE);
                    AddTerminalParameter(cmd, "pDealerCode", splitmodify.DEALERCODE);
                    AddTerminalParameter(cmd, "pTeamLeader", splitmodify.CTEAMLEADER);
                    AddTerminalParameter(cmd, "pIntroducerCode", splitmodify.CINTRODUCERCODE);
                    AddTerminalParameter(cmd, "pRelationShipCode", splitmodify.CRELATIONSHIPCODE);
                    AddTerminalParameter(cmd, "pInvestorGroup", splitmodify.CINVESTORGROUP);
                    AddTerminalParameter(cmd, "pCurDealerCode", splitmodify.CCURDEALERCODE);
                    AddTerminalParameter(cmd, "pRealFamilyCode", splitmodify.CREALFAMILYCODE);
                    // This branch takes the firm from LDCommon.gcFirmnumber, while the other
                    // branches use _CurrentUser.FirmNumber.
                    AddTerminalParameter(cmd, "pFirmno", LDCommon.gcFirmnumber);
                    AddTerminalParameter(cmd, "pClientCode", splitmodify.CLIENTCODE);
                    // The parameters bound for this statement stay on cmd until they are cleared,
                    // so the next statement must clear them first.
                    int retVal = cmd.ExecuteNonQuery();
                    #endregion
                    #region Update INTO ADDRESS TABLE
                    lcSql = "";
                    lcSql = lcSql + "Update BpSafix SET Sebireferrenceid = :pReferredBy";
                    lcSql = lcSql + " WHERE forgid = :pFirmno";
                    lcSql = lcSql + " AND payrecno = :pClientCode";
                    cmd.CommandText = lcSql;
                    // Clearing leaves only this statement's three bindings on the shared command.
                    // Without it, the nine earlier parameters would still be attached when the
                    // next SQL runs.
                    cmd.Parameters.Clear();
                    AddTerminalParameter(cmd, "pReferredBy", splitmodify.CREFERREDBY);
                    AddTerminalParameter(cmd, "pFirmno", LDCommon.gcFirmnumber);
                    AddTerminalParameter(cmd, "pClientCode", splitmodify.CLIENTCODE);

                    int LintCom2 = cmd.ExecuteNonQuery();
                    #endregion
                    #region
                    lcSql = "";
                    lcSql = lcSql + "Update ldclient SET ";
                    lcSql = lcSql + "Address1 = :pAddress1";
                    lcSql = lcSql + " WHERE forgid = :pFirmno";
                    lcSql = lcSql + " AND clicode = :pClientCode";
                    cmd.CommandText = lcSql;
                    cmd.CommandText = lcSql;
                    cmd.Parameters.Clear();
                    // Address1 in ldclient takes the CPOSTMARGINTOMARGINACCOUNT field of
                    // splitmodify.
                    AddTerminalParameter(cmd, "pAddress1", splitmodify.CPOSTMARGINTOMARGINACCOUNT);
                    AddTerminalParameter(cmd, "pFirmno", LDCommon.gcFirmnumber);
                    AddTerminalParameter(cmd, "pClientCode", splitmodify.CLIENTCODE);

                    int LintCom3 = cmd.ExecuteNonQuery();
                    #endregion
                    // Only at this commit do all three updates become visible together. If any
                    // earlier update throws, none of them is kept.
                    loTran.Commit();
                    cmd.Dispose();
                    cmd = null;
                    loTran.Dispose();
                    // Setting loTran to null makes the catch skip Rollback if anything fails after
                    // this point.
                    loTran = null;
                }




                else if (tcoptname == "clientReport")
                {
                    // OptionHistory is called before any SQL in this branch, with fixed literal
                    // arguments that differ per branch.
                    new dalLDClassLibrary(_CurrentUser).OptionHistory("Client Master", "Bank Details", 2841, "", "", "", 0, true, 1);
                    // Only the first character of tcUseraction is compared, so "Add" and "A" act
                    // alike. An empty string throws on Substring, and the catch rethrows that
                    // failure.
                    if (tcUseraction.Substring(0, 1) == "A")
                    {
                        lcSql = "Select * from wltxbanksafix Where forgid = :pFirmno";
                        lcSql = lcSql + " And clicode = :pClientCode";
                        cmd.CommandText = lcSql;
                        // The adapter gets its own SelectCommand, separate from cmd, so its
                        // bindings never land on cmd. Storing it in the static
                        // LDCommon.moDataadapter replaces whatever adapter that field held before.
                        LDCommon.moDataadapter = new OracleDataAdapter(lcSql, LDCommon.gcConn);
                        AddTerminalParameter(LDCommon.moDataadapter.SelectCommand, "pFirmno", _CurrentUser.FirmNumber);
                        AddTerminalParameter(LDCommon.moDataadapter.SelectCommand, "pClientCode", o._ClientCode);
                        int lnRowsfilled = LDCommon.moDataadapter.Fill(loDatatable);

                        // The insert names its columns FirmNo and ClientCode, while the select and
                        // delete filter on forgid and clicode.
                        lcSql = "Insert Into WLtxBankSafix (FirmNo,ClientCode)";
                        lcSql = lcSql + " Values (:pFirmno";
                        lcSql = lcSql + ",:pClientCode)";
                    }
                    else if (tcUseraction.Substring(0, 1) == "E")
                    {
                        lcSql = "Delete from WLtxBankSafix Where forgid = :pFirmno";
                        lcSql = lcSql + " And clicode = :pClientCode";
                    }
                    // The insert and delete texts use the same two placeholders, so both are bound
                    // once here after the branch.
                    cmd.CommandText = lcSql;
                    AddTerminalParameter(cmd, "pFirmno", _CurrentUser.FirmNumber);
                    AddTerminalParameter(cmd, "pClientCode", o._ClientCode);
                    int lnRowsaffected = cmd.ExecuteNonQuery();
                    loTran.Commit();
                    cmd.Dispose();
                    cmd = null;
                    loTran.Dispose();
                    loTran = null;
                    // cmd and loTran are already disposed and nulled by this point, so the catch
                    // has no transaction to roll back.
                    lcReturn = "Saved Successfully";
                }


                else if (tcoptname == "Holidays")
                {
                    // Same flow as clientReport, but the insert and delete target WLtxNomiMas,
                    // while the preceding select still reads wltxbanksafix.
                    new dalLDClassLibrary(_CurrentUser).OptionHistory("Client Master", "Nominee Details", 2872, "", "", "", 0, true, 1);
                    if (tcUseraction.Substring(0, 1) == "A")
                    {
                        lcSql = "Select * from wltxbanksafix Where forgid = :pFirmno";
                        lcSql = lcSql + " And clicode = :pClientCode";
                        cmd.CommandText = lcSql;
                        LDCommon.moDataadapter = new OracleDataAdapter(lcSql, LDCommon.gcConn);
                        AddTerminalParameter(LDCommon.moDataadapter.SelectCommand, "pFirmno", _CurrentUser.FirmNumber);
                        AddTerminalParameter(LDCommon.moDataadapter.SelectCommand, "pClientCode", o._ClientCode);
                        LDCommon.moDataadapter.Fill(loDatatable);

                        lcSql = "Insert Into WLtxNomiMas (FirmNo,ClientCode)";
                        lcSql = lcSql + " Values (:pFirmno";
                        lcSql = lcSql + ",:pClientCode)";
                    }
                    else if (tcUseraction.Substring(0, 1) == "E")
                    {
                        lcSql = "Delete from WLtxNomiMas Where forgid = :pFirmno";
                        lcSql = lcSql + " And clicode = :pClientCode";
                    }
                    cmd.CommandText = lcSql;
                    AddTerminalParameter(cmd, "pFirmno", _CurrentUser.FirmNumber);
                    AddTerminalParameter(cmd, "pClientCode", o._ClientCode);
                    int lnRowsaffected = cmd.ExecuteNonQuery();
                    loTran.Commit();
                    cmd.Dispose();
                    cmd = null;
                    loTran.Dispose();
                    loTran = null;
                    lcReturn = "Saved Successfully";
                }


                else if (tcoptname == "trailMsg")
                {
                    new dalLDClassLibrary(_CurrentUser).OptionHistory("Client Master", "Nri Mapping Details", 2872, "", "", "", 0, true, 1);

                    if (tcUseraction.Substring(0, 1) == "A")
                    {
                        // This select filters by firm only; no client code is involved in this
                        // branch.
                        lcSql = "Select * from wltxnrimapping Where forgid = :pFirmno";
                        cmd.CommandText = lcSql;
                        LDCommon.moDataadapter = new OracleDataAdapter(lcSql, LDCommon.gcConn);
                        AddTerminalParameter(LDCommon.moDataadapter.SelectCommand, "pFirmno", _CurrentUser.FirmNumber);
                        LDCommon.moDataadapter.Fill(loDatatable);

                        // The insert stores the message text in nload and the audience in
                        // cLoginmessageFor, beside the two dates.
                        lcSql = "Insert Into wltxnrimapping (FirmNo,sDate,eDate,nload,cLoginmessageFor)";
                        lcSql = lcSql + " Values (:pFirmno";
                        lcSql = lcSql + ",:pStartDate";
                        lcSql = lcSql + ",:pEndDate";
                        lcSql = lcSql + ",:pMessage,:pMessageFor)";
                        cmd.CommandText = lcSql;
                        AddTerminalParameter(cmd, "pFirmno", _CurrentUser.FirmNumber);
                        // The date goes in as the short date text of the current culture, the date
                        // part of DateTime.ToString(). Every statement in this branch must build the
                        // date the same way, or the update and delete will not match rows written
                        // by the insert.
                        AddTerminalParameter(cmd, "pStartDate", _LoginMessageMaster.tdStartdt.ToShortDateString());
                        AddTerminalParameter(cmd, "pEndDate", _LoginMessageMaster.tdEnddt.ToShortDateString());
                        AddTerminalParameter(cmd, "pMessage", _LoginMessageMaster.LoginMessage);
                        AddTerminalParameter(cmd, "pMessageFor", _LoginMessageMaster.cLoginmessageFor);
                    }
                    else if (tcUseraction.Substring(0, 1) == "U")
                    {
                        // The update is keyed by firm and the start/end date pair. Every row of
                        // this firm with those two dates gets the new message and audience.
                        lcSql = "Update wltxnrimapping SET ";
                        lcSql = lcSql + "nload = :pMessage,";
                        lcSql = lcSql + "cLoginmessageFor = :pMessageFor";
                        lcSql = lcSql + " Where sDate = :pStartDate";
                        lcSql = lcSql + " And eDate = :pEndDate";
                        lcSql = lcSql + " And forgid = :pFirmno";
                        cmd.CommandText = lcSql;
                        AddTerminalParameter(cmd, "pMessage", _LoginMessageMaster.LoginMessage);
                        AddTerminalParameter(cmd, "pMessageFor", _LoginMessageMaster.cLoginmessageFor);
                        AddTerminalParameter(cmd, "pStartDate", _LoginMessageMaster.tdStartdt.ToShortDateString());
                        AddTerminalParameter(cmd, "pEndDate", _LoginMessageMaster.tdEnddt.ToShortDateString());
                        AddTerminalParameter(cmd, "pFirmno", _CurrentUser.FirmNumber);
                    }
                    else if (tcUseraction.Substring(0, 1) == "E")
                    {
                        // A delete removes a row only when all five values match, including the
                        // message text. Edit the message first and the old text no longer matches.
                        lcSql = "Delete from wltxnrimapping Where forgid = :pFirmno";
                        lcSql = lcSql + " And sDate = :pStartDate";
                        lcSql = lcSql + " And eDate = :pEndDate";
                        lcSql = lcSql + " And nload = :pMessage And cLoginmessageFor = :pMessageFor";
                        cmd.CommandText = lcSql;
                        AddTerminalParameter(cmd, "pFirmno", _CurrentUser.FirmNumber);
                        AddTerminalParameter(cmd, "pStartDate", _LoginMessageMaster.tdStartdt.ToShortDateString());
                        AddTerminalParameter(cmd, "pEndDate", _LoginMessageMaster.tdEnddt.ToShortDateString());
                        AddTerminalParameter(cmd, "pMessage", _LoginMessageMaster.LoginMessage);
                        AddTerminalParameter(cmd, "pMessageFor", _LoginMessageMaster.cLoginmessageFor);
                    }

                    // Each of the three actions has already set CommandText, so this assignment
                    // keeps the same text.
                    cmd.CommandText = lcSql;
                    int lnRowsaffected = cmd.ExecuteNonQuery();
                    loTran.Commit();
                    cmd.Dispose();
                    cmd = null;
                    loTran.Dispose();
                    loTran = null;
                    lcReturn = "Saved Successfully";
                }

                else
                {
                    // Only "SMS" gets its own history entry. "addrbundle" and any other unlisted
                    // name log under the BankMaster label.
                    if (tcoptname == "SMS")
                        new dalLDClassLibrary(_CurrentUser).OptionHistory("Client Master", "WebService", 2881, "", "", "", 0, true, 1);
                    else
                        new dalLDClassLibrary(_CurrentUser).OptionHistory("Client Master", "Bank Web Creation", 2698, "", "", "", 0, true, 1);
                    // Under A, "SMS" inserts into wltxSMS, "addrbundle" into WLTxTerminalToNSE,
                    // and any other name into BankMaster.
                    if (tcUseraction.Substring(0, 1) == "A")
                    {
                        if (tcoptname == "SMS")
                        {
                            #region SMS INSERT

                            lcSql = "insert into wltxSMS(forgid,curl,";
                            lcSql = lcSql + "cClientCode,cClientName,cUserName,";
                            lcSql = lcSql + "cbankurl,cdownloaddocresponceurl,ccancelesignresponceurl";
                            lcSql = lcSql + ")";
                            lcSql = lcSql + " Values (";
                            lcSql = lcSql + ":pFirmno,";
                            lcSql = lcSql + ":pUrl,";
                            lcSql = lcSql + ":pClientCode,";
                            lcSql = lcSql + ":pClientName,";
                            lcSql = lcSql + ":pUserName,";
                            lcSql = lcSql + ":pBankUrl,";
                            lcSql = lcSql + ":pDownloadDocResponceUrl,";
                            lcSql = lcSql + ":pCancelEsignResponceUrl";
                            lcSql = lcSql + ")";
                            // _CurrentUser.UserName is stored as cUserName, not a field from o.
                            AddTerminalParameter(cmd, "pFirmno", _CurrentUser.FirmNumber);
                            AddTerminalParameter(cmd, "pUrl", o.curl);
                            AddTerminalParameter(cmd, "pClientCode", o.ClientCode);
                            AddTerminalParameter(cmd, "pClientName", o.ClientName);
                            AddTerminalParameter(cmd, "pUserName", _CurrentUser.UserName);
                            AddTerminalParameter(cmd, "pBankUrl", o.cbankurl);
                            AddTerminalParameter(cmd, "pDownloadDocResponceUrl", o.cdownloaddocresponceurl);
                            AddTerminalParameter(cmd, "pCancelEsignResponceUrl", o.ccancelesignresponceurl);
                            #endregion
                        }
                        else if (tcoptname == "addrbundle")
                        {
                            #region ADDRBUNDLE INSERT

                            lcSql = "insert into WLTxTerminalToNSE(forgid,cExchcode,cTerminalid,IgnoreCompletely";
                            lcSql = lcSql + ")";
                            lcSql = lcSql + " Values (";
                            lcSql = lcSql + ":pFirmno,";
                            lcSql = lcSql + ":pExchcode,";
                            lcSql = lcSql + ":pTerminalid,";
                            lcSql = lcSql + ":pIgnoreCompletely";
                            lcSql = lcSql + ")";
                            AddTerminalParameter(cmd, "pFirmno", _CurrentUser.FirmNumber);
                            AddTerminalParameter(cmd, "pExchcode", o.cExchcode);
                            AddTerminalParameter(cmd, "pTerminalid", o.cTerminalid);
                            // nIgnoreCompletely is sent as its text form, so the bound value is a
                            // string.
                            AddTerminalParameter(cmd, "pIgnoreCompletely", o.nIgnoreCompletely.ToString());
                            #endregion
                        }
                        else
                        {
                            // The existing BankMaster rows for this terminal code are read into
                            // loDatatable through the shared adapter before the insert.
                            lcSql = "Select * From BankMaster WHERE forgid = :pFirmno";
                            lcSql = lcSql + " AND CTERMINALCODE = :pTerminalCode";
                            cmd.CommandText = lcSql;
                            LDCommon.moDataadapter = new OracleDataAdapter(lcSql, LDCommon.gcConn);
                            AddTerminalParameter(LDCommon.moDataadapter.SelectCommand, "pFirmno", _CurrentUser.FirmNumber);
                            AddTerminalParameter(LDCommon.moDataadapter.SelectCommand, "pTerminalCode", o.CTERMINALCODE);
                            int lnRowsfilled = LDCommon.moDataadapter.Fill(loDatatable);

                            lcSql = "insert into BankMaster(forgid,CTERMINALCODE)";
                            lcSql = lcSql + " Values (";
                            lcSql = lcSql + ":pFirmno,";
                            lcSql = lcSql + ":pTerminalCode";
                            lcSql = lcSql + ")";
                            AddTerminalParameter(cmd, "pFirmno", _CurrentUser.FirmNumber);
                            AddTerminalParameter(cmd, "pTerminalCode", o.CTERMINALCODE);
                        }
                    }
                    else if (tcUseraction.Substring(0, 1) == "E")
                    {
                        // Under E only "SMS" deletes from WLtxSMS. "addrbundle" and every other
                        // name delete from BankMaster by terminal code.
                        if (tcoptname == "SMS")
                        {
                            lcSql = "Delete from WLtxSMS WHERE forgid = :pFirmno";
                            lcSql = lcSql + " And curl = :pUrl";
                            AddTerminalParameter(cmd, "pFirmno", _CurrentUser.FirmNumber);
                            AddTerminalParameter(cmd, "pUrl", o.curl);
                        }
                        else
                        {
                            lcSql = "Delete From BankMaster WHERE forgid = :pFirmno";
                            lcSql = lcSql + " AND CTERMINALCODE = :pTerminalCode";
                            AddTerminalParameter(cmd, "pFirmno", _CurrentUser.FirmNumber);
                            AddTerminalParameter(cmd, "pTerminalCode", o.CTERMINALCODE);
                        }
                    }
                    else
                    {
                        // Under U the statement always updates WLtxSMS, whichever option name
                        // reached this branch, keyed by firm and curl.
                        if (tcUseraction.Substring(0, 1) == "U")
                        {
                            lcSql = "UPDATE WLtxSMS SET ";
                            lcSql = lcSql + "cClientCode = :pClientCode,";
                            lcSql = lcSql + "cClientName = :pClientName,";
                            lcSql = lcSql + "cUserName = :pUserName,";
                            lcSql = lcSql + "cbankurl = :pBankUrl,";
                            lcSql = lcSql + "cdownloaddocresponceurl = :pDownloadDocResponceUrl,";
                            lcSql = lcSql + "ccancelesignresponceurl = :pCancelEsignResponceUrl";
                            lcSql = lcSql + " WHERE forgid = :pFirmno";
                            lcSql = lcSql + " And curl = :pUrl";
                            AddTerminalParameter(cmd, "pClientCode", o.ClientCode);
                            AddTerminalParameter(cmd, "pClientName", o.ClientName);
                            AddTerminalParameter(cmd, "pUserName", _CurrentUser.UserName);
                            AddTerminalParameter(cmd, "pBankUrl", o.cbankurl);
                            AddTerminalParameter(cmd, "pDownloadDocResponceUrl", o.cdownloaddocresponceurl);
                            AddTerminalParameter(cmd, "pCancelEsignResponceUrl", o.ccancelesignresponceurl);
                            AddTerminalParameter(cmd, "pFirmno", _CurrentUser.FirmNumber);
                            AddTerminalParameter(cmd, "pUrl", o.curl);
                        }
                    }
                    // The sub-branches only build lcSql and bind parameters. The command text is
                    // set once here for all of them.
                    cmd.CommandText = lcSql;
                    int lnRowsaffected = cmd.ExecuteNonQuery();
                    loTran.Commit();
                    cmd.Dispose();
                    cmd = null;
                    loTran.Dispose();
                    loTran = null;
                    lcReturn = "Saved Successfully";
                }
                // Every branch that finishes without throwing ends here, so webLogicSplit and
                // LogicSplit also return this text though they never set it themselves.
                lcReturn = "Saved Successfully";
            }
            catch (Exception err)
            {
                // Branches that finish null out loTran after committing. Rollback is therefore
                // attempted only while a transaction is still held.
                if (loTran != null)
                {
                    loTran.Rollback();
                }
                // Only the message survives. The original exception type, inner exception and
                // stack trace are not passed to the caller.
                throw new Exception(err.Message);
            }
            return lcReturn;
        }

        /// <summary>
        /// Shared by all command-text branches to bind one named value onto an Oracle command,
        /// including the adapter's SelectCommand.
        /// </summary>
        private static void AddTerminalParameter(OracleCommand toCommand, string tcName, object toValue)
        {
            // With BindByName set, ODP.NET matches each value to its :name placeholder instead of
            // by the order of addition. The same name can then appear in any order relative to the
            // SQL text.
            toCommand.BindByName = true;
            // A null value becomes DBNull.Value, which ADO.NET needs to send a database null. The
            // Oracle type is inferred from the value's .NET type.
            toCommand.Parameters.Add(new OracleParameter(tcName, toValue ?? DBNull.Value));
        }
    }
}
