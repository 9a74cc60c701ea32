// Stand-in for Unity's WWW and WWWForm: a real HTTP POST of a url-encoded form, in the background.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    // A coroutine that yields it waits until isDone.
    public class WWW
    {
        private static readonly HttpClient m_client = new HttpClient();
        private volatile bool m_done;

        public WWW(string url, WWWForm form)
        {
            Task.Run(delegate () { return Post(url, form); });
        }

        public bool isDone
        {
            get { return m_done; }
        }

        public string text { get; private set; }

        // Null on a 2xx answer, else what went wrong.
        public string error { get; private set; }

        private async Task Post(string url, WWWForm form)
        {
            try
            {
                using (HttpResponseMessage answer = await m_client.PostAsync(url, new FormUrlEncodedContent(form.m_fields)))
                {
                    text = await answer.Content.ReadAsStringAsync();
                    error = answer.IsSuccessStatusCode ? null : (int)answer.StatusCode + " " + answer.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                text = string.Empty;
                error = e.Message;
            }
            m_done = true;
        }
    }
}
