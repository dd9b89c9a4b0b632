/*
 * Exposes one Manual to a details view and takes the title from the manual's language, or an empty
 * string when that is null. The setter raises a notification only when the value differs.
 */
using VALTETIA.Mobile.Models;

namespace VALTETIA.Mobile.ViewModels;

public class ManualDetailsViewModel : BaseViewModel
{
    public ManualDetailsViewModel()
    {
        
    }

    public ManualDetailsViewModel(Manual manual) : this()
    {
        if (IsBusy) return;
        IsBusy = true;
        Manual = manual;
        Title = Manual.language ?? "";
        IsBusy = false;
    }

    Manual manual;
    public Manual Manual
    {
        get => manual;
        set
        {
            if (manual == value)
                return;
            manual = value;
            OnPropertyChanged();
        }
    }
}
