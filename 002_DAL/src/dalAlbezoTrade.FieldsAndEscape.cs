using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using DAL;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
   /// <summary>
   /// Back-office data access for one user. lodrillClass is set up once in the constructor and reused by
   /// every method, and most methods pass it to DBConnection.Kill before returning.
   /// </summary>
   public partial class dalAlbezoTrade : DalDispose
    {
        string gcErrormessage;




        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal, e.g. O'Neil becomes
        /// O''Neil. It is only valid inside such literals. Null stays null, which concatenation
        /// turns into ''.
        /// </summary>
        private static string QuoteSql(string tcValue)
        {
            return tcValue?.Replace("'", "''");
        }

        #region Financial Statement
        #endregion







    }
}
