/*
 * Plain data records for game tables, plus a few lookups on them. JCEquipmentLevelData picks an
 * experience value in one of two ways, depending on an equipment item's required level: by rank
 * index into iExpMax, or from iExpLagacy. ItemBase builds an icon resource path from its group and
 * icon id. It also builds a color-tagged display name by fetching its table entry from DataManager
 * and reading the grade from the matching subclass. ItemEtcData, ItemEquipData,
 * ItemUpgradeRequirementData and CharacterData extend ItemBase with group-specific columns.
 */
using System.Collections.Generic;

public class HeroScroll {
    public E_SYNTHESIS_SORT eSort;

    public int iID;

    public int iMakeItem;

    public int iJobType;

    public int iReqCount;

    public string strScrollDesc;

    public string strScrollStoneDesc;
}

public class UserExpData {
    public int iID;

    public int iNextExp;

    public int iBeginExp;

    /// <summary>
    /// Twenty slots are allocated up front, so code that indexes them never finds a null array.
    /// </summary>
    public int[] Benefit = new int[20];
}

public class PriceData {
    public int m_Type;

    public int m_Amount;
}

public class UserActionData {
    public List<BillingInfo> m_BillingList = new List<BillingInfo>();
}

public class VIPExpData {
    public int iID;

    public int iNextExp;

    public int iBeginExp;

    public string pDescriptionID;

    public int[] Benefit = new int[20];

    public RewardInfo[] Reward = new RewardInfo[5];
}

public class CharacterExpData {
    public int iID;

    public int iNextExp;

    public int iBeginExp;
}

public class JCEquipmentLevelData {
    public int iLevel;

    public int iExpLagacy;

    public int iExpTemp;

    /// <summary>
    /// One slot per rank value, read by GetExp(EItemRankType) through the enum cast to a short.
    /// </summary>
    public int[] iExpMax = new int[23];

    public JCEquipmentLevelData() {
    }

    public JCEquipmentLevelData(int iLv) {
        // Levels below zero are clamped, so iLevel is never negative; for example, -3 becomes 0.
        if (iLv <= 0) {
            iLv = 0;
        }
        this.iLevel = iLv;
    }

    public int GetExp(EItemRankType id) {
        short heroType = (short)id;
        // Indices at or past 23 return 0 instead of reading outside the array.
        if (this.iExpMax.Length > heroType) {
            return this.iExpMax[heroType];
        }
        return 0;
    }

    public int GetExp(ItemEquipData pData) {
        if (pData == null) {
            return 0;
        }
        // Items with no level requirement take their experience from the rank table by iRare; any
        // item with iReqLevel above 0 uses the single iExpLagacy value.
        if (pData.iReqLevel <= 0) {
            return this.GetExp((EItemRankType)pData.iRare);
        }
        return this.iExpLagacy;
    }
}

public class EquipmentOptionData {
    public int iID;

    public string name;

    public EQUIPMENT_OPTION_PROBABILITY_DATA[] pData = new EQUIPMENT_OPTION_PROBABILITY_DATA[10];
}

public class ForgeBase {
    public int iID;

    public int iRequiredRare;

    public int iRequiredType;

    public int iRequiredItem;

    public int iResultItem;

    public int iRequiredMaterial;

    public int iRequiredMaterialCount;

    public int iPayGoldAmount;

    public int iRequiredGuage;

    public string InfoDesc = string.Empty;
}

public class TranscendenceItem {
    public int iID;

    public int iGrade;

    public int iEquipItemGrade;

    public int iType;

    public int iRequiredItem;

    public int iRequiredItemCount;

    public int iProbaiity;

    public int iRateOfSuccess;

    public int iGoldAmmount;
}

public class ItemBase {
    public int iID;

    public int iItemGroup;

    public int iItemType;

    public int iIconID;

    public string pItemNameID;

    public string pItemDescriptionID;

    public string pItemName;

    public string pItemDescription;

    public ItemBase() {
    }

    /// <summary>
    /// The folder is chosen by item group, and the icon id is zero-padded to at least four digits;
    /// groups not listed return an empty string.
    /// </summary>
    public string GetIconFileName(bool bSmall = false, bool bPiece = true, int iCostumeID = 1) {
        switch ((EItemGroup)this.iItemGroup) {
            case EItemGroup.EItemGroup_Character: {
                if (!bPiece) {
                    // Unit portraits combine the icon id and the costume: iIconID 12 with costume
                    // 1 gives 121, so the path is "unit/icon_0121"; the default piece form would
                    // be "charitem/icon_0012".
                    return string.Concat("unit/icon_", string.Format("{0:0000}", this.iIconID * 10 + iCostumeID));
                }
                return string.Concat("charitem/icon_", string.Format("{0:0000}", this.iIconID));
            }
            case EItemGroup.EItemGroup_UpradeRequirement: {
                if (!bSmall) {
                    return string.Concat("item/icon_", string.Format("{0:0000}", this.iIconID));
                }
                // The small variant differs only by the "icons_" prefix in the same folder.
                return string.Concat("item/icons_", string.Format("{0:0000}", this.iIconID));
            }
            case EItemGroup.EItemGroup_Costume: {
                return string.Concat("unit/icon_", string.Format("{0:0000}", this.iIconID));
            }
            case EItemGroup.EItemGroup_Consumable: {
                return string.Concat("itemetc/icon_", string.Format("{0:0000}", this.iIconID));
            }
            case EItemGroup.EItemGroup_Equipment: {
                return string.Concat("equip/icon_", string.Format("{0:0000}", this.iIconID));
            }
        }
        return string.Empty;
    }

