
/// <summary>
/// Attachment points of a model for HP bars, hit effects and damage numbers.
/// </summary>
public enum BoneType
{
	TopBone,
	MiddleBone,
	BottomBone,
}
