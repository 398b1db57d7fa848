/*
 * Drives each guild job end to end by typing and clicking in the example's scenes while the
 * in-process server holds the guilds and accounts. Every test builds its guilds and accounts on
 * the server, opens the guild box as one account, then checks two things: the message that Ok
 * returns, and the server-side account or guild fields. The helpers share one order of work: Guild
 * seeds the server, Open logs in and waits for the right box, and Page switches tabs and waits for
 * the page counter. Several tests also check the client's SelfData so that the client copy stays
 * in step with the server.
 */
using System;
using UnityEngine;

using static Tests.Harness;

namespace Tests
{
	// The guild jobs, each through the example's scenes and the in-process server.
	public class SocietyTests
	{
		// A guild with its captain.
		static GameServer.Guild Guild (Harness h, string name, long gold = 0, string captain = "会长")
		{
			// The captain is stored first so that AddGuild can link the guild to that account;
			// FindAccount on CaptainID later leads back to it.
			GameServer.Guild g = h.Server.AddGuild (name, Stored (h, captain));
			g.Gold = gold;
			// The notice is the guild's name plus a fixed suffix, which lets the info pages be
			// checked against a value known ahead of time.
			g.Info = name + "的公告";
			return g;
		}

		// Logs a in and clicks the guild button; a member's box then shows the info page.
		static void Open (Harness h, GameServer.Account a)
		{
			h.Login (a.AccountName);
			h.Command ("click ButtonSociety");
			// The value "无" marks an account that is in no guild; such an account gets the join
			// box rather than the info page, so its caller waits for that box instead.
			if (a.Society != "无")
			{
				Assert.True (h.WaitFor (() => Active ("SocietyInfoPage/LabelName")), h.Show ());
			}
		}

		static GameServer.Account Captain (Harness h, GameServer.Guild g)
		{
			return h.Server.FindAccount (g.CaptainID);
		}

		// Opens a page by its toggle and waits for its page label.
		static void Page (Harness h, string toggle, string page, string label)
		{
			h.Command ("click " + toggle);
			// The check needs both the active page and the label text, because a page label from a
			// previous view could still be showing. The label is a counter such as "1/2", meaning
			// the current page over the page count.
			Assert.True (h.WaitFor (() => Active (page + "/LabelPage") && Text (page + "/LabelPage") == label), h.Show ());
		}

		[Fact]
		public void GuildButtonOpensTheGuildBoxOnTheInfoPageAndTogglesSwitchPages ()
		{
			using (Harness h = new Harness ())
			{
				GameServer.Guild g = Guild (h, "龙之公会", 12345);
				Open (h, Stored (h, "成员", g));
				Assert.Equal ("龙之公会", Text ("SocietyInfoPage/LabelName"));
				Assert.Equal ("会长", Text ("SocietyInfoPage/LabelCaptain"));
				Assert.Equal ("12345", Text ("SocietyInfoPage/LabelGold"));
				Assert.Equal ("龙之公会的公告", Text ("SocietyInfoPage/LabelInfo"));
				Page (h, "TogglePageList", "SocietyListPage", "1/1");
				// Switching tabs must hide the page that was shown before; each toggle step checks
				// this for the previous page.
				Assert.False (Active ("SocietyInfoPage"));
				Page (h, "TogglePageMember", "SocietyMemberPage", "1/1");
				Assert.False (Active ("SocietyListPage"));
				Page (h, "TogglePageMessage", "SocietyMessagePage", "1/1");
				// The info page comes back at once without a wait, so it is checked directly
				// rather than through WaitFor.
				h.Command ("click TogglePageInfo");
				Assert.True (Active ("SocietyInfoPage") && !Active ("SocietyMessagePage"), h.Show ());
			}
		}

		[Fact]
		public void ExitAsksThenLeaves ()
		{
			using (Harness h = new Harness ())
			{
				GameServer.Account a = Stored (h, "成员", Guild (h, "龙之公会"));
				Open (h, a);
				h.Command ("click SocietyInfoPage/ButtonExit");
				Assert.Equal ("你确定要退出龙之公会公会吗?", Text ("MessageBox2/LabelInfo"));
				// The half-second wait lets a cancelled confirm settle, so the unchanged guild
				// below proves that cancel sent nothing.
				h.Command ("click MessageBox2/ButtonCancel");
				h.Command ("wait 0.5");
				Assert.Equal ("龙之公会", a.Society);
				h.Command ("click SocietyInfoPage/ButtonExit");
				h.Command ("click MessageBox2/ButtonOK");
				Assert.Equal ("您已退出公会[龙之公会]。", Ok (h));
				Assert.Equal ("无", a.Society);
				// Leaving must clear the client's own SelfData as well as the server account, or
				// the client would still show the old guild.
				Assert.Equal ("无", SmartFoxConnection.Instance.SelfData.GetUtfString ("Society"));
			}
		}

