using System;
using System.Data;
using Model;
using Ldcommon;
using System.ServiceModel;
using DAL;
using System.Data.Common;




namespace DAL
{
    ///// <summary>
    ///// Used to Process the Enam Data Migration
    ///// </summary>
    public partial class DALEnamDataMig:DalDispose
    {
        #region properties


        #endregion properties

        private string errorMessage = string.Empty;


        //Get the Enam Details
    }
}
