using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// One result exposes both views; read the one that matches the request made.
    /// </summary>
    public interface IGraphResult : IResult
    {
        /// <summary>
        /// Gets the results as a list if applicable.
        /// Can be null.
        /// </summary>
        /// <value>The result.</value>
        IList<object> ResultList
        {
            get;
        }

        /// <summary>
        /// Gets the texture if it was a picture request.
        /// </summary>
        /// <value>The texture.</value>
        Texture2D Texture
        {
            get;
        }
    }
}
