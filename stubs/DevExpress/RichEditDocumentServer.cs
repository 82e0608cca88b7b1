// Stand-in for DevExpress.XtraRichEdit.RichEditDocumentServer (not served): a document held as
// plain text whose merge fields ({ MERGEFIELD Name } or «Name») are filled from each record of the
// mail-merge data source, whose { DOCVARIABLE Name args } fields are asked of CalculateDocumentVariable,
// and which exports to PDF, one page a section.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit
{
    public enum DocumentFormat { Undefined, PlainText, Rtf, Html, OpenXml, Doc }

    public class RichEditDocumentServer : IDisposable
    {
        const char SectionBreak = '\f';
        static readonly Regex MergeField = new Regex(@"\{\s*MERGEFIELD\s+""?(\w+)""?[^}]*\}|«(\w+)»");
        static readonly Regex DocVariable = new Regex(@"\{\s*DOCVARIABLE\s+(\w+)([^}]*)\}");

        public string Text { get; set; } = "";
        public RichEditDocumentServerOptions Options { get; } = new RichEditDocumentServerOptions();
        public event CalculateDocumentVariableEventHandler CalculateDocumentVariable;

        /// <summary>
        /// The format argument is ignored and the stream is read as UTF-8 text, or by its
        /// byte-order mark. DevExpress instead parses the document in the format it is given.
        /// </summary>
        public void LoadDocument(Stream stream, DocumentFormat format)
        {
            using (var reader = new StreamReader(stream, Encoding.UTF8, true, 4096, true))
                Text = reader.ReadToEnd();
        }

        public MailMergeOptions CreateMailMergeOptions() => new MailMergeOptions { DataSource = Options.MailMerge.DataSource };

        public void MailMerge(MailMergeOptions options, RichEditDocumentServer target)
        {
            var parts = new List<string>();
            if (options.DataSource is IEnumerable records)
                foreach (var record in records)
                    parts.Add(MergeField.Replace(Text, m => FieldValue(record, m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value)));
            string separator = options.MergeMode == MergeMode.NewSection ? SectionBreak.ToString()
                : options.MergeMode == MergeMode.NewParagraph ? Environment.NewLine : "";
            target.Text = target.UpdateVariables(string.Join(separator, parts));
        }

        static string FieldValue(object record, string name)
        {
            if (record is System.Data.DataRow row)
                return row.Table.Columns.Contains(name) ? Convert.ToString(row[name]) : "";
            var property = record?.GetType().GetProperty(name);
            return property == null ? "" : Convert.ToString(property.GetValue(record, null));
        }

        string UpdateVariables(string text)
        {
            return DocVariable.Replace(text, m =>
            {
                var e = new CalculateDocumentVariableEventArgs(m.Groups[1].Value, m.Groups[2].Value);
                CalculateDocumentVariable?.Invoke(this, e);
                return e.Handled ? Convert.ToString(e.Value) : "";
            });
        }

        /// <summary>
        /// Only the plain text is written, one paragraph per section, whereas DevExpress's PDF
        /// export lays out the document's formatting, tables and images.
        /// </summary>
        public void ExportToPdf(Stream stream)
        {
            var document = new iTextSharp.text.Document();
            var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, stream);
            writer.CloseStream = false;
            document.Open();
            string[] sections = Text.Split(SectionBreak);
            for (int i = 0; i < sections.Length; i++)
            {
                if (i > 0) document.NewPage();
                document.Add(new iTextSharp.text.Paragraph(sections[i].Length == 0 ? " " : sections[i]));
            }
            document.Close();
        }

        public void Dispose() { Text = ""; }
    }

    public class RichEditDocumentServerOptions
    {
        public RichEditMailMergeOptions MailMerge { get; } = new RichEditMailMergeOptions();
    }

    public class RichEditMailMergeOptions
    {
        public object DataSource { get; set; }
    }

    public delegate void CalculateDocumentVariableEventHandler(object sender, CalculateDocumentVariableEventArgs e);

    public class CalculateDocumentVariableEventArgs : EventArgs
    {
        public CalculateDocumentVariableEventArgs(string variableName, string arguments)
        {
            VariableName = variableName;
            Arguments = new ArgumentCollection();
            foreach (Match m in Regex.Matches(arguments ?? "", @"""([^""]*)""|(\S+)"))
                Arguments.Add(new Argument(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value));
        }
        public string VariableName { get; }
        public ArgumentCollection Arguments { get; }
        public object Value { get; set; }
        public bool Handled { get; set; }
    }

    public class Argument
    {
        public Argument(string value) { Value = value; }
        public string Value { get; }
    }

    public class ArgumentCollection : List<Argument> { }
}

namespace DevExpress.XtraRichEdit.API.Native
{
    public enum MergeMode { NewParagraph, NewSection, JoinTables }

    public class MailMergeOptions
    {
        public object DataSource { get; set; }
        public MergeMode MergeMode { get; set; }
        public bool HeaderFooterLinkToPrevious { get; set; } = true;
    }
}
