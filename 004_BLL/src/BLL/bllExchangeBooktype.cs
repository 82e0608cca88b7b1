/*
 * Business-layer reads and writes for exchange book type records. The list read and the combo read
 * fetch DataSets from the data layer, map the rows into getExchangeBooktype objects and return
 * them compressed through Compressor. The list read records a view event first and fetches role
 * buttons only on a first load. The combo read bundles three lookup lists into one container. The
 * save call passes a record to dalExchangeBookType and turns an error reply into an exception.
 * Every data access object is built from currUserobj, so changing that property changes the user
 * for every later call.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using static BLL.bllBase;

namespace BLL
{
    public class bllExchangeBooktype : BllDisposable
    {
        private Model.modUser _currUserobj;
        public bllExchangeBooktype(Model.modUser vCurrUserObj)
        {
            this.currUserobj = vCurrUserObj;
        }
        public Model.modUser currUserobj
        {
            get { return _currUserobj; }
            set { _currUserobj = value; }
        }
        /// <summary>
        /// Returns one page, or all records, of exchange book types compressed, with vcount holding
        /// the total count and RoleButton holding the allowed buttons.
        /// </summary>
        public clsZipFile GetExchangeBooktype(int? RecordNum, bool AllRecords, string tcOptionType, out int vcount, out string[] RoleButton)
        {
            string EventName = "Option : " + tcOptionType + " : View";
            string Opt = "BL";
            int OptCode = 12;
            List<getExchangeBooktype> lst = new System.Collections.Generic.List<getExchangeBooktype>();

            // The view event "Option : {tcOptionType} : View" is logged under "BL" with code 12
            // before the read, so it is recorded even when the read then fails.
            new dalLDClassLibrary(currUserobj).OptionHistory(Opt, EventName, OptCode, "", "", "", 0, true, 1);

            RoleButton = null;
            // Role buttons are looked up only when RecordNum is null; a paged call leaves
            // RoleButton null.
            if (!RecordNum.HasValue)
                RoleButton = (new dalLDClassLibrary(currUserobj)).RolesCheck("Exchange Book Type (SFE)", nameof(Roles.View), "");

            DataSet ds = new dalExchangeBookType(currUserobj).GetExchangeBookType(RecordNum, AllRecords, out vcount);

            // A null DataSet leaves lst as the empty list created above.
            if (ds != null)
            {
                // With a single table, vcount keeps the value the data layer set through its out
                // parameter.
                if (ds.Tables.Count == 1)
                    lst = Fill(ds.Tables[0]);
                else if (ds.Tables.Count > 1)
                {
                    // A second result table overrides vcount with its first cell; if that cell is
                    // 0, no rows are mapped and the empty list is returned.
                    vcount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
                    if (vcount != 0)
                        lst = Fill(ds.Tables[0]);
                }
            }
            // Fill returns null for an empty first table, so Compressor then receives null instead
            // of an empty list.
            return Compressor.Execute(lst);
        }
        /// <summary>
        /// Get Exchange combo details 
        /// </summary>
        public clsZipFile GetExchComboDetails()
        {
            int a = 2;
            int CreationBit = 0;
            // The DataSet must hold at least two tables: table 0 feeds the exchange list and table
            // 1 feeds the book type list.
            DataSet dsOut = new dalLDClassLibrary(currUserobj).GetExchangeDetails(CreationBit, a);
            List<getExchangemaster> getExchangemasterlst = bllCommon.FillgetExchangemasterSC(dsOut.Tables[0]);
            List<Booktype> Booktypelst = bllCommon.FillBooktypeSC(dsOut.Tables[1]);
            DataSet dsOutBooktype = new dalExchangeBookType(currUserobj).GetExchBookTypeLookup();
            // FillBooktype returns null when the lookup has no rows, so the third entry is then
            // built from null.
            List<getExchangeBooktype> getExchBooktypelst = FillBooktype(dsOutBooktype.Tables[0]);


            List<ListContainer> lstContainer = new List<ListContainer>();
            // Entries are added in the order exchanges, book types, then the exchange book type
            // lookup.
            lstContainer = Compressor.AddCollection(new[] {Compressor.ExeByte(getExchangemasterlst), Compressor.ExeByte(Booktypelst)
                , Compressor.ExeByte(getExchBooktypelst)});

            return Compressor.Execute(lstContainer);
        }
        /// <summary>
        ///Method for mapping book type lookup rows   
        /// </summary>
        private List<getExchangeBooktype> FillBooktype(DataTable dt)
        {
            #region Common
            System.Collections.Generic.List<Model.getExchangeBooktype> lst = null;

            // An empty table yields null rather than an empty list.
            if (dt.Rows.Count == 0)
            {
                lst = null;
                return null;
            }
            else
            {
                try
                {

                    lst =
                        (from DataRow dr in dt.Rows
                         select new Model.getExchangeBooktype()
                         {
                             // Only four columns are mapped for the lookup; the other properties
                             // keep their defaults. Each named column must exist, or the DataRow
                             // indexer throws ArgumentException.
                             BOOKTYPE = String(dr["BOOKTYPE"]),
                             GROUPCODE = String(dr["GROUPCODE"]),
                             DOWNCODE = String(dr["DOWNCODE"]),
                             EQUIDER = String(dr["EQUIDER"]),
                         }
                            ).ToList();
                }
                finally
                {


                }
            }
            return lst;
            #endregion

        }

        /// <summary>
        ///Method for mapping exchange book type rows   
        /// </summary>
        private List<getExchangeBooktype> Fill(DataTable dt)
        {
            #region Common
            System.Collections.Generic.List<Model.getExchangeBooktype> lst = null;

            if (dt.Rows.Count == 0)
            {
                lst = null;
                return null;
            }
            else
            {
                try
                {

                    lst =
                        (from DataRow dr in dt.Rows
                         select new Model.getExchangeBooktype()
                         {
                            
                             // Maps eleven columns, including NROWNUMBER, used for paging. A
                             // missing column makes the DataRow indexer throw ArgumentException.
                             CODE = String(dr["CODE"]),
                             BOOKTYPE = String(dr["BOOKTYPE"]),
                             DEMATBOOKTYPE = String(dr["DEMATBOOKTYPE"]),
                             CDSLBOOKTYP = String(dr["CDSLBOOKTYP"]),
                             GROUPCODE = String(dr["GROUPCODE"]),
                             DOWNCODE = String(dr["DOWNCODE"]),
                             EQUIDER = String(dr["EQUIDER"]),
                             ClearingExchange = String(dr["ClearingExchange"]),
                             ClearingBooktype = String(dr["ClearingBooktype"]),
                             ClearingBooktypecode = String(dr["ClearingBooktypecode"]),
                             NROWNUMBER = Int32(dr["NROWNUMBER"])

                         }
                            ).ToList();
                }
                finally
                {


                }
            }
            return lst;
            #endregion

        }
        /// <summary>
        /// Set record into ExchangeBooktype Master
        /// </summary>
        public string GetExchangeBooktypeDetails(getExchangeBooktype vExchParam, string UserAction)
        {
            string Extrastrmsg = string.Empty;
            DataTable dt = new DataTable();
            // Despite the Get name, this call sends the record and UserAction to the data layer
            // for saving.
            string Result = new dalExchangeBookType(currUserobj).GetExchangeBooktypeDetails(vExchParam, UserAction);
            if (Result != null)
            {
                // A null result skips the check and is returned as null; when HasError reports an
                // error, its extracted message becomes the exception text.
                if (ErrorHelper.HasError(Result, out Extrastrmsg))
                {
                    throw new Exception(Extrastrmsg);
                }
            }
            return Result;
        }
    }
}
