using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using Ldcommon;
using Model;

namespace DAL
{
    public partial class DALContractFileGen : DalDispose
    {
        private modUser m_CurrUserObj;

        DataSet ds = null;
        string sqlCmd = string.Empty;
        DbCommand dbcmd = null;
        string strQry = null;


        //Constructor initialised with currently logged UserObj

        //Private property and getter to return Model.modUser




    }
}
