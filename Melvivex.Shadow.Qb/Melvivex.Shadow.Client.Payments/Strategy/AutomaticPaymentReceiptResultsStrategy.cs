/*
 * Reports the outcome of an automatic payment-receipt sync. PresentResultsAsync first lets each
 * receipt fold its remittance results into its own status, then exports one row per receipt
 * through the result exporter, and finally sends a summary view model through the messenger. The
 * summary's counts, total and per-receipt details are all computed from ResultStatus, so they must
 * be read after the flattening step. Subclasses supply only Destination, which is used in the
 * export file name and the summary title.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.Strategy;
using Melvivex.Shadow.Client.Common.ViewModels;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Payments.Strategy
{
	public abstract class AutomaticPaymentReceiptResultsStrategy
	{
		#region Variables

		private readonly IMessenger _messenger;
		private readonly IResultExporter _resultExporter;
		private readonly IDocumentExclusionService _documentExclusionService;

		#endregion

		#region Properties

		protected abstract string Destination { get; }
		#endregion

		protected AutomaticPaymentReceiptResultsStrategy(IMessenger messenger, IResultExporter resultExporter, IDocumentExclusionService documentExclusionService)
		{
			_messenger = messenger;
			_resultExporter = resultExporter;
			_documentExclusionService = documentExclusionService;
		}

		public async Task<WorkflowStatus> PresentResultsAsync(PaymentReceipt[] results)
		{
			// Runs before the export and the counts so that every status they read has already
			// been through FlattenEntityAndChildDocumentResults with the receipt's Remittance.
			results.ForEach(x => x.FlattenEntityAndChildDocumentResults(x.Remittance));

			// The predicate matches only Pass and Warn rows, so Fail rows never satisfy it.
			await _resultExporter.ExportAsync(results.Select(x => new
			{
				Status = x.ResultStatus,
				x.ResultMessage,
				Customer = x.Customer == null ? null : x.Customer.DisplayName,
				ReceiptType = x.PaymentMethod,
				ReciptNumber = x.ReferenceNumber,
				ReceiptDate = x.DocumentDate,
				ReceiptAmount = x.Amount
			}).ToArray(), $"PaymentReceiptsTo{Destination}", x => x.Status == ResultsStatusEnum.Warn || x.Status == ResultsStatusEnum.Pass);

			// Detail rows are built only for receipts whose status is Warn.
			var failedReceipts = results.Where(x => x.ResultStatus == ResultsStatusEnum.Warn).Select(
				x => ToDocumentDetail(x)).ToList();

			// Example: Pass amounts 10, 20 and 5 plus one Warn and one Fail give a pass count of
			// 3, a pass total of 35 and an attention count of 2.
			_messenger.Send(new AutoSyncResultViewModel($"Payment Receipts To {Destination}", String.Empty, results.Count(x => x.ResultStatus == ResultsStatusEnum.Pass), results.Where(x => x.ResultStatus == ResultsStatusEnum.Pass).Sum(x => x.Amount), results.Count(ReceiptNeedsUserAttention()), _resultExporter.SuccessfulRecordsFilePath, _resultExporter.FailedRecordsFilePath, failedReceipts, _messenger));

			// Returns Continue whatever the statuses were.
			return WorkflowStatus.Continue;
		}

		private static Func<PaymentReceipt, bool> ReceiptNeedsUserAttention()
		{
			// Counts both Warn and Fail, unlike the detail list above, which takes Warn only.
			return r => r.ResultStatus == ResultsStatusEnum.Warn || r.ResultStatus == ResultsStatusEnum.Fail;
		}

		private AutoSyncDocumentDetailViewModel ToDocumentDetail(PaymentReceipt receipt)
		{
			return new AutoSyncDocumentDetailViewModel(receipt.IsValid, receipt.AlertMessage, receipt.ClientReferenceId, receipt.Id, receipt.DocumentDate, receipt.ReferenceNumber, receipt.Customer?.Name, "Customer", _documentExclusionService, _messenger);
		}
	}
}
