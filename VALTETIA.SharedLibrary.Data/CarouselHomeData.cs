namespace VALTETIA.SharedLibrary.Data
{
    /// <summary>
    /// An entry of the carousel home list; nothing in the app reads its members.
    /// </summary>
    public class CarouselHomeData
    {
    }
}