    public string GetItemColorName() {
        // Eight tags, picked by the 1-based index DataManager returns for the grade.
        string[] strArray = new string[] { "[b2ab99]", "[8fcc38]", "[3facc4]", "[df7d28]", "[c866f2]", "[ffd429]", "[ffbd29]", "[ff77ba]" };
        int grade = 0;
        // The name comes from the DataManager entry for this iID, not from this instance's own
        // fields.
        ItemBase itemDatas = DataManager.Instance().GetItemData(this.iID);
        if (itemDatas == null) {
            return string.Empty;
        }
        switch ((EItemGroup)this.iItemGroup) {
            case EItemGroup.EItemGroup_Character: {
                // Character items skip the grade lookup and always get the same tag as the seventh
                // table entry.
                return string.Concat("[ffbd29]", itemDatas.pItemName);
            }
            case EItemGroup.EItemGroup_UpradeRequirement: {
                // The as cast gives null when the stored entry is a different subclass, which
                // leaves grade at 0.
                ItemUpgradeRequirementData gradeIconIndex = (object)itemDatas as ItemUpgradeRequirementData;
                if (gradeIconIndex == null) {
                    break;
                }
                grade = gradeIconIndex.iGrade;
                break;
            }
            case EItemGroup.EItemGroup_Consumable: {
                ItemEtcData itemEtcDatum = (object)itemDatas as ItemEtcData;
                if (itemEtcDatum == null) {
                    break;
                }
                grade = itemEtcDatum.iRare;
                break;
            }
            case EItemGroup.EItemGroup_Equipment: {
                ItemEquipData itemEquipDatum = (object)itemDatas as ItemEquipData;
                if (itemEquipDatum == null) {
                    break;
                }
                grade = itemEquipDatum.iRare;
                break;
            }
        }
        // Costume items and any failed cast reach here with grade 0 and get the "[ffffff]" tag.
        if (grade <= 0) {
            return string.Concat("[ffffff]", itemDatas.pItemName);
        }
        int iIconIndex = DataManager.Instance().GetGradeIconIndex(grade);
        // Indices past the table are clamped to its last entry: an index of 10 gives 9 >= 8, so it
        // becomes 8 and strArray[7] is used.
        if (iIconIndex - 1 >= strArray.Length) {
            iIconIndex = strArray.Length;
        }
        return string.Concat(strArray[iIconIndex - 1], itemDatas.pItemName);
    }
}

public class ItemEtcData : ItemBase {
    public int iItemTypeCount;

    public int iRare;

    public int iEXP;

    public int iEXPMoney;

    public int iItemMaxCount;

    public int iSellGold;
}

public class ItemEquipData : ItemBase {
    public int EquipmentType;

    public int iRare;

    public int iReqSubJob;

    public int iReqLevel;

    public int iItemMaxCount;

    public int iUnEquipTicket;

    public int iUnEquipPay;

    public int iMoney;

    public int iExpandOptionCount;

    public int[] iDefaultOptionTID = new int[3];

    public int iUpgradeType;

    public int iUpgradeMaxLevel;

    public int iAddtiveSkill;

    public int iUpperItem;
}

public class ItemUpgradeRequirementData : ItemBase {
    public int iGrade;

    public int iUpgradeType;

    public int iItemMaxCount;

    public int[] iStatType = new int[5];

    public int[] iStatBaseValue = new int[5];

    public int iEXP;

    public int iEXPMoney;

    public int iMoney;

    public int iCombineMoney;

    public int[] iReqItemID = new int[4];

    public int[] iReqItemCount = new int[4];

    public ItemUpgradeRequirementData() {
    }
}

public class CharacterData : ItemBase {
    public int iJobType;

    public int iSubJobType;

    public int iMaxGrade;

    public int iTear;

    public int iStartRare;

    public int iPlayable;

    public int iMoveTime;

    public int iBodySize;

    public string pResoureceFileName;

    public string pGetMethodString;

    public string pGetMethodStringID;

    public int iDisplayID;

    public int[] iStatBaseValue = new int[9];

    public int[] aiSkillTID = new int[8];

    public int[] iSkillUseGrade = new int[8];
}
