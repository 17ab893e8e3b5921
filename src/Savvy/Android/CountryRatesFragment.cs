/*
 * Builds the country rates view from the Country of the host CountryRatesActivity. It shows the
 * flag over a blurred copy of itself, the country name with its dialing prefix, and one cell per
 * destination with its rate. Every destination cell starts a call with the country alone. An
 * add-credit button opens AddCreditsActivity, and the balance is refreshed on each resume.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using GenesisShared;

namespace Savvy.Android
{
	public class CountryRatesFragment : Fragment
	{
		private TextView _balanceValue;
		
		public CountryRatesFragment () : base()
		{
		}
		public CountryRatesFragment (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
		
		public override View OnCreateView (global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, global::Android.OS.Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			
			var view = inflater.Inflate(Resource.Layout.CountryRatesFragment, container, false);
			// This cast and the use of Country below require the host to be a CountryRatesActivity
			// whose Country has already been set.
			var activity = (CountryRatesActivity)this.Activity;
			var country = activity.Country;
			
			var flagIcon = country.GetFlagIcon(activity);
			view.FindViewById<ImageView>(Resource.Id.countryFlag).SetImageBitmap(flagIcon);
			
			var flagBack = view.FindViewById<ImageView>(Resource.Id.countryFlagBackground);
			// A strong blur stretched with CenterCrop forms the backdrop. If the blur gives
			// nothing, a stock lamp image is stretched with FitXy instead.
			var blurredFlagIcon = flagIcon.Blur(true, 25f);
			if (blurredFlagIcon != null)
			{
				flagBack.SetScaleType(ImageView.ScaleType.CenterCrop);
				flagBack.SetImageBitmap(blurredFlagIcon);
			}
			else
			{
				flagBack.SetScaleType(ImageView.ScaleType.FitXy);
				flagBack.SetImageResource(Resource.Drawable.country_flag_lamp);
			}
			
			// For example, a localized name of "France" with prefix 33 shows as "France +33".
			view.FindViewById<TextView>(Resource.Id.countryName).Text = string.Format("{0} +{1}", country.LocalizedName, country.Prefix);
			
			_balanceValue    = view.FindViewById<TextView>(Resource.Id.balance_value);
			var addCreditButton = view.FindViewById<Button>(Resource.Id.add_credit_button);
			addCreditButton.Click += delegate {
				AddCreditsActivity.Start(this.Activity);
			};

			// Apply data-driven destination cells
			var groupHolder = view.FindViewById<ViewGroup>(Resource.Id.destination_rates_group_holder);
			var destinations = country.Destinations;
			if (destinations != null)
			{
				for (int i = 0, ei = destinations.Count; i < ei; i++) 
				{
					var cell = this.Activity.LayoutInflater.Inflate (Resource.Layout.CountryDestinationCell, groupHolder, false);
					var destinationName = cell.FindViewById<TextView> (Resource.Id.destinationName);
					destinationName.Text = destinations [i].Name;
					var destinationRate = cell.FindViewById<TextView>(Resource.Id.destinationRate);
					destinationRate.Text = C3Rate.FormatCallingRate(destinations[i].Amount, false);
					// Only the last cell loses its divider. With 4 destinations, that is the cell
					// at i == 3.
					if (i == ei - 1)
					{
						cell.HideSubView(Resource.Id.lastCellDivider);
					}
					// The handler passes the activity's country only, with no number or
					// destination, so every destination cell starts the same call.
					cell.Click += delegate {
						CallService.StartCalling
						(
							activity, 
							null,
							activity.Country,
							null
						);
					};
					groupHolder.AddView(cell);
				}
			}

			return view;
		}

		public override async void OnResume ()
		{
			base.OnResume ();

			// Runs on every resume, so the balance shows the new amount after returning from
			// AddCreditsActivity.
			await AccountHelper.LoadAndShowBalanceAsync(_balanceValue);
		}

		static NLog.Logger logger = NLog.LogManager.GetLogger ("CountryRatesFragment");
	}
}
