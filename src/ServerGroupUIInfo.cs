/*
 * Holds the widgets of one server group entry along with its group type and number.
 */
using UnityEngine;

public class ServerGroupUIInfo
{
	public GameObject pRoot;
	public UIButton pButton;
	public UISprite pActive;
	public UISprite pDeActive;
	public UILabel pLabel;

	public ServerGroupType eGroupType;
	public int iNumber;
};
