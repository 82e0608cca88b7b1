using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using System.Reflection;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;
using System.Data.SqlTypes;



namespace riskdetails
{
    public partial class riskinfo
    {
        //Method for updating Pay Pending details
        public bool UpdatePayPending(Ldcommon.ldclasslibrary loLdcommon, string tcPaypendingfile)
        {

            //Initialize variables
            string lcInsert = string.Empty;
            DataTable dt = new DataTable();
            // Stays null until BeginTransaction, so the catch only rolls back a transaction that
            // was started.
            OracleTransaction oTrans = null;
            List<string> oPolicynumber;
            List<long> oConsumerfile;
            List<DateTime> oFilereceipt;
            int lnTcount;
            OracleCommand ocmd;
            OracleParameter param;
            OracleParameter param1;
            OracleParameter param2;
            OracleParameter param3;
         
            string lcStack;
            

            try
            {
                //Check Connection
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    // Method calls clsCommon.dll file
                    loLdcommon.gcErrormessage = loLdcommon.returnMessage(1);

                    // Nothing to close here because the connection is not open.
                    return false;
                }

                //Oracle apps are not allowed to be run from X86 version
                if (Environment.Is64BitOperatingSystem == true)
                {
                    // A 32-bit process on 64-bit Windows gets message 205 and the connection is
                    // closed before returning.
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = loLdcommon.returnMessage(205);
                        
                        // Checnk if there is an open connection. Close if exist
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return false;
                    }
                }
                //Read the xml file copied on the server
                dt.ReadXml(tcPaypendingfile);


                //Fill all records to the respective lists
                oPolicynumber = new List<string>();
                oConsumerfile = new List<long>();
                oFilereceipt = new List<DateTime>();

                //each member in the dt put in the list
                for (lnTcount = 0; lnTcount <= dt.Rows.Count - 1; lnTcount++)
                {

                    // All three values of a row go in at the same index, so the arrays stay
                    // aligned row for row. A missing or unconvertible column throws here, before
                    // any transaction exists.
                    oPolicynumber.Add(Convert.ToString(dt.Rows[lnTcount]["POLICYNUMBER"]));
                    oConsumerfile.Add(Convert.ToInt64(dt.Rows[lnTcount]["CONSUMERFILENUMBER"]));
                    oFilereceipt.Add(Convert.ToDateTime(dt.Rows[lnTcount]["FILERECEIPTDATE"]));
                }

                //All validations are done, now it is time to update the records created above in the list
                //Update operation will be performed on the details table
                ocmd = loLdcommon.gcConn.CreateCommand();


                //Set oracle command parameters
                ocmd.CommandType = CommandType.Text;

                //Begin Oracle transaction
                oTrans = loLdcommon.gcConn.BeginTransaction();

                //Set Oracle transactions in command object
                ocmd.Transaction = oTrans;

                lcInsert = "Update pv_transdetail ";

                lcInsert = lcInsert + " Set postingdate= sysdate";
                lcInsert = lcInsert + " where firmnumber = :firmnumber And policynumber in (:policynumber)  ";
                lcInsert = lcInsert + " And consumerfilenumber in (:consumerfilenumber) ";
                lcInsert = lcInsert + " And filereceiptdate in  (:filereceiptdate) ";


                ocmd.CommandText = lcInsert;
                ocmd.CommandType = CommandType.Text;
                // Parameters are matched by name, not by the order they are added.
                ocmd.BindByName = true;
                // With array binding the statement runs once per pending record, so every bound
                // parameter must hold an array of exactly this many entries.
                ocmd.ArrayBindCount = Convert.ToInt32(oPolicynumber.Count());

                //Create oracle parameter and bind to the array collection
                //Bind the policy numbers to the collection object
                param = new OracleParameter("policynumber", OracleDbType.Char, 10, ParameterDirection.Input);


                //Bind the consumer file numbers to the collection object
                param1 = new OracleParameter("consumerfilenumber", OracleDbType.NChar, ParameterDirection.Input);


                //Bind the file receipt dates to the collection object
                param2 = new OracleParameter("filereceiptdate", OracleDbType.Date);

                //Bind the firm number to every row of the collection
                param3 = new OracleParameter("firmnumber", OracleDbType.Varchar2, ParameterDirection.Input);



                param.Value = oPolicynumber.ToArray();
                param1.Value = oConsumerfile.ToArray();
                param2.Value = oFilereceipt.ToArray();
                // The firm number is repeated once per record so this array matches
                // ArrayBindCount; three pending records give three copies.
                param3.Value = Enumerable.Repeat(Convert.ToString(loLdcommon.gcFirmnumber), oPolicynumber.Count).ToArray();

                //Clear the parameters
                ocmd.Parameters.Clear();

                //Add parameters to the collection
                ocmd.Parameters.Add(param);
                ocmd.Parameters.Add(param1);
                ocmd.Parameters.Add(param2);
                ocmd.Parameters.Add(param3);


                int loUpdateResult = ocmd.ExecuteNonQuery();



                //commit transaction
                oTrans.Commit();
                return true;

                //End of transactions
            }
            catch (Exception err)
            {
                // Code that handles exception

                lcStack = "";


                //Check if stack trace is there
                if (Regex.IsMatch(err.StackTrace, @".cs:line"))
                {
                    //Check if matches
                    if (Regex.Match(err.StackTrace, @".cs:line").Index > 0)
                    {
                        // Keeps the trace text from six characters past the first backslash. With
                        // no backslash, IndexOf returns -1 and the text starts at index 5.
                        lcStack = Convert.ToString(err.StackTrace.Substring(err.StackTrace.IndexOf(@"\", 0) + 6));
                    }
                }

                loLdcommon.gcErrormessage = "Exception: " + err.Message + System.Environment.NewLine + "Method Name:" + System.Reflection.MethodBase.GetCurrentMethod().Name + "RowNumber" + lcStack;
                // lcInsert is still empty if the failure came before the update text was built.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, err.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "New Account", lcInsert);
                //Check for open transaction
                if (oTrans != null)
                {
                    //Rollback transaction
                    oTrans.Rollback();

                }

                // Checnk if there is an open connection. Close if exist
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    // Any failure leaves the connection closed, so the caller must reopen it
                    // before the next call.
                    loLdcommon.gcConn.Close();
                }

                return false;
            }
        }
    }
}
