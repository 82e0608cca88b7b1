/*
 * Gathers the choices for a profit and loss run into one object of plain properties. Client ranges
 * come as start and end code and name strings, with no check that the start sorts before the end.
 * Some yes or no options use bool while others, such as tnPrintbouncedContract, tnOnlyFailure and
 * MergedContract, use int, so any number is accepted. StartDate, EndDate and TransactionDate are
 * non-nullable and read as default(DateTime) when unset.
 */
using System;

namespace Model
{
    public class NotionalPrfLossFilterCriteria
    {
        public int NotationalAngleSelection { get; set; }
        public string CashString { get; set; }
        public string FoString { get; set; }
        public int StockExchangeCode { get; set; }
        public string tcStartclientcode { get; set; }
        public string tcEndclientcode { get; set; }
        public string tcStartclientname { get; set; }
        public string tcEndclientname { get; set; }
        public bool tlOptionsatprevclose { get; set; }
        public FormTypeName FormType { get; set; }
        public string OOWNCODE { get; set; }
        public int EntireAccounts { get; set; }
        public string CScripcode { get; set; }
        public string FileName { get; set; }
        public int NoOfCopies { get; set; }
        public string ReportType { get; set; }
        public int ClientListAngleSelection { get; set; }
        public string SortingBy { get; set; }
        public string tcClientfilter { get; set; }
        public int tnPrintbouncedContract { get; set; }
        public int tnOnlyFailure { get; set; }
        public int MergedContract { get; set; }
        public DateTime TransactionDate { get; set; }
        public string OperatorCriteria { get; set; }
        public bool tlIncludebf { get; set; }
        public string BuySell { get; set; }
        public string ScripWiseBreakUp { get; set; }
        public int PageSkipPerClient { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool Pickltp { get; set; }
    }
}
