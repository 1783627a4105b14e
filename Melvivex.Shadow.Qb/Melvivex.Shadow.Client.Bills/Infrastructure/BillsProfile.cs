using System;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.Client.Bills.ViewModels;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Bills.Infrastructure {
    /// <summary>
    /// AutoMapper profile for bills: screen models wrap the Bill itself, and push results summarize
    /// one bill each.
    /// </summary>
    public class BillsProfile : Profile {
        public BillsProfile() {
            CreateMap<Bill, BillViewModel>().ForMember(d => d.Bill, o => o.MapFrom(r => r));
            // Mapping back to Bill sets no members; the wrapped Bill is taken directly instead.
            CreateMap<BillViewModel, Bill>().ForAllMembers(o => o.Ignore());

            // Unwraps each view model to its Bill, so the result array keeps the same order and
            // length. Converted as a whole, so the selected bills themselves are handed on
            // (AutoMapper 8 would build the result through its constructor from blank copies).
            CreateMap<WorkflowResult<BillViewModel[]>, WorkflowResult<Bill[]>>().ConvertUsing(r => new WorkflowResult<Bill[]>(r.Status, r.Result.Select(x => x.Bill).ToArray()));

            // DueDate shows as "-" when TotalAmount is zero or negative; Count is always 1 because
            // each summary covers a single bill.
            CreateMap<Bill, PushBillResult>().ForMember(d => d.VendorName, o => o.MapFrom((r, d) => ((TradingPartner) r.Vendor)?.Name)).ForMember(d => d.Vendor, o => o.MapFrom(r => r.Vendor)).ForMember(d => d.InvoiceNumber, o => o.MapFrom(r => r.InvoiceNumber)).ForMember(d => d.AmountValue, o => o.MapFrom(r => r.TotalAmount)).ForMember(d => d.CreatedDate, o => o.MapFrom(r => r.DocumentDate)).ForMember(d => d.DueDate, o => o.MapFrom(r=> r.TotalAmount > 0 ? r.DueDate.ToString("d") : "-")).ForMember(d => d.Count, o => o.MapFrom(r => 1)).ForMember(d => d.Id, o => o.MapFrom(r => r.Id));
        }
    }
}
