/*
 * Assembles and runs Oracle SQL that lists clients together with their UCC_CODE rows, demat
 * holdings, and contact or attribute details, and returns the first result table as a DataTable.
 * The one public method reads integer flags in a fixed order. The bulk email/mobile, commodity
 * trading status and UCC unfreeze cases each build an inline query, while the income, account
 * closure and general cases pass the whole request to a Uccacrossexchange helper. Inline queries
 * run through moDB using the command held in moCmd, and once the method ends the connection in
 * moProc is passed to DBConnection.Kill. Errors left in moProc.gcErrormessage become exceptions,
 * and two helpers escape quoted values and check the date column name that is spliced into the
 * SQL.
 */
namespace DAL
{
    #region NameSpace

    using System;
    using System.Linq;
    using System.Data;
    using Ucc;
    #endregion NameSpace

    public partial class dalUccRegrestartion : DalDispose
    {
        /// <summary>
        /// Returns client rows for the exchange in tcExchcode. A flag counts as set only when it
        /// equals 1. tnBulkemailmobile is tested before tnCommodityItemsTradingstatus, then
        /// tnUnfreezeUccFile, then tnBulkIncome and tnAccountclosure, so when several are 1 only
        /// the first one tested takes effect. For example, bulk email 1 and commodity 1 gives the
        /// bulk email query. Any failure, including an invalid date column name, reaches the caller
        /// as a plain Exception that carries the original message.
        /// </summary>
        public DataTable GetUccClientlist(string tcExchcode, int tnCompulsoryBank, int tnOnlyUnexportedClients, int tnIgnoreInActiveclient, int tnExportOnlyPan, int tnEntireclient, string tcStartClient, string tcEndclient,
            int tnentirebranch, string tcStartBranch, string tcOpeningDatecriteria, bool tlEntireDate, bool tlModifiedDate, DateTime tdStartdate, DateTime tdEnddate, string tcfirmnumber, string tcOperationCode, bool tlCashsegment, bool tlFatca
            , int tnBulkemailmobile, int tnCommodityItemsTradingstatus, int tnBulkIncome, int tnAccountclosure, int tnBulkAddressModification, int tnUnfreezeUccFile)

