/*
 * Reads and writes derivative margin rows for the current user's firm through an Enterprise
 * Library Database object. The constructor stores the user, resolves the database from it and runs
 * DBConnection.Initconnection, so every query method relies on that setup having happened first.
 * The two load methods build Oracle SQL by string concatenation, restrict it to the user's firm
 * number, pass it through DBHelper.QueryCreator on some branches, attach output cursors and return
 * the filled DataSet. SetdalDerivativeMVMMarginOpr writes an option-history entry and then calls
 * one of two stored procedures chosen by the option type. getCompanyName and getSecurityName
 * return security and company lookup rows for the same firm.
 */
using System;
using System.Linq;
using Ldcommon;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;

namespace DAL
{
    public class dalDerivativeMVM : DalDispose
    {
        /// <summary>
        /// Assigned once in the constructor from the current user and shared by every query and
        /// stored-procedure call in the class.
        /// </summary>
        Database db;
        
        /// <summary>
        /// Must be non-null when the constructor runs, because the constructor reads it at once;
        /// its FirmNumber is embedded in every query and stored-procedure call.
        /// </summary>
        public Model.modUser CurrUserObj
        {
            get;
            set;
        }
        ldclasslibrary ldcls = null;
        public dalDerivativeMVM(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            ldcls = new ldclasslibrary();
            // The string returned by Initconnection is not checked, so construction succeeds
            // whatever that call reports.
            string result = DBConnection.Initconnection(CurrUserObj, ldcls, "");
        
        }

