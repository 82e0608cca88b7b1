/*
 * Adds a private string field, _vUserRights, to the partial class
 * dalClientCommodityItemModification.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace DAL
{
    public partial class dalClientCommodityItemModification
    {
        /// <summary>
        /// Holds null until a value is assigned.
        /// </summary>
        private string _vUserRights;









    }

}
