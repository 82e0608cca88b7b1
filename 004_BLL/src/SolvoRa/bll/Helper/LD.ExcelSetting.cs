/*
 * Subclasses of the Open XML SDK Column and Cell types set their data type, reference, value and
 * style index in the constructor. A caller can then add a typed cell to a row in one expression.
 * The cell reference is the column letters plus the row number, so "B" and 5 give "B5". Style
 * indexes 1, 2 and 11 are positions in the workbook's cell format list.
 */
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml;
using System;
using System.Globalization;

namespace SolvoRa.bll.Helper
{
    /// <summary>
    /// Represents custom width column.
    /// Typical usage:
    /// var col1 = new CustomColumn((UInt32)3, (UInt32)4, 40D);
    /// cs.Columns is a collection of Column objects.
    /// cs.Columns.Append(col1);
    /// </summary>
    public class CustomColumn : Column
    {
        /// <summary>
        /// Min and Max are inclusive one-based column numbers, so (3, 4, 40) sets the third and
        /// fourth columns to a width of 40 characters. CustomWidth must be true for the width to
        /// apply.
        /// </summary>
        public CustomColumn(uint startColumnIndex, uint endColumnIndex, double columnWidth)
        {
            this.Min = startColumnIndex;
            this.Max = endColumnIndex;
            this.Width = columnWidth;
            this.CustomWidth = true;
        }
    }

    /// <summary>
    /// Represents a text cell.
    /// </summary>
    public class TextCell : Cell
    {
        public TextCell(string header, string text, int index)
        {
            // An inline string keeps the text in the cell itself, so no shared string table is
            // used.
            this.DataType = CellValues.InlineString;
            this.CellReference = header + index;

            //Add text to text cell
            InlineString inlineString = new InlineString();
            DocumentFormat.OpenXml.Spreadsheet.Text t = new DocumentFormat.OpenXml.Spreadsheet.Text();
            t.Text = text;
            inlineString.Text = t;
            this.InlineString = inlineString;
        }
    }

    /// <summary>
    /// Represents number cell.
    /// </summary>
    public class NumberCell : Cell
    {
        public NumberCell(string header, string text, int index)
        {
            this.DataType = CellValues.Number;
            this.CellReference = header + index;

            // The text is stored as given, so it must use a period for the decimal point to read
            // as a number.
            this.CellValue = new CellValue(text);
        }
    }
    public class FormatedNumberCell : NumberCell
    {
        public FormatedNumberCell(string header, string text, int index) : base(header, text, index)
        {
            // Style 2 is the same format the formula cell uses.
            StyleIndex = 2;
        }

    }
    /// <summary>
    /// Represents date cell.
    /// </summary>
    public class DateCell : Cell
    {
        public DateCell(string header, DateTime dateTime, int index)
        {
            this.DataType = CellValues.Number;
            this.CellReference = header + index;
            this.StyleIndex = 1;

            CellValue c = new CellValue();
            // ToOADate counts days from 30 December 1899, with time as a fraction, so noon on 1
            // January 2000 becomes 36526.5. The invariant culture keeps the decimal point as a
            // period.
            c.Text = dateTime.ToOADate().ToString(CultureInfo.InvariantCulture);
            this.CellValue = c;
        }
    }
    /// <summary>
    /// Represents formula cell.
    /// </summary>
    public class FomulaCell : Cell
    {
        public FomulaCell(string header, string text, int index)
        {
            // The formula text is written without a leading "=". No cell value is stored, and
            // CalculateCell asks the spreadsheet to compute it.
            CellFormula cf = new CellFormula() { CalculateCell = true };
            cf.Text = text;
            this.CellFormula = cf;
            this.DataType = CellValues.Number;
            this.CellReference = header + index;
            this.StyleIndex = 2;
        }
    }
    public class HeaderCell: TextCell
    {
        public HeaderCell(string header, string text, int index):base(header, text, index)
        {
            // Header cells differ from text cells only in using format 11.
            StyleIndex =11;
        }
    }
}
