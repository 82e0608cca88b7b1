using System;
using System.Linq;
using System.Data;
using System.Data.Common;


using System.Diagnostics;
using System.Security.Permissions;
using System.Security;
using System.Security.Principal;
using Microsoft.Practices.EnterpriseLibrary.Data;

using System.ServiceModel;



namespace DAL
{
    public partial class DALActualsettlementReport : DAL.DalDispose 
    {




    }
}
