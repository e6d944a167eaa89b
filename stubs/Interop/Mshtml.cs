// Stand-in for mshtml (the Internet Explorer document object model): holds only the members this
// project calls (010 MainView.SyncAndAlerts.cs, MailControl.xaml.cs, Connector/*; the base that 004's own
// mshtml/IHTMLDocument2.cs names). No IE document exists here, so the browsers' Document is never one of these.
using System.Collections;

namespace mshtml
{
    public interface IHTMLDocument
    {
    }

    public interface IHTMLElement
    {
        string innerHTML { get; set; }
    }

    public interface IHTMLElementCollection : IEnumerable
    {
    }

    public interface HTMLDocument : IHTMLDocument
    {
        IHTMLElement activeElement { get; }
        IHTMLElementCollection links { get; }
    }

    public interface HTMLAnchorElement
    {
        string target { get; set; }
    }
}
