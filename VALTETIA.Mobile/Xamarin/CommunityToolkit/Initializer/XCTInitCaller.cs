using Xamarin.CommunityToolkit.Helpers;

namespace Xamarin.CommunityToolkit.Initializer
{
    /// <summary>
    /// Calls XCT.Init so the toolkit is initialized before its features are used.
    /// </summary>
    internal sealed class XCTInitCaller
    {
        /// <summary>
        /// Call init function of XCT.
        /// </summary>
        public void CallInit() => XCT.Init();
    }
}
