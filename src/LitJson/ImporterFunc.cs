/*
 * Delegates that convert an input into another value, typed or as object.
 */
namespace LitJson{
	public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

	internal delegate object ImporterFunc(object input);
}
