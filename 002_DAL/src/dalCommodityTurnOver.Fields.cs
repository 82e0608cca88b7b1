/*
 * Declares the per-instance Model.modUser field of the dalCommodityTurnOver class, which derives
 * from DalDispose.
 */
using System;
using System.Data;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;

using System.Security.Cryptography.X509Certificates;
using System.Net.NetworkInformation;
using Ldcommon;
using System.ServiceModel.Channels;

namespace DAL
{
    public partial class dalCommodityTurnOver : DalDispose
    {
        private Model.modUser _currUserObj;
       




    }
}
