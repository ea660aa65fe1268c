/*
 * Keeps a registry of sound entries keyed by ID and plays them through a fixed bank of AudioSource
 * slots on its own GameObject: slot 0 carries looping BGM and slots 1 to 31 carry effects. Entries
 * are registered first, usually from a JSON list. GetSound then fetches their clips lazily from
 * Resources, model asset data or asset bundles, depending on the entry type and
 * DataManager.bLoadAssetBundle. When a clip is not ready, the play call parks the entry in its
 * slot, and SoundLoadCallback starts it once the asynchronous load delivers the clip. Update
 * restarts BGM, frees finished effect slots and resets the per-frame duplicate counters that
 * PlayEffect uses, while SetLoadFlagAllDisable followed by ReleaseSoundNoneUse drops clips not
 * requested in between.
 */
using UnityEngine;
using LitJson;

using System.Collections.Generic;




/// <summary>
/// サウンド管理クラス
/// </summary>
class SoundManager : MonoBehaviour
{
	//
	//	外部アクセス
	//
	[SerializeField]
	protected bool		m_bPlayEffect = true;		//!< 効果音を再生するか
	/// <summary>
	/// When false, PlayBGM only remembers the ID and Update skips the BGM restart.
	/// </summary>
	[SerializeField]
	protected bool		m_bPlayBGM = true;			//!< BGMを再生するか

	/// <summary>
	/// Applied to slot 0 when BGM starts, when a deferred BGM clip arrives or on unmute;
	/// SetBGMVolume clamps it to 0..1, but direct writes to this public field are not clamped and
	/// reach playback only at those points.
	/// </summary>
	public	float		m_fBGMVolume = 1.0f;		//!< BGMの音量設定
	/// <summary>
	/// Applied to each effect slot at play time; SetEffectVolume clamps it and pushes it to every
	/// existing effect slot.
	/// </summary>
	public	float		m_fEffectVolume = 1.0f;		//!< SEの音量設定

	//! 生成数
	protected static int	m_iCreateCount = 0;

	/// <summary>
	/// インスタンス
	/// </summary>
	static SoundManager	m_Instance = null;

	public SoundData m_pNowLoadSound;

	//
	// 内部管理用
	//
	protected static int	MAX_SOUND = 32;			//!< 同時再生可能最大数

	//！サウンドデータ辞書
	protected Dictionary<string, SoundData> m_AudioDic = new Dictionary<string, SoundData>();

	//! オーディオソース配列
	private AudioSource[] m_pAudioSources = new AudioSource[MAX_SOUND];
	//! オーディオソース内音源配列
	private SoundData[] m_pAudioSounds = new SoundData[MAX_SOUND];
	//! 鳴らしている音楽のID配列
	private string[] m_pPlaySoundIds = new string[MAX_SOUND];

	//! カレント設定しているBGM
	private string m_CurrentBGM = string.Empty;

	//! 1フレーム前のデータ保持
	public	List<string>	m_PlayFrameSoundLists = new List<string>();
	//! 1フレーム前の鳴らしている数
	public List<int> m_PlayFrameSoundCountLists = new List<int>();
	//! CVのアセットバンドルが読み込み完了になるまで待つサウンドの一覧
	public Dictionary<string, SoundData> m_pWaitCVList = new Dictionary<string, SoundData>();

	//! 音の同時鳴らし個数
	public int SOUNDMAXDUPLICATECOUNT = 2;

	//! エフェクトバンドル
	private AssetBundle m_pSoundEffectBundle = null;
	//! コメントCVバンドル
	private AssetBundle m_pSoundCommentBundle = null;

	/// <summary>
	/// インスタンス取得
	/// </summary>
	public static SoundManager Instance()
	{
		// Stays null until this component's Start has run, so callers during the Awake phase get
		// null.
		return m_Instance;
	}

