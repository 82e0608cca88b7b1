/*
 * Lists clients through financestmt, reads signed per-customer settlement figures with a four-part
 * SQL UNION, and runs the unregistered sub-broker save through cashjournal. The constructor
 * prepares one Ldcommon.ldclasslibrary connection object for the current user, and every method
 * works through it. Failures come back in the object's gcErrormessage field rather than as
 * exceptions, and each method turns any text there into an exception. Only the save passes the
 * connection object to DBConnection.Kill afterwards.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public class dalUnregisteredSubBrok
    {
        private Database Mdatabase;
        /// <summary>
        /// Holds the last error text copied from locpublic. Any value that ErrorHelper.HasError
        /// accepts as an error is rethrown as an exception.
        /// </summary>
        private string gcErrormessage;
        private modUser _currUserObj;
        /// <summary>
        /// Connection and query helper shared by every method. The constructor prepares it with
        /// DBConnection.Initconnection, and its gcErrormessage field is how library calls report
        /// failure.
        /// </summary>
        private Ldcommon.ldclasslibrary locpublic = null;
        private DbCommand cmdMaster = null;
        private DataSet resultSet = null;
        /// <summary>
        /// A second library instance that is not passed to Initconnection. Its only use is as an
        /// argument to cashjournal.Unregisteredsubbroker, next to locpublic.
        /// </summary>
        Ldcommon.ldclasslibrary ldMaster = null;
        public dalUnregisteredSubBrok(modUser vCurrUserObj)
        {

            CurrUserObj = vCurrUserObj;
            locpublic = new Ldcommon.ldclasslibrary();
            ldMaster = new Ldcommon.ldclasslibrary();
            // Must run before any method uses locpublic, which is why it happens in the
            // constructor.
            string Gcerror = DBConnection.Initconnection(CurrUserObj, locpublic, "");
            Mdatabase = DBHelper.GetDatabase(CurrUserObj);

        }

        private modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }

        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid,
                                                        string tcDbfalias,
                                                        string OrderCriteria,
                                                        string tcMainstring,
                                                        string tcSubstring,
                                                        string tcBackend
                                                      )
        {
            // The listing itself is done by financestmt using locpublic, and failure is reported
            // through locpublic.gcErrormessage, which is checked next. Unlike the save, this
            // method does not pass locpublic to DBConnection.Kill.
            financialstatement.financestmt financestmtobj = new financialstatement.financestmt();
            System.Data.DataTable dtResult = financestmtobj.getClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, OrderCriteria, tcMainstring, tcSubstring, tcBackend, locpublic);
            string errmsg = locpublic.gcErrormessage;

            if (ErrorHelper.HasError(errmsg))
            {
                throw new Exception(errmsg);
            }
            return dtResult;
        }

        public DataTable getUnregisteredSubBrok(string Clientcode, DateTime ldStartDate, DateTime ldEndDate)
        {
            string Gcerror = string.Empty;
            DataTable dtResult = new DataTable();
            string selstr = string.Empty;
            try
            {

                dalLDClassLibrary DALObj = new dalLDClassLibrary(CurrUserObj);
                string _userid = Common.Repdispp1;
                // Clientcode and the two dates appear only in this log text. The query below is
                // narrowed by firm number, its fixed conditions and the operator filter, not by
                // client or date.
                DALObj.OptionHistory(_userid, " set default date,Clientcode = " + Clientcode + ",ldStartDate = " + ldStartDate.ToString("dd/MM/yyyy") + ",ldEndDate = " + ldEndDate.ToString("dd/MM/yyyy") + "", 1479, Common.MNUCASHTRANSFERS, "", "", 0, true);

                // Branch one covers settlement rows with a sub product code, BUY_SELL 1 or 2, and
                // a non-empty sub_cust_id. Each NZ column signs its value by BUY_SELL: quantity
                // 100 gives NZQTY 100 when BUY_SELL is 1, and 0 - 100 = -100 when it is 2. In this
                // branch only, NZBROKAMT adds OtherBrokerage to Brokamt.
                selstr = selstr + " SELECT contractsettlement.custcode, cmt_tm_transaction_info.sub_cust_id, contractsettlement.symbol,";
                selstr = selstr + " ((IIF(BUY_SELL=1,quantity,0)) - (IIF(BUY_SELL=2,quantity,0))) AS NZQTY,";
                selstr = selstr + " contractsettlement.strikeprice, contractsettlement.cf_of, contractsettlement.cf_ce,";
                selstr = selstr + " contractsettlement.marketrate,(contractsettlement.quantity*contractsettlement.marketrate) as Turnover,";
                selstr = selstr + " ((iif(BUY_SELL=1,stt,0)) - (iif(BUY_SELL=2,stt,0))) NZSTT,";
                selstr = selstr + " ((iif(BUY_SELL=1,Brokamt + OtherBrokerage,0)) - (iif(BUY_SELL=2,Brokamt + OtherBrokerage,0))) NZBROKAMT,";
                // The WHERE clause requires cmt_tm_transaction_info.FIRM_NO to equal the firm.
                // That column is NULL for settlement rows with no matching voucherno, so those
                // rows drop out of this branch despite the left join.
                selstr = selstr + " ((iif(BUY_SELL=1,contractsettlement.netamt,0)) - (iif(BUY_SELL=2,contractsettlement.netamt,0))) as NZAMT FROM MULTICONTRATCURR contractsettlement left JOIN MULTITRNSCMTINFOCURR cmt_tm_transaction_info ON CONTRACTSETTLEMENT.FIRM_NO = CMT_TM_TRANSACTION_INFO.FIRM_NO AND contractsettlement.voucherno=cmt_tm_transaction_info.voucherno";
                selstr = selstr + " AND CMT_TM_TRANSACTION_INFO.FIRM_NO ='" + CurrUserObj.FirmNumber + "'";
                selstr = selstr + " WHERE contractsettlement.FIRM_NO ='" + CurrUserObj.FirmNumber + "'";
                selstr = selstr + " AND cmt_tm_transaction_info.FIRM_NO ='" + CurrUserObj.FirmNumber + "'";
                selstr = selstr + " AND ISNULL(SUB_PRODUCT_CODE,'') !=''";
                selstr = selstr + " AND contractsettlement.BUY_SELL IN (1,2)";
                selstr = selstr + " AND ISNULL(cmt_tm_transaction_info.sub_cust_id,'') !=''";
                // The operator filter text is appended to each branch separately, because every
                // SELECT in the UNION has its own WHERE clause.
                selstr = selstr + locpublic.Loginoperatorfilter("'", "contractsettlement.operatorid", 1, true);
                // UNION rather than UNION ALL, so identical rows are returned once, whether they
                // come from the same branch or different ones.
                selstr = selstr + " UNION";
                // Branch two takes rows with BUY_SELL outside 1 and 2. Both IIF tests fail there,
                // so NZQTY, NZSTT and NZBROKAMT are 0. NZAMT is netamt minus quantity times
                // marketrate: netamt 1050 with quantity 10 at 100 gives 1050 - 1000 = 50.
                selstr = selstr + " SELECT contractsettlement.custcode, cmt_tm_transaction_info.sub_cust_id,";
                selstr = selstr + " contractsettlement.symbol,";
                selstr = selstr + " ((IIF(BUY_SELL=1,0-quantity,0)) - (IIF(BUY_SELL=2,0-quantity,0))) AS NZQTY,";
                selstr = selstr + " contractsettlement.strikeprice, contractsettlement.cf_of, contractsettlement.cf_ce,";
                selstr = selstr + " contractsettlement.marketrate,(contractsettlement.quantity*contractsettlement.marketrate) as Turnover,";
                selstr = selstr + " ((iif(BUY_SELL=1,stt,0)) - (iif(BUY_SELL=2,stt,0))) NZSTT,";
                selstr = selstr + " ((iif(BUY_SELL=1,Brokamt,0)) - (iif(BUY_SELL=2,Brokamt,0))) NZBROKAMT, ((contractsettlement.netamt) - (contractsettlement.quantity*contractsettlement.marketrate)) as NZAMT FROM MULTICONTRATCURR contractsettlement left JOIN MULTITRNSCMTINFOCURR cmt_tm_transaction_info ON CONTRACTSETTLEMENT.FIRM_NO = CMT_TM_TRANSACTION_INFO.FIRM_NO AND contractsettlement.voucherno=cmt_tm_transaction_info.voucherno";
                selstr = selstr + " AND CMT_TM_TRANSACTION_INFO.FIRM_NO ='" + CurrUserObj.FirmNumber + "'";
                selstr = selstr + " WHERE contractsettlement.FIRM_NO ='" + CurrUserObj.FirmNumber + "'";
                selstr = selstr + " AND cmt_tm_transaction_info.FIRM_NO ='" + CurrUserObj.FirmNumber + "'";
                selstr = selstr + " AND ISNULL(SUB_PRODUCT_CODE,'') <>''";
                selstr = selstr + " AND contractsettlement.BUY_SELL NOT IN (1,2)";
                selstr = selstr + " AND ISNULL(cmt_tm_transaction_info.sub_cust_id,'') !=''";
                selstr = selstr + locpublic.Loginoperatorfilter("'", "contractsettlement.operatorid", 1, true);
                selstr = selstr + " UNION";
                // Branch three takes rows with no sub product code and no sub_cust_id, reports
                // TO_SYMBOL as the symbol, and repeats custcode as sub_cust_id. Its quantity sign
                // is the reverse of branch one: BUY_SELL 1 with quantity 100 gives NZQTY -100.
                selstr = selstr + " SELECT contractsettlement.custcode, contractsettlement.custcode as sub_cust_id,";
                selstr = selstr + " contractsettlement.TO_SYMBOL as symbol,";
                selstr = selstr + " ((IIF(BUY_SELL=1,0-quantity,0)) - (IIF(BUY_SELL=2,0-quantity,0))) AS NZQTY,";
                selstr = selstr + " contractsettlement.strikeprice, contractsettlement.cf_of, contractsettlement.cf_ce,";
                selstr = selstr + " contractsettlement.marketrate,(contractsettlement.quantity*contractsettlement.marketrate) as Turnover,";
                selstr = selstr + " ((iif(BUY_SELL=1,stt,0)) - (iif(BUY_SELL=2,stt,0))) NZSTT,";
                selstr = selstr + " ((iif(BUY_SELL=1,Brokamt,0)) - (iif(BUY_SELL=2,Brokamt,0))) NZBROKAMT, ((contractsettlement.netamt) - (contractsettlement.quantity*contractsettlement.marketrate)) as NZAMT FROM MULTICONTRATCURR contractsettlement left JOIN MULTITRNSCMTINFOCURR cmt_tm_transaction_info ON CONTRACTSETTLEMENT.FIRM_NO = CMT_TM_TRANSACTION_INFO.FIRM_NO AND contractsettlement.voucherno=cmt_tm_transaction_info.voucherno";
                selstr = selstr + " AND CMT_TM_TRANSACTION_INFO.FIRM_NO ='" + CurrUserObj.FirmNumber + "'";
                selstr = selstr + " WHERE contractsettlement.FIRM_NO ='" + CurrUserObj.FirmNumber + "'";
                // ISNULL substitutes the firm number when no transaction info row matched. Unlike
                // the other branches, this one therefore keeps settlement rows that have no join
                // partner.
                selstr = selstr + " AND ISNULL(cmt_tm_transaction_info.FIRM_NO,'" + CurrUserObj.FirmNumber + "') ='" + CurrUserObj.FirmNumber + "'";
                selstr = selstr + " AND ISNULL(SUB_PRODUCT_CODE,'') =''";
                selstr = selstr + " AND contractsettlement.BUY_SELL IN (1,2)";
                selstr = selstr + " AND ISNULL(cmt_tm_transaction_info.sub_cust_id,'') =''";
                selstr = selstr + locpublic.Loginoperatorfilter("'", "contractsettlement.operatorid", 1, true);
                selstr = selstr + " UNION";
                // Branch four takes BUY_SELL 3 or 4 with a sub product code and a sub_cust_id, and
                // reports sub_cust_id as custcode. As in branch two, BUY_SELL is never 1 or 2
                // here, so the IIF-based NZ columns are 0 and only NZAMT carries a value.
                selstr = selstr + " SELECT cmt_tm_transaction_info.sub_cust_id as custcode, cmt_tm_transaction_info.sub_cust_id,";
                selstr = selstr + " contractsettlement.TO_SYMBOL as symbol,";
                selstr = selstr + " ((IIF(BUY_SELL=1,0-quantity,0)) - (IIF(BUY_SELL=2,0-quantity,0))) AS NZQTY,";
                selstr = selstr + " contractsettlement.strikeprice, contractsettlement.cf_of, contractsettlement.cf_ce,";
                selstr = selstr + " contractsettlement.marketrate,(contractsettlement.quantity*contractsettlement.marketrate) as Turnover,";
                selstr = selstr + " ((iif(BUY_SELL=1,stt,0)) - (iif(BUY_SELL=2,stt,0))) NZSTT,";
                selstr = selstr + " ((iif(BUY_SELL=1,Brokamt,0)) - (iif(BUY_SELL=2,Brokamt,0))) NZBROKAMT, ((contractsettlement.netamt) - (contractsettlement.quantity*contractsettlement.marketrate)) as NZAMT FROM MULTICONTRATCURR contractsettlement left JOIN MULTITRNSCMTINFOCURR cmt_tm_transaction_info ON CONTRACTSETTLEMENT.FIRM_NO = CMT_TM_TRANSACTION_INFO.FIRM_NO AND contractsettlement.voucherno=cmt_tm_transaction_info.voucherno";
                selstr = selstr + " AND CMT_TM_TRANSACTION_INFO.FIRM_NO ='" + CurrUserObj.FirmNumber + "'";
                selstr = selstr + " WHERE contractsettlement.FIRM_NO ='" + CurrUserObj.FirmNumber + "'";
                selstr = selstr + " AND cmt_tm_transaction_info.FIRM_NO ='" + CurrUserObj.FirmNumber + "'";
                selstr = selstr + " AND isnull(SUB_PRODUCT_CODE,'')<>''";
                selstr = selstr + " AND contractsettlement.BUY_SELL IN (3,4)";
                selstr = selstr + " AND ISNULL(cmt_tm_transaction_info.sub_cust_id,'') !=''";
                selstr = selstr + locpublic.Loginoperatorfilter("'", "contractsettlement.operatorid", 1, true);

                // The whole UNION runs as one statement on locpublic's connection. Failure is read
                // from gcErrormessage rather than caught.
                dtResult = locpublic.Ld_Datatable(selstr);

                gcErrormessage = locpublic.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
            }
            finally
            {
                if (cmdMaster != null)
                    cmdMaster.Dispose();
            }

            return dtResult;
        }

        public DataTable SaveUnRegisteredSubBrok(DateTime tdStartdate, DateTime tdEndDate, int tnDatasessionid, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcOffsetaccount, out string tcOutputfile, int tnProductcode, string tcProducttype, string tcBackend, string tcTransferxmlfile)
        {
            try
            {
                // create log
                string LogStr = "tdStartdate= " + tdStartdate.ToString("dd/MM/yyyy") + ",ldEndDate = " + tdEndDate.ToString("dd/MM/yyyy") + "";
                // Logged under the fixed user id "1" and form code 1479. getUnregisteredSubBrok
                // instead takes its user id from Common.Repdispp1.
                string _userid = "1";
                int intFormCode = 1479;
                dalLDClassLibrary DALObj = new dalLDClassLibrary(CurrUserObj);
                DALObj.OptionHistory(_userid, LogStr, intFormCode, Common.MNUCASHTRANSFERS, "", "", 0, true);
                // tcOutputfile is an out parameter but is passed by ref below, and C# requires it
                // to be definitely assigned first. The callee may replace the empty string with an
                // output file name.
                tcOutputfile = string.Empty;
                DataTable dtTempUnRegisteredSubBrok = new DataTable();
                string pcExepath = string.Empty;
                pcExepath = bllBase.getDownloadPath();
                var massComp = new cashandjournal.cashjournal();
                // The save itself happens inside cashjournal. It receives locpublic, the separate
                // ldMaster instance, the download path from bllBase.getDownloadPath and every
                // option unchanged, and its table is returned to the caller as is.
                dtTempUnRegisteredSubBrok = massComp.Unregisteredsubbroker(tdStartdate, tdEndDate, locpublic, tnDatasessionid, pcExepath, tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcOffsetaccount, ref tcOutputfile, tnProductcode, tcProducttype, tcBackend, ldMaster, tcTransferxmlfile);
                gcErrormessage = locpublic.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return dtTempUnRegisteredSubBrok;

            }
            finally
            {
                // Runs whether the save succeeded or threw, so every path through the save ends
                // with locpublic passed to DBConnection.Kill.
                DBConnection.Kill(locpublic);

            }
        }

    }
}
