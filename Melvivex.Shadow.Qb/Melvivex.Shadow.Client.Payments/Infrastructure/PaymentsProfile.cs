/*
 * Registers AutoMapper maps for the payments client: telemetry counts taken from a payment
 * collection, remittances turned into bill receive results, and conversions between domain
 * payments and selectable command view models. The constructor registers all three groups. The
 * helpers only register maps, so none of this mapping runs until a mapper is built from this
 * profile.
 */
namespace Melvivex.Shadow.Client.Payments.Infrastructure
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using AutoMapper;

    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Payments.ViewModels;
    using Melvivex.Shadow.Client.Integration.Bus;
    using Melvivex.Shadow.Domain.Sync;

    using Payment = Melvivex.Shadow.Domain.Sync.Payment;

    /// <summary>
    /// The payments profile.
    /// </summary>
    public class PaymentsProfile : Profile
    {
        /// <summary>
        ///     Creates the maps of this profile.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        public PaymentsProfile()
        {

            CreateTelemetryMaps();
            CreateRemittanceMaps();
            CreateViewModelMaps();
        }

        /// <summary>
        /// The create remittance maps.
        /// </summary>
        private void CreateRemittanceMaps()
        {
            // Only the applied amount, the invoice number and the bill's identity are copied. The
            // other display fields are ignored and keep their defaults. When Bill is null,
            // MelvivexId becomes Guid.Empty and ClientReferenceId becomes an empty string, so the
            // map does not dereference a missing bill.
            CreateMap<Remittance, ReceiveBillResult>()
               .ForMember(d => d.AssignedAccount, o => o.Ignore())
               .ForMember(d => d.CreatedDate, o => o.Ignore())
               .ForMember(d => d.DueDate, o => o.Ignore())
               .ForMember(d => d.InfoMessage, o => o.Ignore())
               .ForMember(d => d.VendorName, o => o.Ignore())
               .ForMember(d => d.ReceiveStatus, o => o.Ignore())
               .ForMember(d => d.AmountValue, o => o.MapFrom(r => r.AppliedAmount))
               .ForMember(d => d.InvoiceNumber, o => o.MapFrom(r => r.InvoiceNumber))
               .ForMember(d => d.ExpenseLines, o => o.Ignore())
               .ForMember(d => d.AreLinesVisible, o => o.Ignore())
               .ForMember(d => d.MelvivexId, o => o.MapFrom(r => r.Bill != null ? r.Bill.Id : System.Guid.Empty))
               .ForMember(d => d.ClientReferenceId, o => o.MapFrom(r => r.Bill != null ? r.Bill.ClientReferenceId : string.Empty));
        }

        /// <summary>
        /// The create telemetry maps.
        /// </summary>
        private void CreateTelemetryMaps()
        {
            // Every count scans the source collection again. For example, five payments with two
            // unsent give PaymentsAvailableToSend 2, and that same 2 is passed to the
            // PercentOfAvailablePaymentsCanSend extension. ContextId, Name and Session are not
            // filled here.
            CreateMap<System.Collections.Generic.IEnumerable<Melvivex.Shadow.Domain.Sync.Payment>, PaymentsLoadedMessage>()
                .ForMember(d => d.BillPaymentsLoaded, o => o.MapFrom(s => s.Count(p => p.PaymentType == PaymentType.Bill)))
                .ForMember(d => d.CheckPaymentsLoaded, o => o.MapFrom(s => s.Count(p => p.PaymentType == PaymentType.Check))) 
                .ForMember(d => d.PaymentsAvailableToSend, o => o.MapFrom(s => s.Count(p => !p.Sent)))
                .ForMember(d => d.PercentOfAvailablePaymentsCanSend, o => o.MapFrom(s => s.PercentOfAvailablePaymentsCanSend(s.Count(p => !p.Sent))))
                .ForMember(d => d.ContextId, o => o.Ignore())
                .ForMember(d => d.Name, o => o.Ignore())
                .ForMember(d => d.Session, o => o.Ignore());
        }

        /// <summary>
        /// The create view model maps.
        /// </summary>
        private void CreateViewModelMaps()
        {
            // Wraps the whole payment in the view model, which always starts unselected.
            CreateMap<Payment, PaymentCommandUpViewModel>()
                .ForMember(d => d.Payment, o => o.MapFrom(r => r))
                .ForMember(d => d.Selected, o => o.MapFrom(r => false));

            // Ignores every member, so no values are copied back from a view model. The next map
            // reads the wrapped payment instead.
            CreateMap<PaymentCommandUpViewModel, Payment>()
                .ForAllMembers(o => o.Ignore());

            // Builds a new empty result, then fills Result with the wrapped payments in their
            // original order and copies Status.
            CreateMap<WorkflowResult<PaymentCommandUpViewModel[]>, WorkflowResult<Payment[]>>()
                .ConstructUsing(r => new WorkflowResult<Payment[]>())
                .ForMember(d => d.Result, o => o.MapFrom(r => r.Result.Select(s => s.Payment).ToArray()))
                .ForMember(d => d.Status, o => o.MapFrom(r => r.Status));
        }
    }
}
