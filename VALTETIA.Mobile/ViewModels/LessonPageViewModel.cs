/*
 * A view model for a lesson page. It copies one ContentsData record into bindable properties,
 * opens the hymn, preface and teacher-info pages as modal pages, and scales text, avatar and icon
 * sizes. A constructor that takes a record runs InitContentData once, so the view binds to values
 * that are already filled in. The font-size setters clamp each value to its minimum and all of
 * them write one shared ShowMinusMagnifier flag. IncreaseFontSize and DecreaseFontSize move every
 * size by one step through those setters.
 */
using System;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VALTETIA.Mobile.Views;
using VALTETIA.SharedLibrary.Data;
using Xamarin.Forms;

namespace VALTETIA.Mobile.ViewModels;

public partial class LessonPageViewModel : BaseViewModel
{
    /// <summary>
    /// Backing field for the IsTeacher property, which the CommunityToolkit generator creates in
    /// this partial class. Only the two-argument constructor sets it, so it stays false when the
    /// one-argument constructor is used.
    /// </summary>
    [ObservableProperty]
    private bool isTeacher;

    /// <summary>
    /// The record that InitContentData reads. The constructors set it before that call, and a null
    /// record would make the copy throw.
    /// </summary>
    public ContentsData LessonContents;

    /// <summary>
    /// ShowOutline1Image and Outline1Image are generated but never set here, while
    /// ShowOutline2Image and Outline2Image are set by InitContentData.
    /// </summary>
    [ObservableProperty]
    public bool showOutline1Image;

    [ObservableProperty]
    public bool showOutline2Image;

    [ObservableProperty]
    public string outline1Image;

    [ObservableProperty]
    public string outline2Image;

    /// <summary>
    /// These three commands are created in the parameterless constructor, which the other
    /// constructors chain to, so they exist on every instance.
    /// </summary>
    public Command ShowHYMNPageCommand { get; }
    public Command ShowTeachersInfoPageCommand { get; }
    public Command ShowPrefacePageCommand { get; }
    /// <summary>
    /// Each Min value is both the starting size and the lower limit that the matching setter clamps
    /// to.
    /// </summary>
    private static int MinAvatarZ = 50;
    private static int MinFZH = 22;
    private static int MinFZSH = 20;
    private static int MinFZMSH = 18;
    private static int MinFZB = 12;
    private static int MinFZB2 = 14;
    private static int MinFZB3 = 16;
    private int MinFZ = 15;
    private static int MinFZDate = 11;
    private int MinIconZ = 120;

    /// <summary>
    /// Private backing properties that the public setters below read and clamp. iconSize starts at
    /// 80 rather than at MinIconZ.
    /// </summary>
    private int avatarSize { get; set; } = MinAvatarZ;

    private int fontSizeHeadings { get; set; } = MinFZH;
    private int fontSizeSubHeadings { get; set; } = MinFZSH;
    private int fontSizeMidSubHeadings { get; set; } = MinFZMSH;
    private int fontSizeBody { get; set; } = MinFZB;
    private int fontSizeBody2 { get; set; } = MinFZB2;
    private int fontSizeBody3 { get; set; } = MinFZB3;
    private int fontSizeDate { get; set; } = MinFZDate;
    private int iconSize { get; set; } = 80;

    /// <summary>
    /// Each command wraps a method that pushes a modal page.
    /// </summary>
    public LessonPageViewModel()
    {
        ShowHYMNPageCommand = new Command(() => { ShowHYMNPage(); });
        ShowPrefacePageCommand = new Command(() => { ShowPrefacePage(); });
        ShowTeachersInfoPageCommand = new Command(() => { ShowTeachersInfoPage(); });
    }

    /// <summary>
    /// Loads the record while IsBusy is set. If IsBusy is already true on entry, the method returns
    /// before LessonContents is assigned, and every content property keeps its default.
    /// </summary>
    public LessonPageViewModel(ContentsData contents)
        : this()
    {
        if (IsBusy)
            return;
        IsBusy = true;
        LessonContents = contents;
        InitContentData();
        // Title falls back to an empty string when the record has no Topic.
        Title = LessonContents.Topic ?? "";
        IsBusy = false;
    }

