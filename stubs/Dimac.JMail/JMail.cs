// Stands in for Dimac.JMail (Message, Smtp.Send): builds a System.Net.Mail message and sends it with SmtpClient.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace Dimac.JMail
{
    public enum Priority { Normal = 3 }

    public enum SmtpAuthentication { Login }

    public class Address
    {
        public string Email { get; set; }
        public string FullName { get; set; }
    }

    public class AddressList : List<Address>
    {
        public void Add(string email) { Add(email, null); }
        public void Add(string email, string fullName) { Add(new Address { Email = email, FullName = fullName }); }
    }

    public class Message
    {
        public Address From { get; } = new Address();
        public AddressList To { get; } = new AddressList();
        public AddressList Cc { get; } = new AddressList();
        public List<string> Attachments { get; } = new List<string>();
        public NameValueCollection Headers { get; } = new NameValueCollection();
        public string Subject { get; set; }
        public string BodyHtml { get; set; }
        public string BodyText { get; set; }
        public Encoding Charset { get; set; }
        public Priority Priority { get; set; }

        internal MailMessage ToMailMessage()
        {
            Encoding enc = Charset;
            MailMessage m = new MailMessage();
            m.From = new MailAddress(From.Email, From.FullName, enc);
            AddAll(m.To, To, enc);
            AddAll(m.CC, Cc, enc);
            m.Subject = Subject ?? "";
            m.SubjectEncoding = m.BodyEncoding = m.HeadersEncoding = enc;
            m.Body = BodyText;
            if (!string.IsNullOrEmpty(BodyHtml))
                m.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(BodyHtml, enc, "text/html"));
            foreach (string f in Attachments) m.Attachments.Add(new Attachment(f));
            m.Headers.Add(Headers);
            return m;
        }

        static void AddAll(MailAddressCollection to, AddressList from, Encoding enc)
        {
            foreach (Address a in from)
                if (a.FullName == null) to.Add(a.Email); // may hold several comma-separated addresses
                else to.Add(new MailAddress(a.Email, a.FullName, enc));
        }
    }

    public static class Smtp
    {
        /// <summary>Sends the message to host:port, logging in when a user name is given; failures throw.</summary>
        public static void Send(Message message, string host, short port, string domain, SmtpAuthentication authentication, string userName, string password)
        {
            // The domain and authentication arguments are not used here; only a non-empty userName
            // decides whether credentials are sent. In the JMail library, the authentication
            // argument chooses how to log in.
            using (MailMessage m = message.ToMailMessage())
            using (SmtpClient c = new SmtpClient(host, port))
            {
                c.DeliveryMethod = SmtpDeliveryMethod.Network;
                if (!string.IsNullOrEmpty(userName)) c.Credentials = new NetworkCredential(userName, password);
                c.Send(m);
            }
        }
    }
}
