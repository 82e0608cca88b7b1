using Oracle.ManagedDataAccess.Client; // ADO.NET Managed Provider for Oracle
using System.Windows.Forms;

namespace melnorio
{
    public partial class moneyctclexport
    {

        /// <summary>
        /// Does no setup, so creating an instance opens no Oracle connection.
        /// </summary>
        public moneyctclexport()
        {

        }


    }

}
