using System;
using Model;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    public partial class dalBillDataGeneration : DalDispose
    {
        /// <summary>
        /// Runs the bill-generation procedure on the caller's command and transaction. Returns "OK"
        /// on success, or the exception message after rolling the transaction back. Exceptions are
        /// never rethrown, so callers must check the returned string.
        /// </summary>
        public string Execute_UseSelectSeries(BillDataGenerationEntity objBillDataGenerationEntity, OracleCommand cmd, OracleTransaction loOracleTransaction)
        {
            string ReturnMessage = null;
            DbCommand cmdM = null;
            string billSeriesCode = "ALL";
            int InclDateRec = 0;
            // Null and whitespace-only Narration1 both get the same defaults. This overwrites all
            // four narrations, even ones the caller set, and changes the passed entity in place.
            if (objBillDataGenerationEntity.Narration1 == null)
            {
                objBillDataGenerationEntity.Narration1 = "EXCHANGE BILL";
                objBillDataGenerationEntity.Narration2 = string.Format("{0} {1}", objBillDataGenerationEntity.ExchangeName, objBillDataGenerationEntity.BookType);
                objBillDataGenerationEntity.Narration3 = string.Format("FOR SETT : {0}", objBillDataGenerationEntity.Settlement);
                // Narration4 is padded to a fixed 45 characters, e.g. "ALL" followed by 42 spaces.
                objBillDataGenerationEntity.Narration4 = "ALL".PadRight(45, ' ');
            }
            else
            {
                if (objBillDataGenerationEntity.Narration1.Trim() == string.Empty)
                {
                    objBillDataGenerationEntity.Narration1 = "EXCHANGE BILL";
                    objBillDataGenerationEntity.Narration2 = string.Format("{0} {1}", objBillDataGenerationEntity.ExchangeName, objBillDataGenerationEntity.BookType);
                    objBillDataGenerationEntity.Narration3 = string.Format("FOR SETT : {0}", objBillDataGenerationEntity.Settlement);
                    objBillDataGenerationEntity.Narration4 = "ALL".PadRight(45, ' ');
                }
            }

            try
            {
                // The command may be reused from an earlier call. Clearing the parameters stops
                // old ones from building up.
                cmd.Parameters.Clear();
                cmd.CommandText = "MULTEXCHBILL.Proc_generate_bill_get";

                // Parameters are added in the same order as the procedure's arguments. Reordering
                // or inserting one can shift values into the wrong arguments unless the command
                // binds by name.
                cmd.Parameters.Add(new OracleParameter("in_firmnumber", OracleDbType.Char)).Value = this._CurrentUser.FirmNumber;
                cmd.Parameters.Add(new OracleParameter("in_financialyear", OracleDbType.Char)).Value = this._CurrentUser.FinancialYear;
                cmd.Parameters.Add(new OracleParameter("in_exchange", OracleDbType.Char)).Value = objBillDataGenerationEntity.ExchangeName;
                cmd.Parameters.Add(new OracleParameter("in_booktype", OracleDbType.Char)).Value = objBillDataGenerationEntity.BookType;
                cmd.Parameters.Add(new OracleParameter("in_group", OracleDbType.Char)).Value = objBillDataGenerationEntity.GroupCode;
                cmd.Parameters.Add(new OracleParameter("in_settlement", OracleDbType.NChar)).Value = objBillDataGenerationEntity.Settlement;
                cmd.Parameters.Add(new OracleParameter("in_fromdate", OracleDbType.Date)).Value = objBillDataGenerationEntity.FromDate;
                // in_todate always receives the local value 0, not a date from the entity.
                cmd.Parameters.Add(new OracleParameter("in_todate", OracleDbType.NChar)).Value = InclDateRec;
                // The series choice is always "ALL". The chosen series still goes in separately
                // through in_series, and UseSelectedSeries is passed as a flag.
                cmd.Parameters.Add(new OracleParameter("in_serieschoice", OracleDbType.Char)).Value = billSeriesCode;
                cmd.Parameters.Add(new OracleParameter("in_series", OracleDbType.Char)).Value = objBillDataGenerationEntity.SeriesCode;
                cmd.Parameters.Add(new OracleParameter("in_includenot", OracleDbType.NChar)).Value = objBillDataGenerationEntity.Number;
                // Only the date part of SubBrokDate is passed, so the time of day is dropped.
                cmd.Parameters.Add(new OracleParameter("in_file_issue_date", OracleDbType.Date)).Value = objBillDataGenerationEntity.SubBrokDate.Date;
                cmd.Parameters.Add(new OracleParameter("in_level1", OracleDbType.Char)).Value = objBillDataGenerationEntity.LevelCode1;
                cmd.Parameters.Add(new OracleParameter("in_level2", OracleDbType.Char)).Value = objBillDataGenerationEntity.LevelCode2;
                cmd.Parameters.Add(new OracleParameter("in_level3", OracleDbType.Char)).Value = objBillDataGenerationEntity.LevelCode3;
                cmd.Parameters.Add(new OracleParameter("in_level4", OracleDbType.Char)).Value = objBillDataGenerationEntity.LevelCode4;
                cmd.Parameters.Add(new OracleParameter("in_Narration1", OracleDbType.Char)).Value = objBillDataGenerationEntity.Narration1;
                cmd.Parameters.Add(new OracleParameter("in_Narration2", OracleDbType.Char)).Value = objBillDataGenerationEntity.Narration2;
                cmd.Parameters.Add(new OracleParameter("in_Narration3", OracleDbType.Char)).Value = objBillDataGenerationEntity.Narration3;
                cmd.Parameters.Add(new OracleParameter("in_Narration4", OracleDbType.Char)).Value = objBillDataGenerationEntity.Narration4;
                // The boolean settings are sent as 1 or 0, not as true or false.
                cmd.Parameters.Add(new OracleParameter("p_UseSelectedSeries", OracleDbType.NChar)).Value = (objBillDataGenerationEntity.UseSelectedSeries) ? 1 : 0;
                cmd.Parameters.Add(new OracleParameter("regSubBrokOnly", OracleDbType.NChar)).Value = (objBillDataGenerationEntity.RegSubBrokOnly) ? 1 : 0;
                cmd.Parameters.Add(new OracleParameter("in_TDSPer", OracleDbType.NChar)).Value = objBillDataGenerationEntity.TDSPer;
                cmd.Parameters.Add(new OracleParameter("in_TDSAcc", OracleDbType.Char)).Value = objBillDataGenerationEntity.TDSAcc;
                cmd.Parameters.Add(new OracleParameter("in_subscriptionCGST", OracleDbType.Char)).Value = objBillDataGenerationEntity.SubscriptionCGST;
                cmd.Parameters.Add(new OracleParameter("in_subscriptionSGST", OracleDbType.Char)).Value = objBillDataGenerationEntity.SubscriptionSGST;
                cmd.Parameters.Add(new OracleParameter("in_subscriptionIGST", OracleDbType.Char)).Value = objBillDataGenerationEntity.SubscriptionIGST;
                cmd.Parameters.Add(new OracleParameter("in_subscriptionUGST", OracleDbType.Char)).Value = objBillDataGenerationEntity.SubscriptionUGST;
                cmd.Parameters.Add(new OracleParameter("subscriptionApplyGST", OracleDbType.NChar)).Value = (objBillDataGenerationEntity.SubscriptionApplyGST) ? 1 : 0;
                cmd.ExecuteNonQuery();
                ReturnMessage = "OK";
            }
            catch (Exception ex)
            {
                ReturnMessage = ex.Message;
                // Rollback ends the caller's whole transaction, including any work done before
                // this call. The caller must not commit or reuse that transaction afterwards.
                loOracleTransaction.Rollback();
            }

            return ReturnMessage;
        }
        /// <summary>
        /// Builds a filter that always starts with " And ", so it has to be appended after an
        /// existing WHERE condition. It always filters on exchange and settlement. When
        /// GroupColumnName is set it filters on group; otherwise it filters on book type.
        /// </summary>
        private string GetWhereClause(QueryParam pobjQueryParam, BillDataGenerationEntity pobjBillDataGenerationEntity)
        {
            string pstrWhereClause = "";
            // Only the values are escaped. The alias and column names are inserted as given, so
            // they must come from code and not from user input.
            pstrWhereClause = string.Format(" And {0}.{1} = '{2}' ", pobjQueryParam.TableAlias, pobjQueryParam.ExchangeColumnName, EscapeSqlValue(pobjBillDataGenerationEntity.ExchangeName));
            if (pobjQueryParam.GroupColumnName != null)
                pstrWhereClause += string.Format(" And {0}.{1} = '{2}' ", pobjQueryParam.TableAlias, pobjQueryParam.GroupColumnName, EscapeSqlValue(pobjBillDataGenerationEntity.GroupCode));
            else
                pstrWhereClause += string.Format(" And {0}.{1} = '{2}' ", pobjQueryParam.TableAlias, pobjQueryParam.BookTypeColumnName, EscapeSqlValue(pobjBillDataGenerationEntity.BookType));
            pstrWhereClause += string.Format(" And {0}.{1} = '{2}' ", pobjQueryParam.TableAlias, pobjQueryParam.SettleColumnName, EscapeSqlValue(pobjBillDataGenerationEntity.Settlement));

            return pstrWhereClause;
        }

        private static string EscapeSqlValue(object value)
        {
            // Quotes are doubled to keep a value inside its SQL literal, e.g. O'NEIL becomes
            // O''NEIL. A null value becomes an empty literal, so the filter compares against ''
            // rather than testing for NULL.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

    }

}
