/*
 * Wraps one ErpPaymentBatch as a selectable row. It exposes the batch's name, bank account,
 * payment count and amount read-only, along with the company names passed in. Only IsSelected can
 * change, and its setter logs the old and new value and raises PropertyChanged. Equality and
 * hashing use the batch name, bank account name and company database name. Two instances for the
 * same batch in the same database therefore match even when their selection differs.
 */
using System;
using System.Linq.Expressions;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.DataInterface;
using Melvivex.Shadow.Core.Shadow.ViewModels;
using Melvivex.Shadow.CommonUI.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    public class PaymentBatchViewModel : ShadowViewModelBase
    {
        private readonly ErpPaymentBatch _paymentBatch;
        /// <summary>
        /// A new GUID for each instance, used only in log lines to tell apart instances that share
        /// a batch name.
        /// </summary>
        private readonly string _guid;
        private readonly ILog _log;
        private bool _isSelected;

		public PaymentBatchViewModel(IMessenger messenger, bool isSelected, ErpPaymentBatch paymentBatch, string gpCompanyName, string gpCompanyDbName)
            : base(messenger)
        {
			paymentBatch.RequireNotNull("paymentBatch");
			this.GpCompanyName = gpCompanyName;
			this.GpCompanyDbName = gpCompanyDbName;

            this._isSelected = isSelected;
            this._paymentBatch = paymentBatch;
            this._guid = Guid.NewGuid().ToString();
            this._log = log4net.LogManager.GetLogger(GetType());
            _log.DebugFormat("Created new PaymentBatchViewModel. Guid: {0} IsSelected {1} BatchName {2}", this._guid, this._isSelected, this._paymentBatch.BatchName);
        }
        
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                _log.DebugFormat("Changing IsSelected from {0} to {1}. Guid: {2} BatchName {3}", this._isSelected, value, this._guid, this._paymentBatch.BatchName);
                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }

        public string Name
        {
            get { return _paymentBatch.BatchName; }
        }
        
        public string BankAccountName
        {
            get { return _paymentBatch.BankAccountName; }
        }

        public int NumberOfPayments
        {
            get { return _paymentBatch.NumberOfPayments; }
        }

        public decimal DollarAmount
        {
            get { return _paymentBatch.DollarAmount; }
        }

		public string GpCompanyName { get; }

		public string GpCompanyDbName { get; }

        /// <summary>
        /// GpCompanyName, the payment count, the amount and IsSelected take no part in equality;
        /// the strings compare by value with ==.
        /// </summary>
        public override bool Equals(object obj)
        {
			var p = obj as PaymentBatchViewModel;
			if (null == p)
			{
				return false;
			}

			return this.Name == p.Name && this.BankAccountName == p.BankAccountName && this.GpCompanyDbName == p.GpCompanyDbName;
        }

        /// <summary>
        /// The hash is built from the same fields as Equals, so equal rows hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 31 and adds the next field's hash, or 0 for null. With
                // all three fields null the result is 17 * 31 * 31 * 31 = 506447. unchecked lets
                // larger values wrap instead of throwing.
                int hash = 17;
                hash = hash * 31 + (this.Name?.GetHashCode() ?? 0);
                hash = hash * 31 + (this.BankAccountName?.GetHashCode() ?? 0);
                hash = hash * 31 + (this.GpCompanyDbName?.GetHashCode() ?? 0);
                return hash;
            }
        }
    }
}
