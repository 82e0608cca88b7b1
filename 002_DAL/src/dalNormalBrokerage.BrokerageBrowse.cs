/*
 * Reads the firm's Normal_Brokerage rows, joined to OwnMemAsso member records and DeviceAngles,
 * for browse and navigation screens. Every query is limited to CurrUserObj.FirmNumber, and range
 * filters compare against the concatenation displayown||Lowshares||Highshares.
 * GetNormalBrokerageDeviceView runs its main query through objLDDB and then adds a table of
 * navigation links to the returned DataSet. It calls GetNormalBrokerageOtherDetails for the firm's
 * Maxnormalbrok value. The two browse methods run their queries through objDBConn and release it
 * with DBConnection.Kill in finally.
 */
#region "UsingDirectives"

using System;
using System.Linq;
using System.Data;

using Ldcommon;
using Model;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

#endregion

namespace DAL
{
    public partial class dalNormalBrokerage : DalDispose
    {
        #region "MemberVariables"





        #endregion "MemberVariables"
        #region "PublicFunctions"

        /// <summary>
        /// Count and MaxBrok are filled only when vRecordnumber is null and AllRecords is false; on
        /// every other path they stay 0. The returned DataSet holds whatever ExecuteDataSet yields,
        /// plus one extra navigation table when its first table has rows.
        /// </summary>
        public DataSet GetNormalBrokerageDeviceView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, out int Count, out double MaxBrok)
        {
            DataSet dsDdl = new DataSet();
            DataTable dt = new DataTable();
            DataTable dtCount = new DataTable();
            DbCommand dbCmd = null;
            // Out parameters must be assigned before the try, because exceptions leave through the
            // finally with no catch.
            string query = string.Empty; Count = 0;
            MaxBrok = 0;

            try
            {
                //Get Record Count
                if (vRecordnumber == null && AllRecords == false)
                {
                    // Counts every Normal_Brokerage code for the firm, with no join, so members
                    // lacking an NSEEQ OwnMemAsso row are still counted.
                    query = "Select Count(code) From Normal_Brokerage Where firmno = " + CurrUserObj.FirmNumber + "";
                    dtCount = new dalLDClassLibrary(CurrUserObj).LD_DataTable(query, true);
                    // The count is read from the first column of the first row; an empty result
                    // leaves Count at 0.
                    if (dtCount.Rows.Count > 0) Count = Convert.ToInt32(dtCount.Rows[0][0]);

                    // A separate instance is built with the same CurrUserObj so the firm's
                    // Maxnormalbrok can be read; the first cell of table 0 becomes MaxBrok.
                    DataSet ds_Other = new dalNormalBrokerage(CurrUserObj).GetNormalBrokerageOtherDetails();
                    if (ds_Other.Tables[0].Rows.Count > 0) { MaxBrok = Convert.ToDouble(ds_Other.Tables[0].Rows[0][0]); }

                }

                // The trailing numbers give each selected column's position in the result; later
                // code reads columns 0 and 2 by index.
                query = "Select nb.FirmNo,"; //0
                query += " nb.Code, "; //1
                query += " nb.Lowshares,"; //2
                query += " nb.Highshares,"; //3
                query += " nb.SharesBrok,"; //4
                query += " nb.Swing,"; //5
                query += " nb.AngleId,"; //6
                query += " d.Device,"; //7
                query += " d.Angle,"; //8
                query += " d.DeviceId,"; //9
                query += " oma.DisplayOwn" +
                          " From Normal_Brokerage nb" +
                          " Join Ownmemasso oma On nb.code = oma.Code and oma.Ownertype='MEMBER' And oma.CompanyCode='NSEEQ'" +
                          " Left Outer Join DeviceAngles d On nb.AngleId = d.AngleId";

                // Three filters are possible: a null vRecordnumber gives the firm only,
                // SearchRecord gives one code and device, and otherwise rows are taken from a
                // position onward.
                if (vRecordnumber == null)
                    query = query + " Where nb.firmno=" + CurrUserObj.FirmNumber + "";
                else
                {
                    //Searching the single record
                    if (SearchRecord)
                    {
                        query = query + " Where nb.firmno=" + CurrUserObj.FirmNumber + "";
                        // lcOownCode is dereferenced without a null check, so it must be non-null
                        // on the search path. Single quotes are doubled, so O'K becomes 'O''K'.
                        query = query + " And nb.Code ='" + lcOownCode.Replace("'", "''") + "'";
                        // A null lcDevice yields null here, which concatenates as an empty string
                        // and produces d.Device =''.
                        query = query + " And d.Device ='" + lcDevice?.Replace("'", "''") + "'";
                    }
                    else
                    {
                        //Records Before and after recordnumber
                        query = query + " Where nb.firmno=" + CurrUserObj.FirmNumber + "";
                        // The comparison uses the concatenated displayown, Lowshares and
                        // Highshares against the record number, so the order is that of the
                        // combined value.
                        query = query + " And oma.displayown||nb.Lowshares||nb.Highshares >= (" + vRecordnumber + ")";
                    }
                }

                // The command is created before the logging call and the cursor additions, which
                // both take effect before ExecuteDataSet runs.
                dbCmd = objLDDB.GetSqlStringCommand(query);

                //Query Log
                string queryParam = "";

                // Logs this browse through OptionHistory with today's date formatted MM/dd/yyyy;
                // queryParam stays empty.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("90047", queryParam, 15, System.DateTime.Now.Date.ToString("MM/dd/yyyy"), "", "", 0, true, 1);

                // Both cursor names are attached to dbCmd by reference before execution.
                DBHelper.AddCursor(ref dbCmd, "PCSCROLLBIO");
                DBHelper.AddCursor(ref dbCmd, "PCSCROLLBIO1");

                dsDdl = objLDDB.ExecuteDataSet(dbCmd);


                // The navigation table is built only when the main result has rows, since its
                // bounds come from the first row.
                if (dsDdl.Tables[0].Rows.Count > 0)
                {
                    query = "";
                    // Each column concatenates a normalBrokerage.aspx link with a Rowno value; the
                    // aliases name the link targets the page reads.
                    query += " Select './normalBrokerage.aspx?Rowno='||:1 previousArrowNavigation,";
                    query += " './normalBrokerage.aspx?Rowno='||:2 top_2,";
                    query += " './normalBrokerage.aspx?Rowno='||:3 leftArrowNavigation,";
                    query += " './normalBrokerage.aspx?Rowno='||:4 rightArrowNavigation";
                    query += " From Normal_Brokerage nb" +
                        " Join Ownmemasso oma On nb.code = oma.Code and oma.Ownertype='MEMBER' And oma.CompanyCode='NSEEQ'" +
                        " Left Outer Join DeviceAngles d On nb.AngleId = d.AngleId" +
                        " Where nb.firmno =" + CurrUserObj.FirmNumber + "";

                    // Without an owner code, the range is bounded by the first result row's
                    // columns 0 and 2.
                    if (string.IsNullOrEmpty(lcOownCode))
                    {
                        query = query + " And oma.displayown||nb.Lowshares||nb.Highshares >= '" + dsDdl.Tables[0].Rows[0][0]?.ToString() + "'";
                        query = query + " And nb.Lowshares||nb.Highshares||oma.displayown <= '" + dsDdl.Tables[0].Rows[0][2]?.ToString() + "'";
                    }
                    else
                    {
                        // With an owner code, the lower bound is the escaped code followed by the
                        // first row's column 2, concatenated in SQL.
                        query = query + " And oma.displayown||nb.Lowshares||nb.Highshares >= '" + lcOownCode.Replace("'", "''") + "'||'" + dsDdl.Tables[0].Rows[0][2]?.ToString() + "'";
                    }
                    dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(query, true);
                    // The navigation table is appended after the tables from ExecuteDataSet, so
                    // its index depends on how many those were.
                    dsDdl.Tables.Add(dt);
                }

                return dsDdl;
            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();

            }
        }

