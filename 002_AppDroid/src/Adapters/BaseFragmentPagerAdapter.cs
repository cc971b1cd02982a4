/*
 * Serves a caller-supplied list of support-library fragments to a ViewPager by position, and the
 * page count is the list size. The list is held by reference, so changes the caller makes to it
 * show through here.
 */
using System.Collections.Generic;
using Android.Support.V4.App;
using Android.Views;
using Java.Lang;

namespace App.Droid.Adapters
{
    public class BaseFragmentPagerAdapter : FragmentPagerAdapter
    {
        List<Fragment> fragments;

        public BaseFragmentPagerAdapter(FragmentManager fm, List<Fragment> fragments) : base(fm) =>
            this.fragments = fragments;

        public override Fragment GetItem(int position) =>
            fragments[position];

        public override int Count => fragments.Count;

        public override void DestroyItem(View container, int position, Object @object)
        {
            base.DestroyItem(container, position, @object);
        }
    }
}