    /// <summary>
    /// Works like the single-argument constructor but sets IsTeacher first, so it is in place
    /// before the content is copied.
    /// </summary>
    public LessonPageViewModel(ContentsData contents, bool isteacher)
        : this()
    {
        if (IsBusy)
            return;
        IsBusy = true;
        IsTeacher = isteacher;
        LessonContents = contents;
        InitContentData();
        Title = LessonContents.Topic ?? "";
        IsBusy = false;
    }

    /// <summary>
    /// An async void handler, so the Command cannot await it and does not see exceptions from the
    /// push. It shows the page on the current MainPage's navigation stack.
    /// </summary>
    private async void ShowPrefacePage()
    {
        await Application.Current.MainPage.Navigation.PushModalAsync(new PrefacePageTeacher());
    }

    private async void ShowTeachersInfoPage()
    {
        await Application.Current.MainPage.Navigation.PushModalAsync(new TeachersInfoPage());
    }

    /// <summary>
    /// Copies each field of LessonContents into a same-named property, plus a few derived ones.
    /// These are plain auto-properties and raise no change notification, so the copy is meant to
    /// happen during construction, before a view reads them.
    /// </summary>
    private void InitContentData()
    {
        Id = LessonContents.Id;
        Quarters = LessonContents.Quarters;
        Lesson = LessonContents.Lesson;
        Topic = LessonContents.Topic;
        Languages = LessonContents.Languages;
        CYear = LessonContents.CYear;
        aDate = LessonContents.aDate;
        lDate = LessonContents.lDate;
        MemoryVerse = LessonContents.MemoryVerse;
        BiblePassage = LessonContents.BiblePassage;
        Introduction = LessonContents.Introduction;
        Outlines = LessonContents.Outlines;
        // The third outline marker and IsVisible both depend only on Outlines. With Outlines == 3,
        // Number3 is "3." and IsVisible is true. With any other count, including 2, Number3 is
        // null and IsVisible is false.
        Number3 = Outlines == 3 ? "3." : null;
        IsVisible = Outlines == 3;
        Outline1H = LessonContents.Outline1H;
        Outline2H = LessonContents.Outline2H;
        Outline3H = LessonContents.Outline3H;
        Outline1B = LessonContents.Outline1B;
        Outline2B = LessonContents.Outline2B;
        Outline3B = LessonContents.Outline3B;
        Conclusion = LessonContents.Conclusion;
        Question = LessonContents.Question;
        FurtherRead = LessonContents.FurtherRead;
        Assignment = LessonContents.Assignment;
        DateCreated = LessonContents.DateCreated;
        QuartersLable = LessonContents.QuartersLabel;
        LessonLabel = LessonContents.LessonLabel;
        BiblePassageLabel = LessonContents.BiblePassageLabel;
        MemoryVerseLabel = LessonContents.MemoryVerseLabel;
        OutlineLabel = LessonContents.OutlineLabel;
        IntroductionLabel = LessonContents.IntroductionLabel;
        ConclusionLabel = LessonContents.ConclusionLabel;
        FurtherReadLabel = LessonContents.FurtherReadLabel;
        AssignmentLabel = LessonContents.AssignmentLabel;
        QuestionLabel = LessonContents.QuestionLabel;
        Question2 = LessonContents.Question2;
        Rating = LessonContents.Rating;
        RatingLabel = LessonContents.RatingLabel;
        Weeks = LessonContents.Weeks;
        WeeksLabel = LessonContents.WeeksLabel;
        // Two lesson and year pairs get an extra image. For each, the address ends in the
        // lowercased Languages value followed by ".png", so Languages must be non-null here or
        // ToLower throws.
        if (Lesson == "L24" && CYear == "2021-2022")
        {
            ShowLessonImage = true;
            // L24LessonImage and ShowLessonImage are plain properties. Unlike Outline2Image, they
            // raise no notification when set.
            L24LessonImage = "https://lessons.example/images/lesson/2022/" + Languages.ToLower() + ".png";
        }
        if (Lesson == "L3" && CYear == "2022-2023")
        {
            // ShowOutline2Image and Outline2Image are generated observable properties, so setting
            // them notifies any bound view.
            ShowOutline2Image = true;
            Outline2Image = "https://lessons.example/images/lesson/2023/L3O2" +
                            Languages.ToLower() + ".png";
        }

        // The teacher-side fields, such as prayers, aims, plan, outlines and class activities, and
        // their labels are copied the same way whether or not IsTeacher is set.
        OpenPrayer = LessonContents.OpenPrayer;
        PreviousK = LessonContents.PreviousK;
        LessonAim = LessonContents.LessonAim;
        TeachingObj = LessonContents.TeachingObj;
        TeachingPlan = LessonContents.TeachingPlan;
        TextReview = LessonContents.TextReview;
        TeachingMethod = LessonContents.TeachingMethod;
        TimeMgt = LessonContents.TimeMgt;
        TOutline1 = LessonContents.TOutline1;
        ClassAct1 = LessonContents.ClassAct1;
        TOutline2 = LessonContents.TOutline2;
        ClassAct2 = LessonContents.ClassAct2;
        TOutline3 = LessonContents.TOutline3;
        ClassAct3 = LessonContents.ClassAct3;
        Summary = LessonContents.Summary;
        Evaluation = LessonContents.Evaluation;
        ClosePrayer = LessonContents.ClosePrayer;
        OpenPrayerLabel = LessonContents.OpenPrayerLabel;
        PreviousKLabel = LessonContents.PreviousKLabel;
        LessonAimLabel = LessonContents.LessonAimLabel;
        TeachingObjLabel = LessonContents.TeachingObjLabel;
        TeachingPlanLabel = LessonContents.TeachingPlanLabel;
        TextReviewLabel = LessonContents.TextReviewLabel;
        TeachingMethodLabel = LessonContents.TeachingMethodLabel;
        TimeMgtLabel = LessonContents.TimeMgtLabel;
        TOutline1Label = LessonContents.TOutline1Label;
        ClassAct1Label = LessonContents.ClassAct1Label;
        TOutline2Label = LessonContents.TOutline2Label;
        ClassAct2Label = LessonContents.ClassAct2Label;
        TOutline3Label = LessonContents.TOutline3Label;
        ClassAct3Label = LessonContents.ClassAct3Label;
        SummaryLabel = LessonContents.SummaryLabel;
        EvaluationLabel = LessonContents.EvaluationLabel;
        ClosePrayerLabel = LessonContents.ClosePrayerLabel;
        TodaysLesson = LessonContents.TodaysLesson;
        TeachersDiary = LessonContents.TeachersDiary;
        Opening = LessonContents.Opening;
    }

