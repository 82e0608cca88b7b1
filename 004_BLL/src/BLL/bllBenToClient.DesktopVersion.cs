/*
 * Turns rows of a data table into BenToClientRelformula records and lets a background worker run a
 * processing call on a data set. MapRow reads one row at a time: it checks each of twelve columns
 * against the mapper's Table before reading it, and reads the remaining columns without any check.
 * DoWorkContext carries the owner, data set and label into a DoWork handler.
 */
using System;
using System.ComponentModel;
using System.Data;

namespace BLL
{
    public partial class bllBenToClient : BllDisposable
    {
        private sealed partial class RelformulaMapper
        {
            /// <summary>
            /// Builds one record from row i, converting each field with the mapper's Double or
            /// String helpers.
            /// </summary>
            internal Model.BenToClientRelformula MapRow(System.Data.DataRow i)
            {
                Model.BenToClientRelformula getformula = new Model.BenToClientRelformula();
                // Each of these twelve values is set to 0 when Table has no such column, so a
                // table without them still maps. For example, with no NFREEPOALIQUID column,
                // nFreePoaLiquid is 0.
                getformula.nFreeMfpoastocks = Table.Columns.Contains("NFREEMFPOASTOCKS") ? Double(i["NFREEMFPOASTOCKS"]) : 0;
                getformula.nFreeMfpoabstocks = Table.Columns.Contains("NFREEMFPOABSTOCKS") ? Double(i["NFREEMFPOABSTOCKS"]) : 0;
                getformula.nFreePoabApproved = Table.Columns.Contains("NFREEPOABAPPROVED") ? Double(i["NFREEPOABAPPROVED"]) : 0;
                getformula.nFreePoabnonApproved = Table.Columns.Contains("NFREEPOABNONAPPROVED") ? Double(i["NFREEPOABNONAPPROVED"]) : 0;
                getformula.nFreePoaApproved = Table.Columns.Contains("NFREEPOAAPPROVED") ? Double(i["NFREEPOAAPPROVED"]) : 0;
                getformula.nFreePoaNonApproved = Table.Columns.Contains("NFREEPOANONAPPROVED") ? Double(i["NFREEPOANONAPPROVED"]) : 0;
                getformula.nFreePoabLiquid = Table.Columns.Contains("NFREEPOABLIQUID") ? Double(i["NFREEPOABLIQUID"]) : 0;
                getformula.nFreePoabnonLiquid = Table.Columns.Contains("NFREEPOABNONLIQUID") ? Double(i["NFREEPOABNONLIQUID"]) : 0;
                getformula.nFreePoaLiquid = Table.Columns.Contains("NFREEPOALIQUID") ? Double(i["NFREEPOALIQUID"]) : 0;
                getformula.nFreePoanonliquid = Table.Columns.Contains("NFREEPOANONLIQUID") ? Double(i["NFREEPOANONLIQUID"]) : 0;
                // These two names use different casing from the lines above, but
                // DataColumnCollection.Contains ignores case, so the check still matches
                // upper-case columns.
                getformula.nFreePoavalue = Table.Columns.Contains("Nfreepoavalue") ? Double(i["Nfreepoavalue"]) : 0;
                getformula.nFreePoabvalue = Table.Columns.Contains("Nfreepoabvalue") ? Double(i["Nfreepoabvalue"]) : 0;

                // From here on, columns are read without a Contains check, so every row passed in
                // must have all of them or the DataRow indexer throws.
                getformula.CCLIENTCODE = String(i["cClientCode"]);
                getformula.CCLIENTNAME = String(i["cClientName"]);
                getformula.CTERMCODE = String(i["cTermCode"]);
                getformula.CFAMILY = String(i["cFamily"]);
                getformula.CBRANCHCODE = String(i["cBRANCHCode"]);
                getformula.CSUBFAMILY = String(i["cSubFamily"]);
                getformula.CDEALERCODE = String(i["cDealerCode"]);
                getformula.CTEAMLEADER = String(i["cTeamLeader"]);
                getformula.CINTRODUCERCODE = String(i["cIntroducerCode"]);
                getformula.CRELATIONSHIPCODE = String(i["cRelationShipCode"]);
                getformula.NEFFBALANCE = Double(i["nEffBalance"]);
                getformula.NFINBALANCE = Double(i["nFinBalance"]);
                getformula.NSTOCKVALUE = Double(i["nStockValue"]);
                getformula.NSTOCKVALUEWITHHC = Double(i["nStockValueWithHc"]);
                getformula.N1VLOSVAL = Double(i["n1VLOSVal"]);
                getformula.N2VLOSVAL = Double(i["n2VLOSVal"]);
                getformula.NEFFBALANCEMAR = Double(i["nEffBalanceMar"]);
                getformula.FINAMTMAR = Double(i["finAmtMar"]);
                getformula.NPOASTOCK = Double(i["nPoaStock"]);
                getformula.NTOTALMARGIN = Double(i["nTotalMargin"]);
                getformula.NESTVALUE = Double(i["nEstValue"]);
                getformula.NCOLLCASH = Double(i["nCollCash"]);
                getformula.NRELEASEAMOUNT = Double(i["nReleaseAmount"]);
                getformula.nTotstockvl = Double(i["nTotstockvl"]);
                getformula.nTotstockvlwithhc = Double(i["nTotstockvlwithhc"]);
                getformula.nPerstockvl = Double(i["nPerstockvl"]);
                getformula.nPerTotstockvl = Double(i["nPerTotstockvl"]);

                return getformula;
            }
        }

        /// <summary>
        /// Holds what a DoWork handler needs, because the event signature passes only sender and
        /// event arguments.
        /// </summary>
        private sealed class DoWorkContext
        {
            public bllBenToClient Owner;
            public System.Data.DataSet Data;
            public string Label;

            internal void OnDoWork(object sender, DoWorkEventArgs e)
            {
                // Programvariables is read when the worker runs, not when this context is built,
                // so the company and account type in use at that moment are the ones passed.
                Owner.c3ece81a38e6f0b92244ea8b8e5a1a516(Data, Label, true, Programvariables.logincompanyid, Programvariables.loginaccounttype);
            }
        }
    }
}
