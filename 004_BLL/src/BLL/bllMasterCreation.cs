/*
 * Turns client master query results into lists of model objects and packs them into clsZipFile
 * results for callers. Each public method creates a fresh dalMasterData with the user object
 * captured at construction. It reads that object's DataTable or DataSet and converts the rows with
 * one of the private mappers. It then hands the list or lists to Compressor. getClientMaster runs
 * four queries in a fixed order and bundles four serialized sections, so their order is the order
 * a consumer reads them in. getMultiFirm and getClientCount each return a single converted list,
 * and getClientCount also reports a total through its out parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using Model;
using static BLL.bllBase;

namespace BLL
{
    public class bllMasterCreation : BllDisposable
    {
        /// <summary>
        /// User context set once in the constructor and handed to every dalMasterData created in
        /// this class.
        /// </summary>
        modUser CurrUserObj;
        public bllMasterCreation(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Maps each row to a ClientMasterSC holding the full client detail fields, one object per
        /// row, in row order. A null table returns null rather than an empty list, while a table
        /// with zero rows gives an empty list. The table must contain every column named here, or
        /// the DataRow indexer throws while the list is built.
        /// </summary>
        List<ClientMasterSC> GetClientData(DataTable DtTable)
        {
            List<ClientMasterSC> vList = null;
            try
            {
                if (DtTable != null)
                {

                    vList = (from DataRow row in DtTable.Rows
                             select
                                      (new ClientMasterSC
                                      {
                                          clientcode = String(row["CCLIENTCODE"]),
                                          firstname = String(row["CFIRSTNAME"]),
                                          middlename = String(row["CMIDDLENAME"]),
                                          lastname = String(row["CLASTNAME"]),
                                          cstdisdcode = String(row["CLASTNAME"]),
                                          cisdcode = String(row["CISDCODE"]),
                                          cresino = String(row["CRESINO"]),
                                          cfaxno = String(row["CFAXNO"]),
                                          cmobileno = String(row["CMOBILENUMBER"]),
                                          cofficeno = String(row["COFFICENO"]),
                                          cdob = String(row["CDOB"]),
                                          cemailaddress = String(row["CEMAILADDRESS"]),
                                          cfathername = String(row["CFATHERNAME"]),

                                          ccorresadd1 = String(row["CCORRESADD1"]),
                                          ccorresadd2 = String(row["CCORRESADD2"]),
                                          ccorresadd3 = String(row["CCORRESADD3"]),
                                          ccorescity = String(row["CCORESCITY"]),
                                          ccorescountry = String(row["CCORESCOUNTRY"]),
                                          ccoresstate = String(row["CCORESSTATE"]),
                                          ccorespin = String(row["CCORESPIN"]),
                                          ccpanno = String(row["CPANNUMBER"]),
                                          cclientadd1 = String(row["CCLIENTADD1"]),
                                          cclientadd2 = String(row["CCLIENTADD2"]),
                                          cclientadd3 = String(row["CCLIENTADD3"]),
                                          cclientcity = String(row["CCLIENTCITY"]),
                                          cclientcountry = String(row["CCLIENTCOUNTRY"]),
                                          cclientstate = String(row["CCLIENTSTATE"]),
                                          cclientpin = String(row["CCLIENTPIN"]),
                                          civrcode = String(row["CIVRCODE"]),
                                          cprefix = String(row["CPREFIX"])
                                      })).ToList();
                }
            }
            finally
            { }

            return vList;
        }

        /// <summary>
        /// Builds grid rows that fill only gclientcode, gclientname and gcacctname, leaving the
        /// other properties at their defaults. A null table gives null.
        /// </summary>
        List<ClientMasterSC> GetMasterGridData(DataTable DtTable)
        {
            List<ClientMasterSC> vList = null;
            try
            {
                if (DtTable != null)
                {

                    vList = (from DataRow row in DtTable.Rows
                             select
                                      (new ClientMasterSC
                                      {
                                          gclientcode = String(row["CCLIENTCODE"]),
                                          gclientname = String(row["CCLIENTNAME"]),
                                          gcacctname = String(row["CACCOUNTDETAILNAME"])
                                      })).ToList();
                }
            }
            finally
            { }

            return vList;
        }

        /// <summary>
        /// Works like GetMasterGridData, but it reads CINTERNALCODE into gcInternalCode instead of
        /// the account name column. getClientCount depends on it, so its source table must carry
        /// CINTERNALCODE.
        /// </summary>
        List<ClientMasterSC> GetMasterDummyGridData(DataTable DtTable)
        {
            List<ClientMasterSC> vList = null;
            try
            {
                if (DtTable != null)
                {

                    vList = (from DataRow row in DtTable.Rows
                             select
                                      (new ClientMasterSC
                                      {
                                          gclientcode = String(row["CCLIENTCODE"]),
                                          gclientname = String(row["CCLIENTNAME"]),
                                          gcInternalCode = String(row["CINTERNALCODE"])
                                      })).ToList();
                }
            }
            finally
            { }

            return vList;
        }

        /// <summary>
        /// Yields one object per row with only cfirmnumber set. A null table gives null.
        /// </summary>
        List<ClientMasterSC> GetMasterMultifirm(DataTable DtTable)
        {
            List<ClientMasterSC> vList = null;
            try
            {
                if (DtTable != null)
                {

                    vList = (from DataRow row in DtTable.Rows
                             select
                                      (new ClientMasterSC
                                      {
                                          cfirmnumber = String(row["CFIRMNUMBER"])
                                      })).ToList();
                }
            }
            finally
            { }

            return vList;
        }


        /// <summary>
        /// Converts country rows into code and description pairs. A null table gives null.
        /// </summary>
        List<CountryDetailsSC> GetMasterCountryData(DataTable DtTable)
        {
            List<CountryDetailsSC> vList = null;
            try
            {
                if (DtTable != null)
                {
                    vList = (from DataRow row in DtTable.Rows
                             select
                                      (new CountryDetailsSC
                                      {
                                          CountryCode = String(row["CCOUNTRY_CODE"]),
                                          CountryDesc = String(row["CCOUNTRYDESCRIPTION"])
                                      })).ToList();
                }
            }
            finally
            { }

            return vList;
        }


        /// <summary>
        /// Gathers everything the client master screen needs for one client code into one packed
        /// result: the detail record, its grid rows, the dummy grid rows and the country list.
        /// </summary>
        public clsZipFile getClientMaster(string tcClientCode)
        {
            clsZipFile _ClientMasterData = new clsZipFile();
            try
            {
                // dt only holds the latest DAL result. Each query below replaces the previous
                // table before it is mapped.
                DataTable dt = new DataTable();
                List<ListContainer> vLstAlldtTable = new List<ListContainer>();

                dt = new dalMasterData(CurrUserObj).MasterDataCreation(tcClientCode);
                List<ClientMasterSC> ClientMasterSC_ = GetClientData(dt);
                dt = new dalMasterData(CurrUserObj).MasterGridData(tcClientCode);
                List<ClientMasterSC> ClientMasterGrid_ = GetMasterGridData(dt);
                // The dummy grid query takes no client code. Its table goes through
                // GetMasterGridData, so it must supply CCLIENTCODE, CCLIENTNAME and
                // CACCOUNTDETAILNAME.
                dt = new dalMasterData(CurrUserObj).MasterDummyGridData();
                List<ClientMasterSC> ClientMasterDummyGrid_ = GetMasterGridData(dt);
                dt = new dalMasterData(CurrUserObj).MasterCountryData();
                List<CountryDetailsSC> CountryDetailsSC_ = GetMasterCountryData(dt);

                
                // The position of each byte array fixes the section order in the result: 0 client
                // details, 1 grid, 2 dummy grid, 3 countries. Code that unpacks the result must
                // use the same positions.
                vLstAlldtTable = Compressor.AddCollection(new byte[][]
                {
                    Compressor.ExeByte(ClientMasterSC_)
                    , Compressor.ExeByte(ClientMasterGrid_)
                    , Compressor.ExeByte(ClientMasterDummyGrid_)
                    , Compressor.ExeByte(CountryDetailsSC_)
                });

                _ClientMasterData = Compressor.Execute(vLstAlldtTable, true, false);
            }
            catch (Exception ex)
            {
                // A failure in any query, mapping or packing step goes to the caller, and no
                // partial result is returned.
                throw ex;
            }
            return _ClientMasterData;
        }



        /// <summary>
        /// Returns the firm numbers linked to one client as a single packed list, not a collection
        /// of sections.
        /// </summary>
        public clsZipFile getMultiFirm(string tcClientCode)
        {
            clsZipFile _ClientMasterData = new clsZipFile();
            try
            {
                DataTable dt = new DataTable();
                dt = new dalMasterData(CurrUserObj).MasterMultiFirm(tcClientCode);
                List<ClientMasterSC> ClientMasterMultifirm_ = GetMasterMultifirm(dt);

                _ClientMasterData = Compressor.Execute(ClientMasterMultifirm_, true, false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _ClientMasterData;
        }



        /// <summary>
        /// Returns one page or all client rows packed for a grid, plus a total row count.
        /// CurrentRecordNo and AllRecords are passed straight to the DAL.
        /// </summary>
        public Model.clsZipFile getClientCount(int? CurrentRecordNo, bool AllRecords, out int vCount)
        {
            DataSet ds = new DataSet();
            vCount = 0;
            ds = new dalMasterData(CurrUserObj).getTotalCount(CurrentRecordNo, AllRecords);
            // vCount stays 0 unless the DAL returns a second table with at least one row. Its
            // first cell becomes the count, so a second table whose only row holds 250 gives
            // vCount = 250.
            if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
            {
                vCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }
            // An empty first table is raised as an exception rather than returned as an empty
            // list. Callers must handle it when nothing matches.
            if (ds.Tables[0].Rows.Count <= 0)
                throw new Exception("No Data Returned!");
            // The first table goes through the dummy grid mapper, so it must contain CCLIENTCODE,
            // CCLIENTNAME and CINTERNALCODE.
            return Compressor.Execute(GetMasterDummyGridData(ds.Tables[0]), true, false);
        }
    }
}
