/*
 * Declares the two fields shared by the cash collaterals data access class: the current user
 * object and a text field for generated error messages.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Web;
using System.Web.UI;
using System.Web.Management;
using System.Web.Caching;
using System.Web.Configuration;
using System.Diagnostics;
using Model;
using System.Data.OleDb;
using DAL;

namespace DAL
{
    public partial class dalCashCollaterals: DalDispose
    {

        /// <summary>
        /// The user object that this class's other members read.
        /// </summary>
        private Model.modUser secCurrUserObj;
        private string psErrGen;

    }
}
