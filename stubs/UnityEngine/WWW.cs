// Stand-in for the Unity engine: the legacy WWW class, doing a real HTTP GET.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        /// <summary>
        /// Requests give up after ten seconds here; Unity's WWW has no timeout of its own.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient() { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task _request;
        private string _text;
        private string _error;

        public WWW(string url)
        {
            _request = Fetch(url);
        }

        private async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await _client.GetAsync(url))
                {
                    _text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                _error = e.Message;
                _text = string.Empty;
            }
        }

        internal void Wait()
        {
            _request.Wait();
        }

        public bool isDone
        {
            get { return _request.IsCompleted; }
        }

        public string text
        {
            get { Wait(); return _text; }
        }

        public string error
        {
            get { Wait(); return _error; }
        }

        public static string EscapeURL(string s)
        {
            return System.Net.WebUtility.UrlEncode(s);
        }
    }
}
