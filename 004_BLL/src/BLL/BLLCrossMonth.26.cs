using Model;
using DAL;

using System.Data.SqlClient;
using DAL.DBAccess;

namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
	{
	}
}
