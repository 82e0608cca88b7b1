/*
 * Wraps the Manualdemat dematdetails routines for the manual demat screens. Each public method
 * writes an option-history remark through dalLDClassLibrary and calls one dematdetails method with
 * the shared _LdLibrary. It then turns a message in _LdLibrary.gcErrormessage into an exception;
 * setDemattradesfordelete returns that message instead. The constructor sets up the connection on
 * _LdLibrary. Every method except setPhysicaltradesfordelete calls DBConnection.Kill on it in
 * finally, and none sets it up again. Each method creates its own dematdetails object, and all but
 * setDemattradesfordelete dispose it in finally.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data;

using Ldcommon;
using Manualdemat;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
namespace DAL
{
   /// <summary>
   /// Derives from DalDispose and calls its parameterless constructor before the connection setup
   /// below.
   /// </summary>
   public class dalDematShInOutward:DalDispose
    {
        private Database _Database;


        private Model.modUser _CurrUserObj;
        /// <summary>
        /// Holds the connection set up by the constructor and the gcErrormessage text that every
        /// method checks after its dematdetails call.
        /// </summary>
        private ldclasslibrary _LdLibrary = null;
        private DbCommand _DbCommand = null;
        public dalDematShInOutward(Model.modUser vCurrUserObj)
            : base()
        {
            _LdLibrary = new ldclasslibrary();
            // Assigned through the private property, which stores it in _CurrUserObj. Each
            // dalLDClassLibrary later created uses this user.
            CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(CurrUserObj, _LdLibrary, "");
            _Database = DBHelper.GetDatabase(CurrUserObj);
        }


        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }

            set { _CurrUserObj = value; }


        }

        /// <summary>
        /// The history remark is written before the try block, so it is recorded even when the
        /// fetch fails. finally always kills the connection and disposes the dematdetails object,
        /// whether the method returns or throws.
        /// </summary>
        public DataTable getClientlisttable(int clientcodeAngle,int tnDatasessionid, string tcDbfalias,string tcOrdercriteria,string tcCashstring,string tcFostring, string tcBackend, string tcMainString = "")
        {
            string OptionTypeRemark = "Get Client list dt in Manual Demat";
            short OptionTypeid = 815;
            dalLDClassLibrary dalcls = new dalLDClassLibrary(CurrUserObj);
            dalcls.OptionHistory("", OptionTypeRemark, OptionTypeid, "");
            dematdetails Getdematdetailsobj = new dematdetails();
            DataTable ResultDataTable = new DataTable();
            string strmessage = string.Empty;
            try
            {
                // A blank tcFostring is replaced by tcCashstring, so both positions get the cash
                // string.
                ResultDataTable = Getdematdetailsobj.getClientlisttable(clientcodeAngle,
                    tnDatasessionid,
               tcDbfalias,
               tcOrdercriteria,
               tcCashstring,
                string.IsNullOrWhiteSpace(tcFostring) ? tcCashstring : tcFostring,
                tcBackend,_LdLibrary, tcMainString) ;
                strmessage = _LdLibrary.gcErrormessage;
                if (ErrorHelper.HasError(strmessage))
                {
                    throw new Exception(strmessage);
                }
                return ResultDataTable;
            }
            finally
            {
                DBConnection.Kill(_LdLibrary);
                Getdematdetailsobj.Dispose();
                Getdematdetailsobj = null;
            }
            
        }
        /// <summary>
        /// Matches Option against literal texts. "Change From Pool Account to Pool Account" uses
        /// the full filter set and logs 815. Any other text reads pool-to-pool transfers, and
        /// "Angle Shares" logs 826 and "DEMAT DELETION" logs 856. Unmatched text logs an empty
        /// remark with id 0.
        /// </summary>
        public DataTable getDemattradesfordelete(int tnAngleselection ,string tcDematsettlementfilter,DateTime tdStartdate,DateTime tdEnddate,
            string tcClientfilter,string tcScripfilter,string tcMethod,string tcTrantype,string tcDepository,string Option)
        {
            dematdetails Getdematdetailsobj = new dematdetails();
            try
            {
                string Remarks = string.Empty;
                string strmessage = string.Empty;
                DataTable dttdemattradelist = new DataTable();
                short OptionTypeid = 0;
                if (Option.Equals("Change From Pool Account to Pool Account"))
                {
                    dttdemattradelist = Getdematdetailsobj.getDemattradesfordelete(tnAngleselection, tcDematsettlementfilter, _LdLibrary, tdStartdate, tdEnddate, tcClientfilter, tcScripfilter, tcMethod, tcTrantype, tcDepository);
                    // Client "C1" and blank scrip add " CLIENT C1" after the dd-MM-yyyy date. A
                    // scrip "S1" is appended as "ForS1", with no space.
                    Remarks = "Get pool to pool shares TO lISTVIEW in Manual demat "+"-"+ tdStartdate.ToString("dd-MM-yyyy") + (string.IsNullOrWhiteSpace(tcClientfilter) ? "" : " CLIENT " + tcClientfilter) +
                        (string.IsNullOrWhiteSpace(tcScripfilter) ? "" : "For" + tcScripfilter);
                    OptionTypeid = 815;
                }
                else
                {
                    dttdemattradelist = Getdematdetailsobj.getPooltoPoolTransfer(tnAngleselection, tcDematsettlementfilter, _LdLibrary, tdStartdate, tdEnddate, tcClientfilter, tcScripfilter);
                    if (Option.Equals("Angle Shares"))
                    {
                        Remarks = "Get Angle Shares for delete in Manual demat" + tdStartdate.ToString("dd-MM-yyyy") + (string.IsNullOrWhiteSpace(tcClientfilter) ? "" : " CLIENT " + tcClientfilter) +
                        (string.IsNullOrWhiteSpace(tcScripfilter) ? "" : "For" + tcScripfilter);
                        OptionTypeid = 826;
                    }
                    else if (Option.Equals("DEMAT DELETION"))
                    {
                        Remarks = "Get receipt and delivery trades for delete in Manual demat" + tdStartdate.ToString("dd-MM-yyyy") + (string.IsNullOrWhiteSpace(tcClientfilter) ? "" : " CLIENT " + tcClientfilter) +
                        (string.IsNullOrWhiteSpace(tcScripfilter) ? "" : "For" + tcScripfilter);
                        OptionTypeid = 856;
                    }
                }
               
                string OptionTypeRemark = Remarks;
                dalLDClassLibrary dalcls = new dalLDClassLibrary(CurrUserObj);
                // Logging runs after the fetch, and the gcErrormessage check follows it.
                dalcls.OptionHistory("", OptionTypeRemark, OptionTypeid, "");
                strmessage = _LdLibrary.gcErrormessage;
                if (ErrorHelper.HasError(strmessage))
                {
                    throw new Exception(strmessage);
                }
                return dttdemattradelist;
            }
            finally
            {
                DBConnection.Kill(_LdLibrary);
                Getdematdetailsobj.Dispose();
                Getdematdetailsobj = null;
            }
        }
        /// <summary>
        /// Logs before the save, so the remark exists even if the save fails. Only tcXmlFilename
        /// and tdExecutiondate reach dematdetails. "DEMAT DELETION" logs 856 and "Angle Shares"
        /// logs 826. Any other type leaves an empty prefix with id 0.
        /// </summary>
        public  string SavePooltoPooltransfer(
           string tcXmlFilename
          , DateTime tdExecutiondate
          , DateTime tdTransactionDate
          , string tcClientCode
          , string tcScripCode
            , string tcOptionType)
        {
            string result = string.Empty;
            string Remarks = string.Empty;
            int OptionTypeid = 0;
           if (tcOptionType == "DEMAT DELETION")
            {
                OptionTypeid = 856;
                Remarks = "Del Pool Transfer in Manual demat - "+ "Save -" + "-";
            }
            else if (tcOptionType == "Angle Shares")
            {
                OptionTypeid = 826;
                Remarks = "Del Angle Transfer in Manual demat " + "-" + "Save -" + "-";
            }
            // The date shown after "Execution Date" is tdTransactionDate, not tdExecutiondate. For
            // the deletion type the remark reads "Del Pool Transfer in Manual demat - Save ---
            // Execution Date -" plus the date, then " CLIENT C1" or " SCRIP S1" when given.
            Remarks = Remarks + "- Execution Date -" + tdTransactionDate.ToString("dd-MM-yyyy")+(string.IsNullOrWhiteSpace(tcClientCode) ? "" : " CLIENT " + tcClientCode) 
                + (string.IsNullOrWhiteSpace(tcScripCode) ? "" : " SCRIP " + tcScripCode);
            dalLDClassLibrary dalcls = new dalLDClassLibrary(CurrUserObj);
            dalcls.OptionHistory("", Remarks, OptionTypeid, "");
            dematdetails Savedetailsobj = new dematdetails();
            try
            {
                result = Savedetailsobj.SavePooltoPooltransfer(_LdLibrary,
          tcXmlFilename
          , tdExecutiondate
          );
                string strmessage = _LdLibrary.gcErrormessage;
                if (ErrorHelper.HasError(strmessage))
                {
                    throw new Exception(strmessage);
                }
            }
            finally
            {
                DBConnection.Kill(_LdLibrary);
                Savedetailsobj.Dispose();
                Savedetailsobj = null;
            }
            return result;
        }
        /// <summary>
        /// Before touching the file, checks that a download-path row exists for the user's branch
        /// and the DP id pair in GlobalVariables. It returns gcErrormessage, or the delete result
        /// as "True"/"False" when that message is "1".
        /// </summary>
        public string setDemattradesfordelete(string tcTradexmlfile, DateTime tdTransactionDate, string tcClientCode, string tcScripCode)
        {
            dematdetails Savedetailsobj = new dematdetails();
            try
            {
                DataTable DttDPID = new DataTable();
                string DpIdNumber = GlobalVariables.gcDADematIDnumber;
                string DpIDName = GlobalVariables.gcDADematIdname;
                string strmessage = string.Empty;
                string Remarks = string.Empty;
                DataTable DtDownloadpath = new DataTable();
                StringBuilder SQLBuilder = new StringBuilder();
                SQLBuilder.Append("SELECT CXFTPPATH FROM CXF_PARAMETERS WHERE (CXFTYPECODE = 'REVBKP' AND Petag = 'DOWNLOADPATH') ");
                // Quotes in the user name are doubled so the name stays one SQL literal. Case is
                // ignored through UPPER on both sides.
                SQLBuilder.Append(string.Format("AND UPPER(CXFFAPIECODE) IN('BSENSE','NSENSE') AND UPPER(CXFBRANCHCODE) = UPPER('{0}')", (CurrUserObj.UserName ?? string.Empty).Replace("'", "''")));
                SQLBuilder.Append(string.Format("AND UPPER(CXFTPPASSWORD)=UPPER('{0}') AND UPPER(CXFSECGRPCODE)=UPPER('{1}')", DpIdNumber, DpIDName));
                DataTable DtPath = new dalLDClassLibrary(CurrUserObj).LD_DataTable(SQLBuilder.ToString(), true);
                strmessage = _LdLibrary.gcErrormessage;
                if (ErrorHelper.HasError(strmessage))
                {
                    throw new Exception(strmessage);
                }

                // Only the presence of a row is checked. The path used for the file comes from
                // bllBase.getDownloadPath below.
                if (DtPath == null || DtPath.Rows.Count == 0)
                {
                    Remarks = "DOWNLOADPATH is not configured for  " + "BSENSE or NSENSE" + " and Dp id '" + DpIdNumber + "'";
                    throw new Exception(Remarks);
                }
                var downloadpath = bllBase.getDownloadPath();
                string OptionTypeRemark = "Get trans to del in Manual demat " + "- Execution Date -" + tdTransactionDate.ToString("dd-MM-yyyy")
                    + (string.IsNullOrWhiteSpace(tcClientCode) ? "" : " CLIENT " + tcClientCode) + (string.IsNullOrWhiteSpace(tcScripCode) ? "" : " SCRIP " + tcScripCode);
                short OptionTypeid = 815;
                dalLDClassLibrary dalcls = new dalLDClassLibrary(CurrUserObj);
                dalcls.OptionHistory("", OptionTypeRemark, OptionTypeid, "");
                // The path and file name are concatenated as they are, with no separator inserted
                // between them.
                bool Status = Savedetailsobj.setDemattradesfordelete(downloadpath + tcTradexmlfile, _LdLibrary);
                strmessage = _LdLibrary.gcErrormessage;
                // Only the exact text "1" is replaced by the boolean result. Any other message is
                // returned to the caller as it stands.
                if (strmessage.Equals("1"))
                    strmessage = Status.ToString();
                return strmessage;
            }
            finally
            {
                DBConnection.Kill(_LdLibrary);
            }
        }
        /// <summary>
        /// Logs option 127 with the full filter range and passes 41 as the first argument to
        /// getPhysicalsharesfordelete. An empty result becomes the error "No Record(s)". finally
        /// kills the connection and disposes the dematdetails object.
        /// </summary>
        public DataTable getPhysicalSharesForDelete(string tcPhysicalsettlementfilter, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcScripfilter)
        {
            DataTable Dttdemphysicalsharelist = new DataTable();
            dematdetails  Getdematdetailsobj = new dematdetails();
            try
            {
                string strmessage = string.Empty;
                var Source=41;
                string Remarks = string.Empty;
                // Blank filters still appear as empty brackets: "Get Physical dt to del  for a to
                // b CLIENT [] SCRIP []".
                Remarks = "Get Physical dt to del " + " for " + tdStartdate.ToString("dd-MM-yyyy") + " to " + tdEnddate.ToString("dd-MM-yyyy")
                    + " CLIENT [" + tcClientfilter + "] SCRIP [" + tcScripfilter + "]";
                string OptionTypeRemark = Remarks;
                short OptionTypeid =127;
                dalLDClassLibrary dalcls = new dalLDClassLibrary(CurrUserObj);
                dalcls.OptionHistory("", OptionTypeRemark, OptionTypeid, "");
                Dttdemphysicalsharelist = Getdematdetailsobj.getPhysicalsharesfordelete(Source,tcPhysicalsettlementfilter, _LdLibrary, tdStartdate, tdEnddate, tcClientfilter, tcScripfilter);
                strmessage = _LdLibrary.gcErrormessage;
                if (ErrorHelper.HasError(strmessage))
                {
                    throw new Exception(strmessage);
                }

                if (Dttdemphysicalsharelist.Rows.Count == 0||Dttdemphysicalsharelist==null)
                {
                    strmessage="No Record(s)";
                    throw new Exception(strmessage);
                }
                return Dttdemphysicalsharelist;
            }
            catch (Exception Ex)
            {
                // Any exception, including "No Record(s)", is replaced by a plain Exception
                // carrying only its message.
                throw new Exception(Ex.Message.ToString());
            }
            finally
            {
                DBConnection.Kill(_LdLibrary);
                Getdematdetailsobj.Dispose();
                Getdematdetailsobj = null;
            }
        }
        /// <summary>
        /// Logs option 127 first and passes tcTradexmlfile with no download path in front. This is
        /// the one method that disposes its dematdetails object without calling DBConnection.Kill.
        /// </summary>
        public bool setPhysicaltradesfordelete(string tcTradexmlfile, DateTime  tdTransactionDate, string tcClientCode, string tcScripCode)
        {
            bool Status = false;
            dematdetails Savedetailsobj = new dematdetails();
            try
            {
                string Remarks = string.Empty;

                Remarks = "Get Physical trans to del " + "- Execution Date -" + tdTransactionDate.ToString("dd-MM-yyyy") + (string.IsNullOrWhiteSpace(tcClientCode) ? "" : " CLIENT " + tcClientCode) + (string.IsNullOrWhiteSpace(tcScripCode) ? "" : " SCRIP " + tcScripCode);
                dalLDClassLibrary dalcls = new dalLDClassLibrary(CurrUserObj);
                dalcls.OptionHistory("", Remarks, 127, "");
                Status = Savedetailsobj.setPhysicaltradesfordelete(tcTradexmlfile, _LdLibrary);
                string strmessage = _LdLibrary.gcErrormessage;
                if (ErrorHelper.HasError(strmessage))
                {
                    throw new Exception(strmessage);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Savedetailsobj.Dispose();
                Savedetailsobj = null;
            }
            return Status;
        }

    }
   
}