		[Fact]
		public void JoinByReferrerChecksTheAccount ()
		{
			using (Harness h = new Harness ())
			{
				GameServer.Guild g = Guild (h, "龙之公会");
				GameServer.Account a = Stored (h, "新人");
				Open (h, a);
				// An account with no guild gets the join box by itself after the guild button, so
				// the test waits for that box.
				Assert.True (h.WaitFor (() => Active ("SocietyJoinBox")), h.Show ());
				// Three referrer inputs are tried in turn: "x" fails the length check, "nobody" is
				// not a stored account, and the captain's account name joins that captain's guild.
				h.Command ("type SocietyJoinBox/InputAccount x");
				h.Command ("click SocietyJoinBox/ButtonJoin");
				Assert.Equal ("推荐人帐号长度输入有误.", Ok (h));
				h.Command ("type SocietyJoinBox/InputAccount nobody");
				h.Command ("click SocietyJoinBox/ButtonJoin");
				Assert.Equal ("推荐人帐号不存在,请检查后重新输入。", Ok (h));
				h.Command ("type SocietyJoinBox/InputAccount " + Captain (h, g).AccountName);
				h.Command ("click SocietyJoinBox/ButtonJoin");
				Assert.Equal ("您已成功加入公会[龙之公会]。", Ok (h));
				// After a successful join the join box closes, and the guild button now opens the
				// info page.
				Assert.False (Active ("SocietyJoinBox"));
				Assert.Equal ("龙之公会", a.Society);
				h.Command ("click ButtonSociety");
				Assert.True (h.WaitFor (() => Active ("SocietyInfoPage/LabelName")), h.Show ());
			}
		}

		[Fact]
		public void JoinFromTheListsDetailBox ()
		{
			using (Harness h = new Harness ())
			{
				GameServer.Account a = Stored (h, "成员", Guild (h, "龙之公会"));
				Guild (h, "虎之公会", 500, "虎王");
				Open (h, a);
				Page (h, "TogglePageList", "SocietyListPage", "1/1");
				// The list item found here belongs to the other guild, so its detail box shows the
				// tiger guild's captain, gold and notice.
				h.Command ("click SocietyItem");
				Assert.Equal ("虎之公会", Text ("SocietyInfoBox/LabelName"));
				Assert.Equal ("虎王", Text ("SocietyInfoBox/LabelCaptain"));
				Assert.Equal ("500", Text ("SocietyInfoBox/LabelGold"));
				Assert.Equal ("虎之公会的公告", Text ("SocietyInfoBox/LabelInfo"));
				h.Command ("click SocietyInfoBox/ButtonJoin");
				// The first join is refused because the account is still in its own guild.
				Assert.Equal ("您已经加入了公会,请先退出原公会。", Ok (h));
				a.Society = "无"; // left meanwhile (the exit job's own test drives that)
				h.Command ("click SocietyInfoBox/ButtonJoin");
				Assert.Equal ("您已成功加入公会[虎之公会]。", Ok (h));
				Assert.Equal ("虎之公会", a.Society);
				Assert.Equal ("虎之公会", SmartFoxConnection.Instance.SelfData.GetUtfString ("Society"));
				// The join button stays enabled after a join, so the detail box can still be used.
				Assert.True (Enabled ("SocietyInfoBox/ButtonJoin"));
			}
		}

