namespace Facebook.Unity
{
    /// <summary>
    /// Http methods for generic graph requests.
    /// </summary>
    public enum HttpMethod
    {
        /// <summary>
        /// GET is 0, so an unset HttpMethod reads as GET.
        /// </summary>
        GET,
        POST,
        DELETE,
    }
}
