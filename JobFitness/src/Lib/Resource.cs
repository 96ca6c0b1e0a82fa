namespace Lib
{
    /// <summary>
    /// The library part's resource ids, which the app's Resource.UpdateIdValues sets at start.
    /// </summary>
    public class Resource
    {
        public class String
        {
            public static int ApplicationName;
            public static int Hello;
        }
    }
}
