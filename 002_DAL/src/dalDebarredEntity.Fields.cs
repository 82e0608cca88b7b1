/*
 * Declares the current-user field for the debarred-entity data class; the constructor and query
 * regions in this part are empty.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Data.OleDb;
using Model;
using Model.Paramaters;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Diagnostics;


namespace DAL
{
    public partial class dalDebarredEntity : DalDispose
    {


        /// <summary>
        /// The attribute keeps this field out of the debugger's variable windows; nothing in this
        /// part reads or sets it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser mymodUser;

        #region Constructor

        #endregion 
        #region getDebarredEntity
        #endregion

     
        #region  UpdateDebarredEntity
        #endregion

        #region getDebarredAccCriteria
        #endregion
    }
}
