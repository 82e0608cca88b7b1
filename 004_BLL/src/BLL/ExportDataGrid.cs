/*
 * Turns a DataTable into a printable HTML page on disk. ExportData builds a header row from the
 * column names and then one row per data row, wrapping each value in a cell through FormatField or
 * NumberFormatField. BuildStringOfRow collects all of these rows in one StringBuilder. Only after
 * every row is built does ExportData open the file and write, in order, a fixed head with print
 * scripts, styles, title and date, then the collected rows between <!--startprint--> and
 * <!--endprint--> markers, then the closing tags. Every helper call receives the same format
 * string: ExportData always passes the empty string, which selects HTML cells, while "txt" selects
 * semicolon-separated text. A null or row-less table writes no file at all.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Text;

namespace BLL
{
    /// <summary>
    /// Holds no state: each ExportData call works only on its own locals, so one instance can be
    /// reused for several exports.
    /// </summary>
    public class ExportDataGrid
    {
        public ExportDataGrid()
        {
        }
        /// <summary>
        /// Writes dGrid to the file at Path, creating or overwriting it. Example: a table with
        /// three rows gives one header section and three data rows, styled Rows_odd, Rows_even and
        /// Rows_odd.
        /// </summary>
        public void ExportData(DataTable dGrid, string Path)
        {
            StreamWriter objStreamWriter;
           
            // Row parity flag, 0 for the 1st, 3rd, 5th data row (Rows_odd) and 1 for the 2nd, 4th,
            // 6th (Rows_even); it flips after each row is appended.
            int mypos = 0;

            // Returning before the writer is created means a null or empty table leaves any
            // existing file at Path untouched.
            if (dGrid == null) { return; }
            if (dGrid.Rows.Count <= 0)
                return;
            // The empty string selects HTML output in every helper and gates the page head below;
            // "txt" would switch all helpers to semicolon-separated text.
            string lcFileStyle = "";
            StringBuilder strBuilder = new StringBuilder();
            // Reused buffer of formatted cells for the row being built; it is cleared before each
            // data row so cells from the previous row do not carry over.
            List<string> lstFields = new List<string>();

            foreach (DataColumn dc in dGrid.Columns)
            {
                // Declared dynamic, so the call to FormatField is bound at run time; the column
                // name is a string, so it binds to the string parameter just as a static call
                // would.
                dynamic fieldDataType = dc.ColumnName;
                lstFields.Add(FormatField(fieldDataType, lcFileStyle, "Name"));
            }

            // Passing "Name" as the style makes BuildStringOfRow treat these cells as the header,
            // which also emits one col width per column before them.
            BuildStringOfRow(strBuilder, lstFields, lcFileStyle, "Name", dGrid);
            foreach (DataRow dr in dGrid.Rows)
            {
                lstFields.Clear();
                foreach (DataColumn dc in dGrid.Columns)
                {
                    // Cell value as text via bllBase.String with true; this same text is checked
                    // for blanks, formatted and HTML-encoded below.
                    string fieldValue = bllBase.String(dr[dc], true);
                    // Nullable columns get a blank check: a value that is empty or only whitespace
                    // becomes an empty cell. Non-nullable columns pass the text through unchanged,
                    // whitespace included.
                    if (dc.AllowDBNull == true)
                    {
                        if (mypos == 0)
                        {
                            // In the else branch fieldValue is used as the format string. Text
                            // without braces comes back unchanged, {0} is replaced by the empty
                            // argument, and unbalanced braces raise FormatException.
                            if (fieldValue.Trim() == "")
                            { lstFields.Add(FormatField("", lcFileStyle, "Rows_odd")); }
                            else
                            { lstFields.Add(NumberFormatField(string.Format(fieldValue, ""), lcFileStyle, "Rows_odd")); }
                        }
                        else
                        {
                            // Same blank check as the odd branch, differing only in the Rows_even
                            // class.
                            if (fieldValue.Trim() == "")
                            { lstFields.Add(FormatField("", lcFileStyle, "Rows_even")); }
                            else
                            { lstFields.Add(NumberFormatField(string.Format(fieldValue, ""), lcFileStyle, "Rows_even")); }
                        }
                    }
                    else
                    {
                        // Non-nullable columns always go through FormatField with the raw text,
                        // keeping leading and trailing spaces.
                        if (mypos == 0)
                        {
                            lstFields.Add(FormatField(fieldValue, lcFileStyle, "Rows_odd"));
                        }
                        else

                        { lstFields.Add(FormatField(fieldValue, lcFileStyle, "Rows_even")); }
                    }
                }
                
                // string.Empty as the style marks a data row, so BuildStringOfRow writes these
                // cells after a grey-backed tr and computes no col widths.
                BuildStringOfRow(strBuilder, lstFields, lcFileStyle, string.Empty, dGrid);
                // Parity flips only after the row is appended, so the row just written keeps the
                // class chosen above.
                if (mypos == 0)
                {
                    mypos = 1;
                }
                else
                {
                    mypos = 0;
                }
            }

            // The StreamWriter(string) constructor creates the file or overwrites an existing one,
            // writing UTF-8 text.
            objStreamWriter = new StreamWriter(Path);
            // The head, styles, title block, Print button and opening print marker are written
            // only for HTML output; with "txt" the file would start directly with the collected
            // rows.
            if (lcFileStyle == "")
            {
                objStreamWriter.WriteLine("<html><head>");
                objStreamWriter.WriteLine("    <script type=\"text/javascript\">");
                objStreamWriter.WriteLine("        function printpage()");
                objStreamWriter.WriteLine("        {");
                // First printpage: it takes the body HTML after the startprint marker and before
                // the endprint marker, puts that alone into the page and prints it.
                objStreamWriter.WriteLine("            bdhtml=window.document.body.innerHTML;");

                objStreamWriter.WriteLine("            sprnstr=\"<!--startprint-->\";");
                objStreamWriter.WriteLine("            eprnstr=\"<!--endprint-->\";");

                objStreamWriter.WriteLine("            prnhtml=bdhtml.substring(bdhtml.indexOf(sprnstr)+18);");
                objStreamWriter.WriteLine("            prnhtml=prnhtml.substring(0,prnhtml.indexOf(eprnstr));");

                objStreamWriter.WriteLine("            window.document.body.innerHTML=prnhtml;");

                objStreamWriter.WriteLine("            window.print();");
                objStreamWriter.WriteLine("        }");

                objStreamWriter.WriteLine("    </script>");

                objStreamWriter.WriteLine("    <title>O Fundo de Maneio</title>");

                objStreamWriter.WriteLine("    <table width = \"100%\"><tr>");
                objStreamWriter.WriteLine("<td align=\"left\">");
                objStreamWriter.WriteLine("<img src= \"Images/logo\" height=\"30\"/>");
                objStreamWriter.WriteLine("</td>");
                objStreamWriter.WriteLine("<td> &nbsp;</td>");
                objStreamWriter.WriteLine("<td align=\"right\">");
                // Both date lines read the clock when the file is written, so the page shows the
                // export date and not the date of the data.
                objStreamWriter.WriteLine("Date: " + DateTime.Now.ToLocalTime().ToLongDateString() + ", Time: ");
                objStreamWriter.WriteLine("</td></tr></table>");
                objStreamWriter.WriteLine("<div align=\"left\"> Date: " + DateTime.Now.ToLocalTime().ToLongDateString() + "</div>");
                

                // Style block: base font classes, then chocolate_ and saddlebrown_ variants whose
                // _odd and _even pairs differ in background colour. The cells written below use
                // the classes Name, Rows_odd and Rows_even.
                objStreamWriter.WriteLine("<style type=\"text/css\">");

                objStreamWriter.WriteLine("        body");
                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: Verdana, Geneva, Tahoma, sans-serif;");
                objStreamWriter.WriteLine("            font-size: 7pt;");
                objStreamWriter.WriteLine("        }");
                objStreamWriter.WriteLine("        td");

                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: Verdana, Geneva, Tahoma, sans-serif;");
                objStreamWriter.WriteLine("            font-size: 7pt;");
                objStreamWriter.WriteLine("        }");
                objStreamWriter.WriteLine("        .georgia");

                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: Georgia;");
                objStreamWriter.WriteLine("            font-size: 7pt;");
                objStreamWriter.WriteLine("        }");
                objStreamWriter.WriteLine("        .horiztb");

                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: Verdana, Geneva, Tahoma, sans-serif;");

                objStreamWriter.WriteLine("            font-size: 7pt;");
                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .sansbold");

                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: Verdana, Geneva, Tahoma, sans-serif;");
                objStreamWriter.WriteLine("            font-size: 7pt;");

                objStreamWriter.WriteLine("            font-weight: bold;");
                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .sansbolditalic");

                objStreamWriter.WriteLine("        {");

                objStreamWriter.WriteLine("            font-family: Verdana, Geneva, Tahoma, sans-serif;");
                objStreamWriter.WriteLine("            font-size: 7pt;");
                objStreamWriter.WriteLine("            font-weight: bold;");

                objStreamWriter.WriteLine("            font-style: italic;");
                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .sansitalic");

                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: Verdana, Geneva, Tahoma, sans-serif;");
                objStreamWriter.WriteLine("            font-size: 7pt;");
                objStreamWriter.WriteLine("            font-style: italic;");
                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .monospace");

                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: \"Courier New\" , Courier, monospace;");
                objStreamWriter.WriteLine("            font-size: 7pt;");
                objStreamWriter.WriteLine("        }");
                objStreamWriter.WriteLine("        .saddlebrown_title");

                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: Georgia;");
                objStreamWriter.WriteLine("            font-size: 7pt;");
                objStreamWriter.WriteLine("            font-weight: bold;");

                objStreamWriter.WriteLine("            font-style: italic;");
                objStreamWriter.WriteLine("            color: #8B4513;");
                objStreamWriter.WriteLine("        }");
                

                objStreamWriter.WriteLine("        .chocolate_headers");

                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: Arial;");

                objStreamWriter.WriteLine("            FONT-SIZE: 7pt;");
                objStreamWriter.WriteLine("            font-weight: bold;");
                objStreamWriter.WriteLine("            color: #D2691E;");
                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .chocolate_sansbold_odd");

                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: Verdana, Geneva, Tahoma, sans-serif;");

                objStreamWriter.WriteLine("            font-size: 7pt;");
                objStreamWriter.WriteLine("            font-weight: bold;");
                objStreamWriter.WriteLine("            FONT-SIZE: 7pt;");
                objStreamWriter.WriteLine("            BACKGROUND-COLOR: #EFDFD3;");
                objStreamWriter.WriteLine("            color: #D2691E;");

                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .chocolate_sansbold_even");

                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: Verdana, Geneva, Tahoma, sans-serif;");
                objStreamWriter.WriteLine("            font-size: 7pt;");

                objStreamWriter.WriteLine("            font-weight: bold;");
                objStreamWriter.WriteLine("            FONT-SIZE: 7pt;");
                objStreamWriter.WriteLine("            BACKGROUND-COLOR: #FFFFFF;");

                objStreamWriter.WriteLine("            color: #D2691E;");
                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .chocolate_sansbolditalic_odd");

                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: Verdana, Geneva, Tahoma, sans-serif;");

                objStreamWriter.WriteLine("            font-size: 7pt;");
                objStreamWriter.WriteLine("            font-weight: bold;");
                objStreamWriter.WriteLine("            FONT-SIZE: 7pt;");
                objStreamWriter.WriteLine("            BACKGROUND-COLOR: #EFDFD3;");
                objStreamWriter.WriteLine("            color: #D2691E;");

                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .chocolate_sansbolditalic_even");

                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: Verdana, Geneva, Tahoma, sans-serif;");

                objStreamWriter.WriteLine("            font-size: 7pt;");
                objStreamWriter.WriteLine("            font-weight: bold;");
                objStreamWriter.WriteLine("            FONT-SIZE: 7pt;");
                objStreamWriter.WriteLine("            BACKGROUND-COLOR: #FFF3E0;");
                objStreamWriter.WriteLine("            color: #D2691E;");

                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .chocolate_sansitalic_odd");

                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: Verdana, Geneva, Tahoma, sans-serif;");
                objStreamWriter.WriteLine("            FONT-SIZE: 7pt;");

                objStreamWriter.WriteLine("            FONT-STYLE: italic;");
                objStreamWriter.WriteLine("            BACKGROUND-COLOR: #EFDFD3;");
                objStreamWriter.WriteLine("            color: #D2691E;");
                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .chocolate_sansitalic_even");

                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: Verdana, Geneva, Tahoma, sans-serif;");

                objStreamWriter.WriteLine("            FONT-SIZE: 7pt;");
                objStreamWriter.WriteLine("            FONT-STYLE: italic;");
                objStreamWriter.WriteLine("            BACKGROUND-COLOR: #FFF3E0;");

                objStreamWriter.WriteLine("            color: #D2691E;");
                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .chocolate_monospace_odd");

                objStreamWriter.WriteLine("        {");

                objStreamWriter.WriteLine("            font-family: \"Courier New\" , Courier, monospace;");
                objStreamWriter.WriteLine("            FONT-SIZE: 7pt;");
                objStreamWriter.WriteLine("            FONT-STYLE: normal;");
                objStreamWriter.WriteLine("            BACKGROUND-COLOR: #EFDFD3;");
                objStreamWriter.WriteLine("            color: #D2691E;");

                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .chocolate_monospace_even");

                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: \"Courier New\" , Courier, monospace;");

                objStreamWriter.WriteLine("            FONT-SIZE: 7pt;");
                objStreamWriter.WriteLine("            FONT-STYLE: normal;");
                objStreamWriter.WriteLine("            BACKGROUND-COLOR: #FFF3E0;");

                objStreamWriter.WriteLine("            color: #D2691E;");
                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .saddlebrown_title");

                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: Georgia;");

                objStreamWriter.WriteLine("            FONT-SIZE: 7pt;");
                objStreamWriter.WriteLine("            FONT-STYLE: italic;");
                objStreamWriter.WriteLine("            FONT-WEIGHT: bold;");

                objStreamWriter.WriteLine("            color: #8B4513;");
                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .saddlebrown_headers");

                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: Arial;");

                objStreamWriter.WriteLine("            FONT-SIZE: 7pt;");
                objStreamWriter.WriteLine("            FONT-WEIGHT: bold;");

                objStreamWriter.WriteLine("            color: #C7A317;");
                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .saddlebrown_sansbold_odd");

                objStreamWriter.WriteLine("        {");

                objStreamWriter.WriteLine("            font-family: Verdana, Geneva, Tahoma, sans-serif;");
                objStreamWriter.WriteLine("            FONT-SIZE: 7pt;");
                objStreamWriter.WriteLine("            FONT-WEIGHT: bold;");

                objStreamWriter.WriteLine("            BACKGROUND-COLOR: #E9DAD3;");
                objStreamWriter.WriteLine("            color: #DC9B3C;");
                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .saddlebrown_sansbold_even");

                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: Verdana, Geneva, Tahoma, sans-serif;");

                objStreamWriter.WriteLine("            BACKGROUND-COLOR: #FFFFFF;");
                objStreamWriter.WriteLine("            FONT-SIZE: 7pt;");
                objStreamWriter.WriteLine("            FONT-WEIGHT: bold;");

                objStreamWriter.WriteLine("            color: #C7A317;");
                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .saddlebrown_sansbolditalic_odd");

                objStreamWriter.WriteLine("        {");
                objStreamWriter.WriteLine("            font-family: Verdana, Geneva, Tahoma, sans-serif;");
                objStreamWriter.WriteLine("            FONT-SIZE: 7pt;");

                objStreamWriter.WriteLine("            FONT-STYLE: italic;");
                objStreamWriter.WriteLine("            FONT-WEIGHT: bold;");
                objStreamWriter.WriteLine("            BACKGROUND-COLOR: #E9DAD3;");

                objStreamWriter.WriteLine("            color: #C7A317;");
                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .saddlebrown_sansbolditalic_even");

                objStreamWriter.WriteLine("        {");

                objStreamWriter.WriteLine("            font-family: Verdana, Geneva, Tahoma, sans-serif;");
                objStreamWriter.WriteLine("            FONT-SIZE: 7pt;");
                objStreamWriter.WriteLine("            FONT-STYLE: italic;");

                objStreamWriter.WriteLine("            FONT-WEIGHT: bold;");
                objStreamWriter.WriteLine("            BACKGROUND-COLOR: #FFFFFF;");
                objStreamWriter.WriteLine("            color: #C7A317;");
                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .saddlebrown_sansitalic_odd");

                objStreamWriter.WriteLine("        {");

                objStreamWriter.WriteLine("            font-family: Verdana, Geneva, Tahoma, sans-serif;");
                objStreamWriter.WriteLine("            FONT-SIZE: 7pt;");
                objStreamWriter.WriteLine("            FONT-STYLE: italic;");
                objStreamWriter.WriteLine("            BACKGROUND-COLOR: #E9DAD3;");
                objStreamWriter.WriteLine("            color: #8B7500;");
                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .saddlebrown_sansitalic_even");

                objStreamWriter.WriteLine("        {");

                objStreamWriter.WriteLine("            font-family: Verdana, Geneva, Tahoma, sans-serif;");
                objStreamWriter.WriteLine("            BACKGROUND-COLOR: #FFFFFF;");

                objStreamWriter.WriteLine("            FONT-SIZE: 7pt;");
                objStreamWriter.WriteLine("            FONT-STYLE: italic;");
                objStreamWriter.WriteLine("            color: #8B4513;");

                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .saddlebrown_monospace_odd");

                objStreamWriter.WriteLine("        {");

                objStreamWriter.WriteLine("            font-family: \"Courier New\" , Courier, monospace;");
                objStreamWriter.WriteLine("            FONT-SIZE: 7pt;");
                objStreamWriter.WriteLine("            FONT-STYLE: normal;");
                objStreamWriter.WriteLine("            BACKGROUND-COLOR: #E9DAD3;");

                objStreamWriter.WriteLine("            color: #8B7500;");
                objStreamWriter.WriteLine("        }");
                
                objStreamWriter.WriteLine("        .saddlebrown_monospace_even");

                objStreamWriter.WriteLine("        {");

                objStreamWriter.WriteLine("            font-family: \"Courier New\" , Courier, monospace;");
                objStreamWriter.WriteLine("            FONT-SIZE: 7pt;");
                objStreamWriter.WriteLine("            FONT-STYLE: normal;");
                objStreamWriter.WriteLine("            BACKGROUND-COLOR: #FFFFFF;");

                objStreamWriter.WriteLine("            color: #8B4513;");
                objStreamWriter.WriteLine("        }");

                objStreamWriter.WriteLine("        </style></head>");
                objStreamWriter.WriteLine("        </head><body bgColor=\"#ff0000\">");
                // This script runs after the one in the head, so its printpage declaration
                // replaces the earlier global function. The Print button's onclick therefore calls
                // plain window.print() on the whole page.
                objStreamWriter.WriteLine("<SCRIPT language = \"JavaScript\" type = \"text/JavaScript\">");

                objStreamWriter.WriteLine("            function printpage()");
                objStreamWriter.WriteLine("            {");

                objStreamWriter.WriteLine("                window.print();");
                objStreamWriter.WriteLine("            }");
                // a stays true only when document.layers or document.all exists; in any other
                // browser it is set false and the script looks up the d3p_button element to set
                // its visibility to hidden.
                objStreamWriter.WriteLine("            var a = true;");
                objStreamWriter.WriteLine("            if (document.layers);");
                objStreamWriter.WriteLine("            else if (document.all);");
                objStreamWriter.WriteLine("            else if (document.getElementById) a = false;");
                objStreamWriter.WriteLine("            else a = false;");
                objStreamWriter.WriteLine("            if (!a)");

                objStreamWriter.WriteLine("            document.getElementById(\"d3p_button\").style.visibility = \"hidden\";");
                objStreamWriter.WriteLine("        </SCRIPT>");
                objStreamWriter.WriteLine("<div align=\"center\"><STRONG>Totalizador do Fecho</STRONG></div>");
                objStreamWriter.WriteLine("<DIV align=right>");
                // Print button with id d3p_button, the element the script above targets. It comes
                // before the startprint marker, so the head-script printpage would leave it out of
                // the printed part.
                objStreamWriter.WriteLine("<INPUT id=\"d3p_button\" type=\"SUBMIT\" value=\"Print\" onclick=printpage()></DIV>");

                // Start marker searched for by the head-script printpage; the rows written next
                // are the part it keeps.
                objStreamWriter.WriteLine("        <!--startprint-->");
                objStreamWriter.WriteLine("        <div class=\"georgia\" style=\"line-height: 1.5\">");
            }
            // All header and data rows go out in one write, after the page head and before the
            // closing marker.
            objStreamWriter.Write(strBuilder.ToString());
            objStreamWriter.WriteLine("<div class=\"georgia\" style=\"line-height: 1.5\">");
            objStreamWriter.WriteLine("            </div>");
            // End marker bounding the printable section; unlike the start marker it is written for
            // either format.
            objStreamWriter.WriteLine("        <!--endprint-->");

            objStreamWriter.WriteLine("        </body>");
            objStreamWriter.WriteLine("        </html>");
            // Dispose flushes buffered text to the file and releases it; until this runs the file
            // on disk may be incomplete.
            objStreamWriter.Dispose();
        }

       
        /// <summary>
        /// Turns one value into output text for the chosen format. "" HTML-encodes the value and
        /// wraps it in a td with class lcStyle, so characters such as &lt; and &amp; show as text.
        /// "txt" strips characters that would break a line, and any other format returns data
        /// unchanged. Example: ("a&lt;b", "", "Rows_odd") gives &lt;td
        /// class="Rows_odd"&gt;a&amp;lt;b&lt;/td&gt;.
        /// </summary>
        public static string FormatField(string data, string format, string lcStyle)
        {
            switch(format)
            {
                case "":
                    return string.Format("<td class=\"" + lcStyle + "\">{0}</td>", WebUtility.HtmlEncode(data));
                case "txt":
                    // Semicolons, line feeds and carriage returns are removed so the value cannot
                    // break the semicolon-separated line that BuildStringOfRow joins, e.g.
                    // "x;y\r\n" becomes "xy". data must be non-null here, since Replace is called
                    // on it directly.
                    return string.Format("{0}", data.Replace(";", "").Replace("\n", "").Replace("\r", ""));
            }

            return data;
        }
        /// <summary>
        /// Same steps and output as FormatField for every format; ExportData sends only non-blank
        /// values of nullable columns here.
        /// </summary>
        public static string NumberFormatField(string data, string format, string lcStyle)
        {
            switch (format)
            {
                case "":
                    return string.Format("<td class=\"" + lcStyle + "\">{0}</td>", WebUtility.HtmlEncode(data));
                   
                case "txt":
                     return string.Format("{0}", data.Replace(";", "").Replace("\n", "").Replace("\r", ""));
                    
            }
            return data;
        }
        /// <summary>
        /// Appends one row to strBuilder from the cells already formatted in lstFields. strFormat
        /// picks HTML or "txt". For HTML, lcStyle "Name" marks the header, which also gets
        /// per-column widths computed from dt, and any other lcStyle marks a data row. An unknown
        /// strFormat appends nothing.
        /// </summary>
        public static void BuildStringOfRow(StringBuilder strBuilder, List<string> lstFields, string strFormat, string lcStyle, DataTable dt)
        {
            switch (strFormat)
            {
                case "":
                    if (lcStyle == "Name")
                    { foreach (DataColumn dc in dt.Columns)
                        {
                            // Width estimate is 6 units per character, taking the longest of the
                            // column name and every cell text. Example: name "Name" gives 24 and
                            // cells "Ana" and "Fernanda" give 18 and 48, so max_size is 24 after
                            // the first row and 48 after the second.
                            var max_size = 0.0;
                            double size = (dc.ColumnName.Length * 6);
                            var colsize = 0.0;

                            // With no rows this loop never runs and the width written stays 0,
                            // however long the column name.
                            foreach (DataRow dr in dt.Rows)
                            {
                                // Uses the same bllBase.String call as ExportData, so the measured
                                // text matches the text written into the cells.
                                colsize = (bllBase.String(dr[dc], true).Length * 6);

                                if (size < colsize)
                                { 
                                    max_size = colsize;
                                    size = colsize; 
                                }
                                else
                                {
                                    // size always holds the running maximum, so copying it here
                                    // keeps max_size correct when a shorter cell follows a longer
                                    // one.
                                    max_size = size;
                                }
                            }
                            // max_size is a double produced from an int times 6, so it is always
                            // whole and ToString writes no decimal separator.
                            strBuilder.AppendLine("<col width=" + max_size.ToString() + "/>");
                        }
                        // AppendLine returns the same builder, so strBuilder1 to strBuilder5 are
                        // only aliases of strBuilder and hold no separate text.
                        StringBuilder strBuilder1 = strBuilder.AppendLine("<tr></tr>");
                        // Header cells are joined with no separator, since each is already a
                        // complete td element.
                        strBuilder.AppendLine(string.Join("", lstFields.ToArray()));
                        StringBuilder strBuilder2 = strBuilder.AppendLine("<tr></tr>");
                    }
                    else
                    {
                        // Data row: a tr with a grey background, then the cells joined without
                        // separators, then an empty tr.
                        StringBuilder strBuilder3 = strBuilder.AppendLine("<tr style=\"background-color: #E6E7E8\">");
                        StringBuilder strBuilder4 = strBuilder.AppendLine(string.Join("", lstFields.ToArray()));
                        strBuilder.AppendLine("<tr></tr>");
                    }
                    break;
                case "txt":
                    // Text format: cells joined with semicolons, one line per row and no widths;
                    // FormatField has already removed semicolons and line breaks from each value,
                    // so every line keeps the same column count.
                    StringBuilder strBuilder5 = strBuilder.AppendLine(string.Join(";", lstFields.ToArray()));
                    break;                   
            }
        }
    }
}
