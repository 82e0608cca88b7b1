using System;
using System.Data;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        // The state CreateNominee (bllClientInformation.ls.cs) reads, which no piece declares; as
        // NomineeDetailsMapper holds it there: the table whose columns are checked, whether the PAN
        // and mobile stay unmasked, and the birth date used when none is stored.
        private sealed partial class DateFilterContext
        {
            public DataTable DetailsTable;
            public bool HasFilter;
            public DateTime? FallbackDob;
        }
    }
}