        /// <summary>
        /// Builds the margin list in one of three shapes: AllRecords adds the firm filter and an
        /// effective-date-descending QueryCreator suffix; a null RecordNum also appends the rnum=1
        /// tail before the QueryCreator step; otherwise the text is capped directly, e.g. RecordNum
        /// 50 appends "and rownum&lt;=50". Exceptions are not caught here and reach the caller once
        /// the command is disposed.
        /// </summary>
        public DataSet GetdalDerivativeMVMLoad(int? RecordNum, bool AllRecords, out int Count)
        {
            DataSet Ds = new DataSet();
            DbCommand cmd = null;
            // Assigned before the try block so the out parameter is definitely assigned even if
            // building or running the query throws.
            Count = 0;
            string Qry = string.Empty;
            try
            {
                Qry = "Select a.icefsiexchange ,a.icefsisecuritycode,a.iceffective_date,a.icetoplevel_margin,a.icaddlmarginlong ,d.name as security_name,";
                Qry += " a.icaddlmarginshort ,a.icslbmarginlong,a.icslbmarginshort,a.icmaturity_date,a.icuseraction,  ";
                // The Company_name subquery takes the firm's own company name for this exchange
                // and security code, and nvl falls back to c.name when no firm-specific name
                // exists.
                Qry += "(SELECT nvl(max(modicom.name), c.name) FROM ldteam.msdsecuritylist inner join LDUpdate@OMLIVE.WORLD.IC modicom on modicom.companycode = msdsecuritylist.COMPANYCODE AND modicom.FIRMNUMBER = a.icfirmnumber WHERE msdsecuritylist.exchange = a.icefsiexchange  AND msdsecuritylist.securitycode = a.icefsisecuritycode) AS Company_name,c.icmarginpercetage asm_margin,c.iciscmpcode";
                Qry += " from derivativemargin a left join LDUpdate@OMLIVE.WORLD.IC c on c.firmnumber=a.icfirmnumber and c.icexchange=a.icefsiexchange and c.icsecuritycode=a.icefsisecuritycode  , ldteam.MSDSECURITYLIST d where d.EXCHANGE=c.ICEXCHANGE  and d.social=c.icregecode and c.firmnumber=a.icfirmnumber ";

                if (AllRecords)
                {
                    Qry = Qry + " and " + " a.icfirmnumber =" + CurrUserObj.FirmNumber + "";
                    // The firm filter is appended before QueryCreator runs, so it lands inside the
                    // wrapped text rather than after the ORDER BY.
                    Qry = DBHelper.QueryCreator(new string[] { Qry, " Order by a.iceffective_date desc) WHERE ROWNUM<=" + CurrUserObj.FirmNumber + "" });
                }
                else
                {
                    if (RecordNum == null)
                    {                       
                        Qry = Qry + " and " + " a.icfirmnumber =" + CurrUserObj.FirmNumber + "";
                        if (!AllRecords)
                        {
                            Qry = Qry + " ) a ) DColumns WHERE rnum=" + 1;
                        }

                        Qry = DBHelper.QueryCreator(new string[] { Qry, " ORDER BY a.icEFFECTIVE_DATE desc ) WHERE ROWNUM<=" + CurrUserObj.FirmNumber + "" });
                    }
                    else
                    {
                        // ROWNUM is applied together with the firm filter, so the cap counts only
                        // rows already restricted to this firm.
                        Qry = Qry + " and " + " a.icfirmnumber =" + CurrUserObj.FirmNumber + " and rownum<=" + RecordNum;
                    }
                }

                cmd = db.GetSqlStringCommand(Qry);
                // Two cursor outputs are registered before execution; their names must match what
                // DBHelper.AddCursor and the database side expect.
                DBHelper.AddCursor(ref cmd, "o_recordset");
                DBHelper.AddCursor(ref cmd, "o_recordcount");
                Ds = db.ExecuteDataSet(cmd);
            }
            finally
            {
                // The command is disposed on both success and failure; Ds stays the empty DataSet
                // created above only if execution never assigns it.
                if (cmd != null)
                    cmd.Dispose();
            }
            return Ds;
        }
        /// <summary>
        /// Returns null on success and the exception's message on any failure, including failures
        /// in the history write or in argument handling: a null OptionName or an empty UserAction
        /// throws inside the try and comes back as text. "Equity" sends the ASM margin and no
        /// maturity date; every other option sends the maturity date and no ASM margin.
        /// </summary>
        public String SetdalDerivativeMVMMarginOpr(string exchange, string securitycode, DateTime appdate
          , Double margin, Double AdditionalLong, Double AdditionalShort, Double SpecialLong, Double SpecialShort, DateTime ExpiryDate, Double ctxtASMmar, string OptionName, string UserAction)
        {
            String output = null;
            string message = string.Empty;
            DbCommand cmd = null;
            System.Data.DataSet ds = new System.Data.DataSet();
            try
            {
                if (OptionName.Equals("Equity"))
                {

                    // "ADD" gives "Option :Executed" and any other action gives "Option
                    // :Initialized"; the history entry is written before the procedure runs, so it
                    // is kept even if the procedure call then fails.
                    string description = "Option :" + (UserAction == "ADD" ? "Executed" : "Initialized");
                    string Tablename = "DerivativeMargin";
                    int TableCode = 1009;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(Tablename, description, TableCode, "", "", "", 0, true, 1);



                    // Only the first character of the action reaches the procedure, so "ADD"
                    // becomes "A" and "EDIT" becomes "E".
                    string msgtype = UserAction.Substring(0, 1);
                    cmd = db.GetStoredProcCommand("UPDATE_DERIVATIVEMARGIN");
                    db.AddInParameter(cmd, "i_icfirmnumber", DbType.String, CurrUserObj.FirmNumber);
                    db.AddInParameter(cmd, "i_icefsiexchange", DbType.String, exchange);
                    db.AddInParameter(cmd, "i_icefsisecuritycode", DbType.String, securitycode);
                    db.AddInParameter(cmd, "i_iceffective_date", DbType.DateTime, appdate);
                    db.AddInParameter(cmd, "i_icetoplevel_margin", DbType.Double, margin);
                    db.AddInParameter(cmd, "i_icaddlmarginlong", DbType.Double, AdditionalLong);
                    db.AddInParameter(cmd, "i_icaddlmarginshort", DbType.Double, AdditionalShort);
                    db.AddInParameter(cmd, "i_icslbmarginlong", DbType.Double, SpecialLong);
                    db.AddInParameter(cmd, "i_icslbmarginshort", DbType.Double, SpecialShort);
                    db.AddInParameter(cmd, "i_UserAction", DbType.String, msgtype);
                    db.AddInParameter(cmd, "i_ICASMMARGIN", DbType.Double, ctxtASMmar);

                    

                }
                else
                {
                    // Same history entry as the Equity branch, but logged under a different table
                    // code.
                    string description = "Option :" + (UserAction == "ADD" ? "Executed" : "Initialized");
                    string Tablename = "DerivativeMargin";
                    int TableCode = 2315;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(Tablename, description, TableCode, "", "", "", 0, true, 1);


                    string msgtype = UserAction.Substring(0, 1);
                    cmd = db.GetStoredProcCommand("seb_updatecomcurderev_mgn");
                    db.AddInParameter(cmd, "i_icfirmnumber", DbType.String, CurrUserObj.FirmNumber);
                    db.AddInParameter(cmd, "i_icefsiexchange", DbType.String, exchange);
                    db.AddInParameter(cmd, "i_icefsisecuritycode", DbType.String, securitycode);
                    db.AddInParameter(cmd, "i_iceffective_date", DbType.DateTime, appdate);
                    db.AddInParameter(cmd, "i_icetoplevel_margin", DbType.Double, margin);
                    db.AddInParameter(cmd, "i_icaddlmarginlong", DbType.Double, AdditionalLong);
                    db.AddInParameter(cmd, "i_icaddlmarginshort", DbType.Double, AdditionalShort);
                    db.AddInParameter(cmd, "i_icslbmarginlong", DbType.Double, SpecialLong);
                    db.AddInParameter(cmd, "i_icslbmarginshort", DbType.Double, SpecialShort);
                    // The expiry date is sent only on this branch; ctxtASMmar is not passed to
                    // this procedure.
                    db.AddInParameter(cmd, "i_icmaturity_date", DbType.DateTime, ExpiryDate);
                    db.AddInParameter(cmd, "i_UserAction", DbType.String, msgtype);
                }
                // The affected-row count is not inspected; success is judged only by the absence
                // of an exception.
                int val = db.ExecuteNonQuery(cmd);

            }
            catch (Exception e)
            {
                output = e.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return output;


        }
        /// <summary>
        /// Chooses the extra filter from SearchFilter: "" and "All" add none, "NA" matches company
        /// codes containing NA, and any other text becomes a case-insensitive substring match on
        /// the firm's company name. A null filter falls through to that last branch and becomes an
        /// empty pattern.
        /// </summary>
        public DataSet getCompanyName(string SearchFilter)
        {
            DataSet Ds = new DataSet();
            DbCommand cmd = null;
            string sFilter = string.Empty;
            string Query = string.Empty;
            string FinalQuery = string.Empty;
            try
            {
                Query = "SELECT msdsecuritylist.SECURITYCODE,msdsecuritylist.SECURITYDESC,msdsecuritylist.COMPANYCODE,msdsecuritylist.Exchange, nvl(modicom.name, msdsecuritylist.COMPANYDESC) COMPANYDESC  FROM  ldteam.msdsecuritylist  inner join LDUpdate@OMLIVE.WORLD.IC ON LDUpdate@OMLIVE.WORLD.IC.ICEXCHANGE = MSDSECURITYLIST.EXCHANGE  AND LDUpdate@OMLIVE.WORLD.IC.ICSECURITYCODE = MSDSECURITYLIST.SECURITYCODE inner join LDUpdate@OMLIVE.WORLD.IC modicom on modicom.companycode = msdsecuritylist.COMPANYCODE         AND modicom.FIRMNUMBER = " + CurrUserObj.FirmNumber + " WHERE ro =1 AND google = 'Y'";
                if (SearchFilter == "")
                {

                }
                else if (SearchFilter != "")
                {
                    if (SearchFilter == "All")
                    {

                    }
                    else if (SearchFilter == "NA")
                    {
                        sFilter = "( msdsecuritylist.COMPANYCODE LIKE '%NA%' )  AND";
                    }
                    else
                    {
                        // The text is upper-cased and single quotes are doubled before being
                        // embedded, e.g. "o'neil" becomes LIKE '%O''NEIL%'.
                        sFilter = "(upper(modicom.name) LIKE '%" + (SearchFilter ?? string.Empty).ToUpper().Replace("'", "''") + "%' ) AND";
                    }
                }
                Query += sFilter;
                // Caps the lookup at 999 rows regardless of the filter chosen.
                Query += " ROWNUM<1000";
                FinalQuery = DBHelper.QueryCreator(new string[] { Query });

                cmd = db.GetSqlStringCommand(FinalQuery);
                DBHelper.AddCursor(ref cmd, "o_recordset");

                Ds = db.ExecuteDataSet(cmd);

            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return Ds;
        }
        /// <summary>
        /// Returns securities joined to their firm-specific company name, with nvl falling back to
        /// the list's own company description, plus the ASM margin column; the rows are limited by
        /// the firm number and the ro and google conditions in the query text.
        /// </summary>
        public DataSet getSecurityName(string SecurityCode)
        {
            DataSet Ds = new DataSet();
            DbCommand cmd = null;
            string Qry = string.Empty;

            try
            {


                Qry = "Select msdsecuritylist.COMPANYCODE ,";
                Qry += " nvl(modicom.name, msdsecuritylist.companydesc)";
                Qry = Qry + " AS Company_name, ";
                Qry = Qry + " MSDSECURITYLIST.EXCHANGE,ldteam.msdsecuritylist.SECURITYCODE AS SECURITY_CODE, SECURITYDESC AS SECURITY_DESC,";
                Qry = Qry + " ICMARGINPERCETAGE AS ASM_MARGIN from ldteam.msdsecuritylist INNER JOIN LDUpdate@OMLIVE.WORLD.IC ON ";
                Qry = Qry + " LDUpdate@OMLIVE.WORLD.IC.ICEXCHANGE = ldteam.msdsecuritylist.EXCHANGE AND LDUpdate@OMLIVE.WORLD.IC.ICSECURITYCODE = ldteam.msdsecuritylist.SECURITYCODE";
                Qry = Qry + " inner join LDUpdate@OMLIVE.WORLD.IC modicom on modicom.companycode = msdsecuritylist.COMPANYCODE AND modicom.FIRMNUMBER = " + CurrUserObj.FirmNumber + " WHERE ro =1 AND google = 'Y'";

                cmd = db.GetSqlStringCommand(Qry);
                DBHelper.AddCursor(ref cmd, "o_recordset");

                Ds = db.ExecuteDataSet(cmd);

            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return Ds;
        }
        /// <summary>
        /// Same branching as GetdalDerivativeMVMLoad, applied to the MCX margin table under the
        /// alias A.
        /// </summary>
        public DataSet GetMCXDerivativeMVM(int? RecordNum, bool AllRecords, out int Count)
        {
            DataSet Ds = new DataSet();
            DbCommand cmd = null;
            Count = 0;
            string Qry = string.Empty;
            try
            {
                Qry = "Select A.RowNum RNum,A.Company_name,A.FIRMNAME CLIENT_NAME,A.icefsiexchange Exchange,A.icefsisecuritycode SecurityCode,A.iceffective_date,A.icetoplevel_margin,A.icaddlmarginlong ,";
                Qry = Qry + "A.icaddlmarginshort ,A.icslbmarginlong,A.icslbmarginshort,A.icmaturity_date,A.icuseraction,A.MCX_Margin asm_margin,A.ICMCXEXCH,A.ICEXPMARGIN Expiry_Margin   from ";
                // row_number partitions by exchange and security code, ordered by effective date
                // descending. For example, three rows for one security get numbers 1, 2 and 3 with
                // the newest as 1, and the outer filter RowNum = 1 keeps only that newest margin.
                Qry = Qry + "(Select row_number() over( partition by derivativemcx.icefsiexchange,derivativemcx.icefsisecuritycode order by derivativemcx.iceffective_date desc) as RowNum,";
                Qry = Qry + "(SELECT nvl(max(COMPANYDESC), commcurmast.security_name) FROM ldteam.CLIENTBANKMASTER inner join Ldupdate.Commcurmast@Omlive.Dorletra modcommcurmast on modcommcurmast.exchange= commcurmast.exchange and modcommcurmast.security_code = commcurmast.security_code  and modcommcurmast.Icfirmnumber = derivativemcx.icfirmnumber  WHERE commcurmast.exchange = CLIENTBANKMASTER.exchange  AND commcurmast.SECURITY_CODE = CLIENTBANKMASTER.SECURITYCODE ) AS Company_name,";
                Qry = Qry + "CLIENTMAST.CLIENTCODE,CLIENTMAST.FIRMNAME,derivativemcx.icfirmnumber,derivativemcx.icefsiexchange,derivativemcx.icefsisecuritycode,derivativemcx.iceffective_date,derivativemcx.icetoplevel_margin,derivativemcx.icaddlmarginlong,derivativemcx.icaddlmarginshort ,derivativemcx.icslbmarginlong,derivativemcx.icslbmarginshort,derivativemcx.icmaturity_date,derivativemcx.icuseraction,derivativemcx.asmmargin MCX_Margin,derivativemcx.icmcxexch,";
                // nvl turns a missing expiry margin into 0, so Expiry_Margin is never returned as
                // null.
                Qry = Qry + "commcurmast.security_code,commcurmast.security_ID,commcurmast.security_name,commcurmast.status,commcurmast.commodity_code,commcurmast.commodity_name,nvl(derivativemcx.icexpmargin,0)  ICEXPMARGIN from derivativemargin_Mcx derivativemcx             left join LDUpdate@OMLIVE.WORLD.IC commcurmast";
                Qry = Qry + " ON      commcurmast.ICFIRMNUMBER = ldteam.clientmaster.icfirmnumber             AND commcurmast.iciscmpcode = ldteam.clientmaster.iciscmpcode             ";
                // Rows whose security code is the string '0' are excluded before numbering, so
                // they can never become the newest row.
                Qry = Qry + "AND commcurmast.icexchange          = derivativemcx.icefsiexchange             AND commcurmast.icsecuritycode       = derivativemcx.icefsisecuritycode left join ldteam.CLIENTMASTER CLIENTMAST on CLIENTBANKMASTER.clientcode = CLIENTMAST.clientcode and CLIENTBANKMASTER.firmnumber = CLIENTMAST.icfirmnumber where derivativemcx.icefsisecuritycode <> '0'";
                Qry = Qry + " ) A where A.RowNum = 1";
                if (AllRecords)
                {
                    Qry = Qry + " and " + "A.icfirmnumber =" + CurrUserObj.FirmNumber + " ";
                    Qry = DBHelper.QueryCreator(new string[] { Qry, " Order by A.iceffective_date desc) WHERE ROWNUM<=" + CurrUserObj.FirmNumber + "" });
                }
                else
                {
                    if (RecordNum == null)
                    {
                        Qry = Qry + " and " + "A.icfirmnumber =" + CurrUserObj.FirmNumber + "";
                        if (!AllRecords)
                        {
                            Qry = Qry + " ) a ) DColumns WHERE rnum=" + 1;
                        }
                        Qry = DBHelper.QueryCreator(new string[] { Qry, " ORDER BY A.icEFFECTIVE_DATE desc ) WHERE ROWNUM<=" + CurrUserObj.FirmNumber + "" });
                    }
                    else
                    {
                        Qry = Qry + " and " + "A.icfirmnumber =" + CurrUserObj.FirmNumber + " and rownum<=" + RecordNum;
                    }
                }

                cmd = db.GetSqlStringCommand(Qry);
                DBHelper.AddCursor(ref cmd, "o_recordset");
                // Registers the same two output cursors as the other load method.
                DBHelper.AddCursor(ref cmd, "o_recordcount");
                Ds = db.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return Ds;
        }
    }
}
