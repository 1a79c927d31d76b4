/*
 * Drives ChatBaseBLL through the chat jobs: agents going online and offline, visitors arriving,
 * leaving and coming back, messages both ways, and translation experts correcting messages.
 * ChatBaseBLL keeps the visitor objects it returns: setting a returned visitor's LeaveTime changes
 * what the sweep sees, and a reconnected visitor is the very object GetVisitor returns. A
 * visitor's chat is looked up by its GroupId and saved in TB_ChatHistory, which the tests read
 * back to see messages, agents and translations. Make gives each test its own company key and
 * fresh agents and visitors, so tests can share the store and the chat state.
 */
using System;
using System.Linq;
using CYVATEC.SesameSpell.BLL;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver.Builders;
using Xunit;

namespace CYVATEC.SesameSpell.Tests
{
    /// <summary>J7 online agents, J8 visitors, J9 chat messages, J11 translation experts, and the chat rules.</summary>
    public class ChatTests
    {
        readonly ChatBaseBLL chat = new ChatBaseBLL();

        [Fact]
        public void J7_OnlineAgents_AreListedByCompanyAndStatus_AndRemoved()
        {
            Host.NewRequest();
            string company = Make.Id();
            // The agent's BelongKeys hold the company key, which is what the service list and
            // count are grouped by.
            string id = Make.Agent(company).Id.ToString();

            chat.AddService(id, 0);
            chat.AddService(id, 2);   // already online: only its status changes
            // The second AddService left one entry, listed under status 2 and counted as online.
            Assert.Single(chat.GetServiceListByKey(company, 2));
            Assert.Equal(1, chat.GetServiceCount(company));

            chat.ChangeServiceStatus(id, 1);   // offline agents are not counted
            Assert.Equal(0, chat.GetServiceCount(company));

            // RemoveService drops the entry, so GetService returns null.
            chat.RemoveService(id);
            Assert.Null(chat.GetService(id));
        }

        [Fact]
        public void J8_Visitor_ArrivesWithItsLocation_IsSwept_AndReconnectsOnItsConnection()
        {
            string company = Make.Id();
            // The location comes from the request address Make.Visitor passes to Host.NewRequest,
            // and the stored visitor keeps that address as Ip.
            TB_Visitor v = Make.Visitor(company, "8.8.8.8");
            Assert.Equal("United States", v.Location);
            Assert.Equal("8.8.8.8", new TB_VisitorBLL().GetByCookiesId(v.CookiesId).Ip);
            // Arrival lists the visitor under its company and opens its chat.
            Assert.Contains(v, chat.GetVisitorList(company));
            Assert.NotNull(chat.GetChat(v.GroupId));

            chat.ModifyVisitor(v.ConnectionId, 3);   // disconnected: kept for 15 seconds
            Assert.DoesNotContain(v, chat.GetDisconnectVisitor());
            v.LeaveTime = DateTime.Now.AddSeconds(-16);   // as if it left 16 seconds ago
            // The sweep removes the visitor found disconnected for over 15 seconds and ends its
            // chat.
            chat.RemoveVisitor(chat.GetDisconnectVisitor());
            Assert.Null(chat.GetVisitor(v.CookiesId));
            Assert.Null(chat.GetChat(v.GroupId));

            // Reconnecting on the old connection id brings back the same visitor with Visits 2 and
            // reopens its chat.
            TB_Visitor back = chat.ReconnectVisitor(v.ConnectionId);
            Assert.Equal(2, back.Visits);
            Assert.Same(back, chat.GetVisitor(v.CookiesId));
            Assert.NotNull(chat.GetChat(v.GroupId));
        }

