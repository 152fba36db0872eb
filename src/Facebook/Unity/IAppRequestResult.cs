using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    /// <summary>
    /// Result from a app request call
    /// </summary>
    public interface IAppRequestResult : IResult
    {
        /// <summary>
        /// Gets the request id.
        /// </summary>
        /// <value>The request id.</value>
        string RequestID
        {
            get;
        }

        /// <summary>
        /// Gets the list of people the request was sent to. Can only be null/
        /// empty if the user cancelled
        /// </summary>
        /// <value>The recipients.</value>
        IEnumerable<string> To
        {
            // Null-check before enumerating, since a cancelled request may leave this null.
            get;
        }
    }
}
