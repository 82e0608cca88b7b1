/*
 * Loads a compressed, serialized list of Model.Institutionalsumm from the download folder and
 * turns it into a DataTable named "scrip". It renames that table's columns to a fixed set of names
 * and builds one UNION ALL select text with a row per record. The renamed table is written as
 * schema-bearing XML to a temp file, and both the file path and the select text go to
 * dalInstitutionalsummary.UpdateBulkBrokerage. Any error the data layer reports is raised as an
 * exception.
 */
using System;
using System.Collections.Generic;
using Model;
using System.Data;
using System.Globalization;
using DAL;
namespace BLL
{
    public partial class bllInstitutionalsumm : BllDisposable
    {
        /// <summary>
        /// The flags choose how columns are remapped and which select shape is built. The remaining
        /// arguments pass through to the data layer unchanged.
        /// </summary>
        public string UpdateBulkbrokerage(string tcXmlfilename, DateTime tdTransactiondate, bool tlProductchange,
            int tnProductcode, bool tlCashSegment, bool tlClientcodechange, string tcClientcode, bool tlTerminal, string tcStarttime, 
            string tcEndtime, int tnClearingmethod)
        {
            string tcResult = string.Empty;
            string tcErrormsg = string.Empty;
            DataTable loAutoJVTable = new DataTable();
            // The file is read from the same download folder that later holds the temp XML, and
            // its bytes are decompressed before being deserialized.
            byte[] loByteArray = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("", false) + tcXmlfilename);
            byte[] loJEArrUncompressed = Compressor.getUncompressByteArray(loByteArray, "");
            List<Model.Institutionalsumm> loInsList = Serialization.Server.Deserialize(loJEArrUncompressed) as List<Model.Institutionalsumm>;
            // Each public member of the records becomes a column, so the renames below only work
            // if those member names exist. Renaming a missing column fails with a null reference.
            loAutoJVTable = XmlFileWriter.ListToDataTable<Model.Institutionalsumm>(loInsList);
            loAutoJVTable.TableName = "scrip";
            // The order matters when the client code changes. scrip_symb must give up its name
            // before trtype takes it, because renaming a column to a name already in the
            // collection throws.
            if (tlClientcodechange)
            {
                loAutoJVTable.Columns["scrip_symb"].ColumnName = "clcode";
                loAutoJVTable.Columns["trtype"].ColumnName = "scrip_symb";
            }
            else
                loAutoJVTable.Columns["trtype"].ColumnName = "clcode"; // Clcode
            loAutoJVTable.Columns["Entrydt"].ColumnName = "billdate";
            loAutoJVTable.Columns["quantity"].ColumnName = "rateex";
            loAutoJVTable.Columns["IsOffMkt"].ColumnName = "multiplyby";
            loAutoJVTable.Columns["branchcd"].ColumnName = "others1";
            loAutoJVTable.Columns["Inscode"].ColumnName = "others2";
            loAutoJVTable.Columns["remarks"].ColumnName = "others3";
            loAutoJVTable.Columns["orderno"].ColumnName = "others41";
            // When the product changes, UnitPrice becomes the crlimit value and rate is kept as
            // others5. Otherwise rate itself becomes crlimit.
            if (tlProductchange)
            {
                loAutoJVTable.Columns["UnitPrice"].ColumnName = "crlimit"; // Brokerage
                loAutoJVTable.Columns["rate"].ColumnName = "others5";
            }
            else
                loAutoJVTable.Columns["rate"].ColumnName = "crlimit"; // Brokerage
            loAutoJVTable.Columns["marketrate"].ColumnName = "others6";
            loAutoJVTable.Columns["Sett_no"].ColumnName = "others7";
            loAutoJVTable.Columns["Sett_type"].ColumnName = "others8";
            loAutoJVTable.Columns["Isslipsprinted"].ColumnName = "others9";
            loAutoJVTable.Columns["TransactionNo"].ColumnName = "others10";
            loAutoJVTable.Columns["PartyCode"].ColumnName = "voc_no";
            loAutoJVTable.Columns["Amount"].ColumnName = "commission";
            loAutoJVTable.Columns["TrType"].ColumnName = "cltrtype";
            loAutoJVTable.Columns["IsCutoffTimeTrade"].ColumnName = "others12";
            loAutoJVTable.Columns["AuctionPart"].ColumnName = "othcharges";
            loAutoJVTable.Columns["TrdValue"].ColumnName = "others43";
            loAutoJVTable.Columns["ScripSymb"].ColumnName = "others44";
            loAutoJVTable.Columns["Tax1"].ColumnName = "others45";
            loAutoJVTable.Columns["Tax2"].ColumnName = "others46";
            loAutoJVTable.Columns["Billformat"].ColumnName = "others47";
            loAutoJVTable.Columns["Deletedflag"].ColumnName = "billcategory";
            loAutoJVTable.Columns["IsDone"].ColumnName = "others13";
            // These renames use names fetched from Reports.StringTable, so the source and target
            // columns are known only at run time.
            loAutoJVTable.Columns[Reports.StringTable.Get(205381)].ColumnName = Reports.StringTable.Get(211722);
            loAutoJVTable.Columns[Reports.StringTable.Get(211741)].ColumnName = Reports.StringTable.Get(211762);
            loAutoJVTable.Columns[Reports.StringTable.Get(211781)].ColumnName = Reports.StringTable.Get(211802);
            loAutoJVTable.Columns[Reports.StringTable.Get(205483)].ColumnName = Reports.StringTable.Get(211821);
            loAutoJVTable.Columns[Reports.StringTable.Get(205537)].ColumnName = Reports.StringTable.Get(211858);
            loAutoJVTable.Columns[Reports.StringTable.Get(205421)].ColumnName = Reports.StringTable.Get(211881);
            loAutoJVTable.Columns[Reports.StringTable.Get(206091)].ColumnName = Reports.StringTable.Get(211914);
            loAutoJVTable.Columns[Reports.StringTable.Get(206166)].ColumnName = Reports.StringTable.Get(203326);

