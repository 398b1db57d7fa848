/*
 * Holds request names as public static string fields on RequestCode, each value spelled the same
 * as its field name and grouped by feature: data and variable updates, listeners, announcements,
 * user account actions, societies, and each game's sync, bet, start and end requests. The class
 * has no logic and no instance state, so every member is a shared string read through the class
 * name.
 */
using UnityEngine;

/// <summary>
/// The fields are static but neither const nor readonly, so any code can reassign them at runtime,
/// and they cannot appear directly as constant case labels in a switch. Comparisons against them
/// need if/else checks, a when clause or a lookup table.
/// </summary>
public class RequestCode  {

		//通用数据缓存
		public static string SQL_EXECUTE_QUERY = "SQL_EXECUTE_QUERY"; //查询SQL语句
		/// <summary>
		/// Query and update are separate codes, so a read-only request and a data-changing request
		/// never share a name.
		/// </summary>
		public static string SQL_EXECUTE_UPDATE = "SQL_EXECUTE_UPDATE";//执行更新SQL语句
		public static string UPDATE_USER_VARIABLE="UPDATE_USER_VARIABLE";//更新用户变量
		public static string UPDATE_ROOM_VARIABLE = "UPDATE_ROOM_VARIABLE";//更新房间变量
		public static string UPDATE_GROUP_VARIABLE ="UPDATE_GROUP_VARIABLE";//更新组变量

		//房间监听
		public static string ROOM_DATA_LISTENER = "ROOM_DATA_LISTENER";
		public static string USER_TRANSACTION_LISTEN = "USER_TRANSACTION_LISTEN";

		//用户监听
		public static string USER_LOGIN_LISTEN = "USER_LOGIN_LISTEN";
		public static string USER_LEAVE_LISTEN = "USER_LEAVE_LISTEN";
		public static string GAME_CREATE_USER = "GAME_CREATE_USER";
		/// <summary>
		/// This field has the same name as ParamKey.USER_SEAL_UP_TIME but a different value (that
		/// one is SealUpTime). Qualify it with the class name wherever both classes are in use.
		/// </summary>
		public static string USER_SEAL_UP_TIME = "USER_SEAL_UP_TIME";//封号信息

		//房间请求
		public static string GOLBAL_PING = "GOLBAL_PING";

		//公告请求信息
		public static string APPLICATION_VERSION = "APPLICATION_VERSION";
		public static string APPLICATION_ACTIVITIES = "APPLICATION_ACTIVITIES";
		public static string APPLICATION_ANNOUNCEMENT = "APPLICATION_ANNOUNCEMENT";
		public static string APPLICATION_SUGGEST = "APPLICATION_SUGGEST";

		//用户信息请求
		public static string GAME_ROLLING_MESSAGE = "GAME_ROLLING_MESSAGE";
		public static string ROOM_USER_DATAS = "ROOM_USER_DATAS";
		public static string GAME_CLIENT_LOGIN ="GAME_CLIENT_LOGIN"; //登陆系统(用户编号,用户账号,用户密码)
		public static string GAME_CLIENT_REGIEST ="GAME_CLIENT_REGIEST"; //注册账号(用户账号,用户密码),是真实用户才能进游戏
		public static string USER_DATA_QUERY ="USER_DATA_QUERY"; //查询个人信息(当前账号备用)
		public static string USER_LOGIN_RUN_GOLD ="USER_LOGIN_RUN_GOLD"; //确保判断玩家当前是否为真实的流水
		public static string USER_GOLD_HELP ="USER_GOLD_HELP"; //监听实时救济金领取
		public static string USER_VARIABLE_UPDATE ="USER_VARIABLE_UPDATE"; //更改个性签名
		public static string USER_NAME_CHANGE ="USER_NAME_CHANGE"; //更改用户姓名
		/// <summary>
		/// The value keeps the PASSWROD spelling, and USER_PASSWROD_2_CHANGE does the same.
		/// Renaming the field alone leaves the string unchanged, but editing the value changes the
		/// text every comparison sees.
		/// </summary>
		public static string USER_PASSWROD_CHANGE ="USER_PASSWROD_CHANGE"; //更改密码 
		public static string USER_FRIEND_LIST ="USER_FRIEND_LIST";
		public static string USER_MESSAGE_LIST = "USER_MESSAGE_LIST";
		public static string USER_MESSAGE_UNREAD_COUNT ="USER_MESSAGE_UNREAD_COUNT";
		public static string USER_MESSAGE_READED ="USER_MESSAGE_READED";
		public static string USER_MESSAGE_DELETE_ALL ="USER_MESSAGE_DELETE_ALL"; //删除玩家所有消息
		public static string USER_EXPERIENCE_GOLD ="USER_EXPERIENCE_GOLD"; //使用经验兑换成金币
		public static string USER_PASSWROD_2_CHANGE ="USER_PASSWROD_2_CHANGE"; //更改二级密码 
		public static string USER_SEND_GOLD ="USER_SEND_GOLD"; //赠予玩家钱
		public static string USER_SEND_MESSAGE ="USER_SEND_MESSAGE";
		public static string USER_SEND_GOLD_LOG_LIST ="USER_SEND_GOLD_LOG_LIST"; //赠送金币日志
		
