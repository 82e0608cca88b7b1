/*
 * Turns one DataRow into a Model.NotionalProfitLossDerEntity, looking up each column name in
 * Reports.StringTable by a numeric id. Every read first checks that the column exists in Table, so
 * a table lacking some columns still maps, with a fallback for each type filling the gaps. Table
 * must be assigned before MapRow is called, since every column check goes through it.
 */
namespace BLL
{
    using System;
    using System.Data;
    using System.Linq;

    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {
        private sealed partial class DerBillBreakupFiller
        {
            /// <summary>
            /// Its column set is what HasColumn checks. Rows given to MapRow should come from this
            /// table, because a column found here is then read from the row by name.
            /// </summary>
            public System.Data.DataTable Table;
            internal Model.NotionalProfitLossDerEntity MapRow(DataRow row)
            {
                // Fallback text for the fields read with ReadText and ReadRawText, fetched once
                // per row. Fields read with ReadOptionalText fall back to "" instead.
                string empty = Reports.StringTable.Get(8730);
                Model.NotionalProfitLossDerEntity entity = new Model.NotionalProfitLossDerEntity();
                entity.ClientCode = ReadRawText(row, 31232, empty);
                entity.ClientName = ReadText(row, 31255, empty);
                entity.TermCode = ReadText(row, 193189, empty);
                entity.Family = ReadRawText(row, 257063, empty);
                entity.SubCode = ReadRawText(row, 480464, empty);
                entity.BrCode = ReadText(row, 107871, empty);
                entity.SubFamily = ReadText(row, 193492, empty);
                entity.DealerCode = ReadText(row, 193145, empty);
                entity.TeamLeader = ReadText(row, 193513, empty);
                entity.IntroCode = ReadText(row, 193536, empty);
                entity.RelationCode = ReadText(row, 193567, empty);
                entity.ScripCode = ReadRawText(row, 204161, empty);
                entity.ScripName = ReadText(row, 204140, empty);
                // Integer and double fields become 0 when their column is absent, so a missing
                // column looks the same as a stored zero.
                entity.ProductCode = ReadInt(row, 483689);
                entity.Multiplier = ReadInt(row, 525618);
                entity.ExchangeName = ReadText(row, 204031, empty);
                entity.BookType = ReadText(row, 204071, empty);
                entity.BookTypeCode = ReadText(row, 204090, empty);
                entity.Settlement = ReadInt(row, 205014);
                // TransactionDate and ExpiryDate take the current local time when their columns
                // are missing.
                entity.TransactionDate = ReadDate(row, 287338);
                entity.StrikePrice = ReadDouble(row, 207370);
                entity.Optiontype = ReadOptionalText(row, 207420);
                entity.InstructionType = ReadOptionalText(row, 1100647);
                entity.BaseUnit = ReadDouble(row, 935070);
                entity.UnitOfMeasurement = ReadOptionalText(row, 935089);
                entity.UnitOfTrading = ReadOptionalText(row, 1100668);
                entity.TradeablLot = ReadInt(row, 1100192);
                entity.PriceNumerator = ReadDouble(row, 1100771);
                entity.PriceDenominator = ReadDouble(row, 1100802);
                entity.GeneralNumerator = ReadDouble(row, 1100697);
                entity.GeneralDeNominator = ReadDouble(row, 1100732);
                entity.ExpiryDate = ReadDate(row, 292538);
                entity.Operation = ReadOptionalText(row, 205958);
                entity.NBFQTY = ReadDouble(row, 1110739);
                entity.NBFVALUE = ReadDouble(row, 1110752);
                entity.NBFAVERAGE = ReadDouble(row, 1110769);
                entity.PurchaseQty = ReadDouble(row, 286398);
                entity.PurchaseValue = ReadDouble(row, 286417);
                // Averages are rounded to 4 decimals and NetValue to 2, using Math.Round's default
                // round-half-to-even rule. For example, 101.123456 becomes 101.1235 and a net
                // value of 1234.567 becomes 1234.57.
                entity.PurchaseAverage = Math.Round(ReadDouble(row, 1110790), 4);
                entity.SalesQty = ReadDouble(row, 286440);
                entity.SalesValue = ReadDouble(row, 286459);
                entity.SalesAverage = Math.Round(ReadDouble(row, 1110809), 4);
                entity.NetQty = ReadDouble(row, 1110828);
                entity.NetValue = Math.Round(ReadDouble(row, 10277), 2);
                entity.NetAverage = Math.Round(ReadDouble(row, 1106221), 4);
                entity.MarketRate = ReadDouble(row, 290186);
                entity.MarketValue = ReadDouble(row, 10252);
                entity.TotalInward = ReadDouble(row, 213796);
                entity.Value = ReadDouble(row, 1035522);
                entity.Mobile = ReadOptionalText(row, 291608);
                entity.SendSMS = ReadOptionalText(row, 683053);
                entity.Indicator = ReadOptionalText(row, 1051151);
                entity.SMSMessage = ReadOptionalText(row, 956975);
                entity.CBSESTKCODE = ReadOptionalText(row, 215862);
                entity.CNSESYMBOL = ReadOptionalText(row, 215885);
                entity.ProfitLoss = ReadDouble(row, 306776);
                return entity;
            }

            /// <summary>
            /// Checks Table's schema rather than the row, so the answer is the same for every row
            /// of that table.
            /// </summary>
            private bool HasColumn(string column)
            {
                return Table.Columns.Contains(column);
            }

            /// <summary>
            /// Returns fallback when the column is missing, and also when bllBase.String yields
            /// null for the cell.
            /// </summary>
            private string ReadText(DataRow row, int columnId, string fallback)
            {
                string column = Reports.StringTable.Get(columnId);
                if (!HasColumn(column))
                {
                    return fallback;
                }
                return bllBase.String(row[column], true) ?? fallback;
            }

            /// <summary>
            /// Same as ReadText, but it converts through bllBase.StringWithoutTrim. MapRow uses it
            /// for ClientCode, Family, SubCode and ScripCode.
            /// </summary>
            private string ReadRawText(DataRow row, int columnId, string fallback)
            {
                string column = Reports.StringTable.Get(columnId);
                if (!HasColumn(column))
                {
                    return fallback;
                }
                return bllBase.StringWithoutTrim(row[column], true) ?? fallback;
            }

            /// <summary>
            /// Takes no fallback parameter: a missing column gives "", while a present column
            /// returns whatever bllBase.String produces, with no null substitution.
            /// </summary>
            private string ReadOptionalText(DataRow row, int columnId)
            {
                string column = Reports.StringTable.Get(columnId);
                return HasColumn(column) ? bllBase.String(row[column], true) : "";
            }

            private int ReadInt(DataRow row, int columnId)
            {
                string column = Reports.StringTable.Get(columnId);
                return HasColumn(column) ? bllBase.Int32(row[column]) : 0;
            }

            private double ReadDouble(DataRow row, int columnId)
            {
                string column = Reports.StringTable.Get(columnId);
                return HasColumn(column) ? bllBase.Double(row[column]) : 0d;
            }

            /// <summary>
            /// A missing column yields DateTime.Now, so rows mapped at different moments can carry
            /// different dates for the same absent column.
            /// </summary>
            private DateTime ReadDate(DataRow row, int columnId)
            {
                string column = Reports.StringTable.Get(columnId);
                return HasColumn(column) ? bllBase.DateTime(row[column]) : DateTime.Now;
            }
        }
    }
}
