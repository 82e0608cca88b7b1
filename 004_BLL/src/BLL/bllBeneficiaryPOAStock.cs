using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>
    /// The beneficiary POA stock screen's mapping of the companies list (dalBeneficiaryPOAStocks.getCompanies,
    /// the rppl_company rows) that the ultimate status and finance screens call; no file holds it, so it
    /// maps the company code and name as the other readers of the same rows do.
    /// </summary>
    public class bllBeneficiaryPOAStock : BllDisposable
    {
        Model.modUser CurrUserObj { get; set; }

        public bllBeneficiaryPOAStock(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public List<AllCompanies> FillCompanies(DataTable tbl)
        {
            return (from DataRow row in tbl.Rows
                    select new AllCompanies
                    {
                        Firmnumber = bllBase.String(row["cCompCode"], true),
                        Firmname = bllBase.String(row["cCompName"], true)
                    }).ToList();
        }
    }
}
