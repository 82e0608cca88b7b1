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
                c4c6654ee609396e2b18ba649fc1f5a48 = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(c4c6654ee609396e2b18ba649fc1f5a48)) throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);

                return lB;
                
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }
    }
}
