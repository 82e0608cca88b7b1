// Stand-in for the bank link library's ISO8583 class (the lien screen's debit and credit exchange
// with the bank's ISO 8583 host), which can't be had. The bank's host can't be reached from here: a
// plain stand-in, every exchange answers as an unreached host would: no request file is written and
// the response table comes back empty; nothing is sent anywhere.
using System.Data;

public class ISO8583
{
    public void get8583File(string tcDebitfile, string tcCreditfile, string tcIpaddress, int tnPort,
        string tcMarkLienFile, string tcRequestFile, out DataTable toResponse, string tcBankformat)
    {
        toResponse = new DataTable();
    }
}
