/*
 * Reads and writes per-firm process settings in table procselect. Every SQL text begins with a
 * statement setting the date format to dd-mon-yyyy. GetData returns all procselect rows.
 * InsertRequestprocMas logs the action, then inserts (A) or updates (E) the eight numeric settings
 * for a firm. It writes the values into the SQL text as literals and returns a message instead of
 * throwing. The command, DataSet and SQL fields are shared across calls.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public class dalRequestProcessMaster : DalDispose
    {
        Database db;

        /// <summary>
        /// Keeps _currUserObj out of the debugger's variable windows.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

        private Model.modUser _currUserObj;
        Ldcommon.ldclasslibrary cmnfunc = null;
        /// <summary>
        /// Shared between GetData and InsertRequestprocMas; each call replaces it.
        /// </summary>
        DbCommand cmd = null;

        DataSet ds = null;
        string sql = null;

        /// <summary>
        /// The user and cmnfunc are set before Initconnection, which receives both.
        /// </summary>
        public dalRequestProcessMaster(Model.modUser vCurrUserObj)
        {
            cmnfunc = new Ldcommon.ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            this.db = DBHelper.GetDatabase(CurrUserObj);
            DBConnection.Initconnection(CurrUserObj, cmnfunc, "");
        }
        private Model.modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }

        /// <summary>
        /// There is no firm filter, so rows for every firm come back.
        /// </summary>
        public DataSet GetData()
        {
            this.db = DBHelper.GetDatabase(CurrUserObj);
            sql = "SELECT first transactionssetdateformat('dd-mon-yyyy') from dual; "; 
            sql += "select * from procselect  ";
            cmd = db.GetSqlStringCommand(sql);
            ds = db.ExecuteDataSet(cmd);

            return ds;
        }

        /// <summary>
        /// Action A inserts and E updates. Any other code is logged as DEL and returns an empty
        /// string without touching the table.
        /// </summary>
        public string InsertRequestprocMas(Model.ProcessMasterSC _listobj, String tcFirmnumber, String useraction)
        {
            string resultvalue = string.Empty;
            string sql = string.Empty;
            this.db = DBHelper.GetDatabase(CurrUserObj);
            try
            {
                // Audit example: "E" gives "Process:MOD" under option id 2286.
                string option_details = "Process:" + (useraction == "A" ? "ADD" : (useraction == "E" ? "MOD" : "DEL"));
                dalLDClassLibrary lDClassLibrary = new dalLDClassLibrary(CurrUserObj);
                lDClassLibrary.OptionHistory("AUTO CLOSE TIME", option_details, 2286);

                // A null firm number becomes empty, and each single quote is doubled, e.g. O'Neil
                // becomes O''Neil, so the value fits inside the quoted literal.
                string firmNumber = (tcFirmnumber ?? string.Empty).Replace("'", "''");

                if (useraction == "A")
                {
                    sql = "SELECT first transactionssetdateformat('dd-mon-yyyy') from dual; ";
                    sql += "INSERT INTO procselect(";
                    sql += "cfirmnumber,";
                    sql += "minleg,";
                    sql += "adddebitper,";
                    sql += "netmargin,";
                    sql += "netmarbhaircut,";
                    sql += "ossaleper,";
                    sql += "addspanper,";
                    sql += "addstockper,";
                    sql += "addinterper";
                    sql += ")VALUES ( ";
                    // The firm goes in quoted and each setting goes in as its ToString() text. The
                    // addspanper column takes lnaddspanper.
                    sql = sql + " '" + firmNumber + "', " + _listobj.lnminleg.ToString() + "," + _listobj.lnadddebitper.ToString() + "," + _listobj.lnnetmargin.ToString() + "," + _listobj.lnnetmarbhaircut.ToString() + "," + _listobj.lnossaleper.ToString() + "," + _listobj.lnaddspanper.ToString() + "," + _listobj.lnaddstockper.ToString()  + "," + _listobj.lnaddinterper.ToString() + "   ) ";
                    cmd = db.GetSqlStringCommand(sql);
                    int retVal = db.ExecuteNonQuery(cmd);

                    resultvalue = "Added succesfully...";
                }
                else if (useraction == "E")
                {

                    sql = "SELECT first transactionssetdateformat('dd-mon-yyyy') from dual; ";
                    // The WHERE clause uses only the firm number, so every procselect row for that
                    // firm gets all eight values.
                    sql = sql + @" UPDATE  procselect
                                SET
                                    minleg =" + _listobj.lnminleg.ToString() + @",
                                    adddebitper = " + _listobj.lnadddebitper.ToString() + @",
                                    netmargin = " + _listobj.lnnetmargin.ToString() + @",
                                    netmarbhaircut = " + _listobj.lnnetmarbhaircut.ToString() + @",
                                    ossaleper = " + _listobj.lnossaleper.ToString()  + @",
                                    addspanper = " + _listobj.lnaddspanper.ToString() + @",
                                    addstockper = " + _listobj.lnaddstockper.ToString()  + @",
                                    addinterper = " + _listobj.lnaddinterper.ToString() + @"
                                WHERE
                                    cfirmnumber = '"+firmNumber+"' ";


                    cmd = db.GetSqlStringCommand(sql);
                    int retVal = db.ExecuteNonQuery(cmd);

                    resultvalue = "Updated succesfully...";
                }
            }
            catch (Exception ex)
            {
                resultvalue = ex.Message;
            }
            finally
            {
            
                // Exceptions are turned into the returned message above; the command is disposed
                // in both cases.
                if (cmd != null) cmd.Dispose();
            }
            return resultvalue;
        }
    }
}
