namespace Intellect
{
    using System.Data.OleDb;
    using System.Data.SqlClient;
    using System.Web;
    using InitConnection;

    public partial class Intellectfilexport
    {

    }
}