        /// <summary>
        /// Returns one table whose first row, first column is the firm's Maxnormalbrok;
        /// GetNormalBrokerageDeviceView reads exactly that cell.
        /// </summary>
        public DataSet GetNormalBrokerageOtherDetails()
        {
            DataSet dsNorm_Bro = new DataSet();
            DbCommand dbCmd = null;
            string lcStrQuery = string.Empty;

            // One criterion is passed to QueryCreator, which produces the SQL text actually
            // executed.
            string[] tcCriteria = new string[1];


            try
            {
                tcCriteria[0] = "Select Maxnormalbrok from firmdetails where Firmno=" + CurrUserObj.FirmNumber + "";
                lcStrQuery += DBHelper.QueryCreator(tcCriteria);

                dbCmd = objLDDB.GetSqlStringCommand(lcStrQuery);
                // The cursor name is attached before ExecuteDataSet, as in the device view method.
                DBHelper.AddCursor(ref dbCmd, "pcsmember");

                dsNorm_Bro = objLDDB.ExecuteDataSet(dbCmd);

                return dsNorm_Bro;
            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
        }


        /// <summary>
        /// Function for fetching Normal Brokerage details which dataset
        /// used for binding the data from normalBrokerageBrowse.aspx page.
        /// </summary>
        /// <param name="tnAngleSelection">Angle Number</param>
        /// <returns>Dataset having Normal Brokerage Details</returns>
        public DataTable GetNormalBrokerageBrowse(int tnAngleSelection, string tcMainstring, string tcSubString,ref string p_Error)
        {
            // Stays null until Ld_Datatable returns; the method either returns that table or
            // throws.
            DataTable dtrNormalBrokerage = null;
            string lcQuery = string.Empty;


            try
            {

                // Split the MainString on 'TO'
                if (tcMainstring.Trim() != string.Empty)
                {
                    string[] lcParmWhereClause = tcMainstring.Split(new string[] { " TO " }, StringSplitOptions.None);
                    // && binds looser than &, so Length > 1 is checked first and index 1 is never
                    // read on a one-piece split. Input such as "A100 TO " has an empty second
                    // piece, so it clears the filter instead.
                    if (lcParmWhereClause.Length > 1 && lcParmWhereClause[0].Trim() != string.Empty & lcParmWhereClause[1].Trim() != string.Empty)
                    {
                        tcMainstring = " Between '" + lcParmWhereClause[0].Replace("'", "''") + "'" + " And '" + lcParmWhereClause[1].Replace("'", "''") + "'";
                    }
                    else
                    {
                        tcMainstring = string.Empty;
                    };
                }


                lcQuery = "Select NB.Code,";
                lcQuery = lcQuery + " NB.CompanyCode,";
                lcQuery = lcQuery + " NB.Lowshares,";
                lcQuery = lcQuery + " NB.Highshares,";
                lcQuery = lcQuery + " NB.Sharesbrok,";
                lcQuery = lcQuery + " NB.Swing,";
                lcQuery = lcQuery + " NB.AngleID,";
                lcQuery = lcQuery + " NB.DeliveryBrokerage,";
                lcQuery = lcQuery + " NB.ExtraSwingBrokerage,";
                lcQuery = lcQuery + " NB.ExtraDelvSwingBrokerage,";
                lcQuery = lcQuery + " NB.ContractBrokerage,";
                lcQuery = lcQuery + " NB.BONUSBROKERAGE,";
                lcQuery = lcQuery + " ADN.Angle,";
                lcQuery = lcQuery + " oma.DisplayOwn,";
                lcQuery = lcQuery + " oma.Ownertype,";
                lcQuery = lcQuery + " oma.OwnAcctype,";
                lcQuery = lcQuery + " oma.Name1,";
                lcQuery = lcQuery + " oma.Name2,";
                // Concatenates the four trimmed Own fields into one Address column.
                lcQuery = lcQuery + " Trim(oma.Own1) || Trim(oma.Own2) || Trim(oma.Own3) || Trim(oma.Own4) Address ";
                lcQuery = lcQuery + " FROM";
                lcQuery = lcQuery + " Normal_Brokerage NB INNER JOIN OwnMemAsso oma  On NB.code = oma.code ";
                lcQuery = lcQuery + " LEFT JOIN DeviceAngles ADN ON NB.AngleID = ADN.AngleID";
                lcQuery = lcQuery + " WHERE NB.firmno =" + CurrUserObj.FirmNumber + "";
                lcQuery = lcQuery + "  And oma.CompanyCode='NSEEQ'";
                // The Between clause is appended only when a valid range survived the split,
                // giving, for example, "oma.displayown || nb.Lowshares || nb.Highshares Between
                // 'A100' And 'A200'".
                if (tcMainstring.Trim() != string.Empty)
                    lcQuery = lcQuery + " and oma.displayown || nb.Lowshares || nb.Highshares " + tcMainstring;


                dtrNormalBrokerage = objDBConn.Ld_Datatable(lcQuery);
                // p_Error is a ref parameter and is set before the throw, so the caller sees the
                // message even when the exception propagates.
                p_Error = objDBConn.gcErrormessage;
                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);


                return dtrNormalBrokerage;
            }
            finally
            {
                // The connection on objDBConn is closed in finally, so it is released on both success
                // and error.
                DBConnection.Kill(objDBConn);
            }
        }


