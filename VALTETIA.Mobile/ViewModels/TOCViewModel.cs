/*
 * Backs a table-of-contents view that lists languages and shows manual entries grouped by quarter.
 * The constructor sets the background colour and starts GetTableOfContentCommandAsync, which fills
 * TableOfContentsList from the cached MultipleContentsData and then calls OnSelectedTOCChangeAsync
 * with cache reading forced. Setting SelectedTOC calls OnSelectedTOCChangeAsync again. That method
 * gets contents through GetManualContent, which reads the cache or the Refit endpoint, reads
 * labels through GlobalModule's cache readers, and refills ManualContents and the four quarter
 * collections. IsBusy and IsBusyII each keep one of the two loaders from running twice at once,
 * and IsFirstLoad makes the first content load come from the cache.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VALTETIA.Mobile.Resources.Culture;
using VALTETIA.Mobile.Services;
using VALTETIA.Mobile.Views;
using VALTETIA.SharedLibrary.Data;
using MonkeyCache.FileStore;
using Refit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using Xamarin.Essentials;
using Microsoft.AppCenter.Crashes;
using TimeSpan = System.TimeSpan;
using System.Net.Http;
using VALTETIA.Mobile.Models;
using Microsoft.AppCenter.Analytics;

namespace VALTETIA.Mobile.ViewModels
{
	public partial class TOCViewModel : BaseViewModel
	{
		/// <summary>
		/// Refit client created once for each view model instance against GlobalModule.BaseUri;
		/// only GetManualContent calls it.
		/// </summary>
		private readonly IEndPointService _endPointService = RestService.For<IEndPointService>(GlobalModule.BaseUri);
		/// <summary>
		/// Language code of the last load started from the SelectedTOC setter. Choosing an item
		/// with the same code does not reload, and the offline branch reloads this code from the
		/// cache.
		/// </summary>
		private string LastSelectedLanguage;
		[ObservableProperty]
		private string displayTitle;
		[ObservableProperty]
		private string firstQuarterTitle;
		[ObservableProperty]
		private string secondQuarterTitle;
		[ObservableProperty]
		private string thirdQuarterTitle;
		[ObservableProperty]
		private string fourthQuarterTitle;
		[ObservableProperty]
		private string iS1;
		[ObservableProperty]
		private string iS2;
		[ObservableProperty]
		private string iS3;
		[ObservableProperty]
		private string iS4;
		[ObservableProperty]
		private string yAYATitle;

		[ObservableProperty]
		private string q1ReviewWeekLabel;
		[ObservableProperty]
		private string q2ReviewWeekLabel;
		[ObservableProperty]
		private string q3ReviewWeekLabel;
		[ObservableProperty]
		private string q4ReviewWeekLabel;
		[ObservableProperty]
		private string q1ReviewLessonLabel;
		[ObservableProperty]
		private string q2ReviewLessonLabel;
		[ObservableProperty]
		private string q3ReviewLessonLabel;
		[ObservableProperty]
		private string q4ReviewLessonLabel;

		[ObservableProperty]
		private string bColor;
		/// <summary>
		/// Changing IsStudent also raises change notifications for IsTeacher, BColor and
		/// ShownManual.
		/// </summary>
		[ObservableProperty]
		[NotifyPropertyChangedFor(nameof(IsTeacher), nameof(BColor), nameof(ShownManual))]
		private bool isStudent = true;

		[ObservableProperty]
		private string shownManual = AppResource.MANUAL_STUDENT;

		public ObservableCollection<LanguagesData> TableOfContentsList { get; private set; }
		public ObservableCollection<ContentsData> ManualContents { get; private set; }
		public ObservableCollection<ContentsData> ManualTOC { get; private set; }
		public ObservableCollection<ContentsData> ManualTOC2 { get; private set; }
		public ObservableCollection<ContentsData> ManualTOC3 { get; private set; }
		public ObservableCollection<ContentsData> ManualTOC4 { get; private set; }
		public ObservableCollection<ContentsData> YAYA { get; private set; }

		private string systemPink = "#fe6954";

		private string systemTeal = "#5AC8FA";
		private string systemDark = "#000000";

		/// <summary>
		/// Same key that ReadTOCFromCache reads straight from GlobalModule, so the language list
		/// and the manual contents come from one cached MultipleContentsData entry.
		/// </summary>
		private readonly string CachedManualContent = GlobalModule.CachedAccessories;
		[ObservableProperty]
		private bool notBusy;
		/// <summary>
		/// Language data for the current selection, replaced on each successful load by
		/// GlobalModule.ReadTOCFromCache. Its prices and label texts are copied onto every shown
		/// entry.
		/// </summary>
		private LanguagesData _LD;
		private LanguagesData selectedTOC;

		/// <summary>
		/// While true, GetManualContent returns the cached entry whatever the connectivity. It is
		/// cleared by the first content load.
		/// </summary>
		private bool IsFirstLoad = true;
		public LanguagesData SelectedTOC
		{
			get => selectedTOC;
			set
			{
				// OnSelectedTOCChangeAsync is not awaited below, so NotBusy becomes true again
				// before the load it starts has finished.
				NotBusy = false;

				// When online, only a non-null item different from the current one is applied, and
				// a reload starts only if its language code differs from the last one. When
				// offline, the value is ignored and the last language is reloaded from the cache.
				if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
				{
					if (value != null && selectedTOC != value)
					{
						selectedTOC = value;

						SelectedFlag = selectedTOC.Flag;
						DisplayTitle = selectedTOC.TOC;
						SelectedLanguage = selectedTOC.Code;

						if(LastSelectedLanguage != SelectedLanguage)
							OnSelectedTOCChangeAsync(SelectedLanguage,false);

                        LastSelectedLanguage = SelectedLanguage;
                    }
				}
				else
				{
					OnSelectedTOCChangeAsync(LastSelectedLanguage, true);
				}

                NotBusy = true;
            }
		}

		public Command GetSelectedItemCommand { get; }

		public string SelectedLanguage { get; set; }

		/// <summary>
		/// The theme is read once, when the view model is created, and all the colour choices below
		/// use that value.
		/// </summary>
		private OSAppTheme currentTheme = Application.Current.RequestedTheme;

		/// <summary>
		/// Holds the entry last read by ReadTOCFromCache. GetTableOfContentCommandAsync reads its
		/// QuartersList to pick the starting language.
		/// </summary>
		private MultipleContentsData valtetiaMultipleContentData = new MultipleContentsData();

		public TOCViewModel()
		{
			SetAppTheme();

			TableOfContentsList = new ObservableCollection<LanguagesData>();
			_LD = new LanguagesData();

			ManualContents = new ObservableCollection<ContentsData>();
			ManualTOC = new ObservableCollection<ContentsData>();
			ManualTOC2 = new ObservableCollection<ContentsData>();
			ManualTOC3 = new ObservableCollection<ContentsData>();
			ManualTOC4 = new ObservableCollection<ContentsData>();
			YAYA = new ObservableCollection<ContentsData>();

			// Not awaited, so the constructor returns before loading ends. Exceptions are caught
			// inside that method.
			GetTableOfContentCommandAsync();
		}


		protected void SetAppTheme()
		{
			if (currentTheme == OSAppTheme.Dark)
			{
				BColor = systemDark;
			}
			else
			{
				BColor = systemTeal;
			}
		}

		[RelayCommand]
		private async void BulkPurchase(string caller)
		{
			if (caller == "t")
			{
				caller = "teacher";
			}

			await Application.Current.MainPage.DisplayAlert($"{AppResource.INFORMATION}", $"{AppResource.NOT_AVAILABLE}", $"OK"); 
		}

		public bool IsTeacher => !isStudent;
		[RelayCommand]
		private void ShowTeacherTOCView()
		{
            if (currentTheme == OSAppTheme.Dark)
            {
                BColor = systemDark;
            }
            else
            {
                BColor = systemPink;
            }

            ShownManual = AppResource.MANUAL_TEACHER;

			IsStudent = false;
		}

		[RelayCommand]
		private void ShowStudentTOCView()
		{
			if (currentTheme == OSAppTheme.Dark)
			{
				BColor = systemDark;
			}
			else
			{
				BColor = systemTeal;
			}

			ShownManual = AppResource.MANUAL_STUDENT;

			IsStudent = true;
		}

		/// <summary>
		/// Get Manual Contents API and Cache
		/// </summary>
		/// <returns></returns>
		protected async Task<MultipleContentsData> GetManualContent(string language, bool readFromCache)
		{
			// The cache is used when reading is forced, on the first load, or when access is not
			// full Internet and the cached entry has not expired. For example, the first load
			// still reads the cache when online. This path also sets trial to 1, which stops the
			// catch block in OnSelectedTOCChangeAsync from retrying.
			if ( ((Connectivity.NetworkAccess != NetworkAccess.Internet && !Barrel.Current.IsExpired(CachedManualContent)) || IsFirstLoad) || readFromCache)
			{
				IsFirstLoad = false;
                trial = 1;
				return Barrel.Current.Get<MultipleContentsData>(CachedManualContent);
			}
			else
			{
				if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
				{
					// A network failure here throws into the catch block of
					// OnSelectedTOCChangeAsync.
					var results = await _endPointService.GetAccessory2(language);
					if(results is not null)
					{
						// A non-empty result replaces the cache entry for GlobalModule.ExpiryDays
						// days. An empty list falls back to the cached entry if it has not
						// expired, and otherwise gives null.
						if(results.ContentsList.Count() > 0)
						{
							Barrel.Current.Add(key: CachedManualContent, data: results, expireIn: TimeSpan.FromDays(GlobalModule.ExpiryDays));
							return results;
						}
						else
						{
							if (!Barrel.Current.IsExpired(key: CachedManualContent))
								return Barrel.Current.Get<MultipleContentsData>(key: CachedManualContent);
							else
								return null;
						}
						
					}
						
				}
				else
				{
					// Reached when there is no Internet or constrained access and the cached entry
					// has expired.
					await Application.Current.MainPage.DisplayAlert($"{AppResource.ERROR}", $"{AppResource.NO_INTERNET}", $"OK");
				}
			}

			// Also returned when the endpoint gives null.
			return null;


		}

        /// <summary>
        /// Retry flag. At 0 the catch block in OnSelectedTOCChangeAsync retries once from the
        /// cache. It is set to 1 after that retry or after any cache read in GetManualContent.
        /// </summary>
        int trial = 0;
        protected async void OnSelectedTOCChangeAsync(string language,bool readFromCache)
		{
			// A call made while a load is running is dropped. The retry from the catch block gets
			// through because IsBusy is cleared just before it.
			if (IsBusy)
				return;

			try
			{
				if (IsBusy == false)
					IsBusy = true;

				// Collections are emptied before the await, so they stay empty if no contents come
				// back.
				ClearObservables();

				SelectedLanguage = language;

                var contents = await GetManualContent(language, readFromCache);

				IsFirstLoad = false;

                if (contents is null)
					return;

                // Labels are loaded for the language of the Q1 quarter entry in the returned
                // contents, not for the argument. With no Q1 entry, FirstOrDefault gives null and
                // the dereference throws into the catch block.
                language = contents.QuartersList.FirstOrDefault(ql => ql.Code == "Q1").Languages;
                SelectedLanguage = language;

				// Each tuple holds per-quarter values, Item1 to Item4 for Q1 to Q4.
				_LD = await GlobalModule.ReadTOCFromCache(language);
                (string, string, string, string) quarters = await GlobalModule.ReadQuartersFromCache(language);
                (string, string, string, string) reviewWeek = await GlobalModule.ReadReviewWeekLabelsFromCache(language);
                (string, string, string, string) reviewLesson = await GlobalModule.ReadReviewLessonLabelsFromCache(language);

                SelectedFlag = _LD.Flag;
				DisplayTitle = _LD.TOC;
				Title = $"{_LD.Descrip} - {_LD.TOC}";

				IS1 = _LD.IS1;
				IS2 = _LD.IS2;
				IS3 = _LD.IS3;
				IS4 = _LD.IS4;
				YAYATitle = _LD.YAYA;

                Q1ReviewWeekLabel = reviewWeek.Item1;
                Q2ReviewWeekLabel = reviewWeek.Item2;
                Q3ReviewWeekLabel = reviewWeek.Item3;
                Q4ReviewWeekLabel = reviewWeek.Item4;

                Q1ReviewLessonLabel = reviewLesson.Item1;
                Q2ReviewLessonLabel = reviewLesson.Item2;
                Q3ReviewLessonLabel = reviewLesson.Item3;
                Q4ReviewLessonLabel = reviewLesson.Item4;

                FirstQuarterTitle = quarters.Item1;
                SecondQuarterTitle = quarters.Item2;
                ThirdQuarterTitle = quarters.Item3;
                FourthQuarterTitle = quarters.Item4;

                // Only entries whose Rating equals "AO" are shown. Each gets prices and label
                // texts from _LD, goes into the quarter collection that matches its Quarters code
                // (or none if the code matches no quarter), and always goes into ManualContents.
                foreach (var db in contents.ContentsList.Where(a => a.Rating == "AO"))
				{
					db.PriceTeacher = _LD.PriceTeacher;
					db.Price = _LD.PriceStudent;
					db.PriceActual = _LD.PriceStudentA;
					db.PriceActualTeacher = _LD.PriceTeacherA;

					#region MANUAL LABELS

					db.AssignmentLabel = _LD.Assignment;
					db.BiblePassageLabel = _LD.BiblePassage;
					db.ConclusionLabel = _LD.Conclusion;
					db.FurtherReadLabel = _LD.FurtherReading;
					db.IntroductionLabel = _LD.Introduction;
					db.LanguageLabel = _LD.Descrip;
					db.MemoryVerseLabel = _LD.MemoryVerse;
					db.OutlineLabel = _LD.Outlines;
					db.QuestionLabel = _LD.Question;
					db.SReadyfS = _LD.SReadyfS;
					db.TReadyfS = _LD.TReadyfS;
					db.OpenPrayerLabel = _LD.OpenPrayer;
					db.PreviousKLabel = _LD.PreviousK;
					db.LessonAimLabel = _LD.LessonAim;
					db.TeachingObjLabel = _LD.TeachingObj;
					db.TeachingPlanLabel = _LD.TeachingPlan;
					db.TextReviewLabel = _LD.TextReview;
					db.TeachingMethodLabel = _LD.TeachingMethod;
					db.TimeMgtLabel = _LD.TimeMgt;
					db.TOutline1Label = _LD.TOutline1;
					db.ClassAct1Label = _LD.ClassAct1;
					db.TOutline2Label = _LD.TOutline2;
					db.ClassAct2Label = _LD.ClassAct2;
					db.TOutline3Label = _LD.TOutline3;
					db.ClassAct3Label = _LD.ClassAct3;
					db.SummaryLabel = _LD.Summary;
					db.EvaluationLabel = _LD.Evaluation;
					db.ClosePrayerLabel = _LD.ClosePrayer;
					db.TodaysLesson = _LD.TodaysLesson;
					db.TeachersDiary = _LD.TeachersDiary;
					db.Opening = _LD.Opening;	

					#endregion

					#region ADDING MANUAL ONLY
					if (db.Quarters == "Q1")
						ManualTOC.Add(db);
					if (db.Quarters == "Q2")
						ManualTOC2.Add(db);
					if (db.Quarters == "Q3")
						ManualTOC3.Add(db);
					if (db.Quarters == "Q4")
						ManualTOC4.Add(db);
					#endregion

					#region ADDING ALL MANUAL
					ManualContents.Add(db);

					#endregion

				}
			}
			catch (Exception e)
			{
				// Reports the exception to App Center, tagged with the method and file name.
				Crashes.TrackError(e, new Dictionary<string, string> { { "OnSeclectedTOCChangeAsync", "TOCViewModel.cs" } });

				await Application.Current.MainPage.DisplayAlert($"{AppResource.ERROR}", $"{AppResource.NO_INTERNET}", $"OK");

                IsBusy = false;
                // The retry from the cache is not awaited, so the finally block runs while it may
                // still be loading.
                if (trial == 0)
                {
                    OnSelectedTOCChangeAsync(SelectedLanguage, true);
                }
                trial = 1;
            }
            finally
			{
				IsBusy = false;
			}
		}

		/// <summary>
		/// Empties the entry collections, leaving TableOfContentsList unchanged.
		/// </summary>
		private void ClearObservables()
		{
			ManualTOC.Clear();
			ManualContents.Clear();
			YAYA.Clear();
			ManualTOC2.Clear();
			ManualTOC3.Clear();
			ManualTOC4.Clear();
		}

		/// <summary>
		/// Separate busy flag for the language-list load, so it does not block
		/// OnSelectedTOCChangeAsync, which uses IsBusy.
		/// </summary>
		private bool isBusyII;
		public bool IsBusyII
		{
			get { return isBusyII; }
			set
			{
				if (isBusyII != value)
				{
					isBusyII = value;
					OnPropertyChanged(nameof(IsBusyII));
				}
			}
		}

		/// <summary>
		/// Returns the cached language list and keeps the whole cached entry in
		/// valtetiaMultipleContentData. When the entry has expired, it shows the no-internet alert
		/// and returns null.
		/// </summary>
		private async Task<IEnumerable<LanguagesData>> ReadTOCFromCache()
		{
			IEnumerable<LanguagesData> ret = null;
			if (!Barrel.Current.IsExpired(key: GlobalModule.CachedAccessories))
			{
				valtetiaMultipleContentData = Barrel.Current.Get<MultipleContentsData>(key: GlobalModule.CachedAccessories);
				ret = valtetiaMultipleContentData.LanguageDataList;
			}
			else
			{
				await Application.Current.MainPage.DisplayAlert($"{AppResource.ERROR}", $"{AppResource.NO_INTERNET}", $"OK");
			}
			return ret;
		}

		private async Task GetTableOfContentCommandAsync()
		{

			if (IsBusyII)
				return;

			try
			{

				if (IsBusyII == false)
					IsBusyII = true;

				NotBusy = false;

				TableOfContentsList.Clear();

				var ltd = await ReadTOCFromCache();

                if (ltd is null)
                    return;

				// The starting language comes from the Q1 entry of the cached quarters, and a
				// missing Q1 entry throws into the catch block.
				SelectedLanguage = valtetiaMultipleContentData.QuartersList.FirstOrDefault(q=>q.Code == "Q1").Languages;

                foreach (var l in ltd)
				{
					// The shown text becomes the description and TOC joined by " - ". This
					// overwrites TOC on the objects held in valtetiaMultipleContentData.
					l.TOC = $"{l.Descrip} - {l.TOC}";

					TableOfContentsList.Add(l);
				}

				ClearObservables();

				// Forces the cache path in GetManualContent for this first content load.
				IsFirstLoad = true;
				OnSelectedTOCChangeAsync(SelectedLanguage,true);
			}
			catch (Exception e)
			{
				Crashes.TrackError(e, new Dictionary<string, string> { { "GetTableOfContentAsync", "TOCViewModel.cs" } });

				await Application.Current.MainPage.DisplayAlert($"{AppResource.ERROR}", $"{AppResource.WENT_WRONG}", $"OK");
			}
			finally
			{

				// The unawaited call above reads IsFirstLoad inside GetManualContent before its
				// first await, so clearing it here does not change that load.
				IsFirstLoad = false;
				IsBusyII = false;
				NotBusy = true;
			}
		}

	

		/// <summary>
		/// Flag of the current language, set both when an item is chosen and when a load completes.
		/// </summary>
		[ObservableProperty]
		private string selectedFlag;
	}
}
