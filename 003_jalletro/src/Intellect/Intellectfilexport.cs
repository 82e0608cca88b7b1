namespace Intellect
{
    using System.Data.OleDb;
    using System.Data.SqlClient;
    using System.Web;

    public partial class Intellectfilexport
    {

    }
}
