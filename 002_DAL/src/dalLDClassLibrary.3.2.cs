using System;
using System.Data;
using System.Linq;
using Ldcommon;
using Model;

namespace DAL
{
    public partial class dalLDClassLibrary : DalDispose
    {
        /// <summary>
        /// Never throws. Any failure returns whatever table was assigned by then, at first an empty
        /// one, even for an error reported with Message true.
        /// </summary>
        public DataTable getSettlementmasterwithoutexception(int tnDatasessionid, int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, bool Message = true)
        {
            DataTable loDatatable = new DataTable();


            try
            {
                var loddauddataad = new AldeRia.ldclasslibrary();
                loDatatable = loddauddataad.getSettlementmaster(tnDatasessionid, tnAngleselection, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, cb4c2e49d99991bd941af79c0ce3d649d);

                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;

                // With Message false the error text is ignored and the table is returned as is.
                if (Message && ErrorHelper.HasError(c4c6654ee609396e2b18ba649fc1f5a48) == true)
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }

                // Under the BSE_GDL licence only delivery rows (booktypecode "D") are kept.
                // CopyToDataTable throws when no row matches, and the catch below then returns the
                // table unfiltered.
                if (c8d82dc5e96f52d45aaaf5c7a133f39ac.lcLicVal == "BSE_GDL" && loDatatable != null && loDatatable.Rows.Count > 0)
                {
                    loDatatable = loDatatable.AsEnumerable().Where(i => i.Field<string>("booktypecode") == "D").CopyToDataTable();
                }


                return loDatatable;

            }
            catch (Exception)
            {
                return loDatatable;
            }
            finally
            {
                // Runs on every path, so the connection is killed even when the query fails.
                DBConnection.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }



        /// <summary>
        /// Reads another firm's calendar by pointing the shared settings at OtherFirmNumber for one
        /// query.
        /// </summary>
        public DataTable getOtherFirmSettlementmaster(int tnDatasessionid, int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string OtherFirmNumber, bool Message = true)
        {
            DataTable loDatatable = null;


            try
            {
                var loddauddataad = new AldeRia.ldclasslibrary();
                var firmNUmber = c8d82dc5e96f52d45aaaf5c7a133f39ac.FirmNumber;
                // Switched before Initconnection is called with these settings.
                c8d82dc5e96f52d45aaaf5c7a133f39ac.FirmNumber = OtherFirmNumber;
                string lcErrormsg = Ldcommon.DBConnection.Initconnection(c8d82dc5e96f52d45aaaf5c7a133f39ac, cb4c2e49d99991bd941af79c0ce3d649d, "");
                loDatatable = loddauddataad.getSettlementmaster(tnDatasessionid, tnAngleselection, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, cb4c2e49d99991bd941af79c0ce3d649d);
                // Restored so that later calls on this object use the caller's own firm again.
                c8d82dc5e96f52d45aaaf5c7a133f39ac.FirmNumber = firmNUmber;

                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;

                if (Message && ErrorHelper.HasError(c4c6654ee609396e2b18ba649fc1f5a48) == true)
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }

                if (c8d82dc5e96f52d45aaaf5c7a133f39ac.lcLicVal == "BSE_GDL" && loDatatable != null && loDatatable.Rows.Count > 0)
                {
                    // Here, if no row has booktypecode "D", CopyToDataTable throws and the error
                    // leaves the method.
                    loDatatable = loDatatable.AsEnumerable().Where(i => i.Field<string>("booktypecode") == "D").CopyToDataTable();
                }


                return loDatatable;

            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception that carries only the message.
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }

        /// <summary>
        /// With no catch, a data-layer error propagates after the connection is killed.
        /// </summary>
        public DataTable getBillprefix(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            DataTable loDatatable = null;

            try
            {
                Ldmasters.ldclasslibrary loDatalayer = new Ldmasters.ldclasslibrary();
                loDatatable = loDatalayer.getBillprefix(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;

                if (ErrorHelper.HasError(c4c6654ee609396e2b18ba649fc1f5a48) == true)
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }

                return loDatatable;
            }
            finally
            {
                DBConnection.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }

        public string UpdateLD_DebtCrdt(string tcXmlfile, DateTime tdTransdate)
        {
            string lcDataset = string.Empty;
            string lc_Errormsg = string.Empty;
            Ageing.Ageingdetails p_Attddauddataac = new Ageing.Ageingdetails();

            try
            {
                lcDataset = p_Attddauddataac.SaveMtfClientIgnore(cb4c2e49d99991bd941af79c0ce3d649d, tcXmlfile, tdTransdate);

                lc_Errormsg = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasError(lc_Errormsg, out lc_Errormsg)) throw new Exception(lc_Errormsg);
            }
            finally
            {
                DBConnection.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
                // Disposed on every path, after the connection is killed.
                p_Attddauddataac.Dispose(); p_Attddauddataac = null;
            }

            return lcDataset;
        }

        public string GetAccountCode()
        {
            try
            {
                #region CODE
                string brclCodes = "";
                foreach (var client in cb4c2e49d99991bd941af79c0ce3d649d.gaSubbranchclient)
                {
                    if (client.Trim() != "")
                    {
                        brclCodes += client.Trim() + "','";
                    }
                }
                // For codes "A1", " B2 " and "", the result is "'A1','B2','')". Blank codes are
                // skipped, and the trailing "'," plus "')" leaves an empty literal. The caller
                // supplies the opening parenthesis. With no codes the result is "'')".
                brclCodes = "'" + brclCodes.Replace("','", "','") + "')";
                brclCodes = brclCodes.Replace("'','", "");
                #endregion
                return brclCodes;
            }
            finally
            {
                DBConnection.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }

        public void OptionHistory(string MenuName, int AspUniqId, string Resolution = " ")
        {
            try
            {
                // Every text value passes through SqlText, so single quotes inside the literals
                // are doubled. AspUniqId goes in unquoted as a number.
                string RightsHistoryInsert = "INSERT INTO RightsHistory(BRCD, CLCD, MenuName, AspUniqueName, Ipaddress, Useragent, ServerName, RightsDate, Resolution) VALUES(";
                RightsHistoryInsert = RightsHistoryInsert + "'" + SqlText(c8d82dc5e96f52d45aaaf5c7a133f39ac.FirmNumber) + "', '" + SqlText(c8d82dc5e96f52d45aaaf5c7a133f39ac.UserName.ToUpper()) + "',";
                RightsHistoryInsert = RightsHistoryInsert + "'" + SqlText(MenuName) + "'," + AspUniqId.ToString() + ",";
                RightsHistoryInsert = RightsHistoryInsert + "'" + SqlText(cb4c2e49d99991bd941af79c0ce3d649d.gcLoginipaddress) + "','" + SqlText(Resolution) + "',";
                // The row time comes from the database clock.
                RightsHistoryInsert = RightsHistoryInsert + "SYSDATE)";

                cb4c2e49d99991bd941af79c0ce3d649d.Ld_Datatable(RightsHistoryInsert);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;

                if (ErrorHelper.HasError(c4c6654ee609396e2b18ba649fc1f5a48)) throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
            }
            finally
            {
                DBConnection.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }

        /// <summary>
        /// Doubles single quotes, so O'Brien becomes O''Brien. Null stays null and concatenates as
        /// empty text.
        /// </summary>
        private static string SqlText(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
