// The procedure names of the client UCC screen's look-ups are not in the source; they were written for this build.
using System;
using System.Data;

namespace DAL
{
    public partial class dalCliuccdetails
    {
        /// <summary>The states of the city/state look-up.</summary>
        public DataTable getCityStateLookup()
        {
            return dalProcedure.Table(DBHelper.GetDatabase(CurrUserObj), "getCityStateLookup");
        }

        /// <summary>The country codes and their descriptions.</summary>
        public DataTable getCountryLookup()
        {
            return dalProcedure.Table(DBHelper.GetDatabase(CurrUserObj), "getCountryLookup");
        }

        /// <summary>The nationality codes and their descriptions.</summary>
        public DataTable getNationalityDetails()
        {
            return dalProcedure.Table(DBHelper.GetDatabase(CurrUserObj), "getNationalityDetails");
        }

        /// <summary>The residential statuses and their descriptions.</summary>
        public DataTable getResiStatusDetails()
        {
            return dalProcedure.Table(DBHelper.GetDatabase(CurrUserObj), "getResiStatusDetails");
        }

        /// <summary>The ID proofs accepted for PAN exemption.</summary>
        public DataTable getPanExemptDetails()
        {
            return dalProcedure.Table(DBHelper.GetDatabase(CurrUserObj), "getPanExemptDetails");
        }

        /// <summary>The overseas-resident proofs.</summary>
        public DataTable getNRIDetails()
        {
            return dalProcedure.Table(DBHelper.GetDatabase(CurrUserObj), "getNRIDetails");
        }

        /// <summary>The address proofs.</summary>
        public DataTable getAddProofDetails()
        {
            return dalProcedure.Table(DBHelper.GetDatabase(CurrUserObj), "getAddProofDetails");
        }

        /// <summary>The company categories.</summary>
        public DataTable getComOtherssDetails()
        {
            return dalProcedure.Table(DBHelper.GetDatabase(CurrUserObj), "getComOtherssDetails");
        }

        /// <summary>The PAN exemption categories.</summary>
        public DataTable GetPanExpmptCategory()
        {
            return dalProcedure.Table(DBHelper.GetDatabase(CurrUserObj), "GetPanExpmptCategory");
        }

        /// <summary>The occupation codes and their descriptions.</summary>
        public DataTable getOccupationDetails()
        {
            return dalProcedure.Table(DBHelper.GetDatabase(CurrUserObj), "getOccupationDetails");
        }

        /// <summary>The sources of wealth.</summary>
        public DataTable getSourceWealthDetails()
        {
            return dalProcedure.Table(DBHelper.GetDatabase(CurrUserObj), "getSourceWealthDetails");
        }

        /// <summary>The tax exemptions.</summary>
        public DataTable getTaxExemptionDetails()
        {
            return dalProcedure.Table(DBHelper.GetDatabase(CurrUserObj), "getTaxExemptionDetails");
        }

        /// <summary>The tax exemption in force on the date.</summary>
        public DataTable getTaxExemptionDetails(DateTime? dtDate)
        {
            return dalProcedure.Table(DBHelper.GetDatabase(CurrUserObj), "getTaxExemptionDetails", "dtDate", dtDate);
        }
    }
}
