/*
 * Reads and saves file-directory settings and fetches stock data for switching a client between
 * POA and non-POA, all through the shared LDCommon connection. The two read methods report
 * database failures through LDCommon.gcErrormessage, turn them into exceptions, and release the
 * connection with DBConnection.Kill in a finally block. insertfiledirect logs an option-history
 * entry, then runs a stored procedure inside a transaction opened on LDCommon.gcConn. It returns a
 * status string instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;
using Model;

namespace DAL.Masters
{
    public partial class dalTerminal : DalDispose
    {
        /// <summary>
        /// Returns file-directory rows for the current firm together with the exchange file name,
        /// the file format and the bank code. A positive lnRecNo narrows the result to one record,
        /// while zero or a negative value returns every matching row.
        /// </summary>
        public DataTable insertfilefetch(double lnRecNo)
        {
            string Strqrystrpro=string.Empty;
            string lcErrormsg = string.Empty;
            DataTable lcDataTable = new DataTable();
            try
            {
                Strqrystrpro = Strqrystrpro + "select filetype.cfiledirectory , exchbook.cfilename , exchbook.cfileformat , exbankcode.cbankcode  ";
                Strqrystrpro = Strqrystrpro + " from ";
                // Only directory rows whose file type has itype 5 are selected.
                Strqrystrpro = Strqrystrpro + "( select * from filedirectory where cfirmnumber = '" + LDCommon.gcFirmnumber + "' and cfiletype in (select cfiletype from  filetype where itype in (5)) ) filetype ";
                Strqrystrpro = Strqrystrpro + "left outer join ";
                Strqrystrpro = Strqrystrpro + "(select distinct cfirmnumber , cexchcode , cBookTypecode , cfeedfrom , cfilename , cfileformat from exchanges ) exchbook ";
                Strqrystrpro = Strqrystrpro + "on filetype.cexchcode = exchbook.cexchcode and filetype.cbooktypecode = exchbook.cbooktypecode and filetype.cfirmnumber = exchbook.cfirmnumber ";
                Strqrystrpro = Strqrystrpro + "left outer join ";
                Strqrystrpro = Strqrystrpro + "(select distinct cfirmnumber , cdefaultbank , cbankcode from bankdetail )exbankcode ";
                // The bank is matched on the exchange's cfeedfrom value. Because both joins are
                // left outer joins, directory rows with no matching exchange or bank still appear,
                // with null columns.
                Strqrystrpro = Strqrystrpro + "on exbankcode.cfirmnumber = exchbook.cfeedfrom ";
                // For example, lnRecNo 12 appends " where filetype.nrecslno =12".
                if (lnRecNo > 0)
                    Strqrystrpro = Strqrystrpro + " where filetype.nrecslno =" + lnRecNo.ToString() + "";

                lcDataTable = LDCommon.Ld_Datatable(Strqrystrpro);
                // Ld_Datatable signals failure through gcErrormessage, so the message is checked
                // here and raised as an exception.
                lcErrormsg = LDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }
            }
            finally
            {
                // This also runs when the exception above is thrown, so the connection is released
                // on both paths.
                DBConnection.Kill(LDCommon);
            }
            return lcDataTable;
        }





        /// <summary>
        /// Returns "Success", or "Failed " followed by the exception message. Exceptions are caught
        /// here and never reach the caller. The transaction is opened before the try block.
        /// </summary>
        public string insertfiledirect(Model.filedirectory filedirec,string UserAction)
        {
            string lcRetmsg = null;

            string lcErrormsg = string.Empty;

            OracleTransaction sqlTrans = null;
            sqlTrans = LDCommon.gcConn.BeginTransaction();
            OracleCommand Sqlcommand = LDCommon.gcConn.CreateCommand();
            Sqlcommand.Transaction = sqlTrans;

            System.Data.Common.DbCommand sqlCommandstrpro = null;

            string sSQLstrpro = null;
            int result = 0;
            DataTable lcDataTable = new DataTable();
            try
            {
                var cUserText = "Type filedirectory";
                // "Modify" appends " from" and "Add" appends " to"; any other action appends
                // nothing.
                cUserText = cUserText + (UserAction == "Modify" ? " from " : (UserAction == "Add" ? " to " : ""));
                dalLDClassLibrary userga = new dalLDClassLibrary(_CurrentUser);
                // The history entry is written before the save is attempted.
                userga.OptionHistory("Setting",cUserText,2702,"FILEDIRECTORY", "", "", 0, true, 1);

                if ((filedirec.tcoptionname == "BULK_ALLOCATION"))
                {
                    if ((UserAction == "Modify"))
                    {
                        lcErrormsg = "Update exchanges set tcoperator = ";
                        lcErrormsg = lcErrormsg + " where cfirmnumber = '" + filedirec.cFirmnumber + "'";
                        lcErrormsg = lcErrormsg + " and tcoperator = '" + filedirec.tcoperator + "'";
                    }
                }
                else
                {
                    if (UserAction == "Add" || UserAction == "Delete" || UserAction == "Modify")
                    {
                        sqlCommandstrpro = db.GetStoredProcCommand("up_saveupdatefiledirectory");
                        // Only the first character of icuseraction is sent, for example "Add"
                        // becomes "A". An empty value makes Substring throw, which ends in the
                        // "Failed" message.
                        db.AddInParameter(sqlCommandstrpro, "ps_useraction_n", DbType.String, filedirec.icuseraction.Substring(0, 1));
                        db.AddInParameter(sqlCommandstrpro, "pc_firmnumber_c", DbType.String, _CurrentUser.FirmNumber);
                        // The codes are right-padded with spaces to fixed widths (40, 4, 2, 10 and
                        // 15). Longer values are passed through without being cut.
                        db.AddInParameter(sqlCommandstrpro, "pc_filetype_c", DbType.String, filedirec.cFiletype.PadRight(40, ' '));
                        db.AddInParameter(sqlCommandstrpro, "pc_exchcode_c", DbType.String, filedirec.cExchcode.PadRight(4, ' '));
                        db.AddInParameter(sqlCommandstrpro, "pc_booktypecode_c", DbType.String, filedirec.cBooktypecode.PadRight(2, ' '));
                        db.AddInParameter(sqlCommandstrpro, "pc_filedirectory", DbType.String, filedirec.cfiledirectory);
                        db.AddInParameter(sqlCommandstrpro, "pc_filename_c", DbType.String, filedirec.cfileName);
                        db.AddInParameter(sqlCommandstrpro, "pc_bankcode_c", DbType.String, filedirec.cbankcode.PadRight(10, ' '));
                        db.AddInParameter(sqlCommandstrpro, "pc_fileformat_c", DbType.String, filedirec.cfileformat.PadRight(15,' '));
                    }
                    db.ExecuteNonQuery(sqlCommandstrpro);

                    // Commit runs only after the procedure succeeds. If ExecuteNonQuery throws,
                    // the commit is skipped and the catch block builds the failure message.
                    sqlTrans.Commit();
                 
                }
                lcRetmsg = "Success";
            }
            catch (Exception ex)
           {
                lcRetmsg = "Failed " + ex.Message;
            }
            finally
            {
                // The command is disposed whether or not the save succeeded.
                if (sqlCommandstrpro != null) ((IDisposable)sqlCommandstrpro).Dispose();
            }
            return lcRetmsg;
        }


        /// <summary>
        /// Delegates to getpoanonpoastock, passing the shared LDCommon. Any exception is rethrown
        /// only when gcErrormessage holds an error. Otherwise the table is returned, and it is
        /// still the new empty one if the call threw before assigning it.
        /// </summary>
        public DataTable getPoatoNonPoa(string tcClientcode, string tcClientdpid, string tcClientdpcode, String tcPoaflag, DateTime tdTransactiondate, int tnAuditpickup)
        {
            DataTable lcDataTable = new DataTable();
            string lcErrormsg = string.Empty;
            try
            {
                genericfunctions.genfunction lcGenfunction = new genericfunctions.genfunction();
                lcDataTable = lcGenfunction.getpoanonpoastock(LDCommon, tcClientcode, tcClientdpid, tcClientdpcode, tcPoaflag, tdTransactiondate, tnAuditpickup);
                lcErrormsg = LDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }
            }
            catch (Exception)
            {
                lcErrormsg = LDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormsg))
                    throw new Exception(lcErrormsg);
            }
            finally
            {
                // Releases the connection on success, after a rethrow, and after a swallowed
                // exception.
                DBConnection.Kill(LDCommon);
            }
            return lcDataTable;
        }
    }
}
