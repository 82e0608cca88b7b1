using System;
using System.Data;
using System.Data.Common;
using Ldcommon;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// Reads and updates transfer lookup settings through the Enterprise Library database built for
    /// the current user. Both methods log under menu 2210.
    /// </summary>
    public partial class dalIBTlookup : DalDispose
    {
        #region properties


        #endregion properties

     

    }
}
