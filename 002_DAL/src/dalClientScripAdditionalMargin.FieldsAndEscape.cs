/*
 * Holds two private fields shared by this partial class, and a helper that doubles single quotes
 * so text can sit inside a quoted SQL literal.
 */
using System;
using System.Linq;
using System.Text;
using Ldcommon;
using System.Data;
using Model;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
	public partial class dalClientScripAdditionalMargin : DalDispose
	{
		#region Private variables
        private string mcxmlString;
		private DbCommand dbCommand = null;
        #endregion

		#region Constructor

       
		#endregion

        #region Client ScripAdditionalMargin

        /*************** DAL CLIENT SCRIP ADDITIONAL MARGIN *************/



        private static string EscapeSqlLiteral(string tcValue)
        {
            // A null input becomes an empty string, so the result is never null; for example it's
            // becomes it''s.
            return (tcValue ?? string.Empty).Replace("'", "''");
        }

        #endregion
    }
}
