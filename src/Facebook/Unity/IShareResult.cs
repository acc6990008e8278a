using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    ///  Result of a successful share operation.
    /// </summary>
    public interface IShareResult : IResult
	{
		/// <summary>
		/// Gets the post id.
		/// </summary>
		/// <value>The post id.</value>
		string PostId
		{
			// Getter only: callers can read the post id but never set it.
			get;
		}

	}
}
