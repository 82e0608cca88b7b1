/*
 * Fetches the notional profit and loss summary through the data layer for the stored user, and
 * returns it either as a raw DataTable or as entity objects compressed into a clsZipFile. Each
 * public fetch creates a fresh DAL object in the shared objDAL field, uses it for one query, then
 * disposes it and its DataTable in a finally block. The zipped path converts the table with
 * FillNotionalPrtLossSummary before Compressor.Execute packs the list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Model;
using DAL;

namespace BLL
{
    public class bllNotionalProfitLossSummary : BllDisposable
    {
        /// <summary>
        /// User passed to the constructor of every DAL object this class creates.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Holds the DAL only for the span of one public call; disposeDAL resets it to null
        /// afterwards.
        /// </summary>
        DAL.dalNotionalProfitLossSummary objDAL = null;

        public bllNotionalProfitLossSummary(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Disposes and clears objDAL; the null check makes a repeated call do nothing.
        /// </summary>
        private void disposeDAL()
        {
            if(objDAL != null)
            {
                objDAL.Dispose();
                objDAL = null;
            }
        }

        /// <summary>
        /// Maps each row of the table to one entity; a null table yields null, while a table with
        /// no rows yields an empty list.
        /// </summary>
        public static List<NotionalProfitLossSummaryEntity> FillNotionalPrtLossSummary(DataTable dt)
        {
            List<NotionalProfitLossSummaryEntity> listNotionalProfitLossSummaryEntity = null;
            if (dt != null)
            {
                // Every property checks its own column, so a result set without a column still
                // maps, with that property left at "" for text or 0 for numbers; for example a
                // table lacking MobileNo gives MobileNo "" on every entity.
                listNotionalProfitLossSummaryEntity = (from DataRow row in dt.Rows
                                       select new NotionalProfitLossSummaryEntity
                                       {
                                           ClientCode = dt.Columns.Contains("ClientCode") == true ? bllBase.String(row["ClientCode"], true) : "",
                                           ClientName = dt.Columns.Contains("ClientName") == true ? bllBase.String(row["ClientName"], true) : "",
                                           TermCode = dt.Columns.Contains("TermCode") == true ? bllBase.String(row["TermCode"], true) : "",
                                           Family = dt.Columns.Contains("Family") == true ? bllBase.String(row["Family"], true) : "",
                                           SubCode = dt.Columns.Contains("SubCode") == true ? bllBase.String(row["SubCode"], true) : "",
                                           BrCode = dt.Columns.Contains("BrCode") == true ? bllBase.String(row["BrCode"], true) : "",
                                           SubFamily = dt.Columns.Contains("SubFamily") == true ? bllBase.String(row["SubFamily"], true) : "",
                                           DealerCode = dt.Columns.Contains("DealerCode") == true ? bllBase.String(row["DealerCode"], true) : "",
                                           TeamLeader = dt.Columns.Contains("TeamLeader") == true ? bllBase.String(row["TeamLeader"], true) : "",
                                           IntroCode = dt.Columns.Contains("IntroCode") == true ? bllBase.String(row["IntroCode"], true) : "",
                                           RelationCode = dt.Columns.Contains("RelationCode") == true ? bllBase.String(row["RelationCode"], true) : "",
                                           ProductCode = dt.Columns.Contains("ProductCode") == true ? bllBase.Int32(row["ProductCode"]) : 0,
                                           ExchangeName = dt.Columns.Contains("ExchangeName") == true ? bllBase.String(row["ExchangeName"], true)  : "",
                                           BookType = dt.Columns.Contains("BookType") == true ? bllBase.String(row["BookType"], true) : "",
                                           Settlement = dt.Columns.Contains("Settlement") == true ? bllBase.Int32(row["Settlement"]) : 0,
                                           ProfitLoss = dt.Columns.Contains("ProfitLoss") == true ? bllBase.Double(row["ProfitLoss"]) : 0,
                                           CashProLoss = dt.Columns.Contains("CashProLoss") == true ? bllBase.Double(row["CashProLoss"]) : 0,
                                           FutureProLoss = dt.Columns.Contains("FutureProLoss") == true ? bllBase.Double(row["FutureProLoss"]) : 0,
                                           OptionProLoss = dt.Columns.Contains("OptionProLoss") == true ? bllBase.Double(row["OptionProLoss"]) : 0,
                                           TotalProLoss = dt.Columns.Contains("TotalProLoss") == true ? bllBase.Double(row["TotalProLoss"]) : 0,
                                           MobileNo = dt.Columns.Contains("MobileNo") == true ? bllBase.String(row["MobileNo"], true) : "",
                                           STDNo = dt.Columns.Contains("STDNo") == true ? bllBase.String(row["STDNo"], true) : "",
                                           Tel1 = dt.Columns.Contains("Tel1") == true ? bllBase.String(row["Tel1"], true) : "",
                                           Tel2 = dt.Columns.Contains("Tel2") == true ? bllBase.String(row["Tel2"], true) : ""
                                       }).ToList();
            }

            return listNotionalProfitLossSummaryEntity;
        }

        public clsZipFile getNotionalProfitLossSummary(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter)
        {
            // Starting with an empty table means the finally block has a table to dispose even
            // when the DAL constructor or query throws.
            DataTable dt = new DataTable();
            try
            {
                // A new DAL is built on each call, replacing whatever objDAL held.
                objDAL = new DAL.dalNotionalProfitLossSummary(CurrUserObj);
                dt = objDAL.getNotionalProfitLossSummary(tnAngleselection, tcClientfilter, tcScripfilter, tcCashhavingfilter, tcFohavingfilter, tcCashTransactiontype, tcFoTransactiontype, tcCashsettlementfilter, tcFosettlementfilter);
                // The rows are mapped to entities and compressed here, before the finally block
                // disposes the DAL and the table, so the returned zip does not depend on either.
                return Compressor.Execute(FillNotionalPrtLossSummary(dt), true, false, "");
            }
            catch(Exception e)
            {
                throw e;
            }
            finally
            {
                // Runs whether the query succeeded or threw, so the DAL object is released on both
                // paths.
                this.disposeDAL();
                DisposeDataTable(ref dt);
            }
        }

        /// <summary>
        /// Runs the same DAL query with the same nine filters as getNotionalProfitLossSummary, but
        /// hands back the DataTable itself without mapping or compression.
        /// </summary>
        public DataTable  getNotionalProfitLossTable(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter)
        {
            DataTable dt = new DataTable();
            try
            {
                // Like the zipped path, this call builds its own DAL in the shared field, and
                // disposeDAL clears it when the call ends.
                objDAL = new DAL.dalNotionalProfitLossSummary(CurrUserObj);
                dt = objDAL.getNotionalProfitLossSummary(tnAngleselection, tcClientfilter, tcScripfilter, tcCashhavingfilter, tcFohavingfilter, tcCashTransactiontype, tcFoTransactiontype, tcCashsettlementfilter, tcFosettlementfilter);
                return dt;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                this.disposeDAL();
                DisposeDataTable(ref dt);
            }
        }

    }
}
