/*
 * Loads client defaulter rows for a trade date through the data layer, maps each row into a
 * DefaulterTagSC model and returns the list packed by Compressor into a clsZipFile. A second path
 * passes a list of strings to the data layer's defaulter tag update and returns its string reply.
 * Both paths build a fresh DALDefaulterTag from the user given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model;
using DAL;

namespace BLL
{
    public class BLLDefaulterTag : BllDisposable
    {
        public BLLDefaulterTag(Model.modUser currUser) 
        { 
            currUserObj = currUser; 
        }

        private modUser currUserObj { get; set; }

        public clsZipFile getClientdefaulter(DateTime dtTrDate)
        {
            DataTable dtQueryResult = new DataTable();
            DALDefaulterTag objClientDefaulter = new DALDefaulterTag(currUserObj);
            dtQueryResult = objClientDefaulter.getClientdefaulter(dtTrDate);
            // A query that returns no rows still gives an empty list, which is compressed and
            // returned like any other.
            List<DefaulterTagSC> lstClientdefaulter = ConverttoModel(dtQueryResult);
            return Compressor.Execute(lstClientdefaulter, true, false, "");
        }


        /// <summary>
        /// The list is not checked or changed here, and the data layer's reply is returned as is.
        /// </summary>
        public string updateDefTag(List<string> lstDefaulter)
        {
            DALDefaulterTag objClientDefaulter = new DALDefaulterTag(currUserObj);
            return objClientDefaulter.updateDefTag(lstDefaulter);
        }


        private List<DefaulterTagSC> ConverttoModel(DataTable dtInp)
        {
            List<DefaulterTagSC> lst = new List<DefaulterTagSC>();
            // With no rows the list created above is returned, so callers get an empty list and
            // never null.
            if (dtInp.Rows.Count > 0)
            {
                // Each column is read by name, so a query result lacking any of these columns
                // makes the DataRow indexer throw ArgumentException.
                lst = dtInp.Rows.Cast<DataRow>().Select(dr => new DefaulterTagSC
                {
                    CCLIENTCODE = bllBase.String(dr["CCLIENTCODE"], true),
                    CCLIENTNAME = bllBase.String(dr["CCLIENTNAME"], true),
                    CFAMILY = bllBase.String(dr["CFAMILY"], true),
                    CBRANCHCODE = bllBase.String(dr["CBRANCHCODE"], true),
                    CSUBFAMILY = bllBase.String(dr["CSUBFAMILY"], true),
                    CDEALERCODE = bllBase.String(dr["CDEALERCODE"], true),
                    CTEAMLEADCODE = bllBase.String(dr["CTEAMLEADCODE"], true),
                    CINTROCODE = bllBase.String(dr["CINTROCODE"], true),
                    CRELATCODE = bllBase.String(dr["CRELATCODE"], true),
                    DTRDATE = bllBase.DateTime(dr["DTRDATE"]),
                    NDEBITAMT = bllBase.Double(dr["NDEBITAMT"]),
                    NTOTTIMES = bllBase.Int32(dr["NTOTTIMES"]),
                    DMAXDATE = bllBase.DateTime(dr["DMAXDATE"]),
                    NRECEIPT = bllBase.Double(dr["NRECEIPT"]),
                    NAUTOCLEAR = bllBase.Int32(dr["NAUTOCLEAR"]),
                    CDEFAULTERTAG = bllBase.String(dr["CDEFAULTERTAG"], true),
                    DDEFTAGDATE = bllBase.DateTime(dr["DDEFTAGDATE"]),
                    NTOTRECEIPT = bllBase.Double(dr["NTOTRECEIPT"])
                }).ToList();
            }

            return lst;
        }
    }
}
