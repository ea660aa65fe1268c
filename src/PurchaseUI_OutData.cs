/*
 * Plain data holder with two public integer fields and no behaviour.
 */
using UnityEngine;
using System.Security.Cryptography;

public class PurchaseUI_OutData {
    public int iVipLv;          //³»VIP
    public int iPer;            //º¸³Ê½º

    public PurchaseUI_OutData() {
    }
}
