/*
 * Provides data access for a beneficiary-to-pool and delivery-position workflow in two styles.
 * Some methods build SQL text, attach a cursor named "cur" through DBHelper and run it on the
 * Enterprise Library Database. Others hand the work to external instruction components
 * (bentopoolinst, deminst) and check for errors afterwards. The constructor resolves the Database
 * from the user object and creates one ldclasslibrary that every delegating method passes down.
 * After each delegated call, that object's gcErrormessage is read, and an error found by
 * ErrorHelper.HasError is rethrown as an exception; all delegating methods except
 * getDepositoryForDelPos call DBConnection.Kill on it in a finally block. GetNormalClients binds
 * caller-supplied comma lists as named parameters through SplitInList and InListPlaceholders.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;

namespace DAL
{
    public partial class dalBenificiaryToPool : DalDispose
    {
        /// <summary>
        /// Stays null until the constructor assigns it from DBHelper.GetDatabase, so every query
        /// method depends on construction having run with a usable user object.
        /// </summary>
        private Database database = null;
        /// <summary>
        /// Backing field for CurrUserObj; its FirmNumber and FinancialYear are read by the query
        /// methods and spliced into their SQL text.
        /// </summary>
        private Model.modUser vmCurrUserObj;
        /// <summary>
        /// Holds the error text copied from clsInitLibrary after the most recent delegated call;
        /// each method overwrites it before testing it, so it never carries an error across calls.
        /// </summary>
        private string gcErrormessage;
        /// <summary>
        /// One library object per instance, created in the constructor and handed to
        /// Initconnection, the external components and DBConnection.Kill, so all of them share the
        /// same error and connection context.
        /// </summary>
        Ldcommon.ldclasslibrary clsInitLibrary = null;
        private List<Model.GetBeneficiaryToPool> dtDetails = new List<Model.GetBeneficiaryToPool>();

        /// <summary>
        /// CurrUserObj must be assigned first because both GetDatabase and Initconnection read it;
        /// reordering these lines would pass a null user to them.
        /// </summary>
        public dalBenificiaryToPool(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            database = DBHelper.GetDatabase(CurrUserObj);
            clsInitLibrary = new Ldcommon.ldclasslibrary();
            // Initconnection receives the same clsInitLibrary that later delegated calls use, so
            // the components see the connection context set up here.
            string abcc = DBConnection.Initconnection(CurrUserObj, clsInitLibrary, "");
        }

        public Model.modUser CurrUserObj { get { return vmCurrUserObj; } set { vmCurrUserObj = value; } }


        /// <summary>
        /// Builds an in-memory single-column table named "Display" with seventeen rows in fixed
        /// order, without touching the database. The first four rows are named criteria
        /// (certificate, ISIN, folio, demat account), and indices 4 to 16 carry the generic labels
        /// "Criteria 5" through "Criteria 17".
        /// </summary>
        public DataTable CreateCriteriaTable()
        {
            DataTable loddt = new DataTable();

            DataColumn loCol = loddt.Columns.Add("Display", typeof(string));
            DataRow loRow = loddt.Rows.Add(new object[] { "Certificate No" });
            loRow = loddt.Rows.Add(new object[] { "ISIn" });
            loRow = loddt.Rows.Add(new object[] { "Folio No" });
            loRow = loddt.Rows.Add(new object[] { "Demat AC No" });
            loRow = loddt.Rows.Add(new object[] { "Criteria 5" });
            loRow = loddt.Rows.Add(new object[] { "Criteria 6" });
            loRow = loddt.Rows.Add(new object[] { "Criteria 7" });
            loRow = loddt.Rows.Add(new object[] { "Criteria 8" });
            loRow = loddt.Rows.Add(new object[] { "Criteria 9" });
            loRow = loddt.Rows.Add(new object[] { "Criteria 10" });
            loRow = loddt.Rows.Add(new object[] { "Criteria 11" });
            loRow = loddt.Rows.Add(new object[] { "Criteria 12" });
            loRow = loddt.Rows.Add(new object[] { "Criteria 13" });
            loRow = loddt.Rows.Add(new object[] { "Criteria 14" });
            loRow = loddt.Rows.Add(new object[] { "Criteria 15" });
            loRow = loddt.Rows.Add(new object[] { "Criteria 16" });
            loRow = loddt.Rows.Add(new object[] { "Criteria 17" });
            return loddt;
        }



        /// <summary>
        /// Returns reasonmaster rows for fixed setting codes, excluding any whose vcStr01 already
        /// appears in optionmaster under the 'DPREASON' option code with a non-null option value.
        /// There is no catch, so database errors reach the caller, while the finally block still
        /// disposes the command.
        /// </summary>
        public DataSet DpReasons()
        {
            DataSet loDtReason = new DataSet();
            DbCommand cmd = null;
            string sqlCommand = string.Empty;
            try
            {
                sqlCommand = "select * from reasonmaster where cSetting=40 and cSubSetting=3 and vcStr06 = 'TR' and vcStr01 not in (select vcStr01 from optionmaster where vcoptioncode like 'DPREASON' and  cOptionValue is not null and itype = 1006 " +
                             " and iformid = 394)";
                cmd = database.GetSqlStringCommand(sqlCommand);

                // Every query in this class attaches a cursor parameter named "cur" before it
                // executes, and this one follows the same convention.
                DBHelper.AddCursor(ref cmd, "cur");

                loDtReason = database.ExecuteDataSet(cmd);

            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return loDtReason;
        }



        /// <summary>
        /// Produces one row with column A_AVAL: the largest slip number found in a date window and
        /// bounded by the firm's active book ranges. If no slip qualifies, MAX returns null rather
        /// than an empty result set.
        /// </summary>
        public DataSet StartSerialNumber()
        {
            DataSet loDataSet = new DataSet();
            DbCommand cmd = null;
            string sqlCommand = string.Empty;
            try
            {
                // nvl turns a null A_AVAL into 0 before MAX, and DISTINCT removes repeated values
                // in the inner set, which does not change the maximum.
                sqlCommand = "select Max(nvl(A_AVAL,0)) as A_AVAL from (select distinct  A_AVAL From  SLIPBOOK SP WHERE SP.CBOOKTYPE in('A', 'P')";
                // The window is half-open, running from the firmparameters dvalue11 date up to but
                // not including that date plus 91 days.
                sqlCommand = sqlCommand + "AND SP.DIR_BTCH >=(select dvalue11 from firmparameters where cordertype=97 and ccode=01) AND SP.DIR_BTCH < (select dvalue11 from firmparameters where cordertype=97 and ccode=01) + 91)";
                // The bounds cover all matching books together, not book by book. Books starting
                // at iISSEROver 1000 and 2000, each of length 50, give the window 1000 < A_AVAL <=
                // 2050.
                sqlCommand = sqlCommand + " where A_AVAL > (SELECT min( iISSEROver) from booktype WHERE  cbooktypestatus='A' AND cType in('A','P') AND FIRMNO=" + CurrUserObj.FirmNumber + " and cbooktypecatg=1 and iformid not in(865,866))";
                sqlCommand = sqlCommand + " AND (A_AVAL<=(SELECT MAX( iISSEROver+iBooklength) from booktype WHERE  cbooktypestatus='A' AND cType in('A','P') AND FIRMNO=" + CurrUserObj.FirmNumber + " and cbooktypecatg=1 and iformid not in(865,866))) ";
                cmd = database.GetSqlStringCommand(sqlCommand);
                DBHelper.AddCursor(ref cmd, "cur");

                loDataSet = database.ExecuteDataSet(cmd);

            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return loDataSet;
        }



        /// <summary>
        /// Passes all filters straight to Bentopoolinstruction, cutting both dates down to their
        /// date part. It also passes the shared library object and two fresh ldclasslibrary
        /// instances. tblInstruction is filled by the component through its own out parameter.
        /// </summary>
        public DataSet GetBeneFiciaryToPool(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter,
                                          string tcDematsettlementfilter, DateTime tdHoldingupto, string tcDpid, int tnProductpickup,
                                          int tnNotionalentries, string tcDepository, string tcFilepath, DateTime tdTransactiondate, string tcTransfercritieria, string tcBackend,
                                          DateTime tdExecutiondate, string ClientCategory, out string tblInstruction, int tnIgnoreSpanclient, int tnOfferforbuy, string tcScripcode, string tcExchangecode, string tcBooktypecode,
                                          int tnSettlement, int tnIgnorePledgeqty, DateTime tdPledgedate, int tnCusaaccount, int tnUccInstruction)
        {
            DataSet loDs = null;

            try
            {
                bentopooltransfer.bentopoolinst clsbeninst = new bentopooltransfer.bentopoolinst();
                Ldcommon.ldclasslibrary obj = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary obsettle = new Ldcommon.ldclasslibrary();

                loDs = clsbeninst.Bentopoolinstruction(tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter, tcDematsettlementfilter,
                                                       tdHoldingupto, tcDpid, tnProductpickup, tnNotionalentries, tcDepository, tcFilepath, tdTransactiondate.Date,
                                                       tcTransfercritieria, "ORACLE", tdExecutiondate.Date, clsInitLibrary, ClientCategory,obj,obsettle,out tblInstruction, tnIgnoreSpanclient, tnOfferforbuy, tcScripcode, tcExchangecode, tcBooktypecode
                                                       ,tnSettlement, tnIgnorePledgeqty, tdPledgedate, tnCusaaccount,tnUccInstruction );


                // The DataSet is written to "tblInstruction.Xml" before the error check, so the
                // file exists even when the call then throws.
                DALHelper.DataSetToXml("tblInstruction.Xml", loDs);

                gcErrormessage = clsInitLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                int menuId = 789;
                // The format puts spaces around the hyphens, so the 5th of March yields "GBPSTD05
                // - Mar - " followed by the four-digit year.
                string strHistory = "GBPSTD" + tdTransactiondate.ToString("dd - MMM - yyyy");
                dalLDClassLibrary historyLibrary = new dalLDClassLibrary(CurrUserObj);
                // This point is reached only when no error was reported, so a failed generation
                // leaves no history entry.
                historyLibrary.OptionHistory("Tran", strHistory, menuId, "1", "", "", 0, true, 1);
           

                return loDs;

            }
            finally
            {
                // Kill runs whether the component succeeded, reported an error or threw.
                DBConnection.Kill(clsInitLibrary);
            }
        }



        /// <summary>
        /// Returns one name column built from four UNION ALL branches: the firm's own name, DP
        /// names for linked DP ids, exchange names from settlement books and custodian names. Under
        /// SQL union rules the column takes the name Firmname from the first branch. UNION ALL
        /// keeps duplicates, and the firm row is not guaranteed to come first because there is no
        /// ORDER BY.
        /// </summary>
        public DataSet getDepositorName()
        {
            DataSet loDataSet = new DataSet();
            DbCommand cmd = null;
            string sqlCommand = string.Empty;

            try
            {
                sqlCommand = "Select Firmname from firm where firmno = " + CurrUserObj.FirmNumber;

                sqlCommand = sqlCommand + " UNION ALL SELECT DP_NAME From (SELECT DP_NAME FROM DPMASTER WHERE DPM_DPID IN (SELECT F1.CORDERTYPE FROM (Select cOrderType,COMPANYMASTER.CUSTOMERCODE,COMPANYMASTER.LPARENT from firmparameters (nolock)";
                // REPLACE(cOrderType,0,'') removes every zero character before comparing with
                // CUSTOMERCODE, so an order type of "01230" matches customer code "123".
                sqlCommand = sqlCommand + " INNER JOIN COMPANYMASTER (nolock)  ON COMPANYMASTER.CUSTOMERCODE=REPLACE(firmparameters.cOrderType,0,'')";
                // The second half of this union matches the same firmparameters rows against
                // LPARENT instead of CUSTOMERCODE, so parent companies are included as well.
                sqlCommand = sqlCommand + " WHERE FIRMNO=" + CurrUserObj.FirmNumber + " AND CORDERTYPE NOT IN (" + CurrUserObj.FirmNumber + ") and cCode<>0 AND CORDERTYPETYPE=97 and COMPANYMASTER.CBLOCK like '%A%'  and FIRMPARAMETERS.cprintstatus<>3 Union ALL Select cOrderType,COMPANYMASTER.CUSTOMERCODE,COMPANYMASTER.LPARENT from firmparameters (nolock) INNER JOIN COMPANYMASTER (nolock)  ON COMPANYMASTER.Lparent=REPLACE(firmparameters.cOrderType,0,'')";
                sqlCommand = sqlCommand + " WHERE FIRMNO=" + CurrUserObj.FirmNumber + " AND CORDERTYPE NOT IN (" + CurrUserObj.FirmNumber + ") and cCode<>0 AND CORDERTYPETYPE=97 and COMPANYMASTER.CBLOCK like '%A%' and FIRMPARAMETERS.cprintstatus<>3)  F1)  ";

                // CACTV = 'A' restricts only the DPMASTER branch, and the exchange-name branch
                // starts right after it.
                sqlCommand = sqlCommand + " And (CACTV ='A' )  Union all select exchmaster.CEXCHNAME as DP_NAME from settlementbook (nolock) ,  settlementlegacyparameter(nolock) ";
                sqlCommand = sqlCommand + " ,exchmaster(nolock) where settlementbook.iformid = settlementlegacyparameter.iformid and settlementbook.ack_no=settlementlegacyparameter.SETTNO";
                sqlCommand = sqlCommand + " and settlementbook.cexchcd = exchmaster.cexchcd and settlementbook.setttype = settlementlegacyparameter.cSetttype";
                sqlCommand = sqlCommand + " and settlementbook.setttypepart = settlementlegacyparameter.cSetttypePart and settlementlegacyparameter.cllirefvalue =" + CurrUserObj.FirmNumber + " and settlementlegacyparameter.iFormID in (1022) Union All";
                // The quoted 'COMPANYMASTER.CUSTOMERCODE' and 'COMPANYMASTER.LPARENT' are string
                // literals here, not columns; only cOrderType feeds the IN comparison.
                sqlCommand = sqlCommand + " select CACNAME as DP_NAME from custodianparameter  where CACTRIDnew in (SELECT F1.CORDERTYPE FROM  (Select cOrderType,'COMPANYMASTER.CUSTOMERCODE','COMPANYMASTER.LPARENT'";
                sqlCommand = sqlCommand + " from firmparameters (nolock)   WHERE FIRMNO=" + CurrUserObj.FirmNumber + " AND CORDERTYPE NOT IN (" + CurrUserObj.FirmNumber + ") and cCode<>0 AND CORDERTYPETYPE=97 and  FIRMPARAMETERS.cprintstatus<>3) F1 )) ";

                cmd = database.GetSqlStringCommand(sqlCommand);

                DBHelper.AddCursor(ref cmd, "cur");

                loDataSet = database.ExecuteDataSet(cmd);

            }
            finally
            {
                if (cmd != null) { cmd.Dispose(); }
            }

            return loDataSet;
        }



        /// <summary>
        /// Delegates generation to bentopoolinst and returns its status. A reported error becomes
        /// an exception instead of a false return, so false means the component itself returned
        /// false without setting an error message.
        /// </summary>
        public Boolean Bentopoolinstructiongenerate(int tnNotionalentries, string tcBentopoolxmlfile, string tcInstxmlfile, string tcFilepath, DateTime tdTransactiondate, string tcBackend,
                                          DateTime tdExecutiondate, string tcDepository, string tcTransfercritieria, out string tblBentopoolfile)
        {
            Boolean returnstatus = false;
            tblBentopoolfile = string.Empty;
            try
            {
                bentopooltransfer.bentopoolinst clsbeninst = new bentopooltransfer.bentopoolinst();
                returnstatus = clsbeninst.Bentopoolinstructiongenerate(tnNotionalentries, tcBentopoolxmlfile, tcInstxmlfile, tcFilepath, tdTransactiondate.Date, tcBackend,
                                              tdExecutiondate.Date, clsInitLibrary, tcDepository, tcTransfercritieria, out tblBentopoolfile);

                gcErrormessage = clsInitLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);

            }
            finally
            {
                DBConnection.Kill(clsInitLibrary);

            }
            return returnstatus;
        }


        /// <summary>
        /// Runs the notional step through bentopoolinst. Failure is detected only through
        /// clsInitLibrary.gcErrormessage, not through the component's boolean result. On success it
        /// records the "BPLTC" history entry under the same menu id as GetBeneFiciaryToPool.
        /// </summary>
        public void bentopoolnotional(string tcFilename, string tcBentopoolFilename, string tcBentopoolsettlementfilter, string tcDpid)
        {
            try
            {

                bentopooltransfer.bentopoolinst clsbeninst = new bentopooltransfer.bentopoolinst();
                bool res = clsbeninst.bentopoolnotional(tcFilename, clsInitLibrary, tcBentopoolFilename, tcBentopoolsettlementfilter, tcDpid);

                gcErrormessage = clsInitLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                int menuId = 789;
                string strHistory = "BPLTC";
                dalLDClassLibrary historyLibrary = new dalLDClassLibrary(CurrUserObj);
                historyLibrary.OptionHistory("Tran", strHistory, menuId, "1", "", "", 0, true, 1);

            }
            finally
            {
                DBConnection.Kill(clsInitLibrary);
            }

        }



        /// <summary>
        /// Chooses one of three filters, each using the same select list and joins. Only the exact,
        /// case-sensitive string "ALL" adds no filter. Any comma sends the input down the
        /// client-number path. Other input goes down the client-type path.
        /// </summary>
        public DataSet GetNormalClients(string _SelectedString)
        {
            DataSet loDataSet = new DataSet();
            DbCommand cmd = null;
            string sqlCommand = string.Empty;
            List<string> inValues = null;
            string inPrefix = string.Empty;

            try
            {
                // Leaves inValues null, so no parameters are bound below.
                if (_SelectedString == ("ALL"))
                {
                    sqlCommand = "SELECT DP_CLTNO AS CLIENTCODE,DP_NAMESH AS CLIENTNAME,dp_clttype as CLIENTTYPE,i_clttype1 as CLIENTCLASSNO,  dptype||dp_conper AS DPIDClientid,  DP_DPID || DP_CLTNO AS DISTR04,DP_DPID as dIstr05,";
                    sqlCommand = sqlCommand + "(CASE (DpType)  WHEN 'N' THEN 'NSDL'  WHEN 'C' THEN 'CDSL' END) AS DepoType, DP_CONPER AS DP_CLTNO from DpMaster A, CLTDPLINK B, boreport";
                    sqlCommand = sqlCommand + " where BOREPORT.FIRMNO = " + CurrUserObj.FirmNumber + " AND BOREPORT.cBOType = 'DP' AND BOREPORT.cCategory = '2' AND BOREPORT.DPID = A.DP_DPID AND BOREPORT.DPCLTNO = A.DP_CLTNO";
                    sqlCommand = sqlCommand + " AND BOREPORT.DPID = B.i_CDSLDPno AND BOREPORT.DPCLTNO = B.vcBOID AND B.FIRMNO = " + CurrUserObj.FirmNumber + " AND A.Ctyp = 2 AND B.cexchcd = 'Z'";
                    sqlCommand = sqlCommand + " ORDER BY 1";
                }
                else
                {
                    if (_SelectedString.Contains(","))
                    {
                        // "'1001', '1002'" becomes ["1001","1002"] and then ":cltno0,:cltno1",
                        // compared against BOREPORT.DPCLTNO.
                        inValues = SplitInList(_SelectedString);
                        inPrefix = "cltno";

                        sqlCommand = "SELECT DP_CLTNO AS CLIENTCODE,DP_NAMESH AS CLIENTNAME,dp_clttype as CLIENTTYPE,i_clttype1 as CLIENTCLASSNO,  dptype||dp_conper AS DPIDClientid,  DP_DPID || DP_CLTNO AS DISTR04,DP_DPID as dIstr05,";
                        sqlCommand = sqlCommand + " (CASE (DpType)  WHEN 'N' THEN 'NSDL'  WHEN 'C' THEN 'CDSL' END) AS DepoType, DP_CONPER AS DP_CLTNO from DpMaster A, CLTDPLINK B, boreport";
                        sqlCommand = sqlCommand + " where BOREPORT.FIRMNO = " + CurrUserObj.FirmNumber + " AND BOREPORT.cBOType = 'DP' AND BOREPORT.cCategory = '2' AND BOREPORT.DPID = A.DP_DPID AND  BOREPORT.DPCLTNO = A.DP_CLTNO";
                        sqlCommand = sqlCommand + " AND BOREPORT.DPID = B.i_CDSLDPno AND BOREPORT.DPCLTNO = B.vcBOID AND B.FIRMNO = " + CurrUserObj.FirmNumber + " AND A.Ctyp = 2";
                        sqlCommand = sqlCommand + " AND B.cexchcd = 'Z' and BOREPORT.DPCLTNO IN (" + InListPlaceholders(inPrefix, inValues.Count) + ") ORDER BY 1";
                    }
                    else
                    {
                        // Every occurrence of "NA" is replaced, so "NA" becomes "'11'" and binds
                        // as the single value "11" to :clttype0. An empty input still binds one
                        // empty-string parameter.
                        _SelectedString = _SelectedString.Replace("NA", "'11'");
                        inValues = SplitInList(_SelectedString);
                        inPrefix = "clttype";

                        sqlCommand = "SELECT DP_CLTNO AS CLIENTCODE,DP_NAMESH AS CLIENTNAME,dp_clttype as CLIENTTYPE,i_clttype1 as CLIENTCLASSNO, dptype||DP_CONPER AS DPIDClientid ,DP_DPID || DP_CLTNO AS DISTR04, DP_DPID as dIstr05,";
                        sqlCommand = sqlCommand + " (CASE (DpType)  WHEN 'N' THEN 'NSDL'  WHEN 'C' THEN 'CDSL' END) AS DepoType, DP_CONPER AS DP_CLTNO from DpMaster A, CLTDPLINK B, boreport";
                        sqlCommand = sqlCommand + " where BOREPORT.FIRMNO = " + CurrUserObj.FirmNumber + " AND BOREPORT.cBOType = 'DP' AND BOREPORT.cCategory = '2' AND BOREPORT.DPID = A.DP_DPID AND BOREPORT.DPCLTNO = A.DP_CLTNO";
                        sqlCommand = sqlCommand + " AND BOREPORT.DPID = B.i_CDSLDPno AND BOREPORT.DPCLTNO = B.vcBOID AND B.FIRMNO =" + CurrUserObj.FirmNumber + " AND A.Ctyp = 2 AND B.cexchcd = 'Z' and dp_clttype in (" + InListPlaceholders(inPrefix, inValues.Count) + ")  ORDER BY 1";
                    }
                }
                cmd = database.GetSqlStringCommand(sqlCommand);
                // inValues is null only on the "ALL" branch, so the list and comma branches always
                // bind at least one parameter.
                if (inValues != null)
                {
                    for (int i = 0; i < inValues.Count; i++)
                    {
                        // The names match the placeholders without the colon, and the index i
                        // keeps each value aligned with its own placeholder.
                        database.AddInParameter(cmd, inPrefix + i, DbType.String, inValues[i]);
                    }
                }

                DBHelper.AddCursor(ref cmd, "cur");

                loDataSet = database.ExecuteDataSet(cmd);

            }
            finally
            {
                if (cmd != null) { cmd.Dispose(); }
            }

            return loDataSet;
        }


        /// <summary>
        /// Splits on every comma, trims each part and removes one pair of surrounding single
        /// quotes, turning doubled quotes inside into one: "'A''B'" becomes "A'B". Unquoted parts
        /// are kept trimmed, and empty parts are kept. A comma inside quotes still splits, so
        /// "'a,b'" becomes "'a" and "b'", and neither part is unquoted.
        /// </summary>
        private static List<string> SplitInList(string list)
        {
            List<string> values = new List<string>();
            foreach (string part in list.Split(','))
            {
                string value = part.Trim();
                if (value.Length >= 2 && value[0] == '\'' && value[value.Length - 1] == '\'')
                    value = value.Substring(1, value.Length - 2).Replace("''", "'");
                values.Add(value);
            }
            return values;
        }

        /// <summary>
        /// For prefix "cltno" and count 3 this returns ":cltno0,:cltno1,:cltno2", and a count of 0
        /// returns an empty string. It uses the same colon-prefixed naming as the binds in
        /// UpdateSlipBookNumberUsed.
        /// </summary>
        private static string InListPlaceholders(string prefix, int count)
        {
            string[] names = new string[count];
            for (int i = 0; i < count; i++)
                names[i] = ":" + prefix + i;
            return string.Join(",", names);
        }


        /// <summary>
        /// Returns active branch names for the firm that ReasonMaster lists as 'BRANCH' for the
        /// user's financial year. The text is passed through DBHelper.QueryCreator with a second
        /// fragment before execution.
        /// </summary>
        public DataSet getPrincipalAccount()
        {
            DataSet loDataSet = new DataSet();
            DbCommand cmd = null;
            string sqlCommand = string.Empty;

            sqlCommand = "SELECT CSCPBRANCHNAME FROM SCPBRANCH ";
            sqlCommand = sqlCommand + "WHERE Firmno =" + CurrUserObj.FirmNumber + " AND CSCPBRANCHNAME IN (SELECT vcStr01 FROM ReasonMaster WHERE cSetting =36 and cSubSetting = 0 ";
            sqlCommand = sqlCommand + "AND cStr01 = 'BRANCH' AND cFinYearCode =" + CurrUserObj.FinancialYear + ") AND cStatus = 'A' ";
            sqlCommand = DBHelper.QueryCreator(new string[] { sqlCommand, " order by 1" + " FIRMNO =" + CurrUserObj.FirmNumber + " " });
            cmd = database.GetSqlStringCommand(sqlCommand);

            DBHelper.AddCursor(ref cmd, "cur");
            // This query registers two cursors, "cur" and "lor", while the other queries here
            // register only "cur".
            DBHelper.AddCursor(ref cmd, "lor");

            loDataSet = database.ExecuteDataSet(cmd);

            return loDataSet;

        }


        /// <summary>
        /// Delegates export to bentopoolinst and then applies two checks in order: a reported error
        /// throws its own message, and a null or empty table throws "Export Failed, No data in Slip
        /// Book". Callers therefore get either rows or an exception.
        /// </summary>
        public DataTable GetBenToPoolExport(string tcCertificatesubject, string tcDpcode, int tnDirectexport,
                                            int tndatasessionid, string tcFilepath, string tcBseXmlfile, string tcBentopoolXmlfile, DateTime tdExecutiondate,
                                            string tcOperation, string tcTransfercriteria, int tnEdpmversion
                                            , int tnSpeedeexport, int tnPrefixformat, string tcTransferreasoncode, string tcTransferreason, int tnPhysicaltransfer
                                            , int tnOfferforbuy, int tnCusaaccount, string tcNseXmlfile, int tnEasiformat, int tnUccFormat, int tnBlockwithearlypayin)
        {
            try
            {
                bentopooltransfer.bentopoolinst clsbeninst = new bentopooltransfer.bentopoolinst();
                Ldcommon.ldclasslibrary obj = new Ldcommon.ldclasslibrary();
                DataTable loDt = new DataTable();
                // The extension is added here, so callers pass the NSE file name without ".xml":
                // "nse" becomes "nse.xml".
                tcNseXmlfile = tcNseXmlfile + ".xml";
                loDt = clsbeninst.Export("ORACLE", tcCertificatesubject, tcDpcode, tnDirectexport,
                                      tndatasessionid, tcFilepath, tcBseXmlfile, tcBentopoolXmlfile, tdExecutiondate.Date, tcOperation, tcTransfercriteria, tnEdpmversion
                                      , clsInitLibrary, tnSpeedeexport, obj, tnPrefixformat, tcTransferreasoncode, tcTransferreason, tnPhysicaltransfer
                                      , tnOfferforbuy, tnCusaaccount, tcNseXmlfile,tnEasiformat,tnUccFormat,tnBlockwithearlypayin);

                gcErrormessage = clsInitLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                if (loDt == null || loDt.Rows.Count == 0)
                    throw new Exception("Export Failed, No data in Slip Book");


                return loDt;
            }
            finally
            {
                DBConnection.Kill(clsInitLibrary);
            }
        }



        /// <summary>
        /// Sets IUSED on the matching BOOKTYPE row. It returns an empty string on success or the
        /// exception message on failure, and never throws. The affected-row count is not examined,
        /// so a key that matches nothing also returns an empty string.
        /// </summary>
        public string UpdateSlipBookNumberUsed(int Used, string CBooktypeCode, int BookNumber, string slipBook, string ExchCode)
        {
            string result = string.Empty;
            try
            {
                string sqlCommand = string.Empty;
                DbCommand cmd = null;

                // Used, CBooktypeCode, slipBook and ExchCode are bound parameters, while the firm
                // number and book number are embedded in the text.
                sqlCommand = "UPDATE BOOKTYPE SET IUSED = :Used WHERE FIRMNO =" + CurrUserObj.FirmNumber + " ";
                sqlCommand = sqlCommand + "AND CBOOKTYPECD = :CBooktypeCode AND IBOOKNUMBER =" + BookNumber.ToString() + " ";
                sqlCommand = sqlCommand + "AND CBOOKTYPE = :slipBook AND CEXCHCD = :ExchCode ";

                cmd = database.GetSqlStringCommand(sqlCommand);
                database.AddInParameter(cmd, "Used", DbType.Int32, Used);
                database.AddInParameter(cmd, "CBooktypeCode", DbType.String, CBooktypeCode);
                database.AddInParameter(cmd, "slipBook", DbType.String, slipBook);
                database.AddInParameter(cmd, "ExchCode", DbType.String, ExchCode);
                DBHelper.AddCursor(ref cmd, "cur");
                int executionStatus = database.ExecuteNonQuery(cmd);

            }
            catch (Exception ex)
            {
                result = ex.Message;
            }

            return result;
        }
        

        /// <summary>
        /// Converts both settlement filters through bllBase.ClearExchConvert with "'11'" and "'ZZ'"
        /// as second arguments. It then records history, writes the slip book to an XML file and
        /// passes that file's path to Payininstruction. The history entry is written before the
        /// component runs, so it remains even when the call then fails.
        /// </summary>
        public DataSet GetDeliveryPositinDet(string tcSlipbookxmlfile, string tcDpid, string tcDepository, DateTime tdExecutiondate, string tcCashsettlementfilter, string tcExcashsettlementfilter, string tcOrderby, string tcInstructiontype, int tnProductbreakup, DateTime tdTransDate)
        {
            try
            {
                DataSet loDs = new DataSet();
                dematInstructions.deminst clsbeninst = new dematInstructions.deminst();
                Ldcommon.ldclasslibrary obj = new Ldcommon.ldclasslibrary();

                tcCashsettlementfilter = bllBase.ClearExchConvert(tcCashsettlementfilter, "'11'");

                tcExcashsettlementfilter = bllBase.ClearExchConvert(tcExcashsettlementfilter, "'ZZ'");

                // The text ends with " to " and no second date, for example "Transaction From
                // 05/03/" followed by the year and " to ".
                String sTransDate = "Transaction From " + tdTransDate.ToString("dd/MM/yyyy") + " to ";
                dalLDClassLibrary objldLibrary = new dalLDClassLibrary(CurrUserObj);
                objldLibrary.OptionHistory("Tran", sTransDate, 326, "1", "", "", 0, true, 1);
                DataTable loddt = obj.getslipbook(1, 0, "", "", "", clsInitLibrary);
                loddt.TableName = "slipbookxml";
                // The download path is placed directly before "payin" with no separator added. The
                // GUID gives each call its own file, so calls do not overwrite each other's
                // slip-book XML.
                string filepath = string.Format(@"{0}payin" + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath());
                // WriteSchema stores the table schema alongside the rows, so the "slipbookxml"
                // table can be reloaded with its column types.
                loddt.WriteXml(filepath, XmlWriteMode.WriteSchema);

                loDs = clsbeninst.Payininstruction(clsInitLibrary, filepath, tcDpid, tcDepository, tdExecutiondate.Date, tcCashsettlementfilter, tcExcashsettlementfilter, tcOrderby, tcInstructiontype, tnProductbreakup);

                gcErrormessage = clsInitLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return loDs;
            }
            finally
            {
                DBConnection.Kill(clsInitLibrary);
            }
        }
        
        /// <summary>
        /// Records the same "Transaction From" history entry as GetDeliveryPositinDet and then
        /// delegates to ExportDeliveryPosition. Unlike GetBenToPoolExport, it returns an empty or
        /// null table without throwing, as long as no error message was set.
        /// </summary>
        public DataTable getDeliveryPositionExport(string tcFilepath, string tcXmlFile, string tcDpCode, int tnSpeedeformat, int tnDirectexport, DateTime tdExecutiondate,
                                                   int tnNsdledpm, string tcDepository, int tnTransnet, DateTime tdTransDate)
        {
            try
            {
                dematInstructions.deminst clsbeninst = new dematInstructions.deminst();
                Ldcommon.ldclasslibrary obj = new Ldcommon.ldclasslibrary();
                DataTable loDt = new DataTable();
                String sTransDate = "Transaction From " + tdTransDate.ToString("dd/MM/yyyy") + " to ";
                dalLDClassLibrary objldLibrary = new dalLDClassLibrary(CurrUserObj);
                objldLibrary.OptionHistory("Tran", sTransDate, 326, "1", "", "", 0, true, 1);

                loDt = clsbeninst.ExportDeliveryPosition(clsInitLibrary, obj, tcFilepath, tcXmlFile, tcDpCode, tnSpeedeformat, tnDirectexport, tdExecutiondate.Date
                                                        , tnNsdledpm, tcDepository, tnTransnet);

                gcErrormessage = clsInitLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return loDt;
            }
            finally
            {
                DBConnection.Kill(clsInitLibrary);
            }
        }
        
        
        /// <summary>
        /// Reads the DP master through a new library object, with the shared clsInitLibrary as
        /// context, and throws if that call reported an error. This is the only delegating method
        /// that does not call DBConnection.Kill.
        /// </summary>
        public DataTable getDepositoryForDelPos()
        {
            DataTable loddt = new DataTable();
            Ldcommon.ldclasslibrary obj = new Ldcommon.ldclasslibrary();
            loddt = obj.getdpmaster(1, 0, "", "", "", "ORACLE", clsInitLibrary);
            gcErrormessage = clsInitLibrary.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage))
                throw new Exception(gcErrormessage);
            return loddt;
        }





    }
}
