using UnityEngine;

/// <summary>
/// Every field is the exact string key the client and server use, so a value may change only
/// together with the server. The C# field names can be changed freely. The fields are public static
/// but not const or readonly, so an assignment anywhere changes the key for every later read.
/// </summary>
public class ParamKey {

		//内置参数
		public static string COMMAND_FROM = "cmd_from"; //指令发送者(string : flash  java  unity)
		/// <summary>
		/// The trailing type in each comment is the type of the value stored under the key, not of
		/// the key itself. The keys are always strings.
		/// </summary>
		public static string COMMAND_DATA = "cmd_data"; //指令结果数据(string)
		public static string COMMAND_CODE = "cmd_code"; //指令结果编号(string)
		public static string DATA = "data"; //通用数据(string)
		public static string COMMAND ="cmd";//请求指令名称(int)
		public static string PARAMS ="params";//参数(object)
		public static string SUCCESS ="success";//请求是否成功(bool)
		public static string ERROR ="error";//请求失败后的错误内容(string)
		public static string REASON ="reason";//指令执行原因(string)
		public static string MESSAGE ="message";//消息(string)
		public static string USER_OBJ = "user"; //用户信息对象(User)
		public static string USER_LIST = "users"; //用户信息链表(List<User>)
		public static string USER_KEY_LIST = "userkeys"; //用户编号链表(List<int>)
		public static string USER_DATA = "userdata"; //用户数据(UserData)
		public static string USER_DATA_LIST = "userdatas"; //用户数据(List<UserData>)
		public static string ROOM_OBJ = "room"; //房间对象(Room)
		public static string ROOM_LIST = "rooms"; //房间链表(List<Room>)
		public static string GROUP_NAME = "groupname"; //组名称(string)
		public static string ROOM_NAME = "roomname"; //房间名称(string)
		public static string ROOM_DATA = "roomdata"; //房间数据(int)
		public static string SQL_COM = "sql"; //SQL语句(string)
		/// <summary>
		/// This key is the bare word "result", so no other field in the same object may use
		/// "result".
		/// </summary>
		public static string SQL_RESULT = "result"; //SQL查询结果(ISFSArray)
		public static string SQL_MARK = "mark"; //SQL执行成功后影响的行数或表示查询成功(int)
		public static string ORDER_NUMBER="OrderNumber";//定单号
		public static string TRANSACTION_DATA="TransactionData";//交易数据
		public static string CHAT_AREA = "ChatArea"; //聊天区域(int)
		public static string CHAT_SENDER = "ChatSender"; //聊天发送者(string)
		public static string MESSAGE_INFO = "MessageInfo"; //消息内容(string)
		public static string CHANGE_OTHER_ROOM_DATA= "ChangeOtherRoomData";//是否修改其它房间的配置
		public static string SELF_DATA_CHANGE="SelfDataChange";//是否立即刷新自己服务器的信息
		public static string LOGIN_RUN_BOX_VALUE="LoginRunBoxValue";//登录后的流水数值

