namespace BLL
{
    // The keys of the host's web.config settings that bllBase.WebConfigVal reads (used by their
    // ToString()). No file gives their values, so each key's name stands for itself.
    public enum enumWebCongifKeys
    {
        IsDematEnvision
    }
}