        {
            // The result handed back. Every branch replaces it, either with the first table of its
            // DataSet or with the helper's table.
            DataTable dtblesttlemntnos = new DataTable();
            string lcmsg = string.Empty;
            DataSet dsQuery = new DataSet();
            // The query building also sits inside this try, so argument checks and database errors
            // both reach the catch and the finally below.
            try
            {
                // Branches either assign a fresh string or append to this empty one, and both give
                // the same text.
                string qry = string.Empty;
                if (tnBulkemailmobile == 1)
                {
                    // The trade exchange code gets a query that reads contact details straight
                    // from the joined client row. Any other exchange gets a version that also
                    // looks up logged old mobile and email values.
                    if (tcExchcode == GlobalVariables.gcTradeexchcode)
                    {
                        // Columns for the export. BIRTHDATE appears once aliased as DOB and once
                        // under its own name, so the returned table carries both.
                        qry = @"SELECT  DISTINCT dptran.orgcode,dptran.BENFICIARYACCOUNT,dptran.EXCH_UCC_CODE,dptran.EXCH_FIRM_NUMBER,dptran.EXCH_OPERATIONCODE,dptran.NAME,";
                        qry = qry + @"UCC_CODE.exch_ref_no,UCC_CODE.Canc_Req_Dt,UCC_CODE.Canc_Rej_Dt,dptran.EXCHANGENEWCODE,";
                        qry = qry + @"DPShare.CMBPID DPID,DPSHARE.BENFICIARYID,DPSHARE.SETTLEMENTNO,dptran.MOBILENO,dptran.EMAIL,dptran.PCODE,dptran.birthdate as DOB,";
                        qry = qry + @"  DPTRAN.HOLDERNAME1,DPTRAN.HOLDERNAME2,DPTRAN.HOLDERNAME3,DPTRAN.MAILADDRESS1,DPTRAN.MAILADDRESS2,DPTRAN.MAILADDRESS3,DPTRAN.PCODE,DPTRAN.BIRTHDATE,dptran.PANGIR ";
                        qry = qry + @"FROM UCC_CODE ";
                        // Here dptran is an inline view, not the table. It holds rows from dpmst
                        // plus rows from tblclient_demat, which uses accno as party_code and blank
                        // strings for the branch and broker columns. UNION drops rows that repeat
                        // exactly across the two sources. The view joins UCC_CODE on both
                        // party_code and settlor, so a UCC row needs a match on both keys.
                        qry = qry + @"INNER JOIN( ";
                        qry = qry + @"SELECT branch_cd, sub_broker, proc_loginname, trans_cat, settlor,party_code,FirmNumber,org_cd orgcode FROM dpmst ";
                        qry = qry + @"UNION ";
                        qry = qry + @"SELECT '' branch_cd, '' sub_broker, '' proc_loginname, '' trans_cat, settlor,accno AS party_code,'' AS FirmNumber,'' orgcode FROM tblclient_demat ";
                        qry = qry + @")dptran on dptran.party_code=UCC_CODE.party_code and dptran.settlor=UCC_CODE.settlor ";
                        // DPShare is also a union, of dpshare and tblClientDemat_Query rows, and
                        // each side is DISTINCT on its own. UNION ALL keeps a row that appears in
                        // both, and the outer DISTINCT then collapses such repeats when all
                        // selected columns agree.
                        qry = qry + @"INNER JOIN (SELECT DISTINCT settlor,party_code,cmbpid,BENFICIARYID,PARENTID,STATUS,SETTLEMENTNO FROM dpshare UNION ALL ";
                        qry = qry + @"SELECT DISTINCT settlor,party_code,cmbpid,BENFICIARYID,PARENTID,STATUS,settlementno FROM tblClientDemat_Query where";
                        // The WHERE on status and DELFLAG belongs only to the second SELECT, so
                        // dpshare rows are not filtered on closure or delete flags. A null DELFLAG
                        // counts as 'N'.
                        qry = qry + @" status<>'CLOSED' AND NVL(DELFLAG,'N') = 'N') DPShare ON dptran.party_code = DPShare.party_code and dpTran.settlor = DPShare.settlor ";
                        // Keeps only active rows (a null active counts as 0 and is dropped)
                        // belonging to the firm read from moProc.gcFirmnumber.
                        qry = qry + @" WHERE dptran.exch_exchange = 'NSE' AND NVL(dptran.active, 0) = 1 and dptran.org_cd='" + moProc.gcFirmnumber + @"'";
                        // The exchange code passes through QuoteLiteral, so a quote inside it
                        // cannot end the SQL literal early.
                        qry = qry + @" and  UCC_CODE.exch_exchange ='" + QuoteLiteral(tcExchcode) + "'";
                        // Excludes rows whose POA_DEMAT is '1', keeps only expiry dates on or
                        // after the fixed literal date, and requires a beneficiary account.
                        qry = qry + @" AND UCC_CODE.FIRM_NUMBER ='" + moProc.gcFirmnumber + @"'  AND NVL(dptran.POA_DEMAT,'0')<>'1'  AND dptran.exch_expiry_dt >= TO_DATE('31/DEC/2049','dd/mon/yyyy')  AND dptran.BENFICIARYACCOUNT IS NOT NULL";
                        // A row qualifies in either of two ways. First, at least one of the three
                        // processed flags is still unset (null counts as unset) and the UCC
                        // operation code is anything but '1'. Second, the email/mobile change flag
                        // is '1'. The two nvl tests reduce to "not equal to 1", because a null
                        // becomes 'N'. Example: all flags processed, operation code '1' and
                        // exchange_EMAIL_MOBILE '1' still qualifies through the second way.
                        qry = qry + @"  AND (((NVL(dptran.DPTRAN_PROCESSED,'N') = 'N' OR NVL(dptran.PROCESS,'N') = 'N' OR NVL(dptran.UCC_PROCESSED,'0') = '0') ";
                        qry = qry + @" AND (nvl(ucc_code.EXCH_OPERATIONCODE, 'N') = 'N' OR nvl(ucc_code.EXCH_OPERATIONCODE, 'N') != '1')) ";
                        qry = qry + @" OR((NVL(dptran.exchange_EMAIL_MOBILE,'0')='1')))";
                        // Clients on hold are skipped: only a hold value that is null or '0'
                        // passes.
                        qry = qry + @" AND (dptran.hold IS NULL OR NVL(dptran.hold, '0') = '0')";
                        // With the entire-branch flag, rows need a branch code that is neither
                        // null nor '0'.
                        if (tnentirebranch == 1)
                        {
                            qry += @" AND (dptran.branch_cd IS NOT NULL)";
                            qry += @" AND NVL(dptran.branch_cd, '0') != '0'";
                        }
                        // With the entire-client flag, any non-null party_code other than '0'
                        // passes. Otherwise the client range below applies.
                        if (tnEntireclient == 1)
                        {
                            qry += @" AND (UCC_CODE.party_code IS NOT NULL)";
                            qry += @" AND NVL(UCC_CODE.party_code, '0') != '0'";
                        }
                        else
                        {
                            // The COLL_LEDGER range is inclusive and compares strings, so the
                            // comparison is lexical: with bounds A1 and A2, A10 falls inside but
                            // A3 does not. A null bound becomes an empty literal, because
                            // concatenating null adds nothing.
                            qry = qry + @" AND  UCC_CODE.COLL_LEDGER >='" + QuoteLiteral(tcStartClient) + @"' ";
                            qry = qry + @" AND  UCC_CODE.COLL_LEDGER <='" + QuoteLiteral(tcEndclient) + @"' ";
                        }
                        // The date filter is added only when the whole date span is not requested.
                        // In that case DateColumnName is called and may throw before any SQL runs.
                        if (tlEntireDate == false)
                        {
                            // Both ends of the range are inclusive. Dates are written with the MMM
                            // pattern, which follows the current thread culture, and Oracle reads
                            // them back with 'mon', so the month abbreviation must be one the
                            // session accepts. to_date yields midnight, so on the end day a column
                            // value with a later time of day falls outside the range.
                            qry = qry + @" AND (UCC_CODE." + DateColumnName(tcOpeningDatecriteria) + @" >= to_date('" + tdStartdate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy') ";
                            qry = qry + @" AND UCC_CODE." + DateColumnName(tcOpeningDatecriteria) + @" <= to_date('" + tdEnddate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy'))";
                        }

                    }
                    else
                    {
                        // For other exchanges the base filters match the trade query, but holder,
                        // address and PAN columns come from x, and the MOB and EMAILID columns may
                        // carry logged old values.
                        qry = qry + @"SELECT  DISTINCT dptran.BENFICIARYACCOUNT,dptran.EXCH_UCC_CODE,dptran.EXCH_FIRM_NUMBER,dptran.EXCH_OPERATIONCODE,dptran.NAME,";
                        qry = qry + @"UCC_CODE.exch_ref_no,UCC_CODE.Canc_Req_Dt,UCC_CODE.Canc_Rej_Dt,dptran.EXCHANGENEWCODE,";
                        qry = qry + @"DPShare.CMBPID DPID,DPSHARE.BENFICIARYID,DPSHARE.SETTLEMENTNO,dptran.MOBILENO,dptran.EMAIL, ";
                        qry = qry + @" x.HOLDERNAME1,x.HOLDERNAME2,x.HOLDERNAME3,x.MAILADDRESS1,x.MAILADDRESS2,x.MAILADDRESS3, x.PCODE,x.BIRTHDATE,x.PANGIR, ";
                        // This scalar subquery finds the email/mobile change log entry for this
                        // instruction. It matches the source and target values against the deleted
                        // and inserted keyword values in either direction and returns
                        // deleted_update_value. Nvl falls back to the current x.MOBILENO when no
                        // entry matches. Oracle raises an error if more than one log row matches,
                        // so the log must hold at most one such row per value pair.
                        qry = qry + @" Nvl((SELECT deleted_update_value oldvalue FROM tbllog_dematinstruction s WHERE s.errcode = '" + DematInserterrorCode.EmailMobilechange + @"' ";
                        qry = qry + @" AND s.matchkey = 'EmailMobileChange'  AND ( ( NVL(A.sourcevalue, 0) = s.deleted_keyword_value AND NVL(A.targetvalue, 0) = s.inserted_keyword_value ) OR ( NVL(A.sourcevalue, 0) = s.inserted_keyword_value AND NVL(A.targetvalue, 0) = s.deleted_keyword_value ) )),x.MOBILENO) MOB, ";
                        // Same lookup as MOB, falling back to x.EMAIL instead.
                        qry = qry + @" Nvl((SELECT deleted_update_value oldvalue FROM tbllog_dematinstruction s WHERE s.errcode = '" + DematInserterrorCode.EmailMobilechange + @"' ";
                        qry = qry + @" AND s.matchkey = 'EmailMobileChange'  AND ( ( NVL(A.sourcevalue, 0) = s.deleted_keyword_value AND NVL(A.targetvalue, 0) = s.inserted_keyword_value ) OR ( NVL(A.sourcevalue, 0) = s.inserted_keyword_value AND NVL(A.targetvalue, 0) = s.deleted_keyword_value ) )),x.EMAIL) EMAILID ";
                        qry = qry + @"FROM UCC_CODE ";
                        qry = qry + @"INNER JOIN( ";
                        qry = qry + @"SELECT branch_cd, sub_broker, proc_loginname, trans_cat, settlor,party_code,FirmNumber,org_cd orgcode FROM dpmst ";
                        qry = qry + @"UNION ";
                        qry = qry + @"SELECT '' branch_cd, '' sub_broker, '' proc_loginname, '' trans_cat, settlor,accno AS party_code,'' AS FirmNumber,'' orgcode FROM tblclient_demat ";
                        qry = qry + @")dptran on dptran.party_code=UCC_CODE.party_code and dptran.settlor=UCC_CODE.settlor ";
                        // x stacks dptran and tblclient_demat with select *. This requires both
                        // tables to have the same column count and compatible types in the same
                        // order, and UNION ALL keeps duplicates.
                        qry = qry + @" inner join( select * from dptran ";
                        qry = qry + @" union all ";
                        qry = qry + @" select * from tblclient_demat ";
                        qry = qry + @"  )X ON X.party_code=UCC_CODE.party_code and x.settlor=UCC_CODE.settlor ";
                        // The left joins keep UCC rows that have no demat instruction. For those
                        // rows A.sourcevalue and A.targetvalue are null, and NVL turns them into 0
                        // for the log lookup.
                        qry = qry + @" LEFT JOIN tbldematinstruction a ON a.dematid = UCC_CODE.guid ";
                        qry = qry + @" LEFT JOIN tbldematinstruction t ON t.guid = a.parentguid ";
                        qry = qry + @"INNER JOIN (SELECT DISTINCT settlor,party_code,cmbpid,BENFICIARYID,PARENTID,STATUS,SETTLEMENTNO FROM dpshare UNION ALL ";
                        qry = qry + @"SELECT DISTINCT settlor,party_code,cmbpid,BENFICIARYID,PARENTID,STATUS,settlementno FROM tblClientDemat_Query";
                        qry = qry + @" WHERE status<>'CLOSED' AND NVL(DELFLAG,'N') = 'N') DPShare ON dptran.party_code = DPShare.party_code and dpTran.settlor = DPShare.settlor ";
                        qry = qry + @" WHERE dptran.exch_exchange = 'NSE' AND NVL(dptran.active, 0) = 1 and dptran.org_cd='" + moProc.gcFirmnumber + @"'";
                        qry = qry + @" and  UCC_CODE.exch_exchange ='" + QuoteLiteral(tcExchcode) + "'";
                        qry = qry + @" AND UCC_CODE.FIRM_NUMBER ='" + moProc.gcFirmnumber + @"' AND NVL(dptran.POA_DEMAT,'0')<>'1' and dptran.BENFICIARYACCOUNT is not null AND dptran.exch_expiry_dt >= TO_DATE('31/DEC/2049','dd/mon/yyyy')";
                        qry = qry + @" AND (((NVL(dptran.DPTRAN_PROCESSED,'N') = 'N' OR NVL(dptran.PROCESS,'N') = 'N' OR NVL(dptran.UCC_PROCESSED,'0') = '0') ";
                        qry = qry + @" AND (nvl(ucc_code.EXCH_OPERATIONCODE, 'N') = 'N' OR nvl(ucc_code.EXCH_OPERATIONCODE, 'N') != '1')) ";
                        qry = qry + @" OR((NVL(dptran.exchange_EMAIL_MOBILE,'0')='1')))";
                        qry = qry + @" AND (dptran.hold IS NULL OR NVL(dptran.hold, '0') = '0')";
                        if (tnentirebranch == 1)
                        {
                            qry += @" AND (dptran.branch_cd IS NOT NULL)";
                            qry += @" AND NVL(dptran.branch_cd, '0') != '0'";
                        }
                        if (tnEntireclient == 1)
                        {
                            qry += @" AND (UCC_CODE.party_code IS NOT NULL)";
                            qry += @" AND NVL(UCC_CODE.party_code, '0') != '0'";
                        }
                        else
                        {
                            qry = qry + @" AND  UCC_CODE.COLL_LEDGER >='" + QuoteLiteral(tcStartClient) + @"' ";
                            qry = qry + @" AND  UCC_CODE.COLL_LEDGER <='" + QuoteLiteral(tcEndclient) + @"' ";
                        }
                        // This variant lists only clients that already carry an exchange UCC code
                        // (not null, not 'XXX', not '0'), an exchange firm number other than '0',
                        // and an operation code that is null or '0'.
                        qry += @" AND NVL(UCC_CODE.EXCH_UCC_CODE,'XXX') <> 'XXX' AND NVL(UCC_CODE.EXCH_UCC_CODE,'0') <> '0'";
                        qry += @" AND UCC_CODE.EXCH_FIRM_NUMBER IS NOT NULL AND NVL(UCC_CODE.EXCH_FIRM_NUMBER,'0') <> '0'";
                        qry += @"  AND NVL(UCC_CODE.EXCH_OPERATIONCODE,'0') = '0'";
                    }
                    // The built string becomes the command in moCmd, which is shared with the rest
                    // of the class, and the cursor named cur_result is registered on it before
                    // execution.
                    moCmd = moDB.GetSqlStringCommand(qry);
                    DBHelper.AddCursor(ref moCmd, "cur_result");
                    dsQuery = moDB.ExecuteDataSet(moCmd);
                    // Only the first table is kept. If the DataSet comes back with no tables,
                    // Tables[0] throws and the catch rethrows it.
                    dtblesttlemntnos = dsQuery.Tables[0];
                }
                else if (tnCommodityItemsTradingstatus == 1)
                {
                    // Commodity status has one variant for the trade exchange code and one for the
                    // derivative exchange code.
                    if (tcExchcode == GlobalVariables.gcTradeexchcode)
                    {
                        qry = @"SELECT  DISTINCT dptran.orgcode,dptran.BENFICIARYACCOUNT,dptran.EXCH_UCC_CODE,dptran.EXCH_FIRM_NUMBER,dptran.EXCH_OPERATIONCODE,dptran.NAME,";
                        qry = qry + @"UCC_CODE.exch_ref_no,UCC_CODE.Canc_Req_Dt,UCC_CODE.Canc_Rej_Dt,dptran.EXCHANGENEWCODE,";
                        qry = qry + @"DPShare.CMBPID DPID,DPSHARE.BENFICIARYID,DPSHARE.SETTLEMENTNO,dptran.MOBILENO,dptran.EMAIL,dptran.PCODE,dptran.birthdate as DOB,";
                        qry = qry + @"  DPTRAN.HOLDERNAME1,DPTRAN.HOLDERNAME2,DPTRAN.HOLDERNAME3,DPTRAN.MAILADDRESS1,DPTRAN.MAILADDRESS2,DPTRAN.MAILADDRESS3,DPTRAN.PCODE,DPTRAN.BIRTHDATE,dptran.PANGIR ";
                        // Adds client category, occupation, income, KYC and commodity upload
                        // columns on top of the bulk email column set.
                        qry = qry + @" ,DPTRAN.CLIENT_CATEGORY,DPTRAN.CLIENTTYPE,DPTRAN.OCCUPATION,DPTRAN.INCOME_RANGE,DPTRAN.INCOME_RANGE_VALID_DT,DPTRAN.EXCH_INC_RNG_UPLD_DT,DPTRAN.ACTIVESINCE,DPTRAN.PAN_VALIDATION,DPTRAN.KRA_STATUS,DPTRAN.KYCMODE,";
                        qry = qry + @"DPTRAN.REMOTELY_OPERABLE,DPTRAN.HOLD,UCC_CODE.COMMODITY_ATTRIBUTE,UCC_CODE.COMMODITY_UPLD_STATUS ";
                        qry = qry + @"FROM UCC_CODE ";
                        qry = qry + @"INNER JOIN( ";
                        qry = qry + @"SELECT branch_cd, sub_broker, proc_loginname, trans_cat, settlor,party_code,FirmNumber,org_cd orgcode FROM dpmst ";
                        qry = qry + @"UNION ";
                        qry = qry + @"SELECT '' branch_cd, '' sub_broker, '' proc_loginname, '' trans_cat, settlor,accno AS party_code,'' AS FirmNumber,'' orgcode FROM tblclient_demat ";
                        qry = qry + @")dptran on dptran.party_code=UCC_CODE.party_code and dptran.settlor=UCC_CODE.settlor ";
                        qry = qry + @"INNER JOIN (SELECT DISTINCT settlor,party_code,cmbpid,BENFICIARYID,PARENTID,STATUS,SETTLEMENTNO FROM dpshare UNION ALL ";
                        qry = qry + @"SELECT DISTINCT settlor,party_code,cmbpid,BENFICIARYID,PARENTID,STATUS,settlementno FROM tblClientDemat_Query where";
                        qry = qry + @" status<>'CLOSED' AND NVL(DELFLAG,'N') = 'N') DPShare ON dptran.party_code = DPShare.party_code and dpTran.settlor = DPShare.settlor ";
                        qry = qry + @" WHERE dptran.exch_exchange = 'NSE' AND NVL(dptran.active, 0) = 1 and dptran.org_cd='" + moProc.gcFirmnumber + @"'";
                        qry = qry + @" and  UCC_CODE.exch_exchange ='" + QuoteLiteral(tcExchcode) + "'";
                        qry = qry + @" AND UCC_CODE.FIRM_NUMBER ='" + moProc.gcFirmnumber + @"'  AND NVL(dptran.POA_DEMAT,'0')<>'1'  AND dptran.exch_expiry_dt >= TO_DATE('31/DEC/2049','dd/mon/yyyy')  AND dptran.BENFICIARYACCOUNT IS NOT NULL";
                        qry = qry + @"  AND (((NVL(dptran.DPTRAN_PROCESSED,'N') = 'N' OR NVL(dptran.PROCESS,'N') = 'N' OR NVL(dptran.UCC_PROCESSED,'0') = '0') ";
                        qry = qry + @" AND (nvl(ucc_code.EXCH_OPERATIONCODE, 'N') = 'N' OR nvl(ucc_code.EXCH_OPERATIONCODE, 'N') != '1')) ";
                        // The second way to qualify is a commodity upload status that is null or
                        // '0', in place of the email/mobile flag.
                        qry = qry + @" OR((NVL(UCC_CODE.commodity_upld_status,'0')='0')))";
                        qry = qry + @" AND (dptran.hold IS NULL OR NVL(dptran.hold, '0') = '0')";
                        if (tnentirebranch == 1)
                        {
                            qry += @" AND (dptran.branch_cd IS NOT NULL)";
                            qry += @" AND NVL(dptran.branch_cd, '0') != '0'";
                        }
                        if (tnEntireclient == 1)
                        {
                            qry += @" AND (UCC_CODE.party_code IS NOT NULL)";
                            qry += @" AND NVL(UCC_CODE.party_code, '0') != '0'";
                        }
                        else
                        {
                            qry = qry + @" AND  UCC_CODE.COLL_LEDGER >='" + QuoteLiteral(tcStartClient) + @"' ";
                            qry = qry + @" AND  UCC_CODE.COLL_LEDGER <='" + QuoteLiteral(tcEndclient) + @"' ";
                        }
                        if (tlEntireDate == false)
                        {
                            qry = qry + @" AND (UCC_CODE." + DateColumnName(tcOpeningDatecriteria) + @" >= to_date('" + tdStartdate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy') ";
                            qry = qry + @" AND UCC_CODE." + DateColumnName(tcOpeningDatecriteria) + @" <= to_date('" + tdEnddate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy'))";
                        }
                        // Because this test is added after the OR group, it also applies to rows
                        // that qualified only by commodity status. A row with status '0' but
                        // operation code '1' is dropped.
                        qry += @" AND NVL(UCC_CODE.EXCH_OPERATIONCODE,'0') = '0'";
                        moCmd = moDB.GetSqlStringCommand(qry);
                        DBHelper.AddCursor(ref moCmd, "cur_result");
                        dsQuery = moDB.ExecuteDataSet(moCmd);
                        dtblesttlemntnos = dsQuery.Tables[0];
                    }
                    else
                    {
                        if (tcExchcode == GlobalVariables.gcDerivativeexchcode)
                        {
                            // Same column set as the trade commodity query.
                            qry = qry + @"SELECT  DISTINCT dptran.orgcode,dptran.BENFICIARYACCOUNT,dptran.EXCH_UCC_CODE,dptran.EXCH_FIRM_NUMBER,dptran.EXCH_OPERATIONCODE,dptran.NAME,";
                            qry = qry + @"UCC_CODE.exch_ref_no,UCC_CODE.Canc_Req_Dt,UCC_CODE.Canc_Rej_Dt,dptran.EXCHANGENEWCODE,";
                            qry = qry + @"DPShare.CMBPID DPID,DPSHARE.BENFICIARYID,DPSHARE.SETTLEMENTNO,dptran.MOBILENO,dptran.EMAIL,dptran.PCODE,dptran.birthdate as DOB,";
                            qry = qry + @"  DPTRAN.HOLDERNAME1,DPTRAN.HOLDERNAME2,DPTRAN.HOLDERNAME3,DPTRAN.MAILADDRESS1,DPTRAN.MAILADDRESS2,DPTRAN.MAILADDRESS3,DPTRAN.PCODE,DPTRAN.BIRTHDATE,dptran.PANGIR ";
                            qry = qry + @" ,DPTRAN.CLIENT_CATEGORY,DPTRAN.CLIENTTYPE,DPTRAN.OCCUPATION,DPTRAN.INCOME_RANGE,DPTRAN.INCOME_RANGE_VALID_DT,DPTRAN.EXCH_INC_RNG_UPLD_DT,DPTRAN.ACTIVESINCE,DPTRAN.PAN_VALIDATION,DPTRAN.KRA_STATUS,DPTRAN.KYCMODE,";
                            qry = qry + @"DPTRAN.REMOTELY_OPERABLE,DPTRAN.HOLD,UCC_CODE.COMMODITY_ATTRIBUTE,UCC_CODE.COMMODITY_UPLD_STATUS ";
                            qry = qry + @"FROM UCC_CODE ";
                            qry = qry + @"INNER JOIN( ";
                            qry = qry + @"SELECT branch_cd, sub_broker, proc_loginname, trans_cat, settlor,party_code,FirmNumber,org_cd orgcode FROM dpmst ";
                            qry = qry + @"UNION ";
                            qry = qry + @"SELECT '' branch_cd, '' sub_broker, '' proc_loginname, '' trans_cat, settlor,accno AS party_code,'' AS FirmNumber,'' orgcode FROM tblclient_demat ";
                            qry = qry + @")dptran on dptran.party_code=UCC_CODE.party_code and dptran.settlor=UCC_CODE.settlor ";
                            qry = qry + @"INNER JOIN (SELECT DISTINCT settlor,party_code,cmbpid,BENFICIARYID,PARENTID,STATUS,SETTLEMENTNO FROM dpshare UNION ALL ";
                            qry = qry + @"SELECT DISTINCT settlor,party_code,cmbpid,BENFICIARYID,PARENTID,STATUS,settlementno FROM tblClientDemat_Query where";
                            qry = qry + @" status<>'CLOSED' AND NVL(DELFLAG,'N') = 'N') DPShare ON dptran.party_code = DPShare.party_code and dpTran.settlor = DPShare.settlor ";
                            qry = qry + @" WHERE dptran.exch_exchange = 'NSE' AND NVL(dptran.active, 0) = 1 and dptran.org_cd='" + moProc.gcFirmnumber + @"'";
                            qry = qry + @" and  UCC_CODE.exch_exchange ='" + QuoteLiteral(tcExchcode) + "'";
                            qry = qry + @" AND UCC_CODE.FIRM_NUMBER ='" + moProc.gcFirmnumber + @"'  AND NVL(dptran.POA_DEMAT,'0')<>'1'  AND dptran.exch_expiry_dt >= TO_DATE('31/DEC/2049','dd/mon/yyyy')  AND dptran.BENFICIARYACCOUNT IS NOT NULL";
                            // The grouping differs from the trade variant. A row qualifies when
                            // any processed flag is unset, whatever its operation code, or when
                            // commodity status and operation code are both null or '0'.
                            qry = qry + @"  AND ((NVL(dptran.DPTRAN_PROCESSED,'N') = 'N' OR NVL(dptran.PROCESS,'N') = 'N' OR NVL(dptran.UCC_PROCESSED,'0') = '0')";
                            qry = qry + @" OR((NVL(UCC_CODE.commodity_upld_status,'0')='0')AND NVL(UCC_CODE.EXCH_OPERATIONCODE,'0') = '0'))";
                            qry = qry + @" AND (dptran.hold IS NULL OR NVL(dptran.hold, '0') = '0')";
                            if (tnentirebranch == 1)
                            {
                                qry += @" AND (dptran.branch_cd IS NOT NULL)";
                                qry += @" AND NVL(dptran.branch_cd, '0') != '0'";
                            }
                            if (tnEntireclient == 1)
                            {
                                qry += @" AND (UCC_CODE.party_code IS NOT NULL)";
                                qry += @" AND NVL(UCC_CODE.party_code, '0') != '0'";
                            }
                            else
                            {
                                qry = qry + @" AND  UCC_CODE.COLL_LEDGER >='" + QuoteLiteral(tcStartClient) + @"' ";
                                qry = qry + @" AND  UCC_CODE.COLL_LEDGER <='" + QuoteLiteral(tcEndclient) + @"' ";
                            }
                            if (tlEntireDate == false)
                            {
                                qry = qry + @" AND (UCC_CODE." + DateColumnName(tcOpeningDatecriteria) + @" >= to_date('" + tdStartdate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy') ";
                                qry = qry + @" AND UCC_CODE." + DateColumnName(tcOpeningDatecriteria) + @" <= to_date('" + tdEnddate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy'))";
                            }
                            // This final test requires an operation code that is null or '0' on
                            // every row, so it also narrows the first way above: an unprocessed
                            // row with operation code '1' is excluded.
                            qry += @" AND NVL(UCC_CODE.EXCH_OPERATIONCODE,'0') = '0'";
                        }
                    }
                    // Executes the query built in this branch and keeps its first table.
                    moCmd = moDB.GetSqlStringCommand(qry);
                    DBHelper.AddCursor(ref moCmd, "cur_result");
                    dsQuery = moDB.ExecuteDataSet(moCmd);
                    dtblesttlemntnos = dsQuery.Tables[0];
                }
                else if (tnUnfreezeUccFile == 1)
                {
                    // The unfreeze list returns UCC_CODE address, nominee, POA and pledge columns
                    // along with client names and trading account numbers.
                    qry = @"SELECT   ";
                    qry += @"dptran.name Name,";
                    qry += @"dptran.branch_cd,";
                    qry += @"dptran.party_code,";
                    qry += @"dptran.sub_broker,";
                    qry += @"UCC_CODE.ucc_id,";
                    qry += @"ucc_code.FIRM_NUMBER ,";
                    qry += @"UCC_CODE.EXCH_REF_NO,";
                    qry += @"UCC_CODE.canc_req_dt,";
                    qry += @"UCC_CODE.canc_rej_dt,";
                    qry += @"UCC_CODE.exch_ref_no,";
                    qry += @"UCC_CODE.exch_firm_number,";
                    qry += @"UCC_CODE.remarks,";
                    qry += @"UCC_CODE.exch_exchange,";
                    qry += @"UCC_CODE.exch_ucc_code ,";
                    qry += @"UCC_CODE.mapped_ucc_code ,";
                    qry += @"UCC_CODE.mapped_status ,";
                    qry += @"UCC_CODE.exch_status,";
                    qry += @"UCC_CODE.exch_operationcode ,";
                    qry += @"UCC_CODE.MAIL_FIRSTNAME,";
                    qry += @"UCC_CODE.MAIL_ADDLRESS1,";
                    qry += @"UCC_CODE.MAIL_ADDLRESS2,";
                    qry += @"UCC_CODE.MAIL_ADDLRESS3,";
                    qry += @"UCC_CODE.MAIL_CITY,";
                    qry += @"UCC_CODE.MAIL_STATE,";
                    qry += @"UCC_CODE.MAIL_COUNTRY,";
                    qry += @"UCC_CODE.MAIL_PINCODE,";
                    qry += @"UCC_CODE.PAN_INCOME_PROOF,";
                    qry += @"UCC_CODE.NET_WORTH,";
                    qry += @"UCC_CODE.NET_WORTH_DATE,";
                    qry += @"UCC_CODE.PLEDGE_MODE,";
                    qry += @"UCC_CODE.PLEDGE_TYPE,";
                    qry += @"dptran.PAN_GIR_NO,";
                    qry += @"UCC_CODE.nom_name1,";
                    qry += @"UCC_CODE.nom_relation1, ";
                    qry += @"UCC_CODE.nom_percent1,";
                    qry += @"UCC_CODE.nom_optional_email1 ,";
                    qry += @"UCC_CODE.nom_optional_mobile1,";
                    qry += @"UCC_CODE.nom_gurdian_pan1,";
                    qry += @"UCC_CODE.nom_address1,";
                    qry += @"UCC_CODE.nom_state1,";
                    qry += @"UCC_CODE.nom_city1,";
                    qry += @"UCC_CODE.nom_country1,";
                    qry += @"UCC_CODE.nom_pincode1,";
                    qry += @"UCC_CODE.nom_active_from1,";
                    qry += @"UCC_CODE.nom_active_to1,";
                    qry += @"UCC_CODE.poa_ind,";
                    qry += @"UCC_CODE.poa_dp,";
                    qry += @"UCC_CODE.poa_party_code ,";
                    qry += @"UCC_CODE.poa_exch,";
                    qry += @"UCC_CODE.poa_cdsl_poa_flag ,";
                    qry += @"UCC_CODE.links,";
                    qry += @"UCC_CODE.branch_gst_state,";
                    qry += @"dptran.TRADING_ACCNTNO1,";
                    qry += @"dptran.TRADING_ACCNTNO2";
                    // This DPTRAN view differs from the other branches. It takes dptran rows
                    // filtered by firm and exchange, plus tblclient_demat rows filtered by firm
                    // only. The tblclient_demat rows fill settlement, processed flags and active
                    // with constants, and use ACCNO as both party_code and TRADING_ACCNTNO1.
                    qry += @" FROM   ( ";
                    qry += @" SELECT party_code, name, branch_cd, sub_broker,SETTLEMENTNO, dptran.remarks, ";
                    qry += @" exch_exchange, exch_ucc_code, exch_firm_number, exch_operationcode,pangir, ";
                    qry += @" dptran.process,dptran.dptran_processed, dptran.ucc_processed,active, ";
                    qry += @" pangir nom_gurdian_pan1,NVL (poa_ind, 0) poa_ind,poa_name,poa_dp,poa_exchange,";
                    qry += @" settlor, TRADING_ACCNTNO1 , TRADING_ACCNTNO2 from dptran where org_cd = '" + moProc.gcFirmnumber + @"'";
                    qry += @" and  exch_exchange= '" + QuoteLiteral(tcExchcode) + @"'";
                    qry += @"  UNION  ";
                    qry += @" SELECT accno party_code, name, branch_cd, sub_broker, '000' SETTLEMENTNO,";
                    qry += @" remarks,exch_exchange,";
                    qry += @" exch_ucc_code,exch_firm_number,exch_operationcode,pangir, 'N' PROCESS, ";
                    qry += @" 'N' dptran_processed, '0' ucc_processed,1 active,pangir nom_gurdian_pan1, NVL (poa_ind, 0) poa_ind,poa_name,poa_dp,poa_exchange, ";
                    qry += @" settlor,ACCNO TRADING_ACCNTNO1,'' TRADING_ACCNTNO2 from tblclient_demat WHERE org_cd = '" + moProc.gcFirmnumber + @"') DPTRAN  ";
                    // The view is joined to ucc_code on party_code and settlor.
                    qry += @" INNER JOIN ucc_code  ";
                    qry += @" ON     dptran.party_code = ucc_code.party_code ";
                    qry += @" AND (dptran.settlor = ucc_code.settlor OR dptran.settlor='0000000000000000' or dptran.settlor=ucc_code.settlor)";
                    qry += @" WHERE   dptran.org_cd = ucc_code.firm_number ";
                    qry += @" AND  ucc_code.firm_number = '" + moProc.gcFirmnumber + @"'";
                    qry += @" AND  ucc_code.exch_exchange = '" + QuoteLiteral(tcExchcode) + @"'";
                    // This branch always applies the date range, on exch_processed_dt_kra,
                    // regardless of tlEntireDate and tcOpeningDatecriteria. Both ends are
                    // inclusive.
                    qry += @" AND    (ucc_code.exch_processed_dt_kra >= ";
                    qry += @" to_date('" + tdStartdate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy') ";
                    qry += @" AND ucc_code.exch_processed_dt_kra <= ";
                    qry += @" to_date('" + tdEnddate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy') )";
                    // Keeps only UCC rows whose guid has a matching tblackstatus record. That
                    // record must be a child (parentguid not '0'), marked for UCC registration
                    // with one of the two listed transaction codes, accepted, unchecked,
                    // exchange-processed with exchange status '1', and open-ended or ending on the
                    // fixed literal date.
                    qry += @" AND ucc_code.guid IN  ( ";
                    qry += @" SELECT guid ";
                    qry += @" FROM   tblackstatus ";
                    qry += @" WHERE  ";
                    qry += @" parentguid !='0' ";
                    qry += @" AND sebi_action      IN ('UCC REGISTER') ";
                    qry += @" AND ( effective_to   ='31/DEC/2049' or effective_to IS NULL)";
                    qry += @" AND trans_code       IN ('FS0105','FS0005') ";
                    qry += @" AND order_status     = 'A'";
                    qry += @" AND checkstatus      = '0'";
                    qry += @" AND exch_processed   = '1' ";
                    qry += @" AND exch_status      = '1'  )";
                    qry += @" join ";
                    // Demat rows from dpshare and tblClientDemat_Query are combined with UNION,
                    // which removes exact duplicates across the two.
                    qry += @"(SELECT BENFICIARYACCOUNT, BENFICIARYID, CMBPID, DESCRIPTION, GUID, Header_filename, HOLDERNAME1, HOLDERNAME2, HOLDERNAME3, Header_fh_seq_no, " +
                        "Header_record_type, HOLDERCATEGORY, Header_impd_version_number, ISSUERSPONSORID, PARENTID, REJECTED_STATUS, RESPONSEDATE, " +
                        "Rejection_Reason, Rejection_Reason_code, SETTLEMENTNO, SPONSORTYPE, Header_sta_suspense_account_number, STATUS, TRANSACTIONDATE, " +
                        "UPLOADNO, UPLOADNO1, TRANSACTIONNO, FieldSeperator, Verify, CLIENT_ACCOUNT_ERROR_CODE, AddtionalHeaderFiller, Header_shnext_suspense_account_number, " +
                        "Header_suspense_account_status, NOMINE1_ARR_GRD_NAME, NOMINE1_PERCENTAGE, NOMINE1_RELATIONSHIP, NOMINE2_ARR_GRD_NAME, NOMINE2_PERCENTAGE, NOMINE2_RELATIONSHIP, NOMINE3_ARR_GRD_NAME, NOMINE3_PERCENTAGE, NOMINE3_RELATIONSHIP, PAN_ARR_GRD_VERIFIED, PAN_ARR_GRD_VERIFICATION_DATE, REMOTELYOPERABLE FROM dpshare UNION SELECT BENFICIARYACCOUNT, BENFICIARYID, CMBPID, DESCRIPTION, GUID, Header_filename, HOLDERNAME1, HOLDERNAME2, HOLDERNAME3, Header_fh_seq_no, " +
                        "Header_record_type, HOLDERCATEGORY, Header_impd_version_number, ISSUERSPONSORID, PARENTID, REJECTED_STATUS, RESPONSEDATE, " +
                        "Rejection_Reason, Rejection_Reason_code, SETTLEMENTNO, SPONSORTYPE, Header_sta_suspense_account_number, STATUS, TRANSACTIONDATE, " +
                        "UPLOADNO, UPLOADNO1, TRANSACTIONNO, FieldSeperator, Verify, CLIENT_ACCOUNT_ERROR_CODE, AddtionalHeaderFiller, Header_shnext_suspense_account_number, " +
                        "Header_suspense_account_status, NOMINE1_ARR_GRD_NAME, NOMINE1_PERCENTAGE, NOMINE1_RELATIONSHIP, NOMINE2_ARR_GRD_NAME, NOMINE2_PERCENTAGE, NOMINE2_RELATIONSHIP, NOMINE3_ARR_GRD_NAME, NOMINE3_PERCENTAGE, NOMINE3_RELATIONSHIP, PAN_ARR_GRD_VERIFIED, PAN_ARR_GRD_VERIFICATION_DATE, REMOTELYOPERABLE FROM tblClientDemat_Query ";
                    // These conditions apply only to the tblClientDemat_Query side of the union. A
                    // null delflag counts as not deleted.
                    qry += @" WHERE benficiaryaccount IS NOT NULL ";
                    qry += @" AND ( delflag = 'N' OR delflag IS NULL ));	";
                    moCmd = moDB.GetSqlStringCommand(qry);
                    DBHelper.AddCursor(ref moCmd, "cur_result");
                    dsQuery = moDB.ExecuteDataSet(moCmd);
                    dtblesttlemntnos = dsQuery.Tables[0];
                }
                else
                {
                    // The three remaining cases share one helper. That helper reports failure
                    // through moProc.gcErrormessage, not by throwing, so the message must be
                    // read after the call.
                    Uccacrossexchange Objuccexchange = new Uccacrossexchange();

                    // The income list is tried first, then account closure, then the general UCC
                    // list. Each call receives moProc, so it works with the same object whose
                    // error field is read afterwards.
                    if (tnBulkIncome == 1)
                    {
                        dtblesttlemntnos = Objuccexchange.getIncomeClientList(moProc
                                                       , tcExchcode
                                                       , tnEntireclient
                                                       , tcStartClient
                                                       , tcEndclient
                                                       , tnentirebranch
                                                       , tcStartBranch
                                                       , tcOpeningDatecriteria
                                                       , tlEntireDate
                                                       , tlModifiedDate
                                                       , tdStartdate
                                                       , tdEnddate
                                                       , tcfirmnumber);
                    }
                    else if (tnAccountclosure == 1)
                    {
                        // The closure list takes only the client, branch, firm and date-range
                        // arguments.
                        dtblesttlemntnos = Objuccexchange.getCloseClientList(moProc, tcExchcode, tnEntireclient, tcStartClient, tcEndclient, tnentirebranch, tcStartBranch, tcfirmnumber, tdStartdate, tdEnddate, tlEntireDate);
                    }
                    else
                    {
                        // General case: all the filter arguments are passed through unchanged.
                        dtblesttlemntnos = Objuccexchange.getUCCclientList(moProc
                                                       , tcExchcode
                                                       , tnCompulsoryBank
                                                       , tnOnlyUnexportedClients
                                                       , tnIgnoreInActiveclient
                                                       , tnExportOnlyPan
                                                       , tnEntireclient
                                                       , tcStartClient
                                                       , tcEndclient
                                                       , tnentirebranch
                                                       , tcStartBranch
                                                       , tcOpeningDatecriteria
                                                       , tlEntireDate
                                                       , tlModifiedDate
                                                       , tdStartdate
                                                       , tdEnddate
                                                       , tcfirmnumber
                                                       , tcOperationCode
                                                       , tlCashsegment
                                                       , tlFatca);
                    }
                    // The message is read before Dispose and before the check, so the helper is
                    // released whether or not it reported an error.
                    lcmsg = moProc.gcErrormessage;
                    Objuccexchange.Dispose();
                    Objuccexchange = null;
                    if (ErrorHelper.HasError(lcmsg))
                        throw new Exception(lcmsg);
                }
                // For the inline-query branches this is the only check of gcErrormessage. A
                // message left there becomes an exception even though a table was returned.
                lcmsg = moProc.gcErrormessage;
                if (ErrorHelper.HasError(lcmsg))
                    throw new Exception(lcmsg);
                // The value is returned before the finally runs. The table stays usable after the
                // connection is killed because the DataSet has already been filled.
                return dtblesttlemntnos;
            }
            catch (Exception lnex)
            {
                // Callers receive a plain Exception with only the message; the original exception
                // type and stack trace are not passed on. The finally block still runs.
                throw new Exception(lnex.Message);
            }
            finally
            {
                // Runs on success and on failure, so the connection held in moProc is always
                // closed after each call.
                DBConnection.Kill(moProc);
            }
        }

        /// <summary>
        /// Doubles every single quote so that a value stays inside one SQL string literal: AB'C
        /// becomes AB''C. A null value is returned as null.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Checks the column name that the date filters splice into the SQL as an identifier, where
        /// quoting cannot be used.
        /// </summary>
        private static string DateColumnName(string name)
        {
            // Null is treated as empty and surrounding spaces are removed, so ' OPEN_DT ' yields
            // OPEN_DT.
            string lcName = name == null ? string.Empty : name.Trim();
            // Rejects an empty name, or any character other than a letter, digit, underscore,
            // dollar or hash: OPEN-DT or a name with a space throws. char.IsLetterOrDigit also
            // accepts non-ASCII letters. The exception is raised inside the caller's try, so it
            // reaches the outside as a plain Exception with this message.
            if (lcName.Length == 0 || !lcName.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#'))
                throw new ArgumentException("Invalid date column name.", "tcOpeningDatecriteria");
            return lcName;
        }
    }
}
