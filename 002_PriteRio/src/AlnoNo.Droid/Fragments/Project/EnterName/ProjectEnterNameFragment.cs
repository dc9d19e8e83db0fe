/*
 * Lets the user name a new project while showing what the selected clock type can do; the concrete
 * subclass supplies only the starting name. A RecyclerView lists an input row, a small input row
 * holding that name, and rows describing the clock's capabilities, and this list is rebuilt
 * whenever the selected clock type changes. Typed text is pushed into the view model's
 * ProjectName, and the view model's name error comes back as error text on the input layout. Both
 * the accept menu item and the keyboard's Done key run AcceptCommand, but only when it can
 * execute. Bindings are added in OnCreateOptionsMenu and OnViewCreated, and all of them are
 * dropped in OnDestroyView.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.TextField;
using AlnoNo.Bindings;
using AlnoNo.Core.Arp;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Components;
using AlnoNo.ViewModels;
using AlnoNo.ViewModels.Project;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Droid.Fragments.Project.EnterName
{
    public abstract class ProjectEnterNameFragment<TViewModel> : FragmentBase<TViewModel>
        where TViewModel : ProjectEnterNameViewModel
    {
        /// <summary>
        /// Holds every binding this fragment creates, so OnDestroyView can remove them all in one
        /// call.
        /// </summary>
        private readonly BindingManager _bindingManager;

        private ProjectEnterNameAdapter<TViewModel> _adapter;
        private RecyclerView _recyclerView;

        protected ProjectEnterNameFragment(TViewModel viewModel, BindingManager bindingManager) : base(viewModel,
            Resource.Layout.fragment_project_enter_name)
        {
            _bindingManager = bindingManager;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Without this the fragment's OnCreateOptionsMenu is never called and the accept item
            // is not shown.
            HasOptionsMenu = true;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);

            inflater.Inflate(Resource.Menu.fragment_project_enter_name, menu);

            var acceptItem = menu.FindItem(Resource.Id.acceptMenuItem);
            // Binds the menu item to AcceptCommand; the click itself is handled in
            // OnOptionsItemSelected.
            _bindingManager.AddBinding(acceptItem, ViewModel.AcceptCommand);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;
            if (id == Resource.Id.acceptMenuItem)
            {
                // The click is consumed even when the command cannot run, so it never reaches the
                // base handler.
                OnAccept();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _adapter = new ProjectEnterNameAdapter<TViewModel>(ViewModel);
            _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.projectEnterNameFragmentRecyclerView);
            _recyclerView.AddItemDecoration(new CustomDividerItemDecoration(Context)
            {
                IncludeLastItem = true
            });
            _recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            _recyclerView.SetAdapter(_adapter);

            // The input view holder is read here without a null check, so the adapter must already
            // expose it right after construction, before any item is bound.
            _bindingManager.AddBinding(
                new TextChangedEventBinding(_adapter.ProjectEnterNameInputViewHolder.InputControl,
                    OnProjectNameChanged));
            _bindingManager.AddBinding(
                new EditorActionEventBinding(_adapter.ProjectEnterNameInputViewHolder.InputControl,
                    OnProjectNameEditorAction));
            // Each returned binding is executed at once, so the error text and the item list are
            // set from the current values at view creation, not only on a later change.
            _bindingManager.AddBinding(this, OnProjectNameError, ViewModel.ProjectNameError).Execute();
            _bindingManager.AddBinding(this, OnClockTypeChanged, ViewModel.SelectedClockType).Execute();
        }

        private void OnClockTypeChanged(ClockType clockType)
        {
            // Every row is rebuilt from this clock type's settings and the whole list is replaced,
            // so switching clock type never leaves rows from the previous type.
            var clockSettings = clockType.GetClockSettings();
            // Nine rows in a fixed order: the name input, the small input with the subclass's
            // initial name, then seven key/value settings rows. The week row always reads
            // available with the maximum count. The standard and exceptions rows both depend on
            // CanYears, so with CanYears false both show the not-available text.
            var items = new[]
            {
                new ProjectEnterNameItem(ProjectEnterNameItemType.Input),
                new ProjectEnterNameItem(ProjectEnterNameItemType.SmallInput)
                {
                    Value = GetInitialProjectName()
                },
                new ProjectEnterNameItem(ProjectEnterNameItemType.Settings)
                {
                    Key = GetFormat(Resource.String.project_clock_type),
                    Value = clockType.GetClockFullName()
                },
                new ProjectEnterNameItem(ProjectEnterNameItemType.Settings)
                {
                    Key = GetFormat(Resource.String.project_clock_channel_count),
                    Value = clockSettings.ClockChannelCount
                },
                new ProjectEnterNameItem(ProjectEnterNameItemType.Settings)
                {
                    Key = GetFormat(Resource.String.project_clock_astro),
                    Value = clockSettings.CanAstro
                        ? GetFormat(Resource.String.project_clock_available)
                        : GetFormat(Resource.String.project_clock_not_available)
                },
                new ProjectEnterNameItem(ProjectEnterNameItemType.Settings)
                {
                    Key = GetFormat(Resource.String.project_clock_lux),
                    Value = clockSettings.CanLux
                        ? GetFormat(Resource.String.project_clock_available)
                        : GetFormat(Resource.String.project_clock_not_available)
                },
                new ProjectEnterNameItem(ProjectEnterNameItemType.Settings)
                {
                    Key = GetFormat(Resource.String.project_clock_week),
                    Value =
                        $"{GetFormat(Resource.String.project_clock_available)} / {clockSettings.MaxWeekProgramCount}"
                },
                new ProjectEnterNameItem(ProjectEnterNameItemType.Settings)
                {
                    Key = GetFormat(Resource.String.project_clock_standard),
                    Value = clockSettings.CanYears
                        ?
                        $"{GetFormat(Resource.String.project_clock_available)} / {clockSettings.MaxCalendarProgramCount}"
                        : GetFormat(Resource.String.project_clock_not_available)
                },
                new ProjectEnterNameItem(ProjectEnterNameItemType.Settings)
                {
                    Key = GetFormat(Resource.String.project_clock_exceptions),
                    Value = clockSettings.CanYears
                        ?
                        $"{GetFormat(Resource.String.project_clock_available)} / {clockSettings.MaxExceptionProgramCount}"
                        : GetFormat(Resource.String.project_clock_not_available)
                }
            };
            _adapter.SetItems(items);
        }

        public override void OnDestroyView()
        {
            _bindingManager.RemoveAllBindings();

            base.OnDestroyView();
        }

        private void OnProjectNameChanged()
        {
            // Copies the current input text into ProjectName on every change; if the holder is
            // gone, the value passed is null.
            ViewModel.ProjectName.SetValue(_adapter.ProjectEnterNameInputViewHolder?.InputControl.Text, true);
        }

        private void OnProjectNameEditorAction(TextView.EditorActionEventArgs e)
        {
            // Only Done is intercepted; other IME actions keep their default handling.
            if (e.ActionId == ImeAction.Done)
            {
                // Marked handled only when the command actually ran, so a rejected Done falls
                // through to the editor's default behaviour.
                e.Handled = OnAccept();
            }
        }

        /// <summary>
        /// Guards AcceptCommand with CanExecute and reports whether it ran, which the Done key
        /// handler needs.
        /// </summary>
        private bool OnAccept()
        {
            if (!ViewModel.AcceptCommand.CanExecute())
            {
                return false;
            }

            ViewModel.AcceptCommand.Execute();
            return true;
        }

        private void OnProjectNameError(ProjectNameErrorType error)
        {
            var textInputLayout = _adapter.ProjectEnterNameInputViewHolder?.InputLayout;
            // The holder may not exist yet; in that case the error is not shown.
            if (textInputLayout == null)
            {
                return;
            }

            switch (error)
            {
                case ProjectNameErrorType.ProjectAlreadyExists:
                    textInputLayout.Error = GetFormat(Resource.String.project_name_too_similar);
                    break;
                case ProjectNameErrorType.EmptyName:
                    textInputLayout.Error = GetFormat(Resource.String.project_name_empty);
                    break;
                // Any other value, including no error, clears the text shown under the input.
                default:
                    textInputLayout.Error = null;
                    break;
            }
        }

        public override void OnStart()
        {
            base.OnStart();

            // Focus and keyboard are requested both here and in OnResume, so the input is ready
            // for typing whenever the fragment comes back to the front.
            _adapter.ProjectEnterNameInputViewHolder?.InputControl.RequestFocus();
            ShowKeyboard(_adapter.ProjectEnterNameInputViewHolder?.InputControl);
        }

        public override void OnResume()
        {
            base.OnResume();

            _adapter.ProjectEnterNameInputViewHolder?.InputControl.RequestFocus();
            ShowKeyboard(_adapter.ProjectEnterNameInputViewHolder?.InputControl);
        }

        public override void OnPause()
        {
            // Hides the keyboard before the base pause so it does not stay open over the next
            // screen.
            HideKeyboard();

            base.OnPause();
        }

        /// <summary>
        /// Supplies the prefilled name for the small input row; it is called again on every clock
        /// type change.
        /// </summary>
        protected abstract string GetInitialProjectName();
    }
}
