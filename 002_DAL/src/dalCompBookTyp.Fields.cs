/*
 * Declares two per-instance fields of dalCompBookTyp, which derives from DalDispose: a
 * Model.modUser held as _currComp and a string gcErrormessage.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Diagnostics;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using System.Reflection;
using Ldcommon;
using Model;

namespace DAL
{
public partial class dalCompBookTyp : DalDispose
{
    private Model.modUser _currComp;
    string gcErrormessage;


}
}
