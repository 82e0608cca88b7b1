/*
 * Provides three pledgee operations against SCM_CUSPAACC and the uspSCM_ManagePledgeeMaster
 * procedure, scoped by the current user's firm number. The constructor must run first: it stores
 * the user, resolves dbLD from it and initialises the connection with an ldclasslibrary instance.
 * GetPledgeeMaster and getPledgeeDOSDetails build SQL text, attach cursor parameters through
 * DBHelper.AddCursor and return a DataSet, letting exceptions propagate. GetPledgeeDetails writes
 * an access-history entry under MarginPledge, runs the procedure and returns null on success or
 * the exception message on failure. Every command is disposed in a finally block.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using System.Data.Common;
using  Model;
using  Ldcommon;
using System.Diagnostics;
using DAL;

namespace DAL
{
    public class dalPledgeeMaster : DalDispose
	{
		private Database dbLD;
        /// <summary>
        /// Hidden from debugger variable views; it is read and written only through CurrUserObj.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;
        ldclasslibrary objclass = null;
		/// <summary>
		/// The user is stored before GetDatabase and Initconnection, because both read it through
		/// the property.
		/// </summary>
		public dalPledgeeMaster(Model.modUser vCurrUserObj)
		{
            this.CurrUserObj = vCurrUserObj;
            dbLD = DBHelper.GetDatabase(CurrUserObj);
            objclass = new ldclasslibrary();
            var ss = DBConnection.Initconnection(CurrUserObj, objclass, "");
         
		}
        public Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Returns SCM_CUSPAACC rows for the firm, either all of them ordered by ICUACT or a
        /// RECNO()-selected slice. Count is assigned 0 and left unchanged.
        /// </summary>
        public DataSet GetPledgeeMaster(int? RecordNum, bool AllRecords, String tcCalledFor, out int Count)
        {
            DataSet dataSet = new DataSet();
            DbCommand dbCommand = null;
            Count = 0;
            String lcQuery = string.Empty;

            try
            {
                // Access history is logged only for the exact tags Lookup and Query, producing,
                // for example, 'Opened the Pledgee Master  as Lookup Page'.
                if (tcCalledFor == "Lookup" || tcCalledFor == "Query")
                {
                    int lnAccessID = 1565;
                    String lcAccessMessage = "Opened the Pledgee Master  as " + tcCalledFor + " Page";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("MarginPledge", lcAccessMessage, lnAccessID);
                }
                if (AllRecords)
                {
                    // studentidRH puts a single quote (CHAR(39)) in front of the serial number
                    // wrapped in single quotes, and convert to CHAR(4) pads it, so ICUSSRNO 7
                    // yields ''7   '. Value holds the trimmed ICUCODE, and Disable mirrors CALLOW.
                    lcQuery = " SELECT CHAR(39) + LOWER(CHAR(39) + convert(CHAR(4),ICUSSRNO)+ CHAR(39)) as studentidRH,";
                    lcQuery += " CTRIM(ICUCODE) as Value, CALLOW as Disable, ICUACT as CUACT_Code, SCM_CUSPAACC.* FROM SCM_CUSPAACC ";
                    lcQuery = lcQuery + " WHERE SCM_CUSPAACC.NFIRMNO = " + CurrUserObj.FirmNumber;
                    // QueryCreator receives the base query plus a second part carrying the firm
                    // filter and the ORDER BY; the ordering exists only in that second part.
                    lcQuery = DBHelper.QueryCreator(new string[] { lcQuery, " AND SCM_CUSPAACC.NFIRMNO = " + CurrUserObj.FirmNumber + " ORDER BY SCM_CUSPAACC.ICUACT" });
                }
                else
                {
                    lcQuery = " SELECT CHAR(39) + LOWER(CHAR(39) + convert(CHAR(4),ICUSSRNO)+ CHAR(39)) as studentidRH,";
                    lcQuery += " CTRIM(ICUCODE) as Value, CALLOW as Disable, ICUACT as CUACT_Code, SCM_CUSPAACC.* FROM SCM_CUSPAACC";
                    // Without RecordNum, the RECNO() 0 and 1 conditions are added and the ordered
                    // second part is combined in. With RecordNum 3, the query instead ends with
                    // 'AND RECNO() = 3' and has no ORDER BY.
                    if (!RecordNum.HasValue)
                    {
                        lcQuery = lcQuery + " WHERE SCM_CUSPAACC.NFIRMNO = " + CurrUserObj.FirmNumber + " AND RECNO() = 0";
                        if (!AllRecords)
                        {
                            lcQuery = lcQuery + " or RECNO() = " + 1.ToString();
                        }
                        lcQuery = DBHelper.QueryCreator(new string[] { lcQuery, " AND SCM_CUSPAACC.NFIRMNO = " + CurrUserObj.FirmNumber + " ORDER BY SCM_CUSPAACC.ICUACT" });
                    }
                    else
                    {
                        lcQuery = lcQuery + " WHERE SCM_CUSPAACC.NFIRMNO = " + CurrUserObj.FirmNumber + " AND RECNO() = " + RecordNum.ToString();
                    }
                }

                dbCommand = dbLD.GetSqlStringCommand(lcQuery);
                // Cursor parameters RecnoOut and RecordCountOut are attached before execution.
                DBHelper.AddCursor(ref dbCommand, "RecnoOut");
                DBHelper.AddCursor(ref dbCommand, "RecordCountOut");
                dataSet = dbLD.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return dataSet;
        }



        /// <summary>
        /// Saves a pledgee via uspSCM_ManagePledgeeMaster, returning null on success and the
        /// exception message otherwise instead of throwing.
        /// </summary>
        public  string GetPledgeeDetails(Model.SCGetPledgeeMaster vPledgeeParam, string UserAction)
        {
            string result = null;
            string lcQuery1 = string.Empty;
            DbCommand dbcommand = null;
            DataSet dsMarginPledgeShortInsufficientDataSet = new DataSet();

            try
            {
                // Only the actions A and E (case-sensitive) log history and build the command.
                if (UserAction == "A" || UserAction == "E")
                {
                    int lnAccessID = 1565;
                    // The message joins DPID, DPCode, DPCode, DPID and UserAction with '-'; for
                    // example, DPID 12, DPCode AB and action A give 'Entered into Pledgee
                    // Master:12-AB-AB-12-A Page'.
                    string lcAccessMessage = "Entered into Pledgee Master" + ":" + vPledgeeParam.DPID + "-" + vPledgeeParam.DPCode + "-" + vPledgeeParam.DPCode + "-" + vPledgeeParam.DPID + "-" + UserAction + " Page";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("MarginPledge", lcAccessMessage, lnAccessID);

                    dbcommand = dbLD.GetStoredProcCommand("uspSCM_ManagePledgeeMaster");
                    // The procedure's action comes from vPledgeeParam.icuact rather than
                    // UserAction, and the firm number is sent as a string.
                    dbLD.AddInParameter(dbcommand, "@sp_vcAction", System.Data.DbType.String, vPledgeeParam.icuact);
                    dbLD.AddInParameter(dbcommand, "@sp_nFirmNo", System.Data.DbType.String, CurrUserObj.FirmNumber);
                    dbLD.AddInParameter(dbcommand, "@sp_vcMembercode", System.Data.DbType.String, vPledgeeParam.DPCode);
                    dbLD.AddInParameter(dbcommand, "@sp_vcClientCode", System.Data.DbType.String, vPledgeeParam.DPID);
                    dbLD.AddInParameter(dbcommand, "@sp_vcClientName", System.Data.DbType.String, vPledgeeParam.PledgeeName);
                    dbLD.AddInParameter(dbcommand, "@sp_nClientCatg", System.Data.DbType.Int32, vPledgeeParam.nproductcode);
                    dbLD.AddInParameter(dbcommand, "@sp_nMargin", System.Data.DbType.Double, vPledgeeParam.nfundingallowed);
                    dbLD.AddInParameter(dbcommand, "@sp_dLimitDate", System.Data.DbType.DateTime, vPledgeeParam.dclosuredate);
                    dbLD.AddInParameter(dbcommand, "@sp_nEmargin", System.Data.DbType.Int32, vPledgeeParam.nexchangemargin);
                    dbLD.AddInParameter(dbcommand, "@sp_nFundedStock", System.Data.DbType.Int32, vPledgeeParam.nFundedstock);
                    // The last two inputs come from iCCMCCCODE and nCuspaacc.
                    dbLD.AddInParameter(dbcommand, "@sp_vcCCMCode", System.Data.DbType.String, vPledgeeParam.iCCMCCCODE);
                    dbLD.AddInParameter(dbcommand, "@sp_nCusSsrNo", System.Data.DbType.Int32, vPledgeeParam.nCuspaacc);

                }

                dbLD.ExecuteNonQuery(dbcommand);
            }
            catch (Exception _Ex)
            {
                result = _Ex.Message;
            }
            finally
            {
                if (dbcommand != null)
                    dbcommand.Dispose();
            }
            return result;
        }
        /// <summary>
        /// Lists ICUACT and ICUCODE for the firm, each wrapped in double quotes (CHAR(34)), so
        /// ICUACT X comes back as "X". Only the RecnoOut cursor is attached.
        /// </summary>
        public DataSet getPledgeeDOSDetails()
        {
            DataSet dsResult = new DataSet();
            DbCommand dbCommand = null;
            StringBuilder sbQuery = new StringBuilder();

            try
            {
                sbQuery.Append("SELECT CHAR(34) + ICUACT + CHAR(34) AS strCUACT, CHAR(34) + ICUCODE + CHAR(34) as strCUCODE");
                sbQuery.Append(" From SCM_CUSPAACC WHERE SCM_CUSPAACC.NFIRMNO = " + CurrUserObj.FirmNumber);

                dbCommand = dbLD.GetSqlStringCommand(sbQuery.ToString());
                DBHelper.AddCursor(ref dbCommand, "RecnoOut");
                dsResult = dbLD.ExecuteDataSet(dbCommand);
            }
            finally
            {
                // Runs whether or not execution throws; exceptions from the query still reach the
                // caller.
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return dsResult;
        }
    }
}
