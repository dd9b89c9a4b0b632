/*
 * A Refit interface that describes the backend HTTP API; RestService.For builds an implementation
 * against a base address, as PaymentService does with GlobalModule.BaseUri. Each method maps to
 * one route. GET calls fill {placeholders} from parameters of the same name, and POST calls send
 * the [Body] model serialized as JSON. Refit completes each Task with the deserialized response,
 * or faults it with an ApiException on a non-success status.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Refit;
using VALTETIA.SharedLibrary.Data;

namespace VALTETIA.Mobile.Services
{
    public interface IEndPointService
    {
        [Get("/manuallist/getmultiplecontent/{language}")]
        Task<MultipleContentsData> GetManualContent(string language);

        [Get("/manuallist/gettoc")]
        Task<TableOfContentData[]> GetTableOfContent();

        [Get("/ManualList/getcarouselhomedata")]
        Task<CarouselHomeData[]> GetCarouselHomeData();

        [Get("/ManualList/getcarts")]
        Task<CartsData[]> GetCarts();

        [Get("/manuallist/getaccessory/{language}")]
        Task<MultipleContentsData> GetAccessory(string language);

        [Get("/manuallist/getaccessory2/{language}")]
        Task<MultipleContentsData> GetAccessory2(string language);


        [Post("/account/login")]
        Task<Response> Login([Body] LoginModel model);

        [Post("/account/register")]
        Task<Response> Register([Body] RegisterModel model);

        [Post("/Account/RegisterDevice")]
        Task<Response>RegisterDevice([Body] DeviceInfoData model);

        [Get("/Account/RetrieveDevice/{deviceId}")]
        Task<DeviceInfoData> RetrieveDevice(string deviceId);

        [Post("/Payment/recordtransaction")]
        Task<Response> RecordTransaction([Body] PaymentData model);


        /// <summary>
        /// PaymentService passes the reference the user entered and this device's id; the reply's
        /// Status and StatusCode decide whether the purchase is recorded.
        /// </summary>
        [Get("/payment/resolvefailedmanualpayment/{reference}/{deviceId}")]
        Task<ResolvePaymentData> ResolveFailedManualPayment(string reference, string deviceId);

        [Get("/payment/resolvefailedmanualpayment2/{reference}/{deviceId}")]
        Task<ResolvePaymentData> ResolveFailedManualPayment2(string reference, string deviceId);

        [Post("/Payment/savedevice")]
        Task<Response> SaveDevice([Body] DeviceInfoData model);

        [Get("/home/retrieveprogramme/{language}/{dept}")]
        Task<ProgrammeData[]> GetProgramme(string language, string dept);

        [Get("/home/getaprefaceprogrammeandaccessories/{language}/{dept}")]
        Task<AccessoriesData> GetLanguageAccessoryAndCodeTable(string language, string dept);

        /// <summary>
        /// This overload takes no route values; it shares the GetProgramme name with the
        /// two-argument call but hits the bare route.
        /// </summary>
        [Get("/home/retrieveprogramme")]
        Task<ProgrammeData[]> GetProgramme();

    }

}
