using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Ldcommon;
namespace DAL
{
    public partial class dalBritevanApi : DalDispose

    {

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _currUserObj;
        private string _gcErrormessage = null;
        Ldcommon.ldclasslibrary objProc = null;
        public dalBritevanApi(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            objProc = new Ldcommon.ldclasslibrary();
            // Opens or prepares the shared connection held by objProc; the returned string is not
            // used here.
            string strconn = DBConnection.Initconnection(CurrUserObj, objProc, "");
        }
        public Model.modUser CurrUserObj
        {
            get
            {
                return _currUserObj;
            }
            set
            {
                _currUserObj = value;
            }
        }

        public string DataTableToJsonObj(DataTable tblExportable)
        {
            Adityabirla.Ab adt = new Adityabirla.Ab();
            try
            {
                string ls_strings = adt.DataTableToJsonObj(tblExportable);
                var lcErrormsg = objProc.gcErrormessage;
                // The partner call reports failure through objProc's error message, so that is
                // checked before the returned string.
                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }
                else if (string.IsNullOrWhiteSpace(ls_strings))
                {
                    throw new Exception(D25_M + ":Error");
                }
                else
                {
                    return ls_strings;
                }
            }
            finally
            {

                // Runs on success and on error alike, so objProc's connection is released after
                // every call and each later call relies on a fresh one.
                DBConnection.Kill(objProc);
                adt.Dispose(); adt = null;
            }
        }

