/*
 * Reads and updates customer tax-ID rows in the Oracle table OCUSTTAXID for the current user's
 * firm. It joins branch, DD master and bank-branch tables to build a display name. The constructor
 * must run first: it stores the user, gets the Enterprise Library Database from DBHelper and
 * passes a new ldclasslibrary to DBConnection.Initconnection, whose gcConn GetPOAIdDetails later
 * uses for a transaction. Readers build SQL text with the firm number inlined, add cursor
 * parameters through DBHelper.AddCursor and return a DataSet, throwing on failure. Writers either
 * run bound-parameter updates inside a transaction or log through dalLDClassLibrary.OptionHistory
 * and call a PACLIB stored procedure, returning null on success and the exception message on
 * failure.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System.Diagnostics;
namespace DAL
{
    public class dalPOAIdMaster : DalDispose
    {
        /// <summary>
        /// Database obtained from DBHelper for the current user; every reader and every
        /// stored-procedure call runs on it.
        /// </summary>
        Database dbase;
        /// <summary>
        /// Hides the backing field from debugger variable windows, so only the CurrUserObj property
        /// shows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;

        //INIT CONNECTION
        Ldcommon.ldclasslibrary ocCommon = null;

        /// <summary>
        /// The same ldclasslibrary instance given to Initconnection here supplies gcConn and
        /// moDataadapter to GetPOAIdDetails, so the constructor is the only setup those paths get.
        /// </summary>
        public dalPOAIdMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;

            dbase = DBHelper.GetDatabase(CurrUserObj);

            ocCommon = new Ldcommon.ldclasslibrary();

            // Initialize Connection
            string stResult = DBConnection.Initconnection(CurrUserObj, ocCommon, "");
        }

        public Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// tcOptionType chooses the filter. Exactly "POAIDMASTER_LIST" keeps rows with
        /// ICUSTOMEROVERRIDE=1, and any other value, null included, keeps rows with
        /// NSEBIDPSTATUS=1. Both filters also require FIRM_NO to equal the user's firm.
        /// </summary>
        public DataSet GetPOAIdMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int Count)
        {

            DataSet result = new DataSet();

            DbCommand dCmd = null;
            Count = 0;
            string SqlCmd = string.Empty;

            try
            {
                if (tcOptionType == "POAIDMASTER_LIST")
                {

                    if (AllRecords)
                    {
                        // The name column is the first non-null of the bank-branch oname1 and the
                        // branch code and branch name joined with " - ". Branch 101 named Main
                        // with no bank link gives "101 - Main". Both dates come back as text in
                        // the DD-Mon-YYYY pattern.
                        SqlCmd = " select ocuct.taid_id , COALESCE(bl.oname1, bl3.nbranchcode || ' - '" +
                            "  || bl3.cbranchname, bl4.fbank_name)  name, to_char(ocuct.DDPIREFDATE," +
                                 " 'DD-Mon-YYYY') ddpidate, ocuct.CDDPIREFNO, ocuct.CDPACCNUM, ocuct.CPOAREFNO," +
                               " to_char(ocuct.DPOAREFDATE, 'DD-Mon-YYYY') poadate, ocuct.CPOAACTTYPE, " +
                               " ocuct.NPOARSENABLE, ocuct.NSEBIDPSTATUS, ocuct.NCASHRSENABLED, ";
                        SqlCmd += " ocuct.NCASHSTATUS, ocuct.OOWNCODE, ocuct.NTRANSERSEBITYPE, ocuct.NTRNALLOWED," +
                               " ocuct.NSECALLOWED , ocuct.NMARGINALLOWED, ocuct.NCOLLPURALLOWED, ocuct.NCOLLSALEALLOWED," +
                               " ocuct.NTAKEDELBYDPALLOWED, ocuct.NGIVEDELBYDPALLOWED, ocuct.NOTHERDELALLOWED, ocuct.NDIVINTALLOWED," +
                               " ocuct.NDISALLOWED, ocuct.NBONALLOWED, ocuct.NRESERVALLOWED, ocuct.NSALEOFRIGHTALLOWED, ocuct.NPLEDGEALLOWED," +
                               " ocuct.NSALEALLOWED, ocuct.NPURALLOWED, ocuct.NMERGERALLOWED, ocuct.NSETTLEMENTRETENTIONAMT, ocuct.NACROUNDINGADJALLOWED, " +
                               " ocuct.NACSCHREMATPAYOUT,ocuct.NFUNDTRANSCHARGES,ocuct.NTRANLIMITVAL,ocuct.NTRANLIMITAMT,ocuct.NPLATRANSREMATPAYOUT , ocuct.faddress1 , " +
                               " ocuct.faddress2 , ocuct.faddress3 , ocuct.fvirtualdpacct ";
                        // Left outer joins keep tax-ID rows that have no matching branch, DD
                        // master or bank-branch row; the firm number limits only the bank-branch
                        // join.
                        SqlCmd += " from OCUSTTAXID ocuct left outer join branchlink bl3  on bl3.ndpid = ocuct.ndpid  left outer join ddmaster bl4 on bl4.fddid = ocuct.fddid ";
                        SqlCmd = SqlCmd + " left outer join bankbranch_link bl on bl.OACCTNO = ocuct.oownCODE and" +
                            " bl.firmnumber = '" + CurrUserObj.FirmNumber + "'";
                        // The select and the override-plus-firm where clause go to
                        // DBHelper.QueryCreator as two elements, and its result becomes the
                        // command text.
                        SqlCmd = DBHelper.QueryCreator(new string[] { SqlCmd, " where OCUCT.ICUSTOMEROVERRIDE=1 and OCUCT.FIRM_NO='" + CurrUserObj.FirmNumber + "' " });
                    }
                    else
                    {
                        SqlCmd = "select ocuct.taid_id , COALESCE(bl.oname1, bl3.nbranchcode || ' - '" +
                            "  || bl3.cbranchname, bl4.fbank_name)  name, to_char(ocuct.DDPIREFDATE," +
                                 " 'DD-Mon-YYYY') ddpidate, ocuct.CDDPIREFNO, ocuct.CDPACCNUM, ocuct.CPOAREFNO," +
                               " to_char(ocuct.DPOAREFDATE, 'DD-Mon-YYYY') poadate, ocuct.CPOAACTTYPE, " +
                               " ocuct.NPOARSENABLE, ocuct.NSEBIDPSTATUS, ocuct.NCASHRSENABLED, ";
                        SqlCmd += " ocuct.NCASHSTATUS, ocuct.OOWNCODE, ocuct.NTRANSERSEBITYPE, ocuct.NTRNALLOWED," +
                               " ocuct.NSECALLOWED , ocuct.NMARGINALLOWED, ocuct.NCOLLPURALLOWED, ocuct.NCOLLSALEALLOWED," +
                               " ocuct.NTAKEDELBYDPALLOWED, ocuct.NGIVEDELBYDPALLOWED, ocuct.NOTHERDELALLOWED, ocuct.NDIVINTALLOWED," +
                               " ocuct.NDISALLOWED, ocuct.NBONALLOWED, ocuct.NRESERVALLOWED, ocuct.NSALEOFRIGHTALLOWED, ocuct.NPLEDGEALLOWED," +
                               " ocuct.NSALEALLOWED, ocuct.NPURALLOWED, ocuct.NMERGERALLOWED, ocuct.NSETTLEMENTRETENTIONAMT, ocuct.NACROUNDINGADJALLOWED, " +
                               " ocuct.NACSCHREMATPAYOUT,ocuct.NFUNDTRANSCHARGES,ocuct.NTRANLIMITVAL,ocuct.NTRANLIMITAMT,ocuct.NPLATRANSREMATPAYOUT , ocuct.faddress1 , " +
                               " ocuct.faddress2 , ocuct.faddress3 , ocuct.fvirtualdpacct ";
                        SqlCmd += " from OCUSTTAXID ocuct left outer join branchlink bl3  on bl3.ndpid = ocuct.ndpid   left outer join ddmaster bl4 on bl4.fddid = ocuct.fddid ";
                        // Without a count, "and rownum <= 1" is appended right after the
                        // bank-branch join condition, and the where clause is then supplied
                        // through QueryCreator.
                        if (!RecordNum.HasValue)
                        {
                            SqlCmd = SqlCmd + " left outer join bankbranch_link bl on bl.OACCTNO = ocuct.oownCODE and" +
                                " bl.firmnumber = '" + CurrUserObj.FirmNumber + "'";
                            if (!AllRecords)
                            {
                                SqlCmd = SqlCmd + " and rownum <= " + 1;
                            }
                            SqlCmd = DBHelper.QueryCreator(new string[] { SqlCmd, " where OCUCT.ICUSTOMEROVERRIDE=1 and OCUCT.FIRM_NO='" + CurrUserObj.FirmNumber + "' " });
                        }
                        else
                        {
                            // With a count the where clause is written inline, so RecordNum 20
                            // ends the text with "and rownum <= 20", and QueryCreator is not used.
                            SqlCmd = SqlCmd + " left outer join bankbranch_link bl on bl.OACCTNO = ocuct.oownCODE and" +
                                " bl.firmnumber = '" + CurrUserObj.FirmNumber + "' where OCUCT.ICUSTOMEROVERRIDE=1 and OCUCT.FIRM_NO='" + CurrUserObj.FirmNumber + "' and rownum <= " + RecordNum;
                        }

                    }

                }
                else
                {
                    // Same three shapes as the list branch, but the filter is NSEBIDPSTATUS=1
                    // instead of the override flag.
                    if (AllRecords)
                    {
                        SqlCmd = " select ocuct.taid_id , COALESCE(bl.oname1, bl3.nbranchcode || ' - '" +
                            "  || bl3.cbranchname, bl4.fbank_name)  name, to_char(ocuct.DDPIREFDATE," +
                                 " 'DD-Mon-YYYY') ddpidate, ocuct.CDDPIREFNO, ocuct.CDPACCNUM, ocuct.CPOAREFNO," +
                               " to_char(ocuct.DPOAREFDATE, 'DD-Mon-YYYY') poadate, ocuct.CPOAACTTYPE, " +
                               " ocuct.NPOARSENABLE, ocuct.NSEBIDPSTATUS, ocuct.NCASHRSENABLED, ";
                        SqlCmd += " ocuct.NCASHSTATUS, ocuct.OOWNCODE, ocuct.NTRANSERSEBITYPE, ocuct.NTRNALLOWED," +
                               " ocuct.NSECALLOWED , ocuct.NMARGINALLOWED, ocuct.NCOLLPURALLOWED, ocuct.NCOLLSALEALLOWED," +
                               " ocuct.NTAKEDELBYDPALLOWED, ocuct.NGIVEDELBYDPALLOWED, ocuct.NOTHERDELALLOWED, ocuct.NDIVINTALLOWED," +
                               " ocuct.NDISALLOWED, ocuct.NBONALLOWED, ocuct.NRESERVALLOWED, ocuct.NSALEOFRIGHTALLOWED, ocuct.NPLEDGEALLOWED," +
                               " ocuct.NSALEALLOWED, ocuct.NPURALLOWED, ocuct.NMERGERALLOWED, ocuct.NSETTLEMENTRETENTIONAMT, ocuct.NACROUNDINGADJALLOWED, " +
                               " ocuct.NACSCHREMATPAYOUT,ocuct.NFUNDTRANSCHARGES,ocuct.NTRANLIMITVAL,ocuct.NTRANLIMITAMT,ocuct.NPLATRANSREMATPAYOUT , ocuct.faddress1 , " +
                               " ocuct.faddress2 , ocuct.faddress3 , ocuct.fvirtualdpacct ";
                        SqlCmd += " from OCUSTTAXID ocuct left outer join branchlink bl3  on bl3.ndpid = ocuct.ndpid   left outer join ddmaster bl4 on bl4.fddid = ocuct.fddid ";
                        SqlCmd = SqlCmd + " left outer join bankbranch_link bl on bl.OACCTNO = ocuct.oownCODE and" +
                            " bl.firmnumber = '" + CurrUserObj.FirmNumber + "' ";
                        SqlCmd = DBHelper.QueryCreator(new string[] { SqlCmd, " where ocuct.NSEBIDPSTATUS=1 and OCUCT.FIRM_NO='" + CurrUserObj.FirmNumber + "' " });
                    }
                    else
                    {
                        SqlCmd = "select ocuct.taid_id , COALESCE(bl.oname1, bl3.nbranchcode || ' - '" +
                            "  || bl3.cbranchname, bl4.fbank_name)  name, to_char(ocuct.DDPIREFDATE," +
                                 " 'DD-Mon-YYYY') ddpidate, ocuct.CDDPIREFNO, ocuct.CDPACCNUM, ocuct.CPOAREFNO," +
                               " to_char(ocuct.DPOAREFDATE, 'DD-Mon-YYYY') poadate, ocuct.CPOAACTTYPE, " +
                               " ocuct.NPOARSENABLE, ocuct.NSEBIDPSTATUS, ocuct.NCASHRSENABLED, ";
                        SqlCmd += " ocuct.NCASHSTATUS, ocuct.OOWNCODE, ocuct.NTRANSERSEBITYPE, ocuct.NTRNALLOWED," +
                               " ocuct.NSECALLOWED , ocuct.NMARGINALLOWED, ocuct.NCOLLPURALLOWED, ocuct.NCOLLSALEALLOWED," +
                               " ocuct.NTAKEDELBYDPALLOWED, ocuct.NGIVEDELBYDPALLOWED, ocuct.NOTHERDELALLOWED, ocuct.NDIVINTALLOWED," +
                               " ocuct.NDISALLOWED, ocuct.NBONALLOWED, ocuct.NRESERVALLOWED, ocuct.NSALEOFRIGHTALLOWED, ocuct.NPLEDGEALLOWED," +
                               " ocuct.NSALEALLOWED, ocuct.NPURALLOWED, ocuct.NMERGERALLOWED, ocuct.NSETTLEMENTRETENTIONAMT, ocuct.NACROUNDINGADJALLOWED, " +
                               " ocuct.NACSCHREMATPAYOUT,ocuct.NFUNDTRANSCHARGES,ocuct.NTRANLIMITVAL,ocuct.NTRANLIMITAMT,ocuct.NPLATRANSREMATPAYOUT , ocuct.faddress1 , " +
                               " ocuct.faddress2 , ocuct.faddress3 , ocuct.fvirtualdpacct ";
                        SqlCmd += " from OCUSTTAXID ocuct left outer join branchlink bl3  on bl3.ndpid = ocuct.ndpid   left outer join ddmaster bl4 on bl4.fddid = ocuct.fddid ";
                        // With no count the limit is one row and the where piece goes through
                        // QueryCreator; with a count the filter and the rownum limit are inlined.
                        if (!RecordNum.HasValue)
                        {
                            SqlCmd = SqlCmd + " left outer join bankbranch_link bl on bl.OACCTNO = ocuct.oownCODE and" +
                                 " bl.firmnumber = '" + CurrUserObj.FirmNumber + "'";
                            if (!AllRecords)
                            {
                                SqlCmd = SqlCmd + " and rownum <= " + 1;
                            }
                            SqlCmd = DBHelper.QueryCreator(new string[] { SqlCmd, " where ocuct.NSEBIDPSTATUS=1 and OCUCT.FIRM_NO='" + CurrUserObj.FirmNumber + "' " });
                        }
                        else
                        {
                            SqlCmd = SqlCmd + " left outer join bankbranch_link bl on bl.OACCTNO = ocuct.oownCODE and" +
                                 " bl.firmnumber = '" + CurrUserObj.FirmNumber + "' where ocuct.NSEBIDPSTATUS=1 and OCUCT.FIRM_NO='" + CurrUserObj.FirmNumber + "' and rownum <= " + RecordNum;
                        }
                    }
                }

                // AddCursor is called once without a name and once with OUT_CURSOR before
                // ExecuteDataSet runs the text.
                dCmd = dbase.GetSqlStringCommand(SqlCmd);
                DBHelper.AddCursor(ref dCmd);
                DBHelper.AddCursor(ref dCmd, "OUT_CURSOR");
                result = dbase.ExecuteDataSet(dCmd);
            }
            finally
            {
                if (dCmd != null) { dCmd.Dispose(); }
            }
            return result;

        }

        /// <summary>
        /// OptionType "POAIDMASTER_LIST" runs a direct update on OCUSTTAXID inside an Oracle
        /// transaction. Any other value writes a history entry and calls PACLIB.UPD_CUSTTAXID_DET.
        /// </summary>
        public string GetPOAIdDetails(Model.POAIDMasterEntity vPOAIdParam, string UserAction, string OptionType)
        {
            string stResult = null;
            string stCmd = string.Empty;
            DbCommand dCmd = null;
            DataSet ds = new DataSet();

            try
            {              

                if (OptionType == "POAIDMASTER_LIST")
                {
                    System.Data.DataTable dt = new System.Data.DataTable();

                    OracleTransaction myTrans = null;
                    
                    // The transaction and the command both come from ocCommon.gcConn, the
                    // connection object that Initconnection received in the constructor.
                    myTrans = ocCommon.gcConn.BeginTransaction();
                    OracleCommand myOraCmd = ocCommon.gcConn.CreateCommand();
                    try
                    {
                    myOraCmd.CommandType = System.Data.CommandType.Text;
                    string strUpdCondition = string.Empty;
                    myOraCmd.Transaction = myTrans;

                    string strSqlQry = "";

                    if (UserAction == "EDIT")
                    {
                        // For EDIT, the firm's override rows are first read into dt through
                        // ocCommon.moDataadapter, which replaces the adapter held by that shared
                        // object.
                        strSqlQry = @"select * from OCUSTTAXID where ICUSTOMEROVERRIDE=1 and firm_no ='" + CurrUserObj.FirmNumber + "' ";

                        myOraCmd.CommandText = strSqlQry;
                        ocCommon.moDataadapter = new OracleDataAdapter(strSqlQry, ocCommon.gcConn);
                        ocCommon.moDataadapter.Fill(dt);

                        // Sets DDPIREFDATE from the DPOADATE of the OCUST_TRANDTLS row with the
                        // same firm, TAID_ID and OOWNCODE. If no such row exists, the scalar
                        // subquery gives NULL.
                        strSqlQry = "update OCUSTTAXID oc set DDPIREFDATE =(select DPOADATE from OCUST_TRANDTLS ot where ot.firm_no = oc.firm_no ";
                        strSqlQry += " and ot.TAID_ID = oc.TAID_ID and ot.OOWNCODE = oc.OOWNCODE) ";
                        strSqlQry += "  where ";
                        // The single-tuple IN list matches a row only when all three columns equal
                        // the bound firm, TAID and own code.
                        strSqlQry = strSqlQry + "(firm_no, TAID_ID, OOWNCODE) in ((:p_firm, :p_taid, :p_owncode)) ";
                    }
                    else if (UserAction == "ADD")
                    {
                        // ADD and OVERRIDE both set ICUSTOMEROVERRIDE to 1 for one firm, TAID and
                        // own code; they differ only in the order their conditions are written.
                        strSqlQry = "update OCUSTTAXID set ICUSTOMEROVERRIDE =1 ";
                        strSqlQry = strSqlQry + " where OOWNCODE = :p_owncode ";
                        strSqlQry = strSqlQry + " and TAID_ID = :p_taid ";
                        strSqlQry = strSqlQry + " and firm_no = :p_firm ";
                    }
                    else if (UserAction == "OVERRIDE")
                    {
                        strSqlQry = @"update OCUSTTAXID set ICUSTOMEROVERRIDE =1 where firm_no = :p_firm ";
                        strSqlQry += " and TAID_ID = :p_taid and OOWNCODE = :p_owncode ";
                    }
                    myOraCmd.CommandText = strSqlQry;
                    // Binding by name is needed because the ADD text names p_owncode first while
                    // the parameters are added as p_firm, p_taid and p_owncode. Binding by
                    // position would pair them wrongly.
                    myOraCmd.BindByName = true;
                    // Each value is cast to object so that ?? can replace a null with
                    // DBNull.Value, which Oracle receives as SQL NULL.
                    myOraCmd.Parameters.Add(new OracleParameter("p_firm", (object)CurrUserObj.FirmNumber ?? DBNull.Value));
                    myOraCmd.Parameters.Add(new OracleParameter("p_taid", (object)vPOAIdParam.transid ?? DBNull.Value));
                    myOraCmd.Parameters.Add(new OracleParameter("p_owncode", (object)vPOAIdParam.OOWNCODE ?? DBNull.Value));
                    myOraCmd.ExecuteNonQuery();

                    // The commit runs only after ExecuteNonQuery returns, so a failed update never
                    // leaves a partial change.
                    myTrans.Commit();
                    }
                    catch
                    {
                        // On any failure the update is rolled back and both objects are disposed
                        // before the rethrow. The outer catch then turns the exception into the
                        // returned message.
                        myTrans.Rollback();
                        myTrans.Dispose();
                        myOraCmd.Dispose();
                        throw;
                    }

                    // On the normal path the command and the transaction are disposed here,
                    // because the inner try has no finally block.
                    myOraCmd.Dispose(); myOraCmd = null;
                    myTrans.Dispose(); myTrans = null;

                    stResult = null;

                }
                else
                {
                    // The log text for DPID 10, DPCode AB and EDIT is "DPID : 10 , DPCODE : AB
                    // -UPDATE -DONE BY ". OVERRIDE falls to the last branch and is labelled
                    // -DELETE.
                    if (UserAction == "EDIT" | UserAction == "ADD" | UserAction == "OVERRIDE")
                    {

                        string stLogDtls = "DPID : " + vPOAIdParam.DPID + " , DPCODE : " + vPOAIdParam.DPCode + " " +
                                            ((UserAction == "EDIT") ? "-UPDATE" : ((UserAction == "ADD") ? "-ADD" : "-DELETE")) + " -DONE BY ";

                        string lsCaption = "POA ID Master";
                        int cLogMode = 2285;
                        // The history entry is written before the procedure call, so it remains
                        // even when the procedure fails.
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(lsCaption, stLogDtls, cLogMode, "LOG", "", "", 0, true, 1);

                        // The entity supplies ICUACT, the DP code, the DP id and the DDPI flag as
                        // Int32; the current user supplies firm and financial year.
                        dCmd = dbase.GetStoredProcCommand("PACLIB.UPD_CUSTTAXID_DET");
                        dbase.AddInParameter(dCmd, "in_icuact", System.Data.DbType.String, vPOAIdParam.icuact);
                        dbase.AddInParameter(dCmd, "in_compnum", System.Data.DbType.String, CurrUserObj.FirmNumber);
                        dbase.AddInParameter(dCmd, "in_finYr", System.Data.DbType.String, CurrUserObj.FinancialYear);
                        dbase.AddInParameter(dCmd, "in_fdpcode", System.Data.DbType.String, vPOAIdParam.DPCode);
                        dbase.AddInParameter(dCmd, "in_fdpid", System.Data.DbType.String, vPOAIdParam.DPID);
                        dbase.AddInParameter(dCmd, "in_ddpiflag", System.Data.DbType.Int32, vPOAIdParam.Ddpiflag);
                    }

                    int iResult = dbase.ExecuteNonQuery(dCmd);
                    // Reaching this point without an exception leaves stResult null, which is the
                    // success signal for both branches.
                    stResult = null;


                } 
               
                return stResult;
            }
            catch (Exception ex)
            {
                // The message of any exception, from the transaction path, the log write or the
                // procedure, becomes the return value.
                stResult = ex.Message;
            }
            finally
            {
                if (dCmd != null) { dCmd.Dispose(); }
            }
            return stResult;
        }

        /// <summary>
        /// Uses the same column list and joins as GetPOAIdMaster but has no where clause. Rows are
        /// not limited by FIRM_NO or a status flag; the firm number limits only which bank-branch
        /// rows join.
        /// </summary>
        public DataSet getPOAIDDOSDetails()
        {
            DataSet result = new DataSet();

            DbCommand dCmd = null;

            System.Text.StringBuilder stQuery = new System.Text.StringBuilder();

            try
            {             
                stQuery.Append(" select ocuct.taid_id , COALESCE(bl.oname1, bl3.nbranchcode || ' - '" +
                            "  || bl3.cbranchname, bl4.fbank_name)  name, to_char(ocuct.DDPIREFDATE," +
                                 " 'DD-Mon-YYYY') ddpidate, ocuct.CDDPIREFNO, ocuct.CDPACCNUM, ocuct.CPOAREFNO," +
                               " to_char(ocuct.DPOAREFDATE, 'DD-Mon-YYYY') poadate, ocuct.CPOAACTTYPE, " +
                               " ocuct.NPOARSENABLE, ocuct.NSEBIDPSTATUS, ocuct.NCASHRSENABLED, ");
                stQuery.Append(" ocuct.NCASHSTATUS, ocuct.OOWNCODE, ocuct.NTRANSERSEBITYPE, ocuct.NTRNALLOWED," +
                               " ocuct.NSECALLOWED , ocuct.NMARGINALLOWED, ocuct.NCOLLPURALLOWED, ocuct.NCOLLSALEALLOWED," +
                               " ocuct.NTAKEDELBYDPALLOWED, ocuct.NGIVEDELBYDPALLOWED, ocuct.NOTHERDELALLOWED, ocuct.NDIVINTALLOWED," +
                               " ocuct.NDISALLOWED, ocuct.NBONALLOWED, ocuct.NRESERVALLOWED, ocuct.NSALEOFRIGHTALLOWED, ocuct.NPLEDGEALLOWED," +
                               " ocuct.NSALEALLOWED, ocuct.NPURALLOWED, ocuct.NMERGERALLOWED, ocuct.NSETTLEMENTRETENTIONAMT, ocuct.NACROUNDINGADJALLOWED, " +
                               " ocuct.NACSCHREMATPAYOUT,ocuct.NFUNDTRANSCHARGES,ocuct.NTRANLIMITVAL,ocuct.NTRANLIMITAMT,ocuct.NPLATRANSREMATPAYOUT , ocuct.faddress1 , " +
                               " ocuct.faddress2 , ocuct.faddress3 , ocuct.fvirtualdpacct ");
                stQuery.Append(" from OCUSTTAXID ocuct left outer join branchlink bl3  on bl3.ndpid = ocuct.ndpid   left outer join ddmaster bl4 on bl4.fddid = ocuct.fddid ");
                stQuery.Append(" left outer join bankbranch_link bl on bl.OACCTNO = ocuct.oownCODE and" +
                            " bl.firmnumber = '" + CurrUserObj.FirmNumber + "' ");

                dCmd = dbase.GetSqlStringCommand(stQuery.ToString());
                // Only the unnamed cursor is added here, where the grid readers also add
                // OUT_CURSOR.
                DBHelper.AddCursor(ref dCmd);
                result = dbase.ExecuteDataSet(dCmd);
            }
            finally
            {
                if (dCmd != null)
                {
                    dCmd.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Sub-product view of OCUSTTAXID: it keeps rows with ICUSTOMEROVERRIDE=1 for the user's
        /// firm and returns the product codes, the description and the same name and date columns.
        /// </summary>
        public DataSet GetSubProductMaster(int? RecordNum, bool AllRecords, out int Count)
        {
            DataSet result = new DataSet();

            DbCommand dCmd = null;
            Count = 0;
            string SqlCmd = string.Empty;

            try
            {

                if (AllRecords)
                {
                    SqlCmd = @" select  ocuct.TAID_ID , nsubproductcode , cproductdescription , nproductcode , ";
                    SqlCmd += " coalesce(bl.oname1,bl3.nbranchcode || ' - '" +
                        "  || bl3.cbranchname, bl4.fbank_name)  name , to_char(ocuct.DDPIREFDATE," +
                              " 'DD-Mon-YYYY') ddpidate, ";
                    SqlCmd += " ocuct.CDDPIREFNO, ocuct.CDPACCNUM, ocuct.CPOAREFNO," +
                            " to_char(ocuct.DPOAREFDATE, 'DD-Mon-YYYY') poadate, ocuct.OOWNCODE ";
                    SqlCmd += " from OCUSTTAXID ocuct   left outer join branchlink bl3  on bl3.ndpid = ocuct.ndpid ";
                    SqlCmd += " left outer join ddmaster bl4 on bl4.fddid = ocuct.fddid ";
                    SqlCmd = SqlCmd + " left outer join bankbranch_link bl on bl.OACCTNO = ocuct.oownCODE and" +
                            " bl.firmnumber = '" + CurrUserObj.FirmNumber + "'";
                    SqlCmd = DBHelper.QueryCreator(new string[] { SqlCmd, " where OCUCT.ICUSTOMEROVERRIDE=1 and OCUCT.FIRM_NO='" + CurrUserObj.FirmNumber + "' " });
                }
                else
                {
                    SqlCmd = "select ocuct.TAID_ID , nsubproductcode , cproductdescription , nproductcode , ";
                    SqlCmd += " coalesce(bl.oname1,bl3.nbranchcode || ' - '" +
                        "  || bl3.cbranchname, bl4.fbank_name)  name , to_char(ocuct.DDPIREFDATE," +
                              " 'DD-Mon-YYYY') ddpidate, ";
                    SqlCmd += " ocuct.CDDPIREFNO, ocuct.CDPACCNUM, ocuct.CPOAREFNO," +
                            " to_char(ocuct.DPOAREFDATE, 'DD-Mon-YYYY') poadate, ocuct.OOWNCODE";
                    SqlCmd += " from OCUSTTAXID ocuct   left outer join branchlink bl3  on bl3.ndpid = ocuct.ndpid ";
                    SqlCmd += " left outer join ddmaster bl4 on bl4.fddid = ocuct.fddid ";
                    // With no count the limit is one row and the where clause goes through
                    // QueryCreator; RecordNum 30 instead inlines the where clause and ends with
                    // "and rownum <= 30".
                    if (!RecordNum.HasValue)
                    {
                        SqlCmd = SqlCmd + " left outer join bankbranch_link bl on bl.OACCTNO = ocuct.oownCODE and" +
                            " bl.firmnumber = '" + CurrUserObj.FirmNumber + "'";
                        if (!AllRecords)
                        {
                            SqlCmd = SqlCmd + " and rownum <= " + 1;
                        }
                        SqlCmd = DBHelper.QueryCreator(new string[] { SqlCmd, " where OCUCT.ICUSTOMEROVERRIDE=1 and OCUCT.FIRM_NO='" + CurrUserObj.FirmNumber + "' " });
                    }
                    else
                    {
                        SqlCmd = SqlCmd + " left outer join bankbranch_link bl on bl.OACCTNO = ocuct.oownCODE and" +
                            " bl.firmnumber = '" + CurrUserObj.FirmNumber + "' where OCUCT.ICUSTOMEROVERRIDE=1 and OCUCT.FIRM_NO='" + CurrUserObj.FirmNumber + "' and rownum <= " + RecordNum;
                    }
                }

                dCmd = dbase.GetSqlStringCommand(SqlCmd);
                // Adds the unnamed cursor and OUT_CURSOR, as the POA/ID grid reader does.
                DBHelper.AddCursor(ref dCmd);
                DBHelper.AddCursor(ref dCmd, "OUT_CURSOR");
                result = dbase.ExecuteDataSet(dCmd);
            }

            finally
            {
                if (dCmd != null) { dCmd.Dispose(); }
            }
            return result;

        }

        /// <summary>
        /// Success returns null and failure returns the exception message; the log entry uses the
        /// caption "POA ID Master" and a different mode number from the POA/ID save.
        /// </summary>
        public string GetSubProductDetails(Model.SubProductMasterSC vSubProdParam, string UserAction)
        {
            string stResult = null;
            string stCmd = string.Empty;
            DbCommand dCmd = null;
            DataSet ds = new DataSet();
            try
            {

                if (UserAction == "EDIT" | UserAction == "ADD" | UserAction == "OVERRIDE")
                {

                    // For sub-product 12 and ADD the text is "SubProduct : 12 ~ -ADD -DONE BY ";
                    // OVERRIDE is labelled -DELETE.
                    string stLogDtls = "SubProduct : " + vSubProdParam.NSUBPRODUCTCODE.ToString().Trim() + " ~ " + ((UserAction == "EDIT") ? "-UPDATE" : ((UserAction == "ADD") ? "-ADD" : "-DELETE")) + " -DONE BY ";

                    string lsCaption = "POA ID Master";
                    int cLogMode = 1878;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(lsCaption, stLogDtls, cLogMode, "LOG", "", "", 0, true, 1);

                    // Both codes go to the procedure as Int32, and firm and financial year come
                    // from the current user.
                    dCmd = dbase.GetStoredProcCommand("PACLIB.UPD_CUSTSUBPROD_DET");
                    dbase.AddInParameter(dCmd, "in_compnum", System.Data.DbType.String, CurrUserObj.FirmNumber);
                    dbase.AddInParameter(dCmd, "in_finYr", System.Data.DbType.String, CurrUserObj.FinancialYear);
                    dbase.AddInParameter(dCmd, "in_subproduct", System.Data.DbType.Int32, vSubProdParam.NSUBPRODUCTCODE);
                    dbase.AddInParameter(dCmd, "in_description", System.Data.DbType.String, vSubProdParam.CPRODUCTDESCRIPTION);
                    dbase.AddInParameter(dCmd, "in_product", System.Data.DbType.Int32, vSubProdParam.NPRODUCTCODE);
                    dbase.AddInParameter(dCmd, "in_icuact", System.Data.DbType.String, vSubProdParam.icuact);

                }

                int iResult = dbase.ExecuteNonQuery(dCmd);
            }
            catch (Exception ex)
            {
                stResult = ex.Message;
            }
            finally
            {
                if (dCmd != null) { dCmd.Dispose(); }
            }
            return stResult;
        }
     
        /// <summary>
        /// Returns the sub-product columns for every OCUSTTAXID row with only one cursor added. As
        /// in getPOAIDDOSDetails, the firm number limits only the bank-branch join.
        /// </summary>
        public DataSet getSubProductDetails()
        {
            DataSet result = new DataSet();

            DbCommand dCmd = null;

            System.Text.StringBuilder stQuery = new System.Text.StringBuilder();

            try
            {

                stQuery.Append(@" select  ocuct.TAID_ID , nsubproductcode , cproductdescription , nproductcode , ");
                stQuery.Append(" coalesce(bl.oname1,bl3.nbranchcode || ' - '" +
                        "  || bl3.cbranchname, bl4.fbank_name)  name , to_char(ocuct.DDPIREFDATE," +
                              " 'DD-Mon-YYYY') ddpidate, ");
                stQuery.Append(" ocuct.CDDPIREFNO, ocuct.CDPACCNUM, ocuct.CPOAREFNO," +
                            " to_char(ocuct.DPOAREFDATE, 'DD-Mon-YYYY') poadate, ocuct.OOWNCODE");
                stQuery.Append(" from OCUSTTAXID ocuct  left outer join branchlink bl3  on bl3.ndpid = ocuct.ndpid ");
                stQuery.Append(" left outer join ddmaster bl4 on bl4.fddid = ocuct.fddid ");
                stQuery.Append(" left outer join bankbranch_link bl on bl.OACCTNO = ocuct.oownCODE and" +
                            " bl.firmnumber = '" + CurrUserObj.FirmNumber + "' ");


                dCmd = dbase.GetSqlStringCommand(stQuery.ToString());
                DBHelper.AddCursor(ref dCmd);
                result = dbase.ExecuteDataSet(dCmd);
            }
            finally
            {
                if (dCmd != null)
                {
                    dCmd.Dispose();
                }
            }
            return result;
        }

    }
}
