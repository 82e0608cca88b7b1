/*
 * Reads and maintains rows of the holidaycode table, keyed by receipt code and the current user's
 * firm number. The constructor binds the user, an Enterprise Library Database, and an
 * Ldcommon.ldclasslibrary whose gcConn connection is passed to DBConnection.Initconnection.
 * ReciptExsitingQuiry builds a listing SELECT and returns it as text without running it.
 * InsertUpdateReceipt runs a count check and then one insert, update or soft delete on gcConn
 * inside a single Oracle transaction. Both methods call dalLDClassLibrary.OptionHistory with
 * module id 2291 first, and _qry is scratch text that each step overwrites.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;


namespace DAL
{
    public class dalReciptExsiting : DAL.DalDispose
    {
        Database dbDatabase;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;
        private string _qry;

        /// <summary>
        /// Holds gcConn, on which InsertUpdateReceipt begins its transaction and creates its
        /// command; it is created before Initconnection receives it.
        /// </summary>
        Ldcommon.ldclasslibrary a_Ldclasslibrary = null;
        string tscMessage = string.Empty;


        public dalReciptExsiting(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;

            a_Ldclasslibrary = new Ldcommon.ldclasslibrary();
            // CurrUserObj is assigned above so both GetDatabase and Initconnection get the
            // caller's user.
            dbDatabase = DBHelper.GetDatabase(_CurrUserObj);
            DBConnection.Initconnection(CurrUserObj, a_Ldclasslibrary, "");
            
        }

        #region "Properties"
        private Model.modUser CurrUserObj
        {
            get
            {
                return _CurrUserObj;
            }
            set
            {
                _CurrUserObj = value;
            }
        }
        #endregion

        /// <summary>
        /// The result is TXTQUIRY2 followed directly by the SELECT, with the firm number written
        /// into the text in quotes; only rows whose Hoc_deleteind is '0' are listed.
        /// </summary>
        public string ReciptExsitingQuiry()
        {
            _qry = string.Empty;
            _qry = LDAResource.LDAResource.TXTQUIRY2;
            _qry = _qry + "SELECT Hoc_recpcode, Hoc_remark FROM holidaycode  WHERE Hoc_deleteind='0' AND HOC_FIRMNUMBER='" + CurrUserObj.FirmNumber + "'";

            new dalLDClassLibrary(CurrUserObj).OptionHistory("0", LDAResource.LDAResource.TXTQUIRY2, 2291, "TXTQUIRY2", "", "", 0, true, 1);
            return _qry;
        }

        /// <summary>
        /// A null value is bound as DBNull.Value, so a null tcDesc is stored as a database NULL.
        /// </summary>
        private static void AddParameter(OracleCommand command, string name, object value)
        {
            command.Parameters.Add(new OracleParameter(name, value ?? DBNull.Value));
        }

        /// <summary>
        /// UserAction picks the branch: TXTEDITOPT inserts, TXTALTOPT updates the remark and both
        /// reprocess values, TXTDELTOPT marks the row deleted. Each branch first counts rows for
        /// the code and firm; insert needs 0, update and delete need exactly 1, so a count of 2 is
        /// reported as no record. An action matching none of them commits with no writes and
        /// returns "TRANSSUCCESS".
        /// </summary>
        public string InsertUpdateReceipt(string tcCode, string tcDesc, int tnreprocess, int tnhoreprocess, string UserAction)
        {
            string Msg = LDAResource.LDAResource.TRANSSUCCESS;
            OracleTransaction objTransaction = null;
            // The transaction and command are set up before the try, so a failure here bypasses
            // the rollback handler below.
            objTransaction = a_Ldclasslibrary.gcConn.BeginTransaction();
            OracleCommand objOracleCommd = a_Ldclasslibrary.gcConn.CreateCommand();
            objOracleCommd.CommandType = CommandType.Text;
            objOracleCommd.Transaction = objTransaction;
            // Binding by name lets the UPDATE add pDesc before pCode although the SQL uses them in
            // another order.
            objOracleCommd.BindByName = true;
            int Countr = 0;

            try
            {
                // For code "H01" this gives "H01##" followed by the action text.
                string Operation = tcCode + "##" + UserAction;
                string Remarks = LDAResource.LDAResource.TXTSAVE;
                int moduleId = 2291;

                // The history call comes before the count check and is not given objTransaction.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Remarks, Operation, moduleId, LDAResource.LDAResource.TXTQUIRY2, "", "", 0, true, 1);

                if (UserAction == LDAResource.LDAResource.TXTEDITOPT)
                {
                    _qry = string.Empty;
                    _qry = _qry + "SELECT COUNT(*) FROM HOLIDAYCODE WHERE HOC_RECPCODE = :pCode AND HOC_FIRMNUMBER = :pFirm";

                    objOracleCommd.CommandText = _qry;
                    // The one command is reused for the count and the write, so old parameters are
                    // cleared before each new statement.
                    objOracleCommd.Parameters.Clear();
                    AddParameter(objOracleCommd, "pCode", tcCode);
                    AddParameter(objOracleCommd, "pFirm", CurrUserObj.FirmNumber);

                    Countr = 0;
                    Countr = Convert.ToInt32(objOracleCommd.ExecuteScalar());

                    // The count does not look at HOC_DELETEIND, so a soft-deleted code still
                    // counts and adding it again raises TXTDUPLICATE.
                    if (Countr == 0)
                    {
                        _qry = string.Empty;

                        _qry += " INSERT";
                        _qry += " INTO ";
                        _qry += " holidaycode(hoc_firmnumber,hoc_recpcode,";
                        _qry = _qry + " hoc_remark,hoc_reprocess,hoc_horeprocess,hoc_enterby,hoc_entertime) VALUES ";
                        _qry = _qry + "( :pFirm, :pCode, :pDesc, :pReprocess, :pHoReprocess, ' ', sysdate)";

                        objOracleCommd.CommandText = _qry;
                        objOracleCommd.Parameters.Clear();
                        AddParameter(objOracleCommd, "pFirm", CurrUserObj.FirmNumber);
                        AddParameter(objOracleCommd, "pCode", tcCode);
                        AddParameter(objOracleCommd, "pDesc", tcDesc);
                        // Both reprocess values are bound as text, e.g. 1 becomes "1".
                        AddParameter(objOracleCommd, "pReprocess", tnreprocess.ToString());
                        AddParameter(objOracleCommd, "pHoReprocess", tnhoreprocess.ToString());
                        int stLogInCount = objOracleCommd.ExecuteNonQuery();
                    }
                    else
                    {
                        // Thrown inside the try, so the handler below rolls back and rethrows it
                        // with the same message.
                        throw new Exception(LDAResource.LDAResource.TXTDUPLICATE);
                    }

                }

                if (UserAction == LDAResource.LDAResource.TXTALTOPT)
                {
                    _qry = string.Empty;
                    _qry = _qry + "SELECT COUNT(*) FROM HOLIDAYCODE WHERE HOC_RECPCODE = :pCode AND HOC_FIRMNUMBER = :pFirm";


                    objOracleCommd.CommandText = _qry;
                    objOracleCommd.Parameters.Clear();
                    AddParameter(objOracleCommd, "pCode", tcCode);
                    AddParameter(objOracleCommd, "pFirm", CurrUserObj.FirmNumber);
                    Countr = 0;
                    Countr = Convert.ToInt32(objOracleCommd.ExecuteScalar());
                    if (Countr == 1)
                    {
                        _qry = string.Empty;

                        _qry = _qry + "UPDATE HOLIDAYCODE ";
                        _qry = _qry + "SET HOC_REMARK = :pDesc, HOC_REPROCESS = :pReprocess, HOC_HOREPROCESS = :pHoReprocess";
                        _qry = _qry + " WHERE HOC_RECPCODE = :pCode AND HOC_FIRMNUMBER = :pFirm";


                        objOracleCommd.CommandText = _qry;
                        objOracleCommd.Parameters.Clear();
                        AddParameter(objOracleCommd, "pDesc", tcDesc);
                        AddParameter(objOracleCommd, "pReprocess", tnreprocess.ToString());
                        AddParameter(objOracleCommd, "pHoReprocess", tnhoreprocess.ToString());
                        AddParameter(objOracleCommd, "pCode", tcCode);
                        AddParameter(objOracleCommd, "pFirm", CurrUserObj.FirmNumber);
                        int stLogInCount = objOracleCommd.ExecuteNonQuery();
                    }
                    else
                    {
                        throw new Exception(LDAResource.LDAResource.TXTNORECORD);
                    }
                }

                if (UserAction == LDAResource.LDAResource.TXTDELTOPT)
                {
                    _qry = string.Empty;
                    _qry = _qry + "SELECT COUNT(*) FROM HOLIDAYCODE WHERE HOC_RECPCODE = :pCode AND HOC_FIRMNUMBER = :pFirm";
                    objOracleCommd.CommandText = _qry;
                    objOracleCommd.Parameters.Clear();
                    AddParameter(objOracleCommd, "pCode", tcCode);
                    AddParameter(objOracleCommd, "pFirm", CurrUserObj.FirmNumber);
                    Countr = 0;

                    Countr = Convert.ToInt32(objOracleCommd.ExecuteScalar());

                    if (Countr == 1)
                    {
                        _qry = string.Empty;

                        _qry = _qry + "UPDATE HOLIDAYCODE ";
                        // The row stays in the table; ReciptExsitingQuiry's Hoc_deleteind '0'
                        // filter is what hides it from the listing.
                        _qry = _qry + "SET HOC_DELETEIND  = '1'";
                        _qry = _qry + " WHERE HOC_RECPCODE = :pCode AND HOC_FIRMNUMBER = :pFirm";

                        objOracleCommd.CommandText = _qry;
                        objOracleCommd.Parameters.Clear();
                        AddParameter(objOracleCommd, "pCode", tcCode);
                        AddParameter(objOracleCommd, "pFirm", CurrUserObj.FirmNumber);
                        objOracleCommd.ExecuteNonQuery();
                    }
                    else
                    {
                        throw new Exception(LDAResource.LDAResource.TXTNORECORD);

                    }
                }
                // Commit transaction here
                objTransaction.Commit();
                objOracleCommd.Dispose();
                objOracleCommd = null;

                // The returned values are literal keys, not resource lookups: "MsgStatus" after an
                // insert or update, "TRANSSUCCESS" after a delete or an unmatched action.
                if (UserAction == LDAResource.LDAResource.TXTEDITOPT || UserAction == LDAResource.LDAResource.TXTALTOPT)
                    Msg = ("MsgStatus");
                else
                    Msg = ("TRANSSUCCESS");


            }
            catch (Exception ex)
            {
                //Rollback the transaction    

                objTransaction.Rollback();
                // ORA-00001 is Oracle's unique-constraint error, for example two inserts of the
                // same code that both passed the count check; it is reported as TXTDUPLICATE. Any
                // other error is rethrown as a new Exception carrying only its message.
                if (ex.Message.StartsWith("ORA-00001"))
                    throw (new Exception(LDAResource.LDAResource.TXTDUPLICATE));
                else
                    throw (new Exception(ex.Message));
            }
            // Reached only after a commit, since every failure path rethrows.
            return Msg;
        }

    }
}
