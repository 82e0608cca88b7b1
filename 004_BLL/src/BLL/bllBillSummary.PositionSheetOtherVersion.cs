/*
 * Runs stored procedures in the RPT_Sebi schema and turns their rows into position models,
 * optionally filtered by a client code. Each method builds its SQL text the same way. The text
 * starts with the working date, expiry date and product code from goHelper, then the client code
 * with its quotes doubled. A transaction tail built by tranHeader and tranRow comes last.
 * SQLMethods.Reader runs that batch and returns a DataTable. Its rows are projected into models
 * with bllBase.String and bllBase.Double, and a result with no rows yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection.Emit;
using Model;

namespace BLL
{
    public partial class bllBillSummary : BllDisposable
    {
        /// <summary>
        /// Returns one SEBIMTFExistingposn per row of RPT_Sebi.GETEXISTINGPOS. Each model carries
        /// the client's hierarchy codes and names, the scrip, and the quantity and value figures.
        /// CCLIENTCODE defaults to an empty string, which is passed to the procedure as ''.
        /// </summary>
        public List<SEBIMTFExistingposn> GetSEBIPositionsheetMaster(string CCLIENTCODE = "")
        {
            string cPrdCode = goHelper.GetProductCode();
            DataTable loDT = new DataTable();
            List<SEBIMTFExistingposn> ModelObj = new List<SEBIMTFExistingposn>();
            string lcHasQuery = string.Empty;
            // The dates and product code are concatenated in their string form. The client code is
            // null-coalesced to empty, and each single quote in it is doubled so it stays inside
            // its quoted literal: a code such as A'B is sent as 'A''B'.
            lcHasQuery = "EXECUTE RPT_Sebi.GETEXISTINGPOS '" + goHelper.dtWorkingDate + "','" + goHelper.dtExpiryDate + "','" + goHelper.cPrd_Code + "','" + (CCLIENTCODE ?? string.Empty).Replace("'", "''") + "'";
            // Appends the tranHeader text, the literal "false" (the lower-cased boolean), the
            // tranRow text for the current product code and END TRANSACTION. The procedure call
            // and this tail therefore go to the server as one batch in a single Reader call.
            lcHasQuery += tranHeader() + false.ToString().ToLower() + tranRow(goHelper.cPrd_Code) + "END TRANSACTION";
            loDT = SQLMethods.Reader(lcHasQuery);

            // When the result has no rows, the list created above is returned untouched, so
            // callers get an empty list rather than null.
            if (loDT.Rows.Count > 0 && loDT != null)
            {
                // Every text column is read through bllBase.String with true as its second
                // argument, and every numeric column through bllBase.Double. The column names must
                // match the procedure's result set exactly.
                ModelObj = loDT.AsEnumerable().Select((Func<DataRow, SEBIMTFExistingposn>)((loRow) => new SEBIMTFExistingposn
                {
                    CCLIENTCODE = bllBase.String(loRow["CCLIENTCODE"], true),
                    CCLIENTNAME = bllBase.String(loRow["CCLIENTNAME"], true),
                    CBRANCHCODE = bllBase.String(loRow["CBRANCHCODE"], true),
                    CFAMILY = bllBase.String(loRow["CFAMILY"], true),
                    CTERMCODE = bllBase.String(loRow["CTERMCODE"], true),
                    CSUBFAMILY = bllBase.String(loRow["CSUBFAMILY"], true),
                    CDEALERCODE = bllBase.String(loRow["CDEALERCODE"], true),
                    CTEAMLEADER = bllBase.String(loRow["CTEAMLEADER"], true),
                    CINTRODUCERCODE = bllBase.String(loRow["CINTRODUCERCODE"], true),
                    CRELATIONSHIPCODE = bllBase.String(loRow["CRELATIONSHIPCODE"], true),
                    CREGIONCODE = bllBase.String(loRow["CREGIONCODE"], true),
                    CREGIONNAME = bllBase.String(loRow["CREGIONNAME"], true),
                    CZONALCODE = bllBase.String(loRow["CZONALCODE"], true),
                    CZONALNAME = bllBase.String(loRow["CZONALNAME"], true),
                    CBRANCHNAME = bllBase.String(loRow["CBRANCHNAME"], true),
                    CFAMILYNAME = bllBase.String(loRow["CFAMILYNAME"], true),
                    CSUBFAMILYNAME = bllBase.String(loRow["CSUBFAMILYNAME"], true),
                    CDEALERNAME = bllBase.String(loRow["CDEALERNAME"], true),
                    CTEAMLEADERNAME = bllBase.String(loRow["CTEAMLEADERNAME"], true),
                    CINTRODUCERNAME = bllBase.String(loRow["CINTRODUCERNAME"], true),
                    CRELATIONSHIPNAME = bllBase.String(loRow["CRELATIONSHIPNAME"], true),
                    CNATIONALHEADCODE = bllBase.String(loRow["CNATIONALHEADCODE"], true),
                    CNATIONALHEADNAME = bllBase.String(loRow["CNATIONALHEADNAME"], true),
                    CREGIONALHEADCODE = bllBase.String(loRow["CREGIONALHEADCODE"], true),
                    CREGIONALHEADNAME = bllBase.String(loRow["CREGIONALHEADNAME"], true),
                    CREGIONALMANAGERCODE = bllBase.String(loRow["CREGIONALMANAGERCODE"], true),
                    CREGIONALMANAGERNAME = bllBase.String(loRow["CREGIONALMANAGERNAME"], true),
                    CAREAMANAGERCODE = bllBase.String(loRow["CAREAMANAGERCODE"], true),
                    CAREAMANAGERNAME = bllBase.String(loRow["CAREAMANAGERNAME"], true),
                    CBRANCHMANAGERCODE = bllBase.String(loRow["CBRANCHMANAGERCODE"], true),
                    CBRANCHMANAGERNAME = bllBase.String(loRow["CBRANCHMANAGERNAME"], true),
                    CCLUSTERHEADCODE = bllBase.String(loRow["CCLUSTERHEADCODE"], true),
                    CCLUSTERHEADNAME = bllBase.String(loRow["CCLUSTERHEADNAME"], true),
                    CTEAMMANAGERCODE = bllBase.String(loRow["CTEAMMANAGERCODE"], true),
                    CTEAMMANAGERNAME = bllBase.String(loRow["CTEAMMANAGERNAME"], true),
                    CSCRIPCODE = bllBase.String(loRow["CSCRIPCODE"], true),
                    CSCRIPNAME = bllBase.String(loRow["CSCRIPNAME"], true),

                    NMARKETRATE = bllBase.Double(loRow["NMARKETRATE"]),
                    NNETQUANTITY = bllBase.Double(loRow["NNETQUANTITY"]),
                    NORIGNALSEBIMTFQTY = bllBase.Double(loRow["NORIGNALSEBIMTFQTY"]),
                    NNETVALUE = bllBase.Double(loRow["NNETVALUE"]),
                    NMTMLOSS = bllBase.Double(loRow["NMTMLOSS"]),
                    NELMPERCENTAGE = bllBase.Double(loRow["NELMPERCENTAGE"]),
                    NSOLDQTY = bllBase.Double(loRow["NSOLDQTY"]),
                    NSQOFFQTY = bllBase.Double(loRow["NSQOFFQTY"]),
                    NSQOFFVALUE = bllBase.Double(loRow["NSQOFFVALUE"])

                })).ToList();
            }
            return ModelObj;
        }
        /// <summary>
        /// Calls RPT_Sebi.GetPos with '1' as its fifth argument. Only the client, scrip, term and
        /// net stock transfer columns are read, so every other SEBIMTFPosTrns property keeps its
        /// default.
        /// </summary>
        public List<SEBIMTFPosTrns> GetSEBIPosTrans_Notransfer(string CCLIENTCODE = "")
        {
            string cPrdCode = goHelper.GetProductCode();
            DataTable loDT = new DataTable();
            List<SEBIMTFPosTrns> ModelObj = new List<SEBIMTFPosTrns>();
            string lcHasQuery = string.Empty;
            // The fifth argument '1' is the only difference from the call in GetSEBIPosTrans,
            // which passes '' there instead.
            lcHasQuery = "EXECUTE RPT_Sebi.GetPos '" + goHelper.dtWorkingDate + "','" + goHelper.dtExpiryDate + "','" + goHelper.cPrd_Code + "','" + (CCLIENTCODE ?? string.Empty).Replace("'", "''") + "','1'";
            lcHasQuery += tranHeader() + false.ToString().ToLower() + tranRow(goHelper.cPrd_Code) + "END TRANSACTION";
            loDT = SQLMethods.Reader(lcHasQuery);

            if (loDT.Rows.Count > 0 && loDT != null)
            {
                // The CSCRIPCODE and CSCRIPNAME columns are stored in the CBRANCHCODE and CFAMILY
                // properties. Code that reads these models finds scrip values in those two fields.
                ModelObj = loDT.AsEnumerable().Select((Func<DataRow, SEBIMTFPosTrns>)((loRow) => new SEBIMTFPosTrns
                {
                    CCLIENTCODE = bllBase.String(loRow["CCLIENTCODE"], true),
                    CCLIENTNAME = bllBase.String(loRow["CCLIENTNAME"], true),
                    CBRANCHCODE = bllBase.String(loRow["CSCRIPCODE"], true),
                    CFAMILY = bllBase.String(loRow["CSCRIPNAME"], true),
                    CTERMCODE = bllBase.String(loRow["CTERMCODE"], true),
                    nNetStktransfer = bllBase.Double(loRow["nNetStktransfer"])
                })).ToList();
            }
            // An empty list is returned when the procedure yields no rows.
            return ModelObj;
        }

        /// <summary>
        /// Calls the same RPT_Sebi.GetPos procedure as GetSEBIPosTrans_Notransfer, but passes an
        /// empty fifth argument. Each row is mapped with its full hierarchy plus the margin,
        /// collateral, financing, transfer and buying-power figures.
        /// </summary>
        public List<SEBIMTFPosTrns> GetSEBIPosTrans(string CCLIENTCODE = "")
        {
            string cPrdCode = goHelper.GetProductCode();
            DataTable loDT = new DataTable();
            List<SEBIMTFPosTrns> ModelObj = new List<SEBIMTFPosTrns>();
            string lcHasQuery = string.Empty;
            // Here the fifth procedure argument is an empty literal ''. The rest of the text,
            // including quote doubling of the client code, matches the other two methods.
            lcHasQuery = "EXECUTE RPT_Sebi.GetPos '" + goHelper.dtWorkingDate + "','" + goHelper.dtExpiryDate + "','" + goHelper.cPrd_Code + "','" + (CCLIENTCODE ?? string.Empty).Replace("'", "''") + "',''";
            lcHasQuery += tranHeader() + false.ToString().ToLower() + tranRow(goHelper.cPrd_Code) + "END TRANSACTION";
            loDT = SQLMethods.Reader(lcHasQuery);

            if (loDT.Rows.Count > 0 && loDT != null)
            {
                // Most numbers go through bllBase.Double(loRow[column]). nFundingLimit,
                // nFinalbuyingpower and nVarmethod instead go through BLLConverter.GetDouble,
                // which takes the row and the column name. Keep that split when adding columns.
                ModelObj = loDT.AsEnumerable().Select((Func<DataRow, SEBIMTFPosTrns>)((loRow) => new SEBIMTFPosTrns
                {
                    CCLIENTCODE = bllBase.String(loRow["CCLIENTCODE"], true),
                    CCLIENTNAME = bllBase.String(loRow["CCLIENTNAME"], true),
                    CBRANCHCODE = bllBase.String(loRow["CBRANCHCODE"], true),
                    CFAMILY = bllBase.String(loRow["CFAMILY"], true),
                    CTERMCODE = bllBase.String(loRow["CTERMCODE"], true),
                    CSUBFAMILY = bllBase.String(loRow["CSUBFAMILY"], true),
                    CDEALERCODE = bllBase.String(loRow["CDEALERCODE"], true),
                    CTEAMLEADER = bllBase.String(loRow["CTEAMLEADER"], true),
                    CINTRODUCERCODE = bllBase.String(loRow["CINTRODUCERCODE"], true),
                    CRELATIONSHIPCODE = bllBase.String(loRow["CRELATIONSHIPCODE"], true),
                    CREGIONCODE = bllBase.String(loRow["CREGIONCODE"], true),
                    CREGIONNAME = bllBase.String(loRow["CREGIONNAME"], true),
                    CZONALCODE = bllBase.String(loRow["CZONALCODE"], true),
                    CZONALNAME = bllBase.String(loRow["CZONALNAME"], true),
                    CBRANCHNAME = bllBase.String(loRow["CBRANCHNAME"], true),
                    CFAMILYNAME = bllBase.String(loRow["CFAMILYNAME"], true),
                    CSUBFAMILYNAME = bllBase.String(loRow["CSUBFAMILYNAME"], true),
                    CDEALERNAME = bllBase.String(loRow["CDEALERNAME"], true),
                    CTEAMLEADERNAME = bllBase.String(loRow["CTEAMLEADERNAME"], true),
                    CINTRODUCERNAME = bllBase.String(loRow["CINTRODUCERNAME"], true),
                    CRELATIONSHIPNAME = bllBase.String(loRow["CRELATIONSHIPNAME"], true),
                    CNATIONALHEADCODE = bllBase.String(loRow["CNATIONALHEADCODE"], true),
                    CNATIONALHEADNAME = bllBase.String(loRow["CNATIONALHEADNAME"], true),
                    CREGIONALHEADCODE = bllBase.String(loRow["CREGIONALHEADCODE"], true),
                    CREGIONALHEADNAME = bllBase.String(loRow["CREGIONALHEADNAME"], true),
                    CREGIONALMANAGERCODE = bllBase.String(loRow["CREGIONALMANAGERCODE"], true),
                    CREGIONALMANAGERNAME = bllBase.String(loRow["CREGIONALMANAGERNAME"], true),
                    CAREAMANAGERCODE = bllBase.String(loRow["CAREAMANAGERCODE"], true),
                    CAREAMANAGERNAME = bllBase.String(loRow["CAREAMANAGERNAME"], true),
                    CBRANCHMANAGERCODE = bllBase.String(loRow["CBRANCHMANAGERCODE"], true),
                    CBRANCHMANAGERNAME = bllBase.String(loRow["CBRANCHMANAGERNAME"], true),
                    CCLUSTERHEADCODE = bllBase.String(loRow["CCLUSTERHEADCODE"], true),
                    CCLUSTERHEADNAME = bllBase.String(loRow["CCLUSTERHEADNAME"], true),
                    CTEAMMANAGERCODE = bllBase.String(loRow["CTEAMMANAGERCODE"], true),
                    CTEAMMANAGERNAME = bllBase.String(loRow["CTEAMMANAGERNAME"], true),
                    NFINDRCR = bllBase.Double(loRow["NFINDRCR"]),
                    NCASHMARGIN = bllBase.Double(loRow["NCASHMARGIN"]),
                    NFOMARGIN = bllBase.Double(loRow["NFOMARGIN"]),
                    NPOSITIONS = bllBase.Double(loRow["NPOSITIONS"]),
                    nFundingLimit = BLLConverter.GetDouble(loRow, "nFundingLimit"),
                    NMTMLOSS = bllBase.Double(loRow["NMTMLOSS"]),
                    CBRANCHCODE1 = bllBase.String(loRow["CBRANCHCODE1"], true),
                    NNETAVAILABLE = bllBase.Double(loRow["NNETAVAILABLE"]),
                    NSQOFFVALUE = bllBase.Double(loRow["NSQOFFVALUE"]),
                    NTLESS1DRCR = bllBase.Double(loRow["NTLESS1DRCR"]),
                    NFDCOLLATERAL = bllBase.Double(loRow["NFDCOLLATERAL"]),
                    NNORMALCOLLATERAL = bllBase.Double(loRow["NNORMALCOLLATERAL"]),
                    NSTOCKCOLLATERAL = bllBase.Double(loRow["NSTOCKCOLLATERAL"]),
                    NNORMALSTOCK = bllBase.Double(loRow["NNORMALSTOCK"]),
                    NSEBICREDIT = bllBase.Double(loRow["NSEBICREDIT"]),
                    NFUNDEDSTOCK = bllBase.Double(loRow["NFUNDEDSTOCK"]),
                    NPRODFINAMT = bllBase.Double(loRow["NPRODFINAMT"]),
                    NVARMARGIN = bllBase.Double(loRow["NVARMARGIN"]),
                    NNONNORMALSTOCK = bllBase.Double(loRow["NNONNORMALSTOCK"]),
                    NSEBIMTFFINAMT = bllBase.Double(loRow["NSEBIMTFFINAMT"]),
                    nNetstkavailable = bllBase.Double(loRow["nNetstkavailable"]),
                    nFinalbuyingpower = BLLConverter.GetDouble(loRow, "nFinalbuyingpower"),
                    nNettransfer = bllBase.Double(loRow["nNettransfer"]),
                    nJvTransfer = bllBase.Double(loRow["nJvTransfer"]),
                    nNetStktransfer = bllBase.Double(loRow["nNetStktransfer"]),
                    nFindifferencetoadd = bllBase.Double(loRow["nFindifferencetoadd"]),
                    nVarmethod = BLLConverter.GetDouble(loRow, "nVarmethod")
                })).ToList();
            }
            // Holds one model per returned row in the procedure's row order, or is empty when no
            // rows came back.
            return ModelObj;
        }
    }
}
