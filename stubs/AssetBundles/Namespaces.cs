// Stand-in for FullSerializer and Calvolor.UI: the scripts only name them in using lines, so empty
// namespaces, compiled into the game's assembly, are all they need.
namespace FullSerializer { }
namespace Calvolor.UI { }
