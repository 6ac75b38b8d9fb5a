// Stand-in for SharpKml (SharpKml.Dom.Description): a feature's description text.
namespace SharpKml.Dom
{
    public class Description
    {
        public string Text { get; set; }
    }
}
