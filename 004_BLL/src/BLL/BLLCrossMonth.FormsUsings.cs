using DAL;
using System.Data.SqlClient;
using System.Windows.Forms;
using Model;

namespace BLL
{
    public partial class BLLCrossMonth: BllDisposable
    { }
}
