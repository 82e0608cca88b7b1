/*
 * Declares dalBankRecoVoucherDate's command field dbcmd, which starts out null.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    public partial class dalBankRecoVoucherDate : DalDispose
    {
        private System.Data.Common.DbCommand dbcmd = null;
    }
}
