// showcash and GetFTBrokerageExport of dalLDClassLibrary.3.cs, kept apart from that piece: they
// wait on cashbankdetails.cashbank.showcash and Veldevio.clientdetail.ftBrokerageexport (003),
// which no library holds yet.
using System;
using System.Data;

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
                double lB = loCashbank.showcash(tcOperator, tcCashbankcode, cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasError(c4c6654ee609396e2b18ba649fc1f5a48)) throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);

                return lB;
                
            }
            finally
            {
                DBConnection.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        public DataTable GetFTBrokerageExport(DateTime tdStartdate, DateTime tdEnddate, out string lcBrokerageOutputFilename, int tnProducttype)
        {
            DataTable ldt_BrokerageExport = null;
           
            try
            {
                // Option number and menu name identify this screen in the usage history.
                int lnOption = 2381;
                string lcMenuName = "XS_VELDEVIOGENERATE";
                dalLDClassLibrary instance = new dalLDClassLibrary(c8d82dc5e96f52d45aaaf5c7a133f39ac);
                // Usage is logged on its own instance, built from the same settings, before the
                // export starts.
                instance.OptionHistory("XS_VELDEVIOGENERATE", lcMenuName, lnOption, " ", "", "", 0, true);
                // A new Random per call is seeded from the clock. Two calls close together can
                // therefore draw the same number and the same file name.
                Random loRandom = new Random();
                // Next() is non-negative, so names look like "_FTLedgerExportReport_1234567.xls".
                // The final name is returned through lcBrokerageOutputFilename.
                string lcfilename = "_FTLedgerExportReport_" + loRandom.Next().ToString() + ".xls";
                string loPath = bllBase.getDownloadPath();

                Veldevio.clientdetail FTBrokerage = new Veldevio.clientdetail();
                ldt_BrokerageExport = FTBrokerage.ftBrokerageexport(tdStartdate, tdEnddate, loPath, out lcBrokerageOutputFilename, lcfilename, tnProducttype, cb4c2e49d99991bd941af79c0ce3d649d);

                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasError(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }

                return ldt_BrokerageExport;

            }
            finally
            {
                DBConnection.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
    }
}
