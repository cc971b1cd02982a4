using System.Collections.Generic;
using Android.Widget;
using App.Droid.Methods;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Rules of the app's own helpers that screens rest on: GPS tags of point photos and the item
    /// lists kept in step with their spinners.
    /// </summary>
    public class AppHelperTests
    {
        [Fact]
        public void ExifGpsValuesAreUnsignedRationals()
        {
            // 12°30'00.5" south: the sign goes to the Ref tag, the value keeps milliseconds.
            Assert.Equal("12/1,30/1,500/1000", ExifUnits.ConvertToDmsForImage(-(12 + 30 / 60.0 + 0.5 / 3600)));
            // A value just under a full minute rounds up into the next minute, not to 60 seconds.
            Assert.Equal("1/1,0/1,0/1000", ExifUnits.ConvertToDmsForImage(1 - 0.0000001));
            Assert.Equal("123457/1000", ExifUnits.ConvertAltitudeToDmsForImage(-123.4567));
        }

        [Fact]
        public void ItemListAndArrayAdapterStayInStepAndMissingChoiceIsNoSelection()
        {
            var items = new List<string>();
            var adapter = new ArrayAdapter<string>(null, 0, items);
            items.CollectionViewAdd(adapter, "meter");
            items.CollectionViewAddRange(adapter, new[] { "feet", "us feet" });
            Assert.Equal(3, adapter.Count);
            Assert.Equal("us feet", adapter.GetItem(2));
            Assert.Equal(1, items.GetConstIndex("feet"));
            // Not in the list: the spinner's "no selection", which SetSpinnerSelection refuses.
            Assert.Equal(int.MaxValue, items.GetConstIndex("mil"));
            items.CollectionViewClear(adapter);
            Assert.Equal(0, adapter.Count);
        }
    }
}
