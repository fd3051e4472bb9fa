// Stand-in for the GeneXus .NET runtime's HTTP handler base class: the component derives from it and calls nothing of it.
namespace GeneXus.Http
{
	public class GXHttpHandler
	{
	}
}
