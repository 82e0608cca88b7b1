/*
 * Inserts sub-broker accounting entries through an Oracle stored procedure and builds SQL filter
 * fragments for bill data generation. Execute_UseSelectSeries fills default narrations on the
 * entity when none are given. It then binds the entity's fields and the firm and financial year
 * from _CurrentUser onto a caller-supplied command, and runs it inside the caller's transaction.
 * On failure it rolls that transaction back and returns the error text instead of throwing.
 * BuildWhereClause turns the entity's exchange, group or book type, and settlement into AND
 * conditions, doubling quotes in each value through EscapeSqlValue.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Xml.Serialization;
using System.Web;
using Oracle.ManagedDataAccess.Client;
using Model;


namespace DAL
{
    public partial class dalBillDataGeneration
    {
        /// <summary>
        /// Returns "SUCCESS:" once the procedure runs, or the exception message after rolling back
        /// loOracleTransaction. It never commits, so committing on success is left to the caller.
        /// </summary>
        public string Execute_UseSelectSeries(BillDataGenerationEntity objBillDataGenerationEntity, OracleCommand cmd,   
            OracleTransaction loOracleTransaction)
        {
            string lsResult = null;
            // Both values are fixed here: the book type value is always the empty-string constant
            // and the pool amount always 0.
            string lsBookTypeValue = Constants.EMPTY_STRING;
            int ldbTotalAmount = 0;

            // Only Narration1 is checked. If it is set, Narration2 to Narration4 are passed as
            // they are, even when null. If it is missing, all four are overwritten on the caller's
            // entity.
            if (objBillDataGenerationEntity.Narration1 == null)
            {
                objBillDataGenerationEntity.Narration1 = "UPLOAD DP";
                // For exchange "NSE" and book type "01", Narration2 ends in ", NSE - 01".
                objBillDataGenerationEntity.Narration2 = "NORTHWIND BROKING , " + objBillDataGenerationEntity.ExchangeName + 
                    " - " + objBillDataGenerationEntity.BookType;
                objBillDataGenerationEntity.Narration3 = "SETT NO " + objBillDataGenerationEntity.Settlement;
                objBillDataGenerationEntity.Narration4 = Constants.EMPTY_STRING.PadRight( 45);
            }
            else
            {

                // Trim makes a whitespace-only Narration1 count as missing, the same as null.
                if  (objBillDataGenerationEntity.Narration1.Trim () == string.Empty)
                {
                    objBillDataGenerationEntity.Narration1 = "UPLOAD DP";
                    objBillDataGenerationEntity.Narration2 = "NORTHWIND BROKING , " + objBillDataGenerationEntity.ExchangeName +
                        " - " + objBillDataGenerationEntity.BookType;
                    objBillDataGenerationEntity.Narration3 = "SETT NO " + objBillDataGenerationEntity.Settlement;
                    objBillDataGenerationEntity.Narration4 = Constants.EMPTY_STRING.PadRight(45);
                }
            }

            try
            {
                // The command comes from the caller and may still hold parameters from an earlier
                // call, which the Add calls below would otherwise append to.
                cmd.Parameters.Clear();

                // The command type is not set here, so the caller's setting on cmd decides how
                // this procedure name is run.
                cmd.CommandText = "sp_insert_subbrok_accounting_ars"; 
                // ODP.NET binds parameters by position unless BindByName is set on the command, so
                // this Add order must match the procedure's parameter order.
                cmd.Parameters.Add(new OracleParameter(Constants.PARA_FIRM_NUMBER, OracleDbType.Char)).Value = 
                    _CurrentUser.FirmNumber;
                cmd.Parameters.Add(new OracleParameter(Constants.PARA_FINANCIAL_YEAR, OracleDbType.Char)).Value = 
                    _CurrentUser.FinancialYear;
                cmd.Parameters.Add(new OracleParameter(Constants.PARA_EXCHANGENAME, OracleDbType.Char)).Value = 
                    objBillDataGenerationEntity.ExchangeName;
                cmd.Parameters.Add(new OracleParameter(Constants.PARA_BOOKTYPE, OracleDbType.Char)).Value = 
                    objBillDataGenerationEntity.BookType;
                cmd.Parameters.Add(new OracleParameter(Constants.PARA_GROUPCODE, OracleDbType.Char)).Value = 
                    objBillDataGenerationEntity.GroupCode;
                cmd.Parameters.Add(new OracleParameter(Constants.PARA_SETTLEMENT, OracleDbType.NChar)).Value = 
                    objBillDataGenerationEntity.Settlement;
                cmd.Parameters.Add(new OracleParameter(Constants.PARA_FROM_DATE, OracleDbType.Date)).Value = 
                    objBillDataGenerationEntity.FromDate;
                cmd.Parameters.Add(new OracleParameter(Constants.PARA_POOL_AMOUNT, OracleDbType.NChar)).Value = 
                    ldbTotalAmount;
                cmd.Parameters.Add(new OracleParameter(Constants.PARA_BOOK_TYPE_VALUE, OracleDbType.Char)).Value =
                    lsBookTypeValue;
                cmd.Parameters.Add(new OracleParameter("iv_series_code", OracleDbType.Char)).Value =
                    objBillDataGenerationEntity.SeriesCode;
                cmd.Parameters.Add(new OracleParameter(Constants.PARA_NUMBER, OracleDbType.NChar)).Value = 
                    objBillDataGenerationEntity.Number;
                cmd.Parameters.Add(new OracleParameter(Constants.PARA_DATE, OracleDbType.Date)).Value = 
                    objBillDataGenerationEntity.SubBrokDate.Date;
                cmd.Parameters.Add(new OracleParameter("iv_levelcode1", OracleDbType.Char)).Value =
                    objBillDataGenerationEntity.LevelCode1;
                cmd.Parameters.Add(new OracleParameter("iv_levelcode2", OracleDbType.Char)).Value =
                    objBillDataGenerationEntity.LevelCode2;
                cmd.Parameters.Add(new OracleParameter("iv_levelcode3", OracleDbType.Char)).Value =
                    objBillDataGenerationEntity.LevelCode3;
                cmd.Parameters.Add(new OracleParameter("iv_levelcode4", OracleDbType.Char)).Value =
                    objBillDataGenerationEntity.LevelCode4;
                cmd.Parameters.Add(new OracleParameter("iv_narration1", OracleDbType.Char)).Value =
                    objBillDataGenerationEntity.Narration1;
                cmd.Parameters.Add(new OracleParameter("iv_narration2", OracleDbType.Char)).Value =
                    objBillDataGenerationEntity.Narration2;
                cmd.Parameters.Add(new OracleParameter("iv_narration3", OracleDbType.Char)).Value =
                    objBillDataGenerationEntity.Narration3;
                cmd.Parameters.Add(new OracleParameter("iv_narration4", OracleDbType.Char)).Value =
                    objBillDataGenerationEntity.Narration4;
                // Booleans are sent as 1 or 0, since the parameter takes a number rather than a
                // bool.
                cmd.Parameters.Add(new OracleParameter("iv_use_selected_series", OracleDbType.NChar)).Value =
                    objBillDataGenerationEntity.UseSelectedSeries ? 1 : 0;
                cmd.Parameters.Add(new OracleParameter("iv_reg_subbroker",OracleDbType.NChar )).Value  = 
                    objBillDataGenerationEntity.RegSubBrokOnly ? 1 : 0;
                cmd.ExecuteNonQuery();

                lsResult = "SUCCESS:";
             }
            catch (Exception err)
            {
                lsResult = err.Message;
                // After this rollback the transaction is finished, so the caller should check the
                // returned string rather than commit.
                loOracleTransaction.Rollback();
            }
            return lsResult;
        }

        #region Private Functions

        /// <summary>
        /// Returns conditions that each begin with " AND ", for appending to an existing WHERE.
        /// With GroupColumnName set, the filter uses GroupCode; otherwise it uses BookType. For
        /// alias "t" and exchange "NSE", the first part is " AND t.&lt;exchange column&gt; = 'NSE'
        /// ".
        /// </summary>
        private string BuildWhereClause(QueryParam loQueryParam, BillDataGenerationEntity objBillDataGenerationEntity)
        {
			string lsWhereParam = "";

            // Only the values are escaped. The alias and column names from loQueryParam go into
            // the text exactly as given.
            lsWhereParam = string.Format(" AND {0}.{1} = '{2}' ", loQueryParam.TableAlias,
                loQueryParam.ExchangeColumnName, EscapeSqlValue(objBillDataGenerationEntity.ExchangeName));

            if (loQueryParam.GroupColumnName != null)
                lsWhereParam += string.Format(" AND {0}.{1} = '{2}' ", loQueryParam.TableAlias,
                    loQueryParam.GroupColumnName, EscapeSqlValue(objBillDataGenerationEntity.GroupCode));
            else
                lsWhereParam += string.Format(" AND {0}.{1} = '{2}' ", loQueryParam.TableAlias,
                    loQueryParam.BookTypeColumnName, EscapeSqlValue(objBillDataGenerationEntity.BookType));
            
            lsWhereParam += string.Format(" AND {0}.{1} = '{2}' ", loQueryParam.TableAlias,
                loQueryParam.SettleColumnName, EscapeSqlValue(objBillDataGenerationEntity.Settlement));
            return lsWhereParam;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted literal; for example,
        /// O'Neil becomes O''Neil. Null returns null, which string.Format writes as empty text,
        /// giving a condition of = ''.
        /// </summary>
        private static string EscapeSqlValue(object value)
        {
            if (value == null)
                return null;
            return Convert.ToString(value).Replace("'", "''");
        }
        #endregion
    }
}
