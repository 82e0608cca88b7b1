namespace DAL
{
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Model;
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics;

    public partial class dalDeliveryBrokerage : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database dbVW;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser m_CurrUserObj;
        private Ldcommon.ldclasslibrary oLDClassLibrary = null;








    }
}
