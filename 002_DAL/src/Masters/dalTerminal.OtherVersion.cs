/*
 * Data access for terminal masters and a set of RMS, e-sign and terminal URL screens. Read methods
 * build Oracle SQL text, escape string inputs with EscapeSql, and run it either through the
 * Enterprise Library Database with named cursors added by DBHelper, or through
 * objldDB.Ld_Datatable, whose failures are read from gcErrormessage. Write methods either call
 * stored procedures through mDatabase and return Success or the error message, or open a
 * transaction on objldDB.gcConn, run text statements through a command bound to it, and commit.
 * Many methods branch on exact screen-name strings such as tcoptname, so callers must pass those
 * texts unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace DAL.Masters
{
    public class dalTerminal
    {
        /// <summary>
        /// Enterprise Library database taken from DBHelper for the current user; used for the
        /// cursor-based queries and every stored procedure call in this class.
        /// </summary>
        Database mDatabase;
        private modUser _objUserObj;
        /// <summary>
        /// Helper for shared lookups such as exchange details, products, client lists and client
        /// security, built once in the constructor; history logging instead builds a fresh instance
        /// for each call.
        /// </summary>
        dalLDClassLibrary objldclass = null;
        /// <summary>
        /// Supplies the Oracle connection gcConn used for transactional writes, the firm number
        /// gcFirmnumber used in several filters, Ld_Datatable for plain queries, and gcErrormessage
        /// for their errors.
        /// </summary>
        ldclasslibrary objldDB = null;

        private modUser _CurrentUser
        {
            get { return _objUserObj; }
            set { _objUserObj = value; }
        }
        public dalTerminal(modUser vCurrUserObj)
        {
            _CurrentUser = vCurrUserObj;
            mDatabase = DBHelper.GetDatabase(_CurrentUser);
            objldclass = new dalLDClassLibrary(_CurrentUser);
            objldDB = new ldclasslibrary();
            // objldDB is created first because it is handed to Initconnection together with the
            // current user.
            string m_stringConnectionlink = DBConnection.Initconnection(_CurrentUser, objldDB, string.Empty);
        }
        /// <summary>
        /// Returns three tables for the client, pro-client and delivery-client codes in
        /// TerminalEntity, each a partial match on iClientCode in vwallclients narrowed by the
        /// login operator filter.
        /// </summary>
        public DataSet getClientNames(TerminalEntity o)
        {
            DataSet dsTerminalClientDetails = new DataSet();
            DbCommand dbCommand = null;
            string strQuery = "";
            string strQueryPro = "";
            string strQueryDel = "";
            string syntax = "";
            try
            {
                // The code is wrapped in % wildcards after quote doubling, so an empty or null
                // code gives like '%%' and matches every row with a code, and 12 matches 12, 120
                // and 312.
                strQuery = @" Select iClientCode as cClientcode, cClientName as cName, iClientCode as iClientcode,cPan , 'Trading' as Type from vwallclients where  iClientCode like '%" + EscapeSql(o.ClientCode) + @"%' ";
                strQuery = strQuery + objldDB.Loginoperatorfilter("", "", 1, true);
                strQueryPro=@" Select iClientCode as cClientcode, cClientName as cName, iClientCode as iClientcode,cPan , 'Trading' as Type from vwallclients where iclientcode like '%" + EscapeSql(o.ProClientCode) + @"%' ";
                strQueryPro = strQueryPro + objldDB.Loginoperatorfilter("", "", 1, true);
                strQueryDel=@" Select iClientCode as cClientcode, cClientName as cName, iClientCode as iClientcode,cPan , 'Trading' as Type from vwallclients where iclientcode like '%" + EscapeSql(o.DeliveryClientCode) + @"%' ";
                strQueryDel = strQueryDel + objldDB.Loginoperatorfilter("", "", 1, true);
                // QueryCreator combines the three statements; one cursor is then added per
                // statement in the same order, so v_Client, v_Pclient and v_xsegmenn line up with
                // the client, pro-client and delivery queries. Keep both lists in step when one
                // changes.
                syntax = DBHelper.QueryCreator(strQuery, strQueryPro, strQueryDel);
                dbCommand = mDatabase.GetSqlStringCommand(syntax);
                DBHelper.AddCursor(ref dbCommand, "v_Client");
                DBHelper.AddCursor(ref dbCommand, "v_Pclient");
                DBHelper.AddCursor(ref dbCommand, "v_xsegmenn");
                dsTerminalClientDetails = mDatabase.ExecuteDataSet(dbCommand);
            }
            finally
            {
                // The command is disposed even when execution throws; the exception still reaches
                // the caller because there is no catch.
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return dsTerminalClientDetails;
        }

        /// <summary>
        /// Without vRecordnumber, returns every terminal of the user's firm plus a count query;
        /// with it, returns the terminal whose code equals that number.
        /// </summary>
        public DataSet getTerminalDetails(int? vRecordnumber, bool AllRecords, out int TotalCount)
        {
            DataSet dsTerminalDetails = new DataSet();
            DbCommand dbCommand = null;
            StringBuilder strQuery = new StringBuilder();
            string syntax = string.Empty;
            try
            {
                // TotalCount is set to 0 here and never changed afterwards, so callers always
                // receive 0.
                TotalCount = 0;

                strQuery.Append(@" with t as  (                 
                                      Select * from term
                                       )  
                               select * from                     
                                  (Select rownum as Sno,t.t#terminalcode,t.t#terminalname,trim(t#ccconcor) as ccdevice,trim(t#ccconcom) as ccmode,
                                  t#short1 as short1,t#short2 as short2,(select cAppearance1 from tamvalues where cValuetype ='APPEARANCE' and iValuecode= t#chappear )||',' 
                                  ||(select cAppearance1 from tamvalues where cValuetype ='APPEARANCE' and iValuecode= t#chappear1 ) ||',' 
                                  ||(select cAppearance1 from tamvalues where cValuetype ='APPEARANCE' and iValuecode= t#chappear2 ) appearance,
                                   t#client as clientcode,t#product||decode(t#prodinc,'I',' Except ','') as product,
                                   t#cli||decode(t#cliinc,'I',' Except ','') as cli,p#short3||decode(t#prolinc,'I',' Except ','') as pli,
                                    p#short4 as champ,(select cDescription from  tamvalues where nSrno=212 and cValuecode ='Y') as manual,  
                                    (select cDescription from  tamvalues where nsrno=209 and cValuecode=p#tmode ) as trademode,nvl(t#ogrispper,0)ogrispper,
                                    nvl(t#proppingspper,0)proppingspper,
                                    nvl(t#cldeltqty,0)cldeltqty,nvl(t#clleveflqty,0)clleveflqty,nvl(t#prodeltqty,0)prodeltqty,
                                    nvl(t#proleveflqty,0)proleveflqty,nvl(t#ogrisk,0)ogrisk,nvl(t#propprisk,0)propprisk,
                                    nvl(t#ogrispper1,0)ogrispper1,nvl(t#propppispper1,0)propppispper1,nvl(t#tcltrqty,0)tcltrqty,
                                    nvl(t#tprotrqty,0)tprotrqty,nvl(t#tog,0)tog,nvl(t#tpropp,0)tpropp,
                                    t#clpan,t#ProCLIENTCODE,t#DELCLIENTCODE,pclpan,dclpan
                                     ,(select case when t#ip||','||t#pp||','||t#dp='0.0.0'  then decode(term.t#cDataentryflag ,'Y','','CASHACCOUNT') end cashaccount from Dual) as cashaccount    
                                    From  term t left outer join ( Select m#firmnumber,m#clientcode,p#pan|| p#clientname as clpan from maccount 
                                    left outer join msetup on p#clientcode = m#clientcode ) mac
                                    on mac.m#firmnumber= t#firmnumber and mac.m#clientcode = t#client
                    left outer join(Select m#firmnumber,p#pan||p#clientname  as pclpan from maccount
                     left outer join msetup on p#clientcode=m#clientcode  ) mpro
                     on mpro.m#firmnumber=t#firmnumber and mpro.m#firmnumber=        
                     t#prodfirmno
                   left outer join      
                    ( Select m#firmnumber , p#pan||p#clientname as dclpan  from maccount 
                    left outer join msetup on p#clientcode = m#clientcode          
) mdel
                   on mdel.m#firmnumber= t#firmnumber and mdel.m#clientcode = t#delcl");
                // The firm clause and order by are appended before the closing parenthesis of the
                // inner select, and a separate count over term for the same firm is handed to
                // QueryCreator as the second statement.
                if (!vRecordnumber.HasValue)
                {
                    strQuery.Append(@" and t#firmnumber ='" + _CurrentUser.FirmNumber + @"'
                                      order by t.t#terminalcode ");
                    strQuery.Append(@")");
                    syntax = DBHelper.QueryCreator(strQuery.ToString(), @"select count(*) as count  from  term t where t#firmnumber ='" + _CurrentUser.FirmNumber + @"'");
                }
                else
                {
                    // vRecordnumber is written into the text as a number, so terminal 7 adds and
                    // t#terminalcode = 7 inside the same parenthesis; only one statement is built
                    // on this path.
                    strQuery.Append(@" and t#firmnumber ='" + _CurrentUser.FirmNumber + @"' and t#terminalcode = " + vRecordnumber + @")");
                    syntax = strQuery.ToString();
                }
                dbCommand = mDatabase.GetSqlStringCommand(syntax);
                // Both paths add the same two cursors, v_term and v_client.
                DBHelper.AddCursor(ref dbCommand, "v_term");
                DBHelper.AddCursor(ref dbCommand, "v_client");
                dsTerminalDetails = mDatabase.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return dsTerminalDetails;
        }
        /// <summary>
        /// Returns per-terminal settings joined with msetup for the user's firm, limited to rows
        /// with cgrouporterminal = 'T'.
        /// </summary>
        public DataSet getTerminalAccCriteria(string strCondition)
        {
            DataSet dsAccCri = new DataSet();
            DbCommand dbCommand = null;
            StringBuilder strQuery = new StringBuilder();
            try
            {
                strQuery.Append(@"select T#CCONCOR DEVSER,T#CCONCOM DEVFINCAP,T#CCOFFCOR OFFSER,T#CCOFFCOM OFFFINCAP,T#FIRMPREFIX PREFIXFIRM,t#datagroup DATAGROUP,
TRIM(P#SHORT1) SLBPER,TRIM(P#SHORT2) SLBRISK,TRIM(T#TERMINALCODE) SELFTRMCODE, 
 TRIM(T#SHORT1) MSDEVICE,TRIM(T#SHORT3) APIVER,
TRIM(T#SHORT2) MSPRTCDL
 from term left outer join msetup on m#firmnumber = t#firmnumber and m#compcode = t#compcode and m#clienttype = t#clienttype
 where cgrouporterminal='T'");
                strQuery.Append(@" and t#firmnumber ='" + _CurrentUser.FirmNumber + @"' ");
                // strCondition is appended as raw SQL right after the firm clause, so it must
                // start with its own connector, for example and t#terminalcode = 'X'; an empty
                // string returns all such terminals.
                strQuery.Append(strCondition);
                dbCommand = mDatabase.GetSqlStringCommand(strQuery.ToString());
                DBHelper.AddCursor(ref dbCommand, "v_term");
                dsAccCri = mDatabase.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return dsAccCri;
        }

        /// <summary>
        /// Looks up one client by exact firm and client code in vwallclients, both quote-escaped,
        /// and applies the same login operator filter as getClientNames.
        /// </summary>
        public DataSet getClientDetails(string ClientCode, string FirmNumber)
        {
            DataSet dsClientDetails = new DataSet();
            DbCommand dbCommand = null;
            StringBuilder strQuery = new StringBuilder();
            try
            {
                strQuery.Append(@" Select iClientCode as cClientcode, cClientName as cName, iClientCode as iClientcode,cPan , 'Trading' as Type from vwallclients ");
                strQuery.Append(string.Format(@" where cFirmNumber = '{0}' and iClientCode = '{1}' ", EscapeSql(FirmNumber), EscapeSql(ClientCode)));
                strQuery.Append(objldDB.Loginoperatorfilter("", "", 1, true));
                dbCommand = mDatabase.GetSqlStringCommand(strQuery.ToString());
                DBHelper.AddCursor(ref dbCommand, "v_Client");
                dsClientDetails = mDatabase.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return dsClientDetails;
        }

        /// <summary>
        /// Passes straight to GetExchangeDetails; the empty finally adds nothing, so exceptions
        /// reach the caller unchanged.
        /// </summary>
        public DataSet GetExchangeBookTypeDetails(int tnDatasessionid, int tnAngleselection)
        {
            DataSet dsExchange = null;
            try
            {
                dsExchange = objldclass.GetExchangeDetails(tnDatasessionid, tnAngleselection);
                return dsExchange;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Fetches the product list from dalLDClassLibrary with the fixed arguments 3, 1 and
        /// PRODUCT; no filtering happens here.
        /// </summary>
        public DataTable getProductMaster()
        {
            DataTable dtProduct = null;
            try
            {
                dtProduct = objldclass.GetProductMaster(3, 1, "PRODUCT", "", "");
                return dtProduct;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Logs a Client Search entry under module TERMINAL before fetching, so the entry is
        /// written even when the lookup then fails; strFilterCriteria is passed to
        /// getClientlisttable unchanged.
        /// </summary>
        public DataTable getClientDataForSearch(string strFilterCriteria)
        {
            string vOptTopic = "Client Search";
            string vModule = "TERMINAL";
            int vOptCode = 1387;
            new dalLDClassLibrary(_CurrentUser).OptionHistory(vModule, vOptTopic, vOptCode, "ADD", "", "", 0, true);
            DataTable dtClients = null;
            try
            {
                dtClients = objldclass.getClientlisttable(17, 0, "", "CLIENT", strFilterCriteria, "", "", "");
                return dtClients;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Returns the terminal list of the user's firm ordered by code, limited to
        /// cgrouporterminal = 'T'; only the first table of the result is returned.
        /// </summary>
        public DataTable getTerminalDetails()
        {
            DataSet dsTerm = new DataSet();
            DbCommand dbCommand = null;
            StringBuilder strQuery = new StringBuilder();
            try
            {
                strQuery.Append(@"Select t#terminalcode,t#terminalname,t#client1,trim(t#systemref) systemref,trim(t#turnoverreferred) as turnoverref,
                                  t#settlementno,t#userid,t#finaccess from term 
                                  where cgrouporterminal='T'");
                strQuery.Append(@" and t#firmnumber ='" + _CurrentUser.FirmNumber + @"' order by t#terminalcode");
                dbCommand = mDatabase.GetSqlStringCommand(strQuery.ToString());
                DBHelper.AddCursor(ref dbCommand, "v_Master");
                dsTerm = mDatabase.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return dsTerm.Tables[0];
        }

        /// <summary>
        /// Returns the firm's terminals whose client has an maccount row with compcode followed by
        /// clienttype matching strExchange under LIKE. Wildcards from the caller work, so AB%
        /// matches any such text starting with AB, while text without % must match whole. Unlike
        /// the overload above, there is no cgrouporterminal filter and the whole DataSet is
        /// returned.
        /// </summary>
        public DataSet getTerminalDetails(string strExchange)
        {
            DataSet dsTerm = new DataSet();
            DbCommand dbCommand = null;
            StringBuilder strQuery = new StringBuilder();
            try
            {
                strQuery.Append(@"Select t#terminalcode,t#terminalname,t#client1,trim(t#systemref) systemref,trim(t#turnoverreferred) as turnoverref,
                                  trim(t#turnoverreferred) as turnoverref,t#settlementno,t#userid,t#finaccess from term 
                                  where t#firmnumber ='"+_CurrentUser.FirmNumber+@"'
                                   and exists (Select 1 from maccount m where m#firmnumber= t#firmnumber and m#clientcode = t#client 
                                  and (m#compcode || m#clienttype) like '" + EscapeSql(strExchange) + @"' )");
                dbCommand = mDatabase.GetSqlStringCommand(strQuery.ToString());
                DBHelper.AddCursor(ref dbCommand, "v_Master");
                dsTerm = mDatabase.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return dsTerm;
        }

        /// <summary>
        /// Adds a terminal through PRC_ADDTERMINAL and returns Success, or the exception message
        /// when any step fails; nothing is thrown to the caller.
        /// </summary>
        public String InsertTerminal(TerminalEntity o)
        {
            String returnresult = null;
            DbCommand dbcommand = null;
            string vOptTopic;
            int vOptCode;
            try
            {
                vOptTopic = "Terminal Code:" + o.Exchange + ",Terminal Name:" + o.TerminalName + ",Client Code" + o.ClientCode + " Added";
                vOptCode = 1218;
                // The history entry is written first in its own call, so it remains even if the
                // procedure then fails.
                new dalLDClassLibrary(_CurrentUser).OptionHistory("TERMINAL", vOptTopic, vOptCode, "ADD", "", "", 0, true);
                dbcommand = mDatabase.GetStoredProcCommand("PRC_ADDTERMINAL");
                mDatabase.AddInParameter(dbcommand, "cFirmNumber", DbType.String, o.FirmNumber);
                mDatabase.AddInParameter(dbcommand, "tcexchange", DbType.String, o.Exchange);
                // The procedure's tcterminalcode receives TerminalName and tcterminalname receives
                // IntenalTerminal; keep this mapping when changing either side.
                mDatabase.AddInParameter(dbcommand, "tcterminalcode", DbType.String, o.TerminalName);
                // An empty IntenalTerminal is sent as an empty string; a null one is not equal to
                // empty and is passed as null.
                if (o.IntenalTerminal != "")
                {
                    mDatabase.AddInParameter(dbcommand, "tcterminalname", DbType.String, o.IntenalTerminal);
                }
                else
                    mDatabase.AddInParameter(dbcommand, "tcterminalname", DbType.String, "");
                // The outer test already excludes the empty string, so the inner test always keeps
                // IncludeExclude: the value sent is the given text or an empty string, never
                // BLANK. UpdateTerminal sends BLANK for the empty case instead.
                if (o.IncludeExclude != "")
                    mDatabase.AddInParameter(dbcommand, "IncludeExclude", DbType.String, o.IncludeExclude != string.Empty ? o.IncludeExclude : "BLANK");
                else
                    mDatabase.AddInParameter(dbcommand, "IncludeExclude", DbType.String, "");

                // For these fields an empty string is replaced with BLANK; null is not equal to
                // string.Empty and passes through as null.
                mDatabase.AddInParameter(dbcommand, "clDeliveryTrans", DbType.String, o.TransactionBeginWith != string.Empty ? o.TransactionBeginWith : "BLANK");
                mDatabase.AddInParameter(dbcommand, "clClientcode", DbType.String, o.ClientCode != string.Empty ? o.ClientCode : "BLANK");
                mDatabase.AddInParameter(dbcommand, "clCharacter", DbType.String, o.Character != string.Empty ? o.Character : "BLANK");
                mDatabase.AddInParameter(dbcommand, "clAppeared", DbType.String, o.AppearanceString != string.Empty ? o.AppearanceString : "BLANK");
                mDatabase.AddInParameter(dbcommand, "clDelCls", DbType.String, o.DeliveryClientCode != string.Empty ? o.DeliveryClientCode : "BLANK");
                if (o.PerticularProduct != "")
                    mDatabase.AddInParameter(dbcommand, "clProduct", DbType.String, o.PerticularProduct);
                else
                    mDatabase.AddInParameter(dbcommand, "clProduct", DbType.String, "");
                mDatabase.AddInParameter(dbcommand, "ProductDescription", DbType.String, o.ProductDescription);
                mDatabase.AddInParameter(dbcommand, "leftChar", DbType.Double, o.LeftChar);
                mDatabase.AddInParameter(dbcommand, "rightChar", DbType.Decimal, o.RightChar);
                // An empty ProClientCode is sent as B, not BLANK.
                mDatabase.AddInParameter(dbcommand, "procl_Code", DbType.String, o.ProClientCode != string.Empty ? o.ProClientCode : "B");
                int iresult = mDatabase.ExecuteNonQuery(dbcommand);
                returnresult = "Success";
            }
            catch (Exception e)
            {
                // The message becomes the return value, so callers must compare the result with
                // Success to detect failure.
                returnresult = e.Message;
            }
            finally
            {
                if (dbcommand != null)
                    dbcommand.Dispose();
            }
            return returnresult;
        }

        /// <summary>
        /// Modifies a terminal through PRC_UPDATETERMINAL with the same parameters as
        /// InsertTerminal, but IntenalTerminal and PerticularProduct pass through unchanged and an
        /// empty IncludeExclude becomes BLANK.
        /// </summary>
        public String UpdateTerminal(TerminalEntity o)
        {
            String returnresult = null;
            DbCommand dbcommand = null;
            try
            {
                string vOptTopic;
                int vOptCode;
                vOptTopic = "Terminal Code:" + o.Exchange + ",Terminal Name:" + o.TerminalName + ",Client Code" + o.ClientCode + " Modified";
                vOptCode = 1218;
                // The history entry is logged with the action text ADD, as in the insert and
                // delete methods; only its topic says Modified.
                new dalLDClassLibrary(_CurrentUser).OptionHistory("TERMINAL", vOptTopic, vOptCode, "ADD", "", "", 0, true);
                dbcommand = mDatabase.GetStoredProcCommand("PRC_UPDATETERMINAL");
                mDatabase.AddInParameter(dbcommand, "cFirmNumber", DbType.String, o.FirmNumber);
                mDatabase.AddInParameter(dbcommand, "tcexchange", DbType.String, o.Exchange);
                mDatabase.AddInParameter(dbcommand, "tcterminalcode", DbType.String, o.TerminalName);
                mDatabase.AddInParameter(dbcommand, "tcterminalname", DbType.String, o.IntenalTerminal);
                mDatabase.AddInParameter(dbcommand, "IncludeExclude", DbType.String, o.IncludeExclude != string.Empty ? o.IncludeExclude : "BLANK");
                mDatabase.AddInParameter(dbcommand, "clDeliveryTrans", DbType.String, o.TransactionBeginWith != string.Empty ? o.TransactionBeginWith : "BLANK");
                mDatabase.AddInParameter(dbcommand, "clClientcode", DbType.String, o.ClientCode != string.Empty ? o.ClientCode : "BLANK");
                mDatabase.AddInParameter(dbcommand, "clCharacter", DbType.String, o.Character != string.Empty ? o.Character : "BLANK");
                mDatabase.AddInParameter(dbcommand, "clAppeared", DbType.String, o.AppearanceString != string.Empty ? o.AppearanceString : "BLANK");
                mDatabase.AddInParameter(dbcommand, "clDelCls", DbType.String, o.DeliveryClientCode != string.Empty ? o.DeliveryClientCode : "BLANK");
                mDatabase.AddInParameter(dbcommand, "clProduct", DbType.String, o.PerticularProduct);
                mDatabase.AddInParameter(dbcommand, "ProductDescription", DbType.String, o.ProductDescription);
                mDatabase.AddInParameter(dbcommand, "leftChar", DbType.Double, o.LeftChar);
                mDatabase.AddInParameter(dbcommand, "rightChar", DbType.Decimal, o.RightChar);
                mDatabase.AddInParameter(dbcommand, "procl_Code", DbType.String, o.ProClientCode != string.Empty ? o.ProClientCode : "B");
                int iresult = mDatabase.ExecuteNonQuery(dbcommand);
                returnresult = "Success";
            }
            catch (Exception e)
            {
                returnresult = e.Message;
            }
            finally
            {
                if (dbcommand != null)
                    dbcommand.Dispose();
            }
            return returnresult;
        }

        /// <summary>
        /// Deletes through PRC_DELETETERMINAL, identified only by firm, exchange and TerminalName;
        /// the other TerminalEntity values appear just in the history topic.
        /// </summary>
        public String DeleteTerminal(TerminalEntity o)
        {
            String returnresult = null;
            DbCommand dbcommand = null;
            try
            {
                string vOptTopic;
                int vOptCode;
                vOptTopic = "Terminal Code:" + o.Exchange + ",Terminal Name:" + o.TerminalName + ",Client Code" + o.ClientCode + " Deleted";
                vOptCode = 1218;
                new dalLDClassLibrary(_CurrentUser).OptionHistory("TERMINAL", vOptTopic, vOptCode, "ADD", "", "", 0, true);
                dbcommand = mDatabase.GetStoredProcCommand("PRC_DELETETERMINAL");
                mDatabase.AddInParameter(dbcommand, "cFirmNumber", DbType.String, o.FirmNumber);
                mDatabase.AddInParameter(dbcommand, "tcexchange", DbType.String, o.Exchange);
                mDatabase.AddInParameter(dbcommand, "tcterminalcode", DbType.String, o.TerminalName);
                int iresult = mDatabase.ExecuteNonQuery(dbcommand);
                returnresult = "Success";
            }
            catch (Exception e)
            {
                returnresult = e.Message;
            }
            finally
            {
                if (dbcommand != null)
                    dbcommand.Dispose();
            }
            return returnresult;
        }

        /// <summary>
        /// Reads client security data from dalLDClassLibrary with fixed arguments; the empty
        /// finally lets any exception through unchanged.
        /// </summary>
        public DataTable getClientForDeletion()
        {
            DataTable dtProceed = null;
            try
            {
                dtProceed = objldclass.getClientSecurity(1, 1, "", 1, "", true, 3, "");

                return dtProceed;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Builds one query chosen by tcoptname and returns its rows from objldDB.Ld_Datatable.
        /// tcterminalcode is the lookup key whose meaning depends on the option: unique serial
        /// number, call-level category, client code, e-sign URL or terminal code. lnRecNo adds a
        /// record-number filter in some branches.
        /// </summary>
        public DataTable getTerm(string tcterminalcode, double lnRecNo, string tcoptname)
        {
            string lcsql = string.Empty;
            string tcvoucherno = string.Empty;
            DataTable dt = new DataTable();
            try
            {
                // Options are matched as exact, case-sensitive strings, spelling and spacing
                // included; an unmatched value falls through to the terminal URL query at the end.
                if (tcoptname == "RMSDEIRECT -RMS CATEGORY DETAILS")
                {
                    lcsql = "select m#firmnumber tcfirmnumber,t#finyr tcfinyr,t#unqsrno tcunqsrno,t#trexno tctrexno,t#exrefftno tcexrefftno,t#cpan tccpan,t#cclientcode tccclientcode";
                    lcsql = lcsql + @",t#cclientname tccclientname,t#ccomproocop tcccomproocop,t#cclientucc tccclientucc,t#tfromdate tctfromdate";
                    lcsql = lcsql + @",t#ttodate tcttodate,t#cofficecode tccofficecode,t#ccasteraisingid tcccasteraisingid,t#ccasterlodgingid tccasterlodgingid";
                    lcsql = lcsql + @",t#cmarketsrtype tcmarketsrtype,t#cmarketbatkey tcmarketbatkey,t#cseriesfromto tcseriesfromto,t#ctokenfromto tctokenfromto";
                    lcsql = lcsql + @",t#cterminalno tcterminalno,t#dreceiptdate tcdreceiptdate,t#dreceivedfromdate tcdreceivedfromdate,t#dreceivedtodate tcdreceivedtodate";
                    lcsql = lcsql + @",t#stransstatus tcstransstatus,t#sreceiptstatus tcsreceiptstatus,t#semailid tcsemailid,t#dcloserdate tcdcloserdate";
                    lcsql = lcsql + @",t#tcloserdate tctcloserdate,t#cypename tccypename,t#crecweddingname tccrecweddingname,t#ccustodianname tccustodianname";
                    lcsql = lcsql + @",t#cisinno tccisinno,t#nprevquantity tcnprevquantity,t#cpoa tccpoa,t#npoaquantity tcnpoaquantity";
                    lcsql = lcsql + @",t#cchequeno tccchequeno,t#nchequeammount tcnchequeammount,t#ddatofreceipt tcddatofreceipt,t#coldchequeno tccoldchequeno";
                    lcsql = lcsql + @",t#dolddate tcdolddate,t#cremarks tccremarks,t#tsavedate tctsavedate,t#tloginname tctloginname";
                    lcsql = lcsql + @",t#nserialno tcnserialno,t#csremarks tccsremarks,t#dsremdate tcdsremdate,t#tsravedate tctsravedate";
                    lcsql = lcsql + @",t#tsloginname tctsloginname,t#ndeleted tcndeleted,t#cstatus tccstatus,t#cpriority tccpriority,t#s1 tcs1";
                    lcsql = lcsql + @",t#s2 tcs2,t#s3 tcs3,t#s4 tcs4,t#s5 tcs5,t#d1 tcd1,t#d2 tcd2,t#n1 tcn1,t#n2 tcn2";
                    lcsql = lcsql + @",t#tcalminpaidstatus tctcalminpaidstatus,t#dcalpostingdate tcdcalpostingdate,t#napprovalstatus tcnapprovalstatus";
                    lcsql = lcsql + @",t#lapprovedby tclapprovedby,t#dapprovedon tcdapprovedon,t#tapprovedtime tctapprovedtime,t#batch_no tcbatch_no";
                    lcsql = lcsql + @",t#cmargin tccmargin,t#crmsaccount tccrmsaccount,t#cauditid tccauditid,t#cterminalid tccterminalid";
                    lcsql = lcsql + @",t#nsalecrossseg tcnsalecrossseg,t#ntrexno tcntrexno,t#cbatchno tccbatchno,t#ttotalquantity tcttotalquantity";
                    lcsql = lcsql + @",t#talphachar tctalphachar,t#cpostcharges tccpostcharges,t#csign tccsign,t#cintersettle tccintersettle";
                    lcsql = lcsql + @",t#ddate tcddate,t#cexpiry tccexpiry,t#cterminalgenerated tccterminalgenerated,t#destroyercheck tcdestroyercheck";
                    lcsql = lcsql + @",t#deletionflag tcdeletionflag,t#processflag tcprocessflag,t#dprocessdate tcdprocessdate,t#dprocesstime tcdprocesstime";
                    lcsql = lcsql + @",t#prefillindexcheck tcprefillindexcheck,t#cauditby tccauditby,t#nsortno_seqno lnsortno_seqno,t#titurnover tctitturnover";
                    lcsql = lcsql + @",t#proclientname tcproclientname,t#delclientname tcdelclientname,clpan clpan,pclpan pclpan,dclpan dclpan from ";
                    // Rows come from vwrmscatinformation for objldDB's firm; three left joins on
                    // concatenated firm and client texts add clpan, pclpan and dclpan, and the
                    // final filter matches t#unqsrno exactly.
                    lcsql = lcsql + @"(select * from vwrmscatinformation where m#firmnumber='" + objldDB.gcFirmnumber + @"')x";
                    lcsql = lcsql + @" left outer join (Select distinct m#firmnumber||m#clientcode as clpan  from maccount";
                    lcsql = lcsql + @" left outer join msetup on p#clientcode = m#clientcode";
                    lcsql = lcsql + @" ) ms on clpan = t#cclientcode||t#comproocop left outer join ( Select distinct m#firmnumber||p#clientname as pclpan from maccount";
                    lcsql = lcsql + @" left outer join msetup on p#clientcode=m#clientcode) mr on pclpan=t#ccomproocop||t#proclientname";
                    lcsql = lcsql + @" left outer join ( Select distinct m#firmnumber||p#clientname as dclpan  from maccount   left outer join msetup on p#clientcode = m#clientcode";
                    lcsql = lcsql + @") mn on dclpan=t#ccocop||t#delclientname";
                    lcsql = lcsql + @" where t#unqsrno='" + EscapeSql(tcterminalcode) + @"'";
                }
                else if (tcoptname == "RMNOVEL DIRECT -RMS CATEGORY DETAILS")
                {
                    lcsql = "select m#firmnumber tcfirmnumber,t#finyr tcfinyr,t#unqsrno tcunqsrno,t#trexno tctrexno,t#exrefftno tcexrefftno,t#cpan tccpan,t#cclientcode tccclientcode";
                    lcsql = lcsql + @",t#cclientname tccclientname,t#ccomproocop tcccomproocop,t#cclientucc tccclientucc,t#tfromdate tctfromdate";
                    lcsql = lcsql + @",t#ttodate tcttodate,t#cofficecode tccofficecode,t#ccasteraisingid tcccasteraisingid,t#ccasterlodgingid tccasterlodgingid";
                    lcsql = lcsql + @",t#cmarketsrtype tcmarketsrtype,t#cmarketbatkey tcmarketbatkey,t#cseriesfromto tcseriesfromto,t#ctokenfromto tctokenfromto";
                    lcsql = lcsql + @",t#cterminalno tcterminalno,t#dreceiptdate tcdreceiptdate,t#dreceivedfromdate tcdreceivedfromdate,t#dreceivedtodate tcdreceivedtodate";
                    lcsql = lcsql + @",t#stransstatus tcstransstatus,t#sreceiptstatus tcsreceiptstatus,t#semailid tcsemailid,t#dcloserdate tcdcloserdate";
                    lcsql = lcsql + @",t#tcloserdate tctcloserdate,t#cypename tccypename,t#crecweddingname tccrecweddingname,t#ccustodianname tccustodianname";
                    lcsql = lcsql + @",t#cisinno tccisinno,t#nprevquantity tcnprevquantity,t#cpoa tccpoa,t#npoaquantity tcnpoaquantity";
                    lcsql = lcsql + @",t#cchequeno tccchequeno,t#nchequeammount tcnchequeammount,t#ddatofreceipt tcddatofreceipt,t#coldchequeno tccoldchequeno";
                    lcsql = lcsql + @",t#dolddate tcdolddate,t#cremarks tccremarks,t#tsavedate tctsavedate,t#tloginname tctloginname";
                    lcsql = lcsql + @",t#nserialno tcnserialno,t#csremarks tccsremarks,t#dsremdate tcdsremdate,t#tsravedate tctsravedate";
                    lcsql = lcsql + @",t#tsloginname tctsloginname,t#ndeleted tcndeleted,t#cstatus tccstatus,t#cpriority tccpriority,t#s1 tcs1";
                    lcsql = lcsql + @",t#s2 tcs2,t#s3 lcs3,t#s4 tcs4,t#s5 tcs5,t#d1 tcd1,t#d2 tcd2,t#n1 tcn1,t#n2 tcn2";
                    lcsql = lcsql + @",t#tcalminpaidstatus tctcalminpaidstatus,t#dcalpostingdate tcdcalpostingdate,t#napprovalstatus tcnapprovalstatus";
                    lcsql = lcsql + @",t#lapprovedby tclapprovedby,t#dapprovedon tcdapprovedon,t#tapprovedtime tctapprovedtime,t#batch_no tcbatch_no";
                    lcsql = lcsql + @",t#cmargin tccmargin,t#crmsaccount tccrmsaccount,t#cauditid tccauditid,t#cterminalid tccterminalid";
                    lcsql = lcsql + @",t#nsalecrossseg tcnsalecrossseg,t#ntrexno tcntrexno,t#cbatchno tccbatchno,t#ttotalquantity tcttotalquantity";
                    lcsql = lcsql + @",t#talphachar tctalphachar,t#cpostcharges tccpostcharges,t#csign tccsign,t#cintersettle tccintersettle";
                    lcsql = lcsql + @",t#ddate tcddate,t#cexpiry tccexpiry,t#cterminalgenerated tccterminalgenerated,t#destroyercheck tcdestroyercheck";
                    lcsql = lcsql + @",t#deletionflag tcdeletionflag,t#processflag tcprocessflag,t#dprocessdate tcdprocessdate,t#dprocesstime tcdprocesstime";
                    lcsql = lcsql + @",t#prefillindexcheck tcprefillindexcheck,t#cauditby tccauditby,t#nsortno_seqno lnsortno_seqno,t#titurnover tctitturnover";
                    lcsql = lcsql + @",t#proclientname tcproclientname,t#delclientname tcdelclientname from ";
                    // This option ignores tcterminalcode and lnRecNo and has no firm filter,
                    // returning every row of vwrmscatinformation with the same column list minus
                    // the three joined texts.
                    lcsql = lcsql + @"(select * from vwrmscatinformation)x";
                }
                else if (tcoptname == "RMSCPSE RMS CATEGORY ENTRY")
                {
                    lcsql = "select ";
                    lcsql = lcsql + @"m#firmnumber tcfirmnumber,";
                    lcsql = lcsql + @"t#calllevelcategory tccalllevelcategory,";
                    lcsql = lcsql + @"t#nproductcode,";
                    lcsql = lcsql + @"t#cusergrp tcusercategory,";
                    lcsql = lcsql + @"t#cuccgrp tccuccategory,";
                    lcsql = lcsql + @"t#nexposure tnexposure,";
                    lcsql = lcsql + @"t#nbillinglimit tnbillinglimit,";
                    lcsql = lcsql + @"t#nturnoverlimit tnturnoverlimit,";
                    lcsql = lcsql + @"t#nexpder tnexpder,";
                    lcsql = lcsql + @"t#nboth tnboth,";
                    lcsql = lcsql + @"t#nincentiverate tnincentiverate,";
                    lcsql = lcsql + @"t#naccountopening tnaccountopening,";
                    lcsql = lcsql + @"t#naccountopeningcross tnaccountopeningcross,";
                    lcsql = lcsql + @"t#nsection10 tnsection10,";
                    lcsql = lcsql + @"t#nposttomargipair tnposttomargipair,";
                    lcsql = lcsql + @"t#nprofit tnprofit,";
                    lcsql = lcsql + @"t#noldorderloss tnoldorderloss,";
                    lcsql = lcsql + @"t#nadjustment tnadjustment,";
                    lcsql = lcsql + @"t#ndeposit tndeposit,";
                    lcsql = lcsql + @"t#ndeliverymargin tndeliverymargin,";
                    lcsql = lcsql + @"t#npayout tnpayout,";
                    lcsql = lcsql + @"t#nmarketsale tnmarketsale,";
                    lcsql = lcsql + @"t#ncommission tncommission,";
                    lcsql = lcsql + @"t#ntrademarg tntrademarg,";
                    lcsql = lcsql + @"t#ndpcmarg tndpcmarg,";
                    lcsql = lcsql + @"t#nlibor tnlibor,";
                    lcsql = lcsql + @"t#nfuturesmex tnfuturesmex,";
                    lcsql = lcsql + @"t#nfuturesncdex tnfuturesncdex,";
                    lcsql = lcsql + @"p#clccategory aclcategory,";
                    lcsql = lcsql + @"p#cuccategory acucategory,";
                    lcsql = lcsql + @"p#ciupcategory aciupcategory,";
                    lcsql = lcsql + @"p#cciupcategory acciupcategory,";
                    lcsql = lcsql + @"t#aclcategory aum,";
                    lcsql = lcsql + @"t#nsrno tnsrno,";
                    lcsql = lcsql + @"t#assignfrom assignfrom,";
                    lcsql = lcsql + @"t#assignto assignto";
                    lcsql = lcsql + @" from ";
                    // The key is applied even when blank or 0; an empty value compares with '',
                    // which Oracle treats as null, so no rows match.
                    lcsql = lcsql + @"(select * from vwrmscpseinformation where m#firmnumber='" + objldDB.gcFirmnumber + @"' and t#calllevelcategory='" + EscapeSql(tcterminalcode) + @"' )x";

                }
                else if (tcoptname == "RMSDEIRECT -RMS CHILD CATEGORY DETAILS")
                {
                    lcsql = @"select m#firmnumber tcfirmnumber,t#calllevelcategory tccalllevelcategory,t#NPRODUCTCODE tcnproductcode,t#CCHILDLEVELCATEGORY tccchildlevelcategory
    ,t#CUCCCATEGORY tccuccategory,t#NEXPOSURELIMIT tcnexposurelimit,t#NTURNOVERLIMIT tcnturnoverlimit,t#NGROSSEXPOSUREDERLIMIT tcngrossexposuderlimit
    ,t#NCOMBINEDLIMIT tcncombinedlimit,t#CSEGMENT tccsegment,t#NDELETED tcndeleted,t#CAUDITID tccauditid,t#NSRNO tcnsrno,t#PANGIR pangir from ";
                    lcsql = lcsql + @"(select * from vwrmschildcatinformation where m#firmnumber='" + objldDB.gcFirmnumber + @"'";
                    lcsql = lcsql + @")x";
                    lcsql = lcsql + @" where 1=1";
                    // A blank or 0 key means no key filter, so all rows of the firm's view are
                    // returned.
                    if (!string.IsNullOrWhiteSpace(tcterminalcode) && tcterminalcode != "0")
                        lcsql = lcsql + @" and t#calllevelcategory='" + EscapeSql(tcterminalcode) + @"'";
                    // lnRecNo is concatenated through double.ToString, so 12 adds and lkey = 12;
                    // zero or a negative value adds nothing.
                    if (lnRecNo > 0)
                        lcsql = lcsql + " and lkey = " + lnRecNo + "";
                }
                else if (tcoptname == "RMSDEIRECT -RMS CLIENT DETAILS")
                {
                    lcsql = "select m#firmnumber tcfirmnumber,m#clientcode tcclientcode,nsrno tcnsrno";
                    lcsql = lcsql + " from vwrmsclientinformation";
                    lcsql = lcsql + " where m#firmnumber='" + objldDB.gcFirmnumber + "'";
                    if (!string.IsNullOrWhiteSpace(tcterminalcode) && tcterminalcode != "0")
                        lcsql = lcsql + " and m#clientcode='" + EscapeSql(tcterminalcode) + "'";
                    if (lnRecNo > 0)
                        lcsql = lcsql + " and nsrno = " + lnRecNo + "";
                }
                else if (tcoptname == "ESIGN -URL DETAILS")
                {
                    lcsql = "select m#firmnumber tcfirmnumber,curl tcurl,cclientcode tcclientcode,cclientname tcclientname";
                    lcsql = lcsql + ",cusername tcusername,cbankurl tcbankurl,cdownloaddocresponceurl tcdownloaddocresponceurl";
                    lcsql = lcsql + ",ccancelesignresponceurl tccancelesignresponceurl from esignurl";
                    // The e-sign URL query has no firm filter; with a blank or 0 key it returns
                    // every row of esignurl.
                    if (!string.IsNullOrWhiteSpace(tcterminalcode) && tcterminalcode != "0")
                    {
                        lcsql = lcsql + " where";
                        lcsql = lcsql + " curl='" + EscapeSql(tcterminalcode) + "'";
                    }
                }
                else
                {
                    lcsql = "select x.m#firmnumber tcfirmnumber,x.cterminalcode tcterminalcode";
                    lcsql = lcsql + " from terminalurl x";
                    // The same firm number appears twice in the IN list, so the test equals a
                    // plain comparison with gcFirmnumber.
                    lcsql = lcsql + " where x.m#firmnumber in ('" + objldDB.gcFirmnumber + "'";
                    lcsql = lcsql + ",'" + objldDB.gcFirmnumber + "')";
                    if (!string.IsNullOrWhiteSpace(tcterminalcode) && tcterminalcode != "0")
                        lcsql = lcsql + " and x.cterminalcode='" + EscapeSql(tcterminalcode) + "'";
                    if (lnRecNo > 0)
                        lcsql = lcsql + " and lkey = " + lnRecNo + "";
                }
                // Ld_Datatable reports trouble through gcErrormessage; when ErrorHelper.HasError
                // accepts that text it is thrown as a new Exception, which the catch below sees
                // and throws again in the same form.
                dt = objldDB.Ld_Datatable(lcsql);
                string errormessage = string.Empty;
                errormessage = objldDB.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                    throw new Exception(errormessage);
            }
            catch (Exception c)
            {
                // Every exception ends here. If gcErrormessage holds an error it is thrown again;
                // otherwise the exception is dropped and the empty DataTable created at the start
                // is returned.
                string errormessage = string.Empty;
                errormessage = objldDB.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                    throw new Exception(errormessage);
            }
            return dt;
        }

        /// <summary>
        /// Saves data for the option named by tcoptname, with the first letter of tcUseraction
        /// choosing insert (A), delete (D) or e-sign update (E). Returns Success, or rolls back the
        /// Oracle transaction and throws a new Exception carrying only the message.
        /// </summary>
        public string setTerm(TerminalEntity o, string tcUseraction, string tcoptname, generalsplitmodify splitmodify)
        {
            string lcSql = string.Empty;
            DataTable dtemp = new DataTable();
            OracleTransaction tran = null;
            // The transaction and its command are opened before the try, so a failure here reaches
            // the caller without the rollback below.
            tran = objldDB.gcConn.BeginTransaction();
            OracleCommand Cmd = objldDB.gcConn.CreateCommand();
            Cmd.CommandType = CommandType.Text;
            DbCommand dbCommand = null;
            string tnolddkbva = string.Empty;
            Cmd.Transaction = tran;
            string lcsql1 = string.Empty;
            try
            {
                if (tcoptname == "RMSDEIRECT -RMS CATEGORY DETAILS")
                {
                    // This branch calls prc_getsplitclientid through mDatabase; Cmd is the only
                    // command bound to tran, so the commit that follows ends a transaction in
                    // which no statement of this branch ran.
                    dbCommand = mDatabase.GetStoredProcCommand("prc_getsplitclientid");
                    mDatabase.AddInParameter(dbCommand, "cFirmNumber", DbType.String, _CurrentUser.FirmNumber);
                    // Only the first four characters of FinancialYear are sent; a shorter value
                    // throws ArgumentOutOfRangeException.
                    mDatabase.AddInParameter(dbCommand, "pcFinYear", DbType.String, _CurrentUser.FinancialYear.Substring(0, 4));
                    // Blank text values, null included, are sent as BLANK, so the procedure never
                    // receives an empty string for them.
                    mDatabase.AddInParameter(dbCommand, "pcClientCode", DbType.String, string.IsNullOrWhiteSpace(splitmodify.CLIENTCODE) ? "BLANK" : splitmodify.CLIENTCODE);
                    mDatabase.AddInParameter(dbCommand, "pcFName", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.CFATHERHUSBANDNAME) ? splitmodify.CFATHERHUSBANDNAME : "BLANK");
                    // A numeric value is sent when its ToString text is not blank, otherwise 0.
                    mDatabase.AddInParameter(dbCommand, "pcIncome", DbType.Int64, !string.IsNullOrWhiteSpace(splitmodify.CINCOME.ToString()) ? splitmodify.CINCOME : 0);
                    mDatabase.AddInParameter(dbCommand, "pcNetWorth", DbType.Int64, !string.IsNullOrWhiteSpace(splitmodify.NNETWORTH.ToString()) ? splitmodify.NNETWORTH : 0);
                    // Only the first character of CGENDER is sent, so Male becomes M; blank text
                    // becomes BLANK.
                    mDatabase.AddInParameter(dbCommand, "pcGender", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.CGENDER) && !string.IsNullOrWhiteSpace(splitmodify.CGENDER.Substring(0, 1)) ? splitmodify.CGENDER.Substring(0, 1) : "BLANK");
                    mDatabase.AddInParameter(dbCommand, "pcPMagDt", DbType.DateTime, splitmodify.DDATEOFBIRTH);
                    mDatabase.AddInParameter(dbCommand, "pcNISDN", DbType.Int64, !string.IsNullOrWhiteSpace(splitmodify.nisdnumber.ToString()) ? splitmodify.nisdnumber : 0);
                    mDatabase.AddInParameter(dbCommand, "pcTel", DbType.String, !string.IsNullOrWhiteSpace(splitmodify._Telphone1cor) ? splitmodify._Telphone1cor : "BLANK");
                    mDatabase.AddInParameter(dbCommand, "pcUccReqd", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.CUCCSERVICEREQUIRED) ? splitmodify.CUCCSERVICEREQUIRED : "BLANK");
                    mDatabase.AddInParameter(dbCommand, "pcRefCd", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.icreferredcode) ? splitmodify.icreferredcode : "BLANK");
                    mDatabase.AddInParameter(dbCommand, "pcUccCat", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.CUCCCLIENTCATEGORY) ? splitmodify.CUCCCLIENTCATEGORY : "BLANK");
                    mDatabase.AddInParameter(dbCommand, "pcOccp", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.COCCUPATION) ? splitmodify.COCCUPATION : "BLANK");
                    mDatabase.AddInParameter(dbCommand, "pcMaritalStatus", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.CMARITALSTATUS) ? splitmodify.CMARITALSTATUS : "BLANK");
                    mDatabase.AddInParameter(dbCommand, "pcNationalityCode", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.CNATIONALITYCODE) ? splitmodify.CNATIONALITYCODE : "BLANK");
                    mDatabase.AddInParameter(dbCommand, "pcUidNo", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.PANGIR) ? splitmodify.PANGIR : "BLANK");
                    mDatabase.AddInParameter(dbCommand, "pcUIDAI", DbType.String, !string.IsNullOrWhiteSpace(splitmodify.CUNIQUEIDENTIFICATION) ? splitmodify.CUNIQUEIDENTIFICATION : "BLANK");
                    mDatabase.ExecuteNonQuery(dbCommand);
                    tran.Commit();
                }
                else if (tcoptname == "RMSCPSE RMS CATEGORY ENTRY")
                {
                    // Three updates run in one transaction: the firm's rmschildcat row for
                    // CLIENTCODE gets the family, dealer and related codes, with its CLIENTCODE
                    // column set to SUBGROPCODE, then rmscat gets CREFERREDBY and
                    // POSTMARGINTOMARGINACCOUNT in two separate statements that still match on
                    // CLIENTCODE. All commit together, or all are rolled back on failure.
                    lcsql1 = "Update rmschildcat set ";
                    lcsql1 = lcsql1 + "CFATHERHUSBANDNAME='" + EscapeSql(splitmodify.FAMILY) + "',";
                    lcsql1 = lcsql1 + "CLIENTCODE='" + EscapeSql(splitmodify.SUBGROPCODE) + "',";
                    lcsql1 = lcsql1 + "DEALERCODE='" + EscapeSql(splitmodify.DEALERCODE) + "',";
                    lcsql1 = lcsql1 + "CTEAMLEADER='" + EscapeSql(splitmodify.CTEAMLEADER) + "',";
                    lcsql1 = lcsql1 + "CINTRODUCERCODE='" + EscapeSql(splitmodify.CINTRODUCERCODE) + "',";
                    lcsql1 = lcsql1 + "CRELATIONSHIPCODE='" + EscapeSql(splitmodify.CRELATIONSHIPCODE) + "',";
                    lcsql1 = lcsql1 + "CINVESTORGROUP='" + EscapeSql(splitmodify.CINVESTORGROUP) + "',";
                    lcsql1 = lcsql1 + "CCURDEALERCODE='" + EscapeSql(splitmodify.CCURDEALERCODE) + "'";
                    lcsql1 = lcsql1 + " where m#firmnumber='" + objldDB.gcFirmnumber + "'";
                    lcsql1 = lcsql1 + " and m#clientcode='" + EscapeSql(splitmodify.CLIENTCODE) + "'";
                    Cmd.CommandText = lcsql1;
                    int iresult = Cmd.ExecuteNonQuery();
                    lcsql1 = "Update rmscat set";
                    lcsql1 = lcsql1 + " CREFERREDBY='" + EscapeSql(splitmodify.CREFERREDBY) + "'";
                    lcsql1 = lcsql1 + " where m#firmnumber='" + objldDB.gcFirmnumber + "'";
                    lcsql1 = lcsql1 + " and m#clientcode='" + EscapeSql(splitmodify.CLIENTCODE) + "'";
                    Cmd.CommandText = lcsql1;
                    Cmd.ExecuteNonQuery();
                    lcsql1 = "Update rmscat set";
                    lcsql1 = lcsql1 + " POSTMARGINTOMARGINACCOUNT ='" + EscapeSql(splitmodify.CPOSTMARGINTOMARGINACCOUNT) + "'";
                    lcsql1 = lcsql1 + " where m#firmnumber='" + objldDB.gcFirmnumber + "'";
                    lcsql1 = lcsql1 + " and m#clientcode='" + EscapeSql(splitmodify.CLIENTCODE) + "'";
                    Cmd.CommandText = lcsql1;
                    int iresult1 = Cmd.ExecuteNonQuery();
                    tran.Commit();
                    Cmd.Dispose();
                    Cmd = null;
                    tran.Dispose();
                    tran = null;
                }
                else if (tcoptname == "RMSDEIRECT -RMS CHILD CATEGORY DETAILS")
                {
                    // History is logged before any change is made.
                    new dalLDClassLibrary(_CurrentUser).OptionHistory("RMS", "RMS Child Category Client", 2841, "ADD", "", "", 0, true);
                    // Substring(0, 1) throws on an empty tcUseraction and a null one throws
                    // NullReferenceException; both end in the catch, which rolls back and
                    // rethrows. Any letter other than A or D leaves lcsql1 empty when it is
                    // executed.
                    if (tcUseraction.Substring(0, 1) == "A")
                    {
                        lcsql1 = "select * from rmsclient where m#firmnumber='" + _CurrentUser.FirmNumber + "'";
                        lcsql1 = lcsql1 + " and m#clientcode='" + EscapeSql(o._ClientCode) + "'";
                        Cmd.CommandText = lcsql1;
                        // For A, rmsclient is first read into dtemp on objldDB's connection; the
                        // insert statement then replaces lcsql1 before anything runs through Cmd.
                        objldDB.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcsql1, objldDB.gcConn);
                        var iresult2 = objldDB.moDataadapter.Fill(dtemp);
                        lcsql1 = "insert into rmschildclient";
                        lcsql1 = lcsql1 + "(m#firmnumber,m#clientcode";
                        lcsql1 = lcsql1 + ") values(";
                        lcsql1 = lcsql1 + "'" + _CurrentUser.FirmNumber + "','" + EscapeSql(o._ClientCode) + "')";
                    }
                    else if (tcUseraction.Substring(0, 1) == "D")
                    {
                        lcsql1 = "delete from rmschildclient where m#firmnumber='" + _CurrentUser.FirmNumber + "'";
                        lcsql1 = lcsql1 + " and m#clientcode='" + EscapeSql(o._ClientCode) + "'";
                    }
                    // The single statement built above runs inside tran and is committed; Cmd and
                    // tran are then released and set to null.
                    Cmd.CommandText = lcsql1;
                    int iresult = Cmd.ExecuteNonQuery();
                    tran.Commit();
                    Cmd.Dispose();
                    Cmd = null;
                    tran.Dispose();
                    tran = null;
                }
                else if (tcoptname == "RMSDEIRECT -RMS CLIENT DETAILS")
                {
                    new dalLDClassLibrary(_CurrentUser).OptionHistory("RMS", "RMS Client Details", 9999, "ADD", "", "", 0, true);
                    if (tcUseraction.Substring(0, 1) == "A")
                    {
                        lcsql1 = "select * from rmsclient where m#firmnumber='" + _CurrentUser.FirmNumber + "'";
                        lcsql1 = lcsql1 + " and m#clientcode='" + EscapeSql(o._ClientCode) + "'";
                        Cmd.CommandText = lcsql1;
                        objldDB.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcsql1, objldDB.gcConn);
                        var iresult2 = objldDB.moDataadapter.Fill(dtemp);
                        lcsql1 = "insert into rmsclientdetail";
                        lcsql1 = lcsql1 + "(m#firmnumber,m#clientcode";
                        lcsql1 = lcsql1 + ") values(";
                        lcsql1 = lcsql1 + "'" + _CurrentUser.FirmNumber + "','" + EscapeSql(o._ClientCode) + "')";
                    }
                    else if (tcUseraction.Substring(0, 1) == "D")
                    {
                        lcsql1 = "delete from rmsclientdetail where m#firmnumber='" + _CurrentUser.FirmNumber + "'";
                        lcsql1 = lcsql1 + " and m#clientcode='" + EscapeSql(o._ClientCode) + "'";
                    }
                    Cmd.CommandText = lcsql1;
                    Cmd.ExecuteNonQuery();
                    tran.Commit();
                    Cmd.Dispose();
                    Cmd = null;
                    tran.Dispose();
                    tran = null;
                }
                else
                {
                    // Both the e-sign and the terminal URL options log history first, under
                    // different topics and codes.
                    if (tcoptname == "ESIGN -URL DETAILS")
                        new dalLDClassLibrary(_CurrentUser).OptionHistory("RMS", "Esign Url Details", 2881, "ADD", "", "", 0, true);
                    else
                        new dalLDClassLibrary(_CurrentUser).OptionHistory("RMS", "Terminal Url Details", 2698, "ADD", "", "", 0, true);
                    if (tcUseraction.Substring(0, 1) == "A")
                    {
                        if (tcoptname == "ESIGN -URL DETAILS")
                        {
                            lcsql1 = "insert into esignurl";
                            lcsql1 = lcsql1 + "(m#firmnumber,curl,cclientcode,cclientname,cusername,dentrydate";
                            lcsql1 = lcsql1 + ",cbankurl,cdownloaddocresponceurl,ccancelesignresponceurl";
                            lcsql1 = lcsql1 + ") values(";
                            // The e-sign insert stamps the entry date with Oracle's sysdate and
                            // records the current user name.
                            lcsql1 = lcsql1 + "'" + _CurrentUser.FirmNumber + "','" + EscapeSql(o.curl) + "','" + EscapeSql(o.ClientCode) + "','" + EscapeSql(o.ClientName) + "','";
                            lcsql1 = lcsql1 + EscapeSql(_CurrentUser.UserName) + "',sysdate,'" + EscapeSql(o.cbankurl) + "','" + EscapeSql(o.cdownloaddocresponceurl) + "','";
                            lcsql1 = lcsql1 + EscapeSql(o.ccancelesignresponceurl) + "')";
                        }
                        else
                        {
                            lcsql1 = "select * from terminalurl where m#firmnumber='" + _CurrentUser.FirmNumber + "'";
                            lcsql1 = lcsql1 + " and cterminalcode='" + EscapeSql(o.CTERMINALCODE) + "'";
                            Cmd.CommandText = lcsql1;
                            objldDB.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcsql1, objldDB.gcConn);
                            objldDB.moDataadapter.Fill(dtemp);
                            lcsql1 = "insert into terminalurl";
                            lcsql1 = lcsql1 + "(m#firmnumber,cterminalcode";
                            lcsql1 = lcsql1 + ") values(";
                            lcsql1 = lcsql1 + "'" + _CurrentUser.FirmNumber + "','" + EscapeSql(o.CTERMINALCODE) + "')";
                        }
                    }
                    else if (tcUseraction.Substring(0, 1) == "D")
                    {
                        if (tcoptname == "ESIGN -URL DETAILS")
                        {
                            lcsql1 = "delete from esignurl where m#firmnumber='" + _CurrentUser.FirmNumber + "'";
                            lcsql1 = lcsql1 + " and curl='" + EscapeSql(o.curl) + "'";
                        }
                        else
                        {
                            lcsql1 = "delete from terminalurl where m#firmnumber='" + _CurrentUser.FirmNumber + "'";
                            lcsql1 = lcsql1 + " and cterminalcode='" + EscapeSql(o.CTERMINALCODE) + "'";
                        }
                    }
                    else if (tcUseraction.Substring(0, 1) == "E")
                    {
                        // E always updates esignurl, whatever option reached this branch, matching
                        // by firm and curl and stamping sysdate and systimestamp.
                        lcsql1 = "update esignurl set";
                        lcsql1 = lcsql1 + " cclientcode='" + EscapeSql(o.ClientCode) + "',";
                        lcsql1 = lcsql1 + " cclientname='" + EscapeSql(o.ClientName) + "',";
                        lcsql1 = lcsql1 + " cusername='" + EscapeSql(_CurrentUser.UserName) + "',";
                        lcsql1 = lcsql1 + " dentrydate=sysdate,";
                        lcsql1 = lcsql1 + " tentrytime=systimestamp,";
                        lcsql1 = lcsql1 + " cbankurl='" + EscapeSql(o.cbankurl) + "',";
                        lcsql1 = lcsql1 + " cdownloaddocresponceurl='" + EscapeSql(o.cdownloaddocresponceurl) + "',";
                        lcsql1 = lcsql1 + " ccancelesignresponceurl='" + EscapeSql(o.ccancelesignresponceurl) + "'";
                        lcsql1 = lcsql1 + " where m#firmnumber='" + _CurrentUser.FirmNumber + "'";
                        lcsql1 = lcsql1 + " and curl='" + EscapeSql(o.curl) + "'";
                    }
                    Cmd.CommandText = lcsql1;
                    int iresult = Cmd.ExecuteNonQuery();
                    tran.Commit();
                    Cmd.Dispose();
                    Cmd = null;
                    tran.Dispose();
                    tran = null;
                }
                return "Success";
            }
            catch (Exception e)
            {
                // Rolls back only when tran is still set; the branches that dispose it also set it
                // to null. The new Exception keeps the message but not the original type or stack.
                if (tran != null)
                {
                    tran.Rollback();
                }
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Lists file settings from vwrmsfile for objldDB's firm together with rows whose firm is
        /// *ALL; CUSERACTION is always 0 in the result, and lnRecNo above 0 narrows to one lkey.
        /// </summary>
        public DataTable insertfilefetch(double lnRecNo)
        {
            string lcSql = string.Empty;
            string lcErrorMsg = string.Empty;
            DataTable dt = new DataTable();
            lcSql = lcSql + "select 0 CUSERACTION,t#exchcode exchcode,CIKEY bankkey,cbanklocation,fileformat,filedirectory,filename ";
            lcSql = lcSql + "from vwrmsfile";
            lcSql = lcSql + " where (firmnumber='" + objldDB.gcFirmnumber + "'";
            lcSql = lcSql + " or firmnumber='*ALL')";
            if (lnRecNo > 0)
            {
                lcSql = lcSql + " and lkey = " + lnRecNo + "";
            }
            dt = objldDB.Ld_Datatable(lcSql);
            lcErrorMsg = objldDB.gcErrormessage;
            // There is no catch here, so an exception from Ld_Datatable reaches the caller as it
            // is, while an error left in gcErrormessage is raised as a new Exception.
            if (ErrorHelper.HasError(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return dt;
        }

        /// <summary>
        /// Saves one file setting and returns Success or a text beginning with An error Occured.
        /// The RMNOVEL option deletes the operator's axfiletrans rows through the Oracle
        /// transaction; any other option sends the change to PRC_IUDRMSFILE through mDatabase.
        /// </summary>
        public string insertfiledirect(filedirectory filedirec, string UserAction)
        {
            string returnresult = null;
            string lcsql = string.Empty;
            OracleTransaction tran = null;
            tran = objldDB.gcConn.BeginTransaction();
            OracleCommand Cmd = objldDB.gcConn.CreateCommand();
            Cmd.Transaction = tran;
            DbCommand dbcommand = null;
            var result = 0;
            DataTable dtemp = new DataTable();
            try
            {

                if (filedirec.tcoptionname == "RMNOVEL DIRECT -RMS CATEGORY DETAILS")
                {
                    // Only D changes anything in this branch; other actions commit an empty
                    // transaction and still return Success.
                    if (UserAction == "D")
                    {
                        lcsql = "Delete from axfiletrans";
                        lcsql = lcsql + " where m#firmnumber='" + EscapeSql(filedirec.cFirmnumber) + "'";
                        lcsql = lcsql + " and CUSERNAME='" + EscapeSql(filedirec.tcoperator) + "'";
                        Cmd.CommandText = lcsql;
                        result = Cmd.ExecuteNonQuery();
                    }
                    tran.Commit();
                }
                else
                {
                    // Any action other than A, E or D leaves dbcommand null when it reaches
                    // ExecuteNonQuery below.
                    if (UserAction == "A" || UserAction == "E" || UserAction == "D")
                    {
                        dbcommand = mDatabase.GetStoredProcCommand("PRC_IUDRMSFILE");
                        // The action sent to the procedure is the first letter of
                        // filedirec.icuseraction, not the UserAction argument; a null or empty
                        // icuseraction throws and ends in the catch.
                        mDatabase.AddInParameter(dbcommand, "p_cuseraction", DbType.String, filedirec.icuseraction.Substring(0, 1));
                        mDatabase.AddInParameter(dbcommand, "p_cFirmNumber", DbType.String, _CurrentUser.FirmNumber);
                        // Text fields are right-padded with spaces to fixed widths of 40, 4, 2, 10
                        // and 15; PadRight never shortens, so exchange AB becomes AB plus two
                        // spaces while longer values pass whole. A null field throws
                        // NullReferenceException.
                        mDatabase.AddInParameter(dbcommand, "p_cFileType", DbType.String, filedirec.cFiletype.PadRight(40, ' '));
                        mDatabase.AddInParameter(dbcommand, "p_cExchcode", DbType.String, filedirec.cExchcode.PadRight(4, ' '));
                        mDatabase.AddInParameter(dbcommand, "p_cBooktypecode", DbType.String, filedirec.cBooktypecode.PadRight(2, ' '));
                        mDatabase.AddInParameter(dbcommand, "p_cfiledirectory", DbType.String, filedirec.cfiledirectory);
                        mDatabase.AddInParameter(dbcommand, "p_cfileName", DbType.String, filedirec.cfileName);
                        mDatabase.AddInParameter(dbcommand, "p_cbankcode", DbType.String, filedirec.cbankcode.PadRight(10, ' '));
                        mDatabase.AddInParameter(dbcommand, "p_cfileformat", DbType.String, filedirec.cfileformat.PadRight(15, ' '));
                    }
                    // Cmd is the only command bound to tran, so the commit below and any rollback
                    // cover none of the procedure's work.
                    var iresult = mDatabase.ExecuteNonQuery(dbcommand);
                    tran.Commit();
                }
                returnresult = "Success";
            }
            catch (Exception e)
            {
                // The error text is returned rather than thrown, after the rollback.
                returnresult = "An error Occured " + e.Message;
                tran.Rollback();
            }
            finally
            {
                if (dbcommand != null)
                    dbcommand.Dispose();
                // Cmd and tran are disposed on every path, after the commit or rollback above.
                Cmd.Dispose();
                tran.Dispose();
            }
            return returnresult;
        }

        /// <summary>
        /// Returns a lookup table chosen by rmscat.tcoptname: receipt details for RMS category,
        /// products for the RMS engine, or included incentive masters of the user's firm otherwise.
        /// Errors follow the same gcErrormessage pattern as getTerm.
        /// </summary>
        public DataTable getrmscatlookup(rmscatlookup rmscat)
        {
            DataTable dt = new DataTable();
            string lcErrorMsg = string.Empty;
            string lcsql = string.Empty;
            try
            {
                if (rmscat.tcoptname == "RMSDEIRECT -RMS CATEGORY DETAILS")
                {
                    lcsql = @"select m#firmnumber tcfirmnumber,t#finyr tcfinyr,t#unqsrno tcunqsrno,t#clloginname tcclloginname,t#ccomproocop tcccomproocop
                             ,t#cclientname tccclientname,t#cclientcode tccclientcode,t#ccocop tcccocop,t#cdelclientname tccdelclientname from";
                    // The inner select groups by every selected column, which removes duplicate
                    // rows, and the outer filter needs both the unique serial number from
                    // tcreceiptno and the client UCC from tcoldchequeno to match.
                    lcsql = lcsql + @"(select M#FIRMNUMBER,M#CLIENTCODE,T#UNQSRNO,T#FINYR,T#CLLOGINNAME,T#CCOMPROOCOP,T#CCLIENTNAME,T#CCLIENTCODE,
                                        T#CCOCOP,T#CDELCLIENTNAME,T#CCLIENTUCC FROM VWRMSCATINFORMATION group by M#FIRMNUMBER,M#CLIENTCODE,T#UNQSRNO,T#FINYR,T#CLLOGINNAME,T#CCOMPROOCOP,
                                        T#CCLIENTNAME,T#CCLIENTCODE,T#CCOCOP,T#CDELCLIENTNAME,T#CCLIENTUCC) where t#unqsrno='" + EscapeSql(rmscat.tcreceiptno) + @"' and t#cclientucc='" + EscapeSql(rmscat.tcoldchequeno) + @"'";
                    lcsql = lcsql + @" order by 1";
                }
                else if (rmscat.tcoptname == "RMSENGINE")
                {
                    // For RMSENGINE, only the ADD, FILL and LINE states build a query; any other
                    // state leaves lcsql empty when it is passed to Ld_Datatable.
                    if (rmscat.userstate == "ADD" || rmscat.userstate == "FILL" || rmscat.userstate == "LINE")
                    {
                        // The right outer join keeps every vwrmscpseinformation row even when no
                        // product matches, leaving the product columns null.
                        lcsql = @"select m#firmnumber tcfirmnumber,t#calllevelcategory tccalllevelcategory,t#nproductcode,p#shortname,p#productname 
                            ,p#stormsaccountcode from mprodmast right outer join vwrmscpseinformation on t#nproductcode = p#cproductcode 
                            where m#firmnumber='" + _CurrentUser.FirmNumber + "'";
                    }
                }
                else
                {
                    lcsql = lcsql + @"Select M#FIRMNUMBER TCFIRMNUMBER,M#COMPCODE TCCCOMPCODE,M#CUSERCODE TCCUSERCODE,M#CINCENTIVETYPE TCCINCENTIVETYPE,M#CMARKET TCCMARKET
                            ,M#SREMARK TCSREMARK,M#DFROMDATE TCDFORMDATE,M#DTODATE TCDTODATE,M#NINCLUDE TCNINCLUDE,M#CINCLEXCL TCCINCLEXCL,M#NINCENTIVERATE TCNINCENTIVERATE
                            ,M#NAUTOMTMDONE TCNAUTOMTMDONE,M#NAUTOMTMNONDONE TCNAUTOMTMNONDONE,M#NBUSINESSMILESTONE TCNBUSINESSMILESTONE,M#LCPAIDCOMPLETE LLCPAIDCOMPLETE
                            ,M#MCOMMDATE TCMCOMMDATE,M#LDEFAULT LLDEFAULT,M#CCALTYPE TCCCALTYPE,M#LTERMINAL LLTERMINAL,M#LCLIENT LLCLIENT,M#NPERCENTTOBASEPAYMENT TNPERCENTTOBASEPAYMENT
                            ,M#LKEYS LLKEYS,M#LAUTHORISED LLAUTHORISED,M#LNEWOLD LLNEWOLD,M#CMASTERCODE TCCMASTERCODE,M#NSERIALNO TCNSERIALNO,M#DDATERANGEFROM TCDDATERANGEFROM,
                            M#DDATERANGETO TCDDATERANGETO,M#NPICKLEVEL TNPICKLEVEL,M#NUSERLEVEL TNUSERLEVEL,M#CHISTORYID TDCHISTORYID,M#DENTDATE TCDENTDATE,M#CENTBY TCCENTBY,M#CAUDITID TCCAUDITID,M#NTYPE TNTYPE,
                            M#NPERCENTAGE TNPERCENTAGE,M#NBASESERIAL TNBASESERIAL                             
                            from live.MPCINCMAIN ";
                    lcsql = lcsql + @" where  m#firmnumber='" + _CurrentUser.FirmNumber + "'";
                    // Only masters with M#NINCLUDE = 1 are returned, ordered by firm number, the
                    // first column.
                    lcsql = lcsql + @" and M#NINCLUDE=1";
                    lcsql = lcsql + @" ORDER BY 1";
                }
                dt = objldDB.Ld_Datatable(lcsql);
                lcErrorMsg = objldDB.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            catch (Exception e)
            {
                // An exception without an error in gcErrormessage is dropped, and the empty table
                // created at the start is returned.
                lcErrorMsg = objldDB.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            return dt;
        }

        /// <summary>
        /// Writes either the RMS engine incentive slabs or one rmschildcat row, returning Success
        /// or a text starting with An error Occured; nothing is thrown.
        /// </summary>
        public string setrmscatlookup(rmscatlookup rmscat, string tcUseraction, List<rmscatlookup> listselected)
        {
            string lcSql = string.Empty;
            DataTable dtemp = new DataTable();
            OracleTransaction tran = null;
            tran = objldDB.gcConn.BeginTransaction();
            OracleCommand Cmd = objldDB.gcConn.CreateCommand();
            Cmd.CommandType = CommandType.Text;
            string lcsql1 = string.Empty;
            Cmd.Transaction = tran;
            string lcsql = string.Empty;
            try
            {
                if (rmscat.tcoptname == "RMSENGINE")
                {
                    // All slabs for this incentive type and firm are deleted first and the
                    // selected ones inserted after, within one transaction, so the set is replaced
                    // as a whole; if any insert fails, the rollback in the finally restores the
                    // deleted rows.
                    lcsql = "delete from live.mpcincmain where m#cincentivetype='" + EscapeSql(rmscat.Cincentivetype) + "' and m#firmnumber='" + _CurrentUser.FirmNumber + "'";
                    Cmd.CommandText = lcsql;
                    int iresult = Cmd.ExecuteNonQuery();
                    Cmd.CommandType = CommandType.Text;
                    if (rmscat.userstate != "I")
                    {
                        foreach (rmscatlookup saveselected in listselected)
                        {
                            lcsql = string.Empty;
                            // Each slab maps STARTS to m#nbase, ENDRS to m#nslab, Nincentiverate
                            // to m#addition, Naccountopen to m#multiplication and
                            // Naccountopencross to m#division, all written as quoted text.
                            lcsql = "insert into live.mpcincmain(m#firmnumber,m#cincentivetype,m#nbase,m#nslab,m#addition,m#multiplication,m#division) values('";
                            lcsql = lcsql + _CurrentUser.FirmNumber + "','" + EscapeSql(rmscat.Cincentivetype) + "','";
                            lcsql = lcsql + EscapeSql(saveselected.STARTS) + "','" + EscapeSql(saveselected.ENDRS) + "','";
                            lcsql = lcsql + EscapeSql(saveselected.Nincentiverate) + "','" + EscapeSql(saveselected.Naccountopen) + "','";
                            lcsql = lcsql + EscapeSql(saveselected.Naccountopencross) + "')";
                            Cmd.CommandText = lcsql;
                            var iresult1 = Cmd.ExecuteNonQuery();
                        }
                    }
                    tran.Commit();
                    Cmd.Dispose();
                    Cmd = null;
                    tran.Dispose();
                    tran = null;
                }
                else
                {
                    // The first letter of tcUseraction chooses insert (A), update (E) or delete
                    // (D); other letters run nothing, and an empty tcUseraction throws into the
                    // catch.
                    if (tcUseraction.Substring(0, 1) == "A" || tcUseraction.Substring(0, 1) == "E")
                    {
                        if (tcUseraction.Substring(0, 1) == "A")
                        {
                            // The child-level category column is filled from CUSERLEVELCATEGORY.
                            lcsql = @"insert into rmschildcat(calllevelcategory,nproductcode
                                ,cchildlevelcategory,cuccategory,nexposurelimit,nturnoverlimit,ngrossexposuderlimit,
                                ncombinedlimit) values('";
                            lcsql = lcsql + EscapeSql(rmscat.CALLLEVELCATEGORY) + "','";
                            lcsql = lcsql + EscapeSql(rmscat.NPRODUCTCODE) + "','" + EscapeSql(rmscat.CUSERLEVELCATEGORY) + "','";
                            lcsql = lcsql + EscapeSql(rmscat.CUCCCATEGORY) + "','" + EscapeSql(rmscat.NEXPOSURELIMIT) + "','";
                            lcsql = lcsql + EscapeSql(rmscat.NTURNOVERLIMIT) + "','" + EscapeSql(rmscat.NGROSSEXPOSUREDERLIMIT) + "','";
                            lcsql = lcsql + EscapeSql(rmscat.NCOMBINEDLIMIT) + "')";
                            Cmd.CommandText = lcsql;
                            var iresult = Cmd.ExecuteNonQuery();
                        }
                        else if (tcUseraction.Substring(0, 1) == "E")
                        {
                            lcsql = "update rmschildcat set ";
                            lcsql = lcsql + "CCHILDLEVELCATEGORY='" + EscapeSql(rmscat.CUSERLEVELCATEGORY) + "',";
                            lcsql = lcsql + "CUCCCATEGORY='" + EscapeSql(rmscat.CUCCCATEGORY) + "',";
                            lcsql = lcsql + "NEXPOSURELIMIT='" + EscapeSql(rmscat.NEXPOSURELIMIT) + "',NTURNOVERLIMIT='" + EscapeSql(rmscat.NTURNOVERLIMIT) + "',";
                            lcsql = lcsql + "NGROSSEXPOSUREDERLIMIT='" + EscapeSql(rmscat.NGROSSEXPOSUREDERLIMIT) + "',NCOMBINEDLIMIT='" + EscapeSql(rmscat.NCOMBINEDLIMIT) + "'";
                            // Rows are identified by call-level category and product code
                            // together.
                            lcsql = lcsql + " where CALLLEVELCATEGORY='" + EscapeSql(rmscat.CALLLEVELCATEGORY) + "' and NPRODUCTCODE='" + EscapeSql(rmscat.NPRODUCTCODE) + "'";
                            Cmd.CommandText = lcsql;
                            int iresult = Cmd.ExecuteNonQuery();
                        }
                        tran.Commit();
                        Cmd.Dispose();
                        Cmd = null;
                        tran.Dispose();
                        tran = null;
                    }
                    else
                    {
                        if (tcUseraction.Substring(0, 1) == "D")
                        {
                            lcsql = "delete from rmschildcat where CALLLEVELCATEGORY='" + EscapeSql(rmscat.CALLLEVELCATEGORY) + "'";
                            lcsql = lcsql + " and NPRODUCTCODE='" + EscapeSql(rmscat.NPRODUCTCODE) + "'";
                            Cmd.CommandText = lcsql;
                            int iresult = Cmd.ExecuteNonQuery();
                            tran.Commit();
                            Cmd.Dispose();
                            Cmd = null;
                            tran.Dispose();
                            tran = null;
                        }
                    }
                }
                return "Success";
            }
            catch (Exception exp)
            {
                // The error text is returned; the finally still runs afterwards and rolls back
                // while tran is set.
                return "An error Occured " + exp.Message;
            }
            finally
            {
                // tran is set to null after every commit here, so the rollback runs only when no
                // commit happened: after an exception, or when no statement was chosen.
                if (tran != null)
                {
                    tran.Rollback();
                }
            }

        }

        /// <summary>
        /// Returns every row of vwrmscpseinformation with renamed columns and two combined labels;
        /// errors follow the same gcErrormessage pattern as getTerm.
        /// </summary>
        public DataTable getrmschildcat()
        {
            DataTable dt = new DataTable();
            string lcErrorMsg = string.Empty;
            string lcsql = string.Empty;
            try
            {
                // CALLLEVELCATEGORY1 joins category and product name with ' - '. tciupcciup adds
                // the separator only when p#ciupcategory is present, because Oracle treats '' as
                // null and decode matches null with null: A and B give A - B, while a null first
                // part and B give just B.
                var lcSql = @"select y.*,tccalllevelcategory||' - '||tcproducttname CALLLEVELCATEGORY1 from(
                            select m#firmnumber tccompcode,t#calllevelcategory tccalllevelcategory,t#nproductcode tcproductcode
                            ,p#shortname tcproductshortname,p#productname tcproducttname,t#cusergrp tcUserCategory
                            ,t#cuccgrp tcucccategory,P#CUSERCATEGORYNAME tcusernamedesc
                            ,p#cuccategory tcuccategroydesc,t#aclcategory tcacl,p#clccategory tccltchild
                            ,p#cuccategory tcuccchild,p#ciupcategory tciupchild,p#cciupcategory tcciupchild
                            ,nvl(p#ciupcategory,'')||decode(nvl(p#ciupcategory,''),'','',' - ')||nvl(p#cciupcategory,'') tciupcciup
                            ,t#nsrno 
                            from
                            (select * from vwrmscpseinformation)x
                            ) y";
                dt = objldDB.Ld_Datatable(lcSql);
                lcErrorMsg = objldDB.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            catch (Exception e)
            {
                lcErrorMsg = objldDB.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
            }
            return dt;
        }
        /// <summary>
        /// Writes one rmschildcat row in the live schema, or for the RMS category option builds a
        /// count statement over live.term; returns Success or the raw exception message.
        /// </summary>
        public string setrmschildcat(rmschildcat rmschild, string tcUseraction)
        {
            string lcSql = string.Empty;
            DataTable dtemp = new DataTable();
            OracleTransaction tran = null;
            tran = objldDB.gcConn.BeginTransaction();
            OracleCommand Cmd = objldDB.gcConn.CreateCommand();
            Cmd.CommandType = CommandType.Text;
            string lcsql1 = string.Empty;
            Cmd.Transaction = tran;
            string lcsql = string.Empty;
            try
            {
                if (rmschild.tcoptname == "RMSDEIRECT -RMS CATEGORY DETAILS")
                {
                    // This statement unions four counts over live.term keyed by tcchequeno,
                    // tcreceiptno and tcoldchequeno, and runs through the same shared steps as the
                    // writes below.
                    lcsql = "Select C>0 C from(";
                    lcsql = lcsql + "select count(*) C from live.term";
                    lcsql = lcsql + " where t#unqsrno='" + EscapeSql(rmschild.tcchequeno) + "'";
                    lcsql = lcsql + " union select count(*) C from live.term";
                    lcsql = lcsql + " where t#receiptno='" + EscapeSql(rmschild.tcreceiptno) + "'";
                    lcsql = lcsql + " and t#coldchequeno='" + EscapeSql(rmschild.tcoldchequeno) + "'";
                    lcsql = lcsql + " and t#calllevelcategory !='" + EscapeSql(rmschild.tcchequeno) + "'";
                    lcsql = lcsql + " union select count(*) C from live.term where m#firmnumber='" + _CurrentUser.FirmNumber + "' and t#receiptno='" + EscapeSql(rmschild.tcreceiptno) + "'";
                    lcsql = lcsql + " and t#cclientucc='" + EscapeSql(rmschild.tcoldchequeno) + "'";
                    lcsql = lcsql + " and t#calllevelcategory!='" + EscapeSql(rmschild.tcchequeno) + "'";
                    lcsql = lcsql + " union select count(*) C from live.term where m#firmnumber='" + _CurrentUser.FirmNumber + "' and t#receiptno !='" + EscapeSql(rmschild.tcreceiptno) + "'";
                    lcsql = lcsql + " and t#coldchequeno !='" + EscapeSql(rmschild.tcoldchequeno) + "')";
                    lcsql = lcsql + " where c=1";
                }
                else
                {
                    // As in setrmscatlookup, the first letter of tcUseraction picks insert, update
                    // or delete, but here CSEGMENT is written on insert and update.
                    if (tcUseraction.Substring(0, 1) == "A" || tcUseraction.Substring(0, 1) == "E")
                    {
                        if (tcUseraction.Substring(0, 1) == "A")
                        {
                            lcsql = "insert into live.rmschildcat (calllevelcategory,nproductcode,cchildlevelcategory";
                            lcsql = lcsql + ",cuccategory,nexposurelimit,nturnoverlimit,ngrossexposuderlimit";
                            lcsql = lcsql + ",ncombinedlimit,csegment)values('";
                            lcsql = lcsql + EscapeSql(rmschild.CALLLEVELCATEGORY) + "','" + EscapeSql(rmschild.NPRODUCTCODE) + "','";
                            lcsql = lcsql + EscapeSql(rmschild.CCHILDLEVELCATEGORY) + "','" + EscapeSql(rmschild.CUCCCATEGORY) + "','";
                            lcsql = lcsql + EscapeSql(rmschild.NEXPOSURELIMIT) + "','" + EscapeSql(rmschild.NTURNOVERLIMIT) + "','";
                            lcsql = lcsql + EscapeSql(rmschild.NGROSSEXPOSUREDERLIMIT) + "','" + EscapeSql(rmschild.NCOMBINEDLIMIT) + "','";
                            lcsql = lcsql + EscapeSql(rmschild.CSEGMENT) + "')";
                        }
                        else if (tcUseraction.Substring(0, 1) == "E")
                        {
                            lcsql = "update live.rmschildcat set CUCCCATEGORY='";
                            lcsql = lcsql + EscapeSql(rmschild.CUCCCATEGORY) + "',CCHILDLEVELCATEGORY='" + EscapeSql(rmschild.CCHILDLEVELCATEGORY) + "',NEXPOSURELIMIT='";
                            lcsql = lcsql + EscapeSql(rmschild.NEXPOSURELIMIT) + "',NTURNOVERLIMIT='" + EscapeSql(rmschild.NTURNOVERLIMIT) + "',";
                            lcsql = lcsql + "NGROSSEXPOSUREDERLIMIT='" + EscapeSql(rmschild.NGROSSEXPOSUREDERLIMIT) + "',NCOMBINEDLIMIT='" + EscapeSql(rmschild.NCOMBINEDLIMIT) + "',";
                            lcsql = lcsql + "CSEGMENT='" + EscapeSql(rmschild.CSEGMENT) + "'";
                            lcsql = lcsql + " where CALLLEVELCATEGORY='" + EscapeSql(rmschild.CALLLEVELCATEGORY) + "' and NPRODUCTCODE='" + EscapeSql(rmschild.NPRODUCTCODE) + "'";
                        }
                    }
                    else
                    {
                        if (tcUseraction.Substring(0, 1) == "D")
                        {
                            // Delete needs call-level category, product code and segment all to
                            // match.
                            lcsql = "delete from live.rmschildcat where CALLLEVELCATEGORY='" + EscapeSql(rmschild.CALLLEVELCATEGORY) + "'";
                            lcsql = lcsql + " and NPRODUCTCODE='" + EscapeSql(rmschild.NPRODUCTCODE) + "'";
                            lcsql = lcsql + " and CSEGMENT='" + EscapeSql(rmschild.CSEGMENT) + "'";
                        }
                    }
                }
                // Whatever statement was built runs once in the transaction and is committed; an
                // action other than A, E or D leaves lcsql empty at this point.
                Cmd.CommandText = lcsql;
                Cmd.ExecuteNonQuery();
                tran.Commit();
                Cmd.Dispose();
                Cmd = null;
                tran.Dispose();
                tran = null;
                return "Success";
            }
            catch (Exception exp)
            {
                // Returns only the message text; the finally then rolls back because tran is still
                // set.
                return exp.Message;
            }
            finally
            {
                if (tran != null)
                {
                    tran.Rollback();
                }
            }
        }

        /// <summary>
        /// Turns any value into text for a single-quoted SQL literal: null gives an empty string,
        /// otherwise ToString with each single quote doubled, so A'B becomes A''B.
        /// </summary>
        private static string EscapeSql(object value)
        {
            if (value == null)
                return string.Empty;
            return value.ToString().Replace("'", "''");
        }
    }
}
