/*
 * Data-access wrapper for firm-level security screens: the constructor opens a connection through
 * DBConnection.Initconnection on a shared ldclasslibrary object, and each data method writes an
 * audit entry through dalLDClassLibrary.OptionHistory, then hands that shared object to a helper
 * library (masterclass, ldclasslibrary, clientdashboard, Inspection, WebRequestput). After the
 * helper returns, its gcErrormessage is copied into cErrormessage and turned into an exception
 * when ErrorHelper.HasError flags it. Every data method passes the shared object to
 * DBConnection.Kill in its finally block, while Initconnection runs only in the constructor.
 */
using ftpservertransfer;
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using Model;
using System.IO;
using clientdashboard;
using masterclass;

namespace DAL
{
	public class dalFirmLvlSecurity
	{
		/// <summary>
		/// Last message read back from LdlibraryObj.gcErrormessage after a helper call; it decides
		/// whether the method throws.
		/// </summary>
		private string cErrormessage;
		private Model.modUser currUserObj;
		/// <summary>
		/// Shared by every helper call: carries the open connection (gcConn) in and the error text
		/// (gcErrormessage) back out.
		/// </summary>
		private Ldcommon.ldclasslibrary LdlibraryObj = null;
		public dalFirmLvlSecurity(Model.modUser vCurrUserObj)
		{
			this.CurrUserObj = vCurrUserObj;
            LdlibraryObj = new Ldcommon.ldclasslibrary();
            // Opens the connection on LdlibraryObj; the returned file name is kept only in this
            // local.
            string ccxmlfilename = DBConnection.Initconnection(this.CurrUserObj, LdlibraryObj);
        }
         private Model.modUser CurrUserObj
        {
            get
            {
                return currUserObj;
            }
            set
            {
                currUserObj = value;
            }
        }
        #region To get firm level rights 
        /// <summary>
        /// Returns SQL text only and touches no connection. The CASE maps nine known comp_name
        /// values to fixed labels and anything else to an empty string; rows are limited to
        /// comp_code not starting with 9, not in the six listed codes, and deactive_value 0, sorted
        /// by rnk.
        /// </summary>
        public string FrmLvlSecQuiry()
        {
            string query = "";
            query = "SELECT   comp_name, comp_name group1, comp_name group2, comp_name  description,";
            // This piece ends with else '' and the next one starts with End, so they join as else
            // ''End, which the query parses as END.
            query+="case comp_name when 'LD_Ecorp' then 'EXCH0001-ECORP' when 'LD_ALSUBROKER' then 'EXCH0002-SUBROKER' when 'LD_Datagateway' then 'EXCH0003-SUBROKER' when 'LD_WAP' then 'EXCH0004-CPP/WIC' when 'LD_XML' then 'EXCH0005-CPP/WIC' when 'LD_MAOSS' then 'EXCH0006-CPP/WIC' when 'LD_TC' then 'EXCH0007-SSP/ISP' when 'LD_CDSL' then 'EXCH0008-DP' when 'LD_Global' then 'EXCH0009-ALL' else ''";
            query+="End from  init_comp_master where comp_code not like '9%' and comp_code not in ('0007','5016','0700','0150','0011','1000') and deactive_value=0 order by rnk";
            return query;
        }
        #endregion 
        #region To get the master label identifier 
         public DataTable getMasterLabelidentifier()
         {
             DataTable ldt = null;
            try
            {

                // audit trail code starts
                string laudit = "SELECT   comp_name, comp_name group1, comp_name group2, comp_name  description,case comp_name when 'LD_Ecorp' then 'EXCH0001-ECORP' when 'LD_ALSUBROKER' then 'EXCH0002-SUBROKER' when 'LD_Datagateway' then 'EXCH0003-SUBROKER' when 'LD_WAP' then 'EXCH0004-CPP/WIC' when 'LD_XML' then 'EXCH0005-CPP/WIC' when 'LD_MAOSS' then 'EXCH0006-CPP/WIC' when 'LD_TC' then 'EXCH0007-SSP/ISP' when 'LD_CDSL' then 'EXCH0008-DP' when 'LD_Global' then 'EXCH0009-ALL' else ''End from  init_comp_master where comp_code not like '9%' and comp_code not in ('0007','5016','0700','0150','0011','1000') and deactive_value=0 order by rnk";
                (new dalLDClassLibrary(this.CurrUserObj)).OptionHistory("getMasterLabelidentifier()", laudit, 835, "GetData");
                // audit trail code stops
                masterclass.masterclass masterclass = new masterclass.masterclass();
                // The audited SQL above has the same text FrmLvlSecQuiry builds but is only
                // logged; the rows come from masterclass using the shared connection.
                ldt = masterclass.getMasterLabelidentifier(LdlibraryObj);

                cErrormessage = LdlibraryObj.gcErrormessage;
                if (ErrorHelper.HasError(this.cErrormessage))
                    throw new Exception(this.cErrormessage);
                return ldt;
            }
            finally
            {
                DBConnection.Kill(this.LdlibraryObj);
            }

        }
         #endregion
         #region To update master label identifier 
         public string  updateMasterlabel(string  tcxmlFilename)
         {
             string ldt = null;
             try
             {
                 // audit trail code starts
                 string laudit = "LD_MASTERLABELIDENTIFIER---Import XML File";
                 new dalLDClassLibrary(this.CurrUserObj).OptionHistory("updateMasterlabel()", laudit, 835, "InsData");
                 // audit trail code stops
             masterclass.masterclass masterclass = new masterclass.masterclass();
            // The XML file name is passed through unchanged; the audit text records only a fixed
            // import label, not the file name.
            ldt= masterclass.updateMasterlabel(LdlibraryObj, tcxmlFilename);

                cErrormessage = LdlibraryObj.gcErrormessage;
                if (ErrorHelper.HasError(this.cErrormessage))
                    throw new Exception(this.cErrormessage);
                return ldt;
            }
            finally
            {
                DBConnection.Kill(this.LdlibraryObj);
            }
         }
         #endregion
         #region To get Firm Rigts data 
         public DataTable getFirmrights(Int32 tnAngleselection, string tcOperator, string tcCalledFor)
         {
             DataTable ldt = null;
             try
             {
                 // tcCalledFor appears only in the audit text and is not passed to the data call.
                 new dalLDClassLibrary(this.CurrUserObj).OptionHistory("FrmLvlSec()", "Firm rights data for " + tcCalledFor + " call ", 672, "GetData");
                 Ldcommon.ldclasslibrary alderia = new Ldcommon.ldclasslibrary();
                 // A fresh ldclasslibrary makes the call, but the connection and the error text
                 // come from LdlibraryObj, so the error is read from LdlibraryObj, not from this
                 // new instance.
                 ldt = alderia.getFirmrights(tnAngleselection, tcOperator, LdlibraryObj);


                 cErrormessage = LdlibraryObj.gcErrormessage;
                 if (ErrorHelper.HasError(this.cErrormessage))
                     throw new Exception(this.cErrormessage);
                 return ldt;
             }
             finally
             {
                 DBConnection.Kill(this.LdlibraryObj);
             }

         }
         #endregion