    private async void ShowHYMNPage()
    {
        await Application.Current.MainPage.Navigation.PushModalAsync(new HYMNPage());
    }

    /// <summary>
    /// The copy targets. QuestionLabel and IsVisible have private setters, so only this class can
    /// change them after loading.
    /// </summary>
    public int Id { get; set; }
    public string Quarters { get; set; }
    public string Lesson { get; set; }
    public string Topic { get; set; }
    public string Languages { get; set; }
    public string CYear { get; set; }
    public DateTime aDate { get; set; }
    public string lDate { get; set; }
    public string MemoryVerse { get; set; }
    public string BiblePassage { get; set; }
    public string Introduction { get; set; }
    public int Outlines { get; set; }
    public string Outline1H { get; set; }
    public string Outline2H { get; set; }
    public string Outline3H { get; set; }
    public string Outline1B { get; set; }
    public string Outline2B { get; set; }
    public string Outline3B { get; set; }
    public string Conclusion { get; set; }
    public string Question { get; set; }
    public string FurtherRead { get; set; }
    public string Assignment { get; set; }
    public DateTime DateCreated { get; set; }
    public string QuartersLable { get; set; }
    public string LessonLabel { get; set; }
    public string BiblePassageLabel { get; set; }
    public string MemoryVerseLabel { get; set; }
    public string OutlineLabel { get; set; }
    public string IntroductionLabel { get; set; }
    public string ConclusionLabel { get; set; }
    public string FurtherReadLabel { get; set; }
    public string AssignmentLabel { get; set; }
    public string QuestionLabel { get; private set; }
    public string Number3 { get; set; }
    public string Question2 { get; set; }
    public string Rating { get; set; }
    public string Weeks { get; set; }
    public string WeeksLabel { get; set; }
    public string RatingLabel { get; set; }
    public bool IsVisible { get; private set; }
    public bool ShowLessonImage { get; set; }
    public string L24LessonImage { get; set; }
    public string OpenPrayer { get; set; }
    public string PreviousK { get; set; }
    public string LessonAim { get; set; }
    public string TeachingObj { get; set; }
    public string TeachingPlan { get; set; }
    public string TextReview { get; set; }
    public string TeachingMethod { get; set; }
    public string TimeMgt { get; set; }
    public string TOutline1 { get; set; }
    public string ClassAct1 { get; set; }
    public string TOutline2 { get; set; }
    public string ClassAct2 { get; set; }
    public string TOutline3 { get; set; }
    public string ClassAct3 { get; set; }
    public string Summary { get; set; }
    public string Evaluation { get; set; }
    public string ClosePrayer { get; set; }
    public string TodaysLesson { get; set; }
    public string TeachersDiary { get; set; }
    public string Opening { get; set; }
    public bool TReadyfS { get; set; }
    public bool SReadyfS { get; set; }
    public string OpenPrayerLabel { get; set; }
    public string PreviousKLabel { get; set; }
    public string LessonAimLabel { get; set; }
    public string TeachingObjLabel { get; set; }
    public string TeachingPlanLabel { get; set; }
    public string TextReviewLabel { get; set; }
    public string TeachingMethodLabel { get; set; }
    public string TimeMgtLabel { get; set; }
    public string TOutline1Label { get; set; }
    public string ClassAct1Label { get; set; }
    public string TOutline2Label { get; set; }
    public string ClassAct2Label { get; set; }
    public string TOutline3Label { get; set; }
    public string ClassAct3Label { get; set; }
    public string SummaryLabel { get; set; }
    public string EvaluationLabel { get; set; }
    public string ClosePrayerLabel { get; set; }

