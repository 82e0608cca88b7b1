/*
 * Holds dalClientGlobalOption's private reference to the current user object.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalClientGlobalOption : DalDispose
    {
        private Model.modUser currUser;



    }
}
