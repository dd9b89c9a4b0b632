/*
 * Holds a cart collection for a carousel view; the parameterless constructor leaves Manuals null,
 * while the other keeps the caller's collection instance.
 */
using VALTETIA.SharedLibrary.Data;
using System.Collections.ObjectModel;

namespace VALTETIA.Mobile.ViewModels;

public class ManualCarouselViewModel : BaseViewModel
{
    public ObservableCollection<CartsData> Manuals { get; }

    public ManualCarouselViewModel()
    {
    }

    public ManualCarouselViewModel(ObservableCollection<CartsData> manuals) : this()
    {
        Manuals = manuals;
    }
}
