/*
 * Downloads game data updates and applies them. A persistent MonoBehaviour runs a patch state
 * machine that moves forward through NextStep, the DownLoadFile coroutine and per-frame polling in
 * Update. It reads a local connection config and a local version list, asks the login server for
 * the server version list and compares the two lists by path and version. After the player
 * confirms, it downloads each differing file from the CDN into the persistent data folder and
 * rewrites the local version list after every file. A zip stage can first fetch archives, unpack
 * them on a worker thread and fetch a base version list before the per-file stage. m_eNowPatchStep
 * and m_eDownState are shared by the coroutine, the worker thread, the server callback and Update;
 * after patching ends, Update drives data-table reading and staged asset loading and reports
 * progress to the title UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class FilePatchManager : MonoBehaviour
{
    static FilePatchManager m_Instance = null;

    public static FilePatchManager Instance()
    {
        return m_Instance;
    }

    const int CHECKRETRYGETFILECOUNT = 10;
    /// <summary>
    /// Starting value of the delay between a successful unzip and deleting the archive. UnZipFile
    /// overwrites it with 0.5 once decompression returns.
    /// </summary>
    const float RETRYPATCHSTARTTIME = 1.0f;

    int m_iCreateCount = 0;
    /// <summary>
    /// Download failures allowed before the failure popup. With the strict greater-than check in
    /// Update, 11 consecutive retries happen and the 12th failure opens the popup.
    /// </summary>
    protected const int FAILED_MAX = 10;

    /// <summary>
    /// Slot indices into m_PatchStrs for the raw texts of each version list and the connection
    /// config. eCount sizes the array and also means "no slot" in DownLoadFile.
    /// </summary>
    public enum ePatchListStr
    {
        eClient_ZIPV,
        eServer_ZIPV,
        eClient_V,
        eServerV,
        eClientConfig,

        eCount
    };

    int m_iPatchFileCount = 0;
    int m_iNowPathFileCount = 0;

    /// <summary>
    /// Raw downloaded texts, indexed by ePatchListStr. A slot stays unset when its download fails,
    /// and ReadPatchList then treats that list as empty.
    /// </summary>
    public string[] m_PatchStrs = new string[(int)ePatchListStr.eCount];

    // 다운로드 되는 파일들.
    protected Dictionary<string, PatchFileInfo> m_ServerPatchList = new Dictionary<string, PatchFileInfo>();
    /// <summary>
    /// Both dictionaries are keyed by file path. AddPatchInfo updates entries in place, so the same
    /// PatchFileInfo objects are shared with the need and complete lists.
    /// </summary>
    protected Dictionary<string, PatchFileInfo> m_ClientPatchList = new Dictionary<string, PatchFileInfo>();
    /// <summary>
    /// Server entries whose path is missing from the client list or whose version differs.
    /// m_iNowPatchCount indexes the file currently being downloaded.
    /// </summary>
    protected List<PatchFileInfo> m_pNeedPatchs = new List<PatchFileInfo>();

    int m_unzipfileCount = 0;
    int m_unzipResult = 0;
    /// <summary>
    /// One-element arrays handed to the unzip call on the worker thread. Update reads element 0 as
    /// the count of files unpacked so far.
    /// </summary>
    int[] m_unzipprogress = new int[1];
    float m_fResultWaittime = RETRYPATCHSTARTTIME;

    int[] m_unzipprogress2 = new int[1];

    protected string m_PatchFolder;
    protected string m_PatchFile;
    protected bool   m_bUnZipProcess = false;

    protected bool m_bRetryPatch = false;

    /// <summary>
    /// Server entries whose version already matches the client. ReqFilePatchFunc writes them into
    /// the saved version list before the first download.
    /// </summary>
    protected List<PatchFileInfo> m_pCompletePatchs = new List<PatchFileInfo>();

    int m_iPatchPercent = 0;

    string m_NowPatchString = string.Empty;
    string m_TotalPatchString = string.Empty;

    /// <summary>
    /// The request in flight. Update clears this field when it times out a stalled download, and
    /// the coroutine checks it for null so it does not override that outcome.
    /// </summary>
    protected WWW m_FilePatchWWW = null;
    protected string m_PatchFileName;

    protected eFileDownLoadState m_eDownState = eFileDownLoadState.READY;
    protected byte[] m_DownBytes;

    /// <summary>
    /// Time of the last observed progress change. Update fails the download if progress stays flat
    /// for m_fFileDownWaitTime seconds.
    /// </summary>
    protected float m_fBeginDonwTime = 0.0f;
    protected float m_fBeginDownProgress = 0.0f;

    protected int m_iNowPatchCount = 0;
    /// <summary>
    /// Set when any file needs patching. If it stays false, EndFilePatch tells DataManager to
    /// disregard game text.
    /// </summary>
    protected bool m_bChangeGameTextFile = false;

    // Patch 상황.
	void Awake()
	{
	    if( m_iCreateCount == 0 )
        {
            DontDestroyOnLoad(this.gameObject);

            // Publishes this object through Instance(); DontDestroyOnLoad above keeps it alive
            // across scene loads.
            m_Instance = this;

            m_NowPatchString = string.Empty;
            m_TotalPatchString = string.Empty;
        }
        else
        {
            Destroy(this.gameObject);
        }

        m_iCreateCount++;
    }

    // Use this for initialization
    void Start()
    {
        
    }

    public ePatchStep m_eNowPatchStep;

    public int m_iError = 0;
    protected int m_iLoadAssetFiles = 0;

    protected int m_iDownLoadFileDelay = 0;

	// Update is called once per frame
	void Update ()
    {
        // STEP 1
        // 자기 파일 버전을 읽는다.

        // STEP 2
        // 서버로부터 서버에 있는 인증서버 주소, 게임서버 주소를 가져오고, 자기 파일들의 버전 리스트를 가져온다.

        // STEP 3
        // 버전이 다른 파일들을 리스트업해서, 유니티에서 다운로드한다.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor ||
            LineManager.Instance().m_bIsInit)
        {

        }
        else
        {
            return;
        }

        TitleUI ltitleUI = UIManager.Instance().GetUI("TitleUI") as TitleUI;

        // After patching, each frame reads the next data table. The percentage comes from tables
        // read out of DS_Max; for example, 30 of 60 gives 50.
        if (m_eNowPatchStep == ePatchStep.ePatchEnd)
        {
            if (m_iError == 0 && DataManager.Instance() != null && DataManager.Instance().IsLoadClear() != true)
            {
                bool bLoadClear = true;

                m_iPatchPercent = (int)((DataManager.Instance().m_iNowReadDSFile / (float)DataManager.DSFiles.DS_Max) * 100.0f);

                if (DataManager.bLoadAssetBundle && m_iPatchPercent > 10)
                {
                    // Asset bundle steps begin only above 10 percent. While AssetManager is still
                    // loading, no further table is read that frame, so table reading waits for
                    // asset loads.
                    LoadAssets();
                    if (!AssetManager.Instance().IsLoadComplete())
                    {
                        bLoadClear = false;
                    }
                }

                if (bLoadClear)
                {
                    DataManager.Instance().UpdateReadDSFile();
                }
            }

            // Forced back to READY every frame in the end state, so none of the download branches
            // below run again.
            m_eDownState = eFileDownLoadState.READY;
        }

        if (m_eDownState == eFileDownLoadState.DOWNSUCCESS)
        {
            // NextStep sets the delay to 2. The first DOWNSUCCESS frame lowers it to 1 and
            // returns, and the second lowers it to 0 and handles the result, so a success is acted
            // on one frame after it is seen.
            if (m_iDownLoadFileDelay > 0)
            {
                m_iDownLoadFileDelay--;
            }

            if (m_iDownLoadFileDelay > 0)
            {
                return;
            }

            // The read steps only advance here; DownLoadFile has already stored their texts in
            // m_PatchStrs. The connection config is parsed before moving on.
            if ( m_eNowPatchStep == ePatchStep.eReadClientConnectConfig )
            {
                DataManager.Instance().ReadClientConnectionInfo(m_PatchStrs[(int)ePatchListStr.eClientConfig]);
                NextStep();
            }
            else if( m_eNowPatchStep == ePatchStep.eReadClientFileVersion)
            {
                NextStep();
			}
            else if( m_eNowPatchStep == ePatchStep.eReadClientZipVersion )
            {
				NextStep();
            }
            else if( m_eNowPatchStep == ePatchStep.eReadServerZipVersion )
            {
				NextStep();
            }
            else if (m_eNowPatchStep == ePatchStep.eDownLoadClientFile)
            {
                NextStep();
            }
            else if (m_eNowPatchStep == ePatchStep.eFilePatch || m_eNowPatchStep == ePatchStep.eZipFilePatch)
            {
                // Writes the downloaded bytes under the persistent data path. Plain files advance
                // at once; zip files start unpacking and hold in READY until the worker thread
                // reports back.
                if (WritePatchFile(m_pNeedPatchs[m_iNowPatchCount].strPath))
                {
                    if (m_eNowPatchStep == ePatchStep.eFilePatch)
                    {
                        NextFileDownProcess();
                    }
                    else
                    {
                        m_bUnZipProcess = true;
                        // READY with m_bUnZipProcess set routes the following frames to the
                        // unzip-progress branch below.
                        m_eDownState = eFileDownLoadState.READY;
                        m_PatchFolder = Application.persistentDataPath;
                        m_PatchFile = m_pNeedPatchs[m_iNowPatchCount].strPath;
                        m_unzipResult = 0;

                        // Decompression runs off the main thread. It hands back its result through
                        // m_unzipResult, the progress arrays and, on failure, m_eDownState.
                        System.Threading.Thread unzipThread = new System.Threading.Thread(UnZipFile);
                        unzipThread.Start();
                    }
                }
                else
                {
                    m_eDownState = eFileDownLoadState.DOWNFAIL;
                }
            }
        }
        else if (m_eDownState == eFileDownLoadState.PROGRESS)
        {
            if (m_FilePatchWWW != null)
            {
                // True when the request has no error so far.
                bool m_bWWWerror = string.IsNullOrEmpty(m_FilePatchWWW.error);

                if (m_FilePatchWWW != null)
                {
                    m_iPatchPercent = (int)(m_FilePatchWWW.progress * 100.0f);
                }

                // Any change in progress restarts the stall timer.
                if (m_bWWWerror && m_fBeginDownProgress != m_FilePatchWWW.progress)
                {
                    m_fBeginDonwTime = Time.realtimeSinceStartup;
                    m_fBeginDownProgress = m_FilePatchWWW.progress;
                }

                // Fails the download when an error appears or no progress has been seen for
                // m_fFileDownWaitTime seconds (5 by default). Disposing and nulling the request
                // here keeps the coroutine from setting its own state afterwards.
                if( !m_bWWWerror || (m_fBeginDonwTime + m_fFileDownWaitTime) < Time.realtimeSinceStartup )
                {
					if (!string.IsNullOrEmpty( m_FilePatchWWW.error ) )
					{
						print( m_FilePatchWWW.error );
					}

                    try {
                        m_FilePatchWWW.Dispose();
                    } catch { }
					
					m_FilePatchWWW = null;

                    m_eDownState = eFileDownLoadState.DOWNFAIL;
                }

                if (m_eNowPatchStep == ePatchStep.eFilePatch || m_eNowPatchStep == ePatchStep.eZipFilePatch)
                {
                    if (m_pNeedPatchs != null && m_pNeedPatchs.Count > m_iNowPatchCount && m_iNowPatchCount >= 0 && m_pNeedPatchs[m_iNowPatchCount] != null)
                    {
                        string comment = DataManager.Instance().GetGameText("DownLoading");
                        if (comment == null)
                            comment = "Downloading file...({0}%)";

                        // Bytes shown as done are the finished files plus the current file's
                        // share. For example, with 1 MB done, a 2 MB file at 50% and 3 MB in
                        // total, this gives 2 MB, the text "2.0MB / 3.0MB ", and an integer
                        // percent of 2097152*100/3145728 = 66.
                        long lNowSize = m_lNowPatchSize;
                        float fPer = (float)(m_iPatchPercent * 0.01f);
                        lNowSize += (long)(m_pNeedPatchs[m_iNowPatchCount].lSize * fPer);

                        // Totals of 1 MB or more are shown in MB, smaller ones in KB.
                        if (m_lTotalPatchSize >= (1024 * 1024))
                        {
                            m_TotalPatchString = string.Format("{0:F1}MB / {1:F1}MB ", lNowSize / 1024.0 / 1024.0, m_lTotalPatchSize / 1024.0 / 1024.0);
                        }
                        else
                        {
                            m_TotalPatchString = string.Format("{0:F1}KB / {1:F1}KB ", lNowSize / 1024.0, m_lTotalPatchSize / 1024.0);
                        }

                        m_NowPatchString = m_TotalPatchString + string.Format(comment, (m_lTotalPatchSize > 0 ? (lNowSize * 100) / m_lTotalPatchSize : 0));
                    }
                }
            }
        }
        else if (m_eDownState == eFileDownLoadState.DOWNFAIL)
        {
            // A missing or failed local read is not an error: the step advances with that slot
            // left as it was, and the list is treated as absent.
            if (m_eNowPatchStep == ePatchStep.eReadClientConnectConfig ||
                m_eNowPatchStep == ePatchStep.eReadClientFileVersion ||
                m_eNowPatchStep == ePatchStep.eReadClientZipVersion ||
                m_eNowPatchStep == ePatchStep.eReadServerZipVersion)
            {
                NextStep();
            }
            else if (m_eNowPatchStep == ePatchStep.eDownLoadClientFile)
            {
                // The base version list is retried on every failure, with no limit.
                StartCoroutine(DownLoadFile(GetFileServerPath("zip/oriversion.json")));
            }
            else if (m_eNowPatchStep == ePatchStep.eFilePatch || m_eNowPatchStep == ePatchStep.eZipFilePatch)
            {
                if (string.IsNullOrEmpty(m_PatchFileName) == false)
                {
                    print("File Patch Fail: " + m_PatchFileName);
                }

                // m_iNowPatchCount is unchanged, so NextStep downloads the same file again. The
                // failure counter is shared by all files and resets only when the popup opens.
                m_eDownState = eFileDownLoadState.READY;
                if (m_iFailedCount > FAILED_MAX)
                {
                    m_iFailedCount = 0;
                    // Choosing OK in the popup calls ReqFilePatchFail, which retries through
                    // NextStep; otherwise the app quits on mobile.
                    UIManager.Instance().OpenPopup(ReqFilePatchFail, null, DataManager.Instance().GetGameText("AppUpdate_Filedown_Fail"), ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
                }
                else
                {
                    m_iFailedCount++;
                    NextStep();
                }
            }
        }
        else if (m_eDownState == eFileDownLoadState.READY)
        {
            if (m_eNowPatchStep == ePatchStep.eZipFilePatch && m_bUnZipProcess)
            {
                string comment = DataManager.Instance().GetGameText("Decompressing");
                if (comment == null)
                    comment = "Decompressing file...({0}%)";

                long lNowSize = m_lNowPatchSize;
                // While unpacking, the current archive counts as fully downloaded in the size
                // text.
                float fPer = (float)1.0f;
                lNowSize += (long)(m_pNeedPatchs[m_iNowPatchCount].lSize * fPer);

                m_NowPatchString = m_TotalPatchString + string.Format(comment, (m_lTotalPatchSize > 0 ? (lNowSize * 100) / m_lTotalPatchSize : 0));
                
                if (m_unzipResult == 1)
                {
                    m_iPatchPercent = 100;
                    // After a successful unzip, the wait time counts down by frame time before the
                    // archive is deleted and the next file starts.
                    if(m_fResultWaittime > 0.0f)
                        m_fResultWaittime -= Time.deltaTime;

                    if(m_fResultWaittime <= 0.0f)
                    {
                        FileInfo filedeleteinfo = null;
                        filedeleteinfo = new FileInfo(m_PatchFolder + "/" + m_PatchFile);
                        if (filedeleteinfo.Exists)
                        {
                            filedeleteinfo.Delete();
                        }
                        m_bUnZipProcess = false;
                        NextFileDownProcess();
                    }
                }
                else
                {
                    // Progress is files unpacked out of the entry count from getFileInfo; for
                    // example, 30 of 120 gives 25.
                    m_iPatchPercent = (int)(((float)m_unzipprogress[0] / (float)m_unzipfileCount) * 100.0f);
                }
            }
        }

        // All state handling above still runs when the title UI is absent; only the display update
        // is skipped.
        if (ltitleUI == null)
        {
            return;
        }

        if( m_eNowPatchStep == ePatchStep.eFilePatch || m_eNowPatchStep == ePatchStep.eZipFilePatch || m_eNowPatchStep == ePatchStep.ePatchEnd )
        {
            ltitleUI.SetPercent(m_iPatchPercent, m_eNowPatchStep);
        }
        ltitleUI.SetTextLabel(m_NowPatchString);
	}

    void LoadAssets()
    {
        // Each 10 percent of table reading unlocks one asset step, and m_iLoadAssetFiles remembers
        // how many have run. For example, going from 0 to 35 percent runs cases 0–2, and a later
        // 52 percent runs cases 3–4; at 100 percent all ten have run once.
        int iStep = m_iPatchPercent / 10;
        for(int i=m_iLoadAssetFiles; i<iStep; i++)
        {
            switch (i)
            {
                case 0:
                  EffectManager.Instance().MakeFirstEffect();
                  break;
                case 1:
                  UIManager.Instance().MakeFirstEffect();
                  break;
                case 2:
                    UIManager.Instance().LoadTexBundle("charitem");
                    break;
                case 3:
                    UIManager.Instance().LoadTexBundle("equip");
                    break;
                case 4:
                    UIManager.Instance().LoadTexBundle("item");
                    break;
                case 5:
                    UIManager.Instance().LoadTexBundle("itemetc");
                    break;
                case 6:
                    UIManager.Instance().LoadTexBundle("skill");
                    break;
                case 7:
                    UIManager.Instance().LoadTexBundle("unit");
                    break;
                case 8:
                    SoundManager.Instance().LoadEffectSound();
                    break;
                case 9:
                    SoundManager.Instance().LoadCommentSound();
                    break;
            }
        }

        m_iLoadAssetFiles = iStep;
    }

    /// <summary>
    /// Builds the client and server lists for the given stage and splits server entries into
    /// complete and needed by comparing versions per path. Steps other than file or zip patch
    /// return without any change. Paths present only in the client list are ignored.
    /// </summary>
    public void ProcCheckUpdate(ePatchStep eStep )
    {
        m_eDownState = eFileDownLoadState.READY;

        if (eStep == ePatchStep.eFilePatch)
        {
            // 파일들 적용.
            ReadPatchList(false, m_PatchStrs[(int)ePatchListStr.eClient_V]);
            // The client list is read first so the server entries can be checked against it. Both
            // calls add to the existing dictionaries instead of replacing them.
            ReadPatchList(true, m_PatchStrs[(int)ePatchListStr.eServerV]);
        }
        else if( eStep == ePatchStep.eZipFilePatch )
        {
            ReadPatchList(false, m_PatchStrs[(int)ePatchListStr.eClient_ZIPV]);
            ReadPatchList(true, m_PatchStrs[(int)ePatchListStr.eServer_ZIPV]);
        }
        else
        {
            return;
        }
        
        m_eNowPatchStep = eStep;
        
        foreach (PatchFileInfo pInfo in m_ServerPatchList.Values)
        {
            PatchFileInfo pClientPathFileInfo = null;
            if (m_ClientPatchList.TryGetValue(pInfo.strPath, out pClientPathFileInfo))
            {
                if (pClientPathFileInfo.lVersion == pInfo.lVersion)
                {
                    m_pCompletePatchs.Add(pInfo);
                }
                else
                {
                    m_pNeedPatchs.Add(pInfo);
                    m_bChangeGameTextFile = true;
                }
            }
            else
            {
                m_pNeedPatchs.Add(pInfo);
                m_bChangeGameTextFile = true;
            }
        }

        // When files differ, the player is asked to confirm, and ReqFilePatchFunc starts the
        // downloads; the total byte count used for progress is summed here.
        if (m_pNeedPatchs.Count > 0)
        {
            if (GetFilePatchProc())
            {
                UIManager.Instance().OpenPopup(ReqFilePatchFunc, OnFilePatchUI, DataManager.Instance().GetGameText("ReqDataUpdate"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0, string.Empty);

                // 다운 받을 파일 충량 구하기.
                int i = 0;
                for (i = 0; i < m_pNeedPatchs.Count; i++)
                {
                    m_lTotalPatchSize += m_pNeedPatchs[i].lSize;
                }
            }
            else
            {
                // Do not use Patch.
                EndFilePatch();
            }
        }
        else
        {
            if (eStep == ePatchStep.eFilePatch)
            {
                EndFilePatch();
            }
            else
            {
                // With no archives to fetch, the zip stage goes straight to downloading the base
                // version list and then runs the per-file stage.
                ClearPatchList();
                m_eNowPatchStep = ePatchStep.eDownLoadClientFile;
                StartCoroutine(DownLoadFile(GetFileServerPath("zip/oriversion.json")));
            }
        }
    }

	public void OnFilePatchUI( UIBase pUI, int iSel )
	{
		PopupUI popupUI = (PopupUI)pUI;
		if( popupUI == null )
		{
			return;
		}
		popupUI.SetFilePatch();
	}
	
    public void ApplicationQuit()
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            LogManager.Pause();
            Application.Quit();
        }
    }

    public void ReqFilePatchFunc(bool bOK)
    {
        if (bOK)
        {
            // Complete entries go into the accumulated version text in memory only (bSave false).
            // The first per-file save then writes them out together with the first patched file.
            m_iNowPathFileCount = m_pCompletePatchs.Count;
            SaveClientFile(m_pCompletePatchs, 0, m_pCompletePatchs.Count, false);
            LogManager.SeqEvent("INFLOW_SEQUENTIAL", "CDN_DOWNLOAD_S", true);        // CDN 다운로드 시작
            m_iNowPatchCount = 0;
            // The step is already eFilePatch or eZipFilePatch here, so NextStep starts downloading
            // m_pNeedPatchs[0].
            NextStep();
        }
        else
        {
            ApplicationQuit();
        }

    }

    /// <summary>
    /// Final transition: the end state hands control in Update over to data-table reading, and the
    /// needed list is cleared.
    /// </summary>
    public void EndFilePatch()
    {
        m_bRetryPatch = false;

        m_iPatchPercent = 0;
        m_NowPatchString = DataManager.Instance().GetGameText("LoadConfig");

        if (m_bChangeGameTextFile == false)
        {
            DataManager.Instance().DisregardGameText();
        }

        m_eNowPatchStep = ePatchStep.ePatchEnd;
        m_pNeedPatchs.Clear();
    }

    public void ReqFilePatchFail(bool bOK)
    {
        if (bOK)
        {
            NextStep();
        }
        else
        {
            ApplicationQuit();
        }
    }

    // 파일 리스트를 읽는
    void ReadPatchList(bool bServerList, string strText)
    {
        if (string.IsNullOrEmpty(strText))
        {
            return;
        }

        JCJson pJson = new JCJson();
        string[] strList = strText.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

        for(int i=0; i<strList.Length; i++)
        {
            if( string.IsNullOrEmpty(strList[i]) )
            {
                continue;
            }

            pJson.Parse(strList[i]);

            if (string.IsNullOrEmpty(pJson.Find("A")) == false || string.IsNullOrEmpty(pJson.Find("I")) == false)
            {
                continue;
            }

            string strPath = pJson.Find("P");
            string strVersion = pJson.Find("V");
            string strSize = pJson.Find("S");

            if (!string.IsNullOrEmpty(strPath) && !string.IsNullOrEmpty(strVersion) && strPath != "version")
            {
                long lVersion = 0;
                long lSize = 0;

                // A size that does not parse counts as 0, which only affects the progress totals.
                // A version that does not parse drops the line.
                if (!long.TryParse(strSize, out lSize))
                    lSize = 0;

                if (long.TryParse(strVersion, out lVersion))
                {
                    // For the client list, the entry for DataManager's text data file takes
                    // DataManager's header value as its version, so the comparison uses that
                    // header and not the listed number.
                    if (!bServerList && strPath == DataManager.Instance().m_TextDSFileName && lVersion != DataManager.Instance().m_TextDSHeader)
                    {
                        lVersion = DataManager.Instance().m_TextDSHeader;
                    }

                    AddPatchInfo(bServerList, lVersion, strPath, lSize);
                }
            }
        }
    }

	
	/// <summary>
	/// Returns the entry for pPath in the chosen dictionary, updating version and size when it
	/// already exists. When a path appears twice in a list, the last line's values win.
	/// </summary>
	PatchFileInfo AddPatchInfo( bool bServerList, long lVersion, string pPath, long lSize )
	{
        PatchFileInfo pPatchInfo = null;

		if( bServerList )
		{
			if( m_ServerPatchList.TryGetValue( pPath, out pPatchInfo ) )
			{
				pPatchInfo.lVersion = lVersion;
                pPatchInfo.lSize = lSize;

				return pPatchInfo;
			}
		}
		else
		{
			if( m_ClientPatchList.TryGetValue( pPath, out pPatchInfo ) )
			{
				pPatchInfo.lVersion = lVersion;
                pPatchInfo.lSize = lSize;

				return pPatchInfo;	
			}
		}
		// 새로 만들어 준다. 
		pPatchInfo = new PatchFileInfo();
		pPatchInfo.lVersion = lVersion;
        pPatchInfo.strPath = pPath;
        pPatchInfo.lSize = lSize;
		
		if( bServerList )
		{
			m_ServerPatchList.Add( pPath, pPatchInfo );
		}
		else
		{
			m_ClientPatchList.Add( pPath, pPatchInfo );
		}
		
		return pPatchInfo;
	}


    /// <summary>
    /// The CDN base and the name are joined with no separator, so the base must supply its own
    /// trailing slash.
    /// </summary>
    public string GetFileServerPath( string filename )
    {
        string szFilename = string.Empty;
        szFilename = LineManager.Instance().m_sCDNServer;

        return szFilename + filename;
    }
	
	
    /// <summary>
    /// Stores m_DownBytes at PathFile under the persistent data folder, replacing any existing
    /// file. It returns false on empty input, on a path that resolves outside that folder, or on
    /// any IO exception, and Update turns false into DOWNFAIL.
    /// </summary>
    bool WritePatchFile( string PathFile )
    {
        if (string.IsNullOrEmpty(PathFile) || m_DownBytes == null || m_DownBytes.Length <= 0)
        {
            return false;
        }

        string filePath = Application.persistentDataPath + "/" + PathFile;

        try
        {
            if (IsPathInFolder(Application.persistentDataPath, filePath) == false)
            {
                print("Invalid Patch Path: " + PathFile);
                return false;
            }
        }
        catch (Exception e)
        {
            print("Invalid Patch Path: " + e.Message + " " + PathFile);
            return false;
        }

        string szFolder = Path.GetDirectoryName(filePath);

        try
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(szFolder);
            if (directoryInfo.Exists == false)
            {
                directoryInfo.Create();
            }
        }
        catch (Exception e)
        {
            print("CreateDirectory Fail: " + e.Message + " " + szFolder);
            return false;
        }

        try {
            FileInfo filedeleteinfo = null;
            filedeleteinfo = new FileInfo(filePath);
            if (filedeleteinfo.Exists)
            {
                filedeleteinfo.Delete();
            }
        }
        catch (Exception e)
        {
            print("Delete File: " + e.Message + " " + filePath);
            return false;
        }

        try
        {
            FileStream filestream = File.Open(filePath, FileMode.Create, FileAccess.Write, FileShare.Write);
            if (filestream != null)
            {
                BinaryWriter writer = new BinaryWriter(filestream);

                writer.Write(m_DownBytes);

                writer.Close();

                filestream.Dispose();
            }
        }
        catch (Exception e)
        {
            print("WrieAllBytes: " + e.Message + " " + filePath);
            return false;
        }
         
        return true;
    }


    private static bool IsPathInFolder(string baseFolder, string filePath)
    {
        // A separator is appended to the base so that a sibling folder sharing its prefix is not
        // accepted. For example, with base /data/app, /data/app2/x fails, and a relative entry
        // such as ../other/a resolves to /data/other/a and also fails.
        string fullBase = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(filePath);
        return fullPath.StartsWith(fullBase, StringComparison.Ordinal);
    }

    /// <summary>
    /// Called after a file has been written or unpacked. It records the server version as the
    /// client's, appends the file to the saved version list, adds its size to the done total, and
    /// then either starts the next download or finishes the stage.
    /// </summary>
    bool NextFileDownProcess()
    {
        PatchFileInfo pClientPathFileInfo = null;
        pClientPathFileInfo = AddPatchInfo(false, 
            m_pNeedPatchs[m_iNowPatchCount].lVersion, 
            m_pNeedPatchs[m_iNowPatchCount].strPath,
            m_pNeedPatchs[m_iNowPatchCount].lSize);

        SaveClientFile(m_pNeedPatchs, m_iNowPatchCount, m_iNowPatchCount, true);

        m_lNowPatchSize += m_pNeedPatchs[m_iNowPatchCount].lSize;

        m_iNowPatchCount++;
        m_iNowPathFileCount++;

		if (m_iNowPatchCount >= m_pNeedPatchs.Count)
		{
            LogManager.SeqEvent("INFLOW_SEQUENTIAL", "CDN_DOWNLOAD_E", true);        // CDN 다운로드 완료

			// When the last archive is done, the lists are reset and the base version list is
			// fetched, which leads to the per-file stage.
			if (m_eNowPatchStep == ePatchStep.eZipFilePatch)
			{
				ClearPatchList();
				m_eNowPatchStep = ePatchStep.eDownLoadClientFile;
				StartCoroutine(DownLoadFile(GetFileServerPath("zip/oriversion.json")));
			}
			else
			{
				EndFilePatch();
			}

		}
		else
		{
			NextStep();
		}
        return true;
    }

    /// <summary>
    /// Runs on a worker thread. The entry count from getFileInfo is the denominator for the unzip
    /// progress, and a result other than 1 sets DOWNFAIL so Update downloads the archive again.
    /// </summary>
    void UnZipFile()
    {
        string ret = lzip.getFileInfo(m_PatchFolder + "/" + m_PatchFile, m_PatchFolder, null).ToString();

        if (lzip.ninfo != null)
        {
            m_unzipfileCount = lzip.ninfo.Count;
        }

        m_unzipResult = lzip.decompress_File(m_PatchFolder + "/" + m_PatchFile, m_PatchFolder, m_unzipprogress, null, m_unzipprogress2);
        m_fResultWaittime = 0.5f;

        if (m_unzipResult != 1)
        {
            m_eDownState = eFileDownLoadState.DOWNFAIL;
            return;
        }
    }

    /// <summary>
    /// Appends entries iStart through iEnd inclusive, capped at the list length, to the accumulated
    /// version text as lines in the same "P"/"V"/"S" form that ReadPatchList reads. It then writes
    /// the whole text to disk when bSave is set. An invalid range or a null list leaves everything
    /// unchanged.
    /// </summary>
    void SaveClientFile(List<PatchFileInfo> pSaveList, int iStart, int iEnd, bool bSave)
    {
        if (pSaveList == null)
        {
            return;
        }

        if (iStart > iEnd || iStart < 0)
        {
            return;
        }
        
        StringBuilder temp = new StringBuilder(m_DownLoadfileList, m_DownLoadfileList.Length + ((iEnd - iStart) * 128));

        int i = 0;
        for (i = iStart; i <= iEnd && i < pSaveList.Count; i++)
        {
            temp.Append("{ \"P\" : \"");
            temp.Append(pSaveList[i].strPath);
            temp.Append("\", ");
            temp.Append("\"V\" : \"");
            temp.Append(pSaveList[i].lVersion);
            temp.Append("\", ");
            temp.Append("\"S\" : \"");
            temp.Append(pSaveList[i].lSize);
            // Each record ends with '\r', one of the characters ReadPatchList splits on.
            temp.Append("\" }\r");
        }

        m_DownLoadfileList = temp.ToString();

        if (bSave == true)
        {
            try
            {
                // The zip stage saves to its own list file, so version.json stays the per-file
                // stage's list. Because the full text is rewritten after each file, an interrupted
                // run keeps the files already finished marked as current. A failed write is
                // silently ignored.
                string listpath = Application.persistentDataPath + "/version.json";
                if(m_eNowPatchStep == ePatchStep.eZipFilePatch)
                {
                    listpath = Application.persistentDataPath + "/version_zip.json";
                }

                FileStream Writestream = new FileStream(listpath, FileMode.Create, FileAccess.Write);
                StreamWriter fileWriteList = new StreamWriter(Writestream);

                fileWriteList.WriteLine(m_DownLoadfileList);

                fileWriteList.Close();
                Writestream.Close();
            }
            catch
            {

            }
        }
    }

    public bool IsPatchEnd()
    {
        if (m_eNowPatchStep == ePatchStep.ePatchEnd && DataManager.Instance().IsLoadClear())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Callback for the server version request. On success it parses the server config and keeps
    /// the response as the server file list; a non-zero code or an exception is stored in m_iError,
    /// which also blocks data-table reading in the end state.
    /// </summary>
    public void OnServerFilePatchList(short Error)
    {
		m_NowPatchString = DataManager.Instance().GetGameText("ReadServerVersionF");

        try
        {
            if (Error == 0)
            {
                DataManager.Instance().ReadServerConfig(JCLoginNetworkManager.Instance.GetResponseString());
                m_PatchStrs[(int)ePatchListStr.eServerV] = JCLoginNetworkManager.Instance.GetResponseString();
            }
            else
            {
                m_iError = Error;
			}
		}
		catch
        {
            m_iError = 1;
        }

        if (m_iError == 0)
        {
            // A required app update shows its popup and leaves the state machine parked in READY
            // instead of advancing.
            if (DataManager.Instance().m_bAppUpdate == true)
            {
                UIManager.Instance().OpenPopup(JCNetworkSocket.AppUpdateFunc, null, DataManager.Instance().GetGameText("AppUpdate_Req"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0, string.Empty);
                m_eDownState = eFileDownLoadState.READY;

            }
            else 
            {
                NextStep();
            }
		}
		else
		{
			// An error shows a popup whose only action, AppStartFail, quits the app.
			UIManager.Instance().OpenPopup(AppStartFail, null, DataManager.Instance().GetGameText("Inspection"), ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
            m_eDownState = eFileDownLoadState.READY;
		}
    }

	public void AppStartFail(bool bOK)
    {
        LogManager.Pause();
		Application.Quit();
	}

    /// <summary>
    /// Advances the state machine one step and starts that step's work; results come back through
    /// Update, OnServerFilePatchList or ProcCheckUpdate. In the file and zip patch steps it does
    /// not advance the step and instead starts downloading the current needed file.
    /// </summary>
    public void NextStep()
    {
        if( m_eNowPatchStep == ePatchStep.eNone )
        {
            m_eNowPatchStep = ePatchStep.eReadClientConnectConfig;
            StartCoroutine(DownLoadFile(DataManager.pathForpersistentDataPath("loginconfig.json")));
        }
        else if( m_eNowPatchStep == ePatchStep.eReadClientConnectConfig )
        {
            m_eNowPatchStep = ePatchStep.eReadClientFileVersion;
            StartCoroutine(DownLoadFile(DataManager.pathForpersistentDataPath("version.json")));
        }
        else if(m_eNowPatchStep == ePatchStep.eReadClientFileVersion)
        {
            m_eNowPatchStep = ePatchStep.eReadServerFileVersion;
            m_eDownState = eFileDownLoadState.PROGRESS;

            // 서버로 접속한다.
            JCLoginNetworkManager.Instance.SendPatchReq(OnServerFilePatchList);
        }
        else if (m_eNowPatchStep == ePatchStep.eReadServerFileVersion)
        {
            ePatchStep eStep = ePatchStep.eFilePatch;

            ProcCheckUpdate(eStep);
            m_iPatchFileCount = m_ServerPatchList.Count;
        }
        else if( m_eNowPatchStep == ePatchStep.eReadClientZipVersion )
        {
            m_eNowPatchStep = ePatchStep.eReadServerZipVersion;

				StartCoroutine(DownLoadFile(GetFileServerPath("zip/version.json")));
		}
        else if( m_eNowPatchStep == ePatchStep.eReadServerZipVersion )
        {
			ePatchStep eStep = ePatchStep.eZipFilePatch;
			// The zip stage is used only when there is no local client version text; otherwise the
			// per-file stage runs directly.
			if( !string.IsNullOrEmpty( m_PatchStrs[(int)ePatchListStr.eClient_V] ) )
			{
				eStep = ePatchStep.eFilePatch;
			}
			
			ProcCheckUpdate(eStep);
			m_iPatchFileCount = m_ServerPatchList.Count;
		}
		else if( m_eNowPatchStep == ePatchStep.eDownLoadClientFile )
        {
            // The base list downloaded into the eClient_V slot becomes the new local version.json.
            // ProcCheckUpdate then rebuilds the client list from it, because ClearPatchList
            // emptied both dictionaries.
            string listpath = Application.persistentDataPath + "/version.json";
            FileStream Writestream = new FileStream(listpath, FileMode.Create, FileAccess.Write);
            StreamWriter fileWriteList = new StreamWriter(Writestream);

            fileWriteList.Write(m_PatchStrs[(int)ePatchListStr.eClient_V]);

            fileWriteList.Close();
            Writestream.Close();

            ePatchStep eStep = ePatchStep.eFilePatch;

			ProcCheckUpdate(eStep);
			m_iPatchFileCount = m_ServerPatchList.Count;
		}
        else if (m_eNowPatchStep == ePatchStep.eFilePatch || m_eNowPatchStep == ePatchStep.eZipFilePatch)
        {
            // The index check means a call made after the last file sets DOWNFAIL instead of
            // indexing past the list.
            if (m_pNeedPatchs != null && m_pNeedPatchs.Count > m_iNowPatchCount && m_iNowPatchCount >= 0 && m_pNeedPatchs[m_iNowPatchCount] != null )
            {
                string comment = DataManager.Instance().GetGameText("DownLoading");
                if (comment == null)
                    comment = "Downloading file...({0}%)";

                long lNowSize = m_lNowPatchSize;
                if (m_FilePatchWWW != null)
                {
                    float fPer = (float)(m_iPatchPercent * 0.01f);
                    lNowSize += (long)(m_pNeedPatchs[m_iNowPatchCount].lSize * fPer);
                }

                if (m_lTotalPatchSize >= (1024 * 1024))
                {
                    m_TotalPatchString = string.Format("{0:F1}MB / {1:F1}MB ", lNowSize / 1024.0 / 1024.0, m_lTotalPatchSize / 1024.0 / 1024.0);
                }
                else
                {
                    m_TotalPatchString = string.Format("{0:F1}KB / {1:F1}KB ", lNowSize / 1024.0, m_lTotalPatchSize / 1024.0);
                }
                m_NowPatchString = m_TotalPatchString + string.Format(comment, (m_lTotalPatchSize > 0 ? (lNowSize * 100) / m_lTotalPatchSize : 0));

                string filepath = null;
                if (m_eNowPatchStep == ePatchStep.eFilePatch)
                {
                    filepath = GetFileServerPath("patch/" + m_pNeedPatchs[m_iNowPatchCount].strPath);
                }
                else if (m_eNowPatchStep == ePatchStep.eZipFilePatch) // 압축파일은 별도 경로
                {
                    filepath = GetFileServerPath("zip/" + m_pNeedPatchs[m_iNowPatchCount].strPath);
                }
                StartCoroutine(DownLoadFile(filepath));
            }
            else
            {
                m_eDownState = eFileDownLoadState.DOWNFAIL;
            }
        }

        // Delays handling of the next success by one frame; see the countdown in Update.
        m_iDownLoadFileDelay = 2;
    }

    /// <summary>
    /// Fetches strPath and reports through m_eDownState. Read steps store the text in the matching
    /// m_PatchStrs slot, and patch steps store the bytes for WritePatchFile. A response with an
    /// error or an empty body counts as a failure.
    /// </summary>
    IEnumerator DownLoadFile(string strPath)
    {
        print(strPath + " Down");
        m_eDownState = eFileDownLoadState.PROGRESS;
        m_PatchFileName = strPath;

        m_fBeginDonwTime = Time.realtimeSinceStartup;
        m_fBeginDownProgress = 0.0f;

        m_FilePatchWWW = new WWW(strPath);
        m_DownBytes = null;

        yield return m_FilePatchWWW;
		try {
	        if (m_FilePatchWWW != null && m_FilePatchWWW.isDone && string.IsNullOrEmpty(m_FilePatchWWW.error) && m_FilePatchWWW.bytes.Length > 0 )
	        {
	            m_eDownState = eFileDownLoadState.DOWNSUCCESS;
	
	            if (m_eNowPatchStep == ePatchStep.eReadClientConnectConfig ||
	                m_eNowPatchStep == ePatchStep.eReadClientFileVersion ||
	                m_eNowPatchStep == ePatchStep.eReadClientZipVersion ||
	                m_eNowPatchStep == ePatchStep.eReadServerZipVersion ||
	                   m_eNowPatchStep == ePatchStep.eDownLoadClientFile)
	            {
	                ePatchListStr eType = ePatchListStr.eCount;
	
	                if (m_eNowPatchStep == ePatchStep.eReadClientFileVersion || m_eNowPatchStep == ePatchStep.eDownLoadClientFile)
	                {
	                    eType = ePatchListStr.eClient_V;
	                }
	                else if (m_eNowPatchStep == ePatchStep.eReadServerFileVersion)
	                {
	                    eType = ePatchListStr.eServerV;
	                }
	                else if (m_eNowPatchStep == ePatchStep.eReadClientZipVersion)
	                {
	                    eType = ePatchListStr.eClient_ZIPV;
	                }
	                else if (m_eNowPatchStep == ePatchStep.eReadServerZipVersion)
	                {
	                    eType = ePatchListStr.eServer_ZIPV;
	                }
	                else if (m_eNowPatchStep == ePatchStep.eReadClientConnectConfig)
	                {
	                    eType = ePatchListStr.eClientConfig;
	                }
	
	
	                if (eType != ePatchListStr.eCount)
	                {
	                    m_PatchStrs[(int)eType] = m_FilePatchWWW.text;
	                }
	            }
	            else
	            {
	                m_DownBytes = m_FilePatchWWW.bytes;
	            }
	        }
	        else
	        {
	            // When Update has already cleared the request after a stall, the state it set is
	            // left as is.
	            if (m_FilePatchWWW != null)
	            {
	                m_eDownState = eFileDownLoadState.DOWNFAIL;
	            }
	
	            print(strPath + " Not Down");
	        }
		}
		catch (Exception e)
		{
			if (m_FilePatchWWW != null)
			{
				m_eDownState = eFileDownLoadState.DOWNFAIL;
			}
			
			print(e);
		}

		if (m_FilePatchWWW != null)
        {
			try {
    	        m_FilePatchWWW.Dispose();
			} catch { }
			
			m_FilePatchWWW = null;
        }
    }

    /// <summary>
    /// Resets every list and counter, so the next ProcCheckUpdate builds both lists from scratch.
    /// </summary>
    public void ClearPatchList()
    {
        m_lNowPatchSize = 0;
        m_iNowPatchCount = 0;
        m_iNowPathFileCount = 0;
        m_ClientPatchList.Clear();
        m_ServerPatchList.Clear();
        m_pNeedPatchs.Clear();
        m_pCompletePatchs.Clear();
        m_lTotalPatchSize = 0;
    }

    // 서버와 클라이언트의 버전비교.
    public bool CheckDSFileVersion(string strFile, long lVersion)
    {
        PatchFileInfo pServerPathFileInfo = null;
        if (m_ServerPatchList.TryGetValue(strFile, out pServerPathFileInfo) == false)
        {
            return true;
        }

        if (pServerPathFileInfo.lVersion != lVersion)
        {
            m_lTotalPatchSize += pServerPathFileInfo.lSize;
            
            PatchFileInfo pClientPathFileInfo = null;
            if (m_ClientPatchList.TryGetValue(strFile, out pClientPathFileInfo))
            {
                pClientPathFileInfo.lVersion = lVersion;
                m_bRetryPatch = true;
            }

            return false;
        }

        return true;
    }

    public bool IsRetryPatch()
    {
        return m_bRetryPatch;
    }

    /// <summary>
    /// Runs the per-file comparison again with m_bChangeGameTextFile forced on, so EndFilePatch
    /// will not tell DataManager to disregard game text.
    /// </summary>
    public void RetryPatch()
    {
        m_bChangeGameTextFile = true;
        m_eDownState = eFileDownLoadState.READY;

        ProcCheckUpdate(ePatchStep.eFilePatch);
    }

    public bool GetFilePatchProc()
    {
        if (DataManager.bLoadAssetBundle)
        {
            return true;
        }
        else
        {
            return true;
        }
    }

    public static bool IsDev()
    {
        return false;
    }

    protected int m_iFailedCount = 0;
    protected long m_lTotalPatchSize = 0;
    protected long m_lNowPatchSize = 0;
    protected string m_DownLoadfileList = string.Empty;
    /// <summary>
    /// Seconds without download progress before Update fails the current request.
    /// </summary>
    protected float m_fFileDownWaitTime = 5.0f;
}
