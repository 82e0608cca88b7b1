using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.IO;
using System.Linq;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Reflection;

namespace DAL
{


    /// <summary>
    /// Each instance is tied to one user and one ldclasslibrary for its whole life; several methods
    /// kill the library's connection in finally, so a caller that chains calls on one instance
    /// depends on the next method setting the connection up again.
    /// </summary>
    public  class dalSubBrokPosting :DalDispose
    {
        Database database;
        DbCommand cmd = null;

        /// <summary>
        /// Shared per-instance state: the connection, firm number, financial year and the error
        /// text that methods and called libraries write into gcErrormessage instead of throwing.
        /// </summary>
        ldclasslibrary loldclasslibrary = null;
        /// <summary>
        /// Supplies the firm number, financial year and connection string for the methods below.
        /// </summary>
        private Model.modUser moUser = null;

        /// <summary>
        /// Sets up the shared library and its connection for this user before any other method
        /// runs.
        /// </summary>
        public dalSubBrokPosting(Model.modUser currUser)
        {
            loldclasslibrary = new ldclasslibrary();
            moUser = currUser;
            // The message returned by Initconnection is kept in a local and not acted on, so
            // construction does not throw because of that message.
            string tcErrormsg = DBConnection.Initconnection(currUser, loldclasslibrary,"");
     
        }


        /// <summary>
        /// Brokerage calculation fetch the exchnage bookdetails 
        /// </summary>
        /// <param name="tdStartDate"></param>
        /// <param name="tdEndDate"></param>
        /// <returns></returns>
        public DataTable getExchBookDetails(DateTime tdStartDate, DateTime tdEndDate)
        {
            // Starts as an empty table so the variable is assigned before the try block.
            DataTable dtExchBookDetails = new DataTable();
            try
            {
                brokerage.brokqry geExchangebookdtl = new brokerage.brokqry();

                // The query class reports failure by setting gcErrormessage on the library passed
                // in, so the field is read back immediately after the call.
                dtExchBookDetails = geExchangebookdtl.getAutojvEntry(loldclasslibrary, tdStartDate, tdEndDate);
                string lcErrorMsg = loldclasslibrary.gcErrormessage;

                // A non-empty error text from the query is turned into an exception here so the
                // catch block below handles both kinds of failure the same way.
                if (ErrorHelper.HasError(lcErrorMsg))
                {
                    throw new System.Exception(lcErrorMsg);
                }

                // An empty result is treated as an error, so callers never receive a table with
                // zero rows from this method.
                if (!(dtExchBookDetails.Rows.Count > 0))
                {
                    throw new System.Exception("No data found");
                }

                return dtExchBookDetails;
            }
            catch(Exception Err)
            {
                // Every exception, including the two thrown above, is rethrown with its first
                // three characters removed and without the inner exception; for example the "No
                // data found" message reaches the caller as "data found".
                throw new System.Exception(Err.Message.Substring(3).ToString());
            }
            finally
            { DBConnection.Kill(loldclasslibrary); }
        }

