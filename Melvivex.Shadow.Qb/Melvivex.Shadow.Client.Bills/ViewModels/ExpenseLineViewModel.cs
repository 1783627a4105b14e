/*
 * Exposes one ExpenseLine for grid editing and writes every change straight to the wrapped line.
 * Quantity, UnitCost and Amount are kept consistent: changing quantity or unit cost recomputes the
 * amount. Changing the amount back-solves the quantity, or the unit cost when none is set. Any
 * PropertyChanged this object raises also runs the owner's callback.
 */
using System;
using System.Globalization;
using GalaSoft.MvvmLight;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Bills.ViewModels
{
    public class ExpenseLineViewModel : ObservableObject
    {
        private readonly ExpenseLine _expenseLine;

        public ExpenseLineViewModel(ExpenseLine expenseLine, Action onPropertyChanged)
        {
            expenseLine.RequireNotNull(nameof(expenseLine));
            _expenseLine = expenseLine;
            // The callback runs for every change without a null check, so a null onPropertyChanged
            // would throw on the first edit.
            PropertyChanged += (sender, args) =>
            {
                onPropertyChanged();
            };
        }

        public ExpenseLine ExpenseLine => _expenseLine;

        public PackageItem PackageItem
        {
            get { return _expenseLine.PackageItem; }
            set
            {
                // Null or unchanged picks are ignored. A real change also announces GlAccount so
                // views re-read both, and the GlAccount setter does the same in turn.
                if (_expenseLine.PackageItem == value || value == null)
                {
                    return;
                }
                _expenseLine.PackageItem = value;
                RaisePropertyChanged(() => PackageItem);
                RaisePropertyChanged(() => GlAccount);
            }
        }

        public GlAccount GlAccount
        {
            get { return _expenseLine.GlAccount; }
            set
            {
                if (_expenseLine.GlAccount == value || value == null)
                {
                    return;
                }
                _expenseLine.GlAccount = value;
                RaisePropertyChanged(() => GlAccount);
                RaisePropertyChanged(() => PackageItem);
            }
        }

        public bool RememberDistribution
        {
            get { return _expenseLine.RememberDistribution; }
            set
            {
                _expenseLine.RememberDistribution = value;
                RaisePropertyChanged(() => RememberDistribution);
            }
        }

        public PackageClass PackageClass
        {
            get { return _expenseLine.PackageClass; }
            set
            {
                _expenseLine.PackageClass = value;
                RaisePropertyChanged(() => PackageClass);
            }
        }

        public string Quantity
        {
            // Invariant culture gives a dot decimal separator whatever the user's locale.
            get { return _expenseLine.Quantity.ToString(CultureInfo.InvariantCulture); }
            set
            {
                if (_expenseLine.Quantity != value.ToDecimal())
                {
                    _expenseLine.Quantity = value.ToDecimal();
                    // Amount follows from the new value, e.g. quantity 3 with unit cost 2.50 gives
                    // 7.50.
                    _expenseLine.Amount = _expenseLine.Quantity * _expenseLine.UnitCost;
                    RaisePropertyChanged(() => Quantity);
                    RaisePropertyChanged(() => Amount);
                }
            }
        }

        public string UnitCost
        {
            get { return _expenseLine.UnitCost.ToString(CultureInfo.InvariantCulture); }
            set
            {
                if (_expenseLine.UnitCost != value.ToDecimal())
                {
                    _expenseLine.UnitCost = value.ToDecimal();
                    _expenseLine.Amount = _expenseLine.Quantity * _expenseLine.UnitCost;
                    RaisePropertyChanged(() => UnitCost);
                    RaisePropertyChanged(() => Amount);
                }
            }
        }

        public decimal Amount
        {
            // Only the displayed value is rounded, to two places with midpoint-to-even, e.g. 2.345
            // shows as 2.34. The line itself keeps full precision.
            get { return Math.Round(_expenseLine.Amount, 2); }
            set
            {
                if (_expenseLine.Amount != value)
                {
                    _expenseLine.Amount = value;
                    // With a unit cost, the quantity is back-solved: amount 10 over unit cost 4
                    // gives 2.5. With zero unit cost the line becomes one unit at the whole
                    // amount, e.g. quantity 1 and unit cost 10, which also avoids dividing by
                    // zero.
                    if (_expenseLine.UnitCost != 0.0M)
                    {
                        _expenseLine.Quantity = _expenseLine.Amount / _expenseLine.UnitCost;
                    } else
                    {
                        _expenseLine.Quantity = 1M;
                        _expenseLine.UnitCost = value;
                        RaisePropertyChanged(() => UnitCost);
                    }
                    RaisePropertyChanged(() => Amount);
                    RaisePropertyChanged(() => Quantity);
                }
            }
        }
    }
}
