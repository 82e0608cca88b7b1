namespace BLL
{
    // Values not in the source, written for this build: the screen's module, department and sub-module role names, each holding its own name.
    public partial class bllChqRetDetails
    {
        private string FETSModuleName() { return "FETSModuleName"; }
        private string FETSDeptName() { return "FETSDeptName"; }
        private string FETSSubModuleName() { return "FETSSubModuleName"; }
    }
}
