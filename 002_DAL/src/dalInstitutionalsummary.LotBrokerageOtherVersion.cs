/*
 * Passes the contract XML argument to a trade-transfer routine with the shared library object, and
 * returns its result unless the library records an error.
 */
using System;
using Microsoft.VisualBasic.CompilerServices;
using contract;

namespace DAL
{
    public partial class dalInstitutionalsummary
    {
        public string setLotbork(string tcContractxmlfile)
        {
            string mContractfoundvalue=string.Empty;

            var objtrade = new InstTradeTransfer.TradeTransfer();

            mContractfoundvalue = objtrade.setLotwiszalrifenage(gobjLibrary, tcContractxmlfile);

            // The routine reports failure only through the library's message, so the message is
            // read after the call.
            gcErrormessage = gobjLibrary.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage))
            {
                throw new Exception(gcErrormessage);
            }
           
            return mContractfoundvalue;
        }
    }
}
