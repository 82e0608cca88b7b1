using brokerage;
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
    /// Client brokerage slab detail report; parameters come bundled in one search criteria object
    /// and are passed through unchanged.
    /// </summary>
    public partial class DALClientBrokerageSlabDetail : DalDispose
    {


    }
}
