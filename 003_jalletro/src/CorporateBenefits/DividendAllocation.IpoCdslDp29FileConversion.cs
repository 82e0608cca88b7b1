/*
 * Reads a tilde-separated electronic IPO file and returns its beneficiary lines as a DataTable;
 * the first line carries the ISIN, and each later line with eight fields is one beneficiary.
 * Before reading, it checks the process bitness, the open backoffice connection, the file path,
 * the book type and the settlement details. The ISIN is looked up in the ISIN master to fill the
 * step code and pay-in flag of every row. The beneficiary ids are split into DP and client parts,
 * written back to t2ksettbal.dp29s_data in one array-bound update, then read back to copy the
 * posted, slip-printed and holding status flags. Results and failures are reported through
 * loLdcommon.gcErrormessage, and most exit paths close the shared connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.OleDb;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using System.IO.Compression;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace CorporateBenefits
{
    public partial class DividendAllocation
    {
        
        /// <summary>
        /// Returns null with gcErrormessage set when a check fails or an exception is caught; on
        /// success it returns one row per eight-field data line of the file.
        /// </summary>
        public DataTable IpoCdsldp29fileconversion(int tnDatasessionid,string tcExchangecode,string tcBooktypecode,int tnSettlement
            , Ldcommon.ldclasslibrary loLdcommon, string tcDp29file, DateTime tdTransactiondate,string tcFilepath
            , string tcBackend, string tcBooktype,string tcExchangeOperation,Ldcommon.ldclasslibrary loAldeRia
            , Ldcommon.ldclasslibrary loLdmasters)
        {
            // The bitness check applies only on a 64-bit operating system, so a 32-bit process on
            // a 32-bit system passes through.
            if(Environment.Is64BitOperatingSystem==true)
            { 
                if (Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "App is not running in 64Bit environment please give a call to helpdesk@support.example";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    { loLdcommon.gcConn.Close(); }
                    return null;
                } 
            }

            // The caller must open gcConn beforehand; this method only closes it.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Backoffice Database is not Connected";return null;
            }
            DataTable tbTemp = new DataTable();DataTable foFilteredata = new DataTable();StreamReader loStreamreader =  null;
            string lcSql=string.Empty;int tnDecimalPref = 5;string lcFolderpath;bool lbFoldercreated;DataTable loIsindetail;string lcIsin;
            string[] lcDp29file;DataRow[] foDatarow;DataRow loDr;
            OracleCommand cmd;OracleTransaction tran;OracleParameter p1;OracleParameter p2;DataTable foEligdetail;DataRow[] foRow;
                
                try
                {
                    if (string.IsNullOrEmpty(tcDp29file))
                    { loLdcommon.gcErrormessage = "Error Processing because dp29file path is empty";if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); } return null; }
                    // Only the book type code "N", after trimming, is accepted.
                    if (tcBooktypecode.Trim() != "N")
                    { loLdcommon.gcErrormessage = "Error Processing because electronic ipo method not applicable to all booktype";if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); } return null; }
                    if (File.Exists(tcDp29file) == false)
                    { loLdcommon.gcErrormessage = "Error Processing because electronic ipo file "+ tcDp29file+" is not found";if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); } return null; }
                    tnDecimalPref = 5;
                    
                   
                    // Settlement details are fetched for DateTime.Now with the decimal preference
                    // fixed at 5 above.
                    foFilteredata = loAldeRia.getSettlementmaster(tnDatasessionid, tnDecimalPref, tcExchangecode, tcBooktypecode
                    , tnSettlement, DateTime.Now, loLdcommon );
                    // getSettlementmaster reports success by starting gcErrormessage with "OK". Any
                    // other prefix already holds their error text, so that text is left as it is.
                    // A message shorter than two characters throws here.
                    if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                        return null;
                    }
                    if (foFilteredata.Rows.Count == 0)
                    {
                        loLdcommon.gcErrormessage = "Error Processing because unable to fetch settlement details please check history tables are updated"; if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }; 
                        return null;
                    }
                    lcFolderpath = string.Empty;
                    // A blank or whitespace-only path falls back to the system temp folder.
                    if (tcFilepath.Trim() == "")
                    {
                        lcFolderpath = System.IO.Path.GetTempPath();
                    }
                    else
                    {
                        lcFolderpath = tcFilepath.Trim();
                    }
                    if (!Directory.Exists(lcFolderpath))
                    {
                        lbFoldercreated = loLdcommon.Createdirectory(lcFolderpath);
                        // When the folder cannot be created, this returns null without setting
                        // gcErrormessage here or closing the connection.
                        if (!lbFoldercreated)
                        { return null; }
                    }

                    lcSql = string.Empty;
                    // The where 1=2 clause returns no rows, so Fill only builds the column layout
                    // that the file rows are added to below.
                    lcSql = "select '' as clientbenid,'' as transactionid,'' as boholdertype,'' as win,'' as boid,'' as dpclientid";
                    lcSql = lcSql + ",'' as boname,'' as npppouttxn,isin,'' as stepcode,'' as buybenupd";
                    lcSql = lcSql + ",'' As nppppostedflg,'' As slipprnflg,'' As hostatus";
                    lcSql = lcSql + " from t2ksettbal.dp29s_data d where 1=2";

                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(tbTemp);




                    loIsindetail = loLdmasters.getIsinmaster(1, 1,string.Empty,string.Empty, string.Empty, tcBackend,1, loLdcommon);
                    // Unlike the settlement lookup, the ISIN master reports success with the
                    // prefix "00".
                    if (loLdcommon.gcErrormessage.Substring(0, 2) != "00")
                    {
                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                        return null;
                    }
                    lcIsin = string.Empty;loStreamreader = File.OpenText(tcDp29file);
                    // The header line supplies only its first field, the ISIN. On an empty file
                    // ReadLine returns null, Split throws, and the catch block handles it.
                    lcDp29file = loStreamreader.ReadLine().Split(Convert.ToChar("~"));lcIsin = Convert.ToString(lcDp29file[0]);
                    // The ISIN is placed straight into the filter expression, and only the first
                    // matching master row is used for every data line.
                    foDatarow = loIsindetail.Select("bkisin='" + lcIsin + "'");
                    if (foDatarow.Length == 0)
                    { loLdcommon.gcErrormessage = "Error Processing because isin " + lcIsin + " is not found in the ISIN Master"; if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }; return null; }

                    List<string> lcBenDp = new List<string>();
                    List<string> lcBenCl = new List<string>();
                    // Peek returns -1 at end of stream, so every remaining line after the header
                    // is read.
                    while (loStreamreader.Peek() != -1)
                    {
                        lcDp29file = loStreamreader.ReadLine().Split(Convert.ToChar("~"));
                        // Lines that do not split into exactly eight fields are skipped without
                        // any message.
                        if (lcDp29file.Length == 8)
                        {
                            loDr = tbTemp.NewRow();

                            loDr["clientbenid"] = lcDp29file[0];
                            loDr["transactionid"] = lcDp29file[1];
                            loDr["boholdertype"] = lcDp29file[2];
                            loDr["win"] = lcDp29file[3];
                            loDr["boid"] = lcDp29file[4];
                            loDr["dpclientid"] = lcDp29file[5];
                            loDr["boname"] = lcDp29file[6];
                            loDr["npppouttxn"] = lcDp29file[7];
                            loDr["isin"] = lcIsin;
                            loDr["stepcode"] = Convert.ToString(foDatarow[0]["rdbkshrtname"]);
                            loDr["buybenupd"] = Convert.ToString(foDatarow[0]["rdbkpayinupd"]);
                            loDr["nppppostedflg"] = "N";
                            loDr["slipprnflg"] = "N";
                            loDr["hostatus"] = "N";
                            tbTemp.Rows.Add(loDr);
                            // The first 8 characters of clientbenid are the DP id and the next 8
                            // the client id; for example, "1234567800001111" gives "12345678" and
                            // "00001111". A value shorter than 16 characters throws, and the catch
                            // block handles it.
                            lcBenDp.Add(lcDp29file[0].Substring(0, 8));
                            lcBenCl.Add(lcDp29file[0].Substring(8, 8));   
                        }
                    }
                    loStreamreader.Close();
                    cmd = loLdcommon.gcConn.CreateCommand();
                    tran = null;
                    if (lcBenCl.Count > 0)
                    {
                        // Only rows whose dpid and clientid are both null are filled, so running
                        // the method again does not overwrite ids already set. With BindByName,
                        // each of :1 and :2 binds to its one named parameter even though it
                        // appears twice.
                        cmd.CommandText = "Update t2ksettbal.dp29s_data set dpid=:1,clientid=:2";
                        cmd.CommandText = cmd.CommandText + " where substr(clientbenid,1,8)=:1";
                        cmd.CommandText = cmd.CommandText + " and substr(clientbenid,9,8)=:2";
                        cmd.CommandText = cmd.CommandText + " and dpid is null and clientid is null";
                        cmd.CommandType = CommandType.Text;
                        // The transaction is begun here and committed once the update has run.
                        tran = loLdcommon.gcConn.BeginTransaction();
                        cmd.Transaction = tran;
                        cmd.BindByName = true;
                        // With ArrayBindCount set, the update runs once per list element. Both
                        // lists get one entry per accepted line, so their lengths match.
                        cmd.ArrayBindCount = lcBenDp.Count();
                        cmd.Parameters.Clear();
                        // Both parameters are CHAR of size 10, the same width the lookup below
                        // pads to.
                        p1 = new OracleParameter("1", OracleDbType.Char, 10, System.Data.ParameterDirection.Input);
                        p1.Value = lcBenDp.ToArray();
                        cmd.Parameters.Add(p1);
                        p2 = new OracleParameter("2", OracleDbType.Char, 10, System.Data.ParameterDirection.Input);
                        p2.Value = lcBenCl.ToArray();
                        cmd.Parameters.Add(p2);
                        int liRowAffected = cmd.ExecuteNonQuery();
                        tran.Commit();


                    }
                  
                    // This reads every dp29s_data row for the current firm number, not only the
                    // rows from this file.
                    foEligdetail=new DataTable();
                    lcSql = "select d.dpid,d.clientid,d.clientbenid,d.window,d.transactionid,d.boid,d.boname,d.boholdertype,d.boholderstatus";
                    lcSql = lcSql + ",d.stepcode,d.buybenupd,d.nppppostedflg,d.slipprnflg,d.hostatus,d.rfilename,d.email email2,d.email2 email3";
                    lcSql = lcSql + " from t2ksettbal.dp29s_data d where d.firmnumber=:1";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add("1", OracleDbType.Varchar2, ParameterDirection.Input);
                    loLdcommon.moDataadapter.SelectCommand.Parameters["1"].Value = Convert.ToString(loLdcommon.gcFirmnumber);
                    loLdcommon.moDataadapter.Fill(foEligdetail);
                    if (foEligdetail.Rows.Count > 0)
                    {
                        for (int intCount = 0; intCount <= tbTemp.Rows.Count - 1; intCount++)
                        {
                            // The 8-character parts are padded to 10 with spaces to match the
                            // blank-padded CHAR values read back; for example, "12345678" becomes
                            // "12345678  ".
                            foRow = foEligdetail.Select("dpid='" + tbTemp.Rows[intCount]["clientbenid"].ToString().Substring(0, 8).PadRight(10, ' ')
                                + "' and clientid='" + tbTemp.Rows[intCount]["clientbenid"].ToString().Substring(8, 8).PadRight(10, ' ') + "'");                                
                            // Rows with no match keep the "N" flags set when they were created.
                            if(foRow.Length>0)
                            {
                                tbTemp.Rows[intCount]["nppppostedflg"] = Convert.ToString(foRow[0]["nppppostedflg"]);
                                tbTemp.Rows[intCount]["slipprnflg"] = Convert.ToString(foRow[0]["slipprnflg"]);
                                tbTemp.Rows[intCount]["hostatus"] = Convert.ToString(foRow[0]["hostatus"]);
                            }
                        }
                    }
                    else
                    {
                        // This error path is reached after the update above has already been
                        // committed.
                        loLdcommon.gcErrormessage = "Error Processing because entries are not found in the electronic table" ;
                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                        return null;
                    }
                    // AcceptChanges marks the added rows as unchanged, so the returned table
                    // carries no pending inserts.
                    tbTemp.AcceptChanges();
                    // The success message starts with "Header", not "OK" or "00", so callers that
                    // test the prefix must allow for this text.
                    loLdcommon.gcErrormessage = "Header Name for Window Type 31 values are updated successfully(Through ISIN given in Header of the File) and the number of records in file = " + tbTemp.Rows.Count.ToString();
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return tbTemp;

                }
                catch (Exception ex)
                {
                    // lnLinenumber stays 0 unless the stack trace ends with ":line" followed by
                    // digits.
                    int lnLinenumber = 0;
                    if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line [0-9]+$"))
                    {
                        if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line [0-9]+$").Index > 0)
                        {
                            // LastIndexOf finds the last ":line" in the trace, so the substring
                            // holds only the trailing line number.
                            lnLinenumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.LastIndexOf(":line") + 6));
                        }
                    }
                    loLdcommon.gcErrormessage = "Exception:" + ex.Message + Environment.NewLine + "Procedure: " + System.Reflection.MethodBase.GetCurrentMethod().Name + " line number:" + Convert.ToString(lnLinenumber);
                    // lcSql holds the last query text built before the failure, which may be empty
                    // if the exception came before any query.
                    loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSql);
                    // The reader is closed here in case the exception came while the file was
                    // still open.
                    if (loStreamreader != null) { loStreamreader.Close(); }
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;

                }   
           
        }
    }
}
