using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Result of a Graph API call. https://developers.facebook.com/docs/graph-api.
    /// </summary>
    public interface IGraphResult : IResult
    {
        /// <summary>
        /// Gets the list of dictionaries resulting from a query request.
        /// </summary>
        /// <value> The list of dictionaries. </value>
        IList<object> ResultList { get; }

        /// <summary>
        /// Gets a texture resulting from a profile picture request.
        /// </summary>
        /// <value> The texture. </value>
        Texture2D Texture { get; }
    }
}
