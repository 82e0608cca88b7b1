/*
 * Loads demat share in/out records for editing, serves a per-record detail view, and saves edits.
 * Each read method creates a data-access object with the current user and fetches a DataTable. It
 * maps each row into a model object with a sequential row handle, serializes the list through
 * Compressor, and returns the packed result. The save path marks deleted rows, writes all rows to
 * an XML file, and passes that file's path to the data layer. The shared data-access field is
 * created at the start of each public method and released by DisposeLocalObjects at the end.
 */
namespace BLL
{
    public class bllDematshareInOutEdit : BllDisposable
    {

        #region "Private Member Variables"
        /// <summary>
        /// User context given at construction; every data-access object this class creates is built
        /// from it.
        /// </summary>
        private Model.modUser currUserObj;
        /// <summary>
        /// Holds only the data-access object of the call in progress; each public method overwrites
        /// it, so calls on one instance must not overlap.
        /// </summary>
        private DAL.dalDematshareInOutEdit dalDematshareInOutEdit = null;
        #endregion

        #region "Constructor"
        public bllDematshareInOutEdit(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj; ;
        }
        #endregion
        #region "Private Properties"
        private Model.modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }
        #endregion

        #region "Private Methods"
        /// <summary>
        /// Disposes the current data-access object and nulls the field, so a later call starts from
        /// a fresh one and a second dispose is skipped.
        /// </summary>
        private void DisposeLocalObjects()
        {
            if (dalDematshareInOutEdit != null) dalDematshareInOutEdit.Dispose();
            dalDematshareInOutEdit = null;
        }
        #endregion
        /// <summary>
        /// Returns the main edit grid. Rows from the data layer are mapped to string-valued detail
        /// objects, serialized to one byte array, wrapped as a single-entry container list and
        /// packed by Compressor.Execute.
        /// </summary>
        public Model.clsZipFile getDematShareEditionDet(Model.modDematshareInOutEdit param)
        {
            dalDematshareInOutEdit = new DAL.dalDematshareInOutEdit(CurrUserObj);
            System.Data.DataTable dt = null;
            System.Collections.Generic.List<Model.ListContainer> containerlist = new System.Collections.Generic.List<Model.ListContainer>();
            System.Collections.Generic.List<Model.DematshareInOutEditDet> lstdematshareInOutEditDet = new System.Collections.Generic.List<Model.DematshareInOutEditDet>();
            try
            {
                // The filter model passes through unchanged; this layer adds no filtering of its
                // own.
                dt = dalDematshareInOutEdit.getDematShareEditionDet(param);
                lstdematshareInOutEditDet = datamappingdematinout(dt);
                // Only one serialized collection goes into the container, so the consumer unpacks
                // exactly one list.
                containerlist = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstdematshareInOutEditDet) });
                return Compressor.Execute(containerlist);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs after the return value is built or after an exception. It releases the
                // data-access object, the table and both lists.
                DisposeLocalObjects();
                DisposeDataTable(ref dt);
                DisposeGenericList(ref lstdematshareInOutEditDet);
                DisposeGenericList(ref containerlist);
            }
        }

        /// <summary>
        /// Same pipeline as the grid load, but keyed by one selected grid record. It returns the
        /// richer typed rows used for its detail view.
        /// </summary>
        public Model.clsZipFile getDematShareEditionDetZoom(Model.DematshareInOutEditDet listDematEditition)
        {
            dalDematshareInOutEdit = new DAL.dalDematshareInOutEdit(CurrUserObj);
            System.Data.DataTable dt = null;
            System.Collections.Generic.List<Model.ListContainer> containerlist = new System.Collections.Generic.List<Model.ListContainer>();
            System.Collections.Generic.List<Model.DematshareInOutEditDetZoom> lstdematshareInOutEditDetZoom = new System.Collections.Generic.List<Model.DematshareInOutEditDetZoom>();
            try
            {
                dt = dalDematshareInOutEdit.getDematShareEditionDetZoom(listDematEditition);
                // These typed objects carry row handles and other fields that the save method
                // later writes to XML.
                lstdematshareInOutEditDetZoom = datamappingdematinoutsummary(dt);
                containerlist = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstdematshareInOutEditDetZoom) });
                return Compressor.Execute(containerlist);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                DisposeLocalObjects();
                DisposeDataTable(ref dt);
                DisposeGenericList(ref lstdematshareInOutEditDetZoom);
                DisposeGenericList(ref containerlist);
            }
        }
        /// <summary>
        /// Copies each row into a typed detail object using BLLConverter per column. Some
        /// properties read columns with other names: CFLAG comes from CTRANSFERFLAG and DEXECDATE
        /// from DTRANSFERDATE. CODE is always set to an empty string.
        /// </summary>
        private System.Collections.Generic.List<Model.DematshareInOutEditDetZoom> datamappingdematinoutsummary(System.Data.DataTable dt)
        {
            // Counter captured by the lambda below. Because ToList runs the projection in row
            // order, three rows get NRowhandle 0, 1 and 2.
            int ugrowhandle = 0;
            System.Collections.Generic.List<Model.DematshareInOutEditDetZoom> lstdematinoutDetZoom = new System.Collections.Generic.List<Model.DematshareInOutEditDetZoom>();
            lstdematinoutDetZoom = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<System.Data.DataRow>(dt.Rows), row => new Model.DematshareInOutEditDetZoom
            {


                CCLIENTCODE = BLLConverter.GetString(row, "CCLIENTCODE"),
                CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
                CDCCODE = BLLConverter.GetString(row, "CDCCODE"),
                CDCNAME = BLLConverter.GetString(row, "CDCNAME"),
                CDPCode = BLLConverter.GetString(row, "CDPCODE"),
                NGIVQTY = BLLConverter.GetDouble(row, "NGIVQTY")
               ,
                NRECQTY = BLLConverter.GetDouble(row, "NRECQTY"),
                CDPID = BLLConverter.GetString(row, "CDPID"),
                CFLAG = BLLConverter.GetString(row, "CTRANSFERFLAG"),
                CDESC = BLLConverter.GetString(row, "CDESC"),
                DEXECDATE = BLLConverter.GetDateTime(row, "DTRANSFERDATE"),
                DTOFTRAN = BLLConverter.GetDateTime(row, "DTOFTRAN"),
                CRECDEPOSITORY = BLLConverter.GetString(row, "CRECDEPOSITORY"),
                CGIVDEPOSITORY = BLLConverter.GetString(row, "CGIVDEPOSITORY"),
                NTRANSACTION = BLLConverter.GetInt64(row, "NTRANSACTION"),
                NSUBTRANS = BLLConverter.GetInt64(row, "NSUBTRANS"),
                CEXCHCODE = BLLConverter.GetString(row, "CEXCHCODE"),
                CBOOKTYPECODE = BLLConverter.GetString(row, "CBOOKTYPECODE"),
                NSETTLEMENT = BLLConverter.GetInt32(row, "NSETTLEMENT"),
                CSCRIPCODE = BLLConverter.GetString(row, "CSCRIPCODE"),
                CISINCODE = BLLConverter.GetString(row, "CISINCODE"),
                NDEMATTRANSACT = BLLConverter.GetInt64(row, "NDEMATTRANSACT"),
                CALLOCCODE = BLLConverter.GetString(row, "CALLOCCODE"),
                NORIGINATEDFROM = BLLConverter.GetInt32(row, "NORIGINATEDFROM"),
                CBRANCHCODE = BLLConverter.GetString(row, "CBRANCHCODE"),
                NPRODUCTCODE = BLLConverter.GetInt32(row, "NPRODUCTCODE"),
                CDEMAT = BLLConverter.GetString(row, "CDEMAT"),
               
                NCUSPARECORD = BLLConverter.GetInt16(row, "NCUSPARECORD"),
                CODE = "",
                NRowhandle = ugrowhandle++

            }));
            // An empty table yields an empty list, not null.
            return lstdematinoutDetZoom;
        }
        /// <summary>
        /// Maps each row into a grid object whose numeric and date values are stored as text.
        /// ToString() with no format uses the current culture, so dates and decimals follow the
        /// server's regional settings.
        /// </summary>
        private System.Collections.Generic.List<Model.DematshareInOutEditDet> datamappingdematinout(System.Data.DataTable dt)
        {
            // Gives each row a text handle in table order, so a two-row table yields "0" and "1".
            int Uarrgrowhandle = 0;
            System.Collections.Generic.List<Model.DematshareInOutEditDet> lstdematinoutDet = new System.Collections.Generic.List<Model.DematshareInOutEditDet>();
            lstdematinoutDet = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<System.Data.DataRow>(dt.Rows), row => new Model.DematshareInOutEditDet
            {
                NTRANSACTION = BLLConverter.GetInt64(row, "NTRANSACTION").ToString(),
                NSUBTRANS = BLLConverter.GetInt64(row, "NSUBTRANS").ToString(),
                DDTOFTRAN = BLLConverter.GetDateTime(row, "DTOFTRAN").ToString(),
                CSCRIPCODE = BLLConverter.GetString(row, "CSCRIPCODE"),
                CEXCHCODE = BLLConverter.GetString(row, "CEXCHCODE"),
                CBOOKTYPECODE = BLLConverter.GetString(row, "CBOOKTYPECODE"),
                CBOOKTYPE = BLLConverter.GetString(row, "CBOOKTYPE"),
                NSETTLEMENT = BLLConverter.GetInt32(row, "NSETTLEMENT").ToString(),
                CSCRIPNAME = BLLConverter.GetString(row, "CSCRIPNAME"),
                CCLIENTCODE = BLLConverter.GetString(row, "CCLIENTCODE"),
                CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
                CFAMILYCODE = BLLConverter.GetString(row, "CFAMILYCODE"),
                CBRANCHCODE = BLLConverter.GetString(row, "CBRANCHCODE"),
                CTERMCODE = BLLConverter.GetString(row, "CTERMCODE"),
                CDEALERCODE = BLLConverter.GetString(row, "CDEALERCODE"),
                CTEAMLEADER = BLLConverter.GetString(row, "CTEAMLEADER"),
                CINTRODUCERCODE = BLLConverter.GetString(row, "CINTRODUCERCODE"),
                CRELATIONSHIPCODE = BLLConverter.GetString(row, "CRELATIONSHIPCODE"),
                CSUBFAMILY = BLLConverter.GetString(row, "CSUBFAMILY"),
                CRECDEPOSITORY = BLLConverter.GetString(row, "CRECDEPOSITORY"),
                CGIVDEPOSITORY = BLLConverter.GetString(row, "CGIVDEPOSITORY"),
                CALLOCCODE = BLLConverter.GetString(row, "CALLOCCODE"),
                CDIRCLINT = BLLConverter.GetString(row, "CDIRCLINT"),
                CDIRNAME = BLLConverter.GetString(row, "CDIRNAME"),
                NRECQTY = BLLConverter.GetDouble(row, "NRECQTY").ToString(),
                NGIVQTY = BLLConverter.GetDouble(row, "NGIVQTY").ToString(),
                PERMITQTY = BLLConverter.GetDouble(row, "PERMITQTY").ToString(),
                CTRANSFERFLAG = BLLConverter.GetString(row, "CTRANSFERFLAG"),
                DTRANSFERDATE = BLLConverter.GetDateTime(row, "DTRANSFERDATE").ToString(),
                CDPCODE = BLLConverter.GetString(row, "CDPCODE"),
                CDPID = BLLConverter.GetString(row, "CDPID"),
                CISINCODE = BLLConverter.GetString(row, "CISINCODE"),
                CDELETEFLAG = BLLConverter.GetString(row, "CDELETEFLAG"),
                NPRODUCTCODE = BLLConverter.GetInt32(row, "NPRODUCTCODE").ToString(),
                CPRODUCTDESCRIPTION = BLLConverter.GetString(row, "CPRODUCTDESCRIPTION"),
                NORIGINATEDFROM = BLLConverter.GetInt32(row, "NORIGINATEDFROM").ToString(),
                CDEMATSOURCE = BLLConverter.GetString(row, "CDEMATSOURCE"),
                CEXCHOPERATION = BLLConverter.GetString(row, "CEXCHOPERATION"),
                NDEMATTRANSACT = BLLConverter.GetInt64(row, "NDEMATTRANSACT").ToString(),
                Ugrowhandle = (Uarrgrowhandle++).ToString()
            }));
            return lstdematinoutDet;
        }
        /// <summary>
        /// Saves edited and deleted detail rows for one grid record. Both lists must be non-null,
        /// because ForEach and AddRange are called on them directly.
        /// </summary>
        public string SaveDematShareEditionDet(Model.DematshareInOutEditDet listDematEdititionparam, System.Collections.Generic.List<Model.DematshareInOutEditDetZoom> listDematEditition, Model.modDematshareInOutEdit param, System.Collections.Generic.List<Model.DematshareInOutEditDetZoom> listdeleteditems)
        {
            System.Collections.Generic.List<Model.DematshareInOutEditDetZoom> lstsumdetail = new System.Collections.Generic.List<Model.DematshareInOutEditDetZoom>();
            // Sets RowState to "2" on the caller's own objects to tag them as deletions. The
            // edited rows keep whatever RowState they already carry.
            listdeleteditems.ForEach(item => item.RowState = "2");
            // Edited rows go first and deleted rows after them, so the XML lists them in that
            // order.
            lstsumdetail.AddRange(listDematEditition);
            lstsumdetail.AddRange(listdeleteditems);
            string sOut = string.Empty;
            string errStrFinal = string.Empty;
            string sFileName = bllBase.getFileName();
            // The file is placed in the folder named by the "downloads" app setting, under a name
            // generated per call.
            string XmlFilePath = AppSettings.Setting["downloads"] + sFileName;
             // The file must exist before the data layer call, which reads its location from the
             // path built below.
             XmlFileWriter.ListToXml(lstsumdetail, XmlFilePath);
            // Called with an empty name and false; the result serves both as a prefix for the XML
            // path and as its own argument to the data layer.
            string downloadpath = bllBase.getDownloadPath("", false);
            dalDematshareInOutEdit = new DAL.dalDematshareInOutEdit(CurrUserObj);
            // The second argument is the XML file written above (in the download folder, ".xml"
            // added).
            sOut = dalDematshareInOutEdit.SaveDematShareEditionDet(listDematEdititionparam, downloadpath + XmlFilePath + ".xml", param, downloadpath);
            // Released before the result check, so the data-access object is already disposed when
            // an error is thrown below.
            DisposeLocalObjects();
           
            // The data layer reports failure inside its returned string instead of throwing.
            // HasError extracts the message, and the message becomes the exception text.
            if (DAL.ErrorHelper.HasError(sOut, out errStrFinal))
                throw new System.Exception(errStrFinal);
            // On success the raw data-layer string is returned to the caller unchanged.
            return sOut;
        }

       
    }

}
