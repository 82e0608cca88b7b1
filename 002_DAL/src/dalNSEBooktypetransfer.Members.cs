using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalNSEBooktypetransfer : DalDispose
    {
        /// <summary>
        /// The lien letter's scrip records the lien procedures leave (one fixed-width record a row
        /// with its file type), read as the older copy of this class reads them after the lien save.
        /// </summary>
        private DataTable GetTransferDetails()
        {
            string sql = "Select Decode(a.filetype,'NS004','LIEN','BH','BH_TR_HOLD','XX') As filetype,";
            sql += " lpad(a.dpslectd,16,'X')||Rpad(substr(lic.symbol,1,8),8)||rpad(substr(lic.isin,1,12),12)||Rpad(a.con,15)||";
            sql += " To_char(nvl(a.qty,0),'0000000000')||Rpad(substr(lic.remarks,1,30),30)||substr(lm.ledgeraccountcode,-4,4)||";
            sql += " Rpad(Nvl(ltrim(rtrim(lic.ecmscripname)),ltrim(rtrim(lic.scripname))),80)||To_char(nvl(lic.faceval,0),'0000000000.00') content_data";
            sql += " From lienletterscript a,lienletterclient lic,ledgeraccount lm,cmbdpmaster dm";
            sql += " Where rtrim(ltrim(upper(a.custid))) = rtrim(ltrim(upper(lic.custid))) And rtrim(ltrim(upper(a.dpslectd))) = rtrim(ltrim(upper(lic.dpslectd)))";
            sql += " And lm.partycode = a.dpslectd And dm.cltdpno = a.dpslectd And dm.firmnumber = a.firmnumber";
            DataTable loTable = new DataTable();
            new OracleDataAdapter(sql, objcommon.gcConn).Fill(loTable);
            return loTable;
        }

        /// <summary>
        /// The lien mark return rows of the user's firm, read as the older copy of this class reads
        /// them (getCitiLienFiles).
        /// </summary>
        private DataTable GetLienDetails()
        {
            string sql = "Select   DPCLTNO,NAME,EMAIL,SCRIPCD,REPLACE(SCRIPNAME,', NSCBAN])','') SCRIPNAME,";
            sql += "FACEVAL,QTYTYPE,AMARKED,LIEN,FREEQTY,REMARKS,REASON,LOGTIME,FBDTUPLOAD from LDB2.LIENMARKRETURN";
            sql += " WHERE FIRMNUMBER = :pc_firmnumber";
            OracleDataAdapter adapter = new OracleDataAdapter(sql, objcommon.gcConn);
            adapter.SelectCommand.Parameters.Add("pc_firmnumber", OracleDbType.Varchar2).Value = objuser.FirmNumber;
            DataTable loTable = new DataTable();
            adapter.Fill(loTable);
            return loTable;
        }
    }
}
