/*
 * Builds a complete SpreadsheetML styles part in code. A subclass of the Open XML SDK Stylesheet
 * creates fonts, fills, borders, custom number formats and a list of cell formats in its
 * constructor, then appends them as children in schema order. Cell formats point into the other
 * lists by zero-based position (FontId, FillId, BorderId) or by number-format id, so the order in
 * which each list is filled decides what each index means. A cell picks a look by carrying a cell
 * format's position as its StyleIndex. The one helper turns a System.Drawing color into a hex
 * ForegroundColor for the solid fills.
 */
using System;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;
using Fonts = DocumentFormat.OpenXml.Spreadsheet.Fonts;
using Font = DocumentFormat.OpenXml.Spreadsheet.Font;
using FontName = DocumentFormat.OpenXml.Spreadsheet.FontName;
using Bold = DocumentFormat.OpenXml.Spreadsheet.Bold;
using FontSize = DocumentFormat.OpenXml.Spreadsheet.FontSize;
using Color = System.Drawing.Color;
using ColorTranslator = System.Drawing.ColorTranslator;

namespace SolvoRa.bll.Helper
{
    /// <summary>
    /// Declares no fields of its own; all content is fixed in the constructor, so every instance
    /// produces the same set of styles.
    /// </summary>
    public class CustomStylesheet : Stylesheet
    {
        /// <summary>
        /// Each list is filled first and then gets its Count from the number of children it
        /// actually holds, so adding or removing an entry keeps the Count attribute right. Only the
        /// index references inside the cell formats must be kept in step by hand.
        /// </summary>
        public CustomStylesheet()
        {
            #region FONTS

            // Font index 0 is plain Arial 8 and font index 1 is the same with bold; cell formats
            // choose between them with FontId 0 or 1.
            var fonts1 = new Fonts();

            var font1 = new Font();
            var fontName1 = new FontName { Val = "Arial" };
            var fontSize1 = new FontSize { Val = 8 };
            font1.FontName = fontName1;
            font1.FontSize = fontSize1;

            var font2 = new Font();
            var fontName2 = new FontName { Val = "Arial" };
            var fontSize2 = new FontSize { Val = 8 };
            font2.FontName = fontName2;
            font2.FontSize = fontSize2;
            font2.Bold = new Bold();

            fonts1.Append(font1);
            fonts1.Append(font2);

            // Count is taken from the children actually appended, here 2, so it never has to be
            // edited separately.
            fonts1.Count = (UInt32Value)(uint)fonts1.ChildElements.Count;

            #endregion

            #region FILLS

            var fills1 = new Fills();

            // The first two fills, PatternValues.None at index 0 and Gray125 at index 1, are the
            // pair spreadsheet applications expect in those slots, so the custom solid fills start
            // at index 2.
            var fill1 = new Fill
            {
                PatternFill = new PatternFill
                {
                    PatternType = PatternValues.None
                }
            };
            var fill2 = new Fill
            {
                PatternFill = new PatternFill
                {
                    PatternType = PatternValues.Gray125
                }
            };
            // Fill index 2 is solid light blue. ForegroundColor and BackgroundColor get the same
            // hex: LightBlue (173, 216, 230) gives "ADD8E6". The helper is called again to build a
            // separate value for the background.
            var fill3 = new Fill
            {
                PatternFill = new PatternFill
                {
                    PatternType = PatternValues.Solid,
                    ForegroundColor = ConvertColorToOpenXMLColorType(Color.LightBlue),
                    BackgroundColor = new BackgroundColor { Rgb = ConvertColorToOpenXMLColorType(Color.LightBlue).Rgb }
                }
            };

            // Fill index 3 is solid light gray, built the same way, giving "D3D3D3" for LightGray
            // (211, 211, 211). The hex string is copied into a new HexBinaryValue for the
            // background.
            var fill4 = new Fill
            {
                PatternFill = new PatternFill
                {
                    PatternType = PatternValues.Solid,
                    ForegroundColor = ConvertColorToOpenXMLColorType(Color.LightGray),
                    BackgroundColor = new BackgroundColor { Rgb = new HexBinaryValue(ConvertColorToOpenXMLColorType(Color.LightGray).Rgb.Value) }
                }
            };

            fills1.Append(fill1);
            fills1.Append(fill2);
            fills1.Append(fill3);
            fills1.Append(fill4);

            fills1.Count = (UInt32Value)(uint)fills1.ChildElements.Count;

            #endregion

            #region BORDERS

            var borders1 = new Borders();

            // Border index 0 has every side present but without a style, so it draws no visible
            // lines; most cell formats refer to it.
            var border1 = new Border
            {
                LeftBorder = new LeftBorder(),
                RightBorder = new RightBorder(),
                TopBorder = new TopBorder(),
                BottomBorder = new BottomBorder(),
                DiagonalBorder = new DiagonalBorder()
            };
            // Border index 1 draws thin lines on all four sides; only the cell format at position
            // 8 uses it.
            var border2 = new Border
            {
                LeftBorder = new LeftBorder { Style = BorderStyleValues.Thin },
                RightBorder = new RightBorder { Style = BorderStyleValues.Thin },
                TopBorder = new TopBorder { Style = BorderStyleValues.Thin },
                BottomBorder = new BottomBorder { Style = BorderStyleValues.Thin },
                DiagonalBorder = new DiagonalBorder()
            };

            // Border index 2 draws thin lines only on top and bottom, a band used together with
            // the colored fills at positions 9, 10 and 11.
            var border3 = new Border
            {
                LeftBorder = new LeftBorder(),
                RightBorder = new RightBorder(),
                TopBorder = new TopBorder { Style = BorderStyleValues.Thin },
                BottomBorder = new BottomBorder { Style = BorderStyleValues.Thin },
                DiagonalBorder = new DiagonalBorder()
            };

            borders1.Append(border1);
            borders1.Append(border2);
            borders1.Append(border3);

            borders1.Count = (UInt32Value)(uint)borders1.ChildElements.Count;

            #endregion

            #region CELL STYLE FORMATS

            // The single cell style format at index 0 is the base that every cell format refers to
            // through FormatId = 0, and the "Normal" cell style below refers to it too.
            var cellStyleFormats1 = new CellStyleFormats();
            var cellFormat1 = new CellFormat
            {
                NumberFormatId = 0,
                FontId = 0,
                FillId = 0,
                BorderId = 0
            };

            cellStyleFormats1.Append(cellFormat1);

            cellStyleFormats1.Count = (UInt32Value)(uint)cellStyleFormats1.ChildElements.Count;

            #endregion

            // Ids below 164 are reserved for built-in number formats, so custom ones start here
            // and each takes the next value through the post-increment. numberingFormat1 gets 164,
            // numberingFormat2 gets 165, and so on up to numberingFormat12 at 175.
            UInt32 iExcelIndex = 164;

            var numberingFormats1 = new NumberingFormats();

            // A CellFormat's position in this list is the StyleIndex a cell uses to select it, so
            // the appends must keep their order; the first one, below, is index 0.
            var cellFormats1 = new CellFormats();

            #region GENERAL
            // Index 0 is General with the default font, fill and border; cells that carry no
            // StyleIndex get this format.
            var cellFormat2 = new CellFormat
            {
                NumberFormatId = 0,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,

            };
            cellFormats1.Append(cellFormat2);
            #endregion

            #region NUMBERING FORMATS

            // The backslashes are escaped in the C# literal, so the stored code is
            // #,##0.00_);\(#,##0.00\). Positives such as 1234.5 show as "1,234.50", padded by the
            // width of a closing parenthesis, and negatives show as "(1,234.50)".
            var numberingFormat1 = new NumberingFormat
            {
                NumberFormatId = UInt32Value.FromUInt32(iExcelIndex++),
                FormatCode = StringValue.FromString("#,##0.00_);\\(#,##0.00\\)")
            };
            numberingFormats1.Append(numberingFormat1);

            var numberingFormat2 = new NumberingFormat
            {
                NumberFormatId = UInt32Value.FromUInt32(iExcelIndex++),
                FormatCode = StringValue.FromString("#,##0.00_);\\(#,##0.00\\)")
            };
            numberingFormats1.Append(numberingFormat2);

            var numberingFormat3 = new NumberingFormat
            {
                NumberFormatId = UInt32Value.FromUInt32(iExcelIndex++),
                FormatCode = StringValue.FromString("dd-MM-yyyy")
            };
            numberingFormats1.Append(numberingFormat3);

            var numberingFormat4 = new NumberingFormat
            {
                NumberFormatId = UInt32Value.FromUInt32(iExcelIndex++),
                FormatCode = StringValue.FromString("#,##0.00")
            };
            numberingFormats1.Append(numberingFormat4);

            var numberingFormat5 = new NumberingFormat
            {
                NumberFormatId = UInt32Value.FromUInt32(iExcelIndex++),
                FormatCode = StringValue.FromString("#,##0.00")
            };
            numberingFormats1.Append(numberingFormat5);

            var numberingFormat6 = new NumberingFormat
            {
                NumberFormatId = UInt32Value.FromUInt32(iExcelIndex++),
                FormatCode = StringValue.FromString("dd-MM-yyyy")
            };
            numberingFormats1.Append(numberingFormat6);

            // The code has four sections separated by semicolons: positive, negative with a
            // leading minus, zero shown as a single "-", and @ to show text as entered. So 0 shows
            // "-" and -12.3 shows "-12.30".
            var numberingFormat7 = new NumberingFormat
            {
                NumberFormatId = UInt32Value.FromUInt32(iExcelIndex++),
                FormatCode = StringValue.FromString("#,##0.00;-#,##0.00;-;@")
            };
            numberingFormats1.Append(numberingFormat7);

            var numberingFormat8 = new NumberingFormat
            {
                NumberFormatId = UInt32Value.FromUInt32(iExcelIndex++),
                FormatCode = StringValue.FromString("dd-MM-yyyy")
            };
            numberingFormats1.Append(numberingFormat8);

            var numberingFormat9 = new NumberingFormat
            {
                NumberFormatId = UInt32Value.FromUInt32(iExcelIndex++),
                FormatCode = StringValue.FromString("#,##0.00;-#,##0.00;-;@")
            };
            numberingFormats1.Append(numberingFormat9);

            var numberingFormat10 = new NumberingFormat
            {
                NumberFormatId = UInt32Value.FromUInt32(iExcelIndex++),
                FormatCode = StringValue.FromString("dd-MM-yyyy")
            };
            numberingFormats1.Append(numberingFormat10);

            var numberingFormat11 = new NumberingFormat
            {
                NumberFormatId = UInt32Value.FromUInt32(iExcelIndex++),
                FormatCode = StringValue.FromString("#,##0.00;-#,##0.00;-;@")
            };
            numberingFormats1.Append(numberingFormat11);

            var numberingFormat12 = new NumberingFormat
            {
                NumberFormatId = UInt32Value.FromUInt32(iExcelIndex++),
                FormatCode = StringValue.FromString("yyyy-MM-dd")
            };
            numberingFormats1.Append(numberingFormat12);

            // There is no post-increment here, so this last custom format gets 176 and iExcelIndex
            // stays at 176. Any format added after this one and given iExcelIndex as it stands
            // would share 176.
            var numberingFormat13 = new NumberingFormat
            {
                NumberFormatId = UInt32Value.FromUInt32(iExcelIndex),
                FormatCode = StringValue.FromString("#,##0.00")
            };
            numberingFormats1.Append(numberingFormat13);

            #endregion

            #region CELL FORMATS

            // Indexes 1 and 2 use the built-in number format ids 14 and 4. These ids are not
            // listed in NumberingFormats because the application already defines them, and
            // ApplyNumberFormat tells it to apply the id.
            var cellFormat3 = new CellFormat
            {
                NumberFormatId = Convert.ToUInt32(14),
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat3);

            var cellFormat4 = new CellFormat
            {
                NumberFormatId = 4,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat4);

            // From here on, cell formats read the NumberFormatId from the NumberingFormat objects,
            // so renumbering the ids above cannot leave them stale. Index 3 uses 164 and index 4
            // uses 169.
            var cellFormat5 = new CellFormat
            {
                NumberFormatId = numberingFormat1.NumberFormatId,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat5);

            var cellFormat6 = new CellFormat
            {
                NumberFormatId = numberingFormat6.NumberFormatId,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat6);

            // Index 5 uses 167, and index 6, the next one, uses 176.
            var cellFormat7 = new CellFormat
            {
                NumberFormatId = numberingFormat4.NumberFormatId,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat7);

            var cellFormat8 = new CellFormat
            {
                NumberFormatId = numberingFormat13.NumberFormatId,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat8);

            // Index 7 has the same number format, 176, as index 6, but with the bold font 1.
            var cellFormat9 = new CellFormat
            {
                NumberFormatId = numberingFormat13.NumberFormatId,
                FontId = 1,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat9);

            // Index 8 uses format 176 with the thin border on all four sides (border 1).
            var cellFormat10 = new CellFormat
            {
                NumberFormatId = numberingFormat13.NumberFormatId,
                FontId = 0,
                FillId = 0,
                BorderId = 1,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat10);

            // Index 9 uses format 167 on the light blue fill with the top-and-bottom border; index
            // 10, below, is the same but with format 176.
            var cellFormat11 = new CellFormat
            {
                NumberFormatId = numberingFormat4.NumberFormatId,
                FontId = 0,
                FillId = 2,
                BorderId = 2,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat11);

            var cellFormat12 = new CellFormat
            {
                NumberFormatId = numberingFormat13.NumberFormatId,
                FontId = 0,
                FillId = 2,
                BorderId = 2,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat12);

            // Index 11 uses format 176 with bold text, the light gray fill and the top-and-bottom
            // border; it is the only format that combines all three non-default choices.
            var cellFormat13 = new CellFormat
            {
                NumberFormatId = numberingFormat13.NumberFormatId,
                FontId = 1,
                FillId = 3,
                BorderId = 2,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat13);

            // Indexes 12 to 22 map one to one onto the custom formats 165 through 175 with default
            // font, fill and border. In this range, index = number format id minus 153; for
            // example, index 13 uses 166 ("dd-MM-yyyy").
            var cellFormat14 = new CellFormat
            {
                NumberFormatId = numberingFormat2.NumberFormatId,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat14);

            var cellFormat15 = new CellFormat
            {
                NumberFormatId = numberingFormat3.NumberFormatId,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat15);

            var cellFormat16 = new CellFormat
            {
                NumberFormatId = numberingFormat4.NumberFormatId,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat16);

            var cellFormat17 = new CellFormat
            {
                NumberFormatId = numberingFormat5.NumberFormatId,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat17);

            var cellFormat18 = new CellFormat
            {
                NumberFormatId = numberingFormat6.NumberFormatId,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat18);

            var cellFormat19 = new CellFormat
            {
                NumberFormatId = numberingFormat7.NumberFormatId,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat19);

            var cellFormat20 = new CellFormat
            {
                NumberFormatId = numberingFormat8.NumberFormatId,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat20);

            var cellFormat21 = new CellFormat
            {
                NumberFormatId = numberingFormat9.NumberFormatId,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat21);

            var cellFormat22 = new CellFormat
            {
                NumberFormatId = numberingFormat10.NumberFormatId,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat22);

            var cellFormat23 = new CellFormat
            {
                NumberFormatId = numberingFormat11.NumberFormatId,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat23);

            var cellFormat24 = new CellFormat
            {
                NumberFormatId = numberingFormat12.NumberFormatId,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyNumberFormat = true
            };
            cellFormats1.Append(cellFormat24);

            // Both Counts are set only after all the appends, giving 13 number formats and 23 cell
            // formats.
            numberingFormats1.Count = (UInt32Value)(uint)numberingFormats1.ChildElements.Count;

            cellFormats1.Count = (UInt32Value)(uint)cellFormats1.ChildElements.Count;

            #endregion

            // Children are appended in the order the SpreadsheetML schema requires inside a
            // styleSheet: numFmts, fonts, fills, borders, cellStyleXfs, cellXfs, cellStyles, dxfs
            // and then tableStyles. Appending in any other order yields a part that does not match
            // the schema.
            Append(numberingFormats1);
            Append(fonts1);
            Append(fills1);
            Append(borders1);
            Append(cellStyleFormats1);
            Append(cellFormats1);

            var cellStyles1 = new CellStyles();
            // The "Normal" style, with builtin id 0, is bound to cell style format 0.
            var cellStyle1 = new CellStyle { Name = "Normal", FormatId = 0, BuiltinId = 0 };

            cellStyles1.Append(cellStyle1);
            cellStyles1.Count = (UInt32Value)(uint)cellStyles1.ChildElements.Count;

            Append(cellStyles1);

            // Both lists are empty with Count = 0, so no differential formats or table styles are
            // defined; TableStyles only names the defaults to use.
            var differentialFormats1 = new DifferentialFormats { Count = 0 };
            Append(differentialFormats1);

            var tableStyles1 = new TableStyles
            {
                Count = 0,
                DefaultTableStyle = StringValue.FromString("TableStyleMedium9"),
                DefaultPivotStyle = StringValue.FromString("PivotStyleLight16")
            };
            Append(tableStyles1);
        }

        /// <summary>
        /// Rebuilds the color from its A, R, G and B parts, which drops any known-color name, so
        /// ColorTranslator.ToHtml returns the "#RRGGBB" form rather than a name such as
        /// "LightBlue". The "#" is then stripped. Alpha is not part of that output, so the result
        /// is six hex digits, for example "ADD8E6".
        /// </summary>
        private static ForegroundColor ConvertColorToOpenXMLColorType(Color c)
        {
            var foreGroundColor = new ForegroundColor
            {
                Rgb = new HexBinaryValue()
                {
                    Value = ColorTranslator.ToHtml(Color.FromArgb(c.A, c.R, c.G, c.B)).Replace("#", "")
                }
            };

            return foreGroundColor;
        }
    }
}