		[Fact]
		public void CreateChecksTheNameAndMakesTheCaptain ()
		{
			using (Harness h = new Harness ())
			{
				GameServer.Account a = Stored (h, "新人");
				Open (h, a);
				h.Command ("click SocietyJoinBox/ButtonCreate");
				// A two-character name is below the four-character minimum; the five-character
				// name on the next attempt passes.
				h.Command ("type SocietyCreateBox/InputName 凤凰");
				h.Command ("click SocietyCreateBox/ButtonCreate");
				Assert.Equal ("公会名称不得少于4个字符.", Ok (h));
				h.Command ("type SocietyCreateBox/InputName 凤凰之公会");
				h.Command ("click SocietyCreateBox/ButtonCreate");
				Assert.Equal ("公会[凤凰之公会]创建成功,您是会长。", Ok (h));
				Assert.False (Active ("SocietyCreateBox"));
				GameServer.Guild g = h.Server.FindGuild ("凤凰之公会");
				Assert.Equal (a.ID, g.CaptainID);
				Assert.Equal ("凤凰之公会", a.Society);
				// Only the create box closes on success; the join box behind it stays open and
				// must be closed before the guild button can reopen the guild box.
				h.Command ("click SocietyJoinBox/ButtonClose");
				h.Command ("click ButtonSociety");
				// The creator is now shown as captain, so the info page's captain label reads
				// "新人".
				Assert.True (h.WaitFor (() => Active ("SocietyInfoPage/LabelName") && Text ("SocietyInfoPage/LabelCaptain") == "新人"), h.Show ());
			}
		}

		[Fact]
		public void ListPagesSixteenGuildsAtATime ()
		{
			using (Harness h = new Harness ())
			{
				GameServer.Guild g = Guild (h, "公会00");
				// Seventeen guilds in total, 00 to 16 with two-digit names. At sixteen per page
				// this gives "1/2", with 16 rows first and one row, "公会16", on the second page.
				for (int i = 1; i < 17; i++)
				{
					Guild (h, "公会" + i.ToString ("D2"));
				}
				Open (h, Stored (h, "成员", g));
				Page (h, "TogglePageList", "SocietyListPage", "1/2");
				Assert.Equal (16, Player.Find ("SocietyListPage/Items").transform.childCount);
				// ButtonLast goes back a page. It is disabled on the first page and enabled on the
				// last, and ButtonNext does the reverse.
				Assert.False (Enabled ("SocietyListPage/ButtonLast"));
				Assert.True (Enabled ("SocietyListPage/ButtonNext"));
				h.Command ("click SocietyListPage/ButtonNext");
				Assert.True (h.WaitFor (() => Text ("SocietyListPage/LabelPage") == "2/2"), h.Show ());
				// The short wait lets the second page's rows be rebuilt before the single
				// remaining row is read.
				h.Command ("wait 0.1");
				Assert.Equal ("公会16", Text ("SocietyItem/LabelName"));
				Assert.Equal (1, Player.Find ("SocietyListPage/Items").transform.childCount);
				Assert.True (Enabled ("SocietyListPage/ButtonLast"));
				Assert.False (Enabled ("SocietyListPage/ButtonNext"));
			}
		}

		[Fact]
		public void MembersPageFiltersAndPages ()
		{
			using (Harness h = new Harness ())
			{
				GameServer.Guild g = Guild (h, "龙之公会");
				// Forty members plus the captain make 41 entries. Forty fit on the first page, so
				// the counter reads "1/2" and the second page holds "成员40".
				for (int i = 1; i <= 40; i++)
				{
					Stored (h, "成员" + i, g);
				}
				Open (h, Captain (h, g));
				Page (h, "TogglePageMember", "SocietyMemberPage", "1/2");
				Assert.Equal (40, Player.Find ("SocietyMemberPage/Items").transform.childCount);
				h.Command ("click SocietyMemberPage/ButtonNext");
				Assert.True (h.WaitFor (() => Text ("SocietyMemberPage/LabelPage") == "2/2"), h.Show ());
				h.Command ("wait 0.1");
				Assert.Equal ("成员40", Text ("SocietyMemberItem/LabelName"));
				// The filter "成员4" matches both 成员4 and 成员40, so the query gives one page with two
				// rows and no next page.
				h.Command ("type SocietyMemberPage/InputNickname 成员4");
				h.Command ("click SocietyMemberPage/ButtonQuery");
				Assert.True (h.WaitFor (() => Text ("SocietyMemberPage/LabelPage") == "1/1"), h.Show ());
				h.Command ("wait 0.1");
				Assert.Equal (2, Player.Find ("SocietyMemberPage/Items").transform.childCount);
				Assert.False (Enabled ("SocietyMemberPage/ButtonNext"));
			}
		}

