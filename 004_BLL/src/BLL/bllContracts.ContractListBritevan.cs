/*
 * Builds a flat list of CpmmonContractEntity objects for contract reports from contract rows and
 * journal charge rows. FillContractListBritevan narrows the contract table with a firm-specific
 * CTYPE filter and an optional configured row cap. It joins each contract row to scrip rows in
 * Requires.Tables[2] by scrip code, mapping each pair one of two ways depending on FiredFrom. It
 * then appends charge entries from matching journal rows, filters or sorts by ReportType, and
 * applies a firm-specific sign change. NormalizeContractNumber is a separate helper that rewrites
 * a contract number for one firm.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model.MainReport;

namespace BLL
{
    /// <summary>
    /// The Class use for the all contract operations.
    /// </summary>
    public partial class bllContracts : BllDisposable
    {
        /// <summary>
        /// For firm 464611 the input is reparsed as a long and written back, so "00123" becomes
        /// "123". Other firms get the string back unchanged.
        /// </summary>
        private string NormalizeContractNumber(string Valid)
        {
            if (CurrUserObj.FirmNumber == "464611")
            {
                long Cnvrtnotlong = 0;
                // When parsing fails, for example on null, "", "12A" or a value beyond the long
                // range, Cnvrtnotlong keeps its initial 0 and the method returns "0". The result
                // of TryParse is not checked.
                bool converted = long.TryParse(Valid, out Cnvrtnotlong);

                return Convert.ToString(Cnvrtnotlong);
            }
            else
                return Valid;
        }


        /// <summary>
        /// Builds the contract list without using date-wise select statements, to reduce execution time.
        /// </summary>
        public List<CpmmonContractEntity> FillContractListBritevan(DataSet Requires, DataTable dtCont, DataTable dtProd, DataTable dtEsetup, DataTable dtJournal, DateTime TransactionDate, int tnAnglselection = 0, string ReportType = "", string FiredFrom = "", int tnEnableclearcorp = 0)
        {
            try
            {
                DataTable dt;
                // For firm 413985 with selection 50 or 51, transfer and closing rows (CTYPE TRF or
                // CLS) are dropped. ToTable copies the filtered view into a new table, but the
                // RowFilter remains set on the caller's dtCont.DefaultView after this method
                // returns.
                if (CurrUserObj.FirmNumber == "413985" && (tnAnglselection == 50 || tnAnglselection == 51))
                {
                    dtCont.DefaultView.RowFilter = "CTYPE not in ('TRF','CLS')";
                    dt = dtCont.DefaultView.ToTable();
                }
                else
                {
                    // In every other case dt is the caller's own table. The later steps only read
                    // it or replace dt with a new table, so dtCont itself is not changed.
                    dt = dtCont;
                }

                // Every assignment below requires Tables[2] to have the named column and a type
                // that can take 0. Otherwise the assignment throws, and the catch block logs and
                // rethrows the exception.
                DataRow dtNew = Requires.Tables[2].NewRow();
                dtNew["ChargeCode"] = 0;
                dtNew["SAUDA_DATE"] = 0;
                dtNew["Exchange"] = 0;
                dtNew["SEGMENT"] = 0;
                dtNew["SETT_NO"] = 0;
                dtNew["TRANSLST_SEQ"] = 0;
                dtNew["SAUDA_DATE"] = 0;
                dtNew["ChargeCode"] = 0;
                dtNew["BUYSELL_FLAG"] = 0;
                dtNew["CONTRACTNO"] = 0;
                dtNew["EXPIRYDATE"] = 0;
                dtNew["STRIKE_PRICE"] = 0;
                dtNew["BUYSELL_FLAG"] = 0;
                dtNew["ChargeCode"] = 0;
                dtNew["SAUDA_DATE"] = 0;
                dtNew["OPTION_TYPE"] = 0;
                dtNew["CONT_RATE"] = 0;
                dtNew["CONT_QTY"] = 0;
                dtNew["CONT_EXCESS"] = 0;
                // When FILTERROWS is configured, only the first N contract rows are kept, and the
                // log entries on either side timestamp the step. A non-numeric value makes
                // Convert.ToInt32 throw. CopyToDataTable throws if no rows remain, for example
                // when N is 0 or dt is empty.
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigDirectVal("FILTERROWS")))
                {
                    bllBase.WriteLog("Config", "Filtered Rows before" + bllBase.WebConfigDirectVal("FILTERROWS") + " time:-" + DateTime.Now.ToString(), "error", true, true);
                    dt = dt.AsEnumerable().Take(Convert.ToInt32(bllBase.WebConfigDirectVal("FILTERROWS"))).CopyToDataTable();
                    bllBase.WriteLog("Config", "Filtered Rows After " + bllBase.WebConfigDirectVal("FILTERROWS") + " time:-" + DateTime.Now.ToString(), "error", true, true);
                }

                List<CpmmonContractEntity> list = new List<CpmmonContractEntity>();
                // Both branches use GroupJoin followed by SelectMany over the group, which acts as
                // an inner join. A contract row whose SCRIP_CD has no ScripCode match is dropped,
                // and a scrip code listed twice in Tables[2] yields two entities for one contract
                // row. The CONTRACTNOTUSER mapping takes BuyNetTotsl from NETRATE, ProductDesc and
                // cPrintscripname from NEW_SCRIP_CD, and TranType from the NORMAL column. Neither
                // branch sets BuySellFlag. Field<T> throws on a type mismatch or on DBNull in a
                // value-type column. Convert.ToInt32 throws on a non-numeric CONTRACTNO, or on a
                // CONTRACTNO or TRANSLST_SEQ outside the int range.
                if(FiredFrom == "CONTRACTNOTUSER")
                {
                    list = dt.AsEnumerable()
                      .GroupJoin(
                          Requires.Tables[2].AsEnumerable(),
                          row => row.Field<string>("SCRIP_CD"),
                          scripRow => scripRow.Field<string>("ScripCode"),
                          (row, scripGroup) => new
                          {
                              Row = row,
                              ScripGroup = scripGroup
                          }
                      )
                      .SelectMany(
                          x => x.ScripGroup,
                          (x, scripRow) => new CpmmonContractEntity
                          {
                              BuyNetTotsl = Convert.ToDouble(x.Row.Field<decimal>("NETRATE")),
                              NetTotslDueTo = Convert.ToDouble(x.Row.Field<decimal>("NETRATE")),
                              OrderNumber = x.Row.Field<string>("ORDER_NO"),
                              ContractNumber = x.Row.Field<string>("CONTRACTNO"),
                              NContractNumber = Convert.ToInt32(x.Row.Field<string>("CONTRACTNO")),
                              INDEX = Convert.ToInt32(x.Row.Field<Int64>("TRANSLST_SEQ")),
                              ScripName = scripRow.Field<string>("ScripName"),
                              ProductDesc = x.Row.Field<string>("NEW_SCRIP_CD"),
                              ProductCode = x.Row.Field<short>("ORIGINAL_BUY_FLAG"),
                              SettlementNumber = x.Row.Field<int>("SETT_NO"),
                              SettleDate = x.Row.Field<DateTime>("EXCH_SETTLEMENT_DUE_DATE"),
                              Segment = scripRow.Field<string>("Segment"),
                              NPRINTNETVALUE = Convert.ToDouble(x.Row.Field<decimal>("NETRATE")),
                              NetTotsl = Convert.ToDouble(x.Row.Field<decimal>("NETRATE")),
                              TradingCode = x.Row.Field<string>("SUB_BROKER"),
                              TranType = x.Row.Field<string>("NORMAL"),
                              cPrintscripname = x.Row.Field<string>("NEW_SCRIP_CD"),
                              ScripCode = scripRow.Field<string>("ScripCode"),
                              Exchange = x.Row.Field<string>("CONTRACT_EXCHANGE"),
                              BookType = x.Row.Field<string>("BK_CD"),
                              CPARTICIPANT = scripRow.Field<string>("Exchange"),
                              IntContNo = Convert.ToInt64(x.Row.Field<string>("CONTRACTNO")),
                              CGSTNUMBER = "",
                              CINVOICENUMBER = "",
                              CGSTPERCENT = 0,
                              CGSTSTATEADDRESS = "",
                              NGSTSTATECODE = 0,
                              SGSTPERCENT = 0,
                              IGSTPERCENT = 0,
                              UGSTPERCENT = 0,
                              NINSTCGST = 0,
                              NINSTSGST = 0,
                              NINSTIGST = 0,
                              NINSTUGST = 0,
                              CGSTNO = "",
                              CGSTSTATE = "",
                              OperationType = "",
                              CCLEARCORP = "",
                              CCLEAREXCHCODE = "",
                              CCLEARBOOKTYPE = ""
                          }
                      ).ToList();
                }
                else
                {
                    // This branch keys INDEX on TRANSLST_SEQ, as the CONTRACTNOTUSER branch
                    // does, and the charge lookup below matches journal TRANSLST_SEQ against
                    // it. BuyNetTotsl also comes from SETTLEMENTPRICE here instead of NETRATE.
                    list = dt.AsEnumerable()
                      .GroupJoin(
                          Requires.Tables[2].AsEnumerable(),
                          row => row.Field<string>("SCRIP_CD"),
                          scripRow => scripRow.Field<string>("ScripCode"),
                          (row, scripGroup) => new
                          {
                              Row = row,
                              ScripGroup = scripGroup
                          }
                      )
                      .SelectMany(
                          x => x.ScripGroup,
                          (x, scripRow) => new CpmmonContractEntity
                          {
                              BuyNetTotsl = Convert.ToDouble(x.Row.Field<decimal>("SETTLEMENTPRICE")),
                              NetTotslDueTo = Convert.ToDouble(x.Row.Field<decimal>("NETRATE")),
                              OrderNumber = x.Row.Field<string>("ORDER_NO"),
                              ContractNumber = x.Row.Field<string>("CONTRACTNO"),
                              NContractNumber = Convert.ToInt32(x.Row.Field<string>("CONTRACTNO")),
                              INDEX = Convert.ToInt32(x.Row.Field<Int64>("TRANSLST_SEQ")),
                              ScripName = scripRow.Field<string>("ScripName"),
                              ProductCode = x.Row.Field<short>("ORIGINAL_BUY_FLAG"),
                              SettlementNumber = x.Row.Field<int>("SETT_NO"),
                              SettleDate = x.Row.Field<DateTime>("EXCH_SETTLEMENT_DUE_DATE"),
                              Segment = scripRow.Field<string>("Segment"),
                              NPRINTNETVALUE = Convert.ToDouble(x.Row.Field<decimal>("NETRATE")),
                              NetTotsl = Convert.ToDouble(x.Row.Field<decimal>("NETRATE")),
                              TradingCode = x.Row.Field<string>("SUB_BROKER"),
                              TranType = "",
                              cPrintscripname = scripRow.Field<string>("ScripName"),
                              ScripCode = scripRow.Field<string>("ScripCode"),
                              Exchange = x.Row.Field<string>("CONTRACT_EXCHANGE"),
                              BookType = x.Row.Field<string>("BK_CD"),
                              CPARTICIPANT = scripRow.Field<string>("Exchange"),
                              IntContNo = Convert.ToInt64(x.Row.Field<string>("CONTRACTNO")),
                              CGSTNUMBER = "",
                              CINVOICENUMBER = "",
                              CGSTPERCENT = 0,
                              CGSTSTATEADDRESS = "",
                              NGSTSTATECODE = 0,
                              SGSTPERCENT = 0,
                              IGSTPERCENT = 0,
                              UGSTPERCENT = 0,
                              NINSTCGST = 0,
                              NINSTSGST = 0,
                              NINSTIGST = 0,
                              NINSTUGST = 0,
                              CGSTNO = "",
                              CGSTSTATE = "",
                              OperationType = "",
                              CCLEARCORP = "",
                              CCLEAREXCHCODE = "",
                              CCLEARBOOKTYPE = ""
                          }
                      ).ToList();
                }

                //Charges Add to the list
                if (list != null && list.Count > 0 && dtJournal != null && dtJournal.Rows.Count > 0)
                {
                    // Each journal row is matched to the first entity whose INDEX equals its
                    // TRANSLST_SEQ, read as short. A journal row with no match is skipped.
                    // Example: a journal row with TRANSLST_SEQ 7 and a contract entity with INDEX
                    // 7 add one CHRG entity with INDEX 7, which lets sorting and grouping keep it
                    // with that trade.
                    foreach (DataRow Journrow in dtJournal.Rows)
                    {
                        var checkexstexstrow = list.Where(a => a.INDEX == Journrow.Field<short>("TRANSLST_SEQ")).FirstOrDefault();

                        if (checkexstexstrow != null)
                        {
                            // Only INDEX comes from the matched entity. Scrip name, settle date,
                            // segment, scrip code and CPARTICIPANT come from list[0], the first
                            // entity in the list, whichever row matched. CPARTICIPANT copies that
                            // entity's Exchange, not the scrip table's Exchange column. The new
                            // entity is flagged "B".
                            int Indx = checkexstexstrow.INDEX;
                            list.Add(new CpmmonContractEntity
                            {
                                BuyNetTotsl = Journrow.Field<double>("MONEY_VALUE"),
                                NetTotslDueTo = Journrow.Field<double>("MONEY_VALUE"),
                                OrderNumber = Journrow.Field<string>("ORDER_NO"),
                                ContractNumber = Journrow.Field<string>("CONTRACTNO"),
                                NContractNumber = Convert.ToInt32(Journrow.Field<string>("CONTRACTNO")),
                                INDEX = Indx,
                                BuySellFlag = "B",
                                ScripName = list[0].ScripName,
                                ProductDesc = Journrow.Field<string>("PROD_ALIAS"),
                                ProductCode = Journrow.Field<short>("PROD_ID"),
                                SettlementNumber = Journrow.Field<int>("SETT_NO"),
                                SettleDate = list[0].SettleDate,
                                Segment = list[0].Segment,
                                NPRINTNETVALUE = Journrow.Field<double>("MONEY_VALUE"),
                                NetTotsl = Journrow.Field<double>("MONEY_VALUE"),
                                TradingCode = Journrow.Field<string>("TRD_ACNT_ID"),
                                TranType = "CHRG",
                                cPrintscripname = Journrow.Field<string>("PROD_ALIAS"),
                                ScripCode = list[0].ScripCode,
                                Exchange = Journrow.Field<string>("CONTRACT_EXCHANGE"),
                                BookType = Journrow.Field<string>("BK_CD"),
                                CPARTICIPANT = list[0].Exchange,
                                IntContNo = Convert.ToInt64(Journrow.Field<string>("CONTRACTNO")),
                                CGSTNUMBER = "",
                                CINVOICENUMBER = "",
                                CGSTPERCENT = 0,
                                CGSTSTATEADDRESS = "",
                                NGSTSTATECODE = 0,
                                SGSTPERCENT = 0,
                                IGSTPERCENT = 0,
                                UGSTPERCENT = 0,
                                NINSTCGST = 0,
                                NINSTSGST = 0,
                                NINSTIGST = 0,
                                NINSTUGST = 0,
                                CGSTNO = "",
                                CGSTSTATE = "",
                                OperationType = "",
                                CCLEARCORP = "B",
                                CCLEAREXCHCODE = "B",
                                CCLEARBOOKTYPE = "B",
                                NCLEARVALLAN = 0
                            });
                        }
                    }
                }

                // For contract notes with OleClass set, only entities flagged B or S are kept.
                // This always includes the appended charge entities. If the list was non-empty but
                // nothing survives, the thrown exception goes through the catch block, which logs
                // and rethrows it. An empty list from the start is returned empty without
                // throwing.
                if (ReportType == "CONTRACT NOTE" && CurrUserObj.OleClass)
                {
                    if (list.Count > 0)
                    {
                        list = list.Where(a => a.BuySellFlag == "B" || a.BuySellFlag == "S").ToList();
                        if (list == null || list.Count == 0)
                            throw new Exception("Record Not Found!!");
                    }
                }
                else if (ReportType != "CONTRACT NOTE" && ReportType != "CONTRACTNOTUSER")
                {
                    // TranType is cleared on entities not flagged B or S, so charge entities,
                    // which are flagged B, keep "CHRG". When ReportType is CONTRACT NOTE without
                    // OleClass, or is CONTRACTNOTUSER, this block is skipped. In that case the
                    // list stays in join order with charges at the end.
                    foreach (var uu in list.Where(a => a.BuySellFlag != "B" && a.BuySellFlag != "S")) { uu.TranType = ""; }
                    // Sorting by ContractNumber compares strings, so "10" sorts before "9". Among
                    // entries with the same contract number, TranType "" sorts before "CHRG",
                    // which places each contract line ahead of its charges.
                    if (FiredFrom == "CONTRACTNOTUSER")
                        list = list.OrderBy(x => x.SettleDate).ThenBy(x => x.ScripName).ThenBy(x => x.cPrintscripname).ThenBy(x => x.ContractNumber).ToList();
                    else
                        list = list.OrderBy(x => x.ContractNumber).ThenBy(x => x.IntContNo).ThenBy(x => x.TranType).ToList();
                }

                // For firm 413202, NSellValue is negated on every entity in the final list, so a
                // value of 250 becomes -250.
                if (CurrUserObj.FirmNumber == "413202")
                {
                    foreach (CpmmonContractEntity Contrrow in list)
                    {
                        Contrrow.NSellValue = Contrrow.NSellValue * -1;
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                // The message and stack trace are logged before the same exception object is
                // thrown again. Callers therefore still see every failure above, including "Record
                // Not Found!!".
                bllBase.WriteLog("At FillContractList", ex.Message + "    Source:  " + ex.StackTrace, "error", true, true);
                throw ex;
            }
            finally
            {

            }

        }
    }
}
