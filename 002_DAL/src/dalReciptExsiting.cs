/*
 * Builds and runs the SQL that maintains receipt types in the misrcpt table for the current user's
 * firm. The constructor keeps the user and prepares objlib, whose gcConn connection
 * InsertUpdateReceipt uses. ReciptExsitingQuiry only returns a select string for a caller to
 * execute, while InsertUpdateReceipt runs its statements itself inside one Oracle transaction. A
 * row counts as active when fdesktopid, fappid and sbu are all non-null, and each action counts
 * matching rows before it writes.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    public class dalReciptExsiting
    {
        private Database db;
        private string sql;
        private Model.modUser _CurrUserObj;
        Ldcommon.ldclasslibrary objlib = null;
        /// <summary>
        /// Holds the SQL text of the current call; both public methods overwrite it, so calls on
        /// the same instance replace each other's text.
        /// </summary>
        private string _Qry = string.Empty;
        #region Class Methods
        /// <summary>
        /// Needs a non-null user, because later queries read its FirmNumber.
        /// </summary>
        public dalReciptExsiting(Model.modUser vCurrUserObj)
        {
            this._CurrUserObj = vCurrUserObj;
            objlib = new Ldcommon.ldclasslibrary();
            string InitConnect;
            db = DBHelper.GetDatabase(this._CurrUserObj);
            // objlib is passed here before either method runs. InsertUpdateReceipt later begins a
            // transaction on objlib.gcConn, and BeginTransaction only works on an open connection.
            InitConnect = DBConnection.Initconnection(_CurrUserObj, objlib,"");
        }

        #endregion

        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Returns the SQL text without running it. The caller executes it and gets code,
        /// description, both reprocess values, creation date and tcuid.
        /// </summary>
        public string ReciptExsitingQuiry()
        {
            _Qry = string.Empty;
            _Qry = "select a.tccode, a.tcdesc, a.tnreprocess, a.tnhoreprocess, a.dcredat,tcuid ";
            // The firm number is joined into the table name, unlike InsertUpdateReceipt, which
            // filters a firmnumber column in misrcpt. One fixed code is left out of the listing.
            _Qry = _Qry + "from " + CurrUserObj.FirmNumber + "misrcpt a where a.tccode != 'RD00000145' ";

            // Records a history entry each time the query text is requested.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("AldeRia","Displayed Data",2291,"","","",0,true);

            return _Qry;

        }

        /// <summary>
        /// Runs one of three actions, Update, Inactivate or Activate, in a single transaction and
        /// returns a status message. Any other UserAction writes nothing, still commits and returns
        /// the second message.
        /// </summary>
        public string InsertUpdateReceipt(string tcCode, string tcDesc, int tnreprocess, int tnhoreprocess, string UserAction)
        {
            string msg = "Fail";

            OracleTransaction transaction = null;
            transaction = objlib.gcConn.BeginTransaction();
            OracleCommand command = objlib.gcConn.CreateCommand();
            command.CommandType = CommandType.Text;
            command.Transaction = transaction;
            // With BindByName the parameters match by name, so the order of Add calls does not
            // need to follow the SQL.
            command.BindByName = true;
            int y=0;
            

            try
            {
               string _Action = "Receipt Type:"  + tcCode + " Type Action:" + UserAction;
               // The history entry is written before any check, so a request that is later refused
               // still gets logged.
               new dalLDClassLibrary(CurrUserObj).OptionHistory("Insert/Update", _Action, 2291, "", "", "", 0,true);

                // Update writes only when no active row exists for the code. It then inserts a new
                // row and leaves the three flag columns out of the column list.
                if (UserAction == "Update")
                {

                    _Qry = string.Empty;
                    _Qry = _Qry + "select count(*) as count from misrcpt where tccode = :tccode";
                    _Qry = _Qry + " and fdesktopid is not null and fappid is not null and  sbu is not null and firmnumber = :firmnumber";

                    command.CommandText = _Qry;
                    command.Parameters.Clear();
                    command.Parameters.Add("tccode", tcCode);
                    command.Parameters.Add("firmnumber", CurrUserObj.FirmNumber);
                    y = 0;
                    y = Convert.ToInt32(command.ExecuteScalar());

                    // A count of 1 or more means an active row already exists, and the exception
                    // rolls back in the catch block.
                    if (y == 0)
                    {
                        _Qry = string.Empty;
                        _Qry = _Qry    + "insert into misrcpt ";
                        _Qry = _Qry    + "(firmnumber, tccode, tcdesc, ";
                        _Qry = _Qry    + "tnreprocess, tnhoreprocess) ";
                        _Qry = _Qry    + "values (:firmnumber, :tccode, :tcdesc, :tnreprocess, :tnhoreprocess)";

                        command.CommandText = _Qry;
                        command.Parameters.Clear();
                        command.Parameters.Add("firmnumber", CurrUserObj.FirmNumber);
                        command.Parameters.Add("tccode", tcCode);
                        command.Parameters.Add("tcdesc", tcDesc);
                        command.Parameters.Add("tnreprocess", tnreprocess);
                        command.Parameters.Add("tnhoreprocess", tnhoreprocess);
                        int f = command.ExecuteNonQuery();
                    }
                    else throw new Exception ("This Receipt code used in the transaction, so Unable to update");
                }
                // Inactivate needs exactly one active row. For example, a count of 1 clears the
                // flags, but 0 or 2 throws.
                if (UserAction == "Inactivate")
                {

                    _Qry = string.Empty;
                    _Qry = _Qry + "select count(*) as count from misrcpt where tccode = :tccode";
                    _Qry = _Qry + " and fdesktopid is not null and fappid is not null and  sbu is not null and firmnumber = :firmnumber";

                    command.CommandText = _Qry;
                    command.Parameters.Clear();
                    command.Parameters.Add("tccode", tcCode);
                    command.Parameters.Add("firmnumber", CurrUserObj.FirmNumber);
                    y = 0;
                    y = Convert.ToInt32(command.ExecuteScalar());

                    if (y == 1)
                    {
                        _Qry = string.Empty;
                        // Clearing the three flag columns turns the row inactive in the counts
                        // used here. Description and reprocess values are saved in the same
                        // statement.
                        _Qry  = _Qry +  "update misrcpt set fdesktopid = null, fappid = null, sbu = null";
                        _Qry  = _Qry  + ", tcdesc = :tcdesc, " + "tnreprocess = :tnreprocess, " + "tnhoreprocess = :tnhoreprocess";
                        _Qry  = _Qry  + " where firmnumber = :firmnumber and tccode = :tccode";
                        command.CommandText = _Qry;
                        command.Parameters.Clear();
                        command.Parameters.Add("tcdesc", tcDesc);
                        command.Parameters.Add("tnreprocess", tnreprocess);
                        command.Parameters.Add("tnhoreprocess", tnhoreprocess);
                        command.Parameters.Add("firmnumber", CurrUserObj.FirmNumber);
                        command.Parameters.Add("tccode", tcCode);
                        int ii = command.ExecuteNonQuery();
                    }
                    else throw new Exception("This Receipt code used in the transaction, so Unable to Inactivate");
                       
                }
                // Activate looks for the opposite state, exactly one row whose three flags are all
                // null.
                if (UserAction == "Activate")
                {
                    _Qry = string.Empty;
                    _Qry = _Qry + "select count(*) as count from misrcpt where tccode = :tccode";
                    _Qry = _Qry + " and fdesktopid is null and fappid is null and  sbu is null and firmnumber = :firmnumber";

                    command.CommandText = _Qry;
                    command.Parameters.Clear();
                    command.Parameters.Add("tccode", tcCode);
                    command.Parameters.Add("firmnumber", CurrUserObj.FirmNumber);
                    y = 0;
                    y = Convert.ToInt32(command.ExecuteScalar());

                    if (y == 1)
                    {
                        _Qry = string.Empty;
                        // Fixed values fill the flags, so the row satisfies the non-null check
                        // that Update and Inactivate use.
                        _Qry = _Qry + "update misrcpt set fdesktopid = 'admin' , fappid = 'admin' , sbu = 'Admin'";
                        _Qry = _Qry + " where firmnumber = :firmnumber and tccode = :tccode";

                        command.CommandText = _Qry;
                        command.Parameters.Clear();
                        command.Parameters.Add("firmnumber", CurrUserObj.FirmNumber);
                        command.Parameters.Add("tccode", tcCode);
                        int k10 = command.ExecuteNonQuery();
                    }
                    else throw new Exception("This Receipt code used in the transaction, so Unable to Activate");
                }
                // Commits only after the chosen branch passes its count check and writes.
                transaction.Commit();
                command.Dispose();
                command = null;
                // Update and Inactivate return the first message. Activate and any other value
                // return the second.
                if (UserAction == "Update" || UserAction == "Inactivate")
                    msg = "Recipt type updated successfuly";
                else msg = "Recipt type Inactivated successfuly";
            }
            catch (Exception exp)
            {
                // Any failure rolls back every write of this call, including an insert or update
                // that already ran.
                transaction.Rollback();

                // ORA-00001 is Oracle's unique-constraint error, so a duplicate key becomes
                // "Values already exist". Any other error is rethrown with its message only.
                if (exp.Message.StartsWith("ORA-00001"))
                    throw new Exception("Values already exist");
                 else
                    throw new Exception(exp.Message);
            }
            return msg;
        }

        }

    }
