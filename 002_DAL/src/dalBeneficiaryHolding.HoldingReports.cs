/*
 * Fetches beneficiary holding tables, inspection-of-books holding extracts and demat instruction
 * data through report library classes, writes holding export files, and builds one SQL statement
 * for NBFC client holdings. The constructor opens a connection on the shared library object
 * loLdcommon. Most public methods hand that object to a library call, then read its gcErrormessage
 * and throw an Exception when ErrorHelper reports an error. They release it with DBConnection.Kill
 * in a finally block. getbenaccount runs one task per day, each with its own library object and
 * connection, and writes the combined tables to XML files; getbenfilexport later reads a file with
 * the same "merged_" prefix.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Reflection;
using Model;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace DAL
{
   public partial class dalBeneficiaryHolding : DalDispose
   { 

       private Database loDatabase;
       /// <summary>
       /// Backing field for CurrUserObj. The constructor sets it before anything reads the user.
       /// </summary>
       private Model.modUser mUser;       

       /// <summary>
       /// Holds the error text read from the library object after the latest call, so the Exception
       /// thrown next carries that message.
       /// </summary>
       private string lcErrormessageread;

       /// <summary>
       /// Operation form id, log text and option name for the current report. GetBeneficiaryholding
       /// and getStockAgeing overwrite them for each branch before calling the library.
       /// </summary>
       private int lnOperationformid;
       /// <summary>
       /// Shared library object that carries the connection (gcConn), firm number, financial year
       /// and the gcErrormessage that library calls fill in. Most methods here end by passing it to
       /// DBConnection.Kill in their finally block.
       /// </summary>
       private Ldcommon.ldclasslibrary loLdcommon = null;
       private string lcLogData = string.Empty;
       private string lcOptionName = string.Empty;

       /// <summary>
       /// Constructor
       /// </summary>
       /// <param name="vCurrUserObj"></param>
       public dalBeneficiaryHolding(Model.modUser vCurrUserObj)
       {
           // The user must be stored first, because GetDatabase and Initconnection below both read
           // CurrUserObj.
           CurrUserObj = vCurrUserObj;
           loDatabase = DBHelper.GetDatabase(CurrUserObj);
           loLdcommon = new Ldcommon.ldclasslibrary();
           // Opens the connection on the library object created just above. That object has to
           // exist before this call, which is why the two lines are in this order.
           DBConnection.Initconnection(CurrUserObj, loLdcommon, "");
       }

       /// <summary>
       /// Properties to get current user
       /// </summary>
       public Model.modUser CurrUserObj
       {
           get { return mUser; }
           set { mUser = value; }
       }


       /// <summary>
       /// Gets the Beneficiary holding
       /// </summary>
       /// <param name="tnEntireexchange"></param>
       /// <param name="tcExchange"></param>
       /// <param name="tdTransactiondate"></param>
       /// <param name="tcBeneficiaryfilter"></param>
       /// <param name="tnEntirebranch"></param>
       /// <param name="tcBranchfilter"></param>
       /// <param name="tnEntireregion"></param>
       /// <param name="tcRegionfilter"></param>
       /// <param name="tnEntirezone"></param>
       /// <param name="tcZonefilter"></param>
       /// <param name="tdMarketdate"></param>
       /// <param name="tcopt"></param>
       public DataTable GetBeneficiaryholding(int tnEntireexchange, string tcExchange, DateTime tdTransactiondate, string tcBeneficiaryfilter,
           int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter,
           int tnEntirezone, string tcZonefilter, DateTime tdMarketdate,string tcopt)
       {
           // Stays null until one of the three branches below assigns the library result.
           DataTable loBenholding = null;

           try
           {
               // Default log text for the demat branch. The "U" and "Z" branches replace it with
               // their own.
               lcLogData = "Date -" + tdTransactiondate.ToString("yyyy-MM-dd") + " Exchange - ";
               lcOptionName = CommonAmendmentFormName.Main_Menu;
               lnOperationformid = 334;
               beneficiaryholding.benholding objBenhold = new beneficiaryholding.benholding();
               // tcopt picks the report: "X" gives pledge holding, "U" or "Z" gives the CUSPA
               // holding, and any other value gives demat holding. A null tcopt fails both
               // equality tests without throwing, so it falls through to demat holding.
               if(tcopt=="X")
               {

                   // Passed as the first argument of getPledgeholding. The exchange parameters are
                   // not used on this branch.
                   int lnPledgeminus1 = 0;
                   loBenholding = objBenhold.getPledgeholding(lnPledgeminus1, tdTransactiondate, loLdcommon,
                       tcBeneficiaryfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter,
                       tnEntirezone, tcZonefilter, tdMarketdate, 1);
                   // The XML copy is written before the error check below, so a table reaches the
                   // file even when the library then reports an error.
                   XmlFileWriter.DataTableToXml(loBenholding, "PledgeHolding", true);
               }
               else if (tcopt == "U" || tcopt == "Z")
               {
                   // "U" and "Z" share this setup. "U" keeps operation 1 and the values set here.
                   lcLogData = "Date -" + tdTransactiondate.ToString("yyyy-MM-dd") + " TP/ZCUSPA";
                   lcOptionName = CommonAmendmentFormName.Main_Menu;
                   lnOperationformid = 3009;
                   int lnOperation = 1;
                   // "Z" overrides the log text, form id and operation, so getCuspaholding
                   // receives 2 instead of 1.
                   if (tcopt == "Z")
                   {
                       lcLogData = "Date -" + tdTransactiondate.ToString("yyyy-MM-dd") + " ZCUSPA";
                       lcOptionName = CommonAmendmentFormName.Main_Menu;
                       lnOperationformid = 3014;
                       lnOperation = 2;
                   }


                   // Unlike the demat call, this call takes no exchange arguments, so
                   // tnEntireexchange and tcExchange don't affect the CUSPA result.
                   loBenholding = objBenhold.getCuspaholding(lnOperation, tdTransactiondate, loLdcommon,
                       tcBeneficiaryfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter,
                       tnEntirezone, tcZonefilter, tdMarketdate);
                   XmlFileWriter.DataTableToXml(loBenholding, "Cuspaholding", true);
               }
               else
               {
                   // This is the only branch that passes tnEntireexchange and tcExchange to the
                   // library. Its leading 0 is passed unchanged.
                   loBenholding = objBenhold.getDematholding(0, tnEntireexchange, tcExchange, tdTransactiondate, loLdcommon,
                       tcBeneficiaryfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter,
                       tnEntirezone, tcZonefilter, tdMarketdate);
                   XmlFileWriter.DataTableToXml(loBenholding, "DematHolding", true);
               }



               // Library calls report failure through gcErrormessage instead of throwing. The
               // message is turned into an exception here, so the caller never receives a table
               // from a failed fetch.
               lcErrormessageread = loLdcommon.gcErrormessage;
               if (ErrorHelper.HasError(lcErrormessageread) == true)
               {
                   throw new Exception(lcErrormessageread);
               }


               return loBenholding;
           }
           finally
           {
               // Runs on both the normal return and the throw, so the connection opened by the
               // constructor is released either way.
               DBConnection.Kill(loLdcommon);

           }
       }

       /// <summary>
       /// Gets the Output  for  Stock aging report
       /// </summary>
       /// <returns>System.Data.DataTable</returns>
       /// <param name="tnEntireexchange"></param>
       /// <param name="tcExchange"></param>
       /// <param name="tdHoldingdate"></param>
       /// <param name="tcBeneficiaryfilter"></param>
       /// <param name="tnEntirebranch"></param>
       /// <param name="tcBranchfilter"></param>
       /// <param name="tnEntireregion"></param>
       /// <param name="tcRegionfilter"></param>
       /// <param name="tnEntirezone"></param>
       /// <param name="tcZonefilter"></param>
       /// <param name="tdMarketdate"></param>

       public DataTable getStockAgeing(int tnEntireexchange, string tcExchange, DateTime tdHoldingdate, string tcBeneficiaryfilter,
           int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter,
           int tnEntirezone, string tcZonefilter, DateTime tdMarketdate)
       {
           // Returned only after the library fills it and no error is reported.
           DataTable loBenholding = null;

           try
           {
               // Records the holding date in the log text. The option name is cleared because this
               // report sets none.
               lcLogData = "BenholdingDate -" + tdHoldingdate.ToString("yyyy-MM-dd");
               lcOptionName = "";
               lnOperationformid = 1625;

               beneficiaryholding.benholding objBenhold = new beneficiaryholding.benholding();
               // The call takes the same filter arguments as the demat branch of
               // GetBeneficiaryholding, with the holding date in place of the transaction date.
               loBenholding = objBenhold.getStockAgeing(0, tnEntireexchange, tcExchange, tdHoldingdate, loLdcommon,
                   tcBeneficiaryfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter,
                   tnEntirezone, tcZonefilter, tdMarketdate);

               // The same message-to-exception step as the other reports. An error message wins
               // over any table the library returned.
               lcErrormessageread = loLdcommon.gcErrormessage;
               if (ErrorHelper.HasError(lcErrormessageread) == true)
               {
                   throw new Exception(lcErrormessageread);
               }


               return loBenholding;
           }
           finally
           {
               // Releases the shared connection whether the report succeeded or threw.
               DBConnection.Kill(loLdcommon);

           }
       }

       /// <summary>
       ///     Get Beneficiary holding for inspection.
       /// </summary> 
       /// <returns>  System.Data.DataTable</returns>

       public DataTable benholding(DateTime tdTrantdate, int tnPledgetminus1, string tcExchangeOperation, int tnIncludeOwnPoaccount, string lcFileName, int tnNewFormat, string tcExchangecode, DateTime tcEndDate, int tnIgnoreRemissier, int tnSingleproaccount, int tnIncludeCdsl, int tnIncludensdl)
       {

           // Replaced by the library result. The empty table only stands in until then.
           DataTable loResult = new DataTable();
           // Created outside the try block so that the finally block can always dispose it.
           Inspection.Inspectionofbooksofaccounts loBenholding = new Inspection.Inspectionofbooksofaccounts();
           try
           {
               // The shared library object goes first and carries the connection and the error
               // state. The date, the pledge flag, the format and the include flags are passed
               // through unchanged.
               loResult = loBenholding.benholding(loLdcommon, tdTrantdate, tnPledgetminus1, tcExchangeOperation, tnIncludeOwnPoaccount, tnNewFormat, tcExchangecode, tcEndDate, tnIgnoreRemissier, tnSingleproaccount, tnIncludeCdsl, tnIncludensdl);

               // An error message set by the library turns into an exception before the result is
               // returned.
               lcErrormessageread = loLdcommon.gcErrormessage;
               if (ErrorHelper.HasError(lcErrormessageread) == true)
               {
                   throw new Exception(lcErrormessageread);
               }             

               return loResult;
           }
           finally
           {
               // The connection is released before the inspection object is disposed, and both
               // happen on success and on failure.
               DBConnection.Kill(loLdcommon);
               ((IDisposable)loBenholding).Dispose();
               loBenholding = null;
           }
       }


       /// <summary>
       ///     Get Beneficiary zero holding for inspection.
       /// </summary> 
       /// <returns>  System.Data.DataTable</returns>

       public DataTable benholdingzero(DateTime tdTrantdate, int tnPledgetminus1, string tcExchangeOperation, int tnIncludeOwnPoaccount, string lcFileName, int tnNewFormat, string tcExchangecode, DateTime tcEndDate, int tnIgnoreRemissier, int tnSingleproaccount)
       {

           // Replaced by the library result. The empty table only stands in until then.
           DataTable loResult = new DataTable();
           Inspection.Inspectionofbooksofaccounts loBenholding = new Inspection.Inspectionofbooksofaccounts();
           try
           {
               // Only the date, the pledge flag, the exchange operation, the own-account flag and
               // the remisier flag reach the zero-holding call.
               loResult = loBenholding.benholdingzero(loLdcommon, tdTrantdate, tnPledgetminus1, tcExchangeOperation, tnIncludeOwnPoaccount, tnIgnoreRemissier);

               // Turns a library error message into an exception before the table is returned.
               lcErrormessageread = loLdcommon.gcErrormessage;
               if (ErrorHelper.HasError(lcErrormessageread) == true)
               {
                   throw new Exception(lcErrormessageread);
               }             

               return loResult;
           }
           finally
           {
               // Releases the shared connection and then disposes the inspection object, on both
               // success and throw.
               DBConnection.Kill(loLdcommon);
               ((IDisposable)loBenholding).Dispose();
               loBenholding = null;
           }
       }

       /// <summary>
       ///     Get Beneficiary Account 
       /// </summary> 
       /// <returns>  System.Data.DataSet</returns>

       public DataSet getbenaccount(DateTime tdStartdate, DateTime tdenddate, int tnPledgetminus1, string tcExchangeOperation, int tnIncludeOwnPoaccount, 
            string lcFileName, int tnNewFormat, string tcExchangecode, DateTime tcEndDate, int tnIgnoreRemissier, int tnSingleproaccount, int tnIncludeCdsl, int tnIncludensdl)
       {
           #region filedeclaration
           // Returned to the caller. It receives one holding table per day, named t0, t1 and so
           // on.
           DataSet loRetsettings = new DataSet();
           // Collects the per-day zero-holding tables, and is written to the XML file named by
           // lcFileName.
           DataSet inputset = new DataSet();
           // Every zero-holding table is merged into this one, giving a single table across all
           // days.
           DataTable loResult = new DataTable();
           // Each list is indexed by the day offset from tdStartdate, so entry i in every list
           // belongs to the same date.
           List<DataTable> loSourcetable = new List<DataTable>();
           List<DataTable> lozeroResult = new List<DataTable>();
           List<DateTime> lotenddate = new List<DateTime>();
           Inspection.Inspectionofbooksofaccounts loBenholding = new Inspection.Inspectionofbooksofaccounts();
           #endregion
           try
           {
               // Logs the requested date range before any fetching starts.
               new dalLDClassLibrary(CurrUserObj).OptionHistory(CommonAmendmentFormName.Flob_TransxClosing, "Fromdate -" + Convert.ToString(tdStartdate) + ", Todate - " + Convert.ToString(tdenddate) + 
                   "ExchangeOperation -", 9999, "", "", "", 0, true, 1);
               // The number of whole days between the dates. For example, the 1st to the 3rd gives
               // 2, and the loops run for offsets 0, 1 and 2, which is three days. When tdenddate
               // is before tdStartdate the count is negative, no task runs and the XML files are
               // written empty.
               int lnDaynumber = Convert.ToInt32((tdenddate - tdStartdate).Days);
               List<Task> loLogtasks = new List<Task>();
               // Every list is filled to its full length before any task starts. The tasks only
               // assign to their own index, so no list grows while they run.
               for (int i = 0; i <= lnDaynumber;i++)
               {
                   lotenddate.Add(tdStartdate.AddDays(i));
                   loSourcetable.Add(new DataTable());
                   lozeroResult.Add(new DataTable());
               }
               for (int i = 0; i <= lnDaynumber; i++)
               {
                   // The offset is passed as the task's state object rather than captured. A
                   // captured for-loop variable would be shared by all tasks and could already be
                   // past the loop's end when a task reads it.
                   loLogtasks.Add(Task.Factory.StartNew(func, i));
               }
               try
               {
                   // Blocks until every day has finished. A failure in any task surfaces here as
                   // an AggregateException after all tasks are done.
                   Task.WaitAll(loLogtasks.ToArray());
               }
               catch (AggregateException ex)
               {
                   // Joins the message and stack trace of every failed day into one exception, so
                   // the caller sees all failures and not just the first one.
                   string lcMessage = string.Empty;
                   foreach (var exception in ex.InnerExceptions)
                   {
                       lcMessage += exception.Message + " " + exception.StackTrace;
                   }
                   throw new Exception(lcMessage);
               }
               // Post-processing runs only after every task has filled its slot. It is
               // single-threaded, so adding columns needs no coordination.
               for (int j = 0; j <= lnDaynumber; j++)
               {
                   // Adds sno and key columns to the fetched holding table. If the library already
                   // returned a column with either name, Columns.Add throws a
                   // DuplicateNameException.
                   DataColumn dc = loSourcetable[j].Columns.Add("sno");
                   dc = loSourcetable[j].Columns.Add("key");
                   Int64 lnsnocount = 0;
                   // Numbers the rows as strings starting at 1 and marks each with key "2". For
                   // example, three rows get sno values "1", "2" and "3".
                   foreach (System.Data.DataRow Row in loSourcetable[j].Rows)
                   {
                       Row["key"] = "2";
                       Row["sno"] = Convert.ToString(++lnsnocount);

                   }
                   // Gives each day's table a unique name within the DataSet. Two tables with the
                   // same name would make Tables.Add throw.
                   loSourcetable[j].TableName = "t" + j.ToString();

                   // The Date column is added to every table but filled only on the first row, in
                   // dd-MM-yyyy format. An empty day's table gets the column and no date.
                   loSourcetable[j].Columns.Add("Date");

                   if (loSourcetable[j] != null && loSourcetable[j].Rows.Count > 0)
                   {
                       DataRow loRow = loSourcetable[j].Rows[0];
                       loRow["Date"] = lotenddate[j].ToString("dd-MM-yyyy");
                   }
                   // Each day's holding table goes into the DataSet that is returned. The
                   // zero-holding tables go into a separate set.
                   loRetsettings.Tables.Add(loSourcetable[j]);


                   // The zero-holding tables can reuse the names t0, t1 and so on, because they
                   // belong to a different DataSet than the holding tables.
                   lozeroResult[j].TableName = "t" + j.ToString();

                   // Unlike the holding table, every zero-holding row carries its date in key2.
                   // These rows are merged across days below, so the date is needed on each row.
                   dc = lozeroResult[j].Columns.Add("key2");
                   dc = lozeroResult[j].Columns.Add("sno");
                   dc = lozeroResult[j].Columns.Add("key");
                   lnsnocount = 0;
                   foreach (System.Data.DataRow Row in lozeroResult[j].Rows)
                   {
                       Row["key2"] = lotenddate[j].ToString("dd-MM-yyyy");
                       Row["key"] = "2";
                       Row["sno"] = Convert.ToString(++lnsnocount);

                   }
                   // Adds the day's table to the per-day set and appends its rows to the merged
                   // table. Merge creates the columns on the first day, and because the table has
                   // no primary key, rows from later days are added after the earlier ones.
                   inputset.Tables.Add(lozeroResult[j]);
                   loResult.Merge(lozeroResult[j]);

               }

               // Writes three files: the per-day zero tables under lcFileName, the holding tables
               // with a "settings_" prefix, and the merged zero table with a "merged_" prefix.
               // getbenfilexport reads a "merged_" file for its zero-holding export.
               XmlFileWriter.DataSetToXml(inputset, lcFileName);
               XmlFileWriter.DataSetToXml(loRetsettings, "settings_" + lcFileName);
               XmlFileWriter.DataTableToXml(loResult, "merged_" + lcFileName, true);
               // Only the holding tables are returned. The zero-holding data reaches callers
               // through the XML files alone.
               return loRetsettings;
           }
           finally
           {
               // The per-day tasks use their own library objects. This releases the shared one
               // that the constructor opened.
               DBConnection.Kill(loLdcommon);
               ((IDisposable)loBenholding).Dispose();
               loBenholding = null;
           }
           // This runs on a pool thread for one day. It fetches the holding table, then the
           // zero-holding table, and raises the library's error message after each call so a
           // failed holding fetch skips the zero fetch. Each day has a library object of its own,
           // so the days run on their own connections and read their own error messages.
           void func(object tnCount)
           {
               // The state object is the boxed day offset from the StartNew call, so unboxing it
               // to int recovers the index.
               int lnCount = (int)tnCount;
               // A separate library object per day keeps each day's connection and error message
               // apart from the other days running at the same time.
               Ldcommon.ldclasslibrary loDaycommon = new Ldcommon.ldclasslibrary();
               DBConnection.Initconnection(CurrUserObj, loDaycommon, "");
               string lcDayerror;
               try
               {
                   // Stores the result in this day's slot only. The holding date comes from the
                   // list entry that was computed before the tasks started.
                   loSourcetable[lnCount] = loBenholding.benholding(loDaycommon, lotenddate[lnCount], tnPledgetminus1, tcExchangeOperation, tnIncludeOwnPoaccount, tnNewFormat
                       , tcExchangecode, tcEndDate, tnIgnoreRemissier, tnSingleproaccount, tnIncludeCdsl, tnIncludensdl);

                   lcDayerror = loDaycommon.gcErrormessage;
                   if (ErrorHelper.HasError(lcDayerror) == true)
                   {
                       throw new Exception(lcDayerror);
                   }
                   lozeroResult[lnCount] = loBenholding.benholdingzero(loDaycommon, lotenddate[lnCount], tnPledgetminus1, tcExchangeOperation, tnIncludeOwnPoaccount
                       , tnIgnoreRemissier);

                   lcDayerror = loDaycommon.gcErrormessage;
                   if (ErrorHelper.HasError(lcDayerror) == true)
                   {
                       throw new Exception(lcDayerror);
                   }

               }
               catch (Exception ex)
               {
                   // Writes a per-day error file to the download folder. For offset 3 the file is
                   // "3_" plus bllBase.getFileName(), and it contains "3_" followed by the
                   // message.
                   File.WriteAllText(String.Format(@"{0}\{1}_{2}", bllBase.getDownloadPath(), lnCount, bllBase.getFileName()),
                        String.Format("{0}_{1}", lnCount, ex.Message));
                   throw ex;
               }
               finally
               {
                   // Releases this day's connection whether its fetches succeeded or threw.
                   DBConnection.Kill(loDaycommon);
               }
           }
       }

       /// <summary>
       ///     File Export
       /// </summary> 
       /// <returns>  System.String</returns>

       public string getbenfilexport(string tcFilepath, string tcxmlfilename,DateTime dtstartdate, out string tcexporfile, string tcOperation, string tcExchangecode, int tnOldformat, out string tcCmExportFile, string lcZeroFileName, out string tcZeroexporfile, out string tcClearExportfile)
       {
           string lcResult = string.Empty;           
           // Every out parameter starts as an empty string, so a caller that receives an error
           // still holds defined values.
           tcClearExportfile = tcZeroexporfile = tcCmExportFile = tcexporfile = string.Empty;
           // Disposed in the finally block on every exit path.
           Inspection.Inspectionofbooksofaccounts loBenholding = new Inspection.Inspectionofbooksofaccounts();
           try
           {
               // Logs the export request before any file is written.
               new dalLDClassLibrary(CurrUserObj).OptionHistory(CommonAmendmentFormName.Flob_TransxClosing, "FilePath -", 9999, "", "", "", 0, true, 1);

               bool llIncludeexport = false;
               if (llIncludeexport)
                   lcResult = benfileexport(loLdcommon, tcFilepath, tcxmlfilename, dtstartdate, out tcexporfile, tcOperation, tcExchangecode, new Ldcommon.ldclasslibrary(), tnOldformat, out tcCmExportFile);
               else
                   lcResult = loBenholding.benfileexport(loLdcommon, tcFilepath, tcxmlfilename, dtstartdate, out tcexporfile, tcOperation, tcExchangecode, new Ldcommon.ldclasslibrary(), tnOldformat, out tcCmExportFile, out tcClearExportfile);
               // The holding export reports failure through the message. An error here throws
               // before the zero-holding export starts.
               lcErrormessageread = loLdcommon.gcErrormessage;
               if (ErrorHelper.HasError(lcErrormessageread) == true)
               {
                   throw new Exception(lcErrormessageread);                 
               }

               // A fresh library object with its own connection serves the zero-holding export.
               // Its error message therefore starts without anything left by the first export.
               loLdcommon = new Ldcommon.ldclasslibrary();
               DBConnection.Initconnection(CurrUserObj, loLdcommon, "");

               #region Zerofile
                   // Reads "merged_" plus lcZeroFileName plus ".xml" from the download path. This
                   // is the merged zero table that getbenaccount writes under the same prefix, and
                   // its result replaces lcResult.
                   lcResult = loBenholding.benzerofileexport(loLdcommon, tcFilepath, bllBase.getDownloadPath() + "merged_" + lcZeroFileName + ".xml" , dtstartdate, out tcZeroexporfile, tcOperation, tcExchangecode, new Ldcommon.ldclasslibrary());                               

               // The same error check for the zero-holding export.
               lcErrormessageread = loLdcommon.gcErrormessage;
               if (ErrorHelper.HasError(lcErrormessageread) == true)
               {
                   throw new Exception(lcErrormessageread);
               }
               #endregion
               return lcResult;

           }
           catch (Exception)
           {
               // Any exception, including the ones thrown above, is translated here. If the
               // current library object holds an error message, it is thrown again as a new
               // Exception. Otherwise the exception is dropped and whatever lcResult held is
               // returned.
               lcErrormessageread = loLdcommon.gcErrormessage;
               if (ErrorHelper.HasError(lcErrormessageread) == true)
               {
                   throw new Exception(lcErrormessageread);
               }
               return lcResult;
           }
           finally
           {
               ((IDisposable)loBenholding).Dispose();
               loBenholding = null;
           }
       }

       /// <summary>
       /// Benholding report for the Nbfc Client
       /// </summary>
       /// <returns>Query statement</returns>
       public string getNCDClientBen()
       {           
           // The operation text and form id identify this report in the option history.
           string lcOperation = "Demat Holding for NBFC";
           string lcBeneficiaryfilter = "";
           int lnformid = 2101;
           // Logs the report request. No database query runs in this method.
           new dalLDClassLibrary(CurrUserObj).OptionHistory(LogOperationName.Report_Generation_Module, lcOperation, lnformid, "", "", "", 0, true, 1);

           // Each transaction's qty counts as positive when transtype starts with "CR" and as
           // negative otherwise, summed per client and instrument. For example, CR 100 and a debit
           // of 30 give 70. The HAVING clause drops groups whose total is zero or less. Only
           // beneficiaries of type P or N for the bound firm are included, joined to the settings
           // rows of type M.
           string lcStatement = @"select a.firmnumber,trim(a.nbfcbeneficiarytype) beneficiarytype,
			                        trim(c.name)||' - '||trim(a.dpclientid)||' - '||a.commoninstrumentcode as pan,
			                        max(b.identificationname)||max(b.identificationnumber) securitycode,
			                        trim(max(d.isin))||' - '||trim(max(d.nsesymbol)) isin,
			                        SUM (CASE WHEN transtype LIKE 'CR%' THEN qty ELSE -qty END) balqty
			                        from  beneficiarys a,bentrans b,bensettings c, scripmaster d
			                        where a.firmnumber = :FTP_FIRM_NO
                                    and   a.nbfcbeneficiarytype in ('P','N')
                                    and   b.firmnumber = a.firmnumber
                                    and   b.dpid       = a.dpid
			                        and   b.dpclientid = a.dpclientid
                                    and   c.firmnumber   = a.firmnumber
                                    and   c.dpid         = a.dpid
                                    and   c.dpclientid   = a.dpclientid
                                    and   c.type         = 'M'
			                        and   d.firmnumber = b.firmnumber
			                        and   d.scripcode  = b.identificationname                                    
                                    and upper((:cBeneficiaryfilter)) = (:cFilter)
                                    GROUP BY A.FIRMNUMBER,A.NBFCBENEFICIARYTYPE,A.DPCLIENTID,C.NAME,A.COMMONINSTRUMENTCODE
                                    having SUM (CASE WHEN transtype LIKE 'CR%' THEN qty ELSE -qty END)>0";

           lcStatement = lcStatement + CurrUserObj.FirmNumber + lcBeneficiaryfilter + CurrUserObj.FirmNumber +
               @"AND   users.firmnumber= " + CurrUserObj.FirmNumber + loLdcommon.Loginoperatorfilter("branches.branchcode", "Beneficiarys.Branchcode", 1, true);
           // Returns the text without running it. The caller must bind :FTP_FIRM_NO,
           // :cBeneficiaryfilter and :cFilter by name.
           return lcStatement;
       }

       public DataSet GetPoaToNbfcInstruction(string tcDpid, string tcDepository, DateTime tdExecutiondate, 
            int tnEntireserialno, long tnStartserial, long tnEndserial, string tcTransfertype, string tcInstructiontype, 
            string tcExchangecode, bool tlInterdepository, string tcOperation, string OptionType, int tnReinitialize)
       {
			// A DataSet that starts empty. It is returned empty when no branch adds tables.
			DataSet loRetsettings = new DataSet();
				
			try
			{
               // The book count and check count go to getNbfcpoaslipbook on the POA branch.
               int tnbookcount = 1;
				int tncheckcount = 0;
				string lcOperation = string.Empty;
               int lcOptionid = 0;
               // A separate library object used for master-data calls, apart from the shared one
               // that holds the connection.
               Ldcommon.ldclasslibrary objMaster = new Ldcommon.ldclasslibrary();
                dematInstructions.deminst objDematinstruction = new dematInstructions.deminst();

                // "I" and "IC" build beneficiary-to-client instructions. Any other value,
                // including an unlisted one, takes the POA-to-NBFC branch. A null OptionType
                // throws a NullReferenceException here.
                if (OptionType.Equals("I") || OptionType.Equals("IC"))
                {
                    // "I" gets the NSDL log entry and "IC" the CDSL entry. Both run the same
                    // library call.
                    if (OptionType.Equals("I"))
                    {
                        lcOperation = @"Beneficiaryto Client NSDL Instruction";
                        lcOptionid = 870;
                    }
                    else
                    {
                        lcOperation = @"Beneficiaryto Client CDSL Instruction";
                        lcOptionid = 912;
                    }

                    // Logs the chosen operation before the library builds the instructions.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(CommonAmendmentFormName.Main_Menu, lcOperation, lcOptionid, "", "", "", 0, true, 1);

                    // The execution date is cut to midnight with .Date, so the time of day never
                    // reaches the library.
                    loRetsettings = objDematinstruction.BentoclientInstruction(loLdcommon, objMaster, tcDpid, tcDepository, tcExchangecode,
                        tdExecutiondate.Date, tlInterdepository, "D", tcOperation, new Ldcommon.ldclasslibrary(), tnReinitialize, tnEntireserialno, tnStartserial, tnEndserial);

                    // A library error throws before the DataSet is returned.
                    lcErrormessageread = loLdcommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrormessageread) == true)
                    {
                        throw new Exception(lcErrormessageread);
                    }
                }
                else
                {
                    // The POA-to-NBFC branch logs its own operation.
                    lcOperation = @"POA to NBFC Instruction";
                    lcOptionid = 1440;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(CommonAmendmentFormName.Main_Menu, lcOperation, lcOptionid, "", "", "", 0, true, 1);

                    DataTable loOutputTable=null;
                    DataTable loBookTable = null;
                    
                    // The slip book is fetched first, and its error is checked before the
                    // instruction table is built.
                    loBookTable=objMaster.getNbfcpoaslipbook(tnbookcount, tncheckcount, "Poatoclienttransfer", "", "", "D", loLdcommon);

                    lcErrormessageread = loLdcommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrormessageread) == true)
                    {
                        throw new Exception(lcErrormessageread);
                    }

                    // The serial numbers are narrowed to Int16. A value above 32767 or below
                    // -32768 makes Convert.ToInt16 throw an OverflowException before the library
                    // runs.
                    loOutputTable = objDematinstruction.PoatoNbfcInstruction(loLdcommon, tcDpid, tcDepository, tdExecutiondate.Date, tnEntireserialno,
                         Convert.ToInt16(tnStartserial), Convert.ToInt16(tnEndserial), tcTransfertype, tcInstructiontype, 
                         new Ldcommon.ldclasslibrary(),tnReinitialize);

                    // Checks for an error from the instruction build before the tables are
                    // assembled.
                    lcErrormessageread = loLdcommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrormessageread) == true)
                    {
                        throw new Exception(lcErrormessageread);
                    }

                    // Copies are added, so the DataSet holds its own tables, separate from the
                    // instances the library returned.
                    loRetsettings.Tables.Add(loOutputTable.Copy());
                    loRetsettings.Tables.Add(loBookTable.Copy());
                    // The names follow the order of the Add calls: the instruction table is index
                    // 0 and the slip-book table is index 1.
                    loRetsettings.Tables[0].TableName = "Info";
                    loRetsettings.Tables[1].TableName = "Header Info";
                    loRetsettings.Tables.Add(loBookTable.Copy());
                }

                
				return loRetsettings;
			}
            
			finally
			{
				// Releases the shared connection on every exit, including the throws above.
				DBConnection.Kill(loLdcommon);        
			}


		}

       public DataTable getPOAtoNBFCExport(string tcCertificatesubject, string tcDpcode, int tnDirectexport, string tcFilepath,
                                         string tcBentopoolXmlfile, DateTime tdExecutiondate, int tnEdpmversion, int tnSpeedeexport, int tnPrefixformat,
                                         string tcTransferreasoncode, string tcTransferreason, int tnPhysicaltransfer, string tcDepository, string tcTransfercriteria,
                                         string tcInstructiontype, int tnFreezerecords)
       {
           // Replaced by the table that Export returns.
           DataTable loResult = new DataTable();           
           try
           {
               //Operation log
               string lcOperation = @"POA to NBFC Instruction";
               // The same operation text and form id as the POA-to-NBFC instruction branch, so the
               // export is logged under that option.
               int lcOptionid = 1440;
               new dalLDClassLibrary(CurrUserObj).OptionHistory(CommonAmendmentFormName.Main_Menu, lcOperation, lcOptionid, "", "", "", 0, true, 1);
               // Passed to Export as the export version.
               int tnExportversion = 0;

               dematInstructions.deminst objDematinstruction = new dematInstructions.deminst();
               // The shared library object supplies the connection, and a fresh library object is
               // passed alongside it. The remaining parameters are forwarded unchanged.
               loResult = objDematinstruction.Export("D", tcCertificatesubject, tcDpcode, tnDirectexport, tnExportversion, tcFilepath,
                                                tcBentopoolXmlfile, tdExecutiondate, tnEdpmversion, loLdcommon, tnSpeedeexport, new Ldcommon.ldclasslibrary(), tnPrefixformat,
                                                tcTransferreasoncode, tcTransferreason, tnPhysicaltransfer, tcDepository, tcTransfercriteria, tcInstructiontype, tnFreezerecords);

               // An error message set during the export throws before the table is returned.
               lcErrormessageread = loLdcommon.gcErrormessage;
               if (ErrorHelper.HasError(lcErrormessageread) == true)
               {
                   throw new Exception(lcErrormessageread);
               }

               return loResult;
           }

           finally
           {
               // Releases the shared connection whether the export succeeded or threw.
               DBConnection.Kill(loLdcommon);
           }

       }

       /// <summary>
       ///     Add Operation 
       /// </summary> 
       /// <param name="tcSlipbookxmlfile"></param> 
       /// <param name="tcInstructionxmlfile"></param>         
       /// <returns>  System.Data.DataSet</returns>

       public DataSet BentoclientInstructionadd(string tcSlipbookxmlfile, string tcInstructionxmlfile,
        string tcDpid, string tcDepository, string tcExchangecode, DateTime tdExecutiondate, bool tlInterdepository,
        string tcParentbroker, string tcOperation, Int32 tnReinitialize, Int32 tnClubisin,
        string tcOrderby, int tnEntireserial, long tnStartserialnumber, long tnEndserialnumber, string OptionType)
       {
           // Returned empty when OptionType is neither "O" nor "OC".
           DataSet loRetsettings = new DataSet();

           string lcOperation = string.Empty;
           // The log form id for the NSDL or CDSL variant.
           Int32 lcOptionid = 0;
           try
           {
               Ldcommon.ldclasslibrary objMaster = new Ldcommon.ldclasslibrary();
               dematInstructions.deminst objDematinstruction = new dematInstructions.deminst();

               #region Log
               // Only "O" and "OC" add instructions. Any other value skips the library entirely,
               // and the method still releases the connection in finally.
               if (OptionType.Equals("O") || OptionType.Equals("OC"))
               {
                   if (OptionType.Equals("O"))
                   {
                       lcOperation = @"Beneficiaryto Client NSDL Instruction";
                       lcOptionid = 870;
                   }
                   else
                   {
                       lcOperation = @"Beneficiaryto Client CDSL Instruction";
                       lcOptionid = 912;
                   }
                   // Logs the chosen variant before the instructions are added.
                   new dalLDClassLibrary(CurrUserObj).OptionHistory(CommonAmendmentFormName.Main_Menu, lcOperation, lcOptionid, "", "", "", 0, true, 1);

                   // Passes both XML file paths and the serial range to the library together with
                   // the shared connection object.
                   loRetsettings = objDematinstruction.BentoclientInstructionadd(loLdcommon, objMaster, tcSlipbookxmlfile,
                           tcInstructionxmlfile, tcDpid, tcDepository, tcExchangecode, tdExecutiondate, tlInterdepository,
                           tcParentbroker, "D", tcOperation, tnReinitialize, tnClubisin, tcOrderby, tnEntireserial, tnStartserialnumber,
                           tnEndserialnumber);

                   // A library error throws before the DataSet is returned.
                   lcErrormessageread = loLdcommon.gcErrormessage;
                   if (ErrorHelper.HasError(lcErrormessageread) == true)
                   {
                       throw new Exception(lcErrormessageread);
                   }
               }
               #endregion

               return loRetsettings;
           }
           finally
           {
               // Releases the shared connection on every exit path.
               DBConnection.Kill(loLdcommon);
           }
       }

       /// <summary>
       /// Bene holding file export
       /// </summary>
       /// <param name="loLdcommon"></param>
       /// <param name="tcFilepath"></param>
       /// <param name="tcXmlfilename"></param>
       /// <param name="tdTransactiondate"></param>
       /// <param name="tcExportfile"></param>
       /// <param name="tcOperation"></param>
       /// <param name="tcExchangecode"></param>
       /// <param name="loAldeRia"></param>
       /// <param name="tnOldformat"></param>
       /// <param name="tcCmExportFile"></param>
       public string benfileexport(Ldcommon.ldclasslibrary loLdcommon, 
        string tcFilepath, string tcXmlfilename,
        DateTime tdTransactiondate,      
        out string tcExportfile, string tcOperation, string tcExchangecode,
        Ldcommon.ldclasslibrary loAldeRia, int tnOldformat, out string tcCmExportFile)
       {
           // The out parameters start as null. Every early return leaves them null, and callers
           // check gcErrormessage to find out why.
           tcExportfile = null;
           tcCmExportFile = null;
           DataTable loResult = new DataTable();
           // Holds the writer for whichever export file is currently open.
           StreamWriter loSw = null;

           try
           {
               string lcTargetPath = string.Empty;

               // The caller must supply an open connection. Otherwise the method stops with an
               // error message and a null result.
               if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
               {
                   loLdcommon.gcErrormessage = "Connection failed, connection must be open. Please try again.";
                   return null;
               }

               // A 32-bit process on a 64-bit system is refused. The connection is closed and the
               // method returns null.
               if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
               {
                   loLdcommon.gcErrormessage = "Your Operating System is 64-Bit. Run this application in 64-bit mode.";
                   if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                   {
                       loLdcommon.gcConn.Close();
                   }
                   return null;
               }

               // The XML holding file must exist. A missing file sets an error message that names
               // the path.
               if (System.IO.File.Exists(tcXmlfilename) == false)
               {
                   loLdcommon.gcErrormessage = "XML ad file not found on " + tcXmlfilename.Trim() + " . Cannot proceed further";
                   if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                   {
                       loLdcommon.gcConn.Close();
                   }
                   return null;
               }


               // Reads the holding rows, inferring the columns from the file. An XML file with no
               // rows produces export files that hold only their header lines.
               System.Data.XmlReadMode loReadmode = loResult.ReadXml(tcXmlfilename);

               // A blank target path falls back to the system temp folder. Otherwise the trimmed
               // path is used.
               if (tcFilepath.Trim() == "")
               {
                   lcTargetPath = System.IO.Path.GetTempPath();
               }
               else
               {
                   lcTargetPath = tcFilepath.Trim();
               }
               DataTable loFirmrow = new System.Data.DataTable();

               string lcSqlstatement = string.Empty;
               // Looks up the firm row for the library's firm number and financial year. The
               // client id for the file name comes from that row.
               lcSqlstatement = @"select a.* from firms a where a.firmnumber                  = :firmnumber";
               lcSqlstatement += @" and a.firmfinancialyear = :firmfinancialyear ";

               Oracle.ManagedDataAccess.Client.OracleCommand loCommand = new Oracle.ManagedDataAccess.Client.OracleCommand(lcSqlstatement, loLdcommon.gcConn);
               // Parameters bind by name, not by position. This matters because the statement uses
               // named placeholders.
               loCommand.BindByName = true;
               // A null firm number or financial year is bound as DBNull. In SQL, "= NULL" never
               // matches, so no row is found and the method stops with the data-not-found message.
               loCommand.Parameters.Add("firmnumber", (object)loLdcommon.gcFirmnumber ?? DBNull.Value);
               loCommand.Parameters.Add("firmfinancialyear", (object)loLdcommon.gcFinancialyear ?? DBNull.Value);

               loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(loCommand);
               // Fills the table through an adapter kept on the library object.
               int MyId = loLdcommon.moDataadapter.Fill(loFirmrow);

               if (loFirmrow.Rows.Count == 0)
               {
                   loLdcommon.gcErrormessage = lc.ErrorDataNotFound;
                   if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                   {
                       loLdcommon.gcConn.Close();
                   }
                   return null;
               }
               // Only the first matching firm row is read. Its client id goes into every file name
               // and, in most layouts, at the start of each data line.
               string lcClientid = Convert.ToString(loFirmrow.Rows[0]["clientid"]);


               // Single quotes in the exchange code are doubled, so the code stays a single string
               // literal. For example, O'X becomes O''X. A null exchange code gives an empty
               // literal.
               string loFilter = " firmnumber = '" + (tcExchangecode ?? string.Empty).Replace("'", "''") + "' and firmfinancialyear = '" + loLdcommon.gcFinancialyear + "'";
               int lnOptionid = 1;
               string lcTopic = string.Empty;
               DataTable loOptions = new DataTable();

               // The exchange parameters are fetched through the second library object. The result
               // is judged only by the message check below.
               loOptions = loAldeRia.getExchangeparameter(lnOptionid, 1, loFilter, lcTopic, "D", Assemblyinfo.LDCompany, tcExchangecode, "", loLdcommon);
               // The library marks success with a message starting "OK", and any other prefix
               // stops the export. A message shorter than two characters throws here and is
               // handled by the catch below.
               if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
               {
                   if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                   {
                       loLdcommon.gcConn.Close();
                   }
                   return null;
               }

               string lcFilename = string.Empty;
               // tnOldformat 1 selects the tilde-delimited layout. Any other value selects the
               // other layout, which always writes a .dat file.
               if (tnOldformat == 1)
               {
                   // In this layout EDIT writes a .txt file and every other operation writes a
                   // .dat file. For example, client C1 on 2024-03-31 under EDIT gives Bene
                   // C12024-03-31.txt.
                   if (tcOperation.Trim() == "EDIT")
                   {
                       lcFilename = lcTargetPath + @"\Bene" + lcClientid.Trim() + "" + tdTransactiondate.ToString("yyyy-MM-dd") + ".txt";
                   }
                   else
                   {
                       lcFilename = lcTargetPath + @"\Bene" + lcClientid.Trim() + "" + tdTransactiondate.ToString("yyyy-MM-dd") + ".dat";
                   }
                   // StreamWriter creates the file or overwrites an existing one with the same
                   // name.
                   loSw = new StreamWriter(lcFilename);
                   if (tcOperation.Trim() == "EDIT" || tcOperation.Trim() == "NEW")
                   {
                       // NEW and EDIT share one header. Any other operation gets the
                       // caret-separated header.
                       loSw.WriteLine("DPID~DPCLIENTID~FORNAME~FROLDERNO~INSTITUTIONCODE~ISIN~APPROVEDQTY~READYQTY~PLEDGEQTY~INSTALMENTQTY");
                   }
                   else
                   {
                       loSw.WriteLine("TAR_FILE_ID^TAR_DPPARTICIPANT_ID^TAR_CLIENT_ID^UNIQUE_CLIENT_FOLIO_NUMBER^UNIQUE_CLIENT_FOLIO_SYSTEM_INSTITUTION_CODE^TAR_ISIN_Number^Closing_Balance^Lien_Balance_Pledge^Lien_Instalments_Balances");
                   }

                   for (int i = 0; i <= loResult.Rows.Count - 1; i++)
                   {
                       DataRow loRow = loResult.Rows[i];
                       // NEW and EDIT lines are built the same way, ending with "~0" in this
                       // layout.
                       if (tcOperation.Trim() == "NEW")
                       {
                           loSw.WriteLine(lcClientid.Trim() + "~" + Convert.ToString(loRow["cmcode"]).Trim() + "~" +
                                   (Convert.ToString(loRow["id_instcode"]).Trim().PadRight(2, ' ').Substring(0, 2) != "MF" ?
                                   "'" + Convert.ToString(loRow["id_instcode"]).Trim() + "'" : Convert.ToString(loRow["id_instcode"]).Trim()) + "~" +
                                   Convert.ToString(loRow["bentype"]).Trim() + "~" +
                                   Convert.ToString(loRow["id_foliono"]).Trim() + "~" +
                                   Convert.ToString(loRow["id_isin"]).Trim() + "~" +
                                   Convert.ToString(loRow["holdingdate"]).Trim() + "~" +
                                   Convert.ToString(loRow["bene_ledent"]).Trim() + "~" +
                                   Convert.ToString(loRow["bencusen"]).Trim() + "~" +
                                   Convert.ToDouble(loRow["blockedqty"]).ToString().Trim() + "~" +
                                   Convert.ToDouble(loRow["blockedqty"]).ToString().Trim() + "~" +
                                   Convert.ToDouble(loRow["blockedqty"]).ToString().Trim() + "~0"
                                 );
                       }
                       else if (tcOperation.Trim() == "EDIT")
                       {
                           loSw.WriteLine(lcClientid.Trim() + "~" + Convert.ToString(loRow["cmcode"]).Trim() + "~" +
                                   (Convert.ToString(loRow["id_instcode"]).Trim().PadRight(2, ' ').Substring(0, 2) != "MF" ?
                                   "'" + Convert.ToString(loRow["id_instcode"]).Trim() + "'" : Convert.ToString(loRow["id_instcode"]).Trim()) + "~" +
                                   Convert.ToString(loRow["bentype"]).Trim() + "~" +
                                   Convert.ToString(loRow["id_foliono"]).Trim() + "~" +
                                   Convert.ToString(loRow["id_isin"]).Trim() + "~" +
                                   Convert.ToString(loRow["holdingdate"]).Trim() + "~" +
                                   Convert.ToString(loRow["bene_ledent"]).Trim() + "~" +
                                   Convert.ToString(loRow["bencusen"]).Trim() + "~" +
                                   Convert.ToDouble(loRow["blockedqty"]).ToString().Trim() + "~" +
                                   Convert.ToDouble(loRow["blockedqty"]).ToString().Trim() + "~" +
                                   Convert.ToDouble(loRow["blockedqty"]).ToString().Trim() + "~0"
                                 );
                       }
                       else
                       {
                           // Other operations prefix the line with a quote, insert the name column
                           // after bene_ledent, and add no trailing "~0".
                           loSw.WriteLine("'" + lcClientid.Trim() + "~" + Convert.ToString(loRow["cmcode"]).Trim() + "~" +
                                    Convert.ToString(loRow["id_instcode"]).Trim() + "~" +
                                    Convert.ToString(loRow["bentype"]).Trim() + "~" +
                                    Convert.ToString(loRow["id_foliono"]).Trim() + "~" +
                                    Convert.ToString(loRow["id_isin"]).Trim() + "~" +
                                    Convert.ToString(loRow["holdingdate"]).Trim() + "~" +
                                    Convert.ToString(loRow["bene_ledent"]).Trim() + "~" +
                                    Convert.ToString(loRow["name"]).Trim() + "~" +
                                    Convert.ToString(loRow["bencusen"]).Trim() + "~" +
                                    Convert.ToDouble(loRow["blockedqty"]).ToString().Trim() + "~" +
                                    Convert.ToDouble(loRow["blockedqty"]).ToString().Trim() + "~" +
                                    Convert.ToDouble(loRow["blockedqty"]).ToString().Trim()
                                  );
                       }
                   }
               }
               else
               {
                   // Both operations produce the same .dat name in this layout.
                   if (tcOperation.Trim() == "EDIT")
                   {
                       lcFilename = lcTargetPath + @"\Bene" + lcClientid.Trim() + "" + tdTransactiondate.ToString("yyyy-MM-dd") + ".dat";
                   }
                   else
                   {
                       lcFilename = lcTargetPath + @"\Bene" + lcClientid.Trim() + "" + tdTransactiondate.ToString("yyyy-MM-dd") + ".dat";
                   }
                   loSw = new StreamWriter(lcFilename);
                   // Every operation writes the same comma-separated header in this layout.
                   if (tcOperation.Trim() == "EDIT" || tcOperation.Trim() == "NEW")
                   {
                       loSw.WriteLine("TAR_FILE_ID,TAR_DPPARTICIPANT_ID,TAR_CLIENT_ID,UNIQUE_CLIENT_FOLIO_NUMBER,UNIQUE_CLIENT_FOLIO_SYSTEM_INSTITUTION_CODE,TAR_ISIN_Number,Closing_Balance,Lien_Balance_Pledge,Lien_Instalments_Balances");
                   }
                   else
                   {
                       loSw.WriteLine("TAR_FILE_ID,TAR_DPPARTICIPANT_ID,TAR_CLIENT_ID,UNIQUE_CLIENT_FOLIO_NUMBER,UNIQUE_CLIENT_FOLIO_SYSTEM_INSTITUTION_CODE,TAR_ISIN_Number,Closing_Balance,Lien_Balance_Pledge,Lien_Instalments_Balances");
                   }

                   for (int i = 0; i <= loResult.Rows.Count - 1; i++)
                   {
                       DataRow loRow = loResult.Rows[i];
                       // In this layout NEW and EDIT lines match the old-format lines except for
                       // the missing trailing "~0".
                       if (tcOperation.Trim() == "NEW")
                       {
                           loSw.WriteLine(lcClientid.Trim() + "~" + Convert.ToString(loRow["cmcode"]).Trim() + "~" +
                                   (Convert.ToString(loRow["id_instcode"]).Trim().PadRight(2, ' ').Substring(0, 2) != "MF" ?
                                   "'" + Convert.ToString(loRow["id_instcode"]).Trim() + "'" : Convert.ToString(loRow["id_instcode"]).Trim()) + "~" +
                                   Convert.ToString(loRow["bentype"]).Trim() + "~" +
                                   Convert.ToString(loRow["id_foliono"]).Trim() + "~" +
                                   Convert.ToString(loRow["id_isin"]).Trim() + "~" +
                                   Convert.ToString(loRow["holdingdate"]).Trim() + "~" +
                                   Convert.ToString(loRow["bene_ledent"]).Trim() + "~" +
                                   Convert.ToString(loRow["bencusen"]).Trim() + "~" +
                                   Convert.ToDouble(loRow["blockedqty"]).ToString().Trim() + "~" +
                                   Convert.ToDouble(loRow["blockedqty"]).ToString().Trim() + "~" +
                                   Convert.ToDouble(loRow["blockedqty"]).ToString().Trim()
                                 );
                       }
                       else if (tcOperation.Trim() == "EDIT")
                       {
                           loSw.WriteLine(lcClientid.Trim() + "~" + Convert.ToString(loRow["cmcode"]).Trim() + "~" +
                                   (Convert.ToString(loRow["id_instcode"]).Trim().PadRight(2, ' ').Substring(0, 2) != "MF" ?
                                   "'" + Convert.ToString(loRow["id_instcode"]).Trim() + "'" : Convert.ToString(loRow["id_instcode"]).Trim()) + "~" +
                                   Convert.ToString(loRow["bentype"]).Trim() + "~" +
                                   Convert.ToString(loRow["id_foliono"]).Trim() + "~" +
                                   Convert.ToString(loRow["id_isin"]).Trim() + "~" +
                                   Convert.ToString(loRow["holdingdate"]).Trim() + "~" +
                                   Convert.ToString(loRow["bene_ledent"]).Trim() + "~" +
                                   Convert.ToString(loRow["bencusen"]).Trim() + "~" +
                                   Convert.ToDouble(loRow["blockedqty"]).ToString().Trim() + "~" +
                                   Convert.ToDouble(loRow["blockedqty"]).ToString().Trim() + "~" +
                                   Convert.ToDouble(loRow["blockedqty"]).ToString().Trim()
                                 );
                       }
                       else
                       {
                           // Other operations again start with a quote and include the name
                           // column.
                           loSw.WriteLine("'" + lcClientid.Trim() + "~" + Convert.ToString(loRow["cmcode"]).Trim() + "~" +
                                    Convert.ToString(loRow["id_instcode"]).Trim() + "~" +
                                    Convert.ToString(loRow["bentype"]).Trim() + "~" +
                                    Convert.ToString(loRow["id_foliono"]).Trim() + "~" +
                                    Convert.ToString(loRow["id_isin"]).Trim() + "~" +
                                    Convert.ToString(loRow["holdingdate"]).Trim() + "~" +
                                    Convert.ToString(loRow["bene_ledent"]).Trim() + "~" +
                                    Convert.ToString(loRow["name"]).Trim() + "~" +
                                    Convert.ToString(loRow["bencusen"]).Trim() + "~" +
                                    Convert.ToDouble(loRow["blockedqty"]).ToString().Trim() + "~" +
                                    Convert.ToDouble(loRow["blockedqty"]).ToString().Trim() + "~" +
                                    Convert.ToDouble(loRow["blockedqty"]).ToString().Trim()
                                  );
                       }
                   }
               }
               // Closing flushes the first file before its path is published through tcExportfile.
               if (loSw != null)
               {
                   loSw.Close();
               }

               tcExportfile = lcFilename;

               // The second file uses the same target path, client id and date as the first.
               lcFilename = lcTargetPath + @"\Bene" + lcClientid.Trim() + "" + tdTransactiondate.ToString("yyyy-MM-dd") + ".zip";

               // The second writer replaces the first, which is already closed.
               loSw = new StreamWriter(lcFilename);
               loSw.WriteLine("DPID|DPCLIENTID|FORNAME|FROLDERNO|INSTITUTIONCODE|ISIN|APPROVEDQTY|READYQTY|PLEDGEQTY|INSTALMENTQTY");
               for (int i = 0; i <= loResult.Rows.Count - 1; i++)
               {
                   DataRow loRow = loResult.Rows[i];
                   // Only rows whose trimmed bentype is "CM" go into the second file. If no row
                   // matches, the file holds just the header.
                   if (Convert.ToString(loRow["bentype"]).Trim() == "CM")
                   {
                       // These lines leave out the client id, the cmcode and the bentype, and use
                       // the same institution-code quoting as above.
                       loSw.WriteLine((Convert.ToString(loRow["id_instcode"]).Trim().PadRight(2, ' ').Substring(0, 2) != "MF" ?
                                   "'" + Convert.ToString(loRow["id_instcode"]).Trim() + "'" : Convert.ToString(loRow["id_instcode"]).Trim()) + "~" +
                                   Convert.ToString(loRow["id_foliono"]).Trim() + "~" +
                                   Convert.ToString(loRow["id_isin"]).Trim() + "~" +
                                   Convert.ToString(loRow["holdingdate"]).Trim() + "~" +
                                   Convert.ToString(loRow["bene_ledent"]).Trim() + "~" +
                                   Convert.ToString(loRow["bencusen"]).Trim() + "~" +
                                   Convert.ToDouble(loRow["blockedqty"]).ToString().Trim() + "~" +
                                   Convert.ToDouble(loRow["blockedqty"]).ToString().Trim() + "~" +
                                   Convert.ToDouble(loRow["blockedqty"]).ToString().Trim() + "~0"
                                 );
                   }
               }
               if (loSw != null)
               {
                   loSw.Close();
               }
               // The second file's path goes back through tcCmExportFile only after the file is
               // closed.
               tcCmExportFile = lcFilename;

               // Success is reported only through this fixed message. Every failure returns null
               // with gcErrormessage set.
               return "Bene Holding export Successful";
           }
           catch (Exception loExc)
           {
               // Stack traces contain ":line N" only when debugging symbols are available. Without
               // them the regex fails and the reported line stays 0.
               int lineno = 0;
               if (System.Text.RegularExpressions.Regex.IsMatch(loExc.StackTrace, @":line\s\d+"))
               {
                   //line match found
                   //get the index from where we want to extract the number
                   if (System.Text.RegularExpressions.Regex.Match(loExc.StackTrace, @":line\s\d+").Index > 0)
                   {
                       //convert that string number to int
                       lineno = Convert.ToInt32(loExc.StackTrace.Substring(loExc.StackTrace.IndexOf(@":line", 0) + 6));
                   }
               }

               // The message combines the exception text, this method's name and the parsed line
               // number, and it replaces any earlier library message.
               loLdcommon.gcErrormessage = "Source: " + loExc.Message + Environment.NewLine + "Function: "
                + System.Reflection.MethodBase.GetCurrentMethod().Name + " So reported error at line " + lineno.ToString();
               // Writes the same message to the library's error log, along with the stack trace,
               // firm number and user id.
               loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name,
                   loExc.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
               // Closes the connection if it is still open, so a failed export doesn't leave it
               // open.
               if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
               {
                   loLdcommon.gcConn.Close();
               }

               // Null signals failure, and the details are in gcErrormessage.
               return null;
           }
       }
   }

}
