using System.Runtime.InteropServices;

namespace mshtml {
	/// <summary>
	/// As with the other handlers, the event object is marshalled in as a COM interface.
	/// </summary>
	[TypeIdentifier("3050f1c5-98b5-11cf-bb82-00aa00bdce0b", "mshtml.HTMLDocumentEvents2_ondblclickEventHandler")]
	public delegate bool HTMLDocumentEvents2_ondblclickEventHandler([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
}
