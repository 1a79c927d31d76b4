/*
 * Checks where a translated chat message comes from and the edits to the stores behind it. The
 * sources are phrases, approved memory, the hub and the translation cache; the tests also cover
 * the engine cache in its own database, the phrase library, the knowledge base and common URLs.
 * Ask sends a visitor message through ChatBaseBLL and asks for English. English reads back the en
 * entry of the result as its source label and text, so each assertion checks both where a
 * translation came from and what it says. Tests that stop the hub start it again before they end.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using CYVATEC.SesameSpell.BLL;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Bson;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using Xunit;

namespace CYVATEC.SesameSpell.Tests
{
    /// <summary>J10 translation, J12 memory and cache edits, J13 phrase library, and their rules.</summary>
    public class TranslationTests
    {
        readonly ChatBaseBLL chat = new ChatBaseBLL();
        /// <summary>
        /// Each test sets this with Make.Visitor before calling Ask, which reads it.
        /// </summary>
        TB_Visitor visitor;

        /// <summary>The visitor asks in its own language; the agent reads English.</summary>
        Message Ask(string text)
        {
            Message msg = chat.VisitorSendMessage(visitor.CookiesId, visitor.GroupId, text, null, visitor.ConnectionId, null);
            // The target is English, so the result's Matrix holds the en entry that English reads.
            msg.TgtLangCode = "en";
            return chat.Translation(msg);
        }

        /// <summary>"where it came from: the English text".</summary>
        static string English(Message msg)
        {
            // Single throws if the message has no en entry or more than one.
            MseesageMatrix en = msg.Matrix.Single(m => m.Language == "en");
            return en.WhereTrans + ": " + en.Message;
        }

        static Dictionary<string, TSeg> Phrase(string lang, string text, string english, params AnswerItem[] answers)
        {
            // The matrix holds the text and its answers under lang, and the English text without
            // answers under en.
            return new Dictionary<string, TSeg> { { lang, new TSeg { Txt = text, Answer = answers.ToList() } }, { "en", new TSeg { Txt = english } } };
        }

        [Fact]
        public void J10_Translation_ComesFromPhrases_Memory_TheHub_ThenTheCache()
        {
            Host.StartHub();
            visitor = Make.Visitor(Make.Id());
            string lang = visitor.Language, phrase = "谢谢 " + Make.Id(), remembered = "再见 " + Make.Id(), fresh = "Hello " + Make.Id();
            new TB_ExpressionBLL().Create(new TB_Expression { IsInner = true, Matrix = Phrase(lang, phrase, "Thanks") });
            new TB_MemoryBLL().Create(new TB_Memory { Approve = true, Matrix = new Dictionary<string, string> { { lang, remembered }, { "en", "Bye" } } });

            // The phrase and the approved memory entry are each found for their own text and
            // labelled with their source.
            Assert.Equal("Expression: Thanks", English(Ask(phrase)));
            Assert.Equal("Memory: Bye", English(Ask(remembered)));
            // fresh is in no phrase and no memory entry, so the first Ask goes to the hub,
            // labelled WCF, and the repeat Ask is answered from the cache.
            Message first = Ask(fresh);
            // The text goes to the hub, and into the cache, as it was written.
            Assert.Equal("WCF: [en] " + fresh, English(first));
            Assert.Single(new TB_TCachesBLL().FindAsByWhere(Query.EQ("Matrix." + lang, fresh), 0));
            Assert.Equal("Caches: [en] " + fresh, English(Ask(fresh)));

            // The translation kept in the chat history has the same label and text as the one
            // returned.
            Message stored = new TB_ChatHistoryBLL().GetByID(chat.GetChat(visitor.GroupId).Id.ToString()).Msgs.Single(m => m.Id == first.Id);
            Assert.Equal("WCF: [en] " + fresh, English(stored));
        }

        [Fact]
        public void Translation_TakesPhraseBeforeMemoryBeforeCache_AndNoOtherCompanysDraft()
        {
            visitor = Make.Visitor(Make.Id());
            string lang = visitor.Language, all = "早上好 " + Make.Id(), noPhrase = "午安 " + Make.Id(), draft = "晚安 " + Make.Id();
            new TB_ExpressionBLL().Create(new TB_Expression { IsInner = true, Matrix = Phrase(lang, all, "Phrase") });
            var memory = new TB_MemoryBLL();
            var caches = new TB_TCachesBLL();
            foreach (string text in new[] { all, noPhrase })
                memory.Create(new TB_Memory { Approve = true, Matrix = new Dictionary<string, string> { { lang, text }, { "en", "Memory" } } });
            // The draft is unapproved and stored under another key.
            memory.Create(new TB_Memory { Approve = false, Key = Make.Id(), Matrix = new Dictionary<string, string> { { lang, draft }, { "en", "Draft" } } });
            // all has a phrase, a memory entry and a cache entry. noPhrase has a memory entry and
            // a cache entry. draft has only the draft memory entry and a cache entry.
            foreach (string text in new[] { all, noPhrase, draft })
                caches.Create(new TB_TCaches { Key = "", Matrix = new Dictionary<string, string> { { lang, text }, { "en", "Cache" } } });

            // Phrase wins over memory, memory wins over cache, and the draft is passed over for
            // the cache entry.
            Assert.Equal("Expression: Phrase", English(Ask(all)));
            Assert.Equal("Memory: Memory", English(Ask(noPhrase)));
            Assert.Equal("Caches: Cache", English(Ask(draft)));
        }

        [Fact]
        public void Translation_IsNull_WhenTheHubIsDown()
        {
            // With the hub stopped, Ask returns null, nothing is cached, and the leave-message
            // translation gives an empty string.
            Host.StopHub();
            visitor = Make.Visitor(Make.Id());
            string text = "坏 " + Make.Id();
            Assert.Null(Ask(text));
            Assert.Empty(new TB_TCachesBLL().FindAsByWhere(Query.EQ("Matrix." + visitor.Language, text), 0));
            Assert.Equal("", new TB_LeaveMsgBLL().Translation(new TB_LeaveMsg { Msg = text, Language = visitor.Language, AppKey = Make.Id() }, "en"));
            // The hub is started again so that it is running for the other tests.
            Host.StartHub();
        }

        [Fact]
        public void Translation_OfAMessageNoLongerKeptInMemory_IsReadBackFromTheHistory()
        {
            Host.StartHub();
            visitor = Make.Visitor(Make.Id());
            Message first = chat.VisitorSendMessage(visitor.CookiesId, visitor.GroupId, "早 " + Make.Id(), null, visitor.ConnectionId, null);
            first.TgtLangCode = "en";
            chat.Translation(first);
            // Ten more messages push the first one out of the chat kept in memory, as the
            // DoesNotContain check confirms.
            for (int i = 0; i < 10; i++)
                Ask("又 " + i + Make.Id());
            Assert.DoesNotContain(chat.GetChat(visitor.GroupId).Msgs, m => m.Id == first.Id);

            // The new Message has the first message's Id and an empty Matrix, and its translation
            // still comes back with the label and text first stored.
            var again = new Message { Id = first.Id, Group = first.Group, SrcLangTxt = first.SrcLangTxt, SrcLangCode = first.SrcLangCode, SenderId = first.SenderId, TgtLangCode = "en", Matrix = new List<MseesageMatrix>() };
            Assert.Equal("WCF: [en] " + first.SrcLangTxt, English(chat.Translation(again)));
        }

        [Fact]
        public void J12_MemoryAndCacheEdits_WithTheEngineCacheInEnginedb()
        {
            string src = "价格 " + Make.Id(), key = Make.Id(), tag = Make.Id();
            var memory = new TB_MemoryBLL();
            // MonifyMemoryTrans returns 1 both when it adds the pair and when it edits the English
            // text for the same source and key.
            Assert.Equal(1, memory.MonifyMemoryTrans(src, "zh-CN", "Price " + tag, "en", key));   // added
            Assert.Equal(1, memory.MonifyMemoryTrans(src, "zh-CN", "The price " + tag, "en", key));   // edited
            Assert.Equal(new[] { "The price " + tag }, memory.GetMemory(tag, "", "en", "en", true, false, Make.Id(), key));
            // Ten phrase hits leave no room for memory suggestions.
            string account = Make.Id();
            // Five phrases, each holding tag in its text and in its answer code, give the ten
            // hits, and the memory entry containing tag is not added to them.
            for (int i = 0; i < 5; i++)
                new TB_ExpressionBLL().Create(new TB_Expression { AccountId = account, AppKey = key, Identity = "", Matrix = new Dictionary<string, TSeg> { { "en", new TSeg { Txt = tag + i, Answer = new List<AnswerItem> { new AnswerItem { Code = tag + "#" + i, Value = "a" + i } } } } } });
            Assert.Equal(10, memory.GetMemory(tag, "", "en", "en", true, false, account, key).Count);

            var caches = new TB_TCachesBLL();
            caches.MonifyCachesTrans(src, "zh-CN", "Cost " + tag, "en", key);
            // The three-argument MonifyCachesTrans edits by English text, changing the cache entry
            // holding Cost to Price, and reports one document.
            Assert.Equal(1, caches.MonifyCachesTrans("Price " + tag, "en", "Cost " + tag));
            Assert.Equal("Price " + tag, caches.FindAsByWhere(Query.EQ("Key", key), 0).Single().Matrix["en"]);
            Assert.Equal(0, caches.UpdateDocs(c => c.Key == key, new TB_TCaches { Key = key }));   // no Matrix: nothing to write
            // After that update the cache entry still holds Price.
            Assert.Equal("Price " + tag, caches.FindAsByWhere(Query.EQ("Key", key), 0).Single().Matrix["en"]);

            // Eng_mtcacheBLL writes to the database named by the Enginedb connection string, with
            // each language stored as a Text subfield. Nothing lands in the Mongodb database.
            Assert.Equal(1, new Eng_mtcacheBLL().MonifyCachesTrans(src, "zh-CN", "Price", "en"));
            IMongoQuery stored = Query.EQ("Matrix.zh-CN.Text", src);
            Assert.Equal("Price", Collection("Enginedb", "Eng_mtcache").FindOne(stored)["Matrix"]["en"]["Text"].AsString);
            Assert.Null(Collection("Mongodb", "Eng_mtcache").FindOne(stored));
        }

        /// <summary>A collection of the database a connection string ("host,database") names.</summary>
        static MongoCollection<BsonDocument> Collection(string connection, string name)
        {
            // The connection string is split at its comma, host first and database second.
            string[] parts = ConfigurationManager.ConnectionStrings[connection].ConnectionString.Split(',');
            return new MongoClient(parts[0]).GetServer().GetDatabase(parts[1]).GetCollection<BsonDocument>(name);
        }

        [Fact]
        public void J13_PhraseLibrary_KnowledgeBase_AndCommonUrls()
        {
            string account = Make.Id(), company = Make.Id(), question = "运费多少 " + Make.Id();
            var phrases = new TB_ExpressionBLL();
            phrases.Create(new TB_Expression
            {
                AccountId = account, AppKey = company, Identity = "agent",
                Type = new Dictionary<string, string> { { "zh-CN", "运费" } },
                Matrix = new Dictionary<string, TSeg>
                {
                    { "zh-CN", new TSeg { Txt = question, Answer = new List<AnswerItem> { new AnswerItem { Code = "1", Value = "包邮" } } } },
                    { "en", new TSeg { Txt = "Shipping?", Answer = new List<AnswerItem> { new AnswerItem { Code = "1", Value = "Free shipping" } } } }
                }
            });
            // A phrase with no English entry gives no English answer, and the others still come back.
            phrases.Create(new TB_Expression { AccountId = account, AppKey = company, Identity = "agent", Matrix = new Dictionary<string, TSeg> { { "zh-CN", new TSeg { Txt = question } } } });
            // Only the first phrase has an en entry, so only its English answer comes back.
            Assert.Equal(new[] { "Free shipping" }, phrases.GetExpression(question, "agent", "zh-CN", "en", false, false, account, company));
            // Only the first phrase has a Type, and its zh-CN type becomes the key, with the
            // question text as the single value.
            KeyValueObj byType = phrases.GetExpressionByType("zh-CN", "agent", account, company).Single();
            Assert.Equal("运费", byType.Key);
            Assert.Equal(new[] { question }, byType.Value);

            var kb = new TB_KBBLL();
            TB_KB entry = kb.Create(new TB_KB { Qs = new List<string> { question }, As = new List<string> { "包邮" } });
            Assert.Equal(new[] { "包邮" }, kb.GetByID(entry.Id.ToString()).As);
            // The two KB updates append new questions and answers, and a question already present
            // is not added again, so Qs stays in the order each question was first added.
            kb.UpdateDocs(new TB_KB { Id = entry.Id, Qs = new List<string> { "多久发货", question } });
            kb.UpdateDocs(new TB_KB { Id = entry.Id, Qs = new List<string> { "多久发货", "退货" }, As = new List<string> { "七天" } });
            TB_KB updated = kb.GetByID(entry.Id.ToString());
            Assert.Equal(new[] { question, "多久发货", "退货" }, updated.Qs);
            Assert.Equal(new[] { "包邮", "七天" }, updated.As);

            var urls = new TB_CommonUrlBLL();
            foreach (string name in new[] { "faq", "shop" })
                urls.Create(new TB_CommonUrl { AccountId = account, AppKey = company, Name = name, Url = "http://shop.test/" + name });
            // Common URLs come back newest first, so shop, created second, comes before faq.
            Assert.Equal(new[] { "shop", "faq" }, urls.GetByAccountId(account).Select(u => u.Name));
        }

        [Fact]
        public void Phrases_ComeMostUsedFirst()
        {
            string account = Make.Id(), company = Make.Id(), tag = Make.Id();
            var phrases = new TB_ExpressionBLL();
            foreach (string name in new[] { "a", "b", "c" })
                phrases.Create(new TB_Expression { AccountId = account, AppKey = company, Identity = "", Matrix = Phrase("zh-CN", name + tag, name) });
            // ExpressionCount is called twice for b, once for c and never for a, and GetExpression
            // returns the phrases in that order: b, c, a.
            chat.ExpressionCount("b" + tag, "zh-CN");
            chat.ExpressionCount("b" + tag, "zh-CN");
            chat.ExpressionCount("c" + tag, "zh-CN");

            Assert.Equal(new[] { "b" + tag, "c" + tag, "a" + tag }, phrases.GetExpression(tag, "", "zh-CN", "zh-CN", true, true, account, company));
        }

        [Fact]
        public void AgentSearchByCode_ReturnsTheAnswerWithThatCode()
        {
            string account = Make.Id(), company = Make.Id(), code = "#" + Make.Id();
            new TB_ExpressionBLL().Create(new TB_Expression
            {
                AccountId = account, AppKey = company, Identity = "",
                Matrix = Phrase("zh-CN", "退货", "Returns", new AnswerItem { Code = "#" + Make.Id(), Value = "请联系客服" }, new AnswerItem { Code = code, Value = "七天内可退" })
            });

            // Searching by code returns only the answer with that code, not the phrase's other
            // answer.
            Assert.Equal(new[] { "七天内可退" }, new TB_ExpressionBLL().GetExpression(code, "", "zh-CN", "zh-CN", true, false, account, company));
        }

        [Fact]
        public void EngineCacheEdit_UpdatesTheStoredText()
        {
            string src = "尺码 " + Make.Id(), tag = Make.Id();
            var engine = new Eng_mtcacheBLL();
            engine.MonifyCachesTrans(src, "zh-CN", "Size " + tag, "en");
            // A repeat with the same source edits the existing entry and reports one document.
            Assert.Equal(1, engine.MonifyCachesTrans(src, "zh-CN", "Sizes " + tag, "en"));   // the same source again: no second copy
            Assert.Equal(1, engine.MonifyCachesTrans("Sizing " + tag, "en", "Sizes " + tag));

            Eng_mtcache stored = engine.FindAsByWhere(Query.EQ("Matrix.zh-CN.Text", src), 0).Single();
            Assert.Equal("Sizing " + tag, stored.Matrix["en"].Text);
            long total;
            // Asking for page 1 of one with only the _id field leaves Matrix null on the returned
            // document.
            Assert.Null(engine.FindAsPage(Query.EQ("_id", stored.Id), out total, null, 1, 1, new[] { "_id" }).Single().Matrix);   // only the fields asked for
        }

        [Fact]
        public void MemoryUpdate_StoresTheNewMatrix()
        {
            var memory = new TB_MemoryBLL();
            TB_Memory entry = memory.Create(new TB_Memory { Approve = true, Key = Make.Id(), Matrix = new Dictionary<string, string> { { "zh-CN", "颜色" }, { "en", "Colour" } } });
            entry.Matrix["en"] = "Color";

            // The whole entry, with one changed value, is passed back, and the stored Matrix takes
            // the new en text.
            Assert.Equal(1, memory.UpdateDocs(entry));
            Assert.Equal("Color", memory.GetByID(entry.Id.ToString()).Matrix["en"]);
        }
    }
}
