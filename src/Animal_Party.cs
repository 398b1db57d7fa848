/*
 * Holds shared string keys for state names and data fields. It also holds enums for animals, ZHX,
 * colors, animations and result kinds, plus a few numeric amounts. AnimalPartyRunBoxValue chooses
 * one of four 24-entry value tables by matching a tier word inside a room name. It then converts
 * between a value and a table position in either direction.
 */
using UnityEngine;
public class AnimalPartyCode
{
    public static string STATE_WAITING = "STATE_WAITING";
    public static string STATE_ODD = "STATE_ODD";
    public static string STATE_BET = "STATE_BET";
    public static string STATE_BET_WAITING = "STATE_BET_WAITING";
    public static string STATE_RESULT = "STATE_RESULT";
    public static string STATE_CLEARING = "STATE_CLEARING";

    public enum Animal
    {
        Lion,
        Panda,
        Monkey,
        Rabbit
    }
    ;

    public enum ZHX
    {
        Z, H, X
    };

    public enum Color
    {
        Red,
        Green,
        Yellow,
        WHITE
    }

    public enum Animal_Animation
    {
        Normal, Running, Show
    }

    /// <summary>
    /// Values run from 0 upward in declaration order, so BigThree is 1 and GiftLightAll is 6.
    /// </summary>
    public enum Result
    {
        //正常结算
        Normal = 0,
        //大3元
        BigThree,
        //大4元
        BigFour,
        //大6元
        BigSix,
        //大8元
        BigEight,
        //免费彩金
        GiftLight,
        //免费彩金+全图
        GiftLightAll
    }

    public static string GROUP_NAME = "3D动物";
    public static string RESULT_TYPE = "ResultType";
    public static string RESULT_DATA = "ResultData";
    public static string TIME_BET = "TimeBet";
    public static string POINT_INDEX = "PointIndex";
    public static string POINT_ANIMAL = "PointAnimal";
    /// <summary>
    /// The key string's letters are ordered ZXH, unlike the constant's name; the string is the
    /// value that gets used.
    /// </summary>
    public static string POINT_ZHX = "PointZXH";


    /// <summary>
    /// ROOM_ID and RESULT_ID share the value "ID", and ROOM_NAME and RESULT_ROOM share "RoomName".
    /// </summary>
    public static string ROOM_GROUP = "GroupName";
    public static string ROOM_ID = "ID";
    public static string ROOM_NAME = "RoomName";
    public static string ROOM_MIN_BET = "MinBet";
    public static string ROOM_MAX_BET = "MaxBet";
    public static string ROOM_LIMIT_GOLD = "LimitGold";

    public static string TIME_STATE = "TimeState";
    public static string RUNNING_INDEX = "RunningIndex";
    public static string TIME_MAX = "TimeMax";
    public static string ODD_ANIMAL = "OddAnimal";
    public static string ODD_ZHX = "OddZHX";
    public static string IS_USER_GOLD = "IsUseGold";

    public static string COUNT_BET = "CountBet";
    public static string COUNT_OUT = "CountOut";
    public static string COUNT_REVENUE = "CountRevenue";
    public static string COUNT_RUNBOX = "CountRunbox";
    public static string PRIZE_ANIMAL = "PrizeAnimal";
    public static string CURR_BET_PIECE = "CurrBetPiece";
    public static string CURR_CURVE_VALUE = "CurrCurveValue";
    public static string PRIZE_ZHX = "PrizeZHX";
    public static string CAI_JIN = "CAI_JIN";

    public static int Special_Voice_Start = 26;
    public static long Win_100K = 100000;
    public static long Win_200K = 200000;
    public static long Win_500K = 500000;
    public static long Win_1000K = 1000000;

    /// <summary>
    /// The key strings are spelled "Virtul" and must be used exactly as written.
    /// </summary>
    public static string VIRTUAL_BET_LION = "VirtulBetLion";
    public static string VIRTUAL_BET_PANDA = "VirtulBetPanda";
    public static string VIRTUAL_BET_MONKEY = "VirtulBetMonkey";
    public static string VIRTUAL_BET_RABBIT = "VirtulBetRabbit";
    public static string VIRTUAL_USER_RUN_BOX = "VirtualUserRunBox";

