/*
 * Registers two AutoMapper maps that turn payment bus messages into TelemetryMessage objects. Each
 * map sets Stream to the fixed string "BI". Each also builds Data as a fresh ExpandoObject that
 * copies selected counters and payment values from the source under the same property names.
 * Session, App, EventId and Timestamp come from the TelemetryMessage constructor, and other
 * members are left to AutoMapper's defaults.
 */
using System.Dynamic;
using AutoMapper;
using Melvivex.Shadow.Client.Integration.Bus;

namespace Melvivex.Shadow.Service.Telemetry {
    public class PaymentsTelemetryProfile : Profile {
        public PaymentsTelemetryProfile() {
            CreateMap<PaymentsLoadedMessage, TelemetryMessage>()
                .ForMember(d => d.Stream, o => o.MapFrom((src, dest) => "BI"))
                .ForMember(d => d.Data, o => o.MapFrom((r, dest) => {
                    // Data is typed ExpandoObject, so a dynamic expando is used; each assignment
                    // adds one key named after its source property, and that key becomes a field
                    // name in the payload.
                    dynamic data = new ExpandoObject();
                    data.BillPaymentsLoaded = r.BillPaymentsLoaded;
                    data.CheckPaymentsLoaded = r.CheckPaymentsLoaded;
                    data.TotalPaymentsLoaded = r.TotalPaymentsLoaded;
                    data.PaymentsAvailableToSend = r.PaymentsAvailableToSend;
                    data.PercentOfAvailablePaymentsCanSend = r.PercentOfAvailablePaymentsCanSend;
                    return data;
                }));

            CreateMap<PaymentResultsMessage, TelemetryMessage>()
                .ForMember(d => d.Stream, o => o.MapFrom((src, dest) => "BI"))
                .ForMember(d => d.Data, o => o.MapFrom((r, dest) => {
                    // Follows the same pattern as the loaded map, copying thirteen keys one for
                    // one.
                    dynamic data = new ExpandoObject();
                    data.PaymentsVoided = r.PaymentsVoided;
                    data.BillPaymentsSent = r.BillPaymentsSent;
                    data.CheckPaymentsSent = r.CheckPaymentsSent;
                    data.TotalPaymentsSent = r.TotalPaymentsSent;
                    data.MelvivexSucceededPaymentsCount = r.MelvivexSucceededPaymentsCount;
                    data.MelvivexFailedPaymentsCount = r.MelvivexFailedPaymentsCount;
                    data.MelvivexSentPaymentsCount = r.MelvivexSentPaymentsCount;
                    data.MelvivexPendingApprovalPaymentsCount = r.MelvivexPendingApprovalPaymentsCount;
                    data.QuickBooksUpdateFailedCount = r.QuickBooksUpdateFailedCount;
                    data.QuickBooksUpdateSucceededCount = r.QuickBooksUpdateSucceededCount;
                    data.QuickBooksFailedPayments = r.QuickBooksFailedPayments;
                    data.MelvivexFailedPayments = r.MelvivexFailedPayments;
                    data.SentPayments = r.SentPayments;
                    return data;
                }));
        }
    }
}
