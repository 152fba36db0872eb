namespace Facebook.Unity
{
    /// <summary>
    /// Response object for create calls.
    /// </summary>
    public interface IGroupCreateResult : IResult
    {
        /// <summary>
        /// Gets the group ID.
        /// </summary>
        /// <value>The group ID.</value>
        string GroupId
        {
            get;
        }
    }
}
