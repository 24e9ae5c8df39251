// Stand-in for the host program's shared managed resources (texts of common errors).
namespace torneTec.Common.ManagedResources
{
    /// <summary>
    /// Common texts.
    /// </summary>
    public static class Resource
    {
        /// <summary>
        /// Gets the text of the error 0x80010108 for an object that is no longer valid.
        /// </summary>
        public static string Invalidobject
        {
            get
            {
                return "The object is no longer valid.";
            }
        }
    }
}
