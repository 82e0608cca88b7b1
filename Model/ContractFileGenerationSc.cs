/*
 * Carries an int lnCommodity, a firm number, two DateTime values, and client, branch, family,
 * dealer, introducer, team leader and relationship codes as inputs. Both dates are non-nullable,
 * so unset ones read default(DateTime).
 */
using System;

namespace Model
{
    public class ContractFileGenerationSc
    {
        public int lnCommodity { get; set; }
        public string lcFirmNum { get; set; }
        public DateTime DateRange { get; set; }
        public string lcClientCode { get; set; }
        public string lcClientName { get; set; }
        public string lcBrCode { get; set; }
        public string lcFamily { get; set; }
        public string lcDealerCode { get; set; }
        public string lcIntroducerCode { get; set; }
        public string lcTeamLeader { get; set; }
        public string lcRelationshipCode { get; set; }
        public DateTime dtStartDate { get; set; }
    }
}
