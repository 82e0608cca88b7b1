/*
 * Declares one private string field, gcResult, for DALGetNbfcExpo.
 */
using Model;
using System;
using System.Data;
using static DAL.DBConnection;
using System.Diagnostics;

namespace DAL
{
    public partial class DALGetNbfcExpo : DalDispose
    {
        private string gcResult;
    }
}
