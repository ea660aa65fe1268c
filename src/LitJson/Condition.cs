/*
 * Internal LitJson enumeration with five members, numbered from zero, InArray through Value.
 */
namespace LitJson{
	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
