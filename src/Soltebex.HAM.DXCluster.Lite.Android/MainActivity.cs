/*
 * Runs the main spot-list screen. The user picks a band from the options menu, and a worker thread
 * loads that band's spots from the provider chosen in settings and looks up each spot's country.
 * The UI thread then swaps in a new list adapter; until data arrives, the list shows a single
 * status row. A five-minute refresh timer reloads the current band when autorefresh is on: each
 * load stops it and restarts it, and pause and resume stop and restart it. Tapping a spot stores
 * it in AppContext for the details screen and the CAT frequency jump, and a second five-minute
 * timer later closes the rig's serial port.
 */
using System;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;

using Soltebex.HAM.DXCluster.Lite.Library.Entities;
using System.Collections.Generic;
using Soltebex.HAM.DXCluster.Lite.Library.Common;
using Soltebex.HAM.DXCluster.Lite.Library.Callsign;
using Soltebex.DXCluster.Common;
using Android.Content;
using Android.Content.PM;
using System.Threading;

namespace Soltebex.HAM.DXCluster.Lite.Android
{
    /// <summary>
    /// The ConfigurationChanges flags keep the activity alive through rotation and screen size
    /// changes, so OnConfigurationChanged runs instead of a restart and the loaded spots, selected
    /// band and timers survive.
    /// </summary>
    [Activity(Label = "Soltebex DX Cluster Lite",
        ConfigurationChanges= ConfigChanges.Orientation| ConfigChanges.ScreenSize,
        Theme ="@style/Theme.Dxcluster",
        Icon = "@drawable/icon")]
    public class MainActivity : Activity
    {
#region Fields

        /// <summary>
        /// Spots from the last load, in the same order as the list rows, so a tapped row position
        /// indexes straight into it. A failed load can leave it null or empty while the list shows
        /// an error row.
        /// </summary>
        private List<DXClusterItem> ClusterItems;

        /// <summary>
        /// Band used by every refresh; it stays Unknown until a band menu item is chosen, and
        /// RefreshList does nothing while it is Unknown.
        /// </summary>
        private DXClusterURL.mHz theSelectedBand = DXClusterURL.mHz.Unknown;

        /// <summary>
        /// This and the three strings below are shown as a single list row through
        /// SetMessageInListview; this one appears when the reachability check in RefreshList fails.
        /// </summary>
        private string NoBandSelectedAdapter;

        private string RetrievingMessageAdapter;

        private string ShowErrorAdapter;

        private string PleaseSelectMessageAdapter;

        private ListView theSpotListView;

        private Vibrator vibrateFeedback;

        /// <summary>
        /// Closes the CAT serial port five minutes after a frequency jump, so the Bluetooth link is
        /// not held open once the user stops sending.
        /// </summary>
        private System.Timers.Timer bluetoothTimer;

        /// <summary>
        /// Autorefresh timer; OnPause only stops it and keeps the object, so OnResume can tell it
        /// exists and start it again.
        /// </summary>
        private System.Timers.Timer refreshTimer;

        private Button soltebexButton;

        /// <summary>
        /// MinValue makes the first five-minute check in OnResume pass, so the first resume after a
        /// band is chosen triggers a refresh.
        /// </summary>
        private DateTime lastRefreshTime = DateTime.MinValue;

#endregion

#region Private Methods

        /// <summary>
        /// Order matters here: the callsign helper is loaded before any list can be populated,
        /// since each load looks up countries through it, and the list view is fetched before it
        /// receives the first status row.
        /// </summary>
        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate (bundle);

            AppContext.LastTimeAdWasShown = DateTime.Now;

            // create strings to show in the explaination list
            NoBandSelectedAdapter = "No band selected or no connection";
            RetrievingMessageAdapter = "Retrieving the spots...";
            ShowErrorAdapter = "Error retrieving the spots. Check your internet or choose another provider in settings";
            PleaseSelectMessageAdapter = "Please select a band to get started";

            // The window feature has to be requested before SetContentView, or the request fails.
            RequestWindowFeature(WindowFeatures.ActionBar);

            vibrateFeedback = (Vibrator)GetSystemService(Context.VibratorService);

