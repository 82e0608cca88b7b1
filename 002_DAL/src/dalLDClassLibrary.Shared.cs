using System;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// The rest of what dalLDClassLibrary's pieces share beside the session part: the user's
    /// database, opened on first use, the disposal state that Dispose(bool) keeps, the quoting
    /// of values joined into SQL text, and the session calls the callers make on this class.
    /// </summary>
    public partial class dalLDClassLibrary
    {
        private Database _currentDatabase;
        private bool disposed;
        private Random myRand;

        private Database currentDatabase
        {
            get { return _currentDatabase ?? (_currentDatabase = DBHelper.GetDatabase(m_CurrUserObj)); }
            set { _currentDatabase = value; }
        }

        /// <summary>
        /// Doubles the single quotes of a value joined into SQL text, so O'Neil becomes O''Neil.
        /// Null comes back as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>The login operator's branch filter for tcTableName, from the session.</summary>
        public string Loginoperatorfilter(string tcTableName, string tcBrCode, int tnSoftwareType, bool llAndCondition)
        {
            try
            {
                return m_DALInitconnection.Loginoperatorfilter(tcTableName, tcBrCode, tnSoftwareType, llAndCondition);
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>The lock status of tcFieldname for the exchange, book type and settlement.</summary>
        public int checklockstatus(string tcFieldname, string tcExchange, string tcBooktypecode, int tnVallan, string tcDbfalias, DateTime tdFinancedate, bool tlFinance)
        {
            try
            {
                int lnRetval = m_DALInitconnection.checklockstatus(tcFieldname, tcExchange, tcBooktypecode, tnVallan, tcDbfalias, tdFinancedate, tlFinance);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return lnRetval;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }
    }
}
