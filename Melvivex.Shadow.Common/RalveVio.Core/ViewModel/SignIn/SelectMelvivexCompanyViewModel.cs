/*
 * Backs the company chooser. It keeps the given companies and header, starts with the first
 * company selected, and completes with the selection through SelectCommand.
 */
using System.Linq;
using GalaSoft.MvvmLight.CommandWpf;
using RalveVio.Core.VpAuth;

namespace RalveVio.Core.ViewModel.SignIn
{
    /// <summary>
    /// Lets the user choose the company to work with; the result is the chosen company.
    /// </summary>
    public class SelectMelvivexCompanyViewModel : SignInViewModelBase<MelvivexCompany>
    {
        private MelvivexCompany _selectedCompany;

        public SelectMelvivexCompanyViewModel(MelvivexCompany[] companies, string headerText)
        {
            Companies = companies;
            HeaderText = headerText;
            // Null when the array is empty; a null array makes FirstOrDefault throw
            // ArgumentNullException.
            _selectedCompany = companies.FirstOrDefault();
            SelectCommand = new RelayCommand(() =>
            {
                // Nothing happens while no company is selected, so the result is never null.
                if (SelectedCompany != null)
                    Complete(SelectedCompany);
            });
        }

        public MelvivexCompany[] Companies { get; private set; }

        public string HeaderText { get; private set; }

        public MelvivexCompany SelectedCompany
        {
            get { return _selectedCompany; }
            set { Set(ref _selectedCompany, value); }
        }

        public RelayCommand SelectCommand { get; private set; }
    }
}
