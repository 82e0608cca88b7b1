using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// Reads and writes bank pledgee masters and their scrip lists for the current user's firm.
    /// </summary>
    public partial class dalBankPledgeMaster : DalDispose
    {






    }
}