		//玩家请求加入房间
		public static string USER_REQUEST_JOIN_ROOM ="USER_REQUEST_JOIN_ROOM";

		//用户申请捕鱼位置
		public static string USER_REQUEST_FISH_SIT ="USER_REQUEST_FISH_SIT"; //用户申请捕鱼位置

		//协会请求信息
		public static string SOCIETY_LIST ="SOCIETY_LIST";
		public static string SOCIETY_CREATE ="SOCIETY_CREATE";
		public static string SOCIETY_JOIN ="SOCIETY_JOIN";
		public static string SOCIETY_EXIT ="SOCIETY_EXIT";
		public static string SOCIETY_UPDATE_INFO ="SOCIETY_UPDATE_INFO";
		public static string SOCIETY_MEMBERS ="SOCIETY_MEMBERS";
		public static string SOCIETY_SUBSIDIZE ="SOCIETY_SUBSIDIZE";
		public static string SOCIETY_DONATION ="SOCIETY_DONATION";

		//游戏请求通用Code
		public static string GAME_STATE_CHANGE ="GAME_STATE_CHANGE";
		/// <summary>
		/// Unlike the SYNC codes below, these two codes carry no game prefix, so a single name
		/// serves every game.
		/// </summary>
		public static string GAME_COUNTDOWN = "GAME_COUNTDOWN";

		//动物派对请求信息
		public static string ANIMAL_PARTY_SYNC ="ANIMAL_PARTY_SYNC";//动物派对状态改变发送
		public static string ANIMAL_PARTY_BET ="ANIMAL_PARTY_BET";//下注动物派对
		public static string ANIMAL_PARTY_UPLOAD_POINT ="ANIMAL_PARTY_UPLOAD_POINT";//上传动物派对记分牌数据 结束时的状态统计

		//五星请求信息
		public static string FIVE_STARS_SYNC ="FIVE_STARS_SYNC";//五星状态改变发送
		public static string FIVE_STARS_BET ="FIVE_STARS_BET";//五星下注
		public static string FIVE_STARS_CAIJIN_UPDATE ="FIVE_STARS_CAIJIN_UPDATE";//五星彩金更新

		//水浒传请求信息
		//普通游戏
		public static string SHUIHUZHUAN_SYNC ="SHUIHUZHUAN_SYNC";//水浒传状态改变发送
		/// <summary>
		/// Each play mode has its own START and ENDED pair: normal, ratio and Mario. The LOG code
		/// sits beside the normal pair, while its comment refers to the ratio mode.
		/// </summary>
		public static string SHUIHUZHUAN_NORMAL_START ="SHUIHUZHUAN_NORMAL_START";//开始一局游戏
		public static string SHUIHUZHUAN_NORMAL_ENDED ="SHUIHUZHUAN_NORMAL_ENDED";//结束一局游戏
		public static string SHUIHUZHUAN_RATIORATE_LOG ="SHUIHUZHUAN_RATIORATE_LOG";//写入比例日志
		//比例游戏
		public static string SHUIHUZHUAN_RATIORATE_START ="SHUIHUZHUAN_RATIORATE_START";//开始一局游戏
		public static string SHUIHUZHUAN_RATIORATE_ENDED ="SHUIHUZHUAN_RATIORATE_ENDED";//结束一局游戏
		//玛丽奥游戏
		public static string SHUIHUZHUAN_MARIO_START ="SHUIHUZHUAN_MARIO_START";//开始一局游戏
		public static string SHUIHUZHUAN_MARIO_ENDED ="SHUIHUZHUAN_MARIO_ENDED";//结束一局游戏

