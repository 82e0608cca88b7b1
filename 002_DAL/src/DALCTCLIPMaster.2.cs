using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public partial class DALCTCLIPMaster : DalDispose
    {

        private Model.modUser _currUser;
        Database _db;
        DbCommand _cmd = null;
        DataSet objDs = null;
        string tcsqlstring = string.Empty;
        string tcError = string.Empty;



    }
}
