using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// Shared by every result type here: Error and Cancelled give the outcome, ResultDictionary and
    /// RawResult the payload.
    /// </summary>
    public interface IResult
    {
		/// <summary>
		/// Gets the error. 
		/// </summary>
		string Error { get; }

		/// <summary>
		/// Gets the result dictionary.
		/// </summary>
        IDictionary<string, object> ResultDictionary { get; }

		/// <summary>
		/// Gets the raw result.
		/// </summary>
		string RawResult { get; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="IResult"/> was cancelled.
		/// </summary>
		bool Cancelled { get; }
    }
}
