/*
 * Declares DALCTCLIPMaster's per-instance command, dataset, SQL text and error fields, which start
 * null or empty.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public partial class DALCTCLIPMaster : DalDispose
    {

        DbCommand _cmd = null;
        DataSet objDs = null;
        string tcsqlstring = string.Empty;
        string tcError = string.Empty;



    }
}
