/*
 * Exercises agent-to-agent IM through its BLL classes: friend lists and friend groups, offline
 * message delivery, chat groups, and the in-memory list of online IM users. Friend documents are
 * looked up by account email, while AddFriend takes account ids, so the tests make agents with
 * Make.Agent and switch between Id and Email. FriendsOf flattens a TB_Friend document to the
 * Friend values it lists, in stored order, and most assertions compare that array against emails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVATEC.SesameSpell.BLL;
using CYVATEC.SesameSpell.Entity;
using Xunit;

namespace CYVATEC.SesameSpell.Tests
{
    /// <summary>J16 agent-to-agent IM: friends, groups, IM messages, chat groups and online IM users.</summary>
    public class ImTests
    {
        readonly TB_FriendBLL friends = new TB_FriendBLL();

        static string[] FriendsOf(TB_Friend doc) { return doc.Friends.Select(f => f.Friend).ToArray(); }

        [Fact]
        public void J16_Friends_Groups_OfflineMessages_ChatGroups_AndOnlineUsers()
        {
            Host.NewRequest();
            TB_Account ann = Make.Agent(Make.Id()), bob = Make.Agent(Make.Id());
            string annId = ann.Id.ToString(), bobId = bob.Id.ToString();

            // One AddFriend call writes both sides, so each of ann and bob lists the other.
            Assert.True(friends.AddFriend(annId, bobId));
            Assert.Equal(new[] { bob.Email }, FriendsOf(friends.GetByAccount(ann.Email)));
            Assert.Equal(new[] { ann.Email }, FriendsOf(friends.GetByAccount(bob.Email)));
            // GetFriendList turns the friend emails back into account documents.
            Assert.Equal(new[] { bob.Email }, new TB_AccountBLL().GetFriendList(FriendsOf(friends.GetByAccount(ann.Email))).Select(a => a.Email));
            // FriendRemoveGroup with bob's id puts bob under the group Team in ann's list, and
            // GetGroupList then names that group.
            Assert.True(friends.FriendRemoveGroup(bobId, "Team", ann.Email));
            Assert.Equal(new[] { "Team" }, friends.GetGroupList(ann.Email));
            Assert.False(friends.FriendGroupRenaming("Nobody", "Empty", ann.Email));   // no friend in it: nothing is written
            // bob is still ann's only friend after the refused rename.
            Assert.Equal(new[] { bob.Email }, FriendsOf(friends.GetByAccount(ann.Email)));

            var ims = new TB_IMMessageBLL();
            // The message is stored undelivered, with Status 0 and bob listed in OfflineUser.
            TB_IMMessage sent = ims.Create(new TB_IMMessage { SenderId = annId, RecipientsId = bobId, SrcLangTxt = "hi", Status = 0, OfflineUser = new[] { bobId }, Time = DateTime.Now });
            // UpdateOfflineMsg for bob reports one message updated. The read below shows that it
            // set Status to 1 and took bob out of OfflineUser.
            Assert.Equal(1, ims.UpdateOfflineMsg(bobId));
            TB_IMMessage delivered = ims.GetByID(sent.Id.ToString());
            Assert.Equal(1, delivered.Status);
            Assert.Empty(delivered.OfflineUser);

            var groups = new TB_IMChatGroupBLL();
            groups.Create(new TB_IMChatGroup { GroupName = "sales", CreateUser = annId, GroupUser = new[] { annId, bobId }, CreateDate = DateTime.Now });
            // bob is a member of the group but not its creator, so the group is found through
            // GroupUser.
            Assert.Equal(new[] { "sales" }, groups.GetByUserId(bobId).Select(g => g.GroupName));

            var chat = new ChatBaseBLL();
            chat.CreateUser(new IMUser { Id = annId, Account = ann, connectionId = Make.Id() });
            // Assert.Same shows that the in-memory user holds the very account object that was
            // given to CreateUser.
            Assert.Same(ann, chat.GetAccountEmail(ann.Email).Account);
            // Setting status 1 makes ann one of the users RemoveIsDisconnected drops, so
            // GetAccount then returns null.
            chat.ChangeStatus(annId, 1);
            chat.RemoveIsDisconnected();
            Assert.Null(chat.GetAccount(annId));
        }

        [Fact]
        public void RemoveFriend_TakesBothSidesOnlyWhenAsked()
        {
            Host.NewRequest();
            TB_Account ann = Make.Agent(Make.Id()), bob = Make.Agent(Make.Id()), cat = Make.Agent(Make.Id());
            friends.AddFriend(ann.Id.ToString(), bob.Id.ToString());
            friends.AddFriend(ann.Id.ToString(), cat.Id.ToString());

            // Mode 0 removes bob from ann's list only, and bob still lists ann.
            Assert.True(friends.RemoveFriend(ann.Email, bob.Email, 0));
            Assert.Equal(new[] { ann.Email }, FriendsOf(friends.GetByAccount(bob.Email)));
            // Mode 1 removes both sides, so cat's list is left empty too.
            Assert.True(friends.RemoveFriend(ann.Email, cat.Email, 1));
            Assert.Empty(FriendsOf(friends.GetByAccount(ann.Email)));
            Assert.Empty(FriendsOf(friends.GetByAccount(cat.Email)));
            // Both sides asked for, but the friend has no friend list of its own.
            TB_Account dan = Make.Agent(Make.Id());
            friends.AddFriend(ann.Id.ToString(), dan.Id.ToString());
            // dan's own friend document is deleted, so the second side has nothing to pull from.
            friends.RemoveDocs(f => f.Account == dan.Email);
            // RemoveFriend still returns true and still clears ann's side.
            Assert.True(friends.RemoveFriend(ann.Email, dan.Email, 1));
            Assert.Empty(FriendsOf(friends.GetByAccount(ann.Email)));
        }

        [Fact]
        public void FriendUpdate_StoresTheAccount_AndAddsEachFriend()
        {
            string a = Make.Id(), b = Make.Id(), c = Make.Id(), renamed = Make.Id() + "@agents.test";
            TB_Friend doc = friends.Create(new TB_Friend { Account = Make.Id() + "@agents.test", Friends = new List<Friends> { new Friends { Friend = a, CreateTime = DateTime.Now } } });

            var more = new List<Friends> { new Friends { Friend = b, CreateTime = DateTime.Now }, new Friends { Friend = c, CreateTime = DateTime.Now } };
            // The update replaces Account with renamed, but it appends b and c after a rather than
            // replacing the Friends list.
            Assert.Equal(1, friends.UpdateDocs(new TB_Friend { Id = doc.Id, Account = renamed, Friends = more }));
            Assert.Equal(new[] { a, b, c }, FriendsOf(friends.GetByAccount(renamed)));
        }
    }
}
