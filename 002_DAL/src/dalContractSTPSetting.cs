/*
 * Reads and saves per-firm contract STP settings rows from the ContractSTP table for the current
 * user's firm, using a database chosen from that user when the object is built. The two read
 * methods assemble SQL text, narrow it to the firm and to a login-operator filter, bind cursor
 * parameters through DBHelper and return a DataSet. The save method passes every setting as a
 * string parameter to a stored procedure and reports success or the exception text as a string.
 * Both the grid read and the save also write an option-history entry through dalLDClassLibrary.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Security.Cryptography;


namespace DAL
{
    public partial class dalContractSTPSetting
    {

        #region "Private Variable Declaration"

        /// <summary>
        /// Resolved once in the constructor from the current user and shared by every query and
        /// stored-procedure call in this class.
        /// </summary>
        private Database m_objdatabase;
        private string lcWhereFlds;
        
        private Ldcommon.ldclasslibrary m_objLdClass = null;
        /// <summary>
        /// Backing field for CurrUserObj; its FirmNumber and FinancialYear feed the queries and the
        /// save parameters.
        /// </summary>
        private Model.modUser m_objCurrUserObj;
        #endregion


        #region "CurrUserObj Property"
        /// <summary>
        /// Get and set currUserObj from DAL class 
        /// </summary>
        public dalContractSTPSetting(Model.modUser vCurrUserObj)
        {
            m_objLdClass = new Ldcommon.ldclasslibrary();
            // The user must be stored before the next line, because GetDatabase is called with the
            // CurrUserObj property, which reads this field.
            CurrUserObj = vCurrUserObj;
            m_objdatabase = DBHelper.GetDatabase(CurrUserObj);

        }
        private Model.modUser CurrUserObj
        {
            get
            {
                return m_objCurrUserObj;
            }
            set
            {
                m_objCurrUserObj = value;
            }
        }
        #endregion


        #region "GetContractSTPSetting  Method added On 14Aug13"
        /// <summary> Gets the contract STP settings of the firm.
        /// If AllRecords is true only the record count is fetched, otherwise the settings rows,
        /// filtered by client code when one is given.
        /// <Returns>returns the value with the dataset type </Returns>
        /// </summary>
        public DataSet GetContractSTPSetting(int? vRecordnumber, bool AllRecords, string ccliencode, out int Count)
        {
            // Starts as an empty DataSet, but it is only returned when execution succeeds, since
            // exceptions propagate out of the try.
            DataSet pds = new DataSet();
            DbCommand lcSqlCommand = null;
            string lcQry = String.Empty;

            Ldcommon.ldclasslibrary oldclasslibrary = new Ldcommon.ldclasslibrary();
            // Initconnection receives the same library instance that later builds the
            // login-operator filter, so both calls work on one per-call object rather than the
            // class field.
            string lcLoginOperator = DBConnection.Initconnection(CurrUserObj, oldclasslibrary); //Change for New DB Server
            try
            {
                // The out parameter is set to zero here; in count mode the actual number comes
                // back in the FirmRecordCount column of the returned DataSet.
                Count = 0;
                if (AllRecords)
                {

                    lcQry = @"Select Count(1) FirmRecordCount From";

                    // The firm number is appended without quotes here, whereas GetContactSTPGrid
                    // wraps it in quotes.
                    lcQry = lcQry + " ContractSTP TI Where TI.idcfirmNumber=" + CurrUserObj.FirmNumber + "";
                    // Restricts rows by the owner-code columns according to the logged-in
                    // operator, so the count matches what the operator may see in the grid.
                    lcQry += oldclasslibrary.Loginoperatorfilter("TI.icOnwnCode", "TI.icwwOwnCode", 1, true);

                    string[] whereFilds = { lcQry };
                    // The one-element array is passed through DBHelper.QueryCreator and its result
                    // replaces the query text before execution.
                    lcQry = DBHelper.QueryCreator(whereFilds);
                }

                else
                {
                    lcQry = @"Select TI.icOnwnCode,TI.icfibsacct,TI.ictermcode,TI.idcfirmNumber,TI.ictradeownac,TI.icinstclient,TI.icfiiclient,";
                    lcQry += " TI.icwarehouseclient,TI.icservicetax,TI.icturnovertax, TI.icstampcharges,TI.icothercharges,TI.iclien1,TI.iclien2,";
                    lcQry += " TI.iclien3,TI.iclien4,TI.iclien5,TI.icprintcontract,TI.icprintbill,TI.icbsecustodian,TI.icnsecustodian,";
                    lcQry += " TI.icbsefocustodian,TI.icnsefocustodian,IDC.icclientname,TI.icsttaxes,TI.icinstpagebreak, TI.icbankcode,";
                    lcQry += " TI.ictaxincl, TI.icsebregino, TI.icstpprovider , TI.icexchcode , TI.icfundmgrcode, TI.iccustodiansebi, ";
                    lcQry += " TI.iccontractdel, TI.icmcxcashcustodian, TI.icmcxfocustodian,TI.iccontractgrid From";

                    // The left join keeps settings rows that have no matching IDClient row; for
                    // those, icclientname comes back null.
                    lcQry = lcQry + " ContractSTP TI Left Join IDClient IDC On TI.IcOnwnCode=IDC.IcOnwnCode Where TI.idcfirmNumber=" + CurrUserObj.FirmNumber + "";
                    lcQry += oldclasslibrary.Loginoperatorfilter("TI.icOnwnCode", "TI.icwwOwnCode", 1, true);


                    // A null or empty client code leaves the firm-wide list; otherwise single
                    // quotes are doubled, so O'Neil becomes 'O''Neil' inside the literal.
                    if(!string.IsNullOrEmpty(ccliencode))
                    {
                        lcQry = lcQry + " and TI.icOnwnCode ='" + ccliencode.Replace("'", "''") + "' ";
                    }
                }
                lcSqlCommand = m_objdatabase.GetSqlStringCommand(lcQry);
                // Two cursor parameters are bound for this command, while GetContactSTPGrid binds
                // only io_cursor.
                DBHelper.AddCursor(ref lcSqlCommand,"io_cursor");
                DBHelper.AddCursor(ref lcSqlCommand,"io_cursor1");
                pds = m_objdatabase.ExecuteDataSet(lcSqlCommand);
                // Only the exact text "ALL" is logged as "All"; null, empty or any other code is
                // logged as "Selected".
                string lcHistForOperation = @"Record of ContractSettings Grid executed. Parameter: ClientCode:=" + (ccliencode == "ALL" ? "All" : "Selected");
                short lcHistScrNoGrid = 1386;
                // The history entry is written only after ExecuteDataSet returns, so a failed
                // query leaves no log entry.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("ContractSettings", lcHistForOperation, lcHistScrNoGrid);
            }
            finally
            {
                // The finally block disposes the command whether the query succeeds or throws; no
                // exception is caught here, so failures reach the caller.
                if (lcSqlCommand != null)
                    lcSqlCommand.Dispose();
            }

            return pds;
        }
         #endregion

         #region "GetContactSTPGrid  Method added On 14Aug13"
        /// <summary> Gets the contract STP settings of the firm for a particular client code.
        /// <Returns>returns the value with the dataset type </Returns>
        /// </summary>
        public DataSet GetContactSTPGrid(string lcClientCode)
        {
            DataSet pds = new DataSet();
            DbCommand lcSqlCommand = null;
            string lcQry = String.Empty;
  
            Ldcommon.ldclasslibrary oldclasslibrary = new Ldcommon.ldclasslibrary();
            string lcLoginOperator = DBConnection.Initconnection(CurrUserObj, oldclasslibrary); //Change for New DB Server

            try
            {
                  // Returns fewer columns than the non-count query in GetContractSTPSetting,
                  // stopping at icinstpagebreak.
                  lcQry = @"Select TI.icOnwnCode,TI.icfibsacct,TI.ictermcode,TI.idcfirmNumber,TI.ictradeownac,TI.icinstclient,TI.icfiiclient,"
                         + @"TI.icwarehouseclient,TI.icservicetax,TI.icturnovertax, TI.icstampcharges,TI.icothercharges,TI.iclien1,TI.iclien2,"
                         + @"TI.iclien3,TI.iclien4,TI.iclien5,TI.icprintcontract,TI.icprintbill,TI.icbsecustodian,TI.icnsecustodian,"
                         + @"TI.icbsefocustodian,TI.icnsefocustodian,IDC.icclientname,TI.icsttaxes,TI.icinstpagebreak "
                         + @"From ContractSTP TI  Inner Join IDClient IDC On TI.IcOnwnCode=IDC.IcOnwnCode Where TI.idcfirmNumber='" + CurrUserObj.FirmNumber + "' "
                         + @"and TI.icOnwnCode = '" + (lcClientCode ?? string.Empty).Replace("'", "''") + "' ";
                  // The operator filter is appended after the client clause, giving the same
                  // visibility rule as the other read method.
                  lcQry += oldclasslibrary.Loginoperatorfilter("TI.icOnwnCode", "TI.icwwOwnCode", 1, true);

              

                lcSqlCommand = m_objdatabase.GetSqlStringCommand(lcQry);
                DBHelper.AddCursor(ref lcSqlCommand, "io_cursor");

                // Executed with a single cursor; no history entry is written for this read.
                pds = m_objdatabase.ExecuteDataSet(lcSqlCommand);               
            }
            finally
            {
                if (lcSqlCommand != null)
                    lcSqlCommand.Dispose();
            }

            return pds;
        }
         #endregion

        #region "GetContractSTPDetail  Method added  on 14Aug13"
        /// <summary> Saves the contract STP settings of a client through the stored procedure
        /// and logs the change in the history.
        /// <Returns>returns "ACT" on success, otherwise the error message</Returns>
        /// </summary>
        public string GetContractSTPDetail(Model.ClientContractSTPParam vContractStp)
        {
            string cResult = null;
            DbCommand cmd = null;
            try
            {
                // The log is written before the stored procedure runs, so an entry exists even if
                // the save then fails; if logging throws, the save is skipped and the message is
                // returned.
                string lcHistForOperation = @"Modify Record of  Contract Settings Executed, for client code=" + vContractStp.icowncode;
                short lcHistScrNo = 1386;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("ContractSettings", lcHistForOperation, lcHistScrNo);

                // The procedure name is qualified with a schema and package, and each parameter
                // name below must match its argument name.
                cmd = m_objdatabase.GetStoredProcCommand("pr_mutualfunds.MFUtility.inscontractstp");

                m_objdatabase.AddInParameter(cmd, "idcfirmNumber", DbType.String, vContractStp.icfirmnumber);
                // The financial year comes from the current user, not from the parameter object.
                m_objdatabase.AddInParameter(cmd, "icfinyr", DbType.String, CurrUserObj.FinancialYear);
                m_objdatabase.AddInParameter(cmd, "icfibsacct", DbType.String, vContractStp.icfibsacct);
                m_objdatabase.AddInParameter(cmd, "iconwncode", DbType.String, vContractStp.icowncode);
                m_objdatabase.AddInParameter(cmd, "ictermcode", DbType.String, vContractStp.ictermcode);
                m_objdatabase.AddInParameter(cmd, "ictradeownac", DbType.String, vContractStp.ictradeownac);
                m_objdatabase.AddInParameter(cmd, "icinstclient", DbType.String, vContractStp.icinstclient);
                m_objdatabase.AddInParameter(cmd, "icfiiclient", DbType.String, vContractStp.icfiiclient);
                m_objdatabase.AddInParameter(cmd, "icwarehouseclient", DbType.String, vContractStp.icwarehouseclient);
                m_objdatabase.AddInParameter(cmd, "icservicetax", DbType.String, vContractStp.icservicetax);
                m_objdatabase.AddInParameter(cmd, "icturnovertax", DbType.String, vContractStp.icturnovertax);
                m_objdatabase.AddInParameter(cmd, "icstampcharges", DbType.String, vContractStp.icstampcharges);
                m_objdatabase.AddInParameter(cmd, "icothercharges", DbType.String, vContractStp.icothercharges);
                m_objdatabase.AddInParameter(cmd, "iclien1", DbType.String, vContractStp.iclien1);
                m_objdatabase.AddInParameter(cmd, "iclien2", DbType.String, vContractStp.iclien2);
                m_objdatabase.AddInParameter(cmd, "iclien3", DbType.String, vContractStp.iclien3);
                m_objdatabase.AddInParameter(cmd, "iclien4", DbType.String, vContractStp.iclien4);
                m_objdatabase.AddInParameter(cmd, "iclien5", DbType.String, vContractStp.iclien5);
                m_objdatabase.AddInParameter(cmd, "icprintcontract", DbType.String, vContractStp.icprintcontract);
                m_objdatabase.AddInParameter(cmd, "icprintbill", DbType.String, vContractStp.icprintbill);
                // Blank or whitespace-only values for the optional code fields from here on are
                // replaced with a zero placeholder rather than sent as empty or null.
                m_objdatabase.AddInParameter(cmd, "icbsecustodian", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icbsecustodian) ? "0" : vContractStp.icbsecustodian);
                m_objdatabase.AddInParameter(cmd, "icnsecustodian", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icnsecustodian) ? "0" : vContractStp.icnsecustodian);
                m_objdatabase.AddInParameter(cmd, "icbsefocustodian", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icbsefocustodian) ? "0" : vContractStp.icbsefocustodian);
                m_objdatabase.AddInParameter(cmd, "icnsefocustodian", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icnsefocustodian) ? "'0'" : vContractStp.icnsefocustodian);
                m_objdatabase.AddInParameter(cmd, "icsttaxes", DbType.String, vContractStp.icsttaxes);
                m_objdatabase.AddInParameter(cmd, "icinstpagebreak", DbType.String, vContractStp.icinstpagebreak);
                m_objdatabase.AddInParameter(cmd, "icbankcode", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icbankcode) ? "'0'" : vContractStp.icbankcode);
                m_objdatabase.AddInParameter(cmd, "ictaxincl", DbType.String, vContractStp.ictaxincl);
                m_objdatabase.AddInParameter(cmd, "icsebregino", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icsebregino) ? "0" : vContractStp.icsebregino);
                m_objdatabase.AddInParameter(cmd, "icstpprovider", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icstpprovider) ? "'0'" : vContractStp.icstpprovider);
                m_objdatabase.AddInParameter(cmd, "icexchcode", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icexchcode) ? "'0'" : vContractStp.icexchcode);
                m_objdatabase.AddInParameter(cmd, "icfundmgrcode", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icfundmgrcode) ? "'0'" : vContractStp.icfundmgrcode);
                m_objdatabase.AddInParameter(cmd, "iccustodiansebi", DbType.String, string.IsNullOrWhiteSpace(vContractStp.iccustodiansebi) ? "0" : vContractStp.iccustodiansebi);
                m_objdatabase.AddInParameter(cmd, "iccontractdel", DbType.String, string.IsNullOrWhiteSpace(vContractStp.iccontractdel) ? "0" : vContractStp.iccontractdel);
                m_objdatabase.AddInParameter(cmd, "icmcxcashcustodian", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icmcxcashcustodian) ? "'0'" : vContractStp.icmcxcashcustodian);
                m_objdatabase.AddInParameter(cmd, "icmcxfocustodian", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icmcxfocustodian) ? "'0'" : vContractStp.icmcxfocustodian);
                m_objdatabase.AddInParameter(cmd, "iccontractgrid", DbType.String, vContractStp.iccontractgrid);

                // The affected-row count is not checked; reaching the next line means only that
                // the call did not throw.
                int ret = m_objdatabase.ExecuteNonQuery(cmd);
                cResult = "ACT";
            }
            catch (Exception ex)
            {
                // Every exception is turned into its message, so callers must compare the result
                // with "ACT" to detect success.
                cResult = ex.Message;
            }
            finally
            {
                // The command is disposed on both the success and the failure path before the
                // result string is returned.
                if (cmd != null) cmd.Dispose();
            }
            return cResult;
        }
         #endregion
    }
}
