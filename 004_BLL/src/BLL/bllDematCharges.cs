/*
 * Gathers the lookup data for a charges screen and returns it as one compressed package.
 * bllBenChargesFill runs two dalBeneficaryCharges queries, maps their rows into model lists with
 * the private helpers, and adds two fixed label lists. Each list is compressed into its own
 * ListContainer in a fixed order, and the containers are then compressed together. The user object
 * given to the constructor is passed to every DAL instance created here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using Model;
using DAL;
using Reports;

namespace BLL
{
    public class bllDematCharges
    {
        #region "property"
        /// <summary>
        /// Set only by the constructor and handed to each dalBeneficaryCharges this class creates.
        /// </summary>
        Model.modUser CurrUserObj { get; set; }
        #endregion

        public bllDematCharges(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        #region "public functionss"
        public Model.clsZipFile bllBenChargesFill()
        {
            try
            {
                bllCommon ObjbllCommon = new bllCommon();


                // Fixed arguments to FillBenCharge. Only Tables[1] of the returned DataSet is
                // read, so a result with fewer than two tables throws on the indexer.
                Int16 NResponse = 1;
                int NphysicalID = 0;

                // Containers carry no key, so their position (exchange/book types, charge types,
                // settlement labels, settlement charges) is the only thing identifying each list.
                List<Model.ListContainer> _collList = new List<Model.ListContainer>();
                DataSet _dsData = new DAL.dalBeneficaryCharges(CurrUserObj).FillBenCharge(NphysicalID, NResponse);

                List<Model.getExchBookType> _collgetGetExchAndBookType = getGetExchAndBookType(_dsData.Tables[1]);
                _collList.Add(new ListContainer { ListItem = Compressor.ExeByte(_collgetGetExchAndBookType, "") });

                List<Model.ChargeLabelPair> _gCollChargeType = getgCollChargeType();
                _collList.Add(new ListContainer { ListItem = Compressor.ExeByte(_gCollChargeType, "") });

                List<Model.ChargeLabelPair> _gCollChargeSett = getgCollChargeSett();
                _collList.Add(new ListContainer { ListItem = Compressor.ExeByte(_gCollChargeSett, "") });

                // A separate query on a new DAL instance; this table does not come from _dsData.
                DataTable _dtgetAccessType = new DAL.dalBeneficaryCharges(CurrUserObj).getBenSettlementCharges();
                List<Model.BeneficarySettlementCharges> _collBenChgList = getBeneficarySettlementCharges(_dtgetAccessType);
                _collList.Add(new ListContainer { ListItem = Compressor.ExeByte(_collBenChgList, "") });

                // The four per-list byte payloads are packed into one clsZipFile; the flags are
                // passed through as given.
                return Compressor.Execute(_collList, true, false, "");
            }
            finally
            {

            }
        }

        #endregion

        #region "Private functions"
        /// <summary>
        /// Maps each row to a getExchBookType, sorted by EXCHCODE. An empty table gives an empty
        /// list.
        /// </summary>
        private List<Model.getExchBookType> getGetExchAndBookType(DataTable vCurrentTable)
        {
            List<Model.getExchBookType> _collgetExchAndBookType = null;
            try
            {
                _collgetExchAndBookType = (from _dRow in vCurrentTable.Rows.Cast<DataRow>().ToList()
                                           select new Model.getExchBookType
                                           {
                                               EXCHCODE = bllBase.String(_dRow[clsExchBookType.cptEXCHCODE], true),
                                               BOOKTYPE = bllBase.String(_dRow[clsExchBookType.cptBOOKTYPE], true),
                                               GROUPCODE = bllBase.String(_dRow[clsExchBookType.cptGROUPCODE], true),
                                               NSelect = false
                                           }).OrderBy(x => x.EXCHCODE).ToList();
                // Runs after sorting and only flips NSelect, so the order stays as sorted.
                foreach (Model.getExchBookType _objgetExchAndBookType in _collgetExchAndBookType)
                {
                    // A row is preselected only when its GROUPCODE equals one of these ten
                    // constants. Any other code, including an empty one, leaves NSelect false.
                    if (_objgetExchAndBookType.GROUPCODE == GROUPCODE.MF ||
                         _objgetExchAndBookType.GROUPCODE == GROUPCODE.EQ ||
                         _objgetExchAndBookType.GROUPCODE == GROUPCODE.DE ||
                         _objgetExchAndBookType.GROUPCODE == GROUPCODE.CD ||
                         _objgetExchAndBookType.GROUPCODE == GROUPCODE.FU ||
                         _objgetExchAndBookType.GROUPCODE == GROUPCODE.OP ||
                         _objgetExchAndBookType.GROUPCODE == GROUPCODE.IR ||
                         _objgetExchAndBookType.GROUPCODE == GROUPCODE.PR ||
                         _objgetExchAndBookType.GROUPCODE == GROUPCODE.FX ||
                         _objgetExchAndBookType.GROUPCODE == GROUPCODE.CO
                        )
                    {
                        _objgetExchAndBookType.NSelect = true;
                    }
                }
            }
            finally
            {

            }


            return _collgetExchAndBookType;
        }

        /// <summary>
        /// Str1 holds a two-letter code and Str2 its display text, for example "NE" paired with
        /// "Net Settlement". A new list is built on each call.
        /// </summary>
        private List<Model.ChargeLabelPair> getgCollChargeSett()
        {
            List<Model.ChargeLabelPair> _gCollChargeSett = new List<Model.ChargeLabelPair> {
                new Model.ChargeLabelPair
                {
                    Str1 = "MG",
                    Str2 = "Mortgage"

                },
                new Model.ChargeLabelPair
                {
                    Str1 = "NE",
                    Str2 = "Net Settlement"
                }
            };
            return _gCollChargeSett;
        }

        /// <summary>
        /// The layout is reversed from getgCollChargeSett: here Str1 is the full word and Str2 the
        /// abbreviation, for example "Value" and "Val".
        /// </summary>
        private List<Model.ChargeLabelPair> getgCollChargeType()
        {
            List<Model.ChargeLabelPair> _gCollChargeType = new List<Model.ChargeLabelPair> {
                new Model.ChargeLabelPair
                {
                    Str1 = "Quantity",
                    Str2 = "Qty"

                },
                new Model.ChargeLabelPair
                {
                    Str1 = "Value",
                    Str2 = "Val"
                }
            };
            return _gCollChargeType;
        }

        /// <summary>
        /// Builds one BeneficarySettlementCharges per row. Each of the three charge columns is
        /// optional in the table. A missing column gives 0 for that field on every row instead of
        /// throwing.
        /// </summary>
        private List<Model.BeneficarySettlementCharges> getBeneficarySettlementCharges(DataTable vCurrentTable)
        {
            List<Model.BeneficarySettlementCharges> _collBenChgList = null;
            try
            {
                _collBenChgList = (from _dRow in vCurrentTable.Rows.Cast<DataRow>().ToList()
                                   select new Model.BeneficarySettlementCharges
                                   {
                                       // The column check runs for every row but gives the same
                                       // answer each time. For example, a table with only the
                                       // NOFFMARKETCHG column yields objects whose other two
                                       // charges are 0.
                                       NGLOBALBENTOPOOLCHG = vCurrentTable.Columns.Contains(clsBeneficarySettlementCharges.cptNGLOBALBENTOPOOLCHG) ?
                                   bllBase.Double(_dRow[clsBeneficarySettlementCharges.cptNGLOBALBENTOPOOLCHG]) : 0,

                                       NOFFMARKETCHG = vCurrentTable.Columns.Contains(clsBeneficarySettlementCharges.cptNOFFMARKETCHG) ?
                                   bllBase.Double(_dRow[clsBeneficarySettlementCharges.cptNOFFMARKETCHG]) : 0,

                                       NINTSETTLECHG = vCurrentTable.Columns.Contains(clsBeneficarySettlementCharges.cptNINTSETTLECHG) ?
                                   bllBase.Double(_dRow[clsBeneficarySettlementCharges.cptNINTSETTLECHG]) : 0

                                   }).ToList();
            }
            finally
            {

            }

            return _collBenChgList;
        }




        #endregion

    }
}
