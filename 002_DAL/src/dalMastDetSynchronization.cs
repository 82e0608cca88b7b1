namespace DAL
{
    /// <summary>
    /// Synchronization of client master details across the firms in a filter: each flag (1 or 0)
    /// picks one kind of detail to copy (addresses, UCC, e-mails, user-defined fields, control
    /// options, remissier details).
    /// </summary>
    public class dalMastDetSynchronization : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        public dalMastDetSynchronization(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>Runs the synchronization; an error result is raised.</summary>
        public Model.modMastDetSynch GetSynchDetails(string tcCompFilter, int tcncliadddet, int tcncliuccdet, int tcncliemaildet, int tcncliuserdeffield, int tcnclicontropt, int tcncliremissierdet)
        {
            string lcResult = dalProcedure.Execute(moDatabase, "USP_SYNCH_MASTDETAILS",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICCOMPFILTER", tcCompFilter, "INCLIADDDET", tcncliadddet,
                "INCLIUCCDET", tcncliuccdet, "INCLIEMAILDET", tcncliemaildet, "INCLIUSERDEFFIELD", tcncliuserdeffield,
                "INCLICONTROPT", tcnclicontropt, "INCLIREMISSIERDET", tcncliremissierdet, "ICUSER", CurrUserObj.UserName);
            if (ErrorHelper.HasError(lcResult))
                throw new System.ServiceModel.FaultException(lcResult);
            return new Model.modMastDetSynch();
        }
    }
}
