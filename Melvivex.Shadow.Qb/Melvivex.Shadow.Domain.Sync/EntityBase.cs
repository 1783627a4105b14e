/*
 * A base for validated entities that carries validity, alert and result fields.
 * FlattenEntityAndChildDocumentResults needs a non-null child sequence. It formats each invalid
 * child as its document number and alert, then appends those lines to ResultMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Domain.Sync
{
    public abstract class EntityBase : IValidated
    {
        public bool IsValid { get; set; }
        public string AlertMessage { get; set; }
        public ResultsStatusEnum ResultStatus { get; set; }
        public string ResultMessage { get; set; }

        public void FlattenEntityAndChildDocumentResults(IEnumerable<IChildDocument> childDocuments)
        {
            childDocuments.RequireNotNull(nameof(childDocuments));

            var allAlertsAndMessagesOnChildDocuments =
                string.Join(Environment.NewLine,
                    childDocuments.Where(x => !x.IsValid).Select(
                        x => GetChildDocumentNumberAndAlert(x)));
            // When every child is valid the joined text is empty and ResultMessage is left
            // unchanged. Otherwise a null ResultMessage joins as an empty string, so the result
            // begins with a newline.
            if (!string.IsNullOrWhiteSpace(allAlertsAndMessagesOnChildDocuments))
            {
                ResultMessage = string.Join(Environment.NewLine, ResultMessage,
                    allAlertsAndMessagesOnChildDocuments);
            }
        }

        private static string GetChildDocumentNumberAndAlert(IChildDocument document)
        {
            return $"Document Number {document.DocumentNumber}: {document.AlertMessage}";
        }
    }
}
