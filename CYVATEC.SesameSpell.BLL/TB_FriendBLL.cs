/*
 * Business layer over friend-list documents. Each document is keyed by an Account string and holds
 * a Friends array whose entries carry Friend, CreateTime, RemarkName and GroupName. The plain
 * methods pass straight through to a TB_FriendDAL instance. The friend methods build MongoDB query
 * and update builders and send them through dal.Update. AddFriend and RemoveFriend read both sides
 * of a link with GetByAccount before pushing or pulling entries, while the remark and group
 * methods edit single array entries in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVATEC.SesameSpell.DAL;
using CYVATEC.SesameSpell.Entity;
using System.Linq.Expressions;
using MongoDB.Driver;
using MongoDB.Driver.Builders;

namespace CYVATEC.SesameSpell.BLL
{
	public class TB_FriendBLL
	{
		/// <summary>
		/// Each instance owns its own data-access object, and every method in this class reads or
		/// writes through it.
		/// </summary>
		TB_FriendDAL dal = new TB_FriendDAL();

		public TB_Friend Create(TB_Friend model)
		{
			model = dal.Create(model);
			return model;
		}
		public IList<TB_Friend> Create(IList<TB_Friend> list)
		{
			list = dal.Create(list);
			return list;
		}
		public TB_Friend GetByID(string Id)
		{
			TB_Friend model = dal.GetByID(Id);
			return model;
		}

		public TB_Friend GetByAccount(string Account)
		{
			TB_Friend model = dal.GetByAccount(Account);
			return model;
		}
		/// <summary>
		/// The LINQ filter, limit, sort map and field list go to the DAL unchanged; the IMongoQuery
		/// overload below does the same for a builder query.
		/// </summary>
		public IList<TB_Friend> FindAsByWhere(Expression<Func<TB_Friend, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{

			IList<TB_Friend> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
			return list;
		}
		public IList<TB_Friend> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{
			IList<TB_Friend> list = dal.FindAsByWhere(query, limit, orderby, fields);
			return list;
		}
		/// <summary>
		/// The total match count comes back through recordCountcount, and page and itemCount
		/// default to 0 and are passed on as given.
		/// </summary>
		public IList<TB_Friend> FindAsPage(Expression<Func<TB_Friend, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
		{
			IList<TB_Friend> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
			return list;
		}
		public IList<TB_Friend> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
		{
			IList<TB_Friend> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
			return list;
		}
		public long UpdateDocs(Expression<Func<TB_Friend, bool>> queryExpression, TB_Friend model)
		{
			long count = dal.UpdateDocs(queryExpression, model);
			return count;
		}
		public long UpdateDocs(TB_Friend model)
		{
			long count = dal.UpdateDocs(model);
			return count;
		}
		/// <summary>
		/// A prebuilt update goes through dal.Update, the same call the friend methods below use
		/// for their array edits.
		/// </summary>
		public long UpdateDocs(IMongoQuery query, UpdateBuilder update)
		{
			long count = dal.Update(query, update);
			return count;
		}
		public long RemoveDocs(Expression<Func<TB_Friend, bool>> queryExpression)
		{
			long count = dal.RemoveDocs(queryExpression);
			return count;
		}

		/**
		 * 添加新的好友
		 * @Account  和谁成为好友
		 * @FriendId 谁想成为好友
		 * */
		public bool AddFriend(string AccountId, string FriendId)
		{
			// Both IDs must resolve to accounts, and a missing one returns false before anything
			// is read from or written to the friend collection.
			TB_AccountBLL AccountBLL = new TB_AccountBLL();
			TB_Account Account = AccountBLL.GetByID(AccountId);
			if (Account == null)
				return false;
			TB_Account Friend = AccountBLL.GetByID(FriendId);
			if (Friend == null)
				return false;
			string personId = string.Empty;
			string friendId = string.Empty;
			// Friend documents are keyed by the accounts' Email values rather than the IDs passed
			// in, so every lookup, query and entry below uses these two strings.
			personId = Account.Email;
			friendId = Friend.Email;
			IMongoQuery query = MongoDB.Driver.Builders.Query.Null;
			var update = new UpdateBuilder();
			List<TB_Friend> entity = null;

			long count = 0;
			List<Friends> Friends = new List<Friends>();
			// One timestamp is shared so both sides of the new link record the same CreateTime.
			DateTime createTime = DateTime.Now;
			Friends.Add(new Friends { Friend = friendId, CreateTime = createTime });
			// Both documents are read before any write, so each existence and link check below
			// sees the state from before this call.
			TB_Friend personDoc = dal.GetByAccount(personId);
			TB_Friend friendDoc = dal.GetByAccount(friendId);
			if (personDoc != null)
			{
				// A link already present on the person's side returns false with nothing written.
				var linked = personDoc.Friends.Any(i => i.Friend == friendId);
				if (linked)
				{
					return false;
				}

				query = MongoDB.Driver.Builders.Query.EQ("Account", personId);
				// PushEachWrapped appends the one-element array to the existing Friends array of
				// the document matched by Account.
				update.PushEachWrapped("Friends", Friends.ToArray());
				count =  dal.Update(query, update);				
			}
			else
			{
				// With no document yet for this account, a new one holding just this entry is
				// queued for insertion instead of updated.
				entity = new List<TB_Friend>();
				entity.Add(new TB_Friend { Friends = Friends, Account = personId });
			}
			// A fresh list is needed because the queued person document may still hold a reference
			// to the previous one.
			Friends = new List<Friends>();
			Friends.Add(new Friends { Friend = personId, CreateTime = createTime });
			if (friendDoc != null)
			{
				var linked = friendDoc.Friends.Any(i => i.Friend == personId);
				if (linked)
				{
					return false;
				}
				update = new UpdateBuilder();
				query = MongoDB.Driver.Builders.Query.EQ("Account", friendId);
				update.PushEachWrapped("Friends", Friends.ToArray());
				count = dal.Update(query, update);				
			}
			else
			{
				// The list may already hold the queued person document, in which case both new
				// documents are inserted together.
				if (entity == null)
					entity = new List<TB_Friend>();
				entity.Add(new TB_Friend { Friends = Friends, Account = friendId });
			}
			// The queued documents are inserted in one batch, and count becomes the number queued,
			// replacing any update count; for example, a pair where neither document exists yields
			// 2.
			if (entity != null && entity.Count > 0)
			{
				dal.Create(entity);
				count = entity.Count;
			}

			// The result reflects only whichever step last set count.
			if (count > 0)
				return true;
			else
				return false;
		}

		/**
		 * 删除好友
		 * @Account  和谁成为好友是否删除
		 * @FriendId 谁想成为好友是否删除
		 * 
		 * */
		public bool RemoveFriend(string Account, string Friend,int RemoveType)
		{
			// RemoveType 1 removes the link from both documents; any other value removes the
			// friend from Account's list only.
			IMongoQuery query = MongoDB.Driver.Builders.Query.Null;
			var update = new UpdateBuilder();
			query = MongoDB.Driver.Builders.Query.EQ("Account",Account);
			TB_Friend f=dal.GetByAccount(Account);
			if (f == null)
				return false;
			// The exact stored entry is pulled so that the whole array element matches, including
			// its remark, group and time.
			var entry = f.Friends.Find(p => p.Friend == Friend);
			update.PullWrapped("Friends", entry);
			long count = dal.Update(query, update);
			// The reverse side is touched only when the first pull reported a change.
			if (RemoveType == 1&&count>0)
			{
				update = new UpdateBuilder();
				query = MongoDB.Driver.Builders.Query.EQ("Account", Friend);
				f = dal.GetByAccount(Friend);
				// A friend with no friend document has no side to remove.
				if (f == null)
					return true;
				entry = f.Friends.Find(p => p.Friend == Account);
				update.PullWrapped("Friends", entry);
				count = dal.Update(query, update);
			}
			// With RemoveType 1, the result reflects the second pull alone.
			if(count>0)
				return true;
			else
				return false;
		}
		/**
		 * 修改好友备注名
		 * @RemarkName 备注名
		 * @AccountId  用户
		 * @FriendId 好友
		 * 
		 * */
		public bool ModifyFriend(string RemarkName,string AccountId, string FriendId)
		{
			IMongoQuery query = MongoDB.Driver.Builders.Query.Null;
			var update = new UpdateBuilder();
			// The query needs the Friends.Friend condition so that the positional $ in the update
			// targets the first array element holding FriendId.
			query = MongoDB.Driver.Builders.Query.And(
				MongoDB.Driver.Builders.Query.EQ("Account", AccountId),
				MongoDB.Driver.Builders.Query.EQ("Friends.Friend", FriendId));
			update.Set("Friends.$.RemarkName", RemarkName);
			long count = dal.Update(query, update);
			if (count > 0)
				return true;
			else
				return false;
		}

		/// <summary>
		/// 获取好友分组列表
		/// </summary>
		public IList<string> GetGroupList(string Account)
		{
			// Account is matched as given here, with no ID-to-Email resolution.
			IMongoQuery query = MongoDB.Driver.Builders.Query.EQ("Account", Account);
			// This returns the distinct GroupName values found across the matched document's
			// Friends entries.
			return dal.getDistinct("Friends.GroupName", query);
		}

		/// <summary>
		///  好友分组重命名
		/// </summary>
		public bool FriendGroupRenaming(string oldval, string newval, string Account)
		{
			// An unchanged name counts as success, and no write is made.
			if (oldval == newval)
				return true;
			TB_Friend friend = dal.GetByAccount(Account);
			IMongoQuery query = MongoDB.Driver.Builders.Query.EQ("Account", Account);
			var update = new UpdateBuilder();
			int index = -1;
			if (friend != null)
			{
				List<Friends> FriendsList = new List<Friends>();
				// An empty or null oldval also gathers entries with no group, so ungrouped friends
				// can be moved under newval.
				if (string.IsNullOrEmpty(oldval))
				{
					FriendsList = friend.Friends.FindAll(p => p.GroupName == oldval || string.IsNullOrEmpty(p.GroupName));
				}
				else
				{
					FriendsList = friend.Friends.FindAll(p => p.GroupName == oldval);
				}
				if (FriendsList != null && FriendsList.Count > 0)
				{
					foreach (var pairs in FriendsList)
					{
						// Each match's position in the loaded array becomes one Set in a single
						// update; for example, matches at 0 and 3 set Friends.0.GroupName and
						// Friends.3.GroupName.
						index = friend.Friends.IndexOf(pairs);
						if (index >= 0)
							update.Set("Friends." + index + ".GroupName", newval);
					}
				}
			}
			// When the account has no document or no friend matches, the update holds no
			// operations and is not sent, as an empty update would replace the document.
			long count = index >= 0 ? dal.Update(query, update) : 0;
			if (count > 0)
				return true;
			else
				return false;
		}

		/**
		 * 设置好友所在的组
		 * @Account  用户
		 * @Gname 输入的组名
		 * @FriendId 要移动分组的好友
		 * 
		 * */
		public bool FriendRemoveGroup(string FriendId, string Gname,string Account)
		{
			TB_AccountBLL AccountBLL = new TB_AccountBLL();
			// FriendId is resolved to the friend's Email, the value stored in Friends entries, and
			// an unknown ID returns false.
			TB_Account friendAccount = AccountBLL.GetByID(FriendId);
			if (friendAccount == null)
				return false;

			IMongoQuery query = MongoDB.Driver.Builders.Query.Null;
			var update = new UpdateBuilder();
			// Account is matched as given, while the Friends.Friend condition lets the positional
			// $ below pick the friend's entry.
			query = MongoDB.Driver.Builders.Query.And(MongoDB.Driver.Builders.Query.EQ("Account", Account),
				MongoDB.Driver.Builders.Query.EQ("Friends.Friend", friendAccount.Email));
			update.Set("Friends.$.GroupName", Gname);
			long count = dal.Update(query, update);
			if (count > 0)
				return true;
			else
				return false;
		}
	}
}
