/*
 * Turns a DataTable of audit rows into typed lists: one method for jobbing audit records that pair
 * old and new brokerage values, and one for state lookup audit records. Each method hands the
 * table to dtbAuditAcGeneralDtls.MGExecuteReader, then builds one model object per row of that
 * same table. It closes the reader in finally, and on any exception it logs the error and returns
 * null. The two methods share no fields and can be called in any order.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Microsoft.VisualBasic;
using System.Collections.Generic;
using Model;

namespace BLL
{
	public partial class bllAuditAcGeneralDtls : BllDisposable
	{
						
              /// <summary>
              /// Returns one AuditJobbingSC per row of dataTableParameter, in row order, so an
              /// empty table gives an empty list rather than null; null comes back only when
              /// something inside the try throws.
              /// </summary>
              public List<Model.AuditJobbingSC> MNMultGetAuditJobbingSC(System.Data.DataTable dataTableParameter)
            {
              // Declared outside the try so finally can reach it; it stays null if MGExecuteReader
              // throws, which the null check in finally allows for.
              System.Data.IDataReader oSPExecuteReader = null;
              try
 	          {
	          oSPExecuteReader = dtbAuditAcGeneralDtls.MGExecuteReader(dataTableParameter);
              // ToList forces the whole projection to run inside the try, so a bad cell or missing
              // column throws here and is logged, instead of surfacing later when the caller
              // enumerates the result.
              return  (from System.Data.DataRow oDataRow in dataTableParameter.Rows
                       select new Model.AuditJobbingSC()
                       {
                           // Each optional column is checked with Columns.Contains, so a table
                           // lacking it yields "" for text fields and 0 for numeric ones; for
                           // example, a table holding only CBROKCODE and the two date columns
                           // gives records whose old and new rates are all 0. DMASTERMODDATE and
                           // DDETAILMODDATE are read without that check, so a table missing either
                           // makes the row indexer throw and the method return null.
                           CBROKCODE = dataTableParameter.Columns.Contains("CBROKCODE")?bllBase.StringWithoutTrim(oDataRow["CBROKCODE"], true):"",
																															COLDTERMINAL = dataTableParameter.Columns.Contains("COLDTERMINAL")?bllBase.String(oDataRow["COLDTERMINAL"], true):"",
																															CNEWTERMINAL = dataTableParameter.Columns.Contains("CNEWTERMINAL")?bllBase.String(oDataRow["CNEWTERMINAL"], true):"",
																															NOLDBROKMIN = dataTableParameter.Columns.Contains("NOLDBROKMIN")?bllBase.Double(oDataRow["NOLDBROKMIN"]):0,
																															NNEWBROKMIN = dataTableParameter.Columns.Contains("NNEWBROKMIN")?bllBase.Double(oDataRow["NNEWBROKMIN"]):0,
																															COLDBROKDEFAULT = dataTableParameter.Columns.Contains("COLDBROKDEFAULT")?bllBase.String(oDataRow["COLDBROKDEFAULT"], true):"",
																															CNEWBROKDEFAULT = dataTableParameter.Columns.Contains("CNEWBROKDEFAULT")?bllBase.String(oDataRow["CNEWBROKDEFAULT"], true):"",
																															NOLDSTARTRS = dataTableParameter.Columns.Contains("NOLDSTARTRS")?bllBase.Double(oDataRow["NOLDSTARTRS"]):0,
																															NNEWSTARTRS = dataTableParameter.Columns.Contains("NNEWSTARTRS")?bllBase.Double(oDataRow["NNEWSTARTRS"]):0,
																															NOLDENDRS = dataTableParameter.Columns.Contains("NOLDENDRS")?bllBase.Double(oDataRow["NOLDENDRS"]):0,
																															NNEWENDRS = dataTableParameter.Columns.Contains("NNEWENDRS")?bllBase.Double(oDataRow["NNEWENDRS"]):0,
																															NOLDBROKRATE = dataTableParameter.Columns.Contains("NOLDBROKRATE")?bllBase.Double(oDataRow["NOLDBROKRATE"]):0,
																															NNEWBROKRATE = dataTableParameter.Columns.Contains("NNEWBROKRATE")?bllBase.Double(oDataRow["NNEWBROKRATE"]):0,
																															COLDBROKRS = dataTableParameter.Columns.Contains("COLDBROKRS")?bllBase.String(oDataRow["COLDBROKRS"], true):"",
																															CNEWBROKRS = dataTableParameter.Columns.Contains("CNEWBROKRS")?bllBase.String(oDataRow["CNEWBROKRS"], true):"",
                              CMODULE = dataTableParameter.Columns.Contains("CMODULE")?bllBase.String(oDataRow["CMODULE"], true):"",
																															CINTERNALACTION = dataTableParameter.Columns.Contains("CINTERNALACTION")?bllBase.String(oDataRow["CINTERNALACTION"], true):"",
																															DMASTERMODDATE = bllBase.DateTime(oDataRow["DMASTERMODDATE"]),
																															CMASTERUSERNAME = dataTableParameter.Columns.Contains("CMASTERUSERNAME")?bllBase.String(oDataRow["CMASTERUSERNAME"], true):"",
																															CMASTERMACHINEIP = dataTableParameter.Columns.Contains("CMASTERMACHINEIP")?bllBase.String(oDataRow["CMASTERMACHINEIP"], true):"",
																															DDETAILMODDATE = bllBase.DateTime(oDataRow["DDETAILMODDATE"]),
																															CDETAILUSERNAME = dataTableParameter.Columns.Contains("CDETAILUSERNAME")?bllBase.String(oDataRow["CDETAILUSERNAME"], true):"",
																															CDETAILMACHINEIP = dataTableParameter.Columns.Contains("CDETAILMACHINEIP")?bllBase.String(oDataRow["CDETAILMACHINEIP"], true):"",
									} ).ToList();
			    }
				  catch (Exception ex)
 				  {
                    // GetCurrentMethod supplies this method's name to the log entry; the message
                    // and stack trace come straight from the caught exception.
                    bllBase.oBLogError.MError(false, ex.Message, ex.StackTrace, MethodInfo.GetCurrentMethod().Name);
 				  }
				  finally
 				  {
 				    // Runs after the list is built or the error is logged, so the reader is closed
 				    // on both the success and failure paths.
 				    if (oSPExecuteReader != null) oSPExecuteReader.Close();
				  }
             // Reached only after the catch, since the try returns directly on success.
             return null;
            }
									
              /// <summary>
              /// Follows the same pattern as the jobbing method, producing one AuditStateLookupSC
              /// per table row, or null after a logged exception.
              /// </summary>
              public List<Model.AuditStateLookupSC> MNMultGetAuditStateLookupSC(System.Data.DataTable dataTableParameter)
            {
              System.Data.IDataReader oSPExecuteReader = null;
              try
 	          {
	          oSPExecuteReader = dtbAuditAcGeneralDtls.MGExecuteReader(dataTableParameter);
              return  (from System.Data.DataRow oDataRow in dataTableParameter.Rows
                       select new Model.AuditStateLookupSC()
                       {
                           // CSTATE and CCOUNTRY go through StringWithoutTrim, unlike the other
                           // text columns, which use String. DMODDATE has no Columns.Contains
                           // check, so a table without that column ends in the catch and a null
                           // result.
                           CSTATE = dataTableParameter.Columns.Contains("CSTATE")?bllBase.StringWithoutTrim(oDataRow["CSTATE"], true):"",
																															CCOUNTRY = dataTableParameter.Columns.Contains("CCOUNTRY")?bllBase.StringWithoutTrim(oDataRow["CCOUNTRY"], true):"",
                              COLDSTAMPSTATE = dataTableParameter.Columns.Contains("COLDSTAMPSTATE")?bllBase.String(oDataRow["COLDSTAMPSTATE"], true):"",
																															CNEWSTAMPSTATE = dataTableParameter.Columns.Contains("CNEWSTAMPSTATE")?bllBase.String(oDataRow["CNEWSTAMPSTATE"], true):"",
																															COLDNCDXSTATECODE = dataTableParameter.Columns.Contains("COLDNCDXSTATECODE")?bllBase.String(oDataRow["COLDNCDXSTATECODE"], true):"",
																															CNEWNCDXSTATECODE = dataTableParameter.Columns.Contains("CNEWNCDXSTATECODE")?bllBase.String(oDataRow["CNEWNCDXSTATECODE"], true):"",
																															NOLDSERVICETAX = dataTableParameter.Columns.Contains("NOLDSERVICETAX")?bllBase.Double(oDataRow["NOLDSERVICETAX"]):0,
																															NNEWSERVICETAX = dataTableParameter.Columns.Contains("NNEWSERVICETAX")?bllBase.Double(oDataRow["NNEWSERVICETAX"]):0,
                              CMODULE = dataTableParameter.Columns.Contains("CMODULE")?bllBase.String(oDataRow["CMODULE"], true):"",
																															CINTERNALACTION = dataTableParameter.Columns.Contains("CINTERNALACTION")?bllBase.String(oDataRow["CINTERNALACTION"], true):"",
																															DMODDATE = bllBase.DateTime(oDataRow["DMODDATE"]),
																															CUSERNAME = dataTableParameter.Columns.Contains("CUSERNAME")?bllBase.String(oDataRow["CUSERNAME"], true):"",
																															CMACHINEIP = dataTableParameter.Columns.Contains("CMACHINEIP")?bllBase.String(oDataRow["CMACHINEIP"], true):"",
									} ).ToList();
			    }
				  catch (Exception ex)
 				  {
                    bllBase.oBLogError.MError(false, ex.Message, ex.StackTrace, MethodInfo.GetCurrentMethod().Name);
 				  }
				  finally
 				  {
 				    // Closes the reader on both paths, as in the jobbing method.
 				    if (oSPExecuteReader != null) oSPExecuteReader.Close();
				  }
             // Only reached after an exception has been logged.
             return null;
            }
												
	}
}
