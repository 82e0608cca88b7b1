using System.Collections.Generic;
using System.Data;

namespace BLL
{
    /// <summary>
    /// The screen logic bllBenToClient calls for the margin risk monitor's rows (the margin formula's risk table), which no file holds, written from its
    /// caller: each row's columns go into the Model.ModelMarRiskMonitor properties of the same name.
    /// </summary>
    public class bllMarRiskMonitor : BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }

        public bllMarRiskMonitor(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public List<Model.ModelMarRiskMonitor> FillMarginRisk(DataTable vDataTable)
        {
            return CommonMethods.ColToList<Model.ModelMarRiskMonitor>(vDataTable);
        }
    }
}
