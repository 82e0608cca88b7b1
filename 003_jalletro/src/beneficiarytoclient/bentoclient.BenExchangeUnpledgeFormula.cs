/*
 * Builds the data for an unpledge screen by reading candidate unpledge rows from an XML file and
 * querying Oracle for a client's positive portfolio holdings that match a type 1 pledge at the
 * given depository id and code on the given pledge date. Each XML row is matched to a query row on
 * security code and depository code. A matched row gets that row's close rate in its "selected"
 * column, and the XML table is then re-sorted. Both tables are returned in one DataSet as "benxml"
 * and "benclient". The shared loLdcommon object supplies the open connection, firm number, branch
 * settings and error log, and it receives the data adapter and any error text. Every failure path
 * returns null with gcErrormessage set, so callers must test for null before using the result.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using Microsoft.VisualBasic;
using System.Diagnostics;
using System.Linq;
using Oracle.ManagedDataAccess.Client;

namespace beneficiarytoclient
{
    public partial class bentoclient
    {
        /// <summary>
        /// Returns null instead of throwing. The open-connection check, the missing-file check and
        /// the catch block each leave their reason in loLdcommon.gcErrormessage. tnIncludebenmargin
        /// is written into the query text as a literal and comes back unchanged in each row's
        /// inclbenmargin column.
        /// </summary>
        public DataSet bentobenexchangeunpledgeformula(DateTime tdTransactiondate, DateTime tdTranplus2date,
                                             DateTime tdMarketdate, string tcPledgeecode, string tcFromdpid, 
                                             string tcFromdpcode, double tnPledgeamount, 
                                             Ldcommon.ldclasslibrary loLdcommon, string tcXmlFile, int tnIncludebenmargin, 
                                             string tcIncludesebimtf, DateTime tdPledgedate)
        {
            // Declared before the try block so the catch handler can log the query text; it is
            // still empty when the failure happens before the query is built.
            string lcSql = string.Empty;

            DataSet loDataset = new DataSet();
            DataTable loBentoclient = new DataTable();
            try
            {
                // The connection is not opened here, so the caller must open it first. This path
                // closes nothing because the connection is not open.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Oracle connection not open!";
                    return null;
                }
                // A missing file closes the shared connection before returning, so a caller that
                // retries must reopen it.
                if (!File.Exists(tcXmlFile))
                {
                    loLdcommon.gcErrormessage = "XML file: " + tcXmlFile + " not found!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                DataTable loBentoxml = new DataTable();
                // ReadXml creates the columns from the file, so selected, securitiescode, dpcode,
                // launchfromdpcode and unpledgedate must exist in it. Otherwise the indexers or
                // sorts below throw and the catch path returns null.
                loBentoxml.ReadXml(tcXmlFile);

                // Clears every row's selected value so that only rows matched against the query
                // further down carry a non-zero value.
                for (int i = 0; i <= (loBentoxml.Rows.Count - 1); i++)
                    loBentoxml.Rows[i]["selected"] = 0;

                // ToTable copies the rows in view order, which replaces the table with one
                // physically sorted by security and unpledge date.
                loBentoxml.DefaultView.Sort = "securitiescode,unpledgedate";
                loBentoxml = loBentoxml.DefaultView.ToTable();

                string lcFilterot;

                string lcFilteroh;
                string lcFilterot_rpt;
                string lcFilteroh_rpt;

                string lcFilterpd;
                string lcFilterpd_rpt;

                string subfilter = string.Empty;
                string lcclientfilter;
                lcFilterot = string.Empty;
                lcFilteroh = string.Empty;
                lcFilteroh_rpt = string.Empty;
                lcFilterot_rpt = string.Empty;
                lcFilterpd = string.Empty;
                lcFilterpd_rpt = string.Empty;
                lcclientfilter = string.Empty;

                // The branch settings apply only to branch ids that start with B, other than
                // B9999; for every other id all the filter strings stay empty. An empty gcBranchid
                // makes Substring throw, which ends in the catch block.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "B")
                {
                    if (loLdcommon.gcBranchid != "B9999")
                    {
                        // When gnSubho is 1, the conditions are built from the sub-branch list;
                        // otherwise each string holds a single condition on gcBranchcode.
                        if (loLdcommon.gnSubho == 1)
                        {
                            lcFilterot = " and ( ";
                            lcFilteroh = " and ( ";
                            lcFilteroh_rpt = " and ( ";
                            lcFilterot_rpt = " and ( ";
                            lcFilterpd = " and ( ";
                            lcFilterpd_rpt = " and ( ";
                            lcclientfilter = " and ( ";

                            // Appends one condition per entry and stops after an entry whose next
                            // entry is blank. For entries A, B and a blank, the branch string
                            // becomes " and ( branch.branchcode='A')branch.branchcode='B') " and
                            // the loop breaks at i equal to 1. When the list has no blank, nothing
                            // is appended after the last entry.
                            for (int i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                            {
                                lcFilterot_rpt += "subfamilymaster.branchcode='" + loLdcommon.gaSubbranchho[i] + "'";
                                lcFilteroh_rpt += "familymaster.branchcode='" + loLdcommon.gaSubbranchho[i] + "'";
                                lcFilteroh += "branch.branchcode='" + loLdcommon.gaSubbranchho[i] + "'";
                                lcFilterot += "utrandetail.branchcode='" + loLdcommon.gaSubbranchho[i] + "'";
                                lcFilterpd += "pledgemaster.branchcode='" + loLdcommon.gaSubbranchho[i] + "'";
                                lcFilterpd_rpt += "pledgedetail.branchcode='" + loLdcommon.gaSubbranchho[i] + "'";
                                lcclientfilter += "astmasttaxinfo.branchcode='" + loLdcommon.gaSubbranchho[i] + "'";

                                // The bounds check keeps gaSubbranchho[i + 1] from reading past
                                // the end of the array on the last entry.
                                if ((i + 1 <= loLdcommon.gaSubbranchho.Length - 1))
                                {
                                    if (loLdcommon.gaSubbranchho[i + 1].Trim() != string.Empty)
                                    {
                                        lcFilterot_rpt += ")";
                                        lcFilteroh_rpt += ")";
                                        lcFilteroh += ")";
                                        lcFilterot += ")";
                                        lcFilterpd += ")";
                                        lcFilterpd_rpt += ")";
                                        lcclientfilter += ")";
                                    }
                                    else
                                    {
                                        lcFilterot_rpt += ") ";
                                        lcFilteroh_rpt += ") ";

                                        lcFilteroh += ") ";
                                        lcFilterot += ") ";
                                        lcFilterpd += ") ";
                                        lcFilterpd_rpt += ") ";
                                        lcclientfilter += ") ";
                                        break;
                                    }
                                }
                            }

                            // One column is used for every entry. It is chosen by the first flag
                            // equal to 1 in the order family, sub-family, dealer, current dealer,
                            // team leader, introducer. relationshipmgr is reached only when
                            // gnRelationshipfilter is the only one of the seven flags set.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 ||
                                loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 ||
                                loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter==1 || 
                                loLdcommon.gnCurDealerfilter==1)
                            {
                                var i = 0;

                                subfilter += " and ( ";
                                // Entries come from gaSubbranchcode and follow the same closing
                                // and stop-at-blank rule as the sub-branch loop above.
                                for (i = 0; i <= loLdcommon.gaSubbranchcode.Length - 1; i++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        subfilter += "family='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        subfilter += "subfamily='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        subfilter += "dealer='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        subfilter += "clientmast.relationshipmgr='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        subfilter += "teamleader='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        subfilter += "introducer='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else
                                    {
                                        subfilter += "relationshipmgr='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }

                                    if ((i + 1 <= (loLdcommon.gaSubbranchcode.Length - 1)))
                                    {
                                        if (loLdcommon.gaSubbranchcode[i + 1].Trim() != string.Empty)
                                        {
                                            subfilter += ")";
                                        }
                                        else
                                        {
                                            subfilter += ") ";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Each string opens a parenthesis around one condition on the user's
                            // own branch code and has no leading " and ".
                            lcFilterot = "(utrandetail.branchcode ='" + loLdcommon.gcBranchcode + "'";
                            lcFilteroh = "(branch.branchcode ='" + loLdcommon.gcBranchcode + "'";
                            lcFilteroh_rpt = "(familymaster.branchcode ='" + loLdcommon.gcBranchcode + "'";
                            lcFilterot_rpt = "(subfamilymaster.branchcode ='" + loLdcommon.gcBranchcode + "'";
                            lcFilterpd = "(pledgemaster.branchcode ='" + loLdcommon.gcBranchcode + "'";
                            lcFilterpd_rpt = "(pledgedetail.branchcode ='" + loLdcommon.gcBranchcode + "'";
                            lcclientfilter = "(astmasttaxinfo.branchcode='" + loLdcommon.gcBranchcode + "'";
                        }
                    }
                }

                // The query text mixes bind variables (:firmnumber, :fromdpid, :fromdpcode,
                // :includesebimtf) with values written straight into the text: the margin flag and
                // the two formatted dates.
                lcSql = string.Empty;
                lcSql += "select tmpbtc.branchcode,familymaster.name as familyname,subfamilymaster.fmlynme as subfamilyname,";
                lcSql += " clientmast.clicode1,clientmast.clicode2,clientmast.saccode,clientmast.clitype,clientmast.sebireg,";
                lcSql += " clientmast.name as clientname,clientmast.crclname,clientmast.clitradname,clientmast.trdname,";
                lcSql += " clientmast.category,clientmast.bodpid,clientmast.bodpcode,clientmast.introducer,clientmast.pan,";
                lcSql += " clientmast.sebitaxstatus,clientmast.maxpldgmntamt,";
                lcSql += " depmast.participantname as depname,depmast.participantacctype as beneficiarytype,";
                lcSql += " depmast.participantcode as dpHoldingaccid,depmast.settaccid as dpsettlementaccid,";
                lcSql += " pledgemaster.dpid     as pledgordpid,";
                lcSql += " pledgemaster.dpcode   as pledgordpcode,";
                lcSql += " pledgemaster.clicode1 as pledgorclicode1,";
                lcSql += " pledgemaster.pledgetype,";
                lcSql += " custodian.custname as clearingmember_name,";
                lcSql += " pledgedetail.pledgeee as pledgeecode,";
                lcSql += " tmpbtc.securitiescode,tmpbtc.dpid,tmpbtc.dpcode,tmpbtc.entrydate,";
                lcSql += " securitiesmaster.isin,";
                lcSql += " securitiesmaster.securitiesname,nvl(tmpbtc.sharebal,0) as sharebal,";
                // Holding value is rounded to two places; for example, 150 shares at a close rate
                // of 12.345 give 1851.75. A missing balance or rate counts as zero and gives 0.
                lcSql += " round(nvl(tmpbtc.sharebal,0)*nvl(tmpbtc.closerate,0),2)as sharebalval,";
                lcSql += " tmpbtc.closerate,";
                // Haircut and margin come from the database package for the entry date, security
                // and balance, and null results become 0.
                lcSql += " nvl(pkg_haircut.get_haircut(tmpbtc.entrydate,tmpbtc.securitiescode,nvl(tmpbtc.sharebal,0)),0) as haircut,";
                lcSql += " nvl(pkg_haircut.get_margin(tmpbtc.entrydate,tmpbtc.securitiescode,nvl(tmpbtc.sharebal,0)),0) as margin,";
                // dayupperband is the close rate under another name, and it is the value later
                // copied into the XML rows' selected column.
                lcSql += " tmpbtc.launchfromdpid,tmpbtc.launchfromdpcode,tmpbtc.inclbenmargin,tmpbtc.closerate as dayupperband";
                lcSql += " from";
                lcSql += " familymaster,subfamilymaster,clientmast,depmast,";
                lcSql += " pledgemaster,custodian,pledgedetail,securitiesmaster,";

                // The inline view tmpbtc sums the firm's portfolio balances per branch, client,
                // depository id and code, security, security type, close rate and currency. It
                // keeps only securities with units of zero or less and groups whose total is above
                // zero. It also stamps each group with the entry date, the launch depository id
                // and code, and includesebimtf, which is returned twice as securitiestype and
                // pemarket.
                lcSql += " (select " + tnIncludebenmargin + " as inclbenmargin,";
                lcSql += " tmpportfolio.branchcode,tmpportfolio.clicode as clicode1,:firmnumber";
                // The date goes into the text through a custom format, so the month abbreviation
                // follows the current culture.
                lcSql += " as firmcode,tmpportfolio.dpid,tmpportfolio.dpcode,'" + tdTransactiondate.ToString("dd/MMM/yyyy") + "' ";
                lcSql += " as entrydate,:fromdpid";
                lcSql += " as launchfromdpid,:fromdpcode";
                lcSql += " as launchfromdpcode,";
                lcSql += " tmpportfolio.securitiescode,tmpportfolio.securitiestype as scbocode,";
                lcSql += " :includesebimtf as securitiestype,";
                lcSql += " :includesebimtf as pemarket,";
                lcSql += " securitiesmaster.closerate,currmast.cur as currency,";
                lcSql += " sum(tmpportfolio.sharebal) as sharebal";
                lcSql += " from";
                lcSql += " portfolio tmpportfolio,securitiesmaster,currmast";
                lcSql += " where tmpportfolio.securitiescode=securitiesmaster.securitiescode";
                lcSql += " and tmpportfolio.currcode=currmast.cur";
                lcSql += " and securitiesmaster.units <= 0";
                lcSql += " and tmpportfolio.firmcode=:firmnumber";
                lcSql += " group by tmpportfolio.branchcode,tmpportfolio.clicode,";
                lcSql += " tmpportfolio.dpid,tmpportfolio.dpcode,tmpportfolio.securitiescode,";
                lcSql += " tmpportfolio.securitiestype,securitiesmaster.closerate,currmast.cur";
                lcSql += " having sum(tmpportfolio.sharebal)>0) tmpbtc";

                // Holdings are joined to master data and to type 1 pledges of the same client,
                // security and depository id and code, held at the launch depository on
                // tdPledgedate. depmast and custodian are outer joins, so a missing depository or
                // custodian record leaves those columns null instead of dropping the row.
                lcSql += " where tmpbtc.securitiescode=securitiesmaster.securitiescode";
                lcSql += " and tmpbtc.branchcode=subfamilymaster.fmlycode";
                lcSql += " and subfamilymaster.firmcode=familymaster.firmcode and subfamilymaster.frmlycode=familymaster.fmlycode";
                lcSql += " and tmpbtc.clicode1=clientmast.clicode1 and clientmast.depcode=depmast.participantcode(+)";
                lcSql += " and pledgemaster.pledgeno=pledgedetail.pledgeno";
                lcSql += " and pledgedetail.pledgeee=custodian.custcode(+)";
                lcSql += " and pledgedetail.securitiescode=tmpbtc.securitiescode";
                lcSql += " and pledgemaster.clicode1=tmpbtc.clicode1";
                lcSql += " and pledgemaster.pledgetype=1";
                lcSql += " and pledgemaster.dpid=:fromdpid";
                lcSql += " and pledgemaster.dpcode=:fromdpcode";
                lcSql += " and pledgemaster.firmcode=:firmnumber";
                // pledgedate is compared with a text date built in the same format as entrydate.
                lcSql += " and pledgemaster.pledgedate='" + tdPledgedate.ToString("dd/MMM/yyyy") + "' ";
                lcSql += " and tmpbtc.dpid=pledgemaster.dpid and tmpbtc.dpcode=pledgemaster.dpcode";
                lcSql += " and familymaster.firmcode=:firmnumber";
                lcSql += " and (nvl(tmpbtc.sharebal,0))>0";
                lcSql += " and clientmast.firmcode=:firmnumber";
                // A holding under several pledge details yields one row for each, ordered by
                // security and then pledgee.
                lcSql += " order by securitiescode,pledgeecode";

                OracleCommand loCommand = new OracleCommand(lcSql, loLdcommon.gcConn);
                // Binding by name is needed because :firmnumber occurs several times while each
                // parameter is added only once. Null arguments are sent as DBNull.Value.
                loCommand.BindByName = true;
                loCommand.Parameters.Add(new OracleParameter("firmnumber", (object)loLdcommon.gcFirmnumber ?? DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("fromdpid", (object)tcFromdpid ?? DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("fromdpcode", (object)tcFromdpcode ?? DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("includesebimtf", (object)tcIncludesebimtf ?? DBNull.Value));

                // The adapter is kept on the shared loLdcommon object and replaces any adapter
                // stored there before.
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
                loLdcommon.moDataadapter.Fill(loBentoclient);

                // Rows.Find below needs this key. Setting it throws if two fetched rows share a
                // security code and depository code, for example one holding under two pledgees,
                // and the method then returns null through the catch block.
                loBentoclient.PrimaryKey = new DataColumn[] { loBentoclient.Columns["securitiescode"], loBentoclient.Columns["dpcode"] };

                DataRow drow = null;

                for (int i = 0; i <= (loBentoxml.Rows.Count - 1); i++)
                {
                    // Convert.ToString turns DBNull into an empty string. Rows with a null or
                    // empty launch depository code or depository code are therefore skipped and
                    // keep selected at 0.
                    if (!string.IsNullOrEmpty(Convert.ToString(loBentoxml.Rows[i]["launchfromdpcode"])))
                    {
                        if (!string.IsNullOrEmpty(Convert.ToString(loBentoxml.Rows[i]["dpcode"])))
                        {
                            drow = loBentoclient.Rows.Find(new object[] { loBentoxml.Rows[i]["securitiescode"], loBentoxml.Rows[i]["dpcode"] });
                            
                            if (drow != null)
                            {
                                // A matched row takes the query row's close rate, while unmatched
                                // rows keep 0.
                                loBentoxml.Rows[i]["selected"] = drow["dayupperband"];
                            }
                        }
                    }
                }

                // The new sort puts the selected value, ascending, ahead of security and unpledge
                // date.
                loBentoxml.DefaultView.Sort = "selected,securitiescode,unpledgedate";
                loBentoxml = loBentoxml.DefaultView.ToTable();

                // Callers find the two tables in the returned DataSet by these names.
                loBentoxml.TableName = "benxml";

                // A copy of the sorted XML table goes into the DataSet, and the query table itself
                // is added after it.
                loDataset.Tables.Add(loBentoxml.Copy());

                loBentoclient.TableName = "benclient";

                loDataset.Tables.Add(loBentoclient);

                return loDataset;
            }
            catch (Exception loExp)
            {
                // lnLine stays 0 when the stack trace has no ":line N" text. Otherwise it takes
                // the number from the first match, which belongs to the innermost frame that has
                // line information.
                var lnLine = 0;
                if (Regex.IsMatch(loExp.StackTrace.ToString(), @":line (\d+)"))
                {
                    if (Regex.Match(loExp.StackTrace.ToString(), @":line (\d+)").Index > 0)
                        lnLine = Convert.ToInt32(Regex.Match(loExp.StackTrace.ToString(), @":line (\d+)").Groups[1].Value);
                }

                // The message carries the exception text, this method's name and the line number
                // found above.
                loLdcommon.gcErrormessage = @"" + loExp.Message + Environment.NewLine +
                                   "Error occured in Method: " + System.Reflection.MethodBase.GetCurrentMethod().Name +
                                   "Line No:" + lnLine;
                // The log entry records the method, stack trace, message, firm number, user id and
                // the query text built so far.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, loExp.StackTrace,
                                           loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid,
                                           lcSql);
                // Every caught exception closes the shared connection, so after that null result
                // the caller must reopen it before the next call.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }
    }
}
