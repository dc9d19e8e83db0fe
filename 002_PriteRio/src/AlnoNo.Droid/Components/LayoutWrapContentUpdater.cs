/*
 * Forces a view subtree to re-measure and lay out at once, so views sized to wrap their content
 * take their new size. The root is measured, using an exact spec when it has a fixed, known size.
 * Then every visible descendant is walked and its bounds are set from its measured size. Finally a
 * normal layout pass is requested.
 */
using Android.Views;

namespace AlnoNo.Droid.Components
{
    /// <summary>
    /// Android の既知のレイアウトバグ(詳細はリファレンスを)を解消する支援クラス
    /// </summary>
    public static class LayoutWrapContentUpdater
    {
        /// <summary>
        /// すぐ再描画させるのみ; 高さ、幅が変わる子孫を巡回し再描画サイズにする
        /// </summary>
        public static void WrapContentAgain(ViewGroup subTreeRoot)
        {
            // Passing 0 for both specs means unspecified mode with size 0, unless the root's own
            // size replaces them.
            WrapContentAgain(subTreeRoot, false, 0, 0);
        }

        /// <summary>
        /// すぐ再描画させるのみ; All children are visited and relayouted
        /// </summary>
        public static void WrapContentAgain(ViewGroup subTreeRoot, bool relayoutAllNodes)
        {
            // Same as the shorter overload, with zero measure specs passed on.
            WrapContentAgain(subTreeRoot, relayoutAllNodes, 0, 0);
        }

        /// <summary>
        /// 現在の親の寸法に基づき再描画レイアウト、子孫を再描画する
        /// </summary>
        /// <param name="subTreeRoot">再描画する親</param>
        /// <param name="relayoutAllNodes">
        /// すべての子孫を再描画レイアウトする
        /// - false, layoutを更新する高さ、幅が特定値のノードのみを検索
        /// - true, 現在表示中の子孫の高さと幅が更新
        /// </param>
        /// <param name="subTreeRootWidthMeasureSpec">親の現在の寸法の測定要求</param>
        /// <param name="subTreeRootHeightMeasureSpec">親の現在の寸法の測定要求</param>
        public static void WrapContentAgain(ViewGroup subTreeRoot, bool relayoutAllNodes,
            int subTreeRootWidthMeasureSpec, int subTreeRootHeightMeasureSpec)
        {
            if (subTreeRoot is null)
                return;
            // The code relies on the root having layout parameters.
            var rootLayoutParams = subTreeRoot.LayoutParameters; // 空ではないため、次のものがある
            int wms = subTreeRootWidthMeasureSpec;
            // A root with a fixed width that is currently 480 pixels is measured with exactly 480.
            // A wrap-content root or a zero width keeps the spec the caller passed.
            if (rootLayoutParams.Width != ViewGroup.LayoutParams.WrapContent && subTreeRoot.Width > 0)
                wms = View.MeasureSpec.MakeMeasureSpec(subTreeRoot.Width, MeasureSpecMode.Exactly);
            int hms = subTreeRootHeightMeasureSpec;
            if (rootLayoutParams.Height != ViewGroup.LayoutParams.WrapContent && subTreeRoot.Height > 0)
                hms = View.MeasureSpec.MakeMeasureSpec(subTreeRoot.Height, MeasureSpecMode.Exactly);
            subTreeRoot.Measure(wms, hms);

            RecurseWrapContent(subTreeRoot, relayoutAllNodes); // 下位のResources(ImageViewなど)から再描画レイアウトを更新

            // Schedules the usual layout pass after the bounds have been set by hand.
            subTreeRoot.RequestLayout();
        }

        private static void RecurseWrapContent(View nodeView, bool relayoutAllNodes)
        {
            // A gone view is skipped together with all of its descendants.
            if (nodeView.Visibility == ViewStates.Gone)
                return;

            var layoutParams = nodeView.LayoutParameters;
            // When relayoutAllNodes is true, every visible node counts as wrap-content in both
            // directions.
            bool widthWrapContent = layoutParams.Width == ViewGroup.LayoutParams.WrapContent | relayoutAllNodes;
            bool heightWrapContent = layoutParams.Height == ViewGroup.LayoutParams.WrapContent | relayoutAllNodes;
            if (widthWrapContent | heightWrapContent)
            {
                bool relayout = false;
                // Each dimension starts from its current edge, so a dimension that is not updated
                // keeps its bounds.
                int widthRight = nodeView.Right, heightBottom = nodeView.Bottom;
                if (widthWrapContent && nodeView.MeasuredWidth > 0)
                {
                    // With left 10 and a measured width of 200, the right edge becomes 210.
                    widthRight = nodeView.Left + nodeView.MeasuredWidth;
                    relayout = true;
                }
                if (heightWrapContent && nodeView.MeasuredHeight > 0)
                {
                    heightBottom = nodeView.Top + nodeView.MeasuredHeight;
                    relayout = true;
                }
                // Layout is called only when at least one dimension had a positive measured size.
                if (relayout)
                    nodeView.Layout(nodeView.Left, nodeView.Top, widthRight, heightBottom);
            }

            // 子孫ノードを再描画
            if (nodeView is ViewGroup parentView)
            {
                for (int i = 0; i < parentView.ChildCount; i++)
                {
                    RecurseWrapContent(parentView.GetChildAt(i), relayoutAllNodes);
                }
            }
        }
    }
}
