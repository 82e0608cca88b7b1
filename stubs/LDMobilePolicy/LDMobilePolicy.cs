// Stand-in for DAL.LDMobilePolicy of the maker's licence-policy component, which can't be had.
// It decodes the licence value kept in the database and encodes the licence activity log; as a
// licence service it is a plain stand-in that refuses: every call throws, so a licence check that
// reaches it fails and nothing passes it.
using System;
using System.Data;

namespace DAL
{
    public class LDMobilePolicy
    {
        private const string Refusal = "Error 0xL0 - The licence policy service is not available.";

        public string Apex_Decrypt_String(string vData)
        {
            throw new InvalidOperationException(Refusal);
        }

        public string Apex_Encrypt_String(string vData)
        {
            throw new InvalidOperationException(Refusal);
        }

        public string Apex_Decrypt(string vData, DataTable vParameters, string vEncrypted)
        {
            throw new InvalidOperationException(Refusal);
        }
    }
}
