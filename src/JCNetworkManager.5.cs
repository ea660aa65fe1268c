using System.Collections.Generic;


using UnityEngine;

using System.Net.Sockets;

public partial class JCNetworkManager : JCNetworkSocket
{
    /// <summary>
    /// Shared instance, resolved through SC on every access.
    /// </summary>
    public static JCNetworkManager Instance { get { return SC.pNetworkManager; } }

    public int m_UserLevel = 0;
    public int m_GuildPoint = 0;

    public long m_FriendAccountUID = 0;
    public string m_sVisitNickName;
    public int m_iVisitLevel;

    /// <summary>
    /// Selects which m_lstGuildInfo slot summary acks fill. MY routes the ack into m_pMyGuild
    /// instead.
    /// </summary>
    private EGUILDSUMMARY m_eGuildSummary = EGUILDSUMMARY.NONE;
    private EGUILDMEMBER m_eGuildMember = EGUILDMEMBER.NONE;

    public GuildData m_pMyGuild = null;                       // My 길드 정보
    public bool m_bFirst = true;

    private string m_NickName = string.Empty;

    public JCFriendManager m_FriendManager = new JCFriendManager();

    /// <summary>
    /// Indexed directly by achievement SubType, which is checked against 0..199. These arrays are
    /// assigned outside this file.
    /// </summary>
    public ACHIEVEMENT_DATA[]  m_AchievementDaily;
    public ACHIEVEMENT_DATA[]  m_AchievementTotal;
    public ACHIEVEMENT_DATA[]  m_AchievementGuild;
    public ACHIEVEMENT_DATA[]  m_AchievementEvent;

    public AchievementShow[]  m_AchievementDailyShow;
    public AchievementShow[]  m_AchievementTotalShow;
    public AchievementShow[]  m_AchievementGuildShow;
    public AchievementShow[]  m_AchievementEventShow;

    public List<int> m_NowCharAchievementList = new List<int>();

    public List<ITEM_BASE_DATA> m_AchievementGiftList = new List<ITEM_BASE_DATA>();
    public List<MAIL_BOX_DATA> m_NormalMailList = new List<MAIL_BOX_DATA>();
    public List<MAIL_BOX_DATA> m_PayMailList = new List<MAIL_BOX_DATA>();
    public List<ITEM_BASE_DATA> m_MailGiftList = new List<ITEM_BASE_DATA>();

    /// <summary>
    /// The initializer length must equal the MAX value. It gives three summary slots and four
    /// member slots, and these lists are created lazily.
    /// </summary>
    public List<GuildData>[] m_lstGuildInfo = new List<GuildData>[(int)EGUILDSUMMARY.MAX] { null, null, null };                 // 전체 길드
    public List<GuildMemberData>[] m_lstGuildUserData = new List<GuildMemberData>[(int)EGUILDMEMBER.MAX] { null, null, null, null };    // 길드 멤버별 정보
    private List<GUILD_MEMBER_SUMMARY> m_lstBkGuildUserSummary = new List<GUILD_MEMBER_SUMMARY>();      // 이전 길드 멤버 summary 데이터 (임시)
	/// <summary>
	/// One buff set per team. Index GuildBuff.MYTEAM holds the player's own guild skills.
	/// </summary>
	public GuildBuff[] m_GuildBuff =  new GuildBuff[GuildBuff.MAXTEAM] { new GuildBuff(), new GuildBuff() };
}
