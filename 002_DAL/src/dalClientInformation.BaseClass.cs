#region Using Directives

using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Windows.Forms;
using System.Windows;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.ServiceModel;
using System.Runtime.Serialization.Formatters.Binary;
using Oracle.ManagedDataAccess.Client;          

#endregion
namespace DAL
{
    public partial class dalClientInformation : DalDispose
    {

    }
}