        /// <summary>
        /// Returns a DataSet with Normal_Brokerage at index 0 and Normal_Delivery at index 1.
        /// tcMainstring supplies the range in the same " TO " form as GetNormalBrokerageBrowse, and
        /// tcSubString chooses the ordering of the second table.
        /// </summary>
        public DataSet GetNormalDeliveryBrokerageBrowse(int tnAngleSelection, string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataSet dtsPerson = new DataSet();
            DataTable dtrNormalBrokerage = null;

            string lcQuery = string.Empty;

            try
            {

                // Split the MainString on 'TO'
                if (tcMainstring.Trim() != string.Empty)
                {
                    // Same range parsing as GetNormalBrokerageBrowse: a valid "X TO Y" becomes a
                    // Between clause, and anything else removes the filter.
                    string[] lcParmWhereClause = tcMainstring.Split(new string[] { " TO " }, StringSplitOptions.None);
                    if (lcParmWhereClause.Length > 1 && lcParmWhereClause[0].Trim() != string.Empty & lcParmWhereClause[1].Trim() != string.Empty)
                    {
                        tcMainstring = " Between '" + lcParmWhereClause[0].Replace("'", "''") + "'" + " And '" + lcParmWhereClause[1].Replace("'", "''") + "'";
                    }
                    else
                    {
                        tcMainstring = string.Empty;
                    };
                }


                lcQuery = lcQuery + "Select NB.Code, ";
                lcQuery = lcQuery + " NB.CompanyCode, ";
                lcQuery = lcQuery + " NB.Lowshares, ";
                lcQuery = lcQuery + " NB.Highshares, ";
                lcQuery = lcQuery + " NB.Sharesbrok, ";
                lcQuery = lcQuery + " NB.Swing, ";
                lcQuery = lcQuery + " NB.AngleID, ";
                lcQuery = lcQuery + " AN.Angle, ";
                lcQuery = lcQuery + " oma.DisplayOwn, ";
                lcQuery = lcQuery + " oma.Ownertype, ";
                lcQuery = lcQuery + " oma.OwnAcctype, ";
                lcQuery = lcQuery + " oma.Name1, ";
                lcQuery = lcQuery + " oma.Name2, ";
                lcQuery = lcQuery + " Trim(oma.Own1) || Trim(oma.Own2) || Trim(oma.Own3) || Trim(oma.Own4) Address ";
                lcQuery = lcQuery + " From ";
                lcQuery = lcQuery + " Normal_Brokerage NB Join OwnMemAsso oma ON NB.code = oma.code";
                lcQuery = lcQuery + " LEFT JOIN DeviceAngles AN ON NB.AngleID = AN.AngleID";
                lcQuery = lcQuery + " WHERE NB.firmno =" + CurrUserObj.FirmNumber + "";
                lcQuery = lcQuery + "  And oma.CompanyCode='NSEEQ'";
                if (tcMainstring.Trim() != string.Empty)
                    lcQuery = lcQuery + " and oma.displayown || nb.Lowshares || nb.Highshares " + tcMainstring + "";

                dtrNormalBrokerage = objDBConn.Ld_Datatable(lcQuery);
                p_Error = objDBConn.gcErrormessage;
                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);

                // Named before copying, so the copied table keeps the name Normal_Brokerage inside
                // the DataSet.
                dtrNormalBrokerage.TableName = "Normal_Brokerage";

                // Copy detaches the rows from objDBConn's table. Clone keeps the column schema with
                // no rows, so the dataset always gets this table even when the result is empty.
                if (((dtrNormalBrokerage != null) && dtrNormalBrokerage.Rows.Count > 0))
                {
                    dtsPerson.Tables.Add(dtrNormalBrokerage.Copy());
                }
                else
                {
                    dtsPerson.Tables.Add(dtrNormalBrokerage.Clone());
                }

                if (tcMainstring.Trim() != string.Empty)
                {
                    string[] lcParmWhereClause = tcMainstring.Split(new string[] { " TO " }, StringSplitOptions.None);
                    if (lcParmWhereClause.Length > 1 && lcParmWhereClause[0].Trim() != string.Empty & lcParmWhereClause[1].Trim() != string.Empty)
                    {
                        tcMainstring = " Between '" + lcParmWhereClause[0].Replace("'", "''") + "'" + " And '" + lcParmWhereClause[1].Replace("'", "''") + "'";
                    };
                }



                if (tcSubString.Trim() != string.Empty)
                {
                    // Only two labels map to sort expressions: "CLIENT ID" sorts by displayown and
                    // "CLIENT NAME" by the trimmed names. Any other text, such as "CODE", clears
                    // ordering.
                    switch (tcSubString.Trim())
                    {
                        case "CLIENT ID":
                            {
                                tcSubString = "oma.displayown";
                                break;
                            }

                        case "CLIENT NAME":
                            {
                                tcSubString = "Trim(oma.Name1) || Trim(oma.Name2)";
                                break;
                            }

                        default:
                            {
                                tcSubString = string.Empty;
                                break;
                            }

                    }
                }



                // The second query selects a combined Name column. Unlike the first, it also
                // requires nb.CompanyCode to equal oma.CompanyCode.
                lcQuery = "Select oma.DisplayOwn,";
                lcQuery = lcQuery + " nb.AngleID,";
                lcQuery = lcQuery + " nb.Code,";
                lcQuery = lcQuery + " nb.Lowshares,";
                lcQuery = lcQuery + " nb.Highshares,";
                lcQuery = lcQuery + " nb.Sharesbrok,";
                lcQuery = lcQuery + " nb.Swing,";
                lcQuery = lcQuery + " nb.CompanyCode,";
                lcQuery = lcQuery + " Trim(oma.Name1)|| Trim(oma.Name2) Name,";
                lcQuery = lcQuery + " Trim(oma.Own1) || Trim(oma.Own2) || Trim(oma.Own3) || Trim(oma.Own4) Address,";
                lcQuery = lcQuery + " an.Angle ";
                lcQuery = lcQuery + " From Normal_Brokerage nb";
                lcQuery = lcQuery + " Inner Join OwnMemAsso oma On nb.code = oma.code";
                lcQuery = lcQuery + " LEFT JOIN DeviceAngles AN ON nb.AngleID = AN.AngleID";

                lcQuery = lcQuery + " Where nb.firmno = " + CurrUserObj.FirmNumber + "";
                lcQuery = lcQuery + " And nb.CompanyCode= oma.CompanyCode And oma.CompanyCode='NSEEQ'";
                if (tcMainstring.Trim() != string.Empty)
                    lcQuery = lcQuery + " And oma.displayown||nb.Lowshares||nb.Highshares";

                // Appended even when empty; it then adds only spaces, leaving the query valid.
                lcQuery = lcQuery + " " + tcMainstring + " ";
                if (tcSubString.Trim() != string.Empty)
                    lcQuery = lcQuery + " Order By " + tcSubString + " ";


                // objDBConn is initialised again for this user before the second Ld_Datatable call
                // on the same connection object.
                string cConnection = DBConnection.Initconnection(CurrUserObj, objDBConn, "");


                dtrNormalBrokerage = objDBConn.Ld_Datatable(lcQuery);
                p_Error = objDBConn.gcErrormessage;
                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);

                // The distinct name keeps this table apart from Normal_Brokerage already in
                // dtsPerson.
                dtrNormalBrokerage.TableName = "Normal_Delivery";

                //Fill The Local Data Fill
                if (((dtrNormalBrokerage != null) && dtrNormalBrokerage.Rows.Count > 0))
                {
                    dtsPerson.Tables.Add(dtrNormalBrokerage.Copy());
                }
                else
                {
                    dtsPerson.Tables.Add(dtrNormalBrokerage.Clone());
                }

                return dtsPerson;
            }
            finally
            {
                // Runs once, after both queries or on the first exception, so the connection is
                // released on every exit.
                DBConnection.Kill(objDBConn);
            }
        }


        #endregion "PublicFunctions"
    }



}
