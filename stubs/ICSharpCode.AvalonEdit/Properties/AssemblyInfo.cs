// Stand-in for ICSharpCode.AvalonEdit: maps the library's XAML namespace to the editor.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]
