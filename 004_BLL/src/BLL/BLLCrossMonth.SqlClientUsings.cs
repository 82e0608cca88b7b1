using Model;
using DAL;

using System.Data.SqlClient;

namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
	{
	}
}