         #region To get internet trading volume 
         public DataTable getInternetTradingvolume(Int32 tnEntiredates, DateTime tdStartdate, DateTime tdEnddate, string tcExchangefilter, Int32 tnStrikepriceplusprem, string tcClientCode = "")
         {
             DataTable ldt = null;
             try
             {

                 // A non-blank client code picks the client dashboard source and its own audit id;
                 // otherwise the date-range inspection source is used with the client code left
                 // out.
                 if (!string.IsNullOrWhiteSpace(tcClientCode))
                 {
                     // audit trail code starts
                     string laudit = "Inspection of books of accounts for the dealing code - " + tcClientCode.Split(',').GetValue(0);
                     new dalLDClassLibrary(this.CurrUserObj).OptionHistory("Inspectionofbooksofaccounts()", laudit, 2775, "GetData");
                     // audit trail code stops
                     clientdashboard.clientdashboard clientdashboard = new clientdashboard.clientdashboard();
                     ldt = clientdashboard.getInternetTradingvolume(tnEntiredates, tdStartdate, tdEnddate, tcExchangefilter, LdlibraryObj, tnStrikepriceplusprem,tcClientCode);
                 }
                 else
                 {
                     // audit trail code starts
                     string laudit = "Inspection of books of accounts from " + tdStartdate.ToString("dd-MMM-yyyy") + " to " + tdEnddate.ToString("dd-MMM-yyyy");
                     new dalLDClassLibrary(this.CurrUserObj).OptionHistory("Inspectionofbooksofaccounts()", laudit, 1699, "GetData");
                     // audit trail code stops
                     Inspection.Inspectionofbooksofaccounts Inspectionofbooksofaccounts = new Inspection.Inspectionofbooksofaccounts();
                     ldt = Inspectionofbooksofaccounts.getInternetTradingvolume(tnEntiredates, tdStartdate, tdEnddate, tcExchangefilter, LdlibraryObj, tnStrikepriceplusprem);
                 }
                 cErrormessage = LdlibraryObj.gcErrormessage;
                 // The built extraction library reports a good run with its row count ("No. of rows====> n").
                 if (!this.cErrormessage.StartsWith("Successfully retrieved records.") && !this.cErrormessage.StartsWith("No. of rows") && ErrorHelper.HasError(this.cErrormessage))
                     throw new Exception(this.cErrormessage);
                 return ldt;
             }
             finally
             {
                 DBConnection.Kill(this.LdlibraryObj);
             }

         }
         #endregion