    public static string RESULT_ID = "ID";
    public static string RESULT_ROOM = "RoomName";
    public static string RESULT_NAME = "ResultName";
    public static string RESULT_JSON = "ResultJson";
    public static string RESULT_BET = "ResultBet";
    public static string RESULT_OUT = "ResultOut";
    public static string RESULT_PROFIT = "ResultProfit";
    public static string RESULT_TIME = "ResultTime";
}

public class AnimalPartyRunBoxValue {

    /// <summary>
    /// Positions line up across the four tables. Table 2 differs from table 1 only at indices 6, 14
    /// and 22, and table 4 differs from table 3 only at index 6.
    /// </summary>
    private static long[] m_RunValues1 = new long[]{30000,5000,1000,3000,50000,2000,100000,5000,1000,3000,500,20000,2000,3000,5000,500,5000,1000,20000,500,10000,2000,80000,1000};//新手房跑灯值
    private static long[] m_RunValues2 = new long[]{30000,5000,1000,3000,50000,2000,200000,5000,1000,3000,500,20000,2000,3000,100000,500,5000,1000,20000,500,10000,2000,150000,1000};//初级房跑灯值
    private static long[] m_RunValues3 = new long[]{50000,5000,1000,3000,100000,10000,500000,5000,1000,3000,2000,30000,80000,2000,200000,50000,10000,1000,20000,2000,20000,3000,300000,1000};//中级房
    private static long[] m_RunValues4 = new long[]{50000,5000,1000,3000,100000,10000,1000000,5000,1000,3000,2000,30000,80000,2000,200000,50000,10000,1000,20000,2000,20000,3000,300000,1000};//高级房跑灯值

    /// <summary>
    /// A room name containing none of the three tier words falls through to the fourth table.
    /// </summary>
    public static int GetRunIndex(string _server, long _value)
    {
        long[] arr = null;

        if (_server.Contains("新手房"))
        {
            arr = m_RunValues1;
        }
        else if (_server.Contains("初级房"))
        {
            arr = m_RunValues2;
        }
        else if (_server.Contains("中级房"))
        {
            arr = m_RunValues3;
        }
        else
        {
            arr = m_RunValues4;
        }

        // Random.Range with int bounds excludes the upper bound, so the start lies in 0..23. All
        // four tables have 24 entries, so m_RunValues1.Length also fits arr.
        int randIndex = Random.Range(0, m_RunValues1.Length);

        int resIndex = 0;

        long diff = long.MaxValue;

        // The loop scans every position once, wrapping from a random start, and keeps only a
        // strictly smaller distance. When several positions tie, the first one reached wins. For
        // example, a value of 1000 in the first table matches indices 2, 8, 17 and 23; starting at
        // 10, index 17 is returned.
        for (int i = 0; i < arr.Length; i++)
        {
            int index = (randIndex + i) % m_RunValues1.Length;

            // Zero entries are skipped. If every entry were zero, or arr were empty, resIndex
            // would stay 0. The long difference passes through float Mathf.Abs before being cast
            // back.
            if (arr[index] != 0 && diff > Mathf.Abs(arr[index] - _value))
            {
                diff = (long)Mathf.Abs(arr[index] - _value);
                resIndex = index;
            }
        }

        return resIndex;
    }

    /// <summary>
    /// The index is reduced modulo 24, so a non-negative index wraps. For example, a room name
    /// containing 中级房 with index 30 reads position 6 and returns 500000.
    /// </summary>
    public static long GetRunValue(string _server, int _index) {

        if (_server.Contains("新手房"))
        {
            return m_RunValues1[(_index % m_RunValues1.Length)];
        }
        else if (_server.Contains("初级房"))
        {
            return m_RunValues2[(_index % m_RunValues2.Length)];
        }
        else if (_server.Contains("中级房"))
        {
            return m_RunValues3[(_index % m_RunValues3.Length)];
        }
        else
        {
            return m_RunValues4[(_index % m_RunValues4.Length)];
        }
    }
}
