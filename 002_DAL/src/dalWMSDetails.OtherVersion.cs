/*
 * Looks up WMS client details (DP, bank or combined) and sets WMS flags on account, bank and DP
 * master rows in an Oracle database. The constructor prepares a shared ldclasslibrary holder, and
 * every method reads its gcConn and gcFirmnumber. The lookup delegates the query to
 * Sydalia.utinew, raises any error that call left in gcErrormessage, saves the result as an XML
 * file and calls DBConnection.Kill in a finally block. Each update method logs the menu use, then
 * runs one array-bound UPDATE in a transaction: it commits on success, and on any failure it rolls
 * back and rethrows.
 */
using System;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using System.Data;

namespace DAL
{
    public class dalWMSDetails
    {
        /// <summary>
        /// Holds the error text read back from the holder after a lookup, so it can be tested and
        /// thrown.
        /// </summary>
        private string mstrResult;
        /// <summary>
        /// Connection holder shared by every method; the constructor initializes it through
        /// DBConnection.Initconnection.
        /// </summary>
        private Ldcommon.ldclasslibrary gobjLDClassLibrary = null;
        private Model.modUser gobjmodUser = null;
        public dalWMSDetails(Model.modUser currUser)
        {
            gobjLDClassLibrary = new Ldcommon.ldclasslibrary();
            gobjmodUser = currUser;
            // Prepares the holder's connection for this user before any method touches gcConn.
            string strResult = DBConnection.Initconnection(currUser, gobjLDClassLibrary, "");
        }
        #region "Get multiple and single clients for WMS"
        /// <summary>
        /// Option picks the query: DPDETAILS, BANKDETAILS or 2IN1. For any other value no query
        /// runs, and the empty table created below is still saved and returned.
        /// </summary>
        public DataTable get2or3dpdetails(string Clientcode,string Option)
        {
            
            try
            {
                DataTable objWmsclntdetails = new System.Data.DataTable();
                
                Sydalia.utinew objutinew = new Sydalia.utinew();
                string fileName;
                
                if (Option == "DPDETAILS")
                {
                    objWmsclntdetails = objutinew.getWmsdpdetails(Clientcode, gobjLDClassLibrary);
                }
                else if (Option == "BANKDETAILS")
                {
                    objWmsclntdetails = objutinew.getWmsbankdetails(Clientcode, gobjLDClassLibrary);
                }
                else if (Option == "2IN1")
                {
                    objWmsclntdetails = objutinew.get2or3inonedetails(Clientcode, gobjLDClassLibrary);
                }
                // The utinew methods are called without any exception check of their own; their
                // error text is read from gcErrormessage, and HasError decides whether it is
                // thrown. The finally block still runs when it is.
                mstrResult = gobjLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(mstrResult))
                    throw new Exception(mstrResult);
                // The download path is followed directly by a new GUID and .xml, so each call
                // writes a separate file.
                fileName = String.Format("{0}" + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath());
                // DataTable.WriteXml will not serialize an unnamed table, so the name is set
                // first; the schema is written so the file keeps its column types.
                objWmsclntdetails.TableName = "WmsClntDetails";
                objWmsclntdetails.WriteXml(fileName, XmlWriteMode.WriteSchema);
                
                
                return objWmsclntdetails;
            }
            finally
            {
                // Runs on success and on any exception, so the connection is released after every
                // lookup.
                DBConnection.Kill(gobjLDClassLibrary);
}
        }
        #endregion
        #region "WMS Client Master Update Method "

