/*
 * Tests the mail sender against an in-process SMTP server on loopback that writes every line it
 * receives into a transcript. Each test builds a server, with a certificate when TLS is asked for,
 * and accepts any server certificate for the duration of the send. It calls Tools.SendMail with
 * the server's port, then stops the server and asserts on the transcript. The transcript holds
 * client commands, the decoded AUTH LOGIN credentials, the message lines, a marker after the TLS
 * handshake and any exception. Both tests run once without STARTTLS and once with it.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using BraraTia.zkCRM;
using Xunit;

namespace Tests
{
	public class MailTests
	{
		// A one-connection SMTP server on 127.0.0.1: EHLO, STARTTLS (given a certificate), AUTH LOGIN, MAIL, RCPT, DATA, QUIT.
		class SmtpServer
		{
			TcpListener listener;
			X509Certificate2 cert;
			Thread thread;
			public int Port;
			/// <summary>
			/// Only the server thread writes Seen, and Stop reads it after Join, so the caller gets
			/// the full transcript once the session has ended.
			/// </summary>
			public string Seen = "";

			public SmtpServer(X509Certificate2 cert)
			{
				this.cert = cert;
				// a port below 32768: the program hands the port on as a short
				for (Port = 2525; ; Port++)
					try
					{
						listener = new TcpListener(IPAddress.Loopback, Port);
						listener.Start();
						break;
					}
					catch (SocketException) { }
				// IsBackground stops a server thread that never gets a connection from keeping the
				// test process alive.
				thread = new Thread(Serve) { IsBackground = true };
				thread.Start();
			}

			public string Stop()
			{
				// Waits up to 10 seconds for the session to end by QUIT, by end of stream or by an
				// error before the listener is closed.
				thread.Join(10000);
				listener.Stop();
				return Seen;
			}

			void Serve()
			{
				try
				{
					// Only one client is ever accepted, so each SmtpServer serves exactly one
					// SendMail call.
					using (TcpClient c = listener.AcceptTcpClient())
					{
						Stream s = c.GetStream();
						StreamReader r = new StreamReader(s);
						// reply writes to whatever s is at the time, so after STARTTLS it writes
						// through the SslStream; a text with embedded CRLFs sends a multiline
						// response.
						Action<string> reply = t => { byte[] b = Encoding.ASCII.GetBytes(t + "\r\n"); s.Write(b, 0, b.Length); s.Flush(); };
						reply("220 test");
						string line;
						while ((line = r.ReadLine()) != null)
						{
							// Each command is recorded before it is handled, so a TLS session
							// shows STARTTLS, then (TLS), then the second EHLO, which is the
							// sequence the first test looks for.
							Seen += line + "\n";
							// Only the first space-separated word is compared, case-insensitively,
							// so MAIL FROM and RCPT TO get the generic 250 reply.
							string cmd = line.Split(' ')[0].ToUpperInvariant();
							if (cmd == "EHLO")
								reply("250-localhost\r\n" + (cert != null && !(s is SslStream) ? "250-STARTTLS\r\n" : "") + "250 AUTH LOGIN");
							else if (cmd == "STARTTLS")
							{
								reply("220 go ahead");
								SslStream ssl = new SslStream(s);
								// Authenticates as a server with no client certificate and no
								// revocation check, allowing TLS 1.0 to 1.2.
								ssl.AuthenticateAsServer(cert, false, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, false);
								s = ssl;
								// The reader is rebuilt over the SslStream so that later lines are
								// read decrypted.
								r = new StreamReader(s);
								Seen += "(TLS)\n";
							}
							else if (line == "AUTH LOGIN")
							{
								reply("334 VXNlcm5hbWU6");
								// The client's base64 answers are decoded as UTF-8 and appended,
								// so the user and the password appear on the lines right after
								// AUTH LOGIN.
								Seen += Encoding.UTF8.GetString(Convert.FromBase64String(r.ReadLine())) + "\n";
								reply("334 UGFzc3dvcmQ6");
								Seen += Encoding.UTF8.GetString(Convert.FromBase64String(r.ReadLine())) + "\n";
								reply("235 ok");
							}
							else if (cmd == "DATA")
							{
								// Lines up to the lone dot are recorded as message content; the
								// dot itself is not recorded.
								reply("354 go ahead");
								while ((line = r.ReadLine()) != ".") Seen += line + "\n";
								reply("250 queued");
							}
							else if (cmd == "QUIT")
							{
								reply("221 bye");
								break;
							}
							else
								reply("250 ok");
						}
					}
				}
				catch (Exception e)
				{
					// Any failure, such as a failed handshake, goes into the transcript with a
					// leading ! instead of ending the thread, so the tests can see it.
					Seen += "!" + e + "\n";
				}
			}
		}

		// A self-signed certificate for CN=127.0.0.1 with its key (PKCS#12, no password).
		const string Pfx = "MIIGAQIBAzCCBccGCSqGSIb3DQEHAaCCBbgEggW0MIIFsDCCAq8GCSqGSIb3DQEHBqCCAqAwggKcAgEAMIIClQYJKoZIhvcNAQcBMBwGCiqGSIb3DQEMAQMwDgQI9sh7WiolS6kCAggAgIICaGUUgmx7XP05OVICyqoAk5HwoA2pmTixv1V8v9TEX/tFb3wTYjXfNpmF/rTO8mIBgdR72aV2clkeooU1k7pckxaw6mIsLjZnBykhPtQqH5n0uCl2O+g0RabbbKoTjf+zpEXxtv38n2vg3WVO3NMo/ptYYhKRyhu45dRovTTUm1sbWWgKweUx9elSsJzg3H7XkUg8CoZqP72hu80hvEIT9PGfO9IbAVreS2hpIt+caWEPUPqwTjr8WqZDAUhZwhoR7CUpq2ORv72dQU04R2axqNWva3r/2oZdh53laj4SCqofvgKEA/+eHF9W3X+QlZnlUAY4jslFocPD53/c1mnxq+KnXqvw5YuuUdPyhBG15zVOegskmcU4yjFdZzoSYm5HOP4socQ/dLYnQQ/Xz874x7NaNHmzVRj2orBwRQ+w+lbj19guQ/jBUDOgOclvrUW8ZePpTVxMioipqRWxUkpkJz9Qq5TB49FkjL2DPwx+8HHh0TI9aGOJczRerJ1VXBQufusNQuTyKuQZcHo/YqVheK1q32Mo0jvS+JurM+LttoDk9kxRWPwqDIOZWmmqVUdVpq+YgoLRYtsBtVVFhvvSqexpIS61bjccUm0Es0R8xv9vMJeZZoQGCl/DWuURd1tz9TgtUBfy2ppbO2mVeshV0jnEcPu67RM0i2BI1DPQjIPqzO4FtUbzmrJhvCD2xatIf/xv/Oj2OaljUb8UMxNJIMTGpYM9J28Sjl3xeXkIusH5GvM4xKR49JvAUheaiQ30l9O9RsvfpzBxnsertESF9Ssq5BM8pud7pAjDtjIUtaO/f/XsdCqQoZswggL5BgkqhkiG9w0BBwGgggLqBIIC5jCCAuIwggLeBgsqhkiG9w0BDAoBAqCCAqYwggKiMBwGCiqGSIb3DQEMAQMwDgQIQJIGRbbHVLQCAggABIICgNUK76JbRafddhdovs1dlRy+7Z6roS05iu6lViftyubuMRpWo9d4hBekqcT0RDT3hx011268o8JJ1w07IqMPr5D+t7xjqia10OCTeI9UEsrHj/2QwJ6IkLblljyl18m6V0jeq67O/kFrwzHS5t7GGvg1LNLS6f/kjvKyLVpy7GSPUnb8L1Hnr/hvDgaWrmsbMLUXhKcc4O19pue3kSyq+X+ymkt9KhJIBfP/wrm2T9yzPVrs32jX88GLolplt0Ei0NqowSP0uvXswSoNZiLgKVFVvU2UHppXQ/fc4o66ZVeVIAf+yMZhxRb0/1Lhp/3jcomHCOkzJ17GMUH0YSEXWKGNNivSBmdvkkLhN9YNua2NzRhq4ngmMT35HWJ0YQ3fT8GxnKiuDeE0tMnbc7LD9YLTGrjzsR5zAOnQM5n/RhDbmBWK5Q114SWvYGHZ7ocloWABmU7FK0Iv1kiHrsK6c/7BCaLjMDuSJbpYlKBh5YWfRzwF9/Typwyn4VIhJxSCuveFaKYf9HhYh8nqWqREPAA1HM8bF86O3NfzYbC/l7QlCfbEUDy42JKbcPXTmRxhjUcnDbEOEkB6151lgUJj31i1HDn+Mlj8UYZhX8QaBRAyZ9nbZyCZlIan9quB9WFKwkqunoaelfERAM4Vq/CDU5M2ULAEMMJQ3k5yetJHOMnUYWv+y+1TxbLqec7JpGoqJMzr6KHWVCqmgQUK3eyJXFWCCGOwTFc0MZGhrejMQw1o9TG+BXzxf6m3hNmjwT/KaO/UPH3ffkwTxrYV2J/n0dXiDE0s5CRrzV7qpfT/uDtuTeOW6S3IcudFDd5S30dMFfTUybXRnx6b96akHHW9rUMxJTAjBgkqhkiG9w0BCRUxFgQUlotlaOy5QkxqRhN2fwlhm/X0CKUwMTAhMAkGBSsOAwIaBQAEFIlM/2h2wtKrPftBip0oO8xGJ0enBAi2KkZg4MzchAICCAA=";

		/// <summary>
		/// Runs one send against a fresh server with fixed credentials, returns SendMail's result
		/// and hands the transcript out through seen.
		/// </summary>
		static MailResult Send(Mail mail, bool ssl, out string seen)
		{
			// A certificate is loaded only for ssl; without one, the EHLO reply never offers
			// STARTTLS.
			SmtpServer server = new SmtpServer(ssl ? new X509Certificate2(Convert.FromBase64String(Pfx), "") : null);
			// the certificate is self-signed
			ServicePointManager.ServerCertificateValidationCallback = (a, b, c, d) => true;
			try
			{
				return Tools.SendMail(mail, "127.0.0.1", "user", "secret", server.Port, ssl);
			}
			finally
			{
				// The finally restores the process-wide callback and stops the server even if
				// SendMail throws, so later code does not keep accepting every certificate.
				ServicePointManager.ServerCertificateValidationCallback = null;
				seen = server.Stop();
			}
		}

		[Fact]
		public void SendsWithoutAndWithSsl()
		{
			foreach (bool ssl in new[] { false, true })
			{
				// Notification is not set here, yet the transcript is still expected to carry a
				// read-receipt header naming From.
				Mail mail = new Mail { From = "me@test.local", FromName = "Me", To = "you@test.local", Subject = "Hi", Body = "Hello body" };
				string seen;
				MailResult r = Send(mail, ssl, out seen);
				Assert.True(r.Result, r.Message);
				Assert.Equal("", r.Message);
				// With ssl, the transcript must show STARTTLS, the TLS marker and a second EHLO in
				// that order; without ssl, that sequence must be absent.
				Assert.Equal(ssl, seen.Contains("STARTTLS\n(TLS)\nEHLO"));
				// The decoded credentials must come right after AUTH LOGIN and before MAIL FROM,
				// so authentication happens before the envelope.
				Assert.Contains("AUTH LOGIN\nuser\nsecret\nMAIL FROM:<me@test.local>\nRCPT TO:<you@test.local>\nDATA\n", seen);
				Assert.Contains("Subject: Hi\n", seen);
				Assert.Contains("Disposition-Notification-To: me@test.local\n", seen);
				Assert.Contains("\nHello body\n", seen);
				// QUIT must be the last recorded line, so no error was appended after the session.
				Assert.EndsWith("QUIT\n", seen);
			}
		}

		// Copies go to each non-empty address of CC (split at ';'), files to each name of AttachmentFile (split at '*'); no
		// read receipt without Notification; a refused connection gives Result false and the error's message.
		[Fact]
		public void CopiesAttachmentsReceiptAndRefusal()
		{
			// A unique temp folder holds the two attachment files; the finally removes it even
			// when an assertion fails.
			string folder = Path.Combine(Path.GetTempPath(), "mail-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "a.txt"), "A");
			File.WriteAllText(Path.Combine(folder, "b.txt"), "B");
			try
			{
				foreach (bool ssl in new[] { false, true })
				{
					// CC has an empty entry between two semicolons and a trailing semicolon; only
					// c1 and c2 are expected as extra recipients, in that order, after the To
					// address.
					Mail mail = new Mail { From = "me@test.local", To = "you@test.local", CC = "c1@test.local;;c2@test.local;", Notification = false,
						AttachmentFile = Path.Combine(folder, "a.txt") + "*" + Path.Combine(folder, "b.txt") };
					string seen;
					Assert.True(Send(mail, ssl, out seen).Result);
					Assert.Contains("RCPT TO:<you@test.local>\nRCPT TO:<c1@test.local>\nRCPT TO:<c2@test.local>\nDATA\n", seen);
					Assert.DoesNotContain("Disposition-Notification-To", seen);
					// Only the bare file name, without its folder, is expected in the MIME name
					// parameter.
					Assert.Contains("name=a.txt", seen);
					Assert.Contains("name=b.txt", seen);

					// Port 1 on loopback is expected to refuse the connection; SendMail must
					// report this as Result false with a non-empty message rather than throw.
					MailResult refused = Tools.SendMail(mail, "127.0.0.1", "user", "secret", 1, ssl);
					Assert.False(refused.Result);
					Assert.NotEqual("", refused.Message);
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}
}
