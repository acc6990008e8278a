// Stand-in for the Unity engine's WWW: a real HTTP GET. It runs to its end (or a 5 s timeout) in
// the constructor, so it is done when the coroutine that yields it resumes, on the next frame.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(5) };

        /// <summary>The body, or "" when the request failed.</summary>
        public string text { get; } = "";
        /// <summary>Null on success, else what went wrong (a status like "404 Not Found" or the failure's message).</summary>
        public string error { get; }
        public bool isDone { get; }
        public override bool keepWaiting { get { return !isDone; } }

        public WWW(string url)
        {
            try
            {
                using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, url)))
                {
                    if (response.IsSuccessStatusCode)
                        text = new System.IO.StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                    else
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is ArgumentException || e is InvalidOperationException || e is UriFormatException)
            {
                error = e.Message;
            }
            isDone = true;
        }
    }
}
