using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// Result of an app link request.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        string Url { get; }
        string TargetUrl { get; }
        string Ref { get; }
        /// <summary>
        /// Any further app link values, as name to object pairs.
        /// </summary>
        IDictionary<string, object> Extras { get; }
    }
}
