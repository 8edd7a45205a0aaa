using System.Runtime.InteropServices;

namespace mshtml
{
    /// <summary>
    /// The bool returned by the handler is passed back to the document as the event's return value.
    /// </summary>
    [TypeIdentifier("3050f1c5-98b5-11cf-bb82-00aa00bdce0b", "mshtml.HTMLDocumentEvents2_ondragstartEventHandler")]
    public delegate bool HTMLDocumentEvents2_ondragstartEventHandler([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
}
