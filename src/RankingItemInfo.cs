/*
 * Parallel per-slot arrays for one ranking row: type, icon path, character, rarity, costume ID,
 * record and bMe flag.
 */
using UnityEngine;
using LitJson;

public class RankingItemInfo
{
    public int[]                iType;
    public string[]             sIconPath;
    public CharacterData[]      pChar;
    public int[]                iRare;
    public int[]                iCostumeID;
    public RANKRECORD[]         pRecord;
    public bool[]               bMe;
}
