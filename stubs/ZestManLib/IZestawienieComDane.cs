// Stand-in for ZestManLib, the interface that the ERP hands to a report plug-in: the host
// implements it and gives the plug-in its database connection (an ADODB.Connection) through it.
namespace ZestManLib
{
    public interface IZestawienieComDane
    {
        object Connection { get; }
    }
}
