// Stand-in for Unity Burst's X86 intrinsics, which the game imports with using static but calls
// nothing from: an empty class, so that the directive resolves.
namespace Unity.Burst.Intrinsics { public static class X86 { } }
