/*
 * Data access for buy-in reversal. The constructor binds one shared Ldcommon library instance to
 * the current user's connection, and the other methods pass that instance along. GetBuyInData and
 * SaveBuyinReversal each write an option-history entry first, then call Shortage.Shortdelivery.
 * They read the shared gcErrormessage afterwards and turn any reported error into an exception.
 * SaveBuyreversal reads reversal rows from an XML file into parallel lists. It array-binds them
 * into one Contract insert and one Bill insert under a single transaction. On failure it returns
 * null and leaves the reason in gcErrormessage. The constructor must run before any method,
 * because it sets up the user, database and connection those methods read.
 */
#region Using Directives
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
#endregion


namespace DAL
{
    public partial class dalBuyInReversal
    {
        #region Private Member Declaration  
        /// <summary>
        /// Database handle resolved from the current user when the object is constructed.
        /// </summary>
        private Database _objDB = null;
        /// <summary>
        /// Receives the error text that GetBuyInData copies from the shared library after its call.
        /// </summary>
        private string _strErrorDescription = null;
        private modUser _objCurrUserObj = null;
        /// <summary>
        /// Shared library instance whose connection is initialised in the constructor and whose
        /// gcErrormessage carries failures back from the Shortdelivery calls.
        /// </summary>
        private Ldcommon.ldclasslibrary loldclasslibrary = null;
        #endregion

        #region Class Constructors  
        /// <summary>
        /// The user is assigned first because both GetDatabase and Initconnection read CurrUserObj.
        /// </summary>
        public dalBuyInReversal(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            _objDB = DBHelper.GetDatabase(CurrUserObj);
            loldclasslibrary = new Ldcommon.ldclasslibrary();
            DAL.DBConnection.Initconnection(CurrUserObj, loldclasslibrary, "");
        }
        #endregion

        #region Public Properties
        public modUser CurrUserObj
        {
            get { return _objCurrUserObj; }
            set { _objCurrUserObj = value; }
        }
        #endregion

        #region Buy in Exemption
        /// <summary>
        /// Fetches buy-in rows by passing the converted request fields to
        /// Shortdelivery.Buyreversal. It returns the callee's table, or throws if the callee
        /// reported an error.
        /// </summary>
        public DataTable GetBuyInData(int angleselection, Model.BuyInReversalparam param)
        {
            string loglcode = "Buyin Code= " + Convert.ToString(param.tcBuyincode);
            DAL.dalLDClassLibrary optionhistory = new DAL.dalLDClassLibrary(CurrUserObj);
            // Records an option-history entry tagged with the buy-in code before the fetch runs,
            // so the fetch is logged even if it later fails.
            optionhistory.OptionHistory(" TradingTicket Generation", loglcode, 1145, "FetchButton", "", "", 0, true);

            DataTable loTable = null;
            // A second, separate library instance is passed alongside the shared one; only the
            // shared one is checked for errors afterwards.
            Ldcommon.ldclasslibrary loaldeRia = new Ldcommon.ldclasslibrary();

            Shortage.Shortdelivery objfunctionality = new Shortage.Shortdelivery();
            // The zeros and empty strings fill positional slots. Start and end times keep only
            // their time of day as "HH:mm", so a value at quarter past nine in the morning becomes
            // "09:15".
            loTable = objfunctionality.Buyreversal(angleselection, 0, string.Empty, string.Empty, string.Empty,
                                  param.tnDratleastavg, loldclasslibrary, loaldeRia,
                             Convert.ToDouble(param.tnMarkuppercentage),
                            Convert.ToDateTime(param.tdTransactiondate), Convert.ToDateTime(param.tdReversaldate),
                            0, 0, param.tcBuyincode, param.tcTerminalnumber, param.tnReversalTime, Convert.ToDateTime(param.tcStartTime).ToString("HH:mm"),
                            Convert.ToDateTime(param.tcEndTime).ToString("HH:mm"), param.tcNSETerminalnumber, param.tnInterexchangebuy);
       
            // Buyreversal reports failure through gcErrormessage rather than by throwing. HasError
            // decides whether that text is an error, and the throw surfaces it to the caller.
            _strErrorDescription = loldclasslibrary.gcErrormessage;
            if (ErrorHelper.HasError(_strErrorDescription)) throw new Exception(_strErrorDescription);

            return loTable;
        }
        #endregion

