// Stands in for OpenSmtp.Mail (EmailAddress, MailMessage, SmtpConfig, SmtpSSL): sends through System.Net.Mail with SSL.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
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
        readonly NameValueCollection headers = new NameValueCollection();

        public MailMessage(EmailAddress from, EmailAddress to) { this.from = from; this.to = to; }

        public ArrayList CC { get; } = new ArrayList();
        public string Charset { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string HtmlBody { get; set; }
        public void AddAttachment(string filePath) { attachments.Add(filePath); }
        public void AddCustomHeader(string name, string body) { headers.Add(name, body); }

        internal Net.MailMessage ToMailMessage()
        {
            Encoding enc = Encoding.GetEncoding(Charset);
            Net.MailMessage m = new Net.MailMessage();
            m.From = from.ToMailAddress(enc);
            m.To.Add(to.ToMailAddress(enc));
            foreach (EmailAddress a in CC) m.CC.Add(a.ToMailAddress(enc));
            m.Subject = Subject ?? "";
            m.SubjectEncoding = m.BodyEncoding = m.HeadersEncoding = enc;
            m.Body = Body;
            if (!string.IsNullOrEmpty(HtmlBody))
                m.AlternateViews.Add(Net.AlternateView.CreateAlternateViewFromString(HtmlBody, enc, "text/html"));
            foreach (string f in attachments) m.Attachments.Add(new Net.Attachment(f));
            m.Headers.Add(headers);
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
