using LawsonAP;
using LawsonPO;
using LaDBConn;
using System.Data.SqlClient;
using Microsoft.VisualBasic;

namespace crossmonth
{
    public partial class crmth
    {
    }
}
