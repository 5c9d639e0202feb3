// Stand-in for the Unity engine's WWW and WWWForm (not the engine): an HTTP form post.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// The post starts on a pool thread as soon as WWW is made. Reading text or error blocks until
    /// the post ends, whereas Unity's WWW never blocks and is polled through isDone.
    /// </summary>
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        string body = string.Empty, failure;

        /// <summary>Posts the form; error stays null on success, text is the body.</summary>
        public WWW(string url, WWWForm form)
        {
            task = Task.Run(async () =>
            {
                try
                {
                    using var response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    body = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    failure = e.Message;
                }
            });
        }

        public bool isDone => task.IsCompleted;

        public string text
        {
            get
            {
                Wait();
                return body;
            }
        }

        public string error
        {
            get
            {
                Wait();
                return failure;
            }
        }

        internal void Wait() => task.Wait();
    }
}