            // new layout
            SetContentView(Resource.Layout.spotlist);

            ActionBar.NavigationMode = ActionBarNavigationMode.Standard;
            ActionBar.SetTitle(Resource.String.app_name);
            ActionBar.SetSubtitle(Resource.String.app_name_short);
            ActionBar.SetDisplayShowTitleEnabled(true);
            ActionBar.SetDisplayHomeAsUpEnabled(false);
            ActionBar.SetHomeButtonEnabled(false);

            // Create callsign helper
            InitializeCallsignHelper();

            // Create banner ad
            CreateBannerAd();

            // get the listview of spots
            theSpotListView = FindViewById<ListView>(Resource.Id.dxClusterList);
            // Registering the list lets ShowContextMenu in the item click handler open the details
            // and jump menu.
            RegisterForContextMenu(theSpotListView);
            theSpotListView.ItemClick += HandleListViewItemClick;
            theSpotListView.ItemLongClick += HandleListView_ItemLongClick;

            // retrieve user values
            AppContext.RetrieveSettings();

            // The list and the footer both start with the prompt; a successful load later replaces
            // the footer with the refresh time.
            SetMessageInListview(PleaseSelectMessageAdapter);
            FindViewById<TextView>(Resource.Id.ListFooter).Text = PleaseSelectMessageAdapter;

            // default autorefresh in 5 minutes
            SetRefreshTimer();

            // open the website from the button
            soltebexButton = FindViewById<Button>(Resource.Id.soltebexButton);
            soltebexButton.Click += SoltebexButton_Click;
        }

        /// <summary>
        /// Opens a fixed web page in whatever app handles a view intent for that link.
        /// </summary>
        void SoltebexButton_Click(object sender, EventArgs e)
        {
            var uri = global::Android.Net.Uri.Parse("http://www.dxapp.example");
            Intent intent = new Intent(Intent.ActionView, uri);
            this.StartActivity(intent);
        }

        /// <summary>
        /// Wraps the message in the Comments of a single item, so the normal spot adapter can show
        /// status text as a one-row list. It touches the list view, so callers off the UI thread go
        /// through RunOnUiThread.
        /// </summary>
        void SetMessageInListview(string theMessage)
        {
            List<DXClusterItem> theItems = new List<DXClusterItem>();
            theItems.Add(new DXClusterItem() { Comments = theMessage });
            DXClusterItemsAdapter theClusterAdapter = new DXClusterItemsAdapter(this, theItems);
            this.theSpotListView.Adapter = theClusterAdapter;
        }

        #region Timer for catinterface

        /// <summary>
        /// Replaces any running port-close timer with a fresh 300000 ms (five-minute) one, so each
        /// new jump pushes the close back by five minutes.
        /// </summary>
        protected void SetTimer ()
        {
            // stop the timer if it is running
            StopTimer ();

            bluetoothTimer = new System.Timers.Timer (300000);
            bluetoothTimer.Elapsed += new System.Timers.ElapsedEventHandler (HandleTimerElapsed);
            bluetoothTimer.Start ();
        }