        /// <summary>
        /// Fetch the Brokerage To subBroker  Posting
        /// </summary>
        public DataTable getSubBrokerage(Model.tblExchBookDtl loExchBookDtl, int tnEntirebranch, string tcBranchcode, int tnRegisteredsubroker, int Position, int nGlobalsubposting, DateTime glStartDate, DateTime glEndDate, ref string mResult, out DataTable mDataTableImp)
        {
            // Both outputs are assigned first so they hold defined values even when the method
            // ends by throwing.
            mDataTableImp = new DataTable();
            mResult = string.Empty;
            string lcsubbrokSql = string.Empty;
            DataTable dt = new DataTable();
            string constr = string.Empty;

            // This method uses its own connection built from the user's connection string instead
            // of the shared library connection, and it is opened before the try block, so an
            // exception from Open reaches the caller directly and no error file is written.
            constr = DBHelper.GetMyconn(moUser);

            Oracle.ManagedDataAccess.Client.OracleConnection conn = new Oracle.ManagedDataAccess.Client.OracleConnection(constr);
            conn.Open();

            OracleTransaction transref = null;

            // The procedure call and the SELECT statements below run on this one connection, so
            // the reads see rows the procedure wrote in this session before the commit further
            // down.
            transref = conn.BeginTransaction();

            OracleCommand myCmd = new OracleCommand();

            myCmd.Connection = conn;
            
            try
            {
                // Group codes XXXX, BIOM and OT01 choose the SP_SUBBROKER_TRAN_LIST family and
                // every other code chooses the UNBIOM family; nGlobalsubposting 0 chooses the
                // plain name and any other value the _G name, for example group BIOM with
                // nGlobalsubposting 1 runs SP_SUBBROKER_TRAN_LIST_G.
                if (loExchBookDtl.CGROUPCODE == "XXXX" || loExchBookDtl.CGROUPCODE == "BIOM" || loExchBookDtl.CGROUPCODE == "OT01")
                    myCmd.CommandText = nGlobalsubposting == 0 ? "SP_SUBBROKER_TRAN_LIST" : "SP_SUBBROKER_TRAN_LIST_G";
                else
                    myCmd.CommandText = nGlobalsubposting == 0 ? "SP_SUBBROKER_UNBIOM_TRAN_LSIT" : "SP_SUBBROKER_UNBIOM_TRAN_LSIT_G";

                // BindByName is not set on this command, so parameters bind by position and the
                // order of the Add calls below must match the procedure's parameter order; the
                // names given to the parameters are not used for matching.
                myCmd.CommandType = CommandType.StoredProcedure; 

                myCmd.Transaction = transref;

                // Firm number and financial year come from the shared library, while the SQL built
                // later binds the firm number from moUser.
                OracleParameter lcFirmnumber = new OracleParameter("tcFirmnumber", OracleDbType.Char, 10);
                lcFirmnumber.Value = loldclasslibrary.gcFirmnumber;
                myCmd.Parameters.Add(lcFirmnumber);

                OracleParameter lcFinancialyear = new OracleParameter("tcFinancialyear", OracleDbType.Char, 9);
                lcFinancialyear.Value = loldclasslibrary.gcFinancialyear;
                myCmd.Parameters.Add(lcFinancialyear);

                // The global variants use the dates passed in; the two non-global variants replace
                // them with the exchange row's own transaction and end dates.
                DateTime myStartdate = glStartDate;
                DateTime myEnddate = glEndDate;

                // Only the two non-global procedures take the exchange code, group name, group
                // code and settlement, placed between the financial year and the start date.
                if (myCmd.CommandText == "SP_SUBBROKER_TRAN_LIST" || myCmd.CommandText == "SP_SUBBROKER_UNBIOM_TRAN_LSIT")
                {

                    myStartdate = loExchBookDtl.DTRANDATE;
                    myEnddate = loExchBookDtl.DENDDATE;

                    OracleParameter cExchCode = new OracleParameter("tcExchcode", OracleDbType.Char, 100);
                    cExchCode.Value = loExchBookDtl.CEXCHCODE;
                    myCmd.Parameters.Add(cExchCode);

                    OracleParameter cGroupName = new OracleParameter("tcGroupname", OracleDbType.Char, 100);
                    cGroupName.Value = loExchBookDtl.CGROUPNAME;
                    myCmd.Parameters.Add(cGroupName);

                    OracleParameter cMaincode = new OracleParameter("tcMaincode", OracleDbType.Char, 100);
                    cMaincode.Value = loExchBookDtl.CGROUPCODE;
                    myCmd.Parameters.Add(cMaincode);

                    // The settlement value from the exchange row is sent through an NChar
                    // parameter rather than a numeric type.
                    OracleParameter cClosing = new OracleParameter("tcClosing", OracleDbType.NChar, 100);
                    cClosing.Value = loExchBookDtl.NSETTLEMENT;
                    myCmd.Parameters.Add(cClosing);

                }

                OracleParameter ctStartdate = new OracleParameter("tdStartdate", OracleDbType.Date, 100);
                ctStartdate.Value = myStartdate;
                myCmd.Parameters.Add(ctStartdate);

                // The end date is added for every variant except SP_SUBBROKER_TRAN_LIST; so that
                // procedure gets firm, year, exchange, group name, group code, settlement, start
                // date, entire branch, branch and series, the non-global UNBIOM one also gets the
                // end date after the start date, and the _G ones get firm, year, start, end,
                // entire branch, branch, series and the level-one deduction.
                if (!(loExchBookDtl.CGROUPCODE == "XXXX" || loExchBookDtl.CGROUPCODE == "BIOM" || loExchBookDtl.CGROUPCODE == "OT01") || myCmd.CommandText == "SP_SUBBROKER_TRAN_LIST_G" || myCmd.CommandText == "SP_SUBBROKER_UNBIOM_TRAN_LSIT_G")
                {
                    OracleParameter tdEnddate = new OracleParameter("tdEnddate", OracleDbType.Date, 100);
                    tdEnddate.Value = myEnddate;
                    myCmd.Parameters.Add(tdEnddate);
                }

                // The integer flag is sent through a Char parameter; conversion to text is left to
                // the provider.
                OracleParameter tnEntirebranch1 = new OracleParameter("tnEntirebranch", OracleDbType.Char, 100);
                tnEntirebranch1.Value = tnEntirebranch;
                myCmd.Parameters.Add(tnEntirebranch1);

                OracleParameter tcBranchrcode = new OracleParameter("tcBranchcode", OracleDbType.Char, 100);
                tcBranchrcode.Value = tcBranchcode;
                myCmd.Parameters.Add(tcBranchrcode);

                // This parameter carries tnRegisteredsubroker although it is named
                // tnUseselectedseries; with positional binding only its place in the list matters.
                OracleParameter tnRegesteredsubroker = new OracleParameter("tnUseselectedseries", OracleDbType.NChar, 100);
                tnRegesteredsubroker.Value = tnRegisteredsubroker;
                myCmd.Parameters.Add(tnRegesteredsubroker);

                // Only the global variants receive this trailing parameter, so it must stay the
                // last one added.
                if (nGlobalsubposting == 1)
                {
                    OracleParameter glvalue = new OracleParameter("tnlevel1deduction", OracleDbType.NChar, 100);
                    glvalue.Value = loExchBookDtl.tnlevel1deduction;
                    myCmd.Parameters.Add(glvalue);
                }


                int iRowCount = myCmd.ExecuteNonQuery();

                string itemos, itemVALUE;
                itemos = "";
                itemVALUE = "";
                // The SQL below uses colon placeholders, and addBindValues adds unnamed parameters
                // in list order, so each value is added here in the same order as its placeholder
                // appears in the text.
                List<object> loBindValues = new List<object>();

                lcsubbrokSql += " SELECT ";

                // For the non-global lists the four exchange values are echoed as constant columns
                // into every result row; for the global lists those columns are blank or zero and
                // the query gains a tcl_vno column and a filter instead.
                if (myCmd.CommandText == "SP_SUBBROKER_TRAN_LIST" || myCmd.CommandText == "SP_SUBBROKER_UNBIOM_TRAN_LSIT")
                {
                    lcsubbrokSql = lcsubbrokSql + ":tcExchcode cexchcode, ";
                    loBindValues.Add(loExchBookDtl.CEXCHCODE);
                    lcsubbrokSql = lcsubbrokSql + ":tcGroupname cgroupname, ";
                    loBindValues.Add(loExchBookDtl.CGROUPNAME);
                    lcsubbrokSql = lcsubbrokSql + ":tcGroupcode cgroupcode, ";
                    loBindValues.Add(loExchBookDtl.CGROUPCODE);
                    lcsubbrokSql = lcsubbrokSql + ":tnClosing nsettlement, ";
                    loBindValues.Add(loExchBookDtl.NSETTLEMENT);
                }
                else
                {
                    lcsubbrokSql += "'' cexchcode, ";
                    lcsubbrokSql += "'' cgroupname, ";
                    lcsubbrokSql += "'' cgroupcode, ";
                    lcsubbrokSql += "0 nsettlement, ";
                    itemVALUE = ", tacct_cd_from tcl_vno";
                    // The filter keeps only indexes present in tmp_posting_srt_ctrl_unbiom for
                    // this firm whose rec_date falls on the current UTC day, since trunc drops the
                    // time part on both sides of the comparison.
                    itemos = " and tcl_c_index in (select tcl_c_index from tmp_posting_srt_ctrl_unbiom where firm_number = :tcUnbiomFirm";
                    itemos += " and trunc(rec_date) = trunc(sys_extract_utc(systimestamp))";
                    itemos += ")";
                }
                lcsubbrokSql += "fetch_job_date, ";
                lcsubbrokSql += "tcl_c_index, ";
                lcsubbrokSql += "tcl_post as tcl_rowid, ";
                // The remaining amount equals the after-tax amount only for debit rows marked 'D'
                // and is zero for all other rows.
                lcsubbrokSql += "CASE WHEN tdr_cr ='D' THEN tentry_total_am_aftertax ELSE 0 END tcl_am_rest, ";
                lcsubbrokSql += "'' tcl_reason, ";
                lcsubbrokSql += "'J' tcl_doc_type, ";
                lcsubbrokSql += "'' tcl_doc_nmbr, ";
                lcsubbrokSql += "trandate as tcl_doc_date, ";
                lcsubbrokSql += "'' tcl_tn_lvl2, ";
                lcsubbrokSql += "'' tcl_tn_lvl3, ";
                lcsubbrokSql += "'' tcl_tn_lvl4, ";
                lcsubbrokSql += "entry_total_am AS tcl_am_gross, ";
                lcsubbrokSql += "tot_tax AS tcl_am_tot_tax1, ";
                lcsubbrokSql += "'' tcl_am_tot_tax2, ";
                lcsubbrokSql += "'' tcl_dr_cr, ";
                lcsubbrokSql += "entry_total_am_aftertax AS tcl_am_net, ";
                lcsubbrokSql += "'' tcl_tn_lvl5, ";
                lcsubbrokSql += "'' tcl_tn_lvl6, ";
                lcsubbrokSql += "'' tcl_tn_lvl7, ";
                lcsubbrokSql += "'' tcl_tn_lvl8, ";
                lcsubbrokSql += "tbranch_cd, tbillRaisingFromGroup, tcompany_flow, ";
                lcsubbrokSql += "download_ctrl, trandate";
                lcsubbrokSql += itemVALUE;
                lcsubbrokSql += " from tmp_posting_srt_ctrl";
                // Bind order for the non-global case is exchange code, group name, group code,
                // settlement, firm: five values; in the global case it is firm for :tcFirmnumber
                // and then firm again for :tcUnbiomFirm, added below only when the filter text is
                // present.
                lcsubbrokSql = lcsubbrokSql + " where firm_number = :tcFirmnumber";
                loBindValues.Add(moUser.FirmNumber);
                lcsubbrokSql += itemos;
                if (itemos != "") loBindValues.Add(moUser.FirmNumber);
                // Ordering by index gives a stable row order in the returned table and the XML
                // file written from it.
                lcsubbrokSql += " order by tcl_c_index";

                OracleDataAdapter xx = new OracleDataAdapter(lcsubbrokSql, conn);
                addBindValues(xx.SelectCommand, loBindValues.ToArray());
                // This table is the method's return value; its row count is not checked, so an
                // empty list is returned without error.
                int dd = xx.Fill(dt);

                // The file name is built from the download path plus exchange code, group code and
                // settlement, for example codes A1 and G1 with settlement 7 give
                // SubBrokPosting_A1_G1_7.txt in that folder.
                string lcResultFile = string.Format("{0}SubBrokPosting_{1}_{2}_{3}.txt", new object[] { bllBase.getDownloadPath(), loExchBookDtl.CEXCHCODE, loExchBookDtl.CGROUPCODE, loExchBookDtl.NSETTLEMENT });

                dt.TableName = "SubBrokerDT";
                // The table is saved with its schema under the same name with an .xml extension,
                // so a later ReadXml gets the column types back as well as the data.
                dt.WriteXml(lcResultFile.Replace(".txt", ".xml"), XmlWriteMode.WriteSchema);

                // The global path also reads the combined rows from getGlobalSubBrokSql into the
                // out table, binding the firm number twice to match that query's two placeholders
                // in order.
                if (nGlobalsubposting == 1)
                {
                    lcsubbrokSql = getGlobalSubBrokSql();
                    loBindValues = new List<object> { moUser.FirmNumber, moUser.FirmNumber };
                    xx = new OracleDataAdapter(lcsubbrokSql, conn);
                    addBindValues(xx.SelectCommand, loBindValues.ToArray());
                    int da = xx.Fill(mDataTableImp);

                    XmlFileWriter.DataTableToXml(mDataTableImp, "result" + bllBase.getFileName(), true);
                }

                // The commit comes after all reads that depend on the procedure's work in this
                // transaction.
                transref.Commit();

                DataTable lcsubbrokresult = new DataTable();

                // After the commit the last SQL built is run again with the bind list built with
                // it; in the global branch both were replaced together, so the SQL text and its
                // values stay in step.
                xx = new OracleDataAdapter(lcsubbrokSql, conn);
                addBindValues(xx.SelectCommand, loBindValues.ToArray());
                xx.Fill(lcsubbrokresult);

                myCmd.Dispose();

                // On success an empty .txt file is written beside the .xml file, while the catch
                // block writes an _Error.txt file instead, so the files left in the download
                // folder show which path was taken.
                mResult = "";
                File.WriteAllText(lcResultFile, mResult);

                return dt;

            }
            catch (Exception Err)
            {
                // The same prefixed text goes both to the ref output and into the exception thrown
                // below.
                mResult = "Export Fail Process :" + Err.Message;

                // The error file uses the same name pattern as the result file with an _Error
                // suffix.
                string lcErrorFile = string.Format("{0}SubBrokPosting_{1}_{2}_{3}_Error.txt", new object[] { bllBase.getDownloadPath(), loExchBookDtl.CEXCHCODE, loExchBookDtl.CGROUPCODE, loExchBookDtl.NSETTLEMENT });
                File.WriteAllText(lcErrorFile, mResult);

                if (transref != null || conn.State == ConnectionState.Open)
                {
                    transref = null;
                }
                throw new System.Exception(mResult);
            }
            finally
            {
                // Runs on success and on failure once the connection has opened, so the connection
                // is always closed and disposed after the try block starts.
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    transref = null;
                }
            }
        }

        /// <summary>
        /// Builds the SELECT that joins tmp_posting_srt_ctrl_unbiom with sure_contract_year_flow;
        /// it has two placeholders, :tcFirmnumber and then :tcYearflowFirm, so callers must bind
        /// exactly two values in that order.
        /// </summary>
        private string getGlobalSubBrokSql()
        {
            // fetch_job_date is the database time when this query runs, not a stored column value.
            string lcsubbrokSql = "select SYSDATE fetch_job_date, ";
            lcsubbrokSql += "'' tcl_rowid, ";
            lcsubbrokSql += "CASE WHEN tdr_cr ='D' THEN tentry_total_am_aftertax ELSE 0 END tcl_am_rest, ";
            lcsubbrokSql += "trim(ttrantype_description) tcl_reason, ";
            lcsubbrokSql += "'J' tcl_doc_type, ";
            lcsubbrokSql += "'' tcl_doc_nmbr, ";
            lcsubbrokSql += "sucv.trandate tcl_doc_date, ";
            lcsubbrokSql += "tcl_c_index, ";
            lcsubbrokSql += "'' tcl_tn_lvl2, ";
            lcsubbrokSql += "'' tcl_tn_lvl3, ";
            lcsubbrokSql += "'' tcl_tn_lvl4, ";
            lcsubbrokSql += "sucv.entry_total_am tcl_am_gross, ";
            lcsubbrokSql += "sucv.tot_tax tcl_am_tot_tax1, ";
            lcsubbrokSql += "0 tcl_am_tot_tax2, ";
            lcsubbrokSql += "'' tcl_dr_cr, ";
            lcsubbrokSql += "sucv.entry_total_am_aftertax tcl_am_net, ";
            lcsubbrokSql += "0 tcl_am_srv_tax, ";
            lcsubbrokSql += "'' tcl_vno, ";
            lcsubbrokSql += "sycf_rec_date rec_date, ";
            lcsubbrokSql += "'' tline_claimable_servtax_target, ";
            lcsubbrokSql += "'' toption_buySell, ";
            lcsubbrokSql += "'' tversion_reference, ";
            lcsubbrokSql += "'N' tserviceable_type, ";
            lcsubbrokSql += "'' tcl_tn_lvl5, ";
            lcsubbrokSql += "'' tcl_tn_lvl6, ";
            lcsubbrokSql += "'' tcl_tn_lvl7, ";
            lcsubbrokSql += "'' tcl_tn_lvl8, ";
            lcsubbrokSql += "tbranch_cd, 'N' tDp_Customer_Code, ";
            lcsubbrokSql += "'' tCmbms_user, '' tpos_user, '' tsource_oftransaction, '' tbank_code, '' trefno1, '' trefno1_code, '' tref_chq_dep_desc, '' ttrdno, ";
            lcsubbrokSql += "tbillRaisingFromGroup, '' ttaxable, '' tsrvc_item_used, ";
            lcsubbrokSql += "tcompany_flow, '' tCustomer_Type_PanNo, download_ctrl, ";
            lcsubbrokSql += "ttrandate, sucv.entry_total_am unt_src_tot ";
            lcsubbrokSql += "from tmp_posting_srt_ctrl_unbiom sucv, sure_contract_year_flow scyf";
            lcsubbrokSql = lcsubbrokSql + " where sucv.firm_number = :tcFirmnumber";
            lcsubbrokSql = lcsubbrokSql + " and scyf.firm_number = :tcYearflowFirm";
            lcsubbrokSql += " and sycf_c_index = tcl_c_index ";
            // For each index only the year-flow row with the highest order among rows recorded on
            // the current UTC day is joined; when an index has no such row today the subquery
            // gives NULL, the comparison fails and the index drops out of the result.
            lcsubbrokSql += " and sycf_year_Flow_order = (select max(sycf_year_Flow_order) from sure_contract_year_flow where sycf_c_index = tcl_c_index and trunc(sycf_rec_date) = trunc(sys_extract_utc(systimestamp))) ";
            // The GROUP BY collapses rows that repeat the same grouped values into one row.
            lcsubbrokSql += " group by ";
            lcsubbrokSql += " fetch_job_date, tcl_c_index, tcl_post, ";
            lcsubbrokSql += " tbillRaisingFromGroup, trandate, ttrandate, ";
            lcsubbrokSql += " download_ctrl, entry_total_am, tot_tax, ";
            lcsubbrokSql += " entry_total_am_aftertax, tentry_total_am_aftertax, ";
            lcsubbrokSql += " trim(ttrantype_description), ";
            lcsubbrokSql += " sycf_rec_date, tdr_cr, ";
            lcsubbrokSql += " tDp_Customer_Code, trefno1, ";
            lcsubbrokSql += " trefno1_code, tref_chq_dep_desc, ";
            lcsubbrokSql += " ttrdno, ";
            lcsubbrokSql += " tbranch_cd, ";
            lcsubbrokSql += " tcompany_flow ";
            lcsubbrokSql += " order by tcl_c_index";
            return lcsubbrokSql;
        }