            string tcLedgers = string.Empty;

            // The acname and vattaxation columns exist only for non-cash segments. The loop reads
            // them only in its non-cash branch, so these renames must happen before the loop.
            if (!tlCashSegment)
            {
                loAutoJVTable.Columns["NseBseSatShareCode"].ColumnName = "acname";
                loAutoJVTable.Columns["TrTime"].ColumnName = "vattaxation";
            }

            // Each row adds one select, and every select after the first is joined with " Union
            // all ". With zero rows the text stays empty, and only the prefix and ");" are sent.
            for (int i = 0; i <= loAutoJVTable.Rows.Count - 1; i++)
            {
                if (tlCashSegment)
                {
                    // Text values are padded to a fixed width and then have single quotes doubled.
                    // For example, "AB" becomes "AB" followed by 8 spaces. Padding runs before
                    // quote doubling, so "O'K" padded to 10 becomes 11 characters once its quote
                    // is doubled.
                    tcLedgers = tcLedgers + (i > 0 ? " Union all " : "") +
                            @"select 
                                '" + Convert.ToString(loAutoJVTable.Rows[i]["clcode"]).PadRight(10, ' ').Replace("'", "''") + @"' as ScripSymb, '" +
                            Convert.ToString(loAutoJVTable.Rows[i]["others41"]).PadRight(10, ' ').Replace("'", "''") + @"' as IsOffMkt,";
                    if (tnClearingmethod == 1)
                    {
                        tcLedgers = tcLedgers + @"'" + Convert.ToString(loAutoJVTable.Rows[i]["others1"]).PadRight(2, ' ').Replace("'", "''") + @"' as Inscode, '" +
                            Convert.ToString(loAutoJVTable.Rows[i]["others2"]).PadRight(2, ' ').Replace("'", "''") + @"' as Branchcd, " +
                            @"" + ToSqlNumericLiteral(loAutoJVTable.Rows[i]["others3"]);
                    }
                    else
                    {
                        tcLedgers = tcLedgers + @"'" + Convert.ToString(loAutoJVTable.Rows[i]["others1"]).PadRight(2, ' ').Replace("'", "''") + @"' as Inscode, '" +
                            Convert.ToString(loAutoJVTable.Rows[i]["others2"]).PadRight(2, ' ').Replace("'", "''") + @"' as Branchcd, " +
                            @"" + ToSqlNumericLiteral(loAutoJVTable.Rows[i]["others3"]);
                    }
                    // crlimit is placed in quotes as text, while others6 passes through
                    // ToSqlNumericLiteral and may come out as an unquoted NULL.
                    tcLedgers = tcLedgers + @" as Sett_no,'" +
                        loAutoJVTable.Rows[i]["crlimit"]?.ToString().Replace("'", "''") +
                        "' as Sett_type, '" + Convert.ToString(loAutoJVTable.Rows[i][Reports.StringTable.Get(212347)]).Replace("'", "''") + "' as InstSummKey, " +
                        "" + ToSqlNumericLiteral(loAutoJVTable.Rows[i]["others6"]) + " as Tax2";
                }
                else
                {
                    // Both branches share the first columns. The non-cash form adds Log_Time and
                    // NseBseSatShareCode, taken from the acname and vattaxation columns renamed
                    // earlier.
                    tcLedgers = tcLedgers + (i > 0 ? " Union all " : "") +
                            @"select 
                            '" + Convert.ToString(loAutoJVTable.Rows[i]["clcode"]).PadRight(10, ' ').Replace("'", "''") + @"' as ScripSymb, '" +
                            Convert.ToString(loAutoJVTable.Rows[i]["others41"]).PadRight(10, ' ').Replace("'", "''") + @"' as IsOffMkt,";
                    tcLedgers = tcLedgers + @"'" + Convert.ToString(loAutoJVTable.Rows[i]["others1"]).PadRight(2, ' ').Replace("'", "''") + @"' as Inscode, '" +
                            Convert.ToString(loAutoJVTable.Rows[i]["others2"]).PadRight(2, ' ').Replace("'", "''") + @"' as Branchcd, " +
                            @"" + ToSqlNumericLiteral(loAutoJVTable.Rows[i]["others3"]);
                    tcLedgers = tcLedgers + @" as Sett_no,'" +
                        loAutoJVTable.Rows[i]["crlimit"]?.ToString().Replace("'", "''") +
                        "' as Sett_type";
                    tcLedgers = tcLedgers + @", '" + loAutoJVTable.Rows[i]["acname"]?.ToString().Replace("'", "''") + "' as Log_Time," +
                        ""+"'" + loAutoJVTable.Rows[i]["vattaxation"]?.ToString().Replace("'", "''") + "' as NseBseSatShareCode, ";
                    tcLedgers = tcLedgers + "'" + Convert.ToString(loAutoJVTable.Rows[i][Reports.StringTable.Get(212347)]).Replace("'", "''") + "' as InstSummKey, " +
                        "" + ToSqlNumericLiteral(loAutoJVTable.Rows[i]["others6"]) + " as Tax2";
                }
            }