		//捕鱼请求信息
		public static string CATCH_FISH_SYNC ="CATCH_FISH_SYNC";//捕鱼状态改变发送客户端发送
		public static string CATCH_FISH_USER_JOIN ="CATCH_FISH_USER_JOIN";//有玩家进入房间发送
		public static string CATCH_FISH_USER_LEAVE ="CATCH_FISH_USER_LEAVE";//有玩家离开房间发送
		public static string CATCH_FISH_CREATE ="CATCH_FISH_CREATE";//鱼生成
		public static string CATCH_FISH_FIRE ="CATCH_FISH_FIRE";//开炮
		public static string CATCH_FISH_FIRE_OTHER ="CATCH_FISH_FIRE_OTHER";//其他人开炮
		/// <summary>
		/// The four CATCH_FISH_NET codes give each kind of hit outcome its own distinct string,
		/// which keeps one kind's handling apart from another's.
		/// </summary>
		public static string CATCH_FISH_NET_NORMAL="CATCH_FISH_NET_NORMAL";//捕鱼碰撞鱼的表现 普通鱼
		public static string CATCH_FISH_NET_ONE_ALL="CATCH_FISH_NET_ONE_ALL";//捕鱼碰撞鱼的表现 全屏一网打尽
		public static string CATCH_FISH_NET_BOMB="CATCH_FISH_NET_BOMB";//捕鱼碰撞鱼的表现 鱼雷鱼
		public static string CATCH_FISH_NET_BOMB_KILL="CATCH_FISH_NET_BOMB_KILL";//捕鱼碰撞鱼的表现 炸弹鱼
		/// <summary>
		/// Apart from its existing comment, the name is the only hint about what this code carries;
		/// nothing here defines a payload for it.
		/// </summary>
		public static string CATCH_FISH_FIRE_AUTO="CATCH_FISH_FIRE_AUTO";//是否自动开炮

		//玛雅探宝通用请求信息
		public static string XIYOUJI_SYNC ="XIYOUJI_SYNC";//玛雅探宝状态改变发送

		//玛雅探宝普通游戏
		public static string XIYOUJI_NORMAL_START ="XIYOUJI_NORMAL_START";//开始一局游戏
		/// <summary>
		/// These codes mirror the SHUIHUZHUAN normal, ratio and Mario codes suffix for suffix. Only
		/// the prefix tells the two games' requests apart, so a mistyped prefix yields the other
		/// game's code.
		/// </summary>
		public static string XIYOUJI_NORMAL_ENDED ="XIYOUJI_NORMAL_ENDED";//结束一局游戏
		public static string XIYOUJI_RATIORATE_LOG ="XIYOUJI_RATIORATE_LOG";//写入比例日志
		//玛雅探宝比例游戏
		public static string XIYOUJI_RATIORATE_START ="XIYOUJI_RATIORATE_START";//开始一局游戏
		public static string XIYOUJI_RATIORATE_ENDED ="XIYOUJI_RATIORATE_ENDED";//结束一局游戏
		//玛雅探宝玛丽奥游戏
		public static string XIYOUJI_MARIO_START ="XIYOUJI_MARIO_START";//开始一局游戏
		/// <summary>
		/// This line closes the last START and ENDED pair. Every START code in this class has a
		/// matching ENDED code.
		/// </summary>
		public static string XIYOUJI_MARIO_ENDED ="XIYOUJI_MARIO_ENDED";//结束一局游戏

}