        /// <summary>
        /// Adds one unnamed parameter per value in the order given; with positional binding they
        /// fill the placeholders left to right, so a placeholder name used twice in the SQL still
        /// needs a value for each occurrence.
        /// </summary>
        private static void addBindValues(OracleCommand toCommand, params object[] taValues)
        {
            foreach (object loValue in taValues)
            {
                toCommand.Parameters.Add(new OracleParameter { Value = loValue });
            }
        }

        /// <summary>
        /// Save the Brokerage To subBroker  Posting DT
        /// </summary>
        public DataTable SaveSubBrokPosting(string tcSubBrokxmlFile, string tcBrokPostingxmlFile, int tnEntirebranch, string tcBranchcode, int tnRegisteredsubroker, int tnUseselectedSeries, double tnTdspercentage, string tcTdsperaccount
            , bool tlGlobaldtposting, DateTime tdStartdate, DateTime tdEnddate, int tnApplygst,
                                            string tcCgstAccountcode, string tcSgstAccountcode, string tcIgstAccountcode, string tcUgstAccountcode,
                                            int tnUseStoreddata)
        {
            // Returned as the result table, or replaced by the status table in the global case
            // below.
            DataTable dt = new DataTable();

             // Created before the try block so the finally block can always dispose it.
             subbrokerageposting.subbrokpost dtSubbrokpost = new subbrokerageposting.subbrokpost();

            try
            {
                dalLDClassLibrary dtLd = new dalLDClassLibrary(moUser);

                // The option history entry is written before any posting work, so it is recorded
                // even when the posting fails afterwards.
                dtLd.OptionHistory("SUBBROKERPOST", "SAVE SUBBROKER POSTING", 433, "", "", "", 0, true, 1);

                DataTable tbltempJourImportStatus = new DataTable();
                // An empty string is passed as the file position argument.
                string tnFileposition = string.Empty;
                bool tlResultmessage = false;

                // The posting class reports failure through gcErrormessage on the shared library
                // and returns status rows through the out table.
                dt = dtSubbrokpost.SaveSubBrokPosting(loldclasslibrary, tnEntirebranch, tcBranchcode, tnRegisteredsubroker, tnFileposition, tcBrokPostingxmlFile
                    , tcSubBrokxmlFile, tnUseselectedSeries, tnTdspercentage, tcTdsperaccount
                    , tlGlobaldtposting, tdStartdate, tdEnddate, tnApplygst,
                    tcCgstAccountcode, tcSgstAccountcode, tcIgstAccountcode, tcUgstAccountcode,out tbltempJourImportStatus,
                    tnUseStoreddata);

                string lcErrorMsg = loldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMsg)) { throw new System.Exception(lcErrorMsg); }

                string lcfilename = string.Empty;
                // tlResultmessage is set to false above and not changed, so in global mode the
                // case false branch always runs and the returned table is the status table from
                // the out parameter.
                if (tlGlobaldtposting)
                {
                    switch (tlResultmessage)
                    {
                        case false:
                            {
                                dt = tbltempJourImportStatus;
                            }
                            break;
                    }
                }

