/*
 * Builds a SQL filter fragment that restricts rows to one exchange, then a group or book type,
 * then one settlement. Column names and the table alias come from the query parameters, and the
 * values come from the entity.
 */
using System;
using Model;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    public partial class dalBillDataGeneration : DalDispose
    {
        private string GetWhereClause(QueryParam pobjQueryParam, BillDataGenerationEntity pobjBillDataGenerationEntity)
        {
            string pstrWhereClause = "";
            // Every condition starts with " And ", so the result must follow an existing WHERE
            // condition.
            pstrWhereClause = string.Format(" And {0}.{1} = '{2}' ", pobjQueryParam.TableAlias, pobjQueryParam.ExchangeColumnName, EscapeSqlValue(pobjBillDataGenerationEntity.ExchangeName));
            // The book type filter is used only when the group column name is null.
            if (pobjQueryParam.GroupColumnName != null)
                pstrWhereClause += string.Format(" And {0}.{1} = '{2}' ", pobjQueryParam.TableAlias, pobjQueryParam.GroupColumnName, EscapeSqlValue(pobjBillDataGenerationEntity.GroupCode));
            else
                pstrWhereClause += string.Format(" And {0}.{1} = '{2}' ", pobjQueryParam.TableAlias, pobjQueryParam.BookTypeColumnName, EscapeSqlValue(pobjBillDataGenerationEntity.BookType));
            pstrWhereClause += string.Format(" And {0}.{1} = '{2}' ", pobjQueryParam.TableAlias, pobjQueryParam.SettleColumnName, EscapeSqlValue(pobjBillDataGenerationEntity.Settlement));

            return pstrWhereClause;
        }


    }

}