    /// <summary>
    /// Each change first goes through a clamp. A value at or below MinFZH (22) is stored as 22 and
    /// hides the minus magnifier, while anything larger is stored and shows it. For example, 23
    /// then 22 gives 22 with the flag false. Setting the current value again does nothing and
    /// raises no notification.
    /// </summary>
    public int FontSizeHeadings
    {
        get => fontSizeHeadings;
        set
        {
            if (fontSizeHeadings != value)
            {
                if (value <= MinFZH)
                {
                    fontSizeHeadings = MinFZH;
                    ShowMinusMagnifier = false;
                }
                else
                {
                    fontSizeHeadings = value;
                    ShowMinusMagnifier = true;
                }

                OnPropertyChanged("FontSizeHeadings");
            }
        }
    }

    /// <summary>
    /// Clamps below MinAvatarZ (50) but allows 50 itself. The notification is raised on every set,
    /// even when the value is unchanged.
    /// </summary>
    public int AvatarSize
    {
        get => avatarSize;
        set
        {
            if (avatarSize != value)
            {
                if (value < MinAvatarZ)
                {
                    avatarSize = MinAvatarZ;
                }
                else
                {
                    avatarSize = value;
                }
            }

            OnPropertyChanged("AvatarSize");
        }
    }

    /// <summary>
    /// Same clamp as AvatarSize, with MinFZDate (11) as the floor. Like AvatarSize, it notifies on
    /// every set and does not touch ShowMinusMagnifier.
    /// </summary>
    public int FontSizeDate
    {
        get => fontSizeDate;
        set
        {
            if (fontSizeDate != value)
            {
                if (value < MinFZDate)
                {
                    fontSizeDate = MinFZDate;
                }
                else
                {
                    fontSizeDate = value;
                }
            }

            OnPropertyChanged("FontSizeDate");
        }
    }

    private bool showMinusMagnifier;

    /// <summary>
    /// A single flag written by six font-size setters, so whichever setter runs last decides its
    /// value. The setter notifies even when the value is the same.
    /// </summary>
    public bool ShowMinusMagnifier
    {
        get => showMinusMagnifier;
        set
        {
            showMinusMagnifier = value;
            OnPropertyChanged("ShowMinusMagnifier");
        }
    }

    /// <summary>
    /// A value at or below MinFZ (15) is replaced by MinIconZ (120), and any larger value is kept.
    /// For example, 14 becomes 120 and 16 stays 16. This setter does not touch ShowMinusMagnifier.
    /// </summary>
    public int IconSize
    {
        get => iconSize;
        set
        {
            if (iconSize != value)
            {
                if (value <= MinFZ)
                {
                    iconSize = MinIconZ;
                }
                else
                {
                    iconSize = value;
                }

                OnPropertyChanged("IconSize");
            }
        }
    }

