/*
 * Fetches risk-report data through dal.clsAddonMarRisk.tblEquitybasedDV(true) and hands back the
 * first table of the resulting DataSet, either as is or projected into Model objects. Every method
 * creates its own DAL object and makes that same call. Each returns null when the DataSet has no
 * tables or its first table has no rows, so callers must test for null rather than for an empty
 * result. Methods returning DataTable pass the table through unchanged, while those returning List
 * map each row by column name into a Model type, converting values through bllBase helpers. No
 * state is kept between calls, so the methods may be called in any order and each re-reads the
 * data.
 */
using dal = DAL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace BLL
{
    public partial class bllRelRiskFact : BllDisposable
    {
        /// <summary>
        /// Returns the first table unchanged, or null when the DataSet is empty or that table has
        /// no rows. Its columns and types are whatever the DAL call produced, since nothing here
        /// checks or reshapes them.
        /// </summary>
        public DataTable tblEquitybasedDV()
        {
            // A fresh DAL object is built per call and nothing is cached at class level, so two
            // calls never share a DataSet.
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            // The true argument is passed unchanged by every method in this class; what it selects
            // is decided inside the DAL method.
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            // Tables.Count is tested first because indexing Tables[0] on a DataSet with no tables
            // throws IndexOutOfRangeException. The row check then turns an empty table into null
            // as well.
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0];
        }

        /// <summary>
        /// Projects each row into Model.tblOssettle. Every column named below must exist in the
        /// table: the DataRow indexer throws ArgumentException for a missing name when ToList runs,
        /// so the DAL query and these names must stay in step. Qty and Sett_No are read as Double
        /// here, while tblScripcollateral1 and tblMfnotional1 read the same column names as Int32.
        /// </summary>
        public List<Model.tblOssettle> tblOssettle()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            // An empty table gives null, not an empty list, so code that enumerates the result
            // without a null check throws NullReferenceException.
            if (DtSetAddonRes.Tables.Count == 0)
                    return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                    return null;
            else
                return DtSetAddonRes.Tables[0].AsEnumerable().Select(r => new Model.tblOssettle
                {
                    CCLIENTCODE = bllBase.String(r["Party_Code"],true),
                    CSCRIPCODE = bllBase.String(r["Scrip_Cd"],true),
                    CSCRIPNAME = bllBase.String(r["ScripName"],true),
                    NQUANTITY = bllBase.Double(r["Qty"]),
                    CEXCHCODE = bllBase.String(r["Marketype"],true),
                    CBOOKTYPE = bllBase.String(r["Book_Type"],true),
                    NSETTLEMENT = bllBase.Double(r["Sett_No"]),
                    CGROUPCODE = bllBase.String(r["Scrip_Group"],true),
                    NFINAMT = bllBase.Double(r["Payin_Amt"])
                }).ToList();
        }
        

        /// <summary>
        /// Uses the same fetch and null guards as tblEquitybasedDV and returns the first table
        /// untouched.
        /// </summary>
        public DataTable tblLedger()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0];
        }

        /// <summary>
        /// The returned object is the DataSet's own table, not a copy, so rows the caller edits or
        /// deletes change that table directly.
        /// </summary>
        public DataTable tblClosingbillposition()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0];
        }

        /// <summary>
        /// The table still belongs to the DataSet it came from, so adding it to another DataSet
        /// throws ArgumentException unless it is first removed or copied.
        /// </summary>
        public DataTable tblSecurityCollateral()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0];
        }

        /// <summary>
        /// Each call returns a table from its own newly fetched DataSet; holding an earlier result
        /// does not make it reflect a later call.
        /// </summary>
        public DataTable tblTradeConf()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0];
        }

        /// <summary>
        /// Returns the raw first table; tblFinance1 returns the same rows typed as
        /// Model.tblfinance.
        /// </summary>
        public DataTable tblFinance()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0];
        }

        /// <summary>
        /// Maps each row into Model.tblfinance, pairing the UnrealPL, Payin_Amt and Fo_Margin
        /// amounts with their TILL counterparts. All six amounts pass through bllBase.Double, and
        /// Party_Code passes through bllBase.String with true, as in every other projection here.
        /// </summary>
        public List<Model.tblfinance> tblFinance1()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0].AsEnumerable().Select(r => new Model.tblfinance
                {
                    CCLIENTCODE = bllBase.String(r["Party_Code"],true),
                    NUNRELAMT = bllBase.Double(r["UnrealPL"]),
                    NFINAMT = bllBase.Double(r["Payin_Amt"]),
                    NFOAMT = bllBase.Double(r["Fo_Margin"]),
                    NTILLUNRELAMT = bllBase.Double(r["TILLUNREALPL"]),
                    NTILLFINAMT = bllBase.Double(r["TILLFINAMT"]),
                    NTILLFOAMT = bllBase.Double(r["TILLFOMARBAL"])
                }).ToList();
        }


        /// <summary>
        /// Returns the first table untouched; tblMarfinance1 gives the typed view of the same rows.
        /// </summary>
        public DataTable tblMarfinance()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0];
        }

        /// <summary>
        /// Projects four columns into Model.tblMarfinance. Note the mismatched name styles:
        /// marginBalance maps to NMARGINBALANCE and TILLMAR_BAL to NTILLMARBAL, so any rename must
        /// follow the exact column text.
        /// </summary>
        public List<Model.tblMarfinance> tblMarfinance1()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0].AsEnumerable().Select(r => new Model.tblMarfinance
                {
                    CCLIENTCODE = bllBase.String(r["Party_Code"],true),
                    NUNRELAMT = bllBase.Double(r["UnrealPL"]),
                    NMARGINBALANCE = bllBase.Double(r["marginBalance"]),
                    NTILLMARBAL = bllBase.Double(r["TILLMAR_BAL"])
                }).ToList();
        }


        /// <summary>
        /// Returns the first table untouched; tblMfnotional1 gives the typed view.
        /// </summary>
        public DataTable tblMfnotional()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0];
        }

        /// <summary>
        /// Maps six columns into Model.tblMfnotional. Sett_No goes through bllBase.Int32 here but
        /// through bllBase.Double in tblOssettle, and marketname lands in CGROUPNAME while
        /// Book_Type lands in CBOOKTYPECODE. Changing a column's type in the query affects both
        /// methods differently.
        /// </summary>
        public List<Model.tblMfnotional> tblMfnotional1()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0].AsEnumerable().Select(r => new Model.tblMfnotional
                {
                    CCLIENTCODE = bllBase.String(r["Party_Code"],true),
                    CEXCHCODE = bllBase.String(r["Marketype"],true),
                    CGROUPNAME = bllBase.String(r["marketname"],true),
                    CBOOKTYPECODE = bllBase.String(r["Book_Type"],true),
                    NSETTLEMENT = bllBase.Int32(r["Sett_No"]),
                    NMFNOTIONAL = bllBase.Double(r["Tillmfnotional"])
                }).ToList();
        }


        /// <summary>
        /// Returns the first table untouched; tblExspantotal1 gives the typed view.
        /// </summary>
        public DataTable tblExspantotal()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0];
        }

        /// <summary>
        /// Maps rows into Model.tblExspantotal. The Exposurereq column fills NSPANMARGIN, so the
        /// property names do not match the source columns; trace by column text when editing.
        /// tblSpanbreakup1 reads the same three margin columns.
        /// </summary>
        public List<Model.tblExspantotal> tblExspantotal1()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0].AsEnumerable().Select(r => new Model.tblExspantotal
                {
                    CCLIENTCODE = bllBase.String(r["Party_Code"],true),
                    CEXCHCODE = bllBase.String(r["Marketype"],true),
                    NSPANMARGIN = bllBase.Double(r["Exposurereq"]),
                    NMVMMARGIN = bllBase.Double(r["MVMmargin"]),
                    NCURRMARGIN = bllBase.Double(r["currmargin"])
                }).ToList();
        }



        /// <summary>
        /// Returns the first table untouched through the shared fetch and null guards.
        /// </summary>
        public DataTable tblSpanUpload()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0];
        }

        /// <summary>
        /// Returns the first table untouched; tblSpanbreakup1 gives the typed view.
        /// </summary>
        public DataTable tblSpanbreakup()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0];
        }

        /// <summary>
        /// Maps rows into Model.tblSpanbreakup. It reads the same Party_Code, Marketype and three
        /// margin columns as tblExspantotal1, plus Scrip_Cd and ScripName, so a table lacking the
        /// scrip columns works there but throws ArgumentException here.
        /// </summary>
        public List<Model.tblSpanbreakup> tblSpanbreakup1()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0].AsEnumerable().Select(r => new Model.tblSpanbreakup
                {
                    CCLIENTCODE = bllBase.String(r["Party_Code"],true),
                    CEXCHCODE = bllBase.String(r["Marketype"],true),
                    CSCRIPCODE = bllBase.String(r["Scrip_Cd"],true),
                    CSCRIPNAME = bllBase.String(r["ScripName"],true),
                    NSPANMARGIN = bllBase.Double(r["Exposurereq"]),
                    NMVMMARGIN = bllBase.Double(r["MVMmargin"]),
                    NCURRMARGIN = bllBase.Double(r["currmargin"])
                }).ToList();
        }

        /// <summary>
        /// Returns the first table untouched; tblScripcollateral1 gives the typed view.
        /// </summary>
        public DataTable tblScripcollateral()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0];
        }

        /// <summary>
        /// Maps rows into Model.tblScripcollateral, reading Qty through bllBase.Int32 where
        /// tblOssettle uses bllBase.Double. Both the pre-haircut and post-haircut collateral
        /// columns are copied as read; nothing here recomputes one from the other or from Haircut.
        /// </summary>
        public List<Model.tblScripcollateral> tblScripcollateral1()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0].AsEnumerable().Select(r => new Model.tblScripcollateral
                {
                    CCLIENTCODE = bllBase.String(r["Party_Code"],true),
                    CSCRIPCODE = bllBase.String(r["Scrip_Cd"],true),
                    CSCRIPNAME = bllBase.String(r["ScripName"],true),
                    NQUANTITY = bllBase.Int32(r["Qty"]),
                    NMARKETRATE = bllBase.Double(r["marketrate"]),
                    NHAIRCUT = bllBase.Double(r["Haircut"]),
                    NCOLLATERALBEFORE = bllBase.Double(r["CollateralBeforeHaircut"]),
                    NCOLLATERAL = bllBase.Double(r["Collateral"])
                }).ToList();
        }

        /// <summary>
        /// Returns the first table untouched; tblComneg1 gives the typed view.
        /// </summary>
        public DataTable tblComneg()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0];
        }

        /// <summary>
        /// Keeps only two columns per row: Party_Code, and netmargin, which goes into
        /// NNETMARGINBHCUT. All other columns in the table are ignored.
        /// </summary>
        public List<Model.tblComneg> tblComneg1()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0].AsEnumerable().Select(r => new Model.tblComneg
                {
                    CCLIENTCODE = bllBase.String(r["Party_Code"],true),
                    NNETMARGINBHCUT = bllBase.Double(r["netmargin"])
                }).ToList();
        }

        /// <summary>
        /// Returns the first table untouched; tblCqAccept1 gives the typed view as
        /// Model.loCqaccept.
        /// </summary>
        public DataTable tblCqAccept()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0];
        }
        /// <summary>
        /// Maps rows into Model.loCqaccept. This matches tblCqAcceptexport1 except that it copies
        /// Runamt into NRUNAMT, while that method copies Todate into DDTOFTRAN instead.
        /// </summary>
        public List<Model.loCqaccept> tblCqAccept1()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0].AsEnumerable().Select(r => new Model.loCqaccept
                {
                    CCLIENTCODE = bllBase.String(r["Party_Code"], true),
                    CVOUCHER = bllBase.String(r["Vch_Number"], true),
                    CCHEQUE = bllBase.String(r["cheqno"], true),
                    NAMOUNT = bllBase.Double(r["Amount"]),
                    NRUNAMT = bllBase.Double(r["Runamt"])
                }).ToList();
        }

        /// <summary>
        /// Returns the first table untouched; tblCqAcceptexport1 gives the typed view.
        /// </summary>
        public DataTable tblCqAcceptexport()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0];
        }

        /// <summary>
        /// Maps rows into Model.tblCqAcceptexport, reading Todate through bllBase.DateTime into
        /// DDTOFTRAN. Voucher, cheque and amount are read the same way as in tblCqAccept1.
        /// </summary>
        public List<Model.tblCqAcceptexport> tblCqAcceptexport1()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
                return DtSetAddonRes.Tables[0].AsEnumerable().Select(r => new Model.tblCqAcceptexport
                {
                    CCLIENTCODE = bllBase.String(r["Party_Code"], true),
                    CVOUCHER = bllBase.String(r["Vch_Number"], true),
                    CCHEQUE = bllBase.String(r["cheqno"], true),
                    NAMOUNT = bllBase.Double(r["Amount"]),
                    DDTOFTRAN = bllBase.DateTime(r["Todate"])
                }).ToList();
        }

        /// <summary>
        /// Unlike the other report methods, this one has no DataTable-returning twin; it always
        /// projects rows into Model.tblNetstock. It also does more than copy values: it turns flags
        /// into text, strips signs and treats one column as optional.
        /// </summary>
        public List<Model.tblNetstock> tblNetstock()
        {
            dal.clsAddonMarRisk ObjCls = new dal.clsAddonMarRisk();
            DataSet DtSetAddonRes = ObjCls.tblEquitybasedDV(true);
            if (DtSetAddonRes.Tables.Count == 0)
                return null;
            else if (DtSetAddonRes.Tables[0].Rows.Count == 0)
                return null;
            else
            {
                // The table is kept in a local so the row lambda can consult its Columns
                // collection when deciding whether DRBEN_QTY exists.
                DataTable Table = DtSetAddonRes.Tables[0];
                // The three flag columns become "Yes" only when Convert.ToString yields exactly
                // "1"; any other text, including DBNull's empty string, gives "No". DRBEN_QTY
                // alone is optional and falls back to 0 when absent, while every other column,
                // including DRBEN_REL_QTY, must exist or the indexer throws. OsSales has every
                // hyphen removed before bllBase.Double sees it, so a stored -1200 arrives as
                // "1200" and the sign is lost.
                return Table.AsEnumerable().Select(r => new Model.tblNetstock
                {
                    CCLIENTCODE = bllBase.String(r["Party_Code"],true),
                    NMUTUALSCRIP = Convert.ToString(r["NSE_SYMBOL_IND"]) == "1" ? "Yes" : "No",
                    CSCRIPCODE = bllBase.String(r["Scrip_Cd"],true),
                    CSCRIPNAME = bllBase.String(r["ScripName"],true),
                    NAPPROVED = Convert.ToString(r["NSEApprovedScrip"]) == "1" ? "Yes" : "No",
                    NILLIQUID = Convert.ToString(r["NSEIlliquidScrip"]) == "1" ? "Yes" : "No",
                    NNETSTOCKS = bllBase.Double(r["netstock_qty"]),
                    NNETRELSTOCKS = bllBase.Double(r["netstock_rel_qty"]),
                    NMARKETRATE = bllBase.Double(r["marketrate"]),
                    NBENBSTOCKS = Table.Columns.Contains("DRBEN_QTY")? bllBase.Double(r["DRBEN_QTY"]):0,
                    NBENBRELSTOCKS = bllBase.Double(r["DRBEN_REL_QTY"]),
                    NBENBVALUE = bllBase.Double(r["DRBEN_VALUE"]),
                    NBENBRELVALUE = bllBase.Double(r["DRBEN_REL_VALUE"]),
                    NBENVALUE = bllBase.Double(r["DRBEN_AMT"]),
                    NBENRELVALUE = bllBase.Double(r["DRBEN_REL_AMT"]),
                    NMAXPOSBHCUTLIMIT = bllBase.Double(r["MaxLimit"]),
                    NMAXPOSSTOCKLIMIT = bllBase.Double(r["StkLimit"]),
                    NPOABVALUE = bllBase.Double(r["CDSL_HOLD_BAL_VALUE"]),
                    NPOABRELVALUE = bllBase.Double(r["CDSL_HOLD_REL_VALUE"]),
                    NPOAVALUE = bllBase.Double(r["HO_BAL_AMT"]),
                    NPOARELVALUE = bllBase.Double(r["HO_REL_AMT"]),
                    NCOLLBVALUE = bllBase.Double(r["CollateralBeforeHaircutVal"]),
                    NCOLLBRELVALUE = bllBase.Double(r["CollateralBeforeHaircutRelVal"]),
                    NCOLLVALUE = bllBase.Double(r["CollateralVal"]),
                    NCOLLRELVALUE = bllBase.Double(r["CollateralRelVal"]),
                    NOSSETTLEMENT = bllBase.Double(r["OsSettlement"]),
                    NOSSALES = bllBase.Double(Convert.ToString(r["OsSales"]).Replace("-", "")),
                    NPOAQTY = bllBase.Double(r["HoldingdApproved"]),
                    NPOARELQTY = bllBase.Double(r["HoldingApprovedRelqty"]),
                    NMARGINQTY = bllBase.Double(r["MarginProvided_qty"]),
                    NMARGINRELQTY = bllBase.Double(r["MarginProviderRelqty"]),
                    NFREEPOAQTY = bllBase.Double(r["FreeBalQty"]),
                    NFREEPOABVALUE = bllBase.Double(r["FreeBalValue"]),
                    NFREEPOAVALUE = bllBase.Double(r["FreeBalAmt"]),
                    NFREEPOABRELVALUE = bllBase.Double(r["FreeBalRelValue"]),
                    NFREEPOARELVALUE = bllBase.Double(r["FreeBalRelAmt"]),
                    NVALFACTOR = bllBase.Double(r["valuation"])
                }).ToList();
            }
        }
    }

    
}
