// Stand-in for the REST client of the T+ OpenAPI SDK (Ufida.T.EAP.Net), which can't be had here.
using System.Collections.Specialized;
using System.Net;
using System.Text;

namespace Ufida.T.EAP.Net
{
    public enum TMethod { POST }

    public enum TParameterType { HTTP_HEADER }

    public interface ITRestRequest
    {
        TMethod Method { get; set; }
        string Resource { get; set; }
        NameValueCollection Headers { get; }
        NameValueCollection Form { get; }
        void AddParameter(string name, object value);
        void AddParameter(string name, object value, TParameterType type);
    }

    public class TRestRequest : ITRestRequest
    {
        public TMethod Method { get; set; }
        public string Resource { get; set; }
        public NameValueCollection Headers { get; } = new NameValueCollection();
        public NameValueCollection Form { get; } = new NameValueCollection();

        public void AddParameter(string name, object value)
        {
            Form.Add(name, value.ToString());
        }

        public void AddParameter(string name, object value, TParameterType type)
        {
            Headers.Add(name, value.ToString());
        }
    }

    public class TRestClient
    {
        private readonly string baseUrl;

        public TRestClient(string baseUrl)
        {
            this.baseUrl = baseUrl;
        }

        /// <summary>Sends the request and returns the response body; throws a WebException on an HTTP error status.</summary>
        public string Execute(ITRestRequest request)
        {
            using (var client = new WebClient())
            {
                client.Headers.Add(request.Headers);
                byte[] body = client.UploadValues(baseUrl + request.Resource, request.Method.ToString(), request.Form);
                return Encoding.UTF8.GetString(body);
            }
        }
    }
}
