/*
 * Reads client FATCA and KRA classification data together with country master data into a DataSet.
 * The method builds one SQL text from ordered fragments, turns it into a command on the shared
 * Database, and registers twenty-two named cursor parameters through DBHelper.AddCursor. It runs
 * everything with one ExecuteDataSet call and disposes the command whether or not the call
 * succeeds.
 */
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public partial class dalCliuccdetails
    {
        /// <summary>
        /// The Enterprise Library database the query runs against; it must be non-null before
        /// GetKRAFatcaMasterDetails runs, or GetSqlStringCommand throws.
        /// </summary>
        private Database database;

        /// <summary>
        /// Returns the DataSet filled by the query and its registered cursors; if any step throws,
        /// the command is still disposed and the exception reaches the caller with no DataSet
        /// returned.
        /// </summary>
        public DataSet GetKRAFatcaMasterDetails()
        {
            DataSet dsCliuccdetails = new DataSet();
            DbCommand dbCmd = null;
            string queryConfig1;
            string queryConfig;
            string queryConfig2;
            string queryConfig3;
            string queryConfig4;
            string queryConfig5;
            string queryConfig6;
            string queryConfig7;
            string queryConfig8;
            string queryConfig9;
            string queryConfig10;
            string queryConfig11;
            string queryConfig12;
            string queryConfig13;
            string queryConfig14;
            string queryConfig15;
            string queryConfig16;
            string queryConfig17;
            string queryConfig18;
            string queryConfig19;
            string queryConfig20;
            string queryConfig21;
            string queryGetEntityDetails;
            try
            {

                // Each fragment starts with spaces, so pieces placed end to end keep the SQL
                // keywords and column lists apart; the fragments are passed on in this order.
                queryConfig = "     SELECT fatcacountrycodedesc FATCAJURISDICTION ,FATCACOUNTRYCODE CLIUCC_CITIZENSHIP,";
                queryConfig1 = "   PMSCODE,PMSDESC,DTONLYFORCLIUCC.* FROM TBL_COUNTRYMASTER ";
                queryConfig2 = "   LEFT JOIN  (";
                // MAINUCC is the PAN when CLIUCC_PANNOTAVBL is 'N' and the client UCC otherwise,
                // so a client whose PAN is marked available with 'N' is keyed by PAN.
                queryConfig3 = "    SELECT (CASE WHEN CLIUCC_PANNOTAVBL = 'N' THEN CLIUCC_PANNO ELSE CLIUCC_CLTUCC END) MAINUCC,CLIUCC_PANNO,";
                queryConfig4 = "     CLIUCC_PANNOTAVBL,CLIUCC_CLTUCC,CLIUCC_NAME1,CLIUCC_NAME2,CLIUCC_NAME3,CLIUCC_STAT_CENSUBCLASSIF_IND,";
                queryConfig5 = "     CLIUCC_STAT_CUSIP,CLIUCC_STAT_ISSUEOFSHARES_IND,CLIUCC_ADDR1,CLIUCC_ADDR2,CLIUCC_ADDR3,CLIUCC_CITYOTH,CLIUCC_CITY,";
                queryConfig6 = "     CLIUCC_PIN,CLIUCC_STATE,CLIUCC_COUNTRY,CLIUCC_NRIADDR1,CLIUCC_NRIADDR2,CLIUCC_NRIADDR3,CLIUCC_NRICITYOTH,";
                queryConfig7 = "     CLIUCC_NRICITY,CLIUCC_NRIPIN,CLIUCC_NRISTATE,CLIUCC_NRICOUNTRY,CLIUCC_STD_RESIDPHN,CLIUCC_OFF_RESIDPHN,";
                queryConfig8 = "     CLIUCC_MOBILENO1,CLIUCC_MOBILENO2,CLIUCC_RESIDFAX,CLIUCC_OFFFAX,CLIUCC_EMAIL,CLIUCC_EMAIL2,CLIUCC_PAN_TRUST_COMP,";
                // Traced example: with no FATCA description, classification type 'D', no
                // subclassification and CLIUCC_PAN_TRUST_COMP 'T', ENTITYTYPE_FATCA is 'Trust',
                // and with 'C' it is 'AOP/BOI'; with a description and classification 'FFC',
                // 'ENT', 'CONT' or 'EXAD' it is 'Financial', and any other classification gives
                // 'Non-financial'.
                queryConfig9 = "    FENTITYID,FENTITYNAME,CASE WHEN NVL(FENTITYFATCACLASSIFICATION_DESC,'@') = '@' THEN CASE WHEN NVL(FENTITYCLASSIFICATIONTYPE,'@') <> '@' THEN CASE WHEN NVL(FENTITYSUBCLASSIFICATION,'@') = '@' THEN CASE WHEN CLIUCC_PAN_TRUST_COMP = 'T' THEN 'Trust' ELSE 'AOP/BOI' END ELSE 'Hindu Undivided Family' END ELSE CASE WHEN NVL(FENTITYSUBCLASSIFICATION,'@') <> '@' AND NVL(CLIUCC_STAT_CENSUBCLASSIF_IND,'@') = 'N' THEN 'Non-financial' ELSE 'Others' END END ELSE CASE WHEN FENTITYFATCACLASSIFICATION IN ('FFC','ENT','CONT','EXAD') THEN 'Financial' ELSE 'Non-financial' END END ENTITYTYPE_FATCA,";
                // TERMINATIONDATE copies CLIUCC_NAME2 only for CATEGORY A and CATEGORY B rows and
                // is null for every other classification.
                queryConfig10 = "    FENTITYFATCACLASSIFICATION,FENTITYFATCACLASSIFICATION_DESC,TYPE_OF_CLASSIFICATION,CASE WHEN TYPE_OF_CLASSIFICATION IN ('CATEGORY A','CATEGORY B') THEN CLIUCC_NAME2 END TERMINATIONDATE, ";
                queryConfig11 = "    FENTITYCLASSIFICATIONTYPE,CASE WHEN FENTITYCLASSIFICATIONTYPE = 'D' THEN 'Deemed' ELSE 'Undefined' END TYPE_OF_CLASSIFICATION_DESC,";
                queryConfig12 = "    FENTITYSUBCLASSIFICATION,FENTITYSUBCLASSIFICATIONDESC";
                // The right outer join keeps master rows that have no matching client row, and
                // their client columns come back null.
                queryConfig13 = "    FROM Tbl_Cliuccdetails RIGHT OUTER JOIN  ";
                queryConfig14 = "    TBL_KRAFATCAMASTER U ON U.FENTITYID =Tbl_Cliuccdetails.fentityfatcaclassification  ";
                // A master row joins only while the current date lies in its commence-to-ending
                // window, or after commencement when FENDINGDATE is null.
                queryConfig15 = "    AND((CAST(SYSDATE AS DATE) BETWEEN TO_DATE(U.FCOMMENCEDATE,'DD-MM-YYYY') AND TO_DATE(U.fendingdate,'dd-mm-yyyy')) ";
                queryConfig16 = "    OR (CAST(SYSDATE AS DATE) >= TO_DATE(U.FCOMMENCEDATE,'dd-mm-yy') AND U.FENDINGDATE IS NULL))  ";
                // Only master entities 'FFI' and 'NFE' pass this filter.
                queryConfig17 = "    WHERE U.FENTITYID IN ('FFI', 'NFE')";
                queryConfig18 = "    /*.........on deferral going this changes........*/  ";
                queryConfig19 = "    UNION ALL";
                queryConfig20 = "    SELECT CLIUCC_PANNO MAINUCC,CLIUCC_PANNO,";
                queryConfig21 = "    CLIUCC_PANNOTAVBL,CLIUCC_CLTUCC,CLIUCC_NAME1,CLIUCC_NAME2,CLIUCC_NAME3,CLIUCC_STAT_CENSUBCLASSIF_IND,";
                queryGetEntityDetails = DBHelper.QueryCreator(queryConfig, queryConfig1, queryConfig2, queryConfig3, queryConfig4, queryConfig5, queryConfig6, queryConfig7,
                    queryConfig8, queryConfig9, queryConfig10, queryConfig11, queryConfig12, queryConfig13, queryConfig14, queryConfig15,
                    queryConfig16, queryConfig17, queryConfig18, queryConfig19, queryConfig20, queryConfig21);
                // The assembled text becomes a plain SQL-string command on the shared database.
                dbCmd = database.GetSqlStringCommand(queryGetEntityDetails);
                // The cursor names are added in this order after the command is built and before
                // execution.
                DBHelper.AddCursor(ref dbCmd, "CLIUCCDETAILS");
                DBHelper.AddCursor(ref dbCmd, "KRAFATCAMASTERDETAILS");
                DBHelper.AddCursor(ref dbCmd, "KRAFATCAMASTERDETOTHER");
                DBHelper.AddCursor(ref dbCmd, "COUNTRYDETAILS");
                DBHelper.AddCursor(ref dbCmd, "KRAFATCAMASTER_FENTITYID ");
                DBHelper.AddCursor(ref dbCmd, "KRAFATCAMASTER_FENTITYNAME");
                DBHelper.AddCursor(ref dbCmd, "KRAFATCAMASTER_FENTITYFATCACLASSIFICATION");
                DBHelper.AddCursor(ref dbCmd, "KRAFATCAMASTER_FENTITYFATCACLASSIFICATION_DESC");
                DBHelper.AddCursor(ref dbCmd, "COUNTRYMASTERDETAILS_FATCAJURISDICTION");
                DBHelper.AddCursor(ref dbCmd, "COUNTRYMASTERDETAILS_PMSCODE");
                DBHelper.AddCursor(ref dbCmd, "COUNTRYMASTERDETAILS_PMSDESC");
                DBHelper.AddCursor(ref dbCmd, "COUNTRYMASTERDETAILS_CLIUCC_CITIZENSHIP");
                DBHelper.AddCursor(ref dbCmd, "FENTITYID");
                DBHelper.AddCursor(ref dbCmd, "FENTITYCLASSIFICATIONTYPE");
                DBHelper.AddCursor(ref dbCmd, "FENTITYSUBCLASSIFICATIONDESC");
                DBHelper.AddCursor(ref dbCmd, "TYPE_OF_CLASSIFICATION_DESC");
                DBHelper.AddCursor(ref dbCmd, "TYPE_OF_CLASSIFICATION");
                DBHelper.AddCursor(ref dbCmd, "FENTITYSUBCLASSIFICATION");
                DBHelper.AddCursor(ref dbCmd, "FENTITYNAME");
                DBHelper.AddCursor(ref dbCmd, "FENTITYFATCACLASSIFICATION");
                DBHelper.AddCursor(ref dbCmd, "FENTITYFATCACLASSIFICATION_DESC");
                DBHelper.AddCursor(ref dbCmd, "ENTITYTYPE_FATCA");
                // ExecuteDataSet replaces the empty DataSet created at the start.
                dsCliuccdetails = database.ExecuteDataSet(dbCmd);


            }
            finally
            {
                // dbCmd is still null when an exception comes before the command is created, so
                // the check avoids a second exception inside finally.
                if (dbCmd != null)
                {
                    dbCmd.Dispose();
                }         
            }
            return dsCliuccdetails;
        }
    }
}
