using DAL;
using System.Data.SqlClient;
using LDLicence;
using System.Windows.Forms;
using DevExpress.Pdf.Native.BouncyCastle.Utilities;
using Model;

namespace BLL
{
    public partial class BLLCrossMonth: BllDisposable
    { }
}
