/*
 * Delegates that write an object to a JsonWriter, in typed and untyped forms.
 */
namespace LitJson{
	using LitJson;
	public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

	internal delegate void ExporterFunc (object obj, JsonWriter writer);
}
