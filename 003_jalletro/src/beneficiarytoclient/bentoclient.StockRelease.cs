/*
 * Builds the stock-release fee dataset for one client. It first checks that the shared Oracle
 * connection is open and that the process is 64-bit on a 64-bit OS. It then derives an optional
 * branch filter from the branch settings held on loLdcommon, confirms the firm exists in sysfirm
 * and rejects blacklisted clients. Last, it runs one UNION query that pairs equity service charges
 * with the client's stock accruals. Every query is literal SQL text run through the shared
 * loLdcommon.moDataadapter on loLdcommon.gcConn. Results come back as null on any failure, with
 * the reason in gcErrormessage, or as a DataSet holding one table named Equity.
 */
using System;
using System.Linq;

using System.IO;

using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Reflection;
using System.Runtime;

using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

using Oracle.ManagedDataAccess.Client;


using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;


namespace beneficiarytoclient
{
    public partial class bentoclient
    {
        /// <summary>
        /// tdTransactiondate is an exclusive upper bound on accrual dates. tnEntirerefno chooses
        /// between one reference number (value 0) and all references (any other value).
        /// tcReferencenumber is read only in the 0 case. Every exit path that finds gcConn open
        /// closes it, so the caller must reopen the connection before the next call.
        /// </summary>
        public DataSet Stockrelease(DateTime tdTransactiondate, string tcClientcode,
 Ldcommon.ldclasslibrary loLdcommon,
 int tnDatasessionid, int tnEntirerefno, string tcReferencenumber)
        {
            // Declared outside the try block so the catch block can log the last SQL text built;
            // an exception raised before the first query is assembled logs null or an empty
            // string.
            string lcSql = null;
            string lcBranchcodefilter;
            string lcCondition;
            int lnI;
            DataTable Tempfirmdb;
            DataTable loServiceTable;
            DataSet loDataset;
            DataTable validationTbl;

            DataSet bentoclient1 = null;
            try
            {
                // An unopened connection ends the call at once with a configured message. There is
                // nothing to close on this path.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = loLdcommon.Ldinisetup.gcConfighandling_11();
                    bentoclient1 = null;
                    return bentoclient1;
                }

                // A 32-bit process on a 64-bit OS is refused before any query runs. The open
                // connection is closed, so the caller must reopen it.
                if (Environment.Is64BitOperatingSystem && ! Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = loLdcommon.Ldinisetup.RetrieveInitialconfig_(205);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    bentoclient1 = null;
                    return bentoclient1;
                }

                lcBranchcodefilter = "";
                lcCondition = "";
                // A null client code becomes empty, and each single quote is doubled so the value
                // can sit inside the quoted SQL literals below; for example O'Neil becomes
                // O''Neil.
                string lcClientcode = (tcClientcode ?? string.Empty).Replace("'", "''");

                // Branch filtering applies only when gcBranchid starts with "0" and is not "0000";
                // otherwise both filters stay empty and all branches are included. An empty
                // gcBranchid makes Substring throw, which lands in the catch block.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "0")
                {
                    if (loLdcommon.gcBranchid != "0000")
                    {
                        // gnSubho equal to 1 builds an IN list from gaSubbranchho; any other value
                        // filters on the single gcBranchcode instead.
                        if (loLdcommon.gnSubho == 1)
                        {
                            lnI = 1;
                            lcBranchcodefilter = " sysfirmsubbr.bodealer in ( ";

                            // The array is read as a list ended by its first blank entry: each
                            // code is quoted, a comma follows while the next entry is non-blank,
                            // and at a blank next entry ") " is appended and the loop stops. With
                            // entries A1, B2 and a blank, this yields " sysfirmsubbr.bodealer in (
                            // 'A1', 'B2') ".
                            for (lnI = 0; lnI <= (loLdcommon.gaSubbranchho.Length - 1); lnI++)
                            {
                                lcBranchcodefilter = lcBranchcodefilter + " '" + loLdcommon.gaSubbranchho[lnI] + "'";

                                if (((lnI + 1) <= (loLdcommon.gaSubbranchho.Length - 1)))
                                {
                                    if ((loLdcommon.gaSubbranchho[lnI + 1]).Trim() != (string.Empty))
                                    {
                                        lcBranchcodefilter = lcBranchcodefilter + ",";
                                    }
                                    else
                                    {
                                        lcBranchcodefilter = lcBranchcodefilter + ") ";
                                        break;
                                    }
                                }
                            }

                            // When any one of these filter flags is 1, a second list is collected
                            // from gaSubbranchcode into lcCondition using the same
                            // blank-terminated walk. For each entry the flags are tested in the
                            // fixed order below, and the first flag set to 1 decides how that
                            // entry is written.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnCrossdealerfilter == 1)
                            {
                                lnI = 0;
                                lcCondition += " sysfirmsubbr.bodealer in ( ";

                                for (lnI = 0; lnI <= (loLdcommon.gaSubbranchcode.Length - 1); lnI++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcCondition = lcCondition + "" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcCondition = lcCondition + "" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcCondition = lcCondition + "" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcCondition = lcCondition + "" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }
                                    else if (loLdcommon.gnCrossdealerfilter == 1)
                                    {
                                        lcCondition = lcCondition + "" + loLdcommon.gaSubbranchcode[lnI] + "" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcCondition = lcCondition + "" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcCondition = lcCondition + "" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }
                                    else
                                    {
                                        lcCondition = lcCondition + "" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }

                                    if (((lnI + 1) <= (loLdcommon.gaSubbranchcode.Length - 1)))
                                    {
                                        if ((loLdcommon.gaSubbranchcode[lnI + 1]).Trim() != (string.Empty))
                                        {
                                            lcCondition = lcCondition + ",";
                                        }
                                        else
                                        {
                                            lcCondition = lcCondition + ") ";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A single branch code is quoted as-is; gcBranchcode is not
                            // quote-escaped here.
                            lcBranchcodefilter = " sysfirmsubbr.bodealer in ( '" + loLdcommon.gcBranchcode + "') ";
                        }
                    }
                }

                // Confirms the firm exists in sysfirm before any fee work. gcFirmnumber is spliced
                // in unquoted, so it must hold plain numeric text.
                Tempfirmdb = new DataTable();
                lcSql = string.Empty;
                lcSql += " select dbname,con_server,con_user,con_password,";
                lcSql += "to_number(con_port) from sysfirm ";
                lcSql = lcSql + " where firmnumber =" + loLdcommon.gcFirmnumber + "";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                var cnt = loLdcommon.moDataadapter.Fill(Tempfirmdb);
                // No sysfirm row means the firm is unknown; the connection is closed and null is
                // returned.
                if (Tempfirmdb.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Firm number " + loLdcommon.gcFirmnumber + " not define in sysfirm";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    bentoclient1 = null;
                    return bentoclient1;
                }
                short lwMainport = Convert.ToInt16(Tempfirmdb.Rows[0]["con_port"]);
                validationTbl = new DataTable();
                // Looks for an address row with attention '00001' for this client under the firm's
                // broker code. The presence of any such row alone is treated as a blacklisted
                // account; the selected column's value is not read.
                lcSql = "select clientaddress.blacklisted from clientaddress ";
                lcSql += "inner join sysfirm on  sysfirm.firmnumber =" + loLdcommon.gcFirmnumber + "";
                lcSql = lcSql + "  and clientaddress.brokercode=sysfirm.brokercode and clientaddress.clientcode='" + lcClientcode + "' ";
                lcSql += "where clientaddress.attention='00001'";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(validationTbl);
                // A blacklisted client stops the release before fees are loaded, with the
                // connection closed and null returned.
                if (validationTbl.Rows.Count != 0)
                {
                    loLdcommon.gcErrormessage = "Unable to process this transactions. Client " + tcClientcode + " is a blacklisted account.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    bentoclient1 = null;
                    return bentoclient1;
                }

                loDataset = new DataSet();
                // ============= Load equity services charge

                loServiceTable = new DataTable();
                lcSql = string.Empty;

                // The CTE tb gathers the firm's APPLICABLEFEE charges for services whose
                // brokertype is T or B, each labelled 'Equity' and 'AfterStamp'.
                lcSql += "WITH tb AS (select 'Equity' brokertype,sysservicecharge.serviceid servicecode,";
                lcSql += "sysservicecharge.description,sysservicecharge.minamount,";
                lcSql += "sysservicecharge.maxamount,sysservicecharge.rate,sysservicecharge.feeper,";
                lcSql += "sysservicecharge.feedivider,sysservicecharge.glcode,";
                lcSql += "'AfterStamp' accruedtype from sysservicecharge ";
                lcSql += "inner join sysservice on sysservice.firmnumber =" + loLdcommon.gcFirmnumber + " ";
                lcSql += "and sysservice.serviceid = sysservicecharge.serviceid ";
                lcSql += "and sysservicecharge.servicetype = 'APPLICABLEFEE' ";
                lcSql += "and sysservice.servicetype = sysservicecharge.servicetype ";
                lcSql += "and sysservice.brokertype in ('T','B')  ";
                lcSql += ") ";

                // First branch: every tb charge is cross-joined with each of the client's sone and
                // stock_accrual pairs that match on stock code, carrying the accrual quantity and
                // stamp figures.
                lcSql += "SELECT tb.*,sone.cfeetounit as sharecunit,sone.furtheredge as furtheredge, ";
                lcSql += "stock_accrual.accruedqty as accruedqty ";
                lcSql += ",stock_accrual.atstamprate as atstamprate,stock_accrual.totalatstampamount as totalatstampamount ";
                lcSql += ",stock_accrual.totalamount_withstamp as totalamount_withstamp ";
                lcSql += "FROM tb,sone  INNER JOIN stock_accrual ON ";
                lcSql = lcSql + "stock_accrual.stockcode = sone.stock_code " + lcBranchcodefilter;
                // With tnEntirerefno at 0, only accruals under tcReferencenumber are kept, and
                // that argument must then be non-null. Any other value leaves the reference
                // unrestricted.
                if (tnEntirerefno == 0)
                {
                    lcSql = lcSql + "AND stock_accrual.referenceno = '" + tcReferencenumber.Replace("'", "''") + "' ";
                }
                lcSql += lcCondition;
                lcSql += "AND sone.firmnumber =" + loLdcommon.gcFirmnumber + " ";
                // The comparison is strictly less than, so accruals dated on the transaction date
                // itself are excluded. The date is written with the current culture's abbreviated
                // month name, which Oracle's 'Mon' mask must accept.
                lcSql += "AND stock_accrual.stocktransdate <  to_date('" + tdTransactiondate.ToString("dd-MMM-yyyy") + "','dd-Mon-yyyy')";
                lcSql += "AND  sone.client = '" + lcClientcode + "' ";

                // UNION removes rows that are identical across branches, so a charge repeated by
                // several branches appears once per distinct accrual row.
                lcSql += "union ";
                // Second branch: the same accrual columns, priced with the BASE client's charge
                // rows instead of the CTE's charges, joined through stock_accrual.firmnumber.
                lcSql += "select 'Equity' brokertype, aw.serviceid servicecode, aw.description,aw.minamount,";
                lcSql += "aw.maxamount,aw.rate,aw.feeper,aw.feedivider,aw.glcode,'AfterStamp' accruedtype, ";
                lcSql += "sone.cfeetounit as sharecunit,sone.furtheredge as furtheredge, ";
                lcSql += "stock_accrual.accruedqty as accruedqty ";
                lcSql += ",stock_accrual.atstamprate as atstamprate,stock_accrual.totalatstampamount as totalatstampamount ";
                lcSql += ",stock_accrual.totalamount_withstamp as totalamount_withstamp from  ";
                lcSql += "(select * from  sysservicecharge ";
                lcSql += "inner join sysservice on sysservice.firmnumber =" + loLdcommon.gcFirmnumber + " ";
                lcSql += "and sysservice.serviceid = sysservicecharge.serviceid and sysservicecharge.servicetype = 'APPLICABLEFEE' ";
                lcSql += "and sysservice.servicetype = sysservicecharge.servicetype and sysservice.brokertype in ('T','B') ";
                lcSql += "and sysservicecharge.client = 'BASE' ";
                lcSql += ") aw, ";
                lcSql += "sone  INNER JOIN stock_accrual ON ";
                lcSql += "stock_accrual.firmnumber =" + loLdcommon.gcFirmnumber + " ";
                lcSql = lcSql + "AND stock_accrual.stockcode = sone.stock_code AND sone.client = '" + lcClientcode + "' " + lcBranchcodefilter + lcCondition;
                lcSql += "AND stock_accrual.stocktransdate < to_date('" + tdTransactiondate.ToString("dd-MMM-yyyy") + "','dd-Mon-yyyy') ";

                lcSql += "union ";
                lcSql += "select 'Equity' brokertype, aw.serviceid servicecode, aw.description,aw.minamount,";
                lcSql += "aw.maxamount,aw.rate,aw.feeper,aw.feedivider,aw.glcode,'AfterStamp' accruedtype, ";
                lcSql += "sone.cfeetounit as sharecunit,sone.furtheredge as furtheredge, ";
                lcSql += "stock_accrual.accruedqty as accruedqty ";
                lcSql += ",stock_accrual.atstamprate as atstamprate,stock_accrual.totalatstampamount as totalatstampamount ";
                lcSql += ",stock_accrual.totalamount_withstamp as totalamount_withstamp from  ";
                lcSql += "(select * from  sysservicecharge ";
                lcSql += "inner join sysservice on sysservice.firmnumber =" + loLdcommon.gcFirmnumber + " ";
                lcSql += "and sysservice.serviceid = sysservicecharge.serviceid and sysservicecharge.servicetype = 'APPLICABLEFEE' ";
                lcSql += "and sysservice.servicetype = sysservicecharge.servicetype and sysservice.brokertype in ('T','B') ";
                lcSql += "and sysservicecharge.client = 'BASE' ";
                lcSql += ") aw, ";
                lcSql += "sone  INNER JOIN stock_accrual ON ";
                lcSql += "stock_accrual.firmnumber =" + loLdcommon.gcFirmnumber + " ";
                lcSql = lcSql + "AND stock_accrual.stockcode = sone.stock_code AND sone.client = '" + lcClientcode + "' " + lcBranchcodefilter + lcCondition;
                lcSql += "AND stock_accrual.stocktransdate < to_date('" + tdTransactiondate.ToString("dd-MMM-yyyy") + "','dd-Mon-yyyy') ";

                lcSql += "union ";
                // Last branch: BASE charges with no client-specific APPLICABLEFEE override are
                // returned once, with empty share fields and zero accrual figures. This lets such
                // a fee appear even when the client has no qualifying accruals.
                lcSql += "select basefee.brokertype,servicecode,basefee.description,";
                lcSql += "minamount,maxamount,rate,feeper,feedivider,glcode,accruedtype, ";
                lcSql += "'' sharecunit, ";
                lcSql += "'' furtheredge, ";
                lcSql += "0 accruedqty ";
                lcSql += ",0 atstamprate,0 totalatstampamount ";
                lcSql += ",0 totalamount_withstamp from  ";
                lcSql += "(select 'Equity' brokertype,sysservicecharge.serviceid ";
                lcSql += "servicecode,sysservicecharge.description,sysservicecharge.minamount,";
                lcSql += "sysservicecharge.maxamount,sysservicecharge.rate,";
                lcSql += "sysservicecharge.feeper,sysservicecharge.feedivider,sysservicecharge.glcode,";
                lcSql += "'Afterstamp' accruedtype from sysservicecharge ";
                lcSql += "inner join sysservice on sysservice.firmnumber =" + loLdcommon.gcFirmnumber + " ";
                lcSql += "and sysservice.serviceid = sysservicecharge.serviceid and sysservicecharge.servicetype = 'APPLICABLEFEE' ";
                lcSql += "and sysservice.servicetype = sysservicecharge.servicetype and sysservice.brokertype in ('T','B')  ";
                lcSql += "and sysservicecharge.client = 'BASE' ";
                lcSql += "where sysservicecharge.serviceid ";
                lcSql += "not in (select serviceid from sysservicecharge ";
                // The override test uses the escaped client code, so a client with its own
                // APPLICABLEFEE row for a service hides the BASE fallback row for that service.
                lcSql += "where servicetype = 'APPLICABLEFEE' and client = '" + lcClientcode + "') ";
                lcSql += "and sysservice.firmnumber =" + loLdcommon.gcFirmnumber + " ";
                lcSql += ") basefee ";

                // The shared adapter is replaced on each query, so after return moDataadapter
                // holds the fee query.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                var rz = loLdcommon.moDataadapter.Fill(loServiceTable);
                loServiceTable.TableName = "Equity";
                // On success gcErrormessage holds an informational row count such as "Equity 12"
                // rather than an error, so callers should judge success by the null or non-null
                // return.
                loLdcommon.gcErrormessage = "Equity " + loServiceTable.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The returned DataSet always holds exactly this one table. An empty table still
                // counts as success and is returned.
                loDataset.Tables.Add(loServiceTable);
                bentoclient1 = loDataset;
                return bentoclient1;
            }
            catch (Exception ex)
            {
                // Pulls the text that starts six characters after the first "line" in the stack
                // trace. The text stays empty when "line" is absent or sits at the very start.
                string lcStacktrace = string.Empty;
                if (Regex.IsMatch(ex.StackTrace, "line"))
                {
                    if (Regex.Match(ex.StackTrace, "line").Index > 0)
                    {
                        lcStacktrace = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line", 0) + 6));
                    }
                }
                // The caught exception's message, this method's name and the extracted text are
                // combined into gcErrormessage, replacing any earlier message.
                loLdcommon.gcErrormessage = "Error Message   : " + ex.Message + Environment.NewLine + "Method name      : " + System.Reflection.MethodBase.GetCurrentMethod().Name + "Line Number in code File :" + lcStacktrace;
                // The failing SQL text is logged with the stack trace so the statement that raised
                // the error can be inspected.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, "", "", lcSql);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Every failure returns null after the connection is closed, matching the earlier
                // validation exits.
                bentoclient1 = null;
                return bentoclient1;
            }
        }

    } // Module
} // Namespace
