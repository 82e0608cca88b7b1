using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace DAL
{
    public partial class dalExchangeMaster
    {
        



    }
}
