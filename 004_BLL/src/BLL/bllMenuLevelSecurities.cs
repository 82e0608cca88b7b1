/*
 * Loads the current user's menu permissions by building a stored-procedure call from the user name
 * and firm number and running it through the data layer. The resulting rows are mapped to
 * MenuLevelName items, separator and popup entries are filtered out, and the list is returned
 * compressed. A session limit is read from web configuration along the way. The class also reports
 * which companion applications are permitted, based on three configuration keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using System.IO;

namespace BLL
{
    public class bllMenuLevelSecurities : BllDisposable
    {
        /// <summary>
        /// User whose name and firm number select the menu rows and whose context is passed to the
        /// data layer.
        /// </summary>
        Model.modUser _CurrUserObj;

        public bllMenuLevelSecurities(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        Model.modUser CurrUserObj
        {
            set { _CurrUserObj = value; }
            get { return _CurrUserObj; }
        }

        /// <summary>
        /// SessionLimit stays -1 when the setting is blank or equals Data.falseConstant; otherwise
        /// it is parsed as an integer. That parse sits outside the try, so a non-numeric value
        /// throws without writing the menu log. A query returning no rows logs the SQL text and
        /// fails with Data.MenuUnidentified.
        /// </summary>
        public Model.clsZipFile MenuLevel(out Int32 SessionLimit)
        {
            SessionLimit = -1;
            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigDirectVal(Data.SessionLimit)) && bllBase.WebConfigDirectVal(Data.SessionLimit) != Data.falseConstant)
                SessionLimit = Convert.ToInt32(bllBase.WebConfigDirectVal(Data.SessionLimit));

            try
            {
                #region SP_MenuLevelSecurities
                string lcSQLstr = string.Empty;
                lcSQLstr += Data.BEGINSP;
                lcSQLstr += Data.SP_MenuLevelSecurities;
                // Both values pass through EscapeSqlText, so a name such as O'Neil becomes O''Neil
                // inside the quoted literal.
                lcSQLstr = lcSQLstr + Data.SPMENU_USERNAME + EscapeSqlText(CurrUserObj.UserName) + Data.SPMENU_FIRMNO + EscapeSqlText(CurrUserObj.FirmNumber) + Data.SingleQuote;
                lcSQLstr += Data.COMMA;
                lcSQLstr += Data.NOLOCK;
                #endregion
                DataTable dt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSQLstr, true);

                if (dt == null || dt.Rows.Count == 0)
                {
                    bllBase.WriteLog(Data.SQLSTRING, lcSQLstr, Data.SQLString, true, true);
                    throw new Exception(Data.MenuUnidentified);
                }
                return Compressor.Execute<List<Model.MenuLevelName>>(MenuLevel(dt), true, false, "");
            }
            catch (Exception ex)
            {
                // WriteAllText overwrites the file, so only the latest menu error is kept; the new
                // exception carries the message but not the original stack.
                System.IO.File.WriteAllText(bllBase.getDownloadPath("", false) + Data.MENULOG, Data.ErrMsg + ex.Message);
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Doubles every single quote; a null value becomes an empty string through
        /// Convert.ToString.
        /// </summary>
        static string EscapeSqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// The length check keeps Substring from throwing on strings shorter than 10 characters.
        /// Removal happens only when the string begins with Data.RadManager, but Replace then
        /// strips every occurrence of it.
        /// </summary>
        static string RemoveRadManager(string Str)
        {
            if (!string.IsNullOrWhiteSpace(Str))
            {
                if (Str.Length >= 10)
                {
                    if (Str.Substring(0, 10) == Data.RadManager)
                    {
                        return Str.Replace(Data.RadManager, Data.empty);
                    }
                }
            }
            return Str;
        }

        /// <summary>
        /// Each row becomes one MenuLevelName. The parent prompt is read through
        /// BLLConverter.GetString, and the other columns through bllBase.String.
        /// </summary>
        static List<Model.MenuLevelName> MenuLevel(DataTable dt)
        {
            List<Model.MenuLevelName> MenuList = null;
            try
            {
                MenuList = dt.Rows.Cast<System.Data.DataRow>().Select(row => new Model.MenuLevelName()
                {
                    MenuName = RemoveRadManager(bllBase.String(row[Data.cmenuname], true)),
                    Restrict = bllBase.String(row[Data.crestrict], true),
                    cmenuprompt = bllBase.String(row[Data.cmenuprompt], true),
                    cmenupath = bllBase.String(row[Data.cmenupath], true),
                    cmenuParentprompt = BLLConverter.GetString(row, Data.cmenuparprompt)
                }).ToList();
            }
            finally { }
            // Drops rows whose trimmed prompt equals Data.LINE or contains Data.DMIPOPUPMENU. This
            // assumes cmenuprompt is never null.
            MenuList = MenuList.Where(x => !x.cmenuprompt.Trim().Equals(Data.LINE) &&
                    !x.cmenuprompt.Trim().Contains(Data.DMIPOPUPMENU)).ToList();
            return MenuList;
        }

        /// <summary>
        /// Checks three configuration keys in fixed order: mobile, desktop, customer portal. A
        /// non-blank key marks that product false, a blank one true. IsSoftwareUsed starts with the
        /// first flag, then appends Data.AddAnd for each later key that is set and Data.And for
        /// each one that is not. For example, if only AllowInwebInWise is set, the pairs are true,
        /// false, true and the string is trueConstant + AddAnd + And.
        /// </summary>
        public List<Model.ChargeLabelPair> CheckSoftwareInstalled(out string IsSoftwareUsed)
        {
            List<Model.ChargeLabelPair> SoftwareUsed = new List<Model.ChargeLabelPair>();
            IsSoftwareUsed = string.Empty;

            try
            {
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, Data.AllowAmiwebInWise)))
                {
                    IsSoftwareUsed = Data.falseConstant;
                    SoftwareUsed.Add(new Model.ChargeLabelPair()
                    {
                        Str1 = Data.AmiWebMob,
                        Str2 = Data.falseConstant
                    });
                }
                else
                {
                    SoftwareUsed.Add(new Model.ChargeLabelPair()
                    {
                        Str1 = Data.AmiWebMob,
                        Str2 = Data.trueConstant
                    });
                    IsSoftwareUsed = Data.trueConstant;
                }

                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, Data.AllowInwebInWise)))
                {
                    SoftwareUsed.Add(new Model.ChargeLabelPair()
                    {
                        Str1 = Data.AmiWebDt,
                        Str2 = Data.falseConstant
                    });
                    IsSoftwareUsed += Data.AddAnd;
                }
                else
                {
                    SoftwareUsed.Add(new Model.ChargeLabelPair()
                    {
                        Str1 = Data.AmiWebDt,
                        Str2 = Data.trueConstant
                    });
                    IsSoftwareUsed += Data.And;
                }
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, Data.AllowAmiEJInWise)))
                {
                    SoftwareUsed.Add(new Model.ChargeLabelPair()
                    {
                        Str1 = Data.CustomerPortal,
                        Str2 = Data.falseConstant
                    });
                    IsSoftwareUsed += Data.AddAnd;
                }
                else
                {
                    SoftwareUsed.Add(new Model.ChargeLabelPair()
                    {
                        Str1 = Data.CustomerPortal,
                        Str2 = Data.trueConstant
                    });
                    IsSoftwareUsed += Data.And;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return SoftwareUsed;
        }
    }
}
