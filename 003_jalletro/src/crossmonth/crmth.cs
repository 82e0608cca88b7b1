using System.Data.SqlClient;
using Microsoft.VisualBasic;

namespace crossmonth
{
    public partial class crmth
    {
    }
}
