/*
 * Saves a report layout for a user in the LAYOUTS table, either inserting a new row or overwriting
 * the stream and default flag of an existing one, and returns a short status text instead of
 * throwing. A layout marked NEW is first looked up by user, software type, report code and name,
 * and a match turns it into EDIT, so saving the same name twice overwrites the row rather than
 * adding a second one. When the layout is flagged as default, the flag is first reset to 'N' for
 * its whole user, report code and software type group. Any exception is caught and folded into the
 * returned message.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using System.Data.SqlClient;
using System.Data.Common;

namespace DAL
{
    public partial class dalLDClassLibrary: DalDispose
    {
        /// <summary>
        /// Writes layout.Status back to the passed-in object, so the caller can see whether an add
        /// or an update took place. Returns "Added", "Updated" or a failure text. A Status other
        /// than NEW or EDIT runs no write statement, leaves rowsAffected at zero and yields the
        /// failure text.
        /// </summary>
        public string InsertLayout(Model.LayoutSC layout)
        {
            string result = string.Empty;
            // Set only by the main INSERT or UPDATE, never by the default-flag reset, so zero here
            // always means the layout itself was not written.
            int rowsAffected = 0;
            DbCommand objCmd = null;
            try
            {
                OracleCommand objCmdInsert = null;
                string InsertStmt = string.Empty;
                object gcUserName = layout.gcUserName;
                object gcNreportCode = layout.NReportCode;
                object layoutName = layout.LayoutName;
                object riDefault = layout.LCDefault;
                byte[] memStream = layout.LayoutStream;
                string softwareType;
                // A null, empty or whitespace software type falls back to "A". For example,
                // cSoftwaretype "  " becomes "A", and that one value then keys the lookup, the
                // flag reset and the write alike.
                if (!string.IsNullOrWhiteSpace(layout.cSoftwaretype))
                {
                    softwareType = layout.cSoftwaretype;
                }
                else
                {
                    softwareType = "A";
                }

                OracleParameter objCmdParam = null;
                // OptionHistory is called on a separate instance built from m_CurrUserObj with
                // fixed arguments. It runs before the status check, so it happens on every call,
                // including calls that end in the failure text.
                dalLDClassLibrary dbl = new dalLDClassLibrary(m_CurrUserObj);
                dbl.OptionHistory("PROGRAM", "INSERTLAYOUT", 2640, "LAYOUTS", "", "", 0, true, 1);
                if (layout.Status == "NEW")
                {
                    // Unlike the later statements, this lookup is built by concatenation. Single
                    // quotes in text values are doubled, so a name O'Brien is sent as 'O''Brien'.
                    // Appending "" turns a null user or layout name into an empty string, and
                    // NReportCode is inserted unquoted through ToString.
                    string chkString = "SELECT LAYOUTNAME FROM LAYOUTS where GCUSERNAME= '" + (layout.gcUserName + "").Replace("'", "''") + "' AND  SOFTWARETYPE = '" + softwareType.Replace("'", "''") + "' AND NREPORTCODE= " + layout.NReportCode.ToString() + " AND LAYOUTNAME='" + (layout.LayoutName + "").Replace("'", "''") + "'";
                    objCmd = currentDatabase.GetSqlStringCommand(chkString);
                    DBHelper.AddCursor(ref objCmd, "cursor1");
                    var dt = currentDatabase.ExecuteDataSet(objCmd);
                    var row = dt.Tables[0];
                    // Despite its name, row holds the first result table, and any row in it means
                    // a layout with this name already exists in the group.
                    if (row != null && row.Rows.Count > 0)
                        layout.Status = "EDIT";
                    else
                        layout.Status = "NEW";
                }

                if (layout.Status == "NEW")
                {
                    // Before a default layout is written, every layout in the same user, report
                    // code and software type group is reset to 'N', so the row written next
                    // becomes the default of that group.
                    if (layout.LCDefault == "Y")
                    {
                        InsertStmt = "";

                        InsertStmt = InsertStmt + "UPDATE LAYOUTS SET LCDEFAULT = 'N'";
                        InsertStmt = InsertStmt + " where GCUSERNAME= :gcUsername AND NREPORTCODE= :gcnReportcode AND SOFTWARETYPE= :softwareType";

                        objCmdInsert = new OracleCommand(InsertStmt, m_DALInitconnection.gcConn);

                        objCmdParam = new OracleParameter();
                        objCmdParam.OracleDbType = OracleDbType.Char;
                        objCmdParam.ParameterName = "gcUsername";
                        objCmdParam.Value = gcUserName;
                        objCmdInsert.Parameters.Add(objCmdParam);

                        objCmdParam = new OracleParameter();
                        objCmdParam.OracleDbType = OracleDbType.Double;
                        objCmdParam.ParameterName = "gcnReportcode";
                        objCmdParam.Value = gcNreportCode;
                        objCmdInsert.Parameters.Add(objCmdParam);

                        objCmdParam = new OracleParameter();
                        objCmdParam.OracleDbType = OracleDbType.Char;
                        objCmdParam.ParameterName = "softwareType";
                        objCmdParam.Value = softwareType;
                        objCmdInsert.Parameters.Add(objCmdParam);

                        // The count is not checked, and zero is normal when the group has no
                        // layouts yet.
                        int updateCount = objCmdInsert.ExecuteNonQuery();
                    }

                    InsertStmt = "";
                    InsertStmt = InsertStmt + "INSERT INTO LAYOUTS (GCUSERNAME,NREPORTCODE,LAYOUTNAME,LAYOUTSTREAM,LCDEFAULT,SOFTWARETYPE) VALUES ";
                    InsertStmt = InsertStmt + "(:gcUserName,:gcnReportcode,:layoutName,:memStream,:riDefault,:softwareType)";

                    // ODP.NET binds parameters by position unless BindByName is set, so the Add
                    // calls below follow the placeholder order of the VALUES list. Reordering them
                    // would put values in the wrong columns.
                    objCmdInsert = new OracleCommand(InsertStmt, m_DALInitconnection.gcConn);

                    objCmdParam = new OracleParameter();
                    objCmdParam.OracleDbType = OracleDbType.Char;
                    objCmdParam.ParameterName = "gcUsername";
                    objCmdParam.Value = gcUserName;
                    var lobjOracleParameter = objCmdInsert.Parameters.Add(objCmdParam);


                    objCmdParam = new OracleParameter();
                    objCmdParam.OracleDbType = OracleDbType.Double;
                    objCmdParam.ParameterName = "gcnReportcode";
                    objCmdParam.Value = gcNreportCode;
                    var lobjOracleParameterD = objCmdInsert.Parameters.Add(objCmdParam);

                    objCmdParam = new OracleParameter();
                    objCmdParam.OracleDbType = OracleDbType.Varchar2;
                    objCmdParam.ParameterName = "layoutName";
                    objCmdParam.Value = layoutName;
                    var lobjOracleParameterE = objCmdInsert.Parameters.Add(objCmdParam);



                    objCmdParam = new OracleParameter();
                    // The layout bytes are bound as a Blob for the LAYOUTSTREAM column.
                    objCmdParam.OracleDbType = OracleDbType.Blob;
                    objCmdParam.ParameterName = "memStream";
                    objCmdParam.Value = memStream;
                    objCmdInsert.Parameters.Add(objCmdParam);

                    objCmdParam = new OracleParameter();
                    objCmdParam.OracleDbType = OracleDbType.Char;
                    objCmdParam.ParameterName = "riDefault";
                    objCmdParam.Value = riDefault;
                    objCmdInsert.Parameters.Add(objCmdParam);

                    objCmdParam = new OracleParameter();
                    objCmdParam.OracleDbType = OracleDbType.Char;
                    objCmdParam.ParameterName = "softwareType";
                    objCmdParam.Value = softwareType;
                    objCmdInsert.Parameters.Add(objCmdParam);

                    // One inserted row gives 1 here, which leads to the "Added" result below.
                    rowsAffected = objCmdInsert.ExecuteNonQuery();
                }
                else if (layout.Status == "EDIT")
                {
                    // The same group-wide reset as in the NEW branch, so an edited layout can take
                    // over the default from a sibling.
                    if (layout.LCDefault == "Y")
                    {
                        InsertStmt = "";

                        InsertStmt = InsertStmt + "UPDATE LAYOUTS SET LCDEFAULT = 'N'";
                        InsertStmt = InsertStmt + " where GCUSERNAME= :gcUsername AND NREPORTCODE= :gcnReportcode AND SOFTWARETYPE= :softwareType";

                        objCmdInsert = new OracleCommand(InsertStmt, m_DALInitconnection.gcConn);

                        objCmdParam = new OracleParameter();
                        objCmdParam.OracleDbType = OracleDbType.Char;
                        objCmdParam.ParameterName = "gcUsername";
                        objCmdParam.Value = gcUserName;
                        objCmdInsert.Parameters.Add(objCmdParam);

                        objCmdParam = new OracleParameter();
                        objCmdParam.OracleDbType = OracleDbType.Double;
                        objCmdParam.ParameterName = "gcnReportcode";
                        objCmdParam.Value = gcNreportCode;
                        objCmdInsert.Parameters.Add(objCmdParam);

                        objCmdParam = new OracleParameter();
                        objCmdParam.OracleDbType = OracleDbType.Char;
                        objCmdParam.ParameterName = "softwareType";
                        objCmdParam.Value = softwareType;
                        objCmdInsert.Parameters.Add(objCmdParam);

                        int updateCount = objCmdInsert.ExecuteNonQuery();
                    }

                    InsertStmt = "";
                    InsertStmt = InsertStmt + "UPDATE LAYOUTS SET LAYOUTSTREAM = :memStream ,LCDEFAULT=:riDefault";
                    // The existing row is matched on all four keys, including the software type
                    // after its "A" fallback. If a caller sends EDIT for a name that does not
                    // exist, no row matches, rowsAffected stays 0 and the failure text is
                    // returned.
                    InsertStmt = InsertStmt + " where GCUSERNAME= :gcUsername AND NREPORTCODE= :gcnReportcode AND LAYOUTNAME = :layoutName AND SOFTWARETYPE = :softwareType";


                    // The parameters are added in placeholder order, the SET values first and then
                    // the WHERE keys, to match positional binding.
                    objCmdInsert = new OracleCommand(InsertStmt, m_DALInitconnection.gcConn);
                    objCmdParam = new OracleParameter();
                    objCmdParam.OracleDbType = OracleDbType.Blob;
                    objCmdParam.ParameterName = "memStream";
                    objCmdParam.Value = memStream;
                    objCmdInsert.Parameters.Add(objCmdParam);

                    objCmdParam = new OracleParameter();
                    objCmdParam.OracleDbType = OracleDbType.Char;
                    objCmdParam.ParameterName = "riDefault";
                    objCmdParam.Value = riDefault;
                    objCmdInsert.Parameters.Add(objCmdParam);

                    objCmdParam = new OracleParameter();
                    objCmdParam.OracleDbType = OracleDbType.Char;
                    objCmdParam.ParameterName = "gcUsername";
                    objCmdParam.Value = gcUserName;
                    objCmdInsert.Parameters.Add(objCmdParam);

                    objCmdParam = new OracleParameter();
                    objCmdParam.OracleDbType = OracleDbType.Double;
                    objCmdParam.ParameterName = "gcnReportcode";
                    objCmdParam.Value = gcNreportCode;
                    objCmdInsert.Parameters.Add(objCmdParam);

                    objCmdParam = new OracleParameter();
                    objCmdParam.OracleDbType = OracleDbType.Varchar2;
                    objCmdParam.ParameterName = "layoutName";
                    objCmdParam.Value = layoutName;
                    objCmdInsert.Parameters.Add(objCmdParam);

                    objCmdParam = new OracleParameter();
                    objCmdParam.OracleDbType = OracleDbType.Char;
                    objCmdParam.ParameterName = "softwareType";
                    objCmdParam.Value = softwareType;
                    objCmdInsert.Parameters.Add(objCmdParam);

                    rowsAffected = objCmdInsert.ExecuteNonQuery();
                }

                // Status has already been corrected by the lookup, so a NEW layout that matched an
                // existing row reports "Updated". A failed edit also receives the "Could Not Be
                // Added" text.
                if (rowsAffected > 0)
                {
                    if (layout.Status == "NEW")
                    {
                        result = "Added";
                    }
                    else if (layout.Status == "EDIT")
                    {
                        result = "Updated";
                    }
                }
                else
                {
                    result = "Sorry, Layout Could Not Be Added!";
                }
                // On success or an ordinary zero-row result, the method returns from inside the
                // try.
                return result;
            }
            catch (Exception exc)
            {
                // An exception from the lookup, the reset or the write is turned into the failure
                // text followed by the exception message on a new line, so callers must inspect
                // the string rather than catch exceptions.
                result = "Sorry, Layout Could Not Be Added!" + Environment.NewLine + exc.Message;
            }

            // Reached only after the catch block has built the error text.
            return result;
        }

    }  
}
