/*
 * Supplies liquidation-letter data and manages the letter footers kept in the footer table, keyed
 * by clayout_code. The class derives from DalDispose. The constructor sets up an
 * Ldcommon.ldclasslibrary instance through DBConnection.Initconnection. The letter methods hand it
 * to a dalvezo.rel object, then call DBConnection.Kill and dispose that rel object in finally. The
 * footer insert, update and delete commands are built on its gcConn. Reads go through
 * dalLDClassLibrary.LD_DataTable, and most methods call OptionHistory before touching data. Writes
 * return status strings, while lookups throw when nothing is found.
 */
using System;
using System.Data;
using System.Web;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    public class dalLiquidation : DalDispose
    {
        #region Constructor

        /// <summary>
        /// Holds the error text last read by Liquidationletter_WPF. It stays on the instance
        /// between calls.
        /// </summary>
        string mErrorMessage;

        Ldcommon.ldclasslibrary objLDCommon = null;

        /// <summary>
        /// User passed to each dalLDClassLibrary created in this class.
        /// </summary>
        Model.modUser muser = null;

        /// <summary>
        /// Creates the Ldcommon.ldclasslibrary instance and passes it with the user to
        /// DBConnection.Initconnection. All later methods reuse this instance.
        /// </summary>
        public dalLiquidation(Model.modUser currUser)
        {
            objLDCommon = new Ldcommon.ldclasslibrary();
            muser = currUser;
            string Err_Mess = DBConnection.Initconnection(currUser, objLDCommon, "");

        }

        #endregion

        /// <summary>
        /// Calls rel.Liquidationletter with tnTampleteField moved to fourth place, after the two
        /// strings, because that is the order rel takes.
        /// </summary>
        public DataSet Liquidationletter(int tnAngleselection, int tnTampleteField, string tcMainstring, string tcSubstring,
                                        ref string p_Error)
        {
            dalvezo.rel objLiquidation = new dalvezo.rel();
            try
            {
                DataSet lods_LEDGER = objLiquidation.Liquidationletter(tnAngleselection, tcMainstring, tcSubstring, tnTampleteField, objLDCommon);

                // p_Error is a ref parameter, so the caller sees the message even when the
                // exception below is thrown.
                p_Error = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);
                return lods_LEDGER;
            }
            finally
            {
                DBConnection.Kill(objLDCommon);
                // Runs on both the return path and the exception path. Kill comes before Dispose,
                // and setting the variable to null only clears the local.
                objLiquidation.Dispose(); objLiquidation = null;

            }
        }

        public DataSet Liquidationletter_WPF(int tnAngleselection, int tnTampleteField, string tcMainstring, string tcSubstring,
                                        out  string tcXMLFileName)
        {
            dalvezo.rel objLiquidation = new dalvezo.rel();

            try
            {
                #region To save option history
                dalLDClassLibrary lobj_DLClass = new dalLDClassLibrary(muser);
                // Called before the file name is set. A failure here leaves tcXMLFileName
                // unassigned and skips the query.
                lobj_DLClass.OptionHistory("12161", "2335809", 2037, "1.0", "", "", 0, true, 1);
                #endregion

                // A download path such as exports/ gives exports/LiquidationLetter_<guid>.xml. The
                // GUID's default text has no braces, so it cannot be read as a placeholder. No
                // separator is added between the path and the prefix.
                tcXMLFileName = string.Format(@"{0}LiquidationLetter_" + System.Guid.NewGuid().ToString() + @".xml", bllBase.getDownloadPath());
                DataSet lods_LEDGER = objLiquidation.Liquidationletter(tnAngleselection, tcMainstring, tcSubstring, tnTampleteField, objLDCommon);
                // Each rename drops the one-letter prefix c, C or n: cScrip_Cd becomes Scrip_Cd,
                // nQty becomes Qty, and cisin also gains a capital to become Isin. The table and
                // every source column must exist; otherwise the indexer yields null and the
                // assignment throws before any file is written.
                lods_LEDGER.Tables["Table"].Columns["cScrip_Cd"].ColumnName = "Scrip_Cd";
                lods_LEDGER.Tables["Table"].Columns["cDptId"].ColumnName = "DptId";
                lods_LEDGER.Tables["Table"].Columns["cBenfAcct"].ColumnName = "BenfAcct";
                lods_LEDGER.Tables["Table"].Columns["cisin"].ColumnName = "Isin";
                lods_LEDGER.Tables["Table"].Columns["cName"].ColumnName = "Name";
                lods_LEDGER.Tables["Table"].Columns["cAdd1"].ColumnName = "Add1";
                lods_LEDGER.Tables["Table"].Columns["CAdd2"].ColumnName = "Add2";
                lods_LEDGER.Tables["Table"].Columns["cAdd3"].ColumnName = "Add3";
                lods_LEDGER.Tables["Table"].Columns["cCity1"].ColumnName = "City1";
                lods_LEDGER.Tables["Table"].Columns["cState1"].ColumnName = "State1";
                lods_LEDGER.Tables["Table"].Columns["cZip1"].ColumnName = "Zip1";
                lods_LEDGER.Tables["Table"].Columns["cCountry"].ColumnName = "Country";
                lods_LEDGER.Tables["Table"].Columns["nQty"].ColumnName = "Qty";
                lods_LEDGER.Tables["Table"].Columns["cSymbol"].ColumnName = "Symbol";
                // WriteSchema stores the XSD inline with the rows. The file is written before the
                // error check below, so it remains even when the method throws.
                lods_LEDGER.WriteXml(tcXMLFileName, XmlWriteMode.WriteSchema);


                mErrorMessage = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(mErrorMessage)) throw new Exception(mErrorMessage);
                return lods_LEDGER;
            }

            finally
            {
                DBConnection.Kill(objLDCommon);
                objLiquidation.Dispose(); objLiquidation = null;

            }
        }
        /// <summary>
        /// Returns clayout_code and cfooter for one layout. Quotes in the code are doubled and a
        /// null code becomes '', so O'Neil is matched as 'O''Neil'. A null or empty result throws
        /// "Data Not Found!!!". This method does not call OptionHistory.
        /// </summary>
        public DataTable GetFooterDetail(string lcLayoutCode)
        {

            string sqlselect = string.Empty;
            sqlselect = "select ";
            sqlselect += " clayout_code, cfooter  from  melnorio.footer where ";
            sqlselect = sqlselect + " clayout_code = '" + (lcLayoutCode ?? "").Replace("'", "''") + "'";



            dalLDClassLibrary lobj_DLClass = new dalLDClassLibrary(muser);
            DataTable mdatatable = lobj_DLClass.LD_DataTable(sqlselect, true);
            if (mdatatable != null && mdatatable.Rows.Count > 0)
                return mdatatable;
            else
                throw new Exception("Data Not Found!!!");
        }
        /// <summary>
        /// The model's CLETTERNAME is stored in clayout_code. The row is inserted only when the
        /// lookup returns a table with zero rows; every other outcome returns the already-exists
        /// message and writes nothing.
        /// </summary>
        public string SaveFooterDetail(Model.Liquidation LiquidationSC)
        {

            #region To save option history
            dalLDClassLibrary lobj_DLClass = new dalLDClassLibrary(muser);
            lobj_DLClass.OptionHistory("12161", "2335840", 2038, "1.0", "", "", 0, true, 1);
            #endregion

            object sClaertername = LiquidationSC.CLETTERNAME;
            string n = string.Empty;
            string sqlselect = string.Empty;

            // Casting to object selects the Convert.ToString(object) overload, which returns an
            // empty string for null, so a missing name is looked up as '' rather than failing on
            // Replace.
            sqlselect = "select * from melnorio.footer where cLayout_code='" + Convert.ToString((object)LiquidationSC.CLETTERNAME).Replace("'", "''") + "'";


            DataTable mdatatable = lobj_DLClass.LD_DataTable(sqlselect, true);

            OracleTransaction ltrans = null;
            if (mdatatable != null && mdatatable.Rows.Count == 0)
            {

                sqlselect = "";
                byte[] xCFOOTERBLOB = LiquidationSC.CFOOTERBLOB;

                object sDefault = LiquidationSC.CDEFAULT;

                sqlselect = " INSERT INTO melnorio.footer("; ;
                // All three values are bind variables. With BindByName set below, :clayout_code,
                // :cfooter and :cdefault are matched by name to the parameters, not by the order
                // in which they are added.
                sqlselect += " clayout_code, cfooter, cdefault) values(:clayout_code, :cfooter,:cdefault)";

                string val = null;


                OracleParameter oParameter1 = new OracleParameter("clayout_code", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter oParameter2 = new OracleParameter("cfooter", OracleDbType.Blob, ParameterDirection.Input);
                OracleParameter oParameter3 = new OracleParameter("cdefault", OracleDbType.Char, ParameterDirection.Input);


                OracleCommand myCommand = objLDCommon.gcConn.CreateCommand();
                ltrans = objLDCommon.gcConn.BeginTransaction();
                myCommand.BindByName = true;
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = sqlselect;
                myCommand.Parameters.Clear();
                oParameter1.Value = sClaertername;
                oParameter2.Value = xCFOOTERBLOB;
                oParameter3.Value = sDefault;

                myCommand.Parameters.Add(oParameter1);
                myCommand.Parameters.Add(oParameter2);
                myCommand.Parameters.Add(oParameter3);
                // If this throws, Commit is skipped and the exception propagates instead of a
                // status string.
                myCommand.ExecuteNonQuery();
                ltrans.Commit();

                n = "SUCCESSFULLY SAVED!!!";
            }
            else
            {
                n = "CLETTERNAME IS ALREADY EXISTS !!!";
            }
            return n;
        }
        /// <summary>
        /// Updates only the cfooter BLOB for rows with the given layout code, leaving cdefault
        /// unchanged. The code goes into the WHERE text with its quotes doubled, and the footer is
        /// bound as a parameter.
        /// </summary>
        public string UpdateFooterDetail(Model.Liquidation LiquidationSC)
        {

            #region To save option history
            dalLDClassLibrary lobj_DLClass = new dalLDClassLibrary(muser);
            lobj_DLClass.OptionHistory("12161", "2335840", 2038, "1.0", "", "", 0, true, 1);
            #endregion

            string n = string.Empty;
            string sqlselect = string.Empty;
            object sClaertername = LiquidationSC.CLETTERNAME;
            byte[] xCFOOTERBLOB = LiquidationSC.CFOOTERBLOB;

            sqlselect = " Update melnorio.footer set ";
            sqlselect += " cfooter = :cfooter  Where";
            sqlselect = sqlselect + " clayout_code = '" + Convert.ToString(sClaertername).Replace("'", "''") + "'";

            OracleCommand myCommand = null;
            OracleParameter oParameter2 = null;
            OracleTransaction ltrans = null;
            OracleParameter oParameter5 = new OracleParameter("cfooter", OracleDbType.Blob, ParameterDirection.Input);

            ltrans = objLDCommon.gcConn.BeginTransaction();
            OracleCommand myCommand1 = objLDCommon.gcConn.CreateCommand();
            myCommand1.CommandType = CommandType.Text;
            myCommand1.Transaction = ltrans;
            myCommand1.BindByName = true;
            myCommand1.CommandText = sqlselect;
            myCommand1.Parameters.Clear();
            oParameter5.Value = xCFOOTERBLOB;

            myCommand1.Parameters.Add(oParameter5);
            // The success message follows whether this statement touches one row, several or none.
            myCommand1.ExecuteNonQuery();
            ltrans.Commit();
            n = "SUCCESSFULLY RECORD UPDATED";
            return n;
        }
        /// <summary>
        /// Deletes every row whose clayout_code matches, with quotes doubled and null treated as
        /// ''. The row count returned by ExecuteNonQuery does not affect the message, so a code
        /// with no rows still reports success.
        /// </summary>
        public string DeleteFooterDetail(string lcLayoutCode)
        {

            #region To save option history
            dalLDClassLibrary lobj_DLClass = new dalLDClassLibrary(muser);
            lobj_DLClass.OptionHistory("12161", "2335858", 2038, "1.0", "", "", 0, true, 1);
            #endregion

            string n = string.Empty;
            string sqlselect = string.Empty;

            sqlselect = "Delete from melnorio.footer Where";
            sqlselect = sqlselect + " clayout_code = '" + (lcLayoutCode ?? "").Replace("'", "''") + "'";


            OracleCommand myCommand = null;
            OracleParameter oParameter1 = null;
            OracleTransaction ltrans = null;
            OracleParameter Compare_Id = new OracleParameter("cfooter", OracleDbType.Blob, ParameterDirection.Input);
            ltrans = objLDCommon.gcConn.BeginTransaction();
            OracleCommand myCommand1 = objLDCommon.gcConn.CreateCommand();
            myCommand1.CommandType = CommandType.Text;
            myCommand1.Transaction = ltrans;
            myCommand1.BindByName = true;
            myCommand1.CommandText = sqlselect;
            myCommand1.ArrayBindCount = 1;
            myCommand1.Parameters.Clear();

            int newPatientId = myCommand1.ExecuteNonQuery();
            ltrans.Commit();
            n = "SUCCESSFULLY RECORD DELETED";
            return n;
        }
        /// <summary>
        /// Despite its name, this returns every column of every footer row, BLOB included, sorted
        /// ascending by clayout_code. An empty table throws "Data Not Found!!!" rather than coming
        /// back empty.
        /// </summary>
        public DataTable GetLayoutName()
        {
            #region To save option history
            dalLDClassLibrary lobj_DLClass = new dalLDClassLibrary(muser);
            lobj_DLClass.OptionHistory("12161", "2335881", 2038, "1.0", "", "", 0, true, 1);
            #endregion

            string sqlselect = string.Empty;
            sqlselect = "select ";
            sqlselect = sqlselect + " * from melnorio.footer  order by clayout_code asc";



            DataTable mdatatable = lobj_DLClass.LD_DataTable(sqlselect, true);
            if (mdatatable != null && mdatatable.Rows.Count > 0)
                return mdatatable;
            else
                throw new Exception("Data Not Found!!!");
        }
    }
}