        /// <summary>
        /// Parallel arrays: element i of oowncode pairs with element i of twoor3inone to form one
        /// update. Returns DATAUPDATED after commit; otherwise it throws.
        /// </summary>
        public string  WMSAccGenSubUpdateData(string[] oowncode,string[] twoor3inone)
        {
            string strReturn = Constants.FAILED;
            OracleTransaction objTrans = null;
            OracleCommand dCmd = null;
            try
            {
                string strModuleName = Constants.WMS_CLIENT_MASTER_UPDATE;
                string strMenuName = Constants.UTILITIES_TXT;
                int intMenuNo = 2112;
                
                // Logs the menu use before any SQL runs; if this throws, the handler below finds
                // no transaction to roll back.
                new dalLDClassLibrary(gobjmodUser).OptionHistory(strMenuName, strModuleName, intMenuNo, "I", String.Empty, String.Empty, 0, true);
                
                string strCmnSql = String.Empty;
                string DataString = gobjmodUser.DataString;
                string Username = gobjmodUser.UserName;
                string Password = gobjmodUser.Password;
                

                //Build multiple execution SQL statement
                strCmnSql += " update LDAccmaster ";
                strCmnSql += " set WMS_Flag = :C3 ";
                // The firm number is placed in the SQL text, limiting every update to the
                // connected firm; the other values are bind variables.
                strCmnSql += " where Firm_No = '" + gobjLDClassLibrary.gcFirmnumber + "'";
                strCmnSql += " and M_Own_Code = :C1 ";
                

                //Begin transaction
                dCmd = gobjLDClassLibrary.gcConn.CreateCommand();
                dCmd.CommandText = strCmnSql;
                dCmd.CommandType = CommandType.Text;
                objTrans = gobjLDClassLibrary.gcConn.BeginTransaction();
                dCmd.Transaction = objTrans;
                // Binding by name lets C1 be added before C3 although C3 comes first in the SQL.
                // The array bind count comes from oowncode, so the statement runs once per
                // element, and Convert.ToInt16 throws OverflowException above 32767 elements.
                dCmd.BindByName = true;
                //for array bind count
                dCmd.ArrayBindCount = Convert.ToInt16(oowncode.Count());
                
                OracleParameter C3 = new OracleParameter("C3", OracleDbType.Char, 6, ParameterDirection.Input);
                OracleParameter C1 = new OracleParameter("C1", OracleDbType.Char, 10, ParameterDirection.Input);
                
                C1.Value = oowncode;
                C3.Value = twoor3inone;

                dCmd.Parameters.Add(C1);
                dCmd.Parameters.Add(C3);
                

                // Matching no row is not an error for UPDATE, so DATAUPDATED is returned whatever
                // count comes back.
                int intRecAffected = dCmd.ExecuteNonQuery();
                dCmd.Dispose();
                dCmd = null;
                //End

                objTrans.Commit();
                strReturn = SpecialConstants.DATAUPDATED;
            }
            catch (Exception ex)
            {
                // Rolls back only if the transaction started; a failed rollback is swallowed so
                // the original message is the one rethrown.
                if (objTrans != null)
                {
                    try { objTrans.Rollback(); } catch (Exception) { }
                    objTrans.Dispose();
                }
                if (dCmd != null)
                    dCmd.Dispose();
                // Callers receive a plain Exception carrying only the original message.
                throw new Exception(ex.Message);
            }
            return strReturn;
        }
         #endregion
        #region "WMS Client Master Update Method "
        
