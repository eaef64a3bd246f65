// Stand-in for the Boo.Lang.Runtime namespace that countdown.cs names in a using; nothing in it is
// called, and no registry serves Boo.Lang.
namespace Boo.Lang.Runtime
{
	internal static class RuntimeServices { }
}
