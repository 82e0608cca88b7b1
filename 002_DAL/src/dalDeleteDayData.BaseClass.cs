using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using A;

namespace DAL
{
    public partial class dalDeleteDayData : DalDispose
    {





    }
}
