/*
 * Adds a private string field to the partial class dalContractSTPSetting, a DalDispose subclass.
 */
using System;
using System.Data;
using System.Data.Common;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public partial class dalContractSTPSetting : DalDispose
    {
        /// <summary>
        /// Shared by every part of this partial class; null until assigned.
        /// </summary>
        string _firmnumber;
    }
}
