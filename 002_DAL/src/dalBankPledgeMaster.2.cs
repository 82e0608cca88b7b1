using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// Reads and writes bank pledgee masters and their scrip lists for the current user's firm.
    /// </summary>
    public partial class dalBankPledgeMaster : DalDispose
    {
        private Database qDataBase = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Model.modUser _CurrUserObj;
        private Ldcommon.ldclasslibrary qLdcommon = null;

        /// <summary>
        /// The read methods use qDataBase and the write methods use qLdcommon.gcConn. Both are set
        /// up here from the same user.
        /// </summary>
        public dalBankPledgeMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            qLdcommon = new Ldcommon.ldclasslibrary();
            qDataBase = DBHelper.GetDatabase(CurrUserObj);

            string conerror = DBConnection.Initconnection(CurrUserObj, qLdcommon, string.Empty);
        }
        private Model.modUser CurrUserObj { get { return _CurrUserObj; } set { _CurrUserObj = value; } }

        /// <summary>
        /// Returns master rows for the current firm: all of them, one by pledge code, or one by
        /// position.
        /// </summary>
        public System.Data.DataSet getBankPledgeMaster(int? vRecordnumber, bool AllRecords, out Int32 Count, bool SearchRecord, string lcPledgeCode)
        {
            string lcHistoryOptionTypeText = "Pledgee Code: " + lcPledgeCode + "";
            // The history entry is written before the query runs, so it is recorded even when the
            // query fails.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("A", lcHistoryOptionTypeText, 2629, "1", "", "", 0, true, 1);

            DataSet qReturnDataSet = new DataSet();
            DbCommand qSQL = null;
            string _SQL = string.Empty;
            try
            {
                // Count is always returned as 0.
                Count = 0;
                _SQL = " SELECT * atc qRecord ";
                _SQL += " , row_number() OVER(ORDER BY mstinvestors.INVESTORS.CID) as QID ";
                _SQL += " FROM mstinvestors.INVESTORS atc qRecord ";
                _SQL += " WHERE ";
                _SQL += " 1 = 1 ";
                _SQL += " and DPMDPM.CDELETE_FLAG = 'N' ";
                // With no record number, all records for the firm are listed. With one,
                // SearchRecord chooses a lookup by pledge code; otherwise the lookup is by row
                // position.
                if (!vRecordnumber.HasValue)
                {
                    _SQL = _SQL + " and (DPMDPM.FIRMNO = '" + CurrUserObj.FirmNumber + "' OR DPMDPM.FIRMNO Is Null) ";
                    _SQL += " and ( LDMMARGINPLEDGEEMASTER.CDELETE = 'Y' ";
                    _SQL += " or LDMMARGINPLEDGEEMASTER.CDELETE_FLAG = 'N' ";
                    if (!AllRecords)
                    {
                        _SQL += " and LDMMARGINPLEDGEEMASTER.CDELETE = 'N' ";
                    }
                    _SQL = DBHelper.QueryCreator( _SQL, " AND LDMMARGINPLEDGEEMASTER.FIRMNO = '" + CurrUserObj.FirmNumber + "' ") ;
                }
                else
                {
                    if(SearchRecord)
                    {
                        _SQL = _SQL + " and (DPMDPM.FIRMNO='" + CurrUserObj.FirmNumber + "' OR DPMDPM.FIRMNO IS NULL) ";
                        _SQL += " and LDMMARGINPLEDGEEMASTER.CDELETE = 'N' ";
                        _SQL = _SQL + " AND LDMMARGINPLEDGEEMASTER.CPLEDGEECODE = :V_CPLEDGEECODE ";
                    }
                    else
                    {
                        _SQL = _SQL + " and (DPMDPM.FIRMNO = '" + CurrUserObj.FirmNumber + "' OR DPMDPM.FIRMNO IS NULL) ";
                        _SQL += " and LDMMARGINPLEDGEEMASTER.CDELETE = 'N' ";
                        // QID numbers rows from 1 in CID order, so vRecordnumber picks the row at
                        // that position, e.g. 3 returns the third row by CID.
                        _SQL += " AND qRecord.QID = " + vRecordnumber;
                    }
                }
                qSQL = qDataBase.GetSqlStringCommand(_SQL);
                // The parameter is added only when the branch above added the pledge code
                // placeholder. These two conditions must stay in step with that branch.
                if (vRecordnumber.HasValue && SearchRecord)
                {
                    qDataBase.AddInParameter(qSQL, "V_CPLEDGEECODE", DbType.String, (object)lcPledgeCode ?? DBNull.Value);
                }
                DBHelper.AddCursor(ref qSQL, "V_RETURN_CODE");
                DBHelper.AddCursor(ref qSQL, "V_RETURN_MESSAGE");
                qReturnDataSet = qDataBase.ExecuteDataSet(qSQL);
            }
            finally
            { if (qSQL != null) qSQL.Dispose(); }
            return qReturnDataSet;
        }

        /// <summary>
        /// Returns the live, unblocked scrips of one pledgee, ordered by scrip code and split on
        /// whether NEXCHPLEDGE is 1.
        /// </summary>
        public System.Data.DataSet getBankPledgeScrip(string tcPledgeeCode, int tnExchPledge)
        {
            string lcHistoryOptionTypeText = "Pledgee Code: " + tcPledgeeCode + "";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("A", lcHistoryOptionTypeText, 2631, "1", "", "", 0, true, 1);

            DataSet qReturnDataSet = new DataSet();
            DbCommand qSQL = null;
            string _SQL = string.Empty;
            try
            {
                // The two branches differ only in NEXCHPLEDGE = 1 versus <> 1 and in the suffix 1
                // or 2 on the first five aliases. Each column is also returned under its plain
                // name.
                if (tnExchPledge == 1)
                {
                    _SQL = " SELECT  ldmpledgebank.CPLEDGEECODE as PLEDGEECODE1 ";
                    _SQL += "  , ldmpledgebank.CSCRIPCODE As CSCRIPCODE1 ";
                    _SQL += "  , ldmpledgebank.NVALFACTOR As NVALFACTOR1                            ";
                    _SQL += "  , ldmpledgebank.NELIGIBLE  As NELIGIBLE1             ";
                    _SQL += "  , ldmpledgebank.NMAXLIMIT  As NMAXLIMIT1             ";
                    _SQL += " , ldmpledgebank.CPLEDGEEDPID as PLEDGEEDPID ";
                    _SQL += " , ldmpledgebank.CSCRIPCODE as CSCRIPCODE ";
                    _SQL += " , ldmpledgebank.NVALFACTOR as NVALFACTOR ";
                    _SQL += " , ldmpledgebank.NELIGIBLE as NELIGIBLE ";
                    _SQL += " , ldmpledgebank.NMAXLIMIT as NMAXLIMIT ";
                    // Reads from a per-firm schema named lddb plus the firm number, e.g. firm 5
                    // reads lddb5.
                    _SQL = _SQL + "    From lddb" + CurrUserObj.FirmNumber + ".ldmmarginpledgeebank ldmpledgebank";
                    _SQL += " WHERE ";
                    _SQL += " ldmpledgebank.NEXCHPLEDGE = 1 ";
                    _SQL += " and ldmpledgebank.CDELETE = 'N' ";
                    _SQL += " and ldmpledgebank.CBLOCK = 'N' ";
                    _SQL += " and ldmpledgebank.CSCRIPCODE Is Not Null ";
                    _SQL = _SQL + " AND ldmpledgebank.CPLEDGEECODE=:V_CPLEDGEECODE ";
                    _SQL += " ORDER BY CSCRIPCODE ";
                }
                else
                {
                    _SQL = " SELECT  ldmpledgebank.CPLEDGEECODE as PLEDGEECODE2 ";
                    _SQL += "  , ldmpledgebank.CSCRIPCODE As CSCRIPCODE2 ";
                    _SQL += "  , ldmpledgebank.NVALFACTOR As NVALFACTOR2                            ";
                    _SQL += "  , ldmpledgebank.NELIGIBLE  As NELIGIBLE2             ";
                    _SQL += "  , ldmpledgebank.NMAXLIMIT  As NMAXLIMIT2             ";
                    _SQL += " , ldmpledgebank.CPLEDGEEDPID as PLEDGEEDPID ";
                    _SQL += " , ldmpledgebank.CSCRIPCODE as CSCRIPCODE ";
                    _SQL += " , ldmpledgebank.NVALFACTOR as NVALFACTOR ";
                    _SQL += " , ldmpledgebank.NELIGIBLE as NELIGIBLE ";
                    _SQL += " , ldmpledgebank.NMAXLIMIT as NMAXLIMIT ";
                    _SQL = _SQL + "    From lddb" + CurrUserObj.FirmNumber + ".ldmmarginpledgeebank ldmpledgebank";
                    _SQL += " WHERE ";
                    _SQL += " ldmpledgebank.NEXCHPLEDGE <> 1 ";
                    _SQL += " and ldmpledgebank.CDELETE = 'N' ";
                    _SQL += " and ldmpledgebank.CBLOCK = 'N' ";
                    _SQL += " and ldmpledgebank.CSCRIPCODE Is Not Null ";
                    _SQL = _SQL + " AND ldmpledgebank.CPLEDGEECODE=:V_CPLEDGEECODE ";
                    _SQL += " ORDER BY CSCRIPCODE ";
                }
                qSQL = qDataBase.GetSqlStringCommand(_SQL);
                qDataBase.AddInParameter(qSQL, "V_CPLEDGEECODE", DbType.String, (object)tcPledgeeCode ?? DBNull.Value);
                DBHelper.AddCursor(ref qSQL, "V_RETURN_CODE");
                qReturnDataSet = qDataBase.ExecuteDataSet(qSQL);
            }
            finally
            { if (qSQL != null) qSQL.Dispose(); }
            return qReturnDataSet;
        }

        /// <summary>
        /// Returns the latest preference-1 scrips saved for a DP code and ID as of dApplyDate.
        /// </summary>
        public System.Data.DataSet getPOAPledgeeScrip(string tcDPCode, string tcDPID, int ExchangeMargin, DateTime dApplyDate)
        {
            string lcHistoryOptionTypeText = "DPCode: " + tcDPCode + " DPID:" + tcDPID + "";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("A", lcHistoryOptionTypeText, 2882, "1", "", "", 0, true, 1);

            DataSet qReturnDataSet = new DataSet();
            DbCommand qSQL = null;
            string _SQL = string.Empty;
            try
            {
                _SQL = " SELECT  ldmpledgebank.CPLEDGEECODE ";
                _SQL += "  , ldmpledgebank.CSCRIPCODE , ldmpledgebank.NVALFACTOR ";
                _SQL += "  , ldmpledgebank.NELIGIBLE , ldmpledgebank.NMAXLIMIT ";
                _SQL += " , ldmpledgebank.CPLEDGEEDPID as PLEDGEEDPID , ldmpledgebank.CPLEDGEEDPID , ldmpledgebank.NID ";
                _SQL = _SQL + "   FRom lddb" + CurrUserObj.FirmNumber + ".ldmmarginpledgeebank ldmpledgebank";
                _SQL += " WHERE ";
                _SQL += " ldmpledgebank.CDELETE = 'N' ";
                _SQL += " and ldmpledgebank.CBLOCK = 'N' ";
                _SQL += " and ldmpledgebank.NPREFERANCE = 1 ";
                _SQL = _SQL + " and ldmpledgebank.CDPCODE=:V_CDPCODE";
                _SQL = _SQL + " and ldmpledgebank.CDPID=:V_CDPID ";
                // Comparing with <> also drops rows whose application date is null, since a
                // comparison with null is never true.
                _SQL += " and ldmpledgebank.DAPPLICATIONDATE <> ";
                _SQL += " TO_DATE('30/12/1899','DD/MM/RRRR') ";
                _SQL += " and ldmpledgebank.CSCRIPCODE Is Not Null ";
                _SQL += " and ldmpledgebank.CPLEDGEECODE Is Not Null ";
                // ExchangeMargin 0 selects NEXCHPLEDGE 1, and any other value selects 55. The
                // subquery below must use the same value.
                if (ExchangeMargin == 0)
                {
                    _SQL += " and ldmpledgebank.NEXCHPLEDGE = 1";
                }
                else
                {
                    _SQL += " and ldmpledgebank.NEXCHPLEDGE = 55";
                }
                // Only rows with the latest DLASTUPDATEDATE are returned. That date is taken over
                // this DP account's live, preference-1 rows whose application date is on or before
                // dApplyDate, so older saved batches are ignored.
                _SQL += " and ldmpledgebank.DLASTUPDATEDATE = (select max(pledge.DLASTUPDATEDATE) ";
                _SQL += "    from ldmmarginpledgeebank pledge";
                _SQL += "  Where  ";
                _SQL += "  pledge.CDELETE = 'N' ";
                _SQL += "  and pledge.CBLOCK = 'N' ";
                _SQL = _SQL + "  and pledge.CDPCODE=:V_CDPCODE2 ";
                _SQL = _SQL + "  and pledge.CDPID=:V_CDPID2 ";
                _SQL += " and (pledge.DAPPLICATIONDATE <>TO_DATE('30/12/1899','DD/MM/RRRR') ";
                _SQL += " or pledge.DAPPLICATIONDATE is null) ";
                // Oracle lets an MM element match a month abbreviation, so 5 March 2024 is written
                // as '05/Mar/2024' and read back as that date. The time of day is dropped.
                _SQL += " and pledge.DAPPLICATIONDATE <= TO_DATE('" + dApplyDate.ToString("dd/MMM/yyyy") + "','DD/MM/RRRR') ";
                if (ExchangeMargin == 0)
                {
                    _SQL += "  and  pledge.NEXCHPLEDGE = 1 ";
                }
                else
                {
                    _SQL += "  and  pledge.NEXCHPLEDGE = 55 ";
                }
                _SQL += " and pledge.NPREFERANCE = 1 ";
                _SQL += " and pledge.CSCRIPCODE Is Not Null ";
                _SQL += " and pledge.CPLEDGEECODE Is Not Null ";
                _SQL = _SQL + "     AND (pledge.FIRMNO = '" + CurrUserObj.FirmNumber + "'";
                _SQL += " OR pledge.FIRMNO Is Null) ";
                _SQL += " )";
                qSQL = qDataBase.GetSqlStringCommand(_SQL);
                qDataBase.AddInParameter(qSQL, "V_CDPCODE", DbType.String, (object)tcDPCode ?? DBNull.Value);
                qDataBase.AddInParameter(qSQL, "V_CDPID", DbType.String, (object)tcDPID ?? DBNull.Value);
                // The subquery repeats the DP code and ID under separate names, so each
                // placeholder gets its own parameter.
                qDataBase.AddInParameter(qSQL, "V_CDPCODE2", DbType.String, (object)tcDPCode ?? DBNull.Value);
                qDataBase.AddInParameter(qSQL, "V_CDPID2", DbType.String, (object)tcDPID ?? DBNull.Value);
                DBHelper.AddCursor(ref qSQL, "V_RETURN_CODE");
                qReturnDataSet = qDataBase.ExecuteDataSet(qSQL);
            }
            finally
            { if (qSQL != null) qSQL.Dispose(); }
            return qReturnDataSet;                        
        }

        /// <summary>
        /// "B" and "D" add a pledgee to both master tables in one transaction, and "C" deletes it.
        /// Returns a success message or throws.
        /// </summary>
        public string BankPledgeUpdateDelete(string tcOptionType, string tcPledgeCode, string tcPledgeName, double tnFunding, string tcAgreementNo, DateTime tdClosureDt, string tcDpCode, string tcDpId, int tnPreference, int tnExchange)
        {
            string lcReturn = MessageDeclaration.CMD_RETURN_SUCCESS;
            // Takes the first four characters of the financial year, e.g. "2023-24" gives 2023. A
            // shorter or non-numeric start makes int.Parse throw before any database work.
            int lnyear = int.Parse(CurrUserObj.FinancialYear.Substring(0, 4));

            OracleTransaction tr = null;
            try
            {
                string _SQL = string.Empty;
                tr = qLdcommon.gcConn.BeginTransaction();
                OracleCommand cmd = qLdcommon.gcConn.CreateCommand();
                cmd.Transaction = tr;
                // Binding by name lets one parameter serve every occurrence of a placeholder.
                // V_CPLEDGEECODE and the others appear in both inserts below.
                cmd.BindByName = true;
                cmd.CommandType = CommandType.Text;

                if (tcOptionType == "B" || tcOptionType == "D")
                {
                    if (tcOptionType == "B")
                    {
                        _SQL = string.Empty;
                        // Only "B" checks whether the firm already uses this preference number in
                        // Pledgemasteracp and rejects the add if so. "D" inserts without this
                        // check.
                        _SQL = _SQL + "Select Count(1) FRom Pledgemasteracp.Ldmmarginpledgeemaster  Where FirmNo = '" + CurrUserObj.FirmNumber + "' And Nid=" + tnPreference.ToString();
                        cmd.CommandText = _SQL;
                        int anNoOfRecord = 0;
                        anNoOfRecord = Convert.ToInt32(cmd.ExecuteScalar());
                        if (anNoOfRecord > 0)
                        {
                            lcReturn = "Preference Number is already exists";
                            // This returns before Commit is called. The finally block still calls
                            // DBConnection.Kill.
                            return lcReturn;
                        }
                    }

                    _SQL = string.Empty;
                    // SELECT INTO raises no-data-found when no year range for the firm covers
                    // lnyear. Neither insert then runs, and the error reaches the catch.
                    _SQL += " Declare lnForyear Varchar2(10); lnFirmno Varchar2(10); Begin Select Yearcode, Firmno Into lnForyear, lnFirmno From Pledgemasteracp.Yearmaster ";
                    _SQL = _SQL + " Where Firmno = '" + CurrUserObj.FirmNumber + "'";
                    _SQL = _SQL + "       And " + lnyear.ToString() + "  Between Fromyear And Toyear And rownum < 2 ; ";
                    // Both inserts run in one block under tr, so when the second fails and the
                    // transaction is rolled back, neither row is kept.
                    _SQL += " Insert into Pledgemaster.Ldmmarginpledgeemaster (Cpledgeecode, FirmNo, Cyearcode, Cdelete, Dadddate, Cpledgeename, Nfunding, Cagreementno, Dclosuredt, Cdpcode, Cdpid, Nexchpledge, Npreferance) VALUES (:V_CPLEDGEECODE";
                    _SQL += " , lnFirmno";
                    _SQL += " , lnForyear";
                    _SQL += " , 'N'";
                    _SQL += " , SYSDATE";
                    _SQL += " , :V_CPLEDGEENAME";
                    _SQL = _SQL + " , " + tnFunding.ToString() + " ";
                    _SQL += " , :V_CAGREEMENTNO";
                    _SQL = _SQL + " , TO_DATE('" + tdClosureDt.ToString("dd/MMM/yyyy") + "','DD/MM/RRRR')";
                    _SQL += " , :V_CDPCODE";
                    _SQL += " , :V_CDPID";
                    _SQL = _SQL + " , " + tnExchange.ToString() + " ";
                    _SQL = _SQL + " , " + tnPreference.ToString();
                    _SQL += " ) ; ";
                    _SQL += " Insert into Pledgemasteracp.Ldmmarginpledgeemaster ";
                    _SQL += " (FirmNo, Cpledgeecode, Cpledgeename, Nfunding, Cagreementno, Dclosuredt, Cdpcode, Cdpid, Npreferance, Nexchpledge) ";
                    _SQL += " VALUES (";
                    _SQL = _SQL + "'" + CurrUserObj.FirmNumber + "', :V_CPLEDGEECODE, :V_CPLEDGEENAME, " + tnFunding.ToString() + ", :V_CAGREEMENTNO, TO_DATE('" + tdClosureDt.ToString("dd/MMM/yyyy") + "','DD/MM/RRRR'), :V_CDPCODE, :V_CDPID, " + tnPreference.ToString() + ", " + tnExchange.ToString() + "); End;";

                    cmd.Parameters.Add("V_CPLEDGEECODE", OracleDbType.Varchar2, (object)tcPledgeCode ?? DBNull.Value, ParameterDirection.Input);
                    cmd.Parameters.Add("V_CPLEDGEENAME", OracleDbType.Varchar2, (object)tcPledgeName ?? DBNull.Value, ParameterDirection.Input);
                    cmd.Parameters.Add("V_CAGREEMENTNO", OracleDbType.Varchar2, (object)tcAgreementNo ?? DBNull.Value, ParameterDirection.Input);
                    cmd.Parameters.Add("V_CDPCODE", OracleDbType.Varchar2, (object)tcDpCode ?? DBNull.Value, ParameterDirection.Input);
                    cmd.Parameters.Add("V_CDPID", OracleDbType.Varchar2, (object)tcDpId ?? DBNull.Value, ParameterDirection.Input);
                    cmd.CommandText = _SQL;
                    cmd.ExecuteNonQuery();
                    lcReturn = MessageDeclaration.CMD_RETURN_SUCCESS;
                }
                else if (tcOptionType == "C")
                {
                    _SQL = string.Empty;
                    // Deletes only from Pledgemasteracp, not from the Pledgemaster table that the
                    // add path also writes.
                    _SQL = " Delete from Pledgemasteracp.Ldmmarginpledgeemaster Where Firmno ='" + CurrUserObj.FirmNumber + "' and Cpledgeecode=:V_CPLEDGEECODE";
                    cmd.CommandText = _SQL;
                    // A one-element array bind, so the delete runs once.
                    cmd.ArrayBindCount = Convert.ToInt32(1);
                    // Trim lets a code padded with spaces still match. A null code throws here.
                    cmd.Parameters.Add("V_CPLEDGEECODE", OracleDbType.Varchar2, new string[] { tcPledgeCode.Trim() }, ParameterDirection.Input);
                    int lnRow = cmd.ExecuteNonQuery();
                    lcReturn = MessageDeclaration.CMD_RETURN_SUCCESS;
                }

                // Any other option type reaches this point without running a statement and returns
                // success.
                tr.Commit();  //COMMIT all INSERT QUERIES AT ONCE...IF SOME RAISES QUERY ALL GO WASTE.
                cmd.Dispose();
                cmd = null;
                tr = null;

            }
            catch (Exception ex)
            {
                tr.Rollback();
                lcReturn = MessageDeclaration.QUERY_RETURN_WITH_ERROR + ex.Message;
                // ORA-20011 is mapped to a fixed message. Any other error is rethrown as a plain
                // Exception carrying only the message text, so the original exception type is not
                // kept.
                if (ex.Message.StartsWith("ORA-20011"))
                { throw new Exception(CommonMessage.ErrorMessage01); }
                else { throw new Exception(ex.Message); }
            }
            finally
            { DBConnection.Kill(qLdcommon); }

            return lcReturn;
        }

        /// <summary>
        /// Saves the scrip list under the year code that the yearmaster table gives for the first
        /// four digits of the financial year, one row per list element.
        /// </summary>
        public string BankPledgeScripSave(List<Model.GetBankPledgeScrip> _List, String tcPledgeeCode, String tcPledgeeName, int tnExchPledge)
        {
            // For 55, the history entry uses the same option as getPOAPledgeeScrip and blank
            // pledgee codes are left as they are. Other values log per pledgee and fill the
            // blanks.
            if (tnExchPledge == 55)
            {
                string lcHistoryOptionTypeText = "DP Code: ";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("A", lcHistoryOptionTypeText, 2882, "1", "", "", 0, true, 1);
            }
            else
            {
                string lcHistoryOptionTypeText = "Pledgee Code: " + tcPledgeeCode + "  ";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("A", lcHistoryOptionTypeText, 2631, "1", "", "", 0, true, 1);

                (from c in _List where (string.IsNullOrWhiteSpace(c.CPLEDGEECODE)) select c).ToList().ForEach(c => { c.CPLEDGEECODE = tcPledgeeCode; c.CPLDEGEENAME = tcPledgeeName; });
            }

            int lnyear = int.Parse(CurrUserObj.FinancialYear.Substring(0, 4));
            OracleTransaction tr = null;
            tr = qLdcommon.gcConn.BeginTransaction();
            OracleCommand cmd = qLdcommon.gcConn.CreateCommand();
            cmd.Transaction = tr;
            cmd.BindByName = true;
            cmd.CommandType = CommandType.Text;

            string _SQL = MessageDeclaration.CMD_RETURN_SUCCESS;
            string lcErrMsg = string.Empty;
            try
            {

                // NEXCHPLEDGE is written as 1, as 55, or as 0 for any other value. Only 55 also
                // writes CPLEDGEEDPID, NLASTUPDATEMACHINE and CREMARKS.
                if (tnExchPledge == 1)
                {
                    // The loop reads at most one year row (rownum < 2). When no year range for the
                    // firm covers lnyear, the loop body never runs, nothing is inserted, and the
                    // method still reports success.
                    lcErrMsg = "Declare Begin FOR I IN (Select  Yearcode as Foryear";
                    lcErrMsg = lcErrMsg + " From Pledgemasteracp.yearmaster Where FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                    lcErrMsg += " and '" + lnyear + "' BETWEEN FROMYEAR AND TOYEAR ";
                    lcErrMsg += " and rownum < 2 ";
                    lcErrMsg += " Order by Pledgemasteracp.Fromyear Desc,Pledgemasteracp.Toyear Desc";
                    lcErrMsg += " ) LOOP";
                    lcErrMsg = lcErrMsg + " Insert INTO PledgeMaster.ldmmarginpledgeebank(CPLEDGEECODE,CYEARCODE,CSCRIPCODE,NFUNDING,NVALFACTOR,NELIGIBLE,NMAXLIMIT,NEXCHPLEDGE,DADDDATE,NADDUSER,NADDMACHINE,DLASTUPDATEDATE,NLASTUPDATEUSER,FIRMNO,CBLOCK,CDELETE)";
                    lcErrMsg = lcErrMsg + " VALUES (:V_CPLEDGEECODE";
                    lcErrMsg = lcErrMsg + " , i.Foryear";
                    lcErrMsg = lcErrMsg + " ,:V_CSCRIPCODE";
                    lcErrMsg = lcErrMsg + " ,0.00";
                    lcErrMsg = lcErrMsg + " ,:V_NVALFACTOR";
                    lcErrMsg = lcErrMsg + " ,:V_NELIGIBLE";
                    lcErrMsg = lcErrMsg + " ,:V_NMAXLIMIT";
                    lcErrMsg = lcErrMsg + " ,1";
                    lcErrMsg = lcErrMsg + " ,SYSDATE";
                    lcErrMsg = lcErrMsg + " ,'1'";
                    lcErrMsg = lcErrMsg + " ,'AUTOUSER'";
                    lcErrMsg = lcErrMsg + " ,SYSDATE";
                    lcErrMsg = lcErrMsg + " ,'1'";
                    lcErrMsg = lcErrMsg + " ,'" + CurrUserObj.FirmNumber + "'";
                    lcErrMsg = lcErrMsg + " ,'N'";
                    lcErrMsg = lcErrMsg + " ,'N'); ";
                    // This COMMIT runs inside the block once per array-bound element, so each
                    // scrip row is committed as it is inserted. A later failure and the Rollback
                    // in the catch cannot remove rows already written.
                    lcErrMsg = lcErrMsg + "  COMMIT;	";
                    lcErrMsg = lcErrMsg + "  END LOOP;	";
                    lcErrMsg = lcErrMsg + "  END;";
                }
                else if (tnExchPledge == 55)
                {
                    lcErrMsg = "Declare Begin FOR I IN (Select  Yearcode as Foryear";
                    lcErrMsg = lcErrMsg + " From Pledgemasteracp.yearmaster Where FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                    lcErrMsg += " and '" + lnyear + "' BETWEEN FROMYEAR AND TOYEAR ";
                    lcErrMsg += " and rownum < 2 ";
                    lcErrMsg += " Order by Pledgemasteracp.Fromyear Desc";
                    lcErrMsg += " ,Pledgemasteracp.Toyear Desc";
                    lcErrMsg += " ) LOOP";
                    lcErrMsg = lcErrMsg + " Insert INTO PledgeMaster.ldmmarginpledgeebank(CPLEDGEECODE,CYEARCODE,CSCRIPCODE,NFUNDING,NVALFACTOR,NELIGIBLE,NMAXLIMIT,NEXCHPLEDGE,CPLEDGEEDPID,DADDDATE,NADDUSER,NADDMACHINE,DLASTUPDATEDATE,NLASTUPDATEUSER,NLASTUPDATEMACHINE,FIRMNO,CBLOCK,CDELETE,CREMARKS)";
                    lcErrMsg = lcErrMsg + " VALUES (:V_CPLEDGEECODE";
                    lcErrMsg = lcErrMsg + " , i.Foryear ";
                    lcErrMsg = lcErrMsg + " ,:V_CSCRIPCODE";
                    lcErrMsg = lcErrMsg + " ,0.00";
                    lcErrMsg = lcErrMsg + " ,:V_NVALFACTOR";
                    lcErrMsg = lcErrMsg + " ,:V_NELIGIBLE";
                    lcErrMsg = lcErrMsg + " ,:V_NMAXLIMIT";
                    lcErrMsg = lcErrMsg + " ,55";
                    lcErrMsg = lcErrMsg + " ,:V_CPLEDGEEDPID";
                    lcErrMsg = lcErrMsg + " ,SYSDATE";
                    lcErrMsg = lcErrMsg + " ,'1'";
                    lcErrMsg = lcErrMsg + " ,'AUTOUSER'";
                    lcErrMsg = lcErrMsg + " ,SYSDATE";
                    lcErrMsg = lcErrMsg + " ,'1'";
                    lcErrMsg = lcErrMsg + " ,'AUTOUSER'";
                    lcErrMsg = lcErrMsg + " ,'" + CurrUserObj.FirmNumber + "'";
                    lcErrMsg = lcErrMsg + " ,'N'";
                    lcErrMsg = lcErrMsg + " ,'N'";
                    lcErrMsg = lcErrMsg + " ,'N'); " ;
                    lcErrMsg = lcErrMsg + "  COMMIT;	";
                    lcErrMsg = lcErrMsg + "  END LOOP;	";
                    lcErrMsg = lcErrMsg + "  END;";
                }
                else
                {
                    lcErrMsg = "Declare  Begin FOR I IN (Select  Yearcode as Foryear";
                    lcErrMsg = lcErrMsg + " From Pledgemasteracp.yearmaster Where FirmNo = '" + CurrUserObj.FirmNumber + "' ";
                    lcErrMsg += " and '" + lnyear + "' BETWEEN FROMYEAR AND TOYEAR ";
                    lcErrMsg += " and rownum < 2 ";
                    lcErrMsg += " Order by Pledgemasteracp.Fromyear Desc,Pledgemasteracp.Toyear Desc";
                    lcErrMsg += " ) LOOP";
                    lcErrMsg = lcErrMsg + " Insert INTO PledgeMaster.ldmmarginpledgeebank(CPLEDGEECODE,CYEARCODE,CSCRIPCODE,NFUNDING,NVALFACTOR,NELIGIBLE,NMAXLIMIT,NEXCHPLEDGE,DADDDATE,NADDUSER,NADDMACHINE,DLASTUPDATEDATE,NLASTUPDATEUSER,FIRMNO,CBLOCK,CDELETE)";
                    lcErrMsg = lcErrMsg + " VALUES (:V_CPLEDGEECODE";
                    lcErrMsg = lcErrMsg + " , i.Foryear ";
                    lcErrMsg = lcErrMsg + " ,:V_CSCRIPCODE";
                    lcErrMsg = lcErrMsg + " ,0.00";
                    lcErrMsg = lcErrMsg + " ,:V_NVALFACTOR";
                    lcErrMsg = lcErrMsg + " ,:V_NELIGIBLE";
                    lcErrMsg = lcErrMsg + " ,:V_NMAXLIMIT";
                    lcErrMsg = lcErrMsg + " ,0";
                    lcErrMsg = lcErrMsg + " ,SYSDATE";
                    lcErrMsg = lcErrMsg + " ,'1'";
                    lcErrMsg = lcErrMsg + " ,'AUTOUSER'";
                    lcErrMsg = lcErrMsg + " ,SYSDATE";
                    lcErrMsg = lcErrMsg + " ,'1'";
                    lcErrMsg = lcErrMsg + " ,'" + CurrUserObj.FirmNumber + "'";
                    lcErrMsg = lcErrMsg + " ,'N'";
                    lcErrMsg = lcErrMsg + " ,'N'); " ;
                    lcErrMsg = lcErrMsg + "  COMMIT;	";
                    lcErrMsg = lcErrMsg + "  END LOOP;	";
                    lcErrMsg = lcErrMsg + "  END;";
                }


                cmd.CommandText = lcErrMsg;
                // With array binding the whole block runs once per list element. Every parameter
                // value below must be an array of exactly this length, in the same order as _List.
                cmd.ArrayBindCount = Convert.ToInt32(_List.Select(c => c.CPLEDGEECODE).ToArray().Count());

                if (tnExchPledge == 1)
                {
                    var tcPledgeeCode_P = new OracleParameter("V_CPLEDGEECODE", OracleDbType.Char, 10, ParameterDirection.Input);
                    var tcPledgeeScrip_P = new OracleParameter("V_CSCRIPCODE", OracleDbType.Char, 10, ParameterDirection.Input);
                    var tcPledgeeValFactor_P = new OracleParameter("V_NVALFACTOR", OracleDbType.NChar, 7, ParameterDirection.Input);
                    var tcPledgeeEligible_P = new OracleParameter("V_NELIGIBLE", OracleDbType.NChar, 1, ParameterDirection.Input);
                    var tcPledgeeMaxLimit_P = new OracleParameter("V_NMAXLIMIT", OracleDbType.NChar, 16, ParameterDirection.Input);

                    tcPledgeeCode_P.Value = _List.Select(c => c.CPLEDGEECODE).ToArray();
                    tcPledgeeScrip_P.Value = _List.Select(c => c.CSCRIPCODE).ToArray();
                    tcPledgeeValFactor_P.Value = _List.Select(c => c.NVALFACTOR).ToArray();
                    tcPledgeeEligible_P.Value = _List.Select(c => c.NELIGIBLE).ToArray();
                    tcPledgeeMaxLimit_P.Value = _List.Select(c => c.NMAXLIMIT).ToArray();

                    cmd.Parameters.Add(tcPledgeeCode_P);
                    cmd.Parameters.Add(tcPledgeeScrip_P);
                    cmd.Parameters.Add(tcPledgeeValFactor_P);
                    cmd.Parameters.Add(tcPledgeeEligible_P);
                    cmd.Parameters.Add(tcPledgeeMaxLimit_P);
                }
                else if (tnExchPledge == 55)
                {
                    var tcPledgeCode_P = new OracleParameter("V_CPLEDGEECODE", OracleDbType.Char, 10, ParameterDirection.Input);
                    var tcPledgeeEDPID_P = new OracleParameter("V_CPLEDGEEDPID", OracleDbType.Char, 10, ParameterDirection.Input);
                    var tcPledgeeScrip_P = new OracleParameter("V_CSCRIPCODE", OracleDbType.Char, 10, ParameterDirection.Input);
                    var tcPledgeeScripCode_P = new OracleParameter("V_CSCRIPCODE", OracleDbType.Char, 12, ParameterDirection.Input);
                    var tcPledgeeValFactor_P = new OracleParameter("V_NVALFACTOR", OracleDbType.NChar, 7, ParameterDirection.Input);
                    var tcPledgeeEligible_P = new OracleParameter("V_NELIGIBLE", OracleDbType.NChar, 1, ParameterDirection.Input);
                    var tcPledgeeMaxLimit_P = new OracleParameter("V_NMAXLIMIT", OracleDbType.NChar, 16, ParameterDirection.Input);

                    tcPledgeCode_P.Value = _List.Select(c => c.CPLEDGEECODE).ToArray();
                    tcPledgeeEDPID_P.Value = _List.Select(c => c.CPLEDGEEDPID).ToArray();
                    tcPledgeeScrip_P.Value = _List.Select(c => c.CSCRIPCODE).ToArray();
                    tcPledgeeScripCode_P.Value = _List.Select(c => c.CSCRIPCODE).ToArray();
                    tcPledgeeValFactor_P.Value = _List.Select(c => c.NVALFACTOR).ToArray();
                    tcPledgeeEligible_P.Value = _List.Select(c => c.NELIGIBLE).ToArray();
                    tcPledgeeMaxLimit_P.Value = _List.Select(c => c.NMAXLIMIT).ToArray();

                    cmd.Parameters.Add(tcPledgeCode_P);
                    cmd.Parameters.Add(tcPledgeeEDPID_P);
                    cmd.Parameters.Add(tcPledgeeScrip_P);
                    cmd.Parameters.Add(tcPledgeeScripCode_P);
                    cmd.Parameters.Add(tcPledgeeValFactor_P);
                    cmd.Parameters.Add(tcPledgeeEligible_P);
                    cmd.Parameters.Add(tcPledgeeMaxLimit_P);
                }
                else
                {
                    var tcPledgeeCode_P = new OracleParameter("V_CPLEDGEECODE", OracleDbType.Char, 10, ParameterDirection.Input);
                    var tcPledgeeScrip_P = new OracleParameter("V_CSCRIPCODE", OracleDbType.Char, 10, ParameterDirection.Input);
                    var tcPledgeeValFactor_P = new OracleParameter("V_NVALFACTOR", OracleDbType.NChar, 7, ParameterDirection.Input);
                    var tcPledgeeEligible_P = new OracleParameter("V_NELIGIBLE", OracleDbType.NChar, 1, ParameterDirection.Input);
                    var tcPledgeeMaxLimit_P = new OracleParameter("V_NMAXLIMIT", OracleDbType.NChar, 16, ParameterDirection.Input);

                    tcPledgeeCode_P.Value = _List.Select(c => c.CPLEDGEECODE).ToArray();
                    tcPledgeeScrip_P.Value = _List.Select(c => c.CSCRIPCODE).ToArray();
                    tcPledgeeValFactor_P.Value = _List.Select(c => c.NVALFACTOR).ToArray();
                    tcPledgeeEligible_P.Value = _List.Select(c => c.NELIGIBLE).ToArray();
                    tcPledgeeMaxLimit_P.Value = _List.Select(c => c.NMAXLIMIT).ToArray();

                    cmd.Parameters.Add(tcPledgeeCode_P);
                    cmd.Parameters.Add(tcPledgeeScrip_P);
                    cmd.Parameters.Add(tcPledgeeValFactor_P);
                    cmd.Parameters.Add(tcPledgeeEligible_P);
                    cmd.Parameters.Add(tcPledgeeMaxLimit_P);
                }


                int lnRow = cmd.ExecuteNonQuery();  // EXECUTE INSERT QUERY...


                tr.Commit();  //COMMIT all INSERT QUERIES AT ONCE...IF SOME RAISES QUERY ALL GO WASTE.
                cmd.Dispose();
                cmd = null;
                tr = null;
                _SQL = MessageDeclaration.CMD_RETURN_SUCCESS;

            }
            catch (Exception ex)
            {
                tr.Rollback();
                _SQL = MessageDeclaration.QUERY_RETURN_WITH_ERROR + ex.Message;
                if (ex.Message.StartsWith("ORA-20011"))
                { throw new Exception(CommonMessage.ErrorMessage01); }
                else { throw new Exception(ex.Message); }
            }
            finally
            { DBConnection.Kill(qLdcommon); }
            return _SQL;
        }
    }
}
