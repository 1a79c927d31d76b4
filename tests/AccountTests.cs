/*
 * Builds accounts through the business layer and checks them end to end: counting login failures,
 * one session per account, logout, session age, permission checks, sign-up, trustee and
 * translation keys, and a few record updates. Data and Make.Id give every test its own emails,
 * keys and URLs, so tests sharing one store don't meet. Each test calls TB_AccountBLL or a related
 * BLL, then reads the stored record back to check it. Session state sits in the contexts from
 * Host.NewRequest and is read through SessionHelperBLL. The static TB_AccountBLL.loginList holds
 * failure counts and is shared by every test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVATEC.SesameSpell.BLL;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.Library;
using MongoDB.Driver.Builders;
using Xunit;

namespace CYVATEC.SesameSpell.Tests
{
    /// <summary>Data the tests set up as an admin or a sign-up would; unique values keep tests apart.</summary>
    static class Data
    {
        /// <summary>
        /// One permission on one URL, with the key stored as both the pair's key and its value; J2
        /// shows that a check needs both the URL and this key to match.
        /// </summary>
        public static Permissions Perm(string url, string key)
        {
            return new Permissions { ItemURL = url, ItemPermission = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>(key, key) } };
        }

        /// <summary>A usable agent with its own key (first in BelongKeys) and a DES-encrypted password.</summary>
        public static TB_Account Agent(string pw = "secret", string[] roleIds = null, params string[] alsoBelongsTo)
        {
            // The one id serves as the key, the email and the names, so each agent is unique;
            // alsoBelongsTo keys go after the agent's own key, the order J4 and J5 rely on.
            string key = Make.Id();
            // Create returns the stored account with its Id set, which the tests read; IsUsed true
            // and an expiry two days ahead leave the account able to log in, and the
            // disabled-account test turns IsUsed off to see a refusal.
            return new TB_AccountBLL().Create(new TB_Account
            {
                Email = key + "@example.com",
                Pw = Security.DESEncrypt(pw),
                SS = new SSInfo
                {
                    Key = key, BelongKeys = new[] { key }.Concat(alsoBelongsTo).ToArray(),
                    UserName = "Agent " + key, Department = "Dep " + key, IsUsed = true,
                    AccountInfo = new AccountInfo { RoleIds = roleIds ?? new string[0], Expiry = DateTime.Today.AddDays(2) }
                },
                SL = new SLInfo(),
                SO = new SOInfo()
            });
        }
    }

    public class AccountTests
    {
        readonly TB_AccountBLL accounts = new TB_AccountBLL();
        /// <summary>
        /// Filled by each Login call through its out parameters; xUnit makes a new instance for
        /// every test, so these start empty in each one.
        /// </summary>
        SessionID_LoginID user;
        int errors;
        string connectionId;

        /// <summary>
        /// status is passed through to TB_AccountBLL.Login and J1 finds it stored in SS.Status; the
        /// address is the same for every call.
        /// </summary>
        bool Login(string name, string pw, int status = 0)
        {
            return accounts.Login(out user, out errors, out connectionId, name, pw, status, "10.0.0.1");
        }

        [Fact]
        public void J1_agent_login_counts_a_failure_then_logs_in_kicks_the_old_session_and_logs_out()
        {
            // The role's single permission is what the agent's login carries back in
            // user.Permissions, so Login reads permissions from the roles named in RoleIds.
            var role = new TB_RoleBLL().Create(new TB_Role { RoleName = "agent", RolePermission = new List<Permissions> { Data.Perm("/chat", "send") } });
            var agent = Data.Agent("secret", new[] { role.Id.ToString() });
            string id = agent.Id.ToString();
            // The first session is stored in this context so the later login can be seen to end
            // it.
            var first = Host.NewRequest();

            Assert.False(Login(agent.Email, "wrong"));
            Assert.Equal(1, errors);
            // The stored account gets an OpenId, which the next call uses in place of the email.
            accounts.UpdateDocs(Query.EQ("_id", agent.Id), new UpdateBuilder().Set("OpenId", "openid-" + id));
            Assert.False(Login("openid-" + id, "wrong"));   // an OpenId names the account; the password is still checked
            // The count reaches 2 although the second attempt used the OpenId, so both names add
            // to one count.
            Assert.Equal(2, errors);
            // The right password still logs in after two failures, and status 2 is what the stored
            // SS.Status must then show.
            Assert.True(Login(agent.Email, "secret", 2));
            Assert.Equal(id, user.ServerId);
            Assert.Equal((int)EnumConst.UserType.客服用户, user.userType);
            Assert.Equal(agent.SS.Key, user.userGroup);
            Assert.Equal("/chat", user.Permissions.Single().ItemURL);
            // A successful login leaves no loginList entry for the email, so the failure count is
            // cleared.
            Assert.DoesNotContain(TB_AccountBLL.loginList, l => l.LoginName == agent.Email);
            var stored = accounts.GetByID(id).SS;
            Assert.True(stored.IsLogged);
            Assert.Equal(2, stored.Status);

            SessionHelperBLL.SetLoginInfomation(first, null, user);
            Assert.Equal(agent.Email, SessionHelperBLL.LoginName(first));

            // One session per account: a second login drops the first one and hands back its connection.
            new ChatBaseBLL().AddService(id, 0).SS.ConnectionId = "conn-1";
            // A second context for the new session, while the first still holds the old login.
            var second = Host.NewRequest();
            Assert.False(Login(agent.Email, "wrong"));   // a wrong password leaves the old session alone
            Assert.Equal(agent.Email, SessionHelperBLL.LoginName(first));
            // The new login hands back the connection id of the agent's online entry and removes
            // that entry, and the first context's UserType becomes -1257986, the value the 48-hour
            // test also expects once a session counts as logged out.
            Assert.True(Login(agent.Email, "secret"));
            Assert.Equal("conn-1", connectionId);
            Assert.Equal(-1257986, SessionHelperBLL.UserType(first));
            Assert.Null(new ChatBaseBLL().GetService(id));
            SessionHelperBLL.SetLoginInfomation(second, null, user);

            // LogOut takes the login name; the stored account is then marked not logged in with
            // status 1, and no session is left for the account id.
            accounts.LogOut(agent.Email);
            stored = accounts.GetByID(id).SS;
            Assert.False(stored.IsLogged);
            Assert.Equal(1, stored.Status);
            Assert.False(SessionHelperBLL.ExistsByAccountId(id));
        }

        [Fact]
        public void J2_permission_check_answers_from_the_sessions_permissions()
        {
            var ctx = Host.NewRequest();
            // With no login stored in the new context, the check answers false.
            Assert.False(new TB_CultureInfoBLL().PurviewDetermine("/agents", "add")); // nobody logged in

            string url = "/agents/" + Make.Id();
            SessionHelperBLL.SetLoginInfomation(ctx, null, new SessionID_LoginID { ServerId = Make.Id(), Permissions = new List<Permissions> { Data.Perm(url, "add") } });
            // GlobalConfigManage.ItemURL is a static map from another URL to a permission URL; the
            // check resolves "alias" + url through it, and the unique url keeps entries from
            // different tests apart.
            GlobalConfigManage.ItemURL["alias" + url] = url;
            var bll = new TB_CultureInfoBLL();
            // A true answer needs both the URL, direct or through the map, and the key: "delete"
            // and "/other" each miss one of them.
            Assert.True(bll.PurviewDetermine(url, "add"));
            Assert.True(bll.PurviewDetermine("alias" + url, "add"));
            Assert.False(bll.PurviewDetermine(url, "delete"));
            Assert.False(bll.PurviewDetermine("/other", "add"));
        }

        [Fact]
        public void J3_sign_up_makes_the_trial_account_its_roles_and_a_pooled_friend()
        {
            var roles = new TB_RoleBLL();
            string adminUrl = "/admin/" + Make.Id();
            // Two inner roles with an empty Key, one an administrator carrying adminUrl; the
            // asserts below find two roles under the new account's key and an administrator role
            // with that URL.
            roles.Create(new TB_Role { IsInner = true, Key = "", IsAdministrator = true, RolePermission = new List<Permissions> { Data.Perm(adminUrl, "all") } });
            roles.Create(new TB_Role { IsInner = true, Key = "", IsAdministrator = false, RolePermission = new List<Permissions>() });
            // SOIsFree here is what the new account's SO.IsFree is checked against.
            new TB_System_ConfigBLL().Create(new TB_System_Config { SOIsFree = true });
            var friend = Data.Agent();
            // An unused pool entry for friend; sign-up marks it used and makes friend the new
            // account's only friend.
            var pool = new TB_CYVATECAgentsBLL().Create(new TB_CYVATECAgents { AccountId = friend.Id.ToString(), IsUsed = false });

            string email = Make.Id() + "@example.com";
            var made = accounts.SignAccount(new TB_Account { Email = email, Pw = Security.DESEncrypt("pw"), SL = new SLInfo() }, "saler", "Ann", null, "zh-CN", new[] { "r" });

            var stored = accounts.GetByEmail(email);
            Assert.Equal(made.Id, stored.Id);
            // Sign-up gives 5 agents and an expiry two days ahead; the MongoDB driver returns
            // dates in UTC, so ToLocalTime is needed before comparing with today.
            Assert.Equal(5, stored.SS.AccountInfo.AgentsNum);
            Assert.Equal(DateTime.Today.AddDays(2), stored.SS.AccountInfo.Expiry.ToLocalTime());
            // A new account belongs only to its own key.
            Assert.Equal(new[] { stored.SS.Key }, stored.SS.BelongKeys);
            Assert.True(stored.SO.IsFree);
            var admin = roles.GetByID(stored.SS.AccountInfo.RoleIds.Single());
            Assert.True(admin.IsAdministrator);
            Assert.Equal(adminUrl, admin.RolePermission.Single().ItemURL);
            Assert.Equal(2, roles.FindAsByWhere(r => r.Key == stored.SS.Key, 0).Count);
            Assert.True(new TB_CYVATECAgentsBLL().GetByID(pool.Id.ToString()).IsUsed);
            Assert.Equal(friend.Email, new TB_FriendBLL().GetByAccount(email).Friends.Single().Friend);
        }

        [Fact]
        public void J4_trustees_departments_translation_keys_and_companies()
        {
            var a = Data.Agent();
            var b = Data.Agent();
            string aId = a.Id.ToString(), bId = b.Id.ToString();

            // AddTreuhand(bId, aId) adds b's key after a's own key in a's BelongKeys, so
            // GetAgentsByKey for b's key counts 2 and FindDepartments lists both departments in no
            // fixed order, hence the sorting.
            Assert.True(accounts.AddTreuhand(bId, aId));
            Assert.Equal(new[] { a.SS.Key, b.SS.Key }, accounts.GetByID(aId).SS.BelongKeys);
            Assert.Equal(2, accounts.GetAgentsByKey(b.SS.Key));
            Assert.Equal(new[] { a.SS.Department, b.SS.Department }.OrderBy(d => d), accounts.FindDepartments(b.SS.Key).OrderBy(d => d));
            // RemoveTreuhand takes b's key out again and leaves a's own key.
            Assert.True(accounts.RemoveTreuhand(bId, aId));
            Assert.Equal(new[] { a.SS.Key }, accounts.GetByID(aId).SS.BelongKeys);

            // AddTransKeys puts b's key in a's TransKeys; FindAsTransKeys turns those keys back
            // into accounts, here b only, and RemoveTransKeys returns 1 for the one key removed.
            accounts.AddTransKeys(b.SS.Key, aId);
            Assert.Equal(bId, accounts.FindAsTransKeys(accounts.GetByID(aId).SS.TransKeys, 0).Single().Id.ToString());
            Assert.Equal(1, accounts.RemoveTransKeys(b.SS.Key, aId));
            Assert.Empty(accounts.GetByID(aId).SS.TransKeys);

            var companies = new TB_CompanyBLL();
            var company = companies.Create(new TB_Company { AccountId = aId, Name = "Acme " + a.SS.Key });
            // Only keys whose account has a company appear in the result, so b's key is missing.
            var byKey = accounts.GetCompanyByKey(new[] { a.SS.Key, b.SS.Key });
            Assert.Equal(company.Name, byKey[a.SS.Key].Name);
            Assert.False(byKey.ContainsKey(b.SS.Key));
            // GetByKeys limits to the keys' accounts and matches a name fragment.
            Assert.Equal(company.Id, companies.GetByKeys(new[] { a.SS.Key, b.SS.Key }, "Acme").Single().Id);
        }

        [Fact]
        public void Login_failures_count_within_five_minutes_and_restart_after_the_window()
        {
            Host.NewRequest();
            var agent = Data.Agent("secret");
            // A name with no account fails without counting, so errors stays 0.
            Assert.False(Login("nobody-" + Make.Id(), "secret"));
            Assert.Equal(0, errors);

            Login(agent.Email, "wrong");
            Login(agent.Email, "wrong");
            // An empty password is counted like a wrong one: three failures give 3.
            Assert.False(Login(agent.Email, ""));
            Assert.Equal(3, errors);

            // Moving the last failure 6 minutes back puts it outside the five-minute window, so
            // the next failure starts again at 1.
            TB_AccountBLL.loginList.Single(l => l.LoginName == agent.Email).LastFailLoginDate = DateTime.Now.AddMinutes(-6);
            Assert.False(Login(agent.Email, "wrong"));
            Assert.Equal(1, errors);
        }

        [Fact]
        public void A_disabled_account_is_refused_with_the_right_password()
        {
            Host.NewRequest();
            var agent = Data.Agent("secret");
            // With SS.IsUsed false the right password is refused and counted as one failure.
            accounts.UpdateDocs(Query.EQ("_id", agent.Id), new UpdateBuilder().Set("SS.IsUsed", false));
            Assert.False(Login(agent.Email, "secret"));
            Assert.Equal(1, errors);
        }

        [Fact]
        public void A_session_older_than_48_hours_counts_as_logged_out()
        {
            var ctx = Host.NewRequest();
            // userType 10 is only a value to read back; the login object stays held by the
            // session, so changing its loginDateTime below changes what the checks see.
            var login = new SessionID_LoginID { ServerId = Make.Id(), loginName = "x", userType = 10 };
            SessionHelperBLL.SetLoginInfomation(ctx, null, login);

            login.loginDateTime = DateTime.Now.AddHours(-47);
            Assert.Equal(10, SessionHelperBLL.UserType(ctx));
            // One second past 48 hours: UserType gives -1257986, LoginName gives an empty string,
            // and the token lookup gives status -1000.
            login.loginDateTime = DateTime.Now.AddHours(-48).AddSeconds(-1);
            Assert.Equal(-1257986, SessionHelperBLL.UserType(ctx));
            Assert.Equal("", SessionHelperBLL.LoginName(ctx));
            Assert.Equal(-1000, SessionHelperBLL.GetTokenLogin(login.token).status);
        }

        [Fact]
        public void Slip7_an_industry_update_writes_all_three_fields()
        {
            var bll = new TB_IndustryBLL();
            string u = Make.Id();
            var industry = bll.Create(new TB_Industry { Type = 1, Field1 = "a" + u, Field2 = "b" + u, Field3 = "c" + u });
            // UpdateDocs with an entity returns the count of records written, 1 here, and sets all
            // three fields.
            Assert.Equal(1, bll.UpdateDocs(new TB_Industry { Id = industry.Id, Type = 1, Field1 = "A" + u, Field2 = "B" + u, Field3 = "C" + u }));
            var stored = bll.GetByID(industry.Id.ToString());
            Assert.Equal(new[] { "A" + u, "B" + u, "C" + u }, new[] { stored.Field1, stored.Field2, stored.Field3 });
        }

        [Fact]
        public void Slip9_all_of_an_accounts_common_urls_come_back_newest_first()
        {
            var bll = new TB_CommonUrlBLL();
            string account = Make.Id();
            foreach (var name in new[] { "one", "two", "three" })
                bll.Create(new TB_CommonUrl { AccountId = account, Name = name, Url = "http://x/" + name });
            // Created one, two, three; GetByAccountId returns three, two, one.
            Assert.Equal(new[] { "three", "two", "one" }, bll.GetByAccountId(account).Select(c => c.Name));
        }
    }
}