        public string getClientcode(string Termcode)
        {
            try
            {
                long lnTermcode;
                // A terminal code that is not a whole number is reported the same way as one with
                // no match, and only the parsed number reaches the SQL text.
                if (!long.TryParse(Termcode, out lnTermcode))
                    throw new Exception(D25_M + " : No Client Codes Found");
                DataTable ldt = objProc.Ld_Datatable("select setupcode from ldasad.tcustomervendor where firmnumber =" + CurrUserObj.FirmNumber + " and idrasaccount =" + lnTermcode + "");
                var lcErrormsg = objProc.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }
                // A null table and an empty table both count as no client found; only the first
                // row's setupcode is returned when several match.
                if ((ldt != null) ? ldt.Rows.Count > 0 : false)
                    lcErrormsg = "";
                else lcErrormsg = D25_M + " : No Client Codes Found";
                if (lcErrormsg.Length > 0)
                {
                    throw new Exception(lcErrormsg);
                }
                else
                {
                    return Convert.ToString(ldt.Rows[0][0]);
                }
            }
            finally
            {
                DBConnection.Kill(objProc);

            }
        }
        #region AB Financial Information

        #region Client Financial statement

        public string getFinancialstatement(string tcClientcode,
            DateTime tdStartdate, DateTime tdEnddate,
            int tnParticularexchange, string tcExchangecode,
            int tnEntireproduct, string tcProductcode,
            string tcFilepath)
        {
            Adityabirla.Ab adt = new Adityabirla.Ab();
            try
            {
                string ls_strings = adt.getFinancialstatement(
                   tcClientcode,
                   objProc, tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode,
                   tnEntireproduct, tcProductcode, tcFilepath);
                var lcErrormsg = objProc.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }
                else if (string.IsNullOrWhiteSpace(ls_strings))
                {
                    throw new Exception(D25_M + ":Error");
                }
                else
                {
                    return ls_strings;
                }
            }
            finally
            {

                DBConnection.Kill(objProc);
                adt.Dispose(); adt = null;
            }
        }

        #endregion

        #region Global Cash fosheet

        public string getGlobalCashfostatement(string tcClientcode, DateTime tdStartdate, DateTime tdEnddate, string tcFilepath)
        {
            Adityabirla.Ab adt = new Adityabirla.Ab();
            try
            {
                string ls_strings = adt.getGlobalCashfostatement(
                    tcClientcode, objProc,
                    tdStartdate, tdEnddate, tcFilepath, new AldeRia.ldclasslibrary());
                var lcErrormsg = objProc.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }
                else if (string.IsNullOrWhiteSpace(ls_strings))
                {
                    throw new Exception(D25_M + ":Error");
                }
                else
                {
                    return ls_strings;
                }
            }
            finally
            {

                DBConnection.Kill(objProc);
                adt.Dispose(); adt = null;
            }
        }

        #endregion

        #region Digital Contract

        public List<string> BritevanDigtalContract(string ClientCode, DateTime TranDate)
        {
            Oracle.ManagedDataAccess.Client.OracleConnection myConnection = null;
            try
            {

                Oracle.ManagedDataAccess.Client.OracleDataAdapter myDataAdapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter();
                string DBConnectionString = null;
                myConnection = new Oracle.ManagedDataAccess.Client.OracleConnection();

                // Substring(3) drops the first three characters of DataString; it throws if
                // DataString is shorter than three.
                DBConnectionString = "data source=" + CurrUserObj.DataString.Substring(3) + "; user id=" + CurrUserObj.UserName + ";password=" + CurrUserObj.Password + "";
                if (myConnection.State != ConnectionState.Open)
                {
                    myConnection = new Oracle.ManagedDataAccess.Client.OracleConnection(DBConnectionString);
                    myConnection.Open();
                }

                string strsql = string.Empty;
                strsql = "select contractsetupcode, contractdoc from ldrms.tdailycontractpdf "
                      + " where firmnumber = " + CurrUserObj.FirmNumber + ""
                      + " and customervendorsetupcode = :clientcode and trandate =to_date(:trandate,'dd-MMM-yyyy')"
                      + "";
                myDataAdapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(strsql, myConnection);
                // Binding by name lets :clientcode and :trandate match the Add calls by name
                // rather than by position.
                myDataAdapter.SelectCommand.BindByName = true;
                // A null client code is sent as an empty string instead of a null parameter value.
                myDataAdapter.SelectCommand.Parameters.Add("clientcode", ClientCode ?? "");
                // The date is sent as text and parsed back by to_date with the same pattern, so
                // both format strings must stay in step; the month abbreviation comes from the
                // current culture, so it must be one Oracle accepts.
                myDataAdapter.SelectCommand.Parameters.Add("trandate", TranDate.ToString("dd-MMM-yyyy"));
                DataTable dt = new DataTable();
                myDataAdapter.Fill(dt);
                // No contract rows for the client and day is reported as an error, never as an
                // empty list.
                if (dt.Rows.Count < 1)
                {
                    throw new Exception("Data Not Found");
                }
                else
                {
                    byte[] DocContent;
                    List<string> lststring = new List<string>();
                    string cltDownpath_C = bllBase.getDownloadPath();
                    foreach (DataRow dr in dt.Rows)
                    {
                        // One file per row, named from contractsetupcode; two rows with the same
                        // code write to the same path and only the last one's content stays.
                        string FinalfilesPath = cltDownpath_C + @"\AdtiyaCydatix" + dr["contractsetupcode"]?.ToString();
                        // The stream below opens with OpenOrCreate, which does not truncate, so an
                        // older longer file would keep its trailing bytes; deleting first makes
                        // the file hold exactly DocContent.
                        if (System.IO.File.Exists(FinalfilesPath))
                            System.IO.File.Delete(FinalfilesPath);
                        System.IO.FileStream ImageFileNew = new System.IO.FileStream(FinalfilesPath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
                        // Throws on a DBNull contractdoc, and the file created above is then left
                        // empty on disk.
                        DocContent = (byte[])dr["contractdoc"];
                        ImageFileNew.Write(DocContent, 0, DocContent.Length);
                        ImageFileNew.Close();
                        ImageFileNew = null;
                        lststring.Add(FinalfilesPath);
                    }
                    return lststring;
                }
            }
            finally
            {
                // This throws if the connection constructor failed before myConnection was
                // assigned.
                myConnection.Close();
                myConnection = null;
            }
        }
        #endregion
        #endregion

    }
}