         #region Exexute procedure Firm level security 
         public string ExProcFirmLvlSec(FirmLvlSecurityParam vGetFirmLvlParam, string FilePath, string FileName)
         {
             string returnvalue = null;
             OracleTransaction txn = null;

             // audit trail code starts
             (new dalLDClassLibrary(this.CurrUserObj)).OptionHistory("FrmLvlSec()", "Application Security Info file through FTP server", 672, "GetData");
             // audit trail code stops
             try
             {
                 // The file is uploaded first; an upload error throws before any transaction
                 // starts, so txn stays null and the catch skips the rollback.
                 WebRequestput.Serverfileupload("", FilePath, FileName, LdlibraryObj);
                 cErrormessage = LdlibraryObj.gcErrormessage;
                 if (ErrorHelper.HasError(this.cErrormessage))
                     throw new Exception(this.cErrormessage);
                 txn = LdlibraryObj.gcConn.BeginTransaction();
                 OracleCommand cmd = LdlibraryObj.gcConn.CreateCommand();
                 cmd.CommandText = "pr_upd_cdsldp";
                 cmd.CommandType = CommandType.StoredProcedure;
                 cmd.Transaction = txn;
                 // The procedure receives the file name and directory from the parameter object,
                 // not the FilePath and FileName used for the upload; both are sent as CHAR of
                 // size 20.
                 cmd.Parameters.Add(new OracleParameter("icfilename", OracleDbType.Char, 20)).Value = vGetFirmLvlParam.icfilename;
                 cmd.Parameters.Add(new OracleParameter("icfilederectory", OracleDbType.Char, 20)).Value = vGetFirmLvlParam.icfilederectory;
                 int row = cmd.ExecuteNonQuery();
                 txn.Commit();
                 // The method either returns "Y" after the commit or throws, so callers never see
                 // null from a completed call.
                 returnvalue = "Y";
             }
             catch (Exception ex)
             {
                 if (txn != null) txn.Rollback();
                 // An ORA-20001 raised by the procedure is replaced with a fixed message about the
                 // flat files and input tables; any other error is rethrown with its message only.
                 if (ex.Message.Contains("ORA-20001"))

                     throw new Exception("Check the Flat Files and the Input Tables");
                 else
                     throw new Exception(ex.Message);
             }
             finally
             {
                 DBConnection.Kill(this.LdlibraryObj);
             }
             return returnvalue;
         }
         #endregion
    }
}