        /// <summary>
        /// Stops, disposes and nulls the timer; it does nothing when no timer exists, so it is
        /// called freely before creating a new one.
        /// </summary>
        protected void StopTimer ()
        {
            if (bluetoothTimer != null) {
                bluetoothTimer.Stop ();
                bluetoothTimer.Dispose ();
                bluetoothTimer = null;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, as System.Timers.Timer does. Closes the serial port but
        /// leaves the rig object in AppContext, so the next jump reuses it, then stops the timer so
        /// it fires once per jump.
        /// </summary>
        protected void HandleTimerElapsed (object sender, System.Timers.ElapsedEventArgs e)
        {
            if (AppContext.MainRigForCat != null) {
                AppContext.MainRigForCat.CloseSerialPort ();
            }

            // stop the timer
            this.StopTimer ();
        }
        #endregion

        #region Timer

        /// <summary>
        /// Creates a five-minute refresh timer; any existing timer is disposed first, so only one
        /// timer ever drives refreshes.
        /// </summary>
        protected void SetRefreshTimer ()
        {
            // stop the timer if it is running
            StopRefreshTimer ();

            refreshTimer = new System.Timers.Timer (300000);
            refreshTimer.Elapsed += new System.Timers.ElapsedEventHandler (HandleRefreshTimerElapsed);
            refreshTimer.Start ();
        }

        protected void StopRefreshTimer ()
        {
            if (refreshTimer != null) {
                refreshTimer.Stop ();
                refreshTimer.Dispose ();
                refreshTimer = null;
            }
        }

        /// <summary>
        /// Fires on a thread-pool thread; RefreshList copes with that by posting its UI work with
        /// RunOnUiThread and queueing the load as another work item.
        /// </summary>
        protected void HandleRefreshTimerElapsed (object sender, System.Timers.ElapsedEventArgs e)
        {
            // do not refresh if the app has autorefresh set to false
            if (AppContext.MainUseAutorefresh) {
                // get the information and refresh
                RefreshList ();
            }
        }

        #endregion

        protected void CreateBannerAd() {
        }

        /// <summary>
        /// Called instead of recreating the activity for the changes listed in the Activity
        /// attribute.
        /// </summary>
        public override void OnConfigurationChanged(global::Android.Content.Res.Configuration newConfig)
        {
            CreateBannerAd();
            base.OnConfigurationChanged(newConfig);
        }

        #region UI Stuff

        /// <summary>
        /// Loads the current band with the provider from settings as they stand at the moment of
        /// the call.
        /// </summary>
        private void PopulateSpotListView()
        {
            this.PopulateSpotListView(this.theSelectedBand, AppContext.MainSelectedClusterProvider);
        }

        /// <summary>
        /// Runs on a worker thread. Shows the retrieving row, stops the refresh timer so it cannot
        /// start an overlapping load, fetches spots, resolves countries and hands the new adapter
        /// to the UI thread. All three exits restart the refresh timer, so autorefresh keeps
        /// running after failures.
        /// </summary>
        private void PopulateSpotListView(DXClusterURL.mHz theBandToRetrieve, DXClusterProviderEnum theProviderToUse)
        {
            this.RunOnUiThread(() =>
            {
                SetMessageInListview(RetrievingMessageAdapter);
            });

            try
            {
                // stop the timer first
                this.StopRefreshTimer();

                ClusterItems = new Helper().LoadDXCluster(theBandToRetrieve, theProviderToUse);
                // A null or empty result is handled like a failure: the timer is restarted here on
                // the worker thread and the error row is posted to the UI thread.
                if ((ClusterItems == null) || (ClusterItems.Count == 0))
                {
                    // when exception or no data was received, restart the timer
                    SetRefreshTimer();
                    this.RunOnUiThread(() => SetMessageInListview(ShowErrorAdapter));
                    return;
                }
            }
            catch (Exception err)
            {
                // A loader exception is logged and the error row shown; on this path the timer
                // restart runs inside the UI-thread callback.
                this.RunOnUiThread(() =>
                {
                    // restart timer on error
                    SetRefreshTimer();

                    System.Console.WriteLine("Error retrieving the spots - {0}", err.Message);

                    SetMessageInListview(ShowErrorAdapter);
                });

                return;
            }


            // Country lookup runs on the worker thread before the adapter is built, so the UI
            // thread only has to swap adapters.
            foreach (DXClusterItem item in ClusterItems)
            {
                // get the callsign information
                item.DXCountry = AppContext.MainCallsignHelper.GetCountry(item.DXCallSign);
            }

            // The adapter is built off the UI thread, but it is assigned to the list view only
            // inside RunOnUiThread.
            DXClusterItemsAdapter theClusterAdapter = new DXClusterItemsAdapter(this, ClusterItems);
            this.RunOnUiThread(() =>
            {
                this.theSpotListView.Adapter = theClusterAdapter;
                var lastRefresh = FindViewById<TextView>(Resource.Id.ListFooter);
                if (null != lastRefresh)
                {
                    // The footer shows the local time of this refresh in short time format, and
                    // lastRefreshTime feeds the five-minute check in OnResume.
                    lastRefresh.Text = string.Format("Last Refresh: {0}",DateTime.Now.ToShortTimeString());
                }

                // set the refresh time
                this.lastRefreshTime = DateTime.Now;

                // restart the refresh timer
                SetRefreshTimer();
            });
        }
        #endregion Ui Stuff


        /// <summary>
        /// Handles the list view item long click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void HandleListView_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
        }




        /// <summary>
        /// Returns without action while no spots are loaded or the list view holds two rows or
        /// fewer. Example: after a failed load, ClusterItems may be empty while the list shows one
        /// error row, so Count is 1 and the tap returns before indexing.
        /// </summary>
        void HandleListViewItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // avoid clicking when the list is loading from the cluster
            if ((ClusterItems == null) || (this.theSpotListView.Count <= 2))
            {
                // do not do anything if we have no spot data in the list (avoid error)
                return;
            }

            // The selection is kept in AppContext so the details screen and JumpToFrequency can
            // read it.
            AppContext.MainSelectedDXClusterItem = this.ClusterItems [e.Position];
            if (AppContext.MainSelectedDXClusterItem == null)
            {
                return;
            }

            // With CAT enabled, a tap offers the context menu (details or jump to frequency);
            // otherwise it goes straight to the details screen.
            if (AppContext.MainUseCatInterface) {
                // if we are using a CAT interface, show the context menu
                // set selected index
                AppContext.MainSelectedDXClusterItem = this.ClusterItems [e.Position];
                ((ListView)sender).ShowContextMenu ();
            } else {
                // else show the details activity
                var intent = new Intent(this, typeof(DetailsActivity));
                this.StartActivity(intent);
            }
        }

