using System.Linq;
using System;
using Model;

namespace DAL
{
    /// <summary>
    /// The steps of the bill batch that no file holds the body of, written from their callers
    /// (ExecuteProcedures, bllValidateBillDataGeneration): each runs the stored procedure of its name
    /// through the data layer's procedure helper, with the settlement's values as parameters, and
    /// reports the batch's success message, or the error's text, as the steps beside it do. Other
    /// versions of them stand in the ProcessBillData and Posting other and older versions, which stay out: one that comes in replaces them.
    /// </summary>
    public partial class dalBillDataGeneration
    {
        public string Execute_ProcessBillData(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            return RunStep("Execute_ProcessBillData", objBillDataGenerationEntity);
        }

        public string Execute_FinancialPosting(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            return RunStep("Execute_FinancialPosting", objBillDataGenerationEntity,
                "pdBillDrPostDate", objBillDataGenerationEntity.BillDrPostingDate, "pdBillCrPostDate", objBillDataGenerationEntity.BillCrPostingDate);
        }

        public string Execute_SubBrokPosting(BillDataGenerationEntity objBillDataGenerationEntity)
        {
            return RunStep("Execute_SubBrokPosting", objBillDataGenerationEntity,
                "pcSeriesCode", objBillDataGenerationEntity.SeriesCode, "pnRegSubBrokOnly", objBillDataGenerationEntity.RegSubBrokOnly);
        }

        private string RunStep(string vProcedure, BillDataGenerationEntity vEntity, params object[] vMore)
        {
            object[] lvParameters = new object[] {
                "pcFirmNumber", _CurrentUser.FirmNumber, "pcFinancialYear", _CurrentUser.FinancialYear,
                "pcExchangeName", vEntity.ExchangeName, "pcBookType", vEntity.BookType, "pcGroupCode", vEntity.GroupCode,
                "pnSettlement", vEntity.Settlement, "pdFromDate", vEntity.FromDate };
            try
            {
                dalProcedure.Execute(mvarDB, vProcedure, lvParameters.Concat(vMore).ToArray());
                return bllBase.strSuccessMessage;
            }
            catch (Exception vEx)
            {
                return vEx.Message;
            }
        }

        /// <summary>
        /// The batch's check of a step: the steps report a good run with their own texts ("Y", "S",
        /// "Data generated Successfully..", the batch's success message), each of which clears.
        /// </summary>
        private static string ClearSuccess(string vStatus)
        {
            return vStatus == "Y" || vStatus == "S" || vStatus == "Data generated Successfully.." ? "" : vStatus.Replace(bllBase.strSuccessMessage, "");
        }
    }
}