    /// <summary>
    /// Same clamp-and-flag pattern as FontSizeHeadings, with MinFZSH (20) as the floor.
    /// </summary>
    public int FontSizeSubHeadings
    {
        get => fontSizeSubHeadings;
        set
        {
            if (fontSizeSubHeadings != value)
            {
                if (value <= MinFZSH)
                {
                    fontSizeSubHeadings = MinFZSH;
                    ShowMinusMagnifier = false;
                }
                else
                {
                    fontSizeSubHeadings = value;
                    ShowMinusMagnifier = true;
                }

                OnPropertyChanged("FontSizeSubHeadings");
            }
        }
    }

    /// <summary>
    /// Same pattern, with MinFZMSH (18) as the floor.
    /// </summary>
    public int FontSizeMidSubHeadings
    {
        get => fontSizeMidSubHeadings;
        set
        {
            if (fontSizeMidSubHeadings != value)
            {
                if (value <= MinFZMSH)
                {
                    fontSizeMidSubHeadings = MinFZMSH;
                    ShowMinusMagnifier = false;
                }
                else
                {
                    fontSizeMidSubHeadings = value;
                    ShowMinusMagnifier = true;
                }

                OnPropertyChanged("FontSizeMidSubHeadings");
            }
        }
    }

    /// <summary>
    /// Same pattern, with MinFZB (12) as the floor.
    /// </summary>
    public int FontSizeBody
    {
        get => fontSizeBody;
        set
        {
            if (fontSizeBody != value)
            {
                if (value <= MinFZB)
                {
                    fontSizeBody = MinFZB;
                    ShowMinusMagnifier = false;
                }
                else
                {
                    fontSizeBody = value;
                    ShowMinusMagnifier = true;
                }

                OnPropertyChanged("FontSizeBody");
            }
        }
    }

    /// <summary>
    /// Same pattern, with MinFZB2 (14) as the floor. In both size commands this is the last setter
    /// that writes ShowMinusMagnifier, so its result is the flag the view ends up with.
    /// </summary>
    public int FontSizeBody2
    {
        get => fontSizeBody2;
        set
        {
            if (fontSizeBody2 != value)
            {
                if (value <= MinFZB2)
                {
                    fontSizeBody2 = MinFZB2;
                    ShowMinusMagnifier = false;
                }
                else
                {
                    fontSizeBody2 = value;
                    ShowMinusMagnifier = true;
                }

                OnPropertyChanged("FontSizeBody2");
            }
        }
    }

    /// <summary>
    /// Same pattern, with MinFZB3 (16) as the floor. Neither size command changes this value.
    /// </summary>
    public int FontSizeBody3
    {
        get => fontSizeBody3;
        set
        {
            if (fontSizeBody3 != value)
            {
                if (value <= MinFZB3)
                {
                    fontSizeBody3 = MinFZB3;
                    ShowMinusMagnifier = false;
                }
                else
                {
                    fontSizeBody3 = value;
                    ShowMinusMagnifier = true;
                }

                OnPropertyChanged("FontSizeBody3");
            }
        }
    }

    /// <summary>
    /// The generator exposes this method as IncreaseFontSizeCommand. Each size rises by one through
    /// its setter, so every clamp and notification applies. From the starting sizes, one call gives
    /// headings 23, body 13 and body2 15, and ShowMinusMagnifier ends true.
    /// </summary>
    [RelayCommand]
    private void IncreaseFontSize()
    {
        AvatarSize += 1;
        FontSizeHeadings += 1;
        FontSizeDate += 1;
        FontSizeSubHeadings += 1;
        FontSizeMidSubHeadings += 1;
        FontSizeBody += 1;
        FontSizeBody2 += 1;
        IconSize += 1;
    }

    /// <summary>
    /// Exposed as DecreaseFontSizeCommand. Each size drops by one and its setter stops it at its
    /// floor. For example, body2 at 15 goes to 14, which is at MinFZB2, so the flag ends false.
    /// Because IconSize starts at 80 and the step is 1, it stays well above the threshold where its
    /// setter would jump to 120.
    /// </summary>
    [RelayCommand]
    private void DecreaseFontSize()
    {
        AvatarSize -= 1;
        FontSizeHeadings -= 1;
        FontSizeDate -= 1;
        FontSizeSubHeadings -= 1;
        FontSizeMidSubHeadings -= 1;
        FontSizeBody -= 1;
        FontSizeBody2 -= 1;
        IconSize -= 1;
    }
}
