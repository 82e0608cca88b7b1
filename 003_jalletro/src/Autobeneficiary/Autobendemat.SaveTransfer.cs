/*
 * Books an automatic beneficiary transfer from an XML instruction file directly into the database.
 * Lot rows go to scrip2 and, when pledging is asked for, pledge rows go to pld_pledge. It first
 * checks the open connection, the process bitness and its inputs, then loads the firm's unbooked
 * bendemat lots for the chosen books and reads the file into a table sorted by client and ISIN.
 * For each file row whose transfer quantity exceeds its free quantity, it walks the matching lots
 * in order: it takes whole lots until the remainder fits, then splits the last lot into the part
 * that moves and the part left on another account. All rows are gathered first in parallel lists
 * that grow in step, then sent as two array-bound inserts on one command inside one transaction.
 * Every outcome, success or failure, leaves the shared connection closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Xml;

using System.Xml.Serialization;
using System.IO;

using System.Diagnostics;
using System.Xml.Schema;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;

namespace Autobeneficiary
{
    public partial class Autobendemat
    {
        /// <summary>
        /// Reads the instruction file and saves transfer and pledge records. Returns a success
        /// message, or null with loLdcommon.gcErrormessage set. Every exit that returns null first
        /// closes the shared connection, so the caller has to reopen it before using loLdcommon
        /// again.
        /// </summary>
        public string SaveAutobentransfer(Ldcommon.ldclasslibrary loLdcommon, string tcXmlFilename, DateTime tdTransactiondate, string tcExchBooktypefilter, int tnPledgetransfer, string tcEntrydoneat, string tcMachineIp)
        {
            // Stays null until the transaction is begun just before the inserts, so any exit
            // before that point has no transaction to end.
            OracleTransaction myTrans=null;
            // One command object serves both inserts. Its parameters are cleared and replaced
            // between them, and it is given the transaction once one exists.
            OracleCommand _oInsertCommand = loLdcommon.gcConn.CreateCommand();
            // Reused in turn for the holdings query, each pledge number lookup and both insert
            // statements.
            string myQuery = string.Empty;
            string lcResult = string.Empty;
            // Receives the instruction file's rows when the XML is read further down.
            DataTable _loDatatableformdet = new DataTable();
            
            try
            {
                
                // A connection that is not open is reported without a close call, since there is
                // nothing to close. This is the only error exit that skips the close.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Database connection error";
                    return null;
                }

                // A 32-bit operating system passes this check. Only a 32-bit process running on a
                // 64-bit system is stopped.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "Application is not set as 64bit please contact support";
                                                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                                                {
                                                    loLdcommon.gcConn.Close();
                                                }
                                                return null;
                    }
                }

                // Null and empty names are both refused here, before File.Exists is asked, so the
                // Trim in the next message never sees null.
                if ((string.IsNullOrEmpty(tcXmlFilename)))
                {
                    loLdcommon.gcErrormessage = "Xmlfile not found.";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // File.Exists also answers false when the path cannot be checked, for example for
                // lack of permission, so that case gets the same message.
                if (!File.Exists(tcXmlFilename))
                {
                    loLdcommon.gcErrormessage = "File " + tcXmlFilename.Trim() + " does not exist";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Without this check, Split would turn an empty filter into one empty entry, and
                // the IN list would hold a single empty value.
                if (string.IsNullOrEmpty(tcExchBooktypefilter))
                {
                    loLdcommon.gcErrormessage = "Bookype not selected.";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Holds the firm's unbooked lots. It is filtered in memory for each file row
                // instead of being queried again.
                DataTable oDatatable = new DataTable();

                // Each book in the comma list gets its own bind parameter, :pc_exchbook0,
                // :pc_exchbook1 and so on. This keeps the IN list parameterised while its length
                // varies. Surrounding quotes and spaces are trimmed from each value below.
                string[] laExchBooks = tcExchBooktypefilter.Split(',');
                // The list holds only placeholder names, one per book, and they are joined into
                // the IN clause. The book values are bound separately, so no book text enters the
                // SQL.
                List<string> loExchBookparams = new List<string>();
                for (int lnbook = 0; lnbook < laExchBooks.Length; lnbook++)
                {
                    loExchBookparams.Add(":pc_exchbook" + lnbook);
                }
                
                // Holdings columns are read by these names below. exch_book is renamed
                // exchangebook, the name the in-memory filter for each file row uses.
                myQuery = "select bendemat.firmname,bendemat.scode,bendemat.firmnumber,bendemat.exch_book exchangebook,bendemat.client1, ";
                myQuery += "bendemat.valuetype,bendemat.ib1actno,bendemat.accttype,bendemat.certno,bendemat.qty,bendemat.rights_no, ";
                // nvl gives NORMAL to a lot with no status, so the status copied into scrip2 is
                // never null from this source.
                myQuery += "bendemat.valuedte,bendemat.isin,bendemat.description,bendemat.effectivedate,nvl(bendemat.status,'NORMAL') status, ";
                myQuery += "bendemat.python_curr,bendemat.srno,bendemat.orderno,bendemat.pledgerefno ";
                // Only lots not yet booked (istransbooked='N') are read. The ordering sets which
                // lots are consumed first when a transfer spans several lots.
                myQuery += "from bendemat where bendemat.firmnumber=:pc_firmnumber and bendemat.exch_book in (" + string.Join(",", loExchBookparams) + ") ";
                myQuery += "and bendemat.istransbooked='N' ";
                // Oracle accepts the select-list alias exchangebook in ORDER BY, where it stands
                // for exch_book.
                myQuery += "order by exchangebook,client1,scode,isin,valuetype";

                // The adapter is stored on the session's moDataadapter, replacing any adapter it
                // held. The pledge number lookups below replace it again.
                loLdcommon.moDataadapter = new OracleDataAdapter(myQuery, loLdcommon.gcConn);
                // Holdings are limited to the session's firm, gcFirmnumber. The in-memory filter
                // further down uses the firmnumber carried on each file row instead.
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pc_firmnumber", OracleDbType.Varchar2).Value = loLdcommon.gcFirmnumber;
                for (int lnbook = 0; lnbook < laExchBooks.Length; lnbook++)
                {
                    // For example, a filter of 'A', 'B' splits into two entries. Each is trimmed
                    // of spaces and then of single quotes, which binds A to :pc_exchbook0 and B to
                    // :pc_exchbook1.
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pc_exchbook" + lnbook, OracleDbType.Varchar2).Value = laExchBooks[lnbook].Trim().Trim('\'');
                }
                // Fill runs on the connection that is already open and leaves it open, adding one
                // row per lot in query order.
                loLdcommon.moDataadapter.Fill(oDatatable);

                // An empty holdings result stops the whole run before the file is read.
                if (oDatatable.Rows.Count == 0)
                {
                    // This fires when the firm has no unbooked lot in any of the chosen books.
                    loLdcommon.gcErrormessage = "Beneficiaries not available for the date chosen.";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                // There is one list per scrip2 column. Position i in every list describes the same
                // output row, so each allocation step must add exactly one value to each of these
                // 21 lists.
                List<string> loListfirmname = new List<string>();
                List<string> loListscode = new List<string>();
                List<Int64> loListfirmnumber = new List<Int64>();
                List<Int64> loListorderno = new List<Int64>();
                List<Int64> loListpledgerefno = new List<Int64>();
                List<string> loListexchangebook = new List<string>();
                List<string> loListpythoncurr = new List<string>();
                List<string> loListclient1 = new List<string>();
                List<string> loListisin = new List<string>();
                List<double> loListqty = new List<double>();
                List<string> loListib1actno = new List<string>();
                List<string> loListib1accttype = new List<string>();
                List<string> loListdescription = new List<string>();
                List<string> loListib1acctcategory = new List<string>();
                List<string> loListstatus = new List<string>();
                List<string> loListrightsno = new List<string>();
                List<string> loListcertno = new List<string>();
                List<int> loListvaluetype = new List<int>();
                List<int> loListsrno = new List<int>();
                List<DateTime> loListeffectivedate = new List<DateTime>();
                List<DateTime> loListvaluedate = new List<DateTime>();

                // DTD processing is skipped and no resolver is set, so the file cannot pull in
                // external entities while the DataTable reads it.
                XmlReaderSettings loXmlsettings = new XmlReaderSettings();
                // An unknown DTD is ignored rather than failing the load.
                loXmlsettings.DtdProcessing = DtdProcessing.Ignore;
                loXmlsettings.XmlResolver = null;
                // The using block closes the file as soon as the table is loaded, before any
                // allocation starts.
                using (XmlReader loXmlreader = XmlReader.Create(tcXmlFilename, loXmlsettings))
                {
                    // DataTable.ReadXml takes its columns from a schema carried in the file,
                    // because a DataTable does not infer one, so a file without a schema throws
                    // here. A column the file does not have, such as transfertype or freeqty,
                    // throws when it is first read. Both cases end in the catch below.
                    _loDatatableformdet.ReadXml(loXmlreader);
                }
                // Sorting by client1 then isin keeps each client's rows together, and the pledge
                // numbering below relies on that grouping.
                _loDatatableformdet.DefaultView.Sort = "client1,isin";
                // ToTable copies the sorted view into a new table, so reading Rows by position
                // below follows the client1, isin order rather than the file's order.
                _loDatatableformdet = _loDatatableformdet.DefaultView.ToTable();

                // The nine pld_pledge lists are parallel in the same way. They grow only when
                // tnPledgetransfer is 1.
                List<string> loListpyclient1 = new List<string>();
                List<string> loListpyexchangebook = new List<string>();
                List<string> loListpyisin = new List<string>();
                List<double> loListpyqty = new List<double>();
                List<Int64> loListpypledgeno = new List<Int64>();
                List<string> loListpyib1_dpid = new List<string>();
                List<string> loListpyib1_accttype = new List<string>();
                List<string> loListpyacctname = new List<string>();
                List<string> loListpyactno = new List<string>();

                // Some of these holders outlive a single file row. lcpledgeclient and lnpledgeno
                // carry over, so the next row of the same client reuses its pledge number.
                // lcfirmname, lcscode, lcexcbook, lcclient1 and lnfirmnumber are set afresh for
                // each row that reaches lot allocation.
                DataRow[] loDatarow = null;
                // _rowsforqty is a decimal, so subtracting lot quantities again and again adds no
                // binary rounding. Values become double only when they are added to the qty lists.
                decimal _rowsforqty = 0;
                string lcfirmname = string.Empty;
                string lcclient1 = string.Empty;
                string lcscode = string.Empty;
                string lcexcbook = string.Empty;
                string lcactno = string.Empty;
                string lcaccttype = string.Empty;
                string lcpledgeclient = string.Empty;
                Int64 lnpledgeno = 0;
                Int32 lnfirmnumber = 0;
                DataTable oDatatable1;
                DataTable oDatatable2;

                // First the file rows are checked and the target account required for the transfer
                // type is confirmed. Then the holdings are allocated, and every output list is
                // filled in memory before any database write.
                for (int lnrow = 0; lnrow <= _loDatatableformdet.Rows.Count - 1; lnrow++)
                {
                    // Convert.ToString turns a DBNull value into an empty string, which the
                    // account checks below treat as not available. The numeric conversions throw
                    // on DBNull instead.
                    DataRow loFilerow = _loDatatableformdet.Rows[lnrow];

                    // Internal transfers need the beneficiary account that matches accttype: the
                    // demat account for DP and the bank account otherwise. Other rows need the
                    // pledgee account only when pledging is requested (tnPledgetransfer == 1).
                    if (Convert.ToString(loFilerow["transfertype"]) == "INTERNAL")
                    {
                        // The match on accttype is exact and case-sensitive, so only the text DP
                        // selects the demat account.
                        if (Convert.ToString(loFilerow["accttype"]) == "DP")
                        {
                            if (string.IsNullOrEmpty(Convert.ToString(loFilerow["ib2dpactno"])))
                            {
                                loLdcommon.gcErrormessage = "Beneficiary demat account not available in the file.";
                                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                return null;
                            }
                        }
                        else if (string.IsNullOrEmpty(Convert.ToString(loFilerow["ib2bankactno"])))
                        {
                            loLdcommon.gcErrormessage = "Beneficiary bank account not available in the file.";
                            if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            return null;
                        }
                    }
                    else if (tnPledgetransfer == 1)
                    {
                        if (Convert.ToString(loFilerow["accttype"]) == "DP")
                        {
                            if (string.IsNullOrEmpty(Convert.ToString(loFilerow["pledgedpactno"])))
                            {
                                loLdcommon.gcErrormessage = "Pledgee demat account not available in the file.";
                                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                return null;
                            }
                        }
                        else if (string.IsNullOrEmpty(Convert.ToString(loFilerow["pledgebankactno"])))
                        {
                            loLdcommon.gcErrormessage = "Pledgee bank account not available in the file.";
                            if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            return null;
                        }
                    }

                    lcactno = string.Empty;
                    // Rows with neither a transfer quantity nor a pledge quantity are skipped.
                    // lcactno is reset above so the remainder account is chosen anew for each file
                    // row.
                    if (Convert.ToDouble(loFilerow["transferqty"]) > 0 || Convert.ToDouble(loFilerow["pledgeqty"]) > 0)
                    {
                        // Lots are looked up only when the free quantity cannot cover the
                        // transfer. A row with enough free quantity adds no scrip2 or pld_pledge
                        // rows.
                        if (Convert.ToDouble(loFilerow["freeqty"]) == 0 || Convert.ToDouble(loFilerow["transferqty"]) > Convert.ToDouble(loFilerow["freeqty"]))
                        {
                            // Filters the holdings loaded above in memory. Single quotes are
                            // doubled so a value with a quote still forms a valid DataTable
                            // filter. Only lots with a positive quantity are eligible.
                            loDatarow = oDatatable.Select("firmname='" + Convert.ToString(loFilerow["firmname"]).Replace("'", "''")
                                + "' and scode='" + Convert.ToString(loFilerow["scode"]).Replace("'", "''")
                                + "' and firmnumber=" + Convert.ToInt32(loFilerow["firmnumber"])
                                + " and exchangebook='" + Convert.ToString(loFilerow["exchangebook"]).Replace("'", "''")
                                + "' and client1='" + Convert.ToString(loFilerow["client1"]).Replace("'", "''")
                                + "' and valuetype=" + Convert.ToInt16(loFilerow["valuetype"])
                                + " and qty>0");

                            // When no lot matches, the row adds nothing and raises no error, and
                            // the loop moves on to the next file row.
                            if (loDatarow.Count() > 0)
                            {
                                // Reset for every file row that has matching lots, before its
                                // outstanding quantity is worked out.
                                _rowsforqty = 0;
                                lcfirmname = Convert.ToString(loFilerow["firmname"]);
                                lcscode = Convert.ToString(loFilerow["scode"]);
                                lcexcbook = Convert.ToString(loFilerow["exchangebook"]);
                                lcclient1 = Convert.ToString(loFilerow["client1"]);
                                lnfirmnumber = Convert.ToInt32(loFilerow["firmnumber"]);
                                // The quantity that still has to come out of holding lots after
                                // the free quantity is used. For example, transferqty 150 with
                                // freeqty 50 gives 100, taken lot by lot in the order the database
                                // returned them.
                                _rowsforqty = Convert.ToDecimal(loFilerow["transferqty"]) - Convert.ToDecimal(loFilerow["freeqty"]);

                                // A row can reach this point with nothing to move. For example,
                                // with freeqty 0, transferqty 0 and pledgeqty 5, the outstanding
                                // quantity is 0 - 0 = 0, so neither a lot row nor a pledge row is
                                // added.
                                if (_rowsforqty > 0)
                                {
                                    // The loop runs over every matching lot and does not stop when
                                    // the quantity is met; the test further down skips the rest.
                                    // If the lots together hold less than the outstanding
                                    // quantity, all of them are taken whole and the rest is not
                                    // booked, with no error.
                                    for (int lnbenrow = 0; lnbenrow <= loDatarow.Count() - 1; lnbenrow++)
                                    {
                                        DataRow loBenrow = loDatarow[lnbenrow];

                                        // This is set only once per file row. It takes the first
                                        // holding row whose ib1actno differs from the file's, and
                                        // that account receives the remainder of any split lot
                                        // further down.
                                        if (string.IsNullOrWhiteSpace(lcactno))
                                        {
                                            if (Convert.ToString(loFilerow["ib1actno"]).Trim() != Convert.ToString(loBenrow["ib1actno"]).Trim())
                                            {
                                                lcactno = Convert.ToString(loBenrow["ib1actno"]);
                                                // lcaccttype is taken together with the account, and
                                                // it later decides the DEMT or BANK category of the
                                                // remainder row.
                                                lcaccttype = Convert.ToString(loBenrow["accttype"]);
                                            }
                                        }

                                        // Once _rowsforqty reaches 0, later lots add nothing,
                                        // although the account pick above still runs for them.
                                        if (_rowsforqty > 0)
                                        {
                                            // When the lot fits inside the outstanding quantity,
                                            // the whole lot moves and is added as one row with its
                                            // own pledgerefno.
                                            if (_rowsforqty >= Convert.ToDecimal(loBenrow["qty"]))
                                            {
                                                // This is the whole-lot row. Lot details come from
                                                // the holding row and the ib1 account fields from
                                                // the file row, and one value goes to each scrip2
                                                // list between here and the decrement below.
                                                loListfirmname.Add(lcfirmname);
                                                loListscode.Add(lcscode);
                                                loListfirmnumber.Add(lnfirmnumber);
                                                loListrightsno.Add(Convert.ToString(loBenrow["rights_no"]));
                                                loListexchangebook.Add(lcexcbook);
                                                loListclient1.Add(lcclient1);
                                                loListvaluedate.Add(Convert.ToDateTime(loBenrow["valuedte"]));
                                                loListisin.Add(Convert.ToString(loBenrow["isin"]));
                                                // The moving quantity is booked to the account named
                                                // in the file row, not to the lot's own ib1actno.
                                                loListib1actno.Add(Convert.ToString(loFilerow["ib1actno"]));
                                                loListib1accttype.Add(Convert.ToString(loFilerow["ib1accttype"]));
                                                loListdescription.Add(Convert.ToString(loBenrow["description"]));
                                                loListib1acctcategory.Add(Convert.ToString(loFilerow["ib1acctcategory"]));

                                                if (tnPledgetransfer == 1)
                                                {
                                                    // Pledge rows are added here only when the file
                                                    // row's pledged value is 0. The split branch below
                                                    // tests the same column.
                                                    if (Convert.ToDouble(loFilerow["pledged"]) == 0)
                                                    {
                                                        // A new pledge number is drawn each time the client
                                                        // changes between pledge rows. The file is sorted by
                                                        // client1, so consecutive lots of one client share a
                                                        // single pledge number.
                                                        if (string.IsNullOrWhiteSpace(lcpledgeclient) || lcpledgeclient != Convert.ToString(loFilerow["client1"]))
                                                        {
                                                            oDatatable1 = new DataTable();
                                                            myQuery = "select pledgeno_seq.nextval nextno from dual";
                                                            loLdcommon.moDataadapter = new OracleDataAdapter(myQuery, loLdcommon.gcConn);
                                                            loLdcommon.moDataadapter.Fill(oDatatable1);
                                                            // Sequence numbers drawn here are used up whether or
                                                            // not the inserts later succeed. The lookup also
                                                            // runs before the transaction is begun.
                                                            lnpledgeno = Convert.ToInt64(oDatatable1.Rows[0]["nextno"]);
                                                        }
                                                        // The pld_pledge lists must all grow together. The
                                                        // pledge insert binds them as parallel arrays of
                                                        // length loListpyclient1.Count.
                                                        loListpyclient1.Add(Convert.ToString(loFilerow["client1"]));
                                                        loListpyexchangebook.Add(Convert.ToString(loFilerow["exchangebook"]));
                                                        loListpyisin.Add(Convert.ToString(loFilerow["isin"]));
                                                        // A whole-lot pledge takes the full lot quantity,
                                                        // whereas the split branch pledges only the part
                                                        // that moves.
                                                        loListpyqty.Add(Convert.ToDouble(loBenrow["qty"]));
                                                        loListpypledgeno.Add(lnpledgeno);
                                                        loListpyib1_accttype.Add(Convert.ToString(loFilerow["accttype"]));
                                                        loListpyib1_dpid.Add(Convert.ToString(loFilerow["ib1dpid"]));
                                                        // For internal transfers the pledgee account is the
                                                        // beneficiary account, and otherwise it is the
                                                        // pledge account. In both cases accttype chooses
                                                        // between demat and bank, as in the checks at the
                                                        // top of the loop.
                                                        if (Convert.ToString(loFilerow["transfertype"]) == "INTERNAL")
                                                        {
                                                            if (Convert.ToString(loFilerow["accttype"]) == "DP")
                                                            {
                                                                loListpyacctname.Add(Convert.ToString(loFilerow["ib2dpname"]));
                                                                loListpyactno.Add(Convert.ToString(loFilerow["ib2dpactno"]));
                                                            }
                                                            else
                                                            {
                                                                loListpyacctname.Add(Convert.ToString(loFilerow["ib2bankname"]));
                                                                loListpyactno.Add(Convert.ToString(loFilerow["ib2bankactno"]));
                                                            }
                                                        }
                                                        else if (Convert.ToString(loFilerow["accttype"]) == "DP")
                                                        {
                                                            loListpyacctname.Add(Convert.ToString(loFilerow["pledgedpname"]));
                                                            loListpyactno.Add(Convert.ToString(loFilerow["pledgedpactno"]));
                                                        }
                                                        else
                                                        {
                                                            loListpyacctname.Add(Convert.ToString(loFilerow["pledgebankname"]));
                                                            loListpyactno.Add(Convert.ToString(loFilerow["pledgeactno"]));
                                                        }
                                                        // Recorded after the pledge row is added, so the
                                                        // next pledge row draws a new number only if its
                                                        // client differs.
                                                        lcpledgeclient = Convert.ToString(loFilerow["client1"]);
                                                    }
                                                }

                                                // The remaining lot fields complete this row's entry
                                                // in every scrip2 list.
                                                loListvaluetype.Add(Convert.ToInt16(loBenrow["valuetype"]));
                                                loListcertno.Add(Convert.ToString(loBenrow["certno"]));
                                                loListeffectivedate.Add(Convert.ToDateTime(loBenrow["effectivedate"]));
                                                loListstatus.Add(Convert.ToString(loBenrow["status"]));
                                                loListpythoncurr.Add(Convert.ToString(loBenrow["python_curr"]));
                                                loListsrno.Add(Convert.ToInt16(loBenrow["srno"]));
                                                loListorderno.Add(Convert.ToInt64(loBenrow["orderno"]));
                                                loListpledgerefno.Add(Convert.ToInt64(loBenrow["pledgerefno"]));
                                                loListqty.Add(Convert.ToDouble(loBenrow["qty"]));
                                                // Worked example: 100 is outstanding over lots of 40
                                                // and then 80. The 40 lot moves whole and leaves 60.
                                                // The 80 lot is larger, so the split branch moves 60
                                                // and leaves 20 on the remainder account.
                                                _rowsforqty -= Convert.ToDecimal(loBenrow["qty"]);
                                            }
                                            else
                                            {
                                                // Partial lot. Only _rowsforqty of this lot moves,
                                                // booked to the file's ib1 account with pledgerefno
                                                // 0.
                                                loListfirmname.Add(lcfirmname);
                                                loListscode.Add(lcscode);
                                                loListfirmnumber.Add(lnfirmnumber);
                                                loListrightsno.Add(Convert.ToString(loBenrow["rights_no"]));
                                                loListexchangebook.Add(lcexcbook);
                                                loListclient1.Add(lcclient1);
                                                loListvaluedate.Add(Convert.ToDateTime(loBenrow["valuedte"]));
                                                loListisin.Add(Convert.ToString(loBenrow["isin"]));
                                                loListib1actno.Add(Convert.ToString(loFilerow["ib1actno"]));
                                                loListib1accttype.Add(Convert.ToString(loFilerow["ib1accttype"]));
                                                loListdescription.Add(Convert.ToString(loBenrow["description"]));
                                                loListib1acctcategory.Add(Convert.ToString(loFilerow["ib1acctcategory"]));
                                                loListvaluetype.Add(Convert.ToInt16(loBenrow["valuetype"]));
                                                loListcertno.Add(Convert.ToString(loBenrow["certno"]));
                                                loListeffectivedate.Add(Convert.ToDateTime(loBenrow["effectivedate"]));
                                                loListstatus.Add(Convert.ToString(loBenrow["status"]));
                                                loListpythoncurr.Add(Convert.ToString(loBenrow["python_curr"]));
                                                loListsrno.Add(Convert.ToInt16(loBenrow["srno"]));
                                                loListorderno.Add(Convert.ToInt64(loBenrow["orderno"]));
                                                // The moved part carries pledgerefno 0, while the
                                                // remainder row further down keeps the lot's own
                                                // pledgerefno.
                                                loListpledgerefno.Add(0);
                                                // Only the outstanding quantity moves, which is 60
                                                // in the 60-of-80 example.
                                                loListqty.Add(Convert.ToDouble(_rowsforqty));

                                                if (tnPledgetransfer == 1)
                                                {
                                                    // This branch tests pledged, as the whole-lot
                                                    // branch does.
                                                    if (Convert.ToDouble(loFilerow["pledged"]) == 0)
                                                    {
                                                        if (string.IsNullOrWhiteSpace(lcpledgeclient) || lcpledgeclient != Convert.ToString(loFilerow["client1"]))
                                                        {
                                                            oDatatable2 = new DataTable();
                                                            myQuery = "select pledgeno_seq.nextval nextno from dual";
                                                            loLdcommon.moDataadapter = new OracleDataAdapter(myQuery, loLdcommon.gcConn);
                                                            loLdcommon.moDataadapter.Fill(oDatatable2);
                                                            lnpledgeno = Convert.ToInt64(oDatatable2.Rows[0]["nextno"]);
                                                        }
                                                        loListpyclient1.Add(Convert.ToString(loFilerow["client1"]));
                                                        loListpyexchangebook.Add(Convert.ToString(loFilerow["exchangebook"]));
                                                        loListpyisin.Add(Convert.ToString(loFilerow["isin"]));
                                                        // The pledge covers only the moved quantity, 60 in
                                                        // that example.
                                                        loListpyqty.Add(Convert.ToDouble(_rowsforqty));
                                                        loListpypledgeno.Add(lnpledgeno);
                                                        loListpyib1_accttype.Add(Convert.ToString(loFilerow["accttype"]));
                                                        loListpyib1_dpid.Add(Convert.ToString(loFilerow["ib1dpid"]));
                                                        if (Convert.ToString(loFilerow["transfertype"]) == "INTERNAL")
                                                        {
                                                            if (Convert.ToString(loFilerow["accttype"]) == "DP")
                                                            {
                                                                loListpyacctname.Add(Convert.ToString(loFilerow["ib2dpname"]));
                                                                loListpyactno.Add(Convert.ToString(loFilerow["ib2dpactno"]));
                                                            }
                                                            else
                                                            {
                                                                loListpyacctname.Add(Convert.ToString(loFilerow["ib2bankname"]));
                                                                loListpyactno.Add(Convert.ToString(loFilerow["ib2bankactno"]));
                                                            }
                                                        }
                                                        else if (Convert.ToString(loFilerow["accttype"]) == "DP")
                                                        {
                                                            loListpyacctname.Add(Convert.ToString(loFilerow["pledgedpname"]));
                                                            loListpyactno.Add(Convert.ToString(loFilerow["pledgedpactno"]));
                                                        }
                                                        else
                                                        {
                                                            loListpyacctname.Add(Convert.ToString(loFilerow["pledgebankname"]));
                                                            loListpyactno.Add(Convert.ToString(loFilerow["pledgeactno"]));
                                                        }
                                                        lcpledgeclient = Convert.ToString(loFilerow["client1"]);
                                                    }
                                                }

                                                // This is the second row for the same lot: the part
                                                // that stays. Every lot field is repeated, so all 21
                                                // lists again grow by one.
                                                loListfirmname.Add(lcfirmname);
                                                loListscode.Add(lcscode);
                                                loListfirmnumber.Add(lnfirmnumber);
                                                loListrightsno.Add(Convert.ToString(loBenrow["rights_no"]));
                                                loListexchangebook.Add(lcexcbook);
                                                loListclient1.Add(lcclient1);
                                                loListvaluedate.Add(Convert.ToDateTime(loBenrow["valuedte"]));
                                                loListisin.Add(Convert.ToString(loBenrow["isin"]));
                                                // When no earlier lot of this row had a different
                                                // ib1actno, the remainder falls back to this lot's
                                                // own account.
                                                if (string.IsNullOrWhiteSpace(lcactno))
                                                {
                                                    lcactno = Convert.ToString(loBenrow["ib1actno"]);
                                                    lcaccttype = Convert.ToString(loBenrow["accttype"]);
                                                }
                                                // The remainder is booked to lcactno and its type,
                                                // not to the file row's ib1 account.
                                                loListib1actno.Add(lcactno);
                                                loListib1accttype.Add(lcaccttype);
                                                loListdescription.Add(Convert.ToString(loBenrow["description"]));
                                                // An account type starting with DP is a demat
                                                // account; any other is a bank account.
                                                loListib1acctcategory.Add(lcaccttype.StartsWith("DP", StringComparison.Ordinal) ? "DEMT" : "BANK");
                                                loListvaluetype.Add(Convert.ToInt16(loBenrow["valuetype"]));
                                                loListcertno.Add(Convert.ToString(loBenrow["certno"]));
                                                loListeffectivedate.Add(Convert.ToDateTime(loBenrow["effectivedate"]));
                                                loListstatus.Add(Convert.ToString(loBenrow["status"]));
                                                loListpythoncurr.Add(Convert.ToString(loBenrow["python_curr"]));
                                                loListsrno.Add(Convert.ToInt16(loBenrow["srno"]));
                                                loListorderno.Add(Convert.ToInt64(loBenrow["orderno"]));
                                                loListpledgerefno.Add(Convert.ToInt64(loBenrow["pledgerefno"]));
                                                // This is the remainder left on the split lot. For
                                                // example, a lot of 100 with 30 still to move gives
                                                // 30 on the row above and 70 here under the other
                                                // account in lcactno.
                                                loListqty.Add(Convert.ToDouble(loBenrow["qty"]) - Convert.ToDouble(_rowsforqty));
                                                // Zeroing ends allocation for this file row, and the
                                                // next lots are skipped by the check on _rowsforqty.
                                                _rowsforqty = 0;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The pledge parameters are typed once here and receive array values only if
                // pledge rows exist.
                OracleParameter lcpyexchangebook = new OracleParameter("pc_exchangebook", OracleDbType.Char);
                OracleParameter lcpyclient1 = new OracleParameter("pc_client1", OracleDbType.Char);
                OracleParameter lcpyisin = new OracleParameter("pc_isin", OracleDbType.Char);
                OracleParameter lcpyin1dpid = new OracleParameter("pc_ib1dpid", OracleDbType.Char);
                OracleParameter lcpyinaccttype = new OracleParameter("pc_accttype", OracleDbType.Char);
                OracleParameter lcpyacctname = new OracleParameter("pc_pledgeacctname", OracleDbType.Char);
                OracleParameter lcpyactno = new OracleParameter("pc_pledgeactno", OracleDbType.Char);
                OracleParameter lcpyqty = new OracleParameter("pn_pledgeqty", OracleDbType.Double);
                OracleParameter lcpypledgeno = new OracleParameter("pn_pledgeno", OracleDbType.NChar);

                // The pledge and scrip2 inserts share this transaction so that both are kept or
                // neither is.
                myTrans = loLdcommon.gcConn.BeginTransaction();
                // Both inserts run on _oInsertCommand, which now carries myTrans.
                _oInsertCommand.Transaction = myTrans;

                // This fixed date becomes closuredate on every pledge row.
                DateTime myDate = DateTime.ParseExact("2016-10-25", "yyyy-MM-dd", new System.Globalization.CultureInfo("en-GB"));

                // With tnPledgetransfer 0, with no row that needed lots, or with every such row
                // already pledged, this list is empty and no pld_pledge insert is sent.
                if (loListpyclient1.Count() > 0)
                {
                    myQuery = "insert into pld_pledge (row_id,firmnumber,client1,exchangebook,isin,ib1dpid,accttype,";
                    myQuery += "pledgeacctname,pledgeactno,pledgeqty,pledgeno,";
                    myQuery += "pledgedate,valuedte,closuredate,entrydoneat,userid,machineip) ";
                    myQuery += " values ";
                    // row_id is filled by sys_guid() in the database, once for each inserted row.
                    myQuery = myQuery + " (sys_guid(),:pc_firmno,:pc_client1,:pc_exchangebook,:pc_isin,:pc_ib1dpid,:pc_accttype,";
                    myQuery = myQuery + ":pc_pledgeacctname,:pc_pledgeactno,:pn_pledgeqty,:pn_pledgeno,";
                    // The transaction date is written as a literal. Both pledgedate and valuedte
                    // take it.
                    myQuery = myQuery + "to_date('" + tdTransactiondate.ToString("yyyy-MM-dd") + "','YYYY-MM-DD'),";
                    // Only the date part of tdTransactiondate is sent, so any time of day on it is
                    // dropped.
                    myQuery = myQuery + "to_date('" + tdTransactiondate.ToString("yyyy-MM-dd") + "','YYYY-MM-DD'),";
                    // The closure date is written as dd/MM/yyyy whatever the current culture.
                    myQuery = myQuery + "to_date('" + myDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "','DD/MM/YYYY'),";
                    myQuery = myQuery + ":pc_entrydoneat,:pc_userid,:pc_machineip)";
                    _oInsertCommand.CommandType = CommandType.Text;
                    _oInsertCommand.CommandText = myQuery;
                    // Binding by name is needed because the parameters are added in a different
                    // order from the one they appear in the SQL.
                    _oInsertCommand.BindByName = true;
                    // Array binding sends one round trip and inserts one row for each element.
                    // Every bound parameter must hold an array of exactly this length, which is
                    // why the constant values are repeated to match.
                    _oInsertCommand.ArrayBindCount = loListpyclient1.Count();
                    // Clearing makes sure only the thirteen pledge parameters added below are on
                    // the command.
                    _oInsertCommand.Parameters.Clear();

                    // Each of these four holds one value repeated for every row, filled in below.
                    OracleParameter lcpyfirmno = new OracleParameter("pc_firmno", OracleDbType.Varchar2);
                    OracleParameter lcpyentrydoneat = new OracleParameter("pc_entrydoneat", OracleDbType.Varchar2);
                    OracleParameter lcpyuserid = new OracleParameter("pc_userid", OracleDbType.Varchar2);
                    OracleParameter lcpymachineip = new OracleParameter("pc_machineip", OracleDbType.Varchar2);

                    // Each list becomes an array of the same length, loListpyclient1.Count, as
                    // ArrayBindCount requires.
                    lcpyclient1.Value = loListpyclient1.ToArray();
                    lcpyexchangebook.Value = loListpyexchangebook.ToArray();
                    lcpyisin.Value = loListpyisin.ToArray();
                    lcpyin1dpid.Value = loListpyib1_dpid.ToArray();
                    lcpyinaccttype.Value = loListpyib1_accttype.ToArray();
                    lcpyacctname.Value = loListpyacctname.ToArray();
                    lcpyactno.Value = loListpyactno.ToArray();
                    lcpyqty.Value = loListpyqty.ToArray();
                    lcpypledgeno.Value = loListpypledgeno.ToArray();
                    // Firm number, entry point, user and machine are the same on every row, so
                    // each is repeated once per pledge row to fill its array.
                    lcpyfirmno.Value = Enumerable.Repeat(loLdcommon.gcFirmnumber, loListpyclient1.Count()).ToArray();
                    lcpyentrydoneat.Value = Enumerable.Repeat(tcEntrydoneat, loListpyclient1.Count()).ToArray();
                    lcpyuserid.Value = Enumerable.Repeat(loLdcommon.gcUserid, loListpyclient1.Count()).ToArray();
                    lcpymachineip.Value = Enumerable.Repeat(tcMachineIp, loListpyclient1.Count()).ToArray();

                    // These Add calls come in a different order from the SQL; with BindByName set,
                    // each parameter is matched by its name.
                    _oInsertCommand.Parameters.Add(lcpyclient1);
                    _oInsertCommand.Parameters.Add(lcpyexchangebook);
                    _oInsertCommand.Parameters.Add(lcpyisin);
                    _oInsertCommand.Parameters.Add(lcpyin1dpid);
                    _oInsertCommand.Parameters.Add(lcpyinaccttype);
                    _oInsertCommand.Parameters.Add(lcpyacctname);
                    _oInsertCommand.Parameters.Add(lcpyactno);
                    _oInsertCommand.Parameters.Add(lcpyqty);
                    _oInsertCommand.Parameters.Add(lcpypledgeno);
                    _oInsertCommand.Parameters.Add(lcpyfirmno);
                    _oInsertCommand.Parameters.Add(lcpyentrydoneat);
                    _oInsertCommand.Parameters.Add(lcpyuserid);
                    _oInsertCommand.Parameters.Add(lcpymachineip);

                    // One call inserts every pledge row. An error on any of them throws into the
                    // catch before any commit.
                    int lnsave = _oInsertCommand.ExecuteNonQuery();
                }

                // These scrip2 parameters share the names pc_exchangebook, pc_client1 and pc_isin
                // with the pledge ones but are separate objects. They are added to the command
                // only after its collection is cleared.
                OracleParameter lcorderno = new OracleParameter("pn_orderno", OracleDbType.NChar);
                OracleParameter lcpledgerefno = new OracleParameter("pn_pledgerefno", OracleDbType.NChar);
                OracleParameter lcfirmname1 = new OracleParameter("pc_firmname", OracleDbType.NChar);
                OracleParameter lcscode1 = new OracleParameter("pc_scode", OracleDbType.Char);
                OracleParameter lcfirmnumber = new OracleParameter("pn_firmnumber", OracleDbType.NChar);
                OracleParameter lcexchangebook = new OracleParameter("pc_exchangebook", OracleDbType.Char);
                OracleParameter lcclient11 = new OracleParameter("pc_client1", OracleDbType.Char);
                OracleParameter lcisin1 = new OracleParameter("pc_isin", OracleDbType.Char);
                OracleParameter lnqty = new OracleParameter("pn_qty", OracleDbType.Double);
                OracleParameter lcib1actno = new OracleParameter("pc_ib1actno", OracleDbType.Char);
                OracleParameter lcib1accttype = new OracleParameter("pc_ib1accttype", OracleDbType.Char);
                OracleParameter lcdescription = new OracleParameter("pc_description", OracleDbType.Char);
                OracleParameter lcib1acctcategory = new OracleParameter("pc_ib1acctcategory", OracleDbType.Char);
                OracleParameter lcpythoncurr = new OracleParameter("pc_pythoncurr", OracleDbType.Char);
                OracleParameter lnsrno = new OracleParameter("pn_srno", OracleDbType.NChar);
                OracleParameter lcvalue_type = new OracleParameter("pn_valuetype", OracleDbType.NChar);
                OracleParameter lccertno = new OracleParameter("pc_certno", OracleDbType.Char);
                OracleParameter lcstatus = new OracleParameter("pc_status", OracleDbType.Char);
                OracleParameter lcrightsno = new OracleParameter("pc_rightsno", OracleDbType.Char);
                OracleParameter ldeffectivedate = new OracleParameter("pd_effectivedate", OracleDbType.Date);
                OracleParameter ldvaluedate = new OracleParameter("pd_valuedate", OracleDbType.Date);

                // The commit happens only inside this block. If there are no scrip2 rows, the
                // transaction opened above is never committed, and the method still reports
                // success.
                if (loListfirmname.Count() > 0)
                {
                    myQuery = "insert into scrip2 (row_id,scrip2_id,firmname,scode,firmnumber,exchangebook,client1,client_name,";
                    myQuery = myQuery + "isin,qty,valuedte,effectivedate,valuetype,srno,orderno,pledgerefno,certno,rights_no,";
                    myQuery = myQuery + "description,status,python_curr,ib1actno,ib1accttype,ib1acctcategory) ";
                    myQuery = myQuery + " values ";
                    // row_id and scrip2_id each get their own sys_guid(), so the two columns
                    // differ on every row.
                    myQuery = myQuery + " (sys_guid(),sys_guid(),:pc_firmname,:pc_scode,:pn_firmnumber,:pc_exchangebook,:pc_client1,";
                    // The client name is looked up per row inside the insert. It comes out null
                    // when no client1 row matches.
                    myQuery = myQuery + "(select clientname from client1 where firmnumber=:pc_firmno and client1=:pc_client1),";
                    // Unlike pld_pledge, scrip2 takes valuedte from the lot, not from the
                    // transaction date.
                    myQuery = myQuery + ":pc_isin,:pn_qty,:pd_valuedate,:pd_effectivedate,:pn_valuetype,:pn_srno,:pn_orderno,:pn_pledgerefno,:pc_certno,:pc_rightsno,";
                    myQuery = myQuery + ":pc_description,:pc_status,:pc_pythoncurr,:pc_ib1actno,:pc_ib1accttype,:pc_ib1acctcategory)";
                    _oInsertCommand.CommandType = CommandType.Text;
                    _oInsertCommand.CommandText = myQuery;
                    _oInsertCommand.BindByName = true;
                    // There is one scrip2 row per list entry: a whole lot adds one entry and a
                    // split lot adds two.
                    _oInsertCommand.ArrayBindCount = loListfirmname.Count();
                    // The pledge parameters are cleared before reuse. The command is the same
                    // object, and any leftover parameter would break the array binding.
                    _oInsertCommand.Parameters.Clear();

                    // A new pc_firmno parameter is needed because the earlier one was declared
                    // inside the pledge block and was removed when the parameters were cleared.
                    OracleParameter lcfirmno = new OracleParameter("pc_firmno", OracleDbType.Varchar2);

                    // Every array here has loListfirmname.Count elements, because each allocation
                    // step adds to all 21 lists together.
                    lcorderno.Value = loListorderno.ToArray();
                    lcpledgerefno.Value = loListpledgerefno.ToArray();
                    lcfirmname1.Value = loListfirmname.ToArray();
                    lcscode1.Value = loListscode.ToArray();
                    lcfirmnumber.Value = loListfirmnumber.ToArray();
                    lcexchangebook.Value = loListexchangebook.ToArray();
                    ldvaluedate.Value = loListvaluedate.ToArray();
                    lcclient11.Value = loListclient1.ToArray();
                    lcisin1.Value = loListisin.ToArray();
                    lnqty.Value = loListqty.ToArray();
                    lcib1actno.Value = loListib1actno.ToArray();
                    lcib1accttype.Value = loListib1accttype.ToArray();
                    lcdescription.Value = loListdescription.ToArray();
                    lcib1acctcategory.Value = loListib1acctcategory.ToArray();
                    lcpythoncurr.Value = loListpythoncurr.ToArray();
                    lnsrno.Value = loListsrno.ToArray();
                    lcvalue_type.Value = loListvaluetype.ToArray();
                    lccertno.Value = loListcertno.ToArray();
                    lcstatus.Value = loListstatus.ToArray();
                    lcrightsno.Value = loListrightsno.ToArray();
                    ldeffectivedate.Value = loListeffectivedate.ToArray();
                    // pc_firmno is used only in the client-name subquery, so it is repeated once
                    // per row to match ArrayBindCount.
                    lcfirmno.Value = Enumerable.Repeat(loLdcommon.gcFirmnumber, loListfirmname.Count()).ToArray();

                    // There are twenty-two parameters: the 21 list arrays plus the repeated firm
                    // number.
                    _oInsertCommand.Parameters.Add(lcorderno);
                    _oInsertCommand.Parameters.Add(lcpledgerefno);
                    _oInsertCommand.Parameters.Add(lcfirmname1);
                    _oInsertCommand.Parameters.Add(lcscode1);
                    _oInsertCommand.Parameters.Add(lcfirmnumber);
                    _oInsertCommand.Parameters.Add(lcexchangebook);
                    _oInsertCommand.Parameters.Add(ldvaluedate);
                    _oInsertCommand.Parameters.Add(lcclient11);
                    _oInsertCommand.Parameters.Add(lcisin1);
                    _oInsertCommand.Parameters.Add(lnqty);
                    _oInsertCommand.Parameters.Add(lcib1actno);
                    _oInsertCommand.Parameters.Add(lcib1accttype);
                    _oInsertCommand.Parameters.Add(lcdescription);
                    _oInsertCommand.Parameters.Add(lcib1acctcategory);
                    _oInsertCommand.Parameters.Add(lcpythoncurr);
                    _oInsertCommand.Parameters.Add(lnsrno);
                    _oInsertCommand.Parameters.Add(lcvalue_type);
                    _oInsertCommand.Parameters.Add(lccertno);
                    _oInsertCommand.Parameters.Add(lcstatus);
                    _oInsertCommand.Parameters.Add(lcrightsno);
                    _oInsertCommand.Parameters.Add(ldeffectivedate);
                    _oInsertCommand.Parameters.Add(lcfirmno);

                    // All scrip2 rows go in one round trip, and any failure throws before the
                    // commit below.
                    int lnsave = _oInsertCommand.ExecuteNonQuery();

                    // Committing here makes the pledge and scrip2 rows permanent together. An
                    // exception before this point leaves the transaction uncommitted when the
                    // connection closes.
                    myTrans.Commit();

                }

                
                // The connection is closed on success as well, matching every error path.
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // This message is returned even when no row was written at all, for example when
                // every file row had enough free quantity.
                lcResult = "Transaction added successfully";
                return lcResult;
            }
            catch (Exception excep)
            {
                // Reads the line number that follows ":line " in the stack trace. It is only
                // present when debug symbols are available, and stays 0 otherwise.
                Int32 lnLines = 0;
                // The trace is searched for the marker first, so a trace without line information
                // skips the parse.
                if (Regex.IsMatch(excep.StackTrace, @":line "))
                {
                    // Index is the marker's position in the trace, and Val of it is above 0 for
                    // any match after the first character.
                    if (Conversion.Val(Regex.Match(excep.StackTrace, @":line ").Index) > 0)
                    {
                        // Only the number right after the first ":line " is read, so the frames
                        // that follow it in the trace do not matter.
                        int.TryParse(Regex.Match(excep.StackTrace, @":line (\d+)").Groups[1].Value, out lnLines);
                    }
                }
                // For example, the message reads Error:- followed by the exception text, then a
                // new line, then Module Name:- SaveAutobentransfer Line No:-0 when no line was
                // found.
                loLdcommon.gcErrormessage = "Error:-" + excep.Message + Environment.NewLine + "Module Name:- " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line No:-" + lnLines;
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The error is logged after the connection is closed, and null is returned so the
                // caller reads gcErrormessage.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, excep.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, "");
                // Returns null with gcErrormessage set and the connection closed, the same
                // contract as the early exits.
                return null;
            }

        }
    }
}
