using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// The cash equivalents (collateral) screen's data layer, which no file of the source holds:
    /// written from its caller (bllCashEquivalents). Its SQL and procedure names are not in the
    /// source and were written for this build, on tables holding the columns the screen reads
    /// (COLLATERALDETAILS, SCRIPMASTER, CLIENTMASTER), values as parameters.
    /// </summary>
    public class dalCashEquivalents : DalDispose
    {
        private Database moDatabase;
        private Model.modUser CurrUserObj;

        private const string CollateralColumns = "COOWNCODE, FIBSACCT, CEXCHCODE, CEGROUP, NTRANSACTION, DCOLRECDATE, CINSTRUMENTTYPE, CCASHEQUIVAL, NINSTNUMBER, DINSTDATE, NCOLLVALUE, DEXPIRYDATE, CISSUEBANK, NESTVALUE, CCOLLATERALREMARKS, NCOLTYPE, NQUANTITY, NHAIRCUT, CSCRIPCODE, NPRODUCTCODE, CSCRIPNAME, NMARKETRATE";

        public dalCashEquivalents(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>A client's cash equivalents on an exchange, group and product, oldest received first.</summary>
        public DataTable QuiryCashEquilant(string tcClientcode, string tcExchcode, string tcGroupcode, int tnProductcode, string tcOptionName)
        {
            return Query("SELECT " + CollateralColumns + " FROM COLLATERALDETAILS WHERE COOWNCODE = :pClientCode AND CEXCHCODE = :pExchCode AND CEGROUP = :pGroupCode AND NPRODUCTCODE = :pProductCode ORDER BY DCOLRECDATE, NTRANSACTION",
                "pClientCode", tcClientcode, "pExchCode", tcExchcode, "pGroupCode", tcGroupcode, "pProductCode", tnProductcode);
        }

        /// <summary>The scrips whose code starts with tcMainstring, with their market rate and haircut.</summary>
        public DataTable getCompanyDetails(string tcMainstring)
        {
            return Query("SELECT CSCRIPCODE, CSCRIPNAME, NMARKETRATE, NHAIRCUT FROM SCRIPMASTER WHERE CSCRIPCODE LIKE :pScripCode || '%' ORDER BY CSCRIPCODE",
                "pScripCode", tcMainstring);
        }

        /// <summary>The SQL of the cash equivalents due to expire by today, with the client's mail address.</summary>
        public string getCollExpirEmailid()
        {
            return "SELECT C.COOWNCODE, C.CEXCHCODE, C.CINSTRUMENTTYPE, C.NINSTNUMBER, C.DINSTDATE, C.NCOLLVALUE, C.DEXPIRYDATE, C.CISSUEBANK, M.EMAILID FROM COLLATERALDETAILS C INNER JOIN CLIENTMASTER M ON M.OOWNCODE = C.COOWNCODE WHERE C.DEXPIRYDATE <= TRUNC(SYSDATE) ORDER BY C.COOWNCODE";
        }

        /// <summary>Saves each cash equivalent of the list for the option; returns the procedure's status of the last one.</summary>
        public string InsertCollateralCashEquivalent(List<Model.CollateralDetailSC> tlstCollateral, string tcOptionName)
        {
            string lcResult = string.Empty;
            foreach (Model.CollateralDetailSC loItem in tlstCollateral)
                lcResult = dalProcedure.Execute(moDatabase, "USP_INSERTCOLLATERALCASHEQUIVALENT",
                    "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICOPTIONNAME", tcOptionName, "ICOOWNCODE", loItem.COOWNCODE, "ICFIBSACCT", loItem.FIBSACCT,
                    "ICEXCHCODE", loItem.CEXCHCODE, "ICEGROUP", loItem.CEGROUP, "INTRANSACTION", loItem.NTRANSACTION, "IDCOLRECDATE", (object)loItem.DCOLRECDATE ?? DBNull.Value,
                    "ICINSTRUMENTTYPE", loItem.CINSTRUMENTTYPE, "ICCASHEQUIVAL", loItem.CCASHEQUIVAL, "ICINSTNUMBER", loItem.NINSTNUMBER,
                    "IDINSTDATE", (object)loItem.DINSTDATE ?? DBNull.Value, "INCOLLVALUE", loItem.NCOLLVALUE, "IDEXPIRYDATE", loItem.DEXPIRYDATE,
                    "ICISSUEBANK", loItem.CISSUEBANK, "INESTVALUE", loItem.NESTVALUE, "ICCOLLATERALREMARKS", loItem.CCOLLATERALREMARKS,
                    "INCOLTYPE", loItem.NCOLTYPE, "INQUANTITY", loItem.NQUANTITY, "INHAIRCUT", loItem.NHAIRCUT, "ICSCRIPCODE", loItem.CSCRIPCODE,
                    "INPRODUCTCODE", loItem.NPRODUCTCODE, "ICDELETEFLAG", loItem.DeleteFlag, "ICSCRIPNAME", loItem.CSCRIPNAME, "INMARKETRATE", loItem.NMARKETRATE);
            return lcResult;
        }

        private DataTable Query(string tcSql, params object[] taParameters)
        {
            DbCommand loCommand = null;
            try
            {
                loCommand = moDatabase.GetSqlStringCommand(tcSql);
                for (int i = 0; i + 1 < taParameters.Length; i += 2)
                    moDatabase.AddInParameter(loCommand, (string)taParameters[i], taParameters[i + 1] is int ? DbType.Int32 : DbType.String, taParameters[i + 1]);
                DataSet loResult = moDatabase.ExecuteDataSet(loCommand);
                return loResult.Tables.Count > 0 ? loResult.Tables[0] : new DataTable();
            }
            finally
            {
                if (loCommand != null)
                    loCommand.Dispose();
            }
        }
    }
}
