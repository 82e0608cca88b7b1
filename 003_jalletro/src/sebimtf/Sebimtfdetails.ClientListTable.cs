/*
 * Builds one Oracle SELECT that lists clients for a buy-sell or trading-activity selection, runs
 * it through a data adapter and returns the filled DataTable. The SQL text is built in stages:
 * branch limits taken from the shared loLdcommon state, an optional bounced-only or failures-only
 * query, a firm filter, and then the selection's own query, to which the caller's filter strings
 * are appended. loLdcommon works as both input and output: it supplies the connection and the
 * branch and firm settings, and it receives the result message, the adapter and error-log entries.
 * Every failure returns null with the reason in gcErrormessage.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace sebimtf
{
    public partial class Sebimtfdetails
    {
        /// <summary>
        /// Returns the client rows or null, and always sets loLdcommon.gcErrormessage to a row
        /// count or an error text. tcClientnamefilter, tcMainstring and tcSubstring are pasted into
        /// the SQL exactly as given, so they must be complete SQL fragments that each begin with
        /// their own connective. tcClientfilter and tcFirmFilter must be comma-separated quoted
        /// lists, because only the vsDollar value is stripped from them before they go inside IN
        /// (...).
        /// </summary>
        public System.Data.DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend, Ldcommon.ldclasslibrary loLdcommon, string tcFirmFilter, int tnEconfirmflag, int tnPrintonlybounced, int tnPrintonlyFailures, string tcClientfilter, string tcClientnamefilter, DateTime tdTransactiondate)
        {
            string lcSqlstring = string.Empty;
            System.Data.DataTable loTable;
            string lcSubbranchcode, lcSubbranchho;
            int i;
            string lcBounced, lcClientfilter, lcFirmString;
            int lcErrorlinenumber;
            try {
                // The query needs a live connection. If the connection is not open, the method
                // returns before any SQL is built and leaves the connection state as it is.
                if (loLdcommon.gcConn.State != ConnectionState.Open) {
                    loLdcommon.gcErrormessage = "\r\nThe system needs to be on line to process this procedure";
                    return null;
                }
                // On a 64-bit operating system, a process that is not 64-bit is rejected. This is
                // the only early exit that also closes the shared connection, so the caller has to
                // reopen it before the next call.
                if (Environment.Is64BitOperatingSystem) {
                    // Check if this is a 64 bit process
                    if (!Environment.Is64BitProcess) {
                        loLdcommon.gcErrormessage =
                            "\r\nPlease run ProFix RESILIENT (32-Bit) to process this procedure" +
                            "\r\nRight-click ProFix RESILIENT -> Properties -> Compatibility -> Check \"Run this program in 32-bit mode\" -> Okay" +
                            "\r\n\r\nNOTE: This command only pertains to mci.exe";
                        if (loLdcommon.gcConn.State == ConnectionState.Open) {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }
                // Both branch strings start empty. If they stay empty, the later steps add no
                // branch restriction at all.
                loTable = new System.Data.DataTable();
                lcSubbranchcode = "";
                lcSubbranchho = "";
                //Get family code & family branch codes
                i = 0;

                lcSubbranchcode = "";

                // Branch limits apply only to ids that start with "H" and are not "HHO". An empty
                // gcBranchid makes Substring throw, and the catch block turns that into a null
                // result.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "H") {
                    if (loLdcommon.gcBranchid != "HHO") {
                        // With gnSubho set, the head-office restriction and the optional
                        // family/dealer list are built. Otherwise only the single gcBranchcode is
                        // matched, in the else branch further down.
                        if (loLdcommon.gnSubho == 1) {
                            i = 0;
                            // Up to 75 sub-branch head offices, or an individual login, produce an
                            // explicit IN list. A larger array is replaced by a subquery on the
                            // control table for this firm and user.
                            if (loLdcommon.gaSubbranchho.Length <= 75 || loLdcommon.gnIndividuallogin == 1) {
                                // The Oracle expression takes the text after the last '-' in
                                // cursorsetby, because instr with -1 searches from the end. For
                                // example, "USR-B01" yields "B01".
                                lcSubbranchho = "substr(cursorsetby ,instr(cursorsetby,'-',-1)+1,length(cursorsetby)) in (";
                                // The list stops at the first blank entry. For {"A","B"," "}: 'A'
                                // is followed by a comma, 'B' is followed by "))" because the next
                                // entry trims to empty, and the loop breaks, giving in ('A','B')).
                                // The second ")" closes the "and (" that the buy-sell query puts
                                // in front of lcSubbranchho.
                                for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++) {
                                    lcSubbranchho = lcSubbranchho + "'" + EscapeQuotes(loLdcommon.gaSubbranchho[i]) + "'";
                                    if (i + 1 <= loLdcommon.gaSubbranchho.Length - 1) {
                                        if (loLdcommon.gaSubbranchho[i + 1].Trim() != string.Empty) {
                                            lcSubbranchho += ",";
                                        } else {
                                            //the last in the array should not have the comma
                                            lcSubbranchho += "))";
                                            break;
                                        }
                                    } else {
                                        lcSubbranchho += "))";
                                    }
                                }
                            } else {
                                // The closing " ))" ends both the subquery's own parenthesis and
                                // the "and (" opened when the clause is used.
                                lcSubbranchho =
                                    "substr(cursorsetby ,instr(cursorsetby,'-',-1)+1,length(cursorsetby)) = ";
                                lcSubbranchho = lcSubbranchho + "(select headofficecode from control where firmnumber = '" +
                                    EscapeQuotes(loLdcommon.gcFirmnumber) + "' and userid = '" + EscapeQuotes(loLdcommon.gcUserid) + "'";
                                lcSubbranchho += " ))";
                            }
                            // The list is built only when at least one family, dealer,
                            // team-leader, introducer, relationship or cross-dealer filter flag is
                            // on. The checks run in a fixed order, so when several flags are set,
                            // the first one in the chain decides the text for every entry.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnCrossdealerfilter == 1) {
                                // Family checkbox
                                i = 0;
                                lcSubbranchcode += "(";
                                for (i = 0; i <= loLdcommon.gaSubbranchcode.Length - 1; i++) {
                                    if (loLdcommon.gnFamilyfilter == 1) {
                                        lcSubbranchcode = lcSubbranchcode + "'" + EscapeQuotes(loLdcommon.gaSubbranchcode[i]) + "'";
                                    } else if (loLdcommon.gnSubFamilyfilter == 1) {
                                        lcSubbranchcode = lcSubbranchcode + "'" + EscapeQuotes(loLdcommon.gaSubbranchcode[i]) + "'";
                                    } else if (loLdcommon.gnDealerfilter == 1) {
                                        lcSubbranchcode = lcSubbranchcode + "'" + EscapeQuotes(loLdcommon.gaSubbranchcode[i]) + "'";
                                    } else if (loLdcommon.gnCurDealerfilter == 1) {
                                        lcSubbranchcode = lcSubbranchcode + "'" + EscapeQuotes(loLdcommon.gaSubbranchcode[i]) + "'";
                                    } else if (loLdcommon.gnCrossdealerfilter == 1) {
                                        // Only the cross-dealer filter adds more than a quoted
                                        // code. It follows each code with an OR that matches a
                                        // curdealercode value ending in "/code". For D1 the entry
                                        // becomes 'D1' or
                                        // string_val_as_string('curdealercode','client') like
                                        // '%/D1'.
                                        lcSubbranchcode = lcSubbranchcode + "'" + EscapeQuotes(loLdcommon.gaSubbranchcode[i]) + "' or string_val_as_string('curdealercode','client') like '%/" + EscapeQuotes(loLdcommon.gaSubbranchcode[i]) + "'";
                                    } else if (loLdcommon.gnTeamleaderfilter == 1) {
                                        lcSubbranchcode = lcSubbranchcode + "'" + EscapeQuotes(loLdcommon.gaSubbranchcode[i]) + "'";
                                    } else if (loLdcommon.gnIntroducerfilter == 1) {
                                        lcSubbranchcode = lcSubbranchcode + "'" + EscapeQuotes(loLdcommon.gaSubbranchcode[i]) + "'";
                                    } else {
                                        //relationship
                                        lcSubbranchcode = lcSubbranchcode + "'" + EscapeQuotes(loLdcommon.gaSubbranchcode[i]) + "'";
                                    }
                                    // The same stop-at-first-blank rule as the head-office list
                                    // applies. Here only one ")" is added, so {"D1","D2"} becomes
                                    // ('D1','D2'). The result has no leading keyword, and it is
                                    // later joined directly after tcSubstring.
                                    if (i + 1 <= loLdcommon.gaSubbranchcode.Length - 1) {
                                        if (loLdcommon.gaSubbranchcode[i + 1].Trim() != string.Empty) {
                                            lcSubbranchcode += ",";
                                        } else {
                                            //the last in the array should not have the comma
                                            lcSubbranchcode += ")";
                                            break;
                                        }
                                    } else {
                                        lcSubbranchcode += ")";
                                    }
                                }
                            }
                        } else {
                            // When gnSubho is off, the branch is limited to gcBranchcode. The
                            // first ")" closes the value list and the second closes the "and ("
                            // added in the buy-sell query.
                            lcSubbranchho =
                                "substr(cursorsetby ,instr(cursorsetby,'-',-1)+1,length(cursorsetby)) = ('" +
                                EscapeQuotes(loLdcommon.gcBranchcode) + "'))";
                        }
                    }
                }

                //'Checkbox checking - either bounced, failures or clientfilter
                //use string to append the $clientfilter
                lcBounced = string.Empty;
                lcClientfilter = string.Empty;
                // Bounced-only takes precedence over failures-only, so failures are ignored when
                // both flags are 1. If neither flag is set, lcBounced stays empty and is never
                // added to the query.
                if (tnPrintonlybounced == 1) {
                    //remove trailing $
                    if (!string.IsNullOrEmpty(tcClientfilter)) {
                        // The client filter compares the whole trimmed clientitem, not just the
                        // part before the '*', against the caller's list.
                        lcClientfilter = " and trim(a.clientitem) in (" +
                           tcClientfilter.Replace(INIT.config_mci.vsDollar, "") + ")";
                    }

                    //added to check if Client No. or Client Name filter is not null
                    if (string.IsNullOrEmpty(tcClientnamefilter)) {
                        // With no client-name filter, the bounced query has two halves. The first
                        // returns email rows for clients whose mailpermission is 'True'. The
                        // client number is the part of clientitem before the '*', found with
                        // location().
                        lcBounced += "select distinct substr(a.clientitem,1,location('*',clientitem,1)-1) as client_number, b.dateofbirth as dob, ";
                        lcBounced += "case when b.accountname_2 = ' ' then trim(b.accountname_title)||' '||trim(b.accountname_ind)||' '||trim(b.accountname) else trim(b.accountname_title)||' '||trim(b.accountname_ind)||' '||trim(b.accountname)||trim(b.accountname_title_2)||' '||trim(b.accountname_ind_2)||' '||trim(b.accountname_2) end client_name, a.mcjno as reference, 'email' as delivery_method, ";
                        // The CASE takes the first matching condition. For example, a row with
                        // sendreplacement 'T' and bounced 'T' shows 'Replacement', not 'Bounced'.
                        // The second join condition also requires the text from the '*' onward in
                        // clientitem to equal the same part of citemy.
                        lcBounced += "case when a.sendreplacement = 'T' then 'Replacement' when b.enablestatement <> 'T' then 'No Delivery Method' when a.bounced = 'T' then 'Bounced' when sentstatus = 'F' then 'Failed' else '' end remarks, COALESCE (string_val_as_string('mailpermission', 'client'),'') as concentmail_flag, '' as firmclient from sofdoc2 a inner join client b on trim(substr(clientitem,1,location('*',clientitem,1)-1)) = b.clientnumber and trim(substr(clientitem,location('*',clientitem,1))) = trim(substr(citemy,location('*',citemy,1))) ";
                        lcBounced = lcBounced + "where a.firmnumber = '" + EscapeQuotes(loLdcommon.gcFirmnumber) + "'";
                        lcBounced += " and a.bounced = 'T'";
                        // Email rows need mailpermission to be exactly 'True'. The COALESCE turns
                        // a missing value into '', so such clients fall into the post half
                        // instead.
                        lcBounced = lcBounced + " and COALESCE (string_val_as_string('mailpermission', 'client'),'') in ('True')" + lcClientfilter;
                        lcBounced = lcBounced + " and a.dateoftrx = '" + tdTransactiondate.ToString("yyyy-MM-dd") + "' ";
                        // AND binds tighter than OR, so a row passes when all five
                        // statement-address fields are filled or all five regular-address fields
                        // are filled. NULLIF treats a single space as empty.
                        lcBounced += "and (NULLIF(b.currentstatement_address1,' ') is not null and NULLIF(b.currentstatement_address2,' ') is not null and NULLIF(b.currentstatement_address3,' ') is not null and NULLIF(b.currentstatement_townorcity,' ') is not null and NULLIF(b.currentstatement_country,' ') is not null or NULLIF(b.address1,' ') is not null and NULLIF(b.address2,' ') is not null and NULLIF(b.address3,' ') is not null and NULLIF(b.townorcity,' ') is not null and NULLIF(b.country,' ') is not null )";
                        lcBounced += "union all ";
                        lcBounced += "select distinct ";
                        // The second half lists the same bounced documents as post deliveries,
                        // with a fixed 'Bounced' remark and the unformatted account name.
                        lcBounced += "b.clientnumber as client_number, b.dateofbirth as dob, trim(b.accountname) as client_name, a.mcjno as reference, 'post' as delivery_method, 'Bounced' as remarks, '' as concentmail_flag, '' as firmclient ";
                        lcBounced += "from sofdoc2 a inner join client b on trim(substr(clientitem,1,location('*',clientitem,1)-1)) = b.clientnumber ";
                        lcBounced = lcBounced + "where a.bounced = 'T' and a.firmnumber = '" + EscapeQuotes(loLdcommon.gcFirmnumber) + "'";
                        // This half takes the clients the email half excludes, those whose
                        // mailpermission is not 'True', so a document is not listed by both
                        // halves.
                        lcBounced = lcBounced + " and COALESCE (string_val_as_string('mailpermission', 'client'),'') not in ('True')" + lcClientfilter + " ";
                        lcBounced = lcBounced + " and a.dateoftrx = '" + tdTransactiondate.ToString("yyyy-MM-dd") + "' ";
                        lcBounced += "and (NULLIF(b.currentstatement_address1,' ') is not null and NULLIF(b.currentstatement_address2,' ') is not null and NULLIF(b.currentstatement_address3,' ') is not null and NULLIF(b.currentstatement_townorcity,' ') is not null and NULLIF(b.currentstatement_country,' ') is not null or NULLIF(b.address1,' ') is not null and NULLIF(b.address2,' ') is not null and NULLIF(b.address3,' ') is not null and NULLIF(b.townorcity,' ') is not null and NULLIF(b.country,' ') is not null )";
                        // Post rows also need statements enabled on the client. The email half has
                        // no such condition and instead reports 'No Delivery Method' through its
                        // CASE.
                        lcBounced += " and b.enablestatement = 'T'";
                    } else {
                        lcBounced += "select distinct substr(a.clientitem,1,location('*',clientitem,1)-1) as client_number, b.dateofbirth as dob, ";
                        lcBounced += "case when b.accountname_2 = ' ' then trim(b.accountname_title)||' '||trim(b.accountname_ind)||' '||trim(b.accountname) else trim(b.accountname_title)||' '||trim(b.accountname_ind)||' '||trim(b.accountname)||trim(b.accountname_title_2)||' '||trim(b.accountname_ind_2)||' '||trim(b.accountname_2) end client_name, a.mcjno as reference, 'email' as delivery_method, ";
                        // When a client-name filter is given, a second client alias c is joined on
                        // clientname = b.accountname. This gives the caller's name fragment a
                        // table to filter, and the added WHERE conditions keep c in the same firm
                        // with a non-blank name.
                        lcBounced += "case when a.sendreplacement = 'T' then 'Replacement' when b.enablestatement <> 'T' then 'No Delivery Method' when a.bounced = 'T' then 'Bounced' when sentstatus = 'F' then 'Failed' else '' end remarks, COALESCE (string_val_as_string('mailpermission', 'client'),'') as concentmail_flag, '' as firmclient from sofdoc2 a inner join client b on trim(substr(clientitem,1,location('*',clientitem,1)-1)) = b.clientnumber and trim(substr(clientitem,location('*',clientitem,1))) = trim(substr(citemy,location('*',citemy,1))) inner join client c on clientname = b.accountname ";
                        lcBounced = lcBounced + "where a.firmnumber = '" + EscapeQuotes(loLdcommon.gcFirmnumber) + "'";
                        lcBounced += " and a.bounced = 'T'";
                        lcBounced = lcBounced + " and COALESCE (string_val_as_string('mailpermission', 'client'),'') in ('True')" + lcClientfilter;
                        lcBounced = lcBounced + " and a.dateoftrx = '" + tdTransactiondate.ToString("yyyy-MM-dd") + "' ";
                        lcBounced += "and (NULLIF(b.currentstatement_address1,' ') is not null and NULLIF(b.currentstatement_address2,' ') is not null and NULLIF(b.currentstatement_address3,' ') is not null and NULLIF(b.currentstatement_townorcity,' ') is not null and NULLIF(b.currentstatement_country,' ') is not null or NULLIF(b.address1,' ') is not null and NULLIF(b.address2,' ') is not null and NULLIF(b.address3,' ') is not null and NULLIF(b.townorcity,' ') is not null and NULLIF(b.country,' ') is not null )";
                        lcBounced += " and trim(c.clientname) <> ''";
                        lcBounced += " and c.firmnumber = b.firmnumber";
                        lcBounced += " union all ";
                        lcBounced += "select distinct ";
                        lcBounced += "b.clientnumber as client_number, b.dateofbirth as dob, trim(b.accountname) as client_name, a.mcjno as reference, 'post' as delivery_method, 'Bounced' as remarks, '' as concentmail_flag, '' as firmclient ";
                        lcBounced += "from sofdoc2 a inner join client b on trim(substr(clientitem,1,location('*',clientitem,1)-1)) = b.clientnumber inner join client c on clientname = b.accountname ";
                        lcBounced = lcBounced + "where a.bounced = 'T' and a.firmnumber = '" + EscapeQuotes(loLdcommon.gcFirmnumber) + "'";
                        lcBounced = lcBounced + " and COALESCE (string_val_as_string('mailpermission', 'client'),'') not in ('True')" + lcClientfilter + " ";
                        lcBounced = lcBounced + " and a.dateoftrx = '" + tdTransactiondate.ToString("yyyy-MM-dd") + "' ";
                        lcBounced += "and (NULLIF(b.currentstatement_address1,' ') is not null and NULLIF(b.currentstatement_address2,' ') is not null and NULLIF(b.currentstatement_address3,' ') is not null and NULLIF(b.currentstatement_townorcity,' ') is not null and NULLIF(b.currentstatement_country,' ') is not null or NULLIF(b.address1,' ') is not null and NULLIF(b.address2,' ') is not null and NULLIF(b.address3,' ') is not null and NULLIF(b.townorcity,' ') is not null and NULLIF(b.country,' ') is not null )";
                        lcBounced += " and trim(c.clientname) <> ''";
                        lcBounced += " and c.firmnumber = b.firmnumber";
                        lcBounced += " and b.enablestatement = 'T'";
                    }
                } else if (tnPrintonlyFailures == 1) {
                    //remove trailing $
                    if (!string.IsNullOrEmpty(tcClientfilter)) {
                        lcClientfilter = " and trim(a.clientitem) in (" +
                           tcClientfilter.Replace(INIT.config_mci.vsDollar, "") + ")";
                    }

                    //added to check if Client No. or Client Name filter is not null
                    if (string.IsNullOrEmpty(tcClientnamefilter)) {
                        lcBounced += "select distinct substr(a.clientitem,1,location('*',clientitem,1)-1) as client_number, b.dateofbirth as dob, ";
                        lcBounced += "case when b.accountname_2 = ' ' then trim(b.accountname_title)||' '||trim(b.accountname_ind)||' '||trim(b.accountname) else trim(b.accountname_title)||' '||trim(b.accountname_ind)||' '||trim(b.accountname)||trim(b.accountname_title_2)||' '||trim(b.accountname_ind_2)||' '||trim(b.accountname_2) end client_name, a.mcjno as reference, 'email' as delivery_method, ";
                        lcBounced += "case when a.sendreplacement = 'T' then 'Replacement' when b.enablestatement <> 'T' then 'No Delivery Method' when a.bounced = 'T' then 'Bounced' when sentstatus = 'F' then 'Failed' else '' end remarks, COALESCE (string_val_as_string('mailpermission', 'client'),'') as concentmail_flag, '' as firmclient from sofdoc2 a inner join client b on trim(substr(clientitem,1,location('*',clientitem,1)-1)) = b.clientnumber and trim(substr(clientitem,location('*',clientitem,1))) = trim(substr(citemy,location('*',citemy,1))) ";
                        lcBounced = lcBounced + "where a.firmnumber = '" + EscapeQuotes(loLdcommon.gcFirmnumber) + "'";
                        // Failures-only keeps documents whose sentstatus is 'F'. Unlike the
                        // bounced query it has only the email half and no address check.
                        lcBounced = lcBounced + " and sentstatus = 'F'" + lcClientfilter;
                        lcBounced = lcBounced + " and a.dateoftrx = '" + tdTransactiondate.ToString("yyyy-MM-dd") + "' ";
                        // Bounced documents are excluded here, so a failed document that also
                        // bounced appears only in bounced-only mode.
                        lcBounced += " and a.bounced <> 'T'";
                    } else {
                        lcBounced += "select distinct substr(a.clientitem,1,location('*',clientitem,1)-1) as client_number, b.dateofbirth as dob, ";
                        lcBounced += "case when b.accountname_2 = ' ' then trim(b.accountname_title)||' '||trim(b.accountname_ind)||' '||trim(b.accountname) else trim(b.accountname_title)||' '||trim(b.accountname_ind)||' '||trim(b.accountname)||trim(b.accountname_title_2)||' '||trim(b.accountname_ind_2)||' '||trim(b.accountname_2) end client_name, a.mcjno as reference, 'email' as delivery_method, ";
                        lcBounced += "case when a.sendreplacement = 'T' then 'Replacement' when b.enablestatement <> 'T' then 'No Delivery Method' when a.bounced = 'T' then 'Bounced' when sentstatus = 'F' then 'Failed' else '' end remarks, COALESCE (string_val_as_string('mailpermission', 'client'),'') as concentmail_flag, '' as firmclient from sofdoc2 a inner join client b on trim(substr(clientitem,1,location('*',clientitem,1)-1)) = b.clientnumber and trim(substr(clientitem,location('*',clientitem,1))) = trim(substr(citemy,location('*',citemy,1))) inner join client c on clientname = b.accountname ";
                        lcBounced = lcBounced + "where a.firmnumber = '" + EscapeQuotes(loLdcommon.gcFirmnumber) + "'";
                        lcBounced = lcBounced + " and sentstatus = 'F'" + lcClientfilter;
                        lcBounced = lcBounced + " and a.dateoftrx = '" + tdTransactiondate.ToString("yyyy-MM-dd") + "' ";
                        lcBounced += " and trim(c.clientname) <> ''";
                        lcBounced += " and c.firmnumber = b.firmnumber";
                        lcBounced += " and a.bounced <> 'T'";
                    }
                }
                //remove trailing $
                if (string.IsNullOrEmpty(tcFirmFilter)) {
                    lcFirmString = " AND FIRMFILTER = '" + EscapeQuotes(loLdcommon.gcFirmnumber) + "'";
                } else {
                    // The firm list is used as given once the vsDollar value is removed, so the
                    // caller must supply quoted, comma-separated firm numbers.
                    lcFirmString = " AND FIRMFILTER IN (" + tcFirmFilter.Replace(INIT.config_mci.vsDollar, "") +
                                   ")";
                }

                // The sign of the selection is ignored, so -1 and 1 both pick buy-sell. Any value
                // other than 1 or 2 leaves lcSqlstring empty when it is handed to the adapter.
                int switchExpr = Math.Abs(tnAngleselection);
                switch (switchExpr) {
                    case 1: {
                            //Buy-Sell*
                            lcSqlstring += "select distinct a.clientitem as client_number, c.dateofbirth as dob, ";
                            lcSqlstring += "trim(c.accountname_title) || ' ' || trim(c.accountname_ind) || ' ' || trim(c.accountname) as client_name, ";
                            lcSqlstring += "a.affirmationno as reference, ";
                            lcSqlstring += "c.email as delivery_method, ";
                            lcSqlstring += "'' as remarks, '' as concentmail_flag, '' as firmclient ";
                            // The first SELECT lists MCI affirmations and uses the client's email
                            // column as the delivery method.
                            lcSqlstring += "from affirmations a inner join client c on trim(a.clientitem) = trim(c.clientnumber) ";
                            lcSqlstring += "where a.mci = 'T'";
                            // Only this SELECT gets the placeholder replaced with
                            // trim(a.firmfilter) and the branch clause. The "and (" added here is
                            // closed by the "))" at the end of lcSubbranchho.
                            lcSqlstring = lcSqlstring + " " + lcFirmString.Replace("FIRMFILTER", "trim(a.firmfilter)") + " " + (lcSubbranchho == string.Empty ? "" : "and (" + lcSubbranchho);
                            // The second SELECT repeats the search against affirmationsp, for
                            // clients with mailpermission 'True' that are neither deleted nor
                            // converted. UNION ALL keeps rows that both SELECTs return.
                            lcSqlstring += " union all ";
                            lcSqlstring += "select distinct ";
                            lcSqlstring += "c.clientnumber as client_number, ";
                            lcSqlstring += "c.dateofbirth as dob, ";
                            lcSqlstring += "trim(c.accountname_title) || ' ' || ";
                            lcSqlstring += "trim(c.accountname_ind) || ' ' || ";
                            lcSqlstring += "trim(c.accountname_title_2) || ' ' || ";
                            lcSqlstring += "trim(c.accountname_ind_2) || ' ' || ";
                            lcSqlstring += "trim(c.accountname) || ' ' || ";
                            lcSqlstring += "trim(c.accountname_2) as client_name, ";
                            lcSqlstring += "a.reference as reference, ";
                            lcSqlstring += "'email' as delivery_method, ";
                            lcSqlstring += "'' as remarks, ";
                            lcSqlstring += "COALESCE (string_val_as_string('mailpermission', 'client'),'') as concentmail_flag, ";
                            lcSqlstring += "'' as firmclient ";
                            lcSqlstring += "from client c ";
                            lcSqlstring += "inner join ";
                            lcSqlstring += "(select a.clientitem, a.affirmationno as reference from affirmationsp a ";
                            lcSqlstring += "where a.mci = 'T') a on trim(a.clientitem) = trim(c.clientnumber) ";
                            lcSqlstring += "where c.mailpermission = 'True' ";
                            lcSqlstring += "and c.deleted <> 'T' ";
                            lcSqlstring += "and c.converted <> 'T' ";

                            // When a bounced or failures query was built, it is added with UNION,
                            // which also removes duplicate rows across the whole result.
                            if (tnPrintonlybounced == 1 || tnPrintonlyFailures == 1) {
                                lcSqlstring = lcSqlstring + " union " + lcBounced + " ";
                                lcSqlstring += "\r\n";
                            }

                            // Everything appended from here on extends the WHERE clause of the
                            // last SELECT in the text. That is the bounced/failures query when one
                            // was added, and the affirmationsp SELECT otherwise.
                            lcSqlstring = lcSqlstring + " " + tcClientnamefilter + " ";
                            // Here the firm filter keeps the bare FIRMFILTER name, so that column
                            // must exist in the tables of the final SELECT.
                            lcSqlstring = lcSqlstring + " and a.mci = 'T'" + lcFirmString + " ";
                            // Joins the caller's main and sub strings and the branch code list
                            // built earlier, in that order and with no separators.
                            lcSqlstring = lcSqlstring + tcMainstring + tcSubstring + lcSubbranchcode;

                            //temporarily disabled $tnEconfirmflag check for econfirm
                            lcSqlstring += " AND (ECONFIRM IS NULL OR ECONFIRM <> 'T')";
                            // The ORDER BY comes at the very end, so it sorts the combined union
                            // by client name and then client number.
                            lcSqlstring += " ORDER BY CLIENT_NAME , CLIENT_NUMBER ";
                            break;
                        }
                    case 2: {
                            //Trading Activity*
                            lcSqlstring += "select distinct ";
                            lcSqlstring += "c.clientnumber as client_number, ";
                            lcSqlstring += "c.dateofbirth as dob, ";
                            lcSqlstring += "trim(c.accountname_title) || ' ' || ";
                            lcSqlstring += "trim(c.accountname_ind) || ' ' || ";
                            lcSqlstring += "trim(c.accountname_title_2) || ' ' || ";
                            lcSqlstring += "trim(c.accountname_ind_2) || ' ' || ";
                            lcSqlstring += "trim(c.accountname) || ' ' || ";
                            lcSqlstring += "trim(c.accountname_2) as client_name, ";
                            lcSqlstring += "a.reference as reference, ";
                            lcSqlstring += "'email' as delivery_method, ";
                            lcSqlstring += "'' as remarks, ";
                            lcSqlstring += "a.undeliveraction, ";
                            lcSqlstring += "a.customdeliverto, ";
                            lcSqlstring += "a.copies, ";
                            lcSqlstring += "a.nextprint, ";
                            lcSqlstring += "a.standinginstruction, ";
                            lcSqlstring += "a.fail, ";
                            lcSqlstring += "a.branchcode, ";
                            lcSqlstring += "c.currentstatement_address1, ";
                            lcSqlstring += "c.currentstatement_address2, ";
                            lcSqlstring += "c.currentstatement_address3, ";
                            lcSqlstring += "c.currentstatement_townorcity, ";
                            lcSqlstring += "c.currentstatement_country, ";
                            lcSqlstring += "c.address1, ";
                            lcSqlstring += "c.address2, ";
                            lcSqlstring += "c.address3, ";
                            lcSqlstring += "c.townorcity, ";
                            lcSqlstring += "c.country, ";
                            lcSqlstring += "c.enablestatement, ";
                            lcSqlstring += "COALESCE (string_val_as_string('mailpermission', 'client'),'') as concentmail_flag, ";
                            lcSqlstring += "'' as firmclient ";
                            lcSqlstring += "from client c ";
                            lcSqlstring += "inner join ";
                            // The subquery adds an empty reference column. Instructions marked
                            // DORMANT, and those with no next print, are dropped before the join.
                            lcSqlstring += "(select a.*, '' as reference from StandingInstructions a ";
                            lcSqlstring += "where a.STANDINGINSTRUCTION not like '%DORMANT%' ";
                            lcSqlstring += "and a.nextprint is not null";
                            lcSqlstring += ") a on trim(a.clientitem) = trim(c.clientnumber) ";
                            lcSqlstring += "where c.mailpermission = 'True' ";
                            lcSqlstring += "and c.deleted <> 'T' ";
                            lcSqlstring += "and c.converted <> 'T' ";
                            // A client needs either address1 or statement address1 filled. A
                            // single space counts as empty because of NULLIF.
                            lcSqlstring += "and (NULLIF(c.address1,' ') is not null or NULLIF(c.currentstatement_address1,' ') is not null) ";
                            // Instructions whose fail value is 'Not RECOVERABLE' and clients whose
                            // activate is 'DORMANT' are excluded.
                            lcSqlstring += "and a.fail <> 'Not RECOVERABLE' ";
                            lcSqlstring += "and c.activate <> 'DORMANT' ";

                            // As in buy-sell, the bounced or failures query is added with UNION,
                            // and the clauses that follow land on whichever SELECT comes last.
                            if (tnPrintonlybounced == 1 || tnPrintonlyFailures == 1) {
                                lcSqlstring = lcSqlstring + " union " + lcBounced + " ";
                                lcSqlstring += "\r\n";
                            }

                            lcSqlstring = lcSqlstring + " " + tcClientnamefilter + " ";
                            // Requires a clientitem, then applies the firm filter with the bare
                            // FIRMFILTER name.
                            lcSqlstring = lcSqlstring + " and trim(a.clientitem) is not null" + lcFirmString + " ";
                            lcSqlstring = lcSqlstring + tcMainstring + tcSubstring + lcSubbranchcode;

                            //temporarily disabled $tnEconfirmflag check for econfirm
                            lcSqlstring += " AND (ECONFIRM IS NULL OR ECONFIRM <> 'T')";
                            lcSqlstring += " ORDER BY CLIENT_NAME , CLIENT_NUMBER ";
                            break;
                        }
                }
                // The new adapter is stored on loLdcommon and replaces any adapter kept there
                // before, so later code that uses moDataadapter sees this query.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlstring,
                                                                                                loLdcommon.gcConn);
                // Fill runs the SQL and loads the rows. A SQL error here is thrown and handled by
                // the catch block.
                int iRetval = loLdcommon.moDataadapter.Fill(loTable);
                // On success the message field holds the row count. For example, 12 rows give
                // "Returned Records: 12".
                loLdcommon.gcErrormessage = "Returned Records: " + loTable.Rows.Count;
                return loTable;
            } catch (System.Exception ex) {
                // The line number stays 0 unless it can be read from the stack trace.
                lcErrorlinenumber = 0;
                // The pattern also matches ":line " with no digits after it. In that case TryParse
                // gets an empty string and the number stays 0.
                if (Regex.IsMatch(ex.StackTrace, @":line [0-9]*")) {
                    if (Regex.Match(ex.StackTrace, @":line [0-9]*").Index > 0) {
                        // Uses the first ":line " in the trace, which belongs to the innermost
                        // frame. Skipping its six characters leaves text that starts with the
                        // number.
                        string lcLinetext = ex.StackTrace.Substring(ex.StackTrace.IndexOf(@":line ", 0) + 6);
                        // Keeps only the leading digits. For example, "123\r\n   at ..." becomes
                        // "123", and the number is 123.
                        int.TryParse(new string(lcLinetext.TakeWhile(char.IsDigit).ToArray()), out lcErrorlinenumber);
                    }
                }

                // The message combines the exception text, the current method name and the line
                // number found above.
                loLdcommon.gcErrormessage = "Error Encountered: \r" + ex.Message + Environment.NewLine +
                                            "Function Called: " + MethodBase.GetCurrentMethod().Name +
                                            "Error Line: " + lcErrorlinenumber;
                // An exception closes the shared connection, so after a null result the caller has
                // to reopen it before it can query again.
                if (loLdcommon.gcConn.State == ConnectionState.Open) {
                    loLdcommon.gcConn.Close();
                }

                // The log entry records the SQL built so far. This lets the failing text be
                // checked even when the error happened while the SQL was still being built.
                loLdcommon.WriteToErrorLog(@"Sebimtfdetails: " + MethodBase.GetCurrentMethod().Name, ex.StackTrace,
                   loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber,
                   loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlstring);
                // Callers tell failure from an empty result by the null return. An empty result
                // still returns a table with zero rows.
                return null;
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a SQL string literal. For example,
        /// O'Neil becomes O''Neil.
        /// </summary>
        private static string EscapeQuotes(string tcValue)
        {
            // A null value is returned as null. When concatenated into the SQL it adds no text, so
            // the literal ends up empty.
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
