/*
 * Stores one report colour scheme as an integer ID, a selection flag and string colours, mostly in
 * BC and FC pairs. The colours are never parsed here, so whatever format the caller supplies is
 * kept unchanged.
 */
namespace Model.Login
{
    /// <summary>A report template's colours (fore and back colour of each part) and whether it is the selected one.</summary>
    public class ReportSetting
    {
        public int ID { get; set; }
        /// <summary>
        /// This is false by default. The class does not keep only one setting selected, so several
        /// instances may all be true.
        /// </summary>
        public bool Isselected { get; set; }
        /// <summary>
        /// PageTitleFC has no BC partner, unlike every other part.
        /// </summary>
        public string PageTitleFC { get; set; }
        public string PageHeaderLableBC { get; set; }
        public string PageHeaderLableFC { get; set; }
        public string PageHeaderDataBC { get; set; }
        public string PageHeaderDataFC { get; set; }
        public string GroupHeaderLableBC { get; set; }
        public string GroupHeaderLableFC { get; set; }
        public string GroupHeaderDataBC { get; set; }
        public string GroupHeaderDataFC { get; set; }
        public string TableHeaderFooterBC { get; set; }
        public string TableHeaderFooterFC { get; set; }
        public string TableHeader2BC { get; set; }
        public string TableHeader2FC { get; set; }
        public string TableRowEvenBC { get; set; }
        public string TableRowEvenFC { get; set; }
        public string TableRowOddBC { get; set; }
        public string TableRowOddFC { get; set; }
        public string ReportFooterBC { get; set; }
        public string ReportFooterFC { get; set; }
    }
}
