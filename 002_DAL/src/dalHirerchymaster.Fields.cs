/*
 * Declares dalHirerchymaster as a partial data-access class in the DAL namespace, derived from
 * DalDispose, and gives it a single private string field.
 */
namespace DAL
{
    #region Reference

    using System;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.ServiceModel;
    using System.Web;
    using System.Web.SessionState;

    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Oracle.ManagedDataAccess.Client;


    using Model;

    #endregion Reference

    /// <summary>
    /// Summary description for DalHirerchymaster
    /// </summary>
    public partial class dalHirerchymaster : DalDispose
    {
        /// <summary>
        /// This is a reference-type field with no initializer, so it holds null until some code
        /// assigns it.
        /// </summary>
        private string lcErrmess;

        //--- Class object created From LdCommon DLL.
        #region Class Constructor

        #endregion




    }
}
