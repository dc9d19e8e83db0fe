/*
 * Shows an exception program row. It binds like a yearly program row, then makes the program type
 * icon visible and picks the icon from the program's exception type.
 */
using Android.Views;
using AndroidX.Core.Content;
using AlnoNo.Components;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Components;
using AlnoNo.Droid.Components;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Droid.Fragments.Project
{
    public class ProjectChannelExceptionProgramItemViewHolder : ProjectChannelYearProgramItemViewHolder
    {
        public ProjectChannelExceptionProgramItemViewHolder(ProjectViewModel viewModel, View itemView,
            RangeCalculator rangeCalculator,
            TextFormatter textFormatter,
            IDragDropListener<ItemViewHolder<ProgramItem>> dragDropListener) : base(viewModel, itemView,
            rangeCalculator, textFormatter, dragDropListener)
        {
        }

        public override void DoBind(ProgramItem item)
        {
            // This must run first, because the base bind hides the type icon and would undo the
            // visibility set next.
            base.DoBind(item);

            _progTypeImage.Visibility = ViewStates.Visible;
            switch (item.ProgramModel.ExceptionType)
            {
                case ExceptionType.NotOne:
                    _progTypeImage.SetImageDrawable(ContextCompat.GetDrawable(ItemView.Context,
                        Resource.Mipmap.ic_exception_notone));
                    break;
                case ExceptionType.NotHoliday:
                    _progTypeImage.SetImageDrawable(ContextCompat.GetDrawable(ItemView.Context,
                        Resource.Mipmap.ic_exception_notholiday));
                    break;
                // Any exception type other than NotOne and NotHoliday gets the not-in-program
                // icon.
                default:
                    _progTypeImage.SetImageDrawable(ContextCompat.GetDrawable(ItemView.Context,
                        Resource.Mipmap.ic_exception_notinprogram));
                    break;
            }
        }
    }
}
