/*
 * Result popup that LimitedEdition opens after a purchase, inheriting everything from AcceptAllUI.
 */
using UnityEngine;

public class PackageResultUI : AcceptAllUI
{	

}