            // A fixed text from Reports.StringTable is put before the union, and ");" closes it,
            // so that text must supply the opening bracket.
            tcLedgers = Reports.StringTable.Get(212940) + tcLedgers + ");";

            // A new GUID gives each call its own file name under TEMP in the download folder.
            // WriteSchema keeps column types so the reader can rebuild the table.
            string tcFilePath = bllBase.getDownloadPath("", false) + @"TEMP\"+Guid.NewGuid().ToString();
            loAutoJVTable.WriteXml(tcFilePath, XmlWriteMode.WriteSchema);

            tcResult = new dalInstitutionalsummary(CurrUserObj).UpdateBulkBrokerage(tdTransactiondate, tcFilePath, tcLedgers, tlProductchange, tnProductcode, tlCashSegment, 
                tlClientcodechange, tcClientcode, tlTerminal, tcStarttime, tcEndtime, tnClearingmethod);
            // If ErrorHelper.HasError finds an error in the data-layer result, its message is
            // thrown. Otherwise the method returns whatever message HasError put out.
            if (ErrorHelper.HasError(tcResult, out tcErrormsg))
            {
                throw new Exception(tcErrormsg);
            }
            return tcErrormsg;
        }

        /// <summary>
        /// Turns a cell into numeric literal text using the invariant culture, so the decimal
        /// separator is always a period whatever the server culture. Null and DBNull give the
        /// unquoted word NULL. Strings are trimmed and parsed with NumberStyles.Float, so " 12.50 "
        /// gives "12.50" and "1e3" gives "1000". A string that cannot be parsed throws
        /// FormatException. Other values go through Convert.ToDecimal, so a double 0.5 gives "0.5".
        /// </summary>
        private static string ToSqlNumericLiteral(object toValue)
        {
            if (toValue == null || toValue == DBNull.Value)
                return "NULL";
            if (toValue is string)
                return decimal.Parse(((string)toValue).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            return Convert.ToDecimal(toValue, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }
        
    }
}
