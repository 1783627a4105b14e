/*
 * Holds the chosen payable and receivable workflows and whether advanced mode is on, with Save to
 * store them.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Client.Integration.Workflow;

namespace Melvivex.Shadow.Domain
{
	public interface IResponsibilitySettings
	{
		/// <summary>
		/// Alias values such as GetPaymentCommands equal SendPayments, so either name selects the
		/// same workflow.
		/// </summary>
		List<PayableWorkflowSelection> PayableWorkflowSelections { get; set; }

		List<ReceivableWorkflowSelection> ReceivableWorkflowSelections { get; set; }

		bool AdvancedModeEnabled { get; set; }
		void Save();
	}
}
