using System.Runtime.InteropServices;

namespace mshtml {

	/// <summary>
	/// Local COM declaration of the mshtml event object interface, identified by its GUID.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	[Guid("3050F1BD-98B5-11CF-BB82-00AA00BDCE0B")]
	[ComImport]
	public interface IHTMLEventObj {
	}
}
