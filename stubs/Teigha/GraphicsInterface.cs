// Stand-in for Teigha.GraphicsInterface (ODA's CAD engine, not served): 013's CadControl imports
// this namespace without using a member of it, so it holds only the one type that makes it exist.
namespace Teigha.GraphicsInterface
{
    public enum Visibility
    {
        Invisible,
        Visible
    }
}
