/*
 * Serves the e-KYC screens from Oracle: it lists client requests, reads a client's stored
 * documents, contacts, address, basic, FATCA, bank and demat details, writes stored PDF bytes to
 * disk, and passes an approve or reject decision to a stored procedure. The list, document, PDF
 * and contact reads share the connection that the constructor sets up on _oLdclass. They bind
 * values by name and report status through its gcErrormessage. The address, bank and demat reads
 * open their own helper and Database per call, and run several statements at once through DBHelper
 * with ref cursors. Because the shared connection is closed when a list comes back empty, and
 * basic and FATCA reads pass it to DBConnection.Kill, a later call on the same instance can fail
 * its open-connection check; the constructor is the only place the shared helper is connected.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using System.IO;
using System.Data.OleDb;
using Oracle.ManagedDataAccess.Client;
using System.Diagnostics;
using Model;
using System.Reflection;
using System.Linq;
using System.Data.SqlClient;
using System.Dynamic;
using Ldcommon;
using System.Text.RegularExpressions;


namespace DAL
{
    /// <summary>
    /// Each instance is bound to one user; its methods either use the connection made in the
    /// constructor or make their own for the length of one call.
    /// </summary>
    public class DalREkyc : DalDispose
    {
        /// <summary>
        /// Holds the gcErrormessage read right after Ld_Datatable in the basic and FATCA reads, so
        /// it can be tested with ErrorHelper.HasErrorNoDet and turned into an exception.
        /// </summary>
        string llsqlmessage;

        /// <summary>
        /// Enterprise Library Database for the current user, used by SaveREkycDetails; the address,
        /// bank and demat reads assign it again on every call.
        /// </summary>
        Database loORADatabase = null;


        /// <summary>
        /// Kept out of debugger windows. The user is passed to DBHelper and DBConnection to reach
        /// the database, and it supplies the firm number for demat reads and the user name for
        /// approvals.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrentUser;
        /// <summary>
        /// Shared helper holding the open connection gcConn, the last data adapter, the firm
        /// number, the user id and gcErrormessage, which the DataTable methods use to tell callers
        /// why they returned null or how many rows they found.
        /// </summary>
        ldclasslibrary _oLdclass = null;
        /// <summary>
        /// The user must be stored first, since both GetDatabase and Initconnection read it. The
        /// string returned by Initconnection is not checked here; a failed connect shows up later
        /// as the open-state check failing in each read method.
        /// </summary>
        public DalREkyc(Model.modUser currUser)
        {
            _CurrentUser = currUser;
            _oLdclass = new ldclasslibrary();
            loORADatabase = DBHelper.GetDatabase(_CurrentUser);
            string lcReturn = DBConnection.Initconnection(_CurrentUser, _oLdclass);
        }

        /// <summary>
        /// Lists requests in one fixed queue, filtered by request and e-sign status, optionally by
        /// a date range, source, client code and firm, newest first. Returns null when the
        /// connection is not open, when a 32-bit process runs on a 64-bit OS, when no rows match,
        /// or on an exception; gcErrormessage then holds the reason.
        /// </summary>
        public DataTable getEkycMainDetails(bool tcEntireDate, DateTime dtStart, DateTime dtEnd, string FirmNumber, string tcReqType, string tcClientCode,string crequeststatus, string cesignedstatus)
        {

            string lcMenuItemCode = "";
            lcMenuItemCode = "5020182";
            // Records the menu access before any check, so it is logged even when the method
            // returns null right after.
            new dalLDClassLibrary(_CurrentUser).OptionHistory(SegmentConstants.FIN, lcMenuItemCode, 2629, "CLIENT MASTERS", "", "", 0, true, 1);
            if (_oLdclass.gcConn.State != System.Data.ConnectionState.Open)
            {
                _oLdclass.gcErrormessage = "Database Connection Error...";
                return null;
            }
            // Only a 32-bit process on a 64-bit OS is refused; a 64-bit process, or any process on
            // a 32-bit OS, goes on. The shared connection is closed before returning.
            if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
            {
                _oLdclass.gcErrormessage = "This Option is Not Supported in the x-64 Bit Edition of Exchange Software...";
                if (_oLdclass.gcConn.State == ConnectionState.Open)
                {
                    _oLdclass.gcConn.Close();
                }
                return null;
            }
            string lcsql = string.Empty;
            StringBuilder lsqlBuilder = new StringBuilder();
            DataSet dsdata = new DataSet();
            DataTable dtdata = new DataTable();
            OracleCommand loOraCommand = new OracleCommand();
            // Parameters are matched to their :name placeholders by name, so the optional filters
            // below can add theirs in any order.
            loOraCommand.BindByName = true;
            try
            {
                 lsqlBuilder.Append("select cclientcode,cclientname,nekycdoucmentno,cpan,cclientstatus from  rekyc_clientmaster where cqueue='LDELCL' ");

                // Both status values are bound on every call, so they always narrow the result.
                lsqlBuilder.Append("and crequeststatus=:crequeststatus and cesignedstatus=:cesignedstatus ");
                loOraCommand.Parameters.Add("crequeststatus", crequeststatus);
                loOraCommand.Parameters.Add("cesignedstatus", cesignedstatus);

                // The range bounds go into the SQL as text: the first ten characters of
                // DateTime.ToString() in the current culture are parsed by Oracle as dd-MM-yyyy
                // and rebuilt as a date at midnight. The culture must therefore print day, month
                // and four-digit year first. Both bounds are inclusive.
                if (!tcEntireDate)
                {
                    lsqlBuilder.Append("and dreqdate>= to_date(to_char(to_date('" + dtStart.ToString().Substring(0, 10) + "','dd-MM-yyyy'),'dd/MM/yyyy'),'dd/mm/yyyy')     and dreqdate<=to_date(to_char(to_date('" + dtEnd.ToString().Substring(0, 10) + "','dd-MM-yyyy'),'dd/MM/yyyy'),'DD/MM/YYYY') ");
           
                }
                // Only an empty string skips a filter; null does not equal "" and so still adds
                // the condition with a null value bound.
                if (tcReqType !="")
                {
                    lsqlBuilder.Append("and cSource = :csource ");
                    loOraCommand.Parameters.Add("csource", tcReqType);
                }
                if (tcClientCode != "")
                {
                    lsqlBuilder.Append("and cclientcode = :cclientcode ");
                    loOraCommand.Parameters.Add("cclientcode", tcClientCode);
                }
                if (FirmNumber != "")
                {
                    lsqlBuilder.Append("and cfirmnumber = :cfirmnumber ");
                    loOraCommand.Parameters.Add("cfirmnumber", FirmNumber);
                }
                lsqlBuilder.Append("order by dreqdate desc");
                loOraCommand.CommandText = lsqlBuilder.ToString();
                loOraCommand.Connection = _oLdclass.gcConn;
                // The adapter is kept on the shared helper, replacing whatever a previous call
                // left there.
                _oLdclass.moDataadapter = new OracleDataAdapter(loOraCommand);

                // Fill leaves an already open connection open, so on success the shared connection
                // stays usable for the next call.
                int fillreturn = _oLdclass.moDataadapter.Fill(dtdata);
                dsdata.Tables.Add(dtdata);
                // No rows is reported the same way as a failure, by returning null, and it also
                // closes the shared connection; only the gcErrormessage text tells the two apart.
                if (dtdata.Rows.Count == 0)
                {
                    if (_oLdclass.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        _oLdclass.gcConn.Close();
                    }
                    _oLdclass.gcErrormessage = "No Records Found...";
                    return null;
                }
                else
                {
                    // On success the message field carries the row count, for example 12 rows give
                    // "Retrived: 12".
                    _oLdclass.gcErrormessage = "Retrived: " + dtdata.Rows.Count;
                    return dtdata;
                }
            }
            catch (Exception lex)
            {
                // Takes the number from the first "line N" in the stack trace, which is the first
                // frame with file information and may lie below this method; when the trace has no
                // line numbers it stays 0.
                int lnLineNo = 0;
                if (Regex.IsMatch(lex.StackTrace, "line"))
                {
                    if (Regex.Match(lex.StackTrace, "line").Index > 0)
                    {
                        int.TryParse(Regex.Match(lex.StackTrace, @"line (\d+)").Groups[1].Value, out lnLineNo);
                    }
                }
                _oLdclass.gcErrormessage = "Exception: " + lex.Message + Environment.NewLine + "Error Module Name: " + System.Reflection.MethodBase.GetCurrentMethod().Name + ", Line No: " + lnLineNo.ToString();
                // The SQL written to the log holds the :name placeholders, not the values that
                // were bound.
                _oLdclass.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, lex.StackTrace, _oLdclass.gcErrormessage, _oLdclass.gcFirmnumber, _oLdclass.gcUserid, lsqlBuilder.ToString());
                return null;
            }


        }

        /// <summary>
        /// Lists file name and type for one client and document number. DocType "DetailsFull"
        /// limits the rows to those with stored file data; any other value uses the IDFRONTFILE
        /// condition. Null, empty and status results follow getEkycMainDetails.
        /// </summary>
        public DataTable getEkycDocDetails(string Clientcode,int EkycDocNo, string DocType)
        {


            if (_oLdclass.gcConn.State != System.Data.ConnectionState.Open)
            {
                _oLdclass.gcErrormessage = "Database Connection Error...";
                return null;
            }
            if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
            {
                _oLdclass.gcErrormessage = "This Option is Not Supported in the x-64 Bit Edition of Exchange Software...";
                if (_oLdclass.gcConn.State == ConnectionState.Open)
                {
                    _oLdclass.gcConn.Close();
                }
                return null;
            }
            string lcsql = string.Empty;
            StringBuilder lsqlBuilder = new StringBuilder();
            DataSet dsdata = new DataSet();
            DataTable dtdata = new DataTable();
            OracleCommand loOraCommand = new OracleCommand();
            loOraCommand.BindByName = true;
            try
            {

                lsqlBuilder.Append(@"select cfilename,cfiletype,nekycdoucmentno,cclientcode from rekyc_rdoc
                                    where cclientcode=:cclientcode");
                loOraCommand.Parameters.Add("cclientcode", Clientcode);
                // The document number is an int, so it goes into the SQL as plain digits, for
                // example 42 gives "and nekycdoucmentno = 42".
                lsqlBuilder.Append(" and nekycdoucmentno = " + EkycDocNo.ToString());
                if(DocType == "DetailsFull")
                    lsqlBuilder.Append(" and ffiledata is not null");
                else
                    lsqlBuilder.Append(" and IDFRONTFILE is not null or IDFRONTFILE!=''");

                loOraCommand.CommandText = lsqlBuilder.ToString();
                loOraCommand.Connection = _oLdclass.gcConn;
                _oLdclass.moDataadapter = new OracleDataAdapter(loOraCommand);
                _oLdclass.moDataadapter.Fill(dtdata);
                dsdata.Tables.Add(dtdata);
                if (dtdata.Rows.Count == 0)
                {
                    if (_oLdclass.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        _oLdclass.gcConn.Close();
                    }
                    _oLdclass.gcErrormessage = "No Records Found...";
                    return null;
                }
                else
                {
                    _oLdclass.gcErrormessage = "Retrived: " + dtdata.Rows.Count;
                    return dtdata;
                }
            }
            catch (Exception lex)
            {
                int lnLineNo = 0;
                if (Regex.IsMatch(lex.StackTrace, "line"))
                {
                    if (Regex.Match(lex.StackTrace, "line").Index > 0)
                    {
                        int.TryParse(Regex.Match(lex.StackTrace, @"line (\d+)").Groups[1].Value, out lnLineNo);
                    }
                }
                _oLdclass.gcErrormessage = "Exception: " + lex.Message + Environment.NewLine + "Error Module Name: " + System.Reflection.MethodBase.GetCurrentMethod().Name + ", Line No: " + lnLineNo.ToString();
                _oLdclass.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, lex.StackTrace, _oLdclass.gcErrormessage, _oLdclass.gcFirmnumber, _oLdclass.gcUserid, lsqlBuilder.ToString());
                return null;
            }
        }

        /// <summary>
        /// Runs the same query as getEkycDocDetails with the file bytes included and writes each
        /// row's bytes as a .pdf under tcFileLocation. Returns the path of the last file written,
        /// an empty string when no row has data, or null when the connection or bitness check
        /// fails. It does not close the connection when nothing is found.
        /// </summary>
        public String getEkycpdfDocDetails(string Clientcode, int EkycDocNo, string DocType,string tcFileLocation)
        {


            if (_oLdclass.gcConn.State != System.Data.ConnectionState.Open)
            {
                _oLdclass.gcErrormessage = "Database Connection Error...";
                return null;
            }
            if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
            {
                _oLdclass.gcErrormessage = "This Option is Not Supported in the x-64 Bit Edition of Exchange Software...";
                if (_oLdclass.gcConn.State == ConnectionState.Open)
                {
                    _oLdclass.gcConn.Close();
                }
                return null;
            }
            string lcsql = string.Empty;
            StringBuilder lsqlBuilder = new StringBuilder();
            DataSet dsdata = new DataSet();
            DataTable dtdata = new DataTable();
            OracleCommand loOraCommand = new OracleCommand();
            loOraCommand.BindByName = true;
            try
            {

                lsqlBuilder.Append(@"select cfilename,cfiletype,nekycdoucmentno,cclientcode,ffiledata from rekyc_rdoc
                                    where cclientcode=:cclientcode");
                loOraCommand.Parameters.Add("cclientcode", Clientcode);
                lsqlBuilder.Append(" and nekycdoucmentno = " + EkycDocNo.ToString());
                if (DocType == "DetailsFull")
                    lsqlBuilder.Append(" and ffiledata is not null");
                else
                    lsqlBuilder.Append(" and IDFRONTFILE is not null or IDFRONTFILE!=''");

                loOraCommand.CommandText = lsqlBuilder.ToString();
                loOraCommand.Connection = _oLdclass.gcConn;
                _oLdclass.moDataadapter = new OracleDataAdapter(loOraCommand);
                int fillreturn = _oLdclass.moDataadapter.Fill(dtdata);
                string str = string.Empty;
                if (dtdata.Rows.Count > 0)
                {
                    Byte[] customerimg;
                    string strImgName = string.Empty;
                    foreach (DataRow row in dtdata.Rows)
                    {
                        // Rows with no stored data produce no file and leave the returned path
                        // unchanged.
                        if (row["ffiledata"] == DBNull.Value)
                            continue;
                        // The name is lower-cased and every ".pdf" removed before one is added
                        // back, so "Form.PDF" becomes "form.pdf" and "scan" becomes "scan.pdf".
                        string strfilename = Convert.ToString(row["cfilename"]).ToLower();
                        strfilename = strfilename.Replace(".pdf", "") + ".pdf";
                        // A backslash is put between folder and name. FileMode.Create overwrites
                        // an existing file, so two rows with the same file name leave only the
                        // later row's bytes.
                        FileStream customerfs = new FileStream(tcFileLocation + @"\" + strfilename, FileMode.Create, FileAccess.ReadWrite);
                        StreamWriter sw = new StreamWriter(customerfs, Encoding.UTF8);
                        customerimg = (byte[])row["ffiledata"];
                        // The column bytes are written to the file unchanged.
                        customerfs.Write(customerimg, 0, customerimg.Length);
                        customerfs.Close();
                        customerfs = null;
                        // Set on each written row, so after the loop it names the last file.
                        str = tcFileLocation + @"\" + strfilename;
                    }
                }
                return str;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns confirmed contact rows (cconfirm = 1) for one client and the helper's firm,
        /// joined to the request rows with the given document number. Both verified columns are the
        /// constant 1. Null and status results follow getEkycMainDetails.
        /// </summary>
        public DataTable getMobileEmailDetails(Model.REkycSC _EkycSC)
        {


            if (_oLdclass.gcConn.State != System.Data.ConnectionState.Open)
            {
                _oLdclass.gcErrormessage = "Database Connection Error...";
                return null;
            }
            if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
            {
                _oLdclass.gcErrormessage = "This Option is Not Supported in the x-64 Bit Edition of Exchange Software...";
                if (_oLdclass.gcConn.State == ConnectionState.Open)
                {
                    _oLdclass.gcConn.Close();
                }
                return null;
            }
            string lcsql = string.Empty;
            StringBuilder lsqlBuilder = new StringBuilder();
            DataSet dsdata = new DataSet();
            DataTable dtdata = new DataTable();
            OracleCommand loOraCommand = new OracleCommand();
            loOraCommand.BindByName = true;
            try
            {

                // The document number is written into the inner select as text, while client code
                // and firm are bound. Each matching request row repeats the contact row.
                lsqlBuilder.Append("select cEmailName as cName,cMObileNumber as cMobileno ,"
                    +"1 as cMobileVerified,1 as cEmailVerified from rekyc_emobile e inner join (select * from rekyc_clientmaster r where nekycdoucmentno ="+_EkycSC.NEKYCDOUCMENTNO+" ) r ");
                lsqlBuilder.Append(" on e.cclientcode=r.cclientcode and e.cconfirm=1 and e.cclientcode=:cclientcode ");
                loOraCommand.Parameters.Add("cclientcode", _EkycSC.CCLIENTCODE);
                lsqlBuilder.Append(" and e.cfirmnumber =:cfirmnumber ");
                // The firm comes from the helper's gcFirmnumber, not from the search object.
                loOraCommand.Parameters.Add("cfirmnumber", _oLdclass.gcFirmnumber);


                loOraCommand.CommandText = lsqlBuilder.ToString();
                loOraCommand.Connection = _oLdclass.gcConn;
                _oLdclass.moDataadapter = new OracleDataAdapter(loOraCommand);
                int fillreturn = _oLdclass.moDataadapter.Fill(dtdata);
                dsdata.Tables.Add(dtdata);
                if (dtdata.Rows.Count == 0)
                {
                    if (_oLdclass.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        _oLdclass.gcConn.Close();
                    }
                    _oLdclass.gcErrormessage = "No Records Found...";
                    return null;
                }
                else
                {
                    _oLdclass.gcErrormessage = "Retrived: " + dtdata.Rows.Count;
                    return dtdata;
                }
            }
            catch (Exception lex)
            {
                int lnLineNo = 0;
                if (Regex.IsMatch(lex.StackTrace, "line"))
                {
                    if (Regex.Match(lex.StackTrace, "line").Index > 0)
                    {
                        int.TryParse(Regex.Match(lex.StackTrace, @"line (\d+)").Groups[1].Value, out lnLineNo);
                    }
                }
                _oLdclass.gcErrormessage = "Exception: " + lex.Message + Environment.NewLine + "Error Module Name: " + System.Reflection.MethodBase.GetCurrentMethod().Name + ", Line No: " + lnLineNo.ToString();
                _oLdclass.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, lex.StackTrace, _oLdclass.gcErrormessage, _oLdclass.gcFirmnumber, _oLdclass.gcUserid, lsqlBuilder.ToString());
                return null;
            }
        }

        /// <summary>
        /// Reads address and status data for one client, document and firm, and returns the DataSet
        /// filled from the ref cursors, or null on an exception. A local helper, declared under the
        /// same name as the field, holds its own connection, so the shared one is left alone and
        /// any error message stays on the local object.
        /// </summary>
        public DataSet getEkycAddressDetails(Model.REkycSC _EkycSC)
        {
            System.Data.Common.DbCommand loCommand = null;
            DataSet dsresult = new DataSet();
            DataTable dt = new DataTable();
            ldclasslibrary _oLdclass = new ldclasslibrary();
            string lcReturn = DBConnection.Initconnection(_CurrentUser, _oLdclass);
            
            StringBuilder StrBuilder = new StringBuilder();
            try
            {
                loORADatabase = DBHelper.GetDatabase(_CurrentUser);
                string lsPremaddr1 = "";
                // Each address part prefers the request value and falls back to client_details per
                // column; for example, a null caddcity with cclcity set yields cclcity.
                lsPremaddr1 += "select nvl(rk.caddress1,ck.cclint1) AS permaddress1,";
                lsPremaddr1 += "nvl(rk.caddress2,ck.cclint2) AS permaddress2,";
                lsPremaddr1 += "nvl(rk.caddress3,ck.cclint3) as permaddress3,";
                lsPremaddr1 += "nvl(rk.caddcity,ck.cclcity) as permaddrcity,";
                lsPremaddr1 += "nvl(rk.caddstate,ck.cclstate) as permaddrstate,";
                lsPremaddr1 += "nvl(rk.caddcountry,ck.cclcountry) as permaddrcountry,";
                lsPremaddr1 += "nvl(rk.cpincode,ck.cclpincode) as permaddrpincode,";
                lsPremaddr1 += "'CM' ALERTMODE,";
                // A request status of '3' wins: that gives 'FINAL CONFIRMATION' whatever the
                // e-sign status. Otherwise an e-sign status of '3' gives 'AOF ATTACHMENT', and
                // anything else gives 'DETAILS'.
                lsPremaddr1 += "case when rk.crequeststatus = '3' then 'FINAL CONFIRMATION' else case when rk.cesignedstatus = '3' then 'AOF ATTACHMENT' ELSE 'DETAILS' end end CSTATUS,";
                lsPremaddr1 += "CK.ERRORLIST,";
                lsPremaddr1 += "case when mcm.cresidentialstatus = 'I' then 1 else 0 end CNRI,";
                lsPremaddr1 += "CK.UPDATELIST,";
                lsPremaddr1 += "'" + _oLdclass.gcFirmnumber + "' CFIRMNUMBER,";
                // cslacc_flag is 1 only when cslacc is above zero and its status, read as 'S' when
                // null, is 'S' or 'P'; for example cslacc 3 with null status gives 1, and status
                // 'X' gives 0.
                lsPremaddr1 += "mcm.cpanno as permaddr_cpanno,mcm.ctitle,case when rk.cslacc > 0 and rk.cslacc is not null and (nvl(rk.cslaccstatus,'S') = 'S' or nvl(rk.cslaccstatus,'S') = 'P') then 1 else 0 end cslacc_flag,mcm.daccopendate,";
                // sharepanflag is 1 when more than one distinct client code in the fixed queue has
                // this PAN for the firm and document number; a count of 0 or 1 gives 0.
                lsPremaddr1 += "case when nvl((select count(DISTINCT CCLIENTCODE) from REKYC_CLIENTMASTER where CPAN = mcm.cpanno and cqueue = 'LDBEDGW' and cfirmnumber = '" + _oLdclass.gcFirmnumber + "' and NEKYCDOUCMENTNO = " + _EkycSC.NEKYCDOUCMENTNO + "),0) > 1  then 1 else 0 end sharepanflag  from ";
                lsPremaddr1 += "rekyc_clientmaster rk ";
                lsPremaddr1 += "left outer join client_details ck ";
                lsPremaddr1 += "on ck.cclientcode=rk.cclientcode and ck.cfirmnumber=rk.cfirmnumber left outer join client_master mcm on rk.cclientcode=mcm.cclientcode ";
                // The client code is quoted through SqlLiteral, while the document number and firm
                // are put into the text as they are.
                lsPremaddr1 += @"   where (rk.cclientcode=" + SqlLiteral(_EkycSC.CCLIENTCODE) + ") and ";
                lsPremaddr1 += @"(rk.nekycdoucmentno=" + _EkycSC.NEKYCDOUCMENTNO.ToString() + ") and (rk.cfirmnumber='" + _oLdclass.gcFirmnumber + "'";
                lsPremaddr1 += ")";
                // Same select as above except that it leaves out daccopendate.
                string lsPremaddr = "";
                lsPremaddr += "select nvl(rk.caddress1,ck.cclint1) AS permaddress1,";
                lsPremaddr += "nvl(rk.caddress2,ck.cclint2) AS permaddress2,";
                lsPremaddr += "nvl(rk.caddress3,ck.cclint3) as permaddress3,";
                lsPremaddr += "nvl(rk.caddcity,ck.cclcity) as permaddrcity,";
                lsPremaddr += "nvl(rk.caddstate,ck.cclstate) as permaddrstate,";
                lsPremaddr += "nvl(rk.caddcountry,ck.cclcountry) as permaddrcountry,";
                lsPremaddr += "nvl(rk.cpincode,ck.cclpincode) as permaddrpincode,";
                lsPremaddr += "'CM' ALERTMODE,";
                lsPremaddr += "case when rk.crequeststatus = '3' then 'FINAL CONFIRMATION' else case when rk.cesignedstatus = '3' then 'AOF ATTACHMENT' ELSE 'DETAILS' end end CSTATUS,";
                lsPremaddr += "CK.ERRORLIST,";
                lsPremaddr += "case when mcm.cresidentialstatus = 'I' then 1 else 0 end CNRI,";
                lsPremaddr += "CK.UPDATELIST,";
                lsPremaddr += "'" + _oLdclass.gcFirmnumber + "' CFIRMNUMBER,";
                lsPremaddr += "mcm.cpanno as permaddr_cpanno,mcm.ctitle,case when rk.cslacc > 0 and rk.cslacc is not null and (nvl(rk.cslaccstatus,'S') = 'S' or nvl(rk.cslaccstatus,'S') = 'P') then 1 else 0 end cslacc_flag, ";
                lsPremaddr += "case when nvl((select count(DISTINCT CCLIENTCODE) from REKYC_CLIENTMASTER where CPAN = mcm.cpanno and cqueue = 'LDBEDGW' and cfirmnumber = '" + _oLdclass.gcFirmnumber + "' and NEKYCDOUCMENTNO = " + _EkycSC.NEKYCDOUCMENTNO + "),0) > 1  then 1 else 0 end sharepanflag  from ";
                lsPremaddr += "rekyc_clientmaster rk ";
                lsPremaddr += "left outer join client_details ck ";
                lsPremaddr += "on ck.cclientcode=rk.cclientcode and ck.cfirmnumber=rk.cfirmnumber left outer join client_master mcm on rk.cclientcode=mcm.cclientcode ";
                lsPremaddr += @"   where (rk.cclientcode=" + SqlLiteral(_EkycSC.CCLIENTCODE) + ") and ";
                lsPremaddr += @"(rk.nekycdoucmentno=" + _EkycSC.NEKYCDOUCMENTNO.ToString() + ") and (rk.cfirmnumber='" + _oLdclass.gcFirmnumber + "'";
                lsPremaddr += ")";
                // QueryCreator merges the statements into one command text. Two cursor outputs,
                // acserrormessage and acsrecordset, are added before ExecuteDataSet fills the
                // result.
                string lsSql = DBHelper.QueryCreator(new string[] { lsPremaddr1, lsPremaddr });
                System.Data.Common.DbCommand dbCommand = loORADatabase.GetSqlStringCommand(lsSql); // create comand to execute any query
                DBHelper.AddCursor(ref dbCommand, "acserrormessage");
                DBHelper.AddCursor(ref dbCommand, "acsrecordset");
                dsresult = loORADatabase.ExecuteDataSet(dbCommand);
                return dsresult;
            }
            catch (Exception lex)
            {
                int lnLineNo = 0;
                if (Regex.IsMatch(lex.StackTrace, "line"))
                {
                    if (Regex.Match(lex.StackTrace, "line").Index > 0)
                    {
                        int.TryParse(Regex.Match(lex.StackTrace, @"line (\d+)").Groups[1].Value, out lnLineNo);
                    }
                }
                _oLdclass.gcErrormessage = "Exception: " + lex.Message + Environment.NewLine + "Error Module Name: " + System.Reflection.MethodBase.GetCurrentMethod().Name + ", Line No: " + lnLineNo.ToString();
                _oLdclass.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, lex.StackTrace, _oLdclass.gcErrormessage, _oLdclass.gcFirmnumber, _oLdclass.gcUserid, StrBuilder.ToString());
                return null;
            }
            finally
            {
                // Runs after both the return and the catch, so the local connection is released on
                // every path.
                DBConnection.Kill(_oLdclass);
            }
        }

        /// <summary>
        /// Returns the request row with the PAN holder name, a residency flag, a cslacc flag and
        /// one flag for each code in the update list. It uses the shared helper through
        /// Ld_Datatable, detects errors from gcErrormessage rather than from an exception, rethrows
        /// them, and always passes the shared helper to DBConnection.Kill.
        /// </summary>
        public DataTable getEkycBasicDetails(Model.REkycSC _EkycSC)
        {
            try
            {
                DataTable dt = new DataTable();
                string lcSql = string.Empty;
                lcSql += "select * from ";
                // Unlike the address query, this cslacc_flag accepts only status 'S' (null read as
                // 'S'), not 'P'.
                lcSql += "(select rk.*,mcm.cclientname as cnameinpan,(case when mcm.cresidentialstatus = 'I'  then 1 else 0 end ) cnri,case when rk.cslacc > 0 and rk.cslacc is not null and nvl(rk.cslaccstatus,'S') = 'S' then 1 else 0 end cslacc_flag, ";
                // Each flag is 1 when its code appears anywhere in Updatelist; for example
                // '001,005' gives CDOB 1 and CADDRESS 1, and every other flag 0.
                lcSql += "(case when instr(CK.Updatelist,'001') > 0 then 1 else 0 end) CDOB,";
                lcSql += "(case when instr(CK.Updatelist,'003') > 0 then 1 else 0 end) CSEX,";
                lcSql += "(case when instr(CK.Updatelist,'004') > 0 then 1 else 0 end) CDEMATBO,";
                lcSql += "(case when instr(CK.Updatelist,'017') > 0 then 1 else 0 end) CFATCA,";
                lcSql += "(case when instr(CK.Updatelist,'010') > 0 then 1 else 0 end) CCHEQUE,";
                lcSql += "(case when instr(CK.Updatelist,'012') > 0 then 1 else 0 end) CBANK,";
                lcSql += "(case when instr(CK.Updatelist,'005') > 0 then 1 else 0 end) CADDRESS,";
                lcSql += "(case when instr(CK.Updatelist,'002') > 0 then 1 else 0 end) CNAME ";
                // client_master is matched by PAN and client_details by cclient_uccode, not by
                // client code as in the other reads, so several master rows with one PAN give
                // several rows.
                lcSql += "from rekyc_clientmaster rk left outer join client_master mcm on rk.cpan=mcm.cpanno ";
                lcSql += "left outer join client_details ck ";
                lcSql += "on rk.cclient_uccode=CK.cclient_uccode ";
                lcSql += @"   where  (rk.cclientcode=" + SqlLiteral(_EkycSC.CCLIENTCODE) + ") and ";
                lcSql += @"(rk.nekycdoucmentno=" + _EkycSC.NEKYCDOUCMENTNO.ToString() + ") and (rk.cfirmnumber='" + _oLdclass.gcFirmnumber + "'";
                lcSql += "))";
                dt = _oLdclass.Ld_Datatable(lcSql.ToString());
                llsqlmessage = _oLdclass.gcErrormessage;
                // When ErrorHelper.HasErrorNoDet judges the message an error, it is raised so the
                // caller sees an exception rather than an empty table.
                if (ErrorHelper.HasErrorNoDet(llsqlmessage))
                {
                    throw new Exception(llsqlmessage);
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DBConnection.Kill(_oLdclass);
            }
        }
        /// <summary>
        /// Returns the request row with residency, citizenship, proof-of-identity and incorporation
        /// data. It follows the same error and Kill handling as getEkycBasicDetails.
        /// </summary>
        public DataTable getEkycFatcaDetails(Model.REkycSC _EkycSC)
        {
            try
            {
                DataTable dt = new DataTable();
                string lcSql = string.Empty;
                lcSql += "select * from ";
                // The master row is matched on cclient_uccode, or on the PAN when that code is
                // null. cIsUSACorporation is 1 only when both incorporation codes equal the fixed
                // values, and 2 otherwise. An unlisted or null identification letter maps to
                // 'Others'.
                lcSql += "(select mcm.cresidentialstatus,rk.*,case when mcm.cfatcaisincorpo = 202 and mcm.cfatcacoutryincorpo = 118 then 1 else 2 end as cIsUSACorporation "
                    +" ,case when mcm.cresidentialstatus = 'I' then 'India' else  m.descript end as ccountryofresname,decode"
                    +" (cidentificationnumber,'P','Passport','V','Voter ID Card','D','Driving License','N','PAN Card','O','Other','Others') as cpoiname, "
                    + "case when mm.descript is not null then mm.descript else case when mcm.cresidentialstatus = 'I' then 'Indian' else '' end end as  cCountryCitizenname "
                    + "from rekyc_clientmaster rk left outer join client_master mcm on nvl(rk.cclient_uccode,rk.cpan)=mcm.cclient_uccode ";
                // The city table is joined twice: once by the prefixed code for the country of
                // residence name, and once for citizenship, using a fixed code when residency is
                // 'I' and cfatcacoutry otherwise.
                lcSql += " left outer join  city m on 'Nation'||m.ccode=mcm.cconcountry left outer join "
                    + "city mm on mm.ccode = case when mcm.cresidentialstatus = 'I' then '118' else mcm.cfatcacoutry end  ";
                lcSql += @"   where (rk.cclientcode=" + SqlLiteral(_EkycSC.CCLIENTCODE) + ") and ";
                lcSql += @"(rk.nekycdoucmentno=" + _EkycSC.NEKYCDOUCMENTNO.ToString() + ") and (rk.cfirmnumber='" + _oLdclass.gcFirmnumber + "'";
       
                lcSql += "))";
                dt = _oLdclass.Ld_Datatable(lcSql.ToString());
                llsqlmessage = _oLdclass.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(llsqlmessage))
                    throw new Exception(llsqlmessage);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DBConnection.Kill(_oLdclass);
            }
        }

        /// <summary>
        /// Returns a DataSet from two statements: bank rows for the client and the account holders
        /// with user names. Like the address read, it uses its own helper and connection, releases
        /// them in finally, and returns null on an exception.
        /// </summary>
        public DataSet getEkycBankDetails(Model.REkycSC _EkycSC)
        {
            System.Data.Common.DbCommand loCommand = null;
            DataSet dsresult = new DataSet();
            DataTable dt = new DataTable();
            ldclasslibrary _oLdclass = new ldclasslibrary();
            string lcReturn = DBConnection.Initconnection(_CurrentUser, _oLdclass);
            StringBuilder StrBuilder = new StringBuilder();
            try
            {
                loORADatabase = DBHelper.GetDatabase(_CurrentUser);
                string lcSql1 = "Select b.cqueue,b.cbankname1,b.dtrxndate,b.itrxn,INITCAP(nvl(b.BANKBRANCHNAME,b.cbranchname)) as cbranchname1,";
                lcSql1 += "b.cclientcode,b.ccity1,b.cbankaccno1,b.caccounttype1,b.caccounttype2,b.cbankaccno2,";
                // iPAN is 'N' when ipan is null or 0, and 'Y' otherwise.
                lcSql1 += "b.cbankaccno3,b.cbankbranch,b.cbankcode,decode(nvl(b.ipan,0),0,'N','Y') as iPAN,";
                lcSql1 += "b.ibankaccstatus,b.cifsc1,b.cifsc2,b.cifsc3,m.cclientname1,m.cpan,m.caccountclose,nvl(b.cacctype,0) as cacctype,b.ibranchid,";
                // CSTPTYPE takes the first label when ipicexpired is 1. Otherwise it is
                // 'PENNYDROP' when the error list holds P20 or P21, and 'NOSTP' when neither
                // holds.
                lcSql1 += "case when nvl(b.ipicexpired,0) = 1 then 'ICICILOCKER' else case when b.cerrorlist like '%P20%' or b.cerrorlist like '%P21%' then 'PENNYDROP' else 'NOSTP' end end CSTPTYPE ";
                lcSql1 += "from rekyc_bank b left outer join ";
                lcSql1 += "client_master m ";
                // Filtered by client code only, with no document or firm condition, and cut to at
                // most five rows in no set order.
                lcSql1 += @"on b.cclientcode=m.cclientcode   where b.cclientcode=" + SqlLiteral(_EkycSC.CCLIENTCODE) + " and  rownum <=5";

                // cholder and nholder are joined as text; a row is kept only when at least one of
                // them is non-null, since Oracle treats a null joined to a null as null.
                string lcSql2 = "Select role.cholder||role.nholder cholder,rn.cusername from rekyc_clientmaster rn "
                    +" left outer join client_accountrole role on rn.cclientcode = role.cclientcode left outer join client_generic g "+
                    " on g.cclientcode = rn.cclientcode and g.cfirmnumber = rn.cfirmnumber where rn.cclientcode = " + SqlLiteral(_EkycSC.CCLIENTCODE)  + " and"
                    +" role.cholder||role.nholder is not null and rn.nekycdoucmentno=" + _EkycSC.NEKYCDOUCMENTNO.ToString() + " and ("+
                    "rn.cfirmnumber='" + _oLdclass.gcFirmnumber + "')";

                string lsSql = DBHelper.QueryCreator(new string[] { lcSql1, lcSql2});

                System.Data.Common.DbCommand dbCommand = loORADatabase.GetSqlStringCommand(lsSql); // create comand to execute any query
                DBHelper.AddCursor(ref dbCommand, "acserrormessage");
                DBHelper.AddCursor(ref dbCommand, "acsrecordset");
                dsresult = loORADatabase.ExecuteDataSet(dbCommand);
                return dsresult;
            }
            catch (Exception lex)
            {
                int lnLineNo = 0;
                if (Regex.IsMatch(lex.StackTrace, "line"))
                {
                    if (Regex.Match(lex.StackTrace, "line").Index > 0)
                    {
                        int.TryParse(Regex.Match(lex.StackTrace, @"line (\d+)").Groups[1].Value, out lnLineNo);
                    }
                }
                _oLdclass.gcErrormessage = "Exception: " + lex.Message + Environment.NewLine + "Error Module Name: " + System.Reflection.MethodBase.GetCurrentMethod().Name + ", Line No: " + lnLineNo.ToString();
                _oLdclass.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, lex.StackTrace, _oLdclass.gcErrormessage, _oLdclass.gcFirmnumber, _oLdclass.gcUserid, StrBuilder.ToString());
                return null;
            }
            finally
            {
                DBConnection.Kill(_oLdclass);
            }
        }
        /// <summary>
        /// Returns the demat rows for one client, document and firm through a single cursor, with
        /// no error-message cursor. The firm comes from _CurrentUser rather than from the helper.
        /// </summary>
        public DataSet getEkycDematDetails(Model.REkycSC _EkycSC)
        {
            System.Data.Common.DbCommand loCommand = null;
            DataSet dsresult = new DataSet();
            DataTable dt = new DataTable();
            ldclasslibrary _oLdclass = new ldclasslibrary();
            string lcReturn = DBConnection.Initconnection(_CurrentUser, _oLdclass);
            StringBuilder StrBuilder = new StringBuilder();
            try
            {
                loORADatabase = DBHelper.GetDatabase(_CurrentUser);
                      string lcSql = @"select citemdesc,cdprty from rekyc_rdepd where cclientcode=" + SqlLiteral(_EkycSC.CCLIENTCODE) + " and nekycdoucmentno=" + _EkycSC.NEKYCDOUCMENTNO.ToString() + " and cfirmnumber='" + _CurrentUser.FirmNumber + "'";
           

                string lsSql = DBHelper.QueryCreator(new string[] { lcSql });

                System.Data.Common.DbCommand dbCommand = loORADatabase.GetSqlStringCommand(lsSql); // create comand to execute any query
           
                DBHelper.AddCursor(ref dbCommand, "acsrecordset");
                dsresult = loORADatabase.ExecuteDataSet(dbCommand);
                return dsresult;
            }
            catch (Exception lex)
            {
                int lnLineNo = 0;
                if (Regex.IsMatch(lex.StackTrace, "line"))
                {
                    if (Regex.Match(lex.StackTrace, "line").Index > 0)
                    {
                        int.TryParse(Regex.Match(lex.StackTrace, @"line (\d+)").Groups[1].Value, out lnLineNo);
                    }
                }
                _oLdclass.gcErrormessage = "Exception: " + lex.Message + Environment.NewLine + "Error Module Name: " + System.Reflection.MethodBase.GetCurrentMethod().Name + ", Line No: " + lnLineNo.ToString();
                _oLdclass.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, lex.StackTrace, _oLdclass.gcErrormessage, _oLdclass.gcFirmnumber, _oLdclass.gcUserid, StrBuilder.ToString());
                return null;
            }
            finally
            {
                DBConnection.Kill(_oLdclass);
            }
        }

        /// <summary>
        /// Calls SPARUP_APPROVE with the decision, document number, firm and client from the search
        /// object, the current user's name and the reason, then returns the procedure's
        /// aceerrorcode text. It uses loORADatabase as set by the constructor or by the last
        /// address, bank or demat read, and does no connection check of its own.
        /// </summary>
        public string SaveREkycDetails(string icapproverejectStatus,Model.REkycSC _EkycSC, string icreqrejectionreason)
        {
     
            string sqlpackmsg = string.Empty;
            string ErrMsg = string.Empty;
            System.Data.Common.DbCommand loCommand = null;
            string tcTable = string.Empty;
            DataTable dt = new DataTable();
          
            OracleTransaction dbTran = null;
            try
            {
                   loCommand = loORADatabase.GetStoredProcCommand("SPARUP_APPROVE");
                    // Output buffer of 5000 characters for the procedure's result code or message.
                    loORADatabase.AddOutParameter(loCommand, "aceerrorcode", System.Data.DbType.AnsiString, 5000);
                    loORADatabase.AddInParameter(loCommand, "ictype", System.Data.DbType.String, icapproverejectStatus);
                    // The document number is passed as a string type, and in_nrno below is always
                    // 0.
                    loORADatabase.AddInParameter(loCommand, "inekycdoucmentno", System.Data.DbType.String, _EkycSC.NEKYCDOUCMENTNO);
                    loORADatabase.AddInParameter(loCommand, "in_nrno", System.Data.DbType.Int32, 0);
                    loORADatabase.AddInParameter(loCommand, "cfirmno", System.Data.DbType.String,_EkycSC.CFIRMNUMBER);
                    loORADatabase.AddInParameter(loCommand, "cclientcode", System.Data.DbType.String, _EkycSC.CCLIENTCODE);
                    loORADatabase.AddInParameter(loCommand, "cusername", System.Data.DbType.String,_CurrentUser.UserName);
                    loORADatabase.AddInParameter(loCommand, "creqrejectionreason", System.Data.DbType.String, icreqrejectionreason);
                
                int loConversionRatio = loORADatabase.ExecuteNonQuery(loCommand);
                // Convert.ToString turns a null or DBNull output into an empty string.
                ErrMsg = Convert.ToString(loORADatabase.GetParameterValue(loCommand, "aceerrorcode"));
            }
            catch (Exception ex)
            {
                // The new exception's message is the original stack trace; the original message
                // and exception type are not carried.
                throw new Exception(ex.StackTrace);
            }
            return ErrMsg;
        }

        /// <summary>
        /// Wraps a value in single quotes and doubles any quote inside it, so a'b becomes 'a''b'
        /// and null becomes ''.
        /// </summary>
        private static string SqlLiteral(string tcValue)
        {
            return "'" + (tcValue ?? string.Empty).Replace("'", "''") + "'";
        }

  
    }
}
