/*
 * Business-layer front for delivery rules: each call creates a RulesToDeliverdl data-access object
 * with the user given at construction and passes the work through. Saving returns the data layer's
 * string result unchanged. Reading turns the returned table into DeliveryContract objects and
 * packs them with Compressor.Execute into a clsZipFile. Mapping or packing failures reach service
 * clients as a FaultException carrying only the message text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL;
using Model;

namespace BLL
{
    public class RulesToDeliverbl : BllDisposable
    {
        private Model.modUser _CurrUserObj;
        public RulesToDeliverbl(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;

        }
        private Model.modUser CurrUserObj { get { return _CurrUserObj; } set { _CurrUserObj = value; } }

        #region InsertclsFeatures
        /// <summary>
        /// Passes straight to the data layer; the meaning of the returned string is set by
        /// RulesToDeliverdl.
        /// </summary>
        public string InsertRulesToDeliver(Model.DeliveryContract mDeliveryContract, string FirmNumber)
        {
            string isSave = string.Empty;
            RulesToDeliverdl dl = new RulesToDeliverdl(CurrUserObj);
            isSave = dl.InsertRulesToDeliver(mDeliveryContract, FirmNumber);
            return isSave;
        }
        #endregion
        #region GetclsFeatures
        public clsZipFile GetRules(string datastring, string uid, string pass, string Firmnumber)
        {
            List<Model.DeliveryContract> Lst = null;
            Model.clsZipFile ZipResult = null;
            DAL.RulesToDeliverdl dl = new RulesToDeliverdl(CurrUserObj);
            // The data call runs before the try, so its exceptions propagate as they are, not as a
            // FaultException.
            System.Data.DataTable Tdt = dl.GetRules(datastring, uid, pass, Firmnumber);
            try
            {
                // Text columns are trimmed, and each flag column is parsed as an integer where any
                // nonzero value means true, e.g. "0" gives false and "1" or "2" give true. A
                // DBNull, empty or non-numeric flag makes int.Parse throw, so one bad row fails
                // the whole call.
                Lst = Tdt.Rows.Cast<System.Data.DataRow>().Select(row => new Model.DeliveryContract
                {
                    FamilyDomicileCountry = Convert.ToString(row[$"{Reports.StringTable.Decode(1423302)}"]).Trim(),
                    SubGroupDomicileCountry = Convert.ToString(row[$"{Reports.StringTable.Decode(1423347)}"]).Trim(),
                    Address = Convert.ToString(row[$"{Reports.StringTable.Decode(1221789)}"]).Trim(),
                    ClientFiiConfirm = Convert.ToBoolean(int.Parse(row[$"{Reports.StringTable.Decode(1423396)}"].ToString())),
                    ClientPDF = Convert.ToBoolean(int.Parse(row[$"{Reports.StringTable.Decode(1423427)}"].ToString())),
                    ClientPetra = Convert.ToBoolean(int.Parse(row[$"{Reports.StringTable.Decode(1423466)}"].ToString())),
                    ClientXLS = Convert.ToBoolean(int.Parse(row[$"{Reports.StringTable.Decode(1423495)}"].ToString())),
                    SCBPDF = Convert.ToBoolean(int.Parse(row[$"{Reports.StringTable.Decode(1423530)}"].ToString())),
                    LORVIRAFiiConfirm = Convert.ToBoolean(int.Parse(row[$"{Reports.StringTable.Decode(1423563)}"].ToString())),
                    LORVIRAPetra = Convert.ToBoolean(int.Parse(row[$"{Reports.StringTable.Decode(1423588)}"].ToString())),
                    SCBXLS = Convert.ToBoolean(int.Parse(row[$"{Reports.StringTable.Decode(1423611)}"].ToString())),
                    FamilyFiiConfirm = Convert.ToBoolean(int.Parse(row[$"{Reports.StringTable.Decode(1423640)}"].ToString())),
                    FamilyPDF = Convert.ToBoolean(int.Parse(row[$"{Reports.StringTable.Decode(1423671)}"].ToString())),
                    FamilyPetra = Convert.ToBoolean(int.Parse(row[$"{Reports.StringTable.Decode(1423710)}"].ToString())),
                    FamilyXLS = Convert.ToBoolean(int.Parse(row[$"{Reports.StringTable.Decode(1423739)}"].ToString()))

                }).ToList();
                ZipResult = Compressor.Execute(Lst, true, false, "");
            }
            catch (Exception ex)
            {
                // Only the message crosses the service boundary; the stack trace and inner
                // exception are not passed on.
                throw new System.ServiceModel.FaultException(ex.Message.ToString());
            }
            return ZipResult;
        }
        #endregion
    }
}