        /// <summary>
        /// Loads the prefix data only while AppContext has no helper, so later activity creations
        /// reuse it. The asset stream is disposed as soon as the constructor returns, so the helper
        /// must read what it needs during construction.
        /// </summary>
        void InitializeCallsignHelper ()
        {
            // load the prefix file (create callsign helper)
            if (AppContext.MainCallsignHelper == null) {
                using (var prefixStream = this.Assets.Open ("FilteredPrefix.xml")) {
                    AppContext.MainCallsignHelper = new CallsignHelper (prefixStream);
                }
            }
        }

        /// <summary>
        /// Refreshes the spot list for the selected band
        /// </summary>
        void RefreshList ()
        {
            // Callers include the refresh timer, OnResume and the refresh menu item, all of which
            // can run before a band is chosen.
            if (theSelectedBand == DXClusterURL.mHz.Unknown) {
                // do nothing if no band was selected
                return;
            }

            // check internet connection
            if (!Helper.CheckReachability (this.BaseContext)) {
                // alert the user if no internet connection (the timer calls this from another thread)
                this.RunOnUiThread(() =>
                {
                    // Reached when the reachability check fails; the list shows the no-connection
                    // row and a long toast explains why, both posted to the UI thread because the
                    // timer can call from a pool thread.
                    SetMessageInListview (NoBandSelectedAdapter);

                    Toast.MakeText (this, AppContext.NoInternetConnectionLong, ToastLength.Long).Show ();
                });
                return;
            }

            // else get the information
            ThreadPool.QueueUserWorkItem(o => PopulateSpotListView());

        }

        /// <summary>
        /// Maps a 1-based position from 1 to 14 onto a band; any other value gives Unknown.
        /// Example: 6 gives Freq14mHz, while 0 or 15 gives Unknown.
        /// </summary>
        protected DXClusterURL.mHz GetBandFromSelectedItem(int selectedItem)
        {
            switch(selectedItem)
            {
            case 1:
                return DXClusterURL.mHz.Freq1_8mHz;
            case 2:
                return DXClusterURL.mHz.Freq3_5mHz;
            case 3:
                return DXClusterURL.mHz.Freq5mHz;
            case 4:
                return DXClusterURL.mHz.Freq7mHz;
            case 5:
                return DXClusterURL.mHz.Freq10mHz;
            case 6:
                return DXClusterURL.mHz.Freq14mHz;
            case 7:
                return DXClusterURL.mHz.Freq18mHz;
            case 8:
                return DXClusterURL.mHz.Freq21mHz;
            case 9:
                return DXClusterURL.mHz.Freq24mHz;
            case 10:
                return DXClusterURL.mHz.Freq28mHz;
            case 11:
                return DXClusterURL.mHz.Freq50mHz;
            case 12:
                return DXClusterURL.mHz.Freq5mHz;
            case 13:
                return DXClusterURL.mHz.Freq70mHz;
            case 14:
                return DXClusterURL.mHz.Freq144mHz;
            default:
                return DXClusterURL.mHz.Unknown;
            }
        }
        #endregion Private Methods

