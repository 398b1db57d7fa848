// Stand-in for the game server: the in-memory player records (the zone's user database) shared by the
// command sets, and the helpers that find a player and put the player's record into a reply.
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace GameServer
{
    /// <summary>A mailbox message, as SocietyMessagePage reads it (SendName, MessageInfo, R_Time).</summary>
    public class Mail
    {
        public string SendName;
        public string MessageInfo;
        public string R_Time;

        public ISFSObject ToObject()
        {
            ISFSObject o = SFSObject.NewInstance();
            o.PutUtfString("SendName", SendName);
            o.PutUtfString("MessageInfo", MessageInfo);
            o.PutUtfString("R_Time", R_Time);
            return o;
        }
    }

    /// <summary>One player's record.</summary>
    public class Account
    {
        public long ID;
        public string U_ID;
        /// <summary>The login name (key "Account"; a member cannot carry its class's name).</summary>
        public string AccountName;
        public string Nickname;
        public string Password;
        /// <summary>The second password (guild operations); equal to the password at registration.</summary>
        public string Password2;
        /// <summary>"男" or "女".</summary>
        public string SEX = "男";
        /// <summary>The guild's name, "无" when none.</summary>
        public string Society = "无";
        public string QQ = "";
        /// <summary>LoginBox reads it as the last head index.</summary>
        public string Phone = "";
        /// <summary>The registration source (from.txt).</summary>
        public string Source = "";
        public double Gold;
        public double GoldTest;
        public long Experience;
        public readonly List<Mail> Mailbox = new List<Mail>();

        /// <summary>The record as `userdata` (design.md contract 4; passwords are not sent).</summary>
        public ISFSObject ToUserData()
        {
            ISFSObject o = SFSObject.NewInstance();
            o.PutLong("ID", ID);
            o.PutUtfString("U_ID", U_ID);
            o.PutUtfString("Account", AccountName);
            o.PutUtfString("Nickname", Nickname);
            o.PutUtfString("SEX", SEX);
            o.PutUtfString("Society", Society);
            o.PutUtfString("QQ", QQ);
            o.PutUtfString("Phone", Phone);
            o.PutDouble("Gold", Gold);
            o.PutDouble("GoldTest", GoldTest);
            // what the player can give the guild: the gold
            o.PutDouble("CanDown", Gold);
            o.PutLong("Experience", Experience);
            return o;
        }
    }

    public partial class Server
    {
        private readonly List<Account> m_Accounts = new List<Account>();

        /// <summary>Creates and stores a player record with the next ID.</summary>
        public Account AddAccount(string account, string nickname, string password)
        {
            lock (Sync)
            {
                Account a = new Account();
                a.ID = m_Accounts.Count + 1;
                a.U_ID = (100000 + a.ID).ToString();
                a.AccountName = account;
                a.Nickname = nickname;
                a.Password = password;
                a.Password2 = password;
                m_Accounts.Add(a);
                return a;
            }
        }

        public Account FindAccount(string account)
        {
            lock (Sync) return m_Accounts.Find(a => a.AccountName == account);
        }

        public Account FindAccount(long id)
        {
            lock (Sync) return m_Accounts.Find(a => a.ID == id);
        }

        public Account FindAccountByNickname(string nickname)
        {
            lock (Sync) return m_Accounts.Find(a => a.Nickname == nickname);
        }

        /// <summary>The player logged in on the session, or null.</summary>
        public static Account AccountOf(Session s)
        {
            return s.Account as Account;
        }

        /// <summary>The session the player is logged in on, or null when offline.</summary>
        public Session SessionOf(Account a)
        {
            lock (Sync) return m_Sessions.Find(s => s.Account == a && !s.Closed);
        }

        /// <summary>Marks the reply as changing the player's data and adds the record (SelfDataChange + userdata).</summary>
        public static ISFSObject WithUserData(ISFSObject reply, Account a)
        {
            reply.PutBool("SelfDataChange", true);
            reply.PutSFSObject("userdata", a.ToUserData());
            return reply;
        }

        /// <summary>A reply {success, message}.</summary>
        public static ISFSObject Result(bool success, string message)
        {
            ISFSObject r = SFSObject.NewInstance();
            r.PutBool("success", success);
            r.PutUtfString("message", message ?? "");
            return r;
        }

        /// <summary>Sends the player's record to the player's session if online (SelfDataChange, e.g. after a guild or game change).</summary>
        public void PushUserData(Account a, string cmd)
        {
            Session s = SessionOf(a);
            if (s != null) Reply(s, cmd, WithUserData(Result(true, ""), a));
        }
    }
}
