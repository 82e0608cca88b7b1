using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalCliuccdetails : DalDispose
    {
        #region "AutoComplete"
        /// <summary>
        /// Database session used to build and run the command; it must be set before
        /// GetKRAFatcaMasterDetails is called, or the call fails when the command is created.
        /// </summary>
        Database cSession;

        /*<summary>
        Purpose : GetKRAFatcaMasterDetails
        Return Type : DataSet
        </summary>*/
        #endregion
    }
}
