/*
 * A manually created singleton that spawns treasure boxes and gold piles and sends clicks to them.
 * Create registers the instance and finds the game scene. Update is called from outside; on a left
 * click it gets the hit objects from the scene and passes them to HitTreasureBox, which calls
 * BoxOpen on each Eff_TreasureBox. MakeTreasureBox spawns a gold pile for item id 2004, or an
 * equipment or normal box for any other item. LoadRewardEff asks EffectManager for each reward
 * effect by name and discards the results.
 */
using UnityEngine;

class Eff_TreasureBox_Manager
{
    public GameScene m_pScene;

    //싱글톤 객체
    private static Eff_TreasureBox_Manager m_Instance = null;
    public static Eff_TreasureBox_Manager Instance()
    {
        // This returns null until some instance's Create has run.
        return m_Instance;
    }

    public void Create()
    {
        m_Instance = this; //씬 객체 싱글톤으로 만듬.
        SceneManager pScene = SceneManager.Instance();
        m_pScene = pScene.GetScene(SceneType.EScene_Game) as GameScene;
    }

    public void Update()
    {
        // If the scene is still missing, the lookup is retried and input is ignored for that
        // frame.
        if (m_pScene == null)
        {
            SceneManager pScene = SceneManager.Instance();
            m_pScene = pScene.GetScene(SceneType.EScene_Game) as GameScene;
            return;
        }
            


        if (m_pScene != null)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A click is passed on only when IsOverUI returns true.
                if(UIManager.Instance().IsOverUI() == false)
                    return;

                GameObject[] pObjList = m_pScene.GetHitUnitList(m_pScene.m_pMainCamera);
                if (pObjList != null && Instance() != null)
                {
                    Instance().HitTreasureBox(pObjList);
                }
            }
        }
    }

    public void LoadRewardEff()
    {
        EffectData pEffectData;

        pEffectData = EffectManager.Instance().GetEffectData("TREASUREBOX");
        pEffectData = EffectManager.Instance().GetEffectData("TREASUREBOX2");
        pEffectData = EffectManager.Instance().GetEffectData("10GOLD");
        pEffectData = EffectManager.Instance().GetEffectData("50GOLD");
        pEffectData = EffectManager.Instance().GetEffectData("5000GOLD");
        pEffectData = EffectManager.Instance().GetEffectData("20000GOLD");
        pEffectData = EffectManager.Instance().GetEffectData("50000GOLD");
        pEffectData = EffectManager.Instance().GetEffectData("50000GOLD_LIGHT");
        pEffectData = EffectManager.Instance().GetEffectData("GOLD_BOOM");
    }

    /// <summary>
    /// Every hit object with an Eff_TreasureBox gets BoxOpen; BoxOpen's own guards ignore boxes
    /// that are already open or past idle.
    /// </summary>
    public void HitTreasureBox(GameObject[] pObjList)
    {
        Eff_TreasureBox pTBoxScript = null;

        foreach (GameObject OBJ in pObjList)
        {
            pTBoxScript = OBJ.GetComponent<Eff_TreasureBox>();
            if (pTBoxScript != null)
            {
                pTBoxScript.BoxOpen();
            }
        }
    }

    /// <summary>
    /// Nothing is done when the count is not positive or an array is null; nItemKindCnt must not
    /// exceed either array's length.
    /// </summary>
    public void MakeTreasureBox(Vector3 pt, int[] nItemId, int[] nItemCnt, int nItemKindCnt)
    {
        if (nItemKindCnt <= 0 || nItemId == null || nItemCnt == null)
            return;

        EffectData pEffectData = null;

        // The tiers run from largest to smallest, and the tier index k is passed as the item type,
        // so it selects the matching animation-name row in Eff_TreasureBox.
        int[] n_iGoldTable = { 16000, 4000, 1000, 200, 50 };
        string[] n_sGoldTable = { "50000GOLD", "20000GOLD", "5000GOLD", "50GOLD", "10GOLD" };
        int n_init_tresure = 0;

        GameObject pInstance = null;
        Eff_TreasureBox pTScript = null;

        for (int i = 0; i < nItemKindCnt; i++)
        {
            if (nItemId[i] == 2004)
            {
                int n_calculate_gold = nItemCnt[i];

                //높은 골드부터 추출
                for (int k = 0; k < n_iGoldTable.Length; k++)
                {
                    // Tiers are taken largest first, with the last tier also taking the remainder.
                    // For 37260 gold: two 16000 piles, one 4000, one 1000, one 200, then 60 at the
                    // 50 tier, which gives n_count 2 and piles of 50 and 10.
                    n_init_tresure = n_calculate_gold / n_iGoldTable[k] * n_iGoldTable[k];
                    n_calculate_gold %= n_iGoldTable[k];

                    if (k == n_iGoldTable.Length - 1)//남는 골드도 보물상자로 만들기 위해서
                        n_init_tresure += n_calculate_gold;

                    if (n_init_tresure <= 0)
                        continue;

                    pEffectData = EffectManager.Instance().GetEffectData(n_sGoldTable[k]);
                    // Missing or unloaded effect data stops the tier loop for this item, so
                    // smaller tiers are skipped.
                    if (pEffectData == null) break;
                    if (!pEffectData.m_bLoad) break;

                    int nTemp = n_init_tresure;

                    int n_one_calculate, n_count = n_init_tresure / n_iGoldTable[k];
                    //안쪼개지는 나머지는 한번 더 만들어줌.
                    if (n_init_tresure % n_iGoldTable[k] > 0)
                        n_count++;

                    for (int j = 0; j < n_count; j++)
                    {
                        pInstance = GameObject.Instantiate(pEffectData.m_pEffectData);
                        if (pInstance == null) break;

                        //최대값 넘어가면 밑으로 내려가서 계산되도록 함.
                        if (nTemp >= n_iGoldTable[k])
                            n_one_calculate = n_iGoldTable[k];
                        else
                            n_one_calculate = nTemp % n_iGoldTable[k];

                        if (pInstance != null)
                        {
                            pInstance.name = "TREASUREBOX";
                            pInstance.transform.position = pt;
                            pTScript = pInstance.GetComponent<Eff_TreasureBox>();
                            pTScript.SetGoldObject(pInstance, k, nItemId[i], n_one_calculate);
                        }

                        nTemp -= n_iGoldTable[k];
                    }
                }
            }
            else
            {
                // Other items are assumed to exist in DataManager; an equipment-group item gets
                // the TREASUREBOX2 effect and a different object name.
                ItemBase item_table = DataManager.Instance().GetItemData(nItemId[i]);
                string obj_name = "TREASUREBOX_NORMAL";
                if (item_table.iItemGroup == (int)E_ITEM_TYPE.E_EQUIP_ITEM)
                {
                    pEffectData = EffectManager.Instance().GetEffectData("TREASUREBOX2");
                    obj_name = "TREASUREBOX_EQUIPMENT";
                }
                else
                    pEffectData = EffectManager.Instance().GetEffectData("TREASUREBOX");

                // Skipping with continue here still lets the remaining item kinds spawn.
                if (pEffectData == null) continue;
                if (!pEffectData.m_bLoad) continue;

                pInstance = GameObject.Instantiate(pEffectData.m_pEffectData);
                if (pInstance)
                {
                    pInstance.name = obj_name;
                    pInstance.transform.position = pt;
                    pTScript = pInstance.GetComponent<Eff_TreasureBox>();
                    pTScript.SetObject(pInstance, nItemId[i], nItemCnt[i]);
                }
            }


        }
    }

    public void IsPlayAnimAction(GameObject pObj)
    {
    }
}
