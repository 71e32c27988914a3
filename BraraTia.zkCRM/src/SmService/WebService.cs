/*
 * Calls two SOAP operations, mdSmsSend and balance, at the address taken from the SmServiceUrl app
 * setting when the proxy is built. Each method passes its arguments in order through
 * SoapHttpClientProtocol.Invoke and returns the first result as a string.
 */
namespace BraraTia.zkCRM.SmService
{
    using System.Configuration;
    using System.Web.Services;
    using System.Web.Services.Protocols;

    /// <summary>
    /// 短信网关 Web 服务代理，地址取自配置项 SmServiceUrl
    /// </summary>
    [WebServiceBinding(Name = "WebServiceSoap", Namespace = "http://tempuri.org/")]
    public class WebService : SoapHttpClientProtocol
    {
        public WebService()
        {
            // 未配置时不设地址，调用时才出错
            string url = ConfigurationManager.AppSettings["SmServiceUrl"];
            if (url != null)
                this.Url = url;
        }

        [SoapDocumentMethod("http://tempuri.org/mdSmsSend", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/")]
        public string mdSmsSend(string sn, string pwd, string mobile, string content, string ext, string stime, string rrid)
        {
            // The arguments go out as request parameters in this array order, so the order must
            // follow the operation's parameter list. The call blocks until the response arrives,
            // and a SOAP fault surfaces as an exception.
            object[] results = this.Invoke("mdSmsSend", new object[] { sn, pwd, mobile, content, ext, stime, rrid });
            return (string)results[0];
        }

        [SoapDocumentMethod("http://tempuri.org/balance", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/")]
        public string balance(string sn, string pwd)
        {
            object[] results = this.Invoke("balance", new object[] { sn, pwd });
            return (string)results[0];
        }
    }
}
