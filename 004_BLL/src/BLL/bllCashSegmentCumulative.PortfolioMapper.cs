/*
 * Turns one row of a report DataTable into a PortfolioPositionSc. Each column name is looked up in
 * Reports.StringTable by an integer key. Text fields fall back to the string stored under key
 * 8730, and numeric fields map zero to null so the report shows blanks instead of zeros. Table
 * must be assigned before CreatePosition runs, because ReadText and ReadOptionalNumber test its
 * Columns to decide whether a column exists. ClientListContext only groups a table, the owning
 * instance and a client list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;
using System.Linq;

namespace BLL
{
    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {
        private sealed partial class PortfolioRowContext
        {
            // The report table whose columns are checked, and the value an empty amount takes
            // (none, so a blank shows rather than 0).
            public DataTable Table;
            /// <summary>
            /// Shared by both number readers, so a zero amount and a missing optional column look
            /// the same to callers.
            /// </summary>
            private static readonly double? EmptyNumber = null;

            /// <summary>
            /// Fields read with ReadNumber index the row directly, so their columns must exist; a
            /// missing name makes the DataRow indexer throw. Fields read with ReadOptionalNumber
            /// and ReadText may be absent from Table. The trim flag is chosen per field, and code
            /// columns such as the client code keep their spaces.
            /// </summary>
            internal PortfolioPositionSc CreatePosition(DataRow row)
            {
                PortfolioPositionSc position = new PortfolioPositionSc();
                position.CCLIENTCODE = ReadText(row, 31232, false);
                position.CCLIENTNAME = ReadText(row, 107743, true);
                position.CSCRIPCODE = ReadText(row, 204161, false);
                position.CEXCHCODE = ReadText(row, 204031, true);
                position.CBOOKTYPE = ReadText(row, 204071, true);
                position.CBOOKTYPECODE = ReadText(row, 204090, true);
                position.CSCRIPNAME = ReadText(row, 204140, true);
                position.CBRANCHCODE = ReadText(row, 198031, true);
                position.CDEALERCODE = ReadText(row, 1071655, false);
                position.CFAMILYCODE = ReadText(row, 203447, false);
                position.CSUBCODE = ReadText(row, 996285, false);
                position.CTEAMLEADERCODE = ReadText(row, 193513, false);
                position.CINTRODUCERCODE = ReadText(row, 193536, false);
                position.CRELATIONSHIPCODE = ReadText(row, 193567, false);

                position.NMARKET = ReadNumber(row, 1104903);
                position.NOPENQTY = ReadNumber(row, 1406236);
                position.NOPENAMT = ReadNumber(row, 1406253);
                position.NOPENAVG = ReadNumber(row, 1406270);
                position.NDELPURQTY = ReadNumber(row, 1406287);
                position.NDELPURVALUE = ReadNumber(row, 1406308);
                position.NDELPURAVG = ReadNumber(row, 1406333);
                position.NDELSELLQTY = ReadNumber(row, 1406354);
                position.NDELSELLVALUE = ReadNumber(row, 1406375);
                position.NDELSELLAVG = ReadNumber(row, 1406400);
                position.NNETDELQTY = ReadNumber(row, 1406423);
                position.NNETDELVALUE = ReadNumber(row, 1406442);
                position.NNETDELAVG = ReadNumber(row, 1406465);
                position.NVALUATION = ReadOptionalNumber(row, 1406492);
                position.NMTMPROFITLOSS = ReadOptionalNumber(row, 1406515);
                position.NACTPROFITLOSS = ReadOptionalNumber(row, 1406536);
                position.NNSPECPURQTY = ReadNumber(row, 1406557);
                position.NNSPECPURVALUE = ReadNumber(row, 1406578);
                position.NNSPECPURAVG = ReadNumber(row, 1406603);
                position.NNSPECSELLQTY = ReadNumber(row, 1406628);
                position.NNSPECSELLVALUE = ReadNumber(row, 1406651);
                position.NNSPECSELLAVG = ReadNumber(row, 1406678);
                position.NNSPECACTPL = ReadOptionalNumber(row, 1406711);
                position.NNDSPECPURQTY = ReadNumber(row, 1402090);
                position.NNDSPECPURVALUE = ReadNumber(row, 1402075);
                position.NNDSPECPURAVG = ReadOptionalNumber(row, 1406742);
                position.NNDSPECSELLQTY = ReadNumber(row, 1402116);
                position.NNDSPECSELLVALUE = ReadNumber(row, 1402101);
                position.NNDSPECSELLAVG = ReadOptionalNumber(row, 1406763);
                position.NNDSPECACTPL = ReadOptionalNumber(row, 1406786);
                position.NNTOTALPROFITLOSS = ReadOptionalNumber(row, 1406815);
                return position;
            }

            /// <summary>
            /// Returns the fallback string in two cases: when Table lacks the column, and when the
            /// conversion helper yields null. Checking the column first avoids the exception the
            /// row indexer would raise.
            /// </summary>
            private string ReadText(DataRow row, int columnKey, bool trim)
            {
                string column = Reports.StringTable.Get(columnKey);
                if (!Table.Columns.Contains(column))
                    return Reports.StringTable.Get(8730);
                string value = trim
                    ? bllBase.String(row[column], true)
                    : bllBase.StringWithoutTrim(row[column], true);
                return value ?? Reports.StringTable.Get(8730);
            }

            private double? ReadNumber(DataRow row, int columnKey)
            {
                // bllBase.Double converts whatever the cell holds; the result is compared with
                // exactly zero.
                double value = bllBase.Double(row[Reports.StringTable.Get(columnKey)]);
                // For example, 0 becomes null while 12.5 and -3 are kept, so a real zero amount
                // cannot be told apart from an empty one.
                return value == 0d ? EmptyNumber : new double?(value);
            }

            private double? ReadOptionalNumber(DataRow row, int columnKey)
            {
                // Only this check separates optional columns from required ones; without it a
                // report lacking the column would throw inside ReadNumber.
                if (!Table.Columns.Contains(Reports.StringTable.Get(columnKey)))
                    return EmptyNumber;
                return ReadNumber(row, columnKey);
            }
        }

        private sealed partial class ClientListContext
        {
            /// <summary>
            /// Holds the table, the owning instance and the client list together; nothing here
            /// fills or reads them.
            /// </summary>
            public DataTable Table;
            public bllCashSegmentCumulative Owner;
            public List<getClientlisttable> Clients;
        }
    }
}
