namespace HelpClass
{
    // Its value is not in the source and was written for this build: the menu-lock state, 0 until a screen sets it.
    public static class GlobalVariable
    {
        public static int nLockMenu;
    }
}