        #region Protected Methods

        /// <summary>
        /// Handles then the application is resumed.
        /// </summary>
        protected override void OnResume ()
        {
            // re-start the refresh timer
            if (refreshTimer != null) {
                // Restarts the timer that OnPause stopped; when it is null, neither the restart
                // nor the catch-up refresh below happens.
                refreshTimer.Start ();

                // get the information and refresh if autorefresh is set to true
                if (AppContext.MainUseAutorefresh) {
                    // Catch-up refresh after a long pause. Example: last refresh at 10:00 and
                    // resume at 10:07 gives 7 minutes, so RefreshList runs; resuming at 10:03
                    // leaves the refresh to the timer.
                    TimeSpan timeDifference = DateTime.Now - lastRefreshTime;
                    if (timeDifference.TotalMinutes >= 5) {
                        RefreshList ();
                    }
                }
            }

            base.OnResume ();
        }

        /// <summary>
        /// Handles when the application is paused.
        /// </summary>
        protected override void OnPause ()
        {
            // first close any open connections
            if (AppContext.MainRigForCat != null) {
                // Closes the CAT link when leaving the screen; clearing the rig means the next
                // jump opens a new connection.
                AppContext.MainRigForCat.CloseSerialPort ();
                AppContext.MainRigForCat = null;
            }

            // then stop the timer (if not done so already)
            if (refreshTimer != null) {
                // Stopped but not disposed, so OnResume can start the same timer again.
                refreshTimer.Stop ();
            }

            base.OnPause ();
        }

        /// <summary>
        /// Handles when the application is destroyed (save settings)
        /// </summary>
        protected override void OnDestroy ()
        {
            // make sure we save settings before exiting
            AppContext.SaveSettings ();

            // stop autorefresh timer
            this.StopRefreshTimer ();

            // stop the catinteface timer
            StopTimer ();

            // continue standard method called
            base.OnDestroy ();
        }


        #endregion Protected Methods

        #region Menu
        /// <summary>
        /// Runs each time the menu opens, so the close-CAT item is shown only while CAT is enabled
        /// and a rig connection object exists.
        /// </summary>
        public override bool OnMenuOpened (int featureId, IMenu menu)
        {
            // check whether to show the frequency refresh
            IMenuItem menuItem = menu.FindItem (Resource.Id.previous_frequency);
            if (menuItem != null) {
                menuItem.SetVisible (AppContext.MainUseCatInterface && (AppContext.MainRigForCat != null));
            }

            return base.OnMenuOpened (featureId, menu);
        }

        public override bool OnCreateOptionsMenu (IMenu menu)
        {
            // call it here to inflate the xml menu
            base.OnCreateOptionsMenu (menu);

            // get the inflater 
            this.MenuInflater.Inflate (Resource.Menu.OptionsMenu, menu);

            // Returning true makes the inflated options menu display.
            return true;
        }

