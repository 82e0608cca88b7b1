/*
 * Reads a table of rows from an XML file and fills each row's "nofholders" column with a balance
 * quantity from an Oracle query. The query text is assembled from many per-branch configuration
 * fragments, with the call's dates, depository codes, pledgee code, firm number and pledge amount
 * spliced between them. The method needs an already open connection on the shared loLdcommon
 * object, and it reports failures through loLdcommon.gcErrormessage and a null result. On success
 * it returns a DataSet with two tables: "Entity", holding the XML rows with balances filled in,
 * and "Holder", holding the raw query result.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;
using Ldcommon;
using System.Reflection;


namespace beneficiarytoclient
{
    public partial class bentoclient
    {
        /// <summary>
        /// Returns null in three cases: the connection is not open, the XML file is missing, or an
        /// exception occurs. In each case gcErrormessage says why. On success the connection is
        /// left open for the caller, but the missing-file and exception paths close it.
        /// </summary>
        public DataSet bentobenexchangepledgeformula(DateTime tdTransactiondate, DateTime tdTranplus2date,
            DateTime tdMarketdate, string tcPledgeecode, string tcFromdpid, string tcFromdpcode,
            double tnPledgeamount,ldclasslibrary loLdcommon, string tcXmlFile,
            int tnIncludebenmargin, string tcIncludesebimtf,DateTime tdPledgedate)
        {
            DataTable loTab = new DataTable();
            DataSet loDS = new DataSet();
            string lcSql = string.Empty;
            int lnCnt, lnRow;
            // These filter strings are rebuilt on every call from the branch and filter settings
            // on loLdcommon.
            string lcWhobranch, lcWhosarchobranch, lcWhoshofcsbranch, lcWhosdealer, lcWhobranchcode, lcWhosbranchgroup, lcWhosbranchho, lcWhosbranch;
            DataRow loDr;
            try
            {
                // This is checked before anything else, so a closed connection fails without
                // touching the file or the database, and the connection is not reopened here.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    {
                        var cnf = new ConfigReader();
                        loLdcommon.gcErrormessage = cnf.GetValue("DATABASECONNECTIONERROR", loLdcommon.gcBranchcode);
                    }
                    return null;
                }
                // The error text is the configured prefix, then the path as given, then a
                // configured suffix, so the user sees exactly which path failed.
                if (!(File.Exists(tcXmlFile)))
                {
                    {
                        var cnf = new ConfigReader();
                        loLdcommon.gcErrormessage = cnf.GetValue("XMLFILENOTEXIST", loLdcommon.gcBranchcode) + tcXmlFile + cnf.GetValue("EXISTSINLIBRARYFOLDERCORRECTPATH", loLdcommon.gcBranchcode);
                    }
                    // The connection is known to be open here, so this closes it before returning
                    // on the missing-file path.
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                //Entity
                DataTable loEntity = new DataTable();
                // While reading, DTDs are skipped and no external resources are resolved. The
                // table's columns and rows come only from the file's own content.
                XmlReaderSettings loXmlSettings = new XmlReaderSettings();
                loXmlSettings.DtdProcessing = DtdProcessing.Ignore;
                loXmlSettings.XmlResolver = null;
                using (XmlReader loXmlReader = XmlReader.Create(tcXmlFile, loXmlSettings))
                {
                    loEntity.ReadXml(loXmlReader);
                }
                // Every row starts at 0, so a row with no matching query result keeps 0 rather
                // than whatever value the file held. This loop throws, and the catch handles it,
                // if the file defines no "nofholders" column.
                for (lnCnt = 0; lnCnt <= loEntity.Rows.Count - 1; lnCnt++)
                {
                    loEntity.Rows[lnCnt]["nofholders"] = 0;
                }
                // ToTable copies the view into a new table in "favourof" order. Later lookups
                // therefore walk the rows in that order, and the final order is set again further
                // down.
                loEntity.DefaultView.Sort = "favourof asc";
                loEntity = loEntity.DefaultView.ToTable();
                lcWhoshofcsbranch = string.Empty;
                lcWhosbranchgroup = string.Empty;
                lcWhosdealer = string.Empty;
                lcWhobranch = string.Empty;
                lcWhosarchobranch = string.Empty;
                lcWhosbranchho = string.Empty;
                lcWhosbranch = string.Empty;
                lcWhobranchcode = string.Empty;
                // Substring(0, 1) throws on an empty gcBranchid, and the catch block turns that
                // into an error result. Any id not starting with "B", and "BSH" itself, leaves
                // every filter string empty.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "B")
                {
                    if (loLdcommon.gcBranchid != "BSH")
                    {
                        // With gnSubho equal to 1, the filters cover every code in gaSubbranchho.
                        // Otherwise they cover only gcBranchcode.
                        if (loLdcommon.gnSubho == 1)
                        {
                            int j;
                            lcWhobranchcode = "";
                            lcWhobranch = "";
                            lcWhosarchobranch = "";
                            lcWhoshofcsbranch = "";
                            lcWhosbranchgroup = "";
                            lcWhosbranchho = "";
                            lcWhosbranch = "";
                            // Each code adds one comparison to each of the seven strings. They are
                            // joined by " or" until the next entry is blank. For example,
                            // {"A01","A02",""} gives lcWhosbranchho = " branch ='A01' or branch
                            // ='A02' ", because the loop sees the blank entry after A02, appends a
                            // space and stops.
                            for (j = 0; j <= loLdcommon.gaSubbranchho.Length - 1; j = j + 1)
                            {
                                lcWhosbranchho = lcWhosbranchho + " branch ='" + loLdcommon.gaSubbranchho[j] + "'";
                                lcWhosbranchgroup = lcWhosbranchgroup + " b.branch ='" + loLdcommon.gaSubbranchho[j] + "'";
                                lcWhoshofcsbranch = lcWhoshofcsbranch + " substring(insuserid,5,3)='" + loLdcommon.gaSubbranchho[j] + "'";
                                lcWhosarchobranch = lcWhosarchobranch + " instid='" + loLdcommon.gaSubbranchho[j] + "'";
                                lcWhobranch = lcWhobranch + " substring(insuserid,3,3)='" + loLdcommon.gaSubbranchho[j] + "'";
                                lcWhosbranch = lcWhosbranch + " substring(insuserid,3,3)='" + loLdcommon.gaSubbranchho[j] + "'";
                                lcWhobranchcode = lcWhobranchcode + " branch ='" + loLdcommon.gaSubbranchho[j] + "'";
                                // The last entry has no successor, so it gets neither " or" nor
                                // the trailing space, and the loop simply ends.
                                if (j + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[j + 1].Trim() != string.Empty)
                                    {
                                        lcWhobranchcode = lcWhobranchcode + " or";
                                        lcWhosbranchgroup = lcWhosbranchgroup + " or";
                                        lcWhoshofcsbranch = lcWhoshofcsbranch + " or";
                                        lcWhosarchobranch = lcWhosarchobranch + " or";
                                        lcWhobranch = lcWhobranch + " or";
                                        lcWhosbranchho = lcWhosbranchho + " or";
                                        lcWhosbranch = lcWhosbranch + " or";
                                    }
                                    else
                                    {
                                        lcWhobranchcode += " ";
                                        lcWhosbranchgroup += " ";
                                        lcWhoshofcsbranch += " ";
                                        lcWhosarchobranch += " ";
                                        lcWhobranch += " ";
                                        lcWhosbranchho += " ";
                                        lcWhosbranch += " ";
                                        break;
                                    }
                                }
                            }
                            // Only one column is used for every code. The checks below go in a
                            // fixed order: family, subfamily, dealer, current dealer, team leader,
                            // introducer. If only the relationship flag is set, the else branch
                            // matches on empcode.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {
                                j = 0;
                                lcWhosdealer = lcWhosdealer + "";
                                for (j = 0; j <= loLdcommon.gaSubbranchcode.Length - 1; j = j + 1)
                                {
                                    // Like is used here, so a code that contains SQL wildcard
                                    // characters matches a pattern rather than a single value.
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcWhosdealer = lcWhosdealer + " instid like '" + loLdcommon.gaSubbranchcode[j] + "'";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcWhosdealer = lcWhosdealer + " insuserid like '" + loLdcommon.gaSubbranchcode[j] + "'";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcWhosdealer = lcWhosdealer + " loginname ='" + loLdcommon.gaSubbranchcode[j] + "'";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcWhosdealer = lcWhosdealer + " username ='" + loLdcommon.gaSubbranchcode[j] + "'";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcWhosdealer = lcWhosdealer + " teamleadercode ='" + loLdcommon.gaSubbranchcode[j] + "'";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcWhosdealer = lcWhosdealer + " instcode ='" + loLdcommon.gaSubbranchcode[j] + "'";
                                    }
                                    else
                                    {
                                        lcWhosdealer = lcWhosdealer + " empcode ='" + loLdcommon.gaSubbranchcode[j] + "'";
                                    }
                                    // Joining follows the same rule as the branch loop: " or"
                                    // before a non-blank next entry, and a space and stop before a
                                    // blank one.
                                    if (j + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[j + 1].Trim() != string.Empty)
                                        {
                                            lcWhosdealer = lcWhosdealer + " or";
                                        }
                                        else
                                        {
                                            lcWhosdealer = lcWhosdealer + " ";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The single-branch case builds the same seven strings with no " or"
                            // joins. lcWhobranch has no leading space, unlike the others.
                            lcWhosbranchho = " branch ='" + loLdcommon.gcBranchcode + "'";
                            lcWhosbranchgroup = " b.branch='" + loLdcommon.gcBranchcode + "'";
                            lcWhoshofcsbranch = " substring(insuserid,5,3)='" + loLdcommon.gcBranchcode + "'";
                            lcWhosarchobranch = " instid='" + loLdcommon.gcBranchcode + "'";
                            lcWhobranch = "substring(insuserid,3,3)='" + loLdcommon.gcBranchcode + "'";
                            lcWhosbranch = " substring(insuserid,3,3)='" + loLdcommon.gcBranchcode + "'";
                            lcWhobranchcode = " branch ='" + loLdcommon.gcBranchcode + "'";
                        }
                    }
                }
                // The query is the plain concatenation of configured fragments in this exact
                // order. Changing the order, or a key, changes the SQL text itself.
                lcSql = string.Empty;
                {
                    var cnf = new ConfigReader();
                    lcSql = lcSql + cnf.GetValue("ONLYDATATOCALCULATE", loLdcommon.gcBranchcode);
                }
                {
                    var cnf = new ConfigReader();
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXCJN", loLdcommon.gcBranchcode);
                }
                {
                    var cnf = new ConfigReader();
                    lcSql = lcSql + cnf.GetValue("THROUGHINIT", loLdcommon.gcBranchcode);
                }
                {
                    var cnf = new ConfigReader();
                    lcSql = lcSql + cnf.GetValue("HOLDERMASTER", loLdcommon.gcBranchcode);
                }
                {
                    var cnf = new ConfigReader();
                    lcSql = lcSql + cnf.GetValue("DPCLOSEBAL", loLdcommon.gcBranchcode);
                }
                {
                    var cnf = new ConfigReader();
                    lcSql = lcSql + cnf.GetValue("BENPLEDGEPROCESS", loLdcommon.gcBranchcode);
                }
                {
                    var cnf = new ConfigReader();
                    lcSql = lcSql + cnf.GetValue("FERGIEBALANCE", loLdcommon.gcBranchcode);
                }
                {
                    var cnf = new ConfigReader();
                    lcSql = lcSql + cnf.GetValue("AVAILABILITY", loLdcommon.gcBranchcode);
                }
                {
                    var cnf = new ConfigReader();
                    lcSql = lcSql + cnf.GetValue("BENMARGIN", loLdcommon.gcBranchcode);
                    // The integer goes in quoted, so 1 becomes '1'. The comparison is therefore
                    // against the text of the number.
                    lcSql = lcSql + " ucc.includebenmargin ='" + tnIncludebenmargin + "'";
                }
                {
                    var cnf = new ConfigReader();
                    // Every date is formatted as year-month-day, so the result does not depend on
                    // the current culture.
                    string lcDatefmt = "yyyy-MM-dd";
                    // This fixed closing text follows every date value, so each date fragment must
                    // leave its literal open for it. The format pattern inside it matches
                    // lcDatefmt.
                    string lcDateend = "'',''yyyy-mm-dd'')";
                    // Here the code appends only a closing single quote after each value, so the
                    // preceding fragment must end by opening the literal. The firm number is
                    // inserted as is, while the call's string arguments go through EscapeLiteral.
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_01", loLdcommon.gcBranchcode) + loLdcommon.gcFirmnumber + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_02", loLdcommon.gcBranchcode) + tdTransactiondate.ToString(lcDatefmt) + lcDateend;
                    // EscapeLiteral doubles any quote in the value, so a quote inside the DP id
                    // stays within its SQL literal. A null value is concatenated as an empty
                    // string.
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_03", loLdcommon.gcBranchcode) + EscapeLiteral(tcFromdpid) + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_04", loLdcommon.gcBranchcode) + EscapeLiteral(tcFromdpcode) + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_05", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_06", loLdcommon.gcBranchcode) + EscapeLiteral(tcIncludesebimtf) + cnf.GetValue("BENTOBENEXC_07", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_08", loLdcommon.gcBranchcode) + EscapeLiteral(tcIncludesebimtf) + cnf.GetValue("BENTOBENEXC_09", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_10", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_11", loLdcommon.gcBranchcode) + loLdcommon.gcFirmnumber + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_12", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_13", loLdcommon.gcBranchcode) + loLdcommon.gcFirmnumber + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_14", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_15", loLdcommon.gcBranchcode) + EscapeLiteral(tcFromdpid) + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_16", loLdcommon.gcBranchcode) + EscapeLiteral(tcFromdpcode) + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_17", loLdcommon.gcBranchcode) + loLdcommon.gcFirmnumber + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_18", loLdcommon.gcBranchcode) + tdPledgedate.ToString(lcDatefmt) + lcDateend;
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_19", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_20", loLdcommon.gcBranchcode) + loLdcommon.gcFirmnumber + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_21", loLdcommon.gcBranchcode);
                    // Keys 22 and 23 are used again below with the same dates, so the same
                    // fragment text appears twice in the query.
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_22", loLdcommon.gcBranchcode) + tdTransactiondate.ToString(lcDatefmt) + lcDateend;
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_23", loLdcommon.gcBranchcode) + tdTranplus2date.ToString(lcDatefmt) + lcDateend;
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_24", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_25", loLdcommon.gcBranchcode) + loLdcommon.gcFirmnumber + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_26", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_22", loLdcommon.gcBranchcode) + tdTransactiondate.ToString(lcDatefmt) + lcDateend;
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_23", loLdcommon.gcBranchcode) + tdTranplus2date.ToString(lcDatefmt) + lcDateend;
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_27", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_28", loLdcommon.gcBranchcode) + loLdcommon.gcFirmnumber + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_29", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_30", loLdcommon.gcBranchcode) + tdTransactiondate.ToString(lcDatefmt) + lcDateend;
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_31", loLdcommon.gcBranchcode) + tdTranplus2date.ToString(lcDatefmt) + lcDateend;
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_32", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_33", loLdcommon.gcBranchcode) + loLdcommon.gcFirmnumber + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_34", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_35", loLdcommon.gcBranchcode) + EscapeLiteral(tcFromdpcode) + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_36", loLdcommon.gcBranchcode) + EscapeLiteral(tcFromdpid) + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_37", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_17", loLdcommon.gcBranchcode) + loLdcommon.gcFirmnumber + "'";
                    // This one value is closed by the configured BENTOBENEXC_QUOTECLOSE text
                    // rather than a bare quote.
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_38", loLdcommon.gcBranchcode) + EscapeLiteral(tcPledgeecode) + cnf.GetValue("BENTOBENEXC_QUOTECLOSE", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_39", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_40", loLdcommon.gcBranchcode) + EscapeLiteral(tcPledgeecode) + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_41", loLdcommon.gcBranchcode) + loLdcommon.gcFirmnumber + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_42", loLdcommon.gcBranchcode) + tdPledgedate.ToString(lcDatefmt) + lcDateend;
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_43", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_44", loLdcommon.gcBranchcode) + loLdcommon.gcFirmnumber + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_45", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_46", loLdcommon.gcBranchcode) + loLdcommon.gcFirmnumber + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_47", loLdcommon.gcBranchcode);
                    // Key 46 appears twice. The second time, the firm number is closed by
                    // BENTOBENEXC_QUOTECLOSE rather than a plain quote.
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_46", loLdcommon.gcBranchcode) + loLdcommon.gcFirmnumber + cnf.GetValue("BENTOBENEXC_QUOTECLOSE", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_48", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_49", loLdcommon.gcBranchcode) + loLdcommon.gcFirmnumber + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_50", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_51", loLdcommon.gcBranchcode) + loLdcommon.gcFirmnumber + "'";
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_52", loLdcommon.gcBranchcode);
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_53", loLdcommon.gcBranchcode) + tdMarketdate.ToString(lcDatefmt) + lcDateend;
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_54", loLdcommon.gcBranchcode);
                    // The double is turned into text using the current culture's default format,
                    // so 2500.5 becomes "2500.5" where the decimal separator is a dot. The
                    // surrounding fragments supply any quoting.
                    lcSql = lcSql + cnf.GetValue("BENTOBENEXC_55", loLdcommon.gcBranchcode) + tnPledgeamount + cnf.GetValue("BENTOBENEXC_56", loLdcommon.gcBranchcode);
                }
                {
                    var cnf = new ConfigReader();
                    // SGPLIST is the last fragment, so the assembled SQL ends with its text.
                    lcSql = lcSql + cnf.GetValue("SGPLIST", loLdcommon.gcBranchcode);
                }
                // The adapter is stored on the shared loLdcommon object and replaced on each call.
                // Fill runs the whole assembled statement on the caller's open connection.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loTab);
                // Setting the key needs the result to have "iin" and "fromdpid" columns and no
                // duplicate or null pairs in them. If it does not, the exception goes to the catch
                // block and the caller gets null.
                loTab.PrimaryKey = new DataColumn[] { loTab.Columns["iin"], loTab.Columns["fromdpid"] };
                for (lnRow = 0; lnRow <= loEntity.Rows.Count - 1; lnRow++)
                {
                    // Rows with an empty iin or dp are skipped, so they keep the 0 set earlier. A
                    // null Find key would not be meaningful anyway.
                    if (!(string.IsNullOrEmpty(Convert.ToString(loEntity.Rows[lnRow]["iin"]))))
                    {
                        if (!(string.IsNullOrEmpty(Convert.ToString(loEntity.Rows[lnRow]["dp"]))))
                        {
                            // The XML row's "dp" is matched against the query's "fromdpid", in the
                            // same order as the key columns. For example, iin X with dp Y finds
                            // the result row keyed (X, Y) and copies its balqty.
                            loDr = loTab.Rows.Find(new object[] { loEntity.Rows[lnRow]["iin"], loEntity.Rows[lnRow]["dp"] });
                            if (loDr != null)
                            {
                                loEntity.Rows[lnRow]["nofholders"] = loDr["balqty"];
                            }
                        }
                    }
                }
                {
                    var cnf = new ConfigReader();
                    // The final row order comes from configuration. ToTable below turns it into a
                    // new table, replacing the "favourof" ordering.
                    loEntity.DefaultView.Sort = cnf.GetValue("DEFAULTSORTORDERVIEW", loLdcommon.gcBranchcode);
                }
                loEntity = loEntity.DefaultView.ToTable();
                // The table names are how callers find the two results in the returned DataSet.
                loEntity.TableName = "Entity";
                loDS.Tables.Add(loEntity.Copy());
                loTab.TableName = "Holder";
                // The query table is added directly, while the entity table is added as a copy.
                loDS.Tables.Add(loTab);
                return loDS;
            }
            catch (Exception e)
            {
                int lnErrornumber = 0;
                // The regex looks for a final ":line" marker followed by digits at the end of the
                // stack trace, and this number is taken from the last frame listed. If the trace
                // has no such marker, for example without debug symbols, lnErrornumber stays 0.
                if (Regex.IsMatch(e.StackTrace, @":line (\d+)$"))
                    if (Regex.Match(e.StackTrace, @":line (\d+)$").Index > 0)
                        lnErrornumber = Convert.ToInt32(Regex.Match(e.StackTrace, @":line (\d+)$").Groups[1].Value);
                {
                    var cnf = new ConfigReader();
                    // The message joins a configured prefix, the exception text, the method name
                    // and that extracted number, using configured labels.
                    loLdcommon.gcErrormessage = cnf.GetValue("ADDONUNHANDLEDEXCEPTIONERROR", loLdcommon.gcBranchcode) + e.Message + System.Environment.NewLine + cnf.GetValue("METHOD", loLdcommon.gcBranchcode) + MethodInfo.GetCurrentMethod().Name + cnf.GetValue("LINENUMBER", loLdcommon.gcBranchcode) + lnErrornumber;
                }
                // The assembled SQL is logged with the error, so a failure inside Fill can be
                // traced to the exact statement text. If the failure came earlier, the SQL is
                // whatever had been built by then.
                loLdcommon.WriteToErrorLog(MethodInfo.GetCurrentMethod().Name, e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSql);
                // Unlike the success path, a failure always leaves the connection closed if it was
                // open.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: O'Neil
        /// becomes O''Neil. A null input gives null back.
        /// </summary>
        private static string EscapeLiteral(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