		[Fact]
		public void MemberDetailsMaskTheNumberRefuseSubsidyToAMemberAndSetTheNumberOnOnesOwnEntry ()
		{
			using (Harness h = new Harness ())
			{
				GameServer.Guild g = Guild (h, "龙之公会", 50000);
				GameServer.Account a = Stored (h, "成员", g);
				a.QQ = "12345678";
				Stored (h, "别人", g);
				Open (h, a);
				Page (h, "TogglePageMember", "SocietyMemberPage", "1/1");
				// The first member row found is the other member. For another member the number is
				// masked, setting the number is disabled, and subsidy is refused because only a
				// captain may subsidize.
				h.Command ("click SocietyMemberItem");
				Assert.Equal ("别人", Text ("SocietyMemeberInfoBox/LabelName"));
				Assert.Equal ("********", Text ("SocietyMemeberInfoBox/LabelQQ"));
				Assert.False (Enabled ("SocietyMemeberInfoBox/ButtonSetQQ"));
				h.Command ("click SocietyMemeberInfoBox/ButtonSetQQ");
				// Clicking the disabled set button must not open the update box.
				Assert.False (Active ("SocietyUpdateQQBox"));
				h.Command ("click SocietyMemeberInfoBox/ButtonSubsidize");
				Assert.Equal ("权限不足，只有会长才可以进行操作!", Ok (h));
				Assert.False (Active ("SocietySubsidizeBox"));

				h.Command ("click SocietyMemeberInfoBox/ButtonClose");
				// Filtering by the account's own nickname leaves only its own entry, and for that
				// entry setting the number is allowed.
				h.Command ("type SocietyMemberPage/InputNickname 成员");
				h.Command ("click SocietyMemberPage/ButtonQuery");
				Assert.True (h.WaitFor (() => Text ("SocietyMemberItem/LabelName") == "成员"), h.Show ());
				h.Command ("click SocietyMemberItem");
				h.Command ("click SocietyMemeberInfoBox/ButtonSetQQ");
				h.Command ("wait 0.1");
				Assert.Equal ("成员", Text ("SocietyUpdateQQBox/LabelName"));
				h.Command ("type SocietyUpdateQQBox/InputQQ 13800001111");
				h.Command ("click SocietyUpdateQQBox/ButtonOK");
				Assert.Equal ("资料修改成功。", Ok (h));
				Assert.False (Active ("SocietyUpdateQQBox"));
				Assert.Equal ("13800001111", a.QQ);
				// The new number reaches both the server account and the client's SelfData.
				Assert.Equal ("13800001111", SmartFoxConnection.Instance.SelfData.GetUtfString ("QQ"));
			}
		}

		[Fact]
		public void CaptainSubsidizesAMemberFromGuildGold ()
		{
			using (Harness h = new Harness ())
			{
				GameServer.Guild g = Guild (h, "龙之公会", 25000);
				GameServer.Account m = Stored (h, "成员", g);
				GameServer.Account c = Captain (h, g);
				Open (h, c);
				h.Command ("click TogglePageMember");
				Assert.True (h.WaitFor (() => Active ("SocietyMemberItem") && Text ("SocietyMemberItem/LabelName") == "成员"), h.Show ());
				h.Command ("click SocietyMemberItem");
				h.Command ("click SocietyMemeberInfoBox/ButtonSubsidize");
				Assert.Equal ("成员", Text ("SocietySubsidizeBox/LabelName"));
				// The subsidy box starts at 10000 and each Add raises it by 10000, giving 20000
				// after two clicks.
				Assert.Equal ("10000", Text ("SocietySubsidizeBox/InputGold"));
				h.Command ("click SocietySubsidizeBox/ButtonAdd");
				h.Command ("click SocietySubsidizeBox/ButtonAdd");
				Assert.Equal ("20000", Text ("SocietySubsidizeBox/InputGold"));
				// 30000 is more than the guild's 25000 gold, so it is refused as insufficient
				// funds.
				h.Command ("type SocietySubsidizeBox/InputGold 30000");
				h.Command ("click SocietySubsidizeBox/ButtonOK");
				Assert.Equal ("公会资金不足，请充值!", Ok (h));
				h.Command ("type SocietySubsidizeBox/InputGold 20000");
				h.Command ("type SocietySubsidizeBox/InputPassword2 654321");
				h.Command ("click SocietySubsidizeBox/ButtonOK");
				Assert.Equal ("二级密码错误。", Ok (h));
				// A wrong second password closes the subsidy box, so the button must be clicked
				// again to reopen it.
				Assert.False (Active ("SocietySubsidizeBox"));
				h.Command ("click SocietyMemeberInfoBox/ButtonSubsidize");
				h.Command ("type SocietySubsidizeBox/InputGold 20000");
				h.Command ("type SocietySubsidizeBox/InputPassword2 123456");
				h.Command ("click SocietySubsidizeBox/ButtonOK");
				Assert.Equal ("成功资助[成员]20000金币。", Ok (h));
				// The guild pays 20000 from 25000, leaving 5000. The member ends at 25000, so it
				// started at 5000, and one mail goes to each side.
				Assert.Equal (5000, g.Gold);
				Assert.Equal (25000, m.Gold);
				Assert.Single (m.Mailbox);
				Assert.Single (c.Mailbox);
			}
		}

