// Stand-in for the game server: the player commands of the lobby (registration, login with the kick of a
// second login, nickname, passwords, user variables, test gold, the room entry check) and the rolling messages.
using System;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public partial class ServerOptions
    {
        /// <summary>Gold of a new player.</summary>
        public double StartGold { get; set; } = 5000;
        /// <summary>Test gold of a new player.</summary>
        public double StartGoldTest { get; set; } = 0;
        /// <summary>Experience of a new player.</summary>
        public long StartExperience { get; set; } = 0;
    }

    public partial class Server
    {
        partial void InitLobby()
        {
            On("GAME_CLIENT_REGIEST", OnRegister);
            On("GAME_CLIENT_LOGIN", OnLogin);
            OnPlayer("USER_NAME_CHANGE", OnNameChange);
            OnPlayer("USER_PASSWROD_CHANGE", (s, a, data, room) => OnPasswordChange(s, a, data, false));
            OnPlayer("USER_PASSWROD_2_CHANGE", (s, a, data, room) => OnPasswordChange(s, a, data, true));
            OnPlayer("USER_VARIABLE_UPDATE", OnVariableUpdate);
            OnPlayer("USER_EXPERIENCE_GOLD", OnExperienceGold);
            OnPlayer("USER_REQUEST_JOIN_ROOM", OnRequestJoinRoom);
        }

        /// <summary>Pushes a GAME_ROLLING_MESSAGE to every logged-in user (e.g. a big win).</summary>
        public void RollingMessage(string text)
        {
            ISFSObject p = SFSObject.NewInstance();
            p.PutUtfString("MessageInfo", text);
            PushAll("GAME_ROLLING_MESSAGE", p);
        }

        /// <summary>Registers a command that needs the session's player: answered "not logged in" without one.</summary>
        public void OnPlayer(string cmd, Action<Session, Account, ISFSObject, Room> handler)
        {
            On(cmd, (s, data, room) =>
            {
                Account a = AccountOf(s);
                if (a == null) Reply(s, cmd, Result(false, "请先登录。"));
                else handler(s, a, data, room);
            });
        }

        private void OnRegister(Session s, ISFSObject data, Room room)
        {
            string account = data.GetUtfString("Account");
            if (string.IsNullOrEmpty(account) || FindAccount(account) != null)
            {
                Reply(s, "GAME_CLIENT_REGIEST", Result(false, "该帐号已被注册,请换一个帐号。"));
                return;
            }
            Account a = AddAccount(account, data.GetUtfString("Nickname"), data.GetUtfString("Password"));
            a.SEX = data.GetUtfString("SEX") == "女" ? "女" : "男";
            a.Source = data.GetUtfString("RegistrationSource") ?? "";
            a.Gold = Options.StartGold;
            a.GoldTest = Options.StartGoldTest;
            a.Experience = Options.StartExperience;
            LogIn(s, a, "GAME_CLIENT_REGIEST", "注册成功。");
            RollingMessage(string.Format("欢迎新玩家[{0}]加入游戏！", a.Nickname));
        }

        private void OnLogin(Session s, ISFSObject data, Room room)
        {
            Account a = FindAccount(data.GetUtfString("Account") ?? "");
            if (a == null)
            {
                Reply(s, "GAME_CLIENT_LOGIN", Result(false, "帐号不存在,请检查后重新输入。"));
                return;
            }
            if (a.Password != data.GetUtfString("Password"))
            {
                Reply(s, "GAME_CLIENT_LOGIN", Result(false, "密码错误,请重新输入。"));
                return;
            }
            // The same account online elsewhere is told, then its connection closes.
            Session other = SessionOf(a);
            if (other != null && other != s)
            {
                ISFSObject kick = SFSObject.NewInstance();
                kick.PutUtfString("message", "您的帐号已在别处登录,您被迫下线。");
                Reply(other, "USER_LOGIN_LISTEN", kick);
                Kick(other, "kick");
                Log("kicked " + other.Name + ": " + a.AccountName + " logged in elsewhere");
            }
            LogIn(s, a, "GAME_CLIENT_LOGIN", "登录成功。");
        }

        private void LogIn(Session s, Account a, string cmd, string message)
        {
            s.Account = a;
            ISFSObject r = Result(true, message);
            r.PutSFSObject("userdata", a.ToUserData());
            Reply(s, cmd, r);
        }

        private void OnNameChange(Session s, Account a, ISFSObject data, Room room)
        {
            string name = (data.GetUtfString("Nickname") ?? "").Trim();
            Account owner = FindAccountByNickname(name);
            if (name.Length < 2 || (owner != null && owner != a))
            {
                Reply(s, "USER_NAME_CHANGE", Result(false, "该昵称已被使用,请换一个昵称。"));
                return;
            }
            a.Nickname = name;
            if (data.ContainsKey("SEX")) a.SEX = data.GetUtfString("SEX") == "女" ? "女" : "男";
            Reply(s, "USER_NAME_CHANGE", WithUserData(Result(true, "昵称修改成功。"), a));
        }

        /// <summary>Changes the password, or the second password.</summary>
        private void OnPasswordChange(Session s, Account a, ISFSObject data, bool second)
        {
            string cmd = second ? "USER_PASSWROD_2_CHANGE" : "USER_PASSWROD_CHANGE", what = second ? "二级密码" : "密码";
            if ((second ? a.Password2 : a.Password) != data.GetUtfString("PasswordOld"))
            {
                Reply(s, cmd, Result(false, "旧" + what + "错误,请重新输入。"));
                return;
            }
            if (second) a.Password2 = data.GetUtfString("PasswordNew");
            else a.Password = data.GetUtfString("PasswordNew");
            Reply(s, cmd, Result(true, what + "修改成功。"));
        }

        /// <summary>Sets the fields of the sent userdata that a player may change.</summary>
        private void OnVariableUpdate(Session s, Account a, ISFSObject data, Room room)
        {
            ISFSObject u = data.ContainsKey("userdata") ? data.GetSFSObject("userdata") : SFSObject.NewInstance();
            if (u.ContainsKey("QQ")) a.QQ = u.GetUtfString("QQ");
            if (u.ContainsKey("Phone")) a.Phone = u.GetUtfString("Phone");
            Reply(s, "USER_VARIABLE_UPDATE", WithUserData(Result(true, "资料修改成功。"), a));
        }

        private void OnExperienceGold(Session s, Account a, ISFSObject data, Room room)
        {
            int gold = data.ContainsKey("Gold") ? data.GetInt("Gold") : 0;
            if (gold <= 0)
            {
                Reply(s, "USER_EXPERIENCE_GOLD", Result(false, "领取数额有误。"));
                return;
            }
            a.GoldTest += gold;
            Reply(s, "USER_EXPERIENCE_GOLD", WithUserData(Result(true, string.Format("成功领取{0}测试币。", gold)), a));
        }

        /// <summary>The entry check of a game room: the balance it uses (gold or test gold) must reach LimitGold.</summary>
        private void OnRequestJoinRoom(Session s, Account a, ISFSObject data, Room room)
        {
            string group = data.GetUtfString("groupname");
            string name = data.GetUtfString("roomname") ?? "";
            Room target = GetRoom(name) ?? GetRoom(group + "-" + name);
            if (target == null || !target.IsGame)
            {
                Reply(s, "USER_REQUEST_JOIN_ROOM", Result(false, "该房间暂未开放。"));
                return;
            }
            bool useGold = target.GetVariable("IsUseGold").GetIntValue() != 0;
            int limit = target.GetVariable("LimitGold").GetIntValue();
            double balance = useGold ? a.Gold : a.GoldTest;
            if (balance < limit)
            {
                Reply(s, "USER_REQUEST_JOIN_ROOM", Result(false, string.Format("您的{0}不足{1},不能进入该房间。", useGold ? "金币" : "测试币", limit)));
                return;
            }
            ISFSObject r = Result(true, "");
            r.PutUtfString("groupname", target.GroupId);
            r.PutUtfString("roomname", target.Name);
            Reply(s, "USER_REQUEST_JOIN_ROOM", r);
        }
    }
}
