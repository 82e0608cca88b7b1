/*
 * Database operations for subscription charges in the transaction book. One method writes a list
 * of amounts back to Oracle tables inside a transaction using array binding. Two read methods pass
 * the shared connection holder _objLdcommon to helper classes that return a DataTable. Each public
 * method first records an option-history entry. In its finally block it calls DBConnection.Kill on
 * _objLdcommon, whether it succeeded or failed.
 */
using Model;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using cashandjournal;
using commonsegregaton;
namespace DAL
{
    public partial class dalTransactionBook : DalDispose
    {
        /// <summary>
        /// Writes each item's tcBeneficiarynArin into an arinamount column, one bound row per list
        /// item. It returns "Saved" after commit. On failure it rolls back, appends the message and
        /// SQL to LATESAVE.txt under the download path, and throws.
        /// </summary>
        public string SaveSebiExcep(List<ModSubCharStatus> _List, ModBreakupParamSC _Param)
        {
            OracleTransaction objTrans = null;
            // The transaction is begun before the try block, so an exception here skips the
            // rollback, the logging and the connection kill.
            objTrans = _objLdcommon.gcConn.BeginTransaction();
            OracleCommand objCommand = _objLdcommon.gcConn.CreateCommand();
            objCommand.Transaction = objTrans;
            // Parameters are matched by :name rather than position, which lets one bound
            // Firmnumber value serve every occurrence in the SQL text.
            objCommand.BindByName = true;
            objCommand.CommandType = CommandType.Text;
            string _Err = string.Empty;
            string _Sqlstring = string.Empty;
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("5105", "110005", 2621);
                if (_Param.tnBeneficiaryTransfer == 1)
                {
                    _Sqlstring = @"UPDATE beneficiaryparam_subcharges SET ";
                    // tnAutoAllocateqty picks the column prefix. 0 gives tbl_arinamount, 1 gives
                    // login_arinamount, and any other value, e.g. 2, gives clientwise_arinamount.
                    var Q = _Param.tnAutoAllocateqty == 0 ? "tbl_"  : _Param.tnAutoAllocateqty == 1 ? "login_" :"clientwise_";   
                    _Sqlstring += Q + @"arinamount = :Sebiexceamt  WHERE ccbmember_no = :Ccbmemberno ";
                    _Sqlstring += @" AND Firmnumber = :Firmnumber AND guidref = :Guidref";
                }
                else
                {
                    // Both UPDATEs sit inside one anonymous PL/SQL block, so each array-bound row
                    // runs the allocation_levels update and then the charges_breakup_subcharges
                    // update.
                    _Sqlstring = @"BEGIN UPDATE allocation_levels SET ";
                    _Sqlstring += (_Param.tnAutoAllocateqty == 0 ? "tbl_" : _Param.tnAutoAllocateqty == 1 ? "login_" : "clientwise_") + @"arinamount = :Sebiexceamt  WHERE ccbmember_no = :Ccbmemberno ";
                    _Sqlstring += " AND Firmnumber = :Firmnumber and trade_date=:Trade_date;";

                    _Sqlstring += @" UPDATE charges_breakup_subcharges SET ";
                    _Sqlstring += @"arinamount = :Sebiexceamt  WHERE ccbmember_no = :Ccbmemberno  AND Firmnumber = :Firmnumber and trade_date=:Trade_date";
                    _Sqlstring += @" and sett_no = :Sett_no";
                    _Sqlstring += @" and sett_type = :Sett_type";
                    _Sqlstring += @" and scrip_cd = :Scrip_cd";
                    _Sqlstring += @" and series = :Series";
                    _Sqlstring += @" and order_no = :Order_no";
                    _Sqlstring += @" and trd_no = :Trd_no";
                    _Sqlstring += @" and buy_sell = :Buy_sell";
                    _Sqlstring += @" AND Firmnumber = :Firmnumber and trade_date=:Trade_date";
                    _Sqlstring += @" and guidref=:guidref; END;";
                }

                objCommand.CommandText = _Sqlstring;
                // ArrayBindCount is the number of list items, and every array parameter must
                // supply exactly that many values.
                objCommand.ArrayBindCount = Convert.ToInt32(_List.Select(Item => Item.tcBeneficiarynArin).ToArray().Count());
                OracleParameter objparm = new OracleParameter("Sebiexceamt", OracleDbType.Char, 10, System.Data.ParameterDirection.Input);
                objparm.Value = _List.Select(Item => Item.tcBeneficiarynArin).ToArray();
                objCommand.Parameters.Add(objparm);
                OracleParameter objFirmparm = new OracleParameter("Firmnumber", OracleDbType.Varchar2);
                // The current firm number is repeated to match the row count; three list items
                // give an array of three identical firm strings.
                objFirmparm.Value = Enumerable.Repeat(Convert.ToString(CurrUserObj.FirmNumber), objCommand.ArrayBindCount).ToArray();
                objCommand.Parameters.Add(objFirmparm);
                int Result = objCommand.ExecuteNonQuery();
                objTrans.Commit();
                objCommand.Dispose();
                objCommand = null;
                objTrans = null;
                _Err = "Saved";
            }
            catch (Exception ex)
            {
                // Rolling back undoes the updates for every row of the batch, not just the failing
                // one.
                objTrans.Rollback();
                _Err = "while Saving excel file data " + ex.Message + _Sqlstring;
                System.IO.File.AppendAllText(bllBase.getDownloadPath() + @"\LATESAVE.txt", ex.Message + _Sqlstring + System.Environment.NewLine);
                // Messages starting with "ORA-" are replaced with a generic text. Any other
                // exception is rethrown as a new Exception carrying only the original message.
                if (ex.Message.StartsWith("ORA-"))
                {
                    throw new Exception("Problem in DB. Contact Product Support Team ");
                }
                else
                {
                    throw new Exception(ex.Message);
                }
            }
            finally
            {
                // Close database connection
                DBConnection.Kill(_objLdcommon);
            }
            return _Err;
        }
        /// <summary>
        /// Returns the subscription charge status for the given date by delegating to cashjournal
        /// with the shared connection holder and a fixed 0 argument.
        /// </summary>
        public DataTable Subscriptionchargesstatus(DateTime tdTransactiondate)
        {
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("5108", "108501", 2591);
                DataTable dtSubChargeDetails = null;
                cashjournal objDal = new cashjournal();
                dtSubChargeDetails = objDal.Subscriptionchargesstatus(tdTransactiondate, _objLdcommon, 0);
                // The helper reports errors through the holder rather than by throwing. The
                // message is copied before disposal and checked afterwards, so the helper is
                // disposed even when an exception follows.
                gcErrormessage = _objLdcommon.gcErrormessage;
                objDal.Dispose();
                objDal = null;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                return dtSubChargeDetails;
            }
            finally
            {
                // Close database connection
                DBConnection.Kill(_objLdcommon);
            }
        }
        /// <summary>
        /// Returns exchange collateral data for the given date through commonexseg, using the same
        /// copy-dispose-check error handling as the status method.
        /// </summary>
        public DataTable ExchangeCollateral(DateTime tdTransactiondate)
        {
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("5105", "110008", 2620);
                DataTable dtExseg = null;
                commonexseg Dal = new commonexseg();
                dtExseg = Dal.ExchangeCollateral(tdTransactiondate, _objLdcommon);
                gcErrormessage = _objLdcommon.gcErrormessage;
                Dal.Dispose();
                Dal = null;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                return dtExseg;
            }
            finally
            {
                // Close database connection
                DBConnection.Kill(_objLdcommon);
            }
        }
        /// <summary>
        /// Appends one line to logggg.txt. The file name is joined straight onto the download path
        /// with no separator added.
        /// </summary>
        void write(string logg)
        {
            string FileName = @"logggg.txt";
            string FilePath = bllBase.getDownloadPath() + FileName.ToString().Trim();
            // The writer opens in append mode, and the using block disposes it after the single
            // write.
            StreamWriter str = new StreamWriter(FilePath, true);

            using (str)
            {
                str.WriteLine(logg);
            }

        }
    }
}
