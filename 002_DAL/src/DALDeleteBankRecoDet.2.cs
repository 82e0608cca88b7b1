using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.ServiceModel;
using Oracle.ManagedDataAccess.Client;
using Model;
using Model.SearialiseClass;


namespace DAL
{
    /// <summary>
    /// Deletes bank reconciliation entries by firm, own code, transaction type and date range, and
    /// returns "N" on success or the exception message on failure.
    /// </summary>
    public partial class DALDeleteBankRecoDet : DalDispose    
    {
            Database ldGstDB;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private modUser m_CurrUserObj;
            string lcErr = string.Empty;
            DbCommand Ldcmd = null;
            Ldcommon.ldclasslibrary oldcommon = null;
            string Ldsql = null;

            public DALDeleteBankRecoDet(modUser  vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
                ldGstDB = DBHelper.GetDatabase(CurrUserObj);
                oldcommon = new Ldcommon.ldclasslibrary();
                var lcErr1 = DBConnection.Initconnection(CurrUserObj, oldcommon, "");

            }

            #region Property
            private modUser CurrUserObj
            {
                get { return m_CurrUserObj; }
                set { m_CurrUserObj = value; }
            }
            #endregion
            /// <summary>
            /// Callers must inspect the returned string, because errors are never thrown from this
            /// method.
            /// </summary>
            public string DeleteBankReco(Boolean tlCMS,String tcFirmNumber, String tnOowncode, String tnTransactionType ,DateTime tdStartDate, DateTime tdEndDate)
            {               
                try
                {
                var lcHistoryparameter = "Own "+ tnOowncode +" For Transaction Type "+ tnTransactionType +" From Date "+ tdStartDate.ToString("dd/MM/yyyy")+" To "+ tdEndDate.ToString("dd/MM/yyyy")+"";
                Int32 lnOptionCode = 1187;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("401.", lcHistoryparameter, lnOptionCode, "Utility Close", "", "", 0, true, 1);
                // With tlCMS set, rows are deleted by direct SQL using the caller's firm number;
                // otherwise the stored procedure uses oldcommon.gcFirmnumber and the user's
                // financial year.
                if (tlCMS)
                {
                   
                Ldcmd = null;
                Ldsql = null;

                    Ldsql = "delete from BANKRECODET where FIRMNO= ";
                    // Null becomes an empty string and single quotes are doubled so the value
                    // stays inside its SQL literal; for example O'Neil becomes 'O''Neil'.
                    Ldsql = Ldsql + " '" + (tcFirmNumber ?? "").Replace("'", "''") + "'";
                    Ldsql = Ldsql + " and OWNCODE=";
                    Ldsql = Ldsql + "'" + (tnOowncode ?? "").Replace("'", "''") + "'";
                    // The type filter applies only for "REC"; any other type deletes every
                    // transaction type in the range. A null tnTransactionType throws here and is
                    // returned as its message.
                    if(tnTransactionType.ToUpper() =="REC")
                    {
                    Ldsql = Ldsql + " and TRANSTYPE IN ('POST','CCOL','RECH')";
                    }
                    Ldsql = Ldsql + " and BNKDATE >=";
                    // Dates are written as text such as 05-Aug-2025, so the comparison relies on
                    // the database converting that text to a date. The range includes both ends.
                    Ldsql = Ldsql + " '" + tdStartDate.ToString("dd-MMM-yyyy") + "'";
                    Ldsql = Ldsql + " and BNKDATE <= ";
                    Ldsql = Ldsql + " '" + tdEndDate.ToString("dd-MMM-yyyy") + "'";
                    Ldcmd = ldGstDB.GetSqlStringCommand(Ldsql);
                var N = ldGstDB.ExecuteNonQuery(Ldcmd);
                // The affected-row count N is not reported; success is "N" even when nothing was
                // deleted.
                lcErr = "N";
                }
                else
                {
                   

                Oracle.ManagedDataAccess.Client.OracleCommand pcmd = null;
                pcmd = oldcommon.gcConn.CreateCommand();
                pcmd.CommandText = "I000_IMPORT_BANKTRANSACTIONS.DELETE_BANKRECO";
                pcmd.CommandType = System.Data.CommandType.StoredProcedure;

                Oracle.ManagedDataAccess.Client.OracleParameter your_param;
                your_param = new Oracle.ManagedDataAccess.Client.OracleParameter("vCFIRMNO", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 10);
                your_param.Value = oldcommon.gcFirmnumber;
                pcmd.Parameters.Add(your_param);

                Oracle.ManagedDataAccess.Client.OracleParameter your_param1;
                your_param1 = new Oracle.ManagedDataAccess.Client.OracleParameter("NFINYEAR", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 10);
                your_param1.Value = CurrUserObj.FinancialYear;
                pcmd.Parameters.Add(your_param1);


                Oracle.ManagedDataAccess.Client.OracleParameter your_param2;
                your_param2 = new Oracle.ManagedDataAccess.Client.OracleParameter("NOWNCODE", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 10);
                your_param2.Value = tnOowncode;
                pcmd.Parameters.Add(your_param2);

                Oracle.ManagedDataAccess.Client.OracleParameter your_param3;
                your_param3 = new Oracle.ManagedDataAccess.Client.OracleParameter("TranType", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 25);
                your_param3.Value = tnTransactionType.ToUpper();
                pcmd.Parameters.Add(your_param3);

                Oracle.ManagedDataAccess.Client.OracleParameter your_param4;
                your_param4 = new Oracle.ManagedDataAccess.Client.OracleParameter("tStartDate", Oracle.ManagedDataAccess.Client.OracleDbType.Date);
                // The date is sent as text and then parsed again, which removes the time of day.
                // The parse depends on the current culture reading the month abbreviation back.
                your_param4.Value = Convert.ToDateTime(tdStartDate.ToString("dd-MMM-yyyy"));
                pcmd.Parameters.Add(your_param4);

                Oracle.ManagedDataAccess.Client.OracleParameter your_param5;
                your_param5 = new Oracle.ManagedDataAccess.Client.OracleParameter("tEndDate", Oracle.ManagedDataAccess.Client.OracleDbType.Date);
                your_param5.Value = Convert.ToDateTime(tdEndDate.ToString("dd-MMM-yyyy"));
                pcmd.Parameters.Add(your_param5);

                pcmd.ExecuteNonQuery();

                lcErr = "N";

                }     
           
            }
           
         catch (Exception ex)
            {
            lcErr = ex.Message;
            }

        
            return lcErr;
           }

     }
        
     }
