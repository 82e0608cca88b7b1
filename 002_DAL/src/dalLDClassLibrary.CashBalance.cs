// showcash of dalLDClassLibrary.BankSettlementMasters.cs, kept apart from that piece: it waits on
// cashbankdetails.cashbank.showcash (003), which no library holds yet.
using System;

namespace DAL
{
    public partial class dalLDClassLibrary
    {
        public double showcash(string tcOperator, string tcCashbankcode)
        {
            try
            {
                fundssecuritiesflush.fundssecurities Fund = new fundssecuritiesflush.fundssecurities();
                cashbankdetails.cashbank loCashbank = new cashbankdetails.cashbank();
                // The balance comes from the cash and bank module for the given operator and code,
                // using this object's connection.
                double lB = loCashbank.showcash(tcOperator, tcCashbankcode, m_DALInitconnection);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);

                return lB;
                
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }
    }
}
