/*
 * Builds user, role, profile and menu-rights query text from string constants held in
 * dalvsecuritymenulvl and bllDefinitionMasters, and runs Oracle commands on ldDBUtil.gcConn that
 * create or update users through stored procedures, bulk-insert menu rights with array binding,
 * store tile themes as BLOBs, update tile menus, set mobile login options and issue grant
 * statements. The constructor opens, through DBConnection.Initconnection on ldDBUtil, the one
 * connection that every command method here creates its commands on. The query-building methods
 * run nothing on that connection and only return text. UpdateInsertMenus, UpdateTilesThm,
 * UpdateMenusTiles and UpdateInsertOperatorWiseMenus pass ldDBUtil to DBConnection.Kill in
 * finally, while ExProcMenuLvlSec, updatemobilelogin and POAGrant do not.
 */
using System;
using System.Data;
using System.Web;
using System.Linq;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System.Data.Common;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace DAL
{
    /// <summary>
    /// Holds the current user and one Ldcommon library object, ldDBUtil, whose gcConn carries every
    /// Oracle command below.
    /// </summary>
    public class dalMenuLvlSecurity : DalDispose
    {
        /// <summary>
        /// Enterprise Library database for the current user, resolved in the constructor from
        /// DBHelper.GetDatabase.
        /// </summary>
        private Database _db;
        #region Common Constructor
        /// <summary>
        /// DebuggerBrowsableState.Never hides this backing field from debugger variable windows;
        /// the class reaches it through the CurrUserObj property.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        Model.modUser _CurrUserObj;
        /// <summary>
        /// Receives ldDBUtil.gcErrormessage after the file upload in ExProcMenuLvlSec, where
        /// HasError on it decides whether that method throws before any command is built.
        /// </summary>
        private string gcErrormessage;
        /// <summary>
        /// Owns gcConn, the Oracle connection every command here is created on, and also carries
        /// gcErrormessage, gcFirmnumber and the error-log writer used in ExProcMenuLvlSec.
        /// </summary>
        private Ldcommon.ldclasslibrary ldDBUtil = null;


        /// <summary>
        /// Private accessor for the user; the FirmNumber and UserName read through it are placed
        /// into query text and stored values.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        /// <summary>
        /// Order matters: the user is stored first because both GetDatabase and Initconnection are
        /// given it, and ldDBUtil must exist before Initconnection receives it.
        /// </summary>
        public dalMenuLvlSecurity(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            ldDBUtil = new Ldcommon.ldclasslibrary();
            _db = DBHelper.GetDatabase(CurrUserObj);
            // The message Initconnection returns is kept in the local up and is not checked here,
            // so nothing in the constructor reacts to it.
            string up = DBConnection.Initconnection(CurrUserObj, ldDBUtil, "");
        }
        #endregion
        #region UserSetup
        /// <summary>
        /// Returns the text produced by dalvsecuritymenulvl.oper() as it is; nothing is run and the
        /// user is not consulted.
        /// </summary>
        public string UserQuiry()
        {
            string returnfunds = string.Empty;
            returnfunds = global::cashjournal.dal.dalvsecuritymenulvl.oper();
            return returnfunds;
        }
        /// <summary>
        /// Assembles role query text: two fixed parts, the role placed between operwhereusername
        /// and closeInvCrit, then firm-dependent tails and a closing part from
        /// bllDefinitionMasters. The text is written to the progress file and returned, not run.
        /// </summary>
        public string RoleQuiry(string lcRole)
        {
            string returnfunds = string.Empty;
            // A null role becomes empty, and each single quote is doubled so the role stays inside
            // its quoted literal; for example, Ops'Lead becomes Ops''Lead.
            lcRole = (lcRole ?? "").Replace("'", "''");
            returnfunds = global::cashjournal.dal.dalvsecuritymenulvl.operirights();
            returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.operirightswhere();
            returnfunds = returnfunds + global::cashjournal.dal.dalvsecuritymenulvl.operwhereusername + lcRole + global::cashjournal.dal.dalvsecuritymenulvl.closeInvCrit;
            // The two firm checks are independent: matching pos adds prancadmeninc, and then devf
            // alone decides between busipartorderby and user_name, so exactly one of those two is
            // appended for every firm.
            if (this.CurrUserObj.FirmNumber == global::cashjournal.dal.dalvsecuritymenulvl.pos)
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.prancadmeninc;
            if (this.CurrUserObj.FirmNumber == global::cashjournal.dal.dalvsecuritymenulvl.devf)
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.busipartorderby;
            else
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.user_name;
            // This closing part is appended for every firm, after whichever tail was chosen above.
            returnfunds += global::ageing.bll.bllDefinitionMasters.notsettlplusoldorsec;

            // The finished text is passed to writeProgresFile on a new dalGroupMenuRoleUser for
            // the same user before it is returned, so every role query built here also goes to
            // that file.
            new dalGroupMenuRoleUser(this.CurrUserObj).writeProgresFile(returnfunds);
            return returnfunds;
        }
        /// <summary>
        /// Returns the rightsprofile constant unchanged; it takes no input and runs nothing.
        /// </summary>
        public string ProfileQuiry()
        {
            string returnfunds = string.Empty;
            returnfunds += global::cashjournal.dal.dalvprofiles.rightsprofile;
            return returnfunds;
        }
        #endregion UserSetup
        #region Menu Rights
        /// <summary>
        /// Returns menu-rights query text. With OpType equal to mnusetup it records an option
        /// history entry and returns a fixed concatenation that ignores lcOperator and the firm;
        /// otherwise the firm number and the escaped operator are placed twice, once for the menu
        /// part and once for the submenu part.
        /// </summary>
        public string OPmenurights(string lcOperator, string OpType)
        {
            string returnfunds = string.Empty;
            if (OpType == global::cashjournal.dal.dalvsecuritymenulvl.mnusetup)
            {
                // The history entry is written before the text is built and only on this branch;
                // its arguments are fixed apart from the current user given to dalLDClassLibrary.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(global::ageing.bll.bllDefinitionMasters.itemnAsluniqueid, global::cashjournal.dal.dalvsecuritymenulvl.asluniqueok, 2781, global::cashjournal.dal.dalvsecuritymenulvl.Userautoid, "", "", 0, true, 1);

                // The thirteen constants are appended in this order and the result depends on
                // nothing passed in, so every call on this branch returns the same text.
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.unpivprttranstel;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.microbotropiece;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.sumupparquestsubmenus;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.dalmaxconstr;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.sumupparqueststatp;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.errHasOccsql;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.routineservef;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.sumupparquestd;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.sumuparquestcost;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.sumparquestmysqldbase;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.settcname;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.markmenutpl;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.vrslname;
            }
            else
            {
                // Escaping happens only on this branch because only it uses lcOperator; null
                // becomes empty and single quotes are doubled.
                lcOperator = (lcOperator ?? "").Replace("'", "''");
                // The firm number is placed between saouncosselect and seosouaddupmanageroperator
                // as it stands, with no quoting added here.
                returnfunds = returnfunds + global::cashjournal.dal.dalvsecuritymenulvl.saouncosselect + this.CurrUserObj.FirmNumber + global::cashjournal.dal.dalvsecuritymenulvl.seosouaddupmanageroperator;
                // The escaped operator sits between nrcontinimportann and seleofradoperator.
                returnfunds = returnfunds + global::cashjournal.dal.dalvsecuritymenulvl.nrcontinimportann + lcOperator + global::cashjournal.dal.dalvsecuritymenulvl.seleofradoperator;
                // Constants from bllDefinitionMasters, dalvsecuritymenulvl and dallcxxxxlib are
                // interleaved in a fixed order; reordering these lines changes the resulting text.
                returnfunds += global::ageing.bll.bllDefinitionMasters.pgitypeneleccient;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.sscrpncferrhasocc;
                returnfunds += global::ageing.bll.bllDefinitionMasters.pgreceztorrhasoccu;
                returnfunds += global::ageing.bll.bllDefinitionMasters.pgidmeasssumanageroperrevenopr;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.incompidshortintro;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.lcoderlefteqanoverqtr;
                returnfunds += global::transactionplus.dal.dallcxxxxlib.dealonqtrbraargtrim2nd;
                // Appending empty strings leaves the text unchanged; these six lines and the last
                // one of the branch add nothing.
                returnfunds += "";
                returnfunds += "";
                returnfunds += "";
                returnfunds += "";
                returnfunds += "";
                returnfunds += "";
                // The second part repeats the firm and operator, this time each followed by
                // seosousubmenuconst, so both parts carry the same firm and operator.
                returnfunds = returnfunds + global::cashjournal.dal.dalvsecuritymenulvl.saouncosselect + this.CurrUserObj.FirmNumber + global::cashjournal.dal.dalvsecuritymenulvl.seosousubmenuconst;
                returnfunds = returnfunds + global::cashjournal.dal.dalvsecuritymenulvl.nrcontinimportann + lcOperator + global::cashjournal.dal.dalvsecuritymenulvl.seosousubmenuconst;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.incompidundefinned;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.itembegmatrdir;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.mkesmoetitlee;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.mnrunitunitlmes;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.gwprojinuh;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.hesproadsporgest;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.cyntrupdableorz;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.masbegcprbbltr;
                returnfunds += global::cashjournal.dal.dalvsecuritymenulvl.mascapprbbltr;
                returnfunds += "";
            }
            // Both branches return the text only; the caller runs it.
            return returnfunds;
        }

        /// <summary>
        /// Uploads the import file, then runs one stored procedure chosen by UserAction on gcConn,
        /// and for two of the actions also runs a second statement that writes the user row. A
        /// failed upload throws; any failure after that is caught, logged with a line number, and
        /// its message is returned in place of the success text eubuildquestcom.
        /// </summary>
        public string ExProcMenuLvlSec(Model.UserCreateParam vGetUserCreateParam, string UserAction)
        {
            string returnfunds = null;
            // The download path is joined directly to the import file name, so it must end with a
            // separator.
            string gcFileName = bllBase.getDownloadPath() + vGetUserCreateParam.icimportfile;

            // The upload comes first; its error is reported only through ldDBUtil.gcErrormessage,
            // which is copied and checked before any Oracle command is created.
            ftpservertransfer.WebRequestput.Serverfileupload("", gcFileName, vGetUserCreateParam.icimportfile, ldDBUtil);
            this.gcErrormessage = ldDBUtil.gcErrormessage;
            if (ErrorHelper.HasError(this.gcErrormessage))
                throw new Exception(this.gcErrormessage);
            // The command is created on the connection opened in the constructor; the using block
            // disposes it on every exit path.
            using (Oracle.ManagedDataAccess.Client.OracleCommand gcCmd = ldDBUtil.gcConn.CreateCommand())
            {
                try
                {
                    // These stay empty unless UserAction is one of the two actions decoded below,
                    // so the third action passes no password values.
                    string decUname = string.Empty;
                    string decCunam = string.Empty;

                    // Both password actions decode icpassword and icconfirmpassword from Base64
                    // through DecodeFrom64; input that is not valid Base64 throws a
                    // FormatException, which the catch below turns into the returned message.
                    if (UserAction == global::cashjournal.dal.dalvsecuritymenulvl.setupmnu || UserAction == global::cashjournal.dal.dalvsecuritymenulvl.zeybekoptypevalueparam)
                    {
                        decUname = this.DecodeFrom64(vGetUserCreateParam.icpassword);
                        decCunam = this.DecodeFrom64(vGetUserCreateParam.icconfirmpassword);
                    }

                    // For setupmnu the procedure named by dayglotypeorasgnoper receives nine Char
                    // parameters. BindByName is not set on this command, so ODP.NET binds them by
                    // position and the order of these Add calls must follow the procedure's
                    // parameter order.
                    if (UserAction == global::cashjournal.dal.dalvsecuritymenulvl.setupmnu)
                    {
                        gcCmd.CommandText = global::cashjournal.dal.dalvsecuritymenulvl.dayglotypeorasgnoper;
                        gcCmd.CommandType = System.Data.CommandType.StoredProcedure;
                        gcCmd.Parameters.Add(new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.operrawaspuplcimportdayglotype, OracleDbType.Char)).Value = vGetUserCreateParam.icusername;
                        gcCmd.Parameters.Add(new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.zeybecdbbasedecapppwdtrimdayglotype, OracleDbType.Char)).Value = decUname;
                        gcCmd.Parameters.Add(new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.crntoyeardaytripdecapppassword, OracleDbType.Char)).Value = decCunam;
                        gcCmd.Parameters.Add(new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.officevperunprvaoldorivdayglotype, OracleDbType.Char)).Value = vGetUserCreateParam.icprofile;
                        gcCmd.Parameters.Add(new OracleParameter(global::ageing.bll.bllDefinitionMasters.pgdermubutnpapaydecapppacc, OracleDbType.Char)).Value = vGetUserCreateParam.iclocked;
                        gcCmd.Parameters.Add(new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.hezendutadcurqrldayeglotype, OracleDbType.Char)).Value = vGetUserCreateParam.icpasswordexpire;
                        gcCmd.Parameters.Add(new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.donastadcrrsnqveddayglotype, OracleDbType.Char)).Value = vGetUserCreateParam.icadmin;
                        gcCmd.Parameters.Add(new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.estfecalcurradaytag, OracleDbType.Char)).Value = vGetUserCreateParam.icimportfile;
                        gcCmd.Parameters.Add(new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.ingreetanewqcurradaytype, OracleDbType.Char)).Value = vGetUserCreateParam.icfiledirectory;
                    }
                    else if (UserAction == global::cashjournal.dal.dalvsecuritymenulvl.zeybekoptypevalueparam)
                    {
                        // The zeybekoptypevalueparam action uses a different procedure with the
                        // same nine parameters in the same order, plus icresetpass as the tenth.
                        gcCmd.CommandText = global::cashjournal.dal.dalvsecuritymenulvl.isparsquadayglotypewhereusername;
                        gcCmd.CommandType = System.Data.CommandType.StoredProcedure;
                        gcCmd.Parameters.Add(new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.operrawaspuplcimportdayglotype, OracleDbType.Char)).Value = vGetUserCreateParam.icusername;
                        gcCmd.Parameters.Add(new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.zeybecdbbasedecapppwdtrimdayglotype, OracleDbType.Char)).Value = decUname;
                        gcCmd.Parameters.Add(new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.crntoyeardaytripdecapppassword, OracleDbType.Char)).Value = decCunam;
                        gcCmd.Parameters.Add(new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.officevperunprvaoldorivdayglotype, OracleDbType.Char)).Value = vGetUserCreateParam.icprofile;
                        gcCmd.Parameters.Add(new OracleParameter(global::ageing.bll.bllDefinitionMasters.pgdermubutnpapaydecapppacc, OracleDbType.Char)).Value = vGetUserCreateParam.iclocked;
                        gcCmd.Parameters.Add(new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.hezendutadcurqrldayeglotype, OracleDbType.Char)).Value = vGetUserCreateParam.icpasswordexpire;
                        gcCmd.Parameters.Add(new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.donastadcrrsnqveddayglotype, OracleDbType.Char)).Value = vGetUserCreateParam.icadmin;
                        gcCmd.Parameters.Add(new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.estfecalcurradaytag, OracleDbType.Char)).Value = vGetUserCreateParam.icimportfile;
                        gcCmd.Parameters.Add(new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.ingreetanewqcurradaytype, OracleDbType.Char)).Value = vGetUserCreateParam.icfiledirectory;
                        gcCmd.Parameters.Add(new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.masrspoandaridpspgrcpntorgdayglotype, OracleDbType.Char)).Value = vGetUserCreateParam.icresetpass;
                    }
                    else if (UserAction == global::cashjournal.dal.dalvsecuritymenulvl.rejubuildaddissubanu)
                    {
                        // The rejubuildaddissubanu action passes only the user name to its
                        // procedure, and the decoded password values are not used.
                        gcCmd.CommandText = global::cashjournal.dal.dalvsecuritymenulvl.itemndalpfwhereusername;
                        gcCmd.CommandType = System.Data.CommandType.StoredProcedure;
                        gcCmd.Parameters.Add(new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.operrawaspuplcimportdayglotype, OracleDbType.Char)).Value = vGetUserCreateParam.icusername;
                    }
                    // The procedure runs before the second statement, so when it fails the
                    // user-row statement below is never reached.
                    gcCmd.ExecuteNonQuery();

                    // The second statement runs only for the two password actions and only when
                    // icUpdateOnlyRole is false, so a role-only update stops after the procedure.
                    if (vGetUserCreateParam.icUpdateOnlyRole == false && (UserAction == global::cashjournal.dal.dalvsecuritymenulvl.setupmnu || UserAction == global::cashjournal.dal.dalvsecuritymenulvl.zeybekoptypevalueparam))
                    {
                        // The user name is trimmed and has its quotes doubled before it is placed
                        // in the text; the firm number is only trimmed.
                        string lcuser = vGetUserCreateParam.icusername.Trim().Replace("'", "''");
                        string lcFirm = this.CurrUserObj.FirmNumber.Trim();
                        // The stored password comes from icpassword as received, not from the
                        // decoded value; when it is blank the escaped user name is used instead,
                        // so user ab with no password gives password ab.
                        string lcPassword = string.IsNullOrWhiteSpace(vGetUserCreateParam.icpassword) ? lcuser : vGetUserCreateParam.icpassword.Replace("'", "''");
                        double lnMobile = !string.IsNullOrWhiteSpace(vGetUserCreateParam.icmobile) ? Convert.ToDouble(vGetUserCreateParam.icmobile) : 0;
                        // A blank e-mail is replaced by the deleditpaymentrcnt constant; a given
                        // one has its quotes doubled.
                        string lcEmail = !string.IsNullOrWhiteSpace(vGetUserCreateParam.icemailid) ? vGetUserCreateParam.icemailid.Replace("'", "''") : global::cashjournal.dal.dalvsecuritymenulvl.deleditpaymentrcnt;
                        using (Oracle.ManagedDataAccess.Client.OracleCommand gcInsertCmd = ldDBUtil.gcConn.CreateCommand())
                        {
                            string lcSqlStr = string.Empty;

                            // The statement has two groups of values, firm, user twice, password,
                            // mobile and e-mail in these first lines and the same values again in
                            // the last line, so a change to how a value is formatted has to be
                            // made in both groups.
                            lcSqlStr = global::cashjournal.dal.dalvsecuritymenulvl.saodecarr;
                            lcSqlStr = lcSqlStr + global::ageing.bll.bllDefinitionMasters.firmmassexpunseaddec + lcFirm + global::cashjournal.dal.dalvsecuritymenulvl.devf + lcuser + global::cashjournal.dal.dalvsecuritymenulvl.zeybecuname + lcuser + global::cashjournal.dal.dalvsecuritymenulvl.zeybecuname + lcPassword + global::cashjournal.dal.dalvsecuritymenulvl.zeybecpwdrawkpassword + lnMobile.ToString() + global::cashjournal.dal.dalvsecuritymenulvl.usrnmymessagenelcomali + lcEmail + global::ageing.bll.bllDefinitionMasters.ntspipgutdatcr;
                            lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.savinitperiodical;
                            lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.closeInvCrit;
                            lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.microsansmonthlydecapppacc;
                            // Mobile and e-mail appear here a second time within the first group,
                            // between ntsvpricsaodecmail, seosouuname and closeInfcuby.
                            lcSqlStr = lcSqlStr + global::cashjournal.dal.dalvsecuritymenulvl.ntsvpricsaodecmail + lnMobile.ToString() + global::cashjournal.dal.dalvsecuritymenulvl.seosouuname + lcEmail + global::cashjournal.dal.dalvsecuritymenulvl.closeInfcuby;
                            lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.pravisamcoeffblsang;
                            lcSqlStr += global::ageing.bll.bllDefinitionMasters.seleofradoper1oper2lan;
                            lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.appcripaplrecent;
                            lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.donastrtcarrboss;
                            // The second group repeats firm, user twice, password, mobile and
                            // e-mail between their own constants, ending with codfirmlitnotuse.
                            lcSqlStr = lcSqlStr + global::cashjournal.dal.dalvsecuritymenulvl.mnrodcossousaoneownerwhere + lcFirm + global::cashjournal.dal.dalvsecuritymenulvl.wslcuptspaomail + lcuser + global::cashjournal.dal.dalvsecuritymenulvl.zebckwherelovegain + lcuser + global::cashjournal.dal.dalvsecuritymenulvl.zeybckprovinvhidwaymsg + lcPassword + global::cashjournal.dal.dalvsecuritymenulvl.simpaydocsnakstop + lnMobile.ToString() + global::cashjournal.dal.dalvsecuritymenulvl.bodyundgamsamcinv + lcEmail + global::ageing.bll.bllDefinitionMasters.codfirmlitnotuse;
                            gcInsertCmd.CommandText = lcSqlStr;
                            // The statement is written to the file named by ntsorbspehepmac with
                            // every occurrence of lcPassword replaced by eight asterisks. The
                            // empty check matters because String.Replace throws an
                            // ArgumentException for an empty search string; when the password fell
                            // back to the user name, the user name is masked too.
                            bllBase.FileWrite(global::cashjournal.dal.dalvsecuritymenulvl.ntsorbspehepmac, string.IsNullOrEmpty(lcPassword) ? lcSqlStr : lcSqlStr.Replace(lcPassword, "********"));
                            // This runs as a separate command after the procedure call; no
                            // OracleTransaction is created in this method.
                            int rowUpdate = gcInsertCmd.ExecuteNonQuery();
                        }
                    }

                    // The success text is set only after every command in the try block has run.
                    returnfunds = global::cashjournal.dal.dalvsecuritymenulvl.eubuildquestcom;
                }
                catch (Exception ex)
                {
                    // Errors after the upload are returned as text rather than thrown, so callers
                    // must compare the result with the success text.
                    returnfunds = ex.Message;
                    #region Error Line No :
                    // The line number stays 0 when the stack trace does not match the pattern
                    // below.
                    int linenumber = 0;
                    // IsMatch and Match use the same pattern; the Index check excludes a match at
                    // the very start of the trace.
                    if (Regex.IsMatch(ex.StackTrace, global::cashjournal.dal.dalvsecuritymenulvl.pricuwrjenfpnodec))
                    {
                        if (Regex.Match(ex.StackTrace, global::cashjournal.dal.dalvsecuritymenulvl.pricuwrjenfpnodec).Index > 0)
                        {
                            // The number is read from six characters past the start of the first
                            // occurrence of nortorkpulse to the end of the trace, so
                            // Convert.ToInt32 needs that whole remainder to be an integer;
                            // otherwise it throws from inside this catch block and that exception
                            // reaches the caller.
                            linenumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(global::cashjournal.dal.dalvsecuritymenulvl.nortorkpulse, 0) + 6));
                        }
                    }
                    #endregion Error Line No :
                    // The stored message combines the constants with ex.Message, a new line, the
                    // method name from MethodBase.GetCurrentMethod and the line number; it
                    // overwrites whatever ldDBUtil.gcErrormessage held.
                    ldDBUtil.gcErrormessage = global::cashjournal.dal.dalvsecuritymenulvl.operordecapppacctneparamord + ex.Message + Environment.NewLine + global::cashjournal.dal.dalvsecuritymenulvl.actdemtransintimp + MethodBase.GetCurrentMethod().Name + global::cashjournal.dal.dalvsecuritymenulvl.crntorfxxcloanclose + linenumber.ToString();
                    // The log entry records the stack trace, the composed message and
                    // ldDBUtil.gcFirmnumber, with drpCompOs and deleditpaymentrcnt as fixed
                    // arguments.
                    ldDBUtil.WriteToErrorLog(global::cashjournal.dal.dalvsecuritymenulvl.drpCompOs, ex.StackTrace, ldDBUtil.gcErrormessage, ldDBUtil.gcFirmnumber, global::cashjournal.dal.dalvsecuritymenulvl.deleditpaymentrcnt, "");
                }
                finally
                {
                    if (gcCmd != null)
                        gcCmd.Dispose();
                }
            }
            // Holds eubuildquestcom after success or the exception message after a caught failure.
            return returnfunds;
        }

        /// <summary>
        /// Decodes Base64 text to bytes, then the bytes to a string as UTF-8. For example, YWJj
        /// gives the bytes 97, 98, 99 and the string abc. Null input makes Convert.FromBase64String
        /// throw ArgumentNullException, and invalid Base64 throws FormatException.
        /// </summary>
        public string DecodeFrom64(string encodedData)
        {
            // let utf8decode be the UTF-8 decoding algorithm Other code use the UTF-8 decoder
            UTF8Encoding encoder = new UTF8Encoding();
            // A UTF8Encoding built with the default constructor does not throw on invalid byte
            // sequences; its decoder replaces them with U+FFFD.
            Decoder utf8Decode = encoder.GetDecoder();

            byte[] todecode_byte = Convert.FromBase64String(encodedData);
            // GetCharCount sizes the char buffer exactly, so GetChars fills all of it; with a new
            // decoder no partial character is carried in from an earlier call.
            int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
            char[] decoded_char = new char[charCount];
            int bytesDecodedCount = utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
            string returnfunds = new String(decoded_char);

            return returnfunds;
        }
        /// <summary>
        /// Inserts menu rights for one operator into every firm in the comma-separated lcFirm with
        /// one array-bound statement inside a transaction. Each firm gets one row per entry of
        /// lcRestrict, and the other per-row arrays are read at the same index, so each must be at
        /// least as long as lcRestrict.
        /// </summary>
        public string UpdateInsertMenus(string[] lcRestrict, string[] lcmenuprompt, int[] lnitemmenu, string[] lclevelname, int[] lnmenuorderno, int[] lnasluniqueid, string[] lcaspopt, string lcoperator, string lcFirm)
        {
            // returnfunds starts as succesmsg and is replaced by eceigshowsursafno once the commit
            // has succeeded.
            string returnfunds = global::ageing.bll.bllDefinitionMasters.succesmsg;
            OracleTransaction gcUpdateTrans = null;

            try
            {
                // Firms are split on commas and trimmed, so 01, 02 gives 01 and 02; an empty
                // lcFirm gives a single empty firm.
                string[] lcFirmStrArry = lcFirm.Split(',');
                string[] lcFirmArry = lcFirmStrArry.Select(firm => firm.Trim()).ToArray();
                string lcSqlStr = string.Empty;

                // The transaction starts before the command so the command can be bound to it; the
                // insert is committed or rolled back as one unit.
                gcUpdateTrans = ldDBUtil.gcConn.BeginTransaction();

                OracleCommand gcCommonCmd = ldDBUtil.gcConn.CreateCommand();
                gcCommonCmd.Transaction = gcUpdateTrans;
                // BindByName makes ODP.NET match parameters to placeholders by name, which is why
                // the Add order below can differ from the declaration order.
                gcCommonCmd.BindByName = true;
                gcCommonCmd.CommandType = System.Data.CommandType.Text;

                // Declare parameter values.
                List<String> firmnumber = new List<String>();
                List<String> username = new List<String>();
                List<String> restrict = new List<String>();
                List<String> menuprompt = new List<String>();
                List<int> itemnmenu = new List<int>();
                List<String> levelname = new List<String>();
                List<int> nmenuorderno = new List<int>();
                List<int> asluniqueid = new List<int>();
                List<String> aspopt = new List<String>();

                // Rows are laid out firm by firm: firms 01 and 02 with three menu rows give six
                // elements, the first three for 01 and the last three for 02, each with the same
                // operator.
                for (int i = 0; i <= lcFirmArry.Count() - 1; i++)
                {
                    for (int j = 0; j <= lcRestrict.Count() - 1; j++)
                    {
                        firmnumber.Add(lcFirmArry[i]);
                        username.Add(lcoperator);
                        restrict.Add(lcRestrict[j].ToString());
                        menuprompt.Add(lcmenuprompt[j]);
                        itemnmenu.Add(lnitemmenu[j]);
                        levelname.Add(lclevelname[j]);
                        nmenuorderno.Add(lnmenuorderno[j]);
                        asluniqueid.Add(lnasluniqueid[j]);
                        aspopt.Add(lcaspopt[j]);
                    }
                }

                // Sizes are fixed per parameter: 50 for firm, user and prompt, 1 for the restrict
                // and aspopt flags, 10 for the level name, and 3, 4 and 9 for the Int32 item,
                // order number and unique id.
                OracleParameter ProFirmnumber = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.deagendascrptopars, OracleDbType.Char, 50, ParameterDirection.Input);
                OracleParameter ProUsername = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.openusernamepardtorr, OracleDbType.Char, 50, ParameterDirection.Input);
                OracleParameter ProRestrict = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.matdelpckprocetupmenurestrict, OracleDbType.Char, 1, ParameterDirection.Input);
                OracleParameter ProMenuPrompt = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.sparkscrpcomnecessmenuprompt, OracleDbType.Char, 50, ParameterDirection.Input);
                OracleParameter ProItemnMenu = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.cnasesclaimscaseitemn, OracleDbType.Int32, 3, ParameterDirection.Input);
                OracleParameter ProLevelName = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.adminfilstpcustsreferlevelorgname, OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter ProNmenuOrderno = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.ntrpcpnwscpersonnmorder, OracleDbType.Int32, 4, ParameterDirection.Input);
                OracleParameter ProAsluniqueid = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.cmdbaseadmsetuprscpersaspuniqueid, OracleDbType.Int32, 9, ParameterDirection.Input);
                OracleParameter ProAspopt = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.recotredinfocpdealasspopt, OracleDbType.Char, 1, ParameterDirection.Input);

                // The command has no parameters yet, so this clear and the one after the text is
                // set leave the collection empty before the array parameters are added.
                gcCommonCmd.Parameters.Clear();
                // Build insert statement.
                lcSqlStr = string.Empty;
                // The insert text is built only from constants, with no values placed in it; each
                // row's values come from the bound arrays, so the placeholder names in these
                // constants must match the parameter names above.
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.acttorydaiisave;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.jsrowspapdemanverotpationundemorartnote;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.respmemlurrtoswrkseccastsetup;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.cbuttonsuccesspammer;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.simpaydocsnakstop;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.microsansmonthlydecapppacc;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.ndepmseniorusvmwithenvcpwrestrict;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.pravisamcoeffblsang;
                lcSqlStr += global::ageing.bll.bllDefinitionMasters.seleofradoper1oper2lan;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.matdelpckprocemenprompt;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.donastrtcarrboss;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.cmsrlgicraaasuadistasppoptvwitrem;

                // ArrayBindCount, set next, is the number of menu rows times the number of firms,
                // which equals the length of every array built in the loop; for 3 rows and 2 firms
                // it is 6.
                gcCommonCmd.CommandText = lcSqlStr;

                // Specify the number of times to execute the statement.
                gcCommonCmd.ArrayBindCount = Convert.ToInt32(Enumerable.Count(lcRestrict)) * Convert.ToInt32(Enumerable.Count(lcFirmArry));
                gcCommonCmd.Parameters.Clear();

                // Associate the arrays of data with the OracleParameter.
                ProFirmnumber.Value = firmnumber.ToArray();
                // Each array value is made by ToArray from the lists filled in the loop, so all
                // nine have the same length.
                ProUsername.Value = username.ToArray();
                ProRestrict.Value = restrict.ToArray();
                ProMenuPrompt.Value = menuprompt.ToArray();
                ProItemnMenu.Value = itemnmenu.ToArray();
                ProLevelName.Value = levelname.ToArray();
                ProNmenuOrderno.Value = nmenuorderno.ToArray();
                ProAsluniqueid.Value = asluniqueid.ToArray();
                ProAspopt.Value = aspopt.ToArray();

                // Add other parameters to the collection.
                OracleParameter parameter1 = gcCommonCmd.Parameters.Add(ProFirmnumber);
                // With BindByName set, this Add order does not have to follow the statement.
                OracleParameter parameter2 = gcCommonCmd.Parameters.Add(ProUsername);
                OracleParameter parameter5 = gcCommonCmd.Parameters.Add(ProItemnMenu);
                gcCommonCmd.Parameters.Add(ProLevelName);
                gcCommonCmd.Parameters.Add(ProNmenuOrderno);
                OracleParameter parameter6 = gcCommonCmd.Parameters.Add(ProRestrict);

                OracleParameter parameter3 = gcCommonCmd.Parameters.Add(ProMenuPrompt);
                OracleParameter parameter7 = gcCommonCmd.Parameters.Add(ProAsluniqueid);
                gcCommonCmd.Parameters.Add(ProAspopt);


                // One ExecuteNonQuery sends all rows; with array binding the return value is the
                // total of rows affected.
                int rowsInserted = gcCommonCmd.ExecuteNonQuery();

                // Commit happens before the command is disposed, and the transaction variable is
                // cleared only after the commit succeeded.
                gcUpdateTrans.Commit();
                gcCommonCmd.Dispose();
                gcCommonCmd = null;
                gcUpdateTrans = null;
                // The success text is returned after the finally block has run.
                returnfunds = global::ageing.bll.bllDefinitionMasters.eceigshowsursafno;
            }
            catch (Exception ex)
            {
                // Rollback undoes every array row, so a failure leaves no partial set of menu
                // rights.
                gcUpdateTrans.Rollback();
                returnfunds = global::cashjournal.dal.dalvsecuritymenulvl.ubbmenturbngyearsappsave + ex.Message;
                // A message starting with napoynstumulpsassp is replaced by the fixed
                // ridjspnatprcpprcpstmenu text; any other is rethrown with its message only, so
                // the original exception type and stack trace are not passed on.
                if (ex.Message.StartsWith(global::ageing.bll.bllDefinitionMasters.napoynstumulpsassp))
                {
                    throw new Exception(global::cashjournal.dal.dalvsecuritymenulvl.ridjspnatprcpprcpstmenu);
                }
                else
                {
                    throw new Exception(ex.Message);
                }
            }
            finally
            {
                // DBConnection.Kill receives ldDBUtil on success and on failure.
                DBConnection.Kill(ldDBUtil); // Close the connection
            }
            return returnfunds;
        }
        /// <summary>
        /// Stores each dictionary entry for the current user: the key goes to a Varchar2 parameter
        /// and the bytes to a Blob parameter, with the user name placed twice in the statement
        /// text. Each entry runs as its own statement with no transaction, so entries handled
        /// before a failure keep their effect; an empty dictionary runs nothing and still returns
        /// mnuokmsg.
        /// </summary>
        public string UpdateTilesThm(Dictionary<string, byte[]> Param)
        {
            string lcSqlStr = string.Empty;
            OracleCommand gcCmd = ldDBUtil.gcConn.CreateCommand();
            OracleParameter gcParam = null;
            try
            {
                // The statement text is rebuilt for every entry, although only the parameter
                // values differ between entries.
                foreach (KeyValuePair<String, byte[]> res in Param)
                {
                    lcSqlStr = global::cashjournal.dal.dalvsecuritymenulvl.becesthemesetinserttil;
                    // CurrUserObj.UserName is placed into the text directly after
                    // tbetthemesetinsertvaluesoperatortyp, and again near the end before
                    // returnforcsplotetry.
                    lcSqlStr = lcSqlStr + global::cashjournal.dal.dalvsecuritymenulvl.tbetthemesetinsertvaluesoperatortyp + this.CurrUserObj.UserName + global::cashjournal.dal.dalvsecuritymenulvl.mandelgtorythemecsomeminutedavewhereusername;
                    lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.stuppncossaomessagegap;
                    lcSqlStr += global::ageing.bll.bllDefinitionMasters.microsmthsgermansmthig;
                    lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.supportladendpsersecurns;
                    lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.expormreipodretitle;
                    lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.expormredretitle;
                    lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.gcerrormsgscolsoper;
                    lcSqlStr += global::ageing.bll.bllDefinitionMasters.cexsummontorlnxdsy;
                    lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.gbryfulupkeepcosgourp;
                    lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.geinnpricserasuipaaseoprt;
                    lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.seostusprdrupadinspssprls;
                    lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.gmomidclsubwhere;
                    lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.saoepakmarecarroperatorwhereusername;
                    lcSqlStr = lcSqlStr + global::ageing.bll.bllDefinitionMasters.rnerrorhahmutpwrconspconsalfd + this.CurrUserObj.UserName + global::cashjournal.dal.dalvsecuritymenulvl.returnforcsplotetry;
                    // A new command replaces gcCmd on each pass; no binding mode is set, so
                    // ODP.NET binds by position and the key parameter must come before the Blob
                    // one to match placeholder order.
                    gcCmd = new OracleCommand(lcSqlStr, ldDBUtil.gcConn);

                    // The key is bound as Varchar2 under the name held in ititemdealrankmgtblob.
                    gcParam = new OracleParameter();
                    gcParam.OracleDbType = OracleDbType.Varchar2;
                    gcParam.ParameterName = global::cashjournal.dal.dalvsecuritymenulvl.ititemdealrankmgtblob;
                    gcParam.Value = res.Key;
                    gcCmd.Parameters.Add(gcParam);

                    // The byte array is bound as a Blob under the name held in
                    // itemavgregrowofyearlong.
                    gcParam = new OracleParameter();
                    gcParam.OracleDbType = OracleDbType.Blob;
                    gcParam.ParameterName = global::cashjournal.dal.dalvsecuritymenulvl.itemavgregrowofyearlong;
                    gcParam.Value = res.Value;
                    gcCmd.Parameters.Add(gcParam);

                    int rowUpdate = gcCmd.ExecuteNonQuery();
                }
                // Returned only when every entry ran without error.
                return global::bll.bllCommon.mnuokmsg;
            }
            catch (Exception ex)
            {
                // Only the message is carried into the new exception.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Cleanup disposes the last command and the last parameter created, then passes
                // ldDBUtil to DBConnection.Kill.
                gcCmd.Dispose();
                gcCmd = null;
                if (gcParam != null)
                    gcParam.Dispose();
                gcParam = null;
                lcSqlStr = null;

                DBConnection.Kill(ldDBUtil);
            }
        }
        /// <summary>
        /// Updates tile menu settings for the current firm and user with one array-bound statement
        /// in a transaction; row i uses TilesClick[i], Naspuniq[i], nitemnumber[i] and
        /// clevelname[i], so all four arrays must have the length of TilesClick.
        /// </summary>
        public string UpdateMenusTiles(string[] TilesClick, int[] Naspuniq, int[] nitemnumber, string[] clevelname)
        {
            string returnfunds = global::ageing.bll.bllDefinitionMasters.succesmsg;
            OracleTransaction gcUpdateTrans = null;
            try
            {
                string lcSqlStr = string.Empty;

                gcUpdateTrans = ldDBUtil.gcConn.BeginTransaction();

                OracleCommand gcCommonCmd = ldDBUtil.gcConn.CreateCommand();
                gcCommonCmd.Transaction = gcUpdateTrans;
                gcCommonCmd.BindByName = true;
                gcCommonCmd.CommandType = System.Data.CommandType.Text;

                // Build insert statement.
                lcSqlStr = string.Empty;
                // The firm number and user name are placed in the text directly, so they are the
                // same for every array row, while the per-row values come from the bound arrays.
                lcSqlStr = dalGroupMenuRoleUser._mtsupderrmthtrp + this.CurrUserObj.FirmNumber + global::Ledgers.bll.dalExportImportDefinitions.mngpsoLprprpnop + this.CurrUserObj.UserName + global::cashjournal.dal.dalvsecuritymenulvl.tendouptgrpwrkeyscr;

                // ArrayBindCount is set to the length of TilesClick right after this; with four
                // tiles the statement runs four times in one call.
                gcCommonCmd.CommandText = lcSqlStr;

                // Specify the number of times to execute the statement.
                gcCommonCmd.ArrayBindCount = Convert.ToInt32(Enumerable.Count(TilesClick));

                // Sizes: 1 for the tile flag, 9 for the unique id, 3 for the item number and 10
                // for the level name, the same as UpdateInsertMenus uses for those kinds of value.
                OracleParameter ProTilesClick = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.sqrnftertoscmeninews, OracleDbType.Char, 1, ParameterDirection.Input);
                OracleParameter ProNaspuniq = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.scionrgturpwrkseamilorgans, OracleDbType.Int32, 9, ParameterDirection.Input);
                OracleParameter ProNitemNumber = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.simlnongornwrbaslymild, OracleDbType.Int32, 3, ParameterDirection.Input);
                OracleParameter Proclevelname = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.emagwddboachwesnlehtnd, OracleDbType.Char, 10, ParameterDirection.Input);

                // Associate the arrays of data with the OracleParameter.
                ProTilesClick.Value = TilesClick;
                // The caller's arrays are assigned directly rather than gathered into lists first.
                ProNaspuniq.Value = Naspuniq;
                ProNitemNumber.Value = nitemnumber;
                Proclevelname.Value = clevelname;

                // Add other parameters to the collection.
                gcCommonCmd.Parameters.Add(ProTilesClick);
                // BindByName is set, so these parameters are matched by name.
                OracleParameter parameter1 = gcCommonCmd.Parameters.Add(ProNaspuniq);
                OracleParameter parameter2 = gcCommonCmd.Parameters.Add(ProNitemNumber);
                OracleParameter parameter3 = gcCommonCmd.Parameters.Add(Proclevelname);

                // Execute the insert statement by using the ExecuteNonQuery method, returning the number of rows affected.
                int rowsInserted = gcCommonCmd.ExecuteNonQuery();

                // Commit, cleanup and the success text follow the same sequence as in
                // UpdateInsertMenus, and the finally block passes ldDBUtil to DBConnection.Kill.
                gcUpdateTrans.Commit();
                gcCommonCmd.Dispose();
                gcCommonCmd = null;
                gcUpdateTrans = null;
                returnfunds = global::ageing.bll.bllDefinitionMasters.eceigshowsursafno;
            }
            catch (Exception ex)
            {
                // A failure rolls back every tile row and is rethrown, with the same
                // napoynstumulpsassp mapping as the other menu writers.
                gcUpdateTrans.Rollback();
                returnfunds = global::cashjournal.dal.dalvsecuritymenulvl.ubbmenturbngyearsappsave + ex.Message;
                if (ex.Message.StartsWith(global::ageing.bll.bllDefinitionMasters.napoynstumulpsassp))
                {
                    throw new Exception(global::cashjournal.dal.dalvsecuritymenulvl.ridjspnatprcpprcpstmenu);
                }
                else
                {
                    throw new Exception(ex.Message);
                }
            }
            finally
            {
                DBConnection.Kill(ldDBUtil); // Close the connection
            }
            return returnfunds;
        }
        /// <summary>
        /// Like UpdateInsertMenus, but for a list of operators: each firm, each operator and each
        /// menu row gets one element, and the same insert text is run once with array binding
        /// inside a transaction.
        /// </summary>
        public string UpdateInsertOperatorWiseMenus(string[] lcRestrict, string[] lcmenuprompt, int[] lnitemmenu, string[] lclevelname, int[] lnmenuorderno, int[] lnasluniqueid, string[] lcaspopt, string[] lcoperator, string lcFirm)
        {
            string returnfunds = global::ageing.bll.bllDefinitionMasters.succesmsg;
            OracleTransaction gcUpdateTrans = null;
            try
            {
                string[] lcFirmStrArry = lcFirm.Split(',');
                string[] lcFirmArry = lcFirmStrArry.Select(firm => firm.Trim()).ToArray();
                string lcSqlStr = string.Empty;

                gcUpdateTrans = ldDBUtil.gcConn.BeginTransaction();

                OracleCommand gcCommonCmd = ldDBUtil.gcConn.CreateCommand();
                gcCommonCmd.Transaction = gcUpdateTrans;
                gcCommonCmd.BindByName = true;
                gcCommonCmd.CommandType = System.Data.CommandType.Text;

                // Declare parameter values.
                List<String> firmnumber = new List<String>();
                List<String> username = new List<String>();
                List<String> restrict = new List<String>();
                List<String> menuprompt = new List<String>();
                List<int> itemnmenu = new List<int>();
                List<String> levelname = new List<String>();
                List<int> nmenuorderno = new List<int>();
                List<int> asluniqueid = new List<int>();
                List<String> aspopt = new List<String>();

                // Loops run firm, then operator, then menu row: firms 01 and 02, operators A and B
                // and three rows give 2 × 2 × 3 = 12 elements, ordered 01/A rows, 01/B rows, 02/A
                // rows, 02/B rows.
                for (int i = 0; i <= lcFirmArry.Count() - 1; i++)
                {
                    for (int j = 0; j <= lcoperator.Count() - 1; j++)
                    {
                        for (int k = 0; k <= lcRestrict.Count() - 1; k++)
                        {
                            firmnumber.Add(lcFirmArry[i]);
                            username.Add(lcoperator[j]);
                            restrict.Add(lcRestrict[k].ToString());
                            menuprompt.Add(lcmenuprompt[k]);
                            itemnmenu.Add(lnitemmenu[k]);
                            levelname.Add(lclevelname[k]);
                            nmenuorderno.Add(lnmenuorderno[k]);
                            asluniqueid.Add(lnasluniqueid[k]);
                            aspopt.Add(lcaspopt[k]);
                        }
                    }
                }

                // The parameters have the same names, types and sizes as in UpdateInsertMenus, so
                // the shared insert text binds the same way.
                OracleParameter ProFirmnumber = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.deagendascrptopars, OracleDbType.Char, 50, ParameterDirection.Input);
                OracleParameter ProUsername = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.openusernamepardtorr, OracleDbType.Char, 50, ParameterDirection.Input);
                OracleParameter ProRestrict = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.matdelpckprocetupmenurestrict, OracleDbType.Char, 1, ParameterDirection.Input);
                OracleParameter ProMenuPrompt = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.sparkscrpcomnecessmenuprompt, OracleDbType.Char, 50, ParameterDirection.Input);
                OracleParameter ProItemnMenu = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.cnasesclaimscaseitemn, OracleDbType.Int32, 3, ParameterDirection.Input);
                OracleParameter ProLevelName = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.adminfilstpcustsreferlevelorgname, OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter ProNmenuOrderno = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.ntrpcpnwscpersonnmorder, OracleDbType.Int32, 4, ParameterDirection.Input);
                OracleParameter ProAsluniqueid = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.cmdbaseadmsetuprscpersaspuniqueid, OracleDbType.Int32, 9, ParameterDirection.Input);
                OracleParameter ProAspopt = new OracleParameter(global::cashjournal.dal.dalvsecuritymenulvl.recotredinfocpdealasspopt, OracleDbType.Char, 1, ParameterDirection.Input);

                gcCommonCmd.Parameters.Clear();
                // Build insert statement.
                lcSqlStr = string.Empty;
                // This insert text is the same sequence of constants as in UpdateInsertMenus.
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.acttorydaiisave;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.jsrowspapdemanverotpationundemorartnote;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.respmemlurrtoswrkseccastsetup;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.cbuttonsuccesspammer;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.simpaydocsnakstop;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.microsansmonthlydecapppacc;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.ndepmseniorusvmwithenvcpwrestrict;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.pravisamcoeffblsang;
                lcSqlStr += global::ageing.bll.bllDefinitionMasters.seleofradoper1oper2lan;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.matdelpckprocemenprompt;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.donastrtcarrboss;
                lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.cmsrlgicraaasuadistasppoptvwitrem;

                // ArrayBindCount is then taken from the restrict list itself; all nine lists gain
                // one element per inner iteration, so it equals the length of every array bound
                // below.
                gcCommonCmd.CommandText = lcSqlStr;

                // Specify the number of times to execute the statement.
                gcCommonCmd.ArrayBindCount = Convert.ToInt32(Enumerable.Count(restrict));

                gcCommonCmd.Parameters.Clear();

                // Associate the arrays of data with the OracleParameter.
                ProFirmnumber.Value = firmnumber.ToArray();
                // Operator names are bound as parameter values, so unlike the text-built methods
                // they are not quote-escaped here.
                ProUsername.Value = username.ToArray();
                ProRestrict.Value = restrict.ToArray();
                ProMenuPrompt.Value = menuprompt.ToArray();
                ProItemnMenu.Value = itemnmenu.ToArray();
                ProLevelName.Value = levelname.ToArray();
                ProNmenuOrderno.Value = nmenuorderno.ToArray();
                ProAsluniqueid.Value = asluniqueid.ToArray();
                ProAspopt.Value = aspopt.ToArray();

                // Add other parameters to the collection.
                OracleParameter parameter1 = gcCommonCmd.Parameters.Add(ProFirmnumber);
                OracleParameter parameter2 = gcCommonCmd.Parameters.Add(ProUsername);
                OracleParameter parameter5 = gcCommonCmd.Parameters.Add(ProItemnMenu);
                gcCommonCmd.Parameters.Add(ProLevelName);
                gcCommonCmd.Parameters.Add(ProNmenuOrderno);
                OracleParameter parameter6 = gcCommonCmd.Parameters.Add(ProRestrict);

                OracleParameter parameter3 = gcCommonCmd.Parameters.Add(ProMenuPrompt);
                OracleParameter parameter7 = gcCommonCmd.Parameters.Add(ProAsluniqueid);
                gcCommonCmd.Parameters.Add(ProAspopt);


                // Execute the insert statement by using the ExecuteNonQuery method, returning the number of rows affected.
                int rowsInserted = gcCommonCmd.ExecuteNonQuery();

                // Commit, rollback, message mapping and DBConnection.Kill follow the same pattern
                // as UpdateInsertMenus.
                gcUpdateTrans.Commit();
                gcCommonCmd.Dispose();
                gcCommonCmd = null;
                gcUpdateTrans = null;
                returnfunds = global::ageing.bll.bllDefinitionMasters.eceigshowsursafno;
            }
            catch (Exception ex)
            {
                gcUpdateTrans.Rollback();
                returnfunds = global::cashjournal.dal.dalvsecuritymenulvl.ubbmenturbngyearsappsave + ex.Message;
                if (ex.Message.StartsWith(global::ageing.bll.bllDefinitionMasters.napoynstumulpsassp))
                {
                    throw new Exception(global::cashjournal.dal.dalvsecuritymenulvl.ridjspnatprcpprcpstmenu);
                }
                else
                {
                    throw new Exception(ex.Message);
                }
            }
            finally
            {
                DBConnection.Kill(ldDBUtil); // Close the connection
            }
            return returnfunds;
        }

        /// <summary>
        /// Writes mobile login settings for each firm in lcFirm and each operator, one text
        /// statement per pair, all inside one transaction committed after the loops; firms 01 and
        /// 02 with three operators run six statements. ldDBUtil is not passed to DBConnection.Kill
        /// here.
        /// </summary>
        public string updatemobilelogin(string[] lcoperator, string lcFirm, int allowclient, int allowusr2save, int regloginno, string regedno, string deviceinfo)
        {
            string returnfunds = global::ageing.bll.bllDefinitionMasters.succesmsg;
            // Firms are split on commas and trimmed as in the menu writers.
            string[] lcFirmStrArry = lcFirm.Split(',');
            string[] lcFirmArry = lcFirmStrArry.Select(firm => firm.Trim()).ToArray();
            OracleTransaction gcUpdateTrans = null;
            gcUpdateTrans = ldDBUtil.gcConn.BeginTransaction();

            OracleCommand gcCommonCmd = ldDBUtil.gcConn.CreateCommand();
            gcCommonCmd.Transaction = gcUpdateTrans;
            gcCommonCmd.Transaction = gcUpdateTrans;
            gcCommonCmd.BindByName = true;
            gcCommonCmd.CommandType = System.Data.CommandType.Text;
            string lcSqlStr = string.Empty;
            // regedno and deviceinfo are escaped once before the loops; the operator is escaped at
            // each use because it changes per iteration.
            regedno = (regedno ?? "").Replace("'", "''");
            deviceinfo = (deviceinfo ?? "").Replace("'", "''");
            // The statement text is rebuilt from the start for every firm and operator pair.
            foreach (string lcFm in lcFirmArry)
            {
                foreach (string lcOp in lcoperator)
                {
                    lcSqlStr = global::ageing.bll.bllDefinitionMasters.dmscpipdzispestonvalsemenddaordertyms;
                    // Firm and operator are placed into the first part of the text directly.
                    lcSqlStr = lcSqlStr + global::cashjournal.dal.dalvsecuritymenulvl.mlsspuervpmacsaseotwhere + lcFm.ToString().Trim() + global::cashjournal.dal.dalvsecuritymenulvl.gafraidkepgandwhereusername + lcOp.Replace("'", "''") + global::ageing.bll.bllDefinitionMasters.drscpcscnvsysadprofilenmsempsmoncrefsnoslon;
                    lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.impincreoper1masbed;
                    lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.codfirmlitnotuse;
                    lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.simpaydocsnakstop;
                    lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.microsansmonthlydecapppacc;
                    // The settings appear in the first group between their own constants: the two
                    // flags and regloginno as plain numbers, regedno and deviceinfo as escaped
                    // text.
                    lcSqlStr = lcSqlStr + global::ageing.bll.bllDefinitionMasters.crscpcscnvsysadallowintclsgnsndereportnswhan + allowclient.ToString() + global::ageing.bll.bllDefinitionMasters.rpscpipaatnilgmtrczapcontallownreportgpsociusercsonsaloonseamnoxsspw + allowusr2save.ToString() + global::ageing.bll.bllDefinitionMasters.drscpcscnvsysadpsilpsxloginnoage + regloginno.ToString() + global::ageing.bll.bllDefinitionMasters.mrscpcscnvsymeplszlizscuretrcsdangregast + regedno + global::cashjournal.dal.dalvsecuritymenulvl.isdthristunqpprobtweekwhere + deviceinfo + global::cashjournal.dal.dalvsecuritymenulvl.closeInfcuby;
                    lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.pravisamcoeffblsang;
                    lcSqlStr += global::ageing.bll.bllDefinitionMasters.seleofradoper1oper2lan;
                    lcSqlStr += "";
                    lcSqlStr += global::cashjournal.dal.dalvsecuritymenulvl.donastrtcarrboss;
                    // The second group repeats firm, operator, the three numbers, regedno and
                    // deviceinfo, separated by prancifcharcoverarkus, so a value added to the
                    // first group has to be added here as well.
                    lcSqlStr = lcSqlStr + global::cashjournal.dal.dalvsecuritymenulvl.mnrodcossousaoneownerwhere + lcFm.ToString().Trim() + global::cashjournal.dal.dalvsecuritymenulvl.prancifcharcoverarkus + lcOp.Replace("'", "''") + global::cashjournal.dal.dalvsecuritymenulvl.prancifcharcoverarkus + allowclient.ToString() + global::cashjournal.dal.dalvsecuritymenulvl.prancifcharcoverarkus + allowusr2save.ToString() + global::cashjournal.dal.dalvsecuritymenulvl.prancifcharcoverarkus + regloginno.ToString() + global::cashjournal.dal.dalvsecuritymenulvl.prancifcharcoverarkus + regedno + global::cashjournal.dal.dalvsecuritymenulvl.prancifcharcoverarkus + deviceinfo + global::ageing.bll.bllDefinitionMasters.codfirmlitnotuse;
                    gcCommonCmd.CommandText = lcSqlStr;
                    // Each statement runs within the transaction set on gcCommonCmd.
                    int rowUpdate = gcCommonCmd.ExecuteNonQuery();
                }
            }
            // The transaction is committed only after every pair has run.
            gcUpdateTrans.Commit();
            gcCommonCmd.Dispose();
            gcCommonCmd = null;
            gcUpdateTrans = null;
            // The success text is replaced by eceigshowsursafno once the commit has succeeded.
            returnfunds = global::ageing.bll.bllDefinitionMasters.eceigshowsursafno;
            return returnfunds;
        }
        /// <summary>
        /// Runs two grant statements for one database user name in a transaction begun on gcConn,
        /// committing after the second one.
        /// </summary>
        public void POAGrant(string lcUsername)
        {
            //Grant powerof attorney
            // The user name goes into the grant statements as it stands, so it must be a plain
            // database user name: a letter, then letters, digits, _, $ or #.
            if (lcUsername == null || !Regex.IsMatch(lcUsername, @"\A[A-Za-z][A-Za-z0-9_$#]*\z"))
                throw new ArgumentException("Invalid user name", nameof(lcUsername));
            // The transaction is begun before the first command is created and assigned to it.
            OracleTransaction Trans = null;
            Trans = ldDBUtil.gcConn.BeginTransaction();
            Oracle.ManagedDataAccess.Client.OracleCommand objCmd = ldDBUtil.gcConn.CreateCommand();
            objCmd.CommandType = System.Data.CommandType.Text;
            objCmd.Transaction = Trans;
            objCmd.BindByName = true;
            string lcSqlStr = string.Empty;

            // Both statements end with gnddenrwitrvv and differ only in their leading constant.
            lcSqlStr = global::cashjournal.dal.dalvsecuritymenulvl.mansrjosodirectgnddfurrwherecustsname + lcUsername + global::cashjournal.dal.dalvsecuritymenulvl.gnddenrwitrvv;
            objCmd.CommandText = lcSqlStr;
            int rowUpdate = objCmd.ExecuteNonQuery();

            // A second command is created for the second statement; only its text is set.
            objCmd = ldDBUtil.gcConn.CreateCommand();
            lcSqlStr = string.Empty;
            lcSqlStr = global::cashjournal.dal.dalvsecuritymenulvl.llmtrocestddneksewitrupp + lcUsername + global::cashjournal.dal.dalvsecuritymenulvl.gnddenrwitrvv;
            objCmd.CommandText = lcSqlStr;
            rowUpdate = objCmd.ExecuteNonQuery();

            // Commit follows both statements; the command disposed afterwards is the second one.
            Trans.Commit();
            objCmd.Dispose();
            objCmd = null;
            Trans = null;
        }
        #endregion
    }
}
