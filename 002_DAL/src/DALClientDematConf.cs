/*
 * Wraps the demat confirmation routines for one user. The constructor opens a connection on a
 * shared ldclasslibrary instance. Each method hands that instance to a routine in
 * dematconfirmation.dematconf or ldclasslibrary, reads the instance's gcErrormessage, and turns an
 * error reported there into an exception. Every method kills the connection held by that instance
 * in a finally block, whether the call succeeded or threw. Results come back as DataTables, except
 * getDematHldgsDatfiles, which writes the fetched rows to a data file and returns that file's
 * path.
 */
using System;
using System.Data;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;

namespace DAL
{
   public partial class DALClientDematConf
    {
       #region "Database object"
        Database MyDb;
        /// <summary>
        /// Holds the gcErrormessage text read after the most recent routine call. Each method
        /// overwrites it and uses it only for the error check that follows.
        /// </summary>
        string tcErrormsg;
        Model.modUser _CurrUserObj;
        /// <summary>
        /// Shared by every method: it carries the connection set up in the constructor and receives
        /// the error text of each routine it is passed to.
        /// </summary>
        private Ldcommon.ldclasslibrary _ldclass = null;


      #endregion

       #region "Constructors "
       public DALClientDematConf(Model.modUser vCurrUserObj)
       {
           // The library instance must exist before Initconnection runs, because Initconnection is
           // given it to set up the connection that every later call uses.
           _ldclass = new Ldcommon.ldclasslibrary();
           CurrUserObj = vCurrUserObj;
           System.String initconnectrtn = DBConnection.Initconnection(CurrUserObj, _ldclass, "");
       }
      #endregion

       #region "Properties"

       /// <summary>
       /// Private, so the user passed to the constructor cannot be replaced from outside; the
       /// methods read it for history entries and for FirmNumber.
       /// </summary>
       private Model.modUser CurrUserObj
       {
           get { return _CurrUserObj; }
           set { _CurrUserObj = value; }
       }

       #endregion

       #region "spread"
       /// <summary>
       ///  This routine populates the demat transactions
       /// </summary>
       /// <returns></returns>
       public DataTable FinanceDematTran(System.String tcDatacriteria,
                                        System.DateTime tdStartdate,
                                        System.DateTime tdEnddate,
                                        System.Int32 tnIncludebeneficiary,
                                        System.String tcClientfilter,
                                        System.Int32 tnEntireexchange,
                                        System.String tcExchangecode,
                                        System.String tcStartclientnamefilter,
                                        System.String tcEndclientnamefilter,
                                        System.String tcMainstring = "",
                                        System.String tcSubstring = "",
                                        System.Int32 tnEconfirmFlag = 0)
       {
           // Runs the fetch, the error check, the history entry and the connection kill, in that
           // order.
           try
           {
               DataTable dtReturn = new DataTable();
               dematconfirmation.dematconf obj = new dematconfirmation.dematconf();
               // The constant 2 fills the routine's seventh argument. The caller's filters go
               // through unchanged, including the optional main and sub strings and the
               // e-confirmation flag.
               dtReturn = obj.demattransaction(_ldclass, tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, tcClientfilter, 2, tnEntireexchange, tcExchangecode, tcStartclientnamefilter, tcEndclientnamefilter, tcMainstring, tcSubstring, tnEconfirmFlag);
               tcErrormsg = _ldclass.gcErrormessage;

               // The routine reports failure through gcErrormessage rather than by throwing, so
               // this check is what turns a failure into an exception. The history entry below is
               // written only when the check passes.
               if (ErrorHelper.HasError(tcErrormsg))
                   throw new Exception(tcErrormsg);

               System.String tcEventdesc = "" + Convert.ToString(tcClientfilter);
               // Records the run in the option history under DEMAT, with the client filter as its
               // description.
               new dalLDClassLibrary(CurrUserObj).OptionHistory("DEMAT", tcEventdesc, 337);
               return dtReturn;
           }
           catch (Exception ex)
           {
               // Throws a new Exception carrying only the message, so callers see the text but not
               // the original exception type or stack trace.
               throw new Exception(ex.Message);
           }
           finally
           {
               //Kill the DB Connection after all the datarows are retrieved
               DBConnection.Kill(_ldclass);
           }
       }

