// Stands in for Dimac.JMail (Message, Smtp.Send): builds a System.Net.Mail message and sends it with SmtpClient.
using System.Collections.Generic;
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

    public class AddressList
    {
        internal readonly List<Address> Items = new List<Address>();
        public void Add(string email) { Add(email, null); }
        public void Add(string email, string fullName) { Items.Add(new Address { Email = email, FullName = fullName }); }
    }

    public class AttachmentList
    {
        internal readonly List<string> Files = new List<string>();
        public void Add(string fileName) { Files.Add(fileName); }
    }

    public class HeaderList
    {
        internal readonly List<KeyValuePair<string, string>> Items = new List<KeyValuePair<string, string>>();
        public void Add(string name, string value) { Items.Add(new KeyValuePair<string, string>(name, value)); }
    }

    public class Message
    {
        public Message()
        {
            From = new Address();
            To = new AddressList();
            Cc = new AddressList();
            Attachments = new AttachmentList();
            Headers = new HeaderList();
            Charset = Encoding.UTF8;
        }

        public Address From { get; private set; }
        public AddressList To { get; private set; }
        public AddressList Cc { get; private set; }
        public AttachmentList Attachments { get; private set; }
        public HeaderList Headers { get; private set; }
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
            if (!string.IsNullOrEmpty(BodyText))
            {
                m.Body = BodyText;
                if (!string.IsNullOrEmpty(BodyHtml))
                    m.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(BodyHtml, enc, "text/html"));
            }
            else
            {
                m.Body = BodyHtml ?? "";
                m.IsBodyHtml = true;
            }
            foreach (string f in Attachments.Files) m.Attachments.Add(new Attachment(f));
            foreach (var h in Headers.Items) m.Headers.Add(h.Key, h.Value);
            return m;
        }

        static void AddAll(MailAddressCollection to, AddressList from, Encoding enc)
        {
            foreach (Address a in from.Items)
                if (a.FullName == null) to.Add(a.Email); // may hold several comma-separated addresses
                else to.Add(new MailAddress(a.Email, a.FullName, enc));
        }
    }

    public static class Smtp
    {
        /// <summary>Sends the message to host:port, logging in when a user name is given; failures throw.</summary>
        public static void Send(Message message, string host, short port, string domain, SmtpAuthentication authentication, string userName, string password)
        {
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
