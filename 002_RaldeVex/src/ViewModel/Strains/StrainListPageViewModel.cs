/*
 * Drives the strain list page, which switches between two lists: recommended strains (Strains) and
 * search or filter results (StrainsNoIndex). The paired visibility flags pick which list is shown.
 * Typing in the search box runs HandleSearch on every change. Filter opens an options page and
 * awaits its result through a TaskCompletionSource. Reload checks connectivity and then loads the
 * recommended list, which is built from the dashboard service's recommendations with duplicates
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Controls.Xaml;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Maui.Alerts;
using System.Collections.ObjectModel;
using elvotor;
using elvotor.Converters;
using elvotor.Helpers;
using RaldeVex.Services.Navigation;
using RaldeVex.Views.Strains;
using RaldeVex.Services.Connectivity;
using RaldeVex.Services.Pages;
using RaldeVex.Utility;

namespace RaldeVex.ViewModel.Strains
{
    public partial class StrainListPageViewModel : ObservableObject
    {
        readonly ParseManager parser = ServiceCollectionUtility.Resolve<ParseManager>();
        readonly DashboardService dashboard = ServiceCollectionUtility.Resolve<DashboardService>();

        [ObservableProperty]
        string search = string.Empty;

        /// <summary>
        /// Holds search and filter results.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<StrainsModel> strainsNoIndex = new();

        /// <summary>
        /// Holds the recommended list, or filter results after a match.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<StrainsModel> strains = new();

        /// <summary>
        /// StrainNoIndexVisible and StrainVisible are always set as opposites, so only one list
        /// shows.
        /// </summary>
        [ObservableProperty]
        bool strainNoIndexVisible = true;

        [ObservableProperty]
        bool strainVisible;

        [ObservableProperty]
        bool noInternetVisible;

        [ObservableProperty]
        bool mainSearchVisible;

        [RelayCommand]
        async Task AZ()
        {
            await NavigationService.PushNavigation(new ViewAllStrainsPage());
        }

        [RelayCommand]
        async Task GetCompleteListInfo()
        {
            try
            {
                var list = await GetRecommendedStrainList();
                StrainNoIndexVisible = false;
                StrainVisible = true;
                Strains = new ObservableCollection<StrainsModel>(list);
            }
            catch
            {
                // On failure, the view goes back to showing the results list.
                StrainNoIndexVisible = true;
                StrainVisible = false;
            }
        }

        [RelayCommand]
        async Task HandleSearch()
        {
            try
            {
                // Clearing the search brings back the recommended list; the old results are left
                // in StrainsNoIndex but hidden.
                if (string.IsNullOrEmpty(Search))
                {
                    StrainNoIndexVisible = false;
                    StrainVisible = true;
                    return;
                }

                StrainNoIndexVisible = true;
                StrainVisible = false;
                var list = await parser.GetCompleteSingleOilAsync(Search);
                StrainsNoIndex = new ObservableCollection<StrainsModel>(list);
            }
            catch (Exception)
            {
            }
        }

        [RelayCommand]
        async Task StrainSelect(StrainsModel strain)
        {
            try
            {
                // Full strain data is fetched by name2 before the detail page is pushed; any
                // failure shows a retry message instead.
                var template = new StrainsTemplate(await parser.GetCompleteSelectedStrainDataAsync(strain.name2));
                await NavigationService.PushNavigation(template);
            }
            catch (Exception)
            {
                Services.Messaging.MessagingService.ShowMessage("Error", "Try selecting your strain again.");
            }
        }

        [RelayCommand]
        async Task Filter()
        {
            try
            {
                // The options page completes this with a map from each chosen filter key to its
                // matching strains; awaiting it suspends until the user finishes there.
                TaskCompletionSource<Dictionary<string, List<StrainsModel>>> tcs = new();
                await NavigationService.PushNavigation(new StrainListOptionsPage(tcs));
                await tcs.Task.ConfigureAwait(false);
                var results = await tcs.Task.ConfigureAwait(false);
                var matchedStrains = ListMatching.ListStrainMatches(results);
                Strains = new ObservableCollection<StrainsModel>();

                if (results.Count > 0)
                {
                    // Example: keys "a" and "b" are logged as "a, b".
                    string filterOptions = string.Join(", ", results.Keys);

                    AnalyticsHelper.LogEvent(elvotor.Enum.AnalyticsOptions.Filters, elvotor.Enum.AnalyticsOptions.StrainListPage, filterOptions);
                }

                if (matchedStrains.Count > 0)
                {
                    // After ConfigureAwait(false), execution may be off the UI thread, so the
                    // bound collections are replaced on the main thread.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        var filteredList = Version5ImageRemover.StrainVersion5ImageRemover(matchedStrains);
                        // Both properties get the same collection instance.
                        StrainsNoIndex = Strains = new ObservableCollection<StrainsModel>(filteredList);
                    });

                    StrainNoIndexVisible = true;
                    StrainVisible = false;
                }
                else
                {
                    // With no filters chosen, the recommended list is restored; if filters were
                    // chosen but nothing matched, Strains stays empty.
                    if (results.Count == 0)
                        Strains = new ObservableCollection<StrainsModel>(await GetRecommendedStrainList());
                    StrainNoIndexVisible = false;
                    StrainVisible = true;
                }
            }
            catch (Exception) { }
        }

        [RelayCommand]
        async Task Reload()
        {
            try
            {
                if (InternetConnectionService.IsConnected)
                {
                    // With a connection, the search UI shows and the recommended list loads;
                    // without one, only the no-internet view shows.
                    NoInternetVisible = false;
                    MainSearchVisible = true;
                    await GetCompleteListInfo();
                    return;
                }
                NoInternetVisible = true;
                MainSearchVisible = false;
            }
            catch (Exception) { }
        }

        async Task<IEnumerable<StrainsModel>> GetRecommendedStrainList()
        {
            try
            {
                // Polls every 250 ms until the dashboard has at least one recommendation group; it
                // does not return before then.
                while (!dashboard.CurrentRecommendedStrains.Any())
                {
                    await Task.Delay(250);
                }

                // Flattens all recommendation groups into one list.
                var mergedStrains = dashboard.CurrentRecommendedStrains.Values.SelectMany(x => x).ToList();

                // Keeps the first strain for each name2. Example: groups {A, B} and {B, C} become
                // A, B, C.
                return mergedStrains
                    .GroupBy(p => p.name2)
                    .Select(g => g.First())
                    .ToList();

            }
            catch (Exception)
            {
                // Any error yields an empty list, not an exception.
                return Enumerable.Empty<StrainsModel>();
            }
        }

        //It will search while typing.
        partial void OnSearchChanged(string value)
        {
            try
            {
                // Runs the search on the current thread's dispatcher for each text change;
                // exceptions from scheduling it are ignored.
                Microsoft.Maui.Dispatching.Dispatcher.GetForCurrentThread().
                Dispatch(async () =>
                {
                        await HandleSearch();
                });
            }
            catch (Exception)
            {
            }
        }
    }
}
