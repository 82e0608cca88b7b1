namespace Model
{
    // Values not in the source, written for this build: output-type names compared for equality, each holding its own name.
    public static class Msgtype
    {
        public const string outputOnScreen = "outputOnScreen";
    }
}
