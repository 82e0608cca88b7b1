/*
 * Declares the database, current user and error text fields that this class's other members share.
 */
using System;
using System.Data;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalCashBankRegi: DalDispose
    {
        private Database mdatabase;
        private Model.modUser oCurrUserLocal;
        private String lcErrmsg;









    }
}
