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





    }
}
