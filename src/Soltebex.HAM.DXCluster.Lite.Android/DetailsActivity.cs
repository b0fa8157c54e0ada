/*
 * Shows the details of the spot in AppContext.MainSelectedDXClusterItem: time, frequency,
 * comments, both callsigns and both countries. When the callsign helper finds a prefix, it also
 * shows the continent, zones, state and coordinates for the DX station and for the spotter.
 * Callsigns and countries are shown underlined; tapping one writes a callbook or map URL into
 * AppContext.MainWebViewUrl and starts WebViewActivity. The options menu switches the callbook
 * provider and saves it, and the checked item is refreshed each time the menu opens.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Graphics;
using Soltebex.HAM.DXCluster.Lite.Library.Entities;
using Android.Text.Method;
using Android.Text;
using Soltebex.HAM.DXCluster.Lite.Library.Common;
using System.Linq;
using Android.Text.Util;
using Android.Text.Style;
using Android.Graphics.Drawables;

namespace Soltebex.HAM.DXCluster.Lite.Android
{
		/// <summary>
		/// Screen size and orientation changes go to OnConfigurationChanged instead of recreating
		/// the activity, so the fields filled in OnCreate survive rotation.
		/// </summary>
		[Activity (Label = "Soltebex DX Cluster - Spot Details", ConfigurationChanges= ConfigChanges.ScreenSize | ConfigChanges.Orientation, Theme="@style/Theme.Dxcluster")]			
		public class DetailsActivity : Activity
		{
				#region "variables"
				private string _dxCallsign				= "";
				private string _spotterCallsign			= "";
				private string _spotterCountry			= "";
				private string _dxCountry				= "";
				/// <summary>
				/// The coordinates stay empty strings when no prefix is found, and the map URL is
				/// then built with empty latitude and longitude.
				/// </summary>
				private string _dxLat					= "";
				private string _dxLon					= "";
				private string _spotterLat				= "";
				private string _spotterLon				= "";
				private Button soltebexButton;
				#endregion

        protected override void OnCreate (Bundle bundle)
				{
						base.OnCreate (bundle);
        		
						// There is no null check here, so the selected item must be set before
						// this activity is started.
						DXClusterItem dxClusterItem = AppContext.MainSelectedDXClusterItem;

						RequestWindowFeature (WindowFeatures.ActionBar );						
						SetContentView (Resource.Layout.DetailsRelativeLayout);						

						ActionBar.NavigationMode   = ActionBarNavigationMode.Standard;
						ActionBar.SetTitle (Resource.String.app_details_name);
						ActionBar.SetSubtitle (Resource.String.app_details_description);
						ActionBar.SetDisplayShowTitleEnabled (true);
						ActionBar.SetDisplayHomeAsUpEnabled (true);
						ActionBar.SetHomeButtonEnabled (true);							
						
						TextView comments		= FindViewById<TextView>(Resource.Id.comments);
						// Blank or whitespace-only comments are shown as a dash.
						comments.Text			= string.IsNullOrWhiteSpace(dxClusterItem.Comments) ?"-":dxClusterItem.Comments;
						FindViewById<TextView>(Resource.Id.value_time).Text					= dxClusterItem.UTCstr;
						FindViewById<TextView>(Resource.Id.value_frequency).Text			= dxClusterItem.Frequency;

						// The chained assignment both shows the DX country and keeps it for the
						// country link built in SetUrlFields.
						FindViewById<TextView>(Resource.Id.value_dx_country).Text			= _dxCountry			= dxClusterItem.DXCountry;
						prefixesPrefix prefix;
						if (AppContext.MainCallsignHelper!=null)
						{
								// FindPrefix may return null for an unmatched callsign. In that
								// case the continent, zones and state fields keep their layout
								// text.
								prefix = AppContext.MainCallsignHelper.FindPrefix(dxClusterItem.DXCallSign);
								if (prefix!=null)
								{							
									FindViewById<TextView>(Resource.Id.value_dx_continent).Text	= Helper.GetTheContinent(prefix.cont);
									FindViewById<TextView>(Resource.Id.value_dx_zones).Text		= string.Format("{0}, {1}", prefix.cqz, prefix.ituz);
									FindViewById<TextView>(Resource.Id.value_dx_state).Text		= string.Format("{0}", prefix.adif);
									_dxLat														= prefix.lat;
									_dxLon														= prefix.@long;									
								}
						}

						// With no callsign helper, the ?. operator yields null. The spotter
						// country is then null, and a tap on it takes the zoom 5 map branch.
						FindViewById<TextView>(Resource.Id.value_spot_country).Text			= _spotterCountry		= AppContext.MainCallsignHelper?.GetCountry (dxClusterItem.Spotter);
						if (AppContext.MainCallsignHelper!=null)
						{
							 prefix = AppContext.MainCallsignHelper.FindPrefix(dxClusterItem.Spotter);
							 if (prefix!=null)
							 {              
								 FindViewById<TextView>(Resource.Id.value_spot_continent).Text	= Helper.GetTheContinent(prefix.cont);
								 FindViewById<TextView>(Resource.Id.value_spot_zones).Text		= string.Format("{0}, {1}", prefix.cqz, prefix.ituz);
								 FindViewById<TextView>(Resource.Id.value_spot_state).Text		= string.Format("{0}", prefix.adif);
								 _spotterLat													= prefix.lat;
								 _spotterLon													= prefix.@long;						 
							 }
						}
						// These must be set before SetUrlFields runs, because it renders them into
						// the link texts.
						_dxCallsign											= dxClusterItem.DXCallSign;
						_spotterCallsign									= dxClusterItem.Spotter;

						SetUrlFields ();

						CreateBannerAd ();

						soltebexButton				= FindViewById<Button>	(Resource.Id.soltebexButton);
						soltebexButton.Click		+= SoltebexButton_Click;
        }
				private void SoltebexButton_Click(object sender, EventArgs e)
				{
				    var uri				= global::Android.Net.Uri.Parse("http://www.example-radio.example");
				    var intent			= new Intent(Intent.ActionView, uri);
				    StartActivity(intent);
				}
				private void SetUrlFields()
				{
							TextView tv_dx_callsign					= FindViewById<TextView>(Resource.Id.value_dx_callsign);															
							tv_dx_callsign.SetTextColor(Color.BlueViolet);
							// Wrapping the value in <u> and parsing it as HTML underlines it so it
							// reads as a link. The Click handler does the actual navigation.
							tv_dx_callsign.SetText(Util.FromHtml(string.Format("<u>{0}</u>", _dxCallsign)), TextView.BufferType.Spannable);
							tv_dx_callsign.Click					+= HandleDXCallsignClick;

							TextView tv_spot_callsign				= FindViewById<TextView>(Resource.Id.value_spot_callsign);
							tv_spot_callsign.SetTextColor(Color.BlueViolet);
							tv_spot_callsign.SetText(Util.FromHtml(string.Format("<u>{0}</u>", _spotterCallsign)), TextView.BufferType.Spannable);
							tv_spot_callsign.Click					+= HandleSpotCallsignClick;

							TextView tv_dx_country					= FindViewById<TextView>(Resource.Id.value_dx_country);						
							tv_dx_country.SetTextColor(Color.BlueViolet);
							tv_dx_country.SetText(Util.FromHtml(string.Format("<u>{0}</u>", _dxCountry)), TextView.BufferType.Spannable);
							tv_dx_country.Click						+= HandleDXCountryClick;

							TextView tv_spot_country				= FindViewById<TextView>(Resource.Id.value_spot_country);
							tv_spot_country.SetTextColor(Color.BlueViolet);
							tv_spot_country.SetText(Util.FromHtml(string.Format("<u>{0}</u>", _spotterCountry)), TextView.BufferType.Spannable);
							tv_spot_country.Click					+= HandleSpotCountryClick;
				}
        private void HandleSpotCountryClick(object sender, EventArgs e)
        {                    
							    // Blank countries and those in BigCountries get the zoom 5 URL,
							    // and all others get zoom 7. Example: "Brazil" upper-cases to
							    // "BRAZIL", which is listed, so the map opens at zoom 5 on the
							    // spotter's prefix coordinates.
							    if (string.IsNullOrWhiteSpace(_spotterCountry) || AppContext.BigCountries.Contains(_spotterCountry.ToUpper()))
								{								
									AppContext.MainWebViewUrl			= string.Format(AppContext.GoogleMapsLatLonBigCountriesUrl, _spotterLat, _spotterLon, _spotterCountry);
								}
								else
								{
									AppContext.MainWebViewUrl			= string.Format(AppContext.GoogleMapsLatLonUrl, _spotterLat, _spotterLon, _spotterCountry);
								}                
								// WebViewActivity reads its URL from AppContext, so the URL has to
								// be stored before this call.
								var intent		= new Intent(this, typeof(WebViewActivity));
								StartActivity(intent);				    
        }
				private void HandleDXCountryClick(object sender, EventArgs e)
        {				 
							    if (string.IsNullOrWhiteSpace(_dxCountry) || AppContext.BigCountries.Contains(_dxCountry.ToUpper()))
								{				
									AppContext.MainWebViewUrl			= string.Format(AppContext.GoogleMapsLatLonBigCountriesUrl, _dxLat, _dxLon, _dxCountry);
								}
								else
								{					
									AppContext.MainWebViewUrl			= string.Format(AppContext.GoogleMapsLatLonUrl, _dxLat, _dxLon, _dxCountry);
								}                
								var intent		= new Intent(this, typeof(WebViewActivity));
								StartActivity(intent);				    
        }
        private void HandleSpotCallsignClick(object sender, EventArgs e)
        {              
        		    // Only an explicit HamQTH choice uses HamQTH. Any other provider value opens
        		    // QRZ with the spotter's callsign.
        		    if (AppContext.MainCallbookProvider== CallbookProviderEnum.HamQTH)
								{
									AppContext.MainWebViewUrl		= string.Format(AppContext.HamQTHWebsite, _spotterCallsign);	
								}
								else
								{									
									AppContext.MainWebViewUrl		= string.Format(AppContext.QRZWebsite, _spotterCallsign);		
								}
                var intent			= new Intent(this, typeof(WebViewActivity));
                StartActivity(intent);
        }

        private void HandleDXCallsignClick(object sender, EventArgs e)
        {              
        		    // Uses the same provider choice as the spotter handler, but looks up the DX
        		    // callsign.
        		    if (AppContext.MainCallbookProvider== CallbookProviderEnum.HamQTH)
								{
									AppContext.MainWebViewUrl		= string.Format(AppContext.HamQTHWebsite, _dxCallsign);	
								}
								else
								{									
									AppContext.MainWebViewUrl		= string.Format(AppContext.QRZWebsite, _dxCallsign);		
								}
                var intent			= new Intent(this, typeof(WebViewActivity));
                StartActivity(intent);
        }
				private void CreateBannerAd()
				{
					
				}
				/// <summary>
				/// Runs in place of a restart for the changes declared on the activity attribute.
				/// </summary>
				public override void OnConfigurationChanged(global::Android.Content.Res.Configuration newConfig)
				{
						CreateBannerAd ();
						base.OnConfigurationChanged(newConfig);
				}
				#region "optionsmenu"
				public override bool OnCreateOptionsMenu (IMenu menu)
        {
            base.OnCreateOptionsMenu(menu);
						this.MenuInflater.Inflate(Resource.Menu.options_details, menu);
						SetSettingsMenu(menu);
            return true;
        }
        /// <summary>
        /// Home closes the screen. Each provider item stores its choice and then persists all
        /// settings at once. True is returned for every item.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            base.OnOptionsItemSelected (item);
            switch (item.ItemId)
            {            
                case global::Android.Resource.Id.Home:
												Finish ();
                        break;																
								case Resource.Id.settingsHamQTH:
										AppContext.MainCallbookProvider = CallbookProviderEnum.HamQTH;
										AppContext.SaveSettings();
										break;
								case Resource.Id.settingsQRZ:
										AppContext.MainCallbookProvider = CallbookProviderEnum.QRZ;
										AppContext.SaveSettings();
										break;              					
            }
            return true;
        }
				/// <summary>
				/// Only the current provider's item is checked. A null menu, or an item missing
				/// from the menu, is ignored.
				/// </summary>
				public void SetSettingsMenu(IMenu menu)
				{
						if (menu==null)
						{
								return;
						}
						IMenuItem menu_callbookprovider;
						if (AppContext.MainCallbookProvider == CallbookProviderEnum.HamQTH)
						{
								menu_callbookprovider		= menu.FindItem(Resource.Id.settingsHamQTH);
						}
						else
						{
								menu_callbookprovider		= menu.FindItem(Resource.Id.settingsQRZ);
						}
						if (menu_callbookprovider!=null)
						{							
								menu_callbookprovider.SetChecked(true);
						}
				}
				/// <summary>
				/// This runs on every menu open, so the check mark follows any provider change made
				/// since the menu was created.
				/// </summary>
				public override bool OnMenuOpened(int featureId, IMenu menu)
				{
						SetSettingsMenu(menu);
						return base.OnMenuOpened(featureId, menu);
				}
				#endregion
		}
}
