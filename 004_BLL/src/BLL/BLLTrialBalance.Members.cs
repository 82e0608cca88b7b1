using System.Collections.Generic;
using System.Data;

namespace BLL
{
    public partial class BLLTrialBalance : BllDisposable
    {
        /// <summary>The exchange master rows, as bllCommon.FillgetExchangemasterSC maps them.</summary>
        public static List<Model.getExchangemaster> FillgetExchangemaster(DataTable vDataTable)
        {
            return bllCommon.FillgetExchangemasterSC(vDataTable);
        }
    }
}
