/*
 * Declares partial class dalBillFinancialDataCheck, derived from DalDispose, with one private
 * string field, lcErrorMessage.
 */
using DAL;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
namespace DAL
{
    public partial class dalBillFinancialDataCheck : DalDispose
    {
        string lcErrorMessage;


    }
}
