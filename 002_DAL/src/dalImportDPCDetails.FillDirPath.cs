/*
 * Turns a directory-path query result into a Model.GetDirPath for the partial dalImportDPCDetails
 * class.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalImportDPCDetails : DalDispose
    {

        /// <summary>
        /// Reads only cell [0][0]. An empty table throws at Rows[0], and a DBNull cell becomes an
        /// empty string.
        /// </summary>
        private Model.GetDirPath FillDirPath(DataTable DirPath)
        {
            Model.GetDirPath getDir = new Model.GetDirPath();
            getDir.DirPath = DirPath.Rows[0][0].ToString();
            return getDir;
        }

    }
}
