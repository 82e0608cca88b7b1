/*
 * Wraps the global margin reporting library for one user, with loLdlibrary as the shared instance
 * that every call receives and whose gcErrormessage is checked afterwards. Margin stores its
 * margin DataSet, schema included, as a Guid-named XML file in a Temp folder under the application
 * base directory. globalposmargincalc and marginexport read such a file, copy single tables such
 * as MTMREPORT and the per-exchange margin tables into new Temp files for the library, then write
 * the updated set back to the same path. globalmarginsave expects the MTMREPORT and waterfall
 * tables that globalposmargincalc stores, so it follows that call. Each margin method passes
 * loLdlibrary to DBConnection.Kill in a finally block.
 */
#region USING ...

using DAL;
using System;
using System.Data;
using System.Data.Common;
using System.Xml.Serialization;
using System.Globalization;
using globalmarginreporting;
#endregion

namespace DAL
{
	///  <summary>
    /// To Fetch   Global Marginmoney Report
	///  </summary>
    public partial class dalMarginMoney : DalDispose
    {
        private string gcConnectstring;
        /// <summary>
        /// Created in the constructor and passed to every library call. The methods read its
        /// gcErrormessage after each call to decide whether to throw.
        /// </summary>
        private Ldcommon.ldclasslibrary loLdlibrary= null;
        private Model.modUser loCurrUser = null;
        private bool lbOpenAcclibrary = true;
        
        /// <summary>
        /// CTOR to intializze the Connection String.
        /// </summary>
        public dalMarginMoney(Model.modUser currUser)
        {
            //Used to Initialise the System.
            loLdlibrary = new Ldcommon.ldclasslibrary();
            loCurrUser = currUser;
            // Initconnection receives the same instance that the methods later pass to the
            // library, so construction has to finish before any method runs.
            String loErr =DBConnection.Initconnection(currUser, loLdlibrary, "");
        }

