/*
 * Declares the modUser field currUserObj that dalBeneficiaryMaster keeps for its current user.
 */
namespace DAL
{
    using System;
    using System.Data;
    using System.Data.Common;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Model;

    public partial class dalBeneficiaryMaster : DalDispose
    {
        private Model.modUser currUserObj;





    }
}
