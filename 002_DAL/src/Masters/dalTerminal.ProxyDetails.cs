/*
 * Reads proxy detail rows from an XML file and writes them to the proxydetails table with a single
 * array-bound Oracle command run inside one transaction. Each XML column is copied into its own
 * list, and each list becomes one array parameter of the PL/SQL block. Every input row then runs
 * the block's delete, insert and follow-up update once. The connection held in loLdcommon must
 * already be open, and it is closed again on each exit path. Input problems set gcErrormessage and
 * return null, while errors during the write are logged, rolled back and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data ;
using DAL ;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using System.Linq;
using Model ;

namespace DAL.Masters
{
    public partial class dalTerminal : DalDispose
    {
        #region Save Methods

        /// <summary>
        /// Update or Insert Proxydetails details ...
        /// </summary>
        /// <param name="loLdcommon"></param>
        /// <param name="tcXmlFilename"></param>
        public string UpdateProxydetails(Ldcommon.ldclasslibrary loLdcommon, string tcXmlFilename)
        {

            // Declared outside the try block so that the catch block can log the SQL text when a
            // failure occurs.
            string stmt = string.Empty;
            string lcMssg = string.Empty;
            DataTable dt = new DataTable();
            DataTable dropcopytable = new DataTable();
            // Stays null until BeginTransaction runs, which lets the catch block tell whether
            // there is anything to roll back.
            OracleTransaction transaction = null;

            OracleCommand cmdbulkcopy = loLdcommon.gcConn.CreateCommand();

            // A closed connection is rejected at once, and the method leaves it as it is.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = ("");
                return null;
            }
            try
            {
                // A 32-bit process on a 64-bit OS is refused before any file or database work
                // starts, and the connection is closed.
                if ((Environment.Is64BitOperatingSystem) && !(Environment.Is64BitProcess))
                {
                    loLdcommon.gcErrormessage = ("");
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                if (String.IsNullOrEmpty(tcXmlFilename))
                {
                    loLdcommon.gcErrormessage = ("");
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                // The error message includes the trimmed path of the missing file.
                if (File.Exists(tcXmlFilename) == false)
                {
                    loLdcommon.gcErrormessage = ("Error ! '" + tcXmlFilename.Trim() + "' input file not found.");
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                // Every column read below must exist in the loaded table, because a missing column
                // makes the row indexer throw, and execution then goes to the catch block.
                XmlReadMode res = dropcopytable.ReadXml(tcXmlFilename);

                // These are parallel lists in which index i of every list comes from row i. Array
                // binding needs all of them to have the same length.
                List<string> lcfirmnumber = new List<string>();
                List<string> lcchrmastcd = new List<string> {};
                List<string> lcmkrid = new List<string> { };
                List<int> lnportid = new List<int> { };
                List<string> lcname = new List<string> { };
                List<int> lntypeofrelation = new List<int> {};
                List<int> lnadmin = new List<int> { };
                List<int> lnproxyclass = new List<int> { };
                List<string> lcetomalgo = new List<string> { };
                List<string> lcallow_top = new List<string> { };
                List<string> lcallow_pay = new List<string> { };
                List<string> lcallow_etom = new List<string> { };
                List<string> lcproxymastcd = new List<string> { };
                List<DateTime> lddmkrdate = new List<DateTime>();
                List<DateTime> lddmdfrdate = new List<DateTime>();
                List<DateTime> lddproxyvaliddate = new List<DateTime>();
                List<string> lcscripproxyid = new List<string> { };


                // When the file holds no rows, the lists stay empty.
                if (dropcopytable.Rows.Count > 0 && dropcopytable != null)
                {
                    for (int i = 0; i <= dropcopytable.Rows.Count - 1; i++)
                    {
                        // Convert.ToString turns a DBNull cell into an empty string, whereas the
                        // Int32 and DateTime conversions below throw on blank or non-numeric
                        // values. One bad row therefore stops the whole load.
                        lcfirmnumber.Add(Convert.ToString(dropcopytable.Rows[i]["firmnumber"]));
                        lcchrmastcd.Add(Convert.ToString(dropcopytable.Rows[i]["chrmastcd"]));
                        lcmkrid.Add(Convert.ToString(dropcopytable.Rows[i]["mkrid"]));
                        lnportid.Add(Convert.ToInt32(dropcopytable.Rows[i]["portid"]));
                        lcname.Add(Convert.ToString(dropcopytable.Rows[i]["name"]));
                        lntypeofrelation.Add(Convert.ToInt32(dropcopytable.Rows[i]["typeofrelation"]));
                        lnadmin.Add(Convert.ToInt32(dropcopytable.Rows[i]["isadmin"]));
                        lnproxyclass.Add(Convert.ToInt32(dropcopytable.Rows[i]["proxyclass"]));
                        lcetomalgo.Add(Convert.ToString(dropcopytable.Rows[i]["etomalgo"]));
                        lcallow_top.Add(Convert.ToString(dropcopytable.Rows[i]["allowtop"]));
                        lcallow_pay.Add(Convert.ToString(dropcopytable.Rows[i]["allowpayout"]));
                        lcallow_etom.Add(Convert.ToString(dropcopytable.Rows[i]["allowetom"]));
                        // A blank proxymastcd is stored as an empty string, which Oracle binds as
                        // NULL, and the nvl in the delete then compares it as a single space.
                        lcproxymastcd.Add(Convert.ToString(dropcopytable.Rows[i]["proxymastcd"]));
                        lddmkrdate.Add(Convert.ToDateTime(dropcopytable.Rows[i]["mkrdate"]));
                        lddmdfrdate.Add(Convert.ToDateTime(dropcopytable.Rows[i]["mdfrdate"]));
                        lddproxyvaliddate.Add(Convert.ToDateTime(dropcopytable.Rows[i]["proxyvaliddate"]));
                        lcscripproxyid.Add(Convert.ToString(dropcopytable.Rows[i]["scripproxyid"]));
                    }
                }

                // The command joins this transaction, so all rows commit together or none of them
                // do.
                transaction = loLdcommon.gcConn.BeginTransaction();
                cmdbulkcopy.Transaction = transaction;

                // char datatypes
                OracleParameter FIRMNUMBERpara = new OracleParameter("FIRMNUMBER", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter CHRMASTCDpara = new OracleParameter("CHRMASTCD", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter mkrIDpara = new OracleParameter("mkrid", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter nameppara = new OracleParameter("nameP", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter etomalgopara = new OracleParameter("etomalgo", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter allow_toppara = new OracleParameter("allow_top", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter allow_paypara = new OracleParameter("allow_pay", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter allow_etompara = new OracleParameter("allow_etom", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter proxymastpara = new OracleParameter("PROXYMASTCD", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter scripproxyidpara = new OracleParameter("scripproxyid", OracleDbType.Char, ParameterDirection.Input);
                // Bound to the firm of the current user rather than to the firm named in the file,
                // so deletes and updates never reach another firm's rows.
                OracleParameter curfirmnumberpara = new OracleParameter("curfirmnumber", OracleDbType.Char, ParameterDirection.Input);

                OracleParameter portidpara = new OracleParameter("portid", OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter typeofrelationpara = new OracleParameter("typeofrelation", OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter adminpara = new OracleParameter("admins", OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter proxyclasspara = new OracleParameter("proxyclass", OracleDbType.NChar, ParameterDirection.Input);

                //date datatype
                OracleParameter dmkrdatepara = new OracleParameter("mkrdate", OracleDbType.Date, ParameterDirection.Input);
                OracleParameter ddmdfrdatepara = new OracleParameter("mdfrdate", OracleDbType.Date, ParameterDirection.Input);
                OracleParameter ddproxyvaliddatepara = new OracleParameter("proxyvaliddate", OracleDbType.Date, ParameterDirection.Input);

                // Clears the parameters first so that the Add calls below do not append to
                // parameters left on the command.
                cmdbulkcopy.Parameters.Clear();
                              
                // The anonymous PL/SQL block runs once per array element. For each row it deletes
                // any existing row with the same key (firmnumber, chrmastcd, mkrid, portid,
                // proxymastcd), then inserts that row, so duplicate keys in the file end with the
                // last occurrence stored. The delete is restricted to the current user's firm.
                // A null proxymastcd is compared as a single space, so it matches existing rows
                // stored with a null or a space proxymastcd.
                stmt = " ";
                stmt = stmt + "  BEGIN";
                stmt = stmt + "   DELETE proxydetails where firmnumber = :curfirmnumber and (firmnumber,chrmastcd,mkrid,portid,nvl(proxymastcd,' ')) in ";
                stmt = stmt + "   (select :firmnumber,:chrmastcd,:mkrid,:portid,nvl(:proxymastcd,' ') from dual)  ;";
                stmt = stmt + "   INSERT INTO proxydetails";
                stmt = stmt + "   (FIRMNUMBER, CHRMASTCD,MKRID, MKRDATE, NAME,  TYPEOFRELATION,  ISADMIN, ";
                stmt = stmt + "   PORTID,MDFRID,MDFRDATE,  PROXYCLASS, ETOMALGO, ALLOWTOP, ALLOWPAYOUT, ";
                stmt = stmt + "   ALLOWETOM, PROXYVALIDDATE, PROXYMASTCD)";
                stmt = stmt + "   VALUES";
                stmt = stmt + "  ";
                stmt = stmt + "   (:FIRMNUMBER,:CHRMASTCD , :mkrid, :mkrdate, :nameP, :typeofrelation, :admins, ";
                stmt = stmt + "    :portid, :mkrid, :mdfrdate, :proxyclass, :etomalgo, :allow_top, :allow_pay, ";
                stmt = stmt + "   :allow_etom,  :proxyvaliddate,:proxymastcd) ;";
                // Runs after each insert, once per array element, and sets a space in place of a
                // null PROXYMASTCD on port 1 rows of the current firm.
                stmt = stmt + "   update proxydetails set PROXYMASTCD=' ' where PROXYMASTCD is null and portid=1 and firmnumber = :curfirmnumber;";
                stmt = stmt + "   END;";
                // The row count drives array binding. Each parameter value must be an array of
                // exactly this length, so 3 XML rows mean 3 executions of the block.
                cmdbulkcopy.ArrayBindCount = Enumerable.Count(lcfirmnumber);
                // Binding by name lets the parameters be added in any order and lets :mkrid fill
                // both MKRID and MDFRID in the insert.
                cmdbulkcopy.BindByName = true;

                cmdbulkcopy.Parameters.Add(FIRMNUMBERpara).Value = lcfirmnumber.ToArray();
                cmdbulkcopy.Parameters.Add(CHRMASTCDpara).Value = lcchrmastcd.ToArray();
                cmdbulkcopy.Parameters.Add(mkrIDpara).Value = lcmkrid.ToArray();
                cmdbulkcopy.Parameters.Add(nameppara).Value = lcname.ToArray();
                cmdbulkcopy.Parameters.Add(etomalgopara).Value = lcetomalgo.ToArray();
                cmdbulkcopy.Parameters.Add(allow_toppara).Value = lcallow_top.ToArray();
                cmdbulkcopy.Parameters.Add(allow_paypara).Value = lcallow_pay.ToArray();
                cmdbulkcopy.Parameters.Add(allow_etompara).Value = lcallow_etom.ToArray();
                cmdbulkcopy.Parameters.Add(proxymastpara).Value = lcproxymastcd.ToArray();
                // Array binding needs every parameter as an array, so the single firm number is
                // repeated once per row. With 3 rows this gives three copies.
                cmdbulkcopy.Parameters.Add(curfirmnumberpara).Value = Enumerable.Repeat(_CurrentUser.FirmNumber, lcfirmnumber.Count).ToArray();

                cmdbulkcopy.Parameters.Add(portidpara).Value = lnportid.ToArray();
                cmdbulkcopy.Parameters.Add(typeofrelationpara).Value = lntypeofrelation.ToArray();
                cmdbulkcopy.Parameters.Add(adminpara).Value = lnadmin.ToArray();
                cmdbulkcopy.Parameters.Add(proxyclasspara).Value = lnproxyclass.ToArray();
                
                cmdbulkcopy.Parameters.Add(dmkrdatepara).Value = lddmkrdate.ToArray();
                cmdbulkcopy.Parameters.Add(ddmdfrdatepara).Value = lddmdfrdate.ToArray();
                cmdbulkcopy.Parameters.Add(ddproxyvaliddatepara).Value = lddproxyvaliddate.ToArray();
                cmdbulkcopy.Parameters.Add(scripproxyidpara);

                cmdbulkcopy.CommandType = CommandType.Text;
                cmdbulkcopy.CommandText = stmt;

                // One round trip executes the block for every array element.
                cmdbulkcopy.ExecuteNonQuery();

                // The connection is closed after commit, so the caller must reopen it before
                // making another call that needs it.
                transaction.Commit();
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();

                // Sets lcMssg and returns the fixed text "SUCCESS" to the caller.
                return lcMssg = "SUCCESS";
            }
            catch (Exception ex)
            {
                string errormessage = string.Empty;
                string lcStackTrace2 = string.Empty;

                // Looks for a "line N" marker in the stack trace and keeps the text that starts
                // six characters after the first "line".
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @"line \d+"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @"line \d+").Index > 0)
                        lcStackTrace2 = Convert.ToString(ex.StackTrace.Substring((ex.StackTrace.IndexOf("line", 0)) + 6));
                }

                // Builds the error text from the exception message, the method name and the
                // extracted line text, and stores it on loLdcommon for the caller to read.
                errormessage = "Error Message : " + ex.Message + System.Environment.NewLine + "Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + System.Environment.NewLine + "ErrorLine : " + lcStackTrace2;
                loLdcommon.gcErrormessage = errormessage;
                // The log entry includes the full stack trace and the SQL statement text, with
                // "BulkTransfer" as its category.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "BulkTransfer", stmt);

                // Rolls back only when a transaction was started and is still attached to a
                // connection. A failure while reading the XML leaves transaction null.
                if (transaction != null && transaction.Connection != null)
                    transaction.Rollback();

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();

                // The exception is rethrown after cleanup with its stack trace kept, so callers
                // see the exception rather than a null return.
                throw;
            }
        }


        #endregion

        /// <summary>
        /// Maps the shared gnAccessControl flag to 1 when it equals 1, and to 0 for every other
        /// value, including 2 or a negative number.
        /// </summary>
        public int getkotataccess()
        {
            int z = 0;
            if (LDCommon.gnAccessControl == 1) z = 1; else z = 0;
            return z;
          }
    }
} 
