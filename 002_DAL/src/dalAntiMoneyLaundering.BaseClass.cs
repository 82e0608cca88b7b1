using commonregister;
using DAL;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    /// <summary>
    /// Runs the anti-money-laundering register for one transaction date and records the run in the
    /// audit history.
    /// </summary>
    public partial class dalAntiMoneyLaundering : DalDispose
    {


    }
}