             /// <summary>
             /// One update per index across owner code, bank code, broker transaction number and
             /// WMS flag; the count is taken from oowncode, so the other arrays need at least that
             /// many elements.
             /// </summary>
             public string WMSBankUpdateData(string[] oowncode,string[] bankcode,double[] broktransactionno, string[] wmsflag)
        {
            string strReturn = Constants.FAILED;
            OracleTransaction objTrans = null;
            OracleCommand dCmd = null;
            // Converted before the try, so a NaN or out-of-range value throws OverflowException
            // before logging. Convert.ToInt64 rounds ties to even: 12.5 gives 12 and 13.5 gives
            // 14.
            long[] Longbroktransactionno = new long[broktransactionno.Count() ];
            for (int iLp = 0; iLp <= broktransactionno.Count() - 1; iLp++)
            {
                Longbroktransactionno[iLp] = Convert.ToInt64(broktransactionno[iLp]);
            }
            try
            {
                string strModuleName = "WMS Bank Master Update";
                string strMenuName = Constants.UTILITIES_TXT;
                int intMenuNo = 1394;

                new dalLDClassLibrary(gobjmodUser).OptionHistory(strMenuName, strModuleName, intMenuNo, "I", String.Empty, String.Empty, 0, true);

                string strCmnSql = String.Empty;
                string strNSDLCmnSql = String.Empty;
                string DataString = gobjmodUser.DataString;
                string Username = gobjmodUser.UserName;
                string Password = gobjmodUser.Password;


                //Build multiple execution SQL statement
                strNSDLCmnSql += " update LMBankmast_SEBI ";
                strNSDLCmnSql += " set WMS_Flag = :C3 ";
                strNSDLCmnSql += " where Firm_No = '" + gobjLDClassLibrary.gcFirmnumber + "'";
                strNSDLCmnSql += " and M_OwnCode = :C1 ";
                strNSDLCmnSql += " and Bank_Code = :C2 ";
                // The Int64 value is compared with the trimmed broker id joined to the trimmed
                // transaction number.
                strNSDLCmnSql += " and trim(Broker_ID)||Trim(Transaction_No) = :C4 ";

                //Begin transaction
                dCmd = gobjLDClassLibrary.gcConn.CreateCommand();
                dCmd.CommandText = strNSDLCmnSql;
                dCmd.CommandType = CommandType.Text;
                objTrans = gobjLDClassLibrary.gcConn.BeginTransaction();
                dCmd.Transaction = objTrans;
                dCmd.BindByName = true;
                //for array bind count
                dCmd.ArrayBindCount = Convert.ToInt16(oowncode.Count());
                OracleParameter C3 = new OracleParameter("C3", OracleDbType.Char, System.Data.ParameterDirection.Input);
                OracleParameter C1 = new OracleParameter("C1", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter C2 = new OracleParameter("C2", OracleDbType.Char, System.Data.ParameterDirection.Input);
                OracleParameter C4 = new OracleParameter("C4", OracleDbType.Int64, System.Data.ParameterDirection.Input);
                
                C3.Value = wmsflag;
                C1.Value = oowncode;
                C2.Value = bankcode;
                C4.Value = Longbroktransactionno;
                
                dCmd.Parameters.Add(C3);
                dCmd.Parameters.Add(C1);
                dCmd.Parameters.Add(C2);
                dCmd.Parameters.Add(C4);
               
                
                int intRecAffected = dCmd.ExecuteNonQuery();
                dCmd.Dispose();
                dCmd = null;
                //End

                objTrans.Commit();
                strReturn = SpecialConstants.DATAUPDATED;
            }
            catch (Exception ex)
            {
                if (objTrans != null)
                {
                    try { objTrans.Rollback(); } catch (Exception) { }
                    objTrans.Dispose();
                }
                if (dCmd != null)
                    dCmd.Dispose();
                throw new Exception(ex.Message);
            }
            return strReturn;
        }
         #endregion
        #region "WMS Client Master Update Method "
        
             /// <summary>
             /// Six parallel arrays, one update per index, with the count taken from code. The menu
             /// use is logged before the try, so an error there propagates directly.
             /// </summary>
             public string WMSDPUpdateData(string[] code,string[] oowncode,string[] dpcode,string[] dpid,double[] dptransactionno, string[] wmsflag)
        {
            string strModuleName12 = "WMS DP Master Update";
            string strMenuName12 = Constants.UTILITIES_TXT;
            int intMenuNo12 = 1391;

            new dalLDClassLibrary(gobjmodUser).OptionHistory(strMenuName12, strModuleName12, intMenuNo12, "I", String.Empty, String.Empty, 0, true);
            string strReturn = Constants.FAILED;
            OracleTransaction objTrans = null;
            OracleCommand dCmd = null;
            try
            {
                string strCmnSql = String.Empty;
                string strNSDLCmnSql = String.Empty;
                string DataString = gobjmodUser.DataString;
                string Username = gobjmodUser.UserName;
                string Password = gobjmodUser.Password;

                strNSDLCmnSql += " update LMDPMAST_SEBI ";
                strNSDLCmnSql += " set WMS_Flag = :C3 ";
                strNSDLCmnSql += " where  Firm_No = '" + gobjLDClassLibrary.gcFirmnumber + "'";
                strNSDLCmnSql += " and Code = :C2 ";
                strNSDLCmnSql += " and M_OwnCode = :C1 ";
                strNSDLCmnSql += " and DP_Code = :C4 ";
                strNSDLCmnSql += " and DP_ID = :C5 ";
                // Same broker-id-plus-transaction-number match as the bank update, but
                // dptransactionno is bound as the caller's double array.
                strNSDLCmnSql += " and trim(Broker_ID)||Trim(Transaction_No) = :C6 ";

                //Begin transaction
                dCmd = gobjLDClassLibrary.gcConn.CreateCommand();
                dCmd.CommandText = strNSDLCmnSql;
                dCmd.CommandType = CommandType.Text;
                objTrans = gobjLDClassLibrary.gcConn.BeginTransaction();
                dCmd.Transaction = objTrans;
                // Binding by name matches parameters to placeholders regardless of the order they
                // are added; the array bind count from code sets how many times the statement
                // runs.
                dCmd.BindByName = true;
                //for array bind count
                dCmd.ArrayBindCount = Convert.ToInt16(code.Count());
                OracleParameter C3 = new OracleParameter("C3", OracleDbType.Char,1, ParameterDirection.Input);
                OracleParameter C2 = new OracleParameter("C2", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter C1 = new OracleParameter("C1", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter C4 = new OracleParameter("C4", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter C5 = new OracleParameter("C5", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter C6 = new OracleParameter("C6", OracleDbType.Int64, 10, ParameterDirection.Input);

                C3.Value = wmsflag;
                C2.Value = code;
                C1.Value = oowncode;
                C4.Value = dpcode;
                C5.Value = dpid;
                C6.Value = dptransactionno;
                dCmd.Parameters.Add(C3);
                dCmd.Parameters.Add(C2);
                dCmd.Parameters.Add(C1);
                dCmd.Parameters.Add(C4);
                dCmd.Parameters.Add(C5);
                dCmd.Parameters.Add(C6);


                // All elements run inside the one transaction, so the rows commit together or are
                // all rolled back on error.
                int intRecAffected = dCmd.ExecuteNonQuery();
                dCmd.Dispose();
                dCmd = null;
                //End

                objTrans.Commit();
                strReturn = SpecialConstants.DATAUPDATED;
            }
            catch (Exception ex)
            {
                if (objTrans != null)
                {
                    try { objTrans.Rollback(); } catch (Exception) { }
                    objTrans.Dispose();
                }
                if (dCmd != null)
                    dCmd.Dispose();
                throw new Exception(ex.Message);
            }
            return strReturn;
        }
        #endregion
    }
}
