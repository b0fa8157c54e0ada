/*
 * Binds a list of DX cluster spots to list rows, filling six TextViews in each row from one
 * DXClusterItem. The list is kept by reference, not copied, so Count and the rows reflect whatever
 * the caller's list holds each time the adapter is asked.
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

using Soltebex.HAM.DXCluster.Lite.Library.Entities;
using Soltebex.HAM.DXCluster.Lite.Library.Common;

namespace Soltebex.HAM.DXCluster.Lite.Android
{
	public class DXClusterItemsAdapter : BaseAdapter	
	{
			private List<DXClusterItem>		_dxClusterItemList;
			private Activity				_activity;
			public DXClusterItemsAdapter(Activity activity, List<DXClusterItem> dxClusterItemList)
			{
					this._activity		= activity;
					this._dxClusterItemList = dxClusterItemList;
			}				
			public override Java.Lang.Object GetItem(int position)
			{
				// Always returns null. Rows are built from the stored list in GetView instead.
				return null;
			}
			public override long GetItemId(int position)
			{
				// Uses the spot's own Id rather than its position in the list.
				return this._dxClusterItemList[position].Id;
			}
			public override int Count
			{
				get
				{
					return this._dxClusterItemList.Count;  
				}
			}
			/// <summary>
			/// This method is called for each item in the dxclusteritemlist and builds
			/// the style fo each item in the list. The parent is a wrapper around the items.
			/// </summary>
			public override View GetView(int position, View convertView, ViewGroup parent)
			{	
							// Reuses a recycled row when the list view supplies one. Inflating
							// with attachToRoot false leaves the list view to add the row to the
							// parent.
							View view = convertView ?? _activity.LayoutInflater.Inflate(Resource.Layout.DXClusterItem, parent, false);
							TextView dx_callsign						= view.FindViewById<TextView>(Resource.Id.value_dx_callsign);
							TextView dx_country							= view.FindViewById<TextView>(Resource.Id.value_dx_country);
							TextView frequency							= view.FindViewById<TextView>(Resource.Id.value_frequency);
							TextView time								= view.FindViewById<TextView>(Resource.Id.value_time);
							TextView comments							= view.FindViewById<TextView>(Resource.Id.value_dx_comment);
							TextView spot_callsign						= view.FindViewById<TextView>(Resource.Id.value_spot_callsign);

							// Every field is set on each call, so a recycled row never keeps text
							// from the spot it showed before.
							dx_callsign.Text				= this._dxClusterItemList[position].DXCallSign;
							dx_country.Text					= this._dxClusterItemList[position].DXCountry;
							frequency.Text					= this._dxClusterItemList[position].Frequency;
							time.Text						= this._dxClusterItemList[position].UTCstr;
							comments.Text					= this._dxClusterItemList[position].Comments;
							spot_callsign.Text				= this._dxClusterItemList[position].Spotter;
						return view;
						
			}			
	}
}
