/*
 * Pages through a remote strain list into an observable collection that grows on request. The
 * constructor starts a first batch of LoadQuantity items. Each LoadMoreItemsCommand run waits a
 * second, then fetches the next batch starting at the current count, with IsBusy true until it
 * finishes or fails. CanLoadMoreItems refuses once the count reaches totalItems.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;

namespace elvotor.ViewModel
{
    public class LoadMoreViewModel : INotifyPropertyChanged
    {
        bool isBusy;
        static readonly ParseManager _parseManager = RaldeVex.Utility.ServiceCollectionUtility.Resolve<ParseManager>();

        public event PropertyChangedEventHandler? PropertyChanged;

        public ObservableCollection<StrainsModel>? Strains { get; set; }

        public Command<object>? LoadMoreItemsCommand { get; set; }

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }

        int totalItems = 4616;
        int LoadQuantity = 100;

        public LoadMoreViewModel()
        {
            Strains = new ObservableCollection<StrainsModel>();
            AddStrains(0, LoadQuantity);
            LoadMoreItemsCommand = new Command<object>(LoadMoreItems, CanLoadMoreItems);
        }

        bool CanLoadMoreItems(object obj)
        {
            if (Strains!.Count >= totalItems)
            {
                return false;
            }

            return true;
        }

        async void LoadMoreItems(object obj)
        {
            try
            {
                IsBusy = true;

                await Task.Delay(1000);
                int index = Strains!.Count;
                // Trims the last batch so the total never passes totalItems. For example, at index
                // 4600 with batches of 100, 4700 >= 4616, so only 16 are requested.
                int count = (index + LoadQuantity) >= totalItems ? totalItems - index : LoadQuantity;
                await AddStrains(index, count);
            }
			catch
			{
				// Any failure from the delay or the fetch ends this attempt silently, and the
				// finally block still clears IsBusy.
				return;
			}
			finally
			{
				IsBusy = false;
			}
		}

        async Task AddStrains(int index, int count)
        {
            foreach (var strain in await _parseManager.GetCompleteIndexStrainListDataAsync(index, count))
            {
                Strains!.Add(strain);
            }
        }

        void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
