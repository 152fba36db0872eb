using System.Collections;
using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// Only Url lacks a can-be-null note; TargetUrl, Ref and Extras need null checks before use.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        // Gets outbound url. This is the url for this deep link
        string Url
        {
            get;
        }

        // Gets the targetUrl for the deep link. Can be null.
        string TargetUrl
        {
            get;
        }

        // Gets the ref for the deep link. Can be null.
        string Ref
        {
            get;
        }

        // Gets extras for the link. Can be null
        IDictionary<string, object> Extras
        {
            get;
        }
    }
}
