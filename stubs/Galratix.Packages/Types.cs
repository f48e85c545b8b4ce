// Stand-in for types of the maker's Galratix.Common packages that src/ names; src/ reads no member
// of PrivilegeType or DTOImageDataRead, so they hold none.
namespace Galratix.Common.Library.Enumerators
{
	public class Enums
	{
		public enum PrivilegeType
		{
		}
	}
}

namespace Galratix.Common.GlobalDomain.DTOs
{
	public class DTOBoolResponse
	{
		public bool Value { get; set; }
	}
}

namespace Galratix.Common.GlobalDomain.DTOs.Images
{
	public class DTOImageDataRead
	{
	}
}
