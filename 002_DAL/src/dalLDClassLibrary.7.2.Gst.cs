// Gsttaxpayable of dalLDClassLibrary.7.2.cs, kept apart from that piece: it waits on
// GST.gstTax.Gsttaxpayable (003), which no library holds yet.
using System;
using System.Data;

namespace DAL
{
    public partial class dalLDClassLibrary
    {
        public DataTable Gsttaxpayable(int lnEntireExchange, string lcExchange, DateTime ldStartDate, DateTime ldEndDate, int tnAngleselection, string lcMainstring, string lcSubstring, int lnEntireZone, string lcZone, int lnEntireRegion, string lcRegion, int lnEntireBranch, string lcBranch, string lcFirmfilter,int tnFinancePosting)
        {
            try
            {
                GST.gstTax gst = new GST.gstTax();
                DataTable DtGet = gst.Gsttaxpayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, tnAngleselection, lcMainstring, lcSubstring, lnEntireZone, lcZone, lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, lcFirmfilter, loConn,tnFinancePosting);
                if (ErrorHelper.HasError(loConn.gcErrormessage))
                    throw new Exception(loConn.gcErrormessage);
                return DtGet;
            }
            catch (Exception ex)
            {
                DALHelper.FileWrite("Gsttaxpayable", ex.Message);
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(loConn);
            }
        }
    }
}
