using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using System.Diagnostics;


namespace DAL
{
    /// <summary>
    /// dalCourierMaster contains all the data function regarding Courier.
    /// </summary>
    public partial class dalCourierMaster: DalDispose
    {
        #region Private Property
        //Resource Declartion
        Database _db;


        private string CFirmNumber;

        ldclasslibrary _ObjLib = null;
        #endregion

        #region constructors

        #endregion


        #region Methods





        #endregion
    }
}
