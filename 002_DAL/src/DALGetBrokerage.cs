/*
 * Runs brokerage report queries for a data-access layer. Each public method gets its DataTable
 * from brokqry, the Jaltemex customization or the Ldcommon library, then reads the library's error
 * text and raises it as an exception. The constructor stores the user and opens a connection
 * through DBConnection.Initconnection with the field library. Each public method ends by passing
 * that field library to DBConnection.Kill in a finally block. The two report methods log the run
 * through dalLDClassLibrary.OptionHistory, using a path, a description and an option number, plus
 * the first exchange and book type codes.
 */
using System;
using System.Linq;
using System.Data.Common;
using System.Data;
using System.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data;

using Ldcommon;
using Jaltemex;

namespace DAL
{
  public  partial class DALGetBrokerage
    {
      /// <summary>
      /// Holds the last error text copied from a library's gcErrormessage; ErrorHelper.HasError
      /// decides whether that text is raised as an exception.
      /// </summary>
      private string lcErrormessage = "";
      private Model.modUser currUserObj;

      /// <summary>
      /// Created in the constructor and passed to Initconnection. Query calls receive it, error
      /// text is read from it, and it is handed to DBConnection.Kill at the end of each public
      /// method.
      /// </summary>
      Ldcommon.ldclasslibrary objldclasslibrary = null;

      /// <summary>
      /// The user is stored before Initconnection runs because the connection is initialised from
      /// CurrUserObj.
      /// </summary>
      public DALGetBrokerage(Model.modUser vCurrUserObj)
      {
          objldclasslibrary = new Ldcommon.ldclasslibrary();
          CurrUserObj = vCurrUserObj;
          var objRs = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
      }
      private Model.modUser CurrUserObj
      {
          get { return currUserObj; }
          set { currUserObj = value; }
      }


      /// <summary>
      /// Sub-broker gross refund comparison. The field library goes in as the first library and a
      /// fresh ldclasslibrary as the second, but only the first one's error text is checked.
      /// History is logged with the fixed description "Broker" and option 1542, the same number
      /// getBrokerage uses for option "A". Unlike getBrokerage, an empty table is returned without
      /// raising.
      /// </summary>
      public DataTable getSubbrokerGrossRefundcompare(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement,
            DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring,
            string tcSubstring, string tcTransactiontype, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter,
            string tcFirmFilter, int tnEntireproduct, string tcProductfilter, string tcStartclientname, string tcEndclientname)
          {
          DataTable objDataTable = null;

          try
          {
              var objbrokqry = new brokerage.brokqry();

              objDataTable = objbrokqry.getSubbrokerGrossRefundcompare(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement,
                 tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcTransactiontype, tnEntireZone,
                 tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, objldclasslibrary, new Ldcommon.ldclasslibrary(), tnEntireproduct,
                 tcProductfilter, tcStartclientname, tcEndclientname);
              // The error check comes before history logging, so a failed query throws and writes
              // no OptionHistory entry.
              lcErrormessage = objldclasslibrary.gcErrormessage;
            if (ErrorHelper.HasError(lcErrormessage))
            {
                throw new Exception(lcErrormessage);
              }
            string ldtCurrDate1 = "Broker";
            string lcPath1 = "BROKQRY";
            int lnoption1 = 1542;
            string lcExchange1 = string.Empty;
            // Only the first comma-separated code is logged: "A,B" gives "A", an empty string
            // gives "", and null leaves lcExchange1 empty.
            if (tcExchangecode != null)
            {
                string[] getexchange = tcExchangecode.Split(',');
                lcExchange1 = getexchange[0];
            }
            string lcBooktype1 = string.Empty;
            if (tcBooktypecode != null)
            {
                string[] getbooktype = tcBooktypecode.Split(',');
                lcBooktype1 = getbooktype[0];
            }
            new dalLDClassLibrary(CurrUserObj).OptionHistory(lcPath1, ldtCurrDate1, lnoption1, string.Empty, lcExchange1, lcBooktype1, 0, true);


            if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);
            return objDataTable;
          }
          finally
          {
              // Runs whether the query returned or threw, so the field library is always passed to
              // Kill once per call.
              DBConnection.Kill(objldclasslibrary);
          }
      }

