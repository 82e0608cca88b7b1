/*
 * For each exchange in the list, looks up a file name for the given date, file type, book type,
 * bank and format, stores it or "Not Available" in the item's CSEGMENTPERMITTED field, then
 * returns the result of passing the updated list to Compressor.Execute.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;

namespace BLL
{
    public partial class bllMarginMoney : BllDisposable
    {
        public Model.clsZipFile getExchangefilename(List<getExchangemaster> lolist, DateTime tdTransactiondate, string tcFileType, string tcBooktypecode, string tcBankcode, string tcBankfileformat)
        {
            string lcfilename = string.Empty;
            string lcMessage = string.Empty;
            foreach (var lodata in lolist)
            {
                lcfilename = new DAL.dalMarginMoney(CurrUserObj).getExchfilename(lodata.CODE, tdTransactiondate, tcFileType, tcBooktypecode, tcBankcode, tcBankfileformat, out lcMessage, 0);

                if (!string.IsNullOrEmpty(lcfilename))
                {
                    // A result whose first two characters are "No" is treated as not found, the
                    // same as an empty result.
                    if (lcfilename.Substring(0, 2) != "No")
                    {
                        lodata.CSEGMENTPERMITTED = lcfilename;
                    }
                    else
                    {
                        lodata.CSEGMENTPERMITTED = "Not Available";

                    }

                }
                else
                {
                    lodata.CSEGMENTPERMITTED = "Not Available";

                }
            }
            return Compressor.Execute(lolist, true, false);
        }
    }
}
