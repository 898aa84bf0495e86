// Stand-in for the Prime31 and LegendaryTools plug-ins (see README.md): the scripts name their namespaces and take nothing from them.
namespace Prime31
{
}

namespace LegendaryTools
{
}
