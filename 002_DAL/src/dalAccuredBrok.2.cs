using System;
using System.Data;
using System.Data.SqlClient;
using DAL;
using Ldcommon;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model.DependencyInjection;

namespace DAL
{
    public partial class dalAccuredBrok : DalDispose
    {
        #region Private Variables

        private Database mdatabase;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        Model.modUser mUserObj;
        ldclasslibrary gLd = null;

        #endregion

        #region Constructor

        public dalAccuredBrok(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;

            mdatabase = DBHelper.GetDatabase(this.CurrUserObj);

            gLd = new ldclasslibrary();

            string error = DBConnection.Initconnection(this.CurrUserObj, gLd, "");
        }
        #endregion

        #region Public Properties

        public Model.modUser CurrUserObj { get => mUserObj; set => mUserObj = value; }
        #endregion
        public DataTable getAccruedrealized(int tnEntireexchange,
                                            string tcExchangecode,
                                            int tnEntirebooktype,
                                            string tcBooktypecode,
                                            int tnStartvallan,
                                            int tnEndvallan,
                                            DateTime tdStartdate,
                                            DateTime tdEnddate,
                                            string tcDatacriteria,
                                            string tcExchangeoperation,
                                            int tnDifference,
                                            ref string p_Error)
        {

            Accruedrealizedcomparision.Accrrealcompare lcaccr = new Accruedrealizedcomparision.Accrrealcompare();
            DataTable ALLrecords = new DataTable();

            try
            {

                String logDetail = "Accrued Vs Reaalised comparision Combparision from Details. Reporting StartDate:" + tdStartdate.ToString("dd/MM/yyyy") + " EndDate:" + tdEnddate.ToString("dd/MM/yyyy");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Accrued Vs Reaalised Comparison Report", logDetail, 1688, "", "", "", 0, true, 1);

                Int32 OrderRealizedCompareFlag = new dalLDClassLibrary(CurrUserObj).getCCLPosting() == 1 ? 2 : 1;

                ALLrecords = lcaccr.Accruedrealized(
                                                        tnEntireexchange,
                                                        tcExchangecode,
                                                        tnEntirebooktype,
                                                        tcBooktypecode,
                                                        tnStartvallan,
                                                        tnEndvallan,
                                                        tdStartdate,
                                                        tdEnddate,
                                                        tcDatacriteria,
                                                        tcExchangeoperation,
                                                        gLd,
                                                        OrderRealizedCompareFlag
                                                    );

                p_Error = gLd.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                    throw new Exception(p_Error);

                if (ALLrecords.Rows.Count <= 0)
                    throw new Exception("No Data Found.");

                String lcPdfGuid = "AccrRealComparision_" + Guid.NewGuid().ToString();
                String lcFilePath = bllBase.getDownloadPath();

                ALLrecords.TableName = "AccrRealComparision";
                ALLrecords.WriteXml(lcFilePath + lcPdfGuid + ".xml", XmlWriteMode.WriteSchema);

                return ALLrecords;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message.Substring(3).ToString());
            }
            finally
            {
                DBConnection.Kill(gLd);
                ((BllDisposable)lcaccr).Dispose();
                lcaccr = null;
            }
        }
    }
}
