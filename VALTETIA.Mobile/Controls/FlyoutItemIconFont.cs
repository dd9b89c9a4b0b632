/*
 * Adds a bindable string property, IconGlyph, to FlyoutItem so XAML can set or bind it; it
 * defaults to empty and binds one-way.
 */
using Xamarin.Forms;

namespace VALTETIA.Mobile.Controls
{
    public class FlyoutItemIconFont : FlyoutItem
    {
        public static readonly BindableProperty IconGlyphProperty = BindableProperty.Create(
            propertyName: "IconGlyph",
            returnType: typeof(string),
            declaringType: typeof(FlyoutItemIconFont),
            defaultBindingMode: BindingMode.OneWay,
            defaultValue: string.Empty
            );

        public string IconGlyph
        {
            get { return (string)GetValue(IconGlyphProperty); }
            set { SetValue(IconGlyphProperty, value); }
        }
    }
}
