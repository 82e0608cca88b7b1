/*
 * Keeps an Enterprise Library Database handle for the delivery request data class; this part
 * declares only that field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Data.Common;
using System.Text;
using Ldcommon;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    /// <summary>
    /// class for LD Desktop Delivery Request
    /// </summary>
    public partial class dalDeliveryRequest : DalDispose
    {
        Database database;





    }
}
