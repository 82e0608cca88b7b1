using Oracle.ManagedDataAccess.Client;
using LumenWorks;
using LumenWorks.Framework;
using LumenWorks.Framework.IO.Csv;
using System.Numerics;
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.VisualBasic;
using System.Transactions;
using System.Timers;
using Chilkat;
namespace sebimtf
{
    public partial class Sebimtfdetails
    {
        /// <summary>
        /// Explicit parameterless constructor stays available even if another part declares
        /// constructors with parameters.
        /// </summary>
        public Sebimtfdetails() { }
    }
}
