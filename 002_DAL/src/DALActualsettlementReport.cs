/*
 * Reads and saves actual-settlement collateral amounts for a transaction date, scoped to the
 * current user's firm. The constructor gets a database for the user and opens a connection through
 * a shared library object. The report read uses that object and always releases it in its finally
 * block. The read runs an external routine, logs a history entry, and turns a library error or an
 * empty result into an exception. The save sends one PL/SQL block that updates the newest matching
 * row or inserts a new one.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;

namespace DAL
{
   public partial class DALActualsettlementReport
    {
        /// <summary>
        /// Used only by the save path; the report read goes through _ldclass instead.
        /// </summary>
        private Database _database;
        private Model.modUser _CurrUserObj;
        /// <summary>
        /// Carries the connection and the last error text for the report routine; opened in the
        /// constructor and killed after each read.
        /// </summary>
        Ldcommon.ldclasslibrary _ldclass = null;
        public DALActualsettlementReport(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            _database = DBHelper.GetDatabase(CurrUserObj);
            _ldclass = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(this.CurrUserObj, _ldclass, "");


        }
        public Model.modUser CurrUserObj
        {
            get
            {
                return _CurrUserObj;
            }
            set
            {
                _CurrUserObj = value;
            }
        }


        public DataTable getActualsettlementofclfund(DateTime dTransactionDate, DateTime dMarketDate)
        {
            try
            {
                DataTable dtTemp = new DataTable();
                

                Sydalia.utinew objFt = new Sydalia.utinew();
                // The routine reports failure through gcErrormessage rather than throwing, so the
                // message is read straight after the call.
                dtTemp = objFt.Actualsettlementofclfund(_ldclass, dTransactionDate, dMarketDate);
                string griderrormsg = _ldclass.gcErrormessage;                
                string sdescription = "Reports - View - Actual Settlement Report (By CLFund)";
                // The history entry is written before the error and empty checks, so a failed or
                // empty report is still logged.
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("REPORT", sdescription, 1688, "2738", "", "", 0, true);
                if (ErrorHelper.HasError(griderrormsg))
                {
                    throw new Exception(griderrormsg.Substring(3));                    
                }

                // An empty table is raised as "No Data Found", so callers get a message instead of
                // an empty grid.
                if (dtTemp.Rows.Count <= 0)
                    throw new Exception("No Data Found");                

                return dtTemp;
            }
            catch (Exception ex)
            {
                // The first three characters of the library error message are dropped where it is
                // raised, so the caller sees only the remaining message text.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs on both the success and the failure path.
                DBConnection.Kill(_ldclass);
            }
        }

        public string SaveUpdateActualsettlementofclFund(Model.ActualSettlementReportParam mdataParam)
        {
            // Logged before the save runs, whatever its outcome.
            new dalLDClassLibrary(this.CurrUserObj).OptionHistory("INSERTION", "Sweep (CD) - New ", 2393, "2738", "", "", 0, true);
            int iReturn = 0;
            // Stays the result when ExecuteNonQuery returns 0.
            string strReturn = "Upload Successfully...";
            DbCommand commandInsert = null;
            try
            {
                string sqlHeader = string.Empty;
                // Cnt counts the rows for the date whose sheet belongs to the firm, and vId is the
                // highest id among them. The update therefore changes only that one row.
                sqlHeader += @"DECLARE Cnt INT;
                vId INT;
                BEGIN
                select count(*), max(Actual_Settlment_Id) into Cnt, vId from ACTUAL_SETELMENT_CLFUND ";
                sqlHeader = sqlHeader + " where Df_Tran_Date ='" + Convert.ToDateTime(mdataParam.DTRANDATE).ToString("dd-MMM-yyyy") + "' and Sheet_Id in (select Sheet_Id from LD_Ratification where Firm_Number = :pFirmNumber1) ;";
                sqlHeader += @"
                if Cnt>0 THEN";

                sqlHeader += @"                        
                begin";
                sqlHeader += @"
                update ACTUAL_SETELMENT_CLFUND";
                sqlHeader += @" set";
                sqlHeader = sqlHeader + " Collateral_amt_fund = :pDepositFund1,";
                sqlHeader = sqlHeader + "Collateral_amt_exch = :pDepositExch1";
                sqlHeader += @" where Actual_Settlment_Id = vId;";
                sqlHeader += @"end;";

                sqlHeader += @" ELSE";
                sqlHeader += @" begin";

                // The new id is max+1; nvl makes it 1 when the table is empty. The sheet is the
                // firm's highest Sheet_Id.
                sqlHeader += @"
                insert into ACTUAL_SETELMENT_CLFUND (Actual_Settlment_Id,Sheet_Id,Df_Tran_Date,Collateral_amt_fund,Collateral_amt_exch)
                VALUES((select (nvl(max(Actual_Settlment_Id),0) + 1 ) from ACTUAL_SETELMENT_CLFUND)
                      ,(select max(Sheet_Id) from LD_Ratification where Firm_Number = :pFirmNumber2),'" + Convert.ToDateTime(mdataParam.DTRANDATE).ToString("dd-MMM-yyyy") + "',:pDepositFund2,:pDepositExch2);end;END IF;END; ";

                // Invariant culture means '.' is the decimal point, so "1234.50" gives 1234.50.
                // Text that is not a number throws, and the catch below returns that message.
                decimal depositFund = Convert.ToDecimal(mdataParam.NDEPOSITEFUND, CultureInfo.InvariantCulture);
                decimal depositExchange = Convert.ToDecimal(mdataParam.NDEPOSITEEXCHANGE, CultureInfo.InvariantCulture);

                commandInsert = _database.GetSqlStringCommand(sqlHeader);
                // Each placeholder appears once in the update and once in the insert, so it is
                // bound twice under suffixes 1 and 2 with the same value.
                _database.AddInParameter(commandInsert, "pFirmNumber1", DbType.String, CurrUserObj.FirmNumber);
                _database.AddInParameter(commandInsert, "pDepositFund1", DbType.Decimal, depositFund);
                _database.AddInParameter(commandInsert, "pDepositExch1", DbType.Decimal, depositExchange);
                _database.AddInParameter(commandInsert, "pFirmNumber2", DbType.String, CurrUserObj.FirmNumber);
                _database.AddInParameter(commandInsert, "pDepositFund2", DbType.Decimal, depositFund);
                _database.AddInParameter(commandInsert, "pDepositExch2", DbType.Decimal, depositExchange);
                iReturn = _database.ExecuteNonQuery(commandInsert);
                if (iReturn != 0)
                    strReturn = "Save Successfully...";
            }
            catch (Exception exe)
            {
                // Failures come back as the returned string, not as an exception, so callers must
                // check the text.
                strReturn = exe.Message;
            }
            finally
            {
                if (commandInsert != null)
                {
                    commandInsert.Dispose();
                }
            }

            return strReturn;
        }

    }
}