        /// <summary>
        /// To Fetch Global Margin money report details
        /// </summary>
        /// <returns> DataSet </returns> 
        
        
        public DataSet Margin(string tdTransactiondate, int tnDatasessionid,string tcBackend,int tnEntireclients, out string NcdxHeader, out string tcXmlmarginfile, out string Icexheader, out string NmceHeader, string tcMarginxmlfile, int tnCommonfileformat)
        {

            // The library objects are created before the try block, so the finally block can
            // dispose them on every exit, including a FormatException from the date parse.
            globalmargin loServ = new globalmargin();
            Ldcommon.ldclasslibrary loAddsetsetL = new Ldcommon.ldclasslibrary();
            Ldcommon.ldclasslibrary loCommon = new Ldcommon.ldclasslibrary();

            DataSet loDs = null;
            try
            {
              // The en-GB format info with dd/MM/yyyy reads the day before the month. Input that
              // does not match the pattern exactly throws FormatException, which skips the library
              // call but still runs the finally block.
              DateTime SqlDate = DateTime.ParseExact(tdTransactiondate, "dd/MM/yyyy", new System.Globalization.CultureInfo("en-GB").DateTimeFormat);
               
               // Besides the date and session, this call takes loLdlibrary plus two fresh library
               // instances, tnEntireclients, the incoming margin xml file name and
               // tnCommonfileformat.
               loDs = loServ.margin(SqlDate,tnDatasessionid, this.loLdlibrary,tcBackend,loAddsetsetL,loCommon, tnEntireclients, tcMarginxmlfile, tnCommonfileformat);

               // The output headers and the file path are set only after the error check, so a
               // flagged error leaves the caller with an exception and no file.
               string lcErrormsg = this.loLdlibrary.gcErrormessage;
               if (ErrorHelper.HasError(lcErrormsg))
               {
                 
                   throw new Exception(lcErrormsg);
               }

               NcdxHeader = loServ.gcNcdexheader;
               Icexheader = loServ.gcIcexheader;

               NmceHeader = loServ.gcNmceHeader;

               // The file goes into a Temp folder under BaseDirectory. WriteXml needs that folder
               // to exist, or it throws DirectoryNotFoundException.
               tcXmlmarginfile = string.Format(@"{0}\Temp\" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
               
               loDs.WriteXml(tcXmlmarginfile, XmlWriteMode.WriteSchema);
               
               return loDs;
            }
            finally
            {
                // Kill runs first, then the three library objects are disposed, whether the method
                // returned or threw.
                DBConnection.Kill(this.loLdlibrary);
               
                loServ.Dispose();
               
                loAddsetsetL.Dispose();
                loCommon.Dispose();
            }
        }

        /// <summary>
        /// Writes start and completion lines to MarginMoneyReport_Log.txt through
        /// bllBase.FileWrite. The MTMREPORT table of tcXmlmarginfile is copied into its own Temp
        /// file for the library. On success that table is replaced by tblMtmwithmargin, the result
        /// is added under the name waterfall, and the whole set is written back to tcXmlmarginfile,
        /// which is the layout globalmarginsave reads.
        /// </summary>
        public DataTable globalposmargincalc(DateTime tdMarketdate, int tnDatasessionid, string tcNsefocode, string tcMcxcurcode, string tcNsecurcode, string tcBsefocode, DateTime tdIllstartdate, DateTime tdTransactiondate, DateTime tdFinancedate, int tnSettlement, string tcBackend, int tnBenstocks, int tnLasPoastock, DateTime tdPoadate, DateTime tdBentopooldate, DateTime tdBentopoolenddate, string tcXmlmarginfile, int tnEnablerules, string tcFilepath, int tnPoamovement, string tcMcxfocode, int tnEntireclients, string tcBsecurcode, int tnClearbalance, int tnMasterstockposition, int tnBentopoolactualcr, DateTime tdMtmfinancedate, string tcMcxcomexchange, string tcNcdexcomexchange, string tcNmceexchange, int tnApplybouncedebit, DateTime tdMargincrdate, out DataTable tblMtmwithmargin, int tnIgnorespan, int tnFamilymargincredit, int tnPersonalpoastocks, int tnExcludecashmargin, DateTime tdMargincr1date, int tnNetMtmcredit, int tnExcludeSebimtf, string tcIcexexchangecode, DateTime tdTplus1date, int tnApplyCommoditylogic, string tcBsecomexchange, string tcNsecomexchange, int tnIgnorecusaaccount, string tcBsecashexchange, string tcNsecashexchange, int tnCashsettlement, int tnPledgeinvocation, DateTime tdMtmplus2financedate, int tnIncludet1credit, DateTime tdTranminus2date, DateTime tdTranminus1date, DateTime tdTranminus3date, int tnFullEarlypayincredit, int tnExcludefomargin, int tnIgnoremarginbenefit, int tnMtf20percentbenefit, int tnIncludeEPNReversal, int tnEPN80Benefit, string tcNseexchange, string tcNsecurexchange, string tcMcxcurexchange, string tcBsefexchange, string tcMcxcapexchange, string tcBsecurexchange, string tcNcdexexchange, string tcIcexexchange, int tnSnapshotpeakcalc)
        {
            globalmargin loGlobalmargin = new globalmargin();
            Ldcommon.ldclasslibrary loAddsetsetL = new Ldcommon.ldclasslibrary();
            string tcErrormsg = string.Empty;
            try
            {
                bllBase.FileWrite("MarginMoneyReport_Log.txt", "GlobalMarginReportDAL.globalposmargincalc : Started@ - " + DateTime.Now.ToString());
               
                var foo = new System.Data.DataSet();
            System.Data.XmlReadMode mode = foo.ReadXml(tcXmlmarginfile);
           
            string tcoperation = string.Format(@"{0}Temp\" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
            // MTMREPORT must be present in the file. Otherwise the indexer yields null, this write
            // throws, and the catch rewraps the error.
            foo.Tables["MTMREPORT"].WriteXml(tcoperation, XmlWriteMode.WriteSchema);
            
                DataTable loDt = new DataTable();
                    loDt = loGlobalmargin.globalposmargincalc(tdMarketdate, tnDatasessionid, tdIllstartdate, this.loLdlibrary, tdTransactiondate, tdFinancedate, tnSettlement, tcBackend, tnBenstocks, tnLasPoastock, tdPoadate, tdBentopooldate, tdBentopoolenddate, tcoperation, tnEnablerules, tcFilepath, tnPoamovement,tnEntireclients, out tblMtmwithmargin, tnClearbalance, tnMasterstockposition, tnBentopoolactualcr, tdMtmfinancedate, loAddsetsetL, tnApplybouncedebit, tdMargincrdate, tnIgnorespan, tnFamilymargincredit, tnPersonalpoastocks, tnExcludecashmargin, tdMargincr1date, tnNetMtmcredit, tnExcludeSebimtf, tdTplus1date, tnApplyCommoditylogic, tnIgnorecusaaccount, tnCashsettlement, tnPledgeinvocation, tdMtmplus2financedate, tnIncludet1credit, tdTranminus2date, tdTranminus1date, tdTranminus3date, tnFullEarlypayincredit, tnExcludefomargin, tnIgnoremarginbenefit, tnMtf20percentbenefit, tnIncludeEPNReversal, tnEPN80Benefit, tcNseexchange, tcNsecurexchange, tcMcxcurexchange, tcBsefexchange, tcMcxcapexchange, tcBsecurexchange, tcMcxcomexchange, tcNcdexexchange, tcNmceexchange, tcIcexexchange, tcNsecomexchange, tcBsecomexchange, tcNsecashexchange, tcBsecashexchange, tnSnapshotpeakcalc);

                tcErrormsg = this.loLdlibrary.gcErrormessage;
                // The completion line is written before the error check, so the log records the
                // library's error text even when the method then throws.
                bllBase.FileWrite("MarginMoneyReport_Log.txt", "GlobalMarginReportDAL.globalposmargincalc : Completed@ " + tcErrormsg + " - " + DateTime.Now.ToString());
                if (ErrorHelper.HasError(tcErrormsg))
                {
                    throw new Exception(tcErrormsg);
                }

                // The old table is removed before the new one is added, so the set cannot end up
                // with MTMREPORT twice if tblMtmwithmargin carries that name. Add also throws if
                // the table already belongs to another DataSet.
                foo.Tables.Remove("MTMREPORT");
                foo.Tables.Add(tblMtmwithmargin);
                // waterfall is the name globalmarginsave looks up when it reads this file back.
                loDt.TableName = "waterfall";
                foo.Tables.Add(loDt);
                foo.WriteXml(tcXmlmarginfile, XmlWriteMode.WriteSchema);
                foo = null;
                // tblMtmwithmargin is also passed to DALHelper.DataTableToXml with a fixed path
                // after the main file is written. If that call fails, the catch runs even though
                // tcXmlmarginfile has already been rewritten.
                DALHelper.DataTableToXml("D:/exports/Insurence_Premium_Risk_Margin_Shortage.xml", tblMtmwithmargin);
                return loDt;
            }
            catch (Exception ex)
            {
                // Any failure is rewrapped with the library text and @@@@ as a separator. For the
                // HasError throw above, the same text appears on both sides.
                throw new Exception(this.loLdlibrary.gcErrormessage + "@@@@" + ex.Message);
              
            }
            finally
            {
                DBConnection.Kill(this.loLdlibrary);
               
                // Both library objects are disposed after Kill on every exit path.
                loGlobalmargin.Dispose();

                loAddsetsetL.Dispose();
              
            }
        }

        /// <summary>
        /// Passes its arguments to the library's breakup call, with loLdlibrary after
        /// tdIllstartdate, and returns that DataSet unchanged. No XML file is read or written here.
        /// </summary>
        public DataSet globalposbreakup(DateTime tdMarketdate, int tnDatasessionid, string tcNsefocode, string tcMcxcurcode, string tcNsecurcode, string tcBsefocode, DateTime tdIllstartdate, DateTime tdTransactiondate, DateTime tdFinancedate, int tnSettlement, string tcBackend, string tcOperation, int tnBenstocks, int tnLasPoastock, DateTime tdPoadate, DateTime tdBentopooldate, DateTime tdBentopoolenddate, int tnEnablerules, string tcMcxfocode, int tnEntireclients, string tcBsecurcode, int tnClearbalance, int tnMasterstockposition, int tnBentopoolactualcr, string tcMcxcomexchange, string tcNcdexcomexchange, string tcNmceexchange, int tnApplybouncedebit, DateTime tdMtmFinancedate, int tnIgnorespan, int tnPersonalpoastocks, int tnExcludecashmargin, int tnExcludeSebimtf, string tcIcexexchangecode, int tnApplyCommoditylogic, string tcBsecomexchange, string tcNsecomexchange, int tnIgnorecusaaccount, string tcBsecashexchange, string tcNsecashexchange, int tnCashsettlement, int tnPledgeinvocation, DateTime tdMtmplus2financedate, int tnNetMtmcredit, int tnIncludet1credit, DateTime tdTranminus1date, DateTime tdTranminus2date, DateTime tdTranminus3date, int tnExcludefomargin, int tnIgnoremarginbenefit, int tnMtf20percentbenefit, int tnIncludeEPNReversal, int tnEPN80Benefit)
        {

            string tcErrormsg = string.Empty;
            try
            { 
                globalmargin loGlobalmargin = new globalmargin();
                Ldcommon.ldclasslibrary loAddsetsetL = new Ldcommon.ldclasslibrary();
                DataSet loDs = loGlobalmargin.globalposbreakup(tdMarketdate, tnDatasessionid, tcNsefocode, tcMcxcurcode, tcNsecurcode, tcBsefocode, tdIllstartdate, this.loLdlibrary, tdTransactiondate, tdFinancedate, tnSettlement, tcBackend, tcOperation, tnBenstocks, tnLasPoastock, tdPoadate, tdBentopooldate, tdBentopoolenddate, tnEnablerules, tcMcxfocode, tnEntireclients, tcBsecurcode, tnClearbalance, tnMasterstockposition, tnBentopoolactualcr, tcMcxcomexchange, tcNcdexcomexchange, tcNmceexchange, tnApplybouncedebit, tdMtmFinancedate, tnIgnorespan, tnPersonalpoastocks, tnExcludecashmargin, tnExcludeSebimtf, tcIcexexchangecode, tnApplyCommoditylogic, tcBsecomexchange, tcNsecomexchange, tnIgnorecusaaccount, tcBsecashexchange, tcNsecashexchange, tnCashsettlement, tnPledgeinvocation, tdMtmplus2financedate, tnNetMtmcredit, tnIncludet1credit, tdTranminus1date, tdTranminus2date, tdTranminus3date, tnExcludefomargin, tnIgnoremarginbenefit, tnMtf20percentbenefit, tnIncludeEPNReversal, tnEPN80Benefit);

                tcErrormsg = this.loLdlibrary.gcErrormessage;

                if (ErrorHelper.HasError(tcErrormsg))
                {
                    throw new Exception(tcErrormsg);
                }

                return loDs;
            }
            catch (Exception ex)
            {
                // @@ separates the library text from the caught message. For a HasError throw,
                // both sides hold the same text.
                throw new Exception(this.loLdlibrary.gcErrormessage + "@@" + ex.Message);
              
            }
            finally
            {
                DBConnection.Kill(this.loLdlibrary);
            }
        }


        /// <summary>
        /// Copies the MTMREPORT and waterfall tables of tcXmlmarginfile into two new Temp files and
        /// passes those paths, with tcFilepath and a fresh ldclasslibrary, to the library save. The
        /// bool it returns reaches the caller only when gcErrormessage passes the check. Both
        /// tables must be in the file, or writing the absent one throws into the catch.
        /// </summary>
        public bool globalmarginsave(DateTime tdTransactiondate, string tcXmlmarginfile, string tcMarginbreakupXmlfile, string tcFilepath)
        {

            globalmargin loServ = new globalmargin();

            DataSet loDs = new DataSet();
            DataTable loDt = null;
            try
            {
                loDs = new DataSet();

                XmlReadMode mode = loDs.ReadXml(tcXmlmarginfile);
                loDt = loDs.Tables["MTMREPORT"];
                loDt.TableName = "MTMREPORT";
                // This path fills the Guid through a {1} placeholder instead of joining it into
                // the format string. It gives the same Temp file shape as the other methods.
                string tcMtmrepxmlfile = string.Format(@"{0}Temp\{1}.xml", AppDomain.CurrentDomain.BaseDirectory, Guid.NewGuid());
                loDt.WriteXml(tcMtmrepxmlfile, XmlWriteMode.WriteSchema);

                loDt = loDs.Tables["waterfall"];
                string lcMarginbreakupXmlfile = string.Format(@"{0}Temp\{1}.xml", AppDomain.CurrentDomain.BaseDirectory, Guid.NewGuid());
                loDt.WriteXml(lcMarginbreakupXmlfile, XmlWriteMode.WriteSchema);

                // The library gets both new paths, not the tables, along with loLdlibrary for its
                // error report.
                bool lbsuccess = loServ.globalmarginsave(this.loLdlibrary, tdTransactiondate, tcMtmrepxmlfile, lcMarginbreakupXmlfile, tcFilepath, new Ldcommon.ldclasslibrary());

                string lcErrormsg = this.loLdlibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormsg))
                    throw new Exception(lcErrormsg);

                return lbsuccess;
            }

            catch (Exception e)
            {
                // The message and stack trace are appended to SAVE_MARGIN_REPORT.txt under the
                // download path before the rethrow, and the rethrown exception keeps only the
                // message.
                System.IO.File.AppendAllText(bllBase.getDownloadPath() + "/SAVE_MARGIN_REPORT.txt", e.Message + "@@@@" + e.StackTrace);
                throw new Exception(e.Message);
              
            }
            finally
            {
                // The finally block passes loDs and loDt by ref to a DalDispose helper, releases
                // the helper, calls Kill and disposes loServ. It runs on success and also after
                // the catch rethrows.
                DalDispose loDlspse = new DalDispose();
                loDlspse.DisposeDataSet(ref loDs);
                loDlspse.DisposeDataTable(ref loDt);
                loDlspse.Dispose();
                loDlspse = null;
                DBConnection.Kill(this.loLdlibrary);
                loServ.Dispose();
                
            }
        }

