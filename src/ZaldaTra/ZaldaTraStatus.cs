/*
 * Status codes reported back with listener results, grouped by tens: 0 and 1 for general success
 * or failure, the 10s for login outcomes, the 20s for app and launch conditions, and the 30s for
 * outcomes of the pre-billing check. Every member has an explicit value, so reordering members
 * never changes their numbers, and values such as 2 to 9 or 13 to 19 match no member.
 */
namespace ZaldaTra{
	
	/// <summary>
	/// ZaldaTraConnectorから戻るの状態
	/// </summary>
	public enum ZaldaTraStatus 
	{
		/// <summary>
		/// Success is zero, which is also the value of an uninitialized ZaldaTraStatus.
		/// </summary>
		ZALDATRA_LISTENER_STAT_SUCCESS 						= 0,
		ZALDATRA_LISTENER_STAT_FAILURE 						= 1,

		ZALDATRA_LISTENER_STAT_LOGIN_CANCEL 					= 10,
		ZALDATRA_LISTENER_STAT_UPDATED_LOGIN_INFO 			= 11,
	    ZALDATRA_LISTENER_STAT_INVALID_LOGIN_STATE 			= 12,
		
		// アプリ情報の更新を要求
		ZALDATRA_LISTENER_STAT_REFRESH_APP_INFO              = 20,
		// ネットワークメンテ中のため、起動を中断
		ZALDATRA_LISTENER_STAT_MAINTENANCE                   = 21,
		// アプデを強制
		ZALDATRA_LISTENER_STAT_FORCE_UPDATE                  = 22,
		//NELOの処理が終わりました。
		ZALDATRA_LISTENER_STAT_FINISH_SHOW_NOTIFICATIONS     = 23,
		
		ZALDATRA_LISTENER_STAT_UNSUPPORTED_LAN_APP_ID   		= 24,
		
		ZALDATRA_LISTENER_STAT_MOVE_TASK_TO_BACK       		= 25,
		
		//公式運営者の決済
		ZALDATRA_LISTENER_STAT_WHITE_LIST_USER		 		= 26,

		// リトマスの状態
		// 検知なし
		ZALDATRA_LISTENER_STAT_NOT_DETECT_CHEATING 			= 30,
		// root検知
		ZALDATRA_LISTENER_STAT_DETECT_ROOTING 				= 31,
		// チートツールを検知
		ZALDATRA_LISTENER_STAT_DETECT_CHEATING 				= 32,
		// 本人確認ログ送信拒否
		ZALDATRA_LISTENER_STAT_USER_DISAGREE_GETTING_LOG 	= 33,
		// 本人確認ログ送信許可
		ZALDATRA_LISTENER_STAT_USER_AGREE_GETTING_LOG 		= 34,
		// リトマスSDKの初期化失敗
		ZALDATRA_LISTENER_STAT_LITMUS_INIT_FAIL 				= 35,
		// アプリの改ざんを検知
		ZALDATRA_LISTENER_STAT_DETECT_APP_MODIFICATION 		= 36,
		// BlueStacksを検知
		ZALDATRA_LISTENER_STAT_DETECT_BLUESTACKS				= 37,
	}
		
}
