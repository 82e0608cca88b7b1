/*
 * Holds the Enterprise Library database handle and an error-message string as instance fields of
 * the partial DALClientDematConf class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Data.Common;
using System.Diagnostics;
using System.Transactions;
using System.IO;

using Microsoft.Practices.EnterpriseLibrary.Data;


using Model;

namespace DAL
{
    public partial class DALClientDematConf : DalDispose
    {
        Database Db;
        string _errormessage;


    }
}