	/// <summary>
	/// 起動時 アタッチ
	/// </summary>
	void Awake()
	{
		// The first manager created survives scene loads, and any later one destroys its own
		// GameObject. The counter grows for every instance, including destroyed ones.
		if (m_iCreateCount == 0)
		{
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
		m_iCreateCount++;
	}

	/// <summary>
	/// 1フレーム後開始
	/// </summary>
	void Start()
	{
		m_Instance = this;
	}

	/// <summary>
	/// サウンドを読み込み予約
	/// </summary>
	/// <param name="pID">サウンドID</param>
	/// <param name="sFileName">読み込み先ファイルパス</param>
	/// <param name="eType">サウンド属性</param>
	/// <returns>サウンドデータ</returns>
	public SoundData LoadSound( string pID, string sFileName, eSoundType eType )
	{
		// Registration only: an ID already in the dictionary returns null and keeps the first
		// entry, and no clip is loaded here. The key is stored exactly as given while GetSound
		// lowercases its lookup, so IDs must be registered in lowercase to be found; LoadSoundList
		// lowercases them.
		SoundData	data = null;
		if( m_AudioDic.TryGetValue( pID , out data ) )
		{
			return null;
		}

		data = new SoundData();
		data.eType = eType;
		data.strFile = sFileName;
		data.strID = pID;

		if (data.pClip != null)
		{
			print("Load Sound Success = " + data.pClip.name);
		}

		m_AudioDic.Add(pID, data);
		return data;
	}

	/// <summary>
	/// 予約済サウンドを取得し読込を開始
	/// </summary>
	/// <param name="pID">サウンドID</param>
	/// <returns>サウンドデータ(nullで無読込)</returns>
	public SoundData GetSound( string pID )
	{
		// 小文字だけにする
		pID = pID.ToLower();

		// A clip is requested only when none is held and the entry is not yet marked loaded;
		// otherwise the entry is returned as is. The early returns of data below skip setting
		// m_bLoad, so the next call retries, and PlayEffect rejects such an entry.
		SoundData	data = null;
		if( m_AudioDic.TryGetValue( pID , out data ) == false )
		{
			return	null;
		}

		// 読み込みが必要な場合は読み込む
		if ( data.pClip == null && data.m_bLoad == false )
		{
			// The NPC and CV branches take the model name from the first seven characters, of
			// strFile here and of the ID in the CV bundle case, so those strings must be at least
			// seven characters long or Substring throws.
			if( data.eType == eSoundType.NPC )
			{
				if (!DataManager.bLoadAssetBundle)
				{
					SoundLoadCallback(
						Resources.Load("unit/character/" + data.strFile.Substring(0, 7) + "/" + data.strFile),
						pID, string.Empty, 0);
				}
				else
				{
					ModelInfo model = ModelManager.Instance().GetModel(data.strFile.Substring(0, 7));
					if (model != null && model.m_pAssetObjs[0] != null)
					{
						SoundLoadCallback(
							model.m_pAssetObjs[0].GetObj(data.strFile, typeof(AudioClip)),
							pID, string.Empty, 0);
					}
					else
					{
						return data;
					}
				}
			}
			else if( data.eType == eSoundType.CV )
			{
				// CV の場合はパスが特殊
				string strCV = DataManager.Instance().GetLocalCVPath();
				if (!DataManager.bLoadAssetBundle)
				{
					SoundLoadCallback(
						Resources.Load("unit/cv/" + data.strFile.Substring(0, 7) + strCV + "/" + data.strFile),
						pID, string.Empty, 0);
				}
				else
				{
					// CallbackCV derives the same lowercased seven-character key from the ID to
					// match waiting entries to the loaded model.
					string strModel = pID.Substring(0, 7).ToLower();
					ModelInfo model = ModelManager.Instance().GetModel(strModel);

                    if (model != null && model.m_pCVAsset != null)
                    {
						SoundLoadCallback(
							model.m_pCVAsset.GetObj(data.strFile, typeof(AudioClip)),
							pID, string.Empty, 0);
                    }
					else
					{
						// Each ID is queued once. CallbackCV later resolves every queued entry of
						// the same model, and m_bLoad is still set below, so this request is not
						// repeated until the flags are reset.
						SoundData	wait;
						if( m_pWaitCVList.TryGetValue( pID, out wait ) == false )
						{
							m_pWaitCVList.Add( pID, data );	// CVの読み込み完了を待つために配列へ
						}
						AssetManager.Instance().Add(strModel + strCV, "cv/" + strModel + strCV, CallbackCV, 0,
							 AssetManager.eLoadType.eAssetOnly, false );
					}
				}
			}
			else if( data.eType == eSoundType.ADD )
			{
				// 追加コメント の場合はパスが特殊
				string strCV = DataManager.Instance().GetLocalCVPath();
				if (!DataManager.bLoadAssetBundle)
				{
					UnityEngine.Object pObj = Resources.Load("unit/cv/comment" + strCV + "/" + data.strFile);
					SoundLoadCallback(pObj, pID, string.Empty, 0);
				}
				else if( m_pSoundCommentBundle != null )
				{
					SoundLoadCallback(
						m_pSoundCommentBundle.LoadAsset(data.strFile),
					pID, string.Empty, 0);
				}
				else
				{
					return data;
				}
			}
			else if( data.eType == eSoundType.SE )
			{
				// エフェクトファイル
				if (!DataManager.bLoadAssetBundle)
				{
					UnityEngine.Object pObj = Resources.Load("sound/" + data.strFile);
					SoundLoadCallback(pObj, pID, string.Empty, 0);
				}
				else if( m_pSoundEffectBundle != null )
				{
					// Only the name after the last slash is looked up in the effect bundle. For
					// "se/button/click", iPos is 9 and strLoad is "click"; with no slash, iPos is
					// -1 and the whole string is used.
					int iPos = data.strFile.LastIndexOf("/");
					string strLoad = data.strFile.Substring( iPos + 1, data.strFile.Length - (iPos + 1));
					SoundLoadCallback( m_pSoundEffectBundle.LoadAsset( strLoad ), pID, string.Empty, 0);
				}
				else
				{
					return data;
				}
			}
			else if( data.eType == eSoundType.BGM )
			{
				// BGM always loads asynchronously; SoundLoadCallback sets the clip and starts slot
				// 0 if PlayBGM parked the entry there.
				AssetManager.Instance().Add(pID, "sound/" + data.strFile, SoundLoadCallback, 0,
							 AssetManager.eLoadType.eLoadBGMSound, false);
			}
		}

		// Set on every path that reaches here, already loaded entries included, which is how an
		// entry is marked as in use between SetLoadFlagAllDisable and ReleaseSoundNoneUse.
		data.m_bLoad = true;

		return	data;
	}

	/// <summary>
	/// cv読み込み時のコールバック
	/// </summary>
	public void CallbackCV( UnityEngine.Object pObj, string pID, string pFilename, int iValue )
	{
		// Receives the model's CV asset bundle, loads all of its assets into a new ModelAssetData
		// on the model, then hands the matching clip to SoundLoadCallback for each waiting entry
		// of that model.
		if( pObj == null )
		{
			return;
		}

		// キャラを検索
		string strModel = pID.Substring(0, 7).ToLower();
		ModelInfo model = ModelManager.Instance().GetModel(strModel);
		if (model == null)
		{
			return;
		}

		// オブジェクトアセットを作成
		AssetBundle asset = pObj as AssetBundle;
		model.m_pCVAsset = new ModelAssetData();
		model.m_pCVAsset.m_pObjs = asset.LoadAllAssets();

		// 読み込み待ちリストを探索
		List<string> removeList = new List<string>();
		string strChar = pID.Substring(0, 7).ToLower();
		foreach( SoundData data in m_pWaitCVList.Values )
		{
			// モデルが同じな音をロードできる
			if (data.strID.Substring(0, 7).ToLower() == strChar)
			{
				SoundLoadCallback(
					model.m_pCVAsset.GetObj(data.strFile, typeof(AudioClip)),
							data.strID.ToLower(), string.Empty, 0);

				// Matches are removed after the loop because removing from a dictionary while
				// enumerating its Values throws.
				removeList.Add(data.strID);
			}
		}

		// 成功した登録情報を削除
		for (int i = 0; i < removeList.Count; i++)
		{
			m_pWaitCVList.Remove(removeList[i]);
		}
		removeList.Clear();

		// CVはキャラ読み込み完全終了時にアンロード
		AssetManager.Instance().RemoveData(pFilename);
	}

	/// <summary>
	/// 指定IDに該当する音をロードさせるためのコールバック
	///	該当する音が再生中なら再生
	/// </summary>
	public void SoundLoadCallback( UnityEngine.Object pObj , string pID , string pFilename, int iValue )
	{
		// IDが見つからなかったら何もしない
		SoundData	data = null;
		// Lookup is exact, so callers pass the ID already lowercased.
		if( m_AudioDic.TryGetValue( pID , out data ) == false )
		{
			return;
		}

		// 読込済み音源をセット
		data.pClip = pObj as AudioClip;

		// 該当する物を探して再生
		int i = 0;
		// Every slot parked with this entry is started, so one load can start several pending
		// plays; a null object clears those slots instead. Slot 0 gets the BGM volume and the
		// other slots the effect volume.
		for( i = 0 ; i < MAX_SOUND ; i++ )
		{
			// 音源が該当してる
			if( m_pAudioSounds[i] == data )
			{
				// オーディオソースもある
				if( m_pAudioSources[i] != null )
				{
					// 読み込みに失敗していたら削除だけする
					if( pObj == null )
					{
						m_pAudioSounds[i] = null;
					}
					else
					{
						// 音源を再生
						m_pAudioSources[i].clip = data.pClip;
						m_pAudioSources[i].Play();
						// BGMは設定を変える
						if( i == 0 )
						{
							m_pAudioSources[i].volume = m_fBGMVolume;
						}
						else
						{
							m_pAudioSources[i].volume = m_fEffectVolume;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// サウンド破棄
	/// </summary>
	private void DestroySound( string pID )
	{
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// トラック0ループBGM再生
		if( m_bPlayBGM && m_CurrentBGM != string.Empty && m_pAudioSources[0] != null && m_pAudioSources[0].isPlaying == false )
		{
			// PlayBGM runs whenever slot 0 is idle. While the clip is still loading, GetSound
			// skips a new request because m_bLoad is set, and the entry is only parked again.
			PlayBGM( m_CurrentBGM );
		}

		// 1トラック目からチェック
		int	i = 1;
		for( i = 1 ; i < MAX_SOUND ; i++ )
		{
			// AudioSourceが無ければしない
			if( m_pAudioSources[i] == null )
			{
				continue;
			}

			// 登録サウンドが無ければしない
			if( m_pAudioSounds[i] == null || m_pAudioSounds[i].pClip == null ) 
			{
				continue;
			}

			// 鳴っていなかったら削除する
			if( m_pAudioSources[i].isPlaying == false )
			{
				// 音源を削除
				m_pAudioSources[i].clip = null;
				// 管理情報を削除
				m_pAudioSounds[i] = null;
			}
		}

		// Clearing these once per frame makes the PlayEffect duplicate cap count plays per frame.
		if (m_PlayFrameSoundLists.Count > 0)
		{
			m_PlayFrameSoundLists.Clear();
		}
		if (m_PlayFrameSoundCountLists.Count > 0)
		{
			m_PlayFrameSoundCountLists.Clear();
		}
	}

	/// <summary>
	/// PlayBGM updates the remembered ID even when BGM is disabled or the ID is unknown, so this
	/// compares against the last request.
	/// </summary>
	public bool IsDiffBGM(string strBGM)
	{
		if (m_CurrentBGM != strBGM)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Play background music with loop
	/// </summary>
	/// <param name="pID"> Background Music ID</param>
	/// <returns>none</returns>
	public void PlayBGM(string pID)
	{
		// 常に更新
		m_CurrentBGM = pID;

		// 再生しない
		if (!m_bPlayBGM)
		{
			return;
		}

		// GetSound both finds the entry and starts its load; entries of other types never play on
		// slot 0.
		SoundData data = GetSound(pID);
		if (data == null)
		{
			return;
		}

		if (data.eType != eSoundType.BGM)
		{
			return;
		}

		if (m_pAudioSources[0] == null)
		{
			m_pAudioSources[0] = gameObject.AddComponent<AudioSource>();
		}

		// A loaded clip restarts slot 0 at once; otherwise the entry is parked until
		// SoundLoadCallback receives the clip.
		if (data.pClip != null)
		{
			m_pAudioSources[0].Stop();
			m_pAudioSources[0].loop = true;
			m_pAudioSources[0].clip = data.pClip;
			m_pAudioSources[0].Play();
			m_pAudioSources[0].volume = m_fBGMVolume;
		}
		else
		{
			// add clip
			m_pAudioSounds[0] = data;
		}
	}

	/// <summary>
	/// Play sound effect
	/// </summary>
	/// <param name="pID"> Sound Effect ID</param>
	/// <returns>used audio source</returns>
	public AudioSource PlayEffect(string pID, bool bLoop = false )
	{
		if( m_bPlayEffect == false )
		{
			return null;
		}

		if ( pID == null || pID == string.Empty)
		{
			return null;
		}

		SoundData data = GetSound(pID);
		// An entry whose load GetSound could not start yet, because the model or bundle was
		// missing, has neither clip nor m_bLoad and is rejected.
		if (data == null || (data.pClip == null && data.m_bLoad == false))
		{
			return null;
		}

		if (data.eType == eSoundType.BGM)
		{
			return null;
		}

		int i = 0;
		// 同一のIDでファイルを読み込んだのなら許す
		bool bFrameDiff = false;
		// Per-frame duplicate cap. With SOUNDMAXDUPLICATECOUNT at 2, the first play of an ID in a
		// frame adds it with count 1. The second finds 2 > 1 and raises the count to 2, and the
		// third fails 2 > 2 and returns null.
		for (i = 0; i < m_PlayFrameSoundLists.Count; i++)
		{
			if (m_PlayFrameSoundLists[i] == pID)
			{
				// 同一フレーム内で何度も読み込む音は最低限に
				if (SOUNDMAXDUPLICATECOUNT > m_PlayFrameSoundCountLists[i])
				{
					bFrameDiff = true;
					m_PlayFrameSoundCountLists[i]++;
					break;
				}
				else
				{
					return null;
				}
			}
		}

		if (!bFrameDiff)
		{
			m_PlayFrameSoundLists.Add(pID);
			m_PlayFrameSoundCountLists.Add(1);
		}

		// A slot is free if it is not playing and is not parked with a clip still loading; its
		// AudioSource is created on first use.
		for (i = 1; i < MAX_SOUND; i++)
		{
			//既に使われているかどうか
			if (m_pAudioSources[i] != null && m_pAudioSources[i].isPlaying)
			{
				continue;
			}

			if (m_pAudioSounds[i] != null && m_pAudioSounds[i].pClip == null)
			{
				continue;
			}
			// find empty
			if (m_pAudioSources[i] == null)
			{
				m_pAudioSources[i] = gameObject.AddComponent<AudioSource>();
			}

			if (data.pClip != null)
			{
				//音楽の再生
				m_pAudioSources[i].loop = bLoop;
				m_pAudioSources[i].clip = data.pClip;
				m_pAudioSources[i].Play();
				m_pAudioSources[i].volume = m_fEffectVolume;
			}
			else
			{
				// 未読み込み
				m_pAudioSources[i].loop = bLoop;
				// Parking reserves the slot, but the returned source stays silent until
				// SoundLoadCallback plays it.
				m_pAudioSounds[i] = data;
			}

			m_pPlaySoundIds[i] = data.strID;

			// The caller can pass this source to StopEffect(AudioSource). Reaching the final null
			// means all 31 effect slots are busy.
			return m_pAudioSources[i];
		}

		return null;
	}


	/// <summary>
	/// Stop the current music
	///	 Loop Only 
	/// </summary>
	/// <returns>none</returns>
	public void StopBGM()
	{
		// Clearing m_CurrentBGM stops Update from restarting it; with no slot 0 source yet,
		// nothing is cleared.
		if (m_pAudioSources[0] == null)
		{
			return;
		}
		m_pAudioSources[0].Stop();
		m_pAudioSounds[0] = null;
		m_CurrentBGM = string.Empty;
	}

	public void SetBgmMute(bool bMute)
	{
		if (m_pAudioSources[0] != null && m_pAudioSources[0].isPlaying)
		{
			if (bMute)
			{
				// Muting only lowers the volume, and only while BGM is playing; unmuting restores
				// m_fBGMVolume.
				m_pAudioSources[0].volume = 0.01f;
			}
			else
			{
				m_pAudioSources[0].volume = m_fBGMVolume;
			}
		}
	}


	/// <summary>
	/// Stop the current music
	/// </summary>
	/// <returns>none</returns>
	public void StopEffect( string strID )
	{
		if (string.IsNullOrEmpty(strID))
		{
			return;
		}

		int i = 1;
		for (i = 1; i < MAX_SOUND; i++)
		{
			// Only playing slots match, so an effect parked while loading is not stopped; stored
			// IDs are compared with the lowercased argument.
			if (m_pAudioSources[i] == null || !m_pAudioSources[i].isPlaying || string.IsNullOrEmpty(m_pPlaySoundIds[i]))
			{
				continue;
			}

			if (m_pPlaySoundIds[i] == strID.ToLower())
			{
				// The sound is stopped and its channel is freed.
				m_pAudioSources[i].Stop();
				m_pAudioSources[i].clip = null;
				m_pAudioSounds[i] = null;
			}
		}
	}

	/// <summary>
	/// Stop the current music
	/// </summary>
	/// <returns>none</returns>
	public void StopEffect(AudioSource pSource)
	{
		if (pSource == null)
		{
			return;
		}

		// search audio
		int i = 1;
		for (i = 1; i < MAX_SOUND; i++)
		{
			// Only the first slot holding this source is handled, and its bookkeeping is cleared
			// even if it has already finished.
			if (m_pAudioSources[i] == null || m_pAudioSources[i] != pSource)
			{
				continue;
			}

			if (m_pAudioSources[i].isPlaying)
			{
				m_pAudioSources[i].Stop();
				m_pAudioSources[i].clip = null;
			}

			m_pAudioSounds[i] = null;
			return;
		}
	}

	/// <summary>
	/// エフェクト音を全て止める
	/// </summary>
	public void StopAllEffect()
	{
		int i = 1;
		for (i = 1; i < MAX_SOUND; i++)
		{
			if (m_pAudioSources[i] != null && m_pAudioSources[i].isPlaying)
			{
				m_pAudioSources[i].Stop();
				m_pAudioSources[i].clip = null;
			}

			m_pAudioSounds[i] = null;
		}
	}

	/// <summary>
	/// BGM使用状態取得
	/// </summary>
	public bool IsBgmEnable()
	{
		return m_bPlayBGM;
	}

	/// <summary>
	/// BGM再生中かどうか
	/// </summary>
	/// <returns></returns>
	public bool IsPlayBgm()
	{
		if (m_pAudioSources[0] == null)
		{
			return false;
		}
		return m_pAudioSources[0].isPlaying;
	}


	/// <summary>
	/// BGM使用状態設定
	/// </summary>
	public void SetBGMEnalbe(bool bEnable)
	{
		// The flag is raised before PlayBGM because PlayBGM returns early while BGM is disabled.
		// Disabling goes through StopBGM, which clears the remembered ID when slot 0 exists, so a
		// later enable has nothing to resume.
		if (bEnable == false)
		{
			StopBGM();
		}
		else if( m_bPlayBGM == false && m_CurrentBGM != null && m_CurrentBGM != string.Empty)
		{
			m_bPlayBGM = true;
			PlayBGM(m_CurrentBGM);
		}

		m_bPlayBGM = bEnable;
	}

	/// <summary>
	/// 効果音使用状態取得
	/// </summary>
	public bool IsEffectEnable()
	{
		return m_bPlayEffect;
	}

	/// <summary>
	/// 効果音使用状態設定
	/// </summary>
	public void SetEffectEnalbe(bool bEnable)
	{
		if (bEnable == false)
		{
			StopAllEffect();
		}
		m_bPlayEffect = bEnable;
	}


	/// <summary>
	/// SoundData一覧
	/// </summary>
	public void LoadSoundList(string txt)
	{
		if (string.IsNullOrEmpty(txt))
		{
			return;
		}

		// Token-stream parse that expects each entry's keys in the order ID, PATH, TYPE, since the
		// locals reset on every pass. For {"ID":"Se01","PATH":"se/se01","TYPE":"BGM"}, the ID
		// branch stores "se01" and reads ahead to the PATH name. The PATH branch then stores the
		// path and reads the TYPE name, and the entry registers as BGM.
		JsonReader reader = new JsonReader(txt);

		while( reader.Read() )
		{
			string strID = string.Empty;
			string strPath = string.Empty;
			eSoundType eType = eSoundType.SE;

			// ID
			if (reader.Token.ToString() == "PropertyName" && reader.Value.ToString() == "ID")
			{
				if( reader.Read() == false )
				{
					break;
				}

				if( reader.Token.ToString() == "String" )
				{
					strID = reader.Value.ToString().ToLower();
				}

				if (reader.Read() == false)
				{
					break;
				}
			}

			// PATH
			if (reader.Token.ToString() == "PropertyName" && reader.Value.ToString() == "PATH")
			{
				if (reader.Read() == false)
				{
					break;
				}

				if (reader.Token.ToString() == "String")
				{
					strPath = reader.Value.ToString();
				}

				// TYPE
				if( reader.Read() && reader.Token.ToString() == "PropertyName" && reader.Value.ToString() == "TYPE")
				{
					if ( reader.Read() == false )
					{
						break;
					}

					if ( reader.Token.ToString() == "String" )
					{
						if (reader.Value.ToString() == "BGM")
						{
							eType = eSoundType.BGM;
						}
						else if (reader.Value.ToString() == "NPC")
						{
							eType = eSoundType.NPC;
						}
						else if (reader.Value.ToString() == "CV")
						{
							eType = eSoundType.CV;
						}
						else if (reader.Value.ToString() == "ADD")
						{
							eType = eSoundType.ADD;
						}
					}
				}
			}

			// ロード登録
			if ( strID != string.Empty && strPath != string.Empty )
			{
				LoadSound(strID, strPath, eType);
			}
		}

		reader.Close();
	}

	/// <summary>
	/// 読み込みフラグを全て倒す
	/// </summary>
	public void SetLoadFlagAllDisable()
	{
		// Clear every flag, let later GetSound calls mark what is used, then call
		// ReleaseSoundNoneUse. Emptying the wait list means CV bundles arriving later start none
		// of the earlier requests.
		foreach (SoundData data in m_AudioDic.Values)
		{
			if (data == null)
			{
				continue;
			}
			data.m_bLoad = false;
		}

		// 停止する
		m_pWaitCVList.Clear();
	}


	/// <summary>
	/// 不要状態にある音源を削除する
	/// </summary>
	public void ReleaseSoundNoneUse()
	{
		foreach (SoundData data in m_AudioDic.Values)
		{
			if (data == null)
			{
				continue;
			}

			// Drops clips not requested since the flags were cleared and releases them under the
			// key "sound/" plus the file name.
			if (data.pClip != null && data.m_bLoad == false)
			{
				data.pClip = null;
				data.m_bLoad = false;

				// AssetManagerから解除
				AssetManager.Instance().RemoveData("sound/"+data.strFile);
			}
		}

		// 使われていない音をクリアする
		int i = 0;
		// Every idle effect slot is cleared, including entries parked while loading, so those
		// plays never start.
		for (i = 1; i < MAX_SOUND; i++)
		{
			if (m_pAudioSources[i] != null && m_pAudioSources[i].isPlaying)
			{
				continue;
			}
			//使われていない音は消し切る
			m_pAudioSounds[i] = null;
		}
	}

	/// <summary>
	/// BGMの音量設定
	/// </summary>
	/// <param name="fVolume">音量</param>
	/// <returns>なし</returns>
	public void SetBGMVolume(float fVolume)
	{
		m_fBGMVolume = fVolume;

		// Clamped to 0..1, so 1.5 becomes 1.0 and -0.2 becomes 0.0.
		if (m_fBGMVolume < 0.0f)
		{
			m_fBGMVolume = 0.0f;
		}
		else if (m_fBGMVolume > 1.0f)
		{
			m_fBGMVolume = 1.0f;
		}

		if (m_pAudioSources == null)
		{
			return;
		}

		if (m_pAudioSources[0] != null)
		{
			m_pAudioSources[0].volume = m_fBGMVolume;
		}
	}

	/// <summary>
	/// エフェクトの音量設定
	/// </summary>
	/// <param name="fVolume">音量</param>
	/// <returns>なし</returns>
	public void SetEffectVolume(float fVolume)
	{
		m_fEffectVolume = fVolume;

		if (m_fEffectVolume < 0.0f)
		{
			m_fEffectVolume = 0.0f;
		}
		else if (m_fEffectVolume > 1.0f)
		{
			m_fEffectVolume = 1.0f;
		}

		if (m_pAudioSources == null)
		{
			return;
		}

		int i = 1;
		for (i = 1; i < MAX_SOUND; i++)
		{
			if (m_pAudioSources[i] != null)
			{
				m_pAudioSources[i].volume = m_fEffectVolume;
			}
		}
	}

	/// <summary>
	/// SEを読み込み開始
	/// </summary>
	public void LoadEffectSound()
	{
		// With asset bundles, SE entries cannot load until this bundle arrives; until then,
		// GetSound returns them unmarked and PlayEffect rejects them.
		AssetManager.Instance().Add("SE", "sound/effect", SeLoadCallback, 0,
			AssetManager.eLoadType.eAssetOnly, false);
	}

	public void SeLoadCallback(UnityEngine.Object pObj, string pID, string pFilename, int iValue)
	{
		if (pObj == null)
		{
			return;
		}
		m_pSoundEffectBundle = pObj as AssetBundle;
	}

	public void RemoveCommentSound()
	{
		// After the comment bundle is dropped, the sweep also releases any clip whose m_bLoad flag
		// is false.
		AssetManager.Instance().RemoveData("cv/comment");
		m_pSoundCommentBundle = null;
		ReleaseSoundNoneUse();
	}

	public void LoadCommentSound()
	{
		// The bundle path uses the same local CV suffix that GetSound appends for ADD entries
		// loaded from Resources.
		AssetManager.Instance().Add("CVCOMMENT", 
			"cv/comment" + DataManager.Instance().GetLocalCVPath(), CommentLoadCallback, 0,
			AssetManager.eLoadType.eAssetOnly, false);
	}

	public void CommentLoadCallback(UnityEngine.Object pObj, string pID, string pFilename, int iValue)
	{
		if (pObj == null)
		{
			return;
		}
		m_pSoundCommentBundle = pObj as AssetBundle;
	}
}
