/*
 * Builds the data for releasing client payments for one firm. It first checks that the connection
 * is open and the process is 64-bit, then validates a bank-voucher XML against the cheque book and
 * loads the pay-in/pay-out and pay-transfer XML mappings. Next it reads client bank details,
 * fund-account details and pending allotter rows from Oracle. In one transaction it writes the
 * pending allotter rows to adm_payindetermination, deletes payout rows for those clients, records
 * pending clients and commits, all before the risk calculation runs. A margin-funding routine then
 * supplies a risk table, and each row gets its receivable amounts worked out and, where it has a
 * pay-in balance, a matching row in a "Paytorelease" table. Status goes through
 * loLdcommon.gcErrormessage, and the finally block disposes and clears the connection and adapter
 * held on loLdcommon.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalPaymentDeterminationReport : DalDispose
    {
        /// <summary>
        /// Returns null on every validation or runtime failure, with the reason left in
        /// loLdcommon.gcErrormessage. On success it returns a DataSet holding the risk table, the
        /// Paytorelease table and the bank-voucher table, in that order. Most parameters are only
        /// passed on to the margin-funding routines. The ones read directly here include the three
        /// XML paths, tnOnlyIntraday, tnIgnoreNriclient, tnProductgroup, tnOssalesper,
        /// tnIgnoremaxlogic, tnMembernetMargin, tnRtgsgeneratechequeno and tcRtgsseries.
        /// </summary>
        public DataSet Paytoreleasenormal(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, Ldcommon.ldclasslibrary loLdcommon, int tnLoginfirm, string tcSeries, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, DateTime tdCommoditydate, string tcComFirmnumber, double tnSchemeper, int tnDelayedpaycharges, int tnDpcharges, DateTime tdDpstartdate, DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int tnIgnoremaxlogic, int tnRtgsgeneratechequeno, string tcBankvouchxmlfile, string tcRtgsseries, int tnExcludepoa, Ldcommon.ldclasslibrary loAldeRia, Ldcommon.ldclasslibrary loLdmasters, string tcPayxmlfile, string tcPaytrfxmlfile, int tnOnlyIntraday, int tnSpanchargecode, int tnFuturereceipt, int tnExcludesuspendedscrip, DateTime tdSpandate, int tnIgnorePoabenefitflag, int tnTransfermodeclearance, int tnIgnoreAdhoc, int tnIgnorecusaaccount, int tnAboveage, int tnIgnoreNriclient, int tnIgnorePoavaluation, int tnDeducttodayqty, DateTime tdPoadate, int tnIgnoreCashvarmargin, int tnIgnoreFundedstocks, int tnExcludeSebimtfledgerbalance, int tnFastmethod, int tnIntradaymargin, int tnMembernetMargin)
        {

            // Holds each SQL statement in turn and is passed to the error log in the catch block,
            // so a failure is logged with the statement built last.
            string lcSql = string.Empty;
            DataTable loDatatable = new DataTable();
            DataSet loDatset = new DataSet();
            // Bank-voucher rows read from tcBankvouchxmlfile; later used as a lookup for payment
            // series and returned as the third table.
            DataTable loDt = new DataTable();
            // Stays null until the database writes begin, so the catch block's ?.Rollback only
            // acts once a transaction exists.
            OracleTransaction loConTran = null;

            try
            {
                // The method does not open the connection itself; the caller must pass one that is
                // already open. Each early exit below closes it before returning null, and finally
                // disposes it.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection lost !! ";
                    return null;
                }
                else
                {
                    // Rejects a 32-bit process running on a 64-bit OS. The message is handed back
                    // to the caller instead of an exception.
                    if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "This utility can not run in 32 bit mode ! Please contact Contoso Systems.";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }

                // The cheque book comes from loLdmasters; success is signalled only by
                // gcErrormessage starting with "OK", which needs the message to be at least two
                // characters long for Substring to work.
                DataTable loBankbook = loLdmasters.getChqbook(1, 1, "", "", "", loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // The XML must supply bankcode, F_amount, Bank_name and F_amount_1 columns; the
                // ReadXml mode result itself is not used.
                XmlReadMode loBankvouchxmlfile = loDt.ReadXml(tcBankvouchxmlfile);

                // Every voucher row must have a bankcode and a nonzero cheque number in F_amount
                // that falls inside a range of the cheque book for its Bank_name. The first row
                // that fails stops the whole method.
                for (int lnI = 0; lnI <= loDt.Rows.Count - 1; lnI++)
                {
                    if (string.IsNullOrEmpty(Convert.ToString(loDt.Rows[lnI]["bankcode"])))
                    {
                        loLdcommon.gcErrormessage = "Please define valid Bank code. ";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                    else
                    {
                        if (Convert.ToInt64(loDt.Rows[lnI]["F_amount"]) != 0)
                        {
                            // lvalid stays true until a cheque-book range containing the number is
                            // found, so true here means the number is outside every range.
                            // Example: F_amount 100500 with a book range 100001 to 101000 sets it
                            // false and the row passes.
                            bool lvalid = true;
                            // EscapeFilterLiteral doubles single quotes so the bank name stays one
                            // literal inside the DataTable.Select filter expression.
                            DataRow[] loDtbank = loBankbook.Select(" bankcode ='" + EscapeFilterLiteral(loDt.Rows[lnI]["Bank_name"]?.ToString()) + "' ");
                            for (int lncount = 0; lncount <= loDtbank.Length - 1; lncount++)
                            {
                                if (Convert.ToDouble(loDt.Rows[lnI]["F_amount"]) >= Convert.ToDouble(loDtbank[lncount]["startchqno"])
                                    && Convert.ToDouble(loDt.Rows[lnI]["F_amount"]) <= Convert.ToDouble(loDtbank[lncount]["endchqno"]))
                                {
                                    lvalid = false;
                                    break;
                                }
                            }
                            if (lvalid)
                            {
                                loLdcommon.gcErrormessage = "Please define valid RTGS start cheque no. ";
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                return null;
                            }
                        }
                        else
                        {
                            if (Convert.ToInt64(loDt.Rows[lnI]["F_amount"]) == 0)
                            {
                                // A zero cheque number is reported separately from an out-of-range
                                // one.
                                loLdcommon.gcErrormessage = "Cheque number should not be 0.";
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                return null;
                            }
                        }
                    }
                    // Only rows that passed both checks reach this copy, so F_amount_1 is filled
                    // for every row of a valid file.
                    loDt.Rows[lnI]["F_amount_1"] = loDt.Rows[lnI]["F_amount"];
                }
                // Keying on Bank_name lets later lookups find a voucher row by a client's bank
                // code. Setting a primary key on a column whose values repeat throws, so duplicate
                // bank names end in the catch block.
                loDt.PrimaryKey = new DataColumn[] { loDt.Columns["Bank_name"] };

                DataTable loDtpay = new DataTable();
                // This file must hold exactly two rows. Row 0 supplies bank and series for
                // CHEQUE/RTGS clients, and row 1 supplies them for everyone else when the client
                // has no bank code.
                XmlReadMode loPayxmlfile1 = loDtpay.ReadXml(tcPayxmlfile);

                if (loDtpay.Rows.Count != 2)
                {
                    loLdcommon.gcErrormessage = "Invalid PayIn/PayOut Xml file. Found row count =" + Convert.ToString(loDtpay.Rows.Count);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                DataTable loDtpaytrf = new DataTable();
                // Pay-transfer rows carry bankcode, Payment and Bank_name. A client bank matching
                // one of them is switched to UNFREEZ, and its Payment value can become the payment
                // series.
                XmlReadMode loPaytrfxmlfile1 = loDtpaytrf.ReadXml(tcPaytrfxmlfile);

                DataTable loDtbankclient = new DataTable();
                // Four UNION ALL branches with the same column list gather client bank details for
                // the firm. They come from firm bank accounts joined to users, default-account
                // users that have no firm-bank row, user beneficiary banks with branch from adds,
                // and party-master beneficiary banks with branch from ADDMST.
                lcSql += "SELECT USERTAB.firmnumber, USERTAB.clientcode, firmbank.bankcode AS Bank_name,  firmbank.branchname as description,";
                lcSql = lcSql + " firmbank.bankacno, firmbank.neftcode, firmbank.bnkbranch,  cast(null as varchar2(10)) master_value, " + "\n";
                lcSql += "  master2.description  as    bankname , master1.description  as    bnkbranchname " + "\n";
                lcSql = lcSql + " FROM TB_USERTABLE USERTAB LEFT OUTER JOIN FIRMBANK ON USERTAB.FIRMNUMBER=FIRMBANK.FIRMNUMBER ";
                lcSql = lcSql + " left outer join  public.master master2 on  master2.type = 'BNM' and master2.code = firmbank.bankcode  " + "\n";
                lcSql = lcSql + " left outer join  public.master master1  on master1.type='BBRANCH' and master1.code=firmbank.bnkbranch WHERE USERTAB.FIRMNUMBER=:firmnumber ";
                lcSql += " UNION ALL SELECT USERTAB.firmnumber, USERTAB.clientcode, USERTAB.bankcode AS Bank_name, master2.description as description, " + "\n";
                lcSql = lcSql + " USERTAB.bankacno, USERTAB.neftcode, USERTAB.bnkbranch,  cast(null as varchar2(10)) master_value, " + "\n";
                lcSql += "  master2.description  as    bankname , master1.description  as bnkbranchname   " + "\n";
                lcSql = lcSql + "     FROM TB_USERTABLE USERTAB ";
                lcSql = lcSql + " LEFT OUTER JOIN FIRMBANK ON USERTAB.FIRMNUMBER=FIRMBANK.FIRMNUMBER ";
                lcSql = lcSql + " left outer join  public.master master2 on  master2.type = 'BNM' and master2.code = USERTAB.bankcode  " + "\n";
                lcSql = lcSql + "  left join public.master master1  on master1.type='BBRANCH' and master1.code =  USERTAB.bnkbranch   ";
                lcSql = lcSql + "   WHERE USERTAB.actype = 'DEFAULT' AND FIRMBANK.FIRMNUMBER IS NULL  ";
                lcSql = lcSql + " AND USERTAB.firmnumber=:firmnumber ";
                lcSql += " UNION ALL SELECT below.firmnumber, below.clientcode, below.bankcode AS Bank_name, master1.description as description, " + "\n";
                lcSql += " below.bankacno, below.neftcode, below.bnkbranch, cast(null as varchar2(10)) master_value, " + "\n";
                lcSql += " master1.description  as  bankname, addbelow.branchname as bnkbranchname " + "\n";
                lcSql += " FROM tb_usertable below ";
                lcSql += " left outer join  public.master master1  on master1.type = 'SBBANM' and master1.code = below.beneficiaryname " + "\n";
                lcSql += " LEFT OUTER JOIN adds addbelow ON below.clientcode=addbelow.clientcode and addbelow.type='P' ";
                lcSql = lcSql + " WHERE below.firmnumber=:firmnumber ";
                // The intraday filter narrows only the third branch, the one built on tb_usertable
                // beneficiary banks.
                if (tnOnlyIntraday == 1)
                {
                    lcSql = lcSql + " AND below.intradayyn = 1";
                }
                lcSql += " UNION ALL SELECT below.firmnumber, below.clientcode, below.bankcode AS Bank_name, below.CLIENT AS description, " + "\n";
                lcSql += " below.bankacno, below.neftcode, below.bnkbranch, cast(null as varchar2(10)) master_value, " + "\n";
                lcSql += "  master1.description  as  bankname, addbelow.branchname as bnkbranchname " + "\n";
                lcSql += " FROM PARTYMST below ";
                lcSql += " left outer join  public.master master1  on master1.type = 'SBBANM' and master1.code = below.beneficiaryname " + "\n";
                lcSql += " LEFT OUTER JOIN ADDMST addbelow ON below.clientcode=addbelow.clientcode and addbelow.type1='P' ";
                lcSql = lcSql + " WHERE below.firmnumber=:firmnumber ";
                // Every :firmnumber in the statement is bound to loLdcommon.gcFirmnumber, not to
                // the tcFirmnumber parameter.
                loLdcommon.moDataadapter = CreateFirmAdapter(lcSql, loLdcommon.gcConn, loLdcommon.gcFirmnumber);
                int n = loLdcommon.moDataadapter.Fill(loDtbankclient);

                DataTable loDt1 = new DataTable();
                // WHERE 1=2 returns no rows. The fill only gives loDt1 the column names and types
                // that the Paytorelease rows need.
                lcSql = "SELECT cast(null as varchar2(10)) firmnumber, cast(null as varchar2(10)) clientcode, cast(null as varchar2(100)) clename, ";
                lcSql += " cast(0 as number(15,2)) netamount, cast(null as varchar2(30)) bankacno, cast(0 as number(1)) ismatch, ";
                lcSql += " cast(null as varchar2(20)) paymode, cast(null as varchar2(20)) cpaymode, cast(null as varchar2(20)) bankcode, ";
                lcSql += " cast(null as varchar2(30)) bankrefno, cast(null as varchar2(20)) tlink1, cast(null as varchar2(100)) username, ";
                lcSql += " cast(0 as number(15,2)) amount, cast(null as varchar2(20)) tlink2, cast(null as varchar2(20)) jh, ";
                lcSql += " cast(null as varchar2(20)) vouch_date FROM dual WHERE 1=2 ";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int o = loLdcommon.moDataadapter.Fill(loDt1);
                loDt1.TableName = "Paytorelease";

                DataTable loDtFund = new DataTable();
                // The two fund-account queries differ only in their last filter. Product group 1
                // requires actype.sharetypecd to equal the firm number; any other value restricts
                // to segmentcode 9.
                if (tnProductgroup == 1)
                {
                    lcSql = "SELECT  csttra.firmnumber, csttra.clientcode, firmbank.neftcode, csttra.authorisedby, actype.accname,actype.longname,actype.logo, actype.address1, actype.address2,actype.address3, ";
                    lcSql = lcSql + "actype.phone,actype.fax,actype.email,firmbank.bankacno, bankmst.longname AS bankname,bankmst.address1 AS branch_address, ";
                    lcSql = lcSql + "bankmst.address2  as  branch_address2, cast(null as varchar2(10)) master_value, bankmst.address3  as  branch_address3, master1.description  as bank_short_name  " + "\n";
                    lcSql += "FROM csttra LEFT OUTER JOIN actype ON csttra.vtyp =actype.vtyp LEFT OUTER JOIN firmbank ON firmbank.bankcode=csttra.bankcode AND firmbank.bankbranch=csttra.bankbranch AND firmbank.firmnumber =csttra.firmnumber LEFT OUTER JOIN bankmst ON bankmst.bankcode=firmbank.bankcode LEFT OUTER JOIN public.master master1  on master1.type='BNM' and master1.code=firmbank.bankcode " + "\n";
                    lcSql = lcSql + "WHERE csttra.firmnumber =:firmnumber ";
                    // The start date goes in as a dd-MMM-yyyy text literal, which Oracle converts
                    // when comparing it with v_date.
                    lcSql = lcSql + "AND v_date>='" + tdStartdate.ToString("dd-MMM-yyyy") + "'";
                    lcSql += " AND ";
                    lcSql += "actype.divcode ='99' ";
                    lcSql += "AND actype.sharetypecd = csttra.firmnumber";
                }
                else
                {
                    lcSql = "SELECT  csttra.firmnumber, csttra.clientcode, firmbank.neftcode, csttra.authorisedby, actype.accname,actype.longname,actype.logo, actype.address1, actype.address2,actype.address3, ";
                    lcSql = lcSql + "actype.phone,actype.fax,actype.email,firmbank.bankacno, bankmst.longname AS bankname,bankmst.address1 AS branch_address, ";
                    lcSql = lcSql + "bankmst.address2  as  branch_address2, cast(null as varchar2(10)) master_value, bankmst.address3  as  branch_address3,  master1.description  as bank_short_name  " + "\n";
                    lcSql += "FROM csttra LEFT OUTER JOIN actype ON csttra.vtyp =actype.vtyp LEFT OUTER JOIN firmbank ON firmbank.bankcode=csttra.bankcode AND firmbank.bankbranch=csttra.bankbranch AND firmbank.firmnumber =csttra.firmnumber LEFT OUTER JOIN bankmst ON bankmst.bankcode=firmbank.bankcode LEFT OUTER JOIN public.master master1  on master1.type='BNM' and master1.code=firmbank.bankcode " + "\n";
                    lcSql = lcSql + "WHERE csttra.firmnumber =:firmnumber ";
                    lcSql = lcSql + "AND v_date>='" + tdStartdate.ToString("dd-MMM-yyyy") + "'";
                    lcSql += " AND ";
                    lcSql += "actype.divcode ='99' AND csttra.segmentcode =9";
                }
                loLdcommon.moDataadapter = CreateFirmAdapter(lcSql, loLdcommon.gcConn, loLdcommon.gcFirmnumber);
                int p = loLdcommon.moDataadapter.Fill(loDtFund);
                // Keyed on firm and client so each risk row can find its NEFT code; duplicate
                // pairs make this assignment throw.
                loDtFund.PrimaryKey = new DataColumn[] { loDtFund.Columns["firmnumber"], loDtFund.Columns["clientcode"] };

                // These three lists stay parallel, one entry per allotter row at the same index,
                // because they become the value arrays of one array-bound insert.
                List<string> lsClientCodepaytwithoutallottermst = new List<string>();
                List<long> lnnamount = new List<long>();
                List<DateTime> lnvdate = new List<DateTime>();
                // Distinct client codes in first-seen order, used for the array-bound delete.
                List<string> lsClientcodedistinct = new List<string>();

                DataTable loAllottermst = new DataTable();
                lcSql = "        SELECT DISTINCT  T1.clientcode AS cltcode, T1.clientcode, T1.amount, T1.bal, T1.v_date, ";
                lcSql += " below.bankcode, below.bankcode AS Bank_name, below.bnkbranch, below.paymode, below.accountstatus, below.accountstatus AS jh, ";
                lcSql += " below.clientcode AS tlink2, master2.description ";
                lcSql += " FROM allottermst T1 ";
                lcSql += " left outer join  public.master master2 on  master2.type = 'BNM' and master2.code = T1.bankcode  " + "\n";
                lcSql += " LEFT OUTER JOIN tb_usertable below ON below.clientcode = T1.clientcode ";
                lcSql = lcSql + " AND below.firmnumber=:firmnumber ";
                lcSql += "        WHERE  T1.BAL=T1.amount and T1.complete is null ";
                lcSql += "          and T1.net_paymode<>'TRANSFER' ";
                lcSql += "        AND NOT EXISTS";
                lcSql += "        (SELECT /*+ INDEX(t1 allottermst_uk) INDEX(t2  payhdr1_unq3)*/ ";
                lcSql += "                1 chq FROM payhdr2 t2 WHERE ";
                lcSql += "                        t1.firmnumber = t2.firmnumber AND ";
                lcSql += "                        t1.clientcode = t2.cltcode AND ";
                lcSql += "                        t1.v_no = t2.datano AND ";
                lcSql += "                        t1.v_date = t2.recdate AND ";
                lcSql += "                        modecode <>-1 ";
                lcSql += "        UNION ALL ";
                lcSql += "        SELECT /*+ INDEX(t1 allottermst_uk)*/ ";
                lcSql += "               1 chq FROM payhdr1 t2 WHERE ";
                lcSql += "                        t1.firmnumber = t2.firmnumber AND ";
                lcSql += "                        t1.clientcode = t2.cltcode AND ";
                lcSql += "                        t1.v_no = t2.datano AND ";
                lcSql += "                        t1.v_date = t2.recdate AND ";
                lcSql += "                        modecode <> -1 )";
                // With the option on, clients flagged both NRI and active in tb_usertable for this
                // firm are left out.
                if (tnIgnoreNriclient == 1)
                {
                    lcSql += " AND NOT EXISTS ";
                    lcSql += " (SELECT 1 FROM tb_usertable nri ";
                    lcSql += " WHERE nri.clientcode = T1.clientcode ";
                    lcSql += " AND nri.nriyn = 1 ";
                    lcSql += " AND nri.active = 1 ";
                    lcSql = lcSql + " AND nri.firmnumber=:firmnumber ";
                    lcSql += " ) ";
                }
                lcSql = lcSql + " AND T1.firmnumber=:firmnumber ";
                lcSql += " AND T1.amount > 0 ";
                if (tnOnlyIntraday == 1)
                {
                    lcSql = lcSql + " AND below.intradayyn = 1";
                }
                lcSql += " AND ";
                lcSql += " T1.v_date <= sysdate ";
                lcSql += "        order by clientcode,v_date,amount        ";
                loLdcommon.moDataadapter = CreateFirmAdapter(lcSql, loLdcommon.gcConn, loLdcommon.gcFirmnumber);
                int t = loLdcommon.moDataadapter.Fill(loAllottermst);
                // Both key columns carry T1.clientcode, so a client with more than one pending row
                // makes this assignment throw and the method goes to the catch block.
                loAllottermst.PrimaryKey = new DataColumn[] { loAllottermst.Columns["cltcode"], loAllottermst.Columns["clientcode"] };

                foreach (DataRow loDr in loAllottermst.Rows)
                {
                    lsClientCodepaytwithoutallottermst.Add(Convert.ToString(loDr["cltcode"]));
                    // Convert.ToInt64 rounds the amount to a whole number, so for example 1500.75
                    // is inserted as 1501.
                    lnnamount.Add(Convert.ToInt64(loDr["amount"]));
                    lnvdate.Add(Convert.ToDateTime(loDr["v_date"]));
                    // A linear IndexOf keeps each client once in the distinct list, in the order
                    // of the sorted query.
                    int dateindex = lsClientcodedistinct.IndexOf(Convert.ToString(loDr["cltcode"]));
                    if (dateindex < 0)
                    {
                        lsClientcodedistinct.Add(Convert.ToString(loDr["cltcode"]));
                    }
                }
                // With no pending allotter rows nothing is written and the caller is asked to
                // confirm the pay-in first.
                if (lsClientcodedistinct.Count() == 0)
                {
                    loLdcommon.gcErrormessage = "Please Confirm payin..";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                OracleCommand oraclmpycommand = loLdcommon.gcConn.CreateCommand();
                oraclmpycommand.CommandType = CommandType.Text;
                // The insert, the delete and the pending-client insert below all share this
                // transaction and are committed together.
                loConTran = loLdcommon.gcConn.BeginTransaction();
                oraclmpycommand.Transaction = loConTran;
                lcSql = "  insert into adm_payindetermination (firmnumber,client_code,amount,vouch_date,user_id,userdt) ";
                lcSql = lcSql + " VALUES (:firmnumber ";
                lcSql += ",:clientcode,:amount,:v_date";
                // user and sysdate are evaluated by Oracle, so each inserted row records the
                // database session user and server time.
                lcSql += ",user";
                lcSql += ",sysdate)";
                oraclmpycommand.CommandText = lcSql;
                oraclmpycommand.CommandType = CommandType.Text;
                oraclmpycommand.BindByName = true;

                // ArrayBindCount makes a single ExecuteNonQuery insert one row per array element.
                // Every parameter value below must therefore be an array of exactly this length.
                oraclmpycommand.ArrayBindCount = Convert.ToInt32(lsClientCodepaytwithoutallottermst.Count());

                OracleParameter lsclientcodepy = new OracleParameter("clientcode", OracleDbType.Char, 10, System.Data.ParameterDirection.Input);
                OracleParameter lnamountpy = new OracleParameter("amount", OracleDbType.Double, 1, System.Data.ParameterDirection.Input);
                OracleParameter lnvdatepy = new OracleParameter("v_date", OracleDbType.Date);
                OracleParameter lsfirmnumberpy = new OracleParameter("firmnumber", OracleDbType.Char);

                // The firm number is repeated once per row so its array matches the length of the
                // other parameter arrays.
                lsfirmnumberpy.Value = Enumerable.Repeat(loLdcommon.gcFirmnumber, lsClientCodepaytwithoutallottermst.Count()).ToArray();
                lsclientcodepy.Value = lsClientCodepaytwithoutallottermst.ToArray();
                lnamountpy.Value = lnnamount.ToArray();
                lnvdatepy.Value = lnvdate.ToArray();

                oraclmpycommand.Parameters.Clear();
                oraclmpycommand.Parameters.Add(lsfirmnumberpy);
                OracleParameter lclientcodecommand1 = oraclmpycommand.Parameters.Add(lsclientcodepy);
                oraclmpycommand.Parameters.Add(lnamountpy);
                OracleParameter lnvdatecommand1 = oraclmpycommand.Parameters.Add(lnvdatepy);

                oraclmpycommand.ExecuteNonQuery();
                oraclmpycommand.Parameters.Clear();

                lsclientcodepy.Dispose();
                lnamountpy.Dispose();
                lnvdatepy.Dispose();
                lsfirmnumberpy.Dispose();

                lsfirmnumberpy = null;
                lsclientcodepy = null;
                lnamountpy = null;
                lnvdatepy = null;

                // Always true at this point, since an empty list already returned above.
                if (lsClientcodedistinct.Count != 0)
                {
                    OracleParameter loClientparam = new OracleParameter("clientcode", OracleDbType.Char, 10, System.Data.ParameterDirection.Input);
                    // Array binding runs the delete once per distinct client, removing any earlier
                    // payout rows for those clients.
                    lcSql = "  DELETE FROM adm_payout_client where  clientcode=:clientcode ";
                    oraclmpycommand.CommandText = lcSql;
                    oraclmpycommand.CommandType = CommandType.Text;
                    oraclmpycommand.BindByName = true;
                    oraclmpycommand.ArrayBindCount = Convert.ToInt32(lsClientcodedistinct.Count());
                    loClientparam.Value = lsClientcodedistinct.ToArray();
                    oraclmpycommand.Parameters.Clear();
                    oraclmpycommand.Parameters.Add(loClientparam);
                    int lnDeleted = oraclmpycommand.ExecuteNonQuery();
                    // Copies every distinct client_code currently in adm_payindetermination, not
                    // only this batch's. ArrayBindCount is reset to 0 so the statement runs once
                    // without array binding.
                    oraclmpycommand.CommandText = "  insert into adm_pyt_pending_client (clientcode) select distinct client_code from adm_payindetermination ";
                    oraclmpycommand.Parameters.Clear();
                    oraclmpycommand.ArrayBindCount = 0;
                    oraclmpycommand.CommandType = CommandType.Text;
                    int lnInserted = oraclmpycommand.ExecuteNonQuery();
                    // The writes are committed here, before the risk calculation, so a later
                    // failure does not take them back.
                    loConTran.Commit();
                    oraclmpycommand.Parameters.Clear();
                    loClientparam.Dispose();
                    loClientparam = null;
                }

                lsClientCodepaytwithoutallottermst.Clear();
                lnnamount.Clear();
                lnvdate.Clear();
                lsClientcodedistinct.Clear();

                lsClientCodepaytwithoutallottermst = null;
                lnnamount = null;
                lnvdate = null;
                lsClientcodedistinct = null;


                // tnIgnoremaxlogic selects which margin-funding routine builds the risk table.
                // Either table must contain every column read and written in the loop below, such
                // as debit_balance, ledger_balance, fullprtradebalance and netreceivable.
                if (tnIgnoremaxlogic == 1)
                {
                    loDatatable = MarginFundingriskfactor(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate, tcMainstring, tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, tcExchangeFilter, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, loLdcommon, tnLoginfirm, 0, tnFuturereceipt, tnExcludesuspendedscrip, tdSpandate, tnIgnorePoabenefitflag, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tnTransfermodeclearance, true, tnIgnoreAdhoc, 0, false, "", tnIgnorecusaaccount, tnAboveage, tnIgnorePoavaluation, tnDeducttodayqty, tdPoadate, tnIgnoreCashvarmargin, tnExcludeSebimtfledgerbalance, tnFastmethod, tnIgnoreFundedstocks, tnIntradaymargin, 1, 1, 1, 1);
                }
                else
                {
                    // This variant takes the firm number from loLdcommon.gcFirmnumber and passes
                    // fixed values for several options.
                    loDatatable = RelMarginFundingriskfactor("0", 0, "", tnHaircut, tdStartdate, tnlosspercentage, tnProfitpercentage, tnExcludevb, 1, tdCashpayindate, tdFopayindate, "", tcMainstring, false, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, "", "", loLdcommon.gcFirmnumber, tnBalancemargin, tnProductgroup, tnClitypeusd, tnProdtypeusd, tnBdrcodeusd, tnClicatusd, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tdCommoditydate, tcComFirmnumber, tnSchemeper, loLdcommon, tnDelayedpaycharges, tnDpcharges, tdDpstartdate, tdDpenddate, tnBentopoolcharge, tnIntercharge, tnOffmarket, tdMarketdate, tnInpercentage, tnBothside, tnPerscriponlyonce, tcDematfilter, tnExcludepoa, 0, tnLoginfirm, true, tnSpanchargecode, tnFuturereceipt, tdSpandate, "", tnIgnorecusaaccount, tnIgnorePoabenefitflag, tnAboveage, tnDeducttodayqty, tdPoadate, tnIgnoreFundedstocks, tnExcludeSebimtfledgerbalance, tnFastmethod, tnIntradaymargin);
                }
                // The connection is not needed after this point; the rest of the method works only
                // on in-memory tables.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // The chosen routine reports failure only through gcErrormessage, which must start
                // with "OK" to continue.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    return null;
                }

                // Runs from the last row back so that deleting a row cannot shift the indexes
                // still to be visited.
                for (int i = loDatatable.Rows.Count - 1; i >= 0; i += -1)
                {
                    DataRow loDr;
                    // Adds the NEFT code from the matching fund-account row, when one exists.
                    loDr = loDtFund.Rows.Find(new object[] { loDatatable.Rows[i]["firmnumber"], loDatatable.Rows[i]["clientcode"] });
                    if (loDr != null)
                    {
                        loDatatable.Rows[i]["neftcode"] = loDr["neftcode"];
                    }
                    // loDr is reused. From here on it is the allotter row found with the risk
                    // row's firmnumber and clientcode as key values, or null, and it drives
                    // status, bank and paymode below.
                    loDr = loAllottermst.Rows.Find(new object[] { loDatatable.Rows[i]["firmnumber"], loDatatable.Rows[i]["clientcode"] });
                    if (loDr != null)
                    {
                        loDatatable.Rows[i]["fullprtradebalance"] = loDr["bal"];
                        loDatatable.Rows[i]["bnkbranch"] = loDr["bnkbranch"];
                        loDatatable.Rows[i]["v_date"] = loDr["v_date"];
                    }

                    // Sales percentage grosses up the debit balance before it is taken off the
                    // ledger. Example: debit_balance 1000 at 10% gives 1100; ledger 5000 less 1100
                    // less bentoledgerbalance 200 leaves 3700.
                    double lnosset = Convert.ToDouble(loDatatable.Rows[i]["debit_balance"]) + (Convert.ToDouble(loDatatable.Rows[i]["debit_balance"]) * tnOssalesper) / 100;
                    loDatatable.Rows[i]["ledger_balance"] = Convert.ToDouble(loDatatable.Rows[i]["ledger_balance"]) - lnosset - Convert.ToDouble(loDatatable.Rows[i]["bentoledgerbalance"]);
                    double lnprmarji = 0;
                    // Only when both margin deposit and ledger are negative, the larger (less
                    // negative) of the two plus the pledged balance is taken. Example: margin -500
                    // and ledger -300 give -300; adding pledged 100 gives -200, stored as
                    // prmarginamount 200. Otherwise prmarginamount keeps the risk table's value.
                    if (Convert.ToDouble(loDatatable.Rows[i]["margin_deposit"]) < 0 && Convert.ToDouble(loDatatable.Rows[i]["ledger_balance"]) < 0)
                    {
                        lnprmarji = (Convert.ToDouble(loDatatable.Rows[i]["margin_deposit"]) < Convert.ToDouble(loDatatable.Rows[i]["ledger_balance"])) ? Convert.ToDouble(loDatatable.Rows[i]["ledger_balance"]) : Convert.ToDouble(loDatatable.Rows[i]["margin_deposit"]);
                        lnprmarji += Convert.ToDouble(loDatatable.Rows[i]["pleded_balance"]);
                    }
                    if (lnprmarji < 0)
                    {
                        loDatatable.Rows[i]["prmarginamount"] = Math.Abs(lnprmarji);
                    }

                    double lnPrnetreceivable = 0, lnNetreceivable = 0, lnIninterest = 0;
                    // In this branch net receivable is the smaller of the pay-in balance and the
                    // margin amount. It is then cut so that the trading ledger still covers the
                    // interest. Example: fullpr 800 and prmargin 500 give 500; interest 1000 at
                    // 10% is 100; trading ledger 550 leaves 50, under 100, so net becomes 550 -
                    // 100 = 450.
                    if (tnMembernetMargin == 0)
                    {
                        lnNetreceivable = (Convert.ToDouble(loDatatable.Rows[i]["fullprtradebalance"]) < Convert.ToDouble(loDatatable.Rows[i]["prmarginamount"])) ? Convert.ToDouble(loDatatable.Rows[i]["fullprtradebalance"]) : Convert.ToDouble(loDatatable.Rows[i]["prmarginamount"]);
                        lnIninterest = Convert.ToDouble(loDatatable.Rows[i]["interestamount"]) * Convert.ToDouble(loDatatable.Rows[i]["interestpaymentper"]) / 100;
                        if (tnOssalesper > 0)
                        {
                            // When a sales percentage is used, the interest share of the debit
                            // balance is subtracted from the interest.
                            lnIninterest += -1 * (Convert.ToDouble(loDatatable.Rows[i]["debit_balance"]) * Convert.ToDouble(loDatatable.Rows[i]["interestpaymentper"]) / 100);
                        }
                        lnPrnetreceivable = lnNetreceivable;
                        if (Convert.ToDouble(loDatatable.Rows[i]["tradingledgerbal"]) - lnNetreceivable < lnIninterest)
                        {
                            if (Convert.ToDouble(loDatatable.Rows[i]["tradingledgerbal"]) > lnIninterest)
                            {
                                lnNetreceivable = Convert.ToDouble(loDatatable.Rows[i]["tradingledgerbal"]) - lnIninterest;
                            }
                            else
                            {
                                lnNetreceivable = 0;
                            }
                        }
                    }
                    else
                    {
                        // In the member-net-margin branch, net receivable is the least of the
                        // negated ledger, payinamt and mininterestpiampayorle, floored at zero.
                        // Example: ledger -700, payin 600 and min 650 give 600. Here
                        // lnPrnetreceivable and lnIninterest stay 0.
                        lnNetreceivable = Math.Min(Convert.ToDouble(loDatatable.Rows[i]["ledger_balance"]) * -1, Convert.ToDouble(loDatatable.Rows[i]["payinamt"]));
                        lnNetreceivable = Math.Min(lnNetreceivable, Convert.ToDouble(loDatatable.Rows[i]["mininterestpiampayorle"]));
                        lnNetreceivable = lnNetreceivable < 0 ? 0 : lnNetreceivable;
                    }
                    loDatatable.Rows[i]["netreceivable"] = lnNetreceivable;
                    // prnetreceivable adds the full pay-in balance unless that would leave trading
                    // ledger plus pay-in balance short of the interest; in that case it is capped
                    // at what covers the interest, or 0. Example from above: 550 + 800 - 500 =
                    // 850, not under 100, so 500 + 800 = 1300.
                    if (Convert.ToDouble(loDatatable.Rows[i]["tradingledgerbal"]) + Convert.ToDouble(loDatatable.Rows[i]["fullprtradebalance"]) - lnPrnetreceivable < lnIninterest)
                    {
                        if (Convert.ToDouble(loDatatable.Rows[i]["tradingledgerbal"]) + Convert.ToDouble(loDatatable.Rows[i]["fullprtradebalance"]) > lnIninterest)
                        {
                            lnPrnetreceivable = Convert.ToDouble(loDatatable.Rows[i]["tradingledgerbal"]) + Convert.ToDouble(loDatatable.Rows[i]["fullprtradebalance"]) - lnIninterest;
                        }
                        else
                        {
                            lnPrnetreceivable = 0;
                        }
                    }
                    else
                    {
                        lnPrnetreceivable = (lnPrnetreceivable >= 0) ? lnPrnetreceivable + Convert.ToDouble(loDatatable.Rows[i]["fullprtradebalance"]) : 0;
                    }
                    loDatatable.Rows[i]["prnetreceivable"] = lnPrnetreceivable;

                    if (loDr != null)
                    {
                        loDatatable.Rows[i]["accountstatus"] = loDr["accountstatus"];
                    }
                    // Only rows with a nonzero full pay-in balance become payment rows; the rest
                    // are deleted from the risk table.
                    if (Convert.ToDouble(loDatatable.Rows[i]["fullprtradebalance"]) != 0)
                    {
                        string lcBankcode = string.Empty;
                        string lsRtgsseries = string.Empty;
                        string lccheqno = string.Empty;
                        if (loDr != null)
                        {
                            // Frozen and unfrozen accounts, and RTGS/CHEQUE accounts when cheque
                            // generation is on and something is receivable, take the series from
                            // tcRtgsseries when it is set. Otherwise they take the first voucher
                            // row's bankcode. Any other status looks up the voucher row for the
                            // client's own bank code.
                            if (Convert.ToString(loDr["accountstatus"]).Trim() == "FREEZED" || Convert.ToString(loDr["accountstatus"]).Trim() == "UNFREEZ" || ((Convert.ToString(loDr["accountstatus"]).Trim() == "RTGS" || Convert.ToString(loDr["accountstatus"]).Trim() == "CHEQUE") && tnRtgsgeneratechequeno == 1 && Convert.ToDouble(loDatatable.Rows[i]["netreceivable"]) != 0))
                            {
                                if ((Convert.ToString(loDr["accountstatus"]).Trim() == "RTGS" || Convert.ToString(loDr["accountstatus"]).Trim() == "CHEQUE" || Convert.ToString(loDr["accountstatus"]).Trim() == "UNFREEZ") && !string.IsNullOrEmpty(tcRtgsseries))
                                {
                                    lsRtgsseries = tcRtgsseries;
                                }
                                else
                                {
                                    if (loDt.Rows.Count != 0)
                                    {
                                        lsRtgsseries = Convert.ToString(loDt.Rows[0]["bankcode"]);
                                    }
                                    else
                                    {
                                        lsRtgsseries = "";
                                    }
                                }
                            }
                            else
                            {
                                DataRow loDrs = loDt.Rows.Find(new object[] { loDr["bankcode"] });
                                if (loDrs != null)
                                {
                                    lsRtgsseries = Convert.ToString(loDrs["bankcode"]);
                                }
                            }
                            // A client without a bank code gets bank and series from fallback
                            // sources. A match in the client bank table, compared on its
                            // clientcode against this row's accountstatus, is used for
                            // non-CHEQUE/RTGS statuses. CHEQUE and RTGS take pay XML row 0, and
                            // everything else takes row 1.
                            if (string.IsNullOrEmpty(Convert.ToString(loDr["bankcode"])) || string.IsNullOrWhiteSpace(Convert.ToString(loDr["bankcode"])))
                            {
                                DataRow[] loDtbanckname = loDtbankclient.Select("firmnumber =" + Convert.ToString(loDatatable.Rows[i]["firmnumber"]) + " AND clientcode='" + EscapeFilterLiteral(Convert.ToString(loDatatable.Rows[i]["accountstatus"])) + "' ");
                                if (loDtbanckname.Length != 0 && !(Convert.ToString(loDatatable.Rows[i]["accountstatus"]).Trim() == "CHEQUE" || Convert.ToString(loDatatable.Rows[i]["accountstatus"]).Trim() == "RTGS"))
                                {
                                    lccheqno = Convert.ToString(loDtbanckname[0]["Bank_name"]);
                                    // The series comes from the pay-transfer entry for that bank,
                                    // if one exists; otherwise it keeps its earlier value.
                                    DataRow[] loDtchq = loDtpaytrf.Select(" bankcode ='" + EscapeFilterLiteral(Convert.ToString(loDtbanckname[0]["Bank_name"])) + "' ");
                                    if (loDtchq.Length != 0)
                                    {
                                        lsRtgsseries = Convert.ToString(loDtchq[0]["Payment"]);
                                    }
                                }
                                else if (Convert.ToString(loDatatable.Rows[i]["accountstatus"]).Trim() == "CHEQUE" || Convert.ToString(loDatatable.Rows[i]["accountstatus"]).Trim() == "RTGS")
                                {
                                    lccheqno = Convert.ToString(loDtpay.Rows[0]["Bank_name"]);
                                    lsRtgsseries = Convert.ToString(loDtpay.Rows[0]["Payment"]);
                                }
                                else
                                {
                                    lccheqno = Convert.ToString(loDtpay.Rows[1]["Bank_name"]);
                                    lsRtgsseries = Convert.ToString(loDtpay.Rows[1]["Payment"]);
                                }
                            }
                        }
                        string lcpaymode = string.Empty;
                        if (loDr != null)
                        {
                            lcpaymode = Convert.ToString(loDr["paymode"]);
                            // A client bank that appears in the pay-transfer file overrides both
                            // the status and the paymode with UNFREEZ.
                            for (int k = 0; k <= loDtpaytrf.Rows.Count - 1; k++)
                            {
                                if (Convert.ToString(loDr["Bank_name"]).Trim() == Convert.ToString(loDtpaytrf.Rows[k]["Bank_name"]).Trim())
                                {
                                    loDatatable.Rows[i]["accountstatus"] = "UNFREEZ";
                                    lcpaymode = "UNFREEZ";
                                    break;
                                }
                            }
                        }
                        DataRow dr = loDt1.NewRow();
                        dr["firmnumber"] = loDatatable.Rows[i]["firmnumber"];
                        dr["clename"] = loDatatable.Rows[i]["clename"];
                        dr["netamount"] = lnNetreceivable;
                        // ismatch 1 means the client's own allotter bank code was used as the
                        // account; 0 means a fallback bank name from the lookups above.
                        if (loDr != null)
                        {
                            if (!string.IsNullOrEmpty(Convert.ToString(loDr["bankcode"])) && !string.IsNullOrWhiteSpace(Convert.ToString(loDr["bankcode"])))
                            {
                                dr["bankacno"] = loDr["bankcode"];
                                dr["ismatch"] = 1;
                            }
                            else
                            {
                                dr["bankacno"] = lccheqno;
                                dr["ismatch"] = 0;
                            }
                        }
                        else
                        {
                            dr["bankacno"] = lccheqno;
                            dr["ismatch"] = 0;
                        }
                        // Payments are steered across a 200000 threshold: CHEQUE above it becomes
                        // RTGS, RTGS below it becomes CHEQUE, and exactly 200000 is left
                        // unchanged. The stored paymode keeps the original and cpaymode holds the
                        // converted one.
                        if (lcpaymode.Trim() == "CHEQUE" && lnNetreceivable > 200000)
                        {
                            lcpaymode = "RTGS";
                        }
                        else if (lcpaymode.Trim() == "RTGS" && lnNetreceivable < 200000)
                        {
                            lcpaymode = "CHEQUE";
                        }
                        dr["paymode"] = (loDr != null ? loDr["paymode"] : "");
                        dr["cpaymode"] = lcpaymode;
                        dr["bankcode"] = lsRtgsseries;
                        dr["bankrefno"] = lcBankcode;
                        dr["tlink1"] = (loDr != null ? loDr["Bank_name"] : "");
                        dr["username"] = (loDr != null ? loDr["description"] : "");
                        dr["amount"] = (loDr != null ? loDr["amount"] : 0);
                        dr["tlink2"] = (loDr != null ? loDr["tlink2"] : "");
                        // Link and amount are mirrored onto the risk row so both returned tables
                        // carry them.
                        loDatatable.Rows[i]["tlink2"] = (loDr != null ? loDr["tlink2"] : "");
                        loDatatable.Rows[i]["amount"] = (loDr != null ? loDr["amount"] : 0);
                        loDatatable.Rows[i]["bankrefno"] = string.IsNullOrEmpty(lcBankcode) ? "" : lcBankcode;
                        dr["jh"] = (loDr != null ? loDr["jh"] : "");
                        dr["clientcode"] = loDatatable.Rows[i]["clientcode"];
                        // The allotter date is stored in a text column, because loDt1's vouch_date
                        // was declared as varchar2.
                        dr["vouch_date"] = (loDr != null ? loDr["v_date"] : "");
                        loDt1.Rows.Add(dr);
                    }
                    else
                    {
                        loDatatable.Rows[i].Delete();
                    }
                }

                // AcceptChanges drops the deleted rows, so the row count below counts only the
                // rows that were kept.
                loDatatable.AcceptChanges();

                loDatset.Tables.Add(loDatatable);
                loDatset.Tables.Add(loDt1);
                loDatset.Tables.Add(loDt);
                lcSql = null;
                lsClientcodedistinct?.Clear();
                lsClientcodedistinct = null;
                loDtbankclient.Dispose();
                loDtbankclient = null;
                loBankbook.Dispose();
                loBankbook = null;
                loAllottermst.Dispose();
                loAllottermst = null;
                loDtpay.Dispose();
                loDtpay = null;
                loDtpaytrf.Dispose();
                loDtpaytrf = null;
                loDtFund.Dispose();
                loDtFund = null;
                loConTran.Dispose();
                loConTran = null;
                // The success message carries the kept row count, for example "OK12".
                loLdcommon.gcErrormessage = "OK" + loDatatable.Rows.Count.ToString();
                return loDatset;
            }
            catch (Exception loError)
            {
                string lcStatement = string.Empty;
                // Takes the text that starts six characters after the first "Statement" in the
                // stack trace and reports it as the line information; a match at position 0 is
                // ignored.
                if (Regex.IsMatch(loError.StackTrace, "Statement"))
                {
                    if (Regex.Match(loError.StackTrace, "Statement").Index > 0)
                    {
                        lcStatement = Convert.ToString(loError.StackTrace.Substring(loError.StackTrace.IndexOf("Statement", 0) + 6));
                    }
                }
                loLdcommon.gcErrormessage = "Error : " + loError.Message + Environment.NewLine + "Function Name :" + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line No: " + lcStatement;
                loLdcommon.WriteToErrorLog("Bank/CD/TX", loError.StackTrace, loLdcommon.gcErrormessage, tcFirmnumber, "", lcSql);

                // Runs only if the transaction was started before the failure.
                loConTran?.Rollback();
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
            finally
            {
                // Runs on every exit path and leaves loLdcommon with no connection and no adapter,
                // so a later call needs a new connection assigned.
                loLdcommon.moDataadapter.Dispose();
                loLdcommon.moDataadapter = null;
                loLdcommon.gcConn.Dispose();
                loLdcommon.gcConn = null;
            }
        }

        /// <summary>
        /// BindByName lets the single firmnumber parameter fill every :firmnumber placeholder in
        /// the statement, however many times it appears.
        /// </summary>
        private static OracleDataAdapter CreateFirmAdapter(string tcSql, OracleConnection toConn, string tcFirmnumber)
        {
            OracleCommand loCommand = new OracleCommand(tcSql, toConn);
            loCommand.BindByName = true;
            loCommand.Parameters.Add("firmnumber", OracleDbType.Char).Value = tcFirmnumber;
            return new OracleDataAdapter(loCommand);
        }

        /// <summary>
        /// Doubles single quotes for DataTable.Select literals, so A'B becomes A''B. Null comes
        /// back as null, which concatenates as an empty literal.
        /// </summary>
        private static string EscapeFilterLiteral(string tcValue)
        {
            return tcValue?.Replace("'", "''");
        }
    }
}
