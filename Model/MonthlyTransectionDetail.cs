/*
 * Carries one transaction line together with client contact and address fields, as plain
 * properties with no logic. Quantity is an int while ContractValue and PricePerYeild are doubles,
 * and nothing here relates them. The six DateTime fields are non-nullable, so an unset one reads
 * as default(DateTime) rather than null.
 */
using System;

namespace Model
{
    /// <summary>MonthlyTransectionDetail: the values the BLL sets and reads on it.</summary>
    public class MonthlyTransectionDetail
    {
        public string buySell { get; set; }
        public string ClientAddress1 { get; set; }
        public string ClientAddress2 { get; set; }
        public string ClientAddress3 { get; set; }
        public string ClientCode { get; set; }
        public string ClientFax { get; set; }
        public string ClientName { get; set; }
        public string ClientTelephone { get; set; }
        public double ContractValue { get; set; }
        public string IndiaComponyAddress1 { get; set; }
        public string IndiaComponyAddress2 { get; set; }
        public string IndiaComponyAddress3 { get; set; }
        public string Matuerity { get; set; }
        public double PricePerYeild { get; set; }
        public string PrincipalAgent { get; set; }
        public int Quantity { get; set; }
        public string SCBEntry { get; set; }
        public string SecuritiesDescription { get; set; }
        /// <summary>
        /// The email fields are separate strings; nothing here splits or checks the addresses held
        /// in them.
        /// </summary>
        public string ClientEmail { get; set; }
        public string ClientCC { get; set; }
        public string ClientBCC { get; set; }
        public string FamEmail { get; set; }
        public DateTime SettlementDate { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime StatementDate { get; set; }
        public DateTime TradeDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime IssueDate { get; set; }
    }
}
