/*
 * Looks up active vmst accounts, joined to their clientfeature rows, for voucher entry and for
 * cash/bank payment client search. Both lookups build one UNION ALL statement as text from the
 * access-control flag, the user's firm number and SQL fragments supplied by the caller. They run
 * it through a fresh dalLDClassLibrary built from gobjUser and turn any text left in
 * m_DALInitconnection.gcErrormessage into an exception. Every exit kills m_DALInitconnection in a
 * finally block, and Dispose does the same once, guarded by the disposed flag.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using Model;

namespace DAL
{
    public partial class dalLDClassLibrary : DalDispose
    {
        #region Account

        /// <summary>
        /// lcAccountCode is pasted inside IN ( ), so it must already be a comma-separated list of
        /// quoted codes, such as 'A1','A2'. The first half of the union applies BrRestrict and
        /// FilterCond. The second half ignores both and takes the login operator branch filter
        /// instead. Because the halves are joined with UNION ALL, an account that passes both
        /// halves comes back twice.
        /// </summary>
        public DataTable getfnVoucherClientdetl(string lcAccountCode, string BrRestrict, string FilterCond)
        {

            try
            {
                string strSQL = string.Empty;
                strSQL += "select Accode,acname,Groupac,FolioNo,Col1,Col2,Col3,Title from vmst left join clientfeature on Accode=Col2 where intactiveflag=0 ";

                // With access control on, an account survives only if nrmcocli lists it for its
                // own code, and the userid test joins the outer WHERE. The second half repeats
                // this block so both halves restrict alike.
                if (m_DALInitconnection.gnAccessControl == 1)
                {
                    strSQL += " and exists (select * from userind) ";
                    strSQL += " and vmst.accode in ";
                    strSQL += "(select clientcd from nrmcocli where clientcd = Accode) ";
                    strSQL += " and userid = '" + m_DALInitconnection.gcUserid + "'";
                }
                strSQL += " and firmnumber = '" + gobjUser.FirmNumber + "'";
                // BrRestrict and FilterCond are appended verbatim, so each must be empty or start
                // with its own AND.
                strSQL += " and accode in (" + lcAccountCode + ")" + BrRestrict + FilterCond;


                strSQL += " union all select Accode,acname,Groupac,FolioNo,Col1,Col2,Col3,Title from vmst left join clientfeature on Accode=Col2 where intactiveflag=0 ";

                if (m_DALInitconnection.gnAccessControl == 1)
                {
                    strSQL += " and exists (select * from userind) ";
                    strSQL += " and vmst.accode in ";
                    strSQL += "(select clientcd from nrmcocli where clientcd = Accode) ";
                    strSQL += " and userid = '" + m_DALInitconnection.gcUserid + "'";
                }

                strSQL += " and firmnumber ='" + gobjUser.FirmNumber + "'";
                strSQL += " and accode in (" + lcAccountCode + ") ";



                // The operator filter lands after the second half's conditions only. The ORDER BY
                // that follows then sorts the whole union by Accode.
                strSQL += new dalLDClassLibrary(gobjUser).Loginoperatorfilter("vmst.", "Branchcd", 1, true);
                strSQL += " order by Accode";


                DataTable getfnVoucherClientdetl = new dalLDClassLibrary(gobjUser).LD_DataTable(strSQL, true);
                // After the call the error text is read from m_DALInitconnection.gcErrormessage.
                // When ErrorHelper.HasError accepts it, the text is thrown as an Exception;
                // otherwise the table is returned, empty or not.
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return getfnVoucherClientdetl;
            }
            finally
            {
                // This runs after a normal return and after any exception, so the connection is
                // killed at the end of every call.
                DBConnection.Kill(m_DALInitconnection);
            }
        }


        /// <summary>
        /// A non-blank vBranchCode becomes an equality filter with its single quotes doubled: O'K
        /// gives vmst.Branchcd = 'O''K'. A blank one falls back to the login operator filter.
        /// vFilter is raw SQL appended to both halves and must begin with AND.
        /// </summary>
        public DataTable getCashBankPayClientSearchList(string vFilter, string vBranchCode)
        {

            try
            {

                string strSQL = string.Empty;
                string vOleFilter = "";

                if (!string.IsNullOrWhiteSpace(vBranchCode))
                    vBranchCode = " AND vmst.Branchcd = '" + vBranchCode.Replace("'", "''") + "'";
                else
                    vBranchCode = new dalLDClassLibrary(gobjUser).Loginoperatorfilter("vmst.", "Branchcd", 1, true);

                // The NCDEX exclusion goes into the first half only. The second half, joined by
                // UNION ALL, still returns NCDEX accounts that pass its own filters.
                if (gobjUser.OleClass == true)
                    vOleFilter = " and Groupac <> 'NCDEX' ";

                strSQL = @"select Accode, acname, Groupac, FolioNo,Col1,Col2,Col3,Title from vmst 
                        left join clientfeature on Accode = Col2 
                        where   intactiveflag = 0 ";

                if (m_DALInitconnection.gnAccessControl == 1)
                {
                    strSQL += " and exists (select * from userind) ";
                    strSQL += " and vmst.accode in ";
                    strSQL += "(select clientcd from nrmcocli where clientcd = Accode) ";
                    strSQL += " and userid = '" + m_DALInitconnection.gcUserid + "'";
                }



                strSQL += " and firmnumber = '" + gobjUser.FirmNumber + "'" + vBranchCode;
                strSQL += " " + vOleFilter + "" + vFilter + " ";

                strSQL += " UNION ALL ";
                strSQL += @"select Accode, acname, Groupac, FolioNo, Col1,Col2,Col3,Title from vmst 
                        left join clientfeature on Accode = Col2 
                        where   intactiveflag = 0 ";

                if (m_DALInitconnection.gnAccessControl == 1)
                {
                    strSQL += " and exists (select * from userind) ";
                    strSQL += " and vmst.accode in ";
                    strSQL += "(select clientcd from nrmcocli where clientcd = Accode) ";
                    strSQL += " and userid = '" + m_DALInitconnection.gcUserid + "'";
                }


                strSQL += "  and firmnumber = '" + gobjUser.FirmNumber + "'" + vBranchCode + " ";


                // vFilter closes the second half, so the ORDER BY after it sorts the combined
                // rows.
                strSQL += vFilter + " order by Accode ";


                DataTable getCashBankPayClientSearchList = new dalLDClassLibrary(gobjUser).LD_DataTable(strSQL, true);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return getCashBankPayClientSearchList;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }
        #endregion


        #region IDisposable
        /// <summary>
        /// Runs the shared cleanup with disposing true, forces two garbage collections, then tells
        /// the runtime not to run this object's finalizer.
        /// </summary>
        public void Dispose()
        {

            Dispose(true);
            GC.Collect();
            GC.Collect();
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag turns repeat calls into no-ops. With disposing false only the flag
            // is set and the managed fields are left alone.
            if (!disposed)
            {
                if (disposing)
                {
                    myRand = null;
                    DBConnection.Kill(m_DALInitconnection);
                    m_DALInitconnection = null;
                }
                disposed = true;
            }
        }
        #endregion

    }
}