        /// <summary>
        /// Splits the dataset in tcMtmrepxmlfile into one Temp file per table, giving each
        /// per-exchange xml-file parameter its new path before use, then runs the library export.
        /// The export also fills loMarginset and tblMtmrepsmod. Every table name read below must be
        /// in the file. On success, MTMREPORT is replaced by tblMtmrepsmod and the dataset is
        /// written back to the caller's original path.
        /// </summary>
        public DataTable marginexport(string tcMtmrepxmlfile, string tcNsefoxmlfile, string tcNsecurxmlfile, string tcMcxcurxmlfile, string tcBsefxmlfile, string tcMcxfoxmlfile, string tcNsemarginfile, string tcNsecurmarginfile, string tcMcxcurmarginfile, string tcBsefmarginfile, string tcNseexchange, string tcNsecurexchange, string tcMcxcurexchange, string tcBsefexchange, DateTime tdTransactiondate, string tcMcxcapexchange, string tcMcxcapmarginfile, int tnDatasessionid, string tcFilepath, string tcBackend, string tcBsecurxmlfile, string tcBsecurcode, string tcBsecurmarginfile, string tcMcxcomexchange, string tcMcxcommarginfile, string tcMcxcomxmlfile, string tcNcdexexchange, string tcNcdexmarginfile, string tcNcdexxmlfile, string tcNmceexchange, string tcNmceexchangefile, string tcNmcexmlfile, string NcdxHeader, string tcIcexexchange, string tcIcexexchangefile, string Icexheader, string NmceHeader, out DataTable tblMtmrepsmod, int tnEntireclients, int tnSettlement, int tnIncludecollformtm, string tcNsecomexchange, string tcNsecomexchangefile, string tcBsecomexchange, string tcBsecomexchangefile, string tcNsecashexchange, string tcNsecashexchangefile, string tcBsecashexchange, string tcBsecashexchangefile, out DataSet loMarginset, int tnCommonfileformat, int tnMarginbasedpeak, string tcNse12marginfile, int tnSnapshotpeakcalc)
        {

            try
            {
                DataSet loDs = new System.Data.DataSet();
                loMarginset = new DataSet();
                // Keeps the caller's path because tcMtmrepxmlfile is pointed at a Temp copy next.
                // The rewrite at the end goes to this saved path.
                string tcMtmrepxmlfileold = tcMtmrepxmlfile;
                XmlReadMode mode = loDs.ReadXml(tcMtmrepxmlfile);
                tcMtmrepxmlfile = string.Format(@"{0}Temp\" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                // Each table is written alone with its schema, so the library gets one table per
                // path. An absent table name makes the indexer return null and the write throw
                // before the export starts.
                loDs.Tables["MTMREPORT"].WriteXml(tcMtmrepxmlfile, XmlWriteMode.WriteSchema);

                
                tcNsefoxmlfile = string.Format(@"{0}Temp\" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                loDs.Tables["NSEFOMARGIN"].WriteXml(tcNsefoxmlfile, XmlWriteMode.WriteSchema);

                
                tcNsecurxmlfile = string.Format(@"{0}Temp\" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                loDs.Tables["NSECURMARGIN"].WriteXml(tcNsecurxmlfile, XmlWriteMode.WriteSchema);

              
                tcMcxcurxmlfile = string.Format(@"{0}Temp\" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                loDs.Tables["MCXCURMARGIN"].WriteXml(tcMcxcurxmlfile, XmlWriteMode.WriteSchema);


                tcBsefxmlfile = string.Format(@"{0}Temp\" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                loDs.Tables["BSEFOMARGIN"].WriteXml(tcBsefxmlfile, XmlWriteMode.WriteSchema);


                tcMcxfoxmlfile = string.Format(@"{0}Temp\" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                loDs.Tables["MCXFOMARGIN"].WriteXml(tcMcxfoxmlfile, XmlWriteMode.WriteSchema);

                
                tcBsecurxmlfile = string.Format(@"{0}Temp\" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                loDs.Tables["BSECURMARGIN"].WriteXml(tcBsecurxmlfile, XmlWriteMode.WriteSchema);


                tcMcxcomxmlfile = string.Format(@"{0}Temp\" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                loDs.Tables["MCXCOMMARGIN"].WriteXml(tcMcxcomxmlfile, XmlWriteMode.WriteSchema);

                tcNcdexxmlfile = string.Format(@"{0}Temp\" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                loDs.Tables["NCDEXMARGIN"].WriteXml(tcNcdexxmlfile, XmlWriteMode.WriteSchema);

                tcNmcexmlfile = string.Format(@"{0}Temp\" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                loDs.Tables["NMCEMARGIN"].WriteXml(tcNmcexmlfile, XmlWriteMode.WriteSchema);

                tcIcexexchangefile = string.Format(@"{0}Temp\" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                loDs.Tables["ICEXMARGIN"].WriteXml(tcIcexexchangefile, XmlWriteMode.WriteSchema);

                tcNsecomexchangefile = string.Format(@"{0}Temp\" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                loDs.Tables["NSECOMMARGIN"].WriteXml(tcNsecomexchangefile, XmlWriteMode.WriteSchema);

                tcBsecomexchangefile = string.Format(@"{0}Temp\" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                loDs.Tables["BSECOMMARGIN"].WriteXml(tcBsecomexchangefile, XmlWriteMode.WriteSchema);

                tcBsecashexchangefile = string.Format(@"{0}Temp\" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                loDs.Tables["BSECASHMARGIN"].WriteXml(tcBsecashexchangefile, XmlWriteMode.WriteSchema);

                tcNsecashexchangefile = string.Format(@"{0}Temp\" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                loDs.Tables["NSECASHMARGIN"].WriteXml(tcNsecashexchangefile, XmlWriteMode.WriteSchema);

                tblMtmrepsmod = new DataTable();
                globalmargin loGlobalmargin = new globalmargin();
                // The header strings, which Margin hands out through its out parameters, are set
                // on this fresh globalmargin instance before its export call.
                loGlobalmargin.gcNcdexheader = NcdxHeader;

                loGlobalmargin.gcIcexheader = Icexheader;
                loGlobalmargin.gcNmceHeader = NmceHeader;

                Ldcommon.ldclasslibrary loAddsetsetL = new Ldcommon.ldclasslibrary();
                DataTable tblMarginreport = new DataTable();

                // loMarginset and tblMtmrepsmod come back through out arguments, replacing the
                // empty objects assigned to them above.
                tblMarginreport = loGlobalmargin.marginexport(tcMtmrepxmlfile, tcNsefoxmlfile, tcNsecurxmlfile, tcMcxcurxmlfile, tcBsefxmlfile, tcMcxfoxmlfile, this.loLdlibrary, tcNsemarginfile, tcNsecurmarginfile, tcMcxcurmarginfile, tcBsefmarginfile, tcNseexchange, tcNsecurexchange, tcMcxcurexchange, tcBsefexchange, tdTransactiondate, tcMcxcapexchange, tcMcxcapmarginfile, tnDatasessionid, tcFilepath, tcBackend, tcBsecurxmlfile, tcBsecurcode, tcBsecurmarginfile, tcMcxcomexchange, tcMcxcommarginfile, tcMcxcomxmlfile, tcNcdexexchange, tcNcdexmarginfile, tcNcdexxmlfile, tcNmceexchange, tcNmceexchangefile, tcNmcexmlfile, loAddsetsetL, out tblMtmrepsmod, tcIcexexchange, tcIcexexchangefile, tnEntireclients, tnSettlement, tnIncludecollformtm, tcNsecomexchange, tcNsecomexchangefile, tcBsecomexchange, tcBsecomexchangefile, tcNsecashexchange, tcNsecashexchangefile, tcBsecashexchange, tcBsecashexchangefile, out loMarginset, tnCommonfileformat, tnMarginbasedpeak, tcNse12marginfile, tnSnapshotpeakcalc);
                string lcErrormsg = this.loLdlibrary.gcErrormessage;

                // A flagged error throws here, before the caller's original file is touched.
                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }
               

                DataTable loDtold = loDs.Tables["MTMREPORT"];

                // CanRemove is false when the table is null or constraints hold it in the set.
                // Then the swap and rewrite are skipped and the file keeps the contents it was
                // read with. The name MTMREPORT is given to tblMtmrepsmod only after the old table
                // is removed, which avoids a duplicate-name clash.
                if (loDs.Tables.CanRemove(loDtold))
                {
                    loDs.Tables.Remove(loDtold);
                    tblMtmrepsmod.TableName = "MTMREPORT";
                    loDs.Tables.Add(tblMtmrepsmod);
                    loDs.WriteXml(tcMtmrepxmlfileold, XmlWriteMode.WriteSchema);
                }

                return tblMarginreport;
            }

            finally
            {
                DBConnection.Kill(this.loLdlibrary);
            }
        }



        /// <summary>
        /// Runs the exchange file-name lookup through a fresh ldclasslibrary, with loLdlibrary
        /// carrying the error report. It returns the name and sets tcFileFormat, and drops the
        /// DataTable the lookup also produces.
        /// </summary>
        public string getExchfilename(string tcExchange, DateTime tdTransactiondate, string tcFileType, string tcBooktypecode, string tcBankcode, string tcBankfileformat, out string tcFileFormat, int tnSettlement)
        {
            Ldcommon.ldclasslibrary loLdMaslib = new Ldcommon.ldclasslibrary();
            DataTable loDt = new DataTable();
            string lcFilename = loLdMaslib.getExchfilenames(tcExchange, tdTransactiondate, tcFileType, tcBooktypecode, tcBankcode, tcBankfileformat, this.loLdlibrary, out tcFileFormat, tnSettlement, out loDt);

            string lcErrormsg = this.loLdlibrary.gcErrormessage;
            if (ErrorHelper.HasError(lcErrormsg))
                throw new Exception(lcErrormsg);


            return lcFilename;
        }

        /// <summary>
        /// Runs the same lookup as the overload above but returns the DataTable it produces,
        /// dropping the file name and format. The empty DataTable created beforehand is replaced by
        /// the out result.
        /// </summary>
        public DataTable getExchfilename(string tcExchange, DateTime tdTransactiondate, string tcFileType, string tcBooktypecode, string tcBankcode, string tcBankfileformat, int tnSettlement)
        {
            Ldcommon.ldclasslibrary loLdMaslib = new Ldcommon.ldclasslibrary();
            DataTable loDt = new DataTable();
            string tcFileFormat = "";
            string lcFilename = loLdMaslib.getExchfilenames(tcExchange, tdTransactiondate, tcFileType, tcBooktypecode, tcBankcode, tcBankfileformat, this.loLdlibrary, out tcFileFormat, tnSettlement, out loDt);

            string lcErrormsg = this.loLdlibrary.gcErrormessage;
            if (ErrorHelper.HasError(lcErrormsg))
                throw new Exception(lcErrormsg);


            return loDt;
        }
    }
}
