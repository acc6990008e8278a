// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the types that the SDK's interfaces in
// src/Facebook name but that live in the SDK itself. No Facebook service is reached.
using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>Receives the SDK's answers as raw strings.</summary>
    public interface IFacebookCallbackHandler
    {
        void OnInitComplete(string message);
        void OnLoginComplete(string message);
    }

    /// <summary>Receives the SDK's answers wrapped in a ResultContainer.</summary>
    public interface IFacebookResultHandler
    {
        void OnInitComplete(ResultContainer resultContainer);
        void OnLoginComplete(ResultContainer resultContainer);
    }

    /// <summary>One answer of the SDK: its raw text and the values read from it.</summary>
    public class ResultContainer
    {
        public ResultContainer(string result) : this(result, new Dictionary<string, object>()) { }
        public ResultContainer(string result, IDictionary<string, object> values)
        {
            RawResult = result;
            ResultDictionary = values;
        }
        public string RawResult { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
    }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }
        public string TokenString { get; private set; }
        public string UserId { get; private set; }
    }
}
