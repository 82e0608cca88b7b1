using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public partial class DALCTCLIPMaster : DalDispose
    {

        private Model.modUser _currUser;
        Database _db;
        DbCommand _cmd = null;
        DataSet objDs = null;
        string tcsqlstring = string.Empty;
        string tcError = string.Empty;

        public DALCTCLIPMaster(Model.modUser currUser)
        {
            _currUser = currUser;
            _db = DBHelper.GetDatabase(_currUser);
        }

        public DataTable getCTCLIPMaster(string tcOptionName)
        {
            _cmd = null;
            try
            {
                if (tcOptionName == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3442760))
                {

                    tcsqlstring = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3442793);
                    tcsqlstring = tcsqlstring + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3442878) + _currUser.FirmNumber + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(15714);
                }
                else if (tcOptionName == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3442917))
                {
                    tcsqlstring = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3442950);
                    tcsqlstring = tcsqlstring + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3442878) + _currUser.FirmNumber + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(15714);
                }

                _cmd = _db.GetSqlStringCommand(tcsqlstring);
                objDs = _db.ExecuteDataSet(_cmd);

            }
            catch (Exception Ex)
            {
                if (ErrorHelper.HasError(Ex.Message, out tcError))
                {
                    throw new Exception(tcError);
                }
            }

            finally
            {
                if (_cmd != null) _cmd.Dispose();
            }
            return objDs.Tables[0];
        }

        public string SaveCTCLIPMast(string tcOptionName, string tcAction, string tcIpAddr, string tcBranchCode)
        {
            _cmd = null;
            try
            {
                if (tcOptionName == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3442760))
                {
                    tcIpAddr = (tcIpAddr == "") ? A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(10546) : tcIpAddr;
                    tcBranchCode = (tcBranchCode == "") ? A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(10546) : tcBranchCode;
                    string tcKeyValue = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3443073) + tcIpAddr + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(291954) + ((tcAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(211612)) ? A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2834420) : (tcAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(211785)) ? A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2835526) : A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2835501));
                    string tcKeyValue1 = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(332915);
                    int lnform = 1954;
                    dalLDClassLibrary providerOptionHistory = new dalLDClassLibrary(_currUser);
                    providerOptionHistory.OptionHistory(tcKeyValue1, tcKeyValue, lnform, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(13356), "", "", 0, true, 1);

                    if (tcAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(211612))
                    {
                        tcIpAddr = (tcIpAddr == "") ? A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(10546) : tcIpAddr;
                        tcsqlstring = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3443178);
                        tcsqlstring = tcsqlstring + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3443297) + _currUser.FirmNumber + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3443322) + tcIpAddr + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2286);
                    }
                    else if (tcAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(211788))
                    {
                        tcsqlstring = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3443335);
                        tcsqlstring = tcsqlstring + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3443388) + _currUser.FirmNumber + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(15714);
                        tcsqlstring = tcsqlstring + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3443431) + ((string.IsNullOrWhiteSpace(tcIpAddr)) ? A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(10546) : tcIpAddr) + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(56015);
                    }
                }

                else if (tcOptionName == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3442917))
                {
                    tcIpAddr = (tcIpAddr == "") ? A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(10546) : tcIpAddr;
                    tcBranchCode = (tcBranchCode == "") ? A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(10546) : tcBranchCode;
                    string tcKeyValue = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3443504) + tcIpAddr + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3443621) + tcBranchCode + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(291954) + ((tcAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(211612)) ? A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2834420) : (tcAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(211785)) ? A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2835526) : A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2835501));
                    string tcKeyValue1 = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(332915);
                    int lnform = 1958;
                    dalLDClassLibrary providerOptionHistory = new dalLDClassLibrary(_currUser);
                    providerOptionHistory.OptionHistory(tcKeyValue1, tcKeyValue, lnform, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(13356), "", "", 0, true, 1);

                    if (tcAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(211612))
                    {
                        tcsqlstring = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3443654);
                        tcsqlstring = tcsqlstring + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3443297) + _currUser.FirmNumber + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3443812);
                        tcsqlstring = tcsqlstring + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(488997) + tcIpAddr + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2211765);
                        tcsqlstring = tcsqlstring + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(488997) + tcBranchCode + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3443821);
                    }
                    else if (tcAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(211788))
                    {
                        tcsqlstring = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3443828);
                        tcsqlstring = tcsqlstring + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3443388) + _currUser.FirmNumber + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(15714);
                        tcsqlstring = tcsqlstring + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3443431) + ((string.IsNullOrWhiteSpace(tcIpAddr)) ? A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(10546) : tcIpAddr) + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(56015);
                        tcsqlstring = tcsqlstring + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3443887) + ((string.IsNullOrWhiteSpace(tcBranchCode)) ? A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(10546) : tcBranchCode) + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(56015);
                    }
                }
                _cmd = _db.GetSqlStringCommand(tcsqlstring);

                _db.ExecuteNonQuery(_cmd);


            }
            catch (Exception Ex)
            {
                if (ErrorHelper.HasError(Ex.Message, out tcError))
                {
                    throw new Exception(tcError);
                }
            }

            finally
            {
                if (_cmd != null) _cmd.Dispose();
            }
            return A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(1763);
        }
    }
}