        #region Context Menu
        /// <summary>
        /// The base result is ignored; each handled id returns true, and any other id returns
        /// false.
        /// </summary>
        public override bool OnOptionsItemSelected (IMenuItem item)
        {

            // first call base method
            base.OnOptionsItemSelected (item);

            switch (item.ItemId) {
            // The manual refresh goes through RefreshList, so it needs a chosen band and a
            // reachable network.
            case Resource.Id.refresh_data_MainMenu:
                {
                    RefreshList ();
                    return true;
                }
            case Resource.Id.action_tweet_soltebex:
                {
                    // The URL is handed over through AppContext, where the web view screen reads
                    // it.
                    AppContext.MainWebViewUrl = "https://twitter.com/example_account";
                    var intent = new Intent(this, typeof(WebViewActivity));
                	this.StartActivity(intent);
                    return true;
                }
            case Resource.Id.previous_frequency:
                {
                    // Closes and clears the rig, so a later jump builds a fresh connection.
                    if (AppContext.MainRigForCat != null) {
                        AppContext.MainRigForCat.CloseSerialPort ();
                        AppContext.MainRigForCat = null;
                    }

                    Toast.MakeText (this, "CAT Connection closed", ToastLength.Long).Show ();
                    return true;
                }
            case Resource.Id.menu_about:
                {
                    var intent = new Intent(this, typeof(AboutActivity));
                    this.StartActivity(intent);
                    return true;
                }
            case Resource.Id.menu_settings:
                {
                    // The port is closed and the rig cleared before opening settings, so a jump
                    // after the settings change creates a new rig object with the device then
                    // configured.
                    if (AppContext.MainRigForCat != null) {
                        AppContext.MainRigForCat.CloseSerialPort ();
                        AppContext.MainRigForCat = null;
                    }

                    var intent = new Intent(this, typeof(SettingsActivity));
                    this.StartActivity(intent);
                    return true;
                }
            case Resource.Id.action_160:
                {
                    // Each band item sets the band and then queues the load on a thread-pool
                    // thread directly, skipping RefreshList's reachability check; a failed load
                    // shows the error row instead.
                    theSelectedBand = DXClusterURL.mHz.Freq1_8mHz;
                    ThreadPool.QueueUserWorkItem(o => PopulateSpotListView());
                    return true;
                }
            case Resource.Id.action_80:
                {
                    theSelectedBand = DXClusterURL.mHz.Freq3_5mHz;
                    ThreadPool.QueueUserWorkItem(o => PopulateSpotListView());
                    return true;
                }
            case Resource.Id.action_60:
                {
                    theSelectedBand = DXClusterURL.mHz.Freq5mHz;
                    ThreadPool.QueueUserWorkItem(o => PopulateSpotListView());
                    return true;
                }
            case Resource.Id.action_40:
                {
                    theSelectedBand = DXClusterURL.mHz.Freq7mHz;
                    ThreadPool.QueueUserWorkItem(o => PopulateSpotListView());
                    return true;
                }
            case Resource.Id.action_30:
                {
                    theSelectedBand = DXClusterURL.mHz.Freq10mHz;
                    ThreadPool.QueueUserWorkItem(o => PopulateSpotListView());
                    return true;
                }
            case Resource.Id.action_20:
                {
                    theSelectedBand = DXClusterURL.mHz.Freq14mHz;
                    ThreadPool.QueueUserWorkItem(o => PopulateSpotListView());
                    return true;
                }
            case Resource.Id.action_17:
                {
                    theSelectedBand = DXClusterURL.mHz.Freq18mHz;
                    ThreadPool.QueueUserWorkItem(o => PopulateSpotListView());
                    return true;
                }
            case Resource.Id.action_15:
                {
                    theSelectedBand = DXClusterURL.mHz.Freq21mHz;
                    ThreadPool.QueueUserWorkItem(o => PopulateSpotListView());
                    return true;
                }
            case Resource.Id.action_12:
                {
                    theSelectedBand = DXClusterURL.mHz.Freq24mHz;
                    ThreadPool.QueueUserWorkItem(o => PopulateSpotListView());
                    return true;
                }
            case Resource.Id.action_10:
                {
                    theSelectedBand = DXClusterURL.mHz.Freq28mHz;
                    ThreadPool.QueueUserWorkItem(o => PopulateSpotListView());
                    return true;
                }
            case Resource.Id.action_6:
                {
                    theSelectedBand = DXClusterURL.mHz.Freq50mHz;
                    ThreadPool.QueueUserWorkItem(o => PopulateSpotListView());
                    return true;
                }
            case Resource.Id.action_5:
                {
                    theSelectedBand = DXClusterURL.mHz.Freq5mHz;
                    ThreadPool.QueueUserWorkItem(o => PopulateSpotListView());
                    return true;
                }
            case Resource.Id.action_4:
                {
                    theSelectedBand = DXClusterURL.mHz.Freq70mHz;
                    ThreadPool.QueueUserWorkItem(o => PopulateSpotListView());
                    return true;
                }
            case Resource.Id.action_2:
                {
                    theSelectedBand = DXClusterURL.mHz.Freq144mHz;
                    ThreadPool.QueueUserWorkItem(o => PopulateSpotListView());
                    return true;
                }
            }

            return false;
        }

