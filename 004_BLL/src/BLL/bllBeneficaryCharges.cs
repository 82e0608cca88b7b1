using System.Data;

namespace BLL
{
    /// <summary>
    /// The beneficiary charges' business layer, which no file of the source holds: written for this
    /// build from its caller (bllStockReg), over the built dalBeneficaryCharges.
    /// </summary>
    public class bllBeneficaryCharges : BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }

        public bllBeneficaryCharges(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>The registered company's name, address, state code and GSTIN that a register prints.</summary>
        public DataTable fnGenerateRegisterAdd()
        {
            return new DAL.dalBeneficaryCharges(CurrUserObj).fnRegCompDetails();
        }
    }
}
