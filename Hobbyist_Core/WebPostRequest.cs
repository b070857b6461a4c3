using System.IO;
using System.Net;
using System.Web;
using System.Collections;
using System.Text;

namespace Hobbyist_Core
{
    /// <summary>
    /// Builds a URL-encoded form POST. Each instance sends one request, because GetResponse writes
    /// the body to the request stream.
    /// </summary>
    public class WebPostRequest
    {
        private readonly WebRequest _theRequest;
        private HttpWebResponse _theResponse;
        private readonly ArrayList _theQueryData;

        public WebPostRequest(string url)
        {
            _theRequest = WebRequest.Create(url);
            _theRequest.Method = "POST";
            _theQueryData = new ArrayList();
        }

        public void Add(string key, string value)
        {
            // Only the value is URL-encoded; the key is inserted as given. Pairs are sent in the
            // order they were added.
            _theQueryData.Add(string.Format("{0}={1}", key, HttpUtility.UrlEncode(value)));
        }

        public string GetResponse()
        {
            // The content type and length must be set before GetRequestStream opens the body.
            _theRequest.ContentType = "application/x-www-form-urlencoded";
            var queryString = string.Join("&", (string[])_theQueryData.ToArray(typeof(string)));
            _theRequest.ContentLength = Encoding.UTF8.GetByteCount(queryString);
            var writeStream = new StreamWriter(_theRequest.GetRequestStream());
            writeStream.Write(queryString);
            writeStream.Close();
            // An HTTP error status throws WebException from GetResponse instead of returning a
            // response.
            _theResponse = (HttpWebResponse)_theRequest.GetResponse();
            if (_theResponse != null)
            {
                using (_theResponse)
                using (var responseStream = new StreamReader(_theResponse.GetResponseStream()))
                {
                    return responseStream.ReadToEnd();
                }
            }
            return "";
        }
    }
}
