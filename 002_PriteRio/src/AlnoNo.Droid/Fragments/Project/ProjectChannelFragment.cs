/*
 * Shows one channel of a project as two swipeable pages, a program list and a year graph, under
 * two tab text views that follow the pager. A tab click moves the pager to that page. When a page
 * is selected, the tab selection moves with it and the list page is told of the change through the
 * adapter. Back steps the pager one page left before falling back to the base handling. The
 * adapter creates each page fragment once through the factory for this channel, and redraws the
 * graph whenever the graph page becomes the primary one.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using AlnoNo.Bindings;
using AlnoNo.Droid.Components;
using AlnoNo.Droid.Bindings;
using AlnoNo.Services;
using AlnoNo.ViewModels;
using AlnoNo.ViewModels.Projects;
using Command = AlnoNo.ViewModels.Command;

namespace AlnoNo.Droid.Fragments.Project
{
    public class ProjectChannelFragment : FragmentBase<ProjectViewModel>, ViewPager.IOnPageChangeListener,
        ITabChangedListener
    {
        private readonly BindingManager _bindingManager;
        private readonly FragmentFactory _fragmentFactory;
        /// <summary>
        /// Channel index handed to both child fragments.
        /// </summary>
        private readonly int _channel;

        private ProjectChannelFragmentAdapter _projectChannelFragmentAdapter;
        private ViewPager _viewPager;
        private List<View> _tabViews;
        /// <summary>
        /// Index of the tab marked selected; it survives view recreation and is used to mark that
        /// tab again.
        /// </summary>
        private int _currentTabIndex;

        public ProjectChannelFragment(ProjectViewModel viewModel, BindingManager bindingManager,
            FragmentFactory fragmentFactory, int channel)
            : base(viewModel, Resource.Layout.fragment_project_channel)
        {
            _bindingManager = bindingManager;
            _fragmentFactory = fragmentFactory;
            _channel = channel;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            _viewPager = view.FindViewById<ViewPager>(Resource.Id.projectChannelFragmentViewPager);
            // The adapter is kept across view recreation, so the page fragments it already created
            // are reused.
            if (_projectChannelFragmentAdapter == null)
            {
                _projectChannelFragmentAdapter = new ProjectChannelFragmentAdapter(this, _fragmentFactory, _channel);
            }

            _viewPager.Adapter = _projectChannelFragmentAdapter;
            _viewPager.AddOnPageChangeListener(this);

            // Tab views are gathered anew on each view creation, since the old ones belong to the
            // destroyed view.
            _tabViews = new List<View>();

            var command = new Command<int>(OnTabClicked);
            SetupTab(view, Resource.Id.tabLayoutTab1TextView, 0, command, Resource.String.title_program);
            // The second tab gets no text id, so it keeps whatever text its layout gives it.
            SetupTab(view, Resource.Id.tabLayoutTab2TextView, 1, command);

            // Marks the remembered tab, which is the first one on a fresh fragment.
            _tabViews[_currentTabIndex].Selected = true;
        }

        public override bool OnBackPressed()
        {
            // Example: on the graph page (item 1), back returns to the list page and is consumed;
            // on the list page it goes to the base handler.
            if (_viewPager.CurrentItem > 0)
            {
                _viewPager.SetCurrentItem(_viewPager.CurrentItem - 1, true);

                return true;
            }

            return base.OnBackPressed();
        }

        public override void OnDestroyView()
        {
            _bindingManager.RemoveAllBindings();

            base.OnDestroyView();
        }

        /// <summary>
        /// Binds the text view to the shared command with its index as parameter, so a click calls
        /// OnTabClicked with that index; a textId of 0 means no text is set.
        /// </summary>
        private void SetupTab(View view, int resId, int index, Command<int> command, int textId = 0)
        {
            var textView = view.FindViewById<TextView>(resId);
            _bindingManager.AddBinding(textView, command, index);
            _tabViews.Add(textView);

            if (textId > 0)
            {
                textView.Text = GetFormat(textId);
            }
        }

        private void OnTabClicked(int position)
        {
            // A click on the tab that is already selected does nothing.
            if (_currentTabIndex != position)
            {
                for (var i = 0; i < _tabViews.Count; i++)
                {
                    _tabViews[i].Selected = i == position;
                }

                _viewPager.SetCurrentItem(position, true);

                _currentTabIndex = position;
            }
        }

        public void OnTabChanged()
        {
            _projectChannelFragmentAdapter
                ?.OnTabChanged();
        }

        void ViewPager.IOnPageChangeListener.OnPageScrollStateChanged(int state)
        {
        }

        void ViewPager.IOnPageChangeListener.OnPageScrolled(int position, float positionOffset,
            int positionOffsetPixels)
        {
        }

        void ViewPager.IOnPageChangeListener.OnPageSelected(int position)
        {
            // Only the previous and the new tab are touched, which relies on _currentTabIndex
            // being the single selected tab.
            _tabViews[_currentTabIndex].Selected = false;
            _currentTabIndex = position;
            _tabViews[_currentTabIndex].Selected = true;

            _projectChannelFragmentAdapter?.OnTabChanged();
        }
    }

    public class ProjectChannelFragmentAdapter : FragmentPagerAdapter, ITabChangedListener
    {
        private readonly FragmentFactory _fragmentFactory;
        private readonly int _channel;
        private ProjectChannelListFragment _projectChannelListFragment;
        private ProjectChannelGraphFragment _projectChannelGraphFragment;

        public ProjectChannelFragmentAdapter(ProjectChannelFragment projectChannelFragment, FragmentFactory fragmentFactory, int channel)
            : base(projectChannelFragment.ChildFragmentManager, BehaviorResumeOnlyCurrentFragment)
        {
            _fragmentFactory = fragmentFactory;
            _channel = channel;
        }

        /// <summary>
        /// Fixed at two pages: 0 is the list, 1 is the graph.
        /// </summary>
        public override int Count => 2;

        /// <summary>
        /// Creates each page on first request and returns the same instance afterwards; any other
        /// position gives null.
        /// </summary>
        public override Fragment GetItem(int position)
        {
            switch (position)
            {
                case 0:
                    if (_projectChannelListFragment == null)
                    {
                        _projectChannelListFragment = _fragmentFactory.CreateProjectChannelListFragment(_channel);
                    }

                    return _projectChannelListFragment;
                case 1:
                    if (_projectChannelGraphFragment == null)
                    {
                        _projectChannelGraphFragment = _fragmentFactory.CreateProjectChannelGraphFragment(_channel);
                    }

                    return _projectChannelGraphFragment;
            }

            return null;
        }

        public void OnTabChanged()
        {
            // Only the list page is told of tab changes; the graph is refreshed through
            // SetPrimaryItem instead.
            _projectChannelListFragment?.OnTabChanged();
        }

        public override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            base.SetPrimaryItem(container, position, @object);

            // Redraws the graph each time page 1 is made primary, so it reflects the current
            // programs when shown.
            if (position == 1)
            {
                _projectChannelGraphFragment?.InvalidateGraph();
            }
        }
    }
}
