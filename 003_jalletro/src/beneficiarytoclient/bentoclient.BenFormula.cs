/*
 * Builds a share-level result for a pledge request by combining a share list read from an XML file
 * with rows fetched through the Oracle connection held by the shared Ldcommon object. The method
 * first checks the connection and the file, then loads the share rows and sets their credit
 * quantity to zero. It builds branch filter fragments from the caller's branch settings and
 * assembles one large SQL text from DecodeString fragments, with quoted firm, date, pledgee and
 * depository values placed between them. The fetched rows are keyed by ISIN and client, and share
 * rows that have an ISIN and an M2I_STCD value look up their match to set their credit quantity.
 * Both tables are returned in a new DataSet, and failures come back as a null result plus
 * gcErrormessage instead of a thrown exception.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;

namespace beneficiarytoclient
{
    public partial class bentoclient
    {
        /// <summary>
        /// Returns a DataSet whose table 0 is "shorttable" (the XML share rows, sorted by
        /// clientcode descending) and whose table 1 is "qtymarginvariance" (the fetched rows), or
        /// null with loLdcommon.gcErrormessage set. The caller must open loLdcommon.gcConn
        /// beforehand. The connection is closed on the missing-file path and the exception path,
        /// but it is left open on success.
        /// </summary>
        public DataSet bentobenformula(DateTime tdTransactiondate, DateTime tdTranplus2date, int tnIncludemargin, int tnClearbalance, DateTime tdSpandate, int tnIncludecashvar, DateTime tdMarketdate, string tcPledgeecode, string tcFromdpid, string tcFromdpcode, double tnPledgeamount, Ldcommon.ldclasslibrary loLdcommon, string tcXmlFile, DateTime tdFinupto, double tnMinimumamount, int tnIncludebenmargin, string tcIncludesebimtf)
        {
            // assign local variables
            DataTable loDatatable = new DataTable();
            // Filled only at the end. The two tables are added in a fixed order, so callers can
            // reach them by index 0 and 1 or by name.
            DataSet loDataset = new DataSet();
            // Declared outside the try so the catch block can pass whatever part of the SQL text
            // has been built to the error log. It is still empty if the failure happens before the
            // query is assembled.
            string lcSqlstring = String.Empty;

            // Every exception below ends in the catch block and becomes a null return. This
            // includes a missing XML column, a bad branch id, duplicate keys and a failed query.
            try
            {
                // check the connection.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    // No log entry is written and the connection state is left alone on this path,
                    // so the message is the only clue the caller gets for the null result.
                    loLdcommon.gcErrormessage = "KAMS Server not Connected" + "\r\n";
                    return null;
                }

                // check whether the file is exists in the path.
                if (!System.IO.File.Exists(tcXmlFile))
                {
                    // Display appropriate error message
                    loLdcommon.gcErrormessage = "Exception Occurred : File " + tcXmlFile + " is not found in the specified path.";
                    // Because the connection is closed here, a caller that retries after
                    // correcting the file path must reopen gcConn first, or the connection check
                    // above fails.
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                // load data from the xml file into the datatable.
                DataTable ldtSharedetails = new DataTable();
                // ReadXml builds the columns from the file. Later steps need the columns
                // creditqty, deliveryqty, isincode, clientcode and M2I_STCD, and if any of them is
                // missing the code throws an exception that lands in the catch block.
                System.Data.XmlReadMode lDummy = ldtSharedetails.ReadXml(tcXmlFile);

                // initialise required fileds in the input datatable.
                for (int row = 0; row <= ldtSharedetails.Rows.Count - 1; ++row)
                {
                    // Every share row starts with a credit quantity of zero. A row that finds no
                    // match in the query result, or that fails the quantity test further down,
                    // keeps zero in the output.
                    ldtSharedetails.Rows[row]["creditqty"] = 0;
                }
                // sort the input datatable and refresh the datatable.
                ldtSharedetails.DefaultView.Sort = "isincode";
                // Setting Sort only changes the view. ToTable copies the sorted rows into a new
                // table, which replaces the reference, so the later loop walks the rows in
                // isincode order.
                ldtSharedetails = ldtSharedetails.DefaultView.ToTable();

                // assign local variables
                string lcBranchregion = String.Empty;
                string lcBranchsubregion = String.Empty;
                string lcBranchareacode = String.Empty;
                string lcTeamleadercode = String.Empty;
                string lcFamilycode = String.Empty;
                string lcSearch = String.Empty;
                string lcTradercode = string.Empty;
                string lcTeamcode = string.Empty;

                // Branch filters are built only when gcBranchid starts with "D" and is not exactly
                // "D1". For any other id every filter string stays empty and adds nothing to the
                // SQL text. An empty or null gcBranchid makes Substring throw, which ends in the
                // catch block.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "D")
                {
                    if (loLdcommon.gcBranchid != "D1")
                    {
                        // A gnSubho value of 1 selects the multi-branch path built from the
                        // gaSubbranchho array. Any other value uses the single gcBranchcode in the
                        // else branch.
                        if (loLdcommon.gnSubho == 1)
                        {
                            int lnBranch;
                            // Each filter starts with the same decoded opening fragment. The loop
                            // then appends one quoted entry per sub-branch code, each followed by
                            // a literal single quote.
                            lcBranchregion = DecodeString(25546);
                            lcBranchsubregion = DecodeString(25546);
                            lcBranchareacode = DecodeString(25546);
                            lcTradercode = DecodeString(25546);
                            lcTeamcode = DecodeString(25546);
                            lcTeamleadercode = DecodeString(25546);
                            lcFamilycode = DecodeString(25546);

                            // Entries are joined with commas until the next array element is
                            // blank; at that point ")" is appended and the loop stops. For
                            // {"A","B",""} each filter receives the entry for A, a comma, the
                            // entry for B and then ")". If the array has no blank element, the
                            // loop ends on its last entry without appending ")". If the array is
                            // empty, the filters keep only their opening fragment.
                            for (lnBranch = 0; lnBranch <= loLdcommon.gaSubbranchho.Length - 1; lnBranch++)
                            {
                                // filltering the subbranch regions
                                lcBranchregion = lcBranchregion + (DecodeString(450808) + QuoteSafe(loLdcommon.gaSubbranchho[lnBranch])) + "'";
                                // filltering the subbranch subregions
                                lcBranchsubregion = lcBranchsubregion + (DecodeString(242988) + QuoteSafe(loLdcommon.gaSubbranchho[lnBranch])) + "'";
                                // filterring the subbranch area codes.
                                lcBranchareacode = lcBranchareacode + (DecodeString(446363) + QuoteSafe(loLdcommon.gaSubbranchho[lnBranch])) + "'";
                                // filterring the subbranch traders
                                lcTradercode = lcTradercode + (DecodeString(218598) + QuoteSafe(loLdcommon.gaSubbranchho[lnBranch])) + "'";
                                // filtering the subbranch team members
                                lcTeamcode = lcTeamcode + (DecodeString(24576) + QuoteSafe(loLdcommon.gaSubbranchho[lnBranch])) + "'";

                                lcTeamleadercode = lcTeamleadercode + (DecodeString(24533) + QuoteSafe(loLdcommon.gaSubbranchho[lnBranch])) + "'";
                                lcFamilycode = lcFamilycode + (DecodeString(1173071) + QuoteSafe(loLdcommon.gaSubbranchho[lnBranch])) + "'";

                                // The look-ahead is bounds checked, so the final element never
                                // reads past the array. Only a following blank element closes the
                                // lists.
                                if (lnBranch + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    // Because of Trim, an element that holds only whitespace also
                                    // counts as blank. A null element makes Trim throw and ends in
                                    // the catch block.
                                    if (loLdcommon.gaSubbranchho[lnBranch + 1].Trim() != String.Empty)
                                    {
                                        lcBranchregion = lcBranchregion + (",");
                                        lcBranchsubregion = lcBranchsubregion + (",");
                                        lcBranchareacode = lcBranchareacode + (",");
                                        lcTradercode = lcTradercode + (",");
                                        lcTeamcode = lcTeamcode + (",");
                                        lcTeamleadercode = lcTeamleadercode + (",");
                                        lcFamilycode = lcFamilycode + (",");
                                    }
                                    else
                                    {
                                        // All seven filters are closed at the same time, which
                                        // keeps them in step with each other.
                                        lcBranchregion = lcBranchregion + (")");
                                        lcBranchsubregion = lcBranchsubregion + (")");
                                        lcBranchareacode = lcBranchareacode + (")");
                                        lcTradercode = lcTradercode + (")");
                                        lcTeamcode = lcTeamcode + (")");
                                        lcTeamleadercode = lcTeamleadercode + (")");
                                        lcFamilycode = lcFamilycode + (")");
                                        // Stopping here keeps every element after the first blank
                                        // one out of the lists.
                                        break;
                                    }
                                }
                            }

                            // The search list over gaSubbranchcode is built only when at least one
                            // of these seven flags is 1.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {
                                lnBranch = 0;
                                // lcSearch starts from the same decoded opening fragment as the
                                // branch filters.
                                lcSearch = lcSearch + (DecodeString(25546));

                                // Same join-and-close pattern as above, but over gaSubbranchcode
                                // and with one prefix per entry. The prefix comes from the first
                                // flag that is set, in this order: family, sub-family, dealer,
                                // current dealer, team leader, introducer. The final else is
                                // reached only when gnRelationshipfilter alone is set. For
                                // example, with gnDealerfilter and gnTeamleaderfilter both 1,
                                // every entry uses the dealer-branch prefix.
                                for (lnBranch = 0; lnBranch <= loLdcommon.gaSubbranchcode.Length - 1; lnBranch++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                        lcSearch = lcSearch + (DecodeString(25559) + QuoteSafe(loLdcommon.gaSubbranchcode[lnBranch])) + "'";
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                        lcSearch = lcSearch + (DecodeString(25592) + QuoteSafe(loLdcommon.gaSubbranchcode[lnBranch])) + "'";
                                    else if (loLdcommon.gnDealerfilter == 1)
                                        lcSearch = lcSearch + (DecodeString(25631) + QuoteSafe(loLdcommon.gaSubbranchcode[lnBranch])) + "'";
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                        lcSearch = lcSearch + (DecodeString(218858) + QuoteSafe(loLdcommon.gaSubbranchcode[lnBranch])) + "'";
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                        lcSearch = lcSearch + (DecodeString(25721) + QuoteSafe(loLdcommon.gaSubbranchcode[lnBranch])) + "'";
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                        lcSearch = lcSearch + (DecodeString(25764) + QuoteSafe(loLdcommon.gaSubbranchcode[lnBranch])) + "'";
                                    else
                                        lcSearch = lcSearch + (DecodeString(25815) + QuoteSafe(loLdcommon.gaSubbranchcode[lnBranch])) + "'";

                                    if (lnBranch + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        // Same blank-element rule as before: a comma when the next
                                        // code is non-blank, otherwise ")" and the loop stops.
                                        if (loLdcommon.gaSubbranchcode[lnBranch + 1].Trim() != String.Empty)
                                            lcSearch = lcSearch + (",");
                                        else
                                        {
                                            lcSearch = lcSearch + (")");
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With a single branch code each filter gets exactly one quoted entry,
                            // so no commas or closing step are needed.
                            lcBranchregion = DecodeString(450839) + QuoteSafe(loLdcommon.gcBranchcode) + "'";
                            lcBranchsubregion = DecodeString(243019) + QuoteSafe(loLdcommon.gcBranchcode) + "'";
                            lcBranchareacode = DecodeString(446570) + QuoteSafe(loLdcommon.gcBranchcode) + "'";
                            lcTradercode = DecodeString(218964) + QuoteSafe(loLdcommon.gcBranchcode) + "'";
                            lcTeamcode = DecodeString(25948) + QuoteSafe(loLdcommon.gcBranchcode) + "'";
                            lcTeamleadercode = DecodeString(25991) + QuoteSafe(loLdcommon.gcBranchcode) + "'";
                            lcFamilycode = DecodeString(1173106) + QuoteSafe(loLdcommon.gcBranchcode) + "'";
                        }
                    }
                }
                // assign the sql string
                lcSqlstring = "";
                // The query text is built in blocks, each continuing the text left by the one
                // before, so fragments and the values placed between them must keep their order.
                // Text values go through QuoteSafe and are followed by a literal single quote.
                // Every date is written with DateTime.ToString using the same decoded format
                // string.
                lcSqlstring = lcSqlstring +
                  DecodeString(1706694) +
                  DecodeString(1706739) +
                  DecodeString(1706810) +
                  DecodeString(1706903) +
                  DecodeString(1706996) +
                  DecodeString(1707077) +
                  DecodeString(1707162) +
                  DecodeString(1707269) +
                  DecodeString(1707382) +
                  DecodeString(1707455) + QuoteSafe(loLdcommon.gcFirmnumber) + "'" +
                  DecodeString(1707520) + tdTransactiondate.ToString(DecodeString(1989)) + DecodeString(27717);

                // The firm number is inserted into many blocks, each time through QuoteSafe.
                lcSqlstring = lcSqlstring +
                  DecodeString(1281409) +
                  DecodeString(1707599) +
                  DecodeString(1707676) +
                  DecodeString(1707731) +
                  DecodeString(1707804) +
                  DecodeString(1707899) +
                  DecodeString(1707986) +
                  DecodeString(1708077) +
                  DecodeString(1708180) +
                  DecodeString(1708257) +
                  DecodeString(1708322) +
                  DecodeString(1708433) +
                  DecodeString(1708530) + QuoteSafe(loLdcommon.gcFirmnumber) + "'";

                lcSqlstring = lcSqlstring +
                  DecodeString(1708595) +
                  DecodeString(1708642) +
                  DecodeString(1708717) +
                  DecodeString(1708788) +
                  DecodeString(1708869) +
                  DecodeString(1708920) +
                  DecodeString(1708993) +
                  DecodeString(1709112) +
                  DecodeString(1709227) +
                  DecodeString(1709324) +
                  DecodeString(1709536) +
                  DecodeString(1709625) +
                  DecodeString(1709738) +
                  DecodeString(1709849) +
                  DecodeString(1709952) +
                  DecodeString(1710039) +
                  DecodeString(1710245) +
                  DecodeString(1710409) +
                  DecodeString(1710504) +
                  DecodeString(1710591) +
                  DecodeString(1710696) + QuoteSafe(loLdcommon.gcFirmnumber) + "'";

                // lcBranchregion, the first branch filter used in the query, is appended directly
                // after this block's last fragment. When it is empty it adds nothing.
                lcSqlstring = lcSqlstring +
                  DecodeString(1710793) +
                  DecodeString(1710935) +
                  DecodeString(1711087) +
                  DecodeString(1711221) +
                  DecodeString(1711359) +
                  DecodeString(1711454) +
                  DecodeString(1711561) +
                  DecodeString(1711668) +
                  DecodeString(1711775) + tdTransactiondate.ToString(DecodeString(1989)) + DecodeString(27717) +
                  DecodeString(1711886) + tdTranplus2date.ToString(DecodeString(1989)) + DecodeString(27717) +
                  DecodeString(1711997) +
                  DecodeString(1712104) + lcBranchregion;

                lcSqlstring = lcSqlstring +
                  DecodeString(1712211) +
                  DecodeString(1712294) +
                  DecodeString(1712377) +
                  DecodeString(1712468) +
                  DecodeString(1712559) +
                  DecodeString(1712660) +
                  DecodeString(1712707) +
                  DecodeString(1188593) +
                  DecodeString(1713015) +
                  DecodeString(1713104) +
                  DecodeString(1713221) +
                  DecodeString(1713338) +
                  DecodeString(1713417) +
                  DecodeString(1713565) +
                  DecodeString(1713648) +
                  DecodeString(1713765) + QuoteSafe(loLdcommon.gcFirmnumber) + "'";

                // This block ends with the same fragment as the one before it, but nothing is
                // appended after it.
                lcSqlstring = lcSqlstring +
                  DecodeString(1713868) +
                  DecodeString(1714004) +
                  DecodeString(1714138) +
                  DecodeString(1714265) +
                  DecodeString(1711359) +
                  DecodeString(1714409) +
                  DecodeString(1714522) +
                  DecodeString(1714635) +
                  DecodeString(1711775) + tdTransactiondate.ToString(DecodeString(1989)) + DecodeString(27717) +
                  DecodeString(1711886) + tdTranplus2date.ToString(DecodeString(1989)) + DecodeString(27717) +
                  DecodeString(1711997) +
                  DecodeString(1712104);

                lcSqlstring = lcSqlstring +
                  DecodeString(1714748) +
                  DecodeString(1714801) +
                  DecodeString(1714884) +
                  DecodeString(1188593) +
                  DecodeString(1714973) +
                  DecodeString(1715062) +
                  DecodeString(1715181) +
                  DecodeString(1715292) +
                  DecodeString(1710409) +
                  DecodeString(1715371) +
                  DecodeString(1715501) +
                  DecodeString(1715606) + QuoteSafe(loLdcommon.gcFirmnumber) + "'";

                // lcBranchsubregion is appended after that same closing fragment.
                lcSqlstring = lcSqlstring +
                  DecodeString(1715703) +
                  DecodeString(1715833) +
                  DecodeString(1715960) +
                  DecodeString(1716081) +
                  DecodeString(1716219) +
                  DecodeString(1716336) +
                  DecodeString(1716453) +
                  DecodeString(1716572) +
                  DecodeString(1716691) +
                  DecodeString(1716808) +
                  DecodeString(1716905) +
                  DecodeString(1714409) +
                  DecodeString(1714522) +
                  DecodeString(1714635) +
                  DecodeString(1711775) + tdTransactiondate.ToString(DecodeString(1989)) + DecodeString(27717) +
                  DecodeString(1711886) + tdTranplus2date.ToString(DecodeString(1989)) + DecodeString(27717) +
                  DecodeString(1711997) +
                  DecodeString(1712104) + lcBranchsubregion;

                // tnIncludemargin and gnFinancialyear are inserted as plain numbers, with no
                // quoting.
                lcSqlstring = lcSqlstring +
                  DecodeString(1717006) +
                  DecodeString(1498343) +
                  DecodeString(1717057) +
                  DecodeString(1616361) +
                  DecodeString(1717174) +
                  DecodeString(1717263) +
                  DecodeString(389818) +
                  DecodeString(1717354) +
                  DecodeString(1717600) +
                  DecodeString(1707731) +
                  DecodeString(1717645) +
                  DecodeString(1717722) +
                  DecodeString(1717839) +
                  DecodeString(1717892) +
                  DecodeString(1717979) +
                  DecodeString(1718080) +
                  DecodeString(1718173) +
                  DecodeString(1718248) +
                  DecodeString(1718349) +
                  DecodeString(1718450) +
                  DecodeString(1718559) + tnIncludemargin + DecodeString(1718672) +
                  DecodeString(1718729) + loLdcommon.gnFinancialyear + DecodeString(5262);

                // tnClearbalance is inserted twice here. lcTradercode is the third and last branch
                // filter appended to the query text.
                lcSqlstring = lcSqlstring +
                  DecodeString(1718812) +
                  DecodeString(1718919) +
                  DecodeString(1719024) +
                  DecodeString(1719125) + QuoteSafe(loLdcommon.gcFirmnumber) + "'" +
                  DecodeString(1719188) + tdFinupto.ToString(DecodeString(1989)) + DecodeString(27717) +
                  DecodeString(1719265) +
                  DecodeString(1719356) + tnClearbalance + DecodeString(1719494) +
                  DecodeString(1719511) + tnClearbalance + DecodeString(1719548) +
                  DecodeString(1719561) +
                  DecodeString(1719646) + lcTradercode;

                lcSqlstring = lcSqlstring +
                  DecodeString(242738) +
                  DecodeString(1719721) +
                  DecodeString(1719782) +
                  DecodeString(1707731) +
                  DecodeString(1719833) +
                  DecodeString(1719928) +
                  DecodeString(1720039) +
                  DecodeString(1720112) + QuoteSafe(loLdcommon.gcFirmnumber) + "'" +
                  DecodeString(1720203) +
                  DecodeString(1720298) + tdTransactiondate.ToString(DecodeString(1989)) + DecodeString(27717) +
                  DecodeString(1720407) + tdTransactiondate.ToString(DecodeString(1989)) + DecodeString(27717);

                // The span date appears in this block and the next one. Both blocks use the same
                // fragment just before the firm number.
                lcSqlstring = lcSqlstring +
                  DecodeString(242738) +
                  DecodeString(1720514) +
                  DecodeString(1720587) +
                  DecodeString(1707731) +
                  DecodeString(1720634) +
                  DecodeString(1720723) +
                  DecodeString(1720871) +
                  DecodeString(1720940) + QuoteSafe(loLdcommon.gcFirmnumber) + "'" +
                  DecodeString(1721015) + tdSpandate.ToString(DecodeString(1989)) + DecodeString(27717);

                lcSqlstring = lcSqlstring +
                  DecodeString(242738) +
                  DecodeString(1721102) +
                  DecodeString(1721169) +
                  DecodeString(1721220) +
                  DecodeString(1720634) +
                  DecodeString(1721287) +
                  DecodeString(1721404) +
                  DecodeString(1720940) + QuoteSafe(loLdcommon.gcFirmnumber) + "'" +
                  DecodeString(1721477) + tdSpandate.ToString(DecodeString(1989)) + DecodeString(27717);

                // The runs of fragments around tnIncludemargin and tnIncludecashvar repeat in this
                // block and the next three. Any change to how those flags are inserted has to be
                // made in every copy.
                lcSqlstring = lcSqlstring +
                  DecodeString(1721566) +
                  DecodeString(1721102) +
                  DecodeString(1721601) +
                  DecodeString(1721220) +
                  DecodeString(1717645) +
                  DecodeString(1721644) +
                  DecodeString(1721763) + tnIncludemargin + DecodeString(1721820) +
                  DecodeString(1721839) +
                  DecodeString(1599265) +
                  DecodeString(10308) +
                  DecodeString(1721934) +
                  DecodeString(1721763) + tnIncludecashvar + DecodeString(1721820) +
                  DecodeString(1721995) +
                  DecodeString(1599265) +
                  DecodeString(10308) +
                  DecodeString(1722096) +
                  DecodeString(1722179) +
                  DecodeString(1722240) +
                  DecodeString(1722321) +
                  DecodeString(1722414) +
                  DecodeString(1722497) +
                  DecodeString(1722596) +
                  DecodeString(1722685) +
                  DecodeString(1722786) +
                  DecodeString(1721644);

                lcSqlstring = lcSqlstring +
                  DecodeString(1721763) + tnIncludemargin + DecodeString(1721820) +
                  DecodeString(1721839) +
                  DecodeString(1599265) +
                  DecodeString(10308) +
                  DecodeString(1721934) +
                  DecodeString(1721763) + tnIncludecashvar + DecodeString(1721820) +
                  DecodeString(1721995) +
                  DecodeString(1599265) +
                  DecodeString(10308) +
                  DecodeString(1722815) +
                  DecodeString(1292909) +
                  DecodeString(1722870) +
                  DecodeString(1721220) +
                  DecodeString(1717645) +
                  DecodeString(1721644);

                lcSqlstring = lcSqlstring +
                  DecodeString(1721763) + tnIncludemargin + DecodeString(1721820) +
                  DecodeString(1721839) +
                  DecodeString(1599265) +
                  DecodeString(10308) +
                  DecodeString(1721934) +
                  DecodeString(1721763) + tnIncludecashvar + DecodeString(1721820) +
                  DecodeString(1721995) +
                  DecodeString(1599265) +
                  DecodeString(10308) +
                  DecodeString(1722096) +
                  DecodeString(1722179) +
                  DecodeString(1722240) +
                  DecodeString(1722321) +
                  DecodeString(1722414) +
                  DecodeString(1722497) +
                  DecodeString(1722596) +
                  DecodeString(1722685) +
                  DecodeString(1722786) +
                  DecodeString(1721644);

                // This block ends the repeated flag runs and inserts the firm number after them.
                lcSqlstring = lcSqlstring +
                  DecodeString(1721763) + tnIncludemargin + DecodeString(1721820) +
                  DecodeString(1721839) +
                  DecodeString(1599265) +
                  DecodeString(10308) +
                  DecodeString(1721934) +
                  DecodeString(1721763) + tnIncludecashvar + DecodeString(1721820) +
                  DecodeString(1722913) +
                  DecodeString(1599265) +
                  DecodeString(10308) +
                  DecodeString(1723008) +
                  DecodeString(1292909) +
                  DecodeString(1723063) +
                  DecodeString(1723128) +
                  DecodeString(411947) +
                  DecodeString(1723201) +
                  DecodeString(1723318) +
                  DecodeString(1723433) +
                  DecodeString(1723486) +
                  DecodeString(1723664) +
                  DecodeString(1723804) +
                  DecodeString(1723871) +
                  DecodeString(1723946) +
                  DecodeString(1724090) +
                  DecodeString(1724165) +
                  DecodeString(1724323) +
                  DecodeString(1724477) +
                  DecodeString(1724562) + QuoteSafe(loLdcommon.gcFirmnumber) + "'";

                // tcPledgeecode is inserted twice and tdMarketdate once. A null pledgee code
                // passes through QuoteSafe as null and is concatenated as empty text.
                lcSqlstring = lcSqlstring +
                  DecodeString(1724635) +
                  DecodeString(1724765) + QuoteSafe(tcPledgeecode) + "'" +
                  DecodeString(1724840) +
                  DecodeString(1724915) + QuoteSafe(loLdcommon.gcFirmnumber) + "'" +
                  DecodeString(1724984) + tdMarketdate.ToString(DecodeString(1989)) + DecodeString(27717) +
                  DecodeString(1725065) +
                  DecodeString(1725180) + QuoteSafe(tcPledgeecode) + "'";

                // tcFromdpid and tcFromdpcode are quoted in the same way as the firm number, each
                // followed by a literal single quote.
                lcSqlstring = lcSqlstring +
                  DecodeString(1725273) +
                  DecodeString(1725447) +
                  DecodeString(1725512) +
                  DecodeString(1725672) +
                  DecodeString(1725810) +
                  DecodeString(1707731) +
                  DecodeString(1725857) +
                  DecodeString(1725946) +
                  DecodeString(1726023) +
                  DecodeString(1726084) +
                  DecodeString(400570) +
                  DecodeString(1726153) +
                  DecodeString(1726270) +
                  DecodeString(1602736) +
                  DecodeString(1726335) +
                  DecodeString(1726400) +
                  DecodeString(1726487) +
                  DecodeString(1726667) +
                  DecodeString(1726770) +
                  DecodeString(1726821) +
                  DecodeString(1726896) +
                  DecodeString(1726993) +
                  DecodeString(1727072) +
                  DecodeString(1727165) +
                  DecodeString(1727230) +
                  DecodeString(1727345) +
                  DecodeString(1727456) +
                  DecodeString(1727555) +
                  DecodeString(1727656) +
                  DecodeString(1727761) +
                  DecodeString(1727884) +
                  DecodeString(1728005) + QuoteSafe(loLdcommon.gcFirmnumber) + "'" +
                  DecodeString(1728066) + tdTransactiondate.ToString(DecodeString(1989)) + DecodeString(27717) +
                  DecodeString(1728149) + QuoteSafe(tcFromdpid) + "'" +
                  DecodeString(1728198) + QuoteSafe(tcFromdpcode) + "'";

                // This block inserts only gcFirmnumber; it adds no date or caller value.
                lcSqlstring = lcSqlstring +
                  DecodeString(1728251) +
                  DecodeString(1728332) +
                  DecodeString(1728403) +
                  DecodeString(1728468) +
                  DecodeString(1728525) +
                  DecodeString(1728586) +
                  DecodeString(389818) +
                  DecodeString(1728671) +
                  DecodeString(1728835) +
                  DecodeString(1728876) +
                  DecodeString(1728935) +
                  DecodeString(1729022) +
                  DecodeString(1729105) +
                  DecodeString(1729192) +
                  DecodeString(1729261) +
                  DecodeString(1729421) +
                  DecodeString(1729779) +
                  DecodeString(1729856) +
                  DecodeString(1729943) + QuoteSafe(loLdcommon.gcFirmnumber) + "'";

                // tnMinimumamount is a double concatenated with default formatting, which follows
                // the current culture. For example, 1500.5 is written as 1500.5 where the decimal
                // separator is a point and as 1500,5 where it is a comma.
                lcSqlstring = lcSqlstring +
                  DecodeString(1730018) +
                  DecodeString(1730137) +
                  DecodeString(1730210) + QuoteSafe(tcPledgeecode) + "'" +
                  DecodeString(1730287) +
                  DecodeString(1730364) + QuoteSafe(loLdcommon.gcFirmnumber) + "'" +
                  DecodeString(1730435) + tdMarketdate.ToString(DecodeString(1989)) + DecodeString(27717) +
                  DecodeString(1730518) +
                  DecodeString(1730623) + tnMinimumamount + DecodeString(391573);

                // tnPledgeamount, near the end of the query text, uses the same default double
                // formatting.
                lcSqlstring = lcSqlstring +
                  DecodeString(1636275) +
                  DecodeString(1730755) +
                  DecodeString(1730814) +
                  DecodeString(1731002) +
                  DecodeString(1731067) +
                  DecodeString(1731199) +
                  DecodeString(1731240) +
                  DecodeString(1731299) +
                  DecodeString(1731555) +
                  DecodeString(1731602) +
                  DecodeString(1731649) +
                  DecodeString(1731811) +
                  DecodeString(1731860) +
                  DecodeString(526142) +
                  DecodeString(526229) +
                  DecodeString(526306) +
                  DecodeString(526391) +
                  DecodeString(526480) +
                  DecodeString(526573) +
                  DecodeString(526668) +
                  DecodeString(526779) +
                  DecodeString(1731961) +
                  DecodeString(1732048) +
                  DecodeString(1732097) +
                  DecodeString(1732184) +
                  DecodeString(1688983) +
                  DecodeString(1732227) +
                  DecodeString(1732340) + QuoteSafe(loLdcommon.gcFirmnumber) + "'" +
                  DecodeString(1688764) +
                  DecodeString(1732417) +
                  DecodeString(1732526) + QuoteSafe(loLdcommon.gcFirmnumber) + "'" +
                  DecodeString(1732605) +
                  DecodeString(236722) + tnPledgeamount + DecodeString(1732724);

                // The adapter is stored on the shared loLdcommon object and replaces any adapter
                // an earlier call left there.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);

                // Fill runs the whole assembled text as one command on the connection that is
                // already open, and it leaves that connection open.
                loLdcommon.moDataadapter.Fill(loDatatable);

                // Setting the key is what makes Rows.Find usable below. If two fetched rows share
                // the same ISINCODE and CLIENTCODE pair, setting the key throws, and that
                // exception ends in the catch block.
                loDatatable.PrimaryKey = new DataColumn[2] { loDatatable.Columns["ISINCODE"], loDatatable.Columns["CLIENTCODE"] };

                DataRow lodrsearch = null;

                // Each row's update depends only on its own values and its matched row, so the
                // isincode visiting order does not change the outcome.
                for (int lnRow = 0; lnRow <= ldtSharedetails.Rows.Count - 1; lnRow++)
                {
                    // Rows with an empty isincode or an empty M2I_STCD are skipped and keep
                    // creditqty at zero. Convert.ToString turns DBNull into an empty string, so
                    // missing values count as empty.
                    if (!string.IsNullOrEmpty(Convert.ToString(ldtSharedetails.Rows[lnRow]["isincode"])))
                    {
                        if (!string.IsNullOrEmpty(Convert.ToString(ldtSharedetails.Rows[lnRow]["M2I_STCD"])))
                        {
                            // The key values come from the share row's clientcode and isincode
                            // columns. When no fetched row matches, Find returns null and the row
                            // is left unchanged.
                            lodrsearch = loDatatable.Rows.Find(new object[] { ldtSharedetails.Rows[lnRow]["clientcode"], ldtSharedetails.Rows[lnRow]["isincode"] });
                            if (lodrsearch != null)
                            {
                                if (Convert.ToDouble(ldtSharedetails.Rows[lnRow]["creditqty"]) - Convert.ToDouble(ldtSharedetails.Rows[lnRow]["deliveryqty"]) >= Convert.ToDouble(lodrsearch["shareqty"]))
                                {
                                    // When the test passes, the credit quantity is replaced by the
                                    // fetched row's CMBSEAVARGNORMAL value.
                                    ldtSharedetails.Rows[lnRow]["creditqty"] = lodrsearch["CMBSEAVARGNORMAL"];
                                }
                            }
                        }
                    }
                }

                // sort out the output datatable
                ldtSharedetails.DefaultView.Sort = "clientcode DESC";
                // Same view-and-copy step as the earlier sort, this time ordering by clientcode
                // descending for the output.
                ldtSharedetails = ldtSharedetails.DefaultView.ToTable();

                // assign the output datatable to dataset.
                ldtSharedetails.TableName = "shorttable";
                // The table name is set before copying, so the copy added to the dataset carries
                // the name "shorttable".
                loDataset.Tables.Add(ldtSharedetails.Copy());

                // assign the qauntity variance margin datatable to dataset.
                loDatatable.TableName = "qtymarginvariance";
                // The fetched table is added directly and keeps its ISINCODE/CLIENTCODE primary
                // key.
                loDataset.Tables.Add(loDatatable);

                // On success gcErrormessage is not touched, so any message left by an earlier call
                // stays in place.
                return loDataset;

            }
            catch (Exception ex)
            {
                int nLine = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line " + "\\d+"))
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line " + @"\d+").Index > 0)
                        nLine = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line " + @"(\d+)").Groups[1].Value);

                // The message combines the exception text, this method's name found through
                // reflection, and the parsed line number. The log call that follows also receives
                // lcSqlstring as built so far, which may be partial or empty depending on where
                // the failure happened.
                loLdcommon.gcErrormessage =
                     "Error in Server" + "\r\n" +
                     "Error Description : " + ex.Message + System.Environment.NewLine +
                     "Error in Method : " + MethodBase.GetCurrentMethod().Name + "\r\n" +
                     "Error in line : " + nLine;

                // write to error log
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSqlstring);

                // An exception closes the shared connection, unlike the success path, so the
                // caller must reopen gcConn before calling again.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();

                return null;
            }
        }

        // doubles single quotes so a value cannot leave its sql literal
        private static string QuoteSafe(string tcValue)
        {
            // Null input stays null, and string concatenation then adds nothing for it. For
            // example, "a'b" becomes "a''b".
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
