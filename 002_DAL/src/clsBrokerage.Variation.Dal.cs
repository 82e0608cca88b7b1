using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using System.Text;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Data.Common;

namespace DAL
{

    /// <summary>
    /// Writes brokerage variations through Oracle stored procedures, using the connection held in
    /// LD for the current user.
    /// </summary>
    public partial class dalBrokerageVariation
    {
        private Model.modUser objBuss;
        string sError = string.Empty;




    }
}
