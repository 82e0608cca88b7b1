/*
 * Declares the dalBeneficiarydetails data-access class on DalDispose, with private fields for the
 * current user object and an error message string.
 */
#region

using System;
using System.Data;
using Model;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;

#endregion

namespace DAL
{
    /// <summary>Data Access Layer corresponding to poatransaction module</summary>
    public partial class dalBeneficiarydetails : DalDispose
    {
        private modUser mvarCurrUserObj;
        private string mvarErrorm;


        #region GetDbSection


        #endregion





    }



}
