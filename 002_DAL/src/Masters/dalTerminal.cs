/*
 * Reads and writes terminal master records for the current user's firm, plus the client, account,
 * product and exchange lookups that a terminal screen needs. Most queries are built as SQL text
 * with the firm number and escaped user values inlined. They run through the Enterprise Library
 * Database with one named cursor added per result set, so each returned DataSet holds its tables
 * in query order. Product, exchange and client-list lookups are passed on to dalLDClassLibrary.
 * Insertion first writes a history entry, then calls a stored procedure and reports success or the
 * error message as a string.
 */
using System;
using System.Text;
using System.Linq;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Model;
using Ldcommon;
namespace DAL.Masters
{
    public partial class dalTerminal : DalDispose
    {
        /// <summary>
        /// Database chosen by DBHelper for the user given to the constructor; every query in this
        /// class runs through it.
        /// </summary>
        private Database db;
        /// <summary>
        /// Shared helper for the lookups this class delegates, built once per instance for the same
        /// user.
        /// </summary>
        dalLDClassLibrary clslibdal = null;
        /// <summary>
        /// Supplies Loginoperatorfilter, the clause appended to client queries so results are
        /// limited by the logged-in operator.
        /// </summary>
        ldclasslibrary LDCommon = null;
        private modUser _CurrentUser
        {
            get;
            set;
        }
        public dalTerminal(modUser vCurrUserObj) //Constructor
        {
            _CurrentUser = vCurrUserObj;
            // The database, the helper and the connection setup all take the same user, so every
            // query runs under that user's context.
            db = DBHelper.GetDatabase(_CurrentUser);
            clslibdal = new dalLDClassLibrary(_CurrentUser);
            // LDCommon must exist before Initconnection is called, because it is passed to it.
            LDCommon = new ldclasslibrary();
            DBConnection.Initconnection(_CurrentUser, LDCommon, "");
        }
        /// <summary>
        /// Returns three tables, one per code in o: the client code, the pro client code and the
        /// delivery client code. A table with no rows means that code is not in Client or is
        /// filtered out for the logged-in operator.
        /// </summary>
        public DataSet getClientNames(TerminalEntity o)
        {

            DataSet ds = new DataSet();
            DbCommand dbCommand = null;
            string tstrqry = string.Empty;
            string strProClient = string.Empty;
            string strDeliveryClient = string.Empty;
            string strFinalQry = string.Empty;
            try
            {
                // The stored code is trimmed before comparing, so padded codes in Client still
                // match; the value from o is only escaped, not trimmed.
                tstrqry = " Select Clcode from Client where  trim(Clcode)='" + EscapeSqlText(o.ClientCode) + "' ";
                tstrqry += LDCommon.Loginoperatorfilter("CLCODE", "", 1, true);
                strProClient = " Select Clcode from Client where  trim(Clcode)='" + EscapeSqlText(o.ProClientCode) + "' ";
                strProClient += LDCommon.Loginoperatorfilter("CLCODE", "", 1, true);
                strDeliveryClient = " Select Clcode from Client where  trim(Clcode)='" + EscapeSqlText(o.DeliveryClientCode) + "' ";
                strDeliveryClient += LDCommon.Loginoperatorfilter("CLCODE", "", 1, true);
                // The three SELECTs are combined into one command; the cursors CONT1 to CONT3
                // below follow the same order, so Tables[0] is the client, Tables[1] the pro
                // client and Tables[2] the delivery client.
                strFinalQry = DBHelper.QueryCreator(new String[] { tstrqry, strProClient, strDeliveryClient });
                dbCommand = db.GetSqlStringCommand(strFinalQry);
                DBHelper.AddCursor(ref dbCommand, "CONT1");
                DBHelper.AddCursor(ref dbCommand, "CONT2");
                DBHelper.AddCursor(ref dbCommand, "CONT3");
                ds = db.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null) 
                { dbCommand.Dispose();
                }
            }
            return ds;
        }
        /// <summary>
        /// With no record number, returns every terminal of the firm with client names and a second
        /// summary query. With a record number, returns only the terminal at that 1-based position
        /// in exchange, then terminal name order.
        /// </summary>
        public DataSet getTerminalDetails(int? vRecordnumber, bool AllRecords, out int TotalCount)
        {
            DataSet ds = new DataSet();

            DbCommand dbCommand = null;
            StringBuilder tstrqry = new StringBuilder();
            string tstrfincqry = string.Empty;
            try
            {
                // The out parameter is set to zero up front and is not changed later in this
                // method.
                TotalCount = 0;
                // The three CLIENTMASTER joins give the names for clientcode, proclientcode and
                // deliveryclientcode. The outer joins keep a terminal even when a code has no
                // matching client. sum(rightchar) over () repeats the firm-wide total on every
                // row.
                tstrqry.Append("SELECT distinct terminalmaster.firmnumber, terminalmaster.exchange, terminalmaster.terminalname, ")
                      .Append("terminalmaster.intenalterminal, terminalmaster.includeexclude, ")
                      .Append("terminalmaster.transactionbeginwith, terminalmaster.clientcode, ")
                      .Append("terminalmaster.character, terminalmaster.appearancestring, ")
                      .Append("terminalmaster.deliveryclientcode, terminalmaster.perticularproduct, ")
                      .Append("terminalmaster.productdescription, terminalmaster.leftchar, ")
                      .Append("terminalmaster.rightchar,TERMINALMASTER.proclientcode,cm.clname,cm2.clname as proname,cm3.clname as deliveryname,sum(terminalmaster.rightchar) over () ");
                if (!vRecordnumber.HasValue)
                {
                    tstrqry.Append(" FROM terminalmaster left outer join CLIENTMASTER  Cm on (terminalmaster.firmnumber=cm.firmnumber and terminalmaster.clientcode=cm.clientcode) left outer join CLIENTMASTER  cm2 on (terminalmaster.firmnumber=cm2.firmnumber and terminalmaster.proclientcode=cm2.clientcode) left outer join CLIENTMASTER  cm3 on (terminalmaster.firmnumber=cm3.firmnumber and terminalmaster.deliveryclientcode=cm3.clientcode) where terminalmaster.firmnumber='" + _CurrentUser.FirmNumber + "'");
                    // When AllRecords is true the rows come back in no set order.
                    if (!AllRecords)
                        tstrqry.Append(" order by terminalmaster.exchange,terminalmaster.terminalname");
                    // The second query sums rightchar over all of the firm's terminals and is read
                    // through CONT2.
                    tstrfincqry = DBHelper.QueryCreator(new String[] { tstrqry.ToString(), " select row_number() OVER (ORDER BY 1) AS RowNum,sum(rightchar) from terminalmaster where terminalmaster.firmnumber='" + _CurrentUser.FirmNumber + "'" });
                }
                else
                {
                    tstrqry.Append(" FROM terminalmaster left outer join CLIENTMASTER  Cm on (terminalmaster.firmnumber=cm.firmnumber and terminalmaster.clientcode=cm.clientcode) left outer join CLIENTMASTER  cm2 on (terminalmaster.firmnumber=cm2.firmnumber and terminalmaster.proclientcode=cm2.clientcode) left outer join CLIENTMASTER  cm3 on (terminalmaster.firmnumber=cm3.firmnumber and terminalmaster.deliveryclientcode=cm3.clientcode) where terminalmaster.firmnumber='" + _CurrentUser.FirmNumber + "' order by terminalmaster.exchange,terminalmaster.terminalname");
                    // The ordered query is nested before rownum is applied, so numbering follows
                    // the sort. For example, a vRecordnumber of 3 returns the third terminal by
                    // exchange and terminal name; a number past the last row gives an empty table.
                    tstrfincqry = "select * from (select s1.*, rownum as rn from (" + tstrqry.ToString() + ") s1) s where s.rn=" + vRecordnumber;
                }

                dbCommand = db.GetSqlStringCommand(tstrfincqry);
                DBHelper.AddCursor(ref dbCommand, "CONT1");
                DBHelper.AddCursor(ref dbCommand, "CONT2");

                ds = db.ExecuteDataSet(dbCommand);
            }


            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return ds;
        }
        /// <summary>
        /// Lists accounts whose alias is not already used as an AccountCode by a terminal of this
        /// firm.
        /// </summary>
        public DataSet getTerminalAccCriteria(string strCondition)
        {
            DataSet ds = new DataSet();

            DbCommand dbCommand = null;
            StringBuilder tstrqry = new StringBuilder();
            try
            {
                tstrqry.Append(" select accname,accshortname,accowner,accappearancestring,accleftchar,accrightchar from accountmaster");
                tstrqry.Append(" where");
                tstrqry.Append(" (accalias) not in");
                tstrqry.Append(" (select AccountCode from TerminalMaster where");
                tstrqry.Append(" firmnumber='" + _CurrentUser.FirmNumber + "') ");

                // strCondition is appended as it stands after the closing parenthesis. It must
                // therefore begin with its own keyword, such as " and ..." or " order by ...", and
                // an empty string leaves the query unchanged.
                tstrqry.Append(strCondition);

                dbCommand = db.GetSqlStringCommand(tstrqry.ToString());
                DBHelper.AddCursor(ref dbCommand, "CONT1");

                ds = db.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return ds;
        }
        /// <summary>
        /// Returns the client row for the given firm and code, joined to its city group. Only the
        /// city group whose corrgroup_id is the largest mapped to this client is matched, so at
        /// most one group row joins per client.
        /// </summary>
        public DataSet getClientDetails(string ClientCode, string FirmNumber)
        {
            DataSet ds = new DataSet();

            DbCommand dbCommand = null;
            StringBuilder tstrqry = new StringBuilder();
            try
            {
                tstrqry.Append(" SELECT CAT.*,ccg.crggname,x.corrgroupname FROM client Cat");
                // Both values are escaped before being placed inside the quoted literals.
                tstrqry.Append(string.Format(" left outer join citygroup ccg on cat.firmnumber = ccg.firmnumber and cat.city_id = ccg.city_id and ccg.corrgroup_id = (select max(corrgroup_id) from corrgroupmapping where firmnumber = cat.firmnumber and MAPPINGFOR = 6 and mappingcode = cat.clcode) where cat.firmnumber = '{0}' and cat.clcode = '{1}'", EscapeSqlText(FirmNumber), EscapeSqlText(ClientCode)));
                tstrqry.Append(LDCommon.Loginoperatorfilter("CLCODE", "", 1, true));
                dbCommand = db.GetSqlStringCommand(Convert.ToString(tstrqry));
                DBHelper.AddCursor(ref dbCommand, "CONT1");

                ds = db.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return ds;
        }
        /// <summary>
        /// Delegates to dalLDClassLibrary and returns its DataSet as it is.
        /// </summary>
        public DataSet GetExchangeBookTypeDetails(int tnDatasessionid, int tnAngleselection)
        {
            DataSet  lDsExchangeDetails = null;

            try
            {
                lDsExchangeDetails = clslibdal.GetExchangeDetails(tnDatasessionid, tnAngleselection);
                return lDsExchangeDetails;
            }
            finally
            { 

            }

        }
        public DataTable getProductMaster()
        {
            DataTable dt = null;
            try
            {
                // Fetches the product master through the shared helper, keyed on
                // PMGLOBALPRODUCTCODE.
                dt = clslibdal.GetProductMaster(3, 1, "PMGLOBALPRODUCTCODE", "", "");
                return dt;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Writes a history entry before searching, then returns the client list for firm 01
        /// narrowed by strFilterCriteria.
        /// </summary>
        public DataTable getClientDataForSearch(string strFilterCriteria)
        {
            const string cstrconsolidatemodecell = "";
            const string cstrscripcode = "X";
            const int cnbookType = 1387;

            new dalLDClassLibrary(_CurrentUser).OptionHistory(cstrscripcode, cstrconsolidatemodecell, cnbookType,
                                                "X", "", "", 0, true, 1);
            DataTable dt = null;
            try
            {
                // strFilterCriteria is handed to the helper as its filter argument, next to the
                // fixed firm condition.
                dt = clslibdal.getClientlisttable(17, 0, "CLCODE", "C.Firmnumber = '01'  ", strFilterCriteria, "", "", "");
                return dt;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Returns the firm's terminals as a single table, without client names; the caller gets
        /// Tables[0] of the result.
        /// </summary>
        public DataTable getTerminalDetails()
        {
            DataSet ds = new DataSet();
            DbCommand dbCommand = null;
            StringBuilder tstrqry = new StringBuilder();
            try
            {
                tstrqry.Append("SELECT firmnumber, exchange, terminalname, ")
                      .Append("intenalterminal, includeexclude, ")
                      .Append("transactionbeginwith, clientcode, ")
                      .Append("character, appearancestring, ")
                      .Append("deliveryclientcode, perticularproduct, ")
                      .Append("productdescription, leftchar, ")
                      .Append("rightchar ")
                      .Append("FROM terminalmaster where ");
                tstrqry.Append("firmnumber='" + _CurrentUser.FirmNumber + "'");
                dbCommand = db.GetSqlStringCommand(tstrqry.ToString());
                DBHelper.AddCursor(ref dbCommand, "CONT1");
                ds = db.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return ds.Tables[0];
        }
        /// <summary>
        /// Same columns as the overload above, limited to one exchange; strExchange is escaped
        /// before it is put in the literal.
        /// </summary>
        public DataSet getTerminalDetails(string strExchange)
        {
            DataSet ds = new DataSet();

            DbCommand dbCommand = null;
            StringBuilder tstrqry = new StringBuilder();
            try
            {
                tstrqry.Append("SELECT firmnumber, exchange, terminalname, ")
                      .Append("intenalterminal, includeexclude, ")
                      .Append("transactionbeginwith, clientcode, ")
                      .Append("character, appearancestring, ")
                      .Append("deliveryclientcode, perticularproduct, ")
                      .Append("productdescription, leftchar, ")
                      .Append("rightchar ")
                      .Append("FROM terminalmaster where ");
                tstrqry.Append("firmnumber='" + _CurrentUser.FirmNumber + "' and exchange='" + EscapeSqlText(strExchange) + "'");
                dbCommand = db.GetSqlStringCommand(tstrqry.ToString());
                DBHelper.AddCursor(ref dbCommand, "CONT1");

                ds = db.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return ds;
        }
        /// <summary>
        /// Returns "Executed Successfully" when the procedure runs. Otherwise it returns the
        /// exception message instead of throwing; this includes failures of the history write,
        /// which runs first.
        /// </summary>
        public string InsertTerminal(TerminalEntity o)
        {
            string tstr = null;

            DbCommand dbCommand = null;
            try
            {
                // The history text records exchange, terminal name and client code, and is written
                // whether or not the procedure later succeeds.
                string ctrdloginfo = "Exchange=" + o.Exchange + "       TerminalName=" + o.TerminalName + "        Clientcode=" + o.ClientCode + "      ";
                new dalLDClassLibrary(_CurrentUser).OptionHistory("X", ctrdloginfo, 1218,//Transaction No
                                                      "X", "", "", 0,
                                                      true, 1);
                dbCommand = db.GetStoredProcCommand("PRCIUPDELTERMINALMASTER");
                db.AddInParameter(dbCommand, "P_FIRMNUMBER", DbType.String, o.FirmNumber);
                db.AddInParameter(dbCommand, "P_EXCHANGE", DbType.String, o.Exchange);
                db.AddInParameter(dbCommand, "P_TERMINALNAME", DbType.String, o.TerminalName);
                // A value of "0" is sent as the four-letter string "NULL", not as a database null.
                // The same holds for P_INCLUDEEXCLUDE and P_PERTICULARPRODUCT.
                if (o.IntenalTerminal != "0")
                    db.AddInParameter(dbCommand, "P_INTENALTERMINAL", DbType.String, o.IntenalTerminal);
                else
                    db.AddInParameter(dbCommand, "P_INTENALTERMINAL", DbType.String, "NULL");
                if (o.IncludeExclude != "0")
                {
                    // An empty IncludeExclude becomes "I", while "0" becomes "NULL". For example,
                    // "" sends "I", "0" sends "NULL" and "E" sends "E".
                    db.AddInParameter(dbCommand, "P_INCLUDEEXCLUDE", DbType.String, (o.IncludeExclude != "" ? o.IncludeExclude : "I"));
                }
                else
                    db.AddInParameter(dbCommand, "P_INCLUDEEXCLUDE", DbType.String, "NULL");

                // Each of these five fields sends "I" when it is an empty string; a null value is
                // not empty and is passed on as it is.
                db.AddInParameter(dbCommand, "P_TRANSACTIONBEGINWITH", DbType.String, (o.TransactionBeginWith != "" ? o.TransactionBeginWith : "I"));
                db.AddInParameter(dbCommand, "P_CLIENTCODE", DbType.String, (o.ClientCode != "" ? o.ClientCode : "I"));
                db.AddInParameter(dbCommand, "P_CHARACTER", DbType.String, (o.Character != "" ? o.Character : "I"));
                db.AddInParameter(dbCommand, "P_APPEARANCESTRING", DbType.String, (o.AppearanceString != "" ? o.AppearanceString : "I"));
                db.AddInParameter(dbCommand, "P_DELIVERYCLIENTCODE", DbType.String, (o.DeliveryClientCode != "" ? o.DeliveryClientCode : "I"));
                if (o.PerticularProduct != "0")
                    db.AddInParameter(dbCommand, "P_PERTICULARPRODUCT", DbType.String, o.PerticularProduct);
                else
                    db.AddInParameter(dbCommand, "P_PERTICULARPRODUCT", DbType.String, "NULL");
                db.AddInParameter(dbCommand, "P_PRODUCTDESCRIPTION", DbType.String, o.ProductDescription);

                // LeftChar is sent as Double and RightChar as Decimal, although both are stored
                // alongside the same kind of columns.
                db.AddInParameter(dbCommand, "P_LEFTCHAR", DbType.Double, o.LeftChar);
                db.AddInParameter(dbCommand, "P_RIGHTCHAR", DbType.Decimal, o.RightChar);
                // An empty pro client code is sent as the string "NULL", unlike the fields above
                // that fall back to "I".
                db.AddInParameter(dbCommand, "P_PROCLIENTCODE", DbType.String, (o.ProClientCode != "" ? o.ProClientCode : "NULL"));

                int result = db.ExecuteNonQuery(dbCommand);
                tstr = "Executed Successfully";
            }
            catch (Exception ex)
            {
                tstr = ex.Message;
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return tstr;
        }
        /// <summary>
        /// Doubles each single quote so the value stays within the quoted SQL literal it is placed
        /// in, so AB'C becomes AB''C. A null input returns null, which string concatenation then
        /// adds as empty text.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }




    }
}
