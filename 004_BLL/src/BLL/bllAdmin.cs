/*
 * Business-layer pass-throughs for administrative lookups: version information, record and column
 * counts, a single scalar value and the server clock. Each method creates its own dalAdmin inside
 * a using block, returns or stores the DAL result and disposes the DAL object before returning, so
 * no connection state is shared between calls.
 */
using DAL;
using Model;
using System;

namespace BLL
{
    public partial class bllAdmin : BllDisposable
    {
        /// <summary>
        /// Gets the Version Information
        /// </summary>
        public VersionInfo GetVersionInformation()
        {
            using (dalAdmin objDB = new dalAdmin())
                return objDB.GetVersionInformation();
        }
        /// <summary>
        /// Gets the Number of Records in a Particular Table
        /// </summary>
        public int getTableRecordCount(string pTable)
        {
            // The zero start value never reaches the caller: the DAL result replaces it, and any
            // exception from the DAL propagates instead.
            int recCount = 0;
            using (dalAdmin objDB = new dalAdmin())
                recCount = objDB.getTableRecordCount(pTable);
            return recCount;

        }
        public int getTableRecordCount(string pTable, string condition)
        {
            int recCount = 0;
            using (dalAdmin objDB = new dalAdmin())
                recCount = objDB.getTableRecordCount(pTable, condition);
            return recCount;

        }
        public int getColumnCount(string tableName, string columnName)
        {
            int recCount = 0;
            using (dalAdmin objDB = new dalAdmin())
                recCount = objDB.getColumnCount(tableName, columnName);
            return recCount;

        }
        public object getDataScalar(string val)
        {
            object objresult = null;
            using (dalAdmin objDB = new dalAdmin())
                objresult = objDB.getDataScalar(val);
            return objresult;

        }
        public DateTime getServerTime()
        {
            // The local clock reading is only a placeholder; the value returned is the time
            // reported by dalAdmin, not this machine's clock.
            DateTime dtSvrTime = System.DateTime.Now;
            using (dalAdmin objDB = new dalAdmin())
                dtSvrTime = objDB.getServerTime();

            return dtSvrTime;

        }
    }
}
