/*
 * Data access for printing charges, journal voucher rows, reverse bank entries, dividend
 * reconciliation and POA instructions, built on DalDispose. The constructor creates one database
 * helper and opens its connection. Every method except createjvformat logs its option through
 * dalLDClassLibrary and calls a business object with that helper. Each then throws an exception
 * with the helper's gcErrormessage when ErrorHelper.HasError reports one, and in finally kills the
 * connection and disposes the business object. createjvformat instead queries POSTJV and
 * per-client account schemas directly and builds the voucher rows itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public class dalprintingcharges : DalDispose
    {
        //Current user object creation
        private Model.modUser _modobj;
        /// <summary>
        /// getpaymentmovmententries, getDividendReco and updatepaymentmovmententries declare a
        /// local with the same name, so only the other methods write this field.
        /// </summary>
        string dsErrormessage;
        //Creating the object for the class user 

        Ldcommon.ldclasslibrary ldobj = null;

        //Initialize the constructor..

        public dalprintingcharges(Model.modUser vCurrUserObj)
        {
            ldobj = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            // Initconnection receives the user assigned just above together with the helper; the
            // returned string is not read.
            string ls1 = DBConnection.Initconnection(CurrUserObj, ldobj, "");
        }
        //Initialize CurrUserObj Property 
        private Model.modUser CurrUserObj
        {
            get { return _modobj; }
            set { _modobj = value; }
        }
        #region getprintingcharges
        public DataTable getprintingcharges(DateTime tdStartdate, DateTime tdEnddate, string tcCgstchargecode, string tcSgstchargecode, string tcIgstchargecode, string tcUgstchargecode, string tcExchangecode, string tcBooktypecode)
        {
            DataTable ldtbl = null;
            // Created before the try so that finally can dispose it; if this constructor throws,
            // the try is never entered and Kill is not reached.
            cashandjournal.cashjournal obj = new cashandjournal.cashjournal();
            try
            {
                dalLDClassLibrary loDalCommon = new dalLDClassLibrary(CurrUserObj);
                // The history text records both dates in dd/MM/yyyy form.
                loDalCommon.OptionHistory(";", "Printing charge" + " dtFrom=" + tdStartdate.ToString("dd/MM/yyyy") + " dtTo=" + tdEnddate.ToString("dd/MM/yyyy"), 2645, "Start", "", "", 0, true, 1);


                ldtbl = obj.Physicalprintingcharges(ldobj, tdStartdate, tdEnddate, tcCgstchargecode, tcSgstchargecode, tcIgstchargecode, tcUgstchargecode, tcExchangecode, tcBooktypecode);
                dsErrormessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(dsErrormessage)) throw new Exception(dsErrormessage);
                return ldtbl;
            }
            finally
            {
                // Kill runs before Dispose, on success and on failure alike.
                DBConnection.Kill(ldobj);
                obj.Dispose();
                obj = null;
            }
        }
        #endregion
        //updating the entries based on the account mapping.
        #region updateprintingchrg
        public DataTable updateprintingchrg(string tcxmlfilename, string tcFilepath, string tcJvseriescode, string tcDebitac, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, DateTime tdJvdate, string tcExchcode, string tcBooktype, string tcCgstchargecode, string tcSgstchargecode, string tcIgstchargecode, string tcUgstchargecode)
        {
            DataTable ldreq = new DataTable();
            cashandjournal.cashjournal obj = new cashandjournal.cashjournal();
            try
            {
                dalLDClassLibrary loDalCommon = new dalLDClassLibrary(CurrUserObj);
                loDalCommon.OptionHistory(";", "Updated Selected Entries", 2645, "Start", "", "", 0, true, 1);

                // The fifteen caller values are forwarded after the helper in parameter order. The
                // table is returned only when the helper's error text shows no error.
                ldreq = obj.Updateprintingcharges(ldobj, tcxmlfilename, tcFilepath, tcJvseriescode, tcDebitac, tcNarration1, tcNarration2, tcNarration3, tcNarration4, tdJvdate, tcExchcode, tcBooktype, tcCgstchargecode, tcSgstchargecode, tcIgstchargecode, tcUgstchargecode);
                dsErrormessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(dsErrormessage)) throw new Exception(dsErrormessage);
                return ldreq;
            }
            finally
            {
                DBConnection.Kill(ldobj);
                obj.Dispose();
                obj = null;
            }
        }
        #endregion
        #region createjvformat
        public DataTable createjvformat(List<Model.ScReciptImport> mList2, string tcxmlfilename, string tcFilepath, string tcJvseriescode, string tcDebitac, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, DateTime tdJvdate, double tnAmmount)
        {

            try
            {
                // For each imported item, two POSTJV-shaped rows are built in memory and returned.
                // Each row's account is the suspense account name read from that client's own
                // schema.
                String Sqlstr = string.Empty;
                string lcJvnumber = string.Empty;
                string lcaccName = string.Empty;
                DataTable ldtblJv = new DataTable();
                DataTable dtbl = new DataTable();
                DataTable ldtblname = new DataTable();
                OracleCommand lcmdUpdate = ldobj.gcConn.CreateCommand();
                OracleTransaction transaction = null;
                Sqlstr = "";
                Sqlstr = Sqlstr + "SELECT PJV_JVNO,PJV_JVDATE,PJV_TRANTYPE,PJV_CRAMT,PJV_DRAMT,";
                Sqlstr = Sqlstr + "PJV_NARRATION1,PJV_NARRATION2,PJV_NARRATION3,";
                Sqlstr = Sqlstr + "PJV_NARRATION4,PJV_EXCHTAGGING,PJV_TRANSREFERENCE,";
                Sqlstr = Sqlstr + "PJV_USERCODE,PJV_EDATE,PJV_CONVRATE,";
                Sqlstr = Sqlstr + "PJV_BILLNO,PJV_MICR,PJV_BANKAC,";
                Sqlstr = Sqlstr + "PJV_BANKCODE,PJV_EXCHANGETYPE,PJV_ACCOUNTNO,";
                Sqlstr = Sqlstr + "PJV_EXCHCODE,PJV_CTCLCODE,PJV_ACCOUNTTYPE ";
                // 2=3 is never true, so Fill returns no rows and only gives ldtblJv the listed
                // POSTJV columns; Clear then leaves the columns in place.
                Sqlstr = Sqlstr + "FROM POSTJV WHERE 2=3";
                transaction = ldobj.gcConn.BeginTransaction();
                ldobj.moDataadapter = new OracleDataAdapter(Sqlstr, ldobj.gcConn);
                lcmdUpdate.Transaction = transaction;
                int j = ldobj.moDataadapter.Fill(ldtblJv);
                ldtblJv.Clear();
                foreach (Model.ScReciptImport row in mList2)
                {
                    // Fill appends, so the table is emptied so that Rows[0] below is the row
                    // fetched for this item.
                    dtbl.Clear();
                    Sqlstr = "SELECT PJV_JVSERIESCODE,PJV_DIGITCODE,PJV_JVNOLENGTH,PJV_LASTJVNO,";
                    Sqlstr = Sqlstr + "PJV_JVENTRYTYPE FROM POSTJV ";
                    Sqlstr = Sqlstr + "WHERE PJV_FIRMNUMBER=" + ldobj.gcFirmnumber + " ";
                    Sqlstr = Sqlstr + "AND PJV_FINYEAR=" + ldobj.gcFinancialyear + " ";
                    // Firm number and financial year are written into the SQL text from the
                    // helper; only the series code is a bound parameter.
                    Sqlstr = Sqlstr + "AND PJV_JVSERIESCODE IN (:tcJvseriescode) ";
                    OracleDataAdapter loSeriesAdapter = new OracleDataAdapter(Sqlstr, ldobj.gcConn);
                    loSeriesAdapter.SelectCommand.Parameters.Add(new OracleParameter("tcJvseriescode", tcJvseriescode));
                    ldobj.moDataadapter = loSeriesAdapter;
                    int i = ldobj.moDataadapter.Fill(dtbl);
                    // The series code is cut or padded to five characters, and PJV_LASTJVNO is
                    // left-padded with zeros to seven. For example, series AB with last number 315
                    // gives AB, three spaces and 0000315. With no matching row, Rows[0] throws
                    // before the check below.
                    lcJvnumber = tcJvseriescode.PadRight(5, ' ').Substring(0, 5) + Convert.ToString(dtbl.Rows[0]["PJV_LASTJVNO"]).ToString().PadLeft(7, '0');

                    // Error text that does not start with OK gets Seriescode not found appended,
                    // an open connection is closed and null is returned; finally still runs Kill.
                    if (ldobj.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        ldobj.gcErrormessage = ldobj.gcErrormessage + " Seriescode not found";
                        if (ldobj.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            ldobj.gcConn.Close();
                        }
                        return null;
                    }
                    string lcClientcode = Convert.ToString(row.icclientcode);
                    // The client code becomes part of a schema name in the SQL text, so it must
                    // pass IsSchemaNamePart. Otherwise an ArgumentException leaves the method, and
                    // finally kills the connection.
                    if (!IsSchemaNamePart(lcClientcode))
                    {
                        throw new ArgumentException("Client code is not a valid schema name: " + lcClientcode);
                    }
                    // For client C1001 the table read is SCHEMA_C1001.ACCOUNTMASTER, joined with
                    // FIRM so the account number equals the firm's PRM_SUSPENSE.
                    Sqlstr = "SELECT ACC_ACCNAME FROM SCHEMA_" + lcClientcode + ".ACCOUNTMASTER,FIRM ";
                    Sqlstr = Sqlstr + "WHERE ACC_ACCOUNTNO=PRM_SUSPENSE ";
                    Sqlstr = Sqlstr + "AND PRM_FIRMNUMBER= " + ldobj.gcFirmnumber + "";
                    ldobj.moDataadapter = new OracleDataAdapter(Sqlstr, ldobj.gcConn);
                    int j1 = ldobj.moDataadapter.Fill(ldtblname);
                    // With no match, lcaccName keeps the previous item's name, or stays empty for
                    // the first item.
                    if (ldtblname.Rows.Count > 0)
                    {
                        lcaccName = Convert.ToString(ldtblname.Rows[0]["ACC_ACCNAME"]);
                    }
                    ldtblname.Clear();
                    // The first row of the pair tags the client code in PJV_EXCHTAGGING. Both rows
                    // share the voucher number, date, suspense account name, debit amount
                    // tnAmmount, zero credit and the item's narration lines. Their transaction
                    // type, account type and exchange code are fixed literals, and their bill,
                    // MICR, bank and CTCL columns are zero.
                    DataRow dr3 = ldtblJv.NewRow();
                    dr3["PJV_JVNO"] = (lcJvnumber);
                    dr3["PJV_JVDATE"] = (tdJvdate);
                    dr3["PJV_TRANTYPE"] = ("BA");
                    dr3["PJV_CRAMT"] = (Convert.ToDecimal(0));
                    dr3["PJV_ACCOUNTTYPE"] = ("SUSPENSE");
                    dr3["PJV_NARRATION1"] = ("NONE");
                    dr3["PJV_ACCOUNTNO"] = (Convert.ToString(lcaccName));
                    dr3["PJV_EXCHTAGGING"] = Convert.ToString(row.icclientcode);
                    dr3["PJV_DRAMT"] = (tnAmmount);
                    dr3["PJV_EXCHCODE"] = ("NSE");
                    dr3["PJV_NARRATION1"] = row.icnarration1;
                    dr3["PJV_NARRATION2"] = row.icnarration2;
                    dr3["PJV_NARRATION3"] = row.icnarration3;
                    dr3["PJV_NARRATION4"] = row.icnarration4;
                    dr3["PJV_BILLNO"] = (Convert.ToDecimal(0));
                    dr3["PJV_MICR"] = (Convert.ToDecimal(0));
                    dr3["PJV_BANKAC"] = (Convert.ToDecimal(0));
                    dr3["PJV_BANKCODE"] = (Convert.ToDecimal(0));
                    dr3["PJV_EXCHANGETYPE"] = (Convert.ToDecimal(0));
                    dr3["PJV_CTCLCODE"] = (Convert.ToDecimal(0));
                    ldtblJv.Rows.Add(dr3);
                    // The second row differs only in tagging the caller's tcDebitac, so n imported
                    // items give 2n rows.
                    DataRow dr4 = ldtblJv.NewRow();
                    dr4["PJV_JVNO"] = (lcJvnumber);
                    dr4["PJV_JVDATE"] = (tdJvdate);
                    dr4["PJV_TRANTYPE"] = ("BA");
                    dr4["PJV_CRAMT"] = (Convert.ToDecimal(0));
                    dr4["PJV_ACCOUNTTYPE"] = ("SUSPENSE");
                    dr4["PJV_NARRATION1"] = ("NONE");
                    dr4["PJV_ACCOUNTNO"] = (Convert.ToString(lcaccName));
                    dr4["PJV_EXCHTAGGING"] = Convert.ToString(tcDebitac);
                    dr4["PJV_DRAMT"] = (tnAmmount);
                    dr4["PJV_EXCHCODE"] = ("NSE");
                    dr4["PJV_NARRATION1"] = row.icnarration1;
                    dr4["PJV_NARRATION2"] = row.icnarration2;
                    dr4["PJV_NARRATION3"] = row.icnarration3;
                    dr4["PJV_NARRATION4"] = row.icnarration4;
                    dr4["PJV_BILLNO"] = (Convert.ToDecimal(0));
                    dr4["PJV_MICR"] = (Convert.ToDecimal(0));
                    dr4["PJV_BANKAC"] = (Convert.ToDecimal(0));
                    dr4["PJV_BANKCODE"] = (Convert.ToDecimal(0));
                    dr4["PJV_EXCHANGETYPE"] = (Convert.ToDecimal(0));
                    dr4["PJV_CTCLCODE"] = (Convert.ToDecimal(0));
                    ldtblJv.Rows.Add(dr4);
                }
                // An empty mList2 skips the loop, and without an error the table returns with its
                // columns and no rows.
                dsErrormessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(dsErrormessage)) throw new Exception(dsErrormessage);
                return ldtblJv;

            }
            finally
            {
                DBConnection.Kill(ldobj);
            }
        }
        #endregion
        /// <summary>
        /// Returns false for null or empty input and for any character outside ASCII letters,
        /// digits, underscore, dollar and hash. For example, ab_1 passes and a-b fails at the dash.
        /// </summary>
        private static bool IsSchemaNamePart(string tcValue)
        {
            if (string.IsNullOrEmpty(tcValue)) return false;
            foreach (char c in tcValue)
            {
                bool lbValid = (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '_' || c == '$' || c == '#';
                if (!lbValid) return false;
            }
            return true;
        }
        #region getpaymentmovmententries
        /// <summary>
        /// When gcErrormessage reports an error, a new Exception carrying that message is thrown.
        /// Otherwise the original exception is rethrown.
        /// </summary>
        public DataTable getpaymentmovmententries(string tcClientcode, DateTime tdEnddate)
        {

            DataTable ldtbl = new DataTable();
            schilcustomization.dalderia obj = new schilcustomization.dalderia();
            // This local hides the field of the same name, so the field is left untouched by this
            // method.
            string dsErrormessage = string.Empty;
            try
            {
                dalLDClassLibrary loDalCommon = new dalLDClassLibrary(CurrUserObj);
                loDalCommon.OptionHistory("t", "Reverse Bank Entry", 2738, "Start", "", "", 0, true, 1);


                // Reverse bank entries for one client up to tdEnddate are read on the shared
                // helper.
                ldtbl = obj.ReverseBankentries(tcClientcode, ldobj, tdEnddate);
                dsErrormessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(dsErrormessage)) throw new Exception(dsErrormessage);
            }
            catch (Exception exc)
            {
                dsErrormessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(dsErrormessage)) throw new Exception(dsErrormessage);
                throw;
            }
            finally
            {
                DBConnection.Kill(ldobj);
                obj.Dispose();
                obj = null;
            }
            return ldtbl;
        }
        #endregion
        #region getdividendreco
        /// <summary>
        /// Same error handling as getpaymentmovmententries. An exception without an error in
        /// gcErrormessage is rethrown.
        /// </summary>
        public DataTable getDividendReco(string tcClientcode, DateTime tdUptodate)
        {

            DataTable ldtbl = new DataTable();
            string dsErrormessage = string.Empty;
            CorporateBenefits.DividendAllocation obj = new CorporateBenefits.DividendAllocation();
            try
            {
                dalLDClassLibrary loDalCommon = new dalLDClassLibrary(CurrUserObj);
                loDalCommon.OptionHistory("t", "Reverse Bank Entry", 2766, "Start", "", "", 0, true, 1);


                // Reconciles one client up to tdUptodate on the shared helper.
                ldtbl = obj.Dividendreconcilation(tcClientcode, ldobj, tdUptodate);
                dsErrormessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(dsErrormessage)) throw new Exception(dsErrormessage);
            }
            catch (Exception exc)
            {
                dsErrormessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(dsErrormessage)) throw new Exception(dsErrormessage);
                throw;
            }
            finally
            {
                DBConnection.Kill(ldobj);
                obj.Dispose();
                obj = null;
            }
            return ldtbl;
        }
        #endregion
        #region updatepaymentmovmententries
        /// <summary>
        /// Same error handling as getpaymentmovmententries. An exception without an error in
        /// gcErrormessage is rethrown.
        /// </summary>
        public DataSet updatepaymentmovmententries(string tcxmlfilename, string tcFilepath, string tcJvseriescode, string tcDebitac, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, DateTime tdJvdate, string Receiptseriescode, string tcbankcode, string tcChequenumber)
        {

            DataTable ldreq = new DataTable();
            DataSet dssetchq = new DataSet();
            string dsErrormessage = string.Empty;
            schilcustomization.dalderia obj = new schilcustomization.dalderia();
            try
            {
                dalLDClassLibrary loDalCommon = new dalLDClassLibrary(CurrUserObj);
                loDalCommon.OptionHistory("t", "Reverse Bank Entry", 2738, "Start", "", "", 0, true, 1);


                // Reverse bank entries are updated using both series codes, the bank code and the
                // cheque number; the data set comes back only when the error check passes.
                dssetchq = obj.UpdateReverseBankentries(ldobj, tcxmlfilename, tcFilepath, tcJvseriescode, tcDebitac, tcNarration1, tcNarration2, tcNarration3, tcNarration4, tdJvdate, Receiptseriescode, tcbankcode, tcChequenumber);
                dsErrormessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(dsErrormessage)) throw new Exception(dsErrormessage);
            }
            catch (Exception exc)
            {
                dsErrormessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(dsErrormessage)) throw new Exception(dsErrormessage);
                throw;
            }
            finally
            {
                DBConnection.Kill(ldobj);
                obj.Dispose();
                obj = null;
            }
            return dssetchq;
        }
        #endregion
        #region getblockingfunds
        public DataTable getPoaInstructions(string tcXmlfile, string tcFilepath, DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcDebitac, out string tcOutputfile)
        {
            DataTable ldtbl = new DataTable();
            Poatoobligation.poainstructions obj = new Poatoobligation.poainstructions();
            // A second helper created here goes to jvforblockfinance as its last argument; it is
            // not passed to Kill.
            Ldcommon.ldclasslibrary ldobj1 = new Ldcommon.ldclasslibrary();
            try
            {
                dalLDClassLibrary loDalCommon = new dalLDClassLibrary(CurrUserObj);
                loDalCommon.OptionHistory(";", "getPoaInstructions :" + " dtFor=" + tdTransactiondate.ToString("dd/MM/yyyy"), 1458, "Start", "", "", 0, true, 1);

                
                // The shared helper comes first, with 0 and Jv as literals; tcOutputfile is
                // assigned only by this call's out argument.
                ldtbl = obj.jvforblockfinance(ldobj, tcXmlfile, tcFilepath, 0, tdTransactiondate, tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcDebitac, out tcOutputfile, "Jv", ldobj1);

                dsErrormessage = ldobj.gcErrormessage;
                // There is no catch here, so exceptions from the business call reach the caller
                // unchanged after finally has run.
                if (ErrorHelper.HasError(dsErrormessage)) throw new Exception(dsErrormessage);
            }
            finally
            {
                DBConnection.Kill(ldobj);
                obj.Dispose();
                obj = null;
            }
            return ldtbl;
        }
        #endregion
    }
}
