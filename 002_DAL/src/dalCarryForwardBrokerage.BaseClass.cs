using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using Model;

using System.ServiceModel.Channels;
using System.Data.Common;
using System.Data.OleDb;

namespace DAL
{
    public partial class dalCarryForwardBrokerage : DalDispose
    {







    }
}
