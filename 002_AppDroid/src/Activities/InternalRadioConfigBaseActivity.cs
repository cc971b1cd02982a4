/*
 * Abstract base for internal radio configuration screens: it holds the BaseRover that a concrete
 * screen works on and fills a protocol list, with its spinner adapter, with a fixed set of air
 * protocols through BaseCollectionMethods.CollectionViewAdd, which is given the backing list and
 * the adapter together.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using Java.Lang;
using System.Collections.Generic;

namespace App.Droid.Activities
{
    [Activity(Label = "InternalRadioConfigActivity",
        Icon = "@drawable/ic_action_atom",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.LayoutDirection)]
    public abstract class InternalRadioConfigBaseActivity : AppBaseActivity
    {
        /// <summary>
        /// Rover set by the concrete screen; nothing in this base reads or writes it.
        /// </summary>
        protected BaseRover BaseRover { get; set; }

        /// <summary>
        /// Appends seven protocols in a fixed order, so when the list starts empty a protocol's
        /// position is its place in this order (TrimTalk_450s at 0, TRIMMARK3 at 6); nothing here
        /// clears the list first, so items already in it stay ahead of these.
        /// </summary>
        protected void AddProtocol(List<string> ProtocolIndexItems, ArrayAdapter<string> protocolIndexAdapter)
        {
            BaseCollectionMethods.CollectionViewAdd(ProtocolIndexItems, protocolIndexAdapter, XDLRadioAirProtocal.TrimTalk_450s);
            BaseCollectionMethods.CollectionViewAdd(ProtocolIndexItems, protocolIndexAdapter, XDLRadioAirProtocal.TransparentEOT);
            BaseCollectionMethods.CollectionViewAdd(ProtocolIndexItems, protocolIndexAdapter, XDLRadioAirProtocal.Transparent_FST);
            BaseCollectionMethods.CollectionViewAdd(ProtocolIndexItems, protocolIndexAdapter, XDLRadioAirProtocal.Satel);
            BaseCollectionMethods.CollectionViewAdd(ProtocolIndexItems, protocolIndexAdapter, XDLRadioAirProtocal.TRIMMARK2);
            BaseCollectionMethods.CollectionViewAdd(ProtocolIndexItems, protocolIndexAdapter, XDLRadioAirProtocal.TT450S_HW);
            BaseCollectionMethods.CollectionViewAdd(ProtocolIndexItems, protocolIndexAdapter, XDLRadioAirProtocal.TRIMMARK3);
        }
    }
}
