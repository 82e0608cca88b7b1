/*
 * Declares the dalBranchwiseExpense data-access class on DalDispose, with private fields for the
 * current user and an error message.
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
    public partial class dalBranchwiseExpense : DalDispose
    {
        private modUser mvarCurrUserObj;
        private string mvarErrorm;


        #region Created Objects


        #endregion





    }
}