		//用户变量
		public static string USER_ID ="U_ID";//用户唯一编号(string)
		/// <summary>
		/// "ID" is the database record id and is separate from USER_ID ("U_ID"), so the two must
		/// not be swapped.
		/// </summary>
		public static string USER_DB_ID ="ID";//用户数据库存储编号(string)
		public static string USER_NPC ="IsNPC";//是否为NPC(bool)
		public static string USER_ACCOUNT ="Account"; //用户账号(string)
		public static string USER_NICKNAME ="Nickname"; // 用户昵称(string)
		public static string USER_PASSWORD ="Password"; // 用户密码(string)
		public static string USER_PASSWORD_2 ="Password2"; // 用户密码(string) 
		public static string USER_SOCIETY ="Society"; // 用户所属协会(string)
		public static string USER_GOLD ="Gold"; //用户财富(int)
		/// <summary>
		/// This is kept apart from USER_GOLD so that test-module play never touches the Gold value.
		/// </summary>
		public static string USER_GOLD_TEST ="GoldTest"; //用户财富(int) 测试模块,并不影响用户的真实财富数值
		public static string USER_EXPERIENCE ="Experience"; // 用户经验值(int)
		public static string USER_EXPERIENCE_VIP ="ExperienceVip"; // 用户经验值(int) 会员积分决定是否升级
		public static string USER_LEVEL ="P_Level"; // 用户等级(string)
		public static string USER_SIGNATURE ="Signature"; // 签名(string)
		public static string USER_MARK ="UserMark"; // 评分(int)
		public static string USER_MARK_LEVEL ="UserMarkLevel"; // 用户评级(int)
		public static string USER_SELF_CODE ="SelfCode"; //代理账号(string)
		public static string USER_PARENT_CODE ="ParentCode"; // 父代账号(string)
		public static string USER_FROZEN ="Frozen"; //用户账号是否被冻结(bool)
		public static string USER_REAL_NAME ="RealName"; //用户真实姓名(string)
		public static string USER_SEX ="SEX"; //用户性别(string)
		public static string USER_QQ ="QQ"; //用户QQ(string)
		public static string USER_EMAIL ="Email"; //用户邮箱(string)
		public static string USER_PHONE ="Phone"; //用户手机(string)
		public static string USER_ALIPAY ="AliPay"; //支付宝帐号(string)
		public static string USER_BANK_NAME ="BankName"; //银行户头(string)
		public static string USER_BANK_NUMBERS ="BankNumbers"; //银行账号(string)
		public static string USER_ADDRESS ="Address"; //用户地址(string)
		public static string USER_LUCK ="Luck"; //用户运气指数(int) 
		public static string USER_RUN_BOX_NORMAL ="RunBoxNormal"; //当日流水(int)
		public static string USER_RUN_BOX_INTIME ="RunBoxIntime"; //本次流水(int)
		public static string USER_COUNT_PAY ="CountPay"; //累计充值(int)
		public static string USER_COUNT_EXCHANGE ="CountExchange"; //累计兑换(int)
		public static string USER_TODY_PROFIT ="TodyProfit"; //今日盈利(int)
		public static string USER_TODY_BET_COUNT ="TodayBetCount"; //今日下注额(int)
		public static string USER_TODY_GOLD_HELP ="TodayGoldHelp"; //今日获得的救济金(int)
		public static string USER_TODY_GOLD_TEST_HELP ="TodayGoldTestHelp"; //今日获得的救济金(int) 测试模块使用
		public static string USER_GOLD_JOURNAL_CURR ="GoldJournalCurr"; //金币流水(int)
		/// <summary>
		/// Transfers are taxed until the current journal value reaches this limit, so both keys are
		/// read together.
		/// </summary>
		public static string USER_GOLD_JOURNAL_MAX ="GoldJournalMax"; //流水限额 流水达到一定度才能转帐,否则就得扣税(int)
		public static string USER_MD5 ="UserMD5"; //验证信息(string)
		/// <summary>
		/// The value is a game code: 0 is the lobby, 1 Animal Party, 2 Five Stars, 3 ShuiHuZhuan, 4
		/// Catch Fish. Adding a game means adding a code the server also knows.
		/// </summary>
		public static string USER_GAME_STATE ="GameState"; //用户开始(int) 0.登陆大厅 1.动物派对 2.五星 3.水浒传 4.捕鱼
		public static string USER_CONSECUTIVE_DAYS ="ConsecutiveDays"; //连续登陆天数(int)
		public static string USER_LAST_LOGIN_IP ="LastLoginIP"; //最后一次登陆IP(string)
		public static string USER_LAST_LOGIN_TIME ="LastLoginTime"; //最后一次登陆时间(DateTime)
		public static string USER_LAST_OFFLINE_TIME ="LastOfflineTime"; //最后一次离线时间(DateTime)
		public static string USER_REGIEST_TIME ="RegistrationTime"; //注册时间(DateTime)
		public static string USER_REGIEST_SOURCE ="RegistrationSource"; //注册终端(int)
		public static string USER_REGIEST_IEM ="RegistrationIEM"; //注册设备IEM(string)
		public static string USER_SIGN_IN_TIME ="SignInTime"; //签到时间(DateTime)
		public static string USER_SEAL_UP_TIME ="SealUpTime"; //封号时间(DateTime)
		public static string USER_ONLINE_CLICK ="OnlineClick"; //是否参与过游戏(bool) 统计玩家是否参与过游戏
		public static string USER_ONLINE_CURR ="OnlineCurr"; //登陆时间(DateTime) 统计游戏时长
		/// <summary>
		/// The two duration fields use different units. One hour today is stored here as 3600
		/// (seconds), while OnlineCount would grow by 60 (minutes).
		/// </summary>
		public static string USER_ONLINE_TODAY ="OnlineToday"; //今日游戏时长(int) 秒
		public static string USER_ONLINE_COUNT ="OnlineCount"; //总游戏时长(int) 分钟

		//客户端设备信息
		public static string DEVICE_NAME="DEVICE_NAME";//设备名称
		public static string DEVICE_PLATFORM="DEVICE_PLATFORM";//平台名称
		public static string DEVICE_IDENTIFIERI="DEVICE_IDENTIFIERI";//设备唯一码

		//客户端版本状态
		public static string VERSION_CODE="VERSION_CODE";//版本号
		public static string VERSION_FORCE="VERSION_FORCE";//是否为强制更新
		public static string VERSION_URL="VERSION_URL";//版本更新文件下载地址
		public static string VERSION_STATE="VERSION_STATE";//当前应用状态
		public static string VERSION_TIME="VERSION_TIME";//发布时间

		//变量刷新标示
		public static string REFRESH_TO_DB ="RefreshToDB"; //用户tips修改时刷新到数据库中

