/*
 * Drives the mail-sending jobs against a local aiosmtpd started by Host.StartSmtp and reads back
 * what it stored. Each test sends inside a using block, so the server is stopped afterwards, and
 * then parses the single stored mail with Mail. Mail unfolds the headers, decodes encoded-word
 * subjects, and decodes a base64 or quoted-printable body. The activation test builds a pool of
 * two senders for one domain, one of them on a port nothing listens on, to check that the failing
 * sender is flagged and the other one is used. Sender and ClosedPort build those pool entries.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using CYVATEC.SesameSpell.BLL;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.Library;
using MongoDB.Driver.Builders;
using Xunit;

namespace CYVATEC.SesameSpell.Tests
{
    /// <summary>The jobs that send mail (J3 activation and reset, J14 transcript, J15 left message), each to aiosmtpd.</summary>
    public class MailTests
    {
        [Fact]
        public void J3_ActivationMail_ComesFromTheDomainsSender_AndMovesOnWhenOneFails()
        {
            Host.NewRequest();
            // The user's address is on a fresh domain, and both senders below carry that domain as
            // mailtype.
            string domain = Make.Id() + ".test", user = "li@" + domain, name = "li" + Make.Id();
            var pool = new TB_MailClassBLL();
            // The pool is read newest first, so the sender on the closed port is tried first.
            TB_MailClass good = pool.Create(Sender(domain, 2525));
            // ClosedPort gives a port with no listener, so sending through broken fails.
            TB_MailClass broken = pool.Create(Sender(domain, ClosedPort()));

            using (var smtp = Host.StartSmtp())
            {
                new TB_AccountBLL().SendActiveMail(name, user, "123456");
                // Single also checks that exactly one mail arrived.
                Mail mail = new Mail(smtp.Mails().Single());
                Assert.Equal(user, mail.To);
                // Contains rather than Equal, so a From header that holds more than the bare
                // address still passes.
                Assert.Contains(good.mailaddr, mail.From);
                Assert.Equal("激活邮件", mail.Subject);
                // The verify link carries the address and the user name encrypted with
                // Security.DESEncrypt, with the code in plain text.
                Assert.Contains(GlobalConfigManage.RootDomain + "Login?action=verify&email=" + Security.DESEncrypt(user)
                    + "&userName=" + Security.DESEncrypt(name) + "&code=123456&activeType=agents", mail.Body);
            }
            // After the failed attempt, broken is flagged IsFail and good's sendCount is 1.
            Assert.True(pool.GetByID(broken.Id.ToString()).IsFail);
            Assert.Equal(1, pool.GetByID(good.Id.ToString()).sendCount);
        }

        [Fact]
        public void J3_ResetMail_CarriesTheEncryptedAddress()
        {
            Host.NewRequest();
            string user = Make.Id() + "@agents.test";
            using (var smtp = Host.StartSmtp())
            {
                new TB_AccountBLL().SendResetPwdEmal(user);
                Mail mail = new Mail(smtp.Mails().Single());
                Assert.Equal(user, mail.To);
                Assert.Equal("密码重置", mail.Subject);
                // The k value is not known here, so it is matched as any run of characters up to
                // the next ampersand. The encrypted address must be followed by a closing quote.
                Assert.Matches(Regex.Escape(GlobalConfigManage.RootDomain + "Login?action=resetpwd&k=") + "[^&]+" + Regex.Escape("&email=" + Security.DESEncrypt(user) + "'"), mail.Body);
            }
        }

        [Fact]
        public void J14_Transcript_IsMailedWithEachMessageAndItsTranslation()
        {
            string company = Make.Id(), avatar;
            TB_Visitor v = Make.Visitor(company);
            TB_Account agent = Make.Agent(company);
            string visitorName = v.Visitor;
            var chat = new ChatBaseBLL();
            // Two visitor messages and one agent reply, given with a translation, build the
            // history that the transcript is made from.
            chat.VisitorSendMessage(v.CookiesId, v.GroupId, "我想退货", null, v.ConnectionId, null);
            chat.VisitorSendMessage(v.CookiesId, v.GroupId, "<b>急</b><br />谢谢", null, v.ConnectionId, null);
            chat.ServiceSendMessage(agent.Id.ToString(), v.GroupId, "Sure", "en", "好的", v.CookiesId, out avatar, null);

            using (var smtp = Host.StartSmtp())
            {
                // SendChatHistoryByMail also stores Li as the visitor's name, as checked after the
                // mail.
                Assert.True(chat.SendChatHistoryByMail("Li", v.CookiesId, "li@visitor.test"));
                Mail mail = new Mail(smtp.Mails().Single());
                Assert.Equal("li@visitor.test", mail.To);
                Assert.Equal("Li的对话记录", mail.Subject);
                // Each transcript line is the closing bracket, the sender's name, a colon, the
                // text and then a space.
                Assert.Contains("] " + visitorName + ":我想退货 ", mail.Body);
                // The b tags come out escaped, while the br tag is kept as markup.
                Assert.Contains(":&lt;b&gt;急&lt;/b&gt;<br />谢谢 ", mail.Body);   // the visitor's text, not markup
                // The agent's line shows its text followed by the translation in parentheses.
                Assert.Contains("] " + agent.SS.UserName + ":Sure (好的)", mail.Body);
            }
            Assert.Equal("Li", new TB_VisitorBLL().GetByCookiesId(v.CookiesId).Visitor);
        }

        [Fact]
        public void J15_LeftMessage_IsTranslatedAndCached_AndTheAgentIsMailed()
        {
            // The hub has to be running because Translation asks it for the English text.
            Host.StartHub();
            Host.NewRequest();
            string company = Make.Id(), text = "请回电 " + Make.Id(), agentMail = Make.Id() + "@agents.test";
            var leave = new TB_LeaveMsgBLL();
            TB_LeaveMsg msg = leave.Create(new TB_LeaveMsg { Name = "Li", Email = "li@visitor.test", Msg = text, AppKey = company, Language = "zh-CN" });

            // The hub's answer is the text prefixed with the target code in brackets, and
            // Translation returns it as is.
            Assert.Equal("[en] " + text, leave.Translation(msg, "en"));
            // The translation is cached under the message's AppKey, with the source text at
            // Matrix.zh-CN.
            Assert.Single(new TB_TCachesBLL().FindAsByWhere(Query.And(Query.EQ("Key", company), Query.EQ("Matrix.zh-CN", text)), 0));
            using (var smtp = Host.StartSmtp())
            {
                leave.SendLeaveMessageEmal(agentMail);
                Mail mail = new Mail(smtp.Mails().Single());
                Assert.Equal(agentMail, mail.To);
                Assert.Equal("留言提醒邮件", mail.Subject);
                // The mail links to the login page under the configured root domain.
                Assert.Contains("href='" + GlobalConfigManage.RootDomain + "Login'", mail.Body);
            }
        }

        static TB_MailClass Sender(string domain, int port)
        {
            return new TB_MailClass { mailaddr = Make.Id() + "@sender.test", mailhost = "127.0.0.1", Port = port, mailtype = domain, totalCount = 100 };
        }

        static int ClosedPort()
        {
            // Binding to port 0 lets the system pick a free port, and stopping the listener at
            // once leaves that port with nothing listening, so a connection to it is refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>A mail as aiosmtpd stored it: recipient, sender, decoded subject and body.</summary>
    sealed class Mail
    {
        public readonly string To, From, Subject, Body;

        public Mail(string raw)
        {
            // The code expects bare newline line ends: the first blank line splits the head from
            // the body.
            int end = raw.IndexOf("\n\n");
            // Folded header lines, a newline followed by spaces or tabs, are joined into one line
            // with a single space before any header is looked up.
            string head = Regex.Replace(raw.Substring(0, end), @"\n[ \t]+", " "), body = raw.Substring(end + 2);
            To = Header(head, "To");
            From = Header(head, "From");
            // Each RFC 2047 encoded word in the subject is decoded as base64 for B, or as
            // quoted-printable with underscores read as spaces for Q. Whitespace after each word
            // is dropped, so adjacent words join.
            Subject = Regex.Replace(Header(head, "Subject"), @"=\?utf-8\?([BQ])\?([^?]*)\?=\s*", m => Encoding.UTF8.GetString(
                m.Groups[1].Value == "B" ? Convert.FromBase64String(m.Groups[2].Value) : QuotedPrintable(m.Groups[2].Value.Replace('_', ' '))), RegexOptions.IgnoreCase);
            // A base64 body has its newlines removed before decoding. Any other body is read as
            // quoted-printable, with the soft line breaks (= at a line end) removed first.
            Body = Header(head, "Content-Transfer-Encoding") == "base64"
                ? Encoding.UTF8.GetString(Convert.FromBase64String(body.Replace("\n", "")))
                : Encoding.UTF8.GetString(QuotedPrintable(Regex.Replace(body, "=\n", "")));
        }

        static string Header(string head, string name)
        {
            // Multiline makes ^ and $ match at each line, so the first header of that name is
            // found. A missing header gives an empty string.
            Match m = Regex.Match(head, "^" + name + ": (.*)$", RegexOptions.Multiline);
            return m.Success ? m.Groups[1].Value.Trim() : "";
        }

        static byte[] QuotedPrintable(string text)
        {
            // The capturing group in Split keeps each =XX token as its own part. A three-character
            // part starting with = becomes that one byte, and all other text is encoded as UTF-8;
            // "=E4=BD" yields the bytes 0xE4 and 0xBD. Only upper-case hex is matched.
            return Regex.Split(text, "(=[0-9A-F]{2})").SelectMany(part => part.Length == 3 && part[0] == '='
                ? new[] { Convert.ToByte(part.Substring(1), 16) } : Encoding.UTF8.GetBytes(part)).ToArray();
        }
    }
}
