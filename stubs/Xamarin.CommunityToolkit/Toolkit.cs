// Stand-in for Xamarin.CommunityToolkit: localization and translation over the app's resources,
// TouchEffect's attached values (its Command is what a tap runs), e-mail and character validation,
// and MediaElement and AvatarView as plain views holding what is set on them.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Extensions")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Behaviors")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]

namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }

    public class LocalizationResourceManager : INotifyPropertyChanged
    {
        ResourceManager resourceManager;
        CultureInfo currentCulture = CultureInfo.CurrentUICulture;

        public static LocalizationResourceManager Current { get; } = new LocalizationResourceManager();

        public event PropertyChangedEventHandler PropertyChanged;

        public void Init(ResourceManager resource) => resourceManager = resource;

        public CultureInfo CurrentCulture
        {
            get => currentCulture;
            set
            {
                currentCulture = value;
                CultureInfo.CurrentUICulture = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
            }
        }

        public string this[string text] => resourceManager?.GetString(text, currentCulture) ?? text;
    }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    using Xamarin.CommunityToolkit.Helpers;

    [ContentProperty(nameof(Text))]
    public class TranslateExtension : Xamarin.Forms.Xaml.IMarkupExtension<BindingBase>
    {
        public string Text { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider) =>
            new Binding($"[{Text}]", BindingMode.OneWay, source: LocalizationResourceManager.Current);

        object Xamarin.Forms.Xaml.IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}

namespace Xamarin.CommunityToolkit.Effects
{
    /// <summary>
    /// The toolkit's TouchEffect is an effect that animates the touched view and runs Command on a
    /// tap. This class only stores the attached values, so setting them starts no animation and
    /// runs no command by itself.
    /// </summary>
    public static class TouchEffect
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(TouchEffect), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(TouchEffect), null);
        public static readonly BindableProperty NativeAnimationProperty = BindableProperty.CreateAttached("NativeAnimation", typeof(bool), typeof(TouchEffect), false);
        public static readonly BindableProperty PressedScaleProperty = BindableProperty.CreateAttached("PressedScale", typeof(double), typeof(TouchEffect), 1.0);
        public static readonly BindableProperty PressedRotationProperty = BindableProperty.CreateAttached("PressedRotation", typeof(double), typeof(TouchEffect), 0.0);
        public static readonly BindableProperty AnimationDurationProperty = BindableProperty.CreateAttached("AnimationDuration", typeof(int), typeof(TouchEffect), 0);
        public static readonly BindableProperty AnimationEasingProperty = BindableProperty.CreateAttached("AnimationEasing", typeof(Easing), typeof(TouchEffect), null);
        public static readonly BindableProperty PulseCountProperty = BindableProperty.CreateAttached("PulseCount", typeof(int), typeof(TouchEffect), 0);

        public static ICommand GetCommand(BindableObject bindable) => (ICommand)bindable.GetValue(CommandProperty);
        public static void SetCommand(BindableObject bindable, ICommand value) => bindable.SetValue(CommandProperty, value);
        public static object GetCommandParameter(BindableObject bindable) => bindable.GetValue(CommandParameterProperty);
        public static void SetCommandParameter(BindableObject bindable, object value) => bindable.SetValue(CommandParameterProperty, value);
        public static bool GetNativeAnimation(BindableObject bindable) => (bool)bindable.GetValue(NativeAnimationProperty);
        public static void SetNativeAnimation(BindableObject bindable, bool value) => bindable.SetValue(NativeAnimationProperty, value);
        public static double GetPressedScale(BindableObject bindable) => (double)bindable.GetValue(PressedScaleProperty);
        public static void SetPressedScale(BindableObject bindable, double value) => bindable.SetValue(PressedScaleProperty, value);
        public static double GetPressedRotation(BindableObject bindable) => (double)bindable.GetValue(PressedRotationProperty);
        public static void SetPressedRotation(BindableObject bindable, double value) => bindable.SetValue(PressedRotationProperty, value);
        public static int GetAnimationDuration(BindableObject bindable) => (int)bindable.GetValue(AnimationDurationProperty);
        public static void SetAnimationDuration(BindableObject bindable, int value) => bindable.SetValue(AnimationDurationProperty, value);
        public static Easing GetAnimationEasing(BindableObject bindable) => (Easing)bindable.GetValue(AnimationEasingProperty);
        public static void SetAnimationEasing(BindableObject bindable, Easing value) => bindable.SetValue(AnimationEasingProperty, value);
        public static int GetPulseCount(BindableObject bindable) => (int)bindable.GetValue(PulseCountProperty);
        public static void SetPulseCount(BindableObject bindable, int value) => bindable.SetValue(PulseCountProperty, value);
    }
}