      /// <summary>
      /// Dispatches on OptionType. "1" runs Levelbrok. "2", "3", "4", "5", "7" and "J" run
      /// getBrokeragedetail. "8" and "9" run getSubbrokerage and export XML. "A" runs the gross
      /// refund comparison and "B" runs the Jaltemex query. Any other value, null included, runs no
      /// query and keeps the empty table. It logs history with an empty path and option 0, then
      /// throws "No records found" unless ExceptionHandle is set.
      /// </summary>
      public DataTable getBrokerage(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement,
          DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring,
          string tcSubstring, string tcTransactiontype, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter,
          string lcFirmFilter, int tnEntireproduct, string tcProductfilter, string OptionType, string ExceptionHandle = "")
      {
          DataTable objDataTable = null;
          try
          {
              objDataTable = new DataTable();
              var objbrokqry = new brokerage.brokqry();
              // A separate AldeRia library is passed to the detail, gross refund and customization
              // queries. Error text is still read only from objldclasslibrary.
              Ldcommon.ldclasslibrary objldclasslibrary = new Ldcommon.ldclasslibrary();
              if (OptionType == "1")
              {
                  // Levelbrok takes neither the dbf alias nor the product filter, so those
                  // arguments are ignored for option "1".
                  objDataTable = objbrokqry.Levelbrok(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, lcFirmFilter, objldclasslibrary);
              }
              else if (OptionType == "2" || OptionType == "3" || OptionType == "4" || OptionType == "5" || OptionType == "7" || OptionType == "J")
              {
                  int lOptionType = 0;
                  // All six detail options share one query call, with option type 0 and an empty
                  // last argument. They differ only in the history entry written below.
                  objDataTable = objbrokqry.getBrokeragedetail(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, lcFirmFilter, objldclasslibrary, objldclasslibrary, tnEntireproduct, tcProductfilter, lOptionType, "");
              }
              else if (OptionType == "8" || OptionType == "9")
              {
                  objDataTable = objbrokqry.getSubbrokerage(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, lcFirmFilter, objldclasslibrary);
                  // The same query result is exported under "SubBrokerageSummary" for "8" and
                  // under "SubbrokerageDetail" for "9".
                  if (OptionType == "8")
                  {
                      DALHelper.DataTableToXml("SubBrokerageSummary", objDataTable);
                  }
                  if (OptionType == "9")
                  {
                      DALHelper.DataTableToXml("SubbrokerageDetail", objDataTable);
                  }
              }
              else if (OptionType == "A")
              {
                  // Empty strings are passed for the start and end client names, which the
                  // standalone getSubbrokerGrossRefundcompare takes from its caller.
                  objDataTable = objbrokqry.getSubbrokerGrossRefundcompare(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, lcFirmFilter, objldclasslibrary, objldclasslibrary, tnEntireproduct, tcProductfilter, "", "");
              }
              else if (OptionType == "B")
              {
                  // Option B runs the Jaltemex customization query instead of brokqry, using the
                  // same filters.
                  var JaltemexObj = new Jaltemexcustomization();
                  objDataTable = JaltemexObj.getBrokeragedetail(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, lcFirmFilter, objldclasslibrary, objldclasslibrary, tnEntireproduct, tcProductfilter);
              }
              // Inside this try block, objldclasslibrary names the local declared above, so the
              // error text comes from the library the queries were given.
              lcErrormessage = objldclasslibrary.gcErrormessage;

              if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);
              string ldtCurrDate1 = string.Empty;
              string lcPath1 = string.Empty;
              int lnoption1 = 0;
              // Each option sets its own description, path and number for OptionHistory. Option
              // "3" joins the dates with default DateTime formatting, while the other options use
              // dd/MM/yyyy.
              if (OptionType == "3")
              {
                  ldtCurrDate1 = "Date From " + tdStartdate + " To " + tdEnddate;
                  lcPath1 = "BROKQRY";
                  lnoption1 = 339;
              }

              if (OptionType == "2")
              {


                  ldtCurrDate1 = "Detail Date From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                  lcPath1 = "BROKQRY";
                  lnoption1 = 340;
              }

              if (OptionType == "1")
              {

                  ldtCurrDate1 = " Normal Date From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                  lcPath1 = "BROKQRY";
                  lnoption1 = 1284;
              }

              if (OptionType == "4")
              {

                  ldtCurrDate1 = " Graph Date From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                  lcPath1 = "BROKQRY";
                  lnoption1 = 341;
              }
              if (OptionType == "7")
              {

                  ldtCurrDate1 = "Level Wise Date  From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                  lcPath1 = "BROKQRY";
                  lnoption1 = 343;
              }
              if (OptionType == "5")
              {

                  ldtCurrDate1 = "Subbrokerage  From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                  lcPath1 = "BROKQRY";
                  lnoption1 = 346;
              }

              // "J" is the only option that logs under the path "Customer Wise" rather than
              // "BROKQRY".
              if (OptionType == "J")
              {
                  ldtCurrDate1 = "Subbroker Detail   From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                  lcPath1 = "Customer Wise";
                  lnoption1 = 344;
              }

              // "8" and "9" share option number 939 and the "Gross Refund Compare" description.
              // "A" uses the same description with 1542.
              if (OptionType == "8" || OptionType == "9")
              {

                  ldtCurrDate1 = "Gross Refund Compare Date From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                  lcPath1 = "BROKQRY";
                  lnoption1 = 939;
              }
              if (OptionType == "A")
              {

                  ldtCurrDate1 = "Gross Refund Compare Date From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                  lcPath1 = "BROKQRY";
                  lnoption1 = 1542;
              }
              if (OptionType == "B")
              {
                  ldtCurrDate1 = "Detail Date From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                  lcPath1 = "BROKQRY";
                  lnoption1 = 2588;
              }
              // Only the first comma-separated exchange and book type codes are logged. For
              // example, "X,Y" logs "X", and null logs an empty string.
              string lcExchange1 = string.Empty;
              if (tcExchangecode != null)
              {
                  string[] getexchangecode = tcExchangecode.Split(',');
                  lcExchange1 = getexchangecode[0];
              }
              string lcBooktype1 = string.Empty;
              if (tcBooktypecode != null)
              {
                  string[] getbooktypecode = tcBooktypecode.Split(',');
                  lcBooktype1 = getbooktypecode[0];
              }
              new dalLDClassLibrary(CurrUserObj).OptionHistory(lcPath1, ldtCurrDate1, lnoption1, string.Empty, lcExchange1, lcBooktype1, 0, true);


              // The emptiness check runs after OptionHistory, so an empty result is still logged.
              // A null ExceptionHandle is not equal to "", so it also suppresses the exception.
              if (ExceptionHandle == "" && objDataTable.Rows.Count <= 0) throw new Exception("No records found");
              return objDataTable;
          }
          finally
          {
              // The local library is out of scope in this finally block, so Kill receives the
              // field library created by the constructor, not the local one used for the queries.
              DBConnection.Kill(objldclasslibrary);
          }
      }

      /// <summary>
      /// A new ldclasslibrary runs the company list lookup, and the field library is passed in as
      /// its argument. No history is logged, and an empty table is returned as-is.
      /// </summary>
      public DataTable getcompanylisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring)
      {
          DataTable objDataTable1 = null;
          try
          {

              objDataTable1 = new DataTable();

              string lcWhereClause1 = string.Empty;
              var objldlibrary1 = new Ldcommon.ldclasslibrary();
              objDataTable1 = objldlibrary1.getcompanylisttable(tnAngleselection, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcMainstring, tcSubstring, objldclasslibrary);

              // Error text is read from the field library passed into the lookup, not from
              // objldlibrary1 that ran it.
              lcErrormessage = objldclasslibrary.gcErrormessage;
              if (ErrorHelper.HasError(lcErrormessage))
              {
                  throw new Exception(lcErrormessage);
              }
              return objDataTable1;
          }
          finally
          {
              DBConnection.Kill(objldclasslibrary);
          }
      }
    }
  }
