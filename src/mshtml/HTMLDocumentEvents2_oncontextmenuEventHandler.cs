using System.Runtime.InteropServices;

namespace mshtml
{
    /// <summary>
    /// TypeIdentifier lets this local delegate stand for the mshtml type with the same name.
    /// </summary>
    [TypeIdentifier("3050f1c5-98b5-11cf-bb82-00aa00bdce0b", "mshtml.HTMLDocumentEvents2_oncontextmenuEventHandler")]
    public delegate bool HTMLDocumentEvents2_oncontextmenuEventHandler([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
}
