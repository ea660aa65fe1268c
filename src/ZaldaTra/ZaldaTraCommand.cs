namespace ZaldaTra{

	/// <summary>
	/// Game Center가 전달하는 명령.
	/// </summary>
	/// <remarks>
	/// ゲームセンターが渡す命令。
	/// </remarks>
	public enum ZaldaTraCommand
	{
		/// <summary>
		/// 初期化
		/// </summary>
		ZALDATRA_LISTENER_COMMAND_INIT 				= 10,
		/// <summary>
		/// 内部起動チェック
		/// </summary>
		ZALDATRA_LISTENER_COMMAND_INTERNAL_CHECK 	= 11,
		/// <summary>
		///  ログイン
		/// </summary>
		ZALDATRA_LISTENER_COMMAND_LOGIN 				= 100,
		/// <summary>
		///  primary LINE login
		/// </summary>
		ZALDATRA_LISTENER_COMMAND_LEAD_LINE_LOGIN	= 101,
		/// <summary>
		///  delete authentication info.
		/// </summary>
		ZALDATRA_LISTENER_COMMAND_DEL_AUTH_INFO      = 102,
		/// <summary>
		/// 課金前のリトマス
		/// </summary>
		ZALDATRA_LISTENER_COMMAND_LITMUS				= 200,
		/// <summary>
		/// LAN認証
		/// </summary>
		ZALDATRA_LISTENER_COMMAND_LAN				= 300,
		/// <summary>
		/// 課金
		/// </summary>
		ZALDATRA_LISTENER_COMMAND_BILLING			= 400,
		
	}
}