        [Fact]
        public void J9_Messages_GoBothWays_AndAreStoredWithTheChat()
        {
            string company = Make.Id();
            TB_Visitor v = Make.Visitor(company);
            TB_Account agent = Make.Agent(company);
            string agentId = agent.Id.ToString(), avatar;

            Message asked = chat.VisitorSendMessage(v.CookiesId, v.GroupId, "有货吗", null, v.ConnectionId, null);
            Message answered = chat.ServiceSendMessage(agentId, v.GroupId, "Yes", "en", null, v.CookiesId, out avatar, null);

            Assert.Equal(1, v.Status);   // chatting
            // The visitor's message is in its own language, and the agent's reply gets the
            // visitor's language as its target and the agent's UserName as sender.
            Assert.Equal(v.Language, asked.SrcLangCode);
            Assert.Equal(agent.SS.UserName, answered.Sender);
            Assert.Equal(v.Language, answered.TgtLangCode);
            // The chat history lists messages by sender kind and text in order, and AccountIds
            // records the agent who answered.
            TB_ChatHistory stored = new TB_ChatHistoryBLL().GetByID(chat.GetChat(v.GroupId).Id.ToString());
            Assert.Equal(new[] { "visitor:有货吗", "service:Yes" }, stored.Msgs.Select(m => m.Sort + ":" + m.SrcLangTxt));
            Assert.Equal(new[] { agentId }, stored.AccountIds);

            Assert.Null(chat.VisitorSendMessage(Make.Id(), v.GroupId, "在吗", null, Make.Id(), null));   // a visitor nobody knows
            chat.RemoveChat(v.GroupId);
            // After RemoveChat the agent's message returns null.
            Assert.Null(chat.ServiceSendMessage(agentId, v.GroupId, "Still there?", "en", null, v.CookiesId, out avatar, null));   // the chat has ended
        }

        [Fact]
        public void J11_TranslationExpert_IsAssigned_AndCorrectsATranslatedMessage()
        {
            string company = Make.Id();
            TB_Visitor v = Make.Visitor(company);
            string agentId = Make.Agent(company).Id.ToString();
            // An expert with the expert role who writes English and the visitor's language, and is
            // online.
            string peId = Make.Agent(company, Make.PERole, "en", v.Language).Id.ToString();
            chat.AddService(peId, 0);
            chat.ModifyChat(v.GroupId, agentId, true, "en");   // the agent joins, writing English

            // 0 means this expert may join the chat.
            Assert.Equal(0, chat.ExistsPE(peId, v.GroupId));
            chat.AddChatPE(peId, v.GroupId);
            Assert.Contains(chat.GetChat(v.GroupId), chat.GetChatByPE(peId));

            string src = "we ship today " + Make.Id(), machine = "机器 " + Make.Id(), better = "今天发货 " + Make.Id(), avatar;
            // The machine translation passed here is replaced by ModifyMessageTrans with the
            // better one for the visitor's language.
            Message msg = chat.ServiceSendMessage(agentId, v.GroupId, src, "en", machine, v.CookiesId, out avatar, null);
            chat.ModifyMessageTrans(better, v.Language, msg.Id, v.GroupId, company);

            Message stored = new TB_ChatHistoryBLL().GetByID(chat.GetChat(v.GroupId).Id.ToString()).Msgs.Single(m => m.Id == msg.Id);
            Assert.Equal(better, stored.Matrix.Single(m => m.Language == v.Language).Message);
            // An unknown message id writes nothing and returns 0.
            Assert.Equal(0, new TB_ChatHistoryBLL().MonifyMessageTrans(chat.GetChat(v.GroupId).Id.ToString(), better, v.Language, "no-such-message", 0));
            // The correction is also kept in TCaches, and in a Memory record for the company under
            // the English source, not yet approved.
            Assert.Single(new TB_TCachesBLL().FindAsByWhere(Query.EQ("Matrix." + v.Language, better), 0));
            TB_Memory memory = new TB_MemoryBLL().FindAsByWhere(Query.And(Query.EQ("Key", company), Query.EQ("Matrix.en", src)), 0).Single();
            Assert.False(memory.Approve);
            Assert.Equal(better, memory.Matrix[v.Language]);
        }

