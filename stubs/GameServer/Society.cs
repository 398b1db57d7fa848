// Stand-in for the game server: the guild ("Society") commands (list, members, create, join, exit, notice,
// subsidy, donation) over in-memory guilds, and the player's mailbox (list, delete all).
using System;
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace GameServer
{
    /// <summary>A guild; its members are the players whose Society is its Name.</summary>
    public class Guild
    {
        public string Name;
        public string CaptainName;
        public long CaptainID;
        public long Gold;
        public string Info = "";

        public ISFSObject ToObject()
        {
            ISFSObject o = SFSObject.NewInstance();
            o.PutUtfString("Name", Name);
            o.PutUtfString("CaptainName", CaptainName);
            o.PutLong("CaptainID", CaptainID);
            o.PutLong("Gold", Gold);
            o.PutUtfString("Info", Info);
            return o;
        }
    }

    public partial class Server
    {
        private readonly List<Guild> m_Guilds = new List<Guild>();

        public Guild FindGuild(string name)
        {
            lock (Sync) return m_Guilds.Find(g => g.Name == name);
        }

        /// <summary>Creates a guild with a as captain and member.</summary>
        public Guild AddGuild(string name, Account captain)
        {
            lock (Sync)
            {
                Guild g = new Guild();
                g.Name = name;
                g.CaptainName = captain.Nickname;
                g.CaptainID = captain.ID;
                m_Guilds.Add(g);
                captain.Society = name;
                return g;
            }
        }

        /// <summary>Leaves a message in the player's mailbox (listed newest first).</summary>
        public static void SendMail(Account to, string sender, string text)
        {
            Mail m = new Mail();
            m.SendName = sender;
            m.MessageInfo = text;
            m.R_Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            to.Mailbox.Insert(0, m);
        }

        partial void InitSociety()
        {
            OnPlayer("SOCIETY_LIST", (s, a, data, room) =>
                Reply(s, "SOCIETY_LIST", Paged(data, "SocietyArray", m_Guilds.ConvertAll(g => g.ToObject()))));
            OnPlayer("SOCIETY_MEMBERS", OnSocietyMembers);
            OnPlayer("USER_MESSAGE_LIST", (s, a, data, room) =>
                Reply(s, "USER_MESSAGE_LIST", Paged(data, "Messages", a.Mailbox.ConvertAll(m => m.ToObject()))));
            OnPlayer("USER_MESSAGE_DELETE_ALL", (s, a, data, room) =>
            {
                a.Mailbox.Clear();
                Reply(s, "USER_MESSAGE_DELETE_ALL", Result(true, "所有消息已删除。"));
            });
            OnPlayer("SOCIETY_CREATE", OnSocietyCreate);
            OnPlayer("SOCIETY_JOIN", OnSocietyJoin);
            OnPlayer("SOCIETY_EXIT", OnSocietyExit);
            OnPlayer("SOCIETY_UPDATE_INFO", OnSocietyUpdateInfo);
            OnPlayer("SOCIETY_SUBSIDIZE", OnSocietySubsidize);
            OnPlayer("SOCIETY_DONATION", OnSocietyDonation);
        }

        /// <summary>A list reply: success, Page, Items, Count (long) and the page's rows under key.</summary>
        private static ISFSObject Paged(ISFSObject data, string key, List<ISFSObject> rows)
        {
            int page = Math.Max(1, data.GetInt("Page"));
            int items = Math.Max(1, data.GetInt("Items"));
            ISFSArray array = SFSArray.NewInstance();
            for (long i = (long)(page - 1) * items; i < rows.Count && i < (long)page * items; i++) array.AddSFSObject(rows[(int)i]);
            ISFSObject r = Result(true, "");
            r.PutInt("Page", page);
            r.PutInt("Items", items);
            r.PutLong("Count", rows.Count);
            r.PutSFSArray(key, array);
            return r;
        }

        private void OnSocietyMembers(Session s, Account a, ISFSObject data, Room room)
        {
            string name = data.GetUtfString("Name");
            string filter = data.GetUtfString("Nickname") ?? "";
            List<ISFSObject> rows = new List<ISFSObject>();
            foreach (Account m in m_Accounts)
            {
                if (m.Society != name || !m.Nickname.Contains(filter)) continue;
                ISFSObject o = SFSObject.NewInstance();
                o.PutUtfString("Nickname", m.Nickname);
                o.PutLong("ID", m.ID);
                o.PutUtfString("Account", m.AccountName);
                rows.Add(o);
            }
            Reply(s, "SOCIETY_MEMBERS", Paged(data, "Members", rows));
        }

        private void OnSocietyCreate(Session s, Account a, ISFSObject data, Room room)
        {
            string name = (data.GetUtfString("Name") ?? "").Trim();
            string error = a.Society != "无" ? "您已经加入了公会,不能再创建公会。"
                : name.Length < 4 ? "公会名称不得少于4个字符."
                : FindGuild(name) != null ? "该公会名称已被使用,请换一个名称。" : null;
            if (Refused(s, "SOCIETY_CREATE", error)) return;
            AddGuild(name, a);
            Reply(s, "SOCIETY_CREATE", WithUserData(Result(true, string.Format("公会[{0}]创建成功,您是会长。", name)), a));
        }

        /// <summary>Joins the guild named Name, or the guild of the Referrer account.</summary>
        private void OnSocietyJoin(Session s, Account a, ISFSObject data, Room room)
        {
            Guild g;
            string error = null;
            if (data.ContainsKey("Referrer"))
            {
                Account referrer = FindAccount(data.GetUtfString("Referrer"));
                g = referrer != null ? FindGuild(referrer.Society) : null;
                if (referrer == null) error = "推荐人帐号不存在,请检查后重新输入。";
                else if (g == null) error = "推荐人还没有加入公会。";
            }
            else
            {
                g = FindGuild(data.GetUtfString("Name"));
                if (g == null) error = "该公会不存在。";
            }
            if (error == null && a.Society != "无") error = "您已经加入了公会,请先退出原公会。";
            if (Refused(s, "SOCIETY_JOIN", error)) return;
            a.Society = g.Name;
            Reply(s, "SOCIETY_JOIN", WithUserData(Result(true, string.Format("您已成功加入公会[{0}]。", g.Name)), a));
        }

        private void OnSocietyExit(Session s, Account a, ISFSObject data, Room room)
        {
            Guild g = FindGuild(a.Society);
            string error = g == null || g.Name != data.GetUtfString("Name") ? "您不是该公会的成员。"
                : g.CaptainID == a.ID ? "会长不能退出公会。" : null;
            if (Refused(s, "SOCIETY_EXIT", error)) return;
            a.Society = "无";
            Reply(s, "SOCIETY_EXIT", WithUserData(Result(true, string.Format("您已退出公会[{0}]。", g.Name)), a));
        }

        /// <summary>Answers cmd with a refusal when there is an error; true then.</summary>
        private bool Refused(Session s, string cmd, string error)
        {
            if (error != null) Reply(s, cmd, Result(false, error));
            return error != null;
        }

        /// <summary>The guild named in data if a is its captain; else answers cmd with a refusal and returns null.</summary>
        private Guild CaptainsGuild(Session s, Account a, ISFSObject data, string cmd)
        {
            Guild g = FindGuild(data.GetUtfString("Name"));
            if (g != null && g.CaptainID == a.ID) return g;
            Reply(s, cmd, Result(false, "权限不足，只有会长才可以进行操作!"));
            return null;
        }

        private void OnSocietyUpdateInfo(Session s, Account a, ISFSObject data, Room room)
        {
            Guild g = CaptainsGuild(s, a, data, "SOCIETY_UPDATE_INFO");
            if (g == null) return;
            g.Info = data.GetUtfString("Info") ?? "";
            Reply(s, "SOCIETY_UPDATE_INFO", Result(true, "公会公告修改成功。"));
        }

        /// <summary>The captain moves Value of the guild's gold to the member UserID.</summary>
        private void OnSocietySubsidize(Session s, Account a, ISFSObject data, Room room)
        {
            Guild g = CaptainsGuild(s, a, data, "SOCIETY_SUBSIDIZE");
            if (g == null) return;
            long value = data.GetLong("Value");
            Account member = FindAccount(data.GetLong("UserID"));
            string error = a.Password2 != data.GetUtfString("Password2") ? "二级密码错误。"
                : member == null || member.Society != g.Name ? "该玩家不是本公会成员。"
                : value <= 0 || value > g.Gold ? "公会资金不足，请充值!" : null;
            if (Refused(s, "SOCIETY_SUBSIDIZE", error)) return;
            g.Gold -= value;
            member.Gold += value;
            SendMail(member, g.Name, string.Format("会长[{0}]从公会资金中资助您{1}金币。", a.Nickname, value));
            if (member != a)
            {
                SendMail(a, g.Name, string.Format("您从公会资金中资助[{0}]{1}金币。", member.Nickname, value));
                PushUserData(member, "USER_DATA_QUERY");
            }
            Reply(s, "SOCIETY_SUBSIDIZE", WithUserData(Result(true, string.Format("成功资助[{0}]{1}金币。", member.Nickname, value)), a));
        }

        /// <summary>The player moves Value of the own gold to the guild.</summary>
        private void OnSocietyDonation(Session s, Account a, ISFSObject data, Room room)
        {
            Guild g = FindGuild(data.GetUtfString("Name"));
            long value = data.GetLong("Value");
            string error = g == null || a.Society != g.Name ? "您不是该公会的成员。"
                : a.Password2 != data.GetUtfString("Password2") ? "二级密码错误。"
                : value <= 0 || value > a.Gold ? "金币不足，请及时充值." : null;
            if (Refused(s, "SOCIETY_DONATION", error)) return;
            a.Gold -= value;
            g.Gold += value;
            SendMail(a, g.Name, string.Format("您向公会捐献了{0}金币。", value));
            Account captain = FindAccount(g.CaptainID);
            if (captain != null && captain != a) SendMail(captain, g.Name, string.Format("[{0}]向公会捐献了{1}金币。", a.Nickname, value));
            Reply(s, "SOCIETY_DONATION", WithUserData(Result(true, string.Format("成功向公会捐献{0}金币。", value)), a));
        }
    }
}
