using System;
using System.Data;
using DAL;
using Ldcommon;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;

namespace DAL
{
    /// <summary>
    /// Class for Group Menu Role User
    /// </summary>
    public partial class dalGroupMenuRoleUser : DalDispose
    {
        private ldclasslibrary ldlib;


    }
}
