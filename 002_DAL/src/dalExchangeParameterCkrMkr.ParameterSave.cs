/*
 * Saves the exchange segment parameter setup by recording an option-history entry, then building
 * one stored procedure command from the field list and executing it once. Each field becomes a
 * "PC_"-prefixed input parameter. Outcome is reported as a message string, returned and passed
 * out, rather than thrown.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public partial class dalExchangeParameterCkrMkr : DalDispose
    {
        public string SetExchangeParameterCkrMkr(List<Model.getExchangeParameterCheckerMaker> vExchangeParameterCkrMkrList, string vCnvrtFlds_02YN, string vCnvrtFlds_YN20, int naspuniqueid, out string gMessage)
        {
            gMessage = null;

            DbCommand dbCmd = null;
            try
            {
                try
                {
                    // ## Save History
                    dalLDClassLibrary gdalLDClassLibrary = new dalLDClassLibrary(CurrUserObj);
                    // History is written before the list is checked, so it is recorded even when
                    // the list is empty.
                    gdalLDClassLibrary.OptionHistory(this.CurrUserObj.VSEGMENTNAME, "SETUP > Exchange Segment Parameter Setup", naspuniqueid, "", "", "", 0, true, 1);
                    if (vExchangeParameterCkrMkrList.Count > 0)
                    {

                        dbCmd = _database.GetStoredProcCommand("GUI_UDPSETUPECHRPRMTRSP");
                        int UpdatedRecords = 0;
                        foreach (Model.getExchangeParameterCheckerMaker gRecords in vExchangeParameterCkrMkrList)
                        {

                            // INSPECTIONIND and STATUS skip the UI value and are filled with fixed
                            // values in the else branch.
                            if (gRecords.FIELDNAME.Trim() != "INSPECTIONIND" && gRecords.FIELDNAME.Trim() != "STATUS") //ignore field Inspection Indicator from UI
                            {
                                // Matches when the trimmed upper-case field name appears anywhere
                                // in the string, since IndexOf is a substring test.
                                if (0 <= vCnvrtFlds_YN20.IndexOf(gRecords.FIELDNAME.ToString().ToUpper().Trim()))
                                {
                                   
                                    // For example, UPDATED "Y" sends 1, while "N" or any other
                                    // text sends 0.
                                    _database.AddInParameter(dbCmd, "PC_" + gRecords.FIELDNAME.Trim(), DbType.Int32, gRecords.UPDATED.Trim() == "Y" ? "1" : "0");//checker&maker: if y then 1 else 0
                                }
                                else
                                {
                                    // Null or whitespace-only values are sent as an empty string.
                                    _database.AddInParameter(dbCmd, "PC_" + gRecords.FIELDNAME.Trim(), DbType.String, string.IsNullOrWhiteSpace(gRecords.UPDATED) ? "" : gRecords.UPDATED);

                                }
                                UpdatedRecords++;

                            }
                            else
                            {
                                if (gRecords.FIELDNAME.Trim() != "STATUS")
                                {
                                    _database.AddInParameter(dbCmd, "PC_INSPECTIONIND", DbType.Int32, 0);
                                }
                                else
                                {
                                    // Formatting and reparsing drops the time, so only today's
                                    // date is sent.
                                    _database.AddInParameter(dbCmd, "PC_STATUS", DbType.Date, Convert.ToDateTime(System.DateTime.Now.ToString("dd/MMM/yyyy")));
                                }
                            }
                        }

                        int effectedRows = _database.ExecuteNonQuery(dbCmd);
                        gMessage = "DONE";
                    }
                    else
                    {
                        gMessage = "No Data";
                    }
                }
                catch (Exception X)
                {
                    // Any failure, including in the history call, becomes the returned message.
                    gMessage = X.Message;

                }
            }
            finally
            {
                // Runs on success and failure; dbCmd stays null when the list was empty.
                if (dbCmd != null)
                {
                    dbCmd.Dispose();
                }
            }

            return gMessage;
        }

    }
}
