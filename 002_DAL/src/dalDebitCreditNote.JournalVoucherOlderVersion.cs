/*
 * Fetches debit and credit note journal voucher rows for a date range. It first records an
 * option-history entry, then passes the caller's angle, main and sub strings and dates to
 * cashjournal.getJournalvoucher, together with fixed defaults and the user's firm number. The
 * shared library field carries error text back, and that text is turned into an exception. The
 * connection held by the field is released in the finally block on every path.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using cashandjournal;
using Ldcommon;
using jalletro;
namespace DAL
{
    public partial class dalDebitCreditNote
    {
        /// <summary>
        /// The query and the error check both use this field, and the finally block passes it to
        /// DBConnection.Kill after every call.
        /// </summary>
        Ldcommon.ldclasslibrary _ClassLib = null;
        Ldcommon.ldclasslibrary _ClassAddLib = null;


        public DataTable getJournalVoucher(int tnAngleSelection,string tcMainString,string tcSubString,DateTime tdStartdate,DateTime tdEnddate)
        {
            DataTable loResult = null;
            try
            {
                string lcOPtionHistory, lcHistoryType;
                int lnOptionsel;
                // Both dates are written day first, so the history text reads "From :dd/MM/yyyy To
                // : dd/MM/yyyy".
                lcOPtionHistory = "From :" + tdStartdate.ToString("dd/MM/yyyy") + " To : " + tdEnddate.ToString("dd/MM/yyyy") + "";
                lcHistoryType = "Debit / Credit Note";
                lnOptionsel = 495;

                new DAL.dalLDClassLibrary(currUserObj).OptionHistory(lcHistoryType, lcOPtionHistory, lnOptionsel, "Opened", "", "", 0);


                // These fixed settings go through unchanged: master mode "M", no sub-string,
                // sub-angle and another-market flags set to 1, negative and scheme-interest flags
                // off, and empty client, market and sub-string filters.
                string lcMasterSlave = "M";
                int lnSubString = 0;
                String lcClientfilter = String.Empty;
                string lcMainString = String.Empty;
                int lnSubanglesel = 1;
                int lnNegetive = 0;
                int lnShowSchemeInterest = 0;
                int lnAnothermarket = 1;
                string lcAnotherMarketString = String.Empty;
                int lnAnothersubstringsel = 1;
                string lcAnothersubstring = String.Empty;
                int lnSubReceive=0, lnSubPay=0;


                string lcFirmnumber = currUserObj.FirmNumber;


                

                loResult = new DataTable();
                cashjournal loBusiness = new cashjournal();


                loResult = loBusiness.getJournalvoucher(tnAngleSelection, tcMainString, tcSubString, lcMasterSlave, lnSubString, lnSubanglesel, tdStartdate, tdEnddate, lnNegetive, lcClientfilter, lnShowSchemeInterest, lcMainString, lnSubReceive, lnSubPay, lnAnothermarket, lcAnotherMarketString, lnAnothersubstringsel, lcAnothersubstring, lcFirmnumber, _ClassLib);

                // The business call reports failures through this text rather than by throwing, so
                // the text has to be checked before the table is returned.
                string lcErrormessage = _ClassLib.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return loResult;
            }

            finally
            {
                DBConnection.Kill(_ClassLib);
            }
        }






    }
}
