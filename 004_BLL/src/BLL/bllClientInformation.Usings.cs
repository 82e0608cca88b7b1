using Model;
using Newtonsoft.Json;
using System.Net.Http;
using Microsoft.VisualBasic;
using System.DirectoryServices;
using System.Web;
using System.Runtime.Remoting.Proxies;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {

    }
}
