/*
 * Declares a private user-model field for this partial data-access class.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.Common;
using System.Diagnostics;

namespace DAL
{
    public partial class dalBeneficiaryIDMap : DalDispose
    {

       
        /// <summary>
        /// This attribute hides the field from debugger variable windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]

        private Model.modUser _CurrUserObj;





      


    }
}
