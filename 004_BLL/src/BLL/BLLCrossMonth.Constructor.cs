/*
 * Gives the partial BLLCrossMonth class, derived from BllDisposable, a parameterless constructor
 * that sets no state of its own.
 */
using System.Data.SqlClient;
using System.Data.OleDb;
using Model;
using DAL;
using System.Data.Odbc;
using Newtonsoft.Json;
using System.Windows.Forms;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data.Common;
using System.Web.UI.WebControls;

namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
    {
        /// <summary>
        /// With an empty body, constructing an instance runs only the base class's parameterless
        /// constructor.
        /// </summary>
        public BLLCrossMonth()
        {

        }
    }
}