		[Fact]
		public void MessagesPageShowsTheFirstMessageRowsAndPages ()
		{
			using (Harness h = new Harness ())
			{
				GameServer.Account a = Stored (h, "成员", Guild (h, "龙之公会"));
				// Seven mails give two pages at six rows per page. The newest mail, 消息7, is shown
				// first, and the second page holds 消息1 and shows it as soon as it opens.
				for (int i = 1; i <= 7; i++)
				{
					GameServer.Server.SendMail (a, "系统", "消息" + i);
				}
				Open (h, a);
				Page (h, "TogglePageMessage", "SocietyMessagePage", "1/2");
				Assert.Equal ("发件人:系统", Text ("SocietyMessagePage/LabelSender"));
				Assert.Equal ("消息7", Text ("SocietyMessagePage/LabelInfo"));
				Assert.Equal (6, Player.Find ("SocietyMessagePage/Items").transform.childCount);
				// The item found by this path is the row for 消息2; clicking a row shows its text in
				// the page's info label.
				h.Command ("click SocietyMessageItem");
				Assert.Equal ("消息2", Text ("SocietyMessagePage/LabelInfo"));
				h.Command ("click SocietyMessagePage/ButtonNext");
				Assert.True (h.WaitFor (() => Text ("SocietyMessagePage/LabelPage") == "2/2"), h.Show ());
				Assert.Equal ("消息1", Text ("SocietyMessagePage/LabelInfo"));
			}
		}

		[Fact]
		public void DeleteAllMessagesAfterConfirming ()
		{
			using (Harness h = new Harness ())
			{
				GameServer.Account a = Stored (h, "成员", Guild (h, "龙之公会"));
				GameServer.Server.SendMail (a, "系统", "消息");
				Open (h, a);
				Page (h, "TogglePageMessage", "SocietyMessagePage", "1/1");
				h.Command ("click SocietyMessagePage/ButtonDeleteAll");
				Assert.Equal ("确定要删除所有消息吗?", Text ("MessageBox2/LabelInfo"));
				h.Command ("click MessageBox2/ButtonCancel");
				// The wait lets the cancelled confirm close, so the still-present mail proves that
				// cancel deleted nothing.
				h.Command ("wait 0.5");
				Assert.Single (a.Mailbox);
				h.Command ("click SocietyMessagePage/ButtonDeleteAll");
				h.Command ("click MessageBox2/ButtonOK");
				Assert.Equal ("所有消息已删除。", Ok (h));
				Assert.Empty (a.Mailbox);
			}
		}

		[Fact]
		public void UpdateNoticeChecksTheLengthAndUpdatesTheGuild ()
		{
			using (Harness h = new Harness ())
			{
				GameServer.Guild g = Guild (h, "龙之公会");
				Open (h, Captain (h, g));
				h.Command ("click SocietyInfoPage/ButtonUpdateInfo");
				h.Command ("wait 0.1");
				Assert.Equal ("龙之公会的公告", Text ("SocietyUpdateInfoBox/InputInfo"));
				// The three-character text is below the 16-character minimum; the notice on the
				// following try has 20 characters and is accepted.
				h.Command ("type SocietyUpdateInfoBox/InputInfo 太短了");
				h.Command ("click SocietyUpdateInfoBox/ButtonOK");
				Assert.Equal ("公会公告不得少于16个字符.", Ok (h));
				const string info = "欢迎加入龙之公会，每周六晚八点准时集合！";
				h.Command ("type SocietyUpdateInfoBox/InputInfo " + info);
				h.Command ("click SocietyUpdateInfoBox/ButtonOK");
				Assert.Equal ("公会公告修改成功。", Ok (h));
				Assert.False (Active ("SocietyUpdateInfoBox"));
				Assert.Equal (info, g.Info);
				// Switching away and back makes the info page show the new notice again.
				h.Command ("click TogglePageList");
				h.Command ("click TogglePageInfo");
				Assert.Equal (info, Text ("SocietyInfoPage/LabelInfo"));
			}
		}

