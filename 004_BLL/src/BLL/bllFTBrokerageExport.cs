/*
 * Produces a brokerage export for a date range. GetFTBrokerageExport reads rows from one of two
 * DAL sources, chosen by the option name. When rows come back, it maps them with FillFTBrokExpSC,
 * packs them into a compressed ListContainer payload, and zips the output files named by the DAL.
 * The payload is returned, and the zip details go out through vFileDetail. The finally block
 * disposes the DAL object, data set, table and list whether or not an exception occurs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;

namespace BLL { 
    public class bllFTBrokerageExport : BllDisposable {
         /// <summary>
         /// Set once by the constructor and passed to every DAL object GetFTBrokerageExport
         /// creates.
         /// </summary>
         Model.modUser CurrUserObj { get; set; }
    
        public bllFTBrokerageExport(Model.modUser vCurrUserObj) {
            CurrUserObj = vCurrUserObj;
        }

        #region Basic CURD (Create, Update, Read, Delete) Method

        /// <summary>
        /// Both out values start as null, so when no rows are found the caller gets a null zip and
        /// the returned payload is built from an empty list.
        /// </summary>
        public Model.clsZipFile GetFTBrokerageExport(DateTime tdStartdate, DateTime tdEnddate, out string lcBrokerageOutputFilename, int tnProducttype , string tcOptionName , out Model.clsZipFile vFileDetail
        ) {
            System.Data.DataSet ds = new System.Data.DataSet();
            DataTable dt = new DataTable();
            lcBrokerageOutputFilename = null;
            string msFile = string.Empty;
            vFileDetail = null;
            List<Model.ListContainer> listToSendData = new List<Model.ListContainer>() { };


             
            DAL.dalLDClassLibrary oDalLdlib = new DAL.dalLDClassLibrary(CurrUserObj);
            try {
                
                // Exact, case-sensitive match: only "fundtransfer" uses the mutual fund source,
                // which sets the output filename but not msFile, so msFile stays empty on that
                // path; every other value calls GetFTBrokerageExport with the product type, which
                // sets both.
                if (tcOptionName== "fundtransfer"){
                      dt = new DAL.dalmutualfundSM(CurrUserObj).getFtcrptemplateExport(tdStartdate, tdEnddate,out lcBrokerageOutputFilename
        )  ;
                }else{
                    dt = oDalLdlib.GetFTBrokerageExport(tdStartdate, tdEnddate, out lcBrokerageOutputFilename, tnProducttype , out msFile);   
                }
                // A null or empty table skips the XML dump, mapping and zip, leaving vFileDetail
                // null.
                if (dt != null && dt.Rows.Count >0){

                    // When bllBase.WriteXmlFlag is set, the raw table is also written to XML under
                    // the name FTBrokerageExport before mapping.
                    if (bllBase.WriteXmlFlag()) {
                        XmlFileWriter.DataTableToXml(dt, "FTBrokerageExport", true);
                    }

                    

                    var data = FillFTBrokExpSC(dt);
                    listToSendData = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.getFTBrokExport>>(data, ""),
                    });
                     string path = bllBase.getDownloadPath("", false); 
                    string filename = lcBrokerageOutputFilename.ToString().Replace(path, "").Replace("FT_Export\\", "");
                    // The zip takes the output file's name without its extension, e.g. a path
                    // ending in brok.csv gives brok, and holds the output file together with
                    // msFile.
                    vFileDetail = Compressor.createZip(System.IO.Path.GetFileNameWithoutExtension(lcBrokerageOutputFilename), 
                                                     new string[] {lcBrokerageOutputFilename, msFile}
                                                    );
                     
                }


                // Execute runs before the finally block, so the list is disposed only after the
                // payload has been built from it.
                return Compressor.Execute<List<Model.ListContainer>>(listToSendData, true);
            } catch (Exception ex) {
                throw ex;
            } finally {
                oDalLdlib.Dispose();
                oDalLdlib=null;
                DisposeDataSet(ref ds);
                DisposeDataTable(ref dt);
                this.DisposeGenericList<Model.ListContainer>(ref listToSendData);
            }

           
        }
         
        /// <summary>
        /// Static, so it is callable without an instance or user object.
        /// </summary>
        public static List<Model.getFTBrokExport> FillFTBrokExpSC(DataTable vDataTable) {
            List<Model.getFTBrokExport> l_Result = null;
            try {
                // Each property reads its column only when the table has it, otherwise it takes ""
                // or 0, so tables from either source map without error even if their columns
                // differ; some property names differ from their columns, e.g. EXCHANGEOPERATION
                // fills NEXCHANGEOPERATION and CTCLBRACH fills cEltalioBranchcode.
                l_Result = vDataTable.Rows.Cast<DataRow>()
                            .Select(dr => new Model.getFTBrokExport() {
                                CCLIENTCODE = vDataTable.Columns.Contains("CCLIENTCODE") ? bllBase.String(dr["CCLIENTCODE"], true) : "",
                                 FIBSACCT = vDataTable.Columns.Contains("FIBSACCT") ? bllBase.String(dr["FIBSACCT"], true) : "",
                                BRCODE = vDataTable.Columns.Contains("BRCODE") ? bllBase.String(dr["BRCODE"], true) : "",
                                 CTERMCODE = vDataTable.Columns.Contains("CTERMCODE") ? bllBase.String(dr["CTERMCODE"], true) : "",
                                NEXCHANGEOPERATION = vDataTable.Columns.Contains("EXCHANGEOPERATION") ? bllBase.Int32(dr["EXCHANGEOPERATION"]) : 0,
                                CPRODUCTTYPE = vDataTable.Columns.Contains("PRODUCTTYPE") ? bllBase.String(dr["PRODUCTTYPE"], true) : "",
                                NBROKRATE = vDataTable.Columns.Contains("BROKRATE") ? bllBase.Double(dr["BROKRATE"]) : 0,
                                CBROKRS = vDataTable.Columns.Contains("BROKRS") ? bllBase.String(dr["BROKRS"], true) : "",
                                NOPTIONBROK = vDataTable.Columns.Contains("OPTIONBROK") ? bllBase.Double(dr["OPTIONBROK"]) : 0,
                                cCrpcode = vDataTable.Columns.Contains("CRPCODE") ? bllBase.String(dr["CRPCODE"], true) : "",
                                cEltalioBranchcode = vDataTable.Columns.Contains("CTCLBRACH") ? bllBase.String(dr["CTCLBRACH"], true) : "",
                                cClientname = vDataTable.Columns.Contains("CLIENTNAME") ? bllBase.String(dr["CLIENTNAME"], true) : "",
                                cBranchcode = vDataTable.Columns.Contains("BRANCHCODE") ? bllBase.String(dr["BRANCHCODE"], true) : ""
                             }).ToList();
            }
            finally {
            }

            return l_Result;
        }
        

        #endregion
    }
}