namespace Xamarin.CommunityToolkit.Behaviors
{
    [Flags]
    public enum ValidationFlags { None = 0, ValidateOnAttaching = 1, ValidateOnFocusing = 2, ValidateOnUnfocusing = 4, ValidateOnValueChanging = 8, ForceMakeValidWhenFocused = 16 }

    [Flags]
    public enum CharacterType { LowercaseLetter = 1, UppercaseLetter = 2, Letter = 3, Digit = 4, Alphanumeric = 7, Whitespace = 8, NonAlphanumericSymbol = 16, LowercaseLatinLetter = 32, UppercaseLatinLetter = 64, LatinLetter = 96, Any = 31 }

    /// <summary>Validates an entry's text as it changes and sets IsValid and the valid or invalid style.</summary>
    public abstract class ValidationBehavior : Behavior<Entry>
    {
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(ValidationBehavior), true, BindingMode.OneWayToSource);

        Entry entry;

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        /// <summary>
        /// Only ValidateOnAttaching and ValidateOnValueChanging are acted on in this stub.
        /// ValidateOnFocusing, ValidateOnUnfocusing and ForceMakeValidWhenFocused are ignored,
        /// unlike in the toolkit, which validates on focus changes. With no flag set, which is this
        /// property's default here, IsValid keeps its starting value of true and no style is
        /// applied.
        /// </summary>
        public ValidationFlags Flags { get; set; }
        public Style ValidStyle { get; set; }
        public Style InvalidStyle { get; set; }

        protected abstract bool Validate(string text);

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            entry = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;
            bindable.TextChanged += OnTextChanged;
            if (Flags.HasFlag(ValidationFlags.ValidateOnAttaching))
                Check(bindable.Text);
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.BindingContextChanged -= OnBindingContextChanged;
            bindable.TextChanged -= OnTextChanged;
            entry = null;
            base.OnDetachingFrom(bindable);
        }

        void OnBindingContextChanged(object sender, EventArgs e) => BindingContext = entry.BindingContext;

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (Flags.HasFlag(ValidationFlags.ValidateOnValueChanging))
                Check(e.NewTextValue);
        }

        void Check(string text)
        {
            IsValid = Validate(text ?? string.Empty);
            var style = IsValid ? ValidStyle : InvalidStyle;
            if (style != null)
                entry.Style = style;
        }
    }

    public class EmailValidationBehavior : ValidationBehavior
    {
        static readonly Regex emailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        protected override bool Validate(string text) => emailPattern.IsMatch(text);
    }

    public class CharactersValidationBehavior : ValidationBehavior
    {
        public CharacterType CharacterType { get; set; } = CharacterType.Any;
        public int MinimumCharacterCount { get; set; }
        public int MaximumCharacterCount { get; set; } = int.MaxValue;

        /// <summary>
        /// Unlike the toolkit, this stub ignores the Latin flags LowercaseLatinLetter (32) and
        /// UppercaseLatinLetter (64). For example, CharacterType.LatinLetter is 96, which sets
        /// neither 1, 2, 4, 8 nor 16, so "abc" counts 0 characters and fails once
        /// MinimumCharacterCount is 1. The toolkit would count 3.
        /// </summary>
        bool Counts(char c) =>
            (CharacterType.HasFlag(CharacterType.LowercaseLetter) && char.IsLower(c))
            || (CharacterType.HasFlag(CharacterType.UppercaseLetter) && char.IsUpper(c))
            || (CharacterType.HasFlag(CharacterType.Digit) && char.IsDigit(c))
            || (CharacterType.HasFlag(CharacterType.Whitespace) && char.IsWhiteSpace(c))
            || (CharacterType.HasFlag(CharacterType.NonAlphanumericSymbol) && !char.IsLetterOrDigit(c) && !char.IsWhiteSpace(c));

        protected override bool Validate(string text)
        {
            var count = text.Count(Counts);
            return count >= MinimumCharacterCount && count <= MaximumCharacterCount;
        }
    }
}

namespace Xamarin.CommunityToolkit.Core
{
    public class MediaSource
    {
        public Uri Uri { get; private set; }

        public static MediaSource FromUri(Uri uri) => new MediaSource { Uri = uri };
    }
}

namespace Xamarin.CommunityToolkit.UI.Views
{
    using Xamarin.CommunityToolkit.Core;

    /// <summary>A plain view: no media is played here.</summary>
    public class MediaElement : View
    {
        public bool AutoPlay { get; set; }
        public bool ShowsPlaybackControls { get; set; }
        public bool IsLooping { get; set; }
        public MediaSource Source { get; set; }
    }

    /// <summary>A plain view with the text and colour of a round badge.</summary>
    public class AvatarView : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(AvatarView), null);
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(AvatarView), Color.Default);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public double Size { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public Color TextColor { get; set; }
    }
}