                // The result is also saved with schema under a new GUID file name in the download
                // folder; that name is not passed back to the caller.
                dt.TableName = "ResultDT";
                dt.WriteXml(string.Format(bllBase.getDownloadPath() + @"{0}.xml", Guid.NewGuid().ToString()), XmlWriteMode.WriteSchema);               
                return dt;
            }

            catch (Exception Err)
            {
                // Rethrows with the first three characters of the message removed and the original
                // stack trace appended as text after a newline.
                throw new System.Exception(Err.Message.Substring(3).ToString() + "\n" + Err.StackTrace);
            }

            finally
            {
                // The connection is killed and the posting object disposed on both success and
                // failure.
                DBConnection.Kill(loldclasslibrary);
                dtSubbrokpost.Dispose();
                dtSubbrokpost = null;
            }
        }

        /// <summary>
        /// Uploads the output file, runs SP_POST_SURE_TRAN_SUBBROK in a transaction, downloads the
        /// files it names and returns "OK,output name,row count,procedure file name" on success;
        /// most failures come back as a string starting with "Export Fail Process :" rather than as
        /// an exception.
        /// </summary>
        public string fnExecuteProcedure(

             string tcSubBrokxmlFile, string tcBrokPostingFile, int tnEntirebranch, string tcOutputfile, int tnRegisteredsubroker, int tnUseselectedSeries, double tnTdspercentage, string tcTdsperaccount,
                                            bool tlGlobaldtposting, DateTime tdStartdate, DateTime tdEnddate, int tnApplygst,
                                            string tcCgstAccountcode, string tcSgstAccountcode, string tcIgstAccountcode, string tcUgstAccountcode,
                                            Model.GetDirPath tcOutputlocation,out DataTable  tbltempJourImportStatus)
        {
            // Assigned first so the out table exists even when the method fails.
            tbltempJourImportStatus = new DataTable();

            OracleTransaction transref = null;

            string lcRetval = string.Empty;

            try
            {
                string tcFinancialyear = moUser.FinancialYear;

                Oracle.ManagedDataAccess.Client.OracleParameter cResult = new Oracle.ManagedDataAccess.Client.OracleParameter();
                Oracle.ManagedDataAccess.Client.OracleParameter nValue = new Oracle.ManagedDataAccess.Client.OracleParameter();
                Oracle.ManagedDataAccess.Client.OracleParameter cValue = new Oracle.ManagedDataAccess.Client.OracleParameter();

                string lcServerOutputFileName = string.Empty;
                string lcServerProcFileName = string.Empty;
                int lnlcServerNRow = 0;

                // The local file is the download path joined with tcOutputfile as given, while the
                // remote name is only its file part; for example tcOutputfile sub\a.txt uploads
                // download path plus sub\a.txt under the name a.txt.
                string tcFileNemae = Path.GetFileName(tcOutputfile);
                string tcDownloadFilePath = bllBase.getDownloadPath();

                string lcErrorMsg = DBConnection.Initconnection(moUser, loldclasslibrary, "");

                // The upload helper reports failure through gcErrormessage, which is checked right
                // after the call.
                ftpservertransfer.WebRequestput.Serverfileupload("",
                                                                    tcDownloadFilePath + tcOutputfile,
                                                                    tcFileNemae,
                                                                    loldclasslibrary);

                lcErrorMsg = loldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMsg)) { throw new System.Exception(lcErrorMsg); }



                // The connection is set up again before a transaction is started on the library's
                // gcConn, after the upload step has used the same library.
                string lcErrorMsg1 = DBConnection.Initconnection(moUser, loldclasslibrary, "");

                // Stays 0, so the switch below always takes case 0 when the output file name is
                // not blank.
                short lnError = 0;

                transref = loldclasslibrary.gcConn.BeginTransaction();

                OracleCommand hwCmd = new OracleCommand();

                hwCmd.Connection = loldclasslibrary.gcConn;

                // Parameters bind by position, so the eleven inputs and then the three outputs
                // must be added in the order the procedure declares them.
                hwCmd.CommandText = @"SP_POST_SURE_TRAN_SUBBROK";

                hwCmd.CommandType = CommandType.StoredProcedure;

                hwCmd.Transaction = transref;

                
                hwCmd.Parameters.Add(new OracleParameter("tcFirmNumber", OracleDbType.Char)).Value = moUser.FirmNumber.Trim();
                hwCmd.Parameters.Add(new OracleParameter("tcFinancialYear", OracleDbType.Char)).Value = moUser.FinancialYear.Trim();
                hwCmd.Parameters.Add(new OracleParameter("tcbrokPostingfile", OracleDbType.Char)).Value = tcBrokPostingFile;


                hwCmd.Parameters.Add(new OracleParameter("tcCgstAccountcode", OracleDbType.Char)).Value = tcCgstAccountcode;
                hwCmd.Parameters.Add(new OracleParameter("tcSgstAccountcode", OracleDbType.Char)).Value = tcSgstAccountcode;
                hwCmd.Parameters.Add(new OracleParameter("tcIgstAccountcode", OracleDbType.Char)).Value = tcIgstAccountcode;
                hwCmd.Parameters.Add(new OracleParameter("tcUgstAccountcode", OracleDbType.Char)).Value = tcUgstAccountcode;
                hwCmd.Parameters.Add(new OracleParameter("tcOutFileName", OracleDbType.Char)).Value = tcFileNemae;
                hwCmd.Parameters.Add(new OracleParameter("tcOutputFile", OracleDbType.Char)).Value = tcOutputfile;
                hwCmd.Parameters.Add(new OracleParameter("tcOutPutfileloc", OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                // The installation test flag is always sent as 0.
                hwCmd.Parameters.Add(new OracleParameter("tInstallationTest", OracleDbType.NChar)).Value = 0;
                
                
                // Output buffers of 2000 characters: tcResult gives the output file name, tnValue
                // a row count and tcValue a second file name, as they are read after execution.
                cResult = new OracleParameter("tcResult", OracleDbType.Char, 2000);
                cResult.Direction = ParameterDirection.Output;
                
                hwCmd.Parameters.Add(cResult);
                nValue = new OracleParameter("tnValue", OracleDbType.Int32, 2000);
                nValue.Direction = ParameterDirection.Output;
                hwCmd.Parameters.Add(nValue);
                cValue = new OracleParameter("tcValue", OracleDbType.Char, 2000);
                cValue.Direction = ParameterDirection.Output;
                hwCmd.Parameters.Add(cValue);

                // The begin and end timestamps around the procedure call go to SubBrokPosting.txt,
                // so a slow call shows up as a large gap between them.
                bllBase.WriteLog("fnExecuteProcedure", "Begin : " + DateTime.Now.ToString(), "SubBrokPosting.txt");
                int iRowCount = hwCmd.ExecuteNonQuery();

                bllBase.WriteLog("fnExecuteProcedure", "End : " + DateTime.Now.ToString(), "SubBrokPosting.txt");

                lcServerOutputFileName = Convert.ToString(cResult.Value).Trim();

                // A value that is not an integer, such as DBNull turned into an empty string,
                // leaves the row count at 0 in the returned string.
                bool canConvertLnlcServerNRow = Int32.TryParse(Convert.ToString(nValue.Value), out lnlcServerNRow);


                lcServerProcFileName = Convert.ToString(cValue.Value).Trim();



                // A blank output file name skips all downloads, and the result string then carries
                // an empty name.
                if (!string.IsNullOrWhiteSpace(lcServerOutputFileName))
                {
                    switch (lnError)
                    {

                        case 0:
                            {
                                bllBase.WriteLog("fnExecuteProcedure", "Downloading Output File : " + DateTime.Now.ToString(), "SubBrokPosting.txt");
                                lcErrorMsg = new dalLDClassLibrary(moUser).ServerfiledownloadReturn("", lcServerOutputFileName, "",
                      bllBase.getDownloadPath() + lcServerOutputFileName);

                                bllBase.WriteLog("fnExecuteProcedure", "Download Status : " + lcErrorMsg + " : " + lcServerOutputFileName + DateTime.Now.ToString(), "SubBrokPosting.txt");
                                // The download counts as successful only when the returned text
                                // starts with "OK".
                                if (!string.IsNullOrWhiteSpace(lcErrorMsg) && lcErrorMsg.Substring(0, 2) == "OK")
                                {
                                    // If the file is not in the download folder after the
                                    // download, its name is blanked so the caller is not pointed
                                    // at a missing file.
                                    if (!System.IO.File.Exists(bllBase.getDownloadPath() + lcServerOutputFileName))
                                    {
                                        lcServerOutputFileName = string.Empty;
                                    }

                                    // The second file is downloaded only after the first one
                                    // succeeded, and a failure reported in gcErrormessage is
                                    // thrown into the catch block.
                                    ftpservertransfer.WebRequestput.Serverfiledownload("",
                                        lcServerProcFileName,
                                        "",
                                        bllBase.getDownloadPath() + lcServerProcFileName,
                                        loldclasslibrary);

                                    lcErrorMsg = loldclasslibrary.gcErrormessage;


                                    if (ErrorHelper.HasError(lcErrorMsg)) { throw new System.Exception(lcErrorMsg); }
                                }
                                else
                                {
                                    // A failed first download does not stop the method; it
                                    // continues with a blank output name and still commits.
                                    lcServerOutputFileName = string.Empty;
                                }


                                // Clears the error text so later checks on the shared library do
                                // not see a message from the download steps.
                                loldclasslibrary.gcErrormessage = "";

                                bllBase.WriteLog("fnExecuteProcedure", "Done : " + DateTime.Now.ToString(), "SubBrokPosting.txt");
                            }
                            break;
                    }
                }

                // Example result: "OK,out.txt,12,proc.txt"; with a failed download it becomes
                // "OK,,12,proc.txt", while the procedure file name is kept either way.
                lcRetval = "OK," + lcServerOutputFileName + "," + lnlcServerNRow.ToString() + "," + lcServerProcFileName;

                bllBase.WriteLog("fnExecuteProcedure", "Result : " + lcRetval + " : " + DateTime.Now.ToString(), "SubBrokPosting.txt");

                // Status rows of type EXEC_GET_DATAFIRM_QUALIFIER_insert are read from
                // tmp_posting_result, ordered by the first column, into the out table before the
                // commit.
                string lcImportStatusSql = string.Empty;
                lcImportStatusSql = "select * from tmp_posting_result";
                lcImportStatusSql += " where tdata_type ='EXEC_GET_DATAFIRM_QUALIFIER_insert'";
                lcImportStatusSql += " order by 1";

                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcImportStatusSql, loldclasslibrary.gcConn);

                int norw = loldclasslibrary.moDataadapter.Fill(tbltempJourImportStatus);

                // The table was created at the start of the method, so this check always passes
                // and the row count is always logged.
                if (tbltempJourImportStatus != null)
                {
                    bllBase.WriteLog("fnExecuteProcedure", "Import Status Rows : " + tbltempJourImportStatus.Rows.Count.ToString() + " : " + DateTime.Now.ToString(), "SubBrokPosting.txt");
                }

                // The commit happens only after the procedure, the downloads and the status read
                // have all succeeded.
                transref.Commit();

                return lcRetval;
            }

            catch (Exception Err)
            {
                string lcErrorMSG;

                // When HasError gives a message, that message is thrown before the rollback line
                // is reached; otherwise the transaction is rolled back if it was started and a
                // failure string is returned, so callers must test for the "OK," prefix.
                if (ErrorHelper.HasError(Err.Message, out lcErrorMSG))
                {
                    throw new System.Exception(lcErrorMSG);
                }

                if (transref != null) { transref.Rollback(); }

                return "Export Fail Process :" + Err.Message;
                                
            }
            finally
            {

                // Disposes the instance field cmd if it has been set; the commands created in this
                // method are local.
                if (cmd != null)

                    cmd.Dispose();

                // Kills the shared connection on every path, so any later use of this instance
                // depends on Initconnection running again.
                DBConnection.Kill(loldclasslibrary);
            }

        }

        /// <summary>
        /// Converts a cell value to double, returning 0 when the text does not parse, for example
        /// "12.5" gives 12.5 and "abc" gives 0; only a C# null reference is logged, and
        /// DBNull.Value becomes an empty string and returns 0 without a log line.
        /// </summary>
        private double validatetValue(object Value, string ErrorValue, int sRno)
        {
            if (Value == null)
            {
                bllBase.WriteLog("ETmpBillTypeTestCheckingValidation", sRno.ToString() + " : " + ErrorValue, "SubBrokPosting.txt");
            }

            double lcDecimalValue = 0;
            bool canConvertType = Double.TryParse(Convert.ToString(Value), out lcDecimalValue);

            return lcDecimalValue;
        }

        /// <summary>
        /// Reads the brokerage posting and sub-broker XML files, inserts the matching share rows
        /// into tmp_subbrok_post with array binding, runs the store procedures and returns the
        /// status table, with detail rows in the out table; on failure it sets gcErrormessage,
        /// closes the connection and returns null instead of throwing.
        /// </summary>
        public DataTable SaveSubBrokPosting(ldclasslibrary loldclasslibrary, int tnEntirebranch, string tcBranchcode, int tnRegisteredsubroker, string tcFilepath
            , string tcSubBrokerXmlFile, string tcBrokPostingxmlFile, int tnUseselectedSeries, double tnTdspercentage, string tcTdsperaccount
            , bool tlGlobaldtposting, DateTime tdStartdate, DateTime tdEnddate, int tnApplygst,
                                            string tcCgstAccountcode, string tcSgstAccountcode, string tcIgstAccountcode, string tcUgstAccountcode,
                                            out DataTable tblSubbroker)
        {
            StreamWriter tfilePointer = null;
            tblSubbroker = new DataTable();

            DataTable dtsubBrok = new DataTable();
            DataTable xxdtsubBrok = new DataTable();
            DataTable dtGenericResult = new DataTable();
            // This local cmd hides the instance field of the same name, and all commands below use
            // it on the library's connection.
            OracleCommand cmd = loldclasslibrary.gcConn.CreateCommand();
            OracleTransaction moTranact = null;

            // Declared outside the try block so the catch can report the sub-broker row being
            // processed when the failure happened.
            int xx = 0;
            try
            {
                // The checks run in this order: open connection, 64-bit process, then the
                // brokerage XML path is non-empty and exists, then the same for the sub-broker
                // XML; each failure sets gcErrormessage and returns null before any transaction
                // starts.
                if (!(loldclasslibrary.gcConn.State == ConnectionState.Open))
                {
                    loldclasslibrary.gcErrormessage = "Connection is not open";
                    return null;
                }

                // A 32-bit process on a 64-bit system is refused with a message and the connection
                // is closed.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {

                    loldclasslibrary.gcErrormessage = "Set platform target should be x64";


                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    return null;
                }

                if (string.IsNullOrEmpty(tcBrokPostingxmlFile))
                {
                    loldclasslibrary.gcErrormessage = "Brokerage Posting XMLfile is empty";

                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    return null;
                }

                if (!File.Exists(tcBrokPostingxmlFile))
                {
                    loldclasslibrary.gcErrormessage = "file path missing " + tcBrokPostingxmlFile.Trim() + " does not exists in local path";

                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    return null;
                }


                if (string.IsNullOrEmpty(tcSubBrokerXmlFile))
                {
                    loldclasslibrary.gcErrormessage = "Subbroker XMLfile is empty";

                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    return null;
                }

                if (!File.Exists(tcSubBrokerXmlFile))
                {
                    loldclasslibrary.gcErrormessage = "file path missing " + tcSubBrokerXmlFile.Trim() + " does not exists in local path";

                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    return null;
                }

               // Both files must contain the columns read below, such as fetch_job_date, tac_name
               // and tcl_c_index in each; a missing column raises an exception that the outer
               // catch turns into gcErrormessage.
               System.Data.XmlReadMode Val =   dtsubBrok.ReadXml(tcBrokPostingxmlFile);
               System.Data.XmlReadMode xxxVal = xxdtsubBrok.ReadXml(tcSubBrokerXmlFile);

                string lcdate = string.Empty;
                string lcfilenamesubbrok = string.Empty;
                string lcexchcode = string.Empty;
                string lcclosing = string.Empty;
                string lcPbType = string.Empty;
                int tnEntirebranchVal = -1;
                int tnEntirebranchtc_regusb = 1;

                List<string> tcBranchcodelist = new List<string>();
                List<string> tcBranchcodexxlist = new List<string>();
                List<int> tnEntirebranchlist = new List<int>();
                List<double> lcRland = new List<double>();
                List<double> lcRree = new List<double>();
                List<double> lcTCGST = new List<double>();
                List<double> lcTIGST = new List<double>();
                List<double> lcTSGST = new List<double>();
                List<double> lcTGross = new List<double>();
                List<double> lcVtservchrg = new List<double>();
                List<double> lcVServchrg = new List<double>();
                List<int> tnEntirebranchAnswer = new List<int>();

                // The transaction starts only after all input checks, so the early returns above
                // never leave one open.
                moTranact = loldclasslibrary.gcConn.BeginTransaction();

                cmd.Transaction = moTranact;

                // Loads existing status rows; besides seeding the result, this gives
                // dtGenericResult the columns fetch_job_date, TRECORDID, tcl_c_index and
                // TERRORMESSAGE that the NewRow calls below fill, found through the DataTable's
                // case-insensitive column lookup.
                string substitute = "select *";
                substitute += " from";
                substitute += " tmp_posting_result";
                substitute += " where tdata_type";
                substitute += " ='EXEC_GET_DATAFIRM_QUALIFIER_insert'";
                substitute += " ";

                loldclasslibrary.moDataadapter = new OracleDataAdapter(substitute, loldclasslibrary.gcConn);

                loldclasslibrary.moDataadapter.Fill(dtGenericResult);

                int i = 0;
                // Runs once per brokerage row, since the condition is the same as i < Count; with
                // an empty table no row runs and i stays 0.
                for (; !(i > dtsubBrok.Rows.Count - 1); i++)
                {

                    lcdate = Convert.ToString(dtsubBrok.Rows[i]["fetch_job_date"]);
                    lcexchcode = Convert.ToString(dtsubBrok.Rows[i]["tac_name"]);
                    lcfilenamesubbrok = Convert.ToString(dtsubBrok.Rows[i]["tcl_cp"]);
                    // tcl_c_index and tyear_flow must be integer-convertible; tyear_flow is read
                    // both as text and as an integer, and a non-numeric value throws into the
                    // outer catch.
                    tnEntirebranchVal = Convert.ToInt32(dtsubBrok.Rows[i]["tcl_c_index"]);
                    lcPbType = Convert.ToString(dtsubBrok.Rows[i]["tyear_flow"]);
                    tnEntirebranchtc_regusb = Convert.ToInt32(dtsubBrok.Rows[i]["tyear_flow"]);

                    // The lists are recreated for each brokerage row so the arrays bound below
                    // hold only that row's sub-broker matches.
                    tcBranchcodelist = new List<string>();
                    tcBranchcodexxlist = new List<string>();
                    tnEntirebranchlist = new List<int>();
                    lcRland = new List<double>();
                    lcRree = new List<double>();
                    lcTCGST = new List<double>();
                    lcTIGST = new List<double>();
                    lcTSGST = new List<double>();
                    lcTGross = new List<double>();
                    lcVtservchrg = new List<double>();
                    lcVServchrg = new List<double>();

                    tnEntirebranchAnswer = new List<int>();

                    // Fetching File from subbroker Brokerage
                    xx = 0;
                    // A sub-broker row matches when its fetch date and tac_name text and its index
                    // equal the brokerage row's; each match appends one value to each of the
                    // twelve lists, keeping them equal in length as array binding requires, so
                    // three matches give arrays of three elements and three inserts.
                    for (; !(xx > xxdtsubBrok.Rows.Count - 1); xx++)
                    {
                        if (lcdate == Convert.ToString(xxdtsubBrok.Rows[xx]["fetch_job_date"]) &&
                            lcexchcode == Convert.ToString(xxdtsubBrok.Rows[xx]["tac_name"]) &&
                            tnEntirebranchVal == Convert.ToInt32(xxdtsubBrok.Rows[xx]["tcl_c_index"])
                            )
                        {
                            tcBranchcodelist.Add(Convert.ToString(xxdtsubBrok.Rows[xx]["branch_code"]));
                            tcBranchcodexxlist.Add(Convert.ToString(xxdtsubBrok.Rows[xx]["tcl_post"]));
                            tnEntirebranchlist.Add(Convert.ToInt32(xxdtsubBrok.Rows[xx]["Value_sharing"]));
                            // Unparseable or empty amounts become 0 through validatetValue, while
                            // Value_sharing and Prorate_Eqtshare_Pro_rate use Convert.ToInt32 and
                            // throw on bad input.
                            lcRland.Add(validatetValue(xxdtsubBrok.Rows[xx]["Percentage_sharing"], "Percentage_sharing", xx));
                            lcRree.Add(validatetValue(xxdtsubBrok.Rows[xx]["Security_Deposit"], "Security_Deposit", xx));
                            lcTCGST.Add(validatetValue(xxdtsubBrok.Rows[xx]["cgst_amount"], "cgst_amount", xx));
                            lcTIGST.Add(validatetValue(xxdtsubBrok.Rows[xx]["igst_amount"], "igst_amount", xx));
                            lcTSGST.Add(validatetValue(xxdtsubBrok.Rows[xx]["sgst_amount"], "sgst_amount", xx));
                            lcTGross.Add(validatetValue(xxdtsubBrok.Rows[xx]["Rate_of_Share"], "Rate_of_Share", xx));
                            lcVtservchrg.Add(validatetValue(xxdtsubBrok.Rows[xx]["stax_rate"], "stax_rate", xx));
                            lcVServchrg.Add(validatetValue(xxdtsubBrok.Rows[xx]["Service_Fees"], "Service_Fees", xx));
                            tnEntirebranchAnswer.Add(Convert.ToInt32(xxdtsubBrok.Rows[xx]["Prorate_Eqtshare_Pro_rate"]));
                        }
                    }

                    // A brokerage row with no matching sub-broker rows gets no insert, no
                    // procedure call and no status row.
                    if (tcBranchcodelist.Count > 0)
                    {
                        // In global mode each matched element copies firm number and the key
                        // columns from at most one tmp_posting_srt_ctrl row with the same date,
                        // name, index and post value, and the rows accumulate in tmp_subbrok_post
                        // across brokerage rows; an element with no source row inserts nothing.
                        if (tlGlobaldtposting)
                        {
                            cmd.CommandText = "INSERT INTO tmp_subbrok_post (firm_number, fetch_job_date, tac_name, tcl_c_index, branch_code, tcl_post, value_sharing, ";
                            cmd.CommandText += "percentage_sharing, security_deposit, cgst_amount, igst_amount, sgst_amount, rate_of_share, stax_rate, service_fees, prorate_eqtshare_pro_rate) ";
                            cmd.CommandText += "SELECT firm_number, fetch_job_date, tac_name, tcl_c_index, :tbranch, :tcpost, :tvalue, :tBroksharp, :tRcsg, :tcgst, :tigst, :tsgst, :tRate, :tstaxrate, :tservfees, :tlprate FROM tmp_posting_srt_ctrl";
                            cmd.CommandText = cmd.CommandText + " WHERE fetch_job_date = :tjobdate AND tac_name = :tacname AND tcl_c_index = :tcindex AND tcl_post = :tcpost";
                            cmd.CommandText += " AND ROWNUM = 1";
                            cmd.CommandType = CommandType.Text;
                            cmd.Transaction = moTranact;

                            // Binding by name lets the SQL use :tcpost twice while it is bound
                            // once, and makes the order of the Add calls below irrelevant.
                            cmd.BindByName = true;
                            // Every bound array must have exactly this many elements, which is why
                            // the scalar keys below are repeated to the same length.
                            cmd.ArrayBindCount = tcBranchcodelist.Count;

                            cmd.Parameters.Clear();

                            OracleParameter tcBranchBrok = new OracleParameter("tbranch", OracleDbType.Char, 10, ParameterDirection.Input);
                            tcBranchBrok.Value = tcBranchcodelist.ToArray();
                            cmd.Parameters.Add(tcBranchBrok);
                            OracleParameter tcpostBrok = new OracleParameter("tcpost", OracleDbType.Char, 4, ParameterDirection.Input);
                            tcpostBrok.Value = tcBranchcodexxlist.ToArray();
                            cmd.Parameters.Add(tcpostBrok);
                            OracleParameter tnValueBrok = new OracleParameter("tvalue", OracleDbType.NChar, 14, ParameterDirection.Input);
                            tnValueBrok.Value = tnEntirebranchlist.ToArray();
                            cmd.Parameters.Add(tnValueBrok);
                            OracleParameter tcBrokershareperiod = new OracleParameter("tBroksharp", OracleDbType.Double, 14, ParameterDirection.Input);
                            tcBrokershareperiod.Value = lcRland.ToArray();
                            cmd.Parameters.Add(tcBrokershareperiod);
                            OracleParameter tcRcsgperiod = new OracleParameter("tRcsg", OracleDbType.Double, 14, ParameterDirection.Input);
                            tcRcsgperiod.Value = lcRree.ToArray();
                            cmd.Parameters.Add(tcRcsgperiod);
                            OracleParameter tcCgstBrokchargeperiod = new OracleParameter("tcgst", OracleDbType.Double, 14, ParameterDirection.Input);
                            tcCgstBrokchargeperiod.Value = lcTCGST.ToArray();
                            cmd.Parameters.Add(tcCgstBrokchargeperiod);
                            OracleParameter tcIgstBrokchargeperiod = new OracleParameter("tigst", OracleDbType.Double, 14, ParameterDirection.Input);
                            tcIgstBrokchargeperiod.Value = lcTIGST.ToArray();
                            cmd.Parameters.Add(tcIgstBrokchargeperiod);
                            OracleParameter tcSgstBrokchargeperiod = new OracleParameter("tsgst", OracleDbType.Double, 14, ParameterDirection.Input);
                            tcSgstBrokchargeperiod.Value = lcTSGST.ToArray();
                            cmd.Parameters.Add(tcSgstBrokchargeperiod);
                            OracleParameter tcRateBrokchargeperiod = new OracleParameter("tRate", OracleDbType.Double, 14, ParameterDirection.Input);
                            tcRateBrokchargeperiod.Value = lcTGross.ToArray();
                            cmd.Parameters.Add(tcRateBrokchargeperiod);
                            OracleParameter tcTaxBrokchargeperiod = new OracleParameter("tstaxrate", OracleDbType.Double, 14, ParameterDirection.Input);
                            tcTaxBrokchargeperiod.Value = lcVtservchrg.ToArray();
                            cmd.Parameters.Add(tcTaxBrokchargeperiod);
                            OracleParameter tcServFeesBrokchargeperiod = new OracleParameter("tservfees", OracleDbType.Double, 14, ParameterDirection.Input);
                            tcServFeesBrokchargeperiod.Value = lcVServchrg.ToArray();
                            cmd.Parameters.Add(tcServFeesBrokchargeperiod);
                            OracleParameter tlProratePeriod = new OracleParameter("tlprate", OracleDbType.NChar, 1, ParameterDirection.Input);
                            tlProratePeriod.Value = tnEntirebranchAnswer.ToArray();
                            cmd.Parameters.Add(tlProratePeriod);

                            // Date, name and index are the same for every element, so
                            // Enumerable.Repeat turns them into arrays of the bind count.
                            OracleParameter tcJobdate = new OracleParameter("tjobdate", OracleDbType.Char, ParameterDirection.Input);
                            tcJobdate.Value = Enumerable.Repeat(lcdate, tcBranchcodelist.Count).ToArray();
                            cmd.Parameters.Add(tcJobdate);
                            OracleParameter tcAcname = new OracleParameter("tacname", OracleDbType.Char, ParameterDirection.Input);
                            tcAcname.Value = Enumerable.Repeat(lcexchcode, tcBranchcodelist.Count).ToArray();
                            cmd.Parameters.Add(tcAcname);
                            OracleParameter tnCindex = new OracleParameter("tcindex", OracleDbType.Int32, ParameterDirection.Input);
                            tnCindex.Value = Enumerable.Repeat(tnEntirebranchVal, tcBranchcodelist.Count).ToArray();
                            cmd.Parameters.Add(tnCindex);

                            int iRowCount1 = cmd.ExecuteNonQuery();
                        }
                        else
                        {
                            // In non-global mode every row is deleted from tmp_subbrok_post before
                            // each brokerage row's inserts, so the table holds only the current
                            // row's shares when SP_POST_SURE_TRAN_STORE runs next.
                            cmd.CommandText = "DELETE FROM tmp_subbrok_post";
                            cmd.CommandType = CommandType.Text;
                            cmd.Transaction = moTranact;
                            cmd.BindByName = true;
                            // A plain statement without arrays runs once with an ArrayBindCount of
                            // 1.
                            cmd.ArrayBindCount = 1;
                            cmd.Parameters.Clear();

                            int iDeleteCount = cmd.ExecuteNonQuery();

                            cmd.CommandText = "INSERT INTO tmp_subbrok_post (firm_number, fetch_job_date, tac_name, tcl_c_index, branch_code, tcl_post, value_sharing, ";
                            cmd.CommandText += "percentage_sharing, security_deposit, cgst_amount, igst_amount, sgst_amount, rate_of_share, stax_rate, service_fees, prorate_eqtshare_pro_rate) ";
                            cmd.CommandText += "SELECT firm_number, fetch_job_date, tac_name, tcl_c_index, :tbranch, :tcpost, :tvalue, :tBroksharp, :tRcsg, :tcgst, :tigst, :tsgst, :tRate, :tstaxrate, :tservfees, :tlprate FROM tmp_posting_srt_ctrl";
                            // The non-global insert selects its source row by post value alone,
                            // taking at most one row per element.
                            cmd.CommandText += " WHERE tcl_post = :tcpost";
                            cmd.CommandText += " AND ROWNUM = 1";
                            cmd.CommandType = CommandType.Text;
                            cmd.Transaction = moTranact;
                            cmd.BindByName = true;
                            cmd.ArrayBindCount = tcBranchcodelist.Count;

                            cmd.Parameters.Clear();

                            OracleParameter tcBranchBrok = new OracleParameter("tbranch", OracleDbType.Char, 10, ParameterDirection.Input);
                            tcBranchBrok.Value = tcBranchcodelist.ToArray();
                            cmd.Parameters.Add(tcBranchBrok);
                            OracleParameter tcpostBrok = new OracleParameter("tcpost", OracleDbType.Char, 4, ParameterDirection.Input);
                            tcpostBrok.Value = tcBranchcodexxlist.ToArray();
                            cmd.Parameters.Add(tcpostBrok);
                            OracleParameter tnValueBrok = new OracleParameter("tvalue", OracleDbType.NChar, 14, ParameterDirection.Input);
                            tnValueBrok.Value = tnEntirebranchlist.ToArray();
                            cmd.Parameters.Add(tnValueBrok);
                            OracleParameter tcBrokershareperiod = new OracleParameter("tBroksharp", OracleDbType.Double, 14, ParameterDirection.Input);
                            tcBrokershareperiod.Value = lcRland.ToArray();
                            cmd.Parameters.Add(tcBrokershareperiod);
                            OracleParameter tcRcsgperiod = new OracleParameter("tRcsg", OracleDbType.Double, 14, ParameterDirection.Input);
                            tcRcsgperiod.Value = lcRree.ToArray();
                            cmd.Parameters.Add(tcRcsgperiod);
                            OracleParameter tcCgstBrokchargeperiod = new OracleParameter("tcgst", OracleDbType.Double, 14, ParameterDirection.Input);
                            tcCgstBrokchargeperiod.Value = lcTCGST.ToArray();
                            cmd.Parameters.Add(tcCgstBrokchargeperiod);
                            OracleParameter tcIgstBrokchargeperiod = new OracleParameter("tigst", OracleDbType.Double, 14, ParameterDirection.Input);
                            tcIgstBrokchargeperiod.Value = lcTIGST.ToArray();
                            cmd.Parameters.Add(tcIgstBrokchargeperiod);
                            OracleParameter tcSgstBrokchargeperiod = new OracleParameter("tsgst", OracleDbType.Double, 14, ParameterDirection.Input);
                            tcSgstBrokchargeperiod.Value = lcTSGST.ToArray();
                            cmd.Parameters.Add(tcSgstBrokchargeperiod);
                            OracleParameter tcRateBrokchargeperiod = new OracleParameter("tRate", OracleDbType.Double, 14, ParameterDirection.Input);
                            tcRateBrokchargeperiod.Value = lcTGross.ToArray();
                            cmd.Parameters.Add(tcRateBrokchargeperiod);
                            OracleParameter tcTaxBrokchargeperiod = new OracleParameter("tstaxrate", OracleDbType.Double, 14, ParameterDirection.Input);
                            tcTaxBrokchargeperiod.Value = lcVtservchrg.ToArray();
                            cmd.Parameters.Add(tcTaxBrokchargeperiod);
                            OracleParameter tcServFeesBrokchargeperiod = new OracleParameter("tservfees", OracleDbType.Double, 14, ParameterDirection.Input);
                            tcServFeesBrokchargeperiod.Value = lcVServchrg.ToArray();
                            cmd.Parameters.Add(tcServFeesBrokchargeperiod);
                            OracleParameter tlProratePeriod = new OracleParameter("tlprate", OracleDbType.NChar, 1, ParameterDirection.Input);
                            tlProratePeriod.Value = tnEntirebranchAnswer.ToArray();
                            cmd.Parameters.Add(tlProratePeriod);

                            int iRowCount2 = cmd.ExecuteNonQuery();
                        }

                        // In non-global mode the store procedure runs once per brokerage row; a
                        // failure is caught here and recorded as a status row, and the loop
                        // carries on inside the same transaction.
                        if (!tlGlobaldtposting)
                        {
                            try
                            {
                                cmd.Parameters.Clear();

                                cmd.CommandText = @"SP_POST_SURE_TRAN_STORE";

                                cmd.CommandType = CommandType.StoredProcedure;

                                cmd.Connection = loldclasslibrary.gcConn;

                                cmd.Transaction = moTranact;

                                // Array binding is switched off and positional binding restored,
                                // so the 29 parameters must be added in the procedure's declared
                                // order.
                                cmd.ArrayBindCount = 0;

                                cmd.BindByName = false;

                                OracleParameter oFirmnumber = new OracleParameter("tcFirmnumber", OracleDbType.Char);
                                OracleParameter oFinancialyear = new OracleParameter("tcFinancialyear", OracleDbType.Char);
                                OracleParameter tcClientpost = new OracleParameter("tcClientpost", OracleDbType.Char);
                                OracleParameter tcRowId = new OracleParameter("tcRowId", OracleDbType.Char);
                                OracleParameter tcdoc_no = new OracleParameter("tcdoc_no", OracleDbType.Char);
                                OracleParameter tndoc_type = new OracleParameter("tndoc_type", OracleDbType.NChar);
                                OracleParameter tdVoucher_Date = new OracleParameter("tdVoucher_Date", OracleDbType.Date);
                                OracleParameter tcEntirebranch = new OracleParameter("tcEntirebranch", OracleDbType.NChar);
                                OracleParameter tcBranchcodeParam = new OracleParameter("tcBranchcode", OracleDbType.Char);
                                OracleParameter tnYearflow = new OracleParameter("tnYearflow", OracleDbType.Char);
                                OracleParameter tnYearflowno = new OracleParameter("tnYearflowno", OracleDbType.NChar);
                                OracleParameter tdtposting = new OracleParameter("tdtposting", OracleDbType.Date);
                                OracleParameter tcbankcode = new OracleParameter("tcbankcode", OracleDbType.Char);
                                OracleParameter tcPostingType = new OracleParameter("tcPostingType", OracleDbType.Char);
                                OracleParameter tc_type_dp = new OracleParameter("tc_type_dp", OracleDbType.Char);
                                OracleParameter tnSubbrokers = new OracleParameter("tnSubbrokers", OracleDbType.Char);
                                OracleParameter tcServiceItem = new OracleParameter("tcServiceItem", OracleDbType.Char);
                                OracleParameter tcTaxCode = new OracleParameter("tcTaxCode", OracleDbType.Char);
                                OracleParameter tcCaioCode = new OracleParameter("tcCaioCode", OracleDbType.Char);
                                OracleParameter tcBillRaising = new OracleParameter("tcBillRaising", OracleDbType.Char);
                                OracleParameter tnUseselectedseries = new OracleParameter("tnUseselectedseries", OracleDbType.NChar);
                                OracleParameter tnRegisteredsubrokerParam = new OracleParameter("tnRegisteredsubroker", OracleDbType.NChar);
                                OracleParameter tnTdspercentageParam = new OracleParameter("tnTdspercentage", OracleDbType.Double, 14, ParameterDirection.Input);
                                OracleParameter tcTdspercentage = new OracleParameter("tcTdspercentage", OracleDbType.Char, 10, ParameterDirection.Input);
                                OracleParameter tcCgstAccountcodeParam = new OracleParameter("tcCgstAccountcode", OracleDbType.Char, 10, ParameterDirection.Input);
                                OracleParameter tcSgstAccountcodeParam = new OracleParameter("tcSgstAccountcode", OracleDbType.Char, 10, ParameterDirection.Input);
                                OracleParameter tcIgstAccountcodeParam = new OracleParameter("tcIgstAccountcode", OracleDbType.Char, 10, ParameterDirection.Input);
                                OracleParameter tcUgstAccountcodeParam = new OracleParameter("tcUgstAccountcode", OracleDbType.Char, 10, ParameterDirection.Input);
                                OracleParameter tnApplygstParam = new OracleParameter("tnApplygst", OracleDbType.Double, 14, ParameterDirection.Input);

                                cmd.Parameters.Add(oFirmnumber).Value = loldclasslibrary.gcFirmnumber;
                                cmd.Parameters.Add(oFinancialyear).Value = loldclasslibrary.gcFinancialyear;
                                // Values are matched by position, not by name: the fetch date goes
                                // in as tcClientpost, tcl_cp as tcRowId, tac_name as tcdoc_no and
                                // the index as tndoc_type.
                                cmd.Parameters.Add(tcClientpost).Value = lcdate;
                                cmd.Parameters.Add(tcRowId).Value = lcfilenamesubbrok;
                                cmd.Parameters.Add(tcdoc_no).Value = lcexchcode;
                                cmd.Parameters.Add(tndoc_type).Value = tnEntirebranchVal;
                                cmd.Parameters.Add(tdVoucher_Date).Value = Convert.ToDateTime(dtsubBrok.Rows[i]["tcl_doc_date"]);
                                cmd.Parameters.Add(tcEntirebranch).Value = tnEntirebranch;
                                // A blank branch code, like the blank row fields further down, is
                                // replaced by the literal EXEC_GET_POSTINGFIRM_QUALIFIER before it
                                // is sent.
                                cmd.Parameters.Add(tcBranchcodeParam).Value = tcBranchcode.Trim() == "" ? "EXEC_GET_POSTINGFIRM_QUALIFIER" : tcBranchcode;
                                cmd.Parameters.Add(tnYearflow).Value = lcPbType;
                                cmd.Parameters.Add(tnYearflowno).Value = tnEntirebranchtc_regusb;
                                cmd.Parameters.Add(tdtposting).Value = Convert.ToDateTime(dtsubBrok.Rows[i]["tdt_post"]);
                                cmd.Parameters.Add(tcbankcode).Value = Convert.ToString(dtsubBrok.Rows[i]["tac_brok"]);
                                cmd.Parameters.Add(tcPostingType).Value = Convert.ToString(dtsubBrok.Rows[i]["ttype_pos"]).Trim() == "" ? "EXEC_GET_POSTINGFIRM_QUALIFIER" : Convert.ToString(dtsubBrok.Rows[i]["ttype_pos"]).Trim();
                                cmd.Parameters.Add(tc_type_dp).Value = Convert.ToString(dtsubBrok.Rows[i]["ttype_dp"]).Trim() == "" ? "EXEC_GET_POSTINGFIRM_QUALIFIER" : Convert.ToString(dtsubBrok.Rows[i]["ttype_dp"]).Trim();
                                cmd.Parameters.Add(tnSubbrokers).Value = Convert.ToString(dtsubBrok.Rows[i]["tcl_tn_lvl2"]).Trim() == "" ? "EXEC_GET_POSTINGFIRM_QUALIFIER" : Convert.ToString(dtsubBrok.Rows[i]["tcl_tn_lvl2"]).Trim();
                                // The service item is passed as read from the row, without the
                                // blank substitution the neighbouring fields get.
                                cmd.Parameters.Add(tcServiceItem).Value = Convert.ToString(dtsubBrok.Rows[i]["service_taxable_item_used"]);
                                cmd.Parameters.Add(tcTaxCode).Value = Convert.ToString(dtsubBrok.Rows[i]["taxx_code"]).Trim() == "" ? "EXEC_GET_POSTINGFIRM_QUALIFIER" : Convert.ToString(dtsubBrok.Rows[i]["taxx_code"]).Trim();
                                cmd.Parameters.Add(tcCaioCode).Value = Convert.ToString(dtsubBrok.Rows[i]["tcaio_code"]).Trim() == "" ? "EXEC_GET_POSTINGFIRM_QUALIFIER" : Convert.ToString(dtsubBrok.Rows[i]["tcaio_code"]).Trim();
                                cmd.Parameters.Add(tcBillRaising).Value = Convert.ToString(dtsubBrok.Rows[i]["bill_raising"]).Trim() == "" ? "EXEC_GET_POSTINGFIRM_QUALIFIER" : Convert.ToString(dtsubBrok.Rows[i]["bill_raising"]).Trim();
                                cmd.Parameters.Add(tnUseselectedseries).Value = tnUseselectedSeries;
                                cmd.Parameters.Add(tnRegisteredsubrokerParam).Value = tnRegisteredsubroker;
                                cmd.Parameters.Add(tnTdspercentageParam).Value = tnTdspercentage;
                                cmd.Parameters.Add(tcTdspercentage).Value = tcTdsperaccount;
                                cmd.Parameters.Add(tcCgstAccountcodeParam).Value = tcCgstAccountcode;
                                cmd.Parameters.Add(tcSgstAccountcodeParam).Value = tcSgstAccountcode;
                                cmd.Parameters.Add(tcIgstAccountcodeParam).Value = tcIgstAccountcode;
                                cmd.Parameters.Add(tcUgstAccountcodeParam).Value = tcUgstAccountcode;
                                cmd.Parameters.Add(tnApplygstParam).Value = tnApplygst;

                                int iRowCount = cmd.ExecuteNonQuery();

                                // A successful call adds a row marked POSTED with the date,
                                // tac_name and index of the brokerage row.
                                DataRow drNew = dtGenericResult.NewRow();

                                drNew["fetch_job_date"] = lcdate;
                                drNew["TRECORDID"] = lcexchcode;
                                drNew["tcl_c_index"] = tnEntirebranchVal;
                                drNew["TERRORMESSAGE"] = "POSTED";

                                dtGenericResult.Rows.Add(drNew);
                            }
                            catch (Exception Ers)
                            {
                                // The failure row carries the procedure's error message in
                                // TERRORMESSAGE in place of POSTED.
                                DataRow drLog = dtGenericResult.NewRow();

                                drLog["fetch_job_date"] = lcdate;
                                drLog["TRECORDID"] = lcexchcode;
                                drLog["tcl_c_index"] = tnEntirebranchVal;
                                drLog["TERRORMESSAGE"] = Ers.Message;

                                dtGenericResult.Rows.Add(drLog);
                            }
                        }
                    }
                }
                // Global mode makes one procedure call after the loop, and only when brokerage
                // rows exist; since the loop leaves i equal to the row count, i - 1 is the last
                // row, so with three rows the values come from row 2, as do lcPbType and the other
                // loop variables.
                if (tlGlobaldtposting && dtsubBrok.Rows.Count!=0)
                {
                    try
                    {
                        cmd.Parameters.Clear();

                        cmd.CommandText = @"SP_POST_SURE_GLOBAL_TRAN_STORE";

                        cmd.CommandType = CommandType.StoredProcedure;

                        cmd.Connection = loldclasslibrary.gcConn;

                        cmd.Transaction = moTranact;

                        cmd.ArrayBindCount = 0;

                        // Positional binding again: only the order of the 26 Add calls counts, so
                        // the year-flow number added before the dates here is in its place by the
                        // Add order, not by where it is declared.
                        cmd.BindByName = false;

                        OracleParameter oFirmnumber = new OracleParameter("tcFirmnumber", OracleDbType.Char);
                        OracleParameter oFinancialyear = new OracleParameter("tcFinancialyear", OracleDbType.Char);
                        OracleParameter tcEntirebranch = new OracleParameter("tcEntirebranch", OracleDbType.NChar);
                        OracleParameter tcBranchcodeParam = new OracleParameter("tcBranchcode", OracleDbType.Char);
                        OracleParameter tnYearflow = new OracleParameter("tnYearflow", OracleDbType.Char);
                        OracleParameter tdStartdateParam = new OracleParameter("tdVoucher_Date", OracleDbType.Date);
                        OracleParameter tdEnddateParam = new OracleParameter("tdEnddate", OracleDbType.Date);
                        OracleParameter tnYearflowno = new OracleParameter("tnYearflowno", OracleDbType.NChar);
                        OracleParameter tdtposting = new OracleParameter("tdtposting", OracleDbType.Date);
                        OracleParameter tcbankcode = new OracleParameter("tcbankcode", OracleDbType.Char);
                        OracleParameter tcPostingType = new OracleParameter("tcPostingType", OracleDbType.Char);
                        OracleParameter tc_type_dp = new OracleParameter("tc_type_dp", OracleDbType.Char);
                        OracleParameter tnSubbrokers = new OracleParameter("tnSubbrokers", OracleDbType.Char);
                        OracleParameter tcServiceItem = new OracleParameter("tcServiceItem", OracleDbType.Char);
                        OracleParameter tcTaxCode = new OracleParameter("tcTaxCode", OracleDbType.Char);
                        OracleParameter tcCaioCode = new OracleParameter("tcCaioCode", OracleDbType.Char);
                        OracleParameter tcBillRaising = new OracleParameter("tcBillRaising", OracleDbType.Char);
                        OracleParameter tnUseselectedseries = new OracleParameter("tnUseselectedseries", OracleDbType.NChar);
                        OracleParameter tnRegisteredsubrokerParam = new OracleParameter("tnRegisteredsubroker", OracleDbType.NChar);
                        OracleParameter tnTdspercentageParam = new OracleParameter("tnTdspercentage", OracleDbType.Double, 14, ParameterDirection.Input);
                        OracleParameter tcTdsPercentage = new OracleParameter("tcTdsPercentage", OracleDbType.Char, 10, ParameterDirection.Input);
                        OracleParameter tcCgstAccountCode = new OracleParameter("tcCgstAccountCode", OracleDbType.Char, 10, ParameterDirection.Input);
                        OracleParameter tcSgstAccountCode = new OracleParameter("tcSgstAccountCode", OracleDbType.Char, 10, ParameterDirection.Input);
                        OracleParameter tcIgstAccountCode = new OracleParameter("tcIgstAccountCode", OracleDbType.Char, 10, ParameterDirection.Input);
                        OracleParameter tcUgstAccountCode = new OracleParameter("tcUgstAccountCode", OracleDbType.Char, 10, ParameterDirection.Input);
                        OracleParameter tnApplygstParam = new OracleParameter("tnApplygst", OracleDbType.Double, 14, ParameterDirection.Input);

                        cmd.Parameters.Add(oFirmnumber).Value = loldclasslibrary.gcFirmnumber;
                        cmd.Parameters.Add(oFinancialyear).Value = loldclasslibrary.gcFinancialyear;
                        cmd.Parameters.Add(tcEntirebranch).Value = tnEntirebranch;
                        cmd.Parameters.Add(tcBranchcodeParam).Value = tcBranchcode.Trim() == "" ? "EXEC_GET_POSTINGFIRM_QUALIFIER" : tcBranchcode;
                        cmd.Parameters.Add(tnYearflow).Value = lcPbType;
                        cmd.Parameters.Add(tnYearflowno).Value = tnEntirebranchtc_regusb;
                        cmd.Parameters.Add(tdStartdateParam).Value = tdStartdate;
                        cmd.Parameters.Add(tdEnddateParam).Value = tdEnddate;
                        cmd.Parameters.Add(tdtposting).Value = Convert.ToDateTime(dtsubBrok.Rows[i - 1]["tdt_post"]);
                        cmd.Parameters.Add(tcbankcode).Value = Convert.ToString(dtsubBrok.Rows[i - 1]["tac_brok"]);
                        cmd.Parameters.Add(tcPostingType).Value = Convert.ToString(dtsubBrok.Rows[i - 1]["ttype_pos"]).Trim() == "" ? "EXEC_GET_POSTINGFIRM_QUALIFIER" : Convert.ToString(dtsubBrok.Rows[i - 1]["ttype_pos"]).Trim();
                        cmd.Parameters.Add(tc_type_dp).Value = Convert.ToString(dtsubBrok.Rows[i - 1]["ttype_dp"]).Trim() == "" ? "EXEC_GET_POSTINGFIRM_QUALIFIER" : Convert.ToString(dtsubBrok.Rows[i - 1]["ttype_dp"]).Trim();
                        cmd.Parameters.Add(tnSubbrokers).Value = Convert.ToString(dtsubBrok.Rows[i - 1]["tcl_tn_lvl2"]).Trim() == "" ? "EXEC_GET_POSTINGFIRM_QUALIFIER" : Convert.ToString(dtsubBrok.Rows[i - 1]["tcl_tn_lvl2"]).Trim();
                        cmd.Parameters.Add(tcServiceItem).Value = Convert.ToString(dtsubBrok.Rows[i - 1]["service_taxable_item_used"]);
                        cmd.Parameters.Add(tcTaxCode).Value = Convert.ToString(dtsubBrok.Rows[i - 1]["taxx_code"]).Trim() == "" ? "EXEC_GET_POSTINGFIRM_QUALIFIER" : Convert.ToString(dtsubBrok.Rows[i - 1]["taxx_code"]).Trim();
                        cmd.Parameters.Add(tcCaioCode).Value = Convert.ToString(dtsubBrok.Rows[i - 1]["tcaio_code"]).Trim() == "" ? "EXEC_GET_POSTINGFIRM_QUALIFIER" : Convert.ToString(dtsubBrok.Rows[i - 1]["tcaio_code"]).Trim();
                        cmd.Parameters.Add(tcBillRaising).Value = Convert.ToString(dtsubBrok.Rows[i - 1]["bill_raising"]).Trim() == "" ? "EXEC_GET_POSTINGFIRM_QUALIFIER" : Convert.ToString(dtsubBrok.Rows[i - 1]["bill_raising"]).Trim();
                        cmd.Parameters.Add(tnUseselectedseries).Value = tnUseselectedSeries;
                        cmd.Parameters.Add(tnRegisteredsubrokerParam).Value = tnRegisteredsubroker;
                        cmd.Parameters.Add(tnTdspercentageParam).Value = tnTdspercentage;
                        cmd.Parameters.Add(tcTdsPercentage).Value = tcTdsperaccount;
                        cmd.Parameters.Add(tcCgstAccountCode).Value = tcCgstAccountcode;
                        cmd.Parameters.Add(tcSgstAccountCode).Value = tcSgstAccountcode;
                        cmd.Parameters.Add(tcIgstAccountCode).Value = tcIgstAccountcode;
                        cmd.Parameters.Add(tcUgstAccountCode).Value = tcUgstAccountcode;
                        cmd.Parameters.Add(tnApplygstParam).Value = tnApplygst;

                        // No POSTED status row is added when this call succeeds.
                        int iRowCount = cmd.ExecuteNonQuery();
                    }
                    catch (Exception Err)
                    {
                        // A failure is recorded with the last brokerage row's keys and does not
                        // roll back the transaction.
                        DataRow drLog = dtGenericResult.NewRow();

                        drLog["fetch_job_date"] = lcdate;
                        drLog["TRECORDID"] = lcexchcode;
                        drLog["tcl_c_index"] = tnEntirebranchVal;
                        drLog["TERRORMESSAGE"] = Err.Message;

                        dtGenericResult.Rows.Add(drLog);
                    }
                }

                // The detail query sums gross, tax and net amounts per group, joined to year-flow
                // rows on index and post with a rec_date on the same day, and binds the firm
                // number twice in placeholder order.
                substitute = "select fetch_job_date, ";
                substitute += "tcl_post tcl_rowid, ";
                substitute += "CASE WHEN tdr_cr ='D' THEN tentry_total_am_aftertax ELSE 0 END tcl_am_rest, ";
                substitute += "trim(ttrantype_description) tcl_reason, ";
                substitute += "'J' tcl_doc_type, ";
                substitute += "'' tcl_doc_nmbr, ";
                substitute += "trandate tcl_doc_date, ";
                substitute += "tcl_c_index, ";
                substitute += "sum(entry_total_am) tcl_am_gross, ";
                substitute += "sum(tot_tax) tcl_am_tot_tax1, ";
                substitute += "0 tcl_am_tot_tax2, ";
                substitute += "sum(entry_total_am_aftertax) tcl_am_net, ";
                substitute += "0 tcl_am_srv_tax, ";
                substitute += "tacct_cd_from tcl_vno, ";
                substitute += "'' tcl_dr_cr, ";
                substitute += "sycf_rec_date rec_date, ";
                substitute += "'' tline_claimable_servtax_target, ";
                substitute += "'' toption_buySell, ";
                substitute += "'' tversion_reference, ";
                substitute += "'N' tserviceable_type, ";
                substitute += "tbranch_cd, ";
                substitute += "'N' tDp_Customer_Code, ";
                substitute += "'' tCmbms_user, '' tpos_user, '' tsource_oftransaction, '' tbank_code, ";
                substitute += "'' trefno1, '' trefno1_code, '' tref_chq_dep_desc, '' ttrdno, ";
                substitute += "entry_status, error_reason_id, result_docnmbr, ";
                substitute += "tbillRaisingFromGroup, '' ttaxable, '' tsrvc_item_used, ";
                substitute += "tcompany_flow, '' tCustomer_Type_PanNo, download_ctrl, ";
                substitute += "trandate from tmp_posting_srt_ctrl sucv, sure_contract_year_flow scyf";
                substitute = substitute + " where sucv.firm_number = :tcFirmnumber";
                substitute = substitute + " and scyf.firm_number = :tcYearflowFirm";
                substitute += " and sycf_c_index = tcl_c_index and sycf_post = tcl_post ";
                substitute += " and trunc(sucv.rec_date) = trunc(scyf.sycf_rec_date) ";
                substitute += " group by ";
                substitute += " fetch_job_date, tcl_c_index, tcl_post, ";
                substitute += " trandate, tbranch_cd, tacct_cd_from, ";
                substitute += " ttrantype_description, tdr_cr, tentry_total_am_aftertax, ";
                substitute += " entry_status, error_reason_id, result_docnmbr, ";
                substitute += " tbillRaisingFromGroup, tcompany_flow, ";
                substitute += " sycf_rec_date, ";
                substitute += " download_ctrl ";
                substitute += " order by tcl_c_index";

                loldclasslibrary.moDataadapter = new OracleDataAdapter(substitute, loldclasslibrary.gcConn);
                addBindValues(loldclasslibrary.moDataadapter.SelectCommand, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcFirmnumber);

                // The detail rows are read inside the transaction before the commit, so they
                // include this run's inserts and procedure work.
                int iResultCount = loldclasslibrary.moDataadapter.Fill(tblSubbroker);

                // Everything from the inserts to the procedure calls is committed together here.
                moTranact.Commit();

                return dtGenericResult;
            }
            catch (Exception Err)
            {
                int loLinenumber = 0;
                // The whole run is rolled back, including share rows inserted and procedure calls
                // already made for earlier brokerage rows.
                if (moTranact != null) moTranact.Rollback();

                // When the stack trace has line information, the text after the first ":line " is
                // converted and used as the line number in the message.
                if (Regex.IsMatch(Err.StackTrace, @":line\s\d"))
                {
                    if (Regex.Match(Err.StackTrace, @":line\s\d").Index > 0)
                    {
                        loLinenumber = Convert.ToInt32(Err.StackTrace.Substring(Err.StackTrace.IndexOf(":line", 0) + 6));
                    }
                }
                // Sub-broker row details are added only while xx still points inside the
                // sub-broker table; once the inner loop finishes xx equals the row count, so a
                // failure in a later step gives only the message, method name and line.
                loldclasslibrary.gcErrormessage = "dalSubBroker-5:"
                             + (xx < xxdtsubBrok.Rows.Count ? xx.ToString() + " : "
                             + Convert.ToString(xxdtsubBrok.Rows[xx]["branch_code"]) + "\n"
                             + Convert.ToString(xxdtsubBrok.Rows[xx]["fetch_job_date"]) + "\n"
                             + Convert.ToString(xxdtsubBrok.Rows[xx]["tac_name"]) + "\n"
                             + Convert.ToInt32(xxdtsubBrok.Rows[xx]["tcl_c_index"]).ToString() : "")
                             + Err.Message + System.Environment.NewLine +
                             "Module/Function : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " At Line " + loLinenumber.ToString();
                // The error is logged with method name, stack trace, message, firm and user before
                // the connection is closed.
                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, Err.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, "");

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                // Callers detect failure by the null return and read the reason from
                // gcErrormessage.
                return null;
            }
        }



    }




    
}
