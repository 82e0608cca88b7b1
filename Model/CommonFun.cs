namespace Model
{
    public class CommonFun
    {
        /// <summary>A data-layer call's outcome: whether it failed, and why.</summary>
        public class ErrorInfo
        {
            public bool IsError { get; set; }
            public string ErrorMessage { get; set; }
        }
    }
}
