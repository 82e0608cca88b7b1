using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public partial class dalBillDataGeneration : DalDispose
    {
        #region "Declaration"
        #endregion

        #region "Constructor"
        #endregion

        #region "JV Details"

        #endregion "JV Details"

        #region "RunSepForMat"  



        #endregion "RunSepForMat"        
    }
}
