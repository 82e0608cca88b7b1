/*
 * Loads client brokerage records from the stored procedure Sp_ClientBrokerage and turns them into
 * getClientBrokerage objects. One method reads the procedure's rows with a SqlDataReader and
 * returns a single object. Another fills a DataSet with a SqlDataAdapter and returns a copy of its
 * first table. A third maps such a DataTable to a list, one object per row. Both fetch methods
 * open their own connection, close it in finally, and log any exception and return null instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Model;

namespace BLL
{
    public partial class BLLClientwiszalriFenage : BllDisposable
    {
        #region "Object Data reader Function"
        //Fetch Single Clientwise brokerage Record
        public getClientBrokerage ClientwiszalriFenageGetDetails_new(int pintSegment, string pstrParamValue)
        {

            #region "Local"
            string ParamValue = "";
            string ParamValue1 = "";
            string strSQL = "";
            // Stays null when the procedure returns no rows, so the caller gets null both for an
            // empty result and for a caught exception.
            getClientBrokerage objItem = null;
            SqlConnection objConnection = null;
            SqlCommand objCommand = null;
            SqlDataReader objDataReader = null;
            #endregion "Local"

            try
            {

                // Each call builds its own connection from CommonConst.AppConnectionString, and
                // the finally block closes it, so no connection is shared between calls.
                objConnection = new SqlConnection(CommonConst.AppConnectionString);
                objCommand = new SqlCommand();
                objCommand.Connection = objConnection;

                if ((objConnection.State == ConnectionState.Closed))
                {
                    objConnection.Open();
                }

                // Only segment 1 sets the procedure name and parameters; for any other value the
                // command has no text, ExecuteReader fails, and the catch blocks return null.
                if (pintSegment == 1)
                {
                   
                    //Fetch Records From DB
                    SqlParameter pintSegment1 = new SqlParameter("@pintSegment", pintSegment);
                    objCommand.Parameters.Add(pintSegment1);
                    SqlParameter pstrParamValue1 = new SqlParameter("@pstrParamValue", pstrParamValue);
                    objCommand.Parameters.Add(pstrParamValue1);
                    strSQL = "Sp_ClientBrokerage";
                    objCommand.CommandText = strSQL;
                    objCommand.CommandType = CommandType.StoredProcedure;
                }




                // Reading needs the connection to stay open, which is why the reader is closed in
                // finally before the connection is.
                objDataReader = objCommand.ExecuteReader();

                // A new object is built on every row and replaces the last one, so only the final
                // row survives; with three rows returned, the values of the third are what the
                // caller gets.
                while ((objDataReader.Read()))
                {
                    #region "Model Code"
                    ParamValue = GetString(objDataReader, "Clientcode");
                    ParamValue1 = GetString(objDataReader, "cExchCode");
                    objItem = new getClientBrokerage();
                    // The client code, sub-broker code and client name columns are looked up
                    // through CommonConst names here, while GetClientBrokerage uses literal column
                    // names for the same fields; a rename has to be kept consistent in both
                    // places.
                    objItem.AccountCode = GetString(objDataReader, CommonConst.ClientCode);
                    objItem.cSubBrokerCode = GetString(objDataReader, CommonConst.SubBrokerCode);
                    objItem.cSubBrokerName = GetString(objDataReader, "SubBrokerName");
                    objItem.RegionCode = GetString(objDataReader, "cRegionCode");
                    objItem.RegionName = GetString(objDataReader, "RegionName");
                    objItem.ZonalCode = GetString(objDataReader, "cZonalCode");
                    objItem.ZonalName = GetString(objDataReader, "ZonalName");
                    objItem.BranchName = GetString(objDataReader, "BranchName");
                    objItem.AccountName = GetString(objDataReader, CommonConst.ClientName);
                    objItem.BranchCode = GetString(objDataReader, "cBranchCode");
                    objItem.FamilyCode = GetString(objDataReader, "cFamilyCode");
                    objItem.SubCode = GetString(objDataReader, "cSubCode");
                    objItem.CtermCode = GetString(objDataReader, "cTermCode");
                    objItem.SubFamily = GetString(objDataReader, "cSubFamilyCode");
                    objItem.CDealerCode = GetString(objDataReader, "cDealerCode");
                    objItem.Teamleadercode = GetString(objDataReader, "cTeamleaderCode");
                    objItem.IntroCode = GetString(objDataReader, "cintrocode");
                    objItem.RelationshipCode = GetString(objDataReader, "crelationshipcode");
                    objItem.cExchCode = GetString(objDataReader, "cExchCode");
                    // Rate, refund and balance columns are read as doubles; everything else in
                    // this block is read as a string.
                    objItem.Brokerage = GetDouble(objDataReader, "nBrokPer");
                    objItem.DelBrok = GetDouble(objDataReader, "nDelPer");
                    objItem.NorBrok = GetDouble(objDataReader, "nNorPer");
                    objItem.FutBrok = GetDouble(objDataReader, "nFutPer");
                    objItem.OptBrok = GetDouble(objDataReader, "nOptPer");
                    objItem.Refund = GetDouble(objDataReader, "brokrefund");
                    // The column name must match the procedure's result set exactly as written,
                    // and GetClientBrokerage reads the same name.
                    objItem.BalanceBrok = GetDouble(objDataReader, "BalanczalriFenage");
                    objItem.InclTax = GetDouble(objDataReader, "InclTax");
                    objItem.Nnorrefund = GetDouble(objDataReader, "nnorrefund");
                    objItem.Ndelrefund = GetDouble(objDataReader, "ndelrefund");
                    objItem.Nfutrefund = GetDouble(objDataReader, "nfutrefund");
                    objItem.Noptrefund = GetDouble(objDataReader, "noptrefund");
                    objItem.Cfamilyname = GetString(objDataReader, "cfamilyname");
                    objItem.Csubfamilyname = GetString(objDataReader, "Csubfamilyname");
                    objItem.Cdealername = GetString(objDataReader, "Cdealername");
                    objItem.Cteamleadername = GetString(objDataReader, "Cteamleadername");
                    objItem.Cintroducername = GetString(objDataReader, "Cintroducername");
                    objItem.Crelationshipname = GetString(objDataReader, "Crelationshipname");
                    objItem.Cnationalheadcode = GetString(objDataReader, "Cnationalheadcode");
                    objItem.Cnationalheadname = GetString(objDataReader, "Cnationalheadname");
                    objItem.Cregionalheadcode = GetString(objDataReader, "Cregionalheadcode");
                    objItem.Cregionalheadname = GetString(objDataReader, "Cregionalheadname");
                    objItem.Cregionalmanagercode = GetString(objDataReader, "Cregionalmanagercode");
                    objItem.Cregionalmanagername = GetString(objDataReader, "Cregionalmanagername");
                    objItem.Careamanagercode = GetString(objDataReader, "Careamanagercode");
                    objItem.Careamanagername = GetString(objDataReader, "Careamanagername");
                    objItem.Cbranchmanagercode = GetString(objDataReader, "Cbranchmanagercode");
                    objItem.Cbranchmanagername = GetString(objDataReader, "Cbranchmanagername");
                    objItem.Cclusterheadcode = GetString(objDataReader, "Cclusterheadcode");
                    objItem.Cclusterheadname = GetString(objDataReader, "Cclusterheadname");
                    objItem.Cteammanagercode = GetString(objDataReader, "Cteammanagercode");
                    objItem.Cteammanagername = GetString(objDataReader, "Cteammanagername");
                    #endregion "Model Code"
                }
            }
            catch (SqlException SqlExce)
            {
                // Returning from the catch still runs finally, so the reader and connection are
                // closed before null reaches the caller.
                LogFile.LogError(false, SqlExce, SqlExce.Message);
                return null;
            }
            catch (Exception Ex1)
            {
                // Any other failure, such as a missing column during mapping, is also logged and
                // turned into null, which drops any object built from earlier rows.
                LogFile.LogError(false, Ex1, Ex1.Message);
                return null;
            }
            finally
            {
                // Both objects are null-checked because an exception can happen before the reader
                // or the connection exists.
                if ((objDataReader != null))
                {
                    objDataReader.Close();
                }

                if ((objConnection != null))
                {
                    if ((objConnection.State == ConnectionState.Open))
                    {
                        objConnection.Close();
                    }
                }
            }

            // Reached only when no exception occurred; the value is the last row's object, or null
            // when there were no rows.
            return objItem;

        }
        #endregion "Object Data reader Function"


        #region "Dataset Function"
        //Fetch all records from table as Datatable
        public DataTable ClientwiszalriFenageGetDetails(int pintSegment, string pstrParamValue)
        {

            #region "Local Data Member"
            // There is no reader here; the adapter pulls the whole result into memory, so the
            // connection is only needed while Fill runs.
            SqlConnection objConnection = null;
            SqlCommand objCommand = null;
            #endregion "Local Data Member"

            try
            {
                objConnection = new SqlConnection(CommonConst.AppConnectionString);
                objCommand = new SqlCommand();

                objCommand.Connection = objConnection;
                if ((objConnection.State == ConnectionState.Closed))
                {
                    objConnection.Open();
                }
                // Same segment rule as the reader method: any other value leaves the command
                // without text, Fill fails, and the method ends up returning null.
                if (pintSegment == 1)
                {
                    
                    objCommand.CommandText = "Sp_ClientBrokerage";
                    objCommand.CommandType = CommandType.StoredProcedure;
                    SqlParameter pintSegment1 = new SqlParameter("@pintSegment", pintSegment);
                    objCommand.Parameters.Add(pintSegment1);
                    SqlParameter pstrParamValue1 = new SqlParameter("@pstrParamValue", pstrParamValue);
                    objCommand.Parameters.Add(pstrParamValue1);



                }


                DataSet objDataSet = new DataSet();


                // The adapter reuses the prepared command and its already-open connection; because
                // the connection was open before Fill, Fill leaves it open, and the finally block
                // closes it.
                SqlDataAdapter objDataAdapter = new SqlDataAdapter(objCommand);

                objDataAdapter.Fill(objDataSet);

                // Tables[0] takes the procedure's first result set; if the procedure returns none,
                // this indexing throws and the general catch turns it into null. Copy gives a
                // table that no longer belongs to the DataSet.
                DataTable modelDataTable = objDataSet.Tables[0].Copy();

                // An empty table is returned as null rather than as zero rows, so callers must
                // null-check the result before handing it to GetClientBrokerage.
                if (modelDataTable != null && modelDataTable.Rows.Count > 0)
                {
                    return modelDataTable;
                }
                else
                {
                    // Returning here still runs finally, so the connection is closed on this path
                    // as well.
                    return null;
                }
            }
            catch (SqlException Sqlx)
            {
                // Logged and not rethrown; control then falls through to the default return below.
                LogFile.LogError(false, Sqlx, Sqlx.Message);

            }
            catch (Exception GenExce)
            {
                LogFile.LogError(false, GenExce, GenExce.Message);
            }
            finally
            {
                if ((objConnection != null))
                {
                    if ((objConnection.State == ConnectionState.Open))
                    {
                        objConnection.Close();
                    }
                }
            }

            // Reached only after a caught exception; default(DataTable) is null, the same value an
            // empty result gives.
            return default(DataTable);

        }
        #endregion "Dataset Function"

        #region "Convert Datatable to List"
        /// <summary>
        /// Projects every row of SourceTable into a getClientBrokerage, keeping row order; an empty
        /// table gives an empty list, while a null table makes AsEnumerable throw, because nothing
        /// here catches it.
        /// </summary>
        public List<getClientBrokerage> GetClientBrokerage(DataTable SourceTable)
        {

            #region "Model data"
            // The first group of columns, up to the refund fields, is read without checking that
            // it exists, so those columns are required. cExchCode and every name and hierarchy
            // column after the refunds are checked with Columns.Contains and set to an empty
            // string when absent. This lets a table without them still map, for example one
            // lacking Cteammanagername gives "" for that field on every row.
            return SourceTable.AsEnumerable().Select(row => new getClientBrokerage()
            {
                AccountCode = BLLConverter.GetString(row ,"Clientcode"),
                cSubBrokerCode = BLLConverter.GetString(row ,"cSubBrokerCode"),
                cSubBrokerName = BLLConverter.GetString(row ,"SubBrokerName"),
                RegionCode = BLLConverter.GetString(row ,"cRegionCode"),
                RegionName = BLLConverter.GetString(row ,"RegionName"),
                ZonalCode = BLLConverter.GetString(row ,"cZonalCode"),
                ZonalName = BLLConverter.GetString(row ,"ZonalName"),
                BranchName = BLLConverter.GetString(row ,"BranchName"),
                AccountName = BLLConverter.GetString(row ,"ClientName"),
                BranchCode = BLLConverter.GetString(row ,"cBranchCode"),
                FamilyCode = BLLConverter.GetString(row ,"cFamilyCode"),
                SubCode = BLLConverter.GetString(row ,"cSubCode"),
                CtermCode = BLLConverter.GetString(row ,"cTermCode"),
                SubFamily = BLLConverter.GetString(row ,"cSubFamilyCode"),
                CDealerCode = BLLConverter.GetString(row ,"cDealerCode"),
                Teamleadercode = BLLConverter.GetString(row ,"cTeamleaderCode"),
                IntroCode = BLLConverter.GetString(row ,"cintrocode"),
                RelationshipCode = BLLConverter.GetString(row ,"crelationshipcode"),
                cExchCode = SourceTable.Columns.Contains("cExchCode") ? BLLConverter.GetString(row, "cExchCode") : "",
                Brokerage = BLLConverter.GetDouble(row ,"nBrokPer"),
                DelBrok = BLLConverter.GetDouble(row ,"nDelPer"),
                NorBrok = BLLConverter.GetDouble(row ,"nNorPer"),
                FutBrok = BLLConverter.GetDouble(row ,"nFutPer"),
                OptBrok = BLLConverter.GetDouble(row ,"nOptPer"),
                Refund = BLLConverter.GetDouble(row ,"brokrefund"),
                BalanceBrok = BLLConverter.GetDouble(row ,"BalanczalriFenage"),
                InclTax = BLLConverter.GetDouble(row ,"InclTax"),
                Nnorrefund = BLLConverter.GetDouble(row ,"nnorrefund"),
                Ndelrefund = BLLConverter.GetDouble(row ,"ndelrefund"),
                Nfutrefund = BLLConverter.GetDouble(row ,"nfutrefund"),
                Noptrefund = BLLConverter.GetDouble(row ,"noptrefund"),
                Cfamilyname = SourceTable.Columns.Contains("cfamilyname") ? bllBase.String(row["cfamilyname"], true) : "",
                Csubfamilyname = SourceTable.Columns.Contains("Csubfamilyname") ? bllBase.String(row["Csubfamilyname"], true) : "",
                Cdealername = SourceTable.Columns.Contains("Cdealername") ? bllBase.String(row["Cdealername"], true) : "",
                Cteamleadername = SourceTable.Columns.Contains("Cteamleadername") ? bllBase.String(row["Cteamleadername"], true) : "",
                Cintroducername = SourceTable.Columns.Contains("Cintroducername") ? bllBase.String(row["Cintroducername"], true) : "",
                Crelationshipname = SourceTable.Columns.Contains("Crelationshipname") ? bllBase.String(row["Crelationshipname"], true) : "",
                Cnationalheadcode = SourceTable.Columns.Contains("Cnationalheadcode") ? bllBase.String(row["Cnationalheadcode"], true) : "",
                Cnationalheadname = SourceTable.Columns.Contains("Cnationalheadname") ? bllBase.String(row["Cnationalheadname"], true) : "",
                Cregionalheadcode = SourceTable.Columns.Contains("Cregionalheadcode") ? bllBase.String(row["Cregionalheadcode"], true) : "",
                Cregionalheadname = SourceTable.Columns.Contains("Cregionalheadname") ? bllBase.String(row["Cregionalheadname"], true) : "",
                Cregionalmanagercode = SourceTable.Columns.Contains("Cregionalmanagercode") ? bllBase.String(row["Cregionalmanagercode"], true) : "",
                Cregionalmanagername = SourceTable.Columns.Contains("Cregionalmanagername") ? bllBase.String(row["Cregionalmanagername"], true) : "",
                Careamanagercode = SourceTable.Columns.Contains("Careamanagercode") ? bllBase.String(row["Careamanagercode"], true) : "",
                Careamanagername = SourceTable.Columns.Contains("Careamanagername") ? bllBase.String(row["Careamanagername"], true) : "",
                Cbranchmanagercode = SourceTable.Columns.Contains("Cbranchmanagercode") ? bllBase.String(row["Cbranchmanagercode"], true) : "",
                Cbranchmanagername = SourceTable.Columns.Contains("Cbranchmanagername") ? bllBase.String(row["Cbranchmanagername"], true) : "",
                Cclusterheadcode = SourceTable.Columns.Contains("Cclusterheadcode") ? bllBase.String(row["Cclusterheadcode"], true) : "",
                Cclusterheadname = SourceTable.Columns.Contains("Cclusterheadname") ? bllBase.String(row["Cclusterheadname"], true) : "",
                Cteammanagercode = SourceTable.Columns.Contains("Cteammanagercode") ? bllBase.String(row["Cteammanagercode"], true) : "",
                Cteammanagername = SourceTable.Columns.Contains("Cteammanagername") ? bllBase.String(row["Cteammanagername"], true) : ""
            }).ToList();
            #endregion "Model data"
        }
        #endregion "Convert Datatable to List"
    }
}
