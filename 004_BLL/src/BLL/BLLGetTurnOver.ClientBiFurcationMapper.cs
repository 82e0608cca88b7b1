/*
 * Turns one DataRow of a client bifurcation table into a Model.ClientBiFurcationSC entity. MapRow
 * fills each property by resolving a numeric key to a column name through StringTable.Get and
 * passing it to one of four typed readers. Each reader first checks that the name exists among
 * Table's columns, so the caller must assign Table, normally the table the row belongs to, before
 * calling MapRow. An absent column gives the text stored under DefaultTextKey for strings, or zero
 * for numbers, instead of throwing. Converting the cell values is left to bllBase.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Concurrent;
using System.Data.SqlClient;

using Model;
using DAL;
using Reports;

namespace BLL
{
    public partial class BLLGetTurnOver : BllDisposable
    {
        #region "Client Bifurcation SC Report"

        /// <summary> Maps the rows of the client bifurcation table to report entities.
        /// Columns missing from the table give an empty text or zero.
        /// </summary>
        private sealed partial class ClientBiFurcationMapper
        {
            /// <summary>
            /// Every field lookup checks this schema, and this class never sets it, so a null Table
            /// makes MapRow throw NullReferenceException on the first field.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// StringTable key of the fallback text that both string readers return when a column
            /// is missing or the converted value is null.
            /// </summary>
            private const int DefaultTextKey = 8730;

            /// <summary>
            /// Builds a new entity on each call and keeps no state between rows, so one mapper can
            /// be reused across the rows of a table while Table still describes them.
            /// </summary>
            internal Model.ClientBiFurcationSC MapRow(DataRow drRow)
            {
                Model.ClientBiFurcationSC objModel = new Model.ClientBiFurcationSC();

                // OOWNCODE and CFAMILYCODE both read the column under key 193469: this one goes
                // through GetStringWithoutTrim, while CFAMILYCODE goes through GetString.
                objModel.OOWNCODE = GetStringWithoutTrim(drRow, 193469);
                objModel.CLIENTNAME = GetStringWithoutTrim(drRow, 719050);
                objModel.CEXCHLEVEL = GetString(drRow, 204031);
                objModel.CBRANCHCODE = GetString(drRow, 107871);
                objModel.CFAMILYCODE = GetString(drRow, 193469);
                objModel.CSUBGROUPCODE = GetString(drRow, 1164133);
                objModel.CTERMINALCODE = GetString(drRow, 205875);
                objModel.CSUBFAMILY = GetString(drRow, 193492);
                objModel.CDEALERCODE = GetString(drRow, 193145);
                objModel.CTEAMLEADERCODE = GetString(drRow, 716643);
                objModel.CINTRODUCERCODE = GetString(drRow, 193536);
                objModel.CRELATIONSHIPCODE = GetString(drRow, 193567);

                // A numeric field whose column is absent gets 0, so the resulting entity cannot
                // tell a missing column from a real zero.
                objModel.NDELVOL = GetDouble(drRow, 1002782);
                objModel.NTOTALVOL = GetDouble(drRow, 1002926);
                objModel.NBROKERAGE = GetDouble(drRow, 10319);
                objModel.NDELBROK = GetDouble(drRow, 1371190);
                objModel.NJOBVOL = GetDouble(drRow, 1002744);
                objModel.NFUTVOL = GetDouble(drRow, 1002820);
                objModel.NOPTVOL = GetDouble(drRow, 1002873);
                objModel.NCURFUTVOL = GetDouble(drRow, 1033293);
                objModel.NCUROPTVOL = GetDouble(drRow, 1033314);
                objModel.NCURFUTBROK = GetDouble(drRow, 1369397);
                objModel.NCUROPTBROK = GetDouble(drRow, 1369696);
                objModel.NFUTBROK = GetDouble(drRow, 1024347);
                objModel.NOPTBROK = GetDouble(drRow, 1024364);
                objModel.NJOBBROK = GetDouble(drRow, 1371207);
                objModel.NCURFUTNETBROK = GetDouble(drRow, 1371224);
                objModel.NCUROPTNETBROK = GetDouble(drRow, 1371253);
                objModel.NFUTNETBROK = GetDouble(drRow, 1002835);
                objModel.NOPTNETBROK = GetDouble(drRow, 1002888);
                objModel.NJOBNETBROK = GetDouble(drRow, 1002759);
                objModel.NDELNETBROK = GetDouble(drRow, 1002797);
                objModel.NJOBPER = GetDouble(drRow, 320137);
                objModel.NDELPER = GetDouble(drRow, 320167);
                objModel.NFUTPER = GetDouble(drRow, 1002858);
                objModel.NOPTPER = GetDouble(drRow, 1002911);
                objModel.NTOTPER = GetDouble(drRow, 1002945);
                objModel.NCURFUTPER = GetDouble(drRow, 1371282);
                objModel.NCUROPTPER = GetDouble(drRow, 1371303);
                objModel.NINCLBROK = GetDouble(drRow, 1153839);
                objModel.NREFUND = GetDouble(drRow, 291256);
                objModel.NJOBREFUND = GetDouble(drRow, 1371324);
                objModel.NDELREFUND = GetDouble(drRow, 1195318);
                objModel.NFUTREFUND = GetDouble(drRow, 1195339);
                objModel.NOPTREFUND = GetDouble(drRow, 1195360);
                objModel.NCURFUTREFUND = GetDouble(drRow, 1371345);
                objModel.NCUROPTREFUND = GetDouble(drRow, 1371372);
                objModel.NNETBROKERAGE = GetDouble(drRow, 291271);

                objModel.CROCODE = GetString(drRow, 716597);
                objModel.CZOCODE = GetString(drRow, 717161);
                objModel.CRONAME = GetString(drRow, 716620);
                objModel.CZONAME = GetString(drRow, 717213);
                objModel.CBRANCHNAME = GetString(drRow, 306172);

                objModel.NNETJOBPER = GetDouble(drRow, 1371399);
                objModel.NNETDELPER = GetDouble(drRow, 1371420);
                objModel.NNETFUTPER = GetDouble(drRow, 1371441);
                objModel.NNETOPTPER = GetDouble(drRow, 1371462);
                objModel.NNETTOTPER = GetDouble(drRow, 1371483);
                objModel.NNETCURFUTPER = GetDouble(drRow, 1371504);
                objModel.NNETCUROPTPER = GetDouble(drRow, 1371531);

                // These six fields are read as Int64 through bllBase.Int64, unlike the double
                // readings above them.
                objModel.nCashbuybrokerage = GetInt64(drRow, 1370635);
                objModel.nCashSellbrokerage = GetInt64(drRow, 1370670);
                objModel.nFobuybrokerage = GetInt64(drRow, 1370707);
                objModel.nFoSellbrokerage = GetInt64(drRow, 1370738);
                objModel.nTotalbuybrokerage = GetInt64(drRow, 1370771);
                objModel.nTotalsellbrokerage = GetInt64(drRow, 1370808);

                return objModel;
            }

            /// <summary>
            /// Two cases lead to the default text: the column name is not in Table, or
            /// bllBase.String returns null for the cell. Any other converted value, an empty string
            /// included, is returned as it is.
            /// </summary>
            private string GetString(DataRow drRow, int iColumnKey)
            {
                string strColumn = StringTable.Get(iColumnKey);

                if (!Table.Columns.Contains(strColumn))
                {
                    return StringTable.Get(DefaultTextKey);
                }

                return bllBase.String(drRow[strColumn], true) ?? StringTable.Get(DefaultTextKey);
            }

            /// <summary>
            /// Same lookup and fallbacks as GetString, but the cell is converted through
            /// bllBase.StringWithoutTrim instead of bllBase.String.
            /// </summary>
            private string GetStringWithoutTrim(DataRow drRow, int iColumnKey)
            {
                string strColumn = StringTable.Get(iColumnKey);

                if (!Table.Columns.Contains(strColumn))
                {
                    return StringTable.Get(DefaultTextKey);
                }

                return bllBase.StringWithoutTrim(drRow[strColumn], true) ?? StringTable.Get(DefaultTextKey);
            }

            /// <summary>
            /// Returns 0d only when the column is missing. A present column's cell, DBNull
            /// included, is handed to bllBase.Double, and its result is returned unchanged.
            /// </summary>
            private double GetDouble(DataRow drRow, int iColumnKey)
            {
                string strColumn = StringTable.Get(iColumnKey);

                return Table.Columns.Contains(strColumn) ? bllBase.Double(drRow[strColumn]) : 0d;
            }

            /// <summary>
            /// Follows the GetDouble pattern, with 0L as the missing-column value and bllBase.Int64
            /// for the conversion.
            /// </summary>
            private long GetInt64(DataRow drRow, int iColumnKey)
            {
                string strColumn = StringTable.Get(iColumnKey);

                return Table.Columns.Contains(strColumn) ? bllBase.Int64(drRow[strColumn]) : 0L;
            }
        }

        #endregion
    }
}
