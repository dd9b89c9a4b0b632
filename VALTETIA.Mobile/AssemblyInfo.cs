using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: InternalsVisibleTo("VALTETIA.Mobile.UnitTest")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2014/forms", "FontAwesome", AssemblyName = "VALTETIA.Mobile")]
[assembly: XmlnsPrefix("http://xamarin.com/schemas/2020/toolkit", "xct")]
[assembly: XmlnsPrefix("http://xamarin.com/schemas/2014/forms", "")]
[assembly: XmlnsPrefix("clr-namespace:VALTETIA.Mobile.ViewModels", "vm")]
[assembly: XmlnsPrefix("clr-namespace:Xamarin.Forms.PancakeView", "pv")]