		[Fact]
		public void SecondPasswordChangeChecksTheRepeat ()
		{
			using (Harness h = new Harness ())
			{
				GameServer.Account a = Stored (h, "成员", Guild (h, "龙之公会"));
				Open (h, a);
				h.Command ("click SocietyInfoPage/ButtonPassword2");
				h.Command ("type SocietyPassword2Box/InputOld 123456");
				h.Command ("type SocietyPassword2Box/InputNew1 abcdef");
				// The two new entries differ in their last character, so the change is refused
				// before the old password is used.
				h.Command ("type SocietyPassword2Box/InputNew2 abcdeg");
				h.Command ("click SocietyPassword2Box/ButtonOK");
				Assert.Equal ("两次新密码不一致，请重新输入新密码。", Ok (h));
				h.Command ("type SocietyPassword2Box/InputNew2 abcdef");
				h.Command ("click SocietyPassword2Box/ButtonOK");
				Assert.Equal ("二级密码修改成功。", Ok (h));
				Assert.False (Active ("SocietyPassword2Box"));
				Assert.Equal ("abcdef", a.Password2);
				// Only the second password changes; the login password keeps its value.
				Assert.Equal ("123456", a.Password);
			}
		}

		[Fact]
		public void DonationStepsWrapAndChecksAmountPasswordAndGold ()
		{
			using (Harness h = new Harness ())
			{
				GameServer.Guild g = Guild (h, "龙之公会", 1000);
				GameServer.Account a = Stored (h, "成员", g, 35000);
				Open (h, a);
				h.Command ("click SocietyInfoPage/ButtonDonation");
				h.Command ("wait 0.1");
				Assert.Equal ("龙之公会", Text ("SocietyDonationBox/LabelName"));
				// The donation box starts at 30000. Add wraps it to 10000, and Minus wraps it back
				// to 30000.
				Assert.Equal ("30000", Text ("SocietyDonationBox/InputGold"));
				h.Command ("click SocietyDonationBox/ButtonAdd");
				Assert.Equal ("10000", Text ("SocietyDonationBox/InputGold"));
				h.Command ("click SocietyDonationBox/ButtonMinus");
				Assert.Equal ("30000", Text ("SocietyDonationBox/InputGold"));
				// Each case is the amount, the second password and the expected refusal: 5000 is
				// below the 10000 minimum, "12" is not accepted as a second password, and 60000 is
				// more than the account's 35000.
				string[][] cases = {
					new[] { "5000", "123456", "捐款不能少于10000金币." },
					new[] { "10000", "12", "请输入正确的二级密码." },
					new[] { "60000", "123456", "金币不足，请及时充值." },
				};
				foreach (string[] c in cases)
				{
					h.Command ("type SocietyDonationBox/InputGold " + c [0]);
					h.Command ("type SocietyDonationBox/InputPassword2 " + c [1]);
					h.Command ("click SocietyDonationBox/ButtonOK");
					Assert.Equal (c [2], Ok (h));
				}
				h.Command ("type SocietyDonationBox/InputGold 10000");
				h.Command ("type SocietyDonationBox/InputPassword2 123456");
				h.Command ("click SocietyDonationBox/ButtonOK");
				Assert.Equal ("成功向公会捐献10000金币。", Ok (h));
				Assert.False (Active ("SocietyDonationBox"));
				// Donating 10000 takes the account from 35000 to 25000 and the guild from 1000 to
				// 11000. It also sends one mail and updates the player's gold label.
				Assert.Equal (25000, a.Gold);
				Assert.Equal (11000, g.Gold);
				Assert.Single (a.Mailbox);
				Assert.True (h.WaitFor (() => Text ("PlayerInfo/LabelGold") == "25000"), h.Show ());
			}
		}
	}
}
