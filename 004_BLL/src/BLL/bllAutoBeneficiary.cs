using System.Collections.Generic;
using System.Data;

namespace BLL
{
    /// <summary>
    /// The screen logic bllBenToClient calls for the automatic beneficiary formula's rows, which no file holds, written from its
    /// caller: each row's columns go into the Model.AutoBenFormula properties of the same name.
    /// </summary>
    public class bllAutoBeneficiary : BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }

        public bllAutoBeneficiary(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public List<Model.AutoBenFormula> GetAutoBeneficiary(DataTable vDataTable)
        {
            return CommonMethods.ColToList<Model.AutoBenFormula>(vDataTable);
        }
    }
}
