namespace Facebook.Unity
{
    /// <summary>
    /// Response object for login calls.
    /// </summary>
    public interface ILoginResult : IResult
    {
        /// <summary>
        /// Gets the access token, if the AccessToken permission has been
        /// previously granted. Otherwise, the AccessToken will be null.
        /// </summary>
        /// <value>The access token if one has been created.</value>
        AccessToken AccessToken
        {
            // Null-check before reading token fields.
            get;
        }
    }
}
