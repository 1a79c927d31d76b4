/*
 * Checks back-office work through the business layer: plans and their orders, seat upgrades,
 * balance changes with their log, coupon checks, staff logins with names filled from master data,
 * master data saves, and languages, news, feedback and config records. Every test makes its own
 * records with Make.Id values, then reads them back through the same BLL. The tests that need a
 * login store one in a context from Host.NewRequest and read it through SessionHelperBLL.
 * Data.Agent gives accounts that share a key through alsoBelongsTo, which the upgrade test uses to
 * reach a second account.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVATEC.SesameSpell.BLL;
using CYVATEC.SesameSpell.DAL;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.Library;
using MongoDB.Driver.Builders;
using Xunit;

namespace CYVATEC.SesameSpell.Tests
{
    public class BackOfficeTests
    {
        [Fact]
        public void J5_plan_orders_numbered_per_day_soft_delete_and_upgrade_of_the_whole_key()
        {
            var set = new TB_SetBLL().Create(new TB_Set { SetName = "Pro " + Make.Id(), Price = 99, SeatNum = 10 });
            string setId = set.Id.ToString();
            Assert.Equal(set.SetName, new TB_SetBLL().GetByID(setId).SetName);
            var owner = Data.Agent();
            // member lists owner's key after its own, so work done on owner's key reaches it.
            var member = Data.Agent(alsoBelongsTo: owner.SS.Key);

            var orders = new TB_OrderBLL();
            // Both orders are made the same day; their numbers start with the yyMMdd date, and
            // from index 8 on they parse as a number one higher for the second order, for example
            // 41 and then 42.
            var o1 = orders.Create(new TB_Order { AccountId = owner.Id.ToString(), SetId = setId, CreateDate = DateTime.Now });
            var o2 = orders.Create(new TB_Order { AccountId = owner.Id.ToString(), SetId = setId, CreateDate = DateTime.Now });
            Assert.StartsWith(DateTime.Now.ToString("yyMMdd"), o1.OrderNo);
            Assert.Equal(int.Parse(o1.OrderNo.Substring(8)) + 1, int.Parse(o2.OrderNo.Substring(8)));
            Assert.Equal(o2.Id, orders.GetByOrderNo(o2.OrderNo).Id);
            // Orders made at the same time still get numbers of their own.
            var together = new TB_Order[8];
            // Eight orders made in parallel, each through its own TB_OrderBLL, must still end with
            // eight different numbers.
            System.Threading.Tasks.Parallel.For(0, together.Length, i => together[i] = new TB_OrderBLL().Create(new TB_Order { AccountId = owner.Id.ToString(), SetId = setId, CreateDate = DateTime.Now }));
            Assert.Equal(together.Length, together.Select(o => o.OrderNo).Distinct().Count());
            // Del returns 1 and only marks the order IsDel: GetByID still finds it.
            Assert.Equal(1, orders.Del(o1.Id.ToString()));
            Assert.True(orders.GetByID(o1.Id.ToString()).IsDel);

            var ctx = Host.NewRequest();
            // The session holds this login object, so UpgradeSet's new expiry shows in
            // login.Expiry.
            var login = new SessionID_LoginID { ServerId = owner.Id.ToString(), SS = owner.SS };
            SessionHelperBLL.SetLoginInfomation(ctx, null, login);
            // UpgradeSet(owner, set, 8, 3) gives 8 agents, the set id and an expiry three months
            // from today to member too, through the key they share.
            Assert.True(new TB_AccountBLL().UpgradeSet(owner.Id.ToString(), setId, 8, 3));
            var info = new TB_AccountBLL().GetByID(member.Id.ToString()).SS.AccountInfo;
            Assert.Equal(8, info.AgentsNum);
            Assert.Equal(setId, info.SetId);
            Assert.Equal(DateTime.Today.AddMonths(3), info.Expiry.ToLocalTime());
            Assert.Equal(DateTime.Today.AddMonths(3), login.Expiry);
        }

        [Fact]
        public void J5_slip10_balance_change_updates_credits_and_writes_its_sesame_log()
        {
            string id = Data.Agent().Id.ToString();
            var accounts = new TB_AccountBLL();
            // +50 then -20 leaves Credits at 30.
            Assert.True(accounts.ChangeBalanceSesame(id, 50, "order-1", "10.1.1.1"));
            Assert.True(accounts.ChangeBalanceSesame(id, -20, "order-2", "10.1.1.2"));
            Assert.Equal(30m, accounts.GetByID(id).Credits);

            // The log comes back newest first: Sesame holds the amount without its sign (20 and
            // 50), Style is 2 for the deduction and 1 for the addition, and BalanceSesame is the
            // balance after each change (30 and 50).
            var log = new TB_SesameLogBLL().FindAsByWhere(l => l.AccountId == id, 0); // newest first
            Assert.Equal(new[] { "order-2", "order-1" }, log.Select(l => l.OrderNo));
            Assert.Equal(new[] { 20d, 50d }, log.Select(l => l.Sesame));
            Assert.Equal(new[] { 2, 1 }, log.Select(l => l.Style));
            Assert.Equal(new[] { 30d, 50d }, log.Select(l => l.BalanceSesame));
            Assert.Equal("10.1.1.2", log[0].CreateIP);
        }

        /// <summary>
        /// By default a coupon has one use, started yesterday, ends tomorrow, and has type 0 with a
        /// threshold of 100; the unique code returned is how CouponCheck finds it.
        /// </summary>
        static string Coupon(int useTimes = 1, int sinceDays = -1, int expiryDays = 1, int type = 0, double qualification = 100)
        {
            string code = Make.Id();
            new TB_CouponBLL().Create(new TB_Coupon
            {
                Code = code, UseTimes = useTimes, QualificationType = type, Qualification = qualification,
                Since = DateTime.Today.AddDays(sinceDays), Expiry = DateTime.Today.AddDays(expiryDays)
            });
            return code;
        }

        [Fact]
        public void J6_a_coupon_in_its_dates_and_meeting_its_threshold_is_usable()
        {
            // An amount of exactly 100 meets a threshold of 100; the expected result is 100.
            Assert.Equal(100, new TB_CouponBLL().CouponCheck(Coupon(qualification: 100), 100, 1, 1));
        }

        [Fact]
        public void Coupon_refusal_codes()
        {
            var bll = new TB_CouponBLL();
            Assert.Equal(0, bll.CouponCheck("none-" + Make.Id(), 500, 10, 12));
            Assert.Equal(1, bll.CouponCheck(Coupon(useTimes: 0, expiryDays: -3), 500, 10, 12)); // first failure wins
            Assert.Equal(2, bll.CouponCheck(Coupon(sinceDays: 2), 500, 10, 12));
            Assert.Equal(3, bll.CouponCheck(Coupon(expiryDays: -2), 500, 10, 12));
            // The threshold type picks the argument compared: type 0 the first (99.9 < 100), type
            // 1 the fourth (5 < 6), type 2 the third (10 < 11).
            Assert.Equal(4, bll.CouponCheck(Coupon(type: 0, qualification: 100), 99.9, 10, 12));
            Assert.Equal(4, bll.CouponCheck(Coupon(type: 1, qualification: 6), 500, 10, 5));
            Assert.Equal(4, bll.CouponCheck(Coupon(type: 2, qualification: 11), 500, 10, 12));
        }

        [Fact]
        public void J17_staff_login_with_role_rights_names_from_master_data_and_logout()
        {
            string u = Make.Id();
            // Department, sub-department, position, staff, role and a Role_Lower link for the role
            // id; the staff account names the role by RName and the staff by JobNumber.
            new TB_System_DepartmentBLL().Create(new TB_System_Department { DepCode = "D" + u, DepName = "Sales", Sub = new List<Sub_sector> { new Sub_sector { Code = "S" + u, Name = "Team A" } } });
            new TB_System_PositionBLL().Create(new TB_System_Position { DepCode = "D" + u, PositionCode = "P" + u, PositionName = "Manager" });
            new TB_System_StaffBLL().Create(new TB_System_Staff { JobNumber = "J" + u, Name = "Li", Post = "P" + u, Department = new List<Department> { new Department { One = "D" + u, Second = "S" + u } } });
            var role = new TB_System_RoleBLL().Create(new TB_System_Role { RName = "R" + u });
            new Role_LowerDAL().Create(new List<Role_Lower> { new Role_Lower { RoleId = role.Id.ToString() } });
            var staffAccounts = new TB_System_AccountBLL();
            staffAccounts.Create(new TB_System_Account { Account = "a" + u, Password = Security.DESEncrypt("pw"), JobNumber = "J" + u, Role = "R" + u });

            var ctx = Host.NewRequest();
            SessionID_LoginID user; int errors;
            // A wrong password fails with one counted error.
            Assert.False(staffAccounts.Login(out user, out errors, "a" + u, "bad", "10.0.0.9"));
            Assert.Equal(1, errors);
            // The staff login gives userType 100, the staff's name and one Per entry for the role.
            Assert.True(staffAccounts.Login(out user, out errors, "a" + u, "pw", "10.0.0.9"));
            Assert.Equal(100, user.userType);
            Assert.Equal("Li", user.userName);
            Assert.Equal(role.Id.ToString(), user.Per.Single().RoleId);
            SessionHelperBLL.SetLoginInfomation(ctx, null, user);
            Assert.Equal("a" + u, SessionHelperBLL.LoginName(ctx));
            SessionID_LoginID refused;
            // A separate out variable so the stored user stays as it was; the failed login does
            // not touch the session.
            Assert.False(staffAccounts.Login(out refused, out errors, "a" + u, "bad", "10.0.0.9"));
            Assert.Equal("a" + u, SessionHelperBLL.LoginName(ctx));   // a wrong password leaves the session alone

            long total;
            // FindAsPage replaces codes with names: P with Manager, D with Sales and S with Team
            // A.
            var staff = new TB_System_StaffBLL().FindAsPage(Query.EQ("JobNumber", "J" + u), out total, null).Single();
            Assert.Equal(new[] { "Manager", "Sales", "Team A" }, new[] { staff.Post, staff.Department[0].One, staff.Department[0].Second });
            // A sub-department code with no entry keeps its code; a staff with no department keeps none.
            new TB_System_StaffBLL().Create(new TB_System_Staff { JobNumber = "K" + u, Post = "P" + u, Department = new List<Department> { new Department { One = "D" + u, Second = "X" + u } } });
            new TB_System_StaffBLL().Create(new TB_System_Staff { JobNumber = "L" + u, Post = "P" + u, Department = new List<Department>() });
            var others = new TB_System_StaffBLL().FindAsPage(Query.In("JobNumber", new MongoDB.Bson.BsonValue[] { "K" + u, "L" + u }), out total, null);
            Assert.Equal(new[] { "X" + u }, others.SelectMany(s => s.Department).Select(d => d.Second));

            // LogOut by account name ends the session, so UserType gives -1257986.
            staffAccounts.LogOut("a" + u);
            Assert.Equal(-1257986, SessionHelperBLL.UserType(ctx));
        }

        [Fact]
        public void J17_master_data_saves_replace_lists_or_conditions_match_any_and_an_area_save_keeps_to_its_record()
        {
            string u = Make.Id();
            var departments = new TB_System_DepartmentBLL();
            var dep = departments.Create(new TB_System_Department { DepCode = "D" + u, Sub = new List<Sub_sector> { new Sub_sector { Code = "S" + u, Name = "Team A" } } });
            dep.Sub.Add(new Sub_sector { Code = "T" + u, Name = "Team B" });
            // UpdateDocs saves the whole Sub list, so the added sub-department is stored next to
            // the first one.
            departments.UpdateDocs(dep);
            Assert.Equal(new[] { "Team A", "Team B" }, departments.GetByID(dep.Id.ToString()).Sub.Select(s => s.Name));

            var menus = new TB_System_MenuBLL();
            var menu = menus.Create(new TB_System_Menu { Code = "M" + u, Fun = new List<System_Function> { new System_Function() }, ChildMenu = new List<System_Menu> { new System_Menu() } });
            menu.Fun.Add(new System_Function());
            // Only Fun grew: it is stored with 2 entries while ChildMenu stays at 1.
            menus.UpdateDocs(menu);
            var savedMenu = menus.GetByID(menu.Id.ToString());
            Assert.Equal(new[] { 2, 1 }, new[] { savedMenu.Fun.Count, savedMenu.ChildMenu.Count });

            var positions = new TB_System_PositionBLL();
            positions.Create(new TB_System_Position { PositionCode = "C" + u, PositionName = "Clerk" });
            var sales = positions.Create(new TB_System_Position { PositionCode = "S" + u, PositionName = "Sales" });
            // Two conditions joined with "or" match both positions, so Update returns 2; Vlaue is
            // the field's own name.
            var either = new List<MongoDBQuery> { new MongoDBQuery { Fields = "PositionCode", Operate = "=", Vlaue = "C" + u, Requirement = "or" }, new MongoDBQuery { Fields = "PositionCode", Operate = "=", Vlaue = "S" + u, Requirement = "or" } };
            Assert.Equal(2, positions.Update(either, new List<MongoDBUpdate> { new MongoDBUpdate { Fields = "PositionName", Value = "Staff" } }));
            Assert.Equal("Staff", positions.GetByID(sales.Id.ToString()).PositionName);

            var areas = new TB_System_ProvCityAreaBLL();
            // Two areas share an Area name in different provinces, so the save must keep to its
            // own record.
            var here = areas.Create(new TB_System_ProvCityArea { Prov = "Jiangsu", City = "Nanjing", Area = "Gulou " + u });
            var there = areas.Create(new TB_System_ProvCityArea { Prov = "Fujian", City = "Fuzhou", Area = "Gulou " + u });
            here.City = "Xuzhou";
            // Saving here returns 1 and leaves there's city as it was.
            Assert.Equal(1, areas.UpdateDocs(here));
            Assert.Equal("Fuzhou", areas.GetByID(there.Id.ToString()).City);
        }

        [Fact]
        public void J18_language_news_feedback_widget_config_and_newest_bao_config()
        {
            // The request culture is mt-MT and the Regional entry is mt-mt; BLLBase.Language still
            // resolves to this language's Code, so the match ignores case.
            Host.NewRequest(culture: "mt-MT");
            string code = "mt" + Make.Id();
            new TB_LanguageBLL().Create(new TB_Language { Code = code, Language = "Malti", Regional = new List<string> { "mt-mt" } });
            Assert.Equal(code, BLLBase.Language);

            var news = new TB_SesameDynamicBLL();
            string title = "news " + Make.Id();
            Assert.Equal(title, news.GetByID(news.Create(new TB_SesameDynamic { Title = title, Content = "c", CreateDate = DateTime.Now, Sort = 1 }).Id.ToString()).Title);
            var feedback = new TB_FeedBackBLL();
            Assert.Equal(title, feedback.GetByID(feedback.Create(new TB_FeedBack { Title = "t", Email = "e@x", Desc = title }).Id.ToString()).Desc);

            string key = Make.Id();
            var widgets = new TB_ServerConfigBLL();
            widgets.Create(new TB_ServerConfig { AccountKey = key, WelcomeLang = new Dictionary<string, string> { { "zh-CN", "你好" } }, CreateDate = DateTime.Now });
            // The widget config is found by AccountKey through "_id" and GetByID, so that key is
            // the record's id; setting WelcomeLang.en-US adds a second entry and keeps the first.
            Assert.Equal(1, widgets.UpdateDocs(Query.EQ("_id", key), new UpdateBuilder().Set("WelcomeLang.en-US", "Hello")));
            Assert.Equal(new[] { "你好", "Hello" }, widgets.GetByID(key).WelcomeLang.Values);

            var bao = new TB_BaoConfigBLL();
            bao.Create(new TB_BaoConfig { SesameKey = "older" });
            var newest = bao.Create(new TB_BaoConfig { SesameKey = Make.Id(), QQ = new List<string> { "10001" } });
            // Get returns the newest BaoConfig, not the older one.
            Assert.Equal(newest.SesameKey, bao.Get().SesameKey);
        }

        [Fact]
        public void Slip6_a_feedback_update_sets_title_email_and_description()
        {
            var bll = new TB_FeedBackBLL();
            var fb = bll.Create(new TB_FeedBack { Title = "t", Email = "e@x", Desc = "d" });
            // UpdateDocs with an entity writes title, email and description and returns 1.
            Assert.Equal(1, bll.UpdateDocs(new TB_FeedBack { Id = fb.Id, Title = "T2", Email = "e2@x", Desc = "D2" }));
            var stored = bll.GetByID(fb.Id.ToString());
            Assert.Equal(new[] { "T2", "e2@x", "D2" }, new[] { stored.Title, stored.Email, stored.Desc });
        }

        [Fact]
        public void Slip8_system_config_get_returns_the_newest_record()
        {
            var bll = new TB_System_ConfigBLL();
            bll.Create(new TB_System_Config { SOIsFree = true });
            var newest = bll.Create(new TB_System_Config { SOIsFree = false });
            // Get returns the newest config record, so its SOIsFree is false.
            var got = bll.Get();
            Assert.Equal(newest.Id, got.Id);
            Assert.False(got.SOIsFree);
        }
    }
}