       /// <summary>
       ///  This routine populates the demat transactions
       /// </summary>
       /// <returns></returns>
       public DataTable demattransaction(System.String tcDatacriteria,
                                        System.DateTime tdStartdate,
                                        System.DateTime tdEnddate,
                                        System.Int32 tnIncludebeneficiary,
                                        System.String tcClientfilter,
                                        System.Int32 tnEntireexchange,
                                        System.String tcExchangecode,
                                        System.String tcStartclientnamefilter,
                                        System.String tcEndclientnamefilter,
                                        System.String tcMainstring = "",
                                        System.String tcSubstring = "",
                                        System.Int32 tnEconfirmFlag = 0)
       {
           // Performs exactly the steps of FinanceDematTran, with the same arguments and the same
           // history entry; the two differ only in name.
           try
           {
               DataTable dtReturn = new DataTable();
               dematconfirmation.dematconf obj = new dematconfirmation.dematconf();
               dtReturn = obj.demattransaction(_ldclass, tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, tcClientfilter, 2, tnEntireexchange, tcExchangecode, tcStartclientnamefilter, tcEndclientnamefilter, tcMainstring, tcSubstring, tnEconfirmFlag);
               tcErrormsg = _ldclass.gcErrormessage;

               if (ErrorHelper.HasError(tcErrormsg))
                   throw new Exception(tcErrormsg);

               System.String tcEventdesc = "" + Convert.ToString(tcClientfilter);
               new dalLDClassLibrary(CurrUserObj).OptionHistory("DEMAT", tcEventdesc, 337);
               return dtReturn;
           }
           catch (Exception ex)
           {
               throw new Exception(ex.Message);
           }
           finally
           {
               //Kill the DB Connection after all the datarows are retrieved
               DBConnection.Kill(_ldclass);
           }
       }

       /// <summary>
       ///  This routine populates the beneficiary holdings
       /// </summary>
       /// <returns></returns>
       public DataTable beneficiaryholding(System.DateTime tdStartdate,
                                          System.DateTime tdEnddate,
                                          System.String tcMainstring,
                                          System.Int32 tnEconfirmFlag = 0,
                                          System.Boolean ShowMsg = true)
       {
           try
           {
               DataTable dtReturn = new DataTable();
               Ldcommon.ldclasslibrary obj = new Ldcommon.ldclasslibrary();
               // A fresh ldclasslibrary runs the query, but _ldclass is passed in as well, and it
               // is _ldclass whose gcErrormessage is read next. tdEnddate fills two positions and
               // tdStartdate one; the other arguments are fixed constants.
               dtReturn = obj.beneficiaryholding(0, 8, "", "", tdEnddate, "", "", "", 1, "", tcMainstring, 0, "", tdEnddate, tdStartdate, _ldclass, tnEconfirmFlag);
               tcErrormsg = _ldclass.gcErrormessage;

               // With ShowMsg false, no error is raised: the table the routine returned is handed
               // back as it is, and the error text stays only in tcErrormsg.
               if (ShowMsg && ErrorHelper.HasError(tcErrormsg))
                   throw new Exception(tcErrormsg);
               return dtReturn;
           }
           catch (Exception ex)
           {
               throw new Exception(ex.Message);
           }
           finally
           {
               //Kill the DB Connection after all the datarows are retrieved
               DBConnection.Kill(_ldclass);
           }
       }

