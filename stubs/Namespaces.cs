// Stand-in for runtime namespaces that the component names in its usings and uses nothing of. An empty namespace
// leaves no trace in an assembly, so the component's project compiles this file along with its own.
namespace GeneXus.Application
{
}

namespace GeneXus.Data.ADO
{
}
