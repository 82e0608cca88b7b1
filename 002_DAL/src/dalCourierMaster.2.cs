using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using System.Diagnostics;


namespace DAL
{
    /// <summary>
    /// dalCourierMaster contains all the data function regarding Courier.
    /// </summary>
    public partial class dalCourierMaster: DalDispose
    {
        #region Private Property
        //Resource Declartion
        Database _db;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Model.modUser CurrUserObj { get; set; }

        private string CFirmNumber;

        ldclasslibrary _ObjLib = null;
        #endregion

        #region constructors

        /// <summary>
        /// dalCourierMaster()
        /// </summary>
        public dalCourierMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            // Each instance works on the database chosen for the user passed in. Every read below
            // also filters on that user's firm number.
            _db = DBHelper.GetDatabase(CurrUserObj);
            _ObjLib = new ldclasslibrary();
        }
        #endregion


        #region Methods


        /// <summary>
        /// Get Courier Record
        /// </summary>
        public DataSet GetCourierMaster(int? vRecordnumber, bool AllRecords, out int Count)
        {
            DataSet _ds = new DataSet();
            DbCommand _dbCmd = null;
            string _Q = string.Empty;
            try
            {
                // An out parameter must be set before the method returns. Setting it first inside
                // the try is enough, because with no catch a failure leaves by exception.
                Count = 0;
                // AllRecords returns every courier of the firm. Otherwise a null vRecordnumber
                // returns at most one row, and a value returns the row whose nreferencenumber
                // equals it.
                if (AllRecords == true)
                {
                    _Q = "select rcfirmnumber ";
                    _Q = _Q + "      ,main00.CFIRMNUMBER";
                    _Q = _Q + "      ,main00.CFINANCIALYEAR";
                    _Q = _Q + "      ,main00.CCODE";
                    _Q = _Q + "      ,main00.CNAME";
                    _Q = _Q + "      ,main00.CADDRESS1";
                    _Q = _Q + "      ,main00.CADDRESS2";
                    _Q = _Q + "      ,main00.CADDRESS3";
                    _Q = _Q + "      ,main00.CCITY";
                    _Q = _Q + "      ,main00.NPINCODE";
                    _Q = _Q + "      ,main00.CSTATE";
                    _Q = _Q + "      ,main00.CCOUNTRY";
                    _Q = _Q + "      ,main00.NREFERENCENUMBER";
                    _Q = _Q + "      ,main00.DMODIFIED";
                    _Q = _Q + "      ,main00.CCREATEDBY";
                    _Q = _Q + " From Tcourierinstitutions main00";
                    // The base filter uses firmnumber, while the condition handed to QueryCreator
                    // uses main00.CFIRMNUMBER. Both are built from the same user value.
                    _Q = _Q + " where firmnumber=" + CurrUserObj.FirmNumber + "";
                    
                    _Q = DBHelper.QueryCreator(_Q, " and main00.CFIRMNUMBER =" + CurrUserObj.FirmNumber + "");
                }
                else
                {
                    
                    _Q= "select rcfirmnumber ";
                    _Q = _Q + "      ,main00.CFIRMNUMBER";
                    _Q = _Q + "      ,main00.CFINANCIALYEAR";
                    _Q = _Q + "      ,main00.CCODE";
                    _Q = _Q + "      ,main00.CNAME";
                    _Q = _Q + "      ,main00.CADDRESS1";
                    _Q = _Q + "      ,main00.CADDRESS2";
                    _Q = _Q + "      ,main00.CADDRESS3";
                    _Q = _Q + "      ,main00.CCITY";
                    _Q = _Q + "      ,main00.NPINCODE";
                    _Q = _Q + "      ,main00.CSTATE";
                    _Q = _Q + "      ,main00.CCOUNTRY";
                    _Q = _Q + "      ,main00.NREFERENCENUMBER";
                    _Q = _Q + "      ,main00.DMODIFIED";
                    _Q = _Q + "      ,main00.CCREATEDBY";
                    
                    _Q = _Q + " From Tcourierinstitutions main00";
                    
                    if (vRecordnumber == null)
                    {
                        _Q = _Q + " where firmnumber=" + CurrUserObj.FirmNumber + "";
                        // AllRecords is always false in this branch, so one row at most comes
                        // back, in no fixed order.
                        if (AllRecords == false) { _Q += " and rownum <= 1"; }
                        _Q = DBHelper.QueryCreator(_Q, " and main00.CFIRMNUMBER =" + CurrUserObj.FirmNumber + "");
                    }
                    else
                    {
                        // This lookup by reference number is not passed through QueryCreator,
                        // unlike the other two paths.
                        _Q = _Q + " where firmnumber=" + CurrUserObj.FirmNumber + " and nreferencenumber =" + vRecordnumber;
                    }
                }
                _dbCmd   = _db.GetSqlStringCommand(_Q);
                DBHelper.AddCursor(ref _dbCmd, "RefCursor");
                DBHelper.AddCursor(ref _dbCmd, "ErrCursor");
                _ds = _db.ExecuteDataSet(_dbCmd);
            }
            finally
            {
                if (null != _dbCmd) _dbCmd.Dispose();
            }
            return _ds;

        }


