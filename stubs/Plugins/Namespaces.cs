// Stands in for plug-ins whose namespaces the game's files import but use nothing from
// (com.brimetro, Gutter, com.cleawing.flexrank): they exist so that the using lines compile.
// A namespace reaches another assembly only through a type in it, hence the empty classes.
// Prime31 is in Facebook.cs.
namespace com.brimetro
{
	internal static class Namespace
	{
	}
}

namespace Gutter
{
	internal static class Namespace
	{
	}
}

namespace com.cleawing.flexrank
{
	internal static class Namespace
	{
	}
}
