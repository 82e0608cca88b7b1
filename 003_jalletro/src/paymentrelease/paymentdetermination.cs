/*
 * Selects the clients for an automatic payment run and returns one pipe-delimited line per client
 * with balances and bank details. payauto first runs a chain of guard checks on the dates, series,
 * settlement, voucher number and cheque book against master data. It then builds one large Oracle
 * query from filters taken from the parameters, the shared loLdcommon settings and a branch XML
 * file. Every failure writes a message into loLdcommon.gcErrormessage, closes the shared
 * connection and returns null. The helper lookups on loLdmasters and loAldeRia report their status
 * through that same message field. Codes bound for quoted SQL literals go through escapeliteral
 * first.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Data.OleDb;
using System.Data.Common;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Xml;

namespace paymentrelease
{
    public partial class paymentdetermination
    {
        /// <summary>
        /// Returns the candidate rows, one cgenline string per client, or null on any failure. Test
        /// the return value for null rather than the message: on success gcErrormessage holds a
        /// record count, not an OK status. loLdcommon.gcConn must be open on entry, and every
        /// return path closes it, so a second call needs the connection reopened first. loLdcommon,
        /// loLdmasters and loAldeRia are used without null checks.
        /// </summary>
        public DataTable  payauto(DateTime tdVoucherdate, DateTime tdEffectivedate, DateTime tdLastdate, int tnDatasessionid, int tnIgnoreamount, string tcSeriescode, string tcBackend, Ldcommon.ldclasslibrary loLdcommon, int tnSeriescorrelate, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement, int tnSettleselect, int tnVoucherno, string tcCqddno, string tcClientcategory,string tcBankcode, int tnIncludefobal, string tcBranchFile, int tnClearbalance, int tnIncludemargin, int tnEntirebank, string tcClientbankcode,string tcNarrationline1, string tcNarrationline2 , string tcNarrationline3 , string tcNarrationline4, Ldcommon.ldclasslibrary loAldeRia, Ldcommon.ldclasslibrary loLdmasters,string tcCashsettlementfilter,int tnEntireOperation,string tcOperationcode,int tnIgnoreAdhoc,int tnProductbreakup,int tnIgnoreNriclient)
        {
            // A 64-bit operating system running this code in a 32-bit process is refused, and the
            // fixed code string placed in gcErrormessage tells the caller which case occurred. On
            // a 32-bit operating system this check is skipped.
            if (Environment.Is64BitOperatingSystem)
            {
                if (!Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "525|"
                        + "7.8.1.0|"
                        + "2020-06-30|";

                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
            }

            // The connection is only checked here, never opened. A closed connection fails at once
            // with its own fixed code string, before the try block, so nothing is logged for it.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "445|"
                    + "7.7.3.3|"
                    + "2020-06-01|";
                return null;
            }

            //Declaration section
            string lcSqlcommand = string.Empty;
            // loStackholderdt is used twice: first for the settlement existence check, then, after
            // its rows are cleared, as the result table.
            DataTable loSetupdt = new DataTable();
            DataTable loStackholderdt = new DataTable();
            DataTable loSeriesdt = new DataTable();
            int i;
            // The filter strings start empty, so any that no rule fills add nothing when they are
            // appended to the SQL.
            string lcFobrokerfilter = string.Empty; string lcOwnstockfilter = string.Empty;
            string lcAccountsfilter = string.Empty; string lcEntityfilter = string.Empty;
            string lcAutomsg = string.Empty;

            // Every exception below lands in the catch block, which logs it and returns null. This
            // includes conversion errors on column values, a missing row read through Rows[0] and
            // a non-numeric cheque number.
            try
            {
                // Single quotes are doubled in each code that is later placed inside a quoted SQL
                // literal, so a value such as AB'C becomes AB''C and stays one literal.
                tcSeriescode = escapeliteral(tcSeriescode);
                tcExchangecode = escapeliteral(tcExchangecode);
                tcBooktypecode = escapeliteral(tcBooktypecode);
                tcBankcode = escapeliteral(tcBankcode);
                tcClientbankcode = escapeliteral(tcClientbankcode);
                tcCqddno = escapeliteral(tcCqddno);

                // Reads the setup row for this data session; its first row supplies the dstartdate
                // and dlastdate bounds for all three date checks. The helpers signal success by
                // starting gcErrormessage with OK. Anything else aborts the run and keeps the
                // helper's own message.
                loSetupdt = loLdcommon.getsetupparameters(tnDatasessionid, 5);

                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                // Both bounds are inclusive. A voucher date equal to dstartdate or dlastdate
                // passes, one day past dlastdate fails, and the message shows the permitted range.
                if (tdVoucherdate < Convert.ToDateTime(loSetupdt.Rows[0]["dstartdate"]) || tdVoucherdate > Convert.ToDateTime(loSetupdt.Rows[0]["dlastdate"]))
                {
                    loLdcommon.gcErrormessage = "Voucherdate Out of Range " + Convert.ToString(Convert.ToDateTime(loSetupdt.Rows[0]["dstartdate"])) + "/" + Convert.ToString(Convert.ToDateTime(loSetupdt.Rows[0]["dlastdate"]));

                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                if (tdEffectivedate < Convert.ToDateTime(loSetupdt.Rows[0]["dstartdate"]) || tdEffectivedate > Convert.ToDateTime(loSetupdt.Rows[0]["dlastdate"]))
                {
                    loLdcommon.gcErrormessage = "Effectivedate Out of Range " + Convert.ToString(Convert.ToDateTime(loSetupdt.Rows[0]["dstartdate"])) + "/" + Convert.ToString(Convert.ToDateTime(loSetupdt.Rows[0]["dlastdate"]));

                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                // The upto date, tdLastdate, must fall inside the same inclusive setup range.
                if (tdLastdate < Convert.ToDateTime(loSetupdt.Rows[0]["dstartdate"]) || tdLastdate > Convert.ToDateTime(loSetupdt.Rows[0]["dlastdate"]))
                {
                    loLdcommon.gcErrormessage = "Upto date Out of Range " + Convert.ToString(Convert.ToDateTime(loSetupdt.Rows[0]["dstartdate"])) + "/" + Convert.ToString(Convert.ToDateTime(loSetupdt.Rows[0]["dlastdate"]));

                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                // Together with the range checks this gives dstartdate <= tdEffectivedate <=
                // tdLastdate <= dlastdate. Equal effective and upto dates are allowed.
                if (tdEffectivedate > tdLastdate)
                {
                    loLdcommon.gcErrormessage = "Effectivedate cannot be greater than Upto date";

                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }


                // A zero ignore amount is accepted; only negative values are refused.
                if (tnIgnoreamount < 0)
                {
                    loLdcommon.gcErrormessage = "Ignore Amount Should be Greater or equal to Zero";

                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                // Looks up the series row for the escaped series code. Later steps read row 0 for
                // its exchange code, numbering mode, period and last voucher date. If the lookup
                // returns OK but no row, the first Rows[0] read throws and the run ends in the
                // catch block.
                loSeriesdt = loLdmasters.getSeriesmaster(1, tnDatasessionid, "", "seriesinfo.cseries=" + "'" + tcSeriescode + "'", "", tcBackend, loLdcommon);

                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                // With correlation on, the caller's exchange code must equal the series'
                // cexchangecode exactly, with no trimming and case-sensitive.
                if (tnSeriescorrelate == 1)
                {
                    if (tcExchangecode != Convert.ToString(loSeriesdt.Rows[0]["cexchangecode"]))
                    {
                        loLdcommon.gcErrormessage = "Exchange of Correlation and Selected Series are not Same. Cannot Proceed";

                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return null;
                    }
                }

                // With a settlement selected, the settlement master is checked for this exchange,
                // book type, settlement number and upto date. The call's return value is not kept;
                // only the status in gcErrormessage decides whether the run continues.
                if (tnSettleselect == 1)
                {
                    loAldeRia.getSettlementmaster(tnDatasessionid, 1, tcExchangecode, tcBooktypecode, tnSettlement, tdLastdate, loLdcommon);

                    if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return null;
                    }

                }

                // The trimmed numbering mode of the series picks an extra date rule. Mode A needs
                // the voucher month to equal iperiod, so iperiod 4 with a voucher date in month 5
                // is refused. Mode D needs the voucher date to equal dlvoucherdate exactly, time
                // of day included. Any other mode skips both checks.
                switch (Convert.ToString(loSeriesdt.Rows[0]["cautoman"]).Trim())
                {
                    case "A":

                        if (Convert.ToInt32(loSeriesdt.Rows[0]["iperiod"]) != tdVoucherdate.Month)
                        {
                            loLdcommon.gcErrormessage = "Voucher date Mismatch with the Period of AutoNumber Series";

                            if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }

                            return null;
                        }

                        break;

                    case "D":

                        if (Convert.ToDateTime(loSeriesdt.Rows[0]["dlvoucherdate"]) != tdVoucherdate)
                        {
                            loLdcommon.gcErrormessage = "Voucher Date Mismatch with the Last Vocuher Date used in AutoNumber Series. You Cannot proceed";

                            if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }

                            return null;
                        }

                        break;
                }

                // A zero or negative voucher number is refused.
                if (tnVoucherno <= 0)
                {
                    loLdcommon.gcErrormessage = "Voucherno Should Be Greater Than Zero";

                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                // The cheque/DD number must be non-empty and numeric. "000123" passes as 123 and
                // "0" is refused here. A non-numeric value such as "12A" makes Convert.ToInt32
                // throw, which ends in the catch block. A value of only spaces also throws,
                // because it trims to an empty string.
                if (string.IsNullOrEmpty(tcCqddno) ||Convert.ToInt32(tcCqddno.Trim())==0)
                {
                    loLdcommon.gcErrormessage = "Cheque/DD Number cannot be Blank or Zero";

                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }


                lcSqlcommand = "";
                // Fetches the settlementcontrol rows for this firm, exchange, book type and
                // settlement number. The query always runs, but its rows are only examined when
                // tnSettleselect is 1.
                lcSqlcommand = " select settlementcontrol.cexchangecode,settlementcontrol.cbooktypecode,settlementcontrol.nsettlementnumber ";
                lcSqlcommand = lcSqlcommand + " from settledata.settlementcontrol ";
                lcSqlcommand = lcSqlcommand + " where settlementcontrol.cfirmnumber=" + " '" + loLdcommon.gcFirmnumber + "'";
                lcSqlcommand = lcSqlcommand + " and settlementcontrol.cexchangecode=" + "'" + tcExchangecode + "'" + "";
                lcSqlcommand = lcSqlcommand + " and settlementcontrol.cbooktypecode=" + "'" + tcBooktypecode + "'" + "";
                lcSqlcommand = lcSqlcommand + " and settlementcontrol.nsettlementnumber =" + " '" + tnSettlement.ToString() + "'" + "";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loStackholderdt);
            
                // With a settlement selected, at least one settlementcontrol row must exist, and
                // the first row's settlement number must not read as "0".
                if (tnSettleselect == 1)
                {
                    if (loStackholderdt.Rows.Count == 0)
                    {
                        loLdcommon.gcErrormessage = "No Settlement Data Available for Exchange -" + tcExchangecode;
                        loLdcommon.gcErrormessage = loLdcommon.gcErrormessage + " and book type " + tcBooktypecode + " and Settlement Number " + tnSettlement;

                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return null;
                    }

                    if (Convert.ToString(loStackholderdt.Rows[0]["nsettlementnumber"]) == "0")
                    {
                        loLdcommon.gcErrormessage = "Settlement Numver Cannot be Zero. ";

                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return null;
                    }

                }

                // Clear removes the rows but keeps the three columns. The table returned at the
                // end therefore still has empty cexchangecode, cbooktypecode and nsettlementnumber
                // columns next to the cgenline column added by the final Fill.
                loStackholderdt.Clear();

                //Business Logic

                lcEntityfilter = string.Empty;

                switch (tcClientcategory.Trim())
                {
                    case "I": lcEntityfilter = "and clientmaster.ctype='I' and nvl(clientmaster.cnri,'N')='N'"; break;
                    case "IH": lcEntityfilter = "and clientmaster.ctype='I' and clientmaster.cpan like '__H%' and nvl(clientmaster.cnri,'N')='N'"; break;
                    case "II": lcEntityfilter = "and clientmaster.ctype='I' and clientmaster.cpan not like '__H%' and nvl(clientmaster.cnri,'N')='N'"; break;
                    case "C": lcEntityfilter = "and clientmaster.ctype='C'"; break;
                    case "F": lcEntityfilter = "and clientmaster.ctype='F'"; break;
                    case "T": lcEntityfilter = "and clientmaster.ctype='T'"; break;
                    case "*": lcEntityfilter = "and clientmaster.cexchangecode=" + "'" + tcExchangecode + "'" + ""; break;
                    default: lcEntityfilter = " "; break;
                }

                // When set, these conditions are ANDed on top of whichever category clause was
                // chosen: non-NRI individual status and a present cnabankaccno.
                if (tnIgnoreNriclient == 1)
                {
                    lcEntityfilter += " and clientmaster.ctype='I' and nvl(clientmaster.cnri,'N')='N' ";
                    lcEntityfilter += " and clientmaster.cnabankaccno is not null ";
                }
            
                lcFobrokerfilter = string.Empty;
                lcOwnstockfilter = string.Empty;
                lcAccountsfilter = string.Empty;

                // Branch restrictions apply only when gcBranchid starts with M and is not 8034.
                // Otherwise the three branch filters stay empty and no branch condition reaches
                // the query.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "M" && loLdcommon.gcBranchid != "8034")
                {
                    // With gnSubho set, each code in gaSubbranchho is wrapped in quotes, followed
                    // by a comma and added to both lcFobrokerfilter and lcOwnstockfilter. The loop
                    // stops early when the next entry trims to empty, so entries after the first
                    // blank are never read.
                    if (loLdcommon.gnSubho == 1)
                    {
                        lcFobrokerfilter = " '";
                        lcOwnstockfilter = " '";
                        for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                        {
                            lcFobrokerfilter = lcFobrokerfilter + " '" + loLdcommon.gaSubbranchho[i] + "',";
                            lcOwnstockfilter = lcOwnstockfilter + " '" + loLdcommon.gaSubbranchho[i] + "',";
                            if (i + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                            {
                                if (loLdcommon.gaSubbranchho[i + 1].Trim() != string.Empty)
                                {
                                    lcFobrokerfilter = lcFobrokerfilter + " ";
                                    lcOwnstockfilter = lcOwnstockfilter + " ";
                                }
                                else
                                {
                                    lcFobrokerfilter = lcFobrokerfilter + "";
                                    lcOwnstockfilter = lcOwnstockfilter + "";
                                    break;
                                }
                            }
                        }

                        // An accounts filter is built only when at least one hierarchy flag is
                        // set. The first flag found in the order family, subfamily, dealer,
                        // current dealer, cross dealer, team leader, introducer chooses the column
                        // for every entry. Cross dealer requires both cagent and cgivenby to equal
                        // the code. When only gnRelationshipfilter is set, the final else uses
                        // ctrader.
                        if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1  || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnCrossdealerfilter == 1)
                        {
                            i = 0;
                            lcAccountsfilter = lcAccountsfilter + " '";
                            for (i = 0; i <= loLdcommon.gaSubbranchcode.Length - 1; i++)
                            {
                                if (loLdcommon.gnFamilyfilter == 1)
                                {
                                    lcAccountsfilter = lcAccountsfilter + " clientmaster.cfamily='" + loLdcommon.gaSubbranchcode[i] + "',";
                                }
                                else if (loLdcommon.gnSubFamilyfilter == 1)
                                {
                                    lcAccountsfilter = lcAccountsfilter + " clientmaster.csubfamily='" + loLdcommon.gaSubbranchcode[i] + "',";
                                }
                                else if (loLdcommon.gnDealerfilter == 1)
                                {
                                    lcAccountsfilter = lcAccountsfilter + " clientmaster.cagent='" + loLdcommon.gaSubbranchcode[i] + "',";
                                }
                                else if (loLdcommon.gnCurDealerfilter == 1)
                                {
                                    lcAccountsfilter = lcAccountsfilter + " clientmaster.cgivenby='" + loLdcommon.gaSubbranchcode[i] + "',";
                                }
                                else if (loLdcommon.gnCrossdealerfilter == 1)
                                {
                                    lcAccountsfilter = lcAccountsfilter + " clientmaster.cagent='" + loLdcommon.gaSubbranchcode[i] + "' and  clientmaster.cgivenby='" + loLdcommon.gaSubbranchcode[i] + "',";
                                }
                                else if (loLdcommon.gnTeamleaderfilter == 1)
                                {
                                    lcAccountsfilter = lcAccountsfilter + " clientmaster.cteamleader='" + loLdcommon.gaSubbranchcode[i] + "',";
                                }
                                else if (loLdcommon.gnIntroducerfilter == 1)
                                {
                                    lcAccountsfilter = lcAccountsfilter + " clientmaster.cintroducer='" + loLdcommon.gaSubbranchcode[i] + "',";
                                }
                                else
                                {
                                    lcAccountsfilter = lcAccountsfilter + " clientmaster.ctrader='" + loLdcommon.gaSubbranchcode[i] + "',";
                                }

                                // Same early stop as for the sub-HO list: a blank next entry ends
                                // the accounts list.
                                if (i + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchcode[i + 1].Trim() != string.Empty)
                                    {
                                        lcAccountsfilter = lcAccountsfilter + " ";
                                    }
                                    else
                                    {
                                        lcAccountsfilter = lcAccountsfilter + "";
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without sub-HO mode, clients are limited to those whose cfobroker equals
                        // the user's branch code, and own stock to cstkcliccd equal to that code.
                        lcFobrokerfilter = "and clientmaster.cfobroker=" + "'" + loLdcommon.gcBranchcode + "'" + "";
                        lcOwnstockfilter = "and ownstockmaster.cstkcliccd=" + "'" + loLdcommon.gcBranchcode + "'" + "";
                    }
                }

                // Finds clients recorded against the selected bank whose cstkaccno equals the
                // cheque/DD number in the current financial year. gnFinancialyear is inserted
                // unquoted, as a number.
                DataTable loAccountsdt = new DataTable();

                lcSqlcommand = "";
                lcSqlcommand = " select distinct trim(clientmaster.ccode) as ccode ,trim(clientmaster.cname) as cname, trim(clientmaster.cpan) as cpanno,clientmaster.cfundablegroup ";
                lcSqlcommand = lcSqlcommand + " from settings.clientmaster ";
                lcSqlcommand = lcSqlcommand + " where clientmaster.cfirmnumber = " + " '" + loLdcommon.gcFirmnumber + "' " + "";
                lcSqlcommand = lcSqlcommand + " and clientmaster.cbankcode=" + " '" + tcBankcode + "' " + "";
                lcSqlcommand = lcSqlcommand + "  and clientmaster.cstkaccno= " + "'" + tcCqddno + "' " + "";
                lcSqlcommand = lcSqlcommand + "  and clientmaster.cwindow= " + "" + loLdcommon.gnFinancialyear + "" + "";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loAccountsdt);
                // Only the first matching row is examined: a non-zero cfundablegroup refuses the
                // run with the funding-account message. When no client matches, the run continues.
                if (loAccountsdt.Rows.Count > 0)
                {
                    if (Convert.ToInt32(loAccountsdt.Rows[0]["cfundablegroup"]) != 0)
                    {
                        loLdcommon.gcErrormessage = "Funding Bank Account for given Cheque DD Book";
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }

                DataTable loChqbookdt = new DataTable();
                int nParametercode = 1;
                // Loads the cheque book rows for the selected bank. Each row's istartno and
                // ilastno give an inclusive number range.
                loChqbookdt = loLdmasters.getChqbook(nParametercode, tnDatasessionid, "", "chqdetails.cbankcode=" + "'" + tcBankcode + "'" + "", "", loLdcommon);

                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                // The number is parsed as a 32-bit int and widened to Int64 for comparison with
                // the range columns. Zero was already refused, so the block that follows always
                // runs.
                Int64 nChequeno = Convert.ToInt32(tcCqddno.Trim());

                if (nChequeno != 0)
                {
                    // lExistsstatus starts true, meaning no book covers the number, and turns
                    // false at the first range that contains it, both ends inclusive. With a book
                    // running 1000 to 1049, cheque 1049 is accepted and 1050 is refused. An empty
                    // cheque book table always leads to the out-of-range refusal.
                    bool lExistsstatus = true;
                    for (int j = 0; j <= loChqbookdt.Rows.Count - 1; j++)
                    {
                        if (nChequeno >= Convert.ToInt64(loChqbookdt.Rows[j]["istartno"]))
                        {
                            if (nChequeno <= Convert.ToInt64(loChqbookdt.Rows[j]["ilastno"]))
                            {
                                lExistsstatus = false;
                                break;
                            }
                        }
                    }

                    if (lExistsstatus == true)
                    {
                        loLdcommon.gcErrormessage = "Cheque Number - Outof Range";

                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return null;

                    }
                }

                // When tnIncludefobal is 0, clients must belong to the user's branch through
                // cfobroker. With any other value no such condition is added.
                string lcFobalfilter = tnIncludefobal == 0 ? "and clientmaster.cfobroker='" + loLdcommon.gcBranchcode + "'" : "";

                // Builds two lists from the branch file. lcBalclientcodes becomes a complete
                // cbaliasof in-list for clientmaster. lcBalclientwhere carries only the quoted
                // codes and a closing parenthesis, for the paymentrelease subquery. lclienthas8034
                // is set as soon as any row is collected, so it only records that the lists are
                // non-empty.
                string lcBalclientwhere = "", lcBalclientcodes = "and clientmaster.cbaliasof in (";
                bool anyLeft = false;
                bool lclienthas8034 = false;
                System.Data.DataTable loClientsubBranch = new System.Data.DataTable();
                // The branch file is read with DTD processing prohibited and no XML resolver, so
                // DTDs are rejected and external references are not fetched.
                XmlReaderSettings loXmlsettings = new XmlReaderSettings();
                loXmlsettings.DtdProcessing = DtdProcessing.Prohibit;
                loXmlsettings.XmlResolver = null;
                using (XmlReader loXmlreader = XmlReader.Create(tcBranchFile, loXmlsettings))
                {
                    loClientsubBranch.ReadXml(loXmlreader);
                }
                // Rows whose cselect is false are collected, and their branch codes are escaped
                // before quoting. With rows A unselected, B selected and C unselected,
                // lcBalclientcodes ends as and clientmaster.cbaliasof in ( 'A','C') and
                // lcBalclientwhere as 'A','C').
                for (int i1 = 0; i1 <= loClientsubBranch.Rows.Count - 1; i1++)
                {
                    if (System.Convert.ToBoolean(loClientsubBranch.Rows[i1]["cselect"]) == false)
                    {
                        string lcBranchcode = escapeliteral(System.Convert.ToString(loClientsubBranch.Rows[i1]["cbranchcode"]));
                        if (anyLeft != true)
                        {
                            lcBalclientcodes = lcBalclientcodes + " '" + lcBranchcode + "'";
                            lcBalclientwhere = lcBalclientwhere + "'" + lcBranchcode + "'";
                            anyLeft = true;
                        }
                        else
                        {
                            lcBalclientcodes = lcBalclientcodes + ",'" + lcBranchcode + "'";
                            lcBalclientwhere = lcBalclientwhere + ",'" + lcBranchcode + "'";
                        }
                        lclienthas8034 = true;
                    }

                }
                lcBalclientcodes = lcBalclientcodes + ")";
                lcBalclientwhere = lcBalclientwhere + ")";

                // When every row is selected, or the file has no rows, both strings are emptied so
                // no empty in-list reaches the SQL.
                if (lclienthas8034 == false)
                {
                    lcBalclientwhere = "";
                    lcBalclientcodes = "";
                }
         
                DateTime lddstartdate = tdEffectivedate.AddDays(1);

                while (lddstartdate.DayOfWeek.ToString().ToUpper() == "SUNDAY" || lddstartdate.DayOfWeek.ToString().ToUpper() == "SATURDAY")
                {
                    lddstartdate = lddstartdate.AddDays(1);
                }
            
                DataSet loExchangedt = new DataSet();
                DataTable loExchangedt1 = new DataTable();
                // Reads the exchange master. Unlike the other helpers, this call counts as
                // successful only when gcErrormessage starts with 00.
                loExchangedt = loAldeRia.getExchangemaster(tnDatasessionid, 2, loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "00")
                {
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }
                loExchangedt1 = loExchangedt.Tables[0];
                int lncount = 1;
                string cLedgerType1 = string.Empty,cLedgerType2 = string.Empty ;
                // Takes cledgertype from the first two exchanges whose code is not 10000, in table
                // order. After two matches lncount no longer hits a case, so later exchanges are
                // ignored, and with fewer than two matches the remaining value stays empty. Both
                // values are inserted verbatim, with no quotes or commas added, after '10000' in
                // the exchange lists of page1, page4 and page5.
                for (int i1 = 0; i1 <= loExchangedt1.Rows.Count - 1; i1++)
                {
                    if (Convert.ToString(loExchangedt1.Rows[i1]["cexchangecode"]) != "10000")
                    {
                        switch(lncount)
                            {
                                case 1:cLedgerType1=loExchangedt1.Rows[i1]["cledgertype"].ToString(); lncount=lncount+1;
                                break;
                                case 2:cLedgerType2=loExchangedt1.Rows[i1]["cledgertype"].ToString(); lncount=lncount+1;
                                    break;
                            }
                    }
                }
                // For category * the exchange clause is added here again, so the same condition
                // appears twice. This comparison is untrimmed, unlike the switch, so " *" gets the
                // switch clause but not this one.
                lcAutomsg = string.Empty;
                if (tcClientcategory == "*")
                {
                    lcAutomsg = lcAutomsg + "and clientmaster.cexchangecode=" + "'" + tcExchangecode + "'" + "";
                }
                // The select yields one column, cgenline, per client. Without product breakup its
                // fields are ccode, cclient, exchange, the page1 accounts amount, the page2 to
                // page5 bank amounts, then M, escrow account, cid and the NRI bank details. With
                // breakup, page1's auto-debit sum becomes the fifth field and M moves from ninth
                // to tenth place. Oracle's || treats a null as an empty string, so the number of
                // fields stays fixed.
                lcSqlcommand = "";
                lcSqlcommand = lcSqlcommand + " select trim(clientmaster.ccode)||'|'||trim(clientbreakup.cclient)||'|'||trim(clientmaster.cexchangecode)||'|'|| ";

                if (tnProductbreakup == 1)
                {
                    lcSqlcommand = lcSqlcommand + " trim(page1.caccountsamount)||'|'||trim(page1.cAutodebitamount)||'|'||trim(page2.cbankamount)||'|'||trim(page3.cbankamount)||'|'||trim(page4.cbankamount)||'|'||trim(page5.cbankamount)|| ";
                }
                else
                {
                    lcSqlcommand = lcSqlcommand + " trim(page1.caccountsamount)||'|'||trim(page2.cbankamount)||'|'||trim(page3.cbankamount)||'|'||trim(page4.cbankamount)||'|'||trim(page5.cbankamount)|| ";

                }
            lcSqlcommand = lcSqlcommand + " '|M'||'|'||trim(clientmaster.cescrowaccount)||'|'||trim(clientmaster.cid)||'|'|| ";
            
                lcSqlcommand = lcSqlcommand + " trim(clientmaster.cnabankaccount)||'|'||trim(clientmaster.cnabankname)||'|'||trim(clientmaster.cnabankaddress)||'|'||trim(clientmaster.cnabankcity)||'|'||trim(clientmaster.cnabankifsc)||'|'||trim(clientmaster.cnabankmicr)||'|'|| ";
                lcSqlcommand = lcSqlcommand + " trim(clientmaster.cnabankpin)||'|'||trim(nvl(bankmaster.cbankcode,'***'))||'|'||trim(clientmaster.cnabankcode)||'|'||trim(clientmaster.cnrinrmobile)||'|'||trim(clientmaster.cnriemail)||'|'||trim(clientmaster.cpannrinum)||'|'|| ";
                lcSqlcommand = lcSqlcommand + " trim(nvl(clientmaster.cnrirefid,''))||'|'||trim(nvl(clientmaster.cnri,' '))||'|'||trim(nvl(clientmaster.cbenaccnum,' '))||'|'||trim(nvl(clientmaster.cbenaccnum1,' '))||'|'||trim(nvl(clientmaster.cbenaccnum2,' '))||'|'||'***'||'|' as cgenline ";

                lcSqlcommand = lcSqlcommand + " from ";

                // page1 sums debit minus credit, and separately cautodebitamount, per client and
                // exchange across exchange 10000 and the collected ledger types. Its rows are
                // limited to the current financial year, to clients in this settlement and to
                // clients whose clientmaster cselect is Y.
                lcSqlcommand =lcSqlcommand +  " ( ";
                lcSqlcommand = lcSqlcommand +  " select trim(accountsmaster.cclient) as cclient,accountsmaster.cexchange,sum(nvl(dramount,0)-nvl(cramount,0)) as caccountsamount ,sum(nvl(cautodebitamount,0)) AS cAutodebitamount ";
                lcSqlcommand = lcSqlcommand +  " from acmast100.accountsmaster left outer join  accountsetup on(accountsetup.cfirmnumber=" + " '" + loLdcommon.gcFirmnumber + "'" + "  and accountsetup.cexchangecode=accountsmaster.cexchange and ";
                lcSqlcommand = lcSqlcommand +  " accountsmaster.cledger=accountsetup.cledger) ";
                lcSqlcommand = lcSqlcommand +  " where accountsmaster.cfirmnumber=" + " '" + loLdcommon.gcFirmnumber + "'" + " and ";
                lcSqlcommand = lcSqlcommand +  " accountsmaster.cexchange in ('10000'" + cLedgerType1 + cLedgerType2 + ")" + " and  ";

                lcSqlcommand = lcSqlcommand +  " accountsmaster.cwindow= " + "" + loLdcommon.gnFinancialyear + "" + " and  ";
                lcSqlcommand = lcSqlcommand +  " accountsmaster.cclient in (Select settlementcontrol.cclient from settledata.settlementcontrol where settlementcontrol.cfirmnumber= " + "'" + loLdcommon.gcFirmnumber + "'" + " and  settlementcontrol.cexchangecode=" + "'" + tcExchangecode + "'" + " and  settlementcontrol.cbooktypecode =" + "'" + tcBooktypecode + "'" + "  and  settlementcontrol.nsettlementnumber=" + " '" + tnSettlement.ToString() + "'" + ") ";
                lcSqlcommand = lcSqlcommand +  " and accountsmaster.cclient in (Select CLIENTMASTER.CCODE FROM settings.clientmaster WHERE clientmaster.cfirmnumber = " + "'" + loLdcommon.gcFirmnumber + "'" + " and  clientmaster.cselect='Y' ) ";
                lcSqlcommand = lcSqlcommand +  " group by accountsmaster.cclient,accountsmaster.cexchange   ";
                lcSqlcommand = lcSqlcommand +  " )page1, ";
                lcSqlcommand = lcSqlcommand +  " ( ";
                // page2 applies the same client limits, but only to the selected exchange and only
                // to the ledger whose code equals the selected bank code.
                lcSqlcommand = lcSqlcommand + " select trim(accountsmaster.cclient) as cclient,accountsmaster.cexchange,sum(nvl(dramount,0)-nvl(cramount,0)) as cbankamount ";
                lcSqlcommand = lcSqlcommand + " from acmast100.accountsmaster left outer join  accountsetup on(accountsetup.cfirmnumber=" + " '" + loLdcommon.gcFirmnumber + "'" + "  and accountsetup.cexchangecode=accountsmaster.cexchange and ";
                lcSqlcommand = lcSqlcommand + " accountsmaster.cledger=accountsetup.cledger) ";
                lcSqlcommand = lcSqlcommand + " where accountsmaster.cfirmnumber=" + " '" + loLdcommon.gcFirmnumber + "'" + " and ";
                lcSqlcommand = lcSqlcommand + " accountsmaster.cexchange=" + "'" + tcExchangecode + "' and ";
                lcSqlcommand = lcSqlcommand + " accountsmaster.cwindow= " + "" + loLdcommon.gnFinancialyear + "" + " and  ";
                lcSqlcommand = lcSqlcommand + " accountsmaster.cclient in (Select settlementcontrol.cclient from settledata.settlementcontrol where settlementcontrol.cfirmnumber= " + "'" + loLdcommon.gcFirmnumber + "'" + " and  settlementcontrol.cexchangecode=" + "'" + tcExchangecode + "'" + " and  settlementcontrol.cbooktypecode =" + "'" + tcBooktypecode + "'" + "  and  settlementcontrol.nsettlementnumber=" + " '" + tnSettlement.ToString() + "'" + ") ";
                lcSqlcommand = lcSqlcommand + " and accountsmaster.cclient in (Select CLIENTMASTER.CCODE FROM settings.clientmaster WHERE clientmaster.cfirmnumber = " + "'" + loLdcommon.gcFirmnumber + "'" + " and  clientmaster.cselect='Y' ) ";
                lcSqlcommand = lcSqlcommand + " and accountsmaster.cledger='" + tcBankcode + "' ";
                lcSqlcommand = lcSqlcommand + " group by accountsmaster.cclient,accountsmaster.cexchange ";
                lcSqlcommand = lcSqlcommand + " )page2, ";
                lcSqlcommand = lcSqlcommand + " ( ";
                // page3 repeats page2's bank-ledger sum for exchange 9999.
                lcSqlcommand = lcSqlcommand + " select trim(accountsmaster.cclient) as cclient,accountsmaster.cexchange,sum(nvl(dramount,0)-nvl(cramount,0)) as cbankamount ";
                lcSqlcommand = lcSqlcommand + " from acmast100.accountsmaster left outer join  accountsetup on(accountsetup.cfirmnumber=" + " '" + loLdcommon.gcFirmnumber + "'" + "  and accountsetup.cexchangecode=accountsmaster.cexchange and ";
                lcSqlcommand = lcSqlcommand + " accountsmaster.cledger=accountsetup.cledger) ";
                lcSqlcommand = lcSqlcommand + " where accountsmaster.cfirmnumber=" + " '" + loLdcommon.gcFirmnumber + "' and  ";
                lcSqlcommand = lcSqlcommand + " accountsmaster.cexchange='9999' and  ";
                lcSqlcommand = lcSqlcommand + " accountsmaster.cwindow= " + "" + loLdcommon.gnFinancialyear + "" + " and  ";
                lcSqlcommand = lcSqlcommand + " accountsmaster.cclient in (Select settlementcontrol.cclient from settledata.settlementcontrol where settlementcontrol.cfirmnumber= " + "'" + loLdcommon.gcFirmnumber + "'" + " and  settlementcontrol.cexchangecode=" + "'" + tcExchangecode + "'" + " and  settlementcontrol.cbooktypecode =" + "'" + tcBooktypecode + "'" + " and settlementcontrol.nsettlementnumber=" + " '" + tnSettlement.ToString() + "'" + ") ";
                lcSqlcommand = lcSqlcommand + " and accountsmaster.cclient in (Select CLIENTMASTER.CCODE FROM settings.clientmaster WHERE clientmaster.cfirmnumber = " + "'" + loLdcommon.gcFirmnumber + "'" + " and  clientmaster.cselect='Y' ) ";
                lcSqlcommand = lcSqlcommand + " and accountsmaster.cledger='" + tcBankcode + "' ";
                lcSqlcommand = lcSqlcommand + " group by accountsmaster.cclient,accountsmaster.cexchange ";
                lcSqlcommand = lcSqlcommand + " )page3, ";
                lcSqlcommand = lcSqlcommand + " ( ";
                // page4 and page5 sum the bank ledger over exchange 10000 and the first collected
                // ledger type; both subqueries are built from identical text.
                lcSqlcommand = lcSqlcommand + " select trim(accountsmaster.cclient) as cclient,accountsmaster.cexchange,sum(nvl(dramount,0)-nvl(cramount,0)) as cbankamount ";
                lcSqlcommand = lcSqlcommand + " from acmast100.accountsmaster left outer join  accountsetup on(accountsetup.cfirmnumber=" + " '" + loLdcommon.gcFirmnumber + "'" + "  and accountsetup.cexchangecode=accountsmaster.cexchange and ";
                lcSqlcommand = lcSqlcommand + " accountsmaster.cledger=accountsetup.cledger) ";
                lcSqlcommand = lcSqlcommand + " where accountsmaster.cfirmnumber=" + " '" + loLdcommon.gcFirmnumber + "'" + " and ";
                lcSqlcommand = lcSqlcommand + " accountsmaster.cexchange in ('10000'" + cLedgerType1 + ")" + " and  ";
                lcSqlcommand = lcSqlcommand + " accountsmaster.cwindow= " + "" + loLdcommon.gnFinancialyear + "" +" and  ";
                lcSqlcommand = lcSqlcommand + " accountsmaster.cclient in (Select settlementcontrol.cclient from settledata.settlementcontrol where settlementcontrol.cfirmnumber= " + "'" + loLdcommon.gcFirmnumber + "'" + " and  settlementcontrol.cexchangecode=" + "'" + tcExchangecode + "'" + " and  settlementcontrol.cbooktypecode =" + "'" + tcBooktypecode + "'" + "  and  settlementcontrol.nsettlementnumber=" + " '" + tnSettlement.ToString() + "'" + ") ";
                lcSqlcommand = lcSqlcommand + " and accountsmaster.cclient in (Select CLIENTMASTER.CCODE FROM settings.clientmaster WHERE clientmaster.cfirmnumber = " + "'" + loLdcommon.gcFirmnumber + "'" + " and  clientmaster.cselect='Y' ) ";
                lcSqlcommand = lcSqlcommand + " and accountsmaster.cledger='" + tcBankcode + "' ";
                lcSqlcommand = lcSqlcommand + " group by accountsmaster.cclient,accountsmaster.cexchange ";
                lcSqlcommand = lcSqlcommand + " )page4, ";
                lcSqlcommand = lcSqlcommand + " ( ";
                lcSqlcommand = lcSqlcommand + " select trim(accountsmaster.cclient) as cclient,accountsmaster.cexchange,sum(nvl(dramount,0)-nvl(cramount,0)) as cbankamount ";
                lcSqlcommand = lcSqlcommand + " from acmast100.accountsmaster left outer join  accountsetup on(accountsetup.cfirmnumber=" + " '" + loLdcommon.gcFirmnumber + "'" + "  and accountsetup.cexchangecode=accountsmaster.cexchange and ";
                lcSqlcommand = lcSqlcommand + " accountsmaster.cledger=accountsetup.cledger) ";
                lcSqlcommand = lcSqlcommand + " where accountsmaster.cfirmnumber=" + " '" + loLdcommon.gcFirmnumber + "'" + " and ";
                lcSqlcommand = lcSqlcommand + " accountsmaster.cexchange in ('10000'" + cLedgerType1 + ")" + " and  ";
                lcSqlcommand = lcSqlcommand + " accountsmaster.cwindow= " + "" + loLdcommon.gnFinancialyear + "" + " and  ";
                lcSqlcommand = lcSqlcommand + " accountsmaster.cclient in (Select settlementcontrol.cclient from settledata.settlementcontrol where settlementcontrol.cfirmnumber= " + "'" + loLdcommon.gcFirmnumber + "'" + " and  settlementcontrol.cexchangecode=" + "'" + tcExchangecode + "'" + " and  settlementcontrol.cbooktypecode =" + "'" + tcBooktypecode + "'" + "  and  settlementcontrol.nsettlementnumber=" + " '" + tnSettlement.ToString() + "'" + ") ";
                lcSqlcommand = lcSqlcommand + " and accountsmaster.cclient in (Select CLIENTMASTER.CCODE FROM settings.clientmaster WHERE clientmaster.cfirmnumber = " + "'" + loLdcommon.gcFirmnumber + "'" + " and  clientmaster.cselect='Y' ) ";
                lcSqlcommand = lcSqlcommand + " and accountsmaster.cledger='" + tcBankcode + "' ";
                lcSqlcommand = lcSqlcommand + " group by accountsmaster.cclient,accountsmaster.cexchange ";
                lcSqlcommand = lcSqlcommand + " )page5, ";
                // The five subqueries are inner-joined to accounts by client and to
                // settlementcontrol by exchange. A client is therefore returned only when every
                // subquery produced a row for it under the selected exchange, and a client with no
                // bank-ledger entries there drops out.
                lcSqlcommand = lcSqlcommand + " settlementcontrol,accounts.clientbreakup,settings.accounts,settings.clientmaster ";
                // The left join keeps clients whose cbankcode has no bankmaster row; nvl shows the
                // missing code as *** inside cgenline.
                lcSqlcommand = lcSqlcommand + " left outer join settings.bankmaster on( clientmaster.cbankcode=bankmaster.cbankcode ) ";
                lcSqlcommand = lcSqlcommand + " where clientmaster.cfirmnumber= " + "'" + loLdcommon.gcFirmnumber + "'" + " ";
                lcSqlcommand = lcSqlcommand + " and page1.cclient=accounts.cclient ";
                lcSqlcommand = lcSqlcommand + " and page2.cclient=accounts.cclient ";
                lcSqlcommand = lcSqlcommand + " and page3.cclient=accounts.cclient ";
                lcSqlcommand = lcSqlcommand + " and page4.cclient=accounts.cclient ";
                lcSqlcommand = lcSqlcommand + " and page5.cclient=accounts.cclient ";
                lcSqlcommand = lcSqlcommand + " and settlementcontrol.cclient=accounts.cclient ";
                lcSqlcommand = lcSqlcommand + " and accounts.cclient = clientbreakup.cclient ";
                lcSqlcommand = lcSqlcommand + " and accounts.cclient =settlementcontrol.cclient ";
                lcSqlcommand = lcSqlcommand + " and settlementcontrol.cexchangecode = " + "'" + tcExchangecode + "'" + " ";
                lcSqlcommand = lcSqlcommand + " and settlementcontrol.cexchangecode =  page1.cexchange ";
                lcSqlcommand = lcSqlcommand + " and settlementcontrol.cexchangecode =  page2.cexchange ";
                lcSqlcommand = lcSqlcommand + " and settlementcontrol.cexchangecode =  page3.cexchange ";
                lcSqlcommand = lcSqlcommand + " and settlementcontrol.cexchangecode =  page4.cexchange ";
                lcSqlcommand = lcSqlcommand + " and settlementcontrol.cexchangecode =  page5.cexchange ";
                lcSqlcommand = lcSqlcommand + " and  settlementcontrol.cbooktypecode =" + "'" + tcBooktypecode + "'" + " ";
                lcSqlcommand = lcSqlcommand + " and  settlementcontrol.nsettlementnumber= " + " '" + tnSettlement.ToString() + "'" + " ";
           
                // Category clause chosen by the switch; it begins with and, or is a single space.
                lcSqlcommand = lcSqlcommand + lcEntityfilter;
            
                // Unless the whole bank is chosen, only clients whose cbankcode equals the escaped
                // tcClientbankcode are kept.
                if (tnEntirebank != 1)
                {
                    lcSqlcommand = lcSqlcommand + " and clientmaster.cbankcode=  " + "'" + tcClientbankcode + "'" + "";
                }
                else
                {
                    lcSqlcommand = lcSqlcommand + " ";
                }
                lcSqlcommand = lcSqlcommand + " and clientmaster.indian_outdian = 'I' ";
                lcSqlcommand = lcSqlcommand + " and clientmaster.cbankacctype is not null ";
                lcSqlcommand = lcSqlcommand + " and nvl(clientmaster.cstatus,'..')<>'BA' ";
                
                // Unless cleared balances are wanted, a client must show something outstanding,
                // and each test uses a 0.01 margin. For example, NEXPADJ 100 against NRECADJ 60
                // plus NCOLLECTION 39.995 leaves 0.005, which fails the first test. The other
                // tests accept an auto-debit sum above 0.01 with a closing balance below -0.01,
                // conditions on clientop rows from other exchanges up to the upto date, or page1's
                // closing balance.
                if (tnClearbalance == 0)
                {
                    lcSqlcommand = lcSqlcommand+ " and ((clientbreakup.NEXPADJ-(clientbreakup.NRECADJ+clientbreakup.NCOLLECTION+clientbreakup.NPAYMENTADJ+clientbreakup.NOBGROSSADJ))>0.01 ";

                  lcSqlcommand = lcSqlcommand + "  or  (nvl(page1.cautodebitamount,0)>0.01 and nvl(clientbreakup.nclosingbalance,0)<-0.01 ) ";

                  lcSqlcommand = lcSqlcommand + "  or  ( ";
                  // tdLastdate goes into the SQL as text in dd-MMM-yyyy form, with the month
                  // abbreviation taken from the current culture. The comparison with dledgerdate
                  // therefore depends on the database accepting that text as a date.
                  lcSqlcommand = lcSqlcommand + "  clientbreakup.cclient not in  ( select op.cclient  from settledata.clientop op  where op.cfirmnumber=" + "'" + loLdcommon.gcFirmnumber + "'" + " and op.cexchangecode<> " + "'" + tcExchangecode + "'" + " and op.dledgerdate<=" + "'" + tdLastdate.ToString("dd-MMM-yyyy") + "'" + "  " ;
                  lcSqlcommand = lcSqlcommand + "  and  (( ";
                  lcSqlcommand = lcSqlcommand + "  ((op.nexpadj-(op.nrecadj+op.ncollection+op.npaymentadj+nobgrossadj))>0.01 ";
                  lcSqlcommand = lcSqlcommand + "  )and nvl(op.nautodrflag,0)=1  ";
                  lcSqlcommand = lcSqlcommand + "  and op.cclient in ( select settlementcontrol.cclient  from settledata.settlementcontrol  where settlementcontrol.cfirmnumber=" + "'" + loLdcommon.gcFirmnumber + "'" + " and settlementcontrol.nsettlementnumber=" + " '" + tnSettlement.ToString() + "'" + "   and   ";
              
                  lcSqlcommand = lcSqlcommand + "  settlementcontrol.cexchangecode= " + "'" + tcExchangecode + "'" + " and settlementcontrol.cbooktypecode=" + "'" + tcBooktypecode + "'" + " and settlementcontrol.cclient in    ";
                  lcSqlcommand = lcSqlcommand + "  ( select clientmaster.ccode   from settings.clientmaster   where clientmaster.cfirmnumber=" + "'" + loLdcommon.gcFirmnumber + "'" + " and clientmaster.cselect='Y'   )) ";
                  lcSqlcommand = lcSqlcommand + "  or  (op.nclosingbalance>0.01 and nvl(op.nautodrflag,0)=0  and op.cclient in ( select settlementcontrol.cclient  from settledata.settlementcontrol  where settlementcontrol.cfirmnumber=" + "'" + loLdcommon.gcFirmnumber + "'" + " and settlementcontrol.nsettlementnumber=" + " '" + tnSettlement.ToString() + "'" + "   and   ";
                  lcSqlcommand = lcSqlcommand + "  settlementcontrol.cexchangecode= " + "'" + tcExchangecode + "'" + " and settlementcontrol.cbooktypecode=" + "'" + tcBooktypecode + "'" + " and settlementcontrol.cclient in    ";
                  lcSqlcommand = lcSqlcommand + "  ( select clientmaster.ccode   from settings.clientmaster   where clientmaster.cfirmnumber=" + "'" + loLdcommon.gcFirmnumber + "'" + " and clientmaster.cselect='Y'   ))) ";

                  lcSqlcommand = lcSqlcommand + "  or  (page1.cclosingbalance>0.01 and clientmaster.cclient not in  ( select clientmaster.ccode from settings.clientmaster where clientmaster.cfirmnumber= " + "'" + loLdcommon.gcFirmnumber + "'" + " and  ";
                  lcSqlcommand = lcSqlcommand + "  clientmaster.cexchangecode<>" + "'" + tcExchangecode + "'" + "  and clientmaster.cescrowac is not null and clientmaster.cselect='Y'  and  clientmaster.cexchangecode=" + " '" + loLdcommon.gcExchangecode + "'" + " ))  ";
                  lcSqlcommand = lcSqlcommand + "  ) ";
                }
                else  
                {
                    lcSqlcommand = lcSqlcommand + " ";
                }

                // The branch, own-stock, hierarchy, foreign-balance, alias-branch and category-*
                // clauses are appended here; any that are empty add nothing.
                lcSqlcommand = lcSqlcommand + lcFobrokerfilter + "";
                lcSqlcommand = lcSqlcommand + lcOwnstockfilter + lcAccountsfilter;
                lcSqlcommand = lcSqlcommand + " " + lcFobalfilter + lcBalclientcodes + lcAutomsg + " ";

                // With a settlement selected, a client is dropped when its composed line matches a
                // cgenline already in paymentrelease for the same exchange, book type, settlement,
                // bank, cheque book and financial year, so lines already written for this cheque
                // book are not offered again. The marker is M with product breakup and F without,
                // and the narration fields from accounts end the string.
                if (tnSettleselect == 1)
                {
                    lcSqlcommand = lcSqlcommand + " and (trim(clientmaster.ccode)||'|'||trim(clientbreakup.cclient)||'|'||trim(clientmaster.cexchangecode)||'|'||trim(page1.caccountsamount)||'|'||trim(page2.cbankamount)||'|'||trim(page3.cbankamount)||'|'||trim(page4.cbankamount)||'|'||trim(page5.cbankamount)||'|'|| ";
                
                    if (tnProductbreakup == 1)
                    {
                        lcSqlcommand = lcSqlcommand + "  '|M'||'|'||trim(clientmaster.cescrowaccount)||'|'||trim(clientmaster.cid)||'|'||trim(clientmaster.cnabankaccount)||'|'||trim(clientmaster.cnabankname)||'|'||trim(clientmaster.cnabankaddress)||'|'||trim(clientmaster.cnabankcity)||'|'||trim(clientmaster.cnabankifsc)||'|'||trim(clientmaster.cnabankmicr)||'|'||trim(clientmaster.cnabankpin)||'|'||trim(nvl(bankmaster.cbankcode,'***'))||'|'||trim(clientmaster.cnabankcode)||'|'||trim(clientmaster.cnrinrmobile)||'|'||trim(clientmaster.cnriemail)||'|'||trim(clientmaster.cpannrinum)||'|'||trim(nvl(clientmaster.cnrirefid,''))||'|'||trim(nvl(clientmaster.cnri,' '))||'|'||trim(nvl(clientmaster.cbenaccnum,' '))||'|'||trim(nvl(clientmaster.cbenaccnum1,' '))||'|'||trim(nvl(clientmaster.cbenaccnum2,' '))||'|'||'***'||'|'|| ";
                    }
                    else
                    {
                        lcSqlcommand = lcSqlcommand + "  '|F'||'|'||trim(clientmaster.cescrowaccount)||'|'||trim(clientmaster.cid)||'|'||trim(clientmaster.cnabankaccount)||'|'||trim(clientmaster.cnabankname)||'|'||trim(clientmaster.cnabankaddress)||'|'||trim(clientmaster.cnabankcity)||'|'||trim(clientmaster.cnabankifsc)||'|'||trim(clientmaster.cnabankmicr)||'|'||trim(clientmaster.cnabankpin)||'|'||trim(nvl(bankmaster.cbankcode,'***'))||'|'||trim(clientmaster.cnabankcode)||'|'||trim(clientmaster.cnrinrmobile)||'|'||trim(clientmaster.cnriemail)||'|'||trim(clientmaster.cpannrinum)||'|'||trim(nvl(clientmaster.cnrirefid,''))||'|'||trim(nvl(clientmaster.cnri,' '))||'|'||trim(nvl(clientmaster.cbenaccnum,' '))||'|'||trim(nvl(clientmaster.cbenaccnum1,' '))||'|'||trim(nvl(clientmaster.cbenaccnum2,' '))||'|'||'***'||'|'|| ";
                    }
                    lcSqlcommand = lcSqlcommand + " trim(accounts.cnarration1)||'|'|| ";
                    lcSqlcommand = lcSqlcommand + " trim(accounts.cnarration2)||'|'|| ";
                    lcSqlcommand = lcSqlcommand + " trim(accounts.cnarration3)||'|'|| ";
                    lcSqlcommand = lcSqlcommand + " trim(accounts.cnarration4)||'|') not in ";
                    lcSqlcommand = lcSqlcommand + " ( ";
              
                    lcSqlcommand = lcSqlcommand + " select existing.cgenline ";

                    lcSqlcommand = lcSqlcommand + " from ";
                    lcSqlcommand = lcSqlcommand + " ( ";
                    lcSqlcommand = lcSqlcommand + " select distinct trim(paymentrelease.cclient)||'|'|| ";
                    lcSqlcommand = lcSqlcommand + " trim(paymentrelease.ccode)||'|'|| ";
                    lcSqlcommand = lcSqlcommand + " trim(paymentrelease.cexchangecode)||'|'|| ";
                    lcSqlcommand = lcSqlcommand + " trim(paymentrelease.namount)||'|'||trim(paymentrelease.bamount)||'|'||trim(paymentrelease.tamount)||'|'||trim(paymentrelease.inamount)||'|'||trim(paymentrelease.oramount)||'|'|| ";
                    lcSqlcommand = lcSqlcommand + " trim(paymentrelease.narration1)||'|'|| ";
                    lcSqlcommand = lcSqlcommand + " trim(paymentrelease.narration2)||'|'|| ";
                    lcSqlcommand = lcSqlcommand + " trim(paymentrelease.narration3)||'|'|| ";
                    lcSqlcommand = lcSqlcommand + " trim(paymentrelease.narration4)||'|'|| ";
                    lcSqlcommand = lcSqlcommand + " trim(nvl(paymentrelease.camount,'N'))||'|'|| ";
                    lcSqlcommand = lcSqlcommand + " trim(nvl(paymentrelease.cn,'N'))||'|'|| ";
                    lcSqlcommand = lcSqlcommand + " trim(nvl(paymentrelease.ca,'N'))||'|'|| ";
                    lcSqlcommand = lcSqlcommand + " trim(nvl(paymentrelease.ci,'N'))||'|'|| ";
                    lcSqlcommand = lcSqlcommand + " trim(nvl(paymentrelease.co,'N'))||'|' as cgenline ";

                    lcSqlcommand = lcSqlcommand + " from settledata.paymentrelease ";
                    lcSqlcommand = lcSqlcommand + " where paymentrelease.cfirmnumber=" + " '" + loLdcommon.gcFirmnumber + "'" + " ";
                    // tcCashsettlementfilter is appended as given, and lcBalclientwhere follows it
                    // directly. lcBalclientwhere holds only quoted codes and a closing
                    // parenthesis, so the text before it has to open the in-list.
                    lcSqlcommand = lcSqlcommand + tcCashsettlementfilter + "" + lcBalclientwhere;
                    lcSqlcommand = lcSqlcommand + " and paymentrelease.cexchangecode=" + "'" + tcExchangecode + "'" + " ";
                    lcSqlcommand = lcSqlcommand + " and paymentrelease.cbooktypecode =" + "'" + tcBooktypecode + "'" + " ";
                    lcSqlcommand = lcSqlcommand + " and paymentrelease.nsettlementnumber= " + " '" + tnSettlement.ToString() + "'" + " ";
                    lcSqlcommand = lcSqlcommand + " and paymentrelease.cbankcode=  " + "'" + tcBankcode + "'" + "";
                    lcSqlcommand = lcSqlcommand + " and paymentrelease.cbookno= " + "'" + tcCqddno + "'" + "";
                    lcSqlcommand = lcSqlcommand + "  and paymentrelease.cwindow= " + "" + loLdcommon.gnFinancialyear + "" + "";
                    lcSqlcommand = lcSqlcommand + ") existing ";
                    lcSqlcommand = lcSqlcommand + " ) ";
                }

                // Clients whose cnabankcode is one of these listed codes are excluded. nvl maps a
                // null code to ***, which is not listed, so clients without a code stay in.
                lcSqlcommand = lcSqlcommand + " and nvl(clientmaster.cnabankcode,'***')<>'EQUP' ";
                lcSqlcommand = lcSqlcommand + " and nvl(clientmaster.cnabankcode,'***')<>'VNUP' ";
                lcSqlcommand = lcSqlcommand + " and nvl(clientmaster.cnabankcode,'***')<>'GUNUP' ";
                lcSqlcommand = lcSqlcommand + " and nvl(clientmaster.cnabankcode,'***')<>'*' ";
                lcSqlcommand = lcSqlcommand + " and nvl(clientmaster.cnabankcode,'***')<>'**' ";

                // Rows come out grouped by client bank code. With product breakup, larger
                // auto-debit sums come first within each bank, and cstkaccno orders the rest.
                if (tnProductbreakup == 0)
                {
                    lcSqlcommand = lcSqlcommand + "  order by clientmaster.cbankcode,clientmaster.cstkaccno ";

                }
                else
                {
                    lcSqlcommand = lcSqlcommand + "  order by clientmaster.cbankcode,nvl(page1.cautodebitamount,0) desc ";
                    lcSqlcommand = lcSqlcommand + "  ,clientmaster.cstkaccno ";
                
                }

                // Fill adds the cgenline column to the cleared table, because the table does not
                // have that column yet.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loStackholderdt);
            
                // On success the message is a record count rather than an OK status, for example
                // No. of Recs in paymentrelease 12. Zero rows is still a non-null, successful
                // result.
                loLdcommon.gcErrormessage = "No. of Recs in paymentrelease " + loStackholderdt.Rows.Count.ToString();

                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                return loStackholderdt;
            }
            catch (Exception ex)
            {
                // Takes the line number from the first ':line N' in the stack trace. When the
                // trace has no line information, lnErrorline stays 0, and a match at position 0
                // also leaves it at 0.
                int lnErrorline = 0;
                if (Regex.IsMatch(ex.StackTrace, ":line"))
                {
                    if (Regex.Match(ex.StackTrace, ":line").Index > 0)
                    {
                        int.TryParse(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value, out lnErrorline);
                    }
                }

                // The message names the method and the line. The log also receives the stack
                // trace, firm, user and lcSqlcommand, which holds the last query text assembled
                // before the failure, possibly incomplete, or an empty string when none was built.
                loLdcommon.gcErrormessage = "Error : " + ex.Message + Environment.NewLine + "Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line : " + lnErrorline;
                loLdcommon.WriteToErrorLog("paymentdetermination", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSqlcommand);

                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                return null;
            }

        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: AB'C becomes
        /// AB''C. A null input returns null, which later concatenates into the SQL as an empty
        /// string.
        /// </summary>
        private static string escapeliteral(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }

    }
}
