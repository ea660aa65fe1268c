/*
 * A plain data row for one forge entry: its requirements, soul stone cost, gold price, resulting
 * item and gauge maximum.
 */
using UnityEngine;

public class ForgeData
{
	public int iID;

	public int iRequiredItem;

	public int iRequiredType;

	public int iRequiredGrade;

	public int iResultItem;

	public int iRequiredSoulStone;

	public int iRequiredSoulStoneCount;

	public int iPayGoldAmount;

	public int iMaxGuage;
}
