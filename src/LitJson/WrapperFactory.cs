/*
 * A parameterless delegate that returns an IJsonWrapper.
 */
namespace LitJson{
	using LitJson;
	public delegate IJsonWrapper WrapperFactory ();
}
