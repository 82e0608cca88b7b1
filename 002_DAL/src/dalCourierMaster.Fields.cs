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


        private string CFirmNumber;

        #endregion

        #region constructors

        #endregion


        #region Methods





        #endregion
    }
}
