/*
 * Wraps two data-layer calls for custodian DVP trade breakup. One fetches client and scrip lists
 * and returns them compressed together. The other sends a breakup for one client and scrip and
 * turns an error reply into an exception.
 */
namespace BLL
{
    public class bllCustodianDVPTradeBreakup : BllDisposable
    {
        public bllCustodianDVPTradeBreakup(Model.modUser vCurrUserObj)
        {
            this.currUserobj = vCurrUserObj;
        }

        public Model.modUser currUserobj { get; set; }


        public Model.clsZipFile getCustodialClientlisttable(string tcCashstring, string tcFostring, int tnclientcodeAngle, int tnScripCodeAngle)
        {
            int tnAccdeftype = default(int);
            string tcAccountingYear = default(string);
            string tcCompcode = default(string);
            tnAccdeftype = 0;
            // The accounting year is the current calendar year from the system clock, as a string.
            // The account definition type is fixed at 0.
            tcAccountingYear = System.Convert.ToString(Microsoft.VisualBasic.DateAndTime.Year(System.DateTime.Now));

            tcCompcode = "01";
            System.Collections.Generic.List<Model.Clientlist> l = new System.Collections.Generic.List<Model.Clientlist>();
            System.Collections.Generic.List<Model.Scriplist> cw = new System.Collections.Generic.List<Model.Scriplist>();
            System.Collections.Generic.List<Model.ListContainer> fv = new System.Collections.Generic.List<Model.ListContainer>();

            System.Data.DataSet fw = new System.Data.DataSet();
            System.Data.DataTable bx = new System.Data.DataTable();
            fw = new DAL.dalTransactionDeletion(currUserobj).getClientlisttable(tnclientcodeAngle, tnScripCodeAngle, tnAccdeftype, tcAccountingYear, tcCompcode, tcCashstring, tcFostring, Properties.ScripTypes.All, "");

            // If the data set has no tables, both lists stay empty and are still compressed below.
            // Table 0 is read as clients and table 1 as scrips.
            if (!(fw.Tables.Count < 1))
            {
                l = bllCommon.fnClientlist(fw.Tables[0]);
                cw = bllCommon.fnScriplist(fw.Tables[1]);
            }
            // Each list is compressed to bytes on its own, clients first and then scrips. The two
            // are gathered into one collection, which is compressed again as the result.
            fv = Compressor.AddCollection(new byte[][]
            {
            Compressor.ExeByte(l), Compressor.ExeByte(cw)
            });


            return Compressor.Execute(fv);
        }

        public string SetCustodialDVPBreakup(string Exchcode, string Groupcode, int Vallan, string ClientCode, string ScripCode, string Operation)
        {
            string errorMessageFromDAL = string.Empty;
            string result = new DAL.dalCustodianDVPTradeBreakup(currUserobj).SetCustodialDVPBreakup(Exchcode, Groupcode, Vallan, ClientCode, ScripCode, Operation);
            // A null reply skips the error check and is returned as null.
            if (result != null)
            {
                if (DAL.ErrorHelper.HasError(result, out errorMessageFromDAL))
                {
                    throw new System.Exception(errorMessageFromDAL);
                }
            }

            return result;
        }
    }
}
