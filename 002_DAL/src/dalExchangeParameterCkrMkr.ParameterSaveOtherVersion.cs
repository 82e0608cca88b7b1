/*
 * Records an option-history entry, then turns a list of field/value rows into the parameters of
 * one stored-procedure call and runs it. The outcome is reported as a message string, which is
 * both returned and passed back through gMessage. Two marker field names get fixed parameters
 * instead of per-field ones. Every other field is sent as an Int32 flag or as a string, depending
 * on whether its name appears in vCnvrtFlds_YN20.
 */
using System;
using Model;
using System.Data;
using A;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace DAL
{
    public partial class dalExchangeParameterCkrMkr
    {
        public string SetExchangeParameterCkrMkr(List<getExchangeParameterCheckerMaker> vExchangeParameterCkrMkrList, string vCnvrtFlds_02YN, string vCnvrtFlds_YN20, int naspuniqueid, out string gMessage)
        {
            gMessage = null;
            DbCommand dbCommand = null;

            try
            {
                dalLDClassLibrary myDal = new dalLDClassLibrary(CurrUserObj);
                info oi = info.Configurations;
                string actionName = oi.OptionNum[03012];
                // The history entry is written before the list is checked, so it is recorded even
                // when the list is empty. Its type text depends on whether naspuniqueid equals
                // 2047.
                myDal.OptionHistory(actionName, oi.OptionHistoryPrefix + (naspuniqueid == 2047 ? oi.OptionType[07010] : oi.OptionType[07009]) + oi.OptionHistorySuffix, naspuniqueid, oi.STR_Delete_1, "", "", 0, true);

                // With an empty list no command is built, and the NR_Msg6 message is returned.
                if (vExchangeParameterCkrMkrList.Count > 0)
                {
                    dbCommand = _database.GetStoredProcCommand(oi.SP[30040]); //LDEXCHANGEPRM2
                    int _fldIndx = 0;
                    foreach (var aData in vExchangeParameterCkrMkrList)
                    {
                        if (aData.FIELDNAME.Trim() != oi.SysDef[14010] && aData.FIELDNAME.Trim() != oi.SysDef[14011])
                        {
                            // This is a substring test: it matches whenever the upper-cased,
                            // trimmed name occurs anywhere inside vCnvrtFlds_YN20.
                            if (vCnvrtFlds_YN20.IndexOf(aData.FIELDNAME.ToString().ToUpper().Trim()) >= 0)
                            {
                                // The flag is IsConsiderFields only when the trimmed UPDATED
                                // equals STR_Updated_Yes; otherwise it is IsNotConsiderFields.
                                _database.AddInParameter(dbCommand, oi.STR1102 + aData.FIELDNAME.Trim(), DbType.Int32, aData.UPDATED.Trim() == oi.STR_Updated_Yes ? oi.IsConsiderFields : oi.IsNotConsiderFields);
                            }
                            else
                            {
                                // A null or whitespace UPDATED becomes STR_Blank. Any other value
                                // is passed untrimmed.
                                _database.AddInParameter(dbCommand, oi.STR1102 + aData.FIELDNAME.Trim(), DbType.String, String.IsNullOrWhiteSpace(aData.UPDATED) ? oi.STR_Blank : aData.UPDATED);
                            }

                            _fldIndx = _fldIndx + 1;
                        }
                        else
                        {
                            if (aData.FIELDNAME.Trim() == oi.SysDef[14011])
                            {
                                _database.AddInParameter(dbCommand, oi.STR1112, DbType.Int32, 0);
                            }
                            else
                            {
                                // The current time is formatted with DisplayFormat[6] and parsed
                                // back, keeping only what that format shows.
                                _database.AddInParameter(dbCommand, oi.STR1113, DbType.Date, (Convert.ToDateTime(DateTime.Now.ToString(oi.DisplayFormat[6]))));
                            }
                        }
                    }
                    int _retRows = _database.ExecuteNonQuery(dbCommand);
                    gMessage =oi.OK_Msg28;
                }
                else
                {
                    gMessage = oi.NR_Msg6;
                }
            }
            catch (Exception ex)
            {
                // Failures are not rethrown. The exception text becomes the returned message.
                gMessage = ex.Message;
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();

            }
            return gMessage;

        }

    }



}
