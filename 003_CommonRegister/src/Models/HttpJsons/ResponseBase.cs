/*
 * Response envelope with a numeric Code and Msg, plus either a generic Data payload or a string
 * one.
 */
namespace CommonRegister.Models.HttpJsons
{
    public class ResponseBase
    {
        public int Code { get; set; }
        public string Msg { get; set; }
    }

    public class ResponseDataBase<T> : ResponseBase
    {
        public T Data { get; set; }
    }

    public class ResponseData : ResponseBase
    {
        public string Data { get; set; }
    }
}
