// Stand-in for the maker's Galratix.Common.Library.Helpers: only the extensions that src/ calls.
using Newtonsoft.Json;

namespace Galratix.Common.Library.Helpers;

public static class Helpers
{
	/// <summary>
	/// Takes object, so a Nullable such as DateTime? boxes to null when it has no value.
	/// </summary>
	public static bool IsNull(this object a) => a == null;

	public static bool IsNotNull(this object a) => a != null;

	public static string ToJson(this object a) => JsonConvert.SerializeObject(a);

	public static string GetString(this Guid a) => a.ToString();
}
