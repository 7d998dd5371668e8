// The game's own namespace that CwwCarScene.cs imports; nothing in it is used.
namespace CarWow
{
}
