// automatically generated, do not modify


namespace Refit.Implementation
{
    #pragma warning disable
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Net.Http.Headers;
    using System.Net.Http;
    using System.Reflection;
    using System.Runtime.ExceptionServices;
    using System.Threading.Tasks;

    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::VALTETIA.MobileRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    static class Generated
    {
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::VALTETIA.MobileRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class VALTETIAMobileServicesIEndPointService : global::VALTETIA.Mobile.Services.IEndPointService
        {
            public System.Net.Http.HttpClient Client { get; }
            readonly IRequestBuilder requestBuilder;
            public VALTETIAMobileServicesIEndPointService(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            public System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.MultipleContentsData> GetManualContent(string language)
            {
                var arguments = new object[] { language };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.MultipleContentsData>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "GetManualContent",
                                new Type[] { typeof(string) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            public System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.TableOfContentData[]> GetTableOfContent()
            {
                var arguments = new object[] { };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.TableOfContentData[]>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "GetTableOfContent",
                                new Type[] { }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            public System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.CarouselHomeData[]> GetCarouselHomeData()
            {
                var arguments = new object[] { };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.CarouselHomeData[]>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "GetCarouselHomeData",
                                new Type[] { }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            public System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.CartsData[]> GetCarts()
            {
                var arguments = new object[] { };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.CartsData[]>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "GetCarts",
                                new Type[] { }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            public System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.MultipleContentsData> GetAccessory(string language)
            {
                var arguments = new object[] { language };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.MultipleContentsData>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "GetAccessory",
                                new Type[] { typeof(string) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            public System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.MultipleContentsData> GetAccessory2(string language)
            {
                var arguments = new object[] { language };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.MultipleContentsData>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "GetAccessory2",
                                new Type[] { typeof(string) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            public System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.Response> Login(VALTETIA.SharedLibrary.Data.LoginModel model)
            {
                var arguments = new object[] { model };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.Response>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "Login",
                                new Type[] { typeof(VALTETIA.SharedLibrary.Data.LoginModel) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            public System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.Response> Register(VALTETIA.SharedLibrary.Data.RegisterModel model)
            {
                var arguments = new object[] { model };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.Response>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "Register",
                                new Type[] { typeof(VALTETIA.SharedLibrary.Data.RegisterModel) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            public System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.Response> RegisterDevice(VALTETIA.SharedLibrary.Data.DeviceInfoData model)
            {
                var arguments = new object[] { model };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.Response>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "RegisterDevice",
                                new Type[] { typeof(VALTETIA.SharedLibrary.Data.DeviceInfoData) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            public System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.DeviceInfoData> RetrieveDevice(string deviceId)
            {
                var arguments = new object[] { deviceId };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.DeviceInfoData>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "RetrieveDevice",
                                new Type[] { typeof(string) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            public System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.Response> RecordTransaction(VALTETIA.SharedLibrary.Data.PaymentData model)
            {
                var arguments = new object[] { model };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.Response>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "RecordTransaction",
                                new Type[] { typeof(VALTETIA.SharedLibrary.Data.PaymentData) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            public System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.ResolvePaymentData> ResolveFailedManualPayment(string reference, string deviceId)
            {
                var arguments = new object[] { reference, deviceId };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.ResolvePaymentData>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "ResolveFailedManualPayment",
                                new Type[] { typeof(string), typeof(string) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            public System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.ResolvePaymentData> ResolveFailedManualPayment2(string reference, string deviceId)
            {
                var arguments = new object[] { reference, deviceId };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.ResolvePaymentData>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "ResolveFailedManualPayment2",
                                new Type[] { typeof(string), typeof(string) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            public System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.Response> SaveDevice(VALTETIA.SharedLibrary.Data.DeviceInfoData model)
            {
                var arguments = new object[] { model };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.Response>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "SaveDevice",
                                new Type[] { typeof(VALTETIA.SharedLibrary.Data.DeviceInfoData) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            public System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.ProgrammeData[]> GetProgramme(string language, string dept)
            {
                var arguments = new object[] { language, dept };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.ProgrammeData[]>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "GetProgramme",
                                new Type[] { typeof(string), typeof(string) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            public System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.AccessoriesData> GetLanguageAccessoryAndCodeTable(string language, string dept)
            {
                var arguments = new object[] { language, dept };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.AccessoriesData>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "GetLanguageAccessoryAndCodeTable",
                                new Type[] { typeof(string), typeof(string) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            public System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.ProgrammeData[]> GetProgramme()
            {
                var arguments = new object[] { };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.ProgrammeData[]>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "GetProgramme",
                                new Type[] { }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.MultipleContentsData> global::VALTETIA.Mobile.Services.IEndPointService.GetManualContent(string language)
            {
                var arguments = new object[] { language };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.MultipleContentsData>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "GetManualContent",
                                new Type[] { typeof(string) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.TableOfContentData[]> global::VALTETIA.Mobile.Services.IEndPointService.GetTableOfContent()
            {
                var arguments = new object[] { };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.TableOfContentData[]>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "GetTableOfContent",
                                new Type[] { }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.CarouselHomeData[]> global::VALTETIA.Mobile.Services.IEndPointService.GetCarouselHomeData()
            {
                var arguments = new object[] { };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.CarouselHomeData[]>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "GetCarouselHomeData",
                                new Type[] { }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.CartsData[]> global::VALTETIA.Mobile.Services.IEndPointService.GetCarts()
            {
                var arguments = new object[] { };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.CartsData[]>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "GetCarts",
                                new Type[] { }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.MultipleContentsData> global::VALTETIA.Mobile.Services.IEndPointService.GetAccessory(string language)
            {
                var arguments = new object[] { language };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.MultipleContentsData>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "GetAccessory",
                                new Type[] { typeof(string) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.MultipleContentsData> global::VALTETIA.Mobile.Services.IEndPointService.GetAccessory2(string language)
            {
                var arguments = new object[] { language };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.MultipleContentsData>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "GetAccessory2",
                                new Type[] { typeof(string) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.Response> global::VALTETIA.Mobile.Services.IEndPointService.Login(VALTETIA.SharedLibrary.Data.LoginModel model)
            {
                var arguments = new object[] { model };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.Response>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "Login",
                                new Type[] { typeof(VALTETIA.SharedLibrary.Data.LoginModel) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.Response> global::VALTETIA.Mobile.Services.IEndPointService.Register(VALTETIA.SharedLibrary.Data.RegisterModel model)
            {
                var arguments = new object[] { model };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.Response>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "Register",
                                new Type[] { typeof(VALTETIA.SharedLibrary.Data.RegisterModel) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.Response> global::VALTETIA.Mobile.Services.IEndPointService.RegisterDevice(VALTETIA.SharedLibrary.Data.DeviceInfoData model)
            {
                var arguments = new object[] { model };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.Response>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "RegisterDevice",
                                new Type[] { typeof(VALTETIA.SharedLibrary.Data.DeviceInfoData) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.DeviceInfoData> global::VALTETIA.Mobile.Services.IEndPointService.RetrieveDevice(string deviceId)
            {
                var arguments = new object[] { deviceId };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.DeviceInfoData>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "RetrieveDevice",
                                new Type[] { typeof(string) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.Response> global::VALTETIA.Mobile.Services.IEndPointService.RecordTransaction(VALTETIA.SharedLibrary.Data.PaymentData model)
            {
                var arguments = new object[] { model };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.Response>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "RecordTransaction",
                                new Type[] { typeof(VALTETIA.SharedLibrary.Data.PaymentData) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.ResolvePaymentData> global::VALTETIA.Mobile.Services.IEndPointService.ResolveFailedManualPayment(string reference, string deviceId)
            {
                var arguments = new object[] { reference, deviceId };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.ResolvePaymentData>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "ResolveFailedManualPayment",
                                new Type[] { typeof(string), typeof(string) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.ResolvePaymentData> global::VALTETIA.Mobile.Services.IEndPointService.ResolveFailedManualPayment2(string reference, string deviceId)
            {
                var arguments = new object[] { reference, deviceId };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.ResolvePaymentData>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "ResolveFailedManualPayment2",
                                new Type[] { typeof(string), typeof(string) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.Response> global::VALTETIA.Mobile.Services.IEndPointService.SaveDevice(VALTETIA.SharedLibrary.Data.DeviceInfoData model)
            {
                var arguments = new object[] { model };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.Response>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "SaveDevice",
                                new Type[] { typeof(VALTETIA.SharedLibrary.Data.DeviceInfoData) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.ProgrammeData[]> global::VALTETIA.Mobile.Services.IEndPointService.GetProgramme(string language, string dept)
            {
                var arguments = new object[] { language, dept };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.ProgrammeData[]>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "GetProgramme",
                                new Type[] { typeof(string), typeof(string) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.AccessoriesData> global::VALTETIA.Mobile.Services.IEndPointService.GetLanguageAccessoryAndCodeTable(string language, string dept)
            {
                var arguments = new object[] { language, dept };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.AccessoriesData>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "GetLanguageAccessoryAndCodeTable",
                                new Type[] { typeof(string), typeof(string) }
                                ,
                            null
            )).Invoke(Client, arguments));
            }

            System.Threading.Tasks.Task<VALTETIA.SharedLibrary.Data.ProgrammeData[]> global::VALTETIA.Mobile.Services.IEndPointService.GetProgramme()
            {
                var arguments = new object[] { };
                return
                    ((Task<VALTETIA.SharedLibrary.Data.ProgrammeData[]>)
                        ((Func<System.Net.Http.HttpClient, object[], Object>)
                            requestBuilder.BuildRestResultFuncForMethod(
                                "GetProgramme",
                                new Type[] { }
                                ,
                            null
            )).Invoke(Client, arguments));
            }
        }

    }
}
#pragma warning restore
