// Stand-in for the game server: the Animal Party ("3D动物") game rounds of each game room, as the client's
// AnimalParty*.cs read them. Round: STATE_WAITING → STATE_ODD (wheel colours, odds) → STATE_BET (GAME_COUNTDOWN
// each step with the room's totals) → STATE_BET_WAITING → STATE_RESULT (stakes settled) → STATE_CLEARING → again.
// Codes: wheel colours as AnimalPartyColorItem.SetColor(int) (0 yellow, 1 green, 2 red); results' Col, Ani, ZHX
// and Rel as AnimalPartyCode's enums (Color: 0 red, 1 green, 2 yellow); a field is Col*4+Ani, 12+ZHX.
using System;
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace GameServer
{
    /// <summary>One game room's round (public so tests can see what the server holds).</summary>
    public class AnimalPartyRound
    {
        public string State = "STATE_WAITING";
        public DateTime Next;
        /// <summary>The countdown value to send next while betting.</summary>
        public int Countdown;
        public int[] Colors = new int[24];
        public int[] Odds = new int[15];
        /// <summary>The bonus wheel value of this round, or 0.</summary>
        public long RunBox;
        /// <summary>This round's {ResultData: [...]}, null before the result.</summary>
        public ISFSObject Result;
        public readonly List<ISFSObject> OldResults = new List<ISFSObject>();
        public readonly Dictionary<Account, long[]> Stakes = new Dictionary<Account, long[]>();

        public bool BetOpen { get { return State == "STATE_BET" || State == "STATE_BET_WAITING"; } }
    }

    public partial class Server
    {
        // Result kinds (AnimalPartyCode.Result).
        private const int Normal = 0, BigThree = 1, BigFour = 2, BigSix = 3, BigEight = 4, GiftLight = 5, GiftLightAll = 6;
        // Slots of each animal on the client's ring (Lion, Panda, Monkey, Rabbit of its 24).
        private static readonly int[] ms_AnimalSlots = { 4, 4, 7, 9 };
        private static readonly long[] ms_RunBoxValues = { 1000, 2000, 3000, 5000 };
        private static readonly string[] ms_States = { "STATE_WAITING", "STATE_ODD", "STATE_BET", "STATE_BET_WAITING", "STATE_RESULT", "STATE_CLEARING" };

        private readonly Dictionary<Room, AnimalPartyRound> m_Rounds = new Dictionary<Room, AnimalPartyRound>();

        /// <summary>The round of a game room, or null.</summary>
        public AnimalPartyRound RoundOf(Room room)
        {
            AnimalPartyRound r;
            return room != null && m_Rounds.TryGetValue(room, out r) ? r : null;
        }

        partial void InitAnimalParty()
        {
            foreach (Room room in m_Rooms)
            {
                if (room.GroupId != "3D动物") continue;
                AnimalPartyRound r = new AnimalPartyRound();
                NewWheel(r);
                r.Next = DateTime.UtcNow.AddSeconds(Options.WaitingSeconds);
                m_Rounds[room] = r;
            }
            On("ANIMAL_PARTY_SYNC", OnAnimalPartySync);
            On("ANIMAL_PARTY_BET", OnAnimalPartyBet);
            On("ANIMAL_PARTY_UPLOAD_POINT", OnAnimalPartyUploadPoint);
            // Stakes placed while betting is open go with a player who leaves.
            UserLeftRoom += (s, room) =>
            {
                AnimalPartyRound r = RoundOf(room);
                if (r != null && r.BetOpen && AccountOf(s) != null) r.Stakes.Remove(AccountOf(s));
            };
            Every(0.05, () =>
            {
                foreach (KeyValuePair<Room, AnimalPartyRound> p in m_Rounds)
                    if (DateTime.UtcNow >= p.Value.Next) Advance(p.Key, p.Value);
            });
        }

        private void Advance(Room room, AnimalPartyRound r)
        {
            ServerOptions o = Options;
            if (r.State == "STATE_BET" && r.Countdown >= 0)
            {
                ISFSObject c = SFSObject.NewInstance();
                c.PutInt("GAME_TIME_CURR", r.Countdown--);
                c.PutLongArray("GAME_BET_ARRAY", Totals(r));
                Push(room, "GAME_COUNTDOWN", c);
                r.Next = DateTime.UtcNow.AddSeconds(o.CountdownSeconds);
                return;
            }
            r.State = ms_States[(Array.IndexOf(ms_States, r.State) + 1) % ms_States.Length];
            ISFSObject m = SFSObject.NewInstance();
            m.PutUtfString("GAME_STATE", r.State);
            double seconds = 0;
            switch (r.State)
            {
                case "STATE_WAITING":
                    r.Stakes.Clear();
                    r.Result = null;
                    r.RunBox = 0;
                    seconds = o.WaitingSeconds;
                    break;
                case "STATE_ODD":
                    NewWheel(r);
                    m.PutIntArray("ANIMAL_PARTY_COLORS", r.Colors);
                    m.PutIntArray("ANIMAL_PARTY_ODDS", r.Odds);
                    seconds = o.OddSeconds;
                    break;
                case "STATE_BET":
                    if (m_Random.NextDouble() < o.RunBoxChance)
                    {
                        r.RunBox = ms_RunBoxValues[m_Random.Next(ms_RunBoxValues.Length)];
                        m.PutLong("ANIMAL_PARTY_RUN_BOX", r.RunBox);
                    }
                    r.Countdown = o.BetSeconds;
                    // the first countdown a step later, after the client's refresh of the shown gold
                    seconds = o.CountdownSeconds;
                    break;
                case "STATE_BET_WAITING":
                    seconds = o.BetWaitingSeconds;
                    break;
                case "STATE_RESULT":
                    r.Result = NewResult(r);
                    r.OldResults.Add(r.Result);
                    if (r.OldResults.Count > 20) r.OldResults.RemoveAt(0);
                    Settle(room, r);
                    m.PutSFSObject("ANIMAL_PARTY_RESULT", r.Result);
                    seconds = o.ResultSeconds * r.Result.GetSFSArray("ResultData").Size();
                    break;
                case "STATE_CLEARING":
                    m.PutSFSObject("ANIMAL_PARTY_RESULT", r.Result);
                    seconds = o.ClearingSeconds;
                    break;
            }
            Push(room, "GAME_STATE_CHANGE", m);
            r.Next = DateTime.UtcNow.AddSeconds(seconds);
        }

        /// <summary>Random wheel colours (each colour at least once) and odds near fair for them.</summary>
        private void NewWheel(AnimalPartyRound r)
        {
            int[] count = new int[3];
            for (int i = 0; i < 24; i++) r.Colors[i] = i < 3 ? i : m_Random.Next(3);
            for (int i = 23; i > 0; i--)
            {
                int j = m_Random.Next(i + 1), t = r.Colors[i];
                r.Colors[i] = r.Colors[j];
                r.Colors[j] = t;
            }
            foreach (int c in r.Colors) count[2 - c]++;
            for (int c = 0; c < 3; c++)
                for (int a = 0; a < 4; a++) r.Odds[c * 4 + a] = Math.Max(2, 547 / (count[c] * ms_AnimalSlots[a]));
            r.Odds[12] = 2;
            r.Odds[13] = 8;
            r.Odds[14] = 2;
        }

        /// <summary>One spin: a slot of the wheel gives the colour, the animal is drawn by its share of the ring.</summary>
        private ISFSObject Spin(AnimalPartyRound r, int kind, int zhx, int color = -1, int animal = -1)
        {
            int start;
            do start = m_Random.Next(24); while (color >= 0 && 2 - r.Colors[start] != color);
            if (animal < 0)
            {
                int n = m_Random.Next(24);
                for (animal = 0; n >= ms_AnimalSlots[animal]; animal++) n -= ms_AnimalSlots[animal];
            }
            ISFSObject e = SFSObject.NewInstance();
            e.PutInt("Rel", kind);
            e.PutInt("Col", 2 - r.Colors[start]);
            e.PutInt("Ani", animal);
            e.PutInt("Start", start);
            e.PutInt("ZHX", zhx);
            return e;
        }

        private ISFSObject NewResult(AnimalPartyRound r)
        {
            int n = m_Random.Next(9);
            int zhx = n < 4 ? 0 : n < 8 ? 2 : 1;
            int kind = m_Random.NextDouble() < Options.SpecialChance ? 1 + m_Random.Next(6) : Normal;
            List<ISFSObject> spins = new List<ISFSObject>();
            spins.Add(Spin(r, kind, zhx));
            ISFSObject first = spins[0];
            if (kind == BigSix) spins.Add(Spin(r, kind, zhx, -1, (first.GetInt("Ani") + 1 + m_Random.Next(3)) % 4));
            if (kind == BigEight) spins.Add(Spin(r, kind, zhx, (first.GetInt("Col") + 1 + m_Random.Next(2)) % 3));
            int more = kind == GiftLight ? 1 + m_Random.Next(2) : kind == GiftLightAll ? 3 : 0;
            for (int i = 0; i < more; i++) spins.Add(Spin(r, kind, zhx));
            ISFSArray data = SFSArray.NewInstance();
            foreach (ISFSObject e in spins)
            {
                e.PutInt("Cou", spins.Count);
                data.AddSFSObject(e);
            }
            ISFSObject result = SFSObject.NewInstance();
            result.PutSFSArray("ResultData", data);
            return result;
        }

        /// <summary>Stake × odds of each field a spin wins (big three: the animal in every colour, big four: the
        /// colour's every animal), of the banker/tie/player result, and the bonus wheel value for a bettor.</summary>
        private static long Winnings(AnimalPartyRound r, long[] stakes)
        {
            ISFSArray data = r.Result.GetSFSArray("ResultData");
            long win = 0;
            for (int i = 0; i < data.Size(); i++)
            {
                ISFSObject e = data.GetSFSObject(i);
                int kind = e.GetInt("Rel"), col = e.GetInt("Col"), ani = e.GetInt("Ani");
                for (int c = 0; c < 3; c++)
                    for (int a = 0; a < 4; a++)
                    {
                        bool won = kind == BigThree || kind == BigSix ? a == ani
                            : kind == BigFour || kind == BigEight ? c == col
                            : c == col && a == ani;
                        if (won) win += stakes[c * 4 + a] * r.Odds[c * 4 + a];
                    }
            }
            int z = 12 + data.GetSFSObject(0).GetInt("ZHX");
            win += stakes[z] * r.Odds[z];
            if (r.RunBox > 0 && Sum(stakes) > 0) win += r.RunBox;
            return win;
        }

        /// <summary>Settles every stake of the round into the room's currency and tells each player in the room
        /// (ANIMAL_PARTY_BET with ANIMAL_PARTY_WIN; 0 and no stakes for one who did not bet).</summary>
        private void Settle(Room room, AnimalPartyRound r)
        {
            bool gold = IntVar(room, "IsUseGold") > 0;
            long all = 0;
            foreach (KeyValuePair<Account, long[]> p in r.Stakes)
            {
                long stake = Sum(p.Value), win = Winnings(r, p.Value);
                all += stake;
                if (gold) p.Key.Gold += win - stake;
                else p.Key.GoldTest += win - stake;
                if (stake > 0) Log("animal party " + room.Name + ": " + p.Key.AccountName + " staked " + stake + ", won " + win);
                if (win >= Options.BigWin) RollingMessage(string.Format("恭喜玩家{0}在{1}赢得{2}{3}！", p.Key.Nickname, room.Name, win, gold ? "金币" : "体验币"));
            }
            foreach (Session s in UsersIn(room))
            {
                Account a = AccountOf(s);
                long[] stakes;
                if (a == null) continue;
                bool bet = r.Stakes.TryGetValue(a, out stakes);
                ISFSObject reply = SFSObject.NewInstance();
                reply.PutBool("success", true);
                reply.PutLongArray("GAME_BET_ARRAY", bet ? stakes : new long[15]);
                reply.PutLong("ANIMAL_PARTY_WIN", bet ? Winnings(r, stakes) : 0);
                if (bet) WithUserData(reply, a);
                Reply(s, "ANIMAL_PARTY_BET", reply);
            }
            if (all > 0)
            {
                RoomVariable v = room.GetVariable("CAI_JIN");
                SetRoomVariable(room, "CAI_JIN", (v != null ? (double)v.Value : 0) + all * Options.CaiJinShare);
            }
        }

        private static long[] Totals(AnimalPartyRound r)
        {
            long[] t = new long[15];
            foreach (long[] s in r.Stakes.Values)
                for (int i = 0; i < 15; i++) t[i] += s[i];
            return t;
        }

        private static long Sum(long[] a)
        {
            long s = 0;
            foreach (long v in a) s += v;
            return s;
        }

        private static int IntVar(Room room, string name)
        {
            RoomVariable v = room.GetVariable(name);
            return v != null ? Convert.ToInt32(v.Value) : 0;
        }

        private void OnAnimalPartySync(Session s, ISFSObject data, Room room)
        {
            AnimalPartyRound r = RoundOf(room);
            if (r == null) return;
            ISFSArray old = SFSArray.NewInstance();
            foreach (ISFSObject o in r.OldResults) old.AddSFSObject(o);
            ISFSObject m = SFSObject.NewInstance();
            m.PutUtfString("GAME_STATE", r.State);
            m.PutIntArray("ANIMAL_PARTY_COLORS", r.Colors);
            m.PutIntArray("ANIMAL_PARTY_ODDS", r.Odds);
            m.PutSFSArray("ANIMAL_PARTY_OLD_RESULTS", old);
            Reply(s, "ANIMAL_PARTY_SYNC", m);
        }

        /// <summary>The player's stakes replace the last ones while betting is open, each field within MaxBet (twice
        /// for banker/tie/player) and all within the balance; the reply echoes what the server holds.</summary>
        private void OnAnimalPartyBet(Session s, ISFSObject data, Room room)
        {
            AnimalPartyRound r = RoundOf(room);
            Account a = AccountOf(s);
            if (r == null || a == null) return;
            long[] stakes = data.ContainsKey("GAME_BET_ARRAY") ? data.GetLongArray("GAME_BET_ARRAY") : null;
            long[] held;
            if (!r.Stakes.TryGetValue(a, out held)) held = new long[15];
            string error = null;
            int max = IntVar(room, "MaxBet");
            double balance = IntVar(room, "IsUseGold") > 0 ? a.Gold : a.GoldTest;
            if (stakes == null || stakes.Length != 15) error = "押注数据错误";
            else if (!r.BetOpen) error = string.Join(",", stakes) == string.Join(",", held) ? null : "当前不能押注";
            else if (Array.Exists(stakes, v => v < 0)) error = "押注数据错误";
            else if (Sum(stakes) > balance) error = "余额不足";
            else
                for (int i = 0; i < 15; i++)
                    if (stakes[i] > (i < 12 ? max : 2L * max)) error = "超过押注限额";
            ISFSObject reply = SFSObject.NewInstance();
            if (error == null && r.BetOpen)
            {
                if (Sum(stakes) > 0) r.Stakes[a] = stakes;
                else r.Stakes.Remove(a);
                held = stakes;
            }
            reply.PutBool("success", error == null);
            if (error != null) reply.PutUtfString("MessageInfo", error);
            reply.PutLongArray("GAME_BET_ARRAY", held);
            Reply(s, "ANIMAL_PARTY_BET", reply);
        }

        private void OnAnimalPartyUploadPoint(Session s, ISFSObject data, Room room)
        {
            if (RoundOf(room) == null) return;
            foreach (string key in new[] { "PointIndex", "PointAnimal", "PointZXH" })
            {
                int v = data.GetInt(key);
                if (v >= 0 && v < (key == "PointZXH" ? 3 : 24) && IntVar(room, key) != v) SetRoomVariable(room, key, v);
            }
        }
    }

    public partial class ServerOptions
    {
        // Animal Party round: each state's length in seconds (tests use short ones).
        public double WaitingSeconds { get; set; } = 3;
        public double OddSeconds { get; set; } = 3;
        /// <summary>The countdown's first value; GAME_COUNTDOWN goes from it down to 0, one each CountdownSeconds.</summary>
        public int BetSeconds { get; set; } = 20;
        public double CountdownSeconds { get; set; } = 1;
        public double BetWaitingSeconds { get; set; } = 2;
        /// <summary>Per spin of the result (the client's wheel turns about 18 s, then shows the winner).</summary>
        public double ResultSeconds { get; set; } = 28;
        public double ClearingSeconds { get; set; } = 10;
        /// <summary>The chance of a special round (big three/four/six/eight, gift light).</summary>
        public double SpecialChance { get; set; } = 0.1;
        /// <summary>The chance of a bonus wheel value in a round.</summary>
        public double RunBoxChance { get; set; } = 0.2;
        /// <summary>The share of the stakes added to the room's CAI_JIN.</summary>
        public double CaiJinShare { get; set; } = 0.01;
        /// <summary>A win from this much on is announced to everyone (GAME_ROLLING_MESSAGE).</summary>
        public double BigWin { get; set; } = 100000;
    }
}
