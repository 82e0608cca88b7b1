using System.Data;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        // The table MapGroupMaster (bllClientInformation.47.cs) checks its columns against, which
        // no piece declares; as NomineeDetailsMapper holds its DetailsTable (bllClientInformation.ls.cs).
        private sealed partial class DataTableScope
        {
            public DataTable Table;
        }
    }
}
