/*
 * Wraps a Bill for editing in a WPF view, passing its fields through and keeping validation alerts
 * current. Each expense line is exposed as an ExpenseLineViewModel, and every property change on
 * it calls ItemOnPropertyChanging. That method reruns the BillDownValidator on the bill and
 * republishes IsValid and AlertMessage. Adding a line through the command follows the same
 * validate-then-notify path.
 */
using System;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Validators;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Bills.ViewModels
{
    public class BillDownViewModel : ObservableObject, IExcludableDocument, IValidated
    {
        private readonly BillDownValidator _billDownValidator;
        private Bill _bill;

        /// <summary>
        /// Validates at once, so IsValid and AlertMessage already hold results before the view
        /// first reads them; bill must not be null, while the validator is not checked.
        /// </summary>
        public BillDownViewModel(Bill bill, BillDownValidator billDownValidator)
        {
            bill.RequireNotNull(nameof(bill));
            _bill = bill;
            _billDownValidator = billDownValidator;
            _bill.ValidateEntityWithAlerts(_billDownValidator);
        }

        public Bill Bill
        {
            get { return _bill; }
            set
            {
                _bill = value;
                RaisePropertyChanged(() => Bill);
            }
        }

        public ExpenseLineViewModel[] ExpenseLines
        {
            // Builds fresh wrappers on every read, each wired to ItemOnPropertyChanging, so an
            // edit made through any returned wrapper revalidates the whole bill.
            get { return _bill.ExpenseLines.Select(x => new ExpenseLineViewModel(x, ItemOnPropertyChanging)).ToArray(); }
            set
            {
                _bill.ExpenseLines = value.Select(x => x.ExpenseLine).ToList();
                RaisePropertyChanged(() => ExpenseLines);
            }
        }

        public bool IsValid
        {
            get { return _bill.IsValid; }
            set
            {
                _bill.IsValid = value;
                RaisePropertyChanged(() => IsValid);
            }
        }

        public string AlertMessage
        {
            get { return _bill.AlertMessage; }
            set
            {
                _bill.AlertMessage = value;
                RaisePropertyChanged(() => AlertMessage);
            }
        }

        public string ClientReferenceId => _bill.ClientReferenceId;

        public Guid Id => _bill.Id;

        public DateTime DocumentDate => _bill.DocumentDate;

        public bool IsExcluded
        {
            get
            {
                return _bill.IsExcluded;
            }
            set
            {
                _bill.IsExcluded = value;
                RaisePropertyChanged(() => IsExcluded);
            }
        }

        public bool IsTradingPartnerExcluded => _bill?.IsTradingPartnerExcluded ?? false;

        public ICommand AddExpenseLineCommand
        {
            // Returns a new RelayCommand on each read; it takes no parameter and has no
            // can-execute check, so it is always executable.
            get { return new RelayCommand(() => OnAddExpenseLine()); }
        }

        /// <summary>
        /// Appends a line with zero amount, quantity and unit cost and revalidates the bill. It
        /// then raises changes for the bill, the rebuilt line wrappers and the alert state.
        /// </summary>
        private void OnAddExpenseLine()
        {
            var exp = new ExpenseLine
            {
                Amount = 0,
                Quantity = 0,
                UnitCost = 0
            };

            _bill.AddExpenseLine(exp);
            _bill.ValidateEntityWithAlerts(_billDownValidator);

            RaisePropertyChanged(() => Bill);
            RaisePropertyChanged(() => ExpenseLines);
            RaisePropertyChanged(() => IsValid);
            RaisePropertyChanged(() => AlertMessage);
        }

        private void ItemOnPropertyChanging()
        {
            _bill.ValidateEntityWithAlerts(_billDownValidator);
            RaisePropertyChanged(() => IsValid);
            RaisePropertyChanged(() => AlertMessage);
        }
    }
}
