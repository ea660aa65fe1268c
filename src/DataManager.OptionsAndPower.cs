/*
 * Saves user options to small text files in the app's persistent data folder and reads them back,
 * and works out character stats and a single power score. SaveMyGameOption writes one `{ "Key" :
 * "Value" }` object per line, built from this manager's fields, SoundManager state and the chat
 * channel. The coroutine AccessGameOption reads the file through WWW and passes the text to
 * LoadMyGameOption, which applies each recognised key. When the read fails, it falls back to
 * defaults and a language taken from the device. The guild-war setting follows the same save,
 * access and load path with one key. On the stat side, SetOriginStat fills a nine-slot array from
 * table potentials, AddItemOptionStat and AddItemStat add equipment and costume values, and
 * GetPowerValue folds both arrays and the skill levels into one integer.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public partial class DataManager : MonoBehaviour{

 	/// <summary>
 	/// Builds the whole file as one string by concatenation. Each setting becomes its own
 	/// single-key object on its own line, with every value quoted as a string, which is the form
 	/// LoadMyGameOption expects.
 	/// </summary>
 	public void SaveMyGameOption()
    {
 
        // Uses a plain file path here, while AccessGameOption reads through
        // pathForpersistentDataPath and WWW; both point at the same "gameoption.json" name.
        string filePath = Application.persistentDataPath + "/gameoption.json";
 
        try {    
    
            string strTextForSave = string.Empty;
            

            strTextForSave += "{ \"Frame\" : \"";
            // An m_iFrame outside 0–2 writes an empty value. On load that falls through to
            // SetFrame(1).
            if (m_iFrame == 0)
            {
                strTextForSave += "Low";
            }
            else if (m_iFrame == 1)
            {
                strTextForSave += "Medium";
            }
            else if (m_iFrame == 2)
            {
                strTextForSave += "High";
            }
            strTextForSave += "\" }\n";

            strTextForSave += "{ \"Quality\" : \"";
            // Quality 0 is stored as "Medium" and 1 as "High", and LoadMyGameOption maps them back
            // the same way. Any other m_iQuality writes an empty value, which loads as 1.
            if (m_iQuality == 0)
            {
                strTextForSave += "Medium";
            }
            else if (m_iQuality == 1)
            {
                strTextForSave += "High";
            }
            strTextForSave += "\" }\n";
            
            //BGM
			strTextForSave += "{ \"BGM\" : \"";
			if (SoundManager.Instance().IsBgmEnable())
			{
				strTextForSave += "On";
			}
			else
			{
				strTextForSave += "Off";	
			}
			strTextForSave += "\" }\n";
            
            //BGM Volume
            strTextForSave += "{ \"BGMVOLUME\" : \"";
            // float.ToString uses the current culture, and so does float.TryParse in
            // LoadMyGameOption. The volume therefore reads back as written when the culture is the
            // same.
            strTextForSave += SoundManager.Instance().m_fBGMVolume.ToString();
            strTextForSave += "\" }\n";
			    
   
			//Effect
			strTextForSave += "{ \"EFFECT\" : \"";
			if (SoundManager.Instance().IsEffectEnable())
			{
				strTextForSave += "On";
			}
			else
			{
				strTextForSave += "Off";	
			}
			strTextForSave += "\" }\n";
  			
			
            //Effect
            strTextForSave += "{ \"EFFECTVOLUME\" : \"";
            strTextForSave += SoundManager.Instance().m_fEffectVolume.ToString();
            strTextForSave += "\" }\n";
            
			//ALARM
			strTextForSave += "{ \"ALARM\" : \"";
			if (Instance().m_bAlaram)
			{
				strTextForSave += "On";
			}
			else
			{
				strTextForSave += "Off";	
			}
			strTextForSave += "\" }\n";
            
            
			//BALARM
			strTextForSave += "{ \"BALARM\" : \"";
			if (Instance().m_bBattleAlaram)
			{
				strTextForSave += "On";
			}
			else
			{
				strTextForSave += "Off";	
			}
			strTextForSave += "\" }\n";
            

            strTextForSave += "{ \"LANGUAGE\" : \"";
            
            // Every language maps to an upper-case name that LoadMyGameOption's switch recognises.
            // An unlisted enum value logs an error and is saved as "ENGLISH".
            switch (m_eLanguageType)
            {
                case ELanguageType.ELanguageType_Korea: strTextForSave += "KOREA"; break;
                case ELanguageType.ELanguageType_English: strTextForSave += "ENGLISH"; break;
                case ELanguageType.ELanguageType_China: strTextForSave += "CHINA"; break;
                case ELanguageType.ELanguageType_France: strTextForSave += "FRANCE"; break;
                case ELanguageType.ELanguageType_Germany: strTextForSave += "GERMANY"; break;
                case ELanguageType.ELanguageType_Italy: strTextForSave += "ITALY"; break;
                case ELanguageType.ELanguageType_Spain: strTextForSave += "SPAIN"; break;
                case ELanguageType.ELanguageType_Portugal: strTextForSave += "PORTUGAL"; break;
                case ELanguageType.ELanguageType_Russia: strTextForSave += "RUSSIA"; break;
                case ELanguageType.ELanguageType_Taiwan: strTextForSave += "TAIWAN"; break;
                case ELanguageType.ELanguageType_Thailand: strTextForSave += "THAILAND"; break;
                case ELanguageType.ELanguageType_Japan: strTextForSave += "JAPAN"; break;
                case ELanguageType.ELanguageType_Indonesia: strTextForSave += "INDONESIA"; break;
                    
                default: Debug.LogError("NotFindLangage, SaveMyGameOption()"); strTextForSave += "ENGLISH"; break;
            }
            
            
            strTextForSave += "\" }\n";
 			
  			//CHATCHANNEL 
			strTextForSave += "{ \"CHATCHANNEL\" : \"";
			// The channel number is saved as a quoted string. On load, LoadMyGameOption
			// int.Parse's it and forces it into 1–9999.
			strTextForSave += string.Empty + ChatUI.m_nChannel;
			strTextForSave += "\" }\n";
			
			   
   			//DamageView
			strTextForSave += "{ \"DamageView\" : \"";
			if (Instance().m_bDamgeFontView)
			{
				strTextForSave += "On";
			}
			else
			{
				strTextForSave += "Off";	
			}
			strTextForSave += "\" }\n";
            
          
            // FileMode.Create truncates an existing file, so the new text fully replaces the old
            // one. Any exception in this block is swallowed, and the caller gets no sign that the
            // save failed.
            FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.Write);
    
            StreamWriter sw = new StreamWriter(file);
            sw.WriteLine(strTextForSave);
  
            sw.Close();
            file.Close();
        }
        catch

        {
        }
    }
    
    
    

    /// <summary>
    /// This is a coroutine, so it has to be run through StartCoroutine. It resumes after the WWW
    /// request finishes and then either applies the stored options or the defaults below.
    /// </summary>
    public IEnumerator AccessGameOption()
    {
        string filePath = pathForpersistentDataPath("gameoption.json");
        
        WWW www = new WWW(filePath);        
        yield return www;
        
        bool bAccessSuccess = false;
        try
        {
            // Counts as success only when the request finished with no error and a non-empty body.
            // Only then is m_bFirstLanguageSetting cleared, so the fallback path leaves that flag
            // as it was.
            if ( ( www.isDone == true ) && (www.error == null) && ( www.bytes.Length > 0 ) )
			{
                // An exception thrown while loading (for example from the channel int.Parse) is
                // caught below. bAccessSuccess then stays false, and the defaults are applied on
                // top of any keys already read.
                Instance().LoadMyGameOption(www.text);
                bAccessSuccess = true;
                m_bFirstLanguageSetting = false;
			}
			else
			{
				print("Access Fail File: " + filePath);  
			}
        }
        catch
        {
        }
        
        if (!bAccessSuccess)
        {
            
            // Sets the field directly rather than calling SetQuallity, so
            // QualitySettings.masterTextureLimit is not changed on this path. SetFrame(1), by
            // contrast, sets 60 fps at once.
            m_iQuality							= 1;            
            SetFrame(1);
            m_bBattleAlaram 					= true;
            m_bAlaram							= true;
 


			if (!bAccessSuccess)
			{
				m_iQuality							= 1;
				SetFrame(1);
				m_bBattleAlaram 					= true;
				// English is the starting default. On Android or iOS it may be replaced by the
				// device code below.
				m_eLanguageType                     = ELanguageType.ELanguageType_English;
				
				if (Application.platform == RuntimePlatform.Android
					|| Application.platform == RuntimePlatform.IPhonePlayer)
				{
					// The code is lower-cased before matching. For example, "ZH-TW" becomes
					// "zh-tw" and selects Taiwan, while "ko" selects Korean.
					string strCode = LineManager.Instance().m_sLanguageCode.ToLower();
					
					print("Language Code: " + strCode);
					
					switch (strCode)
					{
						case "ko":			m_eLanguageType							= ELanguageType.ELanguageType_Korea; break;
						case "en":			m_eLanguageType							= ELanguageType.ELanguageType_English; break;
						case "zh":			
						case "zh_CN":		m_eLanguageType							= ELanguageType.ELanguageType_China; break;
						case "de":			m_eLanguageType							= ELanguageType.ELanguageType_Germany; break;
						case "es":			m_eLanguageType							= ELanguageType.ELanguageType_Spain; break;
						case "fr":			m_eLanguageType							= ELanguageType.ELanguageType_France; break;
						case "it":			m_eLanguageType							= ELanguageType.ELanguageType_Italy; break;
						case "pt":			m_eLanguageType							= ELanguageType.ELanguageType_Portugal; break;
						case "ru":			m_eLanguageType							= ELanguageType.ELanguageType_Russia; break;	
						case "ja":			m_eLanguageType							= ELanguageType.ELanguageType_Japan; break;
						case "th":			m_eLanguageType							= ELanguageType.ELanguageType_Thailand; break;
						case "zh-tw":
						case "zh-hant":		m_eLanguageType							= ELanguageType.ELanguageType_Taiwan; break;
						case "id":			m_eLanguageType							= ELanguageType.ELanguageType_Indonesia; break;
							
						// An unmatched code only logs, so m_eLanguageType stays English.
						default:			Debug.Log("NotFindLangage, public IEnumerator AccessGameOption():" + strCode); break;
					}
				}
				// Called once the language choice is final on this path, in the same way
				// LoadMyGameOption calls it after reading "LANGUAGE".
				SetLanguageCode();
				
			}
			
        }
        
    } 

    /// <summary>
    /// Accepts 0–2 and treats any other value as 1. For example, SetFrame(5) stores 1 and targets
    /// 60 fps, and 0 targets 30 fps.
    /// </summary>
    public void SetFrame(int iFrame)
    {
        if ((iFrame < 0) || (iFrame > 2))
        {
            iFrame = 1;            
        }

        m_iFrame = iFrame;

        if (iFrame == 0)
        {
            Application.targetFrameRate = 30;
        }
        else if (iFrame == 1)
        {
            Application.targetFrameRate = 60;
        }
        else if (iFrame == 2)
        {
            // On mobile the display refresh rate is used. Elsewhere -1 leaves the frame rate to the platform default.
            if (Application.platform == RuntimePlatform.Android
                || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Application.targetFrameRate = Screen.currentResolution.refreshRate;
            }
            else
            {
                Application.targetFrameRate = -1;
            }
        }

    }
    
    /// <summary>
    /// Accepts 0–1 and treats any other value as 1. Level 0 sets masterTextureLimit to 1, which
    /// drops one mip level so textures draw at half resolution. Level 1 uses full resolution.
    /// </summary>
    public void SetQuallity(int iQuality)
    {
        if ((iQuality < 0) || (iQuality > 1))
        {
            iQuality = 1;            
        }

        m_iQuality = iQuality;

        if (iQuality == 0)
        {
            QualitySettings.masterTextureLimit = 1;
        }
        else if (iQuality == 1)
        {
            QualitySettings.masterTextureLimit = 0;
        }

    }
    



    /// <summary>
    /// Walks the LitJson tokens one at a time. Each block checks for its property name, reads the
    /// value token and applies it only if that token is a string. It then reads once more to step
    /// past the value. The blocks are tested one after another in the same loop pass, so after one
    /// block advances the reader the next block sees the new token. Key order in the text does not
    /// matter, and unknown keys are skipped.
    /// </summary>
    public void LoadMyGameOption(string strText)
    {

        // Null or empty text returns before any setting is touched, leaving the current values in
        // place.
        if ( (strText == null) || (strText == string.Empty))
		{
			return ;
		}
        
        JsonReader reader			= new JsonReader(strText);

        #region [Json]
		while (reader.Read())
		{
            
            
            string strSetVal        = string.Empty;


            // Compares the JsonToken enum name as a string. "PropertyName" marks a key, and
            // "String" marks a quoted value.
            if (reader.Token.ToString() == "PropertyName" && reader.Value.ToString() == "Quality")
            {
                if (!reader.Read()) break;
                
                if (reader.Token.ToString() == "String")
                {
                    strSetVal = reader.Value.ToString();
                    if (strSetVal == "Medium")
                    {
                        SetQuallity(0);
                    }
                    else if (strSetVal == "High")
                    {
                        SetQuallity(1);
                    }
                    else
                    {
                         // Any unknown quality text is treated as High, the same as the
                         // SetQuallity default.
                         SetQuallity(1);
                    }
                }
                // This extra Read moves off the value token, so that the following blocks and the
                // next loop pass start after it. If no token is left, the loop ends.
                if (!reader.Read()) break;
                
            }
  
            if (reader.Token.ToString() == "PropertyName" && reader.Value.ToString() == "Frame")
            {
                if (!reader.Read()) break;
                
                if (reader.Token.ToString() == "String")
                {
                    strSetVal = reader.Value.ToString();
                    if (strSetVal == "Low")
                    {
                        SetFrame(0);
                    }
                    else if (strSetVal == "Medium")
                    {
                        SetFrame(1);
                    }
                    else if (strSetVal == "High")
                    {
                        SetFrame(2);
                    }
                    else
                    {
                        // An unknown frame text falls back to Medium, which is 60 fps.
                        SetFrame(1);
                    }
                }
                if (!reader.Read()) break;
                
            }
            
            if (reader.Token.ToString() == "PropertyName" && reader.Value.ToString() == "BGM")
            {
                if (!reader.Read()) break;
                
                if (reader.Token.ToString() == "String")
                {
                    strSetVal = reader.Value.ToString();
                    // Only the exact text "On" enables music. Any other string, including "on",
                    // disables it.
                    if (strSetVal == "On")
                    {
                        SoundManager.Instance().SetBGMEnalbe( true ); 
                    }
                    else
                    {
                        SoundManager.Instance().SetBGMEnalbe( false ); 
                    }
                }
                if (!reader.Read()) break;
                
            }
            
			if (reader.Token.ToString() == "PropertyName" && reader.Value.ToString() == "EFFECT")
			{
				if (!reader.Read()) break;
				
				if (reader.Token.ToString() == "String")
				{
					strSetVal = reader.Value.ToString();
					if (strSetVal == "On")
					{
						SoundManager.Instance().SetEffectEnalbe( true ); 
					}
					else
					{
						SoundManager.Instance().SetEffectEnalbe( false ); 
					}
				}
				if (!reader.Read()) break;
				
			}
			
			if (reader.Token.ToString() == "PropertyName" && reader.Value.ToString() == "ALARM")
			{
				if (!reader.Read()) break;
				
				if (reader.Token.ToString() == "String")
				{
					strSetVal = reader.Value.ToString();
					if (strSetVal == "On")
					{
						Instance().m_bAlaram = true;
					}
					else
					{
						Instance().m_bAlaram = false;
					}
				}
				if (!reader.Read()) break;
				
			}
			
			if (reader.Token.ToString() == "PropertyName" && reader.Value.ToString() == "BALARM")
			{
				if (!reader.Read()) break;
				
				if (reader.Token.ToString() == "String")
				{
					strSetVal = reader.Value.ToString();
					if (strSetVal == "On")
					{
						Instance().m_bBattleAlaram = true;
					}
					else
					{
						Instance().m_bBattleAlaram = false;
					}
				}
				if (!reader.Read()) break;
				
			}
			
            if (reader.Token.ToString() == "PropertyName" && reader.Value.ToString() == "BGMVOLUME")
            {
                if (!reader.Read()) break;
                
                if (reader.Token.ToString() == "String")
                {
                    strSetVal = reader.Value.ToString();
     
                    // float.TryParse sets its out value to 0 when parsing fails, replacing the 1.0
                    // start value. An unreadable volume therefore loads as 0.
                    float fVolume = 1.0f;
                    float.TryParse(strSetVal, out fVolume);
                    

                    // Clamps the volume to 0–1. For example, "1.5" becomes 1.0 and "-0.2" becomes
                    // 0.
                    if (fVolume > 1.0f)
                    {
                        fVolume = 1.0f;
                    }
                    else if (fVolume < 0.0f)
                    {
                        fVolume = 0.0f;
                    }
                    
                    SoundManager.Instance().SetBGMVolume( fVolume ); 
                    
                }
                if (!reader.Read()) break;
                
            }
            
            
            if (reader.Token.ToString() == "PropertyName" && reader.Value.ToString() == "EFFECTVOLUME")
            {
                if (!reader.Read()) break;
                
                if (reader.Token.ToString() == "String")
                {
                    strSetVal = reader.Value.ToString();

                    float fVolume = 1.0f;
                    // Same parse and clamp as the music volume. A failed parse yields 0.
                    float.TryParse(strSetVal, out fVolume);
                    

                    if (fVolume > 1.0f)
                    {
                        fVolume = 1.0f;
                    }
                    else if (fVolume < 0.0f)
                    {
                        fVolume = 0.0f;
                    }
                                       
                    SoundManager.Instance().SetEffectVolume( fVolume ); 
                }
                if (!reader.Read()) break;
                
            }
            
			if (reader.Token.ToString() == "PropertyName" && reader.Value.ToString() == "LANGUAGE")
			{
				if (!reader.Read()) break;
				
				if (reader.Token.ToString() == "String")
				{
					strSetVal = reader.Value.ToString();
					// Reverses the names written by SaveMyGameOption. An unknown name logs an
					// error and falls back to English. SetLanguageCode is still called for any
					// string value.
					switch (strSetVal)
					{
						case "KOREA":       m_eLanguageType          = ELanguageType.ELanguageType_Korea; break;
                        case "ENGLISH":     m_eLanguageType          = ELanguageType.ELanguageType_English; break;
                        case "CHINA":       m_eLanguageType          = ELanguageType.ELanguageType_China; break;
                        case "FRANCE":      m_eLanguageType          = ELanguageType.ELanguageType_France; break;
                        case "GERMANY":     m_eLanguageType          = ELanguageType.ELanguageType_Germany; break;
                        case "ITALY":       m_eLanguageType          = ELanguageType.ELanguageType_Italy; break;
                        case "SPAIN":       m_eLanguageType          = ELanguageType.ELanguageType_Spain; break;
                        case "PORTUGAL":    m_eLanguageType          = ELanguageType.ELanguageType_Portugal; break;
                        case "RUSSIA":      m_eLanguageType          = ELanguageType.ELanguageType_Russia; break;
                        case "JAPAN":       m_eLanguageType          = ELanguageType.ELanguageType_Japan; break;
                        case "TAIWAN":      m_eLanguageType          = ELanguageType.ELanguageType_Taiwan; break;
                        case "THAILAND":    m_eLanguageType          = ELanguageType.ELanguageType_Thailand; break;
                        case "INDONESIA":   m_eLanguageType          = ELanguageType.ELanguageType_Indonesia; break;
						default:    Debug.LogError("NotFindLangage, SaveMyGameOption()"); m_eLanguageType = ELanguageType.ELanguageType_English; break;
					}
   
                    SetLanguageCode();
				}
				if (!reader.Read()) break;
				
			}
			
			
			
			if (reader.Token.ToString() == "PropertyName" && reader.Value.ToString() == "CHATCHANNEL")
			{
				if (!reader.Read()) break;
				
				if (reader.Token.ToString() == "String")
				{
					strSetVal = reader.Value.ToString();
					
					// int.Parse throws on non-numeric text, and nothing in this method catches it,
					// so the rest of the keys are not read.
					int iChannel = int.Parse(strSetVal);
					
					// Out-of-range channels are reset to 1. For example, 0 or 10000 both become 1.
					if (iChannel < 1 || iChannel > 9999)
					{
						iChannel = 1;
					}
					
					ChatUI.m_nChannel = iChannel;         
				}
				if (!reader.Read()) break;
				
			}			
			
 
                    
			
			if (reader.Token.ToString() == "PropertyName" && reader.Value.ToString() == "DamageView")
			{
				if (!reader.Read()) break;
				
				if (reader.Token.ToString() == "String")
				{
					strSetVal = reader.Value.ToString();
					// Only "On" turns the damage numbers on, and any other string turns them off.
					if (strSetVal == "On")
					{
						Instance().m_bDamgeFontView = true;
					}
					else
					{
						Instance().m_bDamgeFontView = false;
					}
				}
				if (!reader.Read()) break;
				
			}			
			
			
		
		}//End While (reader.Read())
		reader.Close();
        #endregion
        
    }
    
    
    
     #region [GuildWar]
    /// <summary>
    /// Follows the same pattern as SaveMyGameOption, but with a single "PartySetting" key stored as
    /// the text "True" or "False".
    /// </summary>
    public void SaveMyGuildWarSetting()
    {
       
           
        string filePath = Application.persistentDataPath + "/guildwarsetting.json";
 
        try {    
    
            string strTextForSave = string.Empty;
            

			strTextForSave += "{ \"PartySetting\" : \"";
			
			if (m_bGuildWarPartySetting)
			{
				strTextForSave += "True";
			}
			else
			{
				strTextForSave += "False";
			}
			
			strTextForSave += "\" }\n";

          
            // Overwrites any existing file. Write errors are swallowed in the same way as in
            // SaveMyGameOption.
            FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.Write);
    
            StreamWriter sw = new StreamWriter(file);
            sw.WriteLine(strTextForSave);
  
            sw.Close();
            file.Close();
        }
        catch
        {
        }
    }
    
    
 
    /// <summary>
    /// Reads only the "PartySetting" key. Any string other than "True" leaves the setting false.
    /// </summary>
    public void LoadMyGuildWarSetting(string strText)
    {

        if ( (strText == null) || (strText == string.Empty))
		{
			return ;
		}
        
        JsonReader reader			= new JsonReader(strText);

        #region [Json]
		while (reader.Read())
		{
            
            
            string strSetVal        = string.Empty;



			if (reader.Token.ToString() == "PropertyName" && reader.Value.ToString() == "PartySetting")
			{
				if (!reader.Read()) break;
				
				if (reader.Token.ToString() == "String")
				{
					strSetVal = reader.Value.ToString();
					if (strSetVal == "True")
					{
						m_bGuildWarPartySetting = true;
					}
					else if (strSetVal == "False")
					{
						m_bGuildWarPartySetting = false;
					}
					else
					{
						m_bGuildWarPartySetting = false;
					}
				}
				if (!reader.Read()) break;
				
			}

 
		}//End While (reader.Read())
		reader.Close();
        #endregion
        
    }
    
    
 
    /// <summary>
    /// A coroutine counterpart of AccessGameOption for the guild-war file. If the read fails or
    /// loading throws, the party setting is reset to false.
    /// </summary>
    public IEnumerator AccessGuildWarSetting()
    {
        string filePath = pathForpersistentDataPath("guildwarsetting.json");
        
        WWW www = new WWW(filePath);        
        yield return www;
        
        bool bAccessSuccess = false;
        try
        {

            if ( ( www.isDone == true ) && (www.error == null) && ( www.bytes.Length > 0 ) )
			{
				
                Instance().LoadMyGuildWarSetting(www.text);
                bAccessSuccess = true;
			}
			else
			{
				print("Access Fail File: " + filePath);  
			}
        }
        catch
        {
        }
        
        
        if (!bAccessSuccess)
        {
            m_bGuildWarPartySetting = false;
        }
    }
    #endregion
    
    
    
    /// <summary>
    /// Returns the stored list itself, not a copy, so any change a caller makes to it is visible
    /// through this manager.
    /// </summary>
    public List<GuildRewardInfoData> GetGuildRewardInfoList()
	{
		return m_GuildRewardInfoList;
	}
     
    
    // ============================================= INTERFACE =============================================
	public bool SetOriginStat(int[] iStat, CharacterData pChData, byte[] pReqItemHave, int iGrade, int iRare, int iLevel, int iAttackExtend, int iDefExtend, int iHPExtend, int[] iXorKeys)
    {  
		// First fills iStat with plain values through the overload below, then XOR-masks each of
		// the nine slots with the key at the same index, so iXorKeys needs at least nine entries.
		// If the overload fails, it returns false before any masking happens.
		if (!SetOriginStat(iStat, pChData, pReqItemHave, iGrade, iRare, iLevel, iAttackExtend, iDefExtend, iHPExtend))
		{
			return false;
		}
        
        //해킹 방지용 코드
        //원본 스탯을 암호화 시킨다.

        for (int i = 0; i < 9; ++i)
        { 
            // XOR with the same key is its own inverse. For example, 100 ^ 5 gives 97, and 97 ^ 5
            // gives 100 again, which is how AddItemStat unmasks a slot before adding to it.
            iStat[i] = (int)iStat[i] ^ (int)iXorKeys[i];
        }
		
		return true;
	}
	
	// Item and character's data
	public bool SetOriginStat(int[] iStat, CharacterData pChData, byte[] pReqItemHave, int iGrade, int iRare, int iLevel, int iAttackExtend, int iDefExtend, int iHPExtend)
	{	
		// Rejects a null character, a grade outside 1–21, a rarity outside 1–5 and a stat array
		// that is not exactly nine long. These ranges keep the [iGrade - 1] and [iRare - 1] table
		// lookups in bounds.
		if (pChData == null)
		{
			return false;
		}
		if (iGrade <= 0 || iGrade > 21)
		{
			return false;
		}
		if (iRare <= 0 || iRare > 5)
		{
			return false;
		}
		if (iStat == null || iStat.Length != 9)
		{
			return false;
		}
		
		// Retrieve a expected value
		float fExpectation = m_pChUpPotential.m_fUpGradePoten[iGrade - 1] + m_pChUpPotential.m_fUpRarePoten[iRare - 1] + m_pChUpPotential.m_fTearPoten[pChData.iTear - 1];
		
		// The final basic stat of character is the (Potencial stat + basic stat)`
		// 플레이어 캐릭터의 최종 기본 스탯은 성장 스탯 + 기본 스탯
		int ii;
		float fPoSt, fBa1;
		// Slot ii holds stat type ii + 1. Each slot is the level-growth part plus the
		// expectation-scaled basic part, truncated to int.
		for (ii = 0; ii < 9; ii++)
		{
			fPoSt = GetPotenStat(ii + 1, pChData.iStatBaseValue[ii], iLevel);
			fBa1  = GetBasicStat(ii + 1, pChData.iStatBaseValue[ii], fExpectation);
			iStat[ii] = (int)(fPoSt + fBa1);
			
			// Extended stat must be zero index based.
            // 캐릭터의 그 확장 스탯은 0 index 부터 시작
			if (iAttackExtend > 0) { if (ii == 1 || ii == 3) { iStat[ii] = (int)((float)iStat[ii] * iAttackExtend * 0.0001f); } }
			// Extend values are in units of 0.01%, so 10000 keeps the stat unchanged. For example,
			// slot 2 at 500 with iDefExtend 12000 becomes 500 × 12000 × 0.0001 = 600. Attack
			// extend scales slots 1 and 3, defense extend scales slots 2 and 4, and a value of 0
			// or less leaves them alone.
			if (iDefExtend    > 0) { if (ii == 2 || ii == 4) { iStat[ii] = (int)((float)iStat[ii] * iDefExtend    * 0.0001f); } }
		}
		if (iHPExtend > 0) 
		{
			// HP in slot 0 uses the same 0.01% scale and is then held at a minimum of 1.
			iStat[0] = (int)((float)iStat[0] * iHPExtend * 0.0001f);
			if (iStat[0] <= 0) { iStat[0] = 1; }
		}
		
		// Item's stat
		if (pReqItemHave != null)
		{
			// Looks up the item table for this character's sub-job. A missing table returns false
			// even though the base stats were already written into iStat.
			UpgradeCharacterRequirement pReq = Instance().GetCharacterGradeRequirement(pChData.iSubJobType);
			if (pReq == null)
			{
				return false;
			}
			
			ItemUpgradeRequirementData pItemReqData = null;
			// pReqItemHave is read as six flags. A non-zero flag adds the item in column ii of
			// this grade's row.
			for (ii = 0; ii < 6; ii++)
			{
    			if (pReqItemHave[ii] == 0)
    			{
        			continue;
    			}
    
    			pItemReqData = Instance().GetItemUpgradeRequirementData(pReq.m_iItems[iGrade - 1, ii]);
    			if (pItemReqData != null)
    			{							
    				// Adds only the item's base values: no expand array and no XOR keys. In the
    				// masked overload these additions therefore happen before masking.
    				AddItemStat(iStat, pItemReqData.iStatType, pItemReqData.iStatBaseValue, null, 1, null);
    			}
			}
		}
		
		return true;
	}
	
	//테이블 함수 로드(능력치)
	public float GetBasicStat(int iStatType, int iStat, float fExpectations)
	{
		// Stat types 1–9 each have their own formula, and any other type returns the raw value
		// unchanged. For example, type 2 with iStat 10 and expectation 1.5 gives 100 + 15 = 115,
		// and type 1 gives (50 + 15) × 24 = 1560.
		float fValue = iStat;
		
		switch (iStatType)
		{
			case 1:		fValue = (50 + (fValue * fExpectations)) * 24; break;
			case 2:		fValue = 100 + (fValue * fExpectations); break;
			case 3:		fValue = (60 + (fValue * fExpectations)) * 2.6f; break;
			case 4:		fValue = 100 + (fValue * fExpectations); break;
			case 5:		fValue = (60 + (fValue * fExpectations)) * 2.5f; break;
			case 6:		fValue = 200 + ((1.75f + fValue * (fExpectations / 4) + 0.25f) * 2.4f); break;
			case 7:		fValue = 10 + ((12 + fValue * (fExpectations / 3.8f)) * 2); break;
			case 8:		fValue = 8520 + ((1.75f + fValue * (fExpectations / 4) + 0.25f) * 4); break;
			case 9:		fValue = ((1.75f + fValue * (fExpectations / 4) + 0.25f) * 1.6f) + 52; break;
		}
		
		return fValue;
	}
	
	public float GetPotenStat(int iStatType, int iStat, int iLevel)
	{
		// Both level 0 and level 1 return 0, because growth is multiplied by (iLevel - 1).
		if (iLevel == 0) { return 0.0f; }
		
		float fValue = iStat;
		switch (iStatType)
		{
			case 1:		fValue = 328 + (fValue * 16); break;
			case 2:		fValue =  20 + (fValue *  2); break;
			case 3:		fValue =  14 + (fValue * 1.8f); break;
			case 4:		fValue =  25 + (fValue *  2); break;
			case 5:		fValue =  14 + (fValue * 1.7f); break;
			case 6:		fValue =   8 + (fValue * 1.6f); break;
			case 7:		fValue =  14 + (fValue * 0.6f); break;
			case 8:		fValue = fValue * 4; break;
			case 9:		fValue =  10 + (fValue * 4); break;
		}
		
		// For example, type 2 with iStat 10 at level 11 gives (20 + 20) × 10 × m_fUpLevelPoten =
		// 400 × m_fUpLevelPoten.
		return (fValue * (iLevel - 1) * m_pChUpPotential.m_fUpLevelPoten);
	}
	
	/// <summary>
	/// Applies the default option set and then the expand option set, three entries each. A set is
	/// passed to AddItemStat only when at least one of its types is positive. The three temp arrays
	/// are reused for the second set, which works because AddItemStat only reads them.
	/// </summary>
	public void AddItemOptionStat(int[] iStat, DB_EQUIPMENT_DATA pEquip, int iLevel, int[] iXorKeys = null)
	{
		if (iStat == null || iStat.Length != 9) 
		{
			return; 
		}
		
		int[] temStatType 		= new int[3];
		int[] temStatBaseValue 	= new int[3];
		int[] temStatExpandValue= new int[3];
		bool  bCheck			= false;
		
		int ii;
		for (ii = 0; ii < 3; ii++)
		{
			temStatType[ii] 		= pEquip.m_DefaultOption[ii].m_Type;
			temStatBaseValue[ii] 	= pEquip.m_DefaultOption[ii].m_Base;
			temStatExpandValue[ii] 	= pEquip.m_DefaultOption[ii].m_Expand;
			if (temStatType[ii] > 0)
			{
				bCheck = true;
			}
		}
      
		if (bCheck)
		{
			AddItemStat(iStat, temStatType, temStatBaseValue, temStatExpandValue, iLevel, iXorKeys);
		}
		
		// Reset so that the expand set is judged only on its own types.
		bCheck = false;
		for (ii = 0; ii < 3; ii++)
		{
			temStatType[ii] 		= pEquip.m_ExpandOption[ii].m_Type;
			temStatBaseValue[ii] 	= pEquip.m_ExpandOption[ii].m_Base;
			temStatExpandValue[ii] 	= pEquip.m_ExpandOption[ii].m_Expand;
			if (temStatType[ii] > 0)
			{
				bCheck = true;
			}
		}
    
		if (bCheck)
		{
			AddItemStat(iStat, temStatType, temStatBaseValue, temStatExpandValue, iLevel, iXorKeys);
		}
	}
	
	/// <summary>
	/// Returns without changes when iStat is not nine long, when the type and base arrays are
	/// missing or differ in length, or when an expand array is given with the wrong length. Types
	/// outside 1–9 are skipped, and type t adds to slot t - 1.
	/// </summary>
	public void AddItemStat(int[] iStat, int[] iStatType, int[] iStatBaseValue, int[] iStatExpandValue, int iLevel, int[] iXorKeys = null)
	{
		if (iStat == null || iStat.Length != 9)
		{
			return;
		}
        
    
		
		if (iStatType == null || iStatBaseValue == null || iStatType.Length != iStatBaseValue.Length)
		{
			return;
		}
		
		if (iStatExpandValue != null && iStatExpandValue.Length != iStatType.Length)
		{
			return;
		}
		
		int ii;
		int type;
		for (ii = 0; ii < iStatType.Length; ii++)
		{
			type = iStatType[ii];
			
			if (type <= 0 || type > 9)
			{
				continue;
			}
			
            
            	
	    	    
	    	    // With keys, the slot is unmasked, updated and masked again with the same key.
	    	    // This keeps a masked array masked while letting the addition work on the plain
	    	    // number.
	    	    if (iXorKeys != null)
	    	    {
	    	         iStat[type - 1] = (int)iStat[type - 1] ^ (int)iXorKeys[type - 1];
	    	    }
	    	    
				iStat[type - 1] += (iStatBaseValue[ii]);
				
				
				// The expand part is in 0.01% per level. For example, base 50 with expand 2000 at
				// level 3 adds 50 + (int)(50 × 2000 × 0.0001 × 3) = 50 + 30 = 80. Without an
				// expand array, or at level 0 or below, only the base is added.
				if (iStatExpandValue != null && iLevel > 0)
				{
					iStat[type - 1] += (int)((float)iStatBaseValue[ii] * iStatExpandValue[ii] * 0.0001f * iLevel);
				}

				if (iXorKeys != null)
				{
 				    iStat[type - 1] = (int)iStat[type - 1] ^ (int)iXorKeys[type - 1];
				}
		    
		}
	}
	
	/// <summary>
	/// Keeps unmasked character stats and item bonuses in two separate arrays. It fills them
	/// through SetOriginStat with no extends, then the four equipment slots, then the costume. Both
	/// arrays go to GetPowerValue together with the skill-level total. It returns 0 when the
	/// character's table data is missing.
	/// </summary>
	public int CalcPower(DB_CHARACTER_DATA pData)
	{	
		CharacterData chData = GetCharacterData(pData.m_TID);
		if (chData == null)
		{
			return 0;
		}
		
		int[] temOriginStat = new int[9];
        int[] temExtendStat = new int[9];
		
		// Retrieve a stat of character that depended on the player level-P.Value up component.
		SetOriginStat(temOriginStat, chData, pData.m_Requirement, pData.m_Grade, pData.m_Rare,  pData.m_Level, 0, 0, 0);
         
        int ii;
		ItemEquipData pEquipData = null;
        for (ii = 0; ii < 4; ii++)
        {
            // A TID of 0 marks an empty slot. A slot whose TID has no equipment table entry is
            // skipped too, even though only the slot's own option data is applied.
            if (pData.m_Equipment[ii].m_TID == 0) { continue; }
          
            pEquipData = GetItemEquipData(pData.m_Equipment[ii].m_TID);
            if (pEquipData == null) { continue; }
            
			// Passes no XOR keys, so temExtendStat stays in plain numbers and can be added
			// directly in GetPowerValue.
			AddItemOptionStat(temExtendStat, pData.m_Equipment[ii], pData.m_Equipment[ii].m_Level, null);
        }
		
        ItemCostumeData pCostumeData = null;
        if (pData.m_CostumeTID != 0)
        {
            pCostumeData = GetItemCostumeData(pData.m_CostumeTID);
            if (pCostumeData != null)
            {
                // Costume stats add only their base values, with no level scaling.
                AddItemStat(temExtendStat, pCostumeData.iStatType, pCostumeData.iStatBaseValue, null, 1, null);
            }
        }
		
		int iValue = GetSkillLevelCount(pData.m_SkillLevel, pData.m_Grade, chData);
		
		return GetPowerValue(temOriginStat, temExtendStat, pData.m_Level, pData.m_Rare, pData.m_Grade, iValue);
	}
	
	/// <summary>
	/// Same calculation as the other CalcPower, but from a server record. Here an equipment slot is
	/// skipped only when GetItemEquipData returns null, since there is no separate TID 0 check. A
	/// null record returns 0.
	/// </summary>
	public int CalcPower(JCItemCharacter pServer)
	{
		if (pServer == null) 
		{
			return 0;
		}
		
		CharacterData chData = GetCharacterData(pServer.m_TID);
		if (chData == null)
		{
			return 0;
		}
		
		int[] temOriginStat = new int[9];
        int[] temExtendStat = new int[9];
		
		// Retrieve a stat of character that depended on the player level-P.Value up component.
		SetOriginStat(temOriginStat, chData, pServer.m_Requirement, pServer.m_Grade, pServer.m_Rare, pServer.m_Level, 0, 0, 0);
		
        int ii;
		ItemEquipData pEquipData = null;
        for (ii = 0; ii < 4; ii++)
        {
            pEquipData = GetItemEquipData(pServer.m_Equipment[ii].m_TID);
            if (pEquipData == null) { continue; }
            
			AddItemOptionStat(temExtendStat, pServer.m_Equipment[ii], pServer.m_Equipment[ii].m_Level, null);
        }
		
        ItemCostumeData pCostumeData = null;
        if (pServer.m_CostumeTID != 0)
        {
            pCostumeData = GetItemCostumeData(pServer.m_CostumeTID);
            if (pCostumeData != null)
            {
                AddItemStat(temExtendStat, pCostumeData.iStatType, pCostumeData.iStatBaseValue, null, 1, null);
            }
        }
		
		int iValue = GetSkillLevelCount(pServer.m_SkillLevel, pServer.m_Grade, chData);
		
		return GetPowerValue(temOriginStat, temExtendStat, pServer.m_Level, pServer.m_Rare, pServer.m_Grade, iValue);
	}
	
	/// <summary>
	/// Requires a nine-slot origin array and, if given, a nine-slot add array, and returns 0
	/// otherwise. The two arrays are summed per slot, and the total is weighted and added to a base
	/// built from level, rarity and grade.
	/// </summary>
	public int GetPowerValue(int[] iOriginStat, int[] iAddStat, int iLevel, int iRare, int iGrade, int iSkillLevelCount)
	{	
		if (iOriginStat == null || iOriginStat.Length != 9)
		{
			return 0;
		}
		
		if (iAddStat != null && iAddStat.Length != 9)
		{
			return 0;
		}
		
		float[] pusSt = new float[9];
		int ii;
		
		for (ii = 0; ii < 9; ii++)
		{
			pusSt[ii] = iOriginStat[ii];
			
			if (iAddStat != null)
			{
                pusSt[ii] += iAddStat[ii];
			}
		}
        
		// For example, level 10, rarity 3 and grade 1 give 10 + ((2 × 1.8 + 1) × 5) + ((0 × 1.8 +
		// 1) × 5) = 10 + 23 + 5 = 38.
		float fBases = iLevel + (((iRare - 1) * 1.8f + 1) * 5) + (((iGrade - 1) * 1.8f + 1) * 5);
		
		// Slot 7 has 8000 subtracted before weighting, so the type-8 basic value of 8520 adds 5.2.
		// Each skill level counts 2.
		float fValue = fBases + (pusSt[0] * 0.01634f) + (pusSt[1] * 0.17f) + (pusSt[2] * 0.1f) + (pusSt[3] * 0.17f) + (pusSt[4] * 0.1f) + (pusSt[5] * 0.24f) + (pusSt[6] * 0.3f) + ((pusSt[7] - 8000) * 0.01f) + (pusSt[8] * 0.075f) + (iSkillLevelCount * 2);
		
		// The cast truncates toward zero, and any total below 1, including a negative one, returns
		// 1.
		return System.Math.Max(1, (int)fValue);
	}
	
	/// <summary>
	/// Needs exactly eight skill levels and returns 0 otherwise. It adds up only the levels of
	/// skills whose unlock grade is at or below iGrade. For example, levels {3, 2, 4, ...} with
	/// unlock grades {1, 1, 5, ...} at grade 3 count 3 + 2 = 5 from those three.
	/// </summary>
	public int GetSkillLevelCount(byte[] bySkillLevels, int iGrade, CharacterData pData)
	{
		if (pData == null || bySkillLevels == null || bySkillLevels.Length != 8)
		{
			return 0;
		}
		
		int iValue = 0;
		for (int ii = 0; ii < bySkillLevels.Length; ii++)
		{
			if (pData.iSkillUseGrade[ii] <= iGrade)
			{
				iValue += bySkillLevels[ii];
			}
		}
		
		return iValue;
	}
}
