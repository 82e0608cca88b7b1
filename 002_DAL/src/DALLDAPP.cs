/*
 * Part of a data access class that, when constructed, keeps the given user object and gets its
 * database handle from DBHelper.GetDatabase for that user, so each instance is bound to one user's
 * database.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.IO;
using System.Threading.Tasks;using System.Data; using System.Web; using Microsoft.Practices.EnterpriseLibrary.Data; using Model;
using System.Globalization;using System.Data.Common;using System.Net;
using System.ComponentModel.Design;using System.Collections;
using System.Diagnostics.CodeAnalysis; using System.Reflection; using System.Runtime.CompilerServices; using System.Runtime; using System.Runtime.InteropServices; using System.Security.Claims;
using System.Security.Principal; using System.Security.Permissions; using System.Security;namespace DAL {public partial class dalCliuccdetails{Database mDatabase=null;  private string CS=null; private Model.modUser mCurrUserObj=null; Ldcommon.ldclasslibrary ObjLdc=null;  public dalCliuccdetails(Model.modUser vCurrUserObj){ ObjLdc=new Ldcommon.ldclasslibrary();  CurrUserObj=vCurrUserObj;  mDatabase=DBHelper.GetDatabase(CurrUserObj);}
/// <summary>
/// The constructor sets this before calling GetDatabase, which reads it, so that order must be
/// kept.
/// </summary>
private Model.modUser CurrUserObj{ get{ return mCurrUserObj;} set{ mCurrUserObj=value;}}}}
