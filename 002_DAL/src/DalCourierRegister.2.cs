#region

using System;
using System.Data;
using System.Data.Common;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

#endregion

namespace DAL
{
    public partial class dalCourierRegister : DalDispose
    {
        private Database _database;
        private ldclasslibrary _mLdLib = null;
        private modUser _mCurrUser = null;





    }
}
