using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Common;

namespace DAL
{
    public partial class dalExchangeParameterCkrMkr : DalDispose
    {




    }
}
