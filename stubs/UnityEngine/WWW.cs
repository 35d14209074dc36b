// Stands in for the Unity engine's WWW and WWWForm: posts the form for real with .NET's HttpClient,
// so the HTTP_PROXY setting applies, without holding up the frame loop.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => this.fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public class WWW : IDisposable
    {
        private readonly Task answer;

        public WWW(string url, WWWForm form)
        {
            this.answer = Post(url, form);
        }

        private static async Task Post(string url, WWWForm form)
        {
            using HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
            response.EnsureSuccessStatusCode();
        }

        public bool isDone => this.answer.IsCompleted;

        public string error => this.answer.IsFaulted ? this.answer.Exception.InnerException.Message : null;

        // The request's client is released when the request ends; nothing else is held.
        public void Dispose()
        {
        }
    }
}
