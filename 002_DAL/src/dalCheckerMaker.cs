using System;
using System.Data;

namespace DAL
{
    /// <summary>
    /// Maker-checker of payment vouchers: the vouchers waiting for a checker (own-account,
    /// third-party and message-board cheques), saving the checker's choices from the three XML
    /// files the business layer writes, and deleting vouchers.
    /// </summary>
    public class dalCheckerMaker : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        public dalCheckerMaker(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>Three tables: own-account cheques, third-party cheques, message-board entries.</summary>
        public DataSet PaymentCheckerMaker(DateTime tdEffectiveDate, DateTime tdLastDate, int IncludeFO, int ThisrPartyCheque, string OptioName)
        {
            return dalProcedure.Query(moDatabase, "USP_GET_PAYMENTCHECKERMAKER", new[] { "RESULT1", "RESULT2", "RESULT3" },
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "IDEFFECTIVEDATE", tdEffectiveDate, "IDLASTDATE", tdLastDate,
                "ININCLUDEFO", IncludeFO, "INTHIRDPARTYCHEQUE", ThisrPartyCheque, "ICOPTIONNAME", OptioName);
        }

        public string PaymentCheckerMakerSave(string tcIndAccountFile, string tcContPartyFile, string tcMsgBoardFile, string tcOptionName)
        {
            return dalProcedure.Execute(moDatabase, "USP_SAVE_PAYMENTCHECKERMAKER",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICINDACCOUNTFILE", tcIndAccountFile, "ICCONTPARTYFILE", tcContPartyFile,
                "ICMSGBOARDFILE", tcMsgBoardFile, "ICOPTIONNAME", tcOptionName, "ICUSER", CurrUserObj.UserName);
        }

        /// <summary>Deletes the vouchers one by one; stops at, and returns, the first result that is an error.</summary>
        public string PaymentCheckerMakerDelete(string[] VoucherNumber)
        {
            string lcResult = string.Empty;
            foreach (string lcVoucher in VoucherNumber)
            {
                lcResult = dalProcedure.Execute(moDatabase, "USP_DELETE_PAYMENTCHECKERMAKER",
                    "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICVOUCHERNUMBER", lcVoucher, "ICUSER", CurrUserObj.UserName);
                if (ErrorHelper.HasError(lcResult))
                    break;
            }
            return lcResult;
        }
    }
}
