/*
 * Shows a radio schedule page: on creation it starts fetching per-station show lists from the API
 * into a static list, and a button click builds the schedule label from that list. The first click
 * also starts fetching the week's program details, which a tap on the day label then opens for
 * today. Both fetches run as unawaited async void calls, so each handler works with whatever data
 * has arrived by the time it runs.
 */
using Radio_iOS.Classes;
using Radio_iOS.Enums;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Radio_iOS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgramsPage : ContentPage
    {
        /// <summary>
        /// One entry per station, each an ordered list of its shows; being static, it is shared and
        /// overwritten by every page instance.
        /// </summary>
        public static List<List<RadioShowInfo>> RadioShowsInfo = new List<List<RadioShowInfo>>();
        /// <summary>
        /// Set before the fetch starts, so a failed fetch is not tried again on later clicks.
        /// </summary>
        bool isProgramGotFromServer = false;
        private List<ProgramInfo> ProgramInfos = new List<ProgramInfo>();

        public ProgramsPage()
		{
            InitializeComponent();
            // Not awaited: the constructor returns before the shows arrive, and RadioShowsInfo
            // stays empty until then.
            GetRadioShows();
        }

        private async void GetRadioShows()
        {
            try
            {
                HttpRequestMessage showsRequest = new HttpRequestMessage();
                showsRequest.RequestUri = new Uri("http://radio-api.example/api/RadioShowsInfo");
                showsRequest.Method = HttpMethod.Get;
                showsRequest.Headers.Add("Accept", "application/json");

                using HttpClient showsClient = new HttpClient();
                using HttpResponseMessage showsResponse = await showsClient.SendAsync(showsRequest);

                string showsjson = await showsResponse.Content.ReadAsStringAsync();
                RadioShowsInfo = JsonConvert.DeserializeObject<List<List<RadioShowInfo>>>(showsjson);
            }
            catch (Exception es)
            {
                // The exception message is appended to the alert text; RadioShowsInfo keeps its
                // previous value.
                await DisplayAlert("Can not connect to server", "Unable to connect to server please check your internet connection and try again " + es.Message, "OK");
                IsBusy = false;
            }
        }
		void Button_Clicked(object sender, EventArgs e)
		{
			if (!isProgramGotFromServer)
			{
				isProgramGotFromServer = true;
				GetProgramInfos();
			}
			// Runs right away, without waiting for GetProgramInfos to finish.
			GenerateScheduleText();
		}

		/// <summary>
		/// Loads the week's programs, Saturday first as in Days.
		/// </summary>
		private async void GetProgramInfos()
		{
			try
			{
				HttpRequestMessage programRequest = new HttpRequestMessage();
				programRequest.RequestUri = new Uri("http://radio-api.example/api/ProgramInfo");
				programRequest.Method = HttpMethod.Get;
				programRequest.Headers.Add("Accept", "application/json");

				using HttpClient programClient = new HttpClient();
				using HttpResponseMessage programResponse = await programClient.SendAsync(programRequest);

				string programjson = await programResponse.Content.ReadAsStringAsync();
				ProgramInfos = JsonConvert.DeserializeObject<List<ProgramInfo>>(programjson);
			}
			catch (Exception es)
			{
				await DisplayAlert("Can not connect to server", "Unable to connect to server please check your internet connection and try again " + es.Message, "OK");
				IsBusy = false;
			}
		}

		/// <summary>
		/// Opens today's program; before the programs came, the tap does nothing.
		/// </summary>
		async void lblday_Tapped(object sender, EventArgs e)
		{
			if (ProgramInfos.Count > 0)
			{
				// Maps the weekday by name onto Days, so Enum.Parse throws unless Days has every
				// DayOfWeek name; its numeric value then indexes ProgramInfos.
				Days day = (Days)Enum.Parse(typeof(Days), DateTime.Now.DayOfWeek.ToString());
				await Navigation.PushAsync(new ProgramDetailsPage(ProgramInfos[(int)day], day));
			}
		}


		private void GenerateScheduleText()
		{
			lblday.Text = DateTime.Now.DayOfWeek.ToString();
			// Before the shows arrive only the day label changes.
			if (RadioShowsInfo.Count > 0)
			{
				FormattedString formattedString = new FormattedString();
				for (int m = 0; m < RadioShowsInfo.Count; m++)

				{
					Span spanname = new Span();
					// The name comes from the first show, so each station's list needs at least
					// one entry.
					spanname.Text = RadioShowsInfo[m][0].StationName + "\n";
					spanname.ForegroundColor = Color.FromHex("1896af");
					spanname.FontAttributes = FontAttributes.Bold;
					spanname.FontSize += 6;
					if (Device.RuntimePlatform == "Android")
					{
						spanname.FontFamily = "gothic.ttf#gothic";

					}
					if (Device.RuntimePlatform == "iOS")
					{
						spanname.FontFamily = "Optima-Regular";
					}
					if (Device.Idiom == TargetIdiom.Tablet)
					{
						spanname.FontSize += 10;
					}
					formattedString.Spans.Add(spanname);

					Span spantext = new Span();
					spantext.ForegroundColor = Color.GhostWhite;
					spantext.FontAttributes = FontAttributes.Bold;
					spantext.FontSize += 2;

					if (Device.RuntimePlatform == "Android")
					{
						spantext.FontFamily = "gothic.ttf#gothic";

					}
					if (Device.RuntimePlatform == "iOS")
					{
						spantext.FontFamily = "Optima-Regular";
					}
					if (Device.Idiom == TargetIdiom.Tablet)
					{
						spantext.FontSize += 10;
					}

					formattedString.Spans.Add(spantext);

					// The first show started Playfrom minutes ago; at 10:00 with Playfrom 30 the
					// schedule begins at 09:30.
					DateTime timeFrom = DateTime.Now.AddMinutes(RadioShowsInfo[m][0].Playfrom * -1);
					List<DateTime> timeto = new List<DateTime>();
					timeto.Add(timeFrom);
					// Builds n+1 boundaries for n shows; durations 60 and 45 from 09:30 give
					// 09:30, 10:30 and 11:15.
					for (int i = 0; i < RadioShowsInfo[m].Count; i++)
					{
						var to = timeto[i].AddMinutes(RadioShowsInfo[m][i].Duration);
						timeto.Add(to);
					}
					string spantextString = "";
					for (int i = 0; i < RadioShowsInfo[m].Count; i++)
					{
						// Pairs boundary i with i+1 and prints 24-hour times of day.
						spantextString += ("\n" + timeto[i].TimeOfDay.ToString(@"hh\:mm") + " - " + timeto[i + 1].TimeOfDay.ToString(@"hh\:mm") +
						   " ");
						spantextString += (RadioShowsInfo[m][i].Description);
						spantextString += "\n";
					}
					spantextString += "\n";
					spantextString += "\n";

					// The span is already in formattedString, so setting its text now still shows
					// it.
					spantext.Text = spantextString;
				}

				lblstation0program0.FormattedText = formattedString;
			}
		}
	}
}
