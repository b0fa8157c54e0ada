/*
 * Lets the user choose the cluster website, turn auto-refresh and the CAT interface on or off, and
 * pick the Bluetooth device for CAT. Each control writes straight into AppContext and calls
 * SaveSettings, so every change is persisted immediately. OnCreate builds the device list through
 * a temporary FT817nd and restores the saved choices with SetSettingsMenu. SetVisibilityBTDevice
 * shows the device controls only while CAT is on.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Soltebex.HAM.DXCluster.Lite.Library.Common;
using Soltebex.DXCluster.Common;
using Android.Net;
using Android.Graphics;

namespace Soltebex.HAM.DXCluster.Lite.Android
{
		[Activity (Label = "Soltebex DX Cluster - Settings", ConfigurationChanges= ConfigChanges.ScreenSize | ConfigChanges.Orientation, Icon = "@drawable/ic_action_settings", Theme="@style/Theme.Dxcluster")]			
		public class SettingsActivity : Activity
		{
				#region "variables"
				private RadioButton UseClusterProvider1;
				private RadioButton UseClusterProvider2;
				private CheckBox useCatCheckbox;
				private CheckBox useAutorefresh;
				private Spinner BTDeviceSpinner;
				private TextView DisclaimerLabel;
				private Button soltebexButton;
				/// <summary>
				/// These entries are never saved as a device. The first is the placeholder added to
				/// the spinner, and the other two are FT817nd constants.
				/// </summary>
				private static readonly string[] NoDeviceEntries	= { "Select a Bluetooth device", FT817nd.NoBluetoothAdapterFound, FT817nd.BluetoothAdapterNotEnabled };
				#endregion

				protected override void OnCreate (Bundle bundle)
				{
						base.OnCreate (bundle);
						RequestWindowFeature (WindowFeatures.ActionBar );						

						SetContentView (Resource.Layout.SettingsActivity);
						ActionBar.NavigationMode   = ActionBarNavigationMode.Standard;
						ActionBar.SetTitle (Resource.String.app_settings_name);
						ActionBar.SetSubtitle (Resource.String.app_settings_description);
						ActionBar.SetDisplayShowTitleEnabled (true);
						ActionBar.SetDisplayHomeAsUpEnabled (true);
						ActionBar.SetHomeButtonEnabled (true);

						UseClusterProvider1					= FindViewById<RadioButton> (Resource.Id.useClusterProvider1);
						UseClusterProvider2					= FindViewById<RadioButton> (Resource.Id.useClusterProvider2);
						UseClusterProvider1.Click += RadioButtonClick;
						UseClusterProvider2.Click += RadioButtonClick;
						useCatCheckbox						= FindViewById<CheckBox> (Resource.Id.useCatInterface);
						useCatCheckbox.Click			    += HandleUseCatCheckbox_Click;
						DisclaimerLabel 					= FindViewById<TextView> (Resource.Id.disclaimerFT8x7);
						DisclaimerLabel.Visibility			= ViewStates.Invisible;

						useAutorefresh						= FindViewById<CheckBox> (Resource.Id.useAutorefresh);
						useAutorefresh.Click			    += HandleUseRefreshCheckbox_Click;							
			
						// An FT817nd is created here only to list Bluetooth devices. It is cleared
						// again once the spinner has been filled.
						AppContext.MainRigForCat			= new FT817nd();						
						List<string> BluetoothDevices		= new List<string>();						
						List<string> DevicesForCat			= AppContext.MainRigForCat.GetAllBluetoothDevices ();
						// The placeholder heads the list only when devices exist and none has been
						// saved yet. With no devices, the spinner stays empty.
						if (DevicesForCat!=null && DevicesForCat.Count>0)
						{		
							if (string.IsNullOrWhiteSpace(AppContext.MainBTDeviceForCat))
							{
								BluetoothDevices.Add(NoDeviceEntries[0]);
							}
							BluetoothDevices.AddRange(DevicesForCat);
						}
						BTDeviceSpinner				= FindViewById<Spinner>(Resource.Id.btdevices);
						BTDeviceSpinner.ItemSelected += HandleSpinner_ItemSelected;
						ArrayAdapter<string> adapter	= new ArrayAdapter <string>(this, global::Android.Resource.Layout.SimpleSpinnerItem, BluetoothDevices);						
						adapter.SetDropDownViewResource (global::Android.Resource.Layout.SimpleSpinnerDropDownItem);
						BTDeviceSpinner.Adapter			= adapter;

						if(!string.IsNullOrWhiteSpace(AppContext.MainBTDeviceForCat)) 
						{
							// GetPosition finds the saved name by equality and returns -1 if that
							// name is not in the list.
							int spinnerPosition				= adapter.GetPosition(AppContext.MainBTDeviceForCat);
							BTDeviceSpinner.SetSelection(spinnerPosition);	
						}
						// Releases the rig created above, so AppContext holds no rig once this
						// screen has opened.
						AppContext.MainRigForCat		= null;
						
						SetVisibilityBTDevice();

						SetSettingsMenu();							
						
						CreateBannerAd();

						soltebexButton					= FindViewById<Button>	(Resource.Id.soltebexButton);
						soltebexButton.Click		    += SoltebexButton_Click;
				}
				private void SoltebexButton_Click(object sender, EventArgs e)
				{
				    var uri				= global::Android.Net.Uri.Parse("http://www.example-radio.example");
				    var intent			= new Intent(Intent.ActionView, uri);
				    StartActivity(intent);
				}

				private void HandleSpinner_ItemSelected (object sender, AdapterView.ItemSelectedEventArgs e)
				{
						// Selections are ignored while CAT is off, so the spinner can change
						// without touching the saved device.
						if (!AppContext.MainUseCatInterface)
						{
							return;
						}
						string btdevice		= ((Spinner)sender).GetItemAtPosition(e.Position).ToString();
						// Re-selecting the saved device, which includes the restored selection
						// being reported, and picking one of the NoDeviceEntries both leave the
						// settings unchanged.
						if (btdevice==AppContext.MainBTDeviceForCat || Array.IndexOf(NoDeviceEntries, btdevice)>=0)
						{
							return;
						}
						AppContext.MainBTDeviceForCat		= btdevice;
						// A rig already set up for the old device has its serial port closed and
						// is dropped before the new name is saved.
						if (AppContext.MainRigForCat!=null)
						{
								AppContext.MainRigForCat.CloseSerialPort();
								AppContext.MainRigForCat	= null;
						}
						AppContext.SaveSettings();
						Toast.MakeText(this, "Make sure the CAT settings on the FT-8x7 are ok and restart the app", ToastLength.Long ).Show();
				}
				/// <summary>
				/// Using Invisible rather than Gone keeps the space of the hidden controls in the
				/// layout.
				/// </summary>
				private void SetVisibilityBTDevice()
				{					
						BTDeviceSpinner							= FindViewById<Spinner>(Resource.Id.btdevices);
						TextView BluetoothDeviceLabel			= FindViewById<TextView>(Resource.Id.BluetoothDeviceLabel);
						DisclaimerLabel 						= FindViewById<TextView> (Resource.Id.disclaimerFT8x7);
						if (AppContext.MainUseCatInterface)
						{
								BTDeviceSpinner.Visibility		= ViewStates.Visible;
								BluetoothDeviceLabel.Visibility	= ViewStates.Visible;
								DisclaimerLabel.Visibility		= ViewStates.Visible;								
						}
						else
						{
								BTDeviceSpinner.Visibility		= ViewStates.Invisible;
								BluetoothDeviceLabel.Visibility	= ViewStates.Invisible;
								DisclaimerLabel.Visibility		= ViewStates.Invisible;
						}
				}

				private void HandleUseRefreshCheckbox_Click(object sender, EventArgs e)
				{				    
						// Checked is read after the click, so it already holds the new state.
						AppContext.MainUseAutorefresh		= useAutorefresh.Checked;
						AppContext.SaveSettings();
				}
				private void HandleUseCatCheckbox_Click(object sender, EventArgs e)
				{				    
						AppContext.MainUseCatInterface		= useCatCheckbox.Checked;
						AppContext.SaveSettings();						
						// Visibility is updated after saving, so the device controls appear as
						// soon as CAT is turned on.
						SetVisibilityBTDevice();
				}
				#region "Radiobuttons StatusBar"
				void RadioButtonClick (object sender, EventArgs e)
				{
						// The provider is chosen by the button's displayed text. Any text other
						// than the two case labels falls to the default, Web1.
						string text								= ((RadioButton)sender).Text;
						switch (text)
						{
								default:
										AppContext.MainSelectedClusterProvider	= DXClusterProviderEnum.Web1;
										break;
								case "Use Cluster Website 1":
										AppContext.MainSelectedClusterProvider	= DXClusterProviderEnum.Web1;
										break;
								case "Use Cluster Website 2":
										AppContext.MainSelectedClusterProvider	= DXClusterProviderEnum.Web2;
										break;
						}
						AppContext.SaveSettings();
				}				
				/// <summary>
				/// Copies the stored settings into the controls. It must run after the views are
				/// found in OnCreate, because it uses the fields set there.
				/// </summary>
				public void SetSettingsMenu()
				{							
						if (AppContext.MainSelectedClusterProvider==DXClusterProviderEnum.Web1)
						{
								UseClusterProvider1.Checked	= true;
								UseClusterProvider2.Checked	= false;
						}
						else
						{
								UseClusterProvider2.Checked	= true;
								UseClusterProvider1.Checked	= false;
						}

						useCatCheckbox.Checked				= AppContext.MainUseCatInterface;
						useAutorefresh.Checked				= AppContext.MainUseAutorefresh;

						if (AppContext.MainUseCatInterface)
						{
							if (!string.IsNullOrWhiteSpace(AppContext.MainBTDeviceForCat))
							{
							  // Only the spinner prompt shows the saved device here. The selection
							  // itself is restored in OnCreate.
							  BTDeviceSpinner.Prompt			= AppContext.MainBTDeviceForCat;
							}
						}
				}
				#endregion
				public override void OnConfigurationChanged(global::Android.Content.Res.Configuration newConfig)
				{
						CreateBannerAd ();
						base.OnConfigurationChanged(newConfig);
				}	

				protected void CreateBannerAd()
				{

				}
				public override bool OnOptionsItemSelected(IMenuItem item)
				{
						base.OnOptionsItemSelected (item);
						// Only Home is handled, and it closes this activity. True is returned for
						// every item.
						switch (item.ItemId)
						{
								case global::Android.Resource.Id.Home:
										Finish ();
										break;
						}
						return true;
				}
		}
}
