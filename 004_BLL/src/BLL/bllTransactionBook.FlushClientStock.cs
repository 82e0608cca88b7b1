/*
 * Maps each row of a stock DataTable onto a ModSebiFlushClientStock object and returns them as a
 * list, as one part of the partial bllTransactionBook class. The columns fall into two groups:
 * transaction, client, scrip and quantity columns that are always read through BLLConverter, and
 * name and hierarchy columns that are read only when the table has them. Because of this, one
 * mapper can serve tables whose column sets differ. Missing text columns become empty strings, and
 * missing quantity columns become zero.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AldeRia;
using Model;
using System.Linq;

namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {
        /// <summary>
        /// Builds one model per row, in the same order as the table's Rows collection. For example,
        /// a three-row table gives a three-item list whose first item comes from the first row. An
        /// empty table gives an empty list, not null. A null table fails with a
        /// NullReferenceException when Rows is read, because nothing here checks for null.
        /// </summary>
        public List<ModSebiFlushClientStock> ListSFlushClientStock(DataTable dtFCStock)
        {
            // The query projects every row into a new object, and ToList runs it at once. The
            // returned list therefore holds finished objects and does not re-read the DataTable
            // later. Rows changed or added after the call do not affect the result.
            List<ModSebiFlushClientStock> lstObj = (from DataRow dr in dtFCStock.Rows
                                                    select new ModSebiFlushClientStock()
                                                    {
                                                        // The leading fields, from Dtran through Opbal, are
                                                        // read through BLLConverter with no column check, so
                                                        // the table has to supply them in a form those
                                                        // helpers accept. From Crocode down, each field
                                                        // first checks dtFCStock.Columns.Contains and falls
                                                        // back to "" or 0 when the column is absent. Every
                                                        // row shares one schema, so each check gives the
                                                        // same answer on every row. For example, a table
                                                        // without Totalqty sets nTotalquantity to 0 on all
                                                        // rows. The code column for Crocode is "Croccode",
                                                        // and for Czocode it is "Czoccode".
                                                        dTransactiondate = BLLConverter.GetDateTime(dr, "Dtran"),
                                                        nBatchNumber = BLLConverter.GetInt16(dr, "Batchno"),
                                                        cClientcode = BLLConverter.GetString(dr, "ClientCode"),
                                                        cClientname = BLLConverter.TryGetString(dr, "Clientname"),
                                                        cBranchcode = BLLConverter.TryGetString(dr, "Branch_cd"),
                                                        cFamilycode = BLLConverter.TryGetString(dr, "Family"),
                                                        cDealercode = BLLConverter.TryGetString(dr, "Dealer"),
                                                        cIntroducercode = BLLConverter.TryGetString(dr, "Intcode"),
                                                        cTermcode = BLLConverter.TryGetString(dr, "Trmcode"),
                                                        cSubfamily = BLLConverter.TryGetString(dr, "Subbrokercode"),
                                                        cRelationshipcode = BLLConverter.TryGetString(dr, "RMCode"),
                                                        cBendpid = BLLConverter.TryGetString(dr, "Bdpid"),
                                                        cBendpcode = BLLConverter.TryGetString(dr, "Bcltdpid"),
                                                        cScripcode = BLLConverter.TryGetString(dr, "ScripCD"),
                                                        cScripname = BLLConverter.TryGetString(dr, "Scripname"),
                                                        cGiventodpid = BLLConverter.TryGetString(dr, "DepositaryCode"),
                                                        cGiventodpcode = BLLConverter.TryGetString(dr, "Ddpid"),
                                                        nQuantity = BLLConverter.GetDouble(dr, "Qty"),
                                                        nTotalvalue = BLLConverter.GetDouble(dr, "Opbal"),
                                                        Crocode = dtFCStock.Columns.Contains("Croccode") ? bllBase.String(dr["Croccode"], true) : "",
                                                        Croname = dtFCStock.Columns.Contains("Croname") ? bllBase.String(dr["Croname"], true) : "",
                                                        Czocode = dtFCStock.Columns.Contains("Czoccode") ? bllBase.String(dr["Czoccode"], true) : "",
                                                        Czoname = dtFCStock.Columns.Contains("Czonal_Name") ? bllBase.String(dr["Czonal_Name"], true) : "",
                                                        Cbranchname = dtFCStock.Columns.Contains("Branch_Name") ? bllBase.String(dr["Branch_Name"], true) : "",
                                                        Cfamilyname = dtFCStock.Columns.Contains("Family_name") ? bllBase.String(dr["Family_name"], true) : "",
                                                        Csubfamilyname = dtFCStock.Columns.Contains("Bbrokercodename") ? bllBase.String(dr["Bbrokercodename"], true) : "",
                                                        Cdealername = dtFCStock.Columns.Contains("Dealername") ? bllBase.String(dr["Dealername"], true) : "",
                                                        Cteamleadername = dtFCStock.Columns.Contains("TMemployeename") ? bllBase.String(dr["TMemployeename"], true) : "",
                                                        Cintroducername = dtFCStock.Columns.Contains("Directorname") ? bllBase.String(dr["Directorname"], true) : "",
                                                        Crelationshipname = dtFCStock.Columns.Contains("RM_Name") ? bllBase.String(dr["RM_Name"], true) : "",
                                                        Cnationalheadcode = dtFCStock.Columns.Contains("Cnh") ? bllBase.String(dr["Cnh"], true) : "",
                                                        Cnationalheadname = dtFCStock.Columns.Contains("Cnh_Name") ? bllBase.String(dr["Cnh_Name"], true) : "",
                                                        Cregionalheadcode = dtFCStock.Columns.Contains("Crh") ? bllBase.String(dr["Crh"], true) : "",
                                                        Cregionalheadname = dtFCStock.Columns.Contains("Crh_Name") ? bllBase.String(dr["Crh_Name"], true) : "",
                                                        Cregionalmanagercode = dtFCStock.Columns.Contains("Cro") ? bllBase.String(dr["Cro"], true) : "",
                                                        Cregionalmanagername = dtFCStock.Columns.Contains("Cro_Name") ? bllBase.String(dr["Cro_Name"], true) : "",
                                                        Careamanagercode = dtFCStock.Columns.Contains("Cao") ? bllBase.String(dr["Cao"], true) : "",
                                                        Careamanagername = dtFCStock.Columns.Contains("Cao_Name") ? bllBase.String(dr["Cao_Name"], true) : "",
                                                        Cbranchmanagercode = dtFCStock.Columns.Contains("Cbm") ? bllBase.String(dr["Cbm"], true) : "",
                                                        Cbranchmanagername = dtFCStock.Columns.Contains("Cbm_Name") ? bllBase.String(dr["Cbm_Name"], true) : "",
                                                        Cclusterheadcode = dtFCStock.Columns.Contains("CLH") ? bllBase.String(dr["CLH"], true) : "",
                                                        Cclusterheadname = dtFCStock.Columns.Contains("CLH_Name") ? bllBase.String(dr["CLH_Name"], true) : "",
                                                        Cteammanagercode = dtFCStock.Columns.Contains("Ctm") ? bllBase.String(dr["Ctm"], true) : "",
                                                        Cteammanagername = dtFCStock.Columns.Contains("Ctm_Name") ? bllBase.String(dr["Ctm_Name"], true) : "",
                                                        nPledgequantity = dtFCStock.Columns.Contains("Pledgeqty") ? bllBase.Double(dr["Pledgeqty"]) : 0,
                                                        nTotalquantity = dtFCStock.Columns.Contains("Totalqty") ? bllBase.Double(dr["Totalqty"]) : 0,
                                                    }).ToList<ModSebiFlushClientStock>();
            // The caller receives a new list it can change freely. Later edits to dtFCStock do not
            // reach these objects, because every field value was copied out during the projection
            // above.
            return lstObj;
        }
        
    }
}
