/*
 * Converts an imported bank file into receipt rows and logs the action. The constructor creates
 * one shared ldclasslibrary object, passes it to DBConnection.Initconnection, and then resolves
 * the Database for the current user. FrontendconvertoReceiptfile writes an option history entry
 * and hands the shared object to cashjournal for the conversion. It then checks that object's
 * gcErrormessage and the row count, and always ends with DBConnection.Kill on the same object.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using cashandjournal;
using Model;
using Ldcommon;
namespace DAL
{
   public partial class dalBankRecFile : DalDispose


   {

      /// <summary>
      /// Database resolved for the current user once the connection has been initialized in the
      /// constructor.
      /// </summary>
      private Database gdatabaseDB;
      private modUser mcurrUserObj;
      /// <summary>
      /// Shared state for the connection: it goes to Initconnection, then to the conversion call,
      /// its gcErrormessage is read afterwards, and it is finally passed to Kill.
      /// </summary>
      Ldcommon.ldclasslibrary mcclasslibrary = null;
      public dalBankRecFile(modUser currUserObj)

      {

         // Created first because Initconnection on the next lines needs it.
         this.mcclasslibrary = new Ldcommon.ldclasslibrary();
         this.CurrUserObj = currUserObj;
         var gcErrormessage = DBConnection.Initconnection(CurrUserObj, this.mcclasslibrary, "");


         gdatabaseDB = DBHelper.GetDatabase(CurrUserObj);
      }
      modUser CurrUserObj
      {
         get { return this.mcurrUserObj; }
         set { this.mcurrUserObj = value; }
      }


      /// <summary>
      /// Returns the converted receipt table; tcFiletoimport and tcReversalfile are filled by the
      /// cashjournal call. It throws when the library reports an error or when no rows come back.
      /// </summary>
      public System.Data.DataTable FrontendconvertoReceiptfile(int tnDatasessionid, string tcImportfile, string tcFilepath,
                                           out string tcFiletoimport, string tcRecseries, string tcBankcode,
    string tcExchangecode, string tcReceiptline1, string tcReceiptline2,
    string tcReceiptline3, string tcReceiptline4,
    int tnAngleselection,
    int tnIgnoreThirdpartychq,
    string tcFiletype, string tcBanktype, int tnProductcode, string tcMainFilename,
    int tnAccountnumberpluscode, out string tcReversalfile, int tnUsebanknarration, string tcReverseline1,
    string tcReverseline2, string tcReverseline3, string tcReverseline4, int tnPurpose, int tnMissingtransfer,
    string tcMissingtransfercode, int tnUsebackofficecode)
      {

         var lcRemarks = "BankCode:" + tcBankcode + " ExchangeCode: " + tcExchangecode + " Import File: ";

         // Logged before the conversion runs, so the history entry exists even if the import later
         // throws.
         new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("64", lcRemarks, 1419, "VERIFIED", "", "", 0, true, 1);



         DataTable ldt = new DataTable();
         try
         {
            cashandjournal.cashjournal lobjcashandjournal = new cashandjournal.cashjournal();
            bool lopenselfcall = false;
            if (lopenselfcall)
            {

               ldt = FrontendconvertoReceiptfile(tnDatasessionid,
                                            this.mcclasslibrary, tcImportfile, tcFilepath, out tcFiletoimport,
                                            tcRecseries, tcBankcode, tcExchangecode, tcReceiptline1, tcReceiptline2,
                                            tcReceiptline3, tcReceiptline4, tnAngleselection,
                                            tnIgnoreThirdpartychq, tcFiletype, tcBanktype, tnProductcode, tcMainFilename,
                                            tnAccountnumberpluscode, out tcReversalfile, tnUsebanknarration,
                                            tcReverseline1, tcReverseline2, tcReverseline3, tcReverseline4,
                                            tnPurpose, tnMissingtransfer, tcMissingtransfercode, tnUsebackofficecode);

            }
            else
            {
               // Errors are not returned here: cashjournal reports them through the shared library
               // object, which is checked right after.
               ldt = lobjcashandjournal.FrontendconvertoReceiptfile(tnDatasessionid,
                                                   this.mcclasslibrary, tcImportfile, tcFilepath, out tcFiletoimport,
                                                   tcRecseries, tcBankcode, tcExchangecode, tcReceiptline1, tcReceiptline2,
                                                   tcReceiptline3, tcReceiptline4, tnAngleselection,
                                                   tnIgnoreThirdpartychq, tcFiletype, tcBanktype, tnProductcode, tcMainFilename,
                                                   tnAccountnumberpluscode, out tcReversalfile, tnUsebanknarration,
                                                   tcReverseline1, tcReverseline2, tcReverseline3, tcReverseline4, tnPurpose,
                                                   tnMissingtransfer, tcMissingtransfercode, tnUsebackofficecode);

            }


            // Read after the conversion so it holds any error set during that call.
            var gcErrormessage = this.mcclasslibrary.gcErrormessage;

            if (ErrorHelper.HasError(gcErrormessage))
            {
               throw new Exception(gcErrormessage);
            }

            // An empty result counts as a failure, so callers never receive a table with zero
            // rows.
            if (ldt.Rows.Count <= 0)
            {
               throw new Exception("No collection imported from the file");
            }

         }
         finally
         {
            // Close Connection and Free the Object
            DBConnection.Kill(this.mcclasslibrary);

         }

         // Reached only with no error and at least one row; the finally block has already killed
         // the connection by this point.
         return ldt;
      }
   }

}
