/*
 * Creates the SMS-charge journal through a stored procedure and returns the rows it produced. The
 * constructor prepares the shared library object, the database handle and the connection setup for
 * the current user. GenerateSmsCharges opens its own Oracle connection and transaction, logs the
 * request, and calls the package procedure. On the same connection it then reads the procedure's
 * work table into a DataTable, commits, and returns the table. The connection is closed in a
 * finally block whatever the outcome.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;
using Oracle.ManagedDataAccess.Client;
using System.Data.Common;

namespace DAL
{
    public class dalSmsCharges
    {

        private string message;
        private Database conndb;
        /// <summary>
        /// Library object handed to DBConnection.Initconnection in the constructor; its
        /// gcFirmnumber, gcFinancialyear and gcWindowsuser later become the first, second and
        /// fourth procedure parameters.
        /// </summary>
        ldclasslibrary objlib = null;
        modUser currUser = null;
       
        /// <summary>
        /// The order matters: objlib must exist before Initconnection receives it, and currUser
        /// must be stored before GetDatabase reads this.currUser.
        /// </summary>
        public dalSmsCharges(modUser currUser)
        {
            objlib = new ldclasslibrary();
            this.currUser = currUser;
            conndb = DBHelper.GetDatabase(this.currUser);
            DBConnection.Initconnection(currUser, objlib, "");
        }



        /// <summary>
        /// Returns the rows the procedure left in ldmast.tmpproctrn. Failures after the transaction
        /// starts, and an empty result, reach the caller as exceptions. Errors in getting or opening the
        /// connection reach the caller.
        /// </summary>
        public DataTable GenerateSmsCharges(DateTime tdJournaldate, string tcSpecialjv, string tcSeriescode,
                             string tcExchangecode, string tcBooktypecode, Int32 tnSettlement, string tcCreditAccount,
                             string tcNarrationline1, string tcNarrationline2, string tcNarrationline3,
                             string tcNarrationline4, Int32 tnFilegeneration)
        {


            string result = string.Empty;
            DataTable dt = new System.Data.DataTable();

            string mc = string.Empty;
            // The connection string comes from the current user, so each call opens a fresh
            // connection rather than using conndb.
            mc = DBHelper.GetMyconn(this.currUser);

            OracleConnection myconn = new OracleConnection(mc);
            myconn.Open();
            OracleTransaction transaction = null;
            // The transaction starts before the try block, so the catch and finally only guard
            // work done after this point.
            transaction = myconn.BeginTransaction();
            OracleCommand cmd = new OracleCommand();
            cmd.Connection = myconn;
            try
            {
                dalLDClassLibrary dx = new dalLDClassLibrary(this.currUser);
                // Writes an option-history record before the procedure runs. A failure here goes
                // to the catch and is rethrown. The journal date uses dd/MM/yyyy, so day 5 of
                // month 3 is written as 05/03/ followed by the four-digit year.
                dx.OptionHistory("A4005", "[Exchange Code : " + tcExchangecode + "][Book Type Code  : " + tcBooktypecode + "]" +
                    "[Settlement No  : " + Convert.ToString(tnSettlement) + "][Journal Date:" + tdJournaldate.ToString("dd/MM/yyyy") + "]" +
                    "[Credit Account:" + tcCreditAccount, 1967, "", "", "", 0, true);
                string sqlstr;
               

                 



                sqlstr = "";


                // The procedure name is the shared package prefix from DBOracleBackup followed by
                // GENERATESMSCHARGE.
                cmd.CommandText = DBOracleBackup.PACKAGENAME + "GENERATESMSCHARGE";
                cmd.CommandType = CommandType.StoredProcedure;
                // Ties the call to the transaction that is committed only after the result rows
                // have been read.
                cmd.Transaction = transaction;
              

                // OracleCommand binds by position unless BindByName is set. The order of the Add
                // calls below must therefore match the procedure's parameter list; the names here
                // do not decide the binding.
                OracleParameter p1 = new OracleParameter("tcfirmcode", OracleDbType.Char, 10);
                p1.Value = objlib.gcFirmnumber;
                cmd.Parameters.Add(p1);

                OracleParameter p2 = new OracleParameter("tcfinyear", OracleDbType.Char, 9);
                p2.Value = objlib.gcFinancialyear;
                cmd.Parameters.Add(p2);

                OracleParameter p3 = new OracleParameter("tcuserid", OracleDbType.Char, 100);
                p3.Value = this.currUser.UserID;
                cmd.Parameters.Add(p3);

                OracleParameter p4 = new OracleParameter("tcpcname", OracleDbType.Char, 100);
                p4.Value = objlib.gcWindowsuser;
                cmd.Parameters.Add(p4);

                OracleParameter p5 = new OracleParameter("tdjournaldate", OracleDbType.Date, 100);
                p5.Value = tdJournaldate;
                cmd.Parameters.Add(p5);

                OracleParameter p6 = new OracleParameter("tcspecialjv", OracleDbType.Char, 100);
                p6.Value = tcSpecialjv;
                cmd.Parameters.Add(p6);

                OracleParameter p7 = new OracleParameter("tcseriescode", OracleDbType.Char, 100);
                p7.Value = tcSeriescode;
                cmd.Parameters.Add(p7);

                OracleParameter p8 = new OracleParameter("tcexchangecode", OracleDbType.Char, 100);
                p8.Value = tcExchangecode;
                cmd.Parameters.Add(p8);

                OracleParameter p9 = new OracleParameter("tcbooktypecode", OracleDbType.Char, 100);
                p9.Value = tcBooktypecode;
                cmd.Parameters.Add(p9);

                // The integer settlement number is sent in a character-typed parameter, as is
                // tnFilegeneration further down.
                OracleParameter p10 = new OracleParameter("tnsettlement", OracleDbType.NChar, 100);
                p10.Value = tnSettlement;
                cmd.Parameters.Add(p10);

                OracleParameter p11 = new OracleParameter("tccreditaccount", OracleDbType.Char, 100);
                p11.Value = tcCreditAccount;
                cmd.Parameters.Add(p11);

                OracleParameter p12 = new OracleParameter("tcexpline1", OracleDbType.Char, 100);
                p12.Value = tcNarrationline1;
                cmd.Parameters.Add(p12);

                OracleParameter p13 = new OracleParameter("tcexpline2", OracleDbType.Char, 100);
                p13.Value = tcNarrationline2;
                cmd.Parameters.Add(p13);

                OracleParameter p14 = new OracleParameter("tcexpline3", OracleDbType.Char, 100);
                p14.Value = tcNarrationline3;
                cmd.Parameters.Add(p14);

                OracleParameter p15 = new OracleParameter("tcexpline4", OracleDbType.Char, 100);
                p15.Value = tcNarrationline4;
                cmd.Parameters.Add(p15);

                OracleParameter p16 = new OracleParameter("tnfilegeneration", OracleDbType.NChar, 100);
                p16.Value = tnFilegeneration;
                cmd.Parameters.Add(p16);

                // The procedure returns nothing directly; its output is read from
                // ldmast.tmpproctrn below.
                cmd.ExecuteNonQuery();

                // to_number with the masks '999', '999999' and '9' turns doctype, tnarrationno and
                // napayn into numbers, so '12' in doctype becomes 12. A value with more digits
                // than its mask makes the fill throw into the catch.
                sqlstr = sqlstr + "Select party_code,instrno,trandate,partyname,exchange,segment,servicetype, " +
                         "to_number(doctype, '999') as doctype,to_number(tnarrationno, '999999') as tnarrationno, " +
                         "amount, cdactual,yearr,to_number(napayn, '9') as napayn from ldmast.tmpproctrn ";



                // The adapter uses the same open connection. It therefore sees the rows the
                // procedure wrote inside the uncommitted transaction, and leaves the connection
                // open.
                OracleDataAdapter da = new OracleDataAdapter(sqlstr, myconn);
                int i = da.Fill(dt);

                // The commit comes after the fill, so the procedure's changes are kept only once
                // reading the result has succeeded.
                transaction.Commit();

                cmd.Dispose();

                result = "Success";

                // The charges are already committed here. This exception passes through the catch
                // to the caller.
                if (dt.Rows.Count <= 0)
                {
                    throw new Exception("No guaranteed charges are calculated for specified period...Please verify it..!");
                }
                return dt;

            }
            catch (Exception ex)
            {
                // The failure is passed on to the caller.
                result = "Failure " + ex.Message;

                if (transaction != null || myconn.State == System.Data.ConnectionState.Open)
                    transaction = null;
                // The bare throw keeps the original exception and its stack trace for the caller.
                throw;
            }
            finally
            {
                if (myconn != null)
                {
                    // Runs on success and on failure. Closing a connection in ADO.NET rolls back a
                    // transaction still pending on it, so a failed run keeps no uncommitted work.
                    myconn.Close();
                    myconn.Dispose();
                    transaction = null;
                }
            }

            return dt;


        }




    }
}
