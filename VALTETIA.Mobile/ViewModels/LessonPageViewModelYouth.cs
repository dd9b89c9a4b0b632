/*
 * Prepares one youth lesson for display and lets the reader scale its text. The constructor copies
 * a ContentsData record and a LanguagesData record into flat bindable properties through
 * LessonDisplayInit, so the page binds to lesson text and translated labels from the view model
 * itself, and it sets the leader or student mode flags. After construction, each size property
 * clamps at its own minimum. The increase and decrease commands move several sizes by one point
 * together, while ShowMinusMagnifier reports whether shrinking is still possible. A separate
 * command opens the hymn page modally.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VALTETIA.Mobile.Views;
using VALTETIA.SharedLibrary.Data;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace VALTETIA.Mobile.ViewModels
{
    public partial class LessonPageViewModelYouth : BaseViewModel
    {
        /// <summary>
        /// Leaves every lesson property at its default; the full constructor chains to it before
        /// filling them.
        /// </summary>
        public LessonPageViewModelYouth()
        {
        }

        /// <summary>
        /// Builds the view model for one lesson. Both contents and languageData are dereferenced
        /// during initialisation, so neither may be null. studentMode decides which mode flags are
        /// true, and each branch sets the leader and student flags as opposites.
        /// </summary>
        public LessonPageViewModelYouth(ContentsData contents, bool studentMode, System.Collections.ObjectModel.ObservableCollection<ContentsData> contentsCollection, LanguagesData languageData) : this()
        {
            // Guard on the inherited IsBusy flag: if it is already set, the constructor returns at
            // once and leaves the lesson, labels, modes and Title all unset.
            if (IsBusy)
            {
                return;
            }
            
            // IsBusy stays true for the whole set-up and is cleared only at the end, so an
            // exception in LessonDisplayInit leaves it true.
            IsBusy = true;
            // Both records must be assigned before LessonDisplayInit, which reads them through
            // these get-only properties.
            LanguageData = languageData;
            LessonContents = contents;
            
            // StudentMode and LeaderMode are generated observable properties and raise change
            // notifications here; IsLeader and IsStudent are plain properties that mirror the same
            // choice without notifying.
            if (studentMode)
            {
                IsLeader = false;
                LeaderMode = false;
                StudentMode = true;
            }
            else
            {
                IsLeader = true;
                StudentMode = false;
                LeaderMode = true;
            }
            // Copied after the branch so IsStudent equals StudentMode in both cases.
            IsStudent = StudentMode;

            LessonDisplayInit();

            // Combines lesson and topic, e.g. Lesson "L3" and Topic "Faith" give "L3: Faith".
            Title = contents.Lesson + ": " + contents.Topic;

            IsBusy = false;
        }

        /// <summary>
        /// Get-only, so the lesson shown cannot be swapped after construction; another lesson needs
        /// a new view model.
        /// </summary>
        public ContentsData LessonContents { get; }

        public LanguagesData LanguageData { get; }

        public bool IsLeader { get; set; }

        public bool IsStudent { get; set; }
        
        /// <summary>
        /// The minimums read by the backing-property initialisers further down are static because a
        /// field initialiser cannot read instance members; MinFZ and MinIconZ are only read in
        /// setters and methods.
        /// </summary>
        private static int MinAvatarZ = 50;
        
        private int MinFZ = 15;
        
        private static int MinFZDate = 11;
        
        private int MinIconZ = 120;

        private static int MinFZH = 22;

        private static int MinFZSH = 20;

        private static int MinFZMSH = 18;

        private static int MinFZB = 12;

        private static int MinFZB2 = 14;

        private static int MinFZB3 = 16;

        /// <summary>
        /// Flat copies of the lesson fields, filled by LessonDisplayInit; they are plain
        /// auto-properties without change notification, so later assignments do not refresh a bound
        /// view.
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
        /// <summary>
        /// Translated headings from LanguagesData, except QuartersLable and LessonLabel, which come
        /// from the lesson record itself.
        /// </summary>
        public string QuartersLable { get; set; }
        public string LessonLabel { get; set; }
        public string BiblePassageLabel { get; set; }
        public string MemoryVerseLabel { get; set; }
        public string OutlineLabel { get; set; }
        public string IntroductionLabel { get; set; }
        public string ConclusionLabel { get; set; }
        public string FurtherReadLabel { get; set; }
        public string AssignmentLabel { get; set; }
        /// <summary>
        /// QuestionLabel and IsVisible have private setters, so only code in this class decides
        /// them.
        /// </summary>
        public string QuestionLabel { get; private set; }
        public string Number3 { get; set; }
        public string Question2 { get; set; }
        public string Rating { get; set; }
        public string Weeks { get; set; }
        public string WeeksLabel { get; set; }
        public string RatingLabel { get; set; }
        public bool IsVisible { get; private set; }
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
        public string AvatarBGColor { get; set; }
        public string LessonNo { get; set; }

        /// <summary>
        /// Copies each displayed value from LessonContents and LanguageData into this view model's
        /// properties and derives the few values that depend on content. The constructor calls it
        /// once; calling it again overwrites the copied values from the same two records.
        /// </summary>
        protected void LessonDisplayInit()
        {
            // The icon backing value starts at 80; assigning through the IconSize setter raises it
            // to MinIconZ (120) and sends a change notification.
            IconSize = MinIconZ;
            LessonNo = LessonContents.LessonNo;
            AvatarBGColor = LessonContents.AvatarBGColor;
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
            // Only a three-outline lesson shows the third number: Outlines 3 gives Number3 "3."
            // and IsVisible true, while 2 or any other count clears the number and hides it.
            // Outline3H and Outline3B are still copied either way.
            if (Outlines == 3)
            {
                Number3 = "3.";
                IsVisible = true;
            }
            else
            {
                Number3 = null;
                IsVisible = false;
            }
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
            Question2 = LessonContents.Question2;
            Rating = LessonContents.Rating;
            RatingLabel = LessonContents.RatingLabel;
            Weeks = LessonContents.Weeks;
            WeeksLabel = LessonContents.WeeksLabel;

            // Exact string match on both lesson and year, so only that one lesson shows an image
            // under the second outline. For it Languages must not be null, because its lower-cased
            // value forms part of the image address. For other lessons the image properties keep
            // their defaults.
            if (Lesson == "L3" && CYear == "2022-2023")
            {
                ShowOutline2Image = true;
                Outline2Image = "https://lessons.example/images/lesson/2023/L3O2" + Languages.ToLower() + ".png";
            }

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

            // Headings come from the language record, so they follow the chosen language while the
            // lesson text comes from the contents record.
            OpenPrayerLabel = LanguageData.OpenPrayer;
            PreviousKLabel = LanguageData.PreviousK;
            BiblePassageLabel = LanguageData.BiblePassage;
            MemoryVerseLabel = LanguageData.MemoryVerse;
            LessonAimLabel = LanguageData.LessonAim;
            TeachingObjLabel = LanguageData.TeachingObj;
            TeachingPlanLabel = LanguageData.TeachingPlan;
            TextReviewLabel = LanguageData.TextReview;
            TeachingMethodLabel = LanguageData.TeachingMethod;
            TimeMgtLabel = LanguageData.TimeMgt;
            TOutline1Label = LanguageData.TOutline1;
            ClassAct1Label = LanguageData.ClassAct1;
            TOutline2Label = LanguageData.TOutline2;
            ClassAct2Label = LanguageData.ClassAct2;
            TOutline3Label = LanguageData.TOutline3;
            ClassAct3Label = LanguageData.ClassAct3;
            SummaryLabel = LanguageData.Summary;
            EvaluationLabel = LanguageData.Evaluation;
            ClosePrayerLabel = LanguageData.ClosePrayer;
            TodaysLesson = LanguageData.TodaysLesson;
            TeachersDiary = LanguageData.TeachersDiary;
            Opening = LanguageData.Opening;
            QuartersLable = LessonContents.QuartersLabel;
            LessonLabel = LessonContents.LessonLabel;
            BiblePassageLabel = LanguageData.BiblePassage;
            MemoryVerseLabel = LanguageData.MemoryVerse;
            OutlineLabel = LanguageData.Outlines;
            IntroductionLabel = LanguageData.Introduction;
            ConclusionLabel = LanguageData.Conclusion;
            FurtherReadLabel = LanguageData.FurtherReading;
            AssignmentLabel = LanguageData.Assignment;
            QuestionLabel = LanguageData.Question;
        }

        /// <summary>
        /// Fields marked ObservableProperty get generated public properties (ShowOutline1Image,
        /// ShowOutline2Image, Outline1Image, Outline2Image) that raise change notifications; set
        /// those properties, not the fields, or the view will not update.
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
        /// The RelayCommand attribute generates ShowAnthemPageCommand for binding; it awaits a
        /// modal push of a new HYMNPage onto the navigation of the application's current main page.
        /// </summary>
        [RelayCommand]
        private async Task ShowAnthemPage()
        {
            await Application.Current.MainPage.Navigation.PushModalAsync(new HYMNPage());
        }

        /// <summary>
        /// Backing fields for the generated StudentMode and LeaderMode properties set by the
        /// constructor.
        /// </summary>
        [ObservableProperty]
        private bool studentMode;

        [ObservableProperty]
        private bool leaderMode;

        /// <summary>
        /// Private auto-properties backing the clamped public size properties; each starts at its
        /// minimum, so the page opens at the smallest sizes.
        /// </summary>
        private int avatarSize { get; set; } = MinAvatarZ;
        
        private int fontSizeHeadings { get; set; } = MinFZH;
        
        private int fontSizeSubHeadings { get; set; } = MinFZSH;
        
        private int fontSizeMidSubHeadings { get; set; } = MinFZMSH;
        
        private int fontSizeBody { get; set; } = MinFZB;
        
        private int fontSizeBody2 { get; set; } = MinFZB2;
        
        private int fontSizeBody3 { get; set; } = MinFZB3;
        
        private int fontSizeDate { get; set; } = MinFZDate;

        /// <summary>
        /// A value at or below MinFZH stores MinFZH and hides the minus magnifier; anything larger
        /// is stored and shows it. An unchanged value does nothing. From 22, a decrease asks for
        /// 21, which differs, so 22 is stored again, the magnifier is hidden and a notification
        /// still fires.
        /// </summary>
        public int FontSizeHeadings
        {
            get { return fontSizeHeadings; }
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
        /// Values below MinAvatarZ are clamped to 50. Unlike the font setters, this one notifies
        /// even when the value is unchanged, and it never touches ShowMinusMagnifier.
        /// </summary>
        public int AvatarSize
        {
            get { return avatarSize; }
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
        /// Same clamping as AvatarSize with a floor of 11; notifies on every assignment and leaves
        /// ShowMinusMagnifier alone.
        /// </summary>
        public int FontSizeDate
        {
            get { return fontSizeDate; }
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

        /// <summary>
        /// Each clamped font setter overwrites this, so its final value comes from whichever of
        /// them is assigned last.
        /// </summary>
        private bool showMinusMagnifier;

        /// <summary>
        /// Notifies on every assignment, even when the value is unchanged.
        /// </summary>
        public bool ShowMinusMagnifier
        {
            get {
                return showMinusMagnifier;
            }
            set {
                showMinusMagnifier = value;
                OnPropertyChanged("ShowMinusMagnifier");
            }
        }
        private int iconSize { get; set; } = 80;

        /// <summary>
        /// Notifies only when the stored value differs, and does not affect ShowMinusMagnifier.
        /// </summary>
        public int IconSize
        {
            get { return iconSize; }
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
        /// Same pattern as FontSizeHeadings with floor MinFZSH (20).
        /// </summary>
        public int FontSizeSubHeadings
        {
            get { return fontSizeSubHeadings; }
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
        /// Same pattern with floor MinFZMSH (18).
        /// </summary>
        public int FontSizeMidSubHeadings
        {
            get { return fontSizeMidSubHeadings; }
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
        /// Same pattern with floor MinFZB (12).
        /// </summary>
        public int FontSizeBody
        {
            get { return fontSizeBody; }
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
        /// Same pattern with floor MinFZB2 (14).
        /// </summary>
        public int FontSizeBody2
        {
            get { return fontSizeBody2; }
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
        /// Same pattern with floor MinFZB3 (16).
        /// </summary>
        public int FontSizeBody3
        {
            get { return fontSizeBody3; }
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
        /// Adds one to each size in turn. FontSizeBody2 is the last setter here that writes
        /// ShowMinusMagnifier, so it decides the final state. Example from the starting sizes: body
        /// 12 becomes 13, headings 22 become 23, Body2 14 becomes 15 and the minus magnifier shows.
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
        /// Subtracts one from each size; at a floor the setter stores the floor again. After one
        /// increase from the start, one decrease returns body to 12 and headings to 22, and
        /// FontSizeBody2 going from 15 to 14 reaches its floor and hides the minus magnifier.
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
}