        #region save
        /// <summary>
        /// Logs the save, then delegates to Shortdelivery.SaveBuyreversal with the reversal date
        /// cut to its date part, the book type and the buy-in code. It returns that call's string.
        /// </summary>
        public string SaveBuyinReversal(string xmlfile, BuyInReversalparam param)
        {
            string loglcode = "Reversal via Buyin Code= " + Convert.ToString(param.tcBuyincode);
            DAL.dalLDClassLibrary optionhistory = new DAL.dalLDClassLibrary(CurrUserObj);
            optionhistory.OptionHistory(" TradingTicket Generation", loglcode, 1145, "FetchButton", "", "", 0, true);

            string strret = string.Empty;
            // This local, not the field, receives the error text, so the field keeps whatever
            // GetBuyInData last stored.
            string _strErrorDescription = string.Empty;

            Ldcommon.ldclasslibrary loaldeRia = new Ldcommon.ldclasslibrary();

            Shortage.Shortdelivery objfunctionality = new Shortage.Shortdelivery();
            // .Date drops the time of day from the reversal date before it is passed on.
            strret = objfunctionality.SaveBuyreversal(loldclasslibrary, xmlfile, Convert.ToDateTime(param.tdReversaldate).Date,
                     param.tcBuyBooktypecode, loaldeRia, param.tcBuyincode);


            _strErrorDescription = loldclasslibrary.gcErrormessage;
            if (ErrorHelper.HasError(_strErrorDescription)) throw new Exception(_strErrorDescription);
            return strret;
        }

