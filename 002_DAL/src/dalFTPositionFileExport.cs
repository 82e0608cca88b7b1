using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Oracle.ManagedDataAccess.Client;
using Model;


namespace DAL
{
    /// <summary>
    /// Runs the FT position export for one user. It fills pricing data, runs the export procedure,
    /// downloads the files it produced and returns the debit summary. The constructor prepares
    /// moLdclasslibraryObj, and the export method hands it to DBConnection.Kill when it ends.
    /// </summary>
    public partial class dalFTPositionFileExport
    {
        #region "Variables and Properties"


        #endregion

        #region "Constructor"


        #endregion


        #region "Methods"


        /// <summary>
        /// Takes the first column of the first row. An empty table makes Rows[0] throw
        /// IndexOutOfRangeException, so callers must pass at least one row.
        /// </summary>
        private Model.GetDirPath ReadDataRow(DataTable dt)
        {
            Model.GetDirPath GetDirPath = new Model.GetDirPath();
            GetDirPath.DirPath = dt.Rows[0][0].ToString();
            return GetDirPath;
        }





        #endregion

    }
}