        public override void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo)
        {
            // call base method
            base.OnCreateContextMenu(menu, v, menuInfo);

            // Inflates the menu that ShowContextMenu opens from the item click handler.
            var inflater = new MenuInflater(this);
            inflater.Inflate(Resource.Menu.ContextMenu, menu);
        }


        /// <summary>
        /// Sends the selected spot's frequency to the rig over the Bluetooth CAT link. It returns
        /// early unless CAT is enabled, spots are loaded and a device is set in settings; the toast
        /// covers the missing-device case.
        /// </summary>
        private void JumpToFrequency()
        {
            if (!AppContext.MainUseCatInterface) {
                return;
            }
            if (ClusterItems == null) {
                return;
            }

            // if bluetooth address is empty, return
            if (string.IsNullOrWhiteSpace (AppContext.MainBTDeviceForCat)) {
                Toast.MakeText (this, "Choose a bluetooth device in the settings page", ToastLength.Long).Show ();
                return;
            }

            // stop the timer first
            this.StopTimer ();

            // if the cat interface is null, create a new one
            if (AppContext.MainRigForCat == null) {
                // The rig object is created on demand from the configured device and reused until
                // something closes and clears it. The StopTimer call above keeps a pending close
                // from firing while this jump uses the port.
                AppContext.MainRigForCat = new FT817nd (AppContext.MainBTDeviceForCat);
            }

            // send the frequency
            if (!string.IsNullOrWhiteSpace (AppContext.MainSelectedDXClusterItem.Frequency)) {
                try {
                    // give the device response to the user
                    vibrateFeedback.Vibrate (100);
                    AppContext.MainRigForCat.SetFrequencyOnRig (AppContext.MainSelectedDXClusterItem.Frequency);

                    // After a successful send, SetTimer below schedules the port close five
                    // minutes later.
                    Toast.MakeText (this, string.Format ("Frequency {0} was sent to FT-8x7", AppContext.MainSelectedDXClusterItem.Frequency), ToastLength.Long).Show ();

                    // and finally start the timer (to close bluetooth connections after delay)
                    SetTimer ();
                } catch (Exception err) {
                    // just in case
                    StopTimer ();
                    // On failure the port is closed and the rig cleared, so the next attempt
                    // builds a new connection instead of reusing a broken one.
                    if (AppContext.MainRigForCat != null) {
                        AppContext.MainRigForCat.CloseSerialPort ();
                        AppContext.MainRigForCat = null;
                    }

                    System.Console.WriteLine ("Unable to jump to frequency, cannot connect. Message: {0}", err.ToString ());
                    Toast.MakeText (this, "Cannot connect to FT-8x7, make sure the CAT settings are ok", ToastLength.Long).Show ();
                }
            }
        }

        /// <summary>
        /// Returns true for every item, whether or not its id is handled.
        /// </summary>
        public override bool OnContextItemSelected(IMenuItem item)
        {
            // first call the base method
            base.OnContextItemSelected(item);

            switch (item.ItemId)
            {
                case Resource.Id.details:
                    {
                        // Details opens only when spots are loaded; the details screen reads the
                        // selection stored by the item click.
                        if (ClusterItems != null)
                        {
                            var intent = new Intent(this, typeof(DetailsActivity));
                            this.StartActivity(intent);
                        }
                        // based from the return, if it is selected or not
                        return true;
                    }
                case Resource.Id.jump_to_frequency:
                    {
                        // jump to the frequency
                        if (AppContext.MainUseCatInterface) {
                            // The CAT check is repeated inside JumpToFrequency, so either guard
                            // alone blocks the jump when CAT is off.
                            JumpToFrequency ();
                        }
                        return true;
                    }
            }

            return true;
        }
        #endregion Context Menu
        #endregion Menu
    }
}
