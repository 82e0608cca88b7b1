/*
 * Turns audit queries into compressed report files. Each public get method sets the instance
 * fields OptionCode, OptionDetail and OptionId, writes an option-history entry for the current
 * user, and puts a new data-access object in auditDataAccess. It then asks that object for rows
 * matching a date range and an account filter. The returned table (the first table of a DataSet,
 * or a DataTable given directly) goes to a matching mapper, which copies named columns into model
 * objects with every value as a string. The mapped list passes through Compressor to produce the
 * returned clsZipFile, and a finally block then releases the table and the list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;
using DAL;
using System.Linq;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BLL.BllDisposable
    {
        #region AUDIT Report_Dealing

        /// <summary>
        /// Builds the demat edit or delete audit report for a date range. tcOperation decides both
        /// the history label and which mapper shapes the rows: "EDT" logs id 1664 and maps with
        /// _AuditDematEdt, while "DEL0" logs id 1666 and maps with _AuditDematDelete. The remaining
        /// arguments are only forwarded to the data layer, so their meaning is settled there, not
        /// here.
        /// </summary>
        public Model.clsZipFile getAuditDemat(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnOperator, String tcAccountFilter, int tnIgnoreacctopname, int tnAcctorOperator, String tcExchangefilter,
            String tcBooktypefilter, String tcSettlementfilter, String tcOperation)
        {
            // Declared before the try and set to null because the finally block reads it, and C#
            // requires it to be definitely assigned there even when an exception is thrown before
            // the query returns.
            System.Data.DataSet ds = null;

            // Only one of these two lists is filled on a given call, chosen by tcOperation; the
            // other stays null, and both are passed to the cleanup in the finally block.
            List<Model.AuditDematEditSC> lAuditDematEditSC = null;
            List<Model.AuditDematDelSC> lAuditDematDelSC = null;

            try
            {
                // Starts as an empty list so that Compressor.Execute still receives a list when
                // tcOperation matches neither mapping branch below; in the two matching cases it
                // is replaced by the AddCollection result.
                List<ListContainer> lstOfByte = new List<ListContainer>();

                // Every report in this file logs under the same string-table entry 65850 as its
                // option code; only OptionDetail and OptionId tell the reports apart.
                OptionCode = Reports.StringTable.Get(65850);

                // Text for the history record. Convert.ToString on a DateTime formats with the
                // current culture, so the dates appear in the server thread's format. A null,
                // empty or whitespace-only filter is written as NA; for example, a filter of three
                // spaces yields cFilter: NA.
                String tcQueryString = "AuditstartDate : " + Convert.ToString(tdAuditstartdate) + " And AuditendDate: " + Convert.ToString(tdAuditenddate) + "' and cFilter: " + (string.IsNullOrWhiteSpace(tcAccountFilter) ? "NA" : tcAccountFilter);

                // String == is an exact, case-sensitive comparison, so only "EDT" takes the edit
                // label; "edt", null and "DEL0" all fall to the delete label.
                if (tcOperation == "EDT")
                {
                    OptionDetail = "Edit - ";
                    OptionId = 1664; //Audit Demat - Edit Report
                }
                else
                {
                    OptionDetail = "Delete - ";
                    OptionId = 1666; //Audit Demat - Delete Report
                }

                // A new data-layer object bound to the current user, used here only to write the
                // history entry.
                DAL.dalLDClassLibrary testObj = new DAL.dalLDClassLibrary(CurrUserObj);

                // The history call comes before the data fetch, so it is reached even when the
                // query or the mapping later throws. Here the label prefix and query text are
                // joined in the argument, while the other reports join them into OptionDetail
                // first.
                testObj.OptionHistory(OptionCode, OptionDetail + tcQueryString, OptionId, "Executed", "", "", 0, true, 1);

                // auditDataAccess is an instance field and is replaced with a fresh object on each
                // report call, so the value left in it belongs to the most recent call.
                auditDataAccess = new DAL.dalAuditAcGeneralDtls(CurrUserObj);
                // tcOperation is forwarded together with the filters, so the data layer sees the
                // same code that selects the mapper below.
                ds = auditDataAccess.getAuditDemat(tdAuditstartdate, tdAuditenddate, tnOperator, tcAccountFilter, tnIgnoreacctopname, tnAcctorOperator, tcExchangefilter,
                    tcBooktypefilter, tcSettlementfilter, tcOperation);

                // Rows are mapped only for "DEL0" and "EDT"; for any other code no mapper runs and
                // neither list is filled.
                if (tcOperation == "DEL0")
                {
                    // Only the first table of the returned DataSet is read; any further tables are
                    // ignored. A null DataSet, or one with no tables, makes this line throw, and
                    // the exception leaves through the catch below.
                    lAuditDematDelSC = _AuditDematDelete(ds.Tables[0]);
                    // The mapped list goes to Compressor.ExeByte with an empty second argument,
                    // and AddCollection turns that result into the List<ListContainer> that
                    // replaces the empty starting list.
                    lstOfByte = Compressor.AddCollection(Compressor.ExeByte(lAuditDematDelSC, String.Empty));
                }
                else if (tcOperation == "EDT")
                {
                    // The edit mapper reads one column more than the delete mapper, m_ucc1, so the
                    // edit result table must carry that column.
                    lAuditDematEditSC = _AuditDematEdt(ds.Tables[0]);
                    lstOfByte = Compressor.AddCollection(Compressor.ExeByte(lAuditDematEditSC, String.Empty));
                }

                // The return expression is evaluated before the finally block runs, so Execute has
                // finished with the mapped list before DisposeGenericList releases it.
                return Compressor.Execute(lstOfByte);
            }
            catch (Exception ex)
            {
                // Any failure, whether from logging, the query, the mapping or compression, is
                // passed on to the caller; no partial report is returned.
                throw (ex);
            }
            finally
            {
                GC.SuppressFinalize(this);
                // Cleanup runs on success and on failure. The variables are passed by ref, so the
                // helpers receive the caller's variables themselves rather than copies of the
                // references.
                DisposeDataSet(ref ds);
                // Both lists are handed over whichever branch ran; the one that was not filled is
                // still null at this point.
                DisposeGenericList(ref lAuditDematDelSC);
                DisposeGenericList(ref lAuditDematEditSC);
            }
        }

        /// <summary>
        /// Converts each row of the table into one AuditDematDelSC, in the order of
        /// vDataTable.Rows, copying 26 columns by name into string properties. DBNull values become
        /// empty strings through ToString, and a missing column name makes the DataRow indexer
        /// throw. An empty table gives an empty list, and a null table throws.
        /// </summary>
        public List<Model.AuditDematDelSC> _AuditDematDelete(DataTable vDataTable)
        {
            // Stays null only while the query runs; on any exception nothing is returned, because
            // the exception propagates out of the method.
            List<Model.AuditDematDelSC> lstOfDel = null;

            try
            {
                // ToList runs the query at once, so every row is read and every column lookup is
                // checked inside this method, rather than later when a caller enumerates the
                // result.
                lstOfDel = (from DataRow dr in vDataTable.Rows
                            select new Model.AuditDematDelSC()
                            {
                                // Columns are looked up with lower-case keys while the properties
                                // use mixed case, for example m_tsdate into m_Tsdate. Dates and
                                // numbers become text in whatever form ToString gives; if m_price
                                // is a decimal column holding 12.50, the property receives
                                // "12.50".
                                ds_Branch = dr["ds_Branch"].ToString(),
                                m_Tsdate = dr["m_tsdate"].ToString(),
                                m_CreateFile = dr["m_createfile"].ToString(),
                                m_AccountCode = dr["m_accountcode"].ToString(),
                                m_Name = dr["m_name"].ToString(),
                                Remisier = dr["Remisier"].ToString(),
                                Telem = dr["telem"].ToString(),
                                m_AmendedUser = dr["m_amendeduser"].ToString(),
                                m_VerifyUser = dr["m_verifyuser"].ToString(),
                                m_DelUser = dr["m_deluser"].ToString(),
                                m_Amenddate = dr["m_amenddate"].ToString(),
                                m_VeriDateTime = dr["m_verifydatetime"].ToString(),
                                m_DelDateTime = dr["m_deldatetime"].ToString(),
                                m_Ordertime = dr["m_ordertime"].ToString(),
                                m_Tsno = dr["m_tsno"].ToString(),
                                m_SubBrokerCode = dr["m_subbrokercode"].ToString(),
                                m_SecCode = dr["m_seccode"].ToString(),
                                m_Exchange = dr["m_exchange"].ToString(),
                                m_BookType = dr["m_booktype"].ToString(),
                                m_Settno = dr["m_settno"].ToString(),
                                m_Quantity = dr["m_quantity"].ToString(),
                                m_Price = dr["m_price"].ToString(),
                                m_Contractno = dr["m_contractno"].ToString(),
                                m_Filename = dr["m_filename"].ToString(),
                                m_ScfTransNo = dr["m_scftransno"].ToString(),
                                m_UCC = dr["m_ucc"].ToString()
                            }).ToList();
            }
            finally
            {
            }

            // ToList always produces a list, so a normal return is never null; a table with no
            // rows gives an empty list.
            return lstOfDel;
        }

        /// <summary>
        /// Performs the same row-by-row copy as _AuditDematDelete, for AuditDematEditSC, using the
        /// same 26 column keys plus m_ucc1. The two column lists are kept side by side, so a change
        /// to a shared column has to be made in both mappers.
        /// </summary>
        public List<Model.AuditDematEditSC> _AuditDematEdt(DataTable vDataTable)
        {
            List<Model.AuditDematEditSC> lstOfEdt = null;

            try
            {
                // No filtering or sorting happens here; the report rows keep the order in which
                // the data layer returned them.
                lstOfEdt = (from DataRow dr in vDataTable.Rows
                            select new Model.AuditDematEditSC()
                            {
                                // m_UCC and m_UCC1 come from the separate columns m_ucc and m_ucc1
                                // at the end of the list; an edit table without m_ucc1 fails as
                                // soon as a row is mapped.
                                ds_Branch = dr["ds_Branch"].ToString(),
                                m_Tsdate = dr["m_tsdate"].ToString(),
                                m_CreateFile = dr["m_createfile"].ToString(),
                                m_AccountCode = dr["m_accountcode"].ToString(),
                                m_Name = dr["m_name"].ToString(),
                                Remisier = dr["Remisier"].ToString(),
                                Telem = dr["telem"].ToString(),
                                m_AmendedUser = dr["m_amendeduser"].ToString(),
                                m_VerifyUser = dr["m_verifyuser"].ToString(),
                                m_DelUser = dr["m_deluser"].ToString(),
                                m_Amenddate = dr["m_amenddate"].ToString(),
                                m_VeriDateTime = dr["m_verifydatetime"].ToString(),
                                m_DelDateTime = dr["m_deldatetime"].ToString(),
                                m_Ordertime = dr["m_ordertime"].ToString(),
                                m_Tsno = dr["m_tsno"].ToString(),
                                m_SubBrokerCode = dr["m_subbrokercode"].ToString(),
                                m_SecCode = dr["m_seccode"].ToString(),
                                m_Exchange = dr["m_exchange"].ToString(),
                                m_BookType = dr["m_booktype"].ToString(),
                                m_Settno = dr["m_settno"].ToString(),
                                m_Quantity = dr["m_quantity"].ToString(),
                                m_Price = dr["m_price"].ToString(),
                                m_Contractno = dr["m_contractno"].ToString(),
                                m_Filename = dr["m_filename"].ToString(),
                                m_ScfTransNo = dr["m_scftransno"].ToString(),
                                m_UCC = dr["m_ucc"].ToString(),
                                m_UCC1 = dr["m_ucc1"].ToString()
                            }).ToList();
            }
            finally
            {
            }


            // The caller owns the returned list; getAuditDemat disposes it in its finally block
            // after compression.
            return lstOfEdt;
        }

        #endregion AUDIT Report_Dealing

        #region AUDIT REPORT_COLLATERAL

        /// <summary>
        /// To Take COllateral Details
        /// </summary>
        public Model.clsZipFile getAuditCollateralDetails(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode, int tnIgnoreacctopname, int tnCollType)
        {
            // Builds the collateral audit report. tnCollType picks the history label and is also
            // forwarded to the data layer, while the other arguments are only forwarded. ds starts
            // as null so the finally block can refer to it on every path.
            System.Data.DataSet ds = null;
            List<Model.AuditCollateralSC> lAuditCollateralSC = null;

            try
            {
                // There is only one mapping path here, so this empty list is always replaced
                // before Execute is called, unless an exception comes first.
                List<ListContainer> lstOfByte = new List<ListContainer>();

                // Uses the same history text as the other reports, with tcAccountcode written as
                // the filter value; for tcAccountcode = "" the text ends in cFilter: NA.
                String tcQueryString = "AuditstartDate : " + Convert.ToString(tdAuditstartdate) + " And AuditendDate: " + Convert.ToString(tdAuditenddate) + "' and cFilter: " + (string.IsNullOrWhiteSpace(tcAccountcode) ? "NA" : tcAccountcode);

                OptionCode = Reports.StringTable.Get(65850);

                // Only tnCollType 0 selects the normal-collateral label 2419. Any other value,
                // negative ones included, selects the independent label 2420, while the data layer
                // still receives the original number.
                if (tnCollType == 0)
                {
                    // The label prefix and query text are joined into OptionDetail here, so
                    // OptionHistory below receives OptionDetail as it is.
                    OptionDetail = Reports.StringTable.Get(673865) + tcQueryString;
                    OptionId = 2419; //Audit Report - Normal Collateral
                }
                else
                {
                    OptionDetail = Reports.StringTable.Get(673988) + tcQueryString;
                    OptionId = 2420; //Audit Report - Independent Collateral
                }

                DAL.dalLDClassLibrary testObj = new DAL.dalLDClassLibrary(CurrUserObj);

                // Logged before the fetch, as in getAuditDemat, so the history call is made even
                // if the query fails.
                testObj.OptionHistory(OptionCode, OptionDetail, OptionId, "Executed", "", "", 0, true, 1);

                auditDataAccess = new DAL.dalAuditAcGeneralDtls(CurrUserObj);
                // The data layer gets tnCollType unchanged and decides how it affects the rows;
                // this method uses it only for the label.
                ds = auditDataAccess.getAuditCollateralDtls(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname, tnCollType);

                // Only the first table of the returned set is mapped; a null set, or one with no
                // tables, throws here.
                lAuditCollateralSC = this._AuditCollDtls(ds.Tables[0]);
                lstOfByte = Compressor.AddCollection(Compressor.ExeByte(lAuditCollateralSC, String.Empty));

                // Evaluated before the finally block, so compression is complete before the list
                // and set are released.
                return Compressor.Execute(lstOfByte);
            }
            catch (Exception ex)
            {
                // The failure goes to the caller, and the finally block below still runs before
                // the caller sees the exception.
                throw (ex);
            }
            finally
            {
                GC.SuppressFinalize(this);
                // Releases the set and the mapped list on every path. Each was initialised to
                // null, so a failure before assignment hands null to the helpers.
                DisposeDataSet(ref ds);
                DisposeGenericList(ref lAuditCollateralSC);
            }
        }

        /// <summary>
        /// Copies each row into an AuditCollateralSC, reading each of the 18 properties from the
        /// column of exactly the same name, such as AcctCode from AcctCode. Every value is stored
        /// as text, so Quantity and BrokerRate must be parsed by whoever needs them as numbers.
        /// </summary>
        public List<Model.AuditCollateralSC> _AuditCollDtls(DataTable vDataTable)
        {
            List<Model.AuditCollateralSC> lstOfAuditColl = null;

            try
            {
                // Materialised with ToList inside the method, so a missing column throws here
                // rather than during later enumeration.
                lstOfAuditColl = (from DataRow dr in vDataTable.Rows
                                  select new Model.AuditCollateralSC()
                                  {
                                      // Column keys are mixed case here, unlike the demat mappers,
                                      // so renaming a property must keep the column key exactly as
                                      // the data layer returns it.
                                      Trancode = dr["Trancode"].ToString(),
                                      dDate = dr["dDate"].ToString(),
                                      CertNo = dr["CertNo"].ToString(),
                                      CreateFile = dr["CreateFile"].ToString(),
                                      AcctCode = dr["AcctCode"].ToString(),
                                      cName = dr["cName"].ToString(),
                                      IsinCode = dr["IsinCode"].ToString(),
                                      SectypeClasscode = dr["SectypeClasscode"].ToString(),
                                      SectypeCode = dr["SectypeCode"].ToString(),
                                      LeadBroCode = dr["LeadBroCode"].ToString(),
                                      Branchcode = dr["Branchcode"].ToString(),
                                      Exchclientcode = dr["Exchclientcode"].ToString(),
                                      Location = dr["Location"].ToString(),
                                      Settno = dr["Settno"].ToString(),
                                      Filedate = dr["Filedate"].ToString(),
                                      TransTime = dr["TransTime"].ToString(),
                                      Quantity = dr["Quantity"].ToString(),
                                      BrokerRate = dr["BrokerRate"].ToString()
                                  }).ToList();
            }
            finally
            {
            }

            // An empty table gives an empty list, never null.
            return lstOfAuditColl;
        }

        #endregion AUDIT REPORT_COLLATERAL

        #region AUDIT REPORT_FATCA

        /// <summary>
        /// Builds the FATCA audit report. There is one label and one query, so no argument changes
        /// the path taken; the dates and tcAccountcode also appear in the history text.
        /// </summary>
        public Model.clsZipFile getAuditFatcaDetails(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode, int tnIgnoreacctopname)
        {
            // Both start as null so the finally block can refer to them on every path.
            System.Data.DataSet ds = null;
            List<Model.AuditClFatcaSC> lAuditClFatcaSC = null;
            try
            {
                // For example, a null tcAccountcode gives a query text ending in cFilter: NA,
                // while any non-blank code is written as given.
                String tcQueryString = "AuditstartDate : " + Convert.ToString(tdAuditstartdate) + " And AuditendDate: " + Convert.ToString(tdAuditenddate) + "' and cFilter: " + (string.IsNullOrWhiteSpace(tcAccountcode) ? "NA" : tcAccountcode);
                OptionCode = Reports.StringTable.Get(65850);

                // The label comes from string-table entry 674113 and is joined with the query text
                // before logging.
                OptionDetail = Reports.StringTable.Get(674113) + tcQueryString;
                OptionId = 2492; //Audit Report - FATCA Details

                DAL.dalLDClassLibrary testObj = new DAL.dalLDClassLibrary(CurrUserObj);

                // The history call comes before lstOfByte is created and before the fetch, so it
                // is made even when the query fails.
                testObj.OptionHistory(OptionCode, OptionDetail, OptionId, "Executed", "", "", 0, true, 1);

                // Created after logging here, unlike the other reports; it is replaced by the
                // AddCollection result below in every successful run.
                List<ListContainer> lstOfByte = new List<ListContainer>();
                auditDataAccess = new DAL.dalAuditAcGeneralDtls(CurrUserObj);
                ds = auditDataAccess.getAuditFatcaDtls(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);

                // Only the first table is read, and it must carry the five columns the FATCA
                // mapper looks up.
                lAuditClFatcaSC = _AuditFatcaDtls(ds.Tables[0]);
                lstOfByte = Compressor.AddCollection(Compressor.ExeByte(lAuditClFatcaSC, String.Empty));

                // Compression finishes before the finally block releases the set and list.
                return Compressor.Execute(lstOfByte);
            }
            catch (Exception ex)
            {
                // Passed on to the caller; the finally block still releases the set and list on
                // the way out.
                throw (ex);
            }
            finally
            {
                GC.SuppressFinalize(this);
                DisposeDataSet(ref ds);
                DisposeGenericList(ref lAuditClFatcaSC);
            }
        }

        /// <summary>
        /// Copies each row into an AuditClFatcaSC with five properties, CID, CreateFile, AcctCode,
        /// cName and UCC, each read as text from the column of the same name.
        /// </summary>
        public List<Model.AuditClFatcaSC> _AuditFatcaDtls(DataTable vDataTable)
        {
            List<Model.AuditClFatcaSC> lstOfAuditColl = null;

            try
            {
                // Row order follows vDataTable.Rows; an empty table yields an empty list, and a
                // null table throws when Rows is read.
                lstOfAuditColl = (from DataRow dr in vDataTable.Rows
                                  select new Model.AuditClFatcaSC()
                                  {
                                      CID = dr["CID"].ToString(),
                                      CreateFile = dr["CreateFile"].ToString(),
                                      AcctCode = dr["AcctCode"].ToString(),
                                      cName = dr["cName"].ToString(),
                                      UCC = dr["UCC"].ToString()
                                  }).ToList();
            }
            finally
            {
            }

            // When called from getAuditFatcaDetails, this list is disposed there after
            // compression.
            return lstOfAuditColl;
        }
        #endregion AUDIT REPORT_FATCA

        #region AUDIT_JOBBING

        /// <summary>
        /// Builds one of two jobbing audit reports by comparing tcOptionType with string-table
        /// entry 674243. A match logs id 2534 and maps getAuditJobbingDtls rows with
        /// _AuditJobbingDtls; anything else logs id 2595 and maps getAuditJobbingDevice rows with
        /// _AuditJobbingDeviceDtls. Both paths produce a List&lt;AuditJobbingSC&gt;.
        /// </summary>
        public Model.clsZipFile getAuditJobbingDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode, string tcOptionType)
        {
            // Holds whichever table the chosen query returns. The data layer hands back a
            // DataTable here, not a DataSet, and the finally block releases it with
            // DisposeDataTable.
            System.Data.DataTable dt = new System.Data.DataTable();
            List<Model.AuditJobbingSC> lAuditJobbingSC = null;

            try
            {
                // Replaced below on both paths, so Execute never receives this empty list in a run
                // that gets that far.
                List<ListContainer> lstOfByte = new List<ListContainer>();

                // Same history text format as the other reports; the option type itself is not
                // part of it and shows only through the label.
                String tcQueryString = "AuditstartDate : " + Convert.ToString(tdAuditstartdate) + " And AuditendDate: " + Convert.ToString(tdAuditenddate) + "' and cFilter: " + (string.IsNullOrWhiteSpace(tcAccountcode) ? "NA" : tcAccountcode);
                OptionCode = Reports.StringTable.Get(65850);

                // tcOptionType must equal the table text exactly, letter case included; any other
                // value takes the device label.
                if (tcOptionType == Reports.StringTable.Get(674243))
                {
                    OptionDetail = Reports.StringTable.Get(674276) + tcQueryString;
                    OptionId = 2534; //Audit Jobbing Details
                }
                else
                {
                    OptionDetail = Reports.StringTable.Get(674468) + tcQueryString;
                    OptionId = 2595; //Audit Jobbing Device Details
                }

                DAL.dalLDClassLibrary testObj = new DAL.dalLDClassLibrary(CurrUserObj);

                // Logged before the query is chosen and run, so a failing query still follows a
                // history call.
                testObj.OptionHistory(OptionCode, OptionDetail, OptionId, "Executed", "", "", 0, true, 1);

                auditDataAccess = new DAL.dalAuditAcGeneralDtls(CurrUserObj);

                // This repeats the test used for the label, so the label and the query agree as
                // long as StringTable.Get(674243) returns the same text on both calls.
                if (tcOptionType == Reports.StringTable.Get(674243))
                {
                    // The table comes straight from the data layer, so there is no Tables[0] step
                    // as in the DataSet reports.
                    dt = auditDataAccess.getAuditJobbingDtls(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode);
                    lAuditJobbingSC = _AuditJobbingDtls(dt);
                }
                else
                {
                    // The device query returns a different column set and needs its own mapper,
                    // though the result type is the same AuditJobbingSC.
                    dt = auditDataAccess.getAuditJobbingDevice(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode);
                    lAuditJobbingSC = _AuditJobbingDeviceDtls(dt);
                }

                // Because both mappers yield List<AuditJobbingSC>, a single compression call
                // serves either path.
                lstOfByte = Compressor.AddCollection(Compressor.ExeByte(lAuditJobbingSC, String.Empty));

                // As elsewhere, Execute completes before the finally block disposes the table and
                // list.
                return Compressor.Execute(lstOfByte);
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            finally
            {
                GC.SuppressFinalize(this);
                // DisposeDataTable is used because the data layer returned a DataTable; the
                // DataSet reports use DisposeDataSet instead.
                DisposeDataTable(ref dt);
                DisposeGenericList(ref lAuditJobbingSC);
            }
        }

        /// <summary>
        /// Maps rows of the jobbing details query into AuditJobbingSC. Properties this query does
        /// not supply, such as ds_Branch or m_orderno, are not set here and keep whatever default
        /// the model class gives them.
        /// </summary>
        public List<Model.AuditJobbingSC> _AuditJobbingDtls(DataTable vDataTable)
        {
            List<Model.AuditJobbingSC> lstOfAuditJobbing = null;

            try
            {
                // Evaluated at once with ToList; the first missing column among these keys stops
                // the whole mapping with an exception.
                lstOfAuditJobbing = (from DataRow dr in vDataTable.Rows
                                     select new Model.AuditJobbingSC()
                                     {
                                         // The keys match the property names except one:
                                         // m_excloseamt is read from the column m_exclose, while
                                         // the device mapper fills m_exclose from that same column
                                         // name.
                                         m_amenddate = dr["m_amenddate"].ToString(),
                                         m_quantity = dr["m_quantity"].ToString(),
                                         m_booktype = dr["m_booktype"].ToString(),
                                         m_acctopname = dr["m_acctopname"].ToString(),
                                         m_price = dr["m_price"].ToString(),
                                         m_across = dr["m_across"].ToString(),
                                         m_exchrgamt = dr["m_exchrgamt"].ToString(),
                                         m_serviceTax = dr["m_serviceTax"].ToString(),
                                         m_scstaxamt = dr["m_scstaxamt"].ToString(),
                                         m_samtpui = dr["m_samtpui"].ToString(),
                                         m_samtpai = dr["m_samtpai"].ToString(),
                                         m_otax = dr["m_otax"].ToString(),
                                         m_otax1 = dr["m_otax1"].ToString(),
                                         m_billamt = dr["m_billamt"].ToString(),
                                         m_amtpaisechg = dr["m_amtpaisechg"].ToString(),
                                         m_Securitiestc = dr["m_Securitiestc"].ToString(),
                                         m_noneligamt = dr["m_noneligamt"].ToString(),
                                         m_totstampduty = dr["m_totstampduty"].ToString(),
                                         m_statuscode = dr["m_statuscode"].ToString(),
                                         m_isin = dr["m_isin"].ToString(),
                                         m_debitamt = dr["m_debitamt"].ToString(),
                                         m_settno = dr["m_settno"].ToString(),
                                         m_contractno = dr["m_contractno"].ToString(),
                                         m_cesscharge = dr["m_cesscharge"].ToString(),
                                         m_brokeramt = dr["m_brokeramt"].ToString(),
                                         m_salamt = dr["m_salamt"].ToString(),
                                         m_tersesamt = dr["m_tersesamt"].ToString(),
                                         m_excloseamt = dr["m_exclose"].ToString(),
                                         m_remiserclamt = dr["m_remiserclamt"].ToString(),
                                         m_settleFlag = dr["m_settleFlag"].ToString(),
                                         m_compcode = dr["m_compcode"].ToString(),
                                         m_cancelreason = dr["m_cancelreason"].ToString(),
                                         m_remisier = dr["m_remisier"].ToString(),
                                         m_remiserpc = dr["m_remiserpc"].ToString(),
                                         m_createfile = dr["m_createfile"].ToString(),
                                         m_writeoff = dr["m_writeoff"].ToString(),
                                         m_accountcode = dr["m_accountcode"].ToString(),
                                         m_exchgamt2 = dr["m_exchgamt2"].ToString(),
                                         m_transaction_charge = dr["m_transaction_charge"].ToString(),
                                         m_SGST = dr["m_SGST"].ToString(),
                                         m_esop_stamp_duty = dr["m_esop_stamp_duty"].ToString(),
                                         m_cglstampdutyamt=dr["m_cglstampdutyamt"].ToString(),
                                         m_sttamt=dr["m_sttamt"].ToString(),
                                         m_CGST = dr["m_CGST"].ToString(),
                                         m_sebicharge = dr["m_sebicharge"].ToString(),
                                         m_usercode=dr["m_usercode"].ToString(),
                                         m_ordertime=dr["m_ordertime"].ToString(),
                                         m_filename=dr["m_filename"].ToString(),
                                         m_buysell=dr["m_buysell"].ToString(),
                                         m_blockdate=dr["m_blockdate"].ToString(),
                                         m_charges=dr["m_charges"].ToString(),
                                         m_conagmno=dr["m_conagmno"].ToString()
                                     }).ToList();
            }
            finally
            {
            }

            // Returns an empty list for an empty table.
            return lstOfAuditJobbing;
        }

        /// <summary>
        /// Maps the device query rows into the same AuditJobbingSC type but fills a different set
        /// of properties, including ds_Branch, m_orderno, m_tradeuser and m_tradedatetime, which
        /// the details mapper leaves unset.
        /// </summary>
        public List<Model.AuditJobbingSC> _AuditJobbingDeviceDtls(DataTable vDataTable)
        {
            List<Model.AuditJobbingSC> lstOfAuditJobbing = null;

            try
            {
                // Row order is kept as returned; nothing is filtered or sorted.
                lstOfAuditJobbing = (from DataRow dr in vDataTable.Rows
                                     select new Model.AuditJobbingSC()
                                     {
                                         // Besides sharing many keys with _AuditJobbingDtls, this
                                         // list reads m_remiser and m_remisierclamt into
                                         // properties of those names. These are different
                                         // properties from the m_remisier and m_remiserclamt
                                         // filled by the details mapper.
                                         ds_Branch = dr["ds_Branch"].ToString(),
                                         m_orderno = dr["m_orderno"].ToString(),
                                         m_booktype = dr["m_booktype"].ToString(),
                                         m_accountcode = dr["m_accountcode"].ToString(),
                                         m_tradeuser = dr["m_tradeuser"].ToString(),
                                         m_verifyuser = dr["m_verifyuser"].ToString(),
                                         m_acctopname = dr["m_acctopname"].ToString(),
                                         m_orderdate = dr["m_orderdate"].ToString(),
                                         m_ordertime = dr["m_ordertime"].ToString(),
                                         m_settno = dr["m_settno"].ToString(),
                                         m_filename = dr["m_filename"].ToString(),
                                         m_contractno = dr["m_contractno"].ToString(),
                                         m_buysell = dr["m_buysell"].ToString(),
                                         m_verifydatetime = dr["m_verifydatetime"].ToString(),
                                         m_tradedatetime = dr["m_tradedatetime"].ToString(),
                                         m_compcode = dr["m_compcode"].ToString(),
                                         m_isin = dr["m_isin"].ToString(),
                                         m_debitamt = dr["m_debitamt"].ToString(),
                                         m_settno2 = dr["m_settno2"].ToString(),
                                         m_createfile = dr["m_createfile"].ToString(),
                                         m_amenddate = dr["m_amenddate"].ToString(),
                                         m_quantity = dr["m_quantity"].ToString(),
                                         m_price = dr["m_price"].ToString(),
                                         m_remisierclamt = dr["m_remisierclamt"].ToString(),
                                         m_service_tax_serv = dr["m_service_tax_serv"].ToString(),
                                         m_transaction_charge = dr["m_transaction_charge"].ToString(),
                                         m_scstaxamt = dr["m_scstaxamt"].ToString(),
                                         m_samtpui = dr["m_samtpui"].ToString(),
                                         m_samtpai = dr["m_samtpai"].ToString(),
                                         m_otax = dr["m_otax"].ToString(),
                                         m_brokeramt = dr["m_brokeramt"].ToString(),
                                         m_otax1 = dr["m_otax1"].ToString(),
                                         m_across = dr["m_across"].ToString(),
                                         m_exchrgamt = dr["m_exchrgamt"].ToString(),
                                         m_statuscode = dr["m_statuscode"].ToString(),
                                         m_serviceTax = dr["m_serviceTax"].ToString(),
                                         m_tersesamt = dr["m_tersesamt"].ToString(),
                                         m_SGST = dr["m_SGST"].ToString(),
                                         m_CGST = dr["m_CGST"].ToString(),
                                         m_cesscharge = dr["m_cesscharge"].ToString(),
                                         m_remiser = dr["m_remiser"].ToString(),
                                         m_blockdate = dr["m_blockdate"].ToString(),
                                         m_charges = dr["m_charges"].ToString(),
                                         m_conagmno = dr["m_conagmno"].ToString(),
                                         m_exclose = dr["m_exclose"].ToString(),
                                         m_selflag = dr["m_selflag"].ToString(),
                                     }).ToList();
            }
            finally
            {
            }

            // getAuditJobbingDtls disposes this list after compression.
            return lstOfAuditJobbing;
        }
        #endregion AUDIT_JOBBING

        #region AUDIT MF_NOTIONAL
        /// <summary>
        /// Builds the MF notional audit report along the same single path as the FATCA report. It
        /// logs under id 2435 with the entry 674672 prefix, fetches, maps with _FillMFNotional and
        /// compresses.
        /// </summary>
        public Model.clsZipFile getAuditMFNotional(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode, int tnIgnoreacctopname)
        {
            // Null at the start so the finally block can refer to them whatever fails.
            System.Data.DataSet ds = null;
            List<Model.AuditMFNotionalSC> lAuditMFNotionalSC = null;
            try
            {
                // History text, in which a blank tcAccountcode is written as NA.
                String tcQueryString = "AuditstartDate : " + Convert.ToString(tdAuditstartdate) + " And AuditendDate: " + Convert.ToString(tdAuditenddate) + "' and cFilter: " + (string.IsNullOrWhiteSpace(tcAccountcode) ? "NA" : tcAccountcode);
                OptionCode = Reports.StringTable.Get(65850);

                OptionDetail = Reports.StringTable.Get(674672) + tcQueryString;
                OptionId = 2435; //Audit Report - MF Notional Details

                DAL.dalLDClassLibrary testObj = new DAL.dalLDClassLibrary(CurrUserObj);

                // The history call precedes the fetch, as in the other reports.
                testObj.OptionHistory(OptionCode, OptionDetail, OptionId, "Executed", "", "", 0, true, 1);

                List<ListContainer> lstOfByte = new List<ListContainer>();

                auditDataAccess = new DAL.dalAuditAcGeneralDtls(CurrUserObj);
                // All five arguments go to the data layer unchanged.
                ds = auditDataAccess.getAuditMFNotional(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);

                // Only the first table of the set is mapped.
                lAuditMFNotionalSC = _FillMFNotional(ds.Tables[0]);
                lstOfByte = Compressor.AddCollection(Compressor.ExeByte(lAuditMFNotionalSC, String.Empty));

                return Compressor.Execute(lstOfByte);
            }
            catch (Exception ex)
            {
                // Failures reach the caller once the finally block has run.
                throw (ex);
            }
            finally
            {
                GC.SuppressFinalize(this);
                DisposeDataSet(ref ds);
                DisposeGenericList(ref lAuditMFNotionalSC);
            }
        }

        /// <summary>
        /// Copies each row into an AuditMFNotionalSC. The keys largely follow _AuditJobbingDtls but
        /// add m_tranno and leave out several of its columns, among them m_sttamt and m_usercode,
        /// so a table shaped for one mapper does not fit the other.
        /// </summary>
        public List<Model.AuditMFNotionalSC> _FillMFNotional(DataTable vDataTable)
        {
            List<Model.AuditMFNotionalSC> lstAuditMFNotional = null;

            try
            {
                // Evaluated immediately with ToList, so column errors surface inside this method.
                lstAuditMFNotional = (from DataRow dr in vDataTable.Rows
                                      select new Model.AuditMFNotionalSC()
                                      {
                                          // As in the jobbing details mapper, m_excloseamt is read
                                          // from the column m_exclose; every other key matches its
                                          // property name.
                                          m_tranno = dr["m_tranno"].ToString(),
                                          m_amenddate = dr["m_amenddate"].ToString(),
                                          m_quantity = dr["m_quantity"].ToString(),
                                          m_booktype = dr["m_booktype"].ToString(),
                                          m_acctopname = dr["m_acctopname"].ToString(),
                                          m_price = dr["m_price"].ToString(),
                                          m_across = dr["m_across"].ToString(),
                                          m_exchrgamt = dr["m_exchrgamt"].ToString(),
                                          m_serviceTax = dr["m_serviceTax"].ToString(),
                                          m_scstaxamt = dr["m_scstaxamt"].ToString(),
                                          m_samtpui = dr["m_samtpui"].ToString(),
                                          m_samtpai = dr["m_samtpai"].ToString(),
                                          m_otax = dr["m_otax"].ToString(),
                                          m_otax1 = dr["m_otax1"].ToString(),
                                          m_billamt = dr["m_billamt"].ToString(),
                                          m_amtpaisechg = dr["m_amtpaisechg"].ToString(),
                                          m_Securitiestc = dr["m_Securitiestc"].ToString(),
                                          m_noneligamt = dr["m_noneligamt"].ToString(),
                                          m_totstampduty = dr["m_totstampduty"].ToString(),
                                          m_statuscode = dr["m_statuscode"].ToString(),
                                          m_isin = dr["m_isin"].ToString(),
                                          m_debitamt = dr["m_debitamt"].ToString(),
                                          m_settno = dr["m_settno"].ToString(),
                                          m_contractno = dr["m_contractno"].ToString(),
                                          m_cesscharge = dr["m_cesscharge"].ToString(),
                                          m_brokeramt = dr["m_brokeramt"].ToString(),
                                          m_salamt = dr["m_salamt"].ToString(),
                                          m_tersesamt = dr["m_tersesamt"].ToString(),
                                          m_excloseamt = dr["m_exclose"].ToString(),
                                          m_remiserclamt = dr["m_remiserclamt"].ToString(),
                                          m_settleFlag = dr["m_settleFlag"].ToString(),
                                          m_compcode = dr["m_compcode"].ToString(),
                                          m_cancelreason = dr["m_cancelreason"].ToString(),
                                          m_remisier = dr["m_remisier"].ToString(),
                                          m_remiserpc = dr["m_remiserpc"].ToString(),
                                          m_createfile = dr["m_createfile"].ToString(),
                                          m_writeoff = dr["m_writeoff"].ToString(),
                                          m_accountcode = dr["m_accountcode"].ToString(),
                                          m_exchgamt2 = dr["m_exchgamt2"].ToString(),
                                          m_transaction_charge = dr["m_transaction_charge"].ToString(),
                                          m_SGST = dr["m_SGST"].ToString(),
                                          m_esop_stamp_duty = dr["m_esop_stamp_duty"].ToString(),
                                          m_CGST = dr["m_CGST"].ToString(),
                                          m_sebicharge = dr["m_sebicharge"].ToString()
                                      }).ToList();
            }
            finally
            {
            }

            // An empty table gives an empty list.
            return lstAuditMFNotional;
        }

        #endregion AUDIT MF_NOTIONAL

        #region AUDIT_DELIVERY_JOBBING
        /// <summary>
        /// Builds one of two delivery audit reports. tcOptionType sets the history label and, in a
        /// separate test, the query: "DELBRKC" logs id 2597 and runs getAuditDeliveryDtls, while
        /// "DELBRKD" logs id 2673 and runs the device query. Both paths map into
        /// List&lt;AuditJobbingSC&gt;.
        /// </summary>
        public Model.clsZipFile getAuditDeliveryDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode, string tcOptionType)
        {
            // The list type is shared with the jobbing reports because both delivery mappers fill
            // AuditJobbingSC.
            List<Model.AuditJobbingSC> lAuditJobbingSC = null;
            // Null here, so the finally block passes null to DisposeDataTable if the failure comes
            // before either query returns.
            System.Data.DataTable dt = null;

            try
            {
                List<ListContainer> lstOfByte = new List<ListContainer>();
                OptionCode = Reports.StringTable.Get(65850);

                // Query text for the history record, with NA for a blank account code.
                String tcQueryString = "AuditstartDate : " + Convert.ToString(tdAuditstartdate) + " And AuditendDate: " + Convert.ToString(tdAuditenddate) + "' and cFilter: " + (string.IsNullOrWhiteSpace(tcAccountcode) ? "NA" : tcAccountcode);

                // Only the exact code "DELBRKC" selects the brokerage-details label; every other
                // value is logged with the device label and id 2673.
                if (tcOptionType == "DELBRKC")
                {
                    OptionDetail = Reports.StringTable.Get(674832) + tcQueryString;
                    OptionId = 2597; //Audit Delivery Brokerage Details
                }
                else
                {
                    OptionDetail = Reports.StringTable.Get(675024) + tcQueryString;
                    OptionId = 2673; //Audit Delivery Device Brokerage
                }

                DAL.dalLDClassLibrary testObj = new DAL.dalLDClassLibrary(CurrUserObj);
                // Logged before the query runs, so the history call is made even when the query or
                // the mapping throws.
                testObj.OptionHistory(OptionCode, OptionDetail, OptionId, "Executed", "", "", 0, true, 1);

                // A fresh data-access object for this call replaces any object left in the field.
                auditDataAccess = new DAL.dalAuditAcGeneralDtls(CurrUserObj);

                // Only the exact code "DELBRKD" selects the device query; every other value,
                // "DELBRKC" included, runs the plain delivery query and its mapper.
                if (tcOptionType == "DELBRKD")
                {
                    // Returns a DataTable directly, whose columns must match the keys read in
                    // _FillAuditDeliveryDeviceDtls.
                    dt = auditDataAccess.getAuditDelBrokDevice(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode);
                    lAuditJobbingSC = _FillAuditDeliveryDeviceDtls(dt);
                }
                else
                {
                    // The plain delivery table must carry the keys read by _FillAuditDeliveryDtls.
                    dt = auditDataAccess.getAuditDeliveryDtls(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode);
                    lAuditJobbingSC = _FillAuditDeliveryDtls(dt);
                }

                // One compression call covers both paths since the list type is the same.
                lstOfByte = Compressor.AddCollection(Compressor.ExeByte(lAuditJobbingSC, String.Empty));

                // Execute finishes before the finally block disposes the table and list.
                return Compressor.Execute(lstOfByte);
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            finally
            {
                GC.SuppressFinalize(this);
                // Cleanup runs on every path; dt and the list may still be null if the failure
                // came early.
                DisposeDataTable(ref dt);
                DisposeGenericList(ref lAuditJobbingSC);
            }
        }

        /// <summary>
        /// Copies each row of the delivery query into an AuditJobbingSC. Several properties are
        /// read from columns with different names: m_brokeramt from m_brkeramt, m_scstaxamt from
        /// m_servicetax, m_excloseamt from m_exclose and m_verifyuser from m_VerifyUser. Renaming
        /// either side must keep these pairings.
        /// </summary>
        public List<Model.AuditJobbingSC> _FillAuditDeliveryDtls(DataTable vDataTable)
        {
            List<Model.AuditJobbingSC> lstOfAuditDelivery = null;

            try
            {
                // ToList runs the query in place; an empty table yields an empty list.
                lstOfAuditDelivery = (from DataRow dr in vDataTable.Rows
                                      select new Model.AuditJobbingSC()
                                      {

                                          // The keys m_servicetax and m_serviceTax differ only in
                                          // letter case and feed two different properties,
                                          // m_scstaxamt and m_serviceTax; likewise, m_quantity and
                                          // m_quentity are two separate keys.
                                          m_acctopname = dr["m_acctopname"].ToString(),
                                          m_across = dr["m_across"].ToString(),
                                          m_aswriteoffamt = dr["m_aswriteoffamt"].ToString(),
                                          m_blockdate = dr["m_blockdate"].ToString(),
                                          m_booktype = dr["m_booktype"].ToString(),
                                          m_brkaswriteoffamt = dr["m_brkaswriteoffamt"].ToString(),
                                          m_brokeramt = dr["m_brkeramt"].ToString(),
                                          m_cancelreason = dr["m_cancelreason"].ToString(),
                                          m_cesscharge = dr["m_cesscharge"].ToString(),
                                          m_cgstamt = dr["m_cgstamt"].ToString(),
                                          m_charges = dr["m_charges"].ToString(),
                                          m_clrate = dr["m_clrate"].ToString(),
                                          m_compcode = dr["m_compcode"].ToString(),
                                          m_conagmno = dr["m_conagmno"].ToString(),
                                          m_contractno = dr["m_contractno"].ToString(),
                                          m_createfile = dr["m_createfile"].ToString(),
                                          m_debitamt = dr["m_debitamt"].ToString(),
                                          m_exchrgamt = dr["m_exchrgamt"].ToString(),
                                          m_excloseamt = dr["m_exclose"].ToString(),
                                          m_fobudpcharge = dr["m_fobudpcharge"].ToString(),
                                          m_isin = dr["m_isin"].ToString(),
                                          m_narration = dr["m_narration"].ToString(),
                                          m_otax1 = dr["m_otax1"].ToString(),
                                          m_price = dr["m_price"].ToString(),
                                          m_qucharge = dr["m_qucharge"].ToString(),
                                          m_quantity = dr["m_quantity"].ToString(),
                                          m_quentity = dr["m_quentity"].ToString(),
                                          m_receive = dr["m_receive"].ToString(),
                                          m_remiserclamt = dr["m_remiserclamt"].ToString(),
                                          m_ret = dr["m_ret"].ToString(),
                                          m_samtpai = dr["m_samtpai"].ToString(),
                                          m_samtpui = dr["m_samtpui"].ToString(),
                                          m_scstaxamt = dr["m_servicetax"].ToString(),
                                          m_secno = dr["m_secno"].ToString(),
                                          m_selflag = dr["m_selflag"].ToString(),
                                          m_serviceTax = dr["m_serviceTax"].ToString(),
                                          m_settleFlag = dr["m_settleFlag"].ToString(),
                                          m_sgstamt = dr["m_sgstamt"].ToString(),
                                          m_sttamt = dr["m_sttamt"].ToString(),
                                          m_transaction_charge = dr["m_transaction_charge"].ToString(),
                                          m_verifyuser = dr["m_VerifyUser"].ToString(),
                                          m_remiser = dr["m_remiser"].ToString(),
                                          m_usercode = dr["m_usercode"].ToString(),
                                          m_buysell = dr["m_buysell"].ToString(),
                                          m_ordertime = dr["m_ordertime"].ToString(),
                                          m_verifydatetime = dr["m_verifydatetime"].ToString(),
                                          m_Tradedatetime = dr["m_Tradedatetime"].ToString(),
                                          drcr = dr["drcr"].ToString(),
                                          m_filename = dr["m_filename"].ToString(),
                                          m_settno = dr["m_settno"].ToString(),
                                          m_tersesamt = dr["m_tersesamt"].ToString(),
                                          m_statuscode = dr["m_statuscode"].ToString(),
                                          m_amenddate = dr["m_amenddate"].ToString(),
                                          m_settno2 = dr["m_settno2"].ToString()
                                      }).ToList();
            }
            finally
            {
            }

            // The returned list is never null on a normal return.
            return lstOfAuditDelivery;
        }


        /// <summary>
        /// Copies each row of the delivery device query into an AuditJobbingSC. The key list
        /// overlaps with _AuditJobbingDeviceDtls but adds columns such as m_clrate, m_quentity,
        /// m_purdebitamt, m_clqty, m_purbitamt, m_secno, m_ret and m_Combrate, and uses m_remisier
        /// and m_remiserclamt instead of that mapper's m_remiser and m_remisierclamt.
        /// </summary>
        public List<Model.AuditJobbingSC> _FillAuditDeliveryDeviceDtls(DataTable vDataTable)
        {
            List<Model.AuditJobbingSC> lstOfAuditDelivery = null;

            try
            {
                // Evaluated at once with ToList, so a missing key stops the mapping here.
                lstOfAuditDelivery = (from DataRow dr in vDataTable.Rows
                                      select new Model.AuditJobbingSC()
                                      {
                                          // m_combrate is read from the key m_Combrate, the only
                                          // key in this list that differs in case from its
                                          // property name. Every value is stored as text, so
                                          // numeric columns such as m_clqty must be parsed by
                                          // consumers.
                                          ds_Branch = dr["ds_Branch"].ToString(),
                                          m_orderno = dr["m_orderno"].ToString(),
                                          m_booktype = dr["m_booktype"].ToString(),
                                          m_accountcode = dr["m_accountcode"].ToString(),
                                          m_tradeuser = dr["m_tradeuser"].ToString(),
                                          m_verifyuser = dr["m_verifyuser"].ToString(),
                                          m_acctopname = dr["m_acctopname"].ToString(),
                                          m_orderdate = dr["m_orderdate"].ToString(),
                                          m_ordertime = dr["m_ordertime"].ToString(),
                                          m_settno = dr["m_settno"].ToString(),
                                          m_filename = dr["m_filename"].ToString(),
                                          m_contractno = dr["m_contractno"].ToString(),
                                          m_buysell = dr["m_buysell"].ToString(),
                                          m_verifydatetime = dr["m_verifydatetime"].ToString(),
                                          m_tradedatetime = dr["m_tradedatetime"].ToString(),
                                          m_compcode = dr["m_compcode"].ToString(),
                                          m_isin = dr["m_isin"].ToString(),
                                          m_debitamt = dr["m_debitamt"].ToString(),
                                          m_clrate = dr["m_clrate"].ToString(),
                                          m_quentity = dr["m_quentity"].ToString(),
                                          m_purdebitamt = dr["m_purdebitamt"].ToString(),
                                          m_clqty = dr["m_clqty"].ToString(),
                                          m_purbitamt = dr["m_purbitamt"].ToString(),
                                          m_secno = dr["m_secno"].ToString(),
                                          m_across = dr["m_across"].ToString(),
                                          m_ret = dr["m_ret"].ToString(),
                                          m_combrate = dr["m_Combrate"].ToString(),
                                          m_settno2 = dr["m_settno2"].ToString(),
                                          m_createfile = dr["m_createfile"].ToString(),
                                          m_amenddate = dr["m_amenddate"].ToString(),
                                          m_quantity = dr["m_quantity"].ToString(),
                                          m_price = dr["m_price"].ToString(),
                                          m_conagmno = dr["m_conagmno"].ToString(),
                                          m_remisier = dr["m_remisier"].ToString(),
                                          m_remiserclamt = dr["m_remiserclamt"].ToString(),
                                          m_charges = dr["m_charges"].ToString(),
                                          m_blockdate = dr["m_blockdate"].ToString(),
                                          m_exchrgamt = dr["m_exchrgamt"].ToString(),
                                          m_service_tax_serv = dr["m_service_tax_serv"].ToString(),
                                          m_transaction_charge = dr["m_transaction_charge"].ToString(),
                                          m_SGST = dr["m_SGST"].ToString(),
                                          m_CGST = dr["m_CGST"].ToString(),
                                          m_cesscharge = dr["m_cesscharge"].ToString(),
                                          m_samtpui = dr["m_samtpui"].ToString(),
                                          m_samtpai = dr["m_samtpai"].ToString(),
                                          m_otax = dr["m_otax"].ToString(),
                                          m_otax1 = dr["m_otax1"].ToString(),
                                          m_cancelreason = dr["m_cancelreason"].ToString(),
                                          m_statuscode = dr["m_statuscode"].ToString(),
                                          m_serviceTax = dr["m_serviceTax"].ToString(),
                                          m_brokeramt = dr["m_brokeramt"].ToString(),
                                          m_selflag = dr["m_selflag"].ToString(),
                                          m_tersesamt = dr["m_tersesamt"].ToString(),
                                          m_exclose = dr["m_exclose"].ToString()
                                      }).ToList();
            }
            finally
            {
            }

            // An empty table gives an empty list; when called from getAuditDeliveryDtls, the list
            // is disposed there after compression.
            return lstOfAuditDelivery;
        }

        #endregion AUDIT_DELIVERY_JOBBING
    }

}
