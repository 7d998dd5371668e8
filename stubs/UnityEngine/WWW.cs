// Stands in for the Unity engine: WWW and WWWForm as real HTTP that only ever reaches this machine.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly StringBuilder body = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (body.Length > 0) body.Append('&');
            body.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value));
        }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        internal string data { get { return body.ToString(); } }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
        static int inFlight;
        volatile bool done;
        byte[] body;
        string err;

        public WWW(string url) : this(url, null) { }

        // GET, or POST of the form as application/x-www-form-urlencoded. A host other than loopback
        // fails at once, as with no network; nothing is sent.
        public WWW(string url, WWWForm form)
        {
            Made++;
            Uri uri;
            IPAddress ip;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !(uri.Scheme == "http" || uri.Scheme == "https"))
                Finish(null, "Could not resolve host: " + url);
            else if (!(uri.IsLoopback || IPAddress.TryParse(uri.Host.Trim('[', ']'), out ip) && IPAddress.IsLoopback(ip)))
                Finish(null, "Could not resolve host: " + uri.Host);
            else
            {
                System.Threading.Interlocked.Increment(ref inFlight);
                Task.Run(() => Fetch(uri, form));
            }
        }

        /// <summary>Host only: requests made since start.</summary>
        public static int Made;

        /// <summary>Host only: requests sent and not answered yet.</summary>
        public static int Pending { get { return inFlight; } }

        async Task Fetch(Uri uri, WWWForm form)
        {
            try
            {
                HttpResponseMessage r = form == null ? await client.GetAsync(uri)
                    : await client.PostAsync(uri, new StringContent(form.data, Encoding.UTF8, "application/x-www-form-urlencoded"));
                byte[] b = await r.Content.ReadAsByteArrayAsync();
                Finish(b, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
            }
            catch (Exception e)
            {
                while (e.InnerException != null) e = e.InnerException;
                Finish(null, e.Message);
            }
            finally
            {
                System.Threading.Interlocked.Decrement(ref inFlight);
            }
        }

        void Finish(byte[] b, string error)
        {
            body = b ?? new byte[0];
            err = error;
            done = true;
        }

        public bool isDone { get { return done; } }
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { Ready(); return body; } }
        public string text { get { Ready(); return Encoding.UTF8.GetString(body); } }
        /// <summary>
        /// The downloaded bytes are ignored here and the texture is always a new blank 8x8 one,
        /// whereas Unity decodes the PNG or JPG data it received.
        /// </summary>
        public Texture2D texture { get { Ready(); return new Texture2D(8, 8); } }   // a blank placeholder

        void Ready() { if (!done) throw new UnityException("WWW is not ready downloading yet"); }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }
}
