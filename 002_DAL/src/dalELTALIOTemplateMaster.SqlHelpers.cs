using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Data;

using Model;

namespace DAL
{
    /// <summary>
    /// Reads and saves the charge, tax and margin templates for one user. The constructor binds the
    /// database and the objLDClassLibrary session to that user, and the save method uploads through that
    /// same session and closes it.
    /// </summary>
    public partial class dalELTALIOTemplateMaster : DalDispose
    {
        string lcErrString;
        DbCommand cmd = null;


        /// <summary>
        /// This doubles each single quote so the value can sit inside a quoted SQL literal, for
        /// example O'Neil becomes O''Neil. The caller must wrap the result in single quotes itself.
        /// A null input returns null, which concatenates as nothing and gives ''.
        /// </summary>
        private static string SqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }





        /// <summary>
        /// Takes only the first cell of the first row. An empty table makes Rows[0] throw an
        /// IndexOutOfRangeException.
        /// </summary>
        private Model.GetDirPath OutputLocation(DataTable objDataTable)
        {
            Model.GetDirPath objtcval = new Model.GetDirPath
            {
                DirPath = objDataTable.Rows[0][0].ToString()
            };

            return objtcval;
        }




    }

}
