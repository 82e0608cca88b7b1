/*
 * Produces duplicate e-mail and mobile reports, an HRRT register and two HRRT lien file exports by
 * passing the shared ldclasslibrary instance to external report libraries. Every method follows
 * the same order. It writes an option-history entry, except getomnyfileexp, which writes none. It
 * then sets the connection up again with DBConnection.Initconnection and runs the library call.
 * Any error text in gcErrormessage becomes an exception, and finally ldcomm is passed to
 * DBConnection.Kill.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Data.SqlClient;
using Ldcommon;
using Model;
using System.Data.OleDb;
using Sydalia;



namespace DAL
{
    public partial class DALDuplicateEntryReports
    {
        Ldcommon.ldclasslibrary ldcomm = null;
        Model.modUser currUser = null;


        public DALDuplicateEntryReports(Model.modUser currUser)
        {
            ldcomm = new Ldcommon.ldclasslibrary();
            this.currUser = currUser;
            string cnstr = DBConnection.Initconnection(currUser, ldcomm);
        }

        //Duplicate EMail
        public DataTable getDuplicateEmail(string tcFirmfilter, int tnEntireFirm)
        {
            DataTable ad = new DataTable();
            try
            {
                string strquery = "Prancer";
                // History is written before the report runs, so the request is logged even when
                // the report then fails.
                new dalLDClassLibrary(currUser).OptionHistory("Prancer", strquery, 2080, "", "", "", 0, true);

                // Set up again on every call because the finally block of each method here passes
                // ldcomm to Kill.
                string cnstr = DBConnection.Initconnection(this.currUser, ldcomm);
                 

                Ldcommon.ldclasslibrary addon = new Ldcommon.ldclasslibrary();
                duplicatedetails.duplicate dup = new duplicatedetails.duplicate();
                ad = dup.getDuplicateemail(tcFirmfilter, tnEntireFirm, ldcomm);
                cnstr = ldcomm.gcErrormessage;
                // The library signals failure through gcErrormessage rather than by throwing, so
                // the text must be checked after the call.
                if (ErrorHelper.HasError(cnstr)) throw new System.Exception(cnstr);


            }
            catch (Exception ex)
            {
                // Rethrown as a plain Exception carrying only the message; the finally block still
                // passes ldcomm to Kill.
                throw new System.Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldcomm);
            }
            return ad;
        }

        //Duplicate Mobile
        public DataTable getDuplicateMobile(string tcFirmfilter, int tnEntireFirm)
        {
            DataTable ad = new DataTable();
            try
            {
                string strquery = "Komets";
                // Same flow as getDuplicateEmail, with option code 2079 and getDuplicatemobile as
                // the report call.
                new dalLDClassLibrary(currUser).OptionHistory("Komets", strquery, 2079, "", "", "", 0, true);

                string cnstr = DBConnection.Initconnection(this.currUser, ldcomm);
                Ldcommon.ldclasslibrary addon = new Ldcommon.ldclasslibrary();
                duplicatedetails.duplicate dup = new duplicatedetails.duplicate();
                ad = dup.getDuplicatemobile(tcFirmfilter, tnEntireFirm, ldcomm);
                cnstr = ldcomm.gcErrormessage;
                if (ErrorHelper.HasError(cnstr)) throw new System.Exception(cnstr);

 
            }



            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldcomm);
            }
            return ad;
        }

        public DataTable getHRRTReport(DateTime tdStartdate, DateTime tdEnddate)
        {
            DataTable ad = new DataTable();
            try
            {
                // The history text records the start and end dates in dd/MM/yyyy form.
                string strquery = "Sydalia  Sydalia.FirmNo=  ; STDATE= " + tdStartdate.ToString("dd/MM/yyyy") + " ;END DATE = " + tdEnddate.ToString("dd/MM/yyyy") + " ";
                new dalLDClassLibrary(currUser).OptionHistory("Sydalia", strquery, 2685, "", "", "", 0, true);

                string cnstr = string.Empty;
                cnstr = DBConnection.Initconnection(this.currUser, ldcomm);


                Sydalia.utinew utiparty = new utinew();
                ad = utiparty.getHrrtRegister(ldcomm, tdStartdate, tdEnddate);

                cnstr = ldcomm.gcErrormessage;

                if (ErrorHelper.HasError(cnstr))
                {
                    throw new System.Exception(cnstr);
                }
            }



            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldcomm);
            }
            return ad;
        }

        //HRRT ASIAN File Export
        public DataTable getAFLFileExport(DateTime tdTransactionDate, DateTime tdFinancialDate, string tcFilepath,string tcSegmenttype,
            out string tcOutputfile)
        {
            DataTable ad = new DataTable();
            try
            {
                // The history text holds the transaction date and segment type, but not the
                // financial date or file path.
                string strquery = "helios Asian.Firm=;Dtdate=" + tdTransactionDate.ToString("dd/MM/yyyy") + "  and Segment= " + tcSegmenttype + " ";
                new dalLDClassLibrary(currUser).OptionHistory("Sydalia-File Export", strquery, 2554, "", "", "", 0, true);
                string cnstr = DBConnection.Initconnection(this.currUser, ldcomm);


                Prisavex.Dravano lien = new Prisavex.Dravano();
                // tcOutputfile is assigned only by this call. Any failure ends the method by
                // throwing, so the caller never reads it unassigned.
                ad = lien.getHrrtLienfile(ldcomm, tdTransactionDate, tdFinancialDate, tcFilepath, out tcOutputfile, tcSegmenttype);

                cnstr = ldcomm.gcErrormessage;
                if (ErrorHelper.HasError(cnstr)) throw new System.Exception(cnstr);


            }



            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }

            finally
            {
                DBConnection.Kill(ldcomm);
            }
            return ad;
        }

        /// <summary>
        /// Same export flow as getAFLFileExport, but through nowprideren.now_prideren_ctclexport,
        /// and no option-history entry is written.
        /// </summary>
        public DataTable getomnyfileexp(DateTime tdTransactionDate, DateTime tdFinancialDate, string tcFilepath, string tcSegmenttype,
            out string tcOutputfile)
        {
            DataTable ad = new DataTable();
            try
            {
                string cur = DBConnection.Initconnection(this.currUser, ldcomm);

                nowprideren.now_prideren_ctclexport lien = new nowprideren.now_prideren_ctclexport();
                ad = lien.getHrrtLienfile(ldcomm, tdTransactionDate, tdFinancialDate, tcFilepath, out tcOutputfile, tcSegmenttype);

                cur = ldcomm.gcErrormessage;
                if (ErrorHelper.HasError(cur)) throw new System.Exception(cur);


            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }

            finally
            {
                DBConnection.Kill(ldcomm);
            }
            return ad;
        }
    }
}
