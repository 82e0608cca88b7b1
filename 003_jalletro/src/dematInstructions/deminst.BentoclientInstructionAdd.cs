/*
 * Assigns instruction numbers to demat instruction rows read from an XML file, writes those
 * numbers back to the database, and returns the slip-book and instruction tables as a DataSet. The
 * method first checks the connection and process bitness. It then builds optional branch filter
 * text from the session state on loLdcommon and checks the execution date against the client date
 * range from the setup parameters. Next it loads both XML files and numbers each qualifying
 * instruction row from its matching slip-book row. The numbers are pushed to the database in one
 * array-bound call inside a transaction, and when clubbing is requested the instruction table is
 * replaced by a query result. The connection is closed on every exit after the first check, and
 * failures return null with loLdcommon.gcErrormessage set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using System.Data;
using System.Security.Cryptography;

using Microsoft.VisualBasic;

using Ldcommon;



using Oracle.ManagedDataAccess.Client;

namespace dematInstructions
{
    public partial class deminst
    {
        #region BentoclientInstructionadd
        /// <summary>
        /// Returns a DataSet whose first table is the slip-book table and whose second is the
        /// instruction table, or null on any failure with the reason in loLdcommon.gcErrormessage.
        /// The connection in loLdcommon.gcConn must already be open, and it is closed before return
        /// in every case but the not-open check. tnReinitialize, tnClubisin and tnEntireserial act
        /// as flags compared with 1 or 0. tnStartserialnumber and tnEndserialnumber only matter
        /// when tnEntireserial is 0 and clubbing is on.
        /// </summary>
        public DataSet BentoclientInstructionadd(Ldcommon.ldclasslibrary loLdcommon, Ldcommon.ldclasslibrary loLdmasters, string tcSlipbookxmlfile, string tcInstructionxmlfile,
                                          string tcDpid, string tcDepository, string tcExchangecode, DateTime tdExecutiondate, bool tlInterdepository, string tcParentbroker,
                                          string tcBackend, string tcOperation, int tnReinitialize, int tnClubisin, string tcOrderby, int tnEntireserial,
                                          Int64 tnStartserialnumber, Int64 tnEndserialnumber)
        {
            // Declared outside the try so the catch can pass whatever statement was last built,
            // whole or partial, to the error log.
            string lcSqlstatement = string.Empty;
            DataSet loDataset = new DataSet();
            DataTable loDatatable1 = new DataTable();
            DataTable loDatatable2 = new DataTable();
            // Created from the shared connection up front but only executed for the array-bound
            // update of instruction numbers.
            OracleCommand cmd = loLdcommon.gcConn.CreateCommand();
            // Stays null unless the update branch starts a transaction, which lets the catch
            // decide whether a rollback is needed.
            OracleTransaction myTrans = null;

            // The "ho" variant and the plain variant are built side by side and joined into the
            // clubbing query; both stay empty when the branch checks below are not met.
            string lcSubbranchfilterho, lcSubbranchfilter;
            int i, j;

            DataTable loDatasetup;
            string lcExportage;

            // These four lists run in parallel: index k in each belongs to the same instruction
            // row, and together they become the array-bind values of the update. A row's
            // serialnumber and svrl go into the first two before its slip-book lookup, but a
            // failed lookup returns at once, so the lengths always match when the update runs.
            List<Int64> v_array1;
            List<Int64> v_array2;
            List<Int64> v_array3;
            List<string> v_array4;

            // Counts rows given the current slip-book instruction number since the last increment,
            // and goes back to 0 each time the slip-book row's bypass count is reached.
            Int32 lnInstruction;
            // Seeded from the first instruction row with its tocustodianid, exchangecode, slipno,
            // execution_date and vchr_related_to values, and refreshed from later rows only when
            // clubbing is on.
            string lcmemo, lcOldclubdealer, lcOldclubintroducer, lcDelforce, lcOldchequeno;
            int i3;
            DataRow findTheVersion;

            OracleParameter pi_instructionnuo;
            OracleParameter pi_instructionnup;
            OracleParameter pi_instructionnob;
            OracleParameter pi_instructionnop;
            int retvalue;

            // Filled from the stack trace in the catch; it stays 0 when no line marker can be
            // parsed.
            int lnErrorline;

            try
            {
                // No close is attempted here because the connection is not open.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = CF.getMessage(ldMessages.ldCONNECTERROR1);
                    return null;
                }

                // On a 64-bit operating system the method refuses to run in a 32-bit process and
                // closes the connection first.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (System.Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = CF.getMessage(ldMessages.ldPROCESSCASTED64OS);
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }

                // Both filters start empty, so a branch id that fails the tests below adds nothing
                // but the lgBIND text to the query.
                lcSubbranchfilterho = string.Empty;
                lcSubbranchfilter = string.Empty;
                // Filters are built only when the first character of gcBranchid equals the
                // ldBRANCHIDZERO text and the whole id differs from the ldBRANCHIDZEROZERO text.
                if (loLdcommon.gcBranchid.Substring(0, 1) == CF.getMessage(ldMessages.ldBRANCHIDZERO))
                {
                    if (loLdcommon.gcBranchid != CF.getMessage(ldMessages.ldBRANCHIDZEROZERO))
                    {
                        // When gnSubho is 1 the filter lists every entry of gaSubbranchho;
                        // otherwise the single gcBranchcode is used (see the else branch).
                        if (loLdcommon.gnSubho == 1)
                        {
                            lcSubbranchfilterho = CF.getMessage(ldMessages.ldANDSUBBRANCH1);
                            lcSubbranchfilter = CF.getMessage(ldMessages.ldANDSUBBRANCH1);
                            // Each entry is appended to both filters, followed by the
                            // ldCONTINUATION text when the next entry is non-blank, or the
                            // ldCLOSEBRACKET text and a break when it is blank. Example: for
                            // {"A","B",""} the loop appends A, then the continuation, then B; it
                            // sees the blank third entry, appends the close bracket and stops.
                            // When the array ends without a blank entry, this loop appends no
                            // closing text.
                            for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                            {
                                lcSubbranchfilterho = lcSubbranchfilterho + CF.getMessage(ldMessages.ldORSLBOOKBRANCHID2) + loLdcommon.gaSubbranchho[i] +
                                                      CF.getMessage(ldMessages.ldAPOSTROPH);
                                lcSubbranchfilter = lcSubbranchfilter + CF.getMessage(ldMessages.ldORBRANCHID2) + loLdcommon.gaSubbranchho[i] +
                                                    CF.getMessage(ldMessages.ldAPOSTROPH);
                                if (i + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[i + 1].Trim() != string.Empty)
                                    {
                                        lcSubbranchfilterho += CF.getMessage(ldMessages.ldCONTINUATION);
                                        lcSubbranchfilter += CF.getMessage(ldMessages.ldCONTINUATION);
                                    }
                                    else
                                    {
                                        lcSubbranchfilterho += CF.getMessage(ldMessages.ldCLOSEBRACKET);
                                        lcSubbranchfilter += CF.getMessage(ldMessages.ldCLOSEBRACKET);
                                        break;
                                    }
                                }
                            }
                            // A second list, added to the "ho" filter only, is built from
                            // gaSubbranchcode when any one of the seven grouping flags is 1.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 ||
                                loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {
                                j = 0;
                                lcSubbranchfilterho += CF.getMessage(ldMessages.ldANDBRACKET1);
                                j = 0;
                                // Only one column prefix is used for all entries, picked by the
                                // first flag that is 1 in this order: family, sub-family, dealer,
                                // current dealer, team leader, introducer. The final else is
                                // reached only through the relationship flag, since the outer test
                                // needs at least one flag set. Entries are joined and ended
                                // exactly as in the sub-branch loop above.
                                for (; j <= loLdcommon.gaSubbranchcode.Length - 1; j++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcSubbranchfilterho = lcSubbranchfilterho + CF.getMessage(ldMessages.ldORSLBOOKFAMILYCODEPD) + loLdcommon.gaSubbranchcode[j] + CF.getMessage(ldMessages.ldAPOSTROPH);
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcSubbranchfilterho = lcSubbranchfilterho + CF.getMessage(ldMessages.ldORSLBOOKSFAMILYCODEPD) + loLdcommon.gaSubbranchcode[j] + CF.getMessage(ldMessages.ldAPOSTROPH);
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcSubbranchfilterho = lcSubbranchfilterho + CF.getMessage(ldMessages.ldORSLBOOKDEALERCODE) + loLdcommon.gaSubbranchcode[j] + CF.getMessage(ldMessages.ldAPOSTROPH);
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcSubbranchfilterho = lcSubbranchfilterho + CF.getMessage(ldMessages.ldORCURDEALERCODE1) + loLdcommon.gaSubbranchcode[j] + CF.getMessage(ldMessages.ldAPOSTROPH);
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcSubbranchfilterho = lcSubbranchfilterho + CF.getMessage(ldMessages.ldORSLBOOKSTEAMCODE) + loLdcommon.gaSubbranchcode[j] + CF.getMessage(ldMessages.ldAPOSTROPH);
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcSubbranchfilterho = lcSubbranchfilterho + CF.getMessage(ldMessages.ldORSLBOOKINTRODUCTIONCODE) + loLdcommon.gaSubbranchcode[j] + CF.getMessage(ldMessages.ldAPOSTROPH);
                                    }
                                    else
                                    {
                                        lcSubbranchfilterho = lcSubbranchfilterho + CF.getMessage(ldMessages.ldORSLBOOKRELATIONSHIPCODE) + loLdcommon.gaSubbranchcode[j] + CF.getMessage(ldMessages.ldAPOSTROPH);
                                    }
                                    if (j + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[j + 1].Trim() != string.Empty)
                                        {
                                            lcSubbranchfilterho += CF.getMessage(ldMessages.ldCONTINUATION);

                                        }
                                        else
                                        {
                                            lcSubbranchfilterho += CF.getMessage(ldMessages.ldCLOSEBRACKET);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without sub-branch mode the filters hold a single condition on
                            // gcBranchcode, with the ldANDSUBBRANCH2 text on the "ho" side and the
                            // ldORBRANCHID3 text on the plain side.
                            lcSubbranchfilterho = CF.getMessage(ldMessages.ldANDSUBBRANCH2) + loLdcommon.gcBranchcode + CF.getMessage(ldMessages.ldAPOSTROPH);
                            lcSubbranchfilter = CF.getMessage(ldMessages.ldORBRANCHID3) + loLdcommon.gcBranchcode + CF.getMessage(ldMessages.ldAPOSTROPH);
                        }
                    }
                }

                loDatasetup = new DataTable();

                // Row 0 of the returned table must carry clientstartdate and clientenddate, which
                // the date check below reads.
                loDatasetup = loLdcommon.getsetupparameters(1, 1);

                // Success is judged by the first two characters of gcErrormessage matching
                // ld_dbAccess.SUCCESS. A message shorter than two characters throws here and is
                // handled by the catch.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != ld_dbAccess.SUCCESS)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // The range is inclusive: an execution date equal to clientstartdate or
                // clientenddate passes, and anything outside it fails.
                if (tdExecutiondate < Convert.ToDateTime(loDatasetup.Rows[0]["clientstartdate"]) || tdExecutiondate > Convert.ToDateTime(loDatasetup.Rows[0]["clientenddate"]))
                {
                    loLdcommon.gcErrormessage = CF.getMessage(ldMessages.ldORSLBOOKEXECUTIONDATE);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }


                #region Instruction XML File

                // Both XML files are checked for existence separately, and both failures report
                // the same ldNOXMLFILE message.
                if (!File.Exists(tcInstructionxmlfile))
                {
                    loLdcommon.gcErrormessage = CF.getMessage(ldMessages.ldNOXMLFILE);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // ReadXml infers columns from the file. The later code needs tocustodianid,
                // exchangecode, slipno, execution_date, vchr_related_to, instructionno,
                // serialnumber, svrl and key_prefix, and a missing column throws into the catch
                // when first read.
                XmlReadMode lenum = loDatatable1.ReadXml(tcInstructionxmlfile);
                // An empty instruction file is an error. This check also guarantees that row 0
                // exists for the seeding of the group key below.
                if (loDatatable1.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = CF.getMessage(ldMessages.ldSLBOOKNOTFOUND);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // When clubbing, rows are reordered by tomargin descending, then pan ascending,
                // before numbering, so numbers are handed out in that order. ToTable is needed
                // because a DefaultView sort does not reorder the Rows collection that the loop
                // walks.
                if (tnClubisin == 1)
                {
                    loDatatable1.DefaultView.Sort = "tomargin desc,pan ";
                    loDatatable1 = loDatatable1.DefaultView.ToTable();
                }

                #endregion

                #region Slip XML File

                if (!File.Exists(tcSlipbookxmlfile))
                {
                    loLdcommon.gcErrormessage = CF.getMessage(ldMessages.ldNOXMLFILE);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                lenum = loDatatable2.ReadXml(tcSlipbookxmlfile);
                // The two-column key lets Rows.Find below match an instruction row to its
                // slip-book row by exchangecode and slipno. A file holding the same pair twice
                // makes setting the key throw, which ends in the catch.
                loDatatable2.PrimaryKey = new DataColumn[] { loDatatable2.Columns["exchangecode"], loDatatable2.Columns["slipno"] };

                #endregion

                // Read once here and spliced into the clubbing query in two places.
                lcExportage = CF.getMessage(ldMessages.ldEXPORTAGE);

                v_array1 = new List<long>();
                v_array2 = new List<long>();
                v_array3 = new List<long>();
                v_array4 = new List<string>();

                lnInstruction = 0;
                lcmemo = Convert.ToString(loDatatable1.Rows[0]["tocustodianid"]);
                lcOldclubdealer = Convert.ToString(loDatatable1.Rows[0]["exchangecode"]);
                lcOldclubintroducer = Convert.ToString(loDatatable1.Rows[0]["slipno"]);
                lcDelforce = Convert.ToString(loDatatable1.Rows[0]["execution_date"]);
                lcOldchequeno = Convert.ToString(loDatatable1.Rows[0]["vchr_related_to"]);

                // Walks every instruction row in table order, which after the clubbing sort is
                // tomargin descending, then pan.
                for (i3 = 0; i3 <= loDatatable1.Rows.Count - 1; i3++)
                {
                    // Taken as a whole, a row is numbered when its instructionno is 0 or when
                    // tnReinitialize is 1. Rows that already carry a number are left unchanged and
                    // are not sent to the update.
                    if (Convert.ToInt64(loDatatable1.Rows[i3]["instructionno"]) == 0 || tnReinitialize == 1
                        || (lnInstruction == 0 && i3 != 0 && (tnReinitialize == 1 || Convert.ToInt64(loDatatable1.Rows[i3]["instructionno"]) == 0)))
                    {
                        #region Get instruction number details

                        v_array1.Add(Convert.ToInt64(loDatatable1.Rows[i3]["serialnumber"]));
                        v_array2.Add(Convert.ToInt64(loDatatable1.Rows[i3]["svrl"]));

                        // A row whose exchangecode and slipno pair has no slip-book entry stops
                        // the whole method before any database write, because the transaction only
                        // begins after this loop.
                        findTheVersion = loDatatable2.Rows.Find(new object[] { loDatatable1.Rows[i3]["exchangecode"], loDatatable1.Rows[i3]["slipno"] });
                        if (findTheVersion != null)
                        {
                            v_array3.Add(Convert.ToInt64(findTheVersion["instructionno"]));
                            // A blank key_prefix is replaced by CM.PrimaryKeySeperator() in the
                            // value sent to the database, while the instruction row below receives
                            // the key_prefix exactly as stored.
                            v_array4.Add(Convert.ToString(findTheVersion["key_prefix"]) == string.Empty ? CM.PrimaryKeySeperator() : Convert.ToString(findTheVersion["key_prefix"]));

                            // The current slip-book number is copied into the row, so the returned
                            // instruction table shows the number each row was given.
                            loDatatable1.Rows[i3]["instructionno"] = findTheVersion["instructionno"];
                            loDatatable1.Rows[i3]["key_prefix"] = findTheVersion["key_prefix"];

                            // When any of the five grouping values differs from the stored ones
                            // and clubbing is on, the stored values move to this row's values.
                            // This block does not itself change lnInstruction or the slip-book
                            // number.
                            if (lcmemo != Convert.ToString(loDatatable1.Rows[i3]["tocustodianid"]) || lcOldclubdealer != Convert.ToString(loDatatable1.Rows[i3]["exchangecode"]) ||
                                lcOldclubintroducer != Convert.ToString(loDatatable1.Rows[i3]["slipno"]) || lcDelforce != Convert.ToString(loDatatable1.Rows[i3]["execution_date"]) ||
                                lcOldchequeno != Convert.ToString(loDatatable1.Rows[i3]["vchr_related_to"]))
                            {
                                if (tnClubisin == 1)
                                {
                                    lcmemo = Convert.ToString(loDatatable1.Rows[i3]["tocustodianid"]);
                                    lcOldclubdealer = Convert.ToString(loDatatable1.Rows[i3]["exchangecode"]);
                                    lcOldclubintroducer = Convert.ToString(loDatatable1.Rows[i3]["slipno"]);
                                    lcDelforce = Convert.ToString(loDatatable1.Rows[i3]["execution_date"]);
                                    lcOldchequeno = Convert.ToString(loDatatable1.Rows[i3]["vchr_related_to"]);
                                }
                            }
                            // Worked example with bypass 3 and a slip-book instructionno of 100:
                            // rows one to three get 100; after the third, lnInstruction reaches 3,
                            // the slip-book row moves to 101 and the counter resets, so row four
                            // gets 101. The counter is one for all slip-book rows, not one per
                            // slip. A bypass of 0 or 1 advances the number after every row.
                            lnInstruction++;

                            if (lnInstruction >= Convert.ToInt32(findTheVersion["bypass"]))
                            {
                                // The increment changes only the in-memory slip-book row. That row
                                // is returned as table 0, so the caller sees the next free number.
                                findTheVersion["instructionno"] = Convert.ToInt64(findTheVersion["instructionno"]) + 1;
                                lnInstruction = 0;
                            }
                        }
                        else
                        {
                            // The message ends with the row's exchangecode and slipno run
                            // together, so the unmatched pair can be found.
                            loLdcommon.gcErrormessage = CF.getMessage(ldMessages.ldSEGMENTNOTPRESENT) + Convert.ToString(loDatatable1.Rows[i3]["exchangecode"]) + Convert.ToString(loDatatable1.Rows[i3]["slipno"]);
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            return null;
                        }

                        #endregion
                    }
                }

                // The database update and its transaction are skipped entirely when no row needed
                // a number.
                if (v_array4.Count() != 0)
                {
                    myTrans = loLdcommon.gcConn.BeginTransaction();
                    cmd.Transaction = myTrans;

                    // These four parameters carry, per row, the slip-book instruction number, the
                    // key prefix (fixed CHAR of length 4), the serial number and the svrl value.
                    // The bind names inside the statement text must match these names.
                    pi_instructionnuo = new OracleParameter("pi_instructionnuo", OracleDbType.NChar);
                    pi_instructionnup = new OracleParameter("pi_instructionnup", OracleDbType.NChar);
                    pi_instructionnob = new OracleParameter("pi_instructionnob", OracleDbType.NChar);
                    pi_instructionnop = new OracleParameter("pi_instructionnop", OracleDbType.Char, 4);

                    lcSqlstatement = string.Empty;
                    // The statement is an anonymous block assembled from message texts, with the
                    // firm number placed between the ldINSTRUCTIONNO1 text and an apostrophe.
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldDECLARE);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBEGIN);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldUPDATECCSBSLIPBOOK);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldINSTRUCTIONNO1) + loLdcommon.gcFirmnumber + CF.getMessage(ldMessages.ldAPOSTROPH);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldWHERE1);

                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldEND);

                    cmd.CommandText = lcSqlstatement;
                    cmd.CommandType = CommandType.Text;
                    // With BindByName the order of the Add calls below need not follow the
                    // placeholder order in the text. ArrayBindCount makes a single ExecuteNonQuery
                    // run the block once per array element, so every parameter array must hold
                    // exactly that many values.
                    cmd.BindByName = true;
                    cmd.ArrayBindCount = Convert.ToInt32(v_array4.Count());
                    pi_instructionnob.Value = v_array3.ToArray();
                    pi_instructionnop.Value = v_array4.ToArray();
                    pi_instructionnuo.Value = v_array1.ToArray();
                    pi_instructionnup.Value = v_array2.ToArray();

                    cmd.Parameters.Clear();
                    var addpi_instructionnob = cmd.Parameters.Add(pi_instructionnob);
                    var addpi_instructionnop = cmd.Parameters.Add(pi_instructionnop);
                    cmd.Parameters.Add(pi_instructionnuo);
                    cmd.Parameters.Add(pi_instructionnup);
                    // All rows are written in one round trip and committed together. If the call
                    // throws, the catch rolls back the transaction so no partial set of numbers is
                    // kept.
                    retvalue = cmd.ExecuteNonQuery();
                    myTrans.Commit();
                }

                // When clubbing, the numbered XML rows are replaced in the result by a fresh table
                // filled from the database after the numbers above were committed.
                if (tnClubisin == 1)
                {
                    loDatatable1 = new DataTable();

                    lcSqlstatement = string.Empty;
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldSELTOINSERT);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS001);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS002);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS003);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS004);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS005);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS006);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS007);
                    // The trimmed tcOperation is compared with the ldBENTOINSOPERATION text to
                    // choose between two sets of fragments, 008/009/010 or 011/009/012.
                    if (tcOperation.Trim() == CF.getMessage(ldMessages.ldBENTOINSOPERATION))
                    {
                        lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS008);
                        lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS009);
                        lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS010);
                    }
                    else
                    {
                        lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS011);
                        lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS009);
                        lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS012);
                    }
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS013);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS014);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS015);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS016);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS017);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS018);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS019);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS020);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS021);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS022);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS023);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS024);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS025);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS026);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS027);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS028);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS029);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS030);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS031);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS032);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS033);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS034);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS035);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS036);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS037);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS031);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS038);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS039);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS040);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS036);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS035);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS034);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS041);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS042);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS043);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS044);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS045);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS046);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS047);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS048);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS049);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS050);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS051);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS052);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS053);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS054);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS055);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS056);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS057);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS058);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS059);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS060);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS061);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS062);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS063);
                    // The firm number is placed between quote texts as it stands, while the
                    // exchange code goes through EscapeOracleLiteral so that any apostrophe in it
                    // is doubled.
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldWHEREFIRMNO) + loLdcommon.gcFirmnumber + CF.getMessage(ldMessages.ldAPOSTROPH);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldANDEXCHANGECODE) + EscapeOracleLiteral(tcExchangecode) + CF.getMessage(ldMessages.ldAPOSTROPH);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS064);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS065);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS066) + lcExportage + CF.getMessage(ldMessages.ldAPOSTROPH);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS067);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS068);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS069);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS070);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS071);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS072);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS073);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldWHEREFIRMNUMBER) + loLdcommon.gcFirmnumber + CF.getMessage(ldMessages.ldAPOSTROPH);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS074);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS070);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS071);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS072);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS073);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldWHEREFIRMNUMBER) + loLdcommon.gcFirmnumber + CF.getMessage(ldMessages.ldAPOSTROPH);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS075);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldGETPIDAT) + loLdcommon.gcFirmnumber + CF.getMessage(ldMessages.ldAPOSTROPH);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS076) + EscapeOracleLiteral(tcExchangecode) + CF.getMessage(ldMessages.ldAPOSTROPH);
                    // The execution date is written using the ldDDMMMYYYY format pattern and
                    // closed with the ldAPOSTROPH1 text rather than the plain apostrophe.
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldSYSDATE) + tdExecutiondate.ToString(CF.getMessage(ldMessages.ldDDMMMYYYY)) + CF.getMessage(ldMessages.ldAPOSTROPH1);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS077);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS078);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS079);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS080);
                    // The depository value is escaped the same way as the exchange code.
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS081) + EscapeOracleLiteral(tcDepository) + CF.getMessage(ldMessages.ldAPOSTROPH);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS082) + lcExportage + CF.getMessage(ldMessages.ldAPOSTROPH);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS083);
                    // The interdepository flag selects one fragment from two, 084 when true and
                    // 085 otherwise.
                    if (tlInterdepository)
                    {
                        lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS084);
                    }
                    else
                    {
                        lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS085);
                    }
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS086);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS087);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS088);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS089);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS090);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS091);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS092);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS093);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS094);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS095);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS096);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS097);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS098);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS099);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS100);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS101);
                    // When tnEntireserial is 0 the query is limited to the given start and end
                    // serial numbers, written as plain numbers followed by the lgBIND text. Any
                    // other value leaves the series unbounded.
                    if (tnEntireserial == 0)
                    {
                        lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldANDSLIPSERIES) + tnStartserialnumber.ToString() + CF.getMessage(ldMessages.lgBIND);
                        lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldANDSLIPSERIES1) + tnEndserialnumber.ToString() + CF.getMessage(ldMessages.lgBIND);

                    }
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS102);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS103);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS104);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS105);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS106);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS107);
                    // The two filters built at the top are joined here with the lgBIND text
                    // between them. When the branch tests were not met, only that joining text is
                    // added.
                    lcSqlstatement = lcSqlstatement + lcSubbranchfilterho + CF.getMessage(ldMessages.lgBIND) + lcSubbranchfilter;
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS108);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS109);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS110);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS111);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS112);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS113);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS114);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS115);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS116);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS117);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS118);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS119);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS120);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS121);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS122);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS123);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS124);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS125);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS126);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS127);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS128);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS129);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS130);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS131);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS132);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS031);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS032);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS033);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS034);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS035);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS036);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS133);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS031);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS038);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS039);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS040);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS036);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS035);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS034);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS133);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS134);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS135);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS136);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS137);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS138);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS139);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS140);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS141);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS142);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS143);
                    lcSqlstatement = lcSqlstatement + CF.getMessage(ldMessages.ldBENTOINS144);

                    // The adapter is kept on loLdcommon.moDataadapter and runs the query on the
                    // same connection. Fill returns the row count in retvalue, which is not
                    // checked afterwards.
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                    retvalue = loLdcommon.moDataadapter.Fill(loDatatable1);
                    // The result table is renamed with the ldCCSGINSTRUCTIONSS text, so callers
                    // can look it up by that name.
                    loDatatable1.TableName = CF.getMessage(ldMessages.ldCCSGINSTRUCTIONSS);
                }

                // The order of the tables is fixed: index 0 is the slip-book table with its
                // advanced numbers, and index 1 is either the numbered XML rows or the clubbed
                // query result.
                loDataset.Tables.Add(loDatatable2);
                loDataset.Tables.Add(loDatatable1);

                // The connection is closed even on success, so a caller must reopen
                // loLdcommon.gcConn before the next call.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                return loDataset;
            }
            catch (Exception err)
            {
                // The line number stays 0 unless the stack trace contains the ld_dbAccess.LINE
                // marker at a position past the start and is followed by digits.
                lnErrorline = 0;
                if (Regex.IsMatch(err.StackTrace, ld_dbAccess.LINE))
                {
                    if (Conversion.Val(Regex.Match(err.StackTrace, ld_dbAccess.LINE).Index) > 0)
                    {
                        // The offset of 6 skips the marker text held in ld_dbAccess.LINE, and the
                        // digits that follow are parsed as the line number.
                        int.TryParse(Regex.Match(err.StackTrace.Substring(err.StackTrace.IndexOf(ld_dbAccess.LINE, 0) + 6), @"^\s*\d+").Value, out lnErrorline);
                    }
                }

                // The message joins ERROR_ONLINE, the exception text, a newline, ERROR_IN_LINE,
                // the method name, AND and the parsed line number.
                loLdcommon.gcErrormessage = ld_dbAccess.ERROR_ONLINE
                 + err.Message + System.Environment.NewLine +
                 ld_dbAccess.ERROR_IN_LINE + System.Reflection.MethodBase.GetCurrentMethod().Name +
                 ld_dbAccess.AND + lnErrorline;
                // A rollback is attempted only when a transaction was begun and still reports a
                // connection. Errors raised before the update branch leave myTrans null and skip
                // this step.
                if (myTrans != null && myTrans.Connection != null)
                {
                    myTrans.Rollback();
                }
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // The log entry receives the user id and login IP address joined without a
                // separator, and the last SQL text held, which may be the update block or a partly
                // built select.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, err.StackTrace,
                                           loLdcommon.gcErrormessage,
                                           loLdcommon.gcFirmnumber,
                                           loLdcommon.gcUserid + loLdcommon.gcLoginipaddress,
                                           lcSqlstatement);
                return null;
            }
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted Oracle literal; for
        /// example O'Neil becomes O''Neil. A null input is returned as null, and concatenating it
        /// adds nothing to the statement.
        /// </summary>
        private static string EscapeOracleLiteral(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
        #endregion
    }
}
