// Stand-in for the third-party tree-grid library's renderer interface: a small working
// replacement written from its callers.

namespace Divelements.SandGrid.Rendering
{
    /// <summary>Marks an object that supplies a grid's colours and pens.</summary>
    public interface ISandGridRenderer
    {
    }
}
