// Stand-in for CI.HttpClient's HttpResponseMessage<T>: the reply a request hands back, with its
// status code and body, which the project's reply classes parse.
using System.Net;

namespace CI.HttpClient
{
    public class HttpResponseMessage<T>
    {
        public HttpStatusCode StatusCode { get; set; }
        public T Data { get; set; }

        public HttpResponseMessage(HttpStatusCode statusCode, T data)
        {
            StatusCode = statusCode;
            Data = data;
        }

        public bool IsSuccessStatusCode { get { return (int)StatusCode >= 200 && (int)StatusCode <= 299; } }
    }
}
