/*
 * Declares a private command-text string field for the dalGlobaloffset partial class, which
 * derives from DalDispose.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;


namespace DAL
{
    public partial class dalGlobaloffset : DalDispose
    {

        #region "Global Variables"
        private string LccommandText;
        #endregion


    }
}
