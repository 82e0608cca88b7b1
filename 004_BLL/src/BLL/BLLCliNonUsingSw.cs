/*
 * Builds compressed payloads for a client-level non-usage report: one bundles branch, region and
 * zone master lists for the report criteria, the other carries report rows fetched from the data
 * layer. The user given to the constructor is stored and passed to every data-layer object the
 * class creates. For the report, the returned table is mapped row by row into payment-stop or
 * lien-fund models, chosen by an option string, and the list is handed to Compressor.Execute to
 * produce the returned clsZipFile. The two mappers are static and depend only on the table passed
 * to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO.Compression;
using System.Data;
using Model;
using DAL;

namespace BLL
{
    #region ---------------Client Level NonUsing Swp------------------------

    /// <summary>
    /// Instances carry one user for all of their data-layer calls; the mapping helpers below need
    /// no instance state.
    /// </summary>
    public class BLLCliNonUsingSw : BllDisposable
    {
        /// <summary>
        /// Set only by the constructor and never checked for null here; each DAL object below is
        /// built from it.
        /// </summary>
        Model.modUser CurrUserObj { get; set; }

        public BLLCliNonUsingSw(Model.modUser CurrUser)
        {

            CurrUserObj = CurrUser;
        }


        /// <summary>
        /// All filter and date arguments, including tcOptionType, go unchanged to the DAL call;
        /// tcOptionType then also selects the mapper.
        /// </summary>
        public Model.clsZipFile getClientLevelnonusage(Int32 lnEntireBranch, String lcBranchFilter, Int32 lnEntireZone, String lcZoneFilter, Int32 lnEntireRegion, String lcRegionFilter, Int32 lnEntireDate, DateTime tdStartDate, DateTime tdEndDate, String tcOptionType)
        {
            // This empty table is replaced by the DAL result on the next line, so it is never
            // read.
            DataTable lcresTable = new DataTable();
            DALCliNonUsingSw NonUsageobj = new DALCliNonUsingSw(CurrUserObj);
            lcresTable = NonUsageobj.getClientLevelnonusage(lnEntireBranch, lcBranchFilter, lnEntireZone, lcZoneFilter, lnEntireRegion, lcRegionFilter, lnEntireDate, tdStartDate, tdEndDate, tcOptionType);


            // The comparison is ordinal and case-sensitive: "PaymentStop" maps to PaymentStopSC,
            // while anything else, such as "paymentstop", null or an empty string, falls to the
            // lien-fund mapping.
            if (tcOptionType == "PaymentStop")
            {
                // Both branches return a clsZipFile, so the return type does not show which model
                // list is inside; a caller can tell only from the option value it passed.
                return Compressor.Execute(GetPaymentStopNonUsage(lcresTable));
            }
            else
            {
                return Compressor.Execute(GetLienFundNonUsage(lcresTable));
            }


        }


        public Model.clsZipFile getCriteriaDetails()
        {
            // Flag 1, a zero record count and empty filter strings go to all three master lookups.
            // lnTotalRecords is passed without ref, so it stays 0 here whatever the DAL does.
            Int32 Cflag = 1, lnTotalRecords = 0;
            System.Data.DataTable ldtTable = new System.Data.DataTable();
            // Each lookup builds its own dalLDClassLibrary for the same user; the three queries
            // run one after another.
            ldtTable = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(Cflag, lnTotalRecords, "", "", "", "");
            List<Model.GetBranchMaster> loRes = bllCommon.FillGetBranchMasterSC(ldtTable);


            System.Data.DataTable ldtTableRegion = new System.Data.DataTable();
            ldtTableRegion = new DAL.dalLDClassLibrary(CurrUserObj).GetRegionmaster(Cflag, lnTotalRecords, "", "", "");
            List<Model.GetRegionMaster> Region = bllCommon.FillGetRegionMasterSC(ldtTableRegion);



            System.Data.DataTable ldtTableZone = new System.Data.DataTable();
            ldtTableZone = new DAL.dalLDClassLibrary(CurrUserObj).GetZonalMaster(Cflag, lnTotalRecords, "", "", "");
            List<Model.GetZonalMaster> zone = bllCommon.FillGetZonalMasterSC(ldtTableZone);

            // This new list is replaced by AddCollection's result and is never used itself.
            List<Model.ListContainer> listdts = new List<ListContainer>();


            // Each list is turned into a byte array by ExeByte and bundled in the order branch,
            // region, zone. Position in this array is the only thing here that tells the three
            // lists apart, so reordering it changes which list sits where.
            listdts = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte(loRes),Compressor.ExeByte(Region),Compressor.ExeByte(zone)
            });
            return Compressor.Execute(listdts);


        }






        /// <summary>
        /// The nine core columns are read without any check, so a table missing one fails on the
        /// DataRow indexer, which throws for an unknown column name. Every other column is optional
        /// and yields "" or 0 when absent. Some model fields take differently named columns:
        /// CTERMCODE reads CTERMINALCODE, CBRANCHCODE reads CBRCODE and CFAMILY reads CFAMILYNAME.
        /// An empty table gives an empty list.
        /// </summary>
        private static List<Model.LienFundSC> GetLienFundNonUsage(DataTable lcresTable)
        {
            var loRes = new List<Model.LienFundSC>();

            // Columns.Contains is evaluated again for every row and field. For the family, dealer,
            // team-leader, introducer and relationship names, a null from bllBase.String is also
            // coalesced to "". The head and manager code and name fields lack that ?? "", so they
            // keep whatever bllBase.String returns for a present column.
            loRes = lcresTable.Rows.Cast<DataRow>().Select
                (
                    dr => new Model.LienFundSC
                    {


                        CCLIENTCODE = bllBase.String(dr["CCLIENTCODE"], true),
                        CCLIENTNAME = bllBase.String(dr["CCLIENTNAME"], true),
                        CTERMCODE = bllBase.String(dr["CTERMINALCODE"], true),
                        CBRANCHCODE = bllBase.String(dr["CBRCODE"], true),
                        CBRANCHNAME = bllBase.String(dr["CBRANCHNAME"], true),
                        CROCODE = bllBase.String(dr["CROCODE"], true),
                        CRONAME = bllBase.String(dr["CRONAME"], true),
                        CZOCODE = bllBase.String(dr["CZOCODE"], true),
                        CZONAME = bllBase.String(dr["CZONAME"], true),

                        CFAMILY = lcresTable.Columns.Contains("CFAMILYNAME") ? bllBase.String(dr["CFAMILYNAME"], true) ?? "" : "",
                        CSUBFAMILYNAME = lcresTable.Columns.Contains("CSUBFAMILYNAME") ? bllBase.String(dr["CSUBFAMILYNAME"], true) ?? "" : "",
                        CDEALERNAME = lcresTable.Columns.Contains("CDEALERNAME") ? bllBase.String(dr["CDEALERNAME"], true) ?? "" : "",
                        CTEAMLEADERNAME = lcresTable.Columns.Contains("CTEAMLEADERNAME") ? bllBase.String(dr["CTEAMLEADERNAME"], true) ?? "" : "",
                        CINTRODUCERNAME = lcresTable.Columns.Contains("CINTRODUCERNAME") ? bllBase.String(dr["CINTRODUCERNAME"], true) ?? "" : "",
                        CRELATIONSHIPNAME = lcresTable.Columns.Contains("CRELATIONSHIPNAME") ? bllBase.String(dr["CRELATIONSHIPNAME"], true) ?? "" : "",
                        Cnationalheadcode = lcresTable.Columns.Contains("CNATIONALHEADCODE") ? bllBase.String(dr["CNATIONALHEADCODE"], true) : "",
                        Cnationalheadname = lcresTable.Columns.Contains("CNATIONALHEADNAME") ? bllBase.String(dr["CNATIONALHEADNAME"], true) : "",
                        Cregionalheadcode = lcresTable.Columns.Contains("CREGIONALHEADCODE") ? bllBase.String(dr["CREGIONALHEADCODE"], true) : "",
                        Cregionalheadname = lcresTable.Columns.Contains("CREGIONALHEADNAME") ? bllBase.String(dr["CREGIONALHEADNAME"], true) : "",
                        Cregionalmanagercode = lcresTable.Columns.Contains("CREGIONALMANAGERCODE") ? bllBase.String(dr["CREGIONALMANAGERCODE"], true) : "",
                        Cregionalmanagername = lcresTable.Columns.Contains("CREGIONALMANAGERNAME") ? bllBase.String(dr["CREGIONALMANAGERNAME"], true) : "",
                        Careamanagercode = lcresTable.Columns.Contains("CAREAMANAGERCODE") ? bllBase.String(dr["CAREAMANAGERCODE"], true) : "",
                        Careamanagername = lcresTable.Columns.Contains("CAREAMANAGERNAME") ? bllBase.String(dr["CAREAMANAGERNAME"], true) : "",
                        Cbranchmanagercode = lcresTable.Columns.Contains("CBRANCHMANAGERCODE") ? bllBase.String(dr["CBRANCHMANAGERCODE"], true) : "",
                        Cbranchmanagername = lcresTable.Columns.Contains("CBRANCHMANAGERNAME") ? bllBase.String(dr["CBRANCHMANAGERNAME"], true) : "",
                        Cclusterheadcode = lcresTable.Columns.Contains("CCLUSTERHEADCODE") ? bllBase.String(dr["CCLUSTERHEADCODE"], true) : "",
                        Cclusterheadname = lcresTable.Columns.Contains("CCLUSTERHEADNAME") ? bllBase.String(dr["CCLUSTERHEADNAME"], true) : "",
                        Cteammanagercode = lcresTable.Columns.Contains("CTEAMMANAGERCODE") ? bllBase.String(dr["CTEAMMANAGERCODE"], true) : "",
                        Cteammanagername = lcresTable.Columns.Contains("CTEAMMANAGERNAME") ? bllBase.String(dr["CTEAMMANAGERNAME"], true) : "",
                        NTOTALRECORDS = lcresTable.Columns.Contains("NTOTALRECORDS") ? bllBase.Double(dr["NTOTALRECORDS"]) : 0,
                    }
                ).ToList();

            // May be empty; the caller passes it to Compressor.Execute either way.
            return loRes;

        }




        /// <summary>
        /// Unlike the lien-fund mapper, no column is checked with Columns.Contains here; every
        /// field is read by name through BLLConverter, so how an absent or DBNull column ends up
        /// rests entirely on that helper. Each model property has the same name as its source
        /// column.
        /// </summary>
        private static List<Model.PaymentStopSC> GetPaymentStopNonUsage(DataTable lcresTable)
        {

            var loRes = new List<Model.PaymentStopSC>();

            // DTRANSACTIONDATE is read as a date, and NPRODUCTCODE and NAMOUNTTOBESTOPPED as
            // doubles; all other fields are strings.
            loRes = lcresTable.Rows.Cast<DataRow>().Select
                (
                    dr => new Model.PaymentStopSC
                    {



                        DTRANSACTIONDATE = BLLConverter.GetDateTime(dr, "DTRANSACTIONDATE"),
                        CCLIENTCODE = BLLConverter.GetString(dr, "CCLIENTCODE"),
                        CCLIENTNAME = BLLConverter.GetString(dr, "CCLIENTNAME"),
                        CBRCODE = BLLConverter.GetString(dr, "CBRCODE"),
                        CFAMILYCODE = BLLConverter.GetString(dr, "CFAMILYCODE"),
                        CDEALERCODE = BLLConverter.GetString(dr, "CDEALERCODE"),
                        CTEAMLEADER = BLLConverter.GetString(dr, "CTEAMLEADER"),
                        CINTRODUCERCODE = BLLConverter.GetString(dr, "CINTRODUCERCODE"),
                        CRELATIONSHIPCODE = BLLConverter.GetString(dr, "CRELATIONSHIPCODE"),
                        CSUBFAMILY = BLLConverter.GetString(dr, "CSUBFAMILY"),
                        CTERMINALCODE = BLLConverter.GetString(dr, "CTERMINALCODE"),
                        CBRANCHNAME = BLLConverter.GetString(dr, "CBRANCHNAME"),
                        CROCODE = BLLConverter.GetString(dr, "CROCODE"),
                        CRONAME = BLLConverter.GetString(dr, "CRONAME"),
                        CZOCODE = BLLConverter.GetString(dr, "CZOCODE"),
                        CZONAME = BLLConverter.GetString(dr, "CZONAME"),

                        CFAMILYNAME = BLLConverter.GetString(dr, "CFAMILYNAME"),
                        CSUBFAMILYNAME = BLLConverter.GetString(dr, "CSUBFAMILYNAME"),
                        CDEALERNAME = BLLConverter.GetString(dr, "CDEALERNAME"),
                        CTEAMLEADERNAME = BLLConverter.GetString(dr, "CTEAMLEADERNAME"),
                        CINTRODUCERNAME = BLLConverter.GetString(dr, "CINTRODUCERNAME"),
                        CRELATIONSHIPNAME = BLLConverter.GetString(dr, "CRELATIONSHIPNAME"),
                        CNATIONALHEADCODE = BLLConverter.GetString(dr, "CNATIONALHEADCODE"),
                        CNATIONALHEADNAME = BLLConverter.GetString(dr, "CNATIONALHEADNAME"),
                        CREGIONALHEADCODE = BLLConverter.GetString(dr, "CREGIONALHEADCODE"),
                        CREGIONALHEADNAME = BLLConverter.GetString(dr, "CREGIONALHEADNAME"),
                        CREGIONALMANAGERCODE = BLLConverter.GetString(dr, "CREGIONALMANAGERCODE"),
                        CREGIONALMANAGERNAME = BLLConverter.GetString(dr, "CREGIONALMANAGERNAME"),
                        CAREAMANAGERCODE = BLLConverter.GetString(dr, "CAREAMANAGERCODE"),
                        CAREAMANAGERNAME = BLLConverter.GetString(dr, "CAREAMANAGERNAME"),
                        CBRANCHMANAGERCODE = BLLConverter.GetString(dr, "CBRANCHMANAGERCODE"),
                        CBRANCHMANAGERNAME = BLLConverter.GetString(dr, "CBRANCHMANAGERNAME"),
                        CCLUSTERHEADCODE = BLLConverter.GetString(dr, "CCLUSTERHEADCODE"),
                        CCLUSTERHEADNAME = BLLConverter.GetString(dr, "CCLUSTERHEADNAME"),
                        CTEAMMANAGERCODE = BLLConverter.GetString(dr, "CTEAMMANAGERCODE"),
                        CTEAMMANAGERNAME = BLLConverter.GetString(dr, "CTEAMMANAGERNAME"),
                        NPRODUCTCODE = BLLConverter.GetDouble(dr, "NPRODUCTCODE"),
                        NAMOUNTTOBESTOPPED = BLLConverter.GetDouble(dr, "NAMOUNTTOBESTOPPED"),


                    }
                ).ToList();

            // One PaymentStopSC per row in table order, empty when the table has no rows.
            return loRes;
        }
    }

    #endregion
}
