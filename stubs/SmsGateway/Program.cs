// Stand-in for the SMS gateway web service, which cannot be had here: a small SOAP server on
// 127.0.0.1 that answers mdSmsSend and balance for one account, keeps its balance and logs what it sent.
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace SmsGateway
{
    class Program
    {
        const string Ns = "http://tempuri.org/";
        static string account = ConfigurationManager.AppSettings["Account"];
        static string password = ConfigurationManager.AppSettings["Password"];
        static string balanceFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["BalanceFile"]);
        static string logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["LogFile"]);

        static void Main()
        {
            string prefix = "http://127.0.0.1:" + ConfigurationManager.AppSettings["Port"] + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("SMS gateway stand-in listening on " + prefix);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                try
                {
                    Answer(ctx);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    ctx.Response.StatusCode = 500;
                }
                ctx.Response.Close();
            }
        }

        static void Answer(HttpListenerContext ctx)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(ctx.Request.InputStream);
            XmlNode body = doc.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")[0];
            XmlElement call = (XmlElement)body.SelectSingleNode("*");
            string result;
            if (call.LocalName == "mdSmsSend")
                result = Send(Arg(call, "sn"), Arg(call, "pwd"), Arg(call, "mobile"), Arg(call, "content"));
            else if (call.LocalName == "balance")
                result = CheckAccount(Arg(call, "sn"), Arg(call, "pwd")) ? GetBalance().ToString() : "-2";
            else
                throw new Exception("Unknown call " + call.LocalName);

            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<{0}Response xmlns=\"" + Ns + "\"><{0}Result>{1}</{0}Result></{0}Response></soap:Body></soap:Envelope>";
            byte[] bytes = Encoding.UTF8.GetBytes(string.Format(xml, call.LocalName, result));
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        // Returns the message id (starting with the year) or a negative error code:
        // -2 wrong account or password, -3 no mobile number or no content, -4 balance too low.
        static string Send(string sn, string pwd, string mobile, string content)
        {
            if (!CheckAccount(sn, pwd))
                return "-2";
            string[] mobiles = mobile.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (mobiles.Length == 0 || content == "")
                return "-3";
            int balance = GetBalance();
            if (balance < mobiles.Length)
                return "-4";
            File.WriteAllText(balanceFile, (balance - mobiles.Length).ToString());
            string id = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            File.AppendAllText(logFile, id + "\t" + string.Join(",", mobiles) + "\t" + content.Replace("\r", "").Replace("\n", " ") + Environment.NewLine, Encoding.UTF8);
            Console.WriteLine("sent " + id + " to " + mobiles.Length + " number(s)");
            return id;
        }

        static bool CheckAccount(string sn, string pwd)
        {
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(account + password));
            return sn == account && pwd == BitConverter.ToString(hash).Replace("-", "");
        }

        static int GetBalance()
        {
            if (!File.Exists(balanceFile))
                File.WriteAllText(balanceFile, ConfigurationManager.AppSettings["Balance"]);
            return int.Parse(File.ReadAllText(balanceFile).Trim());
        }

        static string Arg(XmlElement call, string name)
        {
            XmlElement e = call[name, Ns];
            return e == null ? "" : e.InnerText;
        }
    }
}
