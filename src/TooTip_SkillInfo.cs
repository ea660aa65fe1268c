/*
 * Builds the colored text lines of a skill tooltip. SetTip fills the name, type and description
 * fields inherited from ToolTip, then calls AddSkillAbilityText. That method walks the skill and
 * every skill chained to it through iLinkSkillTID, and for each one picks a SetSkill_N routine by
 * byAbnormalType. Each SetSkill_N reads values from SkillData for the current level, and for the
 * next level unless the skill is at its max. It hands each value pair to a TextSetting_ formatter,
 * which appends one line to a shared list or drops it when there is nothing to show. SetTip then
 * finishes by calling InitTip.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class TooTip_SkillInfo : ToolTip
{
    public TooTip_SkillInfo() { }

    // 사용률, 효과% 출력
    static void TextSetting_Per_0(String pName, ref List<String> plsttext, float Per0,  float Per1, bool bNextLv=false) 
    {
		// Appends one percent line whose label has no colon after the name. Values are scaled so
		// that 10000 prints as 100%. The bracketed hex tags set the color: the label, the current
		// value, and the next-level value each get their own color.
		String str = String.Empty;
		// Two values are shown only when the next level is requested and actually differs. An
		// unchanged stat falls through to the else branch and prints the current value alone.
		if( bNextLv == true && Per0!=Per1 )
		{
			// The pair is dropped only when both sides are 0 or exactly 10000. One side with a
			// meaningful value is enough to print both sides.
			if( (Per0!=0.0f && Per0!=10000.0f) || (Per1!=0.0f && Per1!=10000.0f) )
			{
				// The cast binds to Per0 before the multiply, so the fraction is cut first. For
				// example, 2550.7 becomes 2550, times 100 gives 255000, and dividing by 10000
				// gives 25.5%.
				str = String.Format("[1FFFFC]" + pName + " [ffffff]{0}%▶[ffbd29]{1}%"
                                   , (int)Per0*100 / 10000.0f
                                   , (int)Per1*100 / 10000.0f);
				plsttext.Add( str );
			}					
		}
		else
		{
			// In the single-value form, 0 and 10000 print nothing, so a skill at a flat 100% gets
			// no line at all.
			if( Per0!=0.0f && Per0!=10000.0f )
			{
				str = String.Format("[1FFFFC]" + pName + " [ffffff]{0}%"
                                   , (int)Per0*100 / 10000.0f);
				plsttext.Add( str );
			}					
		}	    
	}

    // 사용률, 효과% 출력
    static void TextSetting_Per(String pName, ref List<String> plsttext, float Per0, float Per1, bool bNextLv=false) 
    {
		// Works like TextSetting_Per_0, except the label ends with a colon, and the current value
		// is tested with Mathf.Abs, so -10000 is skipped just like 10000. The next-level value is
		// compared without Abs.
		String str = String.Empty;
		if( bNextLv == true && Per0!=Per1 )
		{
			// Example: Per0 = -10000 and Per1 = -5000. The first test fails, but Per1 passes, so
			// both values print as -100%▶-50%.
			if( (Per0!=0.0f && Mathf.Abs(Per0)!=10000.0f) || (Per1!=0.0f && Per1!=10000.0f) )
			{
				str = String.Format("[1FFFFC]" + pName + ": [ffffff]{0}%▶[ffbd29]{1}%"
                                   , (int)Per0*100 / 10000.0f
                                   , (int)Per1*100 / 10000.0f);
				plsttext.Add( str );
			}					
		}
		else
		{
			// Negative values other than -10000 still print with their sign, so -2500 shows as
			// -25%.
			if( Per0!=0.0f && Mathf.Abs(Per0)!=10000.0f )
			{
				str = String.Format("[1FFFFC]" + pName + ": [ffffff]{0}%"
                                   , (int)Per0*100 / 10000.0f);
				plsttext.Add( str );
			}					
		}	    
	}

    // 사용률, 효과% 출력
    static void TextSetting_PerAdd(String pName, ref List<String> plsttext, float Per0, float Add0, float Per1, float Add1, bool bNextLv=false) 
    {
		// Formats a stat made of a percent part (10000 = 100%) and a flat part. One of three
		// layouts is chosen by which parts are nonzero. The first matching branch wins, so at most
		// one line is added per call.
		String str = String.Empty;
		// The next-level form needs the two sums to differ. For example, 1000+50 and 1050+0 both
		// sum to 1050, so the else branch prints only the current value.
		if( bNextLv == true && Per0+Add0!=Per1+Add1 )
		{
			// When both parts are nonzero on at least one side, the line prints a%+b▶c%+d. For
			// example, Per 15000 / Add 200 against Per 16000 / Add 250 gives 150%+200▶160%+250.
			if( (Per0!=0.0f && Add0!=0.0f) || (Per1!=0.0f && Add1!=0.0f) )
			{
				str = String.Format("[1FFFFC]" + pName + ": [ffffff]{0}%+{1}▶[ffbd29]{2}%+{3}"
					, (int)Per0*100 / 10000.0f, Add0, (int)Per1*100 / 10000.0f, Add1);
				plsttext.Add( str );
			}
			else if( Per0!=0.0f && Per0!=10000.0f || Per1!=0.0f && Per1!=10000.0f )
			{
				// Format items 1 and 3 are passed but not referenced, so only the two percents
				// appear. This branch is reached when a flat part is zero on each side that has a
				// percent.
				str = String.Format("[1FFFFC]" + pName + ": [ffffff]{0}%▶[ffbd29]{2}%"
					, (int)Per0*100 / 10000.0f, Add0, (int)Per1*100 / 10000.0f, Add1);
				plsttext.Add( str );
			}
			else if( Add0!=0.0f || Add1!=0.0f )
			{
				// Neither percent qualifies here, so only the flat parts (items 1 and 3) print,
				// without a percent sign. For example, Add 30 to 40 prints 30▶40.
				str = String.Format("[1FFFFC]" + pName + ": [ffffff]{1}▶[ffbd29]{3}"
					, (int)Per0*100 / 10000.0f, Add0, (int)Per1*100 / 10000.0f, Add1);
				plsttext.Add( str );
			}
		}
		else
		{
			// The current-only form tries the same three layouts in the same order, using Per0 and
			// Add0.
			if( Per0!=0.0f && Add0!=0.0f )
			{
				str = String.Format("[1FFFFC]" + pName + ": [ffffff]{0}%+{1}"
					, (int)Per0*100 / 10000.0f, Add0);
				plsttext.Add( str );
			}
			else if( Per0!=0.0f && Per0!=10000.0f )
			{
				str = String.Format("[1FFFFC]" + pName + ": [ffffff]{0}%"
					, (int)Per0*100 / 10000.0f, Add0);
				plsttext.Add( str );
			}
			else if( Add0!=0.0f || Add1!=0.0f )
			{
				// Add1 can be nonzero here only when the next level was requested with an equal
				// sum. Even then, the line shows Add0 alone.
				str = String.Format("[1FFFFC]" + pName + ": [ffffff]{1}"
					, (int)Per0*100 / 10000.0f, Add0);
				plsttext.Add( str );
			}
		}
	}

    // 시간 출력
    static void TextSetting_Time(String pName, ref List<String> plsttext, Int32 Per0, Int32 Per1, bool bNextLv=false) 
    {
		// Formats a duration stored as an integer in thousandths of a second. The expression
		// (Per0*1000)/1000000.0f equals Per0/1000, so 2500 prints as 2.5 followed by the seconds
		// suffix.
		String str=String.Empty;
		// The suffix comes from localized game text. A null or empty result falls back to "s", so
		// the number always carries a unit.
		string StrSec = DataManager.Instance().GetGameText("ToolTip_Sec");
		if( string.IsNullOrEmpty(StrSec) )
		{
			StrSec = "s";
		}
		// As with the percent formatters, equal values at both levels print only the current
		// value. Unlike them, only 0 counts as nothing to show, with no 10000 exception.
		if( bNextLv == true && Per0!=Per1 )
		{
			if( Per0!=0 || Per1!=0 )
			{
				str = String.Format("[1FFFFC]" + pName + ": [ffffff]{0}"+StrSec+"▶[ffbd29]{1}"+StrSec
                                   , (Per0*1000) / 1000000.0f
                                   , (Per1*1000) / 1000000.0f);
				plsttext.Add( str );
			}					
		}
		else
		{
			// A zero duration adds no line, so a skill with no holding time shows nothing for it.
			if( Per0!=0 )
			{
				str = String.Format("[1FFFFC]" + pName + ": [ffffff]{0}"+StrSec
                                   , (Per0*1000) / 1000000.0f);
				plsttext.Add( str );
			}					
		}	    
	}

    // 수치 출력
    static void TextSetting_Normal(String pName, ref List<String> plsttext, Int32 Per0, Int32 Per1, bool bNextLv=false) 
    {
		// Prints raw integers with no scaling. Unlike the other formatters, it adds a line even
		// when the values are zero.
		String str=String.Empty;
		// Per1 is shown only when the next level is requested and differs from the current value.
		if( bNextLv == true && Per0!=Per1 )
		{
			str = String.Format("[1FFFFC]" + pName + ": [ffffff]{0}▶[ffbd29]{1}"
                               , Per0, Per1);
			plsttext.Add( str );
		}
		else
		{
			str = String.Format("[1FFFFC]" + pName + ": [ffffff]{0}"
                               , Per0);
			plsttext.Add( str );
		}	    
	}

    // 일반데미지 스킬 설명
    static void SetSkill_0(ref List<String> plsttext, SkillData pData, int nLv, bool bMaster) 
    {
		// Every SetSkill_N follows this shape. At max level (bMaster), it passes only level nLv
		// values, with zeros and bNextLv false. Otherwise it also fetches nLv+1 so each line can
		// show the change, which means nLv+1 never goes past the iMaxLevel that set bMaster. The
		// order of the calls is the order the lines appear in the tooltip.
		if( bMaster == true )
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	                        // 사용률
				, ref plsttext, pData.GetUseRate(nLv), 0f, false);
            // Damage pairs the percent base parameter with the flat second base parameter, so it
            // goes through TextSetting_PerAdd rather than TextSetting_Per.
            TextSetting_PerAdd(DataManager.Instance().GetGameText("ToolTip_Skill_Damage")	                    // 공격력
                , ref plsttext, pData.GetActionBaseParam(nLv), pData.GetActionBaseParam2(nLv), 0f, 0f, false);
        }
		else
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	                        // 사용률
				, ref plsttext, pData.GetUseRate(nLv), pData.GetUseRate(nLv+1), true);
            TextSetting_PerAdd(DataManager.Instance().GetGameText("ToolTip_Skill_Damage")	                    // 공격력
                , ref plsttext, pData.GetActionBaseParam(nLv), pData.GetActionBaseParam2(nLv), pData.GetActionBaseParam(nLv + 1), pData.GetActionBaseParam2(nLv + 1), true);
        }
	}

    // 데미지 스킬 설명
    static void SetSkill_1(ref List<String> plsttext, SkillData pData, int nLv, bool bMaster) 
    {
		// Three percent lines: the use rate, the chance for the action to trigger, and the base
		// parameter shown as the damage dealt when it triggers.
		if( bMaster == true )
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), 0f, false);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ActionPlayRate")	// 액션 발동 확률
				, ref plsttext, pData.GetActionPlayRate(nLv), 0f, false);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ActionPlayDamage")	// 액션 발동시 공격력
				, ref plsttext, pData.GetActionBaseParam(nLv), 0f, false);
		}
		else
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), pData.GetUseRate(nLv+1), true);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ActionPlayRate")	// 액션 발동 확률
				, ref plsttext, pData.GetActionPlayRate(nLv), pData.GetActionPlayRate(nLv+1), true);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ActionPlayDamage")	// 액션 발동시 공격력
				, ref plsttext, pData.GetActionBaseParam(nLv), pData.GetActionBaseParam(nLv+1), true);
        }
	}

    // 장판형 도트데미지 스킬 설명
    static void SetSkill_2(ref List<String> plsttext, SkillData pData, int nLv, bool bMaster) 
    {
		// For area damage over time, the holding time is labelled as the action's play time rather
		// than as a duration.
		if( bMaster == true )
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), 0f, false);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ActionPlayRate")	// 액션 발동 확률
				, ref plsttext, pData.GetActionPlayRate(nLv), 0f, false);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_ActionPlayTime")	// 액션 발동시간
				, ref plsttext, pData.GetHoldingTime(nLv), 0, false);
		}
		else
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), pData.GetUseRate(nLv+1), true);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ActionPlayRate")	// 액션 발동 확률
				, ref plsttext, pData.GetActionPlayRate(nLv), pData.GetActionPlayRate(nLv+1), true);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_ActionPlayTime")	// 액션 발동시간
				, ref plsttext, pData.GetHoldingTime(nLv), pData.GetHoldingTime(nLv+1), true);
		}
	}

    // 출혈형 도트데미지 스킬 설명
    static void SetSkill_3(ref List<String> plsttext, SkillData pData, int nLv, bool bMaster) 
    {
		// For bleed, the base parameter is shown as the bleed effect percent and the holding time
		// as its duration.
		if( bMaster == true )
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), 0f, false);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_BloodEff")	// 출혈효과
				, ref plsttext, pData.GetActionBaseParam(nLv), 0f, false);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime")	// 지속시간
				, ref plsttext, pData.GetHoldingTime(nLv), 0, false);
		}
		else
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), pData.GetUseRate(nLv+1), true);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_BloodEff")	// 출혈효과
				, ref plsttext, pData.GetActionBaseParam(nLv), pData.GetActionBaseParam(nLv+1), true);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime")	// 지속시간
				, ref plsttext, pData.GetHoldingTime(nLv), pData.GetHoldingTime(nLv+1), true);
		}
	}

    // 부활형 스킬 설명
    static void SetSkill_4(ref List<String> plsttext, SkillData pData, int nLv, bool bMaster) 
    {
		// For revive, only two lines appear: the use rate and the revive HP, taken from the base
		// parameter and shown as a percent.
		if( bMaster == true )
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), 0f, false);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ReviveHp")	// 부활 HP
				, ref plsttext, pData.GetActionBaseParam(nLv), 0f, false);
		}
		else
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), pData.GetUseRate(nLv+1), true);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ReviveHp")	// 부활 HP
				, ref plsttext, pData.GetActionBaseParam(nLv), pData.GetActionBaseParam(nLv+1), true);
		}
	}

    // 데미지 증가형, 방어 감소형, 명중률 증가 감소형, 속도변경형 스킬 설명
    static void SetSkill_5(ref List<String> plsttext, SkillData pData, int nLv, bool bMaster) 
    {
		// Shared by many stat-change types in the dispatch below, with the base parameter as the
		// amount of change. Because TextSetting_Per keeps the sign, a reduction such as -1500
		// shows as -15%.
		if( bMaster == true )
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), 0f, false);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ChangeQuality")	// 변경치
				, ref plsttext, pData.GetActionBaseParam(nLv), 0f, false);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime")	// 지속시간
				, ref plsttext, pData.GetHoldingTime(nLv), 0, false);
		}
		else
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), pData.GetUseRate(nLv+1), true);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ChangeQuality")	// 변경치
				, ref plsttext, pData.GetActionBaseParam(nLv), pData.GetActionBaseParam(nLv+1), true);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime")	// 지속시간
				, ref plsttext, pData.GetHoldingTime(nLv), pData.GetHoldingTime(nLv+1), true);
		}
	}

    // 무적/그로기형 스킬 설명
    static void SetSkill_6(ref List<String> plsttext, SkillData pData, int nLv, bool bMaster) 
    {
		// Invincibility and stun types carry no amount, only a use rate and a duration. A zero
		// duration leaves just the use-rate line.
		if( bMaster == true )
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), 0f, false);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime")	// 지속시간
				, ref plsttext, pData.GetHoldingTime(nLv), 0, false);
		}
		else
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), pData.GetUseRate(nLv+1), true);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime")	// 지속시간
				, ref plsttext, pData.GetHoldingTime(nLv), pData.GetHoldingTime(nLv+1), true);
		}
	}

    // 반사형 스킬 설명 
    static void SetSkill_7(ref List<String> plsttext, SkillData pData, int nLv, bool bMaster) 
    {
		// For reflection, the base parameter is the reflected share, printed as a percent on the
		// same 10000 scale.
		if( bMaster == true )
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), 0f, false);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_RefrectionEff")	// 반사효과
				, ref plsttext, pData.GetActionBaseParam(nLv), 0f, false);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime")	// 지속시간
				, ref plsttext, pData.GetHoldingTime(nLv), 0, false);
		}
		else
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), pData.GetUseRate(nLv+1), true);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_RefrectionEff")	// 반사효과
				, ref plsttext, pData.GetActionBaseParam(nLv), pData.GetActionBaseParam(nLv+1), true);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime")	// 지속시간
				, ref plsttext, pData.GetHoldingTime(nLv), pData.GetHoldingTime(nLv+1), true);
		}
	}

    // 도발형 스킬 설명
    static void SetSkill_8(ref List<String> plsttext, SkillData pData, int nLv, bool bMaster) 
    {
		// For taunt, the aggro increase also goes through the percent formatter, so 10000 would
		// print as 100% and is skipped.
		if( bMaster == true )
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), 0f, false);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_AggravationUp")	// 어그로증가치
				, ref plsttext, pData.GetActionBaseParam(nLv), 0f, false);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime")	// 지속시간
				, ref plsttext, pData.GetHoldingTime(nLv), 0, false);
		}
		else
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), pData.GetUseRate(nLv+1), true);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_AggravationUp")	// 어그로증가치
				, ref plsttext, pData.GetActionBaseParam(nLv), pData.GetActionBaseParam(nLv+1), true);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime")	// 지속시간
				, ref plsttext, pData.GetHoldingTime(nLv), pData.GetHoldingTime(nLv+1), true);
		}
	}

    // HP 회복 스킬 설명
    static void SetSkill_9(ref List<String> plsttext, SkillData pData, int nLv, bool bMaster) 
    {
		// Healing uses the same percent-plus-flat pairing as SetSkill_0, with the two base
		// parameters as the heal amount.
		if( bMaster == true )
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), 0f, false);
            TextSetting_PerAdd(DataManager.Instance().GetGameText("ToolTip_Skill_HealQuality")	// 회복량
                , ref plsttext, pData.GetActionBaseParam(nLv), pData.GetActionBaseParam2(nLv), 0f, 0f, false);
        }
		else
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")     // 사용률
				, ref plsttext, pData.GetUseRate(nLv), pData.GetUseRate(nLv+1), true);
            TextSetting_PerAdd(DataManager.Instance().GetGameText("ToolTip_Skill_HealQuality")	// 회복량
                , ref plsttext, pData.GetActionBaseParam(nLv), pData.GetActionBaseParam2(nLv), pData.GetActionBaseParam(nLv + 1), pData.GetActionBaseParam2(nLv + 1), true);
        }
	}

    // HP 방패 스킬 설명
    static void SetSkill_10(ref List<String> plsttext, SkillData pData, int nLv, bool bMaster) 
    {
		// The shield amount goes through TextSetting_Per_0, so its label has no colon, unlike the
		// use-rate and duration lines around it.
		if( bMaster == true )
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), 0f, false);
			TextSetting_Per_0(DataManager.Instance().GetGameText("ToolTip_Skill_ShieldQuality")	// 보호막량
				, ref plsttext, pData.GetActionBaseParam(nLv), 0f, false);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime")	// 지속시간
				, ref plsttext, pData.GetHoldingTime(nLv), 0, false);
		}
		else
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), pData.GetUseRate(nLv+1), true);
			TextSetting_Per_0(DataManager.Instance().GetGameText("ToolTip_Skill_ShieldQuality")	// 보호막량
				, ref plsttext, pData.GetActionBaseParam(nLv), pData.GetActionBaseParam(nLv + 1), true);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime")	// 지속시간
				, ref plsttext, pData.GetHoldingTime(nLv), pData.GetHoldingTime(nLv + 1), true);
		}
	}

    // 즉효성 도트 HP 스킬 설명
    static void SetSkill_11(ref List<String> plsttext, SkillData pData, int nLv, bool bMaster) 
    {
		// Same trigger-rate layout as SetSkill_2, but here the holding time is labelled as a
		// duration rather than an action play time.
		if( bMaster == true )
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), 0f, false);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ActionPlayRate"), ref plsttext, pData.GetActionPlayRate(nLv), 0f, false);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime"), ref plsttext, pData.GetHoldingTime(nLv), 0, false);
		}
		else
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), pData.GetUseRate(nLv+1), true);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ActionPlayRate")	// 액션 발동 확률
				, ref plsttext, pData.GetActionPlayRate(nLv), pData.GetActionPlayRate(nLv+1), true);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime"), ref plsttext, pData.GetHoldingTime(nLv), pData.GetHoldingTime(nLv + 1), true);
		}
	}

    // HP 데미지, 출혈 스킬 설명
    static void SetSkill_12(ref List<String> plsttext, SkillData pData, int nLv, bool bMaster) 
    {
		// Both base parameters are shown as separate percents: the first as the damage amount, the
		// second as the bleed amount. Each is skipped when it is 0 or 10000.
		if( bMaster == true )
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), 0f, false);
			TextSetting_Per_0(DataManager.Instance().GetGameText("ToolTip_Skill_DamageQuality")	// 데미지량
				, ref plsttext, pData.GetActionBaseParam(nLv), 0f, false);
			TextSetting_Per_0(DataManager.Instance().GetGameText("ToolTip_Skill_BloodQuality")	// 출혈량
				, ref plsttext, pData.GetActionBaseParam2(nLv), 0f, false);
		}
		else
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), pData.GetUseRate(nLv+1), true);
			TextSetting_Per_0(DataManager.Instance().GetGameText("ToolTip_Skill_DamageQuality")	// 데미지량
				, ref plsttext, pData.GetActionBaseParam(nLv), pData.GetActionBaseParam(nLv+1), true);
			TextSetting_Per_0(DataManager.Instance().GetGameText("ToolTip_Skill_BloodQuality")	// 출혈량
				, ref plsttext, pData.GetActionBaseParam2(nLv), pData.GetActionBaseParam2(nLv + 1), true);
		}
	}

    // 상태이상 저항 스킬 설명
    static void SetSkill_13(ref List<String> plsttext, SkillData pData, int nLv, bool bMaster) 
    {
		// For resistance, the base parameter is the chance to resist, printed as a percent
		// followed by the duration.
		if( bMaster == true )
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), 0f, false);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ResistRate")	// 저항확률
				, ref plsttext, pData.GetActionBaseParam(nLv), 0f, false);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime")	// 지속시간
				, ref plsttext, pData.GetHoldingTime(nLv), 0, false);
		}
		else
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), pData.GetUseRate(nLv+1), true);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ResistRate")	// 저항확률
				, ref plsttext, pData.GetActionBaseParam(nLv), pData.GetActionBaseParam(nLv+1), true);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime")	// 지속시간
				, ref plsttext, pData.GetHoldingTime(nLv), pData.GetHoldingTime(nLv+1), true);
		}

	}

    // 충전 스킬 설명
    static void SetSkill_14(ref List<String> plsttext, SkillData pData, int nLv, bool bMaster) 
    {
		// For charge, the second parameter is negated before formatting, so a stored -500 shows as
		// a 5% D-point charge. The first parameter is shown as-is for P points.
		if( bMaster == true )
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), 0f, false);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ChargeDpoint")	// D포인트 충전량
				, ref plsttext, -pData.GetActionBaseParam2(nLv), 0f, false);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ChargePpoint")	// P포인트 충전량
				, ref plsttext, pData.GetActionBaseParam(nLv), 0f, false);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime")	// 지속시간
				, ref plsttext, pData.GetHoldingTime(nLv), 0, false);
		}
		else
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), pData.GetUseRate(nLv+1), true);
			// Both levels are negated the same way, so the equality test in TextSetting_Per
			// compares values with matching signs.
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ChargeDpoint")	// D포인트 충전량
				, ref plsttext, -pData.GetActionBaseParam2(nLv), -pData.GetActionBaseParam2(nLv+1), true);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ChargePpoint")	// P포인트 충전량
				, ref plsttext, pData.GetActionBaseParam(nLv), pData.GetActionBaseParam(nLv+1), true);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime")	// 지속시간
				, ref plsttext, pData.GetHoldingTime(nLv), pData.GetHoldingTime(nLv+1), true);
		}

	}

    // 특수형 스킬 설명
    static void SetSkill_15(ref List<String> plsttext, SkillData pData, int nLv, bool bMaster) 
    {
		// Special skills show five lines in this order: use rate, trigger rate, duration, then the
		// two base parameters as P-point and A-point charge.
		if( bMaster == true )
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), 0f, false);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ActionPlayRate"), ref plsttext, pData.GetActionPlayRate(nLv), 0f, false);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime"), ref plsttext, pData.GetHoldingTime(nLv), 0, false);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ChargePpoint"), ref plsttext, pData.GetActionBaseParam(nLv), 0f, false);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ChargeApoint"), ref plsttext, pData.GetActionBaseParam2(nLv), 0f, false);
		}
		else
		{
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_UseRate")	// 사용률
				, ref plsttext, pData.GetUseRate(nLv), pData.GetUseRate(nLv+1), true);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ActionPlayRate")	// 액션 발동 확률
				, ref plsttext, pData.GetActionPlayRate(nLv), pData.GetActionPlayRate(nLv+1), true);
			TextSetting_Time(DataManager.Instance().GetGameText("ToolTip_Skill_HoldTime")	// 지속시간
				, ref plsttext, pData.GetHoldingTime(nLv), pData.GetHoldingTime(nLv+1), true);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ChargePpoint")	// P포인트 충전량
				, ref plsttext, pData.GetActionBaseParam(nLv), pData.GetActionBaseParam(nLv+1), true);
			TextSetting_Per(DataManager.Instance().GetGameText("ToolTip_Skill_ChargeApoint")	// A포인트 충전량
				, ref plsttext, pData.GetActionBaseParam2(nLv), pData.GetActionBaseParam2(nLv+1), true);
		}
		
	}

    /// <summary>
    /// Appends to lstAddText, for the given skill and each skill linked after it, a type header
    /// followed by that skill's detail lines. All skills use iSkillLevel.
    /// </summary>
    public static void AddSkillAbilityText(List<String> lstAddText, SkillData pSkillData, Int32 iSkillLevel)
    {
        // A null skill or a null list returns before anything is added.
        if (pSkillData == null || lstAddText == null)
        {
            return;
        }
        String strType;
        SkillData pSkill = pSkillData;

        bool bmaster = false;
        // Max level is judged once, from the first skill's iMaxLevel. The same flag is reused for
        // every linked skill.
        if( pSkillData.iMaxLevel <= iSkillLevel )
        {
            bmaster = true;
        }
        // A scratch list is reused for each skill in the chain. It is cleared after each pass, so
        // one skill's lines never appear under another skill's header.
        List<String> lststr = new List<String>();

        // 링크연계 스킬의 경우 모두 표시
        while (pSkill != null)
        {
            // The header key is built by appending the type number, so type 7 looks up
            // ToolTip_Skill_AbnormalType7. The key is built even when the skill yields no lines.
            strType = "[88F513]" + DataManager.Instance().GetGameText("ToolTip_Skill_AbnormalType" + pSkill.byAbnormalType);

            // Types with no case, or whose case only breaks (0, 41, 42, 61, 47, 60, 51, 92), add
            // no lines and so get no header. The walk still moves on to their linked skill.
            switch (pSkill.byAbnormalType)
        		{
       		case 0:
                break;
            // 일반데미지 스킬
       		case 1:
       		case 2:
                SetSkill_0(ref lststr, pSkill, iSkillLevel, bmaster);
                break;
            // 데미지 스킬
       		case 3:
       		case 4:
       		case 5:
                SetSkill_1(ref lststr, pSkill, iSkillLevel, bmaster);
                break;                
            // 장판형 도트데미지 스킬
            case 36:
            case 37:
       		case 38:
            case 39:
            case 40:
                SetSkill_2(ref lststr, pSkill, iSkillLevel, bmaster);
                break;
            // 출혈형 도트데미지 스킬
       		case 41:
       		case 42:
       		case 61:
                break;
            case 43:
                SetSkill_3(ref lststr, pSkill, iSkillLevel, bmaster);
                break;
            // 부활형 스킬
            case 45:
                SetSkill_4(ref lststr, pSkill, iSkillLevel, bmaster);
                break;
            // 데미지 증가형 스킬
            case 47:
                break;
            // 데미지 증가형, 방어 감소형, 명중률 증가 감소형, 속도변경형 스킬
            case 7:
            case 8:
            case 9:
            case 10:
                SetSkill_5(ref lststr, pSkill, iSkillLevel, bmaster);
                break;
		    case 11:
		    case 12:
            case 13:
            case 14:
            case 15:
                SetSkill_5(ref lststr, pSkill, iSkillLevel, bmaster);
                break;

            case 16:
       		case 17:
       		case 18:
       		case 19:
            case 53:
            case 58:
            case 59:
                SetSkill_5(ref lststr, pSkill, iSkillLevel, bmaster);
                break;
            case 77:
            case 78:
                SetSkill_5(ref lststr, pSkill, iSkillLevel, bmaster);
                break;
            // 무적/그로기형 스킬
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
            case 26:
            case 27:
            case 28:
            case 29:
            case 30:
            case 31:
            case 32:
                SetSkill_6(ref lststr, pSkill, iSkillLevel, bmaster);
                break;
            // These types use the same use-rate and duration layout as the group above.
            case 79:
            case 80:
            case 81:
            case 82:
            case 83:
            case 84:
            case 85:
            case 86:
            case 87:
            case 88:
			case 56:
			case 57:
                SetSkill_6(ref lststr, pSkill, iSkillLevel, bmaster);
                break;
            // 반사형 스킬
            case 33:
            case 34:
            case 35:
                SetSkill_7(ref lststr, pSkill, iSkillLevel, bmaster);
                break;
            // 도발형
            case 46:
            case 48:
                SetSkill_8(ref lststr, pSkill, iSkillLevel, bmaster);
                break;

            // HP 회복 스킬
            case 6:
                SetSkill_9(ref lststr, pSkill, iSkillLevel, bmaster);
                break;
            // 즉효성 도트 HP 스킬
            case 50:
                SetSkill_11(ref lststr, pSkill, iSkillLevel, bmaster);
                break;
            // HP 방패 스킬
            case 52:
            case 54:
            case 55:
                SetSkill_10(ref lststr, pSkill, iSkillLevel, bmaster);
                break;
            case 60:
                break;
            // HP 데미지, 출혈 스킬
            case 44:
                SetSkill_12(ref lststr, pSkill, iSkillLevel, bmaster);
                break;
            // 어그로량 변경 스킬, 보호막 스킬
            case 51:
                break;
            // 상태이상 저항 스킬
            case 64:
            case 65:
            case 66:
            case 67:
            case 68:
            case 69:
            case 70:
            case 71:
            case 72:
            case 73:
            case 74:
            case 75:
            case 76:
                SetSkill_13(ref lststr, pSkill, iSkillLevel, bmaster);
                break;
            // 충전 스킬
            case 89:
            case 90:
            case 91:
                SetSkill_14(ref lststr, pSkill, iSkillLevel, bmaster);
                break;
            // 방패추가, 무적에 이펙트 추가 스킬
            case 92:
                break;

            // 특수형 스킬
            case 49:
                SetSkill_15(ref lststr, pSkill, iSkillLevel, bmaster);
                break;
        }

            // The header is added only when at least one line was produced, and it always comes
            // before that skill's lines.
            if (lststr.Count > 0)
            {
                lstAddText.Add(strType);
                for (Int32 i = 0; i < lststr.Count; i++)
                {
                    lstAddText.Add(lststr[i]);
                }
            }
            lststr.Clear();

            // The walk ends at a link TID of 0 or less, or when GetSkillData returns null.
            // Otherwise the next skill is looked up by its TID.
            if (pSkill.iLinkSkillTID > 0)
            {
                pSkill = DataManager.Instance().GetSkillData(pSkill.iLinkSkillTID);
            }
            else
            {
                pSkill = null;
            }
        }
    }

    /// <summary>
    /// Fills the tooltip fields for one skill at iSkillLevel, then hands the anchor object,
    /// offsets, delay and fixed-size flag to InitTip.
    /// </summary>
    public void SetTip(GameObject pObject, SkillData pSkillData, Int32 iSkillLevel, float fx = 0.0f, float fy = 0.0f, bool bFixSize = false, float fDelay = 0.5f)
    {
        // pSkillData is read right away with no null check, so callers must pass a skill, unlike
        // AddSkillAbilityText.
        m_strNameLabel = pSkillData.pSkillName;
        // The skill type maps to one of four localized labels. Types 5, 6 and any other unlisted
        // value get an empty string.
        switch (pSkillData.bySkillType)
        {
            case 1:
            case 2:
                m_strSkillType = DataManager.Instance().GetGameText("SkillUI_Type_01");
                break;
            case 3:
                m_strSkillType = DataManager.Instance().GetGameText("SkillUI_Type_00");
                break;
            case 4:
            case 8:
            case 9:
                m_strSkillType = DataManager.Instance().GetGameText("SkillUI_Type_02");
                break;
            case 7:
                m_strSkillType = DataManager.Instance().GetGameText("SkillUI_Type_03");
                break;
            default:
                m_strSkillType = String.Empty;
                break;
        }
        m_strDescriptionLabel = pSkillData.pSkillDesc;
        // The extra list is cleared first because AddSkillAbilityText only appends to it.
        m_lststrExLabel.Clear();

        AddSkillAbilityText(m_lststrExLabel, pSkillData, iSkillLevel);
		// 5렙마다 갱신되는 내용은 붉은 색으로 표시 한다.
		if (pSkillData.bySkillType != 9 && (iSkillLevel + 1) % 5 == 0 && iSkillLevel < pSkillData.iMaxLevel)
		{
			// The hint appears when the next level is a multiple of 5 and the skill is below its
			// max. For example, with max 10, levels 4 and 9 qualify but level 10 does not. Type 9
			// never shows it.
			m_lststrExLabel.Add("[f54e13]" + DataManager.Instance().GetGameText("SKILLUI_LEVELUP_SPC02"));
		}

        // InitTip is called last, after every label field and the extra list have been set.
        InitTip(pObject, fx, fy, fDelay, bFixSize);
    }
}
