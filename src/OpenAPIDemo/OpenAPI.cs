/*
 * Posts a T+ OpenAPI call as a form: key and secret go in headers, the JSON argument text goes in
 * the _args field, and the reply comes back raw or parsed by Json.NET.
 */
using Newtonsoft.Json;
using Ufida.T.EAP.Net;

namespace Lanmeria.TP.OpenAPI.Demo
{
    /// <summary>T+ OpenAPI v1 client: posts _args with the appkey and appsecret headers.</summary>
    class OpenAPI
    {
        private readonly string serverUrl;
        private readonly string appKey;
        private readonly string appSecret;

        public OpenAPI(string serverUrl, string appKey, string appSecret)
        {
            this.serverUrl = serverUrl;
            this.appKey = appKey;
            this.appSecret = appSecret;
        }

        public T Call<T>(string path, string args)
        {
            ITRestRequest request = new TRestRequest();
            request.Method = TMethod.POST;
            request.Resource = path;
            request.AddParameter("appkey", appKey, TParameterType.HTTP_HEADER);
            request.AddParameter("appsecret", appSecret, TParameterType.HTTP_HEADER);
            request.AddParameter("_args", args);
            string body = new TRestClient(serverUrl).Execute(request);
            // Call<string> returns the body untouched, even when it is not JSON; the cast through
            // object lets a string pass as T.
            return typeof(T) == typeof(string) ? (T)(object)body : JsonConvert.DeserializeObject<T>(body);
        }
    }
}
