// FillClAGTSReport and fnEmailStatus of BLLDebitCreditNote.3.cs, copied unchanged: that file stays out
// (evviLorClassLibrary, the DVEncrypt decoders, cls_Security) and ClientAgtsReportState of
// BLLDebitCreditNote.7.cs needs only these. When BLLDebitCreditNote.3.cs comes in, this piece goes.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public partial class BLLDebitCreditNote : BllDisposable
    {
        public List<ClientAGTSReportSC> FillClAGTSReport(DataTable vDataTable)
        {
            List<ClientAGTSReportSC> _lstclAGTSReport = null;
            try
            {
                _lstclAGTSReport = vDataTable.Rows
                                                           .AsParallel().AsOrdered().Cast<DataRow>()
                                                           .Select(dataRow => new ClientAGTSReportSC
                                                           {
                                                               ClientCode = dataRow["ClientCode"].ToString().Trim(),
                                                               BALVALUE = Convert.ToDouble(dataRow["BALVALUE"]),
                                                               Settno = dataRow["Settno"].ToString(),
                                                               TrDate = Convert.ToDateTime(dataRow["BillDate"]),
                                                               NetAmount = Convert.ToDouble(dataRow["Amount"]),
                                                               DocNo = dataRow["DocNo"].ToString(),
                                                               Particulars = dataRow["Particulars"].ToString(),
                                                               Cheque = dataRow["ChequeNo"].ToString(),
                                                               ChqDishonouredDate = dataRow["ChqDishonouredDate"].ToString(),
                                                               ChqClearanceStatus = dataRow["ChqClearanceStatus"].ToString(),
                                                               ChqClearenceDate = dataRow["ChqClearenceDate"].ToString(),
                                                               CltDpId = dataRow["BankAcc"].ToString(),
                                                               ToClient = dataRow["ToClient"].ToString(),
                                                           }).ToList();
            }
            catch
            {
                throw;
            }
            return _lstclAGTSReport;
        }

        public List<EmailLogGrid> fnEmailStatus(DataTable dataTable)
        {
            List<EmailLogGrid> _lstclAGTSReport = new List<EmailLogGrid>();
            try
            {
                _lstclAGTSReport = dataTable.Rows
                                                           .Cast<DataRow>()
                                                           .Select(dataRow => new EmailLogGrid
                                                           {
                                                               freezestatus = dataRow["freezestatus"].ToString(),
                                                               Companyname = dataRow["Companyname"].ToString(),
                                                               Menucode = dataRow["Menucode"].ToString(),
                                                               Settlementno = dataRow["Settlementno"].ToString(),
                                                               Firm = dataRow["Firm"].ToString(),
                                                               EmailID = dataRow["emailid"].ToString(),
                                                               TransactionDate = dataRow["TransactionDate"].ToString(),
                                                               Emailent = dataRow["Emailent"].ToString(),
                                                           }).ToList();
            }
            catch
            {
                throw;
            }
            return _lstclAGTSReport;
        }
    }
}
