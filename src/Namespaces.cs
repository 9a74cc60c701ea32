// Namespaces of the project's own that EmailState.cs imports; nothing in them is used yet.
namespace Assets.Scripts.Socket
{
}

namespace Assets.Scripts.Common.Utilities
{
}
