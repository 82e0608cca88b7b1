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
    /// objconn for the current user.
    /// </summary>
    public partial class dalBrokerageVariation
    {
        private Database Database_Renamed;
        private Model.modUser objBuss;
        ldclasslibrary objconn = null;
        string sError = string.Empty;




    }
}
