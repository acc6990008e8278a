// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the types that the SDK's interfaces in
// src/Facebook name but that live in the SDK itself. No Facebook service is reached.

namespace Facebook.Unity
{
    /// <summary>Receives the SDK's answers as raw strings.</summary>
    public interface IFacebookCallbackHandler
    {
    }

    /// <summary>Receives the SDK's answers wrapped in a ResultContainer.</summary>
    public interface IFacebookResultHandler
    {
    }

    /// <summary>One answer of the SDK.</summary>
    public class ResultContainer
    {
    }

    public class AccessToken
    {
        public string UserId { get; private set; }
    }
}
