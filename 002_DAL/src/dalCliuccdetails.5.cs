using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using Model;
using System.Web;

namespace DAL
    {
    public partial class dalCliuccdetails : DalDispose
        {
        

       
        /// <summary>
        /// Writes an option-history entry for every call, then, only when UserAction is "M", runs
        /// the nominee update procedure. Returns the string "True" on success or the exception
        /// message on failure, so callers must compare the returned text rather than test a bool.
        /// </summary>
        public string GetNomineeUpdate(CliNomineeDetailsParam vNomineeParam, string UserAction)
            {
            string funReturnValue = null;
            System.Data.Common.DbCommand dbCommand = null;
            try
                {
               
                // UserAction is written into the history text under the FirmNumber label.
                // icClientcode is trimmed here, so a null client code throws before anything is
                // recorded and the call returns that exception's message.
                string strDetails = "FirmNumber=" + UserAction + ", ClientCode=" + vNomineeParam.icClientcode.Trim();
                string strKey = "Account/Nominee Details";
                int intCat = 1382;
                const int intCode = 0;
                dalLDClassLibrary d = new dalLDClassLibrary(CurrUserObj);
                // The history entry is written before the procedure runs, so it is recorded even
                // when the update later fails. It is also recorded for every UserAction value, not
                // just "M".
                d.OptionHistory(strKey, strDetails, intCat, "History", "", "", intCode, true, 1);
                
                // Only the exact uppercase "M" builds the command. Any other value leaves
                // dbCommand null when execution reaches the ExecuteNonQuery call below.
                if ((UserAction == "M"))
                    {
                   
                    // Parameters are bound by name, so each name must match a parameter of this
                    // procedure exactly. The order of the AddInParameter calls does not have to
                    // follow the procedure's parameter order.
                    dbCommand = db.GetStoredProcCommand("CliDP.IDLD_UpdateNomineeDetails");
                    db.AddInParameter(dbCommand, "FirmId", DbType.String, vNomineeParam.icfirmnumber.Trim());
                    db.AddInParameter(dbCommand, "AcId", DbType.String, vNomineeParam.icClientcode.Trim());
                    db.AddInParameter(dbCommand, "NmNPNom", DbType.String, vNomineeParam.icNomineeNameofNominee.Trim());
                    db.AddInParameter(dbCommand, "NmRNom", DbType.String, vNomineeParam.icNomineeRelationship.Trim());
                    // PAN, prefix, address, city, country, phone, fax, pager and state fields are
                    // passed untrimmed and may be null. Name, relationship and STD code fields are
                    // trimmed and so must not be null.
                    db.AddInParameter(dbCommand, "NmTNom", DbType.String, vNomineeParam.icNomineePannumber);
                    // Dates of birth are bound as DbType.DateTime, and whatever value the
                    // parameter object holds is sent unchanged.
                    db.AddInParameter(dbCommand, "NmDNom", DbType.DateTime, vNomineeParam.idNomineeDateofBirth);
                    db.AddInParameter(dbCommand, "NmTMNom", DbType.String, vNomineeParam.icNomineePrefix);
                    db.AddInParameter(dbCommand, "NmAdNom", DbType.String, vNomineeParam.icNomineeAddress1);
                    db.AddInParameter(dbCommand, "NmAd2Nom", DbType.String, vNomineeParam.icNomineeAddress2);
                    db.AddInParameter(dbCommand, "NmAd3Nom", DbType.String, vNomineeParam.icNomineeAddress3);
                    db.AddInParameter(dbCommand, "NmCsNom", DbType.String, vNomineeParam.icNomineeCity);
                    // Pincodes are bound as Int32, so the value must fit a 32-bit integer.
                    db.AddInParameter(dbCommand, "NmPNom", DbType.Int32, vNomineeParam.inNomineePincode);
                    db.AddInParameter(dbCommand, "NmCoNom", DbType.String, vNomineeParam.icNomineeCountry);
                    db.AddInParameter(dbCommand, "NmTn1Nom", DbType.String, vNomineeParam.icNomineeTelephone1);
                    db.AddInParameter(dbCommand, "NmTn2Nom", DbType.String, vNomineeParam.icNomineeTelephone2);
                    db.AddInParameter(dbCommand, "NmTn3Nom", DbType.String, vNomineeParam.icNomineeTelephone3);
                    db.AddInParameter(dbCommand, "NmFaxNom", DbType.String, vNomineeParam.icNomineeFaxnumber);
                    db.AddInParameter(dbCommand, "NmMNom", DbType.String, vNomineeParam.icNomineeMobile);
                    db.AddInParameter(dbCommand, "NmCpgNom", DbType.String, vNomineeParam.icNomineecPager);
                    db.AddInParameter(dbCommand, "NmStNom", DbType.String, vNomineeParam.icNomineeState);
                    db.AddInParameter(dbCommand, "NmStdNom", DbType.String, vNomineeParam.icNomineeStdno.Trim());                   
                    // The per-nominee minor flag is bound as Int32. The separate Minorflag
                    // parameter further down is a trimmed string.
                    db.AddInParameter(dbCommand, "NmMinFlagNom", DbType.Int32, vNomineeParam.inNomineeMinorFlag);
                    // Guardian fields are sent for every nominee whether or not the minor flag is
                    // set. The guardian name and STD code are trimmed, so they must be non-null
                    // even for an adult nominee.
                    db.AddInParameter(dbCommand, "NmNP2Nom", DbType.String, vNomineeParam.icGuardNameofNominee.Trim());
                    db.AddInParameter(dbCommand, "NmT2Nom", DbType.String, vNomineeParam.icGuardPannumber);
                    db.AddInParameter(dbCommand, "NmD2Nom", DbType.DateTime, vNomineeParam.idGuardDateofBirth);
                    db.AddInParameter(dbCommand, "NmTM2Nom", DbType.String, vNomineeParam.icGuardPrefix);
                    db.AddInParameter(dbCommand, "NmAd12Nom", DbType.String, vNomineeParam.icGuardAddress1);
                    db.AddInParameter(dbCommand, "NmAd22Nom", DbType.String, vNomineeParam.icGuardAddress2);
                    db.AddInParameter(dbCommand, "NmAd32Nom", DbType.String, vNomineeParam.icGuardAddress3);
                    db.AddInParameter(dbCommand, "NmCs2Nom", DbType.String, vNomineeParam.icGuardCity);
                    db.AddInParameter(dbCommand, "NmP2Nom", DbType.Int32, vNomineeParam.inGuardPincode);
                    db.AddInParameter(dbCommand, "NmCo2Nom", DbType.String, vNomineeParam.icGuardCountry);
                    db.AddInParameter(dbCommand, "NmTn12Nom", DbType.String, vNomineeParam.icGuardTelephone1);
                    db.AddInParameter(dbCommand, "NmTn22Nom", DbType.String, vNomineeParam.icGuardTelephone2);
                    db.AddInParameter(dbCommand, "NmTn32Nom", DbType.String, vNomineeParam.icGuardTelephone3);
                    db.AddInParameter(dbCommand, "NmFax2Nom", DbType.String, vNomineeParam.icGuardFaxnumber);
                    db.AddInParameter(dbCommand, "NmM2Nom", DbType.String, vNomineeParam.icGuardMobile);
                    db.AddInParameter(dbCommand, "NmCpg2Nom", DbType.String, vNomineeParam.icGuardcPager);
                    db.AddInParameter(dbCommand, "NmSt2Nom", DbType.String, vNomineeParam.icGuardState);
                    db.AddInParameter(dbCommand, "NmStd2Nom", DbType.String, vNomineeParam.icGuardStdno.Trim());                   
                    // Blank or whitespace-only email and VID values are sent as null instead of
                    // empty strings, so the procedure sees no value. The field is still trimmed
                    // first, so a null field throws rather than being treated as blank.
                    db.AddInParameter(dbCommand, "NmEmailNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.icNomineenemailid.Trim()) ? null : vNomineeParam.icNomineenemailid.Trim());
                    // The first nominee's share percentage is held as a string and bound as
                    // DbType.Double. A blank or whitespace value is sent as null; any other text
                    // is left for the provider to convert, so non-numeric text fails at execution.
                    db.AddInParameter(dbCommand, "NmShareper", DbType.Double, string.IsNullOrWhiteSpace(vNomineeParam.inNomineeshareper) ? null : vNomineeParam.inNomineeshareper);
                    db.AddInParameter(dbCommand, "NmVidNom", DbType.String, !string.IsNullOrWhiteSpace(vNomineeParam.icNomineenvid.Trim()) ? vNomineeParam.icNomineenvid.Trim() : null);
                    db.AddInParameter(dbCommand, "NmEmailNom2", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.icGuardianEmailid.Trim()) ? null : vNomineeParam.icGuardianEmailid.Trim());
                    db.AddInParameter(dbCommand, "NmVidNom2", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.icGuardianVID.Trim()) ? null : vNomineeParam.icGuardianVID.Trim());
                                       
                    // The second nominee's name becomes null when blank. The third nominee's name
                    // below is trimmed but sent even when empty.
                    db.AddInParameter(dbCommand, "NmNP2ndNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.ic2ndNomineeNameofNominee.Trim()) ? null : vNomineeParam.ic2ndNomineeNameofNominee.Trim());
                    db.AddInParameter(dbCommand, "NmR2ndNom", DbType.String, vNomineeParam.ic2ndNomineeRelationship.Trim());
                    db.AddInParameter(dbCommand, "NmT2ndNom", DbType.String, vNomineeParam.ic2ndNomineePannumber);
                    db.AddInParameter(dbCommand, "NmD2ndNom", DbType.DateTime, vNomineeParam.id2ndNomineeDateofBirth);
                    db.AddInParameter(dbCommand, "NmTM2ndNom", DbType.String, vNomineeParam.ic2ndNomineePrefix);
                    db.AddInParameter(dbCommand, "NmAd12ndNom", DbType.String, vNomineeParam.ic2ndNomineeAddress1);
                    db.AddInParameter(dbCommand, "NmAd22ndNom", DbType.String, vNomineeParam.ic2ndNomineeAddress2);
                    db.AddInParameter(dbCommand, "NmAd32ndNom", DbType.String, vNomineeParam.ic2ndNomineeAddress3);
                    db.AddInParameter(dbCommand, "NmCs2ndNom", DbType.String, vNomineeParam.ic2ndNomineeCity);
                    db.AddInParameter(dbCommand, "NmP2ndNom", DbType.Int32, vNomineeParam.in2ndNomineePincode);
                    db.AddInParameter(dbCommand, "NmCo2ndNom", DbType.String, vNomineeParam.ic2ndNomineeCountry);
                    db.AddInParameter(dbCommand, "NmTn12ndNom", DbType.String, vNomineeParam.ic2ndNomineeTelephone1);
                    db.AddInParameter(dbCommand, "NmTn22ndNom", DbType.String, vNomineeParam.ic2ndNomineeTelephone2);
                    db.AddInParameter(dbCommand, "NmTn32ndNom", DbType.String, vNomineeParam.ic2ndNomineeTelephone3);
                    db.AddInParameter(dbCommand, "NmFax2ndNom", DbType.String, vNomineeParam.ic2ndNomineeFaxnumber);
                    db.AddInParameter(dbCommand, "NmM2ndNom", DbType.String, vNomineeParam.ic2ndNomineeMobile);
                    db.AddInParameter(dbCommand, "NmCpg2ndNom", DbType.String, vNomineeParam.ic2ndNomineecPager);
                    db.AddInParameter(dbCommand, "NmSt2ndNom", DbType.String, vNomineeParam.ic2ndNomineeState);
                    db.AddInParameter(dbCommand, "NmStd2ndNom", DbType.String, vNomineeParam.ic2ndNomineeStdno.Trim());
                    db.AddInParameter(dbCommand, "NmMinFlag2ndNom", DbType.Int32, vNomineeParam.in2ndNomineeMinorFlag);
                    db.AddInParameter(dbCommand, "NmEmail2ndNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.ic2ndNomineenemailid.Trim()) ? null : vNomineeParam.ic2ndNomineenemailid.Trim());
                    db.AddInParameter(dbCommand, "NmVid2ndNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.ic2ndNomineenvid.Trim()) ? null : vNomineeParam.ic2ndNomineenvid.Trim());
                    // For the second and third nominees, the share percentage is passed as it
                    // stands, with no blank-to-null step like the first nominee's.
                    db.AddInParameter(dbCommand, "NmShareper2ndNom", DbType.Double, vNomineeParam.in2ndNomineeshareper);
                    db.AddInParameter(dbCommand, "NmNP22ndNom", DbType.String, vNomineeParam.ic2ndGuardNameofNominee.Trim());
                    db.AddInParameter(dbCommand, "NmT22ndNom", DbType.String, vNomineeParam.ic2ndGuardPannumber);
                    db.AddInParameter(dbCommand, "NmD22ndNom", DbType.DateTime, vNomineeParam.id2ndGuardDateofBirth);
                    db.AddInParameter(dbCommand, "NmTM22ndNom", DbType.String, vNomineeParam.ic2ndGuardPrefix);
                    db.AddInParameter(dbCommand, "NmAd122ndNom", DbType.String, vNomineeParam.ic2ndGuardAddress1);
                    db.AddInParameter(dbCommand, "NmAd222ndNom", DbType.String, vNomineeParam.ic2ndGuardAddress2);
                    db.AddInParameter(dbCommand, "NmAd322ndNom", DbType.String, vNomineeParam.ic2ndGuardAddress3);
                    db.AddInParameter(dbCommand, "NmCs22ndNom", DbType.String, vNomineeParam.ic2ndGuardCity);
                    db.AddInParameter(dbCommand, "NmP22ndNom", DbType.Int32, vNomineeParam.in2ndGuardPincode);
                    db.AddInParameter(dbCommand, "NmCo22ndNom", DbType.String, vNomineeParam.ic2ndGuardCountry);
                    db.AddInParameter(dbCommand, "NmTn122ndNom", DbType.String, vNomineeParam.ic2ndGuardTelephone1);
                    db.AddInParameter(dbCommand, "NmTn222ndNom", DbType.String, vNomineeParam.ic2ndGuardTelephone2);
                    db.AddInParameter(dbCommand, "NmTn322ndNom", DbType.String, vNomineeParam.ic2ndGuardTelephone3);
                    db.AddInParameter(dbCommand, "NmFax22ndNom", DbType.String, vNomineeParam.ic2ndGuardFaxnumber);
                    db.AddInParameter(dbCommand, "NmM22ndNom", DbType.String, vNomineeParam.ic2ndGuardMobile);
                    db.AddInParameter(dbCommand, "NmCpg22ndNom", DbType.String, vNomineeParam.ic2ndGuardcPager);
                    db.AddInParameter(dbCommand, "NmSt22ndNom", DbType.String, vNomineeParam.ic2ndGuardState);
                    db.AddInParameter(dbCommand, "NmStd22ndNom", DbType.String, vNomineeParam.ic2ndGuardStdno.Trim());
                    db.AddInParameter(dbCommand, "NmEmail22ndNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.ic2ndGuardEmailid.Trim()) ? null : vNomineeParam.ic2ndGuardEmailid.Trim());
                    db.AddInParameter(dbCommand, "NmVid22ndNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.ic2ndGuardVID.Trim()) ? null : vNomineeParam.ic2ndGuardVID.Trim());

                    db.AddInParameter(dbCommand, "NmNP3rdNom", DbType.String, vNomineeParam.ic3rdNomineeNameofNominee.Trim());
                    db.AddInParameter(dbCommand, "NmR3rdNom", DbType.String, vNomineeParam.ic3rdNomineeRelationship.Trim());
                    db.AddInParameter(dbCommand, "NmT3rdNom", DbType.String, vNomineeParam.ic3rdNomineePannumber);
                    db.AddInParameter(dbCommand, "NmD3rdNom", DbType.DateTime, vNomineeParam.id3rdNomineeDateofBirth);
                    db.AddInParameter(dbCommand, "NmTM3rdNom", DbType.String, vNomineeParam.ic3rdNomineePrefix);
                    db.AddInParameter(dbCommand, "NmAd13rdNom", DbType.String, vNomineeParam.ic3rdNomineeAddress1);
                    db.AddInParameter(dbCommand, "NmAd23rdNom", DbType.String, vNomineeParam.ic3rdNomineeAddress2);
                    db.AddInParameter(dbCommand, "NmAd33rdNom", DbType.String, vNomineeParam.ic3rdNomineeAddress3);
                    db.AddInParameter(dbCommand, "NmCs3rdNom", DbType.String, vNomineeParam.ic3rdNomineeCity);
                    db.AddInParameter(dbCommand, "NmP3rdNom", DbType.Int32, vNomineeParam.in3rdNomineePincode);
                    db.AddInParameter(dbCommand, "NmCo3rdNom", DbType.String, vNomineeParam.ic3rdNomineeCountry);
                    db.AddInParameter(dbCommand, "NmTn13rdNom", DbType.String, vNomineeParam.ic3rdNomineeTelephone1);
                    db.AddInParameter(dbCommand, "NmTn23rdNom", DbType.String, vNomineeParam.ic3rdNomineeTelephone2);
                    db.AddInParameter(dbCommand, "NmTn33rdNom", DbType.String, vNomineeParam.ic3rdNomineeTelephone3);
                    db.AddInParameter(dbCommand, "NmFax3rdNom", DbType.String, vNomineeParam.ic3rdNomineeFaxnumber);
                    db.AddInParameter(dbCommand, "NmM3rdNom", DbType.String, vNomineeParam.ic3rdNomineeMobile);
                    db.AddInParameter(dbCommand, "NmCpg3rdNom", DbType.String, vNomineeParam.ic3rdNomineecPager);
                    db.AddInParameter(dbCommand, "NmSt3rdNom", DbType.String, vNomineeParam.ic3rdNomineeState);
                    db.AddInParameter(dbCommand, "NmStd3rdNom", DbType.String, vNomineeParam.ic3rdNomineeStdno.Trim());
                    db.AddInParameter(dbCommand, "NmMinFlag3rdNom", DbType.Int32, vNomineeParam.in3rdNomineeMinorFlag);
                    db.AddInParameter(dbCommand, "NmEmail3rdNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.ic3rdNomineenemailid.Trim()) ? null : vNomineeParam.ic3rdNomineenemailid.Trim());
                    db.AddInParameter(dbCommand, "NmVid3rdNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.ic3rdNomineenvid.Trim()) ? null : vNomineeParam.ic3rdNomineenvid.Trim());
                    db.AddInParameter(dbCommand, "NmShareper3rdNom", DbType.Double, vNomineeParam.in3rdNomineeshareper);
                    // Parameter names for the third nominee's guardian use the "32nd" suffix, and
                    // the procedure must declare them with that exact spelling.
                    db.AddInParameter(dbCommand, "NmNP32ndNom", DbType.String, vNomineeParam.ic3rdGuardNameofNominee.Trim());
                    db.AddInParameter(dbCommand, "NmT32ndNom", DbType.String, vNomineeParam.ic3rdGuardPannumber);
                    db.AddInParameter(dbCommand, "NmD32ndNom", DbType.DateTime, vNomineeParam.id3rdGuardDateofBirth);
                    db.AddInParameter(dbCommand, "NmTM32ndNom", DbType.String, vNomineeParam.ic3rdGuardPrefix);
                    db.AddInParameter(dbCommand, "NmAd132ndNom", DbType.String, vNomineeParam.ic3rdGuardAddress1);
                    db.AddInParameter(dbCommand, "NmAd232ndNom", DbType.String, vNomineeParam.ic3rdGuardAddress2);
                    db.AddInParameter(dbCommand, "NmAd332ndNom", DbType.String, vNomineeParam.ic3rdGuardAddress3);
                    db.AddInParameter(dbCommand, "NmCs32ndNom", DbType.String, vNomineeParam.ic3rdGuardCity);
                    db.AddInParameter(dbCommand, "NmP32ndNom", DbType.Int32, vNomineeParam.in3rdGuardPincode);
                    db.AddInParameter(dbCommand, "NmCo32ndNom", DbType.String, vNomineeParam.ic3rdGuardCountry);
                    db.AddInParameter(dbCommand, "NmTn132ndNom", DbType.String, vNomineeParam.ic3rdGuardTelephone1);
                    db.AddInParameter(dbCommand, "NmTn232ndNom", DbType.String, vNomineeParam.ic3rdGuardTelephone2);
                    db.AddInParameter(dbCommand, "NmTn332ndNom", DbType.String, vNomineeParam.ic3rdGuardTelephone3);
                    db.AddInParameter(dbCommand, "NmFax32ndNom", DbType.String, vNomineeParam.ic3rdGuardFaxnumber);
                    db.AddInParameter(dbCommand, "NmM32ndNom", DbType.String, vNomineeParam.ic3rdGuardMobile);
                    db.AddInParameter(dbCommand, "NmCpg32ndNom", DbType.String, vNomineeParam.ic3rdGuardcPager);
                    db.AddInParameter(dbCommand, "NmSt32ndNom", DbType.String, vNomineeParam.ic3rdGuardState);
                    db.AddInParameter(dbCommand, "NmStd32ndNom", DbType.String, vNomineeParam.ic3rdGuardStdno.Trim());
                    db.AddInParameter(dbCommand, "NmEmail32ndNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.ic3rdGuardEmailid.Trim()) ? null : vNomineeParam.ic3rdGuardEmailid.Trim());
                    db.AddInParameter(dbCommand, "NmVid32ndNom", DbType.String, string.IsNullOrWhiteSpace(vNomineeParam.ic3rdGuardVID.Trim()) ? null : vNomineeParam.ic3rdGuardVID.Trim());
                    // The three proof ids and the overall minor flag are trimmed, so all four must
                    // be non-null for the update to run.
                    db.AddInParameter(dbCommand, "Minorflag", DbType.String, vNomineeParam.icMinorflag.Trim());
                    db.AddInParameter(dbCommand, "Nomineeproofid", DbType.String, vNomineeParam.ic1Nomineeproofid.Trim());
                    db.AddInParameter(dbCommand, "Nominee2proofid", DbType.String, vNomineeParam.ic2Nomineeproofid.Trim());
                    db.AddInParameter(dbCommand, "Nominee3proofid", DbType.String, vNomineeParam.ic3Nomineeproofid.Trim());
                    }
                // The affected-row count is not checked, so an update that matches no rows still
                // reaches the "True" return.
                int result = db.ExecuteNonQuery(dbCommand);
                
                // Set only after ExecuteNonQuery returns without throwing.
                funReturnValue = "True";
                }
            catch (Exception ex)
                {
                // Every exception, including a NullReferenceException from a Trim on a null field,
                // comes back as plain message text. The finally block still runs before this
                // return, so the command is disposed on the error path too.
                return ex.Message;
                }
            finally
                {
                // dbCommand stays null when UserAction is not "M" or when a throw happens before
                // GetStoredProcCommand, so the null check guards the Dispose call.
                if ((dbCommand != null))
                    {
                    dbCommand.Dispose();
                    }
                }
            return funReturnValue;
            }
        }
    }
