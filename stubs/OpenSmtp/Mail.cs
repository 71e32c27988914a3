// Stands in for OpenSmtp.Mail (EmailAddress, MailMessage, SmtpConfig, SmtpSSL): sends through System.Net.Mail with SSL.
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Net = System.Net.Mail;

namespace OpenSmtp.Mail
{
    public class EmailAddress
    {
        public EmailAddress(string address) : this(address, null) { }
        public EmailAddress(string address, string name) { this.address = address; this.name = name; }
        readonly string address, name;

        internal Net.MailAddress ToMailAddress(Encoding enc) { return new Net.MailAddress(address, name, enc); }
    }

    public static class SmtpConfig
    {
        public static bool VerifyAddresses { get; set; }
    }

    public class MailMessage
    {
        readonly EmailAddress from, to;
        readonly List<string> attachments = new List<string>();
        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        public MailMessage(EmailAddress from, EmailAddress to)
        {
            this.from = from;
            this.to = to;
            CC = new ArrayList();
            Charset = "utf-8";
        }

        public ArrayList CC { get; private set; }
        public string Charset { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string HtmlBody { get; set; }
        public void AddAttachment(string filePath) { attachments.Add(filePath); }
        public void AddCustomHeader(string name, string body) { headers.Add(new KeyValuePair<string, string>(name, body)); }

        internal Net.MailMessage ToMailMessage()
        {
            Encoding enc = Encoding.GetEncoding(Charset);
            Net.MailMessage m = new Net.MailMessage();
            m.From = from.ToMailAddress(enc);
            m.To.Add(to.ToMailAddress(enc));
            foreach (EmailAddress a in CC) m.CC.Add(a.ToMailAddress(enc));
            m.Subject = Subject ?? "";
            m.SubjectEncoding = m.BodyEncoding = m.HeadersEncoding = enc;
            if (!string.IsNullOrEmpty(Body))
            {
                m.Body = Body;
                if (!string.IsNullOrEmpty(HtmlBody))
                    m.AlternateViews.Add(Net.AlternateView.CreateAlternateViewFromString(HtmlBody, enc, "text/html"));
            }
            else
            {
                m.Body = HtmlBody ?? "";
                m.IsBodyHtml = true;
            }
            foreach (string f in attachments) m.Attachments.Add(new Net.Attachment(f));
            foreach (var h in headers) m.Headers.Add(h.Key, h.Value);
            return m;
        }
    }

    public class SmtpSSL
    {
        readonly string host;
        readonly int port;

        public SmtpSSL(string host, int port) { this.host = host; this.port = port; }
        public string Username { get; set; }
        public string Password { get; set; }

        /// <summary>Sends over an SSL/TLS (STARTTLS) session with login; failures throw.</summary>
        public void SendMail(MailMessage message)
        {
            using (Net.MailMessage m = message.ToMailMessage())
            using (Net.SmtpClient c = new Net.SmtpClient(host, port))
            {
                c.EnableSsl = true;
                c.DeliveryMethod = Net.SmtpDeliveryMethod.Network;
                if (!string.IsNullOrEmpty(Username)) c.Credentials = new NetworkCredential(Username, Password);
                c.Send(m);
            }
        }
    }
}
