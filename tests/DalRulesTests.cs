/*
 * Checks, through the BLL classes, how the store answers the queries and updates their DAL builds.
 * It covers id-list lookups and removals, pulling a group key, literal company keyword search,
 * role level and admin checks, paging and sorting, partial updates, an empty condition list, and a
 * JSON round-trip of an ObjectId. Each test makes its own documents and reads them back by id, key
 * or a fresh title, so the asserted counts and orders come from those documents. The accounts
 * field is a TB_AccountBLL that xUnit creates anew with each test instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVATEC.SesameSpell.BLL;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver.Builders;
using Xunit;

namespace CYVATEC.SesameSpell.Tests
{
    /// <summary>How the store answers the queries and updates the DAL builds (via the BLL).</summary>
    public class DalRulesTests
    {
        readonly TB_AccountBLL accounts = new TB_AccountBLL();

        [Fact]
        public void Id_lists_find_and_remove_exactly_those_accounts()
        {
            var a = Data.Agent();
            var b = Data.Agent();
            var c = Data.Agent();
            // The ids are passed as a then b, but the result comes back b then a, the reverse of
            // creation, so the order is the store's and not the order of the given list.
            Assert.Equal(new[] { b.Id, a.Id }, accounts.GetByIDs(new[] { a.Id.ToString(), b.Id.ToString() }).Select(x => x.Id));
            // RemoveDocs takes the ids as one comma-separated string and returns how many
            // documents it removed: two here, for a and b.
            Assert.Equal(2, accounts.RemoveDocs(a.Id + "," + b.Id));
            Assert.Null(accounts.GetByID(a.Id.ToString()));
            // c was created alongside a and b but not listed, and it is still found, so removal
            // touched only the listed ids.
            Assert.NotNull(accounts.GetByID(c.Id.ToString()));
        }

        [Fact]
        public void RemoveBelongKeys_pulls_the_group_and_gives_an_emptied_account_its_own_key_back()
        {
            var group = Data.Agent();
            // member is made with alsoBelongsTo set to group's key, so the pull below has
            // something to take from it as well.
            var member = Data.Agent(alsoBelongsTo: group.SS.Key);
            // Both listed accounts count as modified, giving 2, even group, whose only key is the
            // one being pulled.
            Assert.Equal(2, accounts.RemoveBelongKeys(group.Id + "," + member.Id, group.SS.Key));
            // Pulling group's own key would leave its BelongKeys empty; the test expects that same
            // key put back instead.
            Assert.Equal(new[] { group.SS.Key }, accounts.GetByID(group.Id.ToString()).SS.BelongKeys);
            // member keeps only its own key once group's key is pulled.
            Assert.Equal(new[] { member.SS.Key }, accounts.GetByID(member.Id.ToString()).SS.BelongKeys);
        }

        [Fact]
        public void Company_keyword_matches_literally_and_case_sensitively()
        {
            var owner = Data.Agent();
            var companies = new TB_CompanyBLL();
            // The two names differ only where the keyword has its dot. A match that read the dot
            // as any character would also hit xzy, so only the dotted company is expected.
            var dotted = companies.Create(new TB_Company { AccountId = owner.Id.ToString(), Name = "x.y " + owner.SS.Key });
            companies.Create(new TB_Company { AccountId = owner.Id.ToString(), Name = "xzy " + owner.SS.Key });
            Assert.Equal(dotted.Id, companies.GetByKeys(new[] { owner.SS.Key }, "x.y").Single().Id);
            // Upper-case X.Y finds nothing, so the match is case-sensitive.
            Assert.Empty(companies.GetByKeys(new[] { owner.SS.Key }, "X.Y"));
            // A null keyword applies no name filter, and both companies made here come back.
            Assert.Equal(2, companies.GetByKeys(new[] { owner.SS.Key }, null).Count);
        }

        [Fact]
        public void Role_level_and_admin_checks_sort_limit_and_filter_the_given_ids()
        {
            var roles = new TB_RoleBLL();
            string lv3 = roles.Create(new TB_Role { LV = 3 }).Id.ToString();
            string lv1 = roles.Create(new TB_Role { LV = 1 }).Id.ToString();
            string admin = roles.Create(new TB_Role { LV = 2, IsAdministrator = true }).Id.ToString();
            string unknown = MongoDB.Bson.ObjectId.GenerateNewId().ToString();

            // GetMaxLV returns 1 from the LVs 3, 1 and 2, the lowest value among the ids. The
            // admin role's LV of 2 does not change that.
            Assert.Equal(1, roles.GetMaxLV(new[] { lv3, lv1, admin }));
            // An id that matches no role gives -1 rather than an error.
            Assert.Equal(-1, roles.GetMaxLV(new[] { unknown }));
            // GetIsAdmin is false for lv3 and lv1, and it turns true once the admin role is among
            // the ids.
            Assert.False(roles.GetIsAdmin(new[] { lv3, lv1 }));
            Assert.True(roles.GetIsAdmin(new[] { lv3, admin }));
        }

        [Fact]
        public void Paging_page_below_one_gives_all_and_item_count_zero_gives_one_per_page()
        {
            var news = new TB_SesameDynamicBLL();
            // A fresh title scopes the Title query to the three documents created next, in the
            // order a, b, c.
            string title = Make.Id();
            var made = new[] { "a", "b", "c" }.Select(c => news.Create(new TB_SesameDynamic { Title = title, Content = c })).ToList();
            var query = Query.EQ("Title", title);
            long total;

            // Page 0 is below one, so paging is skipped and all three come back even with two per
            // page. total still reports the three matches.
            Assert.Equal(3, news.FindAsPage(query, out total, null, 0, 2).Count);
            Assert.Equal(3, total);
            // Page 2 with two per page skips c and b of the default order c, b, a, leaving a.
            Assert.Equal(new[] { "a" }, news.FindAsPage(query, out total, null, 2, 2).Select(n => n.Content)); // newest first
            // An item count of 0 is treated as one per page, so page 2 is the second newest, b.
            Assert.Equal(new[] { "b" }, news.FindAsPage(query, out total, null, 2, 0).Select(n => n.Content));
            Assert.Equal(3, total);
            // A caller's sort replaces the default one, _id included.
            Assert.Equal(new[] { "a", "b" }, news.FindAsPage(query, out total, new Dictionary<string, int> { { "Content", 1 } }, 1, 2).Select(n => n.Content));
            // _id ascending puts the oldest first, so page 1 is a then b.
            Assert.Equal(new[] { "a", "b" }, news.FindAsPage(query, out total, new Dictionary<string, int> { { "_id", 1 } }, 1, 2).Select(n => n.Content));
        }

        [Fact]
        public void Partial_updates_keep_the_dates_and_rate_that_the_model_leaves_unset()
        {
            // The read-back dates are compared after ToLocalTime, because the driver returns
            // DateTime values in UTC.
            var made = new DateTime(2020, 1, 2, 3, 4, 5);
            var account = accounts.Create(new TB_Account { Email = Make.Id() + "@example.com", CreatDate = made });
            // The update model sets only FirstName and leaves CreatDate at its default. The read
            // below shows that the default was not written over the stored date.
            Assert.Equal(1, accounts.UpdateDocs(account.Id.ToString(), new TB_Account { FirstName = "Ann" }));
            Assert.Equal(made, accounts.GetByID(account.Id.ToString()).CreatDate.ToLocalTime());

            var groups = new TB_IMChatGroupBLL();
            var group = groups.Create(new TB_IMChatGroup { GroupName = "sales", CreateDate = made });
            // This update finds the group by the Id on the model itself rather than by a separate
            // id string.
            Assert.Equal(1, groups.UpdateDocs(new TB_IMChatGroup { Id = group.Id, GroupName = "support" }));
            Assert.Equal(made, groups.GetByID(group.Id.ToString()).CreateDate.ToLocalTime());

            var dealers = new TB_System_DealerBLL();
            var dealer = dealers.Create(new TB_System_Dealer { Name = "Shop", CreateDate = made });
            Assert.Equal(1, dealers.UpdateDocs(dealer.Id.ToString(), new TB_System_Dealer { Mobile = "13800000000" }));
            Assert.Equal(made, dealers.GetByID(dealer.Id.ToString()).CreateDate.ToLocalTime());

            var rates = new TB_RateBLL();
            var rate = rates.Create(new TB_Rate { Code = "R" + Make.Id(), Name = "chat", Sesame = 5 });
            // The rate model leaves Sesame at 0, and the stored 5 survives the update.
            Assert.Equal(1, rates.UpdateDocs(new TB_Rate { Id = rate.Id, Name = "chat message" }));
            Assert.Equal(5, rates.GetByID(rate.Id.ToString()).Sesame);
        }

        [Fact]
        public void An_empty_condition_list_matches_every_document()
        {
            var news = new TB_SesameDynamicBLL();
            var made = news.Create(new TB_SesameDynamic { Title = Make.Id() });
            // Contains is used rather than an exact match because every document in the collection
            // matches an empty condition list, not just the one made here.
            Assert.Contains(made.Id, news.FindAsByWhere(MongoDBQuery.MongoDBQueryData(new List<MongoDBQuery>()), 0).Select(n => n.Id));
        }

        [Fact]
        public void Json_id_reads_back_from_the_string_it_is_written_as_and_from_the_text_of_its_parts()
        {
            var written = new TB_Customer { Id = MongoDB.Bson.ObjectId.GenerateNewId() };
            // Serializing and then deserializing gives back the same Id, so the JSON converter
            // reads its own output.
            Assert.Equal(written.Id, Newtonsoft.Json.JsonConvert.DeserializeObject<TB_Customer>(Newtonsoft.Json.JsonConvert.SerializeObject(written)).Id);
            // Here the Id is a string holding a JSON object of named parts, and only the timestamp
            // part is checked.
            var customer = Newtonsoft.Json.JsonConvert.DeserializeObject<TB_Customer>(
                "{Id: '{_timestamp: 1700000000, _machine: 1, _pid: 2, _increment: 3}'}");
            Assert.Equal(1700000000, customer.Id.Timestamp);
        }
    }
}
