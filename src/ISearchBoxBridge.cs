namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// The search box reports every query change to the core and reads its placeholder text from
    /// here.
    /// </summary>
    public interface ISearchBoxBridge : IFrameworkObjectBridge
    {
        string EmptySearchBoxText { get; }
        void SearchQueryUpdated( string query );
        float CornerRadius { get; }
    }
}
