/*
 * Bundles report options, including a FormTypeName value and client code and name ranges held as
 * strings. The ints default to 0 and TransactionDate to DateTime.MinValue, so those unset options
 * read as values rather than null.
 */
namespace Model
{
    public class ClientSpanMarginCriteria
    {
        public FormTypeName FormType { get; set; }
        public int PageSkipPerClient { get; set; }
        public System.DateTime TransactionDate { get; set; }
        public string tcStartclientcode { get; set; }
        public string tcEndclientcode { get; set; }
        public string tcStartclientname { get; set; }
        public string tcEndclientname { get; set; }
        public int ClientAngleSelection { get; set; }
        public string FileName { get; set; }
        public int NoOfCopies { get; set; }
        public string ReportType { get; set; }
    }
}
