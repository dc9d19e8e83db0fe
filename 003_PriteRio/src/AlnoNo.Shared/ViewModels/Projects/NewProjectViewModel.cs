/*
 * Presents the supported clock types as a filterable list for starting a new project, and moves on
 * to the name-entry step once one is picked. The full sorted list is kept in _clockTypes.
 * ApplyFilter publishes either that collection or a filtered copy through ClockTypes whenever
 * either filter changes. Initialize resets the name, selection and filters for reuse under a new
 * navigation id, and CanAccept adds the clock-type check to the inherited name validation.
 */
using System.Collections.Generic;
using System.Linq;
using AlnoNo.Bindings;
using AlnoNo.Core.Arp;
using AlnoNo.Database.Entities;
using AlnoNo.Services;
using AlnoNo.Views;
using AlnoNo.Components;

namespace AlnoNo.ViewModels.Projects
{
    public class NewProjectViewModel : ProjectEnterNameViewModel
    {
        /// <summary>
        /// Master list built once in the constructor; filtering never modifies it and only chooses
        /// what ClockTypes exposes.
        /// </summary>
        private readonly ObservableRangeCollection<ClockType> _clockTypes;

        public ObservableObject<IEnumerable<ClockType>> ClockTypes { get; } = new ObservableObject<IEnumerable<ClockType>>(null);

        public ObservableObject<FilterAstro> AstroFilter { get; } = new ObservableObject<FilterAstro>(FilterAstro.All);

        public ObservableObject<FilterChannel> ChannelFilter { get; } = new ObservableObject<FilterChannel>(FilterChannel.All);

        public NewProjectViewModel(INavigationService navigationService, ProjectManager projectManager) : base(navigationService, projectManager)
        {
            _clockTypes = new ObservableRangeCollection<ClockType>();
            // OrderBy on the enum values sorts the clock types by their underlying numbers.
            _clockTypes.AddRange(ClockTypeExtensions.SupportedClockTypes.OrderBy(c => c));
            ClockTypes.SetValue(_clockTypes, false);

            // Picking any real clock type opens the name-entry view and hands it this view model's
            // NavigationUid; a value of unknown navigates nowhere.
            SelectedClockType.AddValueChangeListener(clockType =>
            {
                if (clockType != ClockType.unknown)
                {
                    navigationService.NavigateTo<IView<ProjectEnterNameViewModel>>(NavigationId.NewProjectEnterName,
                        view => view.ViewModel.NavigationUid = NavigationUid);
                }
            });

            ChannelFilter.AddValueChangeListener((_) => ApplyFilter());
            AstroFilter.AddValueChangeListener((_) => ApplyFilter());


        }

        public void Initialize(System.Guid navigationUid)
        {
            NavigationUid = navigationUid;

            ProjectName.SetValue(string.Empty, false);
            SelectedClockType.SetValue(ClockType.unknown, false);
            AstroFilter.SetValue(FilterAstro.All, false);
            ChannelFilter.SetValue(FilterChannel.All, false);
            ClockTypes.SetValue(_clockTypes);

            IsAccepted = false;
        }

        public override ClockType ClockType => SelectedClockType.Value;

        protected override bool CanAccept()
        {
            // A project can be accepted only with a real clock type and a name the base class has
            // approved.
            return SelectedClockType.Value != ClockType.unknown && base.CanAccept();
        }

        private void ApplyFilter()
        {
            var filterAstro = AstroFilter.Value;
            var filterChannel = ChannelFilter.Value;

            // When both filters are All, the unfiltered master collection itself is published
            // instead of a copy.
            if (filterAstro == FilterAstro.All && filterChannel == FilterChannel.All)
            {
                ClockTypes.SetValue(_clockTypes);
            }
            else
            {
                // Each filter axis narrows the list independently, and All on one axis leaves that
                // axis unfiltered. For example, Astro Yes with Channel Two keeps only the types
                // where CanAstro is true and GetClockChannelCount returns 2.
                var list = _clockTypes.AsQueryable();

                if (filterAstro == FilterAstro.Yes)
                {
                    list = list.Where(a => a.CanAstro());
                }
                else if (filterAstro == FilterAstro.No)
                {
                    list = list.Where(a => !a.CanAstro());
                }

                if (filterChannel == FilterChannel.One)
                {
                    list = list.Where(a => a.GetClockChannelCount() == 1);
                }
                else if (filterChannel == FilterChannel.Two)
                {
                    list = list.Where(a => a.GetClockChannelCount() == 2);
                }

                ClockTypes.SetValue(list.ToList());
            }
        }

        public enum FilterAstro
        {
            All,
            Yes,
            No
        }

        public enum FilterChannel
        {
            All,
            One,
            Two
        }
    }
}