        [Fact]
        public void ExistsPE_RefusesANonExpert_OneWithoutTheChatsLanguages_AndASecondExpert()
        {
            string company = Make.Id();
            TB_Visitor v = Make.Visitor(company);
            // The chat's language becomes en, so an expert must write en and the visitor's
            // language.
            chat.ModifyChat(v.GroupId, Make.Id(), true, "en");
            string plain = Make.Agent(company, Make.Id(), "en", v.Language).Id.ToString();
            string french = Make.Agent(company, Make.PERole, "en", "fr").Id.ToString();
            string first = Make.Agent(company, Make.PERole, "en", v.Language).Id.ToString();
            string second = Make.Agent(company, Make.PERole, "en", v.Language).Id.ToString();
            foreach (string id in new[] { plain, french, first, second })
                chat.AddService(id, 0);

            // 1 for an agent without the expert role, 2 for an expert without the visitor's
            // language, 3 once another expert is in the chat.
            Assert.Equal(1, chat.ExistsPE(plain, v.GroupId));
            Assert.Equal(2, chat.ExistsPE(french, v.GroupId));
            chat.AddChatPE(first, v.GroupId);
            Assert.Equal(3, chat.ExistsPE(second, v.GroupId));
        }

        [Fact]
        public void ModifyChat_JoinAndLeave_KeepEachAgentWithItsLanguage()
        {
            TB_Visitor v = Make.Visitor(Make.Id());
            string a = Make.Id(), b = Make.Id();

            // ModifyChat returns 0 for a chat that does not exist.
            Assert.Equal(0, chat.ModifyChat(Make.Id(), a, true, "en"));   // no such chat
            chat.ModifyChat(v.GroupId, a, true, "en");
            chat.ModifyChat(v.GroupId, b, true, "fr");
            chat.ModifyChat(v.GroupId, a, true, "de");   // already in the chat
            // Leaving takes the agent out together with its language, so CurrentAgent and Language
            // stay side by side: only b and fr remain.
            chat.ModifyChat(v.GroupId, a, false, null);

            TB_ChatHistory c = chat.GetChat(v.GroupId);
            Assert.Equal(new[] { b }, c.CurrentAgent);
            Assert.Equal(new[] { "fr" }, c.Language);
        }
    }

    /// <summary>Agents and visitors as the jobs find them, with unique values so tests don't meet.</summary>
    static class Make
    {
        /// <summary>
        /// ExistsPE treats an agent with this role id as a translation expert; any other role gives
        /// 1.
        /// </summary>
        public const string PERole = "523e93ccc5359b076c737dd5";

        /// <summary>
        /// A new GUID in its 32-digit form with no dashes.
        /// </summary>
        public static string Id() { return Guid.NewGuid().ToString("N"); }

        /// <summary>An agent account of a company, with one role and the languages it writes.</summary>
        public static TB_Account Agent(string company, string role = null, params string[] languages)
        {
            // These agents have no password; their BelongKeys hold the company key, RoleIds the
            // given role or a random id, and Config.Language the languages they write.
            return new TB_AccountBLL().Create(new TB_Account
            {
                Email = Id() + "@agents.test",
                SS = new SSInfo
                {
                    Key = Id(), BelongKeys = new[] { company }, UserName = "agent " + Id(),
                    AccountInfo = new AccountInfo { RoleIds = new[] { role ?? Id() } },
                    Config = new Config { Language = languages }
                }
            });
        }

        /// <summary>A visitor arriving on a company's site through a new request from this address.</summary>
        public static TB_Visitor Visitor(string company, string ip = "127.0.0.1")
        {
            // The new request carries the address the visitor's Location and Ip are taken from;
            // cookie and URL are fresh, so each call makes a new visitor.
            Host.NewRequest(ip);
            var page = new VisitorParams { account = company, cookie = Id(), url = "http://shop.test/" + Id(), title = "Shop" };
            return new ChatBaseBLL().AddVisitor(page, Id());
        }
    }
}
