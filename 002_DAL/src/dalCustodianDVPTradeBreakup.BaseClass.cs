using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

using Ldcommon;
using Model;

namespace DAL
{
    public partial class dalCustodianDVPTradeBreakup : DalDispose
    {


        #region


        #endregion

    }
}
