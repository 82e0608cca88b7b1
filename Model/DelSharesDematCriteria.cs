/*
 * Gathers the filter, selection and output settings for a delivery shares or demat run into one
 * mutable object. Most filters come in pairs with an Exch-prefixed counterpart, such as
 * NodelivFilter and ExchNodelivFilter. AngleSelection, ExchAngleSelection and DematAngleselection
 * are separate ints. Nothing here keeps any of them consistent.
 */
using System;

namespace Model
{
    public class DelSharesDematCriteria
    {
        public string Option { get; set; }
        public string ClientFilter { get; set; }
        public string ScripFilter { get; set; }
        public DateTime TransactionDate { get; set; }
        public string OOWNCODE { get; set; }
        public int AngleSelection { get; set; }
        public int Datasessionid { get; set; }
        public string Backend { get; set; }
        public string Mainstring { get; set; }
        public string Substring { get; set; }
        /// <summary>
        /// Onlymismatch, EntireAccounts and PageSkipPerClient are ints, not bools, so any value is
        /// possible, and each starts at 0.
        /// </summary>
        public int Onlymismatch { get; set; }
        public string ShortageCriteria { get; set; }
        public string Exchangecode { get; set; }
        public string Booktypecode { get; set; }
        public int Startsettlement { get; set; }
        public string NodelivFilter { get; set; }
        public string ShrinoutFilter { get; set; }
        public string DematFilter { get; set; }
        public string SaudaFilter { get; set; }
        public string FirmFilter { get; set; }
        public string tcProductFilter { get; set; }
        /// <summary>
        /// FormType uses the FormTypeName type, and when unset it holds default(FormTypeName).
        /// </summary>
        public FormTypeName FormType { get; set; }
        public int ExchAngleSelection { get; set; }
        public string ExchNodelivFilter { get; set; }
        public string ExchShrinoutFilter { get; set; }
        public string ExchDematFilter { get; set; }
        public string ExchSaudaFilter { get; set; }
        public int DematAngleselection { get; set; }
        public int EntireAccounts { get; set; }
        public string tcReporttype { get; set; }
        public string cDeliveryStatus { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// NoOfCopies starts at 0 unless set; the class supplies no default count.
        /// </summary>
        public int NoOfCopies { get; set; }
        public string ReportType { get; set; }
        public string OperatorCriteria { get; set; }
        public int PageSkipPerClient { get; set; }
    }
}
