/*
 * Exercises the game's VK screen against VkStandIn, which holds the friends, group memberships,
 * invites and request log that the tests seed and read. Build assembles the screen's objects under
 * an inactive root with its pop-ups hidden and wires GuiVk, GuiVkButtonCommands and
 * GuiVkGroupChecker to them. It then activates the root and runs one step, so startup code runs
 * only after every reference is set. Tests call login, friends, group and offer actions, advance
 * simulated time with Host.Run or Host.Step so that VK answers arrive, and then check labels,
 * pop-up visibility, opened URLs, requests and stored counters.
 */
using System.Linq;
using Altevel;
using com.playGenesis.VkUnityPlugin;
using TALVANIX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// The VK screen (GuiVk, its login pop-up, a group checker, the login offer) built as a scene load would, on the VK stand-in.
    public class VkTests : WorldTest
    {
        /// <summary>
        /// Group ids that the tests compare with VkStandIn.Groups and with the groups.join request
        /// URL.
        /// </summary>
        const long Altevel = 133586894, MmGames = 120296177, VkGames = 78616012;
        /// <summary>
        /// Build sets these fields, and each call replaces them, so after a rebuild they refer to
        /// the newest screen.
        /// </summary>
        GuiVk vk;
        GameObject user, friendPopUp, loginPopUp, joinPopUp;
        GuiVkGroupChecker checker;
        GuiVkButtonCommands commands;

        /// <summary>
        /// With offer, Build adds an Offer object whose GuiVkShowIfNotLoggenIn targets the login
        /// pop-up, which the login-offer tests need.
        /// </summary>
        GameObject Build(bool offer = false)
        {
            var root = new GameObject("VkScreen", typeof(RectTransform));
            root.SetActive(false);
            root.AddComponent<GuiExitKey>();
            root.AddComponent<AboutUs>();
            vk = root.AddComponent<GuiVk>();
            vk.LogTextButton = Ui(root, "LogText").AddComponent<Text>();
            // Phrase reads this component's phrase name; the tests expect VkEnter while logged out
            // and VkExit while logged in.
            vk.LogTextButton.gameObject.AddComponent<LeanLocalizedText>();
            user = vk.User = Ui(root, "User");
            // The User object's Text and Image are where the tests look for the profile name and
            // photo.
            Ui(user, "Name").AddComponent<Text>();
            Ui(user, "Photo").AddComponent<Image>();
            // The friends pop-up starts hidden, so a test can tell when the friends flow opens it.
            friendPopUp = vk.FriendPopUp = Ui(root, "FriendPopUp", false);
            vk.FriendsList = Ui(friendPopUp, "FriendsList");
            loginPopUp = Ui(root, "LoginPopUp", false);
            loginPopUp.AddComponent<GuiExitKey>();
            commands = loginPopUp.AddComponent<GuiVkButtonCommands>();
            checker = Ui(root, "GroupButton").AddComponent<GuiVkGroupChecker>();
            checker.gameObject.AddComponent<AboutUs>();
            joinPopUp = checker.PopUp = Ui(root, "JoinPopUp", false);
            if (offer)
            {
                var o = Ui(root, "Offer");
                o.AddComponent<GuiExitKey>();
                o.AddComponent<GuiVkShowIfNotLoggenIn>().VkSentencePopUp = loginPopUp;
            }
            // Activating last and then stepping once lets the components start only after every
            // field above is assigned.
            root.SetActive(true);
            Host.Step();
            return root;
        }

        static GameObject Ui(GameObject parent, string name, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        string Phrase { get { return vk.LogTextButton.GetComponent<LeanLocalizedText>().PhraseName; } }

        GuiFriendVkInfo[] OpenFriends()
        {
            // Two friends with ids 7 and 8, listed in that order, whose names and photos the
            // friends test checks.
            VkStandIn.Friends.Add(new VKUser { id = 7, first_name = "Ann", last_name = "Lee", photo_100 = "http://localhost/7.png" });
            VkStandIn.Friends.Add(new VKUser { id = 8, first_name = "Bob", last_name = "Ray", photo_100 = "http://localhost/8.png" });
            Build();
            // The first call, made while logged out, is expected only to log in and leave the
            // pop-up closed; the second call opens and fills it, and the 2 seconds allow time for
            // the photos to arrive.
            vk.SetFriendsList();
            Host.Run(0.5f);
            Assert.True(vk.VkApi.IsUserLoggedIn);
            Assert.False(friendPopUp.activeSelf);
            vk.SetFriendsList();
            Host.Run(2f);
            return vk.FriendsList.GetComponentsInChildren<GuiFriendVkInfo>();
        }

        [Fact]
        public void GuiVkFollowsLoginAndLogout()
        {
            Build();
            Assert.Equal("VkEnter", Phrase);
            Assert.False(user.activeSelf);
            vk.LogInOut();
            Host.Run(0.5f);
            Assert.Equal("VkExit", Phrase);
            Assert.True(user.activeSelf);
            Assert.Equal("Local User", user.GetComponentInChildren<Text>().text);
            Assert.NotNull(user.GetComponentInChildren<Image>().sprite);
            vk.LogInOut();
            Assert.Equal("VkEnter", Phrase);
            Assert.False(user.activeSelf);
        }

        [Fact]
        public void GuiVkOnAReloadedScreenFollowsLogin()
        {
            // Destroying the first screen and building a second one checks that the new GuiVk
            // still follows the login.
            Object.Destroy(Build());
            Host.Step();
            Build();
            vk.LogInOut();
            Host.Run(0.5f);
            Assert.Equal("VkExit", Phrase);
        }

        [Fact]
        public void FriendsPopUpListsFriendsAndInvitesOne()
        {
            var friends = OpenFriends();
            Assert.True(friendPopUp.activeSelf);
            Assert.Equal(new long[] { 7, 8 }, friends.Select(f => f.Id));
            Assert.Equal("Bob Ray", friends[1].GetComponentInChildren<Text>().text);
            Assert.NotNull(friends[1].GetComponentInChildren<Image>().sprite);
            // Inviting only the second list entry is expected to send exactly one invite, for id
            // 8.
            friends[1].GetComponent<GuiVkButtonCommands>().InviteFriend();
            Host.Run(0.1f);
            Assert.Equal(new long[] { 8 }, VkStandIn.Invited);
        }

        [Fact]
        public void GuiVkJoinsGroupsOrOpensTheirPages()
        {
            Build();
            vk.LogInOut();
            Host.Run(0.5f);
            // After login, the user is expected to be in the Altevel and MmGames groups but not in
            // VkGames.
            Assert.Equal(new[] { Altevel, MmGames }, VkStandIn.Groups.OrderByDescending(g => g));
            Assert.True(vk.IsMemberOfAltevelGames);
            Assert.False(vk.IsMemberOfVkGames);
            vk.JoinVkGamesGroup();
            Host.Run(0.5f);
            Assert.Contains(VkGames, VkStandIn.Groups);
            Assert.True(vk.IsMemberOfVkGames);
            // Once the user is a member, each join call opens the group's page instead, so the
            // URLs follow the call order: VkGames, then Altevel.
            vk.JoinVkGamesGroup();
            vk.JoinAltevelGroup();
            Assert.Equal(new[] { AboutUs.VKGAMES_URL, AboutUs.VK_URL }, Host.OpenedUrls);
        }

        [Fact]
        public void GuiVkTriesTheJoinsOnceWhenAGroupDoesNotTakeTheUser()
        {
            Build();
            vk.LogInOut();
            // Taking the user out of Altevel on each of 20 frames must still produce exactly one
            // groups.join request for it.
            for (int i = 0; i < 20; i++) { VkStandIn.Groups.Remove(Altevel); Host.Step(); }
            Assert.Single(VkStandIn.Requests, r => r.url == "groups.join?group_id=" + Altevel);
        }

        [Fact]
        public void LoginPopUpLogsInHidesAndJoinsGroups()
        {
            // Altevel is already a membership, so logging in through the pop-up should still join
            // MmGames.
            VkStandIn.Groups.Add(Altevel);
            Build(true);
            Assert.True(loginPopUp.activeSelf);
            commands.LogIn();
            Host.Run(0.5f);
            Assert.True(vk.VkApi.IsUserLoggedIn);
            Assert.False(loginPopUp.activeSelf);
            Assert.Contains(MmGames, VkStandIn.Groups);
        }

        [Fact]
        public void GroupCheckerLogsInThenOpensPageOrJoinPopUp()
        {
            Build();
            checker.CheckOrJoinGroup();
            Host.Run(0.5f);
            Assert.True(vk.VkApi.IsUserLoggedIn);
            Assert.False(joinPopUp.activeSelf);
            checker.CheckOrJoinGroup();
            Assert.Equal(new[] { AboutUs.VK_URL }, Host.OpenedUrls);
            // Switching to the VkGames group, which the user has not joined, is expected to show
            // the join pop-up instead of opening a page.
            checker.VkGroup = GuiVkGroupChecker.Group.VkGames;
            checker.CheckOrJoinGroup();
            Assert.True(joinPopUp.activeSelf);
        }

        [Fact]
        public void LoginOfferedOncePerSessionTwiceInAll()
        {
            // The second Build in the same session must not show the offer again.
            Build(true);
            Assert.True(loginPopUp.activeSelf);
            Build(true);
            Assert.False(loginPopUp.activeSelf);
            for (int session = 2; session <= 3; session++)
            {
                // Restarting on the same DataPath starts a new session that keeps the saved prefs;
                // the offer is expected in session 2 but not in session 3, so the counter stops at
                // 2.
                Example.Scenes.Start(DataPath);
                Build(true);
                Assert.Equal(session == 2, loginPopUp.activeSelf);
            }
            Assert.Equal(2, EncryptedPrefs.GetInt("AmountOfVkLoginOffered", 0));
        }

        [Fact]
        public void VkManagerLogsInAsksProfileAndLogsOut()
        {
            var manager = new GameObject("VKManager").AddComponent<VKManager>();
            manager.Login();
            Host.Step();
            Assert.True(VkApi.VkApiInstance.IsUserLoggedIn);
            manager.GetCurrentProfileInfo();
            Host.Step();
            // Exactly one request is expected, the profile query for the logged-in user's id.
            Assert.Equal("account.getProfileInfo?user_id=" + VkApi.CurrentToken.user_id, VkStandIn.Requests.Single().url);
            manager.Logout();
            Assert.False(VkApi.VkApiInstance.IsUserLoggedIn);
        }

        [Fact]
        public void AnswersWithErrorsAfterLogoutAreHandedOnAndChangeNothing()
        {
            Build();
            // Both flags start true, so the test can see that the failed answers arriving after
            // logout leave them unchanged.
            vk.IsMemberOfAltevelGames = vk.IsMemberOfVkGames = true;
            vk.LogInOut();
            Host.Step();
            // The friends request goes out while logged in and logout follows at once; after 2
            // seconds its error answer is expected at GlobalErrorHandler, with no friend entries
            // and an empty name.
            vk.SetFriendsList();
            vk.LogInOut();
            Host.Run(2f);
            Assert.True(vk.IsMemberOfAltevelGames && vk.IsMemberOfVkGames);
            // Passing true includes inactive children, because the User object may be hidden after
            // logout.
            Assert.Equal("", user.GetComponentInChildren<Text>(true).text);
            Assert.False(vk.VkApi.IsUserLoggedIn);
            Assert.Empty(VkStandIn.Groups);
            Assert.StartsWith("apps.getFriendsList", GlobalErrorHandler.Instance.Notification.Notified.Single().url);
            Assert.Equal(0, vk.FriendsList.transform.childCount);
        }
    }
}
