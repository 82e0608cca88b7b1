using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalClientGlobalOption : DalDispose
    {
        private Database database;
        private Model.modUser currUser;
        private Ldcommon.ldclasslibrary classLibrary = null;



    }
}