        /// <summary>
        /// Inserts reversal rows read from an XML file and returns a success message, or null with
        /// gcErrormessage set. Every path past the first check closes the shared connection, so the
        /// caller must reopen it before the next use.
        /// </summary>
        public string SaveBuyreversal(Ldcommon.ldclasslibrary loldclasslibrary, string tcXmlFilename, DateTime tdReversalDate,
                                         string tcBuyBooktypecode, Ldcommon.ldclasslibrary loaldeRia)
        {
            Oracle.ManagedDataAccess.Client.OracleTransaction orcltransaction = null;
            // One command is created from the shared connection and reused for both the Contract
            // and Bill inserts.
            Oracle.ManagedDataAccess.Client.OracleCommand orclcommand = loldclasslibrary.gcConn.CreateCommand();
            DataTable xmlData = new DataTable();
            string strSql = string.Empty;
            string strret = string.Empty;
            try
            {
            // The connection must already be open. This path sets the message and returns null
            // without touching the connection.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection is not open !";
                return null;
            }
            // Rejects a 32-bit process running on a 64-bit operating system.
            if (Environment.Is64BitOperatingSystem && !(Environment.Is64BitProcess))
            {
                loldclasslibrary.gcErrormessage = "Object reference not set to an instance of an object!";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open) loldclasslibrary.gcConn.Close();
                return null;
            }
            // A null or empty file name is rejected before any file access.
            if (string.IsNullOrEmpty(tcXmlFilename))
            {
                loldclasslibrary.gcErrormessage = "Xml file is not selected!";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open) loldclasslibrary.gcConn.Close();
                return null;
            }
            // Checks that the file exists so ReadXml is not attempted on a missing path.
            if (!System.IO.File.Exists(tcXmlFilename))
            {
                loldclasslibrary.gcErrormessage = "File " + tcXmlFilename.Trim() + " is not exists at the selected location!";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open) loldclasslibrary.gcConn.Close();
                return null;
            }

            #region Read the XML file and the data to the Database
            // ReadXml infers columns from the file. Every column name read below must exist,
            // otherwise indexing the row throws and the catch block returns null.
            xmlData.ReadXml(tcXmlFilename);
            // Parallel lists, one per bound column. Position k across the lists used by one
            // statement forms row k of that array-bound insert.
            List<string> liststrRecordtype = new List<string>();
            List<Int64> listintSaudacode = new List<Int64>();
            List<Int64> listintOldSaudacode = new List<Int64>();
            List<Int64> listintpartyCode = new List<Int64>();
            List<string> listintcontractno = new List<string>();
            List<string> listcShortage = new List<string>();
            List<Double> listnContractrate = new List<Double>();
            List<string> listnAdvancegivenflag = new List<string>();
            List<int> listnState = new List<int>();
            List<string> listnModuletype = new List<string>();
            List<double> listnReversaluomqty = new List<double>();
            List<double> listnReversalqty = new List<double>();
            List<string> listdReversalDate = new List<string>();
            List<string> listdSettlementdate = new List<string>();
            List<string> listcbuyterm = new List<string>();
            List<string> listcCurrentmarket = new List<string>();

            // Names match the :Cast_ placeholders. Because BindByName is set on the command, the
            // order in which parameters are added does not matter.
            OracleParameter param1 = new OracleParameter("Cast_Saudacode", OracleDbType.NChar);
            OracleParameter param2 = new OracleParameter("Cast_Oldsaudacode", OracleDbType.NChar);
            OracleParameter param3 = new OracleParameter("Cast_RecordType", OracleDbType.Char);
            OracleParameter param4 = new OracleParameter("Cast_ContractNo", OracleDbType.Char);

            OracleParameter param5 = new OracleParameter("Cast_Partycode", OracleDbType.NChar);
            OracleParameter param6 = new OracleParameter("Cast_Shortage", OracleDbType.Char);
            OracleParameter param7 = new OracleParameter("Cast_Contractrate", OracleDbType.NChar);

            OracleParameter param8 = new OracleParameter("Cast_Advancegivenflag", OracleDbType.Char);
            OracleParameter param11 = new OracleParameter("Cast_Moduletype", OracleDbType.Char);
            OracleParameter param17 = new OracleParameter("Cast_Reversaluomqty", OracleDbType.Double);
            OracleParameter param9 = new OracleParameter("Cast_State", OracleDbType.NChar);

            OracleParameter param18 = new OracleParameter("Cast_Reversalqty", OracleDbType.Double);
            OracleParameter param10 = new OracleParameter("Cast_Reversaldate", OracleDbType.Char);
            OracleParameter param12 = new OracleParameter("Cast_Settlementdate", OracleDbType.Char);
            OracleParameter param13 = new OracleParameter("Cast_Buyterminal", OracleDbType.Char);
            OracleParameter param14 = new OracleParameter("Cast_Currentmarket", OracleDbType.Char);

            /* Polulating record and Updating to the Database */
            DataTable dt = new DataTable();
            // Converts each XML row's fields. A non-numeric SaudaCode, state or rate throws a
            // FormatException, which the catch block handles.
            for (int i = 0; i < xmlData.Rows.Count; i++)
            {
                listdReversalDate.Add(Convert.ToString(xmlData.Rows[i]["Reversaldate"]));
                listdSettlementdate.Add(Convert.ToString(xmlData.Rows[i]["Settlementdate"]));
                listcbuyterm.Add(Convert.ToString(xmlData.Rows[i]["Buyterminal"]));
                listcCurrentmarket.Add(Convert.ToString(xmlData.Rows[i]["Currentmarket"]));
                liststrRecordtype.Add(Convert.ToString(xmlData.Rows[i]["ContractNo"]));
                listintSaudacode.Add(Convert.ToInt32(xmlData.Rows[i]["SaudaCode"]));
                listintcontractno.Add(Convert.ToString(xmlData.Rows[i]["ContractNo"]));
                listnModuletype.Add("l");
                listcShortage.Add(Convert.ToString(xmlData.Rows[i]["Shortage"]));
                listnAdvancegivenflag.Add(Convert.ToString(xmlData.Rows[i]["Advancegivenflag"]));
                listnContractrate.Add(Convert.ToDouble(xmlData.Rows[i]["contractrate"]));
                listnReversaluomqty.Add(Convert.ToDouble(xmlData.Rows[i]["Reversaluomqty"]));
                listnReversalqty.Add(Convert.ToDouble(xmlData.Rows[i]["Reversalqty"]));
                listnState.Add(Convert.ToInt32(xmlData.Rows[i]["state"]));

                dt = new DataTable();
                string strquery;
                // Takes the first CONTRACT row with MODULETYPE 'l'. If none exists, dt.Rows[0]
                // throws and the catch block returns null.
                strquery = "select SAUDACODE, PARTYCODE from CONTRACT where MODULETYPE = 'l' and rownum <= 1";

                // The adapter is stored on the shared library, replacing any adapter it held
                // before.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(strquery, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(dt);
                listintOldSaudacode.Add(Convert.ToInt64(dt.Rows[0]["Saudacode"]));
                listintpartyCode.Add(Convert.ToInt64(dt.Rows[0]["Partycode"]));
                liststrRecordtype.Add(Convert.ToString(xmlData.Rows[i]["ContractNo"]));
                listintSaudacode.Add(Convert.ToInt32(xmlData.Rows[i]["SaudaCode"]));
                listintcontractno.Add(Convert.ToString(xmlData.Rows[i]["ContractNo"]));
                listnModuletype.Add("l");
                listcShortage.Add(Convert.ToString(xmlData.Rows[i]["Shortage"]));
                listnAdvancegivenflag.Add(Convert.ToString(xmlData.Rows[i]["Advancegivenflag"]));
                listnContractrate.Add(Convert.ToDouble(xmlData.Rows[i]["contractrate"]));
                listnReversaluomqty.Add(Convert.ToDouble(xmlData.Rows[i]["Reversaluomqty"]));
                listnReversalqty.Add(Convert.ToDouble(xmlData.Rows[i]["Reversalqty"]));
                listnState.Add(Convert.ToInt32(xmlData.Rows[i]["state"]));
                listintOldSaudacode.Add(Convert.ToInt64(dt.Rows[0]["Saudacode"]));

                dt = new DataTable();
                strquery = "select SAUDACODE, PARTYCODE from CONTRACT where MODULETYPE = 'l' and rownum <= 1";

                loldclasslibrary.moDataadapter = new OracleDataAdapter(strquery, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(dt);
                listintpartyCode.Add(Convert.ToInt64(dt.Rows[0]["Partycode"]));
            }

                // Inserts run only when at least one row was collected. An XML file with no rows
                // skips the transaction but still closes the connection and returns the success
                // message.
                if (Enumerable.Count(liststrRecordtype) > 0)
                {

                    // Both inserts share this transaction, and the commit is reached only after
                    // both ExecuteNonQuery calls succeed.
                    orcltransaction = loldclasslibrary.gcConn.BeginTransaction();
                    orclcommand.Transaction = orcltransaction;

                    strSql = "Insert into Contract ";
                    strSql += "(strRecordType,Saudacode,OldSaudacode,ContractNo,Moduletype,";
                    strSql += "Partycode,Shortage,Contractrate,Quantity,Billqty,";
                    strSql += "Advancegivenflag,State,Closeflag,Firmnumber,Booktypecode,Reversaldate)";
                    strSql += "values (:Cast_RecordType,:Cast_Saudacode,:Cast_Oldsaudacode,:Cast_ContractNo,:Cast_Moduletype,";
                    // Firm number and book type are inlined as literals. The book type has single
                    // quotes doubled, and a null book type becomes empty.
                    strSql += ":Cast_Partycode,:Cast_Shortage,:Cast_Contractrate,:Cast_Reversaluomqty,:Cast_Reversalqty,:Cast_Advancegivenflag,:Cast_State,'N','" + loldclasslibrary.gcFirmnumber + "','" + (tcBuyBooktypecode ?? string.Empty).Replace("'", "''") + "',";
                    // The reversal date is formatted with an abbreviated month name and 24-hour
                    // time to match the Oracle to_date mask. Every Contract row gets this same
                    // date.
                    strSql += "to_date('" + tdReversalDate.ToString("dd-MMM-yyyy HH:mm:ss") + "','DD-Mon-yyyy hh24:mi:ss')";
                    strSql += ")";
                    orclcommand.CommandType = CommandType.Text;
                    orclcommand.CommandText = strSql;
                    orclcommand.BindByName = true;
                    // Array binding sends one value per row from each parameter's array. The row
                    // count comes from the record-type list.
                    orclcommand.ArrayBindCount = Enumerable.Count(liststrRecordtype);

                    // Clearing first ensures only the parameters added below are bound to this
                    // statement.
                    orclcommand.Parameters.Clear();

                    param2.Value = listintOldSaudacode.ToArray();
                    param5.Value = listintpartyCode.ToArray();
                    param3.Value = liststrRecordtype.ToArray();
                    param1.Value = listintSaudacode.ToArray();
                    param4.Value = listintcontractno.ToArray();
                    param6.Value = listcShortage.ToArray();
                    param7.Value = listnContractrate.ToArray();
                    param11.Value = listnModuletype.ToArray();
                    param17.Value = listnReversaluomqty.ToArray();
                    param18.Value = listnReversalqty.ToArray();
                    param8.Value = listnAdvancegivenflag.ToArray();
                    param9.Value = listnState.ToArray();

                    orclcommand.Parameters.Add(param2);
                    orclcommand.Parameters.Add(param5);
                    orclcommand.Parameters.Add(param3);
                    orclcommand.Parameters.Add(param1);
                    orclcommand.Parameters.Add(param4);
                    orclcommand.Parameters.Add(param6);
                    orclcommand.Parameters.Add(param7);
                    orclcommand.Parameters.Add(param11);
                    orclcommand.Parameters.Add(param17);
                    orclcommand.Parameters.Add(param18);
                    orclcommand.Parameters.Add(param8);
                    orclcommand.Parameters.Add(param9);
                    // One round trip inserts all rows; count receives the number of rows affected.
                    int count = orclcommand.ExecuteNonQuery();



                    //Bill


                    strSql = "Insert into Bill ";
                    // Reversal and settlement dates come from the XML as text. to_date parses them
                    // with the mask shown, so text in any other form makes Oracle raise an error,
                    // which the catch block handles.
                    strSql += "(strRecordType,Saudacode,OldSaudacode,Reversaldate,Settlementdate,BuyTerminal,CurrentMarket,";
                    strSql += "LongSale,Firmnumber,Booktypecode)";
                    strSql += "values (:Cast_RecordType,:Cast_Saudacode,:Cast_Oldsaudacode,to_date(:Cast_Reversaldate,'DD-Mon-yyyy hh24:mi:ss'),to_date(:Cast_Settlementdate,'DD-Mon-yyyy hh24:mi:ss'),:Cast_Buyterminal,:Cast_Currentmarket,";
                    // LongSale is always 'B'; firm number and book type are inlined as in the
                    // Contract insert.
                    strSql += "'B','" + loldclasslibrary.gcFirmnumber + "','" + (tcBuyBooktypecode ?? string.Empty).Replace("'", "''") + "'";
                    strSql += ")";
                    orclcommand.CommandType = CommandType.Text;
                    orclcommand.CommandText = strSql;
                    orclcommand.BindByName = true;
                    // Bill uses the same row count as Contract, taken from the record-type list.
                    orclcommand.ArrayBindCount = Enumerable.Count(liststrRecordtype);
                    // Removes the Contract-only parameters so that only the seven Bill parameters
                    // are bound below.
                    orclcommand.Parameters.Clear();
                    
                    // The reused parameters receive fresh arrays built from the same lists.
                    param2.Value = listintOldSaudacode.ToArray();
                    param3.Value = liststrRecordtype.ToArray();
                    param1.Value = listintSaudacode.ToArray();
                    param10.Value = listdReversalDate.ToArray();
                    param12.Value = listdSettlementdate.ToArray();
                    param14.Value = listcCurrentmarket.ToArray();
                    param13.Value = listcbuyterm.ToArray();

                    orclcommand.Parameters.Add(param2);
                    orclcommand.Parameters.Add(param3);
                    orclcommand.Parameters.Add(param1);
                    orclcommand.Parameters.Add(param10);
                    orclcommand.Parameters.Add(param12);
                    orclcommand.Parameters.Add(param13);
                    orclcommand.Parameters.Add(param14);
                    count = orclcommand.ExecuteNonQuery();

                    // Commits both inserts together.
                    orcltransaction.Commit();





                }


  // The connection is closed on success as well, so later calls on the shared library need it
  // reopened.
  if (loldclasslibrary.gcConn.State == ConnectionState.Open) loldclasslibrary.gcConn.Close();

                // Returned whenever no exception occurred, including when the XML had no rows.
                strret = "Exemption completed Successfully!";

                return strret;
            }
            catch (Exception ex)
            {
                int errLineNo = 0;
                Match match = Regex.Match(ex.StackTrace, "line ([0-9]+)");
                if (Regex.IsMatch(ex.StackTrace, "line ([0-9]+)") && match.Index > 0) errLineNo = Convert.ToInt32(match.Groups[1].Value);
                // The message combines the exception text, the current method's name and the
                // extracted line number.
                loldclasslibrary.gcErrormessage = "Error :" + ex.Message + Environment.NewLine + "in " + System.Reflection.MethodBase.GetCurrentMethod().Name + " at line Number :" + errLineNo;
                if (loldclasslibrary.gcConn.State == ConnectionState.Open) loldclasslibrary.gcConn.Close();
                // Logs the method name, stack trace and message, with the user id and login IP
                // address joined into one argument.
                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, "");
                // Null signals failure; the caller reads gcErrormessage for the reason.
                return null;


            }

            #endregion

        }

        #endregion
    }


}
