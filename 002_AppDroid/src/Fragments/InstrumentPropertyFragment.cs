/*
 * Shows the connected instrument's properties in a table, plus a list of its subscriptions, all
 * read from PlateauService.instrumentService. Each value fills its TextView, and a row whose value
 * is blank, zero or DateTime.MinValue is hidden instead. FindViews must assign the view fields
 * before InitConfig runs. InitConfig subscribes to instrument status changes and then fills the
 * views once. A later Ready status refills them and an Idle status blanks them; DestroyEvents
 * removes the handler. Every view write is posted through Activity.RunOnUiThread.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace App.Droid.Fragments
{
    public class InstrumentPropertyFragment : AtomV4BaseFragment
    {
        #region Fields

        /// <summary>
        /// Each value TextView is paired with the TableRow that holds it, so hiding the row removes
        /// the whole line from the table rather than leaving an empty cell.
        /// </summary>
        private TextView systemName;
        private TableRow systemNameRow;

        private TextView model;
        private TableRow modelRow;

        private TextView serialNumber;
        private TableRow serialNumberRow;

        private TextView receiverId;
        private TableRow receiverIdRow;

        private TextView installedMemory;
        private TableRow installedMemoryRow;

        private TextView numberOfChannels;
        private TableRow numberOfChannelsRow;

        private TextView firmwareVersion;
        private TableRow firmwareVersionRow;

        private TextView firmwareExpireDate;
        private TableRow firmwareExpireDateRow;

        private TextView firmwareWarrantyDate;
        private TableRow firmwareWarrantyDateRow;

        private TextView antennaSerialNum;
        private TableRow antennaSerialNumRow;

        private TextView internalAntennaId;
        private TableRow internalAntennaIdRow;

        private ListView subscriptions;
        /// <summary>
        /// The adapter is built over subscriptionData itself, which is why the Idle handler can
        /// clear that list and call NotifyDataSetChanged without building a new adapter.
        /// </summary>
        protected ListViewSubscriptionAdapter subscriptionsAdapter;
        /// <summary>
        /// Starts as an empty list so the Idle handler can call Clear on it even before any
        /// subscriptions have been loaded.
        /// </summary>
        private List<Subscription> subscriptionData = new List<Subscription>();
        #endregion Fields

        #region Public Methods

        /// <summary>
        /// Adds nothing to the base; all setup happens in the protected overrides below.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Undoes the subscription made in InitConfig. Without it the service would keep calling
        /// the handler after this fragment is gone.
        /// </summary>
        protected override void DestroyEvents()
        {
            PlateauService.instrumentService.OnInstrumentStatusChanged -= instrumentService_OnInstrumentStatusChanged;
        }

        protected override void DestroyObjects()
        {
        }

        /// <summary>
        /// Passing false for attachToRoot makes the container supply only layout parameters;
        /// attaching the returned view is left to the fragment machinery. inflater is a base-class
        /// field.
        /// </summary>
        protected override View Inflat(ViewGroup container)
        {
            return inflater.Inflate(Resource.Layout.frmInstrumentPropertyFL, container, false);
        }

        /// <summary>
        /// Looks up every widget through BaseViewMethods with the shared viewList. Each value id is
        /// paired with the id of its enclosing row, so a wrong row id would hide or keep the wrong
        /// line.
        /// </summary>
        protected override void FindViews()
        {
            systemName = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.SystemName);
            systemNameRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.TableRowSkyDrivePath);

            model = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.Model);
            modelRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.TableRow2);

            serialNumber = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.SerialNumber);
            serialNumberRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.TableRow4);

            receiverId = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.ReceiverId);
            receiverIdRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.TableRow6);

            installedMemory = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.InstalledMemory);
            installedMemoryRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.TableRow8);

            numberOfChannels = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.NoOfChannels);
            numberOfChannelsRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.TableRow10);

            firmwareVersion = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.FirmwareVer);
            firmwareVersionRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.TableRow14);

            firmwareExpireDate = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.FirmwareExpiryDate);
            firmwareExpireDateRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.TableRow16);

            firmwareWarrantyDate = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.firmwareWarrantyDateInstPropView);
            firmwareWarrantyDateRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.TableRow18);

            antennaSerialNum = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.AntennaSerialNumber);
            antennaSerialNumRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.TableRowAntennaSerialNumber);

            internalAntennaId = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.InternalAntennaId);
            internalAntennaIdRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.TableRowInternalAntennaId);

            subscriptions = BaseViewMethods.FindViewById<ListView>(viewList, view, Resource.Id.ListViewSubscriptions);
        }

        protected override void InitFields()
        {
        }

        /// <summary>
        /// The handler is attached before the first fill. If the instrument is not ready yet,
        /// InitConfigHandler changes nothing, and the later Ready event fills the views instead.
        /// </summary>
        protected override void InitConfig()
        {
            PlateauService.instrumentService.OnInstrumentStatusChanged += instrumentService_OnInstrumentStatusChanged;
            InitConfigHandler();
        }

        #endregion Protected Methods

        /// <summary>
        /// Fills every view from the current instrument properties. It is called from InitConfig
        /// and again on each Ready status. Rows are only ever set to Gone here and never made
        /// visible again, so a row hidden once stays hidden on later refills.
        /// </summary>
        private void InitConfigHandler()
        {
            // Activity is null when the fragment is not attached. In that case nothing is posted
            // and the views keep their previous state.
            if (Activity != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    // Any exception, for example from a view field that was never resolved, is
                    // logged. The fill then stops where it failed, and the rows already updated
                    // keep their new state.
                    try
                    {
                        // If the service is not ready, the posted action does nothing at all,
                        // including no change to the subscription list.
                        if (PlateauService.instrumentService.IsReady)
                        {
                            var instrument = PlateauService.instrumentService.InstrumentProperties;
                            var instType = PlateauService.utilService.GetInstrumentType();

                            if (string.IsNullOrWhiteSpace(instrument.Name))
                            {
                                systemNameRow.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                systemName.Text = instrument.Name;
                            }

                            if (string.IsNullOrWhiteSpace(instrument.Model))
                            {
                                modelRow.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                // The raw model string is shown only after mapping through
                                // AtomMiscMethods.GetInstrumentModel.
                                model.Text = AtomMiscMethods.GetInstrumentModel(instrument.Model);
                            }

                            if (string.IsNullOrWhiteSpace(instrument.SerialNumber))
                            {
                                serialNumberRow.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                serialNumber.Text = instrument.SerialNumber;
                            }

                            // Zero or a negative size hides the row. A positive size is formatted
                            // by UtilsUnitMethods.ShowSize rather than shown as a raw number.
                            if (instrument.InstalledMemory > 0)
                            {
                                installedMemory.Text = UtilsUnitMethods.ShowSize(instrument.InstalledMemory);
                            }
                            else
                            {
                                installedMemoryRow.Visibility = ViewStates.Gone;
                            }

                            if (string.IsNullOrWhiteSpace(instrument.FirmwareVersion))
                            {
                                firmwareVersionRow.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                firmwareVersion.Text = instrument.FirmwareVersion;
                            }

                            // DateTime.MinValue stands for an unset date. A real date is converted
                            // to local time and shown as a short date in the current culture.
                            if (instrument.FirmwareExpireDate > DateTime.MinValue)
                            {
                                firmwareExpireDate.Text = instrument.FirmwareExpireDate.ToLocalTime().ToShortDateString();
                            }
                            else
                            {
                                firmwareExpireDateRow.Visibility = ViewStates.Gone;
                            }

                            if (instrument.FirmwareWarrantyDate > DateTime.MinValue)
                            {
                                firmwareWarrantyDate.Text = instrument.FirmwareWarrantyDate.ToLocalTime().ToShortDateString();
                            }
                            else
                            {
                                firmwareWarrantyDateRow.Visibility = ViewStates.Gone;
                            }

                            if (instrument.ReceiverId > 0)
                            {
                                receiverId.Text = instrument.ReceiverId.ToString();
                            }
                            else
                            {
                                receiverIdRow.Visibility = ViewStates.Gone;
                            }

                            if (instrument.NumberOfChannels > 0)
                            {
                                // Formatted with the invariant culture, while ReceiverId above
                                // uses the default ToString.
                                numberOfChannels.Text = instrument.NumberOfChannels.ToString(CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                numberOfChannelsRow.Visibility = ViewStates.Gone;
                            }

                            if (string.IsNullOrWhiteSpace(instrument.AntennaSerialNumber))
                            {
                                antennaSerialNumRow.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                antennaSerialNum.Text = instrument.AntennaSerialNumber;
                            }

                            if (instrument.InternalAntennaId > 0)
                            {
                                internalAntennaId.Text = instrument.InternalAntennaId.ToString(CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                internalAntennaIdRow.Visibility = ViewStates.Gone;
                            }

                            // This choice overrides the value checks above. Receiver id, channels,
                            // antenna serial and internal antenna rows are hidden in both
                            // branches, so a rover with ReceiverId 5 still gets the text "5" but
                            // in a hidden row. Any other instrument type also hides the system
                            // name row.
                            if (instType == PositionInstrumentType.GNSSRover)
                            {
                                receiverIdRow.Visibility = ViewStates.Gone;
                                numberOfChannelsRow.Visibility = ViewStates.Gone;
                                antennaSerialNumRow.Visibility = ViewStates.Gone;
                                internalAntennaIdRow.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                systemNameRow.Visibility = ViewStates.Gone;
                                receiverIdRow.Visibility = ViewStates.Gone;
                                numberOfChannelsRow.Visibility = ViewStates.Gone;

                                antennaSerialNumRow.Visibility = ViewStates.Gone;
                                internalAntennaIdRow.Visibility = ViewStates.Gone;
                            }

                            // A null subscription collection leaves the previous list and adapter
                            // in place. Otherwise a fresh list and a fresh adapter are built
                            // together, so the list the Idle handler clears is the one the adapter
                            // shows.
                            var instSubscription = PlateauService.instrumentService.Subscriptions;
                            if (instSubscription != null)
                            {
                                subscriptionData = instSubscription.ToList();
                                subscriptionsAdapter = new ListViewSubscriptionAdapter(context, subscriptionData);
                                subscriptions.Adapter = subscriptionsAdapter;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        this.Logger().Error(ex.ToString());
                    }
                });
            }
        }

        /// <summary>
        /// Reacts to status changes from the instrument service. Once the fragment is disposed,
        /// events are ignored, so no view is touched after teardown.
        /// </summary>
        private void instrumentService_OnInstrumentStatusChanged(InstrumentStatus obj)
        {
            if (isDisposed)
            {
                return;
            }
            // Idle blanks the displayed values. Ready triggers a full refill, and any other status
            // is ignored.
            if (obj == InstrumentStatus.Idle)
            {
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        // The text fields are checked as a group because the event can arrive
                        // before FindViews has assigned them. If any one is null, none of the
                        // texts are cleared.
                        if (systemName != null &&
                            model != null &&
                            serialNumber != null &&
                            receiverId != null &&
                            installedMemory != null &&
                            numberOfChannels != null &&
                            firmwareVersion != null &&
                            firmwareExpireDate != null &&
                            firmwareWarrantyDate != null &&
                            antennaSerialNum != null &&
                            internalAntennaId != null)
                        {
                            // Only the text is cleared; row visibility is left as it was. Rows
                            // that were visible stay on screen showing blank values until the next
                            // Ready refill.
                            systemName.Text = string.Empty;
                            model.Text = string.Empty;
                            serialNumber.Text = string.Empty;
                            receiverId.Text = string.Empty;
                            installedMemory.Text = string.Empty;
                            numberOfChannels.Text = string.Empty;
                            firmwareVersion.Text = string.Empty;
                            firmwareExpireDate.Text = string.Empty;
                            firmwareWarrantyDate.Text = string.Empty;
                            antennaSerialNum.Text = string.Empty;
                            internalAntennaId.Text = string.Empty;
                        }
                        if (subscriptions != null)
                        {
                            // The list is emptied in place and the adapter is told to redraw, so
                            // the ListView shows no entries without a new adapter being created.
                            subscriptionData.Clear();
                            if (subscriptionsAdapter != null)
                            {
                                subscriptionsAdapter.NotifyDataSetChanged();
                            }
                        }
                    });
                }
            }
            else if (obj == InstrumentStatus.Ready)
            {
                // Goes through the same IsReady check and UI-thread posting as the first fill.
                InitConfigHandler();
            }
        }

        /// <summary>
        /// Does nothing: all view content is set by InitConfigHandler instead.
        /// </summary>
        protected override void InitViews()
        {
        }
    }
}
