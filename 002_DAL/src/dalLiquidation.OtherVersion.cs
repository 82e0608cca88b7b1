/*
 * Supplies liquidation-letter data and manages the letter footers kept in the FORTMAIN table,
 * keyed by CLETTERNAME. The constructor prepares an Ldcommon.ldclasslibrary instance through
 * DBConnection.Initconnection. The two letter methods pass that instance to
 * dalvezo.rel.Liquidationletter and call DBConnection.Kill on it in a finally block. The footer
 * insert, update and delete commands are created on its gcConn, while lookups go through
 * dalLDClassLibrary.LD_DataTable. Writes report their outcome as status strings, and lookups throw
 * instead of returning an empty table.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.Common;
using CommonibLib.NET;
using Model;
using DAL;

using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public class dalLiquidation
    {
        /// <summary>
        /// Holds the error text last read by Liquidationletter_WPF. It lives on the instance, so it
        /// keeps its value between calls on the same object.
        /// </summary>
        private string lcError = "";
        Ldcommon.ldclasslibrary lC = null;

        /// <summary>
        /// User handed to each dalLDClassLibrary created in this class.
        /// </summary>
        modUser mUser = null;

        /// <summary>
        /// Builds the Ldcommon.ldclasslibrary instance and passes it to DBConnection.Initconnection
        /// with the user. Every later method reuses that instance instead of opening its own.
        /// </summary>
        public dalLiquidation(Model.modUser currUser)
        {
            lC = new Ldcommon.ldclasslibrary();
            mUser = currUser;
            string lcConn = DBConnection.Initconnection(currUser, lC, "");
        }

        /// <summary>
        /// Forwards the request to dalvezo.rel.Liquidationletter. tnTampleteField moves from second
        /// place to fourth, after the two strings, because that is the order rel takes.
        /// </summary>
        public System.Data.DataSet Liquidationletter(int tnAngleselection, int tnTampleteField,string tcMainstring, string tcSubstring, ref string p_Error)
        {
            try
            {
                dalvezo.rel rel = new dalvezo.rel();
                DataSet ds = rel.Liquidationletter(tnAngleselection, tcMainstring, tcSubstring, tnTampleteField, lC);
                // p_Error is a ref parameter, so the caller's variable already holds this text
                // when the exception below is thrown. A caller that catches the exception can
                // still read the message.
                p_Error = lC.gcErrormessage;

                if (ErrorHelper.HasError(p_Error))
                {
                    throw new Exception(p_Error);
                }
                return ds;

            }
            finally
            {
                // Runs on both the return path and the exception path, so DBConnection.Kill is
                // called once for every call of this method.
                DBConnection.Kill(lC);
            }
        }

        public DataSet Liquidationletter_WPF(int tnAngleselection, int tnTampleteField, string tcMainstring, string tcSubstring, out string tcXMLFileName)
        {
            try
            {
                dalLDClassLibrary dalLDobj = new dalLDClassLibrary(this.mUser);
                // Comes before the file name is set and before the query. If it throws,
                // tcXMLFileName stays unassigned and no file is written.
                dalLDobj.OptionHistory("PROGRAM_NAME", "NEW_MODE", 2037, "ERROR", "", "", 0, true);
                // The GUID is joined into the format string itself. Its default text holds only
                // hex digits and hyphens, so it cannot add a placeholder. No separator is
                // inserted: a download path of exports/ gives exports/<guid>.xml, and a path
                // without a trailing separator has the GUID glued onto its last folder name.
                tcXMLFileName = string.Format("{0}"
                    + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath());


                dalvezo.rel rel = new dalvezo.rel();
                DataSet ds = rel.Liquidationletter(tnAngleselection, tcMainstring, tcSubstring, tnTampleteField, lC);
                // Each rename looks up TableOne and then the column by name. If either is missing,
                // the indexer yields null and the assignment throws, so rel must return all
                // fifteen generic columns. The renames must come before WriteXml so that the file
                // and its schema carry the new names.
                ds.Tables["TableOne"].Columns["ColumnOne"].ColumnName = "ClientCode";
                ds.Tables["TableOne"].Columns["ColumnTwo"].ColumnName = "FNAME";
                ds.Tables["TableOne"].Columns["ColumnThree"].ColumnName = "ADDRESS1";
                ds.Tables["TableOne"].Columns["ColumnFour"].ColumnName = "ADDRESS2";
                ds.Tables["TableOne"].Columns["ColumnFive"].ColumnName = "ADDRESS3";
                ds.Tables["TableOne"].Columns["ColumnSix"].ColumnName = "CITY";
                ds.Tables["TableOne"].Columns["ColumnSeven"].ColumnName = "STATE";
                ds.Tables["TableOne"].Columns["ColumnEight"].ColumnName = "PIN";
                ds.Tables["TableOne"].Columns["ColumnNine"].ColumnName = "SUBJECTLINE";
                ds.Tables["TableOne"].Columns["ColumnTen"].ColumnName = "ISACTIVESUBJECTLINE";
                ds.Tables["TableOne"].Columns["ColumnEleven"].ColumnName = "HEADER";
                ds.Tables["TableOne"].Columns["ColumnTwelve"].ColumnName = "UNIVERSALFOOTER";
                ds.Tables["TableOne"].Columns["ColumnThirteen"].ColumnName = "ISACTIVEUNIVERSALFOOTER";
                ds.Tables["TableOne"].Columns["ColumnFourteen"].ColumnName = "FOOTER";
                ds.Tables["TableOne"].Columns["ColumnFifteen"].ColumnName = "ISACTIVEFOOTER";
                // WriteSchema puts the XSD inline ahead of the rows, so a reader can rebuild the
                // column types. The file is written before gcErrormessage is checked, so it stays
                // on disk even when the method then throws.
                ds.WriteXml(tcXMLFileName, XmlWriteMode.WriteSchema);
                lcError = lC.gcErrormessage;
                if (ErrorHelper.HasError(lcError))
                {
                    throw new Exception(lcError);
                }
                return ds;
            }
            finally
            {
                DBConnection.Kill(lC);
            }




        }


        /// <summary>
        /// Single quotes in the code are doubled before it goes into the literal, so O'Neil is
        /// matched as 'O''Neil'. A null code is treated as an empty string. CFOOTERBLOB comes back
        /// untouched, and the name and default flag pass through NVL.
        /// </summary>
        public DataTable GetFooterDetail(string lcLayoutCode)
        {

            string lcSql = string.Empty;

            lcSql = "SELECT ";
            lcSql = lcSql + "NVL(TRIM(CLETTERNAME),'') AS CLETTERNAME,";
            lcSql = lcSql + "NVL(CDEFAULT,0) as CDEFAULT,";
            lcSql = lcSql + "CFOOTERBLOB  ";
            lcSql = lcSql + "FROM fortmain WHERE CLETTERNAME='" + (lcLayoutCode ?? string.Empty).Replace("'", "''") + "'";
            dalLDClassLibrary dalLDobj = new dalLDClassLibrary(mUser);
            DataTable oDS = dalLDobj.LD_DataTable(lcSql, true);
            // A null table and a table with no rows both end in this exception, so callers never
            // receive an empty result.
            if (oDS == null || oDS.Rows.Count <= 0)
            {
                throw new Exception("No Record Found");
            }
            else
            {
                return oDS;
            }

        }

        /// <summary>
        /// Looks up the name first and inserts only when the lookup returns a table with zero rows.
        /// Any other outcome returns the already-exists message and writes nothing, so a duplicate
        /// name produces a status string rather than an exception.
        /// </summary>
        public String SaveFooterDetail(Liquidation LiquidationSC)
        {

            dalLDClassLibrary dalLDobj = new dalLDClassLibrary(mUser);
            // Runs before the lookup, so it runs even when the save ends in the duplicate message
            // or in an exception.
            dalLDobj.OptionHistory("PROGRAM_NAME", "NEW_MODE", 2038, "ERROR", "", "", 0, true);
            
            object lvCLETTERNAME = LiquidationSC.CLETTERNAME;
            String retVal_Footer = string.Empty;

            string lcSql = string.Empty;
            lcSql = "SELECT";
            lcSql = lcSql + " NVL(TRIM(CLETTERNAME),'') AS CLETTERNAME,";
            lcSql = lcSql + " NVL(CDEFAULT,0) as CDEFAULT";
            // Convert.ToString on an object returns an empty string for null, so a missing name is
            // looked up as '' instead of failing on Replace.
            lcSql = lcSql + " FROM FORTMAIN WHERE CLETTERNAME='" + Convert.ToString(lvCLETTERNAME).Replace("'", "''") + "'";
            DataTable oDS = dalLDobj.LD_DataTable(lcSql, true);
            OracleTransaction lcTrn = null;
            if (oDS != null && oDS.Rows.Count == 0)
            {
                lcSql = "";
                Byte[] lcFOOTERBLOB = LiquidationSC.CFOOTERBLOB;
                object lvCDEFAULT = LiquidationSC.CDEFAULT;

                lcSql = "INSERT INTO FORTMAIN(";
                lcSql = lcSql + " CLETTERNAME,";
                lcSql = lcSql + " CFOOTERBLOB,";
                lcSql = lcSql + " CDEFAULT";
                // The three values go in as bind variables rather than into the SQL text.
                // BindByName below matches each :name placeholder to the parameter of that name,
                // so the order of Parameters.Add does not matter.
                lcSql = lcSql + " )VALUES(:lvCLETTERNAME, :lcFOOTERBLOB, :lvCDEFAULT)";


                // The name and default flag bind as Oracle CHAR and the footer bytes as BLOB. The
                // footer array is therefore stored whole, whatever its length.
                OracleParameter lvCLETTERNAME_ = new OracleParameter("lvCLETTERNAME", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter lcFOOTERBLOB_ = new OracleParameter("lcFOOTERBLOB", OracleDbType.Blob, ParameterDirection.Input);
                OracleParameter lvCDEFAULT_ = new OracleParameter("lvCDEFAULT", OracleDbType.Char, ParameterDirection.Input);
                OracleCommand lsInsertCmd = lC.gcConn.CreateCommand();
                lcTrn = lC.gcConn.BeginTransaction();
                lsInsertCmd.BindByName = true;
                lsInsertCmd.CommandType = CommandType.Text;
                lsInsertCmd.CommandText = lcSql;
                lsInsertCmd.Parameters.Clear();
                lvCLETTERNAME_.Value = lvCLETTERNAME;
                lcFOOTERBLOB_.Value = lcFOOTERBLOB;
                lvCDEFAULT_.Value = lvCDEFAULT;
                lsInsertCmd.Parameters.Add(lvCLETTERNAME_);
                lsInsertCmd.Parameters.Add(lcFOOTERBLOB_);
                lsInsertCmd.Parameters.Add(lvCDEFAULT_);
                // If ExecuteNonQuery throws, Commit is never reached and the exception leaves the
                // method without a status message.
                lsInsertCmd.ExecuteNonQuery();
                lcTrn.Commit();
                retVal_Footer = "Letter footer saved successfully...";

            }
            else
            {
                retVal_Footer = "Letter footer already exists...";
            }
            return retVal_Footer;

        }

        /// <summary>
        /// Replaces only CFOOTERBLOB on rows whose CLETTERNAME matches, leaving CDEFAULT as it was.
        /// The footer is bound as a BLOB parameter, while the name goes into the WHERE text with
        /// its quotes doubled.
        /// </summary>
        public String UpdateFooterDetail(Liquidation LiquidationSC)
        {
            dalLDClassLibrary dalLDobj = new dalLDClassLibrary(mUser);
            dalLDobj.OptionHistory("PROGRAM_NAME", "NEW_MODE", 2038, "ERROR", "", "", 0, true);
            
            String retVal_Footer = string.Empty;

            string lcSql = string.Empty;
            object lvCLETTERNAME = LiquidationSC.CLETTERNAME;
            Byte[] lcFOOTERBLOB = LiquidationSC.CFOOTERBLOB;

            lcSql = "UPDATE FORTMAIN SET ";
            lcSql = lcSql + "CFOOTERBLOB=:lcFOOTERBLOB ";                    
            lcSql = lcSql + "WHERE CLETTERNAME = '" + Convert.ToString(lvCLETTERNAME).Replace("'", "''") + "'";

            OracleCommand lsUpdateCmd1 = null;
            OracleParameter lcFOOTERBLOB_ = new OracleParameter("lcFOOTERBLOB", OracleDbType.Blob, ParameterDirection.Input);

            OracleTransaction lcTrn = lC.gcConn.BeginTransaction();
            lsUpdateCmd1 = lC.gcConn.CreateCommand();

            lsUpdateCmd1.CommandType = CommandType.Text;
            lsUpdateCmd1.Transaction = lcTrn;
            lsUpdateCmd1.BindByName = true;

            lsUpdateCmd1.CommandText = lcSql;

            lsUpdateCmd1.Parameters.Clear();
            lcFOOTERBLOB_.Value = lcFOOTERBLOB;
            lsUpdateCmd1.Parameters.Add(lcFOOTERBLOB_);

            // The success message is returned whatever count this gives, including zero when no
            // row carries the name.
            int rowsAffected = lsUpdateCmd1.ExecuteNonQuery();
            lcTrn.Commit();
            retVal_Footer = "Letter footer updated Successfully...";

            return retVal_Footer;
            
        }

        /// <summary>
        /// Removes every FORTMAIN row whose CLETTERNAME equals the code, inside its own
        /// transaction. Quotes are doubled as in the other statements, and a null code is compared
        /// as ''.
        /// </summary>
        public String DeleteFooterDetail(string lcLayoutCode)
        {
            dalLDClassLibrary dalLDobj = new dalLDClassLibrary(mUser);
            dalLDobj.OptionHistory("PROGRAM_NAME", "NEW_MODE", 2038, "ERROR", "", "", 0, true);
            
            String retVal_Footer = string.Empty;

            string lcSql = string.Empty;
            object lvCLETTERNAME = lcLayoutCode;

            lcSql = "DELETE FROM FORTMAIN WHERE CLETTERNAME = '" + Convert.ToString(lvCLETTERNAME).Replace("'", "''") + "'";

            OracleCommand lsDeleteCmd = null;
            OracleTransaction lcTrn = null;
            lcTrn = lC.gcConn.BeginTransaction();
            lsDeleteCmd = lC.gcConn.CreateCommand();

            lsDeleteCmd.CommandType = CommandType.Text;
            lsDeleteCmd.Transaction = lcTrn;
            lsDeleteCmd.BindByName = true;

            lsDeleteCmd.CommandText = lcSql;
            lsDeleteCmd.ArrayBindCount = 1;

            lsDeleteCmd.Parameters.Clear();

            // The success message below does not depend on this count, so deleting a name that has
            // no rows still reports success.
            int rowsAffected = lsDeleteCmd.ExecuteNonQuery();
            lcTrn.Commit();
            retVal_Footer = "Record deleted Successfully...";

            return retVal_Footer;
        }

        /// <summary>
        /// Returns every letter name in FORTMAIN. There is no ORDER BY, so the rows come back in
        /// whatever order Oracle returns them, and an empty table throws just as in
        /// GetFooterDetail.
        /// </summary>
        public DataTable GetLayoutName()
        {
            dalLDClassLibrary dalLDobj = new dalLDClassLibrary(mUser);
            dalLDobj.OptionHistory("PROGRAM_NAME", "NEW_MODE", 2038, "ERROR", "", "", 0, true);
            
            string lcSql = string.Empty;

            lcSql = "SELECT";
            lcSql = lcSql + " NVL(TRIM(CLETTERNAME),'') AS CLETTERNAME";
            lcSql = lcSql + " FROM FORTMAIN";
            DataTable oDS = dalLDobj.LD_DataTable(lcSql, true);
            if (oDS == null || oDS.Rows.Count <= 0)
            {
                throw new Exception("No Record Found");
            }
            else
            {
                return oDS;
            }

        }

    }
}