		//游戏数据
		public static string FIVESTARS_CAIJIN="FiveStars_CaiJin";//五星菜金参数
		public static string FIVESTARS_WANG="FiveStars_Wang";//五星统计水库参数

		public static string ANIMALPARTY_LIGHT="AnimalParty_Light";//动物派对灯光参数
		public static string ANIMALPARTY_FOUR="AnimalParty_Four";//动物派对四开结果参数
		public static string ANIMALPARTY_THREE="AnimalParty_Three";//动物派对三开结果参数
		public static string ANIMALPARTY_LION="AnimalParty_Lion";//动物派对狮王架参数

		/// <summary>
		/// The value is a comma-separated list of pairs, each holding a session id and a ratio id,
		/// for example "1001 1003,1002 1003".
		/// </summary>
		public static string SHUIHUZHUAN_ALL="ShuiHuZhuan_All";//接收参数格式 场次ID比例ID 1001 1003,场次ID比例ID 1001 1003,场次ID比例ID 1001 1003......
		public static string SHUIHUZHUAN_MARIO="ShuiHuZhuan_Mario";//进入玛丽奥场景 场次ID 1001 

		public static string CATCHFISH_ONE="CatchFish_One";//全屏一网打尽 参数 玩家ID 炮ID
		/// <summary>
		/// This holds the ids of the fish near the exploding bomb fish as one comma-separated
		/// string, such as "12,15,20".
		/// </summary>
		public static string CATCHFISH_BOMB="CatchFish_Bomb";//炸弹鱼爆炸时附近的鱼群存储 参数 鱼ID,鱼ID,鱼ID,......
		public static string CATCHFISH_WHALE="CatchFish_Whale";//鲸来了结果
		public static string CATCHFISH_KING="CatchFish_King";//鱼王鱼后是否作乐

		//游戏通用变量
		public static string GAME_STATE="GAME_STATE";//状态(int) 0 .暂停 1.游戏进行 2.未知状态
		public static string GAME_TIME_MAX="GAME_TIME_MAX";//倒计时
		public static string GAME_TIME_CURR="GAME_TIME_CURR";//当前倒计时
		public static string GAME_PLAYER_SIT="GAME_PLAYER_SIT";//游戏桌面数
		public static string GAME_BET_ARRAY="GAME_BET_ARRAY";//历史下注
		/// <summary>
		/// GAME_STATE above uses 0 for paused, 1 for running and 2 for unknown, and every game
		/// shares these codes.
		/// </summary>
		public static string GAME_LAST_BET_COUNT="GAME_LAST_BET_COUNT";//区分数额

		//动物派对游戏数据
		public static string ANIMAL_PARTY_WIN="ANIMAL_PARTY_WIN"; //本次动物派对开奖结果
		public static string ANIMAL_PARTY_COLORS="ANIMAL_PARTY_COLORS"; //动物派对和颜色 list[]数据
		public static string ANIMAL_PARTY_ODDS="ANIMAL_PARTY_ODDS"; //本次动物派对赔率数据 list[]数据
		public static string ANIMAL_PARTY_RESULT="ANIMAL_PARTY_RESULT"; //动物派对结果
		public static string ANIMAL_PARTY_OLD_RESULTS="ANIMAL_PARTY_OLD_RESULTS"; //开奖结果历史记录 字符串数组Sting[]
		public static string ANIMAL_PARTY_RUN_BOX="ANIMAL_PARTY_RUN_BOX"; //流水
		public static string ANIMAL_PARTY_NEXT_RESULT="ANIMAL_PARTY_NEXT_RESULT"; //预言死的动物 list[]数据

		//五星游戏数据
		public static string FIVE_STARS_WIN="FIVE_STARS_WIN"; //本次五星开奖结果
		public static string FIVE_STARS_SHOW_TIME="FIVE_STARS_SHOW_TIME";//正在播放哪几个五星
		public static string FIVE_STARS_RESULT="FIVE_STARS_RESULT"; //五星结果
		public static string FIVE_STARS_OLD_OBJ="FIVE_STARS_OLD_OBJ"; //五星结果历史记录
		public static string FIVE_STARS_NEXT_RESULT="FIVE_STARS_NEXT_RESULT"; //预言死的动物 list[]数据

		//捕鱼游戏数据
		public static string CATCH_FISH_PATH="CATCH_FISH_PATH";// 捕鱼资源所在路径
		public static string CATCH_FISH_ARRAY="CATCH_FISH_ARRAY";// 大厅有的鱼
		public static string CATCH_FISH_NET_ARRAY="CATCH_FISH_NET_ARRAY";// 所有鱼的网
		public static string CATCH_FISH_SCENE="CATCH_FISH_SCENE";// 进入的的捕鱼场景

		/// <summary>
		/// When sent under CHAT_AREA as an int, USER is 0, ROOM 1, GAME 2 and GLOBAL 3. Reordering
		/// or inserting members changes the numbers the server receives.
		/// </summary>
		public enum ChatArea
		{
			USER, ROOM, GAME, GLOBAL
		}
}
