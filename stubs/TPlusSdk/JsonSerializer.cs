// Stand-in for RestSharp.Serializers.JsonSerializer of RestSharp 105 and older, which no served RestSharp version holds.
using Newtonsoft.Json;

namespace RestSharp.Serializers
{
    public class JsonSerializer
    {
        public string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
