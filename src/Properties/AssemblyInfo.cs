// Assembly attributes that the SDK does not generate.
using System.Windows;

// The default styles of PanelTabControl and PanelTabItem are in Themes/Generic.xaml of this
// assembly; there are no theme-specific dictionaries.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