        /// <summary>
        /// To Update Courier record set the details properties and then call this method 
        /// </summary>
        public string SetCourierMaster(Model.getCourierMaster vCourierParam, string UserAction)
        {
            // History is written before the procedure, so a failed change can still be logged. If
            // writing history throws, no procedure runs and that message is returned.
            String _Error = null;
            DbCommand _dbCmd = null;
            try
            {
                String Parm = "Code: " + vCourierParam.CCODE + "->" + UserAction;
                string vdocno = "";
                int screenname = 1546;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(vdocno, Parm, screenname, "", "", "", 0, true);
                // "Save" and "INSERT" both go to stp_addcourier. The entry type sent is only the
                // first character, so "Save" gives "S" and "INSERT" gives "I".
                if (UserAction == "Save" || UserAction == "INSERT")
                {
                    _dbCmd   = _db.GetStoredProcCommand("stp_addcourier");
                    // Firm and year for writes come from vCourierParam, not from CurrUserObj as in
                    // the reads.
                    _db.AddInParameter(_dbCmd, "par_firmnumber", DbType.String, vCourierParam.CFIRMNUMBER);
                    _db.AddInParameter(_dbCmd, "par_FINANCIALYEAR", DbType.String, vCourierParam.CFINANCIALYEAR);
                    _db.AddInParameter(_dbCmd, "par_ccode", DbType.String, vCourierParam.CCODE);
                    _db.AddInParameter(_dbCmd, "par_cname", DbType.String, vCourierParam.CNAME);
                    _db.AddInParameter(_dbCmd, "par_caddress1", DbType.String, vCourierParam.CADDRESS1);
                    _db.AddInParameter(_dbCmd, "par_caddress2", DbType.String, vCourierParam.CADDRESS2);
                    _db.AddInParameter(_dbCmd, "par_caddress3", DbType.String, vCourierParam.CADDRESS3);
                    _db.AddInParameter(_dbCmd, "par_ccity", DbType.String, vCourierParam.CCITY);
                    _db.AddInParameter(_dbCmd, "par_npincode", DbType.String, vCourierParam.NPINCODE);
                    _db.AddInParameter(_dbCmd, "par_cstate", DbType.String, vCourierParam.CSTATE);
                    _db.AddInParameter(_dbCmd, "par_ccountry", DbType.String, vCourierParam.CCOUNTRY);
                    _db.AddInParameter(_dbCmd, "par_entrytype", DbType.String, UserAction.Substring(0, 1));
                }
                else if (UserAction == "Delete")
                {
                    // A delete identifies the courier by firm, financial year and code only.
                    _dbCmd   = _db.GetStoredProcCommand("stp_deletecourier");
                    _db.AddInParameter(_dbCmd, "par_firmnumber", DbType.String, vCourierParam.CFIRMNUMBER);
                    _db.AddInParameter(_dbCmd, "par_FINANCIALYEAR", DbType.String, vCourierParam.CFINANCIALYEAR);
                    _db.AddInParameter(_dbCmd, "par_CCODE", DbType.String, vCourierParam.CCODE);
                }
                // For any UserAction other than Save, INSERT or Delete, no command has been built
                // at this point.
                _db.ExecuteNonQuery(_dbCmd);
                // Success also returns a non-null string, unlike SetCorporateELTALIODealer. Callers
                // cannot tell success from failure by checking for null.
                _Error = "Courier master updation success using " + UserAction + " ?";
            }
            catch (Exception Ex)
            {
                _Error = Ex.Message;
            }
            finally
            {
                if (null != _dbCmd)
                {
                    _dbCmd.Dispose();
                }
            }
            return _Error;
        }

        #endregion
    }
}
