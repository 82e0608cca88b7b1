/*
 * Runs an accrued-versus-realized comparison for a date range and exchange, book-type and range
 * filters, and saves the result with its schema as an XML file in the download folder. The
 * constructor opens the connection held in `lib`, which `getAccruedrealized` passes into the
 * comparison and closes in its finally block. Errors reported through `lib.gcErrormessage` are
 * raised as exceptions, and an empty result raises "No Records to Export".
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Odbc;
using Model;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
  public  partial class dalAccuredBrok
    {
        #region Private Values
        /// <summary>
        /// Obtained from DBHelper.GetDatabase for the current user in the constructor.
        /// </summary>
        private Database LdCommandObj;        
        private modUser currUserObj;
        /// <summary>
        /// Connection-holding library object, opened by DBConnection.Initconnection in the
        /// constructor and passed by reference into the comparison call.
        /// </summary>
        private ldclasslibrary lib = null;
        #endregion

        /// <summary>
        /// The user is stored before GetDatabase runs because GetDatabase reads it back through the
        /// CurrUserObj property.
        /// </summary>
        public dalAccuredBrok(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;

            

            LdCommandObj = DBHelper.GetDatabase (CurrUserObj);
            lib = new ldclasslibrary();
            string Err = DBConnection.Initconnection(CurrUserObj, lib,"");
        }

        #region Public Properties

        public modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }

        #endregion

        /// <summary>
        /// Returns the comparison table and also writes it to disk, so a call that returns normally
        /// has always created the file; p_Error receives the library's error text.
        /// </summary>
        public DataTable getAccruedrealized(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartvallan, int tnEndvallan,DateTime tdStartdate, DateTime tdEnddate, string tcDatacriteria, string tcExchangeoperation, int tnDifference, ref string p_Error)
        {
            DataTable lcTable = new DataTable();

            try
            {
               // Activity text holds both dates in dd-MMM-yyyy form and is logged under program id
               // 1688 before any work starts.
               string lcs = "Start-" + tdStartdate.ToString("dd-MMM-yyyy") + " End-" + tdEnddate.ToString("dd-MMM-yyyy") + "";

               dalLDClassLibrary dObj = new dalLDClassLibrary(CurrUserObj);
                       dObj.OptionHistory("ACTIVITY", lcs, 1688, "Finish", string.Empty, "", 0, true);

                    int lnPosingType;
                // An Entire CCL posting basis selects the Single posting type; every other basis
                // selects Multiple.
                int pn_CCLPosingbasis = new dalLDClassLibrary(CurrUserObj).getCCLPosting();
                if (pn_CCLPosingbasis == (int)Statics.CCLPosingbasis.Entire)
                    lnPosingType = (int)Statics.Posingtype.Single;
                else
                    lnPosingType = (int)Statics.Posingtype.Multiple;
                    


                Accruedrealizedcomparision.Accrrealcompare Accrobj = new Accruedrealizedcomparision.Accrrealcompare();

                lcTable = Accrobj.Accruedrealized(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartvallan, tnEndvallan, tdStartdate, tdEnddate, tcDatacriteria, tcExchangeoperation,lib,lnPosingType);

                p_Error = lib.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                    throw new Exception(p_Error);
                
                // This exact message is matched in the catch block and passed on unchanged.
                if (lcTable.Rows.Count <= 0)
                        throw new Exception("No Records to Export");    
                
                // The GUID suffix gives each export its own file name, so repeated exports do not
                // overwrite one another; the path is joined by plain concatenation.
                String filename = "Accrrealdata" + System.Guid.NewGuid().ToString();
                String DownloadPath = bllBase.getDownloadPath();

                lcTable.TableName = "AccrualData";
                // WriteXml on a DataTable needs a table name, hence the line above; WriteSchema
                // stores column types so the file can be read back as a typed table.
                lcTable.WriteXml(DownloadPath + filename + ".xml",XmlWriteMode.WriteSchema);            

            }
            catch (Exception ex)
            {
                // Drops the first three characters of the message. The empty-result message and
                // any message shorter than three characters are passed on whole.
                if (ex.Message == "No Records to Export" || ex.Message.Length < 3)
                    throw new Exception(ex.Message);
                throw new Exception(ex.Message.Substring(3).ToString());
            }
            finally
            {
                // Runs on success and on failure, so the connection opened in the constructor is
                // closed after every call.
                DBConnection.Kill(lib);
            }

            return lcTable;
        }   
    }

}
