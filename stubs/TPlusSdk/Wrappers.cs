// Stand-in for the argument wrappers of the T+ OpenAPI SDK (Ufida.T.EAP.AopBase), which can't be had here.
namespace Ufida.T.EAP.AopBase
{
    /// <summary>Serializes as {"arg": ...}, the _args of a T+ OpenAPI call.</summary>
    public class ArgWrapper<T>
    {
        public T arg { get; set; }

        public ArgWrapper(T arg)
        {
            this.arg = arg;
        }
    }

    /// <summary>Serializes as {"request": ...}.</summary>
    public class RequestWrapper<T>
    {
        public T request { get; set; }

        public RequestWrapper(T request)
        {
            this.request = request;
        }
    }
}
