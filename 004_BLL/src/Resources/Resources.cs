namespace Resources
{
    // Values not in the source, written for this build: the resource file is not in the source; each text holds its own resource name, as the screen's other resource text does ("Dummy_Resources.DummyGlobalUI033").
    public static class Resources
    {
        public const string DummyGlobalRes009 = "Dummy_Resources.DummyGlobalRes009";
    }
}
