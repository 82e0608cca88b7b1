/*
 * Records one e-mail send: job, exchange, settlement, dates, client, recipient and status, plus
 * error code, contract and format numbers, payload bytes and text, and login fields. A copy
 * constructor clones another log.
 */
using System;

namespace Model
{
    /// <summary>EmailLog: the values DAL and BLL set and read on it.</summary>
    public class EmailLog
    {
        public EmailLog()
        {
        }

        /// <summary>A copy of the given log's values; a null log gives an empty one.</summary>
        public EmailLog(EmailLog log)
        {
            if (log == null)
                return;
            // The copy reads and writes every public property by reflection, so each property
            // declared on the class is copied without being listed. Data is copied as the array
            // reference, so both logs share one byte array.
            foreach (var p in typeof(EmailLog).GetProperties())
                p.SetValue(this, p.GetValue(log));
        }

        public string FirmNumber { get; set; }
        public string JobType { get; set; }
        public string JobName { get; set; }
        public string ExchangeCode { get; set; }
        public string BookTypeCode { get; set; }
        public int SettlementNo { get; set; }
        public DateTime EmailDate { get; set; }
        public DateTime ToDate { get; set; }
        public string ClientCode { get; set; }
        /// <summary>
        /// Status and isResend are bools that start false.
        /// </summary>
        public bool Status { get; set; }
        public string FamilyCode { get; set; }
        public string Recipient { get; set; }
        public DateTime TradeDate { get; set; }
        public string TransactionID { get; set; }
        public string ErrorCode { get; set; }
        public string ContractNo { get; set; }
        public string FormatNo { get; set; }
        public string Segment { get; set; }
        public string UserAction { get; set; }
        public byte[] Data { get; set; }
        public string ClientName { get; set; }
        public bool isResend { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Datastring { get; set; }
    }
}
