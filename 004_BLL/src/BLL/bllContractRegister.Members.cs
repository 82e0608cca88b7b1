using System.Data;

namespace BLL
{
    // The state of the control-sheet mapper of bllContractRegister.10.cs, which no piece declares:
    // the table its rows come from, and the amount a zero reads as (none, so the field shows
    // empty), as the contract register's other mapper (bllContractRegister.8.cs) holds it.
    public partial class bllContractRegister
    {
        private sealed partial class ContractLoadState
        {
            public DataTable Table;

            public double? NullAmount;
        }
    }
}
