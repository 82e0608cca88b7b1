/*
 * Gives the partial class Sebimtfdetails a public parameterless constructor with an empty body.
 */
using Oracle.ManagedDataAccess.Client;
using System.Numerics;
using Microsoft.VisualBasic;
using System.Transactions;
using System.Timers;
namespace sebimtf
{
    public partial class Sebimtfdetails
    {
        public Sebimtfdetails() { }
    }
}
