/*
 * UI language choices numbered 0 to 7; DEVICELOCALE is zero, the enum's default.
 */
namespace ZaldaTra{
	
	/// <summary>
	/// UI言語
	/// </summary>
	public enum ZaldaTraUILanguage
	{
		DEVICELOCALE = 0, //設定言語で表示される
	    ENGLISH = 1,
	    SPANISH = 2,
	    JAPANESE = 3,
	    KOREAN = 4,
	    THAI = 5,
	    CHINESE_SIMPLIFIED = 6,
	    CHINESE_TRADITIONAL = 7,
	}
}