       /// <summary>
       ///  This routine writes the demat holdings digital data file
       /// </summary>
       /// <returns>path of the written file</returns>
       public System.String getDematHldgsDatfiles(System.Int32 tnAngleselection,
                                                  System.Int32 tnDatasessionid,
                                                  System.String tcDbfalias,
                                                  System.String tcOrdercriteria,
                                                  System.String tcMainstring,
                                                  System.String tcSubstring,
                                                  System.String tcBackend,
                                                  System.String ReportLocation,
                                                  System.String tcDigitalprovider,
                                                  System.DateTime tdStartdate,
                                                  System.DateTime tdEnddate,
                                                  System.String DigitalFileName = "")
       {
           // There is no catch here, so exceptions reach the caller unchanged; the connection is
           // still killed in finally.
           try
           {
               dematconfirmation.dematconf obj = new dematconfirmation.dematconf();
               DataTable dtReturn = new DataTable();
               // A blank main string means all clients: for example, an empty string gives
               // tnAllclients 1 and any other text gives 0. The string is then cleared, so the
               // filter routine gets only this flag and not the caller's text.
               System.Int32 tnAllclients = tcMainstring == "" ? 1 : 0;
               tcMainstring = string.Empty;
               dtReturn = obj.Dematconfdigitalfilter(tnAngleselection, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcMainstring, tcSubstring, tcBackend, _ldclass, ReportLocation, tcDigitalprovider, tdStartdate, tdEnddate, tnAllclients);
               tcErrormsg = _ldclass.gcErrormessage;

               if (ErrorHelper.HasError(tcErrormsg))
                   throw new Exception(tcErrormsg);

               // The default target is the download path with a new GUID as the name.
               // DigitalFileName replaces the GUID when it is not blank.
               System.String filepath = bllBase.getDownloadPath() + "" + Guid.NewGuid().ToString() + "";
               if (!string.IsNullOrWhiteSpace(DigitalFileName))
                   filepath = bllBase.getDownloadPath() + "" + DigitalFileName + "";

               // A non-blank ReportLocation overrides the download path. The folder is created
               // first if it is missing, so the write below has a directory to go into.
               if (!string.IsNullOrWhiteSpace(ReportLocation))
               {
                   if (!Directory.Exists(ReportLocation))
                       Directory.CreateDirectory(ReportLocation);

                   // When the user's FirmNumber is empty, the name comes from tdEnddate and
                   // DigitalFileName is not used even if given. Otherwise DigitalFileName is used
                   // if it is not blank, and a new GUID if it is.
                   if (CurrUserObj.FirmNumber == "")
                       filepath = ReportLocation + "" + tdEnddate.ToString("") + "";
                   else if (!string.IsNullOrWhiteSpace(DigitalFileName))
                       filepath = ReportLocation + "" + DigitalFileName + "";
                   else
                       filepath = ReportLocation + "" + Guid.NewGuid().ToString() + "";
               }

               // Writes the filtered rows to the chosen path; the method returns that same path.
               new dalContracts(CurrUserObj).DigitalDatFile(dtReturn, filepath, "", "");
               return filepath;
           }
           finally
           {
               //Kill the DB Connection after all the datarows are retrieved
               DBConnection.Kill(_ldclass);
           }
       }

       /// <summary>
       ///  This routine populates the client list
       /// </summary>
       /// <returns></returns>
       public DataTable getClientlisttable(System.Int32 tnAngleselection,
                                           System.String tcMainstring,
                                           System.String tcSubstring)
       {
           try
           {
               DataTable dtReturn = new DataTable();
               dematconfirmation.dematconf obj = new dematconfirmation.dematconf();
               // Passes the angle selection and both filter strings, with 0 and empty strings in
               // the other positions.
               dtReturn = obj.getClientlisttable(tnAngleselection, 0, string.Empty, string.Empty, tcMainstring, tcSubstring, "", _ldclass);
               tcErrormsg = _ldclass.gcErrormessage;

               if (ErrorHelper.HasError(tcErrormsg))
                   throw new Exception(tcErrormsg);
               return dtReturn;
           }
           catch (Exception ex)
           {
               throw new Exception(ex.Message);
           }
           finally
           {
               //Kill the DB Connection after all the datarows are retrieved
               DBConnection.Kill(_ldclass);
           }
       }
       #endregion
    }
}
